/*
 * Applies an electrode drawing configuration to the NX work part's view, visualization, drafting
 * and annotation preferences, and can also set the drawing background colour. The configuration
 * passed to the constructor is the only stored state; every method fetches the current work part
 * from the session instead. InitNxToolDrawingStyle sets hidden-line and display options, then
 * calls SetAnnotation, which edits line/arrow preferences and fills one PreferencesBuilder through
 * SetDimensionStyle and SetTextStyle before committing it. Both public entry points do nothing
 * when the configuration selects the NX default style. Most NX steps sit in try/catch blocks that
 * show the exception in an NX error box and let the following steps run.
 */
using MtEntity.Config;
using MtEntity.Config.NxColorDialog;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Drafting;
using NXOpen.Preferences;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// 图纸样式设置类
    /// </summary>
    public class DrawingStyleSetting
    {
        /// <summary>
        /// Configuration read by every method and never reassigned; it is not null-checked, so a
        /// null configuration makes either public method throw at its first guard, outside any try
        /// block.
        /// </summary>
        readonly private ElectrodeDrawingConfig _drawingConfig;
        public DrawingStyleSetting(ElectrodeDrawingConfig drawingConfig)
        {
            _drawingConfig = drawingConfig;
        }
        /// <summary>
        /// 设置图纸样式相关的设置
        /// </summary>
        public void InitNxToolDrawingStyle()
        {
            // With the NX default style nothing is changed, including annotation preferences,
            // because SetAnnotation is only reached further down.
            if (_drawingConfig.DrawingStyleType == DrawingStyleEnum.NxDefault)
            {
                return;
            }
            // Despite the variable name this is the session's work part, and every setting below
            // is written to it.
            Part displayPart = Session.GetSession().Parts.Work;
            try
            {
                // Hidden-line processing is switched on for every DashedShowType; the switch below
                // only decides the font used for hidden edges.
                displayPart.ViewPreferences.HiddenLines.Hiddenline = true;
                switch (_drawingConfig.DashedShowType)
                {
                    // Render keeps whatever hidden-line font the part already has; since the
                    // switch has no default, any other enum value does the same.
                    case DashedShowTypeEnum.Render:
                        break;
                    case DashedShowTypeEnum.CenterlineType:
                        displayPart.ViewPreferences.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Dashed;
                        break;
                    case DashedShowTypeEnum.HiddenLineType:
                        // HiddenLineType sets the Invisible font, so hidden edges are processed
                        // but not drawn, while CenterlineType above draws them dashed.
                        displayPart.ViewPreferences.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Invisible;
                        break;
                }
                displayPart.ViewPreferences.HiddenLines.SelfHidden = _drawingConfig.IsDashedSelfHidden;
                displayPart.ViewPreferences.General.Centerlines = _drawingConfig.IsCenterlines;

                // IsShowWidths drives both this width option and the ShowWidths flag set two lines
                // later.
                displayPart.Preferences.LineVisualization.SetWidthOptions(_drawingConfig.IsShowWidths, 1);
                displayPart.Preferences.ColorSettingVisualization.MonochromeDisplay = _drawingConfig.IsMonochromeDisplay;

                displayPart.Preferences.ColorSettingVisualization.ShowWidths = _drawingConfig.IsShowWidths;
                displayPart.Preferences.Drafting.DisplayBorders = _drawingConfig.IsDisplayBorders;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("InitNxToolDrawingStyle", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Called outside the try block, so annotation preferences are still applied when a
            // view or visualization setting above failed.
            SetAnnotation();
        }
        private void SetAnnotation()
        {
            Part displayPart = Session.GetSession().Parts.Work;
            LineAndArrowPreferences lineAndArrowPreferences = null;
            try
            {
                // The preferences object is read, edited and written back as a whole; if the read
                // throws, the variable stays null and the finally block skips Dispose.
                lineAndArrowPreferences = displayPart.Annotations.Preferences.GetLineAndArrowPreferences();
                lineAndArrowPreferences.ArrowheadLength = 2;
                // One colour/font/width object is shared by both extension lines, both arrowheads
                // and both arrow lines, so all six parts look alike.
                var lineCfw = new LineCfw(186, DisplayableObject.ObjectFont.Solid, LineWidth.Four);
                lineAndArrowPreferences.SetFirstExtensionLineCfw(lineCfw);
                lineAndArrowPreferences.SetFirstArrowheadCfw(lineCfw);
                lineAndArrowPreferences.SetFirstArrowLineCfw(lineCfw);
                lineAndArrowPreferences.SetSecondExtensionLineCfw(lineCfw);
                lineAndArrowPreferences.SetSecondArrowheadCfw(lineCfw);
                lineAndArrowPreferences.SetSecondArrowLineCfw(lineCfw);
                displayPart.Annotations.Preferences.SetLineAndArrowPreferences(lineAndArrowPreferences);
            }
                catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetAnnotation LineCfw", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                lineAndArrowPreferences?.Dispose();
            }
            //设置标注样式
            PreferencesBuilder preferencesBuilder1 = null;
            try
            {
                // Values set on the builder take effect only at Commit; Destroy in the finally
                // block releases it whether or not Commit ran. An exception from SetDimensionStyle
                // or SetTextStyle outside their own try blocks jumps to the catch here and skips
                // Commit, so none of the builder changes are applied.
                preferencesBuilder1 = displayPart.SettingsManager.CreatePreferencesBuilder();
                //管理设置小数点位数
                preferencesBuilder1.AnnotationStyle.DimensionStyle.DimensionValuePrecision = _drawingConfig.DimensionDecimalPlaces;

                preferencesBuilder1.TableSection.ApplyToAllSections = true;
                preferencesBuilder1.AnnotationStyle.UnitsStyle.DisplayTrailingZeros = _drawingConfig.IsDisplayTrailingZeros;
                preferencesBuilder1.AnnotationStyle.UnitsStyle.DecimalPointCharacter = DecimalPointCharacter.Period;

                preferencesBuilder1.ViewStyle.ViewStyleVisibleLines.VisibleWidth = Width.Two;
                preferencesBuilder1.ViewStyle.ViewStyleHiddenLines.Width = Width.Two;

                // Only the first style of type Dimension is used and any further ones are ignored;
                // with none, dimension text keeps the builder's current values.
                var dimensionStyle = _drawingConfig.DimensionStyles.Where(d => d.DimensionTextStyle == DimensionTextStyleEnum.Dimension).FirstOrDefault();
                if (dimensionStyle != null)
                {
                    SetDimensionStyle(preferencesBuilder1, dimensionStyle);
                }
                // The same first-match rule picks the Font-type style, which drives general text
                // instead of dimension text.
                var f = _drawingConfig.DimensionStyles.Where(d => d.DimensionTextStyle == DimensionTextStyleEnum.Font).FirstOrDefault();
                if (f != null)
                {
                    SetTextStyle(preferencesBuilder1, f);
                }
                preferencesBuilder1.Commit();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetAnnotation PreferencesBuilder", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                preferencesBuilder1?.Destroy();
            }
        }

        /// <summary>
        /// 设置标注样式
        /// </summary>
        private void SetDimensionStyle(PreferencesBuilder preferencesBuilder1, DimensionTextStyleBase DimensionStyle)
        {
            // The lettering and character-space settings in this first block are written straight
            // to the part, not through the builder, so they apply even if the builder is never
            // committed.
            Part displayPart = Session.GetSession().Parts.Work;

            //（标注字体--自动与标准字体间距比例）
            LetteringPreferences letteringPreferences = null;
            try
            {
                letteringPreferences = displayPart.Annotations.Preferences.GetLetteringPreferences();
                letteringPreferences.DimDimLineSpaceFactor = DimensionStyle.GeneralTextLineSpaceFactor;
                var fontSpaceFactor = new CharacterSpaceFactor();
                // One configured character space factor is copied into all four text categories,
                // and the same object is then set as both the standard-font and the NX-font
                // factor.
                fontSpaceFactor.General = DimensionStyle.GeneralTextCharSpaceFactor;
                fontSpaceFactor.Dimension = DimensionStyle.GeneralTextCharSpaceFactor;
                fontSpaceFactor.Tolerance = DimensionStyle.GeneralTextCharSpaceFactor;
                fontSpaceFactor.Appended = DimensionStyle.GeneralTextCharSpaceFactor;
                displayPart.Annotations.Preferences.SetStandardFontCharacterSpaceFactor(fontSpaceFactor);
                displayPart.Annotations.Preferences.SetNxFontCharacterSpaceFactor(fontSpaceFactor);
                displayPart.Annotations.Preferences.SetLetteringPreferences(letteringPreferences);
            }                
                catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetDimensionStyle DimensionStyle", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                letteringPreferences?.Dispose();
            }

            // Dimension, appended and tolerance text all take size, spacing and aspect ratio from
            // this one style, so the three kinds of text look the same.
            preferencesBuilder1.AnnotationStyle.LetteringStyle.DimensionTextSize = DimensionStyle.FontSize;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.DimensionNxTextCharacterSpaceFactor = DimensionStyle.GeneralTextCharSpaceFactor;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.DimLineSpaceFactor = DimensionStyle.GeneralTextCharSpaceFactor;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.DimensionTextAspectRatio = DimensionStyle.GeneralTextAspectRatio;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.DimensionTextSymbolAspectRatio = DimensionStyle.GeneralTextAspectRatio;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.DimensionTextLineSpaceFactor = DimensionStyle.GeneralTextLineSpaceFactor;

            preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedTextSpaceFactor = DimensionStyle.GeneralTextCharSpaceFactor;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedTextSize = DimensionStyle.FontSize;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.ToleranceTextSize = DimensionStyle.FontSize;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.TwoLineToleranceTextSize = DimensionStyle.FontSize;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedNxTextCharacterSpaceFactor = DimensionStyle.GeneralTextCharSpaceFactor;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.ToleranceNxTextCharacterSpaceFactor = DimensionStyle.GeneralTextCharSpaceFactor;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedTextAspectRatio = DimensionStyle.GeneralTextAspectRatio;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.ToleranceTextAspectRatio = DimensionStyle.GeneralTextAspectRatio;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedTextSymbolAspectRatio = DimensionStyle.GeneralTextAspectRatio;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.ToleranceTextSymbolAspectRatio = DimensionStyle.GeneralTextAspectRatio;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedTextLineSpaceFactor = DimensionStyle.GeneralTextLineSpaceFactor;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.ToleranceTextLineSpaceFactor = DimensionStyle.GeneralTextLineSpaceFactor;

            //颜色设置
            if (DimensionStyle.TextColorId > 0 && DimensionStyle.TextColorId <= 216)
            {
                // Reached only when TextColorId is 1 to 216; for example 0 or 217 skips this block
                // and leaves all three text colours as the builder had them.
                preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedTextColor = displayPart.Colors.Find(DimensionStyle.TextColorId);
                preferencesBuilder1.AnnotationStyle.LetteringStyle.DimensionTextColor = displayPart.Colors.Find(DimensionStyle.TextColorId);
                preferencesBuilder1.AnnotationStyle.LetteringStyle.ToleranceTextColor = displayPart.Colors.Find(DimensionStyle.TextColorId);
            }
            if (DimensionStyle.LineColorId > 0 && DimensionStyle.LineColorId <= 216)
            {
                // The same 1 to 216 rule applies to LineColorId, which colours arrowheads,
                // extension lines and arrow lines on both sides.
                preferencesBuilder1.AnnotationStyle.LineArrowStyle.FirstArrowheadColor = displayPart.Colors.Find(DimensionStyle.LineColorId);
                preferencesBuilder1.AnnotationStyle.LineArrowStyle.FirstExtensionLineColor = displayPart.Colors.Find(DimensionStyle.LineColorId);
                preferencesBuilder1.AnnotationStyle.LineArrowStyle.SecondExtensionLineColor = displayPart.Colors.Find(DimensionStyle.LineColorId);
                preferencesBuilder1.AnnotationStyle.LineArrowStyle.SecondArrowheadColor = displayPart.Colors.Find(DimensionStyle.LineColorId);
                preferencesBuilder1.AnnotationStyle.LineArrowStyle.FirstArrowLineColor = displayPart.Colors.Find(DimensionStyle.LineColorId);
                preferencesBuilder1.AnnotationStyle.LineArrowStyle.SecondArrowLineColor = displayPart.Colors.Find(DimensionStyle.LineColorId);
            }
            
            //字体的设置
            try
            {
                // AddFont registers the configured font name in the part's NX font collection and
                // returns the index the three font properties expect; if it throws, the error is
                // shown and the fonts stay unchanged while the line-width step still runs.
                var fontId = displayPart.Fonts.AddFont(DimensionStyle.FontName, FontCollection.Type.Nx);
                preferencesBuilder1.AnnotationStyle.LetteringStyle.DimensionTextFont = fontId;
                preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedTextFont = fontId;
                preferencesBuilder1.AnnotationStyle.LetteringStyle.ToleranceTextFont = fontId;                
            }
                catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetDimensionStyle FontName", NXMessageBox.DialogType.Error, ex.ToString());
            }

            //线宽设置
            var lineWidth = DimensionStyle.LineWidth;
            // LineWidth.Four counts as no change here: dimension, appended and tolerance text
            // widths are only written for other values.
            if (lineWidth != LineWidth.Four)
            {
                preferencesBuilder1.AnnotationStyle.LetteringStyle.DimensionTextLineWidth = lineWidth;
                preferencesBuilder1.AnnotationStyle.LetteringStyle.AppendedTextLineWidth = lineWidth;
                preferencesBuilder1.AnnotationStyle.LetteringStyle.ToleranceTextLineWidth = lineWidth;
            }
        }
        /// <summary>
        /// 设置文本样式
        /// </summary>
        private static void SetTextStyle(PreferencesBuilder preferencesBuilder1, DimensionTextStyleBase TextStyle)
        {
            // Static because it reads nothing but its arguments and the session's work part; the
            // colour check below uses the same 1 to 216 range as SetDimensionStyle.
            Part displayPart = Session.GetSession().Parts.Work;
            //颜色设置
            if (TextStyle.TextColorId > 0 && TextStyle.TextColorId <= 216)
                preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextColor = displayPart.Colors.Find(TextStyle.TextColorId);
            try
            {
                // A font that cannot be added is reported and leaves GeneralTextFont unchanged;
                // width, size and spacing below are still set.
                var fontId = displayPart.Fonts.AddFont(TextStyle.FontName, FontCollection.Type.Nx);
                preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextFont = fontId;                
            }
                catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("SetTextStyle FontName", NXMessageBox.DialogType.Error, ex.ToString());
            }
            //线宽设置
            var lineWidth = TextStyle.LineWidth;
            // Unlike SetDimensionStyle, general text always receives a width: a configured Four is
            // written as One, any other value as given.
            if (lineWidth != LineWidth.Four)
                preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextLineWidth = lineWidth;
            else
                preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextLineWidth = LineWidth.One;
            // Size, spacing and aspect ratio come from the Font-type style only, independent of
            // the values used for dimension text.
            preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextSize = TextStyle.FontSize;
            //（文本字体--自动与标准字体间距比例）
            preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralNxTextCharacterSpaceFactor = TextStyle.GeneralTextCharSpaceFactor;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextCharSpaceFactor = TextStyle.GeneralTextCharSpaceFactor;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextAspectRatio = TextStyle.GeneralTextAspectRatio;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextSymbolAspectRatio = TextStyle.GeneralTextAspectRatio;
            preferencesBuilder1.AnnotationStyle.LetteringStyle.GeneralTextLineSpaceFactor = TextStyle.GeneralTextLineSpaceFactor;
        }
        /// <summary>
        /// 设置图纸背景色
        /// </summary>
        public void SetNxToolDwgBackColor()
        {
            // Same NX default guard as InitNxToolDrawingStyle; the colour is also skipped in
            // monochrome display and when DwgBackColorId is zero or negative.
            if (_drawingConfig.DrawingStyleType == DrawingStyleEnum.NxDefault)
            {
                return;
            }
            if (!_drawingConfig.IsMonochromeDisplay)
            {
                if (_drawingConfig.DwgBackColorId > 0)
                {
                    // The configured id is looked up through NxColorDataHelper, and the red, green
                    // and blue bytes of its colour are handed to SetBackGroundColor.
                    var nxColorData = NxColorDataHelper.GetColorByid(_drawingConfig.DwgBackColorId);
                    Color nxColor = nxColorData.NxColor;
                    SetBackGroundColor(nxColor.R, nxColor.G, nxColor.B);
                }
            }
        }
        /// <summary>
        /// 设置图纸背景色
        /// </summary>
        /// <param name="R">颜色的R值(0-255)</param>
        /// <param name="G">颜色的G值(0-255)</param>
        /// <param name="B">颜色的B值(0-255)</param>
        private void SetBackGroundColor(byte R, byte G, byte B)
        {
            // Converts each byte to a fraction of 255 and writes the three fractions as colour
            // entry 0 through the UF display functions, then loads the colour table.
            NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();
            List<double> colorRGB = new List<double>();
            // Dividing by the double 255.00 keeps the fraction; for example 128 gives about 0.502
            // and 255 gives 1.0, where integer division would yield 0 or 1.
            colorRGB.Add(R / 255.00);
            colorRGB.Add(G / 255.00);
            colorRGB.Add(B / 255.00);
            theUfSession.Disp.SetColor(0, 0, "", colorRGB.ToArray());
            // SetColor only writes the entry; LoadColorTable is called after it so the table is
            // loaded with the new value.
            theUfSession.Disp.LoadColorTable();
        }
    }
}
