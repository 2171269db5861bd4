using MtEntity;
using MtEntity.Config;
using MtImsLibrary;
using MtImsLibrary.Server;
using MtNxHelper.Entity;
using MtNxHelper.Upload;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MtNxHelper.ElectrodeCheckPoint
{
    /// <summary>
    /// 电极检测点: the check points of one electrode part, the points a measuring probe touches on
    /// the electrode's faces, each with the direction it is touched from and the probe pin that
    /// reaches it. Analyze finds the datum plane, the datum sides and the shape faces of the
    /// electrode; CreateCheckPointData places points on them; the points are kept per part in a
    /// file beside the part ("JournalIdentifier.cpt") and can be uploaded.
    /// All positions and directions of the points are given in the check coordinate system: its Z
    /// is the normal of the datum plane (pointing from the base to the shape), its origin
    /// (DatumBasePoint) the centre of the datum base on the datum plane. While a part is being
    /// checked the WCS is that coordinate system; Destroy puts the WCS, the face colours, the
    /// points and the probe pins back as they were.
    /// </summary>
    public class ElectordeCheckPointPart
    {
        /// <summary>
        /// The layer of the probe pin bodies, so that hiding a pin (its layer inactive) hides
        /// nothing else.
        /// </summary>
        private const int PinLayer = 254;

        /// <summary>
        /// Length of a probe pin from the ball centre to the probe head.
        /// </summary>
        private const double PinLength = 30.0;

        /// <summary>
        /// Distance under which two positions count as the same.
        /// </summary>
        private const double Tolerance = 0.01;

        /// <summary>
        /// Colour of the shape faces that got a point, and of those where no pin could reach one.
        /// </summary>
        private const int PointedFaceColor = 36;
        private const int MissedFaceColor = 186;

        /// <summary>
        /// Face attributes that mark an electrode's datum plane when the DatumPlane / Z_NEGATIVE
        /// marks are missing (as CalcTools reads them).
        /// </summary>
        private static readonly string[] DatumPlaneTitles =
        {
            DatumFaceEnum.背主基准.ToString(),
            DatumFaceEnum.DatumPlanFlag.ToString(),
            DatumFaceEnum.DatumFace.ToString(),
            DatumFaceEnum.Plane_2Dcoordinate.ToString(),
        };

        private readonly UFSession ufs = UFSession.GetUFSession();
        private readonly List<Face> allFaces = new List<Face>();
        private readonly List<double[]> bodyBoxes = new List<double[]>();
        private readonly Dictionary<Face, int> originalColors = new Dictionary<Face, int>();
        private readonly List<Tag> pinBodies = new List<Tag>();
        private CheckPointFile savedFile;
        private Point3d? originalWcsOrigin;
        private Matrix3x3 originalWcsMatrix;
        private Matrix3x3 checkMatrix;
        private CheckPinGroup curPinGroup;

        /// <summary>
        /// Reads the electrode attributes of the part; the part itself is not changed until
        /// Analyze runs.
        /// </summary>
        public ElectordeCheckPointPart(Part part)
        {
            DisplayPart = part;
            EleAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(part);
            UpperTolerance = EleAttribute.Tolerance_Maximum;
            LowerTolerance = EleAttribute.Tolerance_Minimum;
        }

        #region 属性
        /// <summary>
        /// 电极部件
        /// </summary>
        public Part DisplayPart { get; private set; }

        /// <summary>
        /// 检测点配置
        /// </summary>
        public ElectrodeCheckPointTemplate CheckPointConfig { get; set; }

        /// <summary>
        /// 主测针; the pins of the points are made for it (SetCurPinGroup).
        /// </summary>
        public string MainProbeStylus { get; set; }

        /// <summary>
        /// 手动检测点: the points are only placed by hand, none are made automatically.
        /// </summary>
        public bool IsManualCheckPoint { get; set; }

        /// <summary>
        /// The probe pins that can be chosen (the configured BasicProbeStylus list).
        /// </summary>
        public List<string> AllCheckPinNames
        {
            get
            {
                string names = ConfigData.Config.BasicProbeStylus ?? string.Empty;
                return names.Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(n => n.Trim()).Where(n => n.Length > 0).ToList();
            }
        }

        /// <summary>
        /// 检测工艺类型
        /// </summary>
        public CheckPointCraftTypeEnum CheckCraftType { get; set; } = CheckPointCraftTypeEnum.对刀;

        /// <summary>
        /// 上限公差, given to the shape points.
        /// </summary>
        public double UpperTolerance { get; set; }

        /// <summary>
        /// 下限公差, given to the shape points.
        /// </summary>
        public double LowerTolerance { get; set; }

        /// <summary>
        /// 电极属性 of the part.
        /// </summary>
        public ElectrodeAttribute EleAttribute { get; private set; }

        /// <summary>
        /// 上传: SaveCheckPointToFile() also uploads the points.
        /// </summary>
        public bool UpLoad { get; set; }

        /// <summary>
        /// The datum plane is marked DatumPlane and faces +Z of the part (the electrode is modelled
        /// with its shape up): the datum faces are then DatumPlaneTags and DatumFaceTags, else
        /// DatumPlaneZTags and DatumFaceXYTags.
        /// </summary>
        public bool IsVectorZ { get; private set; }

        /// <summary>
        /// Origin of the check coordinate system (absolute): the centre of the datum base on the
        /// datum plane.
        /// </summary>
        public Point3d DatumBasePoint { get; private set; }

        /// <summary>
        /// Saved points were read by OpenCheckPointFromFile.
        /// </summary>
        public bool IsLoadPoint { get; private set; }

        /// <summary>
        /// Analyze found the electrode, its attributes, a probe pin and the datum plane.
        /// </summary>
        public bool IsLoadDataFinish { get; private set; }

        /// <summary>
        /// What Analyze and CreateCheckPointData have to report.
        /// </summary>
        public List<string> WarningInfos { get; } = new List<string>();

        /// <summary>
        /// Why CheckDataSort failed.
        /// </summary>
        public string PromptInfoation { get; private set; } = string.Empty;

        /// <summary>
        /// 型面点
        /// </summary>
        public List<ViewCheckPoint> ElectrodeShapePoints { get; } = new List<ViewCheckPoint>();

        /// <summary>
        /// 基准面点 (at most four)
        /// </summary>
        public List<ViewCheckPoint> DatumPlanePoints { get; } = new List<ViewCheckPoint>();

        /// <summary>
        /// 基准侧点 (one per direction)
        /// </summary>
        public List<ViewCheckPoint> DatumSideFacePoints { get; } = new List<ViewCheckPoint>();

        /// <summary>
        /// EDM自动分中的Z碰数点, on the datum plane.
        /// </summary>
        public List<ViewCheckPoint> EDMDatumPlaneZCheckPoints { get; } = new List<ViewCheckPoint>();

        /// <summary>
        /// Every point: datum plane, datum side, EDM Z, then shape points.
        /// </summary>
        public List<ViewCheckPoint> AllCheckPoints
        {
            get
            {
                return DatumPlanePoints.Concat(DatumSideFacePoints).Concat(EDMDatumPlaneZCheckPoints)
                    .Concat(ElectrodeShapePoints).ToList();
            }
        }

        /// <summary>
        /// The faces of the electrode bodies.
        /// </summary>
        public IEnumerable<Face> AllFaces => allFaces;

        /// <summary>
        /// The faces that get shape points.
        /// </summary>
        public List<Face> ShapeFaces { get; } = new List<Face>();

        /// <summary>
        /// Faces marked DatumPlane (the datum plane when IsVectorZ).
        /// </summary>
        public List<Tag> DatumPlaneTags { get; } = new List<Tag>();

        /// <summary>
        /// Faces marked Z_NEGATIVE (the datum plane when not IsVectorZ).
        /// </summary>
        public List<Tag> DatumPlaneZTags { get; } = new List<Tag>();

        /// <summary>
        /// Faces marked ReferenceFace (the datum sides when IsVectorZ).
        /// </summary>
        public List<Tag> DatumFaceTags { get; } = new List<Tag>();

        /// <summary>
        /// Faces marked X_/Y_POSITIVE or X_/Y_NEGATIVE (the datum sides when not IsVectorZ).
        /// </summary>
        public List<Tag> DatumFaceXYTags { get; } = new List<Tag>();

        /// <summary>
        /// The point objects that show the check points.
        /// </summary>
        public List<Tag> PointTags
        {
            get { return AllCheckPoints.Where(p => p.PointTag != Tag.Null).Select(p => p.PointTag).ToList(); }
        }

        private List<Tag> DatumPlaneSet => IsVectorZ ? DatumPlaneTags : DatumPlaneZTags;

        private List<Tag> DatumSideSet => IsVectorZ ? DatumFaceTags : DatumFaceXYTags;

        private double RetreatDistance => CheckPointConfig?.DefaultRetreatDistance ?? 0;
        #endregion

        #region 文件
        /// <summary>
        /// Reads the points saved for the part, with the craft type, the tolerances and the pin
        /// they were made with. The points are laid out by UISingleCheckPoint.
        /// </summary>
        public void OpenCheckPointFromFile()
        {
            IsLoadPoint = false;
            savedFile = null;
            string path = GetCheckPointFilePath();
            if (File.Exists(path))
            {
                savedFile = LocalFileManager.ReadDataFormFile<CheckPointFile>(path);
            }
            if (savedFile == null)
            {
                return;
            }
            IsLoadPoint = savedFile.DatumPlanePoints.Count + savedFile.DatumSidePoints.Count
                + savedFile.EDMZPoints.Count + savedFile.ShapePoints.Count > 0;
            CheckCraftType = (CheckPointCraftTypeEnum)savedFile.CraftType;
            UpperTolerance = savedFile.UpperTolerance;
            LowerTolerance = savedFile.LowerTolerance;
            if (!string.IsNullOrEmpty(savedFile.ProbeStylus))
            {
                MainProbeStylus = savedFile.ProbeStylus;
            }
        }

        /// <summary>
        /// Writes the points to the part's check point file, and uploads them when UpLoad is set.
        /// </summary>
        public void SaveCheckPointToFile()
        {
            SaveCheckPointToFile(UpLoad);
        }

        /// <summary>
        /// Writes the points to the part's check point file ("JournalIdentifier.cpt" beside the
        /// part), and uploads them when upload is set.
        /// </summary>
        public void SaveCheckPointToFile(bool upload)
        {
            CheckPointFile file = new CheckPointFile
            {
                Electorde_ID = EleAttribute.Electorde_ID,
                ProbeStylus = MainProbeStylus,
                CraftType = (int)CheckCraftType,
                UpperTolerance = UpperTolerance,
                LowerTolerance = LowerTolerance,
                RetreatDistance = RetreatDistance,
                WithoutFixtureMeasurement = CheckPointConfig?.IsDefaultElectrodeWithoutFixtureMeasurement ?? false,
                EDMAutomaticMiddleZPoint = CheckPointConfig?.IsEDMAutomaticMiddleZPoint ?? false,
                ZAxisDatumPlaneSparkGapDeduction = CheckPointConfig?.IsZAxisDatumPlaneSparkGapDeduction ?? false,
            };
            file.DatumPlanePoints.AddRange(DatumPlanePoints.Select(ToCheckPoint));
            file.DatumSidePoints.AddRange(DatumSideFacePoints.Select(ToCheckPoint));
            file.EDMZPoints.AddRange(EDMDatumPlaneZCheckPoints.Select(ToCheckPoint));
            file.ShapePoints.AddRange(ElectrodeShapePoints.Select(ToCheckPoint));
            string path = GetCheckPointFilePath();
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (!LocalFileManager.SaveDataToFile(path, file))
            {
                throw new IOException(path);
            }
            if (upload)
            {
                UploadData uploadData = new UploadData
                {
                    CheckDataPackets = new List<CheckDataPacket> { new CheckDataPacket { Electorde_ID = EleAttribute.Electorde_ID } }
                };
                new UploadManager().UploadBills(uploadData);
            }
        }

        private string GetCheckPointFilePath()
        {
            string folder = string.IsNullOrEmpty(DisplayPart.FullPath)
                ? Environment.CurrentDirectory
                : Path.GetDirectoryName(Path.GetFullPath(DisplayPart.FullPath));
            return Path.Combine(folder, DisplayPart.JournalIdentifier + ".cpt");
        }

        private static CheckPoint ToCheckPoint(ViewCheckPoint vp)
        {
            return new CheckPoint
            {
                PointId = vp.PointId,
                PointType = vp.PointType,
                DirectionName = vp.DirectionName,
                X = vp.X,
                Y = vp.Y,
                Z = vp.Z,
                I = vp.I,
                J = vp.J,
                K = vp.K,
                RetreatDistance = vp.RetreatDistance,
                ToleranceMax = vp.ToleranceMax,
                ToleranceMin = vp.ToleranceMin,
                CheckHeadName = vp.CheckHeadName,
                CheckPinName = vp.CheckPinName,
                CheckPinI = vp.CheckPinI,
                CheckPinJ = vp.CheckPinJ,
                CheckPinK = vp.CheckPinK,
                CheckPinAngleA = vp.CheckPinAngleA,
                CheckPinAngleB = vp.CheckPinAngleB,
                CheckPinRadius = vp.CheckPinRadius,
            };
        }
        #endregion

        #region 分析
        /// <summary>
        /// Finds the electrode bodies, the datum plane and sides, the shape faces, and sets the
        /// WCS to the check coordinate system. IsLoadDataFinish tells whether it succeeded,
        /// WarningInfos why not.
        /// </summary>
        public void Analyze()
        {
            WarningInfos.Clear();
            IsLoadDataFinish = false;
            if (CheckPointConfig == null)
            {
                CheckPointConfig = (ElectrodeCheckPointTemplate)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
            }
            WCS wcs = Session.GetSession().Parts.Work.WCS;
            if (originalWcsOrigin == null)
            {
                originalWcsOrigin = wcs.Origin;
                originalWcsMatrix = wcs.CoordinateSystem.Orientation.Element;
            }

            List<Body> bodies = GetElectrodeBodies();
            if (bodies.Count == 0)
            {
                WarningInfos.Add(ToolsRes.Electrode_entity_cannot_be_obtained);
                return;
            }
            if (string.IsNullOrEmpty(EleAttribute.Electorde_ID))
            {
                WarningInfos.Add(ToolsRes.No_electrode_properties);
                return;
            }
            List<string> pinNames = AllCheckPinNames;
            if (pinNames.Count == 0)
            {
                WarningInfos.Add(ToolsRes.No_measuring_needle);
                return;
            }
            if (string.IsNullOrEmpty(MainProbeStylus) || !pinNames.Contains(MainProbeStylus))
            {
                string defaultPin = CheckPointConfig.DefaultProbeStylus;
                MainProbeStylus = pinNames.Contains(defaultPin) ? defaultPin : pinNames[0];
            }

            allFaces.Clear();
            foreach (Body body in bodies)
            {
                allFaces.AddRange(body.GetFaces());
            }
            FindDatumFaces(bodies);
            if (DatumPlaneSet.Count == 0)
            {
                WarningInfos.Add(ToolsRes.Can_not_find_the_datum_plane);
                return;
            }
            double[] datumNormal = new FaceData(DatumPlaneSet[0]).Direction;
            if (Math.Abs(Math.Round(datumNormal[2], 5)) != 1)
            {
                WarningInfos.Add(ToolsRes.The_electrode_has_been_rotated_by_an_angle_Please_restore_the_electrode_to_its_unrotated_angle_again);
            }

            // The orientation comes from the datum plane (and a datum side, once known); the
            // origin from the boxes of the datum faces measured in that orientation.
            SetWcs(new Point3d(), CalcTools.GetFaceM3(DatumPlaneSet[0]));
            if (DatumSideSet.Count == 0)
            {
                FindDatumSidesByShape();
            }
            if (DatumSideSet.Count == 0)
            {
                WarningInfos.Add(ToolsRes.Can_not_find_the_datum_side);
                checkMatrix = CalcTools.GetFaceM3(DatumPlaneSet[0]);
            }
            else
            {
                checkMatrix = CalcTools.GetDatumFaceM3(DatumPlaneSet[0], DatumSideSet[0]);
            }
            SetWcs(new Point3d(), checkMatrix);
            DetailedBox planeBox = CalcTools.MergerDetailedBox(DatumPlaneSet.Select(t => new DetailedBox(t)).ToArray());
            DetailedBox baseBox = CalcTools.MergerDetailedBox(DatumPlaneSet.Concat(DatumSideSet).Select(t => new DetailedBox(t)).ToArray());
            double[] origin = new double[] { (baseBox.WcsMinX + baseBox.WcsMaxX) / 2, (baseBox.WcsMinY + baseBox.WcsMaxY) / 2, planeBox.WcsMaxZ };
            DatumBasePoint = ToPoint3d(MultiplyTransposed(checkMatrix, origin));
            SetStartOriginalCoordinate();

            bodyBoxes.Clear();
            foreach (Face face in allFaces)
            {
                bodyBoxes.Add(GetBox(face.Tag));
            }
            FindShapeFaces();
            IsLoadDataFinish = true;
        }

        /// <summary>
        /// The shown solid bodies of the part, without the probe pins and the CAM copy (the
        /// turned copy that create base puts on CopyElectrodeCamLayer).
        /// </summary>
        private List<Body> GetElectrodeBodies()
        {
            List<Body> bodies = new List<Body>();
            foreach (Body body in DisplayPart.Bodies.ToArray())
            {
                ufs.Layer.AskStatus(body.Layer, out int status);
                if (status == 4 || body.IsBlanked || pinBodies.Contains(body.Tag) || body.Layer == ConfigData.Config.DefaultElectrodeBaseConfig.CopyElectrodeCamLayer)
                {
                    continue;
                }
                bodies.Add(body);
            }
            return bodies;
        }

        /// <summary>
        /// Sorts the planar faces by their datum marks as the program bill does (PostBill): the
        /// DatumPlane / ReferenceFace marks when the datum plane faces +Z, else the Z_NEGATIVE and
        /// X/Y marks. Without such marks the datum plane is the face marked as datum by the
        /// electrode design, or else the largest face that another body stands on.
        /// </summary>
        private void FindDatumFaces(List<Body> bodies)
        {
            DatumPlaneTags.Clear();
            DatumPlaneZTags.Clear();
            DatumFaceTags.Clear();
            DatumFaceXYTags.Clear();
            IsVectorZ = false;
            foreach (Face face in allFaces)
            {
                if (face.SolidFaceType != Face.FaceType.Planar) continue;
                if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumPlane.ToString()))
                {
                    DatumPlaneTags.Add(face.Tag);
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.ReferenceFace.ToString()))
                {
                    DatumFaceTags.Add(face.Tag);
                }
                if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.X_NEGATIVE.ToString()) ||
                    PropertyTool.CheckPropertyExist(face, DatumFaceEnum.Y_POSITIVE.ToString()) ||
                    PropertyTool.CheckPropertyExist(face, DatumFaceEnum.X_POSITIVE.ToString()) ||
                    PropertyTool.CheckPropertyExist(face, DatumFaceEnum.Y_NEGATIVE.ToString()))
                {
                    DatumFaceXYTags.Add(face.Tag);
                }
                if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.Z_NEGATIVE.ToString()))
                {
                    DatumPlaneZTags.Add(face.Tag);
                }
            }
            IsVectorZ = DatumPlaneTags.Any(t => Math.Round(new FaceData(t).Direction[2], 5) == 1);
            if (DatumPlaneSet.Count > 0)
            {
                return;
            }

            Tag datumPlane = allFaces.Where(f => f.SolidFaceType == Face.FaceType.Planar
                    && DatumPlaneTitles.Any(t => PropertyTool.CheckPropertyExist(f, t)))
                .Select(f => f.Tag).FirstOrDefault();
            if (datumPlane == Tag.Null)
            {
                datumPlane = FindDatumPlaneByShape(bodies);
            }
            if (datumPlane == Tag.Null)
            {
                return;
            }
            if (Math.Round(new FaceData(datumPlane).Direction[2], 5) == 1)
            {
                IsVectorZ = true;
                DatumPlaneTags.Add(datumPlane);
            }
            else
            {
                IsVectorZ = false;
                DatumPlaneZTags.Add(datumPlane);
            }
        }

        /// <summary>
        /// The largest planar face across the part's Z that has another body in front of it (the
        /// base face the shape stands on); without one, the largest face looking down -Z, as the
        /// electrode design marks its datum face.
        /// </summary>
        private Tag FindDatumPlaneByShape(List<Body> bodies)
        {
            SetWcs(new Point3d(), CalcTools.GetAbsMatrix());
            Tag best = Tag.Null;
            double bestArea = 0;
            Tag down = Tag.Null;
            double downArea = 0;
            foreach (Face face in allFaces)
            {
                if (face.SolidFaceType != Face.FaceType.Planar) continue;
                FaceData data = new FaceData(face.Tag);
                double nz = Math.Round(data.WcsDirection[2], 5);
                if (Math.Abs(nz) != 1) continue;
                double area = data.FaceArea;
                if (nz == -1 && area > downArea)
                {
                    down = face.Tag;
                    downArea = area;
                }
                double[] box = GetBox(face.Tag);
                Body owner = face.GetBody();
                bool inFront = bodies.Where(b => b != owner).Select(b => GetBox(b.Tag)).Any(b =>
                    b[0] < box[3] - Tolerance && b[3] > box[0] + Tolerance &&
                    b[1] < box[4] - Tolerance && b[4] > box[1] + Tolerance &&
                    (nz > 0 ? b[5] > box[5] + Tolerance && b[2] >= box[5] - Tolerance
                            : b[2] < box[2] - Tolerance && b[5] <= box[2] + Tolerance));
                if (inFront && area > bestArea)
                {
                    best = face.Tag;
                    bestArea = area;
                }
            }
            return best != Tag.Null ? best : down;
        }

        /// <summary>
        /// Without marked datum sides, the sides of the base are the datum sides: the planar faces
        /// square to the datum plane that lie behind it.
        /// </summary>
        private void FindDatumSidesByShape()
        {
            double planeZ = GetBox(DatumPlaneSet[0])[5];
            foreach (Face face in allFaces)
            {
                if (face.SolidFaceType != Face.FaceType.Planar) continue;
                double[] dir = new FaceData(face.Tag).WcsDirection;
                double[] box = GetBox(face.Tag);
                if (Math.Abs(dir[2]) < 1e-3 && box[5] <= planeZ + Tolerance)
                {
                    DatumSideSet.Add(face.Tag);
                }
            }
        }

        /// <summary>
        /// The shape faces: faces on the shape side of the datum plane that a probe can reach from
        /// above, limited by the template's face settings and maximum number of faces.
        /// </summary>
        private void FindShapeFaces()
        {
            ShapeFaces.Clear();
            List<KeyValuePair<Face, double>> faces = new List<KeyValuePair<Face, double>>();
            foreach (Face face in allFaces)
            {
                if (DatumPlaneSet.Contains(face.Tag) || DatumSideSet.Contains(face.Tag)) continue;
                FaceData data = new FaceData(face.Tag);
                double[] box = GetBox(face.Tag);
                if (box[2] < -Tolerance || data.WcsDirection[2] < -1e-3) continue;
                if (Math.Abs(box[5]) < Tolerance && Math.Round(data.WcsDirection[2], 5) == 1) continue;
                if (CheckPointConfig.IsSpecifyFaceColor && face.Color != CheckPointConfig.ElectrodeShapeFitingFaceColor) continue;
                if (CheckPointConfig.IsSimpleShapeFaces && !CheckPointConfig.IsAllShapeFaces
                    && data.FaceType != FaceTypeEnum.BoundedPlane && data.FaceType != FaceTypeEnum.Cylinder) continue;
                faces.Add(new KeyValuePair<Face, double>(face, data.FaceArea));
            }
            IEnumerable<KeyValuePair<Face, double>> ordered = faces.OrderByDescending(f => f.Value);
            if (CheckPointConfig.MaxNumberOfFacesForEntities > 0)
            {
                ordered = ordered.Take(CheckPointConfig.MaxNumberOfFacesForEntities);
            }
            ShapeFaces.AddRange(ordered.Select(f => f.Key));
        }
        #endregion

        #region 生成点
        /// <summary>
        /// Lays out the points for the dialog: the saved ones when the file had some, else new
        /// ones unless the points are placed by hand.
        /// </summary>
        public void UISingleCheckPoint()
        {
            SetStartOriginalCoordinate();
            SetCurPinGroup();
            if (IsLoadPoint)
            {
                LoadSavedPoints();
                WarningInfos.Add(ToolsRes.Load_saved_points);
            }
            else if (!IsManualCheckPoint)
            {
                CreateCheckPointData();
            }
        }

        /// <summary>
        /// Makes the points anew: up to four on the datum plane, one for each direction of the
        /// datum sides, the EDM Z points when asked for, and one on each shape face that a pin can
        /// reach.
        /// </summary>
        public void CreateCheckPointData()
        {
            foreach (ViewCheckPoint vp in AllCheckPoints)
            {
                DelPoint(vp);
            }
            FaceColorToOriginal();
            SetStartOriginalCoordinate();
            if (curPinGroup == null)
            {
                SetCurPinGroup();
            }
            CreateDatumPlanePoints();
            CreateDatumSidePoints();
            if (CheckPointConfig.IsEDMAutomaticMiddleZPoint)
            {
                CreateEDMZPoints();
            }
            CreateShapePoints();
            Renumber();
        }

        private void CreateDatumPlanePoints()
        {
            DetailedBox box = CalcTools.MergerDetailedBox(DatumPlaneSet.Select(t => new DetailedBox(t)).ToArray());
            double inset = GetPinRadius() + 1;
            int[,] quadrants = { { 1, 1 }, { -1, 1 }, { 1, -1 }, { -1, -1 } };
            for (int i = 0; i < 4; i++)
            {
                double x = quadrants[i, 0] > 0 ? box.WcsMaxX - inset : box.WcsMinX + inset;
                double y = quadrants[i, 1] > 0 ? box.WcsMaxY - inset : box.WcsMinY + inset;
                double[] wcsp = { x, y, box.WcsMaxZ };
                Tag face = FindFace(wcsp, DatumPlaneSet);
                if (face == Tag.Null) continue;
                ViewCheckPoint vp = NewPoint(wcsp, new double[] { 0, 0, 1 }, new FaceData(face), GetQuadrantName(wcsp));
                if (AssignPin(vp))
                {
                    AddPoint(vp, DatumPlanePoints);
                }
            }
        }

        private void CreateDatumSidePoints()
        {
            Dictionary<string, Tag> sides = new Dictionary<string, Tag>();
            foreach (Tag side in DatumSideSet.OrderByDescending(t => new FaceData(t).FaceArea))
            {
                string name = GetDirectionName(new FaceData(side).WcsDirection);
                if (name.Contains("Z") || sides.ContainsKey(name)) continue;
                sides.Add(name, side);
            }
            foreach (KeyValuePair<string, Tag> side in sides)
            {
                ViewCheckPoint vp = CreateFacePoint(side.Value, side.Key);
                if (vp != null)
                {
                    AddPoint(vp, DatumSideFacePoints);
                }
            }
        }

        /// <summary>
        /// One point on the datum plane beside the shape, the first side (+X, -X, +Y, -Y) where
        /// the plane reaches out of the shape, for the EDM machine to touch Z.
        /// </summary>
        private void CreateEDMZPoints()
        {
            DetailedBox plane = CalcTools.MergerDetailedBox(DatumPlaneSet.Select(t => new DetailedBox(t)).ToArray());
            DetailedBox shape = ShapeFaces.Count == 0 ? null
                : CalcTools.MergerDetailedBox(ShapeFaces.Select(f => new DetailedBox(f.Tag)).ToArray());
            double cx = (plane.WcsMinX + plane.WcsMaxX) / 2;
            double cy = (plane.WcsMinY + plane.WcsMaxY) / 2;
            List<double[]> candidates = new List<double[]>();
            if (shape != null)
            {
                candidates.Add(new[] { (shape.WcsMaxX + plane.WcsMaxX) / 2, cy, plane.WcsMaxZ });
                candidates.Add(new[] { (shape.WcsMinX + plane.WcsMinX) / 2, cy, plane.WcsMaxZ });
                candidates.Add(new[] { cx, (shape.WcsMaxY + plane.WcsMaxY) / 2, plane.WcsMaxZ });
                candidates.Add(new[] { cx, (shape.WcsMinY + plane.WcsMinY) / 2, plane.WcsMaxZ });
            }
            candidates.Add(new[] { cx, cy, plane.WcsMaxZ });
            foreach (double[] wcsp in candidates)
            {
                Tag face = FindFace(wcsp, DatumPlaneSet);
                if (face == Tag.Null) continue;
                ViewCheckPoint vp = NewPoint(wcsp, new double[] { 0, 0, 1 }, new FaceData(face), "Z");
                if (AssignPin(vp))
                {
                    AddPoint(vp, EDMDatumPlaneZCheckPoints);
                    return;
                }
            }
        }

        private void CreateShapePoints()
        {
            int missed = 0;
            foreach (Face face in ShapeFaces)
            {
                ViewCheckPoint vp = CreateFacePoint(face.Tag, null);
                if (vp == null)
                {
                    missed++;
                    SetFaceColor(face, MissedFaceColor);
                    continue;
                }
                vp.PointType = GetDefaultPointType();
                vp.ToleranceMax = UpperTolerance;
                vp.ToleranceMin = LowerTolerance;
                AddPoint(vp, ElectrodeShapePoints);
                SetFaceColor(face, PointedFaceColor);
            }
            if (ShapeFaces.Count > 0 && ElectrodeShapePoints.Count == 0)
            {
                WarningInfos.Add(ToolsRes.There_are_no_points_created_on_the_surfaces_of_the_shape_Please_create_points_manually);
            }
            else if (missed * 10 > ShapeFaces.Count)
            {
                WarningInfos.Add(ToolsRes.More_than_10_of_the_surfaces_of_the_shape_do_not_have_points_created_Please_create_points_manually);
            }
        }

        /// <summary>
        /// A point on the face that a pin reaches: the middle of the face first, then points a
        /// quarter of the way in from its edges. Null when no pin reaches any of them.
        /// </summary>
        private ViewCheckPoint CreateFacePoint(Tag face, string directionName)
        {
            FaceData data = new FaceData(face);
            double[] box = GetBox(face);
            double[] fractions = { 0.5, 0.75, 0.25 };
            foreach (double fx in fractions)
            {
                foreach (double fy in fractions)
                {
                    foreach (double fz in fractions)
                    {
                        double[] wcsp = { box[0] + (box[3] - box[0]) * fx, box[1] + (box[4] - box[1]) * fy, box[2] + (box[5] - box[2]) * fz };
                        if (!ProjectToFace(data, ToAbs(wcsp), out double[] absOnFace, out double[] absNormal)) return null;
                        double[] onFace = ToWcs(absOnFace);
                        if (!InBox(onFace, box)) continue;
                        double[] normal = ToWcsDir(absNormal);
                        ViewCheckPoint vp = NewPoint(onFace, normal, data, directionName ?? GetDirectionName(normal));
                        if (AssignPin(vp))
                        {
                            return vp;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 型面点的默认粗精类型: the only kind of electrode the part is ordered in, else none (the
        /// user sets R, S or F).
        /// </summary>
        private string GetDefaultPointType()
        {
            List<string> kinds = new List<string>();
            if (EleAttribute.Rough_Count > 0) kinds.Add("R");
            if (EleAttribute.Semi_Finish_Count > 0) kinds.Add("S");
            if (EleAttribute.Fine_Count > 0) kinds.Add("F");
            return kinds.Count == 1 ? kinds[0] : string.Empty;
        }

        private void LoadSavedPoints()
        {
            LoadSavedPoints(savedFile.DatumPlanePoints, DatumPlanePoints);
            LoadSavedPoints(savedFile.DatumSidePoints, DatumSideFacePoints);
            LoadSavedPoints(savedFile.EDMZPoints, EDMDatumPlaneZCheckPoints);
            LoadSavedPoints(savedFile.ShapePoints, ElectrodeShapePoints);
        }

        private void LoadSavedPoints(List<CheckPoint> saved, List<ViewCheckPoint> points)
        {
            foreach (CheckPoint cp in saved)
            {
                double[] wcsp = { cp.X, cp.Y, cp.Z };
                Tag face = FindFace(wcsp, allFaces.Select(f => f.Tag));
                ViewCheckPoint vp = NewPoint(wcsp, new[] { cp.I, cp.J, cp.K }, face == Tag.Null ? null : new FaceData(face), cp.DirectionName);
                vp.PointId = cp.PointId;
                vp.PointType = cp.PointType;
                vp.RetreatDistance = cp.RetreatDistance;
                vp.ToleranceMax = cp.ToleranceMax;
                vp.ToleranceMin = cp.ToleranceMin;
                CheckPinData pin = GetPinCandidates(vp.Direction).FirstOrDefault(p => p.PinBodyAttribute.Check_Pin_Name == cp.CheckPinName);
                if (pin == null || CheckInterference(vp, pin, (decimal)vp.RetreatDistance))
                {
                    AssignPin(vp);
                }
                else
                {
                    vp.CheckPin = pin;
                }
                CreatePointObject(vp);
                points.Add(vp);
            }
        }

        private ViewCheckPoint NewPoint(double[] wcsp, double[] direction, FaceData face, string directionName)
        {
            ViewCheckPoint vp = new ViewCheckPoint();
            vp.AbsPoint = ToAbs(wcsp);
            vp.WcsPoint = new[] { wcsp[0], wcsp[1], wcsp[2] };
            vp.Direction = Unit(direction);
            vp.Face = face;
            vp.DirectionName = directionName ?? string.Empty;
            vp.RetreatDistance = RetreatDistance;
            vp.ToleranceMax = UpperTolerance;
            vp.ToleranceMin = LowerTolerance;
            return vp;
        }

        private void AddPoint(ViewCheckPoint vp, List<ViewCheckPoint> points)
        {
            vp.PointId = AllCheckPoints.Select(p => p.PointId).DefaultIfEmpty(0).Max() + 1;
            CreatePointObject(vp);
            points.Add(vp);
        }

        private void CreatePointObject(ViewCheckPoint vp)
        {
            Point point = Session.GetSession().Parts.Work.Points.CreatePoint(ToPoint3d(vp.AbsPoint));
            vp.PointTag = point.Tag;
        }

        /// <summary>
        /// Numbers the points 1, 2, ... in list order: datum plane, datum side, EDM Z, shape.
        /// </summary>
        private void Renumber()
        {
            int id = 1;
            foreach (ViewCheckPoint vp in AllCheckPoints)
            {
                vp.PointId = id++;
            }
        }
        #endregion

        #region 手动加点
        /// <summary>
        /// 面上点的法向 (WCS) at the point.
        /// </summary>
        public double[] GetVector(Tag face, Point p)
        {
            FaceData data = new FaceData(face);
            double[] abs = { p.Coordinates.X, p.Coordinates.Y, p.Coordinates.Z };
            if (!ProjectToFace(data, abs, out _, out double[] normal))
            {
                normal = data.Direction;
            }
            return ToWcsDir(normal);
        }

        /// <summary>
        /// Adds a shape point at an absolute position on a face; a point below the datum plane is
        /// added only when the user confirms it.
        /// </summary>
        public ViewCheckPoint ManualAddShapeFacePoint(double[] absP, FaceData faceData, double[] vector)
        {
            double[] wcsp = ToWcs(absP);
            if (wcsp[2] < -Tolerance)
            {
                if (UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question, ToolsRes.The_depth_of_the_point_exceeds_the_datum_plane_Are_you_sure) != 1)
                {
                    return null;
                }
            }
            ViewCheckPoint vp = NewPoint(wcsp, vector, faceData, GetDirectionName(vector));
            vp.PointType = GetDefaultPointType();
            AssignPin(vp);
            AddPoint(vp, ElectrodeShapePoints);
            return vp;
        }

        /// <summary>
        /// Adds a datum plane point (at most four).
        /// </summary>
        public ViewCheckPoint AddPointToDatumPlane(double[] wcsp, FaceData faceData, string dir)
        {
            if (DatumPlanePoints.Count >= 4)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_datum_plane_can_only_have_four_measurement_points);
                return null;
            }
            ViewCheckPoint vp = NewPoint(wcsp, faceData.WcsDirection, faceData, dir);
            AssignPin(vp);
            AddPoint(vp, DatumPlanePoints);
            return vp;
        }

        /// <summary>
        /// Adds a datum side point (one per direction).
        /// </summary>
        public ViewCheckPoint AddPointToDatumFace(double[] wcsp, FaceData faceData, string dir)
        {
            if (DatumSideFacePoints.Any(p => p.DirectionName == dir))
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_direction_on_the_datum_side_can_only_have_measurement_point);
                return null;
            }
            ViewCheckPoint vp = NewPoint(wcsp, faceData.WcsDirection, faceData, dir);
            AssignPin(vp);
            AddPoint(vp, DatumSideFacePoints);
            return vp;
        }

        /// <summary>
        /// Adds an EDM Z point on the datum plane.
        /// </summary>
        public ViewCheckPoint AddEDMZPointToDatumPlane(double[] wcsp, FaceData faceData)
        {
            ViewCheckPoint vp = NewPoint(wcsp, faceData.WcsDirection, faceData, "Z");
            AssignPin(vp);
            AddPoint(vp, EDMDatumPlaneZCheckPoints);
            return vp;
        }

        /// <summary>
        /// Removes a point from its list and deletes the point object that shows it.
        /// </summary>
        public void DelPoint(ViewCheckPoint viewCheckPoint)
        {
            ElectrodeShapePoints.Remove(viewCheckPoint);
            DatumPlanePoints.Remove(viewCheckPoint);
            DatumSideFacePoints.Remove(viewCheckPoint);
            EDMDatumPlaneZCheckPoints.Remove(viewCheckPoint);
            if (viewCheckPoint.PointTag != Tag.Null)
            {
                ufs.Obj.DeleteObject(viewCheckPoint.PointTag);
                viewCheckPoint.PointTag = Tag.Null;
            }
        }

        /// <summary>
        /// Without a fixture the electrode is also measured on its clamping face: when asked for,
        /// a shape point goes on the largest datum side unless a shape point is there already.
        /// </summary>
        public void WithoutFixtureAddShapeFacePoint()
        {
            if (!CheckPointConfig.IsDefaultElectrodeWithoutFixtureMeasurement || DatumSideSet.Count == 0)
            {
                return;
            }
            if (ElectrodeShapePoints.Any(p => p.Face != null && DatumSideSet.Contains(p.Face.NxTag)))
            {
                return;
            }
            SetStartOriginalCoordinate();
            Tag side = DatumSideSet.OrderByDescending(t => new FaceData(t).FaceArea).First();
            ViewCheckPoint vp = CreateFacePoint(side, null);
            if (vp != null)
            {
                vp.PointType = GetDefaultPointType();
                AddPoint(vp, ElectrodeShapePoints);
            }
        }
        #endregion

        #region 检查与排序
        /// <summary>
        /// Checks the points (at most four on the datum plane, one per datum side direction, an
        /// EDM Z point when asked for, a pin for every point, a rough/fine type for every shape
        /// point once one has a type) and sorts and numbers them. False with PromptInfoation
        /// telling why.
        /// </summary>
        public bool CheckDataSort()
        {
            List<string> prompts = new List<string>();
            if (DatumPlanePoints.Count > 4)
            {
                prompts.Add(ToolsRes.The_datum_plane_can_only_have_four_measurement_points);
            }
            if (DatumSideFacePoints.GroupBy(p => p.DirectionName).Any(g => g.Count() > 1))
            {
                prompts.Add(ToolsRes.The_direction_on_the_datum_side_can_only_have_measurement_point);
            }
            if (CheckPointConfig.IsEDMAutomaticMiddleZPoint && EDMDatumPlaneZCheckPoints.Count == 0)
            {
                prompts.Add(ToolsRes.EDM_automatic_centering_The_Z_touch_surface_requires_at_least_one_measuring_point);
            }
            List<ViewCheckPoint> noPin = AllCheckPoints.Where(p => p.CheckPin == null).ToList();
            if (noPin.Count > 0)
            {
                prompts.Add(ToolsRes.Current_measurement_point_interference + ": " + string.Join(",", noPin.Select(p => p.PointIDName)));
            }
            if (ElectrodeShapePoints.Any(p => !string.IsNullOrEmpty(p.PointType)))
            {
                List<ViewCheckPoint> untyped = ElectrodeShapePoints.Where(p => string.IsNullOrEmpty(p.PointType)).ToList();
                if (untyped.Count > 0)
                {
                    prompts.Add(ToolsRes.Please_specify_the_coarse_and_fine_types_for_the_following_points + ": " + string.Join(",", untyped.Select(p => p.PointIDName)));
                }
            }
            PromptInfoation = string.Join(Environment.NewLine, prompts);
            if (prompts.Count > 0)
            {
                return false;
            }
            DatumPlanePoints.Sort(new EleDatumPlanePointCompare());
            DatumSideFacePoints.Sort(new CheckPointDirectionNameCompare());
            ElectrodeShapePoints.Sort(new CheckPointDirTopCompare());
            Renumber();
            return true;
        }

        /// <summary>
        /// Sorts the shape points by direction and position and numbers all points again.
        /// </summary>
        public void ElectrodeShapePointsSort()
        {
            ElectrodeShapePoints.Sort(new CheckPointDirCompare());
            Renumber();
        }
        #endregion

        #region 测针
        /// <summary>
        /// Makes the pins of MainProbeStylus: a straight one (A0B0) and, for side faces, one
        /// turned level towards the face. The ball diameter is the number after D in the name
        /// (D3: 3 mm), 2 mm without one.
        /// </summary>
        public void SetCurPinGroup()
        {
            DeletePinBodies();
            curPinGroup = new CheckPinGroup { Main_Measuring_Needle_Name = MainProbeStylus };
            curPinGroup.MainCheckPin = NewPin(0, 0);
        }

        /// <summary>
        /// True when the pin, touching the point, or moving back from it by the retreat distance,
        /// would run into the electrode (the boxes of its bodies).
        /// </summary>
        public bool CheckInterference(ViewCheckPoint pointData, CheckPinData checkPin, decimal retreat)
        {
            double r = checkPin.PinBodyAttribute.Check_Pin_Radius;
            double[] n = Unit(pointData.Direction);
            double[] center = Add(pointData.WcsPoint, n, r);
            double[] axis = { checkPin.PinBodyAttribute.Check_Pin_I, checkPin.PinBodyAttribute.Check_Pin_J, checkPin.PinBodyAttribute.Check_Pin_K };
            double reach = r - Tolerance;
            return SegmentDistance(center, Add(center, axis, PinLength)) < reach
                || SegmentDistance(center, Add(center, n, (double)retreat)) < reach;
        }

        /// <summary>
        /// Puts the pin's body at the point, the ball touching it (the body is made the first
        /// time, on its own layer, and stays blanked until the pin is shown).
        /// </summary>
        public void MoveCheckPin(ViewCheckPoint pointData, CheckPinData checkPin)
        {
            SetStartOriginalCoordinate();
            double r = checkPin.PinBodyAttribute.Check_Pin_Radius;
            double[] center = Add(pointData.WcsPoint, Unit(pointData.Direction), r);
            double[] axis = { checkPin.PinBodyAttribute.Check_Pin_I, checkPin.PinBodyAttribute.Check_Pin_J, checkPin.PinBodyAttribute.Check_Pin_K };
            if (checkPin.PinBody != null)
            {
                pinBodies.Remove(checkPin.PinBody.Tag);
                ufs.Obj.DeleteObject(checkPin.PinBody.Tag);
                checkPin.PinBody = null;
            }
            Tag body = BodyTools.CreateCylinder(center, 2 * r, PinLength, ToAbsDir(axis));
            if (body != Tag.Null)
            {
                pinBodies.Add(body);
                ufs.Obj.SetLayer(body, PinLayer);
                checkPin.PinBody = (Body)NXObjectManager.Get(body);
                checkPin.PinBody.Blank();
            }
            checkPin.CurSpherePoint = ToAbs(center);
        }

        private bool AssignPin(ViewCheckPoint vp)
        {
            foreach (CheckPinData pin in GetPinCandidates(vp.Direction))
            {
                if (!CheckInterference(vp, pin, (decimal)vp.RetreatDistance))
                {
                    vp.CheckPin = pin;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The pins for a direction, straightest first: the straight pin, and for a face turned
        /// aside a pin turned level towards it.
        /// </summary>
        private List<CheckPinData> GetPinCandidates(double[] direction)
        {
            if (curPinGroup == null)
            {
                SetCurPinGroup();
            }
            double[] n = Unit(direction);
            string key = GetDirectionName(n);
            if (!curPinGroup.CheckPins.TryGetValue(key, out List<CheckPinData> pins))
            {
                pins = new List<CheckPinData> { curPinGroup.MainCheckPin };
                if (Math.Sqrt(n[0] * n[0] + n[1] * n[1]) > 0.1)
                {
                    double b = Math.Round(Math.Atan2(n[1], n[0]) * 180 / Math.PI);
                    pins.Add(NewPin(90, b));
                }
                pins.Sort(new CheckPinCompare());
                curPinGroup.CheckPins.Add(key, pins);
            }
            return pins;
        }

        private CheckPinData NewPin(double a, double b)
        {
            double rad = b * Math.PI / 180;
            double[] axis = a == 0 ? new double[] { 0, 0, 1 } : new double[] { Math.Round(Math.Cos(rad), 7), Math.Round(Math.Sin(rad), 7), 0 };
            return new CheckPinData
            {
                PinBodyAttribute = new CheckPinAttribute
                {
                    Check_Head_Name = MainProbeStylus,
                    Check_Pin_Name = string.Format(CultureInfo.InvariantCulture, "A{0}B{1}", a, b),
                    Check_Pin_I = axis[0],
                    Check_Pin_J = axis[1],
                    Check_Pin_K = axis[2],
                    Check_Pin_Angle_A = a,
                    Check_Pin_Angle_B = b,
                    Check_Pin_Radius = GetPinRadius(),
                }
            };
        }

        private double GetPinRadius()
        {
            Match match = Regex.Match(MainProbeStylus ?? string.Empty, @"[Dd](\d+(?:\.\d+)?)");
            return match.Success ? double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) / 2 : 1.0;
        }

        private void DeletePinBodies()
        {
            foreach (Tag tag in pinBodies)
            {
                ufs.Obj.DeleteObject(tag);
            }
            pinBodies.Clear();
            curPinGroup = null;
        }
        #endregion

        #region 坐标与颜色
        /// <summary>
        /// Puts the WCS on the check coordinate system.
        /// </summary>
        public void SetStartOriginalCoordinate()
        {
            if (originalWcsOrigin != null)
            {
                SetWcs(DatumBasePoint, checkMatrix);
            }
        }

        /// <summary>
        /// Gives the faces coloured for the points their own colours again.
        /// </summary>
        public void FaceColorToOriginal()
        {
            foreach (KeyValuePair<Face, int> item in originalColors)
            {
                item.Key.Color = item.Value;
                item.Key.RedisplayObject();
            }
            originalColors.Clear();
        }

        /// <summary>
        /// Leaves the part as it was: face colours, point objects, pin bodies and the WCS.
        /// </summary>
        public void Destroy()
        {
            FaceColorToOriginal();
            foreach (Tag tag in PointTags)
            {
                ufs.Obj.DeleteObject(tag);
            }
            foreach (ViewCheckPoint vp in AllCheckPoints)
            {
                vp.PointTag = Tag.Null;
            }
            DeletePinBodies();
            if (originalWcsOrigin != null)
            {
                SetWcs(originalWcsOrigin.Value, originalWcsMatrix);
                originalWcsOrigin = null;
            }
        }

        private void SetFaceColor(Face face, int color)
        {
            if (!originalColors.ContainsKey(face))
            {
                originalColors.Add(face, face.Color);
            }
            face.Color = color;
            face.RedisplayObject();
        }

        private void SetWcs(Point3d origin, Matrix3x3 matrix)
        {
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(origin, matrix);
        }

        /// <summary>
        /// The WCS box of an object as min X, Y, Z, max X, Y, Z.
        /// </summary>
        private static double[] GetBox(Tag tag)
        {
            DetailedBox box = new DetailedBox(tag);
            return new[] { box.WcsMinX, box.WcsMinY, box.WcsMinZ, box.WcsMaxX, box.WcsMaxY, box.WcsMaxZ };
        }

        /// <summary>
        /// The first of the faces whose box holds the point (check coordinates).
        /// </summary>
        private Tag FindFace(double[] wcsp, IEnumerable<Tag> faces)
        {
            foreach (Tag face in faces)
            {
                if (InBox(wcsp, GetBox(face)))
                {
                    return face;
                }
            }
            return Tag.Null;
        }

        private static bool InBox(double[] p, double[] box)
        {
            for (int i = 0; i < 3; i++)
            {
                if (p[i] < box[i] - Tolerance || p[i] > box[i + 3] + Tolerance) return false;
            }
            return true;
        }

        /// <summary>
        /// The shortest distance from a segment (check coordinates) to the boxes of the electrode
        /// bodies' faces, measured at steps a quarter millimetre apart.
        /// </summary>
        private double SegmentDistance(double[] from, double[] to)
        {
            double length = Math.Sqrt(Dot(Sub(to, from), Sub(to, from)));
            int steps = Math.Max(1, (int)Math.Ceiling(length / 0.25));
            double min = double.MaxValue;
            for (int i = 0; i <= steps; i++)
            {
                double t = (double)i / steps;
                double[] p = { from[0] + (to[0] - from[0]) * t, from[1] + (to[1] - from[1]) * t, from[2] + (to[2] - from[2]) * t };
                foreach (double[] box in bodyBoxes)
                {
                    double dx = Math.Max(0, Math.Max(box[0] - p[0], p[0] - box[3]));
                    double dy = Math.Max(0, Math.Max(box[1] - p[1], p[1] - box[4]));
                    double dz = Math.Max(0, Math.Max(box[2] - p[2], p[2] - box[5]));
                    min = Math.Min(min, Math.Sqrt(dx * dx + dy * dy + dz * dz));
                }
            }
            return min;
        }

        /// <summary>
        /// The nearest position on the face to an absolute point, and the face normal there
        /// (planes and cylinders; false for other faces).
        /// </summary>
        private static bool ProjectToFace(FaceData data, double[] abs, out double[] onFace, out double[] normal)
        {
            double[] axis = Unit(data.Direction);
            double[] v = Sub(abs, data.Point);
            if (data.FaceType == FaceTypeEnum.BoundedPlane)
            {
                onFace = Add(abs, axis, -Dot(v, axis));
                normal = axis;
                return true;
            }
            if (data.FaceType == FaceTypeEnum.Cylinder)
            {
                double[] along = Add(data.Point, axis, Dot(v, axis));
                double[] radial = Sub(abs, along);
                if (Math.Sqrt(Dot(radial, radial)) < 1e-9)
                {
                    onFace = normal = null;
                    return false;
                }
                radial = Unit(radial);
                onFace = Add(along, radial, data.Radius);
                normal = data.Norm_Dir < 0 ? Add(new double[3], radial, -1) : radial;
                return true;
            }
            onFace = normal = null;
            return false;
        }

        private static string GetDirectionName(double[] d)
        {
            int axis = 0;
            for (int i = 1; i < 3; i++)
            {
                if (Math.Abs(d[i]) > Math.Abs(d[axis])) axis = i;
            }
            string name = axis == 0 ? "X" : axis == 1 ? "Y" : "Z";
            return d[axis] < 0 ? "-" + name : name;
        }

        /// <summary>
        /// The side of the datum plane a point lies towards, as the dialog names datum plane
        /// points.
        /// </summary>
        private static string GetQuadrantName(double[] wcsp)
        {
            if (Math.Abs(wcsp[0]) > Math.Abs(wcsp[1]))
            {
                return wcsp[0] > 0 ? "X" : "-X";
            }
            return wcsp[1] > 0 ? "Y" : "-Y";
        }

        private double[] ToAbs(double[] wcs)
        {
            double[] p = MultiplyTransposed(checkMatrix, wcs);
            return new[] { p[0] + DatumBasePoint.X, p[1] + DatumBasePoint.Y, p[2] + DatumBasePoint.Z };
        }

        private double[] ToWcs(double[] abs)
        {
            return Multiply(checkMatrix, new[] { abs[0] - DatumBasePoint.X, abs[1] - DatumBasePoint.Y, abs[2] - DatumBasePoint.Z });
        }

        private double[] ToAbsDir(double[] wcsDir)
        {
            return MultiplyTransposed(checkMatrix, wcsDir);
        }

        private double[] ToWcsDir(double[] absDir)
        {
            return Multiply(checkMatrix, absDir);
        }

        private static double[] Multiply(Matrix3x3 m, double[] v)
        {
            return new[]
            {
                m.Xx * v[0] + m.Xy * v[1] + m.Xz * v[2],
                m.Yx * v[0] + m.Yy * v[1] + m.Yz * v[2],
                m.Zx * v[0] + m.Zy * v[1] + m.Zz * v[2]
            };
        }

        private static double[] MultiplyTransposed(Matrix3x3 m, double[] v)
        {
            return new[]
            {
                m.Xx * v[0] + m.Yx * v[1] + m.Zx * v[2],
                m.Xy * v[0] + m.Yy * v[1] + m.Zy * v[2],
                m.Xz * v[0] + m.Yz * v[1] + m.Zz * v[2]
            };
        }

        private static Point3d ToPoint3d(double[] p)
        {
            return new Point3d(p[0], p[1], p[2]);
        }

        private static double[] Add(double[] p, double[] d, double scale)
        {
            return new[] { p[0] + d[0] * scale, p[1] + d[1] * scale, p[2] + d[2] * scale };
        }

        private static double[] Sub(double[] a, double[] b)
        {
            return new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };
        }

        private static double Dot(double[] a, double[] b)
        {
            return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        }

        private static double[] Unit(double[] v)
        {
            double length = Math.Sqrt(Dot(v, v));
            return length < 1e-12 ? new double[] { 0, 0, 1 } : new[] { v[0] / length, v[1] / length, v[2] / length };
        }
        #endregion

        /// <summary>
        /// 检测点文件: the points of an electrode part as they are saved beside it.
        /// </summary>
        [Serializable]
        private class CheckPointFile : DataFileBase
        {
            public string Electorde_ID;
            public string ProbeStylus;
            public int CraftType;
            public double UpperTolerance;
            public double LowerTolerance;
            public double RetreatDistance;
            public bool WithoutFixtureMeasurement;
            public bool EDMAutomaticMiddleZPoint;
            public bool ZAxisDatumPlaneSparkGapDeduction;
            public List<CheckPoint> DatumPlanePoints = new List<CheckPoint>();
            public List<CheckPoint> DatumSidePoints = new List<CheckPoint>();
            public List<CheckPoint> EDMZPoints = new List<CheckPoint>();
            public List<CheckPoint> ShapePoints = new List<CheckPoint>();
        }
    }
}
