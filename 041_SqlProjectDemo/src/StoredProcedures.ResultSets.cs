using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;


public partial class StoredProcedures {

  [SqlProcedure]
  public static void RadarScan(int objectID, int scanRadius) {
    // Connection selector
    SqlConnection conn = null;

    try {
      // Configure and open a connection
      conn = new SqlConnection("context connection=true");
      conn.Open();

      SqlCommand coreCommand = conn.CreateCommand();

      coreCommand.CommandText = "SELECT Location FROM GameObjects " +
                    "WHERE ObjectID = @objectID";
      coreCommand.Parameters.Add(new SqlParameter("@objectID", SqlDbType.Int));
      coreCommand.Parameters[0].Value = objectID;

      Point3D scanOrigin = Point3D.Null;

      SqlDataReader reader = coreCommand.ExecuteReader();
      if (reader.Read()) {
        // The Location column is read as the Point3D type; if no row matches, scanOrigin stays
        // Point3D.Null and that null point is still passed to the radar query.
        scanOrigin = (Point3D)reader["Location"];
      }
      // The reader must be closed before the next command runs on this same context connection.
      reader.Close();

      SqlCommand radarCommand = conn.CreateCommand();

      // The origin object is excluded by ID, and only distances strictly below scanRadius are
      // returned.
      radarCommand.CommandText = "SELECT ObjectID, Name, Location.ToString() as CurrentLocation, " +
                    "Location.DistanceFromPoint(@pointRef) as DistanceToTarget " +
                    "FROM GameObjects " +
                    "WHERE Location.DistanceFromPoint(@pointRef) < @scanRadius" +
                    " AND ObjectID != @objectID";

      // Parameters are set by index in the order added, so adding, removing or reordering one
      // shifts the indexes below.
      radarCommand.Parameters.Add(new SqlParameter("@pointRef", SqlDbType.Udt));
      radarCommand.Parameters[0].UdtTypeName = "Point3D";
      radarCommand.Parameters[0].Value = scanOrigin;
      radarCommand.Parameters.Add(new SqlParameter("@scanRadius", SqlDbType.Int));
      radarCommand.Parameters[1].Value = scanRadius;
      radarCommand.Parameters.Add(new SqlParameter("@objectID", SqlDbType.Int));
      radarCommand.Parameters[2].Value = objectID;

      // Execute the query and send the results to the caller
      SqlContext.Pipe.ExecuteAndSend(radarCommand);

      reader.Close();
    }
    finally {
      if (conn != null)
        conn.Dispose();
    }
  }

  [SqlProcedure]
  public static void ArbitraryData() {
    SqlMetaData[] columns = new SqlMetaData[2];
    columns[0] = new SqlMetaData("City", SqlDbType.NVarChar, 100);       // Nvarchar, size 100 (one hundred)
    columns[1] = new SqlMetaData("Temperature", SqlDbType.Int);          // Integer
    
    // Create the record and specify the metadata for the columns.
    SqlDataRecord record = new SqlDataRecord(columns);

    // Mark the beginning of the result-set.
    SqlContext.Pipe.SendResultsStart(record);


    // Fill the record with values

    record.SetString(0, "Denver, CO");
    record.SetInt32(1, 65);

    // Send the record to the SqlPipe as a single row.
    SqlContext.Pipe.SendResultsRow(record);

    // More data? Here you go!
    record.SetString(0, "Durango, CO");
    record.SetInt32(1, 43);

    // Send another row to the SqlPipe.
    SqlContext.Pipe.SendResultsRow(record);

    // Mark the end of the result-set.
    SqlContext.Pipe.SendResultsEnd();
  }
};
