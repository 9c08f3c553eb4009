/*
 * Maps free text to a district type: "csu" gives Csu, "cc" or "communitycollege" gives
 * CommunityCollege, and anything else gives Standard. Matching ignores case, and a null input
 * throws at ToLower.
 */
using Analytic.Engine;

namespace Analytic.Schools {
    public enum DistrictType { Standard, Csu, CommunityCollege }
    public static class DistrictTypeParser {
        public static DistrictType Parse(string districtTypeString) {
            if (districtTypeString.ToLower().EqualsNoCase("csu")) return DistrictType.Csu;
            if (districtTypeString.ToLower().EqualsNoCase("cc") ||
                districtTypeString.ToLower().EqualsNoCase("communitycollege")) return DistrictType.CommunityCollege;
            return DistrictType.Standard;
        }
    }
}
