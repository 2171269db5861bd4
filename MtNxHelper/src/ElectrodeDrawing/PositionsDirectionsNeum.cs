namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 标签位置判断类，靠左、正向
    /// </summary>
    public enum PositionsDirectionsNeum
    {
        /// <summary>
        /// 小于，靠左/下
        /// </summary>
        Minus,
        /// <summary>
        /// 大于，靠右上
        /// </summary>
        Plus
    }
}
