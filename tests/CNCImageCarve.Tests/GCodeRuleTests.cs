/*
 * Checks how Form1 writes and saves G-code. Code runs generateGCode on a list of steps and hands
 * back its lines. Generated fills a form with ready-made hog, carve and profile text, as a
 * Generate run leaves it, so that saveGCode can be clicked with scripted answers. The ppICarver
 * tests feed that post-processor raw lines directly. Expected strings are written out in full, so
 * they pin the header, number format, origin shift, unit conversion and file split.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CNCHelper;
using Xunit;

namespace CNCImageCarve.Tests
{
    /// <summary>G-code writing and saving.</summary>
    public class GCodeRuleTests : FormTest
    {
        /// <summary>
        /// A 2 by 1 in job with a 0.25 depth and a 0.1 rapids height, the numbers the header and
        /// origin tests expect.
        /// </summary>
        static ProjectData Settings(int pp = 0, int axis = 0)
        {
            return new ProjectData { workWidth = 2, workHeight = 1, carveDepth = 0.25f, rapidsHeight = 0.1f, postProcessor = pp, cutAxis = axis, carveBit = new BitData() };
        }

        static string[] Code(Form1 f, ProjectData pd, List<Step> steps, int trialMax, out int lines)
        {
            R.Set(f, "currentSettings", pd);
            // a is kept so that its last slot, 0 going in, can be read back as the line count.
            // Splitting on '\n' leaves an empty last entry after the final newline, so the last
            // written line is at Length - 2.
            object[] a = { steps, new BitData(), false, trialMax, 0 };
            string s = R.Call(f, "generateGCode", a).ToString();
            lines = (int)a[4];
            return s.Split('\n');
        }

        [Fact]
        public void HeaderDescribesTheJobAndGoesAboveHome()
        {
            int n;
            string[] code = Code(Open(), Settings(), new List<Step>(), 1000, out n);
            Assert.Equal(new[]
            {
                "(Carving Dimensions: 0.25x2x1)", "(Carving Depth: 0.25)", "(Carve Direction: X Axis)",
                "(Bit: BallNose 0.125 speed: 40)", "(Bit Stepover: 0.02)", "G00 (rapids)", "G20 (inches)",
                "G17 (xy plane)", "G90 (absolute positioning)", "G40 (cancel cutter radius compensation)",
                "G49 (cancel tool length offset)", "G80 (cancel motion)", "G94 (units per minute)",
                "G97 S18000 (set spindle speed)", "M3 (turn on spindle CW)", "G00 Z0.1",
                "G00 X0 Y0 Z0.1 (rapids to a bit above home)", "",
            }, code);
        }

        [Theory]
        [InlineData("LowerLeft", 0, 0, "G01 X1.50000 Y0.25000 Z-0.10000")]
        [InlineData("Center", 0, 0, "G01 X0.50000 Y-0.25000 Z-0.10000")]
        [InlineData("LowerRight", 0, 0, "G01 X-0.50000 Y0.25000 Z-0.10000")]
        [InlineData("UpperLeft", 0, 0, "G01 X1.50000 Y-0.75000 Z-0.10000")]
        [InlineData("UpperRight", 0, 0, "G01 X-0.50000 Y-0.75000 Z-0.10000")]
        [InlineData("LowerLeft", 1, 0, "G01 X0.25000 Y1.50000 Z-0.10000")]
        [InlineData("UpperRight", 1, 0, "G01 X-0.75000 Y-0.50000 Z-0.10000")]
        // Post-processor 1 writes inch jobs in mm, without the header; the origin shift is in mm too.
        [InlineData("LowerLeft", 0, 1, "G01 X38.10000 Y6.35000 Z-2.54000")]
        [InlineData("Center", 0, 1, "G01 X12.70000 Y-6.35000 Z-2.54000")]
        public void StepIsWrittenFromTheOriginOnTheCutAxis(string origin, int axis, int pp, string line)
        {
            // The step is (1.5, 0.25) on a 2 by 1 in job. Center subtracts (1, 0.5), the right
            // origins subtract the 2 in width from X and the upper ones the 1 in height from Y, so
            // UpperRight gives (-0.5, -0.75). Cut axis 1 gives the same with X and Y swapped, and
            // post-processor 1 multiplies by 25.4, turning 1.5 into 38.1.
            Form1 f = Open();
            C<RadioButton>(f, "origin" + origin).Checked = true;
            int n;
            string[] code = Code(f, Settings(pp, axis), new List<Step> { new Step(1.5f, 0.25f, -0.1f) { preCode = "G01" } }, 1000, out n);
            Assert.Equal(pp == 1 ? "G00 Z2.54" : "G00 Z0.1", code[pp == 1 ? 0 : 15]);
            Assert.Equal(line, code[code.Length - 2]);
        }

        [Fact]
        public void ICarverKeepsWordOrderDropsOtherWordsAndWritesExtents()
        {
            // With millimetre bit units no inch question is asked. The first output line gives the
            // X, Y and Z minimum and maximum counted from 0, so X runs 0 to 2.25 though every X is
            // positive. Comment lines and parenthesised comments go, and so does S18000, while F
            // and M words stay. The packed G01X2.25Y3Z-0.2 is split into words, and each line ends
            // in a space.
            ProjectData pd = Settings();
            pd.carveBit.units = Units.Millimeter;
            string output = new ppICarver().Process(pd, string.Join("\n", "(job)", "G00 Z0.25 (up)", "G01 Y-0.5 X1.5 Z-0.1",
                "G97 S18000 (spindle)", "M3", "F40", "G01X2.25Y3Z-0.2", ""));
            Assert.Equal("' 0 2.25 -0.5 3 -0.2 0.25 1 7\nG00 Z0.25 \nG01 Y-0.5 X1.5 Z-0.1 \nG97 \nM3 \nF40 \nG01 X2.25 Y3 Z-0.2 \n", output);
        }

        [Fact]
        public void ICarverConvertsInchesToMillimetresWhenAsked()
        {
            string output = null;
            // Converting multiplies each coordinate and the feed by 25.4: X1.5 becomes 38.1, Y2
            // 50.8, Z-0.1 -2.54 and F40 1016.
            List<string> seen = Ui.Answer(() => output = new ppICarver().Process(Settings(), "G01 X1.5 Y2 Z-0.1 F40\n"), "Yes");
            Assert.Equal(new[] { "Should this gCode be converted from inches to millimeters?" }, seen);
            Assert.Equal("' 0 38.1 0 50.8 -2.54 0 1 2\nG01 X38.1 Y50.8 Z-2.54 F1016 \n", output);
        }

        const string End = "M5 (turn off spindle)\nM30 (end of program)\n";

        /// <summary>A form holding generated hog, carve (and profile) code, as Generate leaves it.</summary>
        Form1 Generated(bool sameBits, string carve, bool profile, int pp = 0)
        {
            Form1 f = Open();
            C<ToolStripComboBox>(f, "postProcessor").SelectedIndex = pp;
            if (sameBits)
            {
                R.Set(f, "hogBit", C<BitData>(f, "carveBit"));
                R.Set(f, "profileBit", C<BitData>(f, "carveBit"));
            }
            R.Set(f, "changed", false);
            R.Set(f, "currentSettings", R.Call(f, "gatherProjectData", false));
            R.Set(f, "carveString", new StringBuilder(carve));
            R.Set(f, "hogString", new StringBuilder("H\n"));
            // A null profileString means there is no profile pass, which turns the save question
            // into the Yes or No form of the first two rows.
            R.Set(f, "profileString", profile ? new StringBuilder("P\n") : null);
            R.Set(f, "carveLineCount", 1);
            R.Set(f, "hogLineCount", 1);
            return f;
        }

        [Theory]
        [InlineData(false, "Yes", "(Hog Pass)\nH\n(Carve Pass)\nC\n" + End, null, null)]
        [InlineData(false, "No", "C\n" + End, "H\n" + End, null)]
        [InlineData(true, "Hog, carve and profile in one file", "(Hog Pass)\nH\n(Carve Pass)\nC\n(Profile Pass)\nP\n" + End, null, null)]
        [InlineData(true, "Hog and carve in one file", "(Hog Pass)\nH\n(Carve Pass)\nC\n" + End, null, "P\n" + End)]
        [InlineData(true, "Separate files", "C\n" + End, "H\n" + End, "P\n" + End)]
        public void SameBitsOfferOneFile(bool profile, string answer, string main, string hog, string prof)
        {
            Form1 f = Generated(true, "C\n", profile);
            string fn = Path.Combine(Dir, "o.nc");
            // Three dialogs in order: the trial notice answered OK, the one-file question and the
            // save name. o_hog.nc and o_profile.nc are the side files written next to o.nc.
            List<string> seen = Ui.Answer(() => Click(f, "saveGCode"), "OK", answer, fn);
            Assert.Equal(3, seen.Count);
            Assert.Equal(main, File.ReadAllText(fn));
            Func<string, string> text = n => File.Exists(Path.Combine(Dir, n)) ? File.ReadAllText(Path.Combine(Dir, n)) : null;
            Assert.Equal(new[] { hog, prof }, new[] { text("o_hog.nc"), text("o_profile.nc") });
        }

        [Fact]
        public void SavingInOneFileAgainKeepsTheWholeProfile()
        {
            Form1 f = Generated(true, "G00 Z6.35\nG01 X1 Y1 Z-1\n", true, 1);
            R.Set(f, "profileString", new StringBuilder("G00 Z6.35\nG01 X2 Y2 Z-1\n"));
            // Post-processor 1 adds the inch question, answered No, and the same form is saved
            // twice. The profile text must come through the first save untouched, so that the
            // second file still ends with its move.
            foreach (string fn in new[] { "a.nc", "b.nc" })
                Ui.Answer(() => Click(f, "saveGCode"), "OK", "Hog, carve and profile in one file", "No", Path.Combine(Dir, fn));
            Assert.Equal("G00 Z6.35\nG01 X2 Y2 Z-1\n", C<StringBuilder>(f, "profileString").ToString());
            Assert.EndsWith("G01 X1 Y1 Z-1 \nG01 X2 Y2 Z-1 \n", File.ReadAllText(Path.Combine(Dir, "b.nc")));
        }

        [Fact]
        public void CommaLocaleStillWritesAndReadsDots()
        {
            Form1 f = Open();
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 1.5 as 1,5, so the dots expected below show that numbers are formatted
            // and parsed apart from the thread's culture; finally restores the old culture for the
            // other tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                int n;
                string[] code = Code(f, Settings(), new List<Step> { new Step(1.5f, 0.25f, -0.1f) { preCode = "G01" } }, 1000, out n);
                Assert.Equal("(Carving Dimensions: 0.25x2x1)", code[0]);
                Assert.Equal("G01 X1.50000 Y0.25000 Z-0.10000", code[code.Length - 2]);
                ProjectData pd = Settings();
                pd.carveBit.units = Units.Millimeter;
                Assert.Equal("' 0 1.5 -0.5 0 -0.1 0 1 2\nG01 X1.5 Y-0.5 Z-0.1 \n", new ppICarver().Process(pd, "G01 X1.5 Y-0.5 Z-0.1\n"));
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        [Fact]
        public void SaveWithPostProcessor1WritesTheICarverFormat()
        {
            Form1 f = Generated(false, "G01 X1 Y2 Z-0.1\n", false, 1);
            string fn = Path.Combine(Dir, "i.nc");
            // With the inch question answered No, X1 and Y2 pass through unchanged in the
            // ppICarver layout.
            List<string> seen = Ui.Answer(() => Click(f, "saveGCode"), "OK", "No", fn);
            Assert.Equal("Should this gCode be converted from inches to millimeters?", seen[1]);
            Assert.Equal("' 0 1 0 2 -0.1 0 1 2\nG01 X1 Y2 Z-0.1 \n", File.ReadAllText(fn));
        }
    }
}
