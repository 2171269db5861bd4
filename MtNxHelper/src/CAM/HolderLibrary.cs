using MtEntity.CAM;
using NXOpen.Selection;

namespace MtNxHelper.CAM
{
    public class HolderLibrary
    {
        /// <summary>
        /// 执行刀具夹持器管理对话框
        /// </summary>
        /// <returns>the holder selected when the dialog ends with OK, else null</returns>
        public static Holder GetHolder()
        {
            // 创建刀具夹持器库对话框实例
            var dialog = new HolderLibraryDialog();
            // Data must be loaded before Show so the dialog's name checks and lists see the stored
            // holders.
            dialog.Data.LoadData(); // 加载刀具夹持器数据

            // 显示对话框
            Response response = dialog.Show();

            // 检查用户是否点击了确定按钮
            if (response == Response.Ok)
            {
                return dialog.Data.CurrentHolder;
            }

            return null;
        }
    }
}
