/*
 * Drives an NX Block Styler dialog where the user reviews and adjusts electrode drawing settings
 * for each workpiece. Each ElectrodeDrawingData in Data.DrawingDatas becomes a top-level tree node
 * with one child node per SheetData, and two dictionaries map nodes back to those objects.
 * Selecting a node records the clicked node, its workpiece node and that workpiece's drawing data
 * in shared fields. It also enables the edit buttons, highlights the node's objects and moves the
 * display part's WCS to the workpiece's stored coordinate system. The button branches of update_cb
 * then act on that current data, while widget values are copied into Data and ContactSurfaceData
 * both as each control changes and again in apply_cb.
 */
using MtEntity;
using MtEntity.Config;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeContactSurfaceAnalysis;
using MtNxHelper.ElectrodeInputOut;
using MtNxHelper.Entity;
using MtNxHelper.SelectObject;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// Dialog whose layout comes from DlxResource and whose labels come from ElectrodeDrawingRes.
    /// Data and ContactSurfaceData must be set before the dialog is shown, because LoadData reads
    /// both without null checks.
    /// </summary>
    class ElectrodeDrawingDialog : DialogBase
    {
        /// <summary>
        /// UF session used by Highlight to switch display highlighting on and off by object tag.
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();

        #region 变量
        /// <summary>
        /// Every widget field stays null until initialize_cb looks it up by block id, so these
        /// fields are usable only in the callbacks that run after initialization.
        /// </summary>
        ScrolledWindow scrolledWindow;//背景画布
        Tree tree_control0;//树形列表
        Button buttonNewDrawing;
        Button buttonSelectPart;//选择工件
        Button buttonSelectElectrode;
        Button buttonSelectExistCsys;
        Button buttonCsysAbsolute;
        Button buttonCoordinateRedirection;
        Button buttonWorkpieceRemark;
        Button buttonbuttonSpecifyZdatum;
        Button buttonSideSelection;
        Button buttonPlaneOfSymmety;
        Button buttonSpecifyAngleDimensions;
        ScrolledWindow scrolledWindow1;
        NXOpen.BlockStyler.Group group;
        StringBlock stringTemplate;
        Toggle toggleElectrodeDrawing;
        Toggle toggleAssemblyDrawing;
        Toggle toggleContactSurface;
        /// <summary>
        /// Member 0 ("Exact") corresponds to Data.FineGraphics true and member 1 ("Lightweight") to
        /// false, both when loading and when reading back.
        /// </summary>
        Enumeration enumViewAccuracy;
        Toggle toggleExportPDF;
        Toggle toggleUploadElectrodeData;
        NXOpen.BlockStyler.Group group2;
        ObjectColorPicker colorPickerElectrode;
        ObjectColorPicker colorPickerPart;
        NXOpen.BlockStyler.Label label0;
        Toggle togglePartSetColor;
        /// <summary>
        /// Its selected index is cast straight to ContactFaceTypeEnum, so the member order in the
        /// layout must match the enum's numeric values.
        /// </summary>
        Enumeration enumAnalysisType;

        /// <summary>
        /// Maps each child sheet node to its SheetData. Highlight and the delete menu use it to
        /// tell sheet nodes apart from workpiece nodes.
        /// </summary>
        Dictionary<NXOpen.BlockStyler.Node, SheetData> keyValues = new Dictionary<NXOpen.BlockStyler.Node, SheetData>();
        /// <summary>
        /// Maps each top-level workpiece node to its ElectrodeDrawingData. Nodes are added to
        /// exactly one of the two maps when they are created.
        /// </summary>
        Dictionary<NXOpen.BlockStyler.Node, ElectrodeDrawingData> keyDrawingDatas = new Dictionary<NXOpen.BlockStyler.Node, ElectrodeDrawingData>();

        /// <summary>
        /// The node the user last selected, either a workpiece or a sheet node; null when nothing
        /// is selected.
        /// </summary>
        NXOpen.BlockStyler.Node CurNode = null;
        /// <summary>
        /// Always the top-level workpiece node for the current selection, even when a sheet node
        /// was clicked. Button handlers write their column text to this node.
        /// </summary>
        NXOpen.BlockStyler.Node CurParentNode = null;

        /// <summary>
        /// 当前选择的Nodenode对应的生成电极图的数据
        /// </summary>
        ElectrodeDrawingData CurDwgData = null;


        /// <summary>
        /// 生成电极图数据
        /// </summary>
        public MultiElectrodeDrawingData Data { get; set; }

        /// <summary>
        /// Contact-surface analysis settings shared with the caller: colours, part colouring flag
        /// and analysis type are synchronised with the group2 widgets.
        /// </summary>
        public ElectrodeContactSurfaceAnalysisData ContactSurfaceData { get; set; }

        /// <summary>
        /// Configuration captured when the dialog object is built. It supplies the template list,
        /// the default template name and the forced-upload flag.
        /// </summary>
        SystemConfig config = ConfigData.Config;
        #endregion

        #region 数据加载方法
        /// <summary>
        /// 加载数据
        /// </summary> 
        private void LoadData()
        {   
            // Edit buttons start disabled and are enabled only once a tree node is selected, since
            // their handlers work on CurDwgData and CurParentNode.
            ChangeButtonEdit(false);

            // Converts the stored flag to an enum index: FineGraphics true selects 0, false
            // selects 1. GetSettingData and update_cb apply the reverse mapping.
            if (Data.FineGraphics)
            {
                enumViewAccuracy.GetProperties().SetEnum("Value", 0);
            }
            else
            {
                enumViewAccuracy.GetProperties().SetEnum("Value", 1);
            }

            // Column indices are fixed positions used by every later SetColumnDisplayText call: 0
            // name, 1 coordinate system name, 2 remark, 3 Z datum mark, 4 symmetry face count, 5
            // angle dimension mark. Columns must exist before LoadTreeData writes text into them.
            tree_control0.InsertColumn(0, "Name", 300);
            tree_control0.InsertColumn(1, "Coordinates", 145);
            tree_control0.InsertColumn(2, ElectrodeDrawingRes.Workpiece_Setting_Remark, 145);
            tree_control0.InsertColumn(3, ElectrodeDrawingRes.Specify_Z_datum, 80);
            tree_control0.InsertColumn(4, ElectrodeDrawingRes.Plane_of_symmetry, 80);
            tree_control0.InsertColumn(5, ElectrodeDrawingRes.Specify_Angle_Dimensions, 120);
            LoadTreeData();

            // Contact-surface values flow in both directions here. The contact toggle, part
            // colouring toggle and analysis type are read from the widgets' layout defaults into
            // the data, while the two colour ids are pushed from the data into the pickers.
            Data.UseContactSurface = toggleContactSurface.GetProperties().GetLogical("Value");
            colorPickerElectrode.GetProperties().SetIntegerVector("Value", new int[] { ContactSurfaceData.ElectrodeFaceColorID });
            colorPickerPart.GetProperties().SetIntegerVector("Value", new int[] { ContactSurfaceData.PartFaceColorID });
            ContactSurfaceData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
            ContactSurfaceData.ContactFaceType = (ContactFaceTypeEnum)(enumAnalysisType.GetProperties().GetEnum("Value"));

            // When the configuration requires uploading, the toggle is forced on and locked.
            // Otherwise it keeps its layout default, and Data.UploadElectrodeData follows it only
            // through update_cb or GetSettingData.
            if (config.UploadElectrodeData)
            {
                toggleUploadElectrodeData.GetProperties().SetLogical("Value", true);
                toggleUploadElectrodeData.GetProperties().SetLogical("Enable", false);
            }
            toggleExportPDF.GetProperties().SetLogical("Value", Data.ExportPDF);
        }

        /// <summary>
        /// 改变按钮编辑状态
        /// </summary>
        /// <param name="isEdit"></param>
        private void ChangeButtonEdit(bool isEdit)
        {
            // Switches all ten per-workpiece buttons together. buttonNewDrawing is not in this
            // set, so it stays usable with no selection.
            buttonSelectPart.Enable = isEdit;
            buttonSelectElectrode.Enable = isEdit;
            buttonSelectExistCsys.Enable = isEdit;
            buttonCsysAbsolute.Enable = isEdit;
            buttonCoordinateRedirection.Enable = isEdit;
            buttonPlaneOfSymmety.Enable = isEdit;
            buttonSideSelection.Enable = isEdit;
            buttonbuttonSpecifyZdatum.Enable = isEdit;
            buttonWorkpieceRemark.Enable = isEdit;
            buttonSpecifyAngleDimensions.Enable = isEdit;
        }

        /// <summary>
        /// 加载数据获得树形列表
        /// </summary>
        private void LoadTreeData()
        {
            // Adds one top-level node per drawing data in list order. It also rebuilds the tree
            // after DelAllNodes has emptied it and both maps.
            foreach (ElectrodeDrawingData item in Data.DrawingDatas)
            {
                LoadDwgDataToListView(item);
            }
        }

        /// <summary>
        /// 加载生成电极图数据到面板
        /// </summary>
        /// <param name="dwgData"></param>
        private void LoadDwgDataToListView(ElectrodeDrawingData dwgData)
        {
            // The node label is the workpiece's component names joined by commas; for example,
            // components A and B give "A,B".
            NXOpen.BlockStyler.Node node = tree_control0.CreateNode(string.Join(",", dwgData.Workpiece.ComponentNames));
            node.DisplayIcon = "Mt_Part_Q"; node.SelectedIcon = "Mt_Part_Q";
            tree_control0.InsertNode(node, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.Last);
            // Dictionary.Add throws on a duplicate key, which is why DelAllNodes clears the maps
            // before the tree is reloaded.
            keyDrawingDatas.Add(node, dwgData);
            node.SetColumnDisplayText(1, dwgData.WcsName);
            node.SetColumnDisplayText(2, dwgData.WorkpieceRemarkData.RemarkTypeString());
            // Columns 3 and 5 start blank on load. They get a tick only after the Z datum or angle
            // dimension button has been used for this workpiece.
            node.SetColumnDisplayText(3,""); 
            // Shows the number of symmetry faces already stored, for example "0" for a fresh
            // workpiece. ChangeButtonSelectFaceType refreshes it after face selection.
            node.SetColumnDisplayText(4, dwgData.Workpiece.SymmetryFaces.Count.ToString());
            node.SetColumnDisplayText(5, "");
            node.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);

            foreach (SheetData item in dwgData.Sheets)
            {
                LoadDataToListView(item, node);
            }
        }

        /// <summary>
        /// 加载图纸数据到列表
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="parentNode"></param>
        private void LoadDataToListView(SheetData sheet, NXOpen.BlockStyler.Node parentNode)
        { 
            // The label is the electrode ID. When one sheet covers several electrode objects the
            // count is appended, so three objects of "E1" show "E1 × 3", while a single object
            // shows just "E1".
            string name = sheet.Attribute.Electorde_ID;
            if (sheet.ElectrodeNxObjects.Count > 1)
            {
                name = name + " × " + sheet.ElectrodeNxObjects.Count.ToString();
            }
            NXOpen.BlockStyler.Node node = tree_control0.CreateNode(name);
            node.DisplayIcon = "Mt_Electrode_Create"; node.SelectedIcon = "Mt_Electrode_Create";
            tree_control0.InsertNode(node, parentNode, null, NXOpen.BlockStyler.Tree.NodeInsertOption.Last);
            keyValues.Add(node, sheet);
        }

        /// <summary>
        /// 重新设置节点的坐标系名称
        /// </summary>
        private void WcsNameDisplayUpdate()
        {
            // Compares by reference to find the node whose data is CurDwgData, then rewrites its
            // coordinate column. Every button that changes WcsName calls this afterwards.
            foreach (var item in keyDrawingDatas)
            {
                if (item.Value != CurDwgData)
                    continue;
                item.Key.SetColumnDisplayText(1, CurDwgData.WcsName);
            }
        }



        #endregion

        #region 回调方法
        /// <summary>
        /// 确定按钮方法
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // Copies every widget value into Data and ContactSurfaceData so the stored settings
            // match the dialog at apply time, then removes highlighting from the current node's
            // objects. Returns 0.
            GetSettingData();
            Highlight(false);
            return 0;
        }

        public override void dialogShown_cb()
        {
            // LoadData must come first because it builds the tree columns and nodes. LoadBaseData
            // then fills the template string and the electrode drawing toggle.
            LoadData();
            LoadBaseData();
        }

        private void LoadBaseData()
        {
            // Only the displayed template name is set here. When DrawingConfig is null it stays
            // null until the string changes or GetSettingData finds a config with the shown name.
            if (Data.DrawingConfig != null)
            {
                stringTemplate.GetProperties().SetString("Value", Data.DrawingConfig.Name);//设置
            }
            else
            {
                stringTemplate.GetProperties().SetString("Value", config.DefaultElectrodeDrawingConfigName);//设置
            }

            // The electrode drawing toggle is switched on each time the dialog is shown.
            // Data.UseElectrodeDrawing changes only when the toggle's own change callback runs.
            toggleElectrodeDrawing.GetProperties().SetLogical("Value", true);
        }

        /// <summary>
        /// 选择Z基准平面的坐标点
        /// </summary>

        private void SelectZDatumPoint()
        {
            // Hides the electrode layer before prompting the user for a point on the Z datum
            // plane.
            CurDwgData.HideElectrodeLayer();
            var point = SelectPointTools.PointSubfunction(ToolsRes.Select_the_point_of_the_Z_datum_plane);
            // A cancelled pick returns null and keeps any earlier point. So column 3 shows whether
            // a point is stored at all, not whether this particular pick succeeded.
            if (point != null)
                CurDwgData.ZDatumPoint = point;
            if (CurDwgData.ZDatumPoint != null)
                CurParentNode.SetColumnDisplayText(3, "✓");
            else
                CurParentNode.SetColumnDisplayText(3, "");
            // Restores the part's original display state, which undoes the layer hiding, then puts
            // the display part's WCS back to this workpiece's coordinate system.
            Data.OriginalPartState.ToOrigianlState();
            Data.DisplayPart.WCS.SetOriginAndMatrix(CurDwgData.PartPoint, CurDwgData.PartM3x3);
        }

        /// <summary>
        /// 工件是否有物体
        /// </summary>
        /// <returns></returns>
        private bool CheckPartNxobjExist()
        {
            // Returns false only when drawing data is selected and its workpiece has no part
            // objects. Otherwise it clears the current highlighting and returns true, which the
            // face and Z datum buttons take as their go-ahead.
            if (CurDwgData != null && CurDwgData.Workpiece.PartNXobjects.Count == 0)
            {
                return false;
            }
            Highlight(false);
            return true;
        }

        /// <summary>
        /// 点击按钮时，获得toggle的相关信息
        /// </summary>
        private void GetSettingData()
        {
            // Reads every widget into the data objects using the same mappings as the individual
            // change branches in update_cb, so apply captures the final values in one pass.
            Data.ExportPDF = toggleExportPDF.GetProperties().GetLogical("Value");
            Data.UploadElectrodeData = toggleUploadElectrodeData.GetProperties().GetLogical("Value");
            ContactSurfaceData.ContactFaceType = (ContactFaceTypeEnum)(enumAnalysisType.GetProperties().GetEnum("Value"));
            ContactSurfaceData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
            ContactSurfaceData.PartFaceColorID = colorPickerPart.GetProperties().GetIntegerVector("Value")[0];
            ContactSurfaceData.ElectrodeFaceColorID = colorPickerElectrode.GetProperties().GetIntegerVector("Value")[0];

            int viewAccuracy = enumViewAccuracy.GetProperties().GetEnum("Value");
            if (viewAccuracy == 0)
            {
                Data.FineGraphics = true;
            }
            else
            {
                Data.FineGraphics = false;
            }
            Data.UseContactSurface = toggleContactSurface.GetProperties().GetLogical("Value");
            Data.UseAssemblyDrawing = toggleAssemblyDrawing.GetProperties().GetLogical("Value");
            // Looks the template up by exact name and takes the first match. If no config entry
            // has that name, Data.DrawingConfig keeps its previous value.
            var templateName = stringTemplate.GetProperties().GetString("Value");
            foreach (var item in config.ElectrodeDrawingConfigs)
            {
                if (item.Name == templateName)
                {
                    Data.DrawingConfig = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Resets the three selection fields, deletes top-level nodes until the tree is empty, then
        /// empties both maps so LoadTreeData can add nodes again without key clashes.
        /// </summary>
        private void DelAllNodes()
        {
            CurNode = null; CurParentNode = null; CurDwgData = null;
            // The loop relies on RootNode returning the next remaining node after each deletion
            // and null once the tree is empty.
            while (tree_control0.RootNode != null)
            {
                NXOpen.BlockStyler.Node rootnode = tree_control0.RootNode;
                tree_control0.DeleteNode(rootnode);
            }
            keyDrawingDatas.Clear();
            keyValues.Clear();

        }

        /// <summary>
        /// 手动指定电极
        /// </summary>
        private void SelectElectrode()
        {
            if (CurDwgData != null)
            {
                // When manual electrode selection reports a change, every child sheet node of the
                // workpiece is removed from the tree and from keyValues. The children are then
                // rebuilt from CurDwgData.Sheets.
                if (CurDwgData.ManualSelectElectrodesObjects())
                {
                    // Deletes FirstChildNode repeatedly, so the children are removed one at a time
                    // until none remain.
                    while (CurParentNode.FirstChildNode != null)
                    {
                        NXOpen.BlockStyler.Node node = CurParentNode.FirstChildNode;
                        keyValues.Remove(node);
                        tree_control0.DeleteNode(node);
                    }
                    foreach (SheetData item in CurDwgData.Sheets)
                    {
                        LoadDataToListView(item, CurParentNode);
                    }
                }
                // Runs whether or not the selection changed: it restores the part state and resets
                // the WCS through the drawing data's own DisplayPart.
                Data.OriginalPartState.ToOrigianlState();
                CurDwgData.DisplayPart.WCS.SetOriginAndMatrix(CurDwgData.PartPoint, CurDwgData.PartM3x3);
            }
        }


        /// <summary>
        /// 点击按钮回调方法
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Each branch handles one block. An exception from any branch is shown in an error
                // box, and the callback returns 0 in every case.
                if (block == buttonNewDrawing)//Create a new electrode drawing|创建新的电极图纸
                {
                    Highlight(false);
                    // After Data.AddNew, the whole tree is deleted and rebuilt from
                    // Data.DrawingDatas. This regenerates both maps and clears the current
                    // selection.
                    Data.AddNew();
                    DelAllNodes();
                    LoadTreeData();
                }
                else if (block == buttonSelectPart)
                {
                    Highlight(false);
                    // Column 0 is renamed only when the manual part selection returns true.
                    if (CurDwgData != null)
                        if (CurDwgData.ManualSelectPartsObjects())
                        {
                            CurParentNode.SetColumnDisplayText(0, string.Join(",", CurDwgData.Workpiece.ComponentNames));
                        }
                }
                else if (block == buttonSelectElectrode)
                {
                    Highlight(false);
                    SelectElectrode();
                }
                else if (block == buttonSelectExistCsys)
                {
                    // The coordinate name shown in column 1 is handed to CoordinateManagement. On
                    // a non-null result, the workpiece takes that system's origin, orientation
                    // matrix and name.
                    var coorditanteName = CurParentNode.GetColumnDisplayText(1);
                    var cart = CoordinateManagement.GetCurCoordinate(coorditanteName);
                    if (cart != null)
                    {
                        CurDwgData.PartPoint = cart.Origin;
                        CurDwgData.PartM3x3 = cart.Orientation.Element;
                        CurDwgData.WcsName = cart.Name;
                        WcsNameDisplayUpdate();
                    }
                }
                else if (block == buttonCsysAbsolute)
                {
                    // After the WCS has been made to coincide with the absolute system, the work
                    // part's WCS origin and matrix are stored and the name is fixed to "ABS".
                    PubTools.SetAbsoluteCoordinate();// WCS坐标系与绝对坐标系重合
                    var workPart = Session.GetSession().Parts.Work;

                    CurDwgData.PartPoint = workPart.WCS.CoordinateSystem.Origin;
                    CurDwgData.PartM3x3 = workPart.WCS.CoordinateSystem.Orientation.Element;
                    CurDwgData.WcsName = "ABS";
                    WcsNameDisplayUpdate();
                }
                else if (block == buttonCoordinateRedirection)
                {
                    ElectrodeInputOut.SelectCoordinate selectCoordinate = new ElectrodeInputOut.SelectCoordinate();
                    // The coordinate picker is initialised with the workpiece's body tags. If init
                    // fails or the selection returns null, nothing is changed.
                    if (selectCoordinate.init(CurDwgData.Workpiece.PartsBodyTags.ToArray()))
                    {
                        var coordinatesData = selectCoordinate.SelectCsys();
                        if (coordinatesData != null)
                        {
                            CurDwgData.PartPoint = coordinatesData.OriginPoint;
                            CurDwgData.PartM3x3 = coordinatesData.PartM3x3;
                            // InitWcsName is called after PartPoint and PartM3x3 are updated. The
                            // work part's WCS is then moved to the new system before the column is
                            // refreshed.
                            CurDwgData.InitWcsName();
                            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(coordinatesData.OriginPoint, coordinatesData.PartM3x3);
                            WcsNameDisplayUpdate();
                        }
                    }
                }
                else if (block == buttonWorkpieceRemark)
                {
                    // Opens the remark settings on the workpiece's remark data, then redisplays
                    // its remark type in column 2.
                    WorkpieceSettingRemark.SettingShow(CurDwgData.WorkpieceRemarkData);
                    CurParentNode.SetColumnDisplayText(2, CurDwgData.WorkpieceRemarkData.RemarkTypeString());
                }
                else if (block == buttonbuttonSpecifyZdatum)
                {
                    if (!CheckPartNxobjExist())
                    {
                        return 0;
                    }
                    SelectZDatumPoint();
                }
                else if (block == buttonSideSelection)
                {
                    if (!CheckPartNxobjExist())
                    {
                        return 0;
                    }
                    // The side and symmetry branches follow the same order: hide the electrode
                    // layer, collect the candidate faces, open the face selection dialog, restore
                    // the part state, then update the button states and column 4.
                    CurDwgData.HideElectrodeLayer();
                    CurDwgData.Workpiece.GetSymmetySideFaces();
                    CreateBoxByFaceDialog.ShowSelectFaceDialog(CurDwgData.Workpiece, SelectFaceTypeEnum.Side);
                    Data.OriginalPartState.ToOrigianlState();
                    ChangeButtonSelectFaceType();
                }
                else if (block == buttonPlaneOfSymmety)
                {
                    if (!CheckPartNxobjExist())
                    {
                        return 0;
                    }
                    CurDwgData.HideElectrodeLayer();
                    CurDwgData.Workpiece.GetSymmetyFaces();
                    CreateBoxByFaceDialog.ShowSelectFaceDialog(CurDwgData.Workpiece, SelectFaceTypeEnum.Symmetry);
                    Data.OriginalPartState.ToOrigianlState();
                    ChangeButtonSelectFaceType();
                }
                else if (block == buttonSpecifyAngleDimensions)
                {
                    if (!CheckPartNxobjExist())
                    {
                        return 0;
                    }
                    CurDwgData.HideElectrodeLayer();
                    // ORs the AngleDimensions flag into SelectFaceType, so any Side or Symmetry
                    // bits already set are kept.
                    CurDwgData.Workpiece.SelectFaceType = CurDwgData.Workpiece.SelectFaceType | SelectFaceTypeEnum.AngleDimensions;
                    CreateBoxByFaceDialog.ShowSelectFaceDialog(CurDwgData.Workpiece, SelectFaceTypeEnum.AngleDimensions);
                    Data.OriginalPartState.ToOrigianlState();
                    // Column 5 gets a tick when an angle dimension face is stored after the face
                    // dialog closes.
                    if (CurDwgData.Workpiece.AngleDimensionsFace != null)
                        CurParentNode.SetColumnDisplayText(5, "√");
                    else
                        CurParentNode.SetColumnDisplayText(5, "");
                }
                else if (block == stringTemplate)
                {
                    // Uses the same exact-name lookup as GetSettingData. A typed name with no
                    // matching config leaves Data.DrawingConfig unchanged.
                    var templateName = stringTemplate.GetProperties().GetString("Value");
                    foreach (var item in config.ElectrodeDrawingConfigs)
                    {
                        if (item.Name == templateName)
                        {
                            Data.DrawingConfig = item;
                            break;
                        }
                    }
                }
                else if (block == toggleElectrodeDrawing)
                {
                    // The toggle, enum and colour branches below write each control's value into
                    // the data as soon as it changes.
                    Data.UseElectrodeDrawing = toggleElectrodeDrawing.GetProperties().GetLogical("Value");
                }
                else if (block == toggleAssemblyDrawing)
                {
                    Data.UseAssemblyDrawing = toggleAssemblyDrawing.GetProperties().GetLogical("Value");
                    //总装图
                }
                else if (block == toggleContactSurface)
                {
                    Data.UseContactSurface = toggleContactSurface.GetProperties().GetLogical("Value");
                }
                else if (block == enumViewAccuracy)
                {
                    // Same index mapping as LoadData: 0 means fine graphics, any other index means
                    // lightweight.
                    int viewAccuracy = enumViewAccuracy.GetProperties().GetEnum("Value");
                    if (viewAccuracy == 0)
                    {
                        Data.FineGraphics = true;
                    }
                    else
                    {
                        Data.FineGraphics = false;
                    }
                }
                else if (block == colorPickerElectrode)
                {
                    // A colour picker's value is an integer vector, and the first element is taken
                    // as the colour id.
                    ContactSurfaceData.ElectrodeFaceColorID = colorPickerElectrode.GetProperties().GetIntegerVector("Value")[0];
                }
                else if (block == colorPickerPart)
                {
                    ContactSurfaceData.PartFaceColorID = colorPickerPart.GetProperties().GetIntegerVector("Value")[0];
                }
                else if (block == togglePartSetColor)
                {
                    ContactSurfaceData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
                }
                else if (block == enumAnalysisType)
                {
                    ContactSurfaceData.ContactFaceType = (ContactFaceTypeEnum)(enumAnalysisType.GetProperties().GetEnum("Value"));
                }
                else if (block == toggleExportPDF)
                {
                    Data.ExportPDF = toggleExportPDF.GetProperties().GetLogical("Value");
                }
                else if (block == toggleUploadElectrodeData)
                {
                    Data.UploadElectrodeData = toggleUploadElectrodeData.GetProperties().GetLogical("Value");
                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text, including the stack trace, in an NX error box
                // instead of letting it escape the callback.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        #region 树形列表相关方法
        /// <summary>
        /// 高亮节点下面的对象
        /// </summary>
        /// <param name="setHightlight">true 高亮 false 不高亮</param>
        private void Highlight(bool setHightlight)
        {
            // Without a current node there is nothing to highlight or unhighlight.
            if (CurNode == null)
                return;
            // SetHighlight takes 1 to highlight and 0 to remove highlighting.
            int flag = 0;
            if (setHightlight)
                flag = 1;
            else
                flag = 0;
            // A sheet node highlights its electrode objects, and a workpiece node highlights its
            // part bodies by tag. Each node is in only one map, so only one of the two loops runs.
            if (keyValues.ContainsKey(CurNode))
            {
                SheetData sheet = keyValues[CurNode];
                foreach (var item in sheet.ElectrodeNxObjects)
                {
                    ufs.Disp.SetHighlight(item.Tag, flag);
                }
            }
            if (keyDrawingDatas.ContainsKey(CurNode))
            {
                ElectrodeDrawingData dataData = keyDrawingDatas[CurNode];
                foreach (Tag item in dataData.Workpiece.PartsBodyTags)
                {
                    ufs.Disp.SetHighlight(item, flag);
                }
            }

        }

        /// <summary>
        /// 改变选择侧面和对称面按钮状态
        /// </summary>
        private void ChangeButtonSelectFaceType()
        {
            // When symmetry faces exist, a Side selection disables the symmetry button; otherwise
            // a Symmetry selection disables the side button. Side is checked first, so with both
            // bits set only the symmetry button is disabled. With no symmetry faces, both buttons
            // are enabled.
            if (CurDwgData != null && CurDwgData.Workpiece.SymmetryFaces.Count > 0)
            {
                if ((CurDwgData.Workpiece.SelectFaceType & SelectFaceTypeEnum.Side) != 0)
                {
                    buttonPlaneOfSymmety.Enable = false;
                }
                else if ((CurDwgData.Workpiece.SelectFaceType & SelectFaceTypeEnum.Symmetry) != 0)
                {
                    buttonSideSelection.Enable = false;
                }
            }
            else
            {
                buttonPlaneOfSymmety.Enable = true;
                buttonSideSelection.Enable = true;
            }
            // Rewrites column 4 with the current symmetry face count. This needs CurParentNode and
            // CurDwgData to be set.
            CurParentNode.SetColumnDisplayText(4, CurDwgData.Workpiece.SymmetryFaces.Count.ToString());
        }

        /// <summary>
        /// 选择树形列表回调方法
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="Selected"></param>
        public void OnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool Selected)
        {
            if (Selected)
            {
                ChangeButtonEdit(true);

                CurNode = node;
                // A workpiece node is used directly, while a sheet node resolves to its parent
                // workpiece. CurNode stays the clicked node, so highlighting follows what was
                // clicked.
                if (keyDrawingDatas.ContainsKey(node))
                {
                    CurDwgData = keyDrawingDatas[node];
                    CurParentNode = node;
                }
                else if (node.ParentNode != null && keyDrawingDatas.ContainsKey(node.ParentNode))
                {
                    CurDwgData = keyDrawingDatas[node.ParentNode];
                    CurParentNode = node.ParentNode;
                }

                Highlight(true);
                if (CurDwgData != null)
                {
                    // Moves the display part's WCS to the selected workpiece's stored coordinate
                    // system, so the coordinate buttons start from it.
                    Data.DisplayPart.WCS.SetOriginAndMatrix(CurDwgData.PartPoint, CurDwgData.PartM3x3);
                }
                ChangeButtonSelectFaceType();
            }
            else
            {
                // On deselection the edit buttons are disabled and the part's original state is
                // restored.
                ChangeButtonEdit(false);
                CurDwgData = null;
                Data.OriginalPartState.ToOrigianlState();
                // Highlight must run while CurNode still refers to the old node. If CurNode were
                // cleared first, Highlight would return early and the objects would stay
                // highlighted.
                Highlight(false);
                CurNode = null;
                CurParentNode = null;
            }

        }

        /// <summary>
        /// 右键菜单列表方法
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        public void OnMenuCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            // Builds a one-item context menu. Item id 0 is the delete action handled in
            // OnMenuSelectionCallback.
            NXOpen.BlockStyler.TreeListMenu menu = tree.CreateMenu();
            menu.AddMenuItem(0, ElectrodeDrawingRes.Delete_Data);
            menu.SetItemIcon(0, "Delete");
            tree.SetMenu(menu);
        }

        /// <summary>
        /// 菜单选中节点
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="menuItemID"></param>
        public void OnMenuSelectionCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int menuItemID)
        {
            // Acts on the current selection in CurNode rather than on the node argument, and does
            // nothing when no node is selected.
            if (CurNode == null)
                return;

            Highlight(false);
            switch (menuItemID)
            {
                case 0:
                    if (keyDrawingDatas.ContainsKey(CurNode))
                    {
                        // For a workpiece node, CurDwgData is that node's data, because selecting
                        // a workpiece node sets it. The data is removed from Data.DrawingDatas and
                        // from the map before the node is deleted.
                        Data.DrawingDatas.Remove(CurDwgData);

                        keyDrawingDatas.Remove(CurNode);

                        tree_control0.DeleteNode(CurNode);
                    }
                    if (keyValues.ContainsKey(CurNode))
                    {
                        // For a sheet node, the sheet is removed from CurDwgData.Sheets, which is
                        // its parent workpiece's data, then from the map and the tree.
                        CurDwgData.Sheets.Remove(keyValues[CurNode]);
                        keyValues.Remove(CurNode);

                        tree_control0.DeleteNode(CurNode);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Binary dialog layout that the base class loads to build the blocks looked up in
        /// initialize_cb.
        /// </summary>
        protected override byte[] DlxResource => MtDialog.Properties.Resources.ElectrodeDrawingDialog;

        /// <summary>
        /// Resource manager supplying the localised labels for the dialog layout.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeDrawingRes.ResourceManager;



        #region 动态获取Dialog对象 （初始化）并设置选项初始化设置
        /// <summary>
        /// 动态获取Dialog对象 （初始化）
        /// </summary>
        public override void initialize_cb()
        {
            // Each block is found by its id in the layout, and the cast throws if the block type
            // does not match the field type.
            scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
            buttonNewDrawing = (Button)theDialog.TopBlock.FindBlock("buttonNewDrawing");
            buttonSelectPart = (Button)theDialog.TopBlock.FindBlock("buttonSelectPart");
            buttonSelectElectrode = (Button)theDialog.TopBlock.FindBlock("buttonSelectElectrode");
            buttonSelectExistCsys = (Button)theDialog.TopBlock.FindBlock("buttonSelectExistCsys");
            buttonCsysAbsolute = (Button)theDialog.TopBlock.FindBlock("buttonCsysAbsolute");
            buttonCoordinateRedirection = (Button)theDialog.TopBlock.FindBlock("buttonCoordinateRedirection");
            buttonWorkpieceRemark = (Button)theDialog.TopBlock.FindBlock("buttonWorkpieceRemark");
            buttonbuttonSpecifyZdatum = (Button)theDialog.TopBlock.FindBlock("buttonbuttonSpecifyZdatum");
            buttonSideSelection = (Button)theDialog.TopBlock.FindBlock("buttonSideSelection");
            buttonPlaneOfSymmety = (Button)theDialog.TopBlock.FindBlock("buttonPlaneOfSymmety");
            buttonSpecifyAngleDimensions = (Button)theDialog.TopBlock.FindBlock("buttonSpecifyAngleDimensions");
            scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
            stringTemplate = (StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
            toggleElectrodeDrawing = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeDrawing");
            toggleAssemblyDrawing = (Toggle)theDialog.TopBlock.FindBlock("toggleAssemblyDrawing");
            toggleContactSurface = (Toggle)theDialog.TopBlock.FindBlock("toggleContactSurface");
            enumViewAccuracy = (Enumeration)theDialog.TopBlock.FindBlock("enumViewAccuracy");
            toggleExportPDF = (Toggle)theDialog.TopBlock.FindBlock("toggleExportPDF");
            toggleUploadElectrodeData = (Toggle)theDialog.TopBlock.FindBlock("toggleUploadElectrodeData");
            group2 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
            colorPickerElectrode = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerElectrode");
            colorPickerPart = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerPart");
            label0 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");
            togglePartSetColor = (Toggle)theDialog.TopBlock.FindBlock("togglePartSetColor");
            enumAnalysisType = (Enumeration)theDialog.TopBlock.FindBlock("enumAnalysisType");

            //注册TreeControl回调方法 右键菜单 选择回调
            tree_control0.SetOnSelectHandler(OnSelectcallback);
            // Tree selection, context menu and menu selection events are routed to the three
            // callbacks in the tree region above.
            tree_control0.SetOnMenuHandler(OnMenuCallback);
            tree_control0.SetOnMenuSelectionHandler(OnMenuSelectionCallback);

            tree_control0.GetProperties().SetEnum("SelectionMode", 1);

            List<string> names = new List<string>();
            // The template list is filled with every configured drawing config name. The same
            // names are matched when the chosen template is resolved.
            foreach (var item in config.ElectrodeDrawingConfigs)
            {
                names.Add(item.Name);
            }

            stringTemplate.GetProperties().SetStrings("ListItems", names.ToArray());

            // Member order fixes the indices: 0 is Exact and 1 is Lightweight, which matches the
            // FineGraphics mapping used elsewhere.
            enumViewAccuracy.GetProperties().SetEnumMembers("Value", new string[] { "Exact", "Lightweight" });
            // The assembly drawing toggle is disabled, but GetSettingData still copies its value
            // into Data.UseAssemblyDrawing on apply.
            toggleAssemblyDrawing.Enable= false;
        }



        #endregion
    }
}
