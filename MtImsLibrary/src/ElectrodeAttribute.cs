namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 电极属性: the attributes of one electrode, kept as user attributes on its bodies. Every
    /// property is of a type the attribute writer handles (text, whole number, number, yes/no,
    /// time or enum).
    /// </summary>
    [DataContract]
    public class ElectrodeAttribute : ElectrodeAssemblyComponents
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; } = string.Empty;

        /// <summary>
        /// 规格
        /// </summary>
        [DataMember]
        public string Specs { get; set; } = string.Empty;

        /// <summary>
        /// 材料
        /// </summary>
        [DataMember]
        public string Materials { get; set; } = string.Empty;

        /// <summary>
        /// 材料编号
        /// </summary>
        [DataMember]
        public string Material_ID { get; set; } = string.Empty;

        /// <summary>
        /// 材料规格 (L*W*H)
        /// </summary>
        [DataMember]
        public string Material_Spec { get; set; } = string.Empty;

        /// <summary>
        /// 材料是否有库存
        /// </summary>
        [DataMember]
        public bool Materials_in_stock { get; set; }

        /// <summary>
        /// 产品数量
        /// </summary>
        [DataMember]
        public int Number_Of_Parts { get; set; }

        /// <summary>
        /// 客户模号
        /// </summary>
        [DataMember]
        public string Customer_Mould_ID { get; set; } = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Remarks { get; set; } = string.Empty;

        /// <summary>
        /// 粗公数量
        /// </summary>
        [DataMember]
        public int Rough_Count { get; set; }

        /// <summary>
        /// 粗公火花位
        /// </summary>
        [DataMember]
        public double Rough_Gap { get; set; }

        /// <summary>
        /// 粗公材料
        /// </summary>
        [DataMember]
        public string Rough_Materials { get; set; } = string.Empty;

        /// <summary>
        /// 中公数量
        /// </summary>
        [DataMember]
        public int Semi_Finish_Count { get; set; }

        /// <summary>
        /// 中公火花位
        /// </summary>
        [DataMember]
        public double Semi_Finish_Gap { get; set; }

        /// <summary>
        /// 中公材料
        /// </summary>
        [DataMember]
        public string Semi_Finish_Materials { get; set; } = string.Empty;

        /// <summary>
        /// 精公数量
        /// </summary>
        [DataMember]
        public int Fine_Count { get; set; }

        /// <summary>
        /// 精公火花位
        /// </summary>
        [DataMember]
        public double Fine_Gap { get; set; }

        /// <summary>
        /// 精公材料
        /// </summary>
        [DataMember]
        public string Fine_Materials { get; set; } = string.Empty;

        /// <summary>
        /// 定位方式
        /// </summary>
        [DataMember]
        public MiddleTypeEnum MiddleType { get; set; }

        /// <summary>
        /// 基准倒角方向
        /// </summary>
        [DataMember]
        public ChamferDirectionType BaseChamferDirection { get; set; }

        /// <summary>
        /// 夹具名称
        /// </summary>
        [DataMember]
        public string Clamping_Block_Name { get; set; } = string.Empty;

        /// <summary>
        /// 夹具高度
        /// </summary>
        [DataMember]
        public double Clamping_Block_Height { get; set; }

        /// <summary>
        /// 夹具中心 X 偏移
        /// </summary>
        [DataMember]
        public double Fixture_Center_Offset_X { get; set; }

        /// <summary>
        /// 夹具中心 Y 偏移
        /// </summary>
        [DataMember]
        public double Fixture_Center_Offset_Y { get; set; }

        /// <summary>
        /// 加工方式
        /// </summary>
        [DataMember]
        public string Processing_Method { get; set; } = string.Empty;

        /// <summary>
        /// 加工备注
        /// </summary>
        [DataMember]
        public string Processing_Remarks { get; set; } = string.Empty;

        /// <summary>
        /// 放电面积
        /// </summary>
        [DataMember]
        public double Processing_Area { get; set; }

        /// <summary>
        /// 放电方向
        /// </summary>
        [DataMember]
        public EDMSideDirectionEnum Processing_Side_Direction { get; set; }

        /// <summary>
        /// 退刀距离
        /// </summary>
        [DataMember]
        public double Processing_Retreat_Distance { get; set; }

        /// <summary>
        /// 退刀方向 X
        /// </summary>
        [DataMember]
        public double Retreat_Vector_X { get; set; }

        /// <summary>
        /// 退刀方向 Y
        /// </summary>
        [DataMember]
        public double Retreat_Vector_Y { get; set; }

        /// <summary>
        /// 退刀方向 Z
        /// </summary>
        [DataMember]
        public double Retreat_Vector_Z { get; set; }

        /// <summary>
        /// 退刀距离说明
        /// </summary>
        [DataMember]
        public string EDM_Retreat_DistanceRemark { get; set; } = string.Empty;

        /// <summary>
        /// 放电备注
        /// </summary>
        [DataMember]
        public string EDM_Remarks { get; set; } = string.Empty;

        /// <summary>
        /// 放电余高
        /// </summary>
        [DataMember]
        public double EDM_Remaining_Height { get; set; }

        /// <summary>
        /// 电极制作工艺
        /// </summary>
        [DataMember]
        public string Process_Description { get; set; } = string.Empty;

        /// <summary>
        /// 摇动方式
        /// </summary>
        [DataMember]
        public string Shake_Method { get; set; } = string.Empty;

        /// <summary>
        /// 电极形状
        /// </summary>
        [DataMember]
        public string Electrode_Shape { get; set; } = string.Empty;

        /// <summary>
        /// 表面粗糙度
        /// </summary>
        [DataMember]
        public string Surface_Roughness { get; set; } = string.Empty;

        /// <summary>
        /// 公差类型
        /// </summary>
        [DataMember]
        public string Tolerance_Type { get; set; } = string.Empty;

        /// <summary>
        /// 公差上限
        /// </summary>
        [DataMember]
        public double Tolerance_Maximum { get; set; }

        /// <summary>
        /// 公差下限
        /// </summary>
        [DataMember]
        public double Tolerance_Minimum { get; set; }

        /// <summary>
        /// 测针
        /// </summary>
        [DataMember]
        public string Probe_Stylus { get; set; } = string.Empty;

        /// <summary>
        /// 手动加工
        /// </summary>
        [DataMember]
        public bool Manual_Processing { get; set; }

        /// <summary>
        /// 手动取点
        /// </summary>
        [DataMember]
        public bool Manual_Check_Point { get; set; }

        /// <summary>
        /// 火花位偏置实体
        /// </summary>
        [DataMember]
        public bool Gap_Offset_Body { get; set; }

        /// <summary>
        /// 成型最大高度
        /// </summary>
        [DataMember]
        public double Shape_Height_Maximun { get; set; }

        /// <summary>
        /// 基准面Z的最大高度
        /// </summary>
        [DataMember]
        public double Datum_Plane_Z_Maximun { get; set; }

        /// <summary>
        /// 旋转角度
        /// </summary>
        [DataMember]
        public double Rotation_Angle { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        [DataMember]
        public double ObjectWeight { get; set; }

        /// <summary>
        /// 后处理名称 (以逗号分隔)
        /// </summary>
        [DataMember]
        public string Postprocess_Name { get; set; } = string.Empty;
    }
}
