using System;
using System.Threading.Tasks;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Runs a transaction under a wait overlay; false when it failed, with ErrorMessage set.
/// </summary>
public interface ITransactionExecuter
{
    string ErrorMessage { get; set; }

    Task<bool> RunTransaction(Func<Task> action, bool showWaitOverlay = true, bool showWaitProgress = false, bool messageOnError = true, IOverlayDisplayer overlayDisplayer = null);
}
