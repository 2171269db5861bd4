/*
 * Collects electrode and mold data from the NX session for the electrode tools: project defaults,
 * non-electrode part bodies, the default coordinate system, picked electrodes, and electrode
 * groups with their drawing sheets. ElectrodeInfoEntrance holds the static entry points, which
 * read the display or work part, the current selection, or an interactive pick. ElectrodeBodyClass
 * gathers electrode bodies from the preselection or from the whole work part and groups them by
 * their Electorde_ID attribute. GetElectrodeGraphicDatas turns those groups into ElectrodeInfoData
 * records with matching sheets. ElectrodeExplorer hands those records to a form and then runs the
 * follow-up action picked there. Several methods behave differently when objects are already
 * selected in NX.
 */
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.ElectrodeInputOut;
using MtNxHelper.Utils;
using static MtNxHelper.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    public class ElectrodeInfoEntrance
    {
        /// <Summary>
        /// 获取模具信息参数
        /// </Summary>
        public static ElectrodeProjectInformaion GetElectrodeProjectInformaion()
        {
            // The project information is read from the display part, not the work part, so a work
            // part set to a component still yields the assembly's mold data.
            NXObject displayPart = Session.GetSession().Parts.Display;

            ElectrodeProjectInformaion ele = PropertyTool.GetProperty<ElectrodeProjectInformaion>(displayPart);

            // The stored property is used as is only when mold number, electrode prefix and
            // material are all non-empty. If any one is missing, every field is rebuilt from
            // configuration below, including the fields that were stored.
            if (ele != null && !string.IsNullOrEmpty(ele.Mold_Number) && !string.IsNullOrEmpty(ele.Electrode_Number_Prefix) && !string.IsNullOrEmpty(ele.Materials))
            {
                return ele;
            }
            ele = new ElectrodeProjectInformaion();
            SystemConfig config = ConfigData.Config;
            // Mold number and electrode prefix come from two configured regular expressions
            // applied to the display part's JournalIdentifier.
            ele.Mold_Number = MtNxHelper.Utils.PubTools.GetRegexByValue(displayPart.JournalIdentifier, config.RegularExpressionForMoldNumber);
            ele.Electrode_Number_Prefix = MtNxHelper.Utils.PubTools.GetRegexByValue(displayPart.JournalIdentifier, config.RegularExpressionForPartNumber);
            // Materials in the configuration can be separated by ";" or ",", and empty entries are
            // dropped. For example "P20;,H13" gives ["P20","H13"], so Materials becomes "P20". An
            // empty setting gives no entries, and the fallback "ST" is used.
            var materials = config.DefaultElectrodeBaseConfig.PartMaterialsBaseInformation.Split([";", ","], StringSplitOptions.RemoveEmptyEntries).ToList();
            ele.Materials = materials.Count > 0 ? materials[0] : "ST";
            ele.Tolerance = config.DefaultElectrodeBaseConfig.ElectrodeToleranceTemplates.FirstOrDefault()!.Name;
            // The component name is the electrode prefix plus the configured suffix. If no prefix
            // was matched, the name is the suffix alone.
            ele.Component_Name = ele.Electrode_Number_Prefix + ConfigData.Config.ElectrodeComponentSuffix;
            ele.Create_At = DateTime.Now;
            ele.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;           
            return ele;
            
        }
        /// <summary>
        /// 获取工作部件下的非电极实体
        /// </summary>
        public static PartBodyNamingData GetPartBodys()
        {
            UFSession ufs = UFSession.GetUFSession();
            var re = new PartBodyNamingData();
            // Walks every body of the work part and keeps only bodies that are not electrodes.
            // Bodies on a layer whose status is 4 are also skipped.
            foreach (Body item in Session.GetSession().Parts.Work.Bodies)
            {
                if (MtNxHelper.Utils.PropertyTool.IsElectrode(item))
                {
                    continue;
                }
                ufs.Layer.AskStatus(item.Layer, out int layerstatus);
                if (layerstatus == 4)
                {
                    continue;
                }
                // Each kept body is added to Bodys, but only named bodies add an entry to
                // BodysName. The two lists can therefore differ in length and are not matched by
                // index.
                re.Bodys.Add(item);
                if (!string.IsNullOrEmpty(item.Name))
                {
                    re.BodysName.Add(item.Name);
                }
            }
            // When no kept body has a name, or there are no bodies at all, the electrode prefix
            // from the project information becomes the single name. Callers always get at least
            // one name this way.
            if (re.BodysName.Count < 1)
            {
                ElectrodeProjectInformaion exinfo = GetElectrodeProjectInformaion();
                re.BodysName.Add(exinfo.Electrode_Number_Prefix);
            }

            return re;
        }

        /// <summary>
        /// 手动选择实体
        /// </summary>
        public static PartBodyNamingData MuaualSelectPartBodys()
        {
            UFSession ufs = UFSession.GetUFSession();
            var re = new PartBodyNamingData();
            // No filter procedure is passed, so any body can be picked, including electrode
            // bodies.
            SelectNxObjectClass SelectNxObjectClass = new(null, SelectTypeEnum.Body);
            Tag[] objs = new Tag[0];
            objs = SelectNxObjectClass.SelectNxObjects(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, true);
            // A cancelled or empty pick returns an empty result without the fallback name. Unlike
            // the path below, BodysName then stays empty.
            if (objs == null || objs.Length == 0)
            {
                return re;
            }
            foreach (var item in objs)
            {
                // Each selected tag is resolved to its NXOpen object and used as a Body.
                Body body = ufs.GetObjectManager().GetTaggedObject(item) as Body;
                re.Bodys.Add(body);
                if (!string.IsNullOrEmpty(body.Name))
                {
                    re.BodysName.Add(body.Name);
                }
            }
            // Same fallback as GetPartBodys: with no named body, the electrode prefix is used as
            // the only name.
            if (re.BodysName.Count < 1)
            {
                ElectrodeProjectInformaion exinfo = GetElectrodeProjectInformaion();
                re.BodysName.Add(exinfo.Electrode_Number_Prefix);
            }

            return re;
        }
        /// <summary>
        /// 获取模具的默认坐标系
        /// </summary>
        public static CartesianCoordinateSystem GetDefaultCoordinates()
        {
            CartesianCoordinateSystem re = null;
            // Temporary coordinate systems are ignored. The loop does not stop at the first match,
            // so if several systems carry Default_Coordinates set to true, the last one found is
            // returned. If none does, null is returned.
            foreach (CartesianCoordinateSystem item in Session.GetSession().Parts.Work.CoordinateSystems)
            {
                if (item.IsTemporary) { continue; }
                bool isDefault = false;
                object _value = MtNxHelper.Utils.PropertyTool.GetAttribute(item, "Default_Coordinates");
                if (_value != null)
                {
                    // The attribute value is used only when it exists, and it is unboxed as a
                    // bool.
                    isDefault = (bool)_value;

                }
                if (isDefault)
                {
                    re = item;
                }
            }
            return re;
        }
        /// <summary>
        /// 选择单个电极
        /// </summary>
        public static NXObject GetElectrodeNxobject()
        {
            // When objects are already selected, the first selected electrode is returned and no
            // prompt is shown. If none of the selected objects is an electrode, the method returns
            // null, also without prompting.
            int num = UI.GetUI().SelectionManager.GetNumSelectedObjects();
            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    TaggedObject obj = UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
                   
                    // The electrode test runs on the selected object's own tag, before a Brep is
                    // reduced to its first body. GetEleBodys does the reverse and reduces first.
                    if (!MtNxHelper.Utils.PropertyTool.IsElectrode(obj.Tag))
                    {
                        continue;
                    }
                    var tag= obj.Tag;
                    Brep brep = null;
                    if (obj is Component)
                    {
                        return obj as Component;
                    }
                    else if (obj is Body)
                    {
                        return obj as Body;
                    }
                    else if (obj is Brep)
                    {
                        // A selected Brep stands for its first body. A Brep with no bodies is
                        // passed over and the loop moves to the next selected object.
                        brep = obj as Brep;
                        var bs = brep.GetBodies();
                        if (bs != null && bs.Length > 0)
                        {
                            tag = bs[0].Tag;
                            return bs[0];
                        }
                    }
                   
                }
            }
            else
            {
                
            // With no preselection the user is prompted. The pick type follows the configured
            // management type: components when electrodes are managed as components, bodies
            // otherwise. FilterProc limits what can be picked.
            SelectTypeEnum select = SelectTypeEnum.Body;
            if (MtEntity.Config.ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Component)
            {
                select = SelectTypeEnum.Component;
            }
            SelectNxObjectClass SelectNxObjectClass = new(new UFUi.SelFilterFnT(FilterProc), select);
            Tag ele = SelectNxObjectClass.SelectNxObject(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);
            // A cancelled pick comes back as Tag.Null and gives null.
            if (ele == Tag.Null)
            {
                return null;
            }
            return NXObjectManager.Get(ele) as NXObject;
            }
            return null;
        }
        /// <summary>
        /// 选择工作部件下的电极实体
        /// </summary>
        public static List<Tag> GetElectrodeBodyTags()
        {
            // By default the third selection argument is false.
            return GetElectrodeBodyTags(false);
        }

        public static List<Tag> GetElectrodeBodyTags(bool onlyWorkPart)
        {
            List<Tag> eleTags = [];
            SelectTypeEnum select = SelectTypeEnum.Body;
            // No filter procedure is set, so the selection is not limited to electrodes. Callers
            // receive whatever bodies the user picked, as tags.
            SelectNxObjectClass ufsel = new(null, select);
            eleTags = ufsel.SelectNxObjects(
                ToolsRes.Please_select_electrodes,
                ToolsRes.Please_select_electrodes, onlyWorkPart).ToList();
            return eleTags;
        }
        /// <summary>
        /// Selection filter callback used by GetElectrodeNxobject. It accepts an object only if it
        /// is a Component or a Body and is also marked as an electrode; everything else is
        /// rejected.
        /// </summary>
        private static int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
        {
            TaggedObject tc = NXObjectManager.Get(_object);
            if (tc is Component || tc is Body)
            {
                if (MtNxHelper.Utils.PropertyTool.IsElectrode(_object)) { return UFConstants.UF_UI_SEL_ACCEPT; }
            }
            return UFConstants.UF_UI_SEL_REJECT;
        }
        public static Dictionary<string, List<Body>> GetElectrodeBodysDics()
        {
            // Uses a fresh ElectrodeBodyClass with its default settings: grouping over the whole
            // work part, same-layer matching on, and blanked bodies not skipped.
            ElectrodeBodyClass electrodeBodyClass = new();
            return electrodeBodyClass.GetElectrodeBodysDics();
        }
        /// <summary>
        /// 通过电极id获取已经创建的电极图纸信息
        /// </summary>
        public static List<ElectrodeInfoData> GetElectrodesPartCreated()
        {
            List<ElectrodeInfoData> re = GetElectrodeGraphicDatas();
            List<ElectrodeInfoData> returnre = new();
            foreach
                (ElectrodeInfoData item in re)
            {
                // A PartCreated value of DateTime.MinValue means no electrode part is recorded,
                // and such entries are left out of the result.
                if (item.PartCreated != DateTime.MinValue)
                {
                    if (item.ElectrodePart == null)
                    {
                        // A part already loaded in the session is reused. Only when none matches
                        // the stored file path is the file opened. The load status from Open is
                        // not checked here.
                        item.ElectrodePart = PubTools.GetPart(item.ElectrodePartFilePath);
                    }
                    if (item.ElectrodePart == null)
                    {
                        item.ElectrodePart = Session.GetSession().Parts.Open(item.ElectrodePartFilePath, out PartLoadStatus error);
                    }

                    returnre.Add(item);
                }
            }
            return returnre;
        }

        /// <summary>
        /// 选择电极的part文件
        /// </summary>
        public static List<ElectrodeInfoData> GetElectrodesPartFile()
        {
            List<ElectrodeInfoData> returnre = new();

            string file = string.Empty;

            // The work part's folder becomes the dialog's starting folder. With no work part, the
            // dialog opens in its default location.
            if (Session.GetSession().Parts.Work != null)
            {
                file = Session.GetSession().Parts.Work.FullPath;
            }

            OpenFileDialog fileDialog = new();
            fileDialog.Multiselect = true;

            if (!string.IsNullOrEmpty(file))
            {
                FileInfo fileInfo = new(file);
                fileDialog.InitialDirectory = fileInfo.DirectoryName;
            }

            fileDialog.Filter = "part files (*.prt)|*.prt";


            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                foreach (string item in fileDialog.FileNames)
                {
                    // Each chosen file is looked up among loaded parts by exact path text before
                    // being opened. A path that differs only in letter case is not matched and
                    // leads to an Open call.
                    Part part = GetPart(item);
                    if (part == null)
                    {
                        part = Session.GetSession().Parts.Open(item, out PartLoadStatus error);
                    }

                    // The record starts with empty strings for its constructor arguments. It then
                    // takes the chosen file path and the ElectrodeAttribute stored on the part.
                    ElectrodeInfoData dt = new("", "");
                    dt.SetElectrodePartFilePath(item);
                    dt.SetAttribute(MtNxHelper.Utils.PropertyTool.GetProperty<ElectrodeAttribute>(part));
                    dt.ElectrodePart = part;
                    returnre.Add(dt);
                }

            }


            return returnre;
        }
        public static Part GetPart(string file)
        {
            // Exact, case-sensitive comparison of FullPath. The first loaded part whose path
            // equals the given text is returned, and null means the part is not loaded.
            foreach (Part item in Session.GetSession().Parts)
            {
                if (item.FullPath == file)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取模胚下的所有电极
        /// </summary>
        public static List<ElectrodeInfoData> GetElectrodeGraphicDatas()
        {
            // The drawing sheets are copied once so that every electrode group can filter them by
            // name below: a sheet's name starts with its electrode id and "_".
            List<DrawingSheet> drawingSheets = [];
            foreach (DrawingSheet item in Session.GetSession().Parts.Display.DrawingSheets)
            {
                drawingSheets.Add(item);
            }
            List<ElectrodeInfoData> electrodeInfos = new();
            // Groups come from ElectrodeBodyClass, keyed by electrode id. The order of the records
            // follows the order in which each id was first met.
            Dictionary<string, List<Body>> electrodeBodysDics = GetElectrodeBodysDics();
            foreach (var dic in electrodeBodysDics)
            {
                // The first body of each group supplies the attributes for the whole electrode
                // record.
                var body = dic.Value[0];
                ElectrodeInfoData electrodeInfo = new(Session.GetSession().Parts.Display.FullPath,
                    Session.GetSession().Parts.Display.JournalIdentifier)
                {
                    Graphic = new()
                    {
                        Attribute = MtNxHelper.Utils.PropertyTool.GetProperty<ElectrodeAttribute>(body),
                        Bodys = dic.Value
                    },
                    Sheets = drawingSheets.Where(score => score.Name.StartsWith(dic.Key + "_")).ToList(),
                };

                electrodeInfos.Add(electrodeInfo);
            }

            return electrodeInfos;
        }

        public static void ElectrodeExplorer()
        {
            ElectrodeExplorerForm frm = new();
            frm.Data.Electrodes = GetElectrodeGraphicDatas();
            // InitData runs after Electrodes is assigned, so the form's data is built from the
            // freshly gathered groups.
            frm.Data.InitData();
            var dialogResult = frm.ShowDialog();
            var select = frm.SelectChange;
            if (dialogResult == DialogResult.OK)
            {
                // After OK, the part state saved by the form is restored for every action except
                // ElectrodeDrawing, which starts with the state left by the form. After Cancel it
                // is always restored.
                if (frm.AfterClosedOperate != ElectrodeExplorerForm.AfterClosedOperateEnum.ElectrodeDrawing)
                {
                    frm.Data.OriginalPartState.ToOrigianlState();
                }

                switch (frm.AfterClosedOperate)
                {
                    case ElectrodeExplorerForm.AfterClosedOperateEnum.None:
                        break;
                    case ElectrodeExplorerForm.AfterClosedOperateEnum.OpenPart:
                        // Opens the part chosen in the form as the display part. A part already in
                        // the session is only made the display part; otherwise it is opened by
                        // name as the display part.
                        Part part = MtNxHelper.Utils.PubTools.GetPart(frm.AfterClosedOpenPartName);
                        if (part != null)
                        {
                            MtNxHelper.Utils.PubTools.SetDisPlay(part);

                        }
                        else
                        {
                            var ss = Session.GetSession().Parts.OpenDisplay(frm.AfterClosedOpenPartName, out PartLoadStatus status);
                        }
                        break;
                    case ElectrodeExplorerForm.AfterClosedOperateEnum.PostProcess:                     
                        // Switches to the manufacturing application, creates a CAM session, and
                        // creates a "mill_planar" setup in the work part, in that order. This
                        // happens before the batch post-process form is shown.
                        NXOpenAPI.NoUI_ToUG_APP_MANUFACTURING();
                        Session.GetSession().CreateCamSession();
                        Session.GetSession().Parts.Work.CreateCamSetup("mill_planar");
                        BatchPostProcessForm batchPostProcessForm = new()
                        {
                            MakeElectrodesPart = frm.Data.DisplayPart,
                            TopLevel = true,
                            Electrodes = frm.Data.SelectElectrodesTo
                        };                        
                        // Shown without waiting, so ElectrodeExplorer returns while this form
                        // stays open. The same applies to the check-point form below.
                        batchPostProcessForm.Show();
                        break;
                    case ElectrodeExplorerForm.AfterClosedOperateEnum.CheckPoint:
                        BatchCheckPointForm batchCheckPointForm = new()
                        {
                            MakeElectrodesPart = frm.Data.DisplayPart,
                            TopLevel = true,
                            Electrodes = frm.Data.SelectElectrodesTo
                        };
                        batchCheckPointForm.Show();
                        break;
                    case ElectrodeExplorerForm.AfterClosedOperateEnum.EditInformation:
                        EditElectrodeInformation.Main(frm.Data.SelectElectrodesTo);
                        break;
                    case ElectrodeExplorerForm.AfterClosedOperateEnum.ElectrodeDrawing:
                        MtNxHelper.ElectrodeDrawing.ElectrodeDrawing.Main();
                        break;
                    case ElectrodeExplorerForm.AfterClosedOperateEnum.EDMDirection:
                        // The EDM direction is edited only when the form left a body for it.
                        // Otherwise this action does nothing.
                        if (frm.EDMDirectionBody != null)
                        {
                            MtNxHelper.ElectrodeBase.EditElectrodeEDMDirection.EditElectrodeEDMDirByObj(
                                frm.EDMDirectionBody);
                        }
                        break;
                    default:
                        break;
                }
                
            }
            else
            {
                frm.Data.OriginalPartState.ToOrigianlState();
            }
        }
    }
    /// <summary>
    /// Gathers electrode bodies and groups them by electrode id. The properties below decide where
    /// the bodies come from and which bodies go into each group.
    /// </summary>
    public class ElectrodeBodyClass
    {
        /// <summary>
        /// When true, groups are built only from the gathered bodies. When false, each group is
        /// built by searching every body of the work part.
        /// </summary>
        public bool IsSelectEleNumberDraw { get; set; } = false;
        /// <summary>
        /// When true, a group holds only bodies on the same layer as the first body found with that
        /// id.
        /// </summary>
        public bool IsSameLayer { get; set; } = true;
        /// <summary>
        /// When true, bodies that are blanked or on a layer with status 4 are left out, as
        /// described in GetEleBodys.
        /// </summary>
        public bool IsSelectVisible { get; set; } = false;
        private UFSession ufs { get;  set; } = UFSession.GetUFSession();
        public ElectrodeBodyClass() { }
        public Dictionary<string, List<Body>> GetElectrodeBodysDics()
        {

            Dictionary<string, List<Body>> GroupName_Bodys = [];
            // The first body met for each id fixes the group, and later bodies with that id are
            // skipped as keys. For example, with E1 on layer 10 first and E1 on layer 20 later,
            // and IsSameLayer true, group E1 holds only the layer-10 bodies.
            List<Body> eles = GetEleBodys();
            if (IsSelectEleNumberDraw)
            {
                foreach (var item in eles)
                {
                    string id = GetElectrodeId(item);
                    if (!GroupName_Bodys.ContainsKey(id))
                    {
                        GroupName_Bodys.Add(id, GetSelectIdenticalBody(item, id, eles));
                    }

                }
            }
            else
            {
                foreach (var item in eles)
                {
                    string id = GetElectrodeId(item);
                    if (!GroupName_Bodys.ContainsKey(id))
                    {

                        // GetIdenticalBody also names every unnamed matching body after its id, so
                        // this path can change body names in the work part.
                        GroupName_Bodys.Add(id, GetIdenticalBody(item, id));
                    }

                }
            }

            return GroupName_Bodys;
        }

        private List<Body> GetEleBodys()
        {
            // The result depends on the current NX selection. With nothing selected, the whole
            // work part is scanned; otherwise only the selected objects are used.
            int slindex = UI.GetUI().SelectionManager.GetNumSelectedObjects();
            List<Body> rlts = new();
            if (slindex < 1)
            {

                Body[] eles = Session.GetSession().Parts.Work.Bodies.ToArray();
                foreach (var item in eles)
                {
                    if (!MtNxHelper.Utils.PropertyTool.IsElectrode(item)) { continue; }
                    ufs.Layer.AskStatus(item.Layer, out int layerstatus);
                    // In the scan path, bodies on status-4 layers are always skipped. Blanked
                    // bodies are skipped only when IsSelectVisible is set. Bodies with an owning
                    // component are also left out.
                    if (layerstatus == 4 || IsSelectVisible && item.IsBlanked) { continue; }
                    if (item.OwningComponent != null) { continue; }
                    rlts.Add(item);
                }


            }
            else
            {
                for (int i = 0; i < slindex; i++)
                {
                    TaggedObject obj = UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
                    var tag = obj.Tag;
                    Brep brep = null;
                    // A selected Brep is replaced by its first body before the electrode test.
                    // That test is then made on the body's tag, not on the Brep's.
                    if (obj is Brep)
                    {
                        brep = obj as Brep;
                        var bs = brep.GetBodies();
                        if (bs != null && bs.Length > 0)
                        {
                            tag = bs[0].Tag;
                            obj = bs[0];
                        }
                    }
                    if (!MtNxHelper.Utils.PropertyTool.IsElectrode(tag)) { continue; }
                    if (obj is Component || !(obj is Body))
                    {
                        continue;
                    }
                    Body tc = obj as Body;
                    // In the selection path, the layer status is checked only when IsSelectVisible
                    // is set, and blanked state is not checked at all.
                    if (IsSelectVisible)
                    {
                        ufs.Layer.AskStatus(tc.Layer, out int layerstatus);
                        if (layerstatus == 4) { continue; }
                    }
                    rlts.Add(tc);


                }
            }
            return rlts;
        }
        private List<ElectrodeSingleBodyData> GetSingleBody(List<TaggedObject> SelectElectrodes)
        {
            List<ElectrodeSingleBodyData> re = new List<ElectrodeSingleBodyData>();
            if (SelectElectrodes != null)
            {
                List<int> layers = new List<int>();
                // Each entry of the given list is treated as a Body. The layers of the listed
                // bodies that have no owning component are collected without duplicates.
                foreach (Body item in SelectElectrodes)
                {
                    if (item.OwningComponent != null) { continue; }
                    if (!layers.Contains(item.Layer))
                    {
                        layers.Add(item.Layer);
                    }
                }
                foreach (var item in layers)
                {
                    // Every body on the collected layers is picked up, not only the listed ones.
                    // So one selected body brings in all electrode bodies on its layer.
                    foreach (NXObject layerObj in Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(item))
                    {
                        if (layerObj is not Body) { continue; }
                        ElectrodeAttribute attr = PropertyTool.GetProperty<ElectrodeAttribute>(layerObj);
                        // Bodies count when their attribute type is Electrode, ElectrodeBody,
                        // ElectrodeSimple or Dandrite.
                        if (attr.Object_Type == ObjectTypeEnum.Electrode ||
                            attr.Object_Type == ObjectTypeEnum.ElectrodeBody ||
                            attr.Object_Type == ObjectTypeEnum.ElectrodeSimple ||
                            attr.Object_Type == ObjectTypeEnum.Dandrite)
                        {

                            ElectrodeSingleBodyData ele = new((Body)layerObj, attr);
                            re.Add(ele);
                        }
                    }
                }
            }
            else
            {
                // A null list means the whole work part is searched, with the same four types and
                // with occurrence bodies excluded.
                Body[] eles = Session.GetSession().Parts.Work.Bodies.ToArray();
                foreach (Body item in eles)
                {
                    if (item.OwningComponent != null) { continue; }
                    var attribute = PropertyTool.GetProperty<ElectrodeAttribute>(item);
                    if (attribute.Object_Type == ObjectTypeEnum.Electrode ||
                            attribute.Object_Type == ObjectTypeEnum.ElectrodeBody ||
                            attribute.Object_Type == ObjectTypeEnum.ElectrodeSimple ||
                            attribute.Object_Type == ObjectTypeEnum.Dandrite)
                    {
                        ElectrodeSingleBodyData attr = new(item, attribute);
                        re.Add(attr);
                    }
                }
            }

            var com = new ElectrodeleComparer();
            // The grouping in GetAllElectrodes merges only neighbouring entries with the same id.
            // It therefore relies on this sort placing equal ids next to each other.
            re.Sort(com);
            return re;
        }
        public List<ElectrodeleBodyData> GetAllElectrodes(List<TaggedObject> SelectElectrodes)
        {
            List<ElectrodeleBodyData> electrodeBodyDatas = new List<ElectrodeleBodyData>();
            var list = GetSingleBody(SelectElectrodes);
            var rangname = string.Empty;
            foreach (var item in list)
            {
                // The running id starts as an empty string, so the first body always starts a
                // new group, whatever its id.
                if (electrodeBodyDatas.Count == 0 || item.Attribute.Electorde_ID != rangname)
                {
                    rangname = item.Attribute.Electorde_ID;
                    var bodys = new List<Body>();
                    bodys.Add(item.Body);
                    var dt = new ElectrodeleBodyData(bodys, item.Attribute);
                    electrodeBodyDatas.Add(dt);
                    // The group's layer is taken from its first body, even if later bodies in the
                    // group are on other layers.
                    dt.Layer = item.Body.Layer;
                }
                else
                {
                    // Bodies with the same id as the previous one are added to the most recent
                    // group.
                    electrodeBodyDatas.Last().Bodys.Add(item.Body);
                }
            }
            return electrodeBodyDatas;
        }
        /// <summary>
        /// Same grouping as the overload above, run over all electrode bodies of the work part.
        /// </summary>
        public List<ElectrodeleBodyData> GetAllElectrodes()
        {
            List<ElectrodeleBodyData> electrodeBodyDatas = new List<ElectrodeleBodyData>();
            var list = GetSingleBody(null);
            var rangname = string.Empty;
            foreach (var item in list)
            {
                if (electrodeBodyDatas.Count == 0 || item.Attribute.Electorde_ID != rangname)
                {
                    rangname = item.Attribute.Electorde_ID;
                    var bodys = new List<Body>();
                    bodys.Add(item.Body);
                    var dt = new ElectrodeleBodyData(bodys, item.Attribute);
                    electrodeBodyDatas.Add(dt);
                    dt.Layer = item.Body.Layer;
                }
                else
                {
                    electrodeBodyDatas.Last().Bodys.Add(item.Body);
                }
            }
            return electrodeBodyDatas;
        }
        /// <summary>
        /// Picks from the given list the bodies on tc's layer whose id equals eleid. With tc itself
        /// in the list, the result includes tc.
        /// </summary>
        private List<Body> GetSelectIdenticalBody(Body tc, string eleid, List<Body> Selects)
        {
            List<Body> bodys = new List<Body>();
            List<int> layers = new List<int>();
            foreach (Body ndObj in Selects)
            {
                if (ndObj.Layer != tc.Layer) { continue; }
                var id = GetElectrodeId(ndObj);
                if (id == eleid)
                {
                    bodys.Add(ndObj);
                }

            }
            return bodys;
        }
        private List<Body> GetIdenticalBody(Body tc, string eleid)
        {
            List<Body> bodys = new List<Body>();
            // Searches all bodies of the work part, not just electrodes gathered earlier. Any body
            // carrying the same Electorde_ID value matches.
            Body[] Selects = Session.GetSession().Parts.Work.Bodies.ToArray();
            foreach (Body ndObj in Selects)
            {
                if (IsSameLayer && ndObj.Layer != tc.Layer) { continue; }
                var id = GetElectrodeId(ndObj);
                if (id == eleid && (ndObj.Layer == tc.Layer || !IsSameLayer))
                {
                    // A matching body without a name gets the electrode id as its name.
                    if (string.IsNullOrEmpty(ndObj.Name))
                    {
                        ndObj.SetName(id);
                    }

                    bodys.Add(ndObj);
                }
            }
            return bodys;
        }

        /// <summary>
        /// Returns the raw Electorde_ID attribute read as a string. This value is the grouping key
        /// in GetElectrodeBodysDics.
        /// </summary>
        private string GetElectrodeId(NXObject obj)
        {
            ElectrodeAttribute attribute = new ElectrodeAttribute();
            return (string)PropertyTool.GetAttribute(obj, "Electorde_ID");
        }
        public void GetAllElectrode()
        {

        }
    }
}
