/*
 * Runs pairs of programs that depend on each other, mostly a remoting host and its client, and
 * checks what each side prints.
 */
using System.IO;
using Xunit;

namespace Backend.Tests
{
    /// <summary>Parts that call each other: 020/030, 033/013 and the remoting pairs.</summary>
    public class JoinedPartsTests
    {
        [Fact]
        public void ImperativeSecurityWritesHelloWorldThroughHelloWorldWriter()
        {
            // Deleting first makes the read below see only the file this run wrote.
            File.Delete(Harness.Output("020_ImperativeSecurity", "myfile.txt"));
            Assert.DoesNotContain("Security exception", Harness.Run("020_ImperativeSecurity"));
            Assert.Equal("Hello World", File.ReadAllText(Harness.Output("020_ImperativeSecurity", "myfile.txt")));
        }

        [Fact]
        public void AppDomainSampleRunsTheWorkerInWorkerDomain()
        {
            string output = Harness.Run("033_AppDomainSample");
            Assert.Contains("[AppDomainSample.exe] Main Application starting.", output);
            Assert.Contains("[WorkerDomain] Doing some work.", output);
            Assert.Contains("[WorkerDomain] Domain-Wide value is How much would could a woodchuck chuck...", output);
            Assert.Contains("\tSecondaryCode", output);
        }

        /// <summary>
        /// Starts the host, waits for its ready line, runs the client to its end and checks the
        /// client's output, then waits up to 10 seconds for each expected host line. Each wait
        /// searches the whole host text, so the order of the expected host lines is not enforced.
        /// </summary>
        static void HostAndClient(string host, string ready, string client, string[] hostExpects, string clientExpects)
        {
            using (Host server = new Host(host))
            {
                server.WaitFor(ready);
                Assert.Contains(clientExpects, Harness.Run(client));
                foreach (string line in hostExpects)
                    server.WaitFor(line, 10);
                // Stop sends two newlines, closes input and requires the host to exit within two
                // minutes; Dispose kills it otherwise.
                server.Stop();
            }
        }

        [Fact]
        public void TcpClientSendsACustomerAndGetsOneBack()
        {
            HostAndClient("061_TcpRemoting", "Remoting host started.", "036_TcpClient",
                new[] { "Processing customer newcust001" },
                "Retrieved customer from remote location:  Auto Generated");
        }

        [Fact]
        public void RemotingClientPrintsOnTheIpcHost()
        {
            // The empty client expectation passes for any output, since every string contains "".
            HostAndClient("032_SimpleRemoting", "Remoting host activated...", "006_RemotingClient",
                new[] { "Message Printed from AppDomain:  SimpleRemoting.exe", "Message: Hello from AppDomain RemotingClient.exe" },
                "");
        }

        [Fact]
        public void IpcClientPrintsAStringAndADateOnTheGenericHost()
        {
            HostAndClient("051_IpcGenerics", "Multiple objects hosted on channel.", "037_IpcClient",
                new[]
                {
                    "Shared Object instantiated: IpcGenerics.SharedObjectImplementation`1[System.String]",
                    "Incoming Message: Hello from IPC client",
                    "Shared Object instantiated: IpcGenerics.SharedObjectImplementation`1[System.DateTime]",
                },
                "Remote messages sent.");
        }
    }
}
