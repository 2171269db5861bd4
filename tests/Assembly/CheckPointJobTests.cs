/*
 * Runs the electrode check-point jobs through the shared Run helper of ProjectJobTests and checks
 * the .cpt file that each job writes beside the part in work/. Points turns that XML file into a
 * lookup from each list element's local name to its point elements, so tests can count points per
 * list and read their PointId values. The tests cover one electrode part with the dialog answered
 * Ok, a part without electrode properties, and the batch job run both on an assembly and on part
 * files chosen in its dialog.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static Tests.Assembly.ProjectJobTests;

namespace Tests.Assembly
{
    /// <summary>The check-point jobs on an electrode part (base 40x40 over a 20x20 shape): one part with the
    /// dialog, the electrode parts of an assembly in a batch.</summary>
    public class CheckPointJobTests
    {
        /// <summary>The saved check points of a part file's .cpt, by list name.</summary>
        private static ILookup<string, XElement> Points(string folder, string part)
        {
            var file = XDocument.Load(Path.Combine(folder, "work", part + ".cpt"));
            // Each root child is a list; (list, point) pairs are flattened and keyed by the list's
            // local name, so asking for a list the file lacks gives an empty sequence rather than
            // throwing.
            return file.Root.Elements().SelectMany(list => list.Elements().Select(p => (list, p))).ToLookup(x => x.list.Name.LocalName, x => x.p);
        }

        [Fact]
        public void CheckDataSavesTheNumberedPointsBesideThePart()
        {
            // The answers text holds one key=value line per dialog response; here the check-point
            // dialog is simply answered Ok.
            var run = Run("M001-E1.prt", "Mt_Electrode_Check_Data", "ElectrodeCheckPointDialog=Ok\n");

            var points = Points(run.Folder, "M001-E1");
            Assert.Equal(4, points["DatumPlanePoints"].Count());
            Assert.Equal(4, points["DatumSidePoints"].Count());
            Assert.NotEmpty(points["ShapePoints"]);
            // The sorted PointIds across all lists must be exactly 1..N, where N is the total
            // count: for example, 4 plane, 4 side and 6 shape points must be numbered 1 to 14,
            // with no gap and no repeat.
            Assert.Equal(Enumerable.Range(1, points.Sum(g => g.Count())), points.SelectMany(g => g).Select(p => (int)p.Elements().Single(e => e.Name.LocalName == "PointId")).OrderBy(i => i));
            // The points go only to the .cpt file; no point object is saved into the part itself.
            Assert.Empty(run.Saved.Of("point"));
        }

        [Fact]
        public void CheckDataOnAnElectrodeFromCreateBaseFindsItsDatumPlaneBesideTheShapeAndLeavesOutTheCamCopy()
        {
            // The electrode part create base made of M002-P05's SHAPE: one body, the base under the shape,
            // DatumFace on the base's face beside the shape; its CAM copy (turned) is left out.
            var run = Run("M002-P05-E01.prt", "Mt_Electrode_Check_Data", "ElectrodeCheckPointDialog=Ok\n");

            var points = Points(run.Folder, "M002-P05-E01");
            Assert.Equal(4, points["DatumPlanePoints"].Count());
            Assert.Equal(4, points["DatumSidePoints"].Count());
            Assert.Equal(9, points["ShapePoints"].Count());
        }

        [Fact]
        public void CheckDataOnAPartWithoutElectrodeShowsItsMessage()
        {
            // No answers are given, because the job stops at its message.
            var run = Run("M001-CORE.prt", "Mt_Electrode_Check_Data", string.Empty);

            Assert.Contains("No electrode properties", run.Output);
            // No .cpt is written for a part without electrode properties.
            Assert.False(File.Exists(Path.Combine(run.Folder, "work", "M001-CORE.cpt")));
        }

        [Fact]
        public void BatchCheckPointChecksTheAssemblysElectrodePartsAndListsTheOutcome()
        {
            var run = Run("M001-TOP.prt", "Mt_Electorde_Batch_Check_Point", "ElectordeBatchCheckPointDialog=Ok\n");

            Assert.Contains("M001-E1: Saved points 14", run.Output);
            // Carriage returns are removed so that the two-line message matches whichever newline
            // the output used.
            Assert.Contains("M001-EA\nElectrode entity cannot be obtained", run.Output.Replace("\r", string.Empty));
            // The file must hold as many points as the batch output reported for M001-E1.
            Assert.Equal(14, Points(run.Folder, "M001-E1").Sum(g => g.Count()));
            Assert.Equal("TopAssembly", Attribute(run.Saved, "Object_Type"));
        }

        [Fact]
        public void BatchCheckPointTakesTheChosenPartFiles()
        {
            // The answer lines are joined with "\n": click Add Part, answer the file dialog, then
            // set the stylus and the two tolerance fields.
            var run = Run("M001-P01.prt", "Mt_Electorde_Batch_Check_Point", string.Join("\n", "ElectordeBatchCheckPointDialog.buttonAddPart=click", "FileDialog=M001-E1.prt",
                "ElectordeBatchCheckPointDialog.enumCheckHeadName=PTH80", "ElectordeBatchCheckPointDialog.doubleUpperTolerance=0.07", "ElectordeBatchCheckPointDialog.doubleLowerTolerance=-0.06"));

            Assert.Contains("M001-E1: Saved points", run.Output);
            // The root children are keyed by local name; ToDictionary throws if a name repeats, so
            // each setting must appear once.
            var file = XDocument.Load(Path.Combine(run.Folder, "work", "M001-E1.cpt")).Root.Elements().ToDictionary(e => e.Name.LocalName);
            Assert.Equal("PTH80", file["ProbeStylus"].Value);
            // The tolerances are compared as written text, so the values must be stored exactly as
            // they were entered.
            Assert.Equal(new[] { "0.07", "-0.06" }, new[] { file["UpperTolerance"].Value, file["LowerTolerance"].Value });
        }
    }
}
