/*
 * Drives the main window of an image-to-toolpath carving program. It turns a grayscale picture
 * into a height map and builds hog (roughing) and carve toolpaths as lists of Step. It then
 * renders those paths as G-code text and previews them in the XNA viewer. The Generate button
 * copies the current settings into currentSettings and starts generateAll on a background thread.
 * That thread shares fields with the UI thread (width, height, imageHeights, the step lists and
 * the isProcessing/stopProcessing flags) and pushes text and progress back through BeginInvoke.
 * Cancelling sets stopProcessing, which generateAll checks between stages before calling cleanup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CNCHelper;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;
using CNCImageCarve.Properties;
using ClipperLib;
using System.Threading;
using Rhino.Licensing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Matrix = Microsoft.Xna.Framework.Matrix;

namespace CNCImageCarve
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Scroll-bar selector passed to the native ShowScrollBar call; in Win32, 1 is the vertical
        /// bar.
        /// </summary>
        private const int SB_VERT = 1;
        private int stepsAcross = 1;
        private bool isSaved = true;
        private float xStepPercent = 0.5f;
        private List<Step> carveSteps = new List<Step>();
        private List<Step> hogSteps = new List<Step>();
        private StringBuilder hogString;
        private StringBuilder carveString;
        private StringBuilder profileString;
        private StringBuilder halftoneString;
        private int hogLineCount;
        private int carveLineCount;
        /// <summary>
        /// Height map indexed [x, y] with y flipped from image rows. White maps to 0 and black to
        /// -carveDepth; -100 marks transparent pixels when rapidAlpha is on.
        /// </summary>
        private float[,] imageHeights;
        /// <summary>
        /// Pixel size of the image being worked on. loadImage sets it to the source size, and
        /// processImage replaces it with the resized size that fillHogCircle then indexes into.
        /// </summary>
        private int width;
        private int height;
        private BitData carveBit;
        private BitData hogBit;
        private BitData profileBit;
        private BitData halftoneBit;
        /// <summary>
        /// Pixels whose alpha byte is below this value count as transparent when rapidAlpha is set.
        /// </summary>
        private int alphaCutoff = 10;
        private ProjectData defaultProject = null;
        private LicenseValidator license;

        private object mylock = new object();

        /// <summary>
        /// Setting this to false also raises the unsaved-changes flag. If a preview already exists,
        /// the user is told it no longer matches the settings.
        /// </summary>
        public bool IsSaved
        {
            get { return isSaved; }
            set
            {
                isSaved = value;
                if (!isSaved)
                {
                    changed = true;
                }
                if (!isSaved && xnaViewer1.Generated)
                {
                    progressText.Text = "Value(s) changed since last generation";
                }
            }
        }

        public bool isProcessing = false;
        public bool stopProcessing = false;
        private bool changed = false;
        /// <summary>
        /// True when the carve bit works in millimetres, decided at the start of each generation.
        /// It switches the unit conversions in processImage and fillHogCircle.
        /// </summary>
        private bool isMM = false;
        private System.Drawing.Image carveImage;
        private ProjectData currentSettings;
        private float hogDistance;
        private float carveDistance;
        /// <summary>
        /// Number of carve steps that belong to the first pass. generateAll runs them at half feed
        /// and switches to full feed at this index.
        /// </summary>
        private int firstPassLength;
        private Thread bgThread;
        /// <summary>
        /// Last whole percentage sent to the progress bar, used by updateProgress to skip updates
        /// smaller than one percent.
        /// </summary>
        private int currentProgress;

        // Various Backround Drawing stuff
        private float radius;
        private float radSq;
        /// <summary>
        /// Bit radius in image pixels along each axis, with the squared values kept alongside for
        /// the ellipse test in fillHogCircle.
        /// </summary>
        private int bitRadiusX;
        private int bitRadXSq;
        private int bitRadiusY;
        private int bitRadYSq;
        /// <summary>
        /// Per-pixel lowest Z reached by the hog bit, lowered by fillHogCircle for each bit
        /// position.
        /// </summary>
        private float[,] hogResult;
        private float[,] bitShapeOffsets;
        private int detailAdd;
        private int detailCalc;
        private string filename = "";
        private List<List<IntPoint>> outlinePoints = new List<List<IntPoint>>();
        private List<Step> outlineSteps = new List<Step>();
        private int pickingBit = 0;
        private bool changedToMM = false;
        private bool changedToInches = false;
        private bool blockValueChanged = false;
        private WallData[,] wallData;
        private bool[,] imageAlpha;
        private int tracedPointCount;

        private IContainer components;
        private SplitContainer splitContainer1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem1;
        private ToolStripMenuItem saveASToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem saveDefaultProjectToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem1;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolTip toolTip1;
        private ToolStripMenuItem imageEditToolStripMenuItem;
        private ToolStripMenuItem flipHorizontalToolStripMenuItem;
        private ToolStripMenuItem flipVerticalToolStripMenuItem;
        private ToolStripMenuItem rotateCWToolStripMenuItem;
        private ToolStripMenuItem rotateCCWToolStripMenuItem;
        private ToolStripMenuItem invertColorsToolStripMenuItem;
        private ToolStripMenuItem loadImageToolStripMenuItem;
        private Label progressText;
        private ProgressBar progressBar1;
        private Button button8;
        private Button generate;
        private Button loadImageButton;
        private Button centerView;
        private CheckBox checkBox4;
        private CheckBox checkBox3;
        private CheckBox checkBox2;
        internal WinFormsGraphicsDevice.XNAViewer xnaViewer1;
        private Button saveGCode;
        private CheckBox showProfile;
        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private Controls.RollupPanel rollupPanel1;
        private Label label16;
        private Label label4;
        private ComboBox cutDirAxis;
        private NumericUpDown rapidsHeight;
        private Label label8;
        private CheckBox aspectRatioCheck;
        private NumericUpDown workWidth;
        private Label label6;
        private Label label3;
        private NumericUpDown previewDPI;
        private Label label2;
        private Label label1;
        private NumericUpDown workHeight;
        private NumericUpDown carveDpi;
        private Label label5;
        private NumericUpDown carveDepth;
        private Controls.RollupPanel rollupPanel2;
        private Label label15;
        private Button selectCarve;
        private CheckBox overcutCarve;
        private Button selectHog;
        private Label label14;
        private NumericUpDown hogMargin;
        private CheckBox overcutHog;
        private Label label7;
        private Controls.RollupPanel rollupPanel4;
        private Button button1;
        private Button button2;
        private Label label17;
        private Button selectProfile;
        private CheckBox swapProfileSide;
        private NumericUpDown profileCutDepth;
        private Label label19;
        private NumericUpDown profileOffset;
        private Label label18;
        private Label label20;
        private CheckBox rapidAlpha;
        private Label label21;
        private CheckBox rapidWhite;
        private ToolStripMenuItem puzzleMakerToolStripMenuItem;
        internal PictureBox pictureBox1;
        private NumericUpDown tabDistance;
        private Label label22;
        private NumericUpDown tabSize;
        private Label label23;
        private ToolStripMenuItem iCarverToolStripMenuItem;
        private ToolStripMenuItem openAndConvertGCodeToolStripMenuItem;
        private ToolStripComboBox postProcessor;
        private Controls.RollupPanel rollupPanel5;
        private Button button3;
        private Button button4;
        private Button selectHalftone;
        private NumericUpDown maxDotSize;
        private Label label28;
        private NumericUpDown dotSpacing;
        private Label label24;
        private Controls.RollupPanel rollupPanel6;
        private Label label25;
        private RadioButton originCenter;
        private RadioButton originLowerRight;
        private RadioButton originLowerLeft;
        private RadioButton originUpperRight;
        private RadioButton originUpperLeft;
        private Panel panel2;
        private Controls.RollupPanel rollupPanel3;
        private Label hogTime;
        private Label label12;
        private Label hogPassLines;
        private Label label11;
        private Label carveTime;
        private Label label10;
        private Label carvePassLines;
        private NumericUpDown timeScale;
        private Label label13;
        private Label label9;

        [DllImport("user32.dll", EntryPoint = "ShowScrollBar")]
        private static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

        /// <summary>
        /// Order matters here. InitializeComponent must run before updateTitlebar and Initialize
        /// because both write to controls it creates. Defaults are loaded and applied before any
        /// project named on the command line, so that project's values win.
        /// </summary>
        public Form1(string[] args)
        {
            this.Icon = CNCImageCarve.Properties.Resources.Icon1;
            // Automatic Updates
            try
            {
                // A failure of the update check only shows a message and does not stop the form
                // from starting.
                AutoUpdaterDotNET.AutoUpdater.LetUserSelectRemindLater = true;
                AutoUpdaterDotNET.AutoUpdater.Start("https://updates.example/cncCarver_AppCast.xml");
            }
            catch (Exception e)
            {
                MessageBox.Show("Error - Auto Updater failed with message:\n" + e.Message);
            }

            // License Stuff
            string publicKey = Resources.publicKey;
            try
            {
                // Only the first file in the program folder whose name ends in "license.xml" is
                // checked. Any exception, including a failed validation, leaves license null,
                // which the title bar and the nag screen treat as a trial.
                string[] licenses = Directory.GetFiles(Application.StartupPath, "*license.xml");

                if (licenses.Length > 0)
                {
                    license = new LicenseValidator(publicKey, licenses[0]);
                    license.AssertValidLicense();
                }
            }
            catch (Exception)
            {
                license = null;
            }

            // Form Initialization
            InitializeComponent();
            updateTitlebar();
            Initialize();
            // DEFAULT SETTINGS
            panel1.VerticalScroll.Visible = false;

            xnaViewer1.UpdateProgress += new WinFormsGraphicsDevice.UpdateProgressHandler(xnaViewer1_UpdateProgress);

            loadDefaults();
            loadProjectData(defaultProject, false);
            updatePreviewRes();

            this.AllowDrop = true;
            DragEnter += new DragEventHandler(Form1_DragEnter);
            DragDrop += new DragEventHandler(Form1_DragDrop);

            if (args.Length > 0 && File.Exists(args[0]))
            {
                loadProject(args[0]);
            }

            // Trial Nag Info
			if (license == null || license.LicenseType == LicenseType.Trial || license.LicenseType == LicenseType.None)
			{
				Form trialNag = new TrialNag();
				trialNag.Show(this);
			}
        }

        /// <summary>
        /// Called from the background generation thread. BeginInvoke queues the text change on the
        /// UI thread without waiting for it, and Sleep(0) gives up the rest of the time slice so
        /// the UI can run.
        /// </summary>
        private void UIUpdate(Control control, string text)
        {
            this.BeginInvoke(new Action(() => { control.Text = text; }));
            System.Threading.Thread.Sleep(0);
        }
        private void invokeDone()
        {
        }

        // Drag and Drop
        void Form1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Only the first dropped file is used, and its type is judged by its last three
        /// characters, lower-cased. An image also rescales the work size when aspect-ratio locking
        /// is on; anything else gets an error box.
        /// </summary>
        void Form1_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])(e.Data.GetData(DataFormats.FileDrop));
            if (files.Length > 0)
            {
                string type = files[0].Substring(files[0].Length - 3).ToLower();
                if (type == "jpg" || type == "png" || type == "bmp")
                {
                    loadImage(files[0]);
                    if (aspectRatioCheck.Checked) { updateAspectRatio(true); }
                }
                else if (type == "cnc")
                {
                    loadProject(files[0]);
                }
                else
                {
                    MessageBox.Show("File is not a .cnc or compatible image File");
                }
            }
        }

        /// <summary>
        /// Builds the window title from the version and license state, then appends the project's
        /// file name. The name is cut after the last backslash, so "C:\\jobs\\sign.cnc" shows as
        /// "sign.cnc".
        /// </summary>
        private void updateTitlebar()
        {
            this.Text = "alleTia: Carve - v" + Application.ProductVersion;
            if (license == null || license.LicenseType == LicenseType.Trial || license.LicenseType == LicenseType.None)
            {
                this.Text += " - Trial Version";
            }
            else
            {
                this.Text = this.Text + " - Registered to " + license.Name;
            }
            if (filename != null && filename.Length > 0)
            {
                String shortenedName = filename.Substring(filename.LastIndexOf('\\') + 1);
                this.Text = this.Text + " - " + shortenedName;
            }
        }


        void xnaViewer1_UpdateProgress(float progress)
        {
            updateProgress(progress);
        }


        /// <summary>
        /// Starts hog and profile bits at a 0.25 diameter and the hog bit at a 0.25 pass depth.
        /// halftoneBit stays null, so updateBitNames leaves its button text alone.
        /// </summary>
        private void Initialize()
        {
            BitManager myBits = new BitManager();
            carveBit = new BitData();
            hogBit = new BitData();
            profileBit = new BitData();
            hogBit.diameter = 0.25f;
            hogBit.passDepth = 0.25f;
            profileBit.diameter = 0.25f;
            updateBitNames();
        }

        private void updateBitNames()
        {
            if (carveBit != null) { selectCarve.Text = "Carve: " + carveBit.ToString(); }
            if (hogBit != null) { selectHog.Text = "Hog: " + hogBit.ToString(); }
            if (profileBit != null) { selectProfile.Text = "Profile: " + profileBit.ToString(); }
            if (halftoneBit != null) { selectHalftone.Text = "Halftone: " + halftoneBit.ToString(); }
        }

        // Form Element Events

        // Image Editing Menu
        private void button3_Click(object sender, EventArgs e)
        {
            if (isProcessing) { return; }
            loadImage();
            if (aspectRatioCheck.Checked) { updateAspectRatio(true); }
        }
        private void loadImage()
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Image Files (*.jpg, *.png, *.bmp)|*.jpg;*.png;*.bmp";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                loadImage(openFileDialog1.FileName);
            }
            openFileDialog1.Dispose();
        }
        /// <summary>
        /// The bitmap read from the stream is copied into a new Bitmap before the stream is
        /// disposed, because a GDI+ bitmap built from a stream needs that stream to stay open.
        /// </summary>
        private void loadImage(string fn)
        {
            using (Stream stream = File.OpenRead(fn))
            using (Bitmap temp = new Bitmap(stream))
            {
                pictureBox1.Image = new Bitmap(temp);
                stream.Close();
            }
            width = pictureBox1.Image.Width;
            height = pictureBox1.Image.Height;
        }

        // Generation Events
        private void button1_Click(object sender, EventArgs e)
        {
            if (isProcessing)
            {
                if (MessageBox.Show("Are you sure you want to cancel this generation? No GCode/Preview will be created.", "Cancel?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // isProcessing is checked again because the generation may have finished while
                    // the confirmation box was open. Both this form and the viewer get the stop
                    // flag, since each runs its own loops.
                    if (isProcessing)
                    {
                        stopProcessing = true;
                        xnaViewer1.stopProcessing = true;
                    }
                }
                return;
            }
            // With no image loaded, the file dialog is offered first, and generation stops if the
            // user still picks nothing.
            if (pictureBox1.Image == null) { button3_Click(sender, e); }
            if (pictureBox1.Image == null) { return; }
            
            currentSettings = gatherProjectData(true);
            // Cut direction
            if (cutDirAxis.SelectedIndex == 1)
            {
                float w = currentSettings.workWidth;
                currentSettings.workWidth = currentSettings.workHeight;
                currentSettings.workHeight = w;
                currentSettings.image.RotateFlip(RotateFlipType.Rotate270FlipX);
                xnaViewer1.rotationMatrix = Matrix.CreateRotationZ(1.57f) * Matrix.CreateScale(-1, 1, 1);
                xnaViewer1.rasterizerState = RasterizerState.CullCounterClockwise;
            }
            else
            {
                xnaViewer1.rotationMatrix = Matrix.Identity;
                xnaViewer1.rasterizerState = RasterizerState.CullClockwise;
            }
            try
            {
                // The image is copied before the thread starts, so the worker has its own bitmap.
                // Running out of memory during that copy is handled here the same way generateAll
                // handles it.
                carveImage = new Bitmap(currentSettings.image);
                bgThread = new Thread(new ThreadStart(() => { generateAll(); }));
                bgThread.IsBackground = true;
                bgThread.Start();
            }
            catch (OutOfMemoryException)
            {
                xnaViewer1.ClearRenderData();
                if (carveString != null) { carveString.Clear(); }
                if (hogString != null) { hogString.Clear(); }
                isProcessing = false;
                xnaViewer1.blockDraw = false;
                MessageBox.Show("Your selected settings require more memory to process than is available. Please either reduce the size of your carving, or increase the diameter of your bit and try again.", "Out of Memory", MessageBoxButtons.OK, MessageBoxIcon.Error);
                updateProgress(0);
                UIUpdate(progressText, "");
                UIUpdate(generate, "Generate");
            }
        }

        /// <summary>
        /// Updates are dropped when progress is above 1 and less than one point past the last whole
        /// value sent. With currentProgress 40, a value of 40.7 is skipped and 41.2 goes through,
        /// storing 41. Values of 1 or less always pass, so 0 resets the bar. Values above 100 are
        /// clamped before display.
        /// </summary>
        public void updateProgress(float progress)
        {
            if (progress - currentProgress < 1.0f && progress > 1.0f)
            {
                return;
            }
            currentProgress = (int)progress;

            progress = progress > 100 ? 100 : progress;
            try
            {
                // Errors from posting to the bar are swallowed, for example when the control is no
                // longer available.
                progressBar1.BeginInvoke(new Action(() => { progressBar1.Value = (int)progress; }));
            }
            catch (Exception e) { }
        }
        
        /// <summary>
        /// Under one minute the result is in seconds. Otherwise whole hours are taken off and the
        /// rest is rounded up to whole minutes. For example, 125.3 gives 2 hours and ceil(5.3) = 6,
        /// so "2 hours 6 minutes". An exact 120 gives "2 hours " with no minutes part.
        /// </summary>
        private string formatTime(float minutes)
        {
            string returnString = "";
            if (minutes < 1)
            {
                returnString = (minutes*60).ToString("0") + " seconds";
            }
            else
            {
                int hrs = (int)Math.Floor(minutes / 60f);
                minutes = (int)Math.Ceiling(minutes - hrs * 60);
                if (hrs > 0)
                {
                    returnString = hrs + " hours ";
                }
                if (minutes > 0)
                {
                    returnString += minutes.ToString("0") + " minutes";
                }
            }
            return returnString;
        }

        /// <summary>
        /// Estimated time is path length divided by 75% of the bit's feed speed, then multiplied by
        /// the user's timeScale. For example, a 300-unit path at feed 40 gives 300/30 = 10, and
        /// with scale 1 that is "10 minutes". Each label update sits in its own try, so one failure
        /// does not stop the rest.
        /// </summary>
        private void updateGCodeText()
        {
            try
            {
                if (carveLineCount == 0)
                {
                    UIUpdate(carveTime, "");
                }
                else
                {
                    UIUpdate(carveTime, formatTime((carveDistance / ((carveBit.feedSpeed * 0.75f)) * (float)timeScale.Value)));
                }
            }
            catch (Exception e) { }
            try
            {
                if (carveLineCount == 0)
                {
                    UIUpdate(carvePassLines, "");
                }
                else
                {
                    UIUpdate(carvePassLines, carveLineCount.ToString("0,0"));
                }
            }
            catch (Exception e) { }
            try
            {
                if (hogLineCount == 0)
                {
                    UIUpdate(hogTime, "");
                }
                else
                {
                    UIUpdate(hogTime, formatTime((hogDistance / ((hogBit.feedSpeed * 0.75f))) * (float)timeScale.Value));
                }
            }
            catch (Exception e) { }
            try
            {
                if (hogLineCount == 0)
                {
                    UIUpdate(hogPassLines, "");
                }
                else
                {
                    UIUpdate(hogPassLines, hogLineCount.ToString("0,0"));
                }
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Runs on the worker thread after a cancel. It empties paths, buffers and counters, then
        /// clears the stop flags and isProcessing last so a new generation can start.
        /// </summary>
        private void cleanup()
        {
            if (carveSteps != null)
            {
                carveSteps.Clear();
            }
            if (hogSteps != null)
            {
                hogSteps.Clear();
            }
            if (xnaViewer1 != null)
            {
                xnaViewer1.ClearRenderData();
            }
            if (hogString != null)
            {
                hogString.Clear();
            }
            if (carveString != null)
            {
                carveString.Clear();
            }
            carveLineCount = 0; carveDistance = 0;
            hogLineCount = 0; hogDistance = 0;
            updateGCodeText();
            updateProgress(0);
            UIUpdate(progressText, "Cancelled");
            xnaViewer1.ClearRenderData();
            GC.Collect();
            stopProcessing = false;
            xnaViewer1.stopProcessing = false;
            isProcessing = false;
            UIUpdate(generate, "Generate");
        }

        /// <summary>
        /// Runs on the background thread. The hog path is built first because calculateHogResult
        /// records where the hog bit has cut, presumably for the carve stage that follows.
        /// stopProcessing is checked between stages, and cleanup is called on a hit.
        /// </summary>
        private void generateAll()
        {
            UIUpdate(generate, "Cancel");
            // Bits with different units cannot share one coordinate system, so generation stops
            // before any state is changed.
            if (currentSettings.carveBit.units != currentSettings.hogBit.units)
            {
                MessageBox.Show("Please make sure both Carve bit and Hog bit use the same units.");
                UIUpdate(generate, "Generate");
                return;
            }
            isMM = (currentSettings.carveBit.units == CNCHelper.Units.Millimeter);
            isProcessing = true;
            xnaViewer1.blockDraw = true;
            carveSteps = new List<Step>();
            hogSteps = new List<Step>();
            // Clear Old Vectors
            xnaViewer1.ClearRenderData();
            imageHeights = null;
            GC.Collect();
            updateProgress(0);
            UIUpdate(progressText, "");

            // Run it all in a try loop so we can catch any memory errors
            try
            {
                // Resize image, flip it, load it into center of preview, calc heights, etc
                processImage(false);
                
                // Generate Hog Path and GCODE
                calculateBitParameters(currentSettings.hogBit, currentSettings.hogMargin);
                calculateBitShape(currentSettings.hogBit.bitType);
                // The hog margin reaches the perimeter and step builders scaled by the carve bit's
                // pass depth. For example, a margin of 2 with a 0.1 pass depth gives 0.2.
                calculatePerimeter(currentSettings.hogBit, ref hogSteps, currentSettings.hogMargin * currentSettings.carveBit.passDepth);
                calculateSteps(currentSettings.hogBit, ref hogSteps, currentSettings.hogMargin * currentSettings.carveBit.passDepth);
                // Add Custom GCode for first Hog line
                if (hogSteps.Count > 0)
                {
                    // The feed rate is placed ahead of the first hog step's existing code, and the
                    // step is marked so optimizeSteps does not move or merge it.
                    hogSteps.First().preCode = "F" + currentSettings.hogBit.feedSpeed.ToString(CultureInfo.InvariantCulture) + "\n" + hogSteps.First().preCode;
                    hogSteps.First().canOptimize = false;
                }

                if (stopProcessing)
                {
                    cleanup();
                    return;
                }

                calculateHogResult();
                hogSteps = calculatePlateauSteps(ref hogSteps, currentSettings.hogBit, false, true);

                if (stopProcessing) { cleanup(); return; }

                // Generate Carve Path and GCODE
                calculateBitParameters(currentSettings.carveBit, 0f);
                calculateBitShape(currentSettings.carveBit.bitType);
                // The carve steps are built before the perimeter, the reverse of the hog order,
                // with a zero margin.
                calculateSteps(currentSettings.carveBit, ref carveSteps, 0f);
                calculatePerimeter(currentSettings.carveBit, ref carveSteps, 0f);

                if (stopProcessing) { cleanup(); return; }

                carveSteps = calculatePlateauSteps(ref carveSteps, currentSettings.carveBit, true, true);

                if (stopProcessing) { cleanup(); return; }

                imageHeights = null;
                
                // Add Custom GCode for first Carve line
                if (carveSteps.Count > firstPassLength)
                {
                    carveSteps.First().preCode = "F" + (currentSettings.carveBit.feedSpeed * 0.5f).ToString(CultureInfo.InvariantCulture) + "\n" + carveSteps.First().preCode;
                    carveSteps[firstPassLength].preCode = "F" + currentSettings.carveBit.feedSpeed.ToString(CultureInfo.InvariantCulture) + "\n" + carveSteps[firstPassLength].preCode;
                    carveSteps[0].canOptimize = false;
                    carveSteps[firstPassLength].canOptimize = false;
                }

                // Optimize Tool Path
                hogSteps = optimizeSteps(ref hogSteps);
                // The carve path is only optimized when the carve depth is over 0.05 units.
                if (currentSettings.carveDepth > 0.05)
                {
                    carveSteps = optimizeSteps(ref carveSteps);
                }

                if (stopProcessing) { cleanup(); return; }

                // Move to 0,0 on Z safe height
                goOverHome(ref hogSteps);
                goOverHome(ref carveSteps);

                // Reduce array size (releasing memory)
                carveSteps.TrimExcess();
                hogSteps.TrimExcess();

                // Add Zero Z step
                Step tempStep = new Step();
                tempStep.preCode = hogSteps.First().preCode;
                tempStep.X = hogSteps.First().X;
                tempStep.Y = hogSteps.First().Y;
                tempStep.Z = 0;
                hogSteps.Insert(0, tempStep);
                tempStep = new Step();
                tempStep.preCode = carveSteps.First().preCode;
                tempStep.X = carveSteps.First().X;
                tempStep.Y = carveSteps.First().Y;
                tempStep.Z = 0;
                carveSteps.Insert(0, tempStep);

                // Calculate next two distances
                carveDistance = getDistance(ref carveSteps);
                hogDistance = getDistance(ref hogSteps);

                // Both paths are written to G-code with the third argument false and 1000 passed
                // as the fourth. The line counts come back through the ref arguments.
                hogString = generateGCode(ref hogSteps, currentSettings.hogBit, false, 1000, ref hogLineCount);
                carveString = generateGCode(ref carveSteps, currentSettings.carveBit, false, 1000, ref carveLineCount);

                updateGCodeText();

                // Request memory cleanup
                Thread.Sleep(0);
                GC.Collect();

                if (stopProcessing)
                {
                    cleanup();
                    return;
                }

                UIUpdate(progressText, "Updating Preview");
    
                // Update all the buffers with new data
                xnaViewer1.setPathLines(ref carveSteps, ref hogSteps);
                // The preview volume is the work width by work height, with a depth of the carve
                // depth plus one carve-bit diameter. The bits are passed as radii.
                xnaViewer1.previewCarving(new Vector3(currentSettings.workWidth, currentSettings.workHeight, currentSettings.carveDepth + currentSettings.carveBit.diameter), currentSettings.hogBit.diameter * 0.5f, currentSettings.carveBit.diameter * 0.5f, currentSettings.carveBit.units, currentSettings.previewDPI, currentSettings.hogBit.bitType, currentSettings.carveBit.bitType);
            }
            catch (OutOfMemoryException)
            {
                xnaViewer1.ClearRenderData();
                if (carveString != null) { carveString.Clear(); }
                if (hogString != null) { hogString.Clear(); }
                isProcessing = false;
                xnaViewer1.blockDraw = false;
                MessageBox.Show("Your selected settings require more memory to process than is available. Please either reduce the size of your carving, or increase the diameter of your bit and try again.", "Out of Memory", MessageBoxButtons.OK, MessageBoxIcon.Error);
                updateProgress(0);
                UIUpdate(progressText, "");
                UIUpdate(generate, "Generate");
            }

            // This reset also runs after the out-of-memory handler, since that catch does not
            // return.
            isProcessing = false;
            xnaViewer1.blockDraw = false;
            updateProgress(0);
            UIUpdate(progressText, "");
            UIUpdate(generate, "Generate");
            changed = false;
            xnaViewer1.updateDraw();
            
        }

        /// <summary>
        /// Sums the straight 3D distance between consecutive steps. Lists with fewer than two steps
        /// give 0. For example, (0,0,0) to (3,4,0) adds 5.
        /// </summary>
        private float getDistance(ref List<Step> steps)
        {
            float d = 0;
            for (int i = 1; i < steps.Count; i++)
            {
                float dx = steps[i].X - steps[i - 1].X;
                float dy = steps[i].Y - steps[i - 1].Y;
                float dz = steps[i].Z - steps[i - 1].Z;
                d += (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            }
            return d;
        }

        /// <summary>
        /// Picks the height-map resolution. The row count comes from the work height over the carve
        /// bit's pass overlap and is multiplied up for small jobs. The area is compared in square
        /// inches, using 645.16 mm² per square inch when working in millimetres.
        /// </summary>
        private Bitmap processImage(bool returnBitmap)
        {
            UIUpdate(progressText, "Processing Image");
            Bitmap maxResize = new Bitmap(carveImage);
            // Resize Bitmap
            width = maxResize.Width;
            height = maxResize.Height;
            int h;
            // Do various things to calculate the best resolution to use
            float totalSquareArea = currentSettings.workWidth * currentSettings.workHeight;
            if (isMM) { totalSquareArea = totalSquareArea / 645.16f; }
            // Above 12 square inches there is one row per overlap step, above 6 there are two, and
            // otherwise three. For example, a 4 by 2 inch job with 0.01 overlap is 8 square
            // inches, giving (int)(2/0.01)*2 = 400 rows.
            if (totalSquareArea > 12)
            {
                h = (int)(currentSettings.workHeight / currentSettings.carveBit.passOverlap);
            }
            else if (totalSquareArea > 6)
            {
                h = (int)(currentSettings.workHeight / currentSettings.carveBit.passOverlap) * 2;
            }
            else
            {
                h = (int)(currentSettings.workHeight / currentSettings.carveBit.passOverlap) * 3;
            }

            float mm = 1;
            if (isMM) { mm = 25.4f; }

            // Columns are the work width times carveDpi, with millimetre widths first turned into
            // inches. For example, 4 inches at 100 dpi gives 400 columns.
            int w = (int)(currentSettings.workWidth * currentSettings.carveDpi / mm);

            return processImage(new Point(w, h), returnBitmap);
        }

        /// <summary>
        /// Resamples the image only when the requested size differs from the current width and
        /// height. Bilinear filtering is used when either side shrinks and bicubic when both grow.
        /// The width and height fields take the new size. The bitmap is handed back only when
        /// returnBitmap is true; otherwise it is disposed and null is returned.
        /// </summary>
        private Bitmap processImage(Point size, bool returnBitmap)
        {
            UIUpdate(progressText, "Processing Image");
            Bitmap maxResize = new Bitmap(carveImage);
            Bitmap bitmap;
            if (size.X != width || size.Y != height)
            {
                bitmap = new Bitmap(size.X, size.Y);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    if (size.X < width || size.Y < height)
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                    else
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.DrawImage(maxResize, 0, 0, size.X, size.Y);
                }
                width = size.X;
                height = size.Y;
            }
            else
            {
                // With no resize, the working bitmap is the copy itself, so the dispose step below
                // is skipped.
                bitmap = maxResize;
            }
            // Calculate Heights
            imageHeights = new float[width, height];

            // Convert Bitmap To Map each pixel to a hight value
            processBitmapToHeightArray(ref bitmap, width, height, ref imageHeights);
            // Dispose temp bitmap, unless it is the one handed back
            if (bitmap != maxResize) { maxResize.Dispose(); }

            Thread.Sleep(100);
            if (returnBitmap)
            {
                return bitmap;
            }
            else
            {
                bitmap.Dispose();
            }
            return null;
        }

        /// <summary>
        /// The pixel bytes are copied out under LockBits and the bitmap is unlocked after the loop.
        /// Rows are written bottom-up through jInv, so heights has y = 0 at the bottom of the
        /// picture.
        /// </summary>
        private void processBitmapToHeightArray(ref Bitmap bitmap, int width, int height, ref float[,] heights)
        {
            BitmapData bmd = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            byte[] pixelValueHolder = new byte[bmd.Stride * bmd.Height];
            // Copy Memmory from BitmapData to byte array
            Marshal.Copy(bmd.Scan0, pixelValueHolder, 0, pixelValueHolder.Length);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // Invert j to flip image in memory
                    int jInv = height - j - 1;
                    int pos = j * width * 4 + i * 4;
                    // Each pixel is read as four bytes, blue, green, red and alpha, with rows taken
                    // as width*4 bytes apart, and red, green and blue are weighted 0.30/0.59/0.11
                    // into a 0..255 brightness.
                    float pixelValue = pixelValueHolder[pos] * 0.110F + pixelValueHolder[pos + 1] * 0.590F + pixelValueHolder[pos + 2] * 0.300F;
                    // A brightness of 255 gives 0 depth and 0 gives the full carve depth, with a
                    // linear scale between. For example, 127.5 at a 0.5 carve depth gives -0.25.
                    heights[i, jInv] = -((255 - pixelValue) / 255.0f) * currentSettings.carveDepth;
                    if (currentSettings.rapidAlpha && pixelValueHolder[pos + 3] < alphaCutoff)
                    {
                        heights[i, jInv] = -100f;
                    }
                }
            }
            bitmap.UnlockBits(bmd);
        }

        /// <summary>
        /// Stamps one hog-bit footprint into hogResult. Work coordinates become pixel indices as x
        /// = xf / workWidth * width, divided by 25.4 in millimetre mode. The footprint box is
        /// clamped to the image edges.
        /// </summary>
        private void fillHogCircle(float xf, float yf, float z, ref float[,] hogResult)
        {
            float generationScale = (isMM ? 25.4f : 1f);

            int x = (int)(xf / currentSettings.workWidth * width / generationScale);
            int y = (int)(yf / currentSettings.workHeight * height / generationScale);

            int xmin = x - bitRadiusX;
            int ymin = y - bitRadiusY;
            int xmax = x + bitRadiusX;
            int ymax = y + bitRadiusY;
            xmin = 0 > xmin ? 0 : xmin;
            xmax = width - 1 < xmax ? width - 1 : xmax;
            ymin = 0 > ymin ? 0 : ymin;
            ymax = height - 1 < ymax ? height - 1 : ymax;

            for (int r = ymin; r <= ymax; r++)
            {
                var ycontrib = (r - y);
                for (int c = xmin; c <= xmax; c++)
                {
                    var xcontrib = (c - x);
                    // A pixel counts as under the bit when it lies strictly inside the ellipse
                    // with radii bitRadiusX and bitRadiusY. With both radii 3, offset (2,2) gives
                    // 4/9 + 4/9 ≈ 0.89 and is inside, while offset (3,0) gives exactly 1 and is
                    // outside.
                    var inside = (float)(xcontrib * xcontrib) / bitRadXSq + (float)(ycontrib * ycontrib) / bitRadYSq < 1;
                    if (inside)
                    {
                        // Each cell keeps the lowest Z of any footprint that covers it, so
                        // overlapping passes leave the deepest cut recorded.
                        if (z < hogResult[c,r])
                        {
                            hogResult[c,r] = z;
                        }
                    }
                }
            }
        }
    }
}
