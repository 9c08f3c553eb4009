/*
 * Wraps a chart-of-accounts field and its values as bindable properties for editing. The
 * constructor copies a ChartField and wraps each of its rows as an ObservableChartValue.
 * SaveToChartField writes the edits back and builds the target's rows from new ChartValue objects.
 * Each setter raises a notice only when the value differs. Length follows Pattern. Renaming also
 * raises NameChanged with the old and new names.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Schools.Wpf
{
	public class ObservableChartField
		:
		ObservableObject
	{
		public int ID
		{
			get => _id;
			set
			{
				if( _id == value )
					return;
				_id = value;
				OnPropertyChanged( nameof( ID ) );
			}
		}
		int _id;
		public string Abbreviation
		{
			get => _abbreviation;
			set
			{
				if( string.Equals( _abbreviation, value, System.StringComparison.Ordinal ) )
					return;
				_abbreviation = value;
				OnPropertyChanged( nameof( Abbreviation ) );
			}
		}
		string _abbreviation = "";
		public string Code
		{
			get => _code;
			set
			{
				if( string.Equals( _code, value, System.StringComparison.Ordinal ) )
					return;
				_code = value;
				OnPropertyChanged( nameof( Code ) );
			}
		}
		string _code = "";
		public string Pattern
		{
			get => _pattern;
			set
			{
				if( string.Equals( _pattern, value, System.StringComparison.Ordinal ) )
					return;
				_pattern = value;
				// Length has no setter, so the Pattern setter raises its notice as well. For
				// example, a pattern of "####" gives a Length of 4.
				OnPropertyChanged( nameof( Length ) );
				OnPropertyChanged( nameof( Pattern ) );
			}
		}
		string _pattern = "";
		public bool IsBaseField
		{
			get => _isBaseField;
			set
			{
				if( _isBaseField == value )
					return;
				_isBaseField = value;
				OnPropertyChanged( nameof( IsBaseField ) );
			}
		}
		bool _isBaseField;
		public ChartStandardFieldType StandardFieldType
		{
			get => _standardFieldType;
			set
			{
				if( _standardFieldType == value )
					return;
				_standardFieldType = value;
				OnPropertyChanged( nameof( StandardFieldType ) );
			}
		}
		ChartStandardFieldType _standardFieldType;
		/// <summary>
		/// The constructor does not set this and SaveToChartField does not write it, so it stays
		/// empty unless assigned directly.
		/// </summary>
		public string BaseFieldName
		{
			get => _baseFieldName;
			set
			{
				if( string.Equals( _baseFieldName, value, System.StringComparison.Ordinal ) )
					return;
				_baseFieldName = value;
				OnPropertyChanged( nameof( BaseFieldName ) );
			}
		}
		string _baseFieldName = "";
		public int? BaseFieldID
		{
			get => _baseFieldID;
			set
			{
				if( _baseFieldID == value )
					return;
				_baseFieldID = value;
				OnPropertyChanged( nameof( BaseFieldID ) );
			}
		}
		int? _baseFieldID;

		/// <summary>
		/// The constructor sets Name before any handler can attach, so this event fires with no
		/// listeners at that point.
		/// </summary>
		public event NameChangeEventHandler NameChanged;
		public string Name
		{
			get => _name;
			set
			{
				if( string.Equals( _name, value, System.StringComparison.Ordinal ) )
					return;
				var oldName = _name;
				_name = value;
				OnPropertyChanged( nameof( Name ) );
				// Raised after the Name notice. OldName is empty on the first change from the
				// initial value.
				this.NameChanged?.Invoke( this, new NameChangeEventArgs { OldName = oldName, NewName = _name } );
			}
		}
		public string _name = "";

		public int Length => this.Pattern.Length;

		public ObservableCollection<ObservableChartValue> Values
		{
			get => _values;
			set
			{
				if( object.Equals( _values, value ) )
					return;
				_values = value;
				OnPropertyChanged( nameof( Values ) );
			}
		}
		ObservableCollection<ObservableChartValue> _values = new();

		public ObservableChartField( ChartField chartField )
		{
			ID = chartField.ID;
			Name = chartField.Name;
			Abbreviation = chartField.Abbreviation;
			Code = chartField.Code;
			Pattern = chartField.Pattern;
			IsBaseField = chartField.IsBaseField;
			StandardFieldType = chartField.StandardFieldType;
			BaseFieldID = chartField.BaseFieldID;
			Values.Clear();
			Values.AddRange( chartField.Rows.Select( x => new ObservableChartValue( x ) ) );
		}
		/// <summary>
		/// Copies every property except BaseFieldName into the given object.
		/// </summary>
		public void SaveToChartField( ChartField chartField )
		{
			chartField.ID = ID;
			chartField.Name = Name;
			chartField.Abbreviation = Abbreviation;
			chartField.Code = Code;
			chartField.Pattern = Pattern;
			chartField.IsBaseField = IsBaseField;
			chartField.StandardFieldType = StandardFieldType;
			chartField.BaseFieldID = BaseFieldID;
			chartField.Clear();
			// Each new row is a fresh ChartValue that CopyToSource fills with the edited ID,
			// FieldID, Value and Description.
			chartField.Rows.AddRange( Values.Select( x => x.CopyToSource( new ChartValue() ) ) );
		}
	}
}
