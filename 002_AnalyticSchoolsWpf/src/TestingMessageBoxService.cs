/*
 * Stands in for IMessageBoxService where no window may be shown, such as in tests. ShowMessage
 * sets WasRun and completes at once with ResultToReturn, which stays OK unless a test changes it.
 */
using System.Threading.Tasks;
using System.Windows;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

public class TestingMessageBoxService : IMessageBoxService
{
    public bool WasRun { get; set; }
    public MessageBoxResult ResultToReturn { get; set; } = MessageBoxResult.OK;

    public Task<MessageBoxResult> ShowMessage(string text, string caption, MessageBoxImage image = MessageBoxImage.None)
    {
        WasRun = true;
        return Task.FromResult(ResultToReturn);
    }
}
