/*
 * Manages a library of tool holders: LoadData fills Holders, and the other methods then read or
 * change that list along with the CurrentHolder selection. Holders must be loaded before
 * GetHolderName, SaveHolder, DeleteHolder(Holder) or InputExcel runs, because each of them calls
 * into the list. A save writes to disk and then appends to the list, and a delete removes the file
 * and then drops the entry, so the list follows the files. ExportExcel writes the steps of
 * CurrentHolder to a spreadsheet. InputExcel reads a spreadsheet back, gives it a unique name,
 * saves it and selects it.
 */
using MtEntity.CAM;
using MtNxHelper.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;

namespace MtNxHelper.CAM
{
    public class HolderLibraryData
    {
        /// <summary>
        /// 当前选择的刀具夹持器信息
        /// </summary>
        public Holder CurrentHolder { get; set; }
        /// <summary>
        /// 当前选择的刀具夹持器段信息
        /// </summary>
        public HolderSection CurrentHolderSection { get; set; }
        /// <summary>
        /// 所有加载的刀具夹持器信息
        /// </summary>
        public List<Holder> Holders { get; set; }

        /// <summary>
        /// 加载刀具夹持器数据
        /// </summary>
        public void LoadData()
        {
            // This replaces the whole list; SaveHolder and DeleteHolder keep it in step afterwards.
            Holders = CamResourceManager.LoadAllHolders();
        }
        /// <summary>
        /// 确保名称唯一性
        /// </summary>
        /// <param name="initName">初始名</param>
        /// <returns>唯一名称</returns>
        public string GetHolderName(string initName)
        {
            // This default is used when initName is null or empty.
            string _name = "Holder0";
            // 初始化
            if (!String.IsNullOrEmpty(initName))
                _name = initName;
            // 确保名称唯一性
            bool nameExists;
            // The name is incremented before the first check, so the starting name itself is never
            // returned, even if it is free.
            do
            {
                _name = StringTools.IncrementString(_name);
                // The comparison ignores case, so "holder1" clashes with "Holder1". If Holders is
                // null because LoadData has not run, Any throws.
                nameExists = Holders.Any(d => d.HolderName.Equals(_name, StringComparison.OrdinalIgnoreCase));
            } while (nameExists);
            return _name;
        }

        /// <summary>
        /// 保存刀具夹持器
        /// </summary>
        /// <param name="holder">刀具夹持器</param>
        /// <returns>是否成功</returns>
        public bool SaveHolder(Holder holder)
        {
            // The holder joins the list only after the disk save succeeds, so a failed save leaves
            // Holders unchanged.
            bool saved = CamResourceManager.SaveSingleHolder(holder);
            // The Contains check means that saving a holder object already in the list again does
            // not add it a second time.
            if (saved && !Holders.Contains(holder))
            {
                Holders.Add(holder);
            }
            return saved;
        }

        /// <summary>
        /// 删除刀具夹持器
        /// </summary>
        /// <param name="HolderName">刀具夹持器名称</param>
        /// <returns>操作结果</returns>
        public bool DeleteHolder(string HolderName)
        {
            // The file path is derived only from the name, so this overload never touches the
            // Holders list.
            string holder_path = CamResourceManager.GetHolderFilePath(HolderName);
            try
            {
                // 确保文件存在
                if (File.Exists(holder_path))
                {
                    File.Delete(holder_path);
                }
                // A file that does not exist still counts as success, so the caller can remove a
                // stale entry from the list.
                return true;
            }
            catch (Exception ex)
            {
                // 显示错误信息
                NXOpen.UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Delete_Holder, NXMessageBox.DialogType.Error, ex.ToString());
            }
            // This line is reached only after an exception, once the error box has been shown.
            return false;
        }

