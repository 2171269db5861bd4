/*
 * Runs the project-level jobs on parts from tests/Data/Assembly through NxHostRun and reads the
 * results back from the saved part file. Run copies every file of that data folder into the run's
 * work folder and only then calls the optional prepare callback, so a test can edit a copied part
 * or the settings file. Attribute reads one attribute of the single "part" object. Other test
 * classes reuse both helpers through a static using. The tests cover project initialisation
 * (including multi mode and a refused prefix), body naming, and the drawing-coordinates dialog.
 */
using System.IO;
using System.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Assembly
{
    /// <summary>The project jobs: project initialisation, part body naming, drawing coordinates.</summary>
    public class ProjectJobTests
    {
        /// <summary>Runs NxHost on a part of tests/Data/Assembly, with all the area's parts beside it in work/
        /// (components name their files as work/NAME.prt).</summary>
        internal static NxHostRun Run(string part, string actions, string answers, System.Action<string> prepare = null)
        {
            // The part is named relative to the test data root, inside its Assembly folder.
            return NxHostRun.Start(Path.Combine("Assembly", part), actions, answers, folder =>
            {
                foreach (var file in Directory.GetFiles(Path.Combine(NxHostRun.Root, "tests", "Data", "Assembly")))
                {
                    // Overwrite is true, so a file already in work/ is replaced by the copy from
                    // the data folder.
                    File.Copy(file, Path.Combine(folder, "work", Path.GetFileName(file)), true);
                }

                // Prepare runs after the copy, so its edits are not overwritten by the data files.
                prepare?.Invoke(folder);
            });
        }

        internal static string Attribute(PartFile file, string title)
        {
            // Single throws unless the file holds exactly one "part" object.
            return PartFile.Get(file.Of("part").Single(), title);
        }

        [Fact]
        public void InitProjectWritesTheProjectOnThePart()
        {
            var run = Run("M001-P01.prt", "Mt_Init_Electrode_Project",
                "ElectrodeProjectInitializeDialog.stringMoldNumber=M002\nElectrodeProjectInitializeDialog.stringElectrodeNumberPrefix=M002-E\n");

            Assert.Equal("M002", Attribute(run.Saved, "Mold_Number"));
            Assert.Equal("M002-E", Attribute(run.Saved, "Electrode_Number_Prefix"));
            // Initialisation must also give the M001-E2 body the Materials value ST.
            Assert.Equal("ST", PartFile.Get(run.Saved.Of("body", "M001-E2").Single(), "Materials"));

            // The dialog was opened from the dlx that DialogBase wrote with its labels from the resources.
            string dlx = File.ReadAllText(Path.Combine(run.Folder, "application", "ElectrodeProjectInitializeDialog.dlx"));
            Assert.Contains("label=\"Mold Number\"", dlx);
        }

        [Fact]
        public void InitProjectInMultiModeMakesAnAssemblyWithTheProject()
        {
            // Before the run, the copied SystemConfig.xml is switched from Component to Multi
            // management; the Replace only takes effect if the file holds that exact Component tag
            // text.
            var run = Run("M001-P01.prt", "Mt_Init_Electrode_Project",
                "ElectrodeProjectInitializeDialog.stringComponentName=M001-ASM\n",
                folder => File.WriteAllText(Path.Combine(folder, "application", "SystemConfig.xml"), File.ReadAllText(Path.Combine(folder, "application", "SystemConfig.xml"))
                    .Replace("<ElectrodeManagementType>Component<", "<ElectrodeManagementType>Multi<")));

            // In multi mode the assembly is a separate file in work/, named after the
            // component-name answer.
            var assembly = new PartFile(Path.Combine(run.Folder, "work", "M001-ASM.prt"));
            // The new assembly holds exactly one component, and that component's file is the
            // initialised part.
            Assert.EndsWith("M001-P01.prt", PartFile.Get(assembly.Of("component").Single(), "file"));
            Assert.Equal("M001-ASM", Attribute(assembly, "Component_Name"));
            // The mould number M001 is carried over from the part, since the answers do not set
            // it.
            Assert.Equal("M001", Attribute(assembly, "Mold_Number"));
        }

        [Fact]
        public void InitProjectRefusesAPrefixWithoutTheMouldNumber()
        {
            // The prefix X-E does not contain the mould number M001, so it is refused when Ok is
            // pressed.
            var run = Run("M001-P01.prt", "Mt_Init_Electrode_Project", "ElectrodeProjectInitializeDialog.stringElectrodeNumberPrefix=X-E\nElectrodeProjectInitializeDialog=Ok\n");

            Assert.Contains("The prefix of the electrode number must contain the mold number", run.Output);
            // The prefix keeps the part's earlier value M001-E, so the refused value was never
            // written.
            Assert.Equal("M001-E", Attribute(run.Saved, "Electrode_Number_Prefix"));
        }

        [Fact]
        public void PartNamingNamesTheChosenBody()
        {
            // The tree answer selects the WORKPIECE body and the name field is set to CAVITY,
            // which renames that body.
            var run = Run("M001-P01.prt", "Mt_Part_Naming", "PartBodyNamingDialog.tree_control0=select WORKPIECE\nPartBodyNamingDialog.stringName=CAVITY\n");

            Assert.Single(run.Saved.Of("body", "CAVITY"));
            Assert.Empty(run.Saved.Of("body", "WORKPIECE"));
        }

        [Fact]
        public void PartNamingWithAnEmptyNameShowsItsMessage()
        {
            var run = Run("M001-P01.prt", "Mt_Part_Naming", "PartBodyNamingDialog.tree_control0=select WORKPIECE\nPartBodyNamingDialog.stringName=\n");

            Assert.Contains("Data cannot be empty", run.Output);
            // With the empty name refused, the body keeps its old name.
            Assert.Single(run.Saved.Of("body", "WORKPIECE"));
        }

        [Fact]
        public void DrawingCoordinatesSavesThePickedCsysAsDefault()
        {
            // Clicking New leads to a selection answered with WORKPIECE and a csys answered with
            // the origin 10,20,30.
            var run = Run("M001-P01.prt", "Mt_Drawing_Coordinates", "CoordinateManagementDialog.buttonNew=click\nSelect=WORKPIECE\nCsys=10,20,30\n");

            var csys = run.Saved.Of("csys").Single();
            Assert.StartsWith("WCS", PartFile.Get(csys, "name"));
            Assert.Equal("10,20,30", PartFile.Get(csys, "origin"));
            Assert.Equal("true", PartFile.Get(csys, "Default_Coordinates"));
            // Making the csys saves no line objects.
            Assert.Empty(run.Saved.Of("line"));
        }

        [Fact]
        public void DrawingCoordinatesDeletesTheRowSetAsDefault()
        {
            // CS_A set as default, then deleted: the list is empty again, so the next new csys is the default.
            var run = Run("M001-P01.prt", "Mt_Drawing_Coordinates",
                "CoordinateManagementDialog.tree_control0=select CS_A\nCoordinateManagementDialog.buttonDefault=click\nCoordinateManagementDialog.buttonDelete=click\n" +
                "CoordinateManagementDialog.buttonNew=click\nSelect=WORKPIECE\nCsys=1,2,3\n",
                folder => File.AppendAllText(Path.Combine(folder, "work", "M001-P01.prt"), "csys\t5000\tname=CS_A\tlayer=61\torigin=5,5,5\tmatrix=1,0,0,0,1,0,0,0,1\n"));

            // After the delete, only the newly made csys is left in the saved part.
            var csys = run.Saved.Of("csys").Single();
            Assert.Equal("1,2,3", PartFile.Get(csys, "origin"));
            Assert.Equal("true", PartFile.Get(csys, "Default_Coordinates"));
        }
    }
}
