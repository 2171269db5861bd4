using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace SetupLibrary
{
    public partial class SetupForm : Form
    {
        #region 属性

        List<CheckBox> CheckBoxes = new List<CheckBox>();

        bool settingCustomDirs = false;

        public string InstallPath { get; set; }

        #endregion

        public SetupForm()
        {
            InitializeComponent();
        }

        private void SetupForm_Load(object sender, EventArgs e)
        {
            timer1.Enabled = true;

            if (string.IsNullOrEmpty(InstallPath))
            {
                MessageBox.Show(Res.Failed_to_modify, "Error");
                settingCustomDirs = true;
                Close();
                return;
            }

            FileInfo fi = new FileInfo(InstallPath + "\\");

            InstallPath = fi.DirectoryName;

            LoadFileInfo();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            TopMost = true;
            timer1.Enabled = false;
        }

        /// <summary>
        /// 加载文件信息
        /// </summary>
        private void LoadFileInfo()
        {
            List<ApplicationInfo> infos = new List<ApplicationInfo>();

            // 注册表查找
            RegistryApplicationSearch registryApplication = new RegistryApplicationSearch();
            List<ApplicationInfo> installedApps = registryApplication.SearchInstalledApps("Siemens NX", "Siemens");

            // 查找custom_dirs文件是否存在
            foreach (var item in installedApps)
            {
                string path = Path.Combine(item.InstallLocation, @"UGII\menus\custom_dirs.dat");

                if (File.Exists(path))
                {
                    item.CustomDirs = path;
                    infos.Add(item);
                }
            }

            int lineNumber = 0;
            foreach (var item in infos)
            {
                CheckBox check = new CheckBox();

                check.Location = new Point(20, lineNumber * 30 + 15);
                check.Text = item.DisplayName;
                check.AutoSize = true;
                check.Checked = true;

                // 创建一个用于储存安装路径的Tag
                check.Tag = item;

                this.Controls.Add(check);
                CheckBoxes.Add(check);

                lineNumber++;
            }

            if (CheckBoxes.Count > 4)
            {
                this.Height = CheckBoxes.Count * 40;
            }
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            List<ApplicationInfo> infos = new List<ApplicationInfo>();
            foreach (var item in CheckBoxes)
            {
                if (item.Checked)
                {
                    infos.Add(item.Tag as ApplicationInfo);
                }
            }

            if (infos.Count < 1)
            {
                MessageBox.Show(Res.Select_at_least_one, "Information");
                return;
            }

            SetFile(infos);

            settingCustomDirs = true;
            Close();
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        private void SetFile(List<ApplicationInfo> nxInfos)
        {
            foreach (var nxInfo in nxInfos)
            {
                ChangeFile(nxInfo);
            }
        }

        /// <summary>
        /// 修改文件
        /// </summary>
        private void ChangeFile(ApplicationInfo nxInfo)
        {
            bool alreadySet = false;

            List<string> customDirs = new List<string>(); // 读取原文件
            string[] strs = File.ReadAllLines(nxInfo.CustomDirs);

            foreach (var str in strs)
            {
                customDirs.Add(str);

                // 去除注释
                if (!str.Contains("#"))
                {
                    // 检查插件文件夹是否已经添加
                    if (str == this.InstallPath)
                    {
                        alreadySet = true;
                        break;
                    }
                }
            }

            // 没有设置
            if (!alreadySet)
            {
                customDirs.Add(this.InstallPath);

                try
                {
                    FileInfo fileInfo = new FileInfo(nxInfo.CustomDirs);
                    if (fileInfo.Exists)
                    {
                        fileInfo.IsReadOnly = false;
                    }

                    // 写入文件
                    File.WriteAllLines(nxInfo.CustomDirs, customDirs.ToArray());
                }
                catch (Exception ex)
                {
                    MessageBox.Show(nxInfo.DisplayName + " " + Res.Failed_to_modify, "Error");
#if DEBUG
                    MessageBox.Show(ex.Message);
#endif
                }
            }
        }

        private void SetupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!settingCustomDirs)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    if (MessageBox.Show(Res.Not_set_up_yet,
                        "Information", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }
    }
}
