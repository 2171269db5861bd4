/*
 * Creates drafting annotations on the work part through NX UF drafting calls and NXOpen note
 * builders, keeping no state between calls. Dimension methods turn each point tag into a
 * UFDrf.Object tied to a view found by name, build any appended text, create the dimension, then
 * rewrite its object preferences to set the decimal places. Ordinate dimensions need the origin
 * tag that CreateCorrdinate returns, so that call comes first for a view. Notes and QR codes share
 * GetLabelText, which fills {Title} placeholders from an object's attributes. A QR code is written
 * to a temporary PNG file, placed on the current sheet as an image, and then the file is deleted.
 */
using System;
using System.IO;
using MtEntity.Config;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.UF;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// Puts the drawing's annotations on the work part's current sheet: ordinate and linear
    /// dimensions on a drafting view, notes with or without a leader, and images. Dimension and
    /// note positions are sheet coordinates.
    /// </summary>
    public static class DimensionHelper
    {
        /// <summary>
        /// Passed to the UF ordinate calls as the dimension type; HorizontalType is chosen for a
        /// Horizontal dimension and VerticalType for any other.
        /// </summary>
        private const int HorizontalType = 1;
        private const int VerticalType = 2;
        /// <summary>
        /// Index values of the one appended-text entry: the first when the DimensionObject asks for
        /// text before the value, the second otherwise.
        /// </summary>
        private const int AppendedTextBefore = 3;
        private const int AppendedTextAfter = 4;
        /// <summary>
        /// Position in the integer preference array that SetDecimalPlaces overwrites with the
        /// requested number of decimal places.
        /// </summary>
        private const int DecimalPlacesIndex = 3;

        /// <summary>
        /// Makes the point the ordinate origin of the named view; the ordinate dimensions of that
        /// view measure from it.
        /// </summary>
        public static Tag CreateCorrdinate(Tag pointTag, string viewName)
        {
            UFSession ufs = UFSession.GetUFSession();
            UFDrf.Object origin = PointObject(pointTag, viewName);
            // The returned origin tag is what AddOriginDimension takes as coordinateTag.
            ufs.Drf.CreateOrdorigin(ref origin, 1, 0, 0.0, "ORIGIN", out Tag ordorigin);
            return ordorigin;
        }

        /// <summary>
        /// Ordinate dimension of the first point from the origin, along the sheet's X or Y,
        /// with its text at the dimension location.
        /// </summary>
        public static Tag AddOriginDimension(Tag coordinateTag, string viewName, DimensionObject dimension, int decimalPlaces)
        {
            UFSession ufs = UFSession.GetUFSession();
            // Any type other than Horizontal, Vertical included, gives VerticalType.
            int type = dimension.DimensionType == DimensionTypeEnum.Horizontal ? HorizontalType : VerticalType;
            double[] location = ToArray(dimension.DimensionLocation);
            // The margin runs through the text location, across the measured direction.
            double[] marginEnd = type == HorizontalType
                ? new double[] { location[0] + 1, location[1], 0 }
                : new double[] { location[0], location[1] + 1, 0 };
            // For example, a horizontal dimension at (50, 20) gets a margin from (50, 20, 0) to
            // (51, 20, 0); a vertical one gets (50, 20, 0) to (50, 21, 0).
            ufs.Drf.CreateOrdimargin(type, coordinateTag, location, marginEnd, 0.0, out Tag margin);
            UFDrf.Object point = PointObject(dimension.Object1.PointTag, viewName);
            UFDrf.Text text = DimensionText(dimension);
            // A dogleg option of Yes gives a 45 degree dogleg; anything else passes 0.
            double doglegAngle = dimension.DoglegCreationOption == OrdinateDoglegCreationOption.Yes ? 45.0 : 0.0;
            ufs.Drf.CreateOrdinateDim(margin, type, ref point, doglegAngle, 0.0, ref text, 1, location, out Tag dim);
            // Decimal places are set after creation, because they live in the created object's
            // preferences.
            SetDecimalPlaces(dim, decimalPlaces);
            return dim;
        }

        /// <summary>
        /// Horizontal or vertical dimension between the two points, with its text at the
        /// dimension location.
        /// </summary>
        public static Tag AddDimension(DimensionObject dimension, string viewName, int decimalPlaces)
        {
            UFSession ufs = UFSession.GetUFSession();
            UFDrf.Object first = PointObject(dimension.Object1.PointTag, viewName);
            UFDrf.Object second = PointObject(dimension.Object2.PointTag, viewName);
            UFDrf.Text text = DimensionText(dimension);
            double[] location = ToArray(dimension.DimensionLocation);
            Tag dim;
            if (dimension.DimensionType == DimensionTypeEnum.Horizontal)
            {
                // Both branches write the same out variable, so dim is always assigned before
                // SetDecimalPlaces.
                ufs.Drf.CreateHorizontalDim(ref first, ref second, ref text, location, out dim);
            }
            else
            {
                ufs.Drf.CreateVerticalDim(ref first, ref second, ref text, location, out dim);
            }
            SetDecimalPlaces(dim, decimalPlaces);
            return dim;
        }

        /// <summary>
        /// Note at the text point with a leader to the arrow point on the associated object.
        /// </summary>
        public static NXObject DrawLeaderNote(LeaderNoteObject leaderNote)
        {
            Part workPart = Session.GetSession().Parts.Work;
            DraftingNoteBuilder builder = workPart.Annotations.CreateDraftingNoteBuilder(null);
            try
            {
                builder.Text.TextBlock.SetText(SplitLines(leaderNote.LabelText));
                // A size or colour of zero or less is not applied, so the builder keeps its
                // default for it.
                if (leaderNote.FontSize > 0)
                {
                    builder.Style.LetteringStyle.GeneralTextSize = leaderNote.FontSize;
                }
                if (leaderNote.ColorId > 0)
                {
                    builder.Style.LetteringStyle.GeneralTextColor = workPart.Colors.Find(leaderNote.ColorId);
                }
                LeaderData leaderData = workPart.Annotations.CreateLeaderData();
                leaderData.Arrowhead = LeaderData.ArrowheadType.FilledArrow;
                leaderData.StubSide = ToLeaderSide(leaderNote.LocationType);
                leaderData.Selection.SetValue(leaderNote.ClassObject, leaderNote.View, leaderNote.ArrowsPoint);
                // Only one leader is appended, from the note to ArrowsPoint on ClassObject in the
                // given View.
                builder.Leader.Leaders.Append(leaderData);
                builder.Origin.Origin.SetValue(null, null, leaderNote.TextPoint);
                NXObject note = builder.Commit();
                // The note is blanked after commit but still returned, so callers can unblank or
                // reference it.
                if (leaderNote.Hide)
                {
                    ((DisplayableObject)note).Blank();
                }
                return note;
            }
            finally
            {
                // Destroy runs in finally, so the builder is released even when Commit or a setter
                // throws.
                builder.Destroy();
            }
        }

        /// <summary>
        /// Note of the label's text at its position, in its font. With an object, each {Title}
        /// in the text is replaced by the object's attribute of that title.
        /// </summary>
        public static NXObject AddNoteByObject(ViewLable viewLable, NXObject nxObject)
        {
            Part workPart = Session.GetSession().Parts.Work;
            DraftingNoteBuilder builder = workPart.Annotations.CreateDraftingNoteBuilder(null);
            try
            {
                builder.Text.TextBlock.SetText(SplitLines(GetLabelText(viewLable, nxObject)));
                // An alignment that ToAnchor does not list becomes MidCenter.
                builder.Origin.Anchor = ToAnchor(viewLable.AlignmentPosition);
                if (!string.IsNullOrEmpty(viewLable.FontName))
                {
                    // The font is looked up or added by name in the part's font collection; an
                    // empty name keeps the builder's font.
                    builder.Style.LetteringStyle.GeneralTextFont = workPart.FontCollection.AddFont(viewLable.FontName);
                }
                if (viewLable.FontSize > 0)
                {
                    builder.Style.LetteringStyle.GeneralTextSize = viewLable.FontSize;
                }
                if (viewLable.GeneralTextAspectRatio > 0)
                {
                    builder.Style.LetteringStyle.GeneralTextAspectRatio = viewLable.GeneralTextAspectRatio;
                }
                // Label positions are sheet X and Y; Z is fixed at 0.
                builder.Origin.Origin.SetValue(null, null, new Point3d(viewLable.LabelPositionX, viewLable.LabelPositionY, 0));
                return builder.Commit();
            }
            finally
            {
                builder.Destroy();
            }
        }

        /// <summary>
        /// QR code of the label's text, filled from the object as for a note, placed at the
        /// label's position.
        /// </summary>
        public static Tag AddQRCode(ViewLable viewLable, NXObject nxObject)
        {
            string text = GetLabelText(viewLable, nxObject);
            using (System.Drawing.Image image = MtEntity.Utils.QRCodeTool.GetQRCode(text))
            {
                // When no image is produced, nothing is placed and Tag.Null is returned.
                if (image == null)
                {
                    return Tag.Null;
                }
                // A fresh GUID name keeps repeated calls from sharing a temporary file.
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
                image.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                try
                {
                    return SheetImportImage(viewLable, path);
                }
                finally
                {
                    // The temporary PNG is removed whether or not the import succeeds.
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// Puts the image file on the current drawing sheet at the label's position.
        /// </summary>
        public static Tag SheetImportImage(ViewLable viewLable, string imagePath)
        {
            Part workPart = Session.GetSession().Parts.Work;
            // The image goes on whichever sheet is current, not one chosen by the label.
            Tag sheet = workPart.DrawingSheets.CurrentDrawingSheet.Tag;
            double[] origin = { viewLable.LabelPositionX, viewLable.LabelPositionY, 0 };
            UFSession.GetUFSession().Drf.CreateImageFromFile(imagePath, sheet, origin, out Tag image);
            return image;
        }

        /// <summary>
        /// Replaces each {Title} in order. For "ID:{Name}-{Size}" with Name "E1" and Size "10":
        /// Name is found at 3, giving "ID:E1-{Size}"; the next search starts at 5 and finds {Size}
        /// at 6, giving "ID:E1-10".
        /// </summary>
        private static string GetLabelText(ViewLable viewLable, NXObject nxObject)
        {
            string text = viewLable.Name ?? string.Empty;
            // Without an object, placeholders stay in the text as written.
            if (nxObject == null)
            {
                return text;
            }
            int start = text.IndexOf('{');
            while (start >= 0)
            {
                int end = text.IndexOf('}', start);
                // An unclosed brace ends the scan and leaves the rest of the text as it is.
                if (end < 0)
                {
                    break;
                }
                string title = text.Substring(start + 1, end - start - 1);
                // Convert.ToString turns a null attribute into an empty string, so a missing
                // attribute removes the placeholder.
                string value = Convert.ToString(PropertyTool.GetAttribute(nxObject, title));
                text = text.Substring(0, start) + value + text.Substring(end + 1);
                // The search resumes after the inserted value, so braces inside an attribute value
                // are not read as placeholders.
                start = text.IndexOf('{', start + value.Length);
            }
            return text;
        }

        private static UFDrf.Object PointObject(Tag pointTag, string viewName)
        {
            // The view is looked up by name on every call, once per point of a dimension.
            UFSession.GetUFSession().View.AskTagOfViewName(viewName, out Tag view);
            UFDrf.Object obj = new UFDrf.Object();
            obj.object_tag = pointTag;
            obj.object_view_tag = view;
            // The point is associated as an end point of the tagged object with modifier 0.
            obj.object_assoc_type = UFDrf.AssocType.EndPoint;
            obj.object_assoc_modifier = 0;
            return obj;
        }

        private static UFDrf.Text DimensionText(DimensionObject dimension)
        {
            UFDrf.Text text = new UFDrf.Text();
            // With no text, the dimension gets an empty appended-text array and shows only its
            // value.
            if (string.IsNullOrEmpty(dimension.DimText))
            {
                text.lines_app_text = 0;
                text.appended_text = new UFDrf.AppendedText[0];
                return text;
            }
            UFDrf.AppendedText appended = new UFDrf.AppendedText();
            appended.index = dimension.IsBeforeText ? AppendedTextBefore : AppendedTextAfter;
            appended.text = SplitLines(dimension.DimText);
            // num_lines must match the array from SplitLines; "a\nb" gives two lines.
            appended.num_lines = appended.text.Length;
            text.lines_app_text = 1;
            text.appended_text = new[] { appended };
            return text;
        }

        private static void SetDecimalPlaces(Tag dimension, int decimalPlaces)
        {
            UFSession ufs = UFSession.GetUFSession();
            int[] mpi = new int[100];
            double[] mpr = new double[70];
            // The current preferences are read first so that every value but the decimal places is
            // written back unchanged.
            ufs.Drf.AskObjectPreferences(dimension, mpi, mpr, out string radius, out string diameter);
            mpi[DecimalPlacesIndex] = decimalPlaces;
            ufs.Drf.SetObjectPreferences(dimension, mpi, mpr, radius, diameter);
        }

        private static OriginBuilder.AlignmentPosition ToAnchor(AlignmentPositionNX alignment)
        {
            switch (alignment)
            {
                case AlignmentPositionNX.TopLeft:
                    return OriginBuilder.AlignmentPosition.TopLeft;
                case AlignmentPositionNX.TopCenter:
                    return OriginBuilder.AlignmentPosition.TopCenter;
                case AlignmentPositionNX.TopRight:
                    return OriginBuilder.AlignmentPosition.TopRight;
                case AlignmentPositionNX.MiddleLeft:
                    return OriginBuilder.AlignmentPosition.MidLeft;
                case AlignmentPositionNX.MiddleRight:
                    return OriginBuilder.AlignmentPosition.MidRight;
                case AlignmentPositionNX.BottomLeft:
                    return OriginBuilder.AlignmentPosition.BottomLeft;
                case AlignmentPositionNX.BottomCenter:
                    return OriginBuilder.AlignmentPosition.BottomCenter;
                case AlignmentPositionNX.BottomRight:
                    return OriginBuilder.AlignmentPosition.BottomRight;
                default:
                    return OriginBuilder.AlignmentPosition.MidCenter;
            }
        }

        /// <summary>
        /// Left and Right map directly; any other side lets NX infer the stub side.
        /// </summary>
        private static NXOpen.Annotations.LeaderSide ToLeaderSide(LeaderNoteBase.LeaderSide side)
        {
            switch (side)
            {
                case LeaderNoteBase.LeaderSide.Left:
                    return NXOpen.Annotations.LeaderSide.Left;
                case LeaderNoteBase.LeaderSide.Right:
                    return NXOpen.Annotations.LeaderSide.Right;
                default:
                    return NXOpen.Annotations.LeaderSide.Inferred;
            }
        }

        private static string[] SplitLines(string text)
        {
            // Environment.NewLine is tried first, so "a\r\nb" on Windows gives two lines, not a
            // line ending in a carriage return; empty lines are kept, and null gives one empty
            // line.
            return (text ?? string.Empty).Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None);
        }

        private static double[] ToArray(Point3d point)
        {
            // Converts a Point3d into the three-element coordinate array the UF drafting calls
            // take.
            return new double[] { point.X, point.Y, point.Z };
        }
    }
}
