using System.Collections.Generic;

namespace MtEntity.CAM
{
    /// <summary>
    /// Holder definition whose sections are added to a tool in list order.
    /// </summary>
    public class Holder
    {
        public Holder()
        {
        }
        /// <summary>
        /// Name shown in the holder library; it is also the holder's file name.
        /// </summary>
        public string? HolderName { get; set; }
        public string? Name { get; set; }
        public string? GroupName { get; set; }
        public string? Description { get; set; }
        public double Offset { get; set; }
        /// <summary>
        /// Collection expression; starts empty, so a holder with no sections still sets the offset.
        /// </summary>
        public List<HolderSection> HolderSections { get; set; } = [];
    }
}
