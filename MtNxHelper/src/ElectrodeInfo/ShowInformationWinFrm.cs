/*
 * Shows messages in a modal window: both ShowInfo overloads end in a private form holding a
 * fill-docked list box (one row per message) and an OK button docked below it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// Modal window listing messages, one a line (a list, so a run prints them).
    /// </summary>
    public class ShowInformationWinFrm : Form
    {
        private ShowInformationWinFrm(string[] infos)
        {
            // With IntegralHeight off, the fill-docked list takes the full client height instead
            // of snapping to whole rows.
            ListBox lbInfo = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true, IntegralHeight = false, Name = "lbInfo" };
            lbInfo.Items.AddRange(infos);
            Button btOk = new Button { DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Text = "OK" };
            AcceptButton = btOk;
            ClientSize = new Size(420, 260);
            Controls.Add(lbInfo);
            // The button is added after the list so it docks first, and the fill-docked list takes
            // only the space above it.
            Controls.Add(btOk);
            Name = "ShowInformationWinFrm";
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
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // frees it.
            using (ShowInformationWinFrm frm = new ShowInformationWinFrm(infos))
            {
                frm.ShowDialog();
            }
        }
    }
}
