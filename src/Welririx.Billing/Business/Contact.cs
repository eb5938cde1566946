/*
 * Defines contact components whose address and type values are read as text by field name, with
 * the name parts held in a child identity component. A contact collection is loaded from a set of
 * database operatives and then enumerated as contacts.
 */
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    public interface IContact : IComponent
    {
        int ContactKey { get; set; }
        IContactIdentity Identity { get; }
        string AddressLine1 { get; }
        string City { get; }
        string State { get; }
        string PostalCode { get; }
        string Country { get; }
        string ContactType { get; }
    }//IContact

    public interface IContactIdentity : IComponent
    {
        string FirstName { get; }
        string LastName { get; }
        /// <summary>
        /// The only settable member of the identity; FirstName and LastName have no setters.
        /// </summary>
        string FullName { get; set; }
        Result Update();
    }//IContactIdentity

    public interface IContactCollection : IComponent, IEnumerable
    {
        Result Load(DBOperativeCollection p_objOperatives);
    }//IContactCollection

    public class Contact : BusinessComponent, IContact
    {
        public int ContactKey { get { return Key; } set { Key = value; } }
        /// <summary>
        /// Each access goes through Child with the name "ContactIdentity"; callers such as the
        /// search popup read LastName and FirstName from here, not from the contact itself.
        /// </summary>
        public IContactIdentity Identity { get { return Child<ContactIdentity>("ContactIdentity"); } }
        /// <summary>
        /// Every address property reads a text field of the same name, so renaming a property does
        /// not change the field it reads.
        /// </summary>
        public string AddressLine1 { get { return Text("AddressLine1"); } }
        public string City { get { return Text("City"); } }
        public string State { get { return Text("State"); } }
        public string PostalCode { get { return Text("PostalCode"); } }
        public string Country { get { return Text("Country"); } }
        public string ContactType { get { return Text("ContactType"); } }
    }//Contact

    public class ContactIdentity : BusinessComponent, IContactIdentity
    {
        public string FirstName { get { return Text("FirstName"); } }
        public string LastName { get { return Text("LastName"); } }
        /// <summary>
        /// The setter writes the "FullName" field through Set; nothing shown here derives it from
        /// FirstName or LastName.
        /// </summary>
        public string FullName { get { return Text("FullName"); } set { Set("FullName", value); } }
    }//ContactIdentity

    /// <summary>
    /// Adds no members: Load and enumeration, which IContactCollection requires, come from
    /// BusinessCollection&lt;Contact&gt;.
    /// </summary>
    public class ContactCollection : BusinessCollection<Contact>, IContactCollection
    {
    }//ContactCollection
}//Welririx.Billing
