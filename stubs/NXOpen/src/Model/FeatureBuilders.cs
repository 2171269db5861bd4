// Stand-in for the NX host API: the feature builders the code commits (extrude, trim, replace
// face, delete face, mirror copy, datum plane, text, wave link). Each commit makes its result in
// the part: new box bodies, or the target boxes changed, computed from the inputs.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.GeometricUtilities;
using NXOpen.StandIn;

namespace NXOpen.Features
{
    public partial class EditFeature
    {
        /// <summary>For a replace face: the replacement face (this session).</summary>
        internal Face StandInReplacement { get; set; }
    }

    /// <summary>An extrusion: the section's outlines swept along a direction from the start to
    /// the end distance, one box body per outline.</summary>
    [PartFileKind("feature.extrude")]
    public partial class Extrude : BodyFeature
    {
        /// <summary>The live section (this session) the outlines are read from again on update.</summary>
        internal Section StandInSection { get; set; }

        public override string FeatureType => "EXTRUDE";

        public override bool StandInOwnsBodies => true;

        public override bool StandInDependsOn(ICollection<Body> bodies)
        {
            return StandInSection != null && StandInSection.StandInRules.OfType<EdgeBoundaryRule>().SelectMany(r => r.Faces).Any(f => f != null && bodies.Contains(f.StandInBody));
        }

        public override void StandInRegenerate()
        {
            var outlines = StandInSection != null ? StandInSection.StandInOutlines() : SavedOutlines();
            var dir = Affine.Unit(VectorParameter("direction"));
            double start = StandInValue("start"), end = StandInValue("end");
            var bodies = StandInBodies.Where(b => !b.StandInDeleted).ToList();
            for (int i = 0; i < outlines.Count && i < bodies.Count; i++)
            {
                Sweep(outlines[i], dir, start, end, out var min, out var max);
                bodies[i].StandInMin = min;
                bodies[i].StandInMax = max;
            }

            StandInParameters["outlines"] = string.Join(";", outlines.Select(o => string.Join("|", o.Select(StandInText))));
        }

        /// <summary>
        /// Each outline point is moved by the start and the end distance along the unit direction,
        /// and the result is the box of those points, not the swept profile NX builds. A square
        /// outline from (0,0,0) to (10,10,0), swept along +Z from 0 to 5, gives the box (0,0,0) to
        /// (10,10,5), and a triangle gives the same box as its bounding square.
        /// </summary>
        internal static void Sweep(Point3d[] outline, Vector3d dir, double start, double end, out Point3d min, out Point3d max)
        {
            min = new Point3d(double.MaxValue, double.MaxValue, double.MaxValue);
            max = new Point3d(double.MinValue, double.MinValue, double.MinValue);
            foreach (var p in outline)
            {
                foreach (var d in new[] { start, end })
                {
                    var q = Affine.Round(new Point3d(p.X + dir.X * d, p.Y + dir.Y * d, p.Z + dir.Z * d));
                    min = Vec.Min(min, q);
                    max = Vec.Max(max, q);
                }
            }
        }

        private List<Point3d[]> SavedOutlines()
        {
            var text = StandInParameters.TryGetValue("outlines", out var t) ? t : string.Empty;
            return text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(o => o.Split('|').Select(s =>
                {
                    var r = new PartRecord("p", 0);
                    r.Set("p", s);
                    return r.GetPoint("p");
                }).ToArray()).ToList();
        }

