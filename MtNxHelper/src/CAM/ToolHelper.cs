/*
 * Builds NX CAM tools in the work part's setup from plain Tool and Holder records. Each Create
 * method that takes a Tool and a Holder picks a template type and subtype, calls CreateToolBase to
 * place a new tool under the GENERIC_MACHINE group, opens the builder kind that matches that
 * subtype on it, and copies over the record fields that kind uses. It then calls
 * CreateTaperedShank when DefineShank is set and CreateHolder when a holder is given, and ends
 * with Commit followed by Destroy. No state is kept between calls, because each method fetches the
 * session and work part again. These methods show their failures in an error box instead of
 * throwing.
 */
using System;
using MtEntity.CAM;
using NXOpen;
using NXOpen.CAM;

namespace MtNxHelper.CAM
{
    /// <summary>
    /// Each Create method finds the machine group, creates a tool under it, sets the builder values
    /// from a Tool record, then commits and destroys the builder.
    /// </summary>
    public class ToolHelper
    {
        /// <summary>
        /// Creates the tool object under the GENERIC_MACHINE group of the work part's CAM setup,
        /// using the given template type, subtype and name.
        /// </summary>
        public static NXOpen.CAM.Tool CreateToolBase(string typeName, string subtypeName, string name)
        {
            // The work part read here is where the tool is created; the calling Create method
            // reads Parts.Work again to open its builder on the object returned.
            Session theSession = Session.GetSession();
            // The display part is read but not used here.
            Part workPart = theSession.Parts.Work;
            Part displayPart = theSession.Parts.Display;

            // The lookup by name expects the setup to hold a group named GENERIC_MACHINE.
            NCGroup tool_tool = workPart.CAMSetup.CAMGroupCollection.FindObject("GENERIC_MACHINE");
            // UseDefaultName.False makes the new tool take the given name instead of a generated
            // one.
            NCGroup toolGroup = workPart.CAMSetup.CAMGroupCollection.CreateTool(tool_tool, typeName, subtypeName, NCGroupCollection.UseDefaultName.False, name);
            // The cast holds for every subtype passed in by the Create methods in this class.
            NXOpen.CAM.Tool result = (NXOpen.CAM.Tool)toolGroup;

            // Callers keep this as a CAMObject and pass it to a builder factory. The tool is
            // already in the setup under GENERIC_MACHINE before any builder value is set.
            return result;
        }

        /// <summary>
        /// Sets the tapered shank only; callers check DefineShank before calling.
        /// </summary>
        public static void CreateTaperedShank(MtEntity.CAM.Tool toolData, MillingToolBuilder builder)
        {
            // The flag is turned on before the three shank values are set, and the values are
            // taken as given.
            builder.UseTaperedShank = true;

            // The parameter type is MillingToolBuilder, so every builder kind used in this class
            // (mill, T, barrel and each drill builder) reaches these shank builders through that
            // common base.
            builder.TaperedShankDiameterBuilder.Value = toolData.ShankDiameter;

            builder.TaperedShankLengthBuilder.Value = toolData.ShankLength;

            builder.TaperedShankTaperLengthBuilder.Value = toolData.ShankTaperLength;
        }

        /// <summary>
        /// Adds sections at indexes 0, 1, 2 and so on, in list order; with an empty list only the
        /// offset is set.
        /// </summary>
        public static void CreateHolder(MtEntity.CAM.Holder holderData, MillingToolBuilder builder)
        {
            // HolderSections starts as an empty list, so the loop runs zero times unless sections
            // were added. If the property was set to null, Count throws, and for the callers here
            // that lands in their catch and error box.
            for (int i = 0; i < holderData.HolderSections.Count; i++)
            {
                // Only LowerDiameter, Length, TaperAngle and CornerRadius go to the builder; the
                // section's UpperDiameter and ID are not read. For a list of two sections A and B,
                // A is added at index 0 and B at index 1.
                MtEntity.CAM.HolderSection section = holderData.HolderSections[i];
                // The index i is the position of the section in the builder, so list order sets
                // how the sections are stacked.
                builder.HolderSectionBuilder.Add(i, section.LowerDiameter, section.Length, section.TaperAngle, section.CornerRadius);
            }

            // The offset is set even when no sections were added.
            builder.HolderSectionBuilder.TlHolderOffsetBuilder.Value = holderData.Offset;
        }

