/*
 * Runs the console samples that need only the framework and checks what they print: counts of
 * repeated lines, fixed phrases, regex patterns where numbers vary, and in a few cases the files
 * they write. Most tests use Harness.Run with its default input of two newlines. AbortThreads and
 * ProfileDemo drive a Host directly so they can control input and read the exit code.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The console programs that need nothing beyond the framework.</summary>
    public class ProgramTests
    {
        static int Count(string text, string line)
        {
            // Escaping makes the line match literally, so characters such as "." or "(" stand for
            // themselves; matches do not overlap, so counting "aa" in "aaa" gives 1.
            return Regex.Matches(text, Regex.Escape(line)).Count;
        }

        [Fact]
        public void EventSampleReportsEveryPercentFrom0To99()
        {
            string output = Harness.Run("003_EventSample");
            // 100 completions that include 0% and 99% and never 100% mean the percentages run from
            // 0 to 99.
            Assert.Equal(100, Count(output, "Progress on Long Task Completed."));
            Assert.Contains("Completed. 0% Complete.", output);
            Assert.Contains("Completed. 99% Complete.", output);
            Assert.DoesNotContain("100%", output);
        }

        [Fact]
        public void DeclarativeDemoWritesA()
        {
            File.Delete(Harness.Output("004_DeclarativeDemo", "myfile.txt"));
            Harness.Run("004_DeclarativeDemo");
            Assert.Equal("A", File.ReadAllText(Harness.Output("004_DeclarativeDemo", "myfile.txt")));
        }

        [Fact]
        public void ImperativeIdentityPrintsTheUserThenRefusesTheAdministratorsRole()
        {
            string user = System.Environment.UserName;
            string output = Harness.Run("008_ImperativeIdentity");
            Assert.True(Count(output, user) >= 2, output);
            Assert.Contains("System.Security.SecurityException", output);
            Assert.DoesNotContain("secret club", output);
        }

        [Fact]
        public void EnumFactoriesListsSqlClient()
        {
            string output = Harness.Run("012_EnumFactories");
            Assert.Contains("The following data provider factories are available:", output);
            Assert.Contains("(System.Data.SqlClient)", output);
        }

        [Fact]
        public void AbortThreadsTrapsTheAbortInTheWorker()
        {
            // A Host is used so the test can answer the prompt in the middle of the run instead of
            // giving all input up front.
            using (Host host = new Host("014_AbortThreads"))
            {
                host.WaitFor("Press Enter to Abort the Thread!");
                System.Threading.Thread.Sleep(500);
                // This newline answers the prompt; Stop later sends one more and closes input.
                host.Send("\n");
                host.WaitFor("[WORKER] Trapped: System.Threading.ThreadAbortException");
                string output = host.Stop("\n");
                Assert.Contains("[MAIN] Application Started.", output);
                Assert.Contains("Thread abort signal sent.", output);
            }
        }

        [Fact]
        public void RunThreadsWorkerDoesTwentyLinesBeforeTheEnd()
        {
            string output = Harness.Run("017_RunThreads");
            Assert.Equal(20, Count(output, "[WORKER] Doing some work."));
            Assert.Contains("[MAIN] Created the new worker thread, WORKER", output);
            // Every worker line must come before the finish message, checked by comparing the last
            // worker line with the message's position.
            Assert.True(output.LastIndexOf("[WORKER]") < output.IndexOf("Looks like the worker thread finished its job."));
        }

        [Fact]
        public void ProfileDemoEndsQuietly()
        {
            using (Host host = new Host("023_ProfileDemo"))
            {
                // With empty input, Stop only closes stdin; the program must print nothing and
                // exit with 0.
                Assert.Equal("", host.Stop("").Trim());
                Assert.Equal(0, host.ExitCode);
            }
        }

        [Fact]
        public void ConsoleApplication1TimesBothLoops()
        {
            string output = Harness.Run("038_ConsoleApplication1");
            // \d+ accepts any tick count, since timing differs between runs.
            Assert.Matches(@"Ticks for boxing loop : \d+", output);
            Assert.Matches(@"Ticks for non-boxing loop : \d+", output);
        }

        [Fact]
        public void MulticastDemoRunsChainsInOrder()
        {
            // Removes trailing spaces and a leading time stamp such as "[10:05 AM] " or "[22:05] "
            // from each line, so only the messages are compared.
            string[] lines = Harness.Run("040_MulticastDemo").Split('\n').Select(l => Regex.Replace(l.TrimEnd(), @"^\[\d+:\d+( [AP]M)?\] ", "")).ToArray();
            string[] expected =
            {
                "Hello World", "Hello World", "Multicasted!", "Multicasted!", "Multicasted!",
                "Hello World (again)", "Really multicasted", "Really multicasted", "Really multicasted",
                "Really multicasted", "Hello!", "[Anonymous] Hello!", "Methods in the mpd3 multicast:",
                "PrintStampedMessage",
            };
            // Only the first 14 lines are compared, each trimmed again, so anything printed after
            // the list is not checked.
            Assert.Equal(expected, lines.Take(expected.Length).Select(l => l.Trim()).ToArray());
        }

        [Fact]
        public void CodeAttributeDemoReadsShapesAttributes()
        {
            string output = Harness.Run("044_CodeAttributeDemo");
            Assert.Contains("The Shape class is persisted via the tblShapes table in a database.", output);
            Assert.Contains("is called Name, and is of type String", output);
        }

        [Fact]
        public void DelegateSimpleReportsProgressUpTo90()
        {
            string output = Harness.Run("046_DelegateSimple");
            Assert.Matches(@"Count received \d+", output);
            Assert.Equal(10, Count(output, "Making progress."));
            Assert.Contains("Making progress. 90% Complete.", output);
        }

        [Fact]
        public void EventInfoDemoAddsAndRemovesHandlers()
        {
            string output = Harness.Run("049_EventInfoDemo");
            Assert.Contains("Event OnPropertyChanged:", output);
            Assert.Contains("Multicast?: True", output);
            Assert.Equal(1, Count(output, "Customer Property changed : PubData, 99"));
            Assert.Equal(0, Count(output, "PubData, 42"));
            Assert.Equal(2, Count(output, "Customer Property changed : PubData, 150"));
        }

        [Fact]
        public void MutexSampleTakes42To62()
        {
            string output = Harness.Run("053_MutexSample");
            Assert.Equal(20, Count(output, "Accessing protected resource..."));
            // The expected 62 equals 42 plus the 20 counted accesses.
            Assert.Contains("All work finished, new value of shared resource is 62", output);
        }

        [Fact]
        public void ReadWriteLockDemoCountsTimeouts()
        {
            Assert.Matches(@"All work finished, only \d+ timeouts.", Harness.Run("055_ReadWriteLockDemo"));
        }

        [Fact]
        public void ReflectMembersListsPropertyAndFieldValues()
        {
            string output = Harness.Run("056_ReflectMembers");
            Assert.Contains("PubData (Property)", output);
            Assert.Contains("privData (Field)", output);
            Assert.Equal(2, Count(output, "Current Value: 12"));
        }

        [Fact]
        public void ReflectMethodsDescribesDoSomething()
        {
            string output = Harness.Run("057_ReflectMethods");
            Assert.Contains("Generic: True, Virtual: False, Static: False", output);
            Assert.Contains("input : U [In]* Generic", output);
            Assert.Contains("newCustomer : ReflectMethods.Customer`1[System.String]& [Out]", output);
        }

        [Fact]
        public void SymmetricEncryptionRoundTrips()
        {
            Assert.Contains("Decrypted Message:\nThis string will be encrypted symmetrically and decrypted using the same key.",
                Harness.Run("059_SymmetricEncryption"));
            Assert.Equal(80, new FileInfo(Harness.Output("059_SymmetricEncryption", "encrypted.dat")).Length);
        }

        [Fact]
        public void TableXmlKeepsCustomersAndAddsOnePerRun()
        {
            // Starting with no file, each run that is given a name adds one customer after the two
            // the program starts with, so John Doe becomes 3 and Cher 4. A run given only an empty
            // line adds none, as the unchanged count of the last run shows.
            File.Delete(Harness.Output("060_TableXml", "Customers.xml"));
            Harness.Run("060_TableXml", "John Doe\n\n");
            Harness.Run("060_TableXml", "Cher\n\n");
            string output = Harness.Run("060_TableXml", "\n");
            Assert.Contains("4 Customers Found", output);
            Assert.Contains("[1] Jane Roe", output);
            Assert.Contains("[3] John Doe", output);
            // The space before \n is part of the expected text, so Cher's line must end with a
            // space.
            Assert.Contains("[4] Cher \n", output);
            Assert.Contains("4 Customers Found", Harness.Run("060_TableXml", "\n"));
        }

        [Fact]
        public void ThreadEventsReleasesAllTenThreads()
        {
            string output = Harness.Run("062_ThreadEvents");
            Assert.Equal(10, Count(output, "Work was able to be performed."));
            // Expects " modified." ten times after "Shared.", one for each of the ten threads
            // counted above.
            Assert.Contains("work result: Shared." + string.Concat(Enumerable.Repeat(" modified.", 10)), output);
        }
    }
}
