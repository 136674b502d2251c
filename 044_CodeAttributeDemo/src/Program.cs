using System;

namespace CodeAttributeDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            Type t = typeof(Shape);
            // GetCustomAttributes returns an array of the requested attribute type, so the cast
            // holds; an empty array would make index 0 throw.
            DataTableAttribute[] annotations = (DataTableAttribute[])t.GetCustomAttributes(typeof(DataTableAttribute), true);
            DataTableAttribute annotation = annotations[0];

            Console.WriteLine("The Shape class is persisted via the {0} table in a database.", 
                annotation.TableName);

            // GetProperty returns null when no public property is called "Name", so renaming
            // Shape.Name breaks this lookup.
            DataColumnAttribute[] propertyAttributes = (DataColumnAttribute[])t.GetProperty("Name").GetCustomAttributes(typeof(DataColumnAttribute), true);

            Console.WriteLine("The 'Name' property, when persisted to a database, is called {0}, and is of type {1}", 
                propertyAttributes[0].ColumnName, propertyAttributes[0].DataType.ToString());
            Console.ReadLine();
        }
    }
}
