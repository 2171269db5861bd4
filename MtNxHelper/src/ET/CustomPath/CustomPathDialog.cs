/*
 * Shows fourteen path buttons and a set-up label, each bound to a string in CustomPathData. When
 * the dialog is shown, LoadData copies Path1 through Path14 and SetUp into the blocks' "Value"
 * property. After that, update_cb copies a button's "Value" back into its matching Path property
 * whenever that button reports a change. The set-file button is looked up but never loaded or
 * acted on, the label is written only on show, and apply_cb does no work.
 */
using System;
using MtNxHelper.Base;
using MtNxHelper.ET.MtOpenCustomPath;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.BlockStyler;

namespace MtNxHelper.ET.CustomPath
{

    public class CustomPathDialog : DialogBase
    {
        /// <summary>
        /// Must be assigned before the dialog is shown, since LoadData reads every path from it.
        /// </summary>
        public CustomPathData Data { get; set; }

        /// <summary>
        /// Button N maps to Data.PathN; the field, the block name and the property must keep the
        /// same number, e.g. buttonPath7 reads and writes Path7.
        /// </summary>
        private Button buttonPath1;
        private Button buttonPath2;
        private Button buttonPath3;
        private Button buttonPath4;
        private Button buttonPath5;
        private Button buttonPath6;
        private Button buttonPath7;
        private Button buttonPath8;
        private Button buttonPath9;
        private Button buttonPath10;
        private Button buttonPath11;
        private Button buttonPath12;
        private Button buttonPath13;
        private Button buttonPath14;
        /// <summary>
        /// Shows Data.SetUp; it is written when the dialog opens, and its update branch is empty,
        /// so edits never reach Data.
        /// </summary>
        private Label labelSetUp;
        /// <summary>
        /// Cached in initialize_cb but not touched by LoadData, and its branch in update_cb is
        /// empty.
        /// </summary>
        private Button buttonSetFile;

        protected override byte[] DlxResource
        {
            get { return MtDialog.Properties.Resources.CustomPathDialog; }
        }

        protected override global::System.Resources.ResourceManager DlxLableResource
        {
            get { return CustomPathRes.ResourceManager; }
        }

        /// <summary>
        /// Returns 0 without reading any block; Data already holds each change, because update_cb
        /// copies it as it happens.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        /// <summary>
        /// Sets 15 blocks in order; if one of them is null because its lookup failed, the call
        /// throws at that point and the blocks after it stay unset.
        /// </summary>
        private void LoadData()
        {
            buttonPath1.GetProperties().SetString("Value", Data.Path1);
            buttonPath2.GetProperties().SetString("Value", Data.Path2);
            buttonPath3.GetProperties().SetString("Value", Data.Path3);
            buttonPath4.GetProperties().SetString("Value", Data.Path4);
            buttonPath5.GetProperties().SetString("Value", Data.Path5);
            buttonPath6.GetProperties().SetString("Value", Data.Path6);
            buttonPath7.GetProperties().SetString("Value", Data.Path7);
            buttonPath8.GetProperties().SetString("Value", Data.Path8);
            buttonPath9.GetProperties().SetString("Value", Data.Path9);
            buttonPath10.GetProperties().SetString("Value", Data.Path10);
            buttonPath11.GetProperties().SetString("Value", Data.Path11);
            buttonPath12.GetProperties().SetString("Value", Data.Path12);
            buttonPath13.GetProperties().SetString("Value", Data.Path13);
            buttonPath14.GetProperties().SetString("Value", Data.Path14);
            labelSetUp.GetProperties().SetString("Value", Data.SetUp);
        }

        public override void dialogShown_cb()
        {
            // Runs after initialize_cb has cached the blocks; it is not wrapped in a try, so an
            // error from LoadData is not caught here.
            LoadData();

        }

