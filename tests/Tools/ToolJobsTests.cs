using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Tools
{
    /// <summary>
    /// The tool jobs run from NxHost on tests/Data/Tools: Rib.prt (a plate, a rib 30 x 4 x 15 standing
    /// on it at (40,28,20), the rib's +Y face named RIBSIDE), Contact.prt (a steel block and an insert,
    /// an electrode E1 standing on the block, its top face marked as the datum plane, and E2 in the air)
    /// and ContactTop.prt (Rib.prt as the steel, the electrode part ContactE1.prt turned half a turn
    /// about Y so that its part's +Z face stands on the plate).
    /// </summary>
    public class ToolJobsTests
    {
        private static NxHostRun Run(string part, string action, params string[] answers)
        {
            return NxHostRun.Start(Path.Combine("Tools", part), action, string.Join("\n", answers));
        }

        /// <summary>Contact analysis with the electrodes kept as bodies on layers (layer management).</summary>
        private static NxHostRun RunContact(string part, string action = "Mt_Electrode_Contact_Surface_Analyze", string answers = "")
        {
            return NxHostRun.Start(Path.Combine("Tools", part), action, answers, folder =>
            {
                string config = Path.Combine(folder, "application", "SystemConfig.xml");
                File.WriteAllText(config, File.ReadAllText(config).Replace(">Component</ElectrodeManagementType>", ">Layer</ElectrodeManagementType>"));
            });
        }

        /// <summary>The bodies the job added to the part (the sample has ids below 1000 before saving).</summary>
        private static List<Dictionary<string, string>> NewBodies(NxHostRun run)
        {
            Assert.True(run.Saved != null, run.Output);
            return run.Saved.Of("body").Where(b => PartFile.Get(b, "name") == null).ToList();
        }

        private static void AssertBox(Dictionary<string, string> body, string min, string max)
        {
            Assert.Equal(min, PartFile.Get(body, "min"));
            Assert.Equal(max, PartFile.Get(body, "max"));
        }

        [Fact]
        public void TopRibStandsOnTheBodysTopCentre()
        {
            var run = Run("Rib.prt", "Mt_Rib_Strengthen_Top",
                "Select=RIB", "RibStrengthenTopDialog.baH=5", "RibStrengthenTopDialog.doubleMaxZ=1",
                "RibStrengthenTopDialog.toggleRadius=true", "RibStrengthenTopDialog.doubleRadius=1.5", "RibStrengthenTopDialog=Ok",
                "Select=RIB", "RibStrengthenTopDialog.enum0=Circular", "RibStrengthenTopDialog.baL=6", "RibStrengthenTopDialog=Ok");

            var ribs = NewBodies(run);
            Assert.Equal(2, ribs.Count);
            // Proposed 30 long, 4 + 4 wide across the thin side; 5 high, raised 1 above the top (35).
            AssertBox(ribs[0], "40,26,36", "70,34,41");
            Assert.Contains(run.Saved.Of("feature.edit"), f => PartFile.Get(f, "p.type") == "BLEND" && PartFile.Get(f, "p.radius") == "1.5");
            // Circular: diameter 6 (baL), the proposed height 2.
            AssertBox(ribs[1], "52,27,35", "58,33,37");
        }

        [Fact]
        public void SideRibStandsOnThePickedFaceWithTheDialogsSizes()
        {
            var run = Run("Rib.prt", "Mt_Rib_Strengthen_Side",
                "Select=RIBSIDE", "RibStrengthenSideDialog.baL=10", "RibStrengthenSideDialog.baW=3", "RibStrengthenSideDialog=Ok",
                "Select=RIBSIDE", "RibStrengthenSideDialog.enum0=Circular", "RibStrengthenSideDialog.baDia=6", "RibStrengthenSideDialog=Ok");

            var ribs = NewBodies(run);
            Assert.Equal(2, ribs.Count);
            // The face is the rib's +Y face (y = 32, x 40..70, z 20..35): 10 along it about its centre,
            // 3 out of it, as high as the rib.
            AssertBox(ribs[0], "50,32,20", "60,35,35");
            // Circular: a cylinder of diameter 6 about the face's bottom centre, the proposed 4 high.
            Assert.Contains(run.Saved.Of("feature.body"), f => PartFile.Get(f, "p.type") == "CYLINDER" && PartFile.Get(f, "p.diameter") == "6");
            AssertBox(ribs[1], "52,29,20", "58,35,24");
        }

        [Fact]
        public void CircularSideRibWithNoDiameterTypedTakesTheRibsDiagonal()
        {
            var run = Run("Rib.prt", "Mt_Rib_Strengthen_Side", "Select=RIBSIDE", "RibStrengthenSideDialog.enum0=Circular", "RibStrengthenSideDialog=Ok");

            // The rib is 30 x 4: the diameter is its diagonal 2 * sqrt(15² + 2²), not the rectangle's default 4.
            var cylinder = run.Saved.Of("feature.body").Single(f => PartFile.Get(f, "p.type") == "CYLINDER");
            Assert.Equal(2 * Math.Sqrt(229), double.Parse(PartFile.Get(cylinder, "p.diameter"), CultureInfo.InvariantCulture), 6);
        }

        [Fact]
        public void SideRibWithTheFilletTickedHasItsCornersBlended()
        {
            var run = Run("Rib.prt", "Mt_Rib_Strengthen_Side",
                "Select=RIBSIDE", "RibStrengthenSideDialog.toggleRadius=true", "RibStrengthenSideDialog.doubleRadius=1.5", "RibStrengthenSideDialog=Ok");

            Assert.Single(NewBodies(run));
            // The four upright edges of the rib block, each with the typed radius.
            Assert.Equal(4, run.Saved.Of("feature.edit").Count(f => PartFile.Get(f, "p.type") == "BLEND" && PartFile.Get(f, "p.radius") == "1.5"));
        }

        [Fact]
        public void ElectrodeBodyIsTheSelectionsBoxGrownByTheOffsetAndSideExtensions()
        {
            var run = Run("Rib.prt", "Mt_Create_Electrode_Body",
                "CreateElectrodeBodyDialog.enumSelectFilters=Body", "CreateElectrodeBodyDialog.selection_Object=RIB",
                "CreateElectrodeBodyDialog.doubleOffsetValue=1", "CreateElectrodeBodyDialog.dim_X1=2",
                "CreateElectrodeBodyDialog.colorPicker=36", "CreateElectrodeBodyDialog.integerBodyTransparent=40", "CreateElectrodeBodyDialog=Ok");

            var blank = NewBodies(run).Single();
            AssertBox(blank, "39,27,19", "73,33,36");
            Assert.Equal("36", PartFile.Get(blank, "color"));
            Assert.Equal("40", PartFile.Get(blank, "translucency"));
            Assert.Empty(run.Saved.Of("feature.block"));
        }

        [Fact]
        public void DesignToolsLeaveOneTranslucentBlockAndNoPreviewLines()
        {
            var run = Run("Rib.prt", "Mt_Electrode_Design_Tools",
                "ElectrodeDesignToolsDialog.selection_Object=RIB", "ElectrodeDesignToolsDialog.colorPicker=42",
                "ElectrodeDesignToolsDialog.dim_Z1=3", "ElectrodeDesignToolsDialog=Ok");

            // Offset 2 on every side, Z1 = 3 more below.
            var block = NewBodies(run).Single();
            AssertBox(block, "38,26,15", "72,34,37");
            Assert.Equal("42", PartFile.Get(block, "color"));
            Assert.Equal("50", PartFile.Get(block, "translucency"));
            Assert.Empty(run.Saved.Of("line"));
        }

        [Fact]
        public void CreateBoxPutsTheBoxCornerAtThePickedPoint()
        {
            var run = Run("Rib.prt", "Mt_Create_Box",
                "CreateBoxDialog.pointDrop=10,20,30", "CreateBoxDialog.doubleLength=40", "CreateBoxDialog.doubleHeight=5", "CreateBoxDialog=Ok");

            AssertBox(NewBodies(run).Single(), "10,20,30", "50,120,35");
        }

        /// <summary>The contact job (fast analysis) and the drawing's Find Center option (accurate).</summary>
        [Theory]
        [InlineData("Mt_Electrode_Contact_Surface_Analyze", "", "快速分析")]
        [InlineData("Mt_Electrode_Drawing", "ElectrodeDrawingDialog.toggleContactSurface=true\nElectrodeDrawingDialog.enumAnalysisType=Find Center\nElectrodeDrawingDialog=Ok", "精确分析")]
        public void ContactAnalysisColoursTheElectrodeFaceOnTheSteel(string action, string answers, string analysis)
        {
            var run = RunContact("Contact.prt", action, answers);

            Assert.True(run.Saved != null, run.Output);
            string electrode = run.Saved.Of("body", "E1").Single()["id"];
            var coloured = run.Saved.Of("face").Where(f => PartFile.Get(f, "body") == electrode && PartFile.Get(f, "color") == "186");
            Assert.Equal("4", PartFile.Get(coloured.Single(), "index"));
            Assert.Contains(analysis, run.Output);
            // E1 misses the insert but stands on the block: only E2 touches no part.
            Assert.DoesNotContain("E1电极没有跟零件接触", run.Output);
            Assert.Contains("E2电极没有跟零件接触", run.Output);

            // Component mode: the turned electrode's colour goes to its part's face on the plate (+Z), not the datum face.
            var turned = NxHostRun.Start(Path.Combine("Tools", "ContactTop.prt"), action, answers, folder =>
            {
                File.Copy(Path.Combine(NxHostRun.Root, "tests", "Data", "Tools", "Rib.prt"), Path.Combine(folder, "work", "Rib.prt"));
                File.Copy(Path.Combine(NxHostRun.Root, "tests", "Data", "Tools", "ContactE1.prt"), Path.Combine(folder, "work", "ContactE1.prt"));
            });
            var part = new PartFile(Path.Combine(turned.Folder, "work", "ContactE1.prt"));
            Assert.Equal("5", PartFile.Get(part.Of("face").Single(f => PartFile.Get(f, "color") == "186"), "index"));
            Assert.DoesNotContain("电极没有跟零件接触", turned.Output);
        }

        [Fact]
        public void ContactAnalysisWithoutElectrodesSaysSo()
        {
            var run = RunContact("Rib.prt");

            Assert.Contains("Please select electrodes", run.Output);
            Assert.DoesNotContain("186", run.Saved.Text);
        }
    }
}
