/*
 * Declares the remark categories and the cut datum choices None, Front and Back.
 */
using MtDialog;
using MtNxHelper.Base;
using MtNxHelper.Entity;
using MtImsLibrary;
using MtImsLibrary.Customer;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 备注类型枚举
    /// </summary>
    public enum RemarkTypeEnum
    {
        NC,
        EDM,
        Craft,
        PartName,
        Remark,
        CenteringMethod
    }

    /// <summary>
    /// 基准面类型
    /// </summary>
    public enum CutDatumType
    {
        /// <summary>
        /// None is the enum's default value.
        /// </summary>
        None,
        Front,
        Back
    }
}
