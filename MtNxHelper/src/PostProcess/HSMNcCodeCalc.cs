/*
 * Scans a text NC program line by line for the overall Z range and, per tool, the highest and
 * lowest Z depth. While IsHSM is false, Calc skips lines; a line containing BEGIN PGM sets it.
 * From then on, each non-empty line goes first to CalcZAxis, which widens the inherited Max_z and
 * Min_z, then to CalcToolZMin, which updates CurDepth, the current record in ToolDepths. In
 * single-tool mode one record is made before reading; otherwise each TOOL CALL line starts a new
 * record.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// HSM 加工程序计算
    /// </summary>
    public class HSMNcCodeCalc : NcCodeCalc
    {
        /// <summary>
        /// 是否是 HSM 程序
        /// </summary>
        public bool IsHSM { get; set; } = false;

        public HSMNcCodeCalc(string fileName, bool singleTool, int toolid) : base(fileName, singleTool, toolid)
        {
        }

        /// <summary>
        /// 计算加工程序
        /// </summary>
        public override void Calc()
        {
            if (!File.Exists(this.FileName))
            {
                return;
            }

            if (this.SingleTool)
            {
                this.CurDepth = new NcProgramDepthData();
                if (this.ToolId != 0)
                {
                    this.CurDepth.ToolNumber = this.ToolId;
                }
                this.ToolDepths.Add(this.CurDepth);
            }

            FileInfo fileInfo = new FileInfo(this.FileName);
            string line;
            using (StreamReader reader = fileInfo.OpenText())
            {
                try
                {
                    // An exception from any line ends the loop quietly; records and ranges
                    // gathered up to that line are kept.
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (string.IsNullOrEmpty(line))
                        {
                            continue;
                        }

                        // IsHSM is only set here and never cleared, so the BEGIN PGM line itself
                        // and every later line are processed.
                        if (Regex.IsMatch(line, HSMRegexs.BEGIN))
                        {
                            this.IsHSM = true;
                        }
                        if (!this.IsHSM)
                        {
                            continue;
                        }

                        CalcZAxis(line);
                        CalcToolZMin(line);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 计算 Z 轴的最大值和最小值
        /// </summary>
        private void CalcZAxis(string Line)
        {
            // The pattern matches "(", "%" or ";" anywhere in the line, so the whole line is
            // skipped, not only the text after the sign.
            if (Regex.IsMatch(Line, HSMRegexs.Start))
            {
                return;
            }

            // A Z value only counts after an L and at least one other character on the same line:
            // "L X+10 Z-5.5 FMAX" gives "-5.5".
            if (Regex.IsMatch(Line, HSMRegexs.Z))
            {
                decimal z = default(decimal);
                try
                {
                    // The "+" is removed before parsing, so "Z+12.5" yields 12.5; if parsing
                    // fails, z stays 0 and still enters the range.
                    z = decimal.Parse(Regex.Match(Line, HSMRegexs.Z).Result(HSMRegexs.Result).Replace("+", ""));
                }
                catch (Exception)
                {
                }
                // The first Z seeds the range, as the absolute reader does.
                if (this.IsZAxisStart)
                {
                    this.IsZAxisStart = false;
                    // Values pass through float, so Max_z and Min_z hold only single precision.
                    this.Max_z = this.Min_z = (double)(float)z;
                }
                this.Max_z = Math.Max(this.Max_z, (double)(float)z);
                this.Min_z = Math.Min(this.Min_z, (double)(float)z);
            }
        }

        /// <summary>
        /// 计算每把刀的切削深度
        /// </summary>
        private void CalcToolZMin(string Line)
        {
            if (Regex.IsMatch(Line, HSMRegexs.Start))
            {
                return;
            }

            // In single-tool mode tool calls are ignored and all values go to the record made in
            // Calc; "TOOL CALL 5 Z S8000" gives pro "5".
            if (Regex.IsMatch(Line, HSMRegexs.TOOL_CALL) && !this.SingleTool)
            {
                string tool = Regex.Match(Line, HSMRegexs.TOOL_CALL).Result(HSMRegexs.Result);
                this.CurDepth = new NcProgramDepthData();
                this.CurDepth.ToolNumber = int.Parse(tool.Replace("T", ""));
                this.ToolDepths.Add(this.CurDepth);
            }

            // Before the first TOOL CALL in multi-tool mode there is no record, so Z values there
            // only reach the overall range from CalcZAxis.
            if (this.CurDepth == null)
            {
                return;
            }

            //钻孔
            if (Regex.IsMatch(Line, "CYCL DEF") || Regex.IsMatch(Line, "Q200"))
            {
                this.CurDepth.HoleWorking = true;
            }

            // Both parameters must be on one line; "Q201=-10 Q203=+2" gives a depth of -8, which
            // is then treated like a Z value.
            if (Regex.IsMatch(Line, FanucRegexs.Q201) && Regex.IsMatch(Line, FanucRegexs.Q203))
            {
                double q201 = double.Parse(Regex.Match(Line, FanucRegexs.Q201).Result(FanucRegexs.Result));
                double q203 = double.Parse(Regex.Match(Line, FanucRegexs.Q203).Result(FanucRegexs.Result));
                double depth = q201 + q203;
                if (this.CurDepth.FirstData)
                {
                    this.CurDepth.FirstData = false;
                    this.CurDepth.CutMaxZ = depth;
                    this.CurDepth.CutMinZ = depth;
                }
                else
                {
                    this.CurDepth.CutMaxZ = Math.Max(this.CurDepth.CutMaxZ, depth);
                    this.CurDepth.CutMinZ = Math.Min(this.CurDepth.CutMinZ, depth);
                }
            }

            if (Regex.IsMatch(Line, HSMRegexs.Z))
            {
                double z = 0d;
                try
                {
                    z = double.Parse(Regex.Match(Line, HSMRegexs.Z).Result(HSMRegexs.Result).Replace("+", ""));
                }
                catch (Exception)
                {
                }
                // FirstData is shared with the Q201/Q203 path, so whichever value comes first
                // seeds CutMaxZ and CutMinZ.
                if (this.CurDepth.FirstData)
                {
                    this.CurDepth.FirstData = false;
                    this.CurDepth.CutMaxZ = z;
                    this.CurDepth.CutMinZ = z;
                }
                else
                {
                    this.CurDepth.CutMaxZ = Math.Max(this.CurDepth.CutMaxZ, z);
                    this.CurDepth.CutMinZ = Math.Min(this.CurDepth.CutMinZ, z);
                }
            }
        }
    }
}
