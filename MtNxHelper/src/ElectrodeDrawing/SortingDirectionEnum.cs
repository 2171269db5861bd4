namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 排序顺序枚举
    /// </summary>
    public enum SortingDirectionEnum
    {
        /// <summary>
        /// 顺序排列
        /// </summary>
        ASC,

        /// <summary>
        /// 递降排序
        /// </summary>
        DESC
    }
}
