using System.Collections.Generic;
using System.Linq;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
	public class CloseWarningManager : ICloseWarningManager
	{
		#region Private properties

		private List<ICloseWarningTarget> Targets { get; set; } = new();

		#endregion
		#region Public methods

		/// <summary>
		/// Add an object that may generate a warning on close
		/// </summary>
		public void AddTarget(ICloseWarningTarget target)
		{
			Targets.Add(target);
		}

		/// <summary>
		/// Remove an object that may generate a warning on close
		/// </summary>
		public void RemoveTarget(ICloseWarningTarget target)
		{
			Targets.Remove(target);
		}

		/// <summary>
		/// Check all warning objects to see if any need to warn
		/// about potential loss of data
		/// </summary>
		public IEnumerable<ICloseWarningTarget> CheckCloseWarnings()
		{
			return Targets.Where(target => target.ShouldWarnClose()).ToArray();
		}
		#endregion
	}
}
