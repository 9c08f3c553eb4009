/*
 * Carries the options for a benefit census run: file bytes, a benefit type and a retiree flag.
 * They are encoded as one JSON string inside a scalar message value, and Newtonsoft writes the
 * byte array as base64.
 */
using Analytic.Engine;

using Newtonsoft.Json;

namespace Analytic.Schools
{
	public class BenefitCensusOptions : IMsgEncodable
	{
		public byte[] FileBytes { get; set; } = new byte[0];

		public string BenefitType { get; set; } = "";

		public bool IncludeRetiree { get; set; }

		public BenefitCensusOptions()
		{
		}

		public void CopyFrom(BenefitCensusOptions other)
		{
			// The byte array is shared with other, not copied.
			this.FileBytes = other.FileBytes;
			this.BenefitType = other.BenefitType;
			this.IncludeRetiree = other.IncludeRetiree;
		}

		//
		// IMsgEncodable
		//

		public void MsgDecode(MsgData data)
		{
			// Data that is not a scalar, or JSON that deserializes to null, leaves the current
			// values unchanged.
			if (!(data is MsgDataScalar scalar))
				return;

			var options = JsonConvert.DeserializeObject<BenefitCensusOptions>(scalar.Data);
			if (options == null)
				return;

			this.CopyFrom(options);
		}

		public MsgData MsgEncode()
		{
			return new MsgDataScalar(JsonConvert.SerializeObject(this));
		}
	}
}