        public new static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Extrude();
        }
    }

    public partial class ExtrudeBuilder : FeatureBuilder
    {
        private readonly Extrude editing;

        internal ExtrudeBuilder(BasePart part, Extrude editing) : base(part)
        {
            this.editing = editing;
            Limits = new Limits(NewExpression("0"), NewExpression("0"));
        }

        public Section Section { get; set; }

        public Direction Direction { get; set; }

        public double DistanceTolerance { get; set; }

        public Limits Limits { get; }

        public BooleanOperation BooleanOperation { get; } = new BooleanOperation();

        protected override NXObject StandInCommit()
        {
            if (Section == null || Direction == null)
            {
                throw new NXException(1075001, "Extrude: the section and the direction are needed");
            }

            var outlines = Section.StandInOutlines();
            if (outlines.Count == 0)
            {
                throw new NXException(1075002, "Extrude: the section is empty");
            }

            var extrude = editing ?? new Extrude();
            extrude.StandInSection = Section;
            extrude.StandInParameters["direction"] = Feature.StandInText(Direction.Vector);
            // Only the limit values are read here. TrimType (until next, through all and the
            // rest), a symmetric extent and DistanceTolerance, which NX's extrude applies, change
            // nothing.
            extrude.StandInParameters["start"] = Limits.StartExtend.Value.RightHandSide;
            extrude.StandInParameters["end"] = Limits.EndExtend.Value.RightHandSide;
            if (editing == null)
            {
                var bodies = outlines.Select(o => Model.CreateBox(StandInPart, new Point3d(), new Point3d())).ToArray();
                Feature.StandInAdd(StandInPart, extrude, true, bodies);
            }

            extrude.StandInRegenerate();
            ApplyBoolean(extrude);
            return extrude;
        }

        /// <summary>Unite or subtract the new boxes with the targets (the box that holds both for a
        /// unite; a subtract that cuts a target through along one axis shortens it).</summary>
        private void ApplyBoolean(Extrude extrude)
        {
            if (BooleanOperation.Type == BooleanOperation.BooleanType.Create || BooleanOperation.StandInTargets.Length == 0)
            {
                return;
            }

            foreach (var target in BooleanOperation.StandInTargets)
            {
                foreach (var tool in extrude.GetBodies())
                {
                    if (BooleanOperation.Type == BooleanOperation.BooleanType.Unite)
                    {
                        BoxOps.Unite(target, tool);
                    }
                    else if (BooleanOperation.Type == BooleanOperation.BooleanType.Subtract)
                    {
                        BoxOps.Subtract(target, tool);
                    }
                    else
                    {
                        BoxOps.Intersect(target, tool);
                    }

                    Model.Delete(tool);
                }
            }
        }
    }

    public partial class TrimBody2Builder : FeatureBuilder
    {
        internal TrimBody2Builder(BasePart part) : base(part)
        {
        }

        public BooleanToolBuilder BooleanTool { get; } = new BooleanToolBuilder();

        public double Tolerance { get; set; }

        public ScCollector TargetBodyCollector { get; set; }

        /// <summary>Cuts each target box at the tool plane and keeps the side the plane's normal
        /// points away from (ReverseDirection keeps the other side).</summary>
        protected override NXObject StandInCommit()
        {
            var targets = TargetBodyCollector?.GetObjects().OfType<Body>().ToArray() ?? new Body[0];
            if (targets.Length == 0)
            {
                throw new NXException(1075010, "Trim body: no target body");
            }

            Point3d origin;
            Vector3d normal;
            // ToolOption and the ExtrudeRevolveTool section are never read here. The cut is by the
            // tool plane or, without one, by the first tool face's centre and normal, whereas NX
            // can also trim with an extruded or revolved section or a sheet.
            var tool = BooleanTool.FacePlaneTool;
            if (tool.ToolPlane != null)
            {
                origin = tool.ToolPlane.Origin;
                normal = tool.ToolPlane.Normal;
            }
            else
            {
                var face = tool.ToolFaces?.GetObjects().OfType<Face>().FirstOrDefault()
                    ?? throw new NXException(1075011, "Trim body: no tool plane or face");
                origin = face.StandInCenter;
                normal = face.StandInNormal;
            }

            if (BooleanTool.ReverseDirection)
            {
                normal = new Vector3d(-normal.X, -normal.Y, -normal.Z);
            }

            foreach (var body in targets)
            {
                if (!BoxOps.Clip(body, origin, normal))
                {
                    throw new NXException(1075012, "Trim body: the tool does not leave any of the body");
                }
            }

            var feature = new TrimBody2();
            feature.StandInParameters["origin"] = Feature.StandInText(origin);
            feature.StandInParameters["normal"] = Feature.StandInText(normal);
            return Feature.StandInAdd(StandInPart, feature, false, targets);
        }
    }

    /// <summary>Moves each face to replace onto the replacement face's plane (faces that are square
    /// to the same axis).</summary>
    public partial class ReplaceFaceBuilder : FeatureBuilder
    {
        /// <summary>Moves the faces again (the replacement face may have moved).</summary>
        internal static void Regenerate(EditFeature f)
        {
            {
                var bodies = f.StandInBodies;
                double at = f.StandInReplacement != null && !f.StandInReplacement.StandInBody.StandInDeleted
                    ? Vec.Get(f.StandInReplacement.StandInCenter, f.StandInReplacement.StandInAxis)
                    : f.StandInValue("at");
                f.StandInParameters["at"] = PartRecord.Num(at);
                foreach (var item in f.StandInParameters["faces"].Split(','))
                {
                    var ij = item.Split(':');
                    int b = int.Parse(ij[0]), i = int.Parse(ij[1]);
                    if (b < bodies.Count && !bodies[b].StandInDeleted)
                    {
                        BoxOps.MoveFace(bodies[b].StandInFaces[i], at);
                    }
                }
            }
        }

        internal ReplaceFaceBuilder(BasePart part) : base(part)
        {
        }

        public ScCollector FaceToReplace { get; } = new ScCollector();

        public ScCollector ReplacementFaces { get; } = new ScCollector();

        public bool ReverseDirection { get; set; }

        /// <summary>
        /// Each read gives a new expression set to 0 that nothing keeps, so a set offset has no
        /// effect here, while NX moves the replaced face by this distance. ReverseDirection is not
        /// read either.
        /// </summary>
        public Expression OffsetDistance => NewExpression("0");

        protected override NXObject StandInCommit()
        {
            var goal = FaceToReplace.GetObjects().OfType<Face>().ToArray();
            var with = ReplacementFaces.GetObjects().OfType<Face>().FirstOrDefault();
            if (goal.Length == 0 || with == null)
            {
                throw new NXException(1075020, "Replace face: the faces are missing");
            }

            // Only faces square to the same axis are accepted here, while NX's replace face also
            // takes a non-parallel or curved replacement.
            if (goal.Any(face => face.StandInAxis != with.StandInAxis))
            {
                throw new NXException(1075021, "Replace face: the replacement face is not parallel to the face");
            }

            var bodies = goal.Select(f => f.GetBody()).Distinct().ToArray();
            var feature = new EditFeature("REPLACE_FACE");
            feature.StandInParameters["faces"] = string.Join(",", goal.Select(f => Array.IndexOf(bodies, f.GetBody()) + ":" + f.StandInIndex));
            feature.StandInParameters["at"] = PartRecord.Num(Vec.Get(with.StandInCenter, with.StandInAxis));
            feature.StandInReplacement = with;
            Feature.StandInAdd(StandInPart, feature, false, bodies);
            feature.StandInRegenerate();
            return feature;
        }
    }

    /// <summary>Deletes faces and heals the body. A box has no face that can go (its faces are
    /// the box), so the bodies stay as they are; the feature records the change.</summary>
    public partial class DeleteFaceBuilder : FeatureBuilder
    {
        public enum SelectTypes
        {
            Face,
            Hole,
            HoleAndBlend
        }

        internal DeleteFaceBuilder(BasePart part) : base(part)
        {
        }

        public SelectTypes Type { get; set; }

        public bool UseHoleDiameter { get; set; }

        public bool Heal { get; set; }

        public Plane CapPlane { get; set; }

        public ScCollector FaceCollector { get; } = new ScCollector();

        protected override NXObject StandInCommit()
        {
            var faces = FaceCollector.GetObjects().OfType<Face>().ToArray();
            if (faces.Length == 0)
            {
                throw new NXException(1075030, "Delete face: no face");
            }

            var bodies = faces.Select(f => f.GetBody()).Distinct().ToArray();
            return Feature.StandInAdd(StandInPart, new EditFeature("DELETE_FACE"), false, bodies);
        }
    }

    /// <summary>Copies bodies by a transform: a mirror in a plane (the copies keep the bodies'
    /// attributes, name and colour, and go on the work layer).</summary>
    public partial class GeomcopyBuilder : FeatureBuilder
    {
        public enum TransformTypes
        {
            Translate,
            Rotate,
            Mirror,
            AlongPath,
            CsysToCsys
        }

        public enum CsysMirrorOptions
        {
            MirrorXandY,
            MirrorYandZ,
            MirrorXandZ,
            Translate
        }

        internal GeomcopyBuilder(BasePart part) : base(part)
        {
            TranslateDistance = NewExpression("0");
            RotateDistance = NewExpression("0");
            RotateAngle = NewExpression("0");
            AlongPathAngle = NewExpression("0");
            NumberOfCopies = NewExpression("1");
            OnPathDistance = new OnPathDimensionBuilder(NewExpression("0"));
        }

        public TransformTypes Type { get; set; }

        public Plane MirrorPlane { get; set; }

        public Expression TranslateDistance { get; }

        public Expression RotateDistance { get; }

        public Expression RotateAngle { get; }

        public Expression AlongPathAngle { get; }

        public Expression NumberOfCopies { get; }

        public OnPathDimensionBuilder OnPathDistance { get; }

        public bool Associative { get; set; }

        public CsysMirrorOptions CsysMirrorOption { get; set; }

        public bool CopyThreads { get; set; }

        public SelectObjectList GeometryToInstance { get; } = new SelectObjectList();

        protected override NXObject StandInCommit()
        {
            // Only a mirror is made here, and the translate, rotate, path and CSYS types that NX
            // copies with throw. The distance, angle, copy-count, Associative and CopyThreads
            // settings are never read.
            if (Type != TransformTypes.Mirror)
            {
                throw new NXException(1075040, "Geometry copy: only a mirror is kept by the stand-in");
            }

            if (MirrorPlane == null)
            {
                throw new NXException(1075041, "Mirror: no plane");
            }

            var mirror = Affine.Mirror(MirrorPlane.Origin, MirrorPlane.Normal);
            var part = (Part)StandInPart;
            var copies = new List<Body>();
            foreach (var body in GeometryToInstance.GetArray().OfType<Body>())
            {
                mirror.ApplyBox(body.StandInMin, body.StandInMax, out var min, out var max);
                var copy = Model.CreateBox(part, min, max);
                copy.SetName(body.Name);
                copy.Color = body.Color;
                copy.Layer = part.Layers.WorkLayer;
                foreach (var a in body.StandInAttributes)
                {
                    copy.StandInAttributes.Add(new StandInAttribute { Title = a.Title, Category = a.Category, Type = a.Type, Value = a.Value });
                }

                copies.Add(copy);
            }

            var feature = new BodyFeature();
            feature.StandInParameters["type"] = "MIRROR";
            return Feature.StandInAdd(part, feature, true, copies.ToArray());
        }
    }

    /// <summary>Makes or edits a datum plane from its plane (set through GetPlane).</summary>
    public partial class DatumPlaneBuilder : FeatureBuilder
    {
        private readonly DatumPlaneFeature editing;
        private readonly Plane plane;

        internal DatumPlaneBuilder(BasePart part, DatumPlaneFeature editing) : base(part)
        {
            this.editing = editing;
            plane = editing?.DatumPlane != null ? new Plane(editing.DatumPlane.Origin, editing.DatumPlane.Normal) : new Plane();
            plane.StandInOwner = part;
        }

        public bool ResizeDuringUpdate { get; set; }

        public Plane GetPlane()
        {
            return plane;
        }

        protected override NXObject StandInCommit()
        {
            var feature = editing;
            if (feature == null)
            {
                var datum = Model.Add(StandInPart, new DatumPlane { Origin = plane.Origin, Normal = plane.Normal });
                feature = Model.Add(StandInPart, new DatumPlaneFeature { DatumPlane = datum });
                datum.Feature = feature;
            }
            else if (feature.DatumPlane != null)
            {
                feature.DatumPlane.Origin = plane.Origin;
                feature.DatumPlane.Normal = plane.Normal;
            }

            return feature;
        }
    }

    /// <summary>A text: letter frames laid along the WCS X axis on a plane, centred on an anchor.
    /// Each letter's frame is an outline an extrusion sweeps.</summary>
    [PartFileKind("feature.text")]
    public partial class Text : Feature
    {
        public override string FeatureType => "TEXT";

        /// <summary>The frames of the letters (4 corners each, absolute).</summary>
        public List<Point3d[]> StandInLetters { get; } = new List<Point3d[]>();

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("letters", string.Join(";", StandInLetters.Select(l => string.Join("|", l.Select(StandInText)))));
        }

        public override void StandInRead(PartRecord record)
        {
            base.StandInRead(record);
            foreach (var letter in (record.Get("letters") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                StandInLetters.Add(letter.Split('|').Select(s =>
                {
                    var r = new PartRecord("p", 0);
                    r.Set("p", s);
                    return r.GetPoint("p");
                }).ToArray());
            }
        }

        public new static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Text();
        }
    }

    public partial class TextBuilder : FeatureBuilder
    {
        public enum ScriptOptions
        {
            Western,
            CentralEuropean,
            Cyrillic,
            Greek,
            Turkish,
            Other,
            Baltic,
            Vietnamese
        }

        internal TextBuilder(BasePart part) : base(part)
        {
            PlanarFrame = new RectangularFrameBuilder(NewExpression("10"), NewExpression("0"), NewExpression("10"));
            FrameOnPath = new FrameOnPathBuilder(new OnPathDimensionBuilder(NewExpression("0")), NewExpression("0"), NewExpression("10"));
        }

        public Plane SectionPlane { get; set; }

        public ScriptOptions Script { get; set; }

        public string TextString { get; set; } = string.Empty;

        public string Font { get; private set; } = "Arial";

        public RectangularFrameBuilder PlanarFrame { get; }

        public FrameOnPathBuilder FrameOnPath { get; }

        public void SelectFont(string fontName, ScriptOptions script)
        {
            Font = fontName;
            Script = script;
        }

        /// <summary>Letters of the frame height; a letter's cell is 0.7 of the height (times the
        /// width scale), the frame's anchor sits where the anchor location says.</summary>
        protected override NXObject StandInCommit()
        {
            if (SectionPlane == null)
            {
                throw new NXException(1075050, "Text: no plane");
            }

            var part = (Part)StandInPart;
            double h = PlanarFrame.Height.Value;
            double cell = h * 0.7 * (PlanarFrame.WScale > 0 ? PlanarFrame.WScale / 100 : 1);
            var n = Affine.Unit(SectionPlane.Normal);
            var wcsX = Affine.Rows(part.WCS.CoordinateSystem.Orientation.Element)[0];
            double d = Affine.Dot(wcsX, n);
            var x = Affine.Unit(new Vector3d(wcsX.X - d * n.X, wcsX.Y - d * n.Y, wcsX.Z - d * n.Z));
            var y = Affine.Cross(n, x);
            var anchor = PlanarFrame.AnchorLocator.Value ?? SectionPlane.Origin;
            var chars = TextString ?? string.Empty;
            double width = chars.Length * cell;
            int col = (int)PlanarFrame.AnchorLocation % 3;
            int row = (int)PlanarFrame.AnchorLocation / 3;
            double left = col == 0 ? 0 : col == 1 ? -width / 2 : -width;
            double bottom = row == 0 ? -h : row == 1 ? -h / 2 : 0;
            var frame = Affine.FromFrame(anchor, Affine.FromRows(x, y, n));
            var text = new Text();
            for (int i = 0; i < chars.Length; i++)
            {
                if (char.IsWhiteSpace(chars[i]))
                {
                    continue;
                }

                // Each non-space character becomes a plain rectangle, not a glyph outline as in
                // NX, and Shear, Length and Script do not shape it; the font only goes into the
                // parameters. With height 10 and WScale 100 the cell is 7, so character 0 spans u
                // 0.7 to 6.3 and character 1 spans 7.7 to 13.3 from the left edge, and a space
                // still takes its cell.
                double u0 = left + i * cell + cell * 0.1, u1 = left + (i + 1) * cell - cell * 0.1;
                text.StandInLetters.Add(new[]
                {
                    Affine.Round(frame.Apply(new Point3d(u0, bottom, 0))), Affine.Round(frame.Apply(new Point3d(u1, bottom, 0))),
                    Affine.Round(frame.Apply(new Point3d(u1, bottom + h, 0))), Affine.Round(frame.Apply(new Point3d(u0, bottom + h, 0)))
                });
            }

            text.StandInParameters["text"] = chars;
            text.StandInParameters["font"] = Font;
            text.StandInParameters["height"] = PlanarFrame.Height.RightHandSide;
            return Model.Add(part, text);
        }
    }

    /// <summary>Links a body of another part (or an occurrence) into the work part as a new body.</summary>
    public partial class WaveLinkBuilder : FeatureBuilder
    {
        public enum Types
        {
            CurveLink,
            PointLink,
            DatumLink,
            FaceLink,
            RegionLink,
            BodyLink,
            MirrorBody,
            RoutingObjectLink,
            DatumAxisLink,
            DatumPlaneLink,
            CompositeCurve,
            SketchLink
        }

        internal WaveLinkBuilder(BasePart part) : base(part)
        {
            ExtractFaceBuilder = new ExtractFaceBuilder(part);
        }

        public Types Type { get; set; }

        public bool Associative { get; set; }

        public bool FixAtCurrentTimestamp { get; set; }

        public bool CopyThreads { get; set; }

        public ExtractFaceBuilder ExtractFaceBuilder { get; }

        protected override NXObject StandInCommit()
        {
            var part = (Part)StandInPart;
            var sources = ExtractFaceBuilder.BodyToExtract.GetArray().OfType<Body>().ToArray();
            if (sources.Length == 0)
            {
                throw new NXException(1075060, "Wave link: no body");
            }

            // Type, Associative and FixAtCurrentTimestamp are not read here, so every type makes a
            // body link. NX links curves, points, datums, faces and more as the type says, and an
            // associative link in NX follows later changes of its source.
            var toPart = Assemblies.ComponentAssembly.StandInDisplayToPart(part);
            var bodies = new List<Body>();
            foreach (var source in sources)
            {
                var min = source.StandInMin;
                var max = source.StandInMax;
                if (source.OwningPart != part && toPart != null)
                {
                    toPart.ApplyBox(min, max, out min, out max);
                }

                var body = Model.CreateBox(part, min, max);
                body.Color = source.Color;
                body.Layer = part.Layers.WorkLayer;
                bodies.Add(body);
            }

            var feature = new BodyFeature();
            feature.StandInParameters["type"] = "LINKED_BODY";
            return Feature.StandInAdd(part, feature, true, bodies.ToArray());
        }
    }

    public partial class ExtractFaceBuilder : FeatureBuilder
    {
        public enum FaceOptionType
        {
            SingleFace,
            AdjacentFaces,
            BodyFaces,
            FaceChain,
            FaceAndAdjacentFaces
        }

        public enum ParentPartType
        {
            WorkPart,
            OtherPart
        }

        internal ExtractFaceBuilder(BasePart part) : base(part)
        {
        }

        public FaceOptionType FaceOption { get; set; }

        public ParentPartType ParentPart { get; set; }

        public bool Associative { get; set; }

        public bool MakePositionIndependent { get; set; }

        public bool FixAtCurrentTimestamp { get; set; }

        public bool HideOriginal { get; set; }

        public bool InheritDisplayProperties { get; set; }

        public bool CopyThreads { get; set; }

        public SelectObjectList BodyToExtract { get; } = new SelectObjectList();
    }
}

