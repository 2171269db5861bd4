/*
 * Writes small NC programs to a temporary file and runs the NC readers on them, checking which
 * reader accepts each program and the Z range it reports. The constructor sets the thread culture
 * to invariant; Dispose restores the saved culture and deletes the file, so each test starts from
 * its own file and leaves the culture as it found it. Calc runs a reader's Calc and returns that
 * same reader, so its results can be read in one expression.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using MtNxHelper.PostProcess;
using Xunit;

namespace Tests.Cam
{
    /// <summary>
    /// The NC readers post processing tries in turn (absolute, then incremental, then HSM) on small
    /// programs; the culture is fixed, as the readers parse numbers with the current one.
    /// </summary>
    public sealed class NcParserTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the culture as it was
        /// before the switch to invariant.
        /// </summary>
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        private readonly string file = Path.GetTempFileName();

        public NcParserTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            File.Delete(file);
        }

        private T Calc<T>(T calc) where T : NcCodeCalc
        {
            calc.Calc();
            return calc;
        }

        [Fact]
        public void AbsoluteProgramSpansItsCutsAndApproachButNotTheFinalRetract()
        {
            File.WriteAllText(file, "%\nG90 G40 G49 G80\nT3 M6\nG0 G90 G54 X0 Y0 S8000 M3\nG43 H3 Z50.0\nG1 Z-4.5 F800\nX20.\nG0 Z100.\nM30\n");

            var calc = Calc(new FanucNcCodeCalc(file, true, 3));

            Assert.True(calc.IsFanucG90);
            // The highest Z is 50 from the G43 approach, not 100 from the G0 retract after the
            // cuts.
            Assert.Equal(50, calc.Max_z);
            Assert.Equal(-4.5, calc.Min_z);
        }

        [Fact]
        public void IncrementalProgramIsLeftToTheIncrementalReaderWhichAddsItsSteps()
        {
            File.WriteAllText(file, "(INCREMENTAL)\nG91\nG1 Z-4. F500\nZ-6.\nX10.\n");

            Assert.False(Calc(new FanucNcCodeCalc(file, true, 0)).IsFanucG90);
            var calc = Calc(new IncreaseCodeCalc(file, true, 0));

            Assert.True(calc.IsFanucG91);
            // The two Z steps add up: -4 + -6 = -10.
            Assert.Equal(-10, calc.Min_z);
        }

        [Fact]
        public void IncrementalProgramAddsTheStepsOfItsG01Lines()
        {
            File.WriteAllText(file, "(INCREMENTAL)\nG91\nG00 Z5.\nG01 Z-9. F500\nG01 Z-6.\n");

            // The running Z goes 0, then +5 to 5, -9 to -4, and -6 to -10, so the lowest Z is -10.
            Assert.Equal(-10, Calc(new IncreaseCodeCalc(file, true, 0)).Min_z);
        }

        [Fact]
        public void HsmProgramAboveZeroReportsItsOwnLowestZ()
        {
            File.WriteAllText(file, "0 BEGIN PGM E1 MM\n1 TOOL CALL 7 Z S9000\n2 L Z+50 R0 FMAX\n3 L X+10 Z+12.5 F800\n4 L Z+30 FMAX\n5 END PGM E1 MM\n");

            Assert.False(Calc(new FanucNcCodeCalc(file, true, 7)).IsFanucG90);
            // Neither the absolute nor the incremental reader accepts this program's line format.
            Assert.False(Calc(new IncreaseCodeCalc(file, true, 7)).IsFanucG91);
            var calc = Calc(new HSMNcCodeCalc(file, true, 7));

            Assert.Equal(50, calc.Max_z);
            // The lowest Z is 12.5, from the L X+10 Z+12.5 move, even though it lies above zero.
            Assert.Equal(12.5, calc.Min_z);
        }
    }
}
