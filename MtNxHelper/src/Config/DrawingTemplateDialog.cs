/*
 * Runs a Block UI Styler dialog whose tree lists one root node for each public property of
 * ProgramBillAttribute and lets the user append extra label nodes. The dialog layout bytes come
 * from an embedded resource through the DlxResource override. initialize_cb binds the blocks by
 * name and hooks the tree's select handler, and dialogShown_cb fills the tree afterwards, so the
 * blocks are bound before InitDialog uses them. keyValuePairs links each tree node to the
 * PropertyNameData it was built from, and both InitDialog and AddNewNode add to it.
 * DrawingTemplateEntrance.main creates and shows the dialog.
 */
using MtNxHelper.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace MtNxHelper.Config
{
    public class DrawingTemplateData
    {
    }
    public partial class DrawingTemplateDialog : DialogBase
    {
        #region UI Block Declarations
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;// Block type: Scrolled Window
        private NXOpen.BlockStyler.Tree tree_controlLabels;// Block type: Tree
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;// Block type: Scrolled Window
        private NXOpen.BlockStyler.Button Btn_AddNode;// Block type: Button
        private NXOpen.BlockStyler.Button Btn_DelectNode;
        /// <summary>
        /// Links each tree node to its PropertyNameData. InitDialog clears it before refilling, and
        /// AddNewNode reads the IDs in it to pick the next one.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, MtEntity.Config.PropertyNameData> keyValuePairs = new Dictionary<NXOpen.BlockStyler.Node, MtEntity.Config.PropertyNameData>();

        #endregion
        /// <summary>
        /// These session, UI and UF handles are static, so every dialog instance shares them.
        /// </summary>
        static Session theSession = Session.GetSession();
        static UI theUI = UI.GetUI();
        static UFSession theUF = UFSession.GetUFSession();

        DrawingSheet currentSheet = null;


        #region Constructor
        public DrawingTemplateDialog() : base() { }
        #endregion

        /// <summary>
        /// The dialog layout is read from the embedded DrawingTemplateDialog resource bytes.
        /// </summary>
        protected override byte[] DlxResource => MtDialog.Properties.Resources.DrawingTemplateDialog;

        protected override ResourceManager DlxLableResource => null;


        #region Callback Methods
        public override int apply_cb() { return 0; }
        /// <summary>
        /// The tree is filled only once the dialog is shown, because initialize_cb binds
        /// tree_controlLabels first.
        /// </summary>
        public override void dialogShown_cb()
        {
            InitDialog();

        }
        private void InitDialog()
        {
            try
            {
                // Clearing first drops any node mappings left from an earlier call.
                keyValuePairs.Clear();
                // The tree has a single column, index 0 and 220 wide, which holds each node's
                // display text.
                tree_controlLabels.InsertColumn(0, "DisplayText", 220);

                // Reflection yields the public properties, and each one becomes one root node.
                PropertyInfo[] properties = typeof(MtImsLibrary.ProgramBillAttribute).GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    // Every property node gets ID 0, so only nodes made by AddNewNode carry
                    // positive IDs.
                    MtEntity.Config.PropertyNameData propertyData = new MtEntity.Config.PropertyNameData()
                    {
                        ID = 0,
                        Name = property.Name,
                        DisplayText = MtEntity.PubClass.GetItemDispName(property),
                    };
                    Node node = tree_controlLabels.CreateNode(propertyData.DisplayText);

                    // With no parent, no sibling and the Last option, the node lands at the end of
                    // the root level.
                    tree_controlLabels.InsertNode(node, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.Last);

                    node.SetColumnDisplayText(0, propertyData.DisplayText);
                    node.DisplayIcon = "Mt_Component_g";
                    node.SelectedIcon = "Mt_Component_g";

                    keyValuePairs.Add(node, propertyData);
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the filling and shows the full exception text. Nodes added
                // before the failure stay in the tree and in the map.
                theUI.NXMessageBox.Show("Init Dialog", NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

        public override void initialize_cb()
        {
            try
            {
                // These names must match the block IDs in the dialog layout. Errors here are shown
                // in a message box instead of being thrown to the caller.
                scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                tree_controlLabels = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlLabels");
                scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                Btn_AddNode = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonadd");
                Btn_DelectNode = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttondelect");
                NXOpen.Part workPart = theSession.Parts.Work;
                // Tree selection changes are routed to OnSelectcallback.
                tree_controlLabels.SetOnSelectHandler(new NXOpen.BlockStyler.Tree.OnSelectCallback(OnSelectcallback));

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        private void OnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            try
            {
                if (selected && node != null)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(CAM.ToolLibraryRes.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Dispatches by comparing the block reference with the bound buttons. Every path returns
        /// 0.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            if (block == Btn_AddNode)
            {

                AddNewNode();

            }
            else if (block == Btn_DelectNode)
            {
                // Deleting needs a selection. With none selected, the user is told so and the
                // callback returns early.
                var selectedNodes = tree_controlLabels.GetSelectedNodes();
                if (selectedNodes == null || selectedNodes.Length == 0)
                {
                    theUI.NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, "请选择要删除的节点");
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Appends a new label node at the root level, made as InitDialog makes each property's
        /// node. It names no property yet: its ID is one more than the highest in use, and its text
        /// is "Label" with that ID, e.g. "Label1" for the first node added.
        /// </summary>
        private void AddNewNode()
        {
            try
            {
                // The Count check is needed because Max throws on an empty sequence. For example,
                // with five property nodes (ID 0) and labels 1 and 2 already added, Max gives 2,
                // so the new ID is 3 and the text is "Label3".
                int id = keyValuePairs.Count == 0 ? 1 : keyValuePairs.Values.Max(p => p.ID) + 1;
                MtEntity.Config.PropertyNameData propertyData = new MtEntity.Config.PropertyNameData()
                {
                    ID = id,
                    Name = string.Empty,
                    DisplayText = "Label" + id,
                };
                Node node = tree_controlLabels.CreateNode(propertyData.DisplayText);
                tree_controlLabels.InsertNode(node, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.Last);
                node.SetColumnDisplayText(0, propertyData.DisplayText);
                node.DisplayIcon = "Mt_Component_g";
                node.SelectedIcon = "Mt_Component_g";
                // Recording the node here makes the next AddNewNode call count this ID when it
                // takes the maximum.
                keyValuePairs.Add(node, propertyData);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Add Node", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void DeleteSelectedNode()
        {

        }


        #endregion



        #region Variable Declarations

        #endregion
    }
    //------------------------------------------------------------------------------
    //Represents Block UI Styler Registration Entry
    //------------------------------------------------------------------------------
    public class DrawingTemplateEntrance
    {
        /// <summary>
        /// Each call builds a new dialog instance and shows it.
        /// </summary>
        public static void main()
        {
            DrawingTemplateDialog test = new DrawingTemplateDialog();
            test.Show();
        }
    }
}
