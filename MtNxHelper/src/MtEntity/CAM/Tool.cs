/*
 * A plain data object for a cutting tool's dimensions, numbering and shank settings, with no
 * behavior of its own. Every numeric property starts at zero, DefineShank at false and ToolName at
 * null.
 */
namespace MtEntity.CAM
{
    public class Tool
    {
        /// <summary>
        /// The constructor does nothing, so callers fill the properties through an object
        /// initializer or setters.
        /// </summary>
        public Tool()
        {
        }
        /// <summary>
        /// The "= 0" initializers equal the type's default, so removing them would not change the
        /// starting values.
        /// </summary>
        public double Diameter { get; set; } = 0;
        public double PointLength { get; set; } = 0;
        public double PointAngle { get; set; } = 0;
        public double CornerRadius { get; set; } = 0;
        public double ChamferLength { get; set; } = 0;
        public double LowerRadius { get; set; } = 0;
        public double TaperAngle { get; set; } = 0;
        /// <summary>
        /// TipAngle is a float while the other angles are double, so assigning a double to it needs
        /// an explicit cast.
        /// </summary>
        public float TipAngle { get; set; } = 0;
        public double Length { get; set; } = 0;
        public double FluteLength { get; set; } = 0;
        public int Flutes { get; set; } = 0;
        public int ToolNumber { get; set; } = 0;
        public int AdjustRegister { get; set; } = 0;
        public int CutcomRegister { get; set; } = 0;
        /// <summary>
        /// With no initializer, ToolType starts at the enum's zero value.
        /// </summary>
        public ToolTypeEnum ToolType { get; set; }
        public string? ToolName { get; set; }
        /// <summary>
        /// Nothing in this class ties DefineShank to the shank values below; they can be set either
        /// way.
        /// </summary>
        public bool DefineShank { get; set; } = false;
        public double ShankDiameter { get; set; } = 0;
        public double ShankLength { get; set; } = 0;
        public double ShankTaperLength { get; set; } = 0;
        public double NeckDiameter { get; set; } = 0;
        public double TaperDiameterDistance { get; set; } = 0;
        public double TipDiameter { get; set; } = 0;
        public double TipLength { get; set; } = 0;
        public double UpRadius { get; set; } = 0;
        public double Pitch { get; set; } = 0;
        public double InsertAngle { get; set; } = 0;
        public double PilotDiameter { get; set; } = 0;
        public double BellAngle { get; set; } = 0;
        public double BellDiameter { get; set; } = 0;
        public double BarrelRadius { get; set; } = 0;
        public double Ycenter { get; set; } = 0;
        public double ChamferAngle { get; set; } = 0;
        public double MinHoleDiameter { get; set; } = 0;
        public double InsertSize { get; set; } = 0;
        public double FrontInsertLength { get; set; } = 0;
        public double BackInsertLength { get; set; } = 0;
        public double LeadAngle { get; set; } = 0;
    }
}
