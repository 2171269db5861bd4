using MtNxHelper.Base;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeInputOut
{
    /// <summary>
    /// Block Styler dialog that names the workpiece bodies of the work part (the non-electrode
    /// bodies in Data.Bodys): the tree lists them with their names and layers, the name field
    /// offers the names already given (Data.BodysName), and Apply or OK gives the name to the
    /// bodies selected in the tree. The electrode drawings read these names as workpiece names.
    /// </summary>
    public class PartBodyNamingDialog : DialogBase
    {
        private Tree tree_control0;
        private StringBlock stringName;

        /// <summary>
        /// Maps each tree row to the body it shows.
        /// </summary>
        private readonly Dictionary<Node, Body> nodeBodies = new Dictionary<Node, Body>();
        private readonly UFSession ufs = UFSession.GetUFSession();

        public PartBodyNamingData Data { get; set; }

        protected override byte[] DlxResource => MtDialog.Properties.Resources.PartBodyNamingDialog;

        protected override System.Resources.ResourceManager DlxLableResource => null;

        public override void initialize_cb()
        {
            try
            {
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                stringName = (StringBlock)theDialog.TopBlock.FindBlock("stringName");
                tree_control0.SetOnSelectHandler(new Tree.OnSelectCallback(OnSelectcallback));
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void dialogShown_cb()
        {
            tree_control0.InsertColumn(0, "Name", 180);
            tree_control0.InsertColumn(1, "Layer", 70);
            stringName.GetProperties().SetStrings("ListItems", Data.BodysName.ToArray());
            stringName.GetProperties().SetString("Value", Data.BodysName.FirstOrDefault() ?? string.Empty);
            LoadData();
            // The bodies stay highlighted while the dialog is open; the caller turns it off.
            SetBodyHighlight(true);
        }

        /// <summary>
        /// Gives the name in the name field to the bodies selected in the tree. An empty name or
        /// no selected body shows a message and keeps the dialog open.
        /// </summary>
        public override int apply_cb()
        {
            string name = (stringName.GetProperties().GetString("Value") ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(name))
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ElectrodeAssembly.CreateElectrodeAssemblyRes.Data_cannot_be_empty);
                return 1;
            }
            List<Node> nodes = tree_control0.GetSelectedNodes().Where(n => nodeBodies.ContainsKey(n)).ToList();
            if (nodes.Count == 0)
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Please_select_the_entity);
                return 1;
            }
            foreach (Node node in nodes)
            {
                nodeBodies[node].SetName(name);
                node.DisplayText = name;
            }
            if (!Data.BodysName.Contains(name))
            {
                Data.BodysName.Add(name);
                stringName.GetProperties().SetStrings("ListItems", Data.BodysName.ToArray());
            }
            return 0;
        }

        public override int update_cb(UIBlock block)
        {
            return 0;
        }

        /// <summary>
        /// Highlights the bodies of Data, or takes the highlight off them.
        /// </summary>
        public void SetBodyHighlight(bool highlight)
        {
            if (Data == null)
            {
                return;
            }
            foreach (Body body in Data.Bodys)
            {
                ufs.Disp.SetHighlight(body.Tag, highlight ? 1 : 0);
            }
        }

        /// <summary>
        /// One row per body: its name (the journal identifier while it has none) and layer.
        /// </summary>
        private void LoadData()
        {
            nodeBodies.Clear();
            foreach (Body body in Data.Bodys)
            {
                string text = string.IsNullOrEmpty(body.Name) ? body.JournalIdentifier : body.Name;
                Node node = tree_control0.CreateNode(text);
                tree_control0.InsertNode(node, null, null, Tree.NodeInsertOption.Last);
                node.SetColumnDisplayText(1, body.Layer.ToString());
                nodeBodies.Add(node, body);
            }
        }

        /// <summary>
        /// Selecting a named body puts its name into the name field.
        /// </summary>
        private void OnSelectcallback(Tree tree, Node node, int columnID, bool selected)
        {
            if (selected && nodeBodies.TryGetValue(node, out Body body) && !string.IsNullOrEmpty(body.Name))
            {
                stringName.GetProperties().SetString("Value", body.Name);
            }
        }
    }
}
