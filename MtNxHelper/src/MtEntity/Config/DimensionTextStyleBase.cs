using System.Runtime.Serialization;
using NXOpen.Annotations;

namespace MtEntity.Config
{
    /// <summary>
    /// Lettering of drawing dimensions or of general text.
    /// </summary>
    [DataContract]
    public class DimensionTextStyleBase
    {
        /// <summary>样式用于标注或文字</summary>
        [DataMember]
        public DimensionTextStyleEnum DimensionTextStyle { get; set; }

        /// <summary>字体</summary>
        [DataMember]
        public string FontName { get; set; }

        /// <summary>字高</summary>
        [DataMember]
        public double FontSize { get; set; }

        /// <summary>宽高比</summary>
        [DataMember]
        public double GeneralTextAspectRatio { get; set; }

        /// <summary>字符间距系数</summary>
        [DataMember]
        public double GeneralTextCharSpaceFactor { get; set; }

        /// <summary>行间距系数</summary>
        [DataMember]
        public double GeneralTextLineSpaceFactor { get; set; }

        /// <summary>文字颜色号, 1 to 216; other values leave it as it is</summary>
        [DataMember]
        public int TextColorId { get; set; }

        /// <summary>线条颜色号, 1 to 216; other values leave it as it is</summary>
        [DataMember]
        public int LineColorId { get; set; }

        /// <summary>线宽</summary>
        [DataMember]
        public LineWidth LineWidth { get; set; }
    }
}
