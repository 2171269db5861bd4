// Stand-in for the NX host API: layers and the modelling views of a part.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>A view of the part: its name and scale.</summary>
    public partial class View : NXObject
    {
        public View(string name)
        {
            SetName(name);
        }

        public double Scale { get; private set; } = 1.0;

        public void SetScale(double scale)
        {
            Scale = scale;
        }
    }

    public partial class ModelingView : View
    {
        public ModelingView(string name) : base(name)
        {
        }
    }

    /// <summary>The standard modelling views; the work view is the first (Trimetric).</summary>
    public partial class ModelingViewCollection : IEnumerable<ModelingView>
    {
        private readonly List<ModelingView> views;

        internal ModelingViewCollection(BasePart owner)
        {
            views = new[] { "Trimetric", "Isometric", "Top", "Front", "Right", "Back", "Bottom", "Left" }
                .Select(n => Model.Add(owner, new ModelingView(n))).ToList();
        }

        public ModelingView WorkView => views[0];

        public IEnumerator<ModelingView> GetEnumerator()
        {
            return views.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public ModelingView FindObject(string journalIdentifier)
        {
            return views.FirstOrDefault(v => v.Name == journalIdentifier) ?? throw new NXException("No view " + journalIdentifier);
        }
    }

    /// <summary>All views of a part (the modelling views here).</summary>
    public partial class ViewCollection : IEnumerable
    {
        private readonly ModelingViewCollection modelingViews;

        internal ViewCollection(ModelingViewCollection modelingViews)
        {
            this.modelingViews = modelingViews;
        }

        public View WorkView => modelingViews.WorkView;

        public IEnumerator GetEnumerator()
        {
            return modelingViews.GetEnumerator();
        }
    }
}

namespace NXOpen.Layer
{
    public enum State
    {
        WorkLayer,
        Selectable,
        Visible,
        Hidden
    }

    /// <summary>The part's layers: the work layer and each layer's state (Selectable when never set).</summary>
    public partial class LayerManager
    {
        private readonly BasePart owner;
        private readonly Dictionary<int, State> states = new Dictionary<int, State>();

        internal LayerManager(BasePart owner)
        {
            this.owner = owner;
        }

        public int WorkLayer { get; set; } = 1;

        public State GetState(int layer)
        {
            return layer == WorkLayer ? State.WorkLayer : states.TryGetValue(layer, out var s) ? s : State.Selectable;
        }

        public void SetState(int layer, State state)
        {
            if (state == State.WorkLayer)
            {
                states[WorkLayer] = State.Selectable;
                WorkLayer = layer;
            }

            states[layer] = state;
        }

        /// <summary>The part's displayable objects on a layer (bodies, points, csys ...).</summary>
        public NXObject[] GetAllObjectsOnLayer(int layer)
        {
            return Model.ObjectsOf<DisplayableObject>(owner).Where(o => o.Layer == layer && !(o is WCS)).Cast<NXObject>().ToArray();
        }
    }
}
