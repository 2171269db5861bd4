// Stand-in for the NX host API: coordinate systems, matrices and the work coordinate system (WCS).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>An orientation object: Element holds the matrix (rows = X, Y, Z axes).</summary>
    public partial class NXMatrix : NXObject
    {
        public NXMatrix(Matrix3x3 element)
        {
            Element = element;
        }

        public Matrix3x3 Element { get; set; }

        /// <summary>The callers use an orientation object where a matrix is wanted.</summary>
        public static implicit operator Matrix3x3(NXMatrix matrix)
        {
            return matrix.Element;
        }
    }

    /// <summary>A coordinate system: origin and orientation (absolute).</summary>
    public partial class CoordinateSystem : DisplayableObject
    {
        public Point3d Origin { get; set; }

        public NXMatrix Orientation { get; set; } = new NXMatrix(Matrix3x3.StandInIdentity);

        /// <summary>True for the WCS's own coordinate system and other unsaved ones.</summary>
        public bool IsTemporary { get; set; }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetPoint("origin", Origin);
            record.SetMatrix("matrix", Orientation.Element);
        }
    }

    [PartFileKind("csys")]
    public partial class CartesianCoordinateSystem : CoordinateSystem
    {
        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new CartesianCoordinateSystem { Origin = record.GetPoint("origin"), Orientation = new NXMatrix(record.GetMatrix("matrix")) };
        }
    }

    /// <summary>The saved coordinate systems of a part.</summary>
    public partial class CoordinateSystemCollection : IEnumerable<CoordinateSystem>
    {
        private readonly BasePart owner;

        internal CoordinateSystemCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public IEnumerator<CoordinateSystem> GetEnumerator()
        {
            return Model.ObjectsOf<CoordinateSystem>(owner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public CoordinateSystem[] ToArray()
        {
            return Model.ObjectsOf<CoordinateSystem>(owner).ToArray();
        }
    }

    /// <summary>The part's work coordinate system. CoordinateSystem is a temporary csys that follows it.</summary>
    public partial class WCS : DisplayableObject
    {
        public enum Axis
        {
            XAxis,
            YAxis,
            ZAxis
        }

        internal WCS(BasePart owner)
        {
            StandInOwner = owner;
            CoordinateSystem = new CartesianCoordinateSystem { IsTemporary = true };
            CoordinateSystem.StandInOwner = owner;
        }

        public CartesianCoordinateSystem CoordinateSystem { get; }

        public Point3d Origin
        {
            get => CoordinateSystem.Origin;
            set => CoordinateSystem.Origin = value;
        }

        public void SetOriginAndMatrix(Point3d origin, Matrix3x3 matrix)
        {
            CoordinateSystem.Origin = origin;
            CoordinateSystem.Orientation.Element = matrix;
        }

        /// <summary>Turns the WCS about one of its own axes by an angle in degrees (right hand rule).</summary>
        public void Rotate(Axis axis, double angle)
        {
            var m = CoordinateSystem.Orientation.Element;
            var rows = new[]
            {
                new Vector3d(m.Xx, m.Xy, m.Xz), new Vector3d(m.Yx, m.Yy, m.Yz), new Vector3d(m.Zx, m.Zy, m.Zz)
            };
            int i = ((int)axis + 1) % 3, j = ((int)axis + 2) % 3;
            double c = Math.Cos(angle * Math.PI / 180), s = Math.Sin(angle * Math.PI / 180);
            var ri = rows[i];
            var rj = rows[j];
            rows[i] = new Vector3d(c * ri.X + s * rj.X, c * ri.Y + s * rj.Y, c * ri.Z + s * rj.Z);
            rows[j] = new Vector3d(-s * ri.X + c * rj.X, -s * ri.Y + c * rj.Y, -s * ri.Z + c * rj.Z);
            CoordinateSystem.Orientation.Element = new Matrix3x3
            {
                Xx = rows[0].X, Xy = rows[0].Y, Xz = rows[0].Z,
                Yx = rows[1].X, Yy = rows[1].Y, Yz = rows[1].Z,
                Zx = rows[2].X, Zy = rows[2].Y, Zz = rows[2].Z
            };
        }

        /// <summary>Saves a copy of the WCS as a coordinate system of the part.</summary>
        public CartesianCoordinateSystem Save()
        {
            return Model.Add(OwningPart, new CartesianCoordinateSystem
            {
                Origin = Origin,
                Orientation = new NXMatrix(CoordinateSystem.Orientation.Element)
            });
        }
    }
}
