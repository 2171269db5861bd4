/*
 * Data model used while building electrode drawings. SheetData describes one sheet, with its
 * views, electrode boxes, dimension points and coordinate annotations, and ViewData and
 * ElectrodeCoordinate each point back to their SheetData. SheetCoordinatesData turns the part and
 * electrode coordinate systems into one orientation matrix per view type. InitViewMatrix must run
 * after ElectrodeM3x3 is assigned, and AllViewMatrixs is null before that call. WorkpieceData
 * holds the workpiece bodies and collects planar side or symmetry faces that carry a property
 * named after the face type, recording which kind succeeded as flags. ElectrodeBodyData is a plain
 * record per electrode body.
 */
using System;
using MtEntity;
using MtImsLibrary;
using MtNxHelper.ElectrodeContactSurfaceAnalysis;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.Layer;
using NXOpen.TileUsages;
using NXOpen.UF;
using NXOpen.Utilities;
using System.Collections.Generic;
using System.Drawing;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 工作图数据
    /// </summary>
    public class SheetData
    {
        /// <summary>
        /// Only Views and ElectrodeNxObjects are created here; the other lists come from their
        /// initialisers. Every box, dimension point and SheetCoordinates stays null until it is
        /// assigned.
        /// </summary>
        public SheetData(ElectrodeAttribute attribute, ElectrodeDrawingData parentDrawingData)
        {
            Attribute = attribute;
            Views = new List<ViewData>();
            ElectrodeNxObjects = new List<NXObject>();
            ParentDrawingData = parentDrawingData;
        }

        /// <summary>
        /// 图纸名称
        /// </summary>
        public string SheetName { get; set; }
        /// <summary>
        /// 图纸页码
        /// </summary>
        public int PageNumber { get; set; }
        /// <summary>
        /// 零件视图结合
        /// </summary>
        public List<ViewData> Views { get; set; }
        public ElectrodeAreaLayout electrodeArea { get; set; }
        public ElectordePartAreaLayout partAreaLayout { get; set; }
        /// <summary>
        /// 图纸文件
        /// </summary>
        public List<DrawingSheet> DrawingSheets = new List<DrawingSheet>();
        /// <summary>
        /// 分图层的电极
        /// </summary>
        public List<MtNxHelper.Entity.ViewTypeEnum> ElectrodeViewTypes = new List<MtNxHelper.Entity.ViewTypeEnum>();
        /// <summary>
        /// Starts empty and maps each electrode object to its body record.
        /// </summary>
        public Dictionary<NXObject, ElectrodeBodyData> ElectrodeNxObjectsData { get; set; } = new Dictionary<NXObject, ElectrodeBodyData>();
        /// <summary>
        /// 电极体的tag
        /// </summary>
        public List<Tag> ElectrodeBodyTags { get; set; } = new List<Tag>();
        public List<ElectrodeCoordinate> ElectrodeCoordinates { get; set; } = new List<ElectrodeCoordinate>();
        /// <summary>
        /// 电极MainGEO属性数据
        /// </summary>
        public ElectrodeAttribute Attribute { get; set; }

        /// <summary>
        /// 电极NX一级子级对象
        /// </summary>
        public List<NXObject> ElectrodeNxObjects { get; set; }
        /// <summary>
        /// 电极的所在层码
        /// </summary>
        public int MainElectrodeLayer { get; set; }

        /// <summary>
        /// 电极总视图
        /// </summary>
        public DetailedBox ElectrodeViewBox { get; set; }
        /// <summary>
        /// 电极外形视图
        /// </summary>
        public DetailedBox ElectrodeShapeBox { get; set; }
        /// <summary>
        /// 电极基准体视图
        /// </summary>
        public DetailedBox ElectrodeBaseBox { get; set; }
        /// <summary>
        /// 电极基准体最大视图
        /// </summary>
        public DetailedBox ElectrodeBaseMaxBox { get; set; }
        /// <summary>
        /// 电极轴测图
        /// </summary>
        public DetailedBox ElectrodeIsometricViewBox { get; set; }
        /// <summary>
        /// 电极基准放大图
        /// </summary>
        public DetailedBox ElectrodeDatumZoomBox { get; set; }

        public List<NXObject> HideElectrodeComponents { get; set; } = new List<NXObject>();
        public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();
        public List<DimensionPoint> SheetPoints { get; set; } = new List<DimensionPoint>();

        /// <summary>
        /// Null until assigned. Its view matrices are available only after InitViewMatrix has been
        /// called on it.
        /// </summary>
        public SheetCoordinatesData SheetCoordinates { get; set; }

        
        public DetailedBox PartsViewBox { get; set; }
        public DetailedBox PartIsometricViewBox { get; set; }
        public DimensionPoint PartCenterDimPoint { get; set; }
        public DimensionPoint PartCenterMaxZPoint { get; set; }
        public DimensionPoint PartCenterMinZPoint { get; set; }
        public DimensionPoint PartLeftTopPoint { get; set; }
        public DimensionPoint PartLeftBottomPoint { get; set; }
        public DimensionPoint PartRightTopPoint { get; set; }
        public DimensionPoint PartZDatumPoint { get; set; }
        public DimensionPoint ElectrodeGeometryStartPoint { get; set; }
        public DimensionPoint ElectrodeCenterTopPoint { get; set; }
        public DimensionPoint ElectrodeCenterBottomPoint { get; set; }
        public DimensionPoint ElectrodeBaseBackPoint { get; set; }
        public DimensionPoint ElectrodeBaseFrontPoint { get; set; }
        public DimensionPoint ElectrodeBaseLeftPoint { get; set; }
        public DimensionPoint ElectrodeBaseRightPoint { get; set; }
        public DimensionPoint ElectrodeShapeBackPoint { get; set; }
        public DimensionPoint ElectrodeShapeFrontPoint { get; set; }
        public DimensionPoint ElectrodeShapeLeftPoint { get; set; }
        public DimensionPoint ElectrodeShapeRightPoint { get; set; }

        /// <summary>
        /// Back link to the owning drawing entry, set by the constructor.
        /// </summary>
        public ElectrodeDrawingData ParentDrawingData { get; set; }
        public DimensionPoint ElectrodeCNCFixturePoint { get; set; }
        public Point3d ElectrodeCNCPoint { get; set; }
    }

    /// <summary>
    /// Describes one view to place on a sheet. Its erase, hide, layer, dimension and note lists
    /// start empty, and both display flags start false.
    /// </summary>
    public class ViewData
    {
        public ViewData(SheetData parent)
        {
            ParentSheetData = parent;
        }
        public Matrix3x3 ViewMatrix { get; set; }
        public MtNxHelper.Entity.ViewTypeEnum ElectrodeViewType { get; set; }
        public string ViewName { get; set; }
        public double Scale { get; set; }
        /// <summary>
        /// The array length is not fixed by this class and is set by whatever assigns it.
        /// </summary>
        public double[] ViewCenterPoint { get; set; }
        public CoordinateObject CoordinatePoint { get; set; }
        public BaseView CreatedNewView { get; set; }
        public SheetData ParentSheetData { get; set; }
        public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();
        public List<NXObject> HideComponents { get; set; } = new List<NXObject>();
        public List<int> OpenLayers { get; set; } = new List<int>();
        public List<DimensionObject> DimensionObjects { get; set; } = new List<DimensionObject>();
        public List<LeaderNoteObject> LeaderNoteObjects { get; set; } = new List<LeaderNoteObject>();
        public bool HiddenlineFont { get; set; } = false;
        public bool PartiallyShaded { get; set; } = false;
    }

    /// <summary>
    /// 电极坐标点对象
    /// </summary>
    public class ElectrodeCoordinate
    {
        /// <summary>
        /// Describes one electrode coordinate annotation on a sheet. Its ViewDirection defaults to
        /// PartTopView and its fixture direction to LeftPlane.
        /// </summary>
        public ElectrodeCoordinate(SheetData parent)
        {
            ParentSheetData = parent;
        }
        public PointF CoordinateOnViewLocation { get; set; }
        public DimensionPoint StartCenter { get; set; }
        public DimensionPoint EndCenter { get; set; }
        public Tag ExistedPointTag { get; set; }
        public string DimensionNoteName { get; set; }
        /// <summary>
        /// 电极名称标识
        /// </summary>
        public string ChamferNoteName { get; set; }
        /// <summary>
        /// 倒角方向
        /// </summary>
        public string ChamferDirectionName { get; set; } = string.Empty;
        public NXObject ElectrodeNXObject { get; set; }
        public Tag ElectrodeBodyTag { get; set; }
        /// <summary>
        /// 如果是侧视图、则是外形视图、否则是基准视图的尺寸
        /// </summary>
        public DetailedBox ElectrodeBox { get; set; }
        public DimensionPoint ElectrodeCenterBottomPoint { get; set; }
        public MtNxHelper.Entity.ViewTypeEnum ViewDirection { get; set; } = MtNxHelper.Entity.ViewTypeEnum.PartTopView;
        public List<Tag> DatumChamferTags { get; set; } = new List<Tag>();
        public List<Tag> DatumPlaneTags { get; set; } = new List<Tag>();
        public List<Tag> DatumSideTags { get; set; } = new List<Tag>();
        public EDMElectrodeFixtureDirectionEnum EDMElectrodeFixtureDirection { get; set; } = EDMElectrodeFixtureDirectionEnum.LeftPlane;

        public Tag DatumChamferTag { get; set; }
        public Tag ZDirPlanTag { get; set; }
        public Tag MinusZDirPlanTag { get; set; }
        public Tag CylinderFaceTag { get; set; }
        /// <summary>
        /// 倒角方向
        /// </summary>
        public ChamferDirectionType ChamferDirectionEnum { get; set; }
        /// <summary>
        /// 第一个子电极坐标倒角方向
        /// </summary>
        public ChamferDirectionType FirstChamferDirectionEnum { get; set; }
        public double Angle { get; set; }
        public Matrix3x3 BackMatrix { get; set; }
        public Matrix3x3 DatumFaceMatrix { get; set; }

        public string EDMDirection { get; set; }

        public double EDMRetractDistance { get; set; }

        public double ViewPointSortX { get; set; }
        public double ViewPointSortY { get; set; }
        public double ViewPointSortZ { get; set; }

        public bool ShowDimensionX { get; set; }
        public bool ShowDimensionY { get; set; }
        public bool ShowDimensionZ { get; set; }

        public SheetData ParentSheetData { get; set; }
        /// <summary>
        /// Returns EndCenter's text when an end point is set. Otherwise it returns the default
        /// object text, which is the type name.
        /// </summary>
        public override string ToString()
        {
            if (EndCenter != null)
            {
                return EndCenter.ToString();
            }
            return base.ToString();
        }
        
    }

    public class SheetCoordinatesData
    {
        public Matrix3x3 PartM3x3 { get; set; }
        public Point3d OriginPoint { get; set; }
        public Matrix3x3 ElectrodeM3x3 { get; set; }
        /// <summary>
        /// Null until InitViewMatrix runs. The getter hands out this same dictionary, so callers
        /// see any later rebuild and can change its contents.
        /// </summary>
        private Dictionary<MtNxHelper.Entity.ViewTypeEnum, Matrix3x3> _allViewMatrixs;
        /// <summary>
        /// 所有视图矩阵
        /// </summary>
        public Dictionary<MtNxHelper.Entity.ViewTypeEnum, Matrix3x3> AllViewMatrixs
        {
            get
            {
                return _allViewMatrixs;
            }
        }

        /// <summary>
        /// Sets only the part matrix and origin; ElectrodeM3x3 has to be assigned separately before
        /// InitViewMatrix.
        /// </summary>
        public SheetCoordinatesData(Matrix3x3 csys_matrix, Point3d origin)
        {
            PartM3x3 = csys_matrix;
            OriginPoint = origin;
        }
        /// <summary>
        /// The nine values are read row by row. For example, {1,0,0, 0,1,0, 0,0,1} yields the
        /// identity, with the first three values forming the X row. The arrays need at least nine
        /// and three elements, or an IndexOutOfRangeException is thrown.
        /// </summary>
        public SheetCoordinatesData(double[] csys_matrix, double[] origin)
        {
            PartM3x3 = new Matrix3x3
            {
                Xx = csys_matrix[0],
                Xy = csys_matrix[1],
                Xz = csys_matrix[2],
                Yx = csys_matrix[3],
                Yy = csys_matrix[4],
                Yz = csys_matrix[5],
                Zx = csys_matrix[6],
                Zy = csys_matrix[7],
                Zz = csys_matrix[8]
            };

            OriginPoint = new Point3d(origin[0], origin[1], origin[2]);
        }

        /// <summary>
        /// Builds a new dictionary on each call, with ten entries: seven part views and three
        /// electrode views. Both lists hold distinct types, so Add never meets a duplicate key.
        /// </summary>
        public void InitViewMatrix()
        {
            _allViewMatrixs = new Dictionary<MtNxHelper.Entity.ViewTypeEnum, Matrix3x3>();
            List<MtNxHelper.Entity.ViewTypeEnum> electrodeViewTypes = new List<MtNxHelper.Entity.ViewTypeEnum>();
            List<MtNxHelper.Entity.ViewTypeEnum> partViewTypes = new List<MtNxHelper.Entity.ViewTypeEnum>();
            partViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.PartTopView);
            partViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.PartFrontView);
            partViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.PartBackView);
            partViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.PartLeftView);
            partViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.PartRightView);
            partViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.PartIsometricView);
            partViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.DatumZoomView);

            electrodeViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.ElectrodeTopView);
            electrodeViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.ElectrodeFrontView);
            electrodeViewTypes.Add(MtNxHelper.Entity.ViewTypeEnum.ElectrodeIsometricView);

            // Part views are derived from PartM3x3 and electrode views from ElectrodeM3x3.
            foreach (MtNxHelper.Entity.ViewTypeEnum viewType in partViewTypes)
            {
                AllViewMatrixs.Add(viewType, getViewCoordinate(viewType, PartM3x3));
            }

            foreach (MtNxHelper.Entity.ViewTypeEnum viewType in electrodeViewTypes)
            {
                AllViewMatrixs.Add(viewType, getViewCoordinate(viewType, ElectrodeM3x3));
            }
        }

        /// <summary>
        /// Top, datum zoom and electrode top views keep the reference matrix. Front views share one
        /// transform, isometric views share another, and back, left and right are derived only for
        /// the part. Any other view type returns new Matrix3x3().
        /// </summary>
        private Matrix3x3 getViewCoordinate(MtNxHelper.Entity.ViewTypeEnum electrodeViewType, Matrix3x3 ReferenceCoordinates)
        {
            Matrix3x3 ResultM3x3, OriginM3x3;
            ResultM3x3 = new Matrix3x3();
            OriginM3x3 = ReferenceCoordinates;
            switch (electrodeViewType)
            {
                case MtNxHelper.Entity.ViewTypeEnum.PartTopView:
                case MtNxHelper.Entity.ViewTypeEnum.DatumZoomView:
                case MtNxHelper.Entity.ViewTypeEnum.ElectrodeTopView:
                    // Matrix3x3 is a struct, so this assignment copies the reference orientation.
                    ResultM3x3 = OriginM3x3;
                    break;
                case MtNxHelper.Entity.ViewTypeEnum.PartFrontView:
                case MtNxHelper.Entity.ViewTypeEnum.ElectrodeFrontView:
                    ResultM3x3 = CalcTools.GetTopToFrontM3(OriginM3x3);
                    break;
                case MtNxHelper.Entity.ViewTypeEnum.PartBackView:
                    ResultM3x3 = CalcTools.GetTopToBackStandM3(OriginM3x3);
                    break;
                case MtNxHelper.Entity.ViewTypeEnum.PartLeftView:
                    ResultM3x3 = CalcTools.GetTopToLeftStaandM3(OriginM3x3);
                    break;
                case MtNxHelper.Entity.ViewTypeEnum.PartRightView:
                    ResultM3x3 = CalcTools.GetTopToRightStandM3(OriginM3x3);
                    break;
                case MtNxHelper.Entity.ViewTypeEnum.PartIsometricView:
                case MtNxHelper.Entity.ViewTypeEnum.ElectrodeIsometricView:
                    ResultM3x3 = CalcTools.GetWcsTopTfrIsoMatrix(OriginM3x3);
                    break;
            }
            return ResultM3x3;
        }
    }

    /// <summary>
    /// 工件数据
    /// </summary>
    public class WorkpieceData
    {

        /// <summary>
        /// Creates the lists. SymmetryPartBox and AngleDimensionsFace stay null until assigned.
        /// </summary>
        public WorkpieceData()
        {
            PartNXobjects = new List<NXObject>();
            PartsBodyTags = new List<Tag>();
            PartLayers = new List<int>();
            PartBoxs = new List<DetailedBox>();

            SymmetryFaces = new List<Tag>();
        }
        /// <summary>
        /// 工件一级子级NXObject
        /// </summary>
        public List<NXObject> PartNXobjects { get; set; }
        /// <summary>
        /// 工件一级子级NXTag
        /// </summary>
        public List<Tag> PartsBodyTags { get; set; }
        /// <summary>
        /// 工件中只有这些层码
        /// </summary>
        public List<int> PartLayers { get; set; }
        /// <summary>
        /// 工件box，多个工件时为各子级的box
        /// </summary>
        public List<DetailedBox> PartBoxs { get; set; }
        /// <summary>
        /// 工件multiple box
        /// </summary>
        public DetailedBox SymmetryPartBox { get; set; }
        /// <summary>
        /// 工件对称面
        /// </summary>
        public List<Tag> SymmetryFaces { get; set; }

        public List<string> ComponentNames { get; set; } = new List<string>();

        public List<string> ShortPartNames { get; set; } = new List<string>();

        public Face AngleDimensionsFace { get; set; }

        /// <summary>
        /// Used as flags. The two collection methods OR in Side or Symmetry when their collection
        /// succeeds.
        /// </summary>
        public SelectFaceTypeEnum SelectFaceType { get; set; }

        /// <summary>
        /// Returns the display name of Side, Symmetry or None. Side wins when both flags are set,
        /// and None is returned whenever no faces are collected, whatever the flags say. For
        /// example, Side|Symmetry with faces present gives Side's name.
        /// </summary>
        public string SelectTypeString()
        {
            string curSelect = string.Empty;
            Type type = typeof(SelectFaceTypeEnum);
            var faceType = SelectFaceTypeEnum.None;
            if (SymmetryFaces.Count > 0)
            {
                if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0)
                {
                    faceType = SelectFaceTypeEnum.Side;
                }
                else if ((SelectFaceType & SelectFaceTypeEnum.Symmetry) != 0)
                {
                    faceType = SelectFaceTypeEnum.Symmetry;
                }
            }
            // The enum field found by reflection is passed to PubClass.GetItemDispName to get its
            // display name.
            curSelect = PubClass.GetItemDispName(type.GetField(faceType.ToString()));
            return curSelect;
        }
        /// <summary>
        /// The Side flag is added only when collection succeeds. If symmetry faces were collected
        /// first, this returns false and SelectFaceType keeps only Symmetry.
        /// </summary>
        public bool GetSymmetySideFaces()
        {
            if (!GetSymmetyFaces(SelectFaceTypeEnum.Side))
            {
                return false;
            }
            SelectFaceType = SelectFaceType | SelectFaceTypeEnum.Side;
            return true;
        }


        public bool GetSymmetyFaces()
        {
            if (!GetSymmetyFaces(SelectFaceTypeEnum.Symmetry))    
            {
                return false;
            }
            SelectFaceType = SelectFaceType | SelectFaceTypeEnum.Symmetry;
            return true;
        }

        /// <summary>
        /// Collects planar faces that carry a property named after curFaceType. It returns false
        /// when faces were already collected, because the list is never cleared. It also returns
        /// false unless curFaceType contains the Side or the Symmetry flag.
        /// </summary>
        public bool GetSymmetyFaces(SelectFaceTypeEnum curFaceType)
        {
            if (SymmetryFaces.Count > 0 || (curFaceType & (SelectFaceTypeEnum.Side | SelectFaceTypeEnum.Symmetry)) == 0) 
            {
                return false;
            }
            // Without body tags there is nothing to search, so the list stays empty.
            if (PartsBodyTags == null || PartsBodyTags.Count == 0)
            {
                return false;
            }
            foreach (Tag item in PartsBodyTags)
            {
                Body bodyItem = NXObjectManager.Get(item) as Body;
                foreach (Face face in bodyItem.GetFaces())
                {
                    // Only planar faces are considered.
                    if (face.SolidFaceType != Face.FaceType.Planar)
                    {
                        continue;
                    }
                    // The property name checked is curFaceType.ToString(), so a call with Side
                    // looks for a property named Side on each face.
                    if (MtNxHelper.Utils.PropertyTool.CheckPropertyExist(face.Tag, curFaceType.ToString()))
                    {
                        SymmetryFaces.Add(face.Tag);
                    }
                }

            }
            // True only when at least one face was found.
            return SymmetryFaces.Count > 0;
        }

    }

    /// <summary>
    /// Per-body record holding the object, its layer, a point and two orientation matrices, with no
    /// logic of its own.
    /// </summary>
    public class ElectrodeBodyData
    {
        public NXObject ElectrodeNxObject { get; set; }
        public int Layer { get; set; }
        public Point3d Pt3 { get; set; }
        public Matrix3x3 TopM3x3 { get; set; }
        public Matrix3x3 BackM3x3 { get; set; }
    }
}
