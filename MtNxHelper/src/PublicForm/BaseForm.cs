using System.Windows.Forms;

namespace MtNxHelper.PublicForm
{
    /// <summary>
    /// 窗体基类
    /// </summary>
    public class BaseForm : Form
    {
    }
}
