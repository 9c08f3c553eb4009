/*
 * Describes a named account group with a type and an account selection, and converts between type
 * text and the AccountGroupType enum. ConvertStringToType matches only the first three letters of
 * a name, so it accepts both the spaced display text from ConvertTypeToString and the enum names.
 * MsgEncode writes Type as its enum name, and MsgDecode reads it back with Enum.TryParse, so the
 * spaced display strings are not what travels in a message.
 */
using System;

namespace Analytic.Schools
{
    public class AccountGroup : Analytic.Engine.IMsgEncodable
    {
        // Properties ---------------------------------------------
        //
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; } = "";


        /// <summary>
        /// Type
        /// </summary>
        public AccountGroupType Type { get; set; }
 
        /// <summary>
        /// Initialized inline because the constructor's Clear calls Accounts.Clear, which needs an
        /// existing instance; that call resets the selection to its own defaults (IncludeExpense
        /// true, the other flags false) rather than replacing the object.
        /// </summary>
        public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();

        // Methods --------------------------------------------------
        //

        /// <summary>
        /// Constructor
        /// </summary>
        public AccountGroup() 
        { 
            Clear();
        }


        /// <summary>
        /// ConvertStringToType
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        static public AccountGroupType ConvertStringToType(string typeName)
        {
            // Guards Substring(0, 3) below, which throws on strings shorter than three characters;
            // "Eq" therefore gives None.
            if (typeName.Length < 3)
                return AccountGroupType.None;

            // Case-insensitive prefix match: "Beginning Balance" and "beginningbalance" both lower
            // to "beg" and give BeginningBalance, while an unknown prefix such as "xyz" falls to
            // None.
            switch (typeName.ToLower().Substring(0, 3))
            {
                case "inc": return AccountGroupType.Income;
                case "exp": return AccountGroupType.Expense;
                case "tra": return AccountGroupType.Transfer;
                case "ass": return AccountGroupType.Asset;
                case "lia": return AccountGroupType.Liability;
                case "equ": return AccountGroupType.Equity;
                case "beg": return AccountGroupType.BeginningBalance;
                case "end": return AccountGroupType.EndingBalance;
                case "res": return AccountGroupType.ResourceGroup;
                case "pro": return AccountGroupType.ProgramGroup;
                case "una": return AccountGroupType.Unappropriated;
                default: return AccountGroupType.None;
            }
        }


        /// <summary>
        /// ConvertTypeToString
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        static public string ConvertTypeToString(AccountGroupType type)
        {
            // Only these four multi-word members get spaced text; every other member, None
            // included, uses its enum name, so Income gives "Income".
            switch (type)
            {
                case AccountGroupType.BeginningBalance: return "Beginning Balance";
                case AccountGroupType.EndingBalance: return "Ending Balance";
                case AccountGroupType.ResourceGroup: return "Resource Group";
                case AccountGroupType.ProgramGroup: return "Program Group";
                default: return type.ToString();
            }
        }


        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            Name = "";
            Type = AccountGroupType.None;
            Accounts.Clear();
        }


        /// <summary>
        /// MsgEncode
        /// </summary>
        /// <returns></returns>
        public Analytic.Engine.MsgData MsgEncode()
        {
            Engine.MsgDataMap map = new Engine.MsgDataMap();

            // Scalars
            map.PutValue("Name", Name);
            map.PutValue("Type", Type.ToString());

            // Accounts
            map.EncodeObject("Accounts", Accounts);

            return map;
        }


        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="Engine.MsgDataTypeException">Thrown if data is not MsgDataMap</exception>
        public void MsgDecode(Engine.MsgData data)
        {
            // There is no Clear here, so the current Name and Type are passed as fallbacks and the
            // existing Accounts instance is decoded in place.
            if (data as Engine.MsgDataMap is not Engine.MsgDataMap map)
                throw new Engine.MsgDataTypeException(GetType().Name);

            // Scalar values
            Name = map.GetValue("Name", Name);

            // If the stored text does not parse as a member, Type keeps its previous value instead
            // of becoming None.
            if (Enum.TryParse(map.GetValue("Type", Type.ToString()), out AccountGroupType type))
                Type = type;

            // Accounts
            map.DecodeObject("Accounts", Accounts);
        }
    }
}
