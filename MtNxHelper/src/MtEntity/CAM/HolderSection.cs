namespace MtEntity.CAM
{
    /// <summary>
    /// One section of a holder, passed to the holder section builder as four numbers.
    /// </summary>
    public class HolderSection
    {
        public HolderSection()
        {
        }
        /// <summary>
        /// Number of the section, shown in the holder library.
        /// </summary>
        public int ID { get; set; }
        public double LowerDiameter { get; set; }
        public double UpperDiameter { get; set; }
        public double Length { get; set; }
        public double TaperAngle { get; set; }
        public double CornerRadius { get; set; }
    }
}
