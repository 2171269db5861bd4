/*
 * Tests of the electrode batch jobs. Each runs one menu action, or two in order, on a part through
 * Run, imported from ProjectJobTests, with an answer script and sometimes a callback that prepares
 * the folder. The results are read back from the saved part and its neighbouring files through
 * PartFile. Electrodes are matched by body name, by the Electorde_ID attribute, by layer number
 * and by layer-category name. The expected values follow the numbering rules the tests pin: the
 * number from a typed start, the next free number and the next layer.
 */
using System.IO;
using System.Linq;
using Tests.Support;
using Xunit;
using static Tests.Assembly.ProjectJobTests;

namespace Tests.Assembly
{
    /// <summary>The batch jobs on electrodes as the base creation writes them (Object_Type GeneralElectrode, one
    /// layer an electrode): rename, renumber, mirror.</summary>
    public class BatchJobTests
    {
        [Fact]
        public void RenameReplacesTheMouldNumberAndMovesThePartFile()
        {
            // The setup copies an exported electrode part, M001-E2.prt, into work/Electrode, so
            // the rename also has a separate file to move and update.
            var run = Run("M001-P01.prt", "Mt_Electrode_Rename", "ElectrodeRenameDialog.stringFind=M001\nElectrodeRenameDialog.stringReplace=M002\n", folder =>
            {
                Directory.CreateDirectory(Path.Combine(folder, "work", "Electrode"));
                File.Copy(Path.Combine(NxHostRun.Root, "tests", "Data", "Assembly", "Electrode", "M001-E2.prt"), Path.Combine(folder, "work", "Electrode", "M001-E2.prt"));
            });

            var renamed = new PartFile(Path.Combine(run.Folder, "work", "M002-P01.prt"));
            // Find M001 and Replace M002 rename the part file itself. The old name must be gone,
            // not copied.
            Assert.False(File.Exists(Path.Combine(run.Folder, "work", "M001-P01.prt")));
            // Layer 11 holds the two bodies of electrode 1, and both get the replaced ID M001-E1 →
            // M002-E1.
            Assert.Equal(new[] { "M002-E1", "M002-E1" }, renamed.Of("body").Where(b => PartFile.Get(b, "layer") == "11").Select(b => PartFile.Get(b, "Electorde_ID")));
            Assert.Single(renamed.Of("body", "M002-E2"));
            // The body and its layer category are both renamed for electrode 2.
            Assert.Single(renamed.Of("layer-category", "M002-E2"));
            // The part-level number prefix is rewritten with the same replacement: M001-E becomes
            // M002-E.
            Assert.Equal("M002-E", Attribute(renamed, "Electrode_Number_Prefix"));

            // The exported electrode part is moved and its own attribute holds the new ID.
            var electrodePart = new PartFile(Path.Combine(run.Folder, "work", "Electrode", "M002-E2.prt"));
            Assert.Equal("M002-E2", Attribute(electrodePart, "Electorde_ID"));
            Assert.Equal("M002", Attribute(electrodePart, "Mould_ID"));
        }

        [Fact]
        public void RenameKeepsAnotherPartAlreadyAtTheNewFileName()
        {
            // work/M002-P01.prt is another part, a copy of M001-CORE.
            var run = Run("M001-P01.prt", "Mt_Electrode_Rename", "ElectrodeRenameDialog.stringFind=M001\nElectrodeRenameDialog.stringReplace=M002\n",
                folder => File.Copy(Path.Combine(folder, "work", "M001-CORE.prt"), Path.Combine(folder, "work", "M002-P01.prt")));

            // The callback puts a copy of M001-CORE at work/M002-P01.prt before the run. The
            // rename must report the clash and leave that file alone, so its CORE body is still
            // there.
            Assert.Contains("The file already exists", run.Output);
            Assert.Single(new PartFile(Path.Combine(run.Folder, "work", "M002-P01.prt")).Of("body", "CORE"));
            // The renamed part keeps its file name.
            Assert.Single(new PartFile(Path.Combine(run.Folder, "work", "M001-P01.prt")).Of("body", "M002-E2"));
        }

        [Fact]
        public void RenameWithoutSearchTextShowsItsMessage()
        {
            // The search text is set empty and OK is pressed. The message must appear, and M001-E2
            // keeps its name in the saved part.
            var run = Run("M001-P01.prt", "Mt_Electrode_Rename", "ElectrodeRenameDialog.stringFind=\nElectrodeRenameDialog=Ok\n");

            Assert.Contains("Please enter search", run.Output);
            Assert.Single(run.Saved.Of("body", "M001-E2"));
        }

        [Fact]
        public void RenumberGivesTheElectrodesNumbersFromTheStart()
        {
            // The start name is M001-E10, layers are to be created, and Preview is pressed before
            // the run ends. Electrodes are numbered upward from the start's trailing number.
            var run = Run("M001-P01.prt", "Mt_Batch_Modify_Electrode_Number",
                "BatchModifyElectrodeNumberDialog.stringName=M001-E10\nBatchModifyElectrodeNumberDialog.toggleCreateLayer=true\nBatchModifyElectrodeNumberDialog.buttonPreview=click\n");

            // Electrode 1 has two bodies, so both get M001-E10.
            Assert.Equal(2, run.Saved.Of("body", "M001-E10").Count(b => PartFile.Get(b, "Electorde_ID") == "M001-E10"));
            // The single body on layer 12, electrode 2, gets the next number: 10 + 1 gives
            // M001-E11.
            Assert.Equal("M001-E11", PartFile.Get(run.Saved.Of("body").Single(b => PartFile.Get(b, "layer") == "12"), "Electorde_ID"));
            // The layer categories carry the new numbers in the same order.
            Assert.Equal(new[] { "M001-E10", "M001-E11" }, run.Saved.Of("layer-category").Select(c => PartFile.Get(c, "name")));
        }

