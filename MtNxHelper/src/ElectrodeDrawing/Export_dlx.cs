/*
 * Shows an electrode export dialog and, once the user confirms it with PDF or 3D chosen, runs the
 * export. Export.Main builds one ExportDialogData that holds the electrode list and the PDF-or-3D
 * default. The dialog fills its tree and toggles from that object and copies the toggle states
 * back into it on apply. The part state captured before the first show is restored at the end,
 * whether the export ran, was skipped or threw.
 */
using MtNxHelper.Base;
using MtNxHelper.Entity;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using static NXOpen.BlockStyler.BlockDialog;
using System;
using System.Linq;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// Block Styler wrapper whose control fields are bound in initialize_cb; the other callbacks
    /// use those fields, so they rely on it having run first.
    /// </summary>
    public class ExportDialog : DialogBase
    {
        public ExportDialogData Data { get; set; }
        private NXOpen.BlockStyler.Tree tree_controlElectrodes;
        private NXOpen.BlockStyler.Toggle togglePDF;
        private NXOpen.BlockStyler.Toggle toggle3D;
        private NXOpen.BlockStyler.Toggle toggleUpload;
        private NXOpen.BlockStyler.Toggle toggleOverwrite;

        protected override byte[] DlxResource => MtDialog.Properties.Resources.ExportPDFDialog;
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeDrawingRes.ResourceManager;


        /// <summary>
        /// Copies all four toggles into Data. Export.Main reads ExportPDF and Export3D from Data
        /// after Show returns, and Data is reused across reshows, so a toggle left out here would
        /// keep its earlier value.
        /// </summary>
        public override int apply_cb()
        {
            Data.Upload = toggleUpload.GetProperties().GetLogical("Value");
            Data.Export3D = toggle3D.GetProperties().GetLogical("Value");
            Data.ExportPDF = togglePDF.GetProperties().GetLogical("Value");
            Data.OverwriteOldFile = toggleOverwrite.GetProperties().GetLogical("Value");
            return 0;
        }


        public override void dialogShown_cb()
        {
            tree_controlElectrodes.InsertColumn(0, "Electrode", 200);

            foreach (var item in Data.Electrodes)
            {
                Node node = tree_controlElectrodes.CreateNode(item.Attribute.Electorde_ID);
                node.DisplayIcon = "Mt_Electrode_Create";
                node.SelectedIcon = "Mt_Electrode_Create";
                // Each node is inserted first at root level, so the tree lists electrodes in
                // reverse order: electrodes A, B, C appear as C, B, A.
                tree_controlElectrodes.InsertNode(node, null, null, Tree.NodeInsertOption.First);
            }

            // This runs on every Show, so reshowing after the warning resets Overwrite to off and
            // resets PDF and 3D to the IsPDF default.
            toggleOverwrite.GetProperties().SetLogical("Value", false);
            // When the config requires uploads, Upload is forced on and locked; otherwise it is
            // left as it is.
            if (MtEntity.Config.ConfigData.Config.UploadElectrodeData)
            {
                toggleUpload.GetProperties().SetLogical("Value", true);
                toggleUpload.GetProperties().SetLogical("Enable", false);
            }

            if (Data.IsPDF)
            {
                togglePDF.GetProperties().SetLogical("Value", true);
                toggle3D.GetProperties().SetLogical("Value", false);
            }
            else
            {
                togglePDF.GetProperties().SetLogical("Value", false);
                toggle3D.GetProperties().SetLogical("Value", true);
            }
        }

        public override void initialize_cb()
        {
            tree_controlElectrodes = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlElectrodes");
            togglePDF = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePDF");
            toggle3D = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggle3D");
            toggleUpload = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
            toggleOverwrite = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleOverwrite");
        }

        /// <summary>
        /// Toggles are only read in apply_cb, so changes need no handling here.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            return 0;
        }
    }

    public class Export
    {
        public static void Main(bool isPDF)
        {
            OriginalPartStaus original = null;
            try
            {
                ExportDialog theDialog = new ExportDialog();
                theDialog.Data = new ExportDialogData();
                theDialog.Data.Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
                theDialog.Data.IsPDF = isPDF;
                bool dialogAction = false;

                // Captured before any show so that the finally block can restore it even if the
                // dialog or the export throws.
                original = new OriginalPartStaus();
                // Any response other than Ok ends the loop with dialogAction still false, so
                // nothing is exported; Ok with neither PDF nor 3D shows a warning and then shows
                // the dialog again.
                while (theDialog.Show() == Selection.Response.Ok)
                {
                    if (theDialog.Data.ExportPDF || theDialog.Data.Export3D)
                    {
                        dialogAction = true;
                        break;
                    }
                    else
                    {
                        UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ElectrodeDrawingRes.Please_choose_an_export_method);
                    }
                }

                if (dialogAction)
                {
                    theDialog.Data.ToExport();
                }
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Export", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally { original?.ToOrigianlState(); }

        }

    }

}
