/*
 * Builds and keeps in sync the solid features of an electrode model in the NX work part: a base
 * block with chamfers and blends, a translucent raw-stock block with its own chamfer, and
 * extrusions pushed out from given faces. Each dimension lives in a named work-part expression.
 * When a feature already exists, a property setter edits that expression and regenerates the
 * model. When it does not, the feature is created with its expression. Property setters, the
 * constructor and the extrusion distance event all go through the same Update* and Clean* methods,
 * which share the feature tags held as fields, where Tag.Null means "not built".
 */
using MtImsLibrary;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeBase
{
    public class ElectrodeGraphic
    {

        #region Property定義

        #region Private 屬性

        #region Private  Variables
        private BlockSize _baseSize;
        private Point3d _baseCenterPosition;
        private double _chamferSize;
        private double _chamferblendSize;
        private double _blendSize;
        private double _rawChamferSize;
        private BlockSize _rawSize;
        private Point3d _rawCenterPosition;
        /// <summary>
        /// Passed to BodyTools to split the block's edges into those that get a chamfer and those
        /// that get a rounding, for both the base and the raw block.
        /// </summary>
        private ChamferDirectionType _chamferType;
        private Matrix3x3 _direction;
        private List<ExtrudeData> _extrudeFaces;
        /// <summary>
        /// Holds whatever was last assigned; the BoxColor getter clamps it to 1..216 and writes the
        /// clamped value back.
        /// </summary>
        private int _boxcolor;
        /// <summary>
        /// Controls translucency of the base's and raw's back faces only; the raw body as a whole
        /// is always made translucent in UpdateAllRaw.
        /// </summary>
        private bool IsTranslucencyOnTheBack;         
        #endregion


        /// <summary>
        /// Feature tags for each built feature; Tag.Null means the feature does not exist yet, so
        /// the next update creates it instead of editing its expression.
        /// </summary>
        private Tag RawTag { get; set; } = Tag.Null;
        private Tag BaseTag { get; set; } = Tag.Null;
        private Tag BlendTag = Tag.Null;
        private Tag ChamferTag = Tag.Null;
        private Tag ChamferBlendTag = Tag.Null;
        private Tag RawChamferTag = Tag.Null;
        /// <summary>
        /// UF session used for feature queries, deletion, colour, translucency and model
        /// regeneration.
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();


        /// <summary>
        /// Expression names owned by the features. Because they are fixed, creating a feature first
        /// deletes any expression of the same name in the work part, so instances working in the
        /// same part address the same expressions.
        /// </summary>
        private const string ExpBaseOriginPoint = "BaseOriginPoint";
        private const string ExpBaseLength = "BaseLength";
        private const string ExpBaseWidth = "BaseWidth";
        private const string ExpBaseHeight = "BaseHeight";

        private const string ExpChamferSize = "ExpChamferSize";
        private const string ExpBlendSize = "ExpBlendSize";
        private const string ExpChamferBlendSize = "ExpChamferBlendSize";

        private const string ExpRawBaseOriginPoint = "RawBaseOriginPoint";
        private const string ExpRawBaseLength = "RawBaseLength";
        private const string ExpRawBaseWidth = "RawBaseWidth";
        private const string ExpRawBaseHeight = "RawBaseHeight";
        private const string ExpRawChamferSize = "ExpRawChamferSize";


        /// <summary>
        /// Prefix only; UpdateExtrudeGraphic appends each item's list index.
        /// </summary>
        private const string ExpExtrudeDistance = "ExpExtrudeDistance";
        #endregion

        #region Public 公開

        /// <summary>
        /// 基底方塊尺寸
        /// </summary>
        public BlockSize BaseSize
        {
            get
            {
                return _baseSize;
            }

            set
            {
                // Compared with Equals, so assigning an equal size does no rebuild; a different
                // size rebuilds only the base side, leaving raw and colour as they are.
                if (!_baseSize.Equals(value))
                {
                    _baseSize = value;
                    UpdateAllBase();
                }
            }
        }
        /// <summary>
        /// 基底方塊中心座標
        /// </summary>
        public Point3d BaseCenterPosition
        {
            get
            {
                return _baseCenterPosition;
            }
            set
            {
                if (!_baseCenterPosition.Equals(value))
                {
                    _baseCenterPosition = value;
                    UpdateAllBase();
                }
            }
        }
        /// <summary>
        /// 倒角標註
        /// </summary>
        public double ChamferSize
        {
            get
            {
                return _chamferSize;
            }

            set
            {
                if (_chamferSize != value)
                {
                    _chamferSize = value;
                    // Unlike the other base dimensions, this setter runs UpdateAllGraphic, so the
                    // raw block and colour are refreshed too.
                    UpdateAllGraphic();
                }

            }
        }
        /// <summary>
        /// 導角倒圓角標註
        /// </summary>
        public double ChamferBlendSize
        {
            get
            {
                return _chamferblendSize;
            }

            set
            {
                if (_chamferblendSize != value)
                {
                    _chamferblendSize = value;
                    // Only the base side is refreshed; the raw chamfer depends on RawChamferSize
                    // instead.
                    UpdateAllBase();
                }

            }
        }
        /// <summary>
        /// 倒圓角標註
        /// </summary>
        public double BlendSize
        {
            get
            {
                return _blendSize;
            }

            set
            {
                if (_blendSize != value)
                {
                    _blendSize = value;
                    UpdateAllBase();
                }

            }
        }
        /// <summary>
        /// 生料方塊尺寸
        /// </summary>
        public BlockSize RawSize
        {
            get
            {
                return _rawSize;
            }

            set
            {
                if (!_rawSize.Equals(value))
                {
                    _rawSize = value;
                    // Refreshes only the raw block and its chamfer; the base is untouched.
                    UpdateAllRaw();
                }
            }
        }
        /// <summary>
        /// 生料方塊中心座標
        /// </summary>
        public Point3d RawCenterPosition
        {
            get
            {
                return _rawCenterPosition;
            }

            set
            {
                if (!_rawCenterPosition.Equals(value))
                {
                    _rawCenterPosition = value;
                    UpdateAllRaw();
                }
            }
        }
        /// <summary>
        /// 倒角方向
        /// </summary>
        public ChamferDirectionType ChamferType
        {
            get
            {
                return _chamferType;
            }

            set
            {
                if (_chamferType != value)
                {
                    _chamferType = value;
                    // 更新倒角，倒角倒圓角，倒圓角時，倒角方向改變，會使這些特徵不知道在哪個邊上，所以必須先刪除它
                    CleanRawChamferGraphic();
                    CleanChamferGraphic();
                    CleanChamferBlendGraphic();
                    CleanBlendGraphic();
                    UpdateAllGraphic();

                }
            }
        }
        /// <summary>
        /// 生料倒角尺寸
        /// </summary>
        public double RawChamferSize
        {
            get
            {
                return _rawChamferSize;
            }

            set
            {
                if (_rawChamferSize != value)
                {
                    _rawChamferSize = value;
                    UpdateAllRaw();
                }
            }
        }
        /// <summary>
        /// 方向
        /// </summary>
        public Matrix3x3 Direction
        {
            get
            {
                return _direction;
            }

            set
            {
                if (!_direction.Equals(value))
                {
                    _direction = value;
                    // Block orientation is fixed when CreateBlock commits the feature and is not
                    // held in an expression, so a new direction deletes everything and rebuilds
                    // rather than editing expressions.
                    CleanAllGraphic();
                    UpdateAllGraphic();
                }

            }
        }
        /// <summary>
        /// tag識別符
        /// </summary>
        public Tag Base_body_tag { get; set; }
        public Tag Base_BackFace_tag { get; set; }
        public Tag Raw_body_tag { get; set; }
        public Tag Raw_BackFace_tag { get; set; }

        /// <summary>
        /// 伸出方塊列表
        /// </summary>
        public List<ExtrudeData> ExtrudeFaces
        {
            get { return _extrudeFaces; }
            set
            {
                // Reference comparison: assigning the same list instance, even with changed
                // contents, does not trigger an update.
                if (_extrudeFaces != value)
                {
                    _extrudeFaces = value;
                    UpdateExtrudeGraphic();

                }

            }
        }
        /// <summary>
        /// 方塊顏色
        /// </summary>
        public int BoxColor
        {
            get
            {
                // Clamps stored colour into 1..216, e.g. an unset 0 reads as 1 and 300 reads as
                // 216.
                if (_boxcolor < 1) _boxcolor = 1;
                else if (_boxcolor > 216) _boxcolor = 216;
                return _boxcolor;
            }

            set
            {
                if (_boxcolor != value)
                {
                    _boxcolor = value;
                    UpdateColor();
                }
            }
        }
        #endregion

        #endregion

        #region Property Changed 事件

        /// <summary>
        /// One extrusion: the face to extrude, the feature built from it, and the expression
        /// holding its distance; distance changes are reported to ElectrodeGraphic through
        /// DistanceChanged.
        /// </summary>
        public class ExtrudeData
        {
            private double extrudeDistance;
            public event EventHandler<EventArgs> DistanceChanged;

            public double ExtrudeDistance
            {
                get { return extrudeDistance; }
                set
                {
                    // The event fires only on an actual change, so reassigning the same distance
                    // does nothing.
                    if (extrudeDistance != value)
                    {
                        extrudeDistance = value;

                        DistanceChanged?.Invoke(this, new EventArgs());

                    }
                }
            }
            /// <summary>
            /// 同方向的面群TAG
            /// </summary>
            public Tag ExtrudeFace { get; set; }

            /// <summary>
            /// 伸出本體TAG
            /// </summary>
            public Tag ExtrudeFeature { get; set; }


            /// <summary>
            /// 長度名稱
            /// </summary>
            public string ExpressionName { get; set; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Fields are assigned directly, bypassing the setters, so no partial rebuild happens per
        /// argument; _boxcolor is never set here, so the first colour applied is 1 from the
        /// clamping getter.
        /// </summary>
        public ElectrodeGraphic(Matrix3x3 direction, BlockSize baseSize, Point3d baseCenterPosition, ChamferDirectionType chamferType, double chamferSize, double chamferBlendSize, double blendSize, Point3d rawCenterPosition, BlockSize rawSize, double rawChamferSize, List<ExtrudeData> extrudeFaces, bool TranslucencyOnTheBack)
        {

            _baseSize = baseSize;
            _baseCenterPosition = baseCenterPosition;
            _direction = direction;
            _extrudeFaces = extrudeFaces;
            _chamferType = chamferType;
            _chamferSize = chamferSize;
            _blendSize = blendSize;
            _rawCenterPosition = rawCenterPosition;
            _rawSize = rawSize;
            _chamferblendSize = chamferBlendSize;
            _rawChamferSize = rawChamferSize;
            IsTranslucencyOnTheBack = TranslucencyOnTheBack;

            // Builds base, raw and colour first, then the extrusions and their DistanceChanged
            // subscriptions.
            UpdateAllGraphic();
            UpdateExtrudeGraphic();
        }
        #endregion

        #region  Public Method

        /// <summary>
        /// 更新所有圖形
        /// </summary>
        private void UpdateAllGraphic()
        {
            // Order matters: UpdateColor reads the body tags that the two base and raw passes set.
            UpdateAllBase();
            UpdateAllRaw();
            UpdateColor();
        }
        /// <summary>
        /// 更新所有基底（基底、導角、倒角、倒角圓角、圓角)
        /// </summary>

        private void UpdateAllBase()
        {
            // UpdateBase may delete the block; the rest runs only if a block exists afterwards.
            UpdateBase();
            if (BaseTag != Tag.Null)
            {
                List<Tag> edgeChamfers, edgeRounds;

                // Chamfers and blends are applied to the body of the block feature, not to the
                // feature itself.
                ufs.Modl.AskFeatBody(BaseTag, out Tag body);
                Base_body_tag = body;
                // Edges are reclassified on every update, but they are only used when a chamfer or
                // blend is being created; existing ones are just resized via expressions.
                BodyTools.GetBodyBySideEdges(ChamferType, body, out edgeChamfers, out edgeRounds);
                UpdateChamfer(edgeChamfers);
                UpdateChamferBlend(edgeRounds);
                UpdateBlendGraphic();
                // Runs after the chamfer and blend features so the back face is taken from the
                // final body.
                Base_BackFace_tag = SetBackFaceTran(body);
            }
        }

        /// <summary>
        /// Finds the first bounded planar face whose WCS direction has a Z component that rounds to
        /// 1 at four decimals (0.99996 passes, 0.9999 does not), optionally makes it fully
        /// translucent, and returns its tag or Tag.Null if none matches.
        /// </summary>
        private Tag SetBackFaceTran(Tag tag)
        {
            Tag BackFace_tag = Tag.Null;
            ufs.Modl.AskBodyFaces(tag, out Tag[] faceTags);
            foreach (Tag itemTag in faceTags)
            {
                var face = new FaceData(itemTag);
                if (face.FaceType == FaceTypeEnum.BoundedPlane && Math.Round(face.WcsDirection[2], 4) == 1)
                {
                    BackFace_tag = itemTag;
                    break;
                }
            }

            // The back face is returned even when translucency is off, so callers still get its
            // tag.
            if (IsTranslucencyOnTheBack && BackFace_tag != Tag.Null)
            {
                ufs.Obj.SetTranslucency(BackFace_tag, 100);
            }

            return BackFace_tag;
        }

        /// <summary>
        /// 更新所有生料（基底、導角、倒角、倒角圓角、圓角)
        /// </summary>

        private void UpdateAllRaw()
        {
            UpdateRaw();
            if (RawTag != Tag.Null)
            {
                List<Tag> edgeChamfers, edgeRounds;
                ufs.Modl.AskFeatBody(RawTag, out Tag body);
                // The raw stock body is always set fully translucent, independent of
                // IsTranslucencyOnTheBack.
                ufs.Obj.SetTranslucency(body, 100);
                Raw_body_tag = body;
                // Uses the same chamfer-type edge split as the base, but only the chamfer edges
                // are used; the round edges are ignored for raw.
                BodyTools.GetBodyBySideEdges(ChamferType, body, out edgeChamfers, out edgeRounds);
                UpdateRawChamfer(edgeChamfers);
                Raw_BackFace_tag = SetBackFaceTran(body);
            }
        }

        private void UpdateRawChamfer(List<Tag> edgeChamfers)
        {
            // A size of exactly zero removes the raw chamfer; any other value builds or resizes
            // it.
            if (this.RawChamferSize == 0)
            {
                CleanRawChamferGraphic();
            }
            else
            {
                if (RawChamferTag == Tag.Null)
                {
                    // With no qualifying edges nothing is built and the tag stays Tag.Null, so a
                    // later update tries again.
                    if (edgeChamfers.Count > 0)
                    {
                        RawChamferTag = CreateChamfer(edgeChamfers.ToArray(), RawChamferSize, ExpRawChamferSize);
                    }

                }
                else
                {
                    var exp = new Dictionary<string, object>();
                    exp.Add(ExpRawChamferSize, RawChamferSize);
                    UpdateExpression(exp);
                }
            }

        }
        /// <summary>
        /// 更新基底
        /// </summary>
        private void UpdateBase()
        {
            // Any dimension exactly zero removes the block and, through CleanBaseGraphic, forgets
            // the chamfer, blend and body tags that hang on it.
            if (BaseSize.Length == 0 || BaseSize.Width == 0 || BaseSize.Height == 0)
            {
                CleanBaseGraphic();

            }
            else
            {
                if (BaseTag == Tag.Null)
                {
                    BaseTag = CreateBlock(BaseCenterPosition, this.BaseSize, ExpBaseOriginPoint, ExpBaseLength, ExpBaseWidth, ExpBaseHeight);
                }
                else
                {
                    // All four expressions are edited, then UpdateExpression regenerates the model
                    // once.
                    var exp = new Dictionary<string, object>();
                    exp.Add(ExpBaseLength, BaseSize.Length);
                    exp.Add(ExpBaseWidth, BaseSize.Width);
                    exp.Add(ExpBaseHeight, BaseSize.Height);
                    // The Point3d value is written as point(x,y,z) into the block's origin-point
                    // expression.
                    exp.Add(ExpBaseOriginPoint, BaseCenterPosition);
                    UpdateExpression(exp);
                }
            }
        }
        /// <summary>
        /// 更新生料圖形
        /// </summary>
        private void UpdateRaw()
        {
            // Same zero rule as the base: one zero dimension removes the raw block and its chamfer
            // tag.
            if (RawSize.Length == 0 || RawSize.Width == 0 || RawSize.Height == 0)
            {
                CleanRawGraphic();

            }
            else
            {
                if (RawTag == Tag.Null)
                {
                    RawTag = CreateBlock(this.RawCenterPosition, this.RawSize, ExpRawBaseOriginPoint, ExpRawBaseLength, ExpRawBaseWidth, ExpRawBaseHeight);
                }
                else
                {
                    var exp = new Dictionary<string, object>();

                    exp.Add(ExpRawBaseLength, RawSize.Length);
                    exp.Add(ExpRawBaseWidth, RawSize.Width);
                    exp.Add(ExpRawBaseHeight, RawSize.Height);
                    exp.Add(ExpRawBaseOriginPoint, RawCenterPosition);
                    UpdateExpression(exp);
                }
            }
        }
        /// <summary>
        /// 更新倒角圖形
        /// </summary>
        private void UpdateChamfer(List<Tag> edgeChamfers)
        {
            // Zero removes the base chamfer; otherwise it is built on the chamfer edges or resized
            // through ExpChamferSize.
            if (this.ChamferSize == 0)
            {
                CleanChamferGraphic();
            }
            else
            {
                if (ChamferTag == Tag.Null)
                {
                    // No chamfer edges means no feature; the next update retries.
                    if (edgeChamfers.Count > 0)
                    {
                        ChamferTag = CreateChamfer(edgeChamfers.ToArray(), ChamferSize, ExpChamferSize);
                    }

                }
                else
                {
                    var exp = new Dictionary<string, object>();
                    exp.Add(ExpChamferSize, ChamferSize);
                    UpdateExpression(exp);
                }
            }

        }
        /// <summary>
        /// 更新導角倒圓角
        /// </summary>
        private void UpdateChamferBlend(List<Tag> edgeRounds)
        {
            // Zero removes the chamfer-side rounding; otherwise it is built on the round edges
            // from the chamfer-type split or resized via its expression.
            if (this.ChamferBlendSize == 0)
            {
                CleanChamferBlendGraphic();
            }
            else
            {
                if (ChamferBlendTag == Tag.Null)
                {
                    if (edgeRounds.Count > 0)
                    {
                        ChamferBlendTag = CreateBlends(edgeRounds.ToArray(), ChamferBlendSize, ExpChamferBlendSize);
                    }
                }
                else
                {
                    var exp = new Dictionary<string, object>();
                    exp.Add(ExpChamferBlendSize, ChamferBlendSize);
                    UpdateExpression(exp);
                }
            }



        }
        /// <summary>
        /// 更新圓角圖形
        /// </summary>
        private void UpdateBlendGraphic()
        {
            if (this.BlendSize == 0)
            {
                CleanBlendGraphic();
            }
            else
            {
                if (BlendTag == Tag.Null)
                {
                    // Edges for the general blend come from GetBodyByDatumEdges on the current
                    // base body, not from the chamfer-type split; no count check is made before
                    // CreateBlends.
                    List<Tag> edges;
                    ufs.Modl.AskFeatBody(BaseTag, out Tag body);
                    BodyTools.GetBodyByDatumEdges(body, out edges);


                    BlendTag = CreateBlends(edges.ToArray(), BlendSize, ExpBlendSize);
                }
                else
                {
                    var exp = new Dictionary<string, object>();
                    exp.Add(ExpBlendSize, BlendSize);
                    UpdateExpression(exp);
                }
            }

        }


        /// <summary>
        /// 更新伸出本體圖形
        /// </summary>
        private void UpdateExtrudeGraphic()
        {
            // Expression names follow list position: the first item gets ExpExtrudeDistance0, the
            // third ExpExtrudeDistance2, so reordering the list changes which expression an item
            // is tied to.
            int extrudeIndex = 0;
            foreach (var item in ExtrudeFaces)
            {
                // Subscribes ElectrodeGraphic to each item so later distance changes go to
                // Item_DistanceChanged.
                item.DistanceChanged += Item_DistanceChanged;
                item.ExpressionName = ExpExtrudeDistance + extrudeIndex.ToString();
                extrudeIndex += 1;

                // Only positive distances are extruded, and only when no feature exists yet;
                // existing features are left as they are here.
                if (item.ExtrudeDistance > 0 && item.ExtrudeFeature == Tag.Null)
                {
                    List<Face> faces = new List<Face>();
                    faces.Add(NXOpen.Utilities.NXObjectManager.Get(item.ExtrudeFace) as NXOpen.Face);
                    // Extrudes along the Z axis of Direction, from 0 to the distance held in the
                    // item's named expression.
                    var body = BodyTools.GetExtrudBodyFeature(faces.ToArray(), new NXOpen.Vector3d(this.Direction.Zx, this.Direction.Zy, this.Direction.Zz), "0", 0, item.ExpressionName, item.ExtrudeDistance);
                    if (body != null)
                    {
                        item.ExtrudeFeature = body.Tag;
                    }
                }
            }
        }



        /// <summary>
        /// 伸出長度變更事件
        /// </summary>
        private void Item_DistanceChanged(object sender, EventArgs e)
        {
            // Deletes the extrusion when the distance falls to zero or below, creates one when a
            // positive distance has no feature, and otherwise edits its expression. Trace: 5 to 0
            // deletes it; 0 to 3 creates it; 3 to 7 edits ExpressionName to 7.
            var data = sender as ExtrudeData;
            if (data.ExtrudeDistance <= 0)
            {
                if (data.ExtrudeFeature != Tag.Null)
                {
                    CleanExtrudeGraphic(data.ExtrudeFeature);
                    data.ExtrudeFeature = Tag.Null;
                }
            }
            // Checked after the possible delete above, so a feature just removed is not edited.
            if (data.ExtrudeFeature == Tag.Null)
            {
                if (data.ExtrudeDistance > 0)
                {
                    List<Face> faces = new List<Face>();
                    faces.Add(NXOpen.Utilities.NXObjectManager.Get(data.ExtrudeFace) as NXOpen.Face);
                    var body = BodyTools.GetExtrudBodyFeature(faces.ToArray(), new NXOpen.Vector3d(this.Direction.Zx, this.Direction.Zy, this.Direction.Zz), "0", 0, data.ExpressionName, data.ExtrudeDistance);
                    if (body != null)
                    {
                        data.ExtrudeFeature = body.Tag;
                    }
                }
            }
            else
            {
                // Reached only with a live feature, which implies a positive distance, since
                // non-positive distances were deleted above.
                var exp = new Dictionary<string, object>();
                exp.Add(data.ExpressionName, data.ExtrudeDistance);
                UpdateExpression(exp);
            }
        }

        /// <summary>
        /// 清理所有圖形
        /// </summary>
        public void CleanAllGraphic()
        {
            // Extrusions are deleted before the blocks. Their tags on the items are cleared
            // here.
            foreach (var expData in ExtrudeFaces)
            {
                CleanExtrudeGraphic(expData.ExtrudeFeature);
                expData.ExtrudeFeature = Tag.Null;
            }
            CleanBaseGraphic();
            CleanRawGraphic();
        }

        /// <summary>
        /// 清除伸出本體圖形
        /// </summary>
        /// <param name="tag"></param>
        private void CleanExtrudeGraphic(Tag tag)
        {
            if (tag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { tag });
            }

        }
        /// <summary>
        /// 清除基底圖形
        /// </summary>
        private void CleanBaseGraphic()
        {
            // Deleting the block feature goes with resetting the chamfer, blend, body and
            // back-face tags, so the next UpdateAllBase builds them anew instead of editing
            // expressions of features that hung on the removed block.
            if (BaseTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { BaseTag });
                BaseTag = Tag.Null;
                ChamferTag = Tag.Null;
                ChamferBlendTag = Tag.Null;
                BlendTag = Tag.Null;
                Base_body_tag = Tag.Null;
                Base_BackFace_tag = Tag.Null;
            }
        }
        /// <summary>
        /// 清除生料圖形
        /// </summary>
        public void CleanRawGraphic()
        {
            // Public so callers can drop the raw stock alone; also resets the raw chamfer and body
            // tags.
            if (RawTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { RawTag });
                RawTag = Tag.Null;
                RawChamferTag = Tag.Null;
                Raw_body_tag = Tag.Null;
                Raw_BackFace_tag = Tag.Null;
            }
        }
        /// <summary>
        /// 清除圓角圖形
        /// </summary>
        private void CleanBlendGraphic()
        {
            if (BlendTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { BlendTag });
                BlendTag = Tag.Null;
            }
        }
        /// <summary>
        /// 清除倒角圖形
        /// </summary>
        private void CleanChamferGraphic()
        {
            if (ChamferTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { ChamferTag });
                ChamferTag = Tag.Null;
            }
        }
        /// <summary>
        /// 清除生料倒角圖形
        /// </summary>
        private void CleanRawChamferGraphic()
        {
            if (RawChamferTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { RawChamferTag });
                RawChamferTag = Tag.Null;
            }
        }
        /// <summary>
        /// 清除導角倒圓角圖形
        /// </summary>
        private void CleanChamferBlendGraphic()
        {
            if (ChamferBlendTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { ChamferBlendTag });
                ChamferBlendTag = Tag.Null;
            }
        }



        /// <summary>
        /// 清除運算式
        /// </summary>
        private void DeleteExpressions(List<string> expressions)
        {

            // For each name, scans the work part's expressions and deletes the match, so a
            // following CreateExpression does not collide with a leftover of the same name.
            foreach (var exp in expressions)
            {

                foreach (Expression body in NXOpen.Session.GetSession().Parts.Work.Expressions)
                {
                    if (body.Name == exp)
                    {
                        NXOpen.Expression en = NXOpen.Session.GetSession().Parts.Work.Expressions.FindObject(exp);
                        if (en != null)
                        {
                            NXOpen.Session.GetSession().Parts.Work.Expressions.Delete(en);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Edits each named expression to its new value, silently skipping names not found in the
        /// work part, then regenerates the model once at the end.
        /// </summary>
        private void UpdateExpression(Dictionary<string, Object> keyValues)
        {
            foreach (var keyValue in keyValues)
            {

                NXOpen.Unit unit = null;
                NXOpen.Expression exp = NXOpen.Session.GetSession().Parts.Work.Expressions.FindObject(keyValue.Key);
                if (exp != null)
                {
                    // Point3d values must be written as point(x,y,z); every other value is written
                    // with ToString, e.g. 12.5 becomes "12.5".
                    if (keyValue.Value.GetType() == typeof(Point3d))
                    {
                        var point = (Point3d)keyValue.Value;
                        NXOpen.Session.GetSession().Parts.Work.Expressions.EditWithUnits(exp, unit, string.Format("point({0},{1},{2})", point.X, point.Y, point.Z));

                    }
                    else
                    {
                        NXOpen.Session.GetSession().Parts.Work.Expressions.EditWithUnits(exp, unit, keyValue.Value.ToString());

                    }
                }
            }


            // One regeneration after all edits, so dependent chamfers and blends follow the new
            // sizes together.
            ufs.Modl.Update();
        }

        /// <summary>
        /// 建立方塊 BaseOriginPoint='point(0,0,0)',length='100'
        /// </summary>
        /// <returns></returns>
        private Tag CreateBlock(Point3d point, BlockSize size, string baseOriginPoint, string baseLength, string baseWidth, string baseHeight)
        {
            // Creates the block from freshly made expressions, e.g. "BaseOriginPoint=point(1,2,3)"
            // and "BaseLength=100", so later edits to those expressions move and resize it.
            BlockFeatureBuilder blockFeatureBuilder1 = null;
            try
            {
                // Removes expressions left from a previously deleted block with the same names
                // before recreating them.
                DeleteExpressions(new List<string>() { baseOriginPoint, baseLength, baseWidth, baseHeight });
                Part part = NXOpen.Session.GetSession().Parts.Work;
                Expression point1 = part.Expressions.CreateExpression("Point", string.Format("{0}=point({1},{2},{3})", baseOriginPoint, point.X, point.Y, point.Z));
                Expression length = part.Expressions.CreateExpression("Number", string.Format("{0}={1}", baseLength, size.Length));
                Expression width = part.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", baseWidth, size.Width));
                Expression height = part.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", baseHeight, size.Height));


                NXOpen.Features.Feature nullFeature = null;
                blockFeatureBuilder1 = part.Features.CreateBlockFeatureBuilder(nullFeature);



                // The origin point is driven by the point expression and updates after modelling,
                // so editing that expression moves the block.
                NXOpen.Point originPoint = part.Points.CreatePoint(point1, SmartObject.UpdateOption.AfterModeling);
                blockFeatureBuilder1.OriginPoint = originPoint;

                // Dimensions are set by expression name, which ties the block to those expressions
                // rather than to fixed numbers.
                blockFeatureBuilder1.SetHeight(baseHeight);
                blockFeatureBuilder1.SetLength(baseLength);
                blockFeatureBuilder1.SetWidth(baseWidth);
                // X and Y axes come from the first two rows of Direction; the extrusions use the
                // third row as their direction.
                blockFeatureBuilder1.SetOrientation(new NXOpen.Vector3d(this.Direction.Xx, this.Direction.Xy, this.Direction.Xz), new NXOpen.Vector3d(this.Direction.Yx, this.Direction.Yy, this.Direction.Yz));

                NXOpen.Features.Feature feature1 = null;
                feature1 = blockFeatureBuilder1.CommitFeature();
                return feature1.Tag;
            }
            catch (Exception ex)
            {
                // On any failure an error box is shown and Tag.Null is returned, so callers treat
                // the block as absent; the builder is destroyed in either case.
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Base", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return Tag.Null;
            }
            finally
            {
                if (blockFeatureBuilder1 != null) blockFeatureBuilder1.Destroy();
            }
        }
        /// <summary>
        /// 創建圓角
        /// </summary>
        /// <param name="edgeTag">邊線TAG</param>
        /// <param name="r">圓角值</param>
        /// <param name="expressionName">標註名稱</param>
        /// <returns></returns>
        private Tag CreateBlends(Tag[] edgeTag, double r, string expressionName)
        {
            // Creates the radius expression, then builds a blend whose radius refers to that
            // expression by name, so UpdateExpression can resize it later. Failures while creating
            // the expression are outside the try and reach the caller.
            DeleteExpressions(new List<string>() { expressionName });
            Expression blendSize = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", expressionName, r));
            try
            {
                // Returns the new feature tag; on an exception an error box is shown and Tag.Null
                // is returned.
                ufs.Modl.CreateBlend(expressionName, edgeTag, 0, 0, 0, 0.01, out Tag nullTag);
                return nullTag;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Base", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return Tag.Null;
            }
        }
        /// <summary>
        /// 創建倒角
        /// </summary>
        /// <param name="faceTag">邊線TAG</param>
        /// <param name="Chamfer">倒角值</param>
        /// <param name="expressionName">標註名稱</param>
        /// <returns></returns>
        private Tag CreateChamfer(Tag[] faceTag, double Chamfer, string expressionName)
        {
            try
            {
                // Creates the size expression and a chamfer whose first offset refers to it by
                // name, with the angle given as 45, so later expression edits resize it.
                DeleteExpressions(new List<string>() { expressionName });
                Expression chamferSize = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", expressionName, Chamfer));
                int nr_edges = 1;
                // Returns the new feature tag; any failure shows an error box and yields Tag.Null.
                ufs.Modl.CreateChamfer(nr_edges, expressionName, Chamfer.ToString(), "45", faceTag, out Tag nullTag);
                return nullTag;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Base", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return Tag.Null;
            }

        }
        /// <summary>
        /// 創建伸出方塊
        /// </summary>
        /// <param name="edge_blks">邊線TAG</param>
        /// <param name="extrudeDistance">伸出長度</param>
        /// <param name="expressionName">標註名稱</param>
        /// <returns></returns>
        private Tag CreateExtrude(Tag[] edge_blks, double extrudeDistance, string expressionName)
        {
            DeleteExpressions(new List<string>() { expressionName });
            Expression extrudeDist = NXOpen.Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", expressionName, extrudeDistance));

            ufs.Modl.CreateExtruded(edge_blks, "0", new string[] { "0", expressionName }, new double[] { 0, 0, 0 }, new double[] { Direction.Zx, Direction.Zy, Direction.Zz }, FeatureSigns.Nullsign, out Tag[] outTag);


            return outTag[0];
        }


        /// <summary>
        /// 更新顏色
        /// </summary>
        private void UpdateColor()
        {
            // Applies the clamped BoxColor to whichever of the base and raw bodies currently
            // exist.
            if (Base_body_tag != Tag.Null)
            {
                ufs.Obj.SetColor(Base_body_tag, BoxColor);
            }
            if (Raw_body_tag != Tag.Null)
            {
                ufs.Obj.SetColor(Raw_body_tag, BoxColor);
            }
        }
        #endregion
    }
}
