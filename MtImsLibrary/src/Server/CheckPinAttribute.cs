namespace MtImsLibrary.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 测针属性: the attributes of a probe pin body.
    /// </summary>
    [DataContract]
    public class CheckPinAttribute
    {
        /// <summary>
        /// 测头名称
        /// </summary>
        [DataMember]
        public string Check_Head_Name { get; set; } = string.Empty;

        /// <summary>
        /// 测针名称
        /// </summary>
        [DataMember]
        public string Check_Pin_Name { get; set; } = string.Empty;

        /// <summary>
        /// 测针方向 I
        /// </summary>
        [DataMember]
        public double Check_Pin_I { get; set; }

        /// <summary>
        /// 测针方向 J
        /// </summary>
        [DataMember]
        public double Check_Pin_J { get; set; }

        /// <summary>
        /// 测针方向 K
        /// </summary>
        [DataMember]
        public double Check_Pin_K { get; set; }

        /// <summary>
        /// 测针角度 A
        /// </summary>
        [DataMember]
        public double Check_Pin_Angle_A { get; set; }

        /// <summary>
        /// 测针角度 B
        /// </summary>
        [DataMember]
        public double Check_Pin_Angle_B { get; set; }

        /// <summary>
        /// 测针半径
        /// </summary>
        [DataMember]
        public double Check_Pin_Radius { get; set; }
    }
}
