using System;
using System.Runtime.Serialization;
using MtEntity.Utils;

namespace MtEntity.Config
{
    /// <summary>
    /// An electrode fixture (clamp) type: its size, the largest electrode it takes and the part
    /// file that shows it.
    /// </summary>
    [DataContract]
    public class ElectrodeFixtureTypeTemplate : ICloneable
    {
        /// <summary>夹具名称</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>是否平夹</summary>
        [DataMember]
        public bool IsFlat { get; set; }

        /// <summary>夹具长 (mm)</summary>
        [DataMember]
        public double Length { get; set; }

        /// <summary>夹具宽 (mm)</summary>
        [DataMember]
        public double Width { get; set; }

        /// <summary>夹具高 (mm)</summary>
        [DataMember]
        public double Height { get; set; }

        /// <summary>最大电极尺寸, "length*width*height"; empty means no limit</summary>
        [DataMember]
        public string ElectrodeMaxSize { get; set; }

        /// <summary>夹具部件文件, absolute or relative to the plug-in folder</summary>
        [DataMember]
        public string FixturePrtPath { get; set; }

        /// <summary>
        /// Deep copy, so that a dialog can change its copy without touching the settings.
        /// </summary>
        public object Clone()
        {
            return this.ToClone();
        }
    }
}
