namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 定位法类型枚举
    /// </summary>

    [DataContract]
    public enum MiddleTypeEnum
    {
        /// <summary>
        /// 双边
        /// </summary>
        [EnumMember, Multilingual("SYM", "分中", "SYM", "対称性")]
        Symmetry = 0,

        /// <summary>
        /// 单边
        /// </summary>
        [EnumMember, Multilingual("UNI", "单边", "UNI", "片側")]
        Unilateral = 2,

        /// <summary>
        /// 点
        /// </summary>
        [EnumMember, Multilingual("Point", "点", "Point", "点")]
        Point = 1
    }

    /// <summary>
    /// 非标准找正方式
    /// </summary>
    [DataContract]
    public enum NonStandardMiddleTypeEnum
    {
        /// <summary>
        /// 面
        /// </summary>
        [EnumMember, Multilingual("Face", "面", "Face", "顔")]
        Face = 0,

        /// <summary>
        /// 点
        /// </summary>
        [EnumMember, Multilingual("Point", "点", "Point", "点")]
        Point = 1
    }

    /// <summary>
    /// CAN-Tracker的Object对象类型枚举
    /// </summary>
    [DataContract]
    public enum ObjectTypeEnum
    {
        /// <summary>
        /// The unknown.
        /// </summary>
        unknown,

        /// <summary>
        /// The electrode components.
        /// </summary>
        ElectrodeAssemblyComponents,

        /// <summary>
        /// The Part components.
        /// </summary>
        PartAssemblyComponents,

        /// <summary>
        /// The design components.
        /// </summary>
        DesingAssemblyComponents,

        /// <summary>
        /// The program components.
        /// </summary>
        ProgramAssemblyComponents,

        /// <summary>
        /// The general electrode.
        /// </summary>
        GeneralElectrode,

        /// <summary>
        ///  alien electrode(异形电极).
        /// </summary>
        AlienElectrode,

        /// <summary>
        ///  MultiBodies electrode(马赛克电极).
        /// </summary>
        MultiBodiesElectrode,

        /// <summary>
        ///  Rough&amp;fine electrode(精粗电极).
        /// </summary>
        RoughAndFineElectrode
    }

    /// <summary>
    /// 委托Load Base Data
    /// </summary>
    /// <returns> baseData for Object </returns>
    public delegate object LoadBaseDataDelegate();
}
