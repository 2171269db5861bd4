// Stand-in for the NX host API: annotations on a drawing sheet (notes, leaders, dimensions, ordinate
// origins and margins, images). Each keeps what was set, and dimensions their measured value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen.Drawings;
using NXOpen.StandIn;

namespace NXOpen.Annotations
{
    public enum DecimalPointCharacter
    {
        Period,
        Dot = Period,
        Comma
    }

    public enum OrdinateDoglegCreationOption
    {
        No,
        Yes,
        Vertical,
        Smart,
        Left
    }

    public enum ToleranceType
    {
        None,
        Basic,
        Symmetrical,
        LimitOneLine,
        LimitTwoLines,
        BilateralOneLine,
        BilateralTwoLines,
        UnilateralAbove,
        UnilateralBelow
    }

    public enum LeaderSide
    {
        Left,
        Right,
        Inferred
    }

    public enum LineWidth
    {
        Thin,
        Normal,
        Thick,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine
    }

    /// <summary>Something placed on a sheet (or on a view of it): its origin is a sheet point.</summary>
    public partial class Annotation : DisplayableObject
    {
        /// <summary>An annotation has a colour of its own from the start (so that it is saved with its sheet).</summary>
        public Annotation()
        {
            Color = StandInDefaultColor;
        }

        /// <summary>The sheet it is on (null when the part had no open sheet).</summary>
        public DrawingSheet StandInSheet { get; internal set; }

        /// <summary>The view it belongs to (null for a sheet annotation).</summary>
        public DraftingView StandInView { get; set; }

        /// <summary>Where it stands on the sheet.</summary>
        public Point3d AnnotationOrigin { get; set; }

        /// <summary>Puts a new annotation on the view's sheet, else on the part's open sheet, else in the part.</summary>
        public static T StandInPlace<T>(T annotation, BasePart part, DraftingView view) where T : Annotation
        {
            annotation.StandInView = view;
            var sheet = view?.StandInSheet ?? (part as Part)?.DrawingSheets.CurrentDrawingSheet;
            if (sheet != null)
            {
                sheet.StandInAddMember(annotation);
            }
            else
            {
                Model.Add(part, annotation);
            }

            if (part is Part p)
            {
                annotation.Layer = p.Layers.WorkLayer;
            }

            return annotation;
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObject("sheet", StandInSheet);
            if (StandInView != null)
            {
                record.SetObject("view", StandInView);
            }

            record.SetPoint("origin", AnnotationOrigin);
        }

        /// <summary>Reads the common fields of a loaded annotation and puts it on its sheet.</summary>
        protected static T StandInLoadAnnotation<T>(T annotation, PartRecord record) where T : Annotation
        {
            annotation.StandInView = record.GetObject("view") as DraftingView;
            annotation.AnnotationOrigin = record.GetPoint("origin");
            (record.GetObject("sheet") as DrawingSheet)?.StandInAddMember(annotation);
            return annotation;
        }

        /// <summary>The model point an object stands for: a point's coordinates, the centre of a body,
        /// face or edge.</summary>
        public static Point3d StandInPointOf(NXObject obj)
        {
            switch (obj)
            {
                case Point point: return point.Coordinates;
                case Face face: return face.StandInCenter;
                case Edge edge: return Vec.Mid(edge.StandInStart, edge.StandInEnd);
                case Body body: return Vec.Mid(body.StandInMin, body.StandInMax);
                case CoordinateSystem csys: return csys.Origin;
                default: return new Point3d();
            }
        }
    }

    /// <summary>One leader of a note: the object it points at, in which view, and the arrow point.</summary>
    public partial class StandInLeader
    {
        public NXObject Object { get; set; }

        public View View { get; set; }

        public Point3d Point { get; set; }

        public LeaderSide Side { get; set; } = LeaderSide.Inferred;

        public LeaderData.ArrowheadType Arrowhead { get; set; } = LeaderData.ArrowheadType.FilledArrow;
    }

    /// <summary>A note: lines of text at an origin, with its lettering and any leaders.</summary>
    [PartFileKind("note")]
    public partial class Note : Annotation
    {
        private string[] text = new string[0];

        public List<StandInLeader> StandInLeaders { get; } = new List<StandInLeader>();

        public OriginBuilder.AlignmentPosition StandInAnchor { get; set; } = OriginBuilder.AlignmentPosition.MidCenter;

        public double StandInTextSize { get; set; }

        public double StandInAspectRatio { get; set; }

        public string StandInFont { get; set; } = string.Empty;

        public int StandInTextColor { get; set; }

        public string[] GetText()
        {
            return (string[])text.Clone();
        }

