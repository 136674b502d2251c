/*
 * Loads an XML file of items and prints each root child's name and description, followed by its
 * attribute pairs and starred specials.
 */
using System;
using System.Xml;

namespace ReadWriteXml {
    class Program {
        static void Main(string[] args) {
            XmlDocument doc = new XmlDocument();
            // The relative path is resolved from the working directory, four levels up.
            doc.Load(@"..\..\..\..\items.xml");

            Console.WriteLine("DocumentElement has {0} children.", doc.DocumentElement.ChildNodes.Count);

            foreach (XmlNode itemnode in doc.DocumentElement.ChildNodes) {
                // Each root child must be an element with name and description attributes, or the
                // cast or Value lookup throws.
                XmlElement element = (XmlElement)itemnode;
                Console.WriteLine("\n[Item]: {0}\n{1}", element.Attributes["name"].Value, element.Attributes["description"].Value);

                if (itemnode.ChildNodes.Count == 0)
                    Console.WriteLine("(No additional Information)\n");
                else {
                    foreach (XmlNode node in itemnode.ChildNodes) {
                        // Upper-casing makes the match case-insensitive; children with other names
                        // are skipped.
                        if (node.Name.ToUpper() == "ATTRIBUTE") {
                            Console.WriteLine("{0} : {1}", node.Attributes["name"].Value, node.Attributes["value"].Value);
                        } else if (node.Name.ToUpper() == "SPECIALS") {
                            foreach (XmlNode special in node.ChildNodes) {
                                Console.WriteLine("*{0}:{1}", special.Attributes["name"].Value, special.Attributes["description"].Value);
                            }
                        }
                    }
                }                
            }

            // Keeps the console open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
