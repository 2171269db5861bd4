using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using MtEntity.Config.ProgramBill;

namespace MtEntity.Config
{
    /// <summary>
    /// A template for NC program bills: the sheet and views of the bill drawing, the checks run
    /// before posting and the machining stages.
    /// </summary>
    [DataContract]
    public class ProgramBillTemplateConfig
    {
        /// <summary>模板名称</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>首页图框模板部件, relative to the plug-in folder</summary>
        [DataMember]
        public string FirstPageTemplateName { get; set; }

        /// <summary>投影角</summary>
        [DataMember]
        public SheetProjectionAngle ProjectionAngle { get; set; }

        /// <summary>出图图层</summary>
        [DataMember]
        public int DrawingLayer { get; set; }

        /// <summary>视图区域</summary>
        [DataMember]
        public RectangleF ViewArea { get; set; }

        /// <summary>轴测视图区域</summary>
        [DataMember]
        public RectangleF IsometricView { get; set; }

        /// <summary>俯视图与前视图的间距</summary>
        [DataMember]
        public double TopAndFontViewInterval { get; set; }

        /// <summary>电极程序名后缀, separated by ',' or ';'</summary>
        [DataMember]
        public string ElectrodeProgramNameSuffix { get; set; }

        /// <summary>电极刀长取加工深度</summary>
        [DataMember]
        public bool ElectrodeToolLengthUseDepth { get; set; }

        /// <summary>过切检查</summary>
        [DataMember]
        public bool GougeCheck { get; set; }

        /// <summary>刀具碰撞检查</summary>
        [DataMember]
        public bool ToolCollisionCheck { get; set; }

        /// <summary>打包程序文件</summary>
        [DataMember]
        public bool Packet { get; set; }

        /// <summary>完成后删除临时文件</summary>
        [DataMember]
        public bool DeleteFileAfterCompleted { get; set; }

        /// <summary>加工工序分类</summary>
        [DataMember]
        public List<ProgramMachiningTypeConfig> ProgramMachiningTypes { get; set; } = new List<ProgramMachiningTypeConfig>();
    }
}
