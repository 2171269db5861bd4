using MtDialog;
using MtNxHelper.Base;
using MtImsLibrary;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace MtNxHelper.Entity
{
    /// <summary>
    /// Member order sets the numeric values; reordering changes stored or compared values.
    /// </summary>
    public enum PostBillTypeEnum
    {
        /// <summary>
        /// 钢料
        /// </summary>
        Steel,
        /// <summary>
        /// 紫铜
        /// </summary>
        CU,
        /// <summary>
        /// 石墨
        /// </summary>
        GR
    }

    /// <summary>
    /// 选择面的类型
    /// </summary>
    public enum SelectFaceTypeEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        [Multilingual("None", "无", "None", "None")]
        None = 0,

        /// <summary>
        /// 侧面
        /// </summary>
        [Multilingual("Side", "侧面", "Side", "側")]
        Side = 1 << 0,

        /// <summary>
        /// 分中
        /// </summary>
        [Multilingual("Symmetry", "分中", "Symmetry", "対称性")]
        Symmetry = 1 << 1,

        /// <summary>
        /// 角度尺寸
        /// </summary>
        [Multilingual("Angle Dimensions", "角度尺寸", "Angle Dimensions", "角度寸法")]
        AngleDimensions = 1 << 2,
    }
}
