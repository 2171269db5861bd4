using System.Collections.Generic;

namespace MtEntity
{
    /// <summary>
    /// Outcome of a job or a server call: 0 is success, a positive value is success with
    /// warnings, a negative value is a failure whose reason is in ResultInfo.
    /// </summary>
    public class RunResult
    {
        public RunResult()
        {
        }

        public RunResult(int result, string info)
        {
            Result = result;
            ResultInfo = info;
        }

        /// <summary>
        /// Result code; below 0 means failure.
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// Message that goes with the result code.
        /// </summary>
        public string ResultInfo { get; set; } = string.Empty;
    }

    /// <summary>
    /// Outcome that also carries the objects a call found or made.
    /// </summary>
    public class RunResult<T> : RunResult
    {
        public RunResult()
        {
        }

        public RunResult(int result, string info) : base(result, info)
        {
        }

        /// <summary>
        /// Objects returned with the result.
        /// </summary>
        public List<T> Tags { get; set; } = new List<T>();
    }
}
