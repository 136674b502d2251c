/*
 * Looks up one method of a closed generic class by name through reflection and prints its modifier
 * flags, return type, each parameter's direction and genericness, and the locals of its body, then
 * waits for Enter.
 */
using System;
using System.Reflection;

namespace ReflectMethods
{
    class Program
    {
        static void Main(string[] args)
        {
            Customer<String> c1 = new Customer<string>();
            Type c1Type = c1.GetType();
            // GetMethod with only a name matches public methods and would throw if the name were
            // overloaded.
            MethodInfo mi = c1Type.GetMethod("DoSomething");
            Console.WriteLine(mi.Name);
            Console.WriteLine("--------------------------");
            Console.WriteLine("Abstract: {0}, Visible to Assembly: {1}, Constructor: {2}, Sealed: {3}",
                mi.IsAbstract, mi.IsAssembly, mi.IsConstructor, mi.IsFinal);
            Console.WriteLine("Generic: {0}, Virtual: {1}, Static: {2}",
                              mi.IsGenericMethod, mi.IsVirtual, mi.IsStatic);

            Console.WriteLine("{0} returns {1}", mi.Name, mi.ReturnType.ToString());
            Console.WriteLine("Parameters:");

            // IsOut is true only for the out parameter, so the ref parameter prints as In; only U
            // prints as generic.
            foreach (ParameterInfo param in mi.GetParameters())
                Console.WriteLine("\t{0} : {1} [{2}]{3}",
                    param.Name, param.ParameterType.ToString(),
                    param.IsOut ? "Out" : "In",
                    param.ParameterType.IsGenericParameter ? "* Generic" : "");
            
            Console.WriteLine("Local variables within method:");
            // LocalVariableInfo.ToString shows each local's type and slot index, not its source
            // name.
            foreach (LocalVariableInfo lvi in mi.GetMethodBody().LocalVariables)
                Console.WriteLine(lvi.ToString());
            Console.ReadLine();
        }

        
    }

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
            int localInt = 21;
            string localString = "local";
            newCustomer = new Customer<T>();
            return input.ToString();
        }
    }
}
