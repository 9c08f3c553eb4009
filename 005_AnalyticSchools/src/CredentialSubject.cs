using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Class to manage the credential subject information.
    /// </summary>
    public class CredentialSubject : IMsgEncodable
    {
        /// <summary>
        /// Gets or sets the internal integer ID.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        public string Code { get; set; } = "";
        /// <summary>
        /// Gets or sets the title of the subject.
        /// </summary>
        public string Title { get; set; } = "";
        /// <summary>
        /// Initializes an rinstance of this class.
        /// </summary>
        public CredentialSubject()
        {
            Clear();
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public virtual void Clear()
        {
            ID = 0;
            Code = "";
            Title = "";
        }
        /// <summary>
        /// Encodes this instance into a MsgData instance.
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("SubjectID", ID);
            map.PutValue("Code", Code);
            map.PutValue("Title", Title);
            return (MsgData)map;
        }
        /// <summary>
        /// Decodes this instance from a MsgData instance.
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            ID = map.GetValue("SubjectID", ID);
            Code = map.GetValue("Code", Code);
            Title = map.GetValue("Title", Title);
        }
    }
}
