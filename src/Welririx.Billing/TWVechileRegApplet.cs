/*
 * Drives a modal lookup of trade waste vehicle registrations. InitView stores the caller's
 * registration number in state and opens the TWRegistrationSearch page; InitialLoad copies that
 * number into the search box and fills the grid. OnSearchRegistration,
 * OnCloseCarrierRegistrationPopup and SearchRegistrationCollection all read the same three search
 * boxes and build the grid rows through LoadTWVRegistrationTable. Add and edit open the carrier
 * registration applet with OnCloseCarrierRegistrationPopup as its close callback, and delete also
 * reloads through that callback, so the grid is refreshed after each change. OnClickSelect closes
 * the modal view and returns the chosen registration key.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{

	public class TWVechileRegApplet : ChildVisualApplet
	{
        /// <summary>
        /// Page that PageUrl appends to PagePath and that InitView opens as a modal window.
        /// </summary>
        private const string m_PAGE = "TWRegistrationSearch.aspx";
        /// <summary>
        /// Width and height passed to OpenModalWindow in InitView.
        /// </summary>
        private const int m_WIDTH = 790;
        private const int m_HEIGHT = 480;
        private const string m_PAGETITLE = "PageTitle";
        private const string m_TWVEHICLEREG = "TWVehicleReg";
        /// <summary>
        /// Component moniker for a single registration, used by onClickDelete to load and delete
        /// one record.
        /// </summary>
        private const string m_TWVEHICLEREGMoniker = "Welririx.Billing.TWVehicleReg";
        private const string m_TWVEHICLEREGCOLLECTIONMoniker = "Welririx.Billing.TWVehicleRegCollection";
        /// <summary>
        /// Child applet opened by both OnClickAddnewItem and onClickEdit.
        /// </summary>
        private const string m_TWVCarrierRegistrationApplet = "Welririx.Billing.CarrierRegistrationApplet";
        /// <summary>
        /// ID of the registration grid; it is used both decorated, through GetControlValue, and
        /// undecorated, through FindControl and GetControlValueContaining.
        /// </summary>
        private const string m_CARRIERgrid = "dgTWVRegistration";

        /// <summary>
        /// Codes carried by the Result objects built in this class; only FAILEDOperation is used in
        /// the shown methods.
        /// </summary>
        private struct AppletResultCodes
        {
            public const long NULLComponent = 0;
            public const long NOTFOUNDControl = 1;
            public const long FAILEDOperation = 2;
            public const long FAILEDLoad = 3;
        }//AppletResultCodes

        #region Applet Methods

        protected override string PageUrl
        {
            get
            {
                return this.PagePath + @"/" + m_PAGE;
            }//get
        }//PageUrl

        protected override Result SetDefaultValues()
        {
            Result l_enmResult = Result.Success;

            l_enmResult += base.SetDefaultValues();

            return l_enmResult;
        }//SetDefaultValues

        protected override void CleanUpStateSettings()
        {
            // The saved registration number lives in session state, so it is cleared only when a
            // session exists; the base cleanup then runs in every case.
            if (base.VContext.Session != null) 
            {
                this.ClearStateValue("RegistrationNumber");               
            }//if (this.VContext.Session != null) 

            base.CleanUpStateSettings ();
        }//CleanUpStateSettings


        /// <summary>
        /// Saves p_RegistrationNumber and opens the TWRegistrationSearch window
        /// </summary>
        /// <param name="p_RegistrationNumber"></param>
        public override Result InitView(object p_RegistrationNumber)
        {
            Result l_enmResult = Result.Success;
            // Stored as a string under the "RegistrationNumber" key. InitialLoad later reads the
            // same key, because the page opened here loads in a separate request.
            this.SaveStateValue("RegistrationNumber", Converter.CastToString(p_RegistrationNumber));
            l_enmResult += this.OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, Welririx.Core.ServerApplication.Strings.LoadLocalString(m_PAGETITLE, this));

            return l_enmResult;
        }//InitView

        protected override Result InitialLoad()
        {
            Result l_enmResult = Result.Success;
            // Without a stored value the search box keeps whatever it already holds, and the
            // search still runs.
            if (this.GetStateValue("RegistrationNumber") != null)
            {
                string l_strRegistrationNumber = NullDefault.StringDefault;
                l_strRegistrationNumber = Converter.CastToString(this.GetStateValue("RegistrationNumber"));
                l_enmResult += this.SetControlValue(this.GetDecoratedName("ebRegistrationNumber"), l_strRegistrationNumber);
            }

            // The search runs before base.InitialLoad and reads the box that was just filled. For
            // example, a stored "AB12" is written into ebRegistrationNumber and becomes a
            // Containing filter on RegistrationNumber.
            l_enmResult += OnSearchRegistration();
            l_enmResult += base.InitialLoad();
   
            return l_enmResult;
        }//InitialLoad

        public Result OnClearForm()
        {
            Result l_enmResult = Result.Success;
            l_enmResult += this.SetControlValue(this.GetDecoratedName("ebRegistrationNumber"), "");
            return l_enmResult;
        }//OnClearForm

        public Result OnClickAddnewItem()
        {
            Result l_enmResult = Result.Success;
            // NullDefault.IntDefault is passed instead of a row key. The close callback reloads
            // the grid once the popup closes.
            l_enmResult += this.CallChildApplet(m_TWVCarrierRegistrationApplet, new EventDelegate(this.OnCloseCarrierRegistrationPopup), NullDefault.IntDefault);
            return l_enmResult;
        }//OnClickAddnewItem

        public Result onClickEdit(params object[] objUpdatedKeys)
        {
            Result l_enmResult = Result.Success;
            GridState l_objGridState = this.GetControlValue(this.GetDecoratedName(m_CARRIERgrid)) as GridState;
            if (l_objGridState != null)
            {
                // Expects at least one parameter; the first is cast to int and sent as the
                // registration key. The grid state is checked only for presence, not for a
                // selected row.
                l_enmResult += this.CallChildApplet(m_TWVCarrierRegistrationApplet, new EventDelegate(this.OnCloseCarrierRegistrationPopup), Converter.CastToInt(objUpdatedKeys[0]));
            }

            return l_enmResult;
        }

        public Result OnClickSelect()
        {
            Result l_enmResult = Result.Success;
            GridState l_objGridState = this.GetControlValue(this.GetDecoratedName(m_CARRIERgrid)) as GridState;
            if (l_objGridState != null)
            {
                if (l_objGridState.SelectedRows.Count > 0)
                {
                    // Uses the grid's SelectedKey rather than reading a cell, and returns it as
                    // the result of the modal view.
                    int l_intSelectedTWVRegKey = Converter.CastToInt(l_objGridState.SelectedKey);
                    l_enmResult += this.CloseModalView(l_intSelectedTWVRegKey);
                }
                else
                {
                    // An empty control ID makes DisplayMessage open a message box instead of
                    // setting a validation message.
                    l_enmResult += this.DisplayMessage("NoRowSelected", NullDefault.StringDefault, null);
                }
            }

            return l_enmResult;
        }

        public Result onClickDelete()
        {
            Result l_enmResult = Result.Success;

            GridState l_objGridState = this.GetControlValue(this.GetDecoratedName(m_CARRIERgrid)) as GridState;
            if (l_objGridState != null)
            {
                ITWVehicleReg l_ObjTWVehicleReg = this.NewComponent(m_TWVEHICLEREGMoniker, this.CurrentUser) as ITWVehicleReg;
                if (l_ObjTWVehicleReg != null)
                {
                    if (l_objGridState.DeletedKeys.Count > 0)
                    {
                        // Only the first deleted key is handled; any further keys in DeletedKeys
                        // are ignored by this call.
                        l_ObjTWVehicleReg.TWVehicleRegKey = Welririx.Core.Converter.CastToInt(l_objGridState.DeletedKeys[0]);
                        l_enmResult += l_ObjTWVehicleReg.LoadByKey();

                        if (l_enmResult.IsSuccess)
                        {
                            IAccountTradeWasteCollection l_objAccnTrWastCollection = this.NewComponent("Welririx.Billing.AccountTradeWasteCollection", this.CurrentUser) as IAccountTradeWasteCollection;
                            if (l_objAccnTrWastCollection != null)
                            {
                                // Finds the account trade waste records linked to this
                                // registration. A registration that still has linked records is
                                // kept, and the user is shown RowCanNotBeDeleted.
                                l_enmResult += l_objAccnTrWastCollection.LoadAccountTradeWasteForCarrierReg(l_ObjTWVehicleReg.TWVehicleRegKey);
                                if (l_enmResult.IsSuccess)
                                {
                                    // For example, if the deleted key has 3 linked records, Count
                                    // is 3, the message is shown and Delete is not called. If
                                    // Count is 0, the registration is deleted.
                                    if (l_objAccnTrWastCollection.Count > 0)
                                    {
                                        l_enmResult += this.DisplayMessage("RowCanNotBeDeleted", NullDefault.StringDefault, null);
                                    }
                                    else
                                    {
                                        l_enmResult += l_ObjTWVehicleReg.Delete();
                                    }
                                }
                            }//if (l_objAccnTrWastCollection != null)
                        }
                        else
                        {
                            l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Error While Loading objTWVehicleReg object.");
                        }

                        // The grid reloads after a successful delete and also after the warning
                        // message, because showing the message leaves the result successful.
                        if (l_enmResult.IsSuccess)
                        {
                            l_enmResult += OnCloseCarrierRegistrationPopup(null);
                        }
                    }
                    else
                    {
                        l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Error in method DeleteMethod");
                    }
                }
                else
                {
                    l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Error in Loading TWVehicleReg object.");
                }
            }
            else
            {
                l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Grid Object not found.");
            }

            return l_enmResult;
        }

        /// <summary>
        /// Method to reload the registration grid after the carrier registration popup closes.
        /// </summary>
        /// <param name="p_objParams"></param>
        public Result OnCloseCarrierRegistrationPopup(params object[] p_objParams)
        {
            Result l_enmResult = Result.Success;
            string l_strRegistrationNumber = NullDefault.StringDefault;
            // Reads the three search boxes with the same partial-name lookup that
            // OnSearchRegistration uses, so a reload repeats the user's last search.
            l_strRegistrationNumber = Converter.CastToString(this.GetControlValueContaining("ebRegistrationNumber"));
            string l_strContactLastName = NullDefault.StringDefault;
            l_strContactLastName = Converter.CastToString(this.GetControlValueContaining("ebLastName"));
            string l_strContactFirstName = NullDefault.StringDefault;
            l_strContactFirstName = Converter.CastToString(this.GetControlValueContaining("ebFirstName"));

            DataTable l_tblTWVRegistration = new DataTable();

            l_enmResult += this.LoadTWVRegistrationTable(ref l_tblTWVRegistration, l_strRegistrationNumber, l_strContactLastName, l_strContactFirstName);

            if (l_enmResult.IsSuccess)
            {
                // The rows go into the grid state found by decorated name, not into the Grid
                // control that OnSearchRegistration tries first.
                GridState l_objGridState = this.GetControlValue(this.GetDecoratedName(m_CARRIERgrid)) as GridState;
                l_enmResult += l_objGridState.AddData(l_tblTWVRegistration);
            }
            else
            {
                l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Error in OnCloseCarrierRegistrationPopup");
            }

            return l_enmResult;
        }

        public Result OnSearchRegistration()
        {
            Result l_enmResult = Result.Success;

            string l_strRegistrationNumber = NullDefault.StringDefault;
            l_strRegistrationNumber = Converter.CastToString(this.GetControlValueContaining("ebRegistrationNumber"));
            string l_strContactLastName = NullDefault.StringDefault;
            l_strContactLastName = Converter.CastToString(this.GetControlValueContaining("ebLastName"));
            string l_strContactFirstName = NullDefault.StringDefault;
            l_strContactFirstName = Converter.CastToString(this.GetControlValueContaining("ebFirstName"));

            DataTable l_tblTWVRegistration = new DataTable();

            l_enmResult += this.LoadTWVRegistrationTable(ref l_tblTWVRegistration, l_strRegistrationNumber, l_strContactLastName, l_strContactFirstName);

            if (l_enmResult.IsSuccess)
            {
                // Tries the Grid control first. When it is not found, it falls back to the grid
                // state value, and only when neither exists does it report an error.
                Grid l_objGrid = this.FindControl(m_CARRIERgrid) as Grid;

                if (l_objGrid != null)
                {
                    l_enmResult += l_objGrid.AddData(l_tblTWVRegistration);
                }
                else
                {
                    GridState l_objGridState = this.GetControlValueContaining(m_CARRIERgrid) as GridState;
                    if (l_objGridState != null)
                    {
                        l_objGridState.AddData(l_tblTWVRegistration);
                    }
                    else
                    {
                        l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Not found Grid control on OnSearchRegistration().");
                    }
                }

            }
            return l_enmResult;
        }//OnSearchRegistration

        /// <summary>
        /// Method to search registration with given details.
        /// </summary>
        public Result SearchRegistrationCollection()
        {
            Result l_enmResult = Result.Success;

            string l_strRegistrationNumber = NullDefault.StringDefault;
            l_strRegistrationNumber = Converter.CastToString(this.GetControlValueContaining("ebRegistrationNumber"));
            string l_strContactLastName = NullDefault.StringDefault;
            l_strContactLastName = Converter.CastToString(this.GetControlValueContaining("ebLastName"));
            string l_strContactFirstName = NullDefault.StringDefault;
            l_strContactFirstName = Converter.CastToString(this.GetControlValueContaining("ebFirstName"));

            DataTable l_tblTWVRegistration = new DataTable();

            l_enmResult += this.LoadTWVRegistrationTable(ref l_tblTWVRegistration, l_strRegistrationNumber, l_strContactLastName, l_strContactFirstName);

            if (!l_enmResult.IsSuccess)
            {
                l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Error in registration search method.");
            }//if (!l_enmResult.IsSuccess)

            // Returns only the load Result, with an extra error added when the load failed.
            return l_enmResult;
        }//SearchRegistrationCollection

        private Result LoadTWVRegistrationTable(ref DataTable P_TWRegistrationTable, string P_RegistrationNumber, string P_ContactLastName, string P_ContactFirstName)
        {
            Result l_enmResult = Result.Success;

            // If this component cannot be created, nothing is added to the result, and the method
            // returns Success with a table that has no columns.
            ITWVehicleRegCollection l_objRegistrationCollection = this.NewComponent(m_TWVEHICLEREGCOLLECTIONMoniker, this.CurrentUser) as ITWVehicleRegCollection;

            if (l_objRegistrationCollection != null)
            {
                DBOperativeCollection l_objDBOperatives = new DBOperativeCollection();
                // Blank or whitespace-only inputs add no condition, so all three blank means an
                // unfiltered load, limited only by MaxCollectionRecords.
                if (P_RegistrationNumber != null && P_RegistrationNumber.Trim().Length > 0)
                {
                    // Each filled box becomes a Containing condition passed through CheckWildCard,
                    // and the conditions are combined in one operative collection.
                    l_objDBOperatives.Add(new IDOperativeByCommonID("Billing", "TWVehicleReg.RegistrationNumber", ComparisonOperator.Containing, P_RegistrationNumber).CheckWildCard());
                }

                if (P_ContactLastName != null && P_ContactLastName.Trim().Length > 0)
                {
                    l_objDBOperatives.Add(new IDOperativeByCommonID("Billing", "TWVehicleReg.Contact.Identity.LastName", ComparisonOperator.Containing, P_ContactLastName).CheckWildCard());
                }

                if (P_ContactFirstName != null && P_ContactFirstName.Trim().Length > 0)
                {
                    l_objDBOperatives.Add(new IDOperativeByCommonID("Billing", "TWVehicleReg.Contact.Identity.FirstName", ComparisonOperator.Containing, P_ContactFirstName).CheckWildCard());
                }

                // Caps the number of rows loaded at the system's maximum for lookups without
                // paging.
                l_objRegistrationCollection.MaxCollectionRecords = ServerApplication.SysConfig.MaximumUnPagedLookups;

                l_enmResult += l_objRegistrationCollection.Load(l_objDBOperatives);

                if (l_enmResult.IsSuccess)
                {
                    // When no data is found, the table keeps no columns and no rows, and the
                    // callers still pass it to AddData.
                    if (!l_enmResult.IsNoDataFound)
                    {
                        // Column order must match the order of values in each row array below:
                        // key, registration number, carrier, tare, address, gross max.
                        P_TWRegistrationTable.Columns.Add("gcTWRegistrationKey");
                        P_TWRegistrationTable.Columns.Add("gcRegistrationNumber");
                        P_TWRegistrationTable.Columns.Add("gcCarrier");
                        P_TWRegistrationTable.Columns.Add("gcTare");
                        P_TWRegistrationTable.Columns.Add("gcAddress");
                        P_TWRegistrationTable.Columns.Add("gcGrossMax");

                        foreach (ITWVehicleReg l_objTWVRegistration in l_objRegistrationCollection)
                        {
                            P_TWRegistrationTable.Rows.Add(new object[] { l_objTWVRegistration.TWVehicleRegKey,
                                                                        l_objTWVRegistration.RegistrationNumber,
                                                                        l_objTWVRegistration.Contact.Identity.FullName,
                                                                        l_objTWVRegistration.Tare,
                                                                        l_objTWVRegistration.Contact.AddressLine1,
                                                                        l_objTWVRegistration.GrossMax});
                        }
                    }
                }
                else
                {
                    l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Error in collection Load method.");
                }



            }
            return l_enmResult;
        }
        #endregion

        #region Private Routine

        /// <summary>
        /// Loads the localized text for the message ID, then shows it in one of two ways. An empty
        /// control ID opens a message box titled "Service Definition", using the callback version
        /// when a delegate is given. Any other control ID attaches the text to that control as a
        /// validation message.
        /// </summary>
        private Result DisplayMessage(string p_sMessageID, string p_sControlId, EventDelegate p_eDelegate)
        {
            Result l_enmResult = Result.Success;
            string l_strErrorMsg = NullDefault.StringDefault;
            l_enmResult += Core.ServerApplication.Strings.LoadLocalString(ref l_strErrorMsg, this, p_sMessageID);
            if (l_enmResult.IsSuccess)
            {
                if (p_sControlId == NullDefault.StringDefault) //open message applet
                {
                    string l_strTitle = "Service Definition";
                    if (p_eDelegate != null)
                    {
                        l_enmResult += this.OpenMessageBox(l_strErrorMsg,
                            CmdShowMessageBox.MessageBoxType.OKOnly, l_strTitle, NullDefault.StringDefault, p_eDelegate, CmdShowMessageBox.MessageBoxButton.Yes);
                    }
                    else
                    {
                        l_enmResult += VisualApplet.OpenMessageBox(l_strTitle, l_strErrorMsg, this.Page);
                    }
                }
                else // validate message
                {
                    l_enmResult += this.Page.AddCommand(new CmdSetValidationMsg(p_sControlId, l_strErrorMsg));
                }
                // Any failure while showing the message adds its own error on top of the failure
                // already in the result.
                if (!l_enmResult.IsSuccess)
                {
                    l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Display Message failed in DisplayMessage().");
                }//if (!l_enmResult.IsSuccess)
            }
            else
            {
                l_enmResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
            }//if (l_enmResult.IsSuccess)
            return l_enmResult;
        }

        #endregion



	}//TWVechileRegApplet
}//Welririx.Billing
