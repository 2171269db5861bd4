// Stand-in for the NX host API: the base types of features and assemblies that a part holds.
// The members the project calls on them are added in their own files.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.Features
{
    /// <summary>A feature of a part.</summary>
    public partial class Feature : NXObject
    {
    }

    /// <summary>The features of a part, in creation order.</summary>
    public partial class FeatureCollection : IEnumerable<Feature>
    {
        internal FeatureCollection(BasePart owner)
        {
            StandInOwner = owner;
        }

        public BasePart StandInOwner { get; }

        public IEnumerator<Feature> GetEnumerator()
        {
            return Model.ObjectsOf<Feature>(StandInOwner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Feature[] ToArray()
        {
            return Model.ObjectsOf<Feature>(StandInOwner).ToArray();
        }
    }
}

namespace NXOpen.Assemblies
{
    /// <summary>The assembly structure of a part.</summary>
    public partial class ComponentAssembly
    {
        internal ComponentAssembly(BasePart owner)
        {
            StandInOwner = owner;
        }

        public BasePart StandInOwner { get; }
    }
}
