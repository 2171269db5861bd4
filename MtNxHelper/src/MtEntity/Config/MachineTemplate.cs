using System.Runtime.Serialization;

namespace MtEntity.Config
{
    /// <summary>
    /// A machine that NC programs are posted for: its post-processor, file extension and the
    /// materials it cuts.
    /// </summary>
    [DataContract]
    public class MachineTemplate
    {
        /// <summary>机床名称</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>后处理名称</summary>
        [DataMember]
        public string PostName { get; set; }

        /// <summary>程序文件扩展名, with the dot, e.g. ".nc"</summary>
        [DataMember]
        public string Extension { get; set; }

        /// <summary>加工钢件</summary>
        [DataMember]
        public bool IsSteel { get; set; }

        /// <summary>加工铜公</summary>
        [DataMember]
        public bool IsCopper { get; set; }

        /// <summary>加工石墨</summary>
        [DataMember]
        public bool IsGraphite { get; set; }

        /// <summary>电极程序自动换刀</summary>
        [DataMember]
        public bool IsAutoChangeToolForElectrode { get; set; }

        /// <summary>工件程序自动换刀</summary>
        [DataMember]
        public bool IsAutoChangeToolForPart { get; set; }
    }
}
