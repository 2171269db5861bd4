/*
 * Strongly typed access to the SelectCoordinatesRes resource set embedded in this assembly. It
 * pairs a lazily created ResourceManager with a settable culture that lookups can use.
 */
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace MtNxHelper.SelectCoordinatesDialog
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SelectCoordinatesRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SelectCoordinatesRes()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built on first access and cached in the static field, so later
                // reads reuse the same instance.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource's namespace-qualified name,
                    // or lookups through this manager fail.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MtNxHelper.SelectCoordinatesDialog.SelectCoordinatesRes", typeof(SelectCoordinatesRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // Null unless set, in which case lookups that pass this value use the current UI
                // culture.
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
