using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Asks a yes/no question: true for yes, false for no, null for cancel.
/// </summary>
public interface IConfirmationService
{
    Task<bool?> Run(string title, string message, bool canCancel = false);
}
