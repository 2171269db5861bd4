/*
 * Collects the direct children of the displayed part's root component and its drawing sheets into
 * a list of export items, and gathers electrode BOM attributes along the way. A dialog then lets
 * the user pick output formats and renaming options. Main shows the dialog until the user either
 * cancels or confirms settings that pass CheckData, and only then runs ExportData.
 * DataExportToolsData is the shared state: the dialog writes every option into it, and ExportData
 * reads the same instance. The BOM goes to a CSV named after the displayed part; for each part or
 * component item one 3D exporter object is built per chosen format, and one 2D exporter per chosen
 * drawing format after switching to drafting.
 */
using MtImsLibrary;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MtNxHelper.Export.DataExportTools
{
    public class DataExportTools
    {
        /// <summary>
        /// Returns before any dialog or data is created when PubTools.CheckWorkPrtExist returns
        /// false; the data constructor below reads the displayed part right away.
        /// </summary>
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
                return;

            DataExportToolsDialog dialog = new DataExportToolsDialog();
            // Building the data here runs GetElectrodeSheets, so the item list and BOM are fixed
            // before the dialog first opens and are not rebuilt between retries.
            dialog.Data = new DataExportToolsData();
            bool result = false;
            // Re-shows the same dialog with the same Data whenever OK is pressed but CheckData
            // rejects the settings, after it has shown the reason. Any other response ends the
            // loop with result still false, so nothing is exported.
            while (true)
            {
                var response = dialog.Show();
                if (response == NXOpen.Selection.Response.Ok)
                {
                    if (dialog.Data.CheckData())
                    {
                        result = true;
                        break;
                    }

                    continue;
                }
                break;
            }

            if (result)
            {
                ExportData(dialog.Data);
            }
        }

        /// <summary>
        /// Handles the outputs in a fixed order: the BOM CSV first, then the 3D formats per item,
        /// then the 2D formats. Each 3D and 2D branch constructs an exporter and copies WorkPath
        /// and the three renaming options into it.
        /// </summary>
        private static void ExportData(DataExportToolsData data)
        {
            if (data.BOM)
            {
                // The CSV is named after the displayed part file, not after any item. For example,
                // "D:\mold\A01.prt" gives "A01.csv", written to WorkPath when set, or else next to
                // the part as "D:\mold\A01.csv".
                var InputFile = NXOpen.Session.GetSession().Parts.Display.FullPath;

                var OutputFile = string.Empty;
                FileInfo file = new FileInfo(InputFile);
                if (string.IsNullOrEmpty(data.WorkPath))
                {


                    OutputFile = System.IO.Path.Combine(file.DirectoryName, System.IO.Path.ChangeExtension(file.Name, ".csv"));
                }
                else
                {
                    OutputFile = System.IO.Path.Combine(data.WorkPath, System.IO.Path.ChangeExtension(file.Name, ".csv"));
                }


                // ElectrodeBoms holds only the attributes GetElectrodeSheets kept for the four
                // component object types; an empty list still yields a CSV with just the header
                // row.
                PubExportTools.ExportToCSV<ElectrodeAttribute>(data.ElectrodeBoms, OutputFile);


            }
            foreach (var item in data.Items)
            {
                // Drawing sheets are skipped here. Both Part and Component items wrap a Component
                // taken from the root's children, which the casts below rely on.
                if (item.DataType == DataTypeEnum.Component || item.DataType == DataTypeEnum.Part)
                {
                    // Each selected format gets its own exporter, so one item chosen for STP and
                    // IGS yields two exporter objects. InputFile is the path of the component's
                    // prototype part file, not of the assembly.
                    if (data.STP)
                    {
                        ExportStep export = new ExportStep(item, ExportTypeEnum.Stp);
                        export.Destination = data.WorkPath;
                        export.AfterExportRenamed = data.AfterExportRenamed;
                        export.LookCharacters = data.LookCharacters;
                        export.ReplaceCharacters = data.ReplaceCharacters;
                        var component = (Component)item.NXObject;
                        export.InputFile = ((Part)component.Prototype).FullPath;
                    }
                    if (data.CATIA)
                    {
                        ExporeCatiaV5 export = new ExporeCatiaV5(item, ExportTypeEnum.Catia);
                        export.Destination = data.WorkPath;
                        export.AfterExportRenamed = data.AfterExportRenamed;
                        export.LookCharacters = data.LookCharacters;
                        export.ReplaceCharacters = data.ReplaceCharacters;
                        var component = (Component)item.NXObject;
                        export.InputFile = ((Part)component.Prototype).FullPath;
                    }
                    if (data.IGS)
                    {
                        ExportIgs export = new ExportIgs(item, ExportTypeEnum.Igs);
                        export.Destination = data.WorkPath;
                        export.AfterExportRenamed = data.AfterExportRenamed;
                        export.LookCharacters = data.LookCharacters;
                        export.ReplaceCharacters = data.ReplaceCharacters;
                        var component = (Component)item.NXObject;
                        export.InputFile = ((Part)component.Prototype).FullPath;
                    }
                    if (data.X_T)
                    {
                        ExportX_T export = new ExportX_T(item, ExportTypeEnum.X_T);
                        export.Destination = data.WorkPath;
                        export.AfterExportRenamed = data.AfterExportRenamed;
                        export.LookCharacters = data.LookCharacters;
                        export.ReplaceCharacters = data.ReplaceCharacters;
                        var component = (Component)item.NXObject;
                        export.InputFile = ((Part)component.Prototype).FullPath;
                    }
                }
            }
            // Each 2D format switches the session to the drafting application first; the exporter
            // is built once per format, not per sheet, and is given no item.
            if (data.DWG)
            {
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                Export2D export = new Export2D(ExportTypeEnum.Dwg);
                export.Destination = data.WorkPath;
                export.AfterExportRenamed = data.AfterExportRenamed;
                export.LookCharacters = data.LookCharacters;
                export.ReplaceCharacters = data.ReplaceCharacters;
            }
            if (data.DXF)
            {
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                Export2D export = new Export2D(ExportTypeEnum.Dxf);
                export.Destination = data.WorkPath;
                export.AfterExportRenamed = data.AfterExportRenamed;
                export.LookCharacters = data.LookCharacters;
                export.ReplaceCharacters = data.ReplaceCharacters;
            }
            if (data.PDF)
            {
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                Export2D export = new Export2D(ExportTypeEnum.PDF);
                export.Destination = data.WorkPath;
                export.AfterExportRenamed = data.AfterExportRenamed;
                export.LookCharacters = data.LookCharacters;
                export.ReplaceCharacters = data.ReplaceCharacters;
            }
            if (data.Print)
            {
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                Export2D export = new Export2D(ExportTypeEnum.Print);
                export.Destination = data.WorkPath;
                export.AfterExportRenamed = data.AfterExportRenamed;
                export.LookCharacters = data.LookCharacters;
                export.ReplaceCharacters = data.ReplaceCharacters;
            }
        }
    }

    /// <summary>
    /// Holds both the item list found at construction and every option the dialog writes; CheckData
    /// validates it and ExportData consumes it.
    /// </summary>
    public class DataExportToolsData
    {
        public List<ExportData> Items { get; set; }

        public List<ElectrodeAttribute> ElectrodeBoms { get; set; }

        /// <summary>
        /// ElectrodeBoms must exist before GetElectrodeSheets runs, because that method adds to it
        /// while building Items.
        /// </summary>
        public DataExportToolsData()
        {
            ElectrodeBoms = new List<ElectrodeAttribute>();
            Items = GetElectrodeSheets();
        }
        public void Preview()
        {

        }
        /// <summary>
        /// Returns false after showing an error box, which makes Main show the dialog again. The
        /// renaming texts are checked only when renaming is on, and before the format check; only
        /// null is rejected, so an empty string passes.
        /// </summary>
        public bool CheckData()
        {
            #region  重命名输出
            if (AfterExportRenamed)
            {
                if (LookCharacters == null)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("Information", NXOpen.NXMessageBox.DialogType.Error, $"{DataExportToolsRes.Please_enter_the_search_character}");
                    return false;
                }
                if (ReplaceCharacters == null)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("Information", NXOpen.NXMessageBox.DialogType.Error, $"{DataExportToolsRes.Please_enter_replacement_characters}");
                    return false;
                }
            }
            #endregion

            #region 正确性判断


            if (!DWG && !DXF && !PDF && !Print && !BOM && !X_T && !STP && !IGS && !CATIA)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Information", NXOpen.NXMessageBox.DialogType.Error, $"{DataExportToolsRes.Please_select_at_least_one_export_type}");
                return false;
            }

            #endregion
            return true;
        }

        /// <summary>
        /// Also sets LookCharacters to the displayed part's name, which the dialog then puts in its
        /// search field as the default. When the part has no root component it returns an empty
        /// list, so no drawing sheets are listed either.
        /// </summary>
        public List<ExportData> GetElectrodeSheets()
        {
            var workPart = Session.GetSession().Parts.Display;

            LookCharacters = workPart.Name;
            List<ExportData> sheets = new List<ExportData>();
            if (workPart.ComponentAssembly.RootComponent == null)
            {
                return sheets;
            }



            #region 查找已创建的电极
            // Only the root's direct children are walked, not deeper levels. A child is listed as
            // Component when its attribute type is AssemblyComponents, else as Part. A later child
            // whose display name is already listed is not added again, so two instances of one
            // part give one item.
            var components = workPart.ComponentAssembly.RootComponent.GetChildren();
            foreach (Component item in components)
            {
                var electrode = PropertyTool.GetProperty<ElectrodeAttribute>(item);
                if (electrode.Object_Type == ObjectTypeEnum.AssemblyComponents)
                {
                    var sheet = sheets.Where(e => e.DisplayName == item.DisplayName).FirstOrDefault();
                    if (sheet == null)
                    {
                        sheets.Add(new ExportData(item, DataTypeEnum.Component, item.DisplayName));
                    }
                }
                else
                {
                    var sheet = sheets.Where(e => e.DisplayName == item.DisplayName).FirstOrDefault();
                    if (sheet == null)
                    {
                        sheets.Add(new ExportData(item, DataTypeEnum.Part, item.DisplayName));
                    }
                }

                // This test runs for every child, including ones skipped above as duplicates, so
                // repeated instances add one BOM row each.
                if (electrode.Object_Type == ObjectTypeEnum.AssemblyComponents ||
                     electrode.Object_Type == ObjectTypeEnum.FixtureComponents ||
                     electrode.Object_Type == ObjectTypeEnum.MachiningPartsComponents ||
                       electrode.Object_Type == ObjectTypeEnum.ComponentRingProtect)
                {
                    ElectrodeBoms.Add(electrode);
                }
            }
            #endregion


            #region 图纸文档

            // Sheets are appended after all components, with no duplicate check, each shown by its
            // sheet name.
            var Drawings = workPart.DrawingSheets.ToArray();
            foreach (var item in Drawings)
            {
                sheets.Add(new ExportData(item, DataTypeEnum.Sheet, item.Name));
            }

            #endregion
            return sheets;
        }

        bool CheckExits()
        {

            return false;

        }
        #region 选项
        #region 重命名
        public bool AfterExportRenamed { get; set; }
        /// <summary>
        /// 查找字符
        /// </summary>
        public string LookCharacters { get; set; }

        /// <summary>
        /// 替换字符
        /// </summary>
        public string ReplaceCharacters { get; set; }

        #endregion

        #region 输出类型

        public bool DWG { get; set; }
        public bool DXF { get; set; }
        public bool PDF { get; set; }

        public bool Print { get; set; }

        public bool BOM { get; set; }

        public bool X_T { get; set; }

        public bool STP { get; set; }

        public bool IGS { get; set; }

        public bool CATIA { get; set; }
        #endregion


        public string WorkPath { get; set; }

        #endregion
    }

    /// <summary>
    /// One row of the export list: the NX object to export, whether it is a part, component or
    /// sheet, and the name shown in the dialog tree. NewName fills the tree's second column.
    /// </summary>
    public class ExportData
    {
        public DataTypeEnum DataType { get; set; }

        public NXObject NXObject { get; set; }
        public string DisplayName { get; set; }
        public string NewName { get; set; }

        public ExportData(NXObject nXObject, DataTypeEnum dataType, string displayName)
        {
            this.NXObject = nXObject;
            this.DataType = dataType;
            this.DisplayName = displayName;
        }
    }
}
