/*
 * Describes one configurable column (its key, title, visibility, width and position) and wraps a
 * list of them in a data-contract container for saving. Only members marked DataMember are
 * serialised, so DisplayValue lives only in memory. CreateDataColumn builds a visible column at
 * the shared default width whose key equals its title.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MtNxHelper.Base
{
    /// <summary>
    /// 列信息类 - 包含列的显示名称、唯一标识和配置信息
    /// </summary>
    [DataContract]
    public class ColumnInfo
    {
        /// <summary>
        /// 列的唯一标识（用于绑定数据）
        /// </summary>
        [DataMember]
        public string PropertyName { get; set; }

        /// <summary>
        /// 列的显示名称（用户看到的标题）
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        [DataMember]
        public bool IsVisible { get; set; }

        /// <summary>
        /// 列宽度
        /// </summary>
        [DataMember]
        public int Width { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        [DataMember]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// 实际显示的值（不参与序列化）
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// 创建数据列
        /// </summary>
        public static ColumnInfo CreateDataColumn(string displayName, string displayValue)
        {
            // DisplayIndex is always 0 here, so several columns built this way tie on position
            // until a caller renumbers them.
            return new ColumnInfo
            {
                DisplayName = displayName,
                DisplayValue = displayValue,
                PropertyName = displayName,  // 使用显示名称作为默认标识
                IsVisible = true,
                Width = ColumnConstants.DefaultColumnWidth,
                DisplayIndex = 0
            };
        }
    }
    #region 配置管理类

    /// <summary>
    /// 列设置数据类 - 用于序列化保存
    /// </summary>
    [DataContract]
    public class ColumnSetupData
    {
        [DataMember]
        public List<ColumnInfo> ColumnInfos { get; set; }

        public ColumnSetupData()
        {
            // New instances start with an empty list, so callers can add to ColumnInfos without a
            // null check.
            ColumnInfos = new List<ColumnInfo>();
        }
    }
    #endregion
}
