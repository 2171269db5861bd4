using MtEntity.Config;
using MtNxHelper.Base;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// 程序备注: Block Styler dialog that edits the remarks of the part's NC program groups. The
    /// tree lists the program rows of every bill; the remark typed (or picked from the configured
    /// NC remarks) goes to the rows selected in the tree, and OK writes each row's remark to its
    /// program group as the "Remarks" attribute, which post processing shows and prints.
    /// </summary>
    public class ProgramRemarkDialog : DialogBase
    {
        private const string RemarksAttribute = "Remarks";

        private Tree tree_control0;
        private StringBlock stringRemark;

        /// <summary>
        /// Maps each tree row to the program row it shows.
        /// </summary>
        private readonly Dictionary<Node, PostNXObject> nodeRows = new Dictionary<Node, PostNXObject>();

        /// <summary>
        /// The remarks as they were when the dialog opened; Cancel puts them back.
        /// </summary>
        private readonly Dictionary<PostNXObject, string> originalRemarks = new Dictionary<PostNXObject, string>();

        public PostProcessData Data { get; set; }

        protected override byte[] DlxResource => MtDialog.Properties.Resources.ProgramRemarkDialog;

        protected override ResourceManager DlxLableResource => PostProcessRes.ResourceManager;

        /// <summary>
        /// 程序备注 (menu Mt_Program_Remark): reads the program groups of the display part as post
        /// processing does and edits their remarks. A part without program groups shows why.
        /// </summary>
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            PostProcessData data = new PostProcessData();
            data.Template = ConfigData.Config.DefaultProgramBillTemplate;
            try
            {
                data.InitPart(null);
                if (data.PostPart == null || !GetRows(data).Any())
                {
                    string info = data.PostPart == null && data.WringInfos.Count > 0
                        ? string.Join(Environment.NewLine, data.WringInfos)
                        : PostProcessRes.The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated;
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, info);
                    return;
                }
                EditRemark(data);
            }
            finally
            {
                data.OriginalPartState?.ToOrigianlState();
            }
        }

        /// <summary>
        /// Edits the remarks of the program rows of data.PostPart; on OK they are in the rows and
        /// on their program groups.
        /// </summary>
        public static void EditRemark(PostProcessData data)
        {
            if (data?.PostPart == null)
            {
                return;
            }
            using (ProgramRemarkDialog dialog = new ProgramRemarkDialog())
            {
                dialog.Data = data;
                dialog.Show();
            }
        }

        /// <summary>
        /// The program rows of every bill, in tree order.
        /// </summary>
        private static IEnumerable<PostNXObject> GetRows(PostProcessData data)
        {
            return data.PostPart.PostBills.SelectMany(b => b.GroupPostNXObjects).SelectMany(g => g.PostNXObjects).Distinct();
        }

        public override void initialize_cb()
        {
            try
            {
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                stringRemark = (StringBlock)theDialog.TopBlock.FindBlock("stringRemark");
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
            tree_control0.InsertColumn(1, "Type", 60);
            tree_control0.InsertColumn(2, "Remark", 200);
            foreach (PostNXObject row in GetRows(Data))
            {
                Node node = tree_control0.CreateNode(row.ProgramGroupName);
                node.DisplayIcon = "Group";
                node.SelectedIcon = "Group";
                tree_control0.InsertNode(node, null, null, Tree.NodeInsertOption.Last);
                node.SetColumnDisplayText(1, row.ProgramType);
                node.SetColumnDisplayText(2, row.Remarks);
                nodeRows.Add(node, row);
                originalRemarks[row] = row.Remarks;
            }
            string remarks = ConfigData.Config.DefaultElectrodeBaseConfig?.ElectrodeNCRemark ?? string.Empty;
            stringRemark.GetProperties().SetStrings("ListItems", remarks.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Writes the remark of every row to its program group.
        /// </summary>
        public override int apply_cb()
        {
            foreach (PostNXObject row in nodeRows.Values)
            {
                if (row.NXNcGroup != null)
                {
                    PropertyTool.SetAttribute(row.NXNcGroup, RemarksAttribute, row.Remarks ?? string.Empty);
                }
                originalRemarks[row] = row.Remarks;
            }
            return 0;
        }

        /// <summary>
        /// The remarks typed since the last Apply are dropped.
        /// </summary>
        public override int Cancel_cb()
        {
            foreach (KeyValuePair<PostNXObject, string> item in originalRemarks)
            {
                item.Key.Remarks = item.Value;
            }
            return 0;
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == stringRemark)
                {
                    List<Node> nodes = tree_control0.GetSelectedNodes().Where(n => nodeRows.ContainsKey(n)).ToList();
                    if (nodes.Count == 0)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Please_select_the_entity);
                        return 0;
                    }
                    string remark = stringRemark.GetProperties().GetString("Value") ?? string.Empty;
                    foreach (Node node in nodes)
                    {
                        nodeRows[node].Remarks = remark;
                        node.SetColumnDisplayText(2, remark);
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
        /// Selecting a row puts its remark into the remark field.
        /// </summary>
        private void OnSelectcallback(Tree tree, Node node, int columnID, bool selected)
        {
            if (selected && nodeRows.TryGetValue(node, out PostNXObject row))
            {
                stringRemark.GetProperties().SetString("Value", row.Remarks ?? string.Empty);
            }
        }
    }
}
