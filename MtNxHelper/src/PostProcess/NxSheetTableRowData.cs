using MtImsLibrary.Config;
using System.Runtime.Serialization;

namespace MtNxHelper.PostProcess.Entitys
{
    /// <summary>
    /// One row of a program sheet as it is read from the part's NC program groups: the bill row
    /// (ProgramRow) plus what only the NX side knows, whether the row is ticked and the holder and
    /// machine tool lengths.
    /// </summary>
    [DataContract]
    public class NxSheetTableRowData : ProgramRow
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        [DataMember]
        public bool Selected { get; set; }

        /// <summary>
        /// 是否有刀柄
        /// </summary>
        [DataMember]
        public bool IsHolderExist { get; set; }

        /// <summary>
        /// 刀柄长度
        /// </summary>
        [DataMember]
        public double HolderLength { get; set; }

        /// <summary>
        /// 机床刀长
        /// </summary>
        [DataMember]
        public double MachToolLength { get; set; }
    }
}
