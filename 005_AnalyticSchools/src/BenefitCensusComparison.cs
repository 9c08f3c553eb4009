/*
 * Holds one result of a benefit census check. It sets a group of values flagged by
 * HasDatabaseEntry (the unprefixed properties) against a group flagged by HasFileEntry (the
 * File-prefixed properties). The date and tier mismatch flags and HasAnyMismatch are computed from
 * those values whenever they are read. IsMismatchPlan, by contrast, is assigned from outside and
 * travels through MsgEncode and MsgDecode like the other stored fields. Encoding and decoding use
 * one key per stored property, named the same as the property.
 */
using System;

using Analytic.Engine;

namespace Analytic.Schools
{
	public class BenefitCensusComparison : IMsgEncodable
	{
		public int ID { get; set; }

		public bool HasFileEntry { get; set; }

		public bool HasDatabaseEntry { get; set; }

		public bool IsFileTierMapped { get; set; }

		public string BenefitType { get; set; } = "";

		public string BenefitCode { get; set; } = "";

		/// <summary>
		/// Nullable, but both the initializer and Clear use -1 as the reset value rather than null.
		/// </summary>
		public int? EmpID { get; set; } = -1;

		public string Ssn { get; set; } = "";

		public string LastName { get; set; } = "";

		public string FirstName { get; set; } = "";

		public string Tier { get; set; } = "";

		public string InsurancePlan { get; set; } = "";

		public string InsurancePlanName { get; set; } = "";

		public DateTime StartDate { get; set; } = StandardValues.DefaultDate;

		public DateTime EndDate { get; set; } = StandardValues.DefaultMaxDate;

		public string FileSsn { get; set; } = "";

		public string FileLastName { get; set; } = "";

		public string FileFirstName { get; set; } = "";

		public string FileInsurancePlan { get; set; } = "";

		public string FileInsurancePlanName { get; set; } = "";

		public string FileTier { get; set; } = "";

		/// <summary>
		/// Kept apart from FileTier; IsMismatchTier compares only FileTier.
		/// </summary>
		public string FileUnmappedTier { get; set; } = "";

		public DateTime FileStartDate { get; set; } = StandardValues.DefaultDate;

		public DateTime FileEndDate { get; set; } = StandardValues.DefaultMaxDate;

		public string Message { get; set; } = "";

		/// <summary>
		/// The property initializers give the same values that Clear sets, so a new instance starts
		/// in the cleared state.
		/// </summary>
		public BenefitCensusComparison()
		{
		}

		/// <summary>
		/// True when either side is missing or when any of the three mismatch flags is set. For
		/// example, a file entry with no database entry gives false for the date and tier checks,
		/// but true here through !HasDatabaseEntry.
		/// </summary>
		public bool HasAnyMismatch
		{
			get { return this.IsMismatchDate || this.IsMismatchPlan || this.IsMismatchTier || !this.HasFileEntry || !this.HasDatabaseEntry; }
		}

		public bool IsMismatchDate
		{
			// Compares only EndDate against FileEndDate, so differing start dates do not count.
			// False whenever one side is missing.
			get { return this.HasFileEntry && this.HasDatabaseEntry && this.EndDate != this.FileEndDate; }
		}

		/// <summary>
		/// Not derived like the date and tier flags: it keeps whatever value is assigned or
		/// decoded, and Clear resets it to false.
		/// </summary>
		public bool IsMismatchPlan { get; set; }

		public bool IsMismatchTier
		{
			// Uses ordinal, case-sensitive string equality, so tiers that differ only in case
			// count as a mismatch. False whenever one side is missing.
			get { return this.HasFileEntry && this.HasDatabaseEntry && this.FileTier != this.Tier; }
		}

		public void Clear()
		{
			this.ID = 0;
			this.HasFileEntry = false;
			this.HasDatabaseEntry = false;
			this.BenefitType = "";
			this.BenefitCode = "";
			this.EmpID = -1;
			this.Ssn = "";
			this.LastName = "";
			this.FirstName = "";
			this.InsurancePlan = "";
			this.InsurancePlanName = "";
			this.Tier = "";
			this.StartDate = StandardValues.DefaultDate;
			this.EndDate = StandardValues.DefaultMaxDate;

			this.IsFileTierMapped = false;
			this.FileSsn = "";
			this.FileLastName = "";
			this.FileFirstName = "";
			this.FileInsurancePlan = "";
			this.FileInsurancePlanName = "";
			this.FileTier = "";
			this.FileUnmappedTier = "";
			this.FileStartDate = StandardValues.DefaultDate;
			this.FileEndDate = StandardValues.DefaultMaxDate;

			this.IsMismatchPlan = false;

			this.Message = "";
		}

