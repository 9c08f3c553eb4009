/*
 * Shows a message to the user and returns the button chosen. MessageBoxService is the plain form
 * over the system MessageBox with an OK button; other implementations may show the message inside
 * a window instead.
 */
using System.Threading.Tasks;
using System.Windows;

namespace Analytic.Engine.Wpf;

public interface IMessageBoxService
{
    Task<MessageBoxResult> ShowMessage(string text, string caption, MessageBoxImage image = MessageBoxImage.None);
}

public class MessageBoxService : IMessageBoxService
{
    public Task<MessageBoxResult> ShowMessage(string text, string caption, MessageBoxImage image = MessageBoxImage.None)
    {
        return Task.FromResult(MessageBox.Show(text, caption, MessageBoxButton.OK, image));
    }
}
