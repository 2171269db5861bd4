using MtEntity;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Linq;
using WcsMapper = MtNxHelper.ET.ElectrodeDesignTools.ElectrodeDesignToolsData;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// Point, direction and matrix arithmetic between the absolute coordinates and the work part's
    /// WCS, face and electrode orientations, and the merging of detailed boxes. A matrix is read as
    /// three rows, the X, Y and Z axes given in absolute coordinates.
    /// </summary>
    public static class CalcTools
    {
        /// <summary>
        /// Face attributes that mark an electrode's datum plane, the plane whose normal points
        /// from the base towards the shape.
        /// </summary>
        private static readonly string[] DatumPlaneTitles =
        {
            DatumFaceEnum.背主基准.ToString(),
            DatumFaceEnum.DatumPlanFlag.ToString(),
            DatumFaceEnum.DatumFace.ToString(),
            DatumFaceEnum.Plane_2Dcoordinate.ToString(),
        };

        #region 点与向量
        /// <summary>
        /// 工作坐标转绝对坐标
        /// </summary>
        public static double[] GetAbsPoint(double[] wcsPoint)
        {
            return new WcsMapper().GetAbsPoint(wcsPoint);
        }

        /// <summary>
        /// 工作坐标转绝对坐标
        /// </summary>
        public static Point3d GetAbsPoint3d(double[] wcsPoint)
        {
            double[] abs = GetAbsPoint(wcsPoint);
            return new Point3d(abs[0], abs[1], abs[2]);
        }

        /// <summary>
        /// 绝对坐标转工作坐标
        /// </summary>
        public static double[] GetWCSPoint(double[] absPoint)
        {
            return new WcsMapper().GetWcsPoint(absPoint);
        }

        /// <summary>
        /// 绝对坐标转工作坐标
        /// </summary>
        public static double[] GetWCSPoint(Point3d absPoint)
        {
            return GetWCSPoint(new double[] { absPoint.X, absPoint.Y, absPoint.Z });
        }

        /// <summary>
        /// 绝对方向转工作坐标方向
        /// </summary>
        public static double[] AbsDirToWcsDir(this double[] absDir)
        {
            return AbsDirToWcsDir(absDir, GetWcsMatrix());
        }

        /// <summary>
        /// Gives the direction's components along the axes of the matrix.
        /// </summary>
        public static double[] AbsDirToWcsDir(this double[] absDir, Matrix3x3 matrix)
        {
            return new double[]
            {
                matrix.Xx * absDir[0] + matrix.Xy * absDir[1] + matrix.Xz * absDir[2],
                matrix.Yx * absDir[0] + matrix.Yy * absDir[1] + matrix.Yz * absDir[2],
                matrix.Zx * absDir[0] + matrix.Zy * absDir[1] + matrix.Zz * absDir[2]
            };
        }

        /// <summary>
        /// 工作坐标方向转绝对方向
        /// </summary>
        public static double[] WcsDirToAbsDir(this double[] wcsDir)
        {
            Matrix3x3 m = GetWcsMatrix();
            return new double[]
            {
                m.Xx * wcsDir[0] + m.Yx * wcsDir[1] + m.Zx * wcsDir[2],
                m.Xy * wcsDir[0] + m.Yy * wcsDir[1] + m.Zy * wcsDir[2],
                m.Xz * wcsDir[0] + m.Yz * wcsDir[1] + m.Zz * wcsDir[2]
            };
        }

        /// <summary>
        /// Angle between two vectors in degrees, from 0 to 180.
        /// </summary>
        public static double GetAngle(double[] vec1, double[] vec2)
        {
            double cos = Dot(vec1, vec2) / (Length(vec1) * Length(vec2));
            return RoundAngle(Math.Acos(Math.Max(-1, Math.Min(1, cos))) * 180 / Math.PI);
        }

        /// <summary>
        /// Angle in degrees, from 0 up to 360, turning from vecFrom to vecTo counterclockwise
        /// about axis, so a quarter turn the other way gives 270.
        /// </summary>
        public static double GetAngle(double[] vecFrom, double[] vecTo, double[] axis)
        {
            double len = Length(axis);
            double sin = Dot(Cross(vecFrom, vecTo), axis) / len;
            double angle = RoundAngle(Math.Atan2(sin, Dot(vecFrom, vecTo)) * 180 / Math.PI);
            return angle < 0 ? angle + 360 : angle;
        }

        /// <summary>
        /// Angle from vector to the face normal, both in the WCS, counterclockwise about WCS Z.
        /// </summary>
        public static double GetAngle(Tag face, double[] vector)
        {
            return GetAngle(vector, new FaceData(face).WcsDirection, new double[] { 0, 0, 1 });
        }

        /// <summary>
        /// 面法向在工作坐标系下的向量
        /// </summary>
        public static double[] GetFaceWcsVector(Tag face)
        {
            return new FaceData(face).WcsDirection;
        }

        /// <summary>
        /// Rounds a value up to the next whole multiple of increment, so 41.2 in steps of 5
        /// gives 45. An increment of 0 or less keeps the value.
        /// </summary>
        public static double GetIncrementalMin(double value, double increment)
        {
            if (increment <= 0)
            {
                return value;
            }
            return Math.Ceiling(Math.Round(value / increment, 6)) * increment;
        }

        /// <summary>
        /// Shortest distance between the WCS boxes of two objects; 0 when they overlap or touch.
        /// </summary>
        public static double GetDist(Tag object1, Tag object2)
        {
            DetailedBox a = new DetailedBox(object1);
            DetailedBox b = new DetailedBox(object2);
            double dx = Math.Max(0, Math.Max(b.WcsMinX - a.WcsMaxX, a.WcsMinX - b.WcsMaxX));
            double dy = Math.Max(0, Math.Max(b.WcsMinY - a.WcsMaxY, a.WcsMinY - b.WcsMaxY));
            double dz = Math.Max(0, Math.Max(b.WcsMinZ - a.WcsMaxZ, a.WcsMinZ - b.WcsMaxZ));
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Area of a face, from its extents in its own frame: length by width for a plane, the
        /// side of a cylinder from its radius and its length along the axis.
        /// </summary>
        public static double GetFaceArea(Tag face)
        {
            FaceData data = new FaceData(face);
            DetailedBox box = new DetailedBox(face, CreateTempCsys(data.AbsPoint, GetFaceM3(data)));
            if (data.FaceType == FaceTypeEnum.Cylinder)
            {
                return 2 * Math.PI * data.Radius * box.Distances[2];
            }
            return box.Distances[0] * box.Distances[1];
        }
        #endregion

        #region 矩阵
        /// <summary>
        /// 绝对坐标矩阵
        /// </summary>
        public static Matrix3x3 GetAbsMatrix()
        {
            return ToMatrix(new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, new double[] { 0, 0, 1 });
        }

        /// <summary>
        /// Orientation of a face: Z is the face normal (the axis of a cylinder), X lies across the
        /// face square to the WCS Y axis, so a face looking up along WCS Z gives the WCS itself.
        /// </summary>
        public static Matrix3x3 GetFaceM3(Tag face)
        {
            return GetFaceM3(new FaceData(face));
        }

        /// <summary>
        /// Orientation of a datum: Z is the normal of the datum plane and X the normal of the
        /// datum side face, squared to Z.
        /// </summary>
        public static Matrix3x3 GetDatumFaceM3(Tag datumPlane, Tag datumSide)
        {
            double[] z = Unit(new FaceData(datumPlane).Direction);
            double[] side = new FaceData(datumSide).Direction;
            double[] y = Cross(z, side);
            if (Length(y) < 1e-9)
            {
                return GetFaceM3(datumPlane);
            }
            y = Unit(y);
            return ToMatrix(Cross(y, z), y, z);
        }

        /// <summary>
        /// Turns a matrix half a turn about its own Y axis: X and Z change sign.
        /// </summary>
        public static Matrix3x3 GetYAxisRotate180(Matrix3x3 m)
        {
            return ToMatrix(Neg(Row(m, 0)), Row(m, 1), Neg(Row(m, 2)));
        }

        /// <summary>
        /// Front view of a top orientation: looking along +Y, with Z up.
        /// </summary>
        public static Matrix3x3 GetTopToFrontM3(Matrix3x3 top)
        {
            return ToMatrix(Row(top, 0), Row(top, 2), Neg(Row(top, 1)));
        }

        /// <summary>
        /// Back view of a top orientation: looking along -Y, with Z up.
        /// </summary>
        public static Matrix3x3 GetTopToBackStandM3(Matrix3x3 top)
        {
            return ToMatrix(Neg(Row(top, 0)), Row(top, 2), Row(top, 1));
        }

        /// <summary>
        /// Left view of a top orientation: looking along +X, with Z up.
        /// </summary>
        public static Matrix3x3 GetTopToLeftStaandM3(Matrix3x3 top)
        {
            return ToMatrix(Neg(Row(top, 1)), Row(top, 2), Neg(Row(top, 0)));
        }

        /// <summary>
        /// Right view of a top orientation: looking along -X, with Z up.
        /// </summary>
        public static Matrix3x3 GetTopToRightStandM3(Matrix3x3 top)
        {
            return ToMatrix(Row(top, 1), Row(top, 2), Row(top, 0));
        }

        /// <summary>
        /// Isometric (TFR-ISO) view of a top orientation, looking from its +X -Y +Z corner.
        /// </summary>
        public static Matrix3x3 GetWcsTopTfrIsoMatrix(Matrix3x3 top)
        {
            double a = 1 / Math.Sqrt(2), b = 1 / Math.Sqrt(6), c = 1 / Math.Sqrt(3);
            double[] x = Row(top, 0), y = Row(top, 1), z = Row(top, 2);
            return ToMatrix(
                Combine(a, x, a, y, 0, z),
                Combine(-b, x, b, y, 2 * b, z),
                Combine(c, x, -c, y, c, z));
        }

        /// <summary>
        /// The electrode's back orientation: that of its datum plane (whose face looks at the
        /// shape) turned half a turn about Y, Z pointing from the shape to the base. False when
        /// no face of the body carries a datum-plane attribute.
        /// </summary>
        public static bool GetElectrodeBackM3x3(Tag body, out Matrix3x3 matrix)
        {
            matrix = GetWcsMatrix();
            UFSession.GetUFSession().Modl.AskBodyFaces(body, out Tag[] faces);
            foreach (string title in DatumPlaneTitles)
            {
                Tag face = faces.FirstOrDefault(f => PropertyTool.CheckPropertyExist(f, title));
                if (face != Tag.Null)
                {
                    matrix = GetYAxisRotate180(GetFaceM3(face));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The back orientation of an electrode component: its part is modelled with the shape on
        /// top, so the component's orientation is turned half a turn about Y.
        /// </summary>
        public static bool GetEleComponentM3x3(Component component, out Matrix3x3 matrix)
        {
            component.GetPosition(out Point3d origin, out Matrix3x3 orientation);
            matrix = GetYAxisRotate180(orientation);
            return true;
        }

        /// <summary>
        /// Orientation of a quick electrode from its BASE_TOP face, turned a quarter turn about Z
        /// for each chamfer quadrant after the first. False without a BASE_TOP face.
        /// </summary>
        public static bool GetQuickEleM3x3(Body body, out Matrix3x3 matrix, NxQuickAttribute.QuickBaseFaceTypeEnum chamferQuadrant)
        {
            matrix = GetWcsMatrix();
            string title = NxQuickAttribute.QuickBaseFaceTypeEnum.QuickBaseFaceType.ToString();
            Face top = body.GetFaces().FirstOrDefault(f => PropertyTool.CheckPropertyExist(f, title)
                && "BASE_TOP".Equals(PropertyTool.GetAttribute(f, title)));
            if (top == null)
            {
                return false;
            }
            matrix = GetFaceM3(top.Tag);
            int turns = (int)chamferQuadrant > 0 ? ((int)chamferQuadrant - 1) % 4 : 0;
            for (int i = 0; i < turns; i++)
            {
                matrix = ToMatrix(Row(matrix, 1), Neg(Row(matrix, 0)), Row(matrix, 2));
            }
            return true;
        }
        #endregion

        #region 盒子
        /// <summary>
        /// The WCS box around all boxes, read from their WcsPoint1 and WcsPoint2 corners.
        /// </summary>
        public static DetailedBox MergerDetailedBox(DetailedBox[] boxs)
        {
            if (boxs == null || boxs.Length == 0)
            {
                return null;
            }
            double[] min = new double[3];
            double[] max = new double[3];
            for (int i = 0; i < 3; i++)
            {
                min[i] = boxs.Min(b => Math.Min(b.WcsPoint1[i], b.WcsPoint2[i]));
                max[i] = boxs.Max(b => Math.Max(b.WcsPoint1[i], b.WcsPoint2[i]));
            }
            return CreateBox(boxs[0], min, max);
        }

        /// <summary>
        /// The part that the datum boxes share on each axis, such as the corner where a datum
        /// plane meets its side faces. On an axis where they do not overlap, the full span is
        /// kept.
        /// </summary>
        public static DetailedBox MinMergerBaseDetailedBox(DetailedBox[] boxs)
        {
            DetailedBox merged = MergerDetailedBox(boxs);
            if (merged == null)
            {
                return null;
            }
            double[] min = new double[3];
            double[] max = new double[3];
            for (int i = 0; i < 3; i++)
            {
                min[i] = boxs.Max(b => Math.Min(b.WcsPoint1[i], b.WcsPoint2[i]));
                max[i] = boxs.Min(b => Math.Max(b.WcsPoint1[i], b.WcsPoint2[i]));
                if (Math.Round(max[i] - min[i], 6) < 0)
                {
                    min[i] = merged.WcsPoint1[i];
                    max[i] = merged.WcsPoint2[i];
                }
            }
            return CreateBox(boxs[0], min, max);
        }

        /// <summary>
        /// Cuts a box at each face that lies flat across one WCS axis, keeping the side behind the
        /// face, where its material is.
        /// </summary>
        public static DetailedBox SplitDetailedBoxs(DetailedBox box, Tag[] faces)
        {
            double[] min = { box.WcsMinX, box.WcsMinY, box.WcsMinZ };
            double[] max = { box.WcsMaxX, box.WcsMaxY, box.WcsMaxZ };
            foreach (Tag face in faces)
            {
                double[] dir = new FaceData(face).WcsDirection;
                DetailedBox faceBox = new DetailedBox(face);
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(Math.Round(dir[i], 4)) != 1)
                    {
                        continue;
                    }
                    double at = faceBox.WcsPoint1[i];
                    if (dir[i] > 0)
                    {
                        max[i] = Math.Min(max[i], at);
                    }
                    else
                    {
                        min[i] = Math.Max(min[i], at);
                    }
                }
            }
            return CreateBox(box, min, max);
        }

        private static DetailedBox CreateBox(DetailedBox source, double[] min, double[] max)
        {
            return new DetailedBox
            {
                Tag = source.Tag,
                Csys = source.Csys,
                WcsPoint1 = min,
                WcsPoint2 = max,
                WcsMinX = min[0],
                WcsMinY = min[1],
                WcsMinZ = min[2],
                WcsMaxX = max[0],
                WcsMaxY = max[1],
                WcsMaxZ = max[2],
                WcsLength = max[0] - min[0],
                WcsWidth = max[1] - min[1],
                WcsHeight = max[2] - min[2],
                MinCorner = GetAbsPoint(min),
                Distances = new double[] { max[0] - min[0], max[1] - min[1], max[2] - min[2] },
                Directions = new double[3, 3]
            };
        }
        #endregion

        #region 内部
        private static Matrix3x3 GetWcsMatrix()
        {
            return Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
        }

        private static Matrix3x3 GetFaceM3(FaceData face)
        {
            double[] z = Unit(face.Direction);
            Matrix3x3 wcs = GetWcsMatrix();
            double[] x = Cross(Row(wcs, 1), z);
            if (Length(x) < 1e-9)
            {
                x = Cross(z, Row(wcs, 2));
            }
            x = Unit(x);
            return ToMatrix(x, Cross(z, x), z);
        }

        private static Tag CreateTempCsys(double[] origin, Matrix3x3 m)
        {
            UFSession ufs = UFSession.GetUFSession();
            ufs.Csys.CreateMatrix(new double[] { m.Xx, m.Xy, m.Xz, m.Yx, m.Yy, m.Yz, m.Zx, m.Zy, m.Zz }, out Tag matrix);
            ufs.Csys.CreateTempCsys(origin, matrix, out Tag csys);
            return csys;
        }

        private static double RoundAngle(double angle)
        {
            return Math.Round(angle, 6);
        }

        private static double Dot(double[] a, double[] b)
        {
            return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        }

        private static double[] Cross(double[] a, double[] b)
        {
            return new double[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }

        private static double Length(double[] a)
        {
            return Math.Sqrt(Dot(a, a));
        }

        private static double[] Unit(double[] a)
        {
            double len = Length(a);
            return new double[] { a[0] / len, a[1] / len, a[2] / len };
        }

        private static double[] Neg(double[] a)
        {
            return new double[] { -a[0], -a[1], -a[2] };
        }

        private static double[] Combine(double a, double[] x, double b, double[] y, double c, double[] z)
        {
            return new double[] { a * x[0] + b * y[0] + c * z[0], a * x[1] + b * y[1] + c * z[1], a * x[2] + b * y[2] + c * z[2] };
        }

        private static double[] Row(Matrix3x3 m, int row)
        {
            switch (row)
            {
                case 0:
                    return new double[] { m.Xx, m.Xy, m.Xz };
                case 1:
                    return new double[] { m.Yx, m.Yy, m.Yz };
                default:
                    return new double[] { m.Zx, m.Zy, m.Zz };
            }
        }

        private static Matrix3x3 ToMatrix(double[] x, double[] y, double[] z)
        {
            return new Matrix3x3
            {
                Xx = x[0],
                Xy = x[1],
                Xz = x[2],
                Yx = y[0],
                Yy = y[1],
                Yz = y[2],
                Zx = z[0],
                Zy = z[1],
                Zz = z[2]
            };
        }
        #endregion
    }
}
