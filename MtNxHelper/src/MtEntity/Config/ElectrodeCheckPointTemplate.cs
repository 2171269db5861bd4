using System;
using System.Runtime.Serialization;
using MtEntity.Utils;

namespace MtEntity.Config
{
    /// <summary>
    /// Settings for placing the measuring points of an electrode.
    /// </summary>
    [DataContract]
    public class ElectrodeCheckPointTemplate : ICloneable
    {
        /// <summary>默认测针</summary>
        [DataMember]
        public string DefaultProbeStylus { get; set; }

        /// <summary>默认退刀距离 (mm)</summary>
        [DataMember]
        public double DefaultRetreatDistance { get; set; }

        /// <summary>指定的电极形状面颜色</summary>
        [DataMember]
        public int ElectrodeShapeFitingFaceColor { get; set; }

        /// <summary>取所有形状面</summary>
        [DataMember]
        public bool IsAllShapeFaces { get; set; }

        /// <summary>只取简单形状面</summary>
        [DataMember]
        public bool IsSimpleShapeFaces { get; set; }

        /// <summary>只取指定颜色的面</summary>
        [DataMember]
        public bool IsSpecifyFaceColor { get; set; }

        /// <summary>实体取点的最大面数</summary>
        [DataMember]
        public int MaxNumberOfFacesForEntities { get; set; }

        /// <summary>默认电极不带夹具测量</summary>
        [DataMember]
        public bool IsDefaultElectrodeWithoutFixtureMeasurement { get; set; }

        /// <summary>EDM自动取中间Z点</summary>
        [DataMember]
        public bool IsEDMAutomaticMiddleZPoint { get; set; }

        /// <summary>Z轴基准面扣除火花位</summary>
        [DataMember]
        public bool IsZAxisDatumPlaneSparkGapDeduction { get; set; }

        /// <summary>
        /// Deep copy, so that a dialog can change its copy without touching the settings.
        /// </summary>
        public object Clone()
        {
            return this.ToClone();
        }
    }
}
