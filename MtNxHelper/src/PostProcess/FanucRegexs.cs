using MtNxHelper.Utils;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// 发那科正则式，默认这里的加工程序是没有顺序号的
    /// </summary>
    public class FanucRegexs
    {
        /// <summary>
        /// G0
        /// </summary>
        public const string G00 = @"G00\s|G0\s|G00|G0";
        /// <summary>
        /// G 1
        /// </summary>
        public const string G01 = @"G01\s|G1\s|G01|G1";
        /// <summary>
        /// Z
        /// </summary>
        public const string Z = @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)";

        /// <summary>
        /// 注释开始
        /// </summary>
        public const string Start = @"\(|%|;";

        /// <summary>
        /// T
        /// </summary>
        public const string TCode = @"(?<pro>T\d+)";

        /// <summary>
        /// M 6
        /// </summary>
        public const string M6 = "M06|M6|m06|m6";

        /// <summary>
        /// {pro}
        /// </summary>
        public const string Result = "${pro}";

        /// <summary>
        /// 钻孔级Q201
        /// </summary>
        public const string Q201 = "Q201=(?<pro>((-?|\\+?|-.?|\\+.?|.?)\\d+)(\\.\\d+)?)";
        /// <summary>
        /// 钻孔级 Q203
        /// </summary>
        public const string Q203 = "Q203=(?<pro>((-?|\\+?|-.?|\\+.?|.?)\\d+)(\\.\\d+)?)";
    }
}
