/*
 * Builds a non-standard electrode using the shared state of the standard helper: Data,
 * GraphicData, EDMDirection and ufs. The preview path computes the clamp corner and the electrode
 * center from the base center and blank size, refreshes the fixture preview, and checks
 * side-distance interference using the boxes of the shapes. DrawingMain then commits the result:
 * it clears preview objects and takes the first shape box as the electrode body. It then tags that
 * body's bounded planar faces by direction, marks the chosen datum faces, planes and chamfers with
 * attributes and colors, rebuilds the layer categories and calls FinishCreate.
 * SetDatumFaceDirection runs before SetDatumFace and wipes all attributes on the body's faces
 * first, so attributes set on those faces earlier would be lost.
 */
using MtEntity;
using MtImsLibrary;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeBase
{
    public class ElectrodeNonStandardHelper : ElectrodeStandardHelper
    {
        // non std data
        private ElectrodeNonStandardData DataNonSTD { get; set; }

        public ElectrodeNonStandardHelper(ElectrodeNonStandardData data)
        {
            DataNonSTD = data;
            Data = data.EleData;
            GraphicData = data.EleData.ElectrodeData.GraphicData;
            EDMDirection = new ElectrodeEDMDirectionPreview(data.EleData);
        }

        public void PreviewBaseBox()
        {
            CreateBaseBox();
            PreviewFixture();
            PreviewEDMDirection();
        }

        private void CreateBaseBox()
        {
            // The clamp point is the minimum XY corner of the blank at clamp height; for example,
            // BaseXC 10 and BlankLength 40 give X = -10.
            GraphicData.ClampWcsp = new double[3]
            {
                Data.BaseXC - Data.BlankLength / 2.0,
                Data.BaseYC - Data.BlankWidth / 2.0,
                Data.BaseClampZC
            };
            GraphicData.ClampAbsp3d = CalcTools.GetAbsPoint3d(GraphicData.ClampWcsp);
            // The center point sits at the lowest WCS Z of the shape box.
            GraphicData.EleCenterPoint3d = CalcTools.GetAbsPoint3d(new double[3] { Data.BaseXC, Data.BaseYC, Data.ShapeBox.WcsMinZ });
        }

        public void PreviewEDMDirection()
        {
            List<Tag> list = new List<Tag>();
            foreach (ElectrodeShape shape in Data.Shapes)
            {
                list.Add(shape.ShapeBox.Tag);
            }
            EDMDirection.TmpEleBlocks = list;
            EDMDirection.SideDistanceIsInterfere();
        }

        public bool DrawingMain()
        {
            // Fixture tags are deleted only when no fixture is to be generated, while the EDM head
            // and the temporary interference blocks are removed in every case.
            if (!Data.FixtureData.IsFixtureGenerate)
                Data.FixtureData.DelFixtureTag();
            Data.FixtureData.DelEDMHeadtag();
            EDMDirection.DelTmpEleBlocks();
            // Only the first shape's box becomes the electrode body here.
            Tag shapeBox = Data.Shapes[0].ShapeBox.Tag;
            Data.ElectrodeData.BodyObject = ufs.GetObjectManager().GetTaggedObject(shapeBox) as Body;
            DeleteElectrodeBase.DeleteBodyProperty(Data.ElectrodeData.BodyObject);
            SetDatumFaceDirection();
            SetDatumFace();
            foreach (Tag bodyTag in Data.Body_tags)
            {
                NXObject nxObject = ufs.GetObjectManager().GetTaggedObject(bodyTag) as NXObject;
                Data.OriginalPartState.RemoveObj(nxObject);
            }

            Data.EleMaxBox = new DetailedBox(Data.ElectrodeData.BodyObject.Tag);
            // Width and length are compared after rounding to 0.1; for example, width 30.04 and
            // length 30.02 both become 30.0, so the flag is false.
            Data.ElectrodeData.GraphicData.BoxYAxisIsBig =
                Math.Round(Data.EleMaxBox.WcsWidth, 1) > Math.Round(Data.EleMaxBox.WcsLength, 1);
            Data.ElectrodeData.GraphicData.Base_Back_tag = Data.Shapes[0].TopFaceData.NxTag;
            if (Data.BaseConfig.IsTranslucencyOnTheBack)
            {
                ufs.Obj.SetTranslucency(Data.Shapes[0].TopFaceData.NxTag, 100);
            }

            List<string> stringList = new List<string> { Data.ElectrodeId, LayerCategoriesType.ElectrodeCate.ToString() };
            // An all-around side direction or the 牛鼻子 middle type adds a Circle category; anything
            // else adds Rectangle, giving four categories in all.
            if (Data.SideDirectionType == EDMSideDirectionEnum.AllAround || DataNonSTD.EleData.MiddleType == MiddleTypeEnum.牛鼻子)
                stringList.Add(LayerCategoriesType.Circle.ToString());
            else
                stringList.Add(LayerCategoriesType.Rectangle.ToString());
            stringList.Add(LayerCategoriesType.FixtureCenter.ToString());
            // Existing categories for the electrode layer are removed first, so they are replaced
            // rather than duplicated.
            CreateElectrodeBase.DeletelayerCategories(Data.EleLayer);
            foreach (string categoryName in stringList)
                CreateElectrodeBase.CreateLayerCategories(Data.EleLayer, categoryName);
            FinishCreate();
            return true;
        }

        private void SetDatumFace()
        {
            // Datum faces and planes are marked under the base orientation, or under the work
            // orientation when the side direction is AllAround; in either case the WCS is reset to
            // the base orientation afterward.
            if (Data.SideDirectionType != EDMSideDirectionEnum.AllAround)
                NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
            else
                NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.WorkM3);
            foreach (Tag datumSideFaceTag in DataNonSTD.DatumFaces)
            {
                PropertyTool.SetAttribute(datumSideFaceTag, DatumFaceEnum.Plane_1Coordinate.ToString(), 1);
                ufs.Obj.SetColor(datumSideFaceTag, Data.BaseConfig.DatumSideFaceColor);
            }
            foreach (Tag datumPlanTag in DataNonSTD.DatumPlans)
            {
                PropertyTool.SetAttribute(datumPlanTag, DatumFaceEnum.Plane_2Dcoordinate.ToString(), 1);
                ufs.Obj.SetColor(datumPlanTag, Data.BaseConfig.DatumPlaneColor);
            }
            NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
        }

        /// <summary>
        /// Marks at most one bounded planar face for each of six WCS directions, tested in the
        /// order -Y, +Y, -X, +X, +Z, -Z. Direction components are rounded to 3 places, so -0.9996
        /// counts as -1. Only the four side faces go into BaseSideFaces.
        /// </summary>
        private bool SetDatumFaceDirection()
        {
            bool flag1 = false;
            bool flag2 = false;
            bool flag3 = false;
            bool flag4 = false;
            bool flag5 = false;
            bool flag6 = false;
            Tag[] faces;
            ufs.Modl.AskBodyFaces(Data.ElectrodeData.BodyObject.Tag, out faces);
            List<Tag> baseSideFaces = new List<Tag>();
            PropertyTool.DeleteAllAttributes(faces.ToList());
            foreach (Tag tag in faces)
            {
                FaceData faceData = new FaceData(tag);
                if (faceData.FaceType == FaceTypeEnum.BoundedPlane)
                {
                    if (!flag1 && Math.Round(faceData.WcsDirection[1], 3) == -1.0)
                    {
                        PropertyTool.SetAttribute(tag, DatumFaceEnum.Radius_Cylinder.ToString(), 1);
                        baseSideFaces.Add(tag);
                        flag1 = true;
                    }
                    else if (!flag2 && Math.Round(faceData.WcsDirection[1], 3) == 1.0)
                    {
                        PropertyTool.SetAttribute(tag, DatumFaceEnum.Base_Cylinder.ToString(), 1);
                        baseSideFaces.Add(tag);
                        flag2 = true;
                    }
                    else if (!flag3 && Math.Round(faceData.WcsDirection[0], 3) == -1.0)
                    {
                        PropertyTool.SetAttribute(tag, DatumFaceEnum.Radius_SideClampY.ToString(), 1);
                        baseSideFaces.Add(tag);
                        flag3 = true;
                    }
                    else if (!flag4 && Math.Round(faceData.WcsDirection[0], 3) == 1.0)
                    {
                        PropertyTool.SetAttribute(tag, DatumFaceEnum.Base_SideClampY.ToString(), 1);
                        baseSideFaces.Add(tag);
                        flag4 = true;
                    }
                    else if (!flag5 && Math.Round(faceData.WcsDirection[2], 3) == 1.0)
                    {
                        PropertyTool.SetAttribute(tag, DatumFaceEnum.SideHeight.ToString(), 1);
                        flag5 = true;
                    }
                    else if (!flag6 && Math.Round(faceData.WcsDirection[2], 3) == -1.0)
                    {
                        PropertyTool.SetAttribute(tag, DatumFaceEnum.Plane_2Dcoordinate_Minus.ToString(), 1);
                        flag6 = true;
                    }
                }
            }
            GraphicData.BaseSideFaces = baseSideFaces;
            // Chamfers get ChamferRadius values 1, 2, 3 and so on, in list order.
            int num = 1;
            foreach (Tag datumChamferTag in DataNonSTD.DatumChamfers)
            {
                PropertyTool.SetAttribute(datumChamferTag, DatumFaceEnum.ChamferRadius.ToString(), num);
                ++num;
            }
            // The | operator binds tighter than &&, so this requires a marked face on each of the
            // Y, X and Z axes.
            if (flag1 | flag2 && flag3 | flag4 && flag5 | flag6)
                return true;
            // Without a face on all three axes, the result is true only when a cylinder box
            // exists; the first such box is then marked Axis_Base.
            if (DataNonSTD.CylinderBoxs.Count <= 0)
                return false;
            DetailedBox cylinderBox = DataNonSTD.CylinderBoxs[0];
            PropertyTool.SetAttribute(cylinderBox.Tag, DatumFaceEnum.Axis_Base.ToString(), 1);
            return true;
        }
    }
}
