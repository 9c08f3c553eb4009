/*
 * Serves a chart definition and its values from static in-memory data, so every instance shares
 * the same Chart and ChartValues. Each async call first awaits Wait, which pauses only when delays
 * are switched on. LoadChart returns the shared Chart object itself. LoadChartRows fills a
 * caller's chart from ChartValues, and SaveChartRows replaces ChartValues with clones of the
 * values it is given. CheckClientFileNeedsUpdate only counts its calls and reports that no update
 * is needed.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf
{
    public class LocalCommonTransactionHandler : ICommonTransactionHandler
    {
        public bool IsConnected { get; set; }

        private Session Session { get; set; }

        public LocalCommonTransactionHandler(Session session) =>
            Session = session;

        /// <summary>
        /// Pauses only when the environment variable simulatedelays is exactly "1"; any other
        /// value, or an unset variable, returns at once with no delay.
        /// </summary>
        internal static async Task Wait(int ms)
        {
            if (Environment.GetEnvironmentVariable("simulatedelays") != "1")
                return;
            await Task.Delay(ms);
        }

        /// <summary>
        /// Counts calls to CheckClientFileNeedsUpdate; nothing shown reads it.
        /// </summary>
        private int UpdateChecks { get; set; }
        
        public async Task<bool> CheckClientFileNeedsUpdate(AssemblyInfo assemblyInfo) {
            await Wait(250);
            UpdateChecks++;
            // Always reports that the client file needs no update, whatever assemblyInfo holds.
            return false;
        }

        /// <summary>
        /// Field 100 (A2) points at field 101 (A4) through BaseFieldID; the three base fields leave
        /// BaseFieldID at its default.
        /// </summary>
        public static Chart Chart { get; set; } = new Chart {
            ChartFields = new List<ChartField>
            {
                new ChartField
                {
                     ID = 100,
                     Name = "ChartFieldA2",
                     Pattern = "99",
                     Abbreviation = "A2",
                     Code = "A2",
                     IsBaseField = false,
                     BaseFieldID = 101,
                     StandardFieldType = ChartStandardFieldType.None
                },
                new ChartField
                {
                     ID = 101,
                     Name = "ChartFieldA4",
                     Pattern = "9999",
                     Abbreviation = "A4",
                     Code = "A4",
                     IsBaseField = true,
                     BaseFieldID = default,
                     StandardFieldType = ChartStandardFieldType.Account
                },
                new ChartField
                {
                     ID = 102,
                     Name = "ChartFieldB",
                     Pattern = "999",
                     Abbreviation = "B",
                     Code = "B3",
                     IsBaseField = true,
                     BaseFieldID = default,
                     StandardFieldType = ChartStandardFieldType.BudgetCode
                },
                new ChartField
                {
                     ID = 103,
                     Name = "ChartFieldC",
                     Pattern = "999999",
                     Abbreviation = "OB",
                     Code = "OB",
                     IsBaseField = true,
                     BaseFieldID = default,
                     StandardFieldType = ChartStandardFieldType.OrgBudget
                }
            }
        };

        /// <summary>
        /// Rows link to fields by FieldID: two rows belong to field 100 and one to field 101, while
        /// fields 102 and 103 have none.
        /// </summary>
        public static List<ChartValue> ChartValues { get; set; } = new()
        {
            new ChartValue
            {
                 ID = 1,
                 FieldID = 100,
                 Value = "00",
                 Description = "Desc 1"
            },
            new ChartValue
            {
                 ID = 2,
                 FieldID = 100,
                 Value = "01",
                 Description = "Desc 2"
            },
            new ChartValue
            {
                 ID = 3,
                 FieldID = 101,
                 Value = "1111",
                 Description = "Desc 3"
            }
        };

        public async Task<Chart> LoadChart() {
            await Wait(500);
            return Chart;
        }

        public async Task LoadChartRows(Chart chart) {
            await Wait(500);
            // Passes the encoded form of the whole ChartValues list to the chart's decoder, which
            // fills the given chart's rows.
            chart.MsgDecodeRows(ChartValues.MsgEncode());
        }

        public async Task SaveChartRows(IEnumerable<ChartValue> chartValues) {
            await Wait(500);
            // Clearing first means a save replaces the stored rows rather than adding to them.
            ChartValues.Clear();
            ChartValues.AddRange(chartValues.Select(x => MsgEncodableClone.Clone(x)));
        }
        
    }
}
