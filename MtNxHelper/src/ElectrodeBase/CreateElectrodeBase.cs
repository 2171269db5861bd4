/*
 * Runs an interactive loop that builds electrode bases in NX, and also provides helpers that edit
 * layer categories in the work part. Main checks that a work part exists, makes the display part
 * the work part, and saves the WCS. It then repeatedly asks AnalysisSteelElectrodeDataInitrial for
 * the next data set, initialises it, wraps it in a CreateElectrodeBaseHelper and shows the dialog.
 * The saved WCS is restored after every round and again in the finally block. The layer helpers
 * look up a category by name, swallow lookup errors as "not found", and then create the category
 * or rewrite its member layers.
 */
using MtEntity;
using MtImsLibrary;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Layer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeBase
{
    public class CreateElectrodeBase
    {
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            Part displayPart = NXOpen.Session.GetSession().Parts.Display;
            // This is read before SetWorkPart runs, so partASM stays the part that was the work
            // part on entry; the WCS saved and restored below is the one read through it.
            Part partASM = NXOpen.Session.GetSession().Parts.Work;
            if (displayPart.Tag!=partASM.Tag)
            {
                PubTools.SetWorkPart(displayPart);
            }
            // The dialog and drawing steps can move the WCS, so origin and orientation are kept
            // here and put back after each round and in finally.
            Point3d origin = partASM.WCS.CoordinateSystem.Origin;
            Matrix3x3 element = partASM.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                AnalysisSteelElectrodeDataInitrial analysisSteelElectrodeDataInitrial = new AnalysisSteelElectrodeDataInitrial();
                if (!analysisSteelElectrodeDataInitrial.GetPartBodys())
                {
                    UI.GetUI().NXMessageBox.Show("GetPartBodys", NXMessageBox.DialogType.Information, ToolsRes.No_steel_parts_shown);
                }
                else
                {
                    // Each pass handles one data set. The loop ends when GetInitData returns null,
                    // or when the dialog step returns false. That step returns false only after it
                    // catches an exception; a cancelled dialog still returns true and moves on to
                    // the next data set.
                    while (true)
                    {
                        CreateElectrodeBaseData initData = analysisSteelElectrodeDataInitrial.GetInitData();
                        if (initData == null)
                        {
                            break;
                        }
                        // The data is initialised before the helper is constructed around it.
                        initData.InitrialData();
                        CreateElectrodeBaseHelper dwgELE = new CreateElectrodeBaseHelper(initData);
                        if (!ShowCreateElectrodeBaseDialog(initData, dwgELE))
                        {
                            break;
                        }
                        partASM.WCS.SetOriginAndMatrix(origin, element);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from analysis, initialisation or helper construction ends the whole
                // loop with an error box; finally still restores the WCS.
                UI.GetUI().NXMessageBox.Show("CreateElectrodeBase", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                partASM.WCS.SetOriginAndMatrix(origin, element);
            }
        }

        /// <summary>
        /// Re-shows the dialog until the user confirms with data that passes both checks, which
        /// leads to drawing, or leaves another way, which clears the helper's tags. Returns true
        /// unless an exception is caught, in which case the message goes to the listing window. The
        /// dialog is disposed and the part state restored in every case.
        /// </summary>
        private static bool ShowCreateElectrodeBaseDialog(CreateElectrodeBaseData data, CreateElectrodeBaseHelper dwgELE)
        {
            CreateElectrodeBaseDialog createElectrodeBaseDialog = new CreateElectrodeBaseDialog();
            bool result;
            try
            {
                createElectrodeBaseDialog.Data = data;
                createElectrodeBaseDialog.DwgElE = dwgELE;
                while (true)
                {
                    Selection.Response response = createElectrodeBaseDialog.Show();
                    if (response == Selection.Response.Ok)
                    {
                        if (!data.CheckData())
                        {
                            // A failed check re-opens the same dialog with the same data instead
                            // of leaving, so the user can correct it.
                            continue;
                        }
                        if (!dwgELE.CheckElectrodeBase())
                        {
                            continue;
                        }
                        dwgELE.DrawingMain();
                    }
                    else
                    {
                        // Any response other than Ok calls ClearAllTags on the helper instead of
                        // drawing.
                        dwgELE.ClearAllTags();
                    }
                    break;
                }
                result = true;
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("ShowCreateElectrodeBaseDialog"+ex.Message);
                result = false;
            }
            finally
            {
                if (createElectrodeBaseDialog != null)
                {
                    createElectrodeBaseDialog.Dispose();
                }
                // This runs after success, cancel or exception alike, so data must not be null
                // here.
                data.OriginalPartState.ToOrigianlState();
            }
            return result;
        }

        /// <summary>
        /// Upper-casing makes the check case-insensitive for the Latin markers. For example,
        /// "Graphite" becomes "GRAPHITE", contains "GR" and returns true. Null or empty input
        /// returns false.
        /// </summary>
        public static bool CheckElectrodeGR(string material)
        {
            return !string.IsNullOrEmpty(material) && (material.ToUpper().Contains("石墨") || material.ToUpper().Contains("GR") || material.ToUpper().Contains("GF"));
        }
        /// <summary>
        /// Adds one layer to the named category, creating the category with just that layer if it
        /// does not exist. If the layer is already a member, it is appended again to the array
        /// passed to SetMemberLayers.
        /// </summary>
        public static void CreateLayerCategories(int eleLayer, string CategoriesName)
        {
            try
            {
                NXOpen.Layer.Category layerCategories = null;
                try
                {
                    // Any exception from the lookup is swallowed and leaves null, which routes to
                    // creating the category.
                    layerCategories = NXOpen.Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);
                }
                catch (Exception)
                {
                }
                if (layerCategories == null)
                {
                    layerCategories = NXOpen.Session.GetSession().Parts.Work.LayerCategories.CreateCategory(CategoriesName, "", new int[] { eleLayer });
                }
                else
                {
                    List<int> layerlst = new List<int>();
                    int[] memberLayers = layerCategories.GetMemberLayers();
                    layerlst.AddRange(memberLayers);
                    layerlst.Add(eleLayer);
                    layerCategories.SetMemberLayers(layerlst.ToArray());
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("CreateLayerCategories", NXMessageBox.DialogType.Error, ex.Message);
            }

        }
        /// <summary>
        /// 移除图层分类的图层
        /// </summary>
        /// <param name="eleLayer"></param>
        /// <param name="CategoriesName"></param>
        public static void RemoveLayerCategories(int eleLayer, string CategoriesName)
        {
            try
            {
                // A null or empty name returns without touching any category.
                if (string.IsNullOrEmpty(CategoriesName))
                {
                    return;
                }
                NXOpen.Layer.Category layerCategories = null;
                try
                {
                    layerCategories = NXOpen.Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);
                }
                catch (Exception)
                {
                }
                if (layerCategories != null)
                {
                    List<int> layerlst = new List<int>();
                    int[] memberLayers = layerCategories.GetMemberLayers();
                    layerlst.AddRange(memberLayers);
                    // List.Remove drops only the first occurrence. If the category does not exist,
                    // nothing happens.
                    if (layerlst.Contains(eleLayer))
                        layerlst.Remove(eleLayer);
                    layerCategories.SetMemberLayers(layerlst.ToArray());
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("RemoveLayerCategories", NXMessageBox.DialogType.Error, ex.Message);
            }
        }
        /// <summary>
        /// 删除指定图层在所有图层分类中的图层
        /// </summary>
        /// <param name="eleLayer"></param>
        public static void DeletelayerCategories(int eleLayer)
        {
            try
            {
                // Layer numbers outside 1 to 256 return silently without scanning categories.
                if (eleLayer < 1 || eleLayer > 256) return;
                NXOpen.Layer.Category[] categories = NXOpen.Session.GetSession().Parts.Work.LayerCategories.ToArray();
                foreach (var category in categories)
                {
                    // A category whose journal identifier is "ALL", in any letter case, is skipped
                    // and keeps the layer.
                    if (category.JournalIdentifier.ToUpper() == "ALL")
                    {
                        continue;
                    }
                    var layers = category.GetMemberLayers().ToList();
                    if (layers.Count > 0 && layers.Contains(eleLayer))
                    {
                        layers.Remove(eleLayer);
                        category.SetMemberLayers(layers.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("DeletelayerCategories", NXMessageBox.DialogType.Error, ex.Message);
            }

        }

        /// <summary>
        /// 添加图层到图层分类
        /// </summary>
        /// <param name="Layers"></param>
        /// <param name="CategoriesName"></param>
        public static void CreateLayerCategories(int[] Layers, string CategoriesName)
        {
            try
            {
                NXOpen.Layer.Category layerCategories = null;
                try
                {
                    layerCategories = NXOpen.Session.GetSession().Parts.Work.LayerCategories.FindObject(CategoriesName);
                }
                catch (Exception)
                {
                }
                // Unlike the single-layer overload, an existing category's members are replaced by
                // Layers rather than extended.
                if (layerCategories == null)
                    layerCategories = NXOpen.Session.GetSession().Parts.Work.LayerCategories.CreateCategory(CategoriesName, "", Layers);
                else
                {
                    List<int> layerlst = new List<int>();
                    layerlst.AddRange(Layers);
                    layerCategories.SetMemberLayers(layerlst.ToArray());
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("CreateLayerCategories", NXMessageBox.DialogType.Error, ex.Message);
            }
        }
    }
 
}
