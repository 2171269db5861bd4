// Stand-in for the NX host API: drafting and annotation preferences of a part (the values the
// drawing code sets are kept; new notes and dimensions take their lettering and decimals from them),
// colours and fonts.
using System;
using System.Collections.Generic;
using NXOpen.Annotations;

namespace NXOpen.Annotations
{
    /// <summary>Text lettering: size, font, colour, aspect ratio, spacing and widths of each text kind.</summary>
    public partial class LetteringStyleBuilder
    {
        public double GeneralTextSize { get; set; } = 3.5;

        public NXColor GeneralTextColor { get; set; }

        public int GeneralTextFont { get; set; }

        public double GeneralTextAspectRatio { get; set; } = 0.6;

        public LineWidth GeneralTextLineWidth { get; set; } = LineWidth.Thin;

        public double GeneralNxTextCharacterSpaceFactor { get; set; } = 0.9;

        public double GeneralTextCharSpaceFactor { get; set; } = 0.9;

        public double GeneralTextSymbolAspectRatio { get; set; } = 1;

        public double GeneralTextLineSpaceFactor { get; set; } = 1;

        public double DimensionTextSize { get; set; } = 3.5;

        public NXColor DimensionTextColor { get; set; }

        public int DimensionTextFont { get; set; }

        public LineWidth DimensionTextLineWidth { get; set; } = LineWidth.Thin;

        public double DimensionNxTextCharacterSpaceFactor { get; set; } = 0.9;

        public double DimLineSpaceFactor { get; set; } = 1;

        public double DimensionTextAspectRatio { get; set; } = 0.6;

        public double DimensionTextSymbolAspectRatio { get; set; } = 1;

        public double DimensionTextLineSpaceFactor { get; set; } = 1;

        public double AppendedTextSpaceFactor { get; set; } = 0.9;

        public double AppendedTextSize { get; set; } = 3.5;

        public NXColor AppendedTextColor { get; set; }

        public int AppendedTextFont { get; set; }

        public LineWidth AppendedTextLineWidth { get; set; } = LineWidth.Thin;

        public double AppendedNxTextCharacterSpaceFactor { get; set; } = 0.9;

        public double AppendedTextAspectRatio { get; set; } = 0.6;

        public double AppendedTextSymbolAspectRatio { get; set; } = 1;

        public double AppendedTextLineSpaceFactor { get; set; } = 1;

        public double ToleranceTextSize { get; set; } = 2.5;

        public double TwoLineToleranceTextSize { get; set; } = 2.5;

        public NXColor ToleranceTextColor { get; set; }

        public int ToleranceTextFont { get; set; }

        public LineWidth ToleranceTextLineWidth { get; set; } = LineWidth.Thin;

        public double ToleranceNxTextCharacterSpaceFactor { get; set; } = 0.9;

        public double ToleranceTextAspectRatio { get; set; } = 0.6;

        public double ToleranceTextSymbolAspectRatio { get; set; } = 1;

        public double ToleranceTextLineSpaceFactor { get; set; } = 1;

        public LetteringStyleBuilder StandInCopy()
        {
            return (LetteringStyleBuilder)MemberwiseClone();
        }
    }

    /// <summary>Colours of dimension lines and arrows.</summary>
    public partial class LineArrowStyleBuilder
    {
        public NXColor FirstArrowheadColor { get; set; }

        public NXColor SecondArrowheadColor { get; set; }

        public NXColor FirstExtensionLineColor { get; set; }

        public NXColor SecondExtensionLineColor { get; set; }

        public NXColor FirstArrowLineColor { get; set; }

        public NXColor SecondArrowLineColor { get; set; }

        public LineArrowStyleBuilder StandInCopy()
        {
            return (LineArrowStyleBuilder)MemberwiseClone();
        }
    }

    public partial class OrdinateStyleBuilder
    {
        public bool DisplayZeroAtBaseline { get; set; } = true;
    }

    public partial class DimensionStyleBuilder
    {
        /// <summary>Decimal places of dimension values.</summary>
        public int DimensionValuePrecision { get; set; } = 2;
    }

    public partial class UnitsStyleBuilder
    {
        public bool DisplayTrailingZeros { get; set; } = true;

        public DecimalPointCharacter DecimalPointCharacter { get; set; } = DecimalPointCharacter.Period;
    }

    /// <summary>The annotation style of a part or builder.</summary>
    public partial class AnnotationStyleBuilder
    {
        public OrdinateStyleBuilder OrdinateStyle { get; private set; } = new OrdinateStyleBuilder();

        public DimensionStyleBuilder DimensionStyle { get; private set; } = new DimensionStyleBuilder();

        public UnitsStyleBuilder UnitsStyle { get; private set; } = new UnitsStyleBuilder();

        public LetteringStyleBuilder LetteringStyle { get; private set; } = new LetteringStyleBuilder();

        public LineArrowStyleBuilder LineArrowStyle { get; private set; } = new LineArrowStyleBuilder();

