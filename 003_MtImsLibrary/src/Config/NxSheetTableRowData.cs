namespace MtImsLibrary.Config
{
    using System.Runtime.Serialization;

    /// <summary>
    /// NX 程序单行: a program row as it is read from the NX program groups.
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
