using System.Runtime.Serialization;

namespace MtEntity.Config
{
    /// <summary>
    /// An EDM head type and the part file that shows it.
    /// </summary>
    [DataContract]
    public class EDMHeadTypeTemplate
    {
        /// <summary>EDM夹头名称</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>EDM夹头部件文件, absolute or relative to the plug-in folder</summary>
        [DataMember]
        public string FixturePrtPath { get; set; }
    }
}
