/*
 * Loads an XML file, checks it against an XSD schema read from a second file, and prints every
 * schema or validation message to the console; the schema must be added before Validate runs.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace SchemaValidation
{
    class Program
    {
        static void Main(string[] args)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs.
            document.XmlResolver = null;
            document.Load("..\\..\\..\\..\\items.xml");
            FileStream schemaStream = new FileStream("..\\..\\..\\..\\items.xsd", FileMode.Open);
            XmlSchema itemsSchema = XmlSchema.Read(schemaStream, OnSchemaValidate);
            schemaStream.Close();
            document.Schemas.Add(itemsSchema);
            // Because a handler is given, problems are printed by OnValidate instead of thrown.
            document.Validate(OnValidate);
            Console.ReadLine();
        }

        static private void OnValidate(object sender, ValidationEventArgs vargs)
        {
            Console.WriteLine(vargs.Message);
        }

        static private void OnSchemaValidate(object sender, ValidationEventArgs vargs)
        {
            Console.WriteLine(vargs.Message);
        }
    }

}