namespace NXOpen.GeometricUtilities
{
    /// <summary>How a new body joins the existing ones.</summary>
    public partial class BooleanOperation
    {
        public enum BooleanType
        {
            Create,
            Unite,
            Subtract,
            Intersect,
            Sew
        }

        public BooleanType Type { get; set; }

        internal Body[] StandInTargets { get; private set; } = new Body[0];

        public void SetTargetBodies(Body[] targets)
        {
            StandInTargets = targets ?? new Body[0];
        }

        public Body[] GetTargetBodies()
        {
            return StandInTargets;
        }
    }

    /// <summary>The tool a trim uses: a face or plane, or a section.</summary>
    public partial class BooleanToolBuilder
    {
        public enum BooleanToolType
        {
            FacePlane,
            ExtrudeRevolve,
            Sheet
        }

        public BooleanToolType ToolOption { get; set; }

        public bool ReverseDirection { get; set; }

        public FacePlaneToolBuilder FacePlaneTool { get; } = new FacePlaneToolBuilder();

        public ExtrudeRevolveToolBuilder ExtrudeRevolveTool { get; } = new ExtrudeRevolveToolBuilder();
    }

    public partial class FacePlaneToolBuilder
    {
        public Plane ToolPlane { get; set; }

        public ScCollector ToolFaces { get; set; } = new ScCollector();
    }

