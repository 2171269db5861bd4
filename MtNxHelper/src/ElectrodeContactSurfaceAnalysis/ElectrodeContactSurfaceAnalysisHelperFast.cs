/*
 * Finds and colours the faces where each electrode body touches the workpiece parts, and collects
 * warnings along the way. Calc first sums body counts for the progress display, then runs
 * EleBodyAna for each sheet. EleBodyAna tests every electrode body against every part body and
 * hands the touching faces to EleFaceFitAna or EleFaceFitAnatag. Those two sort the faces into the
 * shared AllEleFaceFittags list and into per-group lists. Only after all sheets are done are the
 * gathered electrode faces, and optionally the part faces, coloured in one batch. Temporary
 * electrode blocks are then deleted in the finally block.
 */
using MtEntity;
using MtImsLibrary;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Utils;
using static MtNxHelper.Utils.PubTools;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Features;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Body = NXOpen.Body;
using NXOpen.GeometricUtilities;
using MtNxHelper.ElectrodeContactSurfaceAnalysis;

namespace MtNxHelper.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极接触面分析计算类
    /// </summary>
    public  class ElectrodeContactSurfaceAnalysisHelperFast : ElectrodeContactSurfaceAnalysisHelperBase
    {
        public ElectrodeContactSurfaceAnalysisHelperFast(ElectrodeContactSurfaceAnalysisData data) : base(data) { }

        /// <summary>
        /// 计算
        /// </summary>
        public override void Calc()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            ufs.Ui.SetPrompt("分析电极接触面");

            try
            {
                // The total must be known before any sheet is analysed, because EleBodyAna
                // advances IndexBody against it for each body; holder sheets and empty sheets are
                // counted here even though EleBodyAna skips them.
                foreach (var eledSheet in Data.ElectrodeData.Sheets)
                {
                    PubTools.MtUGProgress.AllBodyCount += eledSheet.ElectrodeBodyTags.Count;
                }
                foreach (var eledSheet in Data.ElectrodeData.Sheets)
                {
                    EleBodyAna(eledSheet);
                }
                ufs.Ui.SetStatus("电极接触面上色");
                // Colouring happens once for all sheets, using the tags that the per-sheet
                // analysis accumulated in the shared lists.
                SolidColorTool.SetObjColor(AllEleFaceFittags.ToArray(), Data.ElectrodeFaceColorID, 0);
                if (Data.IsPartFaceSetColor)
                {
                    ufs.Ui.SetStatus("钢料接触面上色");
                    SolidColorTool.SetObjColor(AllPartFaceFittags.ToArray(), Data.PartFaceColorID, 0);
                }
                WaringInformations.Add("快速分析");
                // Seconds are derived from milliseconds, e.g. an elapsed 2350 ms is shown as 2.35.
                WaringInformations.Add(string.Format("{0}个电极计算接触面用时:{1}秒", Data.ElectrodeData.Sheets.Count, stopwatch.ElapsedMilliseconds / 1000.0));
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining sheets and the colouring; the message is
                // recorded as a warning instead of propagating to the caller.
                WaringInformations.Add("Calc: " + ex.Message);
            }
            finally
            {
                stopwatch.Stop();
                // Sits in finally so the temporary-block cleanup is not skipped when the analysis
                // fails part way.
                DelTmpEleBlocks();
            }
        }

        /// <summary>
        /// 电极接触面分析
        /// </summary>
        /// <param name="sheetD">图纸页</param>
        private void EleBodyAna(SheetData sheetD)
        {
            // Sheets without electrode bodies and electrode-holder sheets produce no analysis and
            // no warnings.
            if (sheetD.ElectrodeBodyTags.Count < 1 || ((ElectrodeAssemblyComponents)sheetD.Attribute).Object_Type == ObjectTypeEnum.ElectrodeHolder)
                return;
            List<Tag> eleTags = new List<Tag>();
            // The follower flag is only passed on to LoadAllFittags and SameEleFaceCopyFitFace.
            bool isFollower = ((ElectrodeAssemblyComponents)sheetD.Attribute).Object_Type == ObjectTypeEnum.FollowerElectrode;
            PubTools.MtUGProgress.AllBodyCount += eleTags.Count;
            eleTags.AddRange(sheetD.ElectrodeBodyTags);
            // Shared across all bodies of this sheet; a face is filed under its Contact attribute
            // value only when a group with that key already exists here.
            Dictionary<string, List<Tag>> eleFaceFittags = new Dictionary<string, List<Tag>>();
            bool isInterference = false;
            bool isContact = false;
            // Each electrode body is checked against every part body; curEleTags collects this
            // body's ungrouped contact faces across all parts.
            foreach (var st in eleTags)
            {
                List<Tag> curEleTags = new List<Tag>();
                foreach (var seat in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    try
                    {
                        // The helper returns the touching faces of both bodies, read here under
                        // ElectrodeKey and PartKey.
                        Dictionary<string, List<Face>> results = GetSimpleInterferenceFace(NXObjectManager.Get(seat) as Body, NXObjectManager.Get(st) as Body);
                        // An electrode body that misses one part is normal when several parts
                        // exist; the electrode is reported once, after all its bodies, only when
                        // none of them touches any part.
                        if (results[ElectrodeKey].Count < 1)
                        {
                            continue;
                        }
                        isContact = true;
                        // With part colouring on, the part-side faces are collected too; otherwise
                        // the tag variant is used, which also takes the electrode ID for its face
                        // warnings.
                        if (Data.IsPartFaceSetColor)
                        {
                            foreach (var item in results[PartKey])
                            {
                                AddPartFaceFittingTag(item.Tag);
                            }
                            EleFaceFitAna(results[ElectrodeKey], seat, eleFaceFittags, curEleTags);
                        }
                        else
                        {
                            EleFaceFitAnatag(results[ElectrodeKey], seat, eleFaceFittags, curEleTags, sheetD.Attribute.Electorde_ID);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one part body is logged and the loop moves on to the next
                        // part, so one bad face does not stop the rest of the electrode.
                        WaringInformations.Add($"{sheetD.Attribute.Electorde_ID}电极面可能有烂面，未能正常分析。{ex.Message}");
                    }
                    // Reached after a caught failure too, but not after the continue above, so
                    // interference is only checked for pairs that had contact faces or threw.
                    if (CheckInterference(seat, st))
                    {
                        isInterference = true;
                    }

                }
                // Called once per electrode body, after all parts, with the faces gathered for
                // that body.
                LoadAllFittags(eleFaceFittags, curEleTags, isFollower);
                PubTools.MtUGProgress.IndexBody++;
                PubTools.MtUGProgress.ShowAllProgress();
            }
            // Runs once per sheet after every body is processed, over the sheet's full body list.
            SameEleFaceCopyFitFace(eleFaceFittags, sheetD.ElectrodeBodyTags, isFollower);
            if (!isContact)
            {
                WaringInformations.Add($"{sheetD.Attribute.Electorde_ID}电极没有跟零件接触，未能正常分析。");
            }
            // Interference of any body with any part yields a single warning for the sheet.
            if (isInterference)
            {
                WaringInformations.Add(sheetD.Attribute.Electorde_ID + ToolsRes.The_body_interferes);
            }
        }

        /// <summary>
        /// 电极面接触面分析。
        /// </summary>
        /// <param name="elefs">电极零件的面，用来进行与钢料接触检测</param>
        private void EleFaceFitAna(List<Face> elefs, Tag stg, Dictionary<string, List<Tag>> elefaceFittags, List<Tag> cureleftags)
        {
            // No faces means nothing to record, and the face progress counters are left untouched.
            if (elefs == null || elefs.Count < 1)
            {
                return;
            }

            // Face progress restarts for every electrode–part pair, so the face count reflects
            // only the current pair.
            PubTools.MtUGProgress.AllFaceCount = elefs.Count;
            PubTools.MtUGProgress.IndexFace = 0;
            foreach (var eleface in elefs)
            {
                PubTools.MtUGProgress.IndexFace++;
                PubTools.MtUGProgress.ShowAllProgress();
                string type = PropertyTool.GetAttribute(eleface.Tag, "Contact")?.ToString() ?? string.Empty;
                // A face whose Contact attribute names an existing group is added to that group
                // and the global list once. Any other face goes to the global list and to the
                // current body's list, each without duplicates.
                if (!string.IsNullOrEmpty(type) && elefaceFittags.ContainsKey(type))
                {
                    List<Tag> tagItems = elefaceFittags[type];
                    if (!tagItems.Contains(eleface.Tag))
                    {
                        tagItems.Add(eleface.Tag);
                        AllEleFaceFittags.Add(eleface.Tag);
                    }


                }
                else
                {
                    if (!AllEleFaceFittags.Contains(eleface.Tag))
                    {
                        AllEleFaceFittags.Add(eleface.Tag);
                    }
                    if (!cureleftags.Contains(eleface.Tag))
                    {
                        cureleftags.Add(eleface.Tag);
                    }
                }
            }
        }

        /// <summary>
        /// Same sorting as EleFaceFitAna, but a failure while recording an ungrouped face is caught
        /// per face. It is reported with the electrode ID, and that face is given a separate
        /// colour.
        /// </summary>
        private void EleFaceFitAnatag(List<Face> elefs, Tag stg, Dictionary<string, List<Tag>> elefaceFittags, List<Tag> cureleftags, string id)
        {
            if (elefs == null || elefs.Count < 1)
            {
                return;
            }
            PubTools.MtUGProgress.AllFaceCount = elefs.Count;
            PubTools.MtUGProgress.IndexFace = 0;
            foreach (var eleface in elefs)
            {
                Tag face = eleface.Tag;
                PubTools.MtUGProgress.IndexFace++;
                PubTools.MtUGProgress.ShowAllProgress();
                string type = PropertyTool.GetAttribute(face, "Contact")?.ToString() ?? string.Empty;
                if (!string.IsNullOrEmpty(type) && elefaceFittags.ContainsKey(type))
                {
                    List<Tag> tagItems = elefaceFittags[type];
                    if (!tagItems.Contains(face))
                    {
                        tagItems.Add(face);
                        AllEleFaceFittags.Add(face);
                    }

                }
                else
                {
                    try
                    {
                        if (!AllEleFaceFittags.Contains(face))
                        {
                            AllEleFaceFittags.Add(face);
                        }
                        if (!cureleftags.Contains(face))
                        {
                            cureleftags.Add(face);
                        }
                    }
                    catch (Exception ex)
                    {
                        var msg = $"{id}电极红色面有烂面。{"EleFaceFitAnatag " + ex.Message}";
                        // The identical message for the same electrode is added only once even if
                        // several faces fail.
                        if (!WaringInformations.Contains(msg))
                        {
                            WaringInformations.Add(msg);
                        }
                        SolidColorTool.SetObjColor(face, 186, 0);
                    }
                }
            }
        }
    }
}
