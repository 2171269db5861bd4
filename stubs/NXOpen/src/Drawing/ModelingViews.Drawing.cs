// Stand-in for the NX host API: what the drawing code does with the modelling views of a part
// (orientation, saving a custom view by name, the layout's work view, rendering style).
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    public partial class View
    {
        /// <summary>The standard orientations.</summary>
        public enum Canned
        {
            Top,
            Front,
            Right,
            Back,
            Bottom,
            Left,
            Isometric,
            Trimetric
        }

        public enum RenderingStyleType
        {
            ShadedWithEdges,
            Shaded,
            Wireframe,
            HiddenWireframe,
            StaticWireframe,
            PartiallyShaded
        }

        private Matrix3x3? matrix;

        /// <summary>The view's orientation (rows = the view's X, Y and Z axes in absolute coordinates);
        /// a standard view that was never turned has its standard orientation.</summary>
        public Matrix3x3 Matrix
        {
            get => matrix ?? StandInCannedMatrix(Name);
            set => matrix = value;
        }

        /// <summary>The model point at the view's centre.</summary>
        public Point3d Origin { get; set; }

        public RenderingStyleType RenderingStyle { get; set; } = RenderingStyleType.ShadedWithEdges;

        public void SetRotationTranslationScale(Matrix3x3 matrix, Point3d translation, double scale)
        {
            Matrix = matrix;
            Origin = translation;
            SetScale(scale);
        }

        /// <summary>The orientation of a standard view.</summary>
        public static Matrix3x3 StandInCannedMatrix(string name)
        {
            switch ((name ?? string.Empty).ToUpperInvariant())
            {
                case "FRONT": return new Matrix3x3 { Xx = 1, Yz = 1, Zy = -1 };
                case "BACK": return new Matrix3x3 { Xx = -1, Yz = 1, Zy = 1 };
                case "RIGHT": return new Matrix3x3 { Xy = 1, Yz = 1, Zx = 1 };
                case "LEFT": return new Matrix3x3 { Xy = -1, Yz = 1, Zx = -1 };
                case "BOTTOM": return new Matrix3x3 { Xx = 1, Yy = -1, Zz = -1 };
                case "ISOMETRIC": return Rows(new[] { 1.0, 1, 0 }, new[] { -1.0, 1, 2 });
                case "TRIMETRIC": return Rows(new[] { 0.87, 0.5, 0 }, new[] { -0.25, 0.43, 0.87 });
                default: return Matrix3x3.StandInIdentity;
            }
        }

        private static Matrix3x3 Rows(double[] x, double[] y)
        {
            // Gram-Schmidt, so the rows form a right-handed orthonormal frame.
            var xu = Unit(x);
            var zu = Unit(Cross(xu, Unit(y)));
            var yu = Cross(zu, xu);
            return new Matrix3x3 { Xx = xu[0], Xy = xu[1], Xz = xu[2], Yx = yu[0], Yy = yu[1], Yz = yu[2], Zx = zu[0], Zy = zu[1], Zz = zu[2] };
        }

        private static double[] Unit(double[] v)
        {
            double l = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            return new[] { v[0] / l, v[1] / l, v[2] / l };
        }

        private static double[] Cross(double[] a, double[] b)
        {
            return new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }
    }

    public partial class ModelingView
    {
        /// <summary>True for a view saved by name (not one of the standard views).</summary>
        public bool StandInCustom => this is CustomModelingView;
    }

    /// <summary>A modelling view saved under a name of its own; kept in the part file.</summary>
    [PartFileKind("modelview")]
    public partial class CustomModelingView : ModelingView
    {
        public CustomModelingView(string name) : base(name)
        {
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetMatrix("matrix", Matrix);
            record.SetPoint("origin", Origin);
            record.Set("scale", Scale);
            record.Set("rendering", RenderingStyle.ToString());
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var view = new CustomModelingView(record.Get("name", string.Empty));
            view.SetRotationTranslationScale(record.GetMatrix("matrix"), record.GetPoint("origin"), record.GetDouble("scale", 1.0));
            if (Enum.TryParse(record.Get("rendering"), out RenderingStyleType rendering))
            {
                view.RenderingStyle = rendering;
            }

            if (part is Part p)
            {
                Model.Add(part, view);
                p.ModelingViews.StandInAdd(view);
            }

            return view;
        }
    }

    public partial class ModelingViewCollection
    {
        /// <summary>Adds a view (replacing one of the same name that was deleted or is replaced).</summary>
        public void StandInAdd(ModelingView view)
        {
            foreach (var old in views.Where(v => v != view && v.StandInCustom && v.Name == view.Name && !v.StandInDeleted).ToList())
            {
                Model.Delete(old);
            }

            views.RemoveAll(v => v.StandInDeleted);
            if (!views.Contains(view))
            {
                views.Add(view);
            }
        }

        /// <summary>Makes a view the work view (the first of the list).</summary>
        public void StandInSetWorkView(ModelingView view)
        {
            views.Remove(view);
            views.Insert(0, view);
        }

        /// <summary>The views that are not deleted.</summary>
        public IEnumerable<ModelingView> StandInLive => views.Where(v => !v.StandInDeleted);
    }

    public partial class ViewCollection
    {
        /// <summary>The names of the views saved by name.</summary>
        public string[] GetCustomViews()
        {
            return modelingViews.StandInLive.Where(v => v.StandInCustom).Select(v => v.Name).ToArray();
        }

        /// <summary>Saves the view's orientation, origin and scale as a new view with the name as given
        /// (a custom view of that name is replaced).</summary>
        public View SaveAsPreservingCase(View view, string name, bool saveAsNew, bool keepOriginal)
        {
            var owner = view.OwningPart;
            if (view is CustomModelingView same && same.Name == name)
            {
                return same;
            }

            foreach (var old in modelingViews.StandInLive.Where(v => v.StandInCustom && v.Name == name && v != view).ToList())
            {
                Model.Delete(old);
            }

            var saved = new CustomModelingView(name) { RenderingStyle = view.RenderingStyle };
            saved.SetRotationTranslationScale(view.Matrix, view.Origin, view.Scale);
            Model.Add(owner, saved);
            modelingViews.StandInAdd(saved);
            return saved;
        }
    }

    /// <summary>The layout of the graphics window: it shows the work view.</summary>
    public partial class Layout : NXObject
    {
        private readonly Part owner;

        internal Layout(Part owner)
        {
            this.owner = owner;
            SetName("L1");
        }

        /// <summary>Shows the new view in place of the old one; the new view becomes the work view.</summary>
        public void ReplaceView(View oldView, View newView, bool adjustCamera)
        {
            if (newView is ModelingView modelingView)
            {
                owner.ModelingViews.StandInSetWorkView(modelingView);
            }
        }
    }

    public partial class LayoutCollection
    {
        internal LayoutCollection(Part owner)
        {
            Current = new Layout(owner);
        }

        public Layout Current { get; }
    }
}
