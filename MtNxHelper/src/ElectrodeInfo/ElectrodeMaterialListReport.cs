/*
 * Lays out and prints an electrode material bill as a paginated table on a PrintDocument.
 * InitPageSettings or PageSettings sets paper, margins and the table rectangle. Print and
 * PrintPreview then scale the template columns to that width. On the first PrintPage event of a
 * job, CalculateRowLayout measures every header and data cell and splits the rows into pages,
 * repeating the header row on each page. Every PrintPage call then draws the template labels, the
 * current page's grid and footer, adds column totals on the last page, and advances PageIndex.
 * Cell values come from reflection on property names, or from placeholder expressions evaluated
 * with DataTable.Compute.
 */
#region 引用命名空间

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MtEntity.Config;
using MtEntity.Config.Report;
using System.Data;
using MtEntity.Utils;
using System.Threading;
using MtImsLibrary.Server;
using System.Reflection;
using StringAlignment = MtEntity.Config.Report.StringAlignment;

#endregion

namespace MtNxHelper.ElectrodeInfo
{
    class ElectrodeMaterialListReport
    {
        /// <summary>
        /// Rows placed on one printed page; PageHeight is the sum of their heights and sets how far
        /// the vertical grid lines reach.
        /// </summary>
        class PageView
        {
            public float PageHeight { get; set; }
            public List<RowView> Rows { get; set; }
            public PageView()
            {
                Rows = new List<RowView>();
            }
        }

        class RowView
        {
            public List<CellView> Cells { get; set; }
            public RowView()
            {
                Cells = new List<CellView>();
            }
        }

        /// <summary>
        /// One laid-out cell: final bounds, already formatted text and measured font; FontStyle is
        /// the owning column, whose Alignment is used when drawing.
        /// </summary>
        class CellView
        {
            public Rectangle Bound { get; set; }
            public string Text { get; set; }
            public Font DrawFont { get; set; }
            public FontStyleBase FontStyle { get; set; }

            public CellView(Rectangle bound, string text, Font drawFont, FontStyleBase fontStyle)
            {
                Bound = bound;
                Text = text;
                DrawFont = drawFont;
                FontStyle = fontStyle;
            }
        }
        /// <summary>
        /// Set at the end of CalculateRowLayout; feeds the "n/m" page label and marks the last
        /// page, where totals are drawn.
        /// </summary>
        int PageCount;

        /// <summary>
        /// Index into Pages of the page being drawn; reset to 0 by CalculateRowLayout and advanced
        /// at the end of PrintTable.
        /// </summary>
        int PageIndex;

        /// <summary>
        /// 表格区域
        /// </summary>
        Rectangle TableRectangle;

        /// <summary>
        /// False means the next PrintPage must rebuild the layout; Print, PrintPreview and
        /// BeginPrint clear it so each print job measures afresh.
        /// </summary>
        bool InitRowHeight;

        List<PageView> Pages;

        /// <summary>
        /// Clones of the template columns with widths scaled to the table; during layout each
        /// collects its cell values for the totals row.
        /// </summary>
        List<TableColumn> TableColumns;

        public PrintDocument PrintDocument { get; set; }

        public ElectrodeMaterialBill Data { get; set; }

        public ElectrodeReportTemplate Template { get; set; }

        /// <summary>
        /// TableRectangle stays empty until InitPageSettings or PageSettings runs, so one of them
        /// must be called before printing or every scaled column width becomes zero.
        /// </summary>
        public ElectrodeMaterialListReport(ElectrodeReportTemplate template)
        {
            Template = template;

            PrintDocument = new PrintDocument();
            PrintDocument.PrintPage += PrintDocument_PrintPage;
            PrintDocument.BeginPrint += PrintDocument_BeginPrint;
            PrintDocument.EndPrint += PrintDocument_EndPrint;
            PrintDocument.QueryPageSettings += PrintDocument_QueryPageSettings;
        }

