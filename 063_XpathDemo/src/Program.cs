/*
 * Loads an items XML file and prints item names chosen by XPath queries, comparing a walk up from
 * matching attribute elements with a descendant predicate on item.
 */
using System;
using System.Xml;

namespace XpathDemo {
    class Program {
        static void Main(string[] args) {
            XmlDocument doc = new XmlDocument();
            doc.Load(@"..\..\..\..\items.xml");

            XmlNodeList items = doc.SelectNodes("/items/item");
            Console.WriteLine("Found {0} items", items.Count);

            // XPath positions start at 1, so [2] is the second item.
            XmlNode secondItem = doc.SelectSingleNode("/items/item[2]");
            Console.WriteLine("Third node is {0}", secondItem.Attributes["name"].Value);

            // @value is converted to a number, so non-numeric values compare false.
            XmlNodeList heavy = doc.SelectNodes("/items/item/attribute[@value > 10 and @name='weight']");

            Console.WriteLine("Heavy items:");

            foreach(XmlNode node in heavy) {
                Console.WriteLine(node.ParentNode.Attributes["name"].Value);
            }

            XmlNodeList attrs = doc.SelectNodes("//attribute[@name='capacity'] | //attribute[@name='weight']");

            Console.WriteLine("Heavy Items (descendant axis predicate):");

            // Selects the item elements themselves, so each item prints once.
            XmlNodeList items1 = doc.SelectNodes("//items/item[descendant::attribute[@name='weight' and @value > 10]]");
            foreach(XmlNode node in items1) {
                Console.WriteLine(node.Attributes["name"].Value);
            }

            Console.ReadLine();
        }
    }
}
