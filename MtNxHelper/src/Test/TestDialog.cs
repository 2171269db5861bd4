/*
 * Test Block Styler dialog with a string field and a button. Main creates and shows it, and
 * initialize_cb looks up both blocks by name. Pressing the button creates a milling tool in the
 * work part's CAM setup and puts it on display. The string field and apply have no effect.
 */
using System;
using MtNxHelper.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace MtNxHelper.Test
{
    public class TestDialog : DialogBase
    {
        private NXOpen.BlockStyler.StringBlock string0;
        private NXOpen.BlockStyler.Button button0;

        protected override byte[] DlxResource
        {
            get
            {
                return MtDialog.Properties.Resources.TestDialog;
            }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Displays the dialog
        /// </summary>
        public static void Main()
        {
            TestDialog theDialog = new TestDialog();
            theDialog.Show();
        }
        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
        }

        public override void initialize_cb()
        {

            string0 = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("string0");
            button0 = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("button0");
        }

        /// <summary>
        /// A single UF session shared by all instances; here it adds the new tool to the display.
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == string0)
                {
                }
                else if (block == button0)
                {
                    NXOpen.Session s = NXOpen.Session.GetSession();
                    Part workPart = s.Parts.Work;
                    Part displayPart = s.Parts.Display;
                    // The tool is created under the group found by this name, with default naming,
                    // and the result is cast to a tool. Any failure in these calls is shown in a
                    // message box, and the callback still returns 0.
                    NXOpen.CAM.NCGroup nCGroup1 = workPart.CAMSetup.CAMGroupCollection.FindObject("GENERIC_MACHINE");
                    NXOpen.CAM.NCGroup nCGroup2 = workPart.CAMSetup.CAMGroupCollection.CreateTool(nCGroup1, "mill_planar", "MILL", NXOpen.CAM.NCGroupCollection.UseDefaultName.True, "MILL");
                    NXOpen.CAM.Tool tool = (NXOpen.CAM.Tool)nCGroup2;
                    s.CAMSession.PathDisplay.ShowToolPath(tool);
                    ufs.Disp.AddItemToDisplay(tool.Tag);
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
