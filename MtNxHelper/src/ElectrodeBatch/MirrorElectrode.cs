using MtEntity.Utils;
using MtImsLibrary;
using MtNxHelper.ElectrodeBase;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using System;
using System.Linq;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeBatch
{
    public class MirrorElectrode
    {
        /// <summary>
        /// Every electrode in the work part, read once at construction; only its last entry is
        /// used, to seed the default ID and layer.
        /// </summary>
        List<ElectrodeleBodyData> AllElectrodes;
        public List<TaggedObject> SelectElectrodes { get; set; }
        public int StartLayer { get; set; }
        public bool UsePreview { get; set; }
        public string ElectrodeNumber { get; set; }
        public Plane plane { get; set; }
        public List<ElectrodeleBodyData> Electrodeles { get; set; }
        /// <summary>
        /// The selection from the previous initData call, kept so copies already mirrored for
        /// electrodes still selected can be reused.
        /// </summary>
        public List<ElectrodeleBodyData> LastElectrodeles { get; set; }

        UFSession ufs = UFSession.GetUFSession();

        public MirrorElectrode()
        {
            this.SelectElectrodes = new List<TaggedObject>();
            this.Electrodeles = new List<ElectrodeleBodyData>();
            this.LastElectrodeles = new List<ElectrodeleBodyData>();
            initStartData();
        }
        /// <summary>
        /// With no existing electrodes, ElectrodeNumber stays null and StartLayer stays 0.
        /// </summary>
        public void initStartData()
        {
            ElectrodeBodyClass electrodeBody = new ElectrodeBodyClass();
            AllElectrodes = electrodeBody.GetAllElectrodes();
            if (AllElectrodes!=null && AllElectrodes.Count > 0)
            {
                // The defaults follow the last electrode returned: its ID passed through
                // StringTools.IncrementString, and the layer just above its own.
                ElectrodeNumber = AllElectrodes[AllElectrodes.Count - 1].Attribute.Electorde_ID;
                ElectrodeNumber = StringTools.IncrementString(ElectrodeNumber);
                StartLayer = AllElectrodes[AllElectrodes.Count - 1].Layer + 1;
            }
        }
        public void initData()
        {
            if (this.SelectElectrodes.Count < 1)
            {
                // Copies are deleted before the lists are cleared, because once cleared nothing
                // refers to those bodies any more.
                DeleteCopyBodys(Electrodeles);
                Electrodeles.Clear();
                LastElectrodeles.Clear();
            }
            else
            {
                ElectrodeBodyClass electrodeBody = new ElectrodeBodyClass();
                Electrodeles = electrodeBody.GetAllElectrodes(SelectElectrodes);
                // CompareData must run before SetElectrodeName so copies carried over from the
                // last selection keep their bodies, while names and layers are worked out again.
                CompareData();
                SetElectrodeName();
            }
        }

        /// <summary>
        /// 检测修改电极号和图层
        /// </summary>
        public void SetElectrodeName()
        {
            // Layers are handed out upward from StartLayer, each search starting just above the
            // last layer given. Example: StartLayer 10, layer 10 empty and 11 occupied, gives 10
            // to the first electrode and 12 to the second.
            int tempLayer = StartLayer;
            int newLayer = StartLayer;
            var tempName = GetNewName(ElectrodeNumber);
            foreach (var ele in Electrodeles)
            {
                newLayer = GetLayer(newLayer);
                // GetLayer returns -1 once the search passes 256, and this throw stops the naming.
                if (newLayer < 1)
                    throw new Exception();
                ele.NewLayer = newLayer;
                ele.NewName = tempName;
                tempName = StringTools.IncrementString(tempName);
                tempName = GetNewName(tempName);
                // The chosen layer is still empty when the next search starts, so without this
                // increment two electrodes would get the same layer.
                newLayer++;
            }
        }
        /// <summary>
        /// Increments the name until no selected electrode has it as its current ID. Only
        /// Electrodeles is checked, not every electrode in the part.
        /// </summary>
        private string GetNewName(string tempName)
        {
            if (Electrodeles == null)
                return tempName;
            int nums = Electrodeles.Where(ele => tempName == ele.Attribute.Electorde_ID).Count();
            while (nums > 0)
            {
                tempName = StringTools.IncrementString(tempName);
                nums = Electrodeles.Where(ele => tempName == ele.Attribute.Electorde_ID).Count();
            }
            return tempName;
        }
        /// <summary>
        /// Returns the first layer at or above the given one that holds no objects, or -1 when it
        /// would pass 256.
        /// </summary>
        private int GetLayer(int layer)
        {
            NXObject[] result = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(layer);
            while (result.Length > 0)
            {
                layer += 1;
                if (layer > 256)
                    return -1;
                result = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(layer);
            }
            return layer;
        }
        /// <summary>
        /// Commits the mirror. Any electrode with no copies yet is mirrored first, then every copy
        /// is moved to its new layer, renamed and given a cloned attribute carrying the new ID.
        /// NewName and NewLayer must already be set by SetElectrodeName.
        /// </summary>
        public void ToDo()
        {
            foreach (ElectrodeleBodyData ele in Electrodeles)
            {
                if (ele.CopyBodys.Count == 0)
                {
                    Mirror(ele.Bodys, plane);
                    ele.CopyBodys.Clear();
                    // The copies are found by searching the work layer for bodies with the
                    // source's ID, so the source bodies are removed with Except.
                    ele.CopyBodys.AddRange(GetCopyBody(ele.Attribute).Except(ele.Bodys));
                }
                // Only the ID changes in the clone, so the copies keep all other attribute values
                // of their source.
                var tempAttr = ele.Attribute.ToClone<ElectrodeAttribute>();
                tempAttr.Electorde_ID = ele.NewName;
                foreach (Body body in ele.CopyBodys)
                {
                    ufs.Obj.SetLayer(body.Tag, ele.NewLayer);
                    CreateElectrodeBase.CreateLayerCategories(ele.NewLayer, ele.NewName);
                    // Makes the new layer the work layer for each copy.
                    ufs.Layer.SetStatus(ele.NewLayer, UFConstants.UF_LAYER_WORK_LAYER);
                    body.SetName(ele.NewName);
                    tempAttr.SetProperty(body);
                }
            }
        }
        /// <summary>
        /// planeChanged deletes every existing copy first, because copies made against the old
        /// plane would be wrong. Without it, only electrodes lacking copies are mirrored.
        /// </summary>
        public void ToPreview(bool planeChanged)
        {
            if (this.UsePreview == false || this.plane == null)
            {
                DeleteCopyBodys(Electrodeles);
            }
            else
            {
                if (planeChanged)
                {
                    DeleteCopyBodys(Electrodeles);
                }
                foreach (ElectrodeleBodyData ele in Electrodeles)
                {
                    if (ele.CopyBodys.Count == 0)
                    {
                        Mirror(ele.Bodys, plane);
                        ele.CopyBodys.Clear();
                        ele.CopyBodys.AddRange(GetCopyBody(ele.Attribute).Except(ele.Bodys));
                    }
                }
            }
        }
        /// <summary>
        /// Returns every electrode body on the current work layer whose ID matches, which includes
        /// the source bodies if they sit on that layer (the callers leave those out).
        /// </summary>
        private List<Body> GetCopyBody(ElectrodeAttribute electrode)
        {
            List<Body> res = new List<Body>();
            int workLayer = Session.GetSession().Parts.Work.Layers.WorkLayer;
            NXObject[] alls = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(workLayer);
            foreach (NXObject item in alls)
            {
                // Only objects whose exact runtime type is Body are checked.
                if (item.GetType() == typeof(Body))
                {
                    Body body = item as Body;
                    ElectrodeAttribute attribute = item.GetProperty<ElectrodeAttribute>();
                    if (
                        attribute.Object_Type == ObjectTypeEnum.K311_Electrode_Single ||
                        attribute.Object_Type == ObjectTypeEnum.K311_Electrode_Separate ||
                        attribute.Object_Type == ObjectTypeEnum.K311_Electrode_Composite ||
                        attribute.Object_Type == ObjectTypeEnum.K312_Electrode)
                    {
                        if (electrode.Electorde_ID == attribute.Electorde_ID)
                        {
                            res.Add(body);
                        }
                    }
                }
            }
            return res;
        }
        private void DeleteCopyBodys(List<ElectrodeleBodyData> delList)
        {
            foreach (ElectrodeleBodyData ele in delList)
            {
                foreach (Body copyBody in ele.CopyBodys)
                {
                    ufs.Obj.DeleteObject(copyBody.Tag);
                }
                ele.CopyBodys.Clear();
            }
        }
        /// <summary>
        /// Example: last selection {A, B}, new selection {B, C}. A's copies are deleted, B takes
        /// over its earlier copies, and C starts with none, so it is mirrored later. Electrodes are
        /// matched by electrode ID.
        /// </summary>
        private void CompareData()
        {
            List<ElectrodeleBodyData> delList = new List<ElectrodeleBodyData>();
            foreach (var lastEle in LastElectrodeles)
            {
                int nums = Electrodeles.Where(ele => lastEle.Attribute.Electorde_ID == ele.Attribute.Electorde_ID).Count();
                if (nums == 0)
                {
                    delList.Add(lastEle);
                }
            }
            foreach (var item in Electrodeles)
            {
                var lastele = LastElectrodeles.Where(ele => item.Attribute.Electorde_ID == ele.Attribute.Electorde_ID).ToArray();
                if (lastele != null && lastele.Length != 0)
                {
                    item.CopyBodys.AddRange(lastele[0].CopyBodys);
                }
            }
            DeleteCopyBodys(delList);
            LastElectrodeles.Clear();
            LastElectrodeles.AddRange(Electrodeles);
        }
        /// <summary>
        /// Builds one non-associative copy of all the given bodies, mirrored about the plane, as a
        /// single geometry copy feature.
        /// </summary>
        private void Mirror(List<Body> bodies, Plane plane)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;
                Part displayPart = theSession.Parts.Display;
                Feature nullFeatures_Feature = null;
                GeomcopyBuilder geomcopyBuilder1;
                geomcopyBuilder1 = workPart.Features.CreateGeomcopyBuilder(nullFeatures_Feature);
                geomcopyBuilder1.MirrorPlane = plane;
                geomcopyBuilder1.Type = GeomcopyBuilder.TransformTypes.Mirror;
                geomcopyBuilder1.TranslateDistance.RightHandSide = "10";
                geomcopyBuilder1.RotateDistance.RightHandSide = "0";
                geomcopyBuilder1.OnPathDistance.Expression.RightHandSide = "0";
                geomcopyBuilder1.RotateAngle.RightHandSide = "45";
                geomcopyBuilder1.AlongPathAngle.RightHandSide = "0";
                geomcopyBuilder1.NumberOfCopies.RightHandSide = "1";
                geomcopyBuilder1.Associative = false;
                geomcopyBuilder1.CsysMirrorOption = NXOpen.Features.GeomcopyBuilder.CsysMirrorOptions.Translate;
                geomcopyBuilder1.CopyThreads = false;
                foreach (var item in bodies)
                {
                    geomcopyBuilder1.GeometryToInstance.Add(item);
                }
                Feature feature1;
                feature1 = geomcopyBuilder1.CommitFeature();
                geomcopyBuilder1.Destroy();
            }
            catch (Exception ex)
            {
                // Errors are shown but not rethrown, so callers carry on. Their search for copies
                // then finds only the source bodies, which Except removes, and CopyBodys stays
                // empty.
                UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
