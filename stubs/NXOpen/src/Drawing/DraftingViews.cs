// Stand-in for the NX host API: drafting views on a sheet. A view shows a set of bodies through an
// orientation at a scale; its bounds on the sheet are computed from the bodies' boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.Drawings
{
    /// <summary>A view on a drawing sheet. Its centre on the sheet shows the centre of its bodies;
    /// a model point maps to the sheet through the view's axes and scale.</summary>
    public partial class DraftingView : View
    {
        private readonly List<Body> bodies = new List<Body>();
        private readonly List<NXObject> erased = new List<NXObject>();
        private readonly List<NXObject> hidden = new List<NXObject>();

        public DraftingView(string name) : base(name)
        {
            DependentDisplay = new ViewDependentDisplay(this);
        }

        /// <summary>The sheet the view is on.</summary>
        public DrawingSheet StandInSheet { get; internal set; }

        /// <summary>The name of the model view it was made from.</summary>
        public string StandInModelView { get; set; } = string.Empty;

        /// <summary>The view's centre on the sheet.</summary>
        public Point3d StandInCenter { get; private set; }

        /// <summary>The bodies' extent in the view's axes (model units, X and Y; Z unused).</summary>
        public Point3d StandInViewMin { get; private set; }

        public Point3d StandInViewMax { get; private set; }

        /// <summary>The bodies the view shows (captured when it was made).</summary>
        public IEnumerable<Body> StandInBodies => bodies.Where(b => !b.StandInDeleted && !erased.Contains(b)
            && !hidden.Contains(b) && !(b.OwningComponent != null && hidden.Contains(b.OwningComponent)));

        /// <summary>Objects erased from this view only.</summary>
        public IEnumerable<NXObject> StandInErased => erased;

        /// <summary>Components (or their objects) hidden in this view.</summary>
        public IEnumerable<NXObject> StandInHidden => hidden;

        public ViewStyle Style { get; } = new ViewStyle();

        public ViewDependentDisplay DependentDisplay { get; }

        /// <summary>The view's bounds on the sheet: min X, min Y, max X, max Y.</summary>
        public double[] StandInSheetBounds
        {
            get
            {
                var lo = ToSheet(StandInViewMin.X, StandInViewMin.Y);
                var hi = ToSheet(StandInViewMax.X, StandInViewMax.Y);
                return new[] { lo.X, lo.Y, hi.X, hi.Y };
            }
        }

        /// <summary>Applies the style (the stand-in keeps it as set).</summary>
        public void Commit()
        {
        }

        public void Update()
        {
            StandInMeasure();
        }

        public void HideComponents(NXObject[] components)
        {
            foreach (var c in components ?? new NXObject[0])
            {
                if (c != null && !hidden.Contains(c))
                {
                    hidden.Add(c);
                }
            }

            StandInMeasure();
        }

        /// <summary>Moves the view so that its centre is at the sheet point.</summary>
        public void StandInMoveTo(Point3d center)
        {
            StandInCenter = new Point3d(center.X, center.Y, 0);
        }

        /// <summary>Where a model point shows on the sheet.</summary>
        public Point3d StandInToSheet(Point3d model)
        {
            var m = Matrix;
            return ToSheet(m.Xx * model.X + m.Xy * model.Y + m.Xz * model.Z, m.Yx * model.X + m.Yy * model.Y + m.Yz * model.Z);
        }

        /// <summary>A model vector in the view's axes (X, Y, Z = depth).</summary>
        public Vector3d StandInToView(Vector3d model)
        {
            var m = Matrix;
            return new Vector3d(m.Xx * model.X + m.Xy * model.Y + m.Xz * model.Z,
                m.Yx * model.X + m.Yy * model.Y + m.Yz * model.Z,
                m.Zx * model.X + m.Zy * model.Y + m.Zz * model.Z);
        }

        /// <summary>Takes the bodies the view shows: those of the part and of its components (not
        /// blanked) on visible layers, not blanked.</summary>
        internal void StandInCapture()
        {
            bodies.Clear();
            if (OwningPart is Part part)
            {
                var all = Model.ObjectsOf<Body>(part).ToList();
                var root = part.ComponentAssembly.RootComponent;
                var components = root == null ? new List<Assemblies.Component>() : root.GetChildren().ToList();
                for (int i = 0; i < components.Count; i++)
                {
                    if (!components[i].IsBlanked)
                    {
                        all.AddRange(components[i].StandInOccurrences.OfType<Body>());
                        components.AddRange(components[i].GetChildren());
                    }
                }

                bodies.AddRange(all.Where(b => !b.IsBlanked && part.Layers.GetState(b.Layer) != NXOpen.Layer.State.Hidden));
            }

            StandInMeasure();
        }

        internal void StandInErase(IEnumerable<NXObject> objects)
        {
            foreach (var o in objects ?? new NXObject[0])
            {
                if (o != null && !erased.Contains(o))
                {
                    erased.Add(o);
                }
            }

            StandInMeasure();
        }

        /// <summary>Computes the extent of the shown bodies in the view's axes.</summary>
        private void StandInMeasure()
        {
            var m = Matrix;
            double x0 = double.MaxValue, y0 = double.MaxValue, x1 = double.MinValue, y1 = double.MinValue;
            foreach (var b in StandInBodies)
            {
                for (int i = 0; i < 8; i++)
                {
                    var p = new Point3d((i & 1) == 0 ? b.StandInMin.X : b.StandInMax.X, (i & 2) == 0 ? b.StandInMin.Y : b.StandInMax.Y, (i & 4) == 0 ? b.StandInMin.Z : b.StandInMax.Z);
                    double x = m.Xx * p.X + m.Xy * p.Y + m.Xz * p.Z;
                    double y = m.Yx * p.X + m.Yy * p.Y + m.Yz * p.Z;
                    x0 = Math.Min(x0, x);
                    y0 = Math.Min(y0, y);
                    x1 = Math.Max(x1, x);
                    y1 = Math.Max(y1, y);
                }
            }

            if (x0 > x1)
            {
                x0 = y0 = x1 = y1 = 0;
            }

            StandInViewMin = new Point3d(x0, y0, 0);
            StandInViewMax = new Point3d(x1, y1, 0);
        }

        private Point3d ToSheet(double x, double y)
        {
            double cx = (StandInViewMin.X + StandInViewMax.X) / 2, cy = (StandInViewMin.Y + StandInViewMax.Y) / 2;
            return new Point3d(StandInCenter.X + Scale * (x - cx), StandInCenter.Y + Scale * (y - cy), 0);
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObject("sheet", StandInSheet);
            record.Set("modelview", StandInModelView);
            record.SetMatrix("matrix", Matrix);
            record.Set("scale", Scale);
            record.SetPoint("center", StandInCenter);
            var b = StandInSheetBounds;
            record.Set("bounds", string.Join(",", b.Select(PartRecord.Num)));
            record.Set("extent", string.Join(",", new[] { StandInViewMin.X, StandInViewMin.Y, StandInViewMax.X, StandInViewMax.Y }.Select(PartRecord.Num)));
            record.SetObjects("bodies", StandInBodies.Cast<TaggedObject>());
            if (erased.Count > 0)
            {
                record.SetObjects("erased", erased.Where(o => !o.StandInDeleted).Cast<TaggedObject>());
            }

            if (hidden.Count > 0)
            {
                record.SetObjects("hidden", hidden.Where(o => !o.StandInDeleted).Cast<TaggedObject>());
            }

            record.Set("hiddenlines", Style.HiddenLines.HiddenlineFont.ToString());
            record.Set("rendering", Style.Shading.RenderingStyle.ToString());
        }

        /// <summary>Reads a view line into a new view of the kind given, on its sheet.</summary>
        protected static T StandInLoadView<T>(T view, BasePart part, PartRecord record) where T : DraftingView
        {
            view.StandInModelView = record.Get("modelview", string.Empty);
            view.Matrix = record.GetMatrix("matrix");
            view.SetScale(record.GetDouble("scale", 1));
            view.bodies.AddRange(record.GetObjects("bodies").OfType<Body>());
            view.erased.AddRange(record.GetObjects("erased"));
            view.hidden.AddRange(record.GetObjects("hidden"));
            if (Enum.TryParse(record.Get("hiddenlines"), out NXOpen.Preferences.Font font))
            {
                view.Style.HiddenLines.HiddenlineFont = font;
            }

            if (Enum.TryParse(record.Get("rendering"), out NXOpen.Preferences.ShadingRenderingStyleOption rendering))
            {
                view.Style.Shading.RenderingStyle = rendering;
            }

            var extent = Answers.Numbers(record.Get("extent", "0,0,0,0"), 4);
            view.StandInViewMin = new Point3d(extent[0], extent[1], 0);
            view.StandInViewMax = new Point3d(extent[2], extent[3], 0);
            view.StandInMoveTo(record.GetPoint("center"));
            if (record.GetObject("sheet") is DrawingSheet sheet)
            {
                sheet.StandInAddMember(view);
            }

            return view;
        }
    }

    /// <summary>A view made from a model view.</summary>
    [PartFileKind("baseview")]
    public partial class BaseView : DraftingView
    {
        public BaseView(string name) : base(name)
        {
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadView(new BaseView(record.Get("name", "VIEW")), part, record);
        }
    }

    /// <summary>The objects erased from one view.</summary>
    public partial class ViewDependentDisplay
    {
        private readonly DraftingView view;

        internal ViewDependentDisplay(DraftingView view)
        {
            this.view = view;
        }

        public void Erase(DisplayableObject[] objects)
        {
            view.StandInErase(objects);
        }
    }

    /// <summary>A view's display style.</summary>
    public partial class ViewStyle
    {
        public ViewStyleHiddenLines HiddenLines { get; } = new ViewStyleHiddenLines();

        public ViewStyleShading Shading { get; } = new ViewStyleShading();
    }

    public partial class ViewStyleHiddenLines
    {
        public NXOpen.Preferences.Font HiddenlineFont { get; set; } = NXOpen.Preferences.Font.Dashed;
    }

    public partial class ViewStyleShading
    {
        public NXOpen.Preferences.ShadingRenderingStyleOption RenderingStyle { get; set; } = NXOpen.Preferences.ShadingRenderingStyleOption.Wireframe;
    }

    /// <summary>The drafting views of a part (over all its sheets).</summary>
    public partial class DraftingViewCollection : IEnumerable<DraftingView>
    {
        private readonly Part owner;

        internal DraftingViewCollection(Part owner)
        {
            this.owner = owner;
        }

        public IEnumerator<DraftingView> GetEnumerator()
        {
            return Model.ObjectsOf<DrawingSheet>(owner).SelectMany(s => s.GetDraftingViews()).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Brings the views up to date with the model (their bounds follow the bodies).</summary>
        public void UpdateViews(DraftingView[] views)
        {
            foreach (var v in views ?? new DraftingView[0])
            {
                v?.Update();
            }
        }

        public DraftingView FindObject(string journalIdentifier)
        {
            return this.FirstOrDefault(v => v.JournalIdentifier == journalIdentifier) ?? throw new NXException("No view " + journalIdentifier);
        }
    }
}
