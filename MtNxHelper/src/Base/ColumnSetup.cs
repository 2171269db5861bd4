/*
 * Provides a tree context menu with a single column-setting entry, and a Block Styler dialog that
 * lets the user reorder columns and switch them on or off. The dialog keeps a list of ColumnInfo
 * objects, loaded from the store under a customise key or built from supplied names, and maps each
 * tree node it creates to one of those objects. Moves swap DisplayIndex values and then rebuild
 * the whole list, so the node map is rebuilt each time. Apply writes the list back through
 * ColumnConstants, and the column at DisplayIndex 0 is kept visible and is not moved by the
 * buttons.
 */
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.BlockStyler;
using System;

namespace MtNxHelper.Base
{
    /// <summary>
    /// Its values are passed as menu item ids; ColumnSetting converts to 0.
    /// </summary>
    public enum MenuID
    {
        ColumnSetting
    }

    /// <summary>
    /// 树控件列设置功能类
    /// 为树控件提供包含列设置选项的右键菜单
    /// </summary>
    public class ColumnSetup
    {
        /// <summary>
        /// Tree whose right-click menu this object serves; it is set once by the constructor.
        /// </summary>
        Tree treeSetting = null;

        public ColumnSetup(Tree tree)
        {
            treeSetting = tree;
            // Both handlers are registered at construction, so creating the object is enough to
            // give the tree its menu.
            treeSetting.SetOnMenuHandler(OnMenuCallback);
            treeSetting.SetOnMenuSelectionHandler(OnMenuSelectionCallback);
        }

        /// <summary>
        /// 右键菜单回调方法
        /// 创建并显示树控件的右键菜单，包含列设置选项
        /// </summary>
        /// <param name="tree">触发菜单的树控件</param>
        /// <param name="node">右键点击的节点</param>
        /// <param name="columnID">列ID</param>
        public void OnMenuCallback(Tree tree, Node node, int columnID)
        {
            // A fresh menu is built on every right-click, so items never pile up between calls;
            // the node and column arguments are not consulted.
            TreeListMenu treeListMenu = tree.CreateMenu();

            // The item id is the enum value converted to int, which lets OnMenuSelectionCallback
            // cast the id straight back.
            treeListMenu.AddMenuItem(Convert.ToInt32(MenuID.ColumnSetting), BaseRes.ColumnSetting);

            tree.SetMenu(treeListMenu);
        }

        /// <summary>
        /// 菜单选择回调方法
        /// 处理右键菜单中各项功能的点击事件
        /// </summary>
        /// <param name="tree">树控件</param>
        /// <param name="node">节点</param>
        /// <param name="menuItemID">菜单项ID</param>
        public void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            // Any int casts to MenuID without a check, so an unknown id lands in the default
            // branch.
            MenuID id = (MenuID)(menuItemID);

