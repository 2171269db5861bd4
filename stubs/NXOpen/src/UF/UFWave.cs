// Stand-in for the NX host API: UF Wave (a linked copy of a body in a part).
using System.Linq;
using NXOpen.Features;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Wave: links a body into a part as a new box body (a LINKED_BODY feature).</summary>
    public partial class UFWave
    {
        /// <summary>Makes the linked body in the part (placed where the source shows in the displayed
        /// part) and answers its feature.</summary>
        public void CreateLinkedBody(Tag body, Tag sourceFeature, Tag part, bool associative, out Tag linkedFeature)
        {
            var source = UFModelTools.Get<Body>(body);
            var target = UFModelTools.Get<Part>(part);
            var min = source.StandInMin;
            var max = source.StandInMax;
            var toPart = Assemblies.ComponentAssembly.StandInDisplayToPart(target);
            if (source.OwningPart != target && toPart != null)
            {
                toPart.ApplyBox(min, max, out min, out max);
            }

            var linked = Model.CreateBox(target, min, max);
            linked.Color = source.Color;
            linked.Layer = target.Layers.WorkLayer;
            var feature = new BodyFeature();
            feature.StandInParameters["type"] = "LINKED_BODY";
            linkedFeature = Feature.StandInAdd(target, feature, true, linked).Tag;
        }
    }
}
