/*
 * Edits one account trade waste record that is kept in the applet's CompList under the ID
 * "AccountTradeWaste". SetDefaultValues must run before InitView and the handlers, since they all
 * fetch the component by that ID. InitView loads the record by key and opens the page. The
 * registration child applet reports back through OnRegistrationPopupClose, and OnClickSave updates
 * the record.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
    /// <summary>
    /// Shows an account trade waste record; its registration lookup opens the registration search,
    /// whose chosen registration becomes the record's, and Save stores it.
    /// </summary>
    public class ManageAccountTradeWasteInformationApplet : ChildVisualApplet
    {
        #region Private Fields
        private const string m_PAGE = "ManageAccountTradeWasteInformation.aspx";
        private const string m_ACCOUNTTRADEWASTE = "AccountTradeWaste";
        private const string m_ACCOUNTTRADEWASTEMoniker = "Welririx.Billing.AccountTradeWaste";
        private const string m_TWVECHILEREGAPPLETMoniker = "Welririx.Billing.TWVechileRegApplet";

        private struct AppletResultCodes
        {
            /// <summary>
            /// Both missing-component errors below use this one code, zero.
            /// </summary>
            public const long NULLComponent = 0L;
        }
        #endregion

        #region Protected Properties
        protected override String PageUrl
        {
            get { return this.PagePath + "/" + m_PAGE; }
        }
        #endregion

        #region Protected Methods
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            // The component is created only when the base defaults succeed; otherwise the CompList
            // lacks it and InitView reports the null-object error.
            result += base.SetDefaultValues();

            if (result.IsSuccess)
            {
                // The as cast gives null both when no object comes back and when the object is not
                // an IAccountTradeWaste; both cases add an error result.
                IAccountTradeWaste iAccountTradeWaste = this.NewComponent(m_ACCOUNTTRADEWASTEMoniker, this.CurrentUser) as IAccountTradeWaste;
                if (iAccountTradeWaste != null)
                {
                    this.CompList.Add(iAccountTradeWaste, m_ACCOUNTTRADEWASTE);
                }
                else
                {
                    result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "NULL Component in SetDefaultValues().");
                }
            }
            return result;
        }
        #endregion

        #region Public Methods
        public override Result InitView(Object p_AccountTradeWasteKey)
        {
            Result result = Result.Success;
            IAccountTradeWaste iAccountTradeWaste = this.CompList.GetByID(m_ACCOUNTTRADEWASTE) as IAccountTradeWaste;
            if (iAccountTradeWaste != null)
            {
                iAccountTradeWaste.AccountTradeWasteKey = Converter.CastToInt(p_AccountTradeWasteKey);
                result += iAccountTradeWaste.LoadByKey();
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "NULL object in COMPLIST in InitView().");
            }

            // The modal page opens only if the component was found and its load succeeded; on a
            // failure the method returns without opening any window.
            if (result.IsSuccess)
            {
                result += this.OpenModalWindow(this.PageUrl, 640, 400, "Manage Account Trade Waste Information");
            }
            return result;
        }
        #endregion

        #region Control Event Handlers
        public Result OnClickRegistrationPopup()
        {
            Result result = Result.Success;
            IAccountTradeWaste iAccountTradeWaste = this.CompList.GetByID(m_ACCOUNTTRADEWASTE) as IAccountTradeWaste;
            // The child gets the current registration number as its argument, and
            // OnRegistrationPopupClose is the callback that receives the child's returned values.
            result += this.CallChildApplet(m_TWVECHILEREGAPPLETMoniker, new EventDelegate(this.OnRegistrationPopupClose),
                                           iAccountTradeWaste.TWVehicleReg.RegistrationNumber);
            return result;
        }

        public Result OnRegistrationPopupClose(params object[] p_objValues)
        {
            Result result = Result.Success;
            // A close with no values keeps the current registration; otherwise only the first
            // value is used, as the new registration key.
            if (p_objValues != null && p_objValues.Length > 0)
            {
                IAccountTradeWaste iAccountTradeWaste = this.CompList.GetByID(m_ACCOUNTTRADEWASTE) as IAccountTradeWaste;
                iAccountTradeWaste.TWVehicleReg.TWVehicleRegKey = Converter.CastToInt(p_objValues[0]);
                this.PerformToWindow = true;
            }
            return result;
        }

        public Result OnClickSave()
        {
            Result result = Result.Success;
            IAccountTradeWaste iAccountTradeWaste = this.CompList.GetByID(m_ACCOUNTTRADEWASTE) as IAccountTradeWaste;
            // CloseModalView runs only after a successful Update; on failure the error is returned
            // and the view is not closed.
            result += iAccountTradeWaste.Update();
            if (result.IsSuccess)
            {
                result += this.CloseModalView();
            }
            return result;
        }
        #endregion
    }
}
