/*
 * Holds the points and settings for one drawing dimension. DimensionPoint stores a location in
 * both absolute and work coordinates. It computes the missing form through CalcTools when it is
 * constructed, and exposes X, Y and Z from the work coordinates. DimensionObject pairs two such
 * points with the dimension type, placement, tolerance and dogleg option.
 */
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Annotations;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 电极图纸坐标尺寸对象
    /// </summary>
    public class DimensionPoint
    {
        /// <summary>
        /// 尺寸绑定的点
        /// </summary>
        public Tag PointTag { get; set; }
        /// <summary>
        /// 当前工作坐标系点
        /// </summary>
        public double[] WcsPoint { get; set; }

        /// <summary>
        /// 绝对坐标系点
        /// </summary>
        public double[] AbsPoint { get; set; }

        /// <summary>
        /// 当前工作坐标X
        /// </summary>
        public double X { get { return WcsPoint[0]; } }
        /// <summary>
        /// 当前工作坐标Y
        /// </summary>
        public double Y { get { return WcsPoint[1]; } }
        /// <summary>
        /// 当前工作坐标Z
        /// </summary>
        public double Z { get { return WcsPoint[2]; } }
        /// <summary>
        /// The work-coordinate copy is computed once here, so a later change of the WCS is not
        /// reflected in X, Y or Z.
        /// </summary>
        public DimensionPoint(NXOpen.Point3d absPoint)
        {
            AbsPoint = new double[] { absPoint.X, absPoint.Y, absPoint.Z };
            WcsPoint = CalcTools.GetWCSPoint(absPoint);
        }

        /// <summary>
        /// The given array is kept as is, not copied, so changing it afterwards changes X, Y and Z
        /// but not AbsPoint.
        /// </summary>
        public DimensionPoint(double[] wcsPoint)
        {
            AbsPoint = CalcTools.GetAbsPoint(wcsPoint);
            WcsPoint = wcsPoint;
        }

        /// <summary>
        /// Z is left out; only the two in-plane work coordinates are shown.
        /// </summary>
        public override string ToString()
        {
            return $"X:{X},Y:{Y}";
        }
    }

    /// <summary>
    /// Object1 and Object2 are the measured points; tolerance defaults to none and the ordinate
    /// dogleg to vertical.
    /// </summary>
    public class DimensionObject
    {
        /// <summary>
        /// 标注对象是否开始点
        /// </summary>
        public bool IsOrigin { get; set; }
        /// <summary>
        /// 坐标标注
        /// </summary>
        public bool IsCoordinate { get; set; } = false;
        /// <summary>
        /// 标注的文本
        /// </summary>
        public string DimText { get; set; }
        /// <summary>
        /// 标注的文本是否在数值前
        /// </summary>
        public bool IsBeforeText { get; set; }
        /// <summary>
        /// 对象1上的点
        /// </summary>
        public DimensionPoint Object1 { get; set; }
        /// <summary>
        /// 对象2上的点
        /// </summary>
        public DimensionPoint Object2 { get; set; }

        /// <summary>
        /// 标注方式
        /// </summary>
        public DimensionTypeEnum DimensionType { get; set; }
        /// <summary>
        /// 标注位置
        /// </summary>
        public DimensionPositionEnum DimensionPosition { get; set; }

        /// <summary>
        /// 尺寸位置
        /// </summary>
        public Point3d DimensionLocation { get; set; }

        /// <summary>
        /// 尺寸公差类型
        /// </summary>
        public ToleranceType ToleranceType { get; set; } = ToleranceType.None;
        /// <summary>
        /// 标注基线类型
        /// </summary>
        public OrdinateDoglegCreationOption DoglegCreationOption { get; set; } = OrdinateDoglegCreationOption.Vertical;

        /// <summary>
        /// Falls back to the type name when Object1 is unset; Object2 is never part of the text.
        /// </summary>
        public override string ToString()
        {
            if (Object1 != null)
                return $"X:{Object1.X},Y:{Object1.Y},Z:{Object1.Z}";
            else
                return base.ToString();
        }
    }
}
