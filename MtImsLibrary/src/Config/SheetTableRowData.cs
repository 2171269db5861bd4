namespace MtImsLibrary.Config
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 程序单表格行: one row of an NC program sheet table (a program group or a tool run).
    /// </summary>
    [DataContract]
    public class SheetTableRowData
    {
        /// <summary>
        /// 序号
        /// </summary>
        [DataMember]
        public int SerialNumber { get; set; }

        /// <summary>
        /// 程序组名
        /// </summary>
        [DataMember]
        public string ProgramGroupName { get; set; } = string.Empty;

        /// <summary>
        /// 程序类型 (electrode stage letter, or Steel)
        /// </summary>
        [DataMember]
        public string ProgramType { get; set; } = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Remarks { get; set; } = string.Empty;

        /// <summary>
        /// 刀具名称
        /// </summary>
        [DataMember]
        public string ToolName { get; set; } = string.Empty;

        /// <summary>
        /// 刀号
        /// </summary>
        [DataMember]
        public int ToolNumber { get; set; }

        /// <summary>
        /// 刀具直径
        /// </summary>
        [DataMember]
        public double ToolDiameter { get; set; }

        /// <summary>
        /// 刀具长度
        /// </summary>
        [DataMember]
        public double ToolLength { get; set; }

        /// <summary>
        /// 刃长
        /// </summary>
        [DataMember]
        public double ToolFluteLength { get; set; }

        /// <summary>
        /// 刀柄名
        /// </summary>
        [DataMember]
        public string HolderName { get; set; } = string.Empty;

        /// <summary>
        /// 转速
        /// </summary>
        [DataMember]
        public double Speed { get; set; }

        /// <summary>
        /// 进给
        /// </summary>
        [DataMember]
        public double Feed { get; set; }

        /// <summary>
        /// 步距
        /// </summary>
        [DataMember]
        public string Stepover { get; set; } = string.Empty;

        /// <summary>
        /// 侧面余量
        /// </summary>
        [DataMember]
        public double PartStock { get; set; }

        /// <summary>
        /// 底面余量
        /// </summary>
        [DataMember]
        public double FloorStock { get; set; }

        /// <summary>
        /// 余量 (侧面/底面)
        /// </summary>
        [DataMember]
        public string PartAndFloorStock { get; set; } = string.Empty;

        /// <summary>
        /// 切深
        /// </summary>
        [DataMember]
        public double CutDepth { get; set; }

        /// <summary>
        /// 加工时间
        /// </summary>
        [DataMember]
        public double CutTime { get; set; }

        /// <summary>
        /// 加工类型
        /// </summary>
        [DataMember]
        public string MachiningType { get; set; } = string.Empty;

        /// <summary>
        /// Z 最高点
        /// </summary>
        [DataMember]
        public double ZAxisigMaximum { get; set; }

        /// <summary>
        /// Z 最低点
        /// </summary>
        [DataMember]
        public double ZAxisigMinimum { get; set; }
    }
}
