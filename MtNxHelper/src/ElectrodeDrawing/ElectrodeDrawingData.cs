/*
 * Builds the data behind an electrode drawing. A subclass supplies the sheets and picks the
 * workpiece and electrode objects. This class then measures boxes in several WCS orientations,
 * sorts each electrode into a machining direction, creates dimension points, and lays out a fixed
 * series of views with their dimensions and notes. Initrial fills Sheets and the workpiece
 * objects, InitAllElectrodes fills electrode coordinates and boxes, and CalculateView does the
 * rest once DrawingConfig is set. Most steps set the display part's WCS just before they measure
 * boxes or convert points, so moving a measurement past a SetOriginAndMatrix call changes its
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MtEntity;
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Compare;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using Line = NXOpen.Line;
using Point = NXOpen.Point;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// Base for electrode drawing data. Subclasses decide which sheets exist and how the workpiece
    /// and electrode objects are picked; this class measures boxes, works out machining directions,
    /// and lays out views and dimensions for each sheet.
    /// </summary>
    public abstract class ElectrodeDrawingData
    {
        /// <summary>
        /// Read once in the constructor. Every SetOriginAndMatrix call here goes to this part's
        /// WCS, while the side branches of CalcElectrodeCoordinate rotate the work part's WCS. The
        /// two are therefore expected to be the same part, which the contact-surface analysis entry
        /// arranges before it builds this data.
        /// </summary>
        public Part DisplayPart { get; set; }
        /// <summary>
        /// The WCS origin at construction. The steps below work from PartPoint and the sheet
        /// coordinates, not from this value.
        /// </summary>
        public Point3d OriginalP3 { get; set; }
        public Matrix3x3 OriginalM3 { get; set; }
        /// <summary>
        /// GetWorkpieceName reads the mold number through this object, so it must be set before
        /// GetSheetParts runs.
        /// </summary>
        public MultiElectrodeDrawingData ParentData { set; get; }
        /// <summary>
        /// CalculateView returns false while this is null. CreatePoint and InitElectrodeDrawData
        /// also read it, so both depend on it being assigned first.
        /// </summary>
        public ElectrodeDrawingConfig DrawingConfig { get; set; }
        /// <summary>
        /// Replaced by Initrial with the subclass's sheets. Its order sets the page numbers, and
        /// CalcWorkpieceBox reads the attribute of its first entry.
        /// </summary>
        public List<SheetData> Sheets { set; get; }
        public WorkpieceSettingRemarkData WorkpieceRemarkData { get; set; }
        public WorkpieceData Workpiece { set; get; }
        public Point3d PartPoint { get; set; }
        public Matrix3x3 PartM3x3 { get; set; }
        /// <summary>
        /// Optional Z datum. When it is null, InitCalcPartPoint creates no PartZDatumPoint and
        /// InitPartTopViewZDatumPoint adds no note.
        /// </summary>
        public double[] ZDatumPoint { get; set; }
        /// <summary>
        /// Holds "WCS" only until the constructor calls InitWcsName, which replaces it with the
        /// orientation key.
        /// </summary>
        public string WcsName { get; set; } = "WCS";
        /// <summary>
        /// Shared erase list. CalcWorkpieceBox adds bodies to it and InitSheetData adds stray
        /// points, and InitView copies its entries into every view it builds.
        /// </summary>
        public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();
        /// <summary>
        /// A point whose tag is listed here is kept out of EraseObjects by the point sweep in
        /// InitSheetData.
        /// </summary>
        public List<Tag> AllElectrodePointTags { get; set; } = new List<Tag>();
        protected UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// The four object types counted as electrodes, filled in the constructor.
        /// </summary>
        protected List<ObjectTypeEnum> ElectrodeEnums;
        /// <summary>
        /// Hidden in the part views. It must be assigned before InitView, because List.AddRange
        /// throws when passed null.
        /// </summary>
        protected List<NXObject> HideParts;

        /// <summary>
        /// Captures the display part's current WCS twice. OriginalP3/OriginalM3 keep the starting
        /// orientation, while PartPoint/PartM3x3 are the working copy that InitWcsName and
        /// CalcWorkpieceBox read.
        /// </summary>
        public ElectrodeDrawingData()
        {
            // Every member list is created here, so later code can add to the lists without null
            // checks.
            WorkpieceRemarkData = new WorkpieceSettingRemarkData();
            Workpiece = new WorkpieceData();
            ElectrodeEnums = new List<ObjectTypeEnum>();
            Sheets = new List<SheetData>();
            ElectrodeEnums.Add(ObjectTypeEnum.Electrode);
            ElectrodeEnums.Add(ObjectTypeEnum.RoughElectrode);
            ElectrodeEnums.Add(ObjectTypeEnum.ElectrodeRightBlank);
            ElectrodeEnums.Add(ObjectTypeEnum.GrindElectrode);
            // The display part is fixed at construction. Changing the session's display part
            // afterward does not change which WCS this object moves.
            DisplayPart = Session.GetSession().Parts.Display;
            OriginalP3 = DisplayPart.WCS.CoordinateSystem.Origin;
            OriginalM3 = DisplayPart.WCS.CoordinateSystem.Orientation.Element;
            // NXOpen's Point3d and Matrix3x3 are structs, so these are copies. Moving the WCS
            // later does not change PartPoint or PartM3x3, and CalcWorkpieceBox returns the WCS to
            // them before it measures the part bodies.
            PartPoint = DisplayPart.WCS.CoordinateSystem.Origin;
            PartM3x3 = DisplayPart.WCS.CoordinateSystem.Orientation.Element;
            // InitWcsName reads PartM3x3, so it has to run after that property is set on the line
            // above.
            InitWcsName();
            // Restores the X/Y/Z workpiece-setting choices stored on the part by an earlier
            // CalculateView. When an attribute is missing, the default in
            // WorkpieceSettingRemarkData stays in place.
            object workpieceSettingXType = PropertyTool.GetAttribute(DisplayPart, "WorkpieceSettingXType");
            object workpieceSettingYType = PropertyTool.GetAttribute(DisplayPart, "WorkpieceSettingYType");
            object workpieceSettingZType = PropertyTool.GetAttribute(DisplayPart, "WorkpieceSettingZType");
            if (workpieceSettingXType != null)
            {
                // Unboxing to the enum works when the attribute comes back as a boxed int, which
                // is what CalculateView writes. A value boxed as any other type would make this
                // cast throw.
                WorkpieceRemarkData.WorkpieceSettingXType = (WorkpieceSettingXYTypeEnum)(workpieceSettingXType);
            }
            if (workpieceSettingYType != null)
            {
                WorkpieceRemarkData.WorkpieceSettingYType = (WorkpieceSettingXYTypeEnum)(workpieceSettingYType);
            }
            if (workpieceSettingZType != null)
            {
                WorkpieceRemarkData.WorkpieceSettingZType = (WorkpieceSettingZTypeEnum)(workpieceSettingZType);
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void Initrial()
        {
            // The sheets are built before the workpiece objects are picked. Initrial returns
            // nothing, so callers find out about an empty selection by checking Sheets, as the
            // analysis entry does, or through the message that GetSheetParts shows.
            Sheets = GetElectrodeSheets();
            if (!GetSheetParts())
            {
                return;
            }
        }
        /// <summary>
        /// Builds a key from all nine orientation terms, each rounded to 7 decimals, so the same
        /// orientation always gives the same name. Example: an identity matrix gives
        /// "WCS1,0,0,0,1,0,0,0,1". ToString uses the current culture, so a comma decimal separator
        /// also adds commas inside the numbers.
        /// </summary>
        public void InitWcsName()
        {
            // A copy of the struct, so the nine terms all come from one snapshot of PartM3x3.
            var orientation = PartM3x3;
            var strsNumber = new List<string>();
            strsNumber.Add(Math.Round(orientation.Xx, 7).ToString());
            strsNumber.Add(Math.Round(orientation.Xy, 7).ToString());
            strsNumber.Add(Math.Round(orientation.Xz, 7).ToString());
            strsNumber.Add(Math.Round(orientation.Yx, 7).ToString());
            strsNumber.Add(Math.Round(orientation.Yy, 7).ToString());
            strsNumber.Add(Math.Round(orientation.Yz, 7).ToString());
            strsNumber.Add(Math.Round(orientation.Zx, 7).ToString());
            strsNumber.Add(Math.Round(orientation.Zy, 7).ToString());
            strsNumber.Add(Math.Round(orientation.Zz, 7).ToString());

            // Two WCS orientations that differ only past the seventh decimal give the same name.
            WcsName = "WCS" + string.Join(",", strsNumber);
        }

        /// <summary>
        /// 隐藏点与电极层
        /// </summary>
        public void HideElectrodeLayer()
        {
            // The layers that stay untouched are the part layers plus the current work layer.
            // Duplicates in this list are harmless, because only Contains is used on it.
            var layers = new List<int>();
            layers.AddRange(Workpiece.PartLayers);
            ufs.Layer.AskWorkLayer(out int workLayer);
            layers.Add(workLayer);
            // Visits layers 1 to 255. Example: part layers {1, 10} with work layer 1 leave 1 and
            // 10 alone and set status 4 on the other 253 layers.
            for (int i = 1; i < 256; i++)
            {
                if (layers.Contains(i))
                {
                    continue;
                }
                ufs.Layer.SetStatus(i, 4);
            }
        }
        /// <summary>
        /// 计算视图信息
        /// </summary>
        public bool CalculateView()
        {
            // Without a config, nothing is measured or stored, and the caller gets false.
            if (DrawingConfig == null)
            {
                return false;
            }
            // Stores the chosen setting types back on the part so the constructor can restore them
            // next time.
            PropertyTool.SetAttribute(DisplayPart, "WorkpieceSettingXType", (int)WorkpieceRemarkData.WorkpieceSettingXType);
            PropertyTool.SetAttribute(DisplayPart, "WorkpieceSettingYType", (int)WorkpieceRemarkData.WorkpieceSettingYType);
            PropertyTool.SetAttribute(DisplayPart, "WorkpieceSettingZType", (int)WorkpieceRemarkData.WorkpieceSettingZType);
            // Must come before GetWorkpieceRemark, because CalcWorkpieceBox is where
            // SymmetryPartBox gets created when none was set earlier.
            CalcWorkpieceBox();
            WorkpieceRemarkData.GetWorkpieceRemark(Workpiece.SymmetryPartBox);
            // Electrode coordinates and boxes must exist before InitSheetData, since its points
            // and layouts read them.
            InitAllElectrodes();
            // Every sheet gets its boxes, points and layout here, before InitView builds any view
            // from them.
            InitSheetData();
            // Page numbers start at 1 and follow the order of the Sheets list.
            int pageNumber = 1;
            foreach (SheetData sheet in Sheets)
            {
                // InitView reads partAreaLayout and electrodeArea, which InitSheetData has just
                // created for this sheet.
                InitView(sheet);
                sheet.PageNumber = pageNumber;
                pageNumber += 1;
            }
            return true;
        }
        public void InitAllElectrodes()
        {
            // For each sheet, the subclass fills its electrode coordinates first, and
            // InitElectrodeBody then measures those coordinates. The two calls must stay in this
            // order.
            foreach (var sheet in Sheets)
            {
                InitElectrodes(sheet);
                InitElectrodeBody(sheet);
            }
        }
        /// <summary>
        /// 初始化每张图简单元素信息
        /// </summary>
        private void InitSheetData()
        {
            // For each sheet, the view boxes come first because the layout built in
            // InitElectrodeDrawData scales from them. Points are created before the sweep below so
            // that their tags are already recorded.
            foreach (SheetData sheet in Sheets)
            {
                InitPartViewBox(sheet);
                InitSheetName(sheet);
                InitCalcPartPoint(sheet);
                // Reads ElectrodeViewBox, ElectrodeBaseBox, ElectrodeBaseMaxBox and
                // ElectrodeShapeBox, all set earlier by InitElectrodeBody.
                InitCalcElectrodePoint(sheet);
                // Only points without a tag are created here. An EndCenter taken from an existing
                // point already carries its tag and is skipped.
                CreatePoint(sheet);
                // Needs PartsViewBox and PartIsometricViewBox from InitPartViewBox and the
                // electrode boxes from InitElectrodeBody, because it copies their sizes into the
                // layout.
                InitElectrodeDrawData(sheet);
            }
            // Points that update after modeling are left alone. Any other point not listed in
            // AllElectrodePointTags is erased from every view.
            foreach (Point point in DisplayPart.Points.ToArray())
            {
                // Such points are neither kept nor erased, so they stay visible in every view.
                if (point.Update == SmartObject.UpdateOption.AfterModeling)
                {
                    continue;
                }
                if (!AllElectrodePointTags.Contains(point.Tag))
                {
                    // This runs after every sheet has created its points. Tags added to
                    // AllElectrodePointTags before this loop protect their points from being
                    // erased.
                    EraseObjects.Add(point);
                }
            }
        }
        /// <summary>
        /// 初始化视图数据信息
        /// </summary>
        private void InitView(SheetData sheet)
        {
            // Views are appended in a fixed order: part top, part front, an optional side view,
            // part isometric, datum zoom, then electrode top, front and isometric. Code that reads
            // sheet.Views by position depends on this order.
            ViewData view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.PartTopView;
            // AllViewMatrixs must contain every ViewTypeEnum used here, or the indexer throws.
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            // AddRange copies the references into the view's own list, so later additions to
            // EraseObjects do not reach views that have already been built.
            view.EraseObjects.AddRange(EraseObjects);
            view.HideComponents.AddRange(HideParts);
            view.OpenLayers.AddRange(Workpiece.PartLayers);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            // The top and front part views share one scale, so they line up with each other.
            view.Scale = sheet.partAreaLayout.GetPartViewScale();
            RectangleF rect = sheet.partAreaLayout.GetElectrodeAndPartPartTopView();
            // The view is centered in its layout rectangle. Example: X=10, Width=80 gives a center
            // X of 50.
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            view.CoordinatePoint = new CoordinateObject();
            // Uses the tag that CreatePoint gave the sheet's part center, so CreatePoint must have
            // run first.
            view.CoordinatePoint.PointTag = sheet.PartCenterDimPoint.PointTag;
            sheet.Views.Add(view);
            // The coordinate layout and the Z datum note depend on the scale and center set above.
            sheet.partAreaLayout.InitPartTopViewCoordinate(view);
            InitPartTopViewZDatumPoint(view);
            //计算尺寸
            var dimension = new ElectrodeCoordinateDimension(sheet, view, DrawingConfig);
            // Datum and chamfer notes are built only for the top view.
            dimension.CreateDatumChamferNote();
            /*出图按照 前视图、零件图 电极主图*/
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.PartFrontView;
            // Built every time, whatever directions the electrodes have. Only the extra side view
            // depends on those directions.
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            view.HideComponents.AddRange(HideParts);
            view.OpenLayers.AddRange(Workpiece.PartLayers);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            view.Scale = sheet.partAreaLayout.GetPartViewScale();
            rect = sheet.partAreaLayout.GetElectrodeAndPartFrontView();
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            view.CoordinatePoint = new CoordinateObject();
            view.CoordinatePoint.PointTag = sheet.PartCenterDimPoint.PointTag;
            sheet.Views.Add(view);
            sheet.partAreaLayout.InitPartFrontViewCoordinate(view);
            // A side view is only added when no electrode needs the front view, so the front and
            // side views are never both present.
            InitPartSideView(sheet);
            // The part isometric view gets no coordinate point, so no coordinate layout is
            // attached to it.
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.PartIsometricView;
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            view.HideComponents.AddRange(HideParts);
            view.OpenLayers.AddRange(Workpiece.PartLayers);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            // This view uses a scale of its own, worked out from the isometric box measured in
            // InitPartViewBox.
            view.Scale = sheet.partAreaLayout.GetPartIsometricViewScale();
            view.HiddenlineFont = true;
            rect = sheet.partAreaLayout.GetPartIsometricView();
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            sheet.Views.Add(view);
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.DatumZoomView;
            // This view and the three electrode views skip the part layers and HideParts. Only the
            // main electrode layer stays open in them.
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            // The electrode-only views also erase objects collected for the sheet and hide
            // components that are not the electrode. They open only the main electrode layer.
            view.EraseObjects.AddRange(sheet.EraseObjects);
            view.HideComponents.AddRange(sheet.HideElectrodeComponents);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            view.Scale = sheet.partAreaLayout.GetDatumZoomViewScale();
            rect = sheet.partAreaLayout.GetDatumZoomView();
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            sheet.Views.Add(view);
            /********添加电极视图*************/
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.ElectrodeTopView;
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            view.EraseObjects.AddRange(sheet.EraseObjects);
            view.HideComponents.AddRange(sheet.HideElectrodeComponents);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            // The electrode top and front views share the electrode area's scale. The electrode
            // isometric view takes its scale from the part layout instead.
            view.Scale = sheet.electrodeArea.GetElectrodeViewScale();
            view.HiddenlineFont = true;
            view.PartiallyShaded = true;
            rect = sheet.electrodeArea.GetElectrodeTopView();
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            sheet.Views.Add(view);
            // Must run after Scale and ViewCenterPoint are set, since the dimension positions come
            // from them.
            InitElectrodeTopViewDimension(view);
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.ElectrodeFrontView;
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            view.EraseObjects.AddRange(sheet.EraseObjects);
            view.HideComponents.AddRange(sheet.HideElectrodeComponents);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            view.Scale = sheet.electrodeArea.GetElectrodeViewScale();
            view.HiddenlineFont = true;
            rect = sheet.electrodeArea.GetElectrodeFrontView();
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            view.CoordinatePoint = new CoordinateObject();
            // The bottom-center point used here is the sheet-level one made by
            // InitCalcElectrodePoint, not the per-electrode point made in InitElectrodeBody.
            view.CoordinatePoint.PointTag = sheet.ElectrodeCenterBottomPoint.PointTag;
            sheet.Views.Add(view);
            // Uses ElectrodeGeometryStartPoint and ElectrodeCenterTopPoint, so
            // InitCalcElectrodePoint must have filled them.
            InitElectrodeFrontViewDimension(view);
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.ElectrodeIsometricView;
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            view.EraseObjects.AddRange(sheet.EraseObjects);
            view.HideComponents.AddRange(sheet.HideElectrodeComponents);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            view.Scale = sheet.partAreaLayout.GetElectrodeIsometricViewScale();
            view.HiddenlineFont = true;
            view.PartiallyShaded = true;
            rect = sheet.partAreaLayout.GetElectrodeIsometricView();
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            sheet.Views.Add(view);
        }
        /// <summary>
        /// 初始化前视图之外的另一个侧视图
        /// </summary>
        private void InitPartSideView(SheetData sheet)
        {
            // Only the directions gathered in CalcElectrodeCoordinate are checked here, so it must
            // have run for every electrode of the sheet.
            if (sheet.ElectrodeViewTypes.Contains(ViewTypeEnum.PartFrontView))
            {
                return;
            }
            foreach (ViewTypeEnum side in sheet.ElectrodeViewTypes)
            {
                // The first matching direction in list order wins. Example: a list of
                // {PartTopView, PartLeftView, PartBackView} gives a left side view only.
                if (side == ViewTypeEnum.PartBackView || side == ViewTypeEnum.PartLeftView || side == ViewTypeEnum.PartRightView)
                {
                    ViewData view = new ViewData(sheet);
                    view.ElectrodeViewType = side;
                    view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[side];
                    view.EraseObjects.AddRange(EraseObjects);
                    view.HideComponents.AddRange(HideParts);
                    view.OpenLayers.AddRange(Workpiece.PartLayers);
                    view.OpenLayers.Add(sheet.MainElectrodeLayer);
                    // The flag is true only for the back view, so the layout can size that view
                    // differently from the left and right views.
                    view.Scale = sheet.partAreaLayout.GetPartSideViewScale(side == ViewTypeEnum.PartBackView);
                    RectangleF rect = sheet.partAreaLayout.GetPartSideView();
                    view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
                    view.CoordinatePoint = new CoordinateObject();
                    view.CoordinatePoint.PointTag = sheet.PartCenterDimPoint.PointTag;
                    sheet.Views.Add(view);
                    var dimension = new ElectrodeCoordinateDimension(sheet, view, DrawingConfig);
                    dimension.CalcSide();
                    // The loop stops after one view, so a sheet holds at most one side view.
                    break;
                }
            }
        }
        /// <summary>
        /// 初始化单个电极尺寸信息
        /// </summary>
        protected virtual void InitElectrodeBody(SheetData sheet)
        {
            foreach (ElectrodeCoordinate co in sheet.ElectrodeCoordinates)
            {
                // Each electrode box is measured in whatever WCS is current on entry, before the
                // electrode matrix is set below.
                co.ElectrodeBox = new DetailedBox(co.ElectrodeBodyTag, 0);
                // The bottom center is the middle of the box in X and Y at its lowest Z. Example:
                // MinX=10 and Length=20 give X=20.
                co.ElectrodeCenterBottomPoint = new DimensionPoint(new[] { co.ElectrodeBox.WcsMinX + co.ElectrodeBox.WcsLength / 2,
                        co .ElectrodeBox.WcsMinY +co.ElectrodeBox.WcsWidth / 2, co.ElectrodeBox.WcsMinZ });
                // Added so that CreatePoint makes an NX point for it later.
                sheet.SheetPoints.Add(co.ElectrodeCenterBottomPoint);
            }
            // The view box and the boxes measured in GetElectrodeBox are taken in the WCS set
            // here, so this has to come before them.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.ElectrodeM3x3);
            // Measured from the first electrode body only, so ElectrodeBodyTags must not be empty.
            sheet.ElectrodeViewBox = new DetailedBox(sheet.ElectrodeBodyTags[0], 0);
            foreach (ElectrodeCoordinate co in sheet.ElectrodeCoordinates)
            {
                // Each call sets the WCS back to the part matrix before it ends. GetElectrodeBox
                // then sets the electrode matrix again itself.
                CalcElectrodeCoordinate(sheet, co);
            }
            GetElectrodeBox(sheet);
        }
        /// <summary>
        /// 计算电极坐标信息
        /// </summary>
        /// <param name="co">电极尺寸信息</param>
        private void CalcElectrodeCoordinate(SheetData sheet, ElectrodeCoordinate co)
        {

            // dwgM3 is the drawing's part orientation and eleM3 is the electrode's. The two are
            // compared axis by axis to pick a direction.
            Matrix3x3 dwgM3 = sheet.SheetCoordinates.PartM3x3;
            Matrix3x3 eleM3 = co.BackMatrix;
            // Gives GetEndCenter and the chamfer checks a known starting WCS. GetEndCenter also
            // returns the WCS to this matrix on every path.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            // Must come first, because each branch below builds StartCenter from EndCenter.
            GetEndCenter(co);
            // The Z axes match to 4 decimals, so the electrode works straight down (-Z) and is
            // shown in the top view.
            if (Math.Round(dwgM3.Zx, 4) == Math.Round(eleM3.Zx, 4) && Math.Round(dwgM3.Zy, 4) == Math.Round(eleM3.Zy, 4) && Math.Round(dwgM3.Zz, 4) == Math.Round(eleM3.Zz, 4))
            {
                co.EDMDirection = "-Z";
                co.ViewDirection = ViewTypeEnum.PartTopView;
                double[] dr1 = { dwgM3.Yx, dwgM3.Yy, dwgM3.Yz };
                double[] ei2 = { eleM3.Yx, eleM3.Yy, eleM3.Yz };
                double[] dz1 = { -dwgM3.Zx, -dwgM3.Zy, -dwgM3.Zz };
                // The angle from the drawing Y axis to the electrode Y axis, measured about the
                // downward Z axis. CalcEdmDirectioinCoordinate switches on this value.
                co.Angle = CalcTools.GetAngle(dr1, ei2, dz1);
                // Measured in the part-matrix WCS that GetEndCenter left in place.
                co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);
                co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.Standard;
                //电极顶端雕刻机坐标信息
                CalcEdmDirectioinCoordinate(sheet, co);
            }
            else
            {
                // fx and fy are the angles between the electrode Z and the drawing X and Y axes. A
                // value of 0 or 180, rounded to one decimal, means a horizontal approach along
                // that axis.
                double fx = CalcTools.GetAngle(new double[] { dwgM3.Xx, dwgM3.Xy, dwgM3.Xz }, new double[] { eleM3.Zx, eleM3.Zy, eleM3.Zz });
                double fy = CalcTools.GetAngle(new double[] { dwgM3.Yx, dwgM3.Yy, dwgM3.Yz }, new double[] { eleM3.Zx, eleM3.Zy, eleM3.Zz });
                double[] ei2 = { 0, 0, 1 };
                double[] ef3 = CalcTools.AbsDirToWcsDir(new double[] { eleM3.Yx, eleM3.Yy, eleM3.Yz });
                double retreatDistance = sheet.Attribute.Processing_Retreat_Distance;
                double[] ed3 = CalcTools.AbsDirToWcsDir(new double[] { sheet.Attribute.Retreat_Vector_X, sheet.Attribute.Retreat_Vector_Y, sheet.Attribute.Retreat_Vector_Z }, co.BackMatrix);
                // X is tested before Y, so an electrode whose Z lies along the drawing X axis
                // never reaches the Y tests. Example: fx=0.04 rounds to 0.0 and gives -X, and
                // fx=179.96 rounds to 180.0 and gives +X.
                if (Math.Round(fx, 1) == 0)
                {
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.Big_Angle;
                    co.EDMDirection = "-X";
                    co.ViewDirection = ViewTypeEnum.PartRightView;
                    double[] dy2 = { -1, 0, 0 };
                    // The electrode Y axis is measured against the WCS Z axis, about the direction
                    // the electrode faces.
                    co.Angle = CalcTools.GetAngle(ei2, ef3, dy2);
                    // Turns the work part WCS so it faces the side before the chamfer location is
                    // measured. The WCS is reset to the part matrix again afterward.
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.ZAxis, 90);
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.XAxis, 90);
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);
                    // The retract sign depends on which side is approached: negative for -X and
                    // -Y, positive for +X and +Y.
                    co.EDMRetractDistance = -retreatDistance;
                    // The WCS must return to the part matrix before ed3 and EndCenter are read, or
                    // the start point would sit in the rotated side frame.
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { eleM3.Zx, eleM3.Zy, eleM3.Zz }, sheet.SheetCoordinates.PartM3x3);
                    var endCenterPointList = co.EndCenter.WcsPoint;
                    // The start point is the end center moved along the electrode Z by the retract
                    // distance. Example: an end center of (0,0,10), direction (0,0,1) and distance
                    // 5 give (0,0,15).
                    var temp2 = new double[] { endCenterPointList[0] + ed3[0] * retreatDistance, endCenterPointList[1] + ed3[1] * retreatDistance, endCenterPointList[2] + ed3[2] * retreatDistance };
                    co.StartCenter = new DimensionPoint(temp2);
                }
                else if (Math.Round(fx, 1) == 180)
                {
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.Big_Angle;
                    co.EDMDirection = "+X";
                    co.ViewDirection = ViewTypeEnum.PartLeftView;
                    double[] dy2 = { 1, 0, 0 };
                    co.Angle = CalcTools.GetAngle(ei2, ef3, dy2);
                    // Mirrors the -X branch. Turning about Z by -90 instead of 90 makes the WCS
                    // face the opposite side.
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.ZAxis, -90);
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.XAxis, 90);
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);
                    // Positive for +X, matching the sign rule given in the -X branch.
                    co.EDMRetractDistance = retreatDistance;
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { eleM3.Zx, eleM3.Zy, eleM3.Zz }, sheet.SheetCoordinates.PartM3x3);
                    var endCenterPointList = co.EndCenter.WcsPoint;
                    var temp2 = new double[] { endCenterPointList[0] + ed3[0] * retreatDistance, endCenterPointList[1] + ed3[1] * retreatDistance, endCenterPointList[2] + ed3[2] * retreatDistance };
                    co.StartCenter = new DimensionPoint(temp2);
                }
                else if (Math.Round(fy, 1) == 0)
                {
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.Big_Angle;
                    co.EDMDirection = "-Y";
                    co.ViewDirection = ViewTypeEnum.PartBackView;
                    double[] dy2 = { 0, -1, 0 };
                    co.Angle = CalcTools.GetAngle(ei2, ef3, dy2);
                    // A half turn about Z makes the WCS face the back before it is tipped about X.
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.ZAxis, 180);
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.XAxis, 90);
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);
                    co.EDMRetractDistance = -retreatDistance;
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { eleM3.Zx, eleM3.Zy, eleM3.Zz }, sheet.SheetCoordinates.PartM3x3);
                    var endCenterPointList = co.EndCenter.WcsPoint;
                    var temp2 = new double[] { endCenterPointList[0] + ed3[0] * retreatDistance, endCenterPointList[1] + ed3[1] * retreatDistance, endCenterPointList[2] + ed3[2] * retreatDistance };
                    co.StartCenter = new DimensionPoint(temp2);
                }
                else if (Math.Round(fy, 1) == 180)
                {
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.Big_Angle;
                    co.EDMDirection = "+Y";
                    co.ViewDirection = ViewTypeEnum.PartFrontView;
                    double[] dy2 = { 0, 1, 0 };
                    co.Angle = CalcTools.GetAngle(ei2, ef3, dy2);
                    // The front side needs no turn about Z, only the tip about X.
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.XAxis, 90);
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);
                    co.EDMRetractDistance = retreatDistance;
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { eleM3.Zx, eleM3.Zy, eleM3.Zz }, sheet.SheetCoordinates.PartM3x3);
                    var endCenterPointList = co.EndCenter.WcsPoint;
                    var temp2 = new double[] { endCenterPointList[0] + ed3[0] * retreatDistance, endCenterPointList[1] + ed3[1] * retreatDistance, endCenterPointList[2] + ed3[2] * retreatDistance };
                    co.StartCenter = new DimensionPoint(temp2);
                }
                else
                {
                    // Inclined electrodes: the angle is measured from a face marked for Z
                    // planning. A face marked for minus-Z planning is used only when no Z face
                    // exists, and its matrix is first turned 180 degrees about Y. When neither
                    // face exists, Angle keeps its previous value.
                    if (co.ZDirPlanTag != Tag.Null || co.MinusZDirPlanTag != Tag.Null)
                    {
                        if (co.ZDirPlanTag != Tag.Null)
                        {
                            Matrix3x3 plaTag = CalcTools.GetFaceM3(co.ZDirPlanTag);
                            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, plaTag);
                            double[] dr1 = { plaTag.Yx, plaTag.Yy, plaTag.Yz };
                            double[] ey2 = { eleM3.Yx, eleM3.Yy, eleM3.Yz };
                            double[] dz1 = { -plaTag.Zx, -plaTag.Zy, -plaTag.Zz };
                            co.Angle = CalcTools.GetAngle(dr1, ey2, dz1);
                        }
                        else
                        {
                            Matrix3x3 plaTag = CalcTools.GetFaceM3(co.MinusZDirPlanTag);
                            var yRat180 = CalcTools.GetYAxisRotate180(plaTag);
                            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, yRat180);
                            double[] dr1 = { yRat180.Yx, yRat180.Yy, yRat180.Yz };
                            double[] ey2 = { eleM3.Yx, eleM3.Yy, eleM3.Yz };
                            double[] dz1 = { -yRat180.Zx, -yRat180.Zy, -yRat180.Zz };
                            co.Angle = CalcTools.GetAngle(dr1, ey2, dz1);
                        }
                    }
                    // Set after the angle has been measured, so these values apply whichever
                    // planning face was used, even when none exists.
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.Border;
                    co.EDMDirection = "XYZ";
                    co.ViewDirection = ViewTypeEnum.PartTopView;
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);
                    // Undoes the WCS set from a planning face, so EndCenter and ed3 are read in
                    // the part frame.
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    double distance = sheet.Attribute.Processing_Retreat_Distance;
                    // Inclined electrodes always get a positive retract distance, and StartCenter
                    // moves along the electrode Z.
                    co.EDMRetractDistance = distance;
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { eleM3.Zx, eleM3.Zy, eleM3.Zz }, sheet.SheetCoordinates.PartM3x3);
                    var endCenterPointList = co.EndCenter.WcsPoint;
                    var temp2 = new double[] { endCenterPointList[0] + ed3[0] * distance, endCenterPointList[1] + ed3[1] * distance, endCenterPointList[2] + ed3[2] * distance };
                    co.StartCenter = new DimensionPoint(temp2);
                }
            }
            // Each direction is listed once per sheet. InitPartSideView reads this list.
            if (!sheet.ElectrodeViewTypes.Contains(co.ViewDirection))
            {
                sheet.ElectrodeViewTypes.Add(co.ViewDirection);
            }
            // Added once for each electrode. CreatePoint then makes an NX point for it unless a
            // tag was already copied from an existing point.
            sheet.SheetPoints.Add(co.EndCenter);
        }
        /// <summary>
        /// 获取电极尾部中心点
        /// </summary>
        /// <param name="co">电极坐标信息</param>
        private void GetEndCenter(ElectrodeCoordinate co)
        {
            // EndCenter comes from one of three sources, in this order: the merged datum faces, a
            // point already in the part, or the bottom center of the electrode box.
            if (co.DatumSideTags.Count > 0 && co.DatumPlaneTags.Count > 0)
            {
                // The frame is built from the first datum plane and the first datum side only. It
                // is also stored on the coordinate for later use.
                var matrix3x3 = CalcTools.GetDatumFaceM3(co.DatumPlaneTags[0], co.DatumSideTags[0]);
                co.DatumFaceMatrix = matrix3x3;
                DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, matrix3x3);
                List<DetailedBox> dbs = new List<DetailedBox>();
                foreach (var tag in co.DatumSideTags)
                {
                    dbs.Add(new DetailedBox(tag));
                }
                foreach (var tag in co.DatumPlaneTags)
                {
                    dbs.Add(new DetailedBox(tag));
                }
                // The smallest merged box of the datum plane and side faces, measured in the datum
                // frame.
                var db = CalcTools.MinMergerBaseDetailedBox(dbs.ToArray());
                // A box span that rounds to 0 gets no half-offset, so flat faces keep their
                // minimum coordinate on that axis.
                var xl = Math.Round(db.WcsLength, 1) != 0 ? (db.WcsLength) / 2 : 0;
                var yw = Math.Round(db.WcsWidth, 1) != 0 ? (db.WcsWidth) / 2 : 0;
                var zh = Math.Round(db.WcsHeight, 1) != 0 ? (db.WcsHeight) / 2 : 0;
                // Turned into an absolute point while the datum frame is still the WCS. The next
                // line changes the WCS.
                var temp1 = CalcTools.GetAbsPoint(new double[] { db.WcsMinX + xl, db.WcsMinY + yw, db.WcsMinZ + zh });
                DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.ParentSheetData.SheetCoordinates.PartM3x3);
                co.EndCenter = new DimensionPoint(new Point3d(temp1[0], temp1[1], temp1[2]));
            }
            else if (co.ExistedPointTag != Tag.Null)
            {
                DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.ParentSheetData.SheetCoordinates.PartM3x3);
                // The point is assumed to resolve. A tag that is not a Point makes the cast null,
                // and the next line then throws.
                var point = ufs.GetObjectManager().GetTaggedObject(co.ExistedPointTag) as Point;
                co.EndCenter = new DimensionPoint(point.Coordinates);
                // Carries the existing tag, so CreatePoint reuses that point instead of creating a
                // new one.
                co.EndCenter.PointTag = co.ExistedPointTag;
            }
            else
            {
                // The box is measured in the electrode's own frame, so its lowest Z is the bottom
                // of the electrode along its axis.
                DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.BackMatrix);
                DetailedBox eleBox = new DetailedBox(co.ElectrodeBodyTag);
                double[] temp = new double[] { eleBox.WcsMinX + eleBox.WcsLength / 2, eleBox.WcsMinY + eleBox.WcsWidth / 2, eleBox.WcsMinZ };
                var temp1 = CalcTools.GetAbsPoint(temp);
                DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.ParentSheetData.SheetCoordinates.PartM3x3);
                // The absolute point is taken back into WCS terms once the part matrix has been
                // restored.
                co.EndCenter = new DimensionPoint(CalcTools.GetWCSPoint(temp1));
            }
        }
        /// <summary>
        /// 计算 开1个坐标 退1个坐标
        /// </summary>
        private void CalcEdmDirectioinCoordinate(SheetData sheet, ElectrodeCoordinate co)
        {
            // Runs only for electrodes that work straight down. Depth and any value without a case
            // return early, so in those cases the -Z direction stays and StartCenter is not set.
            double retreatDistance = sheet.Attribute.Processing_Retreat_Distance;
            double[] ed3 = CalcTools.AbsDirToWcsDir(new double[] { sheet.Attribute.Retreat_Vector_X, sheet.Attribute.Retreat_Vector_Y, sheet.Attribute.Retreat_Vector_Z }, co.BackMatrix);
            switch (sheet.Attribute.Processing_Side_Direction)
            {
                case EDMSideDirectionEnum.Depth:
                    return;
                case EDMSideDirectionEnum.Round:
                    // The retract vector becomes the electrode's X axis. Example: Angle 90 gives
                    // "+Y" and a negative retract distance.
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { 1, 0, 0 }, co.BackMatrix);
                    // Angle is compared exactly, so an angle other than 0, 90, 180 or 270 keeps
                    // the -Z direction from the caller. The start point is still moved, though.
                    switch (co.Angle)
                    {
                        case 0:
                            co.EDMDirection = "-X";
                            co.EDMRetractDistance = retreatDistance;
                            break;
                        case 90:
                            co.EDMDirection = "+Y";
                            co.EDMRetractDistance = -retreatDistance;
                            break;
                        case 180:
                            co.EDMDirection = "+X";
                            co.EDMRetractDistance = -retreatDistance;
                            break;
                        case 270:
                            co.EDMDirection = "-Y";
                            co.EDMRetractDistance = retreatDistance;
                            break;
                    }
                    break;
                case EDMSideDirectionEnum.Left:
                    // Left uses the electrode's -X axis. Each angle maps to the direction opposite
                    // to the one Round gives for it.
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { -1, 0, 0 }, co.BackMatrix);
                    switch (co.Angle)
                    {
                        case 0:
                            co.EDMDirection = "+X";
                            co.EDMRetractDistance = -retreatDistance;
                            break;
                        case 90:
                            co.EDMDirection = "-Y";
                            co.EDMRetractDistance = retreatDistance;
                            break;
                        case 180:
                            co.EDMDirection = "-X";
                            co.EDMRetractDistance = retreatDistance;
                            break;
                        case 270:
                            co.EDMDirection = "+Y";
                            co.EDMRetractDistance = -retreatDistance;
                            break;
                    }
                    break;
                case EDMSideDirectionEnum.Right:
                    // Right uses the electrode's Y axis. Example: Angle 0 gives "-Y" with a
                    // positive distance.
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { 0, 1, 0 }, co.BackMatrix);
                    switch (co.Angle)
                    {
                        case 0:
                            co.EDMDirection = "-Y";
                            co.EDMRetractDistance = retreatDistance;
                            break;
                        case 90:
                            co.EDMDirection = "-X";
                            co.EDMRetractDistance = retreatDistance;
                            break;
                        case 180:
                            co.EDMDirection = "+Y";
                            co.EDMRetractDistance = -retreatDistance;
                            break;
                        case 270:
                            co.EDMDirection = "+X";
                            co.EDMRetractDistance = -retreatDistance;
                            break;
                    }
                    break;
                case EDMSideDirectionEnum.Up:
                    // Up uses the electrode's -Y axis. Example: Angle 180 gives "-Y" with a
                    // positive distance.
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { 0, -1, 0 }, co.BackMatrix);
                    switch (co.Angle)
                    {
                        case 0:
                            co.EDMDirection = "+Y";
                            co.EDMRetractDistance = -retreatDistance;
                            break;
                        case 90:
                            co.EDMDirection = "+X";
                            co.EDMRetractDistance = -retreatDistance;
                            break;
                        case 180:
                            co.EDMDirection = "-Y";
                            co.EDMRetractDistance = retreatDistance;
                            break;
                        case 270:
                            co.EDMDirection = "-X";
                            co.EDMRetractDistance = retreatDistance;
                            break;
                    }
                    break;
                case EDMSideDirectionEnum.Offset:
                    co.EDMDirection = "XYZ";
                    co.EDMRetractDistance = retreatDistance;
                    // Offset keeps the sheet's own retract vector, turned into the WCS through the
                    // electrode matrix.
                    ed3 = CalcTools.AbsDirToWcsDir(new double[] { sheet.Attribute.Retreat_Vector_X, sheet.Attribute.Retreat_Vector_Y, sheet.Attribute.Retreat_Vector_Z }, co.BackMatrix);
                    break;
                default:
                    return;
            }
            var endCenterPointList = co.EndCenter.WcsPoint;
            // Example: an EndCenter of (0,0,0), ed3 of (1,0,0) and a retreat distance of 3 give a
            // StartCenter of (3,0,0).
            var temp2 = new double[] { endCenterPointList[0] + ed3[0] * retreatDistance, endCenterPointList[1] + ed3[1] * retreatDistance, endCenterPointList[2] + ed3[2] * retreatDistance };
            co.StartCenter = new DimensionPoint(temp2);
        }
        /// <summary>
        /// 获取倒角方向信息
        /// </summary>
        protected void GetDatumFaceShape(ElectrodeCoordinate co)
        {
            //1.0  找到TagBody上的基准面Plane
            var body = ufs.GetObjectManager().GetTaggedObject(co.ElectrodeBodyTag) as Body;
            var faces = body.GetFaces();
            foreach (var face in faces)
            {
                // Only planar and cylindrical faces are sorted. Faces of any other type are never
                // checked for flags.
                if (face.SolidFaceType != Face.FaceType.Planar && face.SolidFaceType != Face.FaceType.Cylindrical)
                {
                    continue;
                }
                // The else-if order means each face lands in one bucket only. A face with both a
                // plane flag and a side flag counts as a plane.
                if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumPlanFlag.ToString()) || PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumFace.ToString()))
                {
                    co.DatumPlaneTags.Add(face.Tag);
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumSideFlag.ToString()))
                {
                    co.DatumSideTags.Add(face.Tag);
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.ZDirPlanningFlag.ToString()))
                {
                    // Single tags are overwritten as faces are visited, so when several faces
                    // carry the same flag, the last one found is kept.
                    co.ZDirPlanTag = face.Tag;
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.MinusZDirPlanningFlag.ToString()))
                {
                    co.MinusZDirPlanTag = face.Tag;
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.CylinderFaceFlag.ToString()))
                {
                    co.CylinderFaceTag = face.Tag;
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumChamferFlag.ToString()))
                {
                    co.DatumChamferTags.Add(face.Tag);
                    var valueObj = PropertyTool.GetAttribute(face, DatumFaceEnum.DatumChamferFlag.ToString());
                    // A chamfer whose flag value is 1 is the primary one. When none is marked, the
                    // first chamfer found is used instead.
                    if (valueObj != null && valueObj is int && (int)valueObj == 1)
                    {
                        // When several chamfers are marked 1, the last one found becomes the
                        // primary chamfer.
                        co.DatumChamferTag = face.Tag;
                    }
                }
            }
            if (co.DatumChamferTags.Count > 0 && co.DatumChamferTag == Tag.Null)
            {
                co.DatumChamferTag = co.DatumChamferTags[0];
            }
        }
        /// <summary>
        /// 是否是有效基准面
        /// </summary>
        private bool CheckDatumPlan(Tag ftag)
        {
            // True when any of the three datum flags is present on the face.
            if (PropertyTool.CheckPropertyExist(ftag, DatumFaceEnum.DatumPlanFlag.ToString()) ||
                PropertyTool.CheckPropertyExist(ftag, DatumFaceEnum.DatumChamferFlag.ToString()) ||
                PropertyTool.CheckPropertyExist(ftag, DatumFaceEnum.DatumSideFlag.ToString()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 得到倒角方向
        /// </summary>
        public static ChamferDirectionType GetChamferLocation(Tag datumChamferFace)
        {
            if (datumChamferFace == Tag.Null)
            {
                // Returns 0, meaning no chamfer direction, when the tag is null.
                return 0;
            }
            // Goes through the array overload, so one face gives the same result as an array of
            // one.
            return GetChamferLocation(new Tag[] { datumChamferFace });
        }
        /// <summary>
        /// 得到倒角位置
        /// </summary>
        public static ChamferDirectionType GetChamferLocation(Tag[] datumChamferFaces)
        {
            // The reference is the unit diagonal toward -X -Y. The face angle is rounded to an int and
            // mapped through GetChamferLoc. Results from several faces are combined with OR into
            // one flag value.
            double[] vector = new double[] { -0.707106781, -0.707106781, 0 };
            ChamferDirectionType chamferL = 0;
            if (datumChamferFaces == null || datumChamferFaces.Length == 0)
            {
                return chamferL;
            }
            foreach (var face in datumChamferFaces)
            {
                // Example: 89.6 rounds to 90 and gives TopLeft, 360 becomes 0 and gives
                // RightUpward, and 45 gives No.
                int angle = (int)Math.Round(CalcTools.GetAngle(face, vector)) % 360;
                // Results are combined with bitwise OR. Example: faces at 0 and 180 give
                // RightUpward | LeftDown.
                chamferL |= GetChamferLoc(angle);
            }
            return chamferL;
        }
        /// <summary>
        /// 得到倒角位置
        /// </summary>
        private static ChamferDirectionType GetChamferLoc(int ang)
        {
            // Only exact 0, 90, 180 or 270 values map to a corner. Any other rounded angle gives
            // No.
            switch (ang)
            {
                case 0:
                    return ChamferDirectionType.RightUpward;
                case 90:
                    return ChamferDirectionType.TopLeft;
                case 180:
                    return ChamferDirectionType.LeftDown;
                case 270:
                    return ChamferDirectionType.DownRight;
            }
            return ChamferDirectionType.No;
        }
        /// <summary>
        /// 得到电极的盒子信息
        /// </summary>
        private void GetElectrodeBox(SheetData sheet)
        {
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.ElectrodeM3x3);
            // Only the first electrode's faces set the base and shape boxes, so they stand for the
            // whole sheet.
            var coordinate = sheet.ElectrodeCoordinates[0];
            var innerTags = new List<Tag>();
            innerTags.AddRange(coordinate.DatumPlaneTags);
            innerTags.AddRange(coordinate.DatumSideTags);
            innerTags.AddRange(coordinate.DatumChamferTags);
            DetailedBox fb = null;
            // The foot face is the minus-Z planning face when that face is not also a datum plane.
            // Otherwise it is the first datum plane. When neither exists, there is no foot face
            // and no adjacent faces.
            if (coordinate.MinusZDirPlanTag != Tag.Null && !coordinate.DatumPlaneTags.Contains(coordinate.MinusZDirPlanTag))
            {
                fb = new DetailedBox(coordinate.MinusZDirPlanTag);
            }
            else if (coordinate.DatumPlaneTags.Count > 0)
            {
                fb = new DetailedBox(coordinate.DatumPlaneTags[0]);
            }

            Tag[] adjFaces = new Tag[0];
            if (fb != null)
            {
                ufs.Modl.AskAdjacFaces(fb.Tag, out adjFaces);
            }
            List<DetailedBox> igBodyList = new List<DetailedBox>();
            foreach (var item in adjFaces)
            {
                // Datum, side and chamfer faces are left out, so only the electrode's shape faces
                // are measured.
                if (innerTags.Contains(item))
                {
                    continue;
                }
                DetailedBox nd = new DetailedBox(item);
                igBodyList.Add(nd);
            }
            // Sorted by distance, nearest first, so the loop below visits faces from the nearest
            // outward.
            igBodyList.Sort(new DetailedBoxComparer(ComparerTypeEnum.Distance, SortTypeEnum.Asc));
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.ElectrodeM3x3);
            var especiaList = new List<DetailedBox>();
            if (coordinate.DatumSideTags.Count > 0 && coordinate.DatumPlaneTags.Count > 0)
            {
                //电极基坐标系下的盒子P1
                foreach (var tag in coordinate.DatumSideTags)
                {
                    especiaList.Add(new DetailedBox(tag));
                }
                foreach (var tag in coordinate.DatumPlaneTags)
                {
                    especiaList.Add(new DetailedBox(tag));
                }
                // ElectrodeBaseBox gives the Z for the base points and ElectrodeBaseMaxBox gives
                // their X/Y extent, in InitCalcElectrodePoint.
                sheet.ElectrodeBaseBox = CalcTools.MinMergerBaseDetailedBox(especiaList.ToArray());
                // The base box uses the smallest merge of the datum faces and the max box uses the
                // full merge. Without datum faces, both fall back to the whole view box.
                sheet.ElectrodeBaseMaxBox = CalcTools.MergerDetailedBox(especiaList.ToArray());
            }
            else
            {
                sheet.ElectrodeBaseBox = sheet.ElectrodeViewBox;
                sheet.ElectrodeBaseMaxBox = sheet.ElectrodeViewBox;
            }
            //电极主体盒子
            especiaList = new List<DetailedBox>();
            foreach (var db in igBodyList)
            {
                // Stops at the first datum face. The list was filtered against innerTags, so this
                // never triggers for faces from that list.
                if (innerTags.Contains(db.Tag))
                {
                    break;
                }
                // Only faces lying at or above the top of the foot face, to 2 decimals, count
                // toward the shape box.
                if (fb == null || Math.Round(db.WcsMinZ, 2) >= Math.Round(fb.WcsMaxZ, 2))
                {
                    especiaList.Add(new DetailedBox(db.Tag));
                }
            }
            // With fewer than three neighbouring faces, all of them are used without the height
            // filter.
            if (igBodyList.Count < 3)
            {
                // Points to the same list as igBodyList, so every neighbour counts, below the foot
                // face too.
                especiaList = igBodyList;
            }
            if (especiaList.Count == 0)
            {
                //主要电极形状除了去电极
                sheet.ElectrodeShapeBox = sheet.ElectrodeViewBox;
            }
            else
            {
                //主要电极形状除了去电极
                sheet.ElectrodeShapeBox = CalcTools.MergerDetailedBox(especiaList.ToArray());
            }
            // Measures the same body again in the isometric and part matrices to size those views.
            // The WCS is left at the part matrix.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.AllViewMatrixs[ViewTypeEnum.ElectrodeIsometricView]);
            sheet.ElectrodeIsometricViewBox = new DetailedBox(sheet.ElectrodeViewBox.Tag);
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            // Measured in the part matrix, and this box sizes the datum zoom view.
            sheet.ElectrodeDatumZoomBox = new DetailedBox(sheet.ElectrodeViewBox.Tag);
        }
        /// <summary>
        /// 初始化主视图中Z基准点
        /// </summary>
        private void InitPartTopViewZDatumPoint(ViewData viewD)
        {
            SheetData sheet = viewD.ParentSheetData;
            if (sheet.PartZDatumPoint == null)
            {
                return;
            }
            // Resolved from the tag that CreatePoint gave the point, so it relies on CreatePoint
            // having run for this sheet.
            Point point = ufs.GetObjectManager().GetTaggedObject(sheet.PartZDatumPoint.PointTag) as Point;
            LeaderNoteObject leaderNote = new LeaderNoteObject();
            leaderNote.ClassObject = point;
            leaderNote.ArrowsPoint = point.Coordinates;
            DetailedBox workBox = sheet.ParentDrawingData.Workpiece.SymmetryPartBox;
            double[] wcsPoint = sheet.PartZDatumPoint.WcsPoint;
            // xd and yd are the workpiece box center. Example: MaxX=100 and Length=40 give xd=80.
            // This moves the point into center-relative coordinates. It changes the array returned
            // by WcsPoint.
            double xd = (workBox.WcsMaxX - workBox.WcsLength / 2);
            double yd = (workBox.WcsMaxY - workBox.WcsWidth / 2);
            wcsPoint[0] -= xd;
            wcsPoint[1] -= yd;
            double x = 0;
            // The note goes 15 past the scaled edge of the view box, on the side where the point
            // lies. Example: center X 200, length 100 and scale 0.5 give 200-25-15=160, with the
            // leader on the right.
            if (wcsPoint[0] < 0)
            {
                x = viewD.ViewCenterPoint[0] - sheet.PartsViewBox.WcsLength / 2 * viewD.Scale - 15;
                leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
            }
            else
            {
                x = viewD.ViewCenterPoint[0] + sheet.PartsViewBox.WcsLength / 2 * viewD.Scale + 15;
                leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
            }
            double y = 0;

            if (wcsPoint[1] < 0)
            {
                y = viewD.ViewCenterPoint[1] - sheet.PartsViewBox.WcsWidth / 2 * viewD.Scale - 15;
            }
            else
            {
                y = viewD.ViewCenterPoint[1] + sheet.PartsViewBox.WcsWidth / 2 * viewD.Scale + 15;
            }
            leaderNote.TextPoint = new Point3d(x, y, 0);
            // Three decimals, formatted with the current culture. Example: Z 12.5 gives
            // "Z=12.500", then "(DATUM)" on the next line.
            string labelText = "Z=" + wcsPoint[2].ToString("f3") + Environment.NewLine + "(DATUM)";
            leaderNote.LabelText = labelText;
            viewD.LeaderNoteObjects.Add(leaderNote);
        }
        /// <summary>
        /// 初始化电极顶视图尺寸
        /// </summary>
        private void InitElectrodeTopViewDimension(ViewData viewD)
        {
            SheetData sheet = viewD.ParentSheetData;
            DimensionObject wz, wz2;
            double dx = 0, dy = 0;
            double scale = viewD.Scale;
            // Scaled sizes decide the layout. Below 10 the dimension moves outside the view. At 10
            // or more it sits on the view center line.
            double maxLength = sheet.ElectrodeShapeBox.WcsLength * scale;
            double maxWidth = sheet.ElectrodeShapeBox.WcsWidth * scale;
            // Present only when InitCalcElectrodePoint added both shape points, which happens when
            // the shape box differs from the view box in Y.
            if (sheet.SheetPoints.Contains(sheet.ElectrodeShapeFrontPoint) && sheet.SheetPoints.Contains(sheet.ElectrodeShapeBackPoint))
            {
                //前后距离
                wz = new DimensionObject();
                wz.DimensionType = DimensionTypeEnum.Vertical;
                wz.Object1 = sheet.ElectrodeShapeFrontPoint;
                wz.Object2 = sheet.ElectrodeShapeBackPoint;
                // 6 past the left edge of the view box. Example: center X 100, length 40 and scale
                // 1 give 100-20-6=74. The base dimension goes at 12.5 so it stays outside this
                // one.
                dx = viewD.ViewCenterPoint[0] - sheet.ElectrodeViewBox.WcsLength / 2 * scale - 6;
                if (maxWidth < 10)
                {
                    dy = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsWidth / 2 * scale + 6;
                }
                else
                {
                    dy = viewD.ViewCenterPoint[1];
                }
                wz.DimensionLocation = new Point3d(dx, dy, 0);
                viewD.DimensionObjects.Add(wz);
            }
            // Reset to the view-box width, so the base dimension is placed from the whole
            // electrode, not from the shape.
            maxWidth = sheet.ElectrodeViewBox.WcsWidth * scale;
            wz = new DimensionObject();
            wz.DimensionType = DimensionTypeEnum.Vertical;
            wz.Object1 = sheet.ElectrodeBaseFrontPoint;
            wz.Object2 = sheet.ElectrodeBaseBackPoint;
            dx = viewD.ViewCenterPoint[0] - sheet.ElectrodeViewBox.WcsLength / 2 * scale - 12.5;
            if (maxWidth < 10)
            {
                dy = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsWidth / 2 * scale + 6;
            }
            else
            {
                dy = viewD.ViewCenterPoint[1];
            }
            wz.DimensionLocation = new Point3d(dx, dy, 0);
            viewD.DimensionObjects.Add(wz);
            if (sheet.SheetPoints.Contains(sheet.ElectrodeShapeLeftPoint) && sheet.SheetPoints.Contains(sheet.ElectrodeShapeRightPoint))
            {
                //左右距离
                wz = new DimensionObject();
                wz.DimensionType = DimensionTypeEnum.Horizontal;
                wz.Object1 = sheet.ElectrodeShapeLeftPoint;
                wz.Object2 = sheet.ElectrodeShapeRightPoint;
                if (maxLength < 10)
                {
                    dx = viewD.ViewCenterPoint[0] + sheet.ElectrodeViewBox.WcsLength / 2 * scale + 6;
                }
                else
                {
                    dx = viewD.ViewCenterPoint[0];
                }
                dy = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsWidth / 2 * scale + 6;
                wz.DimensionLocation = new Point3d(dx, dy, 0);
                viewD.DimensionObjects.Add(wz);
            }
            maxLength = sheet.ElectrodeViewBox.WcsLength * scale;
            wz = new DimensionObject();
            wz.DimensionType = DimensionTypeEnum.Horizontal;
            if (maxLength < 10)
            {
                // Unlike the other branches, this uses the full scaled length instead of half of
                // it.
                dx = viewD.ViewCenterPoint[0] + sheet.ElectrodeViewBox.WcsLength * scale + 6;
            }
            else
            {
                dx = viewD.ViewCenterPoint[0];
            }
            wz.Object1 = sheet.ElectrodeBaseLeftPoint;
            wz.Object2 = sheet.ElectrodeBaseRightPoint;
            // Above the view at 12.5, outside the shape dimension, which sits at 6.
            dy = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsWidth / 2 * scale + 12.5;
            wz.DimensionLocation = new Point3d(dx, dy, 0);
            viewD.DimensionObjects.Add(wz);
            DimensionPoint cccenterP = sheet.ElectrodeCenterTopPoint;
            DimensionPoint fixtureP = sheet.ElectrodeCNCFixturePoint;
            // Fixture offset dimensions are added for each axis where the fixture point and top
            // center differ to 2 decimals. IsBeforeText is set when the fixture lies on the
            // negative side.
            if (cccenterP != null && sheet.SheetPoints.Contains(fixtureP))
            {
                if (Math.Round(cccenterP.WcsPoint[0], 2) != Math.Round(fixtureP.WcsPoint[0], 2))
                {
                    wz2 = new DimensionObject();
                    wz2.DimText = "Fixture";//打表治具
                    wz2.DimensionType = DimensionTypeEnum.Horizontal;
                    if (Math.Round(fixtureP.WcsPoint[0], 2) > Math.Round(cccenterP.WcsPoint[0], 2))
                    {
                        dx = viewD.ViewCenterPoint[0] + 10;
                    }
                    else
                    {
                        dx = viewD.ViewCenterPoint[0] - 10;
                        wz2.IsBeforeText = true;
                    }
                    wz2.Object1 = cccenterP;
                    wz2.Object2 = fixtureP;
                    dy = viewD.ViewCenterPoint[1] - sheet.ElectrodeViewBox.WcsWidth / 2 * scale - 5;
                    wz2.DimensionLocation = new Point3d(dx, dy, 0);
                    viewD.DimensionObjects.Add(wz2);
                }
                if (Math.Round(cccenterP.WcsPoint[1], 2) != Math.Round(fixtureP.WcsPoint[1], 2))
                {
                    wz2 = new DimensionObject();
                    wz2.DimText = "Fixture";//打表治具
                    wz2.DimensionType = DimensionTypeEnum.Vertical;
                    if (Math.Round(fixtureP.WcsPoint[1], 2) > Math.Round(cccenterP.WcsPoint[1], 2))
                    {
                        dy = viewD.ViewCenterPoint[1] + 10;
                    }
                    else
                    {
                        dy = viewD.ViewCenterPoint[1] - 10;
                        wz2.IsBeforeText = true;
                    }
                    wz2.Object1 = cccenterP;
                    wz2.Object2 = fixtureP;
                    dx = viewD.ViewCenterPoint[0] + sheet.ElectrodeViewBox.WcsLength / 2 * scale + 5;
                    wz2.DimensionLocation = new Point3d(dx, dy, 0);
                    viewD.DimensionObjects.Add(wz2);
                }
            }
        }
        /// <summary>
        /// 初始化电极在前视图标注
        /// </summary>
        private void InitElectrodeFrontViewDimension(ViewData viewD)
        {
            SheetData sheet = viewD.ParentSheetData;
            DimensionObject wz;
            double dx = 0, dy = 0;
            double scale = viewD.Scale;
            // The height from the top of the base to the top of the electrode. Example: 30-10=20
            // at scale 0.5 gives 10, which is not below 10, so the dimension goes at the view
            // center plus (35-20)/2*0.5=3.75 for a view box 35 high.
            double maxLength = sheet.ElectrodeCenterTopPoint.WcsPoint[2] - sheet.ElectrodeGeometryStartPoint.WcsPoint[2];
            double maxWidth1 = maxLength * scale;
            // A zero height gives no dimension, since both points would coincide.
            if (Math.Round(maxLength, 1) != 0)
            {
                wz = new DimensionObject();
                wz.DimensionType = DimensionTypeEnum.Vertical;
                wz.Object1 = sheet.ElectrodeGeometryStartPoint;
                wz.Object2 = sheet.ElectrodeCenterTopPoint;
                dx = viewD.ViewCenterPoint[0] - sheet.ElectrodeViewBox.WcsLength / 2 * scale - 6;
                if (maxWidth1 < 10)
                {
                    dy = viewD.ViewCenterPoint[1] + maxWidth1 + 6;
                }
                else
                {
                    dy = viewD.ViewCenterPoint[1] + (sheet.ElectrodeViewBox.WcsHeight - maxLength) / 2 * scale;
                }
                wz.DimensionLocation = new Point3d(dx, dy, 0);
                viewD.DimensionObjects.Add(wz);
            }
            wz = new DimensionObject();
            wz.DimensionType = DimensionTypeEnum.Vertical;
            wz.Object1 = sheet.ElectrodeCenterTopPoint;
            wz.Object2 = sheet.ElectrodeCenterBottomPoint;
            dx = viewD.ViewCenterPoint[0] - sheet.ElectrodeViewBox.WcsLength / 2 * scale - 12.5;
            // Uses half the scaled height and a threshold of 12, not the 10 used for the top
            // dimension above.
            maxWidth1 = sheet.ElectrodeViewBox.WcsHeight / 2 * scale;
            if (maxWidth1 < 12)
            {
                dy = viewD.ViewCenterPoint[1] + maxWidth1 + 6;
            }
            else
            {
                dy = viewD.ViewCenterPoint[1];
            }
            wz.DimensionLocation = new Point3d(dx, dy, 0);
            viewD.DimensionObjects.Add(wz);
        }
        /// <summary>
        /// 获取零件与电极的盒子
        /// </summary>
        private void InitPartViewBox(SheetData sheet)
        {
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            List<DetailedBox> cbs = new List<DetailedBox>();
            // PartBoxs were measured by CalcWorkpieceBox in the PartPoint/PartM3x3 frame. The
            // electrode boxes are measured here in the sheet's part frame.
            foreach (var item in Workpiece.PartBoxs)
            {
                cbs.Add(item);
            }
            foreach (var tag in sheet.ElectrodeBodyTags)
            {
                cbs.Add(new DetailedBox(tag));
            }
            sheet.PartsViewBox = CalcTools.MergerDetailedBox(cbs.ToArray());

            // The part and electrode bodies are measured again in the isometric frame, so the
            // isometric view is sized by the extent it actually shows.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.AllViewMatrixs[ViewTypeEnum.PartIsometricView]);
            cbs = new List<DetailedBox>();
            foreach (var tag in Workpiece.PartsBodyTags)
            {
                cbs.Add(new DetailedBox(tag));
            }
            foreach (var tag in sheet.ElectrodeBodyTags)
            {
                cbs.Add(new DetailedBox(tag));
            }
            sheet.PartIsometricViewBox = CalcTools.MergerDetailedBox(cbs.ToArray());
            // Restores the part matrix, which the next steps for this sheet assume.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
        }
        /// <summary>
        /// 初始化每张图片的名称
        /// </summary>
        private void InitSheetName(SheetData sheet)
        {
            // The name is the electrode ID plus the short part names joined with "_", cut to 128
            // characters. Existing drawing sheets with the same name are deleted so the new sheet
            // can take it.
            string dwgName = sheet.Attribute.Electorde_ID + "_" + string.Join("_", sheet.ParentDrawingData.Workpiece.ShortPartNames.ToArray());
            if (dwgName.Length > 128)
            {
                dwgName = dwgName.Substring(0, 128);
            }
            sheet.SheetName = dwgName;
            var drawings = new List<DrawingSheet>();
            // The matching sheets are gathered from a copied array first and deleted afterward, so
            // deleting never changes the collection being walked.
            foreach (DrawingSheet drawing in DisplayPart.DrawingSheets.ToArray())
            {
                if (drawing.Name == sheet.SheetName)
                {
                    drawings.Add(drawing);
                }
            }
            foreach (var drawing in drawings)
            {
                ufs.Obj.DeleteObject(drawing.Tag);
            }
        }
        /// <summary>
        /// 计算零件相关尺寸点
        /// </summary>
        private void InitCalcPartPoint(SheetData sheet)
        {
            DetailedBox box = sheet.ParentDrawingData.Workpiece.SymmetryPartBox;
            // The part center is the sheet origin itself. The Z points sit at X=Y=0 in WCS terms
            // at the top and bottom of the symmetry box.
            sheet.PartCenterDimPoint = new DimensionPoint(sheet.SheetCoordinates.OriginPoint);
            sheet.PartCenterMaxZPoint = new DimensionPoint(new[] { 0.0, 0.0, box.WcsMaxZ });
            sheet.PartCenterMinZPoint = new DimensionPoint(new[] { 0.0, 0.0, box.WcsMinZ });
            sheet.PartLeftTopPoint = new DimensionPoint(new[] { box.WcsMinX, box.WcsMaxY, box.WcsMaxZ });
            sheet.PartLeftBottomPoint = new DimensionPoint(new[] { box.WcsMinX, box.WcsMinY, box.WcsMaxZ });
            sheet.PartRightTopPoint = new DimensionPoint(new[] { box.WcsMaxX, box.WcsMaxY, box.WcsMaxZ });
            if (ZDatumPoint != null)
            {
                // ZDatumPoint needs at least three entries. It is used as given, without any
                // conversion from the WCS.
                Point3d temp = new Point3d(ZDatumPoint[0], ZDatumPoint[1], ZDatumPoint[2]);
                sheet.PartZDatumPoint = new DimensionPoint(temp);
                sheet.SheetPoints.Add(sheet.PartZDatumPoint);
            }
            sheet.SheetPoints.Add(sheet.PartCenterDimPoint);
            sheet.SheetPoints.Add(sheet.PartCenterMaxZPoint);
            sheet.SheetPoints.Add(sheet.PartCenterMinZPoint);
            sheet.SheetPoints.Add(sheet.PartLeftTopPoint);
            sheet.SheetPoints.Add(sheet.PartLeftBottomPoint);
            sheet.SheetPoints.Add(sheet.PartRightTopPoint);
        }
        /// <summary>
        /// 计算电极相关尺寸点
        /// </summary>
        private void InitCalcElectrodePoint(SheetData sheet)
        {
            // Every electrode point is taken in the electrode frame. The part frame is restored at
            // the end.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.ElectrodeM3x3);
            DetailedBox viewBox = sheet.ElectrodeViewBox;
            DetailedBox baseBox = sheet.ElectrodeBaseBox;
            DetailedBox baseMaxBox = sheet.ElectrodeBaseMaxBox;
            DetailedBox shapeBox = sheet.ElectrodeShapeBox;
            //前基准面点
            sheet.ElectrodeGeometryStartPoint = new DimensionPoint(new[] { viewBox.WcsMinX + viewBox.WcsLength / 2, viewBox.WcsMinY + viewBox.WcsWidth / 2, baseMaxBox.WcsMaxZ });
            sheet.ElectrodeCenterTopPoint = new DimensionPoint(new[] { viewBox.WcsMinX + viewBox.WcsLength / 2, viewBox.WcsMinY + viewBox.WcsWidth / 2, viewBox.WcsMaxZ });
            sheet.ElectrodeCenterBottomPoint = new DimensionPoint(new[] { viewBox.WcsMinX + viewBox.WcsLength / 2, viewBox.WcsMinY + viewBox.WcsWidth / 2, baseMaxBox.WcsMinZ });
            sheet.ElectrodeBaseBackPoint = new DimensionPoint(new[] { baseMaxBox.WcsMinX + baseMaxBox.WcsLength / 2, baseMaxBox.WcsMaxY, baseBox.WcsMinZ });
            sheet.ElectrodeBaseFrontPoint = new DimensionPoint(new[] { baseMaxBox.WcsMinX + baseMaxBox.WcsLength / 2, baseMaxBox.WcsMinY, baseBox.WcsMinZ });
            sheet.ElectrodeBaseLeftPoint = new DimensionPoint(new[] { baseMaxBox.WcsMinX, baseMaxBox.WcsMinY + baseMaxBox.WcsWidth / 2, baseBox.WcsMinZ });
            sheet.ElectrodeBaseRightPoint = new DimensionPoint(new[] { baseMaxBox.WcsMaxX, baseMaxBox.WcsMinY + baseMaxBox.WcsWidth / 2, baseBox.WcsMinZ });
            sheet.ElectrodeShapeBackPoint = new DimensionPoint(new[] { shapeBox.WcsMinX + shapeBox.WcsLength / 2, shapeBox.WcsMaxY, shapeBox.WcsMinZ });
            sheet.ElectrodeShapeFrontPoint = new DimensionPoint(new[] { shapeBox.WcsMinX + shapeBox.WcsLength / 2, shapeBox.WcsMinY, shapeBox.WcsMinZ });
            sheet.ElectrodeShapeLeftPoint = new DimensionPoint(new[] { shapeBox.WcsMinX, shapeBox.WcsMinY + shapeBox.WcsWidth / 2, shapeBox.WcsMinZ });
            sheet.ElectrodeShapeRightPoint = new DimensionPoint(new[] { shapeBox.WcsMaxX, shapeBox.WcsMinY + shapeBox.WcsWidth / 2, shapeBox.WcsMinZ });
            sheet.SheetPoints.Add(sheet.ElectrodeGeometryStartPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeCenterTopPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeCenterBottomPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeBaseBackPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeBaseFrontPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeBaseLeftPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeBaseRightPoint);
            // Example: a shape MinY of -10.004 against a view MinY of -10.001 both round to
            // -10.00. When MaxY matches too, no shape points are added and the top view skips its
            // shape dimension.
            if (Math.Round(shapeBox.WcsMinY, 2) != Math.Round(viewBox.WcsMinY, 2) || Math.Round(shapeBox.WcsMaxY, 2) != Math.Round(viewBox.WcsMaxY, 2))
            {
                sheet.SheetPoints.Add(sheet.ElectrodeShapeBackPoint);
                sheet.SheetPoints.Add(sheet.ElectrodeShapeFrontPoint);
            }
            if (Math.Round(shapeBox.WcsMinX, 2) != Math.Round(viewBox.WcsMinX, 2) || Math.Round(shapeBox.WcsMaxX, 2) != Math.Round(viewBox.WcsMaxX, 2))
            {
                sheet.SheetPoints.Add(sheet.ElectrodeShapeLeftPoint);
                sheet.SheetPoints.Add(sheet.ElectrodeShapeRightPoint);
            }
            double[] topCenter = sheet.ElectrodeCenterTopPoint.WcsPoint;
            // The CNC point is turned into the electrode frame before it is compared with the top
            // center.
            double[] dd9 = CalcTools.GetWCSPoint(sheet.ElectrodeCNCPoint);
            // The fixture point is dropped to the bottom of the view box, so the top-view
            // comparison uses only X and Y.
            dd9[2] = viewBox.WcsMinZ;
            sheet.ElectrodeCNCFixturePoint = new DimensionPoint(dd9);
            // The fixture point is added only when it is off-center in X or Y to 2 decimals, which
            // is the same test the top-view dimension uses.
            if (Math.Round(dd9[0], 2) != Math.Round(topCenter[0], 2) || Math.Round(dd9[1], 2) != Math.Round(topCenter[1], 2))
            {
                sheet.SheetPoints.Add(sheet.ElectrodeCNCFixturePoint);
            }
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
        }
        /// <summary>
        /// 主要点位创建
        /// </summary>
        private void CreatePoint(SheetData sheet)
        {
            foreach (DimensionPoint dp in sheet.SheetPoints)
            {
                if (dp.PointTag != Tag.Null)
                {
                    continue;
                }
                // Created in the work part at the absolute position, so the point keeps its place
                // whatever the current WCS is.
                Point point = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(dp.AbsPoint[0], dp.AbsPoint[1], dp.AbsPoint[2]));
                // Put on the config's temp layer.
                ufs.Obj.SetLayer(point.Tag, DrawingConfig.TempLayer);
                // Storing the tag makes a second pass skip this point, and lets views and notes
                // refer to it.
                dp.PointTag = point.Tag;
            }
        }
        /// <summary>
        /// 初始化零件
        /// </summary>
        public bool GetSheetParts()
        {
            // On failure, the workpiece names are not built and a message is shown.
            bool result = GetPartsObjects();
            if (!result)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ToolsRes.Please_select_a_component);
                return result;
            }
            GetWorkpieceName();
            return result;
        }
        /// <summary>
        /// Part names are taken from the components, or else from the display names of the selected
        /// objects, with empty names and duplicates dropped. For each name, the mold number is
        /// removed, along with every "-" or "_" when the result starts with one. The regex then
        /// picks out a short code, and the codes are stored sorted and without duplicates.
        /// </summary>
        protected void GetWorkpieceName()
        {
            List<string> allName = new List<string>();
            allName.AddRange(Workpiece.ComponentNames);
            // Selected objects are used only when no component names exist. Components take their
            // display name and bodies their own name.
            if (allName.Count < 1)
            {
                foreach (var item in Workpiece.PartNXobjects)
                {
                    var name = item.Name;
                    if (item is NXOpen.Assemblies.Component)
                    {
                        var com = item as NXOpen.Assemblies.Component;
                        name = com.DisplayName;
                    }
                    else if (item is Body)
                    {
                        var body = item as Body;
                        name = body.Name;
                    }
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    if (!allName.Contains(name))
                    {
                        allName.Add(name);
                    }
                }
            }
            // At each position the alternatives are tried from left to right, so a code framed by
            // separators on both sides wins over the open-ended forms.
            string end = "-(?<pro>[A-Za-z0-9]+-[A-Za-z0-9]+)-|-(?<pro>[A-Za-z0-9]+)-|-(?<pro>[A-Za-z0-9]+)|_(?<pro>[A-Za-z0-9]+_[A-Za-z0-9]+)_|_(?<pro>[A-Za-z0-9]+)_|_(?<pro>[A-Za-z0-9]+)";
            List<string> temp = new List<string>();
            List<string> temp2 = new List<string>();
            List<string> temp3 = new List<string>();
            string moldNum = ParentData.Informaion.Mold_Number;
            foreach (var str in allName)
            {
                // Mold_Number must be a non-empty string here, because String.Replace throws on a
                // null or empty value to replace.
                string str1 = str.Replace(moldNum, "");
                if (str1.StartsWith("-"))
                {
                    // Removes every dash, not just the leading one. Example: mold "M100" and name
                    // "M100-A-01" give "-A-01" and then "A01".
                    str1 = str1.Replace("-", "");
                }
                if (str1.StartsWith("_"))
                {
                    str1 = str1.Replace("_", "");
                }
                // A name equal to the mold number itself would become empty, so the full name is
                // kept instead.
                if (string.IsNullOrEmpty(str1))
                {
                    str1 = str;
                }
                str1 = PubTools.GetRegexByPro(str1, end);
                // Duplicates are dropped after shortening, so two parts that share a code give one
                // name.
                if (!temp.Contains(str1))
                {
                    temp.Add(str1);
                }
            }
            temp.Sort();
            // ComponentNames is replaced by the gathered list, so selected-object names stand in
            // for component names from here on.
            Workpiece.ComponentNames = allName;
            // Sorted with the default string comparer, so the order of names in sheet titles does
            // not depend on the order of selection.
            Workpiece.ShortPartNames = temp;
        }
        protected void CalcWorkpieceBox()
        {
            // Inserts the mould ID at the front of ShortPartNames, which places it at the front of
            // sheet names. Every call inserts it again, and Sheets must not be empty.
            Workpiece.ShortPartNames.Insert(0, Sheets[0].Attribute.Mould_ID);
            // The part bodies are measured in the starting WCS kept in PartPoint/PartM3x3, not in
            // any sheet's frame.
            DisplayPart.WCS.SetOriginAndMatrix(PartPoint, PartM3x3);
            foreach (var item in DisplayPart.Bodies.ToArray())
            {
                // Bodies that are not electrodes or selected parts get erased from the views when
                // they are blanked on a layer whose status is not 4, or when they sit on a part
                // layer.
                if (PropertyTool.IsElectrode(item) || Workpiece.PartNXobjects.Contains(item))
                {
                    continue;
                }
                // The layer's status is read to decide, together with blanking, whether the body
                // is erased. Status 4 is the value HideElectrodeLayer sets.
                ufs.Layer.AskStatus(item.Layer, out int status);
                if ((status != 4 && item.IsBlanked) || Workpiece.PartLayers.Contains(item.Layer))
                {
                    EraseObjects.Add(item);
                }
            }
            List<DetailedBox> cbs = new List<DetailedBox>();
            foreach (var item in Workpiece.PartsBodyTags)
            {
                cbs.Add(new DetailedBox(item));
            }
            // A symmetry box set earlier is kept; otherwise it is the merge of the part bodies
            // measured in the part WCS.
            if (Workpiece.SymmetryPartBox == null)
            {
                Workpiece.SymmetryPartBox = CalcTools.MergerDetailedBox(cbs.ToArray());
            }
            // InitPartViewBox reuses these boxes as they are, without measuring them again.
            Workpiece.PartBoxs = cbs;
        }
        /// <summary>
        /// Copies the page, area and view rectangles from the config, along with the measured box
        /// sizes as floats, into the layout objects that give each view its scale and rectangle.
        /// The boxes must be measured before this runs.
        /// </summary>
        private void InitElectrodeDrawData(SheetData sheet)
        {
            // The layout objects hold a snapshot of the config and box sizes. Changing the boxes
            // after this call does not change their layout.
            ElectrodeDrawData ed = new ElectrodeDrawData();
            ed.PageSize = DrawingConfig.PageSize;
            ed.ProjectionAngle = DrawingConfig.ProjectionAngle;
            ed.CoordinaterDimensionSize = DrawingConfig.CoordinaterDimensionSize;
            ed.ElectrodeTopAndFontViewInterval = DrawingConfig.ElectrodeTopAndFontViewInterval;
            ed.ReferenceAngleTagsWidth = DrawingConfig.ReferenceAngleTagsWidth;

            var partArea = DrawingConfig.PartViewArea;
            ed.PartArea = new RectangleF(partArea.X, partArea.Y, partArea.Width, partArea.Height);
            // Sizes are cast to float for the layout types, so very large or very precise values
            // lose precision here.
            ed.ElectrodeAndPartSize = new Size3D((float)sheet.PartsViewBox.WcsLength, (float)sheet.PartsViewBox.WcsWidth, (float)sheet.PartsViewBox.WcsHeight);
            ed.ElectrodeAndPartIsometricSize = new Size3D((float)sheet.PartIsometricViewBox.WcsLength,
                (float)sheet.PartIsometricViewBox.WcsWidth, (float)sheet.PartIsometricViewBox.WcsHeight);

            var electrodeArea = DrawingConfig.ElectrodeViewArea;
            ed.ElectrodeArea = new RectangleF(electrodeArea.X, electrodeArea.Y, electrodeArea.Width, electrodeArea.Height);
            ed.ElectrodeSize = new Size3D((float)sheet.ElectrodeViewBox.WcsLength, (float)sheet.ElectrodeViewBox.WcsWidth, (float)sheet.ElectrodeViewBox.WcsHeight);
            ed.ElectrodeIsometricSize = new Size3D(
                (float)sheet.ElectrodeIsometricViewBox.WcsLength, (float)sheet.ElectrodeIsometricViewBox.WcsWidth, (float)sheet.ElectrodeIsometricViewBox.WcsHeight);
            ed.ElectrodeDatumZoomSize = new Size3D(
                (float)sheet.ElectrodeDatumZoomBox.WcsLength, (float)sheet.ElectrodeDatumZoomBox.WcsWidth, (float)sheet.ElectrodeDatumZoomBox.WcsHeight);

            var isoDre = DrawingConfig.PartIsometricView;
            ed.PartIsometricView = new RectangleF(isoDre.X, isoDre.Y, isoDre.Width, isoDre.Height);
            var electrodeIso = DrawingConfig.ElectrodeIsometricView;
            ed.ElectrodeIsometricView = new RectangleF(electrodeIso.X, electrodeIso.Y, electrodeIso.Width, electrodeIso.Height);
            var elepartView = DrawingConfig.ElectrodeDatumPartialView;
            ed.DatumZoomView = new RectangleF(elepartView.X, elepartView.Y, elepartView.Width, elepartView.Height);

            var sideView = DrawingConfig.PartSideView;
            ed.PartSideView = new RectangleF(sideView.X, sideView.Y, sideView.Width, sideView.Height);
            sheet.electrodeArea = new ElectrodeAreaLayout(ed);
            // InitView reads both layouts. Each sheet gets new instances of them.
            sheet.partAreaLayout = new ElectordePartAreaLayout(ed, DrawingConfig);
        }
        /// <summary>
        /// Draws the layout rectangles from the default config once per sheet, so the default
        /// rectangles are drawn again for every sheet.
        /// </summary>
        public void ElectrodeDrawingTest()
        {
            foreach (var item in Sheets)
            {
                // The partAreaLayout of each sheet must already exist, so this works only after
                // CalculateView.
                item.partAreaLayout.DrawTest();
                DwgUtils.DrawRectangle(ConfigData.Config.DefaultElectrodeDrawingConfig.ElectrodeDatumPartialView);
                DwgUtils.DrawRectangle(ConfigData.Config.DefaultElectrodeDrawingConfig.PartIsometricView);
                DwgUtils.DrawRectangle(ConfigData.Config.DefaultElectrodeDrawingConfig.ElectrodeIsometricView);
                DwgUtils.DrawRectangle(ConfigData.Config.DefaultElectrodeDrawingConfig.PartSideView);
            }
        }
        /// <summary>
        /// Called by Initrial to build Sheets.
        /// </summary>
        public abstract List<SheetData> GetElectrodeSheets();
        /// <summary>
        /// Fills the sheet's electrode coordinates and body tags, and is called per sheet just
        /// before InitElectrodeBody.
        /// </summary>
        protected abstract void InitElectrodes(SheetData sheet);
        /// <summary>
        /// Called by GetSheetParts. Returning false shows the component prompt and skips building
        /// the workpiece names.
        /// </summary>
        public abstract bool GetPartsObjects();
        public abstract bool ManualSelectPartsObjects();
        public abstract bool ManualSelectElectrodesObjects();
    }
}
