// Stands in for the Welririx framework (Welririx.UI.Web), which can't be had: the applet
// model, in-process. An applet keeps its components, state and control values; the
// applets of a window and their parent/child chain live in the session.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Page = Welririx.UI.Web.Controls.Page;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Welririx.Billing.Tests")]

namespace Welririx.UI.Web
{
    public class VContext
    {
        public HttpSessionState Session { get; internal set; }
        public string SourceID { get; internal set; }
    }//VContext

    public abstract class VisualApplet
    {
        private const string m_SVCURRENT = "Welririx.CurrentApplet";
        private readonly Dictionary<string, object> m_StateValues = new Dictionary<string, object>();
        private readonly Dictionary<string, object> m_ControlValues = new Dictionary<string, object>();
        private readonly HashSet<string> m_SetSinceShown = new HashSet<string>();
        private readonly CompList m_CompList = new CompList();
        private readonly VContext m_VContext = new VContext();
        private EventDelegate m_CloseDelegate;
        private string m_ParentSourceID;
        private Page m_Page;

        protected VisualApplet()
        {
            m_VContext.Session = HttpContext.Current == null ? null : HttpContext.Current.Session;
        }

        #region Framework members

        protected abstract string PageUrl { get; }

        protected string PagePath => "~";

        public CompList CompList => m_CompList;

        protected object CurrentUser => HttpContext.Current == null ? null : HttpContext.Current.User;

        public VContext VContext => m_VContext;

        // The page that shows the applet; a page of its own, collecting commands, until one does.
        public Page Page
        {
            get { return m_Page ?? (m_Page = new Page()); }
            internal set { m_Page = value; }
        }

        public bool PerformToWindow { get; set; }

        protected virtual Result SetDefaultValues() => Result.Success;

        protected virtual void CleanUpStateSettings()
        {
            m_StateValues.Clear();
        }

        public virtual Result InitView() => Result.Success;

        public virtual Result InitView(object p_objValue) => Result.Success;

        protected virtual Result InitialLoad() => Result.Success;

        protected object NewComponent(string p_strMoniker, object p_objUser) => ServerApplication.NewComponent(p_strMoniker, p_objUser);

        protected void SaveStateValue(string p_strKey, object p_objValue)
        {
            m_StateValues[p_strKey] = p_objValue;
        }

        protected object GetStateValue(string p_strKey)
        {
            object l_objValue;
            return m_StateValues.TryGetValue(p_strKey, out l_objValue) ? l_objValue : null;
        }

        protected void ClearStateValue(string p_strKey)
        {
            m_StateValues.Remove(p_strKey);
        }

        public object GetControlValue(string p_strName)
        {
            object l_objValue;
            return m_ControlValues.TryGetValue(p_strName, out l_objValue) ? l_objValue : null;
        }

        public object GetControlValueContaining(string p_strPart)
        {
            string l_strName = m_ControlValues.Keys.FirstOrDefault(k => k.Contains(p_strPart));
            return l_strName == null ? null : m_ControlValues[l_strName];
        }

        // Sets a control value; "grid!column!row" names a grid cell.
        public Result SetControlValue(string p_strName, object p_objValue)
        {
            string[] l_strParts = p_strName.Split('!');
            GridState l_objGridState = GetControlValue(l_strParts[0]) as GridState;
            if (l_strParts.Length == 3 && l_objGridState != null)
            {
                return l_objGridState.SetCell(l_strParts[1], l_strParts[2], p_objValue);
            }
            m_ControlValues[p_strName] = p_objValue;
            m_SetSinceShown.Add(p_strName);
            return Result.Success;
        }

        public Result SetControlValueContaining(string p_strPart, object p_objValue)
        {
            string l_strName = m_ControlValues.Keys.FirstOrDefault(k => k.Contains(p_strPart));
            return l_strName == null ? new Result(this, 1L, ResultSeverity.Error, "No control " + p_strPart + ".") : SetControlValue(l_strName, p_objValue);
        }

        public string GetDecoratedName(string p_strID)
        {
            Control l_objControl = FindControl(p_strID);
            return l_objControl == null ? p_strID : l_objControl.ClientID;
        }

        public Control FindControl(string p_strID) => PageControls<Control>().FirstOrDefault(c => c.ID == p_strID);

