/*
 * Holds the per-shape geometry that the electrode helpers read: top face data and box, extruded
 * body tags, the shape's box and an offset feature tag.
 */
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeBase
{
    public class ElectrodeShape
    {
        public FaceData TopFaceData { get; set; }

        public DetailedBox TopFaceBox { get; set; }

        public List<Tag> ExtrudBodys { get; set; } = new List<Tag>();

        public DetailedBox ShapeBox { get; set; }

        public Tag OffsetFeature { get; set; }
    }
}
