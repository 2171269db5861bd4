// Stand-in for the NX host API: what the modelling area adds to coordinate systems (a coordinate
// system made from an origin and an orientation, not put into any part).
namespace NXOpen
{
    public partial class CoordinateSystem
    {
        public CoordinateSystem()
        {
        }

        public CoordinateSystem(Point3d origin, Matrix3x3 orientation)
        {
            Origin = origin;
            Orientation = new NXMatrix(orientation);
        }
    }
}
