/*
 * Block Styler dialog that edits the RibStrengthenSideData assigned to Data before the dialog is
 * shown. initialize_cb finds the blocks by name, and dialogShown_cb then syncs the blocks and Data
 * once. update_cb copies each edited value into Data as the user changes it. Switching the
 * enumeration between rectangle and circular shows or hides the width and radius controls and
 * reuses the length field for the diameter. The layout and label text come from embedded resources
 * handed to DialogBase.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NXOpen.BlockStyler;
using MtNxHelper.Base;
using NXOpen;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using System.CodeDom.Compiler;
using System.Resources;


namespace MtNxHelper.ET.RibStrengthenSide
{
    class RibStrengthenSideDialog : DialogBase
    {
        public RibStrengthenSideData Data { get; set; }

        private NXOpen.BlockStyler.Enumeration enum0;// Block type: Enumeration
        private Group group;// Block type: Group
        private DoubleBlock doubleOffset;// Block type: Double
        private DoubleBlock doubleAngle;// Block type: Double
        /// <summary>
        /// Length input; in circular mode it shows the computed diameter instead of the length.
        /// </summary>
        private DoubleBlock baL;// Block type: Double
        private DoubleBlock baW;// Block type: Double
        private DoubleBlock baDia;// Block type: Double
        private DoubleBlock doubleRadiusInner;// Block type: Double
        private Toggle toggleRadius;// Block type: Toggle
        private DoubleBlock doubleRadius;// Block type: Double 

        /// <summary>
        /// Raw dialog layout bytes and the label resource manager, both consumed by DialogBase.
        /// </summary>
        protected override byte[] DlxResource => MtDialog.Properties.Resources.RibStrengthenSideDialog;
        protected override ResourceManager DlxLableResource => RibStrengthenSideRes.ResourceManager;

        /// <summary>
        /// The values are read in update_cb and the rib is made after OK, so applying does nothing.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        /// <summary>
        /// Two-way sync run once when the dialog appears. Offset, Angle and the toggle always flow
        /// from the blocks into Data. Each size block flows into Data only if it holds a usable
        /// value; otherwise Data's value is written into the block. The cutoff is 1.0 for length,
        /// width and diameter and 0.1 for the two radii. For example, a length block at 0 with
        /// Data.Length 20 is set to 20, while a block at 25 sets Data.Length to 25.
        /// </summary>
        private void LoadData()
        {
            double value = baL.GetProperties().GetDouble("Value");
            double value2 = baW.GetProperties().GetDouble("Value");
            double value3 = baDia.GetProperties().GetDouble("Value");
            Data.Offset = doubleOffset.GetProperties().GetDouble("Value");
            Data.Angle = doubleAngle.GetProperties().GetDouble("Value");
            if (value < 1.0)
            {
                baL.GetProperties().SetDouble("Value", Data.Length);
            }
            else
            {
                Data.Length = value;
            }

            if (value2 < 1.0)
            {
                baW.GetProperties().SetDouble("Value", Data.Width);
            }
            else
            {
                Data.Width = value2;
            }

            if (value3 < 1.0)
            {
                baDia.GetProperties().SetDouble("Value", Data.Diam);
            }
            else
            {
                Data.Diam = value3;
            }

            double value4 = doubleRadiusInner.GetProperties().GetDouble("Value");
            if (value4 < 0.1)
            {
                doubleRadiusInner.GetProperties().SetDouble("Value", Data.RadiusInner);
            }
            else
            {
                Data.RadiusInner = value4;
            }

            Data.IsRadius = toggleRadius.GetProperties().GetLogical("Value");
            double value5 = doubleRadius.GetProperties().GetDouble("Value");
            if (value5 < 0.1)
            {
                doubleRadius.GetProperties().SetDouble("Value", Data.Radius);
            }
            else
            {
                Data.Radius = value5;
            }
        }

        public override void dialogShown_cb()
        {
            // Relies on initialize_cb having already bound the block fields; with a null block,
            // LoadData would throw on GetProperties.
            LoadData();
        }

        public override void initialize_cb()
        {
            try
            {
                // A block of the wrong type makes the cast throw, so the error is only shown and
                // the fields after it stay null.
                enum0 = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enum0");
                group = (Group)theDialog.TopBlock.FindBlock("group");
                doubleOffset = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffset");
                doubleAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleAngle");
                baL = (DoubleBlock)theDialog.TopBlock.FindBlock("baL");
                baW = (DoubleBlock)theDialog.TopBlock.FindBlock("baW");
                baDia = (DoubleBlock)theDialog.TopBlock.FindBlock("baDia");
                doubleRadiusInner = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleRadiusInner");

                toggleRadius = (Toggle)theDialog.TopBlock.FindBlock("toggleRadius");
                doubleRadius = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleRadius");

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
                // Compares block references to route the change. Each branch copies the block's
                // current value into Data at once, so Data is current when OK closes the dialog.
                if (block == enum0)
                {
                    Data.CreateType = (RibStrengthenSideData.CreateTypeEnum)enum0.GetProperties().GetEnum("Value");
                    SwitchingEnum();
                }
                else if (block == doubleOffset)
                {
                    //---------block type is double---------
                    Data.Offset = doubleOffset.Value;
                }
                else if (block == doubleAngle)
                {
                    //---------block type is double---------
                    Data.Angle = doubleAngle.Value;
                }
                else if (block == baL)
                {
                    //---------block type is double---------
                    Data.Length = baL.Value;
                }
                else if (block == baW)
                {
                    //---------block type is double---------
                    Data.Width = baW.Value;
                }
                else if (block == baDia)
                {
                    //---------block type is double---------
                    Data.Diam = baDia.Value;
                }
                else if (block == doubleRadiusInner)
                {
                    //---------block type is double---------
                }
                else if (block == toggleRadius)
                {
                    //---------block type is toggle---------
                    Data.IsRadius = toggleRadius.Value;
                }
                else if (block == doubleRadius)
                {
                    //---------block type is double---------
                    Data.Radius = doubleRadius.Value;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 for every block, including after an exception has been reported.
            return 0;
        }


        private void SwitchingEnum()
        {
            Data.CreateType = (RibStrengthenSideData.CreateTypeEnum)((dynamic)enum0).GetProperties().GetEnum("Value");

            if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
            {
                baW.Show = true;
                doubleRadius.Show = true;
                toggleRadius.Show = true;
                // Switching back to rectangle restores the stored length into the length block,
                // replacing the diameter shown in circular mode.
                baL.GetProperties().SetDouble("Value", Data.Length);

            }
            else
            {
                // The circular diameter is the diagonal of the WCS-aligned rib box: Length 30 and
                // Width 40 give sqrt(15^2 + 20^2) * 2 = 50, which equals sqrt(L^2 + W^2).
                double Length = Data.RibBox.WcsLength;
                double Width = Data.RibBox.WcsWidth;
                //cicrular 需要计算的长边 对角线长度
                double diam = Math.Sqrt((Length / 2) * (Length / 2) + (Width / 2) * (Width / 2)) * 2;
                Data.Diam = diam;

                baW.Show = false;
                doubleRadius.Show = false;
                toggleRadius.Show = false;
                // The diameter is shown in the length block, not in baDia; Data.Diam itself was
                // already set above.
                baL.GetProperties().SetDouble("Value", Data.Diam);
            }

        }
    }
}
