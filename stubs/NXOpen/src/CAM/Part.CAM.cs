// Stand-in for the NX host API: the part's CAM setup (NXOpen.CAM area).
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    public partial class Part
    {
        /// <summary>The part's CAM setup, or null when the part has none.</summary>
        public CAM.CAMSetup CAMSetup => Model.ObjectsOf<CAM.CAMSetup>(this).FirstOrDefault();

        /// <summary>Makes the part's CAM setup from a template with its root groups (the existing one when there is one).</summary>
        public CAM.CAMSetup CreateCamSetup(string templateName)
        {
            var setup = CAMSetup;
            if (setup != null)
            {
                return setup;
            }

            setup = Model.Add(this, new CAM.CAMSetup { StandInTemplate = templateName ?? string.Empty });
            setup.StandInCreateRoots();
            return setup;
        }
    }
}
