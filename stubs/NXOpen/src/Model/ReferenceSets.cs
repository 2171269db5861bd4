// Stand-in for the NX host API: reference sets (named lists of a part's objects) saved with the part.
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>A named list of objects of its part (saved after them).</summary>
    [PartFileKind("refset")]
    public partial class ReferenceSet : NXObject
    {
        private readonly List<NXObject> members = new List<NXObject>();

        public NXObject[] AskMembersInReferenceSet()
        {
            members.RemoveAll(m => m.StandInDeleted);
            return members.ToArray();
        }

        public void AddObjectsToReferenceSet(NXObject[] objects)
        {
            foreach (var o in objects ?? new NXObject[0])
            {
                if (o != null && !members.Contains(o))
                {
                    members.Add(o);
                }
            }

            KeepAfterMembers();
        }

        public void RemoveObjectsFromReferenceSet(NXObject[] objects)
        {
            foreach (var o in objects ?? new NXObject[0])
            {
                members.Remove(o);
            }
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObjects("members", AskMembersInReferenceSet());
        }

        public override void StandInRead(PartRecord record)
        {
            base.StandInRead(record);
            members.AddRange(record.GetObjects("members"));
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new ReferenceSet();
        }

        /// <summary>The part file names objects of earlier lines only: the set moves behind its members.</summary>
        private void KeepAfterMembers()
        {
            var list = OwningPart?.StandInObjects;
            if (list != null && list.Remove(this))
            {
                list.Add(this);
            }
        }
    }

    public partial class Part
    {
        public ReferenceSet CreateReferenceSet()
        {
            return Model.Add(this, new ReferenceSet());
        }

        public ReferenceSet[] GetAllReferenceSets()
        {
            return Model.ObjectsOf<ReferenceSet>(this).ToArray();
        }
    }
}
