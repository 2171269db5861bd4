/*
 * Builds an electrode material bill for the mold of the current NX electrode project and shows it
 * in a dialog with saving enabled. Main calls GetBill, which reads the project information and all
 * electrode attribute data and keeps only electrodes whose mold number matches the project's. Each
 * kept attribute is cloned, and its material spec may be reordered. Its rough, semi-finish and
 * fine stages are then split into separate bill lines by matching each stage's material name
 * against two regex patterns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MtImsLibrary;
using MtImsLibrary.Server;
using ConfigData = MtEntity.Config.ConfigData;
using MtNxHelper.Utils;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 电极材料清单查询
    /// </summary>
    public class ElectrodeMaterialList
    {
        /// <summary>
        /// The bill must be assigned before ShowDialog, which blocks until the form closes.
        /// </summary>
        public static void Main()
        {
            ElectrodeMaterialListForm form = new ElectrodeMaterialListForm();
            form.Bill = GetBill();
            form.NeedSave = true;
            form.ShowDialog();
        }

        private static ElectrodeMaterialBill GetBill()
        {
            ElectrodeMaterialBill bill = new ElectrodeMaterialBill();
            ElectrodeProjectInformaion electrode = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            bill.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            bill.CreateAt = DateTime.Now;
            bill.Mould_ID = electrode.Mold_Number;
            // The order number comes from LocalFileManager, keyed by the displayed part's journal
            // identifier, so a display part is needed.
            bill.OrderNumber = LocalFileManager.GetElectrodeMaterialBillID(NXOpen.Session.GetSession().Parts.Display.JournalIdentifier);
            bill.DemandDate = DateTime.Now.AddDays(7);
            string copperMatchStr = @"GP|GR|石墨|Gp|gp|Gr|gr";
            string graphiteMatchStr = @"铜|CU|Cu|cu";
            List<ElectrodeInfoData> electrodeInfoDatas = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
            foreach (var item in electrodeInfoDatas)
            {
                // Electrodes from other molds are skipped, so only the project's own mold appears
                // in the bill.
                if (item.Attribute.Mould_ID != electrode.Mold_Number)
                {
                    continue;
                }
                var clone = CloneChangeMaterial_Spec(item.Attribute);
                bill.ElectrodePropertys.Add(clone);
                if (item.ElectrodeGraphic?.Picture != null)
                {
                    bill.Pictures.Add(item.ElectrodeGraphic.Picture);
                }
                ElectrodeMaterialBillList source = new ElectrodeMaterialBillList(clone);
                ElectrodeMaterialBillList billCopper = null;
                ElectrodeMaterialBillList billGraphite = null;
                // Both targets start null, and a target stays null when none of the three stage
                // materials match its pattern. An electrode whose stages match both patterns
                // yields two lines, each carrying only its matching stages.
                CloneElectrodeMaterialBillList(source, ref billCopper, copperMatchStr);
                CloneElectrodeMaterialBillList(source, ref billGraphite, graphiteMatchStr);
                if (billCopper != null)
                {
                    billCopper.CalcWeight(2.25);
                    bill.Electrodes.Add(billCopper);
                }
                if (billGraphite != null)
                {
                    billGraphite.CalcWeight(8.95);
                    bill.Electrodes.Add(billGraphite);
                }
                // When no stage matches either pattern, the unsplit source line is added, so every
                // kept electrode contributes at least one line.
                if (billGraphite == null && billCopper == null)
                {
                    bill.Electrodes.Add(source);
                }
            }
            return bill;
        }

        /// <summary>
        /// When the config flag is set, a three-part spec is rewritten so the larger of the first
        /// two numbers comes first. For example, "30*50*20" becomes "50*30*20". Specs with any
        /// other number of parts pass unchanged.
        /// </summary>
        private static ElectrodeAttribute CloneChangeMaterial_Spec(ElectrodeAttribute attribute)
        {
            ElectrodeAttribute clone = null;
            ReflectionTool.Clone(attribute, ref clone);
            if (ConfigData.Config.DefaultElectrodeBaseConfig.IsMaterialLengthBeforWidth)
            {
                double length = 0;
                double width = 0;
                double height = 0;

                string[] specs = clone.Material_Spec.Split(new[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                if (specs.Length == 3)
                {
                    // A part that fails to parse counts as 0. The n0 format rounds to a whole
                    // number, so "30.6*50*20" gives "50*31*20", while the third part keeps its
                    // original text.
                    double.TryParse(specs[0], out length);
                    double.TryParse(specs[1], out width);
                    double.TryParse(specs[2], out height);

                    double getMax = Math.Max(length, width);
                    double getMin = Math.Min(length, width);

                    clone.Material_Spec = $@"{getMax.ToString("n0")}*{getMin.ToString("n0")}*{specs[2]}";
                }
            }
            return clone;
        }

        /// <summary>
        /// For each stage whose material matches pattern, target is created on the first match by
        /// cloning source and calling ResetMat. That stage's count, material and gap are then
        /// copied into it. Materials is taken from the first matching stage in rough, semi-finish,
        /// fine order. Regex.IsMatch throws ArgumentNullException if a stage material is null.
        /// </summary>
        private static void CloneElectrodeMaterialBillList(ElectrodeMaterialBillList source, ref ElectrodeMaterialBillList target, string pattern)
        {
            if (Regex.IsMatch(source.Rough_Materials, pattern))
            {
                // The rough branch does not check target, so it relies on the caller passing null.
                ReflectionTool.Clone(source, ref target);
                target.ResetMat();
                target.Rough_Count = source.Rough_Count;
                target.Rough_Materials = source.Rough_Materials;
                target.Rough_Gap = source.Rough_Gap;
                target.Materials = source.Rough_Materials;
            }
            if (Regex.IsMatch(source.Semi_Finish_Materials, pattern))
            {
                if (target == null)
                {
                    ReflectionTool.Clone(source, ref target);
                    target.ResetMat();
                    target.Materials = source.Semi_Finish_Materials;
                }
                target.Semi_Finish_Count = source.Semi_Finish_Count;
                target.Semi_Finish_Materials = source.Semi_Finish_Materials;
                target.Semi_Finish_Gap = source.Semi_Finish_Gap;
            }
            if (Regex.IsMatch(source.Fine_Materials, pattern))
            {
                if (target == null)
                {
                    ReflectionTool.Clone(source, ref target);
                    target.ResetMat();
                    target.Materials = source.Fine_Materials;
                }
                target.Fine_Count = source.Fine_Count;
                target.Fine_Materials = source.Fine_Materials;
                target.Fine_Gap = source.Fine_Gap;
            }
        }
    }
}