        /// <summary>
        /// Adds a plain mill; errors from any step are caught and shown in a message box, and
        /// nothing is rethrown.
        /// </summary>
        public static void CreateMillTool(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            // The try block also covers CreateToolBase, so any exception from finding the group or
            // creating the tool ends in the error box rather than reaching the caller.
            try
            {
                Session theSession = Session.GetSession();
                // The builder below is opened through this work part's group collection, the same
                // collection CreateToolBase used to create the tool.
                Part workPart = theSession.Parts.Work;

                // Template type mill_planar with subtype MILL; the tool name comes straight from
                // the record and may be null.
                CAMObject camObject = CreateToolBase("mill_planar", "MILL", toolData.ToolName);

                // The builder edits the tool object that was just created, so the tool exists in
                // the setup even if a later step fails.
                MillToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(camObject);

                // Diameter is copied with no range check, so a record left at its default of zero
                // passes zero to the builder.
                tool.TlDiameterBuilder.Value = toolData.Diameter;

                // LowerRadius, not CornerRadius, feeds the corner radius here and in the chamfer
                // mill.
                tool.TlCor1RadBuilder.Value = toolData.LowerRadius;

                // TaperAngle goes in unchanged; the record holds it as a double, like every angle
                // there except TipAngle.
                tool.TlTaperAngBuilder.Value = toolData.TaperAngle;

                // TipAngle is a float and is widened to double here.
                tool.TlTipAngBuilder.Value = toolData.TipAngle;

                // The record's Length feeds the height builder, in this method and in every other
                // Create method except the step drill.
                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                // Flutes, ToolNumber, AdjustRegister and CutcomRegister are ints in the record.
                // The last three are set by every Create method in this class.
                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                // AdjustRegister and CutcomRegister are copied as given, and zero is their default
                // in the record.
                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                // Shank values are used only when DefineShank is set; otherwise the builder keeps
                // its own values.
                if (toolData.DefineShank)
                {
                    // Runs after the cutter values and on the same builder, so the shank values go
                    // out in the same Commit as the rest.
                    CreateTaperedShank(toolData, tool);
                }

                // A null holder means no holder sections are added.
                if (holderData != null)
                {
                    // Holder values are staged on this same builder, so they are committed
                    // together with the cutter and shank values.
                    CreateHolder(holderData, tool);
                }

                // Commit writes the builder values to the tool; the returned object is not used.
                NXObject nXObject1 = tool.Commit();

                // Destroy is skipped if Commit throws, because the catch only shows the message.
                tool.Destroy();
            }
            catch (Exception ex)
            {
                // The full exception text, with stack trace, goes to the user in an error box.
                UI.GetUI().NXMessageBox.Show("Create MillTool", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Like CreateMillTool, with a chamfer length and no tip angle.
        /// </summary>
        public static void CreateChamferMill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            // Same flow as CreateMillTool: create the tool, open a mill builder on it, copy
            // fields, then shank, holder, Commit and Destroy.
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                // Subtype CHAMFER_MILL under the mill_planar template type.
                CAMObject camObject = CreateToolBase("mill_planar", "CHAMFER_MILL", toolData.ToolName);

                // CHAMFER_MILL is edited through the same MillToolBuilder as MILL, and
                // ChamferLengthBuilder is reached through that type.
                MillToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlCor1RadBuilder.Value = toolData.LowerRadius;

                // ChamferLength is read by no other method in this class.
                tool.ChamferLengthBuilder.Value = toolData.ChamferLength;

                tool.TlTaperAngBuilder.Value = toolData.TaperAngle;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                // Commit comes after the optional shank and holder steps so that their values are
                // part of the committed tool.
                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create ChamferMill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Ball mill: diameter and taper angle, with no corner radius set.
        /// </summary>
        public static void CreateBallMill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            // Any failure from here to Destroy shows an error box titled Create BallMill, and the
            // method then returns normally.
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("mill_planar", "BALL_MILL", toolData.ToolName);

                // TlCor1RadBuilder is never assigned for BALL_MILL, so the corner radius keeps
                // whatever value this builder holds.
                MillToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                // Taper angle is the only shape value set besides diameter; LowerRadius and
                // TipAngle from the record are not read.
                tool.TlTaperAngBuilder.Value = toolData.TaperAngle;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create BallMill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Spherical mill: NeckDiameter goes to the shank diameter builder.
        /// </summary>
        public static void CreateSphericalMill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                // SPHERICAL_MILL is still created under the mill_planar template type and edited
                // through MillToolBuilder.
                CAMObject camObject = CreateToolBase("mill_planar", "SPHERICAL_MILL", toolData.ToolName);

                MillToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(camObject);

                // Diameter and neck diameter are the only shape values set here; TaperAngle,
                // LowerRadius and TipAngle are left to the builder.
                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlShankDiaBuilder.Value = toolData.NeckDiameter;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create SphericalMill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// T-cutter uses its own builder, with lower and upper corner radii.
        /// </summary>
        public static void CreateTcutter(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                // T_CUTTER gets a TToolBuilder rather than a MillToolBuilder. It is still passed
                // to CreateTaperedShank and CreateHolder as a MillingToolBuilder.
                CAMObject camObject = CreateToolBase("mill_planar", "T_CUTTER", toolData.ToolName);

                TToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateTToolBuilder(camObject);

                tool.TlLowCorRadBuilder.Value = toolData.LowerRadius;

                // UpRadius is read only here and in CreateBarrel, the two methods whose builders
                // have an upper corner radius.
                tool.TlUpCorRadBuilder.Value = toolData.UpRadius;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                // Diameter is set after the flute values here, unlike in the other methods; like
                // every other value, it still lands on the builder before Commit.
                tool.TlDiameterBuilder.Value = toolData.Diameter;

                // NeckDiameter feeds the shank diameter builder.
                tool.TlShankDiaBuilder.Value = toolData.NeckDiameter;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Tcutter", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Barrel tool: BarrelRadius and Ycenter set the barrel shape, along with upper and lower
        /// corner radii.
        /// </summary>
        public static void CreateBarrel(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                // BARREL is another mill_planar subtype, edited through BarrelToolBuilder.
                CAMObject camObject = CreateToolBase("mill_planar", "BARREL", toolData.ToolName);

                BarrelToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateBarrelToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlShankDiaBuilder.Value = toolData.NeckDiameter;

                // BarrelRadius and Ycenter are read only in this method, and both go in unchanged.
                tool.TlBarrelRadBuilder.Value = toolData.BarrelRadius;

                tool.TlYcenBarrelBuilder.Value = toolData.Ycenter;

                // Lower and upper corner radii come from LowerRadius and UpRadius, as in the
                // T-cutter.
                tool.TlLowCorRadBuilder.Value = toolData.LowerRadius;

                tool.TlUpCorRadBuilder.Value = toolData.UpRadius;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Barrel", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Thread mill under the hole_making template type; Pitch is set here.
        /// </summary>
        public static void CreateThreadMill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                // From here on the subtypes are created under the hole_making template type, while
                // CreateToolBase still places them under the GENERIC_MACHINE group.
                CAMObject camObject = CreateToolBase("hole_making", "THREAD_MILL", toolData.ToolName);

                // Each hole_making subtype in this class is opened with its own Drill builder
                // kind, chosen to match the subtype string.
                DrillThreadMillToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillThreadMillToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlShankDiaBuilder.Value = toolData.NeckDiameter;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                // Pitch is read only here and in CreateTap, and it goes to the builder as given.
                tool.TlPitchBuilder.Value = toolData.Pitch;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create ThreadMill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Standard drill: PointAngle and PointLength set the tip; CornerRadius is used, not
        /// LowerRadius.
        /// </summary>
        public static void CreateStdDrill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "STD_DRILL", toolData.ToolName);

                // The drill builder exposes point angle and point length, which none of the
                // mill_planar methods set.
                DrillStdToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillStdToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlPointAngBuilder.Value = toolData.PointAngle;

                tool.TlPointLengthBuilder.Value = toolData.PointLength;

                // Every hole_making method that sets TlCor1RadBuilder reads CornerRadius, and
                // every mill_planar method that sets it reads LowerRadius.
                tool.TlCor1RadBuilder.Value = toolData.CornerRadius;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create StdDrill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Center drill: InsertAngle feeds the included angle builder; bell and tip values set the
        /// stepped point.
        /// </summary>
        public static void CreateCenterdrill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "CENTERDRILL", toolData.ToolName);

                // CENTERDRILL is edited through DrillCenterBellToolBuilder, which carries the bell
                // and tip values set below.
                DrillCenterBellToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillCenterBellToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                // InsertAngle is the source of the included angle here, in the countersink and in
                // the tap.
                tool.TlIncludedAngBuilder.Value = toolData.InsertAngle;

                // BellAngle and BellDiameter are read by no other method in this class.
                tool.TlBellAngBuilder.Value = toolData.BellAngle;

                tool.TlBellDiameterBuilder.Value = toolData.BellDiameter;

                tool.TlTipDiameterBuilder.Value = toolData.TipDiameter;

                tool.TlTipLengthBuilder.Value = toolData.TipLength;

                tool.TlPointAngBuilder.Value = toolData.PointAngle;

                tool.TlPointLengthBuilder.Value = toolData.PointLength;

                // No flute length is set for the center drill, but Length still feeds the height
                // builder.
                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Centerdrill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Countersink: included angle and tip diameter, with no flute length set.
        /// </summary>
        public static void CreateCounterSink(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "COUNTER_SINK", toolData.ToolName);

                // COUNTER_SINK is edited through DrillCtskToolBuilder under the hole_making
                // template type.
                DrillCtskToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillCtskToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlIncludedAngBuilder.Value = toolData.InsertAngle;

                // TipDiameter is the only tip value set here; TipLength and PointAngle are not
                // read.
                tool.TlTipDiameterBuilder.Value = toolData.TipDiameter;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create CounterSink", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Spot drill: point angle and point length, with no flute length set.
        /// </summary>
        public static void CreateSpotDrill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "SPOT_DRILL", toolData.ToolName);

                // SPOT_DRILL uses DrillSpotdrillToolBuilder. No corner radius is set, so that
                // value stays with the builder.
                DrillSpotdrillToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillSpotdrillToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                // PointAngle and PointLength are copied just as in the standard drill.
                tool.TlPointAngBuilder.Value = toolData.PointAngle;

                tool.TlPointLengthBuilder.Value = toolData.PointLength;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create SpotDrill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Bore: neck diameter and corner radius only, with no flutes set.
        /// </summary>
        public static void CreateBore(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "BORE", toolData.ToolName);

                // BORE uses DrillBoreToolBuilder, and the record's FluteLength is not read for it
                // either.
                DrillBoreToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillBoreToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                // NeckDiameter feeds the shank diameter builder here too, as it does in the
                // spherical mill, T-cutter, barrel, thread mill, reamer, tap and dovetail mill.
                tool.TlShankDiaBuilder.Value = toolData.NeckDiameter;

                tool.TlCor1RadBuilder.Value = toolData.CornerRadius;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Bore", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Reamer: taper angle and taper diameter distance, with the tip length.
        /// </summary>
        public static void CreateReamer(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "REAMER", toolData.ToolName);

                // REAMER is edited through DrillReamerToolBuilder, which takes both a taper angle
                // and a taper diameter distance.
                DrillReamerToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillReamerToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlShankDiaBuilder.Value = toolData.NeckDiameter;

                // TipLength is set here without TipDiameter.
                tool.TlTipLengthBuilder.Value = toolData.TipLength;

                tool.TlTaperAngBuilder.Value = toolData.TaperAngle;

                // TaperDiameterDistance is read only here and in CreateTap.
                tool.TlTaperDiaDistBuilder.Value = toolData.TaperDiameterDistance;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Reamer", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Step drill: TipDiameter and TipLength are set, but Diameter and Length are not.
        /// </summary>
        public static void CreateStepDrill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "STEP_DRILL", toolData.ToolName);

                // STEP_DRILL uses DrillStepToolBuilder. With no diameter or height set from the
                // record, those two stay at the builder's values.
                DrillStepToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillStepToolBuilder(camObject);

                // TipDiameter and TipLength are the first values set, and a record left at zero
                // passes zero here.
                tool.TlTipDiameterBuilder.Value = toolData.TipDiameter;

                tool.TlTipLengthBuilder.Value = toolData.TipLength;

                tool.TlPointAngBuilder.Value = toolData.PointAngle;

                tool.TlPointLengthBuilder.Value = toolData.PointLength;

                tool.TlCor1RadBuilder.Value = toolData.CornerRadius;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                // Commit runs with diameter and height never taken from the record for this tool
                // kind.
                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create StepDrill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Core drill: same fields as the standard drill, set through the core drill builder.
        /// </summary>
        public static void CreateCoreDrill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "CORE_DRILL", toolData.ToolName);

