using System;
using System.Runtime.Serialization;
using MtEntity.Utils;

namespace MtEntity.Config
{
    /// <summary>
    /// A named electrode tolerance band.
    /// </summary>
    [DataContract]
    public class ElectrodeToleranceTemplate : ICloneable
    {
        /// <summary>公差名称</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>上公差 (mm)</summary>
        [DataMember]
        public double UpperTolerance { get; set; }

        /// <summary>下公差 (mm)</summary>
        [DataMember]
        public double LowerTolerance { get; set; }

        /// <summary>
        /// Deep copy, so that a dialog can change its copy without touching the settings.
        /// </summary>
        public object Clone()
        {
            return this.ToClone();
        }
    }
}
