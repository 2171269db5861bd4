/*
 * Lists the work part's saved Cartesian coordinate systems in a three-column tree showing name,
 * default marker and layer, and lets the user add, delete, rename or mark one as default.
 * keyValues maps each tree node to its coordinate system, and LoadData rebuilds the tree and this
 * map together, so a node reference held from before a reload is stale afterwards. Selecting a
 * node moves the WCS onto that system and enables Delete and Default. New uses SelectCoordinate to
 * draw a preview box, pick a csys and save it as a named system on the configured coordinate
 * layer. initialize_cb must run before dialogShown_cb, because the block fields it binds are used
 * when the tree is filled.
 */
using MtDialog;
using MtEntity.Config;
using MtNxHelper.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using static NXOpen.Tag;

namespace MtNxHelper.ElectrodeInputOut
{
    /// <summary>
    /// Overrides DialogBase's callbacks; the layout and the label text come from the two resource
    /// properties below.
    /// </summary>
    public class CoordinateManagementDialog: DialogBase
    {
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private Button buttonNew;
        private Button buttonDelete;
        private Button buttonDefault;
        /// <summary>
        /// Display text of the node to preselect when the dialog is shown; it is compared exactly
        /// with each node's text.
        /// </summary>
        public string SelectName { get; set; } = string.Empty;
        /// <summary>
        /// Maps each tree node to the coordinate system it shows; LoadData clears and refills it,
        /// and Delete removes single entries.
        /// </summary>
        private Dictionary<Node, CartesianCoordinateSystem> keyValues = new Dictionary<Node, CartesianCoordinateSystem>();
        /// <summary>
        /// Set together with CurrentCoordinate in OnSelectcallback and cleared together with it on
        /// deselect or delete.
        /// </summary>
        private Node CurrentNode = null;
        /// <summary>
        /// Last name picked from the combo box, used to preselect that entry the next time a name
        /// is edited.
        /// </summary>
        private string curName { get; set; } = string.Empty;
        /// <summary>
        /// Public, so a caller can read the last selected system after the dialog.
        /// </summary>
        public CartesianCoordinateSystem CurrentCoordinate { get; set; } = null;
        private UFSession ufs = UFSession.GetUFSession();
        protected override byte[] DlxResource => MtDialog.Properties.Resources.CoordinateManagementDialog;

        protected override System.Resources.ResourceManager DlxLableResource => CoordinateManagementRes.ResourceManager;

        public override int apply_cb()
        {
            // A configured 0 is replaced by 256, the same rule update_cb uses when it puts new
            // systems on this layer; e.g. CoordinateLayer 12 stays 12, 0 becomes 256.
            int layer = ConfigData.Config.DefaultElectrodeBaseConfig.CoordinateLayer;
            if (layer == 0)
            {
                layer = 256;
            }
            // On apply the coordinate layer is set inactive, reversing the active status that New
            // gives it.
            ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_INACTIVE_LAYER);
            return 0;
        }
        public override void dialogShown_cb()
        {
            // InitTree must run first: it adds the columns and fills nameList before any node is
            // inserted.
            InitTree();
            LoadData();
            if (!string.IsNullOrEmpty(SelectName) && keyValues.Count > 0)
            {
                // The first node whose text equals SelectName is selected; with no match nothing
                // is selected and Delete and Default stay disabled.
                Node ct = keyValues.Keys.Where(n => n.DisplayText == SelectName).FirstOrDefault();
                if (ct != null)
                {
                    tree_control0.SelectNode(ct, true, true);
                }
            }
        }
        public override void initialize_cb()
        {
            // These block ids must match the ids in the dialog layout resource.
            scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
            buttonNew = (Button)theDialog.TopBlock.FindBlock("buttonNew");
            buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
            buttonDefault = (Button)theDialog.TopBlock.FindBlock("buttonDefault");
            tree_control0.SetOnSelectHandler(new Tree.OnSelectCallback(OnSelectcallback));
            tree_control0.SetAskEditControlHandler(new Tree.AskEditControlCallback(AskEditControlCallback));
            tree_control0.SetOnEditOptionSelectedHandler(new Tree.OnEditOptionSelectedCallback(OnEditOptionSelectedCallback));
            // Delete and Default start disabled because both act on a selected coordinate system.
            buttonDefault.GetProperties().SetLogical("Enable", false);
            buttonDelete.GetProperties().SetLogical("Enable", false);
        }
        public Tree.EditControlOption OnEditOptionSelectedCallback(Tree tree, Node node, int columnID, int selectedOptionID, string selectedOptionText, Tree.ControlType type)
        {
            // Re-enables New, which AskEditControlCallback disabled while the combo box was open.
            buttonNew.Enable = true;
            // Only a non-empty option chosen in the name column of a mapped node is accepted, and
            // the NX object is renamed before the tree takes the new text.
            if (columnID == 0 && keyValues.ContainsKey(node) && !string.IsNullOrEmpty(selectedOptionText))
            {
                CartesianCoordinateSystem coord = keyValues[node];
                ufs.Obj.SetName(coord.Tag, selectedOptionText);
                // Remembered so AskEditControlCallback preselects this name next time.
                curName = selectedOptionText;
                return Tree.EditControlOption.Accept;
            }
            else
            {
                return Tree.EditControlOption.Reject;
            }


        }

