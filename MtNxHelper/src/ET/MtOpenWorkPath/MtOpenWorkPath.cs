/*
 * Menu callbacks. One opens Windows Explorer at the folder of the displayed part with the part
 * file selected, and the other hands over to the box creation command. Both return Continue.
 */
using System;
using System.Diagnostics;
using NXOpen;
using System.Windows.Forms;
using NXOpen.MenuBar;
using MtNxHelper.Base;
using System.IO;

namespace MtNxHelper.ET.MtOpenWorkPath
{
    public class MtOpenWorkPath
    {

        public static NXOpen.MenuBar.MenuBarManager.CallbackStatus Main()
        {
            NXOpen.Session theSession = NXOpen.Session.GetSession();
            NXOpen.UI theUI = NXOpen.UI.GetUI();

            // 检查是否有显示的部件
            if (theSession.Parts.Display != null)
            {
                // If the path does not name an existing file, nothing happens and no message
                // appears. Errors from reading the path or starting Explorer are reported in an NX
                // error box.
                try
                {
                    // 获取部件完整路径
                    string filePath = theSession.Parts.Display.FullPath;

                    // 验证文件是否存在
                    FileInfo fileInfo = new FileInfo(filePath);

                    if (fileInfo.Exists)
                    {
                        // 使用explorer.exe打开文件所在文件夹
                        string arguments = string.Format("/select,\"{0}\"", filePath);

                        // 启动资源管理器进程
                        ProcessStartInfo psi = new ProcessStartInfo
                        {
                            FileName = "explorer.exe",
                            Arguments = arguments
                        };

                        // The /select switch makes Explorer open the parent folder with the file
                        // highlighted, and the quotes keep paths that contain spaces intact.
                        Process.Start(psi);

                        
                    }
                }
                catch (Exception ex)
                {
                    // 处理异常
                    theUI.NXMessageBox.Show("错误",
                                          NXMessageBox.DialogType.Error,
                                          "打开文件所在文件夹时出错: " + ex.Message);
                }
            }
            else
            {
                theUI.NXMessageBox.Show("提示",
                                      NXMessageBox.DialogType.Information,
                                      "当前没有显示的部件。");
            }
            return NXOpen.MenuBar.MenuBarManager.CallbackStatus.Continue;
        }



        /// <summary>
        /// Starts the box creation command, then returns Continue.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Open_Custom_Pat(NXOpen.MenuBar.MenuButtonEvent menu)
        {
           //添加部件
            CreateBox.CreateBox.Main();
          
            return MenuBarManager.CallbackStatus.Continue;
        }
    }
}
