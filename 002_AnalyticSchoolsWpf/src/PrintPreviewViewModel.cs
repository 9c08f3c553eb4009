/*
 * View model for a PDF print preview. Assigning FileBinary drives everything: the bytes go to a
 * new temp file, a PDFDocument is opened on that path, and PageCount is read from it. Zoom choices
 * from ZoomMode are mapped onto the viewer's PDFZoomMode and ZoomValue. Four navigation commands
 * move PageNumber within 0 to PageCount - 1 and re-query their enabled state after each change.
 * SaveCommand passes the same bytes to the injected save-file service.
 */
using System.IO;
using System.Windows;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using O2S.Components.PDFView4NET;

namespace Analytic.Schools.Wpf;

internal class PrintPreviewViewModel : ObservableObject
{
    private string _pdfPath = "";
    private string PdfPath
    {
        get => _pdfPath;
        set
        {
            if (String.Equals(_pdfPath, value, StringComparison.Ordinal))
                return;
            _pdfPath = value;
            OnPropertyChanged(nameof(PdfPath));
        }
    }


    /// <summary>
    /// Injected through the constructor and used only by OnSave.
    /// </summary>
    private ISaveFileService _saveFileService;
    private ISaveFileService SaveFileService
    {
        get => _saveFileService;
        set
        {
            if (Equals(_saveFileService, value))
                return;
            _saveFileService = value;
            OnPropertyChanged(nameof(SaveFileService));
        }
    }

    private byte[] _fileBinary = Array.Empty<byte>();
    public byte[] FileBinary
    {
        get => _fileBinary;
        set
        {
            if (Equals(_fileBinary, value))
                return;
            _fileBinary = value;
            OnPropertyChanged(nameof(FileBinary));
            // The PDFDocument is given a FilePath, so the bytes are first written to a new temp
            // file whose name PdfPath keeps for DeleteTempFile.
            PdfPath = Path.GetTempFileName();
            File.WriteAllBytes(PdfPath, _fileBinary);
            PdfDocument = new PDFDocument
            {
                FilePath = PdfPath
            };
            // PageCount's setter re-evaluates the navigation commands, so they become enabled as
            // soon as a document with more than one page loads.
            PageCount = PdfDocument.PageCount;
        }
    }

    /// <summary>
    /// Releases the document and deletes the temp file that FileBinary wrote; the window calls
    /// this once it has closed.
    /// </summary>
    public void DeleteTempFile()
    {
        (PdfDocument as IDisposable)?.Dispose();
        // An IOException on delete is swallowed, so the cleanup does not throw if the file cannot
        // be removed.
        try
        {
            File.Delete(PdfPath);
        }
        catch (IOException)
        {
        }
    }

    private ZoomMode _zoomMode;

    public ZoomMode ZoomMode
    {
        get => _zoomMode;
        set
        {
            if (_zoomMode == value)
                return;
            _zoomMode = value;
            OnPropertyChanged(nameof(ZoomMode));
            // Each fixed percentage switches the viewer to ZoomTo and sets ZoomValue. Custom also
            // selects ZoomTo but keeps the current ZoomValue, so a value entered by the user stays
            // in effect. FullPage and FitWidth leave ZoomValue as it was.
            switch (_zoomMode)
            {
                case ZoomMode.FullPage:
                    PdfViewZoomMode = PDFZoomMode.FullPage;
                    break;
                case ZoomMode.FitWidth:
                    PdfViewZoomMode = PDFZoomMode.FitWidth;
                    break;
                case ZoomMode.Zoom200:
                    PdfViewZoomMode = PDFZoomMode.ZoomTo;
                    ZoomValue = 200;
                    break;
                case ZoomMode.Zoom100:
                    PdfViewZoomMode = PDFZoomMode.ZoomTo;
                    ZoomValue = 100;
                    break;
                case ZoomMode.Zoom50:
                    PdfViewZoomMode = PDFZoomMode.ZoomTo;
                    ZoomValue = 50;
                    break;
                case ZoomMode.Zoom25:
                    PdfViewZoomMode = PDFZoomMode.ZoomTo;
                    ZoomValue = 25;
                    break;
                case ZoomMode.Custom:
                    PdfViewZoomMode = PDFZoomMode.ZoomTo;
                    break;
            }
        }
    }

    /// <summary>
    /// Zoom percentage set by the fixed ZoomMode choices; it starts at 100.
    /// </summary>
    private double _zoomValue = 100;

    public double ZoomValue
    {
        get => _zoomValue;
        set
        {
            if (_zoomValue == value)
                return;
            _zoomValue = value;
            OnPropertyChanged(nameof(ZoomValue));
        }
    }

    private PDFZoomMode _pdfViewZoomMode = PDFZoomMode.FullPage;

    public PDFZoomMode PdfViewZoomMode
    {
        get => _pdfViewZoomMode;
        set
        {
            if (_pdfViewZoomMode == value)
                return;
            _pdfViewZoomMode = value;
            OnPropertyChanged(nameof(PdfViewZoomMode));
        }
    }

    private Stream? _pdfStream;

    public Stream? PdfStream
    {
        get => _pdfStream;
        set
        {
            if (Equals(_pdfStream, value))
                return;
            _pdfStream = value;
            OnPropertyChanged(nameof(PdfStream));
        }
    }

