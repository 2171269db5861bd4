// Stand-in for the NX host API: the in-memory model of the one session (object registry by tag,
// objects kept per part, box bodies).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.StandIn
{
    /// <summary>The session's objects: every TaggedObject registers here on construction and gets a
    /// new tag; NXObjects live in a part's StandInObjects list (creation order).</summary>
    public static class Model
    {
        private static readonly Dictionary<Tag, TaggedObject> Objects = new Dictionary<Tag, TaggedObject>();
        private static uint lastTag = 1000;

        /// <summary>Gives the object a new tag and registers it (called by TaggedObject's constructor).</summary>
        public static Tag Register(TaggedObject obj)
        {
            var tag = (Tag)(++lastTag);
            Objects[tag] = obj;
            return tag;
        }

        /// <summary>The live object with this tag, or null.</summary>
        public static TaggedObject Find(Tag tag)
        {
            return Objects.TryGetValue(tag, out var obj) ? obj : null;
        }

        /// <summary>Puts a new object into a part (its OwningPart) and returns it.</summary>
        public static T Add<T>(BasePart part, T obj) where T : NXObject
        {
            obj.StandInOwner = part;
            if (part != null && !part.StandInObjects.Contains(obj))
            {
                part.StandInObjects.Add(obj);
            }

            return obj;
        }

        /// <summary>Deletes an object (and its children): out of its part and the registry.</summary>
        public static void Delete(NXObject obj)
        {
            if (obj == null || obj.StandInDeleted)
            {
                return;
            }

            foreach (var child in obj.StandInChildren())
            {
                Delete(child);
            }

            obj.StandInDeleted = true;
            obj.StandInOwner?.StandInObjects.Remove(obj);
            Objects.Remove(obj.Tag);
        }

        /// <summary>Drops every object of a closed part from the registry.</summary>
        public static void Forget(BasePart part)
        {
            foreach (var obj in part.StandInObjects.ToList())
            {
                Delete(obj);
            }

            Objects.Remove(part.Tag);
        }

        /// <summary>The part's objects of a type, in creation order.</summary>
        public static IEnumerable<T> ObjectsOf<T>(BasePart part) where T : NXObject
        {
            return part == null ? Enumerable.Empty<T>() : part.StandInObjects.OfType<T>().ToList();
        }

        /// <summary>Creates a box body in a part from two opposite corners (absolute coordinates).</summary>
        public static Body CreateBox(BasePart part, Point3d corner1, Point3d corner2)
        {
            return Add(part, new Body { StandInMin = Vec.Min(corner1, corner2), StandInMax = Vec.Max(corner1, corner2) });
        }

        /// <summary>The object a user would name: by name (case-insensitive) in the work part, then the
        /// display part, then any loaded part; or "#tag".</summary>
        public static NXObject FindByName(string name)
        {
            name = (name ?? string.Empty).Trim();
            if (name.StartsWith("#", StringComparison.Ordinal) && uint.TryParse(name.Substring(1), out var t))
            {
                return Find((Tag)t) as NXObject;
            }

            var parts = Session.GetSession().Parts;
            var order = new List<BasePart> { parts.Work, parts.Display };
            order.AddRange(parts.StandInParts);
            foreach (var part in order.Where(p => p != null).Distinct())
            {
                var found = FindInPart(part, name);
                if (found != null)
                {
                    return found;
                }
            }

            return parts.StandInParts.FirstOrDefault(p => string.Equals(p.Leaf, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The part's first object (or child, such as a face) with this name.</summary>
        public static NXObject FindInPart(BasePart part, string name)
        {
            foreach (var obj in part.StandInObjects)
            {
                if (string.Equals(obj.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return obj;
                }

                var child = obj.StandInChildren().FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
                if (child != null)
                {
                    return child;
                }
            }

            return null;
        }
    }
}
