/*
 * Drives Form1 as a user would. Each test opens a form, loads pictures or projects, clicks its
 * buttons and menu items, and answers the dialogs they raise in order. It then checks controls,
 * private fields, the preview viewer and the files written into the test directory. The texts and
 * number of dialogs shown are compared too, so a job that asks one question more or less fails.
 * The trial shows in the title, the 1000-line save, the refused profile and halftone saves, and
 * the About box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CNCHelper;
using Microsoft.Xna.Framework;
using WinFormsGraphicsDevice;
using Xunit;
using Color = System.Drawing.Color;

namespace CNCImageCarve.Tests
{
    /// <summary>One test per job the program offers, through Form1's wired controls.</summary>
    public class JobTests : FormTest
    {
        /// <summary>
        /// Matches one whole G00 or G01 line whose X, Y and Z each carry five decimals. Multiline
        /// lets ^ and $ match at every line, so Matches counts the moves in a block of code.
        /// </summary>
        static readonly Regex Move = new Regex(@"^G0[01] X-?\d+\.\d{5} Y-?\d+\.\d{5} Z-?\d+\.\d{5}$", RegexOptions.Multiline);

        [Fact]
        public void StartShowsTrialTitleAndTrialWindow()
        {
            Form1 f = Open();
            Assert.EndsWith("- Trial Version", f.Text);
            Assert.Contains(f.OwnedForms, o => o is TrialNag && o.Visible);
        }

        [Fact]
        public void ProjectOnTheCommandLineIsLoaded()
        {
            // The project is written with BinaryFormatter as a .cnc file and its path is handed to
            // Open; each assertion then finds one saved value on a control.
            ProjectData pd = new ProjectData
            {
                workWidth = 3, workHeight = 1.5f, carveDpi = 60, previewDPI = 40, cutAxis = 1, origin = Origin.Center, image = new Bitmap(30, 15),
                carveBit = Bit(Units.Inch, BitType.VCarve60, 0.1f), hogBit = Bit(Units.Inch, BitType.EndMill, 0.5f),
            };
            string path = Path.Combine(Dir, "p.cnc");
            using (FileStream fs = File.Create(path)) new BinaryFormatter().Serialize(fs, pd);

            Form1 f = Open(path);
            Assert.Equal(new[] { 3m, 1.5m, 60m }, new[] { "workWidth", "workHeight", "carveDpi" }.Select(n => Num(f, n).Value));
            Assert.Equal(1, C<ComboBox>(f, "cutDirAxis").SelectedIndex);
            Assert.True(C<RadioButton>(f, "originCenter").Checked);
            Assert.Equal("Carve: 0.1in VCarve60", C<Button>(f, "selectCarve").Text);
            Assert.Equal("Hog: 0.5in EndMill", C<Button>(f, "selectHog").Text);
            Assert.Equal(new Size(30, 15), Pic(f).Size);
            Assert.True(File.Exists(Path.Combine(Dir, "image.png")));
        }

        /// <summary>
        /// A serializable type from outside the project whose deserialization constructor sets
        /// Built, so a loader that built it would show.
        /// </summary>
        [Serializable]
        public class Stranger : ISerializable
        {
            public static bool Built;
            public Stranger() { }
            protected Stranger(SerializationInfo info, StreamingContext context) { Built = true; }
            public void GetObjectData(SerializationInfo info, StreamingContext context) { }
        }

        [Fact]
        public void OpeningAProjectBuildsOnlyProjectTypesAndReportsAMissingFile()
        {
            Form1 f = Open();
            string path = Path.Combine(Dir, "other.cnc");
            using (FileStream fs = File.Create(path)) new BinaryFormatter().Serialize(fs, new Stranger());
            // Serializing calls only GetObjectData; Built is cleared just before the load so that
            // only loadProject could set it.
            Stranger.Built = false;
            Assert.StartsWith("Failed to load.", Assert.Single(Ui.Answer(() => R.Call(f, "loadProject", path), "OK")));
            Assert.False(Stranger.Built);
            Assert.StartsWith("Failed to load.", Assert.Single(Ui.Answer(() => R.Call(f, "loadProject", Path.Combine(Dir, "gone.cnc")), "OK")));
        }

        [Fact]
        public void LoadPictureByButtonAndByDrop()
        {
            Form1 f = Open();
            C<CheckBox>(f, "aspectRatioCheck").Checked = true;
            // With the aspect lock on and the width kept at 2, the height follows the picture: 2 ×
            // 20 ÷ 40 = 1 for the wide one and 2 × 40 ÷ 20 = 4 for the tall one.
            Num(f, "workWidth").Value = 2;
            string wide = Png("wide.png", 40, 20, (x, y) => Color.Gray);
            Assert.Single(Ui.Answer(() => Click(f, "loadImageButton"), wide));
            Assert.Equal(new Size(40, 20), Pic(f).Size);
            Assert.Equal(1m, Num(f, "workHeight").Value);

            string txt = Path.Combine(Dir, "notes.txt");
            File.WriteAllText(txt, "x");
            Assert.Equal(new[] { "File is not a .cnc or compatible image File" }, Ui.Answer(() => Drop(f, txt), "OK"));

            Drop(f, Png("tall.png", 20, 40, (x, y) => Color.Gray));
            Assert.Equal(new Size(20, 40), Pic(f).Size);
            Assert.Equal(4m, Num(f, "workHeight").Value);
        }

        [Theory]
        [InlineData("flipHorizontalToolStripMenuItem", 40, 20, 38, 2, 255, 0, 0)]
        [InlineData("flipVerticalToolStripMenuItem", 40, 20, 1, 17, 255, 0, 0)]
        [InlineData("rotateCWToolStripMenuItem", 20, 40, 17, 1, 255, 0, 0)]
        [InlineData("rotateCCWToolStripMenuItem", 20, 40, 2, 38, 255, 0, 0)]
        [InlineData("invertColorsToolStripMenuItem", 40, 20, 1, 2, 0, 255, 255)]
        public void EditPictureMovesTheMarkedPixel(string item, int w, int h, int x, int y, int r, int g, int b)
        {
            Form1 f = Open();
            // One red pixel at (1, 2) in a 40 by 20 green picture is tracked. Flipping
            // horizontally sends it to (39 - 1, 2) and vertically to (1, 19 - 2). A clockwise turn
            // sends it to (19 - 2, 1) in the 20 by 40 result, and a counter-clockwise turn to (2,
            // 39 - 1). Inverting makes red (0, 255, 255).
            Drop(f, Png("m.png", 40, 20, (px, py) => px == 1 && py == 2 ? Color.Red : Color.FromArgb(0, 128, 0)));
            Click(f, item);
            Bitmap img = new Bitmap(Pic(f));
            Assert.Equal(new Size(w, h), img.Size);
            Color c = img.GetPixel(x, y);
            // Each channel may be off by one, to allow for rounding in the image operations.
            Assert.True(Math.Abs(c.R - r) <= 1 && Math.Abs(c.G - g) <= 1 && Math.Abs(c.B - b) <= 1, c.ToString());
        }

        [Fact]
        public void ChooseBitsAndConvertToMillimetres()
        {
            // With a picture and Lock Aspect on, each size is converted once.
            Form1 f = Open();
            // 160 by 120 pixels at a width of 3 in gives a height of 3 × 120 ÷ 160 = 2.25.
            Drop(f, Png("p.png", 160, 120, (x, y) => Color.Gray));
            Num(f, "workWidth").Value = 3;
            Func<string, string, List<string>> pick = (carve, hog) => Ui.Answer(() =>
            {
                Click(f, "selectCarve");
                Click(f, "selectHog");
            }, carve + "|OK", hog + "|OK", "Yes");
            Func<decimal[]> size = () => new[] { "workWidth", "workHeight" }.Select(n => Math.Round(Num(f, n).Value, 3)).ToArray();
            Assert.Equal(new[] { 3m, 2.25m }, size());
            List<string> seen = pick("3.175mm BallNose", "6.35mm EndMill");
            Assert.Equal(3, seen.Count);
            Assert.StartsWith("Looks like you've switched to millimeters", seen[2]);
            Assert.Equal("Carve: 3.175mm BallNose", C<Button>(f, "selectCarve").Text);
            Assert.Equal("Hog: 6.35mm EndMill", C<Button>(f, "selectHog").Text);
            // 3 × 25.4 = 76.2 and 2.25 × 25.4 = 57.15; rounding to three places hides float error
            // on the way back to inches.
            Assert.Equal(new[] { 76.2m, 57.15m }, size());
            Assert.StartsWith("Looks like you've switched to inches", pick("0.125in BallNose", "0.25in EndMill")[2]);
            Assert.Equal(new[] { 3m, 2.25m }, size());
        }

        [Fact]
        public void CancellingTheFirstHalftoneBitChoiceKeepsTheListedBit()
        {
            Form1 f = Open();
            Assert.Single(Ui.Answer(() => Click(f, "selectHalftone"), "Cancel"));
            Assert.Equal((decimal)BitManager.bits[0].diameter, Num(f, "maxDotSize").Maximum);
            Assert.Same(BitManager.bits[0], C<BitData>(f, "halftoneBit"));
        }

        [Fact]
        public void GenerateGivesCountsTimesAndPreview()
        {
            Form1 f = Small();
            ClickAndWait(f, "generate");
            Assert.Equal("Generate", C<Button>(f, "generate").Text);
            // 1,000 is the count of the 1000 move lines in carveString, written with a thousands
            // separator.
            Assert.Equal("1,000", C<Label>(f, "carvePassLines").Text);
            Assert.NotEqual("", C<Label>(f, "hogPassLines").Text);
            Assert.Matches("(seconds|minutes)$", C<Label>(f, "carveTime").Text);
            XNAViewer v = C<XNAViewer>(f, "xnaViewer1");
            Assert.True(v.Generated);
            // A minimum below -0.05 shows that the preview received carved heights rather than a
            // flat surface.
            Assert.True(R.Get<float[,]>(v, "carveHeights").Cast<float>().Min() < -0.05f);
            Assert.Equal(1000, Move.Matches(C<object>(f, "carveString").ToString()).Count);
        }

        [Fact]
        public void SaveGCodeWritesCarveAndHogFiles()
        {
            Form1 f = Small();
            ClickAndWait(f, "generate");
            string fn = Path.Combine(Dir, "out.nc");
            List<string> seen = Ui.Answer(() => Click(f, "saveGCode"), "OK", fn);
            // The trial notice comes first, and the carve file then holds the 1000 moves the trial
            // allows.
            Assert.StartsWith("Trial can only save a max of 1000 lines", seen[0]);
            Assert.Equal(2, seen.Count);
            string carve = File.ReadAllText(fn), hog = File.ReadAllText(Path.Combine(Dir, "out_hog.nc"));
            Assert.Equal(1000, Move.Matches(carve).Count);
            Assert.EndsWith("M5 (turn off spindle)\nM30 (end of program)\n", carve);
            Assert.EndsWith("M30 (end of program)\n", hog);
            // The hog pass goes next to out.nc as out_hog.nc, with its own header for the hog bit.
            Assert.Contains("(Bit: BallNose 0.25 ", hog);
        }

        [Fact]
        public void GenerateProfileFollowsTheOutlineOffsetByTheBit()
        {
            // Transparent surroundings around an opaque square from 0.5 to 1.5 in.
            Form1 f = Small(Png("sq.png", 40, 40, (x, y) => x >= 10 && x < 30 && y >= 10 && y < 30 ? Color.White : Color.Transparent));
            // 40 pixels over 2 in is 20 pixels an inch, so pixels 10 to 30 span 0.5 to 1.5 in. A
            // 0.05 tab on a 0.2 depth puts the tab tops at -0.15.
            Num(f, "profileCutDepth").Value = 0.2m;
            Num(f, "profileOffset").Value = 0;
            Num(f, "tabDistance").Value = 1;
            Num(f, "tabSize").Value = 0.05m;
            // showProfile starts unchecked, so the check below shows that generating the profile
            // turns it on.
            C<CheckBox>(f, "showProfile").Checked = false;
            ClickAndWait(f, "button2");
            List<Step> steps = C<List<Step>>(f, "outlineSteps");
            Assert.True(C<CheckBox>(f, "showProfile").Checked);
            // The viewer receives one profile line per outline step.
            Assert.Equal(steps.Count, R.Get<Array>(C<XNAViewer>(f, "xnaViewer1"), "profilePathLines").Length);
            List<Step> cut = steps.Where(s => s.Z < 0).ToList();
            Assert.Equal(-0.2f, cut.Min(s => s.Z), 4);
            Assert.Contains(cut, s => Math.Abs(s.Z + 0.15f) < 1e-4);          // tab tops
            // 0.5 - 0.125 and 1.5 + 0.125, give or take a resampled pixel (0.02 in)
            foreach (float lo in new[] { cut.Min(s => s.X), cut.Min(s => s.Y) }) Assert.InRange(lo, 0.315, 0.405);
            foreach (float hi in new[] { cut.Max(s => s.X), cut.Max(s => s.Y) }) Assert.InRange(hi, 1.595, 1.685);
            Assert.True(File.Exists(Path.Combine(Dir, "polygons.png")));
        }

        [Fact]
        public void SaveProfileIsRefusedInTheTrial()
        {
            Form1 f = Open();
            Assert.Equal(new[] { "You can only save profile GCode with a licensed copy. Go to www.carving-shop.example and buy now!" },
                Ui.Answer(() => Click(f, "button1"), "OK"));
        }

        [Fact]
        public void GenerateHalftoneGivesDotsAndPreview()
        {
            Form1 f = Small();
            // The halftone bit is picked as a 0.25 in VCarve90, and its diameter becomes the
            // maximum dot size.
            Assert.Single(Ui.Answer(() => Click(f, "selectHalftone"), "0.25in VCarve90|OK"));
            Assert.Equal(0.25m, Num(f, "maxDotSize").Maximum);
            Num(f, "maxDotSize").Value = 0.125m;
            Num(f, "dotSpacing").Value = 1;
            ClickAndWait(f, "button4");
            // 2 / (0.125 * 2) = 8 dots a row, 8 rows: 3 steps a dot plus the two rapids home.
            string code = C<object>(f, "halftoneString").ToString();
            // Z is read from the text after the Z of each move; at least one dot has to go below
            // the surface.
            List<float> z = Move.Matches(code).Cast<Match>().Select(m => float.Parse(m.Value.Substring(m.Value.IndexOf('Z') + 1))).ToList();
            Assert.Equal(8 * 8 * 3 + 2, z.Count);
            Assert.Contains(z, d => d < 0);
            // The viewer's fine path has one line per halftone move, and the Generate button keeps
            // its label.
            Assert.Equal(z.Count, R.Get<Array>(C<XNAViewer>(f, "xnaViewer1"), "finePathLines").Length);
            Assert.Equal("Generate", C<Button>(f, "generate").Text);
        }

        [Fact]
        public void SaveHalftoneIsRefusedInTheTrial()
        {
            Form1 f = Open();
            Assert.Equal(new[] { "You can only save halftone GCode with a licensed copy. Go to www.carving-shop.example and buy now!" },
                Ui.Answer(() => Click(f, "button3"), "OK"));
        }

        [Fact]
        public void OpenAndConvertWritesGeeFile()
        {
            Form1 f = Open();
            string input = Path.Combine(Dir, "in.nc");
            File.WriteAllText(input, "G00 Z0.25 (up)\nG01 X1.5 Y-0.5 Z-0.1\n");
            C<ToolStripComboBox>(f, "postProcessor").SelectedIndex = 1;
            // Dialogs in order: the file to open, No to the millimetre question, the .GEE name to
            // save and OK to the closing message.
            List<string> seen = Ui.Answer(() => Click(f, "openAndConvertGCodeToolStripMenuItem"),
                input, "No", Path.Combine(Dir, "out.GEE"), "OK");
            Assert.Equal(4, seen.Count);
            Assert.Equal("Should this gCode be converted from inches to millimeters?", seen[1]);
            // The first line gives X 0 to 1.5, Y -0.5 to 0 and Z -0.1 to 0.25, each range counted
            // from 0. The (up) comment is dropped, and each kept line ends in a space.
            Assert.Equal(new[] { "' 0 1.5 -0.5 0 -0.1 0.25 1 3", "G00 Z0.25 ", "G01 X1.5 Y-0.5 Z-0.1 " },
                File.ReadAllLines(Path.Combine(Dir, "out.GEE")));
        }

        [Fact]
        public void PreviewCameraOrbitsZoomsPansAndCentres()
        {
            Form1 f = Open();
            XNAViewer v = C<XNAViewer>(f, "xnaViewer1");
            OrbitCamera cam = R.Get<OrbitCamera>(v, "camera");
            List<Step> square = new List<Step> { new Step(0, 0, 0), new Step(2, 0, 0), new Step(2, 1, 0), new Step(0, 1, 0), new Step(0, 0, 0) };
            v.setProfilePathLines(ref square);
            // Setting the square's path centres the camera on the 2 by 1 square at (1, 0.5, 0),
            // with a distance of 1 ÷ tan(0.5) ≈ 1.830.
            float d = (float)(1 / Math.Tan(0.5));
            Assert.Equal(new Vector3(1, 0.5f, 0), cam.LookAt);
            Assert.Equal(d, cam.Distance, 4);

            // Moves count from the last position seen, (0, 0) at first. A left drag of 10 by 20
            // pixels turns theta by 0.1 and phi by 0.2, 0.01 a pixel, and one wheel notch of 120
            // brings the camera 0.15 closer.
            R.Call(v, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 10, 20, 0));
            Assert.Equal(0.1f, cam.Theta, 4);
            Assert.Equal(0.2f, cam.Phi, 4);
            R.Call(v, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 20, 120));
            Assert.Equal(d - 0.15f, cam.Distance, 4);

            Click(f, "centerView");
            Assert.Equal(0f, cam.Theta);
            Assert.Equal(0f, cam.Phi);
            Assert.Equal(d, cam.Distance, 4);
            // The middle drag runs from (10, 20) to (30, 20), 20 pixels right, so LookAt.X falls
            // by 20 × 0.01 × d, a pan scaled by the distance.
            R.Call(v, "OnMouseMove", new MouseEventArgs(MouseButtons.Middle, 0, 30, 20, 0));
            Assert.Equal(1 - 20 * 0.01f * d, cam.LookAt.X, 4);   // pans left along -X for a drag to the right

            // Each of the four display boxes switches one of the viewer's render flags off.
            foreach (string box in new[] { "checkBox2", "checkBox3", "checkBox4", "showProfile" })
                C<CheckBox>(f, box).Checked = false;
            Assert.False(v.RenderFinePath || v.RenderHogPath || v.Render3DCarve || v.RenderProfilePath);
        }

        [Fact]
        public void MaterialChoiceReachesTheViewer()
        {
            Form1 f = Open();
            Assert.Single(Ui.Answer(() => Click(f, "button8"), "Walnut|OK"));
            Assert.Equal("Walnut", C<XNAViewer>(f, "xnaViewer1").material.name);
        }

        [Fact]
        public void PuzzleMakerCutsTransparentLines()
        {
            Form1 f = Open();
            Drop(f, Png("p.png", 80, 60, (x, y) => Color.White));
            // The puzzle dialog is closed with OK and an empty choice, which gives 4 by 3 pieces
            // of 20 pixels on this 80 by 60 picture.
            Assert.Single(Ui.Answer(() => Click(f, "puzzleMakerToolStripMenuItem"), "|OK"));
            Bitmap img = new Bitmap(Pic(f));
            Assert.Equal(0, img.GetPixel(0, 30).A);     // border
            Assert.Equal(0, img.GetPixel(20, 3).A);     // between columns 1 and 2 (4 x 3 cells of 20 px)
            Assert.Equal(0, img.GetPixel(45, 20).A);    // between rows 1 and 2, beside the knob
            Assert.Equal(255, img.GetPixel(10, 10).A);  // inside a piece
        }

        [Fact]
        public void SaveNewAndOpenProject()
        {
            Form1 f = Open();
            NumericUpDown width = Num(f, "workWidth");
            // Saving names the form after the file, and Ctrl+S then writes width 5 to that file
            // without a dialog. Clicking saveToolStripMenuItem with the file as the answer while 7
            // is shown brings back 5 and the 40 by 40 picture.
            Drop(f, Gradient());
            width.Value = 3;
            string fn = Path.Combine(Dir, "proj.cnc");
            Assert.Single(Ui.Answer(() => Click(f, "saveToolStripMenuItem1"), fn));
            Assert.True(File.Exists(fn));
            Assert.EndsWith("proj.cnc", f.Text);

            width.Value = 5;
            R.Call(f, "ProcessCmdKey", new Message(), Keys.Control | Keys.S);   // saves to the same file, no dialog
            width.Value = 7;
            Assert.Single(Ui.Answer(() => Click(f, "saveToolStripMenuItem"), fn));
            Assert.Equal(5m, width.Value);
            Assert.Equal(new Size(40, 40), Pic(f).Size);
        }

        [Fact]
        public void DefaultProjectIsRestoredAtStartAndOnNew()
        {
            Form1 f = Open();
            Num(f, "workWidth").Value = 4;
            Click(f, "saveDefaultProjectToolStripMenuItem");
            // The default project is written under the cfg folder of the test directory. New,
            // after one OK, starts from it, and so does a freshly opened form.
            Assert.True(File.Exists(Path.Combine(Dir, "cfg/alleTia/Carve/defaultProject.cnc")));
            Num(f, "workWidth").Value = 6;
            Assert.Single(Ui.Answer(() => Click(f, "newToolStripMenuItem"), "OK"));
            Assert.Equal(4m, Num(f, "workWidth").Value);
            Assert.Equal(4m, Num(Open(), "workWidth").Value);
        }

        [Fact]
        public void CloseWithUnsavedChangesAsks()
        {
            Form1 f = Open();
            Drop(f, Gradient());
            Num(f, "carveDepth").Value = 0.3m;
            List<string> seen = Ui.Answer(f.Close, "Cancel");
            Assert.StartsWith("This project has not been saved since your last change.", Assert.Single(seen));
            Assert.False(f.IsDisposed);
            Assert.True(f.Visible);
            // Yes, but the project can't be written: the window stays.
            R.Set(f, "filename", Path.Combine(Dir, "missing", "p.cnc"));
            seen = Ui.Answer(f.Close, "Yes", "OK");
            Assert.StartsWith("Failed to save.", seen[1]);
            Assert.True(f.Visible);
            Assert.Single(Ui.Answer(f.Close, "No"));
            Assert.False(f.Visible);
        }

        [Fact]
        public void HelpOpensTheViewerAndAboutSaysTrial()
        {
            Form1 f = Open();
            File.WriteAllText(Path.Combine(Dir, "quateRiaHelp.chm"), "");
            string viewer = Path.Combine(Dir, "viewer.sh"), log = Path.Combine(Dir, "opened.txt");
            // A shell script named in MONO_HELP_VIEWER stands as the help viewer and writes its
            // arguments to opened.txt. The test waits for that file to have text, then checks that
            // the .chm name was passed.
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + log + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            try
            {
                Assert.Empty(Ui.Answer(() => Click(f, "helpToolStripMenuItem1")));
                Ui.Pump(() => File.Exists(log) && File.ReadAllText(log).Length > 0, 10000);
                Assert.Contains("quateRiaHelp.chm", File.ReadAllText(log));
            }
            finally { Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null); }
            Assert.Contains("- Trial", Assert.Single(Ui.Answer(() => Click(f, "aboutToolStripMenuItem"), "OK")));
        }

        [Fact]
        public void TimeScaleRecomputesAndPostProcessorShowsMenu()
        {
            Form1 f = Open();
            R.Set(f, "carveDistance", 300f);
            R.Set(f, "carveLineCount", 10);
            Num(f, "timeScale").Value = 2;   // 300 / (40 * 0.75) * 2 = 20 minutes
            Ui.Pump(() => true);
            Assert.Equal("20 minutes", C<Label>(f, "carveTime").Text);

            // The ppICarver menu is shown only while post-processor 1 is selected, and that choice
            // is carried into the gathered ProjectData.
            ToolStripMenuItem menu = C<ToolStripMenuItem>(f, "iCarverToolStripMenuItem");
            Assert.False(menu.Available);
            C<ToolStripComboBox>(f, "postProcessor").SelectedIndex = 1;
            Assert.True(menu.Available);
            Assert.Equal(1, R.Call(f, "gatherProjectData", false) is ProjectData pd ? pd.postProcessor : -1);
        }

        [Fact]
        public void RollupPanelHeaderClickRollsUpAndBack()
        {
            Form1 f = Open();
            Controls.RollupPanel p = C<Controls.RollupPanel>(f, "rollupPanel3");
            int h = p.Height;
            Assert.True(h > p.HeaderHeight);
            // The first click rolls the panel up to its header height, and the second restores the
            // height it had before.
            R.Call(p, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 20, 5, 0));
            Assert.Equal(p.HeaderHeight, p.Height);
            R.Call(p, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 20, 5, 0));
            Assert.Equal(h, p.Height);
        }
    }
}
