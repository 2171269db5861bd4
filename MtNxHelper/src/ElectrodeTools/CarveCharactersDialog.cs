/*
 * Binds a Block UI Styler dialog's blocks to typed fields and routes block events by sender.
 * initialize_cb fills the sixteen fields by looking up each block by its layout ID. update_cb then
 * identifies which block raised an event by comparing the sender with those fields, so
 * initialize_cb has to have run first. Both callbacks show exceptions in an NX message box instead
 * of letting them escape.
 */
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using System;
using System.Linq;
using System.Windows.Forms;
using MtDialog;
using MtImsLibrary;
using MtNxHelper.Base;
using MtNxHelper.Utils;
using BlockStyler = NXOpen.BlockStyler;

namespace MtNxHelper.ElectrodeTools
{
    public class CarveCharactersDialog : DialogBase
    {
        /// <summary>
        /// The group blocks and the table are looked up in initialize_cb but have no branch in
        /// update_cb, so events from them fall through to the final return.
        /// </summary>
        private BlockStyler.Group groupPart;// Block type: GroupBox
        private BlockStyler.StringBlock StringTextNumbering;// Block type: String
        private BlockStyler.Toggle toggleSerialNumberIncrement;// Block type: Toggle
        private BlockStyler.Toggle toggleSetTheNumberingToThePartProperties;// Block type: Toggle
        private BlockStyler.Group groupElectrode;// Block type: GroupBox
        private BlockStyler.Toggle toggleElectrodeNumber;// Block type: Toggle
        private BlockStyler.Toggle toggleGapQuantity;// Block type: Toggle
        private BlockStyler.Group group01;// Block type: GroupBox
        private BlockStyler.DoubleBlock doubleFontSize;// Block type: Double
        private BlockStyler.DoubleBlock doubleTextDepth;// Block type: Double
        private BlockStyler.Label label0;// Block type: Label
        private BlockStyler.Enumeration enumFont;// Block type: Enumeration
        private BlockStyler.Table table;// Block type: Table
        private BlockStyler.Toggle toggleTheCenterOfThePlane;// Block type: Toggle
        private BlockStyler.Toggle toggleReverse;// Block type: Toggle
        private BlockStyler.Button buttonDeleteText;// Block type: Button

        //------------------------------------------------------------------------------
        //Callback Name: initialize_cb
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            // The lookups run in order inside a single try. If a block's type differs from the
            // cast, the cast throws, every field after it stays null, and the error is shown
            // rather than rethrown.
            try
            {
                groupPart = (BlockStyler.Group)theDialog.TopBlock.FindBlock("groupPart");
                StringTextNumbering = (BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("StringTextNumbering");
                toggleSerialNumberIncrement = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSerialNumberIncrement");
                toggleSetTheNumberingToThePartProperties = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSetTheNumberingToThePartProperties");
                groupElectrode = (BlockStyler.Group)theDialog.TopBlock.FindBlock("groupElectrode");
                toggleElectrodeNumber = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeNumber");
                toggleGapQuantity = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleGapQuantity");
                group01 = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group01");
                doubleFontSize = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleFontSize");
                doubleTextDepth = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTextDepth");
                label0 = (BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");
                enumFont = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumFont");
                table = (BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
                toggleTheCenterOfThePlane = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleTheCenterOfThePlane");
                toggleReverse = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleReverse");
                buttonDeleteText = (BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDeleteText");
            }
            catch (Exception ex)
            {
                // The exception text, including its stack trace, is shown in an error box titled
                // "Block Styler".
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        //------------------------------------------------------------------------------
        //Callback Name: update_cb
        //This callback method is used to respond to events from objects on the 
        //dialog.
        //------------------------------------------------------------------------------
        public override int update_cb(BlockStyler.UIBlock block)
        {
            try
            {
                // The sender is matched by reference against the fields from initialize_cb; a
                // field left null by a failed lookup never matches a real block, so its events
                // fall through.
                if (block == StringTextNumbering)
                {
                }
                else if (block == toggleSerialNumberIncrement)
                {
                }
                else if (block == toggleSetTheNumberingToThePartProperties)
                {
                }
                else if (block == toggleElectrodeNumber)
                {
                }
                else if (block == toggleGapQuantity)
                {
                }
                else if (block == doubleFontSize)
                {
                }
                else if (block == doubleTextDepth)
                {
                }
                else if (block == label0)
                {
                }
                else if (block == enumFont)
                {
                }
                else if (block == toggleTheCenterOfThePlane)
                {
                }
                else if (block == toggleReverse)
                {
                }
                else if (block == buttonDeleteText)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 whether or not a branch matched or an exception was caught.
            return 0;
        }
    }
}
