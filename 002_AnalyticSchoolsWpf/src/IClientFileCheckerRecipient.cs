using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Told by the client file checker that the client needs an update.
/// </summary>
public interface IClientFileCheckerRecipient
{
    Task HandleUpdateRequired();
}
