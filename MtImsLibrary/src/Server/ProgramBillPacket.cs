namespace MtImsLibrary.Server
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// 程序单包: the program bills of one electrode or part, saved and sent together.
    /// </summary>
    [DataContract]
    public class ProgramBillPacket
    {
        /// <summary>
        /// 电极或工件编号
        /// </summary>
        [DataMember]
        public string ResId { get; set; } = string.Empty;

        /// <summary>
        /// 程序单
        /// </summary>
        [DataMember]
        public List<ProgramBill> ProgramBills { get; set; } = new List<ProgramBill>();
    }
}
