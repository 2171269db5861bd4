// Stand-in for the NX host API: the session's CAM session (NXOpen.CAM area).

namespace NXOpen
{
    public partial class Session
    {
        private CAM.CAMSession camSession;

        /// <summary>The CAM session (null until CreateCamSession).</summary>
        public CAM.CAMSession CAMSession => camSession;

        public CAM.CAMSession CreateCamSession()
        {
            return camSession ?? (camSession = new CAM.CAMSession());
        }
    }
}
