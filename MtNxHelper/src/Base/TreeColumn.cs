namespace MtNxHelper.Base
{
    /// <summary>
    /// 树控件列类
    /// </summary>
    public class TreeColumn
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TreeColumn()
        {

        }
    }
}
