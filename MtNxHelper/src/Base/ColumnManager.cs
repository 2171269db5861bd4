/*
 * Builds the columns of an NX BlockStyler tree from a list of names and a saved column
 * configuration, then turns data objects into rows through reflection. The constructor loads the
 * configuration stored under the key. InitializeColumns must create the columns before any node is
 * filled, because extraction, filling and width saving all read column titles and widths back from
 * the tree. ExtractDataObjectToColumnInfoList pairs each visible configured column, or each tree
 * column title when there is no configuration, with a public property and formats its value.
 * CreateAndFillNode then inserts a node and writes those values into the columns whose titles
 * match. Most failures are caught and shown in an NX message box instead of being thrown.
 */
using MtImsLibrary;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MtNxHelper.Base
{
    /// <summary>
    /// 树控件列管理
    /// </summary>
    public class ColumnManager
    {
        /// <summary>
        /// 树控件对象
        /// </summary>
        private readonly Tree _treeControl;

        /// <summary>
        /// 自动定制键
        /// </summary>
        private readonly string _customizeKey;

        /// <summary>
        /// 列设置
        /// </summary>
        private List<ColumnInfo> _columnSettings;

        /// <summary>
        /// 列名
        /// </summary>
        private List<string> _columnNames;

        /// <summary>
        /// 创建树形列管理对象
        /// </summary>
        /// <param name="treeControl">树控件对象</param>
        /// <param name="customizeKey">自定义键</param>
        public ColumnManager(Tree treeControl, string customizeKey)
        {
            // A null tree or key throws here, and no other method checks these fields again.
            _treeControl = treeControl ?? throw new ArgumentNullException(nameof(treeControl));
            _customizeKey = customizeKey ?? throw new ArgumentNullException(nameof(customizeKey));
            // Starts empty so that ShowColumnSetupDialog has a list to pass even before
            // InitializeColumns succeeds.
            _columnNames = new List<string>();
            // The configuration is read only here, and no other method of this class reloads it.
            LoadColumnSettings();
        }

        /// <summary>
        /// 初始化树状视图列
        /// </summary>
        /// <param name="columnNames">列名集合</param>
        public void InitializeColumns(List<string> columnNames)
        {
            try
            {
                // An empty list throws inside the try. The catch below shows the error and falls
                // back to basic mode, which inserts a single "Name" column 150 wide for a null or
                // empty list.
                if (columnNames == null || columnNames.Count == 0)
                {
                    throw new ArgumentException("列名集合不能为空", nameof(columnNames));
                }

                // Keeps the caller's list itself, which is later handed to the setup dialog.
                _columnNames = columnNames;
                // Columns must exist before visibility is applied, because ApplyColumnVisibility
                // loops over NumberOfColumns.
                CreateColumns(columnNames);
                ApplyColumnVisibility();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Initialize Columns", NXMessageBox.DialogType.Error, ex.ToString());
                // In basic mode at most the first 5 names become columns. For example, 8 names
                // give columns 0 to 4.
                CreateColumns(columnNames, true);
            }
        }

        /// <summary>
        /// 创建列
        /// </summary>
        /// <param name="columnNames"></param>
        /// <param name="isBasicMode"></param>
        private void CreateColumns(List<string> columnNames, bool isBasicMode = false)
        {
            try
            {
                if (columnNames != null && columnNames.Count > 0)
                {
                    // 如果是基础模式，只取前5列
                    var namesToCreate = isBasicMode
                        ? columnNames.Take(5).ToList()
                        : columnNames;

                    // Inserting at 0, 1, 2 and so on keeps the columns in list order. Every column
                    // starts 120 wide, and ApplyColumnConfiguration may override that width later.
                    int columnIndex = 0;
                    foreach (var columnName in namesToCreate)
                    {
                        var title = columnName;
                        var width = 120; // 默认宽度
                        _treeControl.InsertColumn(columnIndex, title, width);
                        columnIndex++;
                    }
                }
                else
                {
                    // 至少创建一列，防止NX崩溃
                    _treeControl.InsertColumn(0, "Name", 150);
                }
            }
            catch
            {
                // 出错时使用最基本的配置
                _treeControl.InsertColumn(0, "Name", 150);
            }
        }

        /// <summary>
        /// 应用列的可见性配置
        /// </summary>
        private void ApplyColumnVisibility()
        {
            try
            {
                // A saved configuration wins. Without one, columns 0 to 4 are shown and the rest
                // are hidden, so 8 columns give 5 visible and 3 hidden.
                if (_columnSettings != null && _columnSettings.Count > 0)
                {
                    ApplyColumnConfiguration(_columnSettings);
                }
                else
                {
                    for (int i = 0; i < _treeControl.NumberOfColumns; i++)
                    {
                        // 默认显示前5列
                        _treeControl.SetColumnVisible(i, i < 5);
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Apply Column Visibility", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 应用列配置
        /// </summary>
        /// <param name="columnSettings"></param>
        private void ApplyColumnConfiguration(List<ColumnInfo> columnSettings)
        {
            try
            {
                // 按照配置重新排序和设置列
                var orderedColumns = columnSettings.OrderBy(c => c.DisplayIndex).ToList();

                // Settings are matched to columns by position after sorting on DisplayIndex, not
                // by name. For example, settings A, B and C with DisplayIndex 2, 0 and 1 retitle
                // columns 0, 1 and 2 as B, C and A. Columns beyond the number of settings are
                // hidden, and settings beyond the number of columns are ignored.
                for (int i = 0; i < _treeControl.NumberOfColumns; i++)
                {
                    if (i < orderedColumns.Count)
                    {
                        var config = orderedColumns[i];

                        // 设置列标题
                        _treeControl.SetColumnTitle(i, config.DisplayName);

                        // 设置列可见性
                        _treeControl.SetColumnVisible(i, config.IsVisible);

                        // 设置列宽度（如果有保存的宽度）
                        if (config.Width > 0)
                        {
                            // A width of 0 or less means no width was saved, so the column keeps
                            // the 120 set in CreateColumns.
                            _treeControl.SetColumnWidth(i, config.Width);
                        }
                    }
                    else
                    {
                        // 超出配置范围的列默认隐藏
                        _treeControl.SetColumnVisible(i, false);
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Apply Column Configuration", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 加载字段设置
        /// </summary>
        private void LoadColumnSettings()
        {
            // Null and an empty list are both treated by the other methods as having no
            // configuration.
            _columnSettings = ColumnConstants.LoadColumnSettings(_customizeKey);
        }

        /// <summary>
        /// 通过显示名称查找属性
        /// </summary>
        /// <param name="targetType"></param>
        /// <param name="displayName"></param>
        /// <returns></returns>
        public PropertyInfo FindPropertyByDisplayName(Type targetType, string displayName)
        {
            try
            {
                if (targetType == null) return null;

                // Only public instance properties are searched, so static and non-public
                // properties never match.
                var properties = targetType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (var property in properties)
                {
                    // 首先尝试从 Multilingual 特性获取中文显示名
                    var multilingualAttr = property.GetCustomAttribute<MultilingualAttribute>();
                    // For each property the Multilingual Chinese name is tried first, then the
                    // property name. The first property matching either one is returned.
                    if (multilingualAttr != null)
                    {
                        // The comparison is exact and case-sensitive, unlike the case-insensitive
                        // title match in FillNodeWithColumnInfoList.
                        if (multilingualAttr.ChineseLanguage == displayName)
                        {
                            return property;
                        }
                    }

                    // 如果没有找到 Multilingual 特性或匹配，直接匹配属性名
                    if (property.Name == displayName)
                    {
                        return property;
                    }
                }

                return null;
            }
            catch
            {
                // Any reflection failure gives null, the same result as finding no match.
                return null;
            }
        }

        /// <summary>
        /// Reads the property's value from the object and formats it as text. Double, float and
        /// decimal values get two decimals, so 3.14159 becomes "3.14". Booleans become 是 or 否, and
        /// all other types use ToString. A null value, a null property or any exception gives "".
        /// </summary>
        public string GetPropertyValue(object obj, PropertyInfo property)
        {
            try
            {
                var value = property.GetValue(obj);
                if (value != null)
                {
                    // 根据属性类型进行格式化
                    if (property.PropertyType == typeof(double))
                        return ((double)value).ToString("F2");
                    if (property.PropertyType == typeof(float))
                        return ((float)value).ToString("F2");
                    if (property.PropertyType == typeof(decimal))
                        return ((decimal)value).ToString("F2");
                    if (property.PropertyType == typeof(int))
                        return value.ToString();
                    if (property.PropertyType == typeof(long))
                        return value.ToString();
                    if (property.PropertyType == typeof(bool))
                        return (bool)value ? "是" : "否";
                    if (property.PropertyType.IsEnum)
                        return value.ToString();

                    return value.ToString();
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 从数据对象提取信息
        /// </summary>
        /// <param name="dataObject">数据对象</param>
        /// <returns>列信息列表</returns>
        public List<ColumnInfo> ExtractDataObjectToColumnInfoList(object dataObject)
        {
            var columnInfoList = new List<ColumnInfo>();
            try
            {
                // A null object gives an empty list, not an error.
                if (dataObject == null) return columnInfoList;

                var objectType = dataObject.GetType();

                // 遍历当前树控件的所有列，根据列标题获取对应的属性值
                if (_columnSettings != null && _columnSettings.Count > 0)
                {
                    // 使用配置的列顺序
                    var visibleColumns = _columnSettings
                        .Where(c => c.IsVisible)
                        .OrderBy(c => c.DisplayIndex)
                        .ToList();

                    // Only visible settings are used, in DisplayIndex order. Each one yields a
                    // ColumnInfo even when no property matches, in which case the value is "".
                    foreach (var config in visibleColumns)
                    {
                        // The display name is tried first and the PropertyName second. Both
                        // lookups accept either a Multilingual Chinese name or a property name.
                        var property = FindPropertyByDisplayName(objectType, config.DisplayName) ?? FindPropertyByDisplayName(objectType, config.PropertyName);

                        string value = "";
                        if (property != null)
                        {
                            value = GetPropertyValue(dataObject, property);
                        }

                        // The configured display name is what FillNodeWithColumnInfoList later
                        // compares with the tree's column titles.
                        var columnInfo = ColumnInfo.CreateDataColumn(config.DisplayName, value);

                        columnInfo.DisplayIndex = config.DisplayIndex;

                        columnInfoList.Add(columnInfo);
                    }
                }
                else
                {
                    // Without a configuration, each tree column title is the lookup key and its
                    // position becomes the DisplayIndex.
                    for (int i = 0; i < _treeControl.NumberOfColumns; i++)
                    {
                        var columnTitle = _treeControl.GetColumnTitle(i);

                        // 查找对应的属性
                        var property = FindPropertyByDisplayName(objectType, columnTitle);

                        string value = "";
                        if (property != null)
                        {
                            value = GetPropertyValue(dataObject, property);
                        }

                        var columnInfo = ColumnInfo.CreateDataColumn(columnTitle, value);
                        columnInfo.DisplayIndex = i;
                        columnInfoList.Add(columnInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // On an error the items collected so far are still returned.
                UI.GetUI().NXMessageBox.Show("Convert Object To Column Info List", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return columnInfoList;
        }

        /// <summary>
        /// 将列表添加获取的属性值作为一个节点并添加至树控件
        /// </summary>
        /// <param name="nodeText">节点文本</param>
        /// <param name="columnInfoList">列表</param>
        public Node CreateAndFillNode(string nodeText, List<ColumnInfo> columnInfoList, Node parentNode = null, Tree.NodeInsertOption insertOption = Tree.NodeInsertOption.Last)
        {
            try
            {
                // A null or empty text is replaced by 未命名节点, so every node has a visible label.
                if (string.IsNullOrEmpty(nodeText)) nodeText = "未命名节点";

                var node = _treeControl.CreateNode(nodeText);
                node.DisplayText = nodeText;

                // The node is in the tree before its column texts are written.
                _treeControl.InsertNode(node, parentNode, null, insertOption);

                // 如果有列信息，填充节点数据
                if (columnInfoList != null && columnInfoList.Count > 0)
                {
                    // A null or empty list leaves the node showing only its node text.
                    FillNodeWithColumnInfoList(node, columnInfoList);
                }

                return node;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Node With Column Info List", NXMessageBox.DialogType.Error, ex.ToString());
                // Returns null on failure, so callers must check the result before using it.
                return null;
            }
        }

        /// <summary>
        /// 使用列信息列表填充节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        /// <param name="columnInfoList">列信息列表</param>
        private void FillNodeWithColumnInfoList(Node node, List<ColumnInfo> columnInfoList)
        {
            try
            {
                // 按列顺序设置节点的各列值
                for (int i = 0; i < _treeControl.NumberOfColumns; i++)
                {
                    // Each tree column title is matched case-insensitively against DisplayName or
                    // PropertyName, and the first ColumnInfo that matches wins. A column with no
                    // match is set to "", which clears any earlier text in it.
                    var columnTitle = _treeControl.GetColumnTitle(i);

                    // 在列信息列表中查找对应的列
                    var matchingColumn = columnInfoList.FirstOrDefault(ci =>
                        ci.DisplayName.Equals(columnTitle, StringComparison.OrdinalIgnoreCase) ||
                        ci.PropertyName.Equals(columnTitle, StringComparison.OrdinalIgnoreCase));

                    if (matchingColumn != null)
                    {
                        // A null DisplayValue is written as an empty string.
                        node.SetColumnDisplayText(i, matchingColumn.DisplayValue ?? "");
                    }
                    else
                    {
                        // 如果没有找到对应的列，设置为空
                        node.SetColumnDisplayText(i, "");
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Fill Node With Column Info List", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 显示列设置对话框
        /// </summary>
        public Response ShowColumnSetupDialog()
        {
            try
            {
                // Passes the current names list, which is still empty if InitializeColumns never
                // stored one. On an exception the method reports Cancel.
                var dialog = new ColumnSetupDialog(_treeControl, _customizeKey, _columnNames);
                var response = dialog.Show();
                return response;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Column Setup", NXMessageBox.DialogType.Error, ex.ToString());
                return Response.Cancel;
            }
        }

        /// <summary>
        /// 保存当前列宽到配置中
        /// </summary>
        public void SaveColumnWidths()
        {
            try
            {
                // With no configuration nothing is saved, so widths persist only for keys that
                // already have settings.
                if (_columnSettings == null || _columnSettings.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < _treeControl.NumberOfColumns; i++)
                {
                    var columnTitle = _treeControl.GetColumnTitle(i);
                    var currentWidth = _treeControl.GetColumnWidth(i);
                    // Matching is by exact, case-sensitive equality of column title and
                    // DisplayName. Columns without a matching setting, and widths of 0 or less,
                    // are skipped.
                    var config = _columnSettings.FirstOrDefault(c => c.DisplayName == columnTitle);

                    if (config != null && currentWidth > 0)
                    {
                        config.Width = currentWidth;
                    }
                }
                // 保存更新后的配置
                SaveColumnSettings();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Save Column Widths", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 保存自定义配置
        /// </summary>
        private void SaveColumnSettings()
        {
            // The whole list, widths included, is written back under the same key it was loaded
            // from.
            ColumnConstants.SaveColumnSettings(_customizeKey, _columnSettings);
        }
    }
}
