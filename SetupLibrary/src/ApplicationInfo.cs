namespace SetupLibrary
{
    /// <summary>
    /// 已安装程序的信息
    /// </summary>
    public class ApplicationInfo
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 安装路径
        /// </summary>
        public string InstallLocation { get; set; }

        /// <summary>
        /// custom_dirs.dat 文件路径
        /// </summary>
        public string CustomDirs { get; set; }
    }
}
