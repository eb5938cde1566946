/*
 * Describes a vehicle's visit to the trade waste site and the employees tied to it, with
 * collections that find visits by registration key and employees by ID. Employee.LoadByID fills an
 * employee in place from the first ID match that an EmployeeCollection finds.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    public interface IAccountTradeWaste : IComponent
    {
        int AccountTradeWasteKey { get; set; }
        ITWVehicleReg TWVehicleReg { get; }
        IEmployee EmployeeID { get; }
        Result LoadByKey();
        Result Update();
    }//IAccountTradeWaste

    public interface IAccountTradeWasteCollection : IComponent
    {
        int Count { get; }
        Result LoadAccountTradeWasteForCarrierReg(int p_intTWVehicleRegKey);
    }//IAccountTradeWasteCollection

    public interface IEmployee : IComponent
    {
        string EmployeeID { get; set; }
        string Name { get; }
        Result LoadByID();
    }//IEmployee

    /// <summary>A vehicle's visit to the trade waste site: in, and out once it has left.</summary>
    public class AccountTradeWaste : BusinessComponent, IAccountTradeWaste
    {
        public int AccountTradeWasteKey { get { return Key; } set { Key = value; } }
        public ITWVehicleReg TWVehicleReg { get { return Child<TWVehicleReg>("TWVehicleReg"); } }
        /// <summary>
        /// Despite its name, this returns the Employee child component; the text ID is that
        /// component's EmployeeID.
        /// </summary>
        public IEmployee EmployeeID { get { return Child<Employee>("Employee"); } }
        public DateTime InDateTime { get { return Date("InDateTime"); } }
        public DateTime OutDateTime { get { return Date("OutDateTime"); } }
    }//AccountTradeWaste

    public class AccountTradeWasteCollection : BusinessCollection<AccountTradeWaste>, IAccountTradeWasteCollection
    {
        public Result LoadAccountTradeWasteForCarrierReg(int p_intTWVehicleRegKey)
        {
            return LoadWhere(a => a.TWVehicleReg.TWVehicleRegKey == p_intTWVehicleRegKey);
        }
    }//AccountTradeWasteCollection

    public class Employee : BusinessComponent, IEmployee
    {
        public string EmployeeID { get { return Text("EmployeeID"); } set { Set("EmployeeID", value); } }
        public string Name { get { return Text("Name"); } }

        /// <summary>Loads the employee whose EmployeeID is set; a success with IsNoDataFound when there is none.</summary>
        public Result LoadByID()
        {
            // Kept in a local because the no-match branch reloads the component and then writes
            // this ID back, so the caller still sees the ID it asked for.
            string l_strEmployeeID = EmployeeID;
            EmployeeCollection l_objEmployees = new EmployeeCollection();
            Result l_enmResult = l_objEmployees.LoadByID(l_strEmployeeID);
            if (l_objEmployees.Count > 0)
            {
                l_enmResult += CopyFrom(l_objEmployees[0]);
            }
            else
            {
                // No match: the key is reset to NullDefault.IntDefault and loaded, so no earlier
                // employee's key stays in the component; that load's result is added to the
                // lookup's.
                Key = NullDefault.IntDefault;
                l_enmResult += LoadByKey();
                EmployeeID = l_strEmployeeID;
            }
            return l_enmResult;
        }
    }//Employee

    public class EmployeeCollection : BusinessCollection<Employee>
    {
        public Result LoadByID(string p_strEmployeeID)
        {
            // OrdinalIgnoreCase makes "ab12" and "AB12" the same ID; when several employees match,
            // LoadByID copies only the first.
            return LoadWhere(e => string.Equals(e.EmployeeID, p_strEmployeeID, StringComparison.OrdinalIgnoreCase));
        }
    }//EmployeeCollection
}//Welririx.Billing
