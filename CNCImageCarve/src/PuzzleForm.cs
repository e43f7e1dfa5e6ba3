/*
 * Builds jigsaw cut lines for the loaded picture from a row and column count and previews them in
 * red over a downscaled copy. On OK it burns them into a full-size copy as transparent pixels for
 * the main window. makeCutPath lays the grid out in full-picture pixel coordinates and addEdge
 * draws each knobbed edge. The preview shrinks that same path by thumbnailScale, so preview and
 * result share one geometry. The form disposes its thumbnail and preview bitmaps but not the
 * picture it was given.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CNCImageCarve
{
    /// <summary>
    /// The Puzzle Maker. Draws jigsaw cut lines (a grid with a round knob on every inner edge)
    /// over the picture. OK puts a copy of the picture into the main window with the cut lines
    /// and the border made fully transparent, so Generate Profile cuts the pieces out along them.
    /// </summary>
    public class PuzzleForm : Form
    {
        /// <summary>
        /// Width in pixels of the transparent cut lines in the result.
        /// </summary>
        private const float CutWidth = 3f;

        private Image image;
        private Bitmap thumbnail;
        /// <summary>
        /// Thumbnail size divided by picture size, at most 1; used to shrink the full-size cut path
        /// and widen the pen to match.
        /// </summary>
        private float thumbnailScale = 1f;

        public PuzzleForm(Image image, Microsoft.Xna.Framework.Graphics.GraphicsDevice device)
        {
            this.image = image;
            InitializeComponent();
            if (image != null)
            {
                makeThumbnail();
                updatePreview();
            }
        }

        /// <summary>
        /// With no picture the constructor built nothing, so the dialog reports it and closes as
        /// cancelled.
        /// </summary>
        private void PuzzleForm_Load(object sender, EventArgs e)
        {
            if (image == null)
            {
                MessageBox.Show(Owner, "No picture is loaded. Load a picture first, then open the Puzzle Maker.", "Puzzle Maker");
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// A small copy of the picture, just big enough for the preview box.
        /// </summary>
        private void makeThumbnail()
        {
            // Fits the picture inside the box without enlarging it: a 2080 by 1440 picture in the
            // 520 by 360 box gives min(1, 0.25, 0.25) = 0.25 and a 520 by 360 thumbnail.
            thumbnailScale = Math.Min(1f, Math.Min((float)preview.Width / image.Width, (float)preview.Height / image.Height));
            // Max(1, …) keeps a very thin picture from rounding to a zero-sized bitmap, which the
            // Bitmap constructor rejects.
            int w = Math.Max(1, (int)Math.Round(image.Width * thumbnailScale));
            int h = Math.Max(1, (int)Math.Round(image.Height * thumbnailScale));
            thumbnail = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(thumbnail))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new Rectangle(0, 0, w, h));
            }
        }

        private void updatePreview()
        {
            if (thumbnail == null)
            {
                return;
            }
            // Draws on a copy so the thumbnail itself stays free of lines for the next redraw.
            Bitmap bmp = new Bitmap(thumbnail);
            using (Graphics g = Graphics.FromImage(bmp))
            using (GraphicsPath path = makeCutPath(image.Width, image.Height, (int)rows.Value, (int)columns.Value))
            using (Pen pen = new Pen(Color.Red, 2f / thumbnailScale))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The path is in full-picture pixels and the transform maps it onto the thumbnail;
                // the pen width of 2 / scale, e.g. 8 units at 0.25, comes out as 2 pixels.
                g.ScaleTransform(thumbnailScale, thumbnailScale);
                g.DrawPath(pen, path);
            }
            // The old bitmap is disposed only after the box holds the new one, so it is never
            // painted once disposed.
            Image old = preview.Image;
            preview.Image = bmp;
            if (old != null)
            {
                old.Dispose();
            }
        }

        /// <summary>
        /// The cut lines for a picture of the given size: every inner edge of the grid with a knob
        /// in its middle (bulging to alternate sides), plus the outer border.
        /// </summary>
        private static GraphicsPath makeCutPath(int width, int height, int rowCount, int columnCount)
        {
            GraphicsPath path = new GraphicsPath();
            // Spinner minimums keep both counts at 1 or more; at 1 by 1 both loops are skipped and
            // only the border is added. For 800 by 600 with 3 rows and 4 columns, each cell is 200
            // by 200 and the knob radius 24.
            float cellW = (float)width / columnCount;
            float cellH = (float)height / rowCount;
            float knob = Math.Min(cellW, cellH) * 0.12f;

            // Vertical inner edges.
            for (int c = 1; c < columnCount; c++)
            {
                for (int r = 0; r < rowCount; r++)
                {
                    // (r + c) % 2 flips the bulge between neighbouring edges in a checkerboard
                    // pattern.
                    int side = (r + c) % 2 == 0 ? 1 : -1;
                    addEdge(path, new PointF(c * cellW, r * cellH), new PointF(c * cellW, (r + 1) * cellH), side, knob);
                }
            }

            // Horizontal inner edges.
            for (int r = 1; r < rowCount; r++)
            {
                for (int c = 0; c < columnCount; c++)
                {
                    int side = (r + c) % 2 == 0 ? 1 : -1;
                    addEdge(path, new PointF(c * cellW, r * cellH), new PointF((c + 1) * cellW, r * cellH), side, knob);
                }
            }

            // width - 1 and height - 1 put the right and bottom lines on the last pixel column and
            // row rather than just outside the bitmap.
            path.AddRectangle(new RectangleF(0, 0, width - 1, height - 1));
            return path;
        }

        /// <summary>
        /// A straight edge from a to b with a round knob in the middle. The knob is a circle whose
        /// centre lies 0.8 radius off the edge on the given side, so it meets the edge in a
        /// narrower neck; the arc goes round the far side of the circle.
        /// </summary>
        private static void addEdge(GraphicsPath path, PointF a, PointF b, int side, float radius)
        {
            // Each edge is its own figure, so the path does not join it to the previous edge with
            // a connecting line.
            path.StartFigure();
            float dx = b.X - a.X;
            float dy = b.Y - a.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            // Knobs under one pixel, or edges shorter than two knob diameters, get a plain
            // straight line.
            if (radius < 1f || length < 4f * radius)
            {
                path.AddLine(a, b);
                return;
            }
            dx /= length;
            dy /= length;
            // Unit normal: the edge direction turned 90 degrees and flipped by side. For a
            // downward vertical edge, side 1 gives (-1, 0), a knob bulging toward smaller x.
            float nx = -dy * side;
            float ny = dx * side;
            PointF mid = new PointF((a.X + b.X) / 2f, (a.Y + b.Y) / 2f);
            PointF neck1 = new PointF(mid.X - dx * 0.6f * radius, mid.Y - dy * 0.6f * radius);
            PointF neck2 = new PointF(mid.X + dx * 0.6f * radius, mid.Y + dy * 0.6f * radius);
            // Each neck point is sqrt(0.6² + 0.8²) = 1 radius from the centre, so both lie on the
            // circle and the arc meets the straight parts without a gap.
            PointF centre = new PointF(mid.X + nx * 0.8f * radius, mid.Y + ny * 0.8f * radius);

            double start = Math.Atan2(neck1.Y - centre.Y, neck1.X - centre.X) * 180.0 / Math.PI;
            double end = Math.Atan2(neck2.Y - centre.Y, neck2.X - centre.X) * 180.0 / Math.PI;
            // The neck points sit 2 × 36.87 = 73.74 degrees apart on the circle; the loops bring
            // the sweep into (-180, 180] as ±73.74, and the step below swaps it for the long arc,
            // so 73.74 becomes -286.26.
            double sweep = end - start;
            while (sweep > 180.0)
            {
                sweep -= 360.0;
            }
            while (sweep <= -180.0)
            {
                sweep += 360.0;
            }
            // The short way round passes the edge line; the knob is the long way round.
            sweep = sweep > 0 ? sweep - 360.0 : sweep + 360.0;

            path.AddLine(a, neck1);
            path.AddArc(centre.X - radius, centre.Y - radius, 2f * radius, 2f * radius, (float)start, (float)sweep);
            path.AddLine(neck2, b);
        }

        private void size_ValueChanged(object sender, EventArgs e)
        {
            updatePreview();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (image == null)
            {
                return;
            }
            int w = image.Width;
            int h = image.Height;
            Bitmap result = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(result))
            using (GraphicsPath path = makeCutPath(w, h, (int)rows.Value, (int)columns.Value))
            using (Pen pen = new Pen(Color.Transparent, CutWidth))
            {
                // SourceCopy writes the pen's alpha of 0 instead of blending it away.
                g.CompositingMode = CompositingMode.SourceCopy;
                // SourceCopy also copies the picture's own alpha unchanged rather than blending it
                // onto the empty bitmap.
                g.DrawImage(image, new Rectangle(0, 0, w, h));
                // Antialiasing is off so every pixel the pen covers gets alpha 0 instead of a
                // partly transparent fringe.
                g.SmoothingMode = SmoothingMode.None;
                g.DrawPath(pen, path);
            }

            Form1 form = Owner as Form1;
            if (form != null)
            {
                // The main window's picture box takes over the result bitmap; it is not disposed
                // here.
                form.pictureBox1.Image = result;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Also releases the preview and thumbnail bitmaps this form created; the picture
            // passed in is left to its owner.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (preview.Image != null)
                {
                    preview.Image.Dispose();
                    preview.Image = null;
                }
                if (thumbnail != null)
                {
                    thumbnail.Dispose();
                    thumbnail = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.rows = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.columns = new System.Windows.Forms.NumericUpDown();
            this.preview = new System.Windows.Forms.PictureBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.rows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preview)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Rows:";
            // 
            // rows
            // 
            this.rows.Location = new System.Drawing.Point(70, 12);
            this.rows.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.rows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.rows.Name = "rows";
            this.rows.Size = new System.Drawing.Size(60, 20);
            this.rows.TabIndex = 1;
            this.rows.Value = new decimal(new int[] { 3, 0, 0, 0 });
            this.rows.ValueChanged += new System.EventHandler(this.size_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(150, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Columns:";
            // 
            // columns
            // 
            this.columns.Location = new System.Drawing.Point(210, 12);
            this.columns.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.columns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.columns.Name = "columns";
            this.columns.Size = new System.Drawing.Size(60, 20);
            this.columns.TabIndex = 3;
            this.columns.Value = new decimal(new int[] { 4, 0, 0, 0 });
            this.columns.ValueChanged += new System.EventHandler(this.size_ValueChanged);
            // 
            // preview
            // 
            this.preview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.preview.Location = new System.Drawing.Point(12, 42);
            this.preview.Name = "preview";
            this.preview.Size = new System.Drawing.Size(520, 360);
            this.preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.preview.TabIndex = 4;
            this.preview.TabStop = false;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(376, 412);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(457, 412);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // PuzzleForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(544, 447);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rows);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.columns);
            this.Controls.Add(this.preview);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PuzzleForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Puzzle Maker";
            this.Load += new System.EventHandler(this.PuzzleForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// rows and columns are limited to 1 to 50 in InitializeComponent, starting at 3 and 4.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown rows;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown columns;
        private System.Windows.Forms.PictureBox preview;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
