// Stand-in for the NX host API: UF Group (named sets of objects in a part, saved with it).
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Group: makes groups of objects and tells which group an object is in.</summary>
    public partial class UFGroup
    {
        /// <summary>Makes a group of the objects in the part of the first of them.</summary>
        public void CreateGroup(Tag[] members, int count, out Tag group)
        {
            var objects = members.Take(count).Select(UFModelTools.Get<NXObject>).ToList();
            var part = objects.Select(o => o.OwningPart).FirstOrDefault(p => p != null) ?? UFModelTools.WorkPart;
            var g = new StandInGroup();
            g.Members.AddRange(objects);
            group = Model.Add(part, g).Tag;
        }

        /// <summary>The first group the object is in (Tag.Null when it is in none).</summary>
        public void AskGroupOfTag(Tag objectTag, out Tag group)
        {
            var obj = UFModelTools.Get<NXObject>(objectTag);
            var part = obj.OwningPart;
            group = Model.ObjectsOf<StandInGroup>(part).FirstOrDefault(g => g.Members.Contains(obj))?.Tag ?? Tag.Null;
        }

        /// <summary>The group's members that still exist.</summary>
        public void AskGroupData(Tag group, out Tag[] members, out int count)
        {
            members = UFModelTools.Get<StandInGroup>(group).Members.Where(m => !m.StandInDeleted).Select(m => m.Tag).ToArray();
            count = members.Length;
        }

        /// <summary>A group of objects of a part (it has a name; it shows nothing itself).</summary>
        [PartFileKind("group")]
        public partial class StandInGroup : NXObject
        {
            public List<NXObject> Members { get; } = new List<NXObject>();

            public override void StandInSave(PartRecord record)
            {
                base.StandInSave(record);
                record.SetObjects("members", Members.Where(m => !m.StandInDeleted));
            }

            public static NXObject StandInLoad(BasePart part, PartRecord record)
            {
                var g = new StandInGroup();
                g.Members.AddRange(record.GetObjects("members"));
                return g;
            }
        }
    }
}
