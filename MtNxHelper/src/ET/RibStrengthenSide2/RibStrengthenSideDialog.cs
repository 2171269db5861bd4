/*
 * Binds a Block UI Styler dialog to a RibStrengthenSideData object in both directions.
 * initialize_cb looks up each block by its layout ID and keeps a typed reference. dialogShown_cb
 * then copies every value from Data into those blocks, and update_cb copies back only the value of
 * the block the user just changed. Data is the only state shared with the caller, so it must be
 * assigned before the dialog is shown, and the caller reads the edited values from it afterwards.
 * apply_cb returns 0 without touching anything.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using MtNxHelper;
using MtDialog;
using MtNxHelper.Base;
using System.Reflection;
using System.Resources;
using MtDialog.Properties;
using BlockStyler = NXOpen.BlockStyler;
//------------------------------------------------------------------------------
//Represents the Block UI Styler dialog
//------------------------------------------------------------------------------

namespace MtNxHelper.ET.RibStrengthenSide2
{
    internal class RibStrengthenSideDialog : DialogBase
    {
        // class members

        private BlockStyler.Enumeration enum0;// Block type: Enumeration
        private BlockStyler.Group group;// Block type: GroupBox
        private BlockStyler.DoubleBlock doubleOffset;// Block type: Double
        private BlockStyler.DoubleBlock doubleAngle;// Block type: Double
        private BlockStyler.DoubleBlock baL;// Block type: Double
        private BlockStyler.DoubleBlock baW;// Block type: Double
        private BlockStyler.DoubleBlock baDia;// Block type: Double
        private BlockStyler.DoubleBlock doubleRadiusInner;// Block type: Double
        /// <summary>
        /// toggleRadius is paired with the bool Data.Radius and doubleRadius with the double
        /// Data.Radius1; keep these pairings the same in LoadData and update_cb.
        /// </summary>
        private BlockStyler.Toggle toggleRadius;// Block type: Toggle
        private BlockStyler.DoubleBlock doubleRadius;// Block type: Double
        //------------------------------------------------------------------------------

        public RibStrengthenSideData Data { get; set; }

        #region NX

        /// <summary>
        /// The dialog layout comes from an embedded byte resource and its labels from the
        /// RibStrengthenSideRes resource manager, both supplied to DialogBase through these
        /// overrides.
        /// </summary>
        protected override byte[] DlxResource => Resources.RibStrengthenSideDialog;
        protected override ResourceManager DlxLableResource => RibStrengthenSideRes.ResourceManager;

        
        //------------------------------------------------------------------------------
        //Callback Name: apply_cb
        //------------------------------------------------------------------------------
        public override int apply_cb()
        {
            return (0);
        }
        /// <summary>
        /// Pushes every field of Data into its block. Data is dereferenced without a null check and
        /// nothing here catches exceptions, so a null Data, or a block left null by a failed
        /// lookup, throws out of this method.
        /// </summary>
        public void LoadData()
        {
            // The enum's integer value is written as the block's selection, and update_cb casts it
            // back the same way, so CreateTypeEnum's numeric values must follow the order of the
            // block's options; for example a CreateType whose value is 1 selects the second
            // option.
            enum0.GetProperties().SetEnum("Value", (int)Data.CreateType);
            doubleOffset.GetProperties().SetDouble("Value", Data.Offset);
            doubleAngle.GetProperties().SetDouble("Value", Data.Angle);
            baL.GetProperties().SetDouble("Value", Data.Length);
            baW.GetProperties().SetDouble("Value", Data.Width);
            baDia.GetProperties().SetDouble("Value", Data.Diam);
            doubleRadiusInner.GetProperties().SetDouble("Value", Data.RadiusInner);
            toggleRadius.GetProperties().SetLogical("Value", Data.Radius);
            doubleRadius.GetProperties().SetDouble("Value", Data.Radius1);
        }
        //------------------------------------------------------------------------------
        //Callback Name: dialogShown_cb
        //This callback is executed just before the dialog launch.  Thus any value set 
        //here will take precedence and dialog will be launched showing that value. 
        //------------------------------------------------------------------------------
        public override void dialogShown_cb()
        {
            // Loading here rather than in initialize_cb lets the values the caller put on Data
            // take precedence over the defaults stored in the layout.
            LoadData();
        }
        //------------------------------------------------------------------------------
        //Callback Name: initialize_cb
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            try
            {    
                // Each lookup casts to the block type the field expects; if the layout's block has
                // another type the cast throws, the remaining lookups are skipped and their fields
                // stay null.
                enum0 = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enum0");
                group = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                doubleOffset = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffset");
                doubleAngle = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleAngle");
                baL = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baL");
                baW = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baW");
                baDia = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baDia");
                doubleRadiusInner = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRadiusInner");
                toggleRadius = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleRadius");
                doubleRadius = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRadius");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        //------------------------------------------------------------------------------
        //Callback Name: update_cb
        //------------------------------------------------------------------------------
        public override int update_cb(BlockStyler.UIBlock block)
        {

            try
            {
                // The sender is matched by reference against the fields filled in initialize_cb,
                // and only the block that raised the event is copied into Data, so the other
                // properties of Data keep their values.
                if (block == enum0)
                {
                    Data.CreateType = (RibStrengthenSideData.CreateTypeEnum)enum0.GetProperties().GetEnum("Value");
                }
                else if (block == doubleOffset)
                {
                    Data.Offset = doubleOffset.Value;
                }
                else if (block == doubleAngle)
                {
                    Data.Angle = doubleAngle.Value;
                }
                else if (block == baL)
                {
                    Data.Length = baL.Value;
                }
                else if (block == baW)
                {
                    Data.Width = baW.Value;
                }
                else if (block == baDia)
                {
                    Data.Diam = baDia.Value;
                }
                else if (block == doubleRadiusInner)
                {
                    Data.RadiusInner = doubleRadiusInner.Value;
                }
                else if (block == toggleRadius)
                {
                    Data.Radius = toggleRadius.Value;
                }
                else if (block == doubleRadius)
                {
                    Data.Radius1 = doubleRadius.Value;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box instead of propagating, and the callback still
                // returns 0.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        #endregion
    }
}
