/*
 * Builds electrode drawing data in layer mode, where electrodes and workpieces are bodies in the
 * display part rather than components. Sheets come from the body dictionary that
 * ElectrodeInfoEntrance returns, and the workpiece from the named part bodies it reports. Unnamed
 * or blanked bodies are put in HideParts. For each sheet, InitElectrodes derives back and top
 * orientations and a fixture point for each body, sorts the bodies by that data and picks the
 * first as the main electrode. It also records per-body data that InitElectrodeBody later looks
 * up, together with each electrode's locating point found through its group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtImsLibrary;
using MtNxHelper.ElectrodeBase;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.ElectrodeInputOut;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using static MtNxHelper.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// Layer variant of ElectrodeDrawingData; no work-part switching or occurrence mapping is
    /// needed because the bodies belong to the display part itself.
    /// </summary>
    public class ElectrodeDrawingDataLayer : ElectrodeDrawingData
    {
        private const int HiddenLayerStatus = 4;

        public ElectrodeDrawingDataLayer() : base()
        {
        }

        #region 获取电极明细图纸数据

        /// <summary>
        /// Produces one sheet per dictionary key that has bodies, holding those bodies in
        /// dictionary order. The first body of a key supplies the attributes for the new SheetData.
        /// </summary>
        public override List<SheetData> GetElectrodeSheets()
        {
            //所有电极布局数据
            Dictionary<string, SheetData> sheetDic = new Dictionary<string, SheetData>();

            Dictionary<string, List<Body>> eleBodyDic = ElectrodeInfoEntrance.GetElectrodeBodysDics();
            foreach (var item in eleBodyDic)
            {
                foreach (var body in item.Value)
                {
                    ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(body);

                    if (!sheetDic.ContainsKey(item.Key))
                    {
                        SheetData sheet = new SheetData(attr, this);
                        sheet.ElectrodeNxObjects.Add(body);
                        sheetDic.Add(attr.Electorde_ID, sheet);
                    }
                    else
                    {
                        sheetDic[item.Key].ElectrodeNxObjects.Add(body);
                    }
                }
            }

            return sheetDic.Values.ToList();
        }


        #endregion

        #region 获取工件信息

        /// <summary>
        /// Returns false when ElectrodeInfoEntrance finds no part bodies. Workpiece is not reset
        /// here, so LoadWorkpiece appends to it.
        /// </summary>
        public override bool GetPartsObjects()
        {
            PartBodyNamingData data = ElectrodeInfoEntrance.GetPartBodys();
            if (data.Bodys.Count == 0)
            {
                return false;
            }
            LoadWorkpiece(data);
            return true;
        }
        /// <summary>
        /// Appends the bodies and their distinct layers to Workpiece and fills HideParts. It then
        /// stores the Body tags directly as PartsBodyTags.
        /// </summary>
        private void LoadWorkpiece(PartBodyNamingData partData)
        {
            List<NXObject> partsNXObjs = Workpiece.PartNXobjects;
            List<NXObject> hiddenParts = new List<NXObject>();
            foreach (Body body in partData.Bodys)
            {
                partsNXObjs.Add(body);
                if (!Workpiece.PartLayers.Contains(body.Layer))
                {
                    Workpiece.PartLayers.Add(body.Layer);
                }
            }
            // Names are appended as given, without the duplicate check that the assembly variant
            // applies.
            Workpiece.ComponentNames.AddRange(partData.BodysName);
            // Scans every body of the display part, not only those on workpiece layers.
            foreach (Body body in DisplayPart.Bodies.ToArray())
            {
                if (partsNXObjs.Contains(body))
                {
                    continue;
                }

                int status = 0;
                UFSession.GetUFSession().Layer.AskStatus(body.Layer, out status);

                if (status == HiddenLayerStatus || PropertyTool.IsElectrode(body))
                {
                    continue;
                }
                // An unnamed or blanked non-electrode body on a layer not reported as hidden goes
                // to HideParts. A named, visible body outside the workpiece is left alone.
                if (string.IsNullOrEmpty(body.Name) || body.IsBlanked)
                {
                    //进入非工件列表,保证后续操作阶段此部分永远为隐藏
                    hiddenParts.Add(body);
                }
            }
            HideParts = hiddenParts;
            // Only Body entries contribute tags, taken straight from each object rather than
            // through a steel data lookup.
            List<Tag> nxObjs = new List<Tag>();
            foreach (NXObject nx in partsNXObjs)
            {
                if (nx is Body)
                {
                    nxObjs.Add(nx.Tag);
                }
            }
            Workpiece.PartsBodyTags = nxObjs;
        }
        /// <summary>
        /// 手动选择零件，选择体后命名选择的方式
        /// </summary>
        /// <returns></returns>
        public override bool ManualSelectPartsObjects()
        {

            PartBodyNamingData result = ElectrodeInfoEntrance.MuaualSelectPartBodys();
            if (result.Bodys.Count == 0)
            {
                return false;
            }
            // A fresh WorkpieceData clears earlier layers and names, since LoadWorkpiece appends
            // to them.
            Workpiece = new WorkpieceData();
            LoadWorkpiece(result);
            GetWorkpieceName();
            return true;
        }
               

        #endregion

        #region 手动选择零件、电极面板方法
        /// <summary>
        /// 手动选择电极
        /// </summary>
        /// <returns></returns>
        public override bool ManualSelectElectrodesObjects()
        {
            // Merges the new selection into the existing Sheets by ID, after blanking every body
            // already on a sheet.
            Dictionary<string, SheetData> sheetDic = new Dictionary<string, SheetData>();

            foreach (var item in Sheets)
            {
                sheetDic.Add(item.Attribute.Electorde_ID, item);
                foreach (var nxObj in item.ElectrodeNxObjects)
                {
                    ufs.Obj.SetBlankStatus(nxObj.Tag, UFConstants.UF_OBJ_BLANKED);
                }
            }
            SelectNxObjectClass selectNxObjectClass = new SelectNxObjectClass(null, SelectTypeEnum.Body);
            selectNxObjectClass.ExcludeNonSelect = ExcludeNonSelectEnum.NonElectrode;
            Tag[] selectNxTags = new Tag[0];
            // Body-type selection restricted by the NonElectrode exclusion; the last argument is
            // true here, whereas the assembly variant passes false.
            selectNxTags = selectNxObjectClass.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);

            if (selectNxTags == null || selectNxTags.Length == 0)
            {
                return false;
            }
            foreach (Tag tag in selectNxTags)
            {
                Body nxObj = ufs.GetObjectManager().GetTaggedObject(tag) as Body;

                ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(nxObj);

                if (!sheetDic.ContainsKey(attr.Electorde_ID))
                {
                    SheetData sheet = new SheetData(attr, this);
                    sheet.ElectrodeNxObjects.Add(nxObj);
                    // The layer of the first selected body is a provisional value; InitElectrodes
                    // replaces it with the first sorted body's layer.
                    sheet.MainElectrodeLayer = nxObj.Layer;
                    sheetDic.Add(attr.Electorde_ID, sheet);
                }
                else
                {
                    sheetDic[attr.Electorde_ID].ElectrodeNxObjects.Add(nxObj);
                }
            }
            Sheets = sheetDic.Values.ToList();
            return true;
        }

        #endregion

        #region 绘制电极视图

        /// <summary>
        /// Computes, for each sheet body, the back orientation, the top orientation and a fixture
        /// point, all kept in an ElectrodeBodyData entry. The bodies that have an entry are sorted
        /// and replace the sheet's list, and the first becomes the main electrode. The others, plus
        /// foreign bodies on the main layer, are added to EraseObjects. The WCS is switched to each
        /// body's top frame and reset at the end.
        /// </summary>
        protected override void InitElectrodes(SheetData sheet)
        {

            if (sheet.SheetCoordinates == null)
            {
                sheet.SheetCoordinates = new SheetCoordinatesData(PartM3x3, PartPoint);
            }
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);

            List<NXObject> hiden = new List<NXObject>();
            List<ElectrodeBodyData> fixturesPoint = new List<ElectrodeBodyData>();
            ElectrodeBodyData dataItem;
            foreach (var item in sheet.ElectrodeNxObjects)
            {
                Body body = item as Body;
                //保证遍历到的电极都处于显示状态
                body.Unblank();
                Matrix3x3 matrix;
                dataItem = new ElectrodeBodyData();

                dataItem.ElectrodeNxObject = body;
                dataItem.Layer = body.Layer;
                // GetElectrodeBackM3x3 decides whether the body gets an entry; a body that fails
                // is still unblanked by the line above.
                if (CalcTools.GetElectrodeBackM3x3(body.Tag, out matrix))
                {
                    dataItem.BackM3x3 = matrix;
                    // The top orientation is the back matrix rotated 180 degrees about the Y axis.
                    // The WCS is moved to it so that the box below is measured in that frame.
                    matrix = CalcTools.GetYAxisRotate180(matrix);
                    dataItem.TopM3x3 = matrix;
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, matrix);
                    DetailedBox box = new DetailedBox(body.Tag, Tag.Null);
                    //夹持孔在LT的XY刀头位置

                    ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(body);
                    // The fixture point is the box centre in X and Y, with the X offset subtracted
                    // and the Y offset added, at the box's top Z. For example, MinX 10, length 40
                    // and offset X 5 give X = 10 + 20 - 5 = 25; MinY 0, width 20 and offset Y 3
                    // give Y = 13.
                    double[] midPoint = new double[] { box.WcsMinX+box.WcsLength/2- attr.Fixture_Center_Offset_X 
                       , box.WcsMinY +box.WcsWidth/2+ attr.Fixture_Center_Offset_Y
                        , box.WcsMaxZ};

                    double[] pt = CalcTools.GetAbsPoint(midPoint);
                    dataItem.Pt3 = new Point3d(pt[0], pt[1], pt[2]);

                    // Bodies with no back matrix get no data entry and are left out of sorting.
                    // When at least one body qualifies, the others drop out of the sheet, so
                    // InitElectrodeBody's dictionary lookup finds every remaining body.
                    sheet.ElectrodeNxObjectsData.Add(item, dataItem);
                    fixturesPoint.Add(dataItem);  //先把数据存储到子类里(避免冗余数据)
                }
            }

            // Sorting uses the sheet's part orientation. Bodies without an entry are dropped from
            // ElectrodeNxObjects when at least one body has one.
            if (fixturesPoint.Count > 0)
            {
                //夹持
                fixturesPoint.Sort(new NxEleBodyPositionCompare(sheet.SheetCoordinates.PartM3x3));
                sheet.ElectrodeNxObjects.Clear();
                foreach (var item in fixturesPoint)
                {
                    sheet.ElectrodeNxObjects.Add(item.ElectrodeNxObject);
                }
                hiden.AddRange(sheet.ElectrodeNxObjects);
                hiden.RemoveAt(0);
            }

            // Puts the WCS back on the sheet frame after the per-body top frames.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            foreach (var item in hiden)
            {
                sheet.EraseObjects.Add(item as DisplayableObject);
            }

            /*  同一图层上的非本图纸电极实体全部要隐藏，保证在后续的布局步骤中为隐藏状态 */
            sheet.MainElectrodeLayer = fixturesPoint[0].Layer;
            // Needs at least one body with a back matrix, because fixturesPoint[0] is read just
            // before this loop. Any body on the main layer that is not in this sheet is erased.
            foreach (Body body in DisplayPart.Bodies.ToArray())
            {
                if (body.Layer != sheet.MainElectrodeLayer)
                {
                    continue;
                }
                if (!sheet.ElectrodeNxObjects.Contains(body))
                {
                    sheet.EraseObjects.Add(body);
                }
            }
            //补充
            dataItem = fixturesPoint[0];
            // The main body's top matrix and fixture point drive the view matrix and the CNC
            // point, where the assembly variant uses the component's own position.
            sheet.SheetCoordinates.ElectrodeM3x3 = dataItem.TopM3x3;
            sheet.SheetCoordinates.InitViewMatrix();
            sheet.ElectrodeCNCPoint = dataItem.Pt3;
        }
        /// <summary>
        /// Fills one ElectrodeCoordinate per sorted body, using the body tag itself. It looks up
        /// the BackM3x3 that InitElectrodes stored for the body and numbers the notes C1, C2 and so
        /// on, then runs the base step.
        /// </summary>
        protected override void InitElectrodeBody(SheetData sheet)
        {
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            int i = 1;
            foreach (var item in sheet.ElectrodeNxObjects)
            {
                ElectrodeCoordinate dataItem = new ElectrodeCoordinate(sheet);
                sheet.ElectrodeCoordinates.Add(dataItem);
                //电极直接是创建的实体在装配下
                Body body = item as Body;
                Tag eleBodyTag = body.Tag;

                sheet.ElectrodeBodyTags.Add(eleBodyTag);

                //存在定位点取存在的
                dataItem.ExistedPointTag = GetEleCenterPointTag(body);

                // Every locating point found is collected in AllElectrodePointTags. Only the first
                // sorted body's point may stay displayed; the points of later bodies are added to
                // EraseObjects.
                if (dataItem.ExistedPointTag != Tag.Null)
                {
                    AllElectrodePointTags.Add(dataItem.ExistedPointTag);
                    if (item != sheet.ElectrodeNxObjects[0])
                    {
                        TaggedObject json = ufs.GetObjectManager().GetTaggedObject(dataItem.ExistedPointTag);
                        sheet.EraseObjects.Add(json as DisplayableObject);    //首个的存在定位点可以是显示状态，其他的需要在Erase列表中
                    }
                }
                // The stored back matrix supplies BackMatrix and, when a cylinder datum face is
                // found, DatumFaceMatrix as well.
                ElectrodeBodyData backMatrix = sheet.ElectrodeNxObjectsData[item];

                dataItem.ElectrodeNXObject = body;
                dataItem.BackMatrix = backMatrix.BackM3x3;
                dataItem.ElectrodeBodyTag = eleBodyTag;
                dataItem.ChamferNoteName = string.Format("{0}{1}", "C", i);
                dataItem.DimensionNoteName = dataItem.ChamferNoteName;

                GetDatumFaceShape(dataItem);
                if (dataItem.CylinderFaceTag != Tag.Null)
                {
                    dataItem.DatumFaceMatrix = backMatrix.BackM3x3;
                }
                i++;
            }
            base.InitElectrodeBody(sheet);
        }

        /// <summary>
        /// 获取电极中心点数据
        /// <para>电极所在的组中有两个对象时，取其中除电极本体之外的点</para>
        /// </summary>
        /// <param name="electrodeBody"></param>
        private Tag GetEleCenterPointTag(Body electrodeBody)
        {
            // Returns the Point that shares a two-member group with the body. A body with no
            // group, a group of any other size, or a partner that is not a Point gives Tag.Null.
            Tag groupTag = Tag.Null;
            ufs.Group.AskGroupOfTag(electrodeBody.Tag, out groupTag);//如果是没有创建组的，则askgroupofTag为null；赋予给电极的组都有数量2
            if (groupTag != Tag.Null)
            {
                Tag[] notEleBodyTags;
                int numObjs;
                ufs.Group.AskGroupData(groupTag, out notEleBodyTags, out numObjs);
                // For example, a group of {body, point} returns the point, while {body, point,
                // point} returns Tag.Null because only groups of exactly two are examined.
                if (numObjs == 2)
                {
                    foreach (var item in notEleBodyTags)
                    {
                        var nxObj = ufs.GetObjectManager().GetTaggedObject(item);
                        //数量为2，必有电极本体，排除电极本体，另外不是点的在这里不用管
                        if (item != electrodeBody.Tag && (nxObj as Point) != null)
                        {
                            return item;
                        }
                    }
                }
            }
            return Tag.Null;
        }
        #endregion
    }
}
