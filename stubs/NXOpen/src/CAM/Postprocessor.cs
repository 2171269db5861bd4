// Stand-in for the NX host API (NXOpen.CAM): the tool path of an operation, computed from the part's
// box bodies and the operation's values, and the post-processor that writes it as Fanuc-like G-code
// in absolute coordinates of the operation's machine coordinate system.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NXOpen.StandIn;

namespace NXOpen.CAM
{
    /// <summary>One move of a tool path (MCS coordinates).</summary>
    public struct StandInMove
    {
        public bool Rapid;
        public Point3d To;
    }

    /// <summary>The tool path of an operation. Levels run from the blank's top (highest Z of the blank
    /// bodies, in the MCS) down to the floor: top - CutDepth when DepthType is 1 or 4 and CutDepth is set,
    /// else the part's lowest Z + FloorStock (PartStock when FloorSameAsPart is set); DepthPerCut, when set,
    /// adds a level every DepthPerCut. A mill runs round the part's box, offset by its radius + PartStock, at
    /// each level; a hole making tool plunges once at the box centre. Rapids go to top + Clearance (10 unless set).</summary>
    public sealed class StandInToolpath
    {
        public Tool Tool;
        public double Diameter;
        public int ToolNumber;
        public int AdjustRegister;
        public double ToolLength;
        public double FluteLength;
        public double SpindleRpm;
        public double FeedCut;
        public double Top;
        public double Floor;
        public double ClearZ;
        public List<double> Levels = new List<double>();
        public List<StandInMove> Moves = new List<StandInMove>();

        /// <summary>Lowest and highest Z of the cutting moves.</summary>
        public double MinZ => Moves.Where(m => !m.Rapid).Select(m => m.To.Z).DefaultIfEmpty(0).Min();

        public double MaxZ => Moves.Where(m => !m.Rapid).Select(m => m.To.Z).DefaultIfEmpty(0).Max();

        /// <summary>Length of the cutting moves.</summary>
        public double CutLength { get; private set; }

        /// <summary>Cutting time in minutes: cut length over the cut feed (0 without a feed).</summary>
        public double Minutes => FeedCut > 0 ? CutLength / FeedCut : 0;

