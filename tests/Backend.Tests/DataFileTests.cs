/*
 * Checks programs that read or write XML and data files, either under Harness.Root or in their own
 * output folders, by what they print or by the files they leave. Several tests delete an output
 * file first so that only this run's file is read. One test rewrites the shared items.xml and
 * restores it afterwards.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Backend.Tests
{
    /// <summary>Programs that read the shared data files, and the typed DataSets.</summary>
    public class DataFileTests
    {
        [Fact]
        public void DataSet1WritesTheOrder()
        {
            string file = Harness.Output("002_DataSet1", "orders.xml");
            // File.Delete does nothing when the file is absent, so a first run needs no special
            // case; ReadAllText then fails if the program wrote nothing.
            File.Delete(file);
            Harness.Run("002_DataSet1");
            string xml = File.ReadAllText(file);
            Assert.Contains("<ShipTo>Alex Sample</ShipTo>", xml);
            Assert.Contains("<ShipCity>Somewhereville</ShipCity>", xml);
            Assert.Contains("<ShipZip>99999</ShipZip>", xml);
        }

        [Fact]
        public void SchemaValidationFindsNoErrorInItemsXml()
        {
            // An empty trimmed output means validation reported no error for the items.xml that
            // ships with the repository.
            Assert.Equal("", Harness.Run("007_SchemaValidation").Trim());
        }

        [Fact]
        public void SchemaValidationPrintsEachErrorOfAnInvalidDocument()
        {
            string items = Path.Combine(Harness.Root, "items.xml");
            // The original text is kept so the finally block can restore the shared items.xml even
            // when an assertion fails, because other tests read this file.
            string original = File.ReadAllText(items);
            try
            {
                File.WriteAllText(items, "<items><item name=\"A\"><attribute name=\"weight\" value=\"heavy\" /></item><box /></items>");
                string output = Harness.Run("007_SchemaValidation");
                // One printed line per validation error, three for this document.
                Assert.Equal(3, output.Trim().Split('\n').Length);
                Assert.Contains("description", output);
                Assert.Contains("heavy", output);
                Assert.Contains("box", output);
            }
            finally
            {
                File.WriteAllText(items, original);
            }
        }

        [Fact]
        public void JaneDecryptsWhatJohnSent()
        {
            // With the old message file removed, JaneApp can read only what JohnSend writes in
            // this run, so the two runs must happen in this order.
            File.Delete(Path.Combine(Harness.Root, "MessageToJane.dat"));
            Harness.Run("019_JohnSend");
            Assert.Contains("Hey Jane, this is John. How are things?", Harness.Run("016_JaneApp"));
        }

        [Fact]
        public void TableReaderDemoReadsTableXmlsCustomers()
        {
            File.Delete(Harness.Output("060_TableXml", "Customers.xml"));
            // The input adds one customer to a fresh Customers.xml; the assertions expect it as
            // number 3, after the customers the program starts with, and TableReaderDemo then
            // reads that file.
            Harness.Run("060_TableXml", "Ada Lovelace\n\n");
            string output = Harness.Run("035_TableReaderDemo");
            Assert.Contains("[1] Jane Roe", output);
            Assert.Contains("[3] Ada Lovelace", output);
        }

        [Fact]
        public void AnnotateDSPrintsEachCustomerWithOrderHistory()
        {
            string output = Harness.Run("042_AnnotateDS");
            // \s+ lets the line breaks and indentation between customer, header and orders vary,
            // while the order of the entries stays fixed.
            Assert.Matches(new Regex(@"Customer Jane Roe\s+Order History:\s+1001 - \$05\.50\s+1004 - \$42\.75\s+Customer John Doe"), output);
        }

        [Fact]
        public void AssemblyDemoListsSampleAssemblysTypes()
        {
            string output = Harness.Run("043_AssemblyDemo1");
            Assert.Contains("Current Assembly AssemblyDemo1 loaded from", output);
            Assert.Contains("Other Assembly: SampleAssembly", output);
            Assert.Contains("SampleClass", output);
        }

        [Fact]
        public void HashVerifyAcceptsTheRealMessageOnly()
        {
            string output = Harness.Run("050_HashVerify");
            Assert.Contains("The real message is verified as untampered.", output);
            Assert.Contains("The fake message is verified as fake.", output);
        }

        [Fact]
        public void XpathDemoFindsTheHeavyItems()
        {
            string output = Harness.Run("063_XpathDemo");
            Assert.Contains("Found 4 items", output);
            Assert.Contains("Third node is Anvil", output);
            // The trailing \s*$ requires Tent to be the last text printed, after both listings.
            Assert.Matches(new Regex(@"Heavy items:\s+Anvil\s+Tent\s+Heavy Items \(descendant axis predicate\):\s+Anvil\s+Tent\s*$"), output);
        }

        [Fact]
        public void ReadWriteXmlWalksEveryItem()
        {
            string output = Harness.Run("064_ReadWriteXml");
            Assert.Contains("DocumentElement has 4 children.", output);
            Assert.Contains("*Unbreakable:Cannot be damaged", output);
            Assert.Contains("capacity : 30", output);
            // Each \n in the literal matches the line ends Host writes, because AppendLine uses
            // the Unix newline here.
            Assert.Contains("[Item]: Map\nA map of the valley\n(No additional Information)", output);
        }
    }
}
