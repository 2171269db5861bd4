/*
 * Runs an NX Block Styler dialog for managing CAM tool libraries, with the libraries in a left
 * tree and the tools of the selected library in a right tree. Two dictionaries link tree nodes to
 * data: ToolLibraryDataDict maps library nodes to ToolLibraryData, and ToolDataDict maps tool
 * nodes to Tool objects. CurrentData and CurrentToolData hold the selection, and every button
 * handler reads them. The selection callbacks set those fields and rebuild the tool tree, while
 * update_cb sends each button press to a handler that changes a library or tool, rebuilds the
 * tree, saves and reselects. initialize_cb must run first to find the blocks, then dialogShown_cb
 * builds the columns and loads the libraries.
 */
using MtDialog.Properties;
using MtEntity.CAM;
using MtImsLibrary;
using MtNxHelper.Base;
using MtNxHelper.PublicDialog;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Selection;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Button = NXOpen.BlockStyler.Button;

namespace MtNxHelper.CAM
{
    /// <summary>
    /// Overrides the DialogBase callbacks. The block fields below are assigned only in
    /// initialize_cb, so every handler that uses them depends on that callback having run first.
    /// </summary>
    public class ToolLibraryDialog : DialogBase
    {
        #region Services 自定义属性

        //自定义属性保存
        public const string customizeKey = "b140a222-230a-4d62-ba10-97ff9c44e1e6";



        #endregion

        #region class member

        /// <summary>
        /// Created in InitDialog from the tool tree and customizeKey, and it builds the tool tree's
        /// columns and nodes. It stays null until dialogShown_cb runs, which is why apply_cb, ok_cb
        /// and RefreshToolsView call it through the null-conditional operator.
        /// </summary>
        public ColumnManager columnManager;

        #endregion

        #region UI
        /// <summary>
        /// Dialog layout bytes, taken from the ToolLibraryDialog entry of the MtDialog resources
        /// and returned to DialogBase through this override.
        /// </summary>
        protected override byte[] DlxResource => Resources.ToolLibraryDialog;

        /// <summary>
        /// Tells the caller how the dialog closed. dialogShown_cb sets it to Ok by default, and the
        /// tool tree's context menu item sets it to ColumnSetting just before closing.
        /// </summary>
        public ToolLibraryDialogResultEnum ToolLibraryDialogResult { get; set; }

        /// <summary>
        /// 刀具库数据保存,key为刀具库Node
        /// </summary>
        public Dictionary<Node, ToolLibraryData> ToolLibraryDataDict { get; set; }
        
        /// <summary>
        /// 刀具数据保存，key为刀具Node
        /// </summary>
        public Dictionary<Node, Tool> ToolDataDict { get; set; }

        /// <summary>
        /// 当前选中的刀具库
        /// </summary>
        public ToolLibraryData CurrentData { get; set; }
        
        /// <summary>
        /// 当前选中的刀具数据
        /// </summary>
        public Tool CurrentToolData { get; set; }

        // NXOpen.BlockStyler UI块属性
        private ScrolledWindow scrolledWindowLeft;
        /// <summary>
        /// Left tree with one root-level node per library; each node is a key of
        /// ToolLibraryDataDict until RefreshLibraryView replaces it.
        /// </summary>
        private global::NXOpen.BlockStyler.Tree tree_controlLibrary;
        private global::NXOpen.BlockStyler.Button buttonNew;
        private global::NXOpen.BlockStyler.Button buttonDelete;
        private global::NXOpen.BlockStyler.Button buttonCopy;
        private global::NXOpen.BlockStyler.Button buttonRename;
        private global::NXOpen.BlockStyler.Button buttonImport;
        private global::NXOpen.BlockStyler.Button buttonExport;
        private global::NXOpen.BlockStyler.ScrolledWindow scrolledWindowRight;
        /// <summary>
        /// Right tree of the current library's tools, filled through columnManager; each node is a
        /// key of ToolDataDict until the next RefreshToolsView or ClearToolsView.
        /// </summary>
        public global::NXOpen.BlockStyler.Tree tree_controlTools;
        private global::NXOpen.BlockStyler.Toggle togglePreview;
        private global::NXOpen.BlockStyler.Button buttonAddTool;
        private global::NXOpen.BlockStyler.Button buttonModifyTool;
        private global::NXOpen.BlockStyler.Button buttonCopyTool;
        private global::NXOpen.BlockStyler.Button buttonRenameTool;
        private global::NXOpen.BlockStyler.Button buttonDeleteTool;
        private global::NXOpen.BlockStyler.Button buttonCreateTool;
        private global::NXOpen.BlockStyler.Button buttonCuttingParameters;
        private global::NXOpen.BlockStyler.Button buttonImportFromNx;
        private global::NXOpen.BlockStyler.Button buttonCreateToNx;
        /// <summary>
        /// Resource manager for ToolLibraryRes, the same resource set the message boxes in this
        /// class take their captions and texts from.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => ToolLibraryRes.ResourceManager;

