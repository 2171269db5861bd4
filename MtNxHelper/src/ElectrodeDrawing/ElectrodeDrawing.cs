/*
 * Entry point of the electrode drawing command. It makes the display part the work part, records
 * the part state, builds the drawing data with one initial entry and shows the dialog. On OK it
 * validates the data and may run a contact-surface analysis on one drawing entry.
 * ElectrodeDrawingHelper then creates the drawings, test drawings are added when configured, and
 * the elapsed time is logged. Exceptions are shown in an error box, and the finally block restores
 * the recorded state on every exit, including the early returns.
 */
using System;
using MtEntity;
using NXOpen.Utilities;
using NXOpen.BlockStyler;
using MtNxHelper.Utils;
using MtImsLibrary;
using System.Linq;
using NXOpen.Drawings;
using NXOpen.Layer;
using MtNxHelper.Entity;
using MtNxHelper.ElectrodeContactSurfaceAnalysis;
using MtNxHelper.PublicForm;
using NXOpen;
using System.Diagnostics;
using MtNxHelper.Utils.Data;


namespace MtNxHelper.ElectrodeDrawing
{
    public class ElectrodeDrawing
    {
        public static void Main()
        {
            // The variable named work holds the display part, and display holds the work part.
            // When their tags differ, the display part is made the work part.
            Part work = Session.GetSession().Parts.Display;
            Part display = Session.GetSession().Parts.Work;
            if (work.Tag != display.Tag) PubTools.SetWorkPart(work);

            // This is created before the try block so that the finally block can restore the state
            // whatever fails later.
            OriginalPartStaus originalPartState = new OriginalPartStaus();
            try
            {
                
                MultiElectrodeDrawingData electrodeDrawingData = new MultiElectrodeDrawingData();
                
                electrodeDrawingData.OriginalPartState = originalPartState;
                electrodeDrawingData.AddNew();
                ElectrodeDrawingDialog electrodeDrawingDialog = new ElectrodeDrawingDialog();
                // This first entry is used for the Sheets check below and, unless it is replaced,
                // for the contact analysis.
                ElectrodeDrawingData curElectrodeDrawingData = electrodeDrawingData.DrawingDatas.FirstOrDefault();

                ElectrodeContactSurfaceAnalysisData _contactSurfaceData = new ElectrodeContactSurfaceAnalysisData();
                electrodeDrawingDialog.ContactSurfaceData = _contactSurfaceData;
                electrodeDrawingDialog.Data = electrodeDrawingData;

                // Sheets is null or empty when no electrodes were picked up. The command then warns
                // and exits without showing the dialog.
                if (curElectrodeDrawingData.Sheets == null || curElectrodeDrawingData.Sheets.Count == 0)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Please_select_electrodes);
                    return;
                }
                if (electrodeDrawingDialog.Show() == Selection.Response.Ok)
                {
                    // The dialog can leave the list empty, and in that case nothing is drawn.
                    if (electrodeDrawingData.DrawingDatas.Count == 0)
                        return;
                    ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, ElectrodeDrawingRes.Drawing, 0, 0);
                    ElectrodeContactSurfaceAnalysisHelperBase electrodeContactSurfaceAnalysis = null;
                    // The timing covers validation, the optional analysis, drawing and test
                    // output.
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    electrodeDrawingData.CheckData();
                    if (electrodeDrawingData.UseContactSurface)
                    {

                        // With more than one entry, a fresh entry from GetNew is initialised and
                        // analysed. With one entry that is no longer the original first one, the
                        // original is initialised. When the original is still in the list, it is
                        // analysed as it stands.
                        if (electrodeDrawingData.DrawingDatas.Count > 1)
                        {
                            curElectrodeDrawingData =  electrodeDrawingData.GetNew();
                            curElectrodeDrawingData.Initrial();
                            curElectrodeDrawingData.InitAllElectrodes();
                        }
                        else if(!electrodeDrawingData.DrawingDatas.Contains(curElectrodeDrawingData))
                        {
                            curElectrodeDrawingData.InitAllElectrodes();
                        }

                        _contactSurfaceData.ElectrodeData = curElectrodeDrawingData;

                        // FindCenter selects the accurate helper, and every other face type uses
                        // the fast one.
                        if (_contactSurfaceData.ContactFaceType == ContactFaceTypeEnum.FindCenter)
                        {
                            electrodeContactSurfaceAnalysis = new ElectrodeContactSurfaceAnalysisHelperAccurate(_contactSurfaceData);
                        }
                        else
                        {
                            electrodeContactSurfaceAnalysis = new ElectrodeContactSurfaceAnalysisHelperFast(_contactSurfaceData);
                        }
                        electrodeContactSurfaceAnalysis.Calc();
                    }

                    ElectrodeDrawingHelper electrodeDrawingHelper = new ElectrodeDrawingHelper(electrodeDrawingData);
                    electrodeDrawingHelper.GoToDrawing();

                    if (electrodeDrawingData.DrawingConfig.OutputTestDrawing)
                    {
                        foreach (ElectrodeDrawingData item in electrodeDrawingData.DrawingDatas)
                        {
                            item.ElectrodeDrawingTest();
                        }
                    }

                    watch.Stop();
                    PubTools.WriteNXLog($"The GoTo Drawing time is {watch.ElapsedMilliseconds} milliseconds;");
                    // The analysis object exists only when UseContactSurface was set. Its info
                    // form appears after the drawing is finished.
                    electrodeContactSurfaceAnalysis?.ShowInfoFrm();
                }

            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("ElectrodeDrawing", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                originalPartState.ToOrigianlState();
            }
        }
    }
}
