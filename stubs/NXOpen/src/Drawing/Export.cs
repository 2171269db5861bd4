// Stand-in for the NX host API: plotting and data exchange. The PDF, STEP, JT and DXF/DWG builders
// write the file they are given when committed (plain files of the stand-in: a PDF page per sheet with
// its views, notes and dimensions; STEP/JT/DXF text listing the bodies or the sheet's objects).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NXOpen.Drawings;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>The sheets a plot or print takes.</summary>
    public partial class PlotSourceBuilder
    {
        public DrawingSheet[] StandInSheets { get; private set; } = new DrawingSheet[0];

        public void SetSheets(NXObject[] sheets)
        {
            StandInSheets = (sheets ?? new NXObject[0]).OfType<DrawingSheet>().ToArray();
        }
    }

    /// <summary>Makes the plot and print builders of a part.</summary>
    public partial class PlotManager
    {
        private readonly Part owner;

        internal PlotManager(Part owner)
        {
            this.owner = owner;
        }

        public PrintPDFBuilder CreatePrintPdfbuilder()
        {
            return new PrintPDFBuilder(owner);
        }

        public PrintBuilder CreatePrintBuilder()
        {
            return new PrintBuilder(owner);
        }
    }

    /// <summary>Prints sheets to a PDF file: one page per sheet (the current sheet when none is set).</summary>
    public partial class PrintPDFBuilder : Builder
    {
        private readonly Part owner;

        internal PrintPDFBuilder(Part owner)
        {
            this.owner = owner;
        }

        public enum Color
        {
            BlackOnWhite,
            VectorBlackWhite,
            PartColors,
            LegacyColors
        }

        public enum Width
        {
            StandardWidths,
            Normal,
            SingleWidth,
            CustomThreeWidths
        }

        public enum SizeOption
        {
            ScaleFactor,
            ActualSize,
            A0,
            A1,
            A2,
            A3,
            A4
        }

        public double Scale { get; set; } = 1;

        public Color Colors { get; set; } = Color.BlackOnWhite;

        public Width Widths { get; set; } = Width.StandardWidths;

        public SizeOption Size { get; set; } = SizeOption.ScaleFactor;

        public double XDimension { get; set; }

        public double YDimension { get; set; }

        public bool RasterImages { get; set; }

        public string Watermark { get; set; } = string.Empty;

        public bool Append { get; set; }

        public string Filename { get; set; } = string.Empty;

        public PlotSourceBuilder SourceBuilder { get; } = new PlotSourceBuilder();

        /// <summary>
        /// NX lays out the PDF using Scale, Size, Colors, Widths, RasterImages and Append. This
        /// stub ignores them all and passes only the file name, the sheets and the watermark to the
        /// writer.
        /// </summary>
        protected override NXObject StandInCommit()
        {
            if (string.IsNullOrEmpty(Filename))
            {
                throw new NXException("PDF file name not set");
            }

            var sheets = SourceBuilder.StandInSheets.Length > 0 ? SourceBuilder.StandInSheets
                : new[] { owner.DrawingSheets.CurrentDrawingSheet }.Where(s => s != null).ToArray();
            if (sheets.Length == 0)
            {
                throw new NXException("No drawing sheet to print");
            }

            StandInDrawing.WritePdf(Filename, sheets, Watermark);
            return null;
        }
    }

    /// <summary>Prints sheets on a printer (the stand-in reports the print on standard output).</summary>
    public partial class PrintBuilder : Builder
    {
        private readonly Part owner;

        internal PrintBuilder(Part owner)
        {
            this.owner = owner;
        }

        public enum PaperSize
        {
            A4,
            A3,
            A2,
            A1,
            A0,
            Letter
        }

        public enum OrientationOption
        {
            Portrait,
            Landscape
        }

        public enum OutputOption
        {
            Wireframe,
            WireframeColor,
            WireframeBlackWhite,
            Shaded
        }

        public int Copies { get; set; } = 1;

        public double ThinWidth { get; set; } = 1;

        public double NormalWidth { get; set; } = 2;

        public double ThickWidth { get; set; } = 3;

        public bool RasterImages { get; set; }

        public string PrinterText { get; set; } = string.Empty;

        public PaperSize Paper { get; set; } = PaperSize.A4;

        public OrientationOption Orientation { get; set; } = OrientationOption.Landscape;

        public OutputOption Output { get; set; } = OutputOption.Wireframe;

        public PlotSourceBuilder SourceBuilder { get; } = new PlotSourceBuilder();

        /// <summary>
        /// NX sends the sheets to the printer named in PrinterText. This stub only writes one
        /// console line per sheet, ignores the width, raster and output settings, and prints
        /// nothing when no sheet was set.
        /// </summary>
        protected override NXObject StandInCommit()
        {
            foreach (var sheet in SourceBuilder.StandInSheets)
            {
                Console.WriteLine($"NX stand-in: printed sheet {sheet.Name} of {owner.Leaf} on '{PrinterText}' ({Paper}, {Orientation}, {Copies} copies)");
            }

            return null;
        }
    }

    /// <summary>The objects an export takes.</summary>
    public partial class ObjectSelector
    {
        private readonly List<NXObject> objects = new List<NXObject>();

        public bool Add(NXObject obj)
        {
            if (obj == null || objects.Contains(obj))
            {
                return false;
            }

            objects.Add(obj);
            return true;
        }

        public bool Add(NXObject[] objs)
        {
            return (objs ?? new NXObject[0]).Select(Add).ToList().Any(b => b);
        }

        public NXObject[] GetObjects()
        {
            return objects.ToArray();
        }
    }

    /// <summary>Makes the data exchange creators.</summary>
    public partial class DexManager
    {
        internal DexManager()
        {
        }

        public StepCreator CreateStepCreator()
        {
            return new StepCreator();
        }

        public DxfdwgCreator CreateDxfdwgCreator()
        {
            return new DxfdwgCreator();
        }
    }

    /// <summary>Makes the JT creator.</summary>
    public partial class PvtransManager
    {
        internal PvtransManager()
        {
        }

        public JtCreator CreateJtCreator()
        {
            return new JtCreator();
        }
    }

    /// <summary>Writes a STEP file of the bodies of a part file (or of the selected objects). The file
    /// is written under a temporary name and then renamed to the output file, as the exporter does.</summary>
    public partial class StepCreator : Builder
    {
        public enum ExportAsOption
        {
            Ap203,
            Ap214,
            Ap242
        }

        public enum ExportFromOption
        {
            DisplayPart,
            ExistingPart
        }

        public string InputFile { get; set; } = string.Empty;

        public string OutputFile { get; set; } = string.Empty;

        public string SettingsFile { get; set; } = string.Empty;

        public ExportAsOption ExportAs { get; set; } = ExportAsOption.Ap214;

        public ExportFromOption ExportFrom { get; set; } = ExportFromOption.ExistingPart;

        public string LayerMask { get; set; } = "1-256";

        public bool FileSaveFlag { get; set; }

        public bool ExportSelectedObjects { get; set; }

        public ObjectSelector ExportSelectionBlock { get; } = new ObjectSelector();

        protected override NXObject StandInCommit()
        {
            if (string.IsNullOrEmpty(OutputFile))
            {
                throw new NXException("STEP output file not set");
            }

            var bodies = ExportSelectedObjects
                ? ExportSelectionBlock.GetObjects().OfType<Body>().ToArray()
                : StandInDrawing.BodiesOf(ExportFrom == ExportFromOption.DisplayPart ? Session.GetSession().Parts.Display?.FullPath : InputFile, LayerMask);
            var schema = ExportAs == ExportAsOption.Ap203 ? "CONFIG_CONTROL_DESIGN" : ExportAs == ExportAsOption.Ap242 ? "AP242_MANAGED_MODEL_BASED_3D_ENGINEERING_MIM_LF" : "AUTOMOTIVE_DESIGN";
            var lines = new List<string>
            {
                "ISO-10303-21;",
                "HEADER;",
                "FILE_DESCRIPTION(('NX stand-in STEP export: one box a body'),'2;1');",
                $"FILE_NAME('{Path.GetFileName(OutputFile)}','{DateTime.Now:yyyy-MM-ddTHH:mm:ss}',(''),(''),'NX stand-in','','');",
                $"FILE_SCHEMA(('{schema}'));",
                "ENDSEC;",
                "DATA;"
            };
            int id = 1;
            // A real STEP export writes the full boundary geometry of each body. This stub writes
            // only a PRODUCT entity and the two corner points of the body's box for each body, and
            // it does not read SettingsFile.
            foreach (var b in bodies)
            {
                var name = StandInDrawing.StepText(b.JournalIdentifier);
                lines.Add($"#{id}=PRODUCT('{name}','{name}','',());");
                lines.Add($"#{id + 1}=CARTESIAN_POINT('min',({StandInDrawing.Xyz(b.StandInMin)}));");
                lines.Add($"#{id + 2}=CARTESIAN_POINT('max',({StandInDrawing.Xyz(b.StandInMax)}));");
                id += 3;
            }

            lines.Add("ENDSEC;");
            lines.Add("END-ISO-10303-21;");
            var full = Path.GetFullPath(OutputFile);
            var temp = Path.Combine(Path.GetDirectoryName(full), "~" + Guid.NewGuid().ToString("N") + ".stp.tmp");
            File.WriteAllLines(temp, lines);
            if (File.Exists(full))
            {
                File.Delete(full);
            }

            File.Move(temp, full);
            return null;
        }
    }

    /// <summary>Writes a JT file of the displayed part: a text listing its bodies.</summary>
    public partial class JtCreator : Builder
    {
        public enum FileStructure
        {
            Monolithic,
            SingleFile,
            PerPartFile
        }

        public enum PmiOption
        {
            None,
            Include,
            IncludePmiAndEmbedParts
        }

        public FileStructure JtfileStructure { get; set; } = FileStructure.Monolithic;

        public PmiOption IncludePmi { get; set; } = PmiOption.None;

        public string OutputJtFile { get; set; } = string.Empty;

        public string ConfigFile { get; set; } = string.Empty;

        protected override NXObject StandInCommit()
        {
            if (string.IsNullOrEmpty(OutputJtFile))
            {
                throw new NXException("JT output file not set");
            }

            var part = Session.GetSession().Parts.Display ?? throw new NXException("No displayed part");
            // NX writes JT as a binary format. This stub writes tab-separated text lines instead
            // and ignores JtfileStructure, IncludePmi and ConfigFile.
            var lines = new List<string> { "NX stand-in JT", "part\t" + part.FullPath };
            lines.AddRange(part.Bodies.Select(b => "body\t" + b.JournalIdentifier + "\tmin=" + StandInDrawing.Xyz(b.StandInMin) + "\tmax=" + StandInDrawing.Xyz(b.StandInMax)));
            File.WriteAllLines(OutputJtFile, lines);
            return null;
        }
    }

    /// <summary>Writes the sheets named in DrawingList of the input part as a DXF (or DWG) file: text
    /// entities for notes and dimensions, polylines for the sheet and view bounds.</summary>
    public partial class DxfdwgCreator : Builder
    {
        public enum AutoCADRevisionOptions
        {
            R2000,
            R2004,
            R2007,
            R2010,
            R2013,
            R2018
        }

        public enum ExportDataOption
        {
            Modeling,
            Drawing
        }

        public enum OutputFileTypeOption
        {
            Dxf,
            Dwg
        }

        /// <summary>Which kinds of objects go into the file.</summary>
        public partial class ObjectTypesBuilder
        {
            public bool Curves { get; set; }

            public bool Annotations { get; set; }

            public bool Structures { get; set; }
        }

        public bool ViewEditMode { get; set; }

        public bool FlattenAssembly { get; set; }

        public AutoCADRevisionOptions AutoCADRevision { get; set; } = AutoCADRevisionOptions.R2004;

        public ObjectTypesBuilder ObjectTypes { get; } = new ObjectTypesBuilder();

        public bool FileSaveFlag { get; set; }

        public ExportDataOption ExportData { get; set; } = ExportDataOption.Drawing;

        public OutputFileTypeOption OutputFileType { get; set; } = OutputFileTypeOption.Dwg;

        public string LayerMask { get; set; } = "1-256";

        public string SettingsFile { get; set; } = string.Empty;

        /// <summary>Sheet names, comma-separated.</summary>
        public string DrawingList { get; set; } = string.Empty;

        public string OutputFile { get; set; } = string.Empty;

        public string InputFile { get; set; } = string.Empty;

        protected override NXObject StandInCommit()
        {
            if (string.IsNullOrEmpty(OutputFile))
            {
                throw new NXException("DXF/DWG output file not set");
            }

            var names = DrawingList.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0).ToList();
            var part = StandInDrawing.PartOf(InputFile) as Part ?? Session.GetSession().Parts.Display;
            var sheets = part?.DrawingSheets.Where(s => names.Count == 0 || names.Contains(s.Name)).ToList() ?? new List<DrawingSheet>();
            // When Dwg is chosen, this stub still calls the DXF text writer, unlike NX, which
            // writes the binary DWG format. LayerMask, FlattenAssembly, SettingsFile and
            // ObjectTypes.Curves are also ignored here.
            StandInDrawing.WriteDxf(OutputFile, sheets, ObjectTypes.Annotations, AutoCADRevision.ToString());
            return null;
        }
    }

    public partial class Session
    {
        private DexManager dexManager;
        private PvtransManager pvtransManager;

        public DexManager DexManager => dexManager ?? (dexManager = new DexManager());

        public PvtransManager PvtransManager => pvtransManager ?? (pvtransManager = new PvtransManager());
    }
}
