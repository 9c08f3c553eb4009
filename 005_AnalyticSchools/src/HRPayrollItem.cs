using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools {

    /// <summary>
    /// A Human Resources (HR) payroll data item that describes the payroll costing for either
    /// employee, position or ancillary human resource cost.  HR Payroll Item Types are based
    /// upon Purchasing Contract Item Types.   
    /// </summary>
    public class HRPayrollItem : IMsgEncodable {

        /// <summary>
        /// ID not used if the ID is equal to zero.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Definition                    
        /// </summary>
        public string Definition { get; set; } = "";

        /// <summary>
        /// FTE - A decimal number representing the amount of full time equivalency
        /// the item has (range 0.0 to 1.0).
        /// </summary>
        public decimal Fte { get; set; }

        /// <summary>
        /// Salary
        /// </summary>
        public decimal Salary { get; set; }

        /// <summary>
        /// Item Type
        /// </summary>
        public string Type { get; set; } = "";

        /// <summary>
        /// Account
        /// </summary>
        public string Account { get; set; } = "";

        /// <summary>
        /// Timestamp
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// UserID
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// Distribution value.
        /// </summary>
        public decimal Distribution { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public HRPayrollItem() {
            Clear();
        }

        /// <summary>
        /// Clear the current object
        /// </summary>
        public virtual void Clear() {
            ID = 0;
            Definition = "";
            Salary = 0;
            Fte = 0;
            Type = "";
            Account = "";
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            Distribution = 0;

        }

        #region Message Parsing
        /// <summary>
        /// Encode this object for the transmission thru the system messages.
        /// </summary>
        /// <returns>MsgData</returns>
        public MsgData MsgEncode() {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("ID", ID);
            map.PutValue("Definition", Definition);
            map.PutValue("FTE", Fte);
            map.PutValue("Salary", Salary);
            map.PutValue("Type", Type);
            map.PutValue("Account", Account);
            map.PutValue("Distribution", Distribution);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            return map;
        }

        /// <summary>
        /// Decode this object from the transmission thru the system messages.
        /// </summary>
        /// <param name="data">MsgData</param>
        public void MsgDecode(MsgData data) {
            this.Clear();

            if (!(data is MsgDataMap map)) {
                throw new MsgDataTypeException(this.GetType().Name);
            }
            ID = map.GetValue("ID", ID);
            Definition = map.GetValue("Definition", Definition);
            Fte = map.GetValue("FTE", Fte);
            Salary = map.GetValue("Salary", Salary);
            Type = map.GetValue("Type", Type);
            Account = map.GetValue("Account", Account);
            Distribution = map.GetValue("Distribution", Distribution);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Rollup HR Payroll Items by Account
        /// </summary>
        /// <param name="items"></param>
        public static IEnumerable<HRPayrollItem> RollupItemsByAccount(IEnumerable<HRPayrollItem> items) {
            return items.GroupBy(i => { return i.Account; }).Select(g => new HRPayrollItem {
                Account = g.Key,
                Salary = g.Sum(x => x.Salary),
                Distribution = g.Sum(x => x.Distribution)
            }).ToArray();
        }

        /// <summary>
        /// Compute the difference between the budget Items and the payroll items. The difference is
        /// budget - payroll. 
        /// There will be an entry for each unique account, even if one is in the budget items but not
        /// the payroll item, and vice versa. 
        /// </summary>
        /// <param name="budgetItems"></param>
        /// <param name="payrollItems"></param>
        /// <returns>The list of variances between the budget and payroll.</returns>
        public static IEnumerable<HRPayrollItem> ComputeVariances(IEnumerable<HRPayrollItem> budgetItems, IEnumerable<HRPayrollItem> payrollItems) {
            budgetItems = RollupItemsByAccount(budgetItems);
            payrollItems = RollupItemsByAccount(payrollItems);

            // Part 1, variances.
            var variances = budgetItems.Join(payrollItems,
                                       b => b.Account,
                                       p => p.Account,
                                       (b, p) => new HRPayrollItem {
                                           Account = b.Account,
                                           Salary = b.Salary - p.Salary,
                                           Distribution = b.Distribution - p.Distribution
                                       }).ToList();
            // Part 2, any accounts that were in budget but not in payroll.
            variances.AddRange(budgetItems.Where(b => !payrollItems.Any(p => p.Account == b.Account))
                .Select(b => new HRPayrollItem {
                    Account = b.Account,
                    Salary = b.Salary,
                    Distribution = b.Distribution
                }));

            // Part 3, any accounts that were in payroll but not in budget.
            variances.AddRange(payrollItems.Where(b => !budgetItems.Any(p => p.Account == b.Account))
                .Select(b => new HRPayrollItem {
                    Account = b.Account,
                    Salary = -b.Salary,
                    Distribution = -b.Distribution
                }));
            return variances;
        }
        #endregion
    }
}
