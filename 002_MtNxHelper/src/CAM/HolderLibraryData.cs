using MtEntity.CAM;
using MtNxHelper.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MtNxHelper.CAM
{
    public class HolderLibraryData
    {
        /// <summary>
        /// 当前选择的刀具夹持器信息
        /// </summary>
        public Holder CurrentHolder { get; set; }
        /// <summary>
        /// 当前选择的刀具夹持器段信息
        /// </summary>
        public HolderSection CurrentHolderSection { get; set; }
        /// <summary>
        /// 所有加载的刀具夹持器信息
        /// </summary>
        public List<Holder> Holders { get; set; }

        /// <summary>
        /// 加载刀具夹持器数据
        /// </summary>
        public void LoadData()
        {
            // This replaces the whole list, so Holders reflects only what was stored at load time;
            // holders saved afterwards are absent until this runs again.
            Holders = CamResourceManager.LoadAllHolders();
        }
        /// <summary>
        /// 确保名称唯一性
        /// </summary>
        /// <param name="initName">初始名</param>
        /// <returns>唯一名称</returns>
        public string GetHolderName(string initName)
        {
            // When initName is null or empty the search starts from "Holder0"; the starting name
            // itself is never returned, because it is passed through IncrementString before the
            // first check.
            string _name = "Holder0";
            // 初始化
            if (!String.IsNullOrEmpty(initName))
                _name = initName;
            // 确保名称唯一性
            bool nameExists;
            do
            {
                // The increment runs before each existence check, so a free initName still comes
                // back changed; the loop ends only once no loaded holder matches.
                _name = StringTools.IncrementString(_name);
                // The match ignores case, so "holder1" blocks "Holder1". Holders must already be
                // filled by LoadData, or this line throws on null.
                nameExists = Holders.Any(d => d.HolderName.Equals(_name, StringComparison.OrdinalIgnoreCase));
            } while (nameExists);
            return _name;
        }

        /// <summary>
        /// 保存刀具夹持器
        /// </summary>
        /// <param name="holder">刀具夹持器</param>
        /// <returns>是否成功</returns>
        public bool SaveHolder(Holder holder)
        {
            return CamResourceManager.SaveSingleHolder(holder);
        }

        /// <summary>
        /// 删除刀具夹持器
        /// </summary>
        /// <param name="HolderName">刀具夹持器名称</param>
        /// <returns>操作结果</returns>
        public bool DeleteHolder(string HolderName)
        {
            // The holder is found by the file path derived from its name, so renaming without
            // moving the file leaves the old file behind.
            string holder_path = CamResourceManager.GetHolderFilePath(HolderName);
            try
            {
                // 确保文件存在
                if (File.Exists(holder_path))
                {
                    File.Delete(holder_path);
                }
                // A missing file also counts as success, so a repeat delete of the same name
                // returns true.
                return true;
            }
            catch (Exception ex)
            {
                // 显示错误信息
                NXOpen.UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Delete_Holder, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// 删除刀具夹持器
        /// </summary>
        /// <param name="holder">刀具夹持器对象</param>
        /// <returns>操作结果</returns>
        public bool DeleteHolder(Holder holder)
        {
            // A null holder returns false without showing any dialog.
            if (holder is null)
            {
                return false;
            }

            // 显示确认对话框
            DialogResult dialogResult = MessageBox.Show(
                string.Format(HolderLibraryRes.Confirm_Delete_Holder, holder.HolderName),
                HolderLibraryRes.Confirm_Delete,
                MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes)
            {
                // The success message appears only after the user confirms and the file step
                // succeeds; declining returns false just like a failure.
                if (DeleteHolder(holder.HolderName))
                {
                    // 显示成功消息
                    NXOpen.UI.GetUI().NXMessageBox.Show(
                        HolderLibraryRes.Delete_Holder,
                        NXMessageBox.DialogType.Information,
                        HolderLibraryRes.Holder_Delete_Success);
                    return true;
                }
            }
            return false;
        }

        public void ExportExcel()
        {
            try
            {
            }
            catch (Exception ex)
            {
                // 显示错误信息
                NXOpen.UI.GetUI().NXMessageBox.Show(
                HolderLibraryRes.Export_Excel,
                    NXMessageBox.DialogType.Error,
                    ex.ToString());
            }
        }

        public void InputExcel()
        {
            try
            {
            }
            catch (Exception ex)
            {
                // 显示错误信息
                NXOpen.UI.GetUI().NXMessageBox.Show(
                    HolderLibraryRes.Import_Excel,
                    NXMessageBox.DialogType.Error,
                    ex.ToString());
            }
        }
    }
}
