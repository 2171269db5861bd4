using System.Runtime.Serialization;

namespace MtEntity.Config
{
    /// <summary>
    /// Where the design (mould) part keeps its information: the attribute names to read, and
    /// the choices offered when a value is typed in.
    /// </summary>
    [DataContract]
    public class DesignInformationInterface
    {
        /// <summary>模号属性名</summary>
        [DataMember]
        public string MouldIDAttributeName { get; set; }

        /// <summary>零件号属性名</summary>
        [DataMember]
        public string PartNoAttributeName { get; set; }

        /// <summary>零件名称属性名</summary>
        [DataMember]
        public string PartNameAttributeName { get; set; }

        /// <summary>零件材料属性名</summary>
        [DataMember]
        public string PartMaterialAttributeName { get; set; }

        /// <summary>设计者属性名</summary>
        [DataMember]
        public string DesignerAttributeName { get; set; }

        /// <summary>客户属性名</summary>
        [DataMember]
        public string CustomerAttributeName { get; set; }

        /// <summary>零件名称备选项, separated by ',' or ';'</summary>
        [DataMember]
        public string PartNameBaseInformation { get; set; }

        /// <summary>零件材料备选项, separated by ',' or ';'</summary>
        [DataMember]
        public string PartsMaterialBaseInformation { get; set; }

        /// <summary>订单类型备选项, separated by ',' or ';'</summary>
        [DataMember]
        public string OrderTypeBaseInformation { get; set; }

        /// <summary>钳工备选项, separated by ',' or ';'</summary>
        [DataMember]
        public string FitterBaseInformation { get; set; }

        /// <summary>设计者备选项, separated by ',' or ';'</summary>
        [DataMember]
        public string DesignerBaseInformation { get; set; }

        /// <summary>客户备选项, separated by ',' or ';'</summary>
        [DataMember]
        public string CustomerBaseInformation { get; set; }
    }
}
