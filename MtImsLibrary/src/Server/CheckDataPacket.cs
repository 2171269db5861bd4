namespace MtImsLibrary.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 测量数据包: the measuring data of one electrode to send.
    /// </summary>
    [DataContract]
    public class CheckDataPacket
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; } = string.Empty;
    }
}