        public static StandInToolpath Compute(Operation op)
        {
            var path = new StandInToolpath { Tool = op.GetParent(CAMSetup.View.MachineTool) as Tool };
            path.Diameter = op.StandInDouble("TlDiameter");
            path.ToolNumber = (int)op.StandInDouble("TlNumber");
            path.AdjustRegister = (int)op.StandInDouble("TlAdjReg");
            path.ToolLength = op.StandInDouble("TlHeight");
            path.FluteLength = op.StandInDouble("TlFluteLn");
            path.SpindleRpm = op.StandInDouble("SpindleRpm");
            path.FeedCut = op.StandInDouble("FeedCut");

            OrientGeometry mcs = null;
            FeatureGeometry workpiece = null;
            for (var g = op.GetParent(CAMSetup.View.Geometry); g != null; g = g.StandInParent)
            {
                mcs = mcs ?? g as OrientGeometry;
                workpiece = workpiece ?? g as FeatureGeometry;
            }

            var origin = mcs?.StandInOrigin ?? new Point3d();
            var matrix = mcs?.StandInMatrix ?? Matrix3x3.StandInIdentity;
            List<Body> partBodies = workpiece != null && workpiece.StandInPartBodies.Count > 0
                ? workpiece.StandInPartBodies.Where(b => !b.StandInDeleted).ToList()
                : Model.ObjectsOf<Body>(op.OwningPart).Where(b => !b.IsBlanked).ToList();
            List<Body> blankBodies = workpiece != null && workpiece.StandInBlankBodies.Count > 0
                ? workpiece.StandInBlankBodies.Where(b => !b.StandInDeleted).ToList()
                : partBodies;
            Box(partBodies, origin, matrix, out var partMin, out var partMax);
            Box(blankBodies, origin, matrix, out var blankMin, out var blankMax);

            double partStock = op.StandInDouble("PartStock");
            double floorStock = op.StandInDouble("FloorSameAsPart") != 0 ? partStock : op.StandInDouble("FloorStock");
            int depthType = (int)op.StandInDouble("DepthType");
            double cutDepth = op.StandInDouble("CutDepth");
            double clearance = op.StandInValue("Clearance") != null ? op.StandInDouble("Clearance") : 10;
            double step = op.StandInDouble("DepthPerCut");

            path.Top = blankMax.Z;
            path.Floor = (depthType == 1 || depthType == 4) && cutDepth > 0 ? path.Top - cutDepth : partMin.Z + floorStock;
            path.ClearZ = Math.Max(path.Top, path.Floor) + clearance;
            bool drill = path.Tool != null && path.Tool.StandInIsDrill;
            if (step > 0 && !drill)
            {
                for (double z = path.Top - step; z > path.Floor + 1e-6; z -= step)
                {
                    path.Levels.Add(z);
                }
            }

            path.Levels.Add(path.Floor);

            if (drill)
            {
                var c = new Point3d((partMin.X + partMax.X) / 2, (partMin.Y + partMax.Y) / 2, path.ClearZ);
                path.Rapid(c);
                path.Cut(Vec.Set(c, 2, path.Floor));
                path.Rapid(c);
                return path;
            }

            double off = path.Diameter / 2 + partStock;
            var corners = new[]
            {
                new Point3d(partMin.X - off, partMin.Y - off, 0), new Point3d(partMax.X + off, partMin.Y - off, 0),
                new Point3d(partMax.X + off, partMax.Y + off, 0), new Point3d(partMin.X - off, partMax.Y + off, 0)
            };
            path.Rapid(Vec.Set(corners[0], 2, path.ClearZ));
            foreach (double z in path.Levels)
            {
                path.Cut(Vec.Set(corners[0], 2, z));
                foreach (var corner in corners.Skip(1).Concat(corners.Take(1)))
                {
                    path.Cut(Vec.Set(corner, 2, z));
                }
            }

            path.Rapid(Vec.Set(corners[0], 2, path.ClearZ));
            return path;
        }

        private void Rapid(Point3d to)
        {
            Moves.Add(new StandInMove { Rapid = true, To = to });
        }

        private void Cut(Point3d to)
        {
            CutLength += Moves.Count == 0 ? 0 : Vec.Distance(Moves[Moves.Count - 1].To, to);
            Moves.Add(new StandInMove { Rapid = false, To = to });
        }

        /// <summary>The box of the bodies in MCS coordinates (zero box when there are none).</summary>
        private static void Box(List<Body> bodies, Point3d origin, Matrix3x3 m, out Point3d min, out Point3d max)
        {
            min = new Point3d(double.MaxValue, double.MaxValue, double.MaxValue);
            max = new Point3d(double.MinValue, double.MinValue, double.MinValue);
            foreach (var body in bodies)
            {
                for (int i = 0; i < 8; i++)
                {
                    var p = new Point3d(
                        (i & 1) == 0 ? body.StandInMin.X : body.StandInMax.X,
                        (i & 2) == 0 ? body.StandInMin.Y : body.StandInMax.Y,
                        (i & 4) == 0 ? body.StandInMin.Z : body.StandInMax.Z);
                    var d = Vec.Sub(p, origin);
                    var q = new Point3d(
                        m.Xx * d.X + m.Xy * d.Y + m.Xz * d.Z,
                        m.Yx * d.X + m.Yy * d.Y + m.Yz * d.Z,
                        m.Zx * d.X + m.Zy * d.Y + m.Zz * d.Z);
                    min = Vec.Min(min, q);
                    max = Vec.Max(max, q);
                }
            }

            if (bodies.Count == 0)
            {
                min = max = new Point3d();
            }
        }
    }

