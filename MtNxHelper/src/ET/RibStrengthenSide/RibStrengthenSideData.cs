/*
 * Gathers the geometry that a side rib is built from. GetSideData goes through GetData to
 * RibBaseDataAnalysis.GetTopData, which finds the body's top planar face and passes its straight
 * edges to CalcNewWcs. GetTopData then takes the work WCS as it stands as the rib frame (P3, M3)
 * and records the body's box and top centre. GetSideData switches the work WCS to that frame and
 * sorts the picked face into a DirectionEnum side by its WCS normal. It then stores the bottom
 * centre of that side as SideBtCenPoint. Both steps leave the work WCS changed, so callers must
 * restore it.
 */
using MtNxHelper.Utils.Data.Compare;
using MtNxHelper.Utils.Data;
using MtNxHelper.Utils;
using MtEntity;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;

namespace MtNxHelper.ET.RibStrengthenSide
{
    /// <summary>
    /// Holds one side rib's inputs; the Height, Radius and RadiusInner getters replace too-small
    /// values when they are read.
    /// </summary>
    public class RibStrengthenSideData
    {
        #region 题头 字段

        /// <summary>
        /// 创建类型
        /// </summary>
        public CreateTypeEnum CreateType { get; set; } = CreateTypeEnum.Rectangle;

        /// <summary>
        /// 筋的实体
        /// </summary>
        public Tag BodyTag { get; set; }

        /// <summary>
        /// Top面数据
        /// </summary>
        public FaceData Topface { get; set; } = null;


        /// <summary>
        /// RibBox数据
        /// </summary>
        public DetailedBox RibBox { get; set; } = null;

        /// <summary>
        /// 定位位置
        /// </summary>
        public Point3d P3 { get; set; } = new Point3d(0, 0, 0);

        /// <summary>
        /// 定位方向
        /// </summary>
        public Matrix3x3 M3 { get; set; } = new Matrix3x3();

        /// <summary>
        /// 顶部中心点
        /// </summary>
        public Point3d TopCenPoint { get; set; } = new Point3d(0,0,0);


        /// <summary>
        /// 长度
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 圆柱体直径
        /// </summary>
        public double Diam { get; set; }

        /// <summary>
        /// 筋具高
        /// </summary>
        public double Height
        {
            get
            {
                // A height of 0.1 or less reads as 2, and that 2 is stored back; for example,
                // setting 0 and then reading gives 2.
                if (_Height <= 0.1)
                {
                    _Height = 2;
                }


                return _Height;
            }
            set
            {
                _Height = value;
            }
        }
        private double _Height;


        /// <summary>
        /// 是否圆角
        /// </summary>
        public bool IsRadius { get; set; } = false;

        /// <summary>
        /// 圆角半径
        /// </summary>
        public double Radius
        {
            get
            {
                // Values of 0.1 or less read as 0.1, so the block path never passes a smaller
                // radius from here.
                if (_Radius <= 0.1)
                {
                    _Radius = 0.1;
                }
                return _Radius;
            }
            set
            {
                _Radius = value;
            }
        }
        private double _Radius;

        /// <summary>
        /// 所选侧面在WCS下的方向
        /// </summary>
        public DirectionEnum WcsFaceDir { get; set; }


        /// <summary>
        /// 筋侧面 - 面数据
        /// </summary>
        public FaceData SideFade { get; set; }

        /// <summary>
        /// 筋侧面- 侧面 的BottomCenterPoint -- > 取轴心点
        /// </summary>
        public Point3d SideBtCenPoint { get; set; }



        /// <summary>
        /// 设置筋具的方向类型
        /// </summary>
        public enum DirectionEnum
        {
            /// <summary>
            /// 没有取到
            /// </summary>
            None,

            /// <summary>
            /// 正
            /// </summary>
            Front,

            /// <summary>
            /// 负
            /// </summary>
            Back,

            /// <summary>
            /// 左
            /// </summary>
            Left,

