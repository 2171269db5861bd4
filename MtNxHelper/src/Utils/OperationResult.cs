namespace MtNxHelper.Utils
{
    /// <summary>
    /// Result of one export step: success, or failure with its message.
    /// </summary>
    public class OperationResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        public OperationResult()
        {
            Success = true;
            Messages = string.Empty;
        }

        /// <summary>
        /// 失败，带错误信息
        /// </summary>
        public OperationResult(string messages)
        {
            Success = false;
            Messages = messages;
        }

        /// <summary>
        /// 成功，带结果对象
        /// </summary>
        public OperationResult(object tag)
            : this()
        {
            Tag = tag;
        }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// 信息
        /// </summary>
        public string Messages { get; set; }

        /// <summary>
        /// 结果对象
        /// </summary>
        public object Tag { get; set; }
    }
}
