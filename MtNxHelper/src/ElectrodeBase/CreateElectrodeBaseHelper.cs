/*
 * Previews and then builds the datum side of an electrode in NX: a base block, a clamping blank
 * and extruded shape tops, held in one ElectrodeGraphic (EleGDI). Preview geometry is written into
 * GraphicData and EleGDI, and the final build in DrawingMain reads those same tags. The preview
 * path runs CreateBaseBox, CreateCutPlane, GetBaseToPartMinDist, PreviewFixture and
 * PreviewEDMDirection, in that order. DrawingMain then deletes temporary objects, trims the base
 * with the cut planes and tags faces with attributes. It then unites all bodies into one electrode
 * and rebuilds its layer categories. PreviewBaseBox must have run first, because DrawingMain
 * dereferences EleGDI without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtEntity;
using MtImsLibrary;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using MtNxHelper.Utils.Data.Compare;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;


namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Drives datum-side preview and creation for one CreateElectrodeBaseData; Data, GraphicData
    /// and EDMDirection come from the base helper and are set once here.
    /// </summary>
    public class CreateElectrodeBaseHelper : ElectrodeStandardHelper
    {
        /// <summary>
        /// GraphicData is the same object as data.ElectrodeData.GraphicData, so every tag written
        /// to it here is visible through the electrode data as well.
        /// </summary>
        public CreateElectrodeBaseHelper(CreateElectrodeBaseData data)
        {
            Data = data;
            GraphicData = data.ElectrodeData.GraphicData;
            EDMDirection = new ElectrodeEDMDirectionPreview(data);
        }

        /// <summary>
        /// Null until the first CreateBaseBox call, which builds it; later calls update it in
        /// place, and ClearAllTags sets it back to null so the next preview rebuilds.
        /// </summary>
        public ElectrodeGraphic EleGDI { get; set; }

        /// <summary>
        /// 工件基准侧是否干涉检查
        /// </summary>
        public void FirstDatumBodyInterferenceCheck()
        {
            // Runs only when the config enables the check and at least one steel body exists to
            // measure against.
            if (Data.BaseConfig.IsDatumBodyInterferenceCheck && Data.SteelBodyTags.Count > 0)
            {
                // The user is asked only when the measured clearance is zero or negative, and
                // raising proceeds only when the message box returns 1.
                if (Data.BaseToPartMinDistance <= 0 &&
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question, ToolsRes.Datum_body_interference_Do_you_need_automatic_elevation) == 1)
                {
                    // Counts the total raise added; with steps of 2 the loop stops after at most
                    // 50 passes (0, 2, … 100), even if the clearance is still below 1.
                    var intArr = 0.0;
                    do
                    {
                        intArr += 2;
                        Data.BaseConfig.DefatltExtrudHeight += 2;
                        // Recalculating the roughcast and re-running the preview refreshes
                        // BaseToPartMinDistance through GetBaseToPartMinDist, which is the value
                        // the loop condition tests.
                        Data.CalcRoughcast();
                        PreviewBaseBox();
                    } while (Data.BaseToPartMinDistance < 1 && intArr < 100);
                }
            }
        }

        /// <summary>
        ///     预览基准侧几何体
        /// </summary>
        public void PreviewBaseBox()
        {
            // The base body must exist before the cut planes are measured from it and before the
            // clearance is computed against it; the EDM preview reads the extrude features and
            // body tags this sets.
            CreateBaseBox();
            CreateCutPlane();
            GetBaseToPartMinDist();
            PreviewFixture();
            PreviewEDMDirection(); //放电方向面着色和多半径预生成
        }

        /// <summary>
        ///     预览基准侧几何体
        /// </summary>
        private void CreateBaseBox()
        {
            // Clamp corner point in WCS: the base centre minus half the blank size. For example,
            // BaseXC 10 with BlankLength 40 gives X = -10, at height BaseClampZC.
            GraphicData.ClampWcsp = new[] {Data.BaseXC - Data.BlankLength / 2d, Data.BaseYC - Data.BlankWidth / 2d, Data.BaseClampZC};
            GraphicData.ClampAbsp3d = CalcTools.GetAbsPoint3d(GraphicData.ClampWcsp);
            GraphicData.EleCenterPoint3d = CalcTools.GetAbsPoint3d(new[] {Data.BaseXC, Data.BaseYC, Data.ShapeBox.WcsMinZ});
            // Both sides are rounded to one decimal so tiny differences do not flip the flag; for
            // example, width 30.04 against length 30.0 compares 30.0 with 30.0 and gives false.
            GraphicData.BoxYAxisIsBig = Math.Round(Data.BaseWidth,1) > Math.Round(Data.BaseLength,1);
            BlockSize baseSize = new BlockSize(Data.BaseLength, Data.BaseWidth, Data.BaseHeight);
            BlockSize blankSize = new BlockSize(Data.BlankLength, Data.BlankWidth, Data.BaseConfig.BaseClampingHeight);
            // The first call builds the whole graphic; later calls only push new sizes and
            // positions into the existing one.
            if (EleGDI == null)
            {
                List<ElectrodeGraphic.ExtrudeData> extrudeFaces = new List<ElectrodeGraphic.ExtrudeData>();
                double baseZC = Data.BaseZC;
                foreach (var obj in Data.Shapes)
                {
                    // Extrude length reaches 1 past the base height, rounded to three decimals;
                    // for example, baseZC 20 and top face min Z 15 give 6.
                    var distance = Math.Round(baseZC - obj.TopFaceBox.WcsMinZ + 1, 3);
                    ElectrodeGraphic.ExtrudeData extrudeData = new ElectrodeGraphic.ExtrudeData();
                    extrudeData.ExtrudeFace = obj.TopFaceData.NxTag;
                    extrudeFaces.Add(extrudeData);
                    // A top face already at or above the base height gets no extrusion.
                    if (baseZC > obj.TopFaceBox.WcsMinZ)
                        extrudeData.ExtrudeDistance = distance;
                    else
                        extrudeData.ExtrudeDistance = 0;
                }
                EleGDI = new ElectrodeGraphic(Data.BaseM3,baseSize,GraphicData.BaseLeftBottomAbsPoint, Data.ChamferDirection, Data.BaseConfig.ChamferSize, Data.BaseConfig.RoundedCorner,
                    Data.BaseConfig.IsDatumPlanFillet ? Data.BaseConfig.DatumPlaneFilletSize : 0, GraphicData.ClampAbsp3d, blankSize, Data.BaseConfig.ChamferSize, extrudeFaces, Data.BaseConfig.IsTranslucencyOnTheBack);
            }
            else
            {
                // A changed base size or position invalidates user-edited cut offsets, so the edit
                // flags are cleared and CreateCutPlane falls back to its computed defaults.
                if (!EleGDI.BaseSize.Equals(baseSize) || !EleGDI.BaseCenterPosition.Equals(GraphicData.BaseLeftBottomAbsPoint))
                {
                    Data.IsXcutEdit = false;
                    Data.IsYcutEdit = false;
                    Data.IsZcutEdit = false;
                }
                EleGDI.RawSize = blankSize; //毛坯大小
                EleGDI.BaseSize = baseSize; //基准侧大小
                EleGDI.ChamferSize = Data.BaseConfig.ChamferSize; //基准侧倒角
                EleGDI.RawChamferSize = Data.BaseConfig.ChamferSize; //毛坯倒角
                EleGDI.ChamferBlendSize = Data.BaseConfig.RoundedCorner; //基准侧圆弧
                EleGDI.BlendSize = Data.BaseConfig.IsDatumPlanFillet ? Data.BaseConfig.DatumPlaneFilletSize : 0; //基准侧面过渡
                EleGDI.BaseCenterPosition = GraphicData.BaseLeftBottomAbsPoint; //基准侧中心点
                EleGDI.RawCenterPosition = GraphicData.ClampAbsp3d; //装夹块中心点
                EleGDI.ChamferType = Data.ChamferDirection; //倒角方向

                double baseZC = Data.BaseZC;
                // ExtrudeFaces is indexed in parallel with Data.Shapes, so the shape list must
                // keep the same count and order as when EleGDI was built.
                int i = 0;
                foreach (var obj in Data.Shapes)
                {
                    var distance = Math.Round(baseZC - obj.TopFaceBox.WcsMinZ + 1, 3);
                    ElectrodeGraphic.ExtrudeData extrudeData = EleGDI.ExtrudeFaces[i];
                    if (baseZC > obj.TopFaceBox.WcsMinZ)
                        extrudeData.ExtrudeDistance = distance;
                    else
                        extrudeData.ExtrudeDistance = 0;
                    i++;
                }
            }
            // Copied after every build or update so later steps read the body tags EleGDI
            // currently holds.
            GraphicData.Base_body_tag = EleGDI.Base_body_tag;
            GraphicData.Clamping_body_tag = EleGDI.Raw_body_tag;
        }

        /// <summary>
        /// 计算基准侧到工件最小距离
        /// </summary>
        private void GetBaseToPartMinDist()
        {
            var allDistance = new List<double>();
            foreach (var tag in Data.SteelBodyTags)
            {
                allDistance.Add(CalcTools.GetDist(tag, GraphicData.Base_body_tag));
            }
            // With no steel bodies the previous BaseToPartMinDistance is left unchanged.
            if (allDistance.Count < 1) return;
            Data.BaseToPartMinDistance = allDistance.Min(x => x);
        }

        /// <summary>
        ///     创建切削平面，用于预览切割效果
        /// </summary>
        public void CreateCutPlane()
        {
            // Cut planes, the Z plane included, are made only when an X or Y cut is requested.
            if (Data.CutDatumX != CutDatumType.None || Data.CutDatumY != CutDatumType.None)
            {
                // The WCS is set to the work orientation so the DetailedBox Wcs extents below are
                // measured along the work axes; it is reset to BaseM3 at the end.
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.WorkM3);
                var detailedBox = new DetailedBox(GraphicData.Base_body_tag, Tag.Null);
                // Box-centre defaults; each branch below overwrites the one it uses.
                var xPlaneofsetvalue = detailedBox.WcsMinX + detailedBox.WcsLength / 2d;
                var yPlaneofsetvalue = detailedBox.WcsMinY + detailedBox.WcsWidth / 2d;

                #region X方向切削平面

                if (Data.CutDatumX != CutDatumType.None)
                {
                    double[] planePoint;
                    double[] normOfplane;
                    if (Data.CutDatumX == CutDatumType.Front)
                    {
                        // Front cut sits 2 inside the minimum X, rounded to a whole number, with
                        // its normal pointing to -X; for example, WcsMinX -25.3 gives -23.3, then
                        // -23.
                        xPlaneofsetvalue = Math.Round(detailedBox.WcsMinX + 2, 0);
                         normOfplane = new[] { -Data.WorkM3.Xx, -Data.WorkM3.Xy, -Data.WorkM3.Xz };
                    }
                    else
                    {
                        xPlaneofsetvalue = Math.Round(detailedBox.WcsMaxX - 2, 0);
                        normOfplane = new[] { Data.WorkM3.Xx, Data.WorkM3.Xy, Data.WorkM3.Xz };
                    }
                    // When the user has edited the offset it wins; otherwise the computed default
                    // is stored back so the dialog shows it.
                    if (Data.IsXcutEdit)
                        xPlaneofsetvalue = Data.XCutDatumFace;
                    else
                        Data.XCutDatumFace = xPlaneofsetvalue;
                    // The plane is defined by this point and an X-direction normal, so only the X
                    // coordinate sets its position; Y and Z only place it at the box centre, 2
                    // above the top.
                    planePoint = CalcTools.GetAbsPoint(new[] { xPlaneofsetvalue, detailedBox.WcsMinY + detailedBox.WcsWidth / 2d, Math.Round(detailedBox.WcsMaxZ + 2, 0) }); //取X方向高出2mm的面
                    
                    // The datum feature is created once and edited on later previews, so repeated
                    // previews do not pile up planes.
                    if (GraphicData.CutPlaneX == Tag.Null)
                        GraphicData.CutPlaneX = CreateDatumPlane(planePoint, normOfplane);
                    else
                        EditPlane(GraphicData.CutPlaneX, planePoint, normOfplane);
                }

                #endregion

                #region Y方向切削平面

                if (Data.CutDatumY != CutDatumType.None)
                {
                    double[] planePoint;
                    double[] normOfplane;
                    if (Data.CutDatumY == CutDatumType.Front)
                    {
                         yPlaneofsetvalue = Math.Round(detailedBox.WcsMinY + 2, 0);
                        planePoint = CalcTools.GetAbsPoint(new[]{detailedBox.WcsMinX + detailedBox.WcsLength / 2d, detailedBox.WcsMinY + 2, Math.Round(detailedBox.WcsMaxZ - 2, 0)});
                        normOfplane = new[] { -Data.WorkM3.Yx, -Data.WorkM3.Yy, -Data.WorkM3.Yz };
                    }
                    else
                    {
                        // Back cut sits 2 inside the maximum Y with its normal along +Y, rounded
                        // the same way as the X cut.
                        yPlaneofsetvalue = Math.Round(detailedBox.WcsMaxY - 2, 0);
                        normOfplane = new[] { Data.WorkM3.Yx, Data.WorkM3.Yy, Data.WorkM3.Yz };
                    }
                    if (Data.IsYcutEdit)
                        yPlaneofsetvalue = Data.YCutDatumFace;
                    else
                        Data.YCutDatumFace = yPlaneofsetvalue;
                    planePoint = CalcTools.GetAbsPoint(new[] { detailedBox.WcsMinX + detailedBox.WcsLength / 2d, yPlaneofsetvalue, Math.Round(detailedBox.WcsMaxZ + 2, 0) }); //取Y方向高出2mm的面
                    
                    if (GraphicData.CutPlaneY == Tag.Null)
                        GraphicData.CutPlaneY = CreateDatumPlane(planePoint, normOfplane);
                    else
                        EditPlane(GraphicData.CutPlaneY, planePoint, normOfplane);
                }

                #endregion

                #region Z方向切削平面

                // Z cut defaults to 2 above the box bottom, rounded to a whole number, with its
                // normal pointing down the work Z axis.
                var zPlaneofsetvalue = Math.Round(detailedBox.WcsMinZ + 2, 0);
                if (Data.IsZcutEdit)
                    zPlaneofsetvalue = Data.ZCutDatumFace;
                else
                    Data.ZCutDatumFace = zPlaneofsetvalue;

                var Zpoint = CalcTools.GetAbsPoint(new[] { detailedBox.WcsMinX + detailedBox.WcsLength / 2d, detailedBox.WcsMinY + detailedBox.WcsWidth / 2d, zPlaneofsetvalue }); //取Z方向低下2mm的面
                var Znormal = new[] { -Data.WorkM3.Zx, -Data.WorkM3.Zy, -Data.WorkM3.Zz };
                
                if (GraphicData.CutPlaneZ == Tag.Null)
                    GraphicData.CutPlaneZ = CreateDatumPlane(Zpoint, Znormal);
                else
                    EditPlane(GraphicData.CutPlaneZ, Zpoint, Znormal);

                #endregion

                // The WCS is left in the base orientation, not restored to whatever it was before
                // the call.
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
            }
        }

        /// <summary>
        ///     创建基准面（平面）
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="vec"></param>
        private Tag CreateDatumPlane(double[] pt, double[] vec)
        {
            // A null feature makes the builder create a new datum plane rather than edit an
            // existing one.
            DatumPlaneBuilder planeBuilder =null;
            Feature feature=null;
            try
            {
                planeBuilder = Data.PartASM.Features.CreateDatumPlaneBuilder(feature);
                Plane plane = planeBuilder.GetPlane();
                plane.SetMethod(PlaneTypes.MethodType.Normal);
                // Point and normal are written straight onto the builder's plane before
                // committing.
                ufs.Modl.EditPlane(plane.Tag, pt, vec);
                var feature1 = planeBuilder.CommitFeature();
                var df = feature1 as DatumPlaneFeature;
                ufs.Obj.SetColor(df.DatumPlane.Tag, 1);
                // Returns the feature tag, not the plane tag; EditPlane and GetDatumPlanet both
                // expect a feature tag.
                return feature1.Tag;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (planeBuilder != null)
                    planeBuilder.Destroy();
            }
            // Any exception is swallowed and Tag.Null is returned; the finally block destroys the
            // builder in every case.
            return Tag.Null;
        }

        /// <summary>
        ///     编辑基准面（平面）
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="vec"></param>
        private void EditPlane(Tag ptag, double[] pt, double[] vec)
        {
            DatumPlaneBuilder planeBuilder = null;
            try
            {
                //当指定基准面parent时，featurecollection.createdatumplane不能调用
                Feature feature = ufs.GetObjectManager().GetTaggedObject(ptag) as Feature;
                // Passing the existing feature makes the builder edit that datum plane in place.
                planeBuilder = Data.PartASM.Features.CreateDatumPlaneBuilder(feature);
                NXObject[] geometry = new NXObject[2];
                Point3d point3D1 = new Point3d(pt[0], pt[1], pt[2]);
                Point point = Data.PartASM.Points.CreatePoint(point3D1);
                geometry[0] = Data.PartASM.Points.CreatePoint(point3D1);
                // The direction is anchored at the first created point; the plane is rebuilt from
                // point plus normal.
                geometry[1] = Data.PartASM.Directions.CreateDirection(point, new Vector3d(vec[0], vec[1], vec[2]));
                Plane plane = planeBuilder.GetPlane();
                plane.SetMethod(PlaneTypes.MethodType.Normal);
                plane.SetGeometry(geometry);
                plane.SetAlternate(PlaneTypes.AlternateType.One);
                plane.Evaluate();
                planeBuilder.ResizeDuringUpdate = false;
                planeBuilder.CommitFeature();
                // The model update applies the edited feature; on an exception the plane keeps its
                // old placement.
                ufs.Modl.Update();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (planeBuilder != null)
                    planeBuilder.Destroy();
            }
        }

        /// <summary>
        ///     创建基准面（面）
        /// </summary>
        /// <param name="faceTag">面的TAG</param>
        /// <param name="flip"></param>
        private Tag CreateDatumPlaneFace(Tag faceTag, bool flip)
        {
            // Builds a datum plane tangent to the given face; flip reverses the plane's side.
            // Returns the feature tag, or Tag.Null on failure.
            DatumPlaneBuilder planeBuilder = null;
            Feature feature = null;
            try
            {
                planeBuilder = Data.PartASM.Features.CreateDatumPlaneBuilder(feature);
                NXObject[] geometry = new NXObject[1];
                geometry[0] = ufs.GetObjectManager().GetTaggedObject(faceTag) as NXObject;
                Plane plane = planeBuilder.GetPlane();
                plane.SetMethod(PlaneTypes.MethodType.TangentFaceTypes);
                plane.SetGeometry(geometry);
                plane.SetFlip(flip);
                plane.SetAlternate(PlaneTypes.AlternateType.One);
                plane.Evaluate();
                var feature1 = planeBuilder.CommitFeature();
                var df = feature1 as DatumPlaneFeature;
                ufs.Obj.SetColor(df.DatumPlane.Tag, 1);
                return feature1.Tag;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (planeBuilder != null)
                    planeBuilder.Destroy();
            }
            return Tag.Null;
        }

        /// <summary>
        ///     预览放电方向及方向面多半径，并着色
        /// </summary>
        public void PreviewEDMDirection()
        {
            // Collects the bodies of every extrude feature that exists, plus each shape box, to
            // colour them as one group.
            List<Tag> tmpEleBlocks = new List<Tag>();
            foreach (var obj in EleGDI.ExtrudeFaces)
            {
                if (obj.ExtrudeFeature == Tag.Null)
                    continue;
                var bodyFeature = ufs.GetObjectManager().GetTaggedObject(obj.ExtrudeFeature) as BodyFeature;
                foreach (Body newBody in bodyFeature.GetBodies()) tmpEleBlocks.Add(newBody.Tag);
            }

            foreach (var electrode in Data.Shapes)
            {
                tmpEleBlocks.Add(electrode.ShapeBox.Tag);
            }
            // Colour priority: the special colour first, then the GR default, otherwise the CU
            // default; EleGDI remembers the chosen colour.
            if (Data.IsSpecialColor)
            {
                SolidColorTool.SetObjColor(tmpEleBlocks.ToArray(), Data.BaseConfig.EleSpecialColor, 60);
                EleGDI.BoxColor = Data.BaseConfig.EleSpecialColor;
            }
            else
            {
                if (Data.IsGRMaterial)
                {
                    SolidColorTool.SetObjColor(tmpEleBlocks.ToArray(), Data.BaseConfig.DefaultColorGR, 60);
                    EleGDI.BoxColor = Data.BaseConfig.DefaultColorGR;
                }
                else
                {
                    SolidColorTool.SetObjColor(tmpEleBlocks.ToArray(), Data.BaseConfig.DefaultColorCU, 60);
                    EleGDI.BoxColor = Data.BaseConfig.DefaultColorCU;
                }
            }
            // Base and clamping bodies are added after colouring, so EDMDirection sees them but
            // they keep their own colour.
            tmpEleBlocks.Add(GraphicData.Base_body_tag);
            tmpEleBlocks.Add(GraphicData.Clamping_body_tag);
            EDMDirection.TmpEleBlocks = tmpEleBlocks;
            EDMDirection.SideDistanceIsInterfere();
        }

        /// <summary>
        ///     放电侧建模
        /// </summary>
        public bool DrawingMain()
        {
            // A fixture made only for preview is removed unless it is marked to be generated.
            if (!Data.FixtureData.IsFixtureGenerate) Data.FixtureData.DelFixtureTag(); //显示并删除预览时生成的夹具
            Data.FixtureData.DelLongPoleTag();
            Data.FixtureData.DelEDMHeadtag();
            EDMDirection.DelTmpEleBlocks();
            var baseTag = EleGDI.Base_body_tag;
            // The trimmed and united base body becomes the electrode body that later steps tag and
            // measure.
            Data.ElectrodeData.BodyObject = ufs.GetObjectManager().GetTaggedObject(baseTag) as Body;
            // Trimming happens before face tagging so the cut faces are classified too.
            SplitBase();
            if (!Data.IsGenerateELEbaseOnly)
            {
                // SetDatumFace stores Base_Plane_tag, which BaseUniteBodies needs for its trimming
                // planes.
                SetDatumFaceDirection();
                SetDatumFace();
                                //0	基准面，datum face （唯一性，接触检查和放电方向的面的交集）
                                //1	方向面，face along the wire axis direction
            }

            // These bodies are removed from the original part state, so restoring that state does
            // not touch them.
            foreach (var tag in Data.Body_tags)
            {
                var tmp = ufs.GetObjectManager().GetTaggedObject(tag) as NXObject;
                Data.OriginalPartState.RemoveObj(tmp);
            }
            // If parameters cannot be removed, all preview geometry is cleared and creation fails.
            if (!BaseUniteBodies())
            {
                ClearAllTags();
                return false;
            }
            // Measured after uniting, so the extents cover the whole electrode, not only the base;
            // the Y/X flag uses the same one-decimal rounding as in CreateBaseBox.
            Data.EleMaxBox = new DetailedBox(Data.ElectrodeData.BodyObject.Tag, Tag.Null);
            Data.ElectrodeData.GraphicData.BoxYAxisIsBig = Math.Round(Data.EleMaxBox.WcsWidth,1) > Math.Round(Data.EleMaxBox.WcsLength,1);
            Data.ElectrodeData.GraphicData.Base_Back_tag = EleGDI.Base_BackFace_tag;
            if (Data.BaseConfig.IsTranslucencyOnTheBack)
            {
                // The visible back face belongs to the clamping blank when it was generated,
                // otherwise to the base.
                Tag backFace = Data.BaseConfig.IsGenerateBaseClampingMaterial ? EleGDI.Raw_BackFace_tag : EleGDI.Base_BackFace_tag;
                if (backFace != Tag.Null) ufs.Obj.SetTranslucency(backFace, 100);
            }

            if (!Data.IsGenerateELEbaseOnly)
            {
                // The layer categories are rebuilt from scratch: the electrode id, the electrode
                // category (the next electrode's layer follows it), a type category chosen by the
                // side direction, and the etc-data category.
                var cate = new List<string> {Data.ElectrodeId, LayerCategoriesType.ElectrodeCate.ToString()};
                if (Data.SideDirectionType == EDMSideDirectionEnum.Other)
                    cate.Add(LayerCategoriesType.AutoGenElectrode.ToString());
                else
                    cate.Add(LayerCategoriesType.AutoGenERP.ToString());
                cate.Add(LayerCategoriesType.AutoGenEtcData.ToString());
                // Old categories on the layer are deleted first, so they are not duplicated.
                CreateElectrodeBase.DeletelayerCategories(Data.EleLayer);
                foreach (var s in cate) CreateElectrodeBase.CreateLayerCategories(Data.EleLayer, s);
                FinishCreate();
            }
            else
            {
                // A base-only build gets the datum-only colour instead of the full finish step.
                SolidColorTool.SetObjColor(baseTag, Data.BaseConfig.OnlyDatumColor, 0);
                //按要求将后视图面也设置为半透明
                Tag backFace = Data.BaseConfig.IsGenerateBaseClampingMaterial ? EleGDI.Raw_BackFace_tag : EleGDI.Base_BackFace_tag;
                if (backFace != Tag.Null) ufs.Obj.SetTranslucency(backFace, 100);
            }
            return true;
        }

        /// <summary>
        ///     创建切削面
        /// </summary>
        private void SplitBase()
        {
            // Each cut plane in turn (X, then Y, then Z) is turned from a datum feature into a
            // plain plane, its tag replaced, and the base body trimmed by it.
            if (GraphicData.CutPlaneX != Tag.Null)
            {
                var plane = GetDatumPlanet(GraphicData.CutPlaneX);
                GraphicData.CutPlaneX = plane.Tag;
                BodyTools.Trimbody(new []{GraphicData.Base_body_tag },plane);
            }

            if (GraphicData.CutPlaneY != Tag.Null)
            {
                var plane = GetDatumPlanet(GraphicData.CutPlaneY);
                GraphicData.CutPlaneY = plane.Tag;
                BodyTools.Trimbody(new[] { GraphicData.Base_body_tag }, plane);
            }
            if (GraphicData.CutPlaneZ != Tag.Null)
            {
                var plane = GetDatumPlanet(GraphicData.CutPlaneZ);
                GraphicData.CutPlaneZ = plane.Tag;
                BodyTools.Trimbody(new[] { GraphicData.Base_body_tag }, plane);
            }
        }

        /// <summary>
        /// Reads origin and normal (the matrix Z column) of a datum feature, creates a plain plane
        /// from them and deletes the feature. Returns null on any exception.
        /// </summary>
        private Plane GetDatumPlanet(Tag ptag)
        {
            DatumPlaneBuilder planeBuilder = null;

            try
            {
                Feature feature = ufs.GetObjectManager().GetTaggedObject(ptag) as Feature;
                planeBuilder = Data.PartASM.Features.CreateDatumPlaneBuilder(feature);
                Plane plane = planeBuilder.GetPlane();

                Tag planeTag;
                ufs.Modl.CreatePlane(new[] {plane.Origin.X, plane.Origin.Y, plane.Origin.Z}, new[] {plane.Matrix.Zx, plane.Matrix.Zy, plane.Matrix.Zz}, out planeTag);
                // The datum feature is deleted, so the tag passed in is no longer valid after a
                // successful call.
                ufs.Obj.DeleteObject(ptag);
                return ufs.GetObjectManager().GetTaggedObject(planeTag) as Plane;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (planeBuilder != null)
                    planeBuilder.Destroy();
            }
            return null;
        }

        /// <summary>
        ///     标记电极基准面
        /// </summary>
        private void SetDatumFace()
        {
            // Face normals are read relative to the WCS, so the WCS choice decides which faces
            // count as horizontal or downward.
            if (Data.SideDirectionType == EDMSideDirectionEnum.Other)
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.WorkM3);
            else
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
            Tag[] faceTags;
            ufs.Modl.AskBodyFaces(Data.ElectrodeData.BodyObject.Tag, out faceTags); //获取电极的所有面
            var allFace = new List<Tag>(); //所有与X,Y水平的面
            var allzFace = new List<FaceData>(); //所有-Z水平的面
            foreach (var tag in faceTags)
            {
                var faceData = new FaceData(tag);
                if (faceData.FaceType != FaceTypeEnum.BoundedPlane) continue;
                // A planar face whose WCS X or Y normal component rounds to ±1 is marked as an
                // along-wire face.
                if (Math.Abs(Math.Round(faceData.WcsDirection[0],3)) == 1 || Math.Abs(Math.Round(faceData.WcsDirection[1],3)) == 1)
                {
                    PropertyTool.SetAttribute(tag, DatumFaceEnum.AlongWireFace.ToString(), 1);//放电方向面
                }
                // Downward faces use seven-decimal rounding, a tighter test than the three
                // decimals used for side faces.
                if (Math.Round(faceData.WcsDirection[2],7) == -1)
                {
                    allzFace.Add(faceData);
                }
            }
            if (allzFace.Count>0)
            {
                // After sorting by area, the first face becomes the single datum face and is
                // remembered as Base_Plane_tag; with no downward face, Base_Plane_tag is left as
                // it was.
                allzFace.Sort(new FaceDataComparer(SortTypeEnum.Area)); //按面积排序
                PropertyTool.SetAttribute(allzFace[0].NxTag, DatumFaceEnum.DatumFace.ToString(), 1);
                Data.ElectrodeData.GraphicData.Base_Plane_tag = allzFace[0].NxTag;
            }
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
        }

        /// <summary>
        ///     标记电极方向面
        /// </summary>
        private void SetDatumFaceDirection()
        {
            Tag[] faceTags;
            ufs.Modl.AskBodyFaces(Data.ElectrodeData.BodyObject.Tag, out faceTags); //获取电极的所有面
            var allFace = new List<Tag>(); //所有与X,Y水平的面
            var smallFaces = new List<Tag>(); //所有与X,Y水平的面
            foreach (var tag in faceTags)
            {
                var faceData = new FaceData(tag);
                if (faceData.FaceType != FaceTypeEnum.BoundedPlane) continue;
                // The else-if chain means each planar face gets at most one of the six direction
                // attributes, tested in the order -Y, +Y, -X, +X, +Z, -Z.
                if (Math.Round(faceData.WcsDirection[1], 3) == -1)
                {
                    PropertyTool.SetAttribute(tag, MtEntity.DatumFaceEnum.NotAlongWireBackFace.ToString(), 1); //沿电极电火花线方向的第一个面
                    allFace.Add(tag);
                }
                else if (Math.Round(faceData.WcsDirection[1], 3) == 1)
                {
                    PropertyTool.SetAttribute(tag, MtEntity.DatumFaceEnum.NotAlongWireFrontFace.ToString(), 1); //沿电极电火花线方向的第二个面
                    allFace.Add(tag);
                }
                else if (Math.Round(faceData.WcsDirection[0], 3) == -1)
                {
                    PropertyTool.SetAttribute(tag, MtEntity.DatumFaceEnum.NotAlongWireLeftFace.ToString(), 1);//沿电极电火花线方向的第三个面
                    allFace.Add(tag);
                }
                else if (Math.Round(faceData.WcsDirection[0], 3) == 1)
                {
                    PropertyTool.SetAttribute(tag, MtEntity.DatumFaceEnum.NotAlongWireRightFace.ToString(), 1);//沿电极电火花线方向的第四个面
                    allFace.Add(tag);
                }
                else if (Math.Round(faceData.WcsDirection[2], 3) == 1)
                    PropertyTool.SetAttribute(tag, MtEntity.DatumFaceEnum.NotAlongWireExtraFace1.ToString(), 1); //沿电极电火花线方向的第五个面
                else if (Math.Round(faceData.WcsDirection[2], 3) == -1)
                    PropertyTool.SetAttribute(tag, MtEntity.DatumFaceEnum.NotAlongWireExtraFace2.ToString(), 1); //沿电极电火花线方向的第六个面

                // Vertical faces whose X or Y normal component rounds to 0.7071068 in absolute
                // value are collected separately.
                if (Math.Round(faceData.WcsDirection[2], 7) == 0 && (Math.Abs(Math.Round(faceData.WcsDirection[0],7)) == 0.7071068 || Math.Abs(Math.Round(faceData.WcsDirection[1], 7)) == 0.7071068))
                {
                    smallFaces.Add(tag);
                }
            }
            // Only the four side faces (±X, ±Y) are stored as base side faces.
            GraphicData.BaseSideFaces = allFace;
            // Collected faces are numbered from 1 in body face order.
            int i = 1;
            foreach (var tag in smallFaces)
            {
                PropertyTool.SetAttribute(tag, MtEntity.DatumFaceEnum.AlongWireLongFaceSequence.ToString(), i); //沿放电方向面法向面
                i++;
            }
        }

        /// <summary>
        /// 合并到放电侧
        /// </summary>
        public bool BaseUniteBodies()
        {
            var mainTag = Data.ElectrodeData.BodyObject.Tag;
            foreach (var obj in EleGDI.ExtrudeFaces)
            {
                if (obj.ExtrudeFeature == Tag.Null)
                    continue;
                var bodyFeature = ufs.GetObjectManager().GetTaggedObject(obj.ExtrudeFeature) as BodyFeature;
                foreach (Body newBody in bodyFeature.GetBodies())
                {
                    // Each extrude body is trimmed by a flipped plane tangent to the datum face
                    // before it is united into the main body.
                    var tag = CreateDatumPlaneFace(Data.ElectrodeData.GraphicData.Base_Plane_tag, true);
                    Plane plane = GetDatumPlanet(tag);
                    BodyTools.Trimbody(new Tag[] { newBody.Tag }, plane);
                    ufs.Modl.UniteBodies(mainTag, newBody.Tag);
                }
            }
            foreach (ElectrodeShape shape in Data.Shapes)
            {
                Body body = ufs.GetObjectManager().GetTaggedObject(shape.ShapeBox.Tag) as Body;
                DeleteElectrodeBase.DeleteBodyProperty(body);
                // Only shapes reaching above 1 below the clamp height are trimmed; for example,
                // BaseClampZC 30 trims a shape whose max Z exceeds 29.
                if (shape.ShapeBox.WcsMaxZ > Data.BaseClampZC - 1)
                {
                    var tag = CreateDatumPlaneFace(Data.ElectrodeData.GraphicData.Base_Plane_tag, true);
                    Plane plane = GetDatumPlanet(tag);
                    BodyTools.Trimbody(new Tag[] { shape.ShapeBox.Tag }, plane);
                }
                ufs.Modl.UniteBodies(mainTag, shape.ShapeBox.Tag);
            }
            // The clamping blank is united only when the config asks for it; otherwise its preview
            // graphic is removed.
            if (Data.BaseConfig.IsGenerateBaseClampingMaterial)
            {
                ufs.Modl.UniteBodies(mainTag, GraphicData.Clamping_body_tag);
            }
            else
            {
                EleGDI.CleanRawGraphic();
            }

            try
            {
                // Removing parameters fails when other bodies depend on this one; that is reported
                // to the user and the method returns false.
                ufs.Modl.DeleteBodyParms(new Tag[] {mainTag});
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Information, ToolsRes.Other_body_parameters_are_related_to_this_electrode__please_remove_other_body_parameters_first);
                return false;
            }
            return true;
        }
        
        public override void ClearAllTags()
        {
            // Once applied, the created geometry is kept and nothing is cleared.
            if (IsApplyed) return;
            if (EleGDI != null)
            {
                // Clears all EleGDI graphics and drops the reference, so the next preview builds
                // from scratch.
                EleGDI.CleanAllGraphic();
                EleGDI = null;
            }
            base.ClearAllTags();
        }
    }
}
