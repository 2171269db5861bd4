// Stand-in for the NX host API: smart objects (planes, datum planes, directions, scalars, axes,
// transforms) made from points, vectors, faces and edges, with their geometry computed for real.
using System;
using System.Linq;
using NXOpen.Features;
using NXOpen.StandIn;

namespace NXOpen
{
    public enum Sense
    {
        Forward,
        Reverse
    }

    /// <summary>The ways a plane is defined.</summary>
    public partial class PlaneTypes
    {
        public enum MethodType
        {
            Fixed,
            Distance,
            Angle,
            Bisector,
            Curvesandpoints,
            Twolines,
            Tangent,
            Point,
            Normal,
            Coincident,
            Frenet,
            Center,
            ThreePoints,
            Face,
            TangentFaceTypes,
            Plane,
            Xy,
            Xz,
            Yz
        }

        public enum AlternateType
        {
            One,
            Two,
            Three,
            Four
        }
    }

    /// <summary>An infinite plane: an origin and a unit normal, worked out from its method and
    /// geometry by Evaluate.</summary>
    public partial class Plane : SmartObject
    {
        private Point3d origin;
        private Vector3d normal = new Vector3d(0, 0, 1);
        private NXObject[] geometry = new NXObject[0];
        private bool flip;

        public Plane()
        {
        }

        public Plane(Point3d origin, Vector3d normal)
        {
            this.origin = origin;
            this.normal = Affine.Unit(normal);
        }

        public PlaneTypes.MethodType Method { get; private set; } = PlaneTypes.MethodType.Fixed;

        public Point3d Origin
        {
            get => origin;
            set => origin = value;
        }

        public Vector3d Normal
        {
            get => normal;
            set => normal = Affine.Unit(value);
        }

        /// <summary>The plane's orientation: Z is the normal.</summary>
        public Matrix3x3 Matrix
        {
            get => Affine.FromZ(normal);
            set => normal = Affine.Rows(value)[2];
        }

        public void SetMethod(PlaneTypes.MethodType method)
        {
            Method = method;
        }

        public void SetGeometry(NXObject[] geometry)
        {
            this.geometry = geometry ?? new NXObject[0];
        }

        public void SetFlip(bool flip)
        {
            this.flip = flip;
        }

        public void SetReverseSide(bool reverseSide)
        {
        }

        /// <summary>
        /// The argument is ignored in this stub, so Evaluate never picks another solution; in NX
        /// the alternate chooses among the planes that a method and its geometry can give.
        /// </summary>
        public void SetAlternate(PlaneTypes.AlternateType alternate)
        {
        }

        /// <summary>Works out the origin and normal from the method and geometry, then the flip.</summary>
        public void Evaluate()
        {
            // SetMethod's value is never read here. The geometry alone decides: the first face,
            // else the first datum plane, else the first plane, else a point and/or direction. In
            // NX, the method decides how the geometry defines the plane. With none of these
            // objects, the origin and normal keep their earlier values.
            var objs = geometry.Where(g => g != null).ToArray();
            var face = objs.OfType<Face>().FirstOrDefault();
            var datum = objs.OfType<DatumPlane>().FirstOrDefault();
            var plane = objs.OfType<Plane>().FirstOrDefault();
            var point = objs.OfType<Point>().FirstOrDefault();
            var direction = objs.OfType<Direction>().FirstOrDefault();
            if (face != null)
            {
                origin = face.StandInCenter;
                normal = face.StandInNormal;
            }
            else if (datum != null)
            {
                origin = datum.Origin;
                normal = datum.Normal;
            }
            else if (plane != null)
            {
                origin = plane.Origin;
                normal = plane.Normal;
            }
            else if (point != null || direction != null)
            {
                if (point != null)
                {
                    origin = point.Coordinates;
                }

                if (direction != null)
                {
                    normal = Affine.Unit(direction.Vector);
                }
            }

            if (flip)
            {
                normal = new Vector3d(-normal.X, -normal.Y, -normal.Z);
                flip = false;
            }
        }

        public void DestroyPlane()
        {
            StandIn.Model.Delete(this);
        }
    }

    /// <summary>The planes of a part.</summary>
    public partial class PlaneCollection
    {
        private readonly BasePart owner;

        internal PlaneCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public Plane CreatePlane(Point3d origin, Vector3d normal, SmartObject.UpdateOption update)
        {
            return StandIn.Model.Add(owner, new Plane(origin, normal) { Update = update });
        }
    }

    /// <summary>A datum plane shown in the part: origin and unit normal.</summary>
    [PartFileKind("datum-plane")]
    public partial class DatumPlane : DisplayableObject
    {
        private Vector3d normal = new Vector3d(0, 0, 1);

        public Point3d Origin { get; set; }

        public Vector3d Normal
        {
            get => normal;
            set => normal = Affine.Unit(value);
        }

        public Matrix3x3 Matrix => Affine.FromZ(normal);

