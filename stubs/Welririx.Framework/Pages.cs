// Stands in for the Welririx framework's host, which can't be had: Default.aspx starts an applet
// (?applet=<moniker>&arg=<value>) and shows what a started applet returned; Search.aspx holds a
// search applet's criteria control; GenericSearch.aspx lists the records of one table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using WebPage = Welririx.UI.Web.Controls.Page;
using Button = Welririx.UI.Web.Controls.Button;

namespace Welririx.UI.Web
{
    public class HostPage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        private string m_Text = NullDefault.StringDefault;

        protected override void OnLoad(EventArgs e)
        {
            string l_strMoniker = Request.QueryString["applet"];
            if (l_strMoniker == null)
            {
                object[] l_objValues = Session["Welririx.Returned"] as object[];
                m_Text = l_objValues == null ? "Start an applet: Default.aspx?applet=<moniker>&arg=<value>"
                    : "Returned: " + string.Join(", ", l_objValues.Select(WebPage.Format));
                return;
            }
            VisualApplet l_objApplet = ServerApplication.NewComponent(l_strMoniker, User) as VisualApplet;
            if (l_objApplet == null)
            {
                m_Text = "No applet " + l_strMoniker + ".";
                return;
            }
            l_objApplet.SetCurrent(l_objApplet);
            string l_strArg = Request.QueryString["arg"];
            Result l_enmResult = l_objApplet.Start(l_strArg == null ? new object[0] : new object[] { l_strArg });
            if (l_enmResult.IsSuccess && l_objApplet.WindowUrl != null)
            {
                Response.Redirect(l_objApplet.WindowUrl);
            }
            m_Text = l_enmResult.IsSuccess ? l_strMoniker + " opened no window." : l_enmResult.Message;
        }

        protected override void Render(HtmlTextWriter p_objWriter)
        {
            p_objWriter.Write("<!DOCTYPE html><html><head><title>Welririx Billing</title></head><body><p id=\"returned\">{0}</p></body></html>", HttpUtility.HtmlEncode(m_Text));
        }
    }//HostPage

    // A page built in code: a head, a form and the controls that Fill adds to it.
    public abstract class CodePage : WebPage
    {
        protected override void OnInit(EventArgs e)
        {
            HtmlForm l_objForm = new HtmlForm { ID = "form1" };
            Controls.Add(new LiteralControl("<!DOCTYPE html><html>"));
            Controls.Add(new HtmlHead());
            Controls.Add(new LiteralControl("<body>"));
            Controls.Add(l_objForm);
            Controls.Add(new LiteralControl("</body></html>"));
            if (VisualApplet.Current != null)
            {
                Fill(l_objForm);
            }
            base.OnInit(e);
        }

        protected abstract void Fill(HtmlForm p_objForm);
    }//CodePage

    public class SearchPage : CodePage
    {
        protected override void Fill(HtmlForm p_objForm)
        {
            p_objForm.Controls.Add(LoadControl(((SearchApplet)VisualApplet.Current).CriteriaUrl));
            p_objForm.Controls.Add(new Button { ID = "btnSearch", Text = "Search", Method = "PerformSearch" });
        }
    }//SearchPage

    public class GenericSearchPage : CodePage
    {
        protected override void Fill(HtmlForm p_objForm)
        {
            p_objForm.Controls.Add(new Grid { ID = GenericSearchApplet.m_GRID });
            p_objForm.Controls.Add(new Button { ID = "btnSelect", Text = "Select", Method = "OnClickSelect" });
        }
    }//GenericSearchPage

    // The generic search window: the records of one table; Select returns the grid's state.
    public class GenericSearchApplet : ChildVisualApplet
    {
        internal const string m_GRID = "gdSearch";

        protected override string PageUrl => PagePath + "/GenericSearch.aspx";

        public Result InitView(string p_strTable)
        {
            SaveStateValue("Table", p_strTable);
            return OpenModalWindow(PageUrl, 600, 400, "Search " + p_strTable);
        }

        protected override Result InitialLoad()
        {
            DataTable l_tblRecords = new DataTable();
            foreach (Dictionary<string, object> l_objRecord in RecordStore.Records(Converter.CastToString(GetStateValue("Table"))))
            {
                foreach (string l_strField in l_objRecord.Keys.Where(f => !l_tblRecords.Columns.Contains(f)))
                {
                    l_tblRecords.Columns.Add(l_strField);
                }
                DataRow l_objRow = l_tblRecords.NewRow();
                foreach (KeyValuePair<string, object> l_objField in l_objRecord)
                {
                    l_objRow[l_objField.Key] = l_objField.Value;
                }
                l_tblRecords.Rows.Add(l_objRow);
            }
            GridState l_objState = GetControlValue(GetDecoratedName(m_GRID)) as GridState;
            if (l_objState == null)
            {
                SetControlValue(GetDecoratedName(m_GRID), l_objState = new GridState());
            }
            return l_objState.AddData(l_tblRecords);
        }

        public Result OnClickSelect()
        {
            GridState l_objState = GetControlValue(GetDecoratedName(m_GRID)) as GridState;
            return l_objState != null && l_objState.SelectedRows.Count > 0 ? CloseModalView(l_objState) : Result.Success;
        }
    }//GenericSearchApplet
}
