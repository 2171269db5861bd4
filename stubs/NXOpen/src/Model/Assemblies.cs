// Stand-in for the NX host API: assemblies. A component places another part (its prototype,
// saved as its own part file) in a part at an origin and orientation. Bodies and points of the
// prototype are seen in the assembly as occurrences: their boxes and coordinates are the
// prototype's carried by the component's position, computed for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NXOpen.StandIn;

namespace NXOpen.Assemblies
{
    /// <summary>A component: a part placed in a part. The components a part holds are saved in it
    /// (file, position, reference set); the root component and the components seen one level down
    /// (through a component's prototype) are made when asked for.</summary>
    [PartFileKind("component")]
    public partial class Component : DisplayableObject
    {
        public enum QuantityType
        {
            Integer,
            Real,
            AsRequired
        }

        private readonly List<NXObject> occurrences = new List<NXObject>();
        private List<Component> children;
        internal string file;

        public Component()
        {
        }

        /// <summary>The part the component places (null when its file could not be loaded).</summary>
        public Part StandInPart { get; internal set; }

        /// <summary>The component's origin and orientation in its parent's part.</summary>
        public Point3d StandInOrigin { get; set; }

        public Matrix3x3 StandInMatrix { get; set; } = Matrix3x3.StandInIdentity;

        /// <summary>The component the position is relative to (null for a top-level component).</summary>
        public Component StandInParentComponent { get; internal set; }

        public bool StandInIsRoot { get; internal set; }

        /// <summary>-1: each object keeps its own layer; otherwise the layer the component's objects show on.</summary>
        public int StandInLayerOption { get; set; } = -1;

        public string StandInFile => StandInPart?.FullPath ?? file;

        public override NXObject Prototype => StandInPart;

        /// <summary>A component shows its part's attributes (and, one level down, its prototype component's).</summary>
        protected override NXObject StandInAttributeParent => (NXObject)StandInProtoComponent ?? StandInPart;

        public override bool IsOccurrence => !StandInIsRoot;

        public override Component OwningComponent => StandInParentComponent;

        public Component Parent => StandInIsRoot ? null : StandInParentComponent ?? (OwningPart as Part)?.ComponentAssembly.RootComponent;

        public ComponentAssembly DirectOwner => (OwningPart as Part)?.ComponentAssembly;

        /// <summary>The name the assembly navigator shows: the part's name.</summary>
        public string DisplayName => StandInPart != null ? StandInPart.Leaf : Path.GetFileNameWithoutExtension(file ?? string.Empty);

        public string ReferenceSet { get; set; } = "Entire Part";

        public bool IsSuppressed { get; private set; }

        public void Suppress()
        {
            IsSuppressed = true;
        }

        public void Unsuppress()
        {
            IsSuppressed = false;
        }

        public int GetLayerOption()
        {
            return StandInLayerOption;
        }

        public QuantityType StandInQuantityType { get; set; }

        public double StandInRealQuantity { get; set; } = 1;

        public int StandInIntegerQuantity { get; set; } = 1;

        public QuantityType GetComponentQuantityType()
        {
            return StandInQuantityType;
        }

        public double GetRealQuantity(out string units)
        {
            units = "MilliMeter";
            return StandInRealQuantity;
        }

        public int GetIntegerQuantity()
        {
            return StandInIntegerQuantity;
        }

        /// <summary>Origin and orientation (rows = the component's axes) in the assembly's absolute coordinates.</summary>
        public void GetPosition(out Point3d origin, out Matrix3x3 orientation)
        {
            var t = StandInTransform;
            origin = new Point3d(t.T[0], t.T[1], t.T[2]);
            orientation = new Matrix3x3
            {
                Xx = t.R[0, 0], Xy = t.R[1, 0], Xz = t.R[2, 0],
                Yx = t.R[0, 1], Yy = t.R[1, 1], Yz = t.R[2, 1],
                Zx = t.R[0, 2], Zy = t.R[1, 2], Zz = t.R[2, 2]
            };
        }

        /// <summary>Moves the component (origin and orientation in its parent's part) and its occurrences.</summary>
        public void StandInReposition(Point3d origin, Matrix3x3 orientation)
        {
            StandInOrigin = origin;
            StandInMatrix = orientation;
            StandInRefresh();
            foreach (var c in children ?? new List<Component>())
            {
                c.StandInRefresh();
            }
        }

