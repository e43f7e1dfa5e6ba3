/*
 * Rewrites a G-code program for the carver format. Each line loses its first parenthesized
 * comment, and its N, M, G, F, X, Y and Z words are re-emitted in their original order, with F, X,
 * Y and Z values optionally scaled from inches to millimetres. Process walks the lines once,
 * reading each word's value through getNumString and widening a running bounding box as
 * coordinates pass by. The box and a line count are then prepended as a header line that starts
 * with an apostrophe.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CNCHelper;
using System.Windows.Forms;
using Microsoft.Xna.Framework;

namespace CNCImageCarve
{
    /// <summary>
    /// Converts to the carver post format
    /// </summary>
    public class ppICarver : IPostProcessor
    {
        /// <summary>
        /// Converts to the carver post format
        /// </summary>
        /// <param name="gcode">gCode Input</param>
        public string Process(ProjectData currentSettings, string gcode)
        {
            // The user is asked only when the bit is in inches. Once conv is set, every F, X, Y
            // and Z value is multiplied by 25.4, so 1.5 becomes 38.1.
            bool conv = false;
            if (currentSettings.carveBit.units == Units.Inch)
            {
                conv = MessageBox.Show("Should this gCode be converted from inches to millimeters?",
                                              "Convert to MM?",
                                              MessageBoxButtons.YesNo) == DialogResult.Yes;
            }
            StringBuilder output = new StringBuilder();
            // Blank entries are dropped here, so they are neither emitted nor counted in numLines.
            string[] inputLines = gcode.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            // min and max start at the origin, so the box always contains zero. For example, if
            // every X lies between 5 and 10, min.X stays 0 and max.X becomes 10.
            Vector3 min = new Vector3();
            Vector3 max = new Vector3();
            int numLines = 0;
            for (int i = 0; i < inputLines.Length; i++)
            {
                string inputLine = inputLines[i];
                int parC = inputLine.IndexOf('(');
                if (parC >= 0)
                {
                    // Only the first parenthesized section is removed, counting from '(' through
                    // ')' inclusive.
                    inputLine = inputLine.Remove(parC, inputLine.IndexOf(')') - parC + 1);
                }
                // Lines left with fewer than two characters are skipped and not counted.
                if (inputLine.Length < 2)
                {
                    continue;
                }
                // Only the first upper-case occurrence of each letter is found, and words with any
                // other letter are not carried into the output.
                int xindex = inputLine.IndexOf('X');
                int yindex = inputLine.IndexOf('Y');
                int zindex = inputLine.IndexOf('Z');
                int mindex = inputLine.IndexOf('M');
                int gindex = inputLine.IndexOf('G');
                int findex = inputLine.IndexOf('F');
                int nindex = inputLine.IndexOf('N');

                // Keyed by each word's position so the words can be re-emitted in input order. The
                // seven letters differ, so the keys never collide.
                Dictionary<int,string> keyValues = new Dictionary<int,string>();

                // N, M and G text is copied as found, without parsing or scaling.
                if (nindex >= 0)
                {
                    keyValues.Add(nindex, "N" + getNumString(inputLine, nindex) + " ");
                }
                if (mindex >= 0)
                {
                    keyValues.Add(mindex, "M" + getNumString(inputLine, mindex) + " ");
                }
                if (gindex >= 0)
                {
                    keyValues.Add(gindex, "G" + getNumString(inputLine, gindex) + " ");
                }

                double x, y, z, feedRate;

                if (findex >= 0)
                {
                    // The invariant culture makes '.' the decimal separator regardless of locale.
                    // Non-numeric text makes double.Parse throw.
                    feedRate = double.Parse(getNumString(inputLine, findex), CultureInfo.InvariantCulture);
                    if (conv)
                    {
                        feedRate *= 25.4;
                    }
                    // The 0.#### format keeps at most four decimals and drops trailing zeros, so
                    // 38.100 prints as 38.1.
                    keyValues.Add(findex, "F" + feedRate.ToString("0.####", CultureInfo.InvariantCulture) + " ");
                }

                if (xindex >= 0)
                {
                    x = double.Parse(getNumString(inputLine, xindex), CultureInfo.InvariantCulture);
                    if (conv)
                    {
                        x *= 25.4;
                    }
                    keyValues.Add(xindex, "X" + x.ToString("0.####", CultureInfo.InvariantCulture) + " ");
                    // The else-if is enough because min never exceeds max, so one value cannot
                    // fall below one and above the other.
                    if (x < min.X)
                    {
                        min.X = (float)x;
                    }
                    else if (x > max.X)
                    {
                        max.X = (float)x;
                    }
                }

                if (yindex >= 0)
                {
                    y = double.Parse(getNumString(inputLine, yindex), CultureInfo.InvariantCulture);
                    if (conv)
                    {
                        y *= 25.4;
                    }
                    keyValues.Add(yindex, "Y" + y.ToString("0.####", CultureInfo.InvariantCulture) + " ");
                    if (y < min.Y)
                    {
                        min.Y = (float)y;
                    }
                    else if (y > max.Y)
                    {
                        max.Y = (float)y;
                    }
                }

                if (zindex >= 0)
                {
                    z = double.Parse(getNumString(inputLine, zindex), CultureInfo.InvariantCulture);
                    if (conv)
                    {
                        z *= 25.4;
                    }
                    keyValues.Add(zindex, "Z" + z.ToString("0.####", CultureInfo.InvariantCulture) + " ");
                    if (z < min.Z)
                    {
                        min.Z = (float)z;
                    }
                    else if (z > max.Z)
                    {
                        max.Z = (float)z;
                    }
                }

                // Sorting the positions restores the original word order, and each word already
                // ends with a space.
                List<int> keyValList = keyValues.Keys.ToList<int>();
                keyValList.Sort();
                inputLine = "";
                for (int j = 0; j < keyValList.Count; j++)
                {
                    inputLine += keyValues[keyValList[j]];
                }
                output.AppendLine(inputLine);
                numLines++;
            }

            // The header holds an apostrophe, then min X, max X, min Y, max Y, min Z and max Z, a
            // literal 1, and numLines + 1, which is the emitted lines plus this header.
            output.Insert(0, string.Format(CultureInfo.InvariantCulture, "' {0} {1} {2} {3} {4} {5} 1 ", min.X, max.X, min.Y, max.Y, min.Z, max.Z) + (numLines + 1) + Environment.NewLine);

            return output.ToString();
        }

        private string getNumString(string line, int start)
        {
            // The value ends at the next word letter, comment start, apostrophe or space after the
            // letter, or at line end. For "G1 X1.5 Y2" with start 3, end is 7 and the result is
            // "1.5".
            int end = line.IndexOfAny(new char[]{'X','Y','Z','G','M', '(', '\'', 'F', 'N', ' '}, start + 1);
            if(end < 0) { end = line.Length; }
            return line.Substring(start + 1, end - start - 1);
        }
    }
}
