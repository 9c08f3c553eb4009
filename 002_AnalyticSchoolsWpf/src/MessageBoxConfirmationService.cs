/*
 * Asks a question with the standard WPF message box and maps the answer to a nullable bool. With
 * canCancel set, Yes gives true, No gives false and Cancel gives null.
 */
using Analytic.Engine.Wpf;
using System.Threading.Tasks;
using System.Windows;

namespace Analytic.Schools.Wpf;

public class MessageBoxConfirmationService : IConfirmationService
{
    public IMessageBoxService MessageBoxService { get; set; }

    public MessageBoxConfirmationService(IMessageBoxService messageBoxService)
    {
        this.MessageBoxService = messageBoxService;
    }

    public Task<bool?> Run(string title, string message, bool canCancel)
    {
        if (canCancel)
        {
            var result = MessageBox.Show(message, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

            switch (result)
            {
                case MessageBoxResult.Yes:
                    return Task.FromResult<bool?>(true);
                case MessageBoxResult.No:
                    return Task.FromResult<bool?>(false);
                case MessageBoxResult.Cancel:
                    return Task.FromResult<bool?>(null);
            }
        }

        // Reached when canCancel is false, or when the three-button box returns a result the
        // switch does not list. Here Yes gives true and anything else gives false.
        var result2 = MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question);

        return Task.FromResult<bool?>(result2 == MessageBoxResult.Yes);
    }
}
