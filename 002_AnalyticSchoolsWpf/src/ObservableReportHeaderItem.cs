/*
 * Holds one editable header entry: its text, a bindable font and a numeric ID taken from a counter
 * shared by all instances.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace Analytic.Schools.Wpf
{
  internal class ObservableReportHeaderItem : ObservableObject
  {
    /// <summary>
    /// Shared by every instance and incremented by both constructors, so the first item gets 1, the
    /// next 2, and so on for the life of the process.
    /// </summary>
    private static int IDCounter = 1;
    private int id;
    private string text = "";
    private ObservableFontInfo font;

    public ObservableReportHeaderItem(string text, ObservableFontInfo font)
    {
      ID = IDCounter++;
      Text = text;
      Font = font;
    }

    public ObservableReportHeaderItem(string text, Engine.FontInfo font)
    {
      ID = IDCounter++;
      Text = text;
      Font = new ObservableFontInfo(font);
    }

    public int ID { get => id; set
      {
        if (id == value) return;
        id = value;
        OnPropertyChanged(nameof(ID));
      } }

    public string Text { get => text; set
      {
        if (string.Equals(text, value, StringComparison.Ordinal)) return;
        text = value;
        OnPropertyChanged(nameof(Text));
      } }

    public ObservableFontInfo Font { get => font; set
      {
        if (Equals(font, value)) return;
        font = value;
        OnPropertyChanged(nameof(Font));
      } }
  }
}
