using MtEntity.Config;
using MtImsLibrary.Config;
using MtNxHelper.ElectrodeDrawing;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// Draws the program list of a bill on the open drawing sheet, as NX lines and notes in the
    /// way the electrode coordinate table is drawn: a title row (bill name and total cut time),
    /// a header row, then one row per program group and tool row. The table hangs from the
    /// bottom left corner of the template's view area and is as wide as it.
    /// </summary>
    public class ProgramBillTable
    {
        private const double RowHeight = 6.0;
        private const double FontSize = 2.5;

        /// <summary>
        /// The columns: header, relative width, and the cell text of a row.
        /// </summary>
        private static readonly List<Tuple<string, double, Func<SheetTableRowData, string>>> Columns = new List<Tuple<string, double, Func<SheetTableRowData, string>>>
        {
            Column("No.", 8, r => r.SerialNumber > 0 ? r.SerialNumber.ToString(CultureInfo.InvariantCulture) : string.Empty),
            Column("Program", 24, r => r.ProgramGroupName),
            Column("Tool", 22, r => r.ToolName),
            Column("T", 8, r => r.ToolNumber > 0 ? r.ToolNumber.ToString(CultureInfo.InvariantCulture) : string.Empty),
            Column("D", 10, r => Number(r.ToolDiameter, "0.##")),
            Column("L", 12, r => Number(r.ToolLength, "0.#")),
            Column("Holder", 16, r => r.HolderName),
            Column("S", 12, r => Number(r.Speed, "0")),
            Column("F", 12, r => Number(r.Feed, "0")),
            Column("Stock", 14, r => r.PartAndFloorStock),
            Column("Z max", 14, r => r.ZAxisigMaximum.ToString("0.000", CultureInfo.InvariantCulture)),
            Column("Z min", 14, r => r.ZAxisigMinimum.ToString("0.000", CultureInfo.InvariantCulture)),
            Column("Time", 12, r => Number(r.CutTime, "0.0")),
            Column("Remark", 22, r => r.Remarks),
        };

        private readonly List<SheetTableRowData> rows;
        private readonly ProgramBillTemplateConfig template;
        private readonly PostBill bill;

        public ProgramBillTable(List<SheetTableRowData> rows, ProgramBillTemplateConfig template, PostBill bill)
        {
            this.rows = rows ?? new List<SheetTableRowData>();
            this.template = template;
            this.bill = bill;
        }

        /// <summary>
        /// Draws the table on the work part's open sheet.
        /// </summary>
        public void ToDrawing()
        {
            double left = template.ViewArea.X;
            double top = template.ViewArea.Y;
            double weights = 0;
            foreach (var column in Columns)
            {
                weights += column.Item2;
            }
            double width = template.ViewArea.Width > 0 ? template.ViewArea.Width : weights;
            double scale = width / weights;
            int rowCount = rows.Count + 2;
            double bottom = top - rowCount * RowHeight;

            // Frame and row lines; the title row is not divided into columns.
            CreateLine(left, top, left + width, top);
            for (int i = 1; i <= rowCount; i++)
            {
                CreateLine(left, top - i * RowHeight, left + width, top - i * RowHeight);
            }
            CreateLine(left, top, left, bottom);
            CreateLine(left + width, top, left + width, bottom);
            string title = string.Format(CultureInfo.InvariantCulture, "{0}    Time {1:0.0}", bill.BillName, bill.TotalCutTime);
            CreateNote(title, left + 2, top - RowHeight / 2, AlignmentPositionNX.MiddleLeft);

            double x = left;
            foreach (var column in Columns)
            {
                double columnWidth = column.Item2 * scale;
                double center = x + columnWidth / 2;
                if (x > left)
                {
                    CreateLine(x, top - RowHeight, x, bottom);
                }
                CreateNote(column.Item1, center, top - RowHeight * 1.5, AlignmentPositionNX.MiddleCenter);
                for (int i = 0; i < rows.Count; i++)
                {
                    CreateNote(column.Item3(rows[i]), center, top - RowHeight * (i + 2.5), AlignmentPositionNX.MiddleCenter);
                }
                x += columnWidth;
            }
        }

        private static Tuple<string, double, Func<SheetTableRowData, string>> Column(string header, double width, Func<SheetTableRowData, string> text)
        {
            return Tuple.Create(header, width, text);
        }

        /// <summary>
        /// A value in the given format; empty when it is 0 (not set).
        /// </summary>
        private static string Number(double value, string format)
        {
            return value == 0 ? string.Empty : value.ToString(format, CultureInfo.InvariantCulture);
        }

        private static void CreateNote(string text, double x, double y, AlignmentPositionNX alignment)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            ViewLable label = new ViewLable
            {
                Name = text,
                LabelPositionX = x,
                LabelPositionY = y,
                AlignmentPosition = alignment,
                FontSize = FontSize,
            };
            DimensionHelper.AddNoteByObject(label, null);
        }

        private static void CreateLine(double x1, double y1, double x2, double y2)
        {
            Line line = Session.GetSession().Parts.Work.Curves.CreateLine(new Point3d(x1, y1, 0), new Point3d(x2, y2, 0));
            line.LineWidth = DisplayableObject.ObjectWidth.One;
            line.RedisplayObject();
        }
    }
}
