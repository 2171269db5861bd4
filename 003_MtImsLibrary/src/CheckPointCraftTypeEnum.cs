namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 表示找正工艺类型枚举
    /// </summary>
    [DataContract]
    public enum CheckPointCraftTypeEnum
    {
        /// <summary>
        /// CNC找正
        /// </summary>
        [EnumMember]
        CNC = 0,

        /// <summary>
        /// 电火花
        /// </summary>
        [EnumMember]
        WEDM = 1
    }
}
