/*
 * Builds electrode drawing data in assembly mode, where electrodes and workpieces are components
 * directly under the display part's root component. Sheets are grouped by Electorde_ID, taken from
 * the current selection when one exists and otherwise from visible root children. Workpiece
 * loading records the workpiece components' layers and names, and fills HideParts with other
 * components that share those layers or are blanked. For each sheet, InitElectrodes sorts the
 * electrode components by position and makes the first one the main electrode, and it fills
 * SheetCoordinates. InitElectrodeBody then reads SheetCoordinates, maps each prototype's electrode
 * body and centre point to occurrence tags, and hands over to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtImsLibrary;
using MtNxHelper.ElectrodeBase;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using static MtNxHelper.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// Assembly variant of ElectrodeDrawingData in which every electrode and workpiece is a
    /// Component whose geometry lives in its prototype Part.
    /// </summary>
    public class ElectrodeDrawingDataAssemble : ElectrodeDrawingData
    {
        /// <summary>
        /// Layer status value that this class treats as hidden: components on a layer that UF
        /// Layer.AskStatus reports with this value are skipped by every scan here.
        /// </summary>
        private const int HiddenLayerStatus = 4;
        /// <summary>
        /// Layer searched inside each electrode prototype, both for the electrode body (GetEleBody)
        /// and for the centre point (GetEleCenterPoint).
        /// </summary>
        private const int ElectrodeBodyLayer = 1;

        public ElectrodeDrawingDataAssemble() : base()
        {

        }

        #region 获取电极明细图纸数据

        /// <summary>
        /// Returns null only when nothing is selected and the display part has no root component;
        /// in every other case it returns a list, which may be empty.
        /// </summary>
        public override List<SheetData> GetElectrodeSheets()
        {
            Dictionary<string, SheetData> sheetDic = new Dictionary<string, SheetData>();

            //优先判断是否从选择电极接口打开，且选择集已有选择对象，如有与选择集选择对象入列
            int num_selected = NXOpen.UI.GetUI().SelectionManager.GetNumSelectedObjects();
            // A non-empty selection takes precedence, so the assembly is not scanned even if the
            // selection holds no electrodes.
            if (num_selected != 0)
            {
                for (int i = 0; i < num_selected; i++)
                {
                    NXObject nx_obj = (NXObject)NXOpen.UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
                    // Selected objects that are not components are ignored, so a selection of
                    // bodies alone yields an empty list.
                    if (!(nx_obj is Component))
                    {
                        continue;
                    }
                    ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(nx_obj);
                    if (!ElectrodeEnums.Contains(attr.Object_Type))
                    {
                        continue;
                    }

                    // The first component seen for an ID creates the sheet from its own
                    // attributes, and later ones are only appended; for example, three copies of
                    // ID E1 give one sheet holding three components in selection order.
                    if (!sheetDic.ContainsKey(attr.Electorde_ID))
                    {
                        SheetData sheet = new SheetData(attr, this);
                        sheet.ElectrodeNxObjects.Add(nx_obj);
                        sheetDic.Add(attr.Electorde_ID, sheet);
                    }
                    else
                    {
                        sheetDic[attr.Electorde_ID].ElectrodeNxObjects.Add(nx_obj);
                    }
                }
            }
            else    //没有选择集，则去主组件找自动选项
            {
                if (DisplayPart.ComponentAssembly.RootComponent == null)
                    return null;
                // Only direct children of the root are visited, so electrodes nested in
                // sub-assemblies are not found.
                foreach (Component subElements in DisplayPart.ComponentAssembly.RootComponent.GetChildren())
                {
                    // Suppressed, blanked and prototype-less children are rejected before the
                    // layer status is asked.
                    if (!subElements.IsSuppressed && subElements.Prototype != null
                        && !subElements.IsBlanked)
                    {
                        int status = 0;
                        UFSession.GetUFSession().Layer.AskStatus(subElements.Layer, out status);
                        if (status == HiddenLayerStatus)
                        {
                            continue;
                        }
                        ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(subElements);
                        if (ElectrodeEnums.Contains(attr.Object_Type))
                        {
                            if (!sheetDic.ContainsKey(attr.Electorde_ID))
                            {
                                SheetData sheet = new SheetData(attr, this);
                                sheet.ElectrodeNxObjects.Add(subElements);
                                sheetDic.Add(attr.Electorde_ID, sheet);
                            }
                            else
                            {
                                sheetDic[attr.Electorde_ID].ElectrodeNxObjects.Add(subElements);
                            }
                        }

                    }
                }
            }
            return sheetDic.Values.ToList();
        }


        #endregion

        #region 获取工件信息

        /// <summary>
        /// Collects non-electrode children of the work part's root that are not blanked or
        /// suppressed, sit on a layer not reported as hidden, and have a Part prototype. Returns
        /// false when the root is missing or nothing qualifies. Workpiece is not reset here, so
        /// LoadWorkpiece appends to whatever it already holds.
        /// </summary>
        public override bool GetPartsObjects()
        {
            Part workpart = Session.GetSession().Parts.Work;//判断工件图层,选择集是否重复打开
            if (workpart.ComponentAssembly.RootComponent == null)
                return false;
            List<Component> parts = new List<Component>();
            foreach (Component subElements in workpart.ComponentAssembly.RootComponent.GetChildren())
            {
                if (PropertyTool.IsElectrode(subElements))
                    continue;
                int status = 0;
                UFSession.GetUFSession().Layer.AskStatus(subElements.Layer, out status);
                if (status == HiddenLayerStatus ||
                    subElements.IsBlanked || subElements.IsSuppressed)
                {
                    continue;
                }
                if (subElements.Prototype != null && subElements.Prototype is Part)
                {
                    parts.Add(subElements);
                }
            }
            if (parts.Count == 0)
            {
                return false;
            }
            LoadWorkpiece(parts);
            return true;
        }

        /// <summary>
        /// Appends the components to Workpiece.PartNXobjects and records each distinct layer and
        /// display name. A second pass fills HideParts, and the last step gets the steel body tags.
        /// The first loop must finish first, because the second pass reads both PartNXobjects and
        /// PartLayers.
        /// </summary>
        private void LoadWorkpiece(List<Component> partObjs)
        {
            List<NXObject> partsNXObjs = Workpiece.PartNXobjects;
            List<NXObject> hiddenParts = new List<NXObject>();
            Part workpart = Session.GetSession().Parts.Work;
            foreach (Component subElements in partObjs)
            {
                partsNXObjs.Add(subElements);
                if (!Workpiece.PartLayers.Contains(subElements.Layer))
                {
                    Workpiece.PartLayers.Add(subElements.Layer);
                }
                if (!Workpiece.ComponentNames.Contains(subElements.DisplayName))
                {
                    Workpiece.ComponentNames.Add(subElements.DisplayName);
                }
            }

            // Looks at every other non-electrode root child on a layer not reported as hidden, to
            // decide which ones stay hidden during layout.
            foreach (Component subElements in workpart.ComponentAssembly.RootComponent.GetChildren())
            {
                if (partsNXObjs.Contains(subElements))
                {
                    continue;
                }
                int status = 0;
                UFSession.GetUFSession().Layer.AskStatus(subElements.Layer, out status);
                if (status == HiddenLayerStatus || PropertyTool.IsElectrode(subElements))
                {
                    continue;
                }

                //实际工作中发现，有时候客户端的做点或者不做点是不可控的，工件组件可能不会设置为隐藏
                //实际操作中最好是按工件显隐。按工作图层显隐，可能会误伤到不相干的元素
                if (Workpiece.PartLayers.Contains(subElements.Layer) || subElements.IsBlanked)
                {
                    // A component on any workpiece layer is hidden even when it is not a workpiece
                    // itself, as is any blanked component.
                    hiddenParts.Add(subElements);
                }
                if (subElements.IsBlanked)
                {
                    hiddenParts.Add(subElements);
                }

            }
            //进入非工件列表,保证后续操作阶段此部分永远为隐藏
            HideParts = hiddenParts;

            // Only Component entries are passed to GetSteelComponentsDataTags, although
            // PartNXobjects is typed as a general NXObject list.
            List<Component> nxObjs = new List<Component>();
            foreach (NXObject nx in partsNXObjs)
            {
                if (nx is Component)
                {
                    Component c = nx as Component;
                    nxObjs.Add(c);
                }
            }

            Workpiece.PartsBodyTags = CreateElectrodeBaseUtils.GetSteelComponentsDataTags(nxObjs.ToArray());

            // Makes the display part the work part again after the body tags are collected.
            PubTools.SetWorkPart(DisplayPart);
        }

        #endregion

        #region 手动选择零件、电极面板方法
        /// <summary>
        /// 手动选择零件，组装模式下只依据组件选择
        /// </summary>
        /// <returns></returns>
        public override bool ManualSelectPartsObjects()
        {
            SelectNxObjectClass selectNxObjectClass = new SelectNxObjectClass(null,SelectTypeEnum.Component);

            Tag[] selectNxTags = new Tag[0];
            selectNxTags = selectNxObjectClass.SelectNxObjects(ToolsRes.Please_select_a_component, ToolsRes.Please_select_a_component,false);

            // A cancelled or empty selection returns false before Workpiece is touched, so the
            // earlier workpiece data stays intact.
            if (selectNxTags == null || selectNxTags.Length == 0)
            {
                return false;
            }
            List<Component> partObjs = new List<Component>();

            foreach (Tag tag in selectNxTags)
            {
                Component nxObj = ufs.GetObjectManager().GetTaggedObject(tag) as Component;
                partObjs.Add(nxObj);
            }
            // Replacing WorkpieceData clears earlier layers, names and tags, because LoadWorkpiece
            // only appends to them.
            Workpiece = new WorkpieceData();
            LoadWorkpiece(partObjs);
            GetWorkpieceName();
            return true;
        }
        /// <summary>
        /// 手动选择电极
        /// </summary>
        /// <returns></returns>
        public override bool ManualSelectElectrodesObjects()
        {
            // Starts from the existing Sheets keyed by ID, so newly selected components merge into
            // matching sheets and unmatched ones add new sheets.
            Dictionary<string, SheetData> sheetDic = new Dictionary<string, SheetData>();

            foreach (var item in Sheets)
            {
                sheetDic.Add(item.Attribute.Electorde_ID, item);
                foreach (var nxObj in item.ElectrodeNxObjects)
                {
                    // Every electrode already on a sheet is blanked before the dialog opens, and
                    // nothing here unblanks it. InitElectrodes later unblanks the electrodes of
                    // the sheet it prepares.
                    ufs.Obj.SetBlankStatus(nxObj.Tag, UFConstants.UF_OBJ_BLANKED);
                }
            }
            SelectNxObjectClass selectNxObjectClass = new SelectNxObjectClass(null, SelectTypeEnum.Component);
            selectNxObjectClass.ExcludeNonSelect = ExcludeNonSelectEnum.NonElectrode;
            Tag[] selectNxTags = new Tag[0];
            selectNxTags = selectNxObjectClass.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes,false);

            // A cancel returns false with the blanking above still in effect and Sheets unchanged.
            if (selectNxTags == null || selectNxTags.Length == 0)
            {
                return false;
            }
            foreach (Tag tag in selectNxTags)
            {
                Component nxObj = ufs.GetObjectManager().GetTaggedObject(tag) as Component;

                ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(nxObj);

                if (!sheetDic.ContainsKey(attr.Electorde_ID))
                {
                    SheetData sheet = new SheetData(attr, this);
                    sheet.ElectrodeNxObjects.Add(nxObj);
                    // A new sheet takes the layer of its first selected component. InitElectrodes
                    // later overwrites MainElectrodeLayer with the layer of the first electrode
                    // after sorting.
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
        /// Prepares one sheet before drawing. It points the WCS at the sheet frame, orders the
        /// electrodes by position, and takes the first as the main electrode, which supplies
        /// ElectrodeM3x3, the CNC point and MainElectrodeLayer. Every other sheet electrode, plus
        /// every foreign component on the main layer, is marked for hiding. InitElectrodeBody
        /// relies on the SheetCoordinates set here.
        /// </summary>
        protected override void InitElectrodes(SheetData sheet)
        {

            // SheetCoordinates is built once from the part matrix and point, and later calls reuse
            // it.
            if (sheet.SheetCoordinates == null)
            {
                sheet.SheetCoordinates = new SheetCoordinatesData(PartM3x3, PartPoint);
            }
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);


            List<NXObject> hiden = new List<NXObject>();
            // With a single electrode no sorting happens and the hidden list stays empty.
            if (sheet.ElectrodeNxObjects.Count > 1)
            {
                //电极按位置排序
                List<Component> sorting = new List<Component>();
                foreach (var item in sheet.ElectrodeNxObjects)
                {
                    sorting.Add(item as Component);
                }
                // The comparer is given the sheet's part orientation, so which electrode comes
                // first depends on positions in that frame.
                sorting.Sort(new NxEleComponentPositionCompare(sheet.SheetCoordinates.PartM3x3));
                sheet.ElectrodeNxObjects.Clear();
                foreach (Component item in sorting)
                {
                    sheet.ElectrodeNxObjects.Add(item);
                    //保证遍历到的电极都处于显示状态
                    item.Unblank();
                }
                hiden.AddRange(sheet.ElectrodeNxObjects);
                // Only the first sorted electrode stays visible; for example, sorted [A, B, C]
                // gives hidden [B, C].
                hiden.RemoveAt(0);
            }
            // The same list object is assigned here, so the same-layer components added further
            // down also end up in HideElectrodeComponents.
            sheet.HideElectrodeComponents = hiden;   //电极隐藏项
            // Requires at least one electrode in the sheet, since index 0 is read whether or not
            // sorting ran.
            Component comp = sheet.ElectrodeNxObjects[0] as Component; //在排序的项中选择第一个电极
            comp.Unblank();
            comp.GetPosition(out Point3d point, out Matrix3x3 componentM3X3);

            sheet.SheetCoordinates.ElectrodeM3x3 = componentM3X3;
            sheet.SheetCoordinates.InitViewMatrix();
            sheet.ElectrodeCNCPoint = point;  //记录第一个电极的实体坐标
            sheet.MainElectrodeLayer = comp.Layer; //记录第一个电极的图层
            /*  同一图层上的非本图纸电极组件全部要隐藏，添加到隐藏项中，保证在后续的布局步骤中为隐藏状态 */

            foreach (Component item in DisplayPart.ComponentAssembly.RootComponent.GetChildren())
            {
                // Every root child on the main electrode's layer that is not one of this sheet's
                // electrodes is both hidden and erased.
                if (item.Layer != sheet.MainElectrodeLayer || sheet.ElectrodeNxObjects.Contains(item))
                {
                    continue;
                }
                hiden.Add(item);
                sheet.EraseObjects.Add(item);
            }

        }

        /// <summary>
        /// Walks the sorted electrodes and gives each one an ElectrodeCoordinate. For each, it
        /// finds the electrode body and centre point in the prototype and converts them to
        /// occurrence tags under the component. It stores the component matrix and numbers the
        /// notes, then runs the base step.
        /// </summary>
        protected override void InitElectrodeBody(SheetData sheet)
        {
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            int i = 1;
            foreach (var item in sheet.ElectrodeNxObjects)
            {
                ElectrodeCoordinate dataItem = new ElectrodeCoordinate(sheet);
                sheet.ElectrodeCoordinates.Add(dataItem);

                Component comp = item as Component;
                Part eleDataPart = comp.Prototype as Part;
                // The prototype becomes the work part while its body and points are read;
                // DisplayPart is restored after the loop.
                PubTools.SetWorkPart(eleDataPart);
                // Requires a body that is on ElectrodeBodyLayer and carries electrode properties,
                // because its Tag is read on the next line and GetEleBody returns null when there
                // is none.
                Body electrodeBody = GetEleBody(eleDataPart);
                // FindOccurrence maps the prototype body tag to its occurrence under this
                // component, and that occurrence tag is what the sheet stores.
                Tag eleBodyTag = ufs.Assem.FindOccurrence(comp.Tag, electrodeBody.Tag);
                sheet.ElectrodeBodyTags.Add(eleBodyTag);

                Point existedPoint = GetEleCenterPoint(eleDataPart, sheet);
                if (existedPoint != null)
                {
                    dataItem.ExistedPointTag = ufs.Assem.FindOccurrence(comp.Tag, existedPoint.Tag);//获取Start点实际显示成为occ点
                }
                Matrix3x3 matrix;
                matrix = new Matrix3x3();
                CalcTools.GetEleComponentM3x3(comp, out matrix);

                dataItem.ElectrodeNXObject = comp;
                dataItem.BackMatrix = matrix;
                dataItem.ElectrodeBodyTag = eleBodyTag;

                // Names follow the sorted order, so the first electrode gets C1 and the third gets
                // C3; the chamfer note and the dimension note share the name.
                dataItem.ChamferNoteName = string.Format("{0}{1}", "C", i);
                dataItem.DimensionNoteName = dataItem.ChamferNoteName;

                GetDatumFaceShape(dataItem);
                // DatumFaceMatrix is set only when GetDatumFaceShape found a cylinder face.
                if (dataItem.CylinderFaceTag != Tag.Null)
                {
                    dataItem.DatumFaceMatrix = matrix;
                }

                i++;
            }
            PubTools.SetWorkPart(DisplayPart);
            base.InitElectrodeBody(sheet);
        }

        /// <summary>
        /// Returns the first body on ElectrodeBodyLayer that PropertyTool marks as an electrode, or
        /// null if none is found.
        /// </summary>
        private Body GetEleBody(Part part)
        {
            Body electrodeBody = null;
            foreach (Body body in part.Bodies.ToArray())
            {
                if (body.Layer == ElectrodeBodyLayer && PropertyTool.IsElectrode(body))
                {
                    electrodeBody = body;
                    break;
                }
            }
            return electrodeBody;
        }

        /// <summary>
        /// 获取电极中心点数据
        /// <para>优先取带有电极属性的点，否则取图层上的第一个点</para>
        /// </summary>
        /// <param name="part"></param>
        /// <param name="sheetData"></param>
        private Point GetEleCenterPoint(Part part, SheetData sheetData)
        {
            Point existedSheetPoint = null;
            List<Point> pointList = new List<Point>();
            foreach (Point point in part.Points.ToArray())
            {
                if (point.Layer == ElectrodeBodyLayer)
                {
                    pointList.Add(point);
                    if (PropertyTool.CheckPropertyExist(point, "Electorde_ID"))
                    {
                            existedSheetPoint = point;
                            break;
                    }
                }
            }

            // With no point carrying an Electorde_ID attribute, the first point on the layer is
            // used, or null if the layer has no points. The attribute's value is not compared with
            // the sheet.
            if (existedSheetPoint == null)
            {
                existedSheetPoint = pointList.FirstOrDefault();
            }

            return existedSheetPoint;
        }
        #endregion
    }
}
