// Stand-in for the NX host API: the modelling collections and managers of a part (made on first use).
using NXOpen.Features;

namespace NXOpen
{
    public partial class Part
    {
        private ExpressionCollection expressions;
        private UnitCollection units;
        private PlaneCollection planes;
        private DirectionCollection directions;
        private ScalarCollection scalars;
        private XformCollection xforms;
        private AxisCollection axes;
        private CurveCollection curves;
        private ScRuleFactory ruleFactory;
        private ScCollectorCollection collectors;
        private SectionCollection sections;
        private BaseFeatureCollection baseFeatures;
        private MeasureManager measureManager;
        private AnalysisManager analysisManager;
        private Preferences.PartPreferences preferences;
        private Preferences.PartViewPreferences viewPreferences;
        private Layer.CategoryCollection layerCategories;
        private Assemblies.AssemblyManager assemblyManager;
        private PropertiesManager propertiesManager;
        private Tooling.ToolingManager toolingManager;

        public ExpressionCollection Expressions => expressions ?? (expressions = new ExpressionCollection(this));

        public UnitCollection UnitCollection => units ?? (units = new UnitCollection(this));

        public PlaneCollection Planes => planes ?? (planes = new PlaneCollection(this));

        public DirectionCollection Directions => directions ?? (directions = new DirectionCollection(this));

        public ScalarCollection Scalars => scalars ?? (scalars = new ScalarCollection(this));

        public XformCollection Xforms => xforms ?? (xforms = new XformCollection(this));

        public AxisCollection Axes => axes ?? (axes = new AxisCollection(this));

        public CurveCollection Curves => curves ?? (curves = new CurveCollection(this));

        public ScRuleFactory ScRuleFactory => ruleFactory ?? (ruleFactory = new ScRuleFactory());

        public ScCollectorCollection ScCollectors => collectors ?? (collectors = new ScCollectorCollection());

        public SectionCollection Sections => sections ?? (sections = new SectionCollection(this));

        public BaseFeatureCollection BaseFeatures => baseFeatures ?? (baseFeatures = new BaseFeatureCollection(this));

        public MeasureManager MeasureManager => measureManager ?? (measureManager = new MeasureManager(this));

        public AnalysisManager AnalysisManager => analysisManager ?? (analysisManager = new AnalysisManager(this));

        public Preferences.PartPreferences Preferences => preferences ?? (preferences = new Preferences.PartPreferences());

        public Preferences.PartViewPreferences ViewPreferences => viewPreferences ?? (viewPreferences = new Preferences.PartViewPreferences());

        public Layer.CategoryCollection LayerCategories => layerCategories ?? (layerCategories = new Layer.CategoryCollection(this));

        public Assemblies.AssemblyManager AssemblyManager => assemblyManager ?? (assemblyManager = new Assemblies.AssemblyManager(this));

        public PropertiesManager PropertiesManager => propertiesManager ?? (propertiesManager = new PropertiesManager(this));

        public Tooling.ToolingManager ToolingManager => toolingManager ?? (toolingManager = new Tooling.ToolingManager(this));
    }
}
