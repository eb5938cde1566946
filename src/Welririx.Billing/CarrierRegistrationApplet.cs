/*
 * Drives a modal form that adds or edits a trade waste vehicle registration, keeping one
 * ITWVehicleReg component in the applet's CompList under a fixed key. SetDefaultValues creates and
 * registers that component, and every later method fetches it by the same key. InitView loads it
 * when given a key and then opens the window, and InitialLoad fills in a missing contact full
 * name. The carrier and registration search popups hand a GridState to their close callbacks,
 * which copy the picked values onto the component or into edit boxes. OnClickSave adds or updates
 * the component and closes the window only on success.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
    public class CarrierRegistrationApplet : ChildVisualApplet
    {
        #region Private Fields
        /// <summary>
        /// Page name joined to PagePath by PageUrl.
        /// </summary>
        private const string m_PAGE = "CarrierRegistration.aspx";

        /// <summary>
        /// Pixel size passed to OpenModalWindow in InitView.
        /// </summary>
        private const int m_WIDTH = 640;
        private const int m_HEIGHT = 400;
        /// <summary>
        /// Resource key looked up through ServerApplication.Strings to get the window title, not
        /// the title itself.
        /// </summary>
        private const string m_PAGETITLE = "PageTitle";

        /// <summary>
        /// CompList ID under which the registration component is stored and later fetched by every
        /// handler.
        /// </summary>
        private const string m_TWVEHICLEREG = "TWVehicleReg";
        /// <summary>
        /// Moniker handed to NewComponent to create the registration component.
        /// </summary>
        private const string m_TWVEHICLEREGMoniker = "Welririx.Billing.TWVehicleReg";

        /// <summary>
        /// Control IDs written by OnCarrierPopupClose through SetControlValueContaining.
        /// </summary>
        private const string m_CARRIEREditBox = "ebCarrier";
        private const string m_CARRIERAddressEditBox = "ebAddress";

        /// <summary>
        /// Codes attached to the error Results this applet raises alongside an error severity and a
        /// message naming the method.
        /// </summary>
        private struct AppletResultCodes
        {

            public const long NULLComponent = 0L;
            public const long NOTFOUNDControl = 1L;
            public const long FAILEDOperation = 2L;
            public const long FAILEDLoad = 3L;

        }
        #endregion

        #region Protected Properties
        protected override String PageUrl
        {
            // For example, a PagePath of "/Billing" gives "/Billing/CarrierRegistration.aspx".
            get { return this.PagePath + "/" + m_PAGE; }
        }

        #endregion

        #region Protected Methods
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            // Base defaults run first; the component is created only if they succeed, so a base
            // failure leaves CompList without it.
            result += base.SetDefaultValues();

            if (result.IsSuccess)
            {
                   ITWVehicleReg iTradeWasteVehicle = NewComponent(m_TWVEHICLEREGMoniker, this.CurrentUser) as ITWVehicleReg;

                if (iTradeWasteVehicle != null)
                {
                // Registering here is what lets InitView, OnClickSave and the popup callbacks find
                // the component; without it each of them adds a NULLComponent error.
                this.CompList.Add(iTradeWasteVehicle, m_TWVEHICLEREG);
                }
                else
                {
                    result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                                         "NULL Component in SetDefaultValues().");
                }
            }

            return result;
        }

        /// <summary>
        /// The applet keeps no state keys of its own, so only the base cleanup runs.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // This method must be re-defined and cleanup out all applet state key settings.
            base.CleanUpStateSettings();
        }

        #endregion

        #region Public Methods

        public override Result InitView(Object P_TWVechileRegKey)
        {
            Result result = Result.Success;
            // An argument that converts to NullDefault.IntDefault means a new registration:
            // nothing is loaded, the component keeps its fresh state, and OnClickSave will later
            // call Add on it.
            if (Converter.CastToInt(P_TWVechileRegKey) != NullDefault.IntDefault)
            {
                ITWVehicleReg iTradeWasteVehicle = this.CompList.GetByID(m_TWVEHICLEREG) as ITWVehicleReg;
                if (iTradeWasteVehicle != null)
                {
                    iTradeWasteVehicle.TWVehicleRegKey = Converter.CastToInt(P_TWVechileRegKey);
                    // The key must be set before LoadByKey, which loads the record with that key
                    // into the component.
                    result += iTradeWasteVehicle.LoadByKey();
                }
                else
                {
                    result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                                      "NULL object in COMPLIST in InitView().");
                }
            }
            // The window opens only when loading succeeded or was skipped, so a failed load or a
            // missing component returns an error with no window shown.
            if (result.IsSuccess)
            {
                result += this.OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, ServerApplication.Strings.LoadLocalString(m_PAGETITLE, this));
            }
            return result;
        }

        #endregion

        #region Protected Methods
        protected override Result InitialLoad()
        {
            Result _result = Result.Success;

            // Calls Base Class.
            _result += base.InitialLoad();

            if (_result.IsSuccess)
            {
                // Runs only after a successful base load, so the component's contact is filled in
                // before the page is used.
                _result += SetContactName();
            }
            return _result;
        }
        #endregion

        #region Control Event Handlers

        public Result OnClickAddnewItem()
        {
            Welririx.Core.Result result = Result.Success;


             // Opens a further instance of this same applet as a child with no close callback and
             // NullDefault.IntDefault as its argument, the value InitView treats as a new
             // registration.
             result += base.CallChildApplet("Welririx.Billing.CarrierRegistrationApplet", null, NullDefault.IntDefault);

            return result;
        }

        /// <summary>
        /// When ValidatePageControls returns false nothing is saved and the method still returns
        /// Success, leaving the window open.
        /// </summary>
        public Result OnClickSave()
        {
            Result result = Result.Success;

            // Validate our controls
            if (base.ValidatePageControls())
            {
                // Get the component from our component list
                ITWVehicleReg iTradeWasteVeh = this.CompList.GetByID(m_TWVEHICLEREG) as ITWVehicleReg;
                // A key still equal to NullDefault.IntDefault, as left by InitView for a new
                // record, selects Add; a key set by InitView selects Update.
                if (iTradeWasteVeh != null)
                {
                    // Check to see if this is an update or an add
                    if (iTradeWasteVeh.TWVehicleRegKey == NullDefault.IntDefault)
                    {
                        // Add trade waste vehicle registration
                        result += iTradeWasteVeh.Add();
                    }
                    else
                    {
                        // Update Trade Waste Vehicle component with the form fields.
                        result += iTradeWasteVeh.Update();
                    }

                    // The modal view closes only after the Add or Update succeeded, so a failed
                    // save keeps the form open with its entries.
                    if (result.IsSuccess)
                    {
                        result += this.CloseModalView();

                    }
                }
                else
                {
                    result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                                         "NULL object in COMPLIST in OnClickSave().");
                }
            }
            return result;
        }

        public Result OnClickCarrierPopup()
        {
            Result result = Result.Success;

            // Get the compoent
            ITWVehicleReg iTradeWasteVeh = this.CompList.GetByID(m_TWVEHICLEREG) as ITWVehicleReg;
            if (iTradeWasteVeh != null)
            {

            if (result.IsSuccess)
                {

                    // Pre-fills the contact search with the current contact's last name, first
                    // name, city, state, postal code and contact type, and registers
                    // OnCarrierPopupClose to receive the selection.
                    result += base.CallChildApplet("Welririx.Billing.RefundCreditsContactSearchPopupApplet",
                                                    new EventDelegate(this.OnCarrierPopupClose),
                                                    iTradeWasteVeh.Contact.Identity.LastName, iTradeWasteVeh.Contact.Identity.FirstName,
                                                   iTradeWasteVeh.Contact.City, iTradeWasteVeh.Contact.State, iTradeWasteVeh.Contact.PostalCode,
                                                   iTradeWasteVeh.Contact.ContactType.ToString());
                }
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                                     "NULL object in COMPLIST in OnClickCarrierPopup().");
            }
            return result;
        }


        /// <summary>
        /// Expects the popup's GridState as the first argument; a null, empty or non-GridState
        /// argument returns Success and changes nothing.
        /// </summary>
        public Result OnCarrierPopupClose(params object[] p_objGState)
        {
            Result result = Result.Success;
            if (p_objGState != null && p_objGState.Length > 0)
            {
                Welririx.UI.Web.Controls.GridState gs = p_objGState[0] as Welririx.UI.Web.Controls.GridState;

                if (gs != null)
                {
                    ITWVehicleReg iTradeWasteVeh = this.CompList.GetByID(m_TWVEHICLEREG) as ITWVehicleReg;
                    if (iTradeWasteVeh != null)
                    {
                       

                        // Only the contact key goes onto the component; the name and address are
                        // written into the edit boxes as display text.
                        iTradeWasteVeh.Contact.ContactKey = Converter.CastToInt(gs.SelectedRows[0].Cells.GetByInternalColumnID("ContactKey").Value);
                         // Joins City, State, PostalCode and Country from the first selected row
                         // with single spaces, so City "X", State "Y", PostalCode "1", Country "Z"
                         // shows as "X Y 1 Z".
                         result += base.SetControlValueContaining(m_CARRIERAddressEditBox, Converter.CastToString(gs.SelectedRows[0].Cells.GetByInternalColumnID("City").Value) +
                                                                                                " " +  Converter.CastToString(gs.SelectedRows[0].Cells.GetByInternalColumnID("State").Value) +
                                                                                                " " + Converter.CastToString(gs.SelectedRows[0].Cells.GetByInternalColumnID("PostalCode").Value) +
                                                                                                " " + Converter.CastToString(gs.SelectedRows[0].Cells.GetByInternalColumnID("Country").Value));
                           // The carrier box shows LastName then FirstName, the reverse of the
                           // "First Last" order SetContactName builds.
                           result += base.SetControlValueContaining(m_CARRIEREditBox, Converter.CastToString(gs.SelectedRows[0].Cells.GetByInternalColumnID("LastName").Value) +
                                                                                                " " + Converter.CastToString(gs.SelectedRows[0].Cells.GetByInternalColumnID("FirstName").Value));
                        if (result.IsSuccess)
                     {
                        // Set only after both edit boxes were written successfully.
                        this.PerformToWindow = true;
                    }
                    }
                    else
                    {
                        result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                                             "NULL object in COMPLIST in OnCarrierPopupClose().");
                    }
                }
            }
            return result;
        }

        public Result OnClickRegistrationPopup()
        {
            Result result = Result.Success;


                  // Opens the generic search window with OnRegistrationPopupClose as its callback.
                  result += base.OpenGenericSearchWindow(new EventDelegate(this.OnRegistrationPopupClose),
                                                    true, true);

            return result;
        }

        public Result OnRegistrationPopupClose(params object[] p_objGState)
        {
             Result result = Result.Success;
            if (p_objGState != null && p_objGState.Length > 0)
            {
                Welririx.UI.Web.Controls.GridState gs = p_objGState[0] as Welririx.UI.Web.Controls.GridState;

                if (gs != null)
                {
                    ITWVehicleReg iTradeWasteVeh = this.CompList.GetByID(m_TWVEHICLEREG) as ITWVehicleReg;
                    if (iTradeWasteVeh != null)                   
                    {
                        // Reads the registration number by position from the third cell of the
                        // first selected row, so it depends on the search grid's column order.
                        iTradeWasteVeh.RegistrationNumber = Converter.CastToString(gs.SelectedRows[0].Cells[2].Value);

                         if (result.IsSuccess)
                        {
                         this.PerformToWindow = true;
                       }
                    }
                    else
                    {
                        result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                                             "NULL object in COMPLIST in OnRegistrationPopupClose().");
                    }
                }
                else
                {
                    // A first argument that is not a GridState gets the same NULLComponent error
                    // as a missing component.
                    result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                                         "NULL object in COMPLIST in OnRegistrationPopupClose().");
                }
            }
            return result;
        }

        private Result SetContactName()
        {
            Result result = Result.Success;
            ITWVehicleReg iTradeWasteVeh = this.CompList.GetByID(m_TWVEHICLEREG) as ITWVehicleReg;


               // When the full name still equals NullDefault.StringDefault, it is built as
               // FirstName, a space, then LastName, for example "X" and "Y" become "X Y", and
               // saved with Identity.Update().
               if (iTradeWasteVeh.Contact.Identity.FullName == NullDefault.StringDefault)
               {
                iTradeWasteVeh.Contact.Identity.FullName = iTradeWasteVeh.Contact.Identity.FirstName + " " + iTradeWasteVeh.Contact.Identity.LastName;
                iTradeWasteVeh.Contact.Identity.Update();
            }

            return result;
        }

        #endregion
    }
}
