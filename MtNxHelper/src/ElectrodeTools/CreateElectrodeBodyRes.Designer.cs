namespace MtNxHelper.ElectrodeTools
{
    /// <summary>
    /// 创建电极体的本地化字符串资源
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class CreateElectrodeBodyRes
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal CreateElectrodeBodyRes()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("MtNxHelper.ElectrodeTools.CreateElectrodeBodyRes", typeof(CreateElectrodeBodyRes).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string All
        {
            get { return ResourceManager.GetString("All", resourceCulture); }
        }

        internal static string Body_Transparent
        {
            get { return ResourceManager.GetString("Body_Transparent", resourceCulture); }
        }

        internal static string Bool_Subtract
        {
            get { return ResourceManager.GetString("Bool_Subtract", resourceCulture); }
        }

        internal static string Create_Electrode_Body
        {
            get { return ResourceManager.GetString("Create_Electrode_Body", resourceCulture); }
        }

        internal static string Offset_Value
        {
            get { return ResourceManager.GetString("Offset_Value", resourceCulture); }
        }

        internal static string Select_Filters
        {
            get { return ResourceManager.GetString("Select_Filters", resourceCulture); }
        }
    }
}
