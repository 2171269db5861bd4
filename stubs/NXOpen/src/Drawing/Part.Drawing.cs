// Stand-in for the NX host API: the drawing members of a part (sheets, drafting views, annotations,
// drafting preferences, colours, fonts, layouts, plotting and the preview image).
using System;
using System.Linq;
using NXOpen.Annotations;
using NXOpen.Drawings;

namespace NXOpen
{
    public partial class Part
    {
        private DrawingSheetCollection drawingSheets;
        private DraftingDrawingSheetCollection draftingDrawingSheets;
        private DraftingViewCollection draftingViews;
        private AnnotationManager annotations;
        private Drafting.SettingsManager settingsManager;
        private Drafting.StandInPreferences draftingPreferences;
        private ColorCollection colors;
        private FontCollection fonts;
        private LayoutCollection layouts;
        private PlotManager plotManager;

        public DrawingSheetCollection DrawingSheets => drawingSheets ?? (drawingSheets = new DrawingSheetCollection(this));

        public DraftingDrawingSheetCollection DraftingDrawingSheets => draftingDrawingSheets ?? (draftingDrawingSheets = new DraftingDrawingSheetCollection(this));

        public DraftingViewCollection DraftingViews => draftingViews ?? (draftingViews = new DraftingViewCollection(this));

        public AnnotationManager Annotations => annotations ?? (annotations = new AnnotationManager(this));

        public Drafting.SettingsManager SettingsManager => settingsManager ?? (settingsManager = new Drafting.SettingsManager(this));

        /// <summary>The drafting preferences committed by the preferences builder.</summary>
        public Drafting.StandInPreferences StandInDraftingPreferences => draftingPreferences ?? (draftingPreferences = new Drafting.StandInPreferences());

        public ColorCollection Colors => colors ?? (colors = new ColorCollection());

        public FontCollection Fonts => fonts ?? (fonts = new FontCollection());

        public FontCollection FontCollection => Fonts;

        public LayoutCollection Layouts => layouts ?? (layouts = new LayoutCollection(this));

        public PlotManager PlotManager => plotManager ?? (plotManager = new PlotManager(this));

        /// <summary>The part's preview: a top view of its bodies, dark on white, as ARGB pixels.</summary>
        public void GetPreviewImage(out int width, out int height, out int[] pixels)
        {
            // NX returns the preview image stored with the part. This stub instead paints a 64 by
            // 64 top view: each body's X-Y box is filled dark grey on white, scaled so the largest
            // extent spans the image.
            width = height = 64;
            pixels = Enumerable.Repeat(unchecked((int)0xFFFFFFFF), width * height).ToArray();
            var bodies = Bodies.ToArray();
            if (bodies.Length == 0)
            {
                return;
            }

            double x0 = bodies.Min(b => b.StandInMin.X), y0 = bodies.Min(b => b.StandInMin.Y);
            double x1 = bodies.Max(b => b.StandInMax.X), y1 = bodies.Max(b => b.StandInMax.Y);
            double size = Math.Max(Math.Max(x1 - x0, y1 - y0), 1e-9);
            foreach (var b in bodies)
            {
                int i0 = (int)((b.StandInMin.X - x0) / size * (width - 1)), i1 = (int)((b.StandInMax.X - x0) / size * (width - 1));
                int j0 = (int)((b.StandInMin.Y - y0) / size * (height - 1)), j1 = (int)((b.StandInMax.Y - y0) / size * (height - 1));
                for (int j = j0; j <= j1; j++)
                {
                    for (int i = i0; i <= i1; i++)
                    {
                        pixels[(height - 1 - j) * width + i] = unchecked((int)0xFF404040);
                    }
                }
            }
        }
    }
}
