/*
 * Runs the electrode block command. It first checks that a work part exists, then opens the
 * electrode design dialog on a data object filled with its defaults. When the user confirms with
 * OK, it removes the preview wireframe and builds a solid block from the dialog's size, offset and
 * extension values. The block is oriented by a temporary coordinate system built from the data's
 * origin and X/Y directions. That system is the WCS only while the block is created, and the
 * previous WCS is put back afterwards.
 */
using System;

using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using MtNxHelper.Utils;
namespace MtNxHelper.ET.ElectrodeDesignTools {
    public class ElectrodeDesignTools
    {
        Tag bodyTAG = NXOpen.Tag.Null;
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())return;
            NXOpen.Session theSession = NXOpen.Session.GetSession();

            ElectrodeDesignToolsDialog openDialog = new ElectrodeDesignToolsDialog();
            openDialog.Data = new ElectrodeDesignToolsData();
            openDialog.Data.initializeInterface();

            if (openDialog.Show() == NXOpen.Selection.Response.Ok) {
                UFSession theUFSession = UFSession.GetUFSession();
                //删除预览结果
                openDialog.Data.DeletePreview(openDialog.Data.PreviewLineTAG);
                Tag body = CreateBlock1(openDialog.Data);
            }
        }

        //创建方块
        private static NXOpen.Tag CreateBlock1(ElectrodeDesignToolsData data) {
            // Each extent is the measured size plus the burn offset on both sides plus the two
            // one-sided extensions, and the box centre is shifted by half their difference.
            // Example along X: Length 10, OffsetValue 2, Dim_X1 3 and Dim_X2 1 give dim_x 18, a
            // shift of -1 and a corner at P1 -10, so the block spans -10 to +8. Dim_X1 therefore
            // grows the negative side and Dim_X2 the positive side, the same span createPreview
            // draws.
            UFSession theUFSession = UFSession.GetUFSession();
            Tag pworkCoordSyetm = Tag.Null;
            theUFSession.Csys.AskWcs(out pworkCoordSyetm);
            
            double[] point1 = new double[] { data.P1.X,data.P1.Y,data.P1.Z};
            double[] matrix1 = new double[] { data.theX.X, data.theX.Y, data.theX.Z };
            double[] matrix2 = new double[] { data.theY.X, data.theY.Y, data.theY.Z };
            double[] matrix3 = new double[9];
            // Mtx3.Initialize builds an orthonormal 3x3 matrix from the X and Y directions, and
            // its last row is taken as the Z axis.
            theUFSession.Mtx3.Initialize(matrix1, matrix2, matrix3);
            double[] Z = new double[] { matrix3[6], matrix3[7], matrix3[8] };//Z方向

            //创建工作坐标系
            Tag csys_id=data.ManipGetWcsID();
            // The block feature follows the WCS axes, so the temporary system must be current
            // here, and the previous WCS is restored right after creation.
            theUFSession.Csys.SetWcs(csys_id);
            //创建Block

            double dim_x, dim_y, dim_z;
            Tag feat_id = NXOpen.Tag.Null;
            double[] pt1 = new double[3];
            double[] corner1 = new double[3];
            double[] corner2 = new double[3];
            

            dim_x = data.Length + data.OffsetValue * 2 + data.Dim_X1 + data.Dim_X2;
            dim_y = data.Width + data.OffsetValue * 2 + data.Dim_Y1 + data.Dim_Y2;
            dim_z = data.Height + data.OffsetValue * 2 + data.Dim_Z1 + data.Dim_Z2;

            double[] step1 = new double[3];
            double[] step2 = new double[3];
            double[] step3 = new double[3];

            theUFSession.Vec3.AffineComb(point1, -(data.Dim_X1 - data.Dim_X2) / 2, matrix1, step1);
            theUFSession.Vec3.AffineComb(step1, -(data.Dim_Y1 - data.Dim_Y2) / 2, matrix2, step2);
            theUFSession.Vec3.AffineComb(step2, -(data.Dim_Z1 - data.Dim_Z2) / 2, Z, step3);
           

            // The corner is reached by stepping back half of each full extent from the shifted
            // centre, along X, then Z, then Y.
            theUFSession.Vec3.AffineComb(step3, -(dim_x / 2), matrix1,  corner1);
            theUFSession.Vec3.AffineComb(corner1, -(dim_z / 2), Z, pt1);
            theUFSession.Vec3.AffineComb(pt1, -(dim_y / 2), matrix2, corner2);

            NXOpen.UF.FeatureSigns sign = NXOpen.UF.FeatureSigns.Nullsign;
            // The block sizes are passed as text, one string per axis.
            String[] block_size = { System.Convert.ToString(dim_x), System.Convert.ToString(dim_y), System.Convert.ToString(dim_z) };
            theUFSession.Modl.CreateBlock1(sign, corner2,block_size, out feat_id);

            //回复原有坐标系
            theUFSession.Csys.SetWcs(pworkCoordSyetm);

            Tag body = NXOpen.Tag.Null;
            theUFSession.Modl.AskFeatBody(feat_id,out body);
            // The colour comes from the data, while the translucency is a fixed 50.
            theUFSession.Obj.SetColor(body, data.Color);
            theUFSession.Obj.SetTranslucency(body, 50);

            return body;
        }

      
    }


}
