using MtImsLibrary;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;

namespace MtNxHelper.ElectrodeBase
{
    public class ElectrodeRemarkDialog : MtNxHelper.Base.DialogBase
    {
        ScrolledWindow scrolledWindow;

        StringBlock tbRemark;

        Button btAdd;

        ListBox lbxRemark;

        Toggle toggleSingleSelect;

        Button btResetData;
        MultilineString multiline_string0;
        public string SelectRemark { get; set; }

        protected override byte[] DlxResource => MtDialog.Properties.Resources.ElectrodeRemarkDialog;
        protected override ResourceManager DlxLableResource => ElectrodeRemarkRes.ResourceManager;
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tbRemark = (StringBlock)theDialog.TopBlock.FindBlock("tbRemark");
                btAdd = (Button)theDialog.TopBlock.FindBlock("btAdd");
                lbxRemark = (ListBox)theDialog.TopBlock.FindBlock("lbxRemark");
                toggleSingleSelect = (Toggle)theDialog.TopBlock.FindBlock("toggleSingleSelect");
                btResetData = (Button)theDialog.TopBlock.FindBlock("btResetData");
                multiline_string0 = (MultilineString)theDialog.TopBlock.FindBlock("multiline_string0");
                InitData();
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        private void InitData()
        {
            List<string> addRemarks = new List<string>();
            var defaultconfig = MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig;
            if (RemarkType == RemarkTypeEnum.NC)
            {
                if (!string.IsNullOrEmpty(rconfig.ElectrodeNCRemark))
                    addRemarks = rconfig.ElectrodeNCRemark.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            else if (RemarkType == RemarkTypeEnum.EDM)
            {
                if (!string.IsNullOrEmpty(rconfig.ElectrodeEDMRemark))
                    addRemarks = rconfig.ElectrodeEDMRemark.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            else if (RemarkType == RemarkTypeEnum.Craft)
            {
                if (!string.IsNullOrEmpty(rconfig.ElectrodeCraft))
                    addRemarks = rconfig.ElectrodeCraft.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            else if (RemarkType == RemarkTypeEnum.PartName)
            {

            }
            else if (RemarkType == RemarkTypeEnum.Remark)
            {

            }
            else if (RemarkType == RemarkTypeEnum.CenteringMethod)
            {

            }
            else
            {
                return;
            }
            lbxRemark.GetProperties().SetStrings("ListItems", addRemarks.ToArray());

        }
        public override int apply_cb()
        {
            List<string> selectitems = multiline_string0.GetProperties().GetStrings("Value").ToList();
            SelectRemark = string.Join(",", selectitems.ToArray());
            return 0;
        }
        public override void dialogShown_cb()
        {
            if (!string.IsNullOrEmpty(SelectRemark))
            {
                var items = SelectRemark.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                multiline_string0.GetProperties().SetStrings("Value", items.ToArray());
            }
            else
            {
                multiline_string0.GetProperties().SetStrings("Value", new string[0]);
            }
            tbRemark.GetProperties().SetString("WideValue", "");
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == tbRemark)
                {
                }
                else if (block == btAdd)
                {
                    string remark = tbRemark.GetProperties().GetString("WideValue");
                    switch (RemarkType)
                    {
                        case RemarkTypeEnum.NC:
                            rconfig.ElectrodeNCRemark = rconfig.ElectrodeNCRemark + ";" + remark;
                            break;
                        case RemarkTypeEnum.EDM:
                            rconfig.ElectrodeEDMRemark = rconfig.ElectrodeEDMRemark + ";" + remark;
                            break;
                        case RemarkTypeEnum.Craft:
                            rconfig.ElectrodeCraft = rconfig.ElectrodeCraft + ";" + remark;
                            break;
                        case RemarkTypeEnum.PartName:

                            break;
                        case RemarkTypeEnum.Remark:

                            break;
                        case RemarkTypeEnum.CenteringMethod:

                            break;
                        default:
                            break;
                    }
                    MtEntity.Config.ConfigData.SaveConfig();
                    InitData();
                }
                else if (block == lbxRemark)
                {
                    var items = lbxRemark.GetProperties().GetStrings("SelectedItemStrings").ToList();
                    var selectitems = multiline_string0.GetProperties().GetStrings("Value").ToList();
                    var value = toggleSingleSelect.GetProperties().GetLogical("Value");
                    if (items.Count > 0)
                    {
                        if (selectitems.Count == 0 || value)
                        {
                            multiline_string0.GetProperties().SetStrings("Value", new string[] { items[0] });
                        }
                        else if (!selectitems.Contains(items[0]))
                        {
                            selectitems.Add(items[0]);
                            multiline_string0.GetProperties().SetStrings("Value", selectitems.ToArray());
                        }
                    }

                }
                else if (block == toggleSingleSelect)
                {
                }
                else if (block == btResetData)
                {
                    multiline_string0.GetProperties().SetStrings("Value", new string[0]);
                }

                else if (block == multiline_string0)
                {
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        public RemarkTypeEnum RemarkType { get; set; } = RemarkTypeEnum.NC;
        MtEntity.Config.ElectrodeBaseConfig rconfig = MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig;
    }


    public class ElectrodeRemark
    {
        public static string GetRemark(RemarkTypeEnum RemarkType)
        {
            ElectrodeRemarkDialog remarkDlg = new(){ RemarkType = RemarkType };
            remarkDlg.Show();
            return remarkDlg.SelectRemark;
        }
        public static string GetRemark(RemarkTypeEnum RemarkType,string SelectRemark)
        {
            ElectrodeRemarkDialog remarkDlg = new() { RemarkType = RemarkType,SelectRemark= SelectRemark };
            remarkDlg.Show();
            return remarkDlg.SelectRemark;
        }
    }

    [CompilerGenerated]
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class ElectrodeRemarkRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal ElectrodeRemarkRes()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager resourceManager = (resourceMan = new ResourceManager("MtNxHelper.ElectrodeBase.ElectrodeRemarkRes", typeof(ElectrodeRemarkRes).Assembly));
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Please_enter_replaced
        {
            get
            {
                return ResourceManager.GetString("Please_enter_replaced", resourceCulture);
            }
        }

        internal static string Please_enter_search
        {
            get
            {
                return ResourceManager.GetString("Please_enter_search", resourceCulture);
            }
        }

        internal static string Remark
        {
            get
            {
                return ResourceManager.GetString("Remark", resourceCulture);
            }
        }

        internal static string Selected_Data
        {
            get
            {
                return ResourceManager.GetString("Selected_Data", resourceCulture);
            }
        }

        internal static string Single_Remark
        {
            get
            {
                return ResourceManager.GetString("Single_Remark", resourceCulture);
            }
        }
    }
}
