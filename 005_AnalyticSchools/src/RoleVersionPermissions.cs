/*
 * Three access flags; Role keeps one set for master and one for versions.
 */
namespace Analytic.Schools
{
	public class RoleVersionPermissions
	{
		public bool CanAccessAllFiscalYears { get; set; }

		public bool CanEdit { get; set; }

		public bool CanView { get; set; }
	}
}
