// Stand-in for the PDF view package's PDFDocument (not served by the package registry): a PDF file
// on disk and the number of pages it holds.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace O2S.Components.PDFView4NET;

public class PDFDocument
{
    public string FilePath { get; set; } = "";

    /// <summary>
    /// Counts the page objects (/Type /Page, not /Pages) in the file.
    /// </summary>
    public int PageCount => Regex.Matches(Encoding.Latin1.GetString(File.ReadAllBytes(FilePath)), @"/Type\s*/Page(?![A-Za-z])").Count;
}
