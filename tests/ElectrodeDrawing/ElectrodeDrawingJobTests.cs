using System.IO;
using System.Linq;
using Tests.Support;
using Xunit;

namespace Tests.ElectrodeDrawing
{
    /// <summary>
    /// The drawing jobs through NxHost on a mould part with two electrode bodies (layer mode):
    /// electrode drawing, export PDF and export.
    /// </summary>
    public class ElectrodeDrawingJobTests
    {
        private const string Part = "ElectrodeDrawing/M001-P01.prt";
        private static readonly string[] Ids = { "M001-P01-E01", "M001-P01-E02" };

        /// <summary>The settings keep electrodes as bodies on layers, as the sample part has them.</summary>
        private static void LayerMode(string folder)
        {
            string config = Path.Combine(folder, "application", "SystemConfig.xml");
            File.WriteAllText(config, File.ReadAllText(config).Replace(
                "<ElectrodeManagementType>Component<", "<ElectrodeManagementType>Layer<"));
        }

        private static string FileOf(NxHostRun run, string name)
        {
            return Directory.GetFiles(run.Folder, name, SearchOption.AllDirectories).SingleOrDefault();
        }

        [Fact]
        public void DrawingLeavesASheetPerElectrodeAndItsCoordinateBill()
        {
            var run = NxHostRun.Start(Part, "Mt_Electrode_Drawing", prepare: LayerMode);

            Assert.Equal(2, run.Saved.Of("sheet").Count());
            foreach (var id in Ids)
            {
                var sheet = run.Saved.Of("sheet").Single(s => PartFile.Get(s, "Electorde_ID") == id);
                var kinds = run.Saved.Objects.Where(o => PartFile.Get(o, "sheet") == sheet["id"]).Select(o => o["kind"]).ToList();
                Assert.Equal(7, kinds.Count(k => k == "baseview"));
                Assert.Contains("dim.ordinate", kinds);
                Assert.Contains(run.Saved.Objects, o => PartFile.Get(o, "sheet") == sheet["id"] && PartFile.Get(o, "text") == id);
                Assert.Contains("<PoleId>" + id + "</PoleId>", File.ReadAllText(FileOf(run, id + ".xml")));
            }
        }

        [Fact]
        public void ExportPdfWritesAPdfPerSheetIntoTheBill()
        {
            var run = NxHostRun.Start(Part, "Mt_Electrode_Drawing,Mt_Electrode_Export_PDF", "ElectrodeDrawingDialog.toggleExportPDF=false", LayerMode);

            foreach (var sheet in run.Saved.Of("sheet"))
            {
                string pdf = sheet["name"] + ".pdf";
                Assert.StartsWith("%PDF", File.ReadAllText(FileOf(run, pdf)));
                Assert.Contains("<FileName>" + pdf + "</FileName>", File.ReadAllText(FileOf(run, PartFile.Get(sheet, "Electorde_ID") + ".xml")));
            }
        }

        [Fact]
        public void ExportWritesThePartAndFilesPerElectrode()
        {
            var run = NxHostRun.Start(Part, "Mt_Electrode_Export", prepare: LayerMode);

            foreach (var id in Ids)
            {
                var part = new PartFile(FileOf(run, id + ".prt"));
                Assert.Contains(part.Of("body"), b => PartFile.Get(b, "Electorde_ID") == id);
                string files = File.ReadAllText(FileOf(run, id + ".mtp"));
                foreach (var file in new[] { id + ".prt", id + ".stp", id + ".JT", id + ".png" })
                {
                    Assert.Contains("<FileName>" + file + "</FileName>", files);
                }
            }
        }

        [Fact]
        public void DrawingTakesTheDatumFaceThatCreateBaseMarks()
        {
            var run = NxHostRun.Start("ElectrodeBase/M002-P05.prt", "Mt_Electrode_Create_Base,Mt_Electrode_Drawing", "Select=SHAPE\nCreateElectrodeBaseDialog=Ok\n", LayerMode);

            var sheet = run.Saved.Of("sheet").Single();
            Assert.Equal("M002-P05-E01", PartFile.Get(sheet, "Electorde_ID"));
            Assert.Contains(run.Saved.Objects, o => o["kind"] == "dim.ordinate" && PartFile.Get(o, "sheet") == sheet["id"]);
            // A vertical electrode: Standard, its table without a start-point row.
            Assert.Contains("<ClampingDirection>Standard</ClampingDirection>", File.ReadAllText(FileOf(run, "M002-P05-E01.xml")));
            Assert.DoesNotContain(run.Saved.Of("note"), n => PartFile.Get(n, "sheet") == sheet["id"] && PartFile.Get(n, "text") == "Start Point");
        }

        [Fact]
        public void DrawingWithNoElectrodeShowsTheMessage()
        {
            var run = NxHostRun.Start("M001-P01.prt", "Mt_Electrode_Drawing");

            Assert.Contains("Please select electrodes", run.Output);
            Assert.Empty(run.Saved.Of("sheet"));
        }
    }
}