        // 构造函数，用于初始化私有字段的默认值。
        public ToolLibraryDialog()
        {
            // Both maps are created here so they exist before any callback touches them.
            // RefreshLibraryView later replaces ToolLibraryDataDict with a new instance, while
            // ToolDataDict is only cleared and refilled.
            ToolLibraryDataDict = new Dictionary<Node, ToolLibraryData>();
            ToolDataDict = new Dictionary<Node, Tool>();
            // No library or tool is selected until a selection callback or SelectFirstTool sets
            // these fields.
            CurrentData = null;
            CurrentToolData = null;
        }
        /// <summary>
        /// Apart from the column width save, Apply changes nothing. Library and tool data are not
        /// saved here, because each handler below saves its own library after every change.
        /// </summary>
        public override int apply_cb()
        {
            // Returning 0 keeps the dialog open after Apply; a failure to save widths is reported
            // but never blocks the dialog.
            try
            {
                // 保存列宽设置
                columnManager?.SaveColumnWidths();
            }
            catch (Exception ex)
            {
                // 记录错误但不阻止关闭
                theUI.NXMessageBox.Show("保存列宽", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Same width save as apply_cb. No library data is written on OK, since each library change
        /// has already been written by its own handler.
        /// </summary>
        public override int ok_cb()
        {
            try
            {
                // 保存列宽设置
                columnManager?.SaveColumnWidths();
            }
            catch (Exception ex)
            {
                // 记录错误但不阻止关闭
                theUI.NXMessageBox.Show("保存列宽", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Width saving is attempted before the base class closes the dialog, and an error
            // there does not stop the close.
            return base.ok_cb();
        }
        public override void dialogShown_cb()
        {
            // Ok is the default result; it is overwritten only when the column settings menu item
            // is chosen.
            ToolLibraryDialogResult = ToolLibraryDialogResultEnum.Ok;
            InitDialog();
            // InitDialog must run first, because LoadLibrarys fills the tool tree through
            // columnManager, which InitDialog creates.
            LoadLibrarys();
        }

        /// <summary>
        /// Looks up each block by its name in the dlx layout. If a lookup or cast throws, the error
        /// is shown here and every field after that point stays unassigned.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // 获取UI控件引用并存储在字段中以备更新回调使用
                scrolledWindowLeft = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowLeft");
                tree_controlLibrary = (Tree)theDialog.TopBlock.FindBlock("tree_controlLibrary");
                buttonNew = (Button)theDialog.TopBlock.FindBlock("buttonNew");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonCopy = (Button)theDialog.TopBlock.FindBlock("buttonCopy");
                buttonRename = (Button)theDialog.TopBlock.FindBlock("buttonRename");
                buttonImport = (Button)theDialog.TopBlock.FindBlock("buttonImport");
                buttonExport = (Button)theDialog.TopBlock.FindBlock("buttonExport");
                scrolledWindowRight = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowRight");
                tree_controlTools = (Tree)theDialog.TopBlock.FindBlock("tree_controlTools");
                togglePreview = (Toggle)theDialog.TopBlock.FindBlock("togglePreview");
                buttonAddTool = (Button)theDialog.TopBlock.FindBlock("buttonAddTool");
                buttonModifyTool = (Button)theDialog.TopBlock.FindBlock("buttonModifyTool");
                buttonCopyTool = (Button)theDialog.TopBlock.FindBlock("buttonCopyTool");
                buttonRenameTool = (Button)theDialog.TopBlock.FindBlock("buttonRenameTool");
                buttonDeleteTool = (Button)theDialog.TopBlock.FindBlock("buttonDeleteTool");
                buttonCreateTool = (Button)theDialog.TopBlock.FindBlock("buttonCreateTool");
                buttonCuttingParameters = (Button)theDialog.TopBlock.FindBlock("buttonCuttingParameters");
                buttonImportFromNx = (Button)theDialog.TopBlock.FindBlock("buttonImportFromNx");
                buttonCreateToNx = (Button)theDialog.TopBlock.FindBlock("buttonCreateToNx");

                // 设置回调
                tree_controlLibrary.SetOnSelectHandler(OnLibrarySelectCallback);
                // These handlers are registered in initialize_cb, so the tree controls must exist
                // in the dlx resource under these exact block names or the cast and registration
                // fail.
                tree_controlTools.SetOnSelectHandler(OnToolSelectCallback);
                tree_controlTools.SetOnMenuHandler(OnMenuCallback);
                tree_controlTools.SetOnMenuSelectionHandler(OnMenuSelectionCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Builds the tool tree's context menu each time it is requested, with a single item whose
        /// ID is MenuID.ColumnSetting. The node and column are ignored, so every row gets the same
        /// menu, and OnMenuSelectionCallback casts the ID back to MenuID.
        /// </summary>
        public void OnMenuCallback(Tree tree, Node node, int columnID)
        {
            // 创建渲染菜单
            TreeListMenu Menu = tree.CreateMenu();
            Menu.AddMenuItem(Convert.ToInt32(MenuID.ColumnSetting), BaseRes.ColumnSetting);
            // Index 0 is the first item added, which is the column settings entry above.
            Menu.SetItemIcon(0, "Mt_Parameter");

            //设置渲染菜单
            tree.SetMenu(Menu);
        }
        /// <summary>
        /// Maps the chosen item ID back to MenuID; any ID other than ColumnSetting falls through
        /// the switch and does nothing.
        /// </summary>
        public void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            MenuID menuID = (MenuID)menuItemID;
            switch (menuID)
            {
                case MenuID.ColumnSetting:
                    {
                        try
                        {
                            // The result tells the caller that the column settings were requested;
                            // PerformOK closes the dialog through ok_cb, which saves the column
                            // widths first.
                            ToolLibraryDialogResult = ToolLibraryDialogResultEnum.ColumnSetting;
                            theDialog.PerformOK();
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Dispatches by comparing the changed block with the stored block fields. Exceptions from
        /// every branch are caught and shown, and the method always returns 0 whatever the branch
        /// did.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonNew)
                {
                    // 新建刀具库
                    string name = InputStringDialog.GetString(ToolLibraryRes.Input_Tools_Library_Name, "Library1");
                    // An empty or null name from the prompt ends the branch with no change; the
                    // prompt's default text is Library1.
                    if (!string.IsNullOrEmpty(name))
                    {
                        // 检查名称是否已存在
                        if (!IsValidLibraryName(name))
                        {
                            // The duplicate check ignores case, so a name such as library1 is
                            // rejected when Library1 already exists.
                            theUI.NXMessageBox.Show(ToolLibraryRes.Input_Tools_Library_Name, NXMessageBox.DialogType.Error, $"刀具库名称'{name}'已存在");
                            return 0;
                        }

                        // The new library starts with an empty Tools list, because AddNewTool
                        // reads Tools.Count without a null check.
                        ToolLibrary library = new ToolLibrary
                        {
                            Name = name,
                            Tools = new List<Tool>()
                        };

                        // 创建库数据对象
                        ToolLibraryData libraryData = new ToolLibraryData(library);
                        
                        // 保存为xml文件
                        libraryData.SaveLibrary();

                        // 添加到视图中
                        Node newNode = AddLibraryToView(library);
                        // The node is bound in ToolLibraryDataDict before the select callback
                        // runs, because the callback ignores any node that is not a key of that
                        // dictionary.
                        if (newNode != null)
                        {
                            // 为新节点绑定数据
                            ToolLibraryDataDict[newNode] = libraryData;
                            // The callback is called directly with selected set to true. It sets
                            // CurrentData to the new library, rebuilds the tool tree (empty for a
                            // new library) and updates the buttons.
                            OnLibrarySelectCallback(tree_controlLibrary, newNode, 0, true);
                        }

                        // 刷新工具库树显示所有工具库并选择当前操作的刀具库
                        RefreshToolsView();
                    }
                }
                else if (block == buttonDelete)
                {
                    // 删除选中的刀具库
                    if (CurrentData != null)
                    {
                        // 执行删除操作
                        bool deleteResult = DeleteLibrary(CurrentData);
                        // The dictionary entry is found by matching CurrentData by reference.
                        // FirstOrDefault gives a pair whose Key is null when nothing matches, and
                        // the check below handles that case.
                        if (deleteResult)
                        {
                            // 从字典中移除已删除的刀具库
                            var nodeToRemove = ToolLibraryDataDict.FirstOrDefault(kvp => kvp.Value == CurrentData).Key;
                            if (nodeToRemove != null)
                            {
                                ToolLibraryDataDict.Remove(nodeToRemove);
                            }

                            // 清空当前选中项并刷新UI
                            CurrentData = null;
                            
                            // With CurrentData now null, RefreshLibraryView finds no previous name
                            // and selects the first remaining node. RefreshToolsView then empties
                            // the tool tree and disables the library and tool buttons.
                            RefreshLibraryView();
                            RefreshToolsView();
                            SelectFirstLibrary();
                        }
                    }
                }
                else if (block == buttonCopy)
                {
                    // 复制选中的刀具库
                    if (CurrentData != null)
                    {
                        // The default name appends _Copy to the current one, so Mill_Lib is
                        // offered as Mill_Lib_Copy. The name check passes no excluded library, so
                        // keeping the source's own name is rejected as a duplicate.
                        string newName = InputStringDialog.GetString(ToolLibraryRes.Input_New_Library_Name, CurrentData.ToolLibrary.Name + "_Copy");
                        if (!string.IsNullOrEmpty(newName))
                        {
                            // 检查名称是否已存在
                            if (!IsValidLibraryName(newName))
                            {
                                theUI.NXMessageBox.Show(ToolLibraryRes.Copy_Library, NXMessageBox.DialogType.Error, $"刀具库名称'{newName}'已存在");
                                return 0;
                            }

                            // 创建库数据对象
                            ToolLibraryData copiedLibraryData = CopyLibraryData(CurrentData, newName);
                            // CopyLibraryData returns null when the source has no ToolLibrary or
                            // when copying throws; in that case nothing is saved or added to the
                            // tree.
                            if (copiedLibraryData != null)
                            {
                                // 保存为xml文件
                                copiedLibraryData.SaveLibrary();

                                // 添加到视图中
                                Node newNode = AddLibraryToView(copiedLibraryData.ToolLibrary);
                                // The copy is bound before the select callback for the same reason
                                // as in the new-library branch, so the callback can find it in the
                                // dictionary.
                                if (newNode != null)
                                {
                                    // 为新节点绑定数据
                                    ToolLibraryDataDict[newNode] = copiedLibraryData;
                                    OnLibrarySelectCallback(tree_controlLibrary, newNode, 0, true);
                                }

                                // 刷新工具树显示所有工具库并选择当前操作的刀具库
                                RefreshToolsView();
                            }
                        }
                    }
                }
                else if (block == buttonRename)
                {
                    // 重命名选中的刀具库
                    if (CurrentData != null)
                    {
                        // The prompt starts with the current name, and the check below rejects an
                        // exact match. A change of case alone, such as Lib1 to lib1, passes both
                        // checks, because IsValidLibraryName skips CurrentData.
                        string newName = InputStringDialog.GetString(ToolLibraryRes.Input_New_Library_Name_Rename, CurrentData.ToolLibrary.Name);
                        if (!string.IsNullOrEmpty(newName) )
                        {
                            // An unchanged name is rejected before the duplicate check, because
                            // IsValidLibraryName excludes CurrentData and would accept it.
                            if(newName==CurrentData.ToolLibrary.Name)
                            {
                                theUI.NXMessageBox.Show(ToolLibraryRes.Rename_Library, NXMessageBox.DialogType.Error, $"相同名称不允许");
                                return 0;
                            }
                            // 检查名称是否已存在
                            if (!IsValidLibraryName(newName, CurrentData))
                            {
                                theUI.NXMessageBox.Show(ToolLibraryRes.Rename_Library, NXMessageBox.DialogType.Error, $"刀具库名称'{newName}'已存在");
                                return 0;
                            }

                            // 重命名刀具库
                            RenameLibrary(CurrentData, newName);

                            // 触发回调事件
                            RefreshLibraryView();
                        }
                    }
                }
                else if (block == buttonImport)
                {
                    // 导入excel文件
                    ToolLibraryData libraryData = new ToolLibraryData();
                    // The library is saved and added even when InputExcel leaves it empty, so
                    // cancelling the import still goes on to the save and add steps.
                    libraryData.InputExcel();

                    // 保存为xml文件
                    libraryData.SaveLibrary();

                    // 添加库到视图
                    Node node = AddLibraryToView(libraryData.ToolLibrary);
                    // AddLibraryToView returns null when the library is null or the tree insert
                    // fails; in that case the data is not kept.
                    if (node != null)
                    {
                        // 为新节点绑定数据
                        ToolLibraryDataDict[node] = libraryData;
                    }

                    // 刷新视图
                    RefreshLibraryView();
                }
                else if (block == buttonExport)
                {
                    // 导出到excel文件
                    if (CurrentData != null)
                    {
                        // With no library selected, an empty ToolLibraryData is exported instead,
                        // which serves as an empty template.
                        CurrentData.ExportExcel();
                    }
                    else
                    {
                        // 创建一个空的ToolLibraryData用于导出空模板
                        ToolLibraryData libraryData = new ToolLibraryData();
                        // A fresh ToolLibraryData is created for each export, so nothing from an
                        // earlier library reaches the template.
                        libraryData.ExportExcel();
                    }
                }
                else if (block == togglePreview)
                {
                    // 预览开关
                    bool isPreviewEnabled = togglePreview.GetProperties().GetLogical("Value");
                }
                else if (block == buttonAddTool)
                {
                    // 新建一把刀
                    AddNewTool();
                }
                else if (block == buttonModifyTool)
                {
                    // 修改刀具数据
                    ModifySelectedTool();
                }
                else if (block == buttonCopyTool)
                {
                    // 复制当前选中的刀
                    CopySelectedTool();
                }
                else if (block == buttonRenameTool)
                {
                    // 重命名刀具
                    RenameSelectedTool();
                }
                else if (block == buttonDeleteTool)
                {
                    // 删除一把刀具
                    DeleteSelectedTool();
                }
                else if (block == buttonCreateTool)
                {
                    // 使用该刀具在NX中创建刀具
                    CreateSelectedToolInNX();
                }
                else if (block == buttonCuttingParameters)
                {
                }
                else if (block == buttonCreateToNx)
                {
                    // 创建到NX
                    if (CurrentToolData!=null && CurrentData?.ToolLibrary!=null)
                    {
                        // Only the single selected tool is passed on, wrapped in a one-item list.
                        CurrentData.CreateToolToNx(new List<Tool> { CurrentToolData });
                    }
                }
                else if( block == buttonImportFromNx)
                {
                    // 从nx中创刀库
                    ImportToolsFromNX();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        private void ImportToolsFromNX()
        {
        }

        #endregion
       
        #region UI control callback-------------------------- -------------------------- -------------------------- 

        #region 初始化
        /// <summary>
        /// 初始化对话框
        /// </summary>
        private void InitDialog()
        {
            // The library tree gets one column of width 200. The tool tree's columns are built by
            // columnManager, which is created here and bound to customizeKey.
            try
            {
                // 初始化左侧工具库树视图
                tree_controlLibrary.InsertColumn(0, "刀具库", 200);

                // 初始化右侧刀具树视图
                columnManager = new ColumnManager(tree_controlTools, customizeKey);
                // Column names come from Tool's public instance properties, so adding or removing
                // a property on Tool changes the columns of the tool tree.
                List<String> columnName = GetToolColumnNames();
                // InitializeColumns receives the header texts in the same order that
                // GetToolColumnNames produced them.
                columnManager.InitializeColumns(columnName);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Init_Dialog, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 通过反射Tool的属性获取列名
        /// </summary>
        /// <returns>列名列表</returns>
        private List<string> GetToolColumnNames()
        {
            // Builds one header per public instance property of Tool, using the Chinese text from
            // MultilingualAttribute where it is present. If reflection throws partway through, the
            // headers already collected are kept and the five fallback headers are appended after
            // them.
            List<string> columnNames = new List<string>();
            try
            {
                Type toolType = typeof(Tool);
                var properties = toolType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                
                foreach (var property in properties)
                {
                    // 尝试获取MultilingualAttribute特性获取主来源的语法翻译
                    var multilingualAttr = property.GetCustomAttribute<MultilingualAttribute>();
                    // The Chinese label from MultilingualAttribute is used when present; otherwise
                    // the raw property name becomes the column header.
                    string displayName = multilingualAttr?.ChineseLanguage ?? property.Name;
                    // Headers are added in the order GetProperties returned the properties, one
                    // for each property and with no filtering.
                    columnNames.Add(displayName);
                }
            }
            catch
            {
                // 本地化失败，回退到默认列名
                columnNames.AddRange(new[] { "名称", "类型", "刀号", "直径", "长度" });
            }
            
            return columnNames;
        }
      
        #endregion

        #region 左列方法
        /// <summary>
        /// 从文件夹中加载所有的刀具库
        /// </summary>

        private void LoadLibrarys()
        {
            try
            {
                // Each library from CamResourceManager.LoadToolLibraries is wrapped in a new
                // ToolLibraryData. The nodes created in the loop below are discarded again by
                // RefreshLibraryView, which rebuilds the whole tree from the dictionary.
                List<ToolLibrary> libraries = CamResourceManager.LoadToolLibraries();


                // The map is cleared before the tree so that no entry outlives its node.
                ToolLibraryDataDict.Clear();

                // 清空当前的树显示
                while (tree_controlLibrary.RootNode != null)
                {
                    // The current root is deleted repeatedly until RootNode is null, which empties
                    // the tree whatever its size.
                    tree_controlLibrary.DeleteNode(tree_controlLibrary.RootNode);
                }

                // 将每个刀具库添加到树形控件中
                foreach (ToolLibrary library in libraries)
                {
                    // 创建刀具库数据对象
                    ToolLibraryData libraryData = new ToolLibraryData(library);

                    // 创建树节点并保持原始刀具名以作为key
                    Node libraryNode = tree_controlLibrary.CreateNode(library.Name);
                    // DisplayText is what GetCurrentLibraryName later reads back as the library
                    // name, so it has to equal ToolLibrary.Name.
                    libraryNode.DisplayText = library.Name;

                    // 将节点插入到树形控件中
                    tree_controlLibrary.InsertNode(libraryNode, null, null, Tree.NodeInsertOption.Last);

                    // 将节点与刀具库数据关联
                    ToolLibraryDataDict[libraryNode] = libraryData;
                }
                // 刷新工具库树
                RefreshLibraryView();
                // On the first call from dialogShown_cb, CurrentData is still null, so this leaves
                // the tool tree empty and only sets the button states.
                RefreshToolsView();

                // The library selection comes before the tool selection, because SelectFirstTool
                // reads the tool tree, which depends on the current library.
                SelectFirstLibrary();
                SelectFirstTool();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Load_Libraries, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    
        /// <summary>
        /// 添加刀具库到视图
        /// </summary>
        /// <param name="library">要添加的刀具库</param>
        private Node AddLibraryToView(ToolLibrary library)
        {
            // A null library returns null without touching the tree. Otherwise the node is
            // appended last and selected, but CurrentData is left alone; callers bind the node in
            // ToolLibraryDataDict themselves and, for new and copied libraries, call
            // OnLibrarySelectCallback.
            try
            {
                if (library != null)
                {
                    // 创建树节点并保持原始刀具库名以作为key
                    Node libraryNode = tree_controlLibrary.CreateNode(library.Name);
                    libraryNode.DisplayText = library.Name;

                    // 将节点插入到树形控件中
                    tree_controlLibrary.InsertNode(libraryNode, null, null, Tree.NodeInsertOption.Last);

                    // 选型树中新创建的节点
                    tree_controlLibrary.SelectNode(libraryNode, true, false);

                    // 返回创建的节点
                    return libraryNode;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Add_Library_To_View, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// 刷新工具库视图
        /// </summary>
        private void RefreshLibraryView()
        {
            // Rebuilds the library tree from ToolLibraryDataDict. Every node is recreated, so a
            // Node kept from before this call is no longer a key of the new dictionary.
            try
            {
                while (tree_controlLibrary.RootNode != null)
                {
                    Node node = tree_controlLibrary.RootNode;
                    tree_controlLibrary.DeleteNode(node);
                }

                // 记录原始当前库名以便重新定位
                Node newCurrentNode = null;
                // The dictionary still holds the old nodes here, so the current library's name has
                // to be read before ToolLibraryDataDict is replaced below.
                string originalCurrentLibraryName = GetCurrentLibraryName();

                // 重新构建所有工具库节点
                Dictionary<Node, ToolLibraryData> newDict = new Dictionary<Node, ToolLibraryData>();

                // Library nodes are recreated in the dictionary's enumeration order, so the tree
                // order follows the dictionary rather than the file load order.
                foreach (var kvp in ToolLibraryDataDict)
                {
                    // Each entry's ToolLibraryData object is reused unchanged; only the node that
                    // keys it is new.
                    ToolLibraryData libraryData = kvp.Value;

                    // 创建新的树节点并保持原始刀具原始名以作为key
                    Node libraryNode = tree_controlLibrary.CreateNode(libraryData.ToolLibrary.Name);
                    libraryNode.DisplayText = libraryData.ToolLibrary.Name;

                    // 将节点插入到树形控件中
                    tree_controlLibrary.InsertNode(libraryNode, null, null, Tree.NodeInsertOption.Last);

                    // 更新映射
                    newDict[libraryNode] = libraryData;

                    // 检查是否为当前库
                    if (!string.IsNullOrEmpty(originalCurrentLibraryName) && libraryData.ToolLibrary.Name == originalCurrentLibraryName)
                    {
                        // Names are compared exactly here, while IsValidLibraryName ignores case.
                        // If several libraries share the same name, the last one enumerated
                        // becomes the node to reselect.
                        newCurrentNode = libraryNode;
                    }
                }

                // 更新字典
                ToolLibraryDataDict = newDict;

                // 恢复之前选择的节点（如果有），否则选择第一个节点
                if (newCurrentNode != null)
                {
                    // Reselecting does not set CurrentData in this method. CurrentData still
                    // refers to the same ToolLibraryData object, which is now keyed by the new
                    // node.
                    tree_controlLibrary.SelectNode(newCurrentNode, false, false);
                }
                else if (tree_controlLibrary.RootNode != null)
                {
                    // 默认选择第一个可用节点
                    tree_controlLibrary.SelectNode(tree_controlLibrary.RootNode, false, false);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Refresh_Library_View, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        #region 右列方法

        /// <summary>
        /// 刷新工具视图
        /// </summary>
        private void RefreshToolsView()
        {
            // Clears the tool tree and ToolDataDict together, so every remaining key is a live
            // node, then adds one node per tool of CurrentData in list order. CurrentToolData is
            // not reset, so callers reselect by reference through SelectTool or SelectFirstTool
            // afterwards.
            try
            {
                // 清空当前工具视图
                while (tree_controlTools.RootNode != null)
                {
                    Node node = tree_controlTools.RootNode;
                    tree_controlTools.DeleteNode(node);
                }

                // 清空工具数据字典
                ToolDataDict.Clear();

                // 重新构建工具视图
                if (CurrentData?.ToolLibrary?.Tools != null)
                {
                    // A tool whose ToolName is null is shown as 未命名刀具 in the tree, while its data
                    // keeps the null name.
                    foreach (var tool in CurrentData.ToolLibrary.Tools)
                    {
                        // When columnManager is null, no node is created and the tool does not
                        // appear in the tree.
                        List<ColumnInfo> columns = columnManager?.ExtractDataObjectToColumnInfoList(tool);
                        // 显示刀具名称作为节点文本
                        Node node = columnManager?.CreateAndFillNode(tool.ToolName ?? "未命名刀具", columns);
                        if (node != null)
                        {
                            // 保存节点到工具数据的映射
                            ToolDataDict[node] = tool;
                        }
                    }
                }

                // 更新按钮状态
                UpdateButtonStates();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Refresh_Tools_View, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 深拷贝Tool对象
        /// </summary>
        /// <param name="source">源Tool对象</param>
        /// <returns>深拷贝的Tool对象</returns>
        private Tool CopyTool(Tool source)
        {
            // A null source gives null, so a null entry in a library's tool list stays null when
            // CopyLibraryData copies the list.
            if (source == null) return null;

            // Every property copied here must also appear in CopyToolProperties; a property added
            // to Tool and missing from either method is lost on copy or on edit.
            return new Tool
            {
                ToolName = source.ToolName,
                ToolType = source.ToolType,
                ToolNumber = source.ToolNumber,
                Diameter = source.Diameter,
                Length = source.Length,
                FluteLength = source.FluteLength,
                Flutes = source.Flutes,
                AdjustRegister = source.AdjustRegister,
                CutcomRegister = source.CutcomRegister,
                LowerRadius = source.LowerRadius,
                UpRadius = source.UpRadius,
                TipAngle = source.TipAngle,
                TaperAngle = source.TaperAngle,
                Pitch = source.Pitch,
                ChamferLength = source.ChamferLength,
                ChamferAngle = source.ChamferAngle,
                NeckDiameter = source.NeckDiameter,
                BarrelRadius = source.BarrelRadius,
                Ycenter = source.Ycenter,
                PointAngle = source.PointAngle,
                PointLength = source.PointLength,
                CornerRadius = source.CornerRadius,
                TaperDiameterDistance = source.TaperDiameterDistance,
                TipDiameter = source.TipDiameter,
                BellAngle = source.BellAngle,
                BellDiameter = source.BellDiameter,
                TipLength = source.TipLength,
                InsertAngle = source.InsertAngle,
                PilotDiameter = source.PilotDiameter,
                ShankDiameter = source.ShankDiameter,
                ShankLength = source.ShankLength,
                ShankTaperLength = source.ShankTaperLength,
                DefineShank = source.DefineShank
            };
        }

        /// <summary>
        /// 将源Tool对象的属性复制到目标Tool对象（不创建新对象）
        /// </summary>
        /// <param name="source">源Tool对象</param>
        /// <param name="target">目标Tool对象</param>
        private void CopyToolProperties(Tool source, Tool target)
        {
            // Either argument being null makes this a no-op, leaving the target exactly as it was.
            if (source == null || target == null) return;

            // Values are written into the existing object so that the instance already held in the
            // library's Tools list and in ToolDataDict stays the same reference.
            target.ToolName = source.ToolName;
            // ToolType is copied along with the sizes, so a type changed in the edit dialog
            // carries over to the original tool and decides which ToolHelper method
            // CreateSelectedToolInNX calls.
            target.ToolType = source.ToolType;
            target.ToolNumber = source.ToolNumber;
            target.Diameter = source.Diameter;
            target.Length = source.Length;
            target.FluteLength = source.FluteLength;
            target.Flutes = source.Flutes;
            target.AdjustRegister = source.AdjustRegister;
            target.CutcomRegister = source.CutcomRegister;
            target.LowerRadius = source.LowerRadius;
            target.UpRadius = source.UpRadius;
            target.TipAngle = source.TipAngle;
            target.TaperAngle = source.TaperAngle;
            target.Pitch = source.Pitch;
            target.ChamferLength = source.ChamferLength;
            target.ChamferAngle = source.ChamferAngle;
            target.NeckDiameter = source.NeckDiameter;
            target.BarrelRadius = source.BarrelRadius;
            target.Ycenter = source.Ycenter;
            target.PointAngle = source.PointAngle;
            target.PointLength = source.PointLength;
            target.CornerRadius = source.CornerRadius;
            target.TaperDiameterDistance = source.TaperDiameterDistance;
            target.TipDiameter = source.TipDiameter;
            target.BellAngle = source.BellAngle;
            target.BellDiameter = source.BellDiameter;
            target.TipLength = source.TipLength;
            target.InsertAngle = source.InsertAngle;
            target.PilotDiameter = source.PilotDiameter;
            target.ShankDiameter = source.ShankDiameter;
            target.ShankLength = source.ShankLength;
            target.ShankTaperLength = source.ShankTaperLength;
            target.DefineShank = source.DefineShank;
        }

        /// <summary>
        /// 检查刀具库名称是否有效
        /// </summary>
        private bool IsValidLibraryName(string name, ToolLibraryData excludeData = null)
        {
            // A null or empty name is invalid. Otherwise the name fails if any other library has
            // it when case is ignored, for example lib1 against an existing Lib1. excludeData,
            // compared by reference, lets a rename skip its own library, and a library with a null
            // ToolLibrary or Name never counts as a clash.
            if (string.IsNullOrEmpty(name)) return false;

            // 检查是否与其他刀具库名称重复
            return !ToolLibraryDataDict.Values.Any(d => d != excludeData && d.ToolLibrary?.Name?.Equals(name, StringComparison.OrdinalIgnoreCase) == true);
        }

        /// <summary>
        /// 添加新刀具
        /// </summary>
        private void AddNewTool()
        {
            try
            {
                // A tool can only be added to a selected library; without one, a warning is shown
                // and nothing changes.
                if (CurrentData?.ToolLibrary == null)
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Add_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Select_Library_First);
                    return;
                }

                // 创建新工具对话框
                CreateToolDialog toolDialog = new CreateToolDialog();
                
                // 初始化新刀具属性
                Tool newTool = new Tool
                {
                    ToolName = "新刀具",
                    ToolType = ToolTypeEnum.Mill,
                    ToolNumber = CurrentData.ToolLibrary.Tools.Count + 1,
                    Diameter = 10.0,
                    Length = 50.0,
                    FluteLength = 25.0,
                    Flutes = 4,
                    AdjustRegister = 1,
                    CutcomRegister = 1
                };
                // The defaults above describe a four-flute mill of diameter 10 and length 50. Its
                // number is one past the tool count, so three existing tools give ToolNumber 4.
                // The dialog edits this object and hands the result back through its tool field.
                toolDialog.tool= newTool;
                toolDialog.ToolType = ToolTypeEnum.Mill;
                // Opened in Create mode, and only an Ok response keeps the result.
                Response response = toolDialog.Show(BlockDialog.DialogMode.Create);
                if (response == Response.Ok)
                {
                    // 获取创建的新刀具
                    Tool createdTool = toolDialog.tool;
                    // A null tool from the dialog adds nothing, even when Ok was pressed.
                    if (createdTool != null)
                    {
                        // 将新刀具添加到当前工具库
                        CurrentData.ToolLibrary.Tools.Add(createdTool);
                        
                        // 刷新工具视图
                        RefreshToolsView();
                        // The tree is rebuilt before the save and the selection, so the new node
                        // already exists in ToolDataDict when SelectTool looks the tool up by
                        // reference.
                        CurrentData.SaveLibrary();
                        // 选中新添加的刀具
                        SelectTool(createdTool);
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Add_New_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 修改选中的刀具
        /// </summary>
        private void ModifySelectedTool()
        {
            try
            {
                // Editing works on a copy, so cancelling the dialog leaves CurrentToolData
                // untouched. On Ok, the edited values are written back into the original object.
                if (CurrentToolData != null && CurrentData?.ToolLibrary != null)
                {
                    // 创建修改工具对话框
                    CreateToolDialog toolDialog = new CreateToolDialog();
                    
                    // 创建当前工具的副本用于编辑（深拷贝）
                    Tool toolCopy = CopyTool(CurrentToolData);
                    toolDialog.tool= toolCopy;
                    toolDialog.ToolType = CurrentToolData.ToolType;
                    
                    // Opened in Edit mode with the copy; the dialog's ToolType is set from the
                    // original tool beforehand.
                    Response response = toolDialog.Show(BlockDialog.DialogMode.Edit);
                    if (response == Response.Ok)
                    {
                        // 获取编辑后的工具
                        Tool editTool = toolDialog.tool;
                        if (editTool != null)
                        {
                            // 将编辑后的工具属性复制到原始工具（保持原始对象引用）
                            CopyToolProperties(editTool, CurrentToolData);
                            
                            // 刷新工具视图
                            RefreshToolsView();
                            // The original object keeps its place in the Tools list, so saving
                            // after the rebuild writes the edited values, and SelectTool finds the
                            // same reference again.
                            CurrentData.SaveLibrary();
                            
                            // 重新选中修改后的刀具
                            SelectTool(CurrentToolData);
                        }
                    }
                }
                else
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Modify_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Select_Tool_To_Modify);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Modify_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 复制选中的刀具
        /// </summary>
        private void CopySelectedTool()
        {
            try
            {
                // The copy is appended to the end of the list, named with _Copy and numbered 1000
                // above the source; tool 5 named T5 becomes 1005 named T5_Copy. CopyTool cannot
                // return null here, because CurrentToolData has just been checked.
                if (CurrentToolData != null && CurrentData?.ToolLibrary != null)
                {
                    // 创建刀具副本（深拷贝）
                    Tool copiedTool = CopyTool(CurrentToolData);

                    // 生成新的刀具名称
                    copiedTool.ToolName = CurrentToolData.ToolName + "_Copy";
                    // 设置不同的刀号以避免冲突
                    copiedTool.ToolNumber = CurrentToolData.ToolNumber + 1000; // 给复制的刀具设置新的刀号

                    // 添加到当前工具库
                    CurrentData.ToolLibrary.Tools.Add(copiedTool);

                    // 刷新工具视图
                    RefreshToolsView();
                    // Saved after the rebuild, so SelectTool can then find the copy's new node by
                    // reference.
                    CurrentData.SaveLibrary();
                    // 选中复制的刀具
                    SelectTool(copiedTool);
                }
                else
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Copy_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Select_Tool_To_Copy);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Copy_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 重命名选中的刀具
        /// </summary>
        private void RenameSelectedTool()
        {
            try
            {
                if (CurrentToolData != null && CurrentData?.ToolLibrary != null)
                {
                    // Any non-empty result replaces the name on the current tool object itself, so
                    // the library's Tools list sees the change without a lookup. An empty result
                    // leaves the tool unchanged.
                    string newName = InputStringDialog.GetString(ToolLibraryRes.Input_New_Tool_Name, CurrentToolData.ToolName);
                    if (!string.IsNullOrEmpty(newName) )
                    {
                        // 更新刀具名称
                        CurrentToolData.ToolName = newName;

                        // 刷新工具视图
                        RefreshToolsView();
                        CurrentData.SaveLibrary();

                        // 重新选中重命名后的刀具
                        SelectTool(CurrentToolData);
                    }
                }
                else
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Rename_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Select_Tool_To_Rename);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Rename_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 删除选中的刀具
        /// </summary>
        private void DeleteSelectedTool()
        {
            try
            {
                // Confirmation uses the NX message box from NXOpen.UI.GetUI(), with the tool name
                // formatted into Confirm_Delete_Tool. The tool is removed from the list by
                // reference.
                if (CurrentToolData != null && CurrentData?.ToolLibrary != null)
                {
                    // 确认删除
                    int result = NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Confirm_Delete, NXMessageBox.DialogType.Question, string.Format(ToolLibraryRes.Confirm_Delete_Tool, CurrentToolData.ToolName));
                    // The NX question box returns 1 for Yes; any other value leaves the tool in
                    // place.
                    if (result == 1) // 1 for Yes
                    {
                        // 从工具库中移除
                        CurrentData.ToolLibrary.Tools.Remove(CurrentToolData);

                        // 清空当前工具选择
                        CurrentToolData = null;

                        // 刷新工具视图
                        RefreshToolsView();
                        // Saved after the rebuild. SelectFirstTool then sets CurrentToolData to
                        // the first remaining tool, or leaves it null when none remain, because it
                        // was cleared just above.
                        CurrentData.SaveLibrary();
                        // 选择第一个工具
                        SelectFirstTool();
                    }
                }
                else
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Delete_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Select_Tool_To_Delete);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Delete_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 在NX中创建选中的刀具
        /// </summary>
        private void CreateSelectedToolInNX()
        {
            try
            {
                // Only four tool types can be created, each through its own ToolHelper method with
                // the tool as the first argument and null as the second. Any other type shows
                // Tool_Type_Not_Supported with the type formatted into the text.
                if (CurrentToolData != null && CurrentData?.ToolLibrary != null)
                {
                    // 根据刀具类型调用相应的创建方法
                    switch (CurrentToolData.ToolType)
                    {
                        case ToolTypeEnum.Mill:
                            ToolHelper.CreateMillTool(CurrentToolData, null);
                            break;
                        case ToolTypeEnum.BallMill:
                            ToolHelper.CreateBallMill(CurrentToolData, null);
                            break;
                        case ToolTypeEnum.ChamferMill:
                            ToolHelper.CreateChamferMill(CurrentToolData, null);
                            break;
                        case ToolTypeEnum.StdDrill:
                            ToolHelper.CreateStdDrill(CurrentToolData, null);
                            break;
                        // 其他刀具类型暂不支持
                        default:
                            theUI.NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Warning, string.Format(ToolLibraryRes.Tool_Type_Not_Supported, CurrentToolData.ToolType));
                            break;
                    }
                }
                else
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Select_Tool_To_Create);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Create_Tool_In_NX, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 获取当前选中的刀具库名称
        /// </summary>
        /// <returns>当前选中的刀具库名称</returns>
        private string GetCurrentLibraryName()
        {
            // Finds the node whose value is CurrentData by reference and returns its DisplayText.
            // With no current library or no matching entry, it returns an empty string, which
            // RefreshLibraryView treats as having no earlier selection.
            try
            {
                // 从当前选中的CurrentData对象，查找其在字典中对应的Key（节点）
                if (CurrentData != null)
                {
                    // 在字典中查找Value等于CurrentData的键值对
                    var kvp = ToolLibraryDataDict.FirstOrDefault(item => item.Value == CurrentData);
                    if (kvp.Key != null)
                    {
                        // The name comes from the node's DisplayText, which is set to the library
                        // name whenever a node is created.
                        return kvp.Key.DisplayText;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }

            return string.Empty;
        }

        /// <summary>
        /// 从节点获取工具数据
        /// </summary>
        /// <param name="node">节点</param>
        /// <returns>工具数据</returns>
        private Tool GetToolFromNode(Node node)
        {
            // Returns null for nodes that have no entry in ToolDataDict, including nodes from a
            // tree that has since been rebuilt.
            if (node == null || !ToolDataDict.ContainsKey(node))
                return null;

            return ToolDataDict[node];
        }

        /// <summary>
        /// 选中工具节点
        /// </summary>
        /// <param name="tool">要选中的工具</param>
        private void SelectTool(Tool tool)
        {
            // Looks up the tool's node by reference in ToolDataDict, so it only works after
            // RefreshToolsView has rebuilt that map. A null tool, or one not in the tree, selects
            // nothing.
            try
            {
                if (tool != null)
                {
                    // 查找对应的节点
                    Node nodeToSelect = ToolDataDict.FirstOrDefault(kvp => kvp.Value == tool).Key;
                    if (nodeToSelect != null)
                    {
                        tree_controlTools.SelectNode(nodeToSelect, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Selects the library tree's root node, which is the first library. An empty tree leaves
        /// the selection as it was.
        /// </summary>
        private void SelectFirstLibrary()
        {
            try
            {
                if (tree_controlLibrary.RootNode != null)
                {
                    tree_controlLibrary.SelectNode(tree_controlLibrary.RootNode, true, false);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// 选择第一个工具
        /// </summary>
        private void SelectFirstTool()
        {
            try
            {
                if (tree_controlTools.RootNode != null)
                {
                    tree_controlTools.SelectNode(tree_controlTools.RootNode, true, false);
                    // CurrentToolData is set here directly as well, so it holds the first tool
                    // even when selecting the node raises no select callback.
                    CurrentToolData = GetToolFromNode(tree_controlTools.RootNode);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 更新按钮状态
        /// </summary>
        private void UpdateButtonStates()
        {
            try
            {
                // Reads only CurrentData and CurrentToolData, so it has to run after those fields
                // are set. The library buttons follow the library selection and the tool buttons
                // follow the tool selection, except Add, which needs only a library.
                bool hasSelectedLibrary = CurrentData != null;
                bool hasSelectedTool = CurrentToolData != null;

                buttonDelete.Enable = hasSelectedLibrary;
                buttonCopy.Enable = hasSelectedLibrary;
                buttonRename.Enable = hasSelectedLibrary;
                // Import and export stay enabled with no selection; export then writes an empty
                // template.
                buttonImport.Enable = true; // 导入按钮总是可用
                buttonExport.Enable = true; // 导出按钮总是可用

                // 刀具操作按钮
                buttonAddTool.Enable = hasSelectedLibrary;
                buttonModifyTool.Enable = hasSelectedTool;
                buttonCopyTool.Enable = hasSelectedTool;
                buttonDeleteTool.Enable = hasSelectedTool;
                buttonCuttingParameters.Enable = hasSelectedTool;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 清空工具视图
        /// </summary>
        private void ClearToolsView()
        {
            try
            {
                // Empties the tool tree and ToolDataDict in the same way as the start of
                // RefreshToolsView, but without rebuilding or updating the buttons; the caller
                // does that afterwards.
                while (tree_controlTools.RootNode != null)
                {
                    Node node = tree_controlTools.RootNode;
                    tree_controlTools.DeleteNode(node);
                }
                ToolDataDict.Clear();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion

        #region 选择事件回调
        
        /// <summary>
        /// 工具树选择事件回调
        /// </summary>
        /// <param name="tree">树控件</param>
        /// <param name="node">选择的节点</param>
        /// <param name="columnID">列ID</param>
        /// <param name="selected">是否选中</param>
        private void OnToolSelectCallback(global::NXOpen.BlockStyler.Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // A deselect or a null node clears the tool selection, so the tool buttons are
                // disabled until another tool is chosen.
                if (selected && node != null)
                {
                    // 获取选中工具节点对应的工具数据
                    CurrentToolData = GetToolFromNode(node);
                }
                else
                {
                    CurrentToolData = null;
                }

                UpdateButtonStates();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// 刀具库树选择事件回调
        /// </summary>
        /// <param name="tree">树控件</param>
        /// <param name="node">选择的节点</param>
        /// <param name="columnID">列ID</param>
        /// <param name="selected">是否选中</param>
        private void OnLibrarySelectCallback(global::NXOpen.BlockStyler.Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // A selected node that is not a key of ToolLibraryDataDict, such as a node from a
                // tree that has since been rebuilt, changes nothing. A null node changes nothing
                // in either branch.
                if (selected && node != null)
                {
                    // 根据选中的节点获取库数据
                    if (ToolLibraryDataDict.ContainsKey(node))
                    {
                        // CurrentData is set before RefreshToolsView because the rebuild reads the
                        // tools of CurrentData.
                        CurrentData = ToolLibraryDataDict[node];

                        // 刷新工具视图以显示新库的工具
                        RefreshToolsView();

                        // 选择第一个工具（如果有的话）
                        SelectFirstTool();

                        // Called again after SelectFirstTool because RefreshToolsView updated the
                        // buttons before the first tool was chosen, when CurrentToolData could
                        // still be stale or null.
                        UpdateButtonStates();
                    }
                }
                else if (!selected && node != null)
                {
                    // 节点取消选择时，清除当前库数据和工具视图
                    CurrentData = null;
                    // A deselect clears both selections and the tool tree, so the library and tool
                    // buttons stay disabled until another library is chosen.
                    CurrentToolData = null;

                    // 清空工具视图
                    ClearToolsView();

                    UpdateButtonStates();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion

        #region 库操作

        /// <summary>
        /// 删除刀具库
        /// </summary>
        /// <param name="libraryData">要删除的刀具库数据</param>
        /// <returns>删除成功返回true，否则返回false</returns>
        private bool DeleteLibrary(ToolLibraryData libraryData)
        {
            try
            {
                // The confirmation uses a Windows Forms message box rather than the NX one. Only
                // the file at the library's GetToolLibraryFilePath is removed here;
                // ToolLibraryDataDict and the tree are left to the caller.
                if (libraryData?.ToolLibrary != null)
                {
                    // 确认删除
                    DialogResult result = MessageBox.Show(
                        string.Format(ToolLibraryRes.Confirm_Delete_Library, libraryData.ToolLibrary.Name),
                        ToolLibraryRes.Confirm_Delete,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    // Only Yes proceeds; No returns false and the caller leaves the dictionary and
                    // tree unchanged.
                    if (result == DialogResult.Yes)
                    {
                        // 删除对应的xml文件
                        string libraryFilePath = CamResourceManager.GetToolLibraryFilePath(libraryData.ToolLibrary.Name);
                        // A missing file is skipped without error, so deleting a library whose
                        // file is already gone still reports success.
                        if (File.Exists(libraryFilePath))
                        {
                            File.Delete(libraryFilePath);
                        }

                        theUI.NXMessageBox.Show(ToolLibraryRes.Delete_Library, NXMessageBox.DialogType.Information, ToolLibraryRes.Library_Delete_Success);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including File.Delete throwing, shows the error and returns false,
                // so the caller keeps the library in its dictionary and tree.
                theUI.NXMessageBox.Show(ToolLibraryRes.Delete_Library, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// 复制刀具库
        /// </summary>
        /// <param name="originalData">原始库数据</param>
        /// <param name="newName">新库名称</param>
        /// <returns>复制成功的库数据，失败返回null</returns>
        private ToolLibraryData CopyLibraryData(ToolLibraryData originalData, string newName)
        {
            try
            {
                // Each tool is copied through CopyTool, so editing the copy never changes the
                // source library's Tool objects. A null Tools list makes Select throw; that is
                // caught below and gives null.
                if (originalData?.ToolLibrary != null)
                {
                    // 创建新的刀具库对象
                    ToolLibrary newLibrary = new ToolLibrary
                    {
                        Name = newName,
                        Tools = originalData.ToolLibrary.Tools.Select(CopyTool).ToList() // 创建原始库工具列表的副本
                    };

                    // 创建新的刀具库数据对象
                    ToolLibraryData newLibraryData = new ToolLibraryData(newLibrary);

                    // The copy is not saved here; the buttonCopy branch saves it and adds it to
                    // the tree.
                    return newLibraryData;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Copy_Library, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// 重命名刀具库
        /// </summary>
        /// <param name="libraryData">要重命名的刀具库数据</param>
        /// <param name="newName">新名称</param>
        private void RenameLibrary(ToolLibraryData libraryData, string newName)
        {
            try
            {
                if (libraryData?.ToolLibrary != null)
                {
                    // 保存旧名称以便更新文件
                    string oldLibraryName = libraryData.ToolLibrary.Name;
                    // Both paths come from GetToolLibraryFilePath, with the old one taken before
                    // Name changes. Renaming A to B computes the path for A, sets Name to B, then
                    // computes the path for B.
                    string oldLibraryFilePath = CamResourceManager.GetToolLibraryFilePath(libraryData.ToolLibrary.Name);

                    // 更新刀具库名称
                    libraryData.ToolLibrary.Name = newName;

                    // 创建新的文件路径
                    string newLibraryFilePath = CamResourceManager.GetToolLibraryFilePath(libraryData.ToolLibrary.Name);

                    // 保存刀具库到新名称的文件
                    CamResourceManager.SaveToolLibrary(libraryData);
                    // SaveToolLibrary shows its own error and does not throw, so a missing new
                    // file means the save failed: the old file and the old name are kept.
                    if (!System.IO.File.Exists(newLibraryFilePath))
                    {
                        libraryData.ToolLibrary.Name = oldLibraryName;
                        return;
                    }

                    // 如果旧文件存在，则删除它
                    if (System.IO.File.Exists(oldLibraryFilePath) && !oldLibraryFilePath.Equals(newLibraryFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        // The old file is removed only once the new one is written, and not when
                        // the two paths differ in case alone. The saved file name follows the new
                        // ToolLibrary.Name.
                        System.IO.File.Delete(oldLibraryFilePath);
                    }

                    // The success message appears whether or not an old file was found and
                    // deleted.
                    theUI.NXMessageBox.Show(ToolLibraryRes.Rename_Library,NXMessageBox.DialogType.Information, ToolLibraryRes.Library_Rename_Success);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Rename_Library, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

    }
}
#endregion
