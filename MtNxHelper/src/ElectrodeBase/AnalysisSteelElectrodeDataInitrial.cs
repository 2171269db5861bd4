/*
 * Collects candidate bodies or parts from the NX work part and turns a pick of faces or bodies
 * into a filled CreateElectrodeBaseData. GetPartBodys runs first and fills SteelBodyTags (and
 * SteelParts in component mode). GetInitData or GetOtherInitData then builds the data object from
 * the default base config and the current WCS, resolves the picked shapes and removes their bodies
 * from SteelBodyTags; GetInitData also picks a free layer and a unique electrode ID. The instance
 * keeps state between these calls: the selection filter types, the attribute reading mode and the
 * data object that most private methods read and write. When no usable face or body comes out of
 * the selection, the public builders return null.
 */
namespace MtNxHelper.ElectrodeBase
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using global::MtEntity;
    using global::MtEntity.Config;
    using global::MtImsLibrary;
    using global::MtNxHelper.ElectrodeInfo;
    using global::MtNxHelper.Entity;
    using global::MtNxHelper.Utils;
    using global::MtNxHelper.Utils.Data;
    using static global::MtNxHelper.Utils.SelectObjtctTools;

    using NXOpen;
    using NXOpen.Assemblies;
    using NXOpen.Utilities;
    using NXOpen.UF;

    /// <summary>
    /// Holds state between calls, so GetPartBodys must run before GetInitData or GetOtherInitData:
    /// the builders copy SteelBodyTags and SteelParts into the new data object and then remove
    /// picked bodies from that list. Each builder call overwrites the data field, so one instance
    /// keeps only the latest result.
    /// </summary>
    public class AnalysisSteelElectrodeDataInitrial
    {
        /// <summary>
        /// ufs对象
        /// </summary>
        private UFSession ufs { get; set; } = UFSession.GetUFSession();

        /// <summary>
        /// 钢体段集合
        /// </summary>
        public List<Tag> SteelBodyTags { get; set; } = new List<Tag>();

        /// <summary>
        /// 钢体段集合
        /// </summary>
        public List<Part> SteelParts { get; set; }

        /// <summary>
        /// 钢体段名称集合
        /// </summary>
        private List<string> SteelPartsNames { get; set; }

        /// <summary>
        /// 是否非标类
        /// </summary>
        public bool NonStandard { get; set; } = false;

        /// <summary>
        /// 是否编辑
        /// </summary>
        public bool IsEdit { get; set; } = false;

        /// <summary>
        /// 电极项目信息
        /// </summary>
        private ElectrodeProjectInformaion informaion { get; set; }

        /// <summary>
        /// 其他属性转换类型
        /// </summary>
        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; } = OtherAttributeTypeToLanrelorEnum.Other;

        /// <summary>
        /// 选到描述类型
        /// </summary>
        private List<SelectObjtctTools.SelectTypeEnum> selectTypeEnums { get; set; } = new List<SelectObjtctTools.SelectTypeEnum>() { SelectObjtctTools.SelectTypeEnum.Body, SelectObjtctTools.SelectTypeEnum.Face };

        /// <summary>
        /// 配置信息
        /// </summary>
        private ElectrodeBaseConfig config = ConfigData.Config.DefaultElectrodeBaseConfig;

        /// <summary>
        /// 电极创建数据
        /// </summary>
        private CreateElectrodeBaseData data = null;

        /// <summary>
        /// 获取钢体段信息
        /// </summary>
        /// <returns></returns>
        public bool GetPartBodys()
        {
            // Semi-automatic management works on named bodies in the work part; every other
            // management type walks the assembly's components instead.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.SemiAutomat)
            {
                return this.GetSteelBody();
            }

            return this.GetComponent();
        }

        /// <summary>
        /// 获取钢体信息
        /// </summary>
        /// <returns></returns>
        private bool GetSteelBody()
        {
            // Bodies with a null or empty name are skipped. The rest are appended, not replaced,
            // so SteelBodyTags keeps whatever it already held.
            var paramatersSteelBody = ElectrodeInfoEntrance.GetPartBodys();
            List<Body> steelBodys = paramatersSteelBody.Bodys;

            foreach (Body spb in steelBodys)
            {
                if (string.IsNullOrEmpty(spb.Name))
                {
                    continue;
                }

                this.SteelBodyTags.Add(spb.Tag);
            }

            // Returns true even when no named body was found, in which case SteelBodyTags is left
            // unchanged.
            return true;
        }

        /// <summary>
        /// 获取钢体段组件
        /// </summary>
        /// <returns></returns>
        private bool GetComponent()
        {
            // 获取钢体列表
            this.SteelParts = new List<Part>();
            // Both lists are recreated so a repeated call starts from empty. SteelPartsNames only
            // stops GetSteelComponentsData from adding one prototype part twice.
            this.SteelPartsNames = new List<string>();
            Part workPart = Session.GetSession().Parts.Work;
            // A work part without components is not treated as a failure: the method returns true
            // with empty SteelParts, and SteelBodyTags is left as it was.
            if (workPart.ComponentAssembly.RootComponent == null)
            {
                return true;
            }

            List<Component> cls = new List<Component>();
            // Only direct children of the root are screened here; their descendants are reached
            // later through the recursion in GetSteelComponentsData.
            foreach (Component cl in workPart.ComponentAssembly.RootComponent.GetChildren())
            {
                // Components that IsElectrode reports as electrodes are never treated as
                // candidates.
                if (cl.IsElectrode())
                {
                    continue;
                }

                int status = 0;
                // The component's layer status is read through UF. A status of 4, a blanked
                // component or a suppressed one is left out, as is any child whose prototype is
                // not a Part.
                ufs.Layer.AskStatus(cl.Layer, out status);
                if (status == 4 || cl.IsBlanked || cl.IsSuppressed)
                {
                    continue;
                }

                if (cl.Prototype is Part)
                {
                    cls.Add(cl);
                }
            }

            // Parts are collected recursively first. Then the body tags for the same filtered
            // components come from CreateElectrodeBaseUtils and replace SteelBodyTags entirely
            // rather than being appended.
            this.GetSteelComponentsData(cls.ToArray());
            this.SteelBodyTags = CreateElectrodeBaseUtils.GetSteelComponentsDataTags(cls.ToArray());
            // SetWorkPart is called with the work part captured at the start of the method, after
            // the helper calls above.
            workPart.SetWorkPart();
            return true;
        }
        private void GetSteelComponentsData(Component[] Components)
        {
            // Walks the component tree depth first and adds each distinct prototype part once,
            // keyed by its JournalIdentifier; for example, two instances of the same part yield
            // one entry. A blanked or suppressed component, or one whose prototype has no owning
            // part, is skipped together with everything under it.
            foreach (Component component in Components)
            {
                if (!component.IsBlanked && component.Prototype.OwningPart != null && !component.IsSuppressed)
                {
                    Part part = component.Prototype as Part;
                    if (!this.SteelPartsNames.Contains(part.JournalIdentifier))
                    {
                        this.SteelPartsNames.Add(part.JournalIdentifier);
                        this.SteelParts.Add(part);
                    }

                    this.GetSteelComponentsData(component.GetChildren());
                }
            }
        }

        /// <summary>
        /// 获取电极初始数据
        /// </summary>
        /// <returns></returns>
        public CreateElectrodeBaseData GetInitData()
        {
            // Project information is read first because ToleranceType here, and later the Mould_ID
            // overrides, come from it.
            this.informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            // GetLayer runs inside the initializer, so EleLayer holds the next free layer before
            // CalcEleID uses it as its starting number. Each chamfer flag is a bit test on the
            // config's ChamferDirection; for example, LeftTop|RightBot sets LeftTop and RightBot
            // true and the other two false. WorkP3 and WorkM3 record the WCS as it is now, before
            // selection can move it.
            this.data = new CreateElectrodeBaseData()
            {
                PartASM = Session.GetSession().Parts.Work,
                SteelBodyTags = this.SteelBodyTags,
                SteelParts = this.SteelParts,
                ElectrodeId = string.Empty,
                EleLayer = this.GetLayer(),
                IsBlackAutoIncremental = true,
                LeftTop = (this.config.ChamferDirection & ChamferDirectionEnum.LeftTop) != 0,
                RightTop = (this.config.ChamferDirection & ChamferDirectionEnum.RightTop) != 0,
                LeftBot = (this.config.ChamferDirection & ChamferDirectionEnum.LeftBot) != 0,
                RightBot = (this.config.ChamferDirection & ChamferDirectionEnum.RightBot) != 0,
                BaseHeight = this.config.BaseHeightCU,
                DefaultGapTemplate = this.config.DefaultElectrodeGapTemplateName,
                ToleranceType = this.informaion.Tolerance,
                WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin,
                WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element,
            };
            // data receives the object returned by Clone rather than the config instance held by
            // this class.
            data.BaseConfig = (ElectrodeBaseConfig)config.Clone();
            data.ReadGapTemplate();
            data.FixtureData.IsFixturePreview = config.IsFixturePreview;
            data.FixtureData.FixtureTranslucency = config.FixtureTranslucency;
            data.FixtureData.LongPoleTranslucency = config.LongPoleTranslucency;
            data.FixtureData.EDMHeadTranslucency = config.EDMHeadTranslucency;

            data.ElectrodeData.GraphicData = new Entity.ElectrodeGraphicData();
            // Attributes start from those stored on the work part; NonStandardCheck may replace
            // them with those of a picked electrode body.
            data.ElectrodeData.Attribute = data.PartASM.GetProperty<ElectrodeAttribute>();

            // The same NonStandard flag also makes GetSelectTags accept only one object.
            data.IsNonStandard = this.NonStandard;

            // A null body means the user is prompted to pick. A cancelled or empty pick, or one
            // that yields no top face, makes the whole call return null.
            if (!this.GetFaceToBodytags(null))
            {
                return null;
            }

            // The ID is computed after selection and before NonStandardCheck, which in edit or
            // QuickCam cases may overwrite EleLayer with the picked body's layer.
            this.CalcEleID();

            // NonStandardCheck reads Body_tags[0], so it depends on GetFaceToBodytags having
            // filled that list.
            if (!this.NonStandardCheck())
            {
                return null;
            }

            // OriginalPartState is set only in this builder, not in GetOtherInitData.
            data.OriginalPartState = new OriginalPartStaus();
            return this.data;
        }

        /// <summary>
        /// 获取电极初始数据
        /// </summary>
        /// <returns></returns>
        public CreateElectrodeBaseData GetOtherInitData(Body electrodeBody)
        {
            // Builds the same base data as GetInitData, but for a given body. There is no prompt,
            // no electrode ID calculation and no NonStandardCheck, so ElectrodeId stays empty.
            this.informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            this.data = new CreateElectrodeBaseData()
            {
                PartASM = Session.GetSession().Parts.Work,
                SteelBodyTags = this.SteelBodyTags,
                SteelParts = this.SteelParts,
                ElectrodeId = string.Empty,
                EleLayer = this.GetLayer(),
                IsBlackAutoIncremental = true,
                LeftTop = (this.config.ChamferDirection & ChamferDirectionEnum.LeftTop) != 0,
                RightTop = (this.config.ChamferDirection & ChamferDirectionEnum.RightTop) != 0,
                LeftBot = (this.config.ChamferDirection & ChamferDirectionEnum.LeftBot) != 0,
                RightBot = (this.config.ChamferDirection & ChamferDirectionEnum.RightBot) != 0,
                BaseHeight = this.config.BaseHeightCU,
                DefaultGapTemplate = this.config.DefaultElectrodeGapTemplateName,
                ToleranceType = this.informaion.Tolerance,
                WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin,
                WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element,
            };
            data.BaseConfig = (ElectrodeBaseConfig)config.Clone();
            data.ReadGapTemplate();
            data.FixtureData.IsFixturePreview = config.IsFixturePreview;
            data.FixtureData.FixtureTranslucency = config.FixtureTranslucency;
            data.FixtureData.LongPoleTranslucency = config.LongPoleTranslucency;
            data.FixtureData.EDMHeadTranslucency = config.EDMHeadTranslucency;

            data.ElectrodeData.GraphicData = new Entity.ElectrodeGraphicData();
            data.ElectrodeData.Attribute = data.PartASM.GetProperty<ElectrodeAttribute>();

            data.IsNonStandard = this.NonStandard;

            // In QuickCam mode ReadOtherAttribute may rotate the WCS to the body's orientation, so
            // it has to run before the WCS is read again below.
            if (!this.ReadOtherAttribute(electrodeBody))
            {
                return null;
            }

            // WorkP3 and WorkM3 are refreshed after that change. GetFaceToBodytags copies WorkM3
            // into BaseM3 when given a body, so the new orientation becomes the base matrix.
            data.WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
            data.WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

            // Passing the body skips selection. Its top face is then found geometrically, and if
            // none is found the call returns null.
            if (!this.GetFaceToBodytags(electrodeBody))
            {
                return null;
            }

            return this.data;
        }

        /// <summary>
        /// 读取其他属性
        /// </summary>
        /// <param name="electrodeBody"></param>
        /// <returns></returns>
        private bool ReadOtherAttribute(Body electrodeBody)
        {
            // Only the QuickCam mode does any work. The result is true in both cases, so nothing
            // inside QuickCamWcs can stop GetOtherInitData.
            switch (this.OtherAttributeTypeToLanrelor)
            {
                case OtherAttributeTypeToLanrelorEnum.QuickCam:
                    this.QuickCamWcs(electrodeBody);
                    break;
                case OtherAttributeTypeToLanrelorEnum.Other:
                    break;
            }

            return true;
        }

        /// <summary>
        /// QuickCam属性WCS
        /// </summary>
        /// <param name="electrodeBody"></param>
        private void QuickCamWcs(Body electrodeBody)
        {
            try
            {
                // When the body carries readable QuickCam properties, four defaults are replaced
                // before ReadEditAttribute applies the attributes: the project mould number, the
                // body's own layer and an empty gap template.
                var att = PropertyTool.ReadQuickProperty(electrodeBody, this.data.ElectrodeData.Attribute);
                if (att != null)
                {
                    this.data.ElectrodeData.Attribute.Mould_ID = this.informaion.Mold_Number;
                    this.data.EleLayer = electrodeBody.Layer;
                    this.data.DefaultGapTemplate = string.Empty;
                    this.data.ReadEditAttribute();
                }

                // The WCS origin is kept and only its orientation changes.
                // CalcTools.GetQuickEleM3x3 derives a matrix from the body and from the base face
                // type parsed from ELE_CHAMFER_QUA as an integer enum value.
                Part partASM = Session.GetSession().Parts.Work;
                Point3d origin = partASM.WCS.Origin;

                // Any exception, including int.Parse rejecting a non-numeric ELE_CHAMFER_QUA, is
                // swallowed. If it happens before SetOriginAndMatrix, the WCS stays as it was.
                if (CalcTools.GetQuickEleM3x3(electrodeBody, out Matrix3x3 m3, (NxQuickAttribute.QuickBaseFaceTypeEnum)int.Parse(att.ELE_CHAMFER_QUA)))
                {
                    partASM.WCS.SetOriginAndMatrix(origin, m3);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 获取层
        /// </summary>
        /// <returns></returns>
        private int GetLayer()
        {
            NXOpen.Layer.Category category = null;
            try
            {
                // A failing lookup of the category name is caught, so a missing category simply
                // leaves category null.
                category = Session.GetSession().Parts.Work.LayerCategories.FindObject(LayerCategoriesType.ElectrodeCate.ToString());
            }
            catch (System.Exception)
            {
            }

            int layer = 0;
            // A missing category is created with no member layers, so the search below starts from
            // nothing.
            if (category == null)
            {
                var memberLayers = new int[0];
                category = Session.GetSession().Parts.Work.LayerCategories.CreateCategory(LayerCategoriesType.ElectrodeCate.ToString(), string.Empty, memberLayers);
            }

            // The next layer is one above the highest member of the category, but never below
            // ElectrodeStartLayer. For example, members {20, 21} give 22, and with
            // ElectrodeStartLayer 30 the result is 30. An empty category gives 1, which is raised
            // the same way.
            List<int> ls = category.GetMemberLayers().ToList();
            if (ls.Count > 0)
            {
                layer = ls.Max();
            }

            layer++;
            if (layer < this.config.ElectrodeStartLayer)
            {
                layer = this.config.ElectrodeStartLayer;
            }

            return layer;
        }

        /// <summary>
        /// 获取面到体标签
        /// </summary>
        /// <returns></returns>
        private bool GetFaceToBodytags(Body electrodeBody)
        {
            Tag[] selTags = null;
            // A given body bypasses the dialog; otherwise GetSelectTags prompts, with the same
            // text used for message and title.
            if (electrodeBody != null)
            {
                selTags = new Tag[] { electrodeBody.Tag };
            }
            else
            {
                selTags = this.GetSelectTags(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes);
            }

            // A null or empty selection leaves nothing to build from.
            if (selTags == null || selTags.Length < 1)
            {
                return false;
            }

            var ufs = UFSession.GetUFSession();
            // The first selected object decides the mode. Faces are used as picked, bodies are
            // reduced to their top faces, and anything else fails.
            var nxObject = ufs.GetObjectManager().GetTaggedObject(selTags[0]);
            List<Tag> faceTags = new List<Tag>();

            if (nxObject is Face)
            {
                // In face mode the filter is narrowed to faces for later selections. The WCS is
                // aligned using only the first face, then all picked faces are gathered; non-face
                // tags mixed into the selection are dropped.
                this.selectTypeEnums = new List<SelectObjtctTools.SelectTypeEnum>() { SelectObjtctTools.SelectTypeEnum.Face };
                this.SetWcsToTopFace(nxObject.Tag);
                foreach (var selTag in selTags)
                {
                    var taggerObj = ufs.GetObjectManager().GetTaggedObject(selTag);
                    if (taggerObj is Face)
                    {
                        faceTags.Add(selTag);
                    }
                }
            }
            else if (nxObject is Body)
            {
                // In body mode the base matrix is the WCS matrix recorded earlier, and each picked
                // body contributes the top face found by GetBodyTopFaceTag.
                this.selectTypeEnums = new List<SelectObjtctTools.SelectTypeEnum>() { SelectObjtctTools.SelectTypeEnum.Body };
                data.BaseM3 = this.data.WorkM3;
                faceTags = this.GetSelectBodyTopFaceTags(selTags);
            }
            else
            {
                return false;
            }

            // If no face survives, for example because no picked body had an upward planar face,
            // the call fails.
            if (faceTags.Count == 0)
            {
                return false;
            }

            // Zvector3d is taken from BaseM3, which either SetWcsToTopFace or the body branch set
            // just above.
            Matrix3x3 m3 = this.data.BaseM3;
            this.data.Zvector3d = new Vector3d(m3.Zx, m3.Zy, m3.Zz);
            List<Tag> bodyTags = new List<Tag>();
            List<DetailedBox> boxs = new List<DetailedBox>();
            // Each face is mapped to its body, and only the first face per body is kept. Two faces
            // of one body therefore yield one shape, whose top face is the first one listed.
            foreach (var faceTag in faceTags)
            {
                ufs.Modl.AskFaceBody(faceTag, out Tag bodyTag);
                // Removing the body from SteelBodyTags also removes it from data.SteelBodyTags,
                // because both refer to the same list object assigned in the initializer.
                if (!bodyTags.Contains(bodyTag))
                {
                    //移除对应的钢体标签
                    this.SteelBodyTags.Remove(bodyTag);
                    bodyTags.Add(bodyTag);
                    ElectrodeShape shape = new ElectrodeShape();
                    shape.ShapeBox = new DetailedBox(bodyTag);
                    shape.TopFaceData = new FaceData(faceTag);
                    shape.TopFaceBox = new DetailedBox(faceTag);
                    boxs.Add(shape.ShapeBox);
                    this.data.Shapes.Add(shape);
                }
            }

            // ShapeBox comes from merging every per-body box through CalcTools.MergerDetailedBox.
            this.data.ShapeBox = CalcTools.MergerDetailedBox(boxs.ToArray());

            this.data.Body_tags = bodyTags;
            return true;
        }

        /// <summary>
        /// 非标检查
        /// </summary>
        /// <returns></returns>
        private bool NonStandardCheck()
        {
            // Standard creation skips this check entirely and returns true.
            if (!this.NonStandard)
            {
                return true;
            }

            var ufs = this.ufs;
            // Only the first selected body is checked; in non-standard mode GetSelectTags allows a
            // single pick from the dialog.
            Body body = ufs.GetObjectManager().GetTaggedObject(this.data.Body_tags[0]) as Body;
            // Editing an existing electrode loads that body's own attributes instead of the work
            // part's. It then overrides the mould ID with the project's, takes the body's layer
            // and clears the default gap template before ReadEditAttribute.
            if (body.IsElectrode() && this.IsEdit)
            {
                this.data.ElectrodeData.Attribute = body.GetProperty<ElectrodeAttribute>();
                this.data.ElectrodeData.Attribute.Mould_ID = this.informaion.Mold_Number;
                this.data.EleLayer = body.Layer;
                this.data.DefaultGapTemplate = string.Empty;
                this.data.ReadEditAttribute();
            }
            else
            {
                // When reading foreign attributes is enabled and the body's ATTR_NAME_MARK equals
                // "ELECTRODE", the mode switches to QuickCam. The property keeps that value on the
                // instance for later calls.
                if (ConfigData.Config.DefaultElectrodeBaseConfig.IsReadsOtherElectrodeAttribute)
                {
                    if (((string)PropertyTool.GetAttribute(body, "ATTR_NAME_MARK")) == "ELECTRODE")
                    {
                        this.OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.QuickCam;
                    }
                }

                switch (this.OtherAttributeTypeToLanrelor)
                {
                    case OtherAttributeTypeToLanrelorEnum.QuickCam:
                        // A successful QuickCam read is applied the same way as an edit: project
                        // mould ID, body layer, empty gap template, then ReadEditAttribute.
                        var att = PropertyTool.ReadQuickProperty(body, this.data.ElectrodeData.Attribute);
                        if (att != null)
                        {
                            this.data.ElectrodeData.Attribute.Mould_ID = this.informaion.Mold_Number;
                            this.data.EleLayer = body.Layer;
                            this.data.DefaultGapTemplate = string.Empty;
                            this.data.ReadEditAttribute();
                        }

                        break;
                    case OtherAttributeTypeToLanrelorEnum.Other:
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取顶部面标签
        /// </summary>
        /// <param name="selTags"></param>
        /// <returns></returns>
        private List<Tag> GetSelectBodyTopFaceTags(Tag[] selTags)
        {
            // Non-body tags are ignored, and a body with no upward planar top face is skipped, so
            // the result can be shorter than the input or empty.
            List<Tag> faceTags = new List<Tag>();
            List<Tag> bodyTags = new List<Tag>();
            var ufs = UFSession.GetUFSession();
            foreach (var selTag in selTags)
            {
                var taggerObj = ufs.GetObjectManager().GetTaggedObject(selTag);
                if (taggerObj is Body)
                {
                    bodyTags.Add(selTag);
                }
            }

            foreach (var bodyTag in bodyTags)
            {
                Tag faceTag = this.GetBodyTopFaceTag(bodyTag);
                if (faceTag == Tag.Null)
                {
                    continue;
                }

                faceTags.Add(faceTag);
            }

            return faceTags;
        }

        /// <summary>
        /// 取实体顶部面
        /// </summary>
        /// <param name="tag">实体标签</param>
        /// <returns></returns>
        private Tag GetBodyTopFaceTag(Tag tag)
        {
            Tag faceTag = Tag.Null;
            // The body's box is measured in WCS terms. A temporary cylinder goes at the centre of
            // its XY extent at its top Z, sized from the larger of length and width and the value
            // 10, and the body faces that interfere with it are collected.
            DetailedBox shapeBox = new DetailedBox(tag);
            var max = System.Math.Max(shapeBox.WcsLength, shapeBox.WcsWidth);

            // 圆柱底圆圆心坐标
            double[] zz = new double[] { shapeBox.WcsMinX + shapeBox.WcsLength / 2, shapeBox.WcsMinY + shapeBox.WcsWidth / 2, shapeBox.WcsMaxZ };

            // 创建
            Tag cylTag = BodyTools.CreateCylinder(zz, max, 10);
            List<Face> faces = BodyTools.GetFirstBodyInterferenceFace(tag, cylTag);
            // The cylinder is deleted as soon as the interfering faces are known; those face
            // objects are still used below.
            ufs.Obj.DeleteObject(cylTag);
            if (faces.Count > 0)
            {
                // The first planar face whose WCS direction has a Z component above 0.5 is chosen.
                // For a unit direction that means within 60 degrees of WCS +Z, so a side wall with
                // Z near 0, or a downward face, is rejected. Tag.Null is returned when no face
                // qualifies.
                foreach (var face in faces)
                {
                    if (face.SolidFaceType != Face.FaceType.Planar)
                    {
                        continue;
                    }

                    FaceData faceData = new FaceData(face.Tag);
                    if (faceData.WcsDirection[2] > 0.5)
                    {
                        faceTag = face.Tag;
                        break;
                    }
                }
            }

            return faceTag;
        }

        /// <summary>
        /// 设置wcs到顶部面
        /// </summary>
        /// <param name="faceTag"></param>
        private void SetWcsToTopFace(Tag faceTag)
        {
            // Compares the WCS Z axis with the face's Z axis, both expressed in WCS coordinates,
            // with the angle rounded to three decimals.
            Matrix3x3 wcsM3 = this.data.WorkM3;
            Matrix3x3 faceM3 = CalcTools.GetFaceM3(faceTag);
            var wcsZDir = CalcTools.AbsDirToWcsDir(new double[] { wcsM3.Zx, wcsM3.Zy, wcsM3.Zz });
            var faceZDir = CalcTools.AbsDirToWcsDir(new double[] { faceM3.Zx, faceM3.Zy, faceM3.Zz });
            var angle = System.Math.Round(CalcTools.GetAngle(wcsZDir, faceZDir), 3);
            this.data.BaseM3 = faceM3;
            // Below 1 the face counts as level and the recorded WCS matrix is kept as base;
            // otherwise the face matrix is used.
            if (angle < 1)
            {
                this.data.BaseM3 = wcsM3;
            }
            else if (angle != 270 && angle != 90)
            {
                // For angles other than exactly 90 or 270, the cut datums follow the signs of the
                // face normal's rounded X and Y. For example, a face Z of (0.707, -0.5, 0.5) gives
                // CutDatumX Front and CutDatumY Back, and a zero component leaves that datum
                // unchanged. At exactly 90 or 270 the face matrix is still used, but the datums
                // and SideDirectionType are not touched.
                this.data.BaseM3 = faceM3;
                var x = System.Math.Round(faceZDir[0], 3);
                var y = System.Math.Round(faceZDir[1], 3);
                if (x > 0)
                {
                    this.data.CutDatumX = CutDatumType.Front;
                }
                else if (x < 0)
                {
                    this.data.CutDatumX = CutDatumType.Back;
                }

                if (y > 0)
                {
                    this.data.CutDatumY = CutDatumType.Front;
                }
                else if (y < 0)
                {
                    this.data.CutDatumY = CutDatumType.Back;
                }

                this.data.SideDirectionType = EDMSideDirectionEnum.None;
            }

            // The WCS keeps the origin recorded in WorkP3 and takes the chosen base matrix.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(this.data.WorkP3, this.data.BaseM3);
        }

        /// <summary>
        /// 选择对象
        /// </summary>
        /// <param name="message"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        private Tag[] GetSelectTags(string message, string title)
        {
            // The configured selection type narrows the filter. For any other setting the current
            // list is kept; it starts as Body and Face but may have been narrowed by an earlier
            // call.
            if (config.ElectrdoeSelectType == ElectrodeSelectTypeEnum.Face)
            {
                this.selectTypeEnums = new List<SelectObjtctTools.SelectTypeEnum>() { SelectObjtctTools.SelectTypeEnum.Face };
            }
            else if (config.ElectrdoeSelectType == ElectrodeSelectTypeEnum.Body)
            {
                this.selectTypeEnums = new List<SelectObjtctTools.SelectTypeEnum>() { SelectObjtctTools.SelectTypeEnum.Body };
            }

            // 选择并为对象附加高亮显示的方法
            SelectObjtctTools.SelectNxObjectClass selectElectrodeFaceMinAreaClass
                = new SelectObjtctTools.SelectNxObjectClass(FilterProc, this.selectTypeEnums);
            // Non-standard mode allows one pick and turns a cancelled pick (Tag.Null) into an
            // empty array; otherwise several objects may be picked.
            Tag[] selTags = new Tag[0];
            if (this.NonStandard)
            {
                var tag = selectElectrodeFaceMinAreaClass.SelectNxObject(message, title, true);
                if (tag != Tag.Null)
                {
                    selTags = new Tag[] { tag };
                }
            }
            else
            {
                selTags = selectElectrodeFaceMinAreaClass.SelectNxObjects(message, title, true);
            }

            return selTags;
        }

        /// <summary>
        /// 选择过滤
        /// </summary>
        /// <param name="_object"></param>
        /// <param name="type"></param>
        /// <param name="user_data"></param>
        /// <param name="select_"></param>
        /// <returns></returns>
        private int FilterProc(Tag _object, int[] type, System.IntPtr user_data, System.IntPtr select_)
        {
            // Returning 1 accepts the object and 0 rejects it. Only planar faces and bodies pass,
            // and in edit mode their body must also be one that IsElectrode reports as an
            // electrode.
            var taggerObj = this.ufs.GetObjectManager().GetTaggedObject(_object);

            if (taggerObj is Face)
            {
                Face face = (Face)taggerObj;

                if (face.SolidFaceType == Face.FaceType.Planar)
                {
                    if (!this.IsEdit || face.GetBody().IsElectrode())
                    {
                        return 1;
                    }
                }
            }

            if (taggerObj is Body)
            {
                if (!this.IsEdit || (taggerObj as Body).IsElectrode())
                {
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// 计算电极ID
        /// </summary>
        private void CalcEleID()
        {
            // UsedNames is cleared first so names from an earlier call do not block IDs. The
            // config then chooses between the scheme that ties the ID number to the electrode
            // layer and the one that leaves EleLayer alone.
            this.data.UsedNames.Clear();
            if (this.config.IsElectrodeNoSameLayer)
            {
                this.CalcEleIdNoSameLayer();
            }
            else
            {
                this.CalcEleIdSameLayer();
            }
        }

        /// <summary>
        /// 计算电极ID
        /// </summary>
        private void CalcEleIdSameLayer()
        {
            try
            {
                // Every child component with an owning part adds its display name to UsedNames. In
                // semi-automatic mode, the Electorde_ID attribute of each top-level body that
                // IsElectrode reports is added too, without duplicates.
                Part workPart = Session.GetSession().Parts.Work;
                string ComponentId = informaion.Electrode_Number_Prefix;

                if (workPart.ComponentAssembly.RootComponent != null)
                {
                    foreach (Component cl in workPart.ComponentAssembly.RootComponent.GetChildren())
                    {
                        if (cl.Prototype.OwningPart == null)
                        {
                            continue;
                        }

                        this.data.UsedNames.Add(cl.DisplayName);
                    }
                }

                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.SemiAutomat)
                {
                    foreach (Body b in workPart.Bodies.ToArray())
                    {
                        if (b.OwningComponent != null)
                        {
                            continue;
                        }

                        if (b.IsElectrode())
                        {
                            string ih1 = (string)PropertyTool.GetAttribute(b.Tag, "Electorde_ID");
                            if (!this.data.UsedNames.Contains(ih1))this.data.UsedNames.Add(ih1);
                        }
                    }
                }

                string connectCode = this.config.ElectrodeConnectCode;
                string formatCode = this.config.ElectrodeFormatCode;
                string code = this.config.ElectrodeCode;
                // The number starts at the layer chosen by GetLayer and is raised to GetMaxEleId
                // when that is larger. For example, layer 12 and existing IDs up to 14 give 15.
                int startLayer = this.data.EleLayer;
                int maxId = this.GetMaxEleId(ComponentId);
                if (startLayer < maxId)
                {
                    startLayer = maxId;
                }

                // The ID is prefix + connect code + code + number formatted with
                // ElectrodeFormatCode. With prefix P1, connect code -, code E and format 00,
                // number 15 gives P1-E15.
                string layerLast = code + startLayer.ToString(formatCode);
                string tempId = ComponentId + connectCode + layerLast;
                // The number rises until the ID is neither in UsedNames nor reported by
                // PubTools.CheckFileNameExist.
                while (this.data.UsedNames.Contains(tempId) || PubTools.CheckFileNameExist(tempId))
                {
                    startLayer++;
                    layerLast = code + startLayer.ToString(formatCode);
                    tempId = ComponentId + connectCode + layerLast;
                }

                this.data.ElectrodeId = tempId;

                // The number found also becomes the layer, folded back by 256 once it is above
                // 256. For example, 260 becomes layer 4 while the ID keeps 260.
                if (startLayer > 256)
                {
                    startLayer -= 256;
                }

                this.data.EleLayer = startLayer;
            }
            catch (System.Exception ex)
            {
                // Any exception is reported in the listing window and leaves ElectrodeId and
                // EleLayer as they were before this method.
                PubTools.ShowListingWindow("CalcEleId " + ex.Message);
            }
        }

        /// <summary>
        /// 计算电极ID
        /// </summary>
        private void CalcEleIdNoSameLayer()
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                string ComponentId = informaion.Electrode_Number_Prefix;

                int eleIdSize = 0;
                // Child components and, in semi-automatic mode, named bodies of the work part add
                // their names to UsedNames, and the search loop below avoids those names.
                if (workPart.ComponentAssembly.RootComponent != null)
                {
                    foreach (Component cl in workPart.ComponentAssembly.RootComponent.GetChildren())
                    {
                        if (cl.Prototype.OwningPart == null)
                        {
                            continue;
                        }

                        if (cl.IsElectrode())
                        {
                            Regex regex = new Regex(@"(?<pro>\d+)");
                            string tempName;
                            if(cl.DisplayName.Length > 4) tempName = cl.DisplayName.Substring(cl.DisplayName.Length - 4, 4);
                            else tempName = cl.DisplayName;
                            var mac = regex.Match(tempName);
                            if (mac.Success)
                            {
                                int eleIdSizeTemp = int.Parse(mac.Value);
                                eleIdSize = System.Math.Max(eleIdSize, eleIdSizeTemp);
                            }
                        }

                        this.data.UsedNames.Add(cl.DisplayName);
                    }
                }

                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.SemiAutomat)
                {
                    foreach (Body b in workPart.Bodies.ToArray())
                    {
                        if (b.IsElectrode())
                        {
                            if (!string.IsNullOrEmpty(b.Name))
                            {
                                Regex regex = new Regex(@"(?<pro>\d+)");
                                string tempName;
                                if (b.Name.Length > 4) tempName = b.Name.Substring(b.Name.Length - 4, 4);
                                else tempName = b.Name;
                                var mac = regex.Match(tempName);
                                if (mac.Success)
                                {
                                    int eleIdSizeTemp = int.Parse(mac.Value);
                                    eleIdSize = System.Math.Max(eleIdSize, eleIdSizeTemp);
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(b.Name)) this.data.UsedNames.Add(b.Name);
                    }
                }

                eleIdSize++;
                // The starting number is 1 when GetMaxEleId finds no matching ID, otherwise the
                // value it returns. For example, existing P1-E01 and P1-E03 give 4.
                int maxId = this.GetMaxEleId(ComponentId);
                if (maxId < 1)
                {
                    eleIdSize = 1;
                }
                else
                {
                    eleIdSize = maxId;
                }

                string connectCode = this.config.ElectrodeConnectCode;
                string formatCode = this.config.ElectrodeFormatCode;
                string code = this.config.ElectrodeCode;
                string layerLast = code + eleIdSize.ToString(formatCode);
                string tempId = ComponentId + connectCode + layerLast;
                // The number rises past any ID already taken or existing as a file; this scheme
                // does not change EleLayer.
                while (this.data.UsedNames.Contains(tempId) || PubTools.CheckFileNameExist(tempId))
                {
                    eleIdSize++;
                    layerLast = code + eleIdSize.ToString(formatCode);
                    tempId = ComponentId + connectCode + layerLast;
                }

                this.data.ElectrodeId = tempId;
            }
            catch (System.Exception ex)
            {
                // Any exception is reported in the listing window and leaves ElectrodeId as it
                // was.
                PubTools.ShowListingWindow("CalcEleIdB " + ex.Message);
            }
        }

        /// <summary>
        /// 获取最大电极ID
        /// </summary>
        /// <param name="ComponentId"></param>
        /// <returns></returns>
        private int GetMaxEleId(string ComponentId)
        {
            List<int> layers = new List<int>();
            foreach (string name in this.data.UsedNames)
            {
                int layer = 0;
                // Strips prefix + connect code + code from each used name and treats what is left
                // as a candidate number. Every occurrence of that text is removed, not only a
                // leading one.
                string id = name.Replace(ComponentId + this.config.ElectrodeConnectCode + this.config.ElectrodeCode, string.Empty);
                // Remainders longer than 5, or longer than 1 whose last character is not a digit,
                // are skipped; the && binds before the ||. Of the rest, only non-empty numeric
                // remainders shorter than 4 characters count. With prefix P1, connect code - and
                // code E, P1-E07 gives 7, P1-E1234 is ignored, and a name such as MOLD is skipped
                // because its last character is not a digit.
                if (id.Length > 5 || id.Length > 1 && !int.TryParse(id.ToCharArray().LastOrDefault().ToString(), out layer))
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(id) && int.TryParse(id, out layer))
                {
                    if (id.Length < 4)
                        layers.Add(layer);
                }
            }

            // With no usable number the result is 0, which CalcEleIdNoSameLayer turns into 1;
            // otherwise it is one above the highest number found.
            if (layers.Count < 1)
            {
                return 0;
            }

            return layers.Max() + 1;
        }
    }
}
