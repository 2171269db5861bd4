/*
 * Shows an electrode material bill in a window, with header labels bound to the bill's order,
 * creator, date, customer and mould fields and a grid bound to its electrode list. The toolbar
 * opens a .mat file, saves it, uploads it to the automation server, prints or previews it with the
 * chosen report template, and exports it to Excel. The caller must set Bill before the window
 * loads, because Load runs InitForm, which builds the grid columns, binds the data and fills the
 * template list, in that order. Grid edits set NeedSave, which Open and closing check so they can
 * offer a save first. The report and Excel exporter are created on first use from the selected
 * template.
 */
using MtImsLibrary;
using MtImsLibrary.Server;
using MtNxHelper.Properties;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using MtDialog;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MtEntity;
using MtEntity.Config.Report;
using MtEntity.Server;
using MtNxHelper.Utils;
using NXOpen;
using DataGridView = MtEntity.Base.MtDataGridView;
using Point = System.Drawing.Point;
using static MtEntity.Config.ConfigData;
using static MtEntity.Server.Server;

namespace MtNxHelper.ElectrodeInfo
{
    public class ElectrodeMaterialListForm : Form
    {
        /// <summary>
        /// The same key is given to the settings manager and set as the grid's CustomizeKey.
        /// </summary>
        private const string CustomizeGuiKey = "cm68cnu5-nt5e-9sm1-824r-1y547kzdt7em";

        private ElectrodeMaterialListFormManager _customizeManager;
        /// <summary>
        /// Backing field for Report. Null means the report is built on its next access.
        /// </summary>
        private ElectrodeMaterialListReport report;
        /// <summary>
        /// Backing field for ExcelExporter. Open and Export set it to null so the next access
        /// builds an exporter for the current bill.
        /// </summary>
        private ElectrodeMaterialExcelExporter excelExporter;

        private System.ComponentModel.IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton tsOpen;
        private ToolStripButton tsSave;
        private ToolStripSplitButton tsPrint;
        private Panel panel1;
        private DataGridView mtDataGridView1;
        private ToolStripMenuItem tsPrintPreview;
        private ToolStripComboBox tsPrintTemplate;
        private ToolStripButton tsUpload;
        private Label labOrderID2;
        private Label labOrderID;
        private Label labCustomer;
        private Label labCreateAt;
        private Label labCreator;
        private Label labUploadAt;
        private Label labMoldNumber;
        private ToolStripButton tsExport;
        private Label labCustomer2;
        private Label labMoldNumber2;
        private Label labCreator2;
        private Label labUploadAt2;
        private Label labCreateAt2;

        /// <summary>
        /// Built once, from the template selected at first access. A null selection gives a null
        /// template through the as-cast. Later print calls overwrite Template instead of rebuilding
        /// the report.
        /// </summary>
        private ElectrodeMaterialListReport Report
        {
            get
            {
                if (report == null)
                {
                    var template = tsPrintTemplate.SelectedItem as ElectrodeReportTemplate;
                    report = new ElectrodeMaterialListReport(template);
                }
                return report;
            }
        }

        /// <summary>
        /// The exporter receives Bill when it is constructed, so a cached instance keeps pointing
        /// at the bill that was loaded at that time.
        /// </summary>
        private ElectrodeMaterialExcelExporter ExcelExporter
        {
            get
            {
                if (excelExporter == null)
                {
                    var template = tsPrintTemplate.SelectedItem as ElectrodeReportTemplate;
                    excelExporter = new ElectrodeMaterialExcelExporter(template, Bill);
                }
                return excelExporter;
            }
        }

        /// <summary>
        /// Must be set before the form loads, because LoadData binds to it and reads
        /// Bill.Electrodes.
        /// </summary>
        public ElectrodeMaterialBill Bill { get; set; }

        /// <summary>
        /// Set by any finished cell edit. Cleared by a successful save, by opening another bill,
        /// and by an upload whose electrode update succeeds.
        /// </summary>
        public bool NeedSave { get; set; } = false;

        public ElectrodeMaterialListForm()
        {
            InitializeComponent();
            // Created after InitializeComponent so the manager receives a form whose controls
            // already exist.
            _customizeManager = new ElectrodeMaterialListFormManager(this, CustomizeGuiKey);
        }

