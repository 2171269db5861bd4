using MtNxHelper.Base;
using System;
using NXOpen;
using NXOpen.BlockStyler;

namespace MtNxHelper.ElectrodeAssembly
{
    /// <summary>
    /// Block Styler dialog editing a CreateElectrodeAssemblyData object; the Data property must be
    /// set before Show, because LoadData and update_cb read it.
    /// </summary>
    class CreateElectrodeAssemblyDialog:DialogBase
    {
        private Group group;
        private StringBlock stringMoldNumber;
        private StringBlock stringElectrodeAssembly;
        private Group group1;
        private FolderSelection nativePath;
        private StringBlock stringSubFolder;

        public CreateElectrodeAssemblyData Data { get; set ; }
        /// <summary>
        /// Returning 0 lets the dialog close on OK or Apply; values are already held in Data by
        /// update_cb, so nothing is read here.
        /// </summary>
        public override int apply_cb()
        {
            /* ----------------------------------------------
            * Callback Name: apply_cb
            * This callback is executed after you press the OK or Apply button 
            * on the dialog.
            * Returning one (1) will keep the dialog displayed, provided there are 
            * no other dialogs in displayed state.  Returning zero (0) will dismiss 
            * the dialog if the dialog style does not preclude dismiss
            * ----------------------------------------------*/
            return 0;
        }

        /// <summary>
        /// Dialog layout comes from an embedded resource, and its labels are looked up through
        /// CreateElectrodeAssemblyRes.
        /// </summary>
        protected override byte[] DlxResource { get { return MtDialog.Properties.Resources.CreateElectrodeAssemblyDialog; } }
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return CreateElectrodeAssemblyRes.ResourceManager;
            }
        }

        /// <summary>
        /// Pushes Data into the blocks; the subfolder string block uses the "WideValue" property
        /// while the others use "Value" and "Path".
        /// </summary>
        private void LoadData()
        {
            stringMoldNumber.GetProperties().SetString("Value",Data.MouldNumber);
            stringElectrodeAssembly.GetProperties().SetString("Value", Data.ElectrodeAssemblyName);
            nativePath.GetProperties().SetString("Path", Data.WorkPath);
            stringSubFolder.GetProperties().SetString("WideValue", Data.SubFolder);
        }

        /// <summary>
        /// Copies each edited block straight back into Data, so Data always matches what the user
        /// last entered, even if the dialog is cancelled.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            /* ----------------------------------------------
            * Callback Name: update_cb
            * This callback is executed after a modification has been made to any UIBlock in the 
            * dialog.  Use this callback to update the state of other UIBlocks in the dialog.
            * ----------------------------------------------*/
            try
            {
                if (block == this.stringMoldNumber)
                {
                    Data.MouldNumber = stringMoldNumber.GetProperties().GetString("Value");
                }
                else if (block == this.stringElectrodeAssembly)
                {
                    Data.ElectrodeAssemblyName = stringElectrodeAssembly.GetProperties().GetString("Value"); ;
                }
                else if (block == this.nativePath)
                {
                    Data.WorkPath = nativePath.GetProperties().GetString("Path"); ;
                }
                else if (block == this.stringSubFolder)
                {
                    Data.SubFolder = stringSubFolder.GetProperties().GetString("WideValue"); ;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        //------------------------------------------------------------------------------
        // This callback is executed just before the dialog launch. Thus any value set 
        // here will take precedence and dialog will be launched showing that value. 
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            try
            {
                // These block IDs must match those in the dialog resource, or the cast or lookup
                // throws and the error is shown in a message box.
                group = (Group)theDialog.TopBlock.FindBlock("group");
                stringMoldNumber = (StringBlock)theDialog.TopBlock.FindBlock("stringMoldNumber");
                stringElectrodeAssembly = (StringBlock)theDialog.TopBlock.FindBlock("stringElectrodeAssembly");
                group1 = (Group)theDialog.TopBlock.FindBlock("group1");
                nativePath = (FolderSelection)theDialog.TopBlock.FindBlock("nativePath");
                stringSubFolder = (StringBlock)theDialog.TopBlock.FindBlock("stringSubFolder");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void dialogShown_cb()
        {
            // Loads values here rather than in initialize_cb, so they are refilled each time the
            // dialog is shown again after a failed check.
            LoadData();
            /* ----------------------------------------------
            * Callback Name: dialogShown_cb
            * This callback is executed after the dialog has been shown. 
            * This includes after creation, after relaunch(under NX session) 
            * and also after hide->show transition.
            * ----------------------------------------------*/
        }
    }
}
