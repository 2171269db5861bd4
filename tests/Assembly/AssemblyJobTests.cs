/*
 * Each test calls Run with a part file, a menu action and an answer script, and sometimes with a
 * callback that edits the run's folder first. The answer script is a set of lines:
 * "Dialog.member=value" sets a field, "=click" presses a button, "=select X" picks a tree node,
 * and "Dialog=Ok" confirms one showing of the dialog. Afterwards the test reads part files through
 * PartFile: Of filters objects by kind and name, and Get or Attribute reads one value. It also
 * checks Output for the messages the plug-in printed.
 */
using System.IO;
using System.Linq;
using Tests.Support;
using Xunit;
using static Tests.Assembly.ProjectJobTests;

namespace Tests.Assembly
{
    /// <summary>The assembly jobs: electrode assembly, electrode and program components, component manager.</summary>
    public class AssemblyJobTests
    {
        [Fact]
        public void CreateElectrodeAssemblySavesATopAssemblyOfThePart()
        {
            // The answer points the dialog's path at "ew". The top assembly is then searched for
            // at any depth below run.Folder/ew, and Single fails if no file or more than one file
            // matches.
            var run = Run("M001-P01.prt", "Mt_Create_Electrode_Assembly", "CreateElectrodeAssemblyDialog.nativePath=ew\n");

            var assembly = new PartFile(Directory.GetFiles(Path.Combine(run.Folder, "ew"), "M001-P01_ELE.prt", SearchOption.AllDirectories).Single());
            Assert.Equal("TopAssembly", Attribute(assembly, "Object_Type"));
            // The new top assembly must hold exactly one component.
            var component = assembly.Of("component").Single();
            Assert.Equal("ElectrodeComponent", PartFile.Get(component, "Object_Type"));
            // The component's Project_Path leads back to the part that was opened, under work.
            Assert.EndsWith("work/M001-P01.prt", PartFile.Get(component, "Project_Path"));
        }

        [Fact]
        public void CreateElectrodeAssemblyRefusesAnAssembly()
        {
            // The part opened here is already an assembly, and the script is empty. The test
            // expects the refusal message to be printed and no dialog to be answered.
            var run = Run("M001-TOP.prt", "Mt_Create_Electrode_Assembly", string.Empty);

            Assert.Contains("The electrode assembly exists", run.Output);
        }

        [Fact]
        public void ElectrodeComponentIsSavedBesideThePartWithItsAttributes()
        {
            var run = Run("M001-P01.prt", "Mt_Electrode_Create_Component", "CreateComponentDialog.stringMouldNumber=M001\nCreateComponentDialog.stringPartNumber=P01\n");

            // The saved part holds exactly one component, whose file is named after the typed
            // mould and part numbers: M001 and P01 give M001-P01-E.prt.
            Assert.EndsWith("work/M001-P01-E.prt", PartFile.Get(run.Saved.Of("component").Single(), "file"));
            // The component part is read from its own file beside the opened part, so its
            // attributes are checked on disk.
            var component = new PartFile(Path.Combine(run.Folder, "work", "M001-P01-E.prt"));
            Assert.Equal("ElectrodeAssembly", Attribute(component, "Object_Type"));
            Assert.Equal("P01", Attribute(component, "Part_ID"));
        }

        [Fact]
        public void ProgramComponentGoesToTheProgramFolder()
        {
            var run = Run("M001-P01.prt", "Mt_Program_Create_Component", "CreateComponentDialog.stringMouldNumber=M001\nCreateComponentDialog.stringPartNumber=P01\n");

            // The same answers under the program action give an -NC suffix and the Program folder
            // instead of -E beside the part.
            Assert.True(File.Exists(Path.Combine(run.Folder, "Program", "M001-P01-NC.prt")));
        }

        [Fact]
        public void ElectrodeComponentIsSavedBesideAFileWithoutExtension()
        {
            // Before the run, the callback writes an extensionless file NOTES into work. The
            // component's name and folder must come out the same as without it.
            var run = Run("M001-P01.prt", "Mt_Electrode_Create_Component", "CreateComponentDialog.stringMouldNumber=M001\nCreateComponentDialog.stringPartNumber=P01\n",
                folder => File.WriteAllText(Path.Combine(folder, "work", "NOTES"), "kept"));

            Assert.True(File.Exists(Path.Combine(run.Folder, "work", "M001-P01-E.prt")));
            Assert.EndsWith("work/M001-P01-E.prt", PartFile.Get(run.Saved.Of("component").Single(), "file"));
        }

