using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace MtEntity.Config
{
    /// <summary>
    /// A drawing template for electrode drawings: the sheet, the areas and views placed on it,
    /// the labels of the title block and the drafting style. Lengths are in sheet millimetres.
    /// </summary>
    [DataContract]
    public class ElectrodeDrawingConfig
    {
        /// <summary>模板名称</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>图框模板部件, relative to the plug-in folder</summary>
        [DataMember]
        public string TemplateName { get; set; }

        /// <summary>图纸大小</summary>
        [DataMember]
        public SizeF PageSize { get; set; }

        /// <summary>投影角</summary>
        [DataMember]
        public SheetProjectionAngle ProjectionAngle { get; set; }

        /// <summary>出图图层</summary>
        [DataMember]
        public int DrawingLayer { get; set; }

        /// <summary>临时对象图层</summary>
        [DataMember]
        public int TempLayer { get; set; }

        /// <summary>出图后导出PDF</summary>
        [DataMember]
        public bool ExportPDF { get; set; }

        /// <summary>画出布局区域以便调试</summary>
        [DataMember]
        public bool OutputTestDrawing { get; set; }

        /// <summary>视图表示精度</summary>
        [DataMember]
        public NXGeneralViewRepresentationOption NXViewRepresentation { get; set; }

        /// <summary>工件视图区域</summary>
        [DataMember]
        public RectangleF PartViewArea { get; set; }

        /// <summary>电极视图区域</summary>
        [DataMember]
        public RectangleF ElectrodeViewArea { get; set; }

        /// <summary>工件轴测视图区域</summary>
        [DataMember]
        public RectangleF PartIsometricView { get; set; }

        /// <summary>电极轴测视图区域</summary>
        [DataMember]
        public RectangleF ElectrodeIsometricView { get; set; }

        /// <summary>电极基准局部视图区域</summary>
        [DataMember]
        public RectangleF ElectrodeDatumPartialView { get; set; }

        /// <summary>工件侧视图区域</summary>
        [DataMember]
        public RectangleF PartSideView { get; set; }

        /// <summary>电极俯视图与前视图的间距</summary>
        [DataMember]
        public int ElectrodeTopAndFontViewInterval { get; set; }

        /// <summary>坐标标注占用的大小</summary>
        [DataMember]
        public SizeF CoordinaterDimensionSize { get; set; }

        /// <summary>基准角标注宽度</summary>
        [DataMember]
        public double ReferenceAngleTagsWidth { get; set; }

        /// <summary>尺寸小数位数</summary>
        [DataMember]
        public int DimensionDecimalPlaces { get; set; }

        /// <summary>工件视图零点附加文本</summary>
        [DataMember]
        public string PartViewZeroAdditionalText { get; set; }

        /// <summary>工件视图标注外形尺寸</summary>
        [DataMember]
        public bool IsPartViewShowsExternalDimensions { get; set; }

        /// <summary>工件前视图标注顶面Z</summary>
        [DataMember]
        public bool IsPartFrontViewShowTopZDimension { get; set; }

        /// <summary>基准倒角说明放在视图外</summary>
        [DataMember]
        public bool IsDatumChamferNoteOnViewOutside { get; set; }

        /// <summary>图框标签</summary>
        [DataMember]
        public List<ViewLable> ViewLabels { get; set; } = new List<ViewLable>();

        /// <summary>图纸样式; NxDefault leaves the part's style as it is</summary>
        [DataMember]
        public DrawingStyleEnum DrawingStyleType { get; set; }

        /// <summary>隐藏线显示方式</summary>
        [DataMember]
        public DashedShowTypeEnum DashedShowType { get; set; }

        /// <summary>自身隐藏线</summary>
        [DataMember]
        public bool IsDashedSelfHidden { get; set; }

        /// <summary>显示中心线</summary>
        [DataMember]
        public bool IsCenterlines { get; set; }

        /// <summary>显示线宽</summary>
        [DataMember]
        public bool IsShowWidths { get; set; }

        /// <summary>单色显示</summary>
        [DataMember]
        public bool IsMonochromeDisplay { get; set; }

        /// <summary>显示边框</summary>
        [DataMember]
        public bool IsDisplayBorders { get; set; }

        /// <summary>显示尾零</summary>
        [DataMember]
        public bool IsDisplayTrailingZeros { get; set; }

        /// <summary>标注与文字样式; the first of each kind is used</summary>
        [DataMember]
        public List<DimensionTextStyleBase> DimensionStyles { get; set; } = new List<DimensionTextStyleBase>();

        /// <summary>图纸背景颜色号; 0 leaves it as it is</summary>
        [DataMember]
        public int DwgBackColorId { get; set; }
    }
}
