/*
 * Shows the progress of a job, either fed by a BackgroundWorker's events or driven directly by the
 * caller. With a worker, the constructor subscribes to its progress and completion events:
 * progress updates the message, the percent label and the bar, and completion may open a listing
 * window with the result before closing the form. Without a worker, callers use SetTitle,
 * ShowMessage and SetProgress, and Cancel stays disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MtDialog.Properties;
using MtNxHelper.Utils;

namespace MtNxHelper.PublicForm
{
    public class ProgressForm : BaseForm
    {
        /// <summary>
        /// Replacing the worker through the setter attaches no handlers to the new one; events stay
        /// on the worker given to the constructor, while Cancel and the load check use the current
        /// one.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        private IContainer components = null;

        private ProgressBar progressBar1;

        private Label labMessage;

        private Button btCancel;

        private Label labProgress;

        private Label labTitle;

        public BackgroundWorker BackgroundWorker
        {
            get
            {
                return backgroundWorker;
            }
            set
            {
                backgroundWorker = value;
            }
        }

        public ProgressForm(BackgroundWorker backgroundWorker)
        {
            this.backgroundWorker = backgroundWorker;
            InitializeComponent();
            // Without a worker no events are attached; callers drive the form through SetProgress
            // and ShowMessage, and Cancel is disabled on load.
            if (BackgroundWorker != null)
            {
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
                backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
                // The 0 to 100 range matches ProgressPercentage, which the progress handler writes
                // straight into Value.
                progressBar1.Maximum = 100;
            }
        }

        private void FormUpload_Load(object sender, EventArgs e)
        {
            Icon = Resources.lanrelor_orange;
            // Clears the designer's placeholder label text.
            labMessage.Text = "";
            // The window caption is blanked; the title appears in labTitle instead, which SetTitle
            // can replace.
            this.Text = "";
            labProgress.Text = "";
            labTitle.Text = "Processing";
            btCancel.Text = ToolsRes.Cancel;
            if (BackgroundWorker == null)
            {
                btCancel.Enabled = false;
            }
            // StartPosition is Manual, so without a parent the form keeps its current location;
            // with one it opens at the parent's location.
            if (this.Parent != null)
            {
                base.Location = this.Parent.Location;
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A null UserState clears the message rather than leaving the previous text.
            string text = string.Empty;
            if (e.UserState != null)
            {
                text = e.UserState.ToString();
            }
            labMessage.Text = text;
            labProgress.Text = e.ProgressPercentage.ToString();
            // Values of 100 or more are skipped, so the bar keeps its last value; assigning a
            // Value above Maximum (100 here) would throw.
            if (e.ProgressPercentage < 100)
            {
                progressBar1.Value = e.ProgressPercentage;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error and Cancelled are checked first because reading Result after an error or
            // cancellation throws; the form closes in every case, so errors are not shown here.
            if (e.Error == null && !e.Cancelled && e.Result != null)
            {
                PubTools.ShowListingWindow(e.Result.ToString());
            }
            Close();
        }

        public void SetTitle(string title)
        {
            labTitle.Text = title;
        }

        public void ShowMessage(string message)
        {
            labMessage.Text = message;
        }

        public void SetProgress(int maximum, int progress)
        {
            // Clamped so Value never exceeds Maximum: (10, 12) shows 10/10.
            if (progress > maximum)
            {
                progress = maximum;
            }
            // Maximum is set before Value so that a new, larger progress is never checked against
            // the old Maximum.
            progressBar1.Maximum = maximum;
            progressBar1.Value = progress;
            // This shows progress/maximum, while the worker path shows only the bare percentage.
            labProgress.Text = $"{progress}/{maximum}";
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            if (BackgroundWorker != null)
            {
                // This only requests cancellation; the form stays open until the job ends and
                // RunWorkerCompleted closes it.
                BackgroundWorker.CancelAsync();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The placeholder texts set here are replaced in the load handler, and StartPosition
        /// Manual lets that handler place the window.
        /// </summary>
        private void InitializeComponent()
        {
            progressBar1 = new System.Windows.Forms.ProgressBar();
            labMessage = new System.Windows.Forms.Label();
            btCancel = new System.Windows.Forms.Button();
            labProgress = new System.Windows.Forms.Label();
            labTitle = new System.Windows.Forms.Label();
            SuspendLayout();
            progressBar1.Location = new System.Drawing.Point(12, 25);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size(269, 32);
            progressBar1.TabIndex = 0;
            labMessage.AutoSize = true;
            labMessage.Location = new System.Drawing.Point(12, 60);
            labMessage.Name = "labMessage";
            labMessage.Size = new System.Drawing.Size(41, 12);
            labMessage.TabIndex = 1;
            labMessage.Text = "label1";
            btCancel.Location = new System.Drawing.Point(287, 25);
            btCancel.Name = "btCancel";
            btCancel.Size = new System.Drawing.Size(68, 32);
            btCancel.TabIndex = 2;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += new System.EventHandler(btCancel_Click);
            labProgress.AutoSize = true;
            labProgress.Location = new System.Drawing.Point(240, 9);
            labProgress.Name = "labProgress";
            labProgress.Size = new System.Drawing.Size(41, 12);
            labProgress.TabIndex = 3;
            labProgress.Text = "label1";
            labTitle.AutoSize = true;
            labTitle.Location = new System.Drawing.Point(12, 9);
            labTitle.Name = "labTitle";
            labTitle.Size = new System.Drawing.Size(41, 12);
            labTitle.TabIndex = 4;
            labTitle.Text = "label1";
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            base.ClientSize = new System.Drawing.Size(359, 78);
            base.Controls.Add(labTitle);
            base.Controls.Add(labProgress);
            base.Controls.Add(btCancel);
            base.Controls.Add(labMessage);
            base.Controls.Add(progressBar1);
            base.Name = "ProgressForm";
            base.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "FormUpload";
            Load += new System.EventHandler(FormUpload_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
