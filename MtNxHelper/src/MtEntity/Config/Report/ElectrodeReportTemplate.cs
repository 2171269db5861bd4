using System.Collections.Generic;
using System.Drawing.Printing;
using System.Runtime.Serialization;

namespace MtEntity.Config.Report
{
    /// <summary>
    /// Layout of the printed electrode material bill: paper, margins, labels and table columns.
    /// Lengths are in hundredths of an inch, as the printing classes use.
    /// </summary>
    [DataContract]
    public class ElectrodeReportTemplate
    {
        /// <summary>
        /// Name shown in the template list.
        /// </summary>
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Paper, matched by name against the printer's paper sizes.
        /// </summary>
        [DataMember]
        public PaperKind PaperSize { get; set; } = PaperKind.A4;

        [DataMember]
        public PaperOrientationEnum PaperOrientation { get; set; }

        [DataMember]
        public int LeftMargin { get; set; }

        [DataMember]
        public int RightMargin { get; set; }

        [DataMember]
        public int TopMargin { get; set; }

        [DataMember]
        public int BottomMargin { get; set; }

        /// <summary>
        /// Height above the table, where the labels sit.
        /// </summary>
        [DataMember]
        public int Header { get; set; }

        /// <summary>
        /// Height below the table.
        /// </summary>
        [DataMember]
        public int Footer { get; set; }

        /// <summary>
        /// Smallest height of a table row; rows grow to fit their text.
        /// </summary>
        [DataMember]
        public int ProgramTableRowHeight { get; set; }

        [DataMember]
        public List<ReportLabel> ReportLabels { get; set; } = new List<ReportLabel>();

        [DataMember]
        public List<TableColumn> TableColumns { get; set; } = new List<TableColumn>();

        public override string ToString()
        {
            return Name;
        }
    }
}
