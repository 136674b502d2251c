// Stand-in for Word (Microsoft.Office.Interop.Word): Word is a host program that can't run here.
// It holds only what 021 ComSample calls: a document of plain text, its ranges, and SaveAs,
// which writes the document's text to the named file.
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public interface Range
    {
        string Text { get; set; }
    }

    public interface Document
    {
        Range Range(ref object Start, ref object End);

        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments,
            ref object Password, ref object AddToRecentFiles, ref object WritePassword,
            ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
    }

    public class DocumentClass : Document
    {
        private readonly StringBuilder content = new StringBuilder();

        public Range Range(ref object Start, ref object End)
        {
            return new TextRange(content, (int)Start, (int)End);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments,
            ref object Password, ref object AddToRecentFiles, ref object WritePassword,
            ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            // Under Mono a Windows drive name such as C:\ is a folder of the working directory.
            string path = Path.GetFullPath((string)FileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content.ToString());
        }

        private sealed class TextRange : Range
        {
            private readonly StringBuilder content;
            private readonly int start;
            private int end;

            public TextRange(StringBuilder content, int start, int end)
            {
                this.content = content;
                this.start = start;
                this.end = end;
            }

            public string Text
            {
                get { return content.ToString(start, end - start); }
                set
                {
                    content.Remove(start, end - start).Insert(start, value);
                    end = start + value.Length;
                }
            }
        }
    }
}
