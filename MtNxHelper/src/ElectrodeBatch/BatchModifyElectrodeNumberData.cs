/*
 * Holds the state for renumbering electrodes by layer: the filter settings, the electrode list and
 * the subset chosen to be renamed. initData loads the list and seeds the layer range and start
 * number from it. The dialog's Preview fills each record's NewName and ChangeElectrodeles.
 * VerifyData then gates the rename, and ToRename writes the new ID and name onto every body and
 * can also rename matching layer categories.
 */
using MtEntity.Utils;
using MtImsLibrary;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MtNxHelper.ElectrodeBatch
{
    public class BatchModifyElectrodeNumberData
    {
        public BatchModifyElectrodeNumberData()
        {
            SelectElectrodes = new List<TaggedObject>();
            ChangeElectrodeles = new List<ElectrodeleBodyData>();
        }

        public ProcessTypeEnum ProcessType { get; set; }

        public List<TaggedObject> SelectElectrodes { get; set; }
        public bool CreateLayerName { get; set; }
        public int StartLayer { get; set; }
        public int EndLayer { get; set; }
        public bool SkipNullLayer { get; set; }

        public string ElectrodeNumber { get; set; }

        public List<ElectrodeleBodyData> Electrodeles { get; set; }
        public List<ElectrodeleBodyData> ChangeElectrodeles { get; set; }

        public void initData()
        {
            var elech = new ElectrodeBodyClass();
            // In layer mode every electrode is loaded. Otherwise only those built from the
            // selected objects are loaded, so an empty selection gives whatever GetAllElectrodes
            // returns for an empty list.
            if (ProcessType == ProcessTypeEnum.SpecifyLayer)
            {
                Electrodeles = elech.GetAllElectrodes();
            }
            else
            {
                Electrodeles = elech.GetAllElectrodes(this.SelectElectrodes);
            }
            if (Electrodeles != null && Electrodeles.Count > 0)
            {
                // The range comes from the first and last list entries, so it depends on list
                // order: entries on layers 10, 12 and 15 in that order give 10 to 15. An empty or
                // null list keeps the previous values.
                StartLayer = Electrodeles[0].Layer;
                EndLayer = Electrodeles[Electrodeles.Count - 1].Layer;
                ElectrodeNumber = Electrodeles[0].Attribute.Electorde_ID;
            }
        }


        /// <summary>
        /// Renaming is allowed only if the last preview found at least one electrode whose new name
        /// differs from its current ID.
        /// </summary>
        public bool VerifyData()
        {
            return ChangeElectrodeles.Count > 0;
        }

        /// <summary>
        /// 执行重命名
        /// </summary>
        public void ToRename()
        {
            // The set spans all electrodes. If A1 becomes A2 and A2 becomes A3, a category named
            // A1 is renamed to A2 and is not later turned into A3.
            var renamedCategories = new HashSet<NXOpen.Tag>();
            foreach (var ele in this.ChangeElectrodeles)
            {
                // The old ID is captured before the clone is changed, because it is needed to
                // match layer category names.
                var oldName = ele.Attribute.Electorde_ID;
                var att = ele.Attribute.ToClone();
                att.Electorde_ID = ele.NewName;
                // The cloned attribute carrying the new ID is written to each body of the
                // electrode, and each body is also renamed.
                foreach (var body in ele.Bodys)
                {
                    att.SetProperty(body);
                    body.SetName(ele.NewName);
                }
                if (this.CreateLayerName)
                {
                    // Categories are read from the work part.
                    foreach (var la in NXOpen.Session.GetSession().Parts.Work.LayerCategories)
                    {
                        // Only a whole occurrence of the old ID is replaced, not one that is part
                        // of a longer number, and each category is renamed at most once.
                        var pattern = "(?<![0-9A-Za-z])" + Regex.Escape(oldName) + "(?![0-9A-Za-z])";
                        if (!renamedCategories.Contains(la.Tag) && Regex.IsMatch(la.Name, pattern))
                        {
                            // The evaluator inserts the new name literally, so a '$' in it is not
                            // read as a substitution.
                            var newName = Regex.Replace(la.Name, pattern, m => ele.NewName);
                            la.SetName(newName);
                            renamedCategories.Add(la.Tag);
                        }
                    }
                }
            }
        }
    }
}
