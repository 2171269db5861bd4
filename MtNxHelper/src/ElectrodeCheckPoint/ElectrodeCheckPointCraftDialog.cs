/*
 * Shows a Block Styler dialog with a single enumeration control for choosing the check-point craft
 * type, and keeps CheckPointCraftType in step with it. initialize_cb finds the control,
 * dialogShown_cb writes the property into it, and update_cb reads each change back. A caller
 * therefore sets the property before showing the dialog and reads it afterwards; apply_cb does no
 * work.
 */
using MtDialog.Properties;
using MtImsLibrary;
using MtNxHelper.Base;
using NXOpen;
using NXOpen.BlockStyler;
using System.Resources;

namespace MtNxHelper.ElectrodeCheckPoint
{
    public class ElectrodeCheckPointCraftDialog : DialogBase
    {
        #region 控件
        /// <summary> 检测工艺 </summary>
        Enumeration enumCheckCraft;
        #endregion

        /// <summary> 检测工艺类型 </summary>
        public CheckPointCraftTypeEnum CheckPointCraftType { get; set; } = CheckPointCraftTypeEnum.对刀;

        /// <summary> 对话框数据 </summary>
        protected override byte[] DlxResource
        {
            get { return Resources.ElectrodeCheckPointCraftDialog; }
        }
        /// <summary> 对话框数据 </summary>
        protected override ResourceManager DlxLableResource
        {
            get { return ElectrodeCheckPointRes.ResourceManager; }
        }

        #region 对话框事件
        /// <summary> 初始化回调 </summary>
        public override void initialize_cb()
        {
            try
            {
                // The block ID has to match the one in the dialog layout, because dialogShown_cb
                // and update_cb both depend on this field being set here.
                enumCheckCraft = (Enumeration)theDialog.TopBlock.FindBlock("enumCheckCraft");
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary> 应用回调 </summary>
        public override int apply_cb()
        {
            return 0;
        }

        /// <summary> 对话框显示 </summary>
        public override void dialogShown_cb()
        {
            // The enum is passed as its integer value, so the member order of
            // CheckPointCraftTypeEnum has to match the option order in the control.
            enumCheckCraft.GetProperties().SetEnum("Value", (int)CheckPointCraftType);
        }

        /// <summary> 控件修改后回调 </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumCheckCraft)
                {
                    // The control value is cast straight back to the enum, so the same order rule
                    // holds in this direction.
                    CheckPointCraftType = (CheckPointCraftTypeEnum)enumCheckCraft.GetProperties().GetEnum("Value");
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }
        #endregion
    }
}
