namespace MtImsLibrary.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 机床程序: the program file of one machine for one program row.
    /// </summary>
    [DataContract]
    public class MachineProgram
    {
        /// <summary>
        /// 文件标识
        /// </summary>
        [DataMember]
        public string FileGui { get; set; } = string.Empty;

        /// <summary>
        /// 机床 (post) 名称
        /// </summary>
        [DataMember]
        public string MachineName { get; set; } = string.Empty;

        /// <summary>
        /// 程序文件
        /// </summary>
        [DataMember]
        public FileContent File { get; set; }
    }
}
