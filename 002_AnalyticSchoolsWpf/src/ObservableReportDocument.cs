/*
 * Edits the page and appearance settings of an SSReportDocument as bindable properties: fonts,
 * header and footer, margins in inches, orientation, paper size, border choice and gray bars.
 * CopyFromSource and CopyToSource convert between this object and the engine document. Clear,
 * MsgEncode and MsgDecode each work by passing a fresh SSReportDocument through one of those two
 * methods. The fonts, header and footer commands hand the whole object to editor services, which
 * must first be supplied through InitializeServices.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
    public class ObservableReportDocument : ObservableObject
    {
        /// <summary>
        /// Supplied only through InitializeServices. OnFonts throws InvalidNullStateException while
        /// this is still null.
        /// </summary>
        private IReportFontsService ReportFontsService
        {
            get => _reportFontsService;
            set
            {
                if (Equals(_reportFontsService, value))
                {
                    return;
                }

                _reportFontsService = value;
                OnPropertyChanged(nameof(ReportFontsService));
            }
        }

        /// <summary>
        /// Shared by the header and footer commands. Both throw until InitializeServices has set
        /// it.
        /// </summary>
        private IReportHeaderEditorService ReportHeaderEditorService
        {
            get => _reportHeaderEditorService;
            set
            {
                if (Equals(_reportHeaderEditorService, value))
                {
                    return;
                }

                _reportHeaderEditorService = value;
                OnPropertyChanged(nameof(ReportHeaderEditorService));
            }
        }

        /// <summary>
        /// Title is not among the values copied to or from SSReportDocument. Clear and MsgDecode
        /// therefore leave it unchanged, and MsgEncode does not carry it.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ObservableCollection<ObservableFontInfo> Fonts
        {
            get => _fonts;
            set
            {
                if (ReferenceEquals(_fonts, value))
                {
                    return;
                }

                _fonts = value;
                OnPropertyChanged(nameof(Fonts));
            }
        }

        /// <summary>
        /// Uses object.Equals, so whatever equality Header defines decides whether a notification
        /// is raised.
        /// </summary>
        public Header Header
        {
            get => _header;
            set
            {
                if (Equals(_header, value))
                {
                    return;
                }

                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        public Header Footer
        {
            get => _footer;
            set
            {
                if (Equals(_footer, value))
                {
                    return;
                }

                _footer = value;
                OnPropertyChanged(nameof(Footer));
            }
        }

        /// <summary>
        /// Margins are held in inches as decimals, while the PageSettings margins they come from
        /// are in hundredths of an inch.
        /// </summary>
        public decimal LeftMargin
        {
            get => _leftMargin;
            set
            {
                if (_leftMargin == value)
                {
                    return;
                }

                _leftMargin = value;
                OnPropertyChanged(nameof(LeftMargin));
            }
        }

        public decimal RightMargin
        {
            get => _rightMargin;
            set
            {
                if (_rightMargin == value)
                {
                    return;
                }

                _rightMargin = value;
                OnPropertyChanged(nameof(RightMargin));
            }
        }

        public decimal TopMargin
        {
            get => _topMargin;
            set
            {
                if (_topMargin == value)
                {
                    return;
                }

                _topMargin = value;
                OnPropertyChanged(nameof(TopMargin));
            }
        }

        public decimal BottomMargin
        {
            get => _bottomMargin;
            set
            {
                if (_bottomMargin == value)
                {
                    return;
                }

                _bottomMargin = value;
                OnPropertyChanged(nameof(BottomMargin));
            }
        }

        public bool IsLandscape
        {
            get => _isLandscape;
            set
            {
                if (_isLandscape == value)
                {
                    return;
                }

                _isLandscape = value;
                OnPropertyChanged(nameof(IsLandscape));
            }
        }

        /// <summary>
        /// The copy methods handle only Letter, Legal and Ledger, and any other value is written
        /// back as Letter.
        /// </summary>
        public PaperSizeType PaperSize
        {
            get => _paperSize;
            set
            {
                if (_paperSize == value)
                {
                    return;
                }

                _paperSize = value;
                OnPropertyChanged(nameof(PaperSize));
            }
        }

        /// <summary>
        /// Holds the PageBorders value as an int so it can be bound. The copy methods cast it in
        /// each direction.
        /// </summary>
        public int BorderSelection
        {
            get => _borderSelection;
            set
            {
                if (_borderSelection == value)
                {
                    return;
                }

                _borderSelection = value;
                OnPropertyChanged(nameof(BorderSelection));
            }
        }

        public bool ShowGrayBars
        {
            get => _showGrayBars;
            set
            {
                if (_showGrayBars == value)
                {
                    return;
                }

                _showGrayBars = value;
                OnPropertyChanged(nameof(ShowGrayBars));
            }
        }

        public RelayCommand FontsCommand
        {
            get => _fontsCommand;
            set
            {
                if (ReferenceEquals(_fontsCommand, value))
                {
                    return;
                }

                _fontsCommand = value;
                OnPropertyChanged(nameof(FontsCommand));
            }
        }

        /// <summary>
        /// Throws if InitializeServices has not supplied a fonts service. Otherwise it passes this
        /// whole document to the service.
        /// </summary>
        private void OnFonts()
        {
            if (ReportFontsService == null)
            {
                throw new InvalidNullStateException(nameof(ReportFontsService));
            }

            ReportFontsService.Run(this);
        }

        public RelayCommand HeaderCommand
        {
            get => _headerCommand;
            set
            {
                if (ReferenceEquals(_headerCommand, value))
                {
                    return;
                }

                _headerCommand = value;
                OnPropertyChanged(nameof(HeaderCommand));
            }
        }

        /// <summary>
        /// One editor service handles both header and footer. This call passes false, and OnFooter
        /// passes true.
        /// </summary>
        private void OnHeader()
        {
            if (ReportHeaderEditorService == null)
            {
                throw new InvalidNullStateException(nameof(ReportHeaderEditorService));
            }

            ReportHeaderEditorService.Run(this, false);
        }

        public RelayCommand FooterCommand
        {
            get => _footerCommand;
            set
            {
                if (ReferenceEquals(_footerCommand, value))
                {
                    return;
                }

                _footerCommand = value;
                OnPropertyChanged(nameof(FooterCommand));
            }
        }

        private void OnFooter()
        {
            if (ReportHeaderEditorService == null)
            {
                throw new InvalidNullStateException(nameof(ReportHeaderEditorService));
            }

            ReportHeaderEditorService.Run(this, true);
        }

        private IReportFontsService _reportFontsService;
        private IReportHeaderEditorService _reportHeaderEditorService;
        private string _title = "";
        private ObservableCollection<ObservableFontInfo> _fonts = new ObservableCollection<ObservableFontInfo>();
        private Header _header = new Header();
        private Header _footer = new Header();
        private decimal _leftMargin;
        private decimal _rightMargin;
        private decimal _topMargin;
        private decimal _bottomMargin;
        private bool _isLandscape;
        private PaperSizeType _paperSize;
        private int _borderSelection;
        private bool _showGrayBars;
        private RelayCommand _fontsCommand;
        private RelayCommand _headerCommand;
        private RelayCommand _footerCommand;
        /// <summary>
        /// Clear runs first, so every copied setting starts from a new SSReportDocument's values.
        /// Because Clear is virtual, an override runs here before the derived class's own
        /// constructor body.
        /// </summary>
        public ObservableReportDocument()
        {
            Clear();

            FontsCommand = new RelayCommand(OnFonts);
            HeaderCommand = new RelayCommand(OnHeader);
            FooterCommand = new RelayCommand(OnFooter);
        }

        /// <summary>
        /// Must be called before any of the three commands executes, since each command throws
        /// InvalidNullStateException while its service is null.
        /// </summary>
        internal void InitializeServices(IReportFontsService reportFontsService,
            IReportHeaderEditorService reportHeaderEditorService)
        {
            ReportFontsService = reportFontsService;
            ReportHeaderEditorService = reportHeaderEditorService;
        }

        public void CopyFromSource(SSReportDocument o)
        {
            Fonts.Clear();
            // Replaces the font list with new ObservableFontInfo wrappers, in source order.
            Fonts.AddRange(o.Fonts.Select(x => new ObservableFontInfo(x)));

            // Stores the results of Clone rather than the source's own Header objects.
            Header = o.Header.Clone();
            Footer = o.Footer.Clone();

            ShowGrayBars = o.ShowGrayBars;

            // Converts hundredths of an inch to inches, so a source margin of 75 becomes 0.75.
            LeftMargin = o.PageSettings.Margins.Left / 100m;
            RightMargin = o.PageSettings.Margins.Right / 100m;
            TopMargin = o.PageSettings.Margins.Top / 100m;
            BottomMargin = o.PageSettings.Margins.Bottom / 100m;
            IsLandscape = o.PageSettings.Landscape;

            BorderSelection = (int)o.PageBorders;

            // Matched on PaperName with an ordinal, case-sensitive comparison. Any other name,
            // such as "A4", maps to Letter.
            if (o.PageSettings.PaperSize.PaperName == "Legal")
            {
                PaperSize = PaperSizeType.Legal;
            }
            else if (o.PageSettings.PaperSize.PaperName == "Ledger")
            {
                PaperSize = PaperSizeType.Ledger;
            }
            else
            {
                PaperSize = PaperSizeType.Letter;
            }
        }

        public SSReportDocument CopyToSource(SSReportDocument o)
        {
            o.Fonts.Clear();
            o.Fonts.AddRange(Fonts.Select(x => x.CopyToSource(new FontInfo())));

            o.Header = Header.Clone();
            o.Footer = Footer.Clone();

            o.ShowGrayBars = ShowGrayBars;

            // Converts inches back to hundredths. The int cast truncates toward zero, so 0.755
            // becomes 75.5 and then 75, and a margin with more than two decimals does not survive
            // the round trip exactly.
            o.PageSettings.Margins.Left = (int)(100 * LeftMargin);
            o.PageSettings.Margins.Right = (int)(100 * RightMargin);
            o.PageSettings.Margins.Top = (int)(100 * TopMargin);
            o.PageSettings.Margins.Bottom = (int)(100 * BottomMargin);
            o.PageSettings.Landscape = IsLandscape;

            o.PageBorders = (PageBorders)BorderSelection;

            // PaperSize takes width and height in hundredths of an inch, so Letter is 8.5 by 11
            // inches, Legal 8.5 by 14 and Ledger 11 by 17, all in portrait. Orientation is carried
            // separately by Landscape.
            switch (PaperSize)
            {
                case PaperSizeType.Legal:
                    o.PageSettings.PaperSize = new PaperSize("Legal", 850, 1400);
                    break;

                case PaperSizeType.Ledger:
                    o.PageSettings.PaperSize = new PaperSize("Ledger", 1100, 1700);
                    break;

                default:
                    o.PageSettings.PaperSize = new PaperSize("Letter", 850, 1100);
                    break;
            }

            return o;
        }

        /// <summary>
        /// Resets every copied setting to a new SSReportDocument's defaults. Title and the services
        /// are left untouched.
        /// </summary>
        public virtual void Clear()
        {
            var o = new SSReportDocument();
            CopyFromSource(o);
        }

        public virtual MsgData MsgEncode()
        {
            var o = new SSReportDocument();
            CopyToSource(o);

            return o.MsgEncode();
        }

        public virtual void MsgDecode(MsgData data)
        {
            var o = new SSReportDocument();
            o.MsgDecode(data);

            CopyFromSource(o);
        }

        /// <summary>
        /// The base document accepts any state: it always returns true with a null message. Derived
        /// documents can override it.
        /// </summary>
        public virtual bool Validate(bool validateForSavingOnly, out string errorMessage)
        {
            errorMessage = null;

            return true;
        }
    }
}
