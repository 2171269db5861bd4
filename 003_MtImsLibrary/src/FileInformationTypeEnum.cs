namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 文件类型枚举类
    /// </summary>
    [DataContract]
    public enum FileInformationTypeEnum
    {
        /// <summary>
        /// 模型文件(基座)
        /// </summary>
        [EnumMember]
        Part = 0,

        /// <summary>
        /// stp文件(Mold/Electrode)
        /// </summary>
        [EnumMember]
        Stp = 1,

        /// <summary>
        /// jt文件(Mold/Electrode)
        /// </summary>
        [EnumMember]
        Jt = 2,

        /// <summary>
        /// 截图
        /// </summary>
        [EnumMember]
        Image = 3,

        /// <summary>
        /// cnc文件(件号)
        /// </summary>
        [EnumMember]
        Cnc = 4,

        /// <summary>
        /// pdf
        /// </summary>
        [EnumMember]
        PDF = 5,

        /// <summary>
        /// cnc附件
        /// </summary>
        [EnumMember]
        CncAnnex = 6
    }
}