        public AnnotationStyleBuilder StandInCopy()
        {
            return new AnnotationStyleBuilder
            {
                OrdinateStyle = new OrdinateStyleBuilder { DisplayZeroAtBaseline = OrdinateStyle.DisplayZeroAtBaseline },
                DimensionStyle = new DimensionStyleBuilder { DimensionValuePrecision = DimensionStyle.DimensionValuePrecision },
                UnitsStyle = new UnitsStyleBuilder { DisplayTrailingZeros = UnitsStyle.DisplayTrailingZeros, DecimalPointCharacter = UnitsStyle.DecimalPointCharacter },
                LetteringStyle = LetteringStyle.StandInCopy(),
                LineArrowStyle = LineArrowStyle.StandInCopy()
            };
        }
    }

    /// <summary>Colour, font and width of a line.</summary>
    public partial class LineCfw
    {
        public LineCfw(int color, DisplayableObject.ObjectFont font, LineWidth width)
        {
            Color = color;
            Font = font;
            Width = width;
        }

        public int Color { get; set; }

        public DisplayableObject.ObjectFont Font { get; set; }

        public LineWidth Width { get; set; }
    }

    /// <summary>Spacing factors of each text kind.</summary>
    public partial class CharacterSpaceFactor
    {
        public double General { get; set; } = 0.9;

        public double Dimension { get; set; } = 0.9;

        public double Tolerance { get; set; } = 0.9;

        public double Appended { get; set; } = 0.9;
    }

    /// <summary>A copy of the part's line and arrow settings; set it back to apply.</summary>
    public partial class LineAndArrowPreferences : IDisposable
    {
        public double ArrowheadLength { get; set; } = 3;

        public LineCfw FirstExtensionLineCfw { get; private set; }

        public LineCfw FirstArrowheadCfw { get; private set; }

        public LineCfw FirstArrowLineCfw { get; private set; }

        public LineCfw SecondExtensionLineCfw { get; private set; }

        public LineCfw SecondArrowheadCfw { get; private set; }

        public LineCfw SecondArrowLineCfw { get; private set; }

        public void SetFirstExtensionLineCfw(LineCfw cfw)
        {
            FirstExtensionLineCfw = cfw;
        }

        public void SetFirstArrowheadCfw(LineCfw cfw)
        {
            FirstArrowheadCfw = cfw;
        }

        public void SetFirstArrowLineCfw(LineCfw cfw)
        {
            FirstArrowLineCfw = cfw;
        }

        public void SetSecondExtensionLineCfw(LineCfw cfw)
        {
            SecondExtensionLineCfw = cfw;
        }

        public void SetSecondArrowheadCfw(LineCfw cfw)
        {
            SecondArrowheadCfw = cfw;
        }

        public void SetSecondArrowLineCfw(LineCfw cfw)
        {
            SecondArrowLineCfw = cfw;
        }

        public LineAndArrowPreferences StandInCopy()
        {
            return (LineAndArrowPreferences)MemberwiseClone();
        }

        /// <summary>
        /// Dispose does nothing in this stub. In NX it frees the preferences object, so journals
        /// call it after the copy has been set back and do not use the object afterwards.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>A copy of the part's lettering settings; set it back to apply.</summary>
    public partial class LetteringPreferences : IDisposable
    {
        public double DimDimLineSpaceFactor { get; set; } = 1;

        public LetteringPreferences StandInCopy()
        {
            return (LetteringPreferences)MemberwiseClone();
        }

        /// <summary>
        /// Dispose is empty in this stub. In NX it frees the lettering preferences object, which is
        /// not used after that.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The part's annotation preferences.</summary>
    public partial class AnnotationPreferences
    {
        private readonly Part owner;
        private LineAndArrowPreferences lineAndArrow = new LineAndArrowPreferences();
        private LetteringPreferences lettering = new LetteringPreferences();

        internal AnnotationPreferences(Part owner)
        {
            this.owner = owner;
        }

        public CharacterSpaceFactor StandInStandardFontSpacing { get; private set; } = new CharacterSpaceFactor();

        public CharacterSpaceFactor StandInNxFontSpacing { get; private set; } = new CharacterSpaceFactor();

        public LineAndArrowPreferences GetLineAndArrowPreferences()
        {
            return lineAndArrow.StandInCopy();
        }

        public void SetLineAndArrowPreferences(LineAndArrowPreferences preferences)
        {
            lineAndArrow = preferences.StandInCopy();
        }

        public LetteringPreferences GetLetteringPreferences()
        {
            return lettering.StandInCopy();
        }

        public void SetLetteringPreferences(LetteringPreferences preferences)
        {
            lettering = preferences.StandInCopy();
        }

        public void SetStandardFontCharacterSpaceFactor(CharacterSpaceFactor factor)
        {
            StandInStandardFontSpacing = factor;
        }

        public void SetNxFontCharacterSpaceFactor(CharacterSpaceFactor factor)
        {
            StandInNxFontSpacing = factor;
        }
    }
}

namespace NXOpen.Drafting
{
    /// <summary>The part's committed drafting preferences.</summary>
    public partial class StandInPreferences
    {
        public AnnotationStyleBuilder AnnotationStyle { get; set; } = new AnnotationStyleBuilder();

