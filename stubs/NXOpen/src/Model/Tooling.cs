// Stand-in for the NX host API: the electrode design tools (the electrode check of workpiece and
// electrode components), computed from the occurrence boxes.
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.GeometricAnalysis;

namespace NXOpen.Tooling
{
    public partial class ToolingManager
    {
        internal ToolingManager(BasePart owner)
        {
            ElectrodeDesign = new ElectrodeDesignCollection(owner);
        }

        public ElectrodeDesignCollection ElectrodeDesign { get; }
    }

    public partial class ElectrodeDesignCollection
    {
        private readonly BasePart owner;

        internal ElectrodeDesignCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public ElectrodeCheckingBuilder CreateCheckingBuilder()
        {
            return new ElectrodeCheckingBuilder(owner);
        }
    }

    /// <summary>Checks electrodes against workpieces: with MapFaceColor, each electrode face that
    /// touches a workpiece body takes that body's colour; with InterSolid and SaveResultsInPart, the
    /// common box of an electrode and a workpiece body becomes a body of the part.</summary>
    public partial class ElectrodeCheckingBuilder : Builder
    {
        private readonly BasePart owner;

        internal ElectrodeCheckingBuilder(BasePart owner)
        {
            this.owner = owner;
        }

        public string WorkpieceNameFilter { get; set; } = "*";

        public string ElectrodeNameFilter { get; set; } = "*";

        public SelectObjectList Workpiece { get; } = new SelectObjectList();

        public SelectObjectList Electrode { get; } = new SelectObjectList();

        public bool SameParent { get; set; }

        public bool MapFaceColor { get; set; }

        public bool InterSolid { get; set; }

        public bool TouchArea { get; set; }

        public bool SaveResultsInPart { get; set; }

        protected override NXObject StandInCommit()
        {
            NXObject last = null;
            var workBodies = Workpiece.GetArray().OfType<Component>().SelectMany(c => c.StandInOccurrences.OfType<Body>()).ToArray();
            foreach (var ele in Electrode.GetArray().OfType<Component>().SelectMany(c => c.StandInOccurrences.OfType<Body>()))
            {
                foreach (var work in workBodies)
                {
                    var check = new SimpleInterference(owner) { InterferenceType = SimpleInterference.InterferenceMethod.InterferingFaces };
                    check.FirstBody.Value = ele;
                    check.SecondBody.Value = work;
                    var result = check.PerformCheck();
                    if (MapFaceColor)
                    {
                        foreach (var face in check.GetInterferenceResults().OfType<Face>().Where(f => f.GetBody() == ele))
                        {
                            ((Face)face.Prototype).Color = work.Color;
                        }
                    }

                    if (InterSolid && SaveResultsInPart && result == SimpleInterference.Result.InterferenceExists)
                    {
                        check.InterferenceType = SimpleInterference.InterferenceMethod.InterferenceSolid;
                        last = check.Commit() ?? last;
                    }
                }
            }

            return last;
        }
    }
}
