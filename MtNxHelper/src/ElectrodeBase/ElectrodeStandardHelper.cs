/*
 * Checks and finalises a generated electrode for the EDM module: interference against the steel
 * bodies, inverted-hook faces, engraving, and placement on a layer or in a new component part. The
 * Data, GraphicData and EDMDirection properties are dereferenced by these members, so they must be
 * set before any method runs. CheckElectrodeBase is the validation step. FinishCreate is the
 * commit chain: it strips body parameters, writes attributes and face contact IDs, engraves text,
 * then files the body by layer or component and records layer visibility in the original part
 * state. ClearAllTags removes preview objects unless IsApplyed is set.
 */
using MtEntity;
using MtEntity.Config;
using MtEntity.UI;
using MtImsLibrary;
using MtNxHelper.ElectrodeTools;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

//此命名空间为放电模组生成电火花的信息与电火花
namespace MtNxHelper.ElectrodeBase
{
    public class ElectrodeStandardHelper
    {

        protected UFSession ufs = UFSession.GetUFSession();

        protected CreateElectrodeBaseData Data { get; set; }
        protected ElectrodeGraphicData GraphicData { get; set; }
        protected ElectrodeEDMDirectionPreview EDMDirection { get; set; }
        /// <summary>
        /// When true, ClearAllTags does nothing, so objects that were already committed are not
        /// deleted.
        /// </summary>
        public bool IsApplyed { get; set; } = false;

        /// <summary>
        /// 预览夹具
        /// </summary>
        public void PreviewFixture()
        {
            EDMDirection.DwgFixtureBlock(Data.FixtureData.IsFixturePreview);
        }

