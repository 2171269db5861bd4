// Stand-in for the NX host API: layer categories (named groups of layers) saved with the part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.Layer
{
    /// <summary>A named group of layers.</summary>
    [PartFileKind("layer-category")]
    public partial class Category : NXObject
    {
        /// <summary>
        /// A category keeps a private copy of its layer numbers, saves them as a comma-separated
        /// invariant-culture list and parses them back on load, while the collection finds and
        /// creates categories through the part's objects, matching names without regard to case.
        /// </summary>
        private int[] layers = new int[0];

        public string Description { get; set; } = string.Empty;

        public int[] GetMemberLayers()
        {
            return (int[])layers.Clone();
        }

        public void SetMemberLayers(int[] memberLayers)
        {
            layers = (memberLayers ?? new int[0]).ToArray();
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("description", Description);
            record.Set("layers", string.Join(",", layers.Select(l => l.ToString(CultureInfo.InvariantCulture))));
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var text = record.Get("layers") ?? string.Empty;
            return new Category
            {
                Description = record.Get("description", string.Empty),
                layers = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray()
            };
        }
    }

    /// <summary>The layer categories of a part.</summary>
    public partial class CategoryCollection : IEnumerable<Category>
    {
        private readonly BasePart owner;

        internal CategoryCollection(BasePart owner)
        {
            this.owner = owner;
        }

        /// <summary>The category with this name; throws when there is none.</summary>
        public Category FindObject(string name)
        {
            return Model.ObjectsOf<Category>(owner).FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new NXException(3515006, "No layer category " + name);
        }

        public Category CreateCategory(string name, string description, int[] layers)
        {
            if (Model.ObjectsOf<Category>(owner).Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new NXException(3515007, "A layer category named " + name + " exists already");
            }

            var category = new Category { Description = description ?? string.Empty };
            category.SetName(name);
            category.SetMemberLayers(layers);
            return Model.Add(owner, category);
        }

        public Category[] ToArray()
        {
            return Model.ObjectsOf<Category>(owner).ToArray();
        }

        public IEnumerator<Category> GetEnumerator()
        {
            return Model.ObjectsOf<Category>(owner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
