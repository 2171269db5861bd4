using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MtEntity.UI;
using MtEntity.Utils;
using MtImsLibrary;

namespace MtEntity.Config
{
    /// <summary>
    /// Settings for building electrode bases: heights, colours, layers, templates and the
    /// choices offered by the electrode dialogs.
    /// </summary>
    [DataContract]
    public class ElectrodeBaseConfig : ICloneable
    {
        /// <summary>基座装夹高度 (mm)</summary>
        [DataMember]
        public int BaseClampingHeight { get; set; }

        /// <summary>NC侧面加工的装夹高度 (mm)</summary>
        [DataMember]
        public int BaseClampingHeightNCSide { get; set; }

        /// <summary>NC通孔加工的装夹高度 (mm)</summary>
        [DataMember]
        public int BaseClampingHeightNCThrough { get; set; }

        /// <summary>铜公基座高度 (mm)</summary>
        [DataMember]
        public double BaseHeightCU { get; set; }

        /// <summary>石墨基座高度 (mm)</summary>
        [DataMember]
        public double BaseHeightGR { get; set; }

        /// <summary>NC侧面加工的基座高度 (mm)</summary>
        [DataMember]
        public double BaseHeightNCSide { get; set; }

        /// <summary>NC通孔加工的基座高度 (mm)</summary>
        [DataMember]
        public double BaseHeightNCThrough { get; set; }

        /// <summary>线割基座高度 (mm)</summary>
        [DataMember]
        public double BaseHeightWireCut { get; set; }

        /// <summary>基座最小尺寸 (mm)</summary>
        [DataMember]
        public double BaseMinSize { get; set; }

        /// <summary>刻字面</summary>
        [DataMember]
        public ElectrodeBaseCarveFaceEnum CarveFaceEnum { get; set; }

        /// <summary>基准倒角方向: the corner flags, or Direction1 to take the dialog's corners</summary>
        [DataMember]
        public ChamferDirectionType ChamferDirection { get; set; }

        /// <summary>基准倒角大小 (mm)</summary>
        [DataMember]
        public int ChamferSize { get; set; }

        /// <summary>坐标系图层</summary>
        [DataMember]
        public int CoordinateLayer { get; set; }

        /// <summary>电极复制到CAM的图层</summary>
        [DataMember]
        public int CopyElectrodeCamLayer { get; set; }

        /// <summary>基准面颜色</summary>
        [DataMember]
        public int DatumPlaneColor { get; set; }

        /// <summary>基准侧面过渡圆角 (mm)</summary>
        [DataMember]
        public double DatumPlaneFilletSize { get; set; }

        /// <summary>基准侧面颜色</summary>
        [DataMember]
        public int DatumSideFaceColor { get; set; }

        /// <summary>坐标中心取整</summary>
        [DataMember]
        public bool DefatltCoordinateCenterRounding { get; set; }

        /// <summary>默认拉伸高度 (mm)</summary>
        [DataMember]
        public double DefatltExtrudHeight { get; set; }

        /// <summary>铜公颜色</summary>
        [DataMember]
        public int DefaultColorCU { get; set; }

        /// <summary>石墨颜色</summary>
        [DataMember]
        public int DefaultColorGR { get; set; }

        /// <summary>默认火花位模板名称</summary>
        [DataMember]
        public string DefaultElectrodeGapTemplateName { get; set; }

        /// <summary>夹具、加长杆与EDM夹头模板</summary>
        [DataMember]
        public FixtureTemplate DefaultFixtureTemplate { get; set; } = new FixtureTemplate();

        /// <summary>电极形状到基座侧面的距离 (mm)</summary>
        [DataMember]
        public double DistanceFromShapeToSide { get; set; }

        /// <summary>EDM夹头预览透明度</summary>
        [DataMember]
        public int EDMHeadTranslucency { get; set; }

        /// <summary>特殊电极颜色</summary>
        [DataMember]
        public int EleSpecialColor { get; set; }

        /// <summary>电极选择方式</summary>
        [DataMember]
        public ElectrodeSelectTypeEnum ElectrdoeSelectType { get; set; }

        /// <summary>电极编号代码</summary>
        [DataMember]
        public string ElectrodeCode { get; set; }

        /// <summary>电极编号连接符</summary>
        [DataMember]
        public string ElectrodeConnectCode { get; set; }

        /// <summary>电极工艺备选项, separated by ';'</summary>
        [DataMember]
        public string ElectrodeCraft { get; set; }

        /// <summary>EDM备注备选项, separated by ';'</summary>
        [DataMember]
        public string ElectrodeEDMRemark { get; set; }

        /// <summary>电极序号格式, e.g. "00"</summary>
        [DataMember]
        public string ElectrodeFormatCode { get; set; }

        /// <summary>火花位模板</summary>
        [DataMember]
        public List<ElectrodeGapTemplate> ElectrodeGapTemplates { get; set; } = new List<ElectrodeGapTemplate>();

        /// <summary>电极材料备选项, separated by ';' or ','</summary>
        [DataMember]
        public string ElectrodeMaterialsBaseInformation { get; set; }

        /// <summary>NC备注备选项, separated by ';'</summary>
        [DataMember]
        public string ElectrodeNCRemark { get; set; }

        /// <summary>电极起始图层</summary>
        [DataMember]
        public int ElectrodeStartLayer { get; set; }

        /// <summary>公差模板; the first one is the default</summary>
        [DataMember]
        public List<ElectrodeToleranceTemplate> ElectrodeToleranceTemplates { get; set; } = new List<ElectrodeToleranceTemplate>();