		public void MsgDecode(MsgData data)
		{
			// Resetting first means any key absent from the map leaves the Clear value, not the
			// earlier one.
			this.Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(this.GetType().Name);

			this.ID = map.GetValue("ID", this.ID);
			this.EmpID = map.GetValue("EmpID", this.EmpID);
			this.HasFileEntry = map.GetValue("HasFileEntry", this.HasFileEntry);
			this.HasDatabaseEntry = map.GetValue("HasDatabaseEntry", this.HasDatabaseEntry);
			this.BenefitType = map.GetValue("BenefitType", this.BenefitType);
			this.BenefitCode = map.GetValue("BenefitCode", this.BenefitCode);
			this.Ssn = map.GetValue("Ssn", this.Ssn);
			this.LastName = map.GetValue("LastName", this.LastName);
			this.FirstName = map.GetValue("FirstName", this.FirstName);
			this.InsurancePlan = map.GetValue("InsurancePlan", this.InsurancePlan);
			this.InsurancePlanName = map.GetValue("InsurancePlanName", this.InsurancePlanName);
			this.Tier = map.GetValue("Tier", this.Tier);
			this.StartDate = map.GetValue("StartDate", this.StartDate);
			this.EndDate = map.GetValue("EndDate", this.EndDate);
			this.FileSsn = map.GetValue("FileSsn", this.FileSsn);
			this.FileLastName = map.GetValue("FileLastName", this.FileLastName);
			this.FileFirstName = map.GetValue("FileFirstName", this.FileFirstName);
			this.FileInsurancePlan = map.GetValue("FileInsurancePlan", this.FileInsurancePlan);
			this.FileInsurancePlanName = map.GetValue("FileInsurancePlanName", this.FileInsurancePlanName);
			this.FileTier = map.GetValue("FileTier", this.FileTier);
			this.FileUnmappedTier = map.GetValue("FileUnmappedTier", this.FileUnmappedTier);
			this.FileStartDate = map.GetValue("FileStartDate", this.FileStartDate);
			this.FileEndDate = map.GetValue("FileEndDate", this.FileEndDate);
			this.IsFileTierMapped = map.GetValue("IsFileTierMapped", this.IsFileTierMapped);
			this.IsMismatchPlan = map.GetValue("IsMismatchPlan", this.IsMismatchPlan);
			this.Message = map.GetValue("Message", this.Message);
		}

		/// <summary>
		/// The computed flags IsMismatchDate, IsMismatchTier and HasAnyMismatch are not written;
		/// they follow again from the stored fields after decoding.
		/// </summary>
		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();
			map.PutValue("ID", this.ID);
			map.PutValue("EmpID", this.EmpID);
			map.PutValue("HasFileEntry", this.HasFileEntry);
			map.PutValue("HasDatabaseEntry", this.HasDatabaseEntry);
			map.PutValue("BenefitType", this.BenefitType);
			map.PutValue("BenefitCode", this.BenefitCode);
			map.PutValue("Ssn", this.Ssn);
			map.PutValue("LastName", this.LastName);
			map.PutValue("FirstName", this.FirstName);
			map.PutValue("InsurancePlan", this.InsurancePlan);
			map.PutValue("InsurancePlanName", this.InsurancePlanName);
			map.PutValue("Tier", this.Tier);
			map.PutValue("StartDate", this.StartDate);
			map.PutValue("EndDate", this.EndDate);
			map.PutValue("FileSsn", this.FileSsn);
			map.PutValue("FileLastName", this.FileLastName);
			map.PutValue("FileFirstName", this.FileFirstName);
			map.PutValue("FileInsurancePlan", this.FileInsurancePlan);
			map.PutValue("FileInsurancePlanName", this.FileInsurancePlanName);
			map.PutValue("FileTier", this.FileTier);
			map.PutValue("FileUnmappedTier", this.FileUnmappedTier);
			map.PutValue("FileStartDate", this.FileStartDate);
			map.PutValue("FileEndDate", this.FileEndDate);
			map.PutValue("IsFileTierMapped", this.IsFileTierMapped);
			map.PutValue("IsMismatchPlan", this.IsMismatchPlan);
			map.PutValue("Message", this.Message);
			return map;
		}
	}
}
