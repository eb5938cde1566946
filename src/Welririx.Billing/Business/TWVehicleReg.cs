/*
 * Describes a trade waste vehicle registration, with its registration number, contact and two
 * weight figures, plus a collection that loads through a set of DB operatives.
 */
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    public interface ITWVehicleReg : IComponent
    {
        int TWVehicleRegKey { get; set; }
        string RegistrationNumber { get; set; }
        IContact Contact { get; }
        /// <summary>
        /// Tare and GrossMax are read-only through the interface; only code holding the concrete
        /// TWVehicleReg can use their setters.
        /// </summary>
        double Tare { get; }
        double GrossMax { get; }
        Result LoadByKey();
        Result Add();
        Result Update();
        Result Delete();
    }//ITWVehicleReg

    public interface ITWVehicleRegCollection : IComponent, IEnumerable
    {
        /// <summary>
        /// Write-only through the interface: callers can set this value but cannot read it back.
        /// </summary>
        int MaxCollectionRecords { set; }
        Result Load(DBOperativeCollection p_objOperatives);
    }//ITWVehicleRegCollection

    /// <summary>A trade waste vehicle registration; key 1 stands for a new one.</summary>
    public class TWVehicleReg : BusinessComponent, ITWVehicleReg
    {
        public int TWVehicleRegKey { get { return Key; } set { Key = value; } }
        public string RegistrationNumber { get { return Text("RegistrationNumber"); } set { Set("RegistrationNumber", value); } }
        public IContact Contact { get { return Child<Contact>("Contact"); } }
        public double Tare { get { return Number("Tare"); } set { Set("Tare", value); } }
        public double GrossMax { get { return Number("GrossMax"); } set { Set("GrossMax", value); } }
    }//TWVehicleReg

    public class TWVehicleRegCollection : BusinessCollection<TWVehicleReg>, ITWVehicleRegCollection
    {
    }//TWVehicleRegCollection
}//Welririx.Billing
