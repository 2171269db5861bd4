// Stand-in for the NX host API: solid bodies kept as axis-aligned boxes in absolute coordinates,
// with their 6 planar faces and 12 linear edges computed from the box.
using System;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>A solid body: an axis-aligned box from StandInMin to StandInMax (absolute).</summary>
    [PartFileKind("body")]
    public partial class Body : DisplayableObject
    {
        private readonly Face[] faces = new Face[6];
        private readonly Edge[] edges = new Edge[12];

        public Body()
        {
            for (int i = 0; i < 6; i++)
            {
                faces[i] = new Face(this, i);
            }

            for (int i = 0; i < 12; i++)
            {
                edges[i] = new Edge(this, i);
            }
        }

        /// <summary>The box's lowest corner (absolute coordinates).</summary>
        public Point3d StandInMin { get; set; }

        /// <summary>The box's highest corner (absolute coordinates).</summary>
        public Point3d StandInMax { get; set; }

        /// <summary>Faces in the order -X, +X, -Y, +Y, -Z, +Z.</summary>
        public Face[] StandInFaces => faces;

        /// <summary>Edges: index = axis * 4 + corner, axis 0/1/2 = the edge runs along X/Y/Z.</summary>
        public Edge[] StandInEdges => edges;

        public bool IsSheetBody => false;

        public Face[] GetFaces()
        {
            return (Face[])faces.Clone();
        }

        /// <summary>The box's corner along each axis: 0 = min, 1 = max.</summary>
        public double StandInCoordinate(int axis, int side)
        {
            return Vec.Get(side == 0 ? StandInMin : StandInMax, axis);
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetPoint("min", StandInMin);
            record.SetPoint("max", StandInMax);
        }

        public override NXObject[] StandInChildren()
        {
            return faces.Cast<NXObject>().Concat(edges).ToArray();
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Body { StandInMin = record.GetPoint("min"), StandInMax = record.GetPoint("max") };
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

        /// <summary>0..5 = -X, +X, -Y, +Y, -Z, +Z.</summary>
        public int StandInIndex { get; }

        /// <summary>The axis the face is normal to (0 = X, 1 = Y, 2 = Z).</summary>
        public int StandInAxis => StandInIndex / 2;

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

        /// <summary>The face's rectangle: the box flattened onto the face's plane.</summary>
        public Point3d StandInMin => Vec.Set(StandInBody.StandInMin, StandInAxis, StandInBody.StandInCoordinate(StandInAxis, StandInSide));

        public Point3d StandInMax => Vec.Set(StandInBody.StandInMax, StandInAxis, StandInBody.StandInCoordinate(StandInAxis, StandInSide));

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

        /// <summary>axis * 4 + corner; the corner's bit 0 and 1 pick min/max on the two other axes.</summary>
        public int StandInIndex { get; }

        /// <summary>The axis the edge runs along.</summary>
        public int StandInAxis => StandInIndex / 4;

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
                return new[] { b * 2 + (corner & 1), c * 2 + ((corner >> 1) & 1) };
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
            p = Vec.Set(p, StandInAxis, StandInBody.StandInCoordinate(StandInAxis, end));
            p = Vec.Set(p, b, StandInBody.StandInCoordinate(b, corner & 1));
            p = Vec.Set(p, c, StandInBody.StandInCoordinate(c, (corner >> 1) & 1));
            return p;
        }
    }
}
