/*
 * Pairs lists of report folders and report document properties; the constructor keeps the caller's
 * list objects, not copies.
 */
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class ReportCollection
    {
        public List<ReportFolder> Folders { get; }
        public List<ReportDocumentProperties> Documents { get; }

        public ReportCollection(List<ReportFolder> folders, List<ReportDocumentProperties> documents)
        {
            Folders = folders;
            Documents = documents;
        }
    }
}