        public void SetText(string[] lines)
        {
            text = (lines ?? new string[0]).Select(l => l ?? string.Empty).ToArray();
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("text", string.Join("\n", text));
            record.Set("anchor", StandInAnchor.ToString());
            record.Set("size", StandInTextSize);
            record.Set("aspect", StandInAspectRatio);
            record.Set("font", StandInFont);
            record.Set("textcolor", StandInTextColor);
            for (int i = 0; i < StandInLeaders.Count; i++)
            {
                var l = StandInLeaders[i];
                record.SetObject("leader" + i + ".object", l.Object);
                record.SetObject("leader" + i + ".view", l.View);
                record.SetPoint("leader" + i + ".point", l.Point);
                record.Set("leader" + i + ".side", l.Side.ToString());
            }
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var note = new Note();
            note.SetText(record.Get("text", string.Empty).Split('\n'));
            Enum.TryParse(record.Get("anchor", "MidCenter"), out OriginBuilder.AlignmentPosition anchor);
            note.StandInAnchor = anchor;
            note.StandInTextSize = record.GetDouble("size");
            note.StandInAspectRatio = record.GetDouble("aspect");
            note.StandInFont = record.Get("font", string.Empty);
            note.StandInTextColor = record.GetInt("textcolor");
            for (int i = 0; record.Has("leader" + i + ".point"); i++)
            {
                Enum.TryParse(record.Get("leader" + i + ".side", "Inferred"), out LeaderSide side);
                note.StandInLeaders.Add(new StandInLeader
                {
                    Object = record.GetObject("leader" + i + ".object"),
                    View = record.GetObject("leader" + i + ".view") as View,
                    Point = record.GetPoint("leader" + i + ".point"),
                    Side = side
                });
            }

            return StandInLoadAnnotation(note, record);
        }
    }

    /// <summary>A dimension: the objects it measures, its measured value (ComputedSize), the decimal
    /// places it shows and the text appended before and after the value.</summary>
    public abstract partial class Dimension : Annotation
    {
        /// <summary>The objects measured.</summary>
        public NXObject[] StandInAssociated { get; set; } = new NXObject[0];

        /// <summary>The measured model points (taken when the dimension was made).</summary>
        public Point3d[] StandInPoints { get; set; } = new Point3d[0];

        public double ComputedSize { get; set; }

        private int? decimals;

        /// <summary>Decimal places shown: as set, else the part's dimension precision preference.</summary>
        public int StandInDecimals
        {
            get => decimals ?? ((OwningPart as Part)?.StandInDraftingPreferences.DimensionValuePrecision ?? 2);
            set => decimals = value;
        }

        public string[] StandInTextBefore { get; set; } = new string[0];

        public string[] StandInTextAfter { get; set; } = new string[0];

        /// <summary>The value as the dimension shows it, with the appended texts.</summary>
        public string StandInText
        {
            get
            {
                var prefs = (OwningPart as Part)?.StandInDraftingPreferences;
                var value = Math.Round(ComputedSize, StandInDecimals).ToString("F" + Math.Max(0, StandInDecimals), CultureInfo.InvariantCulture);
                if (prefs != null && !prefs.DisplayTrailingZeros && value.Contains("."))
                {
                    value = value.TrimEnd('0').TrimEnd('.');
                }

                if (prefs != null && prefs.DecimalPointCharacter == DecimalPointCharacter.Comma)
                {
                    value = value.Replace('.', ',');
                }

                return string.Join(" ", StandInTextBefore.Concat(new[] { value }).Concat(StandInTextAfter).Where(s => s.Length > 0));
            }
        }

        /// <summary>Measures the points again (the value is kept as measured).</summary>
        public abstract void StandInMeasure();

        /// <summary>The model vector from one point to another in the view's axes (absolute axes without a view).</summary>
        protected Vector3d InView(Point3d from, Point3d to)
        {
            var d = Vec.Sub(to, from);
            return StandInView == null ? d : StandInView.StandInToView(d);
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("value", ComputedSize);
            record.Set("decimals", StandInDecimals);
            record.Set("text", StandInText);
            record.Set("before", string.Join("\n", StandInTextBefore));
            record.Set("after", string.Join("\n", StandInTextAfter));
            record.SetObjects("objects", StandInAssociated.Where(o => o != null).Cast<TaggedObject>());
            record.Set("points", string.Join(";", StandInPoints.Select(p => PartRecord.Num(p.X) + "," + PartRecord.Num(p.Y) + "," + PartRecord.Num(p.Z))));
        }

        /// <summary>Reads the common dimension fields.</summary>
        protected static T StandInLoadDimension<T>(T dim, PartRecord record) where T : Dimension
        {
            dim.ComputedSize = record.GetDouble("value");
            dim.StandInDecimals = record.GetInt("decimals", 2);
            dim.StandInTextBefore = Lines(record.Get("before"));
            dim.StandInTextAfter = Lines(record.Get("after"));
            dim.StandInAssociated = record.GetObjects("objects");
            dim.StandInPoints = (record.Get("points") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => Answers.ParsePoint(s)).ToArray();
            return StandInLoadAnnotation(dim, record);
        }

