using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MtEntity.Config
{
    /// <summary>
    /// The fixtures, extension poles and EDM heads that an electrode base can be mounted on.
    /// </summary>
    [DataContract]
    public class FixtureTemplate
    {
        /// <summary>电极夹具</summary>
        [DataMember]
        public List<ElectrodeFixtureTypeTemplate> ElectrodeFixtures { get; set; } = new List<ElectrodeFixtureTypeTemplate>();

        /// <summary>加长杆</summary>
        [DataMember]
        public List<LongPoleTypeTemplate> LongPoles { get; set; } = new List<LongPoleTypeTemplate>();

        /// <summary>EDM夹头</summary>
        [DataMember]
        public List<EDMHeadTypeTemplate> EDM_Heads { get; set; } = new List<EDMHeadTypeTemplate>();
    }
}
