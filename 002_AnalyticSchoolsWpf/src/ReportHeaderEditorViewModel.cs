/*
 * Holds the state of an editor that works on either a report header or a footer: the wrapped
 * header, a footer/header mode flag, and overlay visibility. Setters skip unchanged values and
 * raise change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Schools.Wpf;

internal class ReportHeaderEditorViewModel : ObservableObject
{
    /// <summary>
    /// Starts true, so a new editor is in footer mode and titled "Footer".
    /// </summary>
    private bool _isFooter = true;
    public bool IsFooter
    {
        get => _isFooter;
        set
        {
            if (_isFooter == value)
            {
                return;
            }

            _isFooter = value;
            // Title is computed from IsFooter, so it must be notified too, or its displayed
            // caption goes stale.
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(IsFooter));
        }
    }

    public string Title
    {
        get
        {
            if (IsFooter)
            {
                return "Footer";
            }
            else
            {
                return "Header";
            }
        }
    }

    private ObservableReportHeader _header;
    public ObservableReportHeader Header
    {
        get => _header;
        set
        {
            // object.Equals tolerates null on either side.
            if (object.Equals(_header, value))
            {
                return;
            }

            _header = value;
            OnPropertyChanged();
        }
    }

    private bool _isOverlayShown;
    public bool IsOverlayShown
    {
        get => _isOverlayShown;
        set
        {
            if (_isOverlayShown == value)
            {
                return;
            }

            _isOverlayShown = value;
            OnPropertyChanged();
        }
    }

    public void SetHeader(Header header)
    {
        // Assigning through the property raises notification when the new wrapper differs.
        this.Header = new ObservableReportHeader(header);
    }
}
