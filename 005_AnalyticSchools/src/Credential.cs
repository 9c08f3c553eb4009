/*
 * Holds a credential's ID, code and title, with a readable text form and conversion to and from a
 * message map.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
	public class Credential : IMsgEncodable
	{
		public int      CredID { get; set; }
        public string   Code { get; set; } = "";
        public string   Title { get; set; } = "";


		public Credential()
		{
            Clear();
		}

        /// <summary>
        /// "Code - Title" when a code is set, for example "A1 - Reading"; with an empty code, only
        /// the title.
        /// </summary>
        public override string ToString()
        {
            if (Code == "")
                return Title;
            else
                return Code + " - " + Title;
        }

        public virtual void Clear()
        {
            CredID = 0;
            Code = "";
            Title = "";
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("CredID", CredID);
            map.PutValue("Code", Code);
            map.PutValue("Title", Title);

            return map;
        }


        public void MsgDecode(MsgData data)
        {
            // Clear runs first, so keys missing from the map come back as 0 or empty strings.
            Clear();

            MsgDataMap map = data as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            CredID = map.GetValue("CredID", CredID);
            Code = map.GetValue("Code", Code);
            Title = map.GetValue("Title", Title);
        }
	}
}
