// Stand-in for the NX host API: plain geometry values (points, vectors, 3x3 matrices) and point objects.
using NXOpen.StandIn;

namespace NXOpen
{
    public partial struct Point3d
    {
        public double X;
        public double Y;
        public double Z;

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override string ToString()
        {
            return $"X = {X}, Y = {Y}, Z = {Z}";
        }
    }

    public partial struct Vector3d
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override string ToString()
        {
            return $"X = {X}, Y = {Y}, Z = {Z}";
        }
    }

    /// <summary>Rows are the X, Y and Z axes of an orientation.</summary>
    public partial struct Matrix3x3
    {
        public double Xx;
        public double Xy;
        public double Xz;
        public double Yx;
        public double Yy;
        public double Yz;
        public double Zx;
        public double Zy;
        public double Zz;

        /// <summary>The identity orientation (absolute axes).</summary>
        public static Matrix3x3 StandInIdentity => new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };
    }

    /// <summary>An object that may follow other objects (points, planes, directions).</summary>
    public partial class SmartObject : DisplayableObject
    {
        public enum UpdateOption
        {
            WithinModeling,
            AfterModeling
        }

        public UpdateOption Update { get; set; }
    }

    /// <summary>A point object in a part.</summary>
    [PartFileKind("point")]
    public partial class Point : SmartObject
    {
        public Point()
        {
        }

        public Point3d Coordinates { get; set; }

        public void SetCoordinates(Point3d coordinates)
        {
            Coordinates = coordinates;
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetPoint("at", Coordinates);
            if (Update != UpdateOption.WithinModeling)
            {
                record.Set("update", Update.ToString());
            }
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Point
            {
                Coordinates = record.GetPoint("at"),
                Update = record.Get("update") == nameof(UpdateOption.AfterModeling) ? UpdateOption.AfterModeling : UpdateOption.WithinModeling
            };
        }
    }
}
