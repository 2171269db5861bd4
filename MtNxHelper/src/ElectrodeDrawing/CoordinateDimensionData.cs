using NXOpen;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// The only member is a single tag; the parameterless constructor adds nothing.
    /// </summary>
    public class CoordinateDimensionData
    {
        /// <summary>
        /// 尺寸Tag
        /// </summary>
        public Tag MyProperty { get; set; }

        public CoordinateDimensionData()
        {
        }
    }

    /// <summary>
    /// 坐标尺寸对象带点Tag
    /// </summary>
    public class CoordinateObject
    {
        /// <summary>
        /// 点Tag
        /// </summary>
        public Tag PointTag { get; set; }

        /// <summary>
        /// 尺寸Tag
        /// </summary>
        public Tag CoordinateTag { get; set; }
    }
}
