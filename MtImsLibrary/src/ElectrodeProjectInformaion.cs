namespace MtImsLibrary
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 电极项目信息: the project information kept on the mould part.
    /// </summary>
    [DataContract]
    public class ElectrodeProjectInformaion
    {
        /// <summary>
        /// 模号
        /// </summary>
        [DataMember]
        public string Mold_Number { get; set; } = string.Empty;

        /// <summary>
        /// 模具名称
        /// </summary>
        [DataMember]
        public string Mold_Name { get; set; } = string.Empty;

        /// <summary>
        /// 客户模号
        /// </summary>
        [DataMember]
        public string Customer_Mold_Number { get; set; } = string.Empty;

        /// <summary>
        /// 组件名称
        /// </summary>
        [DataMember]
        public string Component_Name { get; set; } = string.Empty;

        /// <summary>
        /// 电极编号前缀
        /// </summary>
        [DataMember]
        public string Electrode_Number_Prefix { get; set; } = string.Empty;

        /// <summary>
        /// 产品数量 (text, as the dialog edits it; one until the project sets it)
        /// </summary>
        [DataMember]
        public string Number_Of_Parts { get; set; } = "1";

        /// <summary>
        /// 材料
        /// </summary>
        [DataMember]
        public string Materials { get; set; } = string.Empty;

        /// <summary>
        /// 公差类型
        /// </summary>
        [DataMember]
        public string Tolerance { get; set; } = string.Empty;

        /// <summary>
        /// 创建人
        /// </summary>
        [DataMember]
        public string Creator { get; set; } = string.Empty;

        /// <summary>
        /// 创建时间
        /// </summary>
        [DataMember]
        public DateTime Create_At { get; set; }
    }
}