        /// <summary>Maps the prototype part's coordinates to the assembly's absolute coordinates.</summary>
        public Affine StandInTransform
        {
            get
            {
                if (StandInIsRoot)
                {
                    return Affine.Identity;
                }

                var own = Affine.FromFrame(StandInOrigin, StandInMatrix);
                return StandInParentComponent == null ? own : own.Then(StandInParentComponent.StandInTransform);
            }
        }

        /// <summary>The components one level down: those of the prototype part, seen through this one.</summary>
        public Component[] GetChildren()
        {
            if (StandInIsRoot)
            {
                return Model.ObjectsOf<Component>(StandInPart).Where(c => !c.StandInDeleted).ToArray();
            }

            if (StandInPart == null)
            {
                return new Component[0];
            }

            children = children ?? new List<Component>();
            var protos = Model.ObjectsOf<Component>(StandInPart).Where(c => !c.StandInDeleted).ToList();
            children.RemoveAll(c => !protos.Contains(c.StandInProtoComponent));
            foreach (var proto in protos.Where(p => children.All(c => c.StandInProtoComponent != p)))
            {
                var child = new Component
                {
                    StandInPart = proto.StandInPart,
                    file = proto.StandInFile,
                    StandInOrigin = proto.StandInOrigin,
                    StandInMatrix = proto.StandInMatrix,
                    StandInParentComponent = this,
                    StandInProtoComponent = proto,
                    ReferenceSet = proto.ReferenceSet,
                    StandInLayerOption = proto.StandInLayerOption,
                    Layer = proto.Layer,
                    IsBlanked = proto.IsBlanked,
                    IsSuppressed = proto.IsSuppressed
                };
                child.SetName(proto.Name);
                child.StandInOwner = OwningPart;
                child.StandInRefresh();
                children.Add(child);
            }

            return children.ToArray();
        }

        /// <summary>For a component seen one level down: the component in the prototype part.</summary>
        public Component StandInProtoComponent { get; private set; }

        /// <summary>The occurrence of an object of the prototype part in this component (made on first use).</summary>
        public NXObject FindOccurrence(NXObject prototype)
        {
            if (prototype == null)
            {
                return null;
            }

            if (prototype is Face face)
            {
                return FindOccurrence(face.StandInBody) is Body body ? StandInTurnedFace(face, StandInTransform, body) : null;
            }

            if (prototype is Edge edge)
            {
                return (FindOccurrence(edge.StandInBody) as Body)?.StandInEdges[edge.StandInIndex];
            }

            StandInRefresh();
            var occ = occurrences.FirstOrDefault(o => o.Prototype == prototype);
            if (occ == null && prototype.OwningPart == StandInPart && StandInPart != null)
            {
                occ = MakeOccurrence(prototype);
            }

            return occ;
        }

        /// <summary>The occurrences made so far (the prototype's bodies at least).</summary>
        public NXObject[] StandInOccurrences
        {
            get
            {
                StandInRefresh();
                return occurrences.ToArray();
            }
        }

        /// <summary>Brings the occurrences up to date: boxes and points from the prototypes, the
        /// prototype's new bodies added, deleted ones dropped.</summary>
        public void StandInRefresh()
        {
            occurrences.RemoveAll(o =>
            {
                if (o.Prototype == null || o.Prototype.StandInDeleted || o.StandInDeleted)
                {
                    Model.Delete(o);
                    return true;
                }

                return false;
            });
            if (StandInPart == null || StandInIsRoot)
            {
                return;
            }

            foreach (var body in Model.ObjectsOf<Body>(StandInPart).Where(b => occurrences.All(o => o.Prototype != b)))
            {
                MakeOccurrence(body);
            }

            var t = StandInTransform;
            foreach (var occ in occurrences)
            {
                if (occ is StandInBodyOccurrence b)
                {
                    var proto = (Body)b.Prototype;
                    b.StandInSetBoxes(proto.StandInBoxes.Select(x => BoxOps.Transform(x, t)));
                    CopyLook(proto, b);
                    foreach (var face in proto.StandInFaces)
                    {
                        ShareAttributes(face, StandInTurnedFace(face, t, b));
                    }
                }
                else if (occ is StandInPointOccurrence p)
                {
                    var proto = (Point)p.Prototype;
                    p.Coordinates = Affine.Round(t.Apply(proto.Coordinates));
                    CopyLook(proto, p);
                }
            }
        }

