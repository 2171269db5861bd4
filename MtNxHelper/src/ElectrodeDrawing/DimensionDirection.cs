namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 尺寸方向的枚举
    /// </summary>
    public enum DimensionDirection
    {
        /// <summary>
        /// 上方
        /// </summary>
        top,

        /// <summary>
        /// 下方
        /// </summary>
        bottom,

        /// <summary>
        /// 左方
        /// </summary>
        left,

        /// <summary>
        /// 右方
        /// </summary>
        right
    }
}