            /// <summary>
            /// 右
            /// </summary>
            Ritht


        }

        /// <summary>
        /// 侧面筋具偏移量
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// 创建类型
        /// </summary>
        public enum CreateTypeEnum
        {

            /// <summary>
            /// Rectangle is the default CreateType, with underlying value 0; Circular is 1.
            /// </summary>
            [LableString("RectangleIndex")]
            Rectangle,


            [LableString("CircularIndex")]
            Circular

        }


        /// <summary>
        /// 角度
        /// </summary>
        public double Angle { get; set; }
        /// <summary>
        /// 最内侧圆角半径
        /// </summary>
        public double RadiusInner
        {
            get
            {
                // Unlike Radius, exactly 0.1 is kept; only smaller values are raised to 0.1.
                if (_RadiusInner < 0.1)
                {
                    _RadiusInner = 0.1;
                }

                return _RadiusInner;
            }
            set
            {
                _RadiusInner = value;
            }
        }
        private double _RadiusInner;

        #endregion


        /// <summary>
        /// 构造器
        /// </summary>
        public RibStrengthenSideData()
        {

        }


        /// <summary>
        /// 计算当前侧面的数据
        /// </summary>
        /// <param name="FaceTag"></param>
        /// <returns></returns>
        public static RibStrengthenSideData GetSideData(Tag FaceTag)
        {
            // A null face gives null without touching the WCS.
            if (FaceTag == Tag.Null)
                return null;

            // The source data comes from the whole body the face lies on, not from the face
            // itself.
            Face Face = NXObjectManager.Get(FaceTag) as Face;
            // 先获取相关的数据
            RibStrengthenSideData Data = GetData(Face.GetBody().Tag);

            // GetData gives null only for a null body tag.
            if (Data == null)
                return null;


            // 设置定位
            Part work = NXOpen.Session.GetSession().Parts.Work;
            // Face directions below are read in the rib frame, so the WCS is moved there first and
            // left there on return.
            work.WCS.SetOriginAndMatrix(Data.P3, Data.M3);

            FaceData faceData = new FaceData(FaceTag);
            // The checks below run in order with 0.7 thresholds: mostly along WCS Z gives None,
            // then -Y Front, +Y Back, -X Left, +X Ritht. A normal of (0.707, -0.707, 0) passes the
            // -Y test first and is Front. A normal with no component beyond ±0.7 matches nothing
            // and keeps the default None and a zero point.
            Data.SideFade = faceData;

            // 计算数据
            if (faceData.WcsDirection[2] > 0.7 || faceData.WcsDirection[2] < -0.7)
            {
                //没有取到
                Data.WcsFaceDir = DirectionEnum.None;
                Data.SideBtCenPoint = new Point3d(0, 0, 0);
            }
            else if (faceData.WcsDirection[1] < -0.7)
            {
                // 正
                Data.WcsFaceDir = DirectionEnum.Front;
                // Front uses the box's minimum WCS Y, X from the top centre and Z at the box
                // bottom; the other sides swap which box extent is used.
                Data.SideBtCenPoint = new Point3d(Data.TopCenPoint.X, Data.RibBox.WcsMinY, Data.RibBox.WcsMinZ);
            }
            else if (faceData.WcsDirection[1] > 0.7)
            {
                // 负
                Data.WcsFaceDir = DirectionEnum.Back;
                Data.SideBtCenPoint = new Point3d(Data.TopCenPoint.X, Data.RibBox.WcsMaxY, Data.RibBox.WcsMinZ);
            }
            else if (faceData.WcsDirection[0] < -0.7)
            {
                // 左
                Data.WcsFaceDir = DirectionEnum.Left;
                Data.SideBtCenPoint = new Point3d(Data.RibBox.WcsMinX, Data.TopCenPoint.Y, Data.RibBox.WcsMinZ);
            }
            else if (faceData.WcsDirection[0] > 0.7)
            {
                // 右
                Data.WcsFaceDir = DirectionEnum.Ritht;
                Data.SideBtCenPoint = new Point3d(Data.RibBox.WcsMaxX, Data.TopCenPoint.Y, Data.RibBox.WcsMinZ);
            }

            // These fixed 4s replace the Length and Width that GetTopData derived, so the rib
            // starts as a 4 by 4 section with diameter 4.
            Data.Length = 4;
            Data.Width = 4;
            Data.Diam = 4;
            // Height follows the body's WCS height, or reads 2 if that is 0.1 or less.
            Data.Height = Data.RibBox.WcsHeight;

            return Data;
        }

