using System.Collections.Generic;
using System.Reflection;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// A property shown as a grid column: the property, its header text, its position and whether
    /// its cells may be edited.
    /// </summary>
    public class ColumnPropertyInfo
    {
        /// <summary>
        /// A column placed by the property's ShowOnColumn attribute.
        /// </summary>
        public ColumnPropertyInfo(PropertyInfo info, string displayName, int columnIndex, bool allowEdit)
        {
            Info = info;
            DisplayName = displayName;
            ColumnIndex = columnIndex;
            AllowEdit = allowEdit;
        }

        /// <summary>
        /// A column the property does not place: after the placed ones, editable as a grid's own
        /// columns are.
        /// </summary>
        public ColumnPropertyInfo(PropertyInfo info, string displayName)
            : this(info, displayName, int.MaxValue, true)
        {
        }

        public PropertyInfo Info { get; }

        public string DisplayName { get; }

        public int ColumnIndex { get; }

        public bool AllowEdit { get; }
    }

    /// <summary>
    /// Orders columns by ColumnIndex, and columns with the same index in the order their
    /// properties are declared.
    /// </summary>
    public class ColumnComparer : IComparer<ColumnPropertyInfo>
    {
        public int Compare(ColumnPropertyInfo x, ColumnPropertyInfo y)
        {
            int result = x.ColumnIndex.CompareTo(y.ColumnIndex);
            return result != 0 ? result : x.Info.MetadataToken.CompareTo(y.Info.MetadataToken);
        }
    }
}
