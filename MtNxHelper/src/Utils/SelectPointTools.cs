/*
 * Point input helpers built on NX UF user-interface calls: a single point pick, a screen-position
 * prompt handed to SelectPointClass, the point subfunction dialog, and a two-point pick with a
 * live preview. Each direct UF prompt is wrapped in a UI access lock that is released in finally.
 * SelectPointPreview takes its first point through PickPoint before its motion callback runs,
 * because Drawing maps Point1 and the moving point2 into WCS coordinates and then draws either a
 * line or a rectangle between them. BoxPoint returns the chosen pair.
 */
using NXOpen;
using NXOpen.UF;
using System;

namespace MtNxHelper.Utils
{
    public static class SelectPointTools
    {
        #region 选择点坐标
        /// <summary>
        /// 用鼠标捕捉一个屏幕几何点，返回捕捉点的X、Y、Z坐标值
        /// </summary>
        /// <param name="Msn">选择时的提示信息</param>
        /// <returns></returns>
        public static double[] PickPoint(string Msn)
        {
            // Any failure is shown in an error box and the method returns null.
            UFSession ufs = UFSession.GetUFSession();
            try
            {
                double[] _point_coords = new double[3];
                ufs.Ui.LockUgAccess((int)UFConstants.UF_UI_FROM_CUSTOM);
                int retCode = ufs.Ui.PickPoint(ToolsRes.Select_Point, _point_coords);
                // Only return code 5 yields the coordinates; any other code falls through to null.
                if (retCode == 5)
                    return _point_coords;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                ufs.Ui.UnlockUgAccess((int)UFConstants.UF_UI_FROM_CUSTOM);
            }
            return null;
        }

        /// <summary>
        /// 移动设备输入一个点，并返回它的坐标值
        /// </summary>
        /// <param name="Msg">选择时的提示信息</param>
        /// <returns></returns>
        public static double[] SpecifyScreenPositionPoint(string Msg)
        {
            SelectPointClass _SelectPointClass = new SelectPointClass();
            // The result, which is null when no position was taken, is returned unchanged.
            return _SelectPointClass.SpecifyScreenPosition(Msg);
        }

        /// <summary>
        /// 点子功能，可以选择点，坐标，指定点等……
        /// </summary>
        /// <param name="msn"></param>
        /// <returns></returns>
        public static double[] PointSubfunction(string msn)
        {
            UFSession ufs = UFSession.GetUFSession();
            try
            {
                ufs.Ui.LockUgAccess((int)UFConstants.UF_UI_FROM_CUSTOM);
                double[] point_location = new double[3];
                int[] point_type = new int[2];
                point_type[0] = 14;
                point_type[1] = 0;
                int resuls = ufs.Ui.PointSubfunction(msn, point_type, 0, point_location);
                // As in PickPoint, only code 5 returns the point; otherwise the method returns
                // null.
                if (resuls == 5)
                {
                    return point_location;
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("PointSubfunction", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                ufs.Ui.UnlockUgAccess((int)UFConstants.UF_UI_FROM_CUSTOM);
            }
            return null;
        }
        #endregion

        #region 矩形框预览
        /// <summary>
        /// 屏幕矩形框预览
        /// </summary>
        public class SelectPointPreview
        {
            /// <summary>
            /// Selects which shape Drawing produces.
            /// </summary>
            public PreviewType PreviewTypeEnum { get; set; }
            /// <summary>
            /// First pick, in root coordinates. It must be set before any motion event arrives.
            /// </summary>
            double[] Point1;
            /// <summary>
            /// Replaced by the cursor position on every motion event, then by the final position
            /// once the prompt ends.
            /// </summary>
            double[] point2;
            /// <summary>
            /// WCS copies of Point1 and point2, rewritten by CalcWcsPoint before each redraw. Only
            /// the Rectangle case reads them.
            /// </summary>
            double[] wcsP1 = new double[3];
            double[] wcsP2 = new double[3];

            UFSession ufs = UFSession.GetUFSession();
            public SelectPointPreview(PreviewType PreviewType)
            {
                PreviewTypeEnum = PreviewType;
            }

            /// <summary>
            /// 鼠标捕捉一个屏幕几何点，返回捕捉点的X、Y、Z坐标值,当鼠标选择了第一个点后，会显示一个矩形框预览，当鼠标选择第二个点时，完成点的选择。
            /// </summary>
            /// <returns></returns>
            public BoxPoint PickPointPreview()
            {
                BoxPoint boxPoint = new BoxPoint();

                //选择一个点，如果选点没有完成，则整个操作取消
                Point1 = PickPoint(ToolsRes.First_point);
                if (Point1 == null || Point1.Length == 0) return null;
                //选择第二个点
                point2 = SpecifyScreenPosition(ToolsRes.Second_point);
                if (point2 == null || point2.Length == 0) return null;
                // Point2 is the final confirmed position, not the last motion position.
                boxPoint.Point1 = Point1;
                boxPoint.Point2 = point2;
                return boxPoint;
            }
            /// <summary>
            /// 移动设备输入一个点，并返回它的坐标值
            /// </summary>
            /// <param name="Msg">选择时的提示信息</param>
            /// <returns></returns>
            private double[] SpecifyScreenPosition(string Msg)
            {
                UFUi.MotionFnT _MotionFnT = new UFUi.MotionFnT(MotionFnT);
                int result = 0;
                Tag view;
                double[] point_location = new double[3];
                ufs.Ui.LockUgAccess((int)UFConstants.UF_UI_FROM_CUSTOM);
                try
                {
                    ufs.Ui.SpecifyScreenPosition(Msg, _MotionFnT, IntPtr.Zero
                        , point_location, out view, out result);
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ex.Message);
                }
                finally
                {
                    ufs.Ui.UnlockUgAccess((int)UFConstants.UF_UI_FROM_CUSTOM);
                }

                // This refresh erases the last preview frame once the prompt ends.
                ufs.Disp.Refresh();
                // Only result code 1 counts as a completed pick.
                if (result != 1)
                    return null;
                return point_location;
            }
            /// <summary>
            /// 响应选择过程的鼠标移动事件
            /// </summary>
            /// <param name="creen_pos">屏幕坐标</param>
            /// <param name="motion_cb_data">鼠标响应相关回调事件</param>
            /// <param name="data"></param>
            private void MotionFnT(double[] creen_pos, ref UFUi.MotionCbData motion_cb_data, IntPtr data)
            {
                // Each move makes the cursor position the second corner and redraws the preview
                // from Point1.
                point2 = creen_pos;
                Drawing();
            }

            /// <summary>
            /// 画预览矩形框
            /// </summary>
            private void Drawing()
            {
                // If the WCS mapping fails, nothing is drawn for this move.
                if (!CalcWcsPoint()) return;


                // Refresh erases the previous frame's temporary lines, so only the current preview
                // stays visible.
                ufs.Disp.Refresh();
                UFObj.DispProps dispProps = new UFObj.DispProps();
                switch (PreviewTypeEnum)
                {
                    case PreviewType.OnlyLine:

                        // OnlyLine draws straight from Point1 to the cursor in root coordinates.
                        ufs.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.Working, Point1, point2, ref dispProps);
                        break;
                    case PreviewType.Rectangle:
                        // The four edges are built in WCS, and each endpoint is mapped back to
                        // root coordinates for display, which keeps the sides parallel to the WCS
                        // X and Y axes. For example, WCS corners (0,0,0) and (10,5,0) give the
                        // edges (0,0)-(0,5), (0,0)-(10,0), (10,0)-(10,5) and (0,5)-(10,5).
                        double[] pnt11, pnt12;
                        double[] pnt1 = new double[3];
                        double[] pnt2 = new double[3];
                        pnt11 = new double[] { wcsP1[0], wcsP1[1], wcsP1[2] };
                        pnt12 = new double[] { wcsP1[0], wcsP2[1], wcsP2[2] };
                        ufs.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, pnt11, UFConstants.UF_CSYS_ROOT_COORDS, pnt1);
                        ufs.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, pnt12, UFConstants.UF_CSYS_ROOT_COORDS, pnt2);
                        ufs.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.Working, pnt1, pnt2, ref dispProps);

