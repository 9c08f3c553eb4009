/*
 * Holds one pay family's settings and converts them to and from message maps. The settings are the
 * pay method, the payroll proration algorithm, the vacation base-date default, unit and rate
 * factors, day and year sizes, and the names of the salary table and linked plans. Two derived
 * properties turn the stored factors into a per-unit FTE and a rate factor, each with a fallback
 * when its divisor is zero. Enums cross the wire as text: Method as its enum name and
 * PayrollAlgorithm through a fixed name table. The static helpers parse both back by their leading
 * letters.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Family : IMsgEncodable
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime InactiveDate { get; set; }
        public DateTime Timestamp { get; set; }
        public string UserID { get; set; }
        public string UnitsDescription { get; set; }
        public FamilyMethod Method { get; set; }
        public PayrollAlgorithm PayrollAlgorithm { get; set; }
        public VacationBaseDateDefault VacationBaseDateDefault { get; set; }
        public decimal UnitsFactorNumerator { get; set; }
        public decimal UnitsFactorDenominator { get; set; }
        public decimal RateFactor1 { get; set; }
        public decimal RateFactor2 { get; set; }
        public decimal RateFactor3 { get; set; }
        public decimal RateFactor4 { get; set; }
        public decimal RateMultiplier { get; set; }
        public string SalaryTable { get; set; }
        public string ExtraPayPlan { get; set; }
        public string BenefitPlan { get; set; }
        public string RetirementPlan { get; set; }
        public string JobGroup { get; set; }
        public bool ComputeFte { get; set; }
        public decimal HoursPerDay { get; set; }
        public decimal DaysPerYear { get; set; }

        /// <summary>
        /// True for both the Lump and Hours methods, so hour-based families count as lump pay too.
        /// </summary>
        public bool IsLumpPay
        {
            get
            {
                return Method == FamilyMethod.Lump || Method == FamilyMethod.Hours;
            }
        }

        public decimal FtePerUnit
        {
            get
            {
                // A zero denominator gives 0 instead of a divide-by-zero exception. For example, 1
                // over 2 gives 0.5, and the cleared values 1 over 1 give 1.
                if (UnitsFactorDenominator != 0.0m)
                {
                    return UnitsFactorNumerator/UnitsFactorDenominator;
                }
    
                return 0.0m;
            }
        }

        public decimal RateFactor
        {
            get
            {
                // The four factors combine as (1 × 2) / (3 × 4); for example 3, 2, 2 and 1.5 give
                // 6 / 3 = 2. If either bottom factor is zero the result is 1, the same value the
                // cleared factors give.
                if (RateFactor3*RateFactor4 != 0.0m)
                {
                    return RateFactor1*RateFactor2/(RateFactor3*RateFactor4);
                }

                return 1.0m;
            }
        }

        public Family()
        {
            Clear();
        }

        public Family(MsgData data)
        {
            MsgDecode(data);
        }

        public override string ToString()
        {
            return Name;
        }
        
        public void Clear()
        {
            Name = "";
            Description = "";
            // InactiveDate resets to the max default date, while Timestamp resets to the plain
            // default date.
            InactiveDate = StandardValues.DefaultMaxDate;
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            UnitsDescription = "";
            Method = FamilyMethod.None;
            PayrollAlgorithm = PayrollAlgorithm.None;
            VacationBaseDateDefault = VacationBaseDateDefault.None;
            // All factors, the multiplier and the day and year sizes reset to 1, so FtePerUnit and
            // RateFactor both give 1 for a cleared family.
            UnitsFactorNumerator = 1.0m;
            UnitsFactorDenominator = 1.0m;
            RateFactor1 = 1.0m;
            RateFactor2 = 1.0m;
            RateFactor3 = 1.0m;
            RateFactor4 = 1.0m;
            RateMultiplier = 1.0m;
            HoursPerDay = 1.0m;
            DaysPerYear = 1.0m;
            SalaryTable = "";
            ExtraPayPlan = "";
            BenefitPlan = "";
            RetirementPlan = "";
            JobGroup = "";
            ComputeFte = false;
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("Name", Name);
            map.PutValue("Description", Description);
            map.PutValue("InactiveDate", InactiveDate);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            map.PutValue("UnitsDescription", UnitsDescription);
            // Method goes out as its enum name. TranslateMethod(string) reads each name back by
            // its first letter, and checks "Months" as a whole word to tell it from "Monthly".
            map.PutValue("Method", TranslateMethod(Method));
            map.PutValue("JobGroup", JobGroup);

            string algorithmString;

            // These names must keep the letters that ParseAlgorithmString looks for. "Monthly"
            // starts with m and "NoProration" with n. The two FTE names differ at the fourth
            // letter, "FTEP" against "FTED".
            switch (PayrollAlgorithm)
            {
                case PayrollAlgorithm.Monthly:
                    {
                        algorithmString = "Monthly";
                        break;
                    }
                case PayrollAlgorithm.NoProration:
                    {
                        algorithmString = "NoProration";
                        break;
                    }
                case PayrollAlgorithm.FteProrated:
                    {
                        algorithmString = "FTEProration";
                        break;
                    }
                case PayrollAlgorithm.FteDayProration:
                    {
                        algorithmString = "FTEDayProration";
                        break;
                    }
                // None and any unlisted value are written as an empty string, which decodes back
                // to None.
                default:
                    {
                        algorithmString = "";
                        break;
                    }
            }

            map.PutValue("PayrollAlgorithm", algorithmString);
            map.PutValue("VacationBaseDateDefault", VacationBaseDateDefault.ToString());
            map.PutValue("UnitsFactorNumerator", UnitsFactorNumerator);
            map.PutValue("UnitsFactorDenominator", UnitsFactorDenominator);
            map.PutValue("RateFactor1", RateFactor1);
            map.PutValue("RateFactor2", RateFactor2);
            map.PutValue("RateFactor3", RateFactor3);
            map.PutValue("RateFactor4", RateFactor4);
            // The key is "RateMult", not the property name, and MsgDecode reads the same key.
            map.PutValue("RateMult", RateMultiplier);
            map.PutValue("HoursPerDay", HoursPerDay);
            map.PutValue("DaysPerYear", DaysPerYear);
            map.PutValue("SalaryTable", SalaryTable);
            map.PutValue("ExtraPayPlan", ExtraPayPlan);
            map.PutValue("BenefitPlan", BenefitPlan);
            map.PutValue("RetirementPlan", RetirementPlan);
            map.PutValue("ComputeFTE", ComputeFte);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            // Clear runs first, so the factor and size fallbacks passed below are 1 and the
            // InactiveDate fallback is the max default date.
            Clear();

            var map = data as MsgDataMap;
            
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Name = map.GetValue("Name", Name);
            Description = map.GetValue("Description", Description);
            InactiveDate = map.GetValue("InactiveDate", InactiveDate);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
            JobGroup = map.GetValue("JobGroup", JobGroup);
            UnitsDescription = map.GetValue("UnitsDescription", UnitsDescription);
            // A missing "Method" key supplies "", which is shorter than two characters and so
            // gives None.
            Method = TranslateMethod(map.GetValue("Method", ""));

            var algorithmTemp = "";
            algorithmTemp = map.GetValue("PayrollAlgorithm", algorithmTemp);

            PayrollAlgorithm = ParseAlgorithmString(algorithmTemp);

            // Written with ToString and read back by GetEnumValue with None as the fallback, so
            // the enum member names are the wire values.
            VacationBaseDateDefault = map.GetEnumValue("VacationBaseDateDefault", VacationBaseDateDefault.None);
            UnitsFactorNumerator = map.GetValue("UnitsFactorNumerator", UnitsFactorNumerator);
            UnitsFactorDenominator = map.GetValue("UnitsFactorDenominator", UnitsFactorDenominator);
            RateFactor1 = map.GetValue("RateFactor1", RateFactor1);
            RateFactor2 = map.GetValue("RateFactor2", RateFactor2);
            RateFactor3 = map.GetValue("RateFactor3", RateFactor3);
            RateFactor4 = map.GetValue("RateFactor4", RateFactor4);
            RateMultiplier = map.GetValue("RateMult", RateMultiplier);
            HoursPerDay = map.GetValue("HoursPerDay", HoursPerDay);
            DaysPerYear = map.GetValue("DaysPerYear", DaysPerYear);
            SalaryTable = map.GetValue("SalaryTable", SalaryTable);
            ExtraPayPlan = map.GetValue("ExtraPayPlan", ExtraPayPlan);
            BenefitPlan = map.GetValue("BenefitPlan", BenefitPlan);
            RetirementPlan = map.GetValue("RetirementPlan", RetirementPlan);
            ComputeFte = map.GetValue("ComputeFTE", ComputeFte);
        }

        public static PayrollAlgorithm ParseAlgorithmString(string algorithm)
        {
            // An empty string gives None; after that the first letter decides, case-insensitively.
            // A null string would throw on Length.
            if (algorithm.Length == 0)
            {
                return PayrollAlgorithm.None;
            }
            
            switch (algorithm.ToLower()[0])
            {
                case 'm':
                {
                    return PayrollAlgorithm.Monthly;
	            }
                case 'n':
                {
                    return PayrollAlgorithm.NoProration;
                }
                case 'f':
                {
                    // Strings starting with f need four characters, so "FTE" gives None.
                    // "FTEDayProration" gives FteDayProration, while "FTEProration" or any other
                    // f-string of four or more characters gives FteProrated.
                    if (algorithm.Length < 4)
                    {
                        return PayrollAlgorithm.None; 
                    }
                    
                    return algorithm.ToLower().Substring(0, 4) == "fted" ? PayrollAlgorithm.FteDayProration : PayrollAlgorithm.FteProrated;
                }
                default:
                {
                    return PayrollAlgorithm.None;
                }
            }
        }

        public static FamilyMethod TranslateMethod(string methodString)
        {
            // A one-letter string gives None even when that letter would match below, so "A" is
            // None but "An" is Annual.
            if (methodString.Length < 2)
            {
                return FamilyMethod.None;
            }

            switch (methodString.ToLower()[0])
            {
                case 'a':
                    {
                        return FamilyMethod.Annual;
                    }

                case 'd':
                    {
                        return FamilyMethod.Days;
                    }

                case 'h':
                    {
                        return FamilyMethod.Hours;
                    }

                case 'l':
                    {
                        return FamilyMethod.Lump;
                    }

                case 'm':
                    {
                        // Only the whole word "months", ignoring case, gives Months. "Monthly",
                        // "Mo" and any other m-word give Monthly.
                        return methodString.EqualsNoCase("months") ? FamilyMethod.Months : FamilyMethod.Monthly;
                    }

                case 'u':
                    {
                        return FamilyMethod.UnitRates;
                    }
            }

            // Unlisted first letters give None, including the n of the enum name None.
            return FamilyMethod.None;
        }
        
        /// <summary>
        /// Returns the plain enum name, for example "UnitRates", which the string overload maps
        /// back through its leading u.
        /// </summary>
        public static string TranslateMethod(FamilyMethod method)
        {
            return method.ToString();
        }
    }
}
