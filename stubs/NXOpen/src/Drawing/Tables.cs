// Stand-in for the NX host API: tables on a drawing sheet (a table section with rows, columns and
// cell texts) and the builder that makes one.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Drawings;
using NXOpen.StandIn;

namespace NXOpen.Annotations
{
    /// <summary>A table: rows of cells under its origin (the origin is the top-left corner on the sheet).</summary>
    [PartFileKind("table")]
    public partial class TableSection : Annotation
    {
        private readonly List<List<string>> cells = new List<List<string>>();
        private readonly List<double> columnWidths = new List<double>();

        public int NumberOfRows => cells.Count;

        public int NumberOfColumns => columnWidths.Count;

        public double RowHeight { get; set; } = 8;

        public double GetColumnWidth(int column)
        {
            return columnWidths[column];
        }

        public void SetColumnWidth(int column, double width)
        {
            columnWidths[column] = width;
        }

        /// <summary>Makes the table rows x columns big; new cells are empty, cells beyond it are dropped.</summary>
        public void StandInResize(int rows, int columns, double columnWidth)
        {
            while (columnWidths.Count < columns)
            {
                columnWidths.Add(columnWidth);
            }

            columnWidths.RemoveRange(columns, columnWidths.Count - columns);
            while (cells.Count < rows)
            {
                cells.Add(new List<string>());
            }

            cells.RemoveRange(rows, cells.Count - rows);
            foreach (var row in cells)
            {
                while (row.Count < columns)
                {
                    row.Add(string.Empty);
                }

                row.RemoveRange(columns, row.Count - columns);
            }
        }

        /// <summary>Adds an empty row at the end and returns its index.</summary>
        public int StandInAddRow()
        {
            cells.Add(Enumerable.Repeat(string.Empty, NumberOfColumns).ToList());
            return cells.Count - 1;
        }

        public string GetCellText(int row, int column)
        {
            return cells[row][column];
        }

        public void SetCellText(int row, int column, string text)
        {
            cells[row][column] = text ?? string.Empty;
        }

        /// <summary>The sheet point of a cell's top-left corner.</summary>
        public Point3d StandInCellOrigin(int row, int column)
        {
            return new Point3d(AnnotationOrigin.X + columnWidths.Take(column).Sum(), AnnotationOrigin.Y - row * RowHeight, 0);
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("rows", NumberOfRows);
            record.Set("rowheight", RowHeight);
            record.Set("widths", string.Join(",", columnWidths.Select(PartRecord.Num)));
            for (int r = 0; r < cells.Count; r++)
            {
                for (int c = 0; c < cells[r].Count; c++)
                {
                    if (cells[r][c].Length > 0)
                    {
                        record.Set("cell" + r + "." + c, cells[r][c]);
                    }
                }
            }
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var table = new TableSection { RowHeight = record.GetDouble("rowheight", 8) };
            var widths = (record.Get("widths") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(w => double.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToList();
            table.StandInResize(record.GetInt("rows"), widths.Count, 0);
            for (int c = 0; c < widths.Count; c++)
            {
                table.columnWidths[c] = widths[c];
                for (int r = 0; r < table.NumberOfRows; r++)
                {
                    table.cells[r][c] = record.Get("cell" + r + "." + c, string.Empty);
                }
            }

            return StandInLoadAnnotation(table, record);
        }
    }

    /// <summary>Makes a table on the open sheet: so many rows and columns of the sizes given, at the origin.</summary>
    public partial class TableSectionBuilder : Builder
    {
        private readonly Part owner;
        private readonly TableSection table;

        internal TableSectionBuilder(Part owner, TableSection table)
        {
            this.owner = owner;
            this.table = table;
            if (table != null)
            {
                NumberOfRows = table.NumberOfRows;
                NumberOfColumns = table.NumberOfColumns;
                RowHeight = table.RowHeight;
                Origin.Origin.SetValue(null, table.StandInView, table.AnnotationOrigin);
            }
        }

        public OriginBuilder Origin { get; } = new OriginBuilder();

        public int NumberOfRows { get; set; } = 5;

        public int NumberOfColumns { get; set; } = 5;

        public double ColumnWidth { get; set; } = 30;

        public double RowHeight { get; set; } = 8;

        protected override NXObject StandInCommit()
        {
            var target = table ?? Annotation.StandInPlace(new TableSection(), owner, Origin.Origin.View as DraftingView);
            target.RowHeight = RowHeight;
            target.AnnotationOrigin = Origin.Origin.Point;
            target.StandInResize(NumberOfRows, NumberOfColumns, ColumnWidth);
            return target;
        }
    }

    /// <summary>The tables of a part.</summary>
    public partial class TableSectionCollection
    {
        private readonly Part owner;

        internal TableSectionCollection(Part owner)
        {
            this.owner = owner;
        }

        public TableSectionBuilder CreateTableSectionBuilder(TableSection table)
        {
            return new TableSectionBuilder(owner, table);
        }

        public TableSection[] ToArray()
        {
            return owner.Annotations.StandInAll.OfType<TableSection>().ToArray();
        }
    }

    public partial class AnnotationManager
    {
        private TableSectionCollection tableSections;

        public TableSectionCollection TableSections => tableSections ?? (tableSections = new TableSectionCollection(owner));
    }
}
