// Stands in for the Welririx framework (Welririx.UI.Web.Controls), which can't be had: the page
// that runs its applet, and the controls, drawn by System.Web's own controls where one fits.
// A postback takes the posted values into the applet's control values and bound components,
// runs the applet method that the control names, then draws values, commands and errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using WebPage = Welririx.UI.Web.Controls.Page;

namespace Welririx.UI.Web.Controls
{
    public class Page : System.Web.UI.Page, IRequiresSessionState
    {
        private const string m_EVENTFIELD = "__wx";
        private readonly List<Command> m_Commands = new List<Command>();
        private readonly Literal m_Panel = new Literal { EnableViewState = false };
        private readonly Dictionary<string, string> m_Validation = new Dictionary<string, string>();
        private Result m_Result = Result.Success;

        internal VisualApplet Applet { get; private set; }

        internal List<Command> Commands => m_Commands;

        public Result AddCommand(Command p_objCommand)
        {
            m_Commands.Add(p_objCommand);
            return Result.Success;
        }

        protected override void OnInit(EventArgs e)
        {
            Applet = VisualApplet.Current;
            base.OnInit(e);
            HtmlForm l_objForm = Controls.OfType<HtmlForm>().First();
            l_objForm.Controls.AddAt(0, m_Panel);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Applet == null)
            {
                Response.Redirect("~/Default.aspx");
            }
            m_Commands.AddRange(Applet.Page.Commands);
            Applet.Page = this;
            foreach (Control l_objControl in Applet.PageControls<Control>())
            {
                if ((l_objControl is EditBox || l_objControl is ListControl) && (IsPostBack || Applet.GetControlValue(l_objControl.ClientID) == null))
                {
                    Applet.TakeControlValue(l_objControl.ClientID, ValueOf(l_objControl));
                }
                else if (l_objControl is Grid)
                {
                    ((Grid)l_objControl).Post(IsPostBack ? Request.Form : null);
                }
            }
            if (IsPostBack)
            {
                Applet.PostToComponents();
                string[] l_strEvent = (Request.Form[m_EVENTFIELD] ?? "||").Split('|');
                Control l_objSource = Applet.PageControls<Control>().FirstOrDefault(c => c.ClientID == l_strEvent[0]);
                if (l_objSource is EditBox)
                {
                    Run(((EditBox)l_objSource).LookupMethod, l_objSource.ClientID, null);
                }
                else if (l_objSource is Grid)
                {
                    ((Grid)l_objSource).Raise(l_strEvent[1], l_strEvent[2]);
                }
            }
            else if (!Applet.Initialized)
            {
                m_Result += Applet.Load();
            }
        }

        internal void Run(string p_strMethod, string p_strSourceID, object[] p_objArgs)
        {
            m_Result += Applet.Run(p_strMethod, p_strSourceID, p_objArgs ?? new object[0]);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            VisualApplet l_objCurrent = VisualApplet.Current;
            if (l_objCurrent != Applet)
            {
                m_Commands.Clear();
                Response.Redirect(l_objCurrent == null ? "~/Default.aspx" : l_objCurrent.WindowUrl);
            }
            if (Applet.PerformToWindow)
            {
                Applet.PerformToWindow = false;
                Applet.ShowComponents();
            }
            Applet.ForgetSetValues();
            m_Result += Applet.PendingResult;
            Applet.PendingResult = Result.Success;
            foreach (CmdSetControlValue l_objCommand in m_Commands.OfType<CmdSetControlValue>())
            {
                m_Result += Applet.SetControlValue(l_objCommand.ControlID, l_objCommand.Value);
            }
            foreach (Control l_objControl in Applet.PageControls<Control>())
            {
                string l_strValue = Format(Applet.GetControlValue(l_objControl.ClientID));
                if (l_objControl is EditBox)
                {
                    ((EditBox)l_objControl).Text = l_strValue;
                }
                else if (l_objControl is ListControl && ((ListControl)l_objControl).Items.FindByValue(l_strValue) != null)
                {
                    ((ListControl)l_objControl).SelectedValue = l_strValue;
                }
                else if (l_objControl is Grid)
                {
                    ((Grid)l_objControl).Fill();
                }
            }
            if (Header != null && Applet.WindowTitle != null)
            {
                Title = Applet.WindowTitle;
            }
            DrawMessages();
        }

