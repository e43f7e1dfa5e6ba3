/*
 * Checks the arithmetic of Form1's carving steps one at a time. Each test builds a form through
 * With, which places a ProjectData and a grid size on it, then supplies whatever arrays or picture
 * that step reads. It runs that single step and compares the fields or steps it leaves against
 * numbers worked out by hand in the data comments. Depths are negative below the surface, so -0.5
 * is full depth for a 0.5 carve depth. The value -100 is the transparent marker that the step
 * writer later lifts to the rapids height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using CNCHelper;
using ClipperLib;
using Xunit;

namespace CNCImageCarve.Tests
{
    /// <summary>How the picture becomes heights, rows, steps, tabs and dot depths.</summary>
    public class CarveRuleTests : FormTest
    {
        /// <summary>
        /// Gives a fresh form whose currentSettings is pd and whose carving grid is width by
        /// height; the 1 by 1 default suits tests that look at a single cell.
        /// </summary>
        Form1 With(ProjectData pd, int width = 1, int height = 1)
        {
            Form1 f = Open();
            R.Set(f, "currentSettings", pd);
            R.Set(f, "width", width);
            R.Set(f, "height", height);
            return f;
        }

        [Theory]
        [InlineData(2, 2, false, 50, 0.02f, 100, 300)]    // up to 6 sq in: three rows per stepover
        [InlineData(4, 2, false, 50, 0.02f, 200, 200)]    // up to 12 sq in: two
        [InlineData(4, 4, false, 50, 0.02f, 200, 200)]    // above: one
        [InlineData(100, 100, true, 50, 0.5f, 196, 200)]  // 100 mm = 15.5 sq in; 100 mm at 50 dpi
        public void CarveGridFollowsDpiAndStepover(float w, float h, bool mm, int dpi, float stepover, int cols, int rows)
        {
            // The expected counts follow columns = width in inches × dpi and rows = height ÷
            // stepover × the rows per stepover of the area band: 2 × 50 = 100 columns and 2 ÷ 0.02
            // × 3 = 300 rows. In millimetres, 100 ÷ 25.4 × 50 = 196.85 gives 196 columns and 100 ÷
            // 0.5 = 200 rows.
            Form1 f = With(new ProjectData { workWidth = w, workHeight = h, carveDpi = dpi, carveDepth = 0.5f, carveBit = new BitData { passOverlap = stepover } });
            R.Set(f, "isMM", mm);
            R.Set(f, "carveImage", new Bitmap(40, 40));
            R.Call(f, "processImage", false);
            Assert.Equal(cols, C<int>(f, "width"));
            Assert.Equal(rows, C<int>(f, "height"));
        }

        [Theory]
        [InlineData("FF808080", false, -0.249020f)]   // 128: -(127 / 255) * 0.5
        [InlineData("00000000", true, -100f)]
        [InlineData("00000000", false, -0.5f)]
        public void BrightnessBecomesDepthAndTransparencyAMarker(string argb, bool rapidAlpha, float depth)
        {
            Form1 f = With(new ProjectData { carveDepth = 0.5f, rapidAlpha = rapidAlpha });
            Bitmap b = new Bitmap(1, 1);
            // HexNumber reads the eight digits as a two's-complement int, so the FF of FF808080
            // lands in the top byte, which FromArgb takes as alpha.
            b.SetPixel(0, 0, Color.FromArgb(int.Parse(argb, NumberStyles.HexNumber)));
            R.Set(f, "carveImage", b);
            // A fully transparent pixel becomes the -100 marker only when rapidAlpha is set;
            // otherwise its zero RGB counts as black and takes the full 0.5 depth.
            R.Call(f, "processImage", new Point(1, 1), false);
            Assert.Equal(depth, C<float[,]>(f, "imageHeights")[0, 0], 4);
        }

        [Theory]
        [InlineData(0f, 100, 0.1f)]    // carve: ceil(10 / 0.1) + 1 = 101 rows over 1000 px, 10 px apart
        [InlineData(0.1f, 25, 0.4f)]   // hog: ceil(10 / (0.5 * 0.85)) + 1 = 25, 40 px apart
        public void RowsAreSpacedByStepoverOrHogWidth(float margin, int count, float spacing)
        {
            // The grid is 1000 pixels over 10 in, 100 pixels an inch, so a 0.1 in stepover is 10
            // pixels and the 0.4 in hog spacing is 40 pixels. Margin 0 gives the carve spacing and
            // 0.1 the hog spacing.
            Form1 f = With(new ProjectData { workWidth = 10, workHeight = 10, carveDepth = 1, overcutCarve = true, overcutHog = true }, 5, 1000);
            R.Set(f, "imageHeights", new float[5, 1000]);
            // In these tests a shape grid is 2r + 1 cells wide with the bit's centre at [r, r], so
            // a 3 by 3 shape goes with the radius of 1 set next.
            R.Set(f, "bitShapeOffsets", new float[3, 3]);
            Radius(f, 1);
            List<Step> steps = new List<Step>();
            R.Call(f, "calculateSteps", new BitData { passOverlap = 0.1f, diameter = 0.5f }, steps, margin);
            List<double> ys = steps.Select(s => Math.Round(s.Y, 4)).Distinct().ToList();
            Assert.Equal(count, ys.Count);
            Assert.Equal(spacing, ys[1] - ys[0], 4);
        }

        [Theory]
        [InlineData(BitType.EndMill)]
        [InlineData(BitType.BallNose)]
        [InlineData(BitType.VCarve90)]
        public void BitShapeCoversOnlyTheCircle(BitType type)
        {
            Form1 f = With(new ProjectData());
            Radius(f, 4);
            R.Set(f, "radius", 0.1f);
            R.Call(f, "calculateBitShape", type);
            float[,] shape = C<float[,]>(f, "bitShapeOffsets");
            // With a 4-pixel radius, [2, 2] lies sqrt(8) ≈ 2.83 pixels from the centre and [1, 1]
            // lies sqrt(18) ≈ 4.24, on either side of 4 for every bit type.
            Assert.Equal(0f, shape[4, 4]);
            Assert.True(shape[2, 2] >= 0);      // 2, 2 from the centre: inside
            Assert.Equal(-1f, shape[1, 1]);     // 3, 3 from the centre: outside
        }

        [Fact]
        public void HogCircleCutsOnlyInsideTheBitsRadius()
        {
            Form1 f = With(new ProjectData { workWidth = 9, workHeight = 9 }, 9, 9);
            Radius(f, 4);
            float[,] hog = new float[9, 9];
            // The circle has depth -1, is centred on (4, 4) and has a radius of 4, so [2, 2], 2.83
            // away, is cut to -1 and [1, 1], 4.24 away, keeps its 0.
            R.Call(f, "fillHogCircle", 4f, 4f, -1f, hog);
            Assert.Equal(-1f, hog[2, 2]);
            Assert.Equal(0f, hog[1, 1]);
        }

        [Fact]
        public void ImageAlreadyAtTheGridSizeIsHandedBackWhole()
        {
            Form1 f = With(new ProjectData { workWidth = 2, workHeight = 2, carveDpi = 50, carveDepth = 0.5f, carveBit = new BitData { passOverlap = 0.02f } });
            R.Set(f, "carveImage", new Bitmap(100, 300));
            Assert.Equal(new Size(100, 300), ((Bitmap)R.Call(f, "processImage", true)).Size);
        }

        [Theory]
        [InlineData(0.25f, 0.1f, 7)]    // radius 0.1375 at 50 px/in = 6.875
        [InlineData(0.5f, 0f, 12)]      // 12.5 rounds to even
        [InlineData(0.01f, 0f, 1)]      // never below one pixel
        public void BitRadiusInPixels(float diameter, float margin, int pixels)
        {
            // Two inches across 100 pixels is 50 pixels an inch, the scale used in the row
            // comments. The radius is the diameter halved and widened by the margin: 0.125 × 1.1 =
            // 0.1375 in.
            Form1 f = With(new ProjectData { workWidth = 2, workHeight = 2 }, 100, 100);
            R.Call(f, "calculateBitParameters", new BitData { diameter = diameter }, margin);
            Assert.Equal(pixels, C<int>(f, "bitRadiusX"));
            Assert.Equal(diameter * 0.5f * (1 + margin), C<float>(f, "radius"), 5);
        }

        [Theory]
        [InlineData(1f, -0.4f)]    // the bit rests on the -0.3 neighbour 0.1 up its side
        [InlineData(0.3f, 0.2f)]   // deeper than the carve depth: rapids height
        public void SafeZKeepsTheBitAboveItsNeighbours(float carveDepth, float z)
        {
            Form1 f = With(new ProjectData { carveDepth = carveDepth, rapidsHeight = 0.2f }, 5, 5);
            float[,] heights = new float[5, 5], shape = new float[3, 3];
            for (int i = 0; i < 25; i++) heights[i % 5, i / 5] = -0.3f;
            heights[2, 2] = -0.5f;
            // Cell 4 is the centre [1, 1] at 0, and the eight neighbours sit 0.1 up the bit's
            // side. With a carve depth of 1, the bit therefore stops at -0.3 - 0.1 = -0.4.
            for (int i = 0; i < 9; i++) shape[i % 3, i / 3] = i == 4 ? 0 : 0.1f;
            R.Set(f, "imageHeights", heights);
            R.Set(f, "bitShapeOffsets", shape);
            Radius(f, 1);
            Assert.Equal(z, (float)R.Call(f, "getSafeZCarve", 2, 2, 0f), 5);
        }

        [Theory]
        [InlineData(true, false, -0.00005f, "G01", 0.2f)]
        [InlineData(true, false, -0.2f, "G01", -0.2f)]
        [InlineData(true, false, 0f, "G00", 0.2f)]
        [InlineData(false, true, -100f, "G00", 0.2f)]
        [InlineData(false, true, 0f, "G01", 0f)]
        [InlineData(false, false, -100f, "G01", 0.2f)]
        public void RapidOverWhiteOrTransparent(bool white, bool alpha, float height, string code, float z)
        {
            // By these rows, rapidWhite turns only a height of exactly 0 into a G00 at the 0.2
            // rapids height, while -0.00005 stays a G01. rapidAlpha turns the -100 marker into a
            // G00; without it, the marker is written as a G01 at 0.2.
            Form1 f = With(new ProjectData { carveDepth = 1, rapidsHeight = 0.2f, rapidWhite = white, rapidAlpha = alpha });
            R.Set(f, "imageHeights", new float[1, 1] { { height } });
            // Every cell but the centre is -1, outside the bit, so only the step's own height
            // bears on its Z.
            R.Set(f, "bitShapeOffsets", new float[3, 3] { { -1, -1, -1 }, { -1, 0, -1 }, { -1, -1, -1 } });
            Radius(f, 1);
            List<Step> steps = new List<Step>();
            R.Call(f, "addStep", 0, 0, -1, 1f, 0f, 0f, true, steps);
            Assert.Equal(code, steps[0].preCode);
            Assert.Equal(z, steps[0].Z, 5);
        }

        [Theory]
        [InlineData(2f, "1,0.5 1,0.6")]   // loop length 3 holds one 2 spacing: spacing 1.5
        [InlineData(1f, "1,0 1,0.1")]
        [InlineData(0.95f, "0.95,0 1,0 0.05,1 0,1")]   // too little of the segment left for the tab
        [InlineData(0f, "")]
        public void TabsAreRaisedAlongTheLoop(float tabDistance, string raised)
        {
            Form1 f = With(new ProjectData { profileCutDepth = 0.2f, tabDistance = tabDistance, tabSize = 0.1f, rapidsHeight = 0.5f });
            Num(f, "profileCutDepth").Value = 0.2m;
            R.Set(f, "outlineSteps", new List<Step>());
            // At a scale of 0.001 the four points make a 1 by 1 in square starting at the origin.
            R.Call(f, "convertOutlineToBitPath", new List<IntPoint> { new IntPoint(0, 0), new IntPoint(1000, 0), new IntPoint(1000, 1000), new IntPoint(0, 1000) }, 0.001f);
            List<Step> steps = C<List<Step>>(f, "outlineSteps");
            // Tab tops sit tabSize above the cut depth, -0.2 + 0.1 = -0.1, so the steps at that Z,
            // printed as x,y, are the raised stretches of the path.
            Assert.Equal(raised, string.Join(" ", steps.Where(s => Math.Abs(s.Z + 0.1f) < 1e-4).Select(s => s.X.ToString("0.###") + "," + s.Y.ToString("0.###"))));
            Assert.Equal(-0.2f, steps.Min(s => s.Z), 5);
        }
    }
}
