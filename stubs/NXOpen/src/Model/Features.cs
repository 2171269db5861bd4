// Stand-in for the NX host API: features. A feature keeps the bodies it made and its parameters
// (value texts that may name expressions); features that follow expressions recompute their
// bodies when an expression of the part changes (FeatureCollection.StandInUpdate).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.Features
{
    [PartFileKind("feature")]
    public partial class Feature
    {
        /// <summary>The bodies the feature made (or changed, for a feature that edits a body).</summary>
        public List<Body> StandInBodies { get; } = new List<Body>();

        /// <summary>The feature's parameters as texts (numbers, expression names, points x,y,z).</summary>
        public Dictionary<string, string> StandInParameters { get; } = new Dictionary<string, string>();

        /// <summary>The NX type name: BLOCK, EXTRUDE, TRIM_BODY, ...</summary>
        public virtual string FeatureType => StandInParameters.TryGetValue("type", out var t) ? t : "FEATURE";

        public Feature()
        {
        }

        /// <summary>"TYPE(n)": n counts the part's features from 0.</summary>
        public string GetFeatureName()
        {
            var all = Model.ObjectsOf<Feature>(OwningPart).ToList();
            return FeatureType + "(" + Math.Max(0, all.IndexOf(this)) + ")";
        }

        public override string JournalIdentifier => Name.Length > 0 ? Name : GetFeatureName();

        /// <summary>Recomputes the feature's bodies from its parameters (features that follow
        /// expressions override it).</summary>
        public virtual void StandInRegenerate()
        {
        }

        /// <summary>Whether the feature reads geometry of these bodies (an extrusion of their faces).</summary>
        public virtual bool StandInDependsOn(ICollection<Body> bodies)
        {
            return false;
        }

        /// <summary>Whether the feature made its bodies (deleting it deletes them) or only changed them.</summary>
        public virtual bool StandInOwnsBodies => StandInParameters.TryGetValue("owns", out var o) && o == "1";

        /// <summary>Deletes the feature and what it made (its bodies, its datum plane). Model.Delete
        /// alone deletes only the feature object.</summary>
        public virtual void StandInDelete()
        {
            if (StandInOwnsBodies)
            {
                foreach (var body in StandInBodies.ToList())
                {
                    Model.Delete(body);
                }
            }

            Model.Delete(this);
        }

        /// <summary>Puts a feature into a part with the bodies it made (owns = deleting the feature
        /// deletes them) or changed.</summary>
        public static T StandInAdd<T>(BasePart part, T feature, bool ownsBodies, params Body[] bodies) where T : Feature
        {
            feature.StandInBodies.AddRange(bodies.Where(b => b != null));
            if (ownsBodies)
            {
                feature.StandInParameters["owns"] = "1";
            }

            foreach (var b in bodies.Where(b => b != null))
            {
                b.StandInFeatures.Add(feature);
            }

            return Model.Add(part, feature);
        }

        /// <summary>A parameter as a number: a number or the value of an expression of the part.</summary>
        public double StandInValue(string key, double fallback = 0)
        {
            if (!StandInParameters.TryGetValue(key, out var text) || string.IsNullOrEmpty(text))
            {
                return fallback;
            }

            return ((Part)OwningPart).Expressions.StandInEvaluate(text);
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObjects("bodies", StandInBodies.Where(b => !b.StandInDeleted));

            foreach (var p in StandInParameters)
            {
                record.Set("p." + p.Key, p.Value);
            }
        }

        public override void StandInRead(PartRecord record)
        {
            base.StandInRead(record);
            foreach (var f in record.Fields.Where(f => f.Key.StartsWith("p.", StringComparison.Ordinal)))
            {
                StandInParameters[f.Key.Substring(2)] = f.Value;
            }

            foreach (var b in record.GetObjects("bodies").OfType<Body>())
            {
                StandInBodies.Add(b);
                b.StandInFeatures.Add(this);
            }
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Feature();
        }

        internal static string StandInText(Point3d p)
        {
            return PartRecord.Num(p.X) + "," + PartRecord.Num(p.Y) + "," + PartRecord.Num(p.Z);
        }

        internal static string StandInText(Vector3d v)
        {
            return PartRecord.Num(v.X) + "," + PartRecord.Num(v.Y) + "," + PartRecord.Num(v.Z);
        }

        internal Point3d PointParameter(string key)
        {
            var r = new PartRecord("p", 0);
            r.Set("p", StandInParameters.TryGetValue(key, out var t) ? t : "0,0,0");
            return r.GetPoint("p");
        }

        internal Vector3d VectorParameter(string key)
        {
            var p = PointParameter(key);
            return new Vector3d(p.X, p.Y, p.Z);
        }
    }

    /// <summary>A feature that makes or changes bodies.</summary>
    [PartFileKind("feature.body")]
    public partial class BodyFeature : Feature
    {
        public Body[] GetBodies()
        {
            return StandInBodies.Where(b => !b.StandInDeleted).ToArray();
        }

        public new static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new BodyFeature();
        }
    }

    /// <summary>A box: a corner point, three lengths and an orientation (X and Y directions).
    /// Parameters: origin (x,y,z or an expression giving a point), length, width, height, x, y.</summary>
    [PartFileKind("feature.block")]
    public partial class Block : BodyFeature
    {
        public override string FeatureType => "BLOCK";

        public override bool StandInOwnsBodies => true;

        /// <summary>The point object that follows the origin expression (in this session).</summary>
        public Point StandInOriginPoint { get; set; }

        /// <summary>Makes a block and its body in a part. The lengths are numbers or expression names.</summary>
        public static Block StandInCreate(BasePart part, string origin, Matrix3x3 orientation, string length, string width, string height)
        {
            var rows = Affine.Rows(orientation);
            var block = new Block();
            block.StandInParameters["origin"] = origin;
            block.StandInParameters["length"] = length;
            block.StandInParameters["width"] = width;
            block.StandInParameters["height"] = height;
            block.StandInParameters["x"] = StandInText(rows[0]);
            block.StandInParameters["y"] = StandInText(rows[1]);
            var body = Model.CreateBox(part, new Point3d(), new Point3d());
            StandInAdd(part, block, true, body);
            block.StandInRegenerate();
            return block;
        }

        public override void StandInRegenerate()
        {
            var body = StandInBodies.FirstOrDefault(b => !b.StandInDeleted);
            if (body == null)
            {
                return;
            }

            var part = (Part)OwningPart;
            var originText = StandInParameters.TryGetValue("origin", out var o) ? o : "0,0,0";
            Point3d origin;
            var e = part.Expressions.FindObject(originText);
            if (e != null)
            {
                origin = e.PointValue;
            }
            else
            {
                origin = PointParameter("origin");
            }

            if (StandInOriginPoint != null)
            {
                StandInOriginPoint.Coordinates = origin;
            }

            var m = Affine.FromXY(VectorParameter("x"), VectorParameter("y"));
            var frame = Affine.FromFrame(origin, m);
            frame.ApplyBox(new Point3d(), new Point3d(StandInValue("length"), StandInValue("width"), StandInValue("height")), out var min, out var max);
            body.StandInMin = min;
            body.StandInMax = max;
        }

        public new static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Block();
        }
    }

    /// <summary>The feature a builder commits that changes bodies in place (trim, replace face,
    /// delete face, boolean, chamfer, blend, offset ...): FeatureType names which.</summary>
    [PartFileKind("feature.edit")]
    public partial class EditFeature : BodyFeature
    {
        public EditFeature()
        {
        }

        public EditFeature(string type)
        {
            StandInParameters["type"] = type;
        }

        /// <summary>How an edit of a type is done again when the bodies it changed were recomputed
        /// (by FeatureType; UF features may add theirs).</summary>
        public static Dictionary<string, Action<EditFeature>> StandInRegenerators { get; } = new Dictionary<string, Action<EditFeature>>
        {
            ["REPLACE_FACE"] = ReplaceFaceBuilder.Regenerate
        };

        public override void StandInRegenerate()
        {
            if (StandInRegenerators.TryGetValue(FeatureType, out var regenerate))
            {
                regenerate(this);
            }
        }

        public new static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new EditFeature();
        }
    }

    /// <summary>A body brought in as it is (no history).</summary>
    [PartFileKind("feature.brep")]
    public partial class Brep : BodyFeature
    {
        public override string FeatureType => "BREP";

        public new static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Brep();
        }
    }

    /// <summary>A trim: parameters origin and normal of the cut (the side the normal points to goes).</summary>
    [PartFileKind("feature.trim-body")]
    public partial class TrimBody2 : BodyFeature
    {
        public override string FeatureType => "TRIM_BODY";

        public override void StandInRegenerate()
        {
            foreach (var body in GetBodies())
            {
                BoxOps.Clip(body, PointParameter("origin"), VectorParameter("normal"));
            }
        }

        public new static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new TrimBody2();
        }
    }

    /// <summary>A datum plane feature and its plane.</summary>
    [PartFileKind("feature.datum-plane")]
    public partial class DatumPlaneFeature : Feature
    {
        public override string FeatureType => "DATUM_PLANE";

        public DatumPlane DatumPlane { get; internal set; }

        public override void StandInDelete()
        {
            if (DatumPlane != null)
            {
                Model.Delete(DatumPlane);
            }

            Model.Delete(this);
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObject("plane", DatumPlane);
        }

        public override void StandInRead(PartRecord record)
        {
            base.StandInRead(record);
            DatumPlane = record.GetObject("plane") as DatumPlane;
            if (DatumPlane != null)
            {
                DatumPlane.Feature = this;
            }
        }

        public new static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new DatumPlaneFeature();
        }
    }

    /// <summary>The features of a part: the builders that make them, and the update that makes
    /// features follow their expressions.</summary>
    public partial class FeatureCollection
    {
        /// <summary>Recomputes the features that follow an expression, oldest first, and the later
        /// features that work on the bodies they recomputed. An expression edit calls it, so with no
        /// expression named nothing is out of date and nothing is done.</summary>
        public void StandInUpdate(Expression changed = null)
        {
            if (changed == null)
            {
                return;
            }

            var features = Model.ObjectsOf<Feature>(StandInOwner).Where(f => !f.StandInDeleted).ToList();

            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { changed.Name };
            var expressions = Model.ObjectsOf<Expression>(StandInOwner).ToList();
            bool grown = true;
            while (grown)
            {
                grown = false;
                foreach (var e in expressions.Where(e => !names.Contains(e.Name) && Refers(e.RightHandSide, names)))
                {
                    grown |= names.Add(e.Name);
                }
            }

            var dirty = new HashSet<Body>();
            foreach (var f in features)
            {
                if (f.StandInParameters.Values.Any(v => Refers(v, names)) || f.StandInBodies.Any(dirty.Contains) || f.StandInDependsOn(dirty))
                {
                    f.StandInRegenerate();
                    dirty.UnionWith(f.StandInBodies);
                }
            }
        }

        private static bool Refers(string text, HashSet<string> names)
        {
            return System.Text.RegularExpressions.Regex.Matches(text ?? string.Empty, "[A-Za-z_][A-Za-z0-9_]*")
                .Cast<System.Text.RegularExpressions.Match>().Any(m => names.Contains(m.Value));
        }

        public Feature FindObject(string journalIdentifier)
        {
            return Model.ObjectsOf<Feature>(StandInOwner).FirstOrDefault(f => f.JournalIdentifier == journalIdentifier)
                ?? throw new NXException("No feature " + journalIdentifier);
        }

        public BlockFeatureBuilder CreateBlockFeatureBuilder(Feature block)
        {
            return new BlockFeatureBuilder(StandInOwner, block as Block);
        }

        public ExtrudeBuilder CreateExtrudeBuilder(Feature extrude)
        {
            return new ExtrudeBuilder(StandInOwner, extrude as Extrude);
        }

        public TrimBody2Builder CreateTrimBody2Builder(TrimBody2 trimBody)
        {
            return new TrimBody2Builder(StandInOwner);
        }

        public ReplaceFaceBuilder CreateReplaceFaceBuilder(Feature replaceFace)
        {
            return new ReplaceFaceBuilder(StandInOwner);
        }

        public DeleteFaceBuilder CreateDeleteFaceBuilder(Feature deleteFace)
        {
            return new DeleteFaceBuilder(StandInOwner);
        }

        public GeomcopyBuilder CreateGeomcopyBuilder(Feature geomcopy)
        {
            return new GeomcopyBuilder(StandInOwner);
        }

        public DatumPlaneBuilder CreateDatumPlaneBuilder(Feature datumPlane)
        {
            return new DatumPlaneBuilder(StandInOwner, datumPlane as DatumPlaneFeature);
        }

        public TextBuilder CreateTextBuilder(Text text)
        {
            return new TextBuilder(StandInOwner);
        }
    }

    /// <summary>The part's base features (links to other parts' bodies).</summary>
    public partial class BaseFeatureCollection
    {
        private readonly BasePart owner;

        internal BaseFeatureCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public WaveLinkBuilder CreateWaveLinkBuilder(Feature link)
        {
            return new WaveLinkBuilder(owner);
        }
    }

    /// <summary>A builder whose result is a feature.</summary>
    public partial class FeatureBuilder : Builder
    {
        protected FeatureBuilder(BasePart part)
        {
            StandInPart = part;
        }

        public BasePart StandInPart { get; }

        public Feature CommitFeature()
        {
            return Commit() as Feature;
        }

        public bool ParentFeatureInternal { get; set; }

        public bool ShowResults { get; set; }

        protected Expression NewExpression(string rightHandSide)
        {
            return ((Part)StandInPart).Expressions.StandInCreateUnnamed(rightHandSide);
        }
    }

    /// <summary>Makes (or edits) a block.</summary>
    public partial class BlockFeatureBuilder : FeatureBuilder
    {
        public enum Types
        {
            OriginAndEdgeLengths,
            TwoPointsAndHeight,
            TwoDiagonalPoints
        }

        private readonly Block editing;
        private string length = "100";
        private string width = "100";
        private string height = "100";
        private Vector3d x = new Vector3d(1, 0, 0);
        private Vector3d y = new Vector3d(0, 1, 0);

        internal BlockFeatureBuilder(BasePart part, Block editing) : base(part)
        {
            this.editing = editing;
            if (editing != null)
            {
                length = editing.StandInParameters["length"];
                width = editing.StandInParameters["width"];
                height = editing.StandInParameters["height"];
                x = editing.VectorParameter("x");
                y = editing.VectorParameter("y");
                Origin = editing.PointParameter("origin");
            }
        }

        public Types Type { get; set; }

        public Point OriginPoint { get; set; }

        public Point3d Origin { get; set; }

        public GeometricUtilities.BooleanOperation BooleanOption { get; } = new GeometricUtilities.BooleanOperation();

        public void SetLength(string length)
        {
            this.length = length;
        }

        public void SetWidth(string width)
        {
            this.width = width;
        }

        public void SetHeight(string height)
        {
            this.height = height;
        }

        public void SetOriginAndLengths(Point3d origin, string length, string width, string height)
        {
            Origin = origin;
            this.length = length;
            this.width = width;
            this.height = height;
        }

        public void SetOrientation(Vector3d xDirection, Vector3d yDirection)
        {
            x = xDirection;
            y = yDirection;
        }

        protected override NXObject StandInCommit()
        {
            var origin = OriginPoint != null
                ? (OriginPoint.StandInExpression != null ? OriginPoint.StandInExpression.Name : Feature.StandInText(OriginPoint.Coordinates))
                : Feature.StandInText(Origin);
            var m = Affine.FromXY(x, y);
            Block block = editing;
            if (block == null)
            {
                block = Block.StandInCreate(StandInPart, origin, m, length, width, height);
            }
            else
            {
                block.StandInParameters["origin"] = origin;
                block.StandInParameters["length"] = length;
                block.StandInParameters["width"] = width;
                block.StandInParameters["height"] = height;
                block.StandInParameters["x"] = Feature.StandInText(Affine.Rows(m)[0]);
                block.StandInParameters["y"] = Feature.StandInText(Affine.Rows(m)[1]);
            }

            block.StandInOriginPoint = OriginPoint;
            block.StandInRegenerate();
            return block;
        }
    }
}
