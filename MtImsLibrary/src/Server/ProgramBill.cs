namespace MtImsLibrary.Server
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using MtImsLibrary.Config;

    /// <summary>
    /// 程序单: the NC program bill of one electrode or part.
    /// </summary>
    [DataContract]
    public class ProgramBill
    {
        /// <summary>
        /// 清单标识
        /// </summary>
        [DataMember]
        public string BillGuid { get; set; } = string.Empty;

        /// <summary>
        /// 电极或工件编号
        /// </summary>
        [DataMember]
        public string ResId { get; set; } = string.Empty;

        /// <summary>
        /// 清单名称
        /// </summary>
        [DataMember]
        public string ResName { get; set; } = string.Empty;

        /// <summary>
        /// 后处理名称 (以逗号分隔)
        /// </summary>
        [DataMember]
        public string PostName { get; set; } = string.Empty;

        /// <summary>
        /// 自动换刀
        /// </summary>
        [DataMember]
        public bool AutoTool { get; set; }

        /// <summary>
        /// 加工时间
        /// </summary>
        [DataMember]
        public double CutTime { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [DataMember]
        public string Create { get; set; } = string.Empty;

        /// <summary>
        /// 创建时间
        /// </summary>
        [DataMember]
        public DateTime CreateAt { get; set; }

        /// <summary>
        /// 程序行
        /// </summary>
        [DataMember]
        public List<ProgramRow> ProgramRows { get; set; } = new List<ProgramRow>();

        /// <summary>
        /// 附件 (清单 PDF)
        /// </summary>
        [DataMember]
        public List<FileContent> Annex { get; set; } = new List<FileContent>();
    }
}