            switch (id)
            {
                case MenuID.ColumnSetting:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 列设置对话框
    /// 提供用户界面来配置树控件的列显示、顺序和可见性
    /// </summary>
    public class ColumnSetupDialog : DialogBase
    {
        /// <summary>
        /// List tree inside this dialog, holding one top-level node per column.
        /// </summary>
        private Tree tree_controlColumns;
        private Button buttonMoveUp;
        private Button buttonMoveDown;
        private Button buttonDefault;
        /// <summary>
        /// Tree whose columns are being configured; only ApplyColumnConfiguration writes to it.
        /// </summary>
        private Tree treeSetting;

        /// <summary>
        /// Working copy of the settings. The move-button logic compares DisplayIndex with Count, so
        /// the indices are expected to run from 0 to Count-1.
        /// </summary>
        private List<ColumnInfo> columnInfos;
        private string _customizeKey;
        /// <summary>
        /// Links each node created by InitializeColumnsList to its column. It is rebuilt on every
        /// refresh because the nodes are recreated.
        /// </summary>
        private Dictionary<Node, ColumnInfo> nodeColumnMapping;
        /// <summary>
        /// Names used to build the default layout; never null after construction.
        /// </summary>
        private List<string> _columnNames;

        /// <summary>
        /// 列设置对话框构造函数
        /// 注意：此时树控件的列可能还未初始化，需要等到dialogShown_cb时再初始化
        /// </summary>
        /// <param name="tree">需要配置的树控件</param>
        /// <param name="customizeKey">自定义配置的键名</param>
        /// <param name="columnNames">初始化的列名</param>
        public ColumnSetupDialog(Tree tree, string customizeKey, List<string> columnNames)
        {
            // The DialogBase constructor has already written the dlx file and created the dialog
            // by the time this body runs.
            treeSetting = tree;
            columnInfos = new List<ColumnInfo>();
            nodeColumnMapping = new Dictionary<Node, ColumnInfo>();
            _customizeKey = customizeKey;
            _columnNames = columnNames ?? new List<string>();

            // Settings are loaded here, before the dialog is shown, so dialogShown_cb finds
            // columnInfos already filled.
            LoadColumnInfos();
        }

        /// <summary>
        /// Layout bytes that DialogBase writes to disk before the dialog is created.
        /// </summary>
        protected override byte[] DlxResource => global::MtDialog.Properties.Resources.ColumnSetupDialog;
        /// <summary>
        /// Its strings replace matching quoted keys in the layout; see DialogBase.UpdataLabelText.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => BaseRes.ResourceManager;

        public override int apply_cb()
        {
            try
            {
                // Only persists the list; the configured tree itself is not changed here.
                SaveColumnSettings();
            }
            catch (System.Exception ex)
            {
                // 应用设置失败
                theUI.NXMessageBox.Show("Column Setup", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Errors are reported in a message box and 0 is returned either way, so ok_cb does not
            // see a failure.
            return 0;
        }

        public override void dialogShown_cb()
        {
            // The list is filled here rather than in initialize_cb, which runs earlier and only
            // looks up the blocks.
            InitDialog();
        }

        private void InitDialog()
        {
            try
            {
                // 初始化对话框（此时树控件已经有列了）
                this.tree_controlColumns.InsertColumn(0, "列名", 200);

                // No row is selected yet, so both moves start disabled until
                // OnColumnSelectCallback enables them.
                buttonMoveUp.Enable = false;
                buttonMoveDown.Enable = false;

                // 加载列配置数据
                InitializeColumnsList();
            }
            catch (System.Exception ex)
            {
                // 初始化失败
                theUI.NXMessageBox.Show("Init Dialog", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        
        public override void initialize_cb()
        {
            try
            {
                // Block names must match the ids in the dlx layout.
                this.tree_controlColumns = (Tree)theDialog.TopBlock.FindBlock("tree_controlColumns");
                this.buttonMoveUp = (Button)theDialog.TopBlock.FindBlock("buttonMoveUp");
                this.buttonMoveDown = (Button)theDialog.TopBlock.FindBlock("buttonMoveDown");
                this.buttonDefault = (Button)theDialog.TopBlock.FindBlock("buttonDefault");

                // Selection drives the move-button state and state changes drive visibility; both
                // look up columns through nodeColumnMapping.
                tree_controlColumns.SetOnSelectHandler(OnColumnSelectCallback);
                tree_controlColumns.SetOnStateChangeHandler(OnStateChangeCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 加载列信息配置
        /// 优先从配置文件加载，如果加载失败或没有配置则使用默认配置
        /// </summary>
        private void LoadColumnInfos()
        {
            try
            {
                // A non-empty stored list replaces the working list as a whole, including its
                // DisplayIndex and visibility values.
                var loadedSettings = LoadColumnSettings();
                if (loadedSettings != null && loadedSettings.Count > 0)
                {
                    // 使用已加载的配置
                    columnInfos = loadedSettings;
                }
                else
                {
                    // 使用默认配置
                    LoadDefaultColumnInfos();
                }
            }
            catch (Exception)
            {
                // 加载配置失败
                LoadDefaultColumnInfos();
            }
        }

        /// <summary>
        /// 加载默认列配置
        /// 前面的列设置为显示，后面的列设置为隐藏
        /// </summary>
        private void LoadDefaultColumnInfos()
        {
            // Rebuilds from _columnNames alone, discarding any loaded or edited settings.
            columnInfos.Clear();
            // With seven names, DisplayIndex runs 0 to 6 in name order, the first five columns are
            // visible and the last two hidden; with no names the list stays empty.
            for (int i = 0; i < _columnNames.Count; i++)
            {
                // 前5列显示（索引0-4），其余隐藏
                bool visible = (i == 0 || i < 5);
                var columnInfo = new ColumnInfo
                {
                    PropertyName = _columnNames[i],
                    DisplayName = _columnNames[i],
                    IsVisible = visible,
                    Width = ColumnConstants.DefaultColumnWidth,
                    DisplayIndex = i
                };
                columnInfos.Add(columnInfo);
            }
        }

        /// <summary>
        /// 初始化列表显示，根据columnInfo数据填充树控件
        /// </summary>
        private void InitializeColumnsList()
        {
            try
            {
                // 清空树控件
                while(tree_controlColumns.RootNode != null)
                {
                    // Deleting the current root over and over removes every top-level node,
                    // because the next one then becomes the root.
                    tree_controlColumns.DeleteNode(tree_controlColumns.RootNode);
                }

                // The old nodes are gone, so their map entries would never match again.
                nodeColumnMapping.Clear();

                // 按照显示顺序排序
                var sortedColumns = columnInfos.OrderBy(c => c.DisplayIndex).ToList();

                // OrderBy keeps the list's own order for equal DisplayIndex values, so ties appear
                // in stored order.
                foreach (var co in sortedColumns)
                {
                    // 创建节点
                    var node = tree_controlColumns.CreateNode(co.DisplayName);
                    // Each node is added at the top level after the previous one, so list order
                    // equals DisplayIndex order.
                    tree_controlColumns.InsertNode(node, null, null, Tree.NodeInsertOption.Last);
                    node.DisplayText = co.DisplayName;
             
                    // The column at DisplayIndex 0 is always checked and made visible, even if a
                    // stored setting hid it.
                    if (co.DisplayIndex == 0)
                    {
                        node.SetState(2); // 强制选中状态
                        co.IsVisible = true;
                    }
                    else
                    {
                        // 根据列的可见性设置检查状态
                        node.SetState(co.IsVisible ? 2 : 1); // State.Checked : State.Unchecked
                    }

                    // 存储映射关系
                    nodeColumnMapping[node] = co;
                }
            }
            catch (Exception ex)
            {
                // 初始化列表错误
                theUI.NXMessageBox.Show("Initialize Columns", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonMoveUp)
                {
                    MoveSelectedColumnUp();
                }
                else if (block == buttonMoveDown)
                {
                    MoveSelectedColumnDown();
                }
                else if (block == buttonDefault)
                {
                    // 加载默认配置
                    LoadDefaultColumnInfos();
                    // Rebuild at once so the tree shows the reset layout; nothing is saved until
                    // apply.
                    InitializeColumnsList();
                }
            }
            catch (System.Exception ex)
            {
                // 更新回调错误
                theUI.NXMessageBox.Show("Column Setup", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 树控件选择事件回调
        /// </summary>
        public void OnColumnSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // A deselection, or a node not in the map, disables both moves.
                if (selected && nodeColumnMapping.TryGetValue(node, out ColumnInfo selectedColumn))
                {
                    // 更新移动按钮的启用状态
                    if (selectedColumn.DisplayIndex == 0)
                    {
                        // The column at index 0 is locked in first place, so it can move neither
                        // way.
                        buttonMoveUp.Enable = false;
                        buttonMoveDown.Enable = false; // 第一列不能下移
                    }
                    else if (selectedColumn.DisplayIndex == 1)
                    {
                        // Moving up from index 1 would swap with the locked first column, so only
                        // down is allowed.
                        buttonMoveUp.Enable = false; // 第二列不能上移
                        buttonMoveDown.Enable = true;
                    }
                    else
                    {
                        buttonMoveUp.Enable = true;
                        // Down is off for the last position: with six columns, index 5 gives 5 <
                        // 5, which is false.
                        buttonMoveDown.Enable = selectedColumn.DisplayIndex < columnInfos.Count - 1;
                    }
                }
                else
                {
                    buttonMoveUp.Enable = false;
                    buttonMoveDown.Enable = false;
                }
            }
            catch (System.Exception ex)
            {
                // 选择事件错误
                theUI.NXMessageBox.Show("Column Select", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 树控件状态改变事件回调
        /// 同步节点的选中状态与列的可见性
        /// </summary>
        public void OnStateChangeCallback(Tree tree, Node node, int state)
        {
            try
            {
                // Nodes not in the map are ignored.
                if (nodeColumnMapping.TryGetValue(node, out ColumnInfo columnInfo))
                {
                    // 第一列（部件名称列）不可关闭
                    if (columnInfo.DisplayIndex == 0)
                    {
                        // 强制第一列保持选中状态
                        node.SetState(2); // State.Checked
                        // Visibility is reset as well, so the first column stays shown whatever
                        // state the change reported.
                        columnInfo.IsVisible = true;
                    }
                    else
                    {
                        // A node found in state 1 is set to 2 and its column shown; any other
                        // state sets it to 1 and hides the column.
                        bool isChecked = node.GetState() == 1;
                        // 状态改变导致的列显示/隐藏（其他列）
                        if (isChecked)
                        {
                            node.SetState(2);
                            columnInfo.IsVisible = true;
                        }
                        else
                        {
                            node.SetState(1);
                            columnInfo.IsVisible = false;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // 状态改变错误
                theUI.NXMessageBox.Show("State Change", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 向上移动选中的列
        /// </summary>
        private void MoveSelectedColumnUp()
        {
            try
            {
                // Only the first selected node moves.
                var selectedNodes = tree_controlColumns.GetSelectedNodes();
                if (selectedNodes.Length > 0)
                {
                    var currentNode = selectedNodes[0];
                    var previousNode = currentNode.PreviousNode;

                    // The topmost node has no previous node, so nothing happens for it.
                    if (previousNode != null &&
                        nodeColumnMapping.TryGetValue(currentNode, out ColumnInfo currentColumnInfo) &&
                        nodeColumnMapping.TryGetValue(previousNode, out ColumnInfo previousColumnInfo))
                    {
                        // 交换显示索引
                        int tempIndex = currentColumnInfo.DisplayIndex;
                        // Only the two DisplayIndex values swap: current 3 and previous 2 become 2
                        // and 3. The list is then rebuilt from those values and the moved column
                        // is reselected.
                        currentColumnInfo.DisplayIndex = previousColumnInfo.DisplayIndex;
                        previousColumnInfo.DisplayIndex = tempIndex;

                        // 重新初始化列表以反映新的排序
                        InitializeColumnsList();

                        // 重新选中移动后的列
                        SelectNodeByDisplayText(currentColumnInfo.DisplayName);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // 向上移动错误
                theUI.NXMessageBox.Show("Move Up", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 向下移动选中的列
        /// </summary>
        private void MoveSelectedColumnDown()
        {
            try
            {
                var selectedNodes = tree_controlColumns.GetSelectedNodes();
                if (selectedNodes.Length > 0)
                {
                    var currentNode = selectedNodes[0];
                    var nextNode = currentNode.NextNode;

                    // The last node has no next node, so nothing happens for it.
                    if (nextNode != null &&
                        nodeColumnMapping.TryGetValue(currentNode, out ColumnInfo currentColumnInfo) &&
                        nodeColumnMapping.TryGetValue(nextNode, out ColumnInfo nextColumnInfo))
                    {
                        // 交换显示索引
                        int tempIndex = currentColumnInfo.DisplayIndex;
                        // Mirror of the move up: current 2 and next 3 become 3 and 2.
                        currentColumnInfo.DisplayIndex = nextColumnInfo.DisplayIndex;
                        nextColumnInfo.DisplayIndex = tempIndex;

                        // 重新初始化列表以反映新的排序
                        InitializeColumnsList();

                        // 重新选中移动后的列
                        SelectNodeByDisplayText(currentColumnInfo.DisplayName);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // 向下移动错误
                theUI.NXMessageBox.Show("Move Down", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 根据显示文本选中节点
        /// </summary>
        private void SelectNodeByDisplayText(string displayText)
        {
            try
            {
                // Walks the top-level nodes only, from the root along NextNode, which matches how
                // InitializeColumnsList inserts them.
                var rootNode = tree_controlColumns.RootNode;
                while (rootNode != null)
                {
                    // Matching is by title, so if two columns share a DisplayName the first in
                    // list order is selected.
                    if (rootNode.DisplayText == displayText)
                    {
                        tree_controlColumns.SelectNode(rootNode, false, false);
                        break;
                    }
                    rootNode = rootNode.NextNode;
                }
            }
            catch (System.Exception ex)
            {
                // 选中节点错误
                theUI.NXMessageBox.Show("Select Node", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 保存列设置 - 使用通用客户配置服务
        /// </summary>
        private void SaveColumnSettings()
        {
            // Saves the working list as it stands, including hidden columns and their DisplayIndex
            // values.
            ColumnConstants.SaveColumnSettings(_customizeKey, columnInfos);
        }

        /// <summary>
        /// 加载列设置 - 使用通用客户配置服务
        /// </summary>
        private List<ColumnInfo> LoadColumnSettings()
        {
            // Returns an empty list, not null, when nothing is stored or loading fails.
            return ColumnConstants.LoadColumnSettings(_customizeKey);
        }

        /// <summary>
        /// 应用列设置到树控件
        /// </summary>
        private void ApplyColumnSettings()
        {
            // Hidden columns are dropped and the rest are sorted by DisplayIndex before being
            // placed on the tree.
            try
            {
                // 只处理可见的列，并保持正确的顺序
                var visibleColumns = columnInfos.Where(c => c.IsVisible).OrderBy(c => c.DisplayIndex).ToList();

                // 应用设置到树控件
                ApplyColumnConfiguration(visibleColumns);
            }
            catch (System.Exception ex)
            {
                // 应用列设置错误
                theUI.NXMessageBox.Show("Apply Settings", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 应用列配置到树控件
        /// </summary>
        private void ApplyColumnConfiguration(List<ColumnInfo> columnSettings)
        {
            try
            {
                // Returns without change when there is no tree or no settings.
                if (treeSetting == null || columnSettings == null) return;

                // 按显示索引排序后应用设置
                var sortedSettings = columnSettings.OrderBy(c => c.DisplayIndex).ToList();

                // 设置列的标题和可见性
                for (int i = 0; i < treeSetting.NumberOfColumns; i++)
                {
                    // Settings fill tree columns by position, not by PropertyName. With eight tree
                    // columns and five settings, columns 0 to 4 take those titles and columns 5 to
                    // 7 are hidden.
                    if (i < sortedSettings.Count)
                    {
                        var setting = sortedSettings[i];

                        // 设置列标题
                        treeSetting.SetColumnTitle(i, setting.DisplayName);

                        // 设置列可见性
                        treeSetting.SetColumnVisible(i, setting.IsVisible);
                    }
                    else
                    {
                        // 隐藏多余的列
                        treeSetting.SetColumnVisible(i, false);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // 应用列配置错误
                theUI.NXMessageBox.Show("Apply Column Configuration", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
