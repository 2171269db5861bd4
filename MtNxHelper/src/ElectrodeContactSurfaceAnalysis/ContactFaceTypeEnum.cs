namespace MtNxHelper.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 接触面分析类型, in the order of the drawing dialog's analysis-type list, whose index is
    /// cast to it.
    /// </summary>
    public enum ContactFaceTypeEnum
    {
        /// <summary>
        /// 快速分析: the faces the interference check reports.
        /// </summary>
        Fast = 0,

        /// <summary>
        /// 精确分析: only faces that lie against a face of the other body.
        /// </summary>
        FindCenter = 1
    }
}
