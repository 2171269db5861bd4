/*
 * Carves one or two lines of text into the body that owns the chosen face, using the font, size,
 * depth, anchor point and orientation held in CarveCharactersData. Create picks an anchor for each
 * text. FaceCarveCharacters turns each text into a text feature through CreateTextBuildr, extrudes
 * it into tool bodies, tags their faces with the Carve attribute and subtracts them from the
 * face's body. If any text was carved, Create then marks that body with Carve and removes its
 * parameters. When the body belongs to a component, its prototype part is made the work part for
 * the subtraction and the old work part is set back afterwards, also on failure.
 */
using MtNxHelper.Utils;
using NXOpen;
using System;
using System.Linq;

namespace MtNxHelper.ElectrodeTools
{
    /// <summary>
    /// 刻字图形
    /// </summary>
    public class CarveCharactersGraphic
    {
        /// <summary>
        /// Attribute title that is written with the value 1, both on the carved body and on every
        /// face of the text tool bodies.
        /// </summary>
        public const string Carve = "Carve";
        public CarveCharactersData Data { get; set; }
        protected NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        /// <summary>
        /// 初始化工具
        /// </summary>
        /// <param name="data"></param>
        public CarveCharactersGraphic(CarveCharactersData data)
        {
            Data = data;
        }

