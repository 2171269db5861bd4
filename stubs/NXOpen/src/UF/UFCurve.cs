// Stand-in for the NX host API: UF Curve (lines and points in the work part).
namespace NXOpen.UF
{
    /// <summary>UF Curve: makes curves and points in the work part (absolute coordinates).</summary>
    public partial class UFCurve
    {
        /// <summary>A line's two end points.</summary>
        public struct Line
        {
            public double[] start_point;
            public double[] end_point;
        }

        public void CreateLine(ref Line lineCoords, out Tag line)
        {
            var part = UFModelTools.WorkPart;
            line = part.Curves.CreateLine(UFModelTools.ToPoint(lineCoords.start_point), UFModelTools.ToPoint(lineCoords.end_point)).Tag;
        }

        public void CreatePoint(double[] pointCoords, out Tag point)
        {
            point = UFModelTools.WorkPart.Points.CreatePoint(UFModelTools.ToPoint(pointCoords)).Tag;
        }
    }
}
