/*
 * Runs the setup window, passing the first command-line argument as its install path, or null when
 * none is given.
 */
using System;
using System.Windows.Forms;

namespace SetupLibrary
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            // 安装程序把插件文件夹作为第一个参数传入
            Application.Run(new SetupForm { InstallPath = args.Length > 0 ? args[0] : null });
        }
    }
}
