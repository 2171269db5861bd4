using System.Runtime.Serialization;

namespace MtEntity.Config.Report
{
    /// <summary>
    /// What a report label shows. The printed report and the Excel export name the same kinds
    /// differently; each pair below is one value.
    /// </summary>
    [DataContract]
    public enum LabelTypeEnum
    {
        /// <summary>静态文字: DisplayText as it is.</summary>
        [EnumMember] Label = 0,
        StaticText = Label,
        /// <summary>组合: DisplayText as the caption of a value.</summary>
        [EnumMember] Composite = 1,
        DynamicText = Composite,
        /// <summary>单个字段: the value of the bill property named by Name.</summary>
        [EnumMember] Field = 2,
        Property = Field,
        /// <summary>图片: a QR code of the bill property named by Name.</summary>
        [EnumMember] Image = 3,
        QRCode = Image,
        /// <summary>页码</summary>
        [EnumMember] PageNumber = 4,
    }

    /// <summary>
    /// The total printed under a table column. Total and Sum are one value.
    /// </summary>
    [DataContract]
    public enum TotalTypeEnum
    {
        /// <summary>无</summary>
        [EnumMember] None = 0,
        /// <summary>计数</summary>
        [EnumMember] Count = 1,
        /// <summary>总计</summary>
        [EnumMember] Total = 2,
        Sum = Total,
        /// <summary>平均</summary>
        [EnumMember] Average = 3,
    }

    /// <summary>
    /// Horizontal alignment of a text in its cell.
    /// </summary>
    public enum StringAlignment
    {
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// Orientation of the printed page.
    /// </summary>
    public enum PaperOrientationEnum
    {
        Portrait,
        Landscape,
    }
}
