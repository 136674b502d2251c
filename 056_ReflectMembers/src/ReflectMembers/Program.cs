/*
 * Builds a Customer<string>, asks reflection for its public and non-public instance members, and
 * prints each member's name and kind. For properties and fields it looks the member up again by
 * name and reads its type and current value from the same instance.
 */
using System;
using System.Reflection;
using ReflectMethods;

namespace ReflectMembers
{
    class Program
    {
        static void Main(string[] args)
        {
            Customer<string> cust = new Customer<string>();
            Type info = cust.GetType();

            // The list mixes fields, properties, methods (including the property accessors) and
            // constructors, so the loop checks MemberType before asking for type or value.
            MemberInfo[] members = info.GetMembers(
                BindingFlags.Instance |
                BindingFlags.Public |
                BindingFlags.NonPublic |
                BindingFlags.GetProperty |
                BindingFlags.SetProperty
                );

            foreach (MemberInfo mem in members)
            {
                Console.WriteLine("{0} ({1})", mem.Name, mem.MemberType.ToString());
                if (mem.MemberType == MemberTypes.Property)
                {
                    Console.WriteLine("\tProperty");
                    // A lookup by name alone searches public members only, which finds the public
                    // PubData.
                    PropertyInfo prop = info.GetProperty(mem.Name);
                    Console.WriteLine("\t\tData Type : {0}", prop.PropertyType.ToString());
                    Console.WriteLine("\t\tCurrent Value: {0}", prop.GetValue(cust, null));
                }
                if (mem.MemberType == MemberTypes.Field)
                {
                    Console.WriteLine("\tField");
                    // Without NonPublic the private privData would not be found, and field would
                    // be null on the next line.
                    FieldInfo field = info.GetField(mem.Name,
                        BindingFlags.Instance |
                        BindingFlags.Public |
                        BindingFlags.NonPublic
                        );
                    Console.WriteLine("\t\tData Type: {0}", field.FieldType.ToString());
                    Console.WriteLine("\t\tCurrent Value: {0}", field.GetValue(cust));
                }
            }
            Console.ReadLine();
        }
    }
}
