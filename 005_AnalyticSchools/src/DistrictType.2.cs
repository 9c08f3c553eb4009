/*
 * Kinds of district: standard, community college or Csu.
 */
#region


#endregion

namespace Analytic.Schools
{
    public enum DistrictType
    {
        Standard,
        CommunityCollege,
        Csu
    }
}
