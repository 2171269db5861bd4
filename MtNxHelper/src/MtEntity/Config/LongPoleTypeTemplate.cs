using System.Runtime.Serialization;

namespace MtEntity.Config
{
    /// <summary>
    /// An extension pole type and the part file that shows it.
    /// </summary>
    [DataContract]
    public class LongPoleTypeTemplate
    {
        /// <summary>加长杆名称</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>加长杆部件文件, absolute or relative to the plug-in folder</summary>
        [DataMember]
        public string FixturePrtPath { get; set; }
    }
}
