/*
 * Shows the electrodes of Data.Electrodes in a checked list, one row each, with columns for
 * picture, PDF count and part-file time; selecting a row fills the property panel through
 * LoadProperties. The export menu items hand the checked rows to Data and then rebuild the list so
 * the status columns show the result. The other toolbar buttons check the selection, store what
 * the follow-up command needs (Data.SelectElectrodesTo, AfterClosedOpenPartName or
 * EDMDirectionBody) and close with OK through CloseWith, leaving the command itself to the caller.
 * The layout is restored on Load and saved on FormClosing through _customizeManager.
 */
using MtImsLibrary;
using MtNxHelper.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 电极浏览器: lists the electrodes of Data.Electrodes with the state of their picture, PDFs and
    /// part file, exports the checked ones, and closes with OK and AfterClosedOperate set when a
    /// follow-up command is chosen (ElectrodeInfoEntrance.ElectrodeExplorer carries it out).
    /// </summary>
    public partial class ElectrodeExplorerForm : Form
    {
        /// <summary>
        /// The key of the form's saved layout.
        /// </summary>
        private const string CustomizeGuiKey = "MtNxHelper.ElectrodeInfo.ElectrodeExplorerForm";

        /// <summary>
        /// Built in the constructor from this form and CustomizeGuiKey; it reads the saved layout
        /// on Load and writes it back on FormClosing.
        /// </summary>
        private readonly ElectrodeExplorerFormManager _customizeManager;

        /// <summary>
        /// The command run after the form closes with OK.
        /// </summary>
        public enum AfterClosedOperateEnum
        {
            /// <summary>
            /// The default of AfterClosedOperate, so a form closed any way other than CloseWith
            /// reports None.
            /// </summary>
            None,
            OpenPart,
            PostProcess,
            CheckPoint,
            EditInformation,
            ElectrodeDrawing,
            EDMDirection
        }

        public ElectrodeExplorerForm()
        {
            // Must run before LoadTexts, which sets the text of the controls created here.
            InitializeComponent();
            Data = new ElectrodeExplorerFormData();
            _customizeManager = new ElectrodeExplorerFormManager(this, CustomizeGuiKey);
            LoadTexts();
        }

        /// <summary>
        /// 窗口数据; the caller sets Electrodes and calls InitData before showing the form.
        /// </summary>
        public ElectrodeExplorerFormData Data { get; }

        /// <summary>
        /// 关闭后的操作
        /// </summary>
        public AfterClosedOperateEnum AfterClosedOperate { get; private set; } = AfterClosedOperateEnum.None;

        /// <summary>
        /// The part file OpenPart displays.
        /// </summary>
        public string AfterClosedOpenPartName { get; private set; }

        /// <summary>
        /// The electrode body EDMDirection edits.
        /// </summary>
        public NXObject EDMDirectionBody { get; private set; }

        /// <summary>
        /// True once the user has selected an electrode in the list.
        /// </summary>
        public bool SelectChange { get; private set; }

        /// <summary>
        /// The list and the property panel; its layout is saved with the form's.
        /// </summary>
        public SplitContainer SplitContainer1 => splitContainer1;

        /// <summary>
        /// Lists the attribute's public properties in a two-column list (Item, Value), replacing
        /// what it showed.
        /// </summary>
        public static void LoadProperties(ElectrodeAttribute attribute, ListView listView)
        {
            // Redraw is held off while rows are added; the list is cleared even when attribute is
            // null, so a null attribute leaves it empty.
            listView.BeginUpdate();
            listView.Items.Clear();
            if (attribute != null)
            {
                foreach (PropertyInfo property in attribute.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    // Each row's text is the display name from GetItemDispName; Convert.ToString
                    // turns a null value into an empty cell.
                    ListViewItem item = listView.Items.Add(MtEntity.PubClass.GetItemDispName(property));
                    item.SubItems.Add(Convert.ToString(property.GetValue(attribute, null)));
                }
            }
            listView.EndUpdate();
        }

        private void LoadTexts()
        {
            Icon = MtDialog.Properties.Resources.lanrelor_orange;
            Text = ElectrodeExplorerRes.ElectrodeExplorer;
            colID.Text = ElectrodeExplorerRes.Electrode_ID;
            colImage.Text = ElectrodeExplorerRes.Image;
            colPDF.Text = ElectrodeExplorerRes.PDF;
            colPart.Text = ElectrodeExplorerRes.Part;
            colItem.Text = ElectrodeExplorerRes.Item;
            colValue.Text = ElectrodeExplorerRes.Value;
            tsExport.Text = ElectrodeExplorerRes.Export_selection;
            tsmExportPDF.Text = ElectrodeExplorerRes.Export_PDF;
            tsmExportPart.Text = ElectrodeExplorerRes.Export_Part;
            tsmOverwrite.Text = ElectrodeExplorerRes.Overwrite_old_part_files;
            tsOpenPart.Text = ElectrodeExplorerRes.Open_Electrode_Part;
            tsPostProcess.Text = ElectrodeExplorerRes.Post_Process;
            tsCheckPoint.Text = ElectrodeExplorerRes.Check_Point;
            tsEditInformation.Text = ElectrodeExplorerRes.Electrode_Information;
            tsElectrodeDrawing.Text = ElectrodeExplorerRes.Electrode_Drawing;
            tsEDMDirection.Text = ElectrodeExplorerRes.EDM_Direction;
            tsMoreProperties.Text = ElectrodeExplorerRes.More_Properties;
            tsmSelectAll.Text = ElectrodeExplorerRes.Select_All;
            tsmUncheck.Text = ElectrodeExplorerRes.Uncheck;
        }

        private void ElectrodeExplorerForm_Load(object sender, EventArgs e)
        {
            _customizeManager.LoadElectrodeExplorerSettings(this);
            // The toggle is set from the collapsed state the settings just restored, so button and
            // panel start in step.
            tsMoreProperties.Checked = !splitContainer1.Panel2Collapsed;
            // Hidden at load; the same bar is handed to Data.ToExportPDF.
            tpBarProgress.Visible = false;
            LoadElectrodes();
        }

        private void ElectrodeExplorerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _customizeManager.SaveElectrodeExplorerSettings(this);
        }

        /// <summary>
        /// One checked row per electrode: its ID, whether it has a picture, its PDF count and when
        /// its part file was made.
        /// </summary>
        private void LoadElectrodes()
        {
            lvElectrodes.BeginUpdate();
            lvElectrodes.Items.Clear();
            // A null Electrodes list shows an empty grid instead of throwing.
            foreach (ElectrodeInfoData electrode in Data.Electrodes ?? new List<ElectrodeInfoData>())
            {
                ListViewItem item = lvElectrodes.Items.Add(electrode.ElectrodeId);
                item.SubItems.Add(electrode.ElectrodeGraphic?.Picture != null ? "✓" : string.Empty);
                // A null coordinate, null PdfFiles or zero files all give 0 and a blank cell;
                // three PDF files show "3".
                int pdfCount = electrode.ElectrodeCoordinate?.PdfFiles?.Count ?? 0;
                item.SubItems.Add(pdfCount > 0 ? pdfCount.ToString() : string.Empty);
                // DateTime.MinValue marks an electrode without a part file, which leaves the cell
                // blank; otherwise the time shows to the minute.
                item.SubItems.Add(electrode.PartCreated != DateTime.MinValue ? electrode.PartCreated.ToString("yyyy-MM-dd HH:mm") : string.Empty);
                // Every row starts checked, and because exports rebuild the list, any unchecking
                // is lost after an export.
                item.Checked = true;
                // The electrode is kept in Tag so CheckedElectrodes and SelectedElectrode can cast
                // it back.
                item.Tag = electrode;
            }
            lvElectrodes.EndUpdate();
        }

        private List<ElectrodeInfoData> CheckedElectrodes()
        {
            // Follows list order; returns an empty list when nothing is checked.
            return lvElectrodes.CheckedItems.Cast<ListViewItem>().Select(i => (ElectrodeInfoData)i.Tag).ToList();
        }

        private ElectrodeInfoData SelectedElectrode()
        {
            // MultiSelect is off, so only the first selected item matters; null when no row is
            // selected.
            return lvElectrodes.SelectedItems.Count > 0 ? (ElectrodeInfoData)lvElectrodes.SelectedItems[0].Tag : null;
        }

        /// <summary>
        /// The checked electrodes that have a part file, each with its part loaded (the follow-up
        /// forms read the attributes from it).
        /// </summary>
        private List<ElectrodeInfoData> CheckedElectrodesWithPart()
        {
            // Same DateTime.MinValue test as the Part column, so rows with a blank Part cell are
            // dropped.
            List<ElectrodeInfoData> electrodes = CheckedElectrodes().Where(e => e.PartCreated != DateTime.MinValue).ToList();
            foreach (ElectrodeInfoData electrode in electrodes)
            {
                // A part already set is reused; otherwise an already loaded part is looked up
                // first and the file is opened only when that returns null, ignoring the load
                // status.
                if (electrode.ElectrodePart == null)
                {
                    electrode.ElectrodePart = ElectrodeInfoEntrance.GetPart(electrode.ElectrodePartFilePath)
                        ?? Session.GetSession().Parts.Open(electrode.ElectrodePartFilePath, out PartLoadStatus status);
                }
            }
            return electrodes;
        }

        private void CloseWith(AfterClosedOperateEnum operate)
        {
            // Set before DialogResult, because assigning DialogResult closes the modal form and
            // the caller reads AfterClosedOperate afterwards.
            AfterClosedOperate = operate;
            DialogResult = DialogResult.OK;
        }

        private static void ShowPrompt(string message)
        {
            MessageBox.Show(message, ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void lvElectrodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ElectrodeInfoData electrode = SelectedElectrode();
            // The event also fires when the selection is cleared; then the panel keeps the last
            // electrode's properties.
            if (electrode != null)
            {
                // Never set back to false, even if the selection is later cleared.
                SelectChange = true;
                LoadProperties(electrode.Attribute, lvElectrodePropertys);
            }
        }

        private void tsmSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                item.Checked = true;
            }
        }

        private void tsmUncheck_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                item.Checked = false;
            }
        }

        private void tsMoreProperties_Click(object sender, EventArgs e)
        {
            // CheckOnClick flips Checked before Click runs, so unchecking the button collapses the
            // property panel.
            splitContainer1.Panel2Collapsed = !tsMoreProperties.Checked;
        }

        private void tsmExportPDF_Click(object sender, EventArgs e)
        {
            // Exports use SelectElectrodes, while the close-and-run commands use
            // SelectElectrodesTo.
            Data.SelectElectrodes = CheckedElectrodes();
            if (Data.SelectElectrodes.Count == 0)
            {
                ShowPrompt(ElectrodeExplorerRes.Please_select_the_numbers_that_need_to_be_exported);
                return;
            }
            Data.ToExportPDF(tpBarProgress, lbStatus);
            // Rebuilt so picture, PDF and part columns reflect the export.
            LoadElectrodes();
        }

        private void tsmExportPart_Click(object sender, EventArgs e)
        {
            Data.SelectElectrodes = CheckedElectrodes();
            if (Data.SelectElectrodes.Count == 0)
            {
                ShowPrompt(ElectrodeExplorerRes.Please_select_the_numbers_that_need_to_be_exported);
                return;
            }
            // The overwrite item is a CheckOnClick toggle, read at the moment of export.
            Data.ToExportPart(new OperationSelection { OverwriteOldFile = tsmOverwrite.Checked }, lbStatus);
            LoadElectrodes();
        }

        private void tsOpenPart_Click(object sender, EventArgs e)
        {
            ElectrodeInfoData electrode = SelectedElectrode();
            // Opening a part works on the single selected row, not the checked rows, and needs
            // that row to have a part file.
            if (electrode == null || electrode.PartCreated == DateTime.MinValue)
            {
                ShowPrompt(ElectrodeExplorerRes.Please_select_the_electrode_has_part);
                return;
            }
            AfterClosedOpenPartName = electrode.ElectrodePartFilePath;
            CloseWith(AfterClosedOperateEnum.OpenPart);
        }

        private void tsPostProcess_Click(object sender, EventArgs e)
        {
            CloseWithElectrodesWithPart(AfterClosedOperateEnum.PostProcess);
        }

        private void tsCheckPoint_Click(object sender, EventArgs e)
        {
            CloseWithElectrodesWithPart(AfterClosedOperateEnum.CheckPoint);
        }

        private void CloseWithElectrodesWithPart(AfterClosedOperateEnum operate)
        {
            // Empty when nothing is checked or when no checked row has a part file; in both cases
            // the form stays open.
            Data.SelectElectrodesTo = CheckedElectrodesWithPart();
            if (Data.SelectElectrodesTo.Count == 0)
            {
                ShowPrompt(ElectrodeExplorerRes.Please_select_the_electrode_has_part);
                return;
            }
            CloseWith(operate);
        }

        private void tsEditInformation_Click(object sender, EventArgs e)
        {
            // Unlike post-processing and checkpoints, editing information also accepts checked
            // electrodes without a part file.
            Data.SelectElectrodesTo = CheckedElectrodes();
            if (Data.SelectElectrodesTo.Count == 0)
            {
                ShowPrompt(ElectrodeExplorerRes.Please_select_the_electrode);
                return;
            }
            CloseWith(AfterClosedOperateEnum.EditInformation);
        }

        private void tsElectrodeDrawing_Click(object sender, EventArgs e)
        {
            // Closes with no check on selection or checked rows.
            CloseWith(AfterClosedOperateEnum.ElectrodeDrawing);
        }

        private void tsEDMDirection_Click(object sender, EventArgs e)
        {
            ElectrodeInfoData electrode = SelectedElectrode();
            // Needs a selected row whose graphic has at least one body; only the first body is
            // passed on.
            if (electrode?.Graphic?.Bodys == null || electrode.Graphic.Bodys.Count == 0)
            {
                ShowPrompt(ElectrodeExplorerRes.Please_select_the_electrode);
                return;
            }
            EDMDirectionBody = electrode.Graphic.Bodys[0];
            CloseWith(AfterClosedOperateEnum.EDMDirection);
        }
    }
}
