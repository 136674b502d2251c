using System;
using System.Data.SqlTypes;

namespace SqlProjectDemoExample
{
    /// <summary>
    /// Does SQL Server's part for what of SqlProjectDemo runs outside it: the Point3D type, the
    /// NameDisplay function and TestProcedure's output value. Arguments: a point "x,y,z" and a
    /// second point to measure the distance to.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            Point3D point = Point3D.Parse(new SqlString(args.Length > 0 ? args[0] : "3,4,0"));
            Point3D origin = Point3D.Parse(new SqlString(args.Length > 1 ? args[1] : "0,0,0"));
            Console.WriteLine("Point {0}, distance from {1}: {2}", point, origin, point.DistanceFromPoint(origin));
            Console.WriteLine(UserDefinedFunctions.NameDisplay("John", "Smith", "Q"));
            SqlString outVal;
            StoredProcedures.TestProcedure(out outVal);
            Console.WriteLine(outVal);
        }
    }
}
