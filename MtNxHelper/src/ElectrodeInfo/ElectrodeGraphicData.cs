/*
 * Holds an electrode's attributes, bodies, drawing sheet and layer, and derives its coordinate
 * data. CalcCoordinate reorients the work part's WCS from the first body and measures that body's
 * box in the new WCS. It then shifts the box's top center by the fixture offsets and stores the
 * result as the coordinates.
 */
using MtImsLibrary;
using MtNxHelper.ElectrodeInputOut;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeInfo {
    /// <summary>
    /// 电极相关的图形数据
    /// </summary>
    public class ElectrodeGraphicData {
        /// <summary>
        /// 电极属性信息
        /// </summary>
        public ElectrodeAttribute Attribute { get; set; }

        /// <summary>
        /// 图层中实体
        /// </summary>
        public List<Body> Bodys { get; set; }

        /// <summary>
        /// 坐标数据
        /// </summary>
        public CoordinatesData Coordinates { get; set; }

        /// <summary>
        /// 视图图纸张
        /// </summary>
        public DrawingSheet Sheet { get; set; }

        /// <summary>
        /// 电极所在层
        /// </summary>
        public int ElectrodeLayer { get; set; }

        /// <summary>
        /// 计算坐标
        /// </summary>
        public void CalcCoordinate() {
            // Only the first body is used, and an empty Bodys list throws here.
            Body body = Bodys[0];

            Part part = Session.GetSession().Parts.Work;
            // The current WCS origin is kept, so only the orientation changes below.
            Point3d originPoint = part.WCS.CoordinateSystem.Origin;

            // When no matrix is found, the method returns with Coordinates and the WCS left
            // unchanged.
            if (!CalcTools.GetElectrodeBackM3x3(body.Tag, out Matrix3x3 m3x3)) return;

            m3x3 = CalcTools.GetYAxisRotate180(m3x3);

            // This changes the work part's WCS as a side effect, and it must come before the box
            // so the Wcs extents are measured in the new orientation.
            part.WCS.SetOriginAndMatrix(originPoint, m3x3);

            DetailedBox box = new DetailedBox(body.Tag, Tag.Null);
            // X is the box center minus offset X, Y is the center plus offset Y, and Z is the top;
            // for example, MinX 10, length 20 and offset X 2 give X 18.
            double[] absCoordinate = {
                    box.WcsMinX + box.WcsLength / 2.0D - Attribute.Fixture_Center_Offset_X,
                    box.WcsMinY + box.WcsWidth / 2.0D + Attribute.Fixture_Center_Offset_Y,
                    box.WcsMaxZ};
            // GetAbsPoint's result for the WCS point becomes the stored point, paired with the
            // rotated matrix.
            var array = CalcTools.GetAbsPoint(absCoordinate);
            Point3d point3d = new Point3d(array[0], array[1], array[2]);
            Coordinates = new CoordinatesData(point3d, m3x3);
        }
    }
}
