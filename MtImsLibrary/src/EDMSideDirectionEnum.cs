namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// electric discharge machining side direction Enum
    /// The code names each direction several ways; the names of one direction share its number,
    /// which is also the index of the direction in the dialogs' enum blocks (-Z;-X;+X;-Y;+Y;XYZ).
    /// </summary>
    [DataContract]
    public enum EDMSideDirectionEnum
    {
        /// <summary>
        /// The Self minus Z .
        /// </summary>
        [EnumMember]
        MinusZ = 0,

        /// <summary>
        /// No side retract: the electrode works along -Z only.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// The -Z direction as ElectrodeRetreatDirectionData names it.
        /// </summary>
        [EnumMember]
        YPositive = 0,

        /// <summary>
        /// The -Z direction as the drawing names it (depth only).
        /// </summary>
        [EnumMember]
        Depth = 0,

        /// <summary>
        /// The Self minus X .
        /// </summary>
        [EnumMember]
        MinusX = 1,

        /// <summary>
        /// The -X direction as ElectrodeRetreatDirectionData names it.
        /// </summary>
        [EnumMember]
        YNagetive = 1,

        /// <summary>
        /// The -X direction as the drawing names it.
        /// </summary>
        [EnumMember]
        Round = 1,

        /// <summary>
        /// The Self plus X .
        /// </summary>
        [EnumMember]
        PlusX = 2,

        /// <summary>
        /// The +X direction as ElectrodeRetreatDirectionData names it.
        /// </summary>
        [EnumMember]
        XPositive = 2,

        /// <summary>
        /// The +X direction as the drawing names it.
        /// </summary>
        [EnumMember]
        Left = 2,

        /// <summary>
        /// The Self minus Y .
        /// </summary>
        [EnumMember]
        MinusY = 3,

        /// <summary>
        /// The -Y direction as ElectrodeRetreatDirectionData names it.
        /// </summary>
        [EnumMember]
        XNagetive = 3,

        /// <summary>
        /// The -Y direction as the drawing names it.
        /// </summary>
        [EnumMember]
        Right = 3,

        /// <summary>
        /// The Self plus Y .
        /// </summary>
        [EnumMember]
        PlusY = 4,

        /// <summary>
        /// The +Y direction as ElectrodeRetreatDirectionData names it.
        /// </summary>
        [EnumMember]
        ZPositive = 4,

        /// <summary>
        /// The +Y direction as the drawing names it.
        /// </summary>
        [EnumMember]
        Up = 4,

        /// <summary>
        /// The Self directions for three axis .
        /// </summary>
        [EnumMember]
        ThreeAxis = 5,

        /// <summary>
        /// A retract along the user-defined vector (XYZ).
        /// </summary>
        [EnumMember]
        AllAround = 5,

        /// <summary>
        /// The user-defined vector as the drawing names it.
        /// </summary>
        [EnumMember]
        Offset = 5,

        /// <summary>
        /// The user-defined vector as the non-standard dialog names it.
        /// </summary>
        [EnumMember]
        UserDefine = 5,

        /// <summary>
        /// The user-defined vector as the standard dialog names it.
        /// </summary>
        [EnumMember]
        自定义方向 = 5,

        /// <summary>
        /// The user-defined vector as the standard base helper names it.
        /// </summary>
        [EnumMember]
        Other = 5
    }
}
