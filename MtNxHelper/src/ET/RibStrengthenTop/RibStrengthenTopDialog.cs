/*
 * Runs the Block Styler dialog for a top rib, moving values between its controls and a
 * RibStrengthenTopData object. It supplies its layout bytes through DlxResource and its label
 * strings through DlxLableResource. initialize_cb looks up each block by name, dialogShown_cb
 * copies Data into the controls, and update_cb copies each edited control back into Data. Data
 * must be assigned before the dialog is shown, since LoadData and update_cb read it with no null
 * check.
 */
#pragma warning disable

namespace MtNxHelper.ET.RibStrengthenTop
{
    using System;
    using System.Runtime;
    using NXOpen;
    using NXOpen.BlockStyler;
    using MtNxHelper.ET.RibStrengthenTop;
    using System.Resources;

    /// <summary>
    /// Represents the dialog for top stiffeners. This class manages the dialog's initialization,
    /// data loading, and the update of the data when control values change.
    /// </summary>
    internal class RibStrengthenTopDialog : MtNxHelper.Base.DialogBase
    {
        private Enumeration enum0;
        private Separator separator0;
        private Table table1;
        private Label label05;
        private Label label06;
        private Label label07;
        private Label label08;
        /// <summary>
        /// edL, edW and edH carry Body_L, Body_W and Body_H.
        /// </summary>
        private DoubleBlock edL;
        private DoubleBlock edW;
        private DoubleBlock edH;
        private Label label09;
        /// <summary>
        /// baL, baW and baH carry the rib's Length, Width and Height.
        /// </summary>
        private DoubleBlock baL;
        private DoubleBlock baW;
        private DoubleBlock baH;
        private Separator separator01;
        private Toggle toggleRadius;
        /// <summary>
        /// toggleRadius and doubleRadius carry toggleRadius and RoundRadius; both are hidden
        /// together with baW when an enumeration index other than 0 is chosen.
        /// </summary>
        private DoubleBlock doubleRadius;
        /// <summary>
        /// Carries Bias_Z.
        /// </summary>
        private DoubleBlock doubleMaxZ;

        /// <summary>
        /// The dialog reads and writes this same object, so the caller sees every edit after the
        /// dialog closes.
        /// </summary>
        public RibStrengthenTopData Data { get; set; }

        protected override byte[] DlxResource
        {
            get
            {
                // The dialog layout comes as a byte array from the resources.
                return MtDialog.Properties.Resources.RibStrengthenTopDialog;
            }
        }

        protected override ResourceManager DlxLableResource
        {
            get
            {
                return MtNxHelper.ET.RibStrengthenTop.RibStrengthenTopRes.ResourceManager;
            }
        }

        #region 加载数据

        /// <summary>
        /// 加载数据到 UI 控件中。
        /// </summary>
        public void LoadData()
        {
            // 设置创建类型
            enum0.GetProperties().SetEnum("Value", (int)Data.CreateType);

            // 设置本体的尺寸
            edL.GetProperties().SetDouble("Value", Data.Body_L);
            edW.GetProperties().SetDouble("Value", Data.Body_W);
            edH.GetProperties().SetDouble("Value", Data.Body_H);

            // 设置筋的尺寸
            baL.GetProperties().SetDouble("Value", Data.Length);
            baW.GetProperties().SetDouble("Value", Data.Width);
            baH.GetProperties().SetDouble("Value", Data.Height);

            // 设置是否创建圆角
            toggleRadius.GetProperties().SetLogical("Value", Data.toggleRadius);
            doubleRadius.GetProperties().SetDouble("Value", Data.RoundRadius);
            doubleMaxZ.GetProperties().SetDouble("Value", Data.Bias_Z);
        }

