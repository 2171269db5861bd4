/*
 * Wraps NX Open and UF calls into static helpers for solid bodies in the current work part. The
 * helpers trim bodies by a plane, pick edges and faces by their WCS geometry, and build extrudes,
 * blocks, cylinders, spheres, chamfers, blends and WAVE links. Others translate bodies, strip
 * parameters, set density, measure mass and check interference. Most builder-based helpers follow
 * the same cycle: create the builder, fill it through selection-intent rules, commit, then destroy
 * it in a finally block. Sizes are often held in named part expressions. A helper deletes or edits
 * those expressions before the feature refers to them by name, and UpdateExpression can later
 * change them and run a model update. All UF calls share the static UFSession field at the bottom
 * of the class.
 */
using MtEntity;
using MtImsLibrary;
using MtNxHelper.Entity;
using MtNxHelper.Utils.Data;
using MtNxHelper.Utils.Data.Compare;
using NXOpen;
using NXOpen.Features;
using NXOpen.GeometricAnalysis;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.Utils
{
    public static class BodyTools
    {
        /// <summary>
        /// 切割实体
        /// </summary>
        /// <param name="BodyTags">实体数组</param>
        /// <param name="origin1">切割点原点</param>
        /// <param name="Vector">切割方向向量</param>
        public static void Trimbody(Tag[] BodyTags, Point3d origin1, Vector3d Vector)
        {
            // Forwards with SetFlip false, so the plane normal stays as given and the trim keeps
            // the side that the default plane orientation selects.
            Trimbody(BodyTags, origin1, Vector, false);
        }
        /// <summary>
        /// 切割实体
        /// </summary>
        /// <param name="BodyTags">实体数组</param>
        /// <param name="origin1">切割点原点</param>
        /// <param name="Vector">切割方向向量</param>
        public static void Trimbody(Tag[] BodyTags, Point3d origin1, Vector3d Vector,bool SetFlip)
        {
            // Builds a fixed plane through origin1 with normal Vector and passes it to the Plane
            // overload, which does the actual trim. SetFlip controls which side of the plane the
            // trim removes.
            Part workPart = Session.GetSession().Parts.Work;
            Plane plane1 = workPart.Planes.CreatePlane(origin1, Vector, SmartObject.UpdateOption.WithinModeling);
            plane1.SetFlip(SetFlip);
            plane1.SetReverseSide(false);
            // Alternate solution One and an explicit Evaluate fix the plane's geometry before the
            // trim builder reads it.
            plane1.SetAlternate(PlaneTypes.AlternateType.One);
            plane1.Evaluate();
            Trimbody(BodyTags, plane1);
        }
        /// <summary>
        /// 切割实体
        /// </summary>
        /// <param name="BodyTags">实体数组</param>
        /// <param name="Face">要用作裁剪和延伸的面须。可以使用的边界曲面任何类型的有界曲面，除了圆柱体和圆锥体。</param>
        public static void Trimbody(Tag[] BodyTags, Tag Face)
        {
            // Forwards with SetFlip false; the face must be one the plane Face method accepts.
            Trimbody(BodyTags, Face, false);
        }
        /// <summary>
        /// 切割实体
        /// </summary>
        /// <param name="BodyTags">实体数组</param>
        /// <param name="Face">要用作裁剪和延伸的面须。可以使用的边界曲面任何类型的有界曲面，除了圆柱体和圆锥体。</param>
        public static void Trimbody(Tag[] BodyTags, Tag Face, bool SetFlip)
        {
            // The origin (0,0,0) and normal (0,0,1) only seed the plane. SetMethod(Face) with the
            // selected face as geometry then makes the plane follow that face, and Evaluate
            // recomputes it before the trim.
            Part workPart = Session.GetSession().Parts.Work;
            Point3d pctmp= new Point3d(0, 0, 0);
            Vector3d ventmp = new Vector3d(0, 0, 1);
            Plane plane1 = workPart.Planes.CreatePlane(pctmp, ventmp, SmartObject.UpdateOption.WithinModeling);
            plane1.SetMethod(PlaneTypes.MethodType.Face);
            NXObject[] objs = new NXObject[1];
            // A tag that is not a Face gives null here, and the plane is then built with no real
            // geometry.
            Face objFace = NXObjectManager.Get(Face) as Face;
            objs[0] = objFace;
            plane1.SetGeometry(objs);
            plane1.SetFlip(SetFlip);
            plane1.SetReverseSide(false);
            plane1.SetAlternate(PlaneTypes.AlternateType.One);
            plane1.Evaluate();
            Trimbody(BodyTags, plane1);
        }
        /// <summary>
        /// 切割实体
        /// </summary>
        /// <param name="BodyTags">实体数组</param>
        /// <param name="plane1">选取平面</param>
        public static void Trimbody(Tag[] BodyTags, Plane plane1)
        {
            // A null body array or plane returns without doing anything and shows no message. An
            // empty array still goes on to the builder.
            if (BodyTags == null || plane1 == null)
                return;
            TrimBody2Builder trimbody2Builder1 = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // Passing a null TrimBody2 asks for a new trim feature instead of editing an
                // existing one.
                trimbody2Builder1 = workPart.Features.CreateTrimBody2Builder((TrimBody2)null);
                trimbody2Builder1.BooleanTool.FacePlaneTool.ToolPlane = plane1;
                // The distance tolerance is 0.001, and the chaining tolerance is 0.95 of it
                // (0.00095), the same ratio the extrude section uses further down.
                trimbody2Builder1.Tolerance = 0.001;
                // The tool type is set to FacePlane so that the ToolPlane assigned above is the
                // cutting tool, not the extrude/revolve tool. That tool's tolerances are still set
                // on the next lines.
                trimbody2Builder1.BooleanTool.ToolOption = BooleanToolBuilder.BooleanToolType.FacePlane;
                trimbody2Builder1.BooleanTool.ExtrudeRevolveTool.ToolSection.DistanceTolerance = 0.001;
                trimbody2Builder1.BooleanTool.ExtrudeRevolveTool.ToolSection.ChainingTolerance = 0.95 * 0.001;
                ScCollector scCollector1 = workPart.ScCollectors.CreateCollector();
                List<Body> bodyies = new List<Body>();
                foreach (Tag nxTag in BodyTags)
                {
                    // A tag that is not a Body becomes a null entry in the list, and it is passed
                    // on to the dumb rule unchanged.
                    Body body1 = NXObjectManager.Get(nxTag) as Body;
                    bodyies.Add(body1);
                }
                BodyDumbRule bodyDumbRule1 = workPart.ScRuleFactory.CreateRuleBodyDumb(bodyies.ToArray());
                SelectionIntentRule[] rules1 = new SelectionIntentRule[1]
                {
                    bodyDumbRule1
                };
                // ReplaceRules swaps the collector's rules for this single rule. The false
                // argument does not create new collector parameters.
                scCollector1.ReplaceRules(rules1, false);
                trimbody2Builder1.TargetBodyCollector = scCollector1;
                trimbody2Builder1.BooleanTool.ReverseDirection = false;
                NXObject nxObject1 = trimbody2Builder1.Commit();
                // After the trim feature is committed, the parameters of the input bodies are
                // removed, so they are left as unparameterized solids in their trimmed shape.
                ufs.Modl.DeleteObjectParms(BodyTags);
            }
            catch (Exception ex)
            {
                // Any NX failure during build or commit is shown to the user in an error dialog,
                // not thrown. Callers cannot tell from the void return whether the trim happened.
                NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                // The builder is destroyed whether or not the commit succeeded, which frees the NX
                // builder object.
                if (trimbody2Builder1 != null)
                    trimbody2Builder1.Destroy();
            }
        }
        /// <summary>
        /// 获取实体所有基准Z轴面的贯穿边
        /// </summary>
        /// <param name="bodytag"></param>
        /// <returns></returns>
        public static bool GetBodyByDatumEdges(Tag bodytag,out List<Tag> EdgeDatums)
        {
            // The out list is created up front, so it is empty, not null, when the method returns
            // false.
            EdgeDatums = new List<Tag>();
            ufs.Modl.AskBodyFaces(bodytag, out Tag[] faces);
            List<FaceData> facedatas = new List<FaceData>();
            foreach (var face in faces)
            {
                FaceData faceData = new FaceData(face);
                // A face is kept only if it is a bounded plane whose WcsDirection third component
                // rounds to -1 at 7 decimals. Example: -0.99999996 rounds to -1 and is kept;
                // -0.9999 is dropped.
                if (faceData.FaceType == FaceTypeEnum.BoundedPlane && Math.Round(faceData.WcsDirection[2], 7) == -1)
                {
                    facedatas.Add(faceData);
                }
            }
            // A body with no such face returns false with an empty edge list.
            if (facedatas.Count == 0)
                return false;
            if (facedatas.Count > 0)
                facedatas.Sort(new FaceDataComparer(MtEntity.SortTypeEnum.差序));
            // Every edge of that one face is returned, in the order UF reports them.
            ufs.Modl.AskFaceEdges(facedatas[0].NxTag, out Tag[] tags);
            EdgeDatums.AddRange(tags);
            return true;
        }
        /// <summary>
        /// 获取实体顶点边
        /// </summary>
        /// <param name="bodytag"></param>
        /// <returns></returns>
        public static bool GetBodyBySideEdges(ChamferDirectionType ChamferDirection, Tag bodytag,out List<Tag> EdgeChamfers, out List<Tag> EdgeRounds)
        {
            // The array holds edges, not faces. Each edge is wrapped in a DetailedBox so its WCS
            // extent can be compared.
            ufs.Modl.AskBodyEdges(bodytag, out Tag[] faces);
            List<DetailedBox> facedatas = new List<DetailedBox>();
            foreach (var face in faces)
            {
                DetailedBox faceData = new DetailedBox(face, Tag.Null);
                // An edge is kept only if its WCS minimum Z and maximum Z differ when rounded to 3
                // decimals. Edges lying flat in a WCS XY plane are therefore skipped. Example:
                // MinZ 0.0004 and MaxZ 0.0001 both round to 0.000 and are dropped.
                if (!(Math.Round(faceData.WcsMinZ, 3) == Math.Round(faceData.WcsMaxZ, 3)))
                {
                    facedatas.Add(faceData);
                }
            }
            // Each sort by a different LocationTypeEnum comparer reorders the whole list, and its
            // first element is taken as that corner's edge. If no edge survived the filter, the
            // first index access throws ArgumentOutOfRangeException. If one edge ranks first for
            // more than one corner, it appears more than once in the outputs.
            facedatas.Sort(new BoxDataLocationComparer(LocationTypeEnum.LeftTop));
            DetailedBox LT = facedatas[0];
            facedatas.Sort(new BoxDataLocationComparer(LocationTypeEnum.RightTop));
            DetailedBox RT = facedatas[0];
            facedatas.Sort(new BoxDataLocationComparer(LocationTypeEnum.LeftBottom));
            DetailedBox LB = facedatas[0];
            facedatas.Sort(new BoxDataLocationComparer(LocationTypeEnum.RightBottom));
            DetailedBox RB = facedatas[0];
            EdgeChamfers = new List<Tag>();
            EdgeChamfers = new List<Tag>();
            EdgeRounds = new List<Tag>();
            // Each corner bit in ChamferDirection sends that corner's edge to the chamfer list,
            // and a clear bit sends it to the round list. Example: LeftTop | RightBottom puts LT
            // and RB in EdgeChamfers and RT and LB in EdgeRounds. Either way each output holds
            // four tags in total.
            if((ChamferDirection & ChamferDirectionType.LeftTop) != 0)
            {
                EdgeChamfers.Add(LT.Tag);
            }
            else
            {
                EdgeRounds.Add(LT.Tag);
            }
            if ((ChamferDirection & ChamferDirectionType.RightTop) != 0)
            {
                EdgeChamfers.Add(RT.Tag);
            }
            else
            {
                EdgeRounds.Add(RT.Tag);
            }
            if ((ChamferDirection & ChamferDirectionType.LeftBottom) != 0)
            {
                EdgeChamfers.Add(LB.Tag);
            }
            else
            {
                EdgeRounds.Add(LB.Tag);
            }
            if ((ChamferDirection & ChamferDirectionType.RightBottom) != 0)
            {
                EdgeChamfers.Add(RB.Tag);
            }
            else
            {
                EdgeRounds.Add(RB.Tag);
            }
            // The method returns true on every path that reaches this line; failure shows up only
            // as an exception from the corner selection.
            return true;
        }
        /// <summary>
        /// 获取实体所有的垂直边
        /// </summary>
        /// <param name="bodytag"></param>
        /// <returns></returns>
        public static bool GetBodyByVerticalEdges(Tag bodytag, out List<Tag> VerticalEdges)
        {
            VerticalEdges = new List<Tag>();

            // The array holds edges. Every edge whose WCS Z range is not zero at 3 decimals is
            // returned, so slanted edges are included along with strictly vertical ones.
            ufs.Modl.AskBodyEdges(bodytag, out Tag[] faces);
            foreach (var face in faces)
            {
                DetailedBox faceData = new DetailedBox(face, Tag.Null);
                if (!(Math.Round(faceData.WcsMinZ,3) == Math.Round(faceData.WcsMaxZ, 3)))
                {
                    VerticalEdges.Add(face);
                }
            }
            // The method always returns true; an edge-less body simply yields an empty list.
            return true;
        }
        /// <summary>
        /// 创建实体面等距偏置
        /// </summary>
        /// <param name="ftag">平面tag</param>
        /// <param name="OffsetName">追加的OFFSET_D为名称</param>
        /// <param name="Offset">偏置偏移量</param>
        /// <returns></returns>
        public static Tag CreateFaceOffset(Tag ftag, string OffsetName, double Offset)
        {
            Part workPart = Session.GetSession().Parts.Work;
            Unit unit = null;
            // The offset distance lives in a part expression named OffsetName. An existing one is
            // edited in place (a null unit keeps its unit); otherwise a new Number expression
            // "name=value" is created, e.g. OffsetName "D1" and Offset 2.5 give "D1=2.5".
            Expression exp = workPart.Expressions.FindObject(OffsetName);
            if (exp != null)
            {
                workPart.Expressions.EditWithUnits(exp, unit, Offset.ToString());
            }
            else
            {
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", OffsetName, Offset.ToString()));
            }
            // The UF offset receives the expression name, not the number, so the offset face stays
            // driven by that expression and later edits through UpdateExpression move it. The
            // returned tag is the offset feature.
            ufs.Modl.CreateFaceOffset(OffsetName, new Tag[1] { ftag }, out Tag ftag1);
            return ftag1;
        }
        /// <summary>
        /// 根据特征面生成实体
        /// </summary>
        /// <param name="facesOfFeatures">列表选中的特征面集合</param>
        /// <param name="selectTag1">要挤出的面须（Nx Face标签）</param>
        /// <param name="vector1">方向向量</param>
        /// <param name="Extend">开始偏移和结束偏移(-10:10，开始和结束偏移10mm)</param>
        public static NXOpen.Body[] GetExtrudBodyTag(Face[] facesOfFeatures, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                List<SelectionIntentRule> rules = new List<SelectionIntentRule>();
                // One EdgeBoundaryRule per face lets each face's outer edges form its own section
                // loop. The face array is passed along so that rule i can use face i as its start
                // face.
                foreach (Face item in facesOfFeatures)
                {
                    EdgeBoundaryRule rule1 = workPart.ScRuleFactory.CreateRuleEdgeBoundary(new Face[] { item });
                    SelectionIntentRule rule2 = rule1;
                    rules.Add(rule2);
                }
                // The named expressions decide the start and end distances. An empty face array
                // produces no rules and reaches the extrude with an empty section.
                return GetExtrudBodyTag(rules.ToArray(), facesOfFeatures, vector1, StartExtendName,StartExtend, EndExtendName,EndExtend);
            }
            catch (Exception)
            {
                // Only exceptions raised while building rules land here. Failures inside the
                // shared extrude helper are already reported there and come back as null.
                NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// Does the same as the face-array GetExtrudBodyTag, but returns the extrude feature itself
        /// instead of its bodies, so callers can keep working with the feature.
        /// </summary>
        public static BodyFeature GetExtrudBodyFeature(Face[] facesOfFeatures, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                List<SelectionIntentRule> rules1 = new List<SelectionIntentRule>();
                foreach (Face item in facesOfFeatures)
                {
                    EdgeBoundaryRule rule1 = workPart.ScRuleFactory.CreateRuleEdgeBoundary(new Face[] { item });
                    SelectionIntentRule rule2 = rule1;
                    rules1.Add(rule2);
                }
                return GetExtrudBodyFeature(rules1.ToArray(), facesOfFeatures, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }


        /// <summary>
        /// 通过文字特征生成体
        /// </summary>
        /// <param name="FeaturesText">文字特征</param>
        /// <param name="vector1">衣服方向向量</param>
        /// <param name="Extend">开始偏移和结束偏移(-10:10，开始和结束偏移10mm)</param>
        public static NXOpen.Body[] GetExtrudBodyTag(Text FeaturesText, Vector3d vector1, double StartExtend, double EndExtend)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // The text feature is wrapped in a CurveFeatureRule so every curve it produced is
                // collected into the section.
                Feature[] feature1 = new Feature[1]
                {
                    FeaturesText
                };
                CurveFeatureRule rule1 = workPart.ScRuleFactory.CreateRuleCurveFeature(feature1);
                SelectionIntentRule rule2 = rule1;
                // With no named expressions, the numeric limits are turned into strings and
                // written straight into the extrude limits. No start face is supplied because the
                // section is made of curves.
                return GetExtrudBodyTag(new SelectionIntentRule[] { rule2 }, null, vector1, StartExtend, EndExtend);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }
        /// <summary>
        /// 通过样条曲枪生成体
        /// </summary>
        /// <param name="SplineTags">样条曲线</param>
        /// <param name="vector1">衣服方向向量</param>
        /// <param name="Extend">开始偏移和结束偏移(-10:10，开始和结束偏移10mm)</param>
        public static NXOpen.Body[] GetExtrudBodyTag(NXOpen.Tag[] SplineTags, Vector3d vector1, double StartExtend, double EndExtend)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                List<SelectionIntentRule> rules1 = new List<SelectionIntentRule>();
                foreach (var item in SplineTags)
                {
                    // Each spline becomes its own CurveDumbRule and therefore its own section
                    // entry. A tag that is not a Spline gives a null curve in the rule.
                    Spline spline = NXObjectManager.Get(item) as Spline;
                    IBaseCurve[] baseCurves = new IBaseCurve[1] { spline };
                    CurveDumbRule rule1 = workPart.ScRuleFactory.CreateRuleBaseCurveDumb(baseCurves);
                    rules1.Add(rule1);
                }
                return GetExtrudBodyTag(rules1.ToArray(), null, vector1, StartExtend, EndExtend);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }
        /// <summary>
        /// 获取Extrud工具的共用体标签
        /// </summary>
        /// <param name="rules"></param>
        /// <param name="vector1"></param>
        /// <param name="Extend"></param>
        /// <returns></returns>
        private static Body[] GetExtrudBodyTag(SelectionIntentRule[] rules, Face[] faces, Vector3d vector1, double StartExtend, double EndExtend)
        {
            // Uses each limit's own string form as its "name", e.g. StartExtend -10 becomes "-10".
            // The feature helper then sees the name equal to the value's string and creates no
            // expression, so the limit is a plain constant.
            return GetExtrudBodyTag(rules, faces, vector1, StartExtend.ToString(), StartExtend, EndExtend.ToString(), EndExtend);
        }
        /// <summary>
        /// 获取Extrud工具的共用体标签
        /// </summary>
        /// <param name="rules"></param>
        /// <param name="vector1"></param>
        /// <param name="Extend"></param>
        /// <returns></returns>
        private static Body[] GetExtrudBodyTag(SelectionIntentRule[] rules, Face[] faces, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            // Returns null when the feature helper failed or the committed feature was not a
            // BodyFeature. Otherwise it returns every body the extrude produced.
            BodyFeature bodyFeature= GetExtrudBodyFeature(rules, faces, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
            if (bodyFeature == null)
                return null;
            Body[] bodyTags = bodyFeature.GetBodies();
            return bodyTags;
        }

        /// <summary>
        /// 获取Extrud工具的共用体标签
        /// </summary>
        /// <param name="rules"></param>
        /// <param name="vector1"></param>
        /// <param name="Extend"></param>
        /// <returns></returns>
        private static BodyFeature GetExtrudBodyFeature(SelectionIntentRule[] rules, Face[] faces, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            ExtrudeBuilder extrudebuilder1 = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // Any expression already named like a limit is deleted first, so the
                // CreateExpression calls below do not collide with an existing name. A constant
                // "name" such as "10" only matches an expression with that exact name.
                List<string> Expressions = new List<string>() { StartExtendName, EndExtendName };
                //删除已经存在的Nx表达式
                foreach (Expression exp in workPart.Expressions.ToArray())
                {
                    // The expression collection is copied with ToArray before the loop, so
                    // deleting during the loop does not change the sequence being enumerated.
                    if (Expressions.Contains(exp.Name))
                    {
                        workPart.Expressions.Delete(exp);
                    }
                }
                //逐一创建每个表达式。
                if (StartExtendName != StartExtend.ToString())
                    workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", StartExtendName, StartExtend.ToString()));
                if (EndExtendName != EndExtend.ToString())
                    workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", EndExtendName, EndExtend.ToString()));
                //创建Extrudebuilder
                Feature nullFeature = null;
                extrudebuilder1 = workPart.Features.CreateExtrudeBuilder(nullFeature);
                // Section tolerances are chaining 0.00095, distance 0.001 and angle 0.05, matching
                // the ratio the trim builder uses.
                Section section1 = workPart.Sections.CreateSection(0.95 * 0.001, 0.001, 0.05);
                extrudebuilder1.Section = section1;
                extrudebuilder1.DistanceTolerance = 0.01;
                // The limits get the expression name or the literal number as their right-hand
                // side, so a named limit stays linked to its expression.
                extrudebuilder1.Limits.StartExtend.Value.RightHandSide = StartExtendName;
                extrudebuilder1.Limits.EndExtend.Value.RightHandSide = EndExtendName;
                DisplayableObject nullDisplayableObject = null;
                Point3d pointAnyLocation = new Point3d(0, 0, 0);
                int interationIndex = 0;
                // When faces are supplied, the face at the same index is the start object of each
                // rule's section entry. The faces array must then be at least as long as rules, or
                // the index access throws and the user sees the generic error.
                foreach (var rule in rules)
                {
                    Face selstartface = null;
                    if (faces != null)
                        selstartface = faces[interationIndex];
                    section1.AddToSection(new SelectionIntentRule[] { rule },
                           selstartface,
                           nullDisplayableObject,
                           nullDisplayableObject,
                           pointAnyLocation,
                           Section.Mode.Create,
                           false);
                    interationIndex++;
                }
                // The extrude direction is an absolute vector1 placed at the origin. The Create
                // boolean type makes new bodies instead of uniting with or subtracting from
                // existing ones.
                Point3d origin1 = new Point3d(0, 0, 0);
                Direction dirDirection1 = workPart.Directions.CreateDirection(origin1, vector1, SmartObject.UpdateOption.WithinModeling);
                extrudebuilder1.Direction = dirDirection1;
                extrudebuilder1.BooleanOperation.Type = BooleanOperation.BooleanType.Create;
                extrudebuilder1.ParentFeatureInternal = false;
                BodyFeature bodyFeature = extrudebuilder1.CommitFeature() as BodyFeature;
                return bodyFeature;
            }
            catch (Exception)
            {
                // Every failure during setup or commit is shown with the same generic message and
                // gives null. The builder is still destroyed in finally.
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
            finally
            {
                if (extrudebuilder1 != null)
                {
                    extrudebuilder1.Destroy();
                }
            }
        }
        /// <summary>
        /// 替换面
        /// </summary>
        /// <param name="GoalFaces">被替换的面数组</param>
        /// <param name="objFace">替换后的面</param>
        public static bool ReplaceFace(Face[] GoalFaces, Face objFace)
        {
            Part workPart = Session.GetSession().Parts.Work;
            Feature replaceFeature = null;
            ReplaceFaceBuilder replaceFaceBuilder = null;
            try
            {
                // Passing a null feature creates a new replace-face feature.
                replaceFaceBuilder = workPart.Features.CreateReplaceFaceBuilder(replaceFeature);

                //创建要替换的面的选择意图规则
                FaceDumbRule goalFaceRule = workPart.ScRuleFactory.CreateRuleFaceDumb(GoalFaces);
                SelectionIntentRule[] goalFaceRules = new SelectionIntentRule[1];
                goalFaceRules[0] = goalFaceRule;
                // All goal faces go into one dumb rule, so they are replaced together in a single
                // feature.
                replaceFaceBuilder.FaceToReplace.ReplaceRules(goalFaceRules, false);

                //替换面的选择意图规则
                Face[] refFaces = new Face[1] { objFace };
                FaceDumbRule replacementFaceRule = workPart.ScRuleFactory.CreateRuleFaceDumb(refFaces);
                SelectionIntentRule[] replacementFaceRules = new SelectionIntentRule[1];
                replacementFaceRules[0] = replacementFaceRule;
                replaceFaceBuilder.ReplacementFaces.ReplaceRules(replacementFaceRules, false);
                replaceFaceBuilder.ReverseDirection = false;
                // Success is reported only by the true return after the finally block. Exceptions
                // are written to the listing window and give false.
                replaceFaceBuilder.Commit();
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("ReplaceFace " + ex.Message);
                return false;
            }
            finally
            {
                if (replaceFaceBuilder != null) replaceFaceBuilder.Destroy();
            }
            return true;
        }
        /// <summary>
        /// 删除面
        /// </summary>
        /// <param name="faces">面数组</param>
        public static NXObject DeleteFace(Face[] faces)
        {
            Part workPart = Session.GetSession().Parts.Work;
            NXObject resultNXObject = null;
            Feature nullFeature = null;
            DeleteFaceBuilder deleteFaceBuilder1 = null;
            try
            {
                deleteFaceBuilder1 = workPart.Features.CreateDeleteFaceBuilder(nullFeature);
                // Heal is on and no cap plane is set, so NX closes the gap left by the removed
                // faces by extending the adjacent faces.
                deleteFaceBuilder1.Type = DeleteFaceBuilder.SelectTypes.Face;
                deleteFaceBuilder1.UseHoleDiameter = false;
                deleteFaceBuilder1.Heal = true;
                Plane nullPlane = null;
                deleteFaceBuilder1.CapPlane = nullPlane;
                FaceDumbRule faceDumbRule = workPart.ScRuleFactory.CreateRuleFaceDumb(faces);
                SelectionIntentRule[] goalFaceRules = new SelectionIntentRule[1];
                goalFaceRules[0] = faceDumbRule;
                deleteFaceBuilder1.FaceCollector.ReplaceRules(goalFaceRules, false);
                // The committed feature object is returned. On failure the error goes to the
                // listing window and null is returned.
                resultNXObject = deleteFaceBuilder1.Commit();
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("DeleteFace " + ex.Message);
            }
            finally
            {
                if (deleteFaceBuilder1 != null) deleteFaceBuilder1.Destroy();
            }
            return resultNXObject;
        }
        /// <summary>
        /// 创建实体材料密度
        /// </summary>
        public static void SolidDensity(Body body1,double Density)
        {
            // Wraps the single body in a list so the batch overload applies the same density to
            // it.
            SolidDensity(new List<Body>() { body1},Density);
        }
        /// <summary>
        /// 创建实体材料密度
        /// </summary>
        public static void SolidDensity(List<Body> bodys, double Density)
        {
            Part workPart = Session.GetSession().Parts.Work;
           
            NXOpen.GeometricAnalysis.SolidDensity solidDensity1 = null;
            try
            {
                solidDensity1 = workPart.AnalysisManager.CreateSolidDensityObject();
                // Density is read in grams per cubic centimetre, so a Density of 7.85 means 7.85
                // g/cm³, and one value is applied to every listed body.
                solidDensity1.Units = NXOpen.GeometricAnalysis.SolidDensity.UnitsType.GramsPerCubicCentimeter;
                foreach (Body body in bodys)
                {
                    bool added1 = solidDensity1.Solids.Add(body);
                }
                solidDensity1.Density = Density;
                NXObject nXObject = solidDensity1.Commit();
            }
            catch(Exception)
            {

            }
            finally
            {
                if (solidDensity1 != null)
                {
                    solidDensity1.Destroy();
                }
            }
        }
        /// <summary>
        /// 获取实体质量
        /// </summary>
        /// <param name="body1"></param>
        /// <returns></returns>
        public static double GetMeasureBodyMass(Body body1)
        {
            // Measures a one-element array with the batch overload, so the result is that body's
            // mass alone.
            return GetMeasureBodyMass(new Body[] { body1 });
        }
        /// <summary>
        /// 获取实体质量
        /// </summary>
        /// <param name="bodies"></param>
        /// <returns></returns>
        public static double GetMeasureBodyMass(Body[] bodies)
        {
            Part workPart = Session.GetSession().Parts.Work;
            NXObject assumedOwner1 = null;
            double ms = 0;
            MeasureBodyBuilder measureBodyBuilder1 = null;
            try
            {
                measureBodyBuilder1 = workPart.MeasureManager.CreateMeasureBodyBuilder(assumedOwner1);
                BodyDumbRule bodyDumbRule1 = workPart.ScRuleFactory.CreateRuleBodyDumb(bodies);
                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = bodyDumbRule1;
                measureBodyBuilder1.BodyCollector.ReplaceRules(rules1, false);
                //测量使用的单位：平方毫米、立方毫米、千克、毫米、牛顿
                Unit[] unitsToUse1 = new Unit[5];
                unitsToUse1[0] = workPart.UnitCollection.FindObject("SquareMilliMeter");
                unitsToUse1[1] = workPart.UnitCollection.FindObject("CubicMilliMeter");
                unitsToUse1[2] = workPart.UnitCollection.FindObject("Kilogram");
                unitsToUse1[3] = workPart.UnitCollection.FindObject("MilliMeter");
                unitsToUse1[4] = workPart.UnitCollection.FindObject("Newton");
                MeasureBodies measureBodies1 = workPart.MeasureManager.NewMassProperties(unitsToUse1, 0.99, measureBodyBuilder1.BodyCollector);
                measureBodies1.InformationUnit = MeasureBodies.AnalysisUnit.Metric;
                // The mass value is read before the measure object is disposed. On any failure the
                // dialog is shown and 0 is returned, the same as for a massless result.
                ms = measureBodies1.Mass;
                measureBodies1.Dispose();
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateBlock:" + ex.Message);
            }
            finally
            {
                if (measureBodyBuilder1 != null)
                {
                    measureBodyBuilder1.Destroy();
                }
            }
            return ms;
        }

        /// <summary>
        /// 去除实体边缘
        /// </summary>
        /// <param name="edge_blks"></param>
        /// <returns></returns>
        public static Tag CreateChamfer(Tag[] edge_blks, string ChamferName, double Chamfer)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // Like the extrude limits, the chamfer size lives in a named expression. Any
                // existing expression with that name is deleted and recreated with the new value.
                List<string> Expressions = new List<string>() { ChamferName};
                //删除已经存在的Nx表达式
                foreach (Expression exp in workPart.Expressions.ToArray())
                {
                    if (Expressions.Contains(exp.Name))
                    {
                        workPart.Expressions.Delete(exp);
                    }
                }
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", ChamferName, Chamfer.ToString()));
                int NumEdges = edge_blks.Length; //混合数量
                // Both chamfer offsets refer to the same expression and the angle is the string
                // "45", e.g. name "C1" with Chamfer 1.5 creates "C1=1.5" and a symmetric 1.5
                // chamfer on all given edges. The feature tag is returned, and 0 (Tag.Null) on any
                // failure.
                ufs.Modl.CreateChamfer(NumEdges, ChamferName, ChamferName, "45", edge_blks, out Tag blendTag);
                return blendTag;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// 去除实体边缘 倒圆角
        /// </summary>
        /// <param name="edgeTag"></param>
        /// <param name="r"></param>
        public static void CreateBlends(Tag[] edgeTag,string RoundName, double r)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                List<string> Expressions = new List<string>() { RoundName };
                //删除已经存在的Nx表达式
                foreach (Expression exp in workPart.Expressions.ToArray())
                {
                    if (Expressions.Contains(exp.Name))
                    {
                        workPart.Expressions.Delete(exp);
                    }
                }
                
                // The radius expression is created with the caller's value before the blend refers
                // to it by name, so the blend radius follows that expression.
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", RoundName, r.ToString()));
                if (r < 0.1)
                    r = 0.1;
                // The blend feature tag is not returned, and any failure is dropped without a
                // message.
                ufs.Modl.CreateBlend(RoundName, edgeTag, 0, 0, 0, 0.01, out Tag blendTag);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 创建基本体（长方体）
        /// </summary>
        /// <param name="p3d">长方体原点坐标</param>
        /// <returns></returns>
        public static Tag CreateBlockFeature(string CenterName, Point3d p3d, string LengthName,string WidthName,string HeightName, BlockSize bsize, Matrix3x3 dirm3)
        {
            BlockFeatureBuilder bfbuilder1 = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // The four names are deleted first so the point and number expressions below can
                // be recreated with fresh values.
                List<string> Expressions = new List<string>() { CenterName, LengthName, WidthName, HeightName };
                //删除已经存在的Nx表达式
                DeleteExpressions(Expressions);
                Feature nullFeature = null;
                // The origin is a Point expression, e.g. "P1=point(1,2,3)". The point built from
                // it on the next lines keeps the block origin tied to the expression, so
                // UpdateExpression with a Point3d under that name moves the block.
                Expression expPointxxx1 = workPart.Expressions.CreateExpression("Point", string.Format("{0}=point({1},{2},{3})", CenterName, p3d.X, p3d.Y, p3d.Z));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", LengthName, bsize.Length.ToString()));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", WidthName, bsize.Width.ToString()));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", HeightName, bsize.Height.ToString()));
                bfbuilder1 = workPart.Features.CreateBlockFeatureBuilder(nullFeature);
                Point point1 = workPart.Points.CreatePoint(expPointxxx1, SmartObject.UpdateOption.AfterModeling);
                bfbuilder1.OriginPoint = point1;
                bfbuilder1.SetLength(LengthName);
                bfbuilder1.SetWidth(WidthName);
                bfbuilder1.SetHeight(HeightName);
                // The block's X and Y directions are the first two rows of dirm3; the block's
                // third direction is derived from them.
                bfbuilder1.SetOrientation(new Vector3d(dirm3.Xx, dirm3.Xy, dirm3.Xz), new Vector3d(dirm3.Yx, dirm3.Yy, dirm3.Yz));
                Feature feature1 = null;
                feature1 = bfbuilder1.CommitFeature();
                // The return value is the feature tag, not the body tag. On failure a dialog is
                // shown and 0 is returned after the builder is destroyed.
                return feature1.Tag;
            }
            catch(Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateBlockFeature:" + ex.Message);
            }
            finally
            {
                if (bfbuilder1 != null)
                {
                    bfbuilder1.Destroy();
                }
            }
            return 0;
        }
        /// <summary>
        /// 批量删除表达式
        /// </summary>
        /// <param name="expressions"></param>
        public static void DeleteExpressions(List<string> expressions)
        {
            Part workPart = Session.GetSession().Parts.Work;
            // The expression list is copied before deleting, so removal does not disturb the loop.
            // Names not present in the part are ignored.
            foreach (Expression exp in workPart.Expressions.ToArray())
            {
                if (expressions.Contains(exp.Name))
                {
                    //删除已经存在的Nx表达式
                    if (expressions.Contains(exp.Name))
                    {
                        workPart.Expressions.Delete(exp);
                    }
                }
            }
        }
        /// <summary>
        /// 批量更新表达式
        /// </summary>
        /// <param name="keyValues"></param>
        public static void UpdateExpression(Dictionary<string, object> keyValues)
        {
            // Keys with no matching expression are skipped silently. A null value would throw at
            // GetType, since the value's type decides the formatting.
            foreach (var keyvalue in keyValues)
            {
                Unit unit = null;
                Part workPart = Session.GetSession().Parts.Work;
                Expression exp = workPart.Expressions.FindObject(keyvalue.Key);
                if (exp != null)
                {
                    // Point3d values are written as "point(x,y,z)" to match Point expressions such
                    // as the block origin. Every other value uses its ToString text.
                    if (keyvalue.Value.GetType() == typeof(Point3d))
                    {
                        var p3d = (Point3d)keyvalue.Value;
                        workPart.Expressions.EditWithUnits(exp, unit, string.Format("point({0},{1},{2})", p3d.X, p3d.Y, p3d.Z));
                    }
                    else
                    {
                        workPart.Expressions.EditWithUnits(exp, unit, keyvalue.Value.ToString());
                    }
                }
            }
            // A single model update after all edits rebuilds every feature that depends on the
            // changed expressions at once.
            ufs.Modl.Update();
        }
        /// <summary>
        /// 创建基本体（长方体）
        /// </summary>
        /// <param name="WcsCenterPoint">长方体最底面中心点坐标（WCS坐标系下）</param>
        /// <param name="Length"></param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <returns></returns>
        public static Tag CreateBlock(double[] WcsCenterPoint, double Length, double Width, double Height)
        {
            Tag blockTag;
            Tag blockbodytag;
            try
            {
                // Dimensions go to UF as strings in the order length, width, height. The Nullsign
                // feature sign creates a separate body instead of combining it with another.
                string[] dimensions = new string[] { Length.ToString(), Width.ToString(), Height.ToString() };
                FeatureSigns featureSigns = FeatureSigns.Nullsign;
                // The centre of the bottom face is shifted to a corner by half the length in X and
                // half the width in Y, keeping Z. Example: centre (10,20,0), Length 40, Width 30
                // gives corner (-10,5,0). CalcTools.GetAbsPoint then converts that point before
                // the block is made.
                double[] blockPoint = new double[] { WcsCenterPoint[0] - (Length / 2.0), WcsCenterPoint[1] - (Width / 2.0), WcsCenterPoint[2] };
                double[] absPoint = CalcTools.GetAbsPoint(blockPoint);
                ufs.Modl.CreateBlock1(featureSigns, absPoint, dimensions, out blockTag);
                // The block feature tag is turned into its body tag, so callers get the body. On
                // failure they get 0 after a dialog.
                ufs.Modl.AskFeatBody(blockTag, out blockbodytag);
                return blockbodytag;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateBlock:" + ex.Message);
                return 0;
            }
        }
        /// <summary>
        /// 创建基本体（圆柱）
        /// </summary>
        /// <param name="WcsCenterPoint">圆柱底面中心点（WCS坐标系）</param>
        /// <param name="Diameter">圆柱直径</param>
        /// <param name="Height">高度</param>
        /// <returns></returns>
        public static Tag CreateCylinder(double[] WcsCenterPoint, double Diameter, double Height)
        {
            // The cylinder axis defaults to the third row of the WCS orientation matrix, the WCS Z
            // axis expressed in absolute coordinates.
            Matrix3x3 Zm = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            return CreateCylinder(WcsCenterPoint, Diameter, Height, new double[] { Zm.Zx, Zm.Zy, Zm.Zz });
        }
        /// <summary>
        /// 创建基本体（圆柱）
        /// </summary>
        /// <param name="WcsCenterPoint">圆柱底面中心点部标（WCS坐标系）</param>
        /// <param name="diameter">圆柱直径</param>
        /// <param name="Height">圆柱高度</param>
        /// <param name="direction">圆柱方向</param>
        /// <returns></returns>
        public static Tag CreateCylinder(double[] WcsCenterPoint, double diameter, double Height, double[] direction)
        {
            FeatureSigns featureSigns = FeatureSigns.Nullsign;
            Tag cylinderbodytag = 0;
            try
            {
                var newpoint = CalcTools.GetAbsPoint(WcsCenterPoint);
                // The base centre is converted with GetAbsPoint, and height and diameter go to UF
                // as strings. The returned cylinder feature is mapped to its body tag, which stays
                // 0 if anything fails.
                ufs.Modl.CreateCylinder(featureSigns, 0, newpoint, Height.ToString(), diameter.ToString(), direction, out Tag cylinder);
                ufs.Modl.AskFeatBody(cylinder, out cylinderbodytag);
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateCylinder:" + ex.Message);
            }
            return cylinderbodytag;
        }
        /// <summary>
        /// 创建基本体（圆球）
        /// </summary>
        /// <param name="wcsCenterPoint">球体中心点（WCS坐标系）</param>
        /// <param name="diameter">球体直径</param>
        /// <returns></returns>
        public static Tag CreateSphere(double[] wcsCenterPoint, double diameter)
        {
            FeatureSigns featureSigns = FeatureSigns.Nullsign;
            Tag cylinderbodytag = 0;
            try
            {
                var newpoint = CalcTools.GetAbsPoint(wcsCenterPoint);
                // The centre is converted with GetAbsPoint and the diameter is passed as a string.
                // The feature is mapped to its body, with 0 returned and a dialog shown on
                // failure.
                ufs.Modl.CreateSphere1(featureSigns, newpoint, diameter.ToString(), out Tag cylinder);
                ufs.Modl.AskFeatBody(cylinder, out cylinderbodytag);
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateSphere:" + ex.Message);
            }
            return cylinderbodytag;
        }
        public static Tag GetWaveLinkBody(Tag bodyTag)
        {
            WaveLinkBuilder builder1 = null;

            try
            {
                UFSession theUFSession = UFSession.GetUFSession();

                Session theSession = Session.GetSession();

                Part workPart = theSession.Parts.Work;

                Feature nullFeature = null;

                // A null feature makes a new WAVE link. It is a body link that is not associative
                // and is fixed at the current timestamp, so later changes to the source body do
                // not carry over.
                builder1 = workPart.BaseFeatures.CreateWaveLinkBuilder(nullFeature);

                builder1.Associative = false;

                builder1.FixAtCurrentTimestamp = true;

                builder1.CopyThreads = false;

                builder1.Type = WaveLinkBuilder.Types.BodyLink;

                ExtractFaceBuilder extractFaceBuilder1;
                extractFaceBuilder1 = builder1.ExtractFaceBuilder;

                extractFaceBuilder1.FaceOption = ExtractFaceBuilder.FaceOptionType.FaceChain;

                // The extract builder is set for a body owned by another part, without hiding the
                // original or inheriting its display properties.
                extractFaceBuilder1.ParentPart = ExtractFaceBuilder.ParentPartType.OtherPart;

                extractFaceBuilder1.Associative = false;

                extractFaceBuilder1.MakePositionIndependent = false;

                extractFaceBuilder1.FixAtCurrentTimestamp = true;

                extractFaceBuilder1.HideOriginal = false;

                extractFaceBuilder1.InheritDisplayProperties = false;

                SelectObjectList bodyToExtract1;
                bodyToExtract1 = extractFaceBuilder1.BodyToExtract;

                extractFaceBuilder1.CopyThreads = false;

                Body body1 = NXObjectManager.Get(bodyTag) as Body;

                bool added1;
                // Only the single body resolved from bodyTag is linked. A tag that is not a Body
                // adds null and the commit fails into the catch.
                added1 = bodyToExtract1.Add(body1);
                NXObject nXObject1;
                nXObject1 = builder1.Commit();
                Tag tag;
                // The committed link feature is mapped to its body, and that body tag is returned.
                // Failures show the full exception text and return 0.
                theUFSession.Modl.AskFeatBody(nXObject1.Tag, out tag);
                NXObject nXObject = NXObjectManager.Get(tag) as NXObject;
                return tag;
            }
            catch (Exception e)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("GetWaveLinkBody", NXMessageBox.DialogType.Error, e.ToString());
                return 0;
            }
            finally
            {
                if (builder1 != null)
                { builder1.Destroy(); }
            }


        }
        public static Tag GetWaveLinkBodyTag(Tag bodyTag,Tag workPart)
        {
            Tag tag = 0;
            try
            {
                Tag source_feature = 0;
                bool associative = true;
                Tag wave_linked_body = 0;
                // Unlike GetWaveLinkBody, this link is associative, with no source feature, and is
                // created in the part given by the workPart tag. The new link feature is then
                // mapped to its body tag.
                ufs.Wave.CreateLinkedBody(bodyTag, source_feature, workPart, associative, out wave_linked_body);
                ufs.Modl.AskFeatBody(wave_linked_body, out tag);
            }
            catch (Exception e)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("GetWaveLinkBodyTag", NXMessageBox.DialogType.Error, e.ToString());
            }
            // Returns 0 when the link or body lookup threw, after the error dialog.
            return tag;
         }
        /// <summary>
        /// 实体平移移动
        /// </summary>
        /// <param name="bodytag">实体</param>
        /// <param name="startWcsPoint">位置（WCS坐标系）</param>
        /// <param name="endWcsPoint">新位置（WCS坐标系）</param>
        public static List<Tag> MoveBodytag(Tag bodytag, double[] startWcsPoint, double[] endWcsPoint)
        {
            // Moves a single body with destination layer 0 and the move transform type.
            return MoveBodytags(new List<Tag> { bodytag }, startWcsPoint, endWcsPoint, 0, TransformObject.TransTypeEnum.move);
        }
        /// <summary>
        /// 实体平移移动
        /// </summary>
        /// <param name="bodytag">实体</param>
        /// <param name="startWcsPoint">位置（WCS坐标系）</param>
        /// <param name="endWcsPoint">新位置（WCS坐标系）</param>
        public static List<Tag> MoveBodytag(Tag bodytag, double[] startWcsPoint, double[] endWcsPoint, TransformObject.TransTypeEnum TranType)
        {
            // Same single-body call, with the caller choosing the transform type (for example move
            // or copy) and destination layer 0.
            return MoveBodytags(new List<Tag> { bodytag }, startWcsPoint, endWcsPoint, 0, TranType);
        }

        /// <summary>
        /// 实体平移移动
        /// </summary>
        /// <param name="bodytags">实体数组</param>
        /// <param name="startWcsPoint">位置（WCS坐标系）</param>
        /// <param name="endWcsPoint">新位置（WCS坐标系）</param>
        public static List<Tag> MoveBodytags(List<Tag> bodytags, double[] startWcsPoint, double[] endWcsPoint,int DesLayer, TransformObject.TransTypeEnum TranType)
        {
            // A null or empty list returns null before any UF call.
            if (bodytags == null || bodytags.Count == 0)
                return null;
            try
            {
                // Both points are converted to absolute coordinates before subtracting, so the
                // translation is correct even when the WCS is rotated. Example: with an unrotated
                // WCS, start (0,0,0) and end (5,0,0) give delta (5,0,0).
                var newpoint = CalcTools.GetAbsPoint(endWcsPoint);
                var oldpoint = CalcTools.GetAbsPoint(startWcsPoint);
                var newxyz = new double[] { newpoint[0] - oldpoint[0], newpoint[1] - oldpoint[1], newpoint[2] - oldpoint[2] };
                // UF fills the 12-element transform array with a pure translation by the delta.
                double[] xform = new double[12];
                ufs.Trns.CreateTranslationMatrix(newxyz, xform);
                Tag[] errorObjects = new Tag[bodytags.Count];
                int numberToTransform = bodytags.Count;
                // The enum value is passed as the UF transform option, and DesLayer and the other
                // options go by ref as the UF signature requires.
                int transformOption = (int)TranType;  //平移
                int compatibilityMode = 2; //Recommended for use值代表存为原特征
                Tag temp_object = 0;
                ufs.Trns.TransformObjects(xform, bodytags.ToArray(), ref numberToTransform, ref transformOption, ref DesLayer, ref compatibilityMode, errorObjects, out temp_object, out int error_status);
                // On status 0 the list returned is the result array filled by the call, with one
                // slot per input body. Any other status, or an exception, gives null.
                if (error_status == 0)
                    return errorObjects.ToList();
                return null;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "MoveBodytags " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// 移除tag的所有特征
        /// </summary>
        /// <param name="tag"></param>
        public static void RemoveBodyParameter(Tag tag)
        {
            UFSession theUfSession = UFSession.GetUFSession();
            // The tag is placed in a UF list because DeleteBodyParms takes a list. The call
            // removes the body's feature parameters, leaving a plain solid.
            theUfSession.Modl.CreateList(out Tag[] objects);
            theUfSession.Modl.PutListItem(ref objects, tag);
            theUfSession.Modl.DeleteBodyParms(objects);
            var obj = (DisplayableObject)NXObjectManager.Get(tag);
            // The body is then moved to the product layer taken from the shared config, so
            // removing parameters also moves it to that layer.
            obj.Layer = MtEntity.Config.ConfigData.Config.ProductLayer; //移动到产品层
        }
        /// <summary>
        /// 检查干涉
        /// </summary>
        /// <param name="FirstBody"></param>
        /// <param name="SecondBody"></param>
        /// <returns></returns>
        public static RunResult<NXObject> CheckInterferenceSolid(Tag FirstBody, Tag SecondBody)
        {
            // The tags are resolved through the object manager of the shared UFSession. A tag that
            // is not a Body becomes null, and the check then fails into the error result.
            return CheckInterferenceSolid(((BaseSession)ufs).GetObjectManager().GetTaggedObject(FirstBody) as Body,
                                          ((BaseSession)ufs).GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }
        /// <summary>
        /// 检查干涉
        /// </summary>
        /// <param name="FirstBody"></param>
        /// <param name="SecondBody"></param>
        /// <returns></returns>
        public static RunResult<NXObject> CheckInterferenceSolid(Body FirstBody, Body SecondBody)
        {
            Part workPart = Session.GetSession().Parts.Work;
            SimpleInterference simpleInterference1 = null;
            try
            {
                simpleInterference1 = workPart.AnalysisManager.CreateSimpleInterferenceObject();
                simpleInterference1.InterferenceType = SimpleInterference.InterferenceMethod.InterferenceSolid;
                // Solid interference with FirstPairOnly stops at the first interfering pair, which
                // only answers whether the two bodies clash.
                simpleInterference1.FaceInterferenceType = SimpleInterference.FaceInterferenceMethod.FirstPairOnly;
                simpleInterference1.FirstBody.Value = FirstBody;
                simpleInterference1.SecondBody.Value = SecondBody;
    
                SimpleInterference.Result result1;
                result1 = simpleInterference1.PerformCheck();
                // Only when interference exists is the check committed and its result objects
                // returned, with Result holding the enum value. No interference falls through to a
                // default RunResult. An exception gives Result -1 with the message.
                if (result1 == SimpleInterference.Result.InterferenceExists)
                {
     
                    NXObject nXObject1 = simpleInterference1.Commit();
                    var results = simpleInterference1.GetInterferenceResults().ToList();
                    return new RunResult<NXObject>() { Result = (int)result1, Tags = results };
                }
            }
            catch (Exception ex)
            {
                return new RunResult<NXObject>(-1, "Body CheckInterference " + ex.Message);
            }
            finally
            {
                if (simpleInterference1 != null)
                    simpleInterference1.Destroy();
            }
            return new RunResult<NXObject>();
        }
        /// <summary>
        /// 获取干涉面（只取第一个体的干涉面，不取第二个体的干涉面）
        /// </summary>
        /// <param name="FirstBody"></param>
        /// <param name="SecondBody"></param>
        /// <returns></returns>
        public static List<Face> GetFirstBodyInterferenceFace(Tag FirstBody, Tag SecondBody)
        {
            // Resolves both tags to bodies through the shared session's object manager before
            // filtering.
            return GetFirstBodyInterferenceFace(((BaseSession)ufs).GetObjectManager().GetTaggedObject(FirstBody) as Body,
                                                ((BaseSession)ufs).GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }
        /// <summary>
        /// 获取干涉面（只取第一个体的干涉面，不取第二个体的干涉面）
        /// </summary>
        /// <param name="FirstBody"></param>
        /// <param name="SecondBody"></param>
        /// <returns></returns>
        public static List<Face> GetFirstBodyInterferenceFace(Body FirstBody, Body SecondBody)
        {
            List<Face> outfaces = new List<Face>();
            List<Face> simpleInterferenceFaces = GetSimpleInterferenceFace(FirstBody, SecondBody);
            foreach (var face in simpleInterferenceFaces)
            {
                // Keeps only faces owned by FirstBody and drops repeats, since the all-pairs check
                // can report the same face once per pair it takes part in.
                if (face.GetBody() == FirstBody && !outfaces.Contains(face))
                {
                    outfaces.Add(face);
                }
            }
            return outfaces;
        }
        /// <summary>
        /// 获取干涉面(包含两个体的干涉面)
        /// </summary>
        /// <param name="FirstBody"></param>
        /// <param name="SecondBody"></param>
        /// <returns></returns>
        public static List<Face> GetSimpleInterferenceFace(Tag FirstBody, Tag SecondBody)
        {
            // Resolves both tags to bodies through the shared session's object manager.
            return GetSimpleInterferenceFace(((BaseSession)ufs).GetObjectManager().GetTaggedObject(FirstBody) as Body,
                                             ((BaseSession)ufs).GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }
        /// <summary>
        /// 获取干涉面(包含两个体的干涉面)
        /// </summary>
        /// <param name="FirstBody"></param>
        /// <param name="SecondBody"></param>
        /// <returns></returns>
        public static List<Face> GetSimpleInterferenceFace(Body FirstBody, Body SecondBody)
        {
            Session theSession = Session.GetSession();
            Part workPart = theSession.Parts.Work;
            List<Face> faces = new List<Face>();
            SimpleInterference simpleInterference1 = null;
            try
            {
                simpleInterference1 = workPart.AnalysisManager.CreateSimpleInterferenceObject();
                // Setting InterferingFaces and calling Reset right after clears any earlier state
                // before AllPairs collects every interfering face pair.
                simpleInterference1.InterferenceType = SimpleInterference.InterferenceMethod.InterferingFaces;
                simpleInterference1.Reset();
                simpleInterference1.FaceInterferenceType = SimpleInterference.FaceInterferenceMethod.AllPairs;
                simpleInterference1.FirstBody.Value = FirstBody;
                simpleInterference1.SecondBody.Value = SecondBody;
                var result1 = simpleInterference1.PerformCheck();
                // The results are read before the second Reset, which clears them. The faceted
                // faces and edges the check created are then cleaned up from the session.
                NXObject[] nxObjects = simpleInterference1.GetInterferenceResults();
                simpleInterference1.Reset();
                theSession.CleanUpFacetedFacesAndEdges();
                foreach (var item in nxObjects)
                {
                    Face face = item as Face;
                    // Result objects that are not faces are skipped. On failure the listing window
                    // shows the error and the list returned holds whatever was gathered, usually
                    // nothing.
                    if (face != null)
                    {
                        faces.Add(face);
                    }
                }
      
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("GetSimpleInterferenceFace " + ex.Message);
            }
            finally
            {
                if (simpleInterference1 != null)
                    simpleInterference1.Destroy();
            }
            return faces;
        }

        /// <summary>
        /// One UFSession is fetched when the class is first used and is shared by every UF call in
        /// these helpers; it is not tied to the current work part.
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();
    }
}