        /// <summary>基座两侧额外加宽 (mm)</summary>
        [DataMember]
        public int ExtraWideningOnBothSides { get; set; }

        /// <summary>夹具预览透明度</summary>
        [DataMember]
        public int FixtureTranslucency { get; set; }

        /// <summary>石墨平夹锁螺丝加高的装夹高度 (mm)</summary>
        [DataMember]
        public int FlatClampGRScrewToIncreaseClampHeight { get; set; }

        /// <summary>是否刻字</summary>
        [DataMember]
        public bool IsCarveCharacters { get; set; }

        /// <summary>创建后关闭图层</summary>
        [DataMember]
        public bool IsCloseTheLayerAfterCreation { get; set; }

        /// <summary>创建电极后打开下一图层</summary>
        [DataMember]
        public bool IsCreateAnElectrodeAndThenOpenTheNextLayer { get; set; }

        /// <summary>基准体干涉检查</summary>
        [DataMember]
        public bool IsDatumBodyInterferenceCheck { get; set; }

        /// <summary>基准侧面过渡圆角</summary>
        [DataMember]
        public bool IsDatumPlanFillet { get; set; }

        /// <summary>电极不同层</summary>
        [DataMember]
        public bool IsElectrodeNoSameLayer { get; set; }

        /// <summary>预览夹具</summary>
        [DataMember]
        public bool IsFixturePreview { get; set; }

        /// <summary>生成基座装夹料</summary>
        [DataMember]
        public bool IsGenerateBaseClampingMaterial { get; set; }

        /// <summary>生成干涉体</summary>
        [DataMember]
        public bool IsGenerateInterferometricBodies { get; set; }

        /// <summary>线割毛坯高度取整</summary>
        [DataMember]
        public bool IsHeightIncrementOfMaterialCut { get; set; }

        /// <summary>毛坯高度取整</summary>
        [DataMember]
        public bool IsHeightIncrementOfMaterialSize { get; set; }

        /// <summary>通孔毛坯高度取整</summary>
        [DataMember]
        public bool IsHeightIncrementOfMaterialThrough { get; set; }

        /// <summary>备料尺寸长在宽前</summary>
        [DataMember]
        public bool IsMaterialLengthBeforWidth { get; set; }

        /// <summary>读取其它软件的电极属性</summary>
        [DataMember]
        public bool IsReadsOtherElectrodeAttribute { get; set; }

        /// <summary>形状倒扣检查</summary>
        [DataMember]
        public bool IsShapeCheckTheInvertedHook { get; set; }

        /// <summary>形状干涉检查</summary>
        [DataMember]
        public bool IsShapeInterferenceCheck { get; set; }

        /// <summary>基座背面半透明</summary>
        [DataMember]
        public bool IsTranslucencyOnTheBack { get; set; }

        /// <summary>使用上次的基座高度</summary>
        [DataMember]
        public bool IsUsePreviousBaseHeight { get; set; }

        /// <summary>只用一个倒角方向</summary>
        [DataMember]
        public bool IsUseSingleChamferDirection { get; set; }

        /// <summary>JMML输出按材料拆分</summary>
        [DataMember]
        public bool JmmlSplitMatrial { get; set; }

        /// <summary>上次使用的火花位模板</summary>
        [DataMember]
        public ElectrodeGapTemplate LastElectrodeGapTemplate { get; set; } = new ElectrodeGapTemplate();

        /// <summary>加长杆预览透明度</summary>
        [DataMember]
        public int LongPoleTranslucency { get; set; }

        /// <summary>毛坯尺寸取整增量 (mm)</summary>
        [DataMember]
        public int MaterialSizeIncremental { get; set; }

        /// <summary>毛坯单边余量 (mm)</summary>
        [DataMember]
        public double MaterialSizeUnilateralOffsetDistance { get; set; }

        /// <summary>只有基准面时的颜色</summary>
        [DataMember]
        public int OnlyDatumColor { get; set; }

        /// <summary>摇动方式备选项, separated by ';' or ','</summary>
        [DataMember]
        public string OrbitModeBase { get; set; }

        /// <summary>输出精公火花位补偿 (mm)</summary>
        [DataMember]
        public double OutFGapOffset { get; set; }

        /// <summary>导出时输出JMML属性</summary>
        [DataMember]
        public bool OutPropertyToJmml { get; set; }

        /// <summary>输出粗公火花位补偿 (mm)</summary>
        [DataMember]
        public double OutRGapOffset { get; set; }

        /// <summary>输出中公火花位补偿 (mm)</summary>
        [DataMember]
        public double OutSGapOffset { get; set; }

        /// <summary>工件材料备选项, separated by ';' or ','; the first one is the default</summary>
        [DataMember]
        public string PartMaterialsBaseInformation { get; set; }

        /// <summary>平夹锁螺丝装夹高度 (mm)</summary>
        [DataMember]
        public int PlateClampLockScrewClampHeight { get; set; }

        /// <summary>加工方式备选项, separated by ';' or ','</summary>
        [DataMember]
        public string ProcessingMethodBase { get; set; }

        /// <summary>粗糙度备选项, separated by ';' or ','</summary>
        [DataMember]
        public string RoughnesBase { get; set; }

        /// <summary>基座圆角 (mm)</summary>
        [DataMember]
        public double RoundedCorner { get; set; }

        /// <summary>形状类别备选项, separated by ';' or ','</summary>
        [DataMember]
        public string ShapeCategoryBase { get; set; }

        /// <summary>
        /// Deep copy, so that a dialog can change its copy without touching the settings.
        /// </summary>
        public object Clone()
        {
            return this.ToClone();
        }
    }
}
