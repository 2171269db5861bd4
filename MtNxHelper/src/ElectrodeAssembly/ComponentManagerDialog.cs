using MtNxHelper.Base;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeAssembly
{
    /// <summary>
    /// Block Styler dialog of the component manager: the tree shows the electrode assemblies of
    /// the display part and their components (Data.mtComponents). Components picked in the
    /// graphics window are added to the assembly selected in the tree, the selected component is
    /// deleted, or a new electrode component is created. The direct children of the display part
    /// cannot be picked (Data.ExcludComponents).
    /// </summary>
    class ComponentManagerDialog : DialogBase
    {
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private NXOpen.BlockStyler.SelectObject selection_Component;
        private Button buttonAdd;
        private Button buttonDelete;
        private Button buttonCreate;

        /// <summary>
        /// Maps each tree row to the component it shows.
        /// </summary>
        private readonly Dictionary<Node, MtComponent> nodeComponents = new Dictionary<Node, MtComponent>();

        public ComponentManagerData Data { get; set; }

        protected override byte[] DlxResource => MtDialog.Properties.Resources.ComponentManagerDialog;

        protected override System.Resources.ResourceManager DlxLableResource => null;

        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                selection_Component = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection_Component");
                buttonAdd = (Button)theDialog.TopBlock.FindBlock("buttonAdd");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonCreate = (Button)theDialog.TopBlock.FindBlock("buttonCreate");
                // Only components can be picked (the same mask CreateComponentDialog uses).
                selection_Component.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, new NXOpen.Selection.MaskTriple[]
                {
                    new NXOpen.Selection.MaskTriple(63, 0, 32)
                });
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void dialogShown_cb()
        {
            tree_control0.InsertColumn(0, CreateComponentRes.Component_Name, 180);
            tree_control0.InsertColumn(1, CreateComponentRes.Mould_Number, 90);
            tree_control0.InsertColumn(2, CreateComponentRes.Part_Number, 90);
            tree_control0.InsertColumn(3, CreateComponentRes.Part_Name, 90);
            foreach (MtComponent component in Data.mtComponents)
            {
                AddNode(component, null);
            }
        }

        public override int apply_cb()
        {
            return 0;
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonAdd)
                {
                    AddSelectedComponents();
                }
                else if (block == buttonDelete)
                {
                    DeleteSelectedComponent();
                }
                else if (block == buttonCreate)
                {
                    MtComponent component = CreateComponent.CreateComponentMain(true);
                    if (component != null)
                    {
                        Data.mtComponents.Add(component);
                        Data.ExcludComponents.Add(component.ComponentName.ToLower());
                        AddNode(component, null);
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Components that are direct children of the display part (the mould and the electrode
        /// assemblies themselves) cannot be picked.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (selectedObject is Component component && Data.ExcludComponents.Contains(component.DisplayName.ToLower()))
            {
                return 0;
            }
            return base.filter_cb(block, selectedObject);
        }

        /// <summary>
        /// Adds the picked components to the prototype of the component selected in the tree.
        /// </summary>
        private void AddSelectedComponents()
        {
            Node node = GetSelectedNode();
            TaggedObject[] picked = selection_Component.GetSelectedObjects();
            if (node == null || picked == null || picked.Length == 0)
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Please_select_a_component);
                return;
            }
            List<MtComponent> added = Data.AddComponentTo(nodeComponents[node], picked.Select(o => o.Tag).ToArray());
            foreach (MtComponent component in added)
            {
                AddNode(component, node);
            }
            selection_Component.SetSelectedObjects(new TaggedObject[0]);
        }

        /// <summary>
        /// Deletes the component selected in the tree; the display part is the work part again
        /// afterwards.
        /// </summary>
        private void DeleteSelectedComponent()
        {
            Node node = GetSelectedNode();
            if (node == null)
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Please_select_a_component);
                return;
            }
            MtComponent component = nodeComponents[node];
            bool deleted = Data.DeleteComponent(component);
            Session.GetSession().Parts.SetWork(Session.GetSession().Parts.Display);
            if (deleted)
            {
                RemoveNode(node);
                tree_control0.DeleteNode(node);
                Data.ExcludComponents.Remove(component.ComponentName.ToLower());
            }
        }

        private Node GetSelectedNode()
        {
            return tree_control0.GetSelectedNodes().FirstOrDefault(n => nodeComponents.ContainsKey(n));
        }

        /// <summary>
        /// A row for the component and, below it, for each of its components.
        /// </summary>
        private void AddNode(MtComponent component, Node parent)
        {
            Node node = tree_control0.CreateNode(component.ComponentName);
            tree_control0.InsertNode(node, parent, null, Tree.NodeInsertOption.Last);
            if (component.ComponentType == MtComponentTypeEnum.ElectrodeComponent)
            {
                node.DisplayIcon = "folder";
                node.SelectedIcon = "folder";
            }
            if (component.ObjectProerty != null)
            {
                node.SetColumnDisplayText(1, component.ObjectProerty.Mould_ID);
                node.SetColumnDisplayText(2, component.ObjectProerty.Part_ID);
                node.SetColumnDisplayText(3, component.ObjectProerty.Object_Name);
            }
            nodeComponents.Add(node, component);
            foreach (MtComponent child in component.subassemblys)
            {
                AddNode(child, node);
            }
            if (parent != null)
            {
                parent.Expand(Node.ExpandOption.Expand);
            }
        }

        private void RemoveNode(Node node)
        {
            for (Node child = node.FirstChildNode; child != null; child = child.NextNode)
            {
                RemoveNode(child);
            }
            nodeComponents.Remove(node);
        }
    }
}
