using System;
using System.Runtime.Serialization;
using MtEntity.Utils;

namespace MtEntity.Config
{
    /// <summary>
    /// A named set of spark gaps, counts and materials for the rough, semi-finish and finish
    /// electrodes, with the default EDM choices that go with it.
    /// </summary>
    [DataContract]
    public class ElectrodeGapTemplate : ICloneable
    {
        /// <summary>模板名称</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>使用粗公</summary>
        [DataMember]
        public bool UseRough { get; set; }

        /// <summary>粗公数量</summary>
        [DataMember]
        public int RoughCount { get; set; }

        /// <summary>粗公火花位 (mm)</summary>
        [DataMember]
        public double RoughGap { get; set; }

        /// <summary>粗公材料</summary>
        [DataMember]
        public string RoughMaterials { get; set; }

        /// <summary>使用中公</summary>
        [DataMember]
        public bool UseSemiFinish { get; set; }

        /// <summary>中公数量</summary>
        [DataMember]
        public int SemiFinishCount { get; set; }

        /// <summary>中公火花位 (mm)</summary>
        [DataMember]
        public double SemiFinishGap { get; set; }

        /// <summary>中公材料</summary>
        [DataMember]
        public string SemiFinishMaterials { get; set; }

        /// <summary>使用精公</summary>
        [DataMember]
        public bool UseFine { get; set; }

        /// <summary>精公数量</summary>
        [DataMember]
        public int FineCount { get; set; }

        /// <summary>精公火花位 (mm)</summary>
        [DataMember]
        public double FineGap { get; set; }

        /// <summary>精公材料</summary>
        [DataMember]
        public string FineMaterials { get; set; }

        /// <summary>默认摇动方式</summary>
        [DataMember]
        public string DefaultOrbitMode { get; set; }

        /// <summary>默认加工方式</summary>
        [DataMember]
        public string DefaultProcessingMethod { get; set; }

        /// <summary>默认粗糙度</summary>
        [DataMember]
        public string DefaultRoughnes { get; set; }

        /// <summary>默认形状类别</summary>
        [DataMember]
        public string DefaultShapeCategory { get; set; }

        /// <summary>
        /// Deep copy, so that a dialog can change its copy without touching the settings.
        /// </summary>
        public object Clone()
        {
            return this.ToClone();
        }
    }
}
