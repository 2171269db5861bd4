/*
 * Runs the NX Block Styler post-processing dialog. It lets the user check which program bills,
 * groups and programs to post and which machine templates to use, and it edits the options held in
 * Data. initialize_cb binds the blocks and handlers, then dialogShown_cb fills the two trees and
 * the toggles from Data and the config. Four dictionaries map each tree node back to the object it
 * shows, so check-state callbacks write Selected flags straight onto bills, groups and programs,
 * while update_cb writes toggle and button results to Data. Machine choices reach Data.Machines
 * only when apply_cb runs, and Cancel_cb empties the node maps.
 */
using MtEntity;
using MtEntity.Config;
using MtImsLibrary.Config;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace MtNxHelper.PostProcess
{
    public class PostProcessDialog : DialogBase
    {
        /// <summary>
        /// Config is read once when the dialog object is built; other methods read
        /// ConfigData.Config directly.
        /// </summary>
        private SystemConfig Config = ConfigData.Config;

        public PostProcessDialog()
        {

        }

        /// <summary>
        /// Supplies the dialog layout bytes to DialogBase.
        /// </summary>
        protected override byte[] DlxResource => MtDialog.Properties.Resources.PostProcessDialog;

        /// <summary>
        /// Resource set used for the dialog's label texts.
        /// </summary>
        protected override ResourceManager DlxLableResource => PostProcessRes.ResourceManager;

        /// <summary>
        /// Maps each program node in the bill tree to its program object, so check changes and
        /// remark edits can reach it. Nodes for single CAM operations are never added to any of
        /// these maps.
        /// </summary>
        private Dictionary<Node, PostNXObject> NodePostNXObjects { get; set; } = new Dictionary<Node, PostNXObject>();
        /// <summary>
        /// Holds intermediate group nodes, which are created only for electrode parts; for other
        /// parts this map stays empty.
        /// </summary>
        private Dictionary<Node, GroupPostNXObject> NodeGroupPostNXObjects { get; set; } = new Dictionary<Node, GroupPostNXObject>();
        /// <summary>
        /// Bill nodes are the top-level nodes of the bill tree; membership in this map is how the
        /// code recognises a bill node.
        /// </summary>
        private Dictionary<Node, PostBill> NodePostBills { get; set; } = new Dictionary<Node, PostBill>();
        /// <summary>
        /// Machine-template nodes, read back by ReadMachData to rebuild Data.Machines from their
        /// check states.
        /// </summary>
        private Dictionary<Node, MachineTemplate> AllMachNodes { get; set; } = new Dictionary<Node, MachineTemplate>();

        /// <summary>
        /// Shared result object. It must be set before the dialog is shown, because LoadData and
        /// LoadBaseData read it without null checks.
        /// </summary>
        public PostProcessData Data { get; set; }

        /// <summary>
        /// Columns are inserted before any node so that SetColumnDisplayText on indexes 0 to 4
        /// (bill tree) and 0 to 1 (machine tree) has somewhere to write.
        /// </summary>
        private void LoadData()
        {
            tree_control0.InsertColumn(0, "Name", 200);
            tree_control0.InsertColumn(1, "Geometry", 100);
            tree_control0.InsertColumn(2, "Type", 60);
            tree_control0.InsertColumn(3, PostProcessRes.Workpiece_Setting_Remark, 120);
            tree_control0.InsertColumn(4, "Datum plane", 90);

            LoadDataToListView(Data.PostPart);

            tree_control01.InsertColumn(0, "Name", 140);
            tree_control01.InsertColumn(1, PostProcessRes.Post_name, 160);

            LoadMachTreeData();
        }

        /// <summary>
        /// Builds the bill tree: bill, then an optional group level for electrodes, then program,
        /// then one leaf per CAM object. Column 1 holds the MCS name, column 2 the type, column 3
        /// remarks or workpiece settings, and column 4 the datum plane. Check state 2 means chosen
        /// and 1 means not chosen, mirroring each object's Selected flag.
        /// </summary>
        private void LoadDataToListView(PostPart part)
        {
            foreach (var bill in part.PostBills)
            {
                var billNode = tree_control0.CreateNode(bill.BillName);
                // Dictionary.Add throws on a repeated key, but every node here is newly created,
                // so keys stay unique.
                NodePostBills.Add(billNode, bill);

                billNode.DisplayIcon = "Group";
                billNode.SelectedIcon = "Group";
                tree_control0.InsertNode(billNode, null, null, Tree.NodeInsertOption.Child | Tree.NodeInsertOption.Last);

                if (bill.Selected)
                {
                    billNode.SetState(2);
                }
                else
                {
                    billNode.SetState(1);
                }

                // Column 1 carries the MCS name under the "Geometry" heading.
                billNode.SetColumnDisplayText(1, bill.MCSName);

                if (part.IsElectorde)
                {
                    billNode.SetColumnDisplayText(2, PostProcessRes.Electrode);
                }
                else
                {
                    billNode.SetColumnDisplayText(2, PostProcessRes.Part);
                }

                LoadWorkpieceRemark(bill.WorkpieceRemarkData, billNode);

                // Expands the bill node before its children are inserted.
                billNode.Expand(Node.ExpandOption.ChildrenBranches);

                foreach (var groupPostNXObject in bill.GroupPostNXObjects)
                {
                    // For non-electrode parts, programs hang directly under the bill node, so the
                    // tree has one fewer level.
                    var p_node = billNode;

                    //电极拼花后，有可能3个线割图合并为一个图纸，在树中创建一个图形节点
                    if (part.IsElectorde)
                    {
                        p_node = tree_control0.CreateNode(groupPostNXObject.ProgramGroupName);
                        p_node.DisplayIcon = "Group";
                        p_node.SelectedIcon = "Group";
                        tree_control0.InsertNode(p_node, billNode, null, Tree.NodeInsertOption.Child | Tree.NodeInsertOption.Last);
                        p_node.SetColumnDisplayText(2, groupPostNXObject.PostBillType.ToString());
                        if (groupPostNXObject.Selected)
                        {
                            p_node.SetState(2);
                        }
                        else
                        {
                            p_node.SetState(1);
                        }
                        NodeGroupPostNXObjects.Add(p_node, groupPostNXObject);
                    }

                    foreach (var postNxObject in groupPostNXObject.PostNXObjects)
                    {
                        var nc_node = tree_control0.CreateNode(postNxObject.ProgramGroupName);
                        nc_node.DisplayIcon = "Group";
                        nc_node.SelectedIcon = "Group";
                        tree_control0.InsertNode(nc_node, p_node, null, Tree.NodeInsertOption.Child | Tree.NodeInsertOption.Last);
                        nc_node.SetColumnDisplayText(2, postNxObject.ProgramType);
                        nc_node.SetColumnDisplayText(3, postNxObject.Remarks);

                        if (postNxObject.Selected)
                        {
                            nc_node.SetState(2);
                        }
                        else
                        {
                            nc_node.SetState(1);
                        }

                        NodePostNXObjects.Add(nc_node, postNxObject);

                        // Each CAM leaf gets the "cam" icon, which StateChangeChildNode uses to
                        // skip it. Because leaves get no check state, only bill, group and program
                        // nodes can be toggled.
                        foreach (CAMObject camObject in postNxObject.NXObjects)
                        {
                            var value = tree_control0.CreateNode(camObject.Name);
                            value.DisplayIcon = "cam";
                            value.SelectedIcon = "cam";

                            tree_control0.InsertNode(value, nc_node, null, Tree.NodeInsertOption.Child | Tree.NodeInsertOption.Last);

                            value.SetColumnDisplayText(2, postNxObject.ProgramType);
                        }

                    }
                }
            }

            // Selecting the first bill fires OnSelectcallback, which enables the workpiece and
            // Z-datum buttons for it. The guard skips this when the part has no bills.
            if (NodePostBills.Count > 0)
            {
                tree_control0.SelectNode(NodePostBills.Keys.First(), true, true);
            }
        }

        /// <summary>
        /// Builds a two-level tree: one top "Machine" node with a child for each configured machine
        /// template. A template is checked when Data.Machines already contains it.
        /// </summary>
        private void LoadMachTreeData()
        {
            // Only the machine map is cleared here, so calling this again does not hit
            // duplicate-key errors from stale nodes.
            AllMachNodes.Clear();

            var machNode = tree_control01.CreateNode(PostProcessRes.Machine);
            machNode.DisplayIcon = "machine_library";
            machNode.SelectedIcon = "machine_library";
            tree_control01.InsertNode(machNode, null, null, Tree.NodeInsertOption.Child | Tree.NodeInsertOption.Last);
            // The top node always starts unchecked, whatever its children's states are.
            machNode.SetState(1);

            machNode.Expand(Node.ExpandOption.ChildrenBranches);

            foreach (var template in ConfigData.Config.MachineTemplates)
            {
                var noedMach = tree_control01.CreateNode(template.Name);

                noedMach.DisplayIcon = "machine_control";
                noedMach.SelectedIcon = "machine_control";

                tree_control01.InsertNode(noedMach, machNode, null, Tree.NodeInsertOption.Child | Tree.NodeInsertOption.Last);

                noedMach.SetColumnDisplayText(1, template.PostName);
                // Contains uses the template type's equality, so a template counts as chosen only
                // if Data.Machines holds a matching instance.
                if (Data.Machines.Contains(template))
                {
                    noedMach.SetState(2);
                }
                else
                {
                    noedMach.SetState(1);
                }

                AllMachNodes.Add(noedMach, template);
            }

            tree_control01.SelectNode(machNode, true, true);
        }

        /// <summary>
        /// Copies the stored options into the controls. When the config requires electrode upload,
        /// the upload toggle is forced on and locked. Otherwise its enabled state follows the
        /// package option.
        /// </summary>
        private void LoadBaseData()
        {
            // Shows the configured default template name, not Data.Template.
            stringTemplate.GetProperties().SetString("Value", Config.DefaultProgramBillTemplateName);
            toggleGougeCheck.GetProperties().SetLogical("Value", Data.GougeCheck);
            toggleToolCollisionCheck.GetProperties().SetLogical("Value", Data.ToolCollisionCheck);
            toggleShopDocumentation.GetProperties().SetLogical("Value", Data.ShopDocumentation);
            togglePackage.GetProperties().SetLogical("Value", Data.Package);
            toggleDeleteFileAfterCompleted.GetProperties().SetLogical("Value", Data.DeleteFileAfterCompleted);
            
            if (ConfigData.Config.UploadElectrodeData)
            {
                toggleUpload.GetProperties().SetLogical("Value", true);
                toggleUpload.GetProperties().SetLogical("Enable", false);
            }
            else
            {
                ChangeUItoggleShow();
            }
            //把结果更新                
            Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");
        }

        /// <summary>
        /// Delete-after-completion and upload only make sense when packaging is on, so both are
        /// disabled while Data.Package is false. With packaging on, upload stays locked if the
        /// config forces it.
        /// </summary>
        private void ChangeUItoggleShow()
        {
            if (Data.Package)
            {
                toggleDeleteFileAfterCompleted.Enable = true;
                toggleUpload.Enable = !ConfigData.Config.UploadElectrodeData;
            }
            else
            {
                toggleDeleteFileAfterCompleted.Enable = false;
                toggleUpload.Enable = false;
            }
        }

        /// <summary>
        /// Writes a text such as "X:a,Y:b,Z:c" into column 3 of the bill node. Each part comes from
        /// reflecting the enum value's name to its field and passing that field to
        /// PubClass.GetItemDispName. X and Y both use the XY enum type, and Z uses the Z enum type.
        /// </summary>
        private void LoadWorkpieceRemark(WorkpieceSettingRemarkData workpieceRemarkData, Node nodeBill)
        {
            var typeX = typeof(WorkpieceSettingXYTypeEnum);
            var typeZ = typeof(WorkpieceSettingZTypeEnum);

            List<string> settingMark = new List<string>();
            settingMark.Add("X:" + PubClass.GetItemDispName(typeX.GetField(workpieceRemarkData.WorkpieceSettingXType.ToString())));
            settingMark.Add("Y:" + PubClass.GetItemDispName(typeX.GetField(workpieceRemarkData.WorkpieceSettingYType.ToString())));
            settingMark.Add("Z:" + PubClass.GetItemDispName(typeZ.GetField(workpieceRemarkData.WorkpieceSettingZType.ToString())));

            nodeBill.SetColumnDisplayText(3, string.Join(",", settingMark));
        }

        /// <summary>
        /// Rebuilds Data.Machines from scratch, keeping only the templates whose node has state 2.
        /// The top "Machine" node is not in AllMachNodes and is therefore ignored.
        /// </summary>
        private void ReadMachData()
        {
            Data.Machines.Clear();
            foreach (var item in AllMachNodes)
            {
                if (item.Key.GetState() == 2)
                {
                    Data.Machines.Add(item.Value);
                }
            }
        }

        /// <summary>
        /// Only machine choices are committed here; the other options are already written to Data
        /// as each control changes.
        /// </summary>
        public override int apply_cb()
        {
            ReadMachData();
            return 0;
        }

        /// <summary>
        /// Empties the node maps. Selected flags already written onto bills, groups and programs by
        /// the check callbacks are left as they are.
        /// </summary>
        public override int Cancel_cb()
        {
            NodePostNXObjects.Clear();
            NodeGroupPostNXObjects.Clear();
            NodePostBills.Clear();
            AllMachNodes.Clear();
            return base.Cancel_cb();
        }

        /// <summary>
        /// Trees and toggles are filled here rather than in initialize_cb, after the blocks have
        /// been bound.
        /// </summary>
        public override void dialogShown_cb()
        {
            LoadData();
            LoadBaseData();
        }

        public override void initialize_cb()
        {
            try
            {
                // Each lookup uses the block ID from the dialog layout, and a missing or mistyped
                // ID surfaces through the catch below. The handlers are registered last, after
                // both trees are bound.
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonWorkpieceRemark = (Button)theDialog.TopBlock.FindBlock("buttonWorkpieceRemark");
                buttonSpecifyZdatum = (Button)theDialog.TopBlock.FindBlock("buttonSpecifyZdatum");
                buttonProgramRemark = (Button)theDialog.TopBlock.FindBlock("buttonProgramRemark");
                scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                stringTemplate = (StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                toggleShopDocumentation = (Toggle)theDialog.TopBlock.FindBlock("toggleShopDocumentation");
                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
                table1 = (Table)theDialog.TopBlock.FindBlock("table1");
                toggleGougeCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
                toggleToolCollisionCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleToolCollisionCheck");
                togglePackage = (Toggle)theDialog.TopBlock.FindBlock("togglePackage");
                toggleDeleteFileAfterCompleted = (Toggle)theDialog.TopBlock.FindBlock("toggleDeleteFileAfterCompleted");
                toggleUpload = (Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
                tree_control01 = (Tree)theDialog.TopBlock.FindBlock("tree_control01");

                List<string> names = new List<string>();

                // Fills the template drop-down with every configured template name, in config
                // order.
                foreach (var templateConfig
                    in Config.ProgramBillTemplateConfigs)
                {
                    names.Add(templateConfig.Name);
                }

                stringTemplate.GetProperties().SetStrings("ListItems", names.ToArray());

                tree_control0.SetOnSelectHandler(OnSelectcallback);
                tree_control0.SetOnStateChangeHandler(OnStateChangecallback);

                tree_control01.SetOnStateChangeHandler(MachOnStateChangecallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Block references are assigned in initialize_cb and compared by identity in update_cb.
        /// </summary>
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private Button buttonWorkpieceRemark;
        private Button buttonSpecifyZdatum;
        private Button buttonProgramRemark;
        private ScrolledWindow scrolledWindow1;
        private StringBlock stringTemplate;
        private Table table;
        private Toggle toggleShopDocumentation;
        private Separator separator0;
        private Table table1;
        private Toggle toggleGougeCheck;
        private Toggle toggleToolCollisionCheck;
        private Toggle togglePackage;
        private Toggle toggleDeleteFileAfterCompleted;
        private Toggle toggleUpload;
        private Tree tree_control01;

        /// <summary>
        /// Node last selected in the bill tree, or null after a deselect. The workpiece-remark and
        /// Z-datum actions act only when it is a bill node.
        /// </summary>
        private Node CurNode { get; set; }

        #region tree_control0

        /// <summary>
        /// Applies a check toggle to the clicked node or to the whole multi-selection. If nodes are
        /// selected but the clicked node is not among them, the selection is moved to the clicked
        /// node and only that node changes. The node's state is read at callback time, and a
        /// reading of 1 is treated as a request to check, so every target gets state 2 along with
        /// its descendants.
        /// </summary>
        private void OnStateChangecallback(Tree tree, Node node, int state)
        {
            //如果有选中，先判断与当前点击的节点是否相同，如果不相同，将当前点击的节点选中
            var selectedNodes = tree.GetSelectedNodes();
            if (selectedNodes.Length > 0 && !selectedNodes.Contains(node))
            {
                tree.SelectNode(node, true, true);
                // Emptying the array sends control to the single-node branch below.
                selectedNodes = new Node[] { };
            }

            // State 1 (unchecked) is taken to mean the user is checking the node, so the target
            // state is 2; any other reading leads to 1.
            bool selected = node.GetState() == 1;

            if (selectedNodes.Length > 0)
            {
                foreach (var item in selectedNodes)
                {
                    if (selected)
                    {
                        item.SetState(2);
                    }
                    else
                    {
                        item.SetState(1);
                    }

                    if (selected)
                    {
                        StateChangeChildNode(item, 2, GetTopNode(item));
                    }
                    else
                    {
                        StateChangeChildNode(item, 1, GetTopNode(item));
                    }
                }
            }
            else
            {
                if (selected)
                {
                    StateChangeChildNode(node, 2, GetTopNode(node));
                }
                else
                {
                    StateChangeChildNode(node, 1, GetTopNode(node));
                }
            }
        }

        /// <summary>
        /// Sets one node's state and mirrors it into whichever map holds the node. parentNode is
        /// the top bill node. Checking also marks every bill and group ancestor as chosen, but
        /// unchecking never clears ancestors.
        /// </summary>
        private void StateChangeChildNode(Node node, int state, Node parentNode)
        {
            // CAM leaves carry no state and no mapped object, so recursion stops at them.
            if (node.DisplayIcon == "cam")
            {
                return;
            }

            node.SetState(state);

            bool isSelected = state == 2;

            if (isSelected)
            {
                // Runs before the maps below are updated. For a bill or group node it sets the
                // same flag a second time, which is harmless.
                ChangeBillSelected(node, isSelected);
            }

            if (NodePostBills.ContainsKey(node))
            {
                NodePostBills[node].Selected = isSelected;
            }

            if (NodeGroupPostNXObjects.ContainsKey(node))
            {
                NodeGroupPostNXObjects[node].Selected = isSelected;
            }

            if (NodePostNXObjects.ContainsKey(node))
            {
                NodePostNXObjects[node].Selected = isSelected;
            }

            // Recurses into a child if either this node or the child sits directly under the bill.
            // Example with bill B, group G and program P: checking B reaches G (its parent is B),
            // and G reaches P (G's parent is B). At P, neither condition holds, and its children
            // are CAM leaves anyway.
            for (var item = node.FirstChildNode; item != null; item = item.NextSiblingNode)
            {
                //孩童 跟随父亲变化
                if (node.ParentNode == parentNode || item.ParentNode == parentNode)
                {
                    StateChangeChildNode(item, state, parentNode);
                }
            }
        }

        /// <summary>
        /// Walks up from the node to the tree top. Each bill or group node on the way gets the
        /// given Selected flag and state 2. Program ancestors are skipped because they are in
        /// neither map.
        /// </summary>
        private void ChangeBillSelected(Node node, bool selected)
        {
            if (NodePostBills.ContainsKey(node))
            {
                NodePostBills[node].Selected = selected;
                node.SetState(2);
            }

            if (NodeGroupPostNXObjects.ContainsKey(node))
            {
                NodeGroupPostNXObjects[node].Selected = selected;
                node.SetState(2);
            }

            var parentNode = node.ParentNode;

            if (parentNode != null)
            {
                ChangeBillSelected(parentNode, selected);
            }
        }

        /// <summary>
        /// Returns the topmost ancestor, which in the bill tree is the bill node; a bill node
        /// returns itself.
        /// </summary>
        private Node GetTopNode(Node node)
        {
            while (node.ParentNode != null)
            {
                node = node.ParentNode;
            }
            return node;
        }

        /// <summary>
        /// Tracks the current node and enables the bill-only buttons. Deselecting any node, or
        /// selecting a group, program or CAM node, disables them.
        /// </summary>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            CurNode = node;
            if (Selected)
            {
                CurNode = node;
            }
            else
            {
                CurNode = null;
            }

            if (Selected && NodePostBills.ContainsKey(node))
            {
                buttonWorkpieceRemark.Enable = true;
                buttonSpecifyZdatum.Enable = true;
            }
            else
            {
                buttonWorkpieceRemark.Enable = false;
                buttonSpecifyZdatum.Enable = false;
            }
        }

        /// <summary>
        /// Same selection handling as OnStateChangecallback, but for the machine tree. Propagation
        /// stops at children of tree.RootNode, and no data is written here; ReadMachData reads the
        /// states later.
        /// </summary>
        private void MachOnStateChangecallback(Tree tree, Node node, int state)
        {
            //如果有选中，先判断与当前点击的节点是否相同，如果不相同，将当前点击的节点选中
            var selectedNodes = tree.GetSelectedNodes();
            if (selectedNodes.Length > 0 && !selectedNodes.Contains(node))
            {
                tree.SelectNode(node, true, true);
                selectedNodes = new Node[] { };
            }

            bool selected = node.GetState() == 1;

            if (selectedNodes.Length > 0)
            {
                foreach (var item in selectedNodes)
                {
                    if (selected)
                    {
                        item.SetState(2);
                    }
                    else
                    {
                        item.SetState(1);
                    }

                    if (selected)
                    {
                        MachStateChangeChildNode(item, 2, tree.RootNode);
                    }
                    else
                    {
                        MachStateChangeChildNode(item, 1, tree.RootNode);
                    }
                }
            }
            else
            {
                if (selected)
                {
                    MachStateChangeChildNode(node, 2, tree.RootNode);
                }
                else
                {
                    MachStateChangeChildNode(node, 1, tree.RootNode);
                }
            }
        }

        /// <summary>
        /// Recurses only into children whose parent is tree.RootNode. When that root is the
        /// "Machine" node, checking it sets the state of every template below it, while a template
        /// node has no children to visit.
        /// </summary>
        private void MachStateChangeChildNode(Node node, int state, Node parentNode)
        {
            node.SetState(state);

            for (var item = node.FirstChildNode; item != null; item = item.NextSiblingNode)
            {
                //孩童 跟随父亲变化
                if (item.ParentNode == parentNode)
                {
                    MachStateChangeChildNode(item, state, parentNode);
                }
            }
        }

        /// <summary>
        /// Opens the workpiece-setting editor on the current bill's remark data, then redraws
        /// column 3 from that same object. Changes made by the editor therefore appear at once.
        /// </summary>
        private void WorkpieceSettingSelect()
        {
            if (CurNode == null || !NodePostBills.ContainsKey(CurNode))
            {
                return;
            }
            var workpieceRemarkDatas = NodePostBills[CurNode].WorkpieceRemarkData;

            WorkpieceSettingRemark.SettingShow(workpieceRemarkDatas);

            LoadWorkpieceRemark(workpieceRemarkDatas, CurNode);
        }

        /// <summary>
        /// Lets the user pick the Z-datum point for the current bill. A null result, such as when
        /// the pick is cancelled, leaves the stored point and column 4 unchanged.
        /// </summary>
        private void SelectZDatumPoint()
        {
            if (CurNode == null || !NodePostBills.ContainsKey(CurNode))
            {
                return;
            }

            var points = SelectPointTools.PointSubfunction
                (ToolsRes.Select_the_point_of_the_Z_datum_plane);
            if (points != null)
            {
                NodePostBills[CurNode].ZDatumPoint = points;
                CurNode.SetColumnDisplayText(4, ElectrodeDrawingRes.Mt_Specify);
            }
        }

        #endregion tree_control0

        /// <summary>
        /// Routes each block change to Data. Any exception is shown in an NX error box instead of
        /// leaving the callback, and 0 is always returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonWorkpieceRemark)
                {
                    WorkpieceSettingSelect();
                }
                else if (block == buttonSpecifyZdatum)
                {
                    SelectZDatumPoint();
                }
                else if (block == buttonProgramRemark)
                {
                    // Remarks are edited through Data, so every program node's column 3 is
                    // refreshed afterwards to show the new text.
                    ProgramRemarkDialog.EditRemark(Data);
                    foreach (var noeData in NodePostNXObjects)
                    {
                        noeData.Key.SetColumnDisplayText(3, noeData.Value.Remarks);
                    }
                }
                else if (block == stringTemplate)
                {
                    var temName = stringTemplate.GetProperties().GetString("Value");
                    // The last template with a matching name wins. A name that matches nothing
                    // leaves any earlier Data.Template in place, and only a still-null template
                    // falls back to the configured default.
                    foreach (var templateConfig in Config.ProgramBillTemplateConfigs)
                    {
                        if (templateConfig.Name == temName)
                        {
                            Data.Template = templateConfig;
                        }
                    }
                    if (Data.Template == null)
                    {
                        Data.Template = Config.DefaultProgramBillTemplate;
                    }
                }
                else if (block == toggleToolCollisionCheck)
                {
                    Data.ToolCollisionCheck = toggleToolCollisionCheck.GetProperties().GetLogical("Value");
                }
                else if (block == toggleShopDocumentation)
                {
                    Data.ShopDocumentation = toggleShopDocumentation.GetProperties().GetLogical("Value");
                }
                else if (block == toggleGougeCheck)
                {
                    Data.GougeCheck = toggleGougeCheck.GetProperties().GetLogical("Value");
                }
                else if (block == togglePackage)
                {
                    Data.Package = togglePackage.GetProperties().GetLogical("Value");
                    // Packaging controls whether the delete and upload toggles are usable, so
                    // their enabled state is updated right after the value changes.
                    ChangeUItoggleShow();
                }
                else if (block == toggleDeleteFileAfterCompleted)
                {
                    Data.DeleteFileAfterCompleted = toggleDeleteFileAfterCompleted.GetProperties().GetLogical("Value");
                }
                else if (block == toggleUpload)
                {
                    Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }
    }
}
