namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 用于排序的枚举
    /// </summary>
    public enum SortingTypeEnum
    {
        /// <summary>
        /// Names the coordinate axis used as the sort key.
        /// </summary>
        X,

        Y
    }
}
