using System.Collections.Generic;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Features;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// Base for NC file scanners: a subclass reads FileName in Calc and fills ToolDepths with one
    /// entry per tool, plus the overall Max_z and Min_z.
    /// </summary>
    public abstract class NcCodeCalc
    {    
        /// <summary>
        /// 计算加工程序
        /// </summary>
        public abstract void Calc();

        protected string FileName
        {
            get;
            set;
        }
        /// <summary>
        /// One entry per tool, in file order; in single-tool mode there is exactly one entry,
        /// created before the file is read.
        /// </summary>
        public List<NcProgramDepthData> ToolDepths { get; set; }= new List<NcProgramDepthData>();

        /// <summary>
        /// 第一行是否是 G00
        /// </summary>
        protected bool G0Start
        {
            get;
            set;
        }

        /// <summary>
        /// 程序行中出现的Z的最大值
        /// </summary>
        public double Max_z
        {
            // Starts at 0; the absolute and HSM readers seed it with the first Z they count.
            get;
            set;
        }

        /// <summary>
        /// 程序行中出现的Z的最小值
        /// </summary>
        public double Min_z
        {
            // Starts at 0; the absolute and HSM readers seed it with the first Z they count, the
            // incremental reader measures down from 0.
            get;
            set;
        }

        /// <summary>
        /// 缓存一个G0 Z行
        /// </summary>
        protected double Temp_z
        {
            get;
            set;
        }

        /// <summary>
        /// 单电极单把刀
        /// </summary>
        protected bool SingleTool
        {
            get;
            set;
        }

        /// <summary>
        /// 刀号
        /// </summary>
        protected int ToolId
        {
            get;
            set;
        }

        protected NcProgramDepthData CurDepth
        {
            get;
            set;
        }

        /// <summary>
        /// 是否是绝对坐标（G90）fanuc 专用
        /// </summary>
        public bool IsFanucG90 { get; set; } = true;

        /// <summary>
        /// 是否是相对坐标（G91）fanuc 专用
        /// </summary>
        public bool IsFanucG91 { get; set; } = true;

        /// <summary>
        /// 是否是第一行 Z 轴
        /// </summary>
        protected bool IsZAxisStart = true;

        /// <summary>
        /// 是否是中间运算Z轴
        /// </summary>
        protected bool IsZTempAxis = false;

        protected bool IsNoneM6 = false;

        /// <summary>
        /// toolid is only used in single-tool mode, and a value of 0 leaves the entry's tool number
        /// unset.
        /// </summary>
        public NcCodeCalc(string fileName,bool singleTool,int toolid)
        {
            this.FileName = fileName;
            this.SingleTool = singleTool;
            this.ToolId = toolid;
        }

    }
}
