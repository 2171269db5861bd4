namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// Options that the explorer hands to the part export.
    /// </summary>
    public class OperationSelection
    {
        /// <summary>
        /// 覆盖旧文件
        /// </summary>
        public bool OverwriteOldFile { get; set; }
    }
}
