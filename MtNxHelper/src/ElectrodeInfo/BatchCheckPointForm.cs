/*
 * Shows a list of electrodes, lets the user tick rows and give them a probe stylus, and runs batch
 * point generation with a save step for each part. The row selected in the list becomes the
 * current electrode in curElectrodeInfo: its part is displayed, its properties and error text
 * appear in the detail panel, and View Point and Check Point act on it alone. GeneratePoint works
 * in two passes. First it writes each ticked electrode's attribute back to its part and calls
 * CheckPointNoUI, which collects check-out parts in a shared list. Then it saves and destroys each
 * collected part. curDeleteCheckPoint removes the current electrode's shown points before a run,
 * on deselect and on close, and closing the form can also close every listed electrode part.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Exception = System.Exception;


namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// Lists electrodes, assigns probe styli to checked rows, generates and checks points, and
    /// saves the results. The caller sets Electrodes and MakeElectrodesPart before showing it.
    /// </summary>
    public class BatchCheckPointForm : Form
    {
        /// <summary>
        /// The electrode of the selected row, or null when nothing is selected. It is set only by
        /// lvElectrodes_SelectedIndexChanged, and the check, view and delete actions all read it.
        /// </summary>
        private ElectrodeInfoData curElectrodeInfo = null;
        /// <summary>
        /// These progress counters are shared by both loops of GeneratePoint; curCount stays the
        /// number of electrodes processed.
        /// </summary>
        private int curIndex = 0;
        private int curCount = 0;

        #region Win From

        /// <summary>
        /// Each item's Tag holds its ElectrodeInfoData. Subitem 1 is the probe stylus and subitem 2
        /// is the state mark ("✓", "X" or empty); the handlers below index them by those numbers.
        /// </summary>
        private ListView lvElectrodes;
        private ColumnHeader colID;
        private ColumnHeader colProbeStylus;
        private ColumnHeader colItem;
        private ColumnHeader colValue;
        private ColumnHeader colState;
        private ContextMenuStrip ContextMenuA;
        private ToolStripMenuItem tsmSelectAll;
        private SplitContainer splitContainer1;
        private ListView lvElectrodePropertys;
        /// <summary>
        /// Image 0 is keyed "Mt_Electrode" in InitializeComponent, and electrode pictures are added
        /// under their electrode ID.
        /// </summary>
        private ImageList imageList1;
        private ToolStrip toolStrip1;
        private ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Set to DropDownList, so only the entries loaded by LoadCheckPin can be chosen.
        /// </summary>
        private ToolStripComboBox cbProbeStylus;
        private ToolStripButton tsGenerate;
        private ToolStripButton tsDetailedInformation;
        private ToolStripButton tsViewPoint;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TextBox tbErrorInformation;
        private ToolStripButton tsCheckPoint;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Its Value is set to a whole percentage, 0 to 100, by SetBarProgressValue.
        /// </summary>
        private ToolStripProgressBar tpBarProgress;
        private ToolStripLabel lbBarProgress;
        private ToolStripButton tsLoadElectrode;
        private TabPage tabPage3;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public BatchCheckPointForm()
        {
            // Builds the controls and wires their events; the rows themselves are filled later, in
            // the Load handler.
            InitializeComponent();
        }

        private void GenerateCheckPointOptionForm_Load(object sender, EventArgs e)
        {
            this.Icon = MtDialog.Properties.Resources.lanrelor_orange;
            tsmSelectAll.Checked = true;
            // The detail panel opens when a row is selected or the detailed-information button is
            // toggled on.
            splitContainer1.Panel2Collapsed = true;
            tsmSelectAll.Text = ElectrodeExplorerRes.Select_All;
            // The box's state is passed to SaveCheckPointToFile after generation.
            cbUpload.Checked = MtEntity.Config.ConfigData.Config.UploadElectrodeData;

            // The form's own bar stays hidden; batch progress is reported through
            // PublicForm.ProgressManager instead.
            HideBarProgress();

            // Electrodes must be assigned before the form is shown, because it is read here.
            LoadElectrodes(Electrodes);
            // Loading leaves no entry selected, so rows keep the stylus read from their parts
            // until the user picks one.
            LoadCheckPin();
        }

        /// <summary>
        /// 加载默认的探针选项
        /// </summary>
        private void LoadCheckPin()
        {
            // Clearing first keeps the entries from repeating if this runs again.
            cbProbeStylus.Items.Clear();
            // The empty first entry lets the stylus be cleared: choosing it writes "" to every
            // checked electrode.
            cbProbeStylus.Items.Add("");
            // Entries may be separated by ';' or ','; blanks are dropped, so "A;B,,C" gives A, B
            // and C.
            List<string> ls = MtEntity.Config.ConfigData.Config.BasicProbeStylus.Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var pin in ls)
            {
                cbProbeStylus.Items.Add(pin);
            }

        }

        #region 零件列表

        /// <summary>
        /// The list the rows are built from. tsLoadElectrode_Click appends to it, and the close
        /// handler closes the part of every entry in it.
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }


        /// <summary>
        ///     接收一个包含ElectrodeInfoData类型的List,加载零件及其信息
        /// </summary>
        /// <param name="electrodes"></param>
        private void LoadElectrodes(List<ElectrodeInfoData> electrodes)
        {
            // A null list leaves the view empty.
            if (null == electrodes)
                return;

            foreach (var eleInfo in electrodes)
            {
                // Attribute is reread from the part's stored properties on each load, so the row
                // shows the ID and stylus saved in the part.
                eleInfo.SetAttribute(Utils.PropertyTool.GetProperty<MtImsLibrary.ElectrodeAttribute>(eleInfo.ElectrodePart));

                // Subitems are added in the order stylus, then state, giving the indexes 1 and 2
                // used by the other handlers.
                var lvItem = lvElectrodes.Items.Add(eleInfo.Attribute.Electorde_ID);
                lvItem.SubItems.Add(eleInfo.Attribute.Probe_Stylus);
                lvItem.SubItems.Add("");
                // Every handler gets back to the electrode through this Tag.
                lvItem.Tag = eleInfo;
                // Electrodes that already have check data are marked generated and left unchecked;
                // the rest start checked so Generate picks them up.
                if (null != eleInfo.CheckDatas)
                {
                    eleInfo.IsGenerated = true;
                    lvItem.SubItems[2].Text = "✓";
                    lvItem.BackColor = Color.White;
                }
                else
                {
                    lvItem.Checked = true;
                }

                if (null != eleInfo.ElectrodePicture)
                {
                    // Pictures are cached by electrode ID, so a later electrode with the same ID
                    // shows the first one's picture.
                    if (!imageList1.Images.ContainsKey(eleInfo.Attribute.Electorde_ID))
                    {
                        imageList1.Images.Add(eleInfo.Attribute.Electorde_ID, (Image)eleInfo.ElectrodePicture);
                    }
                    lvItem.ImageKey = eleInfo.Attribute.Electorde_ID;
                }
                else
                {
                    // This fallback key is given to the image list's first image in
                    // InitializeComponent.
                    lvItem.ImageKey = "Mt_Electrode";
                }
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// Runs when a row is selected and also when the selection is emptied. CheckPoint relies on
        /// both cases to move curElectrodeInfo along.
        /// </summary>
        private void lvElectrodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvElectrodes.SelectedItems.Count < 1)
            {
                splitContainer1.Panel2Collapsed = true;
                // This must run before curElectrodeInfo is cleared, since it deletes the points of
                // the electrode that was current.
                curDeleteCheckPoint();
                curElectrodeInfo = null;
                return;
            }
            splitContainer1.Panel2Collapsed = false;

            // With several rows selected, only the first becomes current.
            ElectrodeInfoData selectedElectrodeInfo = lvElectrodes.SelectedItems[0].Tag as ElectrodeInfoData;
            // The error text is refreshed only when a different electrode becomes current;
            // reselecting the same one keeps the text shown.
            if (selectedElectrodeInfo != curElectrodeInfo)
            {
                curElectrodeInfo = selectedElectrodeInfo;
                tbErrorInformation.Text = curElectrodeInfo.ElectrodeErrorInfo;
            }

            //Load Properties
            ElectrodeExplorerForm.LoadProperties(curElectrodeInfo.Attribute, lvElectrodePropertys);

            // Any failure while displaying the part or switching views is ignored.
            try
            {
                // When the part can be made the display part, the current layout's work view is
                // replaced by the view named "Isometric".
                if (Utils.PubTools.SetDisPlay(curElectrodeInfo.ElectrodePart))
                {
                    NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
                    NXOpen.Layout layout = workPart.Layouts.Current;
                    NXOpen.ModelingView workView = workPart.ModelingViews.FindObject("Isometric");
                    layout.ReplaceView(workPart.ModelingViews.WorkView, workView, true);
                }
                else
                {
                    // A part that cannot be displayed is dropped, so CheckPoint and
                    // curDeleteCheckPoint skip this electrode from then on.
                    curElectrodeInfo.ElectrodePart = null;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Checking both values skips the case where there is no current electrode and the case
        /// where its part was dropped or closed.
        /// </summary>
        private void curDeleteCheckPoint()
        {
            if (null != curElectrodeInfo && null != curElectrodeInfo.ElectrodePart)
            {
                curElectrodeInfo.DeleteCheckPoint();
            }
        }

        /// <summary>
        /// SelectedItem is null when nothing is chosen, for example after the items are cleared.
        /// </summary>
        private void cbCheckPin_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbProbeStylus.SelectedItem != null)
            {
                // This applies to the checked rows, not the selected one.
                ElectrodeSetCheckPin(cbProbeStylus.SelectedItem);
            }
        }

        /// <summary>
        /// Unticked rows keep their stylus. The new value lives only in the in-memory attribute
        /// until GeneratePoint writes it to the part with SetProperty.
        /// </summary>
        private void ElectrodeSetCheckPin(object pin)
        {
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                if (item.Checked)
                {
                    ElectrodeInfoData eleInfo = item.Tag as ElectrodeInfoData;
                    eleInfo.Attribute.Probe_Stylus = pin.ToString();
                    item.SubItems[1].Text = pin.ToString();
                }
            }
        }

        /// <summary>
        /// 测量点生成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsGenerate_Click(object sender, EventArgs e)
        {
            // Points shown for the current electrode are removed before a new run.
            curDeleteCheckPoint();
            // The list is disabled while GeneratePoint runs and enabled again once it returns.
            lvElectrodes.Enabled = false;
            GeneratePoint();
            lvElectrodes.Enabled = true;
        }

        /// <summary>
        ///     生成测量点
        /// </summary>
        private void GeneratePoint()
        {
            // Ticked rows are gathered first, because the loop below unticks rows that succeed.
            var needProcess = new List<ListViewItem>();
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                if (!item.Checked) continue;
                needProcess.Add(item);
            }

            var checkOutParts = new List<ElectrodeCheckPoint.ElectordeCheckPointPart>();
            curIndex = 0;
            // Example: ticking 5 rows out of 8 reports progress as 1/5 through 5/5.
            curCount = needProcess.Count;
            foreach (ListViewItem item in needProcess)
            {
                curIndex++;
                var eleInfo = item.Tag as ElectrodeInfoData;
                PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Check_Point, eleInfo.Attribute.Electorde_ID, curCount, curIndex);

                ((MtImsLibrary.ElectrodeAssemblyComponents)eleInfo.Attribute).DateModified = System.DateTime.Now;
                Utils.PropertyTool.SetProperty(eleInfo.Attribute, eleInfo.ElectrodePart);

                // Each part is made the display part before generation; unlike CheckPoint, the
                // result of that call is not checked here.
                Utils.PubTools.SetDisPlay(eleInfo.ElectrodePart);
                // The count before the call shows whether this electrode added a part, so a
                // failure can remove only that part.
                int partsBefore = checkOutParts.Count;
                // The stylus and manual check point come from the attribute. The list is passed by
                // ref, so the call can add to it.
                var rs = ElectrodeCheckPoint.ElectordeCheckPoint.CheckPointNoUI(eleInfo.ElectrodePart, eleInfo.Attribute.Probe_Stylus, eleInfo.Attribute.Manual_Check_Point, ref checkOutParts);

                // The result text is kept whether the call succeeds or fails; the error tab shows
                // it for the current electrode when the run ends.
                eleInfo.ElectrodeErrorInfo = rs.ResultInfo;
                // Any negative result counts as a failure, and zero or a positive result counts as
                // success.
                if (rs.Result < 0)
                {
                    item.SubItems[2].Text = "X";
                    item.BackColor = Color.Red;
                    eleInfo.IsGenerated = false;

                    if (checkOutParts.Count > partsBefore)
                    {
                        // A failure that appended this electrode's part to checkOutParts has that
                        // entry destroyed and dropped, so failed electrodes are never saved below.
                        var part = checkOutParts[checkOutParts.Count - 1];
                        part.Destroy();
                        checkOutParts.Remove(part);
                    }
                }
                else
                {
                    // Successful rows are unchecked so the next Generate skips them; failed rows
                    // stay checked and are retried.
                    item.Checked = false;
                    item.SubItems[2].Text = "✓";
                    item.BackColor = Color.White;
                    eleInfo.IsGenerated = true;
                }
            }

            //保存checkpoint到文件
            curIndex = 0;
            // Saving runs only after every electrode has been generated. Each part is destroyed in
            // finally even when saving throws, and a failed save marks its row as failed. Progress
            // still counts against curCount, so with 5 processed and 2 failed it stops at 3/5.
            foreach (var checkOutPart in checkOutParts)
            {
                curIndex++;
                PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Export_and_save_data, checkOutPart.EleAttribute.Electorde_ID, curCount, curIndex);
                // The part is displayed before it is saved, as in the first loop.
                Utils.PubTools.SetDisPlay(checkOutPart.DisplayPart);
                try
                {
                    checkOutPart.SaveCheckPointToFile(cbUpload.Checked);
                }
                catch (System.Exception ex)
                {
                    // The row is found by matching its electrode part to the check-out part's
                    // DisplayPart, then ticked again so the next Generate retries it.
                    var item = needProcess.First(i => (i.Tag as ElectrodeInfoData).ElectrodePart == checkOutPart.DisplayPart);
                    var eleInfo = item.Tag as ElectrodeInfoData;
                    item.Checked = true;
                    item.SubItems[2].Text = "X";
                    item.BackColor = Color.Red;
                    eleInfo.IsGenerated = false;
                    eleInfo.ElectrodeErrorInfo = ex.Message;
                }
                finally
                {
                    checkOutPart.Destroy();
                }
            }

            // The run may have changed the current electrode's result text, so the error tab is
            // refreshed.
            if (null != curElectrodeInfo)
            {
                tbErrorInformation.Text = curElectrodeInfo.ElectrodeErrorInfo;
            }
            // Closes the shared progress window opened by the SetProgress calls.
            PublicForm.ProgressManager.Close();
            HideBarProgress();
        }

        /// <summary>
        /// 全选或全否
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmSelectAll_Click(object sender, EventArgs e)
        {
            // The menu tick is toggled first, then copied to every row; it starts ticked, so the
            // first click unchecks all.
            tsmSelectAll.Checked = !tsmSelectAll.Checked;
            // Rows that are already generated are ticked too, so Select All followed by Generate
            // processes them again.
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                item.Checked = tsmSelectAll.Checked;
            }
        }

        /// <summary>
        /// 详细信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsDetailedInformation_Click(object sender, EventArgs e)
        {
            // The button's checked state decides whether the detail panel is shown.
            tsDetailedInformation.Checked = !tsDetailedInformation.Checked;
            splitContainer1.Panel2Collapsed = !tsDetailedInformation.Checked;
        }

        /// <summary>
        /// 展示测量点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsViewPoint_Click(object sender, EventArgs e)
        {
            // With no current electrode nothing is drawn. The points drawn here are removed by
            // curDeleteCheckPoint on deselect, on a new run, or on close.
            if (null != curElectrodeInfo)
            {
                curElectrodeInfo.CreateCheckPoint();
            }
        }

        /// <summary>
        /// 窗体关闭时，清除零件和篡改点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GenerateCheckPointOptionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The current electrode's points are removed before any part is closed.
            curDeleteCheckPoint();
            // Parts are closed only when MakeElectrodesPart is set and can be displayed, and that
            // part stays displayed while they close.
            if (null != MakeElectrodesPart)
                if (Utils.PubTools.SetDisPlay(MakeElectrodesPart))
                {
                    // Each close sits in its own try block, so one failure does not stop the
                    // others. ElectrodePart is cleared only when Close returns normally.
                    foreach (var electrode in Electrodes)
                    {
                        try
                        {
                            // CloseWholeTree.False closes this part only, not its component tree.
                            electrode.ElectrodePart?.Close(NXOpen.BasePart.CloseWholeTree.False,
                                NXOpen.BasePart.CloseModified.UseResponses, null);
                            electrode.ElectrodePart = null;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
        }

        /// <summary>
        /// 探测点评定,只进行一个零件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsCheckPoint_Click(object sender, EventArgs e)
        {
            // Follows the same order as tsGenerate_Click: delete the shown points, then disable
            // the list around the check.
            curDeleteCheckPoint();
            lvElectrodes.Enabled = false;
            CheckPoint();
            lvElectrodes.Enabled = true;
        }

        private void CheckPoint()
        {
            // Returns when nothing is current or when the part was dropped after a display
            // failure.
            if (curElectrodeInfo == null || curElectrodeInfo.ElectrodePart == null)
            {
                return;
            }

            // A part that cannot be displayed leaves the row's state unchanged.
            if (!(Utils.PubTools.SetDisPlay(curElectrodeInfo.ElectrodePart)))
            {
                return;
            }

            // This is the single-part check. It does not stamp or write the attribute, and it does
            // not save a file as GeneratePoint does.
            var rs = ElectrodeCheckPoint.ElectordeCheckPoint.CheckPoint(curElectrodeInfo.ElectrodePart,
                curElectrodeInfo.Attribute.Probe_Stylus, curElectrodeInfo.Attribute.Manual_Check_Point);
            // Only 1 and -1 change the row's state column; other results update only the stored
            // error text.
            if (lvElectrodes.SelectedItems.Count > 0)
            {
                // The selected row is the one that made curElectrodeInfo current when this call
                // began.
                ListViewItem item = lvElectrodes.SelectedItems[0];
                curElectrodeInfo.ElectrodeErrorInfo = rs.ResultInfo;
                if (rs.Result == 1)
                {
                    item.SubItems[2].Text = "✓";
                    item.BackColor = Color.White;
                    int index = lvElectrodes.Items.IndexOf(item);
                    lvElectrodes.Items[index].Selected = false;
                    // Deselecting and selecting raise SelectedIndexChanged, which resets
                    // curElectrodeInfo. Deselecting sets it to null, then selecting moves it to
                    // the next checked row below this one, if there is one.
                    while (index < (lvElectrodes.Items.Count - 1))
                    {
                        index++;
                        if (lvElectrodes.Items[index].Checked)
                        {
                            lvElectrodes.Items[index].Selected = true;
                            break;
                        }

                    }
                    // The recursive call checks that next electrode. It continues down the list
                    // until an electrode is already generated, a result is not 1, or no checked
                    // row follows.
                    if (null != curElectrodeInfo && !curElectrodeInfo.IsGenerated)
                    {
                        // Each consecutive success adds one level of recursion.
                        CheckPoint();
                    }
                }
                else if (rs.Result == -1)
                {
                    // A failed row stays selected, so its error text stays in the detail panel.
                    item.SubItems[2].Text = "X";
                    item.BackColor = Color.Red;
                }
            }
        }
        #endregion

        #region 进度条

        private void SetBarProgressValue(int maxNum, int value, string message)
        {
            // The percentage is truncated to a whole number: 3 of 8 gives 37.
            var per = (int)(value / (double)maxNum * 100);
            // Produces text such as "3/8 37% message".
            string val = string.Format("{0}/{1} {2}% {3}", value, maxNum, per, message);
            // The value stays within the bar's default range of 0 to 100 as long as value does not
            // exceed maxNum.
            tpBarProgress.Value = per;
            lbBarProgress.Text = val;
        }

        /// <summary>
        /// The bar and its label are always shown together.
        /// </summary>
        private void ShowBarProgress()
        {
            tpBarProgress.Visible = true;
            lbBarProgress.Visible = true;
        }
        /// <summary>
        /// Both are hidden together, as on load and at the end of GeneratePoint.
        /// </summary>
        private void HideBarProgress()
        {
            tpBarProgress.Visible = false;
            lbBarProgress.Visible = false;
        }
        #endregion

        /// <summary>
        /// components holds the context menu and the image list, which are disposed with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows FOrm
        /// <summary>
        /// Layout and text come from the form's resource file. This method also names image 0
        /// "Mt_Electrode" and wires every event handler used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchCheckPointForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvElectrodes = new System.Windows.Forms.ListView();
            this.colID = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colProbeStylus = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colState = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.ContextMenuA = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lvElectrodePropertys = new System.Windows.Forms.ListView();
            this.colItem = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colValue = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tbErrorInformation = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.cbUpload = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsLoadElectrode = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cbProbeStylus = new System.Windows.Forms.ToolStripComboBox();
            this.tsGenerate = new System.Windows.Forms.ToolStripButton();
            this.tsDetailedInformation = new System.Windows.Forms.ToolStripButton();
            this.tsViewPoint = new System.Windows.Forms.ToolStripButton();
            this.tsCheckPoint = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tpBarProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.lbBarProgress = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.ContextMenuA.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.lvElectrodes);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            // 
            // lvElectrodes
            // 
            resources.ApplyResources(this.lvElectrodes, "lvElectrodes");
            this.lvElectrodes.CheckBoxes = true;
            this.lvElectrodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colProbeStylus,
            this.colState});
            this.lvElectrodes.ContextMenuStrip = this.ContextMenuA;
            this.lvElectrodes.FullRowSelect = true;
            this.lvElectrodes.HideSelection = false;
            this.lvElectrodes.Name = "lvElectrodes";
            this.lvElectrodes.SmallImageList = this.imageList1;
            this.lvElectrodes.UseCompatibleStateImageBehavior = false;
            this.lvElectrodes.View = System.Windows.Forms.View.Details;
            this.lvElectrodes.SelectedIndexChanged += new System.EventHandler(this.lvElectrodes_SelectedIndexChanged);
            // 
            // colID
            // 
            resources.ApplyResources(this.colID, "colID");
            // 
            // colProbeStylus
            // 
            resources.ApplyResources(this.colProbeStylus, "colProbeStylus");
            // 
            // colState
            // 
            resources.ApplyResources(this.colState, "colState");
            // 
            // ContextMenuA
            // 
            resources.ApplyResources(this.ContextMenuA, "ContextMenuA");
            this.ContextMenuA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSelectAll});
            this.ContextMenuA.Name = "contextMenuStrip1";
            // 
            // tsmSelectAll
            // 
            resources.ApplyResources(this.tsmSelectAll, "tsmSelectAll");
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.Click += new System.EventHandler(this.tsmSelectAll_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Mt_Electrode");
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.lvElectrodePropertys);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lvElectrodePropertys
            // 
            resources.ApplyResources(this.lvElectrodePropertys, "lvElectrodePropertys");
            this.lvElectrodePropertys.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colItem,
            this.colValue});
            this.lvElectrodePropertys.HideSelection = false;
            this.lvElectrodePropertys.Name = "lvElectrodePropertys";
            this.lvElectrodePropertys.UseCompatibleStateImageBehavior = false;
            this.lvElectrodePropertys.View = System.Windows.Forms.View.Details;
            // 
            // colItem
            // 
            resources.ApplyResources(this.colItem, "colItem");
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.tbErrorInformation);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tbErrorInformation
            // 
            resources.ApplyResources(this.tbErrorInformation, "tbErrorInformation");
            this.tbErrorInformation.Name = "tbErrorInformation";
            // 
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.cbUpload);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // cbUpload
            // 
            resources.ApplyResources(this.cbUpload, "cbUpload");
            this.cbUpload.Name = "cbUpload";
            this.cbUpload.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLoadElectrode,
            this.toolStripLabel1,
            this.cbProbeStylus,
            this.tsGenerate,
            this.tsDetailedInformation,
            this.tsViewPoint,
            this.tsCheckPoint});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsLoadElectrode
            // 
            resources.ApplyResources(this.tsLoadElectrode, "tsLoadElectrode");
            this.tsLoadElectrode.Image = global::MtNxHelper.Properties.Resources.Mt_In;
            this.tsLoadElectrode.Name = "tsLoadElectrode";
            this.tsLoadElectrode.Click += new System.EventHandler(this.tsLoadElectrode_Click);
            // 
            // toolStripLabel1
            // 
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripLabel1.Name = "toolStripLabel1";
            // 
            // cbProbeStylus
            // 
            resources.ApplyResources(this.cbProbeStylus, "cbProbeStylus");
            this.cbProbeStylus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProbeStylus.Name = "cbProbeStylus";
            this.cbProbeStylus.SelectedIndexChanged += new System.EventHandler(this.cbCheckPin_SelectedIndexChanged);
            // 
            // tsGenerate
            // 
            resources.ApplyResources(this.tsGenerate, "tsGenerate");
            this.tsGenerate.Name = "tsGenerate";
            this.tsGenerate.Click += new System.EventHandler(this.tsGenerate_Click);
            // 
            // tsDetailedInformation
            // 
            resources.ApplyResources(this.tsDetailedInformation, "tsDetailedInformation");
            this.tsDetailedInformation.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsDetailedInformation.Name = "tsDetailedInformation";
            this.tsDetailedInformation.Click += new System.EventHandler(this.tsDetailedInformation_Click);
            // 
            // tsViewPoint
            // 
            resources.ApplyResources(this.tsViewPoint, "tsViewPoint");
            this.tsViewPoint.Name = "tsViewPoint";
            this.tsViewPoint.Click += new System.EventHandler(this.tsViewPoint_Click);
            // 
            // tsCheckPoint
            // 
            resources.ApplyResources(this.tsCheckPoint, "tsCheckPoint");
            this.tsCheckPoint.Name = "tsCheckPoint";
            this.tsCheckPoint.Click += new System.EventHandler(this.tsCheckPoint_Click);
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tpBarProgress,
            this.lbBarProgress});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tpBarProgress
            // 
            resources.ApplyResources(this.tpBarProgress, "tpBarProgress");
            this.tpBarProgress.Name = "tpBarProgress";
            // 
            // lbBarProgress
            // 
            resources.ApplyResources(this.lbBarProgress, "lbBarProgress");
            this.lbBarProgress.Name = "lbBarProgress";
            // 
            // BatchCheckPointForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "BatchCheckPointForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GenerateCheckPointOptionForm_FormClosed);
            this.Load += new System.EventHandler(this.GenerateCheckPointOptionForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ContextMenuA.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void tsLoadElectrode_Click(object sender, EventArgs e)
        {
            // The returned list is appended. An electrode that is already listed gets a second
            // row.
            var dict = ElectrodeInfoEntrance.GetElectrodesPartFile();
            // Rows are appended to those already listed.
            LoadElectrodes(dict);
            // Adding the new entries to Electrodes lets the close handler close their parts as
            // well.
            Electrodes.AddRange(dict);
        }

        #endregion

        /// <summary>
        /// It starts from the configured upload setting and is read again for each save in
        /// GeneratePoint.
        /// </summary>
        private CheckBox cbUpload;
        /// <summary>
        /// 制电极零件
        /// </summary>
        public NXOpen.Part MakeElectrodesPart { get; set; }
    }
}
