/*
 * Drives the Block Styler dialog for DataExportToolsData: it binds the layout's blocks by name,
 * fills a tree with one node per export item, and keeps the Data options in step with the widgets.
 * initialize_cb looks up every block; dialogShown_cb then fills the tree and reads all widget
 * values into Data; update_cb copies each later change into the matching property. Data must be
 * set before Show, since dialogShown_cb reads its items and search text. A dictionary from tree
 * nodes to items lets the second column be refreshed from each item's NewName.
 */
using MtNxHelper.Base;
using MtNxHelper.Utils;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Text;

namespace MtNxHelper.Export.DataExportTools
{
    public class DataExportToolsDialog : DialogBase
    {
        /// <summary>
        /// Set by the caller before the dialog is shown. The dialog reads its Items and writes its
        /// options, and the caller reads the same object after Show returns.
        /// </summary>
        public DataExportToolsData Data { get; set; }


        /// <summary>
        /// Gets one entry per node as the tree is built. UpdataNewName looks up each top-level node
        /// here, so every node in the tree needs an entry.
        /// </summary>
        Dictionary<Node, ExportData> keyValues = new Dictionary<Node, ExportData>();

        /// <summary>
        /// Layout of the dialog as bytes from the embedded resources; the block IDs used in
        /// initialize_cb refer to this layout.
        /// </summary>
        protected override byte[] DlxResource { get { return MtDialog.Properties.Resources.DataExportToolsDialog; } }

        protected override System.Resources.ResourceManager DlxLableResource { get { return DataExportToolsRes.ResourceManager; } }

        /// <summary>
        /// Does nothing and returns 0; the export runs in the caller after Show returns OK.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            LoadData();
        }

        /// <summary>
        /// Column 0 holds the item name and column 1 the new name. The search field is set from
        /// Data before LoadLastData runs, so reading it back keeps the displayed part's name in
        /// Data.
        /// </summary>
        private void LoadData()
        {
            tree_control.InsertColumn(0, "Name", 180);
            tree_control.InsertColumn(1, "New Name", 80);
            #region 重命名
            stringLookCharacters.GetProperties().SetString("Value", Data.LookCharacters);


            #endregion


            #region 列表
            foreach (var item in Data.Items)
            {
                LoadDataToListView(item);
            }
            #endregion

            #region 加载上次选择
            // Reads every widget back into Data, because update_cb fires only on changes. Options
            // the dialog opens with, such as a toggle already on, would otherwise stay at their
            // defaults in Data.
            LoadLastData();
            #endregion
        }

        /// <summary>
        /// Copies the current value of each toggle, both text fields and the folder path into Data.
        /// An empty folder path later makes outputs go next to the source part file.
        /// </summary>
        private void LoadLastData()
        {
            Data.AfterExportRenamed = toggleAfterExportRenamed.GetProperties().GetLogical("Value");

            Data.LookCharacters = stringLookCharacters.GetProperties().GetString("Value");
            Data.ReplaceCharacters = stringReplaceCharacters.GetProperties().GetString("Value");

            Data.DWG = toggleDWG.GetProperties().GetLogical("Value");
            Data.DXF = toggleDXF.GetProperties().GetLogical("Value");
            Data.PDF = togglePDF.GetProperties().GetLogical("Value");
            Data.Print = togglePrint.GetProperties().GetLogical("Value");

            Data.BOM = toggleBOM.GetProperties().GetLogical("Value");
            Data.X_T = toggleX_T.GetProperties().GetLogical("Value");
            Data.STP = toggleSTP.GetProperties().GetLogical("Value");
            Data.IGS = toggleIGS.GetProperties().GetLogical("Value");
            Data.CATIA = toggleCATIA.GetProperties().GetLogical("Value");


            Data.WorkPath = nativeFolderBrowserWorkPath.GetProperties().GetString("Path");
        }

        /// <summary>
        /// Creates a top-level node named by DisplayName and picks its icon by item type; other
        /// types keep no icon. It then records the node in keyValues and appends it, so tree order
        /// matches Items order.
        /// </summary>
        private void LoadDataToListView(ExportData Item)
        {
            Node node0 = tree_control.CreateNode(Item.DisplayName);
            switch (Item.DataType)
            {
                case DataTypeEnum.Part:
                    node0.DisplayIcon = "Mt_Part_Q";
                    node0.SelectedIcon = "Mt_Part_Q";
                    break;
                case DataTypeEnum.Component:
                    node0.DisplayIcon = "Mt_Electrode_Create_Base_a";
                    node0.SelectedIcon = "Mt_Electrode_Create_Base_a";
                    break;
                case DataTypeEnum.Sheet:
                    node0.DisplayIcon = "Mt_Drafting_Template";
                    node0.SelectedIcon = "Mt_Drafting_Template";
                    break;
                default:
                    break;
            }

            this.keyValues.Add(node0, Item);

            tree_control.InsertNode(node0, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.AlwaysLast);

        }
        /// <summary>
        /// Walks only the top-level nodes through NextNode and writes each item's NewName into
        /// column 1.
        /// </summary>
        private void UpdataNewName()
        {
            for (var node = tree_control.RootNode; node != null; node = node.NextNode)
            {
                node.SetColumnDisplayText(1, keyValues[node].NewName);
            }
        }

