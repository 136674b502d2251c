/*
 * Runs the programs that talk to SQL Server against the sqlserver script, with a fresh SQLite file
 * for each test. Each test then checks the program's output, the server's log, and the database
 * itself through Scalar. Each test creates its SqlStandIn before the program starts and disposes
 * it afterwards, which stops the server and deletes the file. The counts of 10 customers are the
 * starting data these tests expect.
 */
using System;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The programs that talk to SQL Server, each against the stand-in on a fresh database.</summary>
    public class SqlServerTests
    {
        [Fact]
        public void BatchUpdateSendsTheChangedAndTheNewRows()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                Assert.Contains("Batch update performed.", Harness.Run("001_BatchUpdate"));
                Assert.Equal("Modified!", sql.Scalar("SELECT FirstName FROM Customers WHERE ID = 1"));
                // SQLite returns COUNT(*) as a 64-bit integer, so the expected value is 2L; an int
                // 2 would not equal the boxed long.
                Assert.Equal(2L, sql.Scalar("SELECT COUNT(*) FROM Customers WHERE LastName = 'Batch' AND FirstName IN ('Batch1', 'Batch2')"));
                Assert.Equal("Q", sql.Scalar("SELECT MiddleInitial FROM Customers WHERE FirstName = 'Batch1'"));
            }
        }

        [Fact]
        public void ExplicitTransactionRollsTheDeleteBack()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                Harness.Run("010_ExplicitTransaction");
                // The log must show the begin, the delete and the rollback in that order, and \s+
                // spans the line breaks between them.
                Assert.Matches(@"Transaction \d+ begun\s+SQL: DELETE Customers WHERE ID > 3\s+Transaction \d+ rolled back", sql.Log);
                // Ten rows after the run show that the delete of rows with ID above 3 removed
                // nothing.
                Assert.Equal(10L, sql.Scalar("SELECT COUNT(*) FROM Customers"));
            }
        }

        [Fact]
        public void SqlStatisticsPrintsTheStatisticsOfTheSchemaQuery()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                string output = Harness.Run("015_SqlStatistics");
                Assert.Contains("SelectCount : 1", output);
                Assert.Contains("SelectRows : 2", output);
                Assert.Contains("ServerRoundtrips : 1", output);
            }
        }

        [Fact]
        public void PopulateTypedDSFillsFromOrders()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                using (Host host = new Host("025_PopulateTypedDS"))
                {
                    // The Host is stopped inside the using, so the program has ended before the
                    // server log is checked.
                    Assert.Equal("", host.Stop().Trim());
                    Assert.Equal(0, host.ExitCode);
                }
                Assert.Contains("SQL: SELECT * FROM Orders", sql.Log);
            }
        }

        [Fact]
        public void ImplicitTransactionEndsInDivideByZeroAndRollsBack()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                // The delete reaches the server, as the log shows, yet the count stays 10 after
                // the exception.
                Assert.Contains("System.DivideByZeroException", Harness.Run("026_ImplicitTransaction"));
                Assert.Contains("SQL: DELETE Customers", sql.Log);
                Assert.Equal(10L, sql.Scalar("SELECT COUNT(*) FROM Customers"));
            }
        }

        [Fact]
        public void FactoryConnectListsEveryCustomer()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                string output = Harness.Run("027_FactoryConnect");
                Assert.Contains("Roe, Jane A", output);
                Assert.Contains("Tanaka, Yuki J", output);
                // Ten lines, one per customer in the starting data, with nothing else printed.
                Assert.Equal(10, output.Trim().Split('\n').Length);
            }
        }

        [Fact]
        public void FactoryConnectGetsTheServersErrorForAFailingStatement()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                // The table is dropped through a direct connection, so the program's statement
                // fails on the server; the program gets a SqlException and the log holds SQLite's
                // error text.
                sql.Scalar("DROP TABLE Customers");
                Assert.Contains("System.Data.SqlClient.SqlException", Harness.Run("027_FactoryConnect"));
                Assert.Contains("no such table: Customers", sql.Log);
            }
        }

        [Fact]
        public void NestedImplicitRollsBackAllDeletes()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                Assert.Contains("One or more of the child scopes voted to abort the transaction.", Harness.Run("054_NestedImplicit"));
                // The log shows a delete with @id set to 7 reached the server, yet all 10 rows
                // remain.
                Assert.Contains("@id = 7", sql.Log);
                Assert.Equal(10L, sql.Scalar("SELECT COUNT(*) FROM Customers"));
            }
        }

        [Fact]
        public void ClientHarnessListsGameObjectsWithDistances()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                string output = Harness.Run("018_ClientHarness");
                Assert.Contains("Login: sa", sql.Log);
                // Distances are measured from the origin: (3,4,0) gives √(9+16) = 5, and (1,2,2)
                // gives √(1+4+4) = 3.
                Assert.Contains("1 (Player) is at 0,0,0. Distance from Origin 0", output);
                Assert.Contains("2 (Tree) is at 3,4,0. Distance from Origin 5", output);
                Assert.Contains("3 (Rock) is at 1,2,2. Distance from Origin 3", output);
            }
        }

        [Fact]
        public void MarsDemoReadsCustomersAndGameObjectsOnOneConnection()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                string output = Harness.Run("052_MarsDemo");
                Assert.Contains("(MARS)", sql.Log);
                Assert.Contains("Roe, Jane", output);
                Assert.Contains("Tanaka, Yuki", output);
                Assert.Contains("Castle is at 10,-20,5", output);
            }
        }

        [Fact]
        public void ConnectedDataSetPrintsOrdersAndWritesTheRenameBack()
        {
            using (SqlStandIn sql = new SqlStandIn())
            {
                string output = Harness.Run("045_ConnectedDataSet");
                Assert.Contains("\tTN-200 - Tent for $129.50", output);
                // \S+ accepts any date written as one token; only orders 1 and 3 must be listed
                // for that city, in that order.
                Assert.Matches(@"Orders filtered by city: Somewhere\s+Order 1 Purchased by Modified User on \S+ with 2 order items.\s+Order 3 Purchased by Alex Sample on \S+ with 3 order items.", output);
                Assert.Contains("Total sum of all purchases in DataSet: $328.98", output);
                // Reading the row back shows the rename of order 1's ShipTo was written to the
                // database, not just changed in the DataSet.
                Assert.Equal("Modified User", sql.Scalar("SELECT ShipTo FROM Orders WHERE OrderID = 1"));
            }
        }
    }

    /// <summary>SqlProjectDemo outside SQL Server, through its example.</summary>
    public class SqlProjectDemoTests
    {
        [Fact]
        public void ExampleRunsPoint3DNameDisplayAndTestProcedure()
        {
            // Standard input is empty and the two points are passed as arguments; (3,4,0) lies
            // √(9+16) = 5 from the origin.
            string output = Harness.Run("041_SqlProjectDemo/example", "", "3,4,0", "0,0,0");
            Assert.Contains("Point 3,4,0, distance from 0,0,0: 5", output);
            Assert.Contains("Smith, John Q", output);
            Assert.Contains("Hello World", output);
        }

        [Fact]
        public void Point3DParseRefusesAMalformedPoint()
        {
            // A point with two coordinates instead of three makes parsing throw, and the exception
            // text shows up in the program's output.
            Assert.Contains("System.ArgumentException: String format is not a valid 3-D point structure",
                Harness.Run("041_SqlProjectDemo/example", "", "1,2"));
        }
    }
}
