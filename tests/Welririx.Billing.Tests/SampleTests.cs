/*
 * Tests the Trade Waste Samples window, the Trade Waste Types lookup, and the rule that picks the
 * effective account trade waste fields by date and type code. Sample rows are posted as one-row
 * grid states built from m_COLUMNS, and the handlers run on those states. Results are checked
 * through the keys of the loaded sample collection, the page messages and the stored records.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>Trade Waste Samples and Trade Waste Types, and the rules they rest on.</summary>
    public class SampleTests : AppletTests
    {
        private const string m_GRID = "gdSamples";
        /// <summary>
        /// Post fills these columns in this order: key, type, result, sample date, entry date,
        /// exclude flag and line item.
        /// </summary>
        private static readonly string[] m_COLUMNS = { "gcPrimaryKey", "gcSampletype", "gcResult", "gcSampleDate", "gcEntryDate", "gcExclude", "gcLineItem" };

        private static TradeWasteSampleApplet OpenSamples()
        {
            TradeWasteSampleApplet l_objSamples = Open<TradeWasteSampleApplet>("2", m_GRID);
            // Both entry date bounds start at the default date; the refresh test then sets them
            // one at a time.
            l_objSamples.SetControlValue("ebEntryDateFrom", NullDefault.DateTimeDefault);
            l_objSamples.SetControlValue("ebEntryDateTo", NullDefault.DateTimeDefault);
            return l_objSamples;
        }

        private static int[] Listed(TradeWasteSampleApplet p_objSamples)
        {
            // The sample keys of the collection loaded under this ID, in the collection's order.
            return ((TradeWasteSampleCollection)p_objSamples.CompList.GetByID("TradeWasteSampleCollection")).Cast<ITradeWasteSample>().Select(s => s.TradeWasteSampleKey).ToArray();
        }

        private static Result Post(TradeWasteSampleApplet p_objSamples, string p_strMethod, string p_strType, object p_objKey = null, object p_objLineItem = null)
        {
            // The values are strings, as a post delivers them: a result of "77", sample and entry
            // dates, an exclude flag of "True" and an optional line item.
            GridState l_objRow = Selected(m_COLUMNS, p_objKey, p_strType, "77", "2026-12-09", "2026-12-10", "True", p_objLineItem);
            (p_objKey == null ? l_objRow.AddedRows : l_objRow.UpdatedRows).Add(l_objRow.Rows[0]);
            // A row with no key is posted as added and a row with a key as updated; the key also
            // goes into DeletedKeys so the same helper serves the delete handler, and an add puts
            // a null key there.
            l_objRow.DeletedKeys.Add(p_objKey);
            p_objSamples.SetControlValue(m_GRID, l_objRow);
            return Run(p_objSamples, p_strMethod);
        }

        private static TradeWasteSample Stored(int p_intKey)
        {
            TradeWasteSample l_objSample = new TradeWasteSample { TradeWasteSampleKey = p_intKey };
            return l_objSample.LoadByKey().IsNoDataFound ? null : l_objSample;
        }

        [Fact]
        public void ListsTheSamplesOfTheAccountService()
        {
            // Account service "2" has samples 2, 3 and 4.
            Assert.Equal(new[] { 2, 3, 4 }, Listed(OpenSamples()));
        }

        [Fact]
        public void RefreshListsTheEntryDateRangeAndRefusesToBeforeFrom()
        {
            TradeWasteSampleApplet l_objSamples = OpenSamples();
            l_objSamples.SetControlValue("ebEntryDateFrom", new DateTime(2026, 1, 1));
            Run(l_objSamples, "OnClickRefereshGrid");
            Assert.Equal(new[] { 2, 3 }, Listed(l_objSamples));

            // A "to" date before the "from" date posts a validation message on ebEntryDateTo and
            // leaves the earlier list unchanged.
            l_objSamples.SetControlValue("ebEntryDateTo", new DateTime(2025, 1, 1));
            Run(l_objSamples, "OnClickRefereshGrid");
            Assert.Equal("ebEntryDateTo", l_objSamples.Page.Commands.OfType<CmdSetValidationMsg>().Single().ControlID);
            Assert.Equal(new[] { 2, 3 }, Listed(l_objSamples));
        }

        [Fact]
        public void AddStoresASampleOfAFieldWithAnEffectiveAccountTWField()
        {
            TradeWasteSampleApplet l_objSamples = OpenSamples();
            // An unknown type gives OnSectionOFSampleType and a type with no effective field gives
            // NoAccountTWFieldDefind; both messages stay on the page in that order.
            Assert.False(Post(l_objSamples, "OnAddTradeWasteSample", "XX").IsSuccess);
            Assert.False(Post(l_objSamples, "OnAddTradeWasteSample", "SS").IsSuccess);
            Assert.Equal(new[] { Text(l_objSamples, "OnSectionOFSampleType"), Text(l_objSamples, "NoAccountTWFieldDefind") }, Messages(l_objSamples));
            // The first message targets the type column as grid!column.
            Assert.Equal("gdSamples!gcSampletype", l_objSamples.Page.Commands[0].ControlID);

            Assert.True(Post(l_objSamples, "OnAddTradeWasteSample", "COD").IsSuccess);
            // The added sample gets key 6 and appears in the reloaded list.
            Assert.Equal(new[] { 2, 3, 4, 6 }, Listed(l_objSamples));
            TradeWasteSample l_objAdded = Stored(6);
            Assert.Equal(3, ((ITradeWasteSample)l_objAdded).AccountTWField.AccountTWFieldKey);
            // The posted "True" becomes the excluded flag, and the posted entry date string is
            // stored as a date.
            Assert.True(l_objAdded.IsExcluded);
            Assert.Equal(new DateTime(2026, 12, 10), l_objAdded.EntryDate);
        }

        [Fact]
        public void UpdateStoresTheEditedRowUnlessTheSampleIsOnALineItem()
        {
            TradeWasteSampleApplet l_objSamples = OpenSamples();
            Assert.True(Post(l_objSamples, "OnUpdateTradeWasteSample", "COD", "3").IsSuccess);
            // The posted "77" is stored as the result value 77.0.
            Assert.Equal(77.0, Stored(3).ResultValue);

            // Sample 2 is on line item "2", so the update is refused and its seed result of 310
            // stays.
            Post(l_objSamples, "OnUpdateTradeWasteSample", "BOD", "2", "2");
            Assert.Equal(new[] { Text(l_objSamples, "OnEditRecordWithlineItem") }, Messages(l_objSamples));
            Assert.Equal(310.0, Stored(2).ResultValue);
        }

        [Fact]
        public void DeleteRemovesTheSampleUnlessItIsOnALineItem()
        {
            TradeWasteSampleApplet l_objSamples = OpenSamples();
            Assert.True(Post(l_objSamples, "OnDeleteTradeWasteSample", null, "3").IsSuccess);
            Assert.Null(Stored(3));

            // Sample 2 is on a line item, so the delete is refused and the record stays.
            Post(l_objSamples, "OnDeleteTradeWasteSample", null, "2");
            Assert.Equal(new[] { Text(l_objSamples, "OnEditRecordWithlineItem") }, Messages(l_objSamples));
            Assert.NotNull(Stored(2));
        }

        [Fact]
        public void TheChosenTypeFillsTheCellThatOpenedTheLookup()
        {
            TradeWasteSampleApplet l_objSamples = OpenSamples();
            // The cell ID is grid!column!row, where the row "new" is the grid's new row; the
            // chosen type comes back as a CmdSetControlValue carrying this same ID and the value
            // "COD".
            l_objSamples.Run("OnClickSampleType", "gdSamples!gcSampletype!new", new object[0]);
            TradeWasteFieldTradeWasteTypeApplet l_objTypes = (TradeWasteFieldTradeWasteTypeApplet)l_objSamples.Child;
            l_objTypes.SetControlValue("gdTradeWasteType", Selected(new[] { "gcTradeWasteType" }, "COD"));
            Run(l_objTypes, "OnClickSelect");

            CmdSetControlValue l_objSet = l_objSamples.Page.Commands.OfType<CmdSetControlValue>().Single();
            Assert.Equal("gdSamples!gcSampletype!new", l_objSet.ControlID);
            Assert.Equal("COD", l_objSet.Value);
        }

        [Fact]
        public void ListsTheTypesEffectiveToday()
        {
            // Only BOD and COD are listed as effective for service "2".
            TradeWasteFieldTradeWasteTypeApplet l_objTypes = Open<TradeWasteFieldTradeWasteTypeApplet>("2");
            AccountTWFieldCollection l_objFields = (AccountTWFieldCollection)l_objTypes.CompList.GetByID("AccountTWFieldCollection");
            Assert.Equal(new[] { "BOD", "COD" }, l_objFields.Cast<AccountTWField>().Select(f => f.TradeWasteType.Code).ToArray());
        }

        [Fact]
        public void EffectiveTypesFollowTheDateAndTheTypeCode()
        {
            AccountTWFieldCollection l_objFields = new AccountTWFieldCollection();
            // A no-data result counts as 0, so the assert compares with 3: service 2 with an empty
            // type code gives three fields; the next two lines find none for SS and for service
            // 3's BOD on their dates.
            Assert.Equal(3, l_objFields.LoadEffectiveTradeWasteTypes(2, "", new DateTime(2024, 12, 31)).IsNoDataFound ? 0 : l_objFields.Count);
            Assert.True(l_objFields.LoadEffectiveTradeWasteTypes(2, "SS", new DateTime(2025, 1, 1)).IsNoDataFound);
            Assert.True(l_objFields.LoadEffectiveTradeWasteTypes(3, "BOD", new DateTime(2021, 6, 30)).IsNoDataFound);
        }

    }
}
