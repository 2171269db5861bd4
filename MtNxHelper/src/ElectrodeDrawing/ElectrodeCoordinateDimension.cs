/*
 * Places ordinate dimensions and datum-chamfer leader notes around one electrode drawing view so
 * that their text boxes do not overlap. The constructor fixes left/right dimension columns (Lx,
 * Rx) and top/bottom rows (Ty, By) just outside the scaled part box. Each public method first runs
 * an init helper that sets the centre fields and seeds occupancy maps (XYD, YXD, XZD) with the
 * view's existing dimensions. It then sorts electrode coordinates, drops repeated values and
 * appends new DimensionObject or LeaderNoteObject items to viewD. Dimensions and outside notes
 * slide along their column or row until clear, and the Z methods switch the work part's WCS around
 * note creation.
 */
using MtImsLibrary;
using MtNxHelper.Entity;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using MtEntity.Config;
using System.Drawing;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// One instance serves one sheet and one view. The occupancy maps only grow, so each later call
    /// avoids text placed by earlier ones on the same instance.
    /// </summary>
    public class ElectrodeCoordinateDimension
    {
        /// <summary>
        /// 电极图出图配置信息
        /// </summary>
        public ElectrodeDrawingConfig DrawingConfig { get; set; }
        /// <summary>
        /// Occupied text rectangles in sheet coordinates, keyed by the x of a column (Lx, Rx, or a
        /// note column such as NLx). IntersectsWith only compares x and y extents, so each
        /// RectangleF works as an axis-aligned box from (x, y) to (x+width, y+height). Keys are
        /// doubles matched exactly; this works because every lookup reuses the same field value
        /// that created the key.
        /// </summary>
        Dictionary<double, List<RectangleF>> XYD = new Dictionary<double, List<RectangleF>>();
        /// <summary>
        /// Same as XYD but keyed by the y of a top or bottom row (Ty, By, NTy, NBy and their
        /// shifted values). Boxes for horizontal dimensions are stored with width and height
        /// swapped to fit rotated text.
        /// </summary>
        Dictionary<double, List<RectangleF>> YXD = new Dictionary<double, List<RectangleF>>();
        /// <summary>
        /// Occupancy map for the Z dimensions, keyed by column x like XYD and seeded by initZdata.
        /// </summary>
        Dictionary<double, List<RectangleF>> XZD = new Dictionary<double, List<RectangleF>>();

        /// <summary>
        /// 初始化尺寸数据
        /// </summary>
        /// <param name="sheetData"></param>
        /// <param name="viewData"></param>
        public ElectrodeCoordinateDimension(SheetData sheetData, ViewData viewData, ElectrodeDrawingConfig drawingConfig)
        {
            DrawingConfig = drawingConfig;
            sheetD = sheetData;
            viewD = viewData;
            // Layout constants in drawing units. DimTextSpace is the gap between the part box and
            // the dimension lines, DimTextWidth/DimTextHeight size one dimension text box, and
            // NoteWidth is the default chamfer-note width. initdata reads DimTextSpace and the
            // view data, so all of these must be set before it runs.
            DimTextSpace = 6;
            DimTextWidth = 6;
            DimTextHeight = 5.5f;
            NoteWidth = 9;
            initdata();

        }
        /// <summary>
        ///  初始化坐标起始位置
        /// </summary>
        private void initdata()
        {
            // Derives the four dimension lines from the part box centred on the view centre.
            // Example: centre (100, 80), WcsLength 50, WcsWidth 40 and ViewScale 1 give Lx1 75,
            // Rx1 125, Ty1 100 and By1 60, hence Lx 66, Rx 134, Ty 106 and By 54.
            DetailedBox box = sheetD.PartsViewBox;
            ViewScale = viewD.Scale;

            double Lx1 = viewD.ViewCenterPoint[0] - (box.WcsLength / 2) * ViewScale;
            double Rx1 = viewD.ViewCenterPoint[0] + (box.WcsLength / 2) * ViewScale;
            double Ty1 = viewD.ViewCenterPoint[1] + (box.WcsWidth / 2) * ViewScale;
            double By1 = viewD.ViewCenterPoint[1] - (box.WcsWidth / 2) * ViewScale;

            // Columns sit DimTextSpace + 3 outside the box and rows sit DimTextSpace outside it.
            // The results are rounded to two places and later used as occupancy-map keys.
            Lx = Math.Round(Lx1 - DimTextSpace - 3, 2);
            Rx = Math.Round(Rx1 + DimTextSpace + 3, 2);
            Ty = Math.Round(Ty1 + DimTextSpace, 2);
            By = Math.Round(By1 - DimTextSpace, 2);

            // Note columns and rows are pulled back 4 or 5 units inside the dimension lines, so
            // chamfer notes land between the box and the dimension text. With the example above
            // this gives NLx 70, NRx 129, NTy 102 and NBy 58.
            NLx = Lx + 4;
            NRx = Rx - 5;
            NTy = Ty - 4;
            NBy = By + 4;
        }

        /// <summary>
        /// 计算水平坐标
        /// 视图中心为原点x垂直y，
        /// </summary>
        public void CalcDimXY()
        {
            // initXYdata must run first. It sets SteelX/SteelY, which are used just below, and
            // seeds XYD and YXD with the dimensions the view already has.
            initXYdata();
            List<ElectrodeCoordinate> xl1yt = new List<ElectrodeCoordinate>();//第一象限，值轴偏右ad>0
            List<ElectrodeCoordinate> xl1yb = new List<ElectrodeCoordinate>();//第二象限，值轴偏左
            List<ElectrodeCoordinate> xr1yt = new List<ElectrodeCoordinate>();//第三象限
            List<ElectrodeCoordinate> xr1yb = new List<ElectrodeCoordinate>();//第四象限

            List<ElectrodeCoordinate> xyl1yt = new List<ElectrodeCoordinate>();//第一象限，横坐标轴偏上，
            List<ElectrodeCoordinate> xyl1yb = new List<ElectrodeCoordinate>();//第二象限，值轴偏左
            List<ElectrodeCoordinate> xyr1yt = new List<ElectrodeCoordinate>();//第三象限
            List<ElectrodeCoordinate> xyr1yb = new List<ElectrodeCoordinate>();//第四象限
            // Each end-centre point is measured from the workpiece symmetry-box centre and added
            // to two lists chosen by the signs of its offsets. One list feeds vertical (Y) labels
            // and the other feeds horizontal (X) labels. A zero offset counts as positive, so a
            // point on a centre line goes to the right or upper side.
            foreach (ElectrodeCoordinate ed in sheetD.ElectrodeCoordinates)
            {
                double[] tx = ed.EndCenter.WcsPoint;
                // The offsets are stored on the shared coordinate objects. The comparers and
                // placement code read them later, and the chamfer-note code overwrites them.
                ed.ViewPointSortX = tx[0] - SteelX;
                ed.ViewPointSortY = tx[1] - SteelY;
                // X >= 0 and Y >= 0 go to xl1yt/xyl1yt; X >= 0 and Y < 0 go to xr1yt/xyr1yt; X < 0
                // and Y >= 0 go to xl1yb/xyl1yb; X < 0 and Y < 0 go to xr1yb/xyr1yb.
                if (ed.ViewPointSortX >= 0)
                {
                    if (ed.ViewPointSortY >= 0)
                    {
                        xl1yt.Add(ed);
                        xyl1yt.Add(ed);
                    }
                    else
                    {
                        xr1yt.Add(ed);
                        xyr1yt.Add(ed);
                    }
                }
                else
                {
                    if (ed.ViewPointSortY >= 0)
                    {
                        xl1yb.Add(ed);
                        xyl1yb.Add(ed);
                    }
                    else
                    {
                        xr1yb.Add(ed);
                        xyr1yb.Add(ed);
                    }
                }
            }
            // Groups are placed one after another into the shared maps, so an earlier group takes
            // the unshifted spots and later groups move around it. Here the X < 0, Y < 0 points go
            // first and the X >= 0, Y >= 0 points go last. Changing this order changes which
            // labels get doglegs.
            CalcVerticalDim(xr1yb);
            CalcVerticalDim(xl1yb);
            CalcVerticalDim(xr1yt);
            CalcVerticalDim(xl1yt);

            // Horizontal labels use the same scheme, in the order X<0 Y<0, X>=0 Y<0, X<0 Y>=0,
            // X>=0 Y>=0.
            CalcHorizontalDim(xyr1yb);
            CalcHorizontalDim(xyr1yt);
            CalcHorizontalDim(xyl1yb);
            CalcHorizontalDim(xyl1yt);



        }
        private void initXYdata()
        {
            DetailedBox vbox = sheetD.PartsViewBox;
            DetailedBox pbox = sheetD.ParentDrawingData.Workpiece.SymmetryPartBox;
            // Steel* is the centre of the workpiece symmetry box and drives dimension positions.
            // VSteel* is the centre of the parts view box and is used by the chamfer-note code.
            // Both replace any values initZdata set.
            SteelX = pbox.WcsMinX + pbox.WcsLength / 2;
            SteelY = pbox.WcsMinY + pbox.WcsWidth / 2;
            VSteelX = vbox.WcsMinX + vbox.WcsLength / 2;
            VSteelY = vbox.WcsMinY + vbox.WcsWidth / 2;


            // Dictionary.Add throws ArgumentException for an existing key, so these keys can be
            // registered only once per instance. CalcDimXY and CreateDatumChamferNote both pass
            // through here.
            XYD.Add(Lx, new List<RectangleF>());
            XYD.Add(Rx, new List<RectangleF>());
            YXD.Add(Ty, new List<RectangleF>());
            YXD.Add(By, new List<RectangleF>());
            List<RectangleF> pos;
            // Existing dimensions are seeded as occupied boxes. Vertical ones go into the left or
            // right column depending on which side of the view centre their location lies, and
            // horizontal ones go into the bottom or top row. A location exactly on the centre's x
            // (or y) is not seeded.
            foreach (DimensionObject dim in viewD.DimensionObjects)
            {
                if (dim.DimensionLocation.X < viewD.ViewCenterPoint[0] && dim.DimensionType == DimensionTypeEnum.Vertical)
                {
                    pos = XYD[Lx];
                    // Left-column boxes are 1 shorter than right-column ones. Row boxes below swap
                    // width and height to match rotated text.
                    pos.Add(new RectangleF((float)Lx, (float)dim.DimensionLocation.Y, DimTextWidth, DimTextHeight - 1));
                }
                else if (dim.DimensionLocation.X > viewD.ViewCenterPoint[0] && dim.DimensionType == DimensionTypeEnum.Vertical)
                {
                    pos = XYD[Rx];
                    pos.Add(new RectangleF((float)Rx, (float)dim.DimensionLocation.Y, DimTextWidth, DimTextHeight));
                }
                if (dim.DimensionLocation.Y < viewD.ViewCenterPoint[1] && dim.DimensionType == DimensionTypeEnum.Horizontal)
                {
                    pos = YXD[By];
                    pos.Add(new RectangleF((float)dim.DimensionLocation.X, (float)By, DimTextHeight - 1, DimTextWidth));
                }
                else if (dim.DimensionLocation.Y > viewD.ViewCenterPoint[1] && dim.DimensionType == DimensionTypeEnum.Horizontal)
                {
                    pos = YXD[Ty];
                    pos.Add(new RectangleF((float)dim.DimensionLocation.X, (float)Ty, DimTextHeight - 1, DimTextWidth));
                }
            }
        }
        /// <summary>
        /// 水平单向的尺寸
        /// </summary>
        /// <param name="verticalCoordinates"></param>
        private void CalcVerticalDim(List<ElectrodeCoordinate> verticalCoordinates)
        {
            // Sorts ascending by |ViewPointSortY|, so points nearest the horizontal centre line
            // are placed first and keep their natural height. For example, offsets -3, 1, 2 sort
            // as 1, 2, -3.
            verticalCoordinates.Sort(new EleDimXYDataComparer(false, true, true));
            // Within this group only the first point for each Y rounded to two places is labelled.
            // The others are skipped below.
            CheckSameDimY(verticalCoordinates);
            DimensionObject dim;
            foreach (ElectrodeCoordinate dat in verticalCoordinates)
            {
                if (dat.ShowDimensionY == false) continue;
                dim = new DimensionObject();
                dim.IsCoordinate = true;
                dim.DimensionType = DimensionTypeEnum.Vertical;
                dim.Object1 = dat.EndCenter;
                dim.ToleranceType = ToleranceType.Basic;
                double x = 0;
                // Points right of centre are labelled in column Rx. Left points use Lx with the
                // text before the leader (IsBeforeText).
                if (dat.ViewPointSortX >= 0)
                    x = Rx;

                else
                {
                    x = Lx;
                    dim.IsBeforeText = true;
                }
                double y = 0;
                double offy;
                // offy sets the nudge direction: +0.2 for points above the centre and -0.2 for
                // points below.
                if (dat.ViewPointSortY >= 0)
                    offy = 0.2;
                else
                    offy = -0.2;

                double[] tx = dat.EndCenter.WcsPoint;
                // Maps the model Y offset from the workpiece centre onto the sheet. For example,
                // tx[1] 30, SteelY 10, ViewScale 0.5 and view centre y 80 give y 90.
                y = (tx[1] - SteelY) * ViewScale + viewD.ViewCenterPoint[1];
                RectangleF pos;
                bool dup = false, isFirst = false;
                // Slides the label until its box clears every box in this column, rechecking the
                // whole column after each pass. The first collision jumps it toward the centre by
                // offy * (DimTextHeight + 15) = 0.2 * 20.5 = 4.1; each later collision moves it
                // back outward by 0.2. Any move turns on a dogleg so the leader still reaches the
                // point.
                do
                {
                    dup = false;
                    pos = new RectangleF((float)x, (float)y, DimTextWidth, DimTextHeight);
                    var rectFs = XYD[x];
                    foreach (RectangleF pf in rectFs)
                    {
                        if (pf.IntersectsWith(pos))
                        {
                            if (isFirst == false)
                            {
                                y -= offy * (DimTextHeight + 15);
                                isFirst = true;
                            }
                            else
                                y = y + offy;

                            dim.DoglegCreationOption = OrdinateDoglegCreationOption.Yes;
                            dup = true;
                        }
                    }
                } while (dup);
                // Records the final box so that later labels in any group avoid it.
                XYD[x].Add(pos);
                dim.DimensionLocation = new Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dim);
            }
        }
        /// <summary>
        /// 垂直单向的尺寸
        /// </summary>
        /// <param name="orizontalCoordinates"></param>
        private void CalcHorizontalDim(List<ElectrodeCoordinate> orizontalCoordinates)
        {
            // Sorts ascending by |ViewPointSortX|, so points nearest the vertical centre line are
            // placed first.
            orizontalCoordinates.Sort(new EleDimXYDataComparer(true, true, true));
            // Keeps one label per X rounded to two places within this group.
            CheckSameDimX(orizontalCoordinates);
            DimensionObject dim;
            foreach (ElectrodeCoordinate dat in orizontalCoordinates)
            {
                if (dat.ShowDimensionX == false) continue;
                dim = new DimensionObject();
                dim.IsCoordinate = true;
                dim.DimensionType = DimensionTypeEnum.Horizontal;
                dim.Object1 = dat.EndCenter;
                dim.ToleranceType = ToleranceType.Basic;
                double x = 0, y = 0, offx;
                // offx is +0.2 for points right of centre and -0.2 for left ones, and it steers
                // the nudges below.
                if (dat.ViewPointSortX >= 0)
                    offx = 0.2;
                else
                    offx = -0.2;
                // Points above the centre go to the top row Ty. The others go to the bottom row By
                // with the text before the leader.
                if (dat.ViewPointSortY >= 0)
                    y = Ty;
                else
                {
                    y = By;
                    dim.IsBeforeText = true;
                }
                double[] tx = dat.EndCenter.WcsPoint;
                // WcsMaxX - WcsLength/2 is the symmetry box's X centre, so x = view centre x +
                // (tx[0] - centre) * ViewScale + 1. For example, centre x 100, box centre 10,
                // tx[0] 30 and ViewScale 0.5 give 100 + 10 + 1 = 111.
                x = viewD.ViewCenterPoint[0] - ((sheetD.ParentDrawingData.Workpiece.SymmetryPartBox.WcsMaxX - sheetD.ParentDrawingData.Workpiece.SymmetryPartBox.WcsLength / 2) - tx[0]) * ViewScale + 1;

                RectangleF pos;
                bool dup = false, isFirst = false;
                // Same sliding as CalcVerticalDim but along the row, with the box's width and
                // height swapped. The first collision moves x toward the centre by 4.1 and each
                // later one moves it outward by 0.2.
                do
                {
                    dup = false;
                    pos = new RectangleF((float)x, (float)y, DimTextHeight, DimTextWidth);
                    var rectFs = YXD[y];
                    foreach (RectangleF pf in rectFs)
                    {
                        if (pf.IntersectsWith(pos))
                        {
                            if (isFirst == false)
                            {
                                x -= offx * (DimTextHeight + 15);
                                isFirst = true;
                            }
                            else
                            {
                                isFirst = true;//重复后添加最小偏移量
                                x += offx;
                            }
                            dim.DoglegCreationOption = OrdinateDoglegCreationOption.Yes;
                            dup = true;
                        }
                    }
                } while (dup);

                YXD[y].Add(pos);
                dim.DimensionLocation = new Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dim);
            }
        }
        /// <summary>
        /// 筛选X轴坐标相同的
        /// </summary>
        /// <param name="eds"></param>
        private void CheckSameDimX(List<ElectrodeCoordinate> eds)
        {
            // The seen list is local, so an X that appears in several groups is still labelled
            // once in each group. A repeat leaves ShowDimensionX as it was.
            List<double> dimDpoints = new List<double>();
            foreach (ElectrodeCoordinate ed in eds)
            {
                // Rounding makes close offsets count as equal; for example, 12.004 and 11.996 both
                // become 12.00.
                double doub = Math.Round(ed.ViewPointSortX, 2);
                if (dimDpoints.Contains(doub))
                    continue;
                ed.ShowDimensionX = true;
                if (dimDpoints.Count < 1 || dimDpoints.Contains(doub) == false)
                    dimDpoints.Add(doub);
            }
        }
        /// <summary>
        /// 筛选Y轴坐标相同的
        /// </summary>
        /// <param name="eds"></param>
        private void CheckSameDimY(List<ElectrodeCoordinate> eds)
        {
            // Same rule as CheckSameDimX, applied to ViewPointSortY and ShowDimensionY.
            List<double> dimDpoints = new List<double>();
            foreach (ElectrodeCoordinate ed in eds)
            {
                double doub = Math.Round(ed.ViewPointSortY, 2);
                if (dimDpoints.Contains(doub))
                    continue;
                ed.ShowDimensionY = true;
                if (dimDpoints.Count < 1 || dimDpoints.Contains(doub) == false)
                    dimDpoints.Add(doub);
            }
        }
        /// <summary>
        /// 创建基准角度备注
        /// </summary>
        public void CreateDatumChamferNote()
        {
            // Sets the centre fields and seeds XYD/YXD. When reached from CalcDimZ, this replaces
            // the Z-based SteelY/VSteelY but keeps the height-based Ty/By rows that initZdata
            // computed.
            initXYdata();
            // The config chooses between stacking notes in columns and rows outside the view and
            // placing each note at a fixed offset inside it.
            if (DrawingConfig.IsDatumChamferNoteOnViewOutside)
                ViewOutsideCreateDatumChamferNote();
            else
                ViewWithinCreateDatumChamferNote();
            // Returns the work part's WCS to the sheet origin and matrix. CalcDimZ switches the
            // WCS to the view matrix before calling here.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(sheetD.SheetCoordinates.OriginPoint, sheetD.SheetCoordinates.PartM3x3);


        }

        #region 倒角视图外部备注创建 
        /// <summary>
        /// 添加电极的基准备注
        /// </summary>
        private void ViewOutsideCreateDatumChamferNote()
        {
            List<ElectrodeCoordinate> xyl1yt = new List<ElectrodeCoordinate>();//第一象限，横坐标轴偏上，
            List<ElectrodeCoordinate> xyl1yb = new List<ElectrodeCoordinate>();//第二象限，值轴偏左
            List<ElectrodeCoordinate> xyr1yt = new List<ElectrodeCoordinate>();//第三象限
            List<ElectrodeCoordinate> xyr1yb = new List<ElectrodeCoordinate>();//第四象限

            List<ElectrodeCoordinate> xl1yt = new List<ElectrodeCoordinate>();//第一象限，值轴偏右ad>0
            List<ElectrodeCoordinate> xl1yb = new List<ElectrodeCoordinate>();//第二象限，值轴偏左
            List<ElectrodeCoordinate> xr1yt = new List<ElectrodeCoordinate>();//第三象限
            List<ElectrodeCoordinate> xr1yb = new List<ElectrodeCoordinate>();//第四象限
            // Each coordinate that has a datum chamfer face gets at most one note. The face's
            // extension point decides which of the eight lists it joins.
            foreach (ElectrodeCoordinate centerDim in sheetD.ElectrodeCoordinates)
            {
                if (centerDim.DatumChamferTag == Tag.Null)
                    continue;
                // Coordinates not seen from the front get their face-name text first. Top and
                // front views then skip them, so in those two views only front-direction
                // coordinates get notes.
                if (centerDim.ViewDirection != ViewTypeEnum.PartFrontView)
                {
                    centerDim.ChamferDirectionName = GetDatumChamferDirText(centerDim.ChamferDirectionEnum);
                    if(viewD.ElectrodeViewType == ViewTypeEnum.PartTopView)
                    continue;
                }
                if (viewD.ElectrodeViewType == ViewTypeEnum.PartFrontView)
                { 
                    //先不考虑剖视图的情况
                    if(centerDim.ViewDirection != ViewTypeEnum.PartFrontView)
                        continue;
                }
                // FaceData built from the chamfer face tag supplies the face point and the
                // direction used to extend from it.
                FaceData fd = new FaceData(centerDim.DatumChamferTag);

                ChamferDirectionType dir = centerDim.FirstChamferDirectionEnum;
               
                bool isYdir = false;
                double extlen,extx,exty;
                // The extension length is measured against the parts view box in the plane of the
                // coordinate's own view. isYdir comes back true when the top/bottom edge is the
                // nearer one.
                if (centerDim.ViewDirection == ViewTypeEnum.PartTopView)
                    extlen = GetTopViewExtendLength(fd, sheetD.PartsViewBox, dir, ref isYdir);
                else
                    extlen = GetFrontViewExtendLength(fd, sheetD.PartsViewBox, dir, ref isYdir);
                // A zero result (equal distances, or None) and any short result are raised to 15,
                // so the extension point lies at least 15 along the face direction.
                if (extlen <= 15) //超出部分最小15mm
                {
                    extlen = 15;
                }
                // Extension point = face point + direction * length. For example, point (5, 8),
                // direction (-0.6, 0.8) and length 15 give (-4, 20).
                extx = fd.WcsPoint[0] + fd.WcsDirection[0] * extlen;
                exty = fd.WcsPoint[1] + fd.WcsDirection[1] * extlen;
                // These overwrite the offsets CalcDimXY stored. They are measured from the parts
                // view box centre (VSteelX/VSteelY), not from the workpiece centre.
                centerDim.ViewPointSortX = extx - VSteelX;
                centerDim.ViewPointSortY = exty - VSteelY;
                // When the side edge is nearer, the note goes to a left or right column
                // (CalcXChamferNote). Each of the four directions has its own list so it can be
                // sorted separately.
                if (isYdir == false)
                {
                    switch (dir)
                    {
                        case ChamferDirectionType.TopLeft:
                            xyl1yt.Add(centerDim);
                            break;
                        case ChamferDirectionType.FrontLeft:
                            xl1yt.Add(centerDim);
                            break;
                        case ChamferDirectionType.TopRight:
                            xyl1yb.Add(centerDim);
                            break;
                        case ChamferDirectionType.FrontRight:
                            xl1yb.Add(centerDim);
                            break;
                        case ChamferDirectionType.None:
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // When the top/bottom edge is nearer, the note goes to a row
                    // (CalcYChamferNote), again with one list per direction. Both continue and
                    // break end this iteration here.
                    switch (dir)
                    {
                        case ChamferDirectionType.None:
                            continue;
                        case ChamferDirectionType.TopLeft:
                            xr1yb.Add(centerDim);
                            continue;
                        case ChamferDirectionType.FrontLeft:
                            xr1yt.Add(centerDim);
                            continue;
                        case ChamferDirectionType.TopRight:
                            xyr1yb.Add(centerDim);
                            continue;
                        case ChamferDirectionType.FrontRight:
                            xyr1yt.Add(centerDim);
                            break;
                        default:
                            continue;
                    }
                }


            }
            // Column lists are ordered by signed ViewPointSortY. FrontLeft and FrontRight lists
            // are descending and TopLeft and TopRight lists are ascending, which matches the
            // downward and upward stacking in CalcXChamferNote.
            xl1yt.Sort(new EleDimXYDataComparer(false, false, false));
            xyl1yt.Sort(new EleDimXYDataComparer(false, true, false));
            xl1yb.Sort(new EleDimXYDataComparer(false, false, false));
            xyl1yb.Sort(new EleDimXYDataComparer(false, true, false));

            // Row lists are ordered by signed ViewPointSortX. FrontLeft and TopLeft are descending
            // (rightmost first) and FrontRight and TopRight are ascending, which matches the
            // -0.5/+0.5 x nudges in CalcYChamferNote.
            xr1yt.Sort(new EleDimXYDataComparer(true, false, false));
            xyr1yt.Sort(new EleDimXYDataComparer(true, true, false));
            xr1yb.Sort(new EleDimXYDataComparer(true, false, false));
            xyr1yb.Sort(new EleDimXYDataComparer(true, true, false));

            CalcXChamferNote(xl1yt);
            CalcXChamferNote(xyl1yt);
            CalcXChamferNote(xl1yb);
            CalcXChamferNote(xyl1yb);
            CalcYChamferNote(xr1yt);
            CalcYChamferNote(xyr1yt);
            CalcYChamferNote(xr1yb);
            CalcYChamferNote(xyr1yb);

        }
        #endregion
        #region 倒角视图内部备注创建
        /// <summary>
        /// 添加电极的基准倒角内部备注
        /// </summary>
        private void ViewWithinCreateDatumChamferNote()
        {
            // Places each note at a fixed offset from its chamfer face inside the view, without
            // using the occupancy maps.
            foreach (ElectrodeCoordinate centerDim in sheetD.ElectrodeCoordinates)
            {
                if (centerDim.DatumChamferTag == Tag.Null)
                    continue;
                // Same filtering as the outside variant: in top and front views only
                // front-direction coordinates are processed, and others get their face-name text
                // first.
                if (centerDim.ViewDirection != ViewTypeEnum.PartFrontView)
                {
                    centerDim.ChamferDirectionName = GetDatumChamferDirText(centerDim.ChamferDirectionEnum);
                    if (viewD.ElectrodeViewType == ViewTypeEnum.PartTopView)
                        continue;
                }
                if (viewD.ElectrodeViewType == ViewTypeEnum.PartFrontView)
                {
                    //先不考虑剖视图的情况
                    if (centerDim.ViewDirection != ViewTypeEnum.PartFrontView)
                        continue; 
                }
                FaceData fd = new FaceData(centerDim.DatumChamferTag);
                ChamferDirectionType dir = centerDim.FirstChamferDirectionEnum;
                double sxpoint, sypoint, sxOff, syOff;
                // Top directions offset the text 20 along x and 30 along y of the face direction;
                // the others use 25 and 15. For example, direction (-0.6, 0.8) for TopLeft moves
                // the text by (-12, 24) from the face point.
                if (dir == ChamferDirectionType.TopLeft || dir == ChamferDirectionType.TopRight)
                {
                    sxOff = 20;
                    syOff = 30;
                }
                else
                {
                    sxOff = 25;
                    syOff = 15;
                }
                sxpoint = fd.WcsPoint[0] + fd.WcsDirection[0] * sxOff;
                sypoint = fd.WcsPoint[1] + fd.WcsDirection[1] * syOff;
                // The text point is taken relative to the parts view box centre and then scaled
                // onto the view. Outside a front view, the y reference uses half of WcsHeight
                // instead of half of WcsWidth.
                double tvicx = sxpoint - (sheetD.PartsViewBox.WcsMinX + sheetD.PartsViewBox.WcsLength / 2);
                double tvicy = sypoint - (sheetD.PartsViewBox.WcsMinY + sheetD.PartsViewBox.WcsWidth / 2);
                if (viewD.ElectrodeViewType != ViewTypeEnum.PartFrontView)
                {
                    tvicy = sypoint - (sheetD.PartsViewBox.WcsMinY + sheetD.PartsViewBox.WcsHeight / 2);
                }
                UFSession ufsession = UFSession.GetUFSession();
                LeaderNoteObject leaderNote = new LeaderNoteObject();
                // The leader is attached to the chamfer face object looked up by tag, with its
                // arrow at the face's Point.
                leaderNote.ClassObject = (DisplayableObject)ufsession.GetObjectManager().GetTaggedObject(centerDim.DatumChamferTag);
                leaderNote.ArrowsPoint = new Point3d(fd.Point[0], fd.Point[1], fd.Point[2]);
                leaderNote.TextPoint = new Point3d(viewD.ViewCenterPoint[0] + tvicx * ViewScale, viewD.ViewCenterPoint[1] + tvicy * ViewScale, 0);
                leaderNote.LabelText = centerDim.DimensionNoteName;
                // Left directions put the leader on the right side of the text, and right
                // directions put it on the left.
                if (dir == ChamferDirectionType.FrontLeft || dir == ChamferDirectionType.TopLeft)
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                else
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
                viewD.LeaderNoteObjects.Add(leaderNote);

            }

        }

        #endregion
        /// <summary>
        /// 方向向量与中心点围成一个矩形，相交点通过边线长度的比值来判断
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="Box"></param>
        /// <param name="ChamferLocation"></param>
        /// <param name="isYdir"></param>
        /// <returns></returns>
        private double GetTopViewExtendLength(FaceData fd, DetailedBox Box, ChamferDirectionType ChamferLocation, ref bool isYdir)
        {
            // dx and dy are the distances from the face point to the box's side edge and
            // top/bottom edge in the chamfer's corner direction. For example, TopLeft with point
            // (5, 8) and a box with MinX 0 and MaxY 20 gives dx 5 and dy 12.
            double dx = 0, dy = 0;
            switch (ChamferLocation)
            {
                case ChamferDirectionType.TopLeft://左上
                    dx = fd.WcsPoint[0] - Box.WcsMinX;
                    dy = Box.WcsMaxY - fd.WcsPoint[1];
                    break;
                case ChamferDirectionType.FrontLeft://左下
                    dx = fd.WcsPoint[0] - Box.WcsMinX;
                    dy = fd.WcsPoint[1] - Box.WcsMinY;
                    break;
                case ChamferDirectionType.TopRight://右上
                    dx = Box.WcsMaxX - fd.WcsPoint[0];
                    dy = Box.WcsMaxY - fd.WcsPoint[1];
                    break;
                case ChamferDirectionType.FrontRight://右下
                    dx = Box.WcsMaxX - fd.WcsPoint[0];
                    dy = fd.WcsPoint[1] - Box.WcsMinY;
                    break;
                case ChamferDirectionType.None://始终相交
                    break;
                default:
                    break;
            }
            // The nearer edge wins, and its distance is divided by the matching direction
            // component to give a length along the face direction. With direction (-0.6, 0.8), dx
            // 5 gives 5 / 0.6 ≈ 8.33 and isYdir stays false.
            if (dx < dy) //先相交x
            {
                return Math.Abs(dx / fd.WcsDirection[0]);
            }
            else if (dy < dx)
            {
                isYdir = true;
                return Math.Abs(dy / fd.WcsDirection[1]);
            }
            // Equal distances, including both zero for None, return 0 and leave isYdir unchanged;
            // the caller then applies its minimum of 15.
            return 0;
        }

        private double GetFrontViewExtendLength(FaceData fd, DetailedBox Box, ChamferDirectionType ChamferLocation, ref bool isYdir)
        {
            // Works like the top-view version, except that the vertical limits come from the box's
            // Z range while the point's second WCS coordinate is compared against them.
            double dx = 0, dy = 0;
            switch (ChamferLocation)
            {
                case ChamferDirectionType.TopLeft://左上
                    dx = fd.WcsPoint[0] - Box.WcsMinX;
                    dy = Box.WcsMaxZ - fd.WcsPoint[1];
                    break;
                case ChamferDirectionType.FrontLeft://左下
                    dx = fd.WcsPoint[0] - Box.WcsMinX;
                    dy = fd.WcsPoint[1] - Box.WcsMinZ;
                    break;
                case ChamferDirectionType.TopRight://右上
                    dx = Box.WcsMaxX - fd.WcsPoint[0];
                    dy = Box.WcsMaxZ - fd.WcsPoint[1];
                    break;
                case ChamferDirectionType.FrontRight://右下
                    dx = Box.WcsMaxX - fd.WcsPoint[0];
                    dy = fd.WcsPoint[1] - Box.WcsMinZ;
                    break;
                case ChamferDirectionType.None://始终相交
                    break;
                default:
                    break;
            }
            // Without the absolute values, a point past an edge would give a negative distance
            // that always wins the comparison below.
            dx = Math.Abs(dx);
            dy = Math.Abs(dy);
            if (dx < dy) //先相交x
            {
                return Math.Abs(dx / fd.WcsDirection[0]);
            }
            else if (dy < dx)
            {
                isYdir = true;
                return Math.Abs(dy / fd.WcsDirection[1]);
            }
            return 0;
        }
        /// <summary>
        /// 创建XZ平面备注
        /// </summary>
        /// <param name="edds"></param>
        private void CalcXChamferNote(List<ElectrodeCoordinate> edds)
        {
            // leftY carries the previous note's y, with 0.00001 meaning not set. With five or more
            // notes in a group each note starts from the previous note's y, so the notes stack;
            // with fewer, each note starts from its own extension point.
            double leftY = 0.00001;
            foreach (ElectrodeCoordinate edd in edds)
            {
                FaceData fd = new FaceData(edd.DatumChamferTag);
                ChamferDirectionType dir = edd.FirstChamferDirectionEnum;
                UFSession ufsession = UFSession.GetUFSession();
                LeaderNoteObject leaderNote = new LeaderNoteObject();
                leaderNote.ClassObject = (DisplayableObject)ufsession.GetObjectManager().GetTaggedObject(edd.DatumChamferTag);
                leaderNote.ArrowsPoint = new Point3d(fd.Point[0], fd.Point[1], fd.Point[2]);
                double pointX;
                // tempvy is the extension point's y on the sheet.
                double tempvy = viewD.ViewCenterPoint[1] + edd.ViewPointSortY * ViewScale;
                // Left directions use note column NLx and right directions use NRx. If NLx is at
                // or right of ViewPointSortX + view centre x (unscaled), it moves 3 further left;
                // NRx moves 3 right in the mirrored case.
                if (dir == ChamferDirectionType.FrontLeft || dir == ChamferDirectionType.TopLeft)
                {
                    pointX = NLx;
                    if (pointX >= edd.ViewPointSortX + viewD.ViewCenterPoint[0])
                    {
                        pointX -= 3;
                    }
                }
                else
                {
                    pointX = NRx;
                    if (pointX <= edd.ViewPointSortX + viewD.ViewCenterPoint[0])
                    {
                        pointX += 3;
                    }
                }
                if (leftY == 0.00001 || edds.Count < 5)
                    leftY = tempvy;
                // tvoy is the face point's y on the sheet, measured from the parts view box
                // centre.
                double tvoy = viewD.ViewCenterPoint[1] + (fd.WcsPoint[1] - VSteelY) * ViewScale;
                double yOffset;
                // Bottom (Front) directions stack downward in steps of 0.5 and are pulled to 4
                // above the face point if they start higher than it. Top directions stack upward
                // and are raised to 2 above the face point if they start below it. For example,
                // with tempvy 60 and tvoy 65, a Front note stays at 60 and a Top note moves to 67.
                if (dir == ChamferDirectionType.FrontLeft || dir == ChamferDirectionType.FrontRight)
                {
                    yOffset = -0.5;
                    if (leftY > tvoy)
                        leftY = tvoy + 4;
                }
                else
                {
                    yOffset = 0.5;
                    if (leftY < tvoy)
                        leftY = tvoy + 2;
                }
                // Shifted columns such as NLx - 3 are not seeded, so their key is created on first
                // use. Without it, the indexer below would throw KeyNotFoundException.
                if (XYD.ContainsKey(pointX) == false)
                    XYD.Add(pointX, new List<RectangleF>());
                RectangleF pos;
                bool dup = false;

                // Moves the note 0.5 at a time until its 6 by 4.2 box (DimTextWidth by
                // DimTextHeight - 1.3) clears every box in this column. Unlike dimensions, there
                // is no first jump.
                do
                {
                    dup = false;
                    pos = new RectangleF((float)pointX, (float)leftY, DimTextWidth, DimTextHeight - 1.3f);
                    var rectFs = XYD[pointX];
                    foreach (RectangleF pf in rectFs)
                    {
                        if (pf.IntersectsWith(pos))
                        {
                            leftY += yOffset;
                            dup = true;
                        }
                        else
                        {
                        }
                    }
                } while (dup);
                XYD[pointX].Add(pos);
                // The text goes to the slid position, and the leader still ends at the face point
                // set above.
                leaderNote.TextPoint = new Point3d(pointX, leftY, 0);
                leaderNote.LabelText = edd.DimensionNoteName;
                if (dir == ChamferDirectionType.FrontLeft || dir == ChamferDirectionType.TopLeft)
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                else
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;



                viewD.LeaderNoteObjects.Add(leaderNote);
            }
        }
        private void CalcYChamferNote(List<ElectrodeCoordinate> edds)
        {
            // tY is the running x of the note text in its row, with 0.00001 meaning not set. The
            // five-item carry rule is the same as in CalcXChamferNote.
            double tY = 0.00001, tDimY;
            foreach (ElectrodeCoordinate edd in edds)
            {
                FaceData fd = new FaceData(edd.DatumChamferTag);
                ChamferDirectionType dir = edd.FirstChamferDirectionEnum;
                UFSession ufsession = UFSession.GetUFSession();
                LeaderNoteObject asmPdmInfo = new LeaderNoteObject();
                asmPdmInfo.ClassObject = (DisplayableObject)ufsession.GetObjectManager().GetTaggedObject(edd.DatumChamferTag);
                asmPdmInfo.ArrowsPoint = new Point3d(fd.Point[0], fd.Point[1], fd.Point[2]);
                double pointY;
                // Bottom (Front) directions use row NBy, moved 2 lower when it is at or above
                // ViewPointSortY + view centre y (unscaled). Top directions use NTy, moved 3
                // higher in the mirrored case.
                if (dir == ChamferDirectionType.FrontLeft || dir == ChamferDirectionType.FrontRight)
                {
                    pointY = NBy;
                    if (pointY >= edd.ViewPointSortY + viewD.ViewCenterPoint[1])
                    {
                        pointY -= 2;
                    }
                }
                else
                {
                    pointY = NTy;
                    if (pointY <= edd.ViewPointSortY + viewD.ViewCenterPoint[1])
                    {
                        pointY += 3 ;
                    }
                }
                // Starts from the extension point's x on the sheet.
                if (tY == 0.00001 || edds.Count < 5)
                    tY = viewD.ViewCenterPoint[0] + edd.ViewPointSortX * ViewScale;
                // tDimX is the face point's x on the sheet. Left directions are capped at it and
                // step left by 0.5, and right directions are floored at it and step right, so the
                // text stays on its own side of the face point.
                double tDimX = viewD.ViewCenterPoint[0] + (fd.WcsPoint[0] - VSteelX) * ViewScale;
                double xOffset;
                if (dir == ChamferDirectionType.FrontLeft || dir == ChamferDirectionType.TopLeft)
                {
                    xOffset = -0.5;
                    if (tY > tDimX)
                        tY =  tDimX ;
                }
                else
                {
                    xOffset = 0.5;
                    if (tY < tDimX)
                        tY =  tDimX;
                }
                if (YXD.ContainsKey(pointY) == false)
                    YXD.Add(pointY, new List<RectangleF>());
                RectangleF pos;
                bool dup = false;
                // Names longer than 3 characters get a width of 3.4 per character and start 5
                // steps (2.5) further out. For example, 5 characters give width 17 instead of
                // NoteWidth 9.
                float noteW = NoteWidth;
                int strLen = edd.DimensionNoteName.Length;
                if (strLen > 3)
                {
                    noteW = Convert.ToSingle(strLen * 3.4) ;
                    //相对于中点偏移量增加5
                    tY += xOffset * 5;
                }


                // Slides along the row in steps of 0.5 until clear of every box already in it.
                do
                {
                    dup = false;
                    pos = new RectangleF((float)tY, (float)pointY, noteW, DimTextHeight - 1.3f);
                    var rectFs = YXD[pointY];
                    foreach (RectangleF pf in rectFs)
                    {
                        if (pf.IntersectsWith(pos))
                        {
                            tY += xOffset;
                            dup = true;
                        }
                        else
                        {
                        }
                    }
                } while (dup);

                YXD[pointY].Add(pos);
                asmPdmInfo.TextPoint = new Point3d(tY, pointY, 0);
                asmPdmInfo.LabelText = edd.DimensionNoteName;
                if (dir == ChamferDirectionType.FrontLeft || dir == ChamferDirectionType.TopLeft)
                    asmPdmInfo.LocationType = LeaderNoteBase.LeaderSide.Right;
                else
                    asmPdmInfo.LocationType = LeaderNoteBase.LeaderSide.Left;



                viewD.LeaderNoteObjects.Add(asmPdmInfo);
            }
        }

        /// <summary>
        /// 获取基准定位角的描述文本
        /// </summary>
        /// <param name="chamferDirectionEnum"></param>
        /// <returns></returns>
        private string GetDatumChamferDirText(ChamferDirectionType chamferDirectionEnum)
        {
            // A single top direction gives the top-face label and a single front direction gives
            // the bottom-face label. Combined values are tested as bit flags, and a later match
            // overwrites an earlier one: TopLeft|FrontLeft gives the left-face label, and all four
            // flags together end on the right-face label. If no pair matches, the result is the
            // empty string.
            string dirname = string.Empty;
            switch (chamferDirectionEnum)
            {
                case ChamferDirectionType.TopRight:
                case ChamferDirectionType.TopLeft:
                    dirname = "上面";
                    break;
                case ChamferDirectionType.FrontLeft:
                case ChamferDirectionType.FrontRight:
                    dirname = "下面";
                    break;
                default:
                    if ((chamferDirectionEnum & ChamferDirectionType.TopRight) != 0 && (chamferDirectionEnum & ChamferDirectionType.TopLeft) != 0)
                    {
                        dirname = "上面";
                    }
                    if ((chamferDirectionEnum & ChamferDirectionType.FrontLeft) != 0 && (chamferDirectionEnum & ChamferDirectionType.FrontRight) != 0)
                    {
                        dirname = "下面";
                    }
                    if ((chamferDirectionEnum & ChamferDirectionType.TopLeft) != 0 && (chamferDirectionEnum & ChamferDirectionType.FrontLeft) != 0)
                    {
                        dirname = "左面";
                    }
                    if ((chamferDirectionEnum & ChamferDirectionType.TopRight) != 0 && (chamferDirectionEnum & ChamferDirectionType.FrontRight) != 0)
                    {
                        dirname = "右面";
                    }
                    break;
            }
            return dirname;
        }



        #region 正视视图Z方向的尺寸
        /// <summary>
        /// 计算Z坐标
        /// </summary>
        public void CalcDimZ()
        {
            // initZdata must run first. It moves Ty/By to height-based rows, sets SteelY to the
            // workpiece Z centre and seeds XZD.
            initZdata();
            List<ElectrodeCoordinate> xl1yb = new List<ElectrodeCoordinate>();//第二象限，值轴偏左
            List<ElectrodeCoordinate> xr1yb = new List<ElectrodeCoordinate>();//第四象限
            foreach (ElectrodeCoordinate ed in sheetD.ElectrodeCoordinates)
            {
                double[] tx = ed.EndCenter.WcsPoint;
                ed.ViewPointSortX = tx[0] - SteelX;
                // SteelY holds the Z centre here, so this is the Z offset from the workpiece
                // centre.
                ed.ViewPointSortZ = tx[2] - SteelY;
                if (ed.ViewPointSortX >= 0)
                {
                    xr1yb.Add(ed);
                }
                else
                {
                    xl1yb.Add(ed);
                }

            }

            // The group passed here has X >= 0, so these Z labels go in column Rx.
            CalcVerticalDimZ(xr1yb);

            // The first coordinate's view direction decides for the whole sheet, so the list must
            // not be empty. For non-front views the WCS is switched to the view matrix first, and
            // CreateDatumChamferNote restores the sheet WCS afterwards.
            if (sheetD.ElectrodeCoordinates[0].ViewDirection != ViewTypeEnum.PartFrontView)
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(sheetD.SheetCoordinates.OriginPoint, viewD.ViewMatrix);
                CreateDatumChamferNote();
            }



        }
        /// <summary>
        /// 关联SIDE备注
        /// </summary>
        public void CalcSide()
        {

            // Sets the height-based rows and Z centres for the inside notes. As in CalcDimZ, the
            // first coordinate decides, so the list must not be empty.
            initZdata();

            if (sheetD.ElectrodeCoordinates[0].ViewDirection != ViewTypeEnum.PartFrontView)
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(sheetD.SheetCoordinates.OriginPoint, viewD.ViewMatrix);
                ViewWithinCreateDatumChamferNote();

                // ViewWithinCreateDatumChamferNote does not restore the WCS itself, so it is put
                // back to the sheet matrix here.
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(sheetD.SheetCoordinates.OriginPoint, sheetD.SheetCoordinates.PartM3x3);
            }


        }

        private void initZdata()
        {
            // Recomputes only the top and bottom rows, using the box height instead of its width;
            // Lx and Rx from the constructor are kept. For example, view centre y 80, WcsHeight 30
            // and ViewScale 1 give Ty 101 and By 59.
            DetailedBox vbox = sheetD.PartsViewBox;
            DetailedBox pbox = sheetD.ParentDrawingData.Workpiece.SymmetryPartBox;
            double Ty1 = viewD.ViewCenterPoint[1] + (vbox.WcsHeight / 2) * ViewScale;
            double By1 = viewD.ViewCenterPoint[1] - (vbox.WcsHeight / 2) * ViewScale;
            Ty = Math.Round(Ty1 + DimTextSpace, 2);
            By = Math.Round(By1 - DimTextSpace, 2);

            // Note lines are recalculated to follow the new rows.
            NLx = Lx + 4;
            NRx = Rx - 5;
            NTy = Ty - 4;
            NBy = By + 4;

            // SteelY and VSteelY now hold Z centres, so the Z code reuses the Y-named fields.
            SteelX = pbox.WcsMinX + pbox.WcsLength / 2;
            SteelY = pbox.WcsMinZ + pbox.WcsHeight / 2;
            VSteelX = vbox.WcsMinX + vbox.WcsLength / 2;
            VSteelY = vbox.WcsMinZ + vbox.WcsHeight / 2;


            // The same once-only Add rule as in initXYdata applies here, on XZD.
            XZD.Add(Lx, new List<RectangleF>());
            XZD.Add(Rx, new List<RectangleF>());
            List<RectangleF> pos = XZD[Lx];
            // Every existing dimension is seeded regardless of its type: into the right column
            // when its x is at or right of the view centre, and into the left column otherwise.
            foreach (DimensionObject dim in viewD.DimensionObjects)
            {
                if (dim.DimensionLocation.X >= viewD.ViewCenterPoint[0])
                {
                    pos = XZD[Rx];
                    pos.Add(new RectangleF((float)Rx, (float)dim.DimensionLocation.Y, DimTextWidth, DimTextHeight - 1));
                }
                else
                {
                    pos = XZD[Lx];
                    pos.Add(new RectangleF((float)Lx, (float)dim.DimensionLocation.Y, DimTextWidth, DimTextHeight - 1));
                }

            }
        }
        /// <summary>
        /// 水平单向的尺寸
        /// </summary>
        /// <param name="verticalCoordinatesZ"></param>
        private void CalcVerticalDimZ(List<ElectrodeCoordinate> verticalCoordinatesZ)
        {
            // Sorts ascending by |Z offset| and then by |X offset| on ties, so labels nearest the
            // centre height are placed first.
            verticalCoordinatesZ.Sort(new EleDimZDataComparer());
            // Only the first point for each Z rounded to two places in this group is labelled.
            CheckSameDimZ(verticalCoordinatesZ);
            DimensionObject dim;
            foreach (ElectrodeCoordinate dat in verticalCoordinatesZ)
            {
                if (dat.ShowDimensionZ == false) continue;
                dim = new DimensionObject();
                dim.IsCoordinate = true;
                dim.DimensionType = DimensionTypeEnum.Vertical;
                dim.Object1 = dat.EndCenter;
                dim.ToleranceType = ToleranceType.Basic;
                double x = 0;
                if (dat.ViewPointSortX >= 0)
                    x = Rx;
                else
                {
                    x = Lx;
                    dim.IsBeforeText = true;
                }

                // offy follows the sign of Z: +0.2 above the workpiece centre and -0.2 below it.
                double y, offy;
                if (dat.ViewPointSortZ >= 0)
                    offy = 0.2;
                else
                    offy = -0.2;

                double[] tx = dat.EndCenter.WcsPoint;
                // Maps the Z offset onto the sheet y. For example, tx[2] 25, SteelY 10, ViewScale
                // 2 and view centre y 80 give 110.
                y = (tx[2] - SteelY) * ViewScale + viewD.ViewCenterPoint[1];
                RectangleF pos;
                bool dup = false, isFirst = false;
                // Same sliding as CalcVerticalDim, but the first jump is offy * (DimTextHeight +
                // 20) = 0.2 * 25.5 = 5.1.
                do
                {
                    dup = false;
                    pos = new RectangleF((float)x, (float)y, DimTextWidth, DimTextHeight);
                    var rectFs = XZD[x];
                    foreach (RectangleF pf in rectFs)
                    {
                        if (pf.IntersectsWith(pos))
                        {
                            if (isFirst == false)
                            {
                                y -= offy * (DimTextHeight + 20);
                                isFirst = true;
                            }
                            else
                                y = y + offy;

                            dim.DoglegCreationOption = OrdinateDoglegCreationOption.Yes;
                            dup = true;
                        }
                    }
                } while (dup);
                XZD[x].Add(pos);
                dim.DimensionLocation = new Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dim);
                //正视图顶部Z尺寸角本标注和分部标注 重复后跳过不创建
                if (dat.ViewDirection == ViewTypeEnum.PartFrontView && DrawingConfig.IsPartFrontViewShowTopZDimension)
                {
                    // When IsPartFrontViewShowTopZDimension is on, a front-direction point also
                    // gets a label for the electrode's top centre point in the same column. This
                    // is skipped when the two absolute Z values match after rounding to two
                    // places. The continue skips only this extra label, because the main one is
                    // already added.
                    if (Math.Round(sheetD.ElectrodeCenterTopPoint.AbsPoint[2], 2) == Math.Round(dat.EndCenter.AbsPoint[2], 2))
                        continue;
                    dim = new DimensionObject();
                    dim.IsCoordinate = true;
                    dim.DimensionType = DimensionTypeEnum.Vertical;
                    dim.Object1 = sheetD.ElectrodeCenterTopPoint;

                    tx = sheetD.ElectrodeCenterTopPoint.WcsPoint;
                    // This label's height comes from the negated WCS Z of the top point. For
                    // example, z -5, SteelY 0, ViewScale 1 and centre y 80 give 85, and offy is
                    // +0.2 because -z - SteelY is positive.
                    y = (-tx[2] - SteelY) * ViewScale + viewD.ViewCenterPoint[1];
                    if (-tx[2] - SteelY >= 0)
                    {
                        offy = 0.2;
                    }
                    else
                    {
                        offy = -0.2;
                    }
                    // isFirst is reset so this label gets its own 5.1 first jump; its box is 1
                    // shorter than the main label's box.
                    isFirst = false;
                    do
                    {
                        dup = false;
                        pos = new RectangleF((float)x, (float)y, DimTextWidth, DimTextHeight - 1);
                        var rectFs = XZD[x];
                        foreach (RectangleF pf in rectFs)
                        {
                            if (pf.IntersectsWith(pos))
                            {
                                if (isFirst == false)
                                {
                                    y -= offy * (DimTextHeight + 20);
                                    isFirst = true;
                                }
                                else
                                    y = y + offy;

                                dim.DoglegCreationOption = OrdinateDoglegCreationOption.Yes;
                                dup = true;
                            }
                        }
                    } while (dup);

                    // Records the extra label's box so that later labels in this column avoid it
                    // too.
                    XZD[x].Add(pos);
                    dim.DimensionLocation = new Point3d(x, y, 0);
                    viewD.DimensionObjects.Add(dim);
                }
            }
        }
        /// <summary>
        /// 筛选Z轴坐标相同的
        /// </summary>
        /// <param name="eds"></param>
        private void CheckSameDimZ(List<ElectrodeCoordinate> eds)
        {
            List<double> dimDpoints = new List<double>();
            foreach (ElectrodeCoordinate ed in eds)
            {
                double doub = Math.Round(ed.ViewPointSortZ, 2);
                if (dimDpoints.Contains(doub))
                    continue;
                ed.ShowDimensionZ = true;
                if (dimDpoints.Count < 1 || dimDpoints.Contains(doub) == false)
                    dimDpoints.Add(doub);
            }
        }

        #endregion
        /// <summary>
        /// 电极XY降序排序
        /// </summary>
        public class EleDimXYDataComparer : IComparer<ElectrodeCoordinate>
        {
            /// <summary>
            /// IsCompX picks the X or Y offset, IsAbs compares absolute values and IsAsc keeps
            /// ascending order. All three are false unless set.
            /// </summary>
            bool IsCompX, IsAsc, IsAbs;

            /// <summary>
            /// With only IsCompX set, sorting is descending by signed offset.
            /// </summary>
            public EleDimXYDataComparer(bool IsCompX)
            {
                this.IsCompX = IsCompX;
            }
            public EleDimXYDataComparer(bool IsCompX, bool IsAsc, bool IsAbs)
            {
                this.IsCompX = IsCompX;
                this.IsAsc = IsAsc;
                this.IsAbs = IsAbs;
            }
            public int Compare(ElectrodeCoordinate x, ElectrodeCoordinate y)
            {
                // Nulls sort before non-null items regardless of IsAsc, because these returns come
                // before the direction flip.
                if (ReferenceEquals(x, y)) return default(int);
                if (x == null) return -1;
                if (y == null) return 1;
                int ret = 0;
                if (IsCompX)
                {
                    if (IsAbs)
                        ret = Math.Abs(x.ViewPointSortX).CompareTo(Math.Abs(y.ViewPointSortX));
                    else
                        ret = x.ViewPointSortX.CompareTo(y.ViewPointSortX);
                }
                else
                {
                    if (IsAbs)
                        ret = Math.Abs(x.ViewPointSortY).CompareTo(Math.Abs(y.ViewPointSortY));
                    else
                        ret = x.ViewPointSortY.CompareTo(y.ViewPointSortY);
                }
                // Ties return 0, and List.Sort is not stable, so tied items can end up in any
                // order.
                if (IsAsc)
                    return ret;
                return -ret;
            }
        }
        /// <summary>
        /// The sheet and view being annotated. Placement reads the sheet's boxes and coordinates
        /// and appends to the view's DimensionObjects and LeaderNoteObjects.
        /// </summary>
        private SheetData sheetD;
        private ViewData viewD;
        /// <summary>
        /// Lx/Rx are the sheet x of the left and right dimension columns, and Ty/By are the sheet y
        /// of the top and bottom rows. They also serve as occupancy-map keys.
        /// </summary>
        double Lx;
        double Rx;
        double Ty;
        double By;
        /// <summary>
        /// Chamfer-note columns and rows, set 4 or 5 units inside the dimension lines.
        /// </summary>
        double NLx;
        double NRx;
        double NTy;
        double NBy;
        /// <summary>
        /// Copied from the view in initdata; it converts model offsets into sheet distances.
        /// </summary>
        double ViewScale;
        /// <summary>
        /// Workpiece symmetry-box centre used for dimension positions. SteelY holds the Y centre
        /// after initXYdata and the Z centre after initZdata.
        /// </summary>
        double SteelX;
        double SteelY;
        /// <summary>
        /// Parts view box centre used by the chamfer notes, with the same Y/Z switch as SteelY.
        /// </summary>
        double VSteelX;
        double VSteelY;
        /// <summary>
        /// Gap between the scaled part box and the dimension lines.
        /// </summary>
        double DimTextSpace;
        /// <summary>
        /// 电极XZ降序排序
        /// </summary>
        public class EleDimZDataComparer : IComparer<ElectrodeCoordinate>
        {
            bool IsAsc;

            public EleDimZDataComparer()
            {
                IsAsc = true;
            }
            public EleDimZDataComparer(bool IsAsc)
            {
                this.IsAsc = IsAsc;
            }
            public int Compare(ElectrodeCoordinate x, ElectrodeCoordinate y)
            {
                if (ReferenceEquals(x, y)) return default(int);
                if (x == null) return -1;
                if (y == null) return 1;
                int ret = 0;
                // Compares |Z| first and breaks ties with |X|. For example, Z offsets 2 and -2
                // fall back to X offsets 5 and -1, which puts the -1 point first.
                ret = Math.Abs(x.ViewPointSortZ).CompareTo(Math.Abs(y.ViewPointSortZ));
                if (ret == 0)
                    ret = Math.Abs(x.ViewPointSortX).CompareTo(Math.Abs(y.ViewPointSortX));
                if (IsAsc)
                    return ret;
                return -ret;
            }
        }

        /// <summary>
        /// Size of one dimension text box and the default note width, in the same units as the view
        /// coordinates.
        /// </summary>
        float DimTextWidth;
        float DimTextHeight;
        float NoteWidth;
    }
}
