/*
 * Exercises the trade waste search applet and the manage applet it opens, driving each through the
 * AppletTests helpers: setting control values, running handlers by name and reading back controls,
 * components or stored records. The search tests check which registrations come back for each
 * result option and carrier filter, how the carrier ID fills or clears the name box, and that
 * selecting a row opens the manage page on that record. The manage test picks a registration
 * through a popup, saves, and reloads the record to confirm the change was stored.
 */
using System.Linq;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>Lookup Trade Waste and Manage Account Trade Waste Information.</summary>
    public class TradeWasteLookupTests : AppletTests
    {
        /// <summary>
        /// Returns the registration numbers in the collection's order, so the expected arrays in
        /// the tests must match that order, not just the same set.
        /// </summary>
        private static string[] Found(SearchAccountTradeWasteApplet p_objSearch)
        {
            Run(p_objSearch, "PerformSearch");
            return ((AccountTradeWasteCollection)p_objSearch.CompList.GetByID("AccountTradeWasteCollection")).Cast<IAccountTradeWaste>()
                .Select(a => a.TWVehicleReg.RegistrationNumber).ToArray();
        }

        [Fact]
        public void SearchFindsAllOrThoseOnSiteNarrowedByCarrier()
        {
            SearchAccountTradeWasteApplet l_objSearch = Open<SearchAccountTradeWasteApplet>(null);
            // Adds a carrier box bound to the employee ID so the test has a carrier filter control
            // to set.
            l_objSearch.Page.Controls.Add(new EditBox { ID = "edbCarrier", Bind = "AccountTradeWaste.EmployeeID.EmployeeID" });
            l_objSearch.SetControlValue("edbCarrier", "");
            l_objSearch.SetControlValue("SearchCombo_ddSearchResult", "0");
            Assert.Equal("Lookup Trade Waste", l_objSearch.WindowTitle);
            Assert.Equal(new[] { "ABC123", "XYZ789" }, Found(l_objSearch));

            // With option 1 only XYZ789 comes back, while option 0 returned both records.
            l_objSearch.SetControlValue("SearchCombo_ddSearchResult", "1");
            Assert.Equal(new[] { "XYZ789" }, Found(l_objSearch));

            l_objSearch.SetControlValue("SearchCombo_ddSearchResult", "0");
            // With option 0, "e1*" narrows the results to ABC123 alone.
            l_objSearch.SetControlValue("edbCarrier", "e1*");
            Assert.Equal(new[] { "ABC123" }, Found(l_objSearch));
        }

        [Fact]
        public void TheCarrierIDShowsTheEmployeeNameOrClearsIt()
        {
            SearchAccountTradeWasteApplet l_objSearch = Open<SearchAccountTradeWasteApplet>(null);
            // Each case pairs a carrier ID with the expected name: a known ID gives its name,
            // while an unknown ID or an empty ID clears the box.
            foreach (string[] l_strCase in new[] { new[] { "E200", "Lee Wong" }, new[] { "E999", "" }, new[] { "", "" } })
            {
                // The name box is filled first so each case shows the handler replacing or
                // clearing the old name.
                l_objSearch.SetControlValue("edbCarrierName", "Sam Carter");
                l_objSearch.SetControlValue("edbCarrier", l_strCase[0]);
                Run(l_objSearch, "OnChangeCarrierFullName");
                Assert.Equal(l_strCase[1], l_objSearch.GetControlValue("edbCarrierName"));
            }
        }

        [Fact]
        public void SelectingARecordOpensManageForIt()
        {
            SearchAccountTradeWasteApplet l_objSearch = Open<SearchAccountTradeWasteApplet>(null);
            // Selects the grid row whose key is 3, which is the XYZ789 record.
            l_objSearch.SetControlValue("gdAccountTradeWaste", Selected(new[] { "AccountTradeWasteKey" }, 3));
            Run(l_objSearch, "OnSelectAccountTradeWaste");
            IAccountTradeWaste l_objRecord = (IAccountTradeWaste)l_objSearch.Child.CompList.GetByID("AccountTradeWaste");
            Assert.Equal("XYZ789", l_objRecord.TWVehicleReg.RegistrationNumber);
            Assert.Equal("~/ManageAccountTradeWasteInformation.aspx", l_objSearch.Child.WindowUrl);
        }

        [Fact]
        public void ManageLooksUpARegistrationAndSavesIt()
        {
            ManageAccountTradeWasteInformationApplet l_objManage = Open<ManageAccountTradeWasteInformationApplet>(3);
            Run(l_objManage, "OnClickRegistrationPopup");
            TWVechileRegApplet l_objSearch = Show((TWVechileRegApplet)l_objManage.Child, "dgTWVRegistration");
            // The popup opens showing the record's current registration.
            Assert.Equal("XYZ789", l_objSearch.GetControlValue("ebRegistrationNumber"));

            // Closing the popup with 2 and then saving stores ABC123 on record 3, as the reload
            // below confirms.
            Run(l_objManage, "OnRegistrationPopupClose", 2);
            Run(l_objManage, "OnClickSave");
            AccountTradeWaste l_objStored = new AccountTradeWaste { AccountTradeWasteKey = 3 };
            l_objStored.LoadByKey();
            Assert.Equal("ABC123", l_objStored.TWVehicleReg.RegistrationNumber);
        }
    }
}
