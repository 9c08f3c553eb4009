/*
 * Presents a report font as bindable properties for an editor, along with the list of supported
 * font names to choose from. CopyFromSource reads a FontInfo and CopyToSource writes one. Between
 * them, the size converts between float and int, the style flags between one value and three
 * booleans, and the color between drawing and WPF types. Clone gives a separate instance to edit.
 * ToString builds a readable summary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using SystemColor = System.Drawing.Color;
using MediaColor = System.Windows.Media.Color;

namespace Analytic.Schools.Wpf
{
	public class ObservableFontInfo
		:
		ObservableObject
	{
		public ObservableCollection<string> AvailableFonts
		{
			get => _availableFonts;
			set
			{
				if( Equals( _availableFonts, value ) )
					return;
				_availableFonts = value;
				OnPropertyChanged( nameof( AvailableFonts ) );
			}
		}
		ObservableCollection<string> _availableFonts = new();
		public int FontID
		{
			get => _fontID;
			set
			{
				if( _fontID == value )
					return;
				_fontID = value;
				OnPropertyChanged( nameof( FontID ) );
			}
		}
		int _fontID;
		public string Typeface
		{
			get => _typeface;
			set
			{
				if( string.Equals( _typeface, value, StringComparison.Ordinal ) )
					return;
				_typeface = value;
				OnPropertyChanged( nameof( Typeface ) );
			}
		}
		string _typeface = "";
		public int PointSize
		{
			get => _pointSize;
			set
			{
				if( _pointSize == value )
					return;
				// Sizes outside 1 to 128 are ignored and the old size stays. A new instance holds
				// 0 until a size in range is assigned.
				if( value < 1 || value > 128 )
					return;
				_pointSize = value;
				OnPropertyChanged( nameof( PointSize ) );
			}
		}
		public int _pointSize;
		public bool IsBold
		{
			get => _isBold;
			set
			{
				if( _isBold == value )
					return;
				_isBold = value;
				OnPropertyChanged( nameof( IsBold ) );
			}
		}
		bool _isBold;
		public bool IsItalics
		{
			get => _isItalics;
			set
			{
				if( _isItalics == value )
					return;
				_isItalics = value;
				OnPropertyChanged( nameof( IsItalics ) );
			}
		}
		bool _isItalics;
		public bool IsUnderline
		{
			get => _isUnderline;
			set
			{
				if( _isUnderline == value )
					return;
				_isUnderline = value;
				OnPropertyChanged( nameof( IsUnderline ) );
			}
		}
		bool _isUnderline;
		public MediaColor Color
		{
			get => _color;
			set
			{
				if( MediaColor.Equals( _color, value ) )
					return;
				_color = value;
				OnPropertyChanged( nameof( Color ) );
			}
		}
		MediaColor _color;
		public string DisplayName
		{
			get => _displayName;
			set
			{
				if( string.Equals( _displayName, value, StringComparison.Ordinal ) )
					return;
				_displayName = value;
				OnPropertyChanged( nameof( DisplayName ) );
			}
		}
		string _displayName = "";
		public bool IsEditing
		{
			get => _isEditing;
			set
			{
				if( _isEditing == value )
					return;
				_isEditing = value;
				OnPropertyChanged( nameof( IsEditing ) );
			}
		}
		bool _isEditing;

		/// <summary>
		/// Fills AvailableFonts from SupportedReportFonts.Fonts. The public constructor and Clone
		/// both run this, so every instance gets its own list.
		/// </summary>
		ObservableFontInfo()
		{
			AvailableFonts.AddRange( SupportedReportFonts.Fonts );
		}
		public ObservableFontInfo( FontInfo o )
			:
			this()
		{
			CopyFromSource( o );
		}

		public override string ToString()
		{
			// For example, Arial at 12 points, bold and italic, gives "Arial, 12 pt, Bold,
			// Italics".
			var str = $"{Typeface}, {PointSize} pt";
			if( IsBold )
				str += ", Bold";
			if( IsItalics )
				str += ", Italics";
			if( IsUnderline )
				str += ", Underline";
			return str;
		}

		public ObservableFontInfo Clone()
		{
			// IsEditing is not copied, so the clone starts with it false.
			return new ObservableFontInfo()
			{
                FontID = FontID,
                Typeface = Typeface,
				PointSize = PointSize,
				IsBold = IsBold,
				IsUnderline = IsUnderline,
				IsItalics = IsItalics,
				Color = Color,
				DisplayName = DisplayName
			};
		}

        public void CopyFromSource( FontInfo o )
		{
			this.FontID = o.FontID;
            this.Typeface = o.Typeface;
			// The cast truncates, so 10.5 becomes 10. A size outside 1 to 128 is dropped by the
			// setter, leaving the previous value.
			this.PointSize = ( int )o.PointSize;
			this.IsBold = o.Style.HasFlag( FontInfo.FontOptions.Bold );
			this.IsItalics = o.Style.HasFlag( FontInfo.FontOptions.Italic );
			this.IsUnderline = o.Style.HasFlag( FontInfo.FontOptions.Underline );
			// Only red, green and blue are read. FromRgb makes the color fully opaque.
			this.Color = MediaColor.FromRgb( ( byte )o.Color.R, ( byte )o.Color.G, ( byte )o.Color.B );
			this.DisplayName = o.DisplayName;
		}
        public FontInfo CopyToSource( FontInfo o )
		{
			o.FontID = this.FontID;
            o.Typeface = this.Typeface;
			o.PointSize = ( float )this.PointSize;
			// Starts from Regular and ORs in one flag per true boolean. Bold plus underline gives
			// Bold | Underline.
			var style = FontInfo.FontOptions.Regular;
			if( this.IsBold )
				style |= FontInfo.FontOptions.Bold;
			if( this.IsItalics )
				style |= FontInfo.FontOptions.Italic;
			if( this.IsUnderline )
				style |= FontInfo.FontOptions.Underline;
			o.Style = style;
			// Only red, green and blue are written, so the WPF color's alpha is not saved.
			o.Color = new ColorData( this.Color.R, this.Color.G, this.Color.B );
			o.DisplayName = this.DisplayName;
			return o;
		}
	}
}