        private void DrawMessages()
        {
            StringBuilder l_objPanel = new StringBuilder();
            foreach (Command l_objCommand in m_Commands.Where(c => !(c is CmdSetControlValue)))
            {
                string l_strTarget = l_objCommand.ControlID == null ? null : l_objCommand.ControlID.Split('!')[0];
                if (Applet.PageControls<Control>().Any(c => c.ClientID == l_strTarget))
                {
                    m_Validation[l_strTarget] = l_objCommand.Text;
                }
                else
                {
                    l_objPanel.Append("<div class=\"message\">" + HttpUtility.HtmlEncode(l_objCommand.Text) + "</div>");
                }
            }
            if (!m_Result.IsSuccess)
            {
                l_objPanel.Append("<div class=\"error\" style=\"color:red\">" + HttpUtility.HtmlEncode(m_Result.Message) + "</div>");
            }
            m_Panel.Text = l_objPanel.ToString();
            m_Commands.Clear();
        }

        internal void WriteValidation(HtmlTextWriter p_objWriter, Control p_objControl)
        {
            string l_strText;
            if (m_Validation.TryGetValue(p_objControl.ClientID, out l_strText))
            {
                p_objWriter.Write("<span class=\"validation\" style=\"color:red\"> {0}</span>", HttpUtility.HtmlEncode(l_strText));
            }
        }

        private static object ValueOf(Control p_objControl)
        {
            EditBox l_objBox = p_objControl as EditBox;
            if (l_objBox == null)
            {
                return ((ListControl)p_objControl).SelectedValue;
            }
            DateTime l_dtValue;
            if (l_objBox.IsDate)
            {
                return DateTime.TryParse(l_objBox.Text, CultureInfo.InvariantCulture, DateTimeStyles.None, out l_dtValue) ? l_dtValue : NullDefault.DateTimeDefault;
            }
            return l_objBox.Text;
        }

