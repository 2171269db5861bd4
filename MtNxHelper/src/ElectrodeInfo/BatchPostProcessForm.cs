using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 电极批量程序后处理: lists the electrodes with part files and runs the post-process
    /// (PostProcess.ToPostProcessNoUI) on the checked ones. The caller sets Electrodes and
    /// MakeElectrodesPart before showing it; on closing, MakeElectrodesPart is displayed again and
    /// the electrode parts are closed.
    /// </summary>
    public partial class BatchPostProcessForm : Form
    {
        public BatchPostProcessForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The electrodes, each with its part loaded.
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }

        /// <summary>
        /// 制电极零件
        /// </summary>
        public NXOpen.Part MakeElectrodesPart { get; set; }

        private void BatchPostProcessForm_Load(object sender, EventArgs e)
        {
            Icon = MtDialog.Properties.Resources.lanrelor_orange;
            Text = ElectrodeExplorerRes.Batch_post_Process;
            colID.Text = ElectrodeExplorerRes.Electrode_ID;
            colState.Text = ElectrodeExplorerRes.Program;
            tsPostProcess.Text = ElectrodeExplorerRes.Post_Process;
            tsmSelectAll.Text = ElectrodeExplorerRes.Select_All;
            cbUpload.Text = ElectrodeExplorerRes.Upload;
            cbUpload.Checked = MtEntity.Config.ConfigData.Config.UploadElectrodeData;

            foreach (ElectrodeInfoData electrode in Electrodes ?? new List<ElectrodeInfoData>())
            {
                ListViewItem item = lvElectrodes.Items.Add(electrode.ElectrodeId);
                item.SubItems.Add(string.Empty);
                item.Checked = true;
                item.Tag = electrode;
            }
        }

        /// <summary>
        /// Post-processes each checked electrode's part; a row without warnings is marked done and
        /// unchecked, a row with warnings is marked red and keeps its check for another run. The
        /// warnings are listed at the end.
        /// </summary>
        private void tsPostProcess_Click(object sender, EventArgs e)
        {
            List<string> warnings = new List<string>();
            lvElectrodes.Enabled = false;
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                ElectrodeInfoData electrode = (ElectrodeInfoData)item.Tag;
                List<string> result = electrode.ElectrodePart == null
                    ? new List<string> { ElectrodeExplorerRes.Please_select_the_electrode_has_part }
                    : PostProcess.PostProcess.ToPostProcessNoUI(electrode.ElectrodePart, cbUpload.Checked);
                if (result.Count == 0)
                {
                    item.SubItems[1].Text = "✓";
                    item.BackColor = Color.White;
                    item.Checked = false;
                }
                else
                {
                    item.SubItems[1].Text = "X";
                    item.BackColor = Color.Red;
                    foreach (string warning in result)
                    {
                        warnings.Add(electrode.ElectrodeId + ": " + warning);
                    }
                }
            }
            lvElectrodes.Enabled = true;
            if (warnings.Count > 0)
            {
                ShowInformationWinFrm.ShowInfo(warnings.ToArray());
            }
        }

        private void tsmSelectAll_Click(object sender, EventArgs e)
        {
            tsmSelectAll.Checked = !tsmSelectAll.Checked;
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                item.Checked = tsmSelectAll.Checked;
            }
        }

        private void BatchPostProcessForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (MakeElectrodesPart == null || !Utils.PubTools.SetDisPlay(MakeElectrodesPart) || Electrodes == null)
            {
                return;
            }
            foreach (ElectrodeInfoData electrode in Electrodes)
            {
                try
                {
                    electrode.ElectrodePart?.Close(NXOpen.BasePart.CloseWholeTree.False, NXOpen.BasePart.CloseModified.UseResponses, null);
                    electrode.ElectrodePart = null;
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
