namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// Patterns for HSM-format programs; the named group "pro" holds the value that Result pulls
    /// out.
    /// </summary>
    public class HSMRegexs
    {
        /// <summary>
        /// Begion
        /// </summary>
        public const string BEGIN = "BEGIN PGM";
        /// <summary>
        /// 注释符号
        /// </summary>
        public const string Start = @"\(|%|;";
        /// <summary>
        /// 末尾TCH结束符号
        /// </summary>
        public const string EndCall = "TCH\\s+PROBE";

        /// <summary>
        /// 结果符号
        /// </summary>
        public const string Result = "${pro}";

        /// <summary>
        /// Z
        /// </summary>
        public const string Z = @"L[^Z]{1,}Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)";

        /// <summary>
        /// 刀具
        /// </summary>
        public const string TOOL_CALL =@"TOOL\s+CALL\s+(?<pro>\d+)";
          
        /// <summary>
        /// 钻孔起始及结束
        /// </summary>
        public const string CYCL = @"CYCL";
    }
}
