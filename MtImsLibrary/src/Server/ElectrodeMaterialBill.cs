namespace MtImsLibrary.Server
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// 电极备料单: the electrode blanks of one mould to order.
    /// </summary>
    [DataContract]
    public class ElectrodeMaterialBill
    {
        /// <summary>
        /// 单号
        /// </summary>
        [DataMember]
        public string OrderNumber { get; set; } = string.Empty;

        /// <summary>
        /// 模号
        /// </summary>
        [DataMember]
        public string Mould_ID { get; set; } = string.Empty;

        /// <summary>
        /// 客户
        /// </summary>
        [DataMember]
        public string Customer { get; set; } = string.Empty;

        /// <summary>
        /// 创建人
        /// </summary>
        [DataMember]
        public string Creator { get; set; } = string.Empty;

        /// <summary>
        /// 创建时间
        /// </summary>
        [DataMember]
        public DateTime CreateAt { get; set; }

        /// <summary>
        /// 需求日期
        /// </summary>
        [DataMember]
        public DateTime DemandDate { get; set; }

        /// <summary>
        /// 上传时间 (empty until uploaded)
        /// </summary>
        [DataMember]
        public DateTime? UploadAt { get; set; }

        /// <summary>
        /// 电极属性
        /// </summary>
        [DataMember]
        public List<ElectrodeAttribute> ElectrodePropertys { get; set; } = new List<ElectrodeAttribute>();

        /// <summary>
        /// 备料行
        /// </summary>
        [DataMember]
        public List<ElectrodeMaterialBillList> Electrodes { get; set; } = new List<ElectrodeMaterialBillList>();

        /// <summary>
        /// 电极截图
        /// </summary>
        [DataMember]
        public List<FileContent> Pictures { get; set; } = new List<FileContent>();
    }
}
