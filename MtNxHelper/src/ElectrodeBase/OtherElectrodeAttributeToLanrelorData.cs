/*
 * Keeps the list of selected electrode groups and converts them. AddSelectBody turns picked bodies
 * into OtherElectrodeData records through CreateNewOtherElectrodeData, which also gathers
 * same-named bodies from the picked body's layer and checks the chosen attribute. ToConvert later
 * hands each pending record to otherToLanrelor, which moves the WCS to the record's frame and
 * drives ElectrodeNonStandardHelper. AllElectrodeTags stops a body from being recorded twice
 * across repeated selections.
 */
using MtEntity;
using MtNxHelper.ElectrodeInputOut;
using MtNxHelper.Utils;
using static MtNxHelper.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeBase
{
    public class OtherElectrodeAttributeToLanrelorData
    {
        public OriginalPartStaus OriginalPartState { get; set; }
        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; }
        public bool IsCloseLayerAfterCompletion { get; set; }
        public bool Applied { get; set; } = false;
        public List<Tag> AllElectrodeTags { get; set; }
        public List<OtherElectrodeData> OtherElectrodes { get; set; }
        /// <summary>
        /// Work origin and orientation captured at construction; the dialog writes them back to the
        /// WCS when a tree node is deselected.
        /// </summary>
        public Point3d CurWorkPoint3d { get; set; }
        public Matrix3x3 CurWorkMM3X3 { get; set; }
        public string CurWcsName { get; set; } = "WCS";
        /// <summary>
        /// Frame that new records copy in CreateNewOtherElectrodeData; the dialog replaces it on
        /// node selection or coordinate buttons, so later picks inherit that frame.
        /// </summary>
        public CartesianCoordinateSystem CurCoordinate { get; set; }
        public Part WorkPart { get; set; }
        public AnalysisSteelElectrodeDataInitrial AnalysisElectrodeDataInitrial { get; set; }
        private int workLayer { get; set; }
        private UFSession ufs = UFSession.GetUFSession();
        public OtherElectrodeAttributeToLanrelorData()
        {
            AllElectrodeTags = new List<Tag>();
            OtherElectrodes = new List<OtherElectrodeData>();
            WorkPart = Session.GetSession().Parts.Work;
            CurWorkPoint3d = WorkPart.WCS.CoordinateSystem.Origin;
            CurWorkMM3X3 = WorkPart.WCS.CoordinateSystem.Orientation.Element;
            CurCoordinate = WorkPart.WCS.CoordinateSystem;
            AnalysisElectrodeDataInitrial = new AnalysisSteelElectrodeDataInitrial();
            workLayer = WorkPart.Layers.WorkLayer;
        }
        public void AddSelectBody()
        {
            SelectNxObjectClass sel = new SelectNxObjectClass(FilterProc, SelectTypeEnum.Body);
            Tag[] bodyTags = new Tag[0];
            bodyTags = sel.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);
            if (bodyTags == null || bodyTags.Length == 0)
            {
                return;
            }
            foreach (Tag tag in bodyTags)
            {
                // Duplicate guard: picking body B again after it was grouped as a companion of A
                // finds B's tag here and creates no second record.
                if (AllElectrodeTags.Contains(tag))
                {
                    continue;
                }
                AllElectrodeTags.Add(tag);
                Body body1 = ufs.GetObjectManager().GetTaggedObject(tag) as Body;
                CreateNewOtherElectrodeData(body1);
            }
        }
        /// <summary>
        /// Selection filter that returns 1 for a body whose IsElectrode() is false, and 0 both for
        /// bodies that pass it and for any object that is not a body.
        /// </summary>
        private int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
        {
            TaggedObject taggobj = ufs.GetObjectManager().GetTaggedObject(_object);
            if (taggobj is Body)
            {
                Body body = (Body)taggobj;
                if (!body.IsElectrode())
                {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Builds one record per picked body: picking E1 on layer 5 while two more bodies named E1
        /// sit on layer 5 gives a record of three bodies (Quantity 3), and the two extra tags join
        /// AllElectrodeTags.
        /// </summary>
        private void CreateNewOtherElectrodeData(Body body1)
        {
            OtherElectrodeData otherElectrode = new OtherElectrodeData();
            otherElectrode.BodyLayer = body1.Layer;
            otherElectrode.BodyName = body1.Name;
            // An unnamed coordinate system is shown under CurWcsName, which starts as WCS.
            otherElectrode.WcsName = string.IsNullOrEmpty(CurCoordinate.Name) ? CurWcsName : CurCoordinate.Name;
            otherElectrode.WorkPoint3d = CurCoordinate.Origin;
            otherElectrode.WorkMM3X3 = CurCoordinate.Orientation.Element;
            otherElectrode.WorkCoordinate = CurCoordinate;
            otherElectrode.ElectrodeBodys.Add(body1);
            foreach (var obj in WorkPart.Layers.GetAllObjectsOnLayer(body1.Layer).ToArray())
            {
                if (!(obj is Body) || obj == body1)
                {
                    continue;
                }
                Body body2 = (Body)obj;
                if (body2.Name != body1.Name)
                {
                    continue;
                }
                otherElectrode.ElectrodeBodys.Add(body2);
                AllElectrodeTags.Add(obj.Tag);
            }
            // A missing attribute only flags the record, which stays listed for display but is
            // skipped by ToConvert.
            if (!CheckProperty(otherElectrode))
            {
                otherElectrode.NonExistAttribute = true;
                Type enumT = typeof(OtherAttributeTypeToLanrelorEnum);
                otherElectrode.Information = enumT.GetField(OtherAttributeTypeToLanrelor.ToString()).GetItemDispName()
                    + OtherElectrodeAttributeToLanrelor.OtherElectrodeAttributeToLanrelorRes.There_is_no_attribute_information;
            }
            // This note is appended after any attribute message; otherCompleted later deletes
            // every body but the first.
            if (otherElectrode.ElectrodeBodys.Count > 1)
            {
                otherElectrode.Information += " 有多个电极，只会保留1个电极";
            }
            OtherElectrodes.Add(otherElectrode);
        }
        /// <summary>
        /// True only if every body passes: for QuickCam each body's ATTR_NAME_MARK must equal
        /// ELECTRODE, while None or any other type fails at the first body.
        /// </summary>
        private bool CheckProperty(OtherElectrodeData otherElectrode)
        {
            foreach (Body body in otherElectrode.ElectrodeBodys)
            {
                switch (OtherAttributeTypeToLanrelor)
                {
                    case OtherAttributeTypeToLanrelorEnum.None:
                        return false;
                    case OtherAttributeTypeToLanrelorEnum.QuickCam:
                        string elePropertyName = (string)body.GetAttribute("ATTR_NAME_MARK");
                        if (elePropertyName != "ELECTRODE")
                        {
                            return false;
                        }
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 执行转换
        /// </summary>
        /// <returns></returns>
        public bool ToConvert()
        {
            bool ifAllCompleted = true;
            List<OtherElectrodeData> OtherElectrodesToLanrelor = new List<OtherElectrodeData>();
            // Records converted on an earlier pass of Main's loop, or lacking the attribute, are
            // left out, so repeated calls touch only pending ones.
            foreach (var electrode in OtherElectrodes)
            {
                if (electrode.Converted)
                {
                    continue;
                }
                if (electrode.NonExistAttribute)
                {
                    continue;
                }
                OtherElectrodesToLanrelor.Add(electrode);
            }
            foreach (var otherElectrode in OtherElectrodesToLanrelor)
            {
                // The return value is inverted here: true from otherToLanrelor means the item
                // finished or failed validation.
                if (otherToLanrelor(otherElectrode))
                {
                    ifAllCompleted = false;
                }
            }
            return ifAllCompleted;
        }
        /// <summary>
        /// Returns false when GetOtherInitData gives null (before the try, so no restore runs) or
        /// an exception is caught; returns true after a validation failure, whose text goes into
        /// Information, or after a completed drawing.
        /// </summary>
        private bool otherToLanrelor(OtherElectrodeData otherElectrode)
        {
            // The WCS is moved to the record's stored frame, set at selection or by the dialog's
            // coordinate buttons, before analysis; only the first body is analysed.
            WorkPart.WCS.SetOriginAndMatrix(otherElectrode.WorkPoint3d, otherElectrode.WorkMM3X3);
            var data = AnalysisElectrodeDataInitrial.GetOtherInitData(otherElectrode.ElectrodeBodys[0]);
            if (data == null)
            {
                return false;
            }
            // Shares the command's restore object, so the finally block below calls
            // ToOrigianlState on it after each record that reaches the try.
            data.OriginalPartState = OriginalPartState;
            ElectrodeNonStandardData eleStandardData = new ElectrodeNonStandardData();
            eleStandardData.OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelor;
            eleStandardData.EleData = data;
            eleStandardData.Initrial();
            ElectrodeNonStandardHelper eleStandardHp = new ElectrodeNonStandardHelper(eleStandardData);
            try
            {
                if (!eleStandardData.CheckDataOtherElectorde())
                {
                    otherElectrode.Information = eleStandardData.EleData.ErrorInformation;
                    eleStandardHp.ClearAllTags();
                    return true;
                }
                eleStandardHp.DrawingMain();
                otherCompleted(otherElectrode);
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("otherToLanrelor " + ex.Message);
                return false;
            }
            finally
            {
                eleStandardData.EleData.OriginalPartState.ToOrigianlState();
            }
            return true;
        }
        private void otherCompleted(OtherElectrodeData otherElectrode)
        {
            otherElectrode.Information = ToolsRes.Completed;
            otherElectrode.Converted = true;
            // Bodies to delete are gathered first because removing from ElectrodeBodys while
            // enumerating it would throw.
            List<Body> bodysToDel = new List<Body>();
            foreach (var body in otherElectrode.ElectrodeBodys)
            {
                if (otherElectrode.ElectrodeBodys[0] == body)
                {
                    continue;
                }
                bodysToDel.Add(body);
            }
            foreach (var body in bodysToDel)
            {
                otherElectrode.ElectrodeBodys.Remove(body);
                AllElectrodeTags.Remove(body.Tag);
                try
                {
                    // A failed delete is ignored; the body has already left both lists, so it no
                    // longer counts or blocks reselection.
                    ufs.Obj.DeleteObject(body.Tag);
                }
                catch (Exception)
                {
                }
            }
            // Only the lists in OriginalPartState change here; this method does not touch the
            // layer itself.
            if (IsCloseLayerAfterCompletion)
            {
                OriginalPartState.CloseLayers.Add(otherElectrode.BodyLayer);
                OriginalPartState.OpenLayers.Remove(otherElectrode.BodyLayer);
            }

        }
    }
}
