/*
 * Turns one NX part into electrode check-point data through an ElectordeCheckPointPart. Main and
 * CheckPoint handle the displayed part interactively: the part object gets a clone of the default
 * check-point template, the probe stylus name and the manual flag, then loads stored points,
 * analyzes, and opens ElectrodeCheckPointDialog until the user confirms valid data, which is saved
 * to file. CheckPointNoUI runs the same setup without loading from file or showing a dialog,
 * creates and sort-checks the points, and hands every part object it builds back through the
 * caller's list. Results use RunResult codes: 1 for done, -1 for an error and -2 for skipped.
 */
using MtEntity.Config;
using MtNxHelper.ElectrodeBase;
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpenUI;

namespace MtNxHelper.ElectrodeCheckPoint;

/// <summary>
/// 电极检测点
/// </summary>
public class ElectordeCheckPoint
{
    /// <summary>
    /// 传递给UG的函数，用户标识入口
    /// </summary>
    public static void Main()
    {
        // Returns without a message or result when the work-part check fails, so nothing is built.
        if (!Utils.PubTools.CheckWorkPrtExist())
        {
            return;
        }
        Part work_part = Session.GetSession().Parts.Display;
        // Uses the template's default probe stylus and non-manual mode, and discards the returned
        // RunResult.
        CheckPoint(work_part, ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.DefaultProbeStylus, false);
    }
    /// <summary>
    /// 创建检测点
    /// </summary>
    /// <param name="part"></param>
    /// <param name="Main_Measuring_Needle_Name"></param>
    /// <returns>1表示完成，0表示按了取消，-1表示报错，-2跳过</returns>
    public static MtEntity.RunResult CheckPoint(Part part,string Main_Measuring_Needle_Name, bool manual_Check_Point)
    {
        ElectordeCheckPointPart electordePart = null;
        ElectrodeCheckPointDialog dialog = null;
        try
        {
            #region Do electordePart
            electordePart = new ElectordeCheckPointPart(part);
            electordePart.CheckPointConfig = (ElectrodeCheckPointTemplate)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
            electordePart.MainProbeStylus = Main_Measuring_Needle_Name;
            electordePart.IsManualCheckPoint = manual_Check_Point;
            electordePart.OpenCheckPointFromFile();
            electordePart.Analyze();
            // When Analyze leaves loading unfinished, the part's journal identifier and warnings
            // are shown and returned with -1; the finally block still destroys the part.
            if (!electordePart.IsLoadDataFinish)
            {
                string warningInfos = part.JournalIdentifier + string.Join(Environment.NewLine, electordePart.WarningInfos);
                UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt,
                                                   NXOpen.NXMessageBox.DialogType.Warning,
                                                   warningInfos);
                return new MtEntity.RunResult(-1, warningInfos);
            }
            electordePart.UISingleCheckPoint();
            #endregion

            #region Do ui
            dialog = new ElectrodeCheckPointDialog();
                dialog.Data = new ElectrodeCheckPointData(electordePart);
            // An OK response whose data passes CheckData saves and leaves the loop. An OK response
            // that fails CheckData shows the same dialog and Data again. Any other response
            // returns a default RunResult without saving.
            while (true)
            {
                bool flag = true;
                switch (dialog.Show())
                {
                    case Selection.Response.Ok:
                        if (dialog.Data.CheckData())
                        {
                            electordePart.SaveCheckPointToFile();
                            flag = false;
                        }
                        break;
                    default:
                        return new MtEntity.RunResult();
                }
                if (!flag)
                {
                    break;
                }
            }
            #endregion
        }
        catch (Exception ex)
        {
            UI.GetUI().NXMessageBox.Show("ElectordeCheckPoint CheckPoint",
                                                 NXOpen.NXMessageBox.DialogType.Error,
                                                 ex.Message);
            return new MtEntity.RunResult(-1, ex.Message);
        }
        finally
        {
            // Runs on every exit, including cancel and exception, so the dialog is disposed and
            // the part destroyed whichever way the method ends.
            if (dialog != null)
            {
                dialog.Dispose();
            }
            if (electordePart != null)
            {
                electordePart.Destroy();
            }
        }
        return new MtEntity.RunResult(1, string.Join(Environment.NewLine, electordePart.WarningInfos));
    }
    /// <summary>
    /// 创建检测点的部分，无ui版
    /// </summary>
    /// <param name="part"></param>
    /// <param name="Main_Measuring_Needle_Name"></param>
    /// <param name="manual_Check_Point"></param>
    /// <param name="electordeCheckPointParts"></param>
    /// <returns></returns>
    public static MtEntity.RunResult CheckPointNoUI(Part part, string Main_Measuring_Needle_Name, bool manual_Check_Point,ref List<ElectordeCheckPointPart> electordeCheckPointParts)
    {
        // A null list is replaced so the finally block always has a list to append to, and the
        // caller receives it through ref.
        if (electordeCheckPointParts == null)
        {
            electordeCheckPointParts = new List<ElectordeCheckPointPart>();
        }
        ElectordeCheckPointPart electordePart = null;
        List<string> warningInfo = new List<string>();
        try
        {
            #region Do electordePart
            // Manual parts are skipped with -2 before a part object exists, so nothing is added to
            // the list for them.
            if (manual_Check_Point)
            {
                return new MtEntity.RunResult(-2, CreateElectrodeBaseRes.Manual_Check_Point);
            }
            electordePart = new ElectordeCheckPointPart(part);
            electordePart.CheckPointConfig = (ElectrodeCheckPointTemplate)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
            electordePart.MainProbeStylus = Main_Measuring_Needle_Name;
            electordePart.IsManualCheckPoint = manual_Check_Point;
            // Unlike CheckPoint, no stored points are opened from file here; the points come only
            // from CreateCheckPointData below.
            electordePart.Analyze();
            if (!electordePart.IsLoadDataFinish)
            {
                string warningInfos = part.JournalIdentifier + string.Join(Environment.NewLine, electordePart.WarningInfos);
                warningInfo.Add(warningInfos);
                return new MtEntity.RunResult(-1, string.Join(Environment.NewLine, warningInfo));
            }
            electordePart.CreateCheckPointData();
            // With no shape points the result is -1 with only the part's own warnings, without the
            // journal identifier prefix used by the other failures.
            if(electordePart.ElectrodeShapePoints.Count==0)
            {
                return new MtEntity.RunResult(-1, string.Join(Environment.NewLine, electordePart.WarningInfos));
            }
            // A failed sort check reports the journal identifier with PromptInfoation on the next
            // line.
            if (!electordePart.CheckDataSort())
            {
                warningInfo.Add( part.JournalIdentifier+Environment.NewLine+electordePart.PromptInfoation);
                return new MtEntity.RunResult(-1, string.Join(Environment.NewLine, warningInfo));
            }
            #endregion
        }
        catch (Exception ex)
        {
            warningInfo.Add(part.JournalIdentifier + Environment.NewLine+ex.Message);
            return new MtEntity.RunResult(-1, string.Join(Environment.NewLine, warningInfo));
        }
        finally
        {
            // Every constructed part is appended, whether the method succeeded or failed. This
            // method never calls Destroy, so releasing these parts is left to the holder of the
            // list.
            if (electordePart != null)
            {
                electordeCheckPointParts.Add(electordePart);
            }
        }
        return new MtEntity.RunResult(1, string.Join(Environment.NewLine, electordePart.WarningInfos));
    }
}