                // Only the builder kind differs from the standard drill: DrillCoreToolBuilder is
                // opened on the CORE_DRILL object, and the same ten fields follow in the same
                // order.
                DrillCoreToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillCoreToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlPointAngBuilder.Value = toolData.PointAngle;

                tool.TlPointLengthBuilder.Value = toolData.PointLength;

                tool.TlCor1RadBuilder.Value = toolData.CornerRadius;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create CoreDrill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Counterbore: the pilot length comes from PointLength, since the record has no pilot
        /// length field.
        /// </summary>
        public static void CreateCounterBore(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "COUNTER_BORE", toolData.ToolName);

                // COUNTER_BORE uses DrillCounterboreToolBuilder, which has pilot diameter and
                // pilot length builders.
                DrillCounterboreToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillCounterboreToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlCor1RadBuilder.Value = toolData.CornerRadius;

                // PilotDiameter is read only in this method.
                tool.TlPilotDiaBuilder.Value = toolData.PilotDiameter;

                // PointLength is reused as the pilot length.
                tool.TlPilotLengthBuilder.Value = toolData.PointLength;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create CounterBore", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Tap: pitch, taper values, included angle, tip values and neck diameter all come from the
        /// record.
        /// </summary>
        public static void CreateTap(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "TAP", toolData.ToolName);

