namespace MtImsLibrary
{
    using System;

    /// <summary>
    /// 表格列: puts a property of a bill line in a column of the bill's grid, at the given
    /// position, editable or not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ShowOnColumnAttribute : Attribute
    {
        /// <summary>
        /// The property's column, counted from 0.
        /// </summary>
        public ShowOnColumnAttribute(int columnIndex)
        {
            ColumnIndex = columnIndex;
        }

        /// <summary>
        /// 列序号
        /// </summary>
        public int ColumnIndex { get; }

        /// <summary>
        /// 允许编辑
        /// </summary>
        public bool AllowEdit { get; set; }
    }
}
