/*
 * Holds the settings of one PDF generator item: folder, title, owner and timestamp, four boolean
 * options, email sender, reply-to, subject and body, a template ID and an email encoding. It
 * converts to and from a MsgDataMap keyed by the property names, with the encoding sent as its
 * enum name.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class PdfGeneratorItem : IMsgEncodable
    {
        public int ItemID { get; set; }
        public int FolderID { get; set; }
        public string Title { get; set; } = "";
        public string UserID { get; set; } = "";
        public DateTime Timestamp { get; set; }
        public bool UseEmployeeSet { get; set; }
        public bool UsePositionSet { get; set; }
        public bool CurrentEmployeeOnly { get; set; }
        public bool SendAttachment { get; set; }
        public string EmailFromAddress { get; set; } = "";
        public string EmailFromName { get; set; } = "";
        public string ReplyToAddress { get; set; } = "";
        public string EmailSubject { get; set; } = "";
        public string EmailBody { get; set; } = "";
        public int TemplateID { get; set; }
        public EmailEncoding EmailEncoding { get; set; }

        /// <summary>
        /// Running Clear here gives new items CurrentEmployeeOnly true, PlainText encoding and
        /// StandardValues.DefaultDate instead of the type defaults.
        /// </summary>
        public PdfGeneratorItem()
        {
            Clear();
        }

        /// <summary>
        /// ItemID is not reset here; a new instance gets 0 from the type default.
        /// </summary>
        public void Clear()
        {
            FolderID = 0;
            Title = "";
            UserID = "";
            Timestamp = StandardValues.DefaultDate;
            UseEmployeeSet = false;
            UsePositionSet = false;
            CurrentEmployeeOnly = true;
            SendAttachment = false;
            EmailFromAddress = "";
            EmailFromName = "";
            ReplyToAddress = "";
            EmailSubject = "";
            EmailBody = "";
            TemplateID = 0;
            EmailEncoding = EmailEncoding.PlainText;
        }

        /// <summary>
        /// Requires a MsgDataMap and throws MsgDataTypeException otherwise. Each read passes the
        /// current property value as its default argument.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            var contents = data as MsgDataMap;
            if (contents == null)
                throw new MsgDataTypeException(GetType().Name);

            ItemID = contents.GetValue("ItemID", ItemID);
            FolderID = contents.GetValue("FolderID", FolderID);
            Title = contents.GetValue("Title", Title);
            UserID = contents.GetValue("UserID", UserID);
            Timestamp = contents.GetValue("Timestamp", Timestamp);
            UseEmployeeSet = contents.GetValue("UseEmployeeSet", UseEmployeeSet);
            UsePositionSet = contents.GetValue("UsePositionSet", UsePositionSet);
            CurrentEmployeeOnly = contents.GetValue("CurrentEmployeeOnly", CurrentEmployeeOnly);
            SendAttachment = contents.GetValue("SendAttachment", SendAttachment);
            EmailFromAddress = contents.GetValue("EmailFromAddress", EmailFromAddress);
            EmailFromName = contents.GetValue("EmailFromName", EmailFromName);
            ReplyToAddress = contents.GetValue("ReplyToAddress", ReplyToAddress);
            EmailSubject = contents.GetValue("EmailSubject", EmailSubject);
            EmailBody = contents.GetValue("EmailBody", EmailBody);
            TemplateID = contents.GetValue("TemplateID", TemplateID);
            // An absent EmailEncoding key yields PlainText. A present name must match an
            // EmailEncoding member exactly, because Enum.Parse without ignoreCase is
            // case-sensitive. Unknown text throws ArgumentException after the fields above have
            // already been changed.
            var enc = contents.GetValue("EmailEncoding", "PlainText");
            EmailEncoding = (EmailEncoding)Enum.Parse(typeof(EmailEncoding), enc);
        }

        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            contents.PutValue("ItemID", ItemID);
            contents.PutValue("FolderID", FolderID);
            contents.PutValue("Title", Title);
            contents.PutValue("UserID", UserID);
            contents.PutValue("Timestamp", Timestamp);
            contents.PutValue("UseEmployeeSet", UseEmployeeSet); 
            contents.PutValue("UsePositionSet", UsePositionSet);
            contents.PutValue("CurrentEmployeeOnly", CurrentEmployeeOnly); 
            contents.PutValue("SendAttachment", SendAttachment);
            contents.PutValue("EmailFromAddress", EmailFromAddress); 
            contents.PutValue("EmailFromName", EmailFromName); 
            contents.PutValue("ReplyToAddress", ReplyToAddress); 
            contents.PutValue("EmailSubject", EmailSubject); 
            contents.PutValue("EmailBody", EmailBody); 
            contents.PutValue("TemplateID", TemplateID);
            // Written as the member name so MsgDecode can parse it back with Enum.Parse.
            contents.PutValue("EmailEncoding", EmailEncoding.ToString());
            return contents;
        }
    }
}
