/*
 * Carries page sizes, electrode and part sizes, layout rectangles and settings for drawing an
 * electrode sheet, as settable properties with no logic of their own. ElectrodeAreaLayout reads
 * ElectrodeSize, ElectrodeArea, ProjectionAngle and ElectrodeTopAndFontViewInterval when it
 * positions the electrode views.
 */
using MtNxHelper.Entity;
using MtEntity.Config;
using System.Drawing;
using MtNxHelper.Utils;


namespace MtNxHelper.ElectrodeDrawing
{
    public class ElectrodeDrawData
    {
        public SizeF CoordinaterDimensionSize { get; set; }

        public SizeF PageSize { get; set; }

        //电极大小
        public Size3D ElectrodeSize { get; set; }

        //基准缩放大小
        public Size3D ElectrodeDatumZoomSize { get; set; }

        //等轴测缩放大小
        public Size3D ElectrodeIsometricSize { get; set; }

        //工件+电极总大小
        public Size3D ElectrodeAndPartSize { get; set; }

        //工件+电极 等轴测缩放大小
        public Size3D ElectrodeAndPartIsometricSize { get; set; }

        /// <summary>
        /// In ElectrodeAreaLayout, MainAngle puts the top view first within the area, and any other
        /// value puts the front view first.
        /// </summary>
        public SheetProjectionAngle ProjectionAngle { get; set; }

        //单个电极时
        public int ElectrodeTopAndFontViewInterval { get; set; }

        //参考角标签宽度
        public double ReferenceAngleTagsWidth { get; set; }

        //通过双工位修改时
        public bool UseTwins { get; set; } = false;

        //工件区域
        public RectangleF PartArea { get; set; }
        //电极区域
        public RectangleF ElectrodeArea { get; set; }
        //工件等轴测区域
        public RectangleF PartIsometricView { get; set; }
        //电极等轴测区域
        public RectangleF ElectrodeIsometricView { get; set; }
        //基准缩放区域
        public RectangleF DatumZoomView { get; set; }
        //工件侧面放大区域
        public RectangleF PartSideView { get; set; }
        //页面中心点
        public PointF Center { get; set; }


    }
}
