/*
 * Tests the registration search window and the Carrier Registration window against the seed
 * records. Each test opens an applet, sets control values, runs handlers by name, and checks the
 * grid rows, the page messages or the records read back by key. Popups are reached through the
 * opening applet's Child, and are loaded with Show before they are driven.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>Registration search and Carrier Registration.</summary>
    public class RegistrationTests : AppletTests
    {
        private const string m_GRID = "dgTWVRegistration";
        /// <summary>
        /// A single key column, so Selected builds a row whose first cell, the row key, is a
        /// registration key.
        /// </summary>
        private static readonly string[] m_KEY = { "gcTWRegistrationKey" };

        private static string[] Numbers(TWVechileRegApplet p_objApplet)
        {
            // The number cell of every grid row, in grid order; the cast needs each value to be a
            // string or null.
            return Grid(p_objApplet, m_GRID).Rows.Select(r => (string)r.Cells["gcRegistrationNumber"].Value).ToArray();
        }

        private static TWVehicleReg Stored(int p_intKey)
        {
            TWVehicleReg l_objRegistration = new TWVehicleReg { TWVehicleRegKey = p_intKey };
            // Null when the store has no record for the key, which is how the delete tests see a
            // removal.
            return l_objRegistration.LoadByKey().IsNoDataFound ? null : l_objRegistration;
        }

        [Fact]
        public void OpensWithTheNumberSearchedAndSearchesByPartsOfNumberAndCarrierNames()
        {
            // The argument is the number searched when the window opens; "AB" matches two seed
            // numbers.
            TWVechileRegApplet l_objSearch = Open<TWVechileRegApplet>("AB", m_GRID);
            Assert.Equal(new[] { "ABC123", "ABD456" }, Numbers(l_objSearch));

            // The number box is emptied so that only the partial last name narrows the search,
            // which leaves only XYZ789.
            l_objSearch.SetControlValue("ebRegistrationNumber", "");
            l_objSearch.SetControlValue("ebLastName", "hug");
            Run(l_objSearch, "OnSearchRegistration");
            Assert.Equal(new[] { "XYZ789" }, Numbers(l_objSearch));

            l_objSearch.SetControlValue("ebLastName", "");
            // The asterisk acts as a wildcard inside the first-name criterion.
            l_objSearch.SetControlValue("ebFirstName", "M*a");
            Run(l_objSearch, "OnSearchRegistration");
            Assert.Equal(new[] { "ABC123" }, Numbers(l_objSearch));

            Run(l_objSearch, "OnClearForm");
            Assert.Equal("", l_objSearch.GetControlValue("ebRegistrationNumber"));
        }

        [Fact]
        public void SelectReturnsTheSelectedKeyToTheCallerOrAsksForARow()
        {
            ManageAccountTradeWasteInformationApplet l_objCaller = Open<ManageAccountTradeWasteInformationApplet>(3);
            Run(l_objCaller, "OnClickRegistrationPopup");
            TWVechileRegApplet l_objSearch = Show((TWVechileRegApplet)l_objCaller.Child, m_GRID);

            // Show gave the grid an empty state with no selected row, so Select only posts the
            // NoRowSelected message.
            Run(l_objSearch, "OnClickSelect");
            Assert.Equal(new[] { Text(l_objSearch, "NoRowSelected") }, Messages(l_objSearch));

            // Key 4 is the registration numbered ABD456, so Select writes that registration into
            // the caller's AccountTradeWaste component.
            l_objSearch.SetControlValue(m_GRID, Selected(m_KEY, 4));
            Run(l_objSearch, "OnClickSelect");
            Assert.Equal("ABD456", ((IAccountTradeWaste)l_objCaller.CompList.GetByID("AccountTradeWaste")).TWVehicleReg.RegistrationNumber);
        }

        [Fact]
        public void DeleteRemovesAnUnusedRegistrationAndKeepsOneInUse()
        {
            TWVechileRegApplet l_objSearch = Open<TWVechileRegApplet>("", m_GRID);

            // The key is added as the string "4", as a posted grid delivers it.
            Grid(l_objSearch, m_GRID).DeletedKeys.Add("4");
            Assert.True(Run(l_objSearch, "onClickDelete").IsSuccess);
            Assert.Null(Stored(4));
            // The grid is read again after the delete and lists the three remaining numbers.
            Assert.Equal(new[] { "KLM111", "ABC123", "XYZ789" }, Numbers(l_objSearch));

            // Registration 2 is in use, so it stays stored and the page shows RowCanNotBeDeleted
            // as its only message.
            Grid(l_objSearch, m_GRID).DeletedKeys.Add("2");
            Run(l_objSearch, "onClickDelete");
            Assert.NotNull(Stored(2));
            Assert.Equal(new[] { Text(l_objSearch, "RowCanNotBeDeleted") }, Messages(l_objSearch));
        }

        [Fact]
        public void AddNewAndEditOpenCarrierRegistrationAndTheGridReloadsWhenItCloses()
        {
            TWVechileRegApplet l_objSearch = Open<TWVechileRegApplet>("", m_GRID);

            // Edit takes the row key as a string and opens the child on that registration, key 3
            // being XYZ789.
            Run(l_objSearch, "onClickEdit", "3");
            Assert.Equal("XYZ789", ((ITWVehicleReg)l_objSearch.Child.CompList.GetByID("TWVehicleReg")).RegistrationNumber);

            Run(l_objSearch, "OnClickAddnewItem");
            // Add New opens Carrier Registration on an unsaved registration; its key still holds
            // the default int.
            CarrierRegistrationApplet l_objRegistration = Show((CarrierRegistrationApplet)l_objSearch.Child);
            ITWVehicleReg l_objNew = (ITWVehicleReg)l_objRegistration.CompList.GetByID("TWVehicleReg");
            Assert.Equal(NullDefault.IntDefault, l_objNew.TWVehicleRegKey);
            l_objNew.RegistrationNumber = "NEW001";
            Run(l_objRegistration, "OnClickSave");
            // Saving in the child makes the search grid list the new number, because the grid
            // reloads when the child closes.
            Assert.Contains("NEW001", Numbers(l_objSearch));
        }

        [Fact]
        public void ShowsTheRegistrationAndStoresAMissingCarrierFullName()
        {
            CarrierRegistrationApplet l_objRegistration = Open<CarrierRegistrationApplet>(3);
            // The boxes and their binds are added here so that ShowComponents has controls to fill
            // from the TWVehicleReg component.
            l_objRegistration.Page.Controls.Add(new EditBox { ID = "ebCarrier", Bind = "TWVehicleReg.Contact.Identity.FullName" });
            l_objRegistration.Page.Controls.Add(new EditBox { ID = "ebTare", Bind = "TWVehicleReg.Tare" });
            l_objRegistration.ShowComponents();

            // The carrier box shows the contact's full name; reading record 3 back shows that this
            // full name was stored as well.
            Assert.Equal("Tom Hughes", l_objRegistration.GetControlValue("ebCarrier"));
            // Tare comes back as the double 10.0, not as text.
            Assert.Equal(10.0, l_objRegistration.GetControlValue("ebTare"));
            Assert.Equal("Tom Hughes", Stored(3).Contact.Identity.FullName);
        }

        [Fact]
        public void SaveRefusesAnEmptyNumberThenAddsOrUpdatesWithTheTypedValues()
        {
            // The default int key opens a new, unsaved registration.
            CarrierRegistrationApplet l_objRegistration = Open<CarrierRegistrationApplet>(NullDefault.IntDefault);
            l_objRegistration.Page.Controls.Add(new EditBox { ID = "ebRegistrationNumber", Bind = "TWVehicleReg.RegistrationNumber", Required = true });
            l_objRegistration.Page.Controls.Add(new EditBox { ID = "ebTare", Bind = "TWVehicleReg.Tare" });
            // The required number is empty, so Save only posts one validation message, and the key
            // stays at its default because nothing was stored.
            l_objRegistration.SetControlValue("ebRegistrationNumber", "");

            Run(l_objRegistration, "OnClickSave");
            Assert.IsType<CmdSetValidationMsg>(l_objRegistration.Page.Commands.Single());
            Assert.Equal(NullDefault.IntDefault, ((ITWVehicleReg)l_objRegistration.CompList.GetByID("TWVehicleReg")).TWVehicleRegKey);

            l_objRegistration.SetControlValue("ebRegistrationNumber", "NEW001");
            l_objRegistration.SetControlValue("ebTare", "7.5");
            // Copies the typed box values into the component, so the text "7.5" becomes the Tare
            // 7.5 before Save.
            l_objRegistration.PostToComponents();
            Assert.True(Run(l_objRegistration, "OnClickSave").IsSuccess);
            // The new record is expected under key 5, the next key after seed keys 1 to 4.
            TWVehicleReg l_objStored = Stored(5);
            Assert.Equal("NEW001", l_objStored.RegistrationNumber);
            Assert.Equal(7.5, l_objStored.Tare);

            // An existing registration is edited through its component directly; Save updates the
            // record under the same key.
            CarrierRegistrationApplet l_objEdit = Open<CarrierRegistrationApplet>(5);
            ((ITWVehicleReg)l_objEdit.CompList.GetByID("TWVehicleReg")).RegistrationNumber = "NEW002";
            Run(l_objEdit, "OnClickSave");
            Assert.Equal("NEW002", Stored(5).RegistrationNumber);
        }

        [Fact]
        public void TheChosenContactBecomesTheCarrier()
        {
            CarrierRegistrationApplet l_objRegistration = Open<CarrierRegistrationApplet>(2);
            // Both boxes are emptied so the later asserts show what the selection wrote into them.
            l_objRegistration.SetControlValue("ebCarrier", "");
            l_objRegistration.SetControlValue("ebAddress", "");
            Run(l_objRegistration, "OnClickCarrierPopup");
            RefundCreditsContactSearchPopupApplet l_objContacts = Show((RefundCreditsContactSearchPopupApplet)l_objRegistration.Child, "gdContacts");
            // The contact popup lists one contact, whose row key comes back as the string "2".
            Assert.Equal(new object[] { "2" }, Grid(l_objContacts, "gdContacts").Rows.Select(r => r.Key).ToArray());

            // The columns are in the order the popup reads them; ContactKey comes first, so
            // contact 3 is the row key.
            GridState l_objChosen = Selected(new[] { "ContactKey", "LastName", "FirstName", "City", "State", "PostalCode", "Country" },
                3, "Hughes", "Tom", "Geelong", "VIC", "3220", "Australia");
            l_objContacts.SetControlValue("gdContacts", l_objChosen);
            Run(l_objContacts, "OnClickSelect");
            // The carrier box gets the last name and then the first name, and the address box
            // joins city, state, postal code and country, each time with single spaces.
            Assert.Equal("Hughes Tom", l_objRegistration.GetControlValue("ebCarrier"));
            Assert.Equal("Geelong VIC 3220 Australia", l_objRegistration.GetControlValue("ebAddress"));

            Run(l_objRegistration, "OnClickSave");
            // Save stores the chosen contact 3 as the carrier of registration 2.
            Assert.Equal(3, Stored(2).Contact.ContactKey);
        }

        [Fact]
        public void TheRegistrationNumberLookupFillsTheChosenNumber()
        {
            CarrierRegistrationApplet l_objRegistration = Open<CarrierRegistrationApplet>(1);
            Run(l_objRegistration, "OnClickRegistrationPopup");
            // No grid ID is passed, because the generic search window creates its own gdSearch
            // state when it loads.
            VisualApplet l_objSearch = Show(l_objRegistration.Child);
            GridState l_objRows = Grid(l_objSearch, "gdSearch");
            // Cells[2] is the third column by position; the columns follow the order in which the
            // record fields first appear.
            l_objRows.SelectedRows.Add(l_objRows.Rows.Single(r => (string)r.Cells[2].Value == "ABD456"));
            Run(l_objSearch, "OnClickSelect");
            Assert.Equal("ABD456", ((ITWVehicleReg)l_objRegistration.CompList.GetByID("TWVehicleReg")).RegistrationNumber);
        }

        [Fact]
        public void AddNewItemOpensANewCarrierRegistration()
        {
            CarrierRegistrationApplet l_objRegistration = Open<CarrierRegistrationApplet>(2);
            // Add New from an open registration opens a child on a new registration with the
            // default key.
            Run(l_objRegistration, "OnClickAddnewItem");
            Assert.Equal(NullDefault.IntDefault, ((ITWVehicleReg)l_objRegistration.Child.CompList.GetByID("TWVehicleReg")).TWVehicleRegKey);
        }
    }
}
