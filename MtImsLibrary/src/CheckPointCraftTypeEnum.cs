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
        /// 对刀: CNC touch-off, the default craft (index 0 of the dialogs' enum blocks).
        /// </summary>
        [EnumMember]
        对刀 = 0,

        /// <summary>
        /// 电火花
        /// </summary>
        [EnumMember]
        WEDM = 1
    }
}