                        pnt11 = new double[] { wcsP1[0], wcsP1[1], wcsP1[2] };
                        pnt12 = new double[] { wcsP2[0], wcsP1[1], wcsP1[2] };
                        ufs.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, pnt11, UFConstants.UF_CSYS_ROOT_COORDS, pnt1);
                        ufs.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, pnt12, UFConstants.UF_CSYS_ROOT_COORDS, pnt2);
                        ufs.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.Working, pnt1, pnt2, ref dispProps);

                        pnt11 = new double[] { wcsP2[0], wcsP1[1], wcsP2[2] };
                        pnt12 = new double[] { wcsP2[0], wcsP2[1], wcsP2[2] };
                        ufs.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, pnt11, UFConstants.UF_CSYS_ROOT_COORDS, pnt1);
                        ufs.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, pnt12, UFConstants.UF_CSYS_ROOT_COORDS, pnt2);
                        ufs.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.Working, pnt1, pnt2, ref dispProps);

                        pnt11 = new double[] { wcsP1[0], wcsP2[1], wcsP2[2] };
                        pnt12 = new double[] { wcsP2[0], wcsP2[1], wcsP2[2] };
                        ufs.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, pnt11, UFConstants.UF_CSYS_ROOT_COORDS, pnt1);
                        ufs.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, pnt12, UFConstants.UF_CSYS_ROOT_COORDS, pnt2);
                        ufs.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.Working, pnt1, pnt2, ref dispProps);


                        break;
                }


            }
            /// <summary>
            /// 计算选择的两点转到当前的WCS坐标系点的坐标
            /// </summary>
            /// <returns></returns>
            private bool CalcWcsPoint()
            {
                try
                {

                    // Maps both points from root to work coordinates into wcsP1 and wcsP2. Point1
                    // and point2 must be non-null here.
                    ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, Point1, UFConstants.UF_CSYS_WORK_COORDS, wcsP1);
                    ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, point2, UFConstants.UF_CSYS_WORK_COORDS, wcsP2);

                }
                catch (Exception ex)
                {
                    // On failure the full exception text is shown, and false tells Drawing to skip
                    // this frame.
                    UI.GetUI().NXMessageBox.Show("CalcWcsPoint", NXMessageBox.DialogType.Error, ex.ToString());
                    return false;
                }
                return true;
            }


        }
        /// <summary>
        /// 预览的类型
        /// </summary>
        public enum PreviewType
        {
            /// <summary>
            /// 只画线
            /// </summary>
            OnlyLine,
            /// <summary>
            /// 画矩形框
            /// </summary>
            Rectangle,
        }
        /// <summary>
        /// Result of PickPointPreview: Point1 comes from PickPoint and Point2 from the
        /// screen-position prompt, both three-element arrays that CalcWcsPoint treats as root
        /// coordinates.
        /// </summary>
        public class BoxPoint
        {
            /// <summary>
            /// 起点
            /// </summary>
            public double[] Point1 { get; set; }
            /// <summary>
            /// 到点
            /// </summary>
            public double[] Point2 { get; set; }
        }
        #endregion
    }
}
