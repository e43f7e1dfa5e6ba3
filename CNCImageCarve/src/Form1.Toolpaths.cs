/*
 * Turns the heightmap in imageHeights (width by height pixels spread over workWidth by workHeight)
 * into tool paths and then G-code. calculateBitParameters must run before calculateBitShape and
 * getSafeZCarve, because it sets radius and the pixel radii that size bitShapeOffsets.
 * calculateSteps and calculatePerimeter walk the pixel grid and call addStep, which uses
 * getSafeZCarve to lift the bit until its footprint clears the image plus a margin. Hog paths are
 * drawn into hogResult, which calculatePlateauSteps reads to split a path into passDepth-limited
 * passes for processPlateau to link in alternating directions. optimizeSteps, smoothSteps and
 * goOverHome reshape step lists, generateGCode writes them out, and long loops poll stopProcessing
 * and return early, in some cases with null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ClipperLib;
using Microsoft.Xna.Framework;
using WinFormsGraphicsDevice;
using CNCHelper;
using Microsoft.Xna.Framework.Graphics;
using Rhino.Licensing;

namespace CNCImageCarve
{
    public partial class Form1 : Form
    {
        #region path generation

        /// <summary>
        /// Fills hogResult by sampling the hog path. It walks each pair of consecutive hogSteps
        /// from the first toward the second in increments of pixelSize and passes every sample,
        /// plus the segment's end point, to fillHogCircle.
        /// </summary>
        private void calculateHogResult()
        {
            // For example, a 0.25 diameter hog bit gives pixelSize 0.025, so a segment 0.1 long is
            // sampled at about 0.025, 0.05 and 0.075, and then once more at its end point.
            float pixelSize = currentSettings.hogBit.diameter * 0.1f;    //accuracy of rasterization of path

            float psSquared = pixelSize * pixelSize;

            // The array is reallocated on every call, so the results of earlier runs are dropped
            // and every cell starts at 0.
            hogResult = new float[width, height];

            // The loop stops one short of Count because each pass uses steps i and i+1. With fewer
            // than two hogSteps nothing is sampled and hogResult stays all zeros.
            for (int i = 0; i < hogSteps.Count - 1; i++)
            {
                Vector3 pointStepAbove = new Vector3(hogSteps[i].X, hogSteps[i].Y, hogSteps[i].Z);
                Vector3 point = new Vector3(hogSteps[i + 1].X, hogSteps[i + 1].Y, hogSteps[i + 1].Z);
                Vector3 pathDir = point - pointStepAbove;
                float pathLengthSquared = pathDir.LengthSquared();

                // A zero-length segment never enters the while loop, because its squared length of
                // 0 is not above psSquared, so only its end point is filled.
                pathDir.Normalize();
                pathDir.X *= pixelSize;
                pathDir.Y *= pixelSize;
                pathDir.Z *= pixelSize;


                // Squared distances are compared so no square root is needed per sample. The walk
                // stops once the remaining distance is within one pixelSize of the end point.
                while (pathLengthSquared > psSquared)
                {
                    pointStepAbove.X += pathDir.X;
                    pointStepAbove.Y += pathDir.Y;
                    pointStepAbove.Z += pathDir.Z;

                    fillHogCircle(pointStepAbove.X, pointStepAbove.Y, pointStepAbove.Z, ref hogResult);


                    // The remaining distance is measured again from the actual position after each
                    // step, so the loop ends on true distance rather than on a step count.
                    pathLengthSquared = (pointStepAbove - point).LengthSquared();
                }
                fillHogCircle(point.X, point.Y, point.Z, ref hogResult);
                // Cancellation is checked once per segment, so a stop leaves hogResult only partly
                // filled.
                if (stopProcessing) { return; }
            }
        }

        /// <summary>
        /// Builds a stack of passes from the input path. Each pass is a full copy of the path in
        /// which every Z sits at most passDepth below its level in the previous pass, starting from
        /// the hogged surface, or from 0 when hogged is false. New passes are added until one pass
        /// needs no further lowering. The steps list passed by ref is only read. The result is null
        /// if stopped.
        /// </summary>
        private List<Step> calculatePlateauSteps(ref List<Step> steps, BitData bit, bool hogged, bool moveToRapids)
        {
            UIUpdate(progressText, "Calculating Plateauing");
            List<List<Step>> modified = new List<List<Step>>();
            float[] layerHeights = new float[steps.Count];
            float[] hogOffsets = new float[steps.Count];
            for (int i = 0; i < steps.Count; i++)
            {
                if (hogged)
                {
                    // Maps world X and Y to a pixel index by their fraction of the work size. For
                    // example, X 5 on a 10-wide work with 200 pixels gives column 100.
                    int pixelX = (int)(steps[i].X / currentSettings.workWidth * width);
                    int pixelY = (int)(steps[i].Y / currentSettings.workHeight * height);
                    // GetUpperBound is the last valid index (width-1), so column and row indices
                    // are clamped to at most width-2 and height-2.
                    if ((pixelX >= hogResult.GetUpperBound(0)))
                        pixelX = hogResult.GetUpperBound(0) - 1;
                    if ((pixelY >= hogResult.GetUpperBound(1)))
                        pixelY = hogResult.GetUpperBound(1) - 1;
                    hogOffsets[i] = hogResult[pixelX, pixelY];
                }
                else
                    hogOffsets[i] = 0;

                layerHeights[i] = steps[i].Z;

                float percent = ((float)i / (float)steps.Count) * 100f;
                updateProgress(percent);
                if (stopProcessing)
                {
                    return null;
                }
            }

            {
                bool last = true;
                do
                {
                    last = true;
                    List<Step> nextModified = new List<Step>();
                    for (int i = 0; i < steps.Count; i++)
                    {
                        // diff is how far the current level still sits above the target Z; a
                        // positive diff means material is left to remove.
                        float diff = hogOffsets[i] - layerHeights[i];
                        Step newStep = new Step();
                        newStep.X = steps[i].X;
                        newStep.Y = steps[i].Y;
                        newStep.preCode = steps[i].preCode;
                        newStep.canOptimize = steps[i].canOptimize;

                        // The test is strict, so a gap exactly equal to passDepth drops straight
                        // to the target. For example, hog level 0, target -0.5 and passDepth 0.2
                        // give -0.2, then -0.4, then -0.5, which is three passes.
                        if (diff > bit.passDepth)
                        {
                            last = false;
                            hogOffsets[i] -= bit.passDepth;
                            newStep.Z = hogOffsets[i];
                        }
                        else
                        {
                            // Once a step reaches its target it stays there, so every later pass
                            // repeats the same Z for that step.
                            hogOffsets[i] = layerHeights[i];
                            newStep.Z = layerHeights[i];
                        }
                        nextModified.Add(newStep);
                        if (stopProcessing)
                        {
                            return null;
                        }
                    }
                    // Passes are appended from shallowest to deepest, and each has exactly
                    // steps.Count entries, which the same-index comparison in processPlateau
                    // depends on.
                    modified.Add(nextModified);
                }
                while (!last);
            }

            return processPlateau(ref modified, moveToRapids);
        }

        /// <summary>
        /// Flattens the passes into one path. It can first lift matching steps to rapid height,
        /// then in each pass collapses every run of steps with Z above zero to its end points.
        /// Finally it joins the passes, with even-indexed passes run forward and odd-indexed passes
        /// run backward, each entered and left by a G01 move at rapidsHeight. The result is null if
        /// stopped.
        /// </summary>
        private List<Step> processPlateau(ref List<List<Step>> modified, bool moveToRapids)
        {
            List<Step> newPath = new List<Step>();
            long startTime = DateTime.Now.Ticks;
            if (moveToRapids)
            {
                //move up to grid offset to rapids height
                //we need to find the points that where at grid offset before, and move them out
                for (int i = modified.Count - 2; i >= 0; i--)
                {
                    for (int j = modified[i].Count - 1; j >= 0; j--)
                    {
                        // Passes are walked from the second-to-last back to the first. Each pass
                        // is therefore compared with its successor before it is itself lifted at
                        // the next, lower value of i. A step in pass i+1 that compares equal to
                        // the same index in pass i becomes a G00 move at rapidsHeight.
                        if (modified[i + 1][j] == modified[i][j])
                        {
                            modified[i + 1][j].Z = currentSettings.rapidsHeight;
                            modified[i + 1][j].preCode = "G00";
                        }
                    }
                }
            }
            if (stopProcessing) { return null; }

            //remove redundant steps
            for (int i = 0; i < modified.Count; i++)
            {
                // Builds a new list per pass. Steps at or below zero are copied as they are. A run
                // of steps above zero keeps its first step, the step just before the run ends, and
                // the first step after the run.
                List<Step> consolidated = new List<Step>();
                int j = 0;
                int total = modified[i].Count;
                while (j < total)
                {
                    updateProgress((float)j / (float)total * 100f);
                    // Example trace: Z values [-1, .5, .5, .5, -1] become [-1, .5 (index 1), .5
                    // (index 3), -1]. A run that reaches the end of the pass keeps only its first
                    // step, because the second add is guarded by j < total.
                    if (modified[i][j].Z > 0)
                    {
                        bool last = false;
                        int next = j + 1;
                        consolidated.Add(modified[i][j]);
                        if (next < total)
                        {
                            int counter = 0;
                            while (true)
                            {
                                counter++;
                                int index = j + counter;
                                // counter grows until index hits the end of the pass or a step at
                                // or below zero, which leaves j on that step.
                                if (index >= total || modified[i][index].Z <= 0)
                                {
                                    j += counter;
                                    if (j < total)
                                        consolidated.Add(modified[i][j - 1]);
                                    last = true;
                                    break;
                                }
                                if (stopProcessing)
                                {
                                    return null;
                                }
                            }
                        }
                        // Here the step that ended the run is added directly. The j += 1 that
                        // follows moves past it, so it is not added a second time.
                        if (next >= total || j >= total)
                            last = true;
                        else
                            consolidated.Add(modified[i][j]);
                        if (!last)
                        {
                            if (j + 1 + (modified[i].Count - j - 2) < modified.Count)
                            {
                                modified[i].RemoveRange(j + 1, modified[i].Count - j - 2);
                            }
                            total = modified[i].Count;
                            j += 1;
                        }
                    }
                    else
                        consolidated.Add(modified[i][j]);
                    // Advances to the next unvisited step whichever branch was taken.
                    j += 1;
                    if (stopProcessing)
                    {
                        return null;
                    }
                }
                modified[i] = consolidated;
            }
            if (stopProcessing) { return null; }

            // Empty passes are skipped. Direction still follows the pass index i, not the count of
            // non-empty passes.
            for (int i = 0; i < modified.Count; i++)
            {
                if (modified[i].Count == 0)
                    continue;
                // Even-indexed passes run from their first step to their last, then lift to
                // rapidsHeight above the last point.
                if (i % 2 == 0)
                {
                    //move to first position at rapids;
                    Step newStep = new Step();
                    newStep.preCode = "G01";
                    newStep.X = modified[i][0].X;
                    newStep.Y = modified[i][0].Y;
                    newStep.Z = currentSettings.rapidsHeight;
                    // No approach move is added before the first pass, so it begins directly at
                    // its first step.
                    if (i > 0)
                        newPath.Add(newStep);
                    for (int j = 0; j < modified[i].Count; j++)
                    {
                        newPath.Add(modified[i][j]);
                    }
                    //move to last position at rapids
                    newStep = new Step();
                    newStep.preCode = "G01";
                    newStep.X = modified[i][modified[i].Count - 1].X;
                    newStep.Y = modified[i][modified[i].Count - 1].Y;
                    newStep.Z = currentSettings.rapidsHeight;
                    newPath.Add(newStep);
                }
                else
                {
                    // Odd-indexed passes begin at rapidsHeight over their last point, run
                    // backward, and lift above their first point. In this way each pass starts
                    // near where the previous one ended.
                    Step lastStep = new Step();
                    lastStep.preCode = "G01";
                    lastStep.X = modified[i][modified[i].Count - 1].X;
                    lastStep.Y = modified[i][modified[i].Count - 1].Y;
                    lastStep.Z = currentSettings.rapidsHeight;
                    newPath.Add(lastStep);
                    for (int j = modified[i].Count - 1; j >= 0; j--)
                    {
                        newPath.Add(modified[i][j]);
                    }
                    Step newStep = new Step();
                    newStep.preCode = "G01";
                    newStep.X = modified[i][0].X;
                    newStep.Y = modified[i][0].Y;
                    newStep.Z = currentSettings.rapidsHeight;
                    newPath.Add(newStep);
                }
            }
            Console.WriteLine("plateau: " + (TimeSpan.FromTicks(DateTime.Now.Ticks - startTime)).ToString());
            return newPath;
        }
        /// <summary>
        /// Shares the rapid-lift step with processPlateau. Runs of steps above zero are shrunk in
        /// place by deleting their interior points, and the passes are then joined with alternating
        /// direction and no rapid moves in between. A run reaching the end of a pass keeps both its
        /// first and its last step here. The result is null if stopped.
        /// </summary>
        private List<Step> processPlateau2(ref List<List<Step>> modified, bool moveToRapids)
        {
            List<Step> newPath = new List<Step>();
            long startTime = DateTime.Now.Ticks;
            if (moveToRapids)
            {
                //move up to grid offset to rapids height
                //we need to find the points that where at grid offset before, and move them out
                for (int i = modified.Count - 2; i >= 0; i--)
                {
                    for (int j = modified[i].Count - 1; j >= 0; j--)
                    {
                        if (modified[i + 1][j] == modified[i][j])
                        {
                            modified[i + 1][j].Z = currentSettings.rapidsHeight;
                            modified[i + 1][j].preCode = "G00";
                        }
                    }
                }
            }
            if (stopProcessing) { return null; }

            //remove redundant steps
            for (int i = 0; i < modified.Count; i++)
            {
                int j = 0;
                int total = modified[i].Count;
                while (j < total)
                {
                    updateProgress((float)j / (float)total * 100f);
                    if (modified[i][j].Z > 0)
                    {
                        bool last = false;
                        int next = j + 1;
                        if (next < total)
                        {
                            while (true)
                            {
                                int index = next;
                                // next scans forward from j until it hits the end or a step at or
                                // below zero, so index ends up one past the run's last step.
                                if (index >= total || modified[i][index].Z <= 0)
                                {
                                    //delete
                                    int toDelete = index - j - 2;
                                    // toDelete counts the interior of the run. For example, a run
                                    // at indices 1 to 3 ending at index 4 gives 4-1-2 = 1, which
                                    // removes index 2 and keeps 1 and 3.
                                    if (toDelete > 0)
                                    {
                                        int leftToDelete = 0;
                                        int chunk = 100000;
                                        // Removal happens in blocks of 100000. For example, 250000
                                        // to delete is removed as 100000, 100000 and then 50000,
                                        // all at position j+1.
                                        while (leftToDelete < toDelete - chunk)
                                        {
                                            modified[i].RemoveRange(j + 1, chunk);
                                            leftToDelete += chunk;
                                        }
                                        modified[i].RemoveRange(j + 1, toDelete - leftToDelete);
                                    }
                                    // j moves onto the run's last kept step. The final j += 1 then
                                    // lands on the step that ended the run.
                                    j++;
                                    last = true;
                                    total = modified[i].Count;
                                    break;
                                }
                                else
                                {
                                    if (stopProcessing)
                                    {
                                        return null;
                                    }
                                    next += 1;
                                }
                            }
                        }
                        if (j + 1 >= modified[i].Count)
                            last = true;
                        if (!last)
                        {
                            if (j + 1 + (modified[i].Count - j - 2) < modified.Count)
                            {
                                modified[i].RemoveRange(j + 1, modified[i].Count - j - 2);
                            }
                            total = modified[i].Count;
                            j += 1;
                        }
                    }
                    j += 1;
                    if (stopProcessing)
                    {
                        return null;
                    }
                }
            }
            if (stopProcessing) { return null; }

            // The passes are concatenated directly, even-indexed forward and odd-indexed reversed,
            // with no added moves between them.
            for (int i = 0; i < modified.Count; i++)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < modified[i].Count; j++)
                    {
                        newPath.Add(modified[i][j]);
                    }
                }
                else
                {
                    for (int j = modified[i].Count - 1; j >= 0; j--)
                    {
                        newPath.Add(modified[i][j]);
                    }
                }
            }
            Console.WriteLine("plateau: " + (TimeSpan.FromTicks(DateTime.Now.Ticks - startTime)).ToString());
            return newPath;
        }

        /// <summary>
        /// Returns the highest imageHeights value in the pixel rectangle from (startX, startY) of
        /// size sizeX by sizeY, clipped at width and height. The floor is -carveDepth, so an empty
        /// rectangle returns -carveDepth.
        /// </summary>
        private float getHighestInGrid(int startX, int startY, float sizeX, float sizeY)
        {
            float highest = -currentSettings.carveDepth;
            for (int i = startY; i < startY + sizeY && i < height; i++)
            {
                for (int j = startX; j < startX + sizeX && j < width; j++)
                {
                    highest = Math.Max(highest, imageHeights[j, i]);
                }

            }
            return highest;
        }
        /// <summary>
        /// Appends a serpentine raster to steps. Each loop pass adds one left-to-right row and then
        /// one right-to-left row, with rows resolutionYStep pixels apart, and every point's Z comes
        /// from addStep. margin above 0 is treated as a hog run and margin 0 as a carve run.
        /// </summary>
        private void calculateSteps(BitData bit, ref List<Step> steps, float margin)
        {
            float pixelWidth = currentSettings.workWidth / width;

            // Row count for carving comes from the bit's stepover. For example, workHeight 10 and
            // passOverlap 0.05 give 201 rows, and 1000 pixels then give resolutionYStep
            // ceil(1000/201) = 5.
            int zigZag = (int)Math.Ceiling(currentSettings.workHeight / bit.passOverlap) + 1;
            if (margin > 0f)
            {
                zigZag = (int)Math.Ceiling(currentSettings.workHeight / (bit.diameter * 0.85f)) + 1;
            }
            // Hog runs use 0.85 of the diameter instead. For example, diameter 0.5 on workHeight
            // 10 gives 25 rows, which is a step of 40 pixels on 1000 rows.
            int resolutionYStep = (int)Math.Ceiling((float)height / (float)zigZag);

            long startTime = DateTime.Now.Ticks;
            // firstPassLength equals the length of the first row. generateGCode emits the
            // feed-rate line when it reaches that step index.
            stepsAcross = width;

            firstPassLength = width;

            float yHeight = 0;
            updateProgress(0);
            if (margin > 0f)
                UIUpdate(progressText, "Calculating Hog");
            else
                UIUpdate(progressText, "Calculating Carve");

            // Without overcut, the path stays the bit's pixel radius away from the image edges.
            // With overcut enabled for the current run type, it starts at pixel 0. A negative
            // margin matches neither condition and keeps the inset.
            int minX = bitRadiusX;
            if ((margin > 0f && currentSettings.overcutHog) || (margin == 0 && currentSettings.overcutCarve))
                minX = 0;
            int minY = bitRadiusY;
            if ((margin > 0f && currentSettings.overcutHog) || (margin == 0 && currentSettings.overcutCarve))
                minY = 0;

            int maxY = height - bitRadiusY;
            if ((margin > 0f && currentSettings.overcutHog) || (margin == 0 && currentSettings.overcutCarve))
                maxY = height - 1;
            // Only the first row of each pair is checked against maxY. The right-to-left row is
            // checked only against height.
            while (minY < maxY)  //bottom to top
            {
                float percent = ((minY) / ((float)height));
                yHeight = (percent) * currentSettings.workHeight;
                // The left-to-right row covers minX up to width-minX-2. The return row starts one
                // pixel further right, at width-1-minX.
                for (int j = minX; j < width - minX - 1; j++)   //left to right
                {
                    addStep(j, minY, j - 1, pixelWidth, yHeight, margin, true, ref steps);
                }
                minY += resolutionYStep;
                // Y is computed from the row's pixel fraction. For example, row 500 of 1000 on
                // workHeight 10 gives Y 5.
                if (minY >= height)
                    break;
                percent = ((minY) / ((float)height));
                yHeight = (percent) * currentSettings.workHeight;
                updateProgress(percent * 100);
                for (int j = width - 1 - minX; j >= minX; j--)   //right to left
                {
                    addStep(j, minY, j + 1, pixelWidth, yHeight, margin, true, ref steps);
                }
                minY += resolutionYStep;
                if (stopProcessing)
                {
                    return;
                }
            }
            long endTime = DateTime.Now.Ticks;
            Console.WriteLine("Carve Run Time: " + TimeSpan.FromTicks(endTime - startTime).ToString());
        }

        /// <summary>
        /// Fills bitShapeOffsets with the height of the bit's cutting surface above its tip at each
        /// pixel of a (2*bitRadiusX+1) by (2*bitRadiusY+1) grid centred on the tip. Cells outside
        /// the ellipse are -1, and getSafeZCarve ignores them.
        /// </summary>
        private void calculateBitShape(BitType bitType)
        {
            bitShapeOffsets = new float[bitRadiusX * 2 + 1, bitRadiusY * 2 + 1];
            if (bitType == BitType.BallNose)
            {
                for (int y = -bitRadiusY; y <= bitRadiusY; y++)
                {
                    float normalizedY = (float)y / bitRadiusY;

                    for (int x = -bitRadiusX; x <= bitRadiusX; x++)
                    {
                        float normalizedX = (float)x / (float)bitRadiusX;

                        // Ball nose profile. At normalized distance 0.6, 1 - 0.36 = 0.64, whose
                        // square root is 0.8, so the offset is 0.2 * radius. The centre is 0.
                        float calc = 1 - ((normalizedX * normalizedX) + (normalizedY * normalizedY));
                        if (calc < 0)
                            calc = (radSq);

                        bool inEllipse = (normalizedX * normalizedX) + (normalizedY * normalizedY) < 1;

                        bitShapeOffsets[x + bitRadiusX, y + bitRadiusY] = inEllipse ? (float)(1 - Math.Sqrt(calc)) * radius : -1;
                    }
                }
            }
            else if (bitType == BitType.EndMill)
            {
                for (int y = -bitRadiusY; y <= bitRadiusY; y++)
                {
                    float normalizedY = (float)y / bitRadiusY;

                    for (int x = -bitRadiusX; x <= bitRadiusX; x++)
                    {
                        float normalizedX = (float)x / (float)bitRadiusX;
                        bool inEllipse = (normalizedX * normalizedX) + (normalizedY * normalizedY) < 1;
                        // An end mill has a flat bottom, so every covered pixel has offset 0.
                        bitShapeOffsets[x + bitRadiusX, y + bitRadiusY] = inEllipse ? 0 : -1;
                    }
                }
            }
            else if (bitType == BitType.VCarve90 || bitType == BitType.VCarve60)
            {
                // mult is the tangent of the half-angle: 1 for the 90 degree bit and about 0.577
                // for the 60 degree bit.
                float mult = (float)Math.Tan(Math.PI / 4.0);
                if (bitType == BitType.VCarve60)
                    mult = (float)Math.Tan(Math.PI / 6.0);
                for (int y = -bitRadiusY; y <= bitRadiusY; y++)
                {
                    float normalizedY = (float)y / bitRadiusY;

                    for (int x = -bitRadiusX; x <= bitRadiusX; x++)
                    {
                        float normalizedX = (float)x / (float)bitRadiusX;

                        float len = (float)Math.Sqrt(normalizedX * normalizedX + normalizedY * normalizedY);
                        // The rise is the world distance from the tip divided by tan(half-angle).
                        // At half the radius this gives 0.5 * radius for the 90 degree bit and
                        // about 0.866 * radius for the 60 degree bit.
                        float newLen = (len / mult) * radius;
                        newLen = newLen < 0 ? (radius) : newLen;

                        bool inEllipse = (normalizedX * normalizedX) + (normalizedY * normalizedY) < 1;
                        newLen = inEllipse ? newLen : -1;
                        bitShapeOffsets[x + bitRadiusX, y + bitRadiusY] = newLen;
                    }
                }
            }

        }

        /// <summary>
        /// Sets radius in work units, enlarged by margin, together with its square and its size in
        /// image pixels on each axis. All of these are shared fields read by calculateBitShape,
        /// getSafeZCarve and the path builders.
        /// </summary>
        private void calculateBitParameters(BitData bit, float margin)
        {
            // For example, diameter 0.25 with margin 0.1 gives radius 0.1375.
            radius = bit.diameter * 0.5f * (1 + margin);
            radSq = radius * radius;

            float unitsDivider = (isMM ? (25.4f) : 1);
            // Pixels per work unit times radius, divided by 25.4 when isMM. For example, 1000
            // pixels over 10 units with radius 0.13 gives 13. Math.Round rounds halves to even,
            // and the result is clamped to at least 1.
            bitRadiusX = (int)Math.Round(width / currentSettings.workWidth / unitsDivider * radius);
            if (bitRadiusX < 1)
                bitRadiusX = 1;
            bitRadXSq = bitRadiusX * bitRadiusX;

            bitRadiusY = (int)Math.Round(height / currentSettings.workHeight / unitsDivider * radius);
            if (bitRadiusY < 1)
                bitRadiusY = 1;
            bitRadYSq = bitRadiusY * bitRadiusY;
        }


        /// <summary>
        /// Traces the work outline: the bottom edge left to right, the right edge upward, the top
        /// edge right to left and the left edge downward. Each point comes from addStep. The last
        /// step of each side is marked canOptimize false so optimizeSteps keeps the corners. The
        /// bit radius is recomputed here with zero margin, while margin is still passed to addStep.
        /// </summary>
        private void calculatePerimeter(BitData bit, ref List<Step> steps, float margin)
        {
            calculateBitParameters(bit, 0);
            float pixelWidth = currentSettings.workWidth / width;
            // When steps already exist, it first lifts at the last point and then rapids to (d/2,
            // d/2) at rapidsHeight. Both moves are kept through optimization.
            if (steps.Count > 0)
            {
                Step moveToRapids = new Step(steps[steps.Count - 1].X, steps[steps.Count - 1].Y, currentSettings.rapidsHeight);
                moveToRapids.canOptimize = false;
                moveToRapids.preCode = "G00";
                steps.Add(moveToRapids);

                Step moveToZero = new Step(bit.diameter * 0.5f, bit.diameter * 0.5f, currentSettings.rapidsHeight);
                moveToZero.canOptimize = false;
                moveToZero.preCode = "G00";
                steps.Add(moveToZero);
            }
            int py = bitRadiusY;

            int px = bitRadiusX;
            int end = width - bitRadiusX;
            float yPos = bit.diameter * 0.5f;
            // With overcut enabled, the outline runs along pixel 0 and the far edges instead of
            // sitting one bit radius inside them.
            if ((margin > 0f && currentSettings.overcutHog) || (margin == 0 && currentSettings.overcutCarve))
            {
                py = 0;
                px = 0;
                yPos = 0;
                end = width;
            }
            for (; px < end; px++)   //left to right
            {
                addStep(px, py, px - 1, pixelWidth, yPos, margin, true, ref steps);
            }
            if (steps.Count > 0)
                steps[steps.Count - 1].canOptimize = false;

            if ((margin > 0f && currentSettings.overcutHog) || (margin == 0 && currentSettings.overcutCarve))
            {
                px = width - 1;
                py = 0;
                end = height;
            }
            else
            {
                px = width - bitRadiusX;
                py = bitRadiusY + 1;
                end = height - bitRadiusY;
            }
            // On the vertical sides, Y is recomputed from each row's pixel fraction. The bottom
            // edge instead used a fixed yPos.
            for (; py < end; py++)   //bottom to top
            {
                yPos = (float)py / (float)height * currentSettings.workHeight;
                addStep(px, py, px, pixelWidth, yPos, margin, true, ref steps);
            }
            if (steps.Count > 0)
                steps[steps.Count - 1].canOptimize = false;

            if ((margin > 0f && currentSettings.overcutHog) || (margin == 0 && currentSettings.overcutCarve))
            {
                px = width - 1;
                py = height - 1;
                end = 0;
            }
            else
            {
                px = width - bitRadiusX;
                py = height - bitRadiusY;
                end = bitRadiusX;
            }

            // The top edge uses one Y, taken from its pixel row.
            yPos = (float)py / (float)height * currentSettings.workHeight;
            for (; px >= end; px--)   //right to left
            {
                addStep(px, py, px + 1, pixelWidth, yPos, margin, true, ref steps);
            }
            if (steps.Count > 0)
                steps[steps.Count - 1].canOptimize = false;

            if ((margin > 0f && currentSettings.overcutHog) || (margin == 0 && currentSettings.overcutCarve))
            {
                px = 0;
                py = height - 1;
                end = 0;
            }
            else
            {
                px = bitRadiusX;
                py = height - 1 - bitRadiusY;
                end = bitRadiusY;
            }
            for (; py >= end; py--)   //top to bottom
            {
                yPos = (float)py / (float)height * currentSettings.workHeight;
                addStep(px, py, px, pixelWidth, yPos, margin, true, ref steps);
            }
            if (steps.Count > 0)
                steps[steps.Count - 1].canOptimize = false;

        }

        /// <summary>
        /// Bilinear interpolation of imageHeights at world point (x, y). For example, nx 2.25 and
        /// ny 3.5 weight the left and right columns 0.75 and 0.25, then the two rows 0.5 each.
        /// </summary>
        private float getImageHeight(float x, float y)
        {
            float result = 0;

            float nx = x / currentSettings.workWidth * width;
            int left = (int)Math.Floor(nx);
            int right = left + 1;

            float ny = y / currentSettings.workHeight * height;
            int bottom = (int)Math.Floor(ny);
            int top = bottom + 1;

            // It reads column left+1 and row bottom+1. The point must therefore map to 0 <= nx <
            // width-1 and 0 <= ny < height-1, or the indexing throws.
            float BL = imageHeights[left, bottom];
            float TL = imageHeights[left, top];
            float BR = imageHeights[right, bottom];
            float TR = imageHeights[right, top];

            float bottomRow = (right - nx) * BL + (nx - left) * BR;
            float topRow = (right - nx) * TL + (nx - left) * TR;

            result = (top - ny) * bottomRow + (ny - bottom) * topRow;

            return result;
        }

        /// <summary>
        /// Returns the lowest tip Z at pixel (x, y) where the bit's surface sits at or above every
        /// sampled pixel's height plus margin. Because result only grows, the answer equals the
        /// maximum of the pixel's own height and each sampled (height + margin - offset). For
        /// example, a neighbour at 0.3 with offset 0.1 lifts the tip to 0.2.
        /// </summary>
        private float getSafeZCarve(int x, int y, float margin)
        {
            float result = imageHeights[x, y];

            // The footprint is sampled at every bitRadius/20th pixel, with at least 1. For
            // example, a radius of 45 pixels samples every 2nd pixel.
            int strideX = bitRadiusX / 20;
            strideX = strideX > 0 ? strideX : 1;
            int strideY = bitRadiusY / 20;
            strideY = strideY > 0 ? strideY : 1;

            // The window is clipped to the image. The upper bounds are exclusive, so the
            // footprint's last row and column (index 2*bitRadius) are not sampled.
            int minRY = ((1 > (y - bitRadiusY)) ? 0 : (y - bitRadiusY));
            int maxRY = ((height < (y + bitRadiusY)) ? height : (y + bitRadiusY));
            int minRX = ((1 > (x - bitRadiusX)) ? 0 : (x - bitRadiusX));
            int maxRX = ((width < (x + bitRadiusX)) ? width : (x + bitRadiusX));
            int realY;
            for (int ry = minRY; ry < maxRY; ry += strideY)
            {
                realY = ry - y;
                for (int rx = minRX; rx < maxRX; rx += strideX)
                {
                    int realX = rx - x;
                    // Indices are shifted by the bit radius because bitShapeOffsets is centred on
                    // the tip.
                    float offset = bitShapeOffsets[realX + bitRadiusX, realY + bitRadiusY];
                    if (offset >= 0)
                    {
                        float imageHeight = imageHeights[rx, ry] + margin;
                        float calculatedHeight = result + offset;
                        float diff = (imageHeight - calculatedHeight);
                        diff = diff < 0 ? 0 : diff;
                        // Only upward corrections are applied, so an earlier lift is never undone
                        // by a later sample.
                        result += diff;
                    }
                }
            }
            // Points that would end below -carveDepth are sent to rapidsHeight instead.
            if (result < -currentSettings.carveDepth)
                return currentSettings.rapidsHeight;
            else
                return result;
        }

        /// <summary>
        /// Appends one step at pixel column x and the given world Y, with Z from getSafeZCarve. The
        /// move type is chosen by the rapidWhite and rapidAlpha settings.
        /// </summary>
        private void addStep(int x, int y, int lastX, float pixelWidth, float yPos, float margin, bool canOptimize, ref List<Step> steps)
        {
            Step newStep = new Step();
            // World X is the pixel column times pixelWidth. Y is supplied already in world units
            // by the caller.
            newStep.X = x * pixelWidth;
            newStep.Y = yPos;
            float z = getSafeZCarve(x, y, margin);
            newStep.Z = z;
            // With rapidWhite, any Z at or above -0.0001 is raised to rapidsHeight. A Z between
            // -0.0001 and 0 keeps preCode G01 while being raised.
            if (currentSettings.rapidWhite)
            {
                newStep.preCode = z < 0 ? "G01" : "G00";
                if (newStep.Z >= -0.0001)
                    newStep.Z = currentSettings.rapidsHeight;
            }
            else if (currentSettings.rapidAlpha)
            {
                // With rapidAlpha, Z is left unchanged and only steps above zero become G00.
                newStep.preCode = z <= 0 ? "G01" : "G00";
            }
            else
            {
                newStep.preCode = "G01";
            }
            newStep.canOptimize = canOptimize;
            steps.Add(newStep);
        }
        /// <summary>
        /// Writes G-code for stepsToCode. A header and spindle lines come first unless the
        /// PCNC_Auto post processor is chosen, then a rapid to rapidsHeight and home. After that
        /// there is one move per step, shifted by the chosen origin. lineCount is set to the number
        /// of steps planned for output.
        /// </summary>
        private StringBuilder generateGCode(ref List<Step> stepsToCode, BitData bit, bool slowFirstPass, int trialMax, ref int lineCount)
        {
            StringBuilder sb = new StringBuilder();
            float rapidsHeight = currentSettings.rapidsHeight;
            // For PCNC_Auto without isMM, every output coordinate is scaled by 25.4. For example,
            // rapidsHeight 0.25 is written as 6.35.
            if (currentSettings.postProcessor == PostProcessor.PCNC_Auto && !isMM)
            {
                rapidsHeight *= 25.4f;
            }
            // The chosen corner is subtracted from every X and Y. For example, a centre origin on
            // a 10 by 8 work turns step (5, 4) into (0, 0). Lower-left needs no offset.
            Vector3 offset = Vector3.Zero;
            if (originCenter.Checked)
                offset = new Vector3(currentSettings.workWidth / 2f, currentSettings.workHeight / 2f, 0);
            else if (originLowerRight.Checked)
                offset = new Vector3(currentSettings.workWidth, 0, 0);
            else if (originUpperLeft.Checked)
                offset = new Vector3(0, currentSettings.workHeight, 0);
            else if (originUpperRight.Checked)
                offset = new Vector3(currentSettings.workWidth, currentSettings.workHeight, 0);

            if (currentSettings.postProcessor != PostProcessor.PCNC_Auto)
            {
                sb.AppendLine("(Carving Dimensions: " + currentSettings.carveDepth.ToString(CultureInfo.InvariantCulture) + "x" + currentSettings.workWidth.ToString(CultureInfo.InvariantCulture) + "x" + currentSettings.workHeight.ToString(CultureInfo.InvariantCulture) + ")");
                sb.AppendLine("(Carving Depth: " + currentSettings.carveDepth.ToString(CultureInfo.InvariantCulture) + ")");
                sb.AppendLine("(Carve Direction: " + (currentSettings.cutAxis == 0 ? "X Axis" : "Y Axis") + ")");
                sb.AppendLine("(Bit: " + bit.bitType + " " + bit.diameter.ToString("0.###", CultureInfo.InvariantCulture) + " speed: " + bit.feedSpeed.ToString("0.##", CultureInfo.InvariantCulture) + ")");
                sb.AppendLine("(Bit Stepover: " + bit.passOverlap.ToString("0.#####", CultureInfo.InvariantCulture) + ")");

                sb.AppendLine("G00 (rapids)");
                // G20 or G21 follows bit.units, not isMM.
                if (bit.units == Units.Inch)
                    sb.AppendLine("G20 (inches)");
                else
                    sb.AppendLine("G21 (mm)");
                sb.AppendLine("G17 (xy plane)"); //xy plane is active
                sb.AppendLine("G90 (absolute positioning)");
                sb.AppendLine("G40 (cancel cutter radius compensation)");
                sb.AppendLine("G49 (cancel tool length offset)");
                sb.AppendLine("G80 (cancel motion)");
            }

            if (currentSettings.postProcessor != PostProcessor.PCNC_Auto)
            {
                sb.AppendLine("G94 (units per minute)");
                sb.AppendLine("G97 S" + bit.spindleSpeed.ToString() + " (set spindle speed)");
                if (bit.spindleCW)
                    sb.AppendLine("M3 (turn on spindle CW)");
                else
                    sb.AppendLine("M4 (turn on spindle CCW)"); //m4 is CCW
            }
            // Z is raised on its own line first, so the bit is up before the move to home.
            sb.AppendLine("G00 Z" + rapidsHeight.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("G00 X0 Y0 Z" + rapidsHeight.ToString(CultureInfo.InvariantCulture) + " (rapids to a bit above home)");

            lineCount = stepsToCode.Count;
            // When no license is loaded, or its type is None or Trial, output is capped at
            // trialMax steps.
            if (license == null || license.LicenseType == LicenseType.None || license.LicenseType == LicenseType.Trial)
            {
                lineCount = Math.Min(trialMax, lineCount);
            }
            for (int i = 0; i < lineCount; i++)
            {
                if (slowFirstPass)
                {
                    // Only a single F line is written, just before step firstPassLength.
                    if (i == firstPassLength)
                    {
                        sb.AppendLine("F" + bit.feedSpeed.ToString(CultureInfo.InvariantCulture));
                    }
                }
                float argX = stepsToCode[i].X;
                float argY = stepsToCode[i].Y;
                float argZ = stepsToCode[i].Z;
                argX -= offset.X;
                argY -= offset.Y;
                if (currentSettings.postProcessor == PostProcessor.PCNC_Auto && !isMM)
                {
                    argX *= 25.4f;
                    argY *= 25.4f;
                    argZ *= 25.4f;
                }
                // A cutAxis of 0 writes X and Y as they are. Any other value swaps them so the
                // raster runs along machine Y. Values use five decimals in the invariant culture.
                if (currentSettings.cutAxis == 0)
                    sb.AppendLine(stepsToCode[i].preCode + " X" + argX.ToString("0.00000", CultureInfo.InvariantCulture) + " Y" + argY.ToString("0.00000", CultureInfo.InvariantCulture) + " Z" + argZ.ToString("0.00000", CultureInfo.InvariantCulture));
                else
                    sb.AppendLine(stepsToCode[i].preCode + " X" + argY.ToString("0.00000", CultureInfo.InvariantCulture) + " Y" + argX.ToString("0.00000", CultureInfo.InvariantCulture) + " Z" + argZ.ToString("0.00000", CultureInfo.InvariantCulture));

                // On a stop the partial text is returned, while lineCount still holds the planned
                // count.
                if (stopProcessing)
                {
                    return sb;

                }
            }

            return sb;
        }

        /// <summary>
        /// Appends a G01 lift to rapidsHeight above the last step, if there is one, and then a G01
        /// move to (0, 0) at rapidsHeight. An empty list gets only the home move.
        /// </summary>
        private void goOverHome(ref List<Step> steps)
        {
            Step newStep;
            if (steps.Count > 0)
            {
                newStep = new Step(steps[steps.Count - 1].X, steps[steps.Count - 1].Y, currentSettings.rapidsHeight);
                newStep.preCode = "G01";
                steps.Add(newStep);
            }
            newStep = new Step(0, 0, currentSettings.rapidsHeight);
            newStep.preCode = "G01";
            steps.Add(newStep);
        }

        /// <summary>
        /// Pulls each interior point toward the line through its neighbours. Updates are made in
        /// place and in order, so each point's previous neighbour has already been smoothed. Lists
        /// shorter than three steps are left unchanged.
        /// </summary>
        private void smoothSteps(ref List<Step> stepsToSmooth, float amount, float angleCutoff)
        {
            if (stepsToSmooth.Count < 3)
                return;

            for (int i = 1; i < stepsToSmooth.Count - 1; i++)
            {
                Vector3 A = new Vector3(stepsToSmooth[i - 1].X, stepsToSmooth[i - 1].Y, stepsToSmooth[i - 1].Z);
                Vector3 C = new Vector3(stepsToSmooth[i + 1].X, stepsToSmooth[i + 1].Y, stepsToSmooth[i + 1].Z);
                Vector3 B = new Vector3(stepsToSmooth[i].X, stepsToSmooth[i].Y, stepsToSmooth[i].Z);

                Vector3 dirAC = C - A;

                float dist = (B - A).Length();
                dirAC.Normalize();
                // B2 lies on line A to C at the same distance from A as B. For example, A (0,0,0),
                // B (1,0,1) and C (2,0,0) give B2 at about (1.414, 0, 0).
                Vector3 B2 = A + (dirAC * dist);
                Vector3 dirToTarget = B2 - B;
                // amount is the fraction of the way to move: 0 leaves B unchanged and 1 puts it on
                // the line. With 0.5 the example above moves B to about (1.207, 0, 0.5).
                B += dirToTarget * amount;


                Step newStep = stepsToSmooth[i];
                newStep.X = B.X;
                newStep.Y = B.Y;
                newStep.Z = B.Z;
                stepsToSmooth[i] = newStep;
                if (stopProcessing)
                {
                    return;
                }
            }
        }


        /// <summary>
        /// Drops interior points that lie on a straight line with their neighbours, meaning the
        /// A-&gt;B and B-&gt;C directions give dot &gt; 0.999999. Points with canOptimize false
        /// are always kept. With fewer than 2 steps the same list instance is returned.
        /// </summary>
        private List<Step> optimizeSteps(ref List<Step> stepsToOptimize)
        {
            if (stepsToOptimize.Count < 2)
                return stepsToOptimize;
            List<Step> optimized = new List<Step>();
            // The first and last steps are always kept.
            optimized.Add(stepsToOptimize[0]);

            for (int i = 1; i < stepsToOptimize.Count - 1; i++)
            {
                Vector3 A = new Vector3(stepsToOptimize[i - 1].X, stepsToOptimize[i - 1].Y, stepsToOptimize[i - 1].Z);
                Vector3 B = new Vector3(stepsToOptimize[i].X, stepsToOptimize[i].Y, stepsToOptimize[i].Z);
                Vector3 C = new Vector3(stepsToOptimize[i + 1].X, stepsToOptimize[i + 1].Y, stepsToOptimize[i + 1].Z);

                float dot = Vector3.Dot(Vector3.Normalize(B - A), Vector3.Normalize(C - B));//angle between A->B and B->C

                // A point where the path turns back on itself is kept, since the cut must reach it.
                if (dot <= 0.999999f || !stepsToOptimize[i].canOptimize)
                {
                    // When a point is kept, its predecessor is added too if it was dropped, so the
                    // straight segment leading into the kept point keeps its start. The check
                    // prevents adding the predecessor twice.
                    if (optimized[optimized.Count - 1] != stepsToOptimize[i - 1])
                        optimized.Add(stepsToOptimize[i - 1]);
                    optimized.Add(stepsToOptimize[i]);
                }
                if (stopProcessing)
                {
                    return null;
                }
            }
            // The last step is appended after the loop, since the loop only looks at interior
            // points.
            optimized.Add(stepsToOptimize[stepsToOptimize.Count - 1]);
            return optimized;
        }
        #endregion
        /// <summary>
        /// Toggles drawing of the fine path in the viewer to match the check box.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            xnaViewer1.RenderFinePath = checkBox2.Checked;
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            xnaViewer1.RenderHogPath = checkBox3.Checked;
        }

        private void checkBox4_CheckedChanged(object sender, EventArgs e)
        {
            xnaViewer1.Render3DCarve = checkBox4.Checked;
        }

        /// <summary>
        /// Always shows the save-as prompt, then refreshes the title to reflect the saved project.
        /// </summary>
        private void saveASToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveProject(true);
            updateTitlebar();
        }

        /// <summary>
        /// Ignored while processing is running.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            if (isProcessing)
                return;
            pickingBit = 0;
            
            // BitManager receives carveBit by ref and runs modally, so the method waits until the
            // dialog is closed.
            Form BitBox = new BitManager(ref carveBit);
            BitBox.ShowDialog(this);
            BitBox.Dispose();
            // The project is marked unsaved after the dialog closes whether or not a bit was
            // changed.
            IsSaved = false;
        }
    }
}
