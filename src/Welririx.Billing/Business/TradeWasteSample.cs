/*
 * Describes trade waste samples and their bill line items, with a collection that finds an account
 * service's samples by entry day. Updating or deleting a sample first reloads its stored copy by
 * key. If that copy has a line item, the method returns an error result instead of writing; adding
 * a sample has no such check.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    public interface ITradeWasteSample : IComponent
    {
        int TradeWasteSampleKey { get; set; }
        ITradeWasteField TradeWasteField { get; }
        IAccountTWField AccountTWField { get; }
        ILineItem LineItem { get; }
        /// <summary>
        /// ResultValue, SampleDate and IsExcluded are write-only through the interface; EntryDate
        /// can also be read.
        /// </summary>
        double ResultValue { set; }
        DateTime SampleDate { set; }
        DateTime EntryDate { get; set; }
        bool IsExcluded { set; }
        Result LoadByKey();
        Result AddTradeWasteSample();
        Result UpdateTradeWasteSample();
        Result DeleteTradeWasteSample();
    }//ITradeWasteSample

    public interface ITradeWasteSampleCollection : IComponent
    {
        Result LoadTradeWasteSampleCollection(int p_intAccountServiceKey, DateTime p_dtEntryFrom, DateTime p_dtEntryTo);
    }//ITradeWasteSampleCollection

    public interface ILineItem : IComponent
    {
        long LineItemKey { get; set; }
    }//ILineItem

    /// <summary>A bill line item.</summary>
    public class LineItem : BusinessComponent, ILineItem
    {
        public long LineItemKey { get { return Key; } set { Key = (int)value; } }
    }//LineItem

    /// <summary>A trade waste sample of an account service, taken through its account TW field.</summary>
    public class TradeWasteSample : BusinessComponent, ITradeWasteSample
    {
        /// <summary>The sample is already on a bill line item.</summary>
        private const long m_ONLINEITEM = 9103997L;

        public int TradeWasteSampleKey { get { return Key; } set { Key = value; } }
        public ITradeWasteField TradeWasteField { get { return Child<TradeWasteField>("TradeWasteField"); } }
        public IAccountTWField AccountTWField { get { return Child<AccountTWField>("AccountTWField"); } }
        public ILineItem LineItem { get { return Child<LineItem>("LineItem"); } }
        public double ResultValue { get { return Number("ResultValue"); } set { Set("ResultValue", value); } }
        public DateTime SampleDate { get { return Date("SampleDate"); } set { Set("SampleDate", value); } }
        public DateTime EntryDate { get { return Date("EntryDate"); } set { Set("EntryDate", value); } }
        public bool IsExcluded { get { return Flag("IsExcluded"); } set { Set("IsExcluded", value); } }

        public Result AddTradeWasteSample()
        {
            return Add();
        }

        public Result UpdateTradeWasteSample()
        {
            // The stored record decides, not this instance, so clearing LineItem in memory doesn't
            // let a billed sample be updated.
            return IsOnLineItem() ? OnLineItem() : Update();
        }

        public Result DeleteTradeWasteSample()
        {
            return IsOnLineItem() ? OnLineItem() : Delete();
        }

        private bool IsOnLineItem()
        {
            // A separate instance is loaded so that this object's unsaved edits are not replaced
            // by the stored fields.
            TradeWasteSample l_objStored = new TradeWasteSample();
            l_objStored.TradeWasteSampleKey = TradeWasteSampleKey;
            l_objStored.LoadByKey();
            // Any line item key other than NullDefault.IntDefault counts as being on a bill; the
            // int default is widened to long for the comparison.
            return l_objStored.LineItem.LineItemKey != NullDefault.IntDefault;
        }

        private Result OnLineItem()
        {
            // Update and delete both return this same error result, with the m_ONLINEITEM code.
            return new Result(this, m_ONLINEITEM, ResultSeverity.Error, "The trade waste sample is on a bill line item.");
        }
    }//TradeWasteSample

    public class TradeWasteSampleCollection : BusinessCollection<TradeWasteSample>, ITradeWasteSampleCollection
    {
        /// <summary>The account service's samples entered in the range; NullDefault.DateTimeDefault leaves an end open.</summary>
        public Result LoadTradeWasteSampleCollection(int p_intAccountServiceKey, DateTime p_dtEntryFrom, DateTime p_dtEntryTo)
        {
            // Only the date parts are compared, so both ends are whole days and inclusive: with
            // from and to on the same day, a sample entered at any hour of that day matches.
            return LoadWhere(s => ((AccountTWField)s.AccountTWField).AccountService.AccountServiceKey == p_intAccountServiceKey
                && (p_dtEntryFrom == NullDefault.DateTimeDefault || s.EntryDate.Date >= p_dtEntryFrom.Date)
                && (p_dtEntryTo == NullDefault.DateTimeDefault || s.EntryDate.Date <= p_dtEntryTo.Date));
        }
    }//TradeWasteSampleCollection
}//Welririx.Billing
