/*
 * Runs the COM+ samples and the programs that call Word, memory protection or a small library, and
 * checks each one's printed output, exit code or written file.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The serviced components, hosted by the COM+ stand-in.</summary>
    public class ComPlusTests
    {
        [Fact]
        public void ComPlusHelloWorldGreets()
        {
            Assert.Contains("Hello world from within a COM+ component!", Harness.Run("009_ComPlusHelloWorld"));
        }

        [Fact]
        public void SharedPropertyDemoCountsOneToTen()
        {
            // Trim drops the newline Host adds after the last line, so the split gives exactly ten
            // entries, "1" to "10", in that order.
            string[] lines = Harness.Run("039_SharedPropertyDemo").Trim().Split('\n');
            Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()).ToArray(), lines);
        }

        [Fact]
        public void LceDemoDeliversTheEventToTheSink()
        {
            using (Host host = new Host("028_LceDemo"))
            {
                // Dismiss searches for the sink's message box only after the program reports
                // triggering the event.
                host.WaitFor("Triggering Loosely Coupled Event.");
                Display.Dismiss("Event Sink Message");
                host.Stop("\n");
                Assert.Equal(0, host.ExitCode);
            }
        }

        [Fact]
        public void QueuedComponentShowsTheReplayedCall()
        {
            using (Host host = new Host("022_QueuedLibrary/example", "7"))
            {
                // Dismiss blocks until the "Data Received" window exists, so the replayed call has
                // been shown before Stop closes input with no text.
                Display.Dismiss("Data Received");
                Assert.Contains("Queued call 7 replayed.", host.Stop(""));
                Assert.Equal(0, host.ExitCode);
            }
        }
    }

    /// <summary>Word, memory protection, and the libraries nobody else calls.</summary>
    public class StandInProgramTests
    {
        [Fact]
        public void ComSampleSavesTheTextThroughWord()
        {
            // On Unix a drive prefix is not rooted, so Path.Combine keeps "C:" as a folder under
            // net48; deleting first keeps a file from an earlier run from passing the test.
            string file = Harness.Output("021_ComSample", "C:/output.doc");
            if (File.Exists(file))
                File.Delete(file);
            Assert.DoesNotContain("Failed", Harness.Run("021_ComSample"));
            Assert.Equal("COM InterOp Using Primary InterOp Assemblies is Easy!", File.ReadAllText(file));
        }

        [Fact]
        public void DPAPIDemoRoundTripsMemoryAndData()
        {
            string output = Harness.Run("047_DPAPIDemo");
            // The sixteen-character text must not open the output, but must appear on its own line
            // just before the protected byte array.
            Assert.False(output.StartsWith("aaaabbbbccccdddd"), output);
            Assert.Contains("\naaaabbbbccccdddd\nProtected byte array:\n", output);
            Assert.Contains("Unprotected/Decrypted Data:\nThe purple turtle flies coach at dawn...", output);
        }

        [Fact]
        public void SecureLibraryExampleGetsTheSecretWord()
        {
            Assert.Contains("The secret word is ExampleSecretWord", Harness.Run("029_SecureLibrary/example"));
        }

        [Fact]
        public void ComVisibleLibraryExampleCallsDoSomething()
        {
            Assert.Contains("Hello from within a COM object", Harness.Run("031_ComVisibleLibrary/example"));
        }
    }
}
