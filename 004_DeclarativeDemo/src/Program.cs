/*
 * Writes one byte to a local file, after a declarative demand for write access to all local files.
 */
using System.Security.Permissions;
using System.IO;

namespace DeclarativeDemo {
  class Program {

    [FileIOPermission(SecurityAction.Demand, AllLocalFiles = FileIOPermissionAccess.Write)]
    static void Main(string[] args) {
      // FileMode.Create truncates myfile.txt if it exists, resolving the path against the current
      // directory.
      FileStream f = new FileStream("myfile.txt", FileMode.Create);
      f.WriteByte(65);
      f.Close();
    }
  }
}
