using System.Windows.Forms;

namespace MtEntity.Base
{
    /// <summary>
    /// DataGridView that knows the key under which its form keeps its column layout.
    /// </summary>
    public class MtDataGridView : DataGridView
    {
        private string customizeKey;

        /// <summary>
        /// Key of the stored layout. Setting it records whether columns were already built
        /// (by the designer or by code) before the form took over the grid.
        /// </summary>
        public string CustomizeKey
        {
            get { return customizeKey; }
            set
            {
                customizeKey = value;
                IsColumnsPreBuilt = Columns.Count > 0;
            }
        }

        /// <summary>
        /// True when the grid already held columns when CustomizeKey was set.
        /// </summary>
        public bool IsColumnsPreBuilt { get; private set; }
    }
}