    private PDFDocument? _pdfDocument;

    public PDFDocument? PdfDocument
    {
        get => _pdfDocument;
        set
        {
            if (Equals(_pdfDocument, value))
                return;
            _pdfDocument = value;
            OnPropertyChanged(nameof(PdfDocument));
        }
    }

    private int _pageNumber;

    public int PageNumber
    {
        get => _pageNumber;
        set
        {
            if (_pageNumber == value)
                return;
            // Out-of-range values are dropped silently rather than clamped. With 5 pages, 5 or -1
            // is refused while 4 is kept. With PageCount 0, every assignment is ignored and
            // PageNumber stays 0.
            if (value < 0 || value >= PageCount)
                return;
            _pageNumber = value;
            OnPropertyChanged(nameof(PageNumber));
            // Notifying here keeps the command states correct whenever the page changes, including
            // changes that come from a binding.
            NotifyNavigationCommands();
        }
    }

    private int _pageCount;

    public int PageCount
    {
        get => _pageCount;
        set
        {
            if (_pageCount == value)
                return;
            _pageCount = value;
            OnPropertyChanged(nameof(PageCount));
            NotifyNavigationCommands();
        }
    }

    private RelayCommand _firstPageCommand;

    public RelayCommand FirstPageCommand
    {
        get => _firstPageCommand;
        set
        {
            if (Equals(_firstPageCommand, value))
                return;
            _firstPageCommand = value;
            OnPropertyChanged(nameof(FirstPageCommand));
        }
    }

    private void OnFirstPage()
    {
        PageNumber = 0;
        NotifyNavigationCommands();
    }

    private RelayCommand _previousPageCommand;

    public RelayCommand PreviousPageCommand
    {
        get => _previousPageCommand;
        set
        {
            if (Equals(_previousPageCommand, value))
                return;
            _previousPageCommand = value;
            OnPropertyChanged(nameof(PreviousPageCommand));
        }
    }

    private void OnPreviousPage()
    {
        // The decrement goes through the setter, so on page 0 the value -1 is refused and the page
        // stays where it is.
        PageNumber--;
        NotifyNavigationCommands();
    }

    /// <summary>
    /// Shared by FirstPageCommand and PreviousPageCommand, so both are disabled on the first page.
    /// </summary>
    private bool CanPreviousPage() => PageNumber > 0;

    private RelayCommand _nextPageCommand;

    public RelayCommand NextPageCommand
    {
        get => _nextPageCommand;
        set
        {
            if (Equals(_nextPageCommand, value))
                return;
            _nextPageCommand = value;
            OnPropertyChanged(nameof(NextPageCommand));
        }
    }

    private void OnNextPage()
    {
        PageNumber++;
        NotifyNavigationCommands();
    }

    /// <summary>
    /// Shared by NextPageCommand and LastPageCommand; with 5 pages, both are enabled only while
    /// PageNumber is below 4.
    /// </summary>
    private bool CanNextPage() => PageNumber < PageCount - 1;

    private RelayCommand _lastPageCommand;

    public RelayCommand LastPageCommand
    {
        get => _lastPageCommand;
        set
        {
            if (Equals(_lastPageCommand, value))
                return;
            _lastPageCommand = value;
            OnPropertyChanged(nameof(LastPageCommand));
        }
    }

    private void OnLastPage()
    {
        // With PageCount 0 this asks for -1, which the PageNumber setter rejects.
        PageNumber = PageCount - 1;
        NotifyNavigationCommands();
    }

    private RelayCommand _saveCommand;

    public RelayCommand SaveCommand
    {
        get => _saveCommand;
        set
        {
            if (Equals(_saveCommand, value))
                return;
            _saveCommand = value;
            OnPropertyChanged(nameof(SaveCommand));
        }
    }

    private void OnSave()
    {
        // Saves the in-memory bytes from FileBinary, not the temp file written for the viewer.
        SaveFileService.Run(FileBinary, new SelectFileOptions()
        {
            DefaultExtension = "pdf",
            Filters = "PDF Files (*.pdf)|*.pdf|All files (*.*)|*.*",
            Title = "Save PDF File"
        }, true);
    }

    /// <summary>
    /// The navigation commands must exist before any page state is assigned, because the PageNumber
    /// and PageCount setters call NotifyNavigationCommands, which dereferences all four.
    /// </summary>
    public PrintPreviewViewModel(ISaveFileService saveFileService)
    {
        SaveFileService = saveFileService;
        FirstPageCommand = new RelayCommand(OnFirstPage, CanPreviousPage);
        PreviousPageCommand = new RelayCommand(OnPreviousPage, CanPreviousPage);
        NextPageCommand = new RelayCommand(OnNextPage, CanNextPage);
        LastPageCommand = new RelayCommand(OnLastPage, CanNextPage);
        SaveCommand = new RelayCommand(OnSave);
    }

    /// <summary>
    /// Raises CanExecuteChanged on all four commands so that controls bound to them re-query
    /// CanPreviousPage and CanNextPage.
    /// </summary>
    private void NotifyNavigationCommands()
    {
        FirstPageCommand.NotifyCanExecuteChanged();
        PreviousPageCommand.NotifyCanExecuteChanged();
        NextPageCommand.NotifyCanExecuteChanged();
        LastPageCommand.NotifyCanExecuteChanged();
    }
}
