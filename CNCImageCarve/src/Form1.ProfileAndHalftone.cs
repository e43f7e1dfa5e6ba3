using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

using CNCHelper;
using ClipperLib;
using Rhino.Licensing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;


namespace CNCImageCarve
{
    public partial class Form1 : Form
    {
        private void findAlphaOutlines()
        {
            if (pictureBox1.Image == null)
                return;

            isProcessing = true;
            // convertOutlineToBitPath appends to this list, so it is reset each run.
            outlineSteps = new List<Step>();

            carveImage = new Bitmap(currentSettings.image);
            Bitmap modifiedImage = processImage(true); //generate a carve image in order to find the parts of the image we dont cut

            imageAlpha = new bool[width, height];
            
            UIUpdate(progressText, "Converting Alpha");
            processBitmapToAlphaBool(ref modifiedImage, width, height, ref imageAlpha);

            convertAlphaToWalls();

            outlinePoints.Clear();

            UIUpdate(progressText, "Finding Loops");
            
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (wallData[x, y].isWall && !wallData[x, y].tested)
                    {
                        outlinePoints.Add(new List<IntPoint>());
                        findNextOutlinePoint(x, y, 0, 1, width, height);
                    }
                }
            }
            // Joining has to happen while the points are still in pixels, because connectOutlines
            // uses pixel-sized distance thresholds.
            connectOutlines(); //take the many different cutout areas and connect as much as is possible
			
			//convert the points from pixel space to mm
			//also we need to convert from float (2.7million points in areas...) to integer space (25400 points in area) which is reasonable accuracy for our purposes
			int conversion = 1000; //this would also allow the use of imperial space but i think it has issues with being too high resolution and dying.
			for(int i = 0; i < outlinePoints.Count; i++)
			{
				for(int j = 0; j < outlinePoints[i].Count; j++)
				{
					IntPoint p = outlinePoints[i][j];
                    // Converts pixels to work units times 1000, as integers for Clipper. For
                    // example, x = 250 in a 500-pixel-wide image on a 10-wide work area becomes
                    // 250/500*10*1000 = 5000. The 1/conversion scale passed to
                    // convertOutlineToBitPath undoes this.
                    p.X = (int)((p.X / (float)width) * currentSettings.workWidth * conversion);
                    p.Y = (int)((p.Y / (float)height) * currentSettings.workHeight * conversion);
					outlinePoints[i][j] = p;
				}
			}
			
			UIUpdate(progressText, "Processing Loops");
			outlinePoints = Clipper.SimplifyPolygons(outlinePoints);
			
			drawPolygons();
			int side = swapProfileSide.Checked ? -1 : 1;
			// Offsets every loop by half the bit diameter plus profileOffset, so the bit's edge
			// rather than its centre follows the outline. For example, a 0.25 bit with no extra
			// offset shifts by 0.125*1000 = 125 integer units. The checkbox flips the sign to cut
			// on the other side.
			ClipperOffset offsetter = new ClipperOffset(3);
			offsetter.AddPaths(outlinePoints, JoinType.jtRound, EndType.etClosedPolygon);
			outlinePoints = new List<List<IntPoint>>();
			offsetter.Execute(ref outlinePoints, (int)(((currentSettings.profileBit.diameter * 0.5f) + currentSettings.profileOffset) * conversion * side));
			
			for(int i = 0; i < outlinePoints.Count; i++)
			{
				convertOutlineToBitPath(outlinePoints[i], (1f/conversion));
			}
			
			//optimize the profile step list so we dont overanalyze pieces
			optimizeProfileSteps(ref outlineSteps);
			
			//calculate the x/y plateau locations given the diameter of our bits
			//that way we know where we have to traverse and can write valid gcode
			outlineSteps = calculatePlateauSteps(ref outlineSteps, profileBit, false, false);

			xnaViewer1.setProfilePathLines(ref outlineSteps);
            updateProgress(0);

            xnaViewer1.updateDraw();

			//write the gcode file
            int lineCount = 0;
            // The feed rate rides on the first step's preCode, and an empty step list is left
            // without it.
            if (outlineSteps.Count > 0)
                outlineSteps[0].preCode = "F" + currentSettings.profileBit.feedSpeed.ToString(CultureInfo.InvariantCulture);
            
			profileString = generateGCode(ref outlineSteps, profileBit, false, 0, ref lineCount);
            
