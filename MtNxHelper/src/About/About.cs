using MtDialog;
using MtNxHelper.Base;
using MtImsLibrary;
using NXOpen;
using NXOpen.BlockStyler;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System;

namespace MtNxHelper.About
{
    class About
    {
    }

    class AboutData
    {
        public double Version { get; set; }
    }

    abstract class AboutDialog : DialogBase
    {
        private DrawingArea drawingArea0;
        private Label label0;
        private Label label01;
        private Label label02;
        private Label label03;
        private Label label04;
        private Label label05;
        private Button button01;
        private Button button02;
        private Button button03;
        private Button button04;

        public void Initialize_cb()
        {
            try
            {
                drawingArea0 = (DrawingArea)theDialog.TopBlock.FindBlock("drawingArea0");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                label01 = (Label)theDialog.TopBlock.FindBlock("label01");
                label02 = (Label)theDialog.TopBlock.FindBlock("label02");
                label03 = (Label)theDialog.TopBlock.FindBlock("label03");
                label04 = (Label)theDialog.TopBlock.FindBlock("label04");
                label05 = (Label)theDialog.TopBlock.FindBlock("label05");
                button01 = (Button)theDialog.TopBlock.FindBlock("button01");
                button02 = (Button)theDialog.TopBlock.FindBlock("button02");
                button03 = (Button)theDialog.TopBlock.FindBlock("button03");
                button04 = (Button)theDialog.TopBlock.FindBlock("button04");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == drawingArea0)
                {
                }
                else if (block == label0)
                {
                }
                else if (block == label01)
                {
                }
                else if (block == label02)
                {
                }
                else if (block == label03)
                {
                }
                else if (block == label04)
                {
                }
                else if (block == label05)
                {
                }
                else if (block == button01)
                {
                }
                else if (block == button02)
                {
                }
                else if (block == button03)
                {
                }
                else if (block == button04)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), DebuggerNonUserCode]
    internal class AboutRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal AboutRes()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                ResourceManager resourceManager2;
                if (resourceMan == null)
                {
                    ResourceManager resourceManager = new ResourceManager("MtNxHelper.About.AboutRes", typeof(AboutRes).Assembly);
                    resourceMan = resourceManager;
                }
                resourceManager2 = resourceMan;
                return resourceManager2;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string About_Pritarix_Software__ => ResourceManager.GetString("About_Pritarix_Software  ", resourceCulture);

        internal static string Address => ResourceManager.GetString("Address", resourceCulture);

        internal static string Contact_Us => ResourceManager.GetString("Contact_Us", resourceCulture);

        internal static string Copyright => ResourceManager.GetString("Copyright", resourceCulture);

        internal static string Email => ResourceManager.GetString("Email", resourceCulture);

        internal static string Official_Website => ResourceManager.GetString("Official_Website", resourceCulture);

        internal static string Phone => ResourceManager.GetString("Phone", resourceCulture);

        internal static string Product_Center => ResourceManager.GetString("Product_Center", resourceCulture);

        internal static string Software => ResourceManager.GetString("Software", resourceCulture);

        internal static string Software_Acquisition => ResourceManager.GetString("Software_Acquisition", resourceCulture);

        internal static string Version => ResourceManager.GetString("Version", resourceCulture);
    }
}
