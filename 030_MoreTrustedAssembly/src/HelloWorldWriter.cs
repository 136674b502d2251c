/*
 * Writes "Hello World" in ASCII to myfile.txt once write access to the application base directory
 * is granted; a denied demand is printed to the console rather than thrown.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.IO;

namespace MoreTrustedAssembly
{
    public class HelloWorldWriter
    {
        public void CreateFile()
        {
            try
            {
                FileIOPermission f = new FileIOPermission(FileIOPermissionAccess.Write,
                    AppDomain.CurrentDomain.BaseDirectory);
                // Throws SecurityException if any caller on the stack lacks that access, so the
                // file is never opened.
                f.Demand();

                FileStream fs = new FileStream("myfile.txt", FileMode.Create);
                // 11 is the ASCII byte count of "Hello World", one byte per character.
                fs.Write(Encoding.ASCII.GetBytes("Hello World"), 0, 11);
                fs.Close();
            }
            catch (SecurityException x)
            {
                Console.WriteLine("Security exception occurred, {0}",x.ToString());
            }

        }
    }
}