        private void ElectrodeMaterialListFormTest_Load(object sender, EventArgs e)
        {
            InitForm();
            // Runs after InitForm, so the columns and bindings set up there already exist when the
            // saved settings are applied.
            _customizeManager.LoadElectrodeMaterialListSettings(this);
            
            // 显示是否使用了列预建版本
            if (mtDataGridView1.IsColumnsPreBuilt)
            {
                // The suffix is appended to the title that InitForm has just set, and it shows
                // which column path InitDataGrid took.
                this.Text += " - 列已预建";
            }
            else
            {
                this.Text += " - 使用默认列";
            }
        }

        private void ElectrodeMaterialListFormTest_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed fires only after FormClosing has not cancelled, so settings are saved
            // only when the window really closes.
            _customizeManager.SaveElectrodeMaterialListSettings(this);
        }

        /// <summary>
        /// Columns are set up before LoadData attaches the BindingSource, so the
        /// AutoGenerateColumns choice is already in place when data arrives. Templates are loaded
        /// last. Report and ExcelExporter read the selection only when they are first used.
        /// </summary>
        private void InitForm()
        {
            // 修改标题以便区分
            this.Text = "测试窗体 - " + ElectrodeExplorerRes.Electrode_Material_List;
            
            tsOpen.Text = ElectrodeExplorerRes.Open;
            tsSave.Text = ElectrodeExplorerRes.Save;
            tsUpload.Text = ElectrodeExplorerRes.Upload;
            tsPrint.Text = ElectrodeExplorerRes.Print;
            tsPrintPreview.Text = ElectrodeExplorerRes.Print_Preview;
            tsExport.Text = ElectrodeExplorerRes.Excel_Export;

            labOrderID.Text = ElectrodeExplorerRes.Order_ID;
            labCreator.Text = ElectrodeExplorerRes.Creater;
            labCreateAt.Text = ElectrodeExplorerRes.Create_At;

            labCustomer.Text = ElectrodeExplorerRes.Customer;
            labMoldNumber.Text = ElectrodeExplorerRes.Mold_number;
            labUploadAt.Text = ElectrodeExplorerRes.Upload_At;
            Icon = MtDialog.Properties.Resources.lanrelor_orange;

            InitDataGrid(typeof(ElectrodeMaterialBillList));

            LoadData();

            LoadReportTemplates();
        }

        private void LoadReportTemplates()
        {
            // Clearing first keeps repeated calls from adding duplicate templates. If the
            // configured list is empty, nothing is selected, SelectedItem stays null, and print
            // preview does nothing.
            tsPrintTemplate.Items.Clear();
            foreach (var item in MtEntity.Config.ConfigData.Config.ElectrodeReportTemplates)
            {
                tsPrintTemplate.Items.Add(item);
            }
            if (tsPrintTemplate.Items.Count > 0)
            {
                tsPrintTemplate.SelectedIndex = 0;
            }
        }

        private void LoadData()
        {
            // LoadData runs again when another bill is opened. Adding a second Text binding to a
            // label that already has one throws in WinForms, so the old bindings are removed
            // first.
            labOrderID2.DataBindings.Clear();
            labCreator2.DataBindings.Clear();
            labCreateAt2.DataBindings.Clear();

            labCustomer2.DataBindings.Clear();
            labMoldNumber2.DataBindings.Clear();
            labUploadAt2.DataBindings.Clear();

            // The last argument enables formatting, so values such as the dates are converted to
            // text by the binding's formatter.
            labOrderID2.DataBindings.Add(new Binding("Text", Bill, "OrderNumber", true));
            labCreator2.DataBindings.Add(new Binding("Text", Bill, "Creator", true));
            labCreateAt2.DataBindings.Add(new Binding("Text", Bill, "CreateAt", true));

            labCustomer2.DataBindings.Add(new Binding("Text", Bill, "Customer", true));
            labMoldNumber2.DataBindings.Add(new Binding("Text", Bill, "Mould_ID", true));
            labUploadAt2.DataBindings.Add(new Binding("Text", Bill, "UploadAt", true));

            // A new BindingSource on each load makes the grid follow the current Bill's electrode
            // list.
            var bSource = new BindingSource() { DataSource = Bill.Electrodes };
            mtDataGridView1.DataSource = bSource;
        }

