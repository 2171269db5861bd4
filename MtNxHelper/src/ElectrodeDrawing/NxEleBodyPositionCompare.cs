/*
 * Sorts electrode body records by an angle and then by position. Each record's TopM3x3 Y axis goes
 * to Utils.CalcTools.GetAngle with the stored part matrix's Y axis and its negated Z axis. Ties
 * are broken by the record's Pt3 after GetWCSPoint, first on X and then on Y.
 */
using NXOpen;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 升级排列方式
    /// </summary>
    public class NxEleBodyPositionCompare : IComparer<ElectrodeBodyData>
    {
        /// <summary>
        /// Part orientation shared by every comparison, so records sorted together are all measured
        /// against the same axes.
        /// </summary>
        Matrix3x3 PartM3;
        /// <summary>
        /// 初始化角度排列
        /// </summary>
        /// <param name="partM3">部件表示器坐标</param>
        public NxEleBodyPositionCompare(Matrix3x3 partM3)
        {
            this.PartM3 = partM3;
        }
        /// <summary>
        /// 比较方法
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(ElectrodeBodyData x, ElectrodeBodyData y)
        {
            // A null ranks before any record, so nulls gather at the front of an ascending sort.
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            Point3d aPt = x.Pt3;
            Point3d bPt = y.Pt3;
            Matrix3x3 aM3 = x.TopM3x3;
            Matrix3x3 bM3 = y.TopM3x3;
            double[] partSz = new double[] { PartM3.Yx, PartM3.Yy, PartM3.Yz };
            double[] aSz = new double[] { aM3.Yx, aM3.Yy, aM3.Yz };
            double[] zSz = new double[] { -PartM3.Zx, -PartM3.Zy, -PartM3.Zz };
            double aa = Utils.CalcTools.GetAngle(partSz, aSz, zSz);

            // These hold the same values as partSz and zSz above; only the record's own Y axis
            // differs between the two GetAngle calls.
            double[] bSz = new double[] { PartM3.Yx, PartM3.Yy, PartM3.Yz };
            double[] cSz = new double[] { bM3.Yx, bM3.Yy, bM3.Yz };
            double[] dSz = new double[] { -PartM3.Zx, -PartM3.Zy, -PartM3.Zz };
            double bb = Utils.CalcTools.GetAngle(bSz, cSz, dSz);

            double[] aPV = Utils.CalcTools.GetWCSPoint(new double[] { aPt.X, aPt.Y, aPt.Z });
            double[] bPV = Utils.CalcTools.GetWCSPoint(new double[] { bPt.X, bPt.Y, bPt.Z });

            // Example: angles of 30 and 90 put x first whatever the positions. Equal angles with
            // converted X values of 10 and 20 also put x first. Z is never compared.
            var ret = aa.CompareTo(bb);
            if (ret == 0)
            {
                ret = aPV[0].CompareTo(bPV[0]);//X坐标
            }
            if (ret == 0)
            {
                ret = aPV[1].CompareTo(bPV[1]);//Y坐标
            }
            return ret;
        }
    }

}
