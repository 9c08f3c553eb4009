/*
 * Copies a report Header's left, center and right item lists into three observable collections for
 * editing, and writes them back with SaveToObject. Each engine item becomes an
 * ObservableReportHeaderItem with its text and a wrapped font. Saving clears all three engine
 * columns first and then sets each item at its index in the edited collection.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace Analytic.Schools.Wpf
{
  internal class ObservableReportHeader : ObservableObject
  {
    private ObservableCollection<ObservableReportHeaderItem> leftItems = new ObservableCollection<ObservableReportHeaderItem>();
    private ObservableCollection<ObservableReportHeaderItem> centerItems = new ObservableCollection<ObservableReportHeaderItem>();
    private ObservableCollection<ObservableReportHeaderItem> rightItems = new ObservableCollection<ObservableReportHeaderItem>();    

    public ObservableReportHeader(Header header)
    {
      // Slots that come back null are skipped, so positions close up: a column of three slots with
      // the middle one null yields two items at indexes 0 and 1, and a later save writes them at 0
      // and 1.
      for (var i = 0; i < header.GetHeaderColumnCount(HeaderColumn.Left); i++)
      {
        var item = header.GetHeaderItem(HeaderColumn.Left, i);
        {
          if (item != null)
          {
            LeftItems.Add(new ObservableReportHeaderItem( item.Text, item.Font));
          }
        }
      }
      for (var i = 0; i < header.GetHeaderColumnCount(HeaderColumn.Center); i++)
      {
        var item = header.GetHeaderItem(HeaderColumn.Center, i);
        {
          if (item != null)
          {
            CenterItems.Add(new ObservableReportHeaderItem(item.Text, item.Font));
          }
        }
      }
      for (var i = 0; i < header.GetHeaderColumnCount(HeaderColumn.Right); i++)
      {
        var item = header.GetHeaderItem(HeaderColumn.Right, i);
        {
          if (item != null)
          {
            RightItems.Add(new ObservableReportHeaderItem(item.Text, item.Font));
          }
        }
      }
    }

    public void SaveToObject(Header header)
    {
      // Clearing the arrays returned by GetHeaderArray before the loops means each column is
      // rebuilt from index 0 out of the collection alone.
      header.GetHeaderArray(HeaderColumn.Left).Clear();
      header.GetHeaderArray(HeaderColumn.Center).Clear();
      header.GetHeaderArray(HeaderColumn.Right).Clear();
      for (var i = 0; i < LeftItems.Count; i++)
      {
        // Each font is written into a fresh FontInfo through CopyToSource, so the saved item is
        // handed a new engine font object rather than the editor's ObservableFontInfo.
        header.SetHeaderItem(HeaderColumn.Left, i, LeftItems[i].Text, LeftItems[i].Font.CopyToSource(new FontInfo()));
      }
      for (var i = 0; i < CenterItems.Count; i++)
      {
        header.SetHeaderItem(HeaderColumn.Center, i, CenterItems[i].Text, CenterItems[i].Font.CopyToSource(new FontInfo()));
      }
      for (var i = 0; i < RightItems.Count; i++)
      {
        header.SetHeaderItem(HeaderColumn.Right, i, RightItems[i].Text, RightItems[i].Font.CopyToSource(new FontInfo()));
      }
    }

    /// <summary>
    /// Replacing a whole collection raises LeftItems; adds and removes inside the collection notify
    /// through the collection itself.
    /// </summary>
    public ObservableCollection<ObservableReportHeaderItem> LeftItems { get => leftItems; set
      {
        if (Equals(leftItems, value)) return;
        leftItems = value;
        OnPropertyChanged(nameof(LeftItems));
      }
    }

    public ObservableCollection<ObservableReportHeaderItem> CenterItems { get => centerItems; set
      {
        if (Equals(centerItems, value)) return;
        centerItems = value;
        OnPropertyChanged(nameof(CenterItems));
      }
    }

    public ObservableCollection<ObservableReportHeaderItem> RightItems { get => rightItems; set
      {
        if (Equals(rightItems, value)) return;
        rightItems = value;
        OnPropertyChanged(nameof(RightItems));
      }
    }
  }
}
