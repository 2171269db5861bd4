using System.ComponentModel;
using System.Windows.Forms;

namespace MtNxHelper.PublicForm
{
    /// <summary>
    /// Shows one modeless progress window, either driven step by step or bound to a background
    /// worker.
    /// </summary>
    public static class ProgressManager
    {
        private static ProgressForm progressForm;

        /// <summary>
        /// Shows a progress window that follows the worker and closes itself when the work ends.
        /// </summary>
        public static void SetBackgroundWorker(BackgroundWorker backgroundWorker, string title)
        {
            ProgressForm form = new ProgressForm(backgroundWorker);
            form.Show();
            // The form's Load handler resets the title, so it is set after Show.
            form.SetTitle(title);
            Application.DoEvents();
        }

        /// <summary>
        /// Shows the shared progress window, opening it if needed, at step current of maximum.
        /// </summary>
        public static void SetProgress(string title, string message, int maximum, int current)
        {
            if (progressForm == null || progressForm.IsDisposed)
            {
                progressForm = new ProgressForm(null);
                progressForm.Show();
            }
            progressForm.SetTitle(title);
            progressForm.ShowMessage(message);
            progressForm.SetProgress(maximum, current);
            Application.DoEvents();
        }

        /// <summary>
        /// 关闭进度窗口
        /// </summary>
        public static void Close()
        {
            if (progressForm != null && !progressForm.IsDisposed)
            {
                progressForm.Close();
            }
            progressForm = null;
        }
    }
}
