// Stands in for the Welririx framework (Welririx.UI.Web.Events), which can't be had:
// the commands that an applet adds to its page, drawn by Welririx.UI.Web.Controls.Page.
using Welririx.Core;

namespace Welririx.UI.Web.Events
{
    public delegate Result EventDelegate(params object[] p_objValues);

    public abstract class Command
    {
        public string ControlID { get; protected set; }
        public string Text { get; protected set; }
    }//Command

    public class CmdSetControlValue : Command
    {
        public CmdSetControlValue(string p_strControlID, object p_objValue)
        {
            ControlID = p_strControlID;
            Value = p_objValue;
        }

        public object Value { get; private set; }
    }//CmdSetControlValue

    public class CmdSetValidationMsg : Command
    {
        public CmdSetValidationMsg(string p_strControlID, string p_strText)
        {
            ControlID = p_strControlID;
            Text = p_strText;
        }
    }//CmdSetValidationMsg

    public class CmdSetPageLevelMsg : Command
    {
        public CmdSetPageLevelMsg(string p_strTitle, string p_strText, bool p_bIsError)
        {
            Text = p_strText;
        }
    }//CmdSetPageLevelMsg

    public class CmdShowMessageBox : Command
    {
        public enum MessageBoxType { OKOnly }
        public enum MessageBoxButton { Yes }

        public CmdShowMessageBox(string p_strTitle, string p_strText)
        {
            Title = p_strTitle;
            Text = p_strText;
        }

        public string Title { get; private set; }
    }//CmdShowMessageBox
}
