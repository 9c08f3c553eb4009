/*
 * Stands in for IMessageBoxService where no window may be shown, such as in tests. ShowMessage
 * shows nothing and completes at once with OK.
 */
using System.Threading.Tasks;
using System.Windows;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

public class TestingMessageBoxService : IMessageBoxService
{
    public Task<MessageBoxResult> ShowMessage(string text, string caption, MessageBoxImage image = MessageBoxImage.None)
    {
        return Task.FromResult(MessageBoxResult.OK);
    }
}
