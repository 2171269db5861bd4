/*
 * Orders point objects by their coordinates after GetWCSPoint, on X first and then on Y. No
 * orientation or angle is involved, so the parameterless constructor holds no state.
 */
using NXOpen;
using System;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 排列点
    /// </summary>
    public class NxEleectordeLayerPointCompare : IComparer<Point>
    {
        /// <summary>
        /// 比较方法
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(Point x, Point y)
        {
            // Null points rank before any real point.
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            Point3d aPt = x.Coordinates;
            Point3d bPt = y.Coordinates;

            // Starts at zero so the X comparison below always runs.
            int ret = 0;

            double[] aPV = Utils.CalcTools.GetWCSPoint(new double[] { aPt.X, aPt.Y, aPt.Z });
            double[] bPV = Utils.CalcTools.GetWCSPoint(new double[] { bPt.X, bPt.Y, bPt.Z });

            if (ret == 0)
            {
                ret = aPV[0].CompareTo(bPV[0]);//X坐标
            }
            if (ret == 0)
            {
                // Reached only on an exact X tie. Points equal in X and Y compare as 0 even when Z
                // differs, and their relative order is left to the sort.
                ret = aPV[1].CompareTo(bPV[1]);//Y坐标
            }
            return ret;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public NxEleectordeLayerPointCompare()
        {
        }
    }

}
