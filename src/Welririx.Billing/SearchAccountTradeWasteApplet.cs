/*
 * Runs the trade waste lookup inside the search framework. SetDefaultValues registers an
 * AccountTradeWaste component in CompList under a fixed ID, and InitView and InitialLoad load the
 * TradeWasteSearch page and set its tab title. PerformSearch can add one filter before handing off
 * to the base search. OnChangeCarrierFullName looks up a carrier name through the registered
 * component, so it depends on SetDefaultValues having run first. OnSelectAccountTradeWaste opens
 * the manage applet for the first selected grid row.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;

namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for SearchAccountTradeWasteApplet
	/// </summary>
	public class SearchAccountTradeWasteApplet : SearchApplet
	{
		private const string m_PAGENAME = @"TradeWasteSearch.ascx";

        /// <summary>
        /// Matched with GetControlValueContaining, so it only needs to be part of the rendered
        /// control name. The selected value "1" turns on the extra filter in PerformSearch.
        /// </summary>
        private const string m_DROPDOWNSEARCHRESULT = "SearchCombo_ddSearchResult";
        private const string m_CARRIERIDEDITBOX = "edbCarrier";
        private const string m_CARRIERFULLNAMEDISPLAYBOX = "edbCarrierName";
        private const string m_PRODUCTFAMILY = "Billing";
        /// <summary>
        /// ID under which SetDefaultValues stores the component in CompList and
        /// OnChangeCarrierFullName fetches it back, so both lookups must use this same string.
        /// </summary>
        private const string m_AccountTradeWaste = "AccountTradeWaste";
		/// <summary>
		/// Codes carried by the Result objects built in this class; only NULLComponent is used
		/// here.
		/// </summary>
		public struct ResultCodesApplet
		{
			public static long NULLComponent =0;
			public static long FAILEDLoad =1;
			public static long NOTFOUNDControl =2;
		}//ResultCodesApplet

		#region SearchApplet Methods

			protected override string PageUrl
			{
				get
				{
					return this.PagePath + @"/" + m_PAGENAME;
				}//get
			}//PageUrl

			protected override Result SetDefaultValues()
			{
				Result l_enmResult = Result.Success;

				// Base defaults run first. The component is created only when they succeed, so a
				// base failure leaves CompList without the entry.
				l_enmResult += base.SetDefaultValues();

				if (l_enmResult.IsSuccess)
				{
                    IAccountTradeWaste l_ObjAccTradeWaste = this.NewComponent("Welririx.Billing.AccountTradeWaste", this.CurrentUser) as IAccountTradeWaste;
					if (l_ObjAccTradeWaste != null)
					{
						this.CompList.Add( l_ObjAccTradeWaste, m_AccountTradeWaste);
					}//if (l_ObjAccTradeWaste != null)
					else
					{
						l_enmResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
							"Unable ToChildApplets create Account Trade Waste component in SetDefaultValues()");
					}//else if (l_ObjAccTradeWaste != null)
				}//if (l_enmResult.IsSuccess)

				return l_enmResult;
			}//SetDefaultValues

			public override Result InitView()
			{
				Result l_enmResult = Result.Success;

				l_enmResult += base.InitView(true, this.PageUrl);

				return l_enmResult;
			}//InitView

			protected override Result InitialLoad()
			{
				Result l_enmResult = Result.Success;

				l_enmResult += base.InitialLoad();

				if (l_enmResult.IsSuccess)
				{
					l_enmResult += this.SetViewTabTitle("Lookup Trade Waste");
				}//if (l_enmResult.IsSuccess)

				return l_enmResult;
			}//InitialLoad


			public override Result PerformSearch()
			{
				Result l_enmResult = Result.Success;

				DBOperativeCollection l_objDBOperatives = new DBOperativeCollection();

				string l_strSelectedValue = Converter.CastToString(this.GetControlValueContaining(m_DROPDOWNSEARCHRESULT));
				// Any other value, including an empty or missing selection, leaves the operative
				// list empty, and the base search runs with no extra condition.
				if (l_strSelectedValue == "1")
				{
					l_objDBOperatives.Add(new IDOperativeByCommonID(m_PRODUCTFAMILY, "AccountTradeWaste.OutDateTime", ComparisonOperator.EqualTo, "null"));
				}//if (l_strSelectedValue == "1")

                l_enmResult += base.PerformSearch(l_objDBOperatives, false);
              
	
				return l_enmResult;
			}//PerformSearch



        #endregion

        #region Control Event Handling Routines

        public Result OnChangeCarrierFullName(params object[] p_objParams)
        {
            Result l_enmResult = Result.Success;

            // Read by decorated name and turned into a string with ToString; an empty box skips
            // the lookup and clears the name display.
            string l_strCarrierID = this.GetControlValue(this.GetDecoratedName(m_CARRIERIDEDITBOX)).ToString();
            if (l_strCarrierID.Length > 0)
            {
                IAccountTradeWaste l_objAccountTradeWaste = this.CompList.GetByID(m_AccountTradeWaste) as IAccountTradeWaste;

                if (l_objAccountTradeWaste != null)
                {
                    // Sets the carrier ID on the component's employee part, then loads that
                    // employee by ID so its Name can be shown.
                    l_objAccountTradeWaste.EmployeeID.EmployeeID = l_strCarrierID;
                    l_enmResult += l_objAccountTradeWaste.EmployeeID.LoadByID();
                }//if (l_objAccountTradeWaste != null)
                else
                {
                    l_enmResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULLComponent");
                }//else if (l_objAccountTradeWaste != null)

                if (l_enmResult.IsSuccess)
                {
                    // A lookup that finds no employee can still succeed while flagging
                    // IsNoDataFound; in that case the name box is cleared rather than showing a
                    // name.
                    if (!l_enmResult.IsNoDataFound)
                    {
                        l_enmResult += this.SetControlValue(this.GetDecoratedName(m_CARRIERFULLNAMEDISPLAYBOX), l_objAccountTradeWaste.EmployeeID.Name);
                    }
                    else
                    {
                        l_enmResult += this.SetControlValue(this.GetDecoratedName(m_CARRIERFULLNAMEDISPLAYBOX), NullDefault.StringDefault); 
                    }
                }
                else
                {
                    l_enmResult += this.SetControlValue(this.GetDecoratedName(m_CARRIERFULLNAMEDISPLAYBOX), NullDefault.StringDefault); 
                }
            }
            else
            {
                l_enmResult += this.SetControlValue(this.GetDecoratedName(m_CARRIERFULLNAMEDISPLAYBOX), NullDefault.StringDefault); 
            }

            return l_enmResult;
        }//OnChangeCarrierFullName

        public Result OnSelectAccountTradeWaste()
        {
            Result l_enmresult = Result.Success;
            GridState l_ObjGridState = this.GetControlValueContaining("gdAccountTradeWaste") as GridState;

            //if user have selected the row in grid then only call child applet has to call

            if (l_ObjGridState != null && l_ObjGridState.SelectedRows.Count>0)
            {

                // Only the first selected row is used. Its AccountTradeWasteKey cell is cast to
                // int and passed to the child applet as the start parameter, with no close
                // callback.
                int l_AccountTradeWasteKey = Converter.CastToInt(l_ObjGridState.SelectedRows[0].Cells.GetByInternalColumnID("AccountTradeWasteKey").Value);
                l_enmresult += this.CallChildApplet("Welririx.Billing.ManageAccountTradeWasteInformationApplet", null, l_AccountTradeWasteKey);
            }

            return l_enmresult;
        }
        #endregion	
	}//SearchAccountTradeWasteApplet
}//Welririx.Billing
