/*
 * Runs an NX BlockStyler dialog that edits a library of tool holders, where each holder is a
 * named, ordered list of stepped sections kept in a HolderLibraryData object. When the dialog is
 * shown it adds the tree columns and lists every holder. Selecting a holder makes it
 * Data.CurrentHolder and rebuilds the step tree, and selecting a step copies its values into the
 * five number fields. The buttons add, copy, rename, delete, import and export holders, and add,
 * delete and reorder steps. Every step change passes through SaveSteps, which renumbers the steps,
 * saves the holder and rebuilds the step tree. Two dictionaries map tree nodes back to holders and
 * sections, so the trees, the dictionaries and Data must always change together.
 */
using MtDialog.Properties;
using MtEntity.CAM;
using MtEntity.Utils;
using MtImsLibrary;
using MtNxHelper.PublicDialog;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace MtNxHelper.CAM
{
    public class HolderLibraryDialog : Base.DialogBase
    {
        /// <summary>
        /// Maps each holder tree node to its holder. AddNodeToHolderTree fills it, LoadLibraries
        /// clears it, and Delete removes entries. A rename keeps the same node and holder pair.
        /// </summary>
        public Dictionary<Node, Holder> HolderLibraryDataDict { get; set; }

        /// <summary>
        /// Besides the holder list, Data carries CurrentHolder and CurrentHolderSection, which the
        /// select callbacks set and the button handlers read.
        /// </summary>
        public HolderLibraryData Data { get; set; } = new HolderLibraryData();

        /// <summary>
        /// The node of the selected holder, or null when none is selected. Rename updates its text
        /// and Delete removes it.
        /// </summary>
        private Node CurrentHolderNode;

        /// <summary>
        /// Maps each step tree node to the section it shows; LoadSteps fills it.
        /// </summary>
        private readonly Dictionary<Node, HolderSection> stepNodes = new Dictionary<Node, HolderSection>();

        /// <summary>
        /// Every block field is bound by its block name in initialize_cb.
        /// </summary>
        private ScrolledWindow scrolledWindowLeft;
        private Tree tree_controlHolders;
        private Toggle togglePreview;
        private Button buttonNew;
        private Button buttonCopy;
        private Button buttonRename;
        private Button buttonDelete;
        private Button buttonExport;
        private Button buttonImport;
        private ScrolledWindow scrolledWindowRight;
        private StringBlock stringHolderName;
        private Label label0;
        private DoubleBlock doubleLowerDiameter;
        private DoubleBlock doubleLength;
        private DoubleBlock doubleUpperDiameter;
        private DoubleBlock doubleTaperAngle;
        private DoubleBlock doubleCornerRadius;
        private Tree tree_controlSteps;
        private Button buttonNewSet;
        private Button buttonDeleteSet;
        private Button buttonUp;
        private Button buttonDown;

        public HolderLibraryDialog()
        {
            this.HolderLibraryDataDict = new Dictionary<Node, Holder>();
        }

        /// <summary>
        /// Changes are saved as each button acts, through Data.SaveHolder, so apply has nothing
        /// left to write.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            // Columns must exist before LoadLibraries inserts holder nodes and selects the first
            // one.
            this.InitDialog();
            this.LoadLibraries();
        }

        /// <summary>
        /// Every branch handles one block, and the method returns 0 whether or not the action
        /// succeeded.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == togglePreview)
                {
                    var previewEnabled = togglePreview.GetProperties().GetLogical("Value");
                }
                else if (block == buttonNew)
                {
                    // GetHolderName(string.Empty) proposes a default name that the user may edit.
                    // An empty or cancelled input does nothing.
                    string newName = Data.GetHolderName(string.Empty);
                    newName = InputStringDialog.GetString(HolderLibraryRes.Input_Holder_Name, newName);
                    if (!string.IsNullOrEmpty(newName))
                    {
                        // The check is case-insensitive, so "H1" and "h1" count as the same name.
                        bool isExist = Data.Holders.Any(d => d.HolderName.Equals(newName, StringComparison.OrdinalIgnoreCase));
                        if (isExist)
                        {
                            theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXMessageBox.DialogType.Warning, string.Format(HolderLibraryRes.Holder_Name_Already_Exists, newName));
                            return 0;
                        }

                        var newHolder = new Holder();
                        newHolder.HolderName = newName;
                        // The node is added and selected only when the save succeeds, so the tree
                        // never lists an unsaved holder.
                        if (Data.SaveHolder(newHolder))
                        {
                            Node node = AddNodeToHolderTree(newHolder);
                            this.tree_controlHolders.SelectNode(node, true, true);
                        }
                    }
                }
                else if (block == buttonCopy)
                {
                    if (Data.CurrentHolder is not null)
                    {
                        string holderName = Data.CurrentHolder.HolderName;
                        // The copy gets a name derived from the current one, and the original
                        // holder stays unchanged.
                        holderName = Data.GetHolderName(holderName);
                        Holder newHolder = Data.CurrentHolder.ToClone();
                        newHolder.HolderName = holderName;

                        if (Data.SaveHolder(newHolder))
                        {
                            Node newNode = AddNodeToHolderTree(newHolder);
                            this.tree_controlHolders.SelectNode(newNode, true, true);
                        }
                    }
                }
                else if (block == buttonRename)
                {
                    if (Data.CurrentHolder is not null)
                    {
                        string oldName = Data.CurrentHolder.HolderName;
                        string newName = InputStringDialog.GetString(HolderLibraryRes.Input_Holder_Name, oldName);

                        // An unchanged, empty or cancelled name is a no-op. This uses an ordinal
                        // comparison, so a case-only change reaches the duplicate check below,
                        // where the holder matches itself and the rename is refused.
                        if (!string.IsNullOrEmpty(newName) && oldName != newName)
                        {
                            bool isExist = Data.Holders.Any(d => d.HolderName.Equals(newName, StringComparison.OrdinalIgnoreCase));
                            if (!isExist)
                            {
                                // The holder object is renamed in place and saved under the new
                                // name. The old record is deleted only after that save succeeds.
                                Data.CurrentHolder.HolderName = newName;
                                if (Data.SaveHolder(Data.CurrentHolder))
                                {
                                    Data.DeleteHolder(oldName);

                                    if (CurrentHolderNode is not null)
                                    {
                                        // Only the node text changes, and the node stays mapped to
                                        // the same holder object.
                                        CurrentHolderNode.DisplayText = newName;
                                    }
                                }
                            }
                            else
                            {
                                theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXMessageBox.DialogType.Warning, string.Format(HolderLibraryRes.Holder_Name_Already_Exists, newName));
                            }
                        }
                    }
                }
                else if (block == buttonDelete)
                {
                    if (Data.CurrentHolder is not null)
                    {
                        if (Data.DeleteHolder(Data.CurrentHolder))
                        {
                            if (CurrentHolderNode is not null)
                            {
                                Node node = CurrentHolderNode;
                                // The node is deselected before it is deleted, so the tree's
                                // selection is never left on a node that no longer exists.
                                this.tree_controlHolders.SelectNode(CurrentHolderNode, false, true);
                                this.tree_controlHolders.DeleteNode(node);
                                // The mapping is removed together with the node.
                                HolderLibraryDataDict.Remove(node);
                            }
                        }
                    }
                }
                else if (block == buttonExport)
                {
                    Data.ExportExcel();
                }
                else if (block == buttonImport)
                {
                    // The holder the import adds joins the tree and becomes the current one.
                    int count = Data.Holders.Count;
                    Data.InputExcel();
                    // Holders past the old count are the ones appended by InputExcel. ToList takes
                    // a snapshot of them before the tree is changed, and they are selected in
                    // turn, so the last one ends up selected.
                    foreach (Holder holder in Data.Holders.Skip(count).ToList())
                    {
                        Node node = AddNodeToHolderTree(holder);
                        this.tree_controlHolders.SelectNode(node, true, true);
                    }
                }
                else if (block == doubleLowerDiameter || block == doubleLength || block == doubleUpperDiameter
                    || block == doubleTaperAngle || block == doubleCornerRadius)
                {
                    // A value typed while a step is selected changes that step; otherwise it is
                    // kept for the next new step.
                    if (Data.CurrentHolderSection is not null && ReadSection(Data.CurrentHolderSection, block))
                    {
                        // SaveSteps keeps the edited step selected after the step tree is rebuilt.
                        SaveSteps(Data.CurrentHolderSection);
                    }
                }
                else if (block == buttonNewSet)
                {
                    if (Data.CurrentHolder is null)
                    {
                        theUI.NXMessageBox.Show(HolderLibraryRes.Add_Step, NXMessageBox.DialogType.Warning, HolderLibraryRes.Select_Holder_First);
                        return 0;
                    }

                    // The new step takes the values shown and goes below the selected step, or
                    // last.
                    HolderSection section = new HolderSection();
                    // When the values are invalid, ReadSection has already shown a warning and
                    // nothing is inserted.
                    if (ReadSection(section, block))
                    {
                        List<HolderSection> sections = Data.CurrentHolder.HolderSections;
                        // With steps [A, B, C] and B selected, the index is 2, giving [A, B, new,
                        // C]. With no step selected, the new step goes last.
                        int index = Data.CurrentHolderSection is null ? sections.Count : sections.IndexOf(Data.CurrentHolderSection) + 1;
                        sections.Insert(index, section);
                        // The renumbering in SaveSteps gives the steps IDs 1 to 4, and the new
                        // step is selected.
                        SaveSteps(section);
                    }
                }
                else if (block == buttonDeleteSet)
                {
                    if (Data.CurrentHolderSection is null)
                    {
                        theUI.NXMessageBox.Show(HolderLibraryRes.Delete_Step, NXMessageBox.DialogType.Warning, HolderLibraryRes.Select_Step_To_Delete);
                        return 0;
                    }

                    // The NX question box returns 1 for Yes.
                    if (theUI.NXMessageBox.Show(HolderLibraryRes.Delete_Step, NXMessageBox.DialogType.Question, HolderLibraryRes.Confirm_Delete_Step) == 1)
                    {
                        Data.CurrentHolder.HolderSections.Remove(Data.CurrentHolderSection);
                        // Passing null leaves no step selected, while the number fields keep their
                        // values for the next new step.
                        SaveSteps(null);
                    }
                }
                else if (block == buttonUp || block == buttonDown)
                {
                    // The selected step changes places with the one above or below it.
                    if (Data.CurrentHolderSection is not null)
                    {
                        List<HolderSection> sections = Data.CurrentHolder.HolderSections;
                        int index = sections.IndexOf(Data.CurrentHolderSection);
                        // Moving the first step up or the last step down gives an index out of
                        // range, and nothing happens.
                        int other = block == buttonUp ? index - 1 : index + 1;
                        if (other >= 0 && other < sections.Count)
                        {
                            // A swap. With [A, B, C] and B selected, Down gives [A, C, B].
                            sections[index] = sections[other];
                            sections[other] = Data.CurrentHolderSection;
                            SaveSteps(Data.CurrentHolderSection);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        private void InitDialog()
        {
            try
            {
                // Step tree columns 1 to 5 match the SetColumnDisplayText indexes in LoadSteps.
                // Column 0 shows the node text, which is the step ID.
                this.tree_controlHolders.InsertColumn(0, HolderLibraryRes.Holder, 200);
                this.tree_controlSteps.InsertColumn(0, HolderLibraryRes.Step, 80);
                this.tree_controlSteps.InsertColumn(1, HolderLibraryRes.Lower_Diameter, 80);
                this.tree_controlSteps.InsertColumn(2, HolderLibraryRes.Length, 80);
                this.tree_controlSteps.InsertColumn(3, HolderLibraryRes.Upper_Diameter, 80);
                this.tree_controlSteps.InsertColumn(4, HolderLibraryRes.Taper_Angle, 80);
                this.tree_controlSteps.InsertColumn(5, HolderLibraryRes.Corner_Radius, 80);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Init_Dialog, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void LoadLibraries()
        {
            try
            {
                // Only the dictionary is cleared here. Existing holder nodes are not removed from
                // the tree.
                HolderLibraryDataDict.Clear();
                foreach (var item in Data.Holders)
                {
                    AddNodeToHolderTree(item);
                }

                // The first holder is selected so that its steps appear.
                if (this.tree_controlHolders.RootNode is not null)
                {
                    this.tree_controlHolders.SelectNode(tree_controlHolders.RootNode, true, true);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Load_Libraries, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private Node AddNodeToHolderTree(Holder holder)
        {
            // Each holder becomes a top-level node at the end of the tree, labelled with its name.
            Node node = this.tree_controlHolders.CreateNode(holder.HolderName);
            node.DisplayText = holder.HolderName;
            this.tree_controlHolders.InsertNode(node, null, null, Tree.NodeInsertOption.Last);
            HolderLibraryDataDict.Add(node, holder);

            return node;
        }

        private void LoadSteps(Holder holder)
        {
            try
            {
                // The mapping and the current step are cleared before the old nodes go, so neither
                // is left pointing at a deleted node.
                stepNodes.Clear();
                Data.CurrentHolderSection = null;
                // Deletes the first top-level node again and again until the tree is empty.
                while (this.tree_controlSteps.RootNode is not null)
                {
                    Node node = this.tree_controlSteps.RootNode;
                    this.tree_controlSteps.DeleteNode(node);
                }

                // A null holder leaves the step tree empty.
                if (holder is null)
                    return;

                foreach (var item in holder.HolderSections)
                {
                    // The node text is the step ID, which SaveSteps keeps numbered from 1.
                    Node node = this.tree_controlSteps.CreateNode(item.ID.ToString());

                    this.tree_controlSteps.InsertNode(node, null, null, Tree.NodeInsertOption.Last);
                    stepNodes.Add(node, item);
                    node.SetColumnDisplayText(1, item.LowerDiameter.ToString("F2"));
                    node.SetColumnDisplayText(2, item.Length.ToString("F2"));
                    node.SetColumnDisplayText(3, item.UpperDiameter.ToString("F2"));
                    // The taper angle shows with one decimal and a 锥角 prefix, so 7.5 becomes
                    // "锥角:7.5°". The other values show with two decimals.
                    node.SetColumnDisplayText(4, $"锥角:{item.TaperAngle:F1}°");
                    node.SetColumnDisplayText(5, item.CornerRadius.ToString("F2"));
                }

                // The first step is selected after a rebuild, and SaveSteps may then select a
                // different one.
                if (this.tree_controlSteps.RootNode is not null)
                {
                    this.tree_controlSteps.SelectNode(this.tree_controlSteps.RootNode, true, true);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Refresh_Steps_View, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Reads the values shown into a section. The upper diameter follows from the lower one,
        /// the length and the taper angle, unless the upper diameter was the value typed: then the
        /// taper angle follows from it. Shows why and returns false when the values make no step.
        /// </summary>
        private bool ReadSection(HolderSection section, UIBlock block)
        {
            double lower = doubleLowerDiameter.Value;
            double length = doubleLength.Value;
            double angle = doubleTaperAngle.Value;
            // With a lower diameter of 20, a length of 10 and an angle of 5°, tan 5° is about
            // 0.0875, so the upper diameter is about 20 + 2 × 10 × 0.0875 = 21.75. A negative
            // angle narrows the step toward the top.
            double upper = lower + 2 * length * Math.Tan(angle * Math.PI / 180);
            if (block == doubleUpperDiameter)
            {
                upper = doubleUpperDiameter.Value;
                // With a typed upper diameter of 24, a lower of 20 and a length of 10, the angle
                // is atan(4 / 20), about 11.31°. A length of 0 makes this angle meaningless, but
                // that case is rejected below before anything is written.
                angle = Math.Atan((upper - lower) / (2 * length)) * 180 / Math.PI;
            }

            // The checks run in order: diameter, then length, then the computed upper diameter,
            // and the first failure is shown. With a lower of 10, a length of 50 and an angle of
            // -10°, the upper is about 10 − 17.63 = −7.63, which gives the cone-angle message.
            string error = lower <= 0 || (block == doubleUpperDiameter && upper <= 0) ? HolderLibraryRes.The_diameter_must_be_greater_than_zero
                : length <= 0 ? HolderLibraryRes.The_length_must_be_greater_than_zero
                : upper <= 0 ? HolderLibraryRes.Cone_angle_is_too_small_for_diameter_and_length
                : null;
            if (error != null)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Step, NXMessageBox.DialogType.Warning, error);
                return false;
            }

            // The section is written only after every check passes, so invalid input leaves an
            // existing step unchanged. The corner radius is not checked.
            section.LowerDiameter = lower;
            section.Length = length;
            section.UpperDiameter = upper;
            section.TaperAngle = angle;
            section.CornerRadius = doubleCornerRadius.Value;
            return true;
        }

        /// <summary>
        /// Numbers the current holder's steps from 1 in their order, saves the holder and shows its
        /// steps with the given one selected (none for null).
        /// </summary>
        private void SaveSteps(HolderSection selected)
        {
            // Renumbering on each save keeps the IDs consecutive after any insert, delete or move.
            for (int i = 0; i < Data.CurrentHolder.HolderSections.Count; i++)
            {
                Data.CurrentHolder.HolderSections[i].ID = i + 1;
            }

            Data.SaveHolder(Data.CurrentHolder);
            // The rebuild replaces every step node, so the selected node has to be found again
            // from its section.
            LoadSteps(Data.CurrentHolder);
            // No node maps to null, so a null selection finds no node and nothing is selected in
            // the tree.
            Node node = stepNodes.FirstOrDefault(n => n.Value == selected).Key;
            if (node is not null)
            {
                this.tree_controlSteps.SelectNode(node, true, true);
            }

            // Called after the rebuild, because LoadSteps clears CurrentHolderSection.
            SelectStep(selected);
        }

        /// <summary>
        /// Makes a step current and shows its values for editing (the values stay for none).
        /// </summary>
        private void SelectStep(HolderSection section)
        {
            Data.CurrentHolderSection = section;
            if (section is not null)
            {
                // With no step, the fields keep their last values, which ReadSection then uses for
                // the next new step.
                doubleLowerDiameter.Value = section.LowerDiameter;
                doubleLength.Value = section.Length;
                doubleUpperDiameter.Value = section.UpperDiameter;
                doubleTaperAngle.Value = section.TaperAngle;
                doubleCornerRadius.Value = section.CornerRadius;
            }

            UpdateHolderButtonStates();
        }

        private void UpdateHolderButtonStates()
        {
            try
            {
                // Holder actions need a current holder, while Import and Export are always
                // available.
                this.buttonCopy.Enable = Data.CurrentHolder is not null;
                this.buttonRename.Enable = Data.CurrentHolder is not null;
                this.buttonDelete.Enable = Data.CurrentHolder is not null;

                this.buttonImport.Enable = true;
                this.buttonExport.Enable = true;

                this.buttonNewSet.Enable = Data.CurrentHolder is not null;
                // The number fields are enabled and disabled together with the new-step button.
                this.doubleLowerDiameter.Enable = this.buttonNewSet.Enable;
                this.doubleLength.Enable = this.buttonNewSet.Enable;
                this.doubleUpperDiameter.Enable = this.buttonNewSet.Enable;
                this.doubleTaperAngle.Enable = this.buttonNewSet.Enable;
                this.doubleCornerRadius.Enable = this.buttonNewSet.Enable;

                // Delete, Up and Down act on the selected step, so they need one.
                this.buttonDeleteSet.Enable = Data.CurrentHolderSection is not null;
                this.buttonUp.Enable = Data.CurrentHolderSection is not null;
                this.buttonDown.Enable = Data.CurrentHolderSection is not null;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void OnHolderSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                if (selected)
                {
                    // A node missing from the dictionary throws here, and the catch below shows
                    // the error.
                    Data.CurrentHolder = HolderLibraryDataDict[node];
                    CurrentHolderNode = node;
                }
                else
                {
                    Data.CurrentHolder = null;
                    CurrentHolderNode = null;
                }

                // Steps are rebuilt on every holder selection change, and the rebuild also clears
                // the current step.
                LoadSteps(Data.CurrentHolder);
                UpdateHolderButtonStates();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void OnStepSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // Deselecting a step, or selecting a node that is not in stepNodes, makes no step
                // current.
                SelectStep(selected && stepNodes.TryGetValue(node, out HolderSection section) ? section : null);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Step_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void initialize_cb()
        {
            try
            {
                // The names must match the block IDs in the dialog layout.
                this.scrolledWindowLeft = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowLeft");
                this.tree_controlHolders = (Tree)theDialog.TopBlock.FindBlock("tree_controlHolders");
                this.togglePreview = (Toggle)theDialog.TopBlock.FindBlock("togglePreview");
                this.buttonNew = (Button)theDialog.TopBlock.FindBlock("buttonNew");
                this.buttonCopy = (Button)theDialog.TopBlock.FindBlock("buttonCopy");
                this.buttonRename = (Button)theDialog.TopBlock.FindBlock("buttonRename");
                this.buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                this.buttonExport = (Button)theDialog.TopBlock.FindBlock("buttonExport");
                this.buttonImport = (Button)theDialog.TopBlock.FindBlock("buttonImport");
                this.scrolledWindowRight = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowRight");
                this.stringHolderName = (StringBlock)theDialog.TopBlock.FindBlock("stringHolderName");
                this.label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                this.doubleLowerDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLowerDiameter");
                this.doubleLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLength");
                this.doubleUpperDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleUpperDiameter");
                this.doubleTaperAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTaperAngle");
                this.doubleCornerRadius = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleCornerRadius");
                this.tree_controlSteps = (Tree)theDialog.TopBlock.FindBlock("tree_controlSteps");
                this.buttonNewSet = (Button)theDialog.TopBlock.FindBlock("buttonNewSet");
                this.buttonDeleteSet = (Button)theDialog.TopBlock.FindBlock("buttonDeleteSet");
                this.buttonUp = (Button)theDialog.TopBlock.FindBlock("buttonUp");
                this.buttonDown = (Button)theDialog.TopBlock.FindBlock("buttonDown");

                // Selection changes in either tree reach the dialog only through these handlers.
                this.tree_controlHolders.SetOnSelectHandler(OnHolderSelectCallback);
                this.tree_controlSteps.SetOnSelectHandler(OnStepSelectCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 返回用于对话框资源
        /// </summary>
        protected override byte[] DlxResource => Resources.HolderLibraryDialog;

        /// <summary>
        /// 返回用于对话框语言资源
        /// </summary>
        protected override ResourceManager DlxLableResource => HolderLibraryRes.ResourceManager;
    }
}
