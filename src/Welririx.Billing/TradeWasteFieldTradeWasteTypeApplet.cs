/*
 * Shows a modal picker of the trade waste types in effect for an account service and returns the
 * chosen type to the calling applet. SetDefaultValues registers an IAccountTWFieldCollection in
 * CompList, InitView fills it for a given account service key and opens the window, and
 * OnClickSelect closes the window with the value of the selected row's type column.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public class TradeWasteFieldTradeWasteTypeApplet : ChildVisualApplet
    {
        /// <summary>
        /// Result codes attached to this applet's error Results.
        /// </summary>
        public struct AppletResultCodes
        {
            public const long NOTAResultFailure = 100L;
            public static long NULLComponent = 0L;
            public static long FAILEDOperation = 1L;
            public static long NULLGridState = 2L;
            public static long NOTFOUNDControl = 3L;
        }

        #region Private Fields

        private const string m_PAGENAME = "TradeWasteFieldTradeWasteTypes.aspx";
        /// <summary>
        /// State key that CleanUpStateSettings clears.
        /// </summary>
        private const String m_SVACCOUNTSERVICEKEY = "AccountServiceKey";
        private const String m_ACCOUNTTWFIELDSMONIKER = "Welririx.Billing.AccountTWFieldCollection";
        private const String m_ACCOUNTTWFIELDS = "AccountTWFieldCollection";
        #endregion

        #region Protected Properties

        protected override String PageUrl
        {
            get { return this.PagePath + "/" + m_PAGENAME; }
        }

        #endregion

        #region Protected Methods

        protected override void CleanUpStateSettings()
        {
            // This method must be re-defined and cleanup out all applet state key settings.
            base.CleanUpStateSettings();
            // The base cleanup runs before this applet's own account service key is removed.
            this.ClearStateValue(m_SVACCOUNTSERVICEKEY);
        }

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            result += base.SetDefaultValues();

            if (result.IsSuccess)
            {
                // Created only after the base defaults succeed, and stored under m_ACCOUNTTWFIELDS
                // so InitView can fetch it.
                IAccountTWFieldCollection iAccTWCollection = this.NewComponent(m_ACCOUNTTWFIELDSMONIKER, this.CurrentUser) as IAccountTWFieldCollection;

                if (iAccTWCollection != null)
                {
                    this.CompList.Add(iAccTWCollection, m_ACCOUNTTWFIELDS);
                }
                else
                {
                    result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Unable to create AccountTWFields object in SetDefaultValues()");
                }
            }

            return result;
        }

        #endregion

        #region Public Methods

        public Result InitView(int p_accountServiceKey)
        {
            Result result = Result.Success;

            IAccountTWFieldCollection iAccTWCollection = this.CompList.GetByID(m_ACCOUNTTWFIELDS) as IAccountTWFieldCollection;

            if (iAccTWCollection != null)
            {
                // Loads the types in effect at the current time for the given account service,
                // passing NullDefault.StringDefault as the second argument.
                result += iAccTWCollection.LoadEffectiveTradeWasteTypes(p_accountServiceKey, NullDefault.StringDefault, DateTime.Now);

                if (result.IsSuccess)
                {
                    // The 680 by 636 window opens only if the load succeeded, so a failed load
                    // returns its error without showing the picker.
                    result += OpenModalWindow(this.PageUrl, 680, 636, "Trade Waste Types");
                }

            }

            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Unable to retrieve AccountService object in InitView()");
            }

            return result;
        }

        #endregion

        #region Protected Methods

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            result += base.InitialLoad();

            return result;
        }

        #endregion

        #region Control Event Handlers

        public Result OnClickSelect()
        {
            Result result = Result.Success;

            // Reads the selection state of the gdTradeWasteType grid declared on the page.
            GridState gs = GetControlValue("gdTradeWasteType") as GridState;

            // With no row selected the window stays open and Success is returned.
            if (gs != null && gs.SelectedRows.Count > 0)
            {
                // Only the first selected row's gcTradeWasteType value goes back to the caller.
                result += this.CloseModalView(gs.SelectedRows[0].Cells["gcTradeWasteType"].Value);
            }

            return result;
        }

        #endregion
    }
}
