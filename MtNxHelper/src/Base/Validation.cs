namespace MtNxHelper.Base
{
    /// <summary>
    /// What a dialog's filter_cb returns for a picked object; DialogBase's default of 1 accepts
    /// every object.
    /// </summary>
    public enum Validation
    {
        /// <summary>
        /// 拒绝选择
        /// </summary>
        BlockWillNotChange = 0,
        /// <summary>
        /// 接受选择
        /// </summary>
        BlockWillChange = 1
    }
}