        /// <summary>
        /// 对话框显示时的回调
        /// </summary>
        public override void dialogShown_cb()
        {
            // LoadData runs on show, after initialize_cb has found the blocks; any earlier and the
            // block fields would still be null.
            LoadData();
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化对话框的回调
        /// </summary>
        public override void initialize_cb()
        {
            #region 初始化控件

            // Each name must match a block ID in the layout from DlxResource, and a block of
            // another type makes the cast throw here.
            enum0 = (Enumeration)theDialog.TopBlock.FindBlock("enum0");
            separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");

            table1 = (Table)theDialog.TopBlock.FindBlock("table1");
            label05 = (Label)theDialog.TopBlock.FindBlock("label05");
            label06 = (Label)theDialog.TopBlock.FindBlock("label06");
            label07 = (Label)theDialog.TopBlock.FindBlock("label07");
            label08 = (Label)theDialog.TopBlock.FindBlock("label08");
            edL = (DoubleBlock)theDialog.TopBlock.FindBlock("edL");
            edW = (DoubleBlock)theDialog.TopBlock.FindBlock("edW");
            edH = (DoubleBlock)theDialog.TopBlock.FindBlock("edH");

            label09 = (Label)theDialog.TopBlock.FindBlock("label09");
            baL = (DoubleBlock)theDialog.TopBlock.FindBlock("baL");
            baW = (DoubleBlock)theDialog.TopBlock.FindBlock("baW");
            baH = (DoubleBlock)theDialog.TopBlock.FindBlock("baH");

            separator01 = (Separator)theDialog.TopBlock.FindBlock("separator01");

            toggleRadius = (Toggle)theDialog.TopBlock.FindBlock("toggleRadius");
            doubleRadius = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleRadius");
            doubleMaxZ = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleMaxZ");

            #endregion
        }

        #endregion

        /// <summary>
        /// The values are read in update_cb and the rib is made after OK, so applying does nothing.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        #region 控件值改变回调

        /// <summary>
        /// 更新控件时的回调函数
        /// </summary>
        /// <param name="block">控件块</param>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enum0)
                {
                    // The raw index is cast to CreateTypeEnum, so the enumeration's items must
                    // stay in the same order as that enum.
                    Data.CreateType = (RibStrengthenTopData.CreateTypeEnum)enum0.GetProperties().GetEnum("Value");

                    int index = enum0.GetProperties().GetEnum("Value");
                    // Index 0 shows the width and radius controls and any other index hides them;
                    // Data.Width and the radius values keep what they held.
                    if (index == 0)
                    {
                        baW.Show = true;
                        toggleRadius.Show = true;
                        doubleRadius.Show = true;
                    }
                    else
                    {
                        baW.Show = false;
                        toggleRadius.Show = false;
                        doubleRadius.Show = false;
                    }
                }
                else if (block == separator0) { }
                else if (block == label05) { }
                else if (block == label06) { }
                else if (block == label07) { }
                else if (block == label08) { }
                else if (block == edL)
                {
                    // Each value block writes straight into Data, so Data holds the last value
                    // entered in each block.
                    Data.Body_L = edL.Value;
                }
                else if (block == edW)
                {
                    Data.Body_W = edW.Value;

                }
                else if (block == edH)
                {
                    Data.Body_H = edH.Value;
                }
                else if (block == label09) { }
                else if (block == baL)
                {
                    Data.Length = baL.Value;
                }
                else if (block == baW)
                {
                    Data.Width = baW.Value;
                }
                else if (block == baH)
                {
                    Data.Height = baH.Value;
                }
                else if (block == separator01) { }
                else if (block == toggleRadius)
                {
                    // Only the flag is stored; RoundRadius is kept whether or not rounding is on.
                    Data.toggleRadius = toggleRadius.Value;

                }
                else if (block == doubleRadius)
                {
                    Data.RoundRadius = doubleRadius.Value;

                }
                else if (block == doubleMaxZ)
                {
                    // Bias_Z is edited in its own block, apart from the body and rib sizes.
                    Data.Bias_Z = doubleMaxZ.Value;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box, and 0 is returned either way.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        #endregion

    }
}
