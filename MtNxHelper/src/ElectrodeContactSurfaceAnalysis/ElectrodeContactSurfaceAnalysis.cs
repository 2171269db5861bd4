using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Utils;
using NXOpen;
using System;

namespace MtNxHelper.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极接触面分析: colours the faces where the electrodes touch the workpiece, as the
    /// electrode drawing does with its contact-surface option, and lists the warnings.
    /// </summary>
    public class ElectrodeContactSurfaceAnalysis
    {
        /// <summary>
        /// Gathers all electrodes and the workpiece as the drawing does, analyses them with the
        /// default options and shows the result; the part state is restored at the end.
        /// </summary>
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            Part displayPart = Session.GetSession().Parts.Display;
            if (displayPart.Tag != Session.GetSession().Parts.Work.Tag)
            {
                PubTools.SetWorkPart(displayPart);
            }
            OriginalPartStaus originalPartState = new OriginalPartStaus();
            try
            {
                MultiElectrodeDrawingData drawingData = new MultiElectrodeDrawingData { OriginalPartState = originalPartState };
                ElectrodeDrawingData electrodeData = drawingData.GetNew();
                electrodeData.Initrial();
                if (electrodeData.Sheets == null || electrodeData.Sheets.Count == 0)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Please_select_electrodes);
                    return;
                }
                electrodeData.InitAllElectrodes();

                ElectrodeContactSurfaceAnalysisData data = new ElectrodeContactSurfaceAnalysisData { ElectrodeData = electrodeData };
                ElectrodeContactSurfaceAnalysisHelperBase helper;
                if (data.ContactFaceType == ContactFaceTypeEnum.FindCenter)
                {
                    helper = new ElectrodeContactSurfaceAnalysisHelperAccurate(data);
                }
                else
                {
                    helper = new ElectrodeContactSurfaceAnalysisHelperFast(data);
                }
                helper.Calc();
                helper.ShowInfoFrm();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("ElectrodeContactSurfaceAnalysis", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                originalPartState.ToOrigianlState();
            }
        }
    }
}
