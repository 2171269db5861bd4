using System.Drawing;
using System.Runtime.Serialization;

namespace MtEntity.Config.Report
{
    /// <summary>
    /// A text, value or QR code placed on each page of a report.
    /// </summary>
    [DataContract]
    public class ReportLabel : FontStyleBase
    {
        /// <summary>
        /// Name of the bill property whose value the label shows (Field and Image labels).
        /// </summary>
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Text of Label and Composite labels.
        /// </summary>
        [DataMember]
        public string DisplayText { get; set; } = string.Empty;

        /// <summary>
        /// Format of the value, e.g. "yyyy-MM-dd"; empty shows the value as it is.
        /// </summary>
        [DataMember]
        public string FormatString { get; set; } = string.Empty;

        [DataMember]
        public LabelTypeEnum LabelType { get; set; }

        /// <summary>
        /// Place on the printed page, in hundredths of an inch.
        /// </summary>
        [DataMember]
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Place in the Excel export: "column letter,column index,row,visible,column span",
        /// e.g. "B,1,2,true,1"; row 0 means the next free row.
        /// </summary>
        [DataMember]
        public string ExcelConfigString { get; set; } = string.Empty;
    }
}
