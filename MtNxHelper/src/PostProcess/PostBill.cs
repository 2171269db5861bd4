/*
 * Builds the data for one program sheet of an NX part. CalcData reads the visible bodies, measures
 * them in a WCS aligned to the MCS, collects electrode datum faces and creates dimension points.
 * It then walks the selected CAM operations to fill row data (tool, speed, feed, stepover, stock,
 * time), merges rows per program group, collects warnings in WringInfos and finally deletes
 * earlier sheets of the same bill. CalcView then lays out top, front and isometric views inside
 * the template areas and attaches ordinate dimensions and leader notes. MCS, GroupPostNXObjects,
 * BillName and optionally ZDatumPoint and FindingFace must be set before CalcData, and CalcData
 * must run before CalcView, because the views rely on Template, BodyTags and the points it
 * creates.
 */
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Point = NXOpen.Point;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// 程式单
    /// </summary>
    public class PostBill
    {
        /// <summary>
        /// Both session handles are taken when the object is constructed, so CamSetup belongs to
        /// whatever part was the work part at that moment, while several methods below read
        /// Parts.Work again at call time.
        /// </summary>
        private NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        private NXOpen.CAM.CAMSetup CamSetup = Session.GetSession().Parts.Work.CAMSetup;

        /// <summary>
        /// Sheet-space rectangles for the top and front views, set only by CalcViewRectangle during
        /// CalcView; CalcView reads their centres right after computing them, and they stay empty
        /// before that.
        /// </summary>
        private RectangleF TopView;
        private RectangleF FrontView;

        /// <summary>
        /// Assigned in CalcData and read by the stock classification and all view layout code, so
        /// those methods need CalcData to have run first.
        /// </summary>
        private MtEntity.Config.ProgramBillTemplateConfig Template;
        /// <summary>
        /// Set to the session's display part in ReadBodyData; GetVisibleBody, DeleteOldSheet and
        /// GetViewDetailed all work on it.
        /// </summary>
        public Part DisplayPart { get; set; }

        /// <summary>
        /// Chosen by CalcTopViewScale: true when the part's length is at least its width plus
        /// height, which selects the horizontal layout branch in CalcViewRectangle.
        /// </summary>
        public bool isHorizontal { get; set; }

        public string MCSName { get; set; }

        /// <summary>
        /// Sheets whose name equals this value, or that carry a property with this name, are
        /// deleted by DeleteOldSheet at the end of a successful CalcData.
        /// </summary>
        public string BillName { get; set; }

        /// <summary>
        /// MCS坐标系
        /// </summary>
        public CoordinateSystem MCS { get; set; }

        /// <summary>
        /// 上下表面的增量
        /// </summary>
        public double Z_Offset { get; set; }

        /// <summary>
        /// Program groups to report; ReadOperationInfo visits every group but only the selected
        /// rows inside them, while GougeCheck skips unselected groups entirely.
        /// </summary>
        public List<GroupPostNXObject> GroupPostNXObjects { get; set; }

        /// <summary>
        /// Filled by CalcView in the order top view, front view, isometric view, each with its
        /// matrix, scale, centre and annotations.
        /// </summary>
        public List<ViewData> Views { get; set; }

        /// <summary>
        /// Warning list shared by ReadOperationInfo and GougeCheck; it is never cleared here, so
        /// entries from an earlier call still make ReadOperationInfo return false.
        /// </summary>
        public List<string> WringInfos { set; get; } = new List<string>();

        /// <summary>
        /// Set by ReadOperationInfo: the largest group cut time for electrodes, the sum of all
        /// group cut times otherwise.
        /// </summary>
        public double TotalCutTime { get; set; }

        public MtImsLibrary.ProgramBillAttribute ProgramAttribute { get; set; }

        /// <summary>
        /// Fixed at construction; it decides the tool length source, whether datum faces are read,
        /// whether the extra datum point is added and how TotalCutTime is combined.
        /// </summary>
        public bool IsElectorde { get; set; }

        /// <summary>
        /// Copied from the template's ElectrodeToolLengthUseDepth only for electrodes; for other
        /// parts it keeps its current value.
        /// </summary>
        public bool ToolLengthUseDepth { get; set; }

        /// <summary>
        /// 部件视图包容
        /// </summary>
        public DetailedBox PartsViewBox { get; set; }

        /// <summary>
        /// Box used to place the centre-point labels; when still null in ReadBodyData it becomes
        /// PartsViewBox, so a caller can supply a different box beforehand.
        /// </summary>
        public DetailedBox FindingFace { get; set; }

        /// <summary>
        /// 组成基准边框的所有面的包容
        /// </summary>
        public DetailedBox DatumBaseBox { get; set; }

        /// <summary>
        /// Z向基准面，只有一个面
        /// </summary>
        public DetailedBox DatumPlaneBox { get; set; }

        /// <summary>
        /// Point created in the work part near the datum plane face; it anchors the isometric DATUM
        /// note and is set whenever DatumPlaneBox is set.
        /// </summary>
        public Point DatumPlanePoint { get; set; }

        /// <summary>
        /// Visible body tags gathered once in ReadBodyData; every box computation, including the
        /// per-view boxes, merges the boxes of exactly these bodies.
        /// </summary>
        private List<Tag> BodyTags { get; set; }

        /// <summary>
        /// Planar faces of the first body tagged as the datum plane; if any of them faces +Z, the
        /// datum base box is built from these and the reference faces.
        /// </summary>
        public List<Tag> DatumPlaneTags { get; set; } = new List<Tag>();

        /// <summary>
        /// Faces tagged Z_NEGATIVE, used for the datum base box only when no datum plane face
        /// points along +Z.
        /// </summary>
        public List<Tag> DatumPlaneZTags { get; set; } = new List<Tag>();

        public List<Tag> DatumFaceTags { get; set; } = new List<Tag>();

        /// <summary>
        /// Faces tagged with any of the four X/Y side directions; a face can be in this list and
        /// also in DatumPlaneTags or DatumFaceTags.
        /// </summary>
        public List<Tag> DatumFaceXYTags { get; set; } = new List<Tag>();

        /// <summary>
        /// Becomes true once any datum plane face normal has a Z component that rounds to 1 at five
        /// decimals.
        /// </summary>
        public bool IsVectorZ { get; set; } = false;

        /// <summary>
        /// Fed with PartsViewBox in ReadBodyData; its X, Y and Z setting types are then written as
        /// integer attributes on each program group.
        /// </summary>
        public ElectrodeDrawing.WorkpieceSettingRemarkData WorkpieceRemarkData { get; set; }

        /// <summary>
        /// Optional absolute coordinates; when set before CalcData they become PartZDatumPoint,
        /// gain a sheet point and produce the DATUM leader note in the top view.
        /// </summary>
        public double[] ZDatumPoint { get; set; }

        /// <summary>
        /// Ordinate origin for both orthographic views, built from MCS.Origin in CalcCreatePoint.
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartCenterDimPoint { get; set; }

        /// <summary>
        /// Top视图，点处理
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartCenterMaxZPoint { get; set; }

        /// <summary>
        /// Built from the WCS point (0, 0, PartsViewBox.WcsMinZ); the front view labels it only
        /// when its Z differs from the centre point's Z at two decimals.
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartCenterMinZPoint { get; set; }

        /// <summary>
        /// Corner points take X and Y from DatumBaseBox, or from PartsViewBox when no datum box
        /// exists, and Z from the part top, so the top view can dimension the datum frame edges.
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartLeftTopPoint { get; set; }

        public ElectrodeDrawing.DimensionPoint PartLeftBottomPoint { get; set; }

        public ElectrodeDrawing.DimensionPoint PartRightTopPoint { get; set; }

        /// <summary>
        /// 此点为基准点的点，目前只有电极才有
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartDatumPlanePoint { get; set; }

        /// <summary>
        /// Z_Datum点
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartZDatumPoint { get; set; }

        /// <summary>
        /// All dimension points of the bill; CalcCreatePoint creates an NX point for each entry
        /// that has no tag yet and places it on layer 256.
        /// </summary>
        public List<ElectrodeDrawing.DimensionPoint> SheetPoints { get; set; } = new List<ElectrodeDrawing.DimensionPoint>();

        public List<DrawingSheet> Sheets { get; set; }

        public List<MtImsLibrary.Server.ProgramBill> ProgramBills { get; set; }

        public List<string> LocalAnnexFiles { get; set; }

        public bool Selected { get; set; }

        public bool ProgramUpdate { get; set; } = false;

        /// <summary>
        /// Only prepares empty collections and stores its arguments; nothing is read from NX until
        /// CalcData.
        /// </summary>
        public PostBill(MtImsLibrary.ProgramBillAttribute programAttribute, bool isElectorde)
        {
            GroupPostNXObjects = new List<GroupPostNXObject>();
            ProgramBills = new List<MtImsLibrary.Server.ProgramBill>();
            LocalAnnexFiles = new List<string>();
            Views = new List<ViewData>();
            Sheets = new List<DrawingSheet>();
            ProgramAttribute = programAttribute;
            IsElectorde = isElectorde;
            WorkpieceRemarkData = new ElectrodeDrawing.WorkpieceSettingRemarkData();
        }

        /// <summary>
        /// 读取must模型数据
        /// </summary>
        /// <returns></returns>
        public bool CalcData(MtEntity.Config.ProgramBillTemplateConfig template)
        {
            // Template has to be stored before ReadOperationInfo, whose stock classification reads
            // the template's machining type table.
            Template = template;
            if (IsElectorde)
            {
                ToolLengthUseDepth = Template.ElectrodeToolLengthUseDepth;
            }
            // ReadBodyData has to run first because ReadOperationInfo writes WorkpieceRemarkData's
            // setting types, which ReadBodyData fills from the part box.
            ReadBodyData();//读取工件数据
            // On any warning CalcData returns false before DeleteOldSheet, so existing sheets of
            // this bill stay in place.
            if (!ReadOperationInfo())//读取操作信息
            {
                return false;
            }
            DeleteOldSheet();//删除已存在的图纸
            return true;
        }

        /// <summary>
        /// Turns the visible bodies into the part box, electrode datum boxes, workpiece remark data
        /// and dimension points; the order matters because CalcCreatePoint reads PartsViewBox,
        /// DatumBaseBox and ZDatumPoint.
        /// </summary>
        private void ReadBodyData()
        {
            DisplayPart = Session.GetSession().Parts.Display;
            // Every DetailedBox below is measured against the WCS, so the WCS must match the MCS
            // first; GetViewDetailed later moves it again for each view.
            DisplayPart.WCS.SetOriginAndMatrix(MCS.Origin, MCS.Orientation);
            BodyTags = GetVisibleBody();
            //我的包容
            List<DetailedBox> detailedBoxs = new List<DetailedBox>();
            foreach (Tag bodyTag in BodyTags)
            {
                detailedBoxs.Add(new DetailedBox(bodyTag, Tag.Null));
            }
            // The merged box of all bodies is the reference for Z_Offset, the workpiece remark,
            // most dimension points and the view scales.
            PartsViewBox = CalcTools.MergerDetailedBox(detailedBoxs.ToArray());
            if (FindingFace == null) FindingFace = PartsViewBox;
            //电极基准面
            if (IsElectorde)
                GetEleDatumPlans(BodyTags[0]);
            //计算长宽高
            double[] point = CalcTools.GetWCSPoint(MCS.Origin);
            Z_Offset = point[2] - PartsViewBox.WcsMaxZ;//计算MCS距离工件上表面的高度
            // The remark's X, Y and Z setting types derived from the part box are later stored on
            // each program group by ReadOperationInfo.
            WorkpieceRemarkData.GetWorkpieceRemark(PartsViewBox);
            CalcCreatePoint();
        }

        /// <summary>
        /// 获取显示并可见的Body
        /// </summary>
        /// <returns>Body的Tag</returns>
        private List<Tag> GetVisibleBody()
        {
            // Bodies whose layer status is 4 or that are blanked are skipped; tags of steel
            // components under the root component are appended after the part's own bodies.
            List<Tag> bodyNameList = new List<Tag>();
            Part workPart = DisplayPart;
            UFSession ufsession = UFSession.GetUFSession();
            // Any exception ends collection silently and the tags gathered so far are returned;
            // PubTools.SetDisPlay on the part runs in every case.
            try
            {
                foreach (Body bodyT in workPart.Bodies.ToArray())
                {
                    int layer;
                    ufsession.Layer.AskStatus(bodyT.Layer, out layer);
                    if (layer == 4 || bodyT.IsBlanked)
                    {
                        continue;
                    }
                    bodyNameList.Add(bodyT.Tag);
                }
                if (workPart.ComponentAssembly.RootComponent != null)
                {
                    List<Tag> steelComponentTags = ElectrodeBase.CreateElectrodeBaseUtils.GetSteelComponentsDataTags(workPart.ComponentAssembly.RootComponent.GetChildren());
                    bodyNameList.AddRange(steelComponentTags);
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                PubTools.SetDisPlay(workPart);
            }
            return bodyNameList;
        }

        /// <summary>
        /// Only the first visible body is inspected, so BodyTags must hold at least one tag for
        /// electrodes. Planar faces are sorted into lists by their attributes, and a face with
        /// neither datum attribute can still land in the X/Y or Z list.
        /// </summary>
        private void GetEleDatumPlans(Tag tag)
        {
            Body body = NXObjectManager.Get(tag) as Body;
            Face[] faces = body.GetFaces();
            foreach (Face face in faces)
            {
                // Non-planar faces are ignored even when they carry datum attributes.
                if (face.SolidFaceType != Face.FaceType.Planar) continue;
                if (PropertyTool.CheckPropertyExist(face, MtEntity.DatumFaceEnum.DatumPlane.ToString()))
                {
                    DatumPlaneTags.Add(face.Tag);
                }
                else if (PropertyTool.CheckPropertyExist(face, MtEntity.DatumFaceEnum.ReferenceFace.ToString()))
                {
                    DatumFaceTags.Add(face.Tag);
                }

                if (PropertyTool.CheckPropertyExist(face, MtEntity.DatumFaceEnum.X_NEGATIVE.ToString()) ||
                    PropertyTool.CheckPropertyExist(face, MtEntity.DatumFaceEnum.Y_POSITIVE.ToString()) ||
                    PropertyTool.CheckPropertyExist(face, MtEntity.DatumFaceEnum.X_POSITIVE.ToString()) ||
                    PropertyTool.CheckPropertyExist(face, MtEntity.DatumFaceEnum.Y_NEGATIVE.ToString()))
                {
                    DatumFaceXYTags.Add(face.Tag);
                }



                if (PropertyTool.CheckPropertyExist(face, MtEntity.DatumFaceEnum.Z_NEGATIVE.ToString()))
                {
                    DatumPlaneZTags.Add(face.Tag);
                }
            }
            // The check runs over every datum plane face, so a single face pointing along +Z is
            // enough to switch the base box source.
            foreach (Tag tag1 in DatumPlaneTags)
            {
                FaceData faceData = new FaceData(tag1);
                if (Math.Round(faceData.Direction[2], 5) == 1)
                {
                    IsVectorZ = true;
                }
            }
            List<DetailedBox> detailedBoxs = new List<DetailedBox>();
            // Without a +Z datum plane, the base box merges the Z_NEGATIVE faces with the X/Y side
            // faces, and the first Z_NEGATIVE face becomes DatumPlaneBox.
            if (!IsVectorZ)
            {
                foreach (Tag tag1 in DatumPlaneZTags)
                {
                    DetailedBox detailedBox = new DetailedBox(tag1, Tag.Null);
                    // Only the first face's box is kept as DatumPlaneBox; later faces only widen
                    // DatumBaseBox.
                    if (DatumPlaneBox == null)
                        DatumPlaneBox = detailedBox;
                    detailedBoxs.Add(detailedBox);
                }
                foreach (Tag tag1 in DatumFaceXYTags)
                {
                    detailedBoxs.Add(new DetailedBox(tag1, Tag.Null));
                }
                DatumBaseBox = CalcTools.MergerDetailedBox(detailedBoxs.ToArray());
            }
            else
            {
                // With a +Z datum plane, the first datum plane face becomes DatumPlaneBox and the
                // reference faces join it in the base box.
                foreach (Tag tag1 in DatumPlaneTags)
                {
                    DetailedBox detailedBox = new DetailedBox(tag1, Tag.Null);
                    if (DatumPlaneBox == null)
                        DatumPlaneBox = detailedBox;
                    detailedBoxs.Add(detailedBox);
                }
                foreach (Tag tag1 in DatumFaceTags)
                {
                    detailedBoxs.Add(new DetailedBox(tag1, Tag.Null));
                }
                DatumBaseBox = CalcTools.MergerDetailedBox(detailedBoxs.ToArray());
            }

            // The point sits 2 in from the datum face's max X and 4 in from its min Y at its
            // lowest Z; for example, a face spanning X -20..20 and Y -10..10 gives WCS (18, -6,
            // WcsMinZ), converted to absolute before creation.
            if (DatumPlaneBox != null)
            {
                double[] pt = new double[] { DatumPlaneBox.WcsMaxX - 2, DatumPlaneBox.WcsMinY + 4, DatumPlaneBox.WcsMinZ };
                double[] absPt = CalcTools.GetAbsPoint(pt);
                DatumPlanePoint = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(absPt[0], absPt[1], absPt[2]));
            }
        }

        /// <summary>
        /// Builds the dimension points from PartsViewBox and DatumBaseBox, registers each one in
        /// SheetPoints, then creates NX points for those lacking a tag; CalcView's annotations
        /// refer to these points.
        /// </summary>
        private void CalcCreatePoint()
        {
            //计算中心点
            DetailedBox detailedBox = PartsViewBox;
            DetailedBox datumBaseBox = DatumBaseBox;
            if (datumBaseBox == null) datumBaseBox = detailedBox;//兼容没有设置基准面的

            PartCenterDimPoint = new ElectrodeDrawing.DimensionPoint(MCS.Origin);
            PartCenterMaxZPoint = new ElectrodeDrawing.DimensionPoint(new double[] { 0, 0, detailedBox.WcsMaxZ });
            PartCenterMinZPoint = new ElectrodeDrawing.DimensionPoint(new double[] { 0, 0, detailedBox.WcsMinZ });
            // Corners combine the datum box's X/Y limits with the part box's top Z; for example,
            // datum box X -40..40, Y -25..25 and part top 0 give left top (-40, 25, 0).
            PartLeftTopPoint = new ElectrodeDrawing.DimensionPoint(new double[] { datumBaseBox.WcsMinX, datumBaseBox.WcsMaxY, detailedBox.WcsMaxZ });
            PartLeftBottomPoint = new ElectrodeDrawing.DimensionPoint(new double[] { datumBaseBox.WcsMinX, datumBaseBox.WcsMinY, detailedBox.WcsMaxZ });
            PartRightTopPoint = new ElectrodeDrawing.DimensionPoint(new double[] { datumBaseBox.WcsMaxX, datumBaseBox.WcsMaxY, detailedBox.WcsMaxZ });
            if (IsElectorde)
            {
                // The electrode datum point lies on the WCS Z axis at the top of the datum base
                // box.
                PartDatumPlanePoint = new ElectrodeDrawing.DimensionPoint(new double[] { 0, 0, datumBaseBox.WcsMaxZ });
                SheetPoints.Add(PartDatumPlanePoint);
            }
            if (ZDatumPoint != null)
            {
                Point3d point3d = new Point3d(ZDatumPoint[0], ZDatumPoint[1], ZDatumPoint[2]);
                PartZDatumPoint = new ElectrodeDrawing.DimensionPoint(point3d);
                SheetPoints.Add(PartZDatumPoint);
            }
            // SheetPoints ends up ordered as electrode datum point, Z datum point, then centre,
            // top, bottom and the three corners; only the first two entries are optional.
            SheetPoints.Add(PartCenterDimPoint);
            SheetPoints.Add(PartCenterMaxZPoint);
            SheetPoints.Add(PartCenterMinZPoint);
            SheetPoints.Add(PartLeftTopPoint);
            SheetPoints.Add(PartLeftBottomPoint);
            SheetPoints.Add(PartRightTopPoint);

            foreach (ElectrodeDrawing.DimensionPoint dimensionPoint in SheetPoints)
            {
                // Points that already carry a tag are not created again.
                if (dimensionPoint.PointTag != Tag.Null) continue;
                Point point = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(dimensionPoint.AbsPoint[0], dimensionPoint.AbsPoint[1], dimensionPoint.AbsPoint[2]));
                ufs.Obj.SetLayer(point.Tag, 256);
                dimensionPoint.PointTag = point.Tag;
            }
        }

        /// <summary>
        /// Builds a text describing how the workpiece is zeroed. For electrodes it returns the X
        /// and Y offsets of the box centre and the top Z with two decimals; for example, X -40..60
        /// gives (60 - 40) / 2 = 10.00. For other parts it compares the box sides with the WCS
        /// origin in a fixed order of cases and appends the negated bottom Z with three decimals.
        /// </summary>
        private string GetPointsType()
        {
            DetailedBox detailedBox = PartsViewBox;
            string datumPoint = string.Empty;
            if (IsElectorde)
            {
                double x = (detailedBox.WcsMaxX - Math.Abs(detailedBox.WcsMinX)) / 2;
                double y = (detailedBox.WcsMaxY - Math.Abs(detailedBox.WcsMinY)) / 2;
                double z = detailedBox.WcsMaxZ;
                return x.ToString("n2") + "," + y.ToString("n2") + "," + z.ToString("n2");
            }
            else
            {///XY--内表面的距离以内表面计算,综合为多个单边时只保存当前数据
                datumPoint = (-detailedBox.WcsMinZ).ToString("0.000");
                //X方向边数
                bool plane_1 = Math.Round(Math.Abs(detailedBox.WcsMinX) - Math.Abs(detailedBox.WcsMaxX), 2) == 0;//四面分中X
                bool plane_2 = Math.Round(Math.Abs(detailedBox.WcsMinY) - Math.Abs(detailedBox.WcsMaxY), 2) == 0;//四面分中Y
                bool plane_3 = Math.Round(detailedBox.WcsMinX, 2) == 0 || Math.Round(detailedBox.WcsMaxX, 2) == 0;//X单边
                bool plane_4 = Math.Round(detailedBox.WcsMinY, 2) == 0 || Math.Round(detailedBox.WcsMaxY, 2) == 0;//Y单边
                if (plane_1 && plane_2)
                {
                    return "四面分中" + datumPoint;
                }
                else if (plane_3 && plane_4)
                {
                    return "X单边,Y单边" + datumPoint;
                }
                else if (plane_1 && plane_4)
                {
                    return "X分中,Y单边" + datumPoint;
                }
                else if (plane_3 && plane_2)
                {
                    return "X单边,Y分中" + datumPoint;
                }
                // Any layout not covered above falls back here; for example, X -30..70 is neither
                // centred nor single-sided.
                return "按图标示" + datumPoint;
            }
        }

        /// <summary>
        /// 工艺过切检查
        /// </summary>
        public bool GougeCheck(bool ToolCollisionCheck)
        {
            // Operations and NC groups are collected only from selected program groups, but from
            // every row inside them; rows are not filtered by their own Selected flag here.
            List<CAMObject> camObjs = new List<CAMObject>();
            List<CAMObject> ncGroups = new List<CAMObject>();
            foreach (var pps in GroupPostNXObjects)
            {
                if (!pps.Selected) continue;
                foreach (PostNXObject postNXObjectOption in pps.PostNXObjects)
                {
                    camObjs.AddRange(postNXObjectOption.NXObjects);
                    ncGroups.Add(postNXObjectOption.NXNcGroup);
                }
            }
            List<string> errs = new List<string>();
            // One gouge-check builder is committed for all collected groups, optionally including
            // tool and holder collisions, and it is destroyed whether or not the commit succeeds.
            NXOpen.CAM.GougeCheckBuilder gougeCheckBuilder = null;
            try
            {
                gougeCheckBuilder = CamSetup.CreateGougeCheckBuilder(ncGroups.ToArray());
                gougeCheckBuilder.CheckToolAndHolder = ToolCollisionCheck;
                gougeCheckBuilder.Commit();
            }
            catch (Exception ex)
            {
                errs.Add(ex.Message);
                // A failed commit returns false at once, before any per-operation result is read.
                return false;
            }
            finally
            {
                gougeCheckBuilder?.Destroy();
            }

            // Results are read after the commit, and each CAMObject is cast to Operation, so the
            // collected objects must all be operations; each operation can add up to two messages,
            // one for gouges and one for holder collisions.
            foreach (CAMObject obj in camObjs)
            {
                Operation operation = (Operation)obj;
                GougeCheckResults gougeCheckResults = operation.GougeCheckResults;
                if (gougeCheckResults.NumberGouges > 0)
                {
                    errs.Add(operation.JournalIdentifier + string.Format(PostProcessRes.Found_gouge_motions, gougeCheckResults.NumberGouges));
                }
                if (gougeCheckResults.NumberHolderCollisions > 0)
                {
                    errs.Add(operation.JournalIdentifier + string.Format(PostProcessRes.The_tool_holder_collided_with_gouging_movements, gougeCheckResults.NumberHolderCollisions));
                }
            }
            WringInfos.AddRange(errs);
            // Reports only the messages produced in this call, although WringInfos may already
            // hold earlier warnings.
            return errs.Count == 0;
        }

        /// <summary>
        /// 读取操作信息，计算加工时长，判断刀具编号是否一致
        /// </summary>
        /// <returns></returns>
        private bool ReadOperationInfo()
        {
            // For each group, the workpiece setting types are stored as attributes, then each
            // selected row's operations are read one by one: the first fills the row object
            // itself, and the following ones are read into temporary rows and merged into it.
            List<double> cutTimes = new List<double>();
            List<string> outToolIdErrs = new List<string>();
            foreach (GroupPostNXObject pp in GroupPostNXObjects)
            {
                PropertyTool.SetAttribute(pp.NXNcGroup, "WorkpieceSettingXType", (int)WorkpieceRemarkData.WorkpieceSettingXType);
                PropertyTool.SetAttribute(pp.NXNcGroup, "WorkpieceSettingYType", (int)WorkpieceRemarkData.WorkpieceSettingYType);
                PropertyTool.SetAttribute(pp.NXNcGroup, "WorkpieceSettingZType", (int)WorkpieceRemarkData.WorkpieceSettingZType);
                foreach (PostNXObject rowData in pp.PostNXObjects)
                {
                    if (!rowData.Selected) continue;
                    Entitys.NxSheetTableRowData mergeRowData = null;
                    foreach (CAMObject nxObject in rowData.NXObjects)
                    {
                        // mergeRowData is the row object itself, so the sheet row ends up holding
                        // the merged values of all its operations.
                        if (mergeRowData == null)
                        {
                            mergeRowData = rowData;
                            GetRowData(mergeRowData, (Operation)nxObject, outToolIdErrs);
                            pp.CutTime = pp.CutTime + mergeRowData.CutTime;
                        }
                        else
                        {
                            Entitys.NxSheetTableRowData newRow = new Entitys.NxSheetTableRowData();
                            GetRowData(newRow, (Operation)nxObject, outToolIdErrs);
                            // Group time grows by each operation's own time, including operations
                            // whose merge is refused below because of a different tool number.
                            pp.CutTime = pp.CutTime + newRow.CutTime;
                            // A refused merge leaves the row unchanged, and the warning text is
                            // added only once per program group name.
                            if (!MergeRowData(mergeRowData, newRow))
                            {
                                string info = mergeRowData.ProgramGroupName + PostProcessRes.The_program_group_changes_tools_multiple_times;
                                if (!WringInfos.Contains(info)) WringInfos.Add(info);
                            }
                        }
                    }

                }
                // pp.CutTime is only added to here and never reset, so its starting value carries
                // into the total.
                cutTimes.Add(pp.CutTime);
            }
            //计算总加工时间
            if (IsElectorde)
            {
                // cutTimes.Max throws on an empty list, so an electrode bill needs at least one
                // program group.
                TotalCutTime = cutTimes.Max();
            }
            else
            {
                TotalCutTime = cutTimes.Sum();
            }
            // Tool number mismatches produce one heading message followed by one line per affected
            // operation.
            if (outToolIdErrs.Count > 0)
            {
                WringInfos.Add(PostProcessRes.The_following_tool_numbers_are_inconsistent_in_output_Please_reset_the_tool_numbers);
                WringInfos.AddRange(outToolIdErrs);
            }
            // Success means WringInfos holds no warning at all, including warnings from earlier
            // calls.
            return WringInfos.Count == 0;
        }

        /// <summary>
        /// Fills one row from one operation. Tool data comes first because CheckOutToolId compares
        /// against the ToolNumber that GetToolInformation has just set; the machining type uses the
        /// larger of the two stock values.
        /// </summary>
        private void GetRowData(Entitys.NxSheetTableRowData rowData, Operation operation,
            List<string> outToolIdErrs)
        {
            // The tool is the operation's parent in the machine-tool view, and this cast requires
            // that parent to be a Tool.
            Tool camTool = (Tool)operation.GetParent(CAMSetup.View.MachineTool);
            GetToolInformation(rowData, operation, camTool);//获取刀具信息
            CheckOutToolId(operation, camTool, rowData.ToolNumber, outToolIdErrs);//检查刀号是否设置正确
            GetSpeedFeed(rowData, operation);//获取主轴和切削信息
            rowData.Stepover = GetStepover(operation);
            GetStock(rowData, operation);//获取余量信息和深度
            rowData.CutTime = operation.GetToolpathTime();//获取精加工时间
            rowData.MachiningType = GetMachiningTypeByPartStock(Math.Max(rowData.FloorStock, rowData.PartStock));//加工工序分类
        }

        /// <summary>
        /// Combines two rows of the same tool number into the first: smaller stocks, deeper cut
        /// depth, the later stepover and summed time; for example, 0.300/0.100 merged with
        /// 0.100/0.050 yields 0.100/0.050. Different tool numbers return false and change nothing.
        /// </summary>
        private bool MergeRowData(MtImsLibrary.Config.SheetTableRowData rowData, MtImsLibrary.Config.SheetTableRowData nextRowData)
        {
            if (rowData.ToolNumber != nextRowData.ToolNumber) return false;
            rowData.PartStock = Math.Min(rowData.PartStock, nextRowData.PartStock);
            rowData.FloorStock = Math.Min(rowData.FloorStock, nextRowData.FloorStock);
            rowData.PartAndFloorStock = string.Format("{0}/{1}", rowData.PartStock.ToString("n3"), rowData.FloorStock.ToString("n3"));
            rowData.CutDepth = Math.Max(rowData.CutDepth, nextRowData.CutDepth);
            rowData.Stepover = nextRowData.Stepover;
            rowData.CutTime = rowData.CutTime + nextRowData.CutTime;
            // The machining type is recomputed because the stocks may have shrunk.
            rowData.MachiningType = GetMachiningTypeByPartStock(Math.Max(rowData.FloorStock, rowData.PartStock));//加工工序分类
            return true;
        }

        /// <summary>
        /// Reports the operation when either of the two integer parameters read from it differs
        /// from the tool's number; each entry is the operation's identifier, two spaces and the
        /// tool's identifier.
        /// </summary>
        private void CheckOutToolId(Operation operation, Tool camTool, int toolNumber, List<string> outToolIdErrs)
        {
            //检查刀号是否正确
            int opToolNumber;
            ufs.Param.AskIntValue(operation.Tag, 1038, out opToolNumber);
            int opToolPos;
            ufs.Param.AskIntValue(operation.Tag, 1040, out opToolPos);
            if (toolNumber != opToolNumber || !(toolNumber == opToolPos))
            {//刀号不一致
                outToolIdErrs.Add(operation.JournalIdentifier + "  " + camTool.JournalIdentifier);
            }
        }

        /// <summary>
        /// Keeps the template entries whose StockValue is at least the given stock, orders them
        /// with ProgramMachiningTypeConfigSort and returns the first entry's MachiningType, or an
        /// empty string when none qualify. For example, stock 0.15 with entries at 0.1, 0.2 and 0.5
        /// leaves 0.2 and 0.5 as candidates.
        /// </summary>
        private string GetMachiningTypeByPartStock(double stockValue)
        {
            List<MtEntity.Config.ProgramBill.ProgramMachiningTypeConfig> programMachiningTypeConfigs =
                Template.ProgramMachiningTypes.Where(p => p.StockValue >= stockValue).ToList();
            if (programMachiningTypeConfigs.Count > 0)
            {
                programMachiningTypeConfigs.Sort(new MtEntity.Config.ProgramBill.ProgramMachiningTypeConfigSort());
                return programMachiningTypeConfigs.FirstOrDefault().MachiningType;
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置刀具信息
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="operation"></param>
        /// <param name="camTool"></param>
        private void GetToolInformation(Entitys.NxSheetTableRowData rowData, Operation operation, Tool camTool)
        {
            // Reads numeric parameters straight from the tool object; the tool length is the value
            // read into toolHolderOverhang minus the one read into toolOverhang, for example 60 -
            // 15 = 45.
            UFSession session = UFSession.GetUFSession();
            int toolNumber;
            session.Param.AskIntValue(camTool.Tag, 1038, out toolNumber);
            double toolDiameter;
            session.Param.AskDoubleValue(camTool.Tag, 1000, out toolDiameter);
            double toolHolderOverhang;
            session.Param.AskDoubleValue(camTool.Tag, 1001, out toolHolderOverhang);
            double toolFluteLength;
            session.Param.AskDoubleValue(camTool.Tag, 1002, out toolFluteLength);
            double toolOverhang;
            session.Param.AskDoubleValue(camTool.Tag, 1049, out toolOverhang);
            toolHolderOverhang = toolHolderOverhang - toolOverhang;//刀齿长度
            double sheetOrToolLength = toolHolderOverhang;
            rowData.ToolName = camTool.JournalIdentifier;// 刀具名称
            rowData.ToolNumber = toolNumber;
            rowData.ToolDiameter = toolDiameter;

            // The holder name falls back to the holder type when empty and stays unchanged when
            // both are empty. HolderLength adds the section lengths onto its current value, and
            // any exception here leaves the remaining holder fields as they were.
            try
            {
                string holderName = ""; string holderType = "";
                session.Param.AskStrValue(camTool.Tag, 1063, out holderName);
                session.Param.AskStrValue(camTool.Tag, 1064, out holderType);
                if (string.IsNullOrEmpty(holderName)) holderName = holderType;
                if (!string.IsNullOrEmpty(holderName))
                    rowData.HolderName = holderName; //刀柄名
                session.Cutter.AskHolderData(camTool.Tag, out int holderSections, out UFCutter.HolderSection[] holder);
                if (holderSections > 0)
                {
                    rowData.IsHolderExist = true;
                    foreach (UFCutter.HolderSection section in holder)
                        rowData.HolderLength += section.length;
                }
                else
                {
                    rowData.IsHolderExist = false;
                }
            }
            catch (Exception)
            {

            }

            rowData.ToolFluteLength = toolFluteLength;
            //判断是否是硬铣刀
            MillingToolBuilder millingToolBuilder = null;
            try
            {
                millingToolBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(camTool);
                if (millingToolBuilder.UseTaperedShank)
                {
                    rowData.ToolFluteLength = sheetOrToolLength;
                    toolHolderOverhang = toolHolderOverhang + millingToolBuilder.TaperedShankLengthBuilder.Value;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                millingToolBuilder?.Destroy();
            }
            // ToolLength and MachToolLength always receive the same value.
            rowData.ToolLength = toolHolderOverhang;
            rowData.MachToolLength = toolHolderOverhang;
        }

        /// <summary>
        /// Reads the spindle speed and cut feed through a temporary feeds builder; if creating or
        /// reading it fails, the row keeps its earlier Speed and Feed values.
        /// </summary>
        private void GetSpeedFeed(MtImsLibrary.Config.SheetTableRowData rowData, Operation operation)
        {
            ObjectsFeedsBuilder objectsFeedsBuilder = null;
            try
            {
                objectsFeedsBuilder = Session.GetSession().Parts.Work.CAMSetup.CreateFeedsBuilder(new CAMObject[] { operation });
                rowData.Speed = objectsFeedsBuilder.FeedsBuilder.SpindleRpmBuilder.Value;
                rowData.Feed = objectsFeedsBuilder.FeedsBuilder.FeedCutBuilder.Value;
            }
            catch (Exception)
            {
            }
            finally
            {
                objectsFeedsBuilder?.Destroy();
            }
        }

        /// <summary>
        /// Returns the stepover text for cavity, feature, planar and face milling from BndStepover,
        /// and for surface contour from the area milling stepover, either as a percent with one
        /// decimal such as 12.5% or as a plain distance. ZLevelMilling, other operation types and
        /// other stepover kinds give an empty string.
        /// </summary>
        private string GetStepover(Operation op)
        {
            string value = string.Empty;

            // The switch takes the first case whose type matches, so case order decides which
            // builder is used.
            switch (op)
            {
                case CavityMilling _:
                    {
                        CavityMillingBuilder o = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection
                            .CreateCavityMillingBuilder(op);
                        if (o.BndStepover.StepoverType == StepoverBuilder.StepoverTypes.PercentOfToolFlat)
                        {
                            value = o.BndStepover.PercentToolFlatBuilder.Value.ToString("f1") + "%";
                        }
                        else if (o.BndStepover.StepoverType == StepoverBuilder.StepoverTypes.ConstantDistance)
                        {
                            value = o.BndStepover.DistanceBuilder.Value.ToString();
                        }

                        // Each edit builder is destroyed right after its value is read.
                        o.Destroy();
                        break;
                    }
                case ZLevelMilling _:
                    break;
                case FeatureMilling _:
                    {
                        NXOpen.CAM.FeatureMillingBuilder o = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection
                            .CreateFeatureMillingBuilder(op);
                        if (o.BndStepover.StepoverType == StepoverBuilder.StepoverTypes.PercentOfToolFlat)
                        {
                            value = o.BndStepover.PercentToolFlatBuilder.Value.ToString("f1") + "%";
                        }
                        else if (o.BndStepover.StepoverType == StepoverBuilder.StepoverTypes.ConstantDistance)
                        {
                            value = o.BndStepover.DistanceBuilder.Value.ToString();
                        }

                        o.Destroy();
                        break;
                    }
                case PlanarMilling _:
                    {
                        PlanarMillingBuilder o = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection
                            .CreatePlanarMillingBuilder(op);
                        if (o.BndStepover.StepoverType == StepoverBuilder.StepoverTypes.PercentOfToolFlat)
                        {
                            value = o.BndStepover.PercentToolFlatBuilder.Value.ToString("f1") + "%";
                        }
                        else if (o.BndStepover.StepoverType == StepoverBuilder.StepoverTypes.ConstantDistance)
                        {
                            value = o.BndStepover.DistanceBuilder.Value.ToString();
                        }

                        o.Destroy();
                        break;
                    }
                case FaceMilling _:
                    {
                        NXOpen.CAM.FaceMillingBuilder o = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection
                            .CreateFaceMillingBuilder(op);
                        if (o.BndStepover.StepoverType == StepoverBuilder.StepoverTypes.PercentOfToolFlat)
                        {
                            value = o.BndStepover.PercentToolFlatBuilder.Value.ToString("f1") + "%";
                        }
                        else if (o.BndStepover.StepoverType == StepoverBuilder.StepoverTypes.ConstantDistance)
                        {
                            value = o.BndStepover.DistanceBuilder.Value.ToString();
                        }

                        o.Destroy();
                        break;
                    }
                case SurfaceContour _:
                    {
                        SurfaceContourBuilder o = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection
                            .CreateSurfaceContourBuilder(op);
                        if (o.DmareaMillingBuilder.StepoverBuilder.StepoverType ==
                            StepoverBuilder.StepoverTypes.PercentOfToolFlat)
                        {
                            value = o.DmareaMillingBuilder.StepoverBuilder.PercentToolFlatBuilder.Value.ToString("f1") +
                                    "%";
                        }
                        else if (o.DmareaMillingBuilder.StepoverBuilder.StepoverType ==
                                 StepoverBuilder.StepoverTypes.ConstantDistance)
                        {
                            value = o.DmareaMillingBuilder.StepoverBuilder.DistanceBuilder.Value.ToString();
                        }

                        o.Destroy();
                        break;
                    }
            }

            return value;
        }

        /// <summary>
        /// 获取余量信息
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="operation"></param>
        private void GetStock(MtImsLibrary.Config.SheetTableRowData rowData, Operation operation)
        {
            // Reads two stock values and, for depth types 1 or 4, a depth. The value in PartStock
            // is replaced by FloorStock when IsFloorSameAsPartStock reports so, and an error
            // leaves whatever had been read, starting from 0.
            UFSession soft = UFSession.GetUFSession();
            double PartStock = 0;
            double FloorStock = 0;
            try
            {
                soft.Param.AskDoubleValue(operation.Tag, 265, out FloorStock);
                soft.Param.AskDoubleValue(operation.Tag, 264, out PartStock);
                if (IsFloorSameAsPartStock(operation)) PartStock = FloorStock;
                double depth;
                int depthType;
                soft.Param.AskIntValue(operation.Tag, 270,
                    out depthType);
                // For other depth types, CutDepth keeps whatever value the row already had.
                if (depthType == 1 || depthType == 4)
                {
                    soft.Param.AskDoubleValue(operation.Tag, 342, out depth);
                    rowData.CutDepth = depth;
                }
            }
            catch (Exception)
            {
            }

            rowData.PartStock = Math.Round(FloorStock, 3);
            rowData.FloorStock = Math.Round(PartStock, 3);
            // Both numbers use three decimals separated by a slash, for example 0.200/0.100.
            rowData.PartAndFloorStock = string.Format("{0}/{1}", FloorStock.ToString("n3"), PartStock.ToString("n3"));

        }

        /// <summary>
        /// SurfaceContour operations always count as having equal stock; otherwise a nonzero
        /// integer parameter on the operation decides, and any error means false.
        /// </summary>
        private bool IsFloorSameAsPartStock(Operation op)
        {
            bool value = false;
            if (op is SurfaceContour)
            {
                return true;
            }
            try
            {
                UFSession ssss = UFSession.GetUFSession();
                ssss.Param.AskIntValue(op.Tag, 346, out int v);
                if (v != 0)
                {
                    value = true;
                }
            }
            catch (Exception)
            {
            }

            return value;
        }

        /// <summary>
        /// Candidates are collected first and deleted afterwards, so no sheet is deleted while the
        /// sheet list is being scanned.
        /// </summary>
        private void DeleteOldSheet()
        {
            List<DrawingSheet> delSheetViews = new List<DrawingSheet>();
            foreach (DrawingSheet sheet in DisplayPart.DrawingSheets.ToArray())
            {
                if (sheet.Name == BillName || PropertyTool.CheckPropertyExist(sheet, BillName))
                    delSheetViews.Add(sheet);
            }
            foreach (DrawingSheet delSheet in delSheetViews)
            {
                ufs.Obj.DeleteObject(delSheet.Tag);
            }
        }

        /// <summary>
        /// Order matters: the top view comes first because CalcTopViewScale sets isHorizontal and
        /// the shared scale, and CalcViewRectangle sets FrontView, whose centre the front view
        /// uses. The front view reuses the top scale so both orthographic views match, while the
        /// isometric view fits its own template rectangle.
        /// </summary>
        public void CalcView()
        {
            ViewData viewData = new ViewData();
            viewData.ViewType = ViewTypeEnum.PartTopView;
            viewData.ViewMatrix = MCS.Orientation;
            // GetViewDetailed also leaves the WCS in this view's orientation, so after CalcView
            // the WCS has the isometric orientation.
            GetViewDetailed(viewData);

            CalcTopViewScale(viewData);//计算俯视图比例
            double scale = viewData.Scale;
            CalcViewRectangle(viewData.Detailed, (float)scale);//转换面域。获取图幅坐标中的视图区域范围
            viewData.ViewCenterPoint = new double[] { TopView.X + TopView.Width / 2, TopView.Y + TopView.Height / 2 };
            Views.Add(viewData);
            // Annotations are built right after each view is added, using the dimension points
            // created in CalcCreatePoint.
            InitPartTopViewCoordinate(viewData);
            InitPartTopViewZDatumPoint(viewData);
            //初始化正视图
            viewData = new ViewData();
            viewData.ViewType = ViewTypeEnum.PartFrontView;
            viewData.ViewMatrix = CalcTools.GetTopToFrontM3(MCS.Orientation);
            viewData.ViewCenterPoint = new double[] { FrontView.X + FrontView.Width / 2, FrontView.Y + FrontView.Height / 2 };
            viewData.Scale = scale;
            GetViewDetailed(viewData);
            Views.Add(viewData);
            InitPartFrontViewDimension(viewData);

            //初始化正等测视图
            viewData = new ViewData();
            viewData.ViewType = ViewTypeEnum.PartIsometricView;
            viewData.ViewMatrix = CalcTools.GetWcsTopTfrIsoMatrix(MCS.Orientation);
            viewData.ViewCenterPoint = new double[] { Template.IsometricView.X + Template.IsometricView.Width / 2, Template.IsometricView.Y + Template.IsometricView.Height / 2 };
            GetViewDetailed(viewData);
            CalcIsometricViewScale(viewData);
            Views.Add(viewData);
            PartPartTfrisoViewLineLabelPoint(viewData);
        }

        /// <summary>
        /// The available height minus the gap between the views is split in proportion to scaled
        /// width and height; for example, height 180, gap 10, scaled width 60 and height 30 give
        /// 113.33 for the top band and 56.67 for the front band. Each view is centred in its band,
        /// and except in the first-angle horizontal layout it is also centred across the area.
        /// </summary>
        private void CalcViewRectangle(DetailedBox detailedBox, float Scale)
        {
            Size3D viewPlaneSize3D = new Size3D((float)detailedBox.WcsLength * Scale, (float)detailedBox.WcsWidth * Scale,
                (float)detailedBox.WcsHeight * Scale);
            float topViewHeight = (float)((Template.ViewArea.Height - Template.TopAndFontViewInterval) *
                       (viewPlaneSize3D.Width / (viewPlaneSize3D.Width + viewPlaneSize3D.Height)));
            float frontViewHeight = (float)((Template.ViewArea.Height - Template.TopAndFontViewInterval) *
                                  (viewPlaneSize3D.Height / (viewPlaneSize3D.Width + viewPlaneSize3D.Height)));
            if (Template.ProjectionAngle == MtEntity.Config.SheetProjectionAngle.FIRST)
            {
                //topView
                if (isHorizontal)
                {
                    // First-angle horizontal layout: both views start at the area's left X; the
                    // top view is centred in the band beginning at ViewArea.Y, and the front view
                    // in the band ending at the opposite edge.
                    TopView = new RectangleF(
                            Template.ViewArea.X,
                            Template.ViewArea.Y + topViewHeight / 2 - viewPlaneSize3D.Width / 2,
                            viewPlaneSize3D.Length, viewPlaneSize3D.Width);
                    //FrontView
                    FrontView = new RectangleF(
                        Template.ViewArea.X,
                        Template.ViewArea.Y + Template.ViewArea.Height - frontViewHeight / 2 -
                        viewPlaneSize3D.Height / 2,
                        viewPlaneSize3D.Length, viewPlaneSize3D.Height);
                }
                else
                {
                    // First-angle vertical layout: the top view starts at ViewArea.Y and the front
                    // view ends flush with the opposite edge, both centred across the area.
                    TopView = new RectangleF(
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - viewPlaneSize3D.Length / 2,
                        Template.ViewArea.Y,
                        viewPlaneSize3D.Length, viewPlaneSize3D.Width);
                    //FrontView
                    FrontView = new RectangleF(
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - viewPlaneSize3D.Length / 2,
                        Template.ViewArea.Y + Template.ViewArea.Height - viewPlaneSize3D.Height,
                        viewPlaneSize3D.Length, viewPlaneSize3D.Height);
                }
            }
            else
            {
                // For the other projection angle, the horizontal and vertical branches compute the
                // same rectangles: the top view centred in the band at the far edge and the front
                // view in the band at ViewArea.Y.
                if (isHorizontal)
                {
                    //topView
                    TopView = new RectangleF(
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - viewPlaneSize3D.Length / 2,
                            Template.ViewArea.Y + Template.ViewArea.Height - topViewHeight / 2 - viewPlaneSize3D.Width / 2,
                            viewPlaneSize3D.Length, viewPlaneSize3D.Width);
                    //FrontView
                    FrontView = new RectangleF(
                            Template.ViewArea.X + Template.ViewArea.Width / 2 - viewPlaneSize3D.Length / 2,
                            Template.ViewArea.Y + frontViewHeight / 2 - viewPlaneSize3D.Height / 2,
                        viewPlaneSize3D.Length, viewPlaneSize3D.Height);


                }
                else
                {
                    //topView
                    TopView = new RectangleF(
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - viewPlaneSize3D.Length / 2,
                        Template.ViewArea.Y + Template.ViewArea.Height - topViewHeight / 2 - viewPlaneSize3D.Width / 2,
                        viewPlaneSize3D.Length, viewPlaneSize3D.Width);
                    //FrontView
                    FrontView = new RectangleF(
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - viewPlaneSize3D.Length / 2,
                        Template.ViewArea.Y + frontViewHeight / 2 - viewPlaneSize3D.Height / 2,
                        viewPlaneSize3D.Length, viewPlaneSize3D.Height);
                }
            }

        }
        /// <summary>
        /// Moves the WCS to the MCS origin with the view's matrix and measures all visible bodies
        /// again, so Detailed holds the part extents along that view's axes.
        /// </summary>
        private void GetViewDetailed(ViewData viewData)
        {
            //我的包容
            List<DetailedBox> detailedBoxs = new List<DetailedBox>();
            //先修改坐标
            DisplayPart.WCS.SetOriginAndMatrix(MCS.Origin, viewData.ViewMatrix);
            foreach (Tag bodyTag in BodyTags)
            {
                detailedBoxs.Add(new DetailedBox(bodyTag, Tag.Null));
            }
            viewData.Detailed = CalcTools.MergerDetailedBox(detailedBoxs.ToArray());
        }

        /// <summary>
        /// Fits the part box into the isometric rectangle; for example, a 100 by 80 area with
        /// length 200 and width 100 gives min(80/100, 100/200) = 0.5.
        /// </summary>
        private void CalcIsometricViewScale(ViewData viewData)
        {
            var wcsLength = viewData.Detailed.WcsLength;
            var wcsWidth = viewData.Detailed.WcsWidth;
            double WScale = Template.IsometricView.Width / wcsLength;
            double HScale = Template.IsometricView.Height / wcsWidth;
            viewData.Scale = Math.Min(HScale, WScale);
        }

        /// <summary>
        /// Stacked views need width plus height vertically and length horizontally. For example,
        /// length 200, width 100 and height 50 give 150 ≤ 200, so isHorizontal is true, and with a
        /// 250 by 180 area and a gap of 10 the scale is min(170/150, 250/200) ≈ 1.133.
        /// </summary>
        private void CalcTopViewScale(ViewData viewData)
        {
            //计算俯视图放大比例
            double width = viewData.Detailed.WcsWidth + viewData.Detailed.WcsHeight;
            double length = viewData.Detailed.WcsLength;
            if (width > length)
            {
                isHorizontal = false;
            }
            else
            {
                isHorizontal = true;
            }
            double HScale = (Template.ViewArea.Height - Template.TopAndFontViewInterval) / width;
            double WScale = (Template.ViewArea.Width) / length;
            viewData.Scale = Math.Min(HScale, WScale);
        }

        /// <summary>
        /// 初始化主视图的Z零值
        /// </summary>
        private void InitPartTopViewCoordinate(ViewData viewD)
        {
            // The centre point is the ordinate origin, and its two labels are always added, while
            // each corner label appears only when that corner differs from the centre in that axis
            // at two decimals.
            viewD.CoordinatePoint = new ElectrodeDrawing.CoordinateObject();
            viewD.CoordinatePoint.PointTag = PartCenterDimPoint.PointTag;
            ElectrodeDrawing.DimensionObject dimensionObjects;
            double x_value = 0;
            double y_value = 0;
            // Gap in sheet units between the scaled part outline and the labels.
            double textspace = 5;
            //创建俯视图坐标
            //这个是点类型标注
            dimensionObjects = new ElectrodeDrawing.DimensionObject
            {
                IsCoordinate = true,
                DimensionType = ElectrodeDrawing.DimensionTypeEnum.Horizontal,
                Object1 = PartCenterDimPoint,
                DimensionLocation = GetPartCenterTextLocation(viewD, ElectrodeDrawing.DimensionTypeEnum.Horizontal,
                    textspace),//设置中点标注的位置
                DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart //这个设置可以使标注箭头聪明的根据标注位置调整朝向方向
            };
            viewD.DimensionObjects.Add(dimensionObjects);
            //这个是点类型标注
            dimensionObjects = new ElectrodeDrawing.DimensionObject
            {
                IsCoordinate = true,
                DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical,
                Object1 = PartCenterDimPoint,
                DimensionLocation =
                    GetPartCenterTextLocation(viewD, ElectrodeDrawing.DimensionTypeEnum.Vertical, textspace),
                DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart //这个设置可以使标注箭头聪明的根据标注位置调整朝向方向
            };
            viewD.DimensionObjects.Add(dimensionObjects);

            // Corner labels are placed on the outline of PartsViewBox scaled around the view
            // centre: X labels sit textspace beyond the +Y edge at the left or right end, Y labels
            // textspace beyond the -X edge.
            if (Math.Round(PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(PartLeftTopPoint.WcsPoint[0], 2))
            {
                dimensionObjects = new ElectrodeDrawing.DimensionObject
                {
                    IsCoordinate = true,
                    DimensionType = ElectrodeDrawing.DimensionTypeEnum.Horizontal,
                    Object1 = PartLeftTopPoint
                };
                x_value = viewD.ViewCenterPoint[0] - PartsViewBox.WcsLength / 2 * viewD.Scale;
                y_value = viewD.ViewCenterPoint[1] + PartsViewBox.WcsWidth / 2 * viewD.Scale + textspace;
                dimensionObjects.DimensionLocation = new Point3d(x_value, y_value, 0);
                dimensionObjects.DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart;
                viewD.DimensionObjects.Add(dimensionObjects);
            }
            if (Math.Round(PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(PartRightTopPoint.WcsPoint[0], 2))
            {
                dimensionObjects = new ElectrodeDrawing.DimensionObject
                {
                    IsCoordinate = true,
                    DimensionType = ElectrodeDrawing.DimensionTypeEnum.Horizontal,
                    Object1 = PartRightTopPoint
                };
                x_value = viewD.ViewCenterPoint[0] + PartsViewBox.WcsLength / 2 * viewD.Scale;
                y_value = viewD.ViewCenterPoint[1] + PartsViewBox.WcsWidth / 2 * viewD.Scale + textspace;
                dimensionObjects.DimensionLocation = new Point3d(x_value, y_value, 0);
                dimensionObjects.DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart;
                viewD.DimensionObjects.Add(dimensionObjects);
            }
            if (Math.Round(PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(PartLeftTopPoint.WcsPoint[1], 2))
            {
                dimensionObjects = new ElectrodeDrawing.DimensionObject
                {
                    IsCoordinate = true,
                    DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical,
                    Object1 = PartLeftTopPoint
                };
                x_value = viewD.ViewCenterPoint[0] - PartsViewBox.WcsLength / 2 * viewD.Scale - textspace;
                y_value = viewD.ViewCenterPoint[1] + PartsViewBox.WcsWidth / 2 * viewD.Scale;
                dimensionObjects.DimensionLocation = new Point3d(x_value, y_value, 0);
                dimensionObjects.DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart;
                viewD.DimensionObjects.Add(dimensionObjects);
            }
            if (Math.Round(PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(PartLeftBottomPoint.WcsPoint[1], 2))
            {
                dimensionObjects = new ElectrodeDrawing.DimensionObject
                {
                    IsCoordinate = true,
                    DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical,
                    Object1 = PartLeftBottomPoint
                };
                x_value = viewD.ViewCenterPoint[0] - PartsViewBox.WcsLength / 2 * viewD.Scale - textspace;
                y_value = viewD.ViewCenterPoint[1] - PartsViewBox.WcsWidth / 2 * viewD.Scale;
                dimensionObjects.DimensionLocation = new Point3d(x_value, y_value, 0);
                dimensionObjects.DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart;
                viewD.DimensionObjects.Add(dimensionObjects);
            }
        }

        /// <summary>
        /// Places the label at the sheet position of the WCS origin, which is offset from the view
        /// centre by the box centre; for example, FindingFace X -70..30 (length 100) gives x =
        /// centre + 20 * scale. A horizontal label goes textspace beyond the +Y edge when MaxY is
        /// not larger than |MinY|, otherwise beyond the -Y edge, and vertical labels follow the
        /// same rule along X.
        /// </summary>
        private NXOpen.Point3d GetPartCenterTextLocation(ViewData viewDaa, ElectrodeDrawing.DimensionTypeEnum DimensionType, double dimTextSpace)
        {
            double x_value=0;
            double y_value=0;
            if (DimensionType == ElectrodeDrawing.DimensionTypeEnum.Horizontal)
            {//条线Y坐标在外延4mm位置
                x_value = viewDaa.ViewCenterPoint[0] - (FindingFace.WcsMaxX - FindingFace.WcsLength / 2) * viewDaa.Scale;
                if (FindingFace.WcsMaxY <= Math.Abs(FindingFace.WcsMinY))
                    y_value = viewDaa.ViewCenterPoint[1] +
                              FindingFace.WcsWidth / 2 * viewDaa.Scale + dimTextSpace; //远侧
                else
                    y_value = viewDaa.ViewCenterPoint[1] -
                              FindingFace.WcsWidth / 2 * viewDaa.Scale - dimTextSpace; //近侧
            }
            else//竖线X坐标在外延4mm位置
            {
                y_value = viewDaa.ViewCenterPoint[1] - (FindingFace.WcsMaxY - FindingFace.WcsWidth / 2) * viewDaa.Scale;
                if (FindingFace.WcsMaxX <= Math.Abs(FindingFace.WcsMinX))
                    x_value = viewDaa.ViewCenterPoint[0] +
                              FindingFace.WcsLength / 2 * viewDaa.Scale + dimTextSpace;//右侧
                else
                    x_value = viewDaa.ViewCenterPoint[0] -
                              FindingFace.WcsLength / 2 * viewDaa.Scale - dimTextSpace;//左侧
            }
            return new Point3d(x_value, y_value, 0);
        }

        /// <summary>
        /// Adds the Z datum leader note only when a Z datum point exists. The point's X and Y,
        /// shifted by the FindingFace centre, pick the quadrant: the text goes 15 units beyond the
        /// outline on that side, with the leader side set to the opposite one. The text shows the
        /// point's Z relative to the part top; for example, top 0 and point Z -25 give Z=-25.000
        /// above (DATUM).
        /// </summary>
        private void InitPartTopViewZDatumPoint(ViewData viewD)
        {
            if (PartZDatumPoint == null) return;
            Point point = (ufs.GetObjectManager().GetTaggedObject(PartZDatumPoint.PointTag)) as Point;
            ElectrodeDrawing.LeaderNoteObject leaderNote = new ElectrodeDrawing.LeaderNoteObject();
            leaderNote.ClassObject = point;
            leaderNote.ArrowsPoint = point.Coordinates;
            double[] point1 = PartZDatumPoint.WcsPoint;
            double wOffset = FindingFace.WcsMaxX - FindingFace.WcsLength / 2;
            double dOffset = FindingFace.WcsMaxY - FindingFace.WcsWidth / 2;
            point1[0] -= wOffset;
            point1[1] -= dOffset;
            double x;
            if (point1[0] < 0)
            {
                x = viewD.ViewCenterPoint[0] - PartsViewBox.WcsLength / 2 * viewD.Scale - 15;
                leaderNote.LocationType = ElectrodeDrawing.LeaderNoteBase.LeaderSide.Right;

            }
            else
            {
                x = viewD.ViewCenterPoint[0] + PartsViewBox.WcsLength / 2 * viewD.Scale + 15;
                leaderNote.LocationType = ElectrodeDrawing.LeaderNoteBase.LeaderSide.Left;
            }

            double y;
            if (point1[1] < 0)
            {
                y = viewD.ViewCenterPoint[1] - PartsViewBox.WcsWidth / 2 * viewD.Scale - 15;
            }
            else
            {
                y = viewD.ViewCenterPoint[1] + PartsViewBox.WcsWidth / 2 * viewD.Scale + 15;
            }
            var d = PartsViewBox;
            var offsetZ = d.WcsMaxZ - point1[2];
            string text = "Z=" + (-offsetZ).ToString("f3") + Environment.NewLine + "(DATUM)";
            leaderNote.TextPoint = new Point3d(x, y, 0);
            leaderNote.LabelText = text;
            viewD.LeaderNoteObjects.Add(leaderNote);
        }

        /// <summary>
        /// 初始化正视图时添加的标注
        /// </summary>
        private void InitPartFrontViewDimension(ViewData viewD)
        {
            //创建正视图坐标
            viewD.CoordinatePoint = new ElectrodeDrawing.CoordinateObject();
            viewD.CoordinatePoint.PointTag = PartCenterDimPoint.PointTag;
            ElectrodeDrawing.DimensionObject dimensionObjects;
            double x_value = 0;
            double y_value = 0;
            //这个是点类型标注
            dimensionObjects = new ElectrodeDrawing.DimensionObject
            {
                IsCoordinate = true,
                DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical,
                Object1 = PartCenterDimPoint
            };
            // The centre label goes 5 units to the right when MaxX < |MinX|, otherwise to the
            // left, at the height of the origin relative to the box centre.
            if (FindingFace.WcsMaxX < Math.Abs(FindingFace.WcsMinX))
                x_value = viewD.ViewCenterPoint[0] + FindingFace.WcsLength / 2 * viewD.Scale + 5;//在右边
            else
                x_value = viewD.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewD.Scale - 5;//在左边
            y_value = viewD.ViewCenterPoint[1] - (FindingFace.WcsMaxZ - FindingFace.WcsHeight / 2) * viewD.Scale;
            dimensionObjects.DimensionLocation = new Point3d(x_value, y_value, 0);
            viewD.DimensionObjects.Add(dimensionObjects);
            // Reference Z for the closeness checks on the bottom and datum labels below.
            double firstZOffset = PartCenterDimPoint.WcsPoint[2];
            if (Math.Round(PartCenterDimPoint.WcsPoint[2], 2) !=
                Math.Round(PartCenterMaxZPoint.WcsPoint[2], 2))
            {
                dimensionObjects = new ElectrodeDrawing.DimensionObject
                {
                    IsCoordinate = true,
                    DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical,
                    Object1 = PartCenterMaxZPoint
                };
                x_value = viewD.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewD.Scale - 5;
                y_value = viewD.ViewCenterPoint[1] + FindingFace.WcsHeight / 2 * viewD.Scale;
                dimensionObjects.DimensionLocation = new Point3d(x_value, y_value, 0);
                dimensionObjects.DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart;
                viewD.DimensionObjects.Add(dimensionObjects);
            }
            if (Math.Round(PartCenterDimPoint.WcsPoint[2], 2) !=
                Math.Round(PartCenterMinZPoint.WcsPoint[2], 2))
            {
                dimensionObjects = new ElectrodeDrawing.DimensionObject
                {
                    IsCoordinate = true,
                    DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical,
                    Object1 = PartCenterMinZPoint
                };
                x_value = viewD.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewD.Scale - 5;
                y_value = viewD.ViewCenterPoint[1] - FindingFace.WcsHeight / 2 * viewD.Scale;
                //判断底部Z原点距离单位是否小于5,小于的话标注需要调整
                var value2 = firstZOffset - dimensionObjects.Object1.WcsPoint[2];
                dimensionObjects.DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart;
                // When the labelled point lies less than 5 below the centre point, the dogleg is
                // forced to Left and the text is lowered by 4 so the two labels do not overlap.
                if (value2 < 5)
                {
                    dimensionObjects.DoglegCreationOption =
                        NXOpen.Annotations.OrdinateDoglegCreationOption.Left;
                    y_value = y_value - 4;
                }

                dimensionObjects.DimensionLocation = new Point3d(x_value, y_value, 0);
                viewD.DimensionObjects.Add(dimensionObjects);
            }
            // PartDatumPlanePoint is set only for electrodes; its label is placed at the datum
            // height measured down from FindingFace's top and uses the same closeness rule.
            if (PartDatumPlanePoint != null)
            {
                dimensionObjects = new ElectrodeDrawing.DimensionObject
                {
                    IsCoordinate = true,
                    DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical,
                    Object1 = PartDatumPlanePoint
                };
                x_value = viewD.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewD.Scale - 5;
                y_value = viewD.ViewCenterPoint[1] + (FindingFace.WcsMaxZ - PartDatumPlanePoint.WcsPoint[2] - FindingFace.WcsHeight / 2) * viewD.Scale;
                //判断底部Z原点距离单位是否小于5,小于的话标注需要调整
                var value2 = firstZOffset - dimensionObjects.Object1.WcsPoint[2];
                dimensionObjects.DoglegCreationOption =
                    NXOpen.Annotations.OrdinateDoglegCreationOption.Smart;
                if (value2 < 5)
                {
                    dimensionObjects.DoglegCreationOption =
                        NXOpen.Annotations.OrdinateDoglegCreationOption.Left;
                    y_value = y_value - 4;
                }
                dimensionObjects.DimensionLocation = new Point3d(x_value, y_value, 0);
                viewD.DimensionObjects.Add(dimensionObjects);
            }
        }

        /// <summary>
        /// 等轴图的标注
        /// </summary>
        private void PartPartTfrisoViewLineLabelPoint(ViewData viewD)
        {
            // Adds a DATUM leader on the isometric view only when DatumPlaneBox exists, pointing
            // at DatumPlanePoint; for example, part top 30 and datum face bottom 0 give Z=-30.000.
            // The text sits right of the view centre by half the scaled length and below it by the
            // width divided by 1.5 times the scale.
            var d = PartsViewBox;
            var ds = viewD.ViewCenterPoint;
            var myDatumPlaneDetailed = DatumPlaneBox;
            string fromt = "f3";
            string text;
            if (myDatumPlaneDetailed != null)
            {
                double offsetZ;
                offsetZ = d.WcsMaxZ - myDatumPlaneDetailed.WcsMinZ;
                text = "Z=" + (-offsetZ).ToString(fromt) + Environment.NewLine + "(DATUM)";
                var leader = new ElectrodeDrawing.LeaderNoteObject();
                leader.ClassObject = DatumPlanePoint;
                leader.ArrowsPoint = DatumPlanePoint.Coordinates;
                leader.TextPoint = new NXOpen.Point3d(ds[0] + d.WcsLength / 2 * viewD.Scale, ds[1] - d.WcsWidth / 1.5 * viewD.Scale, 0);
                leader.FontSize = 3;
                leader.LabelText = text;
                leader.LocationType = ElectrodeDrawing.LeaderNoteBase.LeaderSide.Left;
                viewD.LeaderNoteObjects.Add(leader);
            }
        }

        /// <summary>
        /// Passes the template's view area and isometric area, plus the computed top and front
        /// rectangles, to DwgUtils.DrawRectangle, so CalcData and CalcView must have run first.
        /// </summary>
        public void DrawTest()
        {
            DwgUtils.DrawRectangle(Template.ViewArea);
            DwgUtils.DrawRectangle(Template.IsometricView);
            DwgUtils.DrawRectangle(TopView);
            DwgUtils.DrawRectangle(FrontView);
        }
    }
}
