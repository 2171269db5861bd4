namespace MtImsLibrary
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 图纸属性: the attributes of an electrode drawing sheet.
    /// </summary>
    [DataContract]
    public class DrawingSheetAttribute
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; } = string.Empty;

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
    }
}
