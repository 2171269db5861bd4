// Stand-in for the NX host API: the drawing area's shared work (template sheets, what a sheet shows,
// writing PDF and DXF files of sheets, finding the bodies of a part file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using NXOpen.Annotations;
using NXOpen.StandIn;

namespace NXOpen.Drawings
{
    /// <summary>One thing a sheet shows, in sheet coordinates: a text, or a rectangle (a view's bounds).</summary>
    public sealed class StandInSheetItem
    {
        public string Kind { get; set; } = string.Empty;

        public string Text { get; set; } = string.Empty;

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Size { get; set; } = 3.5;
    }

    /// <summary>The drawing area's shared work.</summary>
    public static class StandInDrawing
    {
        /// <summary>Gives a new sheet its size from the template's first sheet and copies that sheet's
        /// annotations (title block notes ...); without a template it takes the builder's size.</summary>
        internal static void CopyTemplate(DraftingDrawingSheet target, string path, DraftingDrawingSheetBuilder builder)
        {
            target.Height = builder.Height;
            target.Length = builder.Length;
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            var template = new Part(path);
            try
            {
                PartFile.Read(template, path);
                var source = Model.ObjectsOf<DrawingSheet>(template).FirstOrDefault();
                if (source == null)
                {
                    return;
                }

                target.Height = source.Height;
                target.Length = source.Length;
                var map = new Dictionary<uint, NXObject> { [(uint)source.Tag] = target };
                foreach (var member in source.StandInMembers.OfType<Annotation>())
                {
                    var copy = Copy(member, target.OwningPart, map);
                    if (copy != null)
                    {
                        map[(uint)member.Tag] = copy;
                    }
                }
            }
            finally
            {
                Model.Forget(template);
            }
        }

        /// <summary>Makes a copy of an object in another part through its part file line.</summary>
        private static NXObject Copy(NXObject obj, BasePart part, Dictionary<uint, NXObject> map)
        {
            var kind = obj.GetType().GetCustomAttribute<PartFileKindAttribute>(false);
            var load = obj.GetType().GetMethod("StandInLoad", BindingFlags.Public | BindingFlags.Static);
            if (kind == null || load == null)
            {
                return null;
            }

            var record = new PartRecord(kind.Kind, (uint)obj.Tag);
            obj.StandInSave(record);
            var copyRecord = PartRecord.Parse(record.Format(), map);
            var copy = (NXObject)load.Invoke(null, new object[] { part, copyRecord });
            if (copy.OwningPart == null)
            {
                Model.Add(part, copy);
            }

            copy.StandInRead(copyRecord);
            return copy;
        }

        /// <summary>A part's view by name: a drafting view on one of its sheets, else a (live) modelling
        /// view; null when there is none.</summary>
        public static View FindView(Part part, string name)
        {
            if (part == null)
            {
                return null;
            }

            return (View)part.DraftingViews.FirstOrDefault(v => v.Name == name)
                ?? part.ModelingViews.StandInLive.FirstOrDefault(v => v.Name == name);
        }

