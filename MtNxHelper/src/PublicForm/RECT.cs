/*
 * Plain value type holding four int edges in Left, Top, Right, Bottom order.
 */
using System.Windows.Forms;

namespace MtNxHelper.PublicForm
{
    // 屏幕边角信息
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