    /// <summary>Writes the NC file of operations: one block per operation, a tool change (T.. M6, G43 H..)
    /// when the tool number changes, G0 rapids and G1 cuts with absolute X, Y, Z (G90), spindle speed and
    /// cut feed from the operation.</summary>
    public static class StandInPostprocessor
    {
        /// <summary>The operations of the given objects: an operation itself, a group's operations in its view.</summary>
        public static List<Operation> OperationsOf(IEnumerable<CAMObject> objects)
        {
            var list = new List<Operation>();
            foreach (var obj in objects.Where(o => o != null))
            {
                var ops = obj is Operation op ? new List<Operation> { op } : (obj as NCGroup)?.StandInOperations() ?? new List<Operation>();
                list.AddRange(ops.Where(o => !list.Contains(o)));
            }

            return list;
        }

        public static void Write(CAMObject[] objects, string machineType, string outputFile, CAMSetup.OutputUnits units)
        {
            var ops = OperationsOf(objects ?? new CAMObject[0]);
            if (ops.Count == 0)
            {
                return;
            }

            double scale = units == CAMSetup.OutputUnits.Inch ? 1 / 25.4 : 1;
            var sb = new StringBuilder();
            sb.AppendLine("%");
            sb.AppendLine("O0001");
            sb.AppendLine("(POST " + machineType + ")");
            sb.AppendLine("(PROGRAM " + string.Join(" ", objects.Where(o => o != null).Select(o => o.JournalIdentifier)) + ")");
            sb.AppendLine(units == CAMSetup.OutputUnits.Inch ? "G20" : "G21");
            sb.AppendLine("G90 G40 G49 G80");
            int currentTool = int.MinValue;
            foreach (var op in ops)
            {
                var path = StandInToolpath.Compute(op);
                sb.AppendLine("(OPERATION " + op.JournalIdentifier + " TOOL " + (path.Tool?.JournalIdentifier ?? "NONE") + " D" + Num(path.Diameter * scale) + ")");
                bool toolChange = path.ToolNumber != currentTool;
                if (toolChange)
                {
                    sb.AppendLine("T" + path.ToolNumber + " M6");
                    currentTool = path.ToolNumber;
                }

                bool? rapidMode = null;
                bool feedWritten = false;
                Point3d? last = null;
                for (int i = 0; i < path.Moves.Count; i++)
                {
                    var move = path.Moves[i];
                    var to = new Point3d(move.To.X * scale, move.To.Y * scale, move.To.Z * scale);
                    if (i == 0)
                    {
                        sb.AppendLine("G0 G90 G54 X" + Num(to.X) + " Y" + Num(to.Y) + (path.SpindleRpm > 0 ? " S" + Math.Round(path.SpindleRpm).ToString(CultureInfo.InvariantCulture) + " M3" : string.Empty));
                        sb.AppendLine((toolChange ? "G43 H" + path.AdjustRegister + " " : string.Empty) + "Z" + Num(to.Z));
                        rapidMode = true;
                        last = to;
                        continue;
                    }

                    var words = new List<string>();
                    if (Num(to.X) != Num(last.Value.X))
                    {
                        words.Add("X" + Num(to.X));
                    }

                    if (Num(to.Y) != Num(last.Value.Y))
                    {
                        words.Add("Y" + Num(to.Y));
                    }

                    if (Num(to.Z) != Num(last.Value.Z))
                    {
                        words.Add("Z" + Num(to.Z));
                    }

                    last = to;
                    if (words.Count == 0)
                    {
                        continue;
                    }

                    if (!move.Rapid && !feedWritten && path.FeedCut > 0)
                    {
                        words.Add("F" + Num(path.FeedCut * scale));
                        feedWritten = true;
                    }

                    if (rapidMode != move.Rapid)
                    {
                        words.Insert(0, move.Rapid ? "G0" : "G1");
                        rapidMode = move.Rapid;
                    }

                    sb.AppendLine(string.Join(" ", words));
                }
            }

            sb.AppendLine("M5");
            sb.AppendLine("M30");
            sb.AppendLine("%");
            var dir = Path.GetDirectoryName(Path.GetFullPath(outputFile));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }

            File.WriteAllText(outputFile, sb.ToString(), new UTF8Encoding(false));
        }

        private static string Num(double v)
        {
            v = Math.Round(v, 3);
            return (Math.Abs(v) < 0.0005 ? 0 : v).ToString("0.0##", CultureInfo.InvariantCulture);
        }
    }
}
