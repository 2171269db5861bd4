namespace MtImsLibrary
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 工件装配属性: the attributes of a part (component) of an electrode project.
    /// </summary>
    [DataContract]
    public class PartAssemblyComponents
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        [DataMember]
        public ObjectTypeEnum Object_Type { get; set; }

        /// <summary>
        /// 对象名称
        /// </summary>
        [DataMember]
        public string Object_Name { get; set; } = string.Empty;

        /// <summary>
        /// 模号
        /// </summary>
        [DataMember]
        public string Mould_ID { get; set; } = string.Empty;

        /// <summary>
        /// 件号
        /// </summary>
        [DataMember]
        public string Part_ID { get; set; } = string.Empty;

        /// <summary>
        /// 数量
        /// </summary>
        [DataMember]
        public int Number_Of_Parts { get; set; }

        /// <summary>
        /// 材料
        /// </summary>
        [DataMember]
        public string Materials { get; set; } = string.Empty;

        /// <summary>
        /// 材料规格
        /// </summary>
        [DataMember]
        public string Material_Spec { get; set; } = string.Empty;

        /// <summary>
        /// 客户
        /// </summary>
        [DataMember]
        public string Customer { get; set; } = string.Empty;

        /// <summary>
        /// 设计者
        /// </summary>
        [DataMember]
        public string Designer { get; set; } = string.Empty;

        /// <summary>
        /// 创建人
        /// </summary>
        [DataMember]
        public string Creator { get; set; } = string.Empty;

        /// <summary>
        /// 创建时间
        /// </summary>
        [DataMember]
        public DateTime CreateAt { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [DataMember]
        public DateTime DateModified { get; set; }
    }
}
