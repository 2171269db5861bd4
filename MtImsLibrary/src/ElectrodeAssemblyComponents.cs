namespace MtImsLibrary
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 电极装配属性: the attributes of an electrode assembly part; the base of every electrode
    /// attribute.
    /// </summary>
    [DataContract]
    public class ElectrodeAssemblyComponents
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
        /// 客户
        /// </summary>
        [DataMember]
        public string Customer { get; set; } = string.Empty;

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
