using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MtEntity.Config.ProgramBill
{
    /// <summary>
    /// A machining stage of the NC program bill, chosen by the stock a program leaves: a program
    /// belongs to the stage with the smallest StockValue that is not below its stock.
    /// </summary>
    [DataContract]
    public class ProgramMachiningTypeConfig
    {
        /// <summary>
        /// 加工工序名称, e.g. 开粗, 半精, 精加工.
        /// </summary>
        [DataMember]
        public string MachiningType { get; set; }

        /// <summary>
        /// Largest stock (mm) that still counts as this stage.
        /// </summary>
        [DataMember]
        public double StockValue { get; set; }
    }

    /// <summary>
    /// Orders machining stages by StockValue, smallest first.
    /// </summary>
    public class ProgramMachiningTypeConfigSort : IComparer<ProgramMachiningTypeConfig>
    {
        public int Compare(ProgramMachiningTypeConfig x, ProgramMachiningTypeConfig y)
        {
            return x.StockValue.CompareTo(y.StockValue);
        }
    }
}
