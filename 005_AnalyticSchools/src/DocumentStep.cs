/*
 * Holds one workflow step's kind, performer and completion time, resets every field to a None or
 * default-date baseline, and converts to and from a keyed map message. Decoding clears first, so
 * any key absent from the map leaves that field at its baseline rather than at its previous value.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DocumentStep : IMsgEncodable
    {
        #region Public Properties
        public DocumentStepType Type { get; set; }
        public DocumentParticipantType ParticipantType { get; set; }
        public DateTime Timestamp { get; set; }
        public bool IsCompleted
        {
            get
            {
                // Completion depends only on Timestamp; Type and ParticipantType play no part.
                return !Timestamp.IsDefault();
            }
        }
        #endregion
        #region Public Constructor Methods
        public DocumentStep()
        {
            Clear();
        }
        #endregion
        #region Public Methods
        public void Clear()
        {
            Type = DocumentStepType.None;
            ParticipantType = DocumentParticipantType.None;
            Timestamp = StandardValues.DefaultDate;
        }
        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap dm = data as MsgDataMap;
            if (dm == null)
            {
                // A message that is not a map is rejected here, after Clear has already reset the
                // fields.
                throw new MsgDataTypeException(GetType().Name);
            }

            DocumentStepType newType;
            // The fallback is the cleared Type, None, so a missing key or unparseable text also
            // leaves Type at None.
            if (Enum.TryParse(dm.GetValue("Type", Type.ToString()), out newType))
            {
                Type = newType;
            }

            DocumentParticipantType newParticipantType;
            if (Enum.TryParse(dm.GetValue("ParticipantType", ParticipantType.ToString()), out newParticipantType))
            {
                ParticipantType = newParticipantType;
            }

            Timestamp = dm.GetValue("Timestamp", Timestamp);
        }
        public MsgData MsgEncode()
        {
            MsgDataMap dm = new MsgDataMap();
            dm.PutValue("Type", Type.ToString());
            dm.PutValue("ParticipantType", ParticipantType.ToString());
            dm.PutValue("Timestamp", Timestamp);
            return dm;
        }
        #endregion
    }
}