        public override NXObject[] StandInChildren()
        {
            return occurrences.ToArray();
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("file", StandInFile ?? string.Empty);
            record.SetPoint("origin", StandInOrigin);
            record.SetMatrix("matrix", StandInMatrix);
            record.Set("refset", ReferenceSet);
            record.Set("layeroption", StandInLayerOption);
            if (IsSuppressed)
            {
                record.Set("suppressed", true);
            }
        }

        /// <summary>Loads the component's part file too (the component stays without prototype when
        /// the file is missing).</summary>
        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var c = new Component
            {
                file = record.Get("file"),
                StandInOrigin = record.GetPoint("origin"),
                StandInMatrix = record.GetMatrix("matrix"),
                ReferenceSet = record.Get("refset", "Entire Part"),
                StandInLayerOption = record.GetInt("layeroption", -1),
                IsSuppressed = record.GetBool("suppressed")
            };
            if (!string.IsNullOrEmpty(c.file) && File.Exists(c.file))
            {
                c.StandInPart = Session.GetSession().Parts.Open(c.file, out _);
            }

            return c;
        }

        public override void StandInRead(PartRecord record)
        {
            base.StandInRead(record);
            StandInRefresh();
        }

        private NXObject MakeOccurrence(NXObject prototype)
        {
            NXObject occ;
            if (prototype is Body body)
            {
                occ = new StandInBodyOccurrence(body, this);
            }
            else if (prototype is Point point)
            {
                occ = new StandInPointOccurrence(point, this);
            }
            else
            {
                return null;
            }

            ShareAttributes(prototype, occ);
            occ.SetName(prototype.Name);
            occ.StandInOwner = OwningPart;
            occurrences.Add(occ);
            StandInRefresh();
            return occ;
        }

        private void CopyLook(DisplayableObject proto, DisplayableObject occ)
        {
            occ.Layer = StandInLayerOption >= 0 ? StandInLayerOption : proto.Layer;
            occ.Color = proto.Color;
            occ.IsBlanked = proto.IsBlanked;
            occ.Translucency = proto.Translucency;
            if (occ.Name != proto.Name)
            {
                occ.SetName(proto.Name);
            }
        }

        /// <summary>The face of the body (the face's box in it) that the transform turns the face into.</summary>
        internal static Face StandInTurnedFace(Face face, Affine t, Body body)
        {
            var n = t.ApplyVector(face.StandInNormal);
            int axis = Math.Abs(n.X) > 0.5 ? 0 : Math.Abs(n.Y) > 0.5 ? 1 : 2;
            return body.StandInFaces[face.StandInBox * 6 + axis * 2 + ((axis == 0 ? n.X : axis == 1 ? n.Y : n.Z) > 0 ? 1 : 0)];
        }

