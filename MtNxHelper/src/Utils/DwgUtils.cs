using System.Drawing;
using NXOpen;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// 图纸绘制工具
    /// </summary>
    public static class DwgUtils
    {
        /// <summary>
        /// Draws the outline of a rectangle, given in sheet coordinates, as four lines on the
        /// current drawing sheet; used to check a layout by eye.
        /// </summary>
        public static NXOpen.Line[] DrawRectangle(RectangleF rectangle)
        {
            Part workPart = Session.GetSession().Parts.Work;
            Point3d[] corners =
            {
                new Point3d(rectangle.Left, rectangle.Top, 0),
                new Point3d(rectangle.Right, rectangle.Top, 0),
                new Point3d(rectangle.Right, rectangle.Bottom, 0),
                new Point3d(rectangle.Left, rectangle.Bottom, 0)
            };
            NXOpen.Line[] lines = new NXOpen.Line[4];
            for (int i = 0; i < 4; i++)
            {
                lines[i] = workPart.Curves.CreateLine(corners[i], corners[(i + 1) % 4]);
            }
            return lines;
        }
    }
}
