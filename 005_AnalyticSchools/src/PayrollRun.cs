/*
 * Describes one payroll run for a pay period: its workflow state, who generated it and when, and
 * its pay items and paychecks. It converts to and from a MsgDataMap. The two ConvertState
 * overloads map between PayrollState values and display text, and text produced by the first
 * overload parses back to the same value through the second.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class PayrollRun : IMsgEncodable
    {
        public int ID { get; set; }
        public string Type { get; set; } = "";
        public int PayPeriodID { get; set; }
        public PayrollState State { get; set; }
        public DateTime? GenerationTimestamp { get; set; }
        public string GenerationUserID { get; set; } = "";
        public List<PayItem> PayItems { get; set; } = new List<PayItem>();
        public List<Paycheck> Paychecks { get; set; } = new List<Paycheck>();

        public PayrollRun()
        {
        }

        /// <summary>
        /// Builds an instance straight from message data; a non-map argument leaves every property
        /// at its initializer value.
        /// </summary>
        public PayrollRun(MsgData data)
        {
            MsgDecode(data);
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("ID", ID);
            map.PutValue("Type", Type);
            map.PutValue("PayPeriodID", PayPeriodID);
            // State travels as the enum member name and is read back with GetEnumValue, defaulting
            // to NotGenerated.
            map.PutValue("State", State.ToString());
            map.PutValue("GenerationUserID", GenerationUserID);
            map.PutValue("GenerationTimestamp", GenerationTimestamp);
            map.PutItem("PayItemArray", MsgDataArray.CreateFromObjects(PayItems));
            map.PutItem("PaycheckArray", MsgDataArray.CreateFromObjects(Paychecks));
            return map;
        }

        public void MsgDecode(MsgData data)
        {
            // Unlike the other types here, a non-map input returns silently instead of throwing
            // MsgDataTypeException.
            if (!(data is MsgDataMap contents))
                return;

            ID = contents.GetValue("ID", ID);
            Type = contents.GetValue("Type", Type);
            PayPeriodID = contents.GetValue("PayPeriodID", PayPeriodID);
            State = contents.GetEnumValue("State", PayrollState.NotGenerated);
            GenerationUserID = contents.GetValue("GenerationUserID", GenerationUserID);
            GenerationTimestamp = contents.GetValue("GenerationTimestamp", GenerationTimestamp);
            // A missing array yields an empty list, so PayItems and Paychecks are not null after
            // decoding.
            PayItems = contents.GetArray("PayItemArray")?.DecodeToList<PayItem>() ?? new List<PayItem>();
            Paychecks = contents.GetArray("PaycheckArray")?.DecodeToList<Paycheck>() ?? new List<Paycheck>();
        }

        /// <summary>
        /// Gives spaced display text for four states; any other state falls back to its enum name.
        /// </summary>
        public static string ConvertState(PayrollState state)
        {
            string result;
            switch (state)
            {
                case PayrollState.ValidatingPayItems:
                    result = "Validating Pay Items";
                    break;
                case PayrollState.ValidatingPaychecks:
                    result = "Validating Paychecks";
                    break;
                case PayrollState.NotGenerated:
                    result = "Not Generated";
                    break;
                case PayrollState.PaycheckPaid:
                    result = "Paychecks Paid";
                    break;
                default:
                    result = state.ToString();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Spaces are removed and case is ignored before matching, and both singular and plural
        /// forms are accepted, so "Paychecks Paid" becomes paycheckspaid and maps to PaycheckPaid.
        /// Any other text goes to Enum.Parse unchanged, which is case-sensitive and throws
        /// ArgumentException for unknown names. A null string throws NullReferenceException.
        /// </summary>
        public static PayrollState ConvertState(string s)
        {
            PayrollState result;
            switch (s.Replace(" ", "").ToLower())
            {
                case "validatingpayitems":
                    result = PayrollState.ValidatingPayItems;
                    break;
                case "validatingpaycheck":
                case "validatingpaychecks":
                    result = PayrollState.ValidatingPaychecks;
                    break;
                case "notgenerated":
                    result = PayrollState.NotGenerated;
                    break;
                case "paycheckpaid":
                case "paycheckspaid":
                    result = PayrollState.PaycheckPaid;
                    break;
                default:
                    result = (PayrollState)Enum.Parse(typeof(PayrollState), s);
                    break;
            }
            return result;
        }
    }
}
