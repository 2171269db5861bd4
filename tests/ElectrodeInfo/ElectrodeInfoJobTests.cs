/*
 * Runs the electrode info jobs end to end and checks what they leave behind. Each test starts
 * NxHost through NxHostRun on a fresh copy of a sample part, with menu actions and
 * newline-separated "control=value" answers. It then reads the printed output, the saved part
 * parsed by PartFile, and files written under the run's work/ and home/data folders. Most tests
 * change the copied folder through the prepare callback. NxHostRun calls it after copying the
 * plug-in, part and answers but before starting the process, so config edits and extra files are
 * in place when NxHost starts.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using MtImsLibrary.Customer;
using MtImsLibrary.Server;
using MtNxHelper.ElectrodeInfo;
using Tests.Support;
using Xunit;

namespace Tests.ElectrodeInfo
{
    /// <summary>
    /// The electrode info jobs run from NxHost on tests/Data/ElectrodeInfo/M001-EL.prt: mould M001 with
    /// electrode E1 (graphite, two bodies) and E2 (copper). E1.prt beside it is E1's exported part,
    /// programmed, which the batch jobs find in work/Electrode.
    /// </summary>
    public class ElectrodeInfoJobTests
    {
        /// <summary>
        /// All but one test start here. prepare receives the run's own folder, so anything it
        /// writes lands where NxHost will look.
        /// </summary>
        private static NxHostRun Run(string actions, string answers, Action<string> prepare = null)
        {
            // A relative path that is not an existing file is resolved by NxHostRun.Start under
            // tests/Data.
            return NxHostRun.Start(Path.Combine("ElectrodeInfo", "M001-EL.prt"), actions, answers, prepare);
        }

        /// <summary>
        /// Puts the exported and programmed E1.prt where a batch job expects an electrode part.
        /// </summary>
        private static void CopyElectrodePart(string folder)
        {
            // File.Copy does not create the target directory, and without overwrite it throws if
            // E1.prt is already there.
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(NxHostRun.Root, "tests", "Data", "ElectrodeInfo", "E1.prt"), Path.Combine(folder, "E1.prt"));
        }

        /// <summary>
        /// This is a plain text replace over the whole SystemConfig.xml, so every occurrence
        /// changes. If `from` does not match the file's exact text, the file is rewritten unchanged
        /// and the test silently runs with the default setting.
        /// </summary>
        private static void EditConfig(string folder, string from, string to)
        {
            string config = Path.Combine(folder, "application", "SystemConfig.xml");
            File.WriteAllText(config, File.ReadAllText(config).Replace(from, to));
        }

        [Fact]
        public void ExplorerListsEachElectrodeOnceAndExportsItsPartMtpAndJmml()
        {
            // The click exports and Cancel closes the form so the run ends. The config edit turns
            // on the jmml output checked at the end.
            var run = Run("Mt_Electrode_Explorer", "ElectrodeExplorerForm.tsmExportPart=click\nElectrodeExplorerForm=Cancel",
                folder => EditConfig(folder, "<OutPropertyToJmml>false", "<OutPropertyToJmml>true"));

            // E1's two bodies are one electrode; the grouping names them after it.
            Assert.Equal(new[] { "E1", "E2" }, Regex.Matches(run.Output, @"lvElectrodes: (\w+)").Cast<Match>().Select(m => m.Groups[1].Value));
            // Both saved bodies still carry E1's name.
            Assert.Equal(2, run.Saved.Of("body", "E1").Count());
            string work = Path.Combine(run.Folder, "work");
            // The exported part goes to work/Electrode, while the mtp for E2 goes to a folder
            // named after the mould part.
            var part = new PartFile(Path.Combine(work, "Electrode", "E1.prt"));
            Assert.Equal("GR", PartFile.Get(part.Of("part").Single(), "Rough_Materials"));
            Assert.Contains(part.Of("face"), f => PartFile.Get(f, "DatumFace") == "1");
            Assert.True(File.Exists(Path.Combine(work, "M001-EL", "E2.mtp")));
            Assert.Contains("ELECTRODE_NAME=E1", File.ReadAllText(Path.Combine(work, "Electrode", "jmml", "GRE1.jmml")));
        }

        [Fact]
        public void ExplorerExportsEachElectrodesOwnSheetsAsPdfWhenOneIdStartsAnother()
        {
            // The drawing part's electrodes renamed E1 and E10 (layer mode): sheets M001-P01-E1_... and M001-P01-E10_...
            var run = NxHostRun.Start(Path.Combine("ElectrodeDrawing", "M001-P01.prt"), "Mt_Electrode_Drawing,Mt_Electrode_Explorer",
                "ElectrodeDrawingDialog=Ok\nElectrodeExplorerForm.tsmExportPDF=click\n" +
                "ElectrodeExplorerForm.lvElectrodes=M001-P01-E1\nElectrodeExplorerForm.tsmExportPDF=click\nElectrodeExplorerForm=Cancel", folder =>
                {
                    // Layer mode is switched on here because the rename below only applies to it.
                    EditConfig(folder, "<ElectrodeManagementType>Component<", "<ElectrodeManagementType>Layer<");
                    string part = Path.Combine(folder, "work", "M001-P01.prt");
                    // E01 is replaced before E02, and neither result contains the other's source
                    // text, so E1 and E10 end up distinct. E1 is then a prefix of E10, which a
                    // match on the start of a sheet name would confuse.
                    File.WriteAllText(part, File.ReadAllText(part).Replace("M001-P01-E01", "M001-P01-E1").Replace("M001-P01-E02", "M001-P01-E10"));
                });

            // The bill lands under home/data because NxHostRun points XDG_DATA_HOME there.
            string bill = File.ReadAllText(Path.Combine(run.Folder, "home", "data", "MtImsLibrary", "Bill", "Coordinate", "M001-P01-E1.xml"));
            // E1's bill lists only its own sheet, not E10's, even though E10's sheet name also
            // starts with "M001-P01-E1".
            Assert.Equal(new[] { "M001-P01-E1_M001_WORKPIECE.pdf" }, Regex.Matches(bill, "<FileName>([^<]*)</FileName>").Cast<Match>().Select(m => m.Groups[1].Value));
            // E10 is exported once, by the first click with every electrode checked. The second
            // click has only E1 checked.
            Assert.Single(Regex.Matches(run.Output, "Export electrode M001-P01-E10_"));
            // Exporting E1 alone again leaves E10's PDF.
            Assert.Single(Directory.GetFiles(run.Folder, "M001-P01-E10_M001_WORKPIECE.pdf", SearchOption.AllDirectories));
        }

        [Fact]
        public void ExplorerExportWithNothingCheckedShowsItsMessage()
        {
            // An empty value for the list leaves no electrode checked.
            var run = Run("Mt_Electrode_Explorer", "ElectrodeExplorerForm.lvElectrodes=\nElectrodeExplorerForm.tsmExportPart=click\nElectrodeExplorerForm=Cancel");

            Assert.Contains("Please select the numbers that need to be exported", run.Output);
            Assert.False(File.Exists(Path.Combine(run.Folder, "work", "Electrode", "E1.prt")));
        }

        [Fact]
        public void MaterialListExportsOneRowPerElectrodeWithTheTotalSavesTheBillAndKeepsItsLayout()
        {
            // The same key is used to seed the layout before the run and to read it back
            // afterwards.
            const string Key = "cm68cnu5-nt5e-9sm1-824r-1y547kzdt7em";
            string customer = null;
            var run = Run("Mt_Electrode_Material", "ElectrodeMaterialListFormTest.tsExport=click\nMessageBox=Ok\nElectrodeMaterialListFormTest.tsSave=click", folder =>
            {
                // The page number label is shown, with no row: it goes on the first free row (2).
                EditConfig(folder, "F,6,3,false,1", "H,8,0,true,1");
                customer = Path.Combine(folder, "home", "data", "MtImsLibrary", "Customer");
                // The layout is written into the run's Customer folder before NxHost starts. The
                // off-screen X of -5000 lets the check below tell whether closing wrote a new
                // location.
                UseCustomerData(customer, () => CustomerData.SaveCustomerData(Key, new ElectrodeMaterialListFormCustomizeData { FormSize = new Size(900, 700), FormLocation = new Point(-5000, 0) }));
            });

            string bills = Path.Combine(run.Folder, "home", "data", "MtImsLibrary", "Bill", "Material");
            using (var xlsx = SpreadsheetDocument.Open(Directory.GetFiles(bills, "*.xlsx").Single(), false))
            {
                var book = xlsx.WorkbookPart;
                // Excel allows sheet names of 1 to 31 characters.
                Assert.InRange(book.Workbook.Descendants<Sheet>().Single().Name.Value.Length, 1, 31);
                var strings = book.SharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().Select(s => s.InnerText).ToList();
                var cells = book.WorksheetParts.Single().Worksheet.Descendants<Cell>().ToList();
                // Text cells point into the shared string table by index, and other cells hold
                // their value inline. Single throws if the cell is missing or duplicated.
                string At(string reference)
                {
                    var cell = cells.Single(c => c.CellReference == reference);
                    return cell.DataType?.Value == CellValues.SharedString ? strings[int.Parse(cell.CellValue.Text)] : cell.CellValue.Text;
                }

                // "1/1" is page one of one, placed at the column and row set by the config edit.
                Assert.Equal("1/1", At("H2"));
                // The header sits in row 4, followed by one row per electrode in order.
                Assert.Equal(new[] { "电极编号", "E1", "E2" }, new[] { At("A4"), At("A5"), At("A6") });
                // The total row: the count of electrodes and the sum of their rough counts.
                Assert.Equal("2", At("A7"));
                // The sum is parsed with the invariant culture because the workbook stores numbers
                // with a point.
                Assert.Equal(2, double.Parse(At("D7"), CultureInfo.InvariantCulture));
            }

            // The .mat bill saved next to the workbook lists the same electrodes in the same
            // order.
            var bill = LocalFileManager.GetElectrodeMaterialBill(Directory.GetFiles(bills, "*.mat").Single());
            Assert.Equal(new[] { "E1", "E2" }, bill.Electrodes.Select(e => e.Electorde_ID));

            // The layout was restored (the size) and saved again on closing (the location).
            ElectrodeMaterialListFormCustomizeData layout = null;
            UseCustomerData(customer, () => layout = (ElectrodeMaterialListFormCustomizeData)CustomerData.GetCustomerData(Key));
            Assert.Equal(new Size(900, 700), layout.FormSize);
            // Only the location is expected to change, because the test seeded it at -5000.
            Assert.NotEqual(-5000, layout.FormLocation.X);
        }

        [Fact]
        public void MaterialListExportUnderACommaCultureWritesNumbersWithAPointAndBooleansAsOneOrZero()
        {
            // The values are saved so they can be put back. A null restores the variable as unset.
            string lang = Environment.GetEnvironmentVariable("LANG"), all = Environment.GetEnvironmentVariable("LC_ALL");
            NxHostRun run;
            try
            {
                // ProcessStartInfo copies the current environment when NxHostRun creates it, so
                // NxHost starts under a German culture, whose decimal separator is a comma.
                Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
                Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
                // Column H tells whether the electrode has semi-finishing (true/false), column I is twice its weight.
                run = Run("Mt_Electrode_Material", "ElectrodeMaterialListFormTest.tsExport=click\nMessageBox=Ok", folder => EditConfig(folder, "</TableColumns>",
                    "<TableColumn><Alignment>Center</Alignment><Bold>false</Bold><FontName></FontName><FontSize>9</FontSize><DisplayText>Semi</DisplayText>" +
                    "<Expression>{Semi_Finish_Count}&gt;0</Expression><FormatString></FormatString><Index>7</Index><Name></Name><TotalType>None</TotalType><Width>60</Width></TableColumn>" +
                    "<TableColumn><Alignment>Center</Alignment><Bold>false</Bold><FontName></FontName><FontSize>9</FontSize><DisplayText>2W</DisplayText>" +
                    "<Expression>{Weight}*2</Expression><FormatString></FormatString><Index>8</Index><Name></Name><TotalType>None</TotalType><Width>60</Width></TableColumn></TableColumns>"));
            }
            finally
            {
                // The restore runs in finally, even if Start throws, so later tests (run one at a
                // time) see the original culture.
                Environment.SetEnvironmentVariable("LANG", lang);
                Environment.SetEnvironmentVariable("LC_ALL", all);
            }

            string bills = Path.Combine(run.Folder, "home", "data", "MtImsLibrary", "Bill", "Material");
            using (var xlsx = SpreadsheetDocument.Open(Directory.GetFiles(bills, "*.xlsx").Single(), false))
            {
                var cells = xlsx.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Cell>().ToList();
                string At(string reference) => cells.Single(c => c.CellReference == reference).CellValue.Text;

                // The total is written with two decimals and a point, not a comma.
                Assert.Equal("2.00", At("D7"));
                // Every numeric cell must use a point, including the added columns.
                Assert.All(cells.Where(c => c.DataType?.Value == CellValues.Number), c => Assert.Matches(@"^-?\d+(\.\d+)?$", c.CellValue.Text));
                // A false comparison is written as 0, not as the word; neither electrode has
                // semi-finishing.
                Assert.Equal(new[] { "0", "0" }, new[] { At("H5"), At("H6") });
                // These are each electrode's weight doubled, computed under the comma culture but
                // written with a point.
                Assert.Equal(new[] { "0.81", "3.22" }, new[] { At("I5"), At("I6") });
            }
        }

        /// <summary>
        /// CustomerData.Folder is static, so this points the test's own reads and writes at the
        /// run's store, then clears it in finally so no later call keeps using that folder.
        /// </summary>
        private static void UseCustomerData(string folder, Action action)
        {
            CustomerData.Folder = folder;
            try
            {
                action();
            }
            finally
            {
                CustomerData.Folder = null;
            }
        }

        [Fact]
        public void BatchPostProcessWritesTheNcFilesOfTheElectrodesWithParts()
        {
            // Only E1 has a part in work/Electrode, so it is the only electrode listed.
            var run = Run("Mt_Batch_Post_Process", "BatchPostProcessForm.tsPostProcess=click",
                folder => CopyElectrodePart(Path.Combine(folder, "work", "Electrode")));

            Assert.Equal(new[] { "E1" }, Regex.Matches(run.Output, @"lvElectrodes: (\w+)").Cast<Match>().Select(m => m.Groups[1].Value));
            // The NC files are sorted by electrode and machine type, and this one holds a tool
            // change.
            Assert.Contains("T2 M6", File.ReadAllText(Path.Combine(run.Folder, "work", "Electrode", "NC", "E1", "MILL_3_AXIS", "E1_R2.nc")));
            // A successful post process shows no information window.
            Assert.DoesNotContain("Form ShowInformationWinFrm", run.Output);
        }

        [Fact]
        public void BatchCheckPointSavesThePointsOfALoadedElectrodePart()
        {
            // The file dialog answer picks the E1.prt copied into work.
            var run = Run("Mt_Batch_Check_Point", "BatchCheckPointForm.tsLoadElectrode=click\nFileDialog=E1.prt\nBatchCheckPointForm.tsGenerate=click",
                folder => CopyElectrodePart(Path.Combine(folder, "work")));

            // NxHost prints a line for any message this form shows; none is expected.
            Assert.DoesNotContain("Form BatchCheckPointForm.", run.Output);
            // The points file is saved beside the part with a .cpt extension.
            var points = XDocument.Load(Path.Combine(run.Folder, "work", "E1.cpt")).Root.Elements();
            Assert.NotEmpty(points.Single(e => e.Name.LocalName == "ShapePoints").Elements());
        }

        [Fact]
        public void BatchCheckPointLeavesAnElectrodeWhosePointsCouldNotBeSavedToBeCheckedAgain()
        {
            var run = Run("Mt_Batch_Check_Point", string.Join("\n", "BatchCheckPointForm.tsLoadElectrode=click", "FileDialog=E1.prt;E2.prt",
                "BatchCheckPointForm.tsGenerate=click", "BatchCheckPointForm.lvElectrodes=E1,E2", "BatchCheckPointForm.tsCheckPoint=click",
                "ElectrodeCheckPointDialog=Ok", "ElectrodeCheckPointDialog=Ok"), folder =>
                {
                    // E2 is a copy of E1; a folder stands where its points file E2.cpt goes.
                    string work = Path.Combine(folder, "work");
                    CopyElectrodePart(work);
                    // The \b stops "=E10" from matching, so only values that are exactly E1 become
                    // E2.
                    File.WriteAllText(Path.Combine(work, "E2.prt"), Regex.Replace(File.ReadAllText(Path.Combine(work, "E1.prt")), @"=E1\b", "=E2"));
                    // The directory blocks writing the file of that name, so E2's save fails.
                    Directory.CreateDirectory(Path.Combine(work, "E2.cpt"));
                });

            // Checking E1's points goes on to E2, left checked and not generated, whose save fails again.
            Assert.Contains("ElectordeCheckPoint CheckPoint: " + Path.Combine(run.Folder, "work", "E2.cpt"), run.Output);
        }

        [Fact]
        public void EditInformationLeavesTheNewAttributesAndLayerOnTheElectrodesBodies()
        {
            // E1 is selected first, so the remark and layer apply to its bodies alone.
            var run = Run("Mt_Edit_Electrode_Information", string.Join("\n", "EditElectrodeInformationDialog.tree_control0=select E1",
                "EditElectrodeInformationDialog.stringEDMRemark=Deep rib", "EditElectrodeInformationDialog.integerLayer=5",
                "EditElectrodeInformationDialog.buttonMtApply=click", "EditElectrodeInformationDialog=Ok"));

            var e1 = run.Saved.Of("body", "E1").ToList();
            Assert.Equal(2, e1.Count);
            // EDM_Remarks is found through its attribute title, while layer is a direct field of
            // the body.
            Assert.All(e1, b => Assert.Equal(("Deep rib", "5"), (PartFile.Get(b, "EDM_Remarks"), b["layer"])));
            // E2 keeps its layer 2, which shows the edit reached no other electrode.
            Assert.Equal("2", run.Saved.Of("body", "E2").Single()["layer"]);
        }

        [Fact]
        public void EditInformationWithEveryStageOffWritesNoMaterialOnTheElectrodesBodies()
        {
            var run = Run("Mt_Edit_Electrode_Information", string.Join("\n", "EditElectrodeInformationDialog.tree_control0=select E1",
                "EditElectrodeInformationDialog.useRough=false", "EditElectrodeInformationDialog.useSemiFinish=false",
                "EditElectrodeInformationDialog.useFine=false", "EditElectrodeInformationDialog.buttonMtApply=click", "EditElectrodeInformationDialog=Ok"));

            var e1 = run.Saved.Of("body", "E1").ToList();
            Assert.Equal(2, e1.Count);
            // PartFile.Get returns null for a missing key, so "" means the material attribute is
            // present but empty.
            Assert.All(e1, b => Assert.Equal(("0", ""), (PartFile.Get(b, "Rough_Count"), PartFile.Get(b, "ELE_MATERIAL"))));
        }
    }
}
