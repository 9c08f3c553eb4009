/*
 * Holds Wire, the helper the other test classes use to imitate a message trip, and tests domain
 * types that reorganise data while decoding. Wire.Send encodes an object, or takes an already
 * built MsgData, writes it to binary, reads it back and decodes it into a new instance. The
 * MsgData overload must be given a map because it casts to MsgDataMap. The tests cover positions
 * grouping budget records by date set, benefit plans with nested benefits, volunteers with contact
 * and certification data, and the rule that decoding a non-map throws.
 */
using System;
using Analytic.Engine;
using Xunit;

namespace Analytic.Schools.Tests
{
    internal static class Wire
    {
        // Encodes, sends through the binary form and decodes into a new object, as a message does.
        public static T Send<T>(T source) where T : IMsgEncodable, new() => Send<T>(source.MsgEncode());

        public static T Send<T>(MsgData data) where T : IMsgEncodable, new()
        {
            var decoded = new T();
            decoded.MsgDecode(MsgDataMap.CreateFromBinary(((MsgDataMap)data).ToBinary()));
            return decoded;
        }
    }

    public class DomainEncodingTests
    {
        [Fact]
        public void PositionGroupsBudgetRecordsIntoDateSetsAndOwnsItsGridRecords()
        {
            // Date sets are added newest first. Decoding returns them oldest first, sets each
            // EndDate to the day before the next set starts, and leaves the last one open-ended at
            // DefaultMaxDate.
            var position = new Position { ID = 12, Definition = "Teacher", State = PositionState.Requisition, Fte = 0.5m };
            position.BudgetDateSets.Add(new PositionBudgetDateSet { StartDate = new DateTime(2025, 7, 1), BudgetRecords = { new PositionBudgetRecord(), new PositionBudgetRecord() } });
            position.BudgetDateSets.Add(new PositionBudgetDateSet { StartDate = new DateTime(2024, 7, 1), BudgetRecords = { new PositionBudgetRecord() } });
            position.Assignments.Add(new PositionAssignmentRecord { PositionID = 12 });
            var map = (MsgDataMap)position.MsgEncode();
            // The grid array is written with a record that has no PositionID, yet after decoding
            // it carries 12, so the position stamps its own ID onto its grid records.
            map.PutItem("AssignmentGridDataArray", MsgDataArray.CreateFromObjects(new[] { new PositionAssignmentRecord() }));

            var decoded = Wire.Send<Position>(map);

            Assert.Equal(("Teacher", PositionState.Requisition, 0.5m), (decoded.Definition, decoded.State, decoded.Fte));
            Assert.Equal(12, Assert.Single(decoded.Assignments).PositionID);
            Assert.Equal(12, Assert.Single(decoded.AssignmentGridDataList).PositionID);
            Assert.Collection(decoded.BudgetDateSets,
                s => Assert.Equal((new DateTime(2024, 7, 1), new DateTime(2025, 6, 30), 1), (s.StartDate, s.EndDate, s.BudgetRecords.Count)),
                s => Assert.Equal((new DateTime(2025, 7, 1), StandardValues.DefaultMaxDate, 2), (s.StartDate, s.EndDate, s.BudgetRecords.Count)));
            // A lower-case state name maps to its state, and an empty string gives Active.
            Assert.Equal(PositionState.Empty, Position.ConvertStateString("empty"));
            Assert.Equal(PositionState.Active, Position.ConvertStateString(""));
        }

        [Fact]
        public void BenefitPlanDateItemsCarryTheirBenefitsInDateOrder()
        {
            var plan = new BenefitPlan { Name = "Classified" };
            var current = new BenefitPlan.DateItem { StartDate = new DateTime(2024, 7, 1), VacantHWBenefit = "Dental" };
            current.Benefits.Add(new BenefitPlan.BenefitItem { Mandatory = "Y", Benefit = new Benefit { Name = "Dental", InsurancePlan = "PPO" } });
            plan.DateItems.Add(current);
            // The older date item is added second; after decoding it comes first, and its EndDate
            // is the day before the later item starts.
            plan.DateItems.Add(new BenefitPlan.DateItem { StartDate = new DateTime(2023, 7, 1) });

            var decoded = Wire.Send(plan);

            Assert.Equal(new DateTime(2024, 6, 30), decoded.DateItems[0].EndDate);
            var item = decoded.GetDateItemExact(new DateTime(2024, 7, 1));
            Assert.Equal(("Dental", "Y", "Dental", "PPO"), (item.VacantHWBenefit, item.Benefits[0].Mandatory, item.Benefits[0].Benefit.Name, item.Benefits[0].Benefit.InsurancePlan));
            // Clone must produce an item whose encoding equals the original's.
            Assert.True(item.MsgEncode().Equals(item.Clone().MsgEncode()));
            // A default RateSet decodes with an empty Rates list.
            Assert.Empty(Wire.Send(new RateSet()).Rates);
        }

        [Fact]
        public void VolunteerKeepsPersonContactCertificationsAndState()
        {
            var volunteer = new Volunteer { VolunteerID = 5, LastName = "Lee", FirstName = "Kim", State = VolunteerState.Inactive, Department = "Library" };
            volunteer.Contact.LastName = "Parent";
            volunteer.PhoneNumber.Value = "(555) 123-4567";
            // The due date is the receive date plus MonthsDue months, so twelve months after
            // January 15 gives January 15 of the next year.
            volunteer.Certifications.Add(new Certification { Type = "TB", ReceiveDate = new DateTime(2024, 1, 15), MonthsDue = 12 });

            var decoded = Wire.Send(volunteer);

            Assert.True(volunteer.MsgEncode().Equals(decoded.MsgEncode()));
            Assert.Equal(("Lee", VolunteerState.Inactive, "Parent", "(555) 123-4567"), (decoded.LastName, decoded.State, decoded.Contact.LastName, decoded.PhoneNumber.Value));
            Assert.Equal(new DateTime(2025, 1, 15), Assert.Single(decoded.Certifications).DueDate);
            // An empty state string decodes to Active.
            Assert.Equal(VolunteerState.Active, Volunteer.DecodeState(""));
        }

        [Fact]
        public void DecodingSomethingOtherThanAMapThrows()
        {
            var array = new MsgDataArray();
            // Each type checks the kind of MsgData it is given and throws MsgDataTypeException for
            // an array.
            Assert.Throws<MsgDataTypeException>(() => new Position().MsgDecode(array));
            Assert.Throws<MsgDataTypeException>(() => new BenefitPlan().MsgDecode(array));
            Assert.Throws<MsgDataTypeException>(() => new Volunteer().MsgDecode(array));
            Assert.Throws<MsgDataTypeException>(() => new SalaryTable().MsgDecode(array));
        }
    }
}
