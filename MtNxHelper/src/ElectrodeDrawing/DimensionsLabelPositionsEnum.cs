namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 尺寸标签位置枚举
    /// </summary>
    public enum DimensionPositionEnum
    {
        /// <summary>
        /// 上方
        /// </summary>
        Top,

        /// <summary>
        /// 下方
        /// </summary>
        Bottom,

        /// <summary>
        /// 左方
        /// </summary>
        Left,

        /// <summary>
        /// 右方
        /// </summary>
        Right
    }

    /// <summary>
    /// 尺寸标签位置类型枚举
    /// </summary>
    public enum DimensionTypeEnum
    {
        /// <summary>
        /// 水平
        /// </summary>
        Horizontal,

        /// <summary>
        /// 垂直
        /// </summary>
        Vertical
    }
}
