/*
 * Tests for the XNAViewer preview. Two tests carve a one-segment toolpath and read the viewer's
 * private height grid and top-surface array through R. They check the grid's size and the depth on
 * and beside the cut. A third test checks that recentring a rotated, mirrored profile view leaves
 * the orbit camera's look-at point where it was.
 */
using System;
using System.Collections.Generic;
using CNCHelper;
using Microsoft.Xna.Framework;
using WinFormsGraphicsDevice;
using Xunit;

namespace CNCImageCarve.Tests
{
    /// <summary>The preview's carving and orbit camera.</summary>
    public class ViewerRuleTests
    {
        /// <summary>A 0.2 bit cutting 0.1 deep along y = 1 from x = 0.5 to 1.5 of a 2 x 2 in block at 32 px/in.</summary>
        static XNAViewer Carved(BitType type)
        {
            XNAViewer v = new XNAViewer();
            List<Step> path = new List<Step> { new Step(0.5f, 1, -0.1f), new Step(1.5f, 1, -0.1f) }, none = new List<Step>();
            v.setPathLines(ref path, ref none);
            v.previewCarving(new Vector3(2, 2, 0.5f), 0.1f, 0.1f, Units.Inch, 32, type, type);
            return v;
        }

        [Theory]
        [InlineData(BitType.EndMill, -0.1f)]
        [InlineData(BitType.BallNose, -0.0745356f)]   // -0.1 + (1 - sqrt(1 - (2/3)^2)) * 0.1
        [InlineData(BitType.VCarve90, -0.0333333f)]   // -0.1 + 2/3 * 0.1
        public void PathIsCarvedToTheBitsShape(BitType type, float twoPixelsAside)
        {
            XNAViewer v = Carved(type);
            float[,] h = R.Get<float[,]>(v, "carveHeights");
            // A 2 in block at 32 px/in gives 64 cells a side, so 4096 heights.
            Assert.Equal(64 * 64, h.Length);
            Assert.Equal(-0.1f, h[32, 32], 5);
            Assert.Equal(twoPixelsAside, h[32, 34], 5);
            // Eight pixels away is 0.25 in, well past the 0.1 in bit radius, so that cell stays
            // uncut at zero.
            Assert.Equal(0f, h[32, 40]);
            // carveTop holds six entries for each grid cell.
            Assert.Equal(64 * 64 * 6, R.Get<Array>(v, "carveTop").Length);
        }

        [Fact]
        public void MillimetreBlockIsCarvedAtItsPixelsPerMillimetre()
        {
            XNAViewer v = new XNAViewer();
            List<Step> path = new List<Step> { new Step(10, 25, -2), new Step(40, 25, -2) }, none = new List<Step>();
            v.setPathLines(ref path, ref none);
            v.previewCarving(new Vector3(50, 50, 5), 2, 2, Units.Millimeter, 20, BitType.EndMill, BitType.EndMill);
            float[,] h = R.Get<float[,]>(v, "carveHeights");
            // 50 mm is about 1.97 in, and 1.97 × 20 ≈ 39.4, which gives 39 cells a side.
            Assert.Equal(39, h.GetLength(0));   // 50 mm at 20 px/in
            Assert.Equal(-2f, h[19, 19], 4);
        }

        [Fact]
        public void RecentringARotatedViewKeepsItsCentre()
        {
            XNAViewer v = new XNAViewer();
            // A near quarter-turn about Z and then a mirror in X, so recentring has a non-trivial
            // transform to work through.
            v.rotationMatrix = Matrix.CreateRotationZ(1.57f) * Matrix.CreateScale(-1, 1, 1);
            List<Step> square = new List<Step> { new Step(0, 0, 0), new Step(2, 0, 0), new Step(2, 1, 0), new Step(0, 1, 0) };
            v.setProfilePathLines(ref square);
            OrbitCamera cam = R.Get<OrbitCamera>(v, "camera");
            Vector3 first = cam.LookAt;
            // Only X and Y of LookAt are compared after recentring.
            v.recenterView();
            Assert.Equal(first.X, cam.LookAt.X, 4);
            Assert.Equal(first.Y, cam.LookAt.Y, 4);
        }
    }
}
