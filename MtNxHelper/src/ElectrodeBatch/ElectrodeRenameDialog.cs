/*
 * Shows parts and their electrodes in a tree and previews find-and-replace renames in its "New
 * Name" column. initialize_cb must run first, because it looks up the blocks that the other
 * callbacks use. dialogShown_cb builds one root node per part with its electrodes as children, and
 * records each data object against its node in two dictionaries. Find and Replace text moves from
 * the string blocks into Data on each update or on apply. The show button (once Data.VerifyData
 * passes) and apply then recompute NewName for every recorded part and electrode and write it into
 * column 1.
 */
using MtDialog.Properties;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeInfo;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Resources;

namespace MtNxHelper.ElectrodeBatch
{
    public class ElectrodeRenameDialog : DialogBase
    {
        NXOpen.BlockStyler.Tree tree_control0;
        NXOpen.BlockStyler.StringBlock stringFind;
        NXOpen.BlockStyler.StringBlock stringReplace;
        NXOpen.BlockStyler.Button buttonShow;
        public ElectrodeRenameData Data { get; set; }
        protected override byte[] DlxResource => Resources.ElectrodeRenameDialog;
        protected override ResourceManager DlxLableResource => BatchRes.ResourceManager;

        public override int apply_cb()
        {
            // Reads both fields directly instead of relying on earlier update_cb calls, then
            // previews without calling VerifyData.
            this.Data.Find = stringFind.GetProperties().GetString("Value");
            this.Data.Replace = stringReplace.GetProperties().GetString("Value");
            ShowReplaceName();
            return 0;
        }

        public override void dialogShown_cb()
        {
            // Clearing the maps lets the dialog be shown again; otherwise Add would throw on keys
            // left over from an earlier display.
            keyValuePairs.Clear();
            ParentkeyValuePairs.Clear();


            tree_control0.InsertColumn(0, "Name", 200);
            tree_control0.InsertColumn(1, "New Name", 200);
            // Column 2 holds a ※ mark: every part row gets one, and an electrode row gets one only
            // when its PartCreated is set.
            tree_control0.InsertColumn(2, "Part", 50);
            foreach (var item in this.Data.PartDatas)
            {
                NXOpen.BlockStyler.Node RootNode = this.tree_control0.CreateNode(item.Part.Name);
                RootNode.DisplayIcon = "Mt_Part_Green";
                RootNode.SelectedIcon = "Mt_Part_Green";
                // AlwaysFirst puts each new node above the ones already inserted, so parts appear
                // in the reverse order of PartDatas, and electrodes in reverse order under their
                // part.
                this.tree_control0.InsertNode(RootNode, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.AlwaysFirst);
                RootNode.SetColumnDisplayText(2, "※");
                ParentkeyValuePairs.Add(item, RootNode);
                foreach (var electode in item.Electrodes)
                {
                    NXOpen.BlockStyler.Node node1 = this.tree_control0.CreateNode(electode.Attribute.Electorde_ID);
                    node1.DisplayIcon = "Mt_Electrode_Create";
                    node1.SelectedIcon = "Mt_Electrode_Create";
                    this.tree_control0.InsertNode(node1, RootNode, null, NXOpen.BlockStyler.Tree.NodeInsertOption.AlwaysFirst);
                    if (electode.PartCreated != DateTime.MinValue)
                    {
                        node1.SetColumnDisplayText(2, "※");
                    }
                    // The same electrode object listed twice would make Add throw.
                    keyValuePairs.Add(electode, node1);
                }
                RootNode.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);
                // Both fields are overwritten for each part, so after the loop they hold the last
                // part's name; Data.Find and Data.Replace are set only in update_cb or apply_cb.
                stringFind.GetProperties().SetString("Value", item.Part.Name);
                stringReplace.GetProperties().SetString("Value", item.Part.Name);
            }
        }

        public override void initialize_cb()
        {
            tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
            stringFind = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringFind");
            stringReplace = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringReplace");
            buttonShow = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonShow");
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == stringFind)
                {
                    this.Data.Find = stringFind.GetProperties().GetString("Value");
                }
                else if (block == stringReplace)
                {
                    this.Data.Replace = stringReplace.GetProperties().GetString("Value");
                }
                else if (block == buttonShow)
                {
                    // If verification fails, nothing is recomputed and no message is shown here.
                    if (this.Data.VerifyData())
                    {
                        ShowReplaceName();
                    }
                }
            }
            catch (Exception ex)
            {

                // Any exception is reported in a message box, and the callback still returns 0.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }


            return 0;
        }

        /// <summary>
        /// Maps each data object to its tree node, so ShowReplaceName can update column 1 without
        /// searching the tree.
        /// </summary>
        private Dictionary<RenamePartData, Node> ParentkeyValuePairs = new Dictionary<RenamePartData, Node>();
        private Dictionary<ElectrodeInfoData, Node> keyValuePairs = new Dictionary<ElectrodeInfoData, Node>();
        private void ShowReplaceName()
        {
            foreach (var item in ParentkeyValuePairs)
            {
                // A part whose name does not contain the find text (or with no find text) gets an
                // empty NewName, which marks it as not renamed. Replace changes every occurrence,
                // not only the first.
                if (!string.IsNullOrEmpty(this.Data.Find) && item.Key.Part.Name.Contains(this.Data.Find))
                {
                    // Example: part "P01" with Find "0" and Replace "X" becomes "PX1".
                    item.Key.NewName = item.Key.Part.Name.Replace(this.Data.Find, this.Data.Replace);
                }
                else
                {
                    item.Key.NewName = "";
                }
                item.Value.SetColumnDisplayText(1, item.Key.NewName);
            }

            foreach (var item in keyValuePairs)
            {
                if (!string.IsNullOrEmpty(this.Data.Find) && item.Key.Attribute.Electorde_ID.Contains(this.Data.Find))
                {
                    // Electrode IDs follow the same rule as parts: ID "E1_A" with Find "A" and
                    // Replace "B" becomes "E1_B".
                    item.Key.NewName = item.Key.Attribute.Electorde_ID.Replace(this.Data.Find, this.Data.Replace);

                }
                else
                {
                    item.Key.NewName = "";
                }
                item.Value.SetColumnDisplayText(1, item.Key.NewName);

            }
        }
    }
}
