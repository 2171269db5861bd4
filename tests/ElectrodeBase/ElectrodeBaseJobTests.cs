/*
 * These xUnit tests drive the electrode base jobs through NxHostRun, each with a script of dialog
 * answers and selections, and then check the part objects it saved and the text it printed. Run
 * starts every job except one, and first rewrites the copied SystemConfig.xml so that electrodes
 * are managed as layers. An optional prepare callback then edits the copied work part before the
 * job starts. The checks find bodies, faces and layer categories by kind and name through
 * Saved.Of, and read their attributes through PartFile.Get.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MtImsLibrary;
using Tests.Support;
using Xunit;

namespace Tests.ElectrodeBase
{
    /// <summary>
    /// The electrode base jobs run through NxHost with electrodes kept on layers of the work part.
    /// M002-P05 holds the bodies to make electrodes of; M002-P06 is what create base (SHAPE) and
    /// non-standard (NS, as M002-P05-E02 on layer 102, there with a shape under its base) made of it.
    /// </summary>
    public class ElectrodeBaseJobTests
    {
        /// <summary>
        /// Source part holding the bodies to build electrodes from; the create, non-standard and
        /// from-other tests start here.
        /// </summary>
        private const string Shapes = "ElectrodeBase/M002-P05.prt";
        /// <summary>
        /// Part with electrodes E01 and E02 already made; the edit, delete and delete-property
        /// tests start here.
        /// </summary>
        private const string Electrodes = "ElectrodeBase/M002-P06.prt";

        [Fact]
        public void CreateBase_RefusesAnEmptyNumber_ThenPutsTheNamedElectrodeOnItsLayer()
        {
            // The first Ok is answered with an empty number, so the dialog must refuse it and stay
            // open. The second Ok comes only after a real number and a remark from the remark
            // dialog, and that one is accepted.
            var run = Run(Shapes, "Mt_Electrode_Create_Base", @"Select=SHAPE
CreateElectrodeBaseDialog.stringEleID=
CreateElectrodeBaseDialog=Ok
CreateElectrodeBaseDialog.stringEleID=M002-P05-E07
CreateElectrodeBaseDialog.buttonSelectNc=click
ElectrodeRemarkDialog.lbxRemark=Keep datum
ElectrodeRemarkDialog=Ok
CreateElectrodeBaseDialog=Ok");

            // Proves the empty number was refused rather than passed on to create an electrode
            // without a number.
            Assert.Contains("The number cannot be empty", run.Output);
            // Single also proves that the refused attempt left no second body with this name.
            var body = run.Saved.Of("body", "M002-P05-E07").Single();
            Assert.Equal("101", body["layer"]);
            Assert.Equal("M002-P05-E07", PartFile.Get(body, "Electorde_ID"));
            Assert.Equal("Keep datum", PartFile.Get(body, "Processing_Remarks"));
            // The type the electrode jobs look for (PropertyTool.IsElectrode).
            Assert.Equal(ObjectTypeEnum.EDM_ELECTRODE.ToString(), PartFile.Get(body, "Object_Type"));
            // The max attribute holds x,y,z, so index 2 is the top height. A value above 55 means
            // the base sits above the shape.
            Assert.True(double.Parse(body["max"].Split(',')[2]) > 55, "the base stands on the shape");
            // The datum face is the base's lower face beside the shape (its box ends above the shape's tip).
            var datum = run.Saved.Of("face").Single(f => f["body"] == body["id"] && PartFile.Get(f, "DatumFace") == "1");
            // Each box in the boxes list appears to own six face indices, so index / 6 picks the
            // datum face's box; for example, face 13 falls in box 2. That box's third value must
            // lie above the body's lowest z.
            Assert.True(double.Parse(body["boxes"].Split(';')[int.Parse(datum["index"]) / 6].Split(',')[2]) > double.Parse(body["min"].Split(',')[2]));
        }

        [Fact]
        public void CreateBase_GivesTheElectrodeAfterANonStandardOneTheNextNumberAndLayer()
        {
            // The two jobs run in order in one session. The non-standard job's answers end with an
            // empty Select before create base is given SHAPE.
            var run = Run(Shapes, "Mt_Electrode_Non_Standard,Mt_Electrode_Create_Base",
                "Select=NS\nElectrodeNonStandardDialog.faceDatumPlane=NS_TOP\nElectrodeNonStandardDialog.faceDatumFace=NS_SIDE\nElectrodeNonStandardDialog=Ok\nSelect=\n" +
                "Select=SHAPE\nCreateElectrodeBaseDialog=Ok\n");

            // Each electrode on a layer of its own, in its own category and in the electrode category.
            Assert.Equal("101", run.Saved.Of("body", "M002-P05-E01").Single()["layer"]);
            // The non-standard electrode took E01 and layer 101, so create base moves on to E02
            // and 102.
            Assert.Equal("102", run.Saved.Of("body", "M002-P05-E02").Single()["layer"]);
            // Each electrode's own category lists only its layer.
            Assert.Equal("101", run.Saved.Of("layer-category", "M002-P05-E01").Single()["layers"]);
            Assert.Equal("102", run.Saved.Of("layer-category", "M002-P05-E02").Single()["layers"]);
            // The shared electrode category lists both layers, in creation order.
            Assert.Equal("101,102", run.Saved.Of("layer-category", "ElectrodeCate").Single()["layers"]);
        }

        [Fact]
        public void NonStandard_AsksForTheDatumFaces_ThenTakesOneSideFace()
        {
            // The first Ok has no datum faces picked, which should give the prompt. The second Ok
            // comes after both faces are set.
            var run = Run(Shapes, "Mt_Electrode_Non_Standard", @"Select=NS
ElectrodeNonStandardDialog=Ok
ElectrodeNonStandardDialog.faceDatumPlane=NS_TOP
ElectrodeNonStandardDialog.faceDatumFace=NS_SIDE
ElectrodeNonStandardDialog=Ok");

            // Shows the first Ok was rejected for the missing datum faces.
            Assert.Contains("Please select datum plane and side face", run.Output);
            var body = run.Saved.Of("body", "M002-P05-E01").Single();
            Assert.Equal("101", body["layer"]);
            // The chosen datum plane is marked with Plane_2Dcoordinate and the side face with
            // Plane_1Coordinate. Delete base later relies on these marks to find the plane.
            Assert.Equal("1", PartFile.Get(run.Saved.Of("face", "NS_TOP").Single(), "Plane_2Dcoordinate"));
            Assert.Equal("1", PartFile.Get(run.Saved.Of("face", "NS_SIDE").Single(), "Plane_1Coordinate"));
        }

        [Fact]
        public void EditNonStandard_WritesTheChangedAttributesBackToTheElectrode()
        {
            // Only the EDM remark changes here; the datum faces are given again as they were.
            var run = Run(Electrodes, "Mt_Edit_Electrode_Non_Standard", @"Select=M002-P05-E02
ElectrodeNonStandardDialog.faceDatumPlane=NS_TOP
ElectrodeNonStandardDialog.faceDatumFace=NS_SIDE
ElectrodeNonStandardDialog.stringEDMRemark=EDITED
ElectrodeNonStandardDialog=Ok");

            var body = run.Saved.Of("body", "M002-P05-E02").Single();
            // Editing keeps the electrode on its existing layer 102.
            Assert.Equal("102", body["layer"]);
            Assert.Equal("EDITED", PartFile.Get(body, "EDM_Remarks"));
        }

        [Fact]
        public void FromOther_ConvertsAQuickCamElectrode_AndRefusesANumberWithASpace()
        {
            // QuickCam is chosen as the source type, and two bodies are selected, the second with
            // a space in its name.
            var run = Run(Shapes, "Mt_From_Other", @"OtherElectrodeAttributeTypeDialog.enumEleProperty=QuickCam
Select=Q-E01,Q E02
OtherElectrodeAttributeToLanrelorDialog=Ok");

            // Only the name with the space is refused, and the other body is still converted.
            Assert.Contains("Numbers are not allowed to contain the character", run.Output);
            var body = run.Saved.Of("body", "Q-E01").Single();
            Assert.Equal("Q-E01", PartFile.Get(body, "Electorde_ID"));
            // The converted electrode gets a Fine_Count of 2 from the conversion.
            Assert.Equal("2", PartFile.Get(body, "Fine_Count"));
            Assert.Contains(run.Saved.Of("face"), f => f["body"] == body["id"] && PartFile.Get(f, "Plane_2Dcoordinate") == "1");
            // The refused body gets no electrode number at all.
            Assert.Null(PartFile.Get(run.Saved.Of("body", "Q E02").Single(), "Electorde_ID"));
        }

        [Fact]
        public void EditEDMDirection_WritesTheRetreatAttributes()
        {
            // The retract preview, on at -Z first, moves the copy up, away from the workpiece.
            var run = Run(Electrodes, "Mt_Edit_Electrode_EDM_Direction", @"Select=M002-P05-E01
EditElectrodeEDMDirectionDialog.toggleSideDirectionEDM=true
EditElectrodeEDMDirectionDialog.enumSideDirectionEDM=+X
EditElectrodeEDMDirectionDialog.doubleSideDistance=12.5
EditElectrodeEDMDirectionDialog=Ok");

            // The side direction is saved as the enum name, while the remark carries the +X label
            // shown in the dialog.
            var body = run.Saved.Of("body", "M002-P05-E01").Single();
            Assert.Equal(EDMSideDirectionEnum.PlusX.ToString(), PartFile.Get(body, "Processing_Side_Direction"));
            Assert.Equal("12.5", PartFile.Get(body, "Processing_Retreat_Distance"));
            Assert.Contains("+X", PartFile.Get(body, "EDM_Retreat_DistanceRemark"));
            // A side move of 12.5 toward +X must not be reported as interfering.
            Assert.DoesNotContain("interference", run.Output);
        }

        [Fact]
        public void EditEDMDirection_KeepsTheSavedFixtureOffset()
        {
            // M002-P05-E01 with a fixture offset of 3, -2 saved; OK without moving the fixture.
            var run = Run(Electrodes, "Mt_Edit_Electrode_EDM_Direction", "Select=M002-P05-E01\nEditElectrodeEDMDirectionDialog=Ok", folder =>
            {
                // prepare runs on the copied folder, so editing this file changes only this run's
                // input.
                string part = Path.Combine(folder, "work", Path.GetFileName(Electrodes));
                // Only the line for E01's body is changed, which gives it a nonzero saved offset.
                File.WriteAllLines(part, File.ReadAllLines(part).Select(l => l.Contains("\tname=M002-P05-E01\t")
                    ? l.Replace("Fixture_Center_Offset_X=0", "Fixture_Center_Offset_X=3").Replace("Fixture_Center_Offset_Y=0", "Fixture_Center_Offset_Y=-2") : l));
            });

            var body = run.Saved.Of("body", "M002-P05-E01").Single();
            // Pressing OK without moving the fixture must write back 3 and -2 rather than reset
            // them to 0.
            Assert.Equal("3", PartFile.Get(body, "Fixture_Center_Offset_X"));
            Assert.Equal("-2", PartFile.Get(body, "Fixture_Center_Offset_Y"));
        }

        [Fact]
        public void CreateBase_WithoutBlankIncrements_KeepsTheClampingHeightInTheBlank()
        {
            // The empty Select closes the job after the single base is made.
            var run = Run(Shapes, "Mt_Electrode_Create_Base", "Select=SHAPE\nCreateElectrodeBaseDialog.toggleBlackAutoIncremental=false\nCreateElectrodeBaseDialog=Ok\nSelect=\n");

            // Shape and base 29 high, clamping 10, and 1 more for a clamping height of 5 or more.
            Assert.Equal("48*28*40", PartFile.Get(run.Saved.Of("body", "M002-P05-E01").Single(), "Material_Spec"));
        }

        [Fact]
        public void NonStandard_WithoutBlankIncrements_KeepsTheClampingHeightInTheBlank()
        {
            // The blank height is set to 12 with auto increments off, so the clamping height
            // becomes part of the blank size.
            var run = Run(Shapes, "Mt_Electrode_Non_Standard", @"Select=NS
ElectrodeNonStandardDialog.toggleBlackAutoIncremental=false
ElectrodeNonStandardDialog.integerBlankHeight=12
ElectrodeNonStandardDialog.faceDatumPlane=NS_TOP
ElectrodeNonStandardDialog.faceDatumFace=NS_SIDE
ElectrodeNonStandardDialog=Ok");

            // Shape 22 high, clamping 12, and 1 more for a clamping height of 5 or more.
            Assert.Equal("28*28*35", PartFile.Get(run.Saved.Of("body", "M002-P05-E01").Single(), "Material_Spec"));
        }

        [Fact]
        public void DeleteBase_ClearsTheElectrodes_AndFindsTheirDatumPlanes()
        {
            // Both electrodes are deleted in one job: E01, made by create base, and E02, made as
            // non-standard.
            var run = Run(Electrodes, "Mt_Delete_Electrode_Base", "Select=M002-P05-E01,M002-P05-E02");

            // Every body named as an electrode is gone, and no object keeps an electrode number.
            Assert.Empty(run.Saved.Of("body").Where(b => b.ContainsKey("name") && b["name"].StartsWith("M002-P05-E")));
            Assert.DoesNotContain(run.Saved.Objects, o => PartFile.Get(o, "Electorde_ID") != null);
            // Every layer category, including the shared electrode one, is left with an empty
            // layer list.
            Assert.All(run.Saved.Of("layer-category"), c => Assert.Equal(string.Empty, c["layers"]));
            // Both datum planes are found (create base marks DatumFace, non-standard Plane_2Dcoordinate).
            Assert.DoesNotContain("The electrode datum plane was not found", run.Output);
            // Each is trimmed at its base's lower face: its shape is left (the non-standard one's
            // datum plane is its back, so it is trimmed at the face marked Plane_2Dcoordinate_Minus).
            Assert.DoesNotContain("Trim body", run.Output);
            // The shape left on layer 101 has the box it had before its base was added, with a top
            // at z 57.
            var shape = run.Saved.Of("body").Single(b => b["layer"] == "101");
            Assert.Equal("40,30,40", shape["min"]);
            Assert.Equal("80,50,57", shape["max"]);
            // The non-standard electrode's shape, trimmed at its back face, tops out at z 50.
            Assert.Equal("25,25,50", run.Saved.Of("body").Single(b => b["layer"] == "102")["max"]);
        }

        [Fact]
        public void DeleteBase_OfBothPlacementsOfAnElectrodePart_DeletesItsComponentsOnce()
        {
            // #1137 and #1248: the electrode body's occurrences in the two components.
            var run = NxHostRun.Start("ElectrodeBase/M002-P05-TWICE.prt", "Mt_Delete_Electrode_Base", "Select=#1137,#1248",
                folder => File.Copy(Path.Combine(NxHostRun.Root, "tests", "Data", "Assembly", "M002-P05-E01.prt"), Path.Combine(folder, "work", "M002-P05-E01.prt")));

            // Both selected occurrences belong to one electrode part, so every component goes but
            // the part is removed only once.
            Assert.Empty(run.Saved.Of("component"));
            Assert.Single(run.Saved.Of("body"));
            // The electrode part file is moved into work/Delete rather than left in place.
            Assert.True(File.Exists(Path.Combine(run.Folder, "work", "Delete", "M002-P05-E01.prt")));
        }

        [Fact]
        public void DeleteProperty_RemovesTheTypeAndTheDatumFaceAttributes()
        {
            var run = Run(Electrodes, "Mt_Delete_Electrode_Property", "Select=M002-P05-E01");

            // Delete property removes the type mark but keeps the electrode number.
            var body = run.Saved.Of("body", "M002-P05-E01").Single();
            Assert.Null(PartFile.Get(body, "Object_Type"));
            Assert.Equal("M002-P05-E01", PartFile.Get(body, "Electorde_ID"));
            // None of the body's faces keeps a DatumFace mark.
            Assert.DoesNotContain(run.Saved.Of("face"), f => f["body"] == body["id"] && PartFile.Get(f, "DatumFace") != null);
        }

        /// <summary>Runs the job with the settings' electrode management set to layers, after <paramref name="prepare"/>.</summary>
        internal static NxHostRun Run(string part, string action, string answers, Action<string> prepare = null)
        {
            // The config rewrite runs before prepare, so a prepare callback sees the layer setting
            // already in place.
            return NxHostRun.Start(part, action, answers, folder =>
            {
                string config = Path.Combine(folder, "application", "SystemConfig.xml");
                // The regex replaces whatever single-word value the setting has with Layer. A
                // config without this tag is left as it was.
                File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "<ElectrodeManagementType>\\w+<", "<ElectrodeManagementType>Layer<"));
                // A null prepare skips any extra setup.
                prepare?.Invoke(folder);
            });
        }
    }
}
