/*
 * Manages one tool library for NX CAM commands: naming and saving it, moving its tools to and from
 * an xlsx spreadsheet, and creating them as tools in the NX session. The ToolLibrary property is
 * the state all methods share. NewLibrary replaces it, ExportExcel reads it, and InputExcel
 * appends to its Tools list, calling NewLibrary first when it is null. Export and import agree on
 * a fixed order of 32 columns, A to AF, and import reads cells by position through GetCellValue.
 * Import changes the list in memory only, except that a library created on the way is saved while
 * still empty.
 */
using MtEntity.CAM;
using MtNxHelper.PublicDialog;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MtNxHelper.CAM
{
    /// <summary>
    /// Wraps one ToolLibrary for the UI commands: create and save, spreadsheet export and import,
    /// and batch creation of tools in the work part. Every command reports its result or exception
    /// in an NX message box instead of throwing.
    /// </summary>
    public class ToolLibraryData
    {
        /// <summary>
        /// State shared by every command. NewLibrary replaces it, ExportExcel reads it, InputExcel
        /// appends to its Tools list, and SaveLibrary passes the whole wrapper to
        /// CamResourceManager. It may be null after the parameterless constructor. ExportExcel then
        /// writes a header-only template, and InputExcel asks for a new library name before
        /// importing.
        /// </summary>
        public ToolLibrary ToolLibrary { get; set; }

        /// <summary>
        /// Leaves ToolLibrary null until NewLibrary, InputExcel or the property setter supplies
        /// one.
        /// </summary>
        public ToolLibraryData() { }

        /// <summary>
        /// The library is kept by reference, so edits made here are visible to the caller.
        /// </summary>
        public ToolLibraryData(ToolLibrary toolLibrary)
        {
            // A null argument is accepted and behaves like the parameterless constructor.
            ToolLibrary = toolLibrary;
        }

        #region 刀具库操作

        /// <summary>
        /// Returns null and leaves the current library unchanged when the name input comes back
        /// null or empty. Otherwise it replaces ToolLibrary with an empty library and saves it at
        /// once without a success message.
        /// </summary>
        public ToolLibrary NewLibrary()
        {
            // The input dialog suggests Library1 as the name. Only a null or empty string counts
            // as a cancel, so a name made only of spaces would pass the check below and be used as
            // entered.
            string name = InputStringDialog.GetString(ToolLibraryRes.Input_Tools_Library_Name, "Library1");
            // Null and empty input both take the else branch: no library is created, nothing is
            // saved and ToolLibrary is left as it was.
            if (!string.IsNullOrEmpty(name))
            {
                // The previous instance is replaced, not cleared, so a caller that still holds the
                // old library keeps its tools. The old library is not saved again here.
                ToolLibrary = new ToolLibrary();
                // The name is stored exactly as entered. Nothing here compares it with the names
                // of libraries that already exist.
                ToolLibrary.Name = name;
                // Starting with an empty list rather than null lets InputExcel add rows straight
                // away. ExportExcel then takes its empty-template branch and message.
                ToolLibrary.Tools = new List<Tool>();
                // The library is saved before it is returned. If saving fails, SaveLibrary shows
                // the error and returns normally, so this method still returns the new library as
                // if the save had worked.
                SaveLibrary(false);
                // This is the same object now stored in ToolLibrary, so when InputExcel assigns
                // the result back to the property, nothing changes once a name was given.
                return ToolLibrary;
            }else {
                // ToolLibrary keeps its previous value on this path, and that value may itself be
                // null.
                return null;
            }
        }

        /// <summary>
        /// Any exception from saving is shown in full in an error box and swallowed, so callers
        /// cannot tell whether the save worked.
        /// </summary>
        public void SaveLibrary(bool showSuccessMessage = true)
        {
            // The save call receives this wrapper rather than the library alone, so it sees
            // whatever ToolLibrary holds at the moment of the call, including a library that
            // NewLibrary has just replaced.
            try
            {
                // 调用CamResourceManager的静态保存方法
                CamResourceManager.SaveToolLibrary(this);
                
                // NewLibrary passes false so that creating a library does not pop up a save
                // notice.
                if(showSuccessMessage) {
                    // The success box appears only after SaveToolLibrary has returned without an
                    // exception. A failed save always goes to the catch and never shows both
                    // boxes.
                    UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Save_Library, NXMessageBox.DialogType.Information, ToolLibraryRes.Library_Save_Success);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Save_Library, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        #region excel操作

        /// <summary>
        /// Writes a single-sheet xlsx file with a 32-column header and one row per tool. The column
        /// layout must stay in step with InputExcel.
        /// </summary>
        public void ExportExcel()
        {
            // The dialog, the package building and the final message all sit inside this try. A
            // file locked by another program or a failure while writing therefore ends in the
            // error box at the end of the method rather than reaching the caller.
            try
            {
                // 显示保存文件对话框
                var fileName = ToolLibrary?.Name ?? "ToolTemplate";
                // A new dialog is created on each export, so the suggested file name below is
                // worked out from the current library every time.
                System.Windows.Forms.SaveFileDialog fd=new System.Windows.Forms.SaveFileDialog();
                // InputExcel uses the same filter resource, so both commands offer the same file
                // types.
                fd.Filter = ToolLibraryRes.Excel_Filter;
                fd.Title = ToolLibraryRes.Export_Excel_Title;
                // Example: a library named Mill01 suggests Mill01.xlsx. With no library, or with a
                // library whose Name is null, the suggestion is ToolTemplate.xlsx.
                fd.FileName = $"{fileName}.xlsx";

                // Nothing is written when the dialog is cancelled, and no message is shown.
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // 创建Excel文档
                    using (var spreadsheetDocument = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(fd.FileName, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
                    {
                        // 添加工作簿
                        var workbookPart = spreadsheetDocument.AddWorkbookPart();
                        // The workbook, worksheet and sheet list must exist before the Sheet entry
                        // can reference the worksheet part by its relationship id.
                        workbookPart.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();

                        // 添加工作表
                        var worksheetPart = workbookPart.AddNewPart<DocumentFormat.OpenXml.Packaging.WorksheetPart>();
                        // The worksheet is created holding one empty SheetData. The header and
                        // data rows built below are appended to that same element, which is found
                        // again later through GetFirstChild.
                        worksheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(new DocumentFormat.OpenXml.Spreadsheet.SheetData());

                        // 添加工作表到工作簿
                        var sheets = spreadsheetDocument.WorkbookPart.Workbook.AppendChild(new DocumentFormat.OpenXml.Spreadsheet.Sheets());
                        // SheetId 1 and the part id link this single sheet to the worksheet
                        // created above. The sheet name comes from resources.
                        var sheet = new DocumentFormat.OpenXml.Spreadsheet.Sheet()
                        {
                            Id = spreadsheetDocument.WorkbookPart.GetIdOfPart(worksheetPart),
                            SheetId = 1,
                            Name = ToolLibraryRes.Tool_Library
                        };
                        // Exactly one Sheet entry is written. InputExcel reads the first Sheet
                        // entry of a workbook, so a file produced here is read back from this
                        // worksheet.
                        sheets.Append(sheet);

                        // 获取工作表数据
                        var sheetData = worksheetPart.Worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.SheetData>();

                        // 创建第一行Header
                        var row = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = 1 };
                        // 32 column letters, one for each header cell below. The header and data
                        // rows both index this array with i, so a column added to one row needs a
                        // matching entry in the other row and a letter here. Import also relies on
                        // this count and order.
                        string[] columnName = { "A", "B", "C", "D", "E", "F" ,"G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z", "AA", "AB", "AC" ,"AD","AE","AF"} ;
                        // i advances once per appended cell, keeping each CellReference in step
                        // with the append order.
                        int i = 0;

                        // Header cells in row 1 take their text from localized resources, so the
                        // header wording depends on the UI language. Import ignores it and skips
                        // the row by position.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Tool_Name)
                        });
                        // Column B, read back as cells[1]. It is the only column parsed into an
                        // enum, and import applies it after the rest of the Tool has been built.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Tool_Type)
                        });
                        // Columns C, D and E hold the tool number and the two registers. They are
                        // read back from cells[2] to cells[4] with int.TryParse in the current
                        // culture, so a fraction such as 2.5 typed into one of them imports as 0.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Tool_Number)
                        });
                        // Column D. This header and the AdjustRegister cell of every data row get
                        // the same letter because both use the running index i at the same
                        // position.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Adjust_Register)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Cutcom_Register)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Diameter)
                        });
                        // Column G, the length. G and H are read back by position as cells[6] and
                        // cells[7]. Swapping two headers here without swapping their data cells
                        // and the import indices would mislabel the file and swap the imported
                        // values.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Length)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Flute_Length)
                        });
                        // Column I, read back from cells[8] with int.TryParse, unlike the decimal
                        // columns on either side of it.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Flutes)
                        });
                        // Column J. Its data cell and the Ycenter field on import both use the
                        // zero-based position 9.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Y_Center)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Lower_Radius)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Up_Radius)
                        });
                        // Column M, the other integer-parsed geometry column. A value such as
                        // 118.5 typed here fails int.TryParse on import and becomes 0.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Tip_Angle)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Taper_Angle)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Pitch)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Chamfer_Length)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Chamfer_Angle)
                        });
                        // Column R, index 17 in columnName. Import reads NeckDiameter from
                        // cells[17], because export and import count from zero in the same order.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Neck_Diameter)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Barrel_Radius)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Point_Angle)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Point_Length)
                        });
                        // Column V, index 21. CornerRadius is read back from cells[21].
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Corner_Radius)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Taper_Diameter_Distance)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Tip_Diameter)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Min_Hole_Diameter)
                        });
                        // Column Z, the 26th header and the last single-letter reference. The next
                        // header moves on to AA, the 27th entry of columnName.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Insert_Size)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Bell_Angle)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Bell_Diameter)
                        });
                        // Column AC, index 28, for the tip length. The last headers carry the same
                        // zero-based count on to 31.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Tip_Length)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Front_Insert_Length)
                        });
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Back_Insert_Length)
                        });
                        // Column AF, the 32nd header. After this append i is 32, which equals both
                        // the length of columnName and the smallest cell count per row that
                        // InputExcel accepts.
                        row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                        {
                            CellReference = columnName[i++] + "1",
                            DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                            CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibraryRes.Lead_Angle)
                        });
                        // The header is always written, so an empty or null library exports a
                        // one-row template that InputExcel can read back with zero tools.
                        sheetData.Append(row);
                        // Null-conditional checks cover both a null library and a null tool list.
                        // In either case the data loop is skipped.
                        if (ToolLibrary?.Tools?.Count > 0)
                        {
                            // 添加数据行
                            for (int rowIndex = 0; rowIndex < ToolLibrary.Tools.Count; rowIndex++)
                            {
                                // Data starts at spreadsheet row 2 because row 1 is the header.
                                // Example: tool index 0 goes to row 2, index 4 to row 6.
                                var dataRow = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)(rowIndex + 2) };
                                // Reset the column counter so each data row starts again at column
                                // A.
                                i = 0;
                                // For tool index 0 this first reference is A2, and the 32nd at the
                                // end of the row is AF2. A null ToolName is written as an empty
                                // string, and import reads it back as an empty name, not as null.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].ToolName ?? "")
                                });
                                // ToolType is written as the enum name, which InputExcel parses
                                // back with Enum.TryParse.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].ToolType.ToString())
                                });
                                // Decimal cells hold ToString output in the invariant culture, the
                                // form spreadsheet numbers require, and InputExcel parses them
                                // back with the same culture.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].ToolNumber.ToString())
                                });
                                // Column D for AdjustRegister, read back from cells[3]. Integer
                                // fields are written with ToString and no culture argument, which
                                // matches the int.TryParse without a culture used on import.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].AdjustRegister.ToString())
                                });
                                // Column E, read back from cells[4] with int.TryParse.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].CutcomRegister.ToString())
                                });
                                // Column F, read back from cells[5]. Example: a diameter of 12.5
                                // is written as 12.5 even where the system uses a decimal comma,
                                // and import turns it back into 12.5. A hand-typed 1,250.5 does
                                // not parse with NumberStyles.Float and imports as 0.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].Diameter.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column G, read back from cells[6].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].Length.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column H, read back from cells[7].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].FluteLength.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column I. Flutes is written with plain ToString and read back
                                // with int.TryParse, so it does not use the invariant culture of
                                // its neighbours.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].Flutes.ToString())
                                });
                                // Column J, read back from cells[9] into Ycenter.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].Ycenter.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column K, read back from cells[10].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].LowerRadius.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column L, read back from cells[11].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].UpRadius.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column M. TipAngle is written without a culture argument, and
                                // import reads cells[12] with int.TryParse, so only whole numbers
                                // come back unchanged.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].TipAngle.ToString())
                                });
                                // Column N, read back from cells[13]. From here to the end of the
                                // row, every value is written with the invariant culture.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].TaperAngle.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column O, read back from cells[14] into Pitch.
                                // NumberStyles.Float accepts a sign, a decimal point and an
                                // exponent, so a hand-typed 1.5E-1 imports as 0.15.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].Pitch.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].ChamferLength.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].ChamferAngle.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].NeckDiameter.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column S, read back from cells[18].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].BarrelRadius.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].PointAngle.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].PointLength.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].CornerRadius.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column W, read back from cells[22] into TaperDiameterDistance.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].TaperDiameterDistance.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column X, read back from cells[23].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].TipDiameter.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].MinHoleDiameter.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column Z, the last single-letter column, read back from
                                // cells[25].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].InsertSize.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column AA, the first two-letter reference, read back from
                                // cells[26]. For tool index 2 this cell is AA4.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].BellAngle.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].BellDiameter.ToString(CultureInfo.InvariantCulture))
                                });
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].TipLength.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column AD, read back from cells[29].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].FrontInsertLength.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column AE, read back from cells[30].
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].BackInsertLength.ToString(CultureInfo.InvariantCulture))
                                });
                                // Column AF, read back from cells[31]. After this cell i is 32,
                                // and the next row sets it back to 0 before its first cell.
                                dataRow.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell()
                                {
                                    CellReference = $"{columnName[i++]}{rowIndex + 2}",
                                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number,
                                    CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ToolLibrary.Tools[rowIndex].LeadAngle.ToString(CultureInfo.InvariantCulture))
                                });
                                // Rows are appended in list order with RowIndex rising by one each
                                // time. Import reads rows in document order, so the tools come
                                // back in their original order.
                                sheetData.Append(dataRow);
                            }
                        }

                        // 保存工作簿
                        workbookPart.Workbook.Save();
                    }

                    // The message tells a template export apart from a data export with the same
                    // null-safe count test used above.
                    string res = ToolLibrary?.Tools?.Count > 0 ? ToolLibraryRes.Export_Excel_Success : ToolLibraryRes.The_empty_template_is_exported_successfully_you_can_fill_in_the_data_and_re_import_it;
                    // A null library and an empty Tools list both lead to the template message.
                    // One or more tools lead to the plain success message.
                    UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Export_Excel, NXMessageBox.DialogType.Information, res);
                }
            }
            catch (Exception ex)
            {
                // By the time this runs, the using block has already disposed the document. The
                // full exception text, including the stack trace, is shown, and nothing is
                // rethrown.
                UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Export_Excel, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Appends tools from the first sheet of a chosen xlsx file to the current library. A file
        /// without a workbook part or a sheet is ignored silently, with no message.
        /// </summary>
        public void InputExcel()
        {
            // A single try covers the dialog, opening, parsing and appending. Any exception
            // therefore skips the count message, and the error box in the catch appears instead.
            try
            {
                // 显示打开文件对话框
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = ToolLibraryRes.Excel_Filter;
                openFileDialog.Title = ToolLibraryRes.Select_Excel_File;

                // A cancelled dialog imports nothing and shows nothing.
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // 打开Excel文件
                    using (var spreadsheetDocument = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(openFileDialog.FileName, false))
                    {
                        // The document was opened with its editable flag set to false, so
                        // importing never changes the file.
                        var workbookPart = spreadsheetDocument.WorkbookPart;
                        if (workbookPart != null)
                        {
                            // Descendants walks the workbook element in document order, and the
                            // Sheet entries appear in tab order, so this is the leftmost sheet,
                            // not necessarily the active one.
                            var sheet = workbookPart.Workbook.Descendants<DocumentFormat.OpenXml.Spreadsheet.Sheet>().FirstOrDefault();
                            // A workbook with no Sheet entries also ends here without a message,
                            // and ToolLibrary is left untouched, not even created.
                            if (sheet != null)
                            {
                                // GetPartById resolves the relationship id held by the Sheet
                                // entry. When that part is not a worksheet part, the cast throws
                                // and the catch below reports it.
                                var worksheetPart = (DocumentFormat.OpenXml.Packaging.WorksheetPart)workbookPart.GetPartById(sheet.Id);
                                // Only the first sheet listed in the workbook is read, whatever
                                // its name.
                                var sheetData = worksheetPart.Worksheet.Elements<DocumentFormat.OpenXml.Spreadsheet.SheetData>().FirstOrDefault();
                                //不存在则创建刀具库
                                if (ToolLibrary == null)
                                {
                                    // NewLibrary shows its name dialog and saves the new, still
                                    // empty library before any row is read, so the saved copy
                                    // holds none of the imported tools.
                                    ToolLibrary = NewLibrary();
                                }

                                // 跳过标头行，从第二行开始读取数据
                                int importCount = 0;
                                // Skip(1) assumes the first row element is the header written by
                                // ExportExcel. Rows are read in document order, not by RowIndex.
                                foreach (var dataRow in sheetData.Elements<DocumentFormat.OpenXml.Spreadsheet.Row>().Skip(1))
                                {
                                    // ToArray lets the cells be read by position: cells[0] is the
                                    // first cell element in the row, whatever its reference says.
                                    // Cells beyond the 32nd are ignored.
                                    var cells = dataRow.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToArray();
                                    // Cells are taken by position in the row, not by their cell
                                    // reference, so column order must match the export header
                                    // (A..AF, 32 columns). Spreadsheet files may leave out empty
                                    // cells entirely, so a row with any blank cell can have fewer
                                    // than 32 elements and is skipped without being counted.
                                    if (cells.Length >= 32) // 确保有足够的列
                                    {
                                        // Every numeric field falls back to 0 when its text is
                                        // empty or does not parse. Decimal values are parsed with
                                        // the invariant culture, the form in which spreadsheet
                                        // files and ExportExcel store numbers.
                                        var tool = new Tool
                                        {
                                            ToolName = GetCellValue(workbookPart, cells[0]) ?? "",
                                            ToolNumber = int.TryParse(GetCellValue(workbookPart, cells[2]), out int toolNumber) ? toolNumber : 0,
                                            AdjustRegister = int.TryParse(GetCellValue(workbookPart, cells[3]), out int adjustRegister) ? adjustRegister : 0,
                                            CutcomRegister = int.TryParse(GetCellValue(workbookPart, cells[4]), out int cutcomRegister) ? cutcomRegister : 0,
                                            Diameter = double.TryParse(GetCellValue(workbookPart, cells[5]), NumberStyles.Float, CultureInfo.InvariantCulture, out double diameter) ? diameter : 0,
                                            Length = double.TryParse(GetCellValue(workbookPart, cells[6]), NumberStyles.Float, CultureInfo.InvariantCulture, out double length) ? length : 0,
                                            FluteLength = double.TryParse(GetCellValue(workbookPart, cells[7]), NumberStyles.Float, CultureInfo.InvariantCulture, out double fluteLength) ? fluteLength : 0,
                                            Flutes = int.TryParse(GetCellValue(workbookPart, cells[8]), out int flutes) ? flutes : 0,
                                            Ycenter = double.TryParse(GetCellValue(workbookPart, cells[9]), NumberStyles.Float, CultureInfo.InvariantCulture, out double ycenter) ? ycenter : 0,
                                            LowerRadius = double.TryParse(GetCellValue(workbookPart, cells[10]), NumberStyles.Float, CultureInfo.InvariantCulture, out double lowerRadius) ? lowerRadius : 0,
                                            UpRadius = double.TryParse(GetCellValue(workbookPart, cells[11]), NumberStyles.Float, CultureInfo.InvariantCulture, out double upRadius) ? upRadius : 0,
                                            TipAngle = int.TryParse(GetCellValue(workbookPart, cells[12]), out int tipAngle) ? tipAngle : 0,
                                            TaperAngle = double.TryParse(GetCellValue(workbookPart, cells[13]), NumberStyles.Float, CultureInfo.InvariantCulture, out double taperAngle) ? taperAngle : 0,
                                            Pitch = double.TryParse(GetCellValue(workbookPart, cells[14]), NumberStyles.Float, CultureInfo.InvariantCulture, out double pitch) ? pitch : 0,
                                            ChamferLength = double.TryParse(GetCellValue(workbookPart, cells[15]), NumberStyles.Float, CultureInfo.InvariantCulture, out double chamferLength) ? chamferLength : 0,
                                            ChamferAngle = double.TryParse(GetCellValue(workbookPart, cells[16]), NumberStyles.Float, CultureInfo.InvariantCulture, out double chamferAngle) ? chamferAngle : 0,
                                            NeckDiameter = double.TryParse(GetCellValue(workbookPart, cells[17]), NumberStyles.Float, CultureInfo.InvariantCulture, out double neckDiameter) ? neckDiameter : 0,
                                            BarrelRadius = double.TryParse(GetCellValue(workbookPart, cells[18]), NumberStyles.Float, CultureInfo.InvariantCulture, out double barrelRadius) ? barrelRadius : 0,
                                            PointAngle = double.TryParse(GetCellValue(workbookPart, cells[19]), NumberStyles.Float, CultureInfo.InvariantCulture, out double pointAngle) ? pointAngle : 0,
                                            PointLength = double.TryParse(GetCellValue(workbookPart, cells[20]), NumberStyles.Float, CultureInfo.InvariantCulture, out double pointLength) ? pointLength : 0,
                                            CornerRadius = double.TryParse(GetCellValue(workbookPart, cells[21]), NumberStyles.Float, CultureInfo.InvariantCulture, out double cornerRadius) ? cornerRadius : 0,
                                            TaperDiameterDistance = double.TryParse(GetCellValue(workbookPart, cells[22]), NumberStyles.Float, CultureInfo.InvariantCulture, out double taperDiameterDistance) ? taperDiameterDistance : 0,
                                            TipDiameter = double.TryParse(GetCellValue(workbookPart, cells[23]), NumberStyles.Float, CultureInfo.InvariantCulture, out double tipDiameter) ? tipDiameter : 0,
                                            MinHoleDiameter = double.TryParse(GetCellValue(workbookPart, cells[24]), NumberStyles.Float, CultureInfo.InvariantCulture, out double minHoleDiameter) ? minHoleDiameter : 0,
                                            InsertSize = double.TryParse(GetCellValue(workbookPart, cells[25]), NumberStyles.Float, CultureInfo.InvariantCulture, out double insertSize) ? insertSize : 0,
                                            BellAngle = double.TryParse(GetCellValue(workbookPart, cells[26]), NumberStyles.Float, CultureInfo.InvariantCulture, out double bellAngle) ? bellAngle : 0,
                                            BellDiameter = double.TryParse(GetCellValue(workbookPart, cells[27]), NumberStyles.Float, CultureInfo.InvariantCulture, out double bellDiameter) ? bellDiameter : 0,
                                            TipLength = double.TryParse(GetCellValue(workbookPart, cells[28]), NumberStyles.Float, CultureInfo.InvariantCulture, out double tipLength) ? tipLength : 0,
                                            FrontInsertLength = double.TryParse(GetCellValue(workbookPart, cells[29]), NumberStyles.Float, CultureInfo.InvariantCulture, out double frontInsertLength) ? frontInsertLength : 0,
                                            BackInsertLength = double.TryParse(GetCellValue(workbookPart, cells[30]), NumberStyles.Float, CultureInfo.InvariantCulture, out double backInsertLength) ? backInsertLength : 0,
                                            LeadAngle = double.TryParse(GetCellValue(workbookPart, cells[31]), NumberStyles.Float, CultureInfo.InvariantCulture, out double leadAngle) ? leadAngle : 0
                                        };

                                        // ToolType is column B. Enum.TryParse accepts the enum
                                        // name written by export, or its numeric value. On failure
                                        // the tool keeps the default ToolType of a new Tool, and
                                        // the row is still imported.
                                        if (Enum.TryParse(GetCellValue(workbookPart, cells[1]), out ToolTypeEnum toolType))
                                        {
                                            // Example: BallMill selects ToolTypeEnum.BallMill. The
                                            // match is case-sensitive, so ballmill fails and the
                                            // tool keeps the default type. A number such as 99
                                            // parses even when no member has that value, and
                                            // CreateToolToNx later rejects it in its default case.
                                            tool.ToolType = toolType;
                                        }

                                        // Rows are appended to the existing list. Nothing checks
                                        // for duplicate names or numbers, so importing the same
                                        // file twice doubles the tools. The library is not saved
                                        // here.
                                        ToolLibrary.Tools.Add(tool);
                                        // The counter goes up only after Add, so the number shown
                                        // equals the tools appended in this call.
                                        importCount++;
                                    }
                                }

                                // importCount counts only rows that had at least 32 cells.
                                UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Import_Excel, NXMessageBox.DialogType.Information, string.Format(ToolLibraryRes.Import_Success, importCount));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a file that is open elsewhere or is not a valid
                // package, is reported here. Tools added before the exception stay in the list.
                UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Import_Excel, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns the display text of a cell, resolving shared string indices. It never returns
        /// null.
        /// </summary>
        private string GetCellValue(DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, DocumentFormat.OpenXml.Spreadsheet.Cell cell)
        {
            // An absent cell or value reads as an empty string, never null, so callers' TryParse
            // calls simply fail and fall back to 0.
            if (cell == null || cell.CellValue == null)
                return "";

            // InnerText is the raw stored text: the number for numeric cells, the text for String
            // cells, or an index for shared strings. Cells of the InlineString type keep their
            // text outside CellValue, so the check above has already returned an empty string for
            // them.
            string value = cell.CellValue.InnerText;

            // Text typed in a spreadsheet application is usually stored in the shared string
            // table, and the cell holds only the index into it. Cells written by ExportExcel use
            // the String type, so their text is the cell value itself. Example: a cell value of
            // "3" with the SharedString type returns the fourth shared item.
            if (cell.DataType != null && cell.DataType.Value == DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString)
            {
                var sharedStringTablePart = workbookPart.SharedStringTablePart;
                // When the table part is absent, the raw index text is returned unchanged.
                if (sharedStringTablePart != null)
                {
                    // int.Parse reads the index and ElementAt walks the items up to it. An index
                    // that is not a number, or lies past the last item, throws into InputExcel's
                    // catch. The InnerText of an item joins all its text runs, so any rich-text
                    // formatting is dropped.
                    return sharedStringTablePart.SharedStringTable.Elements<DocumentFormat.OpenXml.Spreadsheet.SharedStringItem>().ElementAt(int.Parse(value)).InnerText;
                }
            }

            // Every other case returns the stored text for the caller to parse. Example: a Number
            // cell holding 12.5 returns 12.5 as text, and double.TryParse in the invariant culture
            // turns it into 12.5.
            return value;
        }

        #endregion

        #region 在NX中创建刀具

        /// <summary>
        /// 在NX中批量创建刀具
        /// </summary>
        /// <param name="tools">要创建的刀具列表</param>
        public void CreateToolToNx(List<Tool> tools)
        {
            // An empty or null list only shows a warning, and no session work is done.
            if (tools == null || tools.Count == 0)
            {
                // Create_Tool_In_NX is shown as the warning text. This path shows no success or
                // failure summary.
                UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Create_Tool_In_NX);
                // Returning here skips Session.GetSession, the loop and the summary box.
                return;
            }

            // The work part is fetched but each creation call passes null as its second argument.
            Session session = Session.GetSession();
            Part workPart = session.Parts.Work;

            int successCount = 0;
            int failCount = 0;

            // Each tool is created independently. One failure shows its own error box and the loop
            // goes on, so a list with many bad tools produces one box per failure followed by the
            // summary.
            foreach (var tool in tools)
            {
                // The try wraps one tool only, so an exception from one ToolHelper call does not
                // stop later tools or undo the tools created before it.
                try
                {
                    // 根据刀具类型调用相应的创建方法
                    switch (tool.ToolType)
                    {
                        // Each supported ToolType maps to one ToolHelper method. The full Tool
                        // object is passed, so which of its fields matter is decided inside
                        // ToolHelper.
                        case ToolTypeEnum.Mill:
                            ToolHelper.CreateMillTool(tool, null);
                            break;
                        case ToolTypeEnum.ChamferMill:
                            ToolHelper.CreateChamferMill(tool, null);
                            break;
                        case ToolTypeEnum.BallMill:
                            ToolHelper.CreateBallMill(tool, null);
                            break;
                        case ToolTypeEnum.SphericalMill:
                            ToolHelper.CreateSphericalMill(tool, null);
                            break;
                        case ToolTypeEnum.TCutter:
                            ToolHelper.CreateTcutter(tool, null);
                            break;
                        case ToolTypeEnum.Thread:
                            ToolHelper.CreateThreadMill(tool, null);
                            break;
                        case ToolTypeEnum.DovetailMill:
                            ToolHelper.CreateDovetailMill(tool, null);
                            break;
                        case ToolTypeEnum.StdDrill:
                            ToolHelper.CreateStdDrill(tool, null);
                            break;
                        case ToolTypeEnum.CenterDrill:
                            ToolHelper.CreateCenterdrill(tool, null);
                            break;
                        case ToolTypeEnum.SpotDrill:
                            ToolHelper.CreateSpotDrill(tool, null);
                            break;
                        // A spreadsheet row selects this case only when column B holds the member
                        // name Remamer, spelled exactly as in ToolTypeEnum, or its numeric value.
                        case ToolTypeEnum.Remamer:
                            ToolHelper.CreateReamer(tool, null);
                            break;
                        case ToolTypeEnum.Tap:
                            ToolHelper.CreateTap(tool, null);
                            break;
                        // Any ToolType without a case here, such as a numeric value that
                        // Enum.TryParse accepted on import without a matching member, raises
                        // NotSupportedException. The catch below shows it and counts one failure.
                        default:
                            throw new NotSupportedException($"不支持的刀具类型: {tool.ToolType}");
                    }
                    // Counted only when the creation call returns without throwing.
                    successCount++;
                }
                catch (Exception ex)
                {
                    // Only the exception message is shown here, unlike the full ToString used
                    // elsewhere in this class.
                    UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Error, "创建刀具 " + tool.ToolName + " 失败: " + ex.Message);
                    failCount++;
                }
            }

            // successCount plus failCount always equals the number of tools in the list.
            UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Information, $"刀具创建完成 - 成功: {successCount}, 失败: {failCount}");
        }

   #endregion
    }
}
