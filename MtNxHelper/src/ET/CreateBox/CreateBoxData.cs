using NXOpen;

namespace MtNxHelper.ET.CreateBox
{
    /// <summary>
    /// The box dialog's values: the corner point and the three edge lengths.
    /// </summary>
    public class CreateBoxData
    {
        /// <summary>
        /// 长
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// 宽
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 高
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// 角点 (absolute); the origin until a point is picked.
        /// </summary>
        public Point3d p3 { get; set; }
    }
}
