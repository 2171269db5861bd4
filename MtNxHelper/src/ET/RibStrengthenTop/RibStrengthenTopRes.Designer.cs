namespace MtNxHelper.ET.RibStrengthenTop
{
    /// <summary>
    /// 顶部筋具对话框的本地化字符串资源
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class RibStrengthenTopRes
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal RibStrengthenTopRes()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("MtNxHelper.ET.RibStrengthenTop.RibStrengthenTopRes", typeof(RibStrengthenTopRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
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

        internal static string Body_Size
        {
            get
            {
                return ResourceManager.GetString("Body_Size", resourceCulture);
            }
        }

        internal static string Fillet
        {
            get
            {
                return ResourceManager.GetString("Fillet", resourceCulture);
            }
        }

        internal static string Stiffeners_Size
        {
            get
            {
                return ResourceManager.GetString("Stiffeners_Size", resourceCulture);
            }
        }

        internal static string Top_Stiffeners
        {
            get
            {
                return ResourceManager.GetString("Top_Stiffeners", resourceCulture);
            }
        }
    }
}
