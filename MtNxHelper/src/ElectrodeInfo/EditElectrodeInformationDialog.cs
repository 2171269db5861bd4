/*
 * Drives an NX Block Styler dialog for editing the stored attributes of a set of electrodes, one
 * tree node per electrode. Each tree node maps to its ElectrodeInfoData. Selecting a node copies
 * that electrode's attributes into the form, highlights its bodies and, in separate-display mode,
 * blanks every other electrode. The apply button writes the form back into the attributes, names
 * and layers of the bodies of the selected electrodes. With one electrode selected every field is
 * written and the next node is selected. With several selected the per-electrode fields are locked
 * and only the shared fields are written to each.
 */
using MtDialog.Properties;
using MtEntity;
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeBase;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// Block Styler dialog whose callbacks (initialize, dialog shown, update, apply) are invoked by
    /// the DialogBase framework. initialize_cb must run before dialogShown_cb, because LoadData and
    /// ChangeDisplay use blocks that initialize_cb looks up.
    /// </summary>
    public class EditElectrodeInformationDialog : DialogBase
    {
        /// <summary>
        /// Maps each tree node to the electrode it shows, filled once in LoadDataToListView; every
        /// selection, highlight and apply step resolves its electrode through this map, so a node
        /// missing from it would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Node, ElectrodeInfoData> keyValues = new Dictionary<Node, ElectrodeInfoData>();
        /// <summary>
        /// Shared NX UF session, used here for body highlighting; the write-back code fetches the
        /// session again instead of using this field.
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();
        List<Tag> lastTags = new List<Tag>();
        /// <summary>
        /// Nodes selected in the tree, in the order GetSelectedNodes returns them; the first one
        /// drives the form and the count decides between single and multiple apply.
        /// </summary>
        private List<Node> SelectNodes = new List<Node>();

        /// <summary>
        /// 编辑电极集合
        /// </summary>
        public EditElectrodeInformationData Data { get; set; }
        /// <summary>
        /// 当前选中的电极数据
        /// </summary>
        private ElectrodeInfoData curInfoData;
        /// <summary>
        /// Node of the electrode shown in the form; null while nothing is selected, which turns the
        /// Up and Down buttons into no-ops.
        /// </summary>
        private Node curNode;

        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;
        private NXOpen.BlockStyler.Tree tree_control0;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;
        private NXOpen.BlockStyler.StringBlock stringEleID;
        private NXOpen.BlockStyler.IntegerBlock integerLayer;
        private NXOpen.BlockStyler.Table table1;
        private NXOpen.BlockStyler.Label label05;
        private NXOpen.BlockStyler.Label label06;
        private NXOpen.BlockStyler.Label label07;
        private NXOpen.BlockStyler.Label label09;
        private NXOpen.BlockStyler.DoubleBlock doubleBaseLength;
        private NXOpen.BlockStyler.DoubleBlock doubleBaseWidth;
        private NXOpen.BlockStyler.DoubleBlock doubleBaseHeight;
        private NXOpen.BlockStyler.Label label010;
        private NXOpen.BlockStyler.DoubleBlock doubleMatrialLength;
        private NXOpen.BlockStyler.DoubleBlock doubleMatrialWidth;
        private NXOpen.BlockStyler.DoubleBlock doubleMatrialHeight;
        private NXOpen.BlockStyler.Table table6;
        private NXOpen.BlockStyler.Label labelBaseDistance;
        private NXOpen.BlockStyler.Label labelBaseDistance1;
        private NXOpen.BlockStyler.IntegerBlock integerBlankHeight;
        private NXOpen.BlockStyler.Table table2;
        private NXOpen.BlockStyler.Label label013;
        private NXOpen.BlockStyler.Label label011;
        private NXOpen.BlockStyler.Label label012;
        private NXOpen.BlockStyler.Toggle useRough;
        private NXOpen.BlockStyler.StringBlock stringRoughMaterials;
        private NXOpen.BlockStyler.IntegerBlock RoughCount;
        private NXOpen.BlockStyler.DoubleBlock RoughGap;
        private NXOpen.BlockStyler.Toggle useSemiFinish;
        private NXOpen.BlockStyler.StringBlock stringSemiFinishMaterials;
        private NXOpen.BlockStyler.IntegerBlock SemiFinishCount;
        private NXOpen.BlockStyler.DoubleBlock SemiFinishGap;
        private NXOpen.BlockStyler.Toggle useFine;
        private NXOpen.BlockStyler.StringBlock stringFinishMaterials;
        private NXOpen.BlockStyler.IntegerBlock FinishCount;
        private NXOpen.BlockStyler.DoubleBlock FinishGap;
        private NXOpen.BlockStyler.TabControl tabControl;
        private NXOpen.BlockStyler.Group tabPageInfo;
        private NXOpen.BlockStyler.Table table4;
        private NXOpen.BlockStyler.Label label01;
        private NXOpen.BlockStyler.Toggle toggleWireCut;
        private NXOpen.BlockStyler.Toggle toggleNcSide;
        private NXOpen.BlockStyler.Toggle toggleCc;
        private NXOpen.BlockStyler.Toggle toggleFitFace;
        private NXOpen.BlockStyler.Label label014;
        private NXOpen.BlockStyler.Toggle toggleJs;
        private NXOpen.BlockStyler.Toggle toggleBl;
        private NXOpen.BlockStyler.Toggle toggleXT;
        private NXOpen.BlockStyler.Toggle toggleCE;
        private NXOpen.BlockStyler.Label label0;
        private NXOpen.BlockStyler.Toggle toggleJM;
        private NXOpen.BlockStyler.Toggle toggleWM;
        private NXOpen.BlockStyler.Toggle toggleKZ;
        private NXOpen.BlockStyler.Toggle toggleQJ;
        private NXOpen.BlockStyler.Button buttonSelectNc;
        private NXOpen.BlockStyler.StringBlock stringNCRemark;
        private NXOpen.BlockStyler.Button buttonSelectEDM;
        private NXOpen.BlockStyler.StringBlock stringEDMRemark;
        private NXOpen.BlockStyler.Button buttonSelectMakeCraft;
        private NXOpen.BlockStyler.StringBlock stringEleMakeCraft;
        private NXOpen.BlockStyler.Group tabPage0;
        private NXOpen.BlockStyler.StringBlock stringRoughness;
        private NXOpen.BlockStyler.StringBlock stringOrbitMode;
        private NXOpen.BlockStyler.StringBlock stringShapeCategory;
        private NXOpen.BlockStyler.StringBlock stringProcessingMethod;
        private NXOpen.BlockStyler.DoubleBlock doubleEDMHeight;
        private NXOpen.BlockStyler.DoubleBlock doubleDimension;
        private NXOpen.BlockStyler.Group tabPage1;
        private NXOpen.BlockStyler.Table table5;
        private NXOpen.BlockStyler.Label label02;
        private NXOpen.BlockStyler.Toggle toggleManualEDM;
        private NXOpen.BlockStyler.Toggle toggleIsGapOffset;
        private NXOpen.BlockStyler.Toggle toggleManualCheckPoint;
        private NXOpen.BlockStyler.StringBlock stringToleranceTypeName;
        private NXOpen.BlockStyler.StringBlock stringMeasuringNeedleName;
        private NXOpen.BlockStyler.Group tabPage;
        private NXOpen.BlockStyler.Separator separator01;
        private NXOpen.BlockStyler.Toggle toggleDisplaySeparately;
        private NXOpen.BlockStyler.Button buttonMtApply;
        private NXOpen.BlockStyler.Button buttonUp;
        private NXOpen.BlockStyler.Button buttonDown;

        /// <summary>
        /// Hands the base class the embedded dialog layout that the block names in initialize_cb
        /// are looked up in.
        /// </summary>
        protected override byte[] DlxResource => Resources.EditElectrodeInformationDialog;

        /// <summary>
        /// Resource manager the base class uses for the dialog's label texts.
        /// </summary>
        protected override ResourceManager DlxLableResource => EditElectrodeInformationRes.ResourceManager;

        /// <summary>
        /// Turns off the highlight on the bodies of the selected electrodes before the dialog
        /// applies or closes; returns 0. No attribute writing happens here, only through
        /// buttonMtApply.
        /// </summary>
        public override int apply_cb()
        {
            Highlight(false);

            return 0;
        }

        /// <summary>
        /// Fills the tree and selects its first node, then applies the display mode; ChangeDisplay
        /// must follow LoadData so the toggle value is already copied into Data.
        /// </summary>
        public override void dialogShown_cb()
        {
            LoadData();
            ChangeDisplay();
        }

        /// <summary>
        /// Runs once when the dialog is shown, after initialize_cb has found all blocks.
        /// </summary>
        private void LoadData()
        {
            // Single column 0 holds the electrode ID, and SetColumnDisplayText(0, ...) later
            // rewrites it after the ID is edited.
            tree_control0.InsertColumn(0, "Electrode", 280);
            tabControl.GetProperties().SetInteger("ActivePage", 0);
            // Takes the toggle's initial value into Data so that ChangeDisplay uses the dialog's
            // starting state rather than whatever Data held before.
            Data.DisplaySeparately = toggleDisplaySeparately.GetProperties().GetLogical("Value");

            // Each electrode becomes one top-level node; since each is inserted first, the tree
            // lists them in reverse order, e.g. A, B, C shows as C, B, A.
            foreach (var item in Data.Electrodes)
            {
                LoadDataToListView(item);
            }

            // On an empty electrode list there is no root node and the form stays unloaded until
            // the user selects something.
            if (tree_control0.RootNode != null)
            {
                tree_control0.SelectNode(tree_control0.RootNode, true, false);
            }
        }

        /// <summary>
        /// Creates one top-level node labeled with the electrode ID and registers it in keyValues.
        /// </summary>
        private void LoadDataToListView(ElectrodeInfoData item)
        {
            NXOpen.BlockStyler.Node node = tree_control0.CreateNode(item.Attribute.Electorde_ID);
            node.DisplayIcon = "Mt_Electrode_Create";
            node.SelectedIcon = "Mt_Electrode_Create";
            // Insert with no parent and no sibling, at the first position, so the node inserted
            // last ends up at the top.
            tree_control0.InsertNode(node, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.First);
            // The node is always new, so the key is unique; Add would throw on a repeated key.
            keyValues.Add(node, item);
        }

        /// <summary>
        /// Binds every field to its Block Styler block by name, then sets enable states and fills
        /// the drop-down lists; a block name that doesn't match the layout leaves the field null.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // Each FindBlock string must match a block name in the dialog layout exactly, and
                // each cast must match that block's type or the cast throws and lands in the catch
                // below.
                buttonUp = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonUp");
                buttonDown = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDown");
                scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
                scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                stringEleID = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringEleID");
                integerLayer = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                table1 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table1");
                label05 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label05");
                label06 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label06");
                label07 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label07");
                label09 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label09");
                doubleBaseLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseLength");
                doubleBaseWidth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseWidth");
                doubleBaseHeight = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseHeight");
                label010 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label010");
                doubleMatrialLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialLength");
                doubleMatrialWidth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialWidth");
                doubleMatrialHeight = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialHeight");
                table6 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table6");
                labelBaseDistance = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelBaseDistance");
                labelBaseDistance1 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelBaseDistance1");
                integerBlankHeight = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerBlankHeight");
                table2 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table2");
                label013 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label013");
                label011 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label011");
                label012 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useRough");
                stringRoughMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
                RoughCount = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("RoughCount");
                RoughGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                stringSemiFinishMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
                SemiFinishCount = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("SemiFinishCount");
                SemiFinishGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFine = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useFine");
                stringFinishMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
                FinishCount = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("FinishCount");
                FinishGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                tabControl = (NXOpen.BlockStyler.TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPageInfo = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPageInfo");
                table4 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table4");
                label01 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label01");
                toggleWireCut = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleWireCut");
                toggleNcSide = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleNcSide");
                toggleCc = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCc");
                toggleFitFace = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleFitFace");
                label014 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label014");
                toggleJs = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleJs");
                toggleBl = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBl");
                toggleXT = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleXT");
                toggleCE = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCE");
                label0 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");
                toggleJM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleJM");
                toggleWM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleWM");
                toggleKZ = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleKZ");
                toggleQJ = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleQJ");
                buttonSelectNc = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectNc");
                stringNCRemark = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringNCRemark");
                buttonSelectEDM = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectEDM");
                stringEDMRemark = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringEDMRemark");
                buttonSelectMakeCraft = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectMakeCraft");
                stringEleMakeCraft = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringEleMakeCraft");
                tabPage0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage0");
                stringRoughness = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringRoughness");
                stringOrbitMode = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringOrbitMode");
                stringShapeCategory = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringShapeCategory");
                stringProcessingMethod = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringProcessingMethod");
                doubleEDMHeight = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleEDMHeight");
                doubleDimension = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDimension");
                tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
                table5 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table5");
                label02 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label02");
                toggleManualEDM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleManualEDM");
                toggleIsGapOffset = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIsGapOffset");
                toggleManualCheckPoint = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleManualCheckPoint");
                stringToleranceTypeName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringToleranceTypeName");
                stringMeasuringNeedleName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringMeasuringNeedleName");
                tabPage = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage");
                separator01 = (NXOpen.BlockStyler.Separator)theDialog.TopBlock.FindBlock("separator01");
                toggleDisplaySeparately = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleDisplaySeparately");
                buttonMtApply = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonMtApply");

                // Selection changes in the tree go to OnSelectCallback, which loads the form and
                // updates highlight and display.
                tree_control0.SetOnSelectHandler(OnSelectCallback);
                stringEleID.Enable = true;
                integerLayer.Enable = true;
                useRough.Enable = true;
                useSemiFinish.Enable = true;
                useFine.Enable = true;

                // Material height is derived: update_cb recomputes it from the blank height, so it
                // is not typed in directly. Base dimensions are shown only, filled from the
                // electrode's Specs attribute.
                doubleMatrialHeight.Enable = false;
                doubleBaseLength.Enable = false;
                doubleBaseWidth.Enable = false;
                doubleBaseHeight.Enable = false;
                // Must run after all blocks are bound because it writes list items into several
                // string blocks.
                InitUiData();
            }
            catch (Exception ex)
            {
                // Any failure during setup, including a bad cast, is shown as an error box with
                // the full exception text rather than being thrown on.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Called by the tree for a select or a deselect event. On select it enables the form and
        /// navigation and loads the first selected electrode. On deselect it disables them and
        /// clears the current electrode. Either way the display mode is applied again at the end.
        /// </summary>
        public void OnSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            // selected is true when the event is a selection; a deselect event takes the else
            // branch.
            if (selected)
            {
                // The list is rebuilt from the tree's full current selection on each select event,
                // so it holds the nodes selected now, not only the one in this event.
                SelectNodes.Clear();
                scrolledWindow1.GetProperties().SetLogical("Enable", true);
                buttonUp.GetProperties().SetLogical("Enable", true);
                buttonDown.GetProperties().SetLogical("Enable", true);

                // The tree's full selection can hold several nodes when the user multi-selects;
                // the node passed in is not used.
                Node[] nodes = tree.GetSelectedNodes();
                if (nodes != null && nodes.Length > 0)
                {
                    SelectNodes.AddRange(nodes);
                    // With several nodes selected only the first one's values appear in the form;
                    // the multiple apply later writes those shared values to every selected
                    // electrode.
                    curNode = SelectNodes[0];
                    curInfoData = keyValues[curNode];
                    LoadElectrodeInfo(curInfoData);
                    // More than one node locks ID, layer and the two tables, since those fields
                    // cannot share one value across electrodes.
                    LockSelectMultiple(nodes.Length > 1);

                }
                // Highlights the bodies of every node just collected in SelectNodes.
                Highlight(selected);
            }
            else
            {
                // With nothing selected the form and the Up and Down buttons are disabled.
                scrolledWindow1.GetProperties().SetLogical("Enable", false);
                buttonUp.GetProperties().SetLogical("Enable", false);
                buttonDown.GetProperties().SetLogical("Enable", false);

                // Clearing these makes ChangeDisplay restore the original part state and makes
                // buttonDownClick and buttonUpClick do nothing.
                curInfoData = null;
                curNode = null;
                // Locks the per-electrode fields as in the multiple case, so they stay disabled
                // until a new selection.
                LockSelectMultiple(true);
                Highlight(selected);
                // Unhighlighting must come before the clear, since Highlight only acts on the
                // nodes still in SelectNodes.
                SelectNodes.Clear();
            }
            // Reapplies separate display, which now either isolates the new current electrode or
            // restores the original state when curInfoData is null.
            ChangeDisplay();
        }

        /// <summary>
        /// Sets or clears the NX highlight on every body of every electrode in SelectNodes; an
        /// empty SelectNodes does nothing.
        /// </summary>
        private void Highlight(bool setHightlight)
        {
            // UF highlight action: 1 turns the highlight on and 0 turns it off.
            int action = 0;
            if (setHightlight)
            {
                action = 1;
            }
            else
            {
                action = 0;
            }
            // Each node must be in keyValues; the lookup throws otherwise.
            foreach (var item in SelectNodes)
            {
                ElectrodeInfoData infoData = keyValues[item];
                foreach (var tag in infoData.Graphic.Bodys)
                {
                    ufs.Disp.SetHighlight(tag.Tag, action);
                }
            }
        }

        /// <summary>
        /// Enables ID, layer and the two tables for a single electrode and disables them when
        /// multiple is true.
        /// </summary>
        private void LockSelectMultiple(bool multiple)
        {
            stringEleID.GetProperties().SetLogical("Enable", !multiple);
            integerLayer.GetProperties().SetLogical("Enable", !multiple);

            table1.GetProperties().SetLogical("Enable", !multiple);
            table6.GetProperties().SetLogical("Enable", !multiple);
        }

        /// <summary>
        /// Copies one electrode's attributes into every form field and resets the process flags in
        /// Data from its remarks. Numeric specs arrive as "L*W*H" strings, and checkboxes come from
        /// a comma-separated remark list.
        /// </summary>
        private void LoadElectrodeInfo(ElectrodeInfoData infoData)
        {
            stringEleID.GetProperties().SetString("Value", infoData.Attribute.Electorde_ID);

            // Reads the layer from the first body, so an electrode with no bodies throws here; the
            // value is also cached in Graphic.ElectrodeLayer, which the apply path writes back to
            // the bodies.
            int layer = infoData.Graphic.Bodys[0].Layer;
            infoData.Graphic.ElectrodeLayer = layer;
            integerLayer.GetProperties().SetInteger("Value", layer);

            double matrialLength = 0;
            double matrialWidth = 0;
            double matrialHeight = 0;

            // Material size is stored as "L*W*H", e.g. "100*50*60" gives 100, 50 and 60. Empty
            // pieces are dropped, so "100**60" yields two parts and is skipped.
            string[] strings = infoData.Attribute.Material_Spec.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
            // Any other part count leaves the three material fields showing their previous values
            // and keeps matrialHeight at 0 for the blank height below.
            if (strings.Length == 3)
            {
                // A part that fails to parse becomes 0, because TryParse sets its out value to 0
                // on failure; parsing uses the current culture, as does the string.Format that
                // writes the spec.
                double.TryParse(strings[0], out matrialLength);
                double.TryParse(strings[1], out matrialWidth);
                double.TryParse(strings[2], out matrialHeight);

                doubleMatrialLength.GetProperties().SetDouble("Value", matrialLength);
                doubleMatrialWidth.GetProperties().SetDouble("Value", matrialWidth);
                doubleMatrialHeight.GetProperties().SetDouble("Value", matrialHeight);
            }

            // Base dimensions use the same "L*W*H" format, read from Specs instead of
            // Material_Spec.
            double baseLength = 0;
            double baseWidth = 0;
            double baseHeight = 0;

            strings = infoData.Attribute.Specs.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
            if (strings.Length == 3)
            {
                double.TryParse(strings[0], out baseLength);
                double.TryParse(strings[1], out baseWidth);
                double.TryParse(strings[2], out baseHeight);

                doubleBaseLength.GetProperties().SetDouble("Value", baseLength);
                doubleBaseWidth.GetProperties().SetDouble("Value", baseWidth);
                doubleBaseHeight.GetProperties().SetDouble("Value", baseHeight);
            }

            // These material strings are not checked against the list items set up in InitUiData.
            stringRoughMaterials.GetProperties().SetString("Value", infoData.Attribute.Rough_Materials);
            stringSemiFinishMaterials.GetProperties().SetString("Value", infoData.Attribute.Semi_Finish_Materials);
            stringFinishMaterials.GetProperties().SetString("Value", infoData.Attribute.Fine_Materials);

            // Counts and gaps are shown as stored; whether each stage is in use is derived from
            // its count further down.
            int roughCount = infoData.Attribute.Rough_Count;
            RoughCount.GetProperties().SetInteger("Value", roughCount);
            int semiFinishCount = infoData.Attribute.Semi_Finish_Count;
            SemiFinishCount.GetProperties().SetInteger("Value", semiFinishCount);
            int finishCount = infoData.Attribute.Fine_Count;
            FinishCount.GetProperties().SetInteger("Value", finishCount);

            double roughGap = infoData.Attribute.Rough_Gap;
            RoughGap.GetProperties().SetDouble("Value", roughGap);
            double gapSemiFinish = infoData.Attribute.Semi_Finish_Gap;
            SemiFinishGap.GetProperties().SetDouble("Value", gapSemiFinish);
            double gapFinish = infoData.Attribute.Fine_Gap;
            FinishGap.GetProperties().SetDouble("Value", gapFinish);

            // Blank height is the material height minus the base height, truncated toward zero.
            // For example, material 60 and base 35.5 give 24.5, shown as 24. If the material spec
            // could not be parsed this becomes 0 minus the base height, e.g. -30.
            int blankHight = (int)(matrialHeight - baseHeight);
            integerBlankHeight.GetProperties().SetInteger("Value", blankHight);

            // Remark and description fields use the wide-string property so they can hold
            // non-ASCII text.
            stringNCRemark.GetProperties().SetString("WideValue", infoData.Attribute.Processing_Remarks);
            stringEDMRemark.GetProperties().SetString("WideValue", infoData.Attribute.EDM_Remarks);
            stringEleMakeCraft.GetProperties().SetString("WideValue", infoData.Attribute.Process_Description);

            // A stage counts as used only when its stored count is above zero, e.g. Rough_Count 0
            // unticks the rough toggle even if gap or materials are set.
            Data.UseRough = infoData.Attribute.Rough_Count > 0;
            Data.UseSemiFinish = infoData.Attribute.Semi_Finish_Count > 0;
            Data.UseFine = infoData.Attribute.Fine_Count > 0;

            useRough.GetProperties().SetLogical("Value", Data.UseRough);
            useSemiFinish.GetProperties().SetLogical("Value", Data.UseSemiFinish);
            useFine.GetProperties().SetLogical("Value", Data.UseFine);

            // Every process checkbox is cleared first so that only the flags listed in this
            // electrode's remarks end up ticked.
            toggleWireCut.GetProperties().SetLogical("Value", false);
            toggleNcSide.GetProperties().SetLogical("Value", false);
            toggleCc.GetProperties().SetLogical("Value", false);
            toggleFitFace.GetProperties().SetLogical("Value", false);
            toggleJs.GetProperties().SetLogical("Value", false);
            toggleXT.GetProperties().SetLogical("Value", false);
            toggleBl.GetProperties().SetLogical("Value", false);
            toggleCE.GetProperties().SetLogical("Value", false);
            toggleJM.GetProperties().SetLogical("Value", false);
            toggleWM.GetProperties().SetLogical("Value", false);
            toggleKZ.GetProperties().SetLogical("Value", false);
            toggleQJ.GetProperties().SetLogical("Value", false);

            // Remarks hold a comma-separated list of process names, the same format ElectrodeUse
            // writes; empty entries are dropped, and an entry matching no resource string is
            // ignored.
            List<string> lines = infoData.Attribute.Remarks.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var item in lines)
            {
                // Each entry is compared with the resource strings, and a match sets both the Data
                // flag and its checkbox, e.g. an entry equal to the Wire_Cut resource ticks the
                // wire-cut toggle.
                if(item == CreateElectrodeBaseRes.Wire_Cut)
                {
                    Data.IsWireCut = true;
                    toggleWireCut.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Side_Milling)
                {
                    Data.IsSideMilligng = true;
                    toggleNcSide.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Smooth)
                {
                    Data.IsSmooth = true;
                    toggleJs.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Lathe)
                {
                    Data.IsLathe = true;
                    toggleCE.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Lettering)
                {
                    Data.IsLettering = true;
                    toggleKZ.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Insert_It)
                {
                    Data.IsInsertIt = true;
                    toggleCc.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Fit_Face)
                {
                    Data.IsFitFace = true;
                    toggleFitFace.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Texture)
                {
                    Data.IsTexture = true;
                    toggleWM.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Mill_Through)
                {
                    Data.IsThrough = true;
                    toggleXT.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Clear_Corner)
                {
                    Data.IsClearCorner = true;
                    toggleQJ.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Avoid)
                {
                    Data.IsAvoid = true;
                    toggleBl.GetProperties().SetLogical("Value", true);
                }
                if(item == CreateElectrodeBaseRes.Mirror_Face)
                {
                    Data.IsMirrorFace = true;
                    toggleJM.GetProperties().SetLogical("Value", true);
                }
            }

            // EDM and measuring values are copied straight across; the drop-down strings are not
            // checked against the configured list items.
            stringRoughness.GetProperties().SetString("WideValue", infoData.Attribute.Surface_Roughness);
            stringOrbitMode.GetProperties().SetString("WideValue", infoData.Attribute.Shake_Method);
            stringShapeCategory.GetProperties().SetString("WideValue", infoData.Attribute.Electrode_Shape);
            stringProcessingMethod.GetProperties().SetString("WideValue", infoData.Attribute.Processing_Method);
            doubleEDMHeight.GetProperties().SetDouble("Value", infoData.Attribute.EDM_Remaining_Height);
            doubleDimension.GetProperties().SetDouble("Value", infoData.Attribute.Processing_Area);

            stringToleranceTypeName.GetProperties().SetString("WideValue", infoData.Attribute.Tolerance_Type);
            stringMeasuringNeedleName.GetProperties().SetString("WideValue", infoData.Attribute.Probe_Stylus);

            toggleManualEDM.GetProperties().SetLogical("Value", infoData.Attribute.Manual_Processing);
            toggleIsGapOffset.GetProperties().SetLogical("Value", infoData.Attribute.Gap_Offset_Body);
            toggleManualCheckPoint.GetProperties().SetLogical("Value", infoData.Attribute.Manual_Check_Point);

            // Clears the base distance label on every load.
            labelBaseDistance.GetProperties().SetString("Label", string.Empty);
        }

        /// <summary>
        /// In separate mode, with an electrode selected, blanks the bodies of every other
        /// electrode. In any other case it restores the part's original display state through
        /// Data.OriginalPartState.
        /// </summary>
        private void ChangeDisplay()
        {
            // Both conditions are needed: with nothing selected there is no electrode to keep
            // visible, so the original state is restored instead.
            if (Data.DisplaySeparately && curInfoData != null)
            {
                foreach (ElectrodeInfoData item in Data.Electrodes)
                {
                    // Compared by reference, so the current electrode is the exact
                    // ElectrodeInfoData object from the node map.
                    if (item == curInfoData)
                    {
                        continue;
                    }
                    foreach (Body body in item.Graphic.Bodys)
                    {
                        body.Blank();
                    }
                }
            }
            else
            {
                // Also runs when separate display is turned off, so that whatever was blanked is
                // restored.
                Data.OriginalPartState.ToOrigianlState();
            }
        }

        /// <summary>
        /// Writes the fields that may be shared across several electrodes into one electrode, then
        /// pushes the attributes onto its bodies. ID, layer and material spec are not touched here;
        /// SetElectrodeInfoValue handles those for a single electrode and then calls this method.
        /// </summary>
        private void SetMultipleElectrodeInfoValue(ElectrodeInfoData infoData)
        {
            // The checkbox values go into Data first because the stage gating below and
            // ElectrodeUse read Data, not the blocks.
            Data.UseRough = useRough.GetProperties().GetLogical("Value");
            Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
            Data.UseFine = useFine.GetProperties().GetLogical("Value");

            // Each process flag is taken from its checkbox; ElectrodeUse turns these flags back
            // into the Remarks text.
            Data.IsWireCut = toggleWireCut.GetProperties().GetLogical("Value");
            Data.IsSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
            Data.IsSmooth = toggleJs.GetProperties().GetLogical("Value");
            Data.IsLathe = toggleCE.GetProperties().GetLogical("Value");
            Data.IsLettering = toggleKZ.GetProperties().GetLogical("Value");
            Data.IsInsertIt = toggleCc.GetProperties().GetLogical("Value");
            Data.IsFitFace = toggleFitFace.GetProperties().GetLogical("Value");
            Data.IsTexture = toggleWM.GetProperties().GetLogical("Value");
            Data.IsThrough = toggleXT.GetProperties().GetLogical("Value");
            Data.IsClearCorner = toggleQJ.GetProperties().GetLogical("Value");
            Data.IsAvoid = toggleBl.GetProperties().GetLogical("Value");
            Data.IsMirrorFace = toggleJM.GetProperties().GetLogical("Value");

            //添加信息
            infoData.Attribute.Rough_Materials = stringRoughMaterials.GetProperties().GetString("Value");
            infoData.Attribute.Semi_Finish_Materials = stringSemiFinishMaterials.GetProperties().GetString("Value");
            infoData.Attribute.Fine_Materials = stringFinishMaterials.GetProperties().GetString("Value");

            // Values are read even for unused stages and are then zeroed by the gating below.
            infoData.Attribute.Rough_Count = RoughCount.GetProperties().GetInteger("Value");
            infoData.Attribute.Semi_Finish_Count = SemiFinishCount.GetProperties().GetInteger("Value");
            infoData.Attribute.Fine_Count = FinishCount.GetProperties().GetInteger("Value");

            infoData.Attribute.Rough_Gap = RoughGap.GetProperties().GetDouble("Value");
            infoData.Attribute.Semi_Finish_Gap = SemiFinishGap.GetProperties().GetDouble("Value");
            infoData.Attribute.Fine_Gap = FinishGap.GetProperties().GetDouble("Value");

            // An unused stage is stored as count 0, gap 0 and no materials. For example, with the
            // fine toggle off and FinishCount 3, Fine_Count becomes 0, which LoadElectrodeInfo
            // later reads back as "fine not used".
            infoData.Attribute.Fine_Count = Data.UseFine ? infoData.Attribute.Fine_Count : 0;
            infoData.Attribute.Fine_Gap = Data.UseFine ? infoData.Attribute.Fine_Gap : 0;
            infoData.Attribute.Fine_Materials = Data.UseFine ? infoData.Attribute.Fine_Materials : string.Empty;

            //粗铣数值控制
            infoData.Attribute.Rough_Count = Data.UseRough ? infoData.Attribute.Rough_Count : 0;
            infoData.Attribute.Rough_Gap = Data.UseRough ? infoData.Attribute.Rough_Gap : 0;
            infoData.Attribute.Rough_Materials = Data.UseRough ? infoData.Attribute.Rough_Materials : string.Empty;

            infoData.Attribute.Semi_Finish_Count = Data.UseSemiFinish ? infoData.Attribute.Semi_Finish_Count : 0;
            infoData.Attribute.Semi_Finish_Gap = Data.UseSemiFinish ? infoData.Attribute.Semi_Finish_Gap : 0;
            infoData.Attribute.Semi_Finish_Materials = Data.UseSemiFinish ? infoData.Attribute.Semi_Finish_Materials : string.Empty;

            // Free-text remarks and the EDM fields come straight from their blocks without checks.
            infoData.Attribute.Processing_Remarks = stringNCRemark.GetProperties().GetString("WideValue");
            infoData.Attribute.EDM_Remarks = stringEDMRemark.GetProperties().GetString("WideValue");
            infoData.Attribute.Process_Description = stringEleMakeCraft.GetProperties().GetString("WideValue");
            infoData.Attribute.Surface_Roughness = stringRoughness.GetProperties().GetString("WideValue");
            infoData.Attribute.Shake_Method = stringOrbitMode.GetProperties().GetString("WideValue");
            infoData.Attribute.Electrode_Shape = stringShapeCategory.GetProperties().GetString("WideValue");
            infoData.Attribute.Processing_Method = stringProcessingMethod.GetProperties().GetString("WideValue");
            infoData.Attribute.EDM_Remaining_Height = doubleEDMHeight.GetProperties().GetDouble("Value");
            infoData.Attribute.Processing_Area = doubleDimension.GetProperties().GetDouble("Value");

            infoData.Attribute.Tolerance_Type = stringToleranceTypeName.GetProperties().GetString("WideValue");
            infoData.Attribute.Probe_Stylus = stringMeasuringNeedleName.GetProperties().GetString("WideValue");

            infoData.Attribute.Manual_Processing = toggleManualEDM.GetProperties().GetLogical("Value");
            infoData.Attribute.Gap_Offset_Body = toggleIsGapOffset.GetProperties().GetLogical("Value");
            infoData.Attribute.Manual_Check_Point = toggleManualCheckPoint.GetProperties().GetLogical("Value");
            // Remarks is rebuilt entirely from the flags, so a remark entry that matched no
            // checkbox when loaded is dropped here.
            infoData.Attribute.Remarks = ElectrodeUse();

            //上传日期
            infoData.UploadDate = DateTime.Now;

            // Every body of the electrode gets the same attributes, name and layer, so that all
            // bodies stay consistent with infoData.
            foreach (var body in infoData.Graphic.Bodys)
            {
                //添加属性
                PropertyTool.SetProperty(infoData.Attribute, body);
                // The body name is the electrode ID, so an ID edited in the single-electrode path
                // must already be in Attribute before this loop runs.
                UFSession.GetUFSession().Obj.SetName(body.Tag, infoData.Attribute.Electorde_ID);

                //设置图层
                UFSession.GetUFSession().Obj.SetLayer(body.Tag, infoData.Graphic.ElectrodeLayer);
            }
        }

        /// <summary>
        /// Single-electrode apply: writes material size, ID and layer, rebuilds the layer
        /// categories, relabels the tree node, then hands the shared fields to
        /// SetMultipleElectrodeInfoValue.
        /// </summary>
        private void SetElectrodeInfoValue(ElectrodeInfoData infoData)
        {
            //材料尺寸 L*W*H
            double matrialLength = doubleMatrialLength.GetProperties().GetDouble("Value");
            double matrialWidth = doubleMatrialWidth.GetProperties().GetDouble("Value");
            double matrialHeight = doubleMatrialHeight.GetProperties().GetDouble("Value");
            // Formatted the same way LoadElectrodeInfo parses it, e.g. 100, 50 and 60 become
            // "100*50*60"; base Specs are not written here.
            infoData.Attribute.Material_Spec = string.Format("{0}*{1}*{2}", matrialLength, matrialWidth, matrialHeight);

            // The ID is taken as typed, with no check for an empty or duplicate value.
            infoData.Attribute.Electorde_ID = stringEleID.GetProperties().GetString("Value");

            //图层
            int layerNo = integerLayer.GetProperties().GetInteger("Value");

            // Categories for the target layer: the electrode's own ElectrodeId, then Electrode or
            // ElectrodeOther depending on the object type, then ElectrodeReferences.
            List<string> layerCategories = new List<string>() { infoData.ElectrodeId };
            if (infoData.Attribute.Object_Type == ObjectTypeEnum.Electrode)
            {
                layerCategories.Add(LayerCategoriesType.Electrode.ToString());
            }
            else
            {
                layerCategories.Add(LayerCategoriesType.ElectrodeOther.ToString());
            }
            layerCategories.Add(LayerCategoriesType.ElectrodeReferences.ToString());

            // Existing categories on that layer number are removed first so the layer ends up with
            // exactly the three categories listed above.
            CreateElectrodeBase.DeletelayerCategories(layerNo);
            foreach (var item in layerCategories)
            {
                CreateElectrodeBase.CreateLayerCategories(layerNo, item);
            }

            // Must be set before SetMultipleElectrodeInfoValue, which moves every body to
            // Graphic.ElectrodeLayer.
            infoData.Graphic.ElectrodeLayer = layerNo;
            // Updates the tree text to the new ID; curNode must be set, as the apply path does
            // before calling this method.
            curNode.SetColumnDisplayText(0, infoData.Attribute.Electorde_ID);
            // Finishes with the shared fields, the Remarks text, the upload time and the per-body
            // write-back.
            SetMultipleElectrodeInfoValue(infoData);
        }


        /// <summary>
        /// Builds the Remarks text from the process flags in Data, in a fixed order, joined by
        /// commas, e.g. wire cut and lathe set gives the two resource strings with a comma between
        /// them. LoadElectrodeInfo splits the same text on commas.
        /// </summary>
        private string ElectrodeUse()
        {
            List<string> useList = new List<string>();
            if (Data.IsWireCut)
            {
                useList.Add(CreateElectrodeBaseRes.Wire_Cut);
            }
            if (Data.IsSideMilligng)
            {
                useList.Add(CreateElectrodeBaseRes.Side_Milling);
            }
            if (Data.IsSmooth)
            {
                useList.Add(CreateElectrodeBaseRes.Smooth);
            }
            if (Data.IsLathe)
            {
                useList.Add(CreateElectrodeBaseRes.Lathe);
            }
            if (Data.IsLettering)
            {
                useList.Add(CreateElectrodeBaseRes.Lettering);
            }
            if (Data.IsInsertIt)
            {
                useList.Add(CreateElectrodeBaseRes.Insert_It);
            }
            if (Data.IsFitFace)
            {
                useList.Add(CreateElectrodeBaseRes.Fit_Face);
            }
            if (Data.IsTexture)
            {
                useList.Add(CreateElectrodeBaseRes.Texture);
            }
            if (Data.IsThrough)
            {
                useList.Add(CreateElectrodeBaseRes.Mill_Through);
            }
            if (Data.IsClearCorner)
            {
                useList.Add(CreateElectrodeBaseRes.Clear_Corner);
            }
            if (Data.IsAvoid)
            {
                useList.Add(CreateElectrodeBaseRes.Avoid);
            }
            if(Data.IsMirrorFace)
            {
                useList.Add(CreateElectrodeBaseRes.Mirror_Face);
            }
            // No flag set gives an empty string rather than null, so LoadElectrodeInfo can split
            // it without a null check.
            if (useList.Count > 0)
            {
                return string.Join(",", useList.ToArray());
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Fills the drop-down lists of the string blocks from the default electrode configuration.
        /// It drops empty and repeated entries from every list except the probe list.
        /// </summary>
        private void InitUiData()
        {
            // Every list below comes from this one configuration object.
            ElectrodeBaseConfig electrodeBaseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            List<string> items = new List<string>();

            // The same list is reused for each drop-down, so each section clears it before filling
            // it.
            items.Clear();
            foreach (var item in electrodeBaseConfig.ElectrodeToleranceTemplates)
            {
                if (string.IsNullOrEmpty(item.Name) || items.Contains(item.Name))
                    continue;
                items.Add(item.Name);
            }

            stringToleranceTypeName.GetProperties().SetStrings("ListItems", items.ToArray());

            items.Clear();
            // Config lists are single strings separated by ';' or ','. For example, "Cu;Gr,Cu"
            // gives the two items Cu and Gr, in first-seen order.
            foreach (var item in electrodeBaseConfig.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                    continue;
                items.Add(item);
            }

            // One material list serves all three stages; the same array is passed to each block.
            stringRoughMaterials.GetProperties().SetStrings("ListItems", items.ToArray());
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", items.ToArray());
            stringFinishMaterials.GetProperties().SetStrings("ListItems", items.ToArray());

            items.Clear();
            foreach (var item in electrodeBaseConfig.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                    continue;
                items.Add(item);
            }
            stringOrbitMode.GetProperties().SetStrings("ListItems", items.ToArray());

            items.Clear();
            foreach (var item in electrodeBaseConfig.ProcessingMethodBase.Split(new string[] { ";",","},StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                    continue;
                items.Add(item);
            }

            stringProcessingMethod.GetProperties().SetStrings("ListItems", items.ToArray());

            items.Clear();
            foreach (var item in electrodeBaseConfig.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                    continue;
                items.Add(item);
            }
            stringShapeCategory.GetProperties().SetStrings("ListItems", items.ToArray());

            items.Clear();
            foreach (var item in electrodeBaseConfig.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                    continue;
                items.Add(item);
            }

            stringRoughness.GetProperties().SetStrings("ListItems", items.ToArray());

            // The probe list is split but not de-duplicated.
            items = ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // A leading empty item lets the user leave the probe unset.
            items.Insert(0, "");
            stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", items.ToArray());
  
        }

        /// <summary>
        /// Handles a change in any block. Most branches do nothing. It checks material against base
        /// size, derives material height, opens the remark pickers, moves the selection and
        /// performs apply. Exceptions are shown in an error box, and the method returns 0 in that
        /// case.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Blocks are compared by reference with the fields bound in initialize_cb.
                if (block == stringEleID)
                {

                }
                else if (block == integerLayer)
                {
                }
                else if (block == doubleBaseLength)
                {

                }
                else if (block == doubleBaseWidth)
                {
                    //宽
                }
                else if (block == doubleBaseHeight)
                {
                    //高
                }
                else if (block == label010)
                {
                }
                else if (block == doubleMatrialLength)
                {
                    //长
                    double baseImsLength = doubleBaseLength.GetProperties().GetDouble("Value");
                    // Material length must not be smaller than the base length; equal is allowed.
                    double imsLength = doubleMatrialLength.GetProperties().GetDouble("Value");
                    if (imsLength < baseImsLength)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_material_size_L_shall_not_be_less_than_the_datum_base_size);
                        // On a too-small value it warns and returns -1 instead of the usual 0, and
                        // leaves the entered value in the field.
                        return -1;
                    }
                }
                else if (block == doubleMatrialWidth)
                {
                    //宽
                    double baseImsWidth = doubleBaseWidth.GetProperties().GetDouble("Value");
                    double imsWidth = doubleMatrialWidth.GetProperties().GetDouble("Value");
                    if (imsWidth < baseImsWidth)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_material_size_W_shall_not_be_less_than_the_datum_base_size);
                        return -1;
                    }
                }
                else if (block == doubleMatrialHeight)
                {
                    //高
                }
                else if (block == labelBaseDistance)
                {
                }
                else if (block == labelBaseDistance1)
                {
                }
                else if (block == integerBlankHeight)
                {
                    // Blank height is typed as an integer and the base height is read back from
                    // the shown base field.
                    int height = integerBlankHeight.GetProperties().GetInteger("Value");
                    double baseImsHeight = doubleBaseHeight.GetProperties().GetDouble("Value");

                    // Material height is rebuilt from the blank height plus the base height,
                    // rounded up to a whole number. For example, blank 20 and base 30 gives 50 and
                    // base 25.3 gives 46, which LoadElectrodeInfo later shows as blank height 20.
                    int imsHeight = (int)Math.Ceiling(height + baseImsHeight);

                    doubleMatrialHeight.GetProperties().SetDouble("Value", imsHeight);
                }
                else if (block == useRough)
                {
                    //使用粗铣
                }
                else if (block == stringRoughMaterials)
                {
                    //材料
                }
                else if (block == RoughCount)
                {
                    //粗铣数量
                }
                else if (block == RoughGap)
                {
                    //粗铣加工余量
                }
                else if (block == useSemiFinish)
                {
                }
                else if (block == stringSemiFinishMaterials)
                {
                    //材料

                }
                else if (block == SemiFinishCount)
                {
                    //数量
                }
                else if (block == SemiFinishGap)
                {

                }
                else if (block == useFine)
                {
                }
                else if (block == stringFinishMaterials)
                {
                    //材料
                }
                else if (block == FinishCount)
                {
                }
                else if (block == FinishGap)
                {
                }
                else if (block == toggleWireCut)
                {
                    //慢走丝切割
                }
                else if (block == toggleNcSide)
                {
                }
                else if (block == toggleCc)
                {
                }
                else if (block == toggleFitFace)
                {

                }
                else if (block == toggleJs)
                {
                }
                else if (block == toggleBl)
                {
                }
                else if (block == toggleXT)
                {
                    //铣穿
                }
                else if (block == toggleCE)
                {
                }
                else if (block == toggleJM)
                {
                    //镜面
                }
                else if (block == toggleWM)
                {
                }
                else if (block == toggleKZ)
                {
                    //文字雕刻
                }
                else if (block == toggleQJ)
                {
                }
                else if (block == buttonSelectNc)
                {
                    //CNC
                    string remark = stringNCRemark.GetProperties().GetString("WideValue");
                    // Opens the NC remark picker with the current text; an empty result leaves the
                    // field unchanged, so cancelling keeps the old remark.
                    remark = ElectrodeRemark.GetRemark(RemarkTypeEnum.NC, remark);
                    // Only a non-empty remark replaces the field text.
                    if (!string.IsNullOrEmpty(remark))
                    {
                        stringNCRemark.GetProperties().SetString("WideValue", remark);
                    }
                }
                else if (block == stringNCRemark)
                {
                    //CNC
                }
                else if (block == buttonSelectEDM)
                {
                    string remark = stringEDMRemark.GetProperties().GetString("WideValue");
                    remark = ElectrodeRemark.GetRemark(RemarkTypeEnum.EDM, remark);
                    if (!string.IsNullOrEmpty(remark))
                    {
                        stringEDMRemark.GetProperties().SetString("WideValue", remark);
                    }
                }
                else if (block == stringEDMRemark)
                {
                }
                else if (block == buttonSelectMakeCraft)
                {
                    //制造备注
                    string remark = stringEleMakeCraft.GetProperties().GetString("WideValue");
                    remark = ElectrodeRemark.GetRemark(RemarkTypeEnum.Craft, remark);
                    if (!string.IsNullOrEmpty(remark))
                    {
                        stringEleMakeCraft.GetProperties().SetString("WideValue", remark);
                    }
                }
                else if (block == stringEleMakeCraft)
                {
                    //制造备注
                }
                else if (block == stringRoughness)
                {
                    //表面粗糙度
                }
                else if (block == stringOrbitMode)
                {
                }
                else if (block == stringShapeCategory)
                {
                    //电极具体形状
                }
                else if (block == stringProcessingMethod)
                {
                }
                else if (block == doubleEDMHeight)
                {
                }
                else if (block == doubleDimension)
                {
                }
                else if (block == toggleManualEDM)
                {
                }
                else if (block == toggleIsGapOffset)
                {
                }
                else if (block == toggleManualCheckPoint)
                {
                }
                else if (block == stringToleranceTypeName)
                {
                }
                else if (block == stringMeasuringNeedleName)
                {
                    //探针
                }
                else if (block == buttonDown)
                {
                    //buttonDown
                    buttonDownClick();
                }
                else if (block == buttonUp)
                {
                    //buttonUp
                    buttonUpClick();
                }

                else if(block == separator01)
                {
                    //水平线
                }
                else if (block == toggleDisplaySeparately)
                {
                    // Takes the toggle into Data, then reapplies the display mode right away for
                    // the current electrode.
                    Data.DisplaySeparately = toggleDisplaySeparately.GetProperties().GetLogical("Value");
                    ChangeDisplay();
                }
                else if (block == buttonMtApply)
                {
                    // Several nodes: the form's shared values go to each selected electrode in
                    // turn; ID, layer and material size stay as each one had them.
                    if (SelectNodes.Count > 1)
                    {
                        foreach (Node node in SelectNodes)
                        {
                            ElectrodeInfoData infoData = keyValues[node];
                            SetMultipleElectrodeInfoValue(infoData);
                        }
                    }
                    else if (SelectNodes.Count == 1)
                    {
                        // Re-reads the node and its data so the write goes to the selected node,
                        // not a stale curInfoData.
                        curNode = SelectNodes[0];
                        curInfoData = keyValues[curNode];
                        SetElectrodeInfoValue(curInfoData);
                        // After a single save the next node is selected, so the user can step
                        // through electrodes one apply at a time; on the last node the selection
                        // stays.
                        if (curNode != null && curNode.NextNode != null)
                        {
                            tree_control0.SelectNode(curNode.NextNode, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            // Returns 0 on every path except the two size checks above, including after a caught
            // exception.
            return 0;
        }

        /// <summary>
        /// Moves the selection one node down: the current node is deselected and its next sibling
        /// selected; on the last node, or with nothing selected, nothing happens.
        /// </summary>
        private void buttonDownClick()
        {
            if (curNode != null && curNode.NextNode != null)
            {
                Node nextNode = curNode.NextNode;
                // Deselect first so the tree ends up with only the new node selected.
                tree_control0.SelectNode(curNode, false, false);
                tree_control0.SelectNode(nextNode, true, false);
            }
        }

        /// <summary>
        /// Mirror of buttonDownClick, moving to the previous sibling; on the first node nothing
        /// happens.
        /// </summary>
        private void buttonUpClick()
        {
            if (curNode != null && curNode.PreviousNode != null)
            {
                // Holds the previous sibling despite the variable name.
                Node nextNode = curNode.PreviousNode;
                tree_control0.SelectNode(curNode, false, false);
                tree_control0.SelectNode(nextNode, true, false);
            }
        }
    }
}
