/*
 * Draws a closed outline of lines in the NX work part: a rectangle of RectangeSize with the
 * corners selected by ChamferDirection cut off by ChamferLength. Draw first turns PointPosition
 * into the rectangle's lower-left corner according to AlignmentPositionNx and stores it in
 * OffsetPoint. It then builds the ordered vertex list from that corner, joins neighbouring
 * vertices with lines and closes the loop from the last vertex back to the first. OffsetPoint is
 * the only state passed between these steps, so CalcOffsetPoint must run before the vertex list is
 * built. All geometry lies flat at Z = 0.
 */
using MtEntity.Config;
using MtImsLibrary;
using NXOpen;
using System.Collections.Generic;
using System.Drawing;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// Settings can be changed through the properties after construction. Nothing is drawn until
    /// Draw is called, and each call adds a new set of lines.
    /// </summary>
    public class DrawingRectangleChamfer
    {
        /// <summary>
        /// Full constructor: size, chamfer length, corner choice and anchor point all come from the
        /// caller.
        /// </summary>
        public DrawingRectangleChamfer(SizeF rectangeSize, double chamferLength,
            ChamferDirectionType chamferDirection, Point3d pointPosition)
        {
            this.RectangeSize = rectangeSize;
            this.ChamferLength = chamferLength;
            this.ChamferDirection = chamferDirection;
            this.PointPosition = pointPosition;
        }
        /// <summary>
        /// 长方形 4*4 长度1
        /// </summary>
        /// <param name="chamferDirection"></param>
        /// <param name="pointPosition"></param>
        public DrawingRectangleChamfer(ChamferDirectionType chamferDirection, Point3d pointPosition)
        {
            // Size and chamfer length keep their property initialisers and alignment stays
            // MiddleCenter, so PointPosition becomes the shape's centre.
            ChamferDirection = chamferDirection;
            PointPosition = pointPosition;
        }

        /// <summary>
        /// Read only as its integer value, treated as bit flags: 1 is top-left, 2 top-right, 4
        /// bottom-left and 8 bottom-right, with Y growing upward. Values the switch does not list
        /// produce no points.
        /// </summary>
        public ChamferDirectionType ChamferDirection { get; set; }

        public Point3d PointPosition { get; set; }

        /// <summary>
        /// Width runs along X and Height along Y. The components are float, so the halving in
        /// CalcOffsetPoint is float division.
        /// </summary>
        public SizeF RectangeSize { get; set; } = new SizeF(4, 4);

        /// <summary>
        /// Length cut from each chamfered corner, measured along both adjacent edges.
        /// </summary>
        public double ChamferLength { get; set; } = 1f;

        /// <summary>
        /// Says which point of the rectangle PointPosition marks; CalcOffsetPoint uses it to find
        /// the lower-left corner.
        /// </summary>
        public AlignmentPositionNX AlignmentPositionNx { get; set; } = AlignmentPositionNX.MiddleCenter;
        /// <summary>
        /// Lower-left corner of the rectangle, written by CalcOffsetPoint and read by
        /// CalcChamferDirectionPoints. As a struct field it starts at the origin.
        /// </summary>
        private Point3d OffsetPoint;
        public void Draw()
        {
            // Must come first, because the vertex list is built from OffsetPoint.
            CalcOffsetPoint();
            var points = CalcChamferDirectionPoints();
            // An unlisted ChamferDirection value yields an empty list, and nothing is drawn.
            if (points == null || points.Count == 0)
                return;
            var maxIndex = points.Count - 1;
            // Draws the open chain between neighbouring vertices, so five vertices give four lines
            // here.
            for (int i = 0; i < maxIndex; i++)
            {
                CreateLine(points[i], points[i + 1]);
            }
            // Closing edge from the last vertex back to the first. For example, value 1 with the
            // default 4 × 4 size and chamfer 1, centred at (10,10), gives corner (8,8) and
            // vertices (8,8), (12,8), (12,12), (9,12), (8,11); this last line runs from (8,11) to
            // (8,8).
            CreateLine(points[0], points[maxIndex]);
        }

        /// <summary>
        /// Moves PointPosition left by zero, half or all of the width and down by zero, half or all
        /// of the height, so the chosen alignment point lands on PointPosition. PointPosition's Z
        /// is dropped.
        /// </summary>
        private void CalcOffsetPoint()
        {
            var point = this.PointPosition;
            var size = this.RectangeSize;
            switch (this.AlignmentPositionNx)
            {
                case AlignmentPositionNX.TopLeft:
                    OffsetPoint = new Point3d(point.X, point.Y - size.Height, 0);
                    break;
                case AlignmentPositionNX.TopCenter:
                    OffsetPoint = new Point3d(point.X - size.Width / 2, point.Y - size.Height, 0);
                    break;
                case AlignmentPositionNX.TopRight:
                    OffsetPoint = new Point3d(point.X - size.Width, point.Y - size.Height, 0);
                    break;
                case AlignmentPositionNX.MiddleLeft:
                    OffsetPoint = new Point3d(point.X, point.Y - size.Height / 2, 0);
                    break;
                case AlignmentPositionNX.MiddleCenter:
                    // Example: point (10,10) with a 4 × 4 size gives the corner (8,8).
                    OffsetPoint = new Point3d(point.X - size.Width / 2, point.Y - size.Height / 2, 0);
                    break;
                case AlignmentPositionNX.MiddleRight:
                    OffsetPoint = new Point3d(point.X - size.Width, point.Y - size.Height / 2, 0);
                    break;
                case AlignmentPositionNX.BottomLeft:
                    OffsetPoint = new Point3d(point.X, point.Y, 0);
                    break;
                case AlignmentPositionNX.BottomCenter:
                    OffsetPoint = new Point3d(point.X - size.Width / 2, point.Y, 0);
                    break;
                case AlignmentPositionNX.BottomRight:
                    OffsetPoint = new Point3d(point.X - size.Width, point.Y, 0);
                    break;
                // An alignment not listed leaves OffsetPoint with its previous value.
                default:
                    break;
            }
        }

        /// <summary>
        /// Lists the outline's vertices counter-clockwise, starting on the bottom edge. Each cut
        /// corner is replaced by two vertices, ChamferLength along its two edges, so one chamfer
        /// gives five vertices and two chamfers give six.
        /// </summary>
        private List<Point3d> CalcChamferDirectionPoints()
        {
            var size = this.RectangeSize;
            List<Point3d> points = new List<Point3d>();
            switch ((int)ChamferDirection)
            {
                // Top-left corner cut: the top edge stops at X + ChamferLength and the left edge
                // stops at Y + Height − ChamferLength.
                case 1:
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height - ChamferLength, 0));
                    break;
                // Top-right corner cut.
                case 2:
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height - ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0));
                    break;

                // Bottom-left corner cut; the list starts just past the cut on the bottom edge.
                case 4:
                    points.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + ChamferLength, 0));
                    break;

                // Bottom-right corner cut.
                case 8:
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0));
                    break;
                // 12 = 4 + 8: both bottom corners are cut.
                case 12:
                    points.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + ChamferLength, 0));
                    break;
                // 3 = 1 + 2: both top corners are cut.
                case 3:
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height - ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height - ChamferLength, 0));
                    break;

                // 5 = 1 + 4: both left corners are cut.
                case 5:
                    points.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height - ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + ChamferLength, 0));
                    break;

                // 10 = 2 + 8: both right corners are cut.
                case 10:
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height - ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0));
                    break;

                // 9 = 1 + 8: the opposite top-left and bottom-right corners are cut.
                case 9:
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height - ChamferLength, 0));
                    break;

                // 6 = 2 + 4: the top-right and bottom-left corners are cut.
                case 6:
                    points.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height - ChamferLength, 0));
                    points.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0));
                    points.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + ChamferLength, 0));
                    break;

                // Any other value, including 0 and combinations such as 7 or 15, returns an empty
                // list.
                default:
                    break;
            }
            return points;
        }
        /// <summary>
        /// Adds one line to the current session's work part and redisplays it. No line width is set
        /// here, unlike the table helper's CreateLine.
        /// </summary>
        private void CreateLine(Point3d StartPoint, Point3d EndPoint)
        {
            NXOpen.Part workPart = Session.GetSession().Parts.Work;
            Line Line = workPart.Curves.CreateLine(StartPoint, EndPoint);
            Line.RedisplayObject();
        }
    }
}
