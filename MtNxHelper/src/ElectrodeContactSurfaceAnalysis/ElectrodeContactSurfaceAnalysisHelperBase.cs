using MtEntity;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using Body = NXOpen.Body;

namespace MtNxHelper.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极接触面分析基类: finds the faces where the electrodes touch the workpiece, keeps them
    /// for colouring, and collects the warnings to show at the end.
    /// </summary>
    public abstract class ElectrodeContactSurfaceAnalysisHelperBase
    {
        /// <summary>
        /// Key of the electrode's faces in GetSimpleInterferenceFace's result.
        /// </summary>
        protected const string ElectrodeKey = "Electrode";

        /// <summary>
        /// Key of the part's faces in GetSimpleInterferenceFace's result.
        /// </summary>
        protected const string PartKey = "Part";

        /// <summary>
        /// Name of the face attribute that numbers an electrode's faces (1001, 1002, ...), the
        /// same on every copy of the electrode.
        /// </summary>
        private const string ContactAttribute = "Contact";

        protected UFSession ufs = UFSession.GetUFSession();

        protected ElectrodeContactSurfaceAnalysisData Data { get; private set; }

        /// <summary>
        /// 所有电极接触面
        /// </summary>
        protected List<Tag> AllEleFaceFittags { get; } = new List<Tag>();

        /// <summary>
        /// 所有零件接触面
        /// </summary>
        protected List<Tag> AllPartFaceFittags { get; } = new List<Tag>();

        /// <summary>
        /// 提示信息
        /// </summary>
        protected List<string> WaringInformations { get; } = new List<string>();

        /// <summary>
        /// Interference bodies made by CheckInterference, deleted by DelTmpEleBlocks.
        /// </summary>
        private List<Tag> TmpEleBlocks { get; } = new List<Tag>();

        protected ElectrodeContactSurfaceAnalysisHelperBase(ElectrodeContactSurfaceAnalysisData data)
        {
            Data = data;
            PubTools.MtUGProgress.InitProgress();
        }

        /// <summary>
        /// 计算: finds and colours the contact faces of every electrode sheet.
        /// </summary>
        public abstract void Calc();

        /// <summary>
        /// 显示提示信息 in the listing window.
        /// </summary>
        public void ShowInfoFrm()
        {
            PubTools.ShowListingWindow(WaringInformations.ToArray());
        }

        /// <summary>
        /// The faces of the two bodies that touch or overlap the other body, by body.
        /// </summary>
        protected Dictionary<string, List<Face>> GetSimpleInterferenceFace(Body partBody, Body electrodeBody)
        {
            Dictionary<string, List<Face>> results = new Dictionary<string, List<Face>>
            {
                { ElectrodeKey, new List<Face>() },
                { PartKey, new List<Face>() }
            };
            foreach (Face face in BodyTools.GetSimpleInterferenceFace(partBody, electrodeBody))
            {
                List<Face> faces = face.GetBody().Tag == electrodeBody.Tag ? results[ElectrodeKey] : results[PartKey];
                if (!faces.Contains(face))
                {
                    faces.Add(face);
                }
            }
            return results;
        }

        /// <summary>
        /// 添加零件接触面 (once)
        /// </summary>
        protected void AddPartFaceFittingTag(Tag face)
        {
            if (!AllPartFaceFittags.Contains(face))
            {
                AllPartFaceFittags.Add(face);
            }
        }

        /// <summary>
        /// 电极与零件是否干涉 (share a volume). The interference body the check leaves is kept
        /// for DelTmpEleBlocks.
        /// </summary>
        protected bool CheckInterference(Tag partBody, Tag eleBody)
        {
            RunResult<NXObject> result = BodyTools.CheckInterferenceSolid(partBody, eleBody);
            foreach (NXObject item in result.Tags)
            {
                TmpEleBlocks.Add(item.Tag);
            }
            return result.Tags.Count > 0;
        }

        /// <summary>
        /// Records the contact faces of one electrode body under their Contact number, so the
        /// same faces of the electrode's other bodies can be found. A follower electrode's bodies
        /// are not copies of one electrode, so nothing is recorded for them.
        /// </summary>
        protected void LoadAllFittags(Dictionary<string, List<Tag>> eleFaceFittags, List<Tag> curEleFaces, bool isFollower)
        {
            if (isFollower)
            {
                return;
            }
            foreach (Tag face in curEleFaces)
            {
                string contact = GetContact(face);
                if (string.IsNullOrEmpty(contact))
                {
                    continue;
                }
                if (!eleFaceFittags.TryGetValue(contact, out List<Tag> faces))
                {
                    faces = new List<Tag>();
                    eleFaceFittags.Add(contact, faces);
                }
                if (!faces.Contains(face))
                {
                    faces.Add(face);
                }
            }
        }

        /// <summary>
        /// Marks, on every body of the electrode, the faces whose Contact number was found
        /// touching on any of its bodies, so all copies are coloured alike.
        /// </summary>
        protected void SameEleFaceCopyFitFace(Dictionary<string, List<Tag>> eleFaceFittags, List<Tag> eleBodyTags, bool isFollower)
        {
            if (isFollower || eleFaceFittags.Count == 0)
            {
                return;
            }
            foreach (Tag bodyTag in eleBodyTags)
            {
                ufs.Modl.AskBodyFaces(bodyTag, out Tag[] faces);
                foreach (Tag face in faces)
                {
                    string contact = GetContact(face);
                    if (string.IsNullOrEmpty(contact) || !eleFaceFittags.TryGetValue(contact, out List<Tag> fitFaces))
                    {
                        continue;
                    }
                    if (!fitFaces.Contains(face))
                    {
                        fitFaces.Add(face);
                    }
                    if (!AllEleFaceFittags.Contains(face))
                    {
                        AllEleFaceFittags.Add(face);
                    }
                }
            }
        }

        /// <summary>
        /// 删除临时体 (the interference bodies)
        /// </summary>
        protected void DelTmpEleBlocks()
        {
            foreach (Tag tag in TmpEleBlocks)
            {
                try
                {
                    ufs.Obj.DeleteObject(tag);
                }
                catch (Exception)
                {
                }
            }
            TmpEleBlocks.Clear();
        }

        private static string GetContact(Tag face)
        {
            return PropertyTool.GetAttribute(face, ContactAttribute)?.ToString();
        }
    }
}