            UIUpdate(progressText, "");
			isProcessing = false;
        }
		
		//optimize the overall step list so we dont overanalyze too many smallish line segments
        private List<Step> optimizeProfileSteps(ref List<Step> stepsToOptimize)
        {
            if (stepsToOptimize.Count < 2)
                return stepsToOptimize;

            List<Step> newSteps = new List<Step>();

            float pixelOffsetX = currentSettings.workWidth / (float)currentSettings.image.Width;
            float pixelOffsetY = currentSettings.workHeight / (float)currentSettings.image.Height;
			
			float optConstant = 2.01f;
			
			// The cutoff is 2.01 pixel diagonals in work units. For example, a 10 by 10 area over
			// 500 by 500 pixels gives a 0.02 pixel, a 0.0283 diagonal and a cutoff of about 0.057.
			float distanceCutOff = (float)Math.Sqrt((pixelOffsetX * pixelOffsetX) + (pixelOffsetY * pixelOffsetY)) * optConstant;

			newSteps.Add(stepsToOptimize[0]);
			
			for(int s1 = 1 ; s1 < stepsToOptimize.Count-1 ; s1++)
			{
                Vector3 step0 = new Vector3(stepsToOptimize[s1 - 1].X, stepsToOptimize[s1 - 1].Y, stepsToOptimize[s1 - 1].Z);
                Vector3 step1 = new Vector3(stepsToOptimize[s1].X, stepsToOptimize[s1].Y, stepsToOptimize[s1].Z);
                
	            float distanceStep01 = (step1 - step0).Length();
	
	            // A step closer than the cutoff to its predecessor is not added here.
	            if (!(distanceStep01 < distanceCutOff))
	            {
	            	//step0 and step1 are far enough apart to analyze if we should merge/drop them
                    if (stopProcessing == true)
                        return null;
                    
                    Vector3 step2 = new Vector3(stepsToOptimize[s1 + 1].X, stepsToOptimize[s1 + 1].Y, stepsToOptimize[s1 + 1].Z);
	            	
	            	//calculate the overall angle between the step direction and the next direction ( even though there is a step in between)
                    float dot = Math.Abs(Vector3.Dot(Vector3.Normalize(step1 - step0), Vector3.Normalize(step2 - step1)));
	            	
	            	if (dot > 0.9999f)
	            		continue; //this step is unneeded.  Both directions are equal so we clearly wont change direction between models
	            	
	            	Step newStep = stepsToOptimize[s1];
	            	
	            	// On short segments at one Z, corners sharper than about 5.7 degrees (dot
	            	// below 0.995) are softened. The middle point moves 55% of the way toward the
	            	// midpoint of its neighbours.
	            	if (distanceStep01 < (distanceCutOff * 5.0f) //points can only be this close together
	            	    && dot < 0.995f
	            	   && step0.Z == step1.Z
	            	    && step0.Z == step2.Z)
	            	{
	            		Vector3 average = (step2 + step0) * 0.5f;
	            		
	            		Vector3 offset = (average - step1) * 0.55f;
	            		
	            		step1 = step1 + offset;
	            		newStep.X = step1.X;
	            		newStep.Y = step1.Y;
	            		newStep.Z = step1.Z;
	            	}
	            	
	            	//add the step we want to keep if it is not using the same index for pieces
                    if (newSteps[newSteps.Count - 1] != stepsToOptimize[s1 - 1])
	            		newSteps.Add(stepsToOptimize[s1-1]);
	            	
	            	newSteps.Add(newStep);
                }
            }
	
			//we always add the last one always as its the start of the next connection, we just want to make sure we didnt already add the first in the special case it interferes with things
			newSteps.Add(stepsToOptimize[stepsToOptimize.Count-1]);
			
            return newSteps;
        }

        /// <summary>
        /// Draws the loops into polygons.png in the working directory. It expects integer work
        /// units, which it scales back to pixels with 0.001 and flips in Y, so it must run after
        /// the conversion.
        /// </summary>
        private void drawPolygons()
        {
            //debug draw the polygons to a seperate image
            Random random = new Random();
            Bitmap outlinePolyImage = new Bitmap(width, height);
            Graphics graph = Graphics.FromImage(outlinePolyImage);
            graph.Clear(Color.White);
            for (int i = 0; i < outlinePoints.Count; i++)
            {
                Pen pen = new Pen(Color.FromArgb(random.Next(255), random.Next(255), random.Next(255)));
                for (int j = 1; j < outlinePoints[i].Count; j++)
                {
                    int sx = (int)((outlinePoints[i][j - 1].X * 0.001f / currentSettings.workWidth) * width);
                    int sy = height - (int)((outlinePoints[i][j - 1].Y * 0.001f / currentSettings.workHeight) * height);
                    int ex = (int)((outlinePoints[i][j].X * 0.001f / currentSettings.workWidth) * width);
                    int ey = height - (int)((outlinePoints[i][j].Y * 0.001f / currentSettings.workHeight) * height);
                    graph.DrawLine(pen, new Point(sx, sy), new Point(ex, ey));
                }
                graph.DrawLine(pen, new Point((int)((outlinePoints[i][outlinePoints[i].Count - 1].X * 0.001f / currentSettings.workWidth) * width), height - (int)((outlinePoints[i][outlinePoints[i].Count - 1].Y * 0.001f / currentSettings.workHeight) * height)),
                    new Point((int)((outlinePoints[i][0].X * 0.001f / currentSettings.workWidth) * width), height - (int)((outlinePoints[i][0].Y * 0.001f / currentSettings.workHeight) * height)));

                // Loops with more than 10 points get a 5x5 box at the start point and a black 3x3
                // box at the end point.
                if (outlinePoints[i].Count > 10)
                {
                    int dx = (int)((outlinePoints[i][0].X * 0.001f / currentSettings.workWidth) * width);
                    int dy = height - (int)((outlinePoints[i][0].Y * 0.001f / currentSettings.workHeight) * height);
                    graph.DrawRectangle(pen, new Rectangle(dx, dy, 5, 5));

                    dx = (int)((outlinePoints[i][outlinePoints[i].Count - 1].X * 0.001f / currentSettings.workWidth) * width);
                    dy = height - (int)((outlinePoints[i][outlinePoints[i].Count - 1].Y * 0.001f / currentSettings.workHeight) * height);
                    graph.DrawRectangle(Pens.Black, new Rectangle(dx, dy, 3, 3));
                }
                pen.Dispose();
            }
            outlinePolyImage.Save("polygons.png");
            graph.Dispose();
            outlinePolyImage.Dispose();
        }

        private void connectOutlines()
        {
            //seperate out the paths that are closed loops already
            List<List<IntPoint>> closedPaths = new List<List<IntPoint>>();
            List<List<IntPoint>> workingPaths = new List<List<IntPoint>>();
            for(int i = 0; i < outlinePoints.Count; i++)
            {
            	// Fewer than 3 points cannot form a loop. Such fragments still go to the working
            	// pile and may be joined to others.
            	if(outlinePoints[i].Count < 3)
            	{
                    workingPaths.Add(outlinePoints[i]);
            		//something is wrong.  Just put it on the pile and ignore it
            		continue;
            	}
                float dx = outlinePoints[i][0].X - (outlinePoints[i][outlinePoints[i].Count - 1].X);
                float dy = outlinePoints[i][0].Y - (outlinePoints[i][outlinePoints[i].Count - 1].Y);
                float dist = dx * dx + dy * dy;
                // A squared distance up to 2.1 covers direct and diagonal pixel neighbours
                // (squared distance 1 or 2), so the trace already closed on itself.
                if ( dist <= 2.1)
                {
                    closedPaths.Add(outlinePoints[i]);
                }
                else
                {
                    workingPaths.Add(outlinePoints[i]);
                }
            }
			
			//reorder the points to minimize the overall connection distance points
			for(int i = 0; i < workingPaths.Count-1; i++)
			{
				int indexA = i+1;
				int reverseA = 0;
				// Only ends closer than a squared distance of 50 (about 7 pixels) count as
				// joinable. Pairs further apart stay separate paths.
				float distanceA = 50;
				int closestStart = workingPaths[i].Count-1;
				
				bool updated = false;
				for(int j = i+1; j < workingPaths.Count; j++)
				{
                    int closestEnd = 0;
					// The four cases pair this path's end or start with the other path's start or
					// end, and k picks how the two are stitched below.
					for(int k = 0; k < 4; k++)
					{
						if(k == 0)
						{
							closestStart = workingPaths[i].Count-1; //end
							closestEnd = 0; //start
						}
						else if(k == 1)
						{
							closestStart = workingPaths[i].Count-1; //end
							closestEnd = workingPaths[j].Count-1; //end
						}
						else if(k == 2)
						{
							closestStart = 0; //start
							closestEnd = workingPaths[j].Count-1; //end
						}
						else if(k == 3)
						{
							closestStart = 0; //start
							closestEnd = 0 ; //start
						}
						float dx = workingPaths[i][closestStart].X - workingPaths[j][closestEnd].X;
						float dy = workingPaths[i][closestStart].Y - workingPaths[j][closestEnd].Y;
						float dist = (dx * dx + dy * dy);
						if(dist < distanceA)
						{
							indexA = j;
							reverseA = k;
							distanceA = dist;
							updated = true;
						}
					}
				}
				if(updated == true)
				{
					// k = 0 appends as is, 1 appends reversed, 2 prepends as is, and 3 reverses
					// this path and then appends. In every case the two nearest ends meet.
					if(reverseA == 0)
					{
						workingPaths[i].AddRange(workingPaths[indexA]);
					}
					else if(reverseA == 1)
					{
						for(int k = workingPaths[indexA].Count-1; k >= 0; k--)
						{
							workingPaths[i].Add(workingPaths[indexA][k]);
						}
					}
					else if(reverseA == 2)
					{
						workingPaths[i].InsertRange(0,workingPaths[indexA]);
					}
					else if(reverseA == 3)
					{
						List<IntPoint> temp = new List<IntPoint>();
						for(int k = workingPaths[i].Count-1; k >= 0; k--)
						{
							temp.Add(workingPaths[i][k]);
						}
						temp.AddRange(workingPaths[indexA]);
						workingPaths[i].Clear();
						workingPaths[i].AddRange(temp);
					}
					// indexA is always greater than i, so removing it leaves path i at the same
					// index.
					workingPaths.RemoveAt(indexA);
					
					float dx = workingPaths[i][workingPaths[i].Count-1].X - (workingPaths[i][0].X);
	                float dy = workingPaths[i][workingPaths[i].Count-1].Y - (workingPaths[i][0].Y);
	                float dist = dx * dx + dy * dy;
	                if ( dist < 2.1)
	                {
	                    closedPaths.Add(workingPaths[i]);
	                    workingPaths.RemoveAt(i);
	                }
					// Stays on index i so the merged path is tested for another join. If it closed
					// and was removed, the path that moved into index i is handled next.
					i -= 1;
				}
			}
            // Closed loops come first, with the still-open paths after them.
            outlinePoints.Clear();
            outlinePoints.AddRange(closedPaths);
            outlinePoints.AddRange(workingPaths);
        }

        private void convertOutlineToBitPath(List<IntPoint> outline, float scale)
        {
            if (outline.Count < 1)
                return;
            //loop through each path and generate a cutline path for it
            //doing some modification for tabs in it so that it gets smarter around the tabs and steps around the paths, but there isnt a full tab depth cut path in the tabs

            //add start point
        	Step beginStep = new Step(outline[0].X * scale, outline[0].Y * scale, currentSettings.rapidsHeight);
            beginStep.preCode = "G00";
            outlineSteps.Add(beginStep);

            float raisedDistance = 0;
        	float tabHeight = currentSettings.tabSize;
        	// In mm mode the tab size setting is replaced by this fixed value.
        	if(isMM) tabHeight = 6.35f; //quarter inch in mm
        	float distanceSinceTab = 0;
        	
        	bool liftTool = false;

    		float distanceLooped = 0;
        	
        	Vector3 newP;
			Vector3 oldP = new Vector3(outline[0].X * scale, outline[0].Y * scale, -(float)profileCutDepth.Value);
        	
        	// Sums the outline length, without the closing segment, to size the tab spacing. oldP
        	// ends at the last point, but the tab check skips j == 0 and oldP is reset there.
        	for(int j = 1; j < outline.Count; j++)
        	{
				newP = new Vector3(outline[j].X*scale, outline[j].Y*scale, -(float)profileCutDepth.Value);
				
				distanceLooped += (newP-oldP).Length();
				
				oldP = newP;
			}
        	float realTabDistance = currentSettings.tabDistance;
        	// If fewer than two tab spacings fit around the loop, the spacing becomes half the
        	// loop length so short parts still get tabs. For example, a loop 30 long with spacing
        	// 20 gives floor(1.5) = 1, so the spacing drops to 15. A spacing of zero or less turns
        	// tabs off.
        	if(realTabDistance > 0 && (Math.Floor(distanceLooped / realTabDistance)) < 2)
        	{
        		realTabDistance = distanceLooped * 0.5f;
        	}
        	bool needRaise = false;
        	for(int j = 0; j < outline.Count; j++)
            {
                Vector3 newPoint = new Vector3(outline[j].X * scale, outline[j].Y * scale, -currentSettings.profileCutDepth);

                if (realTabDistance > 0 && j != 0) //if we have tabs check them
                {
                    float sectionDist = (float)Math.Sqrt(((newPoint.X - oldP.X) * (newPoint.X - oldP.X)) + ((newPoint.Y - oldP.Y) * (newPoint.Y - oldP.Y)));
                	
                    if (liftTool == true)
                    {
                    	raisedDistance += sectionDist;
                    }
                    else
                    {
                    	distanceSinceTab += sectionDist;
                    	if(distanceSinceTab > realTabDistance)
                    	{
                    		liftTool = true;
                    	}
                    }
                    if(liftTool == true && needRaise == false) //we need a tab but we havent raised/lowered yet
                    {
                    	// tabHeight is used both as the raise in Z and as the tab's length along
                    	// the path. When the rest of this segment past the tab's start is longer
                    	// than that, the whole tab is emitted here: down point, raise, move
                    	// tabHeight along the segment, then lower.
                    	if(distanceSinceTab - realTabDistance > tabHeight) //the rest of this segment is longer than our tab - we need to start ramping up in this section
                    	{
                    		Vector3 snapDirection = Vector3.Normalize(newPoint - oldP);	//direction we are stepping
                    		
                    		// The tab starts where the running distance crossed the spacing, which
                    		// is (distanceSinceTab - realTabDistance) back from newPoint along this
                    		// segment.
                    		Vector3 upSnap = (newPoint - (snapDirection * (distanceSinceTab - realTabDistance)))+(snapDirection*tabHeight);  //this is the endpoint for our raise step
                    		
                    		Vector3 downSnap = (newPoint - (snapDirection * (distanceSinceTab - realTabDistance)));  //this is the starting point for our lower step
                    		
                    		Step tempStep = new Step(downSnap);
                    		tempStep.canOptimize = true;
                    		tempStep.preCode = "G01";
                    		outlineSteps.Add(tempStep);
                    		
                    		Step tempStep2 = new Step(downSnap.X, downSnap.Y, downSnap.Z+tabHeight);
                    		tempStep2.canOptimize = true;
                    		tempStep2.preCode = "G01";
                    		outlineSteps.Add(tempStep2);
                    		
                    		Step tempStep3 = new Step(upSnap.X, upSnap.Y, upSnap.Z+tabHeight);
                    		tempStep3.canOptimize = true;
                    		tempStep3.preCode = "G01";
                    		outlineSteps.Add(tempStep3);

                    		Step tempStep4 = new Step(upSnap);
                    		tempStep4.canOptimize = true;
                    		tempStep4.preCode = "G01";
                    		outlineSteps.Add(tempStep4);
                    		
                    		liftTool = false;
                    		distanceSinceTab = 0.0f;
                    		needRaise = false;
                    		raisedDistance = 0.0f;
                    	}
                    	else
                    	{
                    		// The segment is too short to hold the tab, so only the raise is
                    		// emitted and needRaise is set. The following points are cut at raised
                    		// height until enough distance has passed to lower again.
                    		Vector3 snapDirection = Vector3.Normalize(newPoint - oldP);	//direction we are stepping
                    		
                    		Vector3 downSnap = (newPoint - (snapDirection * (distanceSinceTab - realTabDistance)));  //this is the point for our lower step
                    		
                    		Step tempStep = new Step(downSnap);
                    		tempStep.canOptimize = true;
                    		tempStep.preCode = "G01";
                    		outlineSteps.Add(tempStep);
                    		
                    		Step tempStep2 = new Step(downSnap.X, downSnap.Y, downSnap.Z+tabHeight);
                    		tempStep2.canOptimize = true;
                    		tempStep2.preCode = "G01";
                    		outlineSteps.Add(tempStep2);
                    		
                    		needRaise = true;
                    		//continue stepping, though we dont need to move laterally
                    	}
                    }
                    else if(liftTool == true) //we were already in a tab, if this section needs us to remove then set the variables to terminate tabbing
                    {
                    	// raisedDistance counts the distance travelled while raised. Once it reaches the
                    	// tab length, the tool drops at the point where that length was reached,
                    	// (raisedDistance - tabHeight) back from newPoint.
                    	if(needRaise == true && raisedDistance >= tabHeight)
                    	{
	                    	Vector3 snapDirection = Vector3.Normalize(newPoint - oldP);	//direction we are stepping
	                    		
                    		Vector3 upSnap = newPoint - (snapDirection * (raisedDistance - tabHeight));  //this is the endpoint for our raise step
                    		
                    		Step tempStep3 = new Step(upSnap.X, upSnap.Y, upSnap.Z+tabHeight);
                    		tempStep3.canOptimize = true;
                    		tempStep3.preCode = "G01";
                    		outlineSteps.Add(tempStep3);

                    		Step tempStep4 = new Step(upSnap);
                    		tempStep4.canOptimize = true;
                    		tempStep4.preCode = "G01";
                    		outlineSteps.Add(tempStep4);
                    		
                    		liftTool = false;
                    		raisedDistance = 0.0f;
                    		distanceSinceTab = 0.0f;
                    		needRaise = false;
                    	}
                    }
                }

                // Points inside a tab stay raised by the tab height, so the material under them is
                // left standing.
                if (liftTool == true)
                    newPoint.Z += tabHeight;

                Step moveStep = new Step(newPoint.X, newPoint.Y, newPoint.Z);
                moveStep.canOptimize = true;
                moveStep.preCode = "G01";
                outlineSteps.Add(moveStep);
				
				oldP = newPoint;
			}
            
            // Returns to the start point at cut depth so the last segment back to the start is cut
            // before the rapid up.
            Step liftStep = new Step(outline[0].X * scale, outline[0].Y * scale, -(float)profileCutDepth.Value);
            liftStep.canOptimize = true;
            liftStep.preCode = "G01";
            outlineSteps.Add(liftStep);

            //end the path at the rapidest height
            Step endStep = new Step(outline[0].X * scale, outline[0].Y * scale, currentSettings.rapidsHeight);
            endStep.preCode = "G00";
            outlineSteps.Add(endStep);
        }

        private void processBitmapToAlphaBool(ref Bitmap bitmap, int width, int height, ref bool[,] alpha)
        {
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);

            byte[] bytes = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    int yp = (height - y - 1);
                    // The offset assumes 4 bytes per pixel with alpha as the fourth byte, and rows
                    // exactly width*4 bytes apart. This holds for a 32-bit ARGB bitmap whose size
                    // matches the passed width and height.
                    int pos = (y * width * 4) + (x * 4); //4bytes per pixel

                    // True marks pixels whose alpha is at or below alphaCutoff, which are the
                    // parts cut away. Y is flipped so y = 0 is the bottom row of the picture.
                    alpha[x,yp] = bytes[pos + 3] <= alphaCutoff;
                }
            }
            bitmap.UnlockBits(data);
        }
		
		
		
		/// <summary>
		/// Expects points still in pixel space, as produced by the tracer, and writes
		/// outlinePaths.png.
		/// </summary>
		void drawOutlineToImage()
        {
        	Random random = new Random();
            Bitmap outlinePointImg = new Bitmap(width, height);
            for(int y = 0; y < height; y++)
            {
            	for(int x = 0; x < width; x++)
            	{
            		outlinePointImg.SetPixel(x,y,Color.White);
            	}
            }
            for(int i = 0 ; i < outlinePoints.Count; i++)
            {
            	Color c = (Color.FromArgb(random.Next(255), random.Next(255), random.Next(255)));
            	for(int j = 0; j < outlinePoints[i].Count ; j++)
            	{
            		outlinePointImg.SetPixel((int)outlinePoints[i][j].X, height-(int)outlinePoints[i][j].Y-1, c);
            	}
            }
            outlinePointImg.Save("outlinePaths.png");
        }
        
        private void convertAlphaToWalls()
        {
        	wallData = new WallData[width,height];
        	for(int x = 0; x < width; x++)
        	{
        		for(int y = 0; y < height; y++)
        		{
                    WallData wall = new WallData();
                    wall.tested = false;
                    wall.isWall = false;
        			//test all the pixels to see if they are wall piecees or the core of something else
        			bool found = false;
        			// A wall is a cut-out pixel with at least one non-cut-out pixel among its
        			// eight neighbours. A pixel on the image border is not a wall merely for
        			// touching the border.
        			if(imageAlpha[x,y] == true) //only worry about this piece if the pixel is part of something cutout-able
        			{
        				//if any point around us is not the same alpha this value then we know we are a wall
        				if(x > 0)
        				{
        					if(imageAlpha[x-1,y] == false) //test neg x
        						found = true;
        					else if(y > 0 && imageAlpha[x-1,y-1] == false) //test neg x and neg y
        						found = true;
        					else if(y < height-1 && imageAlpha[x-1,y+1] == false) //test neg x and pos y
        						found = true;
        				}
        				if(x < width-1)
        				{
        					if(imageAlpha[x+1,y] == false) //test pos x
        						found = true;
        					else if(y > 0 && imageAlpha[x+1,y-1] == false) //test pos x and neg y
        						found = true;
        					else if(y < height-1 && imageAlpha[x+1,y+1] == false) //test pos x and pos y
        						found = true;
        				}
						if(y > 0 && imageAlpha[x,y-1] == false) //test neg y
        					found = true;
        				if(y < height-1 && imageAlpha[x,y+1] == false) //test pos y
        					found = true;
        			}
        			wall.isWall = found; //set the walls as we find them, most of the image should not contain a wall

                    if (wall.isWall == false)
                        wall.tested = true; //be default, irrelevant loations should not be tested in the loop generation

        			wallData[x,y] = wall;
        		}
        	}
        }
        
        private void findNextOutlinePoint(int x, int y, float angle, int dir, int maxX, int maxY)
        {
            // Stops on a pixel already on some outline. Non-wall pixels are pre-marked tested, so
            // the trace never leaves the wall.
            if (wallData[x, y].tested == true) //we have already tested this point before
                return;

            tracedPointCount++;
            
            outlinePoints[outlinePoints.Count-1].Add(new IntPoint(x, y)); //set this point as ours
            wallData[x, y].tested = true;

            // Each traced point is a nested call, so the 1000-point cap bounds the recursion
            // depth. A longer outline stops here with its remaining wall pixels still untested.
            // The scan in findAlphaOutlines starts new lists from them, and connectOutlines later
            // joins the pieces.
            if (outlinePoints[outlinePoints.Count - 1].Count > 1000)
                return;

            Point nextPointAdd = new Point();
            nextPointAdd.X = 0;
            nextPointAdd.Y = 0;
            bool foundPoint = false;


            // Straight neighbours are tried first, in the order -y, +x, +y, -x. Diagonals are
            // tried only when none of these is an untested wall.
            for (int i = 0; i < 4; i++)
            {
                int xPlus = 0, yPlus = 0;
                if (i == 0)
                { yPlus = -1; }
                else if (i == 1)
                { xPlus = +1; }
                else if (i == 2)
                { yPlus = +1; }
                else if (i == 3)
                { xPlus = -1; }

                int newX = x + xPlus;
                int newY = y + yPlus;
                if (newX < 0 || newY < 0 || newX >= width || newY >= height)
                    continue;
                if (wallData[newX, newY].tested == false && wallData[newX, newY].isWall == true)
                { 
                    nextPointAdd.X = newX;
                    nextPointAdd.Y = newY;
                    foundPoint = true;
                    break;
                }
            }

            if (foundPoint == true)
            {
                findNextOutlinePoint(nextPointAdd.X, nextPointAdd.Y, angle, dir, maxX, maxY);
                return;
            }
            for (int i = 0; i < 4; i++)
            {
                int xPlus = 0, yPlus = 0;
                if (i == 0)
                { xPlus = -1; yPlus = -1;}
                else if (i == 1)
                { yPlus = +1; xPlus = -1;}
                else if (i == 2)
                { xPlus = +1; yPlus = +1; }
                else if (i == 3)
                { yPlus = -1; xPlus = +1; }

                int newX = x + xPlus;
                int newY = y + yPlus;
                if (newX < 0 || newY < 0 || newX >= width || newY >= height)
                    continue;
                if (wallData[newX, newY].tested == false && wallData[newX, newY].isWall == true)
                {
                    nextPointAdd.X = newX;
                    nextPointAdd.Y = newY;
                    foundPoint = true;
                    break;
                }
            }
            if(foundPoint == true)
                findNextOutlinePoint(nextPointAdd.X, nextPointAdd.Y, angle, dir, maxX, maxY);


        }

        

        private void overcutCarve_CheckedChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void overcutHog_CheckedChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void cutDirAxis_SelectedIndexChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            if (isProcessing == true)
            {
                MessageBox.Show("Please wait to generate profile until the current generating is done");
                return;
            }
            if (pictureBox1.Image == null)
            {
            	button3_Click(sender,e);
            }
            // button3_Click is tried once when no image is loaded, and generation only continues
            // if an image exists afterwards.
            if(pictureBox1.Image == null)
            {
            	return;
            }

            showProfile.Checked = true;
           try
            {
                currentSettings = gatherProjectData(true); // generate the image for use in preview, we only need it for carve so we wont have to reprocess if they just press generate carve again

                // Outline generation runs on a background thread, so it touches the UI only
                // through UIUpdate. IsBackground keeps the thread from holding the process open on
                // exit.
                bgThread = new Thread(() => { findAlphaOutlines(); });
                bgThread.IsBackground = true;
                // Set before the thread starts, so a second click already finds it busy.
                isProcessing = true;
                bgThread.Start();
            }
            catch (Exception ex)
            {
                isProcessing = false;
                MessageBox.Show("Uh oh, looks like something went wrong when generating the profile:\n" + ex.Message);
            }
           
        }

        private void selectProfile_Click(object sender, EventArgs e)
        {
            if (isProcessing == true)
                return; //dont want them changing the bit while its trying to generate stuff
            pickingBit = 2;
            Form f = new BitManager(ref profileBit);
            f.ShowDialog(this);
            f.Dispose();
            IsSaved = false;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
        	// Saving the profile G-code needs a license whose type is neither None nor Trial.
        	if(license == null || license.LicenseType == LicenseType.None || license.LicenseType == LicenseType.Trial)
        	{
                MessageBox.Show("You can only save profile GCode with a licensed copy. Go to www.carving-shop.example and buy now!");
        		return;
        	}
        	
            if(profileString == null || profileString.Length == 0)
            {
            	MessageBox.Show("No profile code has been generated yet.  Click Generate Profile first.");
            	return;
            }

            saveText(profileString);
        }

        private void profileCutDepth_ValueChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void numericUpDown1_ValueChanged_1(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void showProfile_CheckedChanged(object sender, EventArgs e)
        {
            xnaViewer1.RenderProfilePath = showProfile.Checked;
        }

        private void puzzleMakerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PuzzleForm f = new PuzzleForm(pictureBox1.Image, xnaViewer1.GraphicsDevice);
            f.ShowDialog(this);
        }

        private void tabDistance_ValueChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void tabSize_ValueChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void openAndConvertGCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                //load the text
                string filestr = File.ReadAllText(ofd.FileName);

                ppICarver p = new ppICarver();
                currentSettings = gatherProjectData(false);
                string result = p.Process(currentSettings, filestr);

                SaveFileDialog diaSav = new SaveFileDialog();
                diaSav.AddExtension = true;
                diaSav.DefaultExt = ".GEE";
                diaSav.Filter = "GEE Code File | *.GEE";
                if (diaSav.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamWriter sw = new StreamWriter(diaSav.FileName))
                        {
                            sw.Write(result);
                        }
                        MessageBox.Show(this, "Converted GCode written to: " + diaSav.FileName);
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show(this, "Error: "+ ex.Message);
                    }
                }
                else
                {
                    MessageBox.Show(this, "Conversion Cancelled");
                }

            }
        }

        private void postProcessor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (postProcessor.SelectedIndex == PostProcessor.PCNC_Auto)
            {
                iCarverToolStripMenuItem.Visible = true;
            }
            else
            {
                iCarverToolStripMenuItem.Visible = false;
            }
        }

        private void button5_Click_1(object sender, EventArgs e)
        {
            // select the halftone bit
            if (isProcessing == true)
                return; //dont want them changing the bit while its trying to generate stuff
            pickingBit = 3;
            Form f = new BitManager(ref halftoneBit);
            f.ShowDialog(this);
            f.Dispose();
            IsSaved = false;
            // The dot size may never exceed the bit diameter, so the value is lowered before the
            // maximum is reduced.
            if ((float)maxDotSize.Value > halftoneBit.diameter)
            {
                maxDotSize.Value = (decimal)halftoneBit.diameter;
            }
            maxDotSize.Maximum = (decimal)halftoneBit.diameter;
        }

        private void button4_Click_1(object sender, EventArgs e)
        {
            // seperate method to generate halftone cuts without producing any image to save time and memory

            if (isProcessing == true)
            {
                MessageBox.Show("Please wait to generate halftone until the current generating is done");
                return;
            }
            if (pictureBox1.Image == null)
            {
                MessageBox.Show("Please load an image before generating a halftone.");
                return;
            }
            if (halftoneBit == null)
            {
                MessageBox.Show("Please select a halftone bit before generating");
                return;
            }
            currentSettings = gatherProjectData(true); // assure that the source image is modified/ready as well as everything else
            // Only the bitmap copy and the thread start run inside this try. The halftone itself
            // runs on the background thread.
            try
            {
                carveImage = new Bitmap(currentSettings.image); //carveImage and how it works is confusing... regenerating it is safer 

                bgThread = new Thread(() => { generateHalftone(); });
                bgThread.IsBackground = true;
                // Set before the thread starts, so a second click already finds it busy.
                isProcessing = true;
                bgThread.Start();
            }
            catch (OutOfMemoryException)
            {
                xnaViewer1.ClearRenderData();
                if (carveString != null) { carveString.Clear(); }
                if (hogString != null) { hogString.Clear(); }
                isProcessing = false;
                xnaViewer1.blockDraw = false;
                MessageBox.Show("Your selected settings require more memory to process than is available. Please either reduce the size of your carving, or increase the diameter of your bit and try again.", "Out of Memory", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                updateProgress(0f);
                UIUpdate(progressText, "");
                UIUpdate(generate, "Generate");
            }
            
        }

        private void generateHalftone()
        {
            // Only ballnose or V-carve bits are accepted. A missing bit or an endmill stops here and
            // clears isProcessing. The message has no owner, as this runs on the background thread.
            if (currentSettings.halftoneBit == null || currentSettings.halftoneBit.bitType == BitType.EndMill)
            {
                isProcessing = false;
                MessageBox.Show("Halftone requires you to use either a Ballnose or V-Carve bit, please select one of these two types instead of an Endmill");
                return;
            }
            isProcessing = true;
            UIUpdate(generate, "Cancel");

            // Dots per row are the work width divided by the pitch, maxDotSize times (1 +
            // dotSpacing), rounded down. For example, width 100, dot 2 and spacing 0.25 give 100 /
            // 2.5 = 40.
            int circlesW = (int)Math.Floor(currentSettings.workWidth / (currentSettings.maxDotSize * (1f + currentSettings.dotSpacing)));
            int circlesH = (int)Math.Floor(currentSettings.workHeight / (currentSettings.maxDotSize * (1f + currentSettings.dotSpacing)));

            currentSettings.image = processImage(true);

            UIUpdate(progressText, "Calculating Halftone");

            List<Step> halftoneSteps = new List<Step>();
            
            Step rapid1 = new Step();
            rapid1.preCode = "G00";
            rapid1.X = 0;
            rapid1.Y = 0;
            rapid1.Z = currentSettings.rapidsHeight;
            halftoneSteps.Add(rapid1);

            for (int y = 0; y < circlesH; y++)
            {
                int xLen = circlesW;
                for (int x = 0; x < xLen; x++)
                {
                    // Odd rows are shifted half a pitch to stagger the dots, then mirrored to run
                    // right to left, so the tool zigzags instead of returning to the left edge
                    // each row.
                    float xPoint = x + ((y % 2 == 1) ? 0.5f : 0);
                    float xFin = xPoint / (float)circlesW * currentSettings.workWidth;

                    if(y%2 == 1)
                    {
                        xFin = currentSettings.workWidth - xFin;
                    }

                    float yFin = (float)y / (float)circlesH * currentSettings.workHeight;

                    Step moveStep = new Step();
                    moveStep.canOptimize = false;
                    moveStep.preCode = "G00";
                    moveStep.X = xFin;
                    moveStep.Y = yFin;
                    moveStep.Z = currentSettings.rapidsHeight;

                    float avgHeight = getAverageHeight(xFin, yFin, currentSettings.maxDotSize);
                    // Raises the magnitude to the power 1.1 while keeping the sign. Magnitudes
                    // below 1 shrink, so 0.5 becomes about 0.467.
                    avgHeight = Math.Sign(avgHeight) * (float)Math.Pow(Math.Abs(avgHeight), 1.1);
                    Step halftoneStep = new Step();
                    halftoneStep.canOptimize = false;
                    halftoneStep.preCode = "G01";
                    halftoneStep.X = xFin;
                    halftoneStep.Y = yFin;
                    halftoneStep.Z = getHalftoneDepth(avgHeight, currentSettings.maxDotSize);

                    // Each dot is a rapid over it, a plunge to its depth, and the same rapid back
                    // up. canOptimize is false so dots are never merged.
                    halftoneSteps.Add(moveStep);
                    halftoneSteps.Add(halftoneStep);
                    halftoneSteps.Add(moveStep);
                }
            }


            // Ends back at the origin at rapid height.
            halftoneSteps.Add(rapid1);

            int lineCount = 0;
            halftoneString = generateGCode(ref halftoneSteps, halftoneBit, false, 200, ref lineCount);

            UIUpdate(progressText, "Updating Preview");
            xnaViewer1.ClearRenderData();
            List<Step> blank = new List<Step>();
            xnaViewer1.rotationMatrix = Matrix.Identity;
            xnaViewer1.rasterizerState = RasterizerState.CullClockwise;
            xnaViewer1.setPathLines(ref halftoneSteps, ref blank);
            xnaViewer1.previewCarving(new Vector3(currentSettings.workWidth, currentSettings.workHeight, -currentSettings.maxDotSize), currentSettings.halftoneBit.diameter, currentSettings.halftoneBit.diameter * 0.5f, currentSettings.halftoneBit.units, currentSettings.previewDPI, currentSettings.halftoneBit.bitType, currentSettings.halftoneBit.bitType);
            updateProgress(0f);
            UIUpdate(progressText, "");
            isProcessing = false;
            UIUpdate(generate, "Generate");
        }
    }
}
