namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Names of the layer categories that the electrode jobs create and look up.
    /// </summary>
    public enum LayerCategoriesType
    {
        /// <summary>
        /// 电极
        /// </summary>
        Electrode,
        /// <summary>
        /// 电极其它
        /// </summary>
        ElectrodeOther,
        /// <summary>
        /// 电极参考
        /// </summary>
        ElectrodeReferences,
        /// <summary>
        /// 电极图层类别
        /// </summary>
        ElectrodeCate,
        /// <summary>
        /// 自动生成的电极
        /// </summary>
        AutoGenElectrode,
        /// <summary>
        /// 自动生成的ERP数据
        /// </summary>
        AutoGenERP,
        /// <summary>
        /// 自动生成的其它数据
        /// </summary>
        AutoGenEtcData,
        /// <summary>
        /// 圆形
        /// </summary>
        Circle,
        /// <summary>
        /// 矩形
        /// </summary>
        Rectangle,
        /// <summary>
        /// 夹具中心
        /// </summary>
        FixtureCenter
    }
}
