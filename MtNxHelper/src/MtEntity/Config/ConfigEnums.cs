using System.Runtime.Serialization;
using MtImsLibrary;

namespace MtEntity.Config
{
    /// <summary>
    /// How the electrodes of a mould are kept. Layer, Layered and SemiAutomat are one value under
    /// the three names the code uses for keeping steel and electrodes as bodies of one part.
    /// </summary>
    [DataContract]
    public enum ElectrodeManagementTypeEnum
    {
        /// <summary>每个电极一个组件</summary>
        [EnumMember] Component = 0,
        /// <summary>电极按图层放在同一部件中</summary>
        [EnumMember] Layer = 1,
        Layered = Layer,
        /// <summary>半自动: 钢件为工作部件中的命名实体, 电极按图层放在同一部件中 (the layer mode as the
        /// electrode base code names it: steel and electrodes are bodies of the work part)</summary>
        SemiAutomat = Layer,
        /// <summary>多个电极一个部件</summary>
        [EnumMember] Multi = 3,
        /// <summary>单个电极部件</summary>
        [EnumMember] Single = 4,
    }

    /// <summary>
    /// Projection angle of a drawing sheet. FIRST, 第一角投影法 and MainAngle are one value under
    /// the names the code uses.
    /// </summary>
    [DataContract]
    public enum SheetProjectionAngle
    {
        /// <summary>第一角投影法: the top view is above the front view.</summary>
        [EnumMember] FIRST = 0,
        第一角投影法 = FIRST,
        MainAngle = FIRST,
        /// <summary>第三角投影法</summary>
        [EnumMember] THIRD = 1,
    }

    /// <summary>
    /// The corner flags of ElectrodeBaseConfig.ChamferDirection (a ChamferDirectionType) under
    /// the short names some callers use, so that they combine with the setting directly.
    /// </summary>
    public static class ChamferDirectionEnum
    {
        public const ChamferDirectionType LeftTop = ChamferDirectionType.LeftTop;
        public const ChamferDirectionType RightTop = ChamferDirectionType.RightTop;
        public const ChamferDirectionType LeftBot = ChamferDirectionType.LeftBottom;
        public const ChamferDirectionType RightBot = ChamferDirectionType.RightBottom;
    }

    /// <summary>
    /// How far a dialog's electrode selection reaches.
    /// </summary>
    public enum ElectrodeSelectTypeEnum
    {
        Face,
        Body,
    }

    /// <summary>
    /// Whether drawings keep NX's own style or get the configured one.
    /// </summary>
    public enum DrawingStyleEnum
    {
        /// <summary>NX默认: the part is left as it is.</summary>
        NxDefault,
        /// <summary>使用配置的样式</summary>
        Custom,
    }

    /// <summary>
    /// How hidden lines are shown on drawings.
    /// </summary>
    public enum DashedShowTypeEnum
    {
        Render,
        CenterlineType,
        HiddenLineType,
    }

    /// <summary>
    /// What a DimensionTextStyleBase styles: dimensions or general text.
    /// </summary>
    public enum DimensionTextStyleEnum
    {
        Dimension,
        Font,
    }

    /// <summary>
    /// Anchor of a note relative to its position point.
    /// </summary>
    public enum AlignmentPositionNX
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }

    /// <summary>
    /// Accuracy of the drawing views' representation.
    /// </summary>
    public enum NXGeneralViewRepresentationOption
    {
        Standard,
        HighAccuracy,
    }

    /// <summary>
    /// Text alignment of a leader note.
    /// </summary>
    public enum TextAlign
    {
        All,
    }

    /// <summary>
    /// Line and arrow style of a leader note; the NX defaults are used.
    /// </summary>
    public class LineArrowStyleClass
    {
    }
}