        [Fact]
        public void RenumberOntoAnotherElectrodesNumberRenamesEachLayerCategoryOnce()
        {
            // M001-E1 becomes M001-E2 and M001-E2 becomes M001-E3.
            var run = Run("M001-P01.prt", "Mt_Batch_Modify_Electrode_Number",
                "BatchModifyElectrodeNumberDialog.stringName=M001-E2\nBatchModifyElectrodeNumberDialog.toggleCreateLayer=true\nBatchModifyElectrodeNumberDialog.buttonPreview=click\n");

            // Renaming E1 to E2 first could make the E2 category a target a second time. Two
            // distinct names, E2 and E3, show that each category was renamed only once.
            Assert.Equal(new[] { "M001-E2", "M001-E3" }, run.Saved.Of("layer-category").Select(c => PartFile.Get(c, "name")));
        }

        [Fact]
        public void RenumberOfPickedElectrodesGivesTheFirstTheStartNumber()
        {
            // Process type 1 renumbers only the picked electrodes. Here M001-E2 alone is picked,
            // with the start M001-E10.
            var run = Run("M001-P01.prt", "Mt_Batch_Modify_Electrode_Number", "BatchModifyElectrodeNumberDialog.enumProcessType=1\n" +
                "BatchModifyElectrodeNumberDialog.selection0=M001-E2\nBatchModifyElectrodeNumberDialog.stringName=M001-E10\nBatchModifyElectrodeNumberDialog=Ok\n");

            // The picked body on layer 12 gets the start number itself.
            Assert.Equal("M001-E10", PartFile.Get(run.Saved.Of("body").Single(b => PartFile.Get(b, "layer") == "12"), "Electorde_ID"));
            // The unpicked electrode 1 keeps its ID on both of its bodies.
            Assert.Equal(2, run.Saved.Of("body", "M001-E1").Count());
        }

        [Fact]
        public void RenumberGivesEachElectrodeThatCreateBaseMadeANumberOfItsOwn()
        {
            // The base creation runs twice, for SHAPE and then for NS. The renumber starts at E21,
            // and the empty Select line is also part of the script.
            var run = ElectrodeBase.ElectrodeBaseJobTests.Run("ElectrodeBase/M002-P05.prt", "Mt_Electrode_Create_Base,Mt_Batch_Modify_Electrode_Number",
                "Select=SHAPE\nCreateElectrodeBaseDialog=Ok\nSelect=NS\nCreateElectrodeBaseDialog=Ok\nSelect=\nBatchModifyElectrodeNumberDialog.stringName=M002-P05-E21\n");

            // Bodies without an Electorde_ID are filtered out. The two electrodes made by the base
            // creation get 21 and 22, each a number of its own.
            Assert.Equal(new[] { "M002-P05-E21", "M002-P05-E22" }, run.Saved.Of("body").Select(b => PartFile.Get(b, "Electorde_ID")).Where(id => id != null));
        }

        [Fact]
        public void MirrorCopiesTheElectrodeToTheNextLayerWithTheNextNumber()
        {
            // The copy's layer is then the work layer: mirroring the copy again leaves it where it is.
            var run = Run("M001-P01.prt", "Mt_Mirror_Electrode,Mt_Mirror_Electrode", "MirrorElectrodeDialog.selection0=M001-E1\nMirrorElectrodeDialog.plane0=0,0,0,1,0,0\nMirrorElectrodeDialog=Ok\n" +
                "MirrorElectrodeDialog.selection0=M001-E3\nMirrorElectrodeDialog.plane0=0,0,0,0,1,0\n");

            // The two bodies copied from E1 take the next number, E3.
            var copies = run.Saved.Of("body", "M001-E3").ToList();
            // Their boxes lie on the negative side of the first mirror plane.
            Assert.Equal(new[] { "-50,10,50", "-40,20,40" }, copies.Select(b => PartFile.Get(b, "min")));
            // The copies sit on the next layer, 13, and keep it even after the second mirror.
            Assert.All(copies, b => Assert.Equal("13", PartFile.Get(b, "layer")));
            Assert.All(copies, b => Assert.Equal("M001-E3", PartFile.Get(b, "Electorde_ID")));
            Assert.Single(run.Saved.Of("layer-category", "M001-E3"));
            // The second mirror uses another plane on E3, and its copies flip sign on the other
            // axis. Their mins, -50,-50,50 and -40,-40,40, show the new copy E4.
            Assert.Equal(new[] { "-50,-50,50", "-40,-40,40" }, run.Saved.Of("body", "M001-E4").Select(b => PartFile.Get(b, "min")));
            // E4 goes on layer 14, one past E3's layer.
            Assert.All(run.Saved.Of("body", "M001-E4"), b => Assert.Equal("14", PartFile.Get(b, "layer")));
        }
    }
}
