/*
 * Extends DocumentSettings with a year that is added to and read from the same message map as the
 * base settings.
 */
using System.Collections.Generic;
using Analytic.Engine;


namespace Analytic.Schools
{
    public class ContractsDocumentSettings : DocumentSettings
    {
        public int Year { get; set; }


        /// <summary>
        /// The default setup has one participant, the employee, with no action and two
        /// notifications: one on DocumentReady and one ReminderPendingExpiration reminder whose
        /// Parameter is "2".
        /// </summary>
        public ContractsDocumentSettings()
        {
            Participants = new List<DocumentParticipant>() {
                    new DocumentParticipant() {
                        Type = DocumentParticipantType.Employee,
                        Action = DocumentParticipantAction.None,
                        Notifications = new List<DocumentNotification>(){
                            new DocumentNotification() {
                                Trigger = DocumentNotificationTrigger.DocumentReady
                            },
                            new DocumentNotification() {
                                Trigger = DocumentNotificationTrigger.ReminderPendingExpiration,
                                Parameter = "2"
                            }
                        }
                    }
                };
        }

        /// <summary>
        /// This constructor leaves the default participants unset and relies on the decoded data
        /// for them.
        /// </summary>
        public ContractsDocumentSettings(MsgData data)
        {
            MsgDecode(data);
        }




        public override MsgData MsgEncode()
        {
            // The base encoding must be a map for Year to be added; otherwise MsgDataTypeException
            // is thrown.
            MsgDataMap map = base.MsgEncode() as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            map.PutValue("Year", Year);

            return map;
        }
        public override void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            // Year is read before the base decode runs, and a missing key leaves the current Year
            // in place.
            Year = map.GetValue("Year", Year);

            base.MsgDecode(map);
        }
    }
}