        /// <summary>
        /// Each name must match the block's id in the CustomPathDialog resource; exceptions during
        /// lookup or casting are shown in a message box, not rethrown.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                buttonPath1 = (Button) theDialog.TopBlock.FindBlock("buttonPath1");
                buttonPath2 = (Button) theDialog.TopBlock.FindBlock("buttonPath2");
                buttonPath3 = (Button) theDialog.TopBlock.FindBlock("buttonPath3");
                buttonPath4 = (Button) theDialog.TopBlock.FindBlock("buttonPath4");
                buttonPath5 = (Button) theDialog.TopBlock.FindBlock("buttonPath5");
                buttonPath6 = (Button) theDialog.TopBlock.FindBlock("buttonPath6");
                buttonPath7 = (Button) theDialog.TopBlock.FindBlock("buttonPath7");
                buttonPath8 = (Button) theDialog.TopBlock.FindBlock("buttonPath8");
                buttonPath9 = (Button) theDialog.TopBlock.FindBlock("buttonPath9");
                buttonPath10 = (Button) theDialog.TopBlock.FindBlock("buttonPath10");
                buttonPath11 = (Button) theDialog.TopBlock.FindBlock("buttonPath11");
                buttonPath12 = (Button) theDialog.TopBlock.FindBlock("buttonPath12");
                buttonPath13 = (Button) theDialog.TopBlock.FindBlock("buttonPath13");
                buttonPath14 = (Button) theDialog.TopBlock.FindBlock("buttonPath14");
                labelSetUp = (Label) theDialog.TopBlock.FindBlock("labelSetUp");
                buttonSetFile = (Button) theDialog.TopBlock.FindBlock("buttonSetFile");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Compares by reference with the cached blocks, so only one branch runs per call; changes
        /// from labelSetUp or buttonSetFile fall into empty branches and leave Data unchanged.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonPath1)
                {
                    // Reads the button's current string back, so Data.Path1 always holds the last
                    // value the dialog reported for this block.
                    Data.Path1 = buttonPath1.GetProperties().GetString("Value");
                }
                else if (block == buttonPath2)
                {
                    Data.Path2 = buttonPath2.GetProperties().GetString("Value");
                }
                else if (block == buttonPath3)
                {
                    Data.Path3 = buttonPath3.GetProperties().GetString("Value");
                }
                else if (block == buttonPath4)
                {
                    Data.Path4 = buttonPath4.GetProperties().GetString("Value");
                }
                else if (block == buttonPath5)
                {
                    Data.Path5 = buttonPath5.GetProperties().GetString("Value");
                }
                else if (block == buttonPath6)
                {
                    Data.Path6 = buttonPath6.GetProperties().GetString("Value");
                }
                else if (block == buttonPath7)
                {
                    Data.Path7 = buttonPath7.GetProperties().GetString("Value");
                }
                else if (block == buttonPath8)
                {
                    Data.Path8 = buttonPath8.GetProperties().GetString("Value");
                }
                else if (block == buttonPath9)
                {
                    Data.Path9 = buttonPath9.GetProperties().GetString("Value");
                }
                else if (block == buttonPath10)
                {
                    Data.Path10 = buttonPath10.GetProperties().GetString("Value");
                }
                else if (block == buttonPath11)
                {
                    Data.Path11 = buttonPath11.GetProperties().GetString("Value");
                }
                else if (block == buttonPath12)
                {
                    Data.Path12 = buttonPath12.GetProperties().GetString("Value");
                }
                else if (block == buttonPath13)
                {
                    Data.Path13 = buttonPath13.GetProperties().GetString("Value");
                }
                else if (block == buttonPath14)
                {
                    Data.Path14 = buttonPath14.GetProperties().GetString("Value");
                }
                else if (block == labelSetUp)
                {
                }
                else if (block == buttonSetFile)
                {
                }
            }
            catch (Exception ex)
            {
                // An error is reported but not rethrown, so the dialog stays in use and Data keeps
                // any earlier values.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            // Returns 0 in every case, including after an exception has been shown.
            return 0;
        }
    }
}
