/*
 * A scalar SQL function that builds a display name, last name first, from three string arguments.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Text;


public class UserDefinedFunctions
{
    [Microsoft.SqlServer.Server.SqlFunction]
    public static SqlString NameDisplay (SqlString firstName, SqlString lastName, SqlString middleInitial)
    {
        StringBuilder builder = new StringBuilder();
        // For example, "Ann", "Lee", "B" produces "Lee, Ann B".
        builder.AppendFormat("{0}, {1} {2}", lastName, firstName, middleInitial);
        return new SqlString(builder.ToString());
    }
}