        public TableSectionStyleBuilder TableSection { get; set; } = new TableSectionStyleBuilder();

        public ViewStyleBuilder ViewStyle { get; set; } = new ViewStyleBuilder();

        /// <summary>Decimal places, trailing zeros and the decimal point of dimension values.</summary>
        public int DimensionValuePrecision => AnnotationStyle.DimensionStyle.DimensionValuePrecision;

        public bool DisplayTrailingZeros => AnnotationStyle.UnitsStyle.DisplayTrailingZeros;

        public DecimalPointCharacter DecimalPointCharacter => AnnotationStyle.UnitsStyle.DecimalPointCharacter;
    }

    /// <summary>Line widths of view lines.</summary>
    public enum Width
    {
        Original,
        Thin,
        Normal,
        Thick,
        One,
        Two,
        Three,
        Four,
        Five,
        A5
    }

    public partial class TableSectionStyleBuilder
    {
        public bool ApplyToAllSections { get; set; }
    }

    public partial class ViewStyleVisibleLinesBuilder
    {
        public Width VisibleWidth { get; set; } = Width.Normal;
    }

    public partial class ViewStyleHiddenLinesBuilder
    {
        public Width Width { get; set; } = Width.Normal;
    }

    public partial class ViewStyleBuilder
    {
        public ViewStyleVisibleLinesBuilder ViewStyleVisibleLines { get; set; } = new ViewStyleVisibleLinesBuilder();

        public ViewStyleHiddenLinesBuilder ViewStyleHiddenLines { get; set; } = new ViewStyleHiddenLinesBuilder();
    }

    /// <summary>Edits a copy of the part's drafting preferences; Commit makes them the part's.</summary>
    public partial class PreferencesBuilder : Builder
    {
        private readonly Part owner;

        internal PreferencesBuilder(Part owner)
        {
            this.owner = owner;
            var current = owner.StandInDraftingPreferences;
            AnnotationStyle = current.AnnotationStyle.StandInCopy();
            TableSection = new TableSectionStyleBuilder { ApplyToAllSections = current.TableSection.ApplyToAllSections };
            ViewStyle = new ViewStyleBuilder
            {
                ViewStyleVisibleLines = new ViewStyleVisibleLinesBuilder { VisibleWidth = current.ViewStyle.ViewStyleVisibleLines.VisibleWidth },
                ViewStyleHiddenLines = new ViewStyleHiddenLinesBuilder { Width = current.ViewStyle.ViewStyleHiddenLines.Width }
            };
        }

        public AnnotationStyleBuilder AnnotationStyle { get; }

        public TableSectionStyleBuilder TableSection { get; }

        public ViewStyleBuilder ViewStyle { get; }

        protected override NXObject StandInCommit()
        {
            var prefs = owner.StandInDraftingPreferences;
            prefs.AnnotationStyle = AnnotationStyle.StandInCopy();
            prefs.TableSection = new TableSectionStyleBuilder { ApplyToAllSections = TableSection.ApplyToAllSections };
            prefs.ViewStyle = ViewStyle;
            return null;
        }
    }

    /// <summary>Makes the drafting preferences builder of a part.</summary>
    public partial class SettingsManager
    {
        private readonly Part owner;

        internal SettingsManager(Part owner)
        {
            this.owner = owner;
        }

        public PreferencesBuilder CreatePreferencesBuilder()
        {
            return new PreferencesBuilder(owner);
        }
    }
}

namespace NXOpen
{
    /// <summary>A colour of the part's colour table (1 to 216).</summary>
    public partial class NXColor : TaggedObject
    {
        internal NXColor(int colorId)
        {
            ColorId = colorId;
        }

        public int ColorId { get; }
    }

    public partial class ColorCollection
    {
        private readonly Dictionary<int, NXColor> colors = new Dictionary<int, NXColor>();

        internal ColorCollection()
        {
        }

        /// <summary>The colour with this number.</summary>
        public NXColor Find(int colorId)
        {
            if (!colors.TryGetValue(colorId, out var color))
            {
                colors[colorId] = color = new NXColor(colorId);
            }

            return color;
        }
    }

    /// <summary>The fonts a part uses; a font's number is its place in the list (0 = the default).</summary>
    public partial class FontCollection
    {
        private readonly List<string> fonts = new List<string> { "blockfont" };

        internal FontCollection()
        {
        }

        public enum Type
        {
            Nx,
            Standard
        }

        public int AddFont(string name)
        {
            return AddFont(name, Type.Nx);
        }

        /// <summary>The font's number (added when the part does not use it yet).</summary>
        public int AddFont(string name, Type type)
        {
            int index = fonts.FindIndex(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                fonts.Add(name);
                index = fonts.Count - 1;
            }

            return index;
        }

        /// <summary>The name of a font number.</summary>
        public string StandInName(int index)
        {
            return index >= 0 && index < fonts.Count ? fonts[index] : fonts[0];
        }
    }
}
