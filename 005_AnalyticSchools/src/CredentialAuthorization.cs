/*
 * Holds one credential authorization: its code and description, the subject it covers, and a major
 * or minor marker. Each instance gets a new GUID string as its ID when it is created.
 */
using System;

using Analytic.Engine;

namespace Analytic.Schools
{
	public class CredentialAuthorization : IMsgEncodable
	{
        /// <summary>
        /// ID is generated per instance, and neither Clear nor the message map touches it, so a
        /// decoded object keeps the GUID created when it was built, not the one from the object
        /// that was encoded.
        /// </summary>
        public string   ID { get; set; } = Guid.NewGuid().ToString();
        public string   Code { get; set; } = "";
        public string   Description { get; set; } = "";
        public int      SubjectID { get; set; }
        public string   SubjectCode { get; set; } = "";
        public string   SubjectDescription { get; set; } = "";
        public string   MajorMinor { get; set; } = "";
        
        
        
        public CredentialAuthorization()
		{
            Clear();
		}

        /// <summary>
        /// Resets everything except ID.
        /// </summary>
        public virtual void Clear()
        {
            Code = "";
            Description = "";
            SubjectID = 0;
            SubjectCode = "";
            SubjectDescription = "";
            MajorMinor = "";
        }




        /// <summary>
        /// ID is not among the keys written here.
        /// </summary>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Code", Code);
            map.PutValue("Description", Description);
            map.PutValue("SubjectID", SubjectID);
            map.PutValue("SubjectCode", SubjectCode);
            map.PutValue("SubjectDescription", SubjectDescription);
            map.PutValue("MajorMinor", MajorMinor);

            return map;
        }


        public void MsgDecode(MsgData data)
        {
            // Clear runs first, so keys missing from the map come back as 0 or empty strings.
            Clear();

            MsgDataMap map = data as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            Code = map.GetValue("Code", Code);
            Description = map.GetValue("Description", Description);
            SubjectID = map.GetValue("SubjectID", SubjectID);
            SubjectCode = map.GetValue("SubjectCode", SubjectCode);
            SubjectDescription = map.GetValue("SubjectDescription", SubjectDescription);
            MajorMinor = map.GetValue("MajorMinor", MajorMinor);
        }
    }
}
