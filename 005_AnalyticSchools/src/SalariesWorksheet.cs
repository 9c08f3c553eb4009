/*
 * Holds a salary projection worksheet as three parallel benefit lists (name, object, percentage),
 * plus rows of accounts whose cells line up with those benefits, and converts it to and from a
 * MsgDataMap. A new worksheet gets one blank benefit and one zero-padded row from
 * InitializeNewWorksheet. AddRow sizes each row's cells from BenefitNames at the moment it is
 * called. Encode and Decode give the persisted form: percentages travel as decimal strings and
 * rows go through SalariesWorksheetRow.MsgEncode and MsgDecode. Decode resets everything first, so
 * absent keys leave defaults.
 */
using System;
using System.Collections.Generic;

using Analytic.Engine;

namespace Analytic.Schools
	{
	// this worksheet is used for salary projections for each employee
	// also can contain benefit calcs within itself
	// the benefits version is a list of employees with accounts for benefit projections specific to
	// the employee
	public class SalariesWorksheet : Worksheet
		{
		/// <summary>
		/// BenefitNames, BenefitObjects and BenefitPercentages are read by the same index for each
		/// benefit column; InitializeNewWorksheet adds one entry to each.
		/// </summary>
		public List<string> BenefitNames { get; set; } = new List<string>();
		public List<string> BenefitObjects { get; set; } = new List<string>();
		public List<decimal> BenefitPercentages { get; set; } = new List<decimal>();
		public bool IsUnitRateMode { get; set; }
		public bool UseFactor { get; set; }
		public int DecimalPlaces { get; set; }
		public List<SalariesWorksheetRow> Rows { get; set; } = new List<SalariesWorksheetRow>();
		public int ColumnCount
			{
			// Only columns that have both a name and a percentage count, so 3 names and 2
			// percentages give a ColumnCount of 2.
			get => Math.Min( BenefitNames.Count, BenefitPercentages.Count );
			}

		public SalariesWorksheet()
			{
			SetDefaults();
			}
		public override void Clear()
			{
			base.Clear();
			// base.Clear runs first, then the lists, flags and DecimalPlaces return to their
			// defaults.
			SetDefaults();
			}
		void SetDefaults()
			{
			BenefitNames.Clear();
			BenefitObjects.Clear();
			BenefitPercentages.Clear();
			Rows.Clear();
			IsUnitRateMode = false;
			UseFactor = false;
			DecimalPlaces = 0;
			}
		public void AddRow( Chart chart )
			{
			SalariesWorksheetRow row = new SalariesWorksheetRow();
			// A new row's Account starts empty, so this yields zeros of the chart's account
			// length; for example, a length of 6 gives "000000".
			row.Account = row.Account.PadRight( chart.AccountLength, '0' );
			Rows.Add( row );

			// Adds one read-only zero cell per benefit name; rows added earlier are not extended
			// by this method when benefits are added later.
			for ( int i = 0; i < BenefitNames.Count; i++ )
				{
				row.Cells.Add( new SalariesWorksheetCell() { Editable = false, Value = 0 } );
				}
			}
		public override void InitializeNewWorksheet( Chart chart )
			{
			// The blank benefit is added before AddRow so that the first row gets exactly one cell
			// to match it.
			BenefitNames.Add( "" );
			BenefitPercentages.Add( 0.0M );
			BenefitObjects.Add( "" );
			AddRow( chart );

			// When the chart defines an object field, the first benefit's object becomes zeros of
			// that field's length; otherwise it stays empty.
			var objectField = chart.GetStandardField( ChartStandardFieldType.Object );
			if ( objectField != null )
				BenefitObjects[0] = "".PadRight( objectField.Length, '0' );
			}
		public override MsgDataMap Encode()
			{
			MsgDataMap version = new MsgDataMap();
			version.PutItem( "BenefitNames", BenefitNames.MsgEncode() );
			version.PutItem( "BenefitObjects", BenefitObjects.MsgEncode() );
			version.PutValue( "IsUnitRateMode", IsUnitRateMode );
			version.PutValue( "UseFactor", UseFactor );
			version.PutValue( "DecimalPlaces", DecimalPlaces );

			// benefit percents
			var array = new MsgDataArray();

			// Each percentage is stored as its current-culture decimal string, which Decode reads
			// back with decimal.TryParse.
			foreach ( var dec in BenefitPercentages )
				array.AddItem( new MsgDataScalar( dec.ToString() ) );

			version.PutItem( "BenefitPercentArray", array );

			// rows of cells
			var rowArray = new MsgDataArray();

			foreach ( var row in Rows )
				rowArray.AddItem( row.MsgEncode() );

			version.PutItem( "RowArray", rowArray );

			return version;
			}
		public override void Decode( MsgDataMap data )
			{
			// Resetting first means keys missing from data keep the defaults, and a null map
			// yields an empty worksheet.
			SetDefaults();

			if ( data == null )
				return;

			// decode benefit names and objects
			BenefitNames.MsgDecode( data.GetItem( "BenefitNames" ) );
			BenefitObjects.MsgDecode( data.GetItem( "BenefitObjects" ) );
			IsUnitRateMode = data.GetValue( "IsUnitRateMode", IsUnitRateMode );
			UseFactor = data.GetValue( "UseFactor", UseFactor );
			DecimalPlaces = data.GetValue( "DecimalPlaces", DecimalPlaces );

			BenefitPercentages.Clear();
			var array = data.GetArray( "BenefitPercentArray" );

			// A missing array leaves no percentages, which makes ColumnCount 0; the foreach casts
			// each element to MsgDataScalar, so any other element type throws
			// InvalidCastException.
			if ( array != null )
				foreach ( MsgDataScalar item in array )
					{
					// TryParse leaves value at 0 on failure, so an unreadable percentage is kept
					// as 0 and the list keeps its positions.
					decimal.TryParse( item.Data, out decimal value );
					BenefitPercentages.Add( value );
					}

			Rows.Clear();

			// now it's a formal row definition
			var rowArray = data.GetArray( "RowArray" );

			// Each stored entry is decoded into a fresh row in order; a missing array leaves Rows
			// empty.
			if ( rowArray != null )
				foreach ( var rowItem in rowArray )
					{
					var row = new SalariesWorksheetRow();
					row.MsgDecode( rowItem );
					Rows.Add( row );
					}
			}
		}
	/// <summary>
	/// One account line of the worksheet, with its own units, factor, rate and amount, plus one
	/// cell per benefit column.
	/// </summary>
	public class SalariesWorksheetRow : IMsgEncodable
		{
		public string Account { get; set; } = "";
		public string Type { get; set; } = "";
		public string Description { get; set; } = "";
		public decimal Units { get; set; }
		public decimal Factor { get; set; }
		public decimal Rate { get; set; }
		public decimal Amount { get; set; }
		public List<SalariesWorksheetCell> Cells { get; set; } = new List<SalariesWorksheetCell>();

		public void Clear()
			{
			Account = "";
			Type = "";
			Description = "";
			Units = 0.0M;
			// Factor resets to 1 rather than 0, so a decoded row without a Factor key gets 1.
			Factor = 1.0M;
			Rate = 0.0M;
			Cells.Clear();
			}
		public SalariesWorksheetRow Clone()
			{
			return (SalariesWorksheetRow) MsgEncodableClone.Clone( this );
			}
		/// <summary>
		/// Cells are written under CellArray as an array of small maps, in column order.
		/// </summary>
		public MsgData MsgEncode()
			{
			var map = new MsgDataMap();
			map.PutValue( "Account", Account );
			map.PutValue( "Type", Type );
			map.PutValue( "Description", Description );
			map.PutValue( "Units", Units );
			map.PutValue( "Factor", Factor );
			map.PutValue( "Rate", Rate );
			map.PutValue( "Amount", Amount );

			var array = new MsgDataArray();

			foreach( var cell in Cells )
				{
				var cellMap = new MsgDataMap();
				cellMap.PutValue( "Editable", cell.Editable );
				cellMap.PutValue( "Value", cell.Value );
				array.AddItem( cellMap );
				}

			map.PutItem( "CellArray", array );
			return map;
			}
		// decode a particular account row
		public void MsgDecode( MsgData data )
			{
			Clear();

			// Non-map input throws MsgDataTypeException after the row has already been cleared.
			if ( ! (data is MsgDataMap) )
				throw new MsgDataTypeException( GetType().Name );

			var map = (MsgDataMap) data;

			Account = map.GetValue( "Account", Account );
			Type = map.GetValue( "Type", Type );
			Description = map.GetValue( "Description", Description );
			Units = map.GetValue( "Units", Units );
			Factor = map.GetValue( "Factor", Factor );
			Rate = map.GetValue( "Rate", Rate );
			Amount = map.GetValue( "Amount", Amount );

			var array = map.GetArray( "CellArray" );

			// Cells come back in stored order, and the foreach casts each element to MsgDataMap;
			// missing keys keep a cell's defaults of false and 0.
			if ( array != null )
				foreach ( MsgDataMap item in array )
					{
					var cell = new SalariesWorksheetCell();
					cell.Editable = item.GetValue( "Editable", cell.Editable );
					cell.Value = item.GetValue( "Value", cell.Value );
					Cells.Add( cell );
					}
			}
		}
	public class SalariesWorksheetCell
		{
		public bool Editable { get; set; }
		public decimal Value { get; set; }
		}
	}