        /// <summary>
        /// 根据body获取数据
        /// </summary>
        /// <param name="bodyTag"></param>
        /// <returns></returns>
        public static RibStrengthenSideData GetData(Tag bodyTag)
        {
            // Each analysis object serves one body and one call.
            RibBaseDataAnalysis AnalysisData = new RibBaseDataAnalysis(bodyTag);
            return AnalysisData.GetTopData();
        }
    }


    /// <summary>
    /// 计算RibBase数据的类
    /// </summary>
    public class RibBaseDataAnalysis
    {

        //构造函数
        public RibBaseDataAnalysis(Tag bodyTag)
        {
            this._BodyTag = bodyTag;
        }


        /// <summary>
        /// 遍历计算Edge边,确定出筋具运动方向
        /// </summary>
        /// <param name="Faced"></param>
        /// <param name="EdgeTag"></param>
        /// <returns></returns>
        public bool CalcEdge(MtNxHelper.Utils.Data.FaceData Faced, Tag EdgeTag)
        {
            // Only a face whose Direction Z rounds to 1 at 4 decimals is used; any other face, or
            // none, gives false and nothing else happens.
            if (Faced == null || Math.Round(Faced.Direction[2], 4) != 1)
            {
                return false;
            }


            try
            {
                Tag[] edgs;
                ufs.Modl.AskFaceEdges(Faced.NxTag, out edgs);
                // 创建一个列表用于存储边数据
                List<CalcEdgeData> CalcEdgeDatas = new List<CalcEdgeData>();

                // Only straight edges are passed on.
                foreach (Tag edgTag in edgs)
                {
                    Edge edge = NXObjectManager.Get(edgTag) as Edge;
                    if (edge.SolidEdgeType == Edge.EdgeType.Linear)
                    {
                        CalcEdgeDatas.Add(new CalcEdgeData(edge));
                    }
                }

                // With no straight edge, CalcNewWcs is not called, yet true is still returned.
                if (CalcEdgeDatas.Count > 0)
                {
                    var calc = new CalcNewWcs(CalcEdgeDatas, Faced.NxTag);
                    // EdgeTag is passed on unchanged; GetTopData passes Tag.Null.
                    calc.Calc(EdgeTag);
                }

            }
            catch (Exception)
            {
                // Any exception, including one from CalcNewWcs, gives false.
                return false;
            }

            return true;
        }
        /// <summary>
        /// Field initializers run at construction, so ufs is ready even though it is declared below
        /// CalcEdge.
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        // 定义私有变量，用于存储NX的体对象标识符
        private Tag _BodyTag;

