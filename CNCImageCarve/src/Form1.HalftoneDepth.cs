/*
 * Computes halftone dot depths from a height map and saves the generated halftone G-code.
 * getAverageHeight maps a work-area position to image pixels and averages imageHeights over a
 * window one bit diameter wide. getHalftoneDepth turns that height into a cut depth that depends
 * on the halftone bit type. The save handler needs halftoneString to be filled already; it adds
 * program-end commands and passes the result to saveText.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace CNCImageCarve
{
    public partial class Form1 : Form
    {
        private float getAverageHeight(float xPos, float yPos, float diameter)
        {
            // Work coordinates are scaled to pixels; xPos 50 on a workWidth of 100 with a
            // 400-pixel image gives x = 200.
            int x = (int)Math.Round(xPos / currentSettings.workWidth *currentSettings.image.Width);
            int y = (int)Math.Round(yPos / currentSettings.workHeight *currentSettings.image.Height);


            float totalHeight = 0;

            // The bit diameter is converted to pixels; diameter 2 at 4 pixels per unit gives
            // dotWidth 8, and the inclusive loops then cover x-4 through x+4, which is 9 columns.
            int dotWidth = (int)Math.Round(diameter * (currentSettings.image.Width/ currentSettings.workWidth));
            int halfWidth = dotWidth / 2;
            int dotHeight = (int)Math.Round(diameter * (currentSettings.image.Height/ currentSettings.workHeight));
            int halfHeight = dotHeight / 2;

            int startY = y - halfHeight;
            int endY = startY + dotHeight;
            int startX = x - halfWidth;
            int endX = startX + dotWidth;


            // Clamping keeps the window inside imageHeights for dots near the image edges.
            if(startY < 0)
            {
                startY = 0;
            }
            if(endY >= currentSettings.image.Height)
            {
                endY = currentSettings.image.Height-1;
            }
            if(startX < 0)
            {
                startX = 0;
            }
            if(endX >= currentSettings.image.Width)
            {
                endX = currentSettings.image.Width - 1;
            }

            for (int tempY = startY; tempY <= endY; tempY = tempY + 1)
            {
                for (int tempX = startX; tempX <= endX; tempX = tempX + 1)
                {
                    totalHeight = totalHeight + imageHeights[tempX, tempY];
                }
            }

            // Divided by the number of pixels summed, which the clamping above may have cut.
            totalHeight = totalHeight / ((endX - startX + 1) * (endY - startY + 1));

            return totalHeight;
        }

        private float getHalftoneDepth(float height, float maxSize)
        {
            float sign = Math.Sign(height);
            maxSize = maxSize * .9f;
            // The height is treated as an area, and sqrt(area/π) is the radius of a circle with
            // that area; the sign is kept.
            height = ((float)Math.Sqrt(Math.Abs(height) / Math.PI)) *sign;
            if (currentSettings.halftoneBit.bitType == CNCHelper.BitType.FlatEmbeddingBit)
            {
                return (float)Math.Min(Math.Sqrt(maxSize - height), maxSize);
            }
            else
            {
                // For other bits, depth scales with the radius relative to carveDepth, is capped
                // at 90% of maxSize, and is then halved.
                return (float)Math.Min((height / currentSettings.carveDepth)*maxSize , maxSize)*.5f;
            }
        }
        private void button3_Click_1(object sender, EventArgs e)
        {

            if (license == null || license.LicenseType == Rhino.Licensing.LicenseType.None ||
                license.LicenseType == Rhino.Licensing.LicenseType.Trial)
            {
                MessageBox.Show("You can only save halftone GCode with a licensed copy. Go to www.carving-shop.example and buy now!");
                return;
            }
            if (halftoneString == null || halftoneString.Length == 0)
            {
                MessageBox.Show("No halftone code has been generated yet.  Click Generate Halftone first.");
                return;
            }

            // Working on a new builder leaves halftoneString without the end commands, so repeated
            // saves do not stack M5/M30.
            StringBuilder newCode = new StringBuilder(halftoneString.ToString());
            newCode.AppendLine("M5 (turn off spindle)");
            newCode.AppendLine("M30 (end of program)");
            saveText(newCode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
