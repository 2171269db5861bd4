// Stand-in for the NX host API: solid bodies kept as axis-aligned boxes in absolute coordinates
// (one box, or the boxes a body was united from), with each box's 6 planar faces and 12 linear
// edges computed from the box.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>A solid body: one or more axis-aligned boxes (absolute); StandInMin to StandInMax
    /// is the box around them.</summary>
    [PartFileKind("body")]
    public partial class Body : DisplayableObject
    {
        private readonly List<Face> faces = new List<Face>();
        private readonly List<Edge> edges = new List<Edge>();
        private readonly List<Point3d[]> boxes = new List<Point3d[]>();

        public Body()
        {
            StandInSetBox(0, new Point3d(), new Point3d());
        }

        /// <summary>The lowest corner of the box around the body (absolute coordinates); setting it
        /// (or StandInMax) makes the body that one box.</summary>
        public Point3d StandInMin
        {
            get => boxes.Select(b => b[0]).Aggregate(Vec.Min);
            set => StandInSetBoxes(new[] { new[] { value, StandInMax } });
        }

        /// <summary>The highest corner of the box around the body (absolute coordinates).</summary>
        public Point3d StandInMax
        {
            get => boxes.Select(b => b[1]).Aggregate(Vec.Max);
            set => StandInSetBoxes(new[] { new[] { StandInMin, value } });
        }

        /// <summary>The boxes the body is made of, each { min, max }: one, or those it was united from.</summary>
        public Point3d[][] StandInBoxes => boxes.Select(b => (Point3d[])b.Clone()).ToArray();

        /// <summary>Faces, 6 a box in the order -X, +X, -Y, +Y, -Z, +Z (index = box * 6 + face).</summary>
        public Face[] StandInFaces => faces.ToArray();

        /// <summary>Edges, 12 a box: index = box * 12 + axis * 4 + corner, axis 0/1/2 = the edge runs along X/Y/Z.</summary>
        public Edge[] StandInEdges => edges.ToArray();

        public bool IsSheetBody => false;

        /// <summary>The body's faces: those of its boxes that no other box of it holds (inner faces are left out).</summary>
        public Face[] GetFaces()
        {
            return faces.Where(f => !boxes.Where((b, i) => i != f.StandInBox).Any(b => Holds(b, f.StandInMin) && Holds(b, f.StandInMax))).ToArray();
        }

        /// <summary>The box around the body along each axis: 0 = min, 1 = max.</summary>
        public double StandInCoordinate(int axis, int side)
        {
            return Vec.Get(side == 0 ? StandInMin : StandInMax, axis);
        }

        /// <summary>One box's corner along each axis: 0 = min, 1 = max.</summary>
        public double StandInCoordinate(int box, int axis, int side)
        {
            return Vec.Get(boxes[box][side], axis);
        }

        /// <summary>One box's corner: 0 = min, 1 = max.</summary>
        public Point3d StandInCorner(int box, int side)
        {
            return boxes[box][side];
        }

        /// <summary>Sets one box (a new one at the end gets its faces and edges).</summary>
        public void StandInSetBox(int box, Point3d min, Point3d max)
        {
            if (box == boxes.Count)
            {
                boxes.Add(null);
                for (int i = 0; i < 6; i++)
                {
                    faces.Add(new Face(this, box * 6 + i));
                }

                for (int i = 0; i < 12; i++)
                {
                    edges.Add(new Edge(this, box * 12 + i));
                }
            }

            boxes[box] = new[] { min, max };
        }

        /// <summary>Makes the body of these boxes: box i keeps the faces and edges it had (with their
        /// names, colours and attributes), the faces and edges of boxes past the end go.</summary>
        public void StandInSetBoxes(IEnumerable<Point3d[]> list)
        {
            var next = list.ToList();
            while (boxes.Count > next.Count)
            {
                StandInRemoveBox(boxes.Count - 1);
            }

            for (int i = 0; i < next.Count; i++)
            {
                StandInSetBox(i, next[i][0], next[i][1]);
            }
        }

        /// <summary>Takes a box out of the body with its faces and edges (later boxes keep theirs).</summary>
        public void StandInRemoveBox(int box)
        {
            boxes.RemoveAt(box);
            faces.GetRange(box * 6, 6).ForEach(Model.Delete);
            faces.RemoveRange(box * 6, 6);
            edges.GetRange(box * 12, 12).ForEach(Model.Delete);
            edges.RemoveRange(box * 12, 12);
            for (int i = box * 6; i < faces.Count; i++)
            {
                faces[i].StandInIndex = i;
            }

            for (int i = box * 12; i < edges.Count; i++)
            {
                edges[i].StandInIndex = i;
            }
        }

        private static bool Holds(Point3d[] box, Point3d p)
        {
            return Enumerable.Range(0, 3).All(a => Vec.Get(p, a) >= Vec.Get(box[0], a) - 1e-9 && Vec.Get(p, a) <= Vec.Get(box[1], a) + 1e-9);
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetPoint("min", StandInMin);
            record.SetPoint("max", StandInMax);
            if (boxes.Count > 1)
            {
                record.Set("boxes", string.Join(";", boxes.Select(b => string.Join(",", new[] { b[0].X, b[0].Y, b[0].Z, b[1].X, b[1].Y, b[1].Z }.Select(PartRecord.Num)))));
            }
        }

        public override NXObject[] StandInChildren()
        {
            return faces.Cast<NXObject>().Concat(edges).ToArray();
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var body = new Body { StandInMin = record.GetPoint("min"), StandInMax = record.GetPoint("max") };
            if (record.Has("boxes"))
            {
                body.StandInSetBoxes(record.Get("boxes").Split(';').Select(t => t.Split(',').Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray())
                    .Select(d => new[] { new Point3d(d[0], d[1], d[2]), new Point3d(d[3], d[4], d[5]) }));
            }

            return body;
        }
    }

    /// <summary>One planar face of a box body.</summary>
    [PartFileKind("face")]
    public partial class Face : DisplayableObject
    {
        public enum FaceType
        {
            Undefined = 0,
            Planar = 1,
            Cylindrical = 2,
            Conical = 3,
            Spherical = 4,
            Toroidal = 5,
            Parametric = 6,
            Blending = 7,
            Offset = 8,
            Swept = 9,
            Convergent = 10
        }

        internal Face(Body body, int index)
        {
            StandInBody = body;
            StandInIndex = index;
        }

        public Body StandInBody { get; }

        /// <summary>box * 6 + 0..5 (-X, +X, -Y, +Y, -Z, +Z).</summary>
        public int StandInIndex { get; internal set; }

        /// <summary>The body's box the face is of.</summary>
        public int StandInBox => StandInIndex / 6;

        /// <summary>The axis the face is normal to (0 = X, 1 = Y, 2 = Z).</summary>
        public int StandInAxis => StandInIndex % 6 / 2;

        /// <summary>0 = the face lies on the box's min side, 1 = on its max side.</summary>
        public int StandInSide => StandInIndex % 2;

        public override BasePart OwningPart => StandInBody.OwningPart;

        public override int Layer
        {
            get => StandInBody.Layer;
            set => StandInBody.Layer = value;
        }

        protected override int StandInDefaultColor => StandInBody.Color;

        public FaceType SolidFaceType => FaceType.Planar;

        /// <summary>The outward unit normal.</summary>
        public Vector3d StandInNormal => Vec.Axis(StandInAxis, StandInSide == 0 ? -1 : 1);

        /// <summary>The face's rectangle: its box flattened onto the face's plane.</summary>
        public Point3d StandInMin => Vec.Set(StandInBody.StandInCorner(StandInBox, 0), StandInAxis, StandInBody.StandInCoordinate(StandInBox, StandInAxis, StandInSide));

        public Point3d StandInMax => Vec.Set(StandInBody.StandInCorner(StandInBox, 1), StandInAxis, StandInBody.StandInCoordinate(StandInBox, StandInAxis, StandInSide));

        /// <summary>The centre of the face.</summary>
        public Point3d StandInCenter => Vec.Mid(StandInMin, StandInMax);

        public double StandInArea
        {
            get
            {
                var s = Vec.Sub(StandInMax, StandInMin);
                return Math.Abs(StandInAxis == 0 ? s.Y * s.Z : StandInAxis == 1 ? s.X * s.Z : s.X * s.Y);
            }
        }

        public Body GetBody()
        {
            return StandInBody;
        }

        /// <summary>The face's four edges.</summary>
        public Edge[] StandInEdges => StandInBody.StandInEdges.Where(e => e.StandInFaceIndexes.Contains(StandInIndex)).ToArray();

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObject("body", StandInBody);
            record.Set("index", StandInIndex);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return ((Body)record.GetObject("body")).StandInFaces[record.GetInt("index")];
        }
    }

    /// <summary>One linear edge of a box body.</summary>
    [PartFileKind("edge")]
    public partial class Edge : DisplayableObject
    {
        public enum EdgeType
        {
            Undefined = 0,
            Linear = 1,
            Circular = 2,
            Elliptical = 3,
            Intersection = 4,
            Spline = 5,
            SpCurve = 6,
            Foreign = 7,
            ConstantParameter = 8,
            TrimmedCurve = 9,
            Convergent = 10
        }

        internal Edge(Body body, int index)
        {
            StandInBody = body;
            StandInIndex = index;
        }

        public Body StandInBody { get; }

        /// <summary>box * 12 + axis * 4 + corner; the corner's bit 0 and 1 pick min/max on the two other axes.</summary>
        public int StandInIndex { get; internal set; }

        /// <summary>The axis the edge runs along.</summary>
        public int StandInAxis => StandInIndex % 12 / 4;

        public override BasePart OwningPart => StandInBody.OwningPart;

        public override int Layer
        {
            get => StandInBody.Layer;
            set => StandInBody.Layer = value;
        }

        protected override int StandInDefaultColor => StandInBody.Color;

        public EdgeType SolidEdgeType => EdgeType.Linear;

        /// <summary>The two faces the edge joins (indexes into the body's faces).</summary>
        public int[] StandInFaceIndexes
        {
            get
            {
                int b = (StandInAxis + 1) % 3, c = (StandInAxis + 2) % 3;
                int corner = StandInIndex % 4;
                return new[] { StandInIndex / 12 * 6 + b * 2 + (corner & 1), StandInIndex / 12 * 6 + c * 2 + ((corner >> 1) & 1) };
            }
        }

        public Point3d StandInStart => Corner(0);

        public Point3d StandInEnd => Corner(1);

        /// <summary>The two faces the edge joins.</summary>
        public Face[] StandInFaces => StandInFaceIndexes.Select(i => StandInBody.StandInFaces[i]).ToArray();

        public double StandInLength => Vec.Distance(StandInStart, StandInEnd);

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObject("body", StandInBody);
            record.Set("index", StandInIndex);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return ((Body)record.GetObject("body")).StandInEdges[record.GetInt("index")];
        }

        private Point3d Corner(int end)
        {
            int b = (StandInAxis + 1) % 3, c = (StandInAxis + 2) % 3;
            int corner = StandInIndex % 4;
            var p = new Point3d();
            p = Vec.Set(p, StandInAxis, StandInBody.StandInCoordinate(StandInIndex / 12, StandInAxis, end));
            p = Vec.Set(p, b, StandInBody.StandInCoordinate(StandInIndex / 12, b, corner & 1));
            p = Vec.Set(p, c, StandInBody.StandInCoordinate(StandInIndex / 12, c, (corner >> 1) & 1));
            return p;
        }
    }
}
