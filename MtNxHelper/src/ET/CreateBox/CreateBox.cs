/*
 * Builds a solid block from a dialog. Main seeds CreateBoxData with 100 x 100 x 100, shows
 * CreateBoxDialog, and only on Ok passes that same data object to CreateBoxa. The dialog shares
 * the object with the caller: when shown it pushes the three sizes into its double blocks, and
 * each edited size or picked point is written straight back into the object. So whatever the user
 * last changed is what CreateBoxa builds.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using NXOpenUI;
using static NXOpen.UF.UFObj;

namespace MtNxHelper.ET.CreateBox
{
    public class CreateBox
    {
        public static void Main()
        {
            Session theSession = Session.GetSession();
            
            var dlg = new CreateBoxDialog();
            // Must be assigned before Show, since LoadData reads the sizes from it; the dialog
            // edits this instance in place, and Main reads it back afterwards.
            dlg.Data = new CreateBoxData();
            dlg.Data.Length = 100;
            dlg.Data.Width = 100;
            dlg.Data.Height = 100;
            
            // Any other response, such as Cancel or closing the dialog, ends Main without creating
            // geometry.
            if (dlg.Show() == NXOpen.Selection.Response.Ok)
            {
                CreateBox.CreateBoxa(dlg.Data);
            }
        }
        
        public static void CreateBoxa(CreateBoxData data)
        {
            // Nullsign creates the block as a new body rather than uniting it with, or subtracting
            // it from, an existing one.
            FeatureSigns sign = FeatureSigns.Nullsign;
            // The corner comes from p3, which only update_cb sets, and only when the point block
            // reports a change; if no point is picked, the corner is whatever CreateBoxData starts
            // with.
            double[] origin = new [] { data.p3.X, data.p3.Y, data.p3.Z };
            // Sizes are passed as expression strings, e.g. the defaults 100, 100, 100 become
            // "100", "100", "100".
            string [] edgeLengths = new[]{data.Length.ToString(), data.Width.ToString(), data.Height.ToString()};
            Tag blockTag = Tag.Null;
            UFSession.GetUFSession().Modl.CreateBlock1(sign, origin, edgeLengths, out blockTag);
        }
        
    }
    
    
    public class CreateBoxDialog : MtNxHelper.Base.DialogBase
    {
        public CreateBoxData Data { get; set; }

        private SpecifyPoint pointDrop;
        private DoubleBlock doubleLength;
        private DoubleBlock doubleWidth;
        private DoubleBlock doubleHeight;

        public override int apply_cb()
        {
            return 0;
        }

        protected override byte[] DlxResource
        {
            get { return MtDialog.Properties.Resources.CreateBoxDialog; }
        }

        protected override global::System.Resources.ResourceManager DlxLableResource
        {
            get { return MtNxHelper.ElectrodeAssembly.CreateElectrodeAssemblyRes.ResourceManager; }
        }

        /// <summary>
        /// Only the three sizes are seeded; the point block is left as the dialog opens it.
        /// </summary>
        private void LoadData()
        {
            doubleLength.GetProperties().SetDouble("Value", Data.Length);
            doubleWidth.GetProperties().SetDouble("Value", Data.Width);
            doubleHeight.GetProperties().SetDouble("Value", Data.Height);
        }

        public override void dialogShown_cb()
        {
            // Runs after initialize_cb has cached the blocks, so the fields it uses are already
            // assigned.
            LoadData();

        }

        public override void initialize_cb()
        {
            try
            {
                // Errors while looking up or casting blocks are shown in a message box and not
                // rethrown.
                pointDrop = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointDrop");
                doubleLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLength");
                doubleWidth = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleWidth");
                doubleHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleHeight");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Compares by reference with the blocks cached in initialize_cb, so each change
                // reaches only its matching Data field.
                if (block == pointDrop)
                {
                    this.Data.p3 = pointDrop.Point;
                }
                else if (block == doubleLength)
                {
                    this.Data.Length = doubleLength.GetProperties().GetDouble("Value");
                }
                else if (block == doubleWidth)
                {
                    this.Data.Width = doubleWidth.GetProperties().GetDouble("Value");
                }
                else if (block == doubleHeight)
                {
                    this.Data.Height = doubleHeight.GetProperties().GetDouble("Value");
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
