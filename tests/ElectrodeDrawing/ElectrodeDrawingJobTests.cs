using System.Collections.Generic;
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

        /// <summary>The steel part beside the component-mode assembly K207-C03-ASM, which names it.</summary>
        private static void CopySteel(string folder)
        {
            File.Copy(Path.Combine(NxHostRun.Root, "tests", "Data", "ElectrodeDrawing", "K207-C03-STEEL.prt"), Path.Combine(folder, "work", "K207-C03-STEEL.prt"));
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
        public void DrawingKeepsTheSymmetryBoxAfterTheAngleDimensionFace()
        {
            // Symmetry on the WORKPIECE's +X face (#1015, x = 120), then the angle-dimension dialog OKed.
            var run = NxHostRun.Start(Part, "Mt_Electrode_Drawing",
                "ElectrodeDrawingDialog.tree_control0=select M001-P01-E01\nElectrodeDrawingDialog.buttonPlaneOfSymmety=click\n" +
                "CreateBoxByFaceDialog.selectionSymmetry=#1015\nCreateBoxByFaceDialog=Ok\n" +
                "ElectrodeDrawingDialog.buttonSpecifyAngleDimensions=click\nCreateBoxByFaceDialog=Ok\nElectrodeDrawingDialog=Ok\n", LayerMode);

            // The workpiece box is the symmetry face's (x 120..120), not the whole part's (x 0..120).
            Assert.Contains(run.Saved.Of("point"), p => PartFile.Get(p, "at") == "120,0,40");
        }

        [Fact]
        public void DrawingWithTheBottomZSettingRemarksTheWorkpiecesBottomHeight()
        {
            // The title block's Z remark label is added to the settings; BOT (1) is chosen in the workpiece setting.
            var run = NxHostRun.Start(Part, "Mt_Electrode_Drawing",
                "ElectrodeDrawingDialog.tree_control0=select M001-P01-E01\nElectrodeDrawingDialog.buttonWorkpieceRemark=click\n" +
                "WorkpieceSettingRemarkDialog.enumRemarkZ=1\nWorkpieceSettingRemarkDialog=Ok\nElectrodeDrawingDialog=Ok\n", folder =>
                {
                    LayerMode(folder);
                    string config = Path.Combine(folder, "application", "SystemConfig.xml");
                    File.WriteAllText(config, File.ReadAllText(config).Replace("</ViewLabels>", "<ViewLable><AlignmentPosition>MiddleLeft</AlignmentPosition>" +
                        "<FontName>blockfont</FontName><FontSize>3.5</FontSize><GeneralTextAspectRatio>1</GeneralTextAspectRatio><LabelPositionX>300</LabelPositionX>" +
                        "<LabelPositionY>40</LabelPositionY><Name></Name><ViewLableType>图框备注Z</ViewLableType></ViewLable></ViewLabels>"));
                });

            // The WORKPIECE spans z 0..40: its bottom is 0, on each electrode's sheet.
            Assert.Equal(new[] { "底面=0.000", "底面=0.000" }, run.Saved.Of("note").Select(n => PartFile.Get(n, "text")).Where(t => t.StartsWith("底面")));
        }

        /// <summary>Layer mode, with the part's text changed before the run (pairs of old and new text).</summary>
        private static System.Action<string> LayerModeWith(params string[] fromTo)
        {
            return folder =>
            {
                LayerMode(folder);
                string part = Path.Combine(folder, "work", "M001-P01.prt");
                string text = File.ReadAllText(part);
                for (int i = 0; i < fromTo.Length; i += 2)
                {
                    text = text.Replace(fromTo[i], fromTo[i + 1]);
                }
                File.WriteAllText(part, text);
            };
        }

        [Fact]
        public void DrawingOfAnElectrodeWhoseDatumPlaneHasAnotherMarkStillMakesItsSheet()
        {
            var run = NxHostRun.Start(Part, "Mt_Electrode_Drawing", prepare: LayerModeWith("1057\t@Integer:Pritarix:DatumPlanFlag", "1057\t@Integer:Pritarix:Plane_2Dcoordinate"));

            Assert.Equal(Ids, run.Saved.Of("sheet").Select(s => PartFile.Get(s, "Electorde_ID")));
        }

        [Fact]
        public void DrawingOfASheetWithAnUnmarkedBodyOfTheSameElectrodeShowsTheMarkedOne()
        {
            // E02's body becomes a second body of E01 on E01's layer, without its datum plane mark.
            var run = NxHostRun.Start(Part, "Mt_Electrode_Drawing", prepare: LayerModeWith("1057\t@Integer:Pritarix:DatumPlanFlag=1\t", "1057\t",
                Ids[1], Ids[0], "layer=12", "layer=11"));

            var sheet = run.Saved.Of("sheet").Single();
            Assert.Equal("1032", run.Saved.Of("baseview").Single(v => v["sheet"] == sheet["id"] && v["name"].StartsWith("ElectrodeTopView"))["bodies"]);
        }

        /// <summary>Two electrodes from create base on one layer (layer mode: bodies of the part; component
        /// mode: components of the assembly K207-C03-ASM, its steel a component): a sheet each, every
        /// view of which shows that electrode, its electrode views that electrode alone.</summary>
        [Theory]
        [InlineData("ElectrodeBase/M002-P05.prt", "SHAPE", "NS", true)]
        [InlineData("ElectrodeDrawing/K207-C03-ASM.prt", "RIB_A", "BOSS_B", false)]
        public void DrawingTakesTheDatumFaceThatCreateBaseMarks_AndShowsEachElectrodeInItsOwnSheet(string part, string first, string second, bool layerMode)
        {
            var run = NxHostRun.Start(part, "Mt_Electrode_Create_Base,Mt_Electrode_Drawing",
                $"Select={first}\nCreateElectrodeBaseDialog=Ok\nSelect={second}\nCreateElectrodeBaseDialog.integerLayer=101\nCreateElectrodeBaseDialog=Ok\nSelect=\n",
                layerMode ? LayerMode : (System.Action<string>)CopySteel);

            string mould = Path.GetFileNameWithoutExtension(part).Replace("-ASM", string.Empty);
            var sheets = run.Saved.Of("sheet").ToList();
            Assert.Equal(new[] { mould + "-E01", mould + "-E02" }, sheets.Select(s => PartFile.Get(s, "Electorde_ID")));
            var shown = new List<string[]>();
            foreach (var sheet in sheets)
            {
                Assert.Contains(run.Saved.Objects, o => o["kind"] == "dim.ordinate" && PartFile.Get(o, "sheet") == sheet["id"]);
                // A vertical electrode: Standard, its table without a start-point row.
                Assert.Contains("<ClampingDirection>Standard</ClampingDirection>", File.ReadAllText(FileOf(run, PartFile.Get(sheet, "Electorde_ID") + ".xml")));
                Assert.DoesNotContain(run.Saved.Of("note"), n => PartFile.Get(n, "sheet") == sheet["id"] && PartFile.Get(n, "text") == "Start Point");
                var views = run.Saved.Of("baseview").Where(v => v["sheet"] == sheet["id"]).ToList();
                var own = views.Where(v => v["name"].StartsWith("Electrode")).Select(v => v["bodies"]).Distinct().Single().Split(',');
                Assert.All(views, v => Assert.Empty(own.Except(v["bodies"].Split(','))));
                shown.Add(own);
            }

            Assert.All(shown, bodies => Assert.NotEqual(string.Empty, bodies[0]));
            Assert.Empty(shown[0].Intersect(shown[1]));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DrawingWithNoElectrodeShowsTheMessage(bool layerMode)
        {
            // Component mode: the part has no assembly (no sheet list); layer mode: an empty one.
            var run = NxHostRun.Start("M001-P01.prt", "Mt_Electrode_Drawing", prepare: layerMode ? LayerMode : (System.Action<string>)null);

            Assert.Contains("Please select electrodes", run.Output);
            Assert.Empty(run.Saved.Of("sheet"));
        }
    }
}