        /// <summary>
        /// Matches the changed block by reference and copies just that value into Data. Any
        /// exception is shown in an error box instead of escaping, and 0 is returned in every case.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == toggleAfterExportRenamed)
                {
                    Data.AfterExportRenamed = toggleAfterExportRenamed.GetProperties().GetLogical("Value");
                }
                else if (block == stringLookCharacters)
                {
                    Data.LookCharacters = stringLookCharacters.GetProperties().GetString("Value");
                }
                else if (block == stringReplaceCharacters)
                {
                    Data.ReplaceCharacters = stringReplaceCharacters.GetProperties().GetString("Value");
                }
                else if (block == toggleDWG)
                {
                    Data.DWG = toggleDWG.GetProperties().GetLogical("Value");
                }
                else if (block == toggleDXF)
                {
                    Data.DXF = toggleDXF.GetProperties().GetLogical("Value");
                }
                else if (block == togglePDF)
                {
                    Data.PDF = togglePDF.GetProperties().GetLogical("Value");
                }
                else if (block == togglePrint)
                {
                    Data.Print = togglePrint.GetProperties().GetLogical("Value");
                }
                else if (block == toggleBOM)
                {
                    Data.BOM = toggleBOM.GetProperties().GetLogical("Value");
                }
                else if (block == toggleX_T)
                {
                    Data.X_T = toggleX_T.GetProperties().GetLogical("Value");
                }
                else if (block == toggleSTP)
                {
                    Data.STP = toggleSTP.GetProperties().GetLogical("Value");
                }
                else if (block == toggleIGS)
                {
                    Data.IGS = toggleIGS.GetProperties().GetLogical("Value");
                }
                else if (block == toggleCATIA)
                {
                    Data.CATIA = toggleCATIA.GetProperties().GetLogical("Value");
                }
                else if (block == nativeFolderBrowserWorkPath)
                {
                    Data.WorkPath = nativeFolderBrowserWorkPath.GetProperties().GetString("Path");
                }
            }
            catch (Exception ex)
            {

                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }


        /// <summary>
        /// Binds each field to its block by its ID in the layout. A cast that does not fit throws;
        /// it is reported in an error box, and the fields after it stay unbound.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                tree_control = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control");
                scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                toggleAfterExportRenamed = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleAfterExportRenamed");
                stringLookCharacters = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringLookCharacters");
                stringReplaceCharacters = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringReplaceCharacters");
                group1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
                toggleDWG = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleDWG");
                toggleDXF = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleDXF");
                togglePDF = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePDF");
                togglePrint = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePrint");
                toggleBOM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBOM");
                toggleX_T = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleX_T");
                toggleSTP = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSTP");
                toggleIGS = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIGS");
                toggleCATIA = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCATIA");
                group2 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
                nativeFolderBrowserWorkPath = (NXOpen.BlockStyler.FolderSelection)theDialog.TopBlock.FindBlock("nativeFolderBrowserWorkPath");
            }
            catch (Exception ex)
            {

                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #region UIControls
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;
        NXOpen.BlockStyler.Tree tree_control;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;
        private NXOpen.BlockStyler.Group group;
        private NXOpen.BlockStyler.Toggle toggleAfterExportRenamed;
        private NXOpen.BlockStyler.StringBlock stringLookCharacters;
        private NXOpen.BlockStyler.StringBlock stringReplaceCharacters;
        private NXOpen.BlockStyler.Group group1;
        private NXOpen.BlockStyler.Table table;
        private NXOpen.BlockStyler.Toggle toggleDWG;
        private NXOpen.BlockStyler.Toggle toggleDXF;
        private NXOpen.BlockStyler.Toggle togglePDF;
        private NXOpen.BlockStyler.Toggle togglePrint;
        private NXOpen.BlockStyler.Toggle toggleBOM;
        private NXOpen.BlockStyler.Toggle toggleX_T;
        private NXOpen.BlockStyler.Toggle toggleSTP;
        private NXOpen.BlockStyler.Toggle toggleIGS;
        private NXOpen.BlockStyler.Toggle toggleCATIA;
        private NXOpen.BlockStyler.Group group2;
        private NXOpen.BlockStyler.FolderSelection nativeFolderBrowserWorkPath;

        #endregion
    }
}
