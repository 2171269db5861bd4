/*
 * BlockStyler dialog for renumbering electrodes layer by layer. dialogShown_cb binds the tree,
 * loads the data in layer mode, sets which controls are visible, fills the controls and columns,
 * and limits selection to solid bodies that filter_cb accepts as electrodes. update_cb copies each
 * control change into Data and reloads the list when the process type or the selection changes.
 * Preview runs from the Preview button or from Apply and assigns new numbers per layer. It writes
 * them to the tree and collects the electrodes to rename in Data.ChangeElectrodeles, which the
 * caller checks after OK. keyValues links tree nodes to electrode records and is shared by
 * LoadDataToTree and Preview.
 */
using MtEntity;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Selection;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeBatch
{
    public class BatchModifyElectrodeNumberDialog : DialogBase
    {
        /// <summary>
        /// Passed with the tree to TreeManager in dialogShown_cb.
        /// </summary>
        public const string customizeKey = "5202c97f-c6aa-446e-bfbf-45b737f7da6c";
        public ColumnManager columnManager;

        public BatchModifyElectrodeNumberData Data { get; set; }

        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;
        private NXOpen.BlockStyler.Tree tree_control0; // Block type: Tree Control//ColumnProperties//
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;
        private NXOpen.BlockStyler.Enumeration enumProcessType; // Block type: Enumeration//Item//
        private NXOpen.BlockStyler.SelectObject selection0; // Block type: Select Object//Selection//
        private NXOpen.BlockStyler.Toggle toggleCreateLayer; // Block type: Toggle//Item//
        private NXOpen.BlockStyler.Group group; // Block type: Group
        private NXOpen.BlockStyler.IntegerBlock integerStartLayer; // Block type: Integer
        private NXOpen.BlockStyler.IntegerBlock integerEndLayer; // Block type: Integer
        private NXOpen.BlockStyler.Toggle toggleSkipNullLayer; // Block type: Toggle//Item//
        private NXOpen.BlockStyler.StringBlock stringName; // Block type: String//Body//
        private NXOpen.BlockStyler.Button buttonReadName;
        private NXOpen.BlockStyler.Button buttonPreview;

        /// <summary>
        /// Layout embedded as a resource. The block names looked up in initialize_cb must exist in
        /// it.
        /// </summary>
        protected override byte[] DlxResource
        {
            get { return MtDialog.Properties.Resources.BatchModifyElectrodeNumberDialog; }
        }
        protected override System.Resources.ResourceManager DlxLableResource => BatchRes.ResourceManager;
        /// <summary>
        /// Apply reads every control and reruns the preview, so the New Name column reflects the
        /// current input.
        /// </summary>
        public override int apply_cb()
        {
            this.GetValue();
            this.Preview();
            return 0;
        }

        public override void dialogShown_cb()
        {
            TreeManager treeManger = new TreeManager(this.tree_control0, customizeKey);
            treeManger.DataSource = Data.Electrodeles;
            // Data is loaded here only when the process type is 0, the layer range mode.
            var processTypeEnum = this.enumProcessType.GetProperties().GetEnum("Value");
            if (processTypeEnum == 0)
            {
                Data.initData();
            }
            ChangeUI(processTypeEnum);
            LoadBaseData();
            this.LoadDataToTree();

            // Only solid bodies can be picked, and filter_cb then narrows them to electrodes.
            this.selection0.SetSelectionFilter(SelectionAction.ClearAndEnableSpecific, new MaskTriple[] {
                    new MaskTriple(UFConstants.UF_solid_type, UFConstants.UF_solid_body_subtype, 36)
                });
        }

        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            // 1 accepts the object and 0 rejects it, depending on IsElectrode.
            if (((NXObject)selectedObject).IsElectrode())
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Receives enum member names in the same order as the displayed items. It is appended to
        /// on every LoadBaseData call.
        /// </summary>
        List<string> ToolTypes = new List<string>();

        private void LoadBaseData()
        {
            var type = typeof(ProcessTypeEnum);
            // Display names are added in Enum.GetValues order. GetValue and update_cb cast the
            // control's index straight back to ProcessTypeEnum, which lines up when the members
            // are numbered in order from 0.
            var press = Enum.GetValues(type);
            var items = new List<string>();
            foreach (var item in press)
            {
                var name = type.GetField(item.ToString()).GetItemDispName();
                items.Add(name);
                ToolTypes.Add(item.ToString());
            }
            this.enumProcessType.GetProperties().SetEnumMembers("Value", items.ToArray());

            // The fields take the range and start number that initData derived, or the earlier
            // values if nothing was loaded.
            this.integerStartLayer.Value = Data.StartLayer;
            this.integerEndLayer.Value = Data.EndLayer;
            this.stringName.Value = Data.ElectrodeNumber;

            // Column 0 holds the node text, the current ID. LoadDataToTree and Preview write
            // columns 1 to 3 by index, so this order must stay in step with them.
            this.tree_control0.InsertColumn(0, "Name", 180);
            this.tree_control0.InsertColumn(1, "Layer", 30);
            this.tree_control0.InsertColumn(2, "Count", 30);
            this.tree_control0.InsertColumn(3, "New Name", 180);


        }



        /// <summary>
        /// Preview walks this map to reset and display new names, so it must be rebuilt each time
        /// the tree is.
        /// </summary>
        Dictionary<Node, ElectrodeleBodyData> keyValues = new Dictionary<Node, ElectrodeleBodyData>();

        private void LoadDataToTree()
        {
            this.keyValues.Clear();
            // Each pass deletes the current first node until RootNode is null, clearing nodes left
            // from an earlier load.
            while (this.tree_control0.RootNode != null)
            {
                Node nodeToRemove = this.tree_control0.RootNode;
                this.tree_control0.DeleteNode(nodeToRemove);
            }
            foreach (var item in Data.Electrodeles)
            {
                Node node = this.tree_control0.CreateNode(item.Attribute.Electorde_ID);
                node.DisplayIcon = "Mt_Electrode_Create";
                node.SelectedIcon = "Mt_Electrode_Create";
                // Appending keeps the nodes in the same order as Data.Electrodeles.
                this.tree_control0.InsertNode(node, null, null, Tree.NodeInsertOption.AlwaysLast);
                node.SetColumnDisplayText(1, item.Layer.ToString());
                node.SetColumnDisplayText(2, item.Bodys.Count.ToString());
                this.keyValues.Add(node, item);
            }
        }

        public override void initialize_cb()
        {
            try
            {
                // The names must match block IDs in the layout. An exception shows an error box,
                // and the blocks after the failing one stay null.
                this.scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                this.tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                this.scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                this.enumProcessType = (Enumeration)theDialog.TopBlock.FindBlock("enumProcessType");
                this.selection0 = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
                this.toggleCreateLayer = (Toggle)theDialog.TopBlock.FindBlock("toggleCreateLayer");
                this.group = (Group)theDialog.TopBlock.FindBlock("group");
                this.integerStartLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerStartLayer");
                this.integerEndLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerEndLayer");
                this.toggleSkipNullLayer = (Toggle)theDialog.TopBlock.FindBlock("toggleSkipNullLayer");
                this.stringName = (StringBlock)theDialog.TopBlock.FindBlock("stringName");
                this.buttonReadName = (Button)theDialog.TopBlock.FindBlock("buttonReadName");
                this.buttonPreview = (Button)theDialog.TopBlock.FindBlock("buttonPreview");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Copies every control into Data so the preview does not depend on update_cb having fired
        /// for each change. It does not call initData, so the electrode list stays as last loaded.
        /// </summary>
        private void GetValue()
        {
            Data.SkipNullLayer = this.toggleSkipNullLayer.GetProperties().GetLogical("Value");
            Data.StartLayer = this.integerStartLayer.GetProperties().GetInteger("Value");
            Data.EndLayer = this.integerEndLayer.GetProperties().GetInteger("Value");
            Data.CreateLayerName = this.toggleCreateLayer.GetProperties().GetLogical("Value");
            Data.ElectrodeNumber = this.stringName.GetProperties().GetString("Value");
            int pv = this.enumProcessType.GetProperties().GetEnum("Value");
            Data.ProcessType = (ProcessTypeEnum)pv;
            List<TaggedObject> Elements = this.selection0.GetSelectedObjects().ToList();
            Data.SelectElectrodes.Clear();
            Data.SelectElectrodes.AddRange(Elements);
        }

        /// <summary>
        /// 当控件值改变的时候
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // Switching the process type stores it, reloads the electrode list and the tree,
                // and shows the controls for that mode.
                if (block == enumProcessType)
                {
                    var pv = this.enumProcessType.GetProperties().GetEnum("Value");
                    Data.ProcessType = (ProcessTypeEnum)pv;
                    if (pv == 0)
                    {
                        Data.initData();
                    }
                    else
                    {
                        Data.initData();
                    }
                    this.LoadDataToTree();
                    ChangeUI(pv);
                }
                else if (block == selection0)
                {
                    // The new selection replaces the stored one. The list is reloaded from it, and
                    // the layer fields are reset to its first and last layers.
                    List<TaggedObject> Elements = this.selection0.GetSelectedObjects().ToList();
                    Data.SelectElectrodes.Clear();
                    Data.SelectElectrodes.AddRange(Elements);
                    Data.initData();
                    this.integerStartLayer.Value = Data.StartLayer;
                    this.integerEndLayer.Value = Data.EndLayer;
                    this.LoadDataToTree();
                }
                else if (block == toggleCreateLayer)
                {
                    Data.CreateLayerName = toggleCreateLayer.Value;
                }
                else if (block == integerStartLayer)
                {
                    Data.StartLayer = integerStartLayer.Value;
                }
                else if (block == integerEndLayer)
                {
                    Data.EndLayer = integerEndLayer.Value;
                }
                else if (block == toggleSkipNullLayer)
                {
                    Data.SkipNullLayer = toggleSkipNullLayer.Value;
                }
                else if (block == stringName)
                {
                    Data.ElectrodeNumber = stringName.Value;
                }
                else if (block == buttonReadName)
                {
                    // Copies the ID of the first selected object into the name field, but only for
                    // the four electrode object types. In every other case the field is left
                    // unchanged.
                    List<TaggedObject> Elements = this.selection0.GetSelectedObjects().ToList();
                    if (Elements != null && Elements.Count > 0)
                    {
                        var att = ((NXObject)Elements[0]).GetProperty<MtImsLibrary.ElectrodeAttribute>();
                        if (att.Object_Type == MtImsLibrary.ObjectTypeEnum.ElectrodeComponent
                            || att.Object_Type == MtImsLibrary.ObjectTypeEnum.ElectrodeSubFile
                            || att.Object_Type == MtImsLibrary.ObjectTypeEnum.ElectrodeSubLeft
                            || att.Object_Type == MtImsLibrary.ObjectTypeEnum.ElectrodeSubRight)
                        {
                            stringName.Value = att.Electorde_ID;
                        }
                    }
                }
                else if (block == buttonPreview)
                {
                    this.GetValue();
                    this.Preview();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// 预览效果并返回是否可以重命名
        /// </summary>
        /// <returns></returns>
        public bool Preview()
        {
            // Clears earlier results. An electrode outside the new range therefore shows an empty
            // New Name and is not renamed.
            Data.ChangeElectrodeles.Clear();
            foreach (var item in this.keyValues)
            {
                item.Value.NewName = string.Empty;
            }


            var numStr = Data.ElectrodeNumber;

            // Walks layers from StartLayer to EndLayer inclusive, and every electrode on a layer
            // gets the same number. Take layers 10 to 12 with electrodes only on 10 and 12,
            // starting from N. With SkipNullLayer, layer 12 gets N incremented once. Without it,
            // the empty layer 11 uses up one increment, so layer 12 gets N incremented twice. If
            // StartLayer is greater than EndLayer, nothing is assigned.
            for (int i = Data.StartLayer; i < Data.EndLayer + 1; i++)
            {
                var eles = Data.Electrodeles.Where(ele => ele.Layer == i).ToArray();
                if (eles != null && eles.Length > 0)
                {
                    foreach (var ele in eles)
                    {
                        ele.NewName = numStr;
                    }
                }
                if(Data.SkipNullLayer)
                {
                    if (eles != null && eles.Length > 0)
                    {
                        numStr = MtNxHelper.Utils.StringTools.IncrementString(numStr);
                    }
                }
                else
                {
                    numStr = MtNxHelper.Utils.StringTools.IncrementString(numStr);
                }
            }

            // An electrode joins the change list only if it has a non-empty new name that differs
            // from its current ID. Electrodes that already carry their target number are left
            // alone.
            foreach (var item in this.keyValues)
            {
                item.Key.SetColumnDisplayText(3, item.Value.NewName);
                if (!string.IsNullOrEmpty(item.Value.NewName) && item.Value.Attribute.Electorde_ID != item.Value.NewName)
                {
                    Data.ChangeElectrodeles.Add(item.Value);
                }
            }

            // Mirrors Data.VerifyData, which the entry loop checks after OK.
            return Data.ChangeElectrodeles.Count > 0;
        }


        /// <summary>
        /// Value 0 shows the layer range group and hides the selection and Read Name controls, and
        /// value 1 does the reverse. Any other value leaves visibility unchanged.
        /// </summary>
        private void ChangeUI(int ProcessType)
        {
            if (ProcessType == 0)
            {
                this.selection0.GetProperties().SetLogical("Show", false);
                this.group.GetProperties().SetLogical("Show", true);
                this.buttonReadName.GetProperties().SetLogical("Show", false);
            }
            else if (ProcessType == 1)
            {
                this.selection0.GetProperties().SetLogical("Show", true);
                this.group.GetProperties().SetLogical("Show", false);
                this.buttonReadName.GetProperties().SetLogical("Show", true);
            }
        }
    }
}
