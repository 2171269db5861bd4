// Stand-in for the NX host API (NXOpen.CAM): CAM objects of a part's setup. Groups sit in one of four
// views (program order, machine tool, geometry, method); an operation has a parent in each view.
// Every object keeps its values by name (tool sizes, stock, depth, feeds...); an operation that lacks
// a value takes it from its method, geometry and tool groups, as NX's inheritance does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.CAM
{
    /// <summary>An object of the CAM setup: a group or an operation.</summary>
    public partial class CAMObject : NXObject
    {
        /// <summary>The UF parameter indexes the project reads, and the value name each stands for.
        /// An index not listed reads the value named "P" + index.</summary>
        public static readonly Dictionary<int, string> StandInParamNames = new Dictionary<int, string>
        {
            { 264, "FloorStock" },
            { 265, "PartStock" },
            { 270, "DepthType" },
            { 342, "CutDepth" },
            { 346, "FloorSameAsPart" },
            { 1000, "TlDiameter" },
            { 1001, "TlHeight" },
            { 1002, "TlFluteLn" },
            { 1038, "TlNumber" },
            { 1040, "TlAdjReg" },
            { 1063, "HolderName" },
            { 1064, "HolderType" }
        };

        /// <summary>The tool parameters every tool has (and its operations through it), with the value they
        /// read when none was set.</summary>
        public static readonly Dictionary<int, object> StandInToolParamDefaults = new Dictionary<int, object>
        {
            { 1000, 0.0 },
            { 1001, 0.0 },
            { 1002, 0.0 },
            { 1038, 0 },
            { 1040, 0 },
            { 1049, 0.0 }
        };

        /// <summary>The object's own values by name: int, double or string.</summary>
        public Dictionary<string, object> StandInValues { get; } = new Dictionary<string, object>();

        /// <summary>The value by name: the object's own, else the one it inherits; null when none.</summary>
        public object StandInValue(string name)
        {
            if (StandInValues.TryGetValue(name, out var own))
            {
                return own;
            }

            foreach (var source in StandInInheritsFrom())
            {
                if (source.StandInValues.TryGetValue(name, out var inherited))
                {
                    return inherited;
                }
            }

            return null;
        }

        /// <summary>A value as a number (0 when there is none).</summary>
        public double StandInDouble(string name)
        {
            var v = StandInValue(name);
            return v == null ? 0 : Convert.ToDouble(v is string s ? ParseNumber(s) : v, CultureInfo.InvariantCulture);
        }

        /// <summary>The value behind a UF parameter index (see StandInParamNames); null when none is set,
        /// except the tool parameters of a tool or an operation (StandInToolParamDefaults).</summary>
        public object StandInGetParam(int index)
        {
            var value = StandInValue(StandInParamNames.TryGetValue(index, out var name) ? name : "P" + index);
            if (value == null && (this is Tool || this is Operation) && StandInToolParamDefaults.TryGetValue(index, out var fallback))
            {
                return fallback;
            }

            return value;
        }

        /// <summary>Sets the value behind a UF parameter index.</summary>
        public void StandInSetParam(int index, object value)
        {
            StandInValues[StandInParamNames.TryGetValue(index, out var name) ? name : "P" + index] = value;
        }

        /// <summary>The group above the object in a view (null when it has none there).</summary>
        public virtual NCGroup StandInParentIn(CAMSetup.View view)
        {
            return null;
        }

        /// <summary>The objects whose values this one inherits, nearest first.</summary>
        protected virtual IEnumerable<CAMObject> StandInInheritsFrom()
        {
            return Enumerable.Empty<CAMObject>();
        }

        /// <summary>The setup the object belongs to (the one of its part).</summary>
        public CAMSetup StandInSetup => (OwningPart as Part)?.CAMSetup;

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            foreach (var v in StandInValues)
            {
                string type = v.Value is int ? "i." : v.Value is double ? "d." : "s.";
                record.Set(type + v.Key, v.Value is double d ? PartRecord.Num(d) : Convert.ToString(v.Value, CultureInfo.InvariantCulture));
            }
        }

        public override void StandInRead(PartRecord record)
        {
            base.StandInRead(record);
            foreach (var f in record.Fields)
            {
                if (f.Key.StartsWith("i.", StringComparison.Ordinal))
                {
                    StandInValues[f.Key.Substring(2)] = (int)ParseNumber(f.Value);
                }
                else if (f.Key.StartsWith("d.", StringComparison.Ordinal))
                {
                    StandInValues[f.Key.Substring(2)] = ParseNumber(f.Value);
                }
                else if (f.Key.StartsWith("s.", StringComparison.Ordinal))
                {
                    StandInValues[f.Key.Substring(2)] = f.Value;
                }
            }
        }

        internal static double ParseNumber(string text)
        {
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d);
            return d;
        }
    }

    /// <summary>A group of one view: program group, tool, geometry group or method group.</summary>
    [PartFileKind("ncgroup")]
    public partial class NCGroup : CAMObject
    {
        /// <summary>The view the group belongs to.</summary>
        public CAMSetup.View StandInView { get; set; }

        /// <summary>The group above it in its view (null for a view's root).</summary>
        public NCGroup StandInParent { get; set; }

        /// <summary>The group above it in its view; null for a view's root group.</summary>
        public NCGroup GetParent()
        {
            return StandInParent;
        }

        public override NCGroup StandInParentIn(CAMSetup.View view)
        {
            return view == StandInView ? StandInParent : null;
        }

        /// <summary>The groups and operations directly under this group in its view, in order.</summary>
        public CAMObject[] GetMembers()
        {
            return Model.ObjectsOf<CAMObject>(OwningPart).Where(o => o.StandInParentIn(StandInView) == this).ToArray();
        }

        /// <summary>Every operation under this group in its view, in order (groups walked depth first).</summary>
        public List<Operation> StandInOperations()
        {
            var list = new List<Operation>();
            foreach (var member in GetMembers())
            {
                if (member is Operation op)
                {
                    list.Add(op);
                }
                else if (member is NCGroup group)
                {
                    list.AddRange(group.StandInOperations());
                }
            }

            return list;
        }

        protected override IEnumerable<CAMObject> StandInInheritsFrom()
        {
            for (var p = StandInParent; p != null; p = p.StandInParent)
            {
                yield return p;
            }
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("view", StandInView.ToString());
            record.SetObject("parent", StandInParent);
        }

        /// <summary>Reads what every group line has: its parent, and its view where the kind does not fix it.</summary>
        protected static T StandInLoadGroup<T>(T group, PartRecord record) where T : NCGroup
        {
            group.StandInParent = record.GetObject("parent") as NCGroup;
            if (Enum.TryParse(record.Get("view", string.Empty), out CAMSetup.View view))
            {
                group.StandInView = view;
            }
            else if (group.StandInParent != null)
            {
                group.StandInView = group.StandInParent.StandInView;
            }

            return group;
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadGroup(new NCGroup(), record);
        }
    }

    /// <summary>A cutting tool (machine tool view). Type and subtype are the template names it was made
    /// from (mill_planar/MILL, hole_making/STD_DRILL ...); the sizes are values (TlDiameter, TlHeight ...).</summary>
    [PartFileKind("camtool")]
    public partial class Tool : NCGroup
    {
        public Tool()
        {
            StandInView = CAMSetup.View.MachineTool;
        }

        public string StandInType { get; set; } = string.Empty;

        public string StandInSubtype { get; set; } = string.Empty;

        /// <summary>The holder steps from the tool upwards.</summary>
        public List<HolderSection> StandInHolderSections { get; } = new List<HolderSection>();

        /// <summary>True for a hole making tool (drill, tap, reamer...): its path plunges instead of contouring.</summary>
        public bool StandInIsDrill => string.Equals(StandInType, "hole_making", StringComparison.OrdinalIgnoreCase)
            && StandInSubtype.IndexOf("THREAD_MILL", StringComparison.OrdinalIgnoreCase) < 0;

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("type", StandInType);
            record.Set("subtype", StandInSubtype);
            for (int i = 0; i < StandInHolderSections.Count; i++)
            {
                var s = StandInHolderSections[i];
                record.Set("holder." + i, string.Join(",", new[] { s.LowerDiameter, s.Length, s.TaperAngle, s.CornerRadius }.Select(PartRecord.Num)));
            }
        }

        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var tool = StandInLoadGroup(new Tool(), record);
            tool.StandInType = record.Get("type", string.Empty);
            tool.StandInSubtype = record.Get("subtype", string.Empty);
            for (int i = 0; record.Has("holder." + i); i++)
            {
                var d = record.Get("holder." + i).Split(',').Select(ParseNumber).Concat(new double[4]).ToArray();
                tool.StandInHolderSections.Add(new HolderSection(d[0], d[1], d[2], d[3]));
            }

            return tool;
        }
    }

    /// <summary>One step of a tool holder.</summary>
    public partial class HolderSection
    {
        public HolderSection(double lowerDiameter, double length, double taperAngle, double cornerRadius)
        {
            LowerDiameter = lowerDiameter;
            Length = length;
            TaperAngle = taperAngle;
            CornerRadius = cornerRadius;
        }

        public double LowerDiameter { get; }

        public double Length { get; }

        public double TaperAngle { get; }

        public double CornerRadius { get; }
    }

    /// <summary>A machine coordinate system (geometry view): the operations under it are output in its coordinates.</summary>
    [PartFileKind("orientgeometry")]
    public partial class OrientGeometry : NCGroup
    {
        public OrientGeometry()
        {
            StandInView = CAMSetup.View.Geometry;
        }

        public Point3d StandInOrigin { get; set; }

        public Matrix3x3 StandInMatrix { get; set; } = Matrix3x3.StandInIdentity;

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetPoint("origin", StandInOrigin);
            record.SetMatrix("matrix", StandInMatrix);
        }

        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var mcs = StandInLoadGroup(new OrientGeometry(), record);
            mcs.StandInOrigin = record.GetPoint("origin");
            mcs.StandInMatrix = record.GetMatrix("matrix");
            return mcs;
        }
    }

    /// <summary>A workpiece group (geometry view): the part bodies and the blank bodies it names.
    /// With none named, the part's unblanked bodies are the part and the blank.</summary>
    [PartFileKind("featuregeometry")]
    public partial class FeatureGeometry : NCGroup
    {
        public FeatureGeometry()
        {
            StandInView = CAMSetup.View.Geometry;
        }

        public List<Body> StandInPartBodies { get; } = new List<Body>();

        public List<Body> StandInBlankBodies { get; } = new List<Body>();

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObjects("part", StandInPartBodies);
            record.SetObjects("blank", StandInBlankBodies);
        }

        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var geometry = StandInLoadGroup(new FeatureGeometry(), record);
            geometry.StandInPartBodies.AddRange(record.GetObjects("part").OfType<Body>());
            geometry.StandInBlankBodies.AddRange(record.GetObjects("blank").OfType<Body>());
            return geometry;
        }
    }

    /// <summary>A machining method group (method view): stock and feeds its operations inherit.</summary>
    [PartFileKind("method")]
    public partial class Method : NCGroup
    {
        public Method()
        {
            StandInView = CAMSetup.View.MachineMethod;
        }

        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadGroup(new Method(), record);
        }
    }

    /// <summary>What the last gouge check found on an operation.</summary>
    public partial class GougeCheckResults
    {
        public int NumberGouges { get; set; }

        public int NumberHolderCollisions { get; set; }
    }

    /// <summary>An operation: its four parents (program, tool, geometry, method) and its values
    /// (PartStock, FloorStock, DepthType, CutDepth, DepthPerCut, Clearance, SpindleRpm, FeedCut,
    /// StepoverPercent / StepoverDistance ...). Its tool path is computed from these and the part's boxes.</summary>
    [PartFileKind("operation")]
    public partial class Operation : CAMObject
    {
        private readonly Dictionary<CAMSetup.View, NCGroup> parents = new Dictionary<CAMSetup.View, NCGroup>();

        public GougeCheckResults GougeCheckResults { get; } = new GougeCheckResults();

        /// <summary>The operation's parent group in a view (null when it has none there).</summary>
        public NCGroup GetParent(CAMSetup.View view)
        {
            return parents.TryGetValue(view, out var g) ? g : null;
        }

        public override NCGroup StandInParentIn(CAMSetup.View view)
        {
            return GetParent(view);
        }

        public void StandInSetParent(CAMSetup.View view, NCGroup group)
        {
            parents[view] = group;
        }

        /// <summary>The machining time of the tool path in minutes (cut length over the cut feed).</summary>
        public double GetToolpathTime()
        {
            return StandInToolpath.Compute(this).Minutes;
        }

        protected override IEnumerable<CAMObject> StandInInheritsFrom()
        {
            foreach (var view in new[] { CAMSetup.View.MachineMethod, CAMSetup.View.Geometry, CAMSetup.View.MachineTool, CAMSetup.View.ProgramOrder })
            {
                for (var g = GetParent(view); g != null; g = g.StandInParent)
                {
                    yield return g;
                }
            }
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObject("program", GetParent(CAMSetup.View.ProgramOrder));
            record.SetObject("tool", GetParent(CAMSetup.View.MachineTool));
            record.SetObject("geometry", GetParent(CAMSetup.View.Geometry));
            record.SetObject("method", GetParent(CAMSetup.View.MachineMethod));
        }

        protected static T StandInLoadOperation<T>(T op, PartRecord record) where T : Operation
        {
            op.StandInSetParent(CAMSetup.View.ProgramOrder, record.GetObject("program") as NCGroup);
            op.StandInSetParent(CAMSetup.View.MachineTool, record.GetObject("tool") as NCGroup);
            op.StandInSetParent(CAMSetup.View.Geometry, record.GetObject("geometry") as NCGroup);
            op.StandInSetParent(CAMSetup.View.MachineMethod, record.GetObject("method") as NCGroup);
            return op;
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadOperation(new Operation(), record);
        }
    }

    /// <summary>Roughing of a cavity or core in levels.</summary>
    [PartFileKind("cavitymilling")]
    public partial class CavityMilling : Operation
    {
        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadOperation(new CavityMilling(), record);
        }
    }

    /// <summary>Z-level finishing of walls.</summary>
    [PartFileKind("zlevelmilling")]
    public partial class ZLevelMilling : Operation
    {
        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadOperation(new ZLevelMilling(), record);
        }
    }

    /// <summary>Milling of a machining feature.</summary>
    [PartFileKind("featuremilling")]
    public partial class FeatureMilling : Operation
    {
        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadOperation(new FeatureMilling(), record);
        }
    }

    /// <summary>Planar milling down to a floor.</summary>
    [PartFileKind("planarmilling")]
    public partial class PlanarMilling : Operation
    {
        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadOperation(new PlanarMilling(), record);
        }
    }

    /// <summary>Face milling of flat faces.</summary>
    [PartFileKind("facemilling")]
    public partial class FaceMilling : Operation
    {
        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadOperation(new FaceMilling(), record);
        }
    }

    /// <summary>Fixed-axis surface contouring.</summary>
    [PartFileKind("surfacecontour")]
    public partial class SurfaceContour : Operation
    {
        public static new NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadOperation(new SurfaceContour(), record);
        }
    }
}
