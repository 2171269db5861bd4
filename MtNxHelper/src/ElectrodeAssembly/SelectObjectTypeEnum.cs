namespace MtNxHelper.ElectrodeAssembly
{
    /// <summary>
    /// 选择的对象的类型
    /// </summary>
    public enum SelectObjectTypeEnum
    {
        /// <summary>
        /// 组件
        /// </summary>
        Component,

        /// <summary>
        /// 体
        /// </summary>
        Body
    }
}
