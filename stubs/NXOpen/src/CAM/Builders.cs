// Stand-in for the NX host API (NXOpen.CAM): the builders that read and edit CAM objects. A builder
// copies the object's values when it is made; its value builders edit the copy; Commit writes the copy
// back to the object (Destroy alone leaves the object as it was).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A builder over one CAM object's values.</summary>
    public partial class CAMObjectBuilder : Builder
    {
        internal CAMObjectBuilder(CAMObject target)
        {
            Target = target ?? throw new NXException("No CAM object given");
        }

        /// <summary>The object being edited.</summary>
        public CAMObject Target { get; }

        /// <summary>The values being edited: set ones, and the ones read (own or inherited) on first use.</summary>
        internal Dictionary<string, object> Pending { get; } = new Dictionary<string, object>();

        internal object Read(string name)
        {
            return Pending.TryGetValue(name, out var v) ? v : Target.StandInValue(name);
        }

        internal DoubleValueBuilder Double(string name)
        {
            return new DoubleValueBuilder(this, name);
        }

        internal IntValueBuilder Int(string name)
        {
            return new IntValueBuilder(this, name);
        }

        protected override NXObject StandInCommit()
        {
            foreach (var v in Pending)
            {
                Target.StandInValues[v.Key] = v.Value;
            }

            return Target;
        }
    }

    /// <summary>One real value of a builder.</summary>
    public partial class DoubleValueBuilder
    {
        private readonly CAMObjectBuilder owner;
        private readonly string name;

        internal DoubleValueBuilder(CAMObjectBuilder owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        public double Value
        {
            get
            {
                var v = owner.Read(name);
                return v == null ? 0 : v is string s ? CAMObject.ParseNumber(s) : Convert.ToDouble(v);
            }
            set => owner.Pending[name] = value;
        }
    }

    /// <summary>One whole-number value of a builder.</summary>
    public partial class IntValueBuilder
    {
        private readonly CAMObjectBuilder owner;
        private readonly string name;

        internal IntValueBuilder(CAMObjectBuilder owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        public int Value
        {
            get
            {
                var v = owner.Read(name);
                return v == null ? 0 : v is string s ? (int)CAMObject.ParseNumber(s) : Convert.ToInt32(v);
            }
            set => owner.Pending[name] = value;
        }
    }

    /// <summary>Edits a tool: each TlXxxBuilder is the tool value named TlXxx (TlDiameter, TlHeight, TlFluteLn,
    /// TlNumber, TlAdjReg ...), with the tapered shank and the holder.</summary>
    public partial class MillingToolBuilder : CAMObjectBuilder
    {
        internal MillingToolBuilder(Tool tool) : base(tool)
        {
            HolderSectionBuilder = new HolderSectionBuilder(this, tool);
        }

        public DoubleValueBuilder TlDiameterBuilder => Double("TlDiameter");

        public DoubleValueBuilder TlHeightBuilder => Double("TlHeight");

        public DoubleValueBuilder TlFluteLnBuilder => Double("TlFluteLn");

        public IntValueBuilder TlNumFlutesBuilder => Int("TlNumFlutes");

        public IntValueBuilder TlNumberBuilder => Int("TlNumber");

        public IntValueBuilder TlAdjRegBuilder => Int("TlAdjReg");

        public IntValueBuilder TlCutcomRegBuilder => Int("TlCutcomReg");

        public DoubleValueBuilder TlCor1RadBuilder => Double("TlCor1Rad");

        public DoubleValueBuilder TlTaperAngBuilder => Double("TlTaperAng");

        public DoubleValueBuilder TlTipAngBuilder => Double("TlTipAng");

        public DoubleValueBuilder ChamferLengthBuilder => Double("ChamferLength");

        public DoubleValueBuilder TlShankDiaBuilder => Double("TlShankDia");

        public DoubleValueBuilder TlLowCorRadBuilder => Double("TlLowCorRad");

        public DoubleValueBuilder TlUpCorRadBuilder => Double("TlUpCorRad");

        public DoubleValueBuilder TlBarrelRadBuilder => Double("TlBarrelRad");

        public DoubleValueBuilder TlYcenBarrelBuilder => Double("TlYcenBarrel");

        public DoubleValueBuilder TlTipDiameterBuilder => Double("TlTipDiameter");

        public DoubleValueBuilder TlTipLengthBuilder => Double("TlTipLength");

        public DoubleValueBuilder TlTaperDiaDistBuilder => Double("TlTaperDiaDist");

        public DoubleValueBuilder TlPilotDiaBuilder => Double("TlPilotDia");

        public DoubleValueBuilder TlPilotLengthBuilder => Double("TlPilotLength");

        public DoubleValueBuilder TlPitchBuilder => Double("TlPitch");

        public DoubleValueBuilder TlIncludedAngBuilder => Double("TlIncludedAng");

        public DoubleValueBuilder TlBellAngBuilder => Double("TlBellAng");

        public DoubleValueBuilder TlBellDiameterBuilder => Double("TlBellDiameter");

        /// <summary>Whether the tool has a tapered shank (the tool value UseTaperedShank, 0 or 1).</summary>
        public bool UseTaperedShank
        {
            get => Int("UseTaperedShank").Value != 0;
            set => Int("UseTaperedShank").Value = value ? 1 : 0;
        }

        public DoubleValueBuilder TaperedShankDiameterBuilder => Double("TaperedShankDiameter");

        public DoubleValueBuilder TaperedShankLengthBuilder => Double("TaperedShankLength");

        public DoubleValueBuilder TaperedShankTaperLengthBuilder => Double("TaperedShankTaperLength");

        public HolderSectionBuilder HolderSectionBuilder { get; }

        protected override NXObject StandInCommit()
        {
            HolderSectionBuilder.StandInApply();
            return base.StandInCommit();
        }
    }

    /// <summary>The holder steps of a tool being edited, and the holder offset (tool value HolderOffset).</summary>
    public partial class HolderSectionBuilder
    {
        private readonly Tool tool;
        private readonly List<HolderSection> sections;

        internal HolderSectionBuilder(CAMObjectBuilder owner, Tool tool)
        {
            this.tool = tool;
            sections = tool.StandInHolderSections.ToList();
            TlHolderOffsetBuilder = owner.Double("HolderOffset");
        }

        public DoubleValueBuilder TlHolderOffsetBuilder { get; }

        /// <summary>Inserts a step at an index (0 = nearest the tool).</summary>
        public void Add(int index, double lowerDiameter, double length, double taperAngle, double cornerRadius)
        {
            sections.Insert(Math.Max(0, Math.Min(index, sections.Count)), new HolderSection(lowerDiameter, length, taperAngle, cornerRadius));
        }

        internal void StandInApply()
        {
            tool.StandInHolderSections.Clear();
            tool.StandInHolderSections.AddRange(sections);
        }
    }

    public partial class MillToolBuilder : MillingToolBuilder
    {
        internal MillToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class TToolBuilder : MillingToolBuilder
    {
        internal TToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class BarrelToolBuilder : MillingToolBuilder
    {
        internal BarrelToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class DrillThreadMillToolBuilder : MillingToolBuilder
    {
        internal DrillThreadMillToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class DrillStdToolBuilder : MillingToolBuilder
    {
        internal DrillStdToolBuilder(Tool tool) : base(tool)
        {
        }

        public DoubleValueBuilder TlPointAngBuilder => Double("TlPointAng");

        public DoubleValueBuilder TlPointLengthBuilder => Double("TlPointLength");
    }

    public partial class DrillCenterBellToolBuilder : MillingToolBuilder
    {
        internal DrillCenterBellToolBuilder(Tool tool) : base(tool)
        {
        }

        public DoubleValueBuilder TlPointAngBuilder => Double("TlPointAng");

        public DoubleValueBuilder TlPointLengthBuilder => Double("TlPointLength");
    }

    public partial class DrillCtskToolBuilder : MillingToolBuilder
    {
        internal DrillCtskToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class DrillSpotdrillToolBuilder : MillingToolBuilder
    {
        internal DrillSpotdrillToolBuilder(Tool tool) : base(tool)
        {
        }

        public DoubleValueBuilder TlPointAngBuilder => Double("TlPointAng");

        public DoubleValueBuilder TlPointLengthBuilder => Double("TlPointLength");
    }

    public partial class DrillBoreToolBuilder : MillingToolBuilder
    {
        internal DrillBoreToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class DrillReamerToolBuilder : MillingToolBuilder
    {
        internal DrillReamerToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class DrillStepToolBuilder : MillingToolBuilder
    {
        internal DrillStepToolBuilder(Tool tool) : base(tool)
        {
        }

        public DoubleValueBuilder TlPointAngBuilder => Double("TlPointAng");

        public DoubleValueBuilder TlPointLengthBuilder => Double("TlPointLength");
    }

    public partial class DrillCoreToolBuilder : MillingToolBuilder
    {
        internal DrillCoreToolBuilder(Tool tool) : base(tool)
        {
        }

        public DoubleValueBuilder TlPointAngBuilder => Double("TlPointAng");

        public DoubleValueBuilder TlPointLengthBuilder => Double("TlPointLength");
    }

    public partial class DrillCounterboreToolBuilder : MillingToolBuilder
    {
        internal DrillCounterboreToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class DrillTapToolBuilder : MillingToolBuilder
    {
        internal DrillTapToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    public partial class DrillSpotfaceToolBuilder : MillingToolBuilder
    {
        internal DrillSpotfaceToolBuilder(Tool tool) : base(tool)
        {
        }
    }

    /// <summary>The machine coordinate system of an orient geometry group.</summary>
    public partial class MillOrientGeomBuilder : CAMObjectBuilder
    {
        internal MillOrientGeomBuilder(OrientGeometry group) : base(group)
        {
            Mcs = new CartesianCoordinateSystem { Origin = group.StandInOrigin, Orientation = new NXMatrix(group.StandInMatrix), IsTemporary = true };
        }

        /// <summary>The MCS (a copy; Commit writes it back to the group).</summary>
        public CartesianCoordinateSystem Mcs { get; set; }

        protected override NXObject StandInCommit()
        {
            var group = (OrientGeometry)Target;
            group.StandInOrigin = Mcs.Origin;
            group.StandInMatrix = Mcs.Orientation.Element;
            return base.StandInCommit();
        }
    }

    /// <summary>The feeds and speeds of a CAM object (operation values SpindleRpm and FeedCut).</summary>
    public partial class ObjectsFeedsBuilder : CAMObjectBuilder
    {
        internal ObjectsFeedsBuilder(CAMObject target) : base(target)
        {
            FeedsBuilder = new FeedsBuilder(this);
        }

        public FeedsBuilder FeedsBuilder { get; }
    }

    public partial class FeedsBuilder
    {
        internal FeedsBuilder(CAMObjectBuilder owner)
        {
            SpindleRpmBuilder = owner.Double("SpindleRpm");
            FeedCutBuilder = owner.Double("FeedCut");
        }

        public DoubleValueBuilder SpindleRpmBuilder { get; }

        public DoubleValueBuilder FeedCutBuilder { get; }
    }

    /// <summary>The stepover of an operation: StepoverPercent (percent of the tool's flat) when set,
    /// else StepoverDistance.</summary>
    public partial class StepoverBuilder
    {
        public enum StepoverTypes
        {
            ConstantDistance,
            PercentOfToolFlat
        }

        private readonly CAMObjectBuilder owner;

        internal StepoverBuilder(CAMObjectBuilder owner)
        {
            this.owner = owner;
            PercentToolFlatBuilder = owner.Double("StepoverPercent");
            DistanceBuilder = owner.Double("StepoverDistance");
        }

        /// <summary>
        /// StepoverType here can only be read and comes from whether StepoverPercent has a value
        /// (pending, own or inherited), so setting PercentToolFlatBuilder.Value switches it to
        /// PercentOfToolFlat; in NX the stepover type is a property that can also be set directly.
        /// </summary>
        public StepoverTypes StepoverType => owner.Read("StepoverPercent") != null ? StepoverTypes.PercentOfToolFlat : StepoverTypes.ConstantDistance;

        public DoubleValueBuilder PercentToolFlatBuilder { get; }

        public DoubleValueBuilder DistanceBuilder { get; }
    }

    /// <summary>Edits an operation.</summary>
    public partial class OperationBuilder : CAMObjectBuilder
    {
        internal OperationBuilder(Operation operation) : base(operation)
        {
        }
    }

    /// <summary>An operation builder with a boundary stepover.</summary>
    public partial class PlanarOperationBuilder : OperationBuilder
    {
        internal PlanarOperationBuilder(Operation operation) : base(operation)
        {
            BndStepover = new StepoverBuilder(this);
        }

        public StepoverBuilder BndStepover { get; }
    }

    public partial class CavityMillingBuilder : PlanarOperationBuilder
    {
        internal CavityMillingBuilder(Operation operation) : base(operation)
        {
        }
    }

    public partial class FeatureMillingBuilder : PlanarOperationBuilder
    {
        internal FeatureMillingBuilder(Operation operation) : base(operation)
        {
        }
    }

    public partial class PlanarMillingBuilder : PlanarOperationBuilder
    {
        internal PlanarMillingBuilder(Operation operation) : base(operation)
        {
        }
    }

    public partial class FaceMillingBuilder : PlanarOperationBuilder
    {
        internal FaceMillingBuilder(Operation operation) : base(operation)
        {
        }
    }

    public partial class SurfaceContourBuilder : OperationBuilder
    {
        internal SurfaceContourBuilder(Operation operation) : base(operation)
        {
            DmareaMillingBuilder = new DmareaMillingBuilder(this);
        }

        public DmareaMillingBuilder DmareaMillingBuilder { get; }
    }

    /// <summary>The area drive method of a surface contour operation.</summary>
    public partial class DmareaMillingBuilder
    {
        internal DmareaMillingBuilder(CAMObjectBuilder owner)
        {
            StepoverBuilder = new StepoverBuilder(owner);
        }

        public StepoverBuilder StepoverBuilder { get; }
    }

    /// <summary>Checks the tool paths of the operations under the given objects and stores the results on
    /// each operation: a gouge is a cut level deeper below the blank top than the tool's flute length; a
    /// holder collision (checked with CheckToolAndHolder) one deeper than the tool's length.</summary>
    public partial class GougeCheckBuilder : Builder
    {
        private readonly CAMObject[] objects;

        internal GougeCheckBuilder(CAMObject[] objects)
        {
            this.objects = objects ?? new CAMObject[0];
        }

        public bool CheckToolAndHolder { get; set; }

        /// <summary>
        /// Gouges and holder collisions in this stub come from depth alone, not from checking the
        /// tool and holder shapes against the part as NX does. For example, with a blank top of 10,
        /// a flute length of 3 and cut levels at 8, 6 and 5, the depths are 2, 4 and 5, and two of
        /// them exceed 3, so NumberGouges is 2.
        /// </summary>
        protected override NXObject StandInCommit()
        {
            foreach (var op in StandInPostprocessor.OperationsOf(objects))
            {
                var path = StandInToolpath.Compute(op);
                op.GougeCheckResults.NumberGouges = path.Tool == null || path.FluteLength <= 0 ? 0
                    : path.Levels.Count(z => path.Top - z > path.FluteLength + 1e-6);
                op.GougeCheckResults.NumberHolderCollisions = !CheckToolAndHolder || path.Tool == null || path.ToolLength <= 0 ? 0
                    : path.Levels.Count(z => path.Top - z > path.ToolLength + 1e-6);
            }

            return null;
        }
    }
}
