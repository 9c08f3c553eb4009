using Analytic.Engine;
using System;
using System.Linq;
using System.Windows;

namespace Analytic.Schools.Wpf;

/// <summary>
/// The ViewModel for the columns style dialog
/// </summary>
class ReportColumnStyleViewModel : ValidatingDialogViewModel
{
    /// <summary>
    /// Gets or sets the underlying column GUID
    /// </summary>
    public string ID
    {
        get => id;
        set
        {
            if (string.Equals(id, value, StringComparison.Ordinal))
                return;
            id = value;
            OnPropertyChanged(nameof(ID));
        }
    }
    private string id = Guid.NewGuid().ToString();
    /// <summary>
    /// Gets / sets a flag indicating we are numeric
    /// </summary>
    public bool IsNumericField
    {
        get => isNumericField;
        set
        {
            if (isNumericField == value)
                return;
            isNumericField = value;
            OnPropertyChanged(nameof(IsNumericField));
        }
    }
    private bool isNumericField;
    /// <summary>
    /// Gets / sets a flag indicating date column
    /// </summary>
    public bool IsDateField
    {
        get => isDateField;
        set
        {
            if (isDateField == value)
                return;
            isDateField = value;
            OnPropertyChanged(nameof(IsDateField));
        }
    }
    private bool isDateField;
    /// <summary>
    /// Gets or sets the column title
    /// </summary>
    public string Title
    {
        get => title;
        set
        {
            if (string.Equals(title, value, StringComparison.Ordinal))
                return;
            title = value;
            OnPropertyChanged(nameof(Title));
        }
    }
    private string title = "";
    /// <summary>
    /// Gets or sets the overall TD numeric format for this group of columns
    /// </summary>
    public NumericFormat NumericFormat
    {
        get => numericFormat;
        set
        {
            if (Equals(numericFormat, value))
                return;
            numericFormat = value;
            OnPropertyChanged(nameof(NumericFormat));
        }
    }
    private NumericFormat numericFormat = new();
    /// <summary>
    /// Gets or sets the number of decimal places as entered text
    /// </summary>
    public string DecimalPlacesString
    {
        get => decimalPlacesString;
        set
        {
            if (string.Equals(decimalPlacesString, value, StringComparison.Ordinal))
                return;
            decimalPlacesString = value;
            OnPropertyChanged(nameof(DecimalPlacesString));
        }
    }
    private string decimalPlacesString = "";
    /// <summary>
    /// Gets or sets a flag indicating that we want to total this particular column value
    /// </summary>
    public bool EnableTotalling
    {
        get => enableTotalling;
        set
        {
            if (enableTotalling == value)
                return;
            enableTotalling = value;
            OnPropertyChanged(nameof(EnableTotalling));
        }
    }
    private bool enableTotalling;
    /// <summary>
    /// Gets or sets the flag indicating this column is hidden
    /// </summary>
    public bool Hidden
    {
        get => hidden;
        set
        {
            if (hidden == value)
                return;
            hidden = value;
            OnPropertyChanged(nameof(Hidden));
        }
    }
    private bool hidden;
    /// <summary>
    /// Gets or sets the border information
    /// </summary>
    public ReportColumnBorder Borders
    {
        get => borders;
        set
        {
            if (borders == value)
                return;
            borders = value;
            OnPropertyChanged(nameof(Borders));
        }
    }
    private ReportColumnBorder borders;
    /// <summary>
    /// Gets or sets a flag indicating we underline the contents
    /// </summary>
    public bool IsUnderline
    {
        get => isUnderline;
        set
        {
            if (isUnderline == value)
                return;
            isUnderline = value;
            OnPropertyChanged(nameof(IsUnderline));
        }
    }
    private bool isUnderline;
    /// <summary>
    /// Gets or sets a flag indicating the cell content should be blank
    /// </summary>
    public bool IsBlank
    {
        get => isBlank;
        set
        {
            if (isBlank == value)
                return;
            isBlank = value;
            OnPropertyChanged(nameof(IsBlank));
        }
    }
    private bool isBlank;
    /// <summary>
    /// Gets or sets the control cell alignment
    /// </summary>
    public HorizontalAlignment Alignment
    {
        get => alignment;
        set
        {
            if (alignment == value)
                return;
            alignment = value;
            OnPropertyChanged(nameof(Alignment));
        }
    }
    private HorizontalAlignment alignment;
    /// <summary>
    /// Gets or sets the column title alignment
    /// </summary>
    public HorizontalAlignment TitleAlignment
    {
        get => titleAlignment;
        set
        {
            if (titleAlignment == value)
                return;
            titleAlignment = value;
            OnPropertyChanged(nameof(TitleAlignment));
        }
    }
    private HorizontalAlignment titleAlignment;
    /// <summary>
    /// Gets or sets a flag indicating the column should be bold 
    /// </summary>
    public bool Bold
    {
        get => bold;
        set
        {
            if (bold == value)
                return;
            bold = value;
            OnPropertyChanged(nameof(Bold));
        }
    }
    private bool bold;
    /// <summary>
    /// Gets or sets a flag indicating the column should be in italics
    /// </summary>
    public bool Italics
    {
        get => italics;
        set
        {
            if (italics == value)
                return;
            italics = value;
            OnPropertyChanged(nameof(Italics));
        }
    }
    private bool italics;
    /// <summary>
    /// Gets or sets a flag indicating negative numbers are shown in red 
    /// </summary>
    public bool NegativeRed
    {
        get => negativeRed;
        set
        {
            if (negativeRed == value)
                return;
            negativeRed = value;
            OnPropertyChanged(nameof(NegativeRed));
        }
    }
    private bool negativeRed;
    /// <summary>
    /// Sets or gets the gray background flag
    /// </summary>
    public bool GrayBackground
    {
        get => grayBackground;
        set
        {
            if (grayBackground == value)
                return;
            grayBackground = value;
            OnPropertyChanged(nameof(GrayBackground));
        }
    }
    private bool grayBackground;
    /// <summary>
    /// Gets or sets the column width
    /// </summary>
    public double ColumnWidth
    {
        get => columnWidth;
        set
        {
            if (columnWidth == value)
                return;
            columnWidth = value;
            OnPropertyChanged(nameof(ColumnWidth));
        }
    }
    private double columnWidth;
    /// <summary>
    /// Gets or sets the format we use to display dates
    /// </summary>
    public DateFormat DateFormat
    {
        get => dateFormat;
        set
        {
            if (dateFormat == value)
                return;
            dateFormat = value;
            OnPropertyChanged(nameof(DateFormat));
        }
    }
    private DateFormat dateFormat;
    /// <summary>
    /// Gets or sets the date separator character(s)
    /// </summary>
    public string DateSeparator
    {
        get => dateSeparator;
        set
        {
            if (string.Equals(dateSeparator, value, StringComparison.Ordinal))
                return;
            dateSeparator = value;
            OnPropertyChanged(nameof(DateSeparator));
        }
    }
    private string dateSeparator = "";
    /// <summary>
    /// We validate the decimal places and column width
    /// </summary>
    static readonly string[] ValidatingPropertyNames =
        new[]
        {
            nameof(DecimalPlacesString),
            nameof(ColumnWidth)
        };
    /// <summary>
    /// Gets the list of properties to validate
    /// </summary>
    protected override string[] ValidatingProperties => ValidatingPropertyNames;
    /// <summary>
    /// Validates the decimal places and the column width
    /// </summary>
    protected override string GetValidationError(string name)
    {
        switch (name)
        {
            case nameof(DecimalPlacesString):
                if (!int.TryParse(DecimalPlacesString, out var decimals))
                    return "The decimal places must be a valid postive integer";
                if (decimals < 0 || decimals > 6)
                    return "The decimal places must be between 0 and 6";
                break;

            case nameof(ColumnWidth):
                if (ColumnWidth < 0 || ColumnWidth > 10)
                    return "The column width must be between 0 and 10 inches";
                break;
        }
        return null;
    }
    /// <summary>
    /// Ctor
    /// </summary>
    public ReportColumnStyleViewModel()
    {
    }
    /// <summary>
    /// Loads from a HR Column
    /// </summary>
    public void Load(ReportColumn o)
    {
        //Title
        Title = o.Title;
        //NumericFormat
        NumericFormat = o.NumericFormat;
        //DecimalPlacesString
        DecimalPlacesString = o.NumericFormat.DecimalPlaces.ToString();
        //TotalColumn
        EnableTotalling = o.EnableTotalling;
        //Hidden
        Hidden = o.Hidden;
        //Borders
        Borders = o.DrawLeftLine && o.DrawRightLine
                            ? ReportColumnBorder.Both
                            : o.DrawLeftLine
                            ? ReportColumnBorder.Left
                            : o.DrawRightLine
                            ? ReportColumnBorder.Right
                            : ReportColumnBorder.None;
        //IsUnderline
        IsUnderline = o.ColumnType == SpecialColumnType.UnderLine;
        //IsBlank
        IsBlank = o.ColumnType == SpecialColumnType.Blank;
        //Alignment
        Alignment = Convert(o.Alignment);
        //TitleAlignment
        TitleAlignment = Convert(o.TitleAlignment);
        //Bold
        Bold = o.Bold;
        //Italics
        Italics = o.Italics;
        //NegativeRed
        NegativeRed = o.NegativeRed;
        //GrayBackground
        GrayBackground = o.GrayBackground;
        //ColumnWidth
        ColumnWidth = o.ColumnWidth;
        //DateFormat
        DateFormat = o.DateFormat;
        //DateSeparator
        DateSeparator = o.DateSeparator;
    }
    /// <summary>
    /// Save
    /// </summary>
    public ReportColumn Save(ReportColumn o)
    {
        //Title
        o.Title = Title;
        //NumericFormat
        o.NumericFormat = NumericFormat;
        o.NumericFormat.DecimalPlaces = DecimalPlacesString.ToInt(0);
        //TotalColumn
        o.EnableTotalling = EnableTotalling;
        //Hidden
        o.Hidden = Hidden;
        //Borders
        o.DrawLeftLine = Borders == ReportColumnBorder.Left || Borders == ReportColumnBorder.Both;
        o.DrawRightLine = Borders == ReportColumnBorder.Right || Borders == ReportColumnBorder.Both;
        //IsUnderline
        o.ColumnType = IsUnderline
                            ? SpecialColumnType.UnderLine
                            : IsBlank
                            ? SpecialColumnType.Blank
                            : SpecialColumnType.Normal;
        //Alignment
        o.Alignment = Convert(Alignment);
        //TitleAlignment
        o.TitleAlignment = Convert(TitleAlignment);
        //Bold
        o.Bold = Bold;
        //Italics
        o.Italics = Italics;
        //NegativeRed
        o.NegativeRed = NegativeRed;
        //GrayBackground
        o.GrayBackground = GrayBackground;
        //ColumnWidth
        o.ColumnWidth = ColumnWidth;
        //DateFormat
        o.DateFormat = DateFormat;
        //DateSeparator
        o.DateSeparator = DateSeparator;
        return o;
    }
    /// <summary>
    /// Converts the HorizontalAlignment to H.align
    /// </summary>
    private static System.Drawing.StringAlignment Convert(HorizontalAlignment alignment)
    {
        switch (alignment)
        {
            case HorizontalAlignment.Center:
                return System.Drawing.StringAlignment.Center;
            case HorizontalAlignment.Right:
                return System.Drawing.StringAlignment.Far;
            default:
                return System.Drawing.StringAlignment.Near;
        }
    }
    /// <summary>
    /// Converts the Alignment to HorizontalAlignment
    /// </summary>
    private static HorizontalAlignment Convert(System.Drawing.StringAlignment alignment)
    {
        switch (alignment)
        {
            case System.Drawing.StringAlignment.Center:
                return HorizontalAlignment.Center;
            case System.Drawing.StringAlignment.Far:
                return HorizontalAlignment.Right;
            default:
                return HorizontalAlignment.Left;
        }
    }
    /// <summary>
    /// Encodes as a message
    /// </summary>
    public MsgData MsgEncode()
    {
        var target = new HRColumn();
        Save(target);
        return ((ReportColumn)target).MsgEncode();
    }
    /// <summary>
    /// Decodes as a message
    /// </summary>
    public void MsgDecode(MsgData data)
    {
        var target = new HRColumn();
        ((ReportColumn)target).MsgDecode(data);
        Load(target);
    }
}
