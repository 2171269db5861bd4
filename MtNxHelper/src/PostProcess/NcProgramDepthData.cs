namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// The Z range one tool cuts in an NC file, as the NC scanners (NcCodeCalc and its subclasses)
    /// read it: one entry per tool, in file order.
    /// </summary>
    public class NcProgramDepthData
    {
        /// <summary>
        /// 刀号; 0 when the file names no tool.
        /// </summary>
        public int ToolNumber { get; set; }

        /// <summary>
        /// 是否含有打孔动作 (a drilling cycle was read for this tool)
        /// </summary>
        public bool HoleWorking { get; set; }

        /// <summary>
        /// True until the first Z value is read; the first value then seeds both CutMaxZ and
        /// CutMinZ.
        /// </summary>
        public bool FirstData { get; set; } = true;

        /// <summary>
        /// 加工最高Z
        /// </summary>
        public double CutMaxZ { get; set; }

        /// <summary>
        /// 加工最低Z
        /// </summary>
        public double CutMinZ { get; set; }
    }
}