        protected Result OpenModalWindow(string p_strUrl, int p_intWidth, int p_intHeight, string p_strTitle)
        {
            WindowUrl = p_strUrl;
            WindowTitle = p_strTitle;
            return Result.Success;
        }

        // Closes the applet; the parent's delegate gets the values, VContext.SourceID naming the control that opened this one.
        protected Result CloseModalView(params object[] p_objValues)
        {
            Result l_enmResult = Result.Success;
            CleanUpStateSettings();
            SetCurrent(Parent);
            if (Parent == null)
            {
                if (VContext.Session != null)
                {
                    VContext.Session["Welririx.Returned"] = p_objValues;
                }
            }
            else if (m_CloseDelegate != null)
            {
                Parent.VContext.SourceID = m_ParentSourceID;
                Parent.PendingResult += m_CloseDelegate(p_objValues);
            }
            return l_enmResult;
        }

        protected Result CallChildApplet(string p_strMoniker, EventDelegate p_objDelegate, params object[] p_objArgs)
        {
            VisualApplet l_objChild = NewComponent(p_strMoniker, CurrentUser) as VisualApplet;
            if (l_objChild == null)
            {
                return new Result(this, 1L, ResultSeverity.Error, "No applet " + p_strMoniker + ".");
            }
            l_objChild.Parent = this;
            l_objChild.m_CloseDelegate = p_objDelegate;
            l_objChild.m_ParentSourceID = VContext.SourceID;
            Child = l_objChild;
            SetCurrent(l_objChild);
            Result l_enmResult = l_objChild.Start(p_objArgs);
            if (!l_enmResult.IsSuccess || l_objChild.WindowUrl == null)
            {
                SetCurrent(this);
            }
            return l_enmResult;
        }

        public static Result OpenMessageBox(string p_strTitle, string p_strText, Page p_objPage) => p_objPage.AddCommand(new CmdShowMessageBox(p_strTitle, p_strText));

        // Shows the message; an OK-only box has one answer, so the delegate runs on it.
        protected Result OpenMessageBox(string p_strText, CmdShowMessageBox.MessageBoxType p_enmType, string p_strTitle, string p_strID,
            EventDelegate p_objDelegate, CmdShowMessageBox.MessageBoxButton p_enmButton)
        {
            Result l_enmResult = OpenMessageBox(p_strTitle, p_strText, Page);
            return p_objDelegate == null ? l_enmResult : l_enmResult + p_objDelegate(p_enmButton);
        }

        // Checks the required boxes of the page; each empty one gets a validation message.
        protected bool ValidatePageControls()
        {
            bool l_bValid = true;
            foreach (EditBox l_objBox in PageControls<EditBox>().Where(b => b.Required))
            {
                if (Converter.CastToString(GetControlValue(l_objBox.ClientID)).Trim().Length == 0)
                {
                    Page.AddCommand(new CmdSetValidationMsg(l_objBox.ClientID, (l_objBox.Caption ?? l_objBox.ID) + " is required."));
                    l_bValid = false;
                }
            }
            return l_bValid;
        }

        protected Result OpenGenericSearchWindow(EventDelegate p_objDelegate, bool p_bModal, bool p_bSingleSelect) => CallChildApplet(typeof(GenericSearchApplet).FullName, p_objDelegate, CompList.GetByID(CompList.FirstID).GetType().Name);

        #endregion

        #region Host side

        internal VisualApplet Parent { get; private set; }
        internal VisualApplet Child { get; private set; }
        internal string WindowUrl { get; private set; }
        internal string WindowTitle { get; set; }
        internal bool Initialized { get; set; }
        internal Result PendingResult = Result.Success;

        internal static VisualApplet Current => HttpContext.Current == null ? null : HttpContext.Current.Session[m_SVCURRENT] as VisualApplet;

        internal void SetCurrent(VisualApplet p_objApplet)
        {
            if (VContext.Session != null)
            {
                VContext.Session[m_SVCURRENT] = p_objApplet;
            }
        }

