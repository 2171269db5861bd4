/*
 * Lets the user pick X, Y and Z workpiece-setting remarks from three drop-down lists and writes
 * each pick straight into the WorkpieceSettingRemarkData given to SettingShow. initialize_cb binds
 * the lists and fills them from the two enum types. dialogShown_cb then selects the entries that
 * match the current Data, and update_cb stores a new value whenever one list changes. Because
 * values are written on change and apply_cb does nothing, the caller's object holds the last
 * selection however the dialog is closed.
 */
using MtEntity;
using MtNxHelper.Base;
using MtNxHelper.Entity;
using NXOpen;
using NXOpen.BlockStyler;
using static NXOpen.BlockStyler.BlockDialog;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MtNxHelper.ElectrodeDrawing
{
    public static class WorkpieceSettingRemark
    {
        public static void SettingShow(WorkpieceSettingRemarkData data)
        {
            // The using block disposes the dialog once Show returns.
            using (WorkpieceSettingRemarkDialog dialog = new WorkpieceSettingRemarkDialog())
            {
                dialog.Data = data;
                dialog.Show(DialogMode.Create);
            }
        }
    }

    public class WorkpieceSettingRemarkDialog : DialogBase
    {
        public WorkpieceSettingRemarkData Data { get; set; }
        private NXOpen.BlockStyler.Enumeration enumRemarkX;
        private NXOpen.BlockStyler.Enumeration enumRemarkY;
        private NXOpen.BlockStyler.Enumeration enumRemarkZ;

        protected override byte[] DlxResource => MtDialog.Properties.Resources.WorkpieceSettingRemarkDialog;
        protected override System.Resources.ResourceManager DlxLableResource => WorkpieceSettingRemarkRes.ResourceManager;

        public override void initialize_cb()
        {
            try
            {
                enumRemarkX = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumRemarkX");
                enumRemarkY = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumRemarkY");
                enumRemarkZ = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumRemarkZ");
                initEnum();
            }
            catch (Exception ex)
            {
                // Errors while binding or filling the lists are shown with their full exception
                // text in a message box.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Member order comes from Enum.GetValues, which sorts by value, while LoadData and
        /// update_cb treat list positions as enum values. So each enum's values must run 0, 1, 2
        /// and so on with no gaps.
        /// </summary>
        private void initEnum()
        {
            List<string> enumString = new List<string>();
            Type typeOfEnum = typeof(WorkpieceSettingXYTypeEnum);
            foreach (var itemEnumType in Enum.GetValues(typeOfEnum))
            {
                string name = PubClass.GetItemDispName(typeOfEnum.GetField(itemEnumType.ToString()));
                enumString.Add(name);
            }
            // ToArray makes a separate array for each list, and the X and Y lists get the same
            // names.
            enumRemarkX.GetProperties().SetEnumMembers("Value", enumString.ToArray());
            enumRemarkY.GetProperties().SetEnumMembers("Value", enumString.ToArray());

            enumString.Clear();
            typeOfEnum = typeof(WorkpieceSettingZTypeEnum);
            foreach (var itemEnumType in Enum.GetValues(typeOfEnum))
            {
                string name = PubClass.GetItemDispName(typeOfEnum.GetField(itemEnumType.ToString()));
                // Z labels get a fixed "=0.00" suffix, so a member displayed as N shows as N=0.00.
                enumString.Add($"{name}=0.00");
            }
            enumRemarkZ.GetProperties().SetEnumMembers("Value", enumString.ToArray());
        }

        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            LoadData();
        }
        private void LoadData()
        {
            // Casting the enum to int picks a list position; for example, the value 2 selects the
            // third entry.
            enumRemarkX.GetProperties().SetEnum("Value", (int)Data.WorkpieceSettingXType);
            enumRemarkY.GetProperties().SetEnum("Value", (int)Data.WorkpieceSettingYType);
            enumRemarkZ.GetProperties().SetEnum("Value", (int)Data.WorkpieceSettingZType);
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // The block is compared by reference to find which list changed; any other block
                // leaves Data untouched.
                if (block == enumRemarkX)
                {
                    Data.WorkpieceSettingXType = (WorkpieceSettingXYTypeEnum)enumRemarkX.GetProperties().GetEnum("Value");
                }
                else if (block == enumRemarkY)
                {
                    Data.WorkpieceSettingYType = (WorkpieceSettingXYTypeEnum)enumRemarkY.GetProperties().GetEnum("Value");
                }
                else if (block == enumRemarkZ)
                {
                    Data.WorkpieceSettingZType = (WorkpieceSettingZTypeEnum)enumRemarkZ.GetProperties().GetEnum("Value");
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
