// Stand-in for the NX host API: what the UF transforms need of a displayable object (its own
// colour, which a face or edge may lack, moved from one object to another).
namespace NXOpen
{
    public partial class DisplayableObject
    {
        /// <summary>The colour set on this object itself, or null when it shows its owner's.</summary>
        internal int? StandInOwnColor
        {
            get => color;
            set => color = value;
        }
    }
}
