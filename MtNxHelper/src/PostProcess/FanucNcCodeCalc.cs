/*
 * Scans an NC program text file line by line to find Z extents per tool. FanucNcCodeCalc handles
 * absolute programs and IncreaseCodeCalc incremental ones; both fill the ToolDepths list, CurDepth
 * and the Z fields of the NcCodeCalc base. Each Calc opens the file, passes every line to private
 * helpers in a fixed order, and closes the reader in a finally block. A program that looks like
 * the other kind empties ToolDepths and clears the matching IsFanucG90 or IsFanucG91 flag. For the
 * absolute scanner that is an INCREMENTAL mark or BEGIN PGM; for the incremental one it is a T
 * word or BEGIN PGM.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// Absolute-coordinate scanner: CalcZAxis gathers the overall Max_z/Min_z, and CalcToolZMin
    /// gathers CutMaxZ/CutMinZ for each tool record.
    /// </summary>
    public class FanucNcCodeCalc : NcCodeCalc
    {
        public FanucNcCodeCalc(string fileName, bool singleTool, int toolid) : base(fileName, singleTool, toolid)
        {

        }

        public override void Calc()
        {
            if (!File.Exists(FileName))
                return;
            // In single-tool mode the one record exists before any line is read, because
            // CalcToolZMin never opens records then. A ToolId of 0 leaves the record's default
            // tool number.
            if (SingleTool)
            {
                CurDepth = new NcProgramDepthData();
                if (ToolId != 0)
                    CurDepth.ToolNumber = ToolId;
                ToolDepths.Add(CurDepth);
            }

            var fileInfo = new FileInfo(FileName);
            string oneNcLine;
            StreamReader sr = fileInfo.OpenText();
            try
            {
                while ((oneNcLine = sr.ReadLine()) != null)
                {
                    // Lines holding // are skipped before any other test, so they can neither stop
                    // the scan nor set flags.
                    if (oneNcLine == null || string.IsNullOrEmpty(oneNcLine) || oneNcLine.Contains("//"))
                        continue;
                    // An INCREMENTAL mark (any case) or BEGIN PGM means the file is not an
                    // absolute program, so the results gathered so far are dropped.
                    if (oneNcLine.ToUpper().Contains("INCREMENTAL") || Regex.IsMatch(oneNcLine, "BEGIN PGM"))
                    {
                        ToolDepths.Clear();
                        IsFanucG90 = false;
                        break;
                    }
                    // CalcZAxis runs first so that IsNoneM6, set by a ROEDERS, MACOOR or G71 line,
                    // already holds when CalcToolZMin tests that same line for a tool change.
                    CalcZAxis(oneNcLine);
                    CalcToolZMin(oneNcLine);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                sr.Close();
            }
        }

        /// <summary>
        /// 获取NC代码中的几个跟Z轴有关的值，最大值，最小值以及最小的刀具路径
        /// </summary>
        /// <param name="Line"></param>
        private void CalcZAxis(string Line)
        {
            // This test also sees the lines skipped just below, so a parenthesised header naming
            // the machine still switches tool changes to T words without M6.
            if (Line.ToUpper().Contains("ROEDERS") || Line.ToUpper().Contains("MACOOR") || Regex.IsMatch(Line, "G71"))
                IsNoneM6 = true;
            // Lines holding (, % or ; are treated as comments or markers and add no Z value.
            if (Regex.IsMatch(Line, @"\(|%|;"))
            {
            }
            else
            {
                if (Line.ToUpper().Contains("ROEDERS") || Line.ToUpper().Contains("MACOOR") || Regex.IsMatch(Line, "G71"))
                    IsNoneM6 = true;

                // The pattern matches any line containing G0, G01 included. A pending rapid Z in
                // Temp_z is folded into Max_z/Min_z only here, when the next such line arrives.
                if (Regex.IsMatch(Line, @"G00\s|G0\s|G00|G0"))
                {
                    G0Start = true;
                    if (IsZTempAxis)
                    {
                        IsZTempAxis = false;
                        if (IsZAxisStart)
                        {
                            Max_z = Temp_z;
                            Min_z = Temp_z;
                            IsZAxisStart = false;
                        }
                        Max_z = Math.Max(Max_z, Temp_z);
                        Min_z = Math.Min(Min_z, Temp_z);
                    }
                }
                // This is tested after the G0 pattern so that a G01 line, which also matched
                // above, ends in feed mode.
                if (Regex.IsMatch(Line, @"G01\s|G1\s|G01|G1"))
                {
                    G0Start = false;
                }
                // Feed-mode Z words go straight into the extents, except on G91 lines. The first
                // one seeds both Max_z and Min_z, and a Z that fails to parse counts as 0.
                if (!G0Start)
                {
                    if (Regex.IsMatch(Line, @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)") && !Regex.IsMatch(Line, "G91"))
                    {
                        decimal t = new decimal();
                        try
                        {
                            t = decimal.Parse(Regex.Match(Line, @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)").Result("${pro}"));
                        }
                        catch (Exception ex)
                        {
                        }

                        if (IsZAxisStart)
                        {
                            Max_z = (float)t;
                            Min_z = (float)t;
                            IsZAxisStart = false;
                        }


                        Max_z = Math.Max(Max_z, (float)t);
                        Min_z = Math.Min(Min_z, (float)t);
                    }
                }
                else
                {
                    // In rapid mode the Z is only held as pending. G0 Z50. followed by G0 X1 adds
                    // 50 to the extents. G0 Z50. followed by G1 Z-2. drops 50 and records only -2,
                    // since the G1 line holds no G0.
                    if (Regex.IsMatch(Line, @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)"))
                    {
                        decimal t = new decimal();
                        try
                        {
                            t = decimal.Parse(Regex.Match(Line, @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)").Result("${pro}"));
                        }
                        catch (Exception ex)
                        {
                        }
                        Temp_z = (float)t;
                        IsZTempAxis = true;
                    }
                }
            }

        }

        /// <summary>
        /// 获取工作过的刀具的最小Z轴位置
        /// </summary>
        /// <param name="Line"></param>
        private void CalcToolZMin(string Line)
        {
            if (Regex.IsMatch(Line, @"\(|%|;"))
            {

            }
            else
            {
                //当碰到换刀指令说明现在进入下把刀具了。
                if (Regex.IsMatch(Line, @"(?<pro>T\d+)") && (Regex.IsMatch(Line, @"M06|M6|m06|m6") || (IsNoneM6)) && !SingleTool)
                {
                    // A T word counts as a tool change only together with M6, or on any line once
                    // IsNoneM6 is set. Each change opens a new record, so T12 M6 gives ToolNumber
                    // 12.
                    var toolNumber = Regex.Match(Line, @"(?<pro>T\d+)").Result("${pro}");
                    CurDepth = new NcProgramDepthData();
                    CurDepth.ToolNumber = int.Parse(toolNumber.Replace("T", ""));
                    ToolDepths.Add(CurDepth);
                }
                //没碰到换刀指令的时候依旧用上一把的。
                if (CurDepth != null)
                {
                    // Drill-cycle codes, or Q200 on a machine without M6, mark the current tool as
                    // hole working. Before the first tool change CurDepth is null, so this whole
                    // block is skipped.
                    if (Regex.IsMatch(Line, @"G81") || Regex.IsMatch(Line, @"G83") || Regex.IsMatch(Line, @"G810") || Regex.IsMatch(Line, @"G811"))
                    {
                        CurDepth.HoleWorking = true;
                    }

                    if (IsNoneM6 && Regex.IsMatch(Line, "Q200"))
                    {
                        CurDepth.HoleWorking = true;
                    }
                    // When Q201 and Q203 share a line, their sum is one depth for the tool:
                    // Q201=-10 with Q203=+2 gives -8. The first depth or Z seen for a record seeds
                    // both CutMaxZ and CutMinZ through FirstData.
                    if (Regex.IsMatch(Line, @"Q201=(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)") && Regex.IsMatch(Line, @"Q203=(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)"))
                    {
                        var r_depth = decimal.Parse(Regex.Match(Line, @"Q201=(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)").Result("${pro}"));
                        var a_depth = decimal.Parse(Regex.Match(Line, @"Q203=(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)").Result("${pro}"));
                        var pp = r_depth + a_depth;

                        if (CurDepth.FirstData)
                        {
                            CurDepth.FirstData = false;
                            CurDepth.CutMaxZ = (double)pp;
                            CurDepth.CutMinZ = (double)pp;
                        }
                        else
                        {
                            CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, (double)pp);
                            CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, (double)pp);
                        }
                    }
                    // Every Z word of the current tool, rapid or feed, widens its CutMaxZ/CutMinZ
                    // range; lines with G91 are left out.
                    if (Regex.IsMatch(Line, @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)") && !Regex.IsMatch(Line, "G91"))
                    {
                        decimal t = new decimal();
                        try
                        {
                            t = decimal.Parse(Regex.Match(Line, @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)").Result("${pro}"));
                        }
                        catch (Exception ex)
                        {
                        }

                        if (CurDepth.FirstData)
                        {
                            CurDepth.FirstData = false;
                            CurDepth.CutMaxZ = (double)t;
                            CurDepth.CutMinZ = (double)t;
                        }
                        else
                        {
                            CurDepth.CutMaxZ = Math.Max(CurDepth.CutMaxZ, (double)t);
                            CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, (double)t);
                        }
                    }
                }
            }

        }

    }
    /// <summary>
    /// Incremental-coordinate scanner: it keeps one record for the whole program, and depth comes
    /// from summing the Z steps made after each rapid move.
    /// </summary>
    public class IncreaseCodeCalc : NcCodeCalc
    {
        private bool IsINCREMENTAL { get; set; } = false;

        public IncreaseCodeCalc(string fileName, bool singleTool, int toolid) : base(fileName, singleTool, toolid)
        {

        }

        public override void Calc()
        {
            if (!File.Exists(FileName))
                return;
            // A single record is opened before reading, since a T word here stops the scan rather
            // than starting a tool.
            CurDepth = new NcProgramDepthData();
            ToolDepths.Add(CurDepth);
            var fileInfo = new FileInfo(FileName);
            string oneNcLine;
            StreamReader sr = fileInfo.OpenText();
            try
            {
                while ((oneNcLine = sr.ReadLine()) != null)
                {
                    if (oneNcLine == null || string.IsNullOrEmpty(oneNcLine))
                        continue;
                    // The mark is checked before CalcToolZMin's comment filter, so a comment line
                    // carrying INCREMENTAL still counts. Lines with // are not skipped in this
                    // scanner.
                    if (!IsINCREMENTAL && oneNcLine.ToUpper().Contains("INCREMENTAL"))
                    {
                        IsINCREMENTAL = true;
                    }
                    // A T word or BEGIN PGM means the program is not a plain incremental one, so
                    // the results are dropped and IsFanucG91 is cleared.
                    if (Regex.IsMatch(oneNcLine, @"(?<pro>T\d+)") || Regex.IsMatch(oneNcLine, "BEGIN PGM"))
                    {
                        ToolDepths.Clear();
                        IsFanucG91 = false;
                        break;
                    }
                    CalcToolZMin(oneNcLine);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                sr.Close();
            }

            // A file that reaches its end without any INCREMENTAL mark yields no records either.
            if (!IsINCREMENTAL)
            {
                ToolDepths.Clear();
            }

        }

        /// <summary>
        /// 获取工作过的刀具的最小Z轴位置
        /// </summary>
        /// <param name="Line"></param>
        private void CalcToolZMin(string Line)
        {
            if (Regex.IsMatch(Line, @"\(|%|;"))
            {

            }
            else
            {

                if (Regex.IsMatch(Line, @"G00?(?!\d)"))
                {
                    // A rapid move resets the running Z to 0, so depth is measured from the last
                    // rapid position. The G0 pattern does not match G01.
                    Temp_z = 0;
                }
                //没碰到换刀指令的时候依旧用上一把的。
                if (Regex.IsMatch(Line, @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)"))
                {
                    double t = 0;
                    try
                    {
                        t = double.Parse(Regex.Match(Line, @"Z(?<pro>((-?|\+?|-.?|\+.?|.?)\d+)(\.\d+)?)").Result("${pro}"));
                    }
                    catch (Exception ex)
                    {
                    }
                    // Z steps add up from the last rapid reset: G0, then Z-1., then Z-2. gives
                    // Temp_z -1 and then -3. CutMinZ keeps the lowest value reached, and Min_z
                    // takes that same value. A Z that fails to parse adds 0.
                    Temp_z += t;
                    CurDepth.CutMinZ = Math.Min(CurDepth.CutMinZ, Temp_z);
                    Min_z = Math.Min(CurDepth.CutMinZ, Temp_z);
                }
            }
        }
    }
}
