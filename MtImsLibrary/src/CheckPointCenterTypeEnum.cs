namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 定位类型枚举
    /// </summary>
    [DataContract]
    public enum CheckPointCenterTypeEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// pointcoords
        /// </summary>
        [EnumMember]
        PoinetCoords = 1,

        /// <summary>
        /// 双边
        /// </summary>
        [EnumMember]
        Two = 2,

        /// <summary>
        /// X三点
        /// </summary>
        [EnumMember]
        XThree = 3,

        /// <summary>
        /// Y三点
        /// </summary>
        [EnumMember]
        YThree = 4,

        /// <summary>
        /// 中心
        /// </summary>
        [EnumMember]
        Middle = 5,

        /// <summary>
        /// X孔中心
        /// </summary>
        [EnumMember]
        XHoleCenter = 6,

        /// <summary>
        /// Y孔中心
        /// </summary>
        [EnumMember]
        YHoleCenter = 7
    }
}