        // SetDefaultValues, then the InitView overload that takes the arguments, the applet's own first.
        internal Result Start(object[] p_objArgs)
        {
            Result l_enmResult = SetDefaultValues();
            IEnumerable<MethodInfo> l_objMethods = GetType().GetMethods()
                .Where(m => m.Name == "InitView" && m.GetParameters().Length == p_objArgs.Length)
                .OrderByDescending(m => Depth(m.DeclaringType));
            foreach (MethodInfo l_objMethod in l_objMethods)
            {
                object[] l_objArgs = Fit(l_objMethod.GetParameters(), p_objArgs);
                if (l_objArgs != null)
                {
                    return l_enmResult + (Result)l_objMethod.Invoke(this, l_objArgs);
                }
            }
            return l_enmResult + new Result(this, 1L, ResultSeverity.Error, "No InitView for " + p_objArgs.Length + " values.");
        }

        // The first load of the applet's page: InitialLoad, then the bound components shown.
        internal Result Load()
        {
            Initialized = true;
            PerformToWindow = true;
            return InitialLoad();
        }

        internal Result Run(string p_strMethod, string p_strSourceID, object[] p_objArgs)
        {
            VContext.SourceID = p_strSourceID;
            MethodInfo l_objMethod = GetType().GetMethods().FirstOrDefault(m => m.Name == p_strMethod
                && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(m.GetParameters().Length == 0 ? new Type[0] : new[] { typeof(object[]) }));
            if (l_objMethod == null)
            {
                return new Result(this, 1L, ResultSeverity.Error, "No applet method " + p_strMethod + ".");
            }
            return (Result)l_objMethod.Invoke(this, l_objMethod.GetParameters().Length == 0 ? null : new object[] { p_objArgs });
        }

        // Bound boxes that the applet has not set since the last drawing take their component's values; bound grids are filled again.
        internal void ShowComponents()
        {
            foreach (EditBox l_objBox in PageControls<EditBox>().Where(b => b.Bind != null && !m_SetSinceShown.Contains(b.ClientID)))
            {
                SetControlValue(l_objBox.ClientID, BusinessComponent.GetPath(CompList.GetByID(l_objBox.Bind.Split('.')[0]), Path(l_objBox.Bind)));
            }
            foreach (Grid l_objGrid in PageControls<Grid>().Where(g => g.Bind != null && GetControlValue(g.ClientID) is GridState))
            {
                ((GridState)GetControlValue(l_objGrid.ClientID)).Refresh(true);
            }
        }

        // The values of the bound, editable boxes go into their components.
        internal void PostToComponents()
        {
            foreach (EditBox l_objBox in PageControls<EditBox>().Where(b => b.Bind != null && !b.ReadOnly))
            {
                BusinessComponent.SetPath(CompList.GetByID(l_objBox.Bind.Split('.')[0]), Path(l_objBox.Bind), GetControlValue(l_objBox.ClientID));
            }
        }

        internal void TakeControlValue(string p_strName, object p_objValue)
        {
            m_ControlValues[p_strName] = p_objValue;
        }

        internal void ForgetSetValues()
        {
            m_SetSinceShown.Clear();
        }

        internal IEnumerable<T> PageControls<T>() where T : Control
        {
            Stack<Control> l_objStack = new Stack<Control>(new Control[] { Page });
            while (l_objStack.Count > 0)
            {
                Control l_objControl = l_objStack.Pop();
                if (l_objControl is T)
                {
                    yield return (T)l_objControl;
                }
                foreach (Control l_objChild in l_objControl.Controls)
                {
                    l_objStack.Push(l_objChild);
                }
            }
        }

        private static string Path(string p_strBind) => p_strBind.Substring(p_strBind.IndexOf('.') + 1);

        private static int Depth(Type p_objType) => p_objType == null ? 0 : 1 + Depth(p_objType.BaseType);

        private static object[] Fit(ParameterInfo[] p_objParameters, object[] p_objArgs)
        {
            object[] l_objArgs = new object[p_objArgs.Length];
            for (int l_intIndex = 0; l_intIndex < p_objArgs.Length; l_intIndex++)
            {
                Type l_objType = p_objParameters[l_intIndex].ParameterType;
                object l_objArg = p_objArgs[l_intIndex];
                try
                {
                    l_objArgs[l_intIndex] = l_objArg == null || l_objType.IsInstanceOfType(l_objArg) ? l_objArg : Convert.ChangeType(l_objArg, l_objType, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return l_objArgs;
        }

        #endregion
    }//VisualApplet

    public abstract class ChildVisualApplet : VisualApplet
    {
    }//ChildVisualApplet
}
