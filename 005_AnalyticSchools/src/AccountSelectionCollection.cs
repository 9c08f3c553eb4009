using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
    public class AccountSelectionCollection : Analytic.Engine.IMsgEncodable
    {
        // Constants -------------------------------------------------
        // 
        /// <summary>
        /// Pad char used to convert from strings to comparable ranges: from standard _ to #
        /// </summary>
        public const char FromRangePadChar = '#';


        /// <summary>
        /// Pad char used to convert to strings to comparable ranges: from standard _ to Z
        /// </summary>
        public const char ToRangePadChar = 'Z';


        // Properties ------------------------------------------------
        // 
        /// <summary>
        /// UseLogic
        /// </summary>
        public bool UseLogic { get; set; }


        /// <summary>
        /// List of accounts to include
        /// </summary>
        public List<string> IncludeAccounts { get; set; } = new List<string>();


        /// <summary>
        /// List of accounts to exclude
        /// </summary>
        public List<string> ExcludeAccounts { get; set; } = new List<string>();


        /// <summary>
        /// IncludeIncome
        /// </summary>
        public bool IncludeIncome { get; set; }


        /// <summary>
        /// IncludeExpense
        /// </summary>
        public bool IncludeExpense { get; set; }


        /// <summary>
        /// IncludeAssets
        /// </summary>
        public bool IncludeAssets { get; set; }


        /// <summary>
        /// IncludeLiability
        /// </summary>
        public bool IncludeLiability { get; set; }


        /// <summary>
        /// IncludeEquity
        /// </summary>
        public bool IncludeEquity { get; set; }
        // Methods ---------------------------------------------------
        // 
        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            UseLogic = false;
            IncludeAccounts.Clear();
            ExcludeAccounts.Clear();
            IncludeIncome = false;
            IncludeExpense = true;
            IncludeAssets = false;
            IncludeLiability = false;
            IncludeEquity = false;
        }


        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="collection"></param>
        public void Copy(AccountSelectionCollection collection)
        {
            Clear();
            UseLogic = collection.UseLogic;
            foreach (string account in collection.IncludeAccounts)
            {
                AddIncludedAccount(account);
            }
            foreach (string account in collection.ExcludeAccounts)
            {
                AddExcludedAccount(account);
            }
            IncludeIncome = collection.IncludeIncome;
            IncludeExpense = collection.IncludeExpense;
            IncludeAssets = collection.IncludeAssets;
            IncludeLiability = collection.IncludeLiability;
            IncludeEquity = collection.IncludeEquity;
        }


        /// <summary>
        /// AddIncludedAccount
        /// </summary>
        /// <param name="account"></param>
        public void AddIncludedAccount(string account)
        {
            IncludeAccounts.Add(account);
        }


        /// <summary>
        /// ExcludeAccount
        /// </summary>
        /// <param name="account"></param>
        public void AddExcludedAccount(string account)
        {
            ExcludeAccounts.Add(account);
        }


        /// <summary>
        /// ClearAccounts
        /// </summary>
        public void ClearAccounts()
        {
            IncludeAccounts.Clear();
            ExcludeAccounts.Clear();
        }


        /// <summary>
        /// MsgEncode
        /// </summary>
        /// <returns></returns>
        public Analytic.Engine.MsgData MsgEncode()
        {
            Engine.MsgDataMap map = new Engine.MsgDataMap();
            map.PutValue("UseLogic", UseLogic);

            map.PutItem("IncludeAccounts", Analytic.Engine.Extensions.MsgEncode(IncludeAccounts));
            map.PutItem("ExcludeAccounts", Analytic.Engine.Extensions.MsgEncode(ExcludeAccounts));

            map.PutValue("IncludeIncome", IncludeIncome);
            map.PutValue("IncludeExpense", IncludeExpense);
            map.PutValue("IncludeAssets", IncludeAssets);
            map.PutValue("IncludeLiability", IncludeLiability);
            map.PutValue("IncludeEquity", IncludeEquity);

            return map;
        }


        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="Engine.MsgDataTypeException">Thrown if data is not MsgDataMap</exception>
        public void MsgDecode(Engine.MsgData data)
        {
            Clear();
            if (data as Engine.MsgDataMap is not Engine.MsgDataMap map)
                throw new Engine.MsgDataTypeException(GetType().Name);

            UseLogic = map.GetValue("UseLogic", UseLogic);
            
            if (map.ContainsKey("IncludeAccounts"))
                Analytic.Engine.Extensions.MsgDecode(IncludeAccounts, map.GetItem("IncludeAccounts"));

            if (map.ContainsKey("Accounts"))
                Analytic.Engine.Extensions.MsgDecode(IncludeAccounts, map.GetItem("Accounts"));

            if (map.ContainsKey("ExcludeAccounts"))
                Analytic.Engine.Extensions.MsgDecode(ExcludeAccounts, map.GetItem("ExcludeAccounts"));

            IncludeIncome = map.GetValue("IncludeIncome", IncludeIncome);
            IncludeExpense = map.GetValue("IncludeExpense", IncludeExpense);
            IncludeAssets = map.GetValue("IncludeAssets", IncludeAssets);
            IncludeLiability = map.GetValue("IncludeLiability", IncludeLiability);
            IncludeEquity = map.GetValue("IncludeEquity", IncludeEquity);
        }


        /// <summary>
        /// ToString - used for database encoding
        /// </summary>
        /// <returns>The account selection collection as a string</returns>
        public string EncodeAccountsToString()
        {
            string unpaddedString = Analytic.Engine.Extensions.ToString(IncludeAccounts, ",") + ";" + Analytic.Engine.Extensions.ToString(ExcludeAccounts, ",");
            return unpaddedString;
        }


        /// <summary>
        /// DecodeAccountsFromString
        /// </summary>
        /// <param name="encoding"></param>
        public void DecodeAccountsFromString(string encoding)
        {
            ClearAccounts();

            string[] parts = encoding.Split(';');

            if (parts.Length != 2)
                return;

            string include = parts[0];
            string exclude = parts[1];

            if (include.Length == 0)
            {
                IncludeAccounts.Clear();
            }
            else
            {
                IncludeAccounts = new List<string>(include.Split(','));
            }

            if (exclude.Length == 0)
            {
                ExcludeAccounts.Clear();
            }
            else
            {
                ExcludeAccounts = new List<string>(exclude.Split(','));
            }
        }


        /// <summary>
        /// CreateFromString
        /// </summary>
        /// <param name="encoding"></param>
        /// <returns>A new account selection collection</returns>
        public static AccountSelectionCollection CreateFromString(string encoding)
        {
            AccountSelectionCollection collection = new AccountSelectionCollection();
            collection.DecodeAccountsFromString(encoding);
            return collection;
        }



        /// <summary>
        /// AddDefaultAccount - add the default (master) account for this chart if there are no selections in the collection
        /// </summary>
        /// <param name="chart"></param>
        public void AddDefaultAccount(Chart chart)
        {
            if (IncludeAccounts.Count == 0 && ExcludeAccounts.Count == 0)
            {
                IncludeAccounts.Add("".PadRight(chart.AccountLength, '_'));
            }
        }
    }
}
