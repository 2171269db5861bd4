namespace MtNxHelper.ElectrodeAssembly
{
    /// <summary>
    /// 物理原型部件的类型
    /// </summary>
    public enum MtComponentTypeEnum
    {
        /// <summary>
        /// 电极组件，内部组件牌号为Standard/ePart（古牌号）的组件
        /// </summary>
        ElectrodeComponent,

        /// <summary>
        /// 非电极组件
        /// </summary>
        PartComponent,

        /// <summary>
        /// 非电极组件的产品，常为所选活动窗口的产品
        /// </summary>
        Product,


        /// <summary>
        /// 电极组件的产品，即名称后缀更换为的产品
        /// </summary>
        Electrode,

        /// <summary>
        /// 不在装载视图中
        /// </summary>
        NotLoaded
    }
}
