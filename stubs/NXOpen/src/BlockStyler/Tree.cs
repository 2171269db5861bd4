// Stand-in for the NX host API: the tree list block, its nodes and its context menu.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.BlockStyler
{
    /// <summary>A tree list: columns and nodes. An answer is "select TEXT", "state TEXT=N",
    /// "menu TEXT=ITEM" or "edit TEXT=OPTION" (TEXT: a node's text in any column; ITEM: a menu item's
    /// id or text; OPTION: the text chosen in the first column's edit box).</summary>
    public partial class Tree : UIBlock
    {
        private readonly List<Node> roots = new List<Node>();
        private readonly List<string> columnTitles = new List<string>();
        private readonly List<int> columnWidths = new List<int>();
        private readonly List<bool> columnVisible = new List<bool>();
        private TreeListMenu menu;

        public delegate void OnSelectCallback(Tree tree, Node node, int columnID, bool selected);

        public delegate void OnStateChangeCallback(Tree tree, Node node, int state);

        public delegate void OnMenuCallback(Tree tree, Node node, int columnID);

        public delegate void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID);

        public delegate ControlType AskEditControlCallback(Tree tree, Node node, int columnID);

        public delegate EditControlOption OnEditOptionSelectedCallback(Tree tree, Node node, int columnID, int selectedOptionID, string selectedOptionText, ControlType type);

        [Flags]
        public enum NodeInsertOption
        {
            First = 0,
            Last = 1,
            Child = 2,
            AlwaysFirst = 4,
            AlwaysLast = 8
        }

        public enum ControlType
        {
            None,
            ComboBox
        }

        public enum EditControlOption
        {
            Accept,
            Reject
        }

        public enum ColumnSortOption
        {
            Unsorted,
            Alphabetical
        }

        public OnSelectCallback StandInOnSelect { get; private set; }

        public OnStateChangeCallback StandInOnStateChange { get; private set; }

        public OnMenuCallback StandInOnMenu { get; private set; }

        public OnMenuSelectionCallback StandInOnMenuSelection { get; private set; }

        public AskEditControlCallback StandInAskEditControl { get; private set; }

        public OnEditOptionSelectedCallback StandInOnEditOptionSelected { get; private set; }

        /// <summary>The options the last AskEditControl offered (SetEditOptions).</summary>
        public string[] StandInEditOptions { get; private set; } = new string[0];

        public Node RootNode => roots.FirstOrDefault();

        internal List<Node> StandInRoots => roots;

        public int NumberOfColumns => columnTitles.Count;

        public void SetOnSelectHandler(OnSelectCallback callback) => StandInOnSelect = callback;

        public void SetOnStateChangeHandler(OnStateChangeCallback callback) => StandInOnStateChange = callback;

        public void SetOnMenuHandler(OnMenuCallback callback) => StandInOnMenu = callback;

        public void SetOnMenuSelectionHandler(OnMenuSelectionCallback callback) => StandInOnMenuSelection = callback;

        public void SetAskEditControlHandler(AskEditControlCallback callback) => StandInAskEditControl = callback;

        public void SetOnEditOptionSelectedHandler(OnEditOptionSelectedCallback callback) => StandInOnEditOptionSelected = callback;

        public void InsertColumn(int columnID, string columnTitle, int columnWidth)
        {
            while (columnTitles.Count <= columnID)
            {
                columnTitles.Add(string.Empty);
                columnWidths.Add(0);
                columnVisible.Add(true);
            }

            columnTitles[columnID] = columnTitle;
            columnWidths[columnID] = columnWidth;
        }

        public string GetColumnTitle(int columnID) => columnTitles[columnID];

        public void SetColumnTitle(int columnID, string columnTitle) => columnTitles[columnID] = columnTitle;

        public int GetColumnWidth(int columnID) => columnWidths[columnID];

        public void SetColumnWidth(int columnID, int columnWidth) => columnWidths[columnID] = columnWidth;

        public void SetColumnVisible(int columnID, bool visible) => columnVisible[columnID] = visible;

        /// <summary>
        /// Ignored here, so nodes keep their insertion order; in NX an Alphabetical option sorts
        /// the tree by that column.
        /// </summary>
        public void SetColumnSortOption(int columnID, ColumnSortOption sortOption)
        {
        }

        /// <summary>
        /// defaultOptionIndex is ignored here, whereas NX preselects that option in the edit box.
        /// Only the list is kept, so that an "edit" answer can pass the chosen option's index to
        /// the callback.
        /// </summary>
        public void SetEditOptions(string[] options, int defaultOptionIndex)
        {
            StandInEditOptions = options ?? new string[0];
        }

        public Node CreateNode(string displayText)
        {
            return new Node(this, displayText);
        }

        /// <summary>Puts a node under a parent (null: at the top), first or last among its siblings.</summary>
        public void InsertNode(Node node, Node parentNode, Node afterNode, NodeInsertOption insertOption)
        {
            node.ParentNode = parentNode;
            var siblings = parentNode?.Children ?? roots;
            int at = afterNode != null && siblings.Contains(afterNode) ? siblings.IndexOf(afterNode) + 1
                : (insertOption & (NodeInsertOption.Last | NodeInsertOption.AlwaysLast)) == 0 ? 0 : siblings.Count;
            siblings.Insert(at, node);
        }

        public void DeleteNode(Node node)
        {
            (node.ParentNode?.Children ?? roots).Remove(node);
        }

        /// <summary>
        /// scrollToNode is ignored here; in NX it scrolls the list so that the node is visible.
        /// </summary>
        public void SelectNode(Node node, bool select, bool scrollToNode)
        {
            if (node != null)
            {
                node.StandInSelected = select;
            }
        }

        public Node[] GetSelectedNodes()
        {
            return StandInAllNodes().Where(n => n.StandInSelected).ToArray();
        }

        public TreeListMenu CreateMenu()
        {
            return new TreeListMenu();
        }

        public void SetMenu(TreeListMenu treeListMenu)
        {
            menu = treeListMenu;
        }

        /// <summary>Every node, depth first.</summary>
        public IEnumerable<Node> StandInAllNodes()
        {
            var stack = new Stack<Node>(Enumerable.Reverse(roots));
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                yield return n;
                foreach (var c in Enumerable.Reverse(n.Children))
                {
                    stack.Push(c);
                }
            }
        }

        /// <summary>The first node whose text in any column is the given text.</summary>
        public Node StandInFindNode(string text)
        {
            return StandInAllNodes().FirstOrDefault(n => n.DisplayText == text || n.StandInColumnTexts.ContainsValue(text))
                ?? throw new NXException($"Tree {Name} has no node {text}");
        }

        /// <summary>Does what a user's click in the tree does (see the class summary).</summary>
        public override bool StandInAnswer(string text)
        {
            int space = text.IndexOf(' ');
            var verb = space < 0 ? text : text.Substring(0, space);
            var rest = space < 0 ? string.Empty : text.Substring(space + 1);
            int eq = rest.LastIndexOf('=');
            var nodeText = eq < 0 ? rest : rest.Substring(0, eq);
            var arg = eq < 0 ? string.Empty : rest.Substring(eq + 1);
            var node = StandInFindNode(nodeText);
            switch (verb)
            {
                case "select":
                    foreach (var n in GetSelectedNodes())
                    {
                        n.StandInSelected = false;
                    }

                    node.StandInSelected = true;
                    StandInOnSelect?.Invoke(this, node, 0, true);
                    break;
                case "state":
                    node.SetState(int.Parse(arg));
                    StandInOnStateChange?.Invoke(this, node, node.GetState());
                    break;
                case "menu":
                    StandInOnMenu?.Invoke(this, node, 0);
                    int item = menu == null ? -1 : menu.StandInFind(arg);
                    StandInOnMenuSelection?.Invoke(this, node, item < 0 ? int.Parse(arg) : item);
                    break;
                case "edit":
                    var type = StandInAskEditControl?.Invoke(this, node, 0) ?? ControlType.None;
                    if (type != ControlType.None && StandInOnEditOptionSelected?.Invoke(this, node, 0,
                        Array.IndexOf(StandInEditOptions, arg), arg, type) == EditControlOption.Accept)
                    {
                        node.DisplayText = arg;
                    }

                    break;
                default:
                    throw new NXException($"Tree {Name}: unknown answer {text}");
            }

            return false;
        }
    }

    /// <summary>A node of a tree list.</summary>
    public partial class Node
    {
        private int state;

        public enum ExpandOption
        {
            Expand,
            ChildrenBranches
        }

        internal Node(Tree tree, string displayText)
        {
            StandInTree = tree;
            DisplayText = displayText;
        }

        public Tree StandInTree { get; }

        internal List<Node> Children { get; } = new List<Node>();

        public Dictionary<int, string> StandInColumnTexts { get; } = new Dictionary<int, string>();

        public bool StandInSelected { get; set; }

        public string DisplayText { get; set; }

        public string DisplayIcon { get; set; }

        public string SelectedIcon { get; set; }

        public Node ParentNode { get; internal set; }

        public Node FirstChildNode => Children.FirstOrDefault();

        public Node NextNode => Sibling(1);

        public Node NextSiblingNode => Sibling(1);

        public bool IsExpanded { get; private set; }

        public Node PreviousNode => Sibling(-1);

        public void SetColumnDisplayText(int columnID, string text)
        {
            StandInColumnTexts[columnID] = text;
        }

        public string GetColumnDisplayText(int columnID)
        {
            return StandInColumnTexts.TryGetValue(columnID, out var t) ? t : columnID == 0 ? DisplayText : string.Empty;
        }

        /// <summary>0 none, 1 unchecked, 2 checked.</summary>
        public int GetState() => state;

        public void SetState(int state) => this.state = state;

        /// <summary>
        /// The option is ignored and only IsExpanded changes, since no branches are drawn here; in
        /// NX the node's branch opens in the list.
        /// </summary>
        public void Expand(ExpandOption option)
        {
            IsExpanded = true;
        }

        private Node Sibling(int step)
        {
            var siblings = ParentNode?.Children ?? StandInTree.StandInRoots;
            int i = siblings.IndexOf(this) + step;
            return i >= 0 && i < siblings.Count ? siblings[i] : null;
        }
    }

    /// <summary>The context menu of a tree list.</summary>
    public partial class TreeListMenu : IDisposable
    {
        private readonly List<KeyValuePair<int, string>> items = new List<KeyValuePair<int, string>>();

        public void AddMenuItem(int menuItemID, string menuItemText)
        {
            items.Add(new KeyValuePair<int, string>(menuItemID, menuItemText));
        }

        /// <summary>
        /// The icon is dropped here; in NX the menu item shows the named icon.
        /// </summary>
        public void SetItemIcon(int menuItemID, string iconName)
        {
        }

        /// <summary>
        /// Does nothing here, whereas in NX disposing the menu frees it.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>The id of the item with this text (or id), -1 if none.</summary>
        public int StandInFind(string textOrId)
        {
            foreach (var item in items)
            {
                if (item.Value == textOrId || item.Key.ToString() == textOrId)
                {
                    return item.Key;
                }
            }

            return -1;
        }
    }
}
