using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Checks now and then whether the client file needs an update and tells the recipient.
/// </summary>
public interface IClientFileCheckerService
{
    IClientFileCheckerRecipient Recipient { get; set; }

    Task<bool> Start(IClientFileCheckerRecipient recipient, AssemblyInfo assemblyInfo);
}
