/*
 * Defines the data model for a document that moves through a signing workflow: its fields,
 * signatures, parameters, metadata, ordered participants and settings. Every type except
 * DocumentWebIdentifier implements IMsgEncodable, so each writes its state into a MsgDataMap and
 * rebuilds itself from one. Parent objects nest their children's maps as arrays. Each decode
 * starts with Clear, so keys missing from the input fall back to the defaults that Clear sets.
 * DocumentData also works out workflow progress: whether every required field is filled and which
 * participant in list order is due to act next.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Analytic.Engine;
using System.Linq;

namespace Analytic.Schools
{
    /// <summary>
    /// Holds one document instance: fields keyed by name, collected signatures, ordered
    /// participants and steps, and three state flags. Completion and the current participant are
    /// recomputed from these collections on each access, not stored.
    /// </summary>
    public class DocumentData : IMsgEncodable
    {
        /// <summary>
        /// Sentinel returned by CurrentParticipantIndex when the participant list is empty. Both
        /// sentinels are negative so they never clash with a real list index.
        /// </summary>
        public const int NoParticipants = -1;
        /// <summary>
        /// Sentinel returned by CurrentParticipantIndex when every participant has ActionPerformed
        /// set.
        /// </summary>
        public const int AllParticipantsComplete = -2;

        // Persistent data

        public Dictionary < string, DocumentField> Fields { get; set; } = new Dictionary<string, DocumentField>();
        public List<DocumentSignatureData> Signatures { get; set; } = new List<DocumentSignatureData>();
        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> Metadata { get; set; } = new Dictionary<string, string>();
        public List<DocumentParticipant> Participants { get; set; } = new List<DocumentParticipant>();
        public List<DocumentStep> Steps { get; set; } = new List<DocumentStep>();
        public bool IsEncrypted { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsFlattened { get; set; }

        // Calculated values

        public IEnumerable<DocumentField> RequiredFields => Fields.Values.Where(f => f.IsRequired).ToArray();

        /// <summary>
        /// True only when every required field is satisfied and every participant is complete. A
        /// participant counts as complete when its action was performed or its Action is None. With
        /// no participants, All returns true, so completion then depends on the fields alone.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                var required = RequiredFields;
                // A required field passes if its Value is not the empty string or if some
                // signature's Field exactly equals its Key. This comparison is case-sensitive,
                // while GetSignature ignores case.
                var fields = required.All(rf => rf.Value != "" || Signatures.Any(s => s.Field == rf.Key));
                // Example: required fields are all filled, and the participants have Action None
                // and a performed action, so the result is true. If one participant has an action
                // that is not yet performed, the result is false.
                return fields ? Participants.All(p => p.IsParticipantComplete) : false;
            }
        }

        /// <summary>
        /// Position of the first participant in list order whose ActionPerformed is false. Only
        /// ActionPerformed is checked, so a participant with Action None still holds the turn until
        /// it is marked performed.
        /// </summary>
        public int CurrentParticipantIndex
        {
            get
            {
                if (Participants.Count() == 0) return NoParticipants;

                // Counts leading participants that have acted and stops at the first one that has
                // not. For [performed, performed, not performed] the count stops at 2, which is
                // the index returned.
                var index = 0;
                foreach (var participant in Participants)
                {
                    if (!participant.ActionPerformed)
                    {
                        break;
                    }
                    index++;
                }
                // If the loop passed every participant without breaking, index equals Count.
                // Example: three participants, all performed, gives 3, which is mapped to
                // AllParticipantsComplete (-2).
                if (index >= Participants.Count())
                {
                    return AllParticipantsComplete;
                }
                return index;
            }
        }

        /// <summary>
        /// Resolves CurrentParticipantIndex to the participant object. Returns null when there are
        /// no participants or when all have acted, because both sentinels are negative.
        /// </summary>
        public DocumentParticipant CurrentParticipant
        {
            get
            {
                var index = CurrentParticipantIndex;
                if (index < 0) return null;
                if (index >= Participants.Count) return null;
                return Participants[index];
            }
        }
        
        /// <summary>
        /// Resets the document to an empty state. The collections are cleared in place, so existing
        /// references to them see the change.
        /// </summary>
        public void Clear()
        {
            Fields.Clear();
            Signatures.Clear();
            Parameters.Clear();
            Metadata.Clear();
            Participants.Clear();
            Steps.Clear();
            IsEncrypted = false;
            IsReadOnly = false;
            IsFlattened = false;
        }

        /// <summary>
        /// Finds the first signature whose Field matches the given name, ignoring case, or null if
        /// none matches.
        /// </summary>
        public DocumentSignatureData GetSignature(string field)
        {
            return Signatures.FirstOrDefault(x => x.Field.EqualsNoCase(field));
        }

        /// <summary>
        /// Updates only a field that already exists under this exact dictionary key. An unknown key
        /// is silently ignored, and no new field is created.
        /// </summary>
        public void SetFieldValue(string key, string value)
        {
            if (Fields.TryGetValue(key, out var field))
            {
                field.Value = value;
            }
        }

        /// <summary>
        /// Marks an existing field as holding a signature image. As with SetFieldValue, a missing
        /// key does nothing.
        /// </summary>
        public void SetFieldValueSignatureImage(string key)
        {
            if (Fields.TryGetValue(key, out var field))
            {
                field.IsSignatureImage = true;
            }
        }

        /// <summary>
        /// Replaces the participant list with copies of the given participants, each with
        /// ActionPerformed reset to false, so the workflow starts again from the first participant.
        /// The copies take their own notification list, so later edits do not reach the source
        /// objects.
        /// </summary>
        public void LoadParticipants(IEnumerable<DocumentParticipant> participants)
        {
            Participants.Clear();
            foreach (var participant in participants)
            {
                Participants.Add(new DocumentParticipant(participant) { ActionPerformed = false });
            }
        }

        /// <summary>
        /// Rebuilds the whole document from a map. Clear runs before the type check, so a non-map
        /// input throws MsgDataTypeException and leaves this object emptied.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map)) throw new MsgDataTypeException(GetType().Name);

            var arr = map.GetArray("FieldArray");
            if (arr != null)
            {
                // The dictionary is re-keyed by each decoded field's Key. Two entries with the
                // same Key make ToDictionary throw. If FieldArray is absent, Fields stays empty
                // from Clear.
                Fields = arr.DecodeToList<DocumentField>().ToDictionary(f => f.Key, f => f);
            }
            // A missing array yields a new empty list, so these collections are never null after
            // decoding.
            Signatures = map.GetArray("SignatureArray")?.DecodeToList<DocumentSignatureData>() ?? new List<DocumentSignatureData>();
            var parametersMap = map.GetMap("ParametersMap");
            // Entries are merged into the dictionaries emptied by Clear. A key whose value cannot
            // be read becomes an empty string.
            if (parametersMap != null) foreach (var key in parametersMap.Keys) Parameters[key] = parametersMap.GetValue(key, "");
            var metadataMap = map.GetMap("MetadataMap");
            if (metadataMap != null) foreach (var key in metadataMap.Keys) Metadata[key] = metadataMap.GetValue(key, "");
            Steps = map.GetArray("StepArray")?.DecodeToList<DocumentStep>() ?? new List<DocumentStep>();
            Participants = map.GetArray("ParticipantArray")?.DecodeToList<DocumentParticipant>() ?? new List<DocumentParticipant>();
            // Because Clear has just run, the defaults passed here are false, so a missing flag
            // decodes as false.
            IsEncrypted = map.GetValue("IsEncrypted", IsEncrypted);
            IsReadOnly = map.GetValue("IsReadOnly", IsReadOnly);
            IsFlattened = map.GetValue("IsFlattened", IsReadOnly);
        }

        /// <summary>
        /// Writes the document as a map whose keys mirror the ones MsgDecode reads, so encoding and
        /// then decoding restores the same data.
        /// </summary>
        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            // Fields are written in Key order, so the output does not depend on dictionary
            // enumeration order. Only the field objects are stored; decoding re-keys them by Key.
            map.PutItem("FieldArray", MsgDataArray.CreateFromObjects(Fields.Values.OrderBy(f => f.Key)));
            map.PutItem("SignatureArray", MsgDataArray.CreateFromObjects(Signatures));
            var parametersMap = new MsgDataMap();
            foreach (var kv in Parameters) parametersMap.PutValue(kv.Key, kv.Value);
            map.PutItem("ParametersMap", parametersMap);
            var metadataMap = new MsgDataMap();
            foreach (var kv in Metadata) metadataMap.PutValue(kv.Key, kv.Value);
            map.PutItem("MetadataMap", metadataMap);
            map.PutItem("StepArray", MsgDataArray.CreateFromObjects(Steps));
            map.PutItem("ParticipantArray", MsgDataArray.CreateFromObjects(Participants));
            map.PutValue("IsEncrypted", IsEncrypted);
            map.PutValue("IsReadOnly", IsReadOnly);
            map.PutValue("IsFlattened", IsFlattened);
            return map;
        }
    }

    /// <summary>
    /// One named form field with its value, type, required flag, owning participant type and
    /// selectable options.
    /// </summary>
    public class DocumentField : IMsgEncodable
    {
        public string Key { get; set; } = "";
        public string Value { get; set; } = "";
        public string OriginalFieldKey { get; set; } = "";
        public string StandardFieldKey { get; set; } = "";
        /// <summary>
        /// Stored as the enum's name, so renaming an enum member stops older encoded values from
        /// parsing.
        /// </summary>
        public DocumentDataFieldType Type { get; set; }
        public bool IsRequired { get; set; }
        public DocumentParticipantType ParticipantType { get; set; }
        public List<string> FieldOptions { get; set; } = new List<string>();
        public bool IsSignatureImage { get; set; }

        /// <summary>
        /// Both constructors call Clear, so every property starts from the same defaults. The
        /// two-argument form then sets only Key and Value.
        /// </summary>
        public DocumentField() { Clear(); }
        public DocumentField(string key, string value) { Clear(); Key = key; Value = value; }
        public void Clear()
        {
            Key = "";
            OriginalFieldKey = "";
            StandardFieldKey = "";
            Value = "";
            Type = DocumentDataFieldType.Text;
            IsRequired = false;
            ParticipantType = DocumentParticipantType.None;
            FieldOptions.Clear();
            IsSignatureImage = false;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map)) throw new MsgDataTypeException(GetType().Name);
            Key = map.GetValue("Key", Key);
            OriginalFieldKey = map.GetValue("OriginalFieldKey", OriginalFieldKey);
            StandardFieldKey = map.GetValue("StandardFieldKey", StandardFieldKey);
            Value = map.GetValue("Value", Value);
            // The current Type name (Text, after Clear) is the default. A missing or unrecognised
            // name makes TryParse fail, and the field stays Text.
            if (Enum.TryParse<DocumentDataFieldType>(map.GetValue("Type", Type.ToString()), out var dft)) Type = dft;
            IsRequired = map.GetValue("IsRequired", IsRequired);
            if (Enum.TryParse<DocumentParticipantType>(map.GetValue("ParticipantType", ParticipantType.ToString()), out var dpt)) ParticipantType = dpt;
            // Options are read only when the key is present. Otherwise the list stays empty from
            // Clear.
            if (map.ContainsKey("FieldOptionsArray")) FieldOptions.MsgDecode(map.GetItem("FieldOptionsArray"));
            IsSignatureImage = map.GetValue("IsSignatureImage", IsSignatureImage);
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("Key", Key);
            map.PutValue("OriginalFieldKey", OriginalFieldKey);
            map.PutValue("StandardFieldKey", StandardFieldKey);
            map.PutValue("Value", Value);
            map.PutValue("Type", Type.ToString());
            map.PutValue("IsRequired", IsRequired);
            map.PutValue("ParticipantType", ParticipantType.ToString());
            // FieldOptionsArray is always written, even when the list is empty.
            map.PutItem("FieldOptionsArray", FieldOptions.MsgEncode());
            map.PutValue("IsSignatureImage", IsSignatureImage);
            return map;
        }
    }

    /// <summary>
    /// One notification attached to a participant: a trigger, a parameter, a recipient, whether it
    /// has been sent and whether to attach the file.
    /// </summary>
    public class DocumentNotification : IMsgEncodable
    {
        public DocumentNotificationTrigger Trigger { get; set; }
        public string Parameter { get; set; } = "";
        public bool WasSent { get; set; }
        public string Recipient { get; set; } = "";
        public bool IncludeFileAttachment { get; set; }
        public DocumentNotification() { Clear(); }
        /// <summary>
        /// Copies every value from another notification. DocumentParticipant's copy constructor
        /// uses this to duplicate its notification list.
        /// </summary>
        public DocumentNotification(DocumentNotification notification)
        {
            Trigger = notification.Trigger;
            Parameter = notification.Parameter;
            WasSent = notification.WasSent;
            Recipient = notification.Recipient;
            IncludeFileAttachment = notification.IncludeFileAttachment;
        }
        public void Clear()
        {
            Trigger = DocumentNotificationTrigger.None;
            Parameter = "";
            Recipient = "";
            WasSent = false;
            IncludeFileAttachment = false;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map)) throw new MsgDataTypeException(GetType().Name);
            // An unknown trigger name leaves Trigger at None, which Clear set.
            if (Enum.TryParse<DocumentNotificationTrigger>(map.GetValue("Trigger", Trigger.ToString()), out var dnt)) Trigger = dnt;
            Parameter = map.GetValue("Parameter", Parameter);
            WasSent = map.GetValue("WasSent", WasSent);
            Recipient = map.GetValue("Recipient", Recipient);
            IncludeFileAttachment = map.GetValue("IncludeFileAttachment", IncludeFileAttachment);
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("Trigger", Trigger.ToString());
            map.PutValue("Parameter", Parameter);
            map.PutValue("WasSent", WasSent);
            map.PutValue("Recipient", Recipient);
            map.PutValue("IncludeFileAttachment", IncludeFileAttachment);
            return map;
        }
    }

    /// <summary>
    /// One person in the workflow, identified by EmpID (-1 when unset), with the action expected of
    /// them, whether they have performed it and the notifications to send.
    /// </summary>
    public class DocumentParticipant : IMsgEncodable
    {
        public int EmpID { get; set; } = -1;
        public DocumentParticipantType Type { get; set; }
        public DocumentParticipantAction Action { get; set; }
        public string Name { get; set; } = "";
        public string Initials { get; set; } = "";
        public string Email { get; set; } = "";
        public bool ActionPerformed { get; set; }
        /// <summary>
        /// A public field rather than a property. It is replaced wholesale by the copy constructor
        /// and by MsgDecode when the array is present.
        /// </summary>
        public List<DocumentNotification> Notifications = new List<DocumentNotification>();
        public bool PostOnPortal { get; set; } = true;
        /// <summary>
        /// A participant with Action None needs to do nothing, so it counts as complete even when
        /// ActionPerformed is false.
        /// </summary>
        public bool IsParticipantComplete => ActionPerformed || Action == DocumentParticipantAction.None;
        public DocumentParticipant() { Clear(); }
        /// <summary>
        /// Copies all values and builds a new list of new notification objects, so changes to the
        /// copy's notifications do not reach the original participant.
        /// </summary>
        public DocumentParticipant(DocumentParticipant participant)
        {
            Type = participant.Type;
            Action = participant.Action;
            ActionPerformed = participant.ActionPerformed;
            Email = participant.Email;
            Name = participant.Name;
            EmpID = participant.EmpID;
            Initials = participant.Initials;
            PostOnPortal = participant.PostOnPortal;
            Notifications = participant.Notifications.Select(n => new DocumentNotification(n)).ToList();
        }
        public void Clear()
        {
            Type = DocumentParticipantType.None;
            Action = DocumentParticipantAction.None;
            ActionPerformed = false;
            EmpID = -1;
            Name = "";
            Initials = "";
            Email = "";
            PostOnPortal = true;
            Notifications.Clear();
        }

        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map)) throw new MsgDataTypeException(GetType().Name);
            if (Enum.TryParse<DocumentParticipantType>(map.GetValue("Type", Type.ToString()), out var type)) Type = type;
            if (Enum.TryParse<DocumentParticipantAction>(map.GetValue("Action", Action.ToString()), out var action)) Action = action;
            ActionPerformed = map.GetValue("ActionPerformed", ActionPerformed);
            EmpID = map.GetValue("EmpID", EmpID);
            Name = map.GetValue("Name", Name);
            Initials = map.GetValue("Initials", Initials);
            Email = map.GetValue("Email", Email);
            PostOnPortal = map.GetValue("PostOnPortal", PostOnPortal);
            // If NotificationArray is absent, the list emptied by Clear is kept rather than
            // replaced.
            Notifications = map.GetArray("NotificationArray")?.DecodeToList<DocumentNotification>() ?? Notifications;
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("Type", Type.ToString());
            map.PutValue("Action", Action.ToString());
            map.PutValue("ActionPerformed", ActionPerformed);
            map.PutValue("EmpID", EmpID);
            map.PutValue("Name", Name);
            map.PutValue("Initials", Initials);
            map.PutValue("Email", Email);
            map.PutValue("PostOnPortal", PostOnPortal);
            map.PutItem("NotificationArray", MsgDataArray.CreateFromObjects(Notifications));
            return map;
        }
    }

    /// <summary>
    /// Settings that describe a document: identity, ownership, folder, expiry, how employees are
    /// selected, participants and custom fields. The three CreateSettings subclasses reuse these
    /// members.
    /// </summary>
    public class DocumentSettings : IMsgEncodable
    {
        // Persistent data

        public int ID { get; set; }
        public string Client { get; set; } = "";
        public string Title { get; set; } = "";
        public int FolderID { get; set; }
        public string UserID { get; set; } = "";
        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;
        /// <summary>
        /// Clear, which the constructor calls, resets this to null, so a new instance starts with
        /// null and not with the 0 given here.
        /// </summary>
        public int? DocumentFormID { get; set; } = 0;
        public bool IsPublic { get; set; } = true;
        public bool IsLocked { get; set; }
        public string EmpDocumentTitle { get; set; } = "";
        public List<DocumentParticipant> Participants { get; set; } = new List<DocumentParticipant>();
        public DateTime ExpirationDate { get; set; } = StandardValues.DefaultMaxDate;
        public bool UseEmployeeFoundSet { get; set; }
        public bool UsePositionFoundSet { get; set; }
        public bool UseCurrentEmployeeOnly { get; set; } = true;
        public List<DocumentCustomField> CustomFields { get; set; } = new List<DocumentCustomField>();

        // Construction

        public DocumentSettings() { Clear(); }

        /// <summary>
        /// Builds settings from JSON text. When CreateFromJsonText returns null, an empty map is
        /// decoded instead, which yields default settings because BaseData is missing.
        /// </summary>
        public static DocumentSettings FromJson(string json)
        {
            var settings = new DocumentSettings();
            settings.MsgDecode(MsgData.CreateFromJsonText(json) ?? new MsgDataMap());
            return settings;
        }

        public void Clear()
        {
            ID = 0;
            Client = "";
            UserID = "";
            FolderID = 0;
            Title = "";
            Timestamp = StandardValues.DefaultDate;
            DocumentFormID = null;
            IsPublic = true;
            IsLocked = false;
            EmpDocumentTitle = "";
            Participants.Clear();
            UseEmployeeFoundSet = false;
            UsePositionFoundSet = false;
            UseCurrentEmployeeOnly = true;
            CustomFields.Clear();
        }

        // MsgEncodable
        public virtual MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            var baseMap = new MsgDataMap();
            map.PutItem("BaseData", baseMap);
            baseMap.PutValue("ID", ID);
            baseMap.PutValue("Client", Client);
            baseMap.PutValue("FolderID", FolderID);
            baseMap.PutValue("Title", Title);
            baseMap.PutValue("IsPublic", IsPublic);
            baseMap.PutValue("IsLocked", IsLocked);
            baseMap.PutValue("UserID", UserID);
            baseMap.PutValue("Timestamp", Timestamp);
            // A null form ID is written as -1, which MsgDecode turns back into null.
            baseMap.PutValue("DocumentFormID", DocumentFormID ?? -1);
            baseMap.PutValue("ExpirationDate", ExpirationDate);
            baseMap.PutValue("EmpDocumentTitle", EmpDocumentTitle);
            baseMap.PutValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
            baseMap.PutValue("UsePositionFoundSet", UsePositionFoundSet);
            baseMap.PutValue("UseCurrentEmployeeOnly", UseCurrentEmployeeOnly);
            baseMap.PutItem("ParticipantArray", MsgDataArray.CreateFromObjects(Participants));
            baseMap.PutItem("CustomFieldArray", MsgDataArray.CreateFromObjects(CustomFields));
            return map;
        }

        /// <summary>
        /// Reads values only from the BaseData sub-map. If that sub-map is absent, the method
        /// returns early and leaves the defaults set by Clear.
        /// </summary>
        public virtual void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map)) throw new Engine.MsgDataTypeException(GetType().Name);
            var baseMap = map.GetMap("BaseData");
            if (baseMap == null) return;
            ID = baseMap.GetValue("ID", ID);
            Client = baseMap.GetValue("Client", Client);
            FolderID = baseMap.GetValue("FolderID", FolderID);
            Title = baseMap.GetValue("Title", Title);
            UserID = baseMap.GetValue("UserID", UserID);
            Timestamp = baseMap.GetValue("Timestamp", Timestamp);
            // Any stored value of 0 or less is treated as no form. Example: 7 decodes to 7, while
            // 0 or -1 decodes to null.
            var id = baseMap.GetValue("DocumentFormID", DocumentFormID ?? -1);
            DocumentFormID = id > 0 ? id : (int?)null;
            IsPublic = baseMap.GetValue("IsPublic", IsPublic);
            IsLocked = baseMap.GetValue("IsLocked", IsLocked);
            EmpDocumentTitle = baseMap.GetValue("EmpDocumentTitle", EmpDocumentTitle);
            ExpirationDate = baseMap.GetValue("ExpirationDate", ExpirationDate);
            UseEmployeeFoundSet = baseMap.GetValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
            UsePositionFoundSet = baseMap.GetValue("UsePositionFoundSet", UsePositionFoundSet);
            UseCurrentEmployeeOnly = baseMap.GetValue("UseCurrentEmployeeOnly", UseCurrentEmployeeOnly);
            // A missing array gives a new empty list, so Participants and CustomFields are never
            // null after decoding.
            Participants = baseMap.GetArray("ParticipantArray")?.DecodeToList<DocumentParticipant>() ?? new List<DocumentParticipant>();
            CustomFields = baseMap.GetArray("CustomFieldArray")?.DecodeToList<DocumentCustomField>() ?? new List<DocumentCustomField>();
        }


        /// <summary>
        /// Maps a document type to its settings class. Any type not listed here gets a plain
        /// DocumentSettings.
        /// </summary>
        public static DocumentSettings CreateSettings(DocumentType type)
        {
            switch (type)
            {
                case DocumentType.Contracts:
                    return new ContractsDocumentSettings();
                case DocumentType.Test:
                    return new TestDocumentSettings();
                case DocumentType.AssignmentLetter:
                    return new AssignmentsDocumentSettings();
                default:
                    return new DocumentSettings();
            }
        }
    }

    /// <summary>
    /// Records one signature: the field it fills, the signer's participant type and name, when it
    /// was made and whether it was electronic.
    /// </summary>
    public class DocumentSignatureData : IMsgEncodable
    {
        public string Field { get; set; } = "";
        public DocumentParticipantType ParticipantType { get; set; }
        public string Name { get; set; } = "";
        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;
        public bool IsElectronicSignature { get; set; }
        public DocumentSignatureData() {}
        /// <summary>
        /// Leaves Timestamp at the default date and IsElectronicSignature false. The five-argument
        /// form defaults the electronic flag to true.
        /// </summary>
        public DocumentSignatureData(DocumentParticipantType participantType, string field, string name)
        {
            ParticipantType = participantType;
            Field = field;
            Name = name;
        }
        public DocumentSignatureData(DocumentParticipantType participantType, string field, string name, DateTime timestamp, bool isElectronicSignature = true)
        {
            ParticipantType = participantType;
            Field = field;
            Name = name;
            Timestamp = timestamp;
            IsElectronicSignature = isElectronicSignature;
        }
        public void Clear()
        {
            ParticipantType = DocumentParticipantType.None;
            Field = "";
            Name = "";
            Timestamp = StandardValues.DefaultDate;
            IsElectronicSignature = false;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map)) throw new MsgDataTypeException(GetType().Name);
            if (Enum.TryParse<DocumentParticipantType>(map.GetValue("ParticipantType", ParticipantType.ToString()), out var dpt)) ParticipantType = dpt;
            Field = map.GetValue("Field", Field);
            Name = map.GetValue("Name", Name);
            // Timestamp uses the default date when the key is missing.
            Timestamp = map.GetValue("Timestamp", Timestamp);
            IsElectronicSignature = map.GetValue("IsElectronicSignature", IsElectronicSignature);
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("ParticipantType", ParticipantType.ToString());
            map.PutValue("Field", Field);
            map.PutValue("Name", Name);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("IsElectronicSignature", IsElectronicSignature);
            return map;
        }
    }

    /// <summary>
    /// Carries the values that identify a document for a given employee and client. It is not
    /// IMsgEncodable, so it has no MsgData round-trip here. IsDirectSign defaults to true.
    /// </summary>
    public class DocumentWebIdentifier
    {
        public int EmpID { get; set; }
        public int DocumentID { get; set; }
        public string Client { get; set; } = "";
        public string Subsystem { get; set; } = "";
        public bool IsDirectSign { get; set; } = true;
    }

    /// <summary>
    /// A typed email address holding two free-form strings, with no validation of the address.
    /// </summary>
    public class EmailAddress : IMsgEncodable
    {
        public string Type { get; set; } = "";
        public string Address { get; set; } = "";
        public EmailAddress() { }
        public EmailAddress(string type, string address)
        {
            Type = type;
            Address = address;
        }
        public void Clear()
        {
            Type = "";
            Address = "";
        }
        public MsgData MsgEncode()
        {
            var data = new MsgDataMap();
            data.PutValue("Type", Type);
            data.PutValue("Address", Address);
            return data;
        }

        /// <summary>
        /// A missing Type or Address decodes as an empty string.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map)) throw new MsgDataTypeException(GetType().Name);
            Type = map.GetValue("Type", Type);
            Address = map.GetValue("Address", Address);
        }
    }
}
