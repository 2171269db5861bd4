namespace MtImsLibrary.Server
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 备料行: the blanks of one electrode in one material family, as a material bill lists them.
    /// </summary>
    [DataContract]
    public class ElectrodeMaterialBillList
    {
        /// <summary>
        /// An empty row.
        /// </summary>
        public ElectrodeMaterialBillList()
        {
        }

        /// <summary>
        /// The row of an electrode: its ID, blank size, material and stage counts, materials and
        /// gaps.
        /// </summary>
        public ElectrodeMaterialBillList(ElectrodeAttribute attribute)
        {
            Electorde_ID = attribute.Electorde_ID;
            Material_Spec = attribute.Material_Spec;
            Materials = attribute.Materials;
            Rough_Count = attribute.Rough_Count;
            Rough_Materials = attribute.Rough_Materials;
            Rough_Gap = attribute.Rough_Gap;
            Semi_Finish_Count = attribute.Semi_Finish_Count;
            Semi_Finish_Materials = attribute.Semi_Finish_Materials;
            Semi_Finish_Gap = attribute.Semi_Finish_Gap;
            Fine_Count = attribute.Fine_Count;
            Fine_Materials = attribute.Fine_Materials;
            Fine_Gap = attribute.Fine_Gap;
        }

        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; } = string.Empty;

        /// <summary>
        /// 材料规格 (L*W*H, millimetres)
        /// </summary>
        [DataMember]
        public string Material_Spec { get; set; } = string.Empty;

        /// <summary>
        /// 材料
        /// </summary>
        [DataMember]
        public string Materials { get; set; } = string.Empty;

        /// <summary>
        /// 粗公数量
        /// </summary>
        [DataMember]
        public int Rough_Count { get; set; }

        /// <summary>
        /// 粗公材料
        /// </summary>
        [DataMember]
        public string Rough_Materials { get; set; } = string.Empty;

        /// <summary>
        /// 粗公火花位
        /// </summary>
        [DataMember]
        public double Rough_Gap { get; set; }

        /// <summary>
        /// 中公数量
        /// </summary>
        [DataMember]
        public int Semi_Finish_Count { get; set; }

        /// <summary>
        /// 中公材料
        /// </summary>
        [DataMember]
        public string Semi_Finish_Materials { get; set; } = string.Empty;

        /// <summary>
        /// 中公火花位
        /// </summary>
        [DataMember]
        public double Semi_Finish_Gap { get; set; }

        /// <summary>
        /// 精公数量
        /// </summary>
        [DataMember]
        public int Fine_Count { get; set; }

        /// <summary>
        /// 精公材料
        /// </summary>
        [DataMember]
        public string Fine_Materials { get; set; } = string.Empty;

        /// <summary>
        /// 精公火花位
        /// </summary>
        [DataMember]
        public double Fine_Gap { get; set; }

        /// <summary>
        /// 重量 (kg): all blanks of the row, as CalcWeight sets it.
        /// </summary>
        [DataMember]
        public double Weight { get; set; }

        /// <summary>
        /// Clears the material and the three stages, so that only the stages of one material
        /// family are filled in again.
        /// </summary>
        public void ResetMat()
        {
            Materials = string.Empty;
            Rough_Count = 0;
            Rough_Materials = string.Empty;
            Rough_Gap = 0;
            Semi_Finish_Count = 0;
            Semi_Finish_Materials = string.Empty;
            Semi_Finish_Gap = 0;
            Fine_Count = 0;
            Fine_Materials = string.Empty;
            Fine_Gap = 0;
            Weight = 0;
        }

        /// <summary>
        /// Sets Weight in kilograms from the blank size in millimetres, the density in g/cm³ and
        /// the number of blanks of the three stages. For example 100*50*20 at 8.95 with 2 blanks
        /// gives 1.79. A size that is not three numbers gives 0.
        /// </summary>
        public void CalcWeight(double density)
        {
            Weight = 0;
            string[] sizes = (Material_Spec ?? string.Empty).Split(new[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
            if (sizes.Length != 3
                || !double.TryParse(sizes[0], out double length)
                || !double.TryParse(sizes[1], out double width)
                || !double.TryParse(sizes[2], out double height))
            {
                return;
            }
            int count = Rough_Count + Semi_Finish_Count + Fine_Count;
            Weight = Math.Round(length * width * height * density / 1000000 * count, 3);
        }
    }
}
