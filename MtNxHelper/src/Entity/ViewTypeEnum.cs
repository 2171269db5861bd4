using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using MtDialog;
using MtNxHelper.Base;
using MtNxHelper.Entity;
using System.Windows.Forms.VisualStyles;

namespace MtNxHelper.Entity
{
    /// <summary>
    /// 视图操作类型枚举
    /// </summary>
    public enum ViewTypeEnum
    {
        /// <summary>
        /// 加工部位俯视图
        /// </summary>
        PartTopView,

        /// <summary>
        /// 加工部位正视图
        /// </summary>
        PartFrontView,

        /// <summary>
        /// 加工部位后视图
        /// </summary>
        PartBackView,

        /// <summary>
        /// 加工部位左视图
        /// </summary>
        PartLeftView,

        /// <summary>
        /// 加工部位右视图
        /// </summary>
        PartRightView,

        /// <summary>
        /// 加工部位导向切穿方向等轴侧视图
        /// </summary>
        PartIsometricView,

        /// <summary>
        /// 基准面缩放视图
        /// </summary>
        DatumZoomView,

        /// <summary>
        /// 电极俯视图
        /// </summary>
        ElectrodeTopView,

        /// <summary>
        /// 电极正视图
        /// </summary>
        ElectrodeFrontView,

        /// <summary>
        /// 电极等轴测视图
        /// </summary>
        ElectrodeIsometricView,
    }
}
