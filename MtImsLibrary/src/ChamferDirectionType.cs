namespace MtImsLibrary
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 倒角方向: the chamfered corners of an electrode base, one flag a corner
    /// (1 top-left, 2 top-right, 4 bottom-left, 8 bottom-right). The code names each corner
    /// several ways; the names of one corner share its flag.
    /// </summary>
    [Flags]
    [DataContract]
    public enum ChamferDirectionType
    {
        /// <summary>
        /// 无倒角
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// No corner found, as the drawing names it.
        /// </summary>
        [EnumMember]
        No = 0,

        /// <summary>
        /// 左上
        /// </summary>
        [EnumMember]
        LeftTop = 1,

        /// <summary>
        /// 左上, as the drawing names it.
        /// </summary>
        [EnumMember]
        TopLeft = 1,

        /// <summary>
        /// 右上
        /// </summary>
        [EnumMember]
        RightTop = 2,

        /// <summary>
        /// 右上, as the drawing names it.
        /// </summary>
        [EnumMember]
        TopRight = 2,

        /// <summary>
        /// 右上, as the chamfer face analysis names it.
        /// </summary>
        [EnumMember]
        RightUpward = 2,

        /// <summary>
        /// 左下
        /// </summary>
        [EnumMember]
        LeftBottom = 4,

        /// <summary>
        /// 左下, as the drawing names it.
        /// </summary>
        [EnumMember]
        FrontLeft = 4,

        /// <summary>
        /// 左下, as the chamfer face analysis names it.
        /// </summary>
        [EnumMember]
        LeftDown = 4,

        /// <summary>
        /// 右下
        /// </summary>
        [EnumMember]
        RightBottom = 8,

        /// <summary>
        /// 右下, as the drawing names it.
        /// </summary>
        [EnumMember]
        FrontRight = 8,

        /// <summary>
        /// 右下, as the chamfer face analysis names it.
        /// </summary>
        [EnumMember]
        DownRight = 8,

        /// <summary>
        /// The corners are picked for each electrode in the base dialog.
        /// </summary>
        [EnumMember]
        Direction1 = 16
    }
}
