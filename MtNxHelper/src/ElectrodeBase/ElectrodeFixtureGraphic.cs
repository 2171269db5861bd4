/*
 * Builds a fixture stack above an electrode on its layer. A clamping fixture goes at the center
 * point, then an extension rod at the fixture's top Z, then an EDM head at the top of whichever of
 * those is highest. For each part, the change flag in ElectrodeFixtureData decides between
 * deleting and loading it again or moving the existing body from its stored point to the new one.
 * Loading imports the template part file in the current WCS orientation and adopts the imported
 * body found by its attribute. A fixture without a usable template is drawn as a generated box
 * instead. All tags, points and flags live in the shared ElectrodeFixtureData.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using MtEntity.Config;
using MtNxHelper.ElectrodeTools;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using System;
using static MtNxHelper.ElectrodeTools.CreateBlockGraphic;
using Tag = NXOpen.Tag;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 模架图形工具
    /// </summary>
    public class ElectrodeFixtureGraphic
    {
        /// <summary>
        /// 放电退刀图层
        /// </summary>
        private int EleLayer = 246;
        /// <summary>
        /// 电极长
        /// </summary>
        private double EleLength;
        /// <summary>
        /// 电极宽
        /// </summary>
        private double EleWidth;

        /// <summary>
        /// 模架数据
        /// </summary>
        private ElectrodeFixtureData FixtureData;
        /// <summary>
        /// 电极夹绘制
        /// </summary>
        private CreateBlockGraphic cBlockGDI;

        /// <summary>
        /// UF会话
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        /// <summary>
        /// 创建模架图形工具
        /// </summary>
        public ElectrodeFixtureGraphic(CreateElectrodeBaseData Data)
        {
            EleLength = Data.BaseLength;
            EleWidth = Data.BaseWidth;
            FixtureData = Data.FixtureData;
        }
        /// <summary> 
        ///  模架图形工具
        /// </summary>
        /// <param name="length">电极长</param>
        /// <param name="width">电极宽</param>
        /// <param name="fixtureData">模架数据</param>
        /// <param name="elelayer">模架图层</param>
        public ElectrodeFixtureGraphic(double length, double width, ElectrodeFixtureData fixtureData,int elelayer)
        {
            EleLength = length;
            EleWidth = width;
            FixtureData = fixtureData;
            EleLayer = elelayer;
        }
        /// <summary>
        /// 绘制模架电极夹
        /// </summary>
        public void DwgClampingBlock(bool IsDwg, double[] CenterPoint)
        {
            // Without three coordinates nothing is drawn or deleted.
            if (CenterPoint == null || CenterPoint.Length < 3)
                return;
            try
            {
                if (!IsDwg)
                {
                    // Turning drawing off removes the fixture, extension rod and EDM head.
                    FixtureData.DelFixtureTag();
                    DelEDMHeadtag();
                    return;
                }
                double[] tpA = CenterPoint;
                // GetClapingBody returns true unless the layer scan throws. A pending change
                // therefore normally deletes the current fixture, including a clamping body the
                // scan has just adopted, then imports the template or, failing that, creates a
                // box. If the scan throws, the else branch treats the fixture as unchanged.
                if (FixtureData.IsChangeFixture && GetClapingBody(null, EleLayer))
                {
                    FixtureData.DelFixtureTag();
                    // Clearing cBlockGDI makes CreateFixtureBlock build a fresh box rather than
                    // update the deleted one.
                    cBlockGDI = null;
                    if (!ClampingLoad(tpA))
                    {
                        CreateFixtureBlock(tpA);
                    }
                }
                else
                {
                    if (FixtureData.ElectrodeFixture != null)
                    {
                        // Equals on double[] compares references, so any new array, even with the
                        // same coordinates, causes a move from the stored point.
                        if (FixtureData.FixturePoint != null && !FixtureData.FixturePoint.Equals(tpA))
                            BodyTools.MoveBodytag(FixtureData.FixtureTag, FixtureData.FixturePoint, tpA);
                    }
                    else
                    {
                        // Without a template the box is created or, when cBlockGDI still has a
                        // body, resized and repositioned.
                        CreateFixtureBlock(tpA);
                    }
                    FixtureData.FixturePoint = tpA;
                }

                // The next part sits at the same X and Y and at the top of the fixture's WCS box.
                // For a center of (10, 20, 0) and a fixture top at 42, the rod point is (10, 20,
                // 42).
                DetailedBox FixtureBody = new DetailedBox(FixtureData.FixtureTag, Tag.Null);
                tpA = new double[] { tpA[0], tpA[1], FixtureBody.WcsMaxZ };
                if (FixtureData.IsChangeLongPole)
                {
                    FixtureData.DelLongPoleTag();
                    // When the rod loads, the EDM head is stacked on the rod's top instead of the
                    // fixture's.
                    if (ClampLengthenLoad(tpA))
                    {
                        FixtureBody = new DetailedBox(FixtureData.LongPoleTag, Tag.Null);
                        tpA = new double[] { tpA[0], tpA[1], FixtureBody.WcsMaxZ };

                    }
                }
                else
                {
                    if (FixtureData.LongPolePoint != null && !FixtureData.LongPolePoint.Equals(tpA))
                        BodyTools.MoveBodytag(FixtureData.LongPoleTag, FixtureData.LongPolePoint, tpA);
                    // The point is stored even when there is no rod, and the head point moves up
                    // to the rod's top only when a rod tag exists.
                    FixtureData.LongPolePoint = tpA;

                    if (FixtureData.LongPoleTag != Tag.Null)
                    {
                        FixtureBody = new DetailedBox(FixtureData.LongPoleTag, Tag.Null);
                        tpA = new double[] { tpA[0], tpA[1], FixtureBody.WcsMaxZ };
                    }
                }

                // A changed head is deleted and reloaded at the top point; otherwise the existing
                // head is moved from its stored point.
                if (FixtureData.IsChangeEDM_Head)
                {
                    FixtureData.DelEDMHeadtag();
                    EDMHeadLoad(tpA);
                }
                else
                {
                    if (FixtureData.EDMHeadPoint != null && !FixtureData.EDMHeadPoint.Equals(tpA))
                        BodyTools.MoveBodytag(FixtureData.EDMHeadTag, FixtureData.EDMHeadPoint, tpA);
                    FixtureData.EDMHeadPoint = tpA;
                }
            }
            catch (System.Exception)
            {
            }

        }

        #region 绘制模架
        /// <summary>
        /// 夹加载
        /// </summary>
        /// <param name="tpA"></param>  
        private bool ClampingLoad(double[] tpA)
        {
            // Returns false only when there is no template or its part file is missing, which
            // sends the caller to CreateFixtureBlock.
            if (FixtureData.ElectrodeFixture != null)
            {
                string path = MtNxHelper.Utils.PubTools.GetFileTemplatePath(FixtureData.ElectrodeFixture.FixturePrtPath);

                if (!System.IO.File.Exists(path))
                    return false;

                NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
                Matrix3x3 Workmatrix = workPart.WCS.CoordinateSystem.Orientation.Element;

                // Compared after rounding to two decimals. A wider-than-long electrode, for
                // example width 30 and length 20, reads the WCS orientation turned by -90 degrees
                // about Z and then turns the WCS back, so only the import uses the turned axes.
                if (Math.Round(EleWidth, 2) > Math.Round(EleLength, 2))
                {
                    workPart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, -90);
                    Workmatrix = workPart.WCS.CoordinateSystem.Orientation.Element;
                    workPart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 90);
                }

                try
                {
                    // The work layer is switched to EleLayer before importing.
                    if (!(workPart.Layers.WorkLayer == EleLayer))
                    {
                        workPart.Layers.SetState(EleLayer, NXOpen.Layer.State.WorkLayer);
                    }
                    double[] tp1Work = new double[3];
                    // tpA is converted with GetAbsPoint to the import origin, and the nine matrix
                    // entries are passed row by row as the import orientation.
                    tp1Work = MtNxHelper.Utils.CalcTools.GetAbsPoint(tpA);
                    NXOpen.UF.ImportPartModes importPartModes = new NXOpen.UF.ImportPartModes
                    {
                        layer_mode = 1,
                    };
                    ufs.Part.Import(path, ref importPartModes, new double[] { Workmatrix.Xx, Workmatrix.Xy, Workmatrix.Xz, Workmatrix.Yx, Workmatrix.Yy, Workmatrix.Yz, Workmatrix.Zx, Workmatrix.Zy, Workmatrix.Zz }, tp1Work, 1, out Tag obj);
                    // The imported fixture is then searched for on layer 246 and adopted with tpA
                    // as its stored point.
                    return GetClapingBody(tpA, 246);
                }
                catch (Exception ex)
                {
                }
                // An import failure still returns true, so no box is generated in that case.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取夹体
        /// </summary>
        /// <param name="newPtA"></param>
        /// <param name="clamplayer"></param>
        private bool GetClapingBody(double[] newPtA, int clamplayer)
        {
            try
            {
                // Takes the first body on the layer that carries the "Clamping" attribute. True is
                // returned also when none is found; false comes only when the scan throws.
                NXOpen.NXObject[] objsOnLayer = NXOpen.Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(clamplayer);
                foreach (NXOpen.NXObject item in objsOnLayer)
                {
                    if (item is NXOpen.Body)
                    {
                        if (MtNxHelper.Utils.PropertyTool.CheckPropertyExist(item.Tag, "Clamping"))
                        {
                            if (newPtA == null)
                            {
                                // With no point given, it is derived from the body's WCS box:
                                // center in X and Y, bottom in Z. A box spanning X 0..50, Y 0..40
                                // and Z 5..47 gives (25, 20, 5).
                                DetailedBox detailedBox = new DetailedBox(item.Tag, Tag.Null);
                                newPtA = new double[] { detailedBox.WcsMinX + detailedBox.WcsLength / 2, detailedBox.WcsMinY + detailedBox.WcsWidth / 2, detailedBox.WcsMinZ };
                            }

                            NXOpen.Body clamping = (NXOpen.Body)item;
                            // The adopted body is moved to EleLayer, made visible, colored with
                            // the fixture translucency and tagged with "ClampingBlock", and the
                            // change flag is cleared.
                            clamping.Layer = EleLayer;
                            clamping.Unblank();
                            FixtureData.FixtureTag = item.Tag;
                            FixtureData.FixturePoint = newPtA;
                            FixtureData.IsChangeFixture = false;
                            MtNxHelper.Utils.SolidColorTool.SetObjColor(FixtureData.FixtureTag, 0, FixtureData.FixtureTranslucency);
                            MtNxHelper.Utils.PropertyTool.SetAttribute(FixtureData.FixtureTag, "ClampingBlock", "");
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 扩展延长
        /// </summary>
        /// <param name="tpA"></param>
        private bool ClampLengthenLoad(double[] tpA)
        {
            // Returns false when there is no rod template or its part file is missing; the caller
            // then keeps the fixture top as the head's base.
            if (FixtureData.LongPole == null)
                return false;
            string path = MtNxHelper.Utils.PubTools.GetFileTemplatePath(FixtureData.LongPole.FixturePrtPath);

            if (!System.IO.File.Exists(path))
                return false;
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            Matrix3x3 workMatrix = workPart.WCS.CoordinateSystem.Orientation.Element;
            try
            {

                double[] location = new double[3];
                // tpA is mapped from WCS to absolute coordinates for the import location.
                ufs.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, tpA, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, location);
                NXOpen.UF.ImportPartModes importPartModes = new NXOpen.UF.ImportPartModes
                {
                    layer_mode = 1,
                };
                ufs.Part.Import(path, ref importPartModes, new double[] { workMatrix.Xx, workMatrix.Xy, workMatrix.Xz, workMatrix.Yx, workMatrix.Yy, workMatrix.Yz, workMatrix.Zx, workMatrix.Zy, workMatrix.Zz }, location, 1, out Tag obj);
                // Objects on layer 246 are listed right after import, before the work layer
                // switch, and the first body with "ClampLengthen" becomes the rod. True is
                // returned even when none is found or the import throws.
                var objsOnLayer = NXOpen.Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(246);
                if (!(workPart.Layers.WorkLayer == EleLayer))
                {
                    workPart.Layers.SetState(EleLayer, NXOpen.Layer.State.WorkLayer);
                }
                foreach (NXOpen.NXObject item in objsOnLayer)
                {
                    if (item is NXOpen.Body)
                    {
                        if (MtNxHelper.Utils.PropertyTool.CheckPropertyExist(item.Tag, "ClampLengthen"))
                        {
                            NXOpen.Body clamping = (NXOpen.Body)item;
                            clamping.Layer = EleLayer;
                            clamping.Unblank();
                            FixtureData.LongPoleTag = item.Tag;
                            FixtureData.LongPolePoint = tpA;
                            FixtureData.IsChangeLongPole = false;
                            MtNxHelper.Utils.SolidColorTool.SetObjColor(FixtureData.LongPoleTag, 0, FixtureData.LongPoleTranslucency);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return true;
        }
        /// <summary>
        /// EDM头
        /// </summary>
        /// <param name="tpA"></param>
        private void EDMHeadLoad(double[] tpA)
        {
            // Does nothing without a head template or an existing part file. Otherwise it imports
            // the same way as ClampLengthenLoad and adopts the first layer-246 body with
            // "EDMHEAD".
            if (FixtureData.EDM_Head == null)
                return;
            string path = MtNxHelper.Utils.PubTools.GetFileTemplatePath(FixtureData.EDM_Head.FixturePrtPath);

            if (!System.IO.File.Exists(path))
                return;
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            Matrix3x3 workMatrix = workPart.WCS.CoordinateSystem.Orientation.Element;
            try
            {

                double[] location = new double[3];
                ufs.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, tpA, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, location);
                NXOpen.UF.ImportPartModes importPartModes = new NXOpen.UF.ImportPartModes
                {
                    layer_mode = 1,
                };
                ufs.Part.Import(path, ref importPartModes, new double[] { workMatrix.Xx, workMatrix.Xy, workMatrix.Xz, workMatrix.Yx, workMatrix.Yy, workMatrix.Yz, workMatrix.Zx, workMatrix.Zy, workMatrix.Zz }, location, 1, out Tag obj);
                var objsOnLayer = NXOpen.Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(246);
                if (!(workPart.Layers.WorkLayer == EleLayer))
                {
                    workPart.Layers.SetState(EleLayer, NXOpen.Layer.State.WorkLayer);
                }
                foreach (NXOpen.NXObject item in objsOnLayer)
                {
                    if (item is NXOpen.Body)
                    {
                        if (MtNxHelper.Utils.PropertyTool.CheckPropertyExist(item.Tag, "EDMHEAD"))
                        {
                            NXOpen.Body clamping = (NXOpen.Body)item;
                            clamping.Layer = EleLayer;
                            clamping.Unblank();
                            FixtureData.EDMHeadTag = item.Tag;
                            FixtureData.EDMHeadPoint = tpA;
                            FixtureData.IsChangeEDM_Head = false;
                            MtNxHelper.Utils.SolidColorTool.SetObjColor(FixtureData.EDMHeadTag, 0, FixtureData.EDMHeadTranslucency);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 创建模架
        /// </summary>
        /// <param name="CenterPoint"></param>
        private void CreateFixtureBlock(double[] CenterPoint)
        {
            BlockSize blockSize;
            // A wider-than-long electrode swaps the fixture's length and width so the box's long
            // side follows the electrode; this comparison is not rounded.
            if (EleWidth > EleLength)
            {
                blockSize = new BlockSize(FixtureData.Width, FixtureData.Length, FixtureData.Height);
            }
            else
            {
                blockSize = new BlockSize(FixtureData.Length, FixtureData.Width, FixtureData.Height);
            }
            // The block is placed by its corner: the center minus half the size in X and Y, with
            // the same Z. A center of (0, 0, 10) with a 51 by 51 block gives (-25.5, -25.5, 10),
            // which GetAbsPoint then converts.
            double[] newPtA = new double[3] { CenterPoint[0] - blockSize.Length / 2, CenterPoint[1] - blockSize.Width / 2, CenterPoint[2] };
            double[] tp1Wcs = MtNxHelper.Utils.CalcTools.GetAbsPoint(newPtA);
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            Point3d position = new Point3d(tp1Wcs[0], tp1Wcs[1], tp1Wcs[2]);
            // 获取工作部件的当前WCS的坐标变换矩阵
            Matrix3x3 rotation = workPart.WCS.CoordinateSystem.Orientation.Element;
            // A new box graphic is made when there is none or it has no body; otherwise the
            // existing one is resized and moved.
            if (cBlockGDI == null || cBlockGDI.BoxBodyTag == Tag.Null)
            {

                cBlockGDI = new CreateBlockGraphic("ClampingBlock", blockSize, position, rotation);
                MtNxHelper.Utils.PropertyTool.SetAttribute(cBlockGDI.BoxBodyTag, "ClampingBlock", "");
                FixtureData.FixtureTag = cBlockGDI.BoxBodyTag;
            }
            else
            {
                cBlockGDI.BoxSize = blockSize;
                cBlockGDI.BoxCenterPosition = position;
                cBlockGDI.UpDateGraphic();
            }

            // Color and translucency are applied on both paths, and FixturePoint keeps the center
            // point, not the corner.
            cBlockGDI.BoxColor = 108;
            cBlockGDI.Translucency = FixtureData.FixtureTranslucency;
            FixtureData.FixturePoint = CenterPoint;
            FixtureData.IsChangeFixture = false;
        }
        #endregion 绘制模架
        /// <summary>
        /// 删除加长杆与EDM头
        /// </summary> 
        public void DelEDMHeadtag()
        {
            // Deletes both the extension rod and the EDM head, each of which raises its own change
            // flag when it existed.
            FixtureData.DelLongPoleTag();
            FixtureData.DelEDMHeadtag();
        }
    }
}
