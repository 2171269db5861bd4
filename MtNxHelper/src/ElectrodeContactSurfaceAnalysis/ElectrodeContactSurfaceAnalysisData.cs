using MtNxHelper.ElectrodeDrawing;

namespace MtNxHelper.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极接触面分析参数: the electrodes and workpiece to analyse, and how the contact faces
    /// are coloured.
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisData
    {
        /// <summary>
        /// 电极与工件数据 (its Sheets and Workpiece)
        /// </summary>
        public ElectrodeDrawingData ElectrodeData { get; set; }

        /// <summary>
        /// 电极接触面颜色 (186, red)
        /// </summary>
        public int ElectrodeFaceColorID { get; set; } = 186;

        /// <summary>
        /// 零件接触面颜色 (6, yellow)
        /// </summary>
        public int PartFaceColorID { get; set; } = 6;

        /// <summary>
        /// 零件接触面是否上色
        /// </summary>
        public bool IsPartFaceSetColor { get; set; }

        /// <summary>
        /// 分析类型
        /// </summary>
        public ContactFaceTypeEnum ContactFaceType { get; set; } = ContactFaceTypeEnum.Fast;
    }
}
