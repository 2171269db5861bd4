using System.Collections.Generic;

namespace MtEntity.CAM
{
    /// <summary>
    /// A named list of tools, saved as one file per library.
    /// </summary>
    public class ToolLibrary
    {
        public ToolLibrary()
        {
        }
        /// <summary>
        /// Library name; it is also the library's file name.
        /// </summary>
        public string Name { get; set; }
        public List<Tool> Tools { get; set; } = new List<Tool>();
    }
}
