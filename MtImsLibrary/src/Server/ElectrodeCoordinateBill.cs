namespace MtImsLibrary.Server
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// 电极坐标单: the EDM positions and drawing PDFs of one electrode.
    /// </summary>
    [DataContract]
    public class ElectrodeCoordinateBill
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; } = string.Empty;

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
        /// 修改时间
        /// </summary>
        [DataMember]
        public DateTime ModifyAt { get; set; }

        /// <summary>
        /// 电极坐标
        /// </summary>
        [DataMember]
        public List<ElectrodeCoordinateData> ElectrodeCoordinates { get; set; } = new List<ElectrodeCoordinateData>();

        /// <summary>
        /// 图纸 PDF
        /// </summary>
        [DataMember]
        public List<FileContent> PdfFiles { get; set; } = new List<FileContent>();
    }
}