        /// <summary>The loaded part with this file, or null.</summary>
        public static BasePart PartOf(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            var full = Path.GetFullPath(path);
            return Session.GetSession().Parts.StandInParts.FirstOrDefault(p => string.Equals(p.FullPath, full, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The bodies of a part file on the layers of the mask ("1-256", "1,5,10-20"): from the
        /// loaded part, else read from the file.</summary>
        public static Body[] BodiesOf(string path, string layerMask)
        {
            var layers = Layers(layerMask);
            var part = PartOf(path);
            if (part != null)
            {
                return Model.ObjectsOf<Body>(part).Where(b => layers.Contains(b.Layer)).ToArray();
            }

            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new NXException(1020001, "File not found: " + path);
            }

            // Read into a part outside the session; the copies stay valid as values after it is dropped.
            var temp = new Part(path);
            try
            {
                PartFile.Read(temp, path);
                return Model.ObjectsOf<Body>(temp).Where(b => layers.Contains(b.Layer))
                    .Select(b => new Body { StandInMin = b.StandInMin, StandInMax = b.StandInMax }.Named(b.JournalIdentifier)).ToArray();
            }
            finally
            {
                Model.Forget(temp);
            }
        }

        private static Body Named(this Body body, string name)
        {
            body.SetName(name);
            return body;
        }

        private static HashSet<int> Layers(string mask)
        {
            var set = new HashSet<int>();
            foreach (var part in (string.IsNullOrWhiteSpace(mask) ? "1-256" : mask).Split(','))
            {
                var range = part.Split('-');
                if (int.TryParse(range[0].Trim(), out int from))
                {
                    int to = range.Length > 1 && int.TryParse(range[1].Trim(), out int t) ? t : from;
                    for (int i = from; i <= to; i++)
                    {
                        set.Add(i);
                    }
                }
            }

            return set;
        }

        public static string Xyz(Point3d p)
        {
            return PartRecord.Num(p.X) + "," + PartRecord.Num(p.Y) + "," + PartRecord.Num(p.Z);
        }

        public static string StepText(string text)
        {
            return (text ?? string.Empty).Replace("'", "''");
        }

        /// <summary>What a sheet shows: its views (bounds), notes and dimensions (texts at their origins).</summary>
        public static List<StandInSheetItem> SheetItems(DrawingSheet sheet)
        {
            var items = new List<StandInSheetItem>();
            foreach (var member in sheet.StandInMembers)
            {
                switch (member)
                {
                    case DraftingView view:
                        var b = view.StandInSheetBounds;
                        items.Add(new StandInSheetItem { Kind = "view", Text = view.Name, X = b[0], Y = b[1], Width = b[2] - b[0], Height = b[3] - b[1], Size = 2.5 });
                        break;
                    case Note note:
                        var lines = note.GetText();
                        double size = note.StandInTextSize > 0 ? note.StandInTextSize : 3.5;
                        double aspect = note.StandInAspectRatio > 0 ? note.StandInAspectRatio : 0.6;
                        double width = lines.Length == 0 ? 0 : lines.Max(l => l.Length) * size * aspect;
                        double height = lines.Length * size * 1.5;
                        var anchor = note.StandInAnchor.ToString();
                        double left = note.AnnotationOrigin.X - (anchor.EndsWith("Left") ? 0 : anchor.EndsWith("Right") ? width : width / 2);
                        double top = note.AnnotationOrigin.Y + (anchor.StartsWith("Top") ? 0 : anchor.StartsWith("Bottom") ? height : height / 2);
                        for (int i = 0; i < lines.Length; i++)
                        {
                            items.Add(new StandInSheetItem { Kind = "note", Text = lines[i], X = left, Y = top - (i + 1) * size * 1.5 + size * 0.5, Size = size });
                        }

                        foreach (var leader in note.StandInLeaders)
                        {
                            var arrow = leader.View is DraftingView leaderView ? leaderView.StandInToSheet(leader.Point) : leader.Point;
                            items.Add(new StandInSheetItem { Kind = "leader", X = note.AnnotationOrigin.X, Y = note.AnnotationOrigin.Y, Width = arrow.X - note.AnnotationOrigin.X, Height = arrow.Y - note.AnnotationOrigin.Y });
                        }

                        break;
                    case Dimension dim:
                        items.Add(new StandInSheetItem { Kind = "dimension", Text = dim.StandInText, X = dim.AnnotationOrigin.X, Y = dim.AnnotationOrigin.Y, Size = 3.5 });
                        break;
                    case OrdinateOrigin origin:
                        items.Add(new StandInSheetItem { Kind = "origin", Text = origin.StandInText, X = origin.AnnotationOrigin.X, Y = origin.AnnotationOrigin.Y, Size = 2.5 });
                        break;
                    case TableSection table:
                        double width0 = Enumerable.Range(0, table.NumberOfColumns).Sum(c => table.GetColumnWidth(c));
                        items.Add(new StandInSheetItem { Kind = "table", Text = string.Empty, X = table.AnnotationOrigin.X, Y = table.AnnotationOrigin.Y - table.NumberOfRows * table.RowHeight, Width = width0, Height = table.NumberOfRows * table.RowHeight });
                        for (int r = 0; r < table.NumberOfRows; r++)
                        {
                            for (int c = 0; c < table.NumberOfColumns; c++)
                            {
                                var at = table.StandInCellOrigin(r, c);
                                items.Add(new StandInSheetItem { Kind = "cell", Text = table.GetCellText(r, c), X = at.X + 1, Y = at.Y - table.RowHeight * 0.7, Size = Math.Min(3.5, table.RowHeight * 0.6) });
                            }
                        }

                        break;
                    case DraftingImage image:
                        items.Add(new StandInSheetItem { Kind = "image", Text = Path.GetFileName(image.StandInFile), X = image.AnnotationOrigin.X, Y = image.AnnotationOrigin.Y, Size = 2.5 });
                        break;
                }
            }

            return items;
        }

        /// <summary>Writes a PDF with one page per sheet (page = sheet size): the sheet's border, its views'
        /// bounds, and its texts at their places. Characters outside Latin-1 show as '?' on the page; the
        /// document's Subject holds every text in full.</summary>
        public static void WritePdf(string path, IList<DrawingSheet> sheets, string watermark)
        {
            // Each page holds only the sheet border, the view and table bounds, leader lines and
            // texts. NX's own PDF export of a sheet also draws the geometry each view shows.
            const double Pt = 72 / 25.4;
            var objects = new List<string>();
            var pageIds = new List<int>();
            var listing = new StringBuilder();
            int fontId = 3;
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add(null);
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            foreach (var sheet in sheets)
            {
                listing.AppendLine("sheet\t" + sheet.Name);
                var content = new StringBuilder();
                content.Append("0.5 w ").Append(Num(5 * Pt)).Append(' ').Append(Num(5 * Pt)).Append(' ')
                    .Append(Num((sheet.Length - 10) * Pt)).Append(' ').Append(Num((sheet.Height - 10) * Pt)).Append(" re S\n");
                foreach (var item in SheetItems(sheet))
                {
                    if (item.Text.Length > 0)
                    {
                        listing.AppendLine(item.Kind + "\t" + item.Text);
                    }

                    if (item.Kind == "view" || item.Kind == "table")
                    {
                        content.Append(Num(item.X * Pt)).Append(' ').Append(Num(item.Y * Pt)).Append(' ')
                            .Append(Num(item.Width * Pt)).Append(' ').Append(Num(item.Height * Pt)).Append(" re S\n");
                    }
                    else if (item.Kind == "leader")
                    {
                        content.Append(Num(item.X * Pt)).Append(' ').Append(Num(item.Y * Pt)).Append(" m ")
                            .Append(Num((item.X + item.Width) * Pt)).Append(' ').Append(Num((item.Y + item.Height) * Pt)).Append(" l S\n");
                    }

                    if (item.Text.Length > 0)
                    {
                        content.Append("BT /F1 ").Append(Num(item.Size * Pt)).Append(" Tf ").Append(Num(item.X * Pt)).Append(' ')
                            .Append(Num(item.Y * Pt)).Append(" Td (").Append(PdfText(item.Text)).Append(") Tj ET\n");
                    }
                }

                if (!string.IsNullOrEmpty(watermark))
                {
                    content.Append("BT /F1 24 Tf 40 40 Td (").Append(PdfText(watermark)).Append(") Tj ET\n");
                }

                var stream = content.ToString();
                objects.Add("<< /Length " + stream.Length + " >>\nstream\n" + stream + "endstream");
                int contentId = objects.Count;
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Num(sheet.Length * Pt) + " " + Num(sheet.Height * Pt)
                    + "] /Resources << /Font << /F1 " + fontId + " 0 R >> >> /Contents " + contentId + " 0 R >>");
                pageIds.Add(objects.Count);
            }

            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", pageIds.Select(i => i + " 0 R")) + "] /Count " + pageIds.Count + " >>";
            objects.Add("<< /Title (" + PdfText(string.Join(", ", sheets.Select(s => s.Name))) + ") /Producer (NX stand-in) /Subject <"
                + Utf16Hex(listing.ToString()) + "> >>");
            int infoId = objects.Count;
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }

            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }

            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R /Info ").Append(infoId).Append(" 0 R >>\nstartxref\n")
                .Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(path, Encoding.GetEncoding(28591).GetBytes(pdf.ToString()));
        }

        /// <summary>Writes a DXF of the sheets (each sheet's items moved right of the one before): TEXT
        /// entities for the texts, polylines for the sheet border and the views' bounds.</summary>
        public static void WriteDxf(string path, IList<DrawingSheet> sheets, bool annotations, string revision)
        {
            // Only the sheet borders, the view and table bounds, leader lines and texts become
            // entities. NX's own DXF export also writes the geometry each view shows.
            var dxf = new StringBuilder();
            void Pair(int code, object value) => dxf.Append(code).Append('\n').Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append('\n');
            void Rect(double x, double y, double w, double h, string layer)
            {
                Pair(0, "LWPOLYLINE");
                Pair(8, layer);
                Pair(90, 4);
                Pair(70, 1);
                foreach (var p in new[] { new[] { x, y }, new[] { x + w, y }, new[] { x + w, y + h }, new[] { x, y + h } })
                {
                    Pair(10, p[0]);
                    Pair(20, p[1]);
                }
            }

            Pair(0, "SECTION");
            Pair(2, "HEADER");
            Pair(9, "$ACADVER");
            Pair(1, revision == "R2000" ? "AC1015" : "AC1018");
            Pair(0, "ENDSEC");
            Pair(0, "SECTION");
            Pair(2, "ENTITIES");
            double offset = 0;
            foreach (var sheet in sheets)
            {
                Rect(offset, 0, sheet.Length, sheet.Height, "SHEET");
                foreach (var item in SheetItems(sheet))
                {
                    if (item.Kind == "view" || item.Kind == "table")
                    {
                        Rect(offset + item.X, item.Y, item.Width, item.Height, item.Kind.ToUpperInvariant());
                    }
                    else if (item.Kind == "leader")
                    {
                        Pair(0, "LINE");
                        Pair(8, "LEADER");
                        Pair(10, offset + item.X);
                        Pair(20, item.Y);
                        Pair(11, offset + item.X + item.Width);
                        Pair(21, item.Y + item.Height);
                    }
                    else if (annotations && item.Text.Length > 0)
                    {
                        Pair(0, "TEXT");
                        Pair(8, item.Kind.ToUpperInvariant());
                        Pair(10, offset + item.X);
                        Pair(20, item.Y);
                        Pair(40, item.Size);
                        Pair(1, item.Text);
                    }
                }

                offset += sheet.Length + 20;
            }

            Pair(0, "ENDSEC");
            Pair(0, "EOF");
            File.WriteAllText(path, dxf.ToString(), new UTF8Encoding(false));
        }

        private static string Num(double v)
        {
            return Math.Round(v, 3).ToString(CultureInfo.InvariantCulture);
        }

        private static string PdfText(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (c == '(' || c == ')' || c == '\\')
                {
                    sb.Append('\\').Append(c);
                }
                else
                {
                    sb.Append(c < 32 || c > 255 ? '?' : c);
                }
            }

            return sb.ToString();
        }

        private static string Utf16Hex(string text)
        {
            var sb = new StringBuilder("FEFF");
            foreach (var b in Encoding.BigEndianUnicode.GetBytes(text))
            {
                sb.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }

            return sb.ToString();
        }
    }
}
