// Stand-in for the NX host API: a part's preferences (modelling, display, views) as plain values
// that hold what was set.
namespace NXOpen.Preferences
{
    public enum Font
    {
        Invisible,
        Solid,
        Dashed,
        Phantom,
        Centerline,
        Dotted,
        LongDashed,
        DottedDashed,
        Original
    }

    public enum ShadingRenderingStyleOption
    {
        FullyShaded,
        PartiallyShaded,
        Wireframe,
        PartBodyOnly,
        Hidden
    }

    public enum GeneralViewQualityOption
    {
        Faster,
        MoreAccurate,
        Original
    }

    public enum GeneralViewRepresentationOption
    {
        Exact,
        HiddenLineRemoved,
        HiddenLineRemovedWithSmooth,
        HighAccuracy,
        Lightweight
    }

    public enum GeneralViewLockmethodOption
    {
        WorkView,
        RecentView,
        None
    }

    /// <summary>The preferences of a part.</summary>
    public partial class PartPreferences
    {
        /// <summary>
        /// These preferences only hold what is set; nothing here changes display or modelling, as
        /// setting them does in NX.
        /// </summary>
        internal PartPreferences()
        {
        }

        public PartDraftingPreferences Drafting { get; } = new PartDraftingPreferences();

        public PartVisualizationLine LineVisualization { get; } = new PartVisualizationLine();

        public PartVisualizationColorSetting ColorSettingVisualization { get; } = new PartVisualizationColorSetting();

        public PartVisualizationScreen ScreenVisualization { get; } = new PartVisualizationScreen();

        public PartModeling Modeling { get; } = new PartModeling();
    }

    public partial class PartDraftingPreferences
    {
        public bool DelayViewUpdate { get; set; }

        public bool DisplayBorders { get; set; } = true;
    }

    public partial class PartVisualizationLine
    {
        public bool ShowWidths { get; private set; }

        public int WidthOption { get; private set; }

        public void SetWidthOptions(bool showWidths, int widthOption)
        {
            ShowWidths = showWidths;
            WidthOption = widthOption;
        }
    }

    public partial class PartVisualizationColorSetting
    {
        public bool MonochromeDisplay { get; set; }

        public bool ShowWidths { get; set; }
    }

    public partial class PartVisualizationScreen
    {
        public bool TriadVisibility { get; set; } = true;
    }

    public partial class PartModeling
    {
        public double DistanceTolerance { get; set; } = 0.01;

        public double AngleTolerance { get; set; } = 0.5;
    }

    /// <summary>The view preferences of a part (what new drawing views take).</summary>
    public partial class PartViewPreferences
    {
        internal PartViewPreferences()
        {
        }

        public PartViewGeneralPreferences General { get; } = new PartViewGeneralPreferences();

        public PartViewHiddenLinesPreferences HiddenLines { get; } = new PartViewHiddenLinesPreferences();
    }

    public partial class PartViewGeneralPreferences
    {
        public double Tolerance { get; set; }

        public GeneralViewQualityOption ViewQuality { get; set; } = GeneralViewQualityOption.MoreAccurate;

        public GeneralViewRepresentationOption ViewRepresentation { get; set; } = GeneralViewRepresentationOption.Exact;

        public GeneralViewLockmethodOption LockmethodView { get; set; } = GeneralViewLockmethodOption.WorkView;

        public bool Centerlines { get; set; }
    }

    public partial class PartViewHiddenLinesPreferences
    {
        public bool Hiddenline { get; set; } = true;

        public Font HiddenlineFont { get; set; } = Font.Invisible;

        public bool SelfHidden { get; set; } = true;
    }
}