        /// <summary>
        /// 获取RibBase题头数据
        /// </summary>
        /// <returns></returns>
        public RibStrengthenSideData GetTopData()
        {
            // A null body gives null; every other path that does not throw returns data, even when
            // no top face was found.
            if (_BodyTag == NXOpen.Tag.Null)
                return null;

            RibStrengthenSideData data = new RibStrengthenSideData();

            #region #获取体的Top面数据、P3、M3
            // 获取体的Top面数据
            FaceData TopFaceData = GetTopFace();

            Part work = NXOpen.Session.GetSession().Parts.Work;
            // The origin is read before CalcEdge and the orientation after it, so the rib frame
            // keeps the current WCS origin but takes whatever orientation is in place once
            // CalcEdge has run.
            Point3d originalOri = work.WCS.Origin;
            bool IsHaveEdge = CalcEdge(TopFaceData, Tag.Null);
            data.P3 = originalOri;
            data.M3 = work.WCS.CoordinateSystem.Orientation.Element;
            // Writing both back puts the WCS at exactly P3 and M3 before the box is measured.
            work.WCS.SetOriginAndMatrix(originalOri, data.M3);

            // Box of the whole source body; its Wcs extents feed the rib sizes below.
            data.RibBox = new DetailedBox(_BodyTag, Tag.Null);
            data.BodyTag = _BodyTag;
            data.Topface = TopFaceData;

            #endregion

            // True only when the top face exists, its Direction Z rounds to 1, and CalcEdge ran
            // without error.
            if (IsHaveEdge)
            {
                // The top centre is the box minimum plus half the WCS length and width, at the
                // box's top Z; for example, MinX 100 with WcsLength 20 gives X 110.
                data.TopCenPoint = new Point3d(data.RibBox.MinX + data.RibBox.WcsLength / 2, data.RibBox.MinY + data.RibBox.WcsWidth / 2, data.RibBox.MaxZ);
                data.Length = data.RibBox.WcsLength;
                // With a usable top face, 4 is always added to the WCS width.
                data.Width = data.RibBox.WcsWidth + 4;
            }
            else
            {
                data.TopCenPoint = new Point3d(data.RibBox.MinX + data.RibBox.WcsLength / 2, data.RibBox.MinY + data.RibBox.WcsWidth / 2, data.RibBox.MaxZ);

                // Otherwise 4 goes onto the shorter side, and ties go to width; length 10 with
                // width 20 gives Length 14 and Width 20.
                if (data.RibBox.WcsWidth > data.RibBox.WcsLength)
                {
                    data.Length = data.RibBox.WcsLength + 4;
                    data.Width = data.RibBox.WcsWidth;
                }
                else
                {
                    data.Length = data.RibBox.WcsLength;
                    data.Width = data.RibBox.WcsWidth + 4;
                }
            }

            return data;
        }

        #region 私有方法
        // 获取Top面
        private FaceData GetTopFace()
        {

            try
            {
                Tag[] faces = new Tag[0];
                ufs.Modl.AskBodyFaces(this._BodyTag, out faces);
                List<FaceData> datas = new List<FaceData>();
                foreach (Tag faceTag in faces)
                {

                    // Candidates are bounded planes whose Point is not exactly (0,0,0); a face
                    // with that point is skipped even if it is the highest.
                    FaceData data = new FaceData(faceTag);

                    if (data.FaceType != FaceTypeEnum.BoundedPlane)
                    {
                        continue;
                    }

                    if (data.Point[0] == 0 && data.Point[1] == 0 && data.Point[2] == 0)
                    {
                        continue;
                    }



                    datas.Add(data);
                }
                if (datas.Count > 0)
                {
                    // The Maxz comparer sets the order, and its first face is taken as the top.
                    FaceDataComparer vertex1LocationComparer = new FaceDataComparer(SortTypeEnum.Maxz);
                    datas.Sort(vertex1LocationComparer);
                    return datas[0];
                }
            }
            catch (Exception)
            {
            }
            // Null when no face qualifies or NX throws; CalcEdge then returns false.
            return null;
        }
        #endregion
    }


    /// <summary>
    /// Wraps one straight edge for CalcNewWcs; the constructor stores only the edge, so Length,
    /// vertex1 and vertex2 start at zero.
    /// </summary>
    public class CalcEdgeData
    {
        public CalcEdgeData(Edge edge)
        {
            this._edge = edge;
        }

        public Edge _edge { get; set; }

        public double Length { get; set; }

        public Point3d vertex1 { get; set; }

        public Point3d vertex2 { get; set; }
    }
}
