namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// electric discharge machining side direction Enum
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
        /// The Self minus X .
        /// </summary>
        [EnumMember]
        MinusX = 1,

        /// <summary>
        /// The Self plus X .
        /// </summary>
        [EnumMember]
        PlusX = 2,

        /// <summary>
        /// The Self minus Y .
        /// </summary>
        [EnumMember]
        MinusY = 3,

        /// <summary>
        /// The Self plus Y .
        /// </summary>
        [EnumMember]
        PlusY = 4,

        /// <summary>
        /// The Self directions for three axis .
        /// </summary>
        [EnumMember]
        ThreeAxis = 5
    }
}
