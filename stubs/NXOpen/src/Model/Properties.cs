// Stand-in for the NX host API: the builders that edit the general properties of components.
using System.Linq;
using NXOpen.Assemblies;

namespace NXOpen
{
    public partial class PropertiesManager
    {
        private readonly BasePart owner;

        internal PropertiesManager(BasePart owner)
        {
            this.owner = owner;
        }

        public AssembliesGeneralPropertiesBuilder CreateAssembliesGeneralPropertiesBuilder(Component[] components)
        {
            return new AssembliesGeneralPropertiesBuilder(components);
        }
    }
}

namespace NXOpen.Assemblies
{
    /// <summary>Sets the layer, quantity and translucency options of components.</summary>
    public partial class AssembliesGeneralPropertiesBuilder : Builder
    {
        public enum LayerOptions
        {
            Original = -1,
            Work = -2,
            AsSpecified = 0
        }

        private readonly Component[] components;

        internal AssembliesGeneralPropertiesBuilder(Component[] components)
        {
            this.components = (components ?? new Component[0]).Where(c => c != null).ToArray();
            var first = this.components.FirstOrDefault();
            if (first != null)
            {
                Layer = first.Layer;
                QuantityType = first.StandInQuantityType;
                RealQuantity = first.StandInRealQuantity;
                IntegerQuantity = first.StandInIntegerQuantity;
                LayerOption = first.StandInLayerOption < 0 ? LayerOptions.Original : LayerOptions.AsSpecified;
            }
        }

        public Component.QuantityType QuantityType { get; set; }

        public LayerOptions LayerOption { get; set; }

        public int Layer { get; set; } = 1;

        public double RealQuantity { get; set; } = 1;

        public int IntegerQuantity { get; set; } = 1;

        /// <summary>False: the components show their parts' own translucency.</summary>
        public bool SpecificTranslucency { get; set; }

        protected override NXObject StandInCommit()
        {
            foreach (var c in components)
            {
                c.StandInQuantityType = QuantityType;
                c.StandInRealQuantity = RealQuantity;
                c.StandInIntegerQuantity = IntegerQuantity;
                // The Work option stores and applies the builder's Layer, not the part's work
                // layer as NX does.
                c.StandInLayerOption = LayerOption == LayerOptions.Original ? -1 : Layer;
                if (LayerOption != LayerOptions.Original)
                {
                    c.Layer = Layer;
                }

                if (!SpecificTranslucency)
                {
                    c.Translucency = 0;
                }

                c.StandInRefresh();
            }

            return components.FirstOrDefault();
        }
    }
}