        [Fact]
        public void ElectrodeComponentLeavesOutTheComponentsClearedByResetOrByTheObjectType()
        {
            // M001-CORE picked and cleared by Reset, then in the next showing picked and cleared by switching to bodies.
            var run = Run("M001-TOP.prt", "Mt_Electrode_Create_Component",
                "CreateComponentDialog.selection_Object=M001-CORE\nCreateComponentDialog.buttonUndo=click\nCreateComponentDialog.stringMouldNumber=M001\nCreateComponentDialog.stringPartNumber=P01\nCreateComponentDialog=Ok\n" +
                "CreateComponentDialog.selection_Object=M001-CORE\nCreateComponentDialog.enumObjectType=Body\nCreateComponentDialog.stringMouldNumber=M001\nCreateComponentDialog.stringPartNumber=P02\nCreateComponentDialog=Ok\n");

            // Each confirmed showing saves one component named from its part number: P01 gives
            // M001-P01-E and P02 gives M001-P02-E.
            Assert.Single(run.Saved.Of("component", "M001-P01-E"));
            Assert.Single(run.Saved.Of("component", "M001-P02-E"));
            // M001-CORE was picked in both showings, yet it is never added, because Reset and the
            // switch to bodies each cleared it before OK.
            Assert.Empty(run.Saved.Of("component", "M001-CORE"));
        }

        [Fact]
        public void ComponentWithoutPartNumberShowsItsMessage()
        {
            // OK with nothing typed, then with the mould number alone.
            var run = Run("M001-P01.prt", "Mt_Electrode_Create_Component", "CreateComponentDialog=Ok\nCreateComponentDialog.stringMouldNumber=M001\nCreateComponentDialog=Ok\n");

            // The script confirms twice, first with nothing typed and then with the mould number
            // alone. Both showings end in the message, and no component is saved.
            Assert.Contains("Mold numbers and part numbers are not allowed to be empty", run.Output);
            Assert.Empty(run.Saved.Of("component"));
        }

        [Fact]
        public void ComponentManagerAddsThePickedComponentToTheElectrodeAssembly()
        {
            // AddCore selects the electrode assembly node, picks M001-CORE and presses Add. The
            // result is read from M001-EA.prt on disk.
            var run = Run("M001-TOP.prt", "Mt_Component_Manager", AddCore);

            var electrodeAssembly = new PartFile(Path.Combine(run.Folder, "work", "M001-EA.prt"));
            Assert.EndsWith("work/M001-CORE.prt", PartFile.Get(electrodeAssembly.Of("component", "M001-CORE").Single(), "file"));
        }

        [Fact]
        public void ComponentManagerDeletesTheAddedCopyNotItsSource()
        {
            // After the add, the script selects the new M001-CORE node in the tree and deletes it.
            var run = Run("M001-TOP.prt", "Mt_Component_Manager", AddCore + "ComponentManagerDialog.tree_control0=select M001-CORE\nComponentManagerDialog.buttonDelete=click\n");

            Assert.Empty(new PartFile(Path.Combine(run.Folder, "work", "M001-EA.prt")).Of("component"));
            // M001-MOULD, where the picked component comes from, still holds its M001-CORE. Delete
            // therefore removed only the copy in M001-EA.
            Assert.Single(new PartFile(Path.Combine(run.Folder, "work", "M001-MOULD.prt")).Of("component", "M001-CORE"));
        }

        /// <summary>
        /// The shared opening of the component manager tests. Its lines end in \n, so further
        /// answers can be appended.
        /// </summary>
        private const string AddCore = "ComponentManagerDialog.tree_control0=select M001-EA\nComponentManagerDialog.selection_Component=M001-CORE\nComponentManagerDialog.buttonAdd=click\n";

        [Fact]
        public void ComponentManagerWithNothingPickedShowsItsMessage()
        {
            // Add is pressed with no component picked, which must give the prompt instead of an
            // added component.
            var run = Run("M001-TOP.prt", "Mt_Component_Manager", "ComponentManagerDialog.tree_control0=select M001-EA\nComponentManagerDialog.buttonAdd=click\n");

            Assert.Contains("Please select a component", run.Output);
        }
    }
}
