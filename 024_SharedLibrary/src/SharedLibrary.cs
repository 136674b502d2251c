/*
 * A serializable customer record, and an interface for passing customers to a shared object and
 * looking them up by ID.
 */
using System;

namespace SharedLibrary {
    [Serializable]
    public class Customer {
        public string ID;
        public string FirstName;
        public string LastName;

        public Customer() {}
    }

    public interface ISharedObject {
        void ProcessCustomer(Customer cust);

        Customer GetCustomer(string ID);
    }
}
