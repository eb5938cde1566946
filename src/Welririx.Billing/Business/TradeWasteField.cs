/*
 * Models trade waste types and two ways of linking them: fields tie a type to service options, and
 * account fields tie a type to an account service over an effective date range. Each collection
 * narrows its load with a LoadWhere predicate that walks those child components by key and type
 * code.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    public interface ITradeWasteType : IComponent
    {
        string Code { get; }
    }//ITradeWasteType

    public interface ITradeWasteField : IComponent
    {
        int TradeWasteFieldKey { get; set; }
        ITradeWasteType TradeWasteType { get; }
        Result CopyFrom(IComponent p_objSource);
    }//ITradeWasteField

    public interface ITradeWasteFieldCollection : IComponent
    {
        /// <summary>
        /// The indexer returns a plain IComponent, so callers cast to reach members of the concrete
        /// field type.
        /// </summary>
        IComponent this[int p_intIndex] { get; }
        Result LoadTradeWasteFields(string p_strTradeWasteTypeCode, int p_intServiceOptionsKey);
    }//ITradeWasteFieldCollection

    public interface IAccountTWField : IComponent
    {
        int AccountTWFieldKey { get; set; }
        Result LoadByKey();
    }//IAccountTWField

    public interface IAccountTWFieldCollection : IComponent
    {
        IComponent this[int p_intIndex] { get; }
        Result LoadEffectiveTradeWasteTypes(int p_intAccountServiceKey, string p_strTradeWasteTypeCode, DateTime p_dtEffective);
    }//IAccountTWFieldCollection

    public class TradeWasteType : BusinessComponent, ITradeWasteType
    {
        public string Code { get { return Text("Code"); } }
        public string Description { get { return Text("Description"); } }
    }//TradeWasteType

    /// <summary>A trade waste type that a service options record samples.</summary>
    public class TradeWasteField : BusinessComponent, ITradeWasteField
    {
        public int TradeWasteFieldKey { get { return Key; } set { Key = value; } }
        /// <summary>
        /// Not part of ITradeWasteField; the collection's filter uses it to compare the service
        /// options key.
        /// </summary>
        public IServiceOptions ServiceOptions { get { return Child<ServiceOptions>("ServiceOptions"); } }
        public ITradeWasteType TradeWasteType { get { return Child<TradeWasteType>("TradeWasteType"); } }
    }//TradeWasteField

    public class TradeWasteFieldCollection : BusinessCollection<TradeWasteField>, ITradeWasteFieldCollection
    {
        public Result LoadTradeWasteFields(string p_strTradeWasteTypeCode, int p_intServiceOptionsKey)
        {
            // Both conditions must hold, and the code match is exact, so a field belonging to the
            // right service options but a different type code is left out.
            return LoadWhere(f => f.ServiceOptions.ServiceOptionsKey == p_intServiceOptionsKey && f.TradeWasteType.Code == p_strTradeWasteTypeCode);
        }
    }//TradeWasteFieldCollection

    /// <summary>A trade waste type charged on an account service from EffectiveFrom to EffectiveTo (open when empty).</summary>
    public class AccountTWField : BusinessComponent, IAccountTWField
    {
        public int AccountTWFieldKey { get { return Key; } set { Key = value; } }
        public IAccountService AccountService { get { return Child<AccountService>("AccountService"); } }
        public ITradeWasteType TradeWasteType { get { return Child<TradeWasteType>("TradeWasteType"); } }
        /// <summary>
        /// Both dates are read through Date, and the collection's filter compares only their date
        /// parts.
        /// </summary>
        public DateTime EffectiveFrom { get { return Date("EffectiveFrom"); } }
        public DateTime EffectiveTo { get { return Date("EffectiveTo"); } }
    }//AccountTWField

    public class AccountTWFieldCollection : BusinessCollection<AccountTWField>, IAccountTWFieldCollection
    {
        public Result LoadEffectiveTradeWasteTypes(int p_intAccountServiceKey, string p_strTradeWasteTypeCode, DateTime p_dtEffective)
        {
            // Time of day is dropped on every side, so a row whose EffectiveTo falls on the same
            // day as p_dtEffective is still included even when p_dtEffective carries a later time;
            // passing NullDefault.StringDefault as the code skips the type test and returns every
            // type in range, and an EffectiveTo equal to NullDefault.DateTimeDefault has no upper
            // bound.
            return LoadWhere(f => f.AccountService.AccountServiceKey == p_intAccountServiceKey
                && (p_strTradeWasteTypeCode == NullDefault.StringDefault || f.TradeWasteType.Code == p_strTradeWasteTypeCode)
                && f.EffectiveFrom.Date <= p_dtEffective.Date
                && (f.EffectiveTo == NullDefault.DateTimeDefault || p_dtEffective.Date <= f.EffectiveTo.Date));
        }
    }//AccountTWFieldCollection
}//Welririx.Billing