        public Tree.ControlType AskEditControlCallback(Tree tree, Node node, int columnID)
        {
            // The name column edits through a combo box over nameList; the default and layer
            // columns return None and cannot be edited.
            if (columnID == 0)
            {
                int seleindex = 0;
                // Preselects the last chosen name, else the first entry; e.g. nameList A, B, C
                // with curName B gives index 1, and an empty curName gives 0.
                if (nameList.Contains(curName))
                {
                    seleindex = nameList.IndexOf(curName);
                }
                tree.SetEditOptions(nameList.ToArray(), seleindex);
                // New stays disabled until an option is chosen in OnEditOptionSelectedCallback.
                buttonNew.Enable = false;
                return Tree.ControlType.ComboBox;
            }
            return Tree.ControlType.None;
        }

        private void InitTree()
        {
            // Column 0 is the name, 1 the default marker and 2 the layer; SetColumnDisplayText and
            // the edit callbacks use these indices.
            tree_control0.InsertColumn(0, CoordinateManagementRes.Mt_Name, 180);
            tree_control0.InsertColumn(1, CoordinateManagementRes.Mt_Default, 70);
            tree_control0.InsertColumn(2, CoordinateManagementRes.Mt_Layer, 70);
            nameList = new List<string>();
            // Names may be separated by ';' or ','; empty pieces are dropped and each piece is
            // trimmed, so "A; B,,C" yields A, B and C.
            List<string> llist = ConfigData.Config.CoordinateNames.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var item in llist)
            {
                nameList.Add(item.Trim());
            }
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            DelAllNodes();
            keyValues.Clear();
            // Reads only the work part, and temporary systems are skipped so only saved ones are
            // listed.
            var coordinates = Session.GetSession().Parts.Work.CoordinateSystems;
            foreach (CartesianCoordinateSystem coordinate in coordinates)
            {
                if (coordinate.IsTemporary == false)
                {
                    LoadDataToListView(coordinate);
                }
            }

        }

        /// <summary>
        /// Allowed names for the combo box, built by InitTree; null until dialogShown_cb has run.
        /// </summary>
        private List<string> nameList { get; set; }

        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            buttonNew.Enable = true;
            // Nodes missing from keyValues are ignored, though New is still re-enabled above.
            if (keyValues.ContainsKey(node))
            {
                CartesianCoordinateSystem csys = keyValues[node];
                if (Selected)
                {
                    CurrentNode = node;
                    CurrentCoordinate = csys;
                    buttonDefault.GetProperties().SetLogical("Enable", true);
                    buttonDelete.GetProperties().SetLogical("Enable", true);
                    // Selecting a node moves the WCS onto that system's origin and orientation.
                    Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(csys.Origin, csys.Orientation.Element);
                }
                else
                {
                    // On deselect the current pair is cleared and the buttons that need a
                    // selection are disabled.
                    CurrentCoordinate = null;
                    CurrentNode = null;
                    buttonDefault.GetProperties().SetLogical("Enable", false);
                    buttonDelete.GetProperties().SetLogical("Enable", false);
                }
            }

        }

        /// <summary>
        /// 删除所有树节点
        /// </summary>
        private void DelAllNodes()
        {
            // Deletes the current root node until none remains, emptying the tree one top-level
            // node at a time.
            while (tree_control0.RootNode != null)
            {

                Node delNode = tree_control0.RootNode;
                tree_control0.DeleteNode(delNode);
            }
        }
        private void LoadDataToListView(CartesianCoordinateSystem coordinate)
        {
            // Unnamed systems fall back to their JournalIdentifier for the node text.
            string wcsName = coordinate.Name;
            if (string.IsNullOrEmpty(wcsName))
            {
                wcsName = coordinate.JournalIdentifier;
            }
            Node node = tree_control0.CreateNode(wcsName);
            node.DisplayIcon = "Mt_Coordinate_a";
            node.SelectedIcon = "Mt_Coordinate_a";
            tree_control0.InsertNode(node, null, null, Tree.NodeInsertOption.Last);
            bool isDefaultStr = false;
            // The Default_Coordinates attribute is read as a bool; when it is absent the node
            // counts as not default.
            object dvalue = Utils.PropertyTool.GetAttribute(coordinate, "Default_Coordinates");
            if (dvalue != null)
            {
                isDefaultStr = (bool)dvalue;
            }
            string displayDefault = string.Empty;
            // A default system shows the Mt_True text in column 1, and every other row leaves it
            // blank.
            if (isDefaultStr)
            {
                displayDefault = CoordinateManagementRes.Mt_True;
            }
            node.SetColumnDisplayText(1, displayDefault);
            node.SetColumnDisplayText(2, coordinate.Layer.ToString());
            // Registers the pair so the selection and edit callbacks can find the system behind
            // the node.
            keyValues.Add(node, coordinate);
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonNew)
                {
                    // init asks for bodies and draws the preview box; it returns false on an empty
                    // selection, and then nothing else happens.
                    SelectCoordinate selectCoordinate = new SelectCoordinate();
                    if (selectCoordinate.init())
                    {
                        // Null means the pick did not return OK; the preview lines are already
                        // deleted in either case.
                        CoordinatesData coordinates = selectCoordinate.SelectCsys();
                        if (coordinates != null)
                        {
                            int layer = ConfigData.Config.DefaultElectrodeBaseConfig.CoordinateLayer;
                            if (layer == 0)
                            {
                                layer = 256;
                            }
                            // The WCS is moved to the picked origin and matrix and then saved,
                            // which creates the new persistent coordinate system.
                            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(coordinates.OriginPoint, coordinates.PartM3x3);
                            CartesianCoordinateSystem cartesian = Session.GetSession().Parts.Work.WCS.Save();
                            ufs.Obj.SetLayer(cartesian.Tag, layer);
                            // This local curName shadows the field; the name is WCS plus twelve
                            // digits of two-digit year, month, day, hour, minute and second.
                            string curName = "WCS" + DateTime.Now.ToString("yyMMddHHmmss");
                            cartesian.SetName(curName);
                            // The layer is set active here, and apply_cb sets it inactive again.
                            ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_ACTIVE_LAYER);
                            // The first system added while the list is empty is marked default
                            // automatically.
                            if (keyValues.Count == 0)
                            {
                                Utils.PropertyTool.SetAttribute(cartesian, "Default_Coordinates", true);
                            }
                            // Rebuilds the tree and map, then selects the last key in keyValues.
                            LoadData();
                            tree_control0.SelectNode(keyValues.Keys.LastOrDefault(), true, true);
                        }
                    }
                }
                else if (block == buttonDelete)
                {
                    if (CurrentCoordinate != null)
                    {
                        // Deletes the NX object first, then drops the map entry and the tree node
                        // so later callbacks cannot reach the removed system.
                        ufs.Obj.DeleteObject(CurrentCoordinate.Tag);
                        keyValues.Remove(CurrentNode);
                        tree_control0.DeleteNode(CurrentNode);
                        CurrentCoordinate = null;
                        CurrentNode = null;
                        buttonDefault.GetProperties().SetLogical("Enable", false);
                        buttonDelete.GetProperties().SetLogical("Enable", false);
                    }
                }
                else if (block == buttonDefault)
                {
                    if (CurrentCoordinate != null)
                    {
                        // Every non-temporary system loses the flag before the current one gets
                        // it, so afterwards at most one of them is default.
                        var coordinates = Session.GetSession().Parts.Work.CoordinateSystems;
                        foreach (CartesianCoordinateSystem coordinate in coordinates)
                        {
                            if (coordinate.IsTemporary == false)
                            {
                                Utils.PropertyTool.SetAttribute(coordinate, "Default_Coordinates", false);
                            }
                        }
                        Utils.PropertyTool.SetAttribute(CurrentCoordinate, "Default_Coordinates", true);
                        // LoadData recreates every node, so CurrentNode is looked up again by Tag
                        // to reselect the same system.
                        LoadData();
                        CurrentNode = keyValues.Where(kv => kv.Value.Tag == CurrentCoordinate.Tag).Select(kv => kv.Key).FirstOrDefault();
                        if (CurrentNode != null)
                        {
                            tree_control0.SelectNode(CurrentNode, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from these branches is shown in an error box, and the callback
                // still returns 0.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
