namespace MtNxHelper.ElectrodeInfo
{
    partial class BatchPostProcessForm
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
            this.tsPostProcess = new System.Windows.Forms.ToolStripButton();
            this.lvElectrodes = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.ContextMenuA = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cbUpload = new System.Windows.Forms.CheckBox();
            this.toolStrip1.SuspendLayout();
            this.ContextMenuA.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsPostProcess});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(384, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsPostProcess
            // 
            this.tsPostProcess.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsPostProcess.Name = "tsPostProcess";
            this.tsPostProcess.Click += new System.EventHandler(this.tsPostProcess_Click);
            // 
            // lvElectrodes
            // 
            this.lvElectrodes.CheckBoxes = true;
            this.lvElectrodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colState});
            this.lvElectrodes.ContextMenuStrip = this.ContextMenuA;
            this.lvElectrodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvElectrodes.FullRowSelect = true;
            this.lvElectrodes.HideSelection = false;
            this.lvElectrodes.Name = "lvElectrodes";
            this.lvElectrodes.TabIndex = 1;
            this.lvElectrodes.UseCompatibleStateImageBehavior = false;
            this.lvElectrodes.View = System.Windows.Forms.View.Details;
            // 
            // colID
            // 
            this.colID.Width = 220;
            // 
            // colState
            // 
            this.colState.Width = 100;
            // 
            // ContextMenuA
            // 
            this.ContextMenuA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSelectAll});
            this.ContextMenuA.Name = "ContextMenuA";
            // 
            // tsmSelectAll
            // 
            this.tsmSelectAll.Checked = true;
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.Click += new System.EventHandler(this.tsmSelectAll_Click);
            // 
            // cbUpload
            // 
            this.cbUpload.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cbUpload.Name = "cbUpload";
            this.cbUpload.Size = new System.Drawing.Size(384, 24);
            this.cbUpload.TabIndex = 2;
            this.cbUpload.UseVisualStyleBackColor = true;
            // 
            // BatchPostProcessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 361);
            this.Controls.Add(this.lvElectrodes);
            this.Controls.Add(this.cbUpload);
            this.Controls.Add(this.toolStrip1);
            this.Name = "BatchPostProcessForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BatchPostProcessForm_FormClosed);
            this.Load += new System.EventHandler(this.BatchPostProcessForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ContextMenuA.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsPostProcess;
        private System.Windows.Forms.ListView lvElectrodes;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colState;
        private System.Windows.Forms.ContextMenuStrip ContextMenuA;
        private System.Windows.Forms.ToolStripMenuItem tsmSelectAll;
        private System.Windows.Forms.CheckBox cbUpload;
    }
}
