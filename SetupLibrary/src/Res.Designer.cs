namespace SetupLibrary
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Res
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Res()
        {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SetupLibrary.Res", typeof(Res).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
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

        /// <summary>
        /// 查找类似 Failed to modify 的本地化字符串。
        /// </summary>
        internal static string Failed_to_modify
        {
            get
            {
                return ResourceManager.GetString("Failed_to_modify", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Select at least one 的本地化字符串。
        /// </summary>
        internal static string Select_at_least_one
        {
            get
            {
                return ResourceManager.GetString("Select_at_least_one", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Not set up yet. Close anyway? 的本地化字符串。
        /// </summary>
        internal static string Not_set_up_yet
        {
            get
            {
                return ResourceManager.GetString("Not_set_up_yet", resourceCulture);
            }
        }
    }
}
