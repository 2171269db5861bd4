/*
 * Shows a Block Styler dialog that lets the user pick which kind of attribute marking to convert
 * from. The dialog layout comes from an embedded resource and its labels from a resource manager.
 * initialize_cb fills the enumeration block with display names, and apply_cb turns the chosen list
 * position back into an enum value that the caller reads from the public property. Errors raised
 * while filling the list or handling updates are shown in an NX message box instead of being
 * thrown.
 */
using MtDialog.Properties;
using MtEntity;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
using System;
using System.Collections.Generic;
using System.Resources;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 电极属性-选择属性类型
    /// </summary>
    public class OtherElectrodeAttributeTypeDialog : DialogBase
    {
        protected override byte[] DlxResource => Resources.OtherElectrodeAttributeTypeDialog;
        protected override ResourceManager DlxLableResource => OtherElectrodeAttributeToLanrelorRes.ResourceManager;
        private NXOpen.BlockStyler.Enumeration enumEleProperty;
        /// <summary>
        /// Set only by apply; it stays at its default if the dialog is cancelled.
        /// </summary>
        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; }
        #region UI events
        public override int apply_cb()
        {
            // The list omits None, the first member (0), so the enum value is the index plus one.
            OtherAttributeTypeToLanrelor = (OtherAttributeTypeToLanrelorEnum)(enumEleProperty.GetProperties().GetEnum("Value") + 1);
            return 0;
        }
        public override void dialogShown_cb()
        {
        }
        public override void initialize_cb()
        {
            try
            {
                // The id passed to FindBlock must match the block's name in the dialog layout.
                enumEleProperty = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumEleProperty");
                List<string> list = new List<string>();
                Type enumT = typeof(OtherAttributeTypeToLanrelorEnum);
                // None is left out of the list so the user cannot choose it.
                foreach (var itm in Enum.GetValues(enumT))
                {
                    if ((OtherAttributeTypeToLanrelorEnum)itm == OtherAttributeTypeToLanrelorEnum.None)
                    {
                        continue;
                    }
                    // Names are added in Enum.GetValues order, which is ascending by value. The
                    // index-plus-one mapping in apply_cb stays correct only while the members
                    // after None are numbered consecutively from 1.
                    string name = enumT.GetField(itm.ToString()).GetItemDispName();
                    list.Add(name);
                }
                enumEleProperty.GetProperties().SetEnumMembers("Value", list.ToArray());
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == enumEleProperty)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        #endregion
    }
}
