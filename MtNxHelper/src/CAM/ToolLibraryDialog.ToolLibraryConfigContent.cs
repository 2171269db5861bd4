/*
 * Results a tool library dialog can report: OK or a column-setting request.
 */
namespace MtNxHelper.CAM
{
    #region 枚举定义
    public enum ToolLibraryDialogResultEnum
    {
        Ok,
        ColumnSetting
    }

    #endregion
}
