using System;
using System.Drawing;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// Modal window listing messages, one a line.
    /// </summary>
    public class ShowInformationWinFrm : Form
    {
        private ShowInformationWinFrm(string[] infos)
        {
            TextBox tbInfo = new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                Text = string.Join(Environment.NewLine, infos)
            };
            Button btOk = new Button { DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Text = "OK" };
            AcceptButton = btOk;
            ClientSize = new Size(420, 260);
            Controls.Add(tbInfo);
            Controls.Add(btOk);
            StartPosition = FormStartPosition.CenterScreen;
            Text = ElectrodeExplorerRes.ElectrodeExplorer;
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        public static void ShowInfo(string info)
        {
            ShowInfo(new[] { info });
        }

        /// <summary>
        /// 显示信息列表
        /// </summary>
        public static void ShowInfo(string[] infos)
        {
            using (ShowInformationWinFrm frm = new ShowInformationWinFrm(infos))
            {
                frm.ShowDialog();
            }
        }
    }
}
