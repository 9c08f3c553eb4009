/*
 * Mirrors one chart value's ID, field ID, value and description as bindable properties. One
 * constructor starts a blank value for a given field, and the other copies a ChartValue.
 * CopyToSource writes the four properties into a target and returns it, so it can be used inside a
 * Select projection.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Schools.Wpf
{
	public class ObservableChartValue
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
		public int FieldID
		{
			get => _fieldID;
			set
			{
				if( _fieldID == value )
					return;
				_fieldID = value;
				OnPropertyChanged( nameof( FieldID ) );
			}
		}
		int _fieldID;
		public string Value
		{
			get => _value;
			set
			{
				if( String.Equals( _value, value, StringComparison.Ordinal ) )
					return;
				_value = value;
				OnPropertyChanged( nameof( Value ) );
			}
		}
		string _value = "";
		public string Description
		{
			get => _description;
			set
			{
				if( String.Equals( _description, value, StringComparison.Ordinal ) )
					return;
				_description = value;
				OnPropertyChanged( nameof( Description ) );
			}
		}
		string _description = "";

		/// <summary>
		/// Leaves ID at 0 and Value and Description empty.
		/// </summary>
		public ObservableChartValue( int fieldID )
		{
			FieldID = fieldID;
		}
		public ObservableChartValue( ChartValue o )
		{
			CopyFromSource( o );
		}
		public void CopyFromSource( ChartValue o )
		{
			this.ID = o.ID;
			this.FieldID = o.FieldID;
			this.Value = o.Value;
			this.Description = o.Description;
		}
		public ChartValue CopyToSource( ChartValue o )
		{
			o.ID = this.ID;
			o.FieldID = this.FieldID;
			o.Value = this.Value;
			o.Description = this.Description;
			return o;
		}
	}
}