        /// <summary>
        /// Takes one of two paths. If the grid already has prebuilt columns, only the display
        /// settings are applied. Otherwise columns are rebuilt from the public instance properties
        /// of itemType: a property with ShowOnColumnAttribute supplies its display name, column
        /// index and edit flag, and any other property is added under its own name. The list is
        /// then ordered by ColumnComparer.
        /// </summary>
        private void InitDataGrid(Type itemType)
        {
            DataGridView grid = this.mtDataGridView1;
            grid.CustomizeKey = CustomizeGuiKey;

            // 检查是否已经预先构建了列
            if (grid.IsColumnsPreBuilt)
            {
                // 列已经预先构建好，只需配置行高和显示设置
                grid.AutoGenerateColumns = false;
                grid.AllowUserToAddRows = false;
                // Overrides the row height of 23 set in InitializeComponent.
                grid.RowTemplate.Height = 32;
            }
            else
            {
                // 动态创建列
                grid.Columns.Clear();
                PropertyInfo[] Props = itemType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                int index = 0;
                List<ColumnPropertyInfo> cols = new List<ColumnPropertyInfo>();
                foreach (PropertyInfo prop in Props)
                {
                    Attribute attr1 = prop.GetCustomAttribute(typeof(ShowOnColumnAttribute));
                    if (attr1 != null)
                    {
                        string dispName = prop.GetItemDispName();
                        ShowOnColumnAttribute columnAttr = (ShowOnColumnAttribute)attr1;
                        cols.Add(new ColumnPropertyInfo(prop, dispName, columnAttr.ColumnIndex, columnAttr.AllowEdit));
                    }
                    else
                    {
                        cols.Add(new ColumnPropertyInfo(prop, prop.Name));
                    }
                }

                ColumnComparer comparer = new ColumnComparer();
                cols.Sort(comparer);

                foreach (ColumnPropertyInfo col in cols)
                {
                    // The header text is read again from the property itself after sorting.
                    string dispName = col.Info.GetItemDispName();
                    DataGridViewColumn column = GetDataGridViewColumn(col.Info.PropertyType);
                    column.HeaderText = dispName;
                    column.DataPropertyName = col.Info.Name;
                    // A column is made read-only only when its AllowEdit is false. Otherwise it
                    // keeps the grid's default editability.
                    if (!col.AllowEdit) column.ReadOnly = true;
                    grid.Columns.Add(column);
                    index++;
                }
                // index counts the added columns. If itemType has no public properties, index
                // stays 0 and the expression is true, so the grid falls back to generating columns
                // from the bound data.
                grid.AutoGenerateColumns = index < 1;
                grid.AllowUserToAddRows = false;
                grid.RowTemplate.Height = 32;
            }
        }

