/*
 * Ways two date ranges can relate: equal, partial overlap, containment or none.
 */
namespace Analytic.Schools
{
   public enum DateOverlap
   {
      Equal,
      LeftOverlap,
      RightOverlap,
      FullyContains,
      FullyContained,
      NonOverlap
   }
}
