/*
 * Block Styler dialog that drives MirrorElectrode. Choosing electrodes, a plane, a start name, a
 * start layer or the preview toggle each passes the new value to Data. Data then renames, previews
 * or rebuilds its list, and the tree is refreshed to show the result. Apply reads the start name
 * and layer from the fields again, assigns final names and layers, and commits the mirrored
 * copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeBase;
using MtImsLibrary;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Utils;

namespace MtNxHelper.ElectrodeBatch
{
    class MirrorElectrodeDialog : DialogBase
    {
        public MirrorElectrode Data { get; set; }
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;// Block类型: 滚动窗口

        private NXOpen.BlockStyler.Tree tree_control0;// Block类型: Tree
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;// Block类型: 滚动窗口

        private NXOpen.BlockStyler.SelectObject selection0;// Block类型: 选择对象
        private NXOpen.BlockStyler.SpecifyPlane plane0;
        private NXOpen.BlockStyler.Group group0;// Block类型: 组
        private NXOpen.BlockStyler.StringBlock stringStartName;
        private NXOpen.BlockStyler.IntegerBlock integerStartLayer;
        private NXOpen.BlockStyler.Toggle togglePreview;

        public MirrorElectrodeDialog() 
        {
            // Building MirrorElectrode here reads the part's existing electrodes, so the default
            // start name and layer are known before the dialog is shown.
            this.Data = new MirrorElectrode();
        }

        /// <summary>
        /// The dialog layout comes from an embedded resource, and its labels come from the batch
        /// resource manager.
        /// </summary>
        protected override byte[] DlxResource => MtDialog.Properties.Resources.MirrorElectrodeDialog;

        protected override System.Resources.ResourceManager DlxLableResource => BatchRes.ResourceManager;

        public override int apply_cb()
        {
            this.Data.ElectrodeNumber = this.stringStartName.Value;
            this.Data.StartLayer = this.integerStartLayer.Value;
            this.Data.SetElectrodeName();
            this.Data.ToDo();
            return 0;
        }

        public override void dialogShown_cb()
        {            
            // Selection is limited to one type by this mask, and filter_cb narrows it further to
            // electrodes.
            selection0.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, new NXOpen.Selection.MaskTriple[] { new NXOpen.Selection.MaskTriple(70, 0, 36) });

            // Column 0 holds the node text, which LoadDataToTree fills with the current electrode
            // ID. The other columns are set by index.
            tree_control0.InsertColumn(0, "Name", 180);
            tree_control0.InsertColumn(1, "Layer", 30);
            tree_control0.InsertColumn(2, "Count", 30);
            tree_control0.InsertColumn(3, "New Name", 180);
            tree_control0.InsertColumn(4, "New Layer", 30);
            // Fields are filled from the defaults Data worked out at construction.
            this.integerStartLayer.Value = this.Data.StartLayer;
            this.stringStartName.Value = this.Data.ElectrodeNumber;
            this.Data.UsePreview = this.togglePreview.Value;
        }

        /// <summary>
        /// Root nodes are deleted one at a time until none is left, then each electrode is inserted
        /// as the first node. As a result the tree lists Electrodeles in reverse order.
        /// </summary>
        private void LoadDataToTree()
        {
            while (this.tree_control0.RootNode != null)
            {
                var node = this.tree_control0.RootNode;
                this.tree_control0.DeleteNode(node);
            }
            foreach (var item in this.Data.Electrodeles)
            {
                var node = this.tree_control0.CreateNode(item.Attribute.Electorde_ID);
                node.DisplayIcon = "Mt_Electrode_Create";
                node.SelectedIcon = "Mt_Electrode_Create";
                this.tree_control0.InsertNode(node, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.AlwaysFirst);
                node.SetColumnDisplayText(1, item.Layer.ToString());
                node.SetColumnDisplayText(2, item.Bodys.Count.ToString());
                node.SetColumnDisplayText(3, item.NewName);
                node.SetColumnDisplayText(4, item.NewLayer.ToString());
            }
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == this.selection0)
                {
                    // The selection block's full current set replaces SelectElectrodes, and
                    // initData then keeps copies for electrodes that are still selected.
                    var selectItem = this.selection0.GetSelectedObjects().ToList();
                    this.Data.SelectElectrodes.Clear();
                    this.Data.SelectElectrodes.AddRange(selectItem);
                    this.Data.initData();
                    this.LoadDataToTree();
                    // false is passed so copies carried over for still-selected electrodes are
                    // kept, and only newly added ones are mirrored.
                    this.Data.ToPreview(false);
                }
                else if (block == this.plane0)
                {
                    if (this.plane0.GetSelectedObjects() != null && this.plane0.GetSelectedObjects().Length != 0)
                    {
                        this.Data.plane = (NXOpen.Plane)this.plane0.GetSelectedObjects()[0];
                    }
                    else
                    {
                        this.Data.plane = null;
                    }
                    // true is passed so copies made against the previous plane are deleted before
                    // mirroring again. A cleared plane deletes them without mirroring.
                    this.Data.ToPreview(true);
                }
                else if (block == this.stringStartName)
                {
                    this.Data.ElectrodeNumber = this.stringStartName.Value;
                    // A new start name or start layer only renames; no bodies are mirrored or
                    // moved until apply.
                    this.Data.SetElectrodeName();
                    this.LoadDataToTree();
                }
                else if (block == this.integerStartLayer)
                {
                    this.Data.StartLayer = this.integerStartLayer.Value;
                    this.Data.SetElectrodeName();
                    this.LoadDataToTree();
                }
                else if (block == this.togglePreview)
                {
                    this.Data.UsePreview = this.togglePreview.Value;
                    this.Data.ToPreview(false);
                    this.LoadDataToTree();
                }
            }
            catch (System.Exception ex)
            {
                // Errors from any branch, including the throw when no free layer is left, are
                // shown here, and the callback still returns 0.
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {
            if (block == this.selection0)
            {
                // Only objects for which IsElectrode holds can be picked in the electrode
                // selection block. Every other block accepts anything.
                if (((NXOpen.NXObject)selectedObject).IsElectrode())
                {
                    return 1;
                }
                return 0;
            }
            return 1;
        }

        public override void initialize_cb()
        {
            // The block names must match the IDs in the dialog layout, or the casts or later uses
            // of these fields fail.
            this.scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            this.tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
            this.scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            this.selection0 = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
            this.plane0 = (NXOpen.BlockStyler.SpecifyPlane)theDialog.TopBlock.FindBlock("plane0");
            this.group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
            this.stringStartName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringStartName");
            this.integerStartLayer = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerStartLayer");
            this.togglePreview = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePreview");
        }
    }
}
