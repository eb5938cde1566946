/*
 * A popup applet for finding contacts. InitView stores six search values in state and opens the
 * modal page; the page's InitialLoad reads them back, turns each non-blank value into a database
 * operative, loads the matching contacts and fills the grid through a DataTable. OnClickSelect
 * closes the popup with the grid state when a row is selected, and CleanUpStateSettings removes
 * the stored criteria.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    /// <summary>
    /// Lists the contacts that match the names, city, state, postal code and contact type it is given;
    /// Select closes with the grid's state, whose selected row holds the contact.
    /// </summary>
    public class RefundCreditsContactSearchPopupApplet : ChildVisualApplet
    {
        #region Private Fields
        private const string m_PAGE = "RefundCreditsContactSearchPopup.aspx";
        private const string m_CONTACTCOLLECTIONMoniker = "Welririx.Billing.ContactCollection";
        private const string m_CONTACTGRID = "gdContacts";
        private const string m_SVCRITERIA = "Criteria";

        /// <summary>
        /// Positions line up with InitView's parameters and the saved criteria array, so index i
        /// pairs a common ID with its search value.
        /// </summary>
        private static readonly string[] m_COMMONIDS = { "Contact.Identity.LastName", "Contact.Identity.FirstName",
            "Contact.City", "Contact.State", "Contact.PostalCode", "Contact.ContactType" };

        private struct AppletResultCodes
        {
            /// <summary>
            /// Codes attached to error results raised by this applet.
            /// </summary>
            public const long NULLComponent = 0L;
            public const long NOTFOUNDControl = 1L;
        }
        #endregion

        #region Protected Properties
        protected override String PageUrl
        {
            get { return this.PagePath + "/" + m_PAGE; }
        }
        #endregion

        #region Protected Methods
        protected override void CleanUpStateSettings()
        {
            // The criteria are cleared before the base cleanup runs.
            this.ClearStateValue(m_SVCRITERIA);
            base.CleanUpStateSettings();
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            // Loading continues whatever base.InitialLoad returns; its result is only combined
            // into the one returned.
            result += base.InitialLoad();

            IContactCollection iContacts = this.NewComponent(m_CONTACTCOLLECTIONMoniker, this.CurrentUser) as IContactCollection;
            // The grid is looked up by its decorated control name.
            GridState gs = this.GetControlValue(this.GetDecoratedName(m_CONTACTGRID)) as GridState;
            if (iContacts != null && gs != null)
            {
                // Empty criteria match all contacts.
                string[] criteria = (string[])this.GetStateValue(m_SVCRITERIA);
                DBOperativeCollection operatives = new DBOperativeCollection();
                for (int i = 0; i < m_COMMONIDS.Length; i++)
                {
                    // Values that are empty or only whitespace add no condition; for example, a
                    // city of "  " leaves the city unfiltered.
                    if (criteria[i].Trim().Length > 0)
                    {
                        // Each condition uses ComparisonOperator.Containing on the matching common
                        // ID in the "Billing" area, after CheckWildCard is applied.
                        operatives.Add(new IDOperativeByCommonID("Billing", m_COMMONIDS[i], ComparisonOperator.Containing, criteria[i]).CheckWildCard());
                    }
                }
                result += iContacts.Load(operatives);

                DataTable contacts = new DataTable();
                // Column order must match the order of values in Rows.Add below; ContactType is a
                // search criterion but is not shown as a column.
                foreach (string column in new[] { "ContactKey", "LastName", "FirstName", "City", "State", "PostalCode", "Country" })
                {
                    contacts.Columns.Add(column);
                }
                foreach (IContact iContact in iContacts)
                {
                    contacts.Rows.Add(iContact.ContactKey, iContact.Identity.LastName, iContact.Identity.FirstName,
                                      iContact.City, iContact.State, iContact.PostalCode, iContact.Country);
                }
                // The table becomes the grid's data, and its ContactKey column lets the selected
                // row identify the contact.
                result += gs.AddData(contacts);
            }
            else
            {
                // Raised when the collection could not be created as IContactCollection or the
                // control value is not a GridState; no search is run.
                result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                                     "NULL contact collection or grid in InitialLoad().");
            }
            return result;
        }
        #endregion

        #region Public Methods
        public Result InitView(string p_LastName, string p_FirstName, string p_City, string p_State, string p_PostalCode, string p_ContactType)
        {
            Result result = Result.Success;
            // The array order must stay in step with m_COMMONIDS, because InitialLoad reads it by
            // index.
            this.SaveStateValue(m_SVCRITERIA, new[] { p_LastName, p_FirstName, p_City, p_State, p_PostalCode, p_ContactType });
            // Opens the page from PageUrl in a 640 by 480 modal window.
            result += this.OpenModalWindow(this.PageUrl, 640, 480, "Contact Search");
            return result;
        }
        #endregion

        #region Control Event Handlers
        public Result OnClickSelect()
        {
            Result result = Result.Success;

            GridState gs = this.GetControlValue(this.GetDecoratedName(m_CONTACTGRID)) as GridState;
            // With no grid state or no selected row, the method returns Success without closing
            // the view.
            if (gs != null && gs.SelectedRows.Count > 0)
            {
                result += this.CloseModalView(gs);
            }//if (gs != null && gs.SelectedRows.Count > 0)
            return result;
        }
        #endregion
    }
}
