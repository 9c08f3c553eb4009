/*
 * Holds staffing counts and FTE totals for one job group as plain settable properties. The totals,
 * the allocation difference and the next-year figures are computed from those properties each time
 * they are read and are never stored. The constructor and MsgDecode both call Clear first, so
 * every stored value starts at zero before it is set or decoded. MsgEncode and MsgDecode move the
 * stored properties through a MsgDataMap, keyed by each property's own name.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
  /// <summary>
  /// This is a class that only holds statitiscs.
  /// </summary>
  public class JobGroupStatistics : Analytic.Engine.IMsgEncodable
  {
    /// <summary>
    /// constructor
    /// </summary>
    public JobGroupStatistics()
    {
      // Starting from Clear gives a new instance all-zero counts and FTEs; the derived properties
      // need no setup because they read these values.
      Clear();
    }

    /// <summary>
    /// clear all values to zero
    /// </summary>
    public void Clear()
    {
      // Any new stored property must be reset here and also added to MsgDecode and MsgEncode,
      // because MsgDecode relies on this reset for every key it reads.
      TotalPositions = 0;
      PositionsEnding = 0;
      NoAssignmentCount = 0;
      NumberVacantEndYear = 0;
      NumberVacantFullYear = 0;
      NumberToBeDeleted = 0;
      NumberEmptyAtEndYear = 0;

      EmployeeFte = decimal.Zero;
      VacantFte = decimal.Zero;
      AllocationFte = decimal.Zero;

      CurrentYearPositionCount = 0;
      CurrentYearPositionFte = decimal.Zero;
      CurrentYearAssignedFte = decimal.Zero;

      DeletedPositionCount = 0;
      DeletedPositionFte = decimal.Zero;
      DeletedAssignedFte = decimal.Zero;
    }

    /// <summary>
    /// Count of the TOTAL number of positions (vacant or filled) at this rate of pay. 
    /// </summary>
    public int TotalPositions { get; set; }

    /// <summary>
    /// Count of the number of positions ending in this fiscal year.
    /// </summary>
    public int PositionsEnding { get; set; }

    /// <summary>
    /// The following employees have no account costing
    /// </summary>
    public int NoAssignmentCount { get; set; }

    /// <summary>
    /// Number of vacant positions at the end of current year.
    /// </summary>
    public int NumberVacantEndYear { get; set; }

    /// <summary>
    /// Positions vacant the whole year (basically a subset of NumberVacantEndYear
    /// </summary>
    public int NumberVacantFullYear { get; set; }

    /// <summary>
    /// Positions having no substantive person assigned at the end of the year.
    /// Note this includes Vacants with Acting.
    /// </summary>
    public int NumberEmptyAtEndYear { get; set; }

    /// <summary>
    /// Positions having a substantive person assigned at the end of the year
    /// that are scheduled to be deleted during the following budget year.
    /// </summary>
    public int NumberToBeDeleted { get; set; }

    /// <summary>
    /// Actualy positions coded to school, with FTE less than one (eg .5)
    /// </summary>
    public decimal EmployeeFte { get; set; }

    /// <summary>
    /// The FTE of vacant positions at the end of the year.
    /// </summary>
    public decimal VacantFte { get; set; }

    /// <summary>
    /// This is the sum of filled and vacant FTE, for example 2.5 employee plus 0.5 vacant gives
    /// 3.0.
    /// </summary>
    public decimal TotalFte
    {
      get { return EmployeeFte + VacantFte; }
    }

    /// <summary>
    /// Number of Centers dept recorded allocation
    /// </summary>
    public decimal AllocationFte { get; set; }

    /// <summary>
    /// A positive result means the allocation exceeds filled plus vacant FTE. For example, an
    /// allocation of 4.0 against a TotalFte of 3.0 gives 1.0, and a negative result means staffing
    /// is above the allocation.
    /// </summary>
    public decimal AllocationMinusFte
    {
      get { return AllocationFte - TotalFte; }
    }

    public int CurrentYearPositionCount { get; set; }

    public decimal CurrentYearPositionFte { get; set; }

    /// <summary>
    /// Determined by Assignments, if any
    /// </summary>
    public decimal CurrentYearAssignedFte { get; set; }

    public int DeletedPositionCount { get; set; }

    public decimal DeletedPositionFte { get; set; }

    /// <summary>
    /// Determined by Assignments, if any
    /// </summary>
    public decimal DeletedAssignedFte { get; set; }

    /// <summary>
    /// Next-year values subtract the deleted figures from the current-year ones, for example 10
    /// positions minus 2 deleted gives 8. Nothing here keeps the result from going negative when
    /// the deleted figures are larger.
    /// </summary>
    public int NextYearPositionCount { get { return CurrentYearPositionCount - DeletedPositionCount; } }

    public decimal NextYearPositionFte { get { return CurrentYearPositionFte - DeletedPositionFte; } }

    public decimal NextYearAssignedFte { get { return CurrentYearAssignedFte - DeletedAssignedFte; } }


    public void MsgDecode(MsgData data)
    {
      // Clearing first means each GetValue call below gets zero as its second argument, not a
      // value left over from an earlier use of this instance.
      Clear();

      // Only a MsgDataMap is accepted. A different MsgData type, or null, makes the cast yield
      // null, and the exception then carries the runtime type name, so a subclass reports its own
      // name.
      MsgDataMap map = data as MsgDataMap;
      if (map == null)
        throw new MsgDataTypeException(this.GetType().Name);

      // These keys must match the names MsgEncode writes exactly, or values will not round-trip.
      TotalPositions = map.GetValue("TotalPositions", TotalPositions);
      PositionsEnding = map.GetValue("PositionsEnding", PositionsEnding);
      NoAssignmentCount = map.GetValue("NoAssignmentCount", NoAssignmentCount);
      NumberVacantEndYear = map.GetValue("NumberVacantEndYear", NumberVacantEndYear);
      NumberVacantFullYear = map.GetValue("NumberVacantFullYear", NumberVacantFullYear);
      NumberEmptyAtEndYear = map.GetValue("NumberEmptyAtEndYear", NumberEmptyAtEndYear);
      NumberToBeDeleted = map.GetValue("NumberToBeDeleted", NumberToBeDeleted);

      EmployeeFte = map.GetValue("EmployeeFte", EmployeeFte);
      VacantFte = map.GetValue("VacantFte", VacantFte);
      AllocationFte = map.GetValue("AllocationFte", AllocationFte);

      CurrentYearPositionCount = map.GetValue("CurrentYearPositionCount", CurrentYearPositionCount);
      CurrentYearPositionFte = map.GetValue("CurrentYearPositionFte", CurrentYearPositionFte);
      CurrentYearAssignedFte = map.GetValue("CurrentYearAssignedFte", CurrentYearAssignedFte);

      DeletedPositionCount = map.GetValue("DeletedPositionCount", DeletedPositionCount);
      DeletedPositionFte = map.GetValue("DeletedPositionFte", DeletedPositionFte);
      DeletedAssignedFte = map.GetValue("DeletedAssignedFte", DeletedAssignedFte);

    }

    /// <summary>
    /// A new map is built on every call, and only stored properties are written. TotalFte,
    /// AllocationMinusFte and the next-year values are recomputed after decoding.
    /// </summary>
    public MsgData MsgEncode()
    {
      MsgDataMap data = new MsgDataMap();

      data.PutValue("TotalPositions", TotalPositions);
      data.PutValue("PositionsEnding", PositionsEnding);
      data.PutValue("NoAssignmentCount", NoAssignmentCount);
      data.PutValue("NumberVacantEndYear", NumberVacantEndYear);
      data.PutValue("NumberVacantFullYear", NumberVacantFullYear);
      data.PutValue("NumberVacantFullYear", NumberVacantFullYear);
      data.PutValue("NumberEmptyAtEndYear", NumberEmptyAtEndYear);
      data.PutValue("NumberToBeDeleted", NumberToBeDeleted);

      data.PutValue("EmployeeFte", EmployeeFte);
      data.PutValue("VacantFte", VacantFte);
      data.PutValue("AllocationFte", AllocationFte);

      data.PutValue("CurrentYearPositionCount", CurrentYearPositionCount);
      data.PutValue("CurrentYearPositionFte", CurrentYearPositionFte);
      data.PutValue("CurrentYearAssignedFte", CurrentYearAssignedFte);

      data.PutValue("DeletedPositionCount", DeletedPositionCount);
      data.PutValue("DeletedPositionFte", DeletedPositionFte);
      data.PutValue("DeletedAssignedFte", DeletedAssignedFte);

      return data;
    }

    /// <summary>
    /// Only five of the counts appear in this summary; the FTE values and the other counts are left
    /// out.
    /// </summary>
    public override String ToString()
    {
      return $"EmpAssnEnd: PosnEnding: {this.PositionsEnding}, " +
        $"NoAssn: {this.NoAssignmentCount}, FullYearVac: {this.NumberVacantFullYear}, VacantEnd: {this.NumberVacantEndYear}, " +
        $"TotalPosn: {this.TotalPositions}";
    }
  }

}