        /// <summary>An occurrence reads and writes its prototype's attributes (one list for both).</summary>
        private static void ShareAttributes(NXObject prototype, NXObject occurrence)
        {
            var field = typeof(NXObject).GetField("<StandInAttributes>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(occurrence, prototype.StandInAttributes);
            }
            else
            {
                occurrence.StandInAttributes.AddRange(prototype.StandInAttributes);
            }
        }
    }

    /// <summary>A body of a component's part as seen in the assembly.</summary>
    public partial class StandInBodyOccurrence : Body
    {
        private readonly Body prototype;
        private readonly Component component;

        internal StandInBodyOccurrence(Body prototype, Component component)
        {
            this.prototype = prototype;
            this.component = component;
        }

        public override NXObject Prototype => prototype;

        public override bool IsOccurrence => true;

        public override Component OwningComponent => component;
    }

    /// <summary>A point of a component's part as seen in the assembly.</summary>
    public partial class StandInPointOccurrence : Point
    {
        private readonly Point prototype;
        private readonly Component component;

        internal StandInPointOccurrence(Point prototype, Component component)
        {
            this.prototype = prototype;
            this.component = component;
        }

        public override NXObject Prototype => prototype;

        public override bool IsOccurrence => true;

        public override Component OwningComponent => component;
    }

    /// <summary>The assembly structure of a part: its components under a root component.</summary>
    public partial class ComponentAssembly
    {
        public enum CloseModified
        {
            CloseModified,
            DontCloseModified,
            UseResponses
        }

        private Component root;

        /// <summary>The part's root component; null while the part has no component.</summary>
        public Component RootComponent
        {
            get
            {
                if (!Model.ObjectsOf<Component>(StandInOwner).Any(c => !c.StandInDeleted))
                {
                    return null;
                }

                if (root == null)
                {
                    root = new Component { StandInIsRoot = true, StandInPart = StandInOwner as Part };
                    root.SetName(StandInOwner.Leaf.ToUpperInvariant());
                    root.StandInOwner = StandInOwner;
                }

                return root;
            }
        }

        /// <summary>Places a part (loaded, or loaded from its file) in this part. A part not yet saved
        /// is placed too; the component finds it again by its path once it is saved there.</summary>
        public Component StandInAddComponent(BasePart part, string path, string referenceSet, string name, Point3d origin, Matrix3x3 orientation, int layer)
        {
            if (part == null)
            {
                part = Session.GetSession().Parts.Open(path, out _);
            }

            var c = new Component
            {
                StandInPart = (Part)part,
                StandInOrigin = origin,
                StandInMatrix = orientation,
                ReferenceSet = string.IsNullOrEmpty(referenceSet) ? "Entire Part" : referenceSet,
                StandInLayerOption = layer
            };
            c.file = part.FullPath;
            c.SetName(string.IsNullOrEmpty(name) ? part.Leaf.ToUpperInvariant() : name);
            if (layer >= 0)
            {
                c.Layer = layer;
            }
            else if (StandInOwner is Part owner)
            {
                c.Layer = owner.Layers.WorkLayer;
            }

            Model.Add(StandInOwner, c);
            c.StandInRefresh();
            return c;
        }

        public Component AddComponent(BasePart part, string referenceSetName, string componentName, Point3d basePoint, Matrix3x3 orientation, int layer, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            return StandInAddComponent(part, part.FullPath, referenceSetName, componentName, basePoint, orientation, layer);
        }

        public Component AddComponent(string partToAdd, string referenceSetName, string componentName, Point3d basePoint, Matrix3x3 orientation, int layer, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            return StandInAddComponent(null, partToAdd, referenceSetName, componentName, basePoint, orientation, layer);
        }

        public Component AddMasterPartComponent(BasePart masterPart, string referenceSetName, string componentName, Point3d basePoint, Matrix3x3 orientation, int layer, out PartLoadStatus loadStatus)
        {
            return AddComponent(masterPart, referenceSetName, componentName, basePoint, orientation, layer, out loadStatus);
        }

        /// <summary>Takes a component (and its occurrences) out of the part.</summary>
        public void RemoveComponent(Component component)
        {
            if (component == null)
            {
                return;
            }

            var own = component.StandInProtoComponent ?? component;
            Model.Delete(component);
            Model.Delete(own);
        }

        /// <summary>Closes the components' parts (they stay in the assembly, unloaded).</summary>
        public void CloseComponents(Component[] components, BasePart.CloseWholeTree wholeTree, CloseModified closeModified)
        {
            foreach (var c in components ?? new Component[0])
            {
                c.StandInPart?.Close(wholeTree, BasePart.CloseModified.CloseModified, null);
            }
        }

        /// <summary>Maps the display part's absolute coordinates into a part's own coordinates (the part
        /// placed by the work component, or the display part itself): null when they are the same.</summary>
        public static Affine StandInDisplayToPart(BasePart part)
        {
            var parts = Session.GetSession().Parts;
            var work = parts.StandInWorkComponent;
            if (part == parts.Display || work == null || work.StandInPart != part)
            {
                return null;
            }

            return work.StandInTransform.Inverse();
        }
    }
}

namespace NXOpen
{
    public partial class PartCollection
    {
        /// <summary>The component whose part is the work part (null when the work part is not reached
        /// through a component).</summary>
        public Assemblies.Component StandInWorkComponent { get; private set; }

        /// <summary>Makes a component's part the work part (null: the displayed part).</summary>
        public void SetWorkComponent(Assemblies.Component component, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            StandInWorkComponent = component == null || component.StandInIsRoot ? null : component;
            SetWork(component?.StandInPart ?? Display);
        }
    }
}
