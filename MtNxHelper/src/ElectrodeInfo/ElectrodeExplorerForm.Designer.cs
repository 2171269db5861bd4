namespace MtNxHelper.ElectrodeInfo
{
    partial class ElectrodeExplorerForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsExport = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmExportPDF = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmExportPart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmOverwrite = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOpenPart = new System.Windows.Forms.ToolStripButton();
            this.tsPostProcess = new System.Windows.Forms.ToolStripButton();
            this.tsCheckPoint = new System.Windows.Forms.ToolStripButton();
            this.tsEditInformation = new System.Windows.Forms.ToolStripButton();
            this.tsElectrodeDrawing = new System.Windows.Forms.ToolStripButton();
            this.tsEDMDirection = new System.Windows.Forms.ToolStripButton();
            this.tsMoreProperties = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvElectrodes = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colImage = new System.Windows.Forms.ColumnHeader();
            this.colPDF = new System.Windows.Forms.ColumnHeader();
            this.colPart = new System.Windows.Forms.ColumnHeader();
            this.ContextMenuA = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmUncheck = new System.Windows.Forms.ToolStripMenuItem();
            this.lvElectrodePropertys = new System.Windows.Forms.ListView();
            this.colItem = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tpBarProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.lbStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.ContextMenuA.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsExport,
            this.tsOpenPart,
            this.tsPostProcess,
            this.tsCheckPoint,
            this.tsEditInformation,
            this.tsElectrodeDrawing,
            this.tsEDMDirection,
            this.tsMoreProperties});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(784, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsExport
            // 
            this.tsExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmExportPDF,
            this.tsmExportPart,
            this.tsmOverwrite});
            this.tsExport.Name = "tsExport";
            // 
            // tsmExportPDF
            // 
            this.tsmExportPDF.Name = "tsmExportPDF";
            this.tsmExportPDF.Click += new System.EventHandler(this.tsmExportPDF_Click);
            // 
            // tsmExportPart
            // 
            this.tsmExportPart.Name = "tsmExportPart";
            this.tsmExportPart.Click += new System.EventHandler(this.tsmExportPart_Click);
            // 
            // tsmOverwrite
            // 
            this.tsmOverwrite.CheckOnClick = true;
            this.tsmOverwrite.Name = "tsmOverwrite";
            // 
            // tsOpenPart
            // 
            this.tsOpenPart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsOpenPart.Name = "tsOpenPart";
            this.tsOpenPart.Click += new System.EventHandler(this.tsOpenPart_Click);
            // 
            // tsPostProcess
            // 
            this.tsPostProcess.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsPostProcess.Name = "tsPostProcess";
            this.tsPostProcess.Click += new System.EventHandler(this.tsPostProcess_Click);
            // 
            // tsCheckPoint
            // 
            this.tsCheckPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsCheckPoint.Name = "tsCheckPoint";
            this.tsCheckPoint.Click += new System.EventHandler(this.tsCheckPoint_Click);
            // 
            // tsEditInformation
            // 
            this.tsEditInformation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsEditInformation.Name = "tsEditInformation";
            this.tsEditInformation.Click += new System.EventHandler(this.tsEditInformation_Click);
            // 
            // tsElectrodeDrawing
            // 
            this.tsElectrodeDrawing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsElectrodeDrawing.Name = "tsElectrodeDrawing";
            this.tsElectrodeDrawing.Click += new System.EventHandler(this.tsElectrodeDrawing_Click);
            // 
            // tsEDMDirection
            // 
            this.tsEDMDirection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsEDMDirection.Name = "tsEDMDirection";
            this.tsEDMDirection.Click += new System.EventHandler(this.tsEDMDirection_Click);
            // 
            // tsMoreProperties
            // 
            this.tsMoreProperties.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsMoreProperties.CheckOnClick = true;
            this.tsMoreProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsMoreProperties.Name = "tsMoreProperties";
            this.tsMoreProperties.Click += new System.EventHandler(this.tsMoreProperties_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvElectrodes);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvElectrodePropertys);
            this.splitContainer1.Size = new System.Drawing.Size(784, 514);
            this.splitContainer1.SplitterDistance = 480;
            this.splitContainer1.TabIndex = 1;
            // 
            // lvElectrodes
            // 
            this.lvElectrodes.CheckBoxes = true;
            this.lvElectrodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colImage,
            this.colPDF,
            this.colPart});
            this.lvElectrodes.ContextMenuStrip = this.ContextMenuA;
            this.lvElectrodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvElectrodes.FullRowSelect = true;
            this.lvElectrodes.HideSelection = false;
            this.lvElectrodes.MultiSelect = false;
            this.lvElectrodes.Name = "lvElectrodes";
            this.lvElectrodes.TabIndex = 0;
            this.lvElectrodes.UseCompatibleStateImageBehavior = false;
            this.lvElectrodes.View = System.Windows.Forms.View.Details;
            this.lvElectrodes.SelectedIndexChanged += new System.EventHandler(this.lvElectrodes_SelectedIndexChanged);
            // 
            // colID
            // 
            this.colID.Width = 160;
            // 
            // colImage
            // 
            this.colImage.Width = 60;
            // 
            // colPDF
            // 
            this.colPDF.Width = 60;
            // 
            // colPart
            // 
            this.colPart.Width = 140;
            // 
            // ContextMenuA
            // 
            this.ContextMenuA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSelectAll,
            this.tsmUncheck});
            this.ContextMenuA.Name = "ContextMenuA";
            // 
            // tsmSelectAll
            // 
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.Click += new System.EventHandler(this.tsmSelectAll_Click);
            // 
            // tsmUncheck
            // 
            this.tsmUncheck.Name = "tsmUncheck";
            this.tsmUncheck.Click += new System.EventHandler(this.tsmUncheck_Click);
            // 
            // lvElectrodePropertys
            // 
            this.lvElectrodePropertys.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colItem,
            this.colValue});
            this.lvElectrodePropertys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvElectrodePropertys.FullRowSelect = true;
            this.lvElectrodePropertys.HideSelection = false;
            this.lvElectrodePropertys.Name = "lvElectrodePropertys";
            this.lvElectrodePropertys.TabIndex = 0;
            this.lvElectrodePropertys.UseCompatibleStateImageBehavior = false;
            this.lvElectrodePropertys.View = System.Windows.Forms.View.Details;
            // 
            // colItem
            // 
            this.colItem.Width = 140;
            // 
            // colValue
            // 
            this.colValue.Width = 140;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tpBarProgress,
            this.lbStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 539);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(784, 22);
            this.statusStrip1.TabIndex = 2;
            // 
            // tpBarProgress
            // 
            this.tpBarProgress.Name = "tpBarProgress";
            this.tpBarProgress.Size = new System.Drawing.Size(160, 16);
            // 
            // lbStatus
            // 
            this.lbStatus.Name = "lbStatus";
            // 
            // ElectrodeExplorerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "ElectrodeExplorerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ElectrodeExplorerForm_FormClosing);
            this.Load += new System.EventHandler(this.ElectrodeExplorerForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ContextMenuA.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton tsExport;
        private System.Windows.Forms.ToolStripMenuItem tsmExportPDF;
        private System.Windows.Forms.ToolStripMenuItem tsmExportPart;
        private System.Windows.Forms.ToolStripMenuItem tsmOverwrite;
        private System.Windows.Forms.ToolStripButton tsOpenPart;
        private System.Windows.Forms.ToolStripButton tsPostProcess;
        private System.Windows.Forms.ToolStripButton tsCheckPoint;
        private System.Windows.Forms.ToolStripButton tsEditInformation;
        private System.Windows.Forms.ToolStripButton tsElectrodeDrawing;
        private System.Windows.Forms.ToolStripButton tsEDMDirection;
        private System.Windows.Forms.ToolStripButton tsMoreProperties;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvElectrodes;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colImage;
        private System.Windows.Forms.ColumnHeader colPDF;
        private System.Windows.Forms.ColumnHeader colPart;
        private System.Windows.Forms.ContextMenuStrip ContextMenuA;
        private System.Windows.Forms.ToolStripMenuItem tsmSelectAll;
        private System.Windows.Forms.ToolStripMenuItem tsmUncheck;
        private System.Windows.Forms.ListView lvElectrodePropertys;
        private System.Windows.Forms.ColumnHeader colItem;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar tpBarProgress;
        private System.Windows.Forms.ToolStripStatusLabel lbStatus;
    }
}
