namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 设计组件属性: marks a component that stands for a design part.
    /// </summary>
    [DataContract]
    public class DesignComponent
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        [DataMember]
        public ObjectTypeEnum Object_Type { get; set; }

        /// <summary>
        /// 设计部件的完整路径
        /// </summary>
        [DataMember]
        public string Project_Path { get; set; } = string.Empty;
    }
}
