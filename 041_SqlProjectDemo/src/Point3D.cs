/*
 * A SQL Server CLR user-defined type that holds three integer coordinates plus a null flag, stored
 * in SQL Server's native binary format. Parse turns text such as "1,2,3" into a point, ToString
 * writes it back the same way, and DistanceFromPoint measures the straight-line distance between
 * two points.
 */
using System;
using System.Text;
using System.Data.Sql;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

[Serializable]
[SqlUserDefinedType(Format.Native)]
public struct Point3D : INullable
{
    private bool isNull;

	public override string ToString()
    {
        if (isNull)
            return "NULL";
        else
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0},{1},{2}", x, y, z);
            return builder.ToString();
        }
    }


	public bool IsNull
	{
		get
		{
			return isNull;
		}
	}

    public static Point3D Null
    {
        get
        {
            // The null point keeps all coordinates at zero and differs only by the flag, so
            // ToString shows "NULL".
            return new Point3D { isNull = true };
        }
    }

    [SqlMethod(OnNullCall = false)]
    public static Point3D Parse(SqlString s)
    {
        Point3D temp = new Point3D();
        // OnNullCall = false lets SQL Server return NULL without calling Parse, so Value is read
        // only for non-null input.
        string stringToParse = s.Value;
        
        try
        {
            // For example, "4,-2,7" gives x=4, y=-2, z=7; parts after the third are ignored, and
            // missing or non-numeric parts surface as ArgumentException.
            string[] coordinates = stringToParse.Split(',');
            temp.x = Int32.Parse(coordinates[0]);
            temp.y = Int32.Parse(coordinates[1]);
            temp.z = Int32.Parse(coordinates[2]);
        }
        catch (Exception e)
        {
            throw new ArgumentException("String format is not a valid 3-D point structure", e);
        }

        return temp;
    }


    [SqlMethod(OnNullCall = false)]
    public double DistanceFromPoint(Point3D origin)
    {
        // Euclidean distance; for example, from (0,0,0) to (3,4,0) gives sqrt(9+16+0)=5.
        return Math.Sqrt(Math.Pow(x - origin.x, 2) + Math.Pow(y - origin.y, 2) + Math.Pow(z - origin.z, 2));
    }

    public int X
    {
        get
        {
            return this.x;
        }
        set
        {
            x = value;
        }
    }

    public int Y
    {
        get
        {
            return this.y;
        }
        set
        {
            y = value;
        }
    }

    public int Z
    {
        get
        {
            return this.z;
        }
        set
        {
            z = value;
        }
    }

    private int x;
    private int y;
    private int z;

}
