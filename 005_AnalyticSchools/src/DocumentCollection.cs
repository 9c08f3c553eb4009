/*
 * A collection of documents of one type, with a title, status, expiry, storage paths, settings,
 * per-employee items, form field names and optional byte payloads for the original form, the
 * display form and a signature image. MsgEncode writes enums by name and items as an array of
 * DocumentCollectionItem maps, and writes each byte payload only when it is non-null. MsgDecode
 * checks the input type before calling Clear, then reads every key with the cleared values as
 * fallbacks. Settings is rebuilt through DocumentSettings.CreateSettings from the already-decoded
 * DocumentType, so DocumentType must be decoded before the settings.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DocumentCollection : IMsgEncodable
    {
        public enum CollectionStatus { None, Building, Active, Complete, Archived, Archiving }
        public DocumentType DocumentType { get; set; }
        public int ID { get; set; } = 0;
        public int FolderID { get; set; } = 0;
        public string Title { get; set; } = "";
        public string UserID { get; set; } = "";
        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;
        public bool IsGenerated { get; set; } = false;
        /// <summary>
        /// Clear does not reset this date, so decoding a map without LastActionDate keeps the prior
        /// value.
        /// </summary>
        public DateTime LastActionDate { get; set; } = StandardValues.DefaultDate;
        public DocumentParticipantAction EmployeeActionRequired { get; set; }
        public DateTime ExpirationDate { get; set; } = StandardValues.DefaultMaxDate;
        public string BucketPath { get; set; } = "";
        /// <summary>
        /// Both the initializer and Clear use Active, so a collection decoded without a parseable
        /// Status ends up Active, not None.
        /// </summary>
        public CollectionStatus Status { get; set; } = CollectionStatus.Active;
        public DocumentSettings Settings { get; set; } = new DocumentSettings();
        public List<DocumentCollectionItem> Items { get; set; } = new List<DocumentCollectionItem>();
        public List<string> FormFields { get; set; } = new List<string>();
        /// <summary>
        /// Null means no payload: MsgEncode omits the key and MsgDecode leaves the property null.
        /// </summary>
        public byte[] OriginalFormBytes { get; set; }
        public bool IsOriginalFormPdf { get; set; }  //Fite Type
        public byte[] DisplayFormBytes { get; set; }
        public byte[] SignatureImageBytes { get; set; }
        public string SignatureImageBucketPath { get; set; } = "";

        public DocumentCollection() { Clear(); }
        public void Clear()
        {
            DocumentType = DocumentType.None;
            ID = 0;
            FolderID = 0;
            Title = "";
            UserID = "";
            Timestamp = StandardValues.DefaultDate;
            IsGenerated = false;
            Status = CollectionStatus.Active;
            EmployeeActionRequired = DocumentParticipantAction.None;
            ExpirationDate = StandardValues.DefaultMaxDate;
            BucketPath = "";
            SignatureImageBucketPath = "";
            // Settings is replaced with a new plain DocumentSettings rather than cleared in place,
            // so earlier references to it keep their contents.
            Settings = new DocumentSettings();
            Items.Clear();
            FormFields.Clear();
            OriginalFormBytes = null;
            IsOriginalFormPdf = false;
            DisplayFormBytes = null;
            SignatureImageBytes = null;
        }
        public MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("DocumentType", DocumentType.ToString());
            data.PutValue("Status", Status.ToString());
            data.PutValue("ID", ID);
            data.PutValue("FolderID", FolderID);
            data.PutValue("Title", Title);
            data.PutValue("UserID", UserID);
            data.PutValue("IsGenerated", IsGenerated);
            data.PutValue("Timestamp", Timestamp);
            data.PutValue("LastActionDate", LastActionDate);
            data.PutValue("EmployeeActionRequired", EmployeeActionRequired.ToString());
            data.PutValue("ExpirationDate", ExpirationDate);
            data.PutValue("BucketPath", BucketPath);
            data.PutValue("SignatureImageBucketPath", SignatureImageBucketPath);
            data.PutItem("ItemArray", MsgDataArray.CreateFromObjects(Items));
            data.PutItem("FormFieldArray", FormFields.MsgEncode());
            data.PutItem("Settings", Settings.MsgEncode());
            // Each byte payload is written only when non-null, so the matching key's presence on
            // decode signals the payload.
            if (OriginalFormBytes != null) data.PutItem("OriginalFormBytes", new MsgDataBinary(OriginalFormBytes));
            data.PutValue("IsOriginalFormPdf", IsOriginalFormPdf);
            if (DisplayFormBytes != null) data.PutItem("DisplayFormBytes", new MsgDataBinary(DisplayFormBytes));
            if (SignatureImageBytes != null) data.PutItem("SignatureImageBytes", new MsgDataBinary(SignatureImageBytes));
            return data;
        }
        public void MsgDecode(MsgData data)
        {
            // The type check runs before Clear here, so non-map data throws without wiping the
            // object.
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            Clear();
            // An unparseable or missing DocumentType leaves the None set by Clear; this must come
            // before the Settings step below.
            if (Enum.TryParse(dataMap.GetValue("DocumentType", ""), out DocumentType dt)) DocumentType = dt;
            if (Enum.TryParse(dataMap.GetValue("Status", ""), out CollectionStatus cs)) Status = cs;
            ID = dataMap.GetValue("ID", ID);
            FolderID = dataMap.GetValue("FolderID", FolderID);
            Title = dataMap.GetValue("Title", Title);
            Timestamp = dataMap.GetValue("Timestamp", Timestamp);
            UserID = dataMap.GetValue("UserID", UserID);
            IsGenerated = dataMap.GetValue("IsGenerated", IsGenerated);
            LastActionDate = dataMap.GetValue("LastActionDate", LastActionDate);
            ExpirationDate = dataMap.GetValue("ExpirationDate", ExpirationDate);
            BucketPath = dataMap.GetValue("BucketPath", BucketPath);
            SignatureImageBucketPath = dataMap.GetValue("SignatureImageBucketPath", SignatureImageBucketPath);
            Items = dataMap.GetArray("ItemArray")?.DecodeToList<DocumentCollectionItem>() ?? new List<DocumentCollectionItem>();
            // Without the key, FormFields stays as the empty list left by Clear.
            if (dataMap.ContainsKey("FormFieldArray")) FormFields.MsgDecode(dataMap.GetItem("FormFieldArray"));
            EmployeeActionRequired = DocumentParticipantAction.None;
            // A missing or unknown name leaves the None set on the line above.
            if (Enum.TryParse(dataMap.GetValue("EmployeeActionRequired", ""), out DocumentParticipantAction eara)) EmployeeActionRequired = eara;
            if (dataMap.ContainsKey("Settings"))
            {
                // CreateSettings chooses a settings object from DocumentType before the map is
                // decoded into it; without a Settings key, the plain DocumentSettings from Clear
                // stays.
                Settings = DocumentSettings.CreateSettings(DocumentType);
                dataMap.DecodeObject("Settings", Settings);
            }
            OriginalFormBytes = null;
            // A present key whose GetBinary result is null still leaves the property null.
            if (dataMap.ContainsKey("OriginalFormBytes")) OriginalFormBytes = dataMap.GetBinary("OriginalFormBytes")?.Data ?? null;
            IsOriginalFormPdf = dataMap.GetValue("IsOriginalFormPdf", IsOriginalFormPdf);
            // Clear already nulled these two payloads, so absent keys leave them null.
            if (dataMap.ContainsKey("DisplayFormBytes")) DisplayFormBytes = dataMap.GetBinary("DisplayFormBytes")?.Data ?? null;
            if (dataMap.ContainsKey("SignatureImageBytes")) SignatureImageBytes = dataMap.GetBinary("SignatureImageBytes")?.Data ?? null;
        }
    }
}
