// Stand-in for the NX host API: how objects write themselves to a part file line and read it back.
using System;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    public partial class NXObject
    {
        /// <summary>Writes the object's fields: its name and user attributes. Overrides add their own.</summary>
        public virtual void StandInSave(PartRecord record)
        {
            if (Name.Length > 0 && !(this is BasePart))
            {
                record.Set("name", Name);
            }

            foreach (var a in StandInAttributes)
            {
                record.Set("@" + a.Type + ":" + (a.Category ?? string.Empty).Replace(":", "_") + ":" + a.Title, a.Text);
            }
        }

        /// <summary>Reads the fields StandInSave wrote (the object itself was made by StandInLoad).</summary>
        public virtual void StandInRead(PartRecord record)
        {
            if (record.Has("name"))
            {
                SetName(record.Get("name"));
            }

            foreach (var field in record.Fields.Where(f => f.Key.StartsWith("@", StringComparison.Ordinal)))
            {
                var key = field.Key.Substring(1);
                int c1 = key.IndexOf(':');
                int c2 = c1 < 0 ? -1 : key.IndexOf(':', c1 + 1);
                if (c2 < 0 || !Enum.TryParse(key.Substring(0, c1), out AttributeType type))
                {
                    continue;
                }

                var a = FindAttribute(key.Substring(c2 + 1), AttributeType.Any);
                if (a == null)
                {
                    a = new StandInAttribute { Title = key.Substring(c2 + 1) };
                    StandInAttributes.Add(a);
                }

                a.Category = key.Substring(c1 + 1, c2 - c1 - 1);
                a.Type = type;
                a.Value = StandInAttribute.FromText(type, field.Value);
            }
        }

        /// <summary>Objects owned through this one (a body's faces and edges), saved after it.</summary>
        public virtual NXObject[] StandInChildren()
        {
            return new NXObject[0];
        }
    }

    public partial class DisplayableObject
    {
        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("layer", Layer);
            if (StandInHasOwnColor || !(this is Face || this is Edge))
            {
                record.Set("color", Color);
            }

            if (IsBlanked)
            {
                record.Set("blank", true);
            }

            if (Translucency != 0)
            {
                record.Set("translucency", Translucency);
            }
        }

        public override void StandInRead(PartRecord record)
        {
            base.StandInRead(record);
            if (record.Has("layer"))
            {
                Layer = record.GetInt("layer");
            }

            if (record.Has("color"))
            {
                Color = record.GetInt("color");
            }

            IsBlanked = record.GetBool("blank");
            Translucency = record.GetInt("translucency");
        }
    }
}
