/*
 * Writes an electrode material bill to a one-sheet .xlsx workbook with the Open XML SDK, laid out
 * by a report template. ExportToExcel creates the workbook, styles and shared string table, then
 * calls the label header, table header, data rows and summary row in that order. Each step
 * receives the next free row number and returns the one after it. Data rows record every raw cell
 * value into the working columns' Values lists, which the summary row then totals, so AddDataRows
 * must run before AddSummaryRows. Cell values come from reflected property names or from
 * {Property} expressions evaluated by DataTable.Compute.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using MtEntity.Config.Report;
using MtImsLibrary.Server;
using MtNxHelper.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data;
using TableColumn = MtEntity.Config.Report.TableColumn;

namespace MtNxHelper.ElectrodeInfo
{
    public class ElectrodeMaterialExcelExporter
    {
        public ElectrodeReportTemplate Template { get; set; }
        public ElectrodeMaterialBill Data { get; set; }
        /// <summary>
        /// Working copy of the template columns in sorted order; column i of the sheet is entry i
        /// here, and each entry's Values list collects the data written under it for the totals.
        /// </summary>
        private List<TableColumn> TableColumns { get; set; }

        public ElectrodeMaterialExcelExporter(ElectrodeReportTemplate template, ElectrodeMaterialBill data)
        {
            Template = template;
            Data = data;
            InitializeTableColumns();
        }

        /// <summary>
        /// Sorts the template's own column list in place with TableColumnComparable, then fills
        /// TableColumns with clones in that order, so the template's list order is changed as a
        /// side effect.
        /// </summary>
        private void InitializeTableColumns()
        {
            TableColumnComparable tableColumnCom = new TableColumnComparable();
            Template.TableColumns.Sort(tableColumnCom);
            TableColumns = new List<TableColumn>();

            foreach (TableColumn column in Template.TableColumns)
            {
                TableColumn temClon = column.Clone() as TableColumn;
                TableColumns.Add(temClon);
            }
        }

        /// <summary>
        /// Returns true after writing and showing a success message; any exception is shown in a
        /// message box and gives false instead of propagating, so callers only see the result flag.
        /// </summary>
        public bool ExportToExcel(string filePath, bool includeReportLabels = true)
        {
            try
            {
                // Rebuilds the working columns before every export, so the Values lists start from
                // the clones made here rather than from an earlier run.
                InitializeTableColumns();
                using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                {
                    WorkbookPart workbookPart = spreadsheetDocument.AddWorkbookPart();
                    workbookPart.Workbook = new Workbook();

                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    worksheetPart.Worksheet = new Worksheet();
                    WorkbookStylesPart stylePart = workbookPart.AddNewPart<WorkbookStylesPart>();
                    stylePart.Stylesheet = CreateStylesheet();
                    SharedStringTablePart sharedStringPart = workbookPart.AddNewPart<SharedStringTablePart>();
                    sharedStringPart.SharedStringTable = new SharedStringTable();
                    SheetData sheetData = new SheetData();
                    worksheetPart.Worksheet.AppendChild(sheetData);
                    // Spreadsheet rows are 1-based; each Add* step below returns the row after the
                    // last one it used.
                    uint currentRow = 1;

                    if (includeReportLabels && Template.ReportLabels != null && Template.ReportLabels.Any())
                    {
                        currentRow = AddStructuredReportHeader(sheetData, sharedStringPart, currentRow);
                    }

                    // The table header is written after the labels so that its row index follows
                    // the label block returned above.
                    currentRow = AddTableHeader(sheetData, sharedStringPart, currentRow);
                    currentRow = AddDataRows(sheetData, sharedStringPart, currentRow);
                    AddSummaryRows(sheetData, sharedStringPart, currentRow);
                    // Column widths are set after SheetData exists, because SetColumnWidths
                    // inserts the Columns element in front of it.
                    SetColumnWidths(worksheetPart);

                    Sheets sheets = workbookPart.Workbook.AppendChild(new Sheets());
                    Sheet sheet = new Sheet()
                    {
                        Id = workbookPart.GetIdOfPart(worksheetPart),
                        SheetId = 1,
                        Name = ToolsRes.Electrode_Material_Inventory_Statement
                    };
                    sheets.Append(sheet);

                    workbookPart.Workbook.Save();
                }
                MessageBox.Show(ToolsRes.Export_Successful);
            }
            catch(Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Places template labels above the table. Ordinary labels are grouped by configured row
        /// and written in column-index order, then QR labels are placed one by one. A configured
        /// row of 0 means the next free row. For example, with startRow 1 and all labels at row 0,
        /// they share row 2, QR labels go to row 3, and the method returns 5, leaving row 4 empty
        /// before the table header.
        /// </summary>
        private uint AddStructuredReportHeader(SheetData sheetData, SharedStringTablePart sharedStringPart, uint startRow)
        {
            uint currentRow = startRow;
            // Skips startRow itself, so the first automatically placed labels land one row lower.
            currentRow++;
            var gridLabels = Template.ReportLabels?.Where(l => l.LabelType != LabelTypeEnum.QRCode).ToList();
            if (gridLabels != null && gridLabels.Any())
            {
                // Each label's config string is parsed once; labels whose parsed config is not
                // visible are dropped here and get no cell.
                var labelConfigs = gridLabels.Select(l => new
                {
                    Label = l,
                    Config = ParseExcelConfig(l.ExcelConfigString)
                }).Where(x => x.Config.IsVisible).ToList();

                var rowGroups = labelConfigs.GroupBy(x => x.Config.Row).OrderBy(g => g.Key);

                foreach (var rowGroup in rowGroups)
                {
                    // A positive configured row is used as given, even if it is above or equal to
                    // rows already filled; otherwise the group takes the current free row.
                    uint excelRow = rowGroup.Key > 0 ? rowGroup.Key : currentRow;
                    Row row = GetOrCreateRow(sheetData, excelRow);

                    foreach (var item in rowGroup.OrderBy(x => x.Config.ColumnIndex))
                    {
                        string labelText = GetLabelString(item.Label);
                        Cell cell = new Cell()
                        {
                            CellReference = item.Config.ColumnLetter + excelRow,
                            DataType = CellValues.SharedString,
                            CellValue = new CellValue(GetSharedStringId(sharedStringPart, labelText).ToString()),
                              StyleIndex = GetLabelStyleIndex(item.Label)
                        };
                        row.Append(cell);
                    }
                    // Advances the free row only past the row just used, so a label placed at a
                    // lower explicit row does not move it back.
                    currentRow = Math.Max(currentRow, excelRow + 1);
                }
            }
            var qrLabels = Template.ReportLabels?.Where(l => l.LabelType == LabelTypeEnum.QRCode).ToList();
            if (qrLabels != null && qrLabels.Any())
            {
                foreach (var label in qrLabels)
                {
                    var config = ParseExcelConfig(label.ExcelConfigString);
                    if (!config.IsVisible) continue;
                    uint excelRow = config.Row > 0 ? config.Row : currentRow;
                    Row row = GetOrCreateRow(sheetData, excelRow);
                    // Unlike GetLabelString's fixed placeholder, a QR label cell holds the
                    // formatted value of the bill property named by label.Name.
                    string labelText = GetStringFromField(Data, label.Name, label.FormatString);
                    Cell cell = new Cell()
                    {
                        CellReference = config.ColumnLetter + excelRow,
                        DataType = CellValues.SharedString,
                        CellValue = new CellValue(GetSharedStringId(sharedStringPart, labelText).ToString()),
                                StyleIndex = GetLabelStyleIndex(label)
                    };
                    row.Append(cell);
                    currentRow = Math.Max(currentRow, excelRow + 1);
                }
            }
            // The extra increment leaves one blank row between the label block and the table
            // header.
            return currentRow + 1;
        }

        /// <summary>
        /// Writes one row of column captions from DisplayText, in column order A, B, C and so on,
        /// all with cell format 3 (bold with thin border).
        /// </summary>
        private uint AddTableHeader(SheetData sheetData, SharedStringTablePart sharedStringPart, uint startRow)
        {
            Row row = new Row() { RowIndex = startRow };
            for (int i = 0; i < TableColumns.Count; i++)
            {
                string columnLetter = GetColumnLetter(i + 1);
                string cellReference = $"{columnLetter}{startRow}";


                Cell cell = new Cell()
                {
                    CellReference = cellReference,
                    DataType = CellValues.SharedString,
                    CellValue = new CellValue(GetSharedStringId(sharedStringPart, TableColumns[i].DisplayText).ToString()),
                    StyleIndex = 3
                };
                 
                row.Append(cell);
            }
            sheetData.Append(row);
            return startRow + 1;
        }

        /// <summary>
        /// Writes one row per electrode in Data.Electrodes, starting at startRow, and returns the
        /// first row after them; with no electrodes it returns startRow unchanged.
        /// </summary>
        private uint AddDataRows(SheetData sheetData, SharedStringTablePart sharedStringPart, uint startRow)
        {
            uint currentRow = startRow;
            foreach (ElectrodeMaterialBillList electrode in Data.Electrodes)
            {
                Row row = new Row() { RowIndex = currentRow };

                for (int i = 0; i < TableColumns.Count; i++)
                {
                    string columnLetter = GetColumnLetter(i + 1);
                    // The value comes from the column's expression if it has one, otherwise from
                    // the electrode property named by the column.
                    object cellValue = GetCellValue(TableColumns[i], electrode);
                    Cell cell = CreateCell($"{columnLetter}{currentRow}", cellValue, TableColumns[i]);
                    // Format 4 gives every data cell a thin border without bold.
                    cell.StyleIndex = 4;
                    // Only text cells use the column's format string; numbers, dates and booleans
                    // keep the raw value written by CreateCell. A null value also lands here and
                    // is stored as the shared empty string.
                    if (cell.DataType == CellValues.SharedString)
                    {
                        string formattedValue = GetFormattedValue(cellValue, TableColumns[i].FormatString);
                        cell.CellValue = new CellValue(GetSharedStringId(sharedStringPart, formattedValue).ToString());
                    }

                    row.Append(cell);
                    // The raw, unformatted value is kept for GetTotalValue, which parses each
                    // entry again.
                    TableColumns[i].Values.Add(cellValue);
                }
                sheetData.Append(row);
                currentRow++;
            }
            return currentRow;
        }

        /// <summary>
        /// Writes a single total row at startRow when at least one column has a TotalType; columns
        /// without a total stay empty, except that the first column then gets the fixed caption.
        /// </summary>
        private void AddSummaryRows(SheetData sheetData, SharedStringTablePart sharedStringPart, uint startRow)
        {
            var totalColumns = TableColumns.Where(c => c.TotalType != TotalTypeEnum.None).ToList();
            if (!totalColumns.Any()) return;

            Row row = new Row() { RowIndex = startRow };
            for (int i = 0; i < TableColumns.Count; i++)
            {
                string columnLetter = GetColumnLetter(i + 1);
                if (TableColumns[i].TotalType != TotalTypeEnum.None)
                {
                    object totalValue = GetTotalValue(TableColumns[i]);
                    // Formatted before CreateCell decides the cell type, but the formatted text is
                    // only used when the total ends up as a text cell.
                    string formattedValue = GetFormattedValue(totalValue, TableColumns[i].FormatString);
                    Cell cell = CreateCell($"{columnLetter}{startRow}", totalValue, TableColumns[i]);
                    cell.StyleIndex = 3;
                    if (cell.DataType == CellValues.SharedString)
                    {
                        cell.CellValue = new CellValue(GetSharedStringId(sharedStringPart, formattedValue).ToString());
                    }
                    row.Append(cell);
                }
                else if (i == 0)
                {
                    Cell cell = new Cell()
                    {
                        CellReference = $"{columnLetter}{startRow}",
                        DataType = CellValues.SharedString,
                        CellValue = new CellValue(GetSharedStringId(sharedStringPart, "汇总").ToString()),
                        StyleIndex = 3
                    };
                    row.Append(cell);
                }
            }

            if (row.HasChildren)
            {
                sheetData.Append(row);
            }
        }

        /// <summary>
        /// Writes one custom width per table column, dividing the configured width by ten, so a
        /// width of 150 becomes 15 character units.
        /// </summary>
        private void SetColumnWidths(WorksheetPart worksheetPart)
        {
            Columns columns = new Columns();
            for (int i = 0; i < TableColumns.Count; i++)
            {
                Column column = new Column()
                {
                    Min = (uint)(i + 1),
                    Max = (uint)(i + 1),
                    Width = TableColumns[i].Width / 10.0,
                    CustomWidth = true
                };
                columns.Append(column);
            }
            // The Columns element has to come before SheetData in the worksheet, so it is inserted
            // in front of it instead of appended.
            worksheetPart.Worksheet.InsertBefore(columns, worksheetPart.Worksheet.GetFirstChild<SheetData>());
        }

        /// <summary>
        /// Chooses the cell type from the runtime type of the value. Integers, fractional numbers,
        /// dates and booleans get their value here; null and every other type become shared-string
        /// cells without a value, which the caller must fill with a string index.
        /// </summary>
        private Cell CreateCell(string cellReference, object value, TableColumn column)
        {
            Cell cell = new Cell() { CellReference = cellReference };
            if (value == null)
            {
                cell.DataType = CellValues.SharedString;
                return cell;
            }
            Type valueType = value.GetType();
            // Integer types are written with ToString unchanged, so 42 is stored as 42.
            if (valueType == typeof(int) || valueType == typeof(long) || valueType == typeof(short))
            {
                cell.DataType = CellValues.Number;
                cell.CellValue = new CellValue(value.ToString());
            }
            else if (valueType == typeof(double) || valueType == typeof(float) || valueType == typeof(decimal))
            {
                cell.DataType = CellValues.Number;
                // Fractional numbers are written with two decimals, so 3.14159 is stored as 3.14,
                // always with a decimal point as the file format needs.
                if (value is double d) cell.CellValue = new CellValue(d.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                if (value is float f) cell.CellValue = new CellValue(f.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                if (value is decimal dec) cell.CellValue = new CellValue(dec.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (valueType == typeof(DateTime))
            {
                // Dates are written as an ISO date string, for example 2 March becomes yyyy-MM-dd
                // with zero-padded month and day.
                cell.DataType = CellValues.Date;
                cell.CellValue = new CellValue(((DateTime)value).ToString("yyyy-MM-dd"));
            }
            else if (valueType == typeof(bool))
            {
                cell.DataType = CellValues.Boolean;
                // Spreadsheet booleans are written as 1 or 0.
                cell.CellValue = new CellValue((bool)value ? "1" : "0");
            }
            else
            {
                cell.DataType = CellValues.SharedString;
            }
            return cell;
        }

        /// <summary>
        /// Returns the index of text in the shared string table, appending it when it is not yet
        /// there. Null is treated as the empty string, and repeated texts reuse one index. With
        /// items "A" and "B", asking for "C" counts to 2, appends "C" and returns 2. Each call
        /// scans the whole table.
        /// </summary>
        private int GetSharedStringId(SharedStringTablePart sharedStringPart, string text)
        {
            if (string.IsNullOrEmpty(text)) { text = ""; }
            var sharedStringTable = sharedStringPart.SharedStringTable;
            int id = 0;
            foreach (var item in sharedStringTable.Elements<SharedStringItem>())
            {
                if (item.Text != null && item.Text.Text == text)
                {
                    return id;
                }
                id++;
            }
            var sharedStringItem = new SharedStringItem(new DocumentFormat.OpenXml.Spreadsheet.Text(text));
            sharedStringTable.Append(sharedStringItem);
            return id;
        }

        /// <summary>
        /// Converts a 1-based column number to spreadsheet letters in bijective base 26: 1 gives A,
        /// 26 gives Z, 27 gives AA. For 28 the first pass takes 27 % 26 = 1 for B and leaves 1, the
        /// second takes 0 for A, giving AB. Zero or less gives an empty string.
        /// </summary>
        private string GetColumnLetter(int columnNumber)
        {
            string columnLetter = "";
            while (columnNumber > 0)
            {
                columnNumber--;
                columnLetter = (char)('A' + columnNumber % 26) + columnLetter;
                columnNumber /= 26;
            }
            return columnLetter;
        }

        /// <summary>
        /// Builds the style table whose cell format indexes the rest of the class uses directly: 0
        /// default, 1 bold, 2 bold 14 point, 3 bold with thin border, 4 thin border only.
        /// Reordering these entries changes the look of every cell.
        /// </summary>
        private Stylesheet CreateStylesheet()
        {
            Stylesheet stylesheet = new Stylesheet();

            Fonts fonts = new Fonts();
            fonts.Append(new Font());
            fonts.Append(new Font(new Bold()));
            fonts.Append(new Font(new Bold(),new FontSize() { Val = 14 }));
            // The Count attributes are set by hand and must match the number of appended children.
            fonts.Count = 3;

            Fills fills = new Fills();
            fills.Append(new Fill(new PatternFill() { PatternType = PatternValues.None }));
            fills.Append(new Fill(new PatternFill() { PatternType = PatternValues.Gray125 }));
            fills.Count = 2;

            Borders borders = new Borders();
            borders.Append(new Border());
            borders.Append(new Border(new LeftBorder(new Color() { Auto = true }) { Style = BorderStyleValues.Thin },
                                    new RightBorder(new Color() { Auto = true }) { Style = BorderStyleValues.Thin },
                                    new TopBorder(new Color() { Auto = true }) { Style = BorderStyleValues.Thin },
                                    new BottomBorder(new Color() { Auto = true }) { Style = BorderStyleValues.Thin }));
            borders.Count = 2;

            CellFormats cellFormats = new CellFormats();
            cellFormats.Append(new CellFormat());
            cellFormats.Append(new CellFormat() { FontId = 1, ApplyFont = true });
            cellFormats.Append(new CellFormat() { FontId = 2, ApplyFont = true });
            cellFormats.Append(new CellFormat() { FontId = 1, BorderId = 1, ApplyFont = true, ApplyBorder = true });
            cellFormats.Append(new CellFormat() { BorderId = 1, ApplyBorder= true });


            cellFormats.Count = 5;

            stylesheet.Fonts = fonts;
            stylesheet.Fills = fills;
            stylesheet.Borders = borders;
            stylesheet.CellFormats = cellFormats;

            return stylesheet;
        }

        /// <summary>
        /// Only static text labels get the large bold format 2; every other label type uses the
        /// default format 0.
        /// </summary>
        private uint GetLabelStyleIndex(ReportLabel label)
        {
            switch (label.LabelType)
            {
                case LabelTypeEnum.StaticText: return 2;
                case LabelTypeEnum.DynamicText: return 0;
                case LabelTypeEnum.Property: return 0;
                case LabelTypeEnum.QRCode: return 0;
                case LabelTypeEnum.PageNumber: return 0;
                default: return 0;
            }
        }

        /// <summary>
        /// Reads a comma-separated string of column letter, column index, row, visibility and span,
        /// in that order. For example "C,3,2,true" gives column C, index 3, row 2, visible. Missing
        /// or unparsable fields keep the ExcelLabelConfig defaults, and a null or empty string
        /// returns the defaults unchanged.
        /// </summary>
        private ExcelLabelConfig ParseExcelConfig(string configString)
        {
            var config = new ExcelLabelConfig();
            if (string.IsNullOrEmpty(configString)) return config;

            try
            {
                string[] parts = configString.Split(',');
                if (parts.Length >= 1 && !string.IsNullOrEmpty(parts[0])) config.ColumnLetter = parts[0].Trim();
                if (parts.Length >= 2 && int.TryParse(parts[1].Trim(), out int colIndex)) config.ColumnIndex = colIndex;
                if (parts.Length >= 3 && uint.TryParse(parts[2].Trim(), out uint row)) config.Row = row;
                if (parts.Length >= 4 && bool.TryParse(parts[3].Trim(), out bool visible)) config.IsVisible = visible;
                if (parts.Length >= 5 && int.TryParse(parts[4].Trim(), out int span)) config.ColSpan = span;
            }
            catch (Exception) { }
            return config;
        }

        /// <summary>
        /// Produces the text for a non-QR label: static and dynamic text use DisplayText, Property
        /// labels read the named bill property, and page numbers are fixed at 1/1. An unlisted
        /// label type gives an empty string.
        /// </summary>
        private string GetLabelString(ReportLabel reportLabel)
        {
            string result = string.Empty;
            switch (reportLabel.LabelType)
            {
                case LabelTypeEnum.StaticText: result = reportLabel.DisplayText; break;
                case LabelTypeEnum.DynamicText: result = reportLabel.DisplayText; break;
                case LabelTypeEnum.Property: result = GetStringFromField(Data, reportLabel.Name, reportLabel.FormatString); break;
                case LabelTypeEnum.QRCode: result = "[QR Code]"; break;
                case LabelTypeEnum.PageNumber: result = "1/1"; break;
            }
            return result;
        }

        private string GetStringFromField(object data, String @field, string formatString)
        {
            object fieldValue = GetPropertyValue(data, field);
            return GetFormattedValue(fieldValue, formatString);
        }

        /// <summary>
        /// A non-empty expression takes precedence over the column name, so a column with both
        /// shows the computed value.
        /// </summary>
        private object GetCellValue(TableColumn column, object field)
        {
            if (!string.IsNullOrEmpty(column.Expression))
            {
                return GetExpressionValue(column.Expression, field);
            }
            else
            {
                return GetPropertyValue(field, column.Name);
            }
        }

        /// <summary>
        /// Formats value types with the format string under the current culture, for example
        /// 3.14159 with "F1" gives 3.1. Null gives an empty string, and types outside the list, or
        /// a format that throws, fall back to ToString.
        /// </summary>
        private string GetFormattedValue(object v, string formatString)
        {
            if (v == null) return string.Empty;
            if (string.IsNullOrEmpty(formatString)) return v.ToString();
            try
            {
                if (v.GetType() == typeof(DateTime)) return ((DateTime)v).ToString(formatString);
                if (v.GetType() == typeof(int)) return ((int)v).ToString(formatString);
                if (v.GetType() == typeof(long)) return ((long)v).ToString(formatString);
                if (v.GetType() == typeof(short)) return ((short)v).ToString(formatString);
                if (v.GetType() == typeof(double)) return ((double)v).ToString(formatString);
                if (v.GetType() == typeof(float)) return ((float)v).ToString(formatString);
                if (v.GetType() == typeof(decimal)) return ((decimal)v).ToString(formatString);
            }
            catch (Exception) { }
            return v.ToString();
        }

        /// <summary>
        /// Replaces each {Property} in the expression with that property's value, then evaluates
        /// the result with DataTable.Compute. For example, "{A}*{B}" with A=2 and B=3 evaluates to
        /// 6. Values are written with a decimal point, as Compute reads them. An unknown or null
        /// property leaves its placeholder in place.
        /// </summary>
        private object GetExpressionValue(string expression, object field)
        {
            object result = null;
            string pattern = "\\{([^}]+)\\}";
            Regex regex = new Regex(pattern);
            MatchCollection matches = regex.Matches(expression);
            string processedExpression = expression;
            foreach (Match match in matches)
            {
                object value = GetPropertyValue(field, match.Groups[1].Value);
                if (value != null)
                {
                    // String.Replace swaps every occurrence of the placeholder at once, so
                    // repeated placeholders of the same property are filled on the first match.
                    processedExpression = processedExpression.Replace(match.Groups[0].Value, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            try
            {
                var dataTable = new DataTable();
                result = dataTable.Compute(processedExpression, "");
            }
            catch (Exception) { result = processedExpression; }
            return result;
        }

        /// <summary>
        /// Totals the values recorded by AddDataRows. Count counts every entry, nulls included. Sum
        /// and Average only use entries whose text parses as a double, so values 2, "3.5" and null
        /// give a sum of 5.5 and an average of 2.75. An average with nothing parsable is 0, and
        /// unknown total types give 0.
        /// </summary>
        private object GetTotalValue(TableColumn column)
        {
            object result = null;
            int count = 0;
            double doubleValue = 0;
            try
            {
                switch (column.TotalType)
                {
                    case TotalTypeEnum.Count: result = column.Values.Count; break;
                    case TotalTypeEnum.Sum:
                        doubleValue = 0;
                        foreach (var v in column.Values)
                        {
                            if (double.TryParse(v?.ToString(),out double value))
                            {
                                doubleValue += value;
                            }
                        }
                        result = doubleValue;
                        break;
                    case TotalTypeEnum.Average:
                        doubleValue = 0;
                        count = 0;
                        foreach (var v in column.Values)
                        {
                            if (double.TryParse(v?.ToString(), out double value))
                            {
                                doubleValue += value;
                                count++;
                            }
                        }
                        result = count > 0 ? doubleValue / count : 0;
                        break;
                    default: result = 0; break;
                }
            }
            catch (Exception) { result = 0; }
            return result;
        }

        /// <summary>
        /// Reads a public instance property by its exact name through reflection; a null object, an
        /// empty name or an unknown property gives null.
        /// </summary>
        private static object GetPropertyValue(object obj, string propertyName)
        {
            if (obj == null || string.IsNullOrEmpty(propertyName)) return null;
            Type objType = obj.GetType();
            PropertyInfo propInfo = objType.GetProperty(propertyName);
            if (propInfo == null) return null;
            return propInfo.GetValue(obj);
        }

        /// <summary>
        /// Returns the row with the given index, or inserts a new one after the last row with a
        /// smaller index. With rows 1 and 3 present, asking for 2 places the new row after row 1.
        /// This keeps SheetData ascending, which holds as long as later rows are appended with
        /// higher indexes.
        /// </summary>
        private Row GetOrCreateRow(SheetData sheetData, uint rowIndex)
        {
            Row row = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex == rowIndex);
            if (row != null)
            {
                return row;
            }

            // 如果找不到行索引，创建一个新行
            Row newRow = new Row() { RowIndex = rowIndex };

            // 确定新行的插入位置（保持行的顺序）
            Row refRow = null;
            foreach (Row r in sheetData.Elements<Row>())
            {
                if (r.RowIndex < rowIndex)
                {
                    refRow = r;
                }
                else
                {
                    break;
                }
            }

            // 将新行插入到合适的位置
            if (refRow != null)
            {
                sheetData.InsertAfter(newRow, refRow);
            }
            else
            {
                sheetData.InsertAt(newRow, 0);
            }

            return newRow;
        }
    }
}