        /// <summary>
        /// 删除刀具夹持器
        /// </summary>
        /// <param name="holder">刀具夹持器对象</param>
        /// <returns>操作结果</returns>
        public bool DeleteHolder(Holder holder)
        {
            // A null holder returns false without showing the confirmation prompt.
            if (holder is null)
            {
                return false;
            }

            // 显示确认对话框
            DialogResult dialogResult = MessageBox.Show(
                string.Format(HolderLibraryRes.Confirm_Delete_Holder, holder.HolderName),
                HolderLibraryRes.Confirm_Delete,
                MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question);
            // Answering No leaves both the file and the list unchanged and returns false.
            if (dialogResult == DialogResult.Yes)
            {
                // The entry leaves Holders only if the file delete succeeded. On failure the other
                // overload has already shown the error, so no second message appears here.
                if (DeleteHolder(holder.HolderName))
                {
                    Holders.Remove(holder);
                    // 显示成功消息
                    NXOpen.UI.GetUI().NXMessageBox.Show(
                        HolderLibraryRes.Delete_Holder,
                        NXMessageBox.DialogType.Information,
                        HolderLibraryRes.Holder_Delete_Success);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the current holder's steps to an xlsx file: a header row, then one row per step
        /// (step, lower diameter, length, upper diameter, taper angle, corner radius). With no
        /// holder selected only the header goes out, as a template to fill in.
        /// </summary>
        public void ExportExcel()
        {
            try
            {
                SaveFileDialog fd = new SaveFileDialog();
                fd.Filter = HolderLibraryRes.Excel_Filter;
                fd.Title = HolderLibraryRes.Export_Excel_Title;
                // The suggested file name is the current holder's name, or "HolderTemplate" when
                // nothing is selected.
                fd.FileName = (CurrentHolder?.HolderName ?? "HolderTemplate") + ".xlsx";
                // Cancelling the dialog returns silently with no message.
                if (fd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(fd.FileName, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
                {
                    // This builds the smallest valid package: a workbook part, one worksheet part,
                    // and a Sheets entry that links the sheet to the worksheet by relationship id.
                    var workbookPart = document.AddWorkbookPart();
                    workbookPart.Workbook = new Spreadsheet.Workbook();
                    var worksheetPart = workbookPart.AddNewPart<DocumentFormat.OpenXml.Packaging.WorksheetPart>();
                    var sheetData = new Spreadsheet.SheetData();
                    worksheetPart.Worksheet = new Spreadsheet.Worksheet(sheetData);
                    workbookPart.Workbook.AppendChild(new Spreadsheet.Sheets()).Append(new Spreadsheet.Sheet
                    {
                        Id = workbookPart.GetIdOfPart(worksheetPart),
                        SheetId = 1,
                        Name = HolderLibraryRes.Holder
                    });

                    var header = new Spreadsheet.Row();
                    foreach (string title in new[] { HolderLibraryRes.Step, HolderLibraryRes.Lower_Diameter, HolderLibraryRes.Length, HolderLibraryRes.Upper_Diameter, HolderLibraryRes.Taper_Angle, HolderLibraryRes.Corner_Radius })
                    {
                        // The header text is written straight into each cell, so no shared string
                        // part is created.
                        header.Append(new Spreadsheet.Cell { DataType = Spreadsheet.CellValues.String, CellValue = new Spreadsheet.CellValue(title) });
                    }
                    sheetData.Append(header);
                    // With no current holder this loops over an empty list, so only the header row
                    // is written.
                    foreach (HolderSection section in CurrentHolder?.HolderSections ?? new List<HolderSection>())
                    {
                        var row = new Spreadsheet.Row();
                        // The column order here must match the header above and the indexes
                        // InputExcel reads. The step ID is written as a number.
                        foreach (double value in new[] { section.ID, section.LowerDiameter, section.Length, section.UpperDiameter, section.TaperAngle, section.CornerRadius })
                        {
                            // The invariant culture always writes a '.' decimal point, for example
                            // 12.5 rather than 12,5, which matches the invariant parse in
                            // InputExcel.
                            row.Append(new Spreadsheet.Cell { DataType = Spreadsheet.CellValues.Number, CellValue = new Spreadsheet.CellValue(value.ToString(CultureInfo.InvariantCulture)) });
                        }
                        sheetData.Append(row);
                    }
                    workbookPart.Workbook.Save();
                }

                // With a null CurrentHolder the lifted comparison null > 0 is false, so the
                // template message is chosen. Two sections give 2 > 0 and the success message.
                string message = CurrentHolder?.HolderSections.Count > 0 ? HolderLibraryRes.Export_Excel_Success : HolderLibraryRes.The_empty_template_is_exported_successfully_you_can_fill_in_the_data_and_re_import_it;
                NXOpen.UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Export_Excel, NXMessageBox.DialogType.Information, message);
            }
            catch (Exception ex)
            {
                // 显示错误信息
                NXOpen.UI.GetUI().NXMessageBox.Show(
                HolderLibraryRes.Export_Excel,
                    NXMessageBox.DialogType.Error,
                    ex.ToString());
            }
        }

        /// <summary>
        /// Makes a holder from an xlsx file written by ExportExcel (the rows after the header, six
        /// numbers each), named after the file (made unique when taken), saves it and adds it to
        /// Holders.
        /// </summary>
        public void InputExcel()
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.Filter = HolderLibraryRes.Excel_Filter;
                fd.Title = HolderLibraryRes.Select_Excel_File;
                if (fd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The name comes from the file name, so "BT40.xlsx" becomes "BT40".
                Holder holder = new Holder { HolderName = Path.GetFileNameWithoutExtension(fd.FileName) };
                // The name is made unique only when it clashes. GetHolderName then returns an
                // incremented form of it.
                if (Holders.Any(d => d.HolderName.Equals(holder.HolderName, StringComparison.OrdinalIgnoreCase)))
                {
                    holder.HolderName = GetHolderName(holder.HolderName);
                }
                using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(fd.FileName, false))
                {
                    var workbookPart = document.WorkbookPart;
                    // Only the first sheet in the workbook is read.
                    var sheet = workbookPart.Workbook.Descendants<Spreadsheet.Sheet>().First();
                    var worksheetPart = (DocumentFormat.OpenXml.Packaging.WorksheetPart)workbookPart.GetPartById(sheet.Id);
                    // Skip(1) drops the first row because it is taken to be the header that
                    // ExportExcel writes.
                    foreach (var row in worksheetPart.Worksheet.Descendants<Spreadsheet.Row>().Skip(1))
                    {
                        // An empty or unparsable cell becomes 0. Values are taken in element
                        // order, so a cell missing from the XML shifts the later values one column
                        // left.
                        double[] values = row.Elements<Spreadsheet.Cell>()
                            .Select(c => double.TryParse(c.CellValue?.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0).ToArray();
                        // A row with fewer than six cells is skipped. Cells past the sixth are
                        // ignored.
                        if (values.Length < 6)
                        {
                            continue;
                        }
                        // The step column (values[0]) is ignored and IDs are renumbered by row
                        // order. Rows read as 5, 7, 9 become steps 1, 2, 3.
                        holder.HolderSections.Add(new HolderSection
                        {
                            ID = holder.HolderSections.Count + 1,
                            LowerDiameter = values[1],
                            Length = values[2],
                            UpperDiameter = values[3],
                            TaperAngle = values[4],
                            CornerRadius = values[5]
                        });
                    }
                }

                // A holder with no sections is still saved. If the save fails, the holder is
                // neither selected nor added, and no message is shown.
                if (SaveHolder(holder))
                {
                    CurrentHolder = holder;
                    NXOpen.UI.GetUI().NXMessageBox.Show(HolderLibraryRes.Import_Excel, NXMessageBox.DialogType.Information, HolderLibraryRes.Import_Success);
                }
            }
            catch (Exception ex)
            {
                // 显示错误信息
                NXOpen.UI.GetUI().NXMessageBox.Show(
                    HolderLibraryRes.Import_Excel,
                    NXMessageBox.DialogType.Error,
                    ex.ToString());
            }
        }
    }
}
