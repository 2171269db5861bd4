namespace MtImsLibrary.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 文件内容: a file read into memory, so it can be kept in a bill or sent after the file is gone.
    /// </summary>
    [DataContract]
    public class FileContent
    {
        /// <summary>
        /// 文件名 (without folder)
        /// </summary>
        [DataMember]
        public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// 文件类型
        /// </summary>
        [DataMember]
        public FileInformationTypeEnum FileType { get; set; }

        /// <summary>
        /// 模号
        /// </summary>
        [DataMember]
        public string Mould_ID { get; set; } = string.Empty;

        /// <summary>
        /// 文件内容
        /// </summary>
        [DataMember]
        public byte[] Content { get; set; }
    }
}