                // TAP uses DrillTapToolBuilder and copies fourteen record fields, more than any
                // other Create method here.
                DrillTapToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillTapToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlShankDiaBuilder.Value = toolData.NeckDiameter;

                tool.TlIncludedAngBuilder.Value = toolData.InsertAngle;

                tool.TlTipDiameterBuilder.Value = toolData.TipDiameter;

                tool.TlTipLengthBuilder.Value = toolData.TipLength;

                tool.TlTaperAngBuilder.Value = toolData.TaperAngle;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                // Pitch is shared with the thread mill, and TaperDiameterDistance, set two lines
                // below, is shared with the reamer.
                tool.TlPitchBuilder.Value = toolData.Pitch;

                tool.TlTaperDiaDistBuilder.Value = toolData.TaperDiameterDistance;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Tap", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Spot facing: diameter, corner radius, length and flutes only.
        /// </summary>
        public static void CreateSpotFacing(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                CAMObject camObject = CreateToolBase("hole_making", "SPOT_FACING", toolData.ToolName);

                // SPOT_FACING is edited through DrillSpotfaceToolBuilder under the hole_making
                // template type.
                DrillSpotfaceToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateDrillSpotfaceToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                tool.TlCor1RadBuilder.Value = toolData.CornerRadius;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                tool.Destroy();
            }
            catch (Exception ex)
            {
                // The box title names this method, so one tool kind's failure can be told apart
                // from another's.
                UI.GetUI().NXMessageBox.Show("Create SpotFacing", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Creates subtype DOVETAIL_MILL under mill_planar and fills it through the mill builder,
        /// as the other mill_planar subtypes are.
        /// </summary>
        public static void CreateDovetailMill(MtEntity.CAM.Tool toolData, MtEntity.CAM.Holder holderData)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;

                // DOVETAIL_MILL is the last mill_planar subtype created in this class.
                CAMObject camObject = CreateToolBase("mill_planar", "DOVETAIL_MILL", toolData.ToolName);

                MillToolBuilder tool = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(camObject);

                tool.TlDiameterBuilder.Value = toolData.Diameter;

                // Unlike the plain mill, the neck diameter is set here, and TipAngle is not read.
                tool.TlShankDiaBuilder.Value = toolData.NeckDiameter;

                tool.TlCor1RadBuilder.Value = toolData.LowerRadius;

                tool.TlTaperAngBuilder.Value = toolData.TaperAngle;

                tool.TlHeightBuilder.Value = toolData.Length;

                tool.TlFluteLnBuilder.Value = toolData.FluteLength;

                tool.TlNumFlutesBuilder.Value = toolData.Flutes;

                tool.TlNumberBuilder.Value = toolData.ToolNumber;

                tool.TlAdjRegBuilder.Value = toolData.AdjustRegister;

                tool.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, tool);
                }

                if (holderData != null)
                {
                    CreateHolder(holderData, tool);
                }

                NXObject nXObject1 = tool.Commit();

                // Destroy releases the builder after Commit, and the committed tool stays in the
                // setup.
                tool.Destroy();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create DovetailMill", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
