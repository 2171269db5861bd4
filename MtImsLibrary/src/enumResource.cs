namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 定位法类型枚举
    /// The code names some types several ways; such names share one number,
    /// which is also the index in the non-standard dialog's enum block (SYM;Point;UNI).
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
        /// No centring chosen: the standard electrode, centred on its datum faces.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// The standard electrode, centred on its datum faces.
        /// </summary>
        [EnumMember]
        Standard = 0,

        /// <summary>
        /// The standard electrode, as the non-standard dialog names it.
        /// </summary>
        [EnumMember]
        StandardElectrode = 0,

        /// <summary>
        /// Centring on datum planes and faces, as the non-standard dialog names it.
        /// </summary>
        [EnumMember]
        Plane = 0,

        /// <summary>
        /// 单边
        /// </summary>
        [EnumMember, Multilingual("UNI", "单边", "UNI", "片側")]
        Unilateral = 2,

        /// <summary>
        /// 点
        /// </summary>
        [EnumMember, Multilingual("Point", "点", "Point", "点")]
        Point = 1,

        /// <summary>
        /// The non-standard electrode, centred on a picked point.
        /// </summary>
        [EnumMember]
        NonStandardElectrode = 1,

        /// <summary>
        /// 对向棱柱
        /// </summary>
        [EnumMember, Multilingual("Facing prisms", "对向棱柱", "Facing prisms", "対向プリズム")]
        FacingPrisms = 3,

        /// <summary>
        /// 复合座
        /// </summary>
        [EnumMember, Multilingual("Compound seating", "复合座", "Compound seating", "複合座")]
        CompoundSeating = 4,

        /// <summary>
        /// 牛鼻子
        /// </summary>
        [EnumMember, Multilingual("Bull nose", "牛鼻子", "Bull nose", "ブルノーズ")]
        牛鼻子 = 5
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
    /// The names that share GeneralElectrode's number all mean an electrode body; the jobs write
    /// and test the Object_Type attribute under these names.
    /// </summary>
    [DataContract]
    public enum ObjectTypeEnum
    {
        /// <summary>
        /// The unknown.
        /// </summary>
        [EnumMember]
        unknown,

        /// <summary>
        /// The electrode components.
        /// </summary>
        [EnumMember]
        ElectrodeAssemblyComponents,

        /// <summary>
        /// The Part components.
        /// </summary>
        [EnumMember]
        PartAssemblyComponents,

        /// <summary>
        /// The design components.
        /// </summary>
        [EnumMember]
        DesingAssemblyComponents,

        /// <summary>
        /// The program components.
        /// </summary>
        [EnumMember]
        ProgramAssemblyComponents,

        /// <summary>
        /// The general electrode.
        /// </summary>
        [EnumMember]
        GeneralElectrode,

        /// <summary>
        ///  alien electrode(异形电极).
        /// </summary>
        [EnumMember]
        AlienElectrode,

        /// <summary>
        ///  MultiBodies electrode(马赛克电极).
        /// </summary>
        [EnumMember]
        MultiBodiesElectrode,

        /// <summary>
        ///  Rough&amp;fine electrode(精粗电极).
        /// </summary>
        [EnumMember]
        RoughAndFineElectrode,

        /// <summary>
        /// An electrode body; the names below that share its number are the same body as other
        /// parts of the code name it.
        /// </summary>
        [EnumMember]
        Electrode = GeneralElectrode,

        /// <summary>
        /// An electrode body, as the electrode check names it.
        /// </summary>
        [EnumMember]
        EDM_ELECTRODE = GeneralElectrode,

        /// <summary>
        /// An electrode body made by the base creation (prism).
        /// </summary>
        [EnumMember]
        Prisms = GeneralElectrode,

        /// <summary>
        /// An electrode body made by the base creation (middle sheet).
        /// </summary>
        [EnumMember]
        MiddleSheet = GeneralElectrode,

        /// <summary>
        /// An electrode body, as the mirror job names it.
        /// </summary>
        [EnumMember]
        K311_Electrode_Single = GeneralElectrode,

        /// <summary>
        /// An electrode body of a multi-body electrode.
        /// </summary>
        [EnumMember]
        ElectrodeBody = 9,

        /// <summary>
        /// A simple electrode body.
        /// </summary>
        [EnumMember]
        ElectrodeSimple = 10,

        /// <summary>
        /// A dendrite electrode body.
        /// </summary>
        [EnumMember]
        Dandrite = 11,

        /// <summary>
        /// An EDM part.
        /// </summary>
        [EnumMember]
        EDM_PART = 12,

        /// <summary>
        /// An insert.
        /// </summary>
        [EnumMember]
        INSERTS = 13,

        /// <summary>
        /// A core or cavity.
        /// </summary>
        [EnumMember]
        CORE_CAVITY = 14,

        /// <summary>
        /// An electrode assembly part.
        /// </summary>
        [EnumMember]
        ElectrodeAssembly = 15,

        /// <summary>
        /// An electrode component.
        /// </summary>
        [EnumMember]
        ElectrodeComponent = 16,

        /// <summary>
        /// A program component.
        /// </summary>
        [EnumMember]
        DProgramComponent = 17,

        /// <summary>
        /// The top electrode assembly.
        /// </summary>
        [EnumMember]
        TopAssembly = 18,

        /// <summary>
        /// A design component.
        /// </summary>
        [EnumMember]
        DesignComponent = 19,

        /// <summary>
        /// An electrode sub-file.
        /// </summary>
        [EnumMember]
        ElectrodeSubFile = 20,

        /// <summary>
        /// A left electrode sub-file.
        /// </summary>
        [EnumMember]
        ElectrodeSubLeft = 21,

        /// <summary>
        /// A right electrode sub-file.
        /// </summary>
        [EnumMember]
        ElectrodeSubRight = 22,

        /// <summary>
        /// A separate K311 electrode.
        /// </summary>
        [EnumMember]
        K311_Electrode_Separate = 23,

        /// <summary>
        /// A composite K311 electrode.
        /// </summary>
        [EnumMember]
        K311_Electrode_Composite = 24,

        /// <summary>
        /// A K312 electrode.
        /// </summary>
        [EnumMember]
        K312_Electrode = 25,

        /// <summary>
        /// A rough electrode.
        /// </summary>
        [EnumMember]
        RoughElectrode = 26,

        /// <summary>
        /// An electrode right blank.
        /// </summary>
        [EnumMember]
        ElectrodeRightBlank = 27,

        /// <summary>
        /// A grinding electrode.
        /// </summary>
        [EnumMember]
        GrindElectrode = 28,

        /// <summary>
        /// 多电极单放电: several electrodes, one discharge.
        /// </summary>
        [EnumMember]
        多电极单放电 = 29,

        /// <summary>
        /// 多电极多放电: several electrodes, several discharges.
        /// </summary>
        [EnumMember]
        多电极多放电 = 30,

        /// <summary>
        /// An electrode holder.
        /// </summary>
        [EnumMember]
        ElectrodeHolder = 31,

        /// <summary>
        /// A follower electrode.
        /// </summary>
        [EnumMember]
        FollowerElectrode = 32,

        /// <summary>
        /// An electrode base part.
        /// </summary>
        [EnumMember]
        ElectrodeBasePart = 33,

        /// <summary>
        /// An electrode shape part.
        /// </summary>
        [EnumMember]
        ElectrodeShapePart = 34,

        /// <summary>
        /// An assembly component.
        /// </summary>
        [EnumMember]
        AssemblyComponents = 35,

        /// <summary>
        /// A fixture component.
        /// </summary>
        [EnumMember]
        FixtureComponents = 36,

        /// <summary>
        /// A machining-part component.
        /// </summary>
        [EnumMember]
        MachiningPartsComponents = 37,

        /// <summary>
        /// A ring-protect component.
        /// </summary>
        [EnumMember]
        ComponentRingProtect = 38
    }

    /// <summary>
    /// 委托Load Base Data
    /// </summary>
    /// <returns> baseData for Object </returns>
    public delegate object LoadBaseDataDelegate();
}
