/*
 * Describes a leader note to be placed on a drawing. It covers the note's text, font size, arrow
 * and text positions, alignment, colour, arrow style and box shape, plus the object and view it
 * belongs to. LeaderNoteObject adds free X, Y and Z values to the shared LeaderNoteBase settings.
 */
using MtEntity.Config;
using NXOpen.Annotations;
using System.Collections.Generic;
using static NXOpen.Annotations.DraftingNoteBuilder;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 箭头说明对象
    /// </summary>
    public class LeaderNoteObject: LeaderNoteBase
    {
        /// <summary>
        /// Plain coordinates kept apart from ArrowsPoint and TextPoint; nothing in these classes
        /// links them.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
    /// <summary>
    /// Shared note settings; ArrowsPoints, mapping each arrow point to its object for multi-arrow
    /// notes, has no initializer and starts as null.
    /// </summary>
    public  class LeaderNoteBase
    {
        /// <summary>
        /// 自定义数据
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 箭头说明文本
        /// </summary>
        public string LabelText { get; set; }
        /// <summary>
        /// 文本字体大小
        /// </summary>
        public double FontSize { get; set; }
        /// <summary>
        /// 箭头坐标
        /// </summary>
        public NXOpen.Point3d ArrowsPoint { get; set; }
        /// <summary>
        /// 多箭头坐标
        /// </summary>
        public Dictionary<NXOpen.Point3d, NXOpen.DisplayableObject> ArrowsPoints { get; set; }
        /// <summary>
        /// 留空的话，自动计算，文本插入位置坐标
        /// </summary>
        public NXOpen.Point3d TextPoint { get; set; }

        /// <summary>
        /// 文本对齐方式
        /// </summary>
        public TextAlign TextAlignment { get; set; } = TextAlign.All;

        /// <summary>
        /// Defaults are colour 0 and not hidden.
        /// </summary>
        public int ColorId { get; set; } = 0;
        public bool Hide { get; set; } = false;
        /// <summary>
        /// Each note gets its own style instance, so changing one note's style does not affect
        /// another.
        /// </summary>
        public LineArrowStyleClass LineArrowStyle { get; set; } = new LineArrowStyleClass();

        /// <summary>
        /// 是否圆角四边形
        /// </summary>
        public bool IsRoundedBox { get; set; } = false;

        /// <summary>
        /// Null is -1, so the other members keep their implicit values: Left 0, Right 1, Inferred 2
        /// and Last 3.
        /// </summary>
        public enum LeaderSide
        {
            Null=-1,
            Left,
            Right,
            Inferred,
            Last
        }

        /// <summary>
        /// 文本在对象的位置
        /// </summary>
        public LeaderSide LocationType { get; set; }

        /// <summary>
        /// 关联的对象
        /// </summary>
        public NXOpen.DisplayableObject ClassObject { get; set; }
        /// <summary>
        /// 关联的视图
        /// </summary>
        public NXOpen.Drawings.DraftingView View { get; set; }
    }
}
