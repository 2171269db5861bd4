/*
 * Draws an electrode coordinate table into the NX work part as lines and notes, starting at the
 * label position of a ViewLable. CreateTableLeaderNotes makes one header label per column from a
 * template copy of that label. GetNotesData fills each header's Rows with one cell per table row
 * from the electrode coordinates. CreateTableLine draws the grid and sets each header's centre,
 * and CreateListNode then places the cells below their headers. Cells of the direction column are
 * drawn as small chamfered rectangles through DrawingRectangleChamfer instead of text, and
 * CreateTableLine must run before CreateListNode because cell positions come from the header
 * positions.
 */
using MtEntity.Config;
using MtEntity.Utils;
using MtImsLibrary;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MtNxHelper.ElectrodeDrawing
{
    public class ElectrodeDrawCoordTableHelp
    {
        /// <summary>
        /// Table's top-left corner, copied from the template position at the start of
        /// CreateTableLeaderNotes; all grid lines are measured from it.
        /// </summary>
        private double LeftTopX;
        private double LeftTopY;
        /// <summary>
        /// Height of every row, the header included. Headers and cells are centred half a row (3)
        /// below their top edge.
        /// </summary>
        private const double RowHeight = 6.0;
        /// <summary>
        /// Used only by CreateRectangle, which draws a 28 × 21 block.
        /// </summary>
        private const double NotesBlockWidth = 28.0;
        private const double NotesBlockHeight = 21.0;
        /// <summary>
        /// Source rows: each entry yields one table row, or two when it has a start centre.
        /// </summary>
        private List<ElectrodeCoordinate> _ElectrodeCoordinates;

        /// <summary>
        /// 遍历影响其他数据，独立模型数据
        /// </summary>
        private CoordViewLable _TextNote;

        /// <summary>
        /// Decimal places for coordinate text; 0 or less falls back to three.
        /// </summary>
        private int _priimaryDimensionDecimalPlaces;

        /// <summary>
        /// The ViewLable's properties are copied onto a new CoordViewLable so the template can
        /// carry the extra table fields. Its label position becomes TempPositionF, the table's
        /// top-left corner.
        /// </summary>
        public ElectrodeDrawCoordTableHelp(List<ElectrodeCoordinate> electrodeCoordinates,
            ViewLable viewLable, int priimaryDimensionDecimalPlaces)
        {
            this._ElectrodeCoordinates = electrodeCoordinates;
            this._TextNote = new CoordViewLable();
            ReflectionTool.Clone(viewLable, ref _TextNote);
            _TextNote.TempPositionF = new System.Drawing.PointF((float)viewLable.LabelPositionX, (float)viewLable.LabelPositionY);
            this._priimaryDimensionDecimalPlaces = priimaryDimensionDecimalPlaces;
        }

        public void CreateTableLeaderNotes()
        {
            // Header and cell clones all start from the template's TempPositionF, so every column
            // begins at the table corner until CreateTableLine offsets it.
            LeftTopX = _TextNote.TempPositionF.X;
            LeftTopY = _TextNote.TempPositionF.Y;

            // Set on the template before cloning so each header clone has a Rows list for
            // GetNotesData to fill. MiddleCenter makes the computed centres serve as the note
            // anchors.
            _TextNote.Rows = new List<CoordViewLable>();
            _TextNote.AlignmentPosition = AlignmentPositionNX.MiddleCenter;
            int CoordValueWidth = 12;
            List<CoordViewLable> labelList = new List<CoordViewLable>();

            // Column order and widths fix the layout: 6, 10, 12, 12, 12, 8, 12, 12 and 12, for a
            // table 96 wide. Only the direction column is flagged to draw symbols.
            var idLabel = _TextNote.Clone("ID", 6);
            var typeLabel = _TextNote.Clone("Type", 10);
            var xLabel = _TextNote.Clone("X", CoordValueWidth);
            var yLabel = _TextNote.Clone("Y", CoordValueWidth);
            var zLabel = _TextNote.Clone("Z", CoordValueWidth);
            var directionLabel = _TextNote.Clone(ElectrodeDrawingRes.Direction, 8, true);
            var topLabel = _TextNote.Clone("TopZ", CoordValueWidth);
            var chamferLabel = _TextNote.Clone(ElectrodeDrawingRes.Chamfer, 12);
            var angleLabel = _TextNote.Clone(ElectrodeDrawingRes.Angle, 12);

            // Fills each column's Rows with one cell per table row, so all columns have the same
            // number of cells.
            GetNotesData(idLabel, typeLabel, xLabel, yLabel,
                zLabel, directionLabel, topLabel, chamferLabel, angleLabel);

            labelList.AddRange(new CoordViewLable[] { idLabel, typeLabel, xLabel, yLabel, zLabel,
                      directionLabel, topLabel, chamferLabel,angleLabel});

            // A header name of exactly two characters switches that header to the chinesef font.
            if (directionLabel.Name.Length == 2)
                directionLabel.FontName = "chinesef";
            if (angleLabel.Name.Length == 2)
                angleLabel.FontName = "chinesef";
            if (chamferLabel.Name.Length == 2)
                chamferLabel.FontName = "chinesef";

            // Row count is the data rows plus one for the header.
            CreateTableLine(labelList.ToArray(), idLabel.Rows.Count + 1 );
            CreateListNode(labelList.ToArray());
        }

        /// <summary>
        /// Builds the cells row by row: a coordinate with a StartCenter adds a start row and then
        /// an end row, and one without adds only the end row. A working copy of each header is
        /// edited and then cloned into Rows, so each cell is its own snapshot. Settings made on a
        /// working copy, such as the chinesef font, stay on it for later rows.
        /// </summary>
        private void GetNotesData(CoordViewLable idLabel, CoordViewLable typeLabel,
            CoordViewLable xLabel, CoordViewLable yLabel, CoordViewLable zLabel,
            CoordViewLable directionLabel, CoordViewLable topLabel, CoordViewLable chamferLabel,
            CoordViewLable angleLabel)
        {
            int k = _priimaryDimensionDecimalPlaces;
            // Example: 2 places gives "f2", so 12.3456 prints as 12.35; 0 keeps "f3".
            string format = "f3";
            if (k > 0)
                format = string.Format("f{0}", k);

            var idLabel_2 = idLabel.Clone();
            var typeLabel_2 = typeLabel.Clone();
            var xLabel_2 = xLabel.Clone();
            var yLabel_2 = yLabel.Clone();
            var zLabel_2 = zLabel.Clone();
            var directionLabel_2 = directionLabel.Clone();
            var topLabel_2 = topLabel.Clone();
            var angleLabel_2 = angleLabel.Clone();
            var chamferLabel_2 = chamferLabel.Clone();

            foreach (var coordinate in _ElectrodeCoordinates)
            {
                if (coordinate.StartCenter != null)
                {
                    // Start row: the type text is the start-point resource, the coordinates come
                    // from StartCenter and the TopZ cell stays empty.
                    idLabel_2.Name = coordinate.ChamferNoteName;
                    idLabel.Rows.Add(idLabel_2.Clone());
                    typeLabel_2.Name = ToolsRes.Start_Point;
                    if (typeLabel_2.Name.Length == 2)
                    {
                        typeLabel_2.FontName = "chinesef";
                        typeLabel_2.GeneralTextAspectRatio = 1;
                    }
                    typeLabel.Rows.Add(typeLabel_2.Clone());
                    xLabel_2.Name = coordinate.StartCenter.WcsPoint[0].ToString(format);
                    xLabel.Rows.Add(xLabel_2.Clone());
                    yLabel_2.Name = coordinate.StartCenter.WcsPoint[1].ToString(format);
                    yLabel.Rows.Add(yLabel_2.Clone());
                    zLabel_2.Name = coordinate.StartCenter.WcsPoint[2].ToString(format);
                    zLabel.Rows.Add(zLabel_2.Clone());
                    directionLabel_2.ChamferDirection = coordinate.ChamferDirectionEnum;
                    directionLabel.Rows.Add(directionLabel_2.Clone());
                    topLabel_2.Name = "";
                    topLabel.Rows.Add(topLabel_2.Clone());
                    // A negative angle leaves the cell blank; otherwise the angle is rounded to
                    // three decimals and followed by the <$s> text.
                    if (coordinate.Angle >= 0)
                    {
                        angleLabel_2.Name = string.Format("{0}<$s>", Math.Round(coordinate.Angle, 3).ToString());
                    }
                    else
                        angleLabel_2.Name = string.Empty;
                    angleLabel.Rows.Add(angleLabel_2.Clone());

                    chamferLabel_2.Name = coordinate.ChamferDirectionName;
                    if (chamferLabel_2.Name.Length == 2)
                        chamferLabel_2.FontName = "chinesef";
                    chamferLabel.Rows.Add(chamferLabel_2.Clone());
                    // Prepares the type text for the end row that follows.
                    typeLabel_2.Name = ToolsRes.End_Point;
                }
                else
                {
                    // Rows without a start centre have no type text.
                    typeLabel_2.Name = "";
                }

                // End row, written for every coordinate. EndCenter is read without a null check,
                // so it must be set.
                idLabel_2.Name = coordinate.ChamferNoteName;
                idLabel.Rows.Add(idLabel_2.Clone());
                if (typeLabel_2.Name.Length == 2)
                {
                    typeLabel_2.FontName = "chinesef";
                    typeLabel_2.GeneralTextAspectRatio = 1;
                }
                typeLabel.Rows.Add(typeLabel_2.Clone());
                xLabel_2.Name = coordinate.EndCenter.WcsPoint[0].ToString(format);
                xLabel.Rows.Add(xLabel_2.Clone());
                yLabel_2.Name = coordinate.EndCenter.WcsPoint[1].ToString(format);
                yLabel.Rows.Add(yLabel_2.Clone());
                zLabel_2.Name = coordinate.EndCenter.WcsPoint[2].ToString(format);
                zLabel.Rows.Add(zLabel_2.Clone());
                directionLabel_2.ChamferDirection = coordinate.ChamferDirectionEnum;
                directionLabel.Rows.Add(directionLabel_2.Clone());
                // TopZ appears only on single-row entries, as the negated WcsMaxZ of the parent
                // sheet's electrode view box; for example, 25.5 with "f3" gives -25.500.
                if (coordinate.StartCenter == null)
                {
                    topLabel_2.Name = (-coordinate.ParentSheetData.ElectrodeViewBox.WcsMaxZ).ToString(format);
                }
                else
                {
                    topLabel_2.Name ="";
                }
                topLabel.Rows.Add(topLabel_2.Clone());
                if (coordinate.Angle >= 0)
                {
                    angleLabel_2.Name = string.Format("{0}<$s>", Math.Round(coordinate.Angle, 3).ToString());
                }
                else
                {
                    angleLabel_2.Name = string.Empty;
                }
                angleLabel.Rows.Add(angleLabel_2.Clone());

                chamferLabel_2.Name = coordinate.ChamferDirectionName;
                if (chamferLabel_2.Name.Length == 2)
                    chamferLabel_2.FontName = "chinesef";
                chamferLabel.Rows.Add(chamferLabel_2.Clone());
            }
        }

        /// <summary>
        /// Header or cell label with table fields. Rows holds a header's cells and ColunmWidth its
        /// column width. IsChamferDirection marks cells drawn as a chamfer symbol, TempPositionF is
        /// the working position, and ChamferDirection chooses the symbol's corners.
        /// </summary>
        [Serializable]
        private class CoordViewLable : ViewLable
        {
            public List<CoordViewLable> Rows { get; set; }

            public double ColunmWidth { get; set; }

            public bool IsChamferDirection { get; set; }

            public PointF TempPositionF { get; set; }

            public ChamferDirectionType ChamferDirection { get; set; } = ChamferDirectionType.LeftBottom;

            public CoordViewLable Clone()
            {
                var clone = CloneTool.ToClone(this);
                return clone;
            }

            /// <summary>
            /// Each overload clones through CloneTool.ToClone and then sets the given fields on the
            /// copy only.
            /// </summary>
            public CoordViewLable Clone(string name, double colunmWidth)
            {
                var clone = CloneTool.ToClone(this);
                clone.Name = name;
                clone.ColunmWidth = colunmWidth;
                return clone;
            }

            public CoordViewLable Clone(string name, double colunmWidth, bool isChamferDirection)
            {
                var clone = CloneTool.ToClone(this);
                clone.Name = name;
                clone.ColunmWidth = colunmWidth;
                clone.IsChamferDirection = isChamferDirection;
                return clone;
            }

        }

        /// <summary>
        /// Draws the left edge, a vertical line at the right of each column and a horizontal line
        /// under each row, setting each header's centre as it goes. Example: corner (100,200) puts
        /// the ID header at (103,197) and the type header at (111,197).
        /// </summary>
        private void CreateTableLine(CoordViewLable[] columLabels, int RowCount)
        {
            if (columLabels == null || columLabels.Length == 0)
                return;
            Point3d StartPoint;
            StartPoint = new Point3d();
            Point3d EndPoint;
            EndPoint = new Point3d();
            //纵轴点
            StartPoint.X = LeftTopX;
            StartPoint.Y = LeftTopY;
            EndPoint.X = LeftTopX;
            // The left edge spans all rows, running RowCount × 6 down from the top.
            EndPoint.Y = LeftTopY - RowCount * RowHeight;
            CreateLine(StartPoint, EndPoint);
            //列数
            double width = 0;
            foreach (var column in columLabels)
            {
                StartPoint.X += column.ColunmWidth;
                EndPoint.X += column.ColunmWidth;

                // width is the sum of the earlier columns, so this X is the column's centre; Y − 3
                // is the middle of the header row.
                column.TempPositionF = new PointF(
                    (float)(column.TempPositionF.X + width + column.ColunmWidth / 2),
                    column.TempPositionF.Y - 3);

                column.LabelPositionX = column.TempPositionF.X;
                column.LabelPositionY = column.TempPositionF.Y;
                CreateLine(StartPoint, EndPoint);
                width += column.ColunmWidth;
            }

            //横轴点
            StartPoint.X = LeftTopX;
            // Horizontal lines span the full width summed in the loop above.
            EndPoint.X = LeftTopX + width;
            //行数
            for (int i = 1; i <= RowCount; i++)
            {
                // Line i sits at the bottom of row i, from i = 1 under the header to i = RowCount
                // at the table bottom.
                StartPoint.Y = LeftTopY - i * RowHeight;
                EndPoint.Y = LeftTopY - i * RowHeight;
                CreateLine(StartPoint, EndPoint);
            }
        }

        /// <summary>
        /// Adds each header note, then places its cells straight below the header centre, one row
        /// height apart, so the n-th cell of every column shares a row.
        /// </summary>
        private void CreateListNode(CoordViewLable[] columLabels)
        {
            if (columLabels == null || columLabels.Length == 0)
                return;
            foreach (var column in columLabels)
            {
                // The direction column's header also goes out as a text note; only its cells
                // become symbols.
                if (!string.IsNullOrEmpty(column.Name))
                    DimensionHelper.AddNoteByObject(column, null);
                int i = 1;//表头不加
                foreach (var tn in column.Rows)
                {
                    // Example: an ID header at (103,197) puts its first cell at (103,191) and its
                    // second at (103,185).
                    tn.TempPositionF = new System.Drawing.PointF(column.TempPositionF.X,
                        (float)(column.TempPositionF.Y - i * RowHeight));
                    tn.LabelPositionX = tn.TempPositionF.X;
                    tn.LabelPositionY = tn.TempPositionF.Y;
                    if (column.Name == ElectrodeDrawingRes.Angle)
                    {
                        // For angle cells only the note anchor moves 1.5 to the right;
                        // TempPositionF keeps the centre.
                        tn.LabelPositionX += 1.5;
                    }
                    i++;

                    CreateTextNoteAndChamferSym(tn);
                }
            }
        }

        /// <summary>
        /// 创建长方形
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void CreateRectangle(double x, double y)
        {
            Point3d StartPoint;
            StartPoint = new Point3d();
            Point3d EndPoint;
            EndPoint = new Point3d();

            //1行
            StartPoint.X = x;
            StartPoint.Y = y;
            EndPoint.X = StartPoint.X + NotesBlockWidth;
            EndPoint.Y = StartPoint.Y;
            CreateLine(StartPoint, EndPoint);

            //2行
            StartPoint.Y -= RowHeight;
            EndPoint.Y = StartPoint.Y;
            CreateLine(StartPoint, EndPoint);

            //3行
            StartPoint.Y -= NotesBlockHeight - RowHeight;
            EndPoint.Y = StartPoint.Y;
            CreateLine(StartPoint, EndPoint);

            //第1列
            StartPoint.Y += NotesBlockHeight;
            EndPoint.X = StartPoint.X;
            CreateLine(StartPoint, EndPoint);

            //第2列
            StartPoint.X += 20;
            EndPoint.X = StartPoint.X;
            CreateLine(StartPoint, EndPoint);

            //第3列
            StartPoint.X += 8;
            EndPoint.X = StartPoint.X;
            CreateLine(StartPoint, EndPoint);

            //单独边框
            StartPoint.X -= 22;
            // StartPoint is now at x + 28 − 22 = x + 6, and the end is raised to y − 6, so this
            // divider spans the top row only.
            EndPoint.X = StartPoint.X;
            EndPoint.Y += NotesBlockHeight - RowHeight;
            CreateLine(StartPoint, EndPoint);

        }


        private void CreateTextNoteAndChamferSym(CoordViewLable tn)
        {
            // Text cells with an empty name are skipped, which leaves blank cells such as the
            // start row's TopZ.
            if (!tn.IsChamferDirection)
            {
                if (!string.IsNullOrEmpty(tn.Name))
                    DimensionHelper.AddNoteByObject(tn, null);
            }
            else
            {
                // The symbol is centred on the cell centre with the default 4 × 4 size and chamfer
                // 1, inside the 8 × 6 direction cell.
                Point3d PositionPoint = new Point3d(tn.TempPositionF.X, tn.TempPositionF.Y, 0);
                var rectangle = new DrawingRectangleChamfer(tn.ChamferDirection,
                     PositionPoint);
                rectangle.Draw();
            }
        }

        private void CreateLine(Point3d StartPoint, Point3d EndPoint)
        {
            NXOpen.Part workPart = Session.GetSession().Parts.Work;
            NXOpen.Line Line2;
            Line2 = workPart.Curves.CreateLine(StartPoint, EndPoint);

            // Grid lines get width One; the chamfer symbols drawn by DrawingRectangleChamfer do
            // not set a width.
            Line2.LineWidth = DisplayableObject.ObjectWidth.One;
            Line2.RedisplayObject();

        }
    }
}
