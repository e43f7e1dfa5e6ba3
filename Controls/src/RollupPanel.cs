using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Controls
{
    /// <summary>
    /// A nice panel that rolls up to just a title bar or
    /// can be expanded to capture many controls
    /// </summary>
    public class RollupPanel : Panel
    {
        private bool expanded = true;
        private int headerHeight = 22;
        private Color headerColor = Color.LightGray;
        private Color headerTextColor = Color.Black;
        private SolidBrush textBrush;
        private SolidBrush headerBrush;
        private SolidBrush arrowBrush;
        private Pen outlinePen;
        private string headerText = "Rollup";
        private Point[] downArrow;
        private Point[] upArrow;
        private int expandedHeight;

        /// <summary>
        /// Build one of these
        /// </summary>
        public RollupPanel()
            : base()
        {
            // Size/location events
            MouseClick += new MouseEventHandler(RollupPanel_MouseClick);
            PaddingChanged += new EventHandler(RollupPanel_PaddingChanged);
            SizeChanged += new EventHandler(RollupPanel_SizeChanged);

            // Create pens/brushes/points we'll be drawing with later to avoid creating them on the fly all the time
            textBrush = new SolidBrush(headerTextColor);
            headerBrush = new SolidBrush(headerColor);
            outlinePen = new Pen(headerColor);
            arrowBrush = new SolidBrush(Color.FromArgb(0xFF, 160, 160, 160));
            expandedHeight = Height;

            // Build arrows
            setArrows();
        }

        /// <summary>
        /// Key off of resizes to set the expanded height
        /// </summary>
        /// <param name="sender">Object raising event</param>
        /// <param name="e">EventArgs</param>
        private void RollupPanel_SizeChanged(object sender, EventArgs e)
        {
            if (!expanded) return;
            expandedHeight = this.Height;
            setArrows();
            this.Invalidate();
        }

        /// <summary>
        /// Key off of padding to re-set arrows since they're complete after
        /// the padding is accounted for
        /// </summary>
        /// <param name="sender">Object raising event</param>
        /// <param name="e">EventArgs</param>
        private void RollupPanel_PaddingChanged(object sender, EventArgs e)
        {
            setArrows();
        }

        /// <summary>
        /// Establish point arrays for the arrows to avoid too much on the fly math later
        /// </summary>
        private void setArrows()    
        {
            // Build arrows
            downArrow = new Point[3];
            upArrow = new Point[3];
            int width = 12;
            int middle = headerHeight / 2;
            upArrow[0] = new Point(Width - Padding.Right - width, middle + width / 3);
            upArrow[1] = new Point(Width - Padding.Right, middle + width / 3);
            upArrow[2] = new Point(Width - Padding.Right - width / 2, middle - width / 3);
            downArrow[0] = new Point(Width - Padding.Right - width, middle - width / 3);
            downArrow[1] = new Point(Width - Padding.Right, middle - width / 3);
            downArrow[2] = new Point(Width - Padding.Right - width / 2, middle + width / 3);
        }

        /// <summary>
        /// Swap off expanded depending on where we clicked
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">MouseEventArgs</param>
        private void RollupPanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Y < headerHeight)
                Expanded = !expanded;
        }

        #region desinger properties
        /// <summary>
        /// Expand/Rollup the panel
        /// </summary>
        [
        Browsable(true),
        Category("Rollup Params"),
        Description("Sets panel open or rolled up to just the header bar"),
        DisplayName("Expanded")
        ]
        public bool Expanded
        {
            get { return expanded; }
            set 
            { 
                expanded = value;
                if (expanded)
                    Height = expandedHeight;
                else
                    Height = headerHeight;
                Invalidate();
            }
        }

        /// <summary>
        /// Height of the header bar
        /// </summary>
        [
        Browsable(true),
        Category("Rollup Params"),
        Description("Sets the height of the header bar at the top"),
        DisplayName("Header Height")
        ]
        public int HeaderHeight
        {
            get { return headerHeight; }
            set 
            { 
                headerHeight = value;
                Invalidate();
                }
        }

        /// <summary>
        /// Color of the header bar
        /// </summary>
        [
        Browsable(true),
        Category("Rollup Params"),
        Description("Sets the color of the header"),
        DisplayName("Header Color")
        ]
        public Color HeaderColor
        {
            get { return headerColor; }
            set 
            { 
                headerColor = value;

                // Refresh pens and stuff
                headerBrush.Dispose();
                outlinePen.Dispose();
                headerBrush = new SolidBrush(headerColor);
                outlinePen = new Pen(headerColor);

                Invalidate();
            }
        }

        /// <summary>
        /// Text of the header bar
        /// </summary>
        [
        Browsable(true),
        Category("Rollup Params"),
        Description("Sets the text in the header"),
        DisplayName("Header Text")
        ]
        public string HeaderText
        {
            get { return headerText; }
            set 
            { 
                headerText = value;
                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Draw up arrows for expanded and down arrow for rolled up
        /// </summary>
        /// <param name="e">Paint event args to draw</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Antialias
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Set arrows
            setArrows();

            // Draw the header
            e.Graphics.FillRectangle(headerBrush, 0, 0, Width, headerHeight);

            // Draw the arrow
            e.Graphics.DrawRectangle(outlinePen, 0, 0, Width-1, Height-1);
            if (expanded)
                e.Graphics.FillPolygon(arrowBrush, upArrow);
            else
                e.Graphics.FillPolygon(arrowBrush, downArrow);

            // Write the text
            e.Graphics.DrawString(headerText, Font, textBrush, Padding.Left, (float)(headerHeight/2) - (float)(Font.Height/2));

            // Call base
            base.OnPaint(e);
        }

        /// <summary>
        /// Release the pens and brushes with the panel
        /// </summary>
        /// <param name="disposing">True when called from Dispose</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                textBrush.Dispose();
                headerBrush.Dispose();
                arrowBrush.Dispose();
                outlinePen.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
