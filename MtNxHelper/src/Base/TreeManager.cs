/*
 * Holds a tree control and a customise key, both required to be non-null, and keeps a data source
 * object; replacing it calls DataSourcChanged.
 */
using NXOpen.BlockStyler;

namespace MtNxHelper.Base
{
    /// <summary>
    /// 树控件管理类
    /// </summary>
    public class TreeManager
    {
        private readonly Tree _treeControl;
        private readonly string _customizeKey;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TreeManager(Tree treeControl,
                           string customizeKey)
        {
            _treeControl = treeControl ?? throw new System.ArgumentNullException(nameof(treeControl));
            _customizeKey = customizeKey ?? throw new System.ArgumentNullException(nameof(customizeKey));
        }

        private object dataSource;
        /// <summary>
        /// 树控件数据类集合
        /// </summary>
        public object DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                // For object the comparison is by reference, so assigning the same instance again
                // skips the change call.
                if (dataSource == value) return;
                dataSource = value;
                DataSourcChanged();
            }
        }

        private void DataSourcChanged()
        {
        }
    }
}
