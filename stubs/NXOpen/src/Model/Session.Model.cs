// Stand-in for the NX host API: what the modelling area adds to the session.
namespace NXOpen
{
    public partial class Session
    {
        /// <summary>Drops the faceted faces and edges an interference check leaves; the stand-in's
        /// checks leave none.</summary>
        public void CleanUpFacetedFacesAndEdges()
        {
        }
    }
}
