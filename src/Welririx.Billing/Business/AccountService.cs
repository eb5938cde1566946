/*
 * Declares the account service and service options components, both reading their integer key from
 * the base component's Key; an account service reaches its options through the child component
 * named "ServiceOptions".
 */
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    public interface IAccountService : IComponent
    {
        int AccountServiceKey { get; set; }
        IServiceOptions ServiceOptions { get; }
        Result LoadByKey();
    }//IAccountService

    public interface IServiceOptions : IComponent
    {
        int ServiceOptionsKey { get; }
    }//IServiceOptions

    public class AccountService : BusinessComponent, IAccountService
    {
        /// <summary>
        /// Setting AccountServiceKey writes the inherited Key, so it is the same value the base
        /// component uses for its own lookups.
        /// </summary>
        public int AccountServiceKey { get { return Key; } set { Key = value; } }
        public IServiceOptions ServiceOptions { get { return Child<ServiceOptions>("ServiceOptions"); } }
    }//AccountService

    public class ServiceOptions : BusinessComponent, IServiceOptions
    {
        /// <summary>
        /// Read-only here, unlike AccountServiceKey.
        /// </summary>
        public int ServiceOptionsKey { get { return Key; } }
    }//ServiceOptions
}//Welririx.Billing
