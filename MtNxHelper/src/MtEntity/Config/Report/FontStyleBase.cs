using System.Runtime.Serialization;

namespace MtEntity.Config.Report
{
    /// <summary>
    /// Font and alignment of a report text; an empty font name or a size below 1 means the
    /// system font at 9 points.
    /// </summary>
    [DataContract]
    public class FontStyleBase
    {
        [DataMember]
        public string FontName { get; set; } = string.Empty;

        [DataMember]
        public int FontSize { get; set; } = 9;

        [DataMember]
        public bool Bold { get; set; }

        [DataMember]
        public StringAlignment Alignment { get; set; } = StringAlignment.Left;
    }
}
