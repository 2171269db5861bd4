/*
 * Lets the user specify a screen position while the cursor's X and Y are shown beside it.
 * SpecifyScreenPosition locks UI access, runs NX's screen-position prompt with MotionFnT as the
 * motion callback, and unlocks in a finally block. Each mouse move refreshes the display and
 * redraws the coordinate text, and the refresh after the prompt removes the last label.
 */
using NXOpen;
using NXOpen.UF;
using System;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// 选择点坐标
    /// </summary>
    public class SelectPointClass
    {
        UFSession ufs = UFSession.GetUFSession();

        public SelectPointClass()
        {


        }



        /// <summary>
        /// 移动设备输入一个点，并返回它的坐标值
        /// </summary>
        /// <param name="Msg">选择时的提示信息</param>
        /// <returns></returns>
        public double[] SpecifyScreenPosition(string Msg)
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

            ufs.Disp.Refresh();
            // Only result code 1 returns the position. An exception leaves result at 0, so the
            // caller gets null after the error box.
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
            Part _Part = Session.GetSession().Parts.Work;
            double mouse_pos_x, mouse_pos_y;
            // Refreshing first erases the label drawn on the previous move, so only one label is
            // visible.
            ufs.Disp.Refresh();
            mouse_pos_x = creen_pos[0];
            mouse_pos_y = creen_pos[1];
            // The text size follows the work view scale: a scale of 2 gives 3.5 × 2 = 7.0.
            double barSize = 3.5 * _Part.Views.WorkView.Scale;
            UFObj.DispProps dispProps = new UFObj.DispProps();
            // Coordinates are formatted to three decimals, so 12.3456 shows as 12.346.
            ufs.Disp.DisplayTemporaryText(Tag.Null, UFDisp.ViewType.Working,
                string.Format("X:{0},Y:{1}", mouse_pos_x.ToString("f3"),
                            mouse_pos_y.ToString("f3")),
                                                creen_pos,
                                                UFDisp.TextRef.LowerLeft, ref dispProps, barSize,
                                                (int)UFDisp.TextPLacement.Middle);
        }
    }
}
