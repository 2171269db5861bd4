// Stand-in for the NX host API: parts (an object list saved to a part file of the stand-in's own)
// and the session's part collection (open, new, save, close, work and display part).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    public partial class PartLoadStatus : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public partial class PartSaveStatus
    {
    }

    /// <summary>A part: its file, its objects (StandInObjects) and its part attributes.</summary>
    public partial class BasePart : NXObject
    {
        public enum SaveComponents
        {
            False,
            True
        }

        public enum CloseAfterSave
        {
            False,
            True
        }

        public enum CloseWholeTree
        {
            False,
            True
        }

        public enum CloseModified
        {
            CloseModified,
            DontCloseModified,
            UseResponses
        }

        public enum Units
        {
            Inches,
            Millimeters
        }

        protected BasePart(string fullPath)
        {
            FullPath = StandInFullPath(fullPath);
            StandInOwner = this;
        }

        /// <summary>The part's objects in creation order (bodies, points, and what later kinds add).</summary>
        public List<NXObject> StandInObjects { get; } = new List<NXObject>();

        public string FullPath { get; private set; }

        /// <summary>The file name without folder and extension.</summary>
        public string Leaf => Path.GetFileNameWithoutExtension(FullPath);

        public override string Name => Leaf;

        public override string JournalIdentifier => Leaf;

        public Assemblies.ComponentAssembly ComponentAssembly { get; protected set; }

        /// <summary>The absolute path of a file name; backslashes are folder separators, as on the host.</summary>
        public static string StandInFullPath(string fileName)
        {
            return Path.GetFullPath(Path.DirectorySeparatorChar == '/' ? fileName.Replace('\\', '/') : fileName);
        }

        public PartSaveStatus Save(SaveComponents saveComponents, CloseAfterSave close)
        {
            // The saveComponents argument is ignored, so only this part's file is written; in NX,
            // SaveComponents.True also saves its modified loaded components.
            PartFile.Write(this, FullPath);
            Session.GetSession().Parts.StandInSaved(this);
            if (close == CloseAfterSave.True)
            {
                Close(CloseWholeTree.False, CloseModified.CloseModified, null);
            }

            return new PartSaveStatus();
        }

        /// <summary>Writes the part to a new file; the part takes that file's name.</summary>
        public PartSaveStatus SaveAs(string newFileName)
        {
            if (!Path.HasExtension(newFileName))
            {
                newFileName += ".prt";
            }

            FullPath = StandInFullPath(newFileName);
            PartFile.Write(this, FullPath);
            Session.GetSession().Parts.StandInSaved(this);
            return new PartSaveStatus();
        }

        public void Close(CloseWholeTree wholeTree, CloseModified closeModified, PartCloseResponses responses)
        {
            // All three arguments are ignored, and only this part leaves the session. In NX,
            // CloseWholeTree.True also closes the part's components, and the CloseModified option
            // and responses decide what happens to modified parts.
            Session.GetSession().Parts.StandInClose(this);
        }
    }

    public partial class PartCloseResponses
    {
    }

    /// <summary>A part with its collections.</summary>
    public partial class Part : BasePart
    {
        public Part(string fullPath) : base(fullPath)
        {
            Bodies = new BodyCollection(this);
            Points = new PointCollection(this);
            CoordinateSystems = new CoordinateSystemCollection(this);
            WCS = new WCS(this);
            Layers = new Layer.LayerManager(this);
            ModelingViews = new ModelingViewCollection(this);
            Views = new ViewCollection(ModelingViews);
            Features = new Features.FeatureCollection(this);
            ComponentAssembly = new Assemblies.ComponentAssembly(this);
        }

        public BodyCollection Bodies { get; }

        public PointCollection Points { get; }

        public CoordinateSystemCollection CoordinateSystems { get; }

        public WCS WCS { get; }

        public Layer.LayerManager Layers { get; }

        public ModelingViewCollection ModelingViews { get; }

        public ViewCollection Views { get; }

        public Features.FeatureCollection Features { get; }

        /// <summary>Writes the part's attributes, work layer and WCS.</summary>
        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("worklayer", Layers.WorkLayer);
            record.SetPoint("wcs.origin", WCS.Origin);
            record.SetMatrix("wcs.matrix", WCS.CoordinateSystem.Orientation.Element);
        }

        public override void StandInRead(PartRecord record)
        {
            base.StandInRead(record);
            Layers.WorkLayer = record.GetInt("worklayer", 1);
            WCS.SetOriginAndMatrix(record.GetPoint("wcs.origin"), record.GetMatrix("wcs.matrix"));
        }
    }

    /// <summary>The session's parts, the work part and the displayed part.</summary>
    public partial class PartCollection : IEnumerable<BasePart>
    {
        private readonly List<BasePart> parts = new List<BasePart>();
        private readonly List<PartOpenedHandler> openedHandlers = new List<PartOpenedHandler>();
        private readonly List<PartSavedHandler> savedHandlers = new List<PartSavedHandler>();

        public delegate void PartOpenedHandler(BasePart part);

        public delegate void PartSavedHandler(BasePart part);

        internal PartCollection()
        {
        }

        public Part Work { get; private set; }

        public Part Display { get; private set; }

        /// <summary>The loaded parts, in loading order.</summary>
        public IReadOnlyList<BasePart> StandInParts => parts;

        public IEnumerator<BasePart> GetEnumerator()
        {
            return parts.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int AddPartOpenedHandler(PartOpenedHandler handler)
        {
            openedHandlers.Add(handler);
            return openedHandlers.Count;
        }

        public int AddPartSavedHandler(PartSavedHandler handler)
        {
            savedHandlers.Add(handler);
            return savedHandlers.Count;
        }

        /// <summary>Loads a part (or returns it when it is loaded already); it becomes neither work nor display.</summary>
        public Part Open(string filename, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            return Load(filename);
        }

        public BasePart OpenBase(string filename, out PartLoadStatus loadStatus)
        {
            return Open(filename, out loadStatus);
        }

        /// <summary>Loads a part and makes it the displayed and the work part.</summary>
        public Part OpenDisplay(string filename, out PartLoadStatus loadStatus)
        {
            var part = Open(filename, out loadStatus);
            Display = part;
            Work = part;
            return part;
        }

        public void SetWork(Part part)
        {
            Work = part;
        }

        /// <summary>
        /// The useMaximumReferenceSet argument is ignored in this stub; in NX it changes which
        /// reference sets the displayed part's components use.
        /// </summary>
        public void SetDisplay(Part part, bool setWorkPart, bool useMaximumReferenceSet, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Display = part;
            if (setWorkPart)
            {
                Work = part;
            }
        }

        /// <summary>A loaded part by its name (leaf) or full path.</summary>
        public BasePart FindObject(string name)
        {
            return parts.FirstOrDefault(p => string.Equals(p.Leaf, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(p.FullPath, BasePart.StandInFullPath(name), StringComparison.OrdinalIgnoreCase))
                ?? throw new NXException("No part named " + name);
        }

        /// <summary>Makes a new empty part in the session (for UF Part.New and FileNew).</summary>
        public Part StandInNew(string filename)
        {
            if (!Path.HasExtension(filename))
            {
                filename += ".prt";
            }

            var part = new Part(filename);
            parts.Add(part);
            return part;
        }

        internal void StandInSaved(BasePart part)
        {
            foreach (var handler in savedHandlers.ToList())
            {
                handler(part);
            }
        }

        internal void StandInClose(BasePart part)
        {
            parts.Remove(part);
            if (Work == part)
            {
                Work = Display == part ? null : Display;
            }

            if (Display == part)
            {
                Display = null;
                Work = Work ?? parts.OfType<Part>().LastOrDefault();
                Display = Work;
            }

            Model.Forget(part);
        }

        private Part Load(string filename)
        {
            var full = BasePart.StandInFullPath(filename);
            var loaded = parts.OfType<Part>().FirstOrDefault(p => string.Equals(p.FullPath, full, StringComparison.OrdinalIgnoreCase));
            if (loaded != null)
            {
                return loaded;
            }

            if (!File.Exists(full))
            {
                throw new NXException("File not found: " + full);
            }

            var part = new Part(full);
            PartFile.Read(part, full);
            parts.Add(part);
            foreach (var handler in openedHandlers.ToList())
            {
                handler(part);
            }

            return part;
        }
    }

    /// <summary>The bodies of a part.</summary>
    public partial class BodyCollection : IEnumerable<Body>
    {
        private readonly BasePart owner;

        internal BodyCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public IEnumerator<Body> GetEnumerator()
        {
            return Model.ObjectsOf<Body>(owner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Body[] ToArray()
        {
            return Model.ObjectsOf<Body>(owner).ToArray();
        }

        public Body FindObject(string journalIdentifier)
        {
            return Model.ObjectsOf<Body>(owner).FirstOrDefault(b => b.JournalIdentifier == journalIdentifier)
                ?? throw new NXException("No body " + journalIdentifier);
        }
    }

    /// <summary>The points of a part.</summary>
    public partial class PointCollection : IEnumerable<Point>
    {
        private readonly BasePart owner;

        internal PointCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public IEnumerator<Point> GetEnumerator()
        {
            return Model.ObjectsOf<Point>(owner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Point[] ToArray()
        {
            return Model.ObjectsOf<Point>(owner).ToArray();
        }

        public Point CreatePoint(Point3d coordinates)
        {
            return Model.Add(owner, new Point { Coordinates = coordinates });
        }

        public void DeletePoint(Point point)
        {
            Model.Delete(point);
        }
    }
}
