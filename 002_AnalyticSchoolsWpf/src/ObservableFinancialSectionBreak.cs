/*
 * Extends the base section-break view model with financial settings: field type, chart field code
 * and a descriptions-only flag. The wrapping constructor keeps the given FinancialSectionBreak as
 * Source and loads it through CopyFromSource, which runs the base copy first. CopyToSource also
 * runs the base copy first. It then writes the break type, the financial settings and the layout
 * and font settings into the target and returns it.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf
{
	public class ObservableFinancialSectionBreak
		:
		ObservableSectionBreak
	{
		/// <summary>
		/// Private, and set only by the wrapping constructor. The parameterless constructor keeps a
		/// new default instance.
		/// </summary>
		FinancialSectionBreak Source
		{
			get => _source;
			set
			{
				if( Equals( _source, value ) )
					return;
				_source = value;
				OnPropertyChanged( nameof( Source ) );
			}
		}
		FinancialSectionBreak _source = new();
		public FinancialFieldType FieldType
		{
			get => _fieldType;
			set
			{
				if( _fieldType == value )
					return;
				_fieldType = value;
				OnPropertyChanged( nameof( FieldType ) );
			}
		}
		FinancialFieldType _fieldType;
		public string ChartFieldCode
		{
			get => _chartFieldCode;
			set
			{
				if( String.Equals( _chartFieldCode, value, StringComparison.Ordinal ) )
					return;
				_chartFieldCode = value;
				OnPropertyChanged( nameof( ChartFieldCode ) );
			}
		}
		string _chartFieldCode = "";
		public bool DescriptionsOnly
		{
			get => _descriptionsOnly;
			set
			{
				if( _descriptionsOnly == value )
					return;
				_descriptionsOnly = value;
				OnPropertyChanged( nameof( DescriptionsOnly ) );
			}
		}
		bool _descriptionsOnly;

		public ObservableFinancialSectionBreak()
			:
			base()
		{
		}
		public ObservableFinancialSectionBreak( FinancialSectionBreak o )
			:
			base()
		{
			Source = o;
			CopyFromSource( Source );
		}
		public void CopyFromSource( FinancialSectionBreak o )
		{
			base.CopyFromSource( o );
			BreakType = o.BreakType;
			FieldType = o.FieldType;
			ChartFieldCode = o.ChartFieldCode;
			DescriptionsOnly = o.DescriptionsOnly;
		}
		public FinancialSectionBreak CopyToSource( FinancialSectionBreak o )
		{
			base.CopyToSource( o );
			o.BreakType = BreakType;
			o.FieldType = FieldType;
			o.ChartFieldCode = ChartFieldCode;
			o.Indent = Indent;
			o.TopMargin = TopMargin;
			o.BottomMargin = BottomMargin;
			o.BelowHeadingSpace = BelowHeadingSpace;
			o.AboveTotalSpace = AboveTotalSpace;
			o.DrawHeadingBox = DrawHeadingBox;
			o.TotalBorder = TotalBorder;
			o.HeadingBackground = HeadingBackground;
			o.TotalBackground = TotalBackground;
			o.HeadingFont = HeadingFont;
			o.TotalFont = TotalFont;
			// DefaultLineFont is converted through its own CopyToSource into a new FontInfo, while
			// the heading and total fonts are assigned as they are.
			o.DefaultLineFont = DefaultLineFont.CopyToSource( new FontInfo() );
			o.DescriptionsOnly = DescriptionsOnly;
			return o;
		}
	}
}
