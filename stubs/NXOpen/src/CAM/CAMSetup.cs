// Stand-in for the NX host API (NXOpen.CAM): a part's CAM setup, its group and operation collections,
// and the CAM session. The setup is a part object; its groups and operations are part objects too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.CAM
{
    /// <summary>The CAM setup of a part (one at most): made by Part.CreateCamSetup or read from the part file.</summary>
    [PartFileKind("camsetup")]
    public partial class CAMSetup : NXObject
    {
        /// <summary>The four views a CAM object has a parent in.</summary>
        public enum View
        {
            ProgramOrder,
            MachineTool,
            Geometry,
            MachineMethod
        }

        /// <summary>The units of the post-processor's output.</summary>
        public enum OutputUnits
        {
            Inch,
            Metric,
            PostDefined
        }

        public CAMSetup()
        {
            CAMGroupCollection = new NCGroupCollection(this);
            CAMOperationCollection = new OperationCollection(this);
        }

        /// <summary>The template the setup was made from (mill_planar ...).</summary>
        public string StandInTemplate { get; set; } = string.Empty;

        public NCGroupCollection CAMGroupCollection { get; }

        public OperationCollection CAMOperationCollection { get; }

        /// <summary>A gouge check over the operations under the given groups (or the given operations).</summary>
        public GougeCheckBuilder CreateGougeCheckBuilder(CAMObject[] objects)
        {
            return new GougeCheckBuilder(objects);
        }

        /// <summary>The feeds and speeds of the first given object.</summary>
        public ObjectsFeedsBuilder CreateFeedsBuilder(CAMObject[] objects)
        {
            if (objects == null || objects.Length == 0 || objects[0] == null)
            {
                throw new NXException("No object given for the feeds builder");
            }

            return new ObjectsFeedsBuilder(objects[0]);
        }

        /// <summary>Writes the NC file of the given groups' and operations' tool paths (see StandInPostprocessor).
        /// Writes nothing when they hold no operation.</summary>
        public void Postprocess(CAMObject[] objects, string machineType, string outputFile, OutputUnits outputUnits)
        {
            StandInPostprocessor.Write(objects, machineType, outputFile, outputUnits);
        }

        /// <summary>Makes the setup's root groups: programs, machine, methods, and the geometry with an
        /// absolute machine coordinate system and a workpiece under it.</summary>
        internal void StandInCreateRoots()
        {
            var part = OwningPart;
            Model.Add(part, NewGroup(new NCGroup { StandInView = View.ProgramOrder }, "NC_PROGRAM", null));
            Model.Add(part, NewGroup(new NCGroup { StandInView = View.MachineTool }, "GENERIC_MACHINE", null));
            Model.Add(part, NewGroup(new Method(), "METHOD", null));
            var geometry = Model.Add(part, NewGroup(new NCGroup { StandInView = View.Geometry }, "GEOMETRY", null));
            var mcs = Model.Add(part, NewGroup(new OrientGeometry(), "MCS", geometry));
            Model.Add(part, NewGroup(new FeatureGeometry(), "WORKPIECE", mcs));
        }

        private static T NewGroup<T>(T group, string name, NCGroup parent) where T : NCGroup
        {
            group.SetName(name);
            group.StandInParent = parent;
            return group;
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("template", StandInTemplate);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new CAMSetup { StandInTemplate = record.Get("template", string.Empty) };
        }
    }

    /// <summary>The groups of a setup (all views), in creation order; makes tools and the builders that edit groups.</summary>
    public partial class NCGroupCollection : IEnumerable<NCGroup>
    {
        /// <summary>Whether a new object takes a generated name or the one given.</summary>
        public enum UseDefaultName
        {
            False,
            True
        }

        private readonly CAMSetup setup;

        internal NCGroupCollection(CAMSetup setup)
        {
            this.setup = setup;
        }

        public IEnumerator<NCGroup> GetEnumerator()
        {
            return Model.ObjectsOf<NCGroup>(setup.OwningPart).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public NCGroup[] ToArray()
        {
            return Model.ObjectsOf<NCGroup>(setup.OwningPart).ToArray();
        }

        /// <summary>The group with this name (or journal identifier); throws when there is none.</summary>
        public NCGroup FindObject(string name)
        {
            return Model.ObjectsOf<NCGroup>(setup.OwningPart).FirstOrDefault(g => string.Equals(g.JournalIdentifier, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new NXException("No CAM group named " + name);
        }

        /// <summary>Makes a tool of a template type and subtype under a machine tool view group. With
        /// UseDefaultName.True (or no name) the tool takes the first free name of name (or subtype), name_1, ...;
        /// otherwise the name given, which must be free.</summary>
        public NCGroup CreateTool(NCGroup parent, string typeName, string subtypeName, UseDefaultName useDefaultName, string name)
        {
            if (parent == null || parent.StandInView != CAMSetup.View.MachineTool || parent is Tool)
            {
                throw new NXException("A tool goes under a machine tool group");
            }

            var used = new HashSet<string>(Model.ObjectsOf<CAMObject>(setup.OwningPart).Select(o => o.Name), StringComparer.OrdinalIgnoreCase);
            string toolName;
            if (useDefaultName == UseDefaultName.True || string.IsNullOrEmpty(name))
            {
                string stem = string.IsNullOrEmpty(name) ? subtypeName : name;
                toolName = stem;
                for (int i = 1; used.Contains(toolName); i++)
                {
                    toolName = stem + "_" + i;
                }
            }
            else if (used.Contains(name))
            {
                throw new NXException("The name " + name + " is used by another CAM object");
            }
            else
            {
                toolName = name;
            }

            var tool = new Tool { StandInType = typeName ?? string.Empty, StandInSubtype = subtypeName ?? string.Empty, StandInParent = parent };
            tool.SetName(toolName);
            return Model.Add(setup.OwningPart, tool);
        }

        /// <summary>The machine coordinate system of an orient geometry group.</summary>
        public MillOrientGeomBuilder CreateMillOrientGeomBuilder(NCGroup group)
        {
            return new MillOrientGeomBuilder(group as OrientGeometry ?? throw new NXException("Not an orient geometry group"));
        }

        public MillToolBuilder CreateMillToolBuilder(CAMObject tool)
        {
            return new MillToolBuilder(AsTool(tool));
        }

        public TToolBuilder CreateTToolBuilder(CAMObject tool)
        {
            return new TToolBuilder(AsTool(tool));
        }

        public BarrelToolBuilder CreateBarrelToolBuilder(CAMObject tool)
        {
            return new BarrelToolBuilder(AsTool(tool));
        }

        public DrillThreadMillToolBuilder CreateDrillThreadMillToolBuilder(CAMObject tool)
        {
            return new DrillThreadMillToolBuilder(AsTool(tool));
        }

        public DrillStdToolBuilder CreateDrillStdToolBuilder(CAMObject tool)
        {
            return new DrillStdToolBuilder(AsTool(tool));
        }

        public DrillCenterBellToolBuilder CreateDrillCenterBellToolBuilder(CAMObject tool)
        {
            return new DrillCenterBellToolBuilder(AsTool(tool));
        }

        public DrillCtskToolBuilder CreateDrillCtskToolBuilder(CAMObject tool)
        {
            return new DrillCtskToolBuilder(AsTool(tool));
        }

        public DrillSpotdrillToolBuilder CreateDrillSpotdrillToolBuilder(CAMObject tool)
        {
            return new DrillSpotdrillToolBuilder(AsTool(tool));
        }

        public DrillBoreToolBuilder CreateDrillBoreToolBuilder(CAMObject tool)
        {
            return new DrillBoreToolBuilder(AsTool(tool));
        }

        public DrillReamerToolBuilder CreateDrillReamerToolBuilder(CAMObject tool)
        {
            return new DrillReamerToolBuilder(AsTool(tool));
        }

        public DrillStepToolBuilder CreateDrillStepToolBuilder(CAMObject tool)
        {
            return new DrillStepToolBuilder(AsTool(tool));
        }

        public DrillCoreToolBuilder CreateDrillCoreToolBuilder(CAMObject tool)
        {
            return new DrillCoreToolBuilder(AsTool(tool));
        }

        public DrillCounterboreToolBuilder CreateDrillCounterboreToolBuilder(CAMObject tool)
        {
            return new DrillCounterboreToolBuilder(AsTool(tool));
        }

        public DrillTapToolBuilder CreateDrillTapToolBuilder(CAMObject tool)
        {
            return new DrillTapToolBuilder(AsTool(tool));
        }

        public DrillSpotfaceToolBuilder CreateDrillSpotfaceToolBuilder(CAMObject tool)
        {
            return new DrillSpotfaceToolBuilder(AsTool(tool));
        }

        private static Tool AsTool(CAMObject obj)
        {
            return obj as Tool ?? throw new NXException("Not a tool: " + obj?.JournalIdentifier);
        }
    }

    /// <summary>The operations of a setup; makes the builders that read and edit them.</summary>
    public partial class OperationCollection : IEnumerable<Operation>
    {
        private readonly CAMSetup setup;

        internal OperationCollection(CAMSetup setup)
        {
            this.setup = setup;
        }

        public IEnumerator<Operation> GetEnumerator()
        {
            return Model.ObjectsOf<Operation>(setup.OwningPart).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Operation[] ToArray()
        {
            return Model.ObjectsOf<Operation>(setup.OwningPart).ToArray();
        }

        public CavityMillingBuilder CreateCavityMillingBuilder(Operation operation)
        {
            return new CavityMillingBuilder(operation);
        }

        public FeatureMillingBuilder CreateFeatureMillingBuilder(Operation operation)
        {
            return new FeatureMillingBuilder(operation);
        }

        public PlanarMillingBuilder CreatePlanarMillingBuilder(Operation operation)
        {
            return new PlanarMillingBuilder(operation);
        }

        public FaceMillingBuilder CreateFaceMillingBuilder(Operation operation)
        {
            return new FaceMillingBuilder(operation);
        }

        public SurfaceContourBuilder CreateSurfaceContourBuilder(Operation operation)
        {
            return new SurfaceContourBuilder(operation);
        }
    }

    /// <summary>The CAM session: started by Session.CreateCamSession.</summary>
    public partial class CAMSession
    {
        internal CAMSession()
        {
        }

        public PathDisplay PathDisplay { get; } = new PathDisplay();
    }

    /// <summary>Tool path display. There is no graphics window: showing a path lists it.</summary>
    public partial class PathDisplay
    {
        public void ShowToolPath(CAMObject obj)
        {
            var ops = obj is Operation op ? new List<Operation> { op } : (obj as NCGroup)?.StandInOperations() ?? new List<Operation>();
            foreach (var o in ops)
            {
                var path = StandInToolpath.Compute(o);
                Session.GetSession().ListingWindow.WriteLine(o.JournalIdentifier + ": " + path.Moves.Count + " moves, Z " + path.MinZ + " .. " + path.MaxZ);
            }
        }
    }
}
