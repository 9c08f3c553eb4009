/*
 * Turns a district's employee coverage data into form payloads for two IRS filings, and encodes
 * employee and covered-person records to and from MsgDataMap. Base1095Data holds the source
 * employees plus the district and provider entities. Create1094cData turns every employee into a
 * 1095-C item. Create1094bData drops employees that lack a valid SSN or birthdate or a full
 * address, and in correction mode also those without an entry in the correction map. Both builders
 * keep only covered persons who have at least one covered month and a valid SSN or birthdate. The
 * built items share the source's lists and objects by reference rather than copying them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Define base transmittal data for IRS forms 1094C, 1095C, 1094B, and 1095B.
    /// </summary>
    public class Base1095Data
    {
        /// <summary>
        /// Source records for both builders; each employee yields at most one output item.
        /// </summary>
        public List<Irs1095Employee> Employees { get; set; } = new List<Irs1095Employee>();
        /// <summary>
        /// Used as the employer or filer and as the sponsoring entity; a builder treats it as
        /// absent for an item when its BusinessName is empty.
        /// </summary>
        public IrsEntityInfo District { get; set; } = new IrsEntityInfo();
        /// <summary>
        /// Becomes the 1095-B issuer only when its BusinessName is non-empty; otherwise each item's
        /// Issuer is null.
        /// </summary>
        public IrsEntityInfo Provider { get; set; } = new IrsEntityInfo();
        public Irs1094cFields Irs1094cFields { get; set; } = new Irs1094cFields();

        public static string AnalyticSoftwareDevTCC = "SOFTWARE_DEV_TCC_PLACEHOLDER";
        public static string AnalyticTransmitterTCC = "TRANSMITTER_TCC_PLACEHOLDER";

        /// <summary>
        /// Builds one 1095-C item per employee with no eligibility filtering, unlike
        /// Create1094bData. EmployerInfo is always the District object itself, even when its
        /// BusinessName is empty.
        /// </summary>
        public Irs1094cData Create1094cData()
        {
            Irs1094cData data = new Irs1094cData();
            data.EmployerInfo = District;

            foreach (var sourceEmployee in Employees)
            {
                Irs1095cData cdata = new Irs1095cData();
                // The item is added before it is filled; the list holds a reference, so the
                // assignments below still show up through it.
                data.Employee1095cItems.Add(cdata);
                cdata.Employee = new IrsEntityInfo()
                {
                    FirstName = sourceEmployee.FirstName,
                    MiddleName = sourceEmployee.MiddleName,
                    LastName = sourceEmployee.LastName,
                    Suffix = sourceEmployee.Suffix,
                    TIN = sourceEmployee.Ssn,
                    Birthdate = sourceEmployee.Birthdate,
                    Address1 = sourceEmployee.Address,
                    City = sourceEmployee.City,
                    State = sourceEmployee.State,
                    Zip = sourceEmployee.Zip,
                };
                // An empty BusinessName means no employer entity, so the item gets null rather
                // than a blank district.
                if (District != null && District.BusinessName.Length > 0)
                {
                    cdata.Employer = District;
                }
                else
                {
                    cdata.Employer = null;
                }
                // PlanStartMonth is the 1-based first covered month, or 0. MonthCoverage and
                // Benefits are assigned by reference, so changes to the item's lists also change
                // the source employee.
                cdata.PlanStartMonth = sourceEmployee.PlanStartMonth;
                cdata.MonthCoverage = sourceEmployee.MonthCoverage;
                // True when any month entry is covered; false for an empty month list.
                cdata.EmployerProvidedCoverage = sourceEmployee.MonthCoverage.Any(x => x.IsCovered);

                foreach (Irs1095Individual covered in sourceEmployee.CoveredPersons)
                {
                    // A covered person is reported only with at least one covered month and a
                    // usable identity: a valid SSN or, failing that, a valid birthdate. Example:
                    // SSN "000-00-0000" with a birthdate inside the valid year range still
                    // qualifies.
                    if (covered.CoveredMonths.Any(x => x) &&
                        (IsValidSSN(covered.Ssn) || IsValidBirthdate(covered.Birthdate)))
                    {
                        cdata.CoveredIndividuals.Add(covered);
                    }
                }
                cdata.Benefits = sourceEmployee.Benefits;
            }

            return data;
        }

        public Irs1094bData Create1094bData()
        {
            // Non-correction overload: with no map, no employee is skipped for lacking a record
            // ID, and CorrectedUniqueRecordId stays empty.
            return Create1094bData(false, null);
        }

        /// <summary>
        /// Filters each employee in a fixed order (identity, address, correction membership) before
        /// creating an item, so a skipped employee leaves no partial item behind. With isCorrection
        /// true and a map given, only employees whose PersonID is a key are emitted, each tagged
        /// with the mapped record ID. With a null map, every otherwise valid employee is emitted
        /// untagged.
        /// </summary>
        public Irs1094bData Create1094bData(bool isCorrection, Dictionary<int, string> correctionEmpToRecIDMap)
        {
            Irs1094bData data = new Irs1094bData() { IsCorrection = isCorrection, Filer = District };

            foreach (var sourceEmployee in Employees)
            {
                if (!IsValidSSN(sourceEmployee.Ssn) && !IsValidBirthdate(sourceEmployee.Birthdate))
                    continue;
                if (!IsValidAddress(sourceEmployee))
                    continue;
                if (isCorrection && correctionEmpToRecIDMap != null && !correctionEmpToRecIDMap.ContainsKey(sourceEmployee.PersonID))
                    continue;
                Irs1095bData bdata = new Irs1095bData();
                data.Employee1095bItems.Add(bdata);
                if (isCorrection && correctionEmpToRecIDMap != null)
                {
                    // The indexer cannot miss here because the ContainsKey check above already
                    // skipped unmapped employees.
                    bdata.CorrectedUniqueRecordId = correctionEmpToRecIDMap[sourceEmployee.PersonID];
                }
                // Unlike the 1095-C copy, ID carries the PersonID, which the correction map is
                // also keyed by.
                bdata.Employee = new IrsEntityInfo()
                {
                    ID = sourceEmployee.PersonID,
                    FirstName = sourceEmployee.FirstName,
                    MiddleName = sourceEmployee.MiddleName,
                    LastName = sourceEmployee.LastName,
                    Suffix = sourceEmployee.Suffix,
                    TIN = sourceEmployee.Ssn,
                    Birthdate = sourceEmployee.Birthdate,
                    Address1 = sourceEmployee.Address,
                    City = sourceEmployee.City,
                    State = sourceEmployee.State,
                    Zip = sourceEmployee.Zip,
                };

                // Record any original policy path string.
                bdata.PolicyOrigin = sourceEmployee.ExtraData;

                // Same empty-name rule as the 1095-C employer: a district without a BusinessName
                // yields null.
                if (District != null && District.BusinessName.Length > 0)
                {
                    bdata.EmployeeSponsoredCoverage = District;
                }
                else
                {
                    bdata.EmployeeSponsoredCoverage = null;
                }
                // An issuer without a BusinessName is emitted as null instead of a blank entity.
                if (Provider != null && Provider.BusinessName.Length > 0)
                {
                    bdata.Issuer = Provider;
                }
                else
                {
                    bdata.Issuer = null;
                }

                foreach (Irs1095Individual covered in sourceEmployee.CoveredPersons)
                {
                    if (covered.CoveredMonths.Any(x => x) &&
                        (IsValidSSN(covered.Ssn) || IsValidBirthdate(covered.Birthdate)))
                    {
                        bdata.CoveredIndividuals.Add(covered);
                    }
                }
                bdata.Benefits = sourceEmployee.Benefits;
            }

            return data;
        }

        /// <summary>
        /// Strips dashes, then requires exactly 9 characters and rejects the all-zero and all-nine
        /// patterns. Example: "123-45-6789" becomes "123456789" (length 9) and passes; "12345678"
        /// fails on length; null fails at once.
        /// </summary>
        public static bool IsValidSSN(string ssn)
        {
            if (ssn == null)
                return false;
            ssn = ssn.Replace("-", "");
            if (ssn.Length != 9 || ssn == "000000000" || ssn == "999999999")
                return false;
            return true;
        }

        /// <summary>
        /// Compares years only, and both bounds are exclusive: a date whose year equals
        /// StandardValues.MinDate.Year or StandardValues.MinimumMaxDate.Year fails.
        /// </summary>
        public static bool IsValidBirthdate(DateTime date)
        {
            if (date.Year <= StandardValues.MinDate.Year || date.Year >= StandardValues.MinimumMaxDate.Year)
                return false;
            return true;
        }

        /// <summary>
        /// Requires Address, City, State and Zip all non-empty; the employee has no second address
        /// line to check.
        /// </summary>
        public static bool IsValidAddress(Irs1095Employee emp)
        {
            if (emp.Address.Length == 0 || emp.City.Length == 0 || emp.State.Length == 0 || emp.Zip.Length == 0)
                return false;
            return true;
        }

    }

    /// <summary>
    /// Define employee with monthly coverage for the year.
    /// </summary>
    public class Irs1095Employee : Person, IMsgEncodable
    {
        public string Address { get; set; } = "";
        public string City { get; set; } = "";
        public string State { get; set; } = "";
        public string Zip { get; set; } = "";
        public string ExtraData { get; set; } = "";

        public List<Irs1095Individual> CoveredPersons { get; set; } = new List<Irs1095Individual>();
        public List<EmployeeBenefit> Benefits { get; set; } = new List<EmployeeBenefit>();
        public List<MonthCoverageData> MonthCoverage { get; set; } = new List<MonthCoverageData>();

        /// <summary>
        /// False for an empty MonthCoverage list.
        /// </summary>
        public bool HasAnyCoverage {
            get
            {
                foreach (MonthCoverageData item in MonthCoverage)
                {
                    if (item.IsCovered)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 1-based position of the first covered month entry, or 0 when none is covered. Example:
        /// entries [not covered, not covered, covered, ...] give 3. It counts list positions, so
        /// the list must start at the first month.
        /// </summary>
        public int PlanStartMonth
        {
            get
            {
                int m = 1;
                foreach (MonthCoverageData item in MonthCoverage)
                {
                    if (item.IsCovered)
                        return m;
                    m += 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Field initializers run before this body, so the collections already exist when Clear
        /// empties them.
        /// </summary>
        public Irs1095Employee() => Clear();

        /// <summary>
        /// Empties the existing lists in place, so lists shared with already built form items are
        /// emptied too.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            Address = "";
            City = "";
            State = "";
            Zip = "";
            ExtraData = "";
            CoveredPersons.Clear();
            Benefits.Clear();
            MonthCoverage.Clear();
        }

        /// <summary>
        /// PersonID is written under "EmpID" next to the nested base map, and each collection is
        /// nested as an array of child maps.
        /// </summary>
        public override MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutItem("Base", base.MsgEncode());

            map.PutValue("EmpID", PersonID);
            map.PutValue("Address", Address);
            map.PutValue("City", City);
            map.PutValue("State", State);
            map.PutValue("Zip", Zip);
            map.PutValue("ExtraData", ExtraData);

            map.PutItem("CoveredIndividualArray", MsgDataArray.CreateFromObjects(CoveredPersons));
            map.PutItem("BenefitArray", MsgDataArray.CreateFromObjects(Benefits));
            map.PutItem("MonthArray", MsgDataArray.CreateFromObjects(MonthCoverage));
            return map;
        }

        /// <summary>
        /// Does not call Clear first: for a scalar key missing from the map, the field's current
        /// value is passed as the fallback. The three lists are always emptied and rebuilt from
        /// whichever arrays are present.
        /// </summary>
        public override void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(this.GetType().Name);
            if (map.ContainsKey("Base"))
            {
                base.MsgDecode(map.GetItem("Base"));
            }

            // Read after the base decode, so "EmpID" takes precedence over any PersonID the base
            // decode set.
            PersonID = map.GetValue("EmpID", PersonID);
            Address = map.GetValue("Address", Address);
            City = map.GetValue("City", City);
            State = map.GetValue("State", State);
            Zip = map.GetValue("Zip", Zip);
            ExtraData = map.GetValue("ExtraData", ExtraData);

            CoveredPersons.Clear();
            Benefits.Clear();
            MonthCoverage.Clear();
            MsgDataArray individualArray = map.GetArray("CoveredIndividualArray");
            if (individualArray != null)
            {
                foreach (MsgData childData in individualArray)
                {
                    Irs1095Individual coverageData = new Irs1095Individual();
                    coverageData.MsgDecode(childData);
                    CoveredPersons.Add(coverageData);
                }
            }

            MsgDataArray benefitArray = map.GetArray("BenefitArray");
            if (benefitArray != null)
            {
                foreach (MsgData childData in benefitArray)
                {
                    EmployeeBenefit benefit = new EmployeeBenefit();
                    benefit.MsgDecode(childData);
                    Benefits.Add(benefit);
                }
            }

            MsgDataArray monthArray = map.GetArray("MonthArray");
            if (monthArray != null)
            {
                foreach (MsgData childData in monthArray)
                {
                    MonthCoverageData monthCoverageData = new MonthCoverageData();
                    monthCoverageData.MsgDecode(childData);
                    MonthCoverage.Add(monthCoverageData);
                }
            }
        }
    }

    public class Irs1095Individual : Person
    {
        public string Relationship = "";
        /// <summary>
        /// Index 0 is the first month; the array is always 12 long, and Clear resets it in place
        /// rather than replacing it.
        /// </summary>
        public bool[] CoveredMonths = new bool[12];

        /// <summary>
        /// True only when all 12 entries are true.
        /// </summary>
        public bool AllMonthsCovered
        {
            get { return CoveredMonths.All(x => x); }
        }

        public bool AnyMonthsCovered
        {
            get { return CoveredMonths.Any(x => x); }
        }

        public override void Clear()
        {
            base.Clear();
            Relationship = "";
            for (int m = 0; m < 12; ++m)
            {
                CoveredMonths[m] = false;
            }
        }

        /// <summary>
        /// Writes exactly 12 month maps in array order; only IsCovered carries information, and the
        /// other month fields go out with MonthCoverageData's initial values.
        /// </summary>
        public override MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutItem("Base", base.MsgEncode());
            map.PutValue("Relationship", Relationship);
            MsgDataArray monthArray = new MsgDataArray();
            for (int m = 0; m < 12; ++m)
            {
                MonthCoverageData monthData = new MonthCoverageData { IsCovered = CoveredMonths[m] };
                monthArray.AddItem(monthData.MsgEncode());
            }
            map.PutItem("MonthArray", monthArray);
            return map;
        }

        public override void MsgDecode(MsgData data)
        {
            // Clearing first leaves every month false, so the loop only has to set covered months;
            // an array shorter than 12 leaves the remaining months uncovered.
            Clear();
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(this.GetType().Name);
            if (map.ContainsKey("Base"))
            {
                base.MsgDecode(map.GetItem("Base"));
            }

            Relationship = map.GetValue("Relationship", Relationship);

            MsgDataArray arr = map.GetArray("MonthArray");
            if (arr != null)
            {
                // An entry's position in the array, not any field, decides which month it belongs
                // to.
                int m = 0;
                foreach (MsgData childData in arr)
                {
                    MonthCoverageData monthData = new MonthCoverageData();
                    monthData.MsgDecode(childData);
                    if (monthData.IsCovered)
                    {
                        CoveredMonths[m] = true;
                    }
                    m += 1;
                }
            }
        }
    }

}
