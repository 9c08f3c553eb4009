/*
 * Holds one account's totals in a state export summary: an account part plus six decimal amounts
 * (beginning and ending balance, income, expense, assets and liability). It converts these to and
 * from a MsgDataMap. It implements IComparable by account part, which lets StateExportSummaryData
 * sort its decoded lines.
 */
using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    public class StateExportSummaryLine : IComparable, IMsgEncodable
    {
        #region private members
        private string  _accountPart       = "";
        private decimal _beginningBalance  = 0;
        private decimal _endingBalance     = 0;
        private decimal _income            = 0;
        private decimal _expense           = 0;
        private decimal _assets            = 0;
        private decimal _liability         = 0;
        #endregion

        #region public properties
        public string AccountPart
        {
            get { return _accountPart; }
            set { _accountPart = value; }
        }

        public decimal BeginningBalance
        {
            get { return _beginningBalance; }
            set { _beginningBalance = value; }
        }

        public decimal EndingBalance
        {
            get { return _endingBalance; }
            set { _endingBalance = value; }
        }
        
        public decimal Income
        {
            get { return _income; }
            set { _income = value; }
        }

        public decimal Expense
        {
            get { return _expense; }
            set { _expense = value; }
        }

        public decimal Assets
        {
            get { return _assets; }
            set { _assets = value; }
        }

        public decimal Liability
        {
            get { return _liability; }
            set { _liability = value; }
        }

        #endregion

        #region public constructors
        public StateExportSummaryLine()
        {
            Clear();
        }
        #endregion

        #region public methods
        public void Clear()
        {
            _accountPart       = "";
            _beginningBalance  = 0;
            _endingBalance     = 0;
            _income            = 0;
            _expense           = 0;
            _assets            = 0;
            _liability         = 0;
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("AccountPart"      , _accountPart      );
            map.PutValue("BeginningBalance" , _beginningBalance );
            map.PutValue("EndingBalance"    , _endingBalance    );
            map.PutValue("Income"           , _income           );
            map.PutValue("Expense"          , _expense          );
            map.PutValue("Assets"           , _assets           );
            map.PutValue("Liability"        , _liability        );

            return map;
        }

        /// <summary>
        /// Unlike StateExportSummaryData.MsgDecode, this does not call Clear first.
        /// StateExportSummaryData always decodes into a freshly constructed line.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            // Must be a map
            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            map.GetValue("AccountPart"      , ref _accountPart      );
            map.GetValue("BeginningBalance" , ref _beginningBalance );
            map.GetValue("EndingBalance"    , ref _endingBalance    );
            map.GetValue("Income"           , ref _income           );
            map.GetValue("Expense"          , ref _expense          );
            map.GetValue("Assets"           , ref _assets           );
            map.GetValue("Liability"        , ref _liability        );
        }

        /// <summary>
        /// An argument that is null or not a StateExportSummaryLine compares as equal, returning 0.
        /// </summary>
        public int CompareTo(object? obj)
        {
            StateExportSummaryLine? line = obj as StateExportSummaryLine;

            if (line != null)
            {
                // Uses the culture-sensitive string.CompareTo. For example, "0100" sorts before
                // "0200", and a null AccountPart on this line would throw.
                return _accountPart.CompareTo(line.AccountPart);
            }

            return 0;
        }
        #endregion
    }
}
