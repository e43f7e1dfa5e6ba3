/*
 * Shows CNC toolpaths and a simulated carve in a 3D Windows Forms control drawn with XNA.
 * setPathLines and setProfilePathLines turn toolpath steps into coloured line vertices.
 * previewCarving then picks the grid resolution and ruler, and allocates the height grid through
 * resetCarving. Next, processPath stamps a precomputed bit shape (precalcBitShape, carveAt) along
 * the fine path, and carveToMesh turns the heights into a lit triangle mesh and frames the camera
 * with centerView. Draw renders the axes, ruler, paths and mesh in batches, while the mouse
 * handlers orbit, pan and zoom the shared OrbitCamera.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNAForms;
using CNCHelper;
using Point = Microsoft.Xna.Framework.Point;

namespace WinFormsGraphicsDevice
{

	public class XNAViewer : GraphicsDeviceControl
	{
		public event UpdateProgressHandler UpdateProgress;
		
		/// <summary>
		/// Each render toggle redraws at once only when RealtimeDraw is off, because in realtime
		/// mode the Application.Idle handler keeps invalidating the control anyway.
		/// </summary>
		public bool RenderFinePath {get {return renderFinePath;} set {renderFinePath = value; if(RealtimeDraw==false) updateDraw();}}
		public bool RenderProfilePath { get { return renderProfilePath; } set { renderProfilePath = value; if (RealtimeDraw == false) updateDraw(); } }
		/// <summary>
		/// True once more than two fine-path vertices exist; setProfilePathLines checks it so that
		/// it only reframes the camera while no fine path is loaded.
		/// </summary>
		public bool Generated { get { return finePathLines != null && finePathLines.Length > 2; } }
		public bool RenderHogPath {get {return renderHogPath;} set {renderHogPath = value; if(RealtimeDraw==false) updateDraw();}}
		public bool Render3DCarve { get { return render3DCarve; } set { render3DCarve = value; if (RealtimeDraw == false) updateDraw(); } }
		
		public bool blockDraw;
		
		Color hogColor = Color.Red;
		Color fineColor = Color.DarkBlue;
		
		Matrix World = Matrix.Identity;
		/// <summary>
		/// Field of view in radians, passed to the camera and reused by centerView's framing
		/// distance.
		/// </summary>
		float FOV = 1;
		OrbitCamera camera = new OrbitCamera();
		
		/// <summary>
		/// Pan and drag-zoom gain per pixel, multiplied by camera.Distance in panning so that
		/// panning stays proportional to the zoom level.
		/// </summary>
		float mouseSpeed = 0.01f;
		/// <summary>
		/// Radians of orbit per pixel of left-drag.
		/// </summary>
		float mouseRotSpeed = 0.01f;
		
		/// <summary>
		/// Previous mouse position; OnMouseMove turns the current position minus this into pixel
		/// deltas.
		/// </summary>
		Point lastMouse = new Point();
		
		/// <summary>
		/// Fills finePathLines and hogPathLines with one vertex per step, in step order, so Draw
		/// can join them as line strips. Cutting moves are blue on the fine path and red on the hog
		/// path, and G00 (rapid) steps are GreenYellow on both. A null hogSteps gives an empty hog
		/// array, but fineSteps must not be null.
		/// </summary>
		public void setPathLines(ref List<Step> fineSteps, ref List<Step> hogSteps)
		{
			finePathLines = Array.CreateInstance(typeof(VertexPositionColor), fineSteps.Count);
			hogPathLines = Array.CreateInstance(typeof(VertexPositionColor), hogSteps != null ? hogSteps.Count : 0);
			
			Vector3 averageLocation = Vector3.Zero;
			
			Vector3 min = new Vector3(Single.MaxValue);
			Vector3 max = new Vector3(Single.MinValue);

			for(int n=0; n<fineSteps.Count; n++)
			{
				Vector3 v = new Vector3(fineSteps[n].X, fineSteps[n].Y, fineSteps[n].Z);
				min.X = MathHelper.Min(v.X, min.X);
				min.Y = MathHelper.Min(v.Y, min.Y);
				min.Z = MathHelper.Min(v.Z, min.Z);
				max.X = MathHelper.Max(v.X, max.X);
				max.Y = MathHelper.Max(v.Y, max.Y);
				max.Z = MathHelper.Max(v.Z, max.Z);
				
				averageLocation += v;
				VertexPositionColor p = new VertexPositionColor(v, Color.Blue);
				
				// Exact string comparison, so a lowercase or differently padded code keeps the
				// cutting colour.
				if(fineSteps[n].preCode == "G00")
					p.Color = Color.GreenYellow;
				
				finePathLines.SetValue(p, n);
			}
			
			if(hogSteps != null)
			for(int n=0; n<hogSteps.Count; n++)
			{
				Vector3 v = new Vector3(hogSteps[n].X, hogSteps[n].Y, hogSteps[n].Z);
				VertexPositionColor p = new VertexPositionColor(v, Color.Red);
				
				if(hogSteps[n].preCode == "G00")
					p.Color = Color.GreenYellow;
				
				hogPathLines.SetValue(p, n);
			}
			
			averageLocation /= finePathLines.Length;
		}
		
		/// <summary>
		/// Builds profilePathLines in MediumPurple, with G00 steps in GreenYellow, and frames the
		/// camera on the profile's bounding box if no fine path is loaded yet.
		/// </summary>
		public void setProfilePathLines(ref List<Step> profile)
		{
			profilePathLines = Array.CreateInstance(typeof(VertexPositionColor), profile.Count);

			Vector3 averageLocation = Vector3.Zero;
			
			Vector3 min = new Vector3(Single.MaxValue);
			Vector3 max = new Vector3(Single.MinValue);

			for(int n=0; n<profile.Count; n++)
			{
				Vector3 v = new Vector3(profile[n].X, profile[n].Y, profile[n].Z);
				min.X = MathHelper.Min(v.X, min.X);
				min.Y = MathHelper.Min(v.Y, min.Y);
				min.Z = MathHelper.Min(v.Z, min.Z);
				max.X = MathHelper.Max(v.X, max.X);
				max.Y = MathHelper.Max(v.Y, max.Y);
				max.Z = MathHelper.Max(v.Z, max.Z);
				averageLocation += v;
				VertexPositionColor p = new VertexPositionColor(v, Color.MediumPurple);

				if (profile[n].preCode == "G00")
					p.Color = Color.GreenYellow;

				profilePathLines.SetValue(p, n);
			}

            if(!Generated)
            {
                // Keeps the box so recenterView can restore it later; for example, a profile
                // spanning (0,0,-1) to (10,5,0) is centred at (5,2.5,-0.5).
                lastMin = min;
				lastMax = max;

            	averageLocation /= profilePathLines.Length;
            	
            	recenterView();
            }
		}
		
		/// <summary>
		/// Raises UpdateProgress only when it has subscribers; processPath reports percentages from
		/// 0 to 100.
		/// </summary>
		private void progressUpdate(float progress)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(progress);
			}
		}

		/// <summary>
		/// Sizes the height grid as dimensions times carveResolution, truncated; for example, 10 by
		/// 6 units at 32 cells per unit gives 320 by 192 cells. A new float array starts at zero
		/// everywhere, and carveAt only ever lowers a cell, so uncut stock reads as height 0.
		/// </summary>
		public void resetCarving(Vector3 dimensions)
		{
			int sizeX = (int)(dimensions.X * carveResolution);
			int sizeY = (int)(dimensions.Y * carveResolution);
			
			GC.Collect();
			
			carveHeights = new float[sizeX, sizeY];
			// Six vertices per cell, enough for the two triangles carveToMesh writes for each
			// cell.
			carveTop = Array.CreateInstance(typeof(VertexPositionNormalTexture), sizeX*sizeY*6);
			indices = Array.CreateInstance(typeof(int), sizeX*sizeY*6);
		}
		
		/// <summary>
		/// Builds line-list pairs for an inch ruler: a baseline just below the X axis, then per
		/// inch a 1-unit tick with quarter ticks 0.25 long and a half tick 0.5 long, mirrored along
		/// the Y axis. For X = 5, n runs 0 to 5, giving six inches of ticks.
		/// </summary>
		void createRulerInches(Vector3 dimensions)
		{
			List<VertexPositionColor> rulerVerts = new List<VertexPositionColor>();
			
			Color c = Color.White;
			
			rulerVerts.Add(new VertexPositionColor(new Vector3(0,-0.25f, 0), c));
			rulerVerts.Add(new VertexPositionColor(new Vector3(dimensions.X+1, -0.25f, 0), c));
			
			for(int n=0; n<dimensions.X+1; n++)
			{
				rulerVerts.Add(new VertexPositionColor(new Vector3(n,-0.25f, 0), c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(n,-1.25f, 0), c));
				
				rulerVerts.Add(new VertexPositionColor(new Vector3(n+0.25f,-0.25f, 0), c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(n+0.25f,-0.50f, 0), c));
				
				rulerVerts.Add(new VertexPositionColor(new Vector3(n+0.50f, -0.25f, 0), c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(n+0.50f, -0.75f, 0), c));
				
				rulerVerts.Add(new VertexPositionColor(new Vector3(n+0.75f, -0.25f, 0), c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(n+0.75f, -0.50f, 0), c));
			}
			
			
			rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f, 0, 0), c));
			rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f, dimensions.Y+1, 0), c));
			
			for(int n=0; n<dimensions.Y+1; n++)
			{
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f,n, 0), c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(-1.25f,n,0),c));
					
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f,n+0.25f,0),c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.50f,n+0.25f,0),c));
					
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f,n+0.50f,0),c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.75f,n+0.50f,0),c));
					
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f,n+0.75f,0),c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.50f,n+0.75f,0),c));
			}
			
			this.rulerVerts = rulerVerts.ToArray();
		}
		
		/// <summary>
		/// Millimetre ruler: each 10 mm block gets a 10-unit tick at both ends and a 1-unit tick at
		/// every millimetre. For X = 25, blocks start at 0, 10 and 20, so the last block's ticks
		/// reach 30.
		/// </summary>
		void createRulerMM(Vector3 dimensions)
		{
			List<VertexPositionColor> rulerVerts = new List<VertexPositionColor>();
			
			Color c = Color.White;
			
			rulerVerts.Add(new VertexPositionColor(new Vector3(0,-0.25f, 0), c));
			rulerVerts.Add(new VertexPositionColor(new Vector3(dimensions.X, -0.25f, 0), c));
			
			for(int n=0; n<dimensions.X; n+=10)
			{
				rulerVerts.Add(new VertexPositionColor(new Vector3(n,-0.25f, 0), c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(n,-10.25f, 0), c));
				
				for(int m=0; m<10; m++)
				{
					rulerVerts.Add(new VertexPositionColor(new Vector3(n+m,-0.25f, 0), c));
					rulerVerts.Add(new VertexPositionColor(new Vector3(n+m,-1.25f, 0), c));
				}
				
				rulerVerts.Add(new VertexPositionColor(new Vector3(n+10, -0.25f, 0), c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(n+10, -10.25f, 0), c));
			}
			
			
			rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f, 0, 0), c));
			rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f, dimensions.Y+1, 0), c));
			
			for(int n=0; n<dimensions.Y; n+=10)
			{
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f,n, 0), c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(-10.25f,n,0),c));
					
				for(int m=0; m<10; m++)
				{
					rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f,n+m,0),c));
					rulerVerts.Add(new VertexPositionColor(new Vector3(-1.25f,n+m,0),c));
				}
					
				rulerVerts.Add(new VertexPositionColor(new Vector3(-0.25f,n+10,0),c));
				rulerVerts.Add(new VertexPositionColor(new Vector3(-10.25f,n+10,0),c));
			}
			
			this.rulerVerts = rulerVerts.ToArray();
		}
		
		/// <summary>
		/// Recomputes the carve preview for the fine path only, using the carving bit's radius and
		/// type; the hog parameters are not used here. carveResolution must be set before
		/// resetCarving and processPath, because both size and index the grid with it.
		/// </summary>
		public void previewCarving(Vector3 dimensions, float hogBitRadius, float carveBitRadius, Units units, int res, BitType hogBitType, BitType carveBitType)
		{
			GC.Collect();
			
			if(units == Units.Inch)
			{
				mouseSpeed = 0.01f;
				createRulerInches(dimensions);
				carveResolution = res;
			}
			else
			{
				mouseSpeed = 0.01f;
				createRulerMM(dimensions);

				// res is taken as cells per inch and converted to cells per millimetre; for
				// example, res 32 gives about 1.26 cells per mm.
				carveResolution = res/25.4f;
			}
	
			
			resetCarving(dimensions);
			
			processPath(dimensions, carveBitRadius, carveBitType, ref finePathLines);
			carveToMesh(dimensions);
			if(RealtimeDraw==false)
				updateDraw();
		}
		
		
		private bool spaceDown = false;
		
		/// <summary>
		/// Walks each segment of path, stamping the bit at the start, then every grid step along
		/// the segment, then at the end. A segment 1 unit long at 32 cells per unit gets about 31
		/// stamps in between, and a zero-length segment skips the walk because its squared distance
		/// is 0.
		/// </summary>
		void processPath(Vector3 dimensions, float bitRadius, BitType bitType, ref Array path)
		{
			// Bit radius in cells, at least 1; for example, 0.125 units at 32 cells per unit gives
			// 4.
			int bitPixelRadius = (int)(Math.Max(bitRadius*carveResolution, 1));
			
			precalcBitShape(bitPixelRadius, bitRadius*2, bitType);
			
			Vector3 p;
			float step = 1.0f/carveResolution;
			// Squared distances are compared against this so no square root is needed; walking
			// stops once p is within one step of the segment end.
			float minLinePathDist = step * step;
			
			float pathCount = finePathLines.Length-1;
			
			for(int n=0; n < path.Length-1; n++)
			{
				// Checked once per segment so a long preview can be aborted; the heights stay
				// partly carved.
				if(stopProcessing)
					return;
				
				Vector3 next = ((VertexPositionColor)path.GetValue(n+1)).Position - ((VertexPositionColor)path.GetValue(n)).Position;
				p = ((VertexPositionColor)path.GetValue(n)).Position;
				
				carveAt(p, bitPixelRadius, bitRadius);
				
				float dist = next.LengthSquared();
				next.Normalize();
				
				
				while(dist > minLinePathDist)
				{
					p += next * step;
				
					carveAt(p, bitPixelRadius, bitRadius);
				
					dist = (p - ((VertexPositionColor)path.GetValue(n+1)).Position).LengthSquared();
				}
				carveAt(((VertexPositionColor)path.GetValue(n+1)).Position, bitPixelRadius, bitRadius);
				
				// The percentage is based on finePathLines, which is the array previewCarving
				// passes in as path.
				progressUpdate((n/pathCount)*100);
			}
		}
		
		/// <summary>
		/// Fills bitShapeOffsets, a (2r+1)-square grid centred on the tool tip, with each cell's
		/// height above the tip in world units. Cells outside the circular footprint get -1, or NaN
		/// for the ball nose (square root of -1). carveAt rejects both, because neither passes its
		/// offset &gt;= 0 test.
		/// </summary>
		void precalcBitShape(int bitRadius, float diameter, BitType bitType)
		{
			float radius = diameter*0.5f;
			
			bitShapeOffsets = new float[bitRadius*2+1, bitRadius*2+1];
			
			if(bitType == BitType.BallNose)
			for(int y = -bitRadius; y<=bitRadius; y++)
			{
				float yp = (float)y/bitRadius;
				for(int x = -bitRadius; x<=bitRadius; x++)
				{
					float xp = (float)x/bitRadius;
					float sqr = 1 - (xp*xp + yp*yp);
					sqr = sqr < 0 ? radius*radius : sqr; 
					
					float dist = (float)Math.Sqrt(x*x + y*y);
					sqr = dist > bitRadius ? -1 : sqr;
					
					// Spherical profile: 0 at the centre and radius at the rim. With r = 4 cells
					// and radius 0.125, the cell 2 out gives (1 - sqrt(0.75)) * 0.125, about
					// 0.017.
					bitShapeOffsets[x+bitRadius, y+bitRadius] = (float)((1-Math.Sqrt(sqr))*radius);
				}
			}
			else if(bitType == BitType.EndMill)
			{
				for(int y = -bitRadius; y<=bitRadius; y++)
				{
					for(int x = -bitRadius; x<=bitRadius; x++)
					{
						float dist = (float)Math.Sqrt(x*x + y*y);
						
						// Flat bottom: every cell inside the circle cuts at the tip height.
						bitShapeOffsets[x+bitRadius, y+bitRadius] = dist > bitRadius ? -1 : 0;
					}
				}
			}
			else if(bitType == BitType.VCarve90 || bitType == BitType.VCarve60)
			{
				// Tangent of the half-angle: 1 for the 90-degree bit and about 0.577 for the
				// 60-degree bit. A normalised distance over this, times radius, gives a cone whose
				// rim height is radius or about 1.73 times radius.
				float angle = (float)Math.Tan(45 * Math.PI/180);
				
				if(bitType == BitType.VCarve60)
					angle = (float)Math.Tan(30 * Math.PI/180);
				
				for(int y = -bitRadius; y<=bitRadius; y++)
				{
					float yp = (float)y/bitRadius;
					for(int x = -bitRadius; x<=bitRadius; x++)
					{
						float xp = (float)x/bitRadius;
						
						float dist = (float)Math.Sqrt(xp*xp + yp*yp);
						
						float val = dist / angle * radius;
						val = val < 0 ? radius : val;
						
						dist = (float)Math.Sqrt(x*x + y*y);
						
						val = dist > bitRadius ? -1 : val;
					
						
						bitShapeOffsets[x+bitRadius, y+bitRadius] = val;
					}
				}
			}
		}
		
		/// <summary>
		/// Maps the tip to a grid cell, clips the bit window to the grid, and lowers every covered
		/// cell to the tip Z plus the bit offset if that is deeper than the current height.
		/// Stamping the same spot twice therefore leaves the result unchanged. The int cast
		/// truncates toward zero, and the clamps keep out-of-range tips from indexing outside the
		/// grid.
		/// </summary>
		void carveAt(Vector3 tipCenter, int bitPixelRadius, float bitSizeRadius)
		{
			int x = (int)(tipCenter.X * carveResolution);
			int y = (int)(tipCenter.Y * carveResolution);
			
			int yMax = Math.Min(y+bitPixelRadius, carveHeights.GetUpperBound(1)+1);
			int xMax = Math.Min(x+bitPixelRadius, carveHeights.GetUpperBound(0)+1);
			int yMin = Math.Max(y-bitPixelRadius, 0);
			int xMin = Math.Max(x-bitPixelRadius, 0);
			
			for(int dy = yMin; dy < yMax; dy++)
			{
				int yo = dy-y;
				for(int dx = xMin; dx < xMax; dx++)
				{
					int xo = dx-x;
					
					// xo and yo lie in -r to r-1 after clipping, so the shifted indices stay
					// inside the (2r+1)-wide offset grid.
					float offset = bitShapeOffsets[xo+bitPixelRadius, yo+bitPixelRadius];
					
					if(offset>=0)
					{
						float z = tipCenter.Z;
						
						z += offset;
						
						float end = carveHeights[dx, dy];
						carveHeights[dx, dy] = z <= end ? z : end;
					}
				}
			}
		}
		
		
		
		/// <summary>
		/// Builds one vertex per height cell, then smooths a normal from its neighbours, then
		/// writes two triangles per interior cell into carveTop. The mesh is finally framed from
		/// the origin to dimensions.
		/// </summary>
		void carveToMesh(Vector3 dimensions)
		{
			int sizeX = (int)(dimensions.X * carveResolution);
			int sizeY = (int)(dimensions.Y * carveResolution);
			
			VertexPositionNormalTexture[,] grid = new VertexPositionNormalTexture[sizeX,sizeY];
			
			float step = 1.0f/carveResolution;
			
			chunks.Clear();
			
			int total = sizeX*sizeY*6;
			
			// One MeshChunk per started 3,000,000 vertices; for example, 320 by 320 cells times 6
			// is 614,400 vertices, giving 1 chunk.
			int chunkCount = (int)Math.Ceiling(total/3000000f);
			
			for(int c = 0; c<chunkCount; c++)
			{
				chunks.Add(new MeshChunk());
			}
			
			for(int y = 0; y < sizeY; y++)
			{
				// Each pass stops at once when stopProcessing is set, leaving carveTop partly
				// rewritten.
				if(stopProcessing)
					return;
				for(int x = 0; x < sizeX; x++)
				{
					grid[x, y].Position.X = x*step;
					grid[x, y].Position.Y = y*step;
					grid[x, y].Position.Z = carveHeights[x, y];
					// Texture coordinates run from 0 toward 1 across the grid, so a material
					// texture is stretched once over the whole stock.
					grid[x, y].TextureCoordinate = new Vector2((float)x/(float)sizeX, (float)y/(float)sizeY);
					grid[x, y].Normal = Vector3.Zero;
				}
			}
			
			
			for(int y = 0; y < sizeY; y++)
			{
				if(stopProcessing)
					return;
				for(int x = 0; x < sizeX; x++)
				{
					Vector3 left = Vector3.Zero;
					Vector3 right = Vector3.Zero;
					Vector3 down = Vector3.Zero;
					Vector3 up = Vector3.Zero;
					
					if(x>0)
						left = grid[x-1, y].Position - grid[x, y].Position;
						
					if(x<sizeX-1)
						right = grid[x+1, y].Position - grid[x, y].Position;
						
					if(y>0)
						down = grid[x, y-1].Position - grid[x, y].Position; 
						
					if(y<sizeY-1)
						up = grid[x, y+1].Position - grid[x, y].Position;
						
					Vector3 normal = Vector3.Zero;
					
					// Each neighbour vector is crossed with the in-plane axis that makes the
					// result point up in Z. On a flat area all four give (0,0,step) and the sum
					// normalises to (0,0,1). Missing edge neighbours contribute zero.
					Vector3 l = Vector3.Cross(left, -Vector3.UnitY);
					Vector3 r = Vector3.Cross(right, Vector3.UnitY);
					
					Vector3 d = Vector3.Cross(down, Vector3.UnitX);
					Vector3 u = Vector3.Cross(up, -Vector3.UnitX);
					
					normal = Vector3.Normalize(l+r+d+u);
				
					grid[x, y].Normal = normal;
				}
			}
			
			int index = 0;
			
			for(int y = 0; y < sizeY - 1; y++)
			{
				if(stopProcessing)
					return;
				for(int x = 0; x < sizeX - 1; x++)
				{
					// Cell (x,y) becomes triangles (x,y),(x+1,y),(x,y+1) and
					// (x+1,y),(x+1,y+1),(x,y+1), which is why both loops stop one short of the
					// grid size.
					carveTop.SetValue(grid[x, y], index++);
					carveTop.SetValue(grid[x+1, y], index++);
					carveTop.SetValue(grid[x, y+1], index++);
				
					carveTop.SetValue(grid[x+1, y], index++);
					carveTop.SetValue(grid[x+1, y+1], index++);
					carveTop.SetValue(grid[x, y+1], index++);
				}
			}

			Vector3 min = Vector3.Zero;
			Vector3 max = dimensions;
			
			centerView(min, max);
		}
		
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// WinForms reports 120 per wheel notch, so each notch away from the user reduces the
			// distance by 0.15; distance is kept at 0.01 or more.
			float val = ((float)-e.Delta/120.0f)*0.15f;
			
			camera.Distance += val;
			
			if(camera.Distance<0.01f)
				camera.Distance = 0.01f;
			
			updateDraw();
			
			base.OnMouseWheel(e);
		}
		
		protected override void OnMouseClick(MouseEventArgs e)
		{
			// WinForms delivers mouse-wheel messages to the focused control, so clicking makes the
			// viewer receive the wheel zoom.
			Focus();
			base.OnMouseClick(e);
		}
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Middle 
			|| (e.Button == MouseButtons.Left 
			    && Keyboard.GetState().IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Space)))
		    {
				// Screen-right axis of the camera; panning moves LookAt along it and along Up,
				// scaled by the distance.
				Vector3 dir = Vector3.Cross(camera.Up, camera.Direction);
		    	
		    	camera.LookAt += dir * (float)(e.X - lastMouse.X) * mouseSpeed * camera.Distance;
		    	camera.LookAt += camera.Up * (float)(e.Y - lastMouse.Y) * mouseSpeed * camera.Distance;
		    }
			else if(e.Button == MouseButtons.Left)
		    {
				Vector2 delta = new Vector2((float)(e.X - lastMouse.X), (float)(e.Y - lastMouse.Y)) * mouseRotSpeed;
				
				camera.Theta += delta.X;
				camera.Phi += delta.Y;
		    }
		    else if(e.Button == MouseButtons.Right)
		    {
		    	// Right-drag zooms by the drag length, with the sign from the horizontal
		    	// direction; for example, moving 3 right and 4 down adds 5 * 0.01 = 0.05.
		    	float distMove = (float)Math.Sqrt((e.X - lastMouse.X)*(e.X - lastMouse.X) +
		    	                       (e.Y - lastMouse.Y)*(e.Y - lastMouse.Y));
		    	
		    	camera.Distance += distMove * mouseSpeed * ((float)Math.Sign(e.X - lastMouse.X));
				
		    	if(camera.Distance<0.01f)
					camera.Distance = 0.01f;
		    }
			
		    // Updated on every move, even with no button held, so the next drag's first delta is
		    // measured from the real cursor position.
		    lastMouse = new Point(e.Location.X, e.Location.Y);
		    base.OnMouseMove(e);
		}

        /// <summary>
        /// Restores the framing of the bounds stored by the last centerView or setProfilePathLines.
        /// </summary>
        public void recenterView()
        {
            centerView(lastMin, lastMax);
        }
        private Vector3 lastMin;
        private Vector3 lastMax;
		
		void centerView(Vector3 min, Vector3 max)
		{
			// The bounds are kept unrotated, so recenterView rotates them only once.
			lastMin = min;
			lastMax = max;

			// Rotating by the same rotationMatrix that Draw uses as world makes the framing match
			// what is shown.
			min = Vector3.Transform(min, rotationMatrix);
			max = Vector3.Transform(max, rotationMatrix);
			
			Vector3 center = (max+min)/2f;
			
			float width = MathHelper.Max(max.X-min.X, max.Y-min.Y);
			
			// Distance at which half the larger X or Y extent fills half the FOV; for example, a
			// width of 10 with FOV 1 gives 5 / tan(0.5), about 9.15.
			float distMult = (width/2.0f)/(float)Math.Tan(FOV/2.0f);
			
			camera.Distance = distMult;
			
			camera.Theta = 0;
			camera.Phi = 0;
			
			camera.LookAt = center;

            if (RealtimeDraw == false)
            {
                updateDraw();
                updateDraw();
            }
		}
		
		/// <summary>
		/// Set to the most recently initialised viewer in Initialize.
		/// </summary>
		public static XNAViewer Viewer;
		
		/// <summary>
		/// Creates two effects: the unlit, vertex-coloured one draws lines, and the default-lit one
		/// draws the mesh. It also sets up the camera and the unit-length axes (X red, Y green, Z
		/// blue), and builds a 5 by 5 inch ruler so Draw has rulerVerts before any preview runs.
		/// </summary>
		protected override void Initialize()
		{			
			Viewer = this;
			RealtimeDraw = false;
			
			effect = new BasicEffect(GraphicsDevice);
			litEffect = new BasicEffect(GraphicsDevice);
			
			effect.VertexColorEnabled = true;
			
			litEffect.EnableDefaultLighting();
			
			timer = Stopwatch.StartNew();
			
			// With RealtimeDraw off, as set above, this does nothing and redraws come only from
			// updateDraw calls.
			Application.Idle += delegate { if (RealtimeDraw) Invalidate(); };
			
			camera.FieldOfView = FOV;
			camera.FarPlaneDistance = 1000;
			camera.NearPlaneDistance = 0.01f;
	
			camera.Phi = 0;
			camera.Theta = 0;
			camera.Distance = 5;
			camera.LookAt = Vector3.Zero;
			camera.AspectRatio = GraphicsDevice.Viewport.AspectRatio;
			camera.Update();
			
			axis = new VertexPositionColor[6];
			
			float size = 1.0f;
			
			axis[0] = new VertexPositionColor(Vector3.Zero, Color.Red);
			axis[1]	= new VertexPositionColor(Vector3.UnitX * size, Color.Red);
			
			axis[2] = new VertexPositionColor(Vector3.Zero, Color.Green);
			axis[3] = new VertexPositionColor(Vector3.UnitY * size, Color.Green);
			
			axis[4] = new VertexPositionColor(Vector3.Zero, Color.Blue);
			axis[5] = new VertexPositionColor(Vector3.UnitZ * size, Color.Blue);
			
			createRulerInches(new Vector3(5,5,1));
		}
		
		/// <summary>
		/// Applied as the world transform for lines and mesh in Draw, and to the bounds in
		/// centerView.
		/// </summary>
		public Matrix rotationMatrix = Matrix.Identity;
		public RasterizerState rasterizerState = RasterizerState.CullCounterClockwise;
		
		
		public CNCMaterial material = new CNCMaterial();
		/// <summary>
		/// Height-grid cells per world unit; previewCarving overwrites it.
		/// </summary>
		public float carveResolution = 32;
		VertexPositionColor[] axis;
		
		float[,] carveHeights;
		
		
		
		bool renderFinePath = true;
		bool renderHogPath = true;
		bool render3DCarve = true;
		bool renderProfilePath = true;
		
		Array finePathLines;
		Array hogPathLines;
		Array profilePathLines;

		Array indices;
		

		Array vertGrid;
		VertexPositionColor[] rulerVerts;
		
		float[,] bitShapeOffsets;
		
		Array carveTop;
		
		BasicEffect effect;
		BasicEffect litEffect;
		
		Stopwatch timer;
		
		List<MeshChunk> chunks = new List<MeshChunk>();
		
		Matrix View;
		Matrix Projection;
		
		/// <summary>
		/// Public abort flag polled by processPath and carveToMesh.
		/// </summary>
		public bool stopProcessing = false;
		
		
		void generateIndices()
		{
			List<int[]> grids = new List<int[]>();
			
			int maxVertex = 130000;
			
			int batchCount = finePathLines.Length/maxVertex;
			
			int n = 0;
			
			for(; n<batchCount; n++)
			{
			}
			
			int leftover = (finePathLines.Length - (n*maxVertex))/2;
			
			if(leftover > 0)
			{
				GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, (VertexPositionColor[])finePathLines, n*maxVertex, leftover);
			}
		}
		
		protected override void OnSizeChanged(EventArgs e)
		{
			// The device may not exist yet while the control is being created, hence the null
			// check; Draw also refreshes the aspect every frame.
			if(GraphicsDevice!=null)
				camera.AspectRatio = GraphicsDevice.Viewport.AspectRatio;
			
			base.OnSizeChanged(e);
		}
		
		/// <summary>
		/// Draws in this order: axes, ruler, fine path, hog path and mesh, and finally the profile
		/// path with depth testing off so it always shows on top.
		/// </summary>
		protected override void Draw()
		{
			GraphicsDevice.Clear(Color.DarkGray);
			
			camera.AspectRatio = GraphicsDevice.Viewport.AspectRatio;
			camera.Update();
			
			effect.World = rotationMatrix * Matrix.Identity;
			effect.View = camera.View;
			effect.Projection = camera.Projection;
			
			
			GraphicsDevice.RasterizerState = rasterizerState;
			
			effect.DiffuseColor = Vector3.One;
			
			effect.CurrentTechnique.Passes[0].Apply();
			GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, axis, 0, axis.Length/2);
			
			
			litEffect.SpecularColor = Vector3.One * 0.2f;
			litEffect.SpecularPower = 32;
			
			litEffect.DirectionalLight0.DiffuseColor = Vector3.One;
			litEffect.DirectionalLight0.Direction = -Vector3.Normalize(new Vector3(0.6f,0.3f,1.0f));
			litEffect.DirectionalLight0.Enabled = true;
			
			litEffect.DirectionalLight1.Enabled = false;
			litEffect.DirectionalLight2.Enabled = false;
			
			
			effect.DiffuseColor = Color.White.ToVector3();
			GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, rulerVerts, 0, rulerVerts.Length/2);
			

			if(renderFinePath && finePathLines != null)
			if(finePathLines.Length > 2)
			{
				effect.DiffuseColor = Vector3.One;
				effect.CurrentTechnique.Passes[0].Apply();
				
				// The strip is drawn in slices starting every 65,000 vertices; 150,000 vertices
				// give two slices of 64,999 lines plus 19,999 lines from vertex 130,000. The Array
				// casts work because setPathLines creates these arrays with VertexPositionColor
				// elements.
				int maxVertex = 65000;
			
				int batchCount = finePathLines.Length/maxVertex;
			
				int n = 0;
			
				for(; n<batchCount; n++)
				{
					GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, (VertexPositionColor[])finePathLines, n*maxVertex, maxVertex-1);
				}
			
				int leftover = (finePathLines.Length - (n*maxVertex))-1;
				
				if(leftover > 0){
					GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, (VertexPositionColor[])finePathLines, n*maxVertex, leftover);
				}
			}
			
			
			if(renderHogPath && hogPathLines != null)
			if(hogPathLines.Length > 2)
			{
				effect.DiffuseColor = Vector3.One;
				effect.CurrentTechnique.Passes[0].Apply();
				
				int maxVertex = 30000;
			
				int batchCount = hogPathLines.Length/maxVertex;
			
				int n = 0;
			
				for(; n<batchCount; n++)
				{
					GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, (VertexPositionColor[])hogPathLines, n*maxVertex, maxVertex-1);
				}
			
				int leftover = (hogPathLines.Length - (n*maxVertex))-1;
			

				if(leftover > 0){
					GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, (VertexPositionColor[])hogPathLines, n*maxVertex, leftover);
				}
				
			}
			
			
			
			if(render3DCarve && carveTop != null && carveTop.Length > 3)
			{
				// Shifting the mesh 0.001 down in Z keeps path lines lying on the carved surface
				// from losing the depth test to it.
				litEffect.World = rotationMatrix * Matrix.CreateTranslation(Vector3.UnitZ*-0.001f);
				litEffect.View = camera.View;
				litEffect.Projection = camera.Projection;
				
				litEffect.DiffuseColor = material.color.ToVector3();
				
				litEffect.SpecularColor = Vector3.One * material.specStrength;
				litEffect.SpecularPower = material.specPow;
				
				if(material.texture != null)
				{
					litEffect.TextureEnabled = true;
					
					litEffect.Texture = null;
					
					try{
						litEffect.Texture = material.texture;
					}
					catch(Exception){}
					
					GraphicsDevice.SamplerStates[0] = SamplerState.LinearClamp;
				}
				else
				{
					litEffect.TextureEnabled = false;
				}
				
				
				litEffect.CurrentTechnique.Passes[0].Apply();
				
				// 195,000 is a multiple of 3, so every slice holds whole triangles (65,000 each).
				int maxVertex = 195000;
				
				if(carveTop != null)
				{
					int batchCount = carveTop.Length/maxVertex;
					
					int n = 0;
					
					for(; n<batchCount; n++)
					{
						GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, (VertexPositionNormalTexture[])carveTop, n*maxVertex, maxVertex/3);
					}
					
					int leftover = (carveTop.Length - (n*maxVertex))/3;
			
					if(leftover > 0){
						GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, (VertexPositionNormalTexture[])carveTop, n*maxVertex, leftover);
					}
				}
			}
			
			// Depth testing is off only for the profile lines and is restored below for the next
			// frame.
			GraphicsDevice.DepthStencilState = DepthStencilState.None;
			
			if(renderProfilePath && profilePathLines != null && profilePathLines.Length > 2 )
			{
				effect.DiffuseColor = Vector3.One;
				effect.CurrentTechnique.Passes[0].Apply();
				
				int maxVertex = 65000;
			
				int batchCount = profilePathLines.Length/maxVertex;
			
				int n = 0;
			
				for(; n<batchCount; n++)
				{
					GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, (VertexPositionColor[])profilePathLines, n*maxVertex, maxVertex-1);
				}
			
				int leftover = (profilePathLines.Length - (n*maxVertex))-1;
				
				if(leftover > 0){
					GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, (VertexPositionColor[])profilePathLines, n*maxVertex, leftover);
				}
			}
			
			GraphicsDevice.DepthStencilState = DepthStencilState.Default;
		}
		
		/// <summary>
		/// Drops the carve mesh and the fine and hog paths but keeps the profile, so Generated
		/// turns false and the next setProfilePathLines reframes the camera.
		/// </summary>
		public void ClearRenderData()
		{
			carveTop = null;
			finePathLines = null;
			hogPathLines = null;
			updateDraw();
		}
	}
}
