/*
 * Keeps one integer level; the field and property share storage, so writes through either agree.
 */
namespace Analytic.Schools
{
    public class EmployeePortalInfo
    {
        public int _accessLevel;
        public int AccessLevel { get => _accessLevel; set => _accessLevel = value; }
        public EmployeePortalInfo()
        {
            // Construction reuses Clear's reset, so a new instance starts at zero.
            Clear();
        }

        public void Clear()
        {
            _accessLevel = 0;
        }

    }
}
