// Stand-in for the NX host API: what builders are given to work on: selection lists, selection
// intent rules and collectors, and sections (the outlines an extrusion sweeps).
using System.Collections.Generic;
using System.Linq;
using NXOpen.Features;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>A list of picked objects in a builder.</summary>
    public partial class SelectObjectList : TaggedObject
    {
        /// <summary>
        /// Rules name objects, a collector merges what its rules name without repeats, and a
        /// section keeps its rules and turns each into point outlines: corner pairs for a face
        /// boundary, letter frames for text, or one outline of curve points and edge ends
        /// otherwise.
        /// </summary>
        private readonly List<TaggedObject> items = new List<TaggedObject>();

        public int Size => items.Count;

        public bool Add(TaggedObject obj)
        {
            if (obj == null || items.Contains(obj))
            {
                return false;
            }

            items.Add(obj);
            return true;
        }

        public bool Add(TaggedObject[] objs)
        {
            bool any = false;
            foreach (var o in objs ?? new TaggedObject[0])
            {
                any |= Add(o);
            }

            return any;
        }

        public TaggedObject[] GetArray()
        {
            return items.ToArray();
        }
    }

    /// <summary>One picked body in a builder.</summary>
    public partial class SelectBody : TaggedObject
    {
        public Body Value { get; set; }
    }

    /// <summary>A rule that names objects for a collector or a section.</summary>
    public abstract partial class SelectionIntentRule : TaggedObject
    {
        /// <summary>The objects the rule names.</summary>
        public abstract NXObject[] StandInObjects { get; }
    }

    public partial class BodyDumbRule : SelectionIntentRule
    {
        private readonly Body[] bodies;

        internal BodyDumbRule(Body[] bodies)
        {
            this.bodies = bodies ?? new Body[0];
        }

        public override NXObject[] StandInObjects => bodies.Where(b => b != null).Cast<NXObject>().ToArray();
    }

    public partial class FaceDumbRule : SelectionIntentRule
    {
        private readonly Face[] faces;

        internal FaceDumbRule(Face[] faces)
        {
            this.faces = faces ?? new Face[0];
        }

        public override NXObject[] StandInObjects => faces.Where(f => f != null).Cast<NXObject>().ToArray();
    }

    /// <summary>The boundary edges of faces: the rule names the faces' edges; the faces give the outline.</summary>
    public partial class EdgeBoundaryRule : SelectionIntentRule
    {
        internal EdgeBoundaryRule(Face[] faces)
        {
            Faces = faces ?? new Face[0];
        }

        public Face[] Faces { get; }

        public override NXObject[] StandInObjects => Faces.Where(f => f != null).SelectMany(f => f.StandInEdges).Cast<NXObject>().ToArray();
    }

    public partial class CurveDumbRule : SelectionIntentRule
    {
        private readonly IBaseCurve[] curves;

        internal CurveDumbRule(IBaseCurve[] curves)
        {
            this.curves = curves ?? new IBaseCurve[0];
        }

        public override NXObject[] StandInObjects => curves.OfType<NXObject>().ToArray();
    }

    /// <summary>The curves a feature made (a text's letters).</summary>
    public partial class CurveFeatureRule : SelectionIntentRule
    {
        internal CurveFeatureRule(Feature[] features)
        {
            Features = features ?? new Feature[0];
        }

        public Feature[] Features { get; }

        public override NXObject[] StandInObjects => Features.Where(f => f != null).Cast<NXObject>().ToArray();
    }

    /// <summary>Makes the rules.</summary>
    public partial class ScRuleFactory
    {
        internal ScRuleFactory()
        {
        }

        public BodyDumbRule CreateRuleBodyDumb(Body[] bodies)
        {
            return new BodyDumbRule(bodies);
        }

        public FaceDumbRule CreateRuleFaceDumb(Face[] faces)
        {
            return new FaceDumbRule(faces);
        }

        public EdgeBoundaryRule CreateRuleEdgeBoundary(Face[] faces)
        {
            return new EdgeBoundaryRule(faces);
        }

        public CurveDumbRule CreateRuleBaseCurveDumb(IBaseCurve[] curves)
        {
            return new CurveDumbRule(curves);
        }

        public CurveFeatureRule CreateRuleCurveFeature(Feature[] features)
        {
            return new CurveFeatureRule(features);
        }
    }

    /// <summary>Collects objects by rules.</summary>
    public partial class ScCollector : NXObject
    {
        private readonly List<SelectionIntentRule> rules = new List<SelectionIntentRule>();

        /// <summary>
        /// createRulesWoUpdate is ignored in this stub.
        /// </summary>
        public void ReplaceRules(SelectionIntentRule[] rules, bool createRulesWoUpdate)
        {
            this.rules.Clear();
            this.rules.AddRange((rules ?? new SelectionIntentRule[0]).Where(r => r != null));
        }

        /// <summary>The objects the rules name, each once.</summary>
        public TaggedObject[] GetObjects()
        {
            return rules.SelectMany(r => r.StandInObjects).Distinct().Cast<TaggedObject>().ToArray();
        }
    }

    public partial class ScCollectorCollection
    {
        internal ScCollectorCollection()
        {
        }

        public ScCollector CreateCollector()
        {
            return new ScCollector();
        }
    }

    /// <summary>A section: outlines picked by rules.</summary>
    public partial class Section : NXObject
    {
        private readonly List<SelectionIntentRule> rules = new List<SelectionIntentRule>();

        public enum Mode
        {
            Create,
            Edit,
            Remove
        }

        /// <summary>
        /// The stub only stores these tolerances; StandInOutlines never uses them.
        /// </summary>
        public double DistanceTolerance { get; set; } = 0.001;

        public double ChainingTolerance { get; set; } = 0.00095;

        public double AngleTolerance { get; set; } = 0.05;

        /// <summary>
        /// The stub ignores the seed, connectors, help point and chaining flag, and treats Edit as
        /// Create, so rules are only appended or removed, unlike NX, which uses these inputs to
        /// chain the section.
        /// </summary>
        public void AddToSection(SelectionIntentRule[] rules, NXObject seed, NXObject startConnector, NXObject endConnector, Point3d helpPoint, Mode mode, bool chainWithinFeature)
        {
            if (mode == Mode.Remove)
            {
                foreach (var r in rules ?? new SelectionIntentRule[0])
                {
                    this.rules.Remove(r);
                }

                return;
            }

            this.rules.AddRange((rules ?? new SelectionIntentRule[0]).Where(r => r != null));
        }

        public SelectionIntentRule[] StandInRules => rules.ToArray();

        /// <summary>The section's closed outlines, each as the points that bound it (absolute): a
        /// face's rectangle for a face's boundary, a curve's points, a text's letter frames.</summary>
        public List<Point3d[]> StandInOutlines()
        {
            var outlines = new List<Point3d[]>();
            foreach (var rule in rules)
            {
                if (rule is EdgeBoundaryRule eb)
                {
                    outlines.AddRange(eb.Faces.Where(f => f != null).Select(f => new[] { f.StandInMin, f.StandInMax }));
                }
                else if (rule is CurveFeatureRule cf)
                {
                    outlines.AddRange(cf.Features.OfType<Text>().SelectMany(t => t.StandInLetters));
                }
                else
                {
                    var pts = rule.StandInObjects.SelectMany(o => o is Curve c ? c.StandInPoints : o is Edge e ? new[] { e.StandInStart, e.StandInEnd } : new Point3d[0]).ToArray();
                    if (pts.Length > 0)
                    {
                        outlines.Add(pts);
                    }
                }
            }

            return outlines;
        }
    }

    public partial class SectionCollection
    {
        private readonly BasePart owner;

        internal SectionCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public Section CreateSection(double chainingTolerance, double distanceTolerance, double angleTolerance)
        {
            var section = new Section { ChainingTolerance = chainingTolerance, DistanceTolerance = distanceTolerance, AngleTolerance = angleTolerance };
            section.StandInOwner = owner;
            return section;
        }
    }
}
