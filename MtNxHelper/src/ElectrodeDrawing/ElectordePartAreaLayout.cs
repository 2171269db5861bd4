/*
 * Lays out the combined part-and-electrode top and front views inside the part area, then places
 * coordinate dimensions on those views and spaces them apart. Construction computes one scale that
 * fits both stacked views with a margin. It then positions the two view rectangles according to
 * the projection angle and orientation. InitPartTopViewCoordinate builds X and Y labels for the
 * origin, every electrode end center and optionally the part corners, files them into four side
 * groups, and has RestCoordinateDimensionPosition sort, de-duplicate and stagger each group.
 * InitPartFrontViewCoordinate does the same for Z values, and the remaining getters return scales
 * and viewports for the other views.
 */
using MtEntity.Config;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MtNxHelper.ElectrodeDrawing
{
    //电极部件区域布局绘制
    public class ElectordePartAreaLayout
    {
        //布局对象
        private bool isHorizontal;  //是否横向
        /// <summary>
        /// The combined size multiplied by PartScale. Length is the shared on-sheet width of both
        /// views, Width is the top view's depth and Height is the front view's height.
        /// </summary>
        private Size3D ElectrodeAndPartViewSize;//零件和电极最大视口大小
        /// <summary>
        /// Set by CalcScale to the smaller of the height-fit and width-fit ratios, so both stacked
        /// views fit inside the part area.
        /// </summary>
        private float PartScale; //零件视图比例

        /// <summary>
        /// Both view rectangles are computed once in InitView and only read afterwards, through the
        /// getters and DrawTest.
        /// </summary>
        private RectangleF ElectrodeAndPartTopView;//电极和零件最大俯视图边界
        private RectangleF ElectrodeAndPartFrontView;//电极和零件最大正视图边界

        /// <summary>
        /// The top view rectangle grown by ReferenceAngleTagsWidth on every side; DrawTest is the
        /// only reader.
        /// </summary>
        private RectangleF DimensionBoundary;//标注区域

        private SheetData SheetData;//建模部件图纸数据
        /// <summary>
        /// Supplies the part area, sizes, margins and projection angle that the layout and the
        /// scale getters read.
        /// </summary>
        private ElectrodeDrawData Data; //绘图数据

        /// <summary>
        /// Horizontal (X) coordinate dimensions of the top view. SetArea puts them in HLeft when X
        /// is negative and in HRight otherwise, and the X origin label sits in both. None of the
        /// four lists is ever cleared, so a second layout call also reprocesses the entries from
        /// the first.
        /// </summary>
        private List<DimensionObject> HLeft;
        private List<DimensionObject> HRight;
        /// <summary>
        /// Vertical (Y) coordinate dimensions of the top view, split by the sign of Y. The Y origin
        /// label sits in both lists.
        /// </summary>
        private List<DimensionObject> VTop;
        private List<DimensionObject> VBottom;

        /// <summary>
        /// Supplies the tag width, the dimension pitch, the zero-label text and the
        /// external-dimension flag used when placing labels.
        /// </summary>
        public MtEntity.Config.ElectrodeDrawingConfig DrawingConfig { get; set; }

        /// <summary>
        /// Runs the whole view layout inside the constructor, so data must already carry PartArea,
        /// the combined size, the margins and the projection angle. The four dimension groups start
        /// empty.
        /// </summary>
        public ElectordePartAreaLayout(ElectrodeDrawData data,MtEntity.Config.ElectrodeDrawingConfig drawingConfig)
        {
            Data = data;
            DrawingConfig = drawingConfig;
            HLeft = new List<DimensionObject>();
            HRight = new List<DimensionObject>();
            VTop = new List<DimensionObject>();
            VBottom = new List<DimensionObject>();
            InitView();
        }

        //初始化视图内容
        private void InitView()
        {
            // Must run first, because it sets isHorizontal and PartScale, and everything below
            // reads them.
            CalcScale();//计算比例

            ElectrodeAndPartViewSize = new Size3D(
            (float)Data.ElectrodeAndPartSize.Length * PartScale,
            (float)Data.ElectrodeAndPartSize.Width * PartScale, 
            (float)Data.ElectrodeAndPartSize.Height * PartScale);

            //分配视图大小
            float topHeight = (float)(Data.PartArea.Height * ((ElectrodeAndPartViewSize.Width / (ElectrodeAndPartViewSize.Width + ElectrodeAndPartViewSize.Height))));
            // topHeight and frontHeight split the area height in proportion to the scaled top-view
            // depth and front-view height. For example, Width 68 and Height 34 in an area 150 high
            // give 100 and 50.
            float frontHeight = (float)(Data.PartArea.Height * ((ElectrodeAndPartViewSize.Height / (ElectrodeAndPartViewSize.Width + ElectrodeAndPartViewSize.Height))));
            // In first-angle projection the top view goes in the band starting at PartArea.Y and
            // the front view in the band ending at PartArea.Y plus Height. The third-angle branch
            // below swaps the bands.
            if (Data.ProjectionAngle == SheetProjectionAngle.第一角投影法)
            {
                // Horizontal layout: both views share a left edge inset by the coordinate
                // dimension width plus the tag width, and each is centred within its own
                // proportional band.
                if (isHorizontal)
                {
                    ElectrodeAndPartTopView = new RectangleF(
                        (float)Data.PartArea.X + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth,
                        (float)Data.PartArea.Y + topHeight / 2 - ElectrodeAndPartViewSize.Width / 2,
                        ElectrodeAndPartViewSize.Length, 
                        ElectrodeAndPartViewSize.Width);

                    ElectrodeAndPartFrontView = new RectangleF(
                        (float)Data.PartArea.X + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth,
                        (float)Data.PartArea.Y + Data.PartArea.Height - frontHeight / 2 - ElectrodeAndPartViewSize.Height / 2,
                        ElectrodeAndPartViewSize.Length, 
                        ElectrodeAndPartViewSize.Height);
                }
                else
                {
                    // Both views are centred across the area width. The top view is inset from
                    // PartArea.Y by the margin, and the front view sits flush against the far end
                    // of the area.
                    ElectrodeAndPartTopView = new RectangleF(
                        (float)Data.PartArea.X + Data.PartArea.Width / 2 - ElectrodeAndPartViewSize.Length / 2, 
                        (float)Data.PartArea.Y + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth,
                        ElectrodeAndPartViewSize.Length, 
                        ElectrodeAndPartViewSize.Width);

                    ElectrodeAndPartFrontView = new RectangleF(
                        (float)Data.PartArea.X + Data.PartArea.Width / 2 - ElectrodeAndPartViewSize.Length / 2,
                        (float)Data.PartArea.Y + Data.PartArea.Height - ElectrodeAndPartViewSize.Height,
                        ElectrodeAndPartViewSize.Length, 
                        ElectrodeAndPartViewSize.Height);
                }
            }
            else
            {
                // Mirror of the first-angle horizontal case: the top view is centred in the band
                // at the far end, and the front view in the band starting at PartArea.Y.
                if (isHorizontal)
                {
                    ElectrodeAndPartTopView = new RectangleF(
                        (float)Data.PartArea.X + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth,
                        (float)Data.PartArea.Y + Data.PartArea.Height - topHeight / 2 - ElectrodeAndPartViewSize.Width / 2,
                        ElectrodeAndPartViewSize.Length,
                        ElectrodeAndPartViewSize.Width);

                    ElectrodeAndPartFrontView = new RectangleF(
                        (float)Data.PartArea.X + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth,
                        (float)Data.PartArea.Y + frontHeight / 2 - ElectrodeAndPartViewSize.Height / 2, 
                        ElectrodeAndPartViewSize.Length, 
                        ElectrodeAndPartViewSize.Height);
                }
                else
                {
                    // The top view's far edge stops one margin (dimension width plus tag width)
                    // short of the area's far end. The front view starts exactly at PartArea.Y.
                    ElectrodeAndPartTopView = new RectangleF(
                        (float)Data.PartArea.X + Data.PartArea.Width / 2 - ElectrodeAndPartViewSize.Length / 2,
                        (float)Data.PartArea.Y + Data.PartArea.Height - ElectrodeAndPartViewSize.Width - Data.CoordinaterDimensionSize.Width - (float)Data.ReferenceAngleTagsWidth,
                        ElectrodeAndPartViewSize.Length, 
                        ElectrodeAndPartViewSize.Width);

                    ElectrodeAndPartFrontView = new RectangleF(
                        (float)Data.PartArea.X + Data.PartArea.Width / 2 - ElectrodeAndPartViewSize.Length / 2,
                        (float)Data.PartArea.Y,
                        ElectrodeAndPartViewSize.Length,
                        ElectrodeAndPartViewSize.Height);
                }
            }

            //view标注区域
            DimensionBoundary = new RectangleF(
                ElectrodeAndPartTopView.X - (float)Data.ReferenceAngleTagsWidth,
                ElectrodeAndPartTopView.Y - (float)Data.ReferenceAngleTagsWidth,
                ElectrodeAndPartTopView.Width + (float)Data.ReferenceAngleTagsWidth * 2,
                ElectrodeAndPartTopView.Height + (float)Data.ReferenceAngleTagsWidth * 2);

        }

        //计算比例
        private void CalcScale()
        {
            // Reads the unscaled combined size, so the scale is worked out in model units per
            // sheet unit.
            Size3D Size = Data.ElectrodeAndPartSize;
            // width is the stacked depth the two views need (top view depth plus front view
            // height), and length is their shared horizontal extent.
            float width = Size.Width + Size.Height;
            float length = Size.Length;

            // isHorizontal is true when the stacked depth does not exceed the length, and equal
            // values count as horizontal.
            if (width > length)
            {
                isHorizontal = false;
            }
            else
            {
                isHorizontal = true;
            }

            // Each ratio subtracts the margin (dimension width plus tag width) twice, once per
            // side, before dividing. Example: area 200 by 150, margin 15, Length 100, Width 40,
            // Height 20 gives heightScale 120 / 60 = 2 and widthScale 170 / 100 = 1.7, so
            // PartScale is 1.7.
            float heightScale = (Data.PartArea.Height - (Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth) * 2) / width;
            float widthScale = (Data.PartArea.Width - (Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth) * 2) / length;
            PartScale = Math.Min(heightScale, widthScale);
        }

        //获取零件视图比例
        public double GetPartViewScale()
        {
            // Returns the float PartScale widened to double.
            return PartScale;
        }

        public RectangleF GetElectrodeAndPartPartTopView()
        {
            return ElectrodeAndPartTopView;
        }

        public RectangleF GetElectrodeAndPartFrontView()
        {
            return ElectrodeAndPartFrontView;
        }

        //初始化零件俯视图坐标尺寸
        public void InitPartTopViewCoordinate(ViewData viewD)
        {
            // Labels are placed relative to the parent sheet's part view box, mapped through this
            // view's centre and scale.
            SheetData sheetData = viewD.ParentSheetData;

            DimensionObject dimension;
            double x = 0f;
            double y = 0f;

            //添加HLeft的原点
            dimension = new DimensionObject();
            // The X origin label is placed by GetCoordinateDimensionPosition, which also sets its
            // Top or Bottom side. It carries the configured zero text instead of a number.
            dimension.IsCoordinate = true;
            dimension.IsOrigin = true;
            dimension.DimensionType = DimensionTypeEnum.Horizontal;
            dimension.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            dimension.DimensionLocation = GetCoordinateDimensionPosition(viewD, dimension, DrawingConfig.ReferenceAngleTagsWidth);
            dimension.DimText = DrawingConfig.PartViewZeroAdditionalText;
            viewD.DimensionObjects.Add(dimension);
            // The same object goes into both lists. A move made while spreading one group
            // therefore also changes where the other group starts.
            HLeft.Add(dimension);
            HRight.Add(dimension);



            //添加VTop的原点
            dimension = new DimensionObject();
            // Same as the X origin, but for Y: its Left or Right side comes from comparing its X
            // with the box midpoint.
            dimension.IsCoordinate = true;
            dimension.IsOrigin = true;
            dimension.DimensionType = DimensionTypeEnum.Vertical;
            dimension.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            dimension.DimensionLocation = GetCoordinateDimensionPosition(viewD, dimension, DrawingConfig.ReferenceAngleTagsWidth);
            dimension.DimText = DrawingConfig.PartViewZeroAdditionalText;
            viewD.DimensionObjects.Add(dimension);
            VTop.Add(dimension);
            VBottom.Add(dimension);

            // Electrode end-center labels must be filed into the groups before the corner labels
            // are added and before the groups are rearranged.
            InitPartTopViewDimension(viewD);

            // Corner labels are only added when the configuration asks for external dimensions on
            // the part view.
            bool IsFlush = DrawingConfig.IsPartViewShowsExternalDimensions;

            //添加零件的四个角的标注
            if (IsFlush && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sheetData.PartLeftTopPoint.WcsPoint[0], 2))
            {
                //添加Left顶部标注
                dimension = new DimensionObject();
                // Skipped when the left-top X equals the origin X at two decimals, since the label
                // would repeat the origin. Corner X labels always go above the view, at half the
                // box width times scale plus the tag width from the view centre.
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Horizontal;
                dimension.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                dimension.DimensionPosition = DimensionPositionEnum.Top;
                // Maps model X to sheet X relative to the box midpoint. Box X from -50 to 50,
                // point X 30, scale 0.5 and view centre x 200 give 200 + 30 * 0.5 = 215.
                x = viewD.ViewCenterPoint[0] + (dimension.Object1.X - ((sheetData.PartsViewBox.WcsMaxX - sheetData.PartsViewBox.WcsMinX) / 2 + sheetData.PartsViewBox.WcsMinX)) * viewD.Scale;
                y = viewD.ViewCenterPoint[1] + sheetData.PartsViewBox.WcsWidth / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                dimension.DimensionLocation = new Point3d(x, y, 0f);
                viewD.DimensionObjects.Add(dimension);
                // Goes into HLeft regardless of the sign of its X, because this path does not use
                // SetArea.
                HLeft.Add(dimension);
            }
            if (IsFlush && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sheetData.PartRightTopPoint.WcsPoint[0], 2))
            {
                //添加Right顶部标注
                dimension = new DimensionObject();
                // The right-top corner label follows the same rule as the left-top one, but is
                // filed into HRight.
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Horizontal;
                dimension.Object1 = viewD.ParentSheetData.PartRightTopPoint;
                dimension.DimensionPosition = DimensionPositionEnum.Top;
                x = viewD.ViewCenterPoint[0] + (dimension.Object1.X - ((sheetData.PartsViewBox.WcsMaxX - sheetData.PartsViewBox.WcsMinX) / 2 + sheetData.PartsViewBox.WcsMinX)) * viewD.Scale;
                y = viewD.ViewCenterPoint[1] + sheetData.PartsViewBox.WcsWidth / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                dimension.DimensionLocation = new Point3d(x, y, 0f);
                viewD.DimensionObjects.Add(dimension);
                HRight.Add(dimension);
            }
            if (IsFlush && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sheetData.PartLeftTopPoint.WcsPoint[1], 2))
            {
                //添加左上角纵向标注
                dimension = new DimensionObject();
                // Vertical corner labels are always placed left of the view. The left-top one
                // joins VTop and the left-bottom one joins VBottom, whatever the sign of their Y.
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                dimension.DimensionPosition = DimensionPositionEnum.Left;
                x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                // Same midpoint mapping as for X, applied to the box's Y range.
                y = viewD.ViewCenterPoint[1] + (dimension.Object1.Y - ((sheetData.PartsViewBox.WcsMaxY - sheetData.PartsViewBox.WcsMinY) / 2 + sheetData.PartsViewBox.WcsMinY)) * viewD.Scale;
                dimension.DimensionLocation = new Point3d(x, y, 0f);
                viewD.DimensionObjects.Add(dimension);
                VTop.Add(dimension);
            }
            if (IsFlush && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sheetData.PartLeftBottomPoint.WcsPoint[1], 2))
            {
                //添加左下角纵向标注
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = viewD.ParentSheetData.PartLeftBottomPoint;
                dimension.DimensionPosition = DimensionPositionEnum.Left;
                x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + (dimension.Object1.Y - ((sheetData.PartsViewBox.WcsMaxY - sheetData.PartsViewBox.WcsMinY) / 2 + sheetData.PartsViewBox.WcsMinY)) * viewD.Scale;
                dimension.DimensionLocation = new Point3d(x, y, 0f);
                viewD.DimensionObjects.Add(dimension);
                VBottom.Add(dimension);
            }

            // Runs last, so every group is complete before it is sorted, de-duplicated and spread.
            RestCoordinateDimensionPosition(viewD);
        }

        //初始化零件前视图坐标尺寸
        public void InitPartFrontViewCoordinate(ViewData viewD)
        {
            // Z labels are grouped in local lists, not in the class fields: those at or above Z
            // zero, and those below.
            List<DimensionObject> lt_ZTopDimensions = new List<DimensionObject>();
            List<DimensionObject> lt_ZBottomDimensions = new List<DimensionObject>();

            SheetData sheetData = viewD.ParentSheetData;

            DimensionObject dimension;
            double x = 0f;
            double y = 0f;
            //添加Z向原点
            dimension = new DimensionObject();
            // Unlike the top view origin, this one is not flagged IsOrigin. It is placed left of
            // the view and is shared by both Z lists.
            dimension.IsCoordinate = true;
            dimension.DimensionType = DimensionTypeEnum.Vertical;
            dimension.Object1 = sheetData.PartCenterDimPoint;
            dimension.DimText = DrawingConfig.PartViewZeroAdditionalText;
            x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
            // This works out to the view centre y plus (z minus the Z midpoint) times scale. With
            // MinZ 0, MaxZ 40, z 30 and scale 2, y is the centre plus (20 - 10) * 2 = 20.
            y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
            dimension.DimensionLocation = new Point3d(x, y, 0f);
            viewD.DimensionObjects.Add(dimension);
            lt_ZTopDimensions.Add(dimension);
            lt_ZBottomDimensions.Add(dimension);

            bool IsFlush = DrawingConfig.IsPartViewShowsExternalDimensions;

            // The maximum-Z point is added only when the flag is set and its Z differs from the
            // origin's at two decimals. It joins the list that matches the sign of its Z.
            if (IsFlush && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sheetData.PartCenterMaxZPoint.WcsPoint[2], 2))
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = sheetData.PartCenterMaxZPoint;
                x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
                dimension.DimensionLocation = new Point3d(x, y, 0f);
                viewD.DimensionObjects.Add(dimension);
                // The list is chosen by the sign of the model Z, not by its position relative to
                // the origin label.
                if (dimension.Object1.Z >= 0)
                {
                    lt_ZTopDimensions.Add(dimension);
                }
                else
                {
                    lt_ZBottomDimensions.Add(dimension);
                }
            }

            // Same rule for the minimum-Z point.
            if (IsFlush && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sheetData.PartCenterMinZPoint.WcsPoint[2], 2))
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = sheetData.PartCenterMinZPoint;
                x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
                dimension.DimensionLocation = new Point3d(x, y, 0f);
                viewD.DimensionObjects.Add(dimension);
                if (dimension.Object1.Z >= 0)
                {
                    lt_ZTopDimensions.Add(dimension);
                }
                else
                {
                    lt_ZBottomDimensions.Add(dimension);
                }
            }

            // The top list is ordered by the comparer in ascending mode and spread toward larger
            // Y. The bottom list is ordered in descending mode and spread toward smaller Y.
            // Because the origin is in both lists, any move it gets in the first pass carries into
            // the second.
            CoordinateZComparer comparer = new CoordinateZComparer(SortingDirectionEnum.ASC);
            lt_ZTopDimensions.Sort(comparer);
            UpdateDimensionLocationY(lt_ZTopDimensions, false);

            comparer = new CoordinateZComparer(SortingDirectionEnum.DESC);
            lt_ZBottomDimensions.Sort(comparer);
            UpdateDimensionLocationY(lt_ZBottomDimensions, true);

            // Electrode Z labels go on the right side of the view and are spread in their own
            // pass.
            initElectrodeZAxisCoordinate(viewD);
        }

        /// <summary>
        /// Walks an already-sorted list and keeps consecutive labels at least
        /// CoordinaterDimensionSize.Height apart along Y, never moving the first item. With isMinus
        /// each next label must lie that far below the previous one, otherwise above. A label
        /// already far enough keeps its Y and becomes the new reference. Example going down with a
        /// step of 5: 100, 98, 80 become 100, 95, 80. Empty or one-item lists are unchanged.
        /// </summary>
        private void UpdateDimensionLocationY(List<DimensionObject> items,bool isMinus)
        {
            double LastMaxY = 0;
            for (int i = 0; i < items.Count; i++)
            {
                if (i == 0)
                {
                    LastMaxY = items[i].DimensionLocation.Y;
                    continue;
                }

                if (isMinus)
                {
                    double nextMaxY = LastMaxY - DrawingConfig.CoordinaterDimensionSize.Height;
                    // A label on the wrong side of the threshold, including one that is out of
                    // order, is pushed to exactly the threshold.
                    if(items[i].DimensionLocation.Y > nextMaxY)
                    {
                        LastMaxY = nextMaxY;
                        items[i].DimensionLocation = new Point3d(items[i].DimensionLocation.X, LastMaxY, 0);
                    }
                    else
                    {
                        LastMaxY = items[i].DimensionLocation.Y;
                    }
                }
                else
                {
                    // The upward case mirrors the downward one: anything below last plus the step
                    // is raised to that value.
                    double nextMaxY = LastMaxY + DrawingConfig.CoordinaterDimensionSize.Height;
                    if(items[i].DimensionLocation.Y < nextMaxY)
                    {
                        LastMaxY = nextMaxY;
                        items[i].DimensionLocation = new Point3d(items[i].DimensionLocation.X, LastMaxY, 0);
                    }
                    else
                    {
                        LastMaxY = items[i].DimensionLocation.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Adds two right-side Z labels for each distinct electrode end-center height on the front
        /// view: the end center with symmetrical tolerance, and the electrode's center bottom point
        /// with no tolerance.
        /// </summary>
        private void initElectrodeZAxisCoordinate(ViewData viewD)
        {
            List<DimensionObject> Dimensions = new List<DimensionObject>();

            SheetData sheetData = viewD.ParentSheetData;
            double ZCoordinate;
            Dictionary<double,ElectrodeCoordinate> ElectrodeCoordinateZs = new Dictionary<double, ElectrodeCoordinate>();
            foreach (ElectrodeCoordinate i in sheetData.ElectrodeCoordinates)
            {
                // Keys on Z rounded to three decimals and keeps only the first electrode found at
                // each height. For example, 10.0004 and 10.0001 both map to 10.000.
                ZCoordinate = Math.Round(i.EndCenter.WcsPoint[2], 3);
                if (!ElectrodeCoordinateZs.ContainsKey(ZCoordinate))
                {
                    ElectrodeCoordinateZs.Add(ZCoordinate, i);
                }
            }

            DimensionObject dimension;
            double x = 0;
            double y = 0;
            foreach (KeyValuePair<double, ElectrodeCoordinate> kvp in ElectrodeCoordinateZs)
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = kvp.Value.EndCenter;
                dimension.ToleranceType = ToleranceType.Symmetrical;
                
                // x sits one tag width to the right of the box edge, mirroring the left-side Z
                // labels.
                x = viewD.ViewCenterPoint[0] + sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
                dimension.DimensionLocation = new Point3d(x, y, 0f);
                viewD.DimensionObjects.Add(dimension);
                Dimensions.Add(dimension);




                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = kvp.Value.ElectrodeCenterBottomPoint;
                dimension.ToleranceType = ToleranceType.None;
                x = viewD.ViewCenterPoint[0] + sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
                dimension.DimensionLocation = new Point3d(x, y, 0f);
                viewD.DimensionObjects.Add(dimension);
                Dimensions.Add(dimension);
            }

            // All these labels, end centers and bottom points together, are ordered in descending
            // mode and pushed downward by the dimension pitch.
            CoordinateZComparer comparer = new CoordinateZComparer(SortingDirectionEnum.DESC);
            Dimensions.Sort(comparer);
            UpdateDimensionLocationY(Dimensions, true);
        }
        
        //重新布局标注以免相交
        private void RestCoordinateDimensionPosition(ViewData viewD)
        {
            //HLeft Top
            List<DimensionObject> Dimensions;
            // Processes eight side groups in a fixed order. Each group is filtered from its master
            // list by side, sorted, stripped of duplicates and spread. The left and bottom groups
            // go first, because their returned first position seeds the matching right or top
            // group.
            DimensionObject DimensionObject;
            bool isOrigin;
            CoordinateComparer comparer;


            // isOrigin is true when this group contains no origin label. It is checked before
            // duplicates are removed.
            Dimensions = HLeft.Where(item => item.DimensionPosition == DimensionPositionEnum.Top).ToList();
            DimensionObject = Dimensions.Where(item => item.IsOrigin).FirstOrDefault();
            isOrigin = DimensionObject == null;
            // The comparer is built for X with two direction flags. Only its ordering matters
            // here, because DeleteSameCoordinates and UpdateLocationX both assume neighbours are
            // adjacent.
            comparer = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.DESC, SortingDirectionEnum.DESC);
            Dimensions.Sort(comparer);
            DeleteSameCoordinates(Dimensions, true, viewD);
            // Spreads toward smaller X starting from the first item, and returns that item's X, or
            // 0 when the group is empty.
            double lastFirstX = UpdateLocationX(Dimensions, true, false, viewD, 0f);

            //HLeft Bottom
            Dimensions = HLeft.Where(item => item.DimensionPosition == DimensionPositionEnum.Bottom).ToList();
            DimensionObject = Dimensions.Where(item => item.IsOrigin).FirstOrDefault();
            bool isOriginLeftBottom = DimensionObject == null;
            // The bottom-left group uses a different second direction flag from the top-left
            // group, but is otherwise handled identically.
            comparer = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.DESC, SortingDirectionEnum.ASC);
            Dimensions.Sort(comparer);
            DeleteSameCoordinates(Dimensions, true, viewD);
            double lastFirstXLeftBottom = UpdateLocationX(Dimensions, true, false, viewD, 0f);

            //HRight Top
            Dimensions = HRight.Where(item => item.DimensionPosition == DimensionPositionEnum.Top).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.ASC, SortingDirectionEnum.DESC);
            Dimensions.Sort(comparer);
            DeleteSameCoordinates(Dimensions, true, viewD);
            // When HLeft top had no origin, the first HRight top label is also tested against
            // lastFirstX plus the pitch, so it cannot sit on the first left label. Otherwise the
            // first label stays as the anchor.
            UpdateLocationX(Dimensions, false, isOrigin, viewD, lastFirstX);

            //HRight Bottom
            Dimensions = HRight.Where(item => item.DimensionPosition == DimensionPositionEnum.Bottom).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.ASC, SortingDirectionEnum.ASC);
            Dimensions.Sort(comparer);
            DeleteSameCoordinates(Dimensions, true, viewD);
            // The bottom pair is linked the same way through isOriginLeftBottom and
            // lastFirstXLeftBottom.
            UpdateLocationX(Dimensions, false, isOriginLeftBottom, viewD, lastFirstXLeftBottom);


            //VBottom Left
            Dimensions = VBottom.Where(item => item.DimensionPosition == DimensionPositionEnum.Left).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.ASC, SortingDirectionEnum.DESC);
            Dimensions.Sort(comparer);
            DeleteSameCoordinates(Dimensions, false, viewD);
            // For the vertical groups the origin check comes after duplicate removal, so an origin
            // removed as a duplicate counts as missing.
            DimensionObject = Dimensions.Where(item => item.IsOrigin).FirstOrDefault();
            bool isOrigin1 = DimensionObject == null;
            // Bottom groups spread toward smaller Y, and the returned first Y seeds the matching
            // top group.
            double FirstMinusY = UpdateLocationY(Dimensions, true, false, viewD, 0f);

            //VBottom Right
            Dimensions = VBottom.Where(item => item.DimensionPosition == DimensionPositionEnum.Right).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.DESC, SortingDirectionEnum.DESC);
            Dimensions.Sort(comparer);
            DeleteSameCoordinates(Dimensions, false, viewD);
            DimensionObject = Dimensions.Where(item => item.IsOrigin).FirstOrDefault();
            bool isOrigin2 = DimensionObject == null;
            // FirstMinusX holds a Y value and seeds the VTop right group.
            double FirstMinusX = UpdateLocationY(Dimensions, true, false, viewD, 0f);


            //VTop Left
            Dimensions = VTop.Where(item => item.DimensionPosition == DimensionPositionEnum.Left).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.ASC, SortingDirectionEnum.ASC);
            Dimensions.Sort(comparer);
            DeleteSameCoordinates(Dimensions, false, viewD);
            // VTop groups spread toward larger Y. When their bottom partner lacked an origin, they
            // also start from that partner's first Y.
            UpdateLocationY(Dimensions, false, isOrigin1, viewD, FirstMinusY);

            //VTop Right
            Dimensions = VTop.Where(item => item.DimensionPosition == DimensionPositionEnum.Right).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.DESC, SortingDirectionEnum.ASC);
            Dimensions.Sort(comparer);
            DeleteSameCoordinates(Dimensions, false, viewD);
            UpdateLocationY(Dimensions, false, isOrigin2, viewD, FirstMinusX);
        }
        
        //删除坐标相同的标注
        private void DeleteSameCoordinates(List<DimensionObject> items,bool isX,ViewData viewD)
        {
            // Relies on the earlier sort placing equal coordinates next to each other. Each item
            // is compared with its predecessor on Object1 X or Y rounded to three decimals, and on
            // a match the predecessor is queued for removal, so a run of equal values keeps only
            // its last item. Example: X values 10.0001, 10.0002 and 12 drop the first one.
            List<DimensionObject> Deletes = new List<DimensionObject>();
            DimensionObject temp = null;
            for (int i = 0; i < items.Count; i++)
            {
                if (temp == null)
                {
                    temp = items[i];
                    continue;
                }
                if (isX)
                {
                    if(Math.Round(temp.Object1.X, 3) == Math.Round(items[i].Object1.X, 3))
                    {
                        Deletes.Add(temp);
                    }
                }
                else
                {
                    if (Math.Round(temp.Object1.Y, 3) == Math.Round(items[i].Object1.Y, 3))
                    {
                        Deletes.Add(temp);
                    }
                }
                temp = items[i];
            }

            // Removal waits until the scan ends, so the loop index stays valid. It affects the
            // view's DimensionObjects and this filtered list, not the class-level group lists.
            foreach(DimensionObject delObj in Deletes)
            {
                viewD.DimensionObjects.Remove(delObj);
                items.Remove(delObj);
            }
        }

        //纵向错开标注位置
        private double UpdateLocationY(List<DimensionObject> items, bool isMinus,bool FirstAvoidance,ViewData viewD,double lastFirstY)
        {
            // Same spreading rule as UpdateDimensionLocationY, plus a seed. When FirstAvoidance is
            // set, the reference starts at lastFirstY and the first item is tested too instead of
            // acting as the anchor. Example going up with a step of 5, seed 100, items 102 and
            // 110: 102 moves to 105 and 110 stays.
            double LastMaxY = 0;
            double firstY = 0;
            if (FirstAvoidance)
            {
                LastMaxY = lastFirstY;
            }
            for (int i = 0; i < items.Count; i++)
            {
                // Without a seed, the first item fixes the reference and is the value returned.
                if (i == 0 && !FirstAvoidance)
                {
                    LastMaxY = items[i].DimensionLocation.Y;
                    firstY = LastMaxY;
                    continue;
                }
                if (isMinus)
                {
                    double nextMaxY = LastMaxY - DrawingConfig.CoordinaterDimensionSize.Height;
                    if (items[i].DimensionLocation.Y > nextMaxY)
                    {
                        LastMaxY = nextMaxY;
                        items[i].DimensionLocation = new Point3d(items[i].DimensionLocation.X, LastMaxY, 0);
                    }
                    else
                    {
                        LastMaxY = items[i].DimensionLocation.Y;
                    }
                }
                else
                {
                    double nextMaxY = LastMaxY + DrawingConfig.CoordinaterDimensionSize.Height;
                    if (items[i].DimensionLocation.Y < nextMaxY)
                    {
                        LastMaxY = nextMaxY;
                        items[i].DimensionLocation = new Point3d(items[i].DimensionLocation.X, LastMaxY, 0);
                    }
                    else
                    {
                        LastMaxY = items[i].DimensionLocation.Y;
                    }
                }
            }
            // Returns 0 when FirstAvoidance is set or the list is empty.
            return firstY;
        }

        /// <summary>
        /// The X-axis twin of UpdateLocationY. It moves labels along X by the same
        /// CoordinaterDimensionSize.Height pitch and returns the first item's X to seed the
        /// right-hand group.
        /// </summary>
        private double UpdateLocationX(List<DimensionObject> items, bool isMinus, bool FirstAvoidance, ViewData viewD, double lastFirstX)
        {
            double LastMaxX = 0;
            double firstX = 0;
            if (FirstAvoidance)
            {
                LastMaxX = lastFirstX;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (i == 0 && !FirstAvoidance)
                {
                    LastMaxX = items[i].DimensionLocation.X;
                    firstX = LastMaxX;
                    continue;
                }
                if (isMinus)
                {
                    double nextMaxX = LastMaxX - DrawingConfig.CoordinaterDimensionSize.Height;
                    if (items[i].DimensionLocation.X > nextMaxX)
                    {
                        LastMaxX = nextMaxX;
                        items[i].DimensionLocation = new Point3d(LastMaxX, items[i].DimensionLocation.Y, 0);
                    }
                    else
                    {
                        LastMaxX = items[i].DimensionLocation.X;
                    }
                }
                else
                {
                    double nextMaxX = LastMaxX + DrawingConfig.CoordinaterDimensionSize.Height;
                    if (items[i].DimensionLocation.X < nextMaxX)
                    {
                        LastMaxX = nextMaxX;
                        items[i].DimensionLocation = new Point3d(LastMaxX, items[i].DimensionLocation.Y, 0);
                    }
                    else
                    {
                        LastMaxX = items[i].DimensionLocation.X;
                    }
                }
            }
            return firstX;
        }

        //坐标标注放置位置
        private Point3d GetCoordinateDimensionPosition(ViewData viewData, DimensionObject Dimension, double dimTextSpace)
        {
            // Places a coordinate label just outside the part box in view space and records which
            // side it went to. Horizontal labels keep the mapped X and go above the box when the
            // point's Y exceeds the box's Y midpoint, below otherwise, at half the box width times
            // scale plus dimTextSpace from the view centre. Vertical labels mirror this with right
            // and left. A point exactly on the midpoint goes below or left.
            SheetData sheetData = viewData.ParentSheetData;

            double x = 0;
            double y = 0;
            if (Dimension.DimensionType == DimensionTypeEnum.Horizontal)
            {
                //横标注
                x = viewData.ViewCenterPoint[0] + (Dimension.Object1.X - ((sheetData.PartsViewBox.WcsMaxX - sheetData.PartsViewBox.WcsMinX) / 2 + sheetData.PartsViewBox.WcsMinX)) * viewData.Scale;
                if ((sheetData.PartsViewBox.WcsMaxY - sheetData.PartsViewBox.WcsMinY) / 2 + sheetData.PartsViewBox.WcsMinY < Dimension.Object1.Y)
                {
                    y = viewData.ViewCenterPoint[1] + sheetData.PartsViewBox.WcsWidth / 2 * viewData.Scale + dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Top;
                }
                else
                {
                    y = viewData.ViewCenterPoint[1] - sheetData.PartsViewBox.WcsWidth / 2 * viewData.Scale - dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Bottom;
                }
            }
            else
            {
                //纵标注
                y = viewData.ViewCenterPoint[1] + (Dimension.Object1.Y - ((sheetData.PartsViewBox.WcsMaxY - sheetData.PartsViewBox.WcsMinY) / 2 + sheetData.PartsViewBox.WcsMinY)) * viewData.Scale;
                if ((sheetData.PartsViewBox.WcsMaxX - sheetData.PartsViewBox.WcsMinX) / 2 + sheetData.PartsViewBox.WcsMinX < Dimension.Object1.X)
                {
                    x = viewData.ViewCenterPoint[0] + sheetData.PartsViewBox.WcsLength / 2 * viewData.Scale + dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Right;
                }
                else
                {
                    x = viewData.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewData.Scale - dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Left;
                }
            }

            return new Point3d(x, y, 0f);
        }

        /// <summary>
        /// Groups a label by the sign of its model coordinate, not by the box midpoint used to
        /// choose its side, so side and group are decided separately. Zero goes to HRight or VTop.
        /// </summary>
        private void SetArea(DimensionObject Dimension)
        {
            if (Dimension.DimensionType == DimensionTypeEnum.Horizontal)
            {
                if (Dimension.Object1.X >= 0)
                {
                    HRight.Add(Dimension);
                }
                else
                {
                    HLeft.Add(Dimension);
                }
            }
            else
            {
                if (Dimension.Object1.Y >= 0)
                {
                    VTop.Add(Dimension);
                }
                else
                {
                    VBottom.Add(Dimension);
                }
            }
        }

        //初始化零件俯视图标注
        private void InitPartTopViewDimension(ViewData viewD)
        {
            // Every electrode coordinate yields an X label and a Y label at its end center, both
            // with symmetrical tolerance. Nothing is de-duplicated here; repeated coordinates are
            // thinned later by DeleteSameCoordinates.
            SheetData sheetData = viewD.ParentSheetData;
            DimensionObject dimension;
            double x = 0f;
            double y = 0f;
            foreach (ElectrodeCoordinate i in sheetData.ElectrodeCoordinates)
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Horizontal;
                dimension.Object1 = i.EndCenter;
                dimension.ToleranceType = ToleranceType.Symmetrical;
                dimension.DimensionLocation = GetCoordinateDimensionPosition(viewD, dimension, DrawingConfig.ReferenceAngleTagsWidth);
                viewD.DimensionObjects.Add(dimension);
                // SetArea files each label into HLeft/HRight or VTop/VBottom, ready for
                // RestCoordinateDimensionPosition.
                SetArea(dimension);






                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = i.EndCenter;
                dimension.ToleranceType = ToleranceType.Symmetrical;
                dimension.DimensionLocation = GetCoordinateDimensionPosition(viewD, dimension, DrawingConfig.ReferenceAngleTagsWidth);
                viewD.DimensionObjects.Add(dimension);
                SetArea(dimension);
            }
        }

        //获取零件轴侧视图比例
        public double GetPartIsometricViewScale()
        {
            // Fits the isometric size into its viewport using the smaller of width over length and
            // height over width. A viewport of 80 by 60 and a size of 160 by 100 give min(0.5,
            // 0.6) = 0.5. Float division by a zero dimension gives infinity rather than throwing,
            // so the other ratio then wins.
            Size3D Size = Data.ElectrodeAndPartIsometricSize;
            float length = Size.Length;
            float width = Size.Width;
            float widthScale = Data.PartIsometricView.Width / length;
            float heightScale = Data.PartIsometricView.Height / width;
            return Math.Min(heightScale, widthScale);
        }

        //获取零件轴侧视图视口
        public RectangleF GetPartIsometricView()
        {
            return Data.PartIsometricView;
        }

        //获取放电区域放大视图比例
        public double GetDatumZoomViewScale()
        {
            // Same fit rule, applied to the discharge-area zoom size and its viewport.
            Size3D Size = Data.ElectrodeDatumZoomSize;
            float length = Size.Length;
            float width = Size.Width;
            float widthScale = Data.DatumZoomView.Width / length;
            float heightScale = Data.DatumZoomView.Height / width;
            return Math.Min(heightScale, widthScale);
        }

        //获取放电区域放大视图视口
        public RectangleF GetDatumZoomView()
        {
            return Data.DatumZoomView;
        }

        //获取电极轴侧视图比例
        public double GetElectrodeIsometricViewScale()
        {
            // Same fit rule, applied to the electrode isometric size and its viewport.
            Size3D Size = Data.ElectrodeIsometricSize;
            float length = Size.Length;
            float width = Size.Width;
            float widthScale = Data.ElectrodeIsometricView.Width /length;
            float heightScale = Data.ElectrodeIsometricView.Height / width;
            return Math.Min(heightScale, widthScale);
        }

        //获取电极轴侧视图视口
        public RectangleF GetElectrodeIsometricView()
        {
            return Data.ElectrodeIsometricView;
        }

        //获取零件侧视图比例 IsBack 是否背视图（影响零件长和宽的计算结果方向）
        public double GetPartSideViewScale(bool IsBack)
        {
            // IsBack uses Length as the horizontal extent; otherwise the side view spans Width.
            // Height is always the vertical extent, checked against the viewport height.
            Size3D Size = Data.ElectrodeAndPartSize;
            float length = Size.Length;
            float height = Size.Height;
            if (!IsBack)
            {
                length = Size.Width;
            }
            float widthScale = Data.PartSideView.Width / length;
            float heightScale = Data.PartSideView.Height / height;
            return Math.Min(heightScale,widthScale);
        }

        //获取零件侧视图视口
        public RectangleF GetPartSideView()
        {
            return Data.PartSideView;
        }

        //绘制测试
        public void DrawTest()
        {
            // Outlines the part area, both view rectangles and the dimension boundary, for a
            // visual check of the layout.
            DwgUtils.DrawRectangle(Data.PartArea);

            DwgUtils.DrawRectangle(ElectrodeAndPartTopView);
            DwgUtils.DrawRectangle(ElectrodeAndPartFrontView);
            DwgUtils.DrawRectangle(DimensionBoundary);
        }
    }
}
