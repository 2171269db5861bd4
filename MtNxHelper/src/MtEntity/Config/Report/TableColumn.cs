using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MtEntity.Utils;

namespace MtEntity.Config.Report
{
    /// <summary>
    /// A column of the report table: one property of the bill's electrodes, or an expression
    /// over them.
    /// </summary>
    [DataContract]
    public class TableColumn : FontStyleBase, ICloneable
    {
        /// <summary>
        /// Position of the column, left to right.
        /// </summary>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Name of the electrode property the column shows.
        /// </summary>
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Column header.
        /// </summary>
        [DataMember]
        public string DisplayText { get; set; } = string.Empty;

        /// <summary>
        /// When not empty, the column shows this expression instead of the property.
        /// </summary>
        [DataMember]
        public string Expression { get; set; } = string.Empty;

        [DataMember]
        public string FormatString { get; set; } = string.Empty;

        /// <summary>
        /// Relative width; the report scales all columns to the table width.
        /// </summary>
        [DataMember]
        public int Width { get; set; } = 100;

        [DataMember]
        public TotalTypeEnum TotalType { get; set; }

        /// <summary>
        /// Values gathered while a report is laid out, for the column total; not saved.
        /// </summary>
        public List<object> Values
        {
            get { return values ?? (values = new List<object>()); }
            set { values = value; }
        }
        private List<object> values;

        /// <summary>
        /// Deep copy of the column, with its gathered values.
        /// </summary>
        public object Clone()
        {
            return this.ToClone();
        }
    }

    /// <summary>
    /// Orders table columns by Index.
    /// </summary>
    public class TableColumnComparable : IComparer<TableColumn>
    {
        public int Compare(TableColumn x, TableColumn y)
        {
            return x.Index.CompareTo(y.Index);
        }
    }
}
