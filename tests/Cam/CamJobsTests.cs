/*
 * Tests of the tool library, holder library, post process and program remark jobs. Each test
 * starts NxHost on a copy of a part, with one menu action or several in order, and an answer
 * script joined from single lines. Some tests first rewrite the copied part or library files in
 * the run's folder. The results are checked in three places: the library files under
 * application/Resource, the objects of the saved part (camtool, ncgroup, sheet, note), and the
 * bill and server-store XML files read back with DataContractSerializer. Printed output is checked
 * too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using MtImsLibrary.Server;
using Tests.Support;
using Xunit;

namespace Tests.Cam
{
    /// <summary>
    /// The CAM jobs run from NxHost on tests/Data/Cam/E1.prt: electrode E1 (a box 40 x 30 x 30) with
    /// its MCS on its top; program group E1_R1 roughs it with D10 (T1) down to 0.1 above its bottom
    /// in 10 deep levels, E1_R2 finishes it 12 deep with D4 (T2). The shipped tool library
    /// Default.tlb holds D10 and R3; the holder library holds BT40-ER32.
    /// </summary>
    public class CamJobsTests
    {
        /// <summary>
        /// Joins the answer lines with "\n", one line per argument. No setup callback is given.
        /// </summary>
        private static NxHostRun Run(string part, string actions, params string[] answers)
        {
            return NxHostRun.Start(part, actions, string.Join("\n", answers));
        }

        /// <summary>
        /// Builds the path of a library file under the run's application/Resource folder. The file
        /// need not exist, so a dummy name can be used to get the folder.
        /// </summary>
        private static string Resource(NxHostRun run, string folder, string file)
        {
            return Path.Combine(run.Folder, "application", "Resource", folder, file);
        }

        [Fact]
        public void ToolLibraryAddsAToolCreatesItInThePartAndExportsAndImportsTheXlsx()
        {
            // A fresh temporary xlsx path for each run. The "N" format gives the Guid's 32 hex
            // digits without hyphens.
            string xlsx = Path.Combine(Path.GetTempPath(), "cam-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // The script works on the Default library. It adds D6 (diameter 6, tool number 3) and
            // creates it in the part, then does the same for the dovetail mill DT12. It exports
            // the library to the xlsx and imports that xlsx back as a new library named Imported.
            var run = NxHostRun.Start(Path.Combine("Cam", "E1.prt"), "Mt_Tool_Library", string.Join("\n",
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.buttonAddTool=click",
                "CreateToolDialog.stringName=D6", "CreateToolDialog.doubleDiameter=6", "CreateToolDialog.integerToolNumber=3", "CreateToolDialog=Ok",
                "ToolLibraryDialog.tree_controlTools=select D6", "ToolLibraryDialog.buttonCreateToNx=click",
                "ToolLibraryDialog.buttonAddTool=click", "CreateToolDialog.stringName=DT12", "CreateToolDialog.enumToolType=DovetailMill",
                "CreateToolDialog.doubleDiameter=12", "CreateToolDialog.doubleNeckDiameter=6", "CreateToolDialog.doubleLowerRadius=0.5",
                "CreateToolDialog.doubleTaperAngle=45", "CreateToolDialog=Ok", "ToolLibraryDialog.tree_controlTools=select DT12", "ToolLibraryDialog.buttonCreateToNx=click",
                "ToolLibraryDialog.buttonExport=click", "FileDialog=" + xlsx,
                "ToolLibraryDialog.buttonImport=click", "FileDialog=" + xlsx, "InputStringDialog.tbValue=Imported", "InputStringDialog=Ok",
                "ToolLibraryDialog=Ok"), folder =>
                {
                    // D10 of the shipped library is given a barrel centre of 2.5 for the round trip.
                    string library = Path.Combine(folder, "application", "Resource", "Library", "Default.tlb");
                    // With a count of 1, Regex.Replace changes only the first <Ycenter>0</Ycenter>
                    // in the file.
                    File.WriteAllText(library, new Regex("<Ycenter>0</Ycenter>").Replace(File.ReadAllText(library), "<Ycenter>2.5</Ycenter>", 1));
                });

            // The added tool is written into Default.tlb itself.
            Assert.Contains("<ToolName>D6</ToolName>", File.ReadAllText(Resource(run, "Library", "Default.tlb")));
            var tool = run.Saved.Of("camtool", "D6").Single();
            Assert.Equal("6", PartFile.Get(tool, "d.TlDiameter"));
            Assert.Equal("3", PartFile.Get(tool, "i.TlNumber"));
            // Creating the tool in the part puts it under the GENERIC_MACHINE group, whose id is
            // its parent.
            Assert.Equal(run.Saved.Of("ncgroup", "GENERIC_MACHINE").Single()["id"], PartFile.Get(tool, "parent"));
            // The dovetail mill takes its neck, lower radius and taper from the dialog.
            var dovetail = run.Saved.Of("camtool", "DT12").Single();
            // The three keys are read in order and must equal the dialog's neck diameter 6, lower
            // radius 0.5 and taper angle 45.
            Assert.Equal(new[] { "6", "0.5", "45" }, new[] { "d.TlShankDia", "d.TlCor1Rad", "d.TlTaperAng" }.Select(k => PartFile.Get(dovetail, k)));
            // The xlsx holds the shipped D10 and R3 plus the added D6 and DT12: 2 + 2 = 4 tools.
            Assert.Contains("4 tools imported", run.Output);
            string imported = File.ReadAllText(Resource(run, "Library", "Imported.tlb"));
            Assert.Contains("<ToolName>D6</ToolName>", imported);
            // The barrel centre written in the setup survives the export to xlsx and the import
            // back.
            Assert.Contains("<Ycenter>2.5</Ycenter>", imported);
            File.Delete(xlsx);
        }

        [Fact]
        public void ModifyingAToolOfACopiedLibraryLeavesTheOriginalsTool()
        {
            // The script copies Default as Copy and sets D10's diameter to 12 there. It then goes
            // back to Default and copies its D10.
            var run = Run(Path.Combine("Cam", "E1.prt"), "Mt_Tool_Library",
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.buttonCopy=click",
                "InputStringDialog.tbValue=Copy", "InputStringDialog=Ok",
                "ToolLibraryDialog.tree_controlLibrary=select Copy", "ToolLibraryDialog.tree_controlTools=select D10",
                "ToolLibraryDialog.buttonModifyTool=click", "CreateToolDialog.doubleDiameter=12", "CreateToolDialog=Ok",
                // Copying a tool in the original saves the original library.
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.tree_controlTools=select D10",
                "ToolLibraryDialog.buttonCopyTool=click", "ToolLibraryDialog=Ok");

            // The modified diameter lands in Copy.tlb.
            Assert.Contains("<Diameter>12</Diameter>", File.ReadAllText(Resource(run, "Library", "Copy.tlb")));
            string original = File.ReadAllText(Resource(run, "Library", "Default.tlb"));
            Assert.Contains("<ToolName>D10_Copy</ToolName>", original);
            // Default.tlb gains D10_Copy from the tool copy, but no diameter of 12, so the copied
            // library's tools are edited apart from the original's.
            Assert.DoesNotContain("<Diameter>12</Diameter>", original);
        }

        [Fact]
        public void ModifyingAChamferMillKeepsItsChamferAngle()
        {
            var run = Run(Path.Combine("Cam", "E1.prt"), "Mt_Tool_Library",
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.buttonAddTool=click",
                "CreateToolDialog.stringName=C6", "CreateToolDialog.enumToolType=ChamferMill", "CreateToolDialog.doubleChamferAngle=30", "CreateToolDialog=Ok",
                "ToolLibraryDialog.tree_controlTools=select C6", "ToolLibraryDialog.buttonModifyTool=click",
                "CreateToolDialog.doubleDiameter=6.5", "CreateToolDialog=Ok", "ToolLibraryDialog=Ok");

            // Splitting the file on "<Tool>" gives one chunk per tool. Single picks C6's chunk, so
            // the asserts cannot match another tool's values.
            string c6 = Regex.Split(File.ReadAllText(Resource(run, "Library", "Default.tlb")), "<Tool>").Single(s => s.Contains("<ToolName>C6</ToolName>"));
            Assert.Contains("<Diameter>6.5</Diameter>", c6);
            // Only the diameter changed in the modify, yet the chamfer angle of 30 set at creation
            // is kept.
            Assert.Contains("<ChamferAngle>30</ChamferAngle>", c6);
        }

        [Fact]
        public void ImportUnderACommaCultureReadsTheXlsxsDecimalPoints()
        {
            string xlsx = Path.Combine(Path.GetTempPath(), "cam-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // The first run exports a library holding D6.5 with diameter 6.5, under the caller's
            // culture.
            NxHostRun.Start(Path.Combine("Cam", "E1.prt"), "Mt_Tool_Library", string.Join("\n",
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.buttonAddTool=click",
                "CreateToolDialog.stringName=D6.5", "CreateToolDialog.doubleDiameter=6.5", "CreateToolDialog=Ok",
                "ToolLibraryDialog.buttonExport=click", "FileDialog=" + xlsx, "ToolLibraryDialog=Ok"), folder =>
                {
                    // D10 of the shipped library is given a barrel centre of 2.5.
                    string library = Path.Combine(folder, "application", "Resource", "Library", "Default.tlb");
                    File.WriteAllText(library, new Regex("<Ycenter>0</Ycenter>").Replace(File.ReadAllText(library), "<Ycenter>2.5</Ycenter>", 1));
                });

            // The xlsx holds 6.5 as spreadsheet numbers do; a user whose culture writes 6,5 imports it.
            string lang = Environment.GetEnvironmentVariable("LANG"), all = Environment.GetEnvironmentVariable("LC_ALL");
            NxHostRun run;
            try
            {
                // de_DE writes decimals with a comma. LANG and LC_ALL are changed only around the
                // second Start.
                Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
                Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
                // The import under that culture creates the Imported library from the xlsx.
                run = NxHostRun.Start(Path.Combine("Cam", "E1.prt"), "Mt_Tool_Library", string.Join("\n",
                    "ToolLibraryDialog.buttonImport=click", "FileDialog=" + xlsx, "InputStringDialog.tbValue=Imported", "InputStringDialog=Ok",
                    "ToolLibraryDialog=Ok"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("LANG", lang);
                Environment.SetEnvironmentVariable("LC_ALL", all);
                File.Delete(xlsx);
            }

            string imported = File.ReadAllText(Resource(run, "Library", "Imported.tlb"));
            // 6.5 must come back as 6.5, not as 65 or as a failed import.
            Assert.Contains("<Diameter>6.5</Diameter>", imported);
            // The setup's barrel centre of 2.5 also survives the comma culture.
            Assert.Contains("<Ycenter>2.5</Ycenter>", imported);
        }

        [Fact]
        public void NewAndCopiedLibrariesBecomeTheLibraryTheNextToolGoesInto()
        {
            // The script creates EDM7 and adds D6, then copies Default as Copy and adds D8. No
            // library is selected in between, so each add goes to the library made just before.
            var run = Run(Path.Combine("Cam", "E1.prt"), "Mt_Tool_Library",
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.buttonNew=click",
                "InputStringDialog.tbValue=EDM7", "InputStringDialog=Ok",
                "ToolLibraryDialog.buttonAddTool=click", "CreateToolDialog.stringName=D6", "CreateToolDialog.doubleDiameter=6", "CreateToolDialog=Ok",
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.buttonCopy=click",
                "InputStringDialog.tbValue=Copy", "InputStringDialog=Ok",
                "ToolLibraryDialog.buttonAddTool=click", "CreateToolDialog.stringName=D8", "CreateToolDialog.doubleDiameter=8", "CreateToolDialog=Ok",
                "ToolLibraryDialog=Ok");

            Assert.Contains("<ToolName>D6</ToolName>", File.ReadAllText(Resource(run, "Library", "EDM7.tlb")));
            Assert.Contains("<ToolName>D8</ToolName>", File.ReadAllText(Resource(run, "Library", "Copy.tlb")));
            string original = File.ReadAllText(Resource(run, "Library", "Default.tlb"));
            // Neither added tool reaches Default.tlb.
            Assert.DoesNotContain("<ToolName>D6</ToolName>", original);
            Assert.DoesNotContain("<ToolName>D8</ToolName>", original);
        }

        [Fact]
        public void RenamingALibraryWhoseNewFileCannotBeWrittenKeepsTheOldFile()
        {
            // A folder named EDM7.tlb in the library folder blocks the new file.
            var run = NxHostRun.Start(Path.Combine("Cam", "E1.prt"), "Mt_Tool_Library", string.Join("\n",
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.buttonRename=click",
                "InputStringDialog.tbValue=EDM7", "InputStringDialog=Ok",
                "ToolLibraryDialog.buttonAddTool=click", "CreateToolDialog.stringName=D6", "CreateToolDialog.doubleDiameter=6", "CreateToolDialog=Ok",
                "ToolLibraryDialog=Ok"),
                folder => Directory.CreateDirectory(Path.Combine(folder, "application", "Resource", "Library", "EDM7.tlb")));

            // The library keeps its name, so the next tool is saved into its file.
            string library = File.ReadAllText(Resource(run, "Library", "Default.tlb"));
            // The rename failed, yet the old file keeps its shipped D10 and also gains the D6
            // added afterwards.
            Assert.Contains("<ToolName>D10</ToolName>", library);
            Assert.Contains("<ToolName>D6</ToolName>", library);
            // The save message shows the library was written under its old name, and the rename
            // success message must be absent.
            Assert.Contains("Save Tool Library: ", run.Output);
            Assert.DoesNotContain("Library Rename Success", run.Output);
        }

        [Fact]
        public void HolderLibraryCreatesEditsCopiesRenamesAndDeletesHolderFiles()
        {
            // The script creates HSK63 and adds two sets to it, copies BT40-ER32 (the copy appears
            // as BT40-ER33), renames that copy to BT40-ER25, and deletes BT40-ER32 after answering
            // Yes to the confirmation box.
            var run = Run(Path.Combine("Cam", "E1.prt"), "Mt_Holder_Library",
                "HolderLibraryDialog.buttonNew=click", "InputStringDialog.tbValue=HSK63", "InputStringDialog=Ok",
                "HolderLibraryDialog.tree_controlHolders=select HSK63",
                "HolderLibraryDialog.doubleLowerDiameter=50", "HolderLibraryDialog.doubleLength=20", "HolderLibraryDialog.buttonNewSet=click",
                "HolderLibraryDialog.doubleUpperDiameter=60", "HolderLibraryDialog.buttonNewSet=click",
                "HolderLibraryDialog.tree_controlHolders=select BT40-ER32", "HolderLibraryDialog.buttonCopy=click",
                "HolderLibraryDialog.tree_controlHolders=select BT40-ER33", "HolderLibraryDialog.buttonRename=click",
                "InputStringDialog.tbValue=BT40-ER25", "InputStringDialog=Ok",
                "HolderLibraryDialog.tree_controlHolders=select BT40-ER32", "HolderLibraryDialog.buttonDelete=click", "MessageBox=Yes",
                "HolderLibraryDialog=Ok");

            // "x" only serves to name the holder folder. File names are sorted so the comparison
            // does not depend on directory order.
            var files = Directory.GetFiles(Path.GetDirectoryName(Resource(run, "HolderLibrary", "x"))).Select(Path.GetFileName).OrderBy(f => f);
            // The deleted original and the renamed copy's old name are both gone.
            Assert.Equal(new[] { "BT40-ER25.hld", "HSK63.hld" }, files);
            // The renamed copy keeps BT40-ER32's lower diameter of 63.
            Assert.Contains("<LowerDiameter>63</LowerDiameter>", File.ReadAllText(Resource(run, "HolderLibrary", "BT40-ER25.hld")));
            // Step 1 50 x 20 widened to 60 at its top (atan(5 / 20) = 14.04°), step 2 its copy.
            string hsk = File.ReadAllText(Resource(run, "HolderLibrary", "HSK63.hld"));
            // \s* allows any whitespace between the elements. Matches looks for a substring, so
            // only the angle's first digits are pinned.
            Assert.Matches("<ID>1</ID>\\s*<Length>20</Length>\\s*<LowerDiameter>50</LowerDiameter>\\s*<TaperAngle>14.036", hsk);
            // The second set repeats the first, because the fields still held 50, 20 and 60 when
            // New Set was pressed again.
            Assert.Matches("<ID>2</ID>\\s*<Length>20</Length>\\s*<LowerDiameter>50</LowerDiameter>\\s*<TaperAngle>14.036", hsk);
        }

        [Fact]
        public void ACancelledOrEmptyHolderRenameKeepsTheHolder()
        {
            // Rename is pressed twice: once cancelled, and once confirmed with an empty name.
            var run = Run(Path.Combine("Cam", "E1.prt"), "Mt_Holder_Library",
                "HolderLibraryDialog.tree_controlHolders=select BT40-ER32",
                "HolderLibraryDialog.buttonRename=click", "InputStringDialog=Cancel",
                "HolderLibraryDialog.buttonRename=click", "InputStringDialog.tbValue=", "InputStringDialog=Ok",
                "HolderLibraryDialog=Ok");

            var files = Directory.GetFiles(Path.GetDirectoryName(Resource(run, "HolderLibrary", "x"))).Select(Path.GetFileName);
            // The holder folder must still hold only the original file.
            Assert.Equal(new[] { "BT40-ER32.hld" }, files);
            // Its name inside the file is unchanged too.
            Assert.Contains("<HolderName>BT40-ER32</HolderName>", File.ReadAllText(Resource(run, "HolderLibrary", "BT40-ER32.hld")));
        }

        [Fact]
        public void PostProcessWritesTheNcFilesTheBillWithTheirZRangesAndTheSheet()
        {
            // The package toggle makes the post process also pack the bill and upload it.
            var run = Run(Path.Combine("Cam", "E1.prt"), "Mt_Post_Process", "PostProcessDialog.togglePackage=true", "PostProcessDialog=Ok");

            string nc = Path.Combine(run.Folder, "work", "NC", "E1", "MILL_3_AXIS");
            // E1_R2 cuts with D4, tool number 2, so its NC file must change to T2.
            Assert.Contains("T2 M6", File.ReadAllText(Path.Combine(nc, "E1_R2.nc")));
            // The bill is searched for anywhere below the run folder, and Single requires exactly
            // one E1.xml.
            var bill = Directory.GetFiles(run.Folder, "E1.xml", SearchOption.AllDirectories).Single();
            ProgramBillPacket packet;
            using (var stream = File.OpenRead(bill))
            {
                packet = (ProgramBillPacket)new DataContractSerializer(typeof(ProgramBillPacket)).ReadObject(stream);
            }

            // The group row (R) spans both programs: its lowest Z is the roughing floor.
            var rows = packet.ProgramBills.Single().ProgramRows;
            Assert.Equal(new[] { "R", "E1_R1", "E1_R2" }, rows.Select(r => r.ProgramGroupName));
            // The MCS is on the 30-high box's top, so roughing to 0.1 above the bottom ends at -30
            // + 0.1 = -29.9 and finishing 12 deep ends at -12. The group row takes the lower of
            // the two, -29.9. Rounding to 3 places absorbs floating error.
            Assert.Equal(new[] { -29.9, -29.9, -12 }, rows.Select(r => Math.Round(r.ZAxisigMinimum, 3)));
            // 10.0 makes the array a double[], so it compares with the double maxima.
            Assert.Equal(new[] { 10.0, 10, 10 }, rows.Select(r => r.ZAxisigMaximum));
            // rows[2] is E1_R2's row, and its one machine program is its NC file.
            Assert.Equal("E1_R2.nc", rows[2].MachinePrograms.Single().File.FileName);

            // The packet was uploaded too: the server kept it.
            List<ProgramBillPacket> kept;
            // The server store file holds a list of packets. Single means exactly one upload.
            using (var stream = File.OpenRead(Path.Combine(run.Folder, "application", "ServerStore", "ProgramBillPacket.xml")))
            {
                kept = (List<ProgramBillPacket>)new DataContractSerializer(typeof(List<ProgramBillPacket>)).ReadObject(stream);
            }

            // The uploaded packet is the one written to the bill file.
            Assert.Equal(packet.ResId, kept.Single().ResId);

            // The sheet from the A4 template carries the program table.
            string sheet = run.Saved.Of("sheet", "E1").Single()["id"];
            var texts = run.Saved.Of("note").Where(n => PartFile.Get(n, "sheet") == sheet).Select(n => PartFile.Get(n, "text")).ToList();
            Assert.Contains("Program Bill", texts);
            // The roughing floor appears on the sheet with three decimals.
            Assert.Contains("-29.900", texts);
        }

        [Fact]
        public void PostProcessPacksAndUploadsEachBillOfAPartWithTwoProgramGroups()
        {
            // E1 as a steel part: E1_R1 in group E1_A and E1_R2 in group E1_B, two bills of one part.
            var run = NxHostRun.Start(Path.Combine("Cam", "E1.prt"), "Mt_Post_Process", "PostProcessDialog.togglePackage=true\nPostProcessDialog=Ok", folder =>
            {
                string part = Path.Combine(folder, "work", "E1.prt");
                File.WriteAllText(part, File.ReadAllText(part).Replace("name=E1_R\tparent=4", "name=E1_A\tparent=4\nncgroup\t17\tname=E1_B\tparent=4")
                    .Replace("name=E1_R2\tparent=5", "name=E1_R2\tparent=17"));
            });

            ProgramBillPacket packet;
            using (var stream = File.OpenRead(Directory.GetFiles(run.Folder, "E1.xml", SearchOption.AllDirectories).Single()))
            {
                packet = (ProgramBillPacket)new DataContractSerializer(typeof(ProgramBillPacket)).ReadObject(stream);
            }

            // One bill per program group, in the part's order.
            Assert.Equal(new[] { "E1_A", "E1_B" }, packet.ProgramBills.Select(b => b.ResName));
            // Each bill's rows start with its group row followed by its programs.
            Assert.Equal(new[] { "E1_A", "E1_R1", "E1_B", "E1_R2" }, packet.ProgramBills.SelectMany(b => b.ProgramRows).Select(r => r.ProgramGroupName));
            List<ProgramBillPacket> kept;
            using (var stream = File.OpenRead(Path.Combine(run.Folder, "application", "ServerStore", "ProgramBillPacket.xml")))
            {
                kept = (List<ProgramBillPacket>)new DataContractSerializer(typeof(List<ProgramBillPacket>)).ReadObject(stream);
            }

            // Both bills go up in a single packet, not one upload per bill.
            Assert.Equal(new[] { "E1_A", "E1_B" }, kept.Single().ProgramBills.Select(b => b.ResName));
        }

        [Fact]
        public void ProgramRemarkLeavesTheRemarkThatPostProcessShows()
        {
            // The remark and the post process run in one session, so the post process sees the
            // remark just set.
            var run = Run(Path.Combine("Cam", "E1.prt"), "Mt_Program_Remark,Mt_Post_Process",
                "ProgramRemarkDialog.tree_control0=select E1_R2", "ProgramRemarkDialog.stringRemark=Check corners", "ProgramRemarkDialog=Ok",
                "PostProcessDialog=Ok");

            // The remark is stored on the program's ncgroup as Remarks.
            Assert.Equal("Check corners", PartFile.Get(run.Saved.Of("ncgroup", "E1_R2").Single(), "Remarks"));
            // The post process puts the remark text in a note that has a sheet.
            Assert.Contains(run.Saved.Of("note"), n => PartFile.Get(n, "text") == "Check corners" && PartFile.Get(n, "sheet") != null);
        }

        [Fact]
        public void NoProgramGroupAndAnEmptyToolNameShowTheCodesMessages()
        {
            // M001-P01 has no program groups. The script answers only the tool library, adding a
            // tool with an empty name.
            var run = Run("M001-P01.prt", "Mt_Post_Process,Mt_Program_Remark,Mt_Tool_Library",
                "ToolLibraryDialog.tree_controlLibrary=select Default", "ToolLibraryDialog.buttonAddTool=click",
                "CreateToolDialog.stringName=", "CreateToolDialog=Ok", "ToolLibraryDialog=Ok");

            // Post process lists it, program remark shows it in a box.
            Assert.Equal(2, run.Output.Split('\n').Count(l => l.Contains("The electrode is not programmed and the program sheet cannot be generated")));
            // The empty tool name's message, as the plug-in prints it.
            Assert.Contains("刀具名称不能为空", run.Output);
            // Default.tlb still holds only its 2 shipped tools, so the nameless tool was not
            // saved.
            Assert.Equal(2, Regex.Matches(File.ReadAllText(Resource(run, "Library", "Default.tlb")), "<Tool>").Count);

            // E1 with its finishing in the roughing group (a tool change) and D4's adjust register 3 (tool number 2).
            run = NxHostRun.Start(Path.Combine("Cam", "E1.prt"), "Mt_Post_Process", "PostProcessDialog=Ok", folder =>
            {
                string part = Path.Combine(folder, "work", "E1.prt");
                // Replace changes the adjust register from 2 to 3, and moves FINISH from program 7
                // to program 6.
                File.WriteAllText(part, File.ReadAllText(part).Replace("i.TlAdjReg=2", "i.TlAdjReg=3").Replace("FINISH\tprogram=7", "FINISH\tprogram=6"));
            });
            // Both tools now cut within E1_R1, which must be reported as a repeated tool change.
            Assert.Contains("E1_R1: the program group changes tools multiple times", run.Output);
            // D4's adjust register 3 no longer matches its tool number 2, so FINISH is listed for
            // a reset.
            Assert.Contains("Please reset the tool numbers.,FINISH  D4", run.Output);
        }
    }
}