        public DatumPlaneFeature Feature { get; internal set; }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetPoint("origin", Origin);
            record.SetVector("normal", Normal);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new DatumPlane { Origin = record.GetPoint("origin"), Normal = record.GetVector("normal") };
        }
    }

    /// <summary>A direction: an origin and a vector.</summary>
    public partial class Direction : SmartObject
    {
        public enum OnCurveOption
        {
            Tangent,
            Normal,
            Binormal
        }

        public Point3d Origin { get; set; }

        public Vector3d Vector { get; set; }
    }

    /// <summary>The directions of a part.</summary>
    public partial class DirectionCollection
    {
        private readonly BasePart owner;

        internal DirectionCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public Direction CreateDirection(Point3d origin, Vector3d vector, SmartObject.UpdateOption update)
        {
            return Add(origin, vector, update);
        }

        public Direction CreateDirection(Point origin, Vector3d vector)
        {
            return Add(origin.Coordinates, vector, SmartObject.UpdateOption.WithinModeling);
        }

        /// <summary>Along a linear edge or curve, from its start to its end (Reverse turns it).</summary>
        public Direction CreateDirection(NXObject curve, Sense sense, SmartObject.UpdateOption update)
        {
            CurveEnds(curve, out var start, out var end);
            var v = Vec.Sub(end, start);
            return Add(start, sense == Sense.Reverse ? new Vector3d(-v.X, -v.Y, -v.Z) : v, update);
        }

        /// <summary>Along a curve at a point: the tangent of a straight edge is its own direction.</summary>
        public Direction CreateDirection(NXObject curve, Point point, Direction.OnCurveOption option, Sense sense, SmartObject.UpdateOption update)
        {
            // The OnCurveOption is ignored in this stub, and the point only sets the origin. The
            // vector is always the curve's start-to-end chord, so Normal and Binormal give the
            // same as Tangent, and a curved edge gets its chord, not its tangent at the point as
            // in NX.
            var d = CreateDirection(curve, sense, update);
            d.Origin = point.Coordinates;
            return d;
        }

        internal static void CurveEnds(NXObject curve, out Point3d start, out Point3d end)
        {
            switch (curve)
            {
                case Edge e:
                    start = e.StandInStart;
                    end = e.StandInEnd;
                    break;
                case Curve c:
                    start = c.StandInStart;
                    end = c.StandInEnd;
                    break;
                default:
                    throw new NXException("Not a curve or edge: " + curve);
            }
        }

        private Direction Add(Point3d origin, Vector3d vector, SmartObject.UpdateOption update)
        {
            return StandIn.Model.Add(owner, new Direction { Origin = origin, Vector = vector, Update = update });
        }
    }

    /// <summary>A number object.</summary>
    public partial class Scalar : SmartObject
    {
        public enum DimensionalityType
        {
            None,
            Length,
            Area,
            Volume,
            Angle
        }

        public double Value { get; set; }

        public DimensionalityType Dimensionality { get; set; }
    }

    public partial class ScalarCollection
    {
        private readonly BasePart owner;

        internal ScalarCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public Scalar CreateScalar(double value, Scalar.DimensionalityType dimensionality, SmartObject.UpdateOption update)
        {
            return StandIn.Model.Add(owner, new Scalar { Value = value, Dimensionality = dimensionality, Update = update });
        }
    }

    /// <summary>An axis: an origin and a direction vector.</summary>
    public partial class Axis : SmartObject
    {
        public Point3d Origin { get; set; }

        public Vector3d Direction { get; set; }
    }

    public partial class AxisCollection
    {
        private readonly BasePart owner;

        internal AxisCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public Axis CreateAxis(Point point, Direction direction, SmartObject.UpdateOption update)
        {
            return StandIn.Model.Add(owner, new Axis { Origin = point.Coordinates, Direction = Affine.Unit(direction.Vector), Update = update });
        }
    }

    /// <summary>A frame: an origin and an orientation (rows = X, Y, Z axes).</summary>
    public partial class Xform : SmartObject
    {
        public Point3d Origin { get; set; }

        public Matrix3x3 Orientation { get; set; } = Matrix3x3.StandInIdentity;

        /// <summary>
        /// This has an empty body in this stub, so the xform keeps its values and nothing else
        /// changes; in NX this call removes the xform's associativity to the objects it was made
        /// from.
        /// </summary>
        public void RemoveParameters()
        {
        }
    }

    public partial class XformCollection
    {
        private readonly BasePart owner;

        internal XformCollection(BasePart owner)
        {
            this.owner = owner;
        }

        /// <summary>A frame at a point whose X axis is the axis's direction; its Z axis is the absolute Z
        /// made square to X (the absolute Y when X is vertical).</summary>
        public Xform CreateXform(Point origin, Axis xAxis, SmartObject.UpdateOption update)
        {
            var x = Affine.Unit(xAxis.Direction);
            var up = Math.Abs(x.Z) > 0.999 ? new Vector3d(0, 1, 0) : new Vector3d(0, 0, 1);
            var y = Affine.Unit(Affine.Cross(up, x));
            var m = Affine.FromRows(x, y, Affine.Cross(x, y));
            return StandIn.Model.Add(owner, new Xform { Origin = origin.Coordinates, Orientation = m, Update = update });
        }
    }
}
