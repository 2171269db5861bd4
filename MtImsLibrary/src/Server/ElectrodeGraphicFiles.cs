namespace MtImsLibrary.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 电极图档: the exported files of one electrode (part, STEP, JT and pictures).
    /// </summary>
    [DataContract]
    public class ElectrodeGraphicFiles
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; } = string.Empty;

        /// <summary>
        /// 电极部件文件
        /// </summary>
        [DataMember]
        public FileContent PartFile { get; set; }

        /// <summary>
        /// STEP 文件
        /// </summary>
        [DataMember]
        public FileContent StpFile { get; set; }

        /// <summary>
        /// JT 文件
        /// </summary>
        [DataMember]
        public FileContent JtFile { get; set; }

        /// <summary>
        /// 俯视图截图
        /// </summary>
        [DataMember]
        public FileContent Picture { get; set; }

        /// <summary>
        /// 轴测图截图
        /// </summary>
        [DataMember]
        public FileContent IsometricPicture { get; set; }
    }
}
