/*
 * A stored procedure that only sets its output parameter to a fixed greeting.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

public partial class StoredProcedures
{
	[Microsoft.SqlServer.Server.SqlProcedure]
	public static void TestProcedure(out SqlString outVal)
	{
		outVal = "Hello World";
	}
}
