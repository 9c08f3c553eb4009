/*
 * Gives the engine's SectionBreak and SectionBreakData bindable counterparts that copy a fixed set
 * of fields in and out. ObservableSectionBreak mirrors one break's settings, and each of its
 * setters raises a change only when the value differs, so copying in an unchanged source raises
 * nothing. ObservableSectionBreakData holds two ordered lists of those wrappers, one built from
 * Breaks and one from Sort, plus two flags. Both types also turn their state into and out of
 * MsgData by way of engine objects.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Analytic.Schools.Wpf
{
  public class ObservableSectionBreak : ObservableObject
  {
    /// <summary>
    /// A new GUID string per instance; it takes no part in CopyFromSource or CopyToSource, so it
    /// survives a copy or a MsgDecode and is never written to an engine object.
    /// </summary>
    private string id = Guid.NewGuid().ToString();
    /// <summary>
    /// Replaced only by the converting constructor; the parameterless constructor keeps this fresh
    /// SectionBreak.
    /// </summary>
    private SectionBreak source = new SectionBreak();
    /// <summary>
    /// These are the defaults until a source is copied in; the copy methods replace them with the
    /// source's values.
    /// </summary>
    private SectionBreakType breakType = SectionBreakType.None;
    private bool isGrandTotal;
    private string displayCategory = "";
    private string displayName = "";
    private string fieldName = "";
    private double indent;
    private bool showTotals = true;
    private bool showHeading = true;
    private double topMargin;
    private double bottomMargin;
    private ColorData headingBackground = new ColorData(System.Drawing.Color.White);
    private ColorData totalBackground = new ColorData(System.Drawing.Color.White);
    private bool drawHeadingBox;
    private TotalBorder totalBorder;
    private FontInfo headingFont = StandardFonts.DefaultFont;
    private FontInfo totalFont = StandardFonts.DefaultFont;
    private ObservableFontInfo defaultLineFont = new ObservableFontInfo(StandardFonts.DefaultFont);
    private double belowHeadingSpace;
    private double aboveTotalSpace;

    public ObservableSectionBreak() { }

    public ObservableSectionBreak(SectionBreak o)
    {
      // Source is set before copying so the wrapper keeps the SectionBreak it was built from,
      // while its fields are filled from that same object.
      Source = o;
      CopyFromSource(Source);
    }

    public void CopyFromSource(SectionBreak o)
    {
      BreakType = o.BreakType;
      IsGrandTotal = o.IsGrandTotal;
      DisplayCategory = o.DisplayCategory;
      DisplayName = o.DisplayName;
      FieldName = o.FieldName;
      Indent = o.Indent;
      ShowTotals = o.ShowTotals;
      ShowHeading = o.ShowHeading;
      TopMargin = o.TopMargin;
      BottomMargin = o.BottomMargin;
      HeadingBackground = o.HeadingBackground;
      TotalBackground = o.TotalBackground;
      DrawHeadingBox = o.DrawHeadingBox;
      TotalBorder = o.TotalBorder;
      // HeadingFont and TotalFont are taken as given, while DefaultLineFont is wrapped in a new
      // ObservableFontInfo so it can be edited with change notification.
      HeadingFont = o.HeadingFont;
      TotalFont = o.TotalFont;
      DefaultLineFont = new ObservableFontInfo( o.DefaultLineFont);
      BelowHeadingSpace = o.BelowHeadingSpace;
      AboveTotalSpace = o.AboveTotalSpace;
    }

    /// <summary>
    /// Writes each mirrored field onto the given SectionBreak and returns that same object, which
    /// lets callers write x.CopyToSource(new SectionBreak()) inline.
    /// </summary>
    public SectionBreak CopyToSource(SectionBreak o)
    {
      o.BreakType = BreakType;
      o.IsGrandTotal = IsGrandTotal;
      o.DisplayCategory = DisplayCategory;
      o.DisplayName = DisplayName;
      o.FieldName = FieldName;
      o.Indent = Indent;
      o.ShowTotals = ShowTotals;
      o.ShowHeading = ShowHeading;
      o.TopMargin = TopMargin;
      o.BottomMargin = BottomMargin;
      o.HeadingBackground = HeadingBackground;
      o.TotalBackground = TotalBackground;
      o.DrawHeadingBox = DrawHeadingBox;
      o.TotalBorder = TotalBorder;
      o.HeadingFont = HeadingFont;
      o.TotalFont = TotalFont;
      // The line font goes back through a fresh FontInfo, so the target receives the result of
      // that copy rather than the wrapper's own font object.
      o.DefaultLineFont = DefaultLineFont.CopyToSource(new FontInfo());
      o.BelowHeadingSpace = BelowHeadingSpace;
      o.AboveTotalSpace = AboveTotalSpace;
      return o;
    }

    /// <summary>
    /// Encodes the current field values, not Source: they are copied into a throwaway SectionBreak
    /// whose MsgEncode produces the data.
    /// </summary>
    public MsgData MsgEncode()
    {
      var o = new SectionBreak();
      CopyToSource(o);
      return o.MsgEncode();
    }

    /// <summary>
    /// Decodes into a throwaway SectionBreak and copies its fields in, so each changed property
    /// raises its own notification while ID and Source stay as they were.
    /// </summary>
    public void MsgDecode(MsgData data)
    {
      var o = new SectionBreak();
      o.MsgDecode(data);
      CopyFromSource(o);
    }

    public string ID
    {
      get => id; set
      {
        if (string.Equals(id, value, StringComparison.Ordinal)) return;
        id = value;
        OnPropertyChanged(nameof(ID));
      }
    }

    private SectionBreak Source
    {
      get => source; set
      {
        if (Equals(source, value)) return;
        source = value;
        OnPropertyChanged(nameof(Source));
      }
    }

    public SectionBreakType BreakType
    {
      get => breakType; set
      {
        if (breakType == value) return;
        breakType = value;
        OnPropertyChanged(nameof(BreakType));
      }
    }

    public bool IsGrandTotal
    {
      get => isGrandTotal; set
      {
        if (isGrandTotal == value) return;
        isGrandTotal = value;
        OnPropertyChanged(nameof(IsGrandTotal));
      }
    }

    public string DisplayCategory
    {
      get => displayCategory; set
      {
        if (string.Equals(displayCategory, value, StringComparison.Ordinal)) return;
        displayCategory = value;
        OnPropertyChanged(nameof(DisplayCategory));
      }
    }

    public string DisplayName
    {
      get => displayName; set
      {
        if (string.Equals(displayName, value, StringComparison.Ordinal)) return;
        displayName = value;
        OnPropertyChanged(nameof(DisplayName));
      }
    }

    public string FieldName
    {
      get => fieldName; set
      {
        if (string.Equals(fieldName, value, StringComparison.Ordinal)) return;
        fieldName = value;
        OnPropertyChanged(nameof(FieldName));
      }
    }

    public double Indent
    {
      get => indent; set
      {
        // Doubles are compared with ==, so any tiny difference counts as a change and is notified.
        if (indent == value) return;
        indent = value;
        OnPropertyChanged(nameof(Indent));
      }
    }

    public bool ShowTotals
    {
      get => showTotals; set
      {
        if (showTotals == value) return;
        showTotals = value;
        OnPropertyChanged(nameof(ShowTotals));
      }
    }

    public bool ShowHeading
    {
      get => showHeading; set
      {
        if (showHeading == value) return;
        showHeading = value;
        OnPropertyChanged(nameof(ShowHeading));
      }
    }

    public double TopMargin
    {
      get => topMargin; set
      {
        if (topMargin == value) return;
        topMargin = value;
        OnPropertyChanged(nameof(TopMargin));
      }
    }

    public double BottomMargin
    {
      get => bottomMargin; set
      {
        if (bottomMargin == value) return;
        bottomMargin = value;
        OnPropertyChanged(nameof(BottomMargin));
      }
    }

    public ColorData HeadingBackground
    {
      get => headingBackground; set
      {
        if (Equals(headingBackground, value)) return;
        headingBackground = value;
        OnPropertyChanged(nameof(HeadingBackground));
      }
    }

    public ColorData TotalBackground
    {
      get => totalBackground; set
      {
        if (Equals(totalBackground, value)) return;
        totalBackground = value;
        OnPropertyChanged(nameof(TotalBackground));
      }
    }

    public bool DrawHeadingBox
    {
      get => drawHeadingBox; set
      {
        if (drawHeadingBox == value) return;
        drawHeadingBox = value;
        OnPropertyChanged(nameof(DrawHeadingBox));
      }
    }

    public TotalBorder TotalBorder
    {
      get => totalBorder; set
      {
        if (totalBorder == value) return;
        totalBorder = value;
        OnPropertyChanged(nameof(TotalBorder));
      }
    }

    public FontInfo HeadingFont
    {
      get => headingFont; set
      {
        // Equals uses FontInfo's own equality if it defines one, otherwise reference identity
        // decides whether a change is raised.
        if (Equals(headingFont, value)) return;
        headingFont = value;
        OnPropertyChanged(nameof(HeadingFont));
      }
    }

    public FontInfo TotalFont
    {
      get => totalFont; set
      {
        if (Equals(totalFont, value)) return;
        totalFont = value;
        OnPropertyChanged(nameof(TotalFont));
      }
    }

    public ObservableFontInfo DefaultLineFont
    {
      get => defaultLineFont; set
      {
        if (Equals(defaultLineFont, value)) return;
        defaultLineFont = value;
        OnPropertyChanged(nameof(DefaultLineFont));
      }
    }

    public double BelowHeadingSpace
    {
      get => belowHeadingSpace; set
      {
        if (belowHeadingSpace == value) return;
        belowHeadingSpace = value;
        OnPropertyChanged(nameof(BelowHeadingSpace));
      }
    }

    public double AboveTotalSpace
    {
      get => aboveTotalSpace; set
      {
        if (aboveTotalSpace == value) return;
        aboveTotalSpace = value;
        OnPropertyChanged(nameof(AboveTotalSpace));
      }
    }
  }

  public class ObservableSectionBreakData: ObservableObject
  {
    /// <summary>
    /// As in ObservableSectionBreak, a GUID per instance that no copy or decode touches.
    /// </summary>
    private string id = Guid.NewGuid().ToString();
    private SectionBreakData source = new SectionBreakData();
    private ObservableCollection<ObservableSectionBreak> breakItems = new ObservableCollection<ObservableSectionBreak>();
    private ObservableCollection<ObservableSectionBreak> sortItems = new ObservableCollection<ObservableSectionBreak>();
    private bool repeatSectionHeadings;
    private bool includeAccountLines;

    public ObservableSectionBreakData() { }

    public ObservableSectionBreakData(SectionBreakData o)
    {
      Source = o;
      CopyFromSource(Source);
    }

    /// <summary>
    /// Rebuilds both lists from scratch: clearing first keeps items from an earlier load from
    /// piling up, and each engine break becomes a new ObservableSectionBreak holding that break as
    /// its Source. Order follows the engine lists, so Breaks holding a then b gives a wrapper of a
    /// followed by a wrapper of b.
    /// </summary>
    public void CopyFromSource(SectionBreakData o)
    {
      BreakItems.Clear();
      BreakItems.AddRange(o.Breaks.Select(x => new ObservableSectionBreak(x)));
      SortItems.Clear();
      SortItems.AddRange(o.Sort.Select(x => new ObservableSectionBreak(x)));
      IncludeAccountLines = o.IncludeAccountLines;
      RepeatSectionHeadings = o.RepeatSectionHeadings;
    }

    /// <summary>
    /// Clears the target's Breaks and Sort and refills them with new SectionBreaks made from each
    /// wrapper in order, so the target never shares break objects with the wrappers' Source values.
    /// </summary>
    public SectionBreakData CopyToSource(SectionBreakData o)
    {
      o.Breaks.Clear();
      o.Breaks.AddRange(BreakItems.Select(x => x.CopyToSource(new SectionBreak())));
      o.Sort.Clear();
      o.Sort.AddRange(SortItems.Select(x => x.CopyToSource(new SectionBreak())));
      o.RepeatSectionHeadings = RepeatSectionHeadings;
      o.IncludeAccountLines = IncludeAccountLines;
      return o;
    }

    /// <summary>
    /// Encodes the lists and flags as they stand in the editor through a temporary
    /// SectionBreakData; Source is not read.
    /// </summary>
    public MsgData MsgEncode()
    {
      var o = new SectionBreakData();
      CopyToSource(o);
      return o.MsgEncode();
    }

    /// <summary>
    /// Decoding replaces both lists with new wrappers, so references held to earlier
    /// ObservableSectionBreak items no longer belong to either collection.
    /// </summary>
    public void MsgDecode(MsgData data)
    {
      var o = new SectionBreakData();
      o.MsgDecode(data);
      CopyFromSource(o);
    }

    public string ID { get => id; set
      {
        if (string.Equals(id, value, StringComparison.Ordinal)) return;
        id = value;
        OnPropertyChanged(nameof(ID));
      } }

    private SectionBreakData Source { get => source; set
      {
        if (Equals(source, value)) return;
        source = value;
        OnPropertyChanged(nameof(Source));
      } }

    /// <summary>
    /// Setting a new collection raises BreakItems; the copy methods instead clear and refill the
    /// existing one.
    /// </summary>
    public ObservableCollection<ObservableSectionBreak> BreakItems { get => breakItems; set
      {
        if (Equals(breakItems, value)) return;
        breakItems = value;
        OnPropertyChanged(nameof(BreakItems));
      } }

    public ObservableCollection<ObservableSectionBreak> SortItems { get => sortItems; set
      {
        if (Equals(sortItems, value)) return;
        sortItems = value;
        OnPropertyChanged(nameof(SortItems));
      } }

    public bool RepeatSectionHeadings { get => repeatSectionHeadings; set
      {
        if (repeatSectionHeadings == value) return;
        repeatSectionHeadings = value;
        OnPropertyChanged(nameof(RepeatSectionHeadings));
      } }

    public bool IncludeAccountLines { get => includeAccountLines; set
      {
        if (includeAccountLines == value) return;
        includeAccountLines = value;
        OnPropertyChanged(nameof(IncludeAccountLines));
      } }
  }
}
