/*
 * Names two fixed lists: five single-field tables and seven pair tables, each pair being two field
 * names joined by "x", such as FundxObject.
 */
namespace Analytic.Schools
{
	public static class SacsTableFiles
	{
        public static string[] SacsFieldFiles = new string[5]
        {
          "Fund",
          "Resource",
          "Goal",
          "Function",
          "Object"
        };
        public static string[] SacsComboFiles = new string[7]
        {
          "FundxResource",
          "FundxGoal",
          "FundxFunction",
          "FundxObject",
          "ResourcexObject",
          "GoalxFunction",
          "FunctionxObject"
        };
    }
}