    public partial class ExtrudeRevolveToolBuilder
    {
        public Section ToolSection { get; set; } = new Section();
    }

    /// <summary>The start and end of an extrusion.</summary>
    public partial class Limits
    {
        internal Limits(Expression start, Expression end)
        {
            StartExtend = new Extend(start);
            EndExtend = new Extend(end);
        }

        public Extend StartExtend { get; }

        public Extend EndExtend { get; }
    }

    public partial class Extend
    {
        public enum ExtendType
        {
            Value,
            Symmetric,
            UntilNext,
            UntilSelected,
            UntilExtended,
            ThroughAll
        }

        internal Extend(Expression value)
        {
            Value = value;
        }

        public ExtendType TrimType { get; set; }

        public Expression Value { get; }
    }

    /// <summary>A distance along a path: its expression.</summary>
    public partial class OnPathDimensionBuilder
    {
        internal OnPathDimensionBuilder(Expression expression)
        {
            Expression = expression;
        }

        public Expression Expression { get; }
    }

    /// <summary>A text frame on a plane: its height, shear, width scale and anchor.</summary>
    public partial class RectangularFrameBuilder
    {
        public enum AnchorLocationType
        {
            BottomLeft,
            BottomCenter,
            BottomRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            TopLeft,
            TopCenter,
            TopRight
        }

        internal RectangularFrameBuilder(Expression height, Expression shear, Expression length)
        {
            Height = height;
            Shear = shear;
            Length = length;
        }

        public AnchorLocationType AnchorLocation { get; set; }

        public Expression Height { get; }

        public Expression Shear { get; }

        public Expression Length { get; }

        public double WScale { get; set; } = 100;

        public PointPlacer AnchorLocator { get; } = new PointPlacer();
    }

    /// <summary>Where a frame's anchor goes.</summary>
    public partial class PointPlacer
    {
        public Point3d? Value { get; private set; }

        public void SetValue(Point point, View view, Point3d point3d)
        {
            Value = point != null ? point.Coordinates : point3d;
        }
    }

    /// <summary>A text frame along a curve.</summary>
    public partial class FrameOnPathBuilder
    {
        internal FrameOnPathBuilder(OnPathDimensionBuilder anchorPosition, Expression offset, Expression height)
        {
            AnchorPosition = anchorPosition;
            Offset = offset;
            Height = height;
        }

        public OnPathDimensionBuilder AnchorPosition { get; }

        public Expression Offset { get; }

        public Expression Height { get; }

        public double WScale { get; set; } = 100;
    }
}