        internal static string Format(object p_objValue)
        {
            if (p_objValue is DateTime)
            {
                DateTime l_dtValue = (DateTime)p_objValue;
                return l_dtValue == NullDefault.DateTimeDefault ? NullDefault.StringDefault
                    : l_dtValue.ToString(l_dtValue.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            return Converter.CastToString(p_objValue);
        }

        // A submit button whose click names its control, the event and its argument.
        internal static void WriteEventButton(HtmlTextWriter p_objWriter, string p_strEvent, string p_strText)
        {
            p_objWriter.Write("<button type=\"submit\" name=\"{0}\" value=\"{1}\">{2}</button>", m_EVENTFIELD,
                HttpUtility.HtmlAttributeEncode(p_strEvent), HttpUtility.HtmlEncode(p_strText));
        }
    }//Page

    // A text box bound to a component property (Bind="CompListID.Property.Path").
    public class EditBox : TextBox
    {
        public string Bind { get; set; }
        public string Caption { get; set; }
        public bool Required { get; set; }
        public bool IsDate { get; set; }
        public string ChangeMethod { get; set; }
        public string LookupMethod { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (ChangeMethod != null)
            {
                ((WebPage)Page).Run(ChangeMethod, ClientID, null);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            AutoPostBack = ChangeMethod != null;
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter p_objWriter)
        {
            if (Caption != null)
            {
                p_objWriter.Write("<label for=\"{0}\">{1}</label> ", ClientID, HttpUtility.HtmlEncode(Caption));
            }
            base.Render(p_objWriter);
            if (LookupMethod != null)
            {
                WebPage.WriteEventButton(p_objWriter, ClientID + "|lookup|", "...");
            }
            ((WebPage)Page).WriteValidation(p_objWriter, this);
        }
    }//EditBox

    public class Button : System.Web.UI.WebControls.Button
    {
        public string Method { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Method != null)
            {
                ((WebPage)Page).Run(Method, ClientID, null);
            }
        }
    }//Button

    public class NavigationBar : Panel
    {
    }//NavigationBar

    public class GroupArea : Panel
    {
    }//GroupArea

    // A grid column: Bind is the item property it shows (its internal column ID); a hidden column is internal; IsCheck draws a check box.
    public class GridColumn : Control
    {
        public string Text { get; set; }
        public string Bind { get; set; }
        public string LookupMethod { get; set; }
        public bool IsCheck { get; set; }
        public bool ReadOnly { get; set; }
    }//GridColumn

    // A grid; Bind names the CompList collection that fills it, the …Method attributes the applet methods of its row events.
    [ParseChildren(false)]
    public class Grid : WebControl
    {
        public string Bind { get; set; }
        public bool Editable { get; set; }
        public string SelectMethod { get; set; }
        public string EditMethod { get; set; }
        public string DeleteMethod { get; set; }
        public string UpdateMethod { get; set; }
        public string AddMethod { get; set; }

        private VisualApplet Applet => ((WebPage)Page).Applet;

        private GridState State => (GridState)Applet.GetControlValue(ClientID);

        private List<GridColumn> Columns
        {
            get
            {
                List<GridColumn> l_objColumns = Controls.OfType<GridColumn>().ToList();
                return l_objColumns.Count > 0 || State.Rows.Count == 0 ? l_objColumns
                    : State.Rows[0].Cells.Select(c => new GridColumn { ID = c.ColumnID, Text = c.ColumnID }).ToList();
            }
        }

        public Result AddData(DataTable p_tblData) => State.AddData(p_tblData);

        internal void Post(NameValueCollection p_objForm)
        {
            if (!(Applet.GetControlValue(ClientID) is GridState))
            {
                Applet.SetControlValue(ClientID, new GridState());
            }
            if (p_objForm == null)
            {
                return;
            }
            GridState l_objState = State;
            l_objState.Refresh(false);
            int l_intSelected = Converter.CastToInt(p_objForm[ClientID + "$sel"] ?? "-1");
            if (l_intSelected >= 0 && l_intSelected < l_objState.Rows.Count)
            {
                l_objState.SelectedRows.Add(l_objState.Rows[l_intSelected]);
            }
            if (Editable)
            {
                for (int l_intRow = 0; l_intRow < l_objState.Rows.Count; l_intRow++)
                {
                    ReadRow(p_objForm, l_objState.Rows[l_intRow], l_intRow.ToString(CultureInfo.InvariantCulture));
                }
                if (AddMethod != null)
                {
                    ReadRow(p_objForm, l_objState.NewRow = new GridState.GridRow(), "new");
                }
            }
        }

        private void ReadRow(NameValueCollection p_objForm, GridState.GridRow p_objRow, string p_strRow)
        {
            foreach (GridColumn l_objColumn in Columns.Where(c => c.Visible && !c.ReadOnly))
            {
                string l_strValue = p_objForm[ClientID + "!" + l_objColumn.ID + "!" + p_strRow];
                object l_objValue = l_objColumn.IsCheck ? (l_strValue != null).ToString() : l_strValue ?? NullDefault.StringDefault;
                GridState.GridCell l_objCell = Cell(p_objRow, l_objColumn);
                if (l_objCell == null)
                {
                    p_objRow.Cells.Add(new GridState.GridCell(l_objColumn.ID, l_objColumn.Bind, l_objValue));
                }
                else
                {
                    l_objCell.Value = l_objValue;
                }
            }
        }

        // A row event: "select", "edit", "delete", "update" or "add" with the row, "lookup" with "column!row".
        internal void Raise(string p_strEvent, string p_strArgument)
        {
            GridState l_objState = State;
            if (p_strEvent == "lookup")
            {
                Run(Columns.First(c => c.ID == p_strArgument.Split('!')[0]).LookupMethod, ClientID + "!" + p_strArgument);
                return;
            }
            GridState.GridRow l_objRow = p_strArgument == "new" ? l_objState.NewRow : l_objState.Rows[Converter.CastToInt(p_strArgument)];
            switch (p_strEvent)
            {
                case "select":
                    l_objState.SelectedRows.Clear();
                    l_objState.SelectedRows.Add(l_objRow);
                    Run(SelectMethod, ClientID);
                    break;
                case "edit":
                    Run(EditMethod, ClientID, l_objRow.Key);
                    break;
                case "delete":
                    l_objState.DeletedKeys.Add(l_objRow.Key);
                    Run(DeleteMethod, ClientID);
                    break;
                case "update":
                    l_objState.UpdatedRows.Add(l_objRow);
                    Run(UpdateMethod, ClientID);
                    break;
                case "add":
                    l_objState.AddedRows.Add(l_objRow);
                    Run(AddMethod, ClientID);
                    break;
            }
        }

        private void Run(string p_strMethod, string p_strSourceID, params object[] p_objArgs)
        {
            ((WebPage)Page).Run(p_strMethod, p_strSourceID, p_objArgs);
        }

        internal void Fill()
        {
            GridState l_objState = State;
            IEnumerable l_objItems = Bind == null ? null : Applet.CompList.GetByID(Bind) as IEnumerable;
            if (l_objState.RefreshPending && l_objItems != null)
            {
                l_objState.Rows.Clear();
                foreach (object l_objItem in l_objItems)
                {
                    GridState.GridRow l_objRow = new GridState.GridRow();
                    l_objRow.Cells.AddRange(Columns.Select(c => new GridState.GridCell(c.ID, c.Bind, BusinessComponent.GetPath(l_objItem, c.Bind))));
                    l_objState.Rows.Add(l_objRow);
                }
                l_objState.Refresh(false);
            }
        }

        private static GridState.GridCell Cell(GridState.GridRow p_objRow, GridColumn p_objColumn) => p_objRow.Cells[p_objColumn.ID] ?? (p_objColumn.Bind == null ? null : p_objRow.Cells.GetByInternalColumnID(p_objColumn.Bind));

        protected override void Render(HtmlTextWriter p_objWriter)
        {
            GridState l_objState = State;
            List<GridColumn> l_objColumns = Columns.Where(c => c.Visible).ToList();
            p_objWriter.Write("<table class=\"grid\" id=\"{0}\" border=\"1\"><tr><th></th>", ClientID);
            l_objColumns.ForEach(c => p_objWriter.Write("<th>{0}</th>", HttpUtility.HtmlEncode(c.Text ?? c.ID)));
            p_objWriter.Write("<th></th></tr>");
            for (int l_intRow = 0; l_intRow < l_objState.Rows.Count; l_intRow++)
            {
                GridState.GridRow l_objRow = l_objState.Rows[l_intRow];
                string l_strRow = l_intRow.ToString(CultureInfo.InvariantCulture);
                p_objWriter.Write("<tr><td><input type=\"radio\" name=\"{0}$sel\" value=\"{1}\"{2}/></td>", ClientID, l_strRow,
                    l_objState.SelectedRows.Contains(l_objRow) ? " checked" : "");
                WriteCells(p_objWriter, l_objColumns, l_objRow, l_strRow);
                WriteButton(p_objWriter, SelectMethod, "select", l_strRow, "Select");
                WriteButton(p_objWriter, EditMethod, "edit", l_strRow, "Edit");
                WriteButton(p_objWriter, UpdateMethod, "update", l_strRow, "Update");
                WriteButton(p_objWriter, DeleteMethod, "delete", l_strRow, "Delete");
                p_objWriter.Write("</td></tr>");
            }
            if (Editable && AddMethod != null)
            {
                p_objWriter.Write("<tr><td>new</td>");
                WriteCells(p_objWriter, l_objColumns, l_objState.NewRow ?? new GridState.GridRow(), "new");
                WriteButton(p_objWriter, AddMethod, "add", "new", "Add");
                p_objWriter.Write("</td></tr>");
            }
            p_objWriter.Write("</table>");
            ((WebPage)Page).WriteValidation(p_objWriter, this);
        }

        private void WriteCells(HtmlTextWriter p_objWriter, List<GridColumn> p_objColumns, GridState.GridRow p_objRow, string p_strRow)
        {
            foreach (GridColumn l_objColumn in p_objColumns)
            {
                GridState.GridCell l_objCell = Cell(p_objRow, l_objColumn);
                string l_strValue = WebPage.Format(l_objCell == null ? null : l_objCell.Value);
                string l_strName = ClientID + "!" + l_objColumn.ID + "!" + p_strRow;
                p_objWriter.Write("<td>");
                if (!Editable || l_objColumn.ReadOnly)
                {
                    p_objWriter.Write(HttpUtility.HtmlEncode(l_strValue));
                }
                else if (l_objColumn.IsCheck)
                {
                    p_objWriter.Write("<input type=\"checkbox\" name=\"{0}\" value=\"True\"{1}/>", l_strName, bool.TrueString.Equals(l_strValue, StringComparison.OrdinalIgnoreCase) ? " checked" : "");
                }
                else
                {
                    p_objWriter.Write("<input name=\"{0}\" id=\"{0}\" value=\"{1}\"/>", l_strName, HttpUtility.HtmlAttributeEncode(l_strValue));
                    if (l_objColumn.LookupMethod != null)
                    {
                        WebPage.WriteEventButton(p_objWriter, ClientID + "|lookup|" + l_objColumn.ID + "!" + p_strRow, "...");
                    }
                }
                p_objWriter.Write("</td>");
            }
            p_objWriter.Write("<td>");
        }

        private void WriteButton(HtmlTextWriter p_objWriter, string p_strMethod, string p_strEvent, string p_strRow, string p_strText)
        {
            if (p_strMethod != null)
            {
                WebPage.WriteEventButton(p_objWriter, ClientID + "|" + p_strEvent + "|" + p_strRow, p_strText);
            }
        }
    }//Grid
}