        /// <summary>
        /// Matches the exact type. bool gives a check box column and Image gives an image column
        /// scaled with Zoom. Every other type, including bool?, numbers and dates, gives a text box
        /// column.
        /// </summary>
        private DataGridViewColumn GetDataGridViewColumn(Type type)
        {
            if (type == typeof(bool))
            {
                DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
                return column;
            }
            else if (type == typeof(Image))
            {
                DataGridViewImageColumn column = new DataGridViewImageColumn();
                column.ImageLayout = DataGridViewImageCellLayout.Zoom;
                return column;
            }
            else
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                return column;
            }
        }

        private void tsPrint_ButtonClick(object sender, EventArgs e)
        {
            if (tsPrintTemplate.SelectedItem != null)
            {
                // With no template selected, the report keeps the template it was built with.
                Report.Template = (ElectrodeReportTemplate)tsPrintTemplate.SelectedItem;
            }
            Report.Data = Bill;
            // Data and page settings are applied before the dialog is shown, so PrintDialog edits
            // the report's own PrintDocument. Printing happens only when the user confirms with
            // OK.
            Report.InitPageSettings();
            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = Report.PrintDocument;
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                Report.Print();
            }
        }

        private void tsPrintPreview_Click(object sender, EventArgs e)
        {
            // Preview does nothing at all when no template is selected.
            if (tsPrintTemplate.SelectedItem != null)
            {
                Report.Template = (ElectrodeReportTemplate)tsPrintTemplate.SelectedItem;
                Report.Data = Bill;
                Report.InitPageSettings();
                Report.PrintPreview();
            }
        }

        private void tsSave_Click(object sender, EventArgs e)
        {
            if (saveBill())
            {
                NeedSave = false;
                // On a form shown with ShowDialog, setting DialogResult closes it. NeedSave is
                // cleared first so FormClosing does not ask about saving again.
                DialogResult = DialogResult.OK;
            }
        }

        private void tsOpen_Click(object sender, EventArgs e)
        {
            // Cancel aborts the open, and choosing Yes also aborts if the save fails. The save
            // here sets no DialogResult, so the window stays open to show the new bill.
            if (NeedSave)
            {
                DialogResult rlt = MessageBox.Show(ElectrodeExplorerRes.Do_you_want_to_save_this_data, "Save", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                switch (rlt)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        if (!saveBill())
                        {
                            return;
                        }
                        NeedSave = false;
                        break;
                    case DialogResult.No:
                        break;
                }
            }

            var workPart = Session.GetSession().Parts.Display;
            // The dialog's starting folder is derived from the full path and journal identifier of
            // the part currently displayed in the NX session.
            var billPath = LocalFileManager.GetElectrodeOtherFilePath(workPart.FullPath, workPart.JournalIdentifier);

            var dlg = new OpenFileDialog();
            dlg.Filter = "Mat files (*.mat)|*.mat";
            dlg.InitialDirectory = billPath;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                var bill = LocalFileManager.GetElectrodeMaterialBill(dlg.FileName);
                if (bill != null)
                {
                    Bill = bill;
                    // Cleared so the next export builds an exporter for the new bill. Report needs
                    // no reset because every print call sets its Data.
                    excelExporter = null;
                    LoadData();
                    NeedSave = false;
                }
                else
                {
                    // If reading the file gives null, the current bill stays loaded and unchanged.
                    MessageBox.Show(ToolsRes.Template_file_does_not_exist, ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void tsUpdate_Click(object sender, EventArgs e)
        {
            // Asks the server which IDs are already submitted for this mould under the "Pole"
            // type. A negative Result means the query failed, and the upload stops.
            var result = Server.ServerEntrance.GetMk_MouldResDemandIds("Pole", Bill.Mould_ID, MtEntity.Config.ConfigData.Config.DefaultAutomationServerConfig);
            if (result.Result < 0)
            {
                MessageBox.Show(result.ResultInfo, ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var existIds = result.Tags.ToList();
            List<string> taskIds = new List<string>();
            foreach (var electrode in Bill.Electrodes)
            {
                if (existIds.Contains(electrode.Electorde_ID))
                {
                    taskIds.Add(electrode.Electorde_ID);
                }
            }

            if (taskIds.Count > 0)
            {
                // The heading goes in at index 0 so it appears above the IDs, one per line. For
                // example, IDs E1 and E2 produce the heading, then E1, then E2.
                taskIds.Insert(0, ElectrodeExplorerRes.The_following_materials_have_been_submitted_Whether_to_continue);
                if (MessageBox.Show(string.Join(Environment.NewLine, taskIds.ToArray()), ToolsRes.Prompt, MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
                {
                    return;
                }
            }

            // The bill is saved locally first. An empty or null path stops the upload without a
            // message from this method.
            var path = LocalFileManager.SaveElectrodeMaterialBill(Bill);
            if (!string.IsNullOrEmpty(path))
            {
                // The electrode list is sent first and the material bill second. Each failure
                // shows the server's message and stops the upload.
                var electrodes = Bill.ElectrodePropertys;
                RunResult electrodeResult = Server.ServerEntrance.UpdateElestrodeList(electrodes, null, MtEntity.Config.ConfigData.Config.DefaultAutomationServerConfig);
                if (electrodeResult.Result < 0)
                {
                    MessageBox.Show(electrodeResult.ResultInfo, ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Cleared as soon as the electrode update succeeds, so it stays cleared even if
                // the bill update that follows fails.
                NeedSave = false;
                
                // 更新电极材料清单信息（工艺需求信息）
                RunResult materialBillResult = Server.ServerEntrance.UpdateElectrodeMaterialBill(new List<ElectrodeMaterialBill>() { Bill }, null, MtEntity.Config.ConfigData.Config.DefaultAutomationServerConfig);
                if (materialBillResult.Result < 0)
                {
                    MessageBox.Show(materialBillResult.ResultInfo, ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                
                MessageBox.Show(ElectrodeExplorerRes.Upload_successful, ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Closes the form when it is shown modally, and only after both server updates
                // succeed.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Returns true only when saving produced a path that is neither null nor empty, and in
        /// that case opens Explorer with the file selected.
        /// </summary>
        private bool saveBill()
        {
            var path = LocalFileManager.SaveElectrodeMaterialBill(Bill);
            if (!string.IsNullOrEmpty(path))
            {
                FileInfo excelFile = new FileInfo(path);
                ProcessStartInfo info = new ProcessStartInfo("explorer.exe");
                // Quotes are removed from the path so it cannot break the quoted argument. For
                // example, C:\a\b.mat becomes /select, "C:\a\b.mat".
                info.Arguments = "/select, \"" + path.Replace("\"", "") + "\"";
                Process.Start(info);
                return true;
            }
            return false;
        }

        private void tsExport_Click(object sender, EventArgs e)
        {
            // The file name comes from the bill's order number.
            string path = LocalFileManager.GetElectrodeMaterialBillExcelFilePath(Bill.OrderNumber);
            // Reset so the exporter is rebuilt with the current Bill and the template selected
            // now.
            excelExporter = null;
            if (ExcelExporter.ExportToExcel(path, true))
            {
                FileInfo excelFile = new FileInfo(path);
                ProcessStartInfo info = new ProcessStartInfo("explorer.exe");
                info.Arguments = "/select, \"" + path.Replace("\"", "") + "\"";
                Process.Start(info);
            }
        }

        private void mtDataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Marks the bill dirty after any finished cell edit, even when the value did not
            // change.
            NeedSave = true;
        }

        private void ElectrodeMaterialListFormTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel keeps the window open and No discards the edits. Yes runs the save handler.
            // If that save fails, NeedSave stays true and the close is cancelled. A close caused
            // by a successful save arrives here with NeedSave already false.
            if (NeedSave)
            {
                DialogResult rlt = MessageBox.Show(ElectrodeExplorerRes.Do_you_want_to_save_this_data, ElectrodeExplorerRes.Save, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                switch (rlt)
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.Yes:
                        tsSave_Click(sender, e);
                        if (NeedSave)
                        {
                            e.Cancel = true;
                        }
                        break;
                    case DialogResult.No:
                        break;
                }
            }
        }

        private void mtDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void mtDataGridView1_ColumnHeadersHeightSizeModeChanged(object sender, DataGridViewAutoSizeModeEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the toolbar, the header panel docked at the top with caption and value
        /// labels, and the grid filling the rest. It also wires the toolbar, grid and form events.
        /// The placeholder texts and title set here are replaced at load time by InitForm and the
        /// data bindings.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new ToolStrip();
            this.tsOpen = new ToolStripButton();
            this.tsSave = new ToolStripButton();
            this.tsUpload = new ToolStripButton();
            this.tsPrintTemplate = new ToolStripComboBox();
            this.tsPrint = new ToolStripSplitButton();
            this.tsPrintPreview = new ToolStripMenuItem();
            this.tsExport = new ToolStripButton();
            this.panel1 = new Panel();
            this.labCustomer2 = new Label();
            this.labMoldNumber2 = new Label();
            this.labCreator2 = new Label();
            this.labUploadAt2 = new Label();
            this.labCreateAt2 = new Label();
            this.labMoldNumber = new Label();
            this.labUploadAt = new Label();
            this.labCustomer = new Label();
            this.labCreateAt = new Label();
            this.labCreator = new Label();
            this.labOrderID2 = new Label();
            this.labOrderID = new Label();
            this.mtDataGridView1 = new DataGridView();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mtDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new Size(32, 32);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.tsOpen,
            this.tsSave,
            this.tsUpload,
            this.tsPrintTemplate,
            this.tsPrint,
            this.tsExport});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(627, 39);
            this.toolStrip1.TabIndex = 2;
            // 
            // tsOpen
            // 
            this.tsOpen.Image = Resources.Mt_Open_File_A;
            this.tsOpen.Name = "tsOpen";
            this.tsOpen.Size = new Size(76, 36);
            this.tsOpen.Text = "Open";
            this.tsOpen.Click += new EventHandler(this.tsOpen_Click);
            // 
            // tsSave
            // 
            this.tsSave.Image = Resources.Mt_Save;
            this.tsSave.Name = "tsSave";
            this.tsSave.Size = new Size(71, 36);
            this.tsSave.Text = "Save";
            this.tsSave.Click += new EventHandler(this.tsSave_Click);
            // 
            // tsUpload
            // 
            this.tsUpload.Image = Resources.Mt_Export1;
            this.tsUpload.Name = "tsUpload";
            this.tsUpload.Size = new Size(87, 36);
            this.tsUpload.Text = "Upload";
            this.tsUpload.Click += new EventHandler(this.tsUpdate_Click);
            // 
            // tsPrintTemplate
            // 
            this.tsPrintTemplate.Name = "tsPrintTemplate";
            this.tsPrintTemplate.Size = new Size(121, 39);
            // 
            // tsPrint
            // 
            this.tsPrint.DropDownItems.AddRange(new ToolStripItem[] {
            this.tsPrintPreview});
            this.tsPrint.Image = Resources.Mt_Print;
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Size = new Size(82, 36);
            this.tsPrint.Text = "Print";
            this.tsPrint.ButtonClick += new EventHandler(this.tsPrint_ButtonClick);
            // 
            // tsPrintPreview
            // 
            this.tsPrintPreview.Image = Resources.Mt_Page_Preview;
            this.tsPrintPreview.Name = "tsPrintPreview";
            this.tsPrintPreview.Size = new Size(150, 22);
            this.tsPrintPreview.Text = "Print Preview";
            this.tsPrintPreview.Click += new EventHandler(this.tsPrintPreview_Click);
            // 
            // tsExport
            // 
            this.tsExport.Image = Resources.Mt_Export_Excel;
            this.tsExport.Name = "tsExport";
            this.tsExport.Size = new Size(115, 36);
            this.tsExport.Text = "Export Excel";
            this.tsExport.Click += new EventHandler(this.tsExport_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labCustomer2);
            this.panel1.Controls.Add(this.labMoldNumber2);
            this.panel1.Controls.Add(this.labCreator2);
            this.panel1.Controls.Add(this.labUploadAt2);
            this.panel1.Controls.Add(this.labCreateAt2);
            this.panel1.Controls.Add(this.labMoldNumber);
            this.panel1.Controls.Add(this.labUploadAt);
            this.panel1.Controls.Add(this.labCustomer);
            this.panel1.Controls.Add(this.labCreateAt);
            this.panel1.Controls.Add(this.labCreator);
            this.panel1.Controls.Add(this.labOrderID2);
            this.panel1.Controls.Add(this.labOrderID);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 39);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(627, 68);
            this.panel1.TabIndex = 1;
            // 
            // labCustomer2
            // 
            this.labCustomer2.AutoSize = true;
            this.labCustomer2.Location = new Point(77, 38);
            this.labCustomer2.Name = "labCustomer2";
            this.labCustomer2.Size = new Size(53, 12);
            this.labCustomer2.TabIndex = 16;
            this.labCustomer2.Text = "Customer";
            // 
            // labMoldNumber2
            // 
            this.labMoldNumber2.AutoSize = true;
            this.labMoldNumber2.Location = new Point(492, 38);
            this.labMoldNumber2.Name = "labMoldNumber2";
            this.labMoldNumber2.Size = new Size(71, 12);
            this.labMoldNumber2.TabIndex = 15;
            this.labMoldNumber2.Text = "Mold Number";
            // 
            // labCreator2
            // 
            this.labCreator2.AutoSize = true;
            this.labCreator2.Location = new Point(492, 10);
            this.labCreator2.Name = "labCreator2";
            this.labCreator2.Size = new Size(47, 12);
            this.labCreator2.TabIndex = 14;
            this.labCreator2.Text = "Creator";
            // 
            // labUploadAt2
            // 
            this.labUploadAt2.AutoSize = true;
            this.labUploadAt2.Location = new Point(279, 38);
            this.labUploadAt2.Name = "labUploadAt2";
            this.labUploadAt2.Size = new Size(59, 12);
            this.labUploadAt2.TabIndex = 13;
            this.labUploadAt2.Text = "Upload At";
            // 
            // labCreateAt2
            // 
            this.labCreateAt2.AutoSize = true;
            this.labCreateAt2.Location = new Point(282, 10);
            this.labCreateAt2.Name = "labCreateAt2";
            this.labCreateAt2.Size = new Size(53, 12);
            this.labCreateAt2.TabIndex = 12;
            this.labCreateAt2.Text = "CreateAt";
            // 
            // labMoldNumber
            // 
            this.labMoldNumber.AutoSize = true;
            this.labMoldNumber.Location = new Point(409, 38);
            this.labMoldNumber.Name = "labMoldNumber";
            this.labMoldNumber.Size = new Size(77, 12);
            this.labMoldNumber.TabIndex = 0;
            this.labMoldNumber.Text = "Mold Number:";
            // 
            // labUploadAt
            // 
            this.labUploadAt.AutoSize = true;
            this.labUploadAt.Location = new Point(211, 38);
            this.labUploadAt.Name = "labUploadAt";
            this.labUploadAt.Size = new Size(65, 12);
            this.labUploadAt.TabIndex = 2;
            this.labUploadAt.Text = "Upload At:";
            // 
            // labCustomer
            // 
            this.labCustomer.AutoSize = true;
            this.labCustomer.Location = new Point(12, 38);
            this.labCustomer.Name = "labCustomer";
            this.labCustomer.Size = new Size(59, 12);
            this.labCustomer.TabIndex = 4;
            this.labCustomer.Text = "Customer:";
            // 
            // labCreateAt
            // 
            this.labCreateAt.AutoSize = true;
            this.labCreateAt.Location = new Point(211, 10);
            this.labCreateAt.Name = "labCreateAt";
            this.labCreateAt.Size = new Size(65, 12);
            this.labCreateAt.TabIndex = 6;
            this.labCreateAt.Text = "Create At:";
            // 
            // labCreator
            // 
            this.labCreator.AutoSize = true;
            this.labCreator.Location = new Point(409, 10);
            this.labCreator.Name = "labCreator";
            this.labCreator.Size = new Size(53, 12);
            this.labCreator.TabIndex = 8;
            this.labCreator.Text = "Creator:";
            // 
            // labOrderID2
            // 
            this.labOrderID2.AutoSize = true;
            this.labOrderID2.Location = new Point(77, 10);
            this.labOrderID2.Name = "labOrderID2";
            this.labOrderID2.Size = new Size(47, 12);
            this.labOrderID2.TabIndex = 10;
            this.labOrderID2.Text = "OrderID";
            // 
            // labOrderID
            // 
            this.labOrderID.AutoSize = true;
            this.labOrderID.Location = new Point(12, 10);
            this.labOrderID.Name = "labOrderID";
            this.labOrderID.Size = new Size(59, 12);
            this.labOrderID.TabIndex = 11;
            this.labOrderID.Text = "Order ID:";
            // 
            // mtDataGridView1
            // 
            this.mtDataGridView1.AllowUserToOrderColumns = true;
            this.mtDataGridView1.AllowUserToResizeColumns = true;
            this.mtDataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mtDataGridView1.Dock = DockStyle.Fill;
            this.mtDataGridView1.Location = new Point(0, 107);
            this.mtDataGridView1.Name = "mtDataGridView1";
            this.mtDataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.mtDataGridView1.RowTemplate.Height = 23;
            this.mtDataGridView1.Size = new Size(627, 360);
            this.mtDataGridView1.TabIndex = 0;
            this.mtDataGridView1.ColumnHeadersHeightSizeModeChanged += new DataGridViewAutoSizeModeEventHandler(this.mtDataGridView1_ColumnHeadersHeightSizeModeChanged);
            this.mtDataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.mtDataGridView1_CellContentClick);
            this.mtDataGridView1.CellEndEdit += new DataGridViewCellEventHandler(this.mtDataGridView1_CellEndEdit);
            // 
            // ElectrodeMaterialListFormTest
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(627, 467);
            this.Controls.Add(this.mtDataGridView1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ElectrodeMaterialListFormTest";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "测试窗体 - Electrode Material List";
            this.FormClosing += new FormClosingEventHandler(this.ElectrodeMaterialListFormTest_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ElectrodeMaterialListFormTest_FormClosed);
            this.Load += new EventHandler(this.ElectrodeMaterialListFormTest_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mtDataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
