namespace MtImsLibrary.Server
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 电极坐标: one EDM position of an electrode on a part.
    /// </summary>
    [DataContract]
    public class ElectrodeCoordinateData
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string PoleId { get; set; } = string.Empty;

        /// <summary>
        /// 工件 (组件名, 以逗号分隔)
        /// </summary>
        [DataMember]
        public string ComponentId { get; set; } = string.Empty;

        /// <summary>
        /// 序号
        /// </summary>
        [DataMember]
        public string SortId { get; set; } = string.Empty;

        /// <summary>
        /// 角度
        /// </summary>
        [DataMember]
        public decimal Angle { get; set; }

        /// <summary>
        /// 放电终点 X
        /// </summary>
        [DataMember]
        public decimal XAxis { get; set; }

        /// <summary>
        /// 放电终点 Y
        /// </summary>
        [DataMember]
        public decimal YAxis { get; set; }

        /// <summary>
        /// 放电终点 Z
        /// </summary>
        [DataMember]
        public decimal ZAxis { get; set; }

        /// <summary>
        /// 放电起点 X
        /// </summary>
        [DataMember]
        public decimal SXAxis { get; set; }

        /// <summary>
        /// 放电起点 Y
        /// </summary>
        [DataMember]
        public decimal SYAxis { get; set; }

        /// <summary>
        /// 放电起点 Z
        /// </summary>
        [DataMember]
        public decimal SZAxis { get; set; }

        /// <summary>
        /// 侧向放电方向
        /// </summary>
        [DataMember]
        public string SideDirection { get; set; } = string.Empty;

        /// <summary>
        /// 装夹方向
        /// </summary>
        [DataMember]
        public string ClampingDirection { get; set; } = string.Empty;

        /// <summary>
        /// 工件高度
        /// </summary>
        [DataMember]
        public decimal CoordinateHeight { get; set; }

        /// <summary>
        /// 工件最高点
        /// </summary>
        [DataMember]
        public decimal MinHeight { get; set; }

        /// <summary>
        /// 作业人
        /// </summary>
        [DataMember]
        public string Worker { get; set; } = string.Empty;

        /// <summary>
        /// 作业时间
        /// </summary>
        [DataMember]
        public DateTime WorkDate { get; set; }
    }
}
