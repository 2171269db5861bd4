// Stand-in for the NX host API: UF Layer (layer status and the work layer of the work part).
using NXOpen.Layer;

namespace NXOpen.UF
{
    /// <summary>UF Layer: the work part's layer states as numbers (1 work, 2 selectable,
    /// 3 visible only, 4 hidden; see UFConstants).</summary>
    public partial class UFLayer
    {
        public void AskWorkLayer(out int layer)
        {
            layer = UFModelTools.WorkPart.Layers.WorkLayer;
        }

        public void AskStatus(int layer, out int status)
        {
            switch (UFModelTools.WorkPart.Layers.GetState(layer))
            {
                case State.WorkLayer: status = UFConstants.UF_LAYER_WORK_LAYER; break;
                case State.Visible: status = UFConstants.UF_LAYER_REFERENCE_LAYER; break;
                case State.Hidden: status = UFConstants.UF_LAYER_INACTIVE_LAYER; break;
                default: status = UFConstants.UF_LAYER_ACTIVE_LAYER; break;
            }
        }

        public void SetStatus(int layer, int status)
        {
            if (layer < 1 || layer > 256)
            {
                throw new NXException("Invalid layer " + layer);
            }

            State state;
            switch (status)
            {
                case UFConstants.UF_LAYER_WORK_LAYER: state = State.WorkLayer; break;
                case UFConstants.UF_LAYER_ACTIVE_LAYER: state = State.Selectable; break;
                case UFConstants.UF_LAYER_REFERENCE_LAYER: state = State.Visible; break;
                case UFConstants.UF_LAYER_INACTIVE_LAYER: state = State.Hidden; break;
                default: throw new NXException("Invalid layer status " + status);
            }

            var layers = UFModelTools.WorkPart.Layers;
            if (layer == layers.WorkLayer && state != State.WorkLayer)
            {
                throw new NXException("The work layer's status cannot be changed");
            }

            layers.SetState(layer, state);
        }
    }
}
