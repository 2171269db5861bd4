/*
 * Finds and colours the contact faces between electrodes and workpiece bodies, keeping only planar
 * faces that lie flush against a planar face of the other body. Calc passes each sheet to
 * EleBodyAna, which pairs every electrode body with every workpiece body, filters the interference
 * faces with LiesAgainst, and collects their tags into the shared base lists AllEleFaceFittags and
 * AllPartFaceFittags. The collected faces are coloured only after all sheets are done, with one
 * call per list. Warnings about missing contact, interference and failed pairs go into
 * WaringInformations, and the temporary blocks are deleted on every exit.
 */
using MtImsLibrary;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Body = NXOpen.Body;

namespace MtNxHelper.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极接触面精确分析: like the fast analysis, but a face counts as a contact face only when
    /// it lies against a face of the other body (opposite normals in one plane); faces that
    /// only meet the other body along an edge are left out. Non-planar faces are kept as the
    /// interference check reports them.
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisHelperAccurate : ElectrodeContactSurfaceAnalysisHelperBase
    {
        /// <summary>
        /// Tolerance for parallel normals and for the distance between the two planes.
        /// </summary>
        private const double Tolerance = 0.001;

        public ElectrodeContactSurfaceAnalysisHelperAccurate(ElectrodeContactSurfaceAnalysisData data) : base(data) { }

        /// <summary>
        /// 计算
        /// </summary>
        public override void Calc()
        {
            // The timer starts here, so the reported seconds cover both the body analysis and the
            // colouring.
            Stopwatch stopwatch = Stopwatch.StartNew();
            ufs.Ui.SetPrompt("分析电极接触面");
            try
            {
                // The progress total is summed over all sheets first, so the bar has its full
                // count before the first body advances it.
                foreach (SheetData sheet in Data.ElectrodeData.Sheets)
                {
                    PubTools.MtUGProgress.AllBodyCount += sheet.ElectrodeBodyTags.Count;
                }
                foreach (SheetData sheet in Data.ElectrodeData.Sheets)
                {
                    EleBodyAna(sheet);
                }
                ufs.Ui.SetStatus("电极接触面上色");
                // Colouring waits until every sheet is analysed, so each face is coloured once
                // even if several electrode bodies found it, since the tag list is kept free of
                // duplicates.
                SolidColorTool.SetObjColor(AllEleFaceFittags.ToArray(), Data.ElectrodeFaceColorID, 0);
                if (Data.IsPartFaceSetColor)
                {
                    ufs.Ui.SetStatus("钢料接触面上色");
                    SolidColorTool.SetObjColor(AllPartFaceFittags.ToArray(), Data.PartFaceColorID, 0);
                }
                WaringInformations.Add("精确分析");
                // Dividing ElapsedMilliseconds by 1000.0 gives seconds with decimals; for example,
                // 2345 ms is shown as 2.345.
                WaringInformations.Add(string.Format("{0}个电极计算接触面用时:{1}秒", Data.ElectrodeData.Sheets.Count, stopwatch.ElapsedMilliseconds / 1000.0));
            }
            catch (Exception ex)
            {
                // A failure here skips any colouring still pending and the timing lines, but the
                // finally block still removes the temporary blocks.
                WaringInformations.Add("Calc: " + ex.Message);
            }
            finally
            {
                stopwatch.Stop();
                DelTmpEleBlocks();
            }
        }

        /// <summary>
        /// 电极接触面分析: each body of the sheet against each workpiece body.
        /// </summary>
        private void EleBodyAna(SheetData sheet)
        {
            ElectrodeAssemblyComponents attribute = (ElectrodeAssemblyComponents)sheet.Attribute;
            // Holders and sheets without bodies are skipped, so they produce neither warnings nor
            // progress steps.
            if (sheet.ElectrodeBodyTags.Count < 1 || attribute.Object_Type == ObjectTypeEnum.ElectrodeHolder)
            {
                return;
            }
            bool isFollower = attribute.Object_Type == ObjectTypeEnum.FollowerElectrode;
            Dictionary<string, List<Tag>> eleFaceFittags = new Dictionary<string, List<Tag>>();
            bool isInterference = false;
            bool isContact = false;
            foreach (Tag eleTag in sheet.ElectrodeBodyTags)
            {
                List<Tag> curEleFaces = new List<Tag>();
                foreach (Tag partTag in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    try
                    {
                        Dictionary<string, List<Face>> results = GetSimpleInterferenceFace(NXObjectManager.Get(partTag) as Body, NXObjectManager.Get(eleTag) as Body);
                        // Electrode faces are checked only against the part faces of this same
                        // pair, so contact with another workpiece body does not count.
                        List<Face> eleFaces = results[ElectrodeKey].Where(f => LiesAgainst(f, results[PartKey])).ToList();
                        // One kept face on any body of the sheet is enough to suppress the
                        // no-contact warning.
                        isContact |= eleFaces.Count > 0;
                        foreach (Face face in eleFaces)
                        {
                            if (!AllEleFaceFittags.Contains(face.Tag))
                            {
                                AllEleFaceFittags.Add(face.Tag);
                            }
                            if (!curEleFaces.Contains(face.Tag))
                            {
                                curEleFaces.Add(face.Tag);
                            }
                        }
                        if (Data.IsPartFaceSetColor)
                        {
                            // Part faces are tested against the kept electrode faces, not against
                            // all interference faces; a non-planar part face still passes even
                            // when eleFaces is empty.
                            foreach (Face face in results[PartKey].Where(f => LiesAgainst(f, eleFaces)))
                            {
                                AddPartFaceFittingTag(face.Tag);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WaringInformations.Add($"{sheet.Attribute.Electorde_ID}电极面可能有烂面，未能正常分析。{ex.Message}");
                    }
                    // This check sits outside the try, so interference is still checked when the
                    // face analysis of this pair failed.
                    if (CheckInterference(partTag, eleTag))
                    {
                        isInterference = true;
                    }
                }
                // curEleFaces holds this body's faces from all workpiece bodies, gathered before
                // the next electrode body starts.
                LoadAllFittags(eleFaceFittags, curEleFaces, isFollower);
                PubTools.MtUGProgress.IndexBody++;
                PubTools.MtUGProgress.ShowAllProgress();
            }
            SameEleFaceCopyFitFace(eleFaceFittags, sheet.ElectrodeBodyTags, isFollower);
            if (!isContact)
            {
                WaringInformations.Add($"{sheet.Attribute.Electorde_ID}电极没有跟零件接触，未能正常分析。");
            }
            if (isInterference)
            {
                WaringInformations.Add(sheet.Attribute.Electorde_ID + ToolsRes.The_body_interferes);
            }
        }

        /// <summary>
        /// A planar face lies against one of the other faces when that face is planar too, its
        /// normal is opposite and its plane is the same; a non-planar face is kept.
        /// </summary>
        private static bool LiesAgainst(Face face, List<Face> others)
        {
            FaceData faceData = new FaceData(face.Tag);
            // A non-planar face returns true at once, without looking at the other faces.
            if (faceData.FaceType != FaceTypeEnum.BoundedPlane)
            {
                return true;
            }
            foreach (Face other in others)
            {
                FaceData otherData = new FaceData(other.Tag);
                if (otherData.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    continue;
                }
                double[] n = faceData.Direction;
                double[] m = otherData.Direction;
                double dot = n[0] * m[0] + n[1] * m[1] + n[2] * m[2];
                double distance = n[0] * (otherData.AbsPoint[0] - faceData.AbsPoint[0])
                    + n[1] * (otherData.AbsPoint[1] - faceData.AbsPoint[1])
                    + n[2] * (otherData.AbsPoint[2] - faceData.AbsPoint[2]);
                // Example: normals (0,0,1) and (0,0,-1) give dot -1, which is below -0.999, and
                // points (0,0,5) and (3,2,5) give distance 0, so the faces lie against each other.
                // At z 5.01 the distance is 0.01 and the test fails. Normals in the same direction
                // give a dot near 1 and also fail.
                if (dot < -1 + Tolerance && Math.Abs(distance) < Tolerance)
                {
                    return true;
                }
            }
            // This line is also reached when others is empty or holds no planar face.
            return false;
        }
    }
}
