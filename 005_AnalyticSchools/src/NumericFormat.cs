/*
 * Stores display options for decimal amounts and renders an amount as text, with the same five
 * settings round-tripping through a MsgDataMap keyed by property name. FormatValue formats the
 * unsigned number first, then adds the dollar sign, and applies negative or zero handling last, so
 * any sign or parentheses sit outside the dollar sign.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
	/*
	 * 
	 * This class represents a numeric format specification based on the 
	 * Standard Numeric Format so that you can represent a value 
	 * meaningful to the user based on the current locale.
	 * 
	 * see https://docs.microsoft.com/en-us/dotnet/standard/base-types/standard-numeric-format-strings
	 * 
	 */
	public class NumericFormat : IMsgEncodable
	{
		#region Properties

		public ZeroFormat ZeroFormat { get; set; }
		public NegativeFormat NegativeFormat { get; set; }
		public bool AddCommas { get; set; }
		public bool AddDollarSign { get; set; }
		public int DecimalPlaces { get; set; }

		#endregion Properties

		#region Constructor

		public NumericFormat()
		{
			Clear();
		}

		public NumericFormat(bool addCommas, int decimalPlaces)
		{
			AddCommas = addCommas;
			DecimalPlaces = decimalPlaces;
		}

		public void Clear()
		{
			ZeroFormat = Schools.ZeroFormat.Zero;
			NegativeFormat = Schools.NegativeFormat.MinusSign;
			AddCommas = true;
			AddDollarSign = false;
			DecimalPlaces = 2;
		}
		#endregion Constructor

		#region IMsgEncodable Methods

		public virtual MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();
			// Enums are saved as their integer values, so reordering enum members changes the
			// meaning of saved data.
			map.PutValue(nameof(ZeroFormat), (int)ZeroFormat);
			map.PutValue(nameof(NegativeFormat), (int)NegativeFormat);
			map.PutValue(nameof(AddCommas), AddCommas);
			map.PutValue(nameof(AddDollarSign), AddDollarSign);
			map.PutValue(nameof(DecimalPlaces), DecimalPlaces);

			return map;
		}

		public virtual void MsgDecode(MsgData data)
		{
			// Resetting first means any key missing from the map keeps its Clear default.
			Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null) throw new MsgDataTypeException(GetType().Name);

			if (map.ContainsKey(nameof(ZeroFormat)))
				ZeroFormat = (ZeroFormat)map.GetInt32(nameof(ZeroFormat), 0);
			if (map.ContainsKey(nameof(NegativeFormat)))
				NegativeFormat = (NegativeFormat)map.GetInt32(nameof(NegativeFormat), 0);

			AddCommas = map.GetValue(nameof(AddCommas), AddCommas);
			AddDollarSign = map.GetValue(nameof(AddDollarSign), AddDollarSign);
			DecimalPlaces = map.GetValue(nameof(DecimalPlaces), DecimalPlaces);
		}

		#endregion IMsgEncodable Methods

		#region Methods

		public string FormatValue(decimal value)
		{
			// Working on the absolute value keeps the number text unsigned, so the negative style
			// is added once at the end.
			decimal av = decimal.Abs(value);

			string vtext = "";

			if (DecimalPlaces >= 0)
			{
				if (AddCommas)
					vtext = av.ToString("N" + DecimalPlaces);
				else
					vtext = av.ToString("F" + DecimalPlaces);
			}
			else if (DecimalPlaces == -3)
			{
				// Scales to thousands: 1,234,500 becomes 1234.5, and midpoint rounding away from
				// zero gives 1,235.
				av = decimal.Round(av / 1000, 0, MidpointRounding.AwayFromZero);
				if (AddCommas)
					vtext = av.ToString("N0");
				else
					vtext = av.ToString("F0");
			}
			else if (DecimalPlaces == -6)
			{
				// Scales to millions with two decimals: 2,345,000 becomes 2.345, which rounds to
				// 2.35.
				av = decimal.Round(av / 1000000, 2, MidpointRounding.AwayFromZero);
				if (AddCommas)
					vtext = av.ToString("N2");
				else
					vtext = av.ToString("F2");
			}

			if (AddDollarSign)
				vtext = "$" + vtext;

			string ret = vtext;
			// The unrounded value decides this, so -400 with DecimalPlaces -3 shows as -0.
			if (value < 0)
			{
				switch (NegativeFormat)
				{
					case NegativeFormat.MinusSign:
						ret = "-" + ret;
						break;
					case NegativeFormat.Parentheses:
						ret = "(" + ret + ")";
						break;
				}
			}
			else if (value == 0)
			{
				switch (ZeroFormat)
				{
					case ZeroFormat.Blank:
						ret = "";
						break;
					case ZeroFormat.Dash:
						ret = "-";
						break;
				}
			}

			return ret;
		}

		#endregion Methods
	}
}