        private static string[] Lines(string text)
        {
            return string.IsNullOrEmpty(text) ? new string[0] : text.Split('\n');
        }
    }

    /// <summary>The distance between two points along the view's X axis.</summary>
    [PartFileKind("dim.horizontal")]
    public partial class HorizontalDimension : Dimension
    {
        public override void StandInMeasure()
        {
            ComputedSize = StandInPoints.Length < 2 ? 0 : Math.Abs(InView(StandInPoints[0], StandInPoints[1]).X);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadDimension(new HorizontalDimension(), record);
        }
    }

    /// <summary>The distance between two points along the view's Y axis.</summary>
    [PartFileKind("dim.vertical")]
    public partial class VerticalDimension : Dimension
    {
        public override void StandInMeasure()
        {
            ComputedSize = StandInPoints.Length < 2 ? 0 : Math.Abs(InView(StandInPoints[0], StandInPoints[1]).Y);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return StandInLoadDimension(new VerticalDimension(), record);
        }
    }

    /// <summary>The origin the ordinate dimensions of a view measure from.</summary>
    [PartFileKind("ordinate.origin")]
    public partial class OrdinateOrigin : Annotation
    {
        public NXObject StandInObject { get; set; }

        /// <summary>The model point of the origin.</summary>
        public Point3d StandInPoint { get; set; }

        public string StandInText { get; set; } = string.Empty;

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObject("object", StandInObject);
            record.SetPoint("point", StandInPoint);
            record.Set("text", StandInText);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var origin = new OrdinateOrigin
            {
                StandInObject = record.GetObject("object"),
                StandInPoint = record.GetPoint("point"),
                StandInText = record.Get("text", string.Empty)
            };
            return StandInLoadAnnotation(origin, record);
        }
    }

    /// <summary>The line along which ordinate dimensions of one direction line up.</summary>
    [PartFileKind("ordinate.margin")]
    public partial class OrdinateMargin : Annotation
    {
        /// <summary>True for the margin of horizontal (X) ordinates.</summary>
        public bool StandInHorizontal { get; set; }

        public OrdinateOrigin StandInOrigin { get; set; }

        /// <summary>The margin's two sheet points.</summary>
        public Point3d StandInStart { get; set; }

        public Point3d StandInEnd { get; set; }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("horizontal", StandInHorizontal);
            record.SetObject("ordorigin", StandInOrigin);
            record.SetPoint("start", StandInStart);
            record.SetPoint("end", StandInEnd);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var margin = new OrdinateMargin
            {
                StandInHorizontal = record.GetBool("horizontal"),
                StandInOrigin = record.GetObject("ordorigin") as OrdinateOrigin,
                StandInStart = record.GetPoint("start"),
                StandInEnd = record.GetPoint("end")
            };
            return StandInLoadAnnotation(margin, record);
        }
    }

    /// <summary>An ordinate dimension: the distance of a point from the ordinate origin along the
    /// view's X axis (horizontal) or Y axis (vertical).</summary>
    [PartFileKind("dim.ordinate")]
    public partial class OrdinateDimension : Dimension
    {
        public bool StandInHorizontal { get; set; }

        public OrdinateMargin StandInMargin { get; set; }

        public OrdinateOrigin StandInOrigin => StandInMargin?.StandInOrigin;

        /// <summary>The dogleg angle in degrees (0 for none).</summary>
        public double StandInDoglegAngle { get; set; }

        public override void StandInMeasure()
        {
            if (StandInPoints.Length < 1)
            {
                ComputedSize = 0;
                return;
            }

            var d = InView(StandInOrigin?.StandInPoint ?? new Point3d(), StandInPoints[0]);
            ComputedSize = Math.Abs(StandInHorizontal ? d.X : d.Y);
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("horizontal", StandInHorizontal);
            record.SetObject("margin", StandInMargin);
            record.Set("dogleg", StandInDoglegAngle);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var dim = new OrdinateDimension
            {
                StandInHorizontal = record.GetBool("horizontal"),
                StandInMargin = record.GetObject("margin") as OrdinateMargin,
                StandInDoglegAngle = record.GetDouble("dogleg")
            };
            return StandInLoadDimension(dim, record);
        }
    }

    /// <summary>A picture put on a sheet from an image file.</summary>
    [PartFileKind("image")]
    public partial class DraftingImage : Annotation
    {
        /// <summary>The image file it was made from.</summary>
        public string StandInFile { get; set; } = string.Empty;

        /// <summary>The image's bytes (PNG, JPEG ...), read when it was made.</summary>
        public byte[] StandInData { get; set; } = new byte[0];

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("file", StandInFile);
            record.Set("data", Convert.ToBase64String(StandInData));
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var image = new DraftingImage { StandInFile = record.Get("file", string.Empty) };
            try
            {
                image.StandInData = Convert.FromBase64String(record.Get("data", string.Empty));
            }
            catch (FormatException)
            {
            }

            return StandInLoadAnnotation(image, record);
        }
    }
}
