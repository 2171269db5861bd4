/*
 * Command loop that asks the user for a face and reads its point and bounding box into a fresh
 * RibStrengthenSideData. It shows the rib dialog on that data and, on OK, builds a block at the
 * face point. The loop repeats until selection returns no face. The block's size along the axis
 * where the face box has zero extent is fixed at 15, and the other two sizes are the box extents.
 * RibStrengthenSideData can also build a temporary coordinate system from P3, theX and theY.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;

using MtNxHelper.Utils;
using NXOpen.UF;

namespace MtNxHelper.ET.RibStrengthenSide2
{
    public class RibStrengthenSide
    {
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
                return;
            while (true)
            {
                var tag = SelectObjtctTools.SelectObject("选择面", "请选择", SelectObjtctTools.SelectTypeEnum.Face, true);
                if (tag == Tag.Null)
                    return;
                var Data = new RibStrengthenSideData();
                Data.SelectFaceTag = tag;

                var theDialog = new RibStrengthenSideDialog();
                theDialog.Data = Data;
                // Face data is read before Show so the dialog callbacks already see P3 and the box
                // extents.
                Data.GetFaceData();
                NXOpen.Selection.Response response = theDialog.Show(BlockDialog.DialogMode.Create);
                // Any response other than OK, such as cancel, skips the block and returns to face
                // selection.
                if (response == NXOpen.Selection.Response.Ok)
                {
                    CreateBlock1(theDialog.Data);

                }
            }
        }

        /// <summary>
        /// Picks the thin direction by an exact zero extent, checking X first and then Y. For
        /// example, a face box with extents X 0, Y 40, Z 20 gives sizes 15, 40, 20. If neither X
        /// nor Y is zero, Z gets 15 even when its own extent is non-zero. Sizes are passed as
        /// strings, and the block's corner is placed at P3.
        /// </summary>
        private static void CreateBlock1(RibStrengthenSideData data)
        {
            UFSession ufs = UFSession.GetUFSession();
            double[] DSPoint = { data.P3.X, data.P3.Y, data.P3.Z };
            if (data.XC == 0)
            {
                FeatureSigns signe = FeatureSigns.Nullsign;
                string[] Size2 = { "15", Convert.ToString(data.YC), Convert.ToString(data.ZC) };
                Tag Blocktag = new Tag();
                ufs.Modl.CreateBlock1(signe, DSPoint, Size2, out Blocktag);
            }
            else if (data.YC == 0)
            {
                FeatureSigns signe = FeatureSigns.Nullsign;
                string[] Size2 = { Convert.ToString(data.XC), "15", Convert.ToString(data.ZC) };
                Tag Blocktag = new Tag();
                ufs.Modl.CreateBlock1(signe, DSPoint, Size2, out Blocktag);
            }
            else
            {
                FeatureSigns signe = FeatureSigns.Nullsign;
                string[] Size2 = { Convert.ToString(data.XC), Convert.ToString(data.YC), "15" };
                Tag Blocktag = new Tag();
                ufs.Modl.CreateBlock1(signe, DSPoint, Size2, out Blocktag);
            }
        }
    }


    public class RibStrengthenSideData
    {
        public CreateTypeEnum CreateType { get; set; }

        public double Offset { get; set; }

        public double Angle { get; set; }

        public double Draft { get; set; }

        public double Length { get; set; }

        public double Width { get; set; }

        public double Diam { get; set; }


        public double RadiusInner { get; set; }

        public bool Radius { get; set; }

        public double Radius1 { get; set; }

        public double XC { get; set; }

        public double YC { get; set; }

        public double ZC { get; set; }


        public Vector3d theX { get; set; }

        public Vector3d theY { get; set; }


        private NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        public double[] WcsDirection { get; set; } = new double[3];



        public Tag BoxBodyTag { get; set; }

        public Tag[] BoxEdgeTag { get; set; }

        public Tag SelectFaceTag { get; set; }

        public Matrix3x3 M3 { get; set; }

        public Point3d P3 { get; set; }

        public Entity.BlockSize Bsize { get; set; }

        public enum CreateTypeEnum
        {
            Rectangle,
            Circular
        }

        public void SelectFace()
        {

        }

        /// <summary>
        /// P3 takes the face point. XC, YC and ZC are the face box's sizes along X, Y and Z (the box
        /// is [xmin, ymin, zmin, xmax, ymax, zmax]).
        /// </summary>
        public void GetFaceData()
        {
            int nf;
            double[] Origion = new double[3];
            double[] FaceNormal = new double[3];
            double[] FaceBox = new double[6];
            // Only the point and box outputs are kept; the face type, the direction and the three
            // trailing outputs are discarded.
            ufs.Modl.AskFaceData(SelectFaceTag, out nf, Origion, FaceNormal, FaceBox, out double Area, out double p, out int r);

            Point3d point3D = new Point3d(Origion[0], Origion[1], Origion[2]);
            P3 = point3D;
            XC = FaceBox[3] - FaceBox[0];
            YC = FaceBox[4] - FaceBox[1];
            ZC = FaceBox[5] - FaceBox[2];
        }

        /// <summary>
        /// Needs theX, theY and P3 set beforehand. Mtx3.Initialize builds an orthonormal matrix
        /// from the X and Y vectors, which must be non-zero and not parallel. The matrix object
        /// then anchors a temporary coordinate system at P3, and its tag is returned.
        /// </summary>
        public Tag ManipGetWcsID()
        {
            Tag wcstag = Tag.Null;
            double[] pt1 = { P3.X, P3.Y, P3.Z };
            double[] x = { theX.X, theX.Y, theX.Z };
            double[] y = { theY.X, theY.Y, theY.Z };
            double[] mat = { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
            ufs.Mtx3.Initialize(x, y, mat);
            NXOpen.Tag matTag;
            ufs.Csys.CreateMatrix(mat, out matTag);
            ufs.Csys.CreateTempCsys(pt1, matTag, out wcstag);
            return wcstag;
        }
    }
}
