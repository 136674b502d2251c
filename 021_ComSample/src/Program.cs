using System;
using System.Runtime.InteropServices;

namespace ComSample
{
class Program
{
static void Main(string[] args)
{
try
{
// Set up some values that will be used for the method calls (optional arguments).
Object oMissing = System.Type.Missing;
// The file name and the Type.Missing filler are boxed as Object because the interop methods take
// every argument by ref as a variant.
Object oFileName = "C:\\output.doc";
// Text that we will write to the Microsoft Word file.
string sMyText = "COM InterOp Using Primary InterOp Assemblies is Easy!";
// Create the Microsoft Word document object.
Microsoft.Office.Interop.Word.Document MyWordDocument =
new Microsoft.Office.Interop.Word.DocumentClass();
// Get a range at the start of the Microsoft Word document and set its text.
Object start = 0;
Object end = 0;
// A range from 0 to 0 is empty, so setting its text inserts at the start of the document.
Microsoft.Office.Interop.Word.Range MyWordDocumentRange =
MyWordDocument.Range(ref start, ref end);
MyWordDocumentRange.Text = sMyText;
// Save the Microsoft Word document by calling SaveAs on the document object.
// Notice that many method parameters in the SaveAs method are not supplied
// because they are called with their optional values.
MyWordDocument.SaveAs(ref oFileName, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
}
catch (COMException ex)
{
// Only COM failures are caught; any other exception ends the program.
Console.WriteLine("Failed to insert text into word document: " + ex.ToString());
}
}
}
}
