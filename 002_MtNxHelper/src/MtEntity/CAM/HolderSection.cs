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
        public double LowerDiameter { get; set; }
        public double Length { get; set; }
        public double TaperAngle { get; set; }
        public double CornerRadius { get; set; }
    }
}
