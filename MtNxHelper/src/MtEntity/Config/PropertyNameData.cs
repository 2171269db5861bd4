namespace MtEntity.Config
{
    /// <summary>
    /// A property offered for a drawing-template label: its name and the text shown for it.
    /// </summary>
    public class PropertyNameData
    {
        public int ID { get; set; }

        /// <summary>
        /// Property name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Text shown in the list.
        /// </summary>
        public string DisplayText { get; set; }
    }
}
