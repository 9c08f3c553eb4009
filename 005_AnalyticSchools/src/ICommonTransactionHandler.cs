/*
 * Contract for the client file update check by name and MD5, loading a chart and its rows, and
 * saving chart values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Analytic.Schools
{
    public interface ICommonTransactionHandler
    {
        Task<bool> CheckClientFileNeedsUpdate(AssemblyInfo assemblyInfo);
        Task<Chart> LoadChart();
        Task LoadChartRows(Chart chart);
        Task SaveChartRows(IEnumerable<ChartValue> chartValues);
    }
}
