namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// Describes where one label value sits in the sheet; the column letter and row together form
    /// the cell reference.
    /// </summary>
    public class ExcelLabelConfig
    {
        /// <summary>
        /// 字母列
        /// </summary>
        public string ColumnLetter { get; set; }
        /// <summary>
        /// 数据列(不表示实际列，只是标识是第几行,用于获取数据)
        /// </summary>
        public int ColumnIndex { get; set; }
        /// <summary>
        /// 行位置
        /// </summary>
        public uint Row { get; set; }

        /// <summary>
        /// For example, ColumnLetter "B" and Row 3 give "B3".
        /// </summary>
        public string CellReference => $"{ColumnLetter}{Row}";

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsVisible { get; set; } = true;
        /// <summary>
        /// 合并列
        /// </summary>
        public int ColSpan { get; set; } = 1;
    }
}
