/*
 * Loads an existing electrode's stored attributes and body so its EDM retreat direction and
 * fixture can be edited, then writes the edited values back to the attribute object. The
 * constructor only stores a Body or Component; Initrial must be called next. Initrial reads
 * attributes and config, then finds the body, derives the work and base matrices, moves the WCS to
 * the top centre of the body's box and computes the fixture point, and finally hides unrelated
 * layers. For a component, a WAVE-linked body tag is used and recorded in TmpEleBlocks, which
 * DelTmpEleBlocks later deletes. CheckData copies the edited fields back into
 * ElectrodeData.Attribute.
 */
using MtEntity;
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeBase
{
    public class EditElectrodeEDMDirectionData: ElectrodeRetreatDirectionData
    {
        /// <summary>
        /// 电极对象/载入的电极原始数据
        /// </summary>
        public NXObject ElectrodeNxObject { get; set; }
        public EditElectrodeEDMDirectionData(NXObject electrodeNxObject)
        {
            ElectrodeNxObject = electrodeNxObject;
        }
        /// <summary>
        /// 导入数据
        /// </summary>
        /// <returns></returns>
        public bool Initrial()
        {
            // The order matters: LoadBodyData reads the fixture offsets that LoadData stored in
            // ElectrodeData.Attribute, and HideOtherElectrodeLayer uses the EleLayer that
            // LoadBodyData sets. If no body is found, the method returns false and layers are left
            // as they are.
            LoadData();
            if (!LoadBodyData()) return false;
            HideOtherElectrodeLayer();
            return true;
        }
        #region LoadData
        /// <summary>
        /// 载入数据
        /// </summary>
        private void LoadData()
        {
            PartASM = Session.GetSession().Parts.Work;
            NXObject nXObject;
            // For a component, attributes are read from its prototype part; a body carries them
            // itself.
            if (ElectrodeNxObject is Component)
            {
                nXObject = (ElectrodeNxObject.Prototype as Part);
            }
            else
            {
                nXObject = ElectrodeNxObject;
            }
            ElectrodeAttribute property = PropertyTool.GetProperty<ElectrodeAttribute>(nXObject);
            ElectrodeData.Attribute = property;
            ZvectorWcs = new double[3]
            {
                property.Retreat_Vector_X,
                property.Retreat_Vector_Y,
                property.Retreat_Vector_Z
            };
            ProcessingRetractDistance = property.Processing_Retreat_Distance;
            FixtureName = property.Clamping_Block_Name;
            SideDirectionType = property.Processing_Side_Direction;
            // The fixture display settings come from the default electrode-base config held in the
            // config field.
            FixtureData.IsFixturePreview = config.IsFixturePreview;
            FixtureData.FixtureTranslucency = config.FixtureTranslucency;
            FixtureData.LongPoleTranslucency = config.LongPoleTranslucency;
            FixtureData.EDMHeadTranslucency = config.EDMHeadTranslucency;
        }
        private MtEntity.Config.ElectrodeBaseConfig config = MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig;

        /// <summary>
        /// 载入电极体数据
        /// </summary>
        /// <returns></returns>
        private bool LoadBodyData()
        {
            Body body = null;
            // The current WCS origin is kept, but element is replaced below by the electrode's own
            // orientation when a body or component is matched.
            Point3d origin = PartASM.WCS.Origin;
            Matrix3x3 element = PartASM.WCS.CoordinateSystem.Orientation.Element;
            if (ElectrodeNxObject is Body)
            {
                body = ElectrodeNxObject as Body;
                EleLayer = (ElectrodeNxObject as Body).Layer;
                CalcTools.GetElectrodeBackM3x3(body.Tag, out element);
            }
            else if (ElectrodeNxObject is Component)
            {
                ElectrodeData.ComponentObject = ElectrodeNxObject as Component;
                EleLayer = (ElectrodeNxObject as Component).Layer;
                // Scans the objects on the component's layer and takes only the first body owned
                // by this component.
                NXObject[] allObjectsOnLayer = PartASM.Layers.GetAllObjectsOnLayer(EleLayer);
                if (allObjectsOnLayer.Length != 0)
                {
                    foreach (NXObject nXObject in allObjectsOnLayer)
                    {
                        if (nXObject is Body && nXObject.OwningComponent == ElectrodeNxObject)
                        {
                            CalcTools.GetEleComponentM3x3(ElectrodeData.ComponentObject, out element);
                            Body body2 = nXObject.Prototype as Body;
                            // The prototype body is mapped to its occurrence in the component. The
                            // tag returned by GetWaveLinkBody has its parameters removed and is
                            // queued in TmpEleBlocks so DelTmpEleBlocks can delete it later.
                            Tag tag = ufs.Assem.FindOccurrence(ElectrodeNxObject.Tag, body2.Tag);
                            Tag waveLinkBody = BodyTools.GetWaveLinkBody(tag);
                            Tag[] unitBodyTags = new Tag[1] { waveLinkBody };
                            ufs.Modl.DeleteBodyParms(unitBodyTags);
                            TmpEleBlocks.Add(waveLinkBody);
                            body = ufs.GetObjectManager().GetTaggedObject(waveLinkBody) as Body;
                            break;
                        }
                    }
                }
            }
            // If no body was found, the method returns false before any WCS change.
            if (body == null) return false;
            ElectrodeData.BodyObject = body;
            // The WCS takes the electrode orientation here so the next box is measured along the
            // electrode's axes.
            PartASM.WCS.SetOriginAndMatrix(origin, element);
            DetailedBox detailedBox = new DetailedBox(body.Tag);
            // This is the top centre of the box in the WCS. For example, WcsMinX -10 with
            // WcsLength 20 gives x = 0, and z is the highest point.
            double[] wcsPoint = new double[3]
            {
                detailedBox.WcsMinX+detailedBox.WcsLength/2,
                detailedBox.WcsMinY+detailedBox.WcsWidth/2,
                detailedBox.WcsMaxZ
            };
            double[] absPoint = CalcTools.GetAbsPoint(wcsPoint);
            Point3d workP = new Point3d(absPoint[0], absPoint[1], absPoint[2]);
            WorkP3 = workP;
            WorkM3 = GetWorkM3(body, element);
            BaseM3 = element;
            // Moving the WCS origin to the top centre means the following box, XC, YC and ZC are
            // measured relative to that point, so XC and YC come out near zero.
            PartASM.WCS.SetOriginAndMatrix(workP, element);
            EleMaxBox = new DetailedBox(body.Tag);
            BaseLength = EleMaxBox.WcsLength;
            BaseWidth = EleMaxBox.WcsWidth;
            XC = EleMaxBox.WcsMinX + EleMaxBox.WcsLength / 2;
            YC = EleMaxBox.WcsMinY + EleMaxBox.WcsWidth / 2;
            ZC = GetDatumFaceZ(body);
            // The stored fixture offsets are added to the centre, and the point is kept in
            // absolute coordinates. UpdateFixtureCenterPoint converts it back to the current WCS.
            var fixturePoint = new double[3] { XC + ElectrodeData.Attribute.Fixture_Center_Offset_X, YC + ElectrodeData.Attribute.Fixture_Center_Offset_Y, ZC };
            var fixuturePoint = CalcTools.GetAbsPoint(fixturePoint);
            FixturePoint = new Point3d(fixuturePoint[0], fixuturePoint[1], fixuturePoint[2]);
            UpdateFixtureCenterPoint();
            return true;
        }
        /// <summary>
        /// 获取加工坐标系M3
        /// </summary>
        /// <param name="eleBody"></param>
        /// <param name="elem3"></param>
        /// <returns></returns>
        private Matrix3x3 GetWorkM3(Body eleBody, Matrix3x3 elem3)
        {
            // Uses the first planar face tagged 背主基准, taking its matrix rotated 180 degrees about
            // Y. Without such a face, the base matrix passed in is returned unchanged.
            Face[] faces = eleBody.GetFaces();
            Face face=null;
            foreach (Face face2 in faces)
            {
                if (face2.SolidFaceType == Face.FaceType.Planar)
                {
                    if (PropertyTool.CheckPropertyExist(face2, DatumFaceEnum.背主基准.ToString()))
                    {
                        face = face2;
                        break;
                    }
                }
            }
            if (face != null)
            {
                Matrix3x3 faceM = CalcTools.GetFaceM3(face.Tag);
                faceM = CalcTools.GetYAxisRotate180(faceM);
                return faceM;
            }
            else
                return elem3;
        }
        /// <summary>
        /// 获取基准面的Z坐标
        /// </summary>
        /// <param name="eleBody"></param>
        /// <returns></returns>
        private double GetDatumFaceZ(Body eleBody)
        {
            // Returns the top Z, in the current WCS, of the first planar face tagged with any of
            // the four 副基准 attributes. If none is tagged, it returns 0.
            Face[] faces = eleBody.GetFaces();
            foreach(Face face in faces)
            {
                if (face.SolidFaceType == Face.FaceType.Planar)
                {
                    if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.副基准1_H.ToString()) ||
                        PropertyTool.CheckPropertyExist(face, DatumFaceEnum.副基准2_L.ToString()) ||
                        PropertyTool.CheckPropertyExist(face, DatumFaceEnum.副基准3_H.ToString()) ||
                        PropertyTool.CheckPropertyExist(face, DatumFaceEnum.副基准4_L.ToString())
                        )
                    {
                        DetailedBox detailedBox = new DetailedBox(face.Tag);
                        return detailedBox.WcsMaxZ;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// 判断工件坐标系和基础坐系方向是否一致 -true：方向一致；false：方向不一致
        /// </summary>
        /// <returns></returns>
        public bool CheckSameZVec()
        {
            // Only the Z axes are compared, each component rounded to 5 decimals, so matrices that
            // differ only by rotation about Z still count as the same direction.
            if (Math.Round(WorkM3.Zx, 5) == Math.Round(BaseM3.Zx, 5) &&
                Math.Round(WorkM3.Zy, 5) == Math.Round(BaseM3.Zy, 5) &&
                Math.Round(WorkM3.Zz, 5) == Math.Round(BaseM3.Zz, 5))
            {
                return true;
            }
            return false;
        }
        #endregion
        #region 后置处理
        /// <summary>
        /// 隐藏不需要的特征图层显示,只显示工作层，电极层和钢件层
        /// </summary>
        private void HideOtherElectrodeLayer()
        {
            // Keeps the electrode layer, the current work layer and every steel body's layer, and
            // passes this status to every other layer from 1 through 255.
            const int invisibleLayerStatus = 4;
            List<int> showLayerlst = new List<int>();
            showLayerlst.Add(EleLayer);
            ufs.Layer.AskWorkLayer(out int layer);
            showLayerlst.Add(layer);
            foreach (var tag in SteelBodyTags)
            {
                Body body = ufs.GetObjectManager().GetTaggedObject(tag) as Body;
                if (!showLayerlst.Contains(body.Layer))
                {
                    showLayerlst.Add(body.Layer);
                }
            }
            for (int i = 1; i < 256; i++)
            {
                if (!showLayerlst.Contains(i))
                    ufs.Layer.SetStatus(i, invisibleLayerStatus);
            }
        }
        #endregion
        /// <summary>
        /// 更新基础坐标系电校方向的夹具中心坐标
        /// </summary>
        public void UpdateFixtureCenterPoint()
        {
            // A default all-zero point counts as unset, which leaves the WCS point at 0, 0, 0.
            var wCSPoint = new double[3];
            var point = this.FixturePoint;
            if (!point.Equals(new Point3d()))
            {
                wCSPoint = CalcTools.GetWCSPoint(FixturePoint);
            }
            // A flat fixture raises the centre by BaseClampingHeight. For example, a WCS z of 5
            // with a height of 10 gives 15.
            if (FixtureData.IsFlatFixture)
            {
                FixtureCentetPoint = new double[3]
                {
                    wCSPoint[0],
                    wCSPoint[1],
                    wCSPoint[2]+config.BaseClampingHeight,
                };
            }
            else
            {
                FixtureCentetPoint = wCSPoint;
            }
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // While the EDM direction interferes, the method returns false and leaves the
            // attribute unchanged; otherwise it returns true after copying the values.
            if (IsEDMDirectionInterfere) return false;
            ElectrodeAttribute imsAttribute = ElectrodeData.Attribute;
            imsAttribute.Clamping_Block_Name = FixtureData.GetSelectedFixtureName();
            imsAttribute.Clamping_Block_Height = FixtureData.Height;
            // This is the reverse of LoadBodyData, which added the offsets to XC and YC. For
            // example, a centre x of 3.5 with XC 0.5 stores 3.0.
            imsAttribute.Fixture_Center_Offset_X = FixtureCentetPoint[0] - XC;
            imsAttribute.Fixture_Center_Offset_Y = FixtureCentetPoint[1] - YC;
            imsAttribute.Processing_Side_Direction = SideDirectionType;
            // The distance is stored to 2 decimals, so 3.14159 becomes 3.14.
            imsAttribute.Processing_Retreat_Distance = Math.Round(ProcessingRetractDistance, 2);
            imsAttribute.Retreat_Vector_X = ZvectorWcs[0];
            imsAttribute.Retreat_Vector_Y = ZvectorWcs[1];
            imsAttribute.Retreat_Vector_Z = ZvectorWcs[2];
            imsAttribute.EDM_Retreat_DistanceRemark = GetSideDirectioin(SideDirectionType);
            return true;
        }
        private List<Tag> TmpEleBlocks { get; set; } = new List<Tag>();
        /// <summary>
        /// 删除临时建立的电校模型
        /// </summary>
        public void DelTmpEleBlocks()
        {
            // Deletion errors for individual tags are ignored. The list is cleared afterwards, so
            // a second call does nothing.
            foreach (var tag in TmpEleBlocks)
            {
                try
                {
                    ufs.Obj.DeleteObject(tag);
                }
                catch (System.Exception)
                {
                }
            }
            TmpEleBlocks.Clear();
        }
        private UFSession ufs = UFSession.GetUFSession();
    }
}
