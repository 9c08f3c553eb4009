using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Class to handle the credential renewal information.
    /// </summary>
    public class CredentialRenewal : IMsgEncodable
    {
        /// <summary>
        /// Local GUID identifier.
        /// </summary>
        public string ID { get; set; } = System.Guid.NewGuid().ToString();
        /// <summary>
        /// The renewal code for an external source.
        /// </summary>
        public string Code { get; set; } = "";
        /// <summary>
        /// Describes the renewal.
        /// </summary>
        public string Description { get; set; } = "";
        /// <summary>
        /// Additional description information.
        /// </summary>
        public string AdditionalDescription { get; set; } = "";
        /// <summary>
        /// Initializes an instance of this renewal class.
        /// </summary>
        public CredentialRenewal()
        {
            Clear();
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public virtual void Clear()
        {
            Code = "";
            Description = "";
            AdditionalDescription = "";
        }
        /// <summary>
        /// Encodes the instance into a MsgData instance.
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("Code", Code);
            map.PutValue("Description", Description);
            map.PutValue("AdditionalDescription", AdditionalDescription);
            return map;
        }
        /// <summary>
        /// Decodes the instance from a MsgData instance.
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);
            Code = map.GetValue("Code", Code);
            Description = map.GetValue("Description", Description);
            AdditionalDescription = map.GetValue("AdditionalDescription", AdditionalDescription);
        }
    }
}