        /// <summary>
        /// 初始化页面参数
        /// </summary>
        public void InitPageSettings()
        {
            // 纸张
            PaperSize paperSize = null;
            // Paper is matched by exact PaperName against the template enum's text; if no
            // installed size matches, the printer's default paper is kept.
            foreach (PaperSize size in PrintDocument.PrinterSettings.PaperSizes)
            {
                if (size.PaperName == Template.PaperSize.ToString())
                {
                    paperSize = size;
                    break;
                }
            }
            if (paperSize != null)
            {
                PrintDocument.DefaultPageSettings.PaperSize = paperSize;
            }
            // 页边距
            PrintDocument.DefaultPageSettings.Margins =
                new Margins(Template.LeftMargin, Template.RightMargin, Template.TopMargin, Template.BottomMargin);
            // 方向
            PrintDocument.DefaultPageSettings.Landscape = Template.PaperOrientation == PaperOrientationEnum.Landscape;

            paperSize = PrintDocument.DefaultPageSettings.PaperSize;

            // The table starts at the left margin and at Template.Header, not the top margin, and
            // its height excludes header and footer. Example: a 827-wide page with margins 50/50
            // gives a 727-wide table. Bounds already reflects Landscape, so orientation is set
            // first.
            TableRectangle = new Rectangle(Template.LeftMargin,
                Template.Header,
                PrintDocument.DefaultPageSettings.Bounds.Width - Template.RightMargin - Template.LeftMargin,
                PrintDocument.DefaultPageSettings.Bounds.Height - Template.Header - Template.Footer);
        }

        public void PrintPreview()
        {
            InitRowHeight = false;
            InitPage();
            var preview = new PrintPreviewDialog();
            preview.ShowIcon = false;
            preview.MouseWheel += printPreviewDialog_MouseWheel;
            preview.Document = PrintDocument;
            preview.ClientSize = new Size(768, 768);
            preview.StartPosition = FormStartPosition.CenterParent;
            preview.ShowDialog();
        }

        /// <summary>
        /// Ctrl plus wheel zooms the preview in 0.1 steps, clamped to the range 0.1 to 5; wheel
        /// without Ctrl is left to the default handling.
        /// </summary>
        private void printPreviewDialog_MouseWheel(object sender, MouseEventArgs e)
        {
            var preview = (sender as PrintPreviewDialog).PrintPreviewControl;
            if (Control.ModifierKeys == Keys.Control)
            {
                if (e.Delta > 0)
                {
                    preview.Zoom = Math.Min(preview.Zoom + 0.1, 5);
                }
                else
                {
                    preview.Zoom = Math.Max(preview.Zoom - 0.1, 0.1);
                }
            }
        }

        public void Print()
        {
            InitRowHeight = false;
            InitPage();
            PrintDocument.Print();
        }

        public void PageSettings()
        {
            var dialog = new PageSetupDialog();
            dialog.Document = PrintDocument;
            // Only on OK is the table rectangle rebuilt from the dialog's margins, while Header
            // and Footer still come from the template; column widths are rescaled at the next
            // InitPage.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                var settings = PrintDocument.DefaultPageSettings;
                TableRectangle = new Rectangle(settings.Margins.Left,
                    Template.Header,
                    settings.Bounds.Width - settings.Margins.Right - settings.Margins.Left,
                    settings.Bounds.Height - Template.Header - Template.Footer);
            }
        }

        /// <summary>
        /// Sorts the template's columns in place with TableColumnComparable, then clones them with
        /// widths scaled so they fill the table. Example: table width 700 and widths 100, 200, 100
        /// (sum 400) give factor 1.75 and widths 175, 350, 175. Truncation to int can leave a few
        /// pixels short; the last right border is drawn at the table edge anyway.
        /// </summary>
        void InitPage()
        {
            var columnComparable = new TableColumnComparable();
            Template.TableColumns.Sort(columnComparable);

            var TotalWidth = 0.0;
            foreach (var column in Template.TableColumns)
            {
                TotalWidth += column.Width;
            }
            // Dividing the int width by the double sum keeps the factor fractional.
            var factor = TableRectangle.Width / TotalWidth;

            TableColumns = new List<TableColumn>();
            foreach (var column in Template.TableColumns)
            {
                var c = column.Clone() as TableColumn;
                c.Width = (int)(c.Width * factor);
                TableColumns.Add(c);
            }
        }

