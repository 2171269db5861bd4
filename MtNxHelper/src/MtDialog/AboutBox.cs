// Part of MtDialog, the maker's dialog library that the first commit uses but does not hold:
// written here from its caller (FenroRia.MainClass.Mt_About_Ims) and the texts of About/About.cs.
using System.Windows.Forms;
using MtNxHelper.About;
using MtNxHelper.Utils;

namespace MtDialog
{
    /// <summary>
    /// 关于: shows the plug-in's name and installed version.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            Icon = Properties.Resources.lanrelor_orange;
            Text = AboutRes.About_Pritarix_Software__;
            labSoftware.Text = $"{AboutRes.Software}: {LanrelorUpdateClass.ProductName}";
            labVersion.Text = $"{AboutRes.Version}: {LanrelorUpdateClass.InstalledVersion}";
        }
    }
}
