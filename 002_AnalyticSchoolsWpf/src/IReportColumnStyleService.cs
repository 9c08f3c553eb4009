/*
 * Edits a report column's style in an overlay, given the column's SQL data type.
 */
using System.Data;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

public interface IReportColumnStyleService
{
    Task Run(ReportColumn column, IOverlayDisplayer overlayDisplayer, SqlDbType datatype);
}
