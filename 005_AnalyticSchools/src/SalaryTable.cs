/*
 * Defines a named salary table made of dated SalaryTableItem versions, each a grid of decimal
 * values with row and column labels, and moves them to and from MsgData. Callers pick a version
 * either by inclusive date range with GetTable or by latest start date with GetTableAsOf. Each
 * item's grid is persisted as one binary block of row-major doubles sized by its label lists.
 * Decoding rebuilds the DataTable columns from the column labels before filling the rows. Static
 * helpers map table type names to SalaryTableType in both directions and classify step labels as
 * letters or digits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Analytic.Engine;

namespace Analytic.Schools
	{
	// edit version of SalaryTablesControl salary table definition file
	public class SalaryTable : IMsgEncodable
		{
		public string Name { get; set; } = "";
		public string Description { get; set; } = "";
		// date this table becomes inactive, for now it's always the default max date
		public DateTime InactiveDate { get; set; }
		public DateTime Timestamp { get; set; }
		public string UserID { get; set; } = "";
		public string Period { get; set; } = "";
		public List<SalaryTableItem> DateItems { get; set; } = new List<SalaryTableItem>();

		public SalaryTable()
			{
			Clear();
			}
		/// <summary>
		/// MsgDecode clears first, so fields missing from data get the same defaults as with the
		/// parameterless constructor.
		/// </summary>
		public SalaryTable( MsgData data )
			{
			MsgDecode( data );
			}

		public override string ToString()
			{
			return Name;
			}
		// gets the appropriate table for the given date, null if none encompasses that date
		public SalaryTableItem GetTable( DateTime date )
			{
			// Items are checked in list order and both ends are inclusive, so when ranges overlap
			// the earliest-listed match wins; unlike GetTableAsOf, this uses EndDate.
			for ( int n = 0; n < DateItems.Count; n++ )
				{
				var item = DateItems[n];

				if ( item.StartDate <= date && date <= item.EndDate )
					return DateItems[n];
				}

			return null;
			}
		public void Clear()
			{
			Name = "";
			Description = "";
			InactiveDate = StandardValues.DefaultMaxDate;
			Timestamp = StandardValues.DefaultDate;
			UserID = "";
			Period = "";
			DateItems.Clear();
			}
		public MsgData MsgEncode()
			{
			var data = new MsgDataMap();
			data.PutValue( "Name", Name );
			data.PutValue( "Description", Description );
			data.PutValue( "InactiveDate", InactiveDate );
			data.PutValue( "Timestamp", Timestamp );
			data.PutValue( "UserID", UserID );
			data.PutValue( "Period", Period );

			var array = new MsgDataArray();

			foreach ( var item in DateItems )
				array.AddItem( item.MsgEncode() );

			data.PutItem( "TableArray", array );
			return data;
			}
		public void MsgDecode( MsgData data )
			{
			Clear();

			if ( ! (data is MsgDataMap) )
				throw new MsgDataTypeException( GetType().Name );

			var map = (MsgDataMap) data;

			Name = map.GetValue( "Name", Name );
			Description = map.GetValue( "Description", Description );
			InactiveDate = map.GetValue( "InactiveDate", InactiveDate );
			Timestamp = map.GetValue( "Timestamp", Timestamp );
			UserID = map.GetValue( "UserID", UserID );
			Period = map.GetValue( "Period", Period );

			MsgDataArray array = map.GetArray( "TableArray" );

			if ( array != null )
				{
				// Items keep the order in which they were stored, and each is decoded by
				// SalaryTableItem.MsgDecode.
				for ( int n = 0; n < array.Count; n++ )
					{
					var item = new SalaryTableItem();
					item.MsgDecode( array.GetItem( n ) );
					DateItems.Add( item );
					}

				// ensure that each sub table goes to the next starting date
				DateUtilities.PrepareDateItems<SalaryTableItem>( DateItems );
				}
			}

		/// <summary>
		/// typeString must not be null; its first three characters, ignoring case, choose the
		/// family, and some families look at up to seven characters to split further.
		/// </summary>
		public static SalaryTableType TranslateType( string typeString )
			{
			if ( typeString.Length < 3 )
				return SalaryTableType.None;

			var key = typeString.Substring( 0, 3 ).ToLower();

			// For example, "Step/Range" gives "step/ra" and StepRange, "Step Percent" gives "step
			// pe", and any other text starting with ste, such as "Step/Level", falls to StepLevel.
			if ( key == "ste" )
				{
				// need more description
				key = typeString.Substring( 0, Math.Min( 7, typeString.Length ) ).ToLower();

				if ( key == "step/ra" )
					return SalaryTableType.StepRange;
				else if ( key == "step pe" )
					return SalaryTableType.StepPercent;
				else
					return SalaryTableType.StepLevel;
				}
			else if ( key == "col" || key == "lev" )
				{
				// Both the col and lev prefixes map to LevelStep, so "Level/Step" from the other
				// overload reads back the same.
				return SalaryTableType.LevelStep;
				}
			else if ( key == "ran" )
				{
				// "Range+Level/Step" and "Range:Level/Step" differ only at the sixth character, so
				// seven are compared; "Range/Step" and any other text starting with ran give
				// RangeStep.
				key = typeString.Substring( 0, Math.Min( 7, typeString.Length ) ).ToLower();

				if ( key == "range+l" )
					return SalaryTableType.RangePlusLevelStep;
				else if ( key == "range:l" )
					return SalaryTableType.RangeLevelStep;
				else
					return SalaryTableType.RangeStep;
				}
			else if ( key == "mul" )
				{
				return SalaryTableType.MultiRangeStep;
				}
			else if ( key == "uni" )
				{
				// "UnitRates" lowers to "unitra"; "Unit/Step" and anything else starting with uni
				// give UnitStep.
				key = typeString.Substring( 0, Math.Min( 6, typeString.Length ) ).ToLower();
				return key == "unitra" ? SalaryTableType.UnitRates : SalaryTableType.UnitStep;
				}
			else
				return SalaryTableType.None;
			}
		/// <summary>
		/// Produces names that the string overload reads back to the same value; unlisted values,
		/// such as None, fall back to the enum name.
		/// </summary>
		public static string TranslateType( SalaryTableType type )
			{
			var text = "";

			switch ( type )
				{
				case SalaryTableType.LevelStep:				text = "Level/Step";		break;
				case SalaryTableType.RangePlusLevelStep:	text = "Range+Level/Step";	break;
				case SalaryTableType.RangeLevelStep:		text = "Range:Level/Step";	break;
				case SalaryTableType.RangeStep:				text = "Range/Step";		break;
				case SalaryTableType.StepLevel:				text = "Step/Level";		break;
				case SalaryTableType.StepRange:				text = "Step/Range";		break;
				case SalaryTableType.UnitStep:				text = "Unit/Step";			break;
				case SalaryTableType.UnitRates:				text = "UnitRates";			break;
				case SalaryTableType.MultiRangeStep:		text = "MultiRange/Step";	break;
				case SalaryTableType.StepPercent:			text = "Step Percent";		break;
				default:									text = type.ToString();		break;
				}

			return text;
			}
		public SalaryTableItem GetTableAsOf( DateTime date )
			{
			// get the salary table that is in effect as of the given date
			// sort the items by start date
			var orderedItems = DateItems.OrderBy( x => x.StartDate );
			SalaryTableItem lastItem = null;

			foreach ( var item in orderedItems )
				{
				if ( item.StartDate > date )
					return lastItem;
				else
					lastItem = item;
				}

			return lastItem;
			}
		}
	public class SalaryTableItem : IDateRange, IMsgEncodable
		{
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		/// <summary>
		/// The grid holds decimal columns named by ColumnLabels and one row per RowLabels entry, as
		/// built by MsgDecode; GetValueAt and CopyTable cast each cell to decimal.
		/// </summary>
		public System.Data.DataTable DataTable { get; set; } = new System.Data.DataTable();
		public List<string> RowLabels { get; set; } = new List<string>();
		public List<string> ColumnLabels { get; set; } = new List<string>();

		public SalaryTableItem Clone()
			{
			var newItem = new SalaryTableItem() { StartDate = StartDate, EndDate = EndDate };

			newItem.CopyTable( this );
			return newItem;
			}
		public void CopyTable( SalaryTableItem source )
			{
			RowLabels = new List<string>( source.RowLabels );
			ColumnLabels = new List<string>( source.ColumnLabels );
			// DataTable.Clone copies only the columns, so rows are copied one by one afterwards;
			// every source cell must hold a decimal or the cast throws.
			DataTable = source.DataTable.Clone();

			foreach ( System.Data.DataRow srcRow in source.DataTable.Rows )
				{
				System.Data.DataRow newRow = DataTable.NewRow();

				for ( int n = 0; n < DataTable.Columns.Count; n++ )
					newRow[n] = (decimal)srcRow[n];

				DataTable.Rows.Add( newRow );
				}
			}
		public void Clear()
			{
			RowLabels.Clear();
			ColumnLabels.Clear();
			StartDate = StandardValues.DefaultDate;
			EndDate = StandardValues.DefaultMaxDate;
			}
		public decimal GetValueAt( int rowIndex, int columnIndex )
			{
			// Indices are zero-based positions in the DataTable, not labels.
			return (decimal) DataTable.Rows[rowIndex][columnIndex];
			}
		public MsgData MsgEncode()
			{
			var data = new MsgDataMap();

			data.PutValue( "EffectiveDate", StartDate );
			data.PutValue( "EndDate", EndDate );
			// Labels are joined into single strings that MsgDecode splits back on '|'.
			data.PutValue( "RowLabels", RowLabels.ToString( "|" ) );
			data.PutValue( "ColLabels", ColumnLabels.ToString( "|" ) );

			data.PutItem( "Array", new MsgDataBinary( EncodeTableValues( DataTable ) ) );
			return data;
			}
		// encode the values from the table - validation of values done by consumer
		public static byte[] EncodeTableValues( System.Data.DataTable table )
			{
			// don't use MsgDataScalar now - this all completely encompasses the source data
			// don't want to duplicate any of the source data - don't even use the MsgData array
			// members

			int itemCount = table.Rows.Count * table.Columns.Count;
			// Values go out row by row, converted from decimal to double; a 2 by 3 table gives 6
			// doubles, with row 1, column 2 at index 5.
			double[] values = new double[itemCount];
			int index = 0;

			for ( int r = 0; r < table.Rows.Count; r++ )
				{
				for ( int c = 0; c < table.Columns.Count; c++ )
					{
					values[index] = Convert.ToDouble( (decimal)table.Rows[r][c] );
					index++;
					}
				}

			// Each double takes 8 bytes in BitConverter's machine byte order, so index 5 starts at
			// byte 40 and the 6-value example is 48 bytes.
			var result = new byte[values.Length * 8];	// 8 bytes per double

			for ( int index2 = 0; index2 < values.Length; index2++ )
				{
				byte[] blist = BitConverter.GetBytes( values[index2] );
				Array.Copy( blist, 0, result, ( index2 * 8 ), 8 );
				}

			return result;
			}
		public void MsgDecode( MsgData data )
			{
			Clear();

			if ( ! (data is MsgDataMap) )
				throw new MsgDataTypeException( GetType().Name );

			var map = (MsgDataMap) data;

			StartDate = map.GetValue( "EffectiveDate", StartDate );
			EndDate = map.GetValue( "EndDate", EndDate );
			// The "##invalid" default marks a missing label key; columns are built whenever column
			// labels exist, but rows are built only when both keys exist.
			string rows = map.GetValue( "RowLabels", "##invalid" );
			string columns = map.GetValue( "ColLabels", "##invalid" );

			if ( columns != "##invalid" )
				{
				// Column labels are trimmed; row labels below are not.
				ColumnLabels = columns.Split( '|' ).Select( x => x.Trim() ).ToList();

				foreach ( var label in ColumnLabels )
					{
					System.Data.DataColumn column = new System.Data.DataColumn() { ColumnName = label, DataType = typeof( decimal ) };
					DataTable.Columns.Add( column );
					}
				}

			if ( rows != "##invalid" && columns != "##invalid" )
				{
				// data is valid
				string[] split = rows.Split( '|' );
				// Splitting an empty string still gives one empty label, so an empty RowLabels
				// value yields one row.
				RowLabels = new List<string>( split );
				int itemCount = ( RowLabels.Count * DataTable.Columns.Count );
				MsgDataBinary array = map.GetBinary( "Array" );
				byte[] blist = array?.Data;

				// The block must be a whole number of doubles and hold at least rows times columns
				// of them, so 3 rows by 4 columns need 96 bytes, and extra bytes are ignored; on
				// failure the columns stay but RowLabels is emptied and no rows are added.
				if ( blist == null || ( blist.Length % 8 != 0 ) || blist.Length < ( itemCount * 8 ) )
					{
					RowLabels.Clear();
					return;
					}

				double[] values = new double[itemCount];

				for ( int n = 0; n < itemCount; n++ )
					{
					values[n] = BitConverter.ToDouble( blist, n * 8 );
					}

				for ( int r = 0; r < RowLabels.Count; r++ )
					{
					System.Data.DataRow row = DataTable.NewRow();

					// Values are read back in the same row-major order that EncodeTableValues
					// wrote them.
					for ( int c = 0; c < DataTable.Columns.Count; c++ )
						row[c] = Convert.ToDecimal( values[( r * DataTable.Columns.Count ) + c] );

					DataTable.Rows.Add( row );
					}
				}
			}
		// the salary table must be looked at and determined what the steps are
		public static SalaryTableStepType DetermineStepType( SalaryTableItem table, SalaryTableType tableType )
			{
			// Only the first label decides the result.
			var labels = GetStepLabels( table, tableType );

			if ( labels == null || labels.Count == 0 )		// shouldn't happen
				return SalaryTableStepType.None;

			// An empty first label also counts as letters, since All is true on an empty sequence;
			// char.IsLetter and char.IsDigit accept any Unicode letter or digit, and "AA" matched
			// by EqualsNoCase gives AlphaWithAA.
			if ( labels[0].All( char.IsLetter ) )
				{
				// check for the special case of AA
				if ( labels[0].EqualsNoCase( "AA" ) )
					return SalaryTableStepType.AlphaWithAA;
				else
					return SalaryTableStepType.Alpha;
				}
			else if ( labels[0].All( char.IsDigit ))
				{
				// all characters are digits
				return SalaryTableStepType.Numeric;
				}

			// if we get to here (characters are mixed) the step type can't be determined
			return SalaryTableStepType.None;
			}
		private static List<string> GetStepLabels( SalaryTableItem table, SalaryTableType tableType )
			{
			// Step-first types keep their steps in RowLabels, the other listed types keep them in
			// ColumnLabels, and UnitRates and None give null, which DetermineStepType maps to
			// None.
			switch ( tableType )
				{
				case SalaryTableType.RangeStep:
				case SalaryTableType.LevelStep:
				case SalaryTableType.UnitStep:
				case SalaryTableType.RangePlusLevelStep:
				case SalaryTableType.RangeLevelStep:
				case SalaryTableType.MultiRangeStep:
				case SalaryTableType.StepPercent:
					return table.ColumnLabels;	// levels, ranges, units
				case SalaryTableType.StepLevel:
				case SalaryTableType.StepRange:
					return table.RowLabels;		// steps
				default:									// not applicable to unit rates or none
					return null;
				}
			}
		}
	}
