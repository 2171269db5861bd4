using System.Runtime.Serialization;

namespace MtEntity.Config
{
    /// <summary>
    /// A label of the drawing's title block: what it shows, where, and in which font.
    /// </summary>
    [DataContract]
    public class ViewLable
    {
        /// <summary>标签类型</summary>
        [DataMember]
        public ViewLableTypeEnum ViewLableType { get; set; }

        /// <summary>标签文本; the drawing fills it in for most types</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>标签位置X</summary>
        [DataMember]
        public double LabelPositionX { get; set; }

        /// <summary>标签位置Y</summary>
        [DataMember]
        public double LabelPositionY { get; set; }

        /// <summary>对齐位置</summary>
        [DataMember]
        public AlignmentPositionNX AlignmentPosition { get; set; }

        /// <summary>字体</summary>
        [DataMember]
        public string FontName { get; set; }

        /// <summary>字高</summary>
        [DataMember]
        public double FontSize { get; set; }

        /// <summary>字体宽高比</summary>
        [DataMember]
        public double GeneralTextAspectRatio { get; set; }
    }

    /// <summary>
    /// What a title-block label shows.
    /// </summary>
    public enum ViewLableTypeEnum
    {
        图框标题栏,
        图框辅助信息,
        图框日期,
        图框页码,
        图框用户,
        图框组件名称,
        图框极数表,
        图框Part路径,
        图框当前图层,
        图框工件层信息,
        多实体图片,
        图框备注X,
        图框备注Y,
        图框备注Z,
    }
}
