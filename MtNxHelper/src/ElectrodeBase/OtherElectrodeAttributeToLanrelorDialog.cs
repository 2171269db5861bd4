/*
 * Block Styler dialog that lists the selected electrode records in a five-column tree. It lets the
 * user add bodies, give records a coordinate frame and choose whether layers close after
 * conversion. Every edit goes straight into the shared Data object, and AllKeyNodes links each
 * tree node to its record. Selecting a node highlights its bodies and moves the display part's WCS
 * to the record's frame; deselecting restores the frame Data captured at construction. LoadData
 * runs from dialogShown_cb, so the tree is filled on each show from Main's loop.
 */
using MtDialog.Properties;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
using MtNxHelper.ElectrodeInputOut;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Resources;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 转正其他属性的电极-选择电极数据对话框
    /// </summary>
    public class OtherElectrodeAttributeToLanrelorDialog : DialogBase
    {
        public OtherElectrodeAttributeToLanrelorData Data { get; set; }
        protected override byte[] DlxResource => Resources.OtherElectrodeAttributeToLanrelorDialog;
        protected override ResourceManager DlxLableResource => OtherElectrodeAttributeToLanrelorRes.ResourceManager;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;
        NXOpen.BlockStyler.Tree tree_control0;// Block类型: Tree
        NXOpen.BlockStyler.Button buttonSelectOtherElectrode;
        NXOpen.BlockStyler.Button buttonCoordinateRedirection;
        NXOpen.BlockStyler.Button buttonCsysAbsolute;
        NXOpen.BlockStyler.Toggle toggleCloseLayerAfterCompletion;
        private UFSession ufs = UFSession.GetUFSession();
        private NXOpen.BlockStyler.Node CurNode { get; set; }
        /// <summary>
        /// Maps each tree node to the record it shows; the coordinate buttons and the select
        /// callback find records here, and a missing key throws KeyNotFoundException.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, OtherElectrodeData> AllKeyNodes = new Dictionary<NXOpen.BlockStyler.Node, OtherElectrodeData>();
        /// <summary>
        /// Tags highlighted by the last node selection, kept so UnHighlight can clear them.
        /// </summary>
        private List<Tag> lastTags = new List<Tag>();
        #region UI events
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonSelectOtherElectrode = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectOtherElectrode");
                buttonCoordinateRedirection = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonCoordinateRedirection");
                buttonCsysAbsolute = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonCsysAbsolute");
                toggleCloseLayerAfterCompletion = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCloseLayerAfterCompletion");
                // Node selection is routed to OnSelectcallback; a failure to find a block is
                // reported without stopping the dialog.
                tree_control0.SetOnSelectHandler(OnSelectcallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// The close-layer toggle is the one setting carried across shows: before any Apply its
        /// dialog default is copied into Data, afterwards Data's value is pushed back into the
        /// toggle.
        /// </summary>
        private void LoadData()
        {
            if (!Data.Applied)
            {
                Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");
            }
            else
            {
                toggleCloseLayerAfterCompletion.GetProperties().SetLogical("Value", Data.IsCloseLayerAfterCompletion);
            }
            // Column indexes match LoadTreeData: 0 holds the node text (body name), then frame
            // name, layer, body count and information.
            tree_control0.InsertColumn(0, "Electrode", 280);
            tree_control0.InsertColumn(1, "Direction", 145);
            tree_control0.InsertColumn(2, "Layer", 70);
            tree_control0.InsertColumn(3, "Quantity", 70);
            tree_control0.InsertColumn(4, "Information", 200);
            LoadTreeData();
            // Starts with no node current, so both coordinate buttons begin disabled.
            UnHighlight();
        }
        private void LoadTreeData()
        {
            foreach (var eleData in Data.OtherElectrodes)
            {
                NXOpen.BlockStyler.Node node_myNode1 = tree_control0.CreateNode(eleData.BodyName);
                tree_control0.InsertNode(node_myNode1, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.AlwaysLast);
                node_myNode1.DisplayIcon = "Mt_Electrode_Create_Base_a";
                node_myNode1.SelectedIcon = "Mt_Electrode_Create_Base_a";
                node_myNode1.SetColumnDisplayText(1, eleData.WcsName);
                node_myNode1.SetColumnDisplayText(2, eleData.BodyLayer.ToString());
                node_myNode1.SetColumnDisplayText(3, eleData.ElectrodeBodys.Count.ToString());
                node_myNode1.SetColumnDisplayText(4, eleData.Information);
                AllKeyNodes.Add(node_myNode1, eleData);
            }
        }
        private void DelAllNodes()
        {
            CurNode = null;
            // Deletes the current root until none remain; CurNode and the map are reset so no
            // callback reaches a deleted node.
            while (tree_control0.RootNode != null)
            {
                NXOpen.BlockStyler.Node node = tree_control0.RootNode;
                tree_control0.DeleteNode(node);
            }
            AllKeyNodes.Clear();
        }
        /// <summary>
        /// Stores the toggle, clears highlights and sets Applied, which switches LoadData to
        /// restoring the toggle on the next show.
        /// </summary>
        public override int apply_cb()
        {
            Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");
            UnHighlight();
            Data.Applied = true;
            return 0;
        }
        public override void dialogShown_cb()
        {
            LoadData();
        }
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == buttonSelectOtherElectrode)
                {
                    // Highlights are cleared before the selection prompt; the tree is then rebuilt
                    // from the whole record list, so new records follow the earlier ones with
                    // their current information.
                    UnHighlight();
                    Data.AddSelectBody();
                    DelAllNodes();
                    LoadTreeData();
                }
                else if (block == buttonCoordinateRedirection)
                {
                    //选择坐标
                    string strCurWcs = CurNode?.GetColumnDisplayText(1) ?? string.Empty;
                    SelectCoordinate selectCs = new SelectCoordinate();
                    CartesianCoordinateSystem csys = null;
                    // Nothing changes if the pick is cancelled; otherwise the WCS moves to the
                    // picked frame and its coordinate system becomes Data.CurCoordinate.
                    var csyData = selectCs.SelectCsys();
                    if (csyData != null)
                    {
                        Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(csyData.OriginPoint, csyData.PartM3x3);
                        csys = Session.GetSession().Parts.Work.WCS.CoordinateSystem;
                    }
                    if (csys != null)
                    {
                        Data.CurCoordinate = csys;
                        // Applies to every selected node, not only CurNode; only WorkPoint3d and
                        // WorkMM3X3 change, which otherToLanrelor later applies, while
                        // WorkCoordinate stays as it was.
                        foreach (NXOpen.BlockStyler.Node node in tree_control0.GetSelectedNodes())
                        {
                            OtherElectrodeData node_cur = AllKeyNodes[node];
                            var MM3X3 = csys.Orientation.Element;
                            List<string> strList = new List<string>();
                            // The shown frame name is the nine matrix entries rounded to 7
                            // decimals, row by row, so an identity orientation reads
                            // 1,0,0,0,1,0,0,0,1.
                            strList.Add(Math.Round(MM3X3.Xx,7).ToString());
                            strList.Add(Math.Round(MM3X3.Xy, 7).ToString());
                            strList.Add(Math.Round(MM3X3.Xz, 7).ToString());
                            strList.Add(Math.Round(MM3X3.Yx, 7).ToString());
                            strList.Add(Math.Round(MM3X3.Yy, 7).ToString());
                            strList.Add(Math.Round(MM3X3.Yz, 7).ToString());
                            strList.Add(Math.Round(MM3X3.Zx, 7).ToString());
                            strList.Add(Math.Round(MM3X3.Zy, 7).ToString());
                            strList.Add(Math.Round(MM3X3.Zz, 7).ToString());
                            node_cur.WcsName = string.Join(",", strList);
                            node_cur.WorkPoint3d = csys.Origin;
                            node_cur.WorkMM3X3 = csys.Orientation.Element;
                            node.SetColumnDisplayText(1, node_cur.WcsName);
                        }
                    }
                }
                else if (block == buttonCsysAbsolute)
                {
                    //转换ABS坐标
                    PubTools.SetAbsoluteCoordinate();
                    // After PubTools.SetAbsoluteCoordinate the current WCS is read back and its
                    // frame stored on each selected node; an unnamed system shows as ABS.
                    CartesianCoordinateSystem csys = Session.GetSession().Parts.Work.WCS.CoordinateSystem;
                    Data.CurCoordinate = csys;
                    foreach (NXOpen.BlockStyler.Node node in tree_control0.GetSelectedNodes())
                    {
                        OtherElectrodeData node_cur = AllKeyNodes[node];
                        node_cur.WcsName = string.IsNullOrEmpty(csys.Name) ? "ABS" : csys.Name;
                        node_cur.WorkPoint3d = csys.Origin;
                        node_cur.WorkMM3X3 = csys.Orientation.Element;
                        node.SetColumnDisplayText(1, node_cur.WcsName);
                    }
                }
                else if (block == toggleCloseLayerAfterCompletion)
                {
                    // Keeps Data in step as soon as the toggle is clicked, without waiting for
                    // Apply.
                    Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");
                }

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// On selection the node becomes current, the coordinate buttons are enabled, its bodies
        /// are highlighted and the display WCS moves to its frame; Data.CurCoordinate becomes the
        /// record's WorkCoordinate, so bodies picked next copy that frame.
        /// </summary>
        public void OnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool Selected)
        {
            Part objdisplayPart = Session.GetSession().Parts.Display;
            if (Selected)
            {
                CurNode = node;
                buttonCoordinateRedirection.Enable = true;
                buttonCsysAbsolute.Enable = true;
                // The list is emptied before new tags are added, so only this node's bodies are
                // remembered for UnHighlight.
                lastTags.Clear();
                var eleData = AllKeyNodes[node];
                foreach (var body in eleData.ElectrodeBodys)
                {
                    ufs.Disp.SetHighlight(body.Tag, 1);
                    lastTags.Add(body.Tag);
                }
                objdisplayPart.WCS.SetOriginAndMatrix(eleData.WorkPoint3d, eleData.WorkMM3X3);
                Data.CurCoordinate = AllKeyNodes[node].WorkCoordinate;
            }
            else
            {
                // Deselection restores the WCS to the origin and matrix Data captured at
                // construction and makes that the frame for later picks.
                CurNode = null;
                UnHighlight();
                objdisplayPart.WCS.SetOriginAndMatrix(Data.CurWorkPoint3d, Data.CurWorkMM3X3);
                Data.CurCoordinate = objdisplayPart.WCS.CoordinateSystem;
            }
        }
        /// <summary>
        /// Disables both coordinate buttons and clears the highlight on each remembered tag;
        /// lastTags itself is kept until the next node selection.
        /// </summary>
        private void UnHighlight()
        {
            buttonCoordinateRedirection.Enable = false;
            buttonCsysAbsolute.Enable = false;
            foreach (Tag tag in lastTags)
            {
                ufs.Disp.SetHighlight(tag, 0);
            }
        }

        #endregion
    }
}