        /// <summary>
        /// Fires for every job, preview rendering included, so the columns and layout are rebuilt
        /// even when Print or PrintPreview already did it.
        /// </summary>
        void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            InitRowHeight = false;
            InitPage();

        }

        /// <summary>
        /// Layout needs the event's Graphics to measure text, so it is built on the first page of
        /// the job rather than earlier.
        /// </summary>
        void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (!InitRowHeight)
            {
                CalculateRowLayout(e);
                InitRowHeight = true;
            }
            // Labels are drawn on every page before the table grid.
            PrintLabel(e);
            PrintTable(e);
        }

        void PrintDocument_EndPrint(object sender, PrintEventArgs e)
        {

        }

        void PrintDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {

        }

        /// <summary>
        /// 打印表格
        /// </summary>
        /// <param name="e"></param>
        void PrintTable(PrintPageEventArgs e)
        {
            // 边框
            var x = 0.0f;
            var y = 0.0f;

            // 上边框
            e.Graphics.DrawLine(Pens.Black, new PointF(TableRectangle.X, TableRectangle.Y), new PointF(TableRectangle.X + TableRectangle.Width, TableRectangle.Y));

            var view = Pages[PageIndex];
            foreach (var row in view.Rows)
            {
                foreach (var cell in row.Cells)
                {
                    DrawingCellString(e, cell);
                }
                // y ends as the bottom of the page's last row, which is where the totals row is
                // placed below.
                y = row.Cells[0].Bound.Y + row.Cells[0].Bound.Height;
                // 下边框
                e.Graphics.DrawLine(Pens.Black, new PointF(TableRectangle.X, y), new PointF(TableRectangle.X + TableRectangle.Width, y));
            }
            // 左边框
            x = TableRectangle.X;
            // Vertical lines span PageHeight, which counts only header and data rows, so the
            // totals row sits below the grid lines.
            e.Graphics.DrawLine(Pens.Black, new PointF(x, TableRectangle.Y), new PointF(x, TableRectangle.Y + view.PageHeight));

            // x accumulates scaled widths for inner borders; the last column's right border is
            // snapped to the table's right edge.
            for (int ii = 0; ii < TableColumns.Count; ii++)
            {
                // 右边框
                if (ii == TableColumns.Count - 1)
                {
                    x = TableRectangle.X + TableRectangle.Width;
                }
                else
                {
                    x += TableColumns[ii].Width;
                }
                e.Graphics.DrawLine(Pens.Black, new PointF(x, TableRectangle.Y), new PointF(x, TableRectangle.Y + view.PageHeight));
                // 统计值
                if (PageIndex == PageCount - 1 && TableColumns[ii].TotalType != TotalTypeEnum.None)
                {
                    var bound = new Rectangle((int)(x - TableColumns[ii].Width), (int)y, (int)TableColumns[ii].Width, Template.ProgramTableRowHeight);
                    var total = GetTotalVale(TableColumns[ii]);
                    var text = GetFormattedValue(total, TableColumns[ii].FormatString);
                    DrawingString(e, text, TableColumns[ii], bound);
                }
            }

            DrawFooter(e);

            // PageIndex is advanced only after this page is drawn, and HasMorePages tells the
            // print system to raise PrintPage again.
            if (PageIndex < Pages.Count - 1)
            {
                PageIndex++;
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
        }

        /// <summary>
        /// 获取列统计值
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        object GetTotalVale(TableColumn column)
        {
            // Count counts every collected value; Total sums only values whose string parses as a
            // double; Average divides that sum by the count of all values. Example: "2", "x", "4"
            // give Count 3, Total 6, Average 2. Any exception leaves the result as far as it got.
            object ret = null;
            int c = 0;
            double total = 0;
            try
            {
                switch (column.TotalType)
                {
                    case TotalTypeEnum.Count:    // 计数
                        c = 0;
                        foreach (var v in column.Values)
                        {
                            c++;
                        }
                        ret = c;
                        break;
                    case TotalTypeEnum.Total:    // 总计
                        total = 0;
                        foreach (var v in column.Values)
                        {
                            if (double.TryParse(Convert.ToString(v), out double v1))
                            {
                                total += v1;
                            }
                        }
                        ret = total;
                        break;
                    case TotalTypeEnum.Average:  // 平均
                        total = 0;
                        foreach (var v in column.Values)
                        {
                            if (double.TryParse(Convert.ToString(v), out double v1))
                            {
                                total += v1;
                            }
                        }
                        var v2 = total / column.Values.Count;
                        ret = v2;
                        break;
                    default:    // 无
                        ret = 0;
                        break;
                }
            }
            catch (Exception ex) { }
            return ret;
        }

        /// <summary>
        /// Draws a laid-out cell with its stored font and the alignment of its column.
        /// </summary>
        void DrawingCellString(PrintPageEventArgs e, CellView cellView)
        {
            var brush = new SolidBrush(Color.Black);
            var stringFormat = getStringFormat(cellView.FontStyle.Alignment);
            e.Graphics.DrawString(cellView.Text, cellView.DrawFont, brush, cellView.Bound, stringFormat);
        }

        /// <summary>
        /// Totals are drawn in a bold version of the column's font.
        /// </summary>
        void DrawingString(PrintPageEventArgs e, string text, TableColumn column, Rectangle rectangle)
        {
            var f = GetFont(column);
            f = new Font(f, FontStyle.Bold);
            var brush = new SolidBrush(Color.Black);
            var stringFormat = getStringFormat(column.Alignment);
            e.Graphics.DrawString(text, f, brush, rectangle, stringFormat);
        }

        /// <summary>
        /// Writes a fixed company line in a 300 by 20 box at the left margin, Template.Footer above
        /// the page bottom; the text is the Chinese one only when the current culture name is
        /// exactly zh-CN.
        /// </summary>
        void DrawFooter(PrintPageEventArgs e)
        {
            var brush = new SolidBrush(Color.Black);
            var stringFormat = getStringFormat(StringAlignment.Left);
            // Footer is placed from the page bounds height, so it follows the page orientation.
            var bound = new Rectangle(Template.LeftMargin, PrintDocument.DefaultPageSettings.Bounds.Height
                - Template.Footer, 300, 20);
            var culture = Thread.CurrentThread.CurrentCulture;
            string str = string.Empty;
            if(culture.Name == "zh-CN")
            {
                str = "示例制造有限公司";
            }
            else
            {
                str = "Sample Manufacturing Co.";
            }
            e.Graphics.DrawString(str, SystemFonts.DefaultFont, brush, bound, stringFormat);
        }

        /// <summary>
        /// The label's Name picks a property of Data whose ToString text is rendered as a QR code
        /// into the label bounds; a null value or no image draws nothing.
        /// </summary>
        void DrawImage(PrintPageEventArgs e, ReportLabel reportLabel)
        {
            if (reportLabel.LabelType == LabelTypeEnum.Image)
            {
                var value = GetPropertyValue(Data, reportLabel.Name);
                if (value != null)
                {
                    var img = MtEntity.Utils.QRCodeTool.GetQRCode(value.ToString());
                    if (img != null)
                    {
                        e.Graphics.DrawImage(img, reportLabel.Bounds);
                    }
                }
            }
        }

        /// <summary>
        /// Fills an empty font name with the system default and a size below 1 with 9 by writing to
        /// the passed style, so the template object keeps these defaults afterwards.
        /// </summary>
        Font GetFont(FontStyleBase FontStyle)
        {
            if (string.IsNullOrEmpty(FontStyle.FontName))
            {
                FontStyle.FontName = SystemFonts.DefaultFont.Name;
            }
            if (FontStyle.FontSize < 1)
            {
                FontStyle.FontSize = 9;
            }
            if (FontStyle.Bold)
            {
                return new Font(FontStyle.FontName, FontStyle.FontSize, System.Drawing.FontStyle.Bold);
            }
            else
            {
                return new Font(FontStyle.FontName, FontStyle.FontSize);
            }
        }

        /// <summary>
        /// Left, Center and Right map to Near, Center and Far, and any other value keeps Near. Text
        /// is centred vertically, and LineLimit shows only lines that fit completely.
        /// </summary>
        StringFormat getStringFormat(StringAlignment Alignment)
        {
            var stringFormat = new StringFormat();
            switch (Alignment)
            {
                case StringAlignment.Left:
                    stringFormat.Alignment = System.Drawing.StringAlignment.Near;
                    break;
                case StringAlignment.Center:
                    stringFormat.Alignment = System.Drawing.StringAlignment.Center;
                    break;
                case StringAlignment.Right:
                    stringFormat.Alignment = System.Drawing.StringAlignment.Far;
                    break;
            }
            stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat.Trimming = System.Drawing.StringTrimming.None;
            stringFormat.FormatFlags = System.Drawing.StringFormatFlags.LineLimit;
            return stringFormat;
        }

        /// <summary>
        /// Every template label is drawn on every page; Image labels become QR codes, and the other
        /// kinds become text.
        /// </summary>
        void PrintLabel(PrintPageEventArgs e)
        {
            foreach (var reportlabel in Template.ReportLabels)
            {
                switch (reportlabel.LabelType)
                {
                    case LabelTypeEnum.Label:       // 静态文字
                        DrawStringByReportLabel(e, reportlabel);
                        break;
                    case LabelTypeEnum.Composite:   // 组合
                        DrawStringByReportLabel(e, reportlabel);
                        break;
                    case LabelTypeEnum.Field:       // 单个字段
                        DrawStringByReportLabel(e, reportlabel);
                        break;
                    case LabelTypeEnum.Image:       // 图片
                        DrawImage(e, reportlabel);
                        break;
                    case LabelTypeEnum.PageNumber:  // 页码
                        DrawStringByReportLabel(e, reportlabel);
                        break;
                }
            }
        }

        void DrawStringByReportLabel(PrintPageEventArgs e, ReportLabel reportLabel)
        {
            var font = GetFont(reportLabel);
            var brush = new SolidBrush(Color.Black);
            var bounds = reportLabel.Bounds;
            var stringFormat = getStringFormat(reportLabel.Alignment);
            var str = GetLabelString(reportLabel);
            e.Graphics.DrawString(str, font, brush, bounds, stringFormat);
        }


        /// <summary>
        /// Composite labels get a trailing colon, Field labels read and format a property of Data,
        /// and PageNumber gives e.g. "2/5"; Image labels yield an empty string.
        /// </summary>
        string GetLabelString(ReportLabel reportLabel)
        {
            var ret = string.Empty;
            switch (reportLabel.LabelType)
            {
                case LabelTypeEnum.Label:
                    ret = reportLabel.DisplayText;
                    break;
                case LabelTypeEnum.Composite:
                    ret = reportLabel.DisplayText + ":";
                    break;
                case LabelTypeEnum.Field:
                    ret = GetStringFromField(Data, reportLabel.Name, reportLabel.FormatString);
                    break;
                case LabelTypeEnum.Image:
                    break;
                case LabelTypeEnum.PageNumber:
                    ret = $"{PageIndex + 1}/{PageCount}";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 计算表格各列数据，表格行布局
        /// </summary>
        /// <param name="e"></param>
        void CalculateRowLayout(PrintPageEventArgs e)
        {
            // Builds all pages at once. The header row uses bold column titles, and each electrode
            // then becomes one row. Row height is the template row height or the tallest text
            // measured within the column width, whichever is larger.
            Pages = new List<PageView>();

            PageView page = new PageView();
            Pages.Add(page);

            var row = new RowView();
            page.Rows.Add(row);

            float rowHeight = Template.ProgramTableRowHeight;
            var pageHeight = 0.0f;
            float x = TableRectangle.X;
            var y = (float)TableRectangle.Y;

            foreach (var column in TableColumns)
            {
                var f = GetFont(column);
                f = new Font(f, FontStyle.Bold);
                var size = e.Graphics.MeasureString(column.DisplayText, f, (int)column.Width);
                rowHeight = Math.Max(rowHeight, size.Height);
                row.Cells.Add(new CellView(new Rectangle((int)x, (int)y, (int)column.Width, (int)rowHeight), column.DisplayText, f, column));
                x += column.Width;
            }
            // Cells were created with the running height, so a second pass gives all cells of the
            // row the final height.
            foreach (var cellView in row.Cells)
            {
                cellView.Bound = new Rectangle(cellView.Bound.X, cellView.Bound.Y, cellView.Bound.Width, (int)rowHeight);
            }

            // 表头
            pageHeight = rowHeight;
            // The same header row object is reused on later pages; its cells keep their bounds at
            // the table top.
            var rowTitle = row;
            y += rowHeight;

            for (int ii = 0; ii < Data.Electrodes.Count; ii++)
            {
                x = TableRectangle.X;
                row = new RowView();
                rowHeight = Template.ProgramTableRowHeight;

                var model = Data.Electrodes[ii];
                foreach (var column in TableColumns)
                {
                    var v = GetCellValue(column, model);
                    var strValue = GetFormattedValue(v, column.FormatString);
                    var f1 = GetFont(column);
                    var size = e.Graphics.MeasureString(strValue, f1, (int)column.Width);
                    rowHeight = Math.Max(rowHeight, size.Height);
                    row.Cells.Add(new CellView(new Rectangle((int)x, (int)y, (int)column.Width, (int)rowHeight), strValue, f1, column));
                    x += column.Width;
                    // Raw values are collected per column so the totals row can be computed when
                    // the last page is drawn.
                    column.Values.Add(v);
                }
                foreach (var cellView in row.Cells)
                {
                    cellView.Bound = new Rectangle(cellView.Bound.X, cellView.Bound.Y, cellView.Bound.Width, (int)rowHeight);
                }

                // A row that would overflow starts a new page after the header. Example: table
                // height 500, header 30, rows 25: after 18 rows the height is 480, and the 19th
                // would reach 505, so it moves to page two at y = top + 30.
                if (pageHeight + rowHeight > TableRectangle.Height)
                {
                    page = new PageView();
                    Pages.Add(page);
                    page.Rows.Add(rowTitle);
                    pageHeight = rowTitle.Cells[0].Bound.Height;
                    y = TableRectangle.Y + rowTitle.Cells[0].Bound.Height;
                    foreach (var cellView in row.Cells)
                    {
                        cellView.Bound = new Rectangle(cellView.Bound.X, (int)y, cellView.Bound.Width, cellView.Bound.Height);
                    }
                }

                page.Rows.Add(row);
                y += rowHeight;
                pageHeight += rowHeight;
                page.PageHeight = pageHeight;
            }
            PageCount = Pages.Count;
            PageIndex = 0;
        }

        /// <summary>
        /// Reads the named property of the given object and formats it with the format string.
        /// </summary>
        string GetStringFromField(object data, string Field, string FormatString)
        {
            var v = GetPropertyValue(data, Field);
            return GetFormattedValue(v, FormatString);
        }

        object GetCellValue(TableColumn column, object field)
        {
            // A non-empty Expression takes precedence over reading the property named by the
            // column's Name.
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
        /// 格式化转成字符串
        /// </summary>
        /// <param name="v"></param>
        /// <param name="FormatString"></param>
        /// <returns></returns>
        string GetFormattedValue(object v, string FormatString)
        {
            // Null gives an empty string, and no format string gives ToString. Only DateTime and
            // the listed numeric types apply the format, e.g. 3.14159 with "F2" gives "3.14" in
            // the current culture. Other types and format errors fall back to ToString.
            if (v == null)
            {
                return string.Empty;
            }
            else if (string.IsNullOrEmpty(FormatString))
            {
                return v.ToString();
            }
            else
            {
                try
                {
                    if (v.GetType() == typeof(DateTime))
                    {
                        return ((DateTime)v).ToString(FormatString);
                    }
                    if (v.GetType() == typeof(int))
                    {
                        return ((int)v).ToString(FormatString);
                    }
                    if (v.GetType() == typeof(long))
                    {
                        return ((long)v).ToString(FormatString);
                    }
                    if (v.GetType() == typeof(short))
                    {
                        return ((short)v).ToString(FormatString);
                    }
                    if (v.GetType() == typeof(double))
                    {
                        return ((double)v).ToString(FormatString);
                    }
                    if (v.GetType() == typeof(float))
                    {
                        return ((float)v).ToString(FormatString);
                    }
                    if (v.GetType() == typeof(decimal))
                    {
                        return ((decimal)v).ToString(FormatString);
                    }
                }
                catch (Exception ex)
                {
                }
                return v.ToString();
            }

        }

        /// <summary>
        /// 获取表达式
        /// </summary>
        /// <param name="Expression"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        object GetExpressionValue(string Expression, object field)
        {
            // Replaces each {Name} placeholder with that property's value and evaluates the result
            // with DataTable.Compute. Example: "{Length}*{Width}" with 10 and 5 becomes "10*5" and
            // yields 50. Placeholders whose value is null stay in the text, and evaluation errors
            // give null.
            object ret = null;

            string str = Expression;
            string strReg = @"\{([^}]+)\}";
            Regex r = new Regex(strReg);
            var matches = r.Matches(str);
            var ss = Expression;
            foreach (Match match in matches)
            {
                var v = GetPropertyValue(field, match.Groups[1].Value);
                if (v != null)
                {
                    ss = ss.Replace(match.Groups[0].Value, v.ToString());
                }
            }

            try
            {
                var dt = new DataTable();
                ret = dt.Compute(ss, "");
            }
            catch (Exception ex) { }

            return ret;
        }

        /// <summary>
        /// Looks up a public instance property by exact, case-sensitive name; a null object, empty
        /// name or unknown property all give null.
        /// </summary>
        static object GetPropertyValue(object obj, string propertyName)
        {
            if (obj == null)
            {
                return null;
            }
            else if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            else
            {
                var type = obj.GetType();
                var pi = type.GetProperty(propertyName);
                if (pi == null)
                    return null;
                else
                    return pi.GetValue(obj);
            }
        }
    }
}
