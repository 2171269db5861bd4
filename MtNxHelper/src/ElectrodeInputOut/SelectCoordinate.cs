/*
 * Draws a temporary wireframe around one merged box of the chosen bodies, lets the user pick a
 * coordinate system, then removes the wireframe and returns the pick. init builds one DetailedBox
 * per body, merges them with CalcTools.MergerDetailedBox and creates 18 lines whose tags it keeps
 * in LineTags. SelectCsys must be called afterwards on the same instance, because it deletes
 * exactly those tags whether the pick succeeds or not. CoordinatesData carries the picked origin
 * and orientation as NX Point3d and Matrix3x3 values.
 */
using MtImsLibrary;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System.Collections.Generic;
using static NXOpen.Tag;

namespace MtNxHelper.ElectrodeInputOut
{
    /// <summary>
    /// Holds the preview line tags between init and SelectCsys, so both calls must go to the same
    /// instance.
    /// </summary>
    internal class SelectCoordinate
    {
        private UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Tags of the preview lines created by init; DeleteLines removes each tag listed here.
        /// </summary>
        private List<Tag> LineTags = new List<Tag>();
        /// <summary>
        /// 选择物体
        /// </summary>
        public bool init()
        {
            // Passing null sends init down the interactive body selection branch.
            return init(null);
        }

        /// <summary>
        /// partBodyTags  外部设置零件
        /// </summary>
        public bool init( Tag[] partBodyTags)
        {
            List<DetailedBox> detailedBoxes = new List<DetailedBox>();
            DetailedBox detailedBox;
            Tag[] bodyTags = null;
            // Caller-supplied tags are used only when non-empty; an empty array falls back to
            // asking the user, just like null.
            if (partBodyTags != null && partBodyTags.Length > 0)
            {
                bodyTags = partBodyTags;
            }
            else
            {
                bodyTags = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, SelectObjtctTools.SelectTypeEnum.Body);
            }
            // A cancelled or empty selection ends here with false before any geometry is created,
            // so the dialog never reaches SelectCsys.
            if (bodyTags == null || bodyTags.Length == 0)
            {
                return false;
            }
            foreach (Tag tag in bodyTags)
            {
                detailedBox = new DetailedBox(tag, Tag.Null);
                detailedBoxes.Add(detailedBox);
            }
            if (detailedBoxes.Count < 1) { return false; }
            //合并长方体
            DetailedBox mergerDetailedBox = CalcTools.MergerDetailedBox(detailedBoxes.ToArray());
            //画线
            UFCurve.Line line = new UFCurve.Line();
            // Output tag reused by every CreateLine call; each new value is appended to LineTags
            // right after creation.
            Tag tag1;
            // Top face at WcsMaxZ: four edges running through the corners (MaxX,MaxY),
            // (MinX,MaxY), (MinX,MinY), (MaxX,MinY) and back, each corner built from the merged
            // box's Wcs bounds and passed through CalcTools.GetAbsPoint.
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            // Diagonal across the top face from the (MaxX,MaxY) corner to the (MinX,MinY) corner.
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            // The same four edges repeated at WcsMinZ for the bottom face.
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            // Bottom-face diagonal, running between the same X and Y corners as the top one.
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            // Four vertical edges join matching top and bottom corners: (MaxX,MaxY), (MinX,MaxY),
            // (MinX,MinY) and (MaxX,MinY).
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            // The last four lines are one diagonal on each side face, the MaxX, MinY, MinX and
            // MaxY faces in that order, giving 12 edges plus 6 face diagonals, 18 lines in all.
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMinY, mergerDetailedBox.WcsMinZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            line.start_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMinX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMaxZ });
            line.end_point = CalcTools.GetAbsPoint(new double[] { mergerDetailedBox.WcsMaxX, mergerDetailedBox.WcsMaxY, mergerDetailedBox.WcsMinZ });
            ufs.Curve.CreateLine(ref line, out tag1);
            LineTags.Add(tag1);
            // The lines stay in the part until SelectCsys deletes them.
            return true;
        }
        /// <summary>
        /// 选择坐标
        /// </summary>
        public CoordinatesData SelectCsys()
        {
            NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();
            double[] matrix = new double[9];
            double[] origin = new double[3];
            // Passed by ref, so PickCsys may change it; the value is not read afterwards.
            int upicktype = 4;
            // PickCsys fills nine matrix values and three origin values, which are read only when
            // the result is UF_UI_OK.
            int result = theUfSession.Ui.PickCsys(ElectrodeDrawingRes.Mt_Please_select_part_coordinates, ref upicktype, matrix, origin);
            // Any other result, such as a cancel, yields null.
            if (result == UFConstants.UF_UI_OK)
            {
                CoordinatesData coordinates = new CoordinatesData(matrix, origin);
                // The lines are deleted after the data is copied out, and on both branches, so the
                // preview box never outlives the pick.
                DeleteLines();
                return coordinates;
            }
            else
            {
                DeleteLines();
                return null;
            }
        }
        /// <summary>
        /// Deletes each object tag recorded by init through the UF object API.
        /// </summary>
        private void DeleteLines()
        {
            foreach (var item in LineTags)
            {
                ufs.Obj.DeleteObject(item);
            }
        }
    }
    /// <summary>
    /// Origin and orientation of a coordinate system, which the dialog passes to
    /// WCS.SetOriginAndMatrix.
    /// </summary>
    public class CoordinatesData
    {
        public Matrix3x3 PartM3x3 { get; set; }
        public Point3d OriginPoint { get; set; }
        /// <summary>
        /// csys_matrix is read in row order: indices 0-2 give the X axis, 3-5 the Y axis and 6-8
        /// the Z axis, so the identity is 1,0,0, 0,1,0, 0,0,1; shorter arrays make the indexing
        /// throw.
        /// </summary>
        public CoordinatesData(double[] csys_matrix, double[] origin)
        {
            PartM3x3 = new Matrix3x3();
            PartM3x3 = new Matrix3x3
            {
                Xx = csys_matrix[0],
                Xy = csys_matrix[1],
                Xz = csys_matrix[2],
                Yx = csys_matrix[3],
                Yy = csys_matrix[4],
                Yz = csys_matrix[5],
                Zx = csys_matrix[6],
                Zy = csys_matrix[7],
                Zz = csys_matrix[8]
            };
            OriginPoint = new Point3d(origin[0], origin[1], origin[2]);
        }
        /// <summary>
        /// Stores already-built NX values without any conversion.
        /// </summary>
        public CoordinatesData(Point3d originPoint, Matrix3x3 partM3x3)
        {
            OriginPoint = originPoint;
            PartM3x3 = partM3x3;
        }
    }
}