        /// <summary>
        /// 创建刻字几何图形
        /// </summary>
        public void Create()
        {
            try
            {
                // Two texts each get their own line; any other count carves only Texts[0]. An
                // empty list makes that index throw, and the empty catch swallows it, so nothing
                // is carved.
                int textCount = Data.Texts.Count;
                Body EstimateVolumeBody;
                bool carved;
                if (textCount == 2)
                {
                    Point3d p31;
                    // Half the font size plus 0.5 moves each line's anchor off the shared point
                    // along WCS Y. For FontSize 5 the offset is 3, so the two line centers sit 6
                    // apart.
                    double offsetValue = Data.FontSize / 2 + 0.5;
                    // The shift is done in WCS coordinates and converted back to absolute, so the
                    // lines stack along the WCS Y axis rather than the absolute one.
                    var wcsP3 = CalcTools.GetWCSPoint(Data.WorkP3);
                    p31 = CalcTools.GetAbsPoint3d(new double[] { wcsP3[0], wcsP3[1] + offsetValue, wcsP3[2] });
                    carved = FaceCarveCharacters(Data.WorkFace, Data.Texts[0], p31, Data.WorkM3);
                    p31 = CalcTools.GetAbsPoint3d(new double[] { wcsP3[0], wcsP3[1] - offsetValue, wcsP3[2] });
                    // The call is placed before "|| carved" so it still runs when the first line
                    // succeeded. The result is true if either line was carved.
                    carved = FaceCarveCharacters(Data.WorkFace, Data.Texts[1], p31, Data.WorkM3) || carved;

                }
                else
                {
                    carved = FaceCarveCharacters(Data.WorkFace, Data.Texts[0], Data.WorkP3, Data.WorkM3);
                }
                // When neither text was carved, the body gets no attribute and keeps its
                // parameters.
                if (!carved) return;
                EstimateVolumeBody = Data.WorkFace.GetBody();
                PropertyTool.SetAttribute(EstimateVolumeBody, Carve, 1);
                ufs.Modl.DeleteBodyParms(new Tag[] { EstimateVolumeBody.Tag });
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 创建刻字图形
        /// </summary>
        /// <param name="face1"></param>
        /// <param name="textValue"></param>
        /// <returns>是否创建成功</returns>
        bool FaceCarveCharacters(NXOpen.Face face1, string textValue, Point3d p3, Matrix3x3 m3)
        {
            // This is the work part at entry, captured before any switch so that both the success
            // path and the catch block can set it back.
            Part displayPart = NXOpen.Session.GetSession().Parts.Work;

            Tag[] btgs1;
            Tag[] btgs;
            // Any failure in the text builder gives null here, and the text is then reported as
            // not carved.
            NXOpen.Features.Text txt1 = CreateTextBuildr(textValue, Data.FontSize, Data.FontName, (NXOpen.Features.TextBuilder.ScriptOptions)5, p3, m3, Data.IsReverse) as NXOpen.Features.Text;
            if (txt1 == null) return false;

            // Extrudes the text along the Z axis of m3 with the limits -Depth and 0; the resulting
            // bodies are the tools that are cut out.
            var txt = BodyTools.GetExtrudBodyTag(txt1, new Vector3d() { X = m3.Zx, Y = m3.Zy, Z = m3.Zz }, -Data.Depth, 0);
            if (txt == null) return false;
            // Both arrays hold the same tags. btgs1 is used for parameter removal and attributes,
            // and btgs for the subtractions and cleanup.
            btgs1 = new Tag[txt.Length];
            btgs = new Tag[txt.Length];


            for (int j = 0; j < txt.Length; j++)
            {
                btgs1[j] = txt[j].Tag;
                btgs[j] = txt[j].Tag;
            }
            try
            {
                // Parameters are removed before the text feature is deleted two steps later, so
                // the tool bodies no longer depend on it.
                ufs.Modl.DeleteBodyParms(btgs1);
                //创建存在的文本所有边的数组
                SetCarveCharactersProperty(btgs1);

                ufs.Obj.DeleteObject(txt1.Tag);




                Body face1body = face1.GetBody();
                // A body owned by a component is cut in that component's prototype part, which has
                // to be the work part while the subtraction runs.
                bool isLocalModeBody = face1body.OwningComponent != null;
                if (isLocalModeBody)
                {
                    PubTools.SetWorkPart(face1body.OwningComponent.Prototype as Part);
                }

                foreach (var item in btgs)
                {
                    Tag booleanFeaturebtg;

                    // Both retain options are false, so the subtraction keeps no separate copy of
                    // either the target or the tool body.
                    ufs.Modl.SubtractBodiesWithRetainedOptions(face1.GetBody().Tag, item, false, false, out booleanFeaturebtg);
                }
                // In the component case the work part is set back first, and then the tool bodies,
                // which were built in that part, are deleted.
                if (isLocalModeBody)
                {
                    PubTools.SetWorkPart(displayPart);
                    foreach (var item in btgs)
                    {
                        ufs.Obj.DeleteObject(item);
                    }
                }
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("FaceCenterLettering" + ex.Message);
                // The failure may have happened while the prototype was the work part, so the work
                // part is restored before the tool bodies are deleted.
                if (NXOpen.Session.GetSession().Parts.Work != displayPart)
                {
                    PubTools.SetWorkPart(displayPart);
                }

                if (btgs != null)
                {
                    foreach (var item in btgs)
                    {
                        ufs.Obj.DeleteObject(item);
                    }
                }
                return false;

            }



            return true;
        }
        /// <summary>
        /// 创建的刻字后设置属性
        /// </summary>
        /// <param name="btgs"></param>
        void SetCarveCharactersProperty(Tag[] btgs)
        {
            // Each face of each tool body is looked up as an NXObject through the object manager,
            // and all of a body's faces receive Carve = 1 in one call.
            foreach (var item in btgs)
            {
                Tag[] tags = null;
                ufs.Modl.AskBodyFaces(item, out tags);

                System.Collections.Generic.List<NXObject> fillets = new System.Collections.Generic.List<NXObject>();
                foreach (var f in tags)
                {
                    fillets.Add(ufs.GetObjectManager().GetTaggedObject(f) as NXObject);
                }
                PropertyTool.SetAttributes(fillets.ToArray(), Carve, 1);
            }
        }
        NXObject CreateTextBuildr(string TextString, double TextSize, string fontName, NXOpen.Features.TextBuilder.ScriptOptions script, Point3d p3, Matrix3x3 m3, bool IsReverse)
        {
            // The text is built in the current work part, and the WCS rotation below also applies
            // to that part.
            Part displayPart = NXOpen.Session.GetSession().Parts.Work;

            NXOpen.Features.Text nullFeatures_Text = null;

            NXOpen.Features.TextBuilder textBuilder;
            textBuilder = displayPart.Features.CreateTextBuilder(nullFeatures_Text);
            Vector3d vector3d;

            vector3d = new Vector3d(m3.Zx, m3.Zy, m3.Zz);
            // For reversed text the WCS is turned 180° about its Z axis during the build and
            // turned back in finally, so the change lasts only for this call.
            if (IsReverse)
            {
                displayPart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 180);
            }
            Plane plane;
            // The section plane passes through p3, and its normal is the Z axis of m3, which is
            // the same direction the caller extrudes along.
            plane = displayPart.Planes.CreatePlane(p3, vector3d, NXOpen.SmartObject.UpdateOption.WithinModeling);
            NXObject features = null;
            try
            {
                textBuilder.SectionPlane = plane;

                textBuilder.Script = (NXOpen.Features.TextBuilder.ScriptOptions)1;
                textBuilder.PlanarFrame.AnchorLocation = NXOpen.GeometricUtilities.RectangularFrameBuilder.AnchorLocationType.MiddleCenter;
                textBuilder.PlanarFrame.Shear.RightHandSide = "0";
                textBuilder.FrameOnPath.AnchorPosition.Expression.RightHandSide = "50";
                textBuilder.FrameOnPath.Offset.RightHandSide = "0";
                textBuilder.FrameOnPath.Height.RightHandSide = "2";
                textBuilder.FrameOnPath.WScale = 99.9999999999996;
                // The frame height is the absolute font size written with three decimals, so -5
                // becomes "5.000".
                textBuilder.PlanarFrame.Height.RightHandSide = Math.Abs(TextSize).ToString("f3");
                textBuilder.PlanarFrame.WScale = 99.9999999999993;
                textBuilder.SelectFont(fontName, script);

                textBuilder.TextString = TextString;
                Point nXPoint = displayPart.Points.CreatePoint(p3);
                // The frame is anchored by its middle center at p3, which makes p3 the center of
                // the text line.
                textBuilder.PlanarFrame.AnchorLocator.SetValue(nXPoint, displayPart.ModelingViews.WorkView, p3);

                features = textBuilder.Commit();

                // The commit result is replaced by the last feature in the part, and that feature
                // is what the caller casts to a Text feature.
                features = displayPart.Features.ToArray().ToList().Last();
            }
            catch (Exception ex)
            {
                // After a failure the message is listed, and the method returns whatever features
                // held at that point, which is null if the commit never ran.
                PubTools.ShowListingWindow("CreateTextBuildr" + ex.Message);
            }
            finally
            {
                // The builder and the plane are released on every path, since the plane is only
                // needed while the text is being built.
                if (textBuilder != null)
                    textBuilder.Destroy();
                plane.DestroyPlane();
                if (IsReverse)
                    displayPart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 180);
            }
            return features;

        }
    }
}