        /// <summary>
        /// 验证电火花base燕尾位置和如何干涉验证
        /// </summary>
        /// <returns></returns>
        public bool CheckElectrodeBase()
        {
            // Generating interference solids takes precedence. The plain shape interference check
            // runs only when solid generation is off.
            if (Data.BaseConfig.IsGenerateInterferometricBodies)
            {
                InterferEleSolid();
            }
            else if (Data.BaseConfig.IsShapeInterferenceCheck)
            {
                InterferEle();
            }


            if (Data.BaseConfig.IsShapeCheckTheInvertedHook)
            {
                // The shape box and top-face tags are collected pairwise, so the top faces can be
                // excluded from the hook test.
                var boxtags = new List<Tag>();
                var topfacetaga = new List<Tag>();
                foreach (var item in Data.Shapes)
                {
                    boxtags.Add(item.ShapeBox.Tag);
                    topfacetaga.Add(item.TopFaceBox.Tag);
                }
                if (!CheckElectrodeBuckleFaces(boxtags.ToArray(), topfacetaga.ToArray())) return false;
            }

            return true;
        }
        /// <summary>
        /// 干涉实体
        /// </summary>
        private void InterferEleSolid()
        {

            foreach (var shape in Data.Shapes)
            {
                foreach (var item in Data.SteelBodyTags)
                {
                    // Each shape box is tested against every steel body separately, so a warning
                    // is shown once for each pair that yields interference solids.
                    var result = BodyTools.CheckInterferenceSolid(shape.ShapeBox.Tag, item);

                    if (result.Result > 0 && result.Tags.Count > 0)
                    {
                        foreach (var run in result.Tags)
                        {
                            try
                            {
                                SolidColorTool.SetObjColor(run.Tag, 211, 0);
                                // Each interference solid is coloured with 211 and has its
                                // parameters removed. A failure on one solid is ignored, so the
                                // remaining solids are still processed.
                                ufs.Modl.DeleteBodyParms(new Tag[] { run.Tag });
                            }
                            catch (System.Exception)
                            {

                            }
                        }
                        UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Shape_Interference_Entity_has_been_generated);
                    }
                }
            }
        }
        private bool InterferEle()
        {
            var tags = new List<Tag>();
            // The base and clamping bodies are tested together with every shape box. The loop
            // stops at the first body that touches steel, and the method returns false in that
            // case.
            tags.Add(GraphicData.Base_body_tag);
            tags.Add(GraphicData.Clamping_body_tag);
            foreach (var item in Data.Shapes)
            {
                tags.Add(item.ShapeBox.Tag);
            }

            bool result = false;
            foreach (var tag in tags)
            {
                result = IsInterfereSteel(tag);
                if (result)
                {
                    break;
                }
            }
            if (result)
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_body_interferes);
            return !result;
        }
        /// <summary>
        /// 放电干涉
        /// </summary>
        /// <param name="eleBody"></param>
        /// <returns></returns>
        private bool IsInterfereSteel(Tag eleBody)
        {
            try
            {
                // A null tag counts as no interference.
                if (eleBody == Tag.Null) return false;
                foreach (Tag item in Data.SteelBodyTags)
                {
                    int[] tags = new int[1];

                    // The API writes one flag per body into tags. A value of 1 means the electrode
                    // body interferes with this steel body.
                    ufs.Modl.CheckInterference(item, 1, new Tag[] { eleBody }, tags);
                    if (tags[0] == 1)
                        return true;
                    double calDist = CalcTools.GetDist(eleBody, item);
                    // Bodies that do not overlap but lie closer than 0.0254 are still treated as
                    // interfering. Any exception during the checks makes the method return false.
                    if (calDist < 0.0254) return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }
        /// <summary>
        /// 电火花旋转倒扣面检查（会亮颜色）
        /// </summary>
        /// <param name="btag">放电实体</param>
        /// <param name="topFace">顶面</param>
        /// <returns>true：无倒扣面 false:有< /returns>
        private bool CheckElectrodeBuckleFaces(Tag[] btags, Tag[] topFaces)
        {
            List<string> ins = new List<string>();
            if (btags == null || btags.Length < 1) return true;
            UFSession ufs = UFSession.GetUFSession();
            List<FaceData> allFaceDatas = new List<FaceData>();

            foreach (Tag item in btags)
            {
                List<FaceData> newFaceDatas = new List<FaceData>();
                Tag[] allfaces = new Tag[0];
                ufs.Modl.AskBodyFaces(item, out allfaces);
                foreach (var face in allfaces)
                {
                    // Top faces, and faces whose WCS direction Z component rounds to exactly 1
                    // (pointing straight up), are left out before the hook test.
                    if (topFaces.Contains(face))
                    {
                        continue;
                    }
                    FaceData temFaceData = new FaceData(face);
                    if (Math.Round(temFaceData.WcsDirection[2], 5) == 1)
                    {
                        continue;
                    }

                    newFaceDatas.Add(new FaceData(face));
                }
                allFaceDatas.AddRange(newFaceDatas);
            }
            List<Tag> inverFaceTags = new List<Tag>();

            foreach (FaceData faceData in allFaceDatas)
            {
                if (faceData.FaceType == FaceTypeEnum.BoundedPlane)
                {
                    // A planar face is flagged when its Z component, rounded to 7 places, exceeds
                    // 0.00002. For example, 0.00001 passes and 0.5 is flagged. Non-planar faces
                    // use the vector from GetFaceWcsVector with the same threshold.
                    if (Math.Round(faceData.WcsDirection[2], 7) > 0.00002) inverFaceTags.Add(faceData.NxTag);
                }
                else
                {
                    double[] zv = CalcTools.GetFaceWcsVector(faceData.NxTag);
                    if (Math.Round(zv[2], 7) > 0.00002) inverFaceTags.Add(faceData.NxTag);
                }
            }
            if (inverFaceTags.Count > 0)
            {
                // Every flagged face is coloured with 186 before the warning, so the user can see
                // all of them at once.
                foreach (Tag sTag in inverFaceTags) ufs.Obj.SetColor(sTag, 186);
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Red_inverted_surface);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 完成放电
        /// </summary>
        /// <returns></returns>
        protected bool FinishCreate()
        {
            try
            {
                //删除标志
                ufs.Modl.DeleteBodyParms(new Tag[] { Data.ElectrodeData.BodyObject.Tag });
                PropertyTool.SetProperty(Data.ElectrodeData.Attribute, Data.ElectrodeData.BodyObject);
                SetEleFaceContactID(Data.ElectrodeData.BodyObject.Tag);
            }
            catch (Exception)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Information, ToolsRes.Other_body_parameters_are_related_to_this_electrode__please_remove_other_body_parameters_first);
                return false;
            }

            //刻字
            CarveCharacters();

            //入层
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layered)
            {
                if (!ToLayer()) return false;
            }
            else
            {
                if (!CreateComponent()) return false;
            }

            // The electrode layer is only queued in OriginalPartState here. The close or open
            // takes effect when that state is restored.
            if (Data.BaseConfig.IsCloseTheLayerAfterCreation)
            {
                Data.OriginalPartState.CloseLayers.Add(Data.EleLayer);
            }
            else
            {
                Data.OriginalPartState.OpenLayers.Add(Data.EleLayer);
            }

            if (Data.BaseConfig.IsCreateAnElectrodeAndThenOpenTheNextLayer)
            {
                // The layer after the electrode layer is queued to open, for example layer 31 when
                // EleLayer is 30.
                Data.OriginalPartState.OpenLayers.Add(Data.EleLayer + 1);
            }

            return true;
        }


        /// <summary>
        /// 电极赋接触面ID最大值为1500
        /// </summary>
        /// <param name="EleBodyTag"></param>
        private void SetEleFaceContactID(Tag EleBodyTag)
        {
            PubTools.MtUGProgress.InitProgress();
            PubTools.MtUGProgress.ProgressInfo = "面属性";
            Tag[] alltags;
            UFSession ufs = UFSession.GetUFSession();
            ufs.Modl.AskBodyFaces(EleBodyTag, out alltags);
            // Bodies with more than 1500 faces get no contact IDs at all.
            if (alltags.Length > 1500)
            {
                return;
            }

            foreach (var item in alltags)
            {
                PubTools.MtUGProgress.IndexFace++;
                // The shared progress counter is incremented before use and offset by 1000. If the
                // counter was 0, the first face gets 1001, and numbering continues across calls
                // until InitProgress runs.
                PropertyTool.SetAttribute(item, DatumAttributTypeEnum.Contact.ToString(), PubTools.MtUGProgress.IndexFace + 1000);
            }
        }


        /// <summary>
        /// 刻字
        /// </summary>
        private void CarveCharacters()
        {
            if (!Data.BaseConfig.IsCarveCharacters) return;
            List<string> infos = new List<string>();
            ElectrodeAttribute attribut = Data.ElectrodeData.Attribute;
            // Each machining stage with a count above zero adds a "gap/count" text followed by its
            // stage label. The texts are joined by spaces into the second engraved line.
            if (attribut.Fine_Count > 0)
            {
                infos.Add(string.Format("{0}/{1}", attribut.Fine_Gap, attribut.Fine_Count) + ToolsRes.S_Fine);
            }
            if (attribut.Rough_Count > 0)
            {
                infos.Add(string.Format("{0}/{1}", attribut.Rough_Gap, attribut.Rough_Count) + ToolsRes.S_Rough);
            }
            if (attribut.Semi_Finish_Count > 0)
            {
                infos.Add(string.Format("{0}/{1}", attribut.Semi_Finish_Gap, attribut.Semi_Finish_Count) + ToolsRes.S_Semi_Finish);
            }
            // The pattern .{30}$ takes the last 30 characters of the electrode ID as the first
            // engraved line.
            string eleId = PubTools.GetRegexByValue(Data.ElectrodeId, ".{30}$");
            string param = string.Join(" ", infos);
            int max = Math.Max(eleId.Length, param.Length);

            //初始化原点坐标系
            Data.PartASM.WCS.SetOriginAndMatrix(GraphicData.EleCenterPoint3d, Data.BaseM3);
            if (GraphicData.BoxYAxisIsBig)
            {
                Data.PartASM.WCS.Rotate(WCS.Axis.ZAxis, 270);
            }

            FaceData WF = new FaceData(GraphicData.Base_Back_tag);
            switch (Data.BaseConfig.CarveFaceEnum)
            {
                case ElectrodeBaseCarveFaceEnum.BaseBackFace:
                    WF = new FaceData(GraphicData.Base_Back_tag);
                    break;
                case ElectrodeBaseCarveFaceEnum.BaseSideFace:

                    //刻字训话坐标

                    Data.PartASM.WCS.Rotate(WCS.Axis.XAxis, 90);
                    Data.PartASM.WCS.Rotate(WCS.Axis.ZAxis, 180);
                    foreach (var tag in GraphicData.BaseSideFaces)
                    {
                        WF = new FaceData(tag);
                        if (Math.Round(WF.WcsDirection[2], 7) > 0) { break; }
                    }
                    break;
                default:
                    break;
            }

            var box = new DetailedBox(WF.NxTag);
            int length = (int)Math.Max(box.WcsLength, box.WcsWidth);
            // The font size is the larger face extent divided by the longer text line, clamped to
            // 1.0 when below 0.3 and to 5.0 when above 5.0. It is then capped at half the width
            // minus 1. For a 60 by 20 face and 24 characters, 60/24 = 2.5, which stays under 9.
            double fontSize = (double)length / max;
            if (fontSize < 0.3)
            {
                fontSize = 1.0;
            }
            else if (fontSize > 5.0)
            {
                fontSize = 5.0;//最大字号
            }


            if (fontSize > (box.WcsWidth / 2 - 1))
            {
                fontSize = box.WcsWidth / 2 - 1;
            }

            CarveCharactersData cData = new CarveCharactersData();
            cData.FontSize = fontSize;
            cData.Texts.Add(eleId);
            cData.Texts.Add(param);
            cData.WorkP3 = new Point3d(WF.AbsPoint[0], WF.AbsPoint[1], WF.AbsPoint[2]);
            // The current WCS orientation, after the rotations above, fixes the direction of the
            // text.
            cData.WorkM3 = Data.PartASM.WCS.CoordinateSystem.Orientation.Element;
            cData.WorkFace = NXObjectManager.Get(box.Tag) as Face;
            CarveCharactersGraphic gra = new CarveCharactersGraphic(cData);
            gra.Create();
        }


        /// <summary>
        ///功模组生成组件组件
        /// </summary>
        protected bool CreateComponent()
        {
            NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
            // The electrode body is put on layer 1 before it goes into the component.
            // AddEleRefSetName later puts only layer-1 bodies in the first list.
            ufs.Obj.SetLayer(Data.ElectrodeData.BodyObject.Tag, 1);
            NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(GraphicData.EleCenterPoint3d, Data.BaseM3);
            //旋转座标轴Y轴旋转180度
            NXOpen.Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.YAxis, 180);

            // Taken after the 180 degree turn about Y. Its X and Y rows become the component's
            // orientation matrix.
            NXOpen.Matrix3x3 eleBaseM3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            NXOpen.Part curPart = Data.PartASM;
            System.IO.FileInfo curPartPath = new System.IO.FileInfo(curPart.FullPath);
            string newprtfullpath = Path.Combine(curPartPath.Directory.FullName, Data.ElectrodeId + ".prt");


            Tag parentPart = ufs.Assem.AskWorkPart();
            String refset = "ELE";
            int wCSFlag = 1;
            int layer = Data.EleLayer;
            double[] origin = GraphicData.EleCenterPoint;
            double[] csys_matrix = new double[] { eleBaseM3.Xx, eleBaseM3.Xy, eleBaseM3.Xz, eleBaseM3.Yx, eleBaseM3.Yy, eleBaseM3.Yz };//这个值是中心点坐标系的XY轴

            List<Tag> bodys = new List<Tag>();
            bodys.Add(Data.ElectrodeData.BodyObject.Tag);//此时电火花已经绝对坐标定位 所以此处可直接接受放电
            //如果存在子坐标系属性则是子坐标系的原点
            List<Tag> tags = BodyTools.MoveBodytags(bodys, new double[3] { 0, 0, 0 }, new double[3] { 0, 0, 0 }, Data.BaseConfig.CopyElectrodeCamLayer, TransformObject.TransTypeEnum.copy);
            if (Data.ElectrodeData.GraphicData.BoxYAxisIsBig)
            {
                TransformObject transform = new TransformObject(tags.ToArray(), TransformObject.TransTypeEnum.move);
                transform.Rotation(origin, new double[] { eleBaseM3.Zx, eleBaseM3.Zy, eleBaseM3.Zz }, 90);//先把旋转90度 保证属性特征没有被旋转
            }


            bodys.AddRange(tags);
            var pp = Data.ElectrodeData.GraphicData.BaseAbsPoint;
            // A marker point at the base position goes into the component with the attribute
            // Electorde_ID set to 1.
            ufs.Curve.CreatePoint(new double[] { pp.X, pp.Y, pp.Z }, out Tag tag1);
            ufs.Obj.SetLayer(tag1, 1);
            bodys.Add(tag1);
            PropertyTool.SetAttribute(tag1, "Electorde_ID", 1);
            if (Data.FixtureData.IsFixtureGenerate && Data.FixtureData.FixtureTag != Tag.Null)
            {
                ufs.Obj.SetLayer(Data.FixtureData.FixtureTag, 246);
                bodys.Add(Data.FixtureData.FixtureTag);
            }
            // Layer 1 gets status 1 and the electrode layer gets status 2 while the component is
            // created. Afterwards the previous work layer is set back to status 1 if it was not
            // layer 1.
            if (Data.WorkLayer != 1)
            {
                ufs.Layer.SetStatus(1, 1);
            }
            ufs.Layer.SetStatus(layer, 2);
            Tag comp_instance = Tag.Null;
            // Moves every collected object into a new component named after the electrode ID. The
            // new part is saved next to the assembly as ElectrodeId.prt.
            ufs.Assem.CreateComponentPart(curPart.Tag, Data.ElectrodeId, refset, Data.ElectrodeId, wCSFlag, layer, origin, csys_matrix, bodys.Count, bodys.ToArray(), out comp_instance);
            if (Data.WorkLayer != 1)
            {
                ufs.Layer.SetStatus(Data.WorkLayer, 1);
            }
            var tt = ufs.Assem.AskChildOfInstance(comp_instance);
            var part = NXObjectManager.Get(tt) as Part;
            AddEleRefSetName(part);
            part.SaveAs(newprtfullpath);
            //赋予电火花属性到Body属性上
            PropertyTool.SetProperty(Data.ElectrodeData.Attribute, part);
            return true;
        }
        protected void AddEleRefSetName(NXOpen.Part CurPart)
        {
            var bodys = new List<NXObject>();
            var boxbodys = new List<NXObject>();
            foreach (var a in CurPart.Bodies.ToArray())
            {
                // Clamping blocks, cutting bodies and bodies off layer 1 go in the second list
                // passed with the ELE reference set. All other bodies and every point go in the
                // first list, and every coordinate system goes in the second.
                if (PropertyTool.CheckPropertyExist(a.Tag, DatumAttributTypeEnum.ClampingBlock.ToString()))
                {
                    boxbodys.Add(a);
                    continue;
                }
                if (PropertyTool.CheckPropertyExist(a.Tag, DatumAttributTypeEnum.CuttingBody.ToString()))
                {
                    boxbodys.Add(a);
                    continue;
                }
                if (a.Layer != 1)
                {
                    boxbodys.Add(a);
                    continue;
                }

                bodys.Add(a);
            }

            foreach (var a in CurPart.Points) bodys.Add(a);

            var cordinatess = CurPart.CoordinateSystems.ToArray();

            foreach (var a in cordinatess)
            {
                boxbodys.Add(a);
            }

            PubTools.ReferenceAddObject(CurPart, bodys, boxbodys, "ELE");
        }
        /// <summary>
        /// 电火花入图层
        /// </summary>
        /// <returns></returns>
        protected bool ToLayer()
        {
            // In layered mode the body and any generated fixture share the electrode layer, and
            // the body is named with the electrode ID.
            ufs.Obj.SetLayer(Data.ElectrodeData.BodyObject.Tag, Data.EleLayer);
            ufs.Obj.SetName(Data.ElectrodeData.BodyObject.Tag, Data.ElectrodeId);

            if (Data.FixtureData.IsFixtureGenerate && Data.FixtureData.FixtureTag != Tag.Null)
            {
                ufs.Obj.SetLayer(Data.FixtureData.FixtureTag, Data.EleLayer);
            }

            // Compound seating electrodes also get a point at the base position, grouped with the
            // body on the electrode layer.
            if (Data.MiddleType == MiddleTypeEnum.CompoundSeating)
            {
                var pp = Data.ElectrodeData.GraphicData.BaseAbsPoint;
                ufs.Curve.CreatePoint(new double[] { pp.X, pp.Y, pp.Z }, out Tag tag1);
                ElectrodeNonStandard.ElectrodeCreateGroup(Data.ElectrodeData.BodyObject.Tag, tag1, Data.EleLayer, Data.ElectrodeId);
            }
            return true;
        }
        public virtual void ClearAllTags()
        {
            if (IsApplyed) { return; }
            // Each cut plane is reset to Tag.Null after deletion, so repeated calls do not delete
            // it again.
            if (GraphicData.CutPlaneX != Tag.Null) { ufs.Obj.DeleteObject(GraphicData.CutPlaneX); GraphicData.CutPlaneX = Tag.Null; }
            if (GraphicData.CutPlaneY != Tag.Null) { ufs.Obj.DeleteObject(GraphicData.CutPlaneY); GraphicData.CutPlaneY = Tag.Null; }
            if (GraphicData.CutPlaneZ != Tag.Null) { ufs.Obj.DeleteObject(GraphicData.CutPlaneZ); GraphicData.CutPlaneZ = Tag.Null; }
            EDMDirection.DelTmpEleBlocks();
            //移除夹具预览使用的对象
            Data.FixtureData.ClearAllTags();
        }

    }
}
