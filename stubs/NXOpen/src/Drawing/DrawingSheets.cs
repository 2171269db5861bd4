// Stand-in for the NX host API: drawing sheets, their collections and the sheet builder.
// A sheet holds its drafting views and the annotations put on it (saved after it in the part file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.Drawings
{
    /// <summary>A drawing sheet: size, scale, projection angle, the template it came from, and the
    /// views and annotations on it.</summary>
    public partial class DrawingSheet : NXObject
    {
        private readonly List<NXObject> members = new List<NXObject>();

        /// <summary>Sheet height in sheet units (millimetres).</summary>
        public double Height { get; set; } = 210;

        /// <summary>Sheet length (width) in sheet units.</summary>
        public double Length { get; set; } = 297;

        public DrawingSheetBuilder.SheetUnits Units { get; set; } = DrawingSheetBuilder.SheetUnits.Metric;

        public double ScaleNumerator { get; set; } = 1;

        public double ScaleDenominator { get; set; } = 1;

        public DrawingSheetBuilder.SheetProjectionAngle ProjectionAngle { get; set; } = DrawingSheetBuilder.SheetProjectionAngle.First;

        /// <summary>The template part file the sheet was made from ("" for none).</summary>
        public string StandInTemplate { get; set; } = string.Empty;

        /// <summary>The views and annotations on the sheet, in creation order.</summary>
        public IEnumerable<NXObject> StandInMembers => members.Where(m => !m.StandInDeleted);

        /// <summary>Makes the sheet the current (shown) sheet of its part.</summary>
        public void Open()
        {
            if (OwningPart is Part part)
            {
                part.DrawingSheets.CurrentDrawingSheet = this;
            }
        }

        /// <summary>The drafting views on the sheet.</summary>
        public DraftingView[] GetDraftingViews()
        {
            return StandInMembers.OfType<DraftingView>().ToArray();
        }

        /// <summary>Puts a view or annotation on the sheet (it belongs to the sheet's part).</summary>
        public T StandInAddMember<T>(T member) where T : NXObject
        {
            member.StandInOwner = OwningPart;
            if (!members.Contains(member))
            {
                members.Add(member);
            }

            if (member is DraftingView view)
            {
                view.StandInSheet = this;
            }
            else if (member is Annotations.Annotation annotation)
            {
                annotation.StandInSheet = this;
            }

            return member;
        }

        /// <summary>Brings a model view onto the sheet as a base view at the sheet point given (the
        /// centre of the view), at the scale given. The view shows the bodies of the sheet's part
        /// that are on visible layers and not blanked.</summary>
        public BaseView StandInImportView(View modelView, double scale, Point3d center)
        {
            var part = OwningPart as Part;
            var views = part == null ? GetDraftingViews() : part.DraftingViews.ToArray();
            int number = 1 + views.Select(v => int.TryParse(v.Name.Substring(v.Name.LastIndexOf('@') + 1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
            var view = new BaseView(modelView.Name + "@" + number)
            {
                StandInModelView = modelView.Name,
                Matrix = modelView.Matrix,
            };
            view.SetScale(scale <= 0 ? 1 : scale);
            if (part != null)
            {
                view.Style.HiddenLines.HiddenlineFont = part.ViewPreferences.HiddenLines.Hiddenline ? part.ViewPreferences.HiddenLines.HiddenlineFont : NXOpen.Preferences.Font.Invisible;
            }

            StandInAddMember(view);
            view.StandInCapture();
            view.StandInMoveTo(center);
            return view;
        }

        public override NXObject[] StandInChildren()
        {
            return StandInMembers.ToArray();
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("height", Height);
            record.Set("length", Length);
            record.Set("units", Units.ToString());
            record.Set("scale", PartRecord.Num(ScaleNumerator) + ":" + PartRecord.Num(ScaleDenominator));
            record.Set("projection", ProjectionAngle.ToString());
            record.Set("template", StandInTemplate);
            if (OwningPart is Part part && part.DrawingSheets.CurrentDrawingSheet == this)
            {
                record.Set("current", true);
            }
        }
    }

    /// <summary>The sheet kind the sheet builder makes.</summary>
    [PartFileKind("sheet")]
    public partial class DraftingDrawingSheet : DrawingSheet
    {
        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var sheet = new DraftingDrawingSheet();
            var scale = record.Get("scale", "1:1").Split(':');
            sheet.Height = record.GetDouble("height", 210);
            sheet.Length = record.GetDouble("length", 297);
            Enum.TryParse(record.Get("units", "Metric"), out DrawingSheetBuilder.SheetUnits units);
            sheet.Units = units;
            Enum.TryParse(record.Get("projection", "First"), out DrawingSheetBuilder.SheetProjectionAngle angle);
            sheet.ProjectionAngle = angle;
            sheet.ScaleNumerator = double.TryParse(scale[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n) ? n : 1;
            sheet.ScaleDenominator = scale.Length > 1 && double.TryParse(scale[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 1;
            sheet.StandInTemplate = record.Get("template", string.Empty);
            Model.Add(part, sheet);
            if (record.GetBool("current") && part is Part p)
            {
                p.DrawingSheets.CurrentDrawingSheet = sheet;
            }

            return sheet;
        }
    }

    /// <summary>The sheets of a part and the one that is open.</summary>
    public partial class DrawingSheetCollection : IEnumerable<DrawingSheet>
    {
        private readonly Part owner;
        private DrawingSheet current;

        internal DrawingSheetCollection(Part owner)
        {
            this.owner = owner;
        }

        /// <summary>The open sheet (null when none is open).</summary>
        public DrawingSheet CurrentDrawingSheet
        {
            get => current == null || current.StandInDeleted ? null : current;
            internal set => current = value;
        }

        public IEnumerator<DrawingSheet> GetEnumerator()
        {
            return Model.ObjectsOf<DrawingSheet>(owner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public DrawingSheet[] ToArray()
        {
            return Model.ObjectsOf<DrawingSheet>(owner).ToArray();
        }

        public DrawingSheet FindObject(string journalIdentifier)
        {
            return Model.ObjectsOf<DrawingSheet>(owner).FirstOrDefault(s => s.JournalIdentifier == journalIdentifier)
                ?? throw new NXException("No sheet " + journalIdentifier);
        }

        /// <summary>A builder for a new sheet (null) or for editing a sheet.</summary>
        public DraftingDrawingSheetBuilder CreateDraftingDrawingSheetBuilder(DrawingSheet sheet)
        {
            return new DraftingDrawingSheetBuilder(owner, sheet as DraftingDrawingSheet);
        }
    }

    /// <summary>The drafting sheets of a part (the sheets the builder makes).</summary>
    public partial class DraftingDrawingSheetCollection : IEnumerable<DraftingDrawingSheet>
    {
        private readonly Part owner;

        internal DraftingDrawingSheetCollection(Part owner)
        {
            this.owner = owner;
        }

        public IEnumerator<DraftingDrawingSheet> GetEnumerator()
        {
            return Model.ObjectsOf<DraftingDrawingSheet>(owner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public DraftingDrawingSheetBuilder CreateDraftingDrawingSheetBuilder(DraftingDrawingSheet sheet)
        {
            return new DraftingDrawingSheetBuilder(owner, sheet);
        }
    }

    /// <summary>The options of a sheet builder.</summary>
    public partial class DrawingSheetBuilder : Builder
    {
        public enum SheetStandardMetricScale
        {
            S11,
            S12,
            S15,
            S21,
            S51,
            A0Metric,
            A1Metric,
            A2Metric,
            A3Metric,
            A4Metric
        }

        public enum SheetUnits
        {
            Metric,
            English
        }

        public enum SheetProjectionAngle
        {
            First,
            Third
        }
    }

    /// <summary>Makes a sheet (or edits one): name, scale, units, projection angle, and the template
    /// part whose sheet gives the size and whose sheet annotations (title block) are copied.</summary>
    public partial class DraftingDrawingSheetBuilder : DrawingSheetBuilder
    {
        private readonly Part owner;
        private readonly DraftingDrawingSheet sheet;

        internal DraftingDrawingSheetBuilder(Part owner, DraftingDrawingSheet sheet)
        {
            this.owner = owner;
            this.sheet = sheet;
            if (sheet != null)
            {
                Name = sheet.Name;
                ScaleNumerator = sheet.ScaleNumerator;
                ScaleDenominator = sheet.ScaleDenominator;
                Units = sheet.Units;
                ProjectionAngle = sheet.ProjectionAngle;
                Height = sheet.Height;
                Length = sheet.Length;
            }
        }

        public bool AutoStartViewCreation { get; set; }

        public SheetStandardMetricScale StandardMetricScale { get; set; } = SheetStandardMetricScale.S11;

        /// <summary>The template part file for a metric sheet.</summary>
        public string MetricSheetTemplateLocation { get; set; } = string.Empty;

        public double ScaleNumerator { get; set; } = 1;

        public double ScaleDenominator { get; set; } = 1;

        public SheetUnits Units { get; set; } = SheetUnits.Metric;

        public string Name { get; set; } = string.Empty;

        public double Height { get; set; } = 210;

        public double Length { get; set; } = 297;

        /// <summary>The projection angle: this enum, or any enum whose value 0 is the first angle and
        /// 1 the third (the callers hand over their own setting).</summary>
        public Enum ProjectionAngle { get; set; } = SheetProjectionAngle.First;

        protected override NXObject StandInCommit()
        {
            var target = sheet;
            if (target == null)
            {
                var template = string.Empty;
                if (!string.IsNullOrEmpty(MetricSheetTemplateLocation))
                {
                    if (!File.Exists(MetricSheetTemplateLocation))
                    {
                        throw new NXException(1020001, "Drawing template not found: " + MetricSheetTemplateLocation);
                    }

                    template = Path.GetFullPath(MetricSheetTemplateLocation);
                }

                target = Model.Add(owner, new DraftingDrawingSheet { StandInTemplate = template });
                StandInDrawing.CopyTemplate(target, template, this);
            }
            else
            {
                target.Height = Height;
                target.Length = Length;
            }

            target.SetName(Name);
            target.ScaleNumerator = ScaleNumerator;
            target.ScaleDenominator = ScaleDenominator;
            target.Units = Units;
            target.ProjectionAngle = Convert.ToInt32(ProjectionAngle) == 1 ? SheetProjectionAngle.Third : SheetProjectionAngle.First;
            target.Open();
            return target;
        }
    }
}
