namespace MtImsLibrary.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 测量点: one measuring point of an electrode with the probe pin that reaches it.
    /// </summary>
    [DataContract]
    public class CheckPoint
    {
        /// <summary>
        /// 点号
        /// </summary>
        [DataMember]
        public int PointId { get; set; }

        /// <summary>
        /// 点类型
        /// </summary>
        [DataMember]
        public string PointType { get; set; } = string.Empty;

        /// <summary>
        /// 方向名称
        /// </summary>
        [DataMember]
        public string DirectionName { get; set; } = string.Empty;

        /// <summary>
        /// X
        /// </summary>
        [DataMember]
        public double X { get; set; }

        /// <summary>
        /// Y
        /// </summary>
        [DataMember]
        public double Y { get; set; }

        /// <summary>
        /// Z
        /// </summary>
        [DataMember]
        public double Z { get; set; }

        /// <summary>
        /// 法向 I
        /// </summary>
        [DataMember]
        public double I { get; set; }

        /// <summary>
        /// 法向 J
        /// </summary>
        [DataMember]
        public double J { get; set; }

        /// <summary>
        /// 法向 K
        /// </summary>
        [DataMember]
        public double K { get; set; }

        /// <summary>
        /// 退刀距离
        /// </summary>
        [DataMember]
        public double RetreatDistance { get; set; }

        /// <summary>
        /// 公差上限
        /// </summary>
        [DataMember]
        public double ToleranceMax { get; set; }

        /// <summary>
        /// 公差下限
        /// </summary>
        [DataMember]
        public double ToleranceMin { get; set; }

        /// <summary>
        /// 测头名称
        /// </summary>
        [DataMember]
        public string CheckHeadName { get; set; } = string.Empty;

        /// <summary>
        /// 测针名称
        /// </summary>
        [DataMember]
        public string CheckPinName { get; set; } = string.Empty;

        /// <summary>
        /// 测针方向 I
        /// </summary>
        [DataMember]
        public double CheckPinI { get; set; }

        /// <summary>
        /// 测针方向 J
        /// </summary>
        [DataMember]
        public double CheckPinJ { get; set; }

        /// <summary>
        /// 测针方向 K
        /// </summary>
        [DataMember]
        public double CheckPinK { get; set; }

        /// <summary>
        /// 测针角度 A
        /// </summary>
        [DataMember]
        public double CheckPinAngleA { get; set; }

        /// <summary>
        /// 测针角度 B
        /// </summary>
        [DataMember]
        public double CheckPinAngleB { get; set; }

        /// <summary>
        /// 测针半径
        /// </summary>
        [DataMember]
        public double CheckPinRadius { get; set; }
    }
}
