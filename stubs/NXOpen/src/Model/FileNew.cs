// Stand-in for the NX host API: the new-file builder (a new empty part at a path) and the builder
// that moves objects into a new part placed as a component.
using System.IO;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>
    /// Committing the new-file builder makes an empty part and, unless told otherwise, displays it;
    /// committing the component builder commits its NewFile undisplayed, copies the picked bodies
    /// and points into it, saves it and adds it to the owning part as a component.
    /// </summary>
    public enum FileNewTemplateType
    {
        Item,
        Nonmaster,
        Modeling,
        Drawing
    }

    public enum DisplayPartOption
    {
        AllowAdditional,
        ReplaceExisting
    }

    /// <summary>Makes a new empty part named NewFileName (displayed when MakeDisplayedPart).</summary>
    public partial class FileNew : Builder
    {
        internal FileNew()
        {
        }

        public bool UseBlankTemplate { get; set; }

        public string ApplicationName { get; set; } = string.Empty;

        public Part.Units Units { get; set; } = Part.Units.Millimeters;

        public string RelationType { get; set; } = string.Empty;

        public string UsesMasterModel { get; set; } = string.Empty;

        public FileNewTemplateType TemplateType { get; set; }

        public string TemplatePresentationName { get; set; } = string.Empty;

        public string ItemType { get; set; } = string.Empty;

        public string Specialization { get; set; } = string.Empty;

        public bool CanCreateAltrep { get; private set; }

        public string NewFileName { get; set; } = string.Empty;

        public string MasterFileName { get; set; } = string.Empty;

        public bool MakeDisplayedPart { get; set; } = true;

        public DisplayPartOption DisplayPartOption { get; set; }

        public void SetCanCreateAltrep(bool canCreateAltrep)
        {
            CanCreateAltrep = canCreateAltrep;
        }

        /// <summary>
        /// Only NewFileName and MakeDisplayedPart count here; the template, units, application and
        /// display-part settings are ignored, unlike NX, which builds the new part from the chosen
        /// template.
        /// </summary>
        protected override NXObject StandInCommit()
        {
            if (string.IsNullOrEmpty(NewFileName))
            {
                throw new NXException(3520016, "No file name for the new part");
            }

            var parts = Session.GetSession().Parts;
            var part = parts.StandInNew(NewFileName);
            if (MakeDisplayedPart)
            {
                parts.SetDisplay(part, true, true, out _);
            }

            return part;
        }
    }

    public partial class PartCollection
    {
        public FileNew FileNew()
        {
            return new FileNew();
        }
    }
}

namespace NXOpen.Assemblies
{
    /// <summary>Makes the assembly builders of a part.</summary>
    public partial class AssemblyManager
    {
        private readonly BasePart owner;

        internal AssemblyManager(BasePart owner)
        {
            this.owner = owner;
        }

        public CreateNewComponentBuilder CreateNewComponentBuilder()
        {
            return new CreateNewComponentBuilder(owner);
        }
    }

    /// <summary>Puts copies of objects into a new part (saved at NewFile's name), places that part
    /// in the work part where the objects were, and deletes the originals when asked.</summary>
    public partial class CreateNewComponentBuilder : Builder
    {
        public enum ComponentReferenceSetType
        {
            EntirePartOnly,
            EntirePartAndModel,
            UseSpecified
        }

        public enum ComponentOriginType
        {
            WorkPart,
            Absolute
        }

        public enum ComponentLayerOptionType
        {
            Original,
            WorkLayer,
            AsSpecified
        }

        private readonly BasePart owner;

        internal CreateNewComponentBuilder(BasePart owner)
        {
            this.owner = owner;
        }

        public string NewComponentName { get; set; } = string.Empty;

        public ComponentReferenceSetType ReferenceSet { get; set; }

        public string ReferenceSetName { get; set; } = string.Empty;

        public SelectObjectList ObjectForNewComponent { get; } = new SelectObjectList();

        public ComponentOriginType ComponentOrigin { get; set; }

        public ComponentLayerOptionType LayerOption { get; set; }

        public int LayerNumber { get; set; } = 1;

        public bool OriginalObjectsDeleted { get; set; }

        public FileNew NewFile { get; set; }

        protected override NXObject StandInCommit()
        {
            if (NewFile == null)
            {
                throw new NXException(3520017, "No new file for the component");
            }

            NewFile.MakeDisplayedPart = false;
            var part = (Part)NewFile.Commit();
            var objects = ObjectForNewComponent.GetArray().OfType<NXObject>().ToList();
            var copies = objects.Select(o => Copy(o, part)).Where(c => c != null).ToArray();
            if (ReferenceSet == ComponentReferenceSetType.UseSpecified && !string.IsNullOrEmpty(ReferenceSetName))
            {
                var set = part.CreateReferenceSet();
                set.SetName(ReferenceSetName);
                set.AddObjectsToReferenceSet(copies);
            }

            part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
            var work = (Part)owner;
            int layer = LayerOption == ComponentLayerOptionType.AsSpecified ? LayerNumber : LayerOption == ComponentLayerOptionType.WorkLayer ? work.Layers.WorkLayer : -1;
            string refset = ReferenceSet == ComponentReferenceSetType.UseSpecified ? ReferenceSetName : "Entire Part";
            // The stub always places the component at the origin with no rotation, whatever
            // ComponentOrigin says.
            var component = work.ComponentAssembly.StandInAddComponent(part, part.FullPath, refset,
                string.IsNullOrEmpty(NewComponentName) ? Path.GetFileNameWithoutExtension(part.FullPath).ToUpperInvariant() : NewComponentName,
                new Point3d(), Matrix3x3.StandInIdentity, layer);
            if (OriginalObjectsDeleted)
            {
                objects.ForEach(Model.Delete);
            }

            return component;
        }

        /// <summary>A copy of a body or point in the new part (same place, look and attributes; a body's
        /// faces keep their attributes, the datum and contact marks).</summary>
        private static NXObject Copy(NXObject obj, Part part)
        {
            DisplayableObject copy;
            if (obj is Body body)
            {
                // A body comes across only as a box spanning its two bounding corners, not with
                // its real shape as in NX; objects that are neither bodies nor points are dropped.
                var box = Model.CreateBox(part, body.StandInMin, body.StandInMax);
                box.StandInSetBoxes(body.StandInBoxes);
                for (int i = 0; i < box.StandInFaces.Length; i++)
                {
                    CopyAttributes(body.StandInFaces[i], box.StandInFaces[i]);
                }

                copy = box;
            }
            else if (obj is Point point)
            {
                copy = part.Points.CreatePoint(point.Coordinates);
            }
            else
            {
                return null;
            }

            var source = (DisplayableObject)obj;
            copy.SetName(source.Name);
            copy.Layer = source.Layer;
            copy.Color = source.Color;
            copy.Translucency = source.Translucency;
            CopyAttributes(source, copy);
            return copy;
        }

        private static void CopyAttributes(NXObject source, NXObject copy)
        {
            foreach (var a in source.StandInAttributes)
            {
                copy.StandInAttributes.Add(new StandInAttribute { Title = a.Title, Category = a.Category, Type = a.Type, Value = a.Value });
            }
        }
    }
}
