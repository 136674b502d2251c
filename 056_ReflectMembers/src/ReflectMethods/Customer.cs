/*
 * Holds a generic customer whose PubData property reads and writes the private privData field,
 * which starts at 12.
 */
namespace ReflectMethods
{
    class Customer<T>
    {
        private int privData = 12;
        public int PubData
        {
            get { return privData; }
            set { privData = value; }
        }
        public string DoSomething<U>(U input, ref Customer<T> otherCustomer, out Customer<T> newCustomer, int anotherInput)
        {
            int x = 21;
            string y = "local";
            // The out parameter has to be assigned before the method returns.
            newCustomer = new Customer<T>();
            return input.ToString();
        }
    }    
}
