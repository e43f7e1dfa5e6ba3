using System;
using System.Drawing;
using System.Windows.Forms;

namespace CNCImageCarve
{
    partial class Form1
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveASToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveDefaultProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateCWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateCCWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.puzzleMakerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iCarverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openAndConvertGCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.postProcessor = new System.Windows.Forms.ToolStripComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rollupPanel1 = new Controls.RollupPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.workWidth = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.workHeight = new System.Windows.Forms.NumericUpDown();
            this.aspectRatioCheck = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.carveDepth = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.rapidsHeight = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.cutDirAxis = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.carveDpi = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.previewDPI = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.rapidAlpha = new System.Windows.Forms.CheckBox();
            this.label21 = new System.Windows.Forms.Label();
            this.rapidWhite = new System.Windows.Forms.CheckBox();
            this.rollupPanel2 = new Controls.RollupPanel();
            this.label15 = new System.Windows.Forms.Label();
            this.selectCarve = new System.Windows.Forms.Button();
            this.overcutCarve = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.selectHog = new System.Windows.Forms.Button();
            this.overcutHog = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.hogMargin = new System.Windows.Forms.NumericUpDown();
            this.rollupPanel3 = new Controls.RollupPanel();
            this.label9 = new System.Windows.Forms.Label();
            this.carvePassLines = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.carveTime = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.hogPassLines = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.hogTime = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.timeScale = new System.Windows.Forms.NumericUpDown();
            this.rollupPanel4 = new Controls.RollupPanel();
            this.selectProfile = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.profileCutDepth = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.profileOffset = new System.Windows.Forms.NumericUpDown();
            this.swapProfileSide = new System.Windows.Forms.CheckBox();
            this.label22 = new System.Windows.Forms.Label();
            this.tabDistance = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.tabSize = new System.Windows.Forms.NumericUpDown();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.rollupPanel5 = new Controls.RollupPanel();
            this.selectHalftone = new System.Windows.Forms.Button();
            this.label28 = new System.Windows.Forms.Label();
            this.maxDotSize = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.dotSpacing = new System.Windows.Forms.NumericUpDown();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.rollupPanel6 = new Controls.RollupPanel();
            this.label25 = new System.Windows.Forms.Label();
            this.originUpperLeft = new System.Windows.Forms.RadioButton();
            this.originUpperRight = new System.Windows.Forms.RadioButton();
            this.originCenter = new System.Windows.Forms.RadioButton();
            this.originLowerLeft = new System.Windows.Forms.RadioButton();
            this.originLowerRight = new System.Windows.Forms.RadioButton();
            this.xnaViewer1 = new WinFormsGraphicsDevice.XNAViewer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.loadImageButton = new System.Windows.Forms.Button();
            this.generate = new System.Windows.Forms.Button();
            this.saveGCode = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.centerView = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.showProfile = new System.Windows.Forms.CheckBox();
            this.progressText = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.rollupPanel1.SuspendLayout();
            this.rollupPanel2.SuspendLayout();
            this.rollupPanel3.SuspendLayout();
            this.rollupPanel4.SuspendLayout();
            this.rollupPanel5.SuspendLayout();
            this.rollupPanel6.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.workWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.workHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.carveDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapidsHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.carveDpi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewDPI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hogMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileCutDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabDistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxDotSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dotSpacing)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1MinSize = 200;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.xnaViewer1);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new System.Drawing.Size(1100, 736);
            this.splitContainer1.SplitterDistance = 292;
            this.splitContainer1.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.imageEditToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.iCarverToolStripMenuItem,
            this.postProcessor});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1100, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveToolStripMenuItem1,
            this.saveASToolStripMenuItem,
            this.saveDefaultProjectToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 22);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+N";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+O";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.saveToolStripMenuItem.Text = "&Open";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem1
            // 
            this.saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
            this.saveToolStripMenuItem1.ShortcutKeyDisplayString = "Ctrl+S";
            this.saveToolStripMenuItem1.Size = new System.Drawing.Size(230, 22);
            this.saveToolStripMenuItem1.Text = "&Save";
            this.saveToolStripMenuItem1.Click += new System.EventHandler(this.saveToolStripMenuItem1_Click);
            // 
            // saveASToolStripMenuItem
            // 
            this.saveASToolStripMenuItem.Name = "saveASToolStripMenuItem";
            this.saveASToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+S";
            this.saveASToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.saveASToolStripMenuItem.Text = "Save &As";
            this.saveASToolStripMenuItem.Click += new System.EventHandler(this.saveASToolStripMenuItem_Click);
            // 
            // saveDefaultProjectToolStripMenuItem
            // 
            this.saveDefaultProjectToolStripMenuItem.Name = "saveDefaultProjectToolStripMenuItem";
            this.saveDefaultProjectToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.saveDefaultProjectToolStripMenuItem.Text = "Save &Default Project";
            this.saveDefaultProjectToolStripMenuItem.Click += new System.EventHandler(this.saveDefaultProjectToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // imageEditToolStripMenuItem
            // 
            this.imageEditToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadImageToolStripMenuItem,
            this.flipHorizontalToolStripMenuItem,
            this.flipVerticalToolStripMenuItem,
            this.rotateCWToolStripMenuItem,
            this.rotateCCWToolStripMenuItem,
            this.invertColorsToolStripMenuItem,
            this.puzzleMakerToolStripMenuItem});
            this.imageEditToolStripMenuItem.Name = "imageEditToolStripMenuItem";
            this.imageEditToolStripMenuItem.Size = new System.Drawing.Size(52, 22);
            this.imageEditToolStripMenuItem.Text = "&Image";
            // 
            // loadImageToolStripMenuItem
            // 
            this.loadImageToolStripMenuItem.Name = "loadImageToolStripMenuItem";
            this.loadImageToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.loadImageToolStripMenuItem.Text = "&Load Image";
            this.loadImageToolStripMenuItem.Click += new System.EventHandler(this.button3_Click);
            // 
            // flipHorizontalToolStripMenuItem
            // 
            this.flipHorizontalToolStripMenuItem.Name = "flipHorizontalToolStripMenuItem";
            this.flipHorizontalToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.flipHorizontalToolStripMenuItem.Text = "Flip &Horizontal";
            this.flipHorizontalToolStripMenuItem.Click += new System.EventHandler(this.button10_Click);
            // 
            // flipVerticalToolStripMenuItem
            // 
            this.flipVerticalToolStripMenuItem.Name = "flipVerticalToolStripMenuItem";
            this.flipVerticalToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.flipVerticalToolStripMenuItem.Text = "Flip &Vertical";
            this.flipVerticalToolStripMenuItem.Click += new System.EventHandler(this.button11_Click);
            // 
            // rotateCWToolStripMenuItem
            // 
            this.rotateCWToolStripMenuItem.Name = "rotateCWToolStripMenuItem";
            this.rotateCWToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.rotateCWToolStripMenuItem.Text = "Rotate &CW";
            this.rotateCWToolStripMenuItem.Click += new System.EventHandler(this.button12_Click);
            // 
            // rotateCCWToolStripMenuItem
            // 
            this.rotateCCWToolStripMenuItem.Name = "rotateCCWToolStripMenuItem";
            this.rotateCCWToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.rotateCCWToolStripMenuItem.Text = "Rotate CC&W";
            this.rotateCCWToolStripMenuItem.Click += new System.EventHandler(this.button13_Click);
            // 
            // invertColorsToolStripMenuItem
            // 
            this.invertColorsToolStripMenuItem.Name = "invertColorsToolStripMenuItem";
            this.invertColorsToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.invertColorsToolStripMenuItem.Text = "&Invert Colors";
            this.invertColorsToolStripMenuItem.Click += new System.EventHandler(this.button5_Click);
            // 
            // puzzleMakerToolStripMenuItem
            // 
            this.puzzleMakerToolStripMenuItem.Name = "puzzleMakerToolStripMenuItem";
            this.puzzleMakerToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.puzzleMakerToolStripMenuItem.Text = "&Puzzle Maker";
            this.puzzleMakerToolStripMenuItem.Click += new System.EventHandler(this.puzzleMakerToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 22);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(107, 22);
            this.helpToolStripMenuItem1.Text = "&Help";
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // iCarverToolStripMenuItem
            // 
            this.iCarverToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openAndConvertGCodeToolStripMenuItem});
            this.iCarverToolStripMenuItem.Name = "iCarverToolStripMenuItem";
            this.iCarverToolStripMenuItem.Visible = false;
            this.iCarverToolStripMenuItem.Size = new System.Drawing.Size(58, 22);
            this.iCarverToolStripMenuItem.Text = "i&Carver";
            // 
            // openAndConvertGCodeToolStripMenuItem
            // 
            this.openAndConvertGCodeToolStripMenuItem.Name = "openAndConvertGCodeToolStripMenuItem";
            this.openAndConvertGCodeToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.openAndConvertGCodeToolStripMenuItem.Text = "&Open and Convert GCode";
            this.openAndConvertGCodeToolStripMenuItem.Click += new System.EventHandler(this.openAndConvertGCodeToolStripMenuItem_Click);
            // 
            // postProcessor
            // 
            this.postProcessor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.postProcessor.Items.AddRange(new object[] {
            "Standard G-Code",
            "iCarver"});
            this.postProcessor.Name = "postProcessor";
            this.postProcessor.Size = new System.Drawing.Size(150, 23);
            this.postProcessor.ToolTipText = "Post-processor used when saving G-code";
            this.postProcessor.SelectedIndex = 0;
            this.postProcessor.SelectedIndexChanged += new System.EventHandler(this.postProcessor_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.flowLayoutPanel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(292, 736);
            this.panel1.TabIndex = 0;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.rollupPanel1);
            this.flowLayoutPanel2.Controls.Add(this.rollupPanel2);
            this.flowLayoutPanel2.Controls.Add(this.rollupPanel3);
            this.flowLayoutPanel2.Controls.Add(this.rollupPanel4);
            this.flowLayoutPanel2.Controls.Add(this.rollupPanel5);
            this.flowLayoutPanel2.Controls.Add(this.rollupPanel6);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(276, 1400);
            this.flowLayoutPanel2.TabIndex = 0;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // rollupPanel1
            // 
            this.rollupPanel1.Controls.Add(this.pictureBox1);
            this.rollupPanel1.Controls.Add(this.label16);
            this.rollupPanel1.Controls.Add(this.label1);
            this.rollupPanel1.Controls.Add(this.workWidth);
            this.rollupPanel1.Controls.Add(this.label2);
            this.rollupPanel1.Controls.Add(this.workHeight);
            this.rollupPanel1.Controls.Add(this.aspectRatioCheck);
            this.rollupPanel1.Controls.Add(this.label3);
            this.rollupPanel1.Controls.Add(this.carveDepth);
            this.rollupPanel1.Controls.Add(this.label5);
            this.rollupPanel1.Controls.Add(this.rapidsHeight);
            this.rollupPanel1.Controls.Add(this.label4);
            this.rollupPanel1.Controls.Add(this.cutDirAxis);
            this.rollupPanel1.Controls.Add(this.label6);
            this.rollupPanel1.Controls.Add(this.carveDpi);
            this.rollupPanel1.Controls.Add(this.label8);
            this.rollupPanel1.Controls.Add(this.previewDPI);
            this.rollupPanel1.Controls.Add(this.label20);
            this.rollupPanel1.Controls.Add(this.rapidAlpha);
            this.rollupPanel1.Controls.Add(this.label21);
            this.rollupPanel1.Controls.Add(this.rapidWhite);
            this.rollupPanel1.HeaderColor = System.Drawing.Color.LightGray;
            this.rollupPanel1.HeaderHeight = 22;
            this.rollupPanel1.HeaderText = "Project";
            this.rollupPanel1.Location = new System.Drawing.Point(3, 3);
            this.rollupPanel1.Name = "rollupPanel1";
            this.rollupPanel1.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.rollupPanel1.Size = new System.Drawing.Size(266, 490);
            this.rollupPanel1.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(8, 28);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(248, 180);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 214);
            this.label16.Name = "label16";
            this.label16.TabIndex = 1;
            this.label16.Text = "Sizes are in the bits' units (in or mm)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 237);
            this.label1.Name = "label1";
            this.label1.TabIndex = 2;
            this.label1.Text = "Work Width";
            // 
            // workWidth
            // 
            this.workWidth.DecimalPlaces = 3;
            this.workWidth.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.workWidth.Location = new System.Drawing.Point(146, 234);
            this.workWidth.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.workWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.workWidth.Name = "workWidth";
            this.workWidth.Size = new System.Drawing.Size(110, 20);
            this.workWidth.TabIndex = 3;
            this.workWidth.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.workWidth.ValueChanged += new System.EventHandler(this.workWidth_ValueChanged);
            this.workWidth.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 263);
            this.label2.Name = "label2";
            this.label2.TabIndex = 4;
            this.label2.Text = "Work Height";
            // 
            // workHeight
            // 
            this.workHeight.DecimalPlaces = 3;
            this.workHeight.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.workHeight.Location = new System.Drawing.Point(146, 260);
            this.workHeight.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.workHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.workHeight.Name = "workHeight";
            this.workHeight.Size = new System.Drawing.Size(110, 20);
            this.workHeight.TabIndex = 5;
            this.workHeight.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.workHeight.ValueChanged += new System.EventHandler(this.workHeight_ValueChanged);
            this.workHeight.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // aspectRatioCheck
            // 
            this.aspectRatioCheck.AutoSize = true;
            this.aspectRatioCheck.Checked = true;
            this.aspectRatioCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.aspectRatioCheck.Location = new System.Drawing.Point(146, 287);
            this.aspectRatioCheck.Name = "aspectRatioCheck";
            this.aspectRatioCheck.TabIndex = 6;
            this.aspectRatioCheck.Text = "Lock Aspect";
            this.aspectRatioCheck.UseVisualStyleBackColor = true;
            this.aspectRatioCheck.CheckedChanged += new System.EventHandler(this.aspectRatioCheck_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 315);
            this.label3.Name = "label3";
            this.label3.TabIndex = 7;
            this.label3.Text = "Carve Depth";
            // 
            // carveDepth
            // 
            this.carveDepth.DecimalPlaces = 3;
            this.carveDepth.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.carveDepth.Location = new System.Drawing.Point(146, 312);
            this.carveDepth.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.carveDepth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.carveDepth.Name = "carveDepth";
            this.carveDepth.Size = new System.Drawing.Size(110, 20);
            this.carveDepth.TabIndex = 8;
            this.carveDepth.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.carveDepth.ValueChanged += new System.EventHandler(this.carveDepth_ValueChanged);
            this.carveDepth.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 341);
            this.label5.Name = "label5";
            this.label5.TabIndex = 9;
            this.label5.Text = "Rapids Height";
            // 
            // rapidsHeight
            // 
            this.rapidsHeight.DecimalPlaces = 3;
            this.rapidsHeight.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.rapidsHeight.Location = new System.Drawing.Point(146, 338);
            this.rapidsHeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.rapidsHeight.Name = "rapidsHeight";
            this.rapidsHeight.Size = new System.Drawing.Size(110, 20);
            this.rapidsHeight.TabIndex = 10;
            this.rapidsHeight.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.rapidsHeight.ValueChanged += new System.EventHandler(this.rapidsHeight_ValueChanged);
            this.rapidsHeight.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 367);
            this.label4.Name = "label4";
            this.label4.TabIndex = 11;
            this.label4.Text = "Cut Direction";
            // 
            // cutDirAxis
            // 
            this.cutDirAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cutDirAxis.FormattingEnabled = true;
            this.cutDirAxis.Items.AddRange(new object[] {
            "X Axis",
            "Y Axis"});
            this.cutDirAxis.Location = new System.Drawing.Point(146, 364);
            this.cutDirAxis.Name = "cutDirAxis";
            this.cutDirAxis.Size = new System.Drawing.Size(110, 21);
            this.cutDirAxis.TabIndex = 12;
            this.cutDirAxis.SelectedIndex = 0;
            this.cutDirAxis.SelectedIndexChanged += new System.EventHandler(this.cutDirAxis_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 393);
            this.label6.Name = "label6";
            this.label6.TabIndex = 13;
            this.label6.Text = "Carve DPI";
            // 
            // carveDpi
            // 
            this.carveDpi.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.carveDpi.Location = new System.Drawing.Point(146, 390);
            this.carveDpi.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.carveDpi.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.carveDpi.Name = "carveDpi";
            this.carveDpi.Size = new System.Drawing.Size(110, 20);
            this.carveDpi.TabIndex = 14;
            this.carveDpi.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.carveDpi.ValueChanged += new System.EventHandler(this.dpi_ValueChanged);
            this.carveDpi.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 419);
            this.label8.Name = "label8";
            this.label8.TabIndex = 15;
            this.label8.Text = "Preview DPI";
            // 
            // previewDPI
            // 
            this.previewDPI.Location = new System.Drawing.Point(146, 416);
            this.previewDPI.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.previewDPI.Minimum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.previewDPI.Name = "previewDPI";
            this.previewDPI.Size = new System.Drawing.Size(110, 20);
            this.previewDPI.TabIndex = 16;
            this.previewDPI.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.previewDPI.ValueChanged += new System.EventHandler(this.previewDPI_ValueChanged);
            this.previewDPI.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(8, 445);
            this.label20.Name = "label20";
            this.label20.TabIndex = 17;
            this.label20.Text = "Rapid over transparent";
            // 
            // rapidAlpha
            // 
            this.rapidAlpha.Location = new System.Drawing.Point(146, 445);
            this.rapidAlpha.Name = "rapidAlpha";
            this.rapidAlpha.Size = new System.Drawing.Size(20, 17);
            this.rapidAlpha.TabIndex = 18;
            this.rapidAlpha.Text = "";
            this.rapidAlpha.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(8, 467);
            this.label21.Name = "label21";
            this.label21.TabIndex = 19;
            this.label21.Text = "Rapid over white";
            // 
            // rapidWhite
            // 
            this.rapidWhite.Location = new System.Drawing.Point(146, 467);
            this.rapidWhite.Name = "rapidWhite";
            this.rapidWhite.Size = new System.Drawing.Size(20, 17);
            this.rapidWhite.TabIndex = 20;
            this.rapidWhite.Text = "";
            this.rapidWhite.UseVisualStyleBackColor = true;
            // 
            // rollupPanel2
            // 
            this.rollupPanel2.Controls.Add(this.label15);
            this.rollupPanel2.Controls.Add(this.selectCarve);
            this.rollupPanel2.Controls.Add(this.overcutCarve);
            this.rollupPanel2.Controls.Add(this.label14);
            this.rollupPanel2.Controls.Add(this.selectHog);
            this.rollupPanel2.Controls.Add(this.overcutHog);
            this.rollupPanel2.Controls.Add(this.label7);
            this.rollupPanel2.Controls.Add(this.hogMargin);
            this.rollupPanel2.HeaderColor = System.Drawing.Color.LightGray;
            this.rollupPanel2.HeaderHeight = 22;
            this.rollupPanel2.HeaderText = "Bits";
            this.rollupPanel2.Location = new System.Drawing.Point(3, 3);
            this.rollupPanel2.Name = "rollupPanel2";
            this.rollupPanel2.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.rollupPanel2.Size = new System.Drawing.Size(266, 196);
            this.rollupPanel2.TabIndex = 1;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 28);
            this.label15.Name = "label15";
            this.label15.TabIndex = 0;
            this.label15.Text = "Carve bit";
            // 
            // selectCarve
            // 
            this.selectCarve.Location = new System.Drawing.Point(8, 44);
            this.selectCarve.Name = "selectCarve";
            this.selectCarve.Size = new System.Drawing.Size(248, 24);
            this.selectCarve.TabIndex = 1;
            this.selectCarve.Text = "Carve Bit";
            this.selectCarve.UseVisualStyleBackColor = true;
            this.selectCarve.Click += new System.EventHandler(this.button6_Click);
            // 
            // overcutCarve
            // 
            this.overcutCarve.AutoSize = true;
            this.overcutCarve.Location = new System.Drawing.Point(8, 72);
            this.overcutCarve.Name = "overcutCarve";
            this.overcutCarve.TabIndex = 2;
            this.overcutCarve.Text = "Overcut carve edges";
            this.overcutCarve.UseVisualStyleBackColor = true;
            this.overcutCarve.CheckedChanged += new System.EventHandler(this.overcutCarve_CheckedChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 98);
            this.label14.Name = "label14";
            this.label14.TabIndex = 3;
            this.label14.Text = "Hog (roughing) bit";
            // 
            // selectHog
            // 
            this.selectHog.Location = new System.Drawing.Point(8, 114);
            this.selectHog.Name = "selectHog";
            this.selectHog.Size = new System.Drawing.Size(248, 24);
            this.selectHog.TabIndex = 4;
            this.selectHog.Text = "Hog Bit";
            this.selectHog.UseVisualStyleBackColor = true;
            this.selectHog.Click += new System.EventHandler(this.button7_Click);
            // 
            // overcutHog
            // 
            this.overcutHog.AutoSize = true;
            this.overcutHog.Location = new System.Drawing.Point(8, 142);
            this.overcutHog.Name = "overcutHog";
            this.overcutHog.TabIndex = 5;
            this.overcutHog.Text = "Overcut hog edges";
            this.overcutHog.UseVisualStyleBackColor = true;
            this.overcutHog.CheckedChanged += new System.EventHandler(this.overcutHog_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 171);
            this.label7.Name = "label7";
            this.label7.TabIndex = 6;
            this.label7.Text = "Hog Margin (passes)";
            // 
            // hogMargin
            // 
            this.hogMargin.DecimalPlaces = 2;
            this.hogMargin.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.hogMargin.Location = new System.Drawing.Point(146, 168);
            this.hogMargin.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.hogMargin.Name = "hogMargin";
            this.hogMargin.Size = new System.Drawing.Size(110, 20);
            this.hogMargin.TabIndex = 7;
            this.hogMargin.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.hogMargin.ValueChanged += new System.EventHandler(this.hogMargin_ValueChanged);
            this.hogMargin.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // rollupPanel3
            // 
            this.rollupPanel3.Controls.Add(this.label9);
            this.rollupPanel3.Controls.Add(this.carvePassLines);
            this.rollupPanel3.Controls.Add(this.label10);
            this.rollupPanel3.Controls.Add(this.carveTime);
            this.rollupPanel3.Controls.Add(this.label11);
            this.rollupPanel3.Controls.Add(this.hogPassLines);
            this.rollupPanel3.Controls.Add(this.label12);
            this.rollupPanel3.Controls.Add(this.hogTime);
            this.rollupPanel3.Controls.Add(this.label13);
            this.rollupPanel3.Controls.Add(this.timeScale);
            this.rollupPanel3.HeaderColor = System.Drawing.Color.LightGray;
            this.rollupPanel3.HeaderHeight = 22;
            this.rollupPanel3.HeaderText = "G-Code Info";
            this.rollupPanel3.Location = new System.Drawing.Point(3, 3);
            this.rollupPanel3.Name = "rollupPanel3";
            this.rollupPanel3.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.rollupPanel3.Size = new System.Drawing.Size(266, 138);
            this.rollupPanel3.TabIndex = 2;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 28);
            this.label9.Name = "label9";
            this.label9.TabIndex = 0;
            this.label9.Text = "Carve Lines:";
            // 
            // carvePassLines
            // 
            this.carvePassLines.Location = new System.Drawing.Point(116, 28);
            this.carvePassLines.Name = "carvePassLines";
            this.carvePassLines.Size = new System.Drawing.Size(140, 16);
            this.carvePassLines.TabIndex = 1;
            this.carvePassLines.Text = "";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 48);
            this.label10.Name = "label10";
            this.label10.TabIndex = 2;
            this.label10.Text = "Carve Time:";
            // 
            // carveTime
            // 
            this.carveTime.Location = new System.Drawing.Point(116, 48);
            this.carveTime.Name = "carveTime";
            this.carveTime.Size = new System.Drawing.Size(140, 16);
            this.carveTime.TabIndex = 3;
            this.carveTime.Text = "";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 68);
            this.label11.Name = "label11";
            this.label11.TabIndex = 4;
            this.label11.Text = "Hog Lines:";
            // 
            // hogPassLines
            // 
            this.hogPassLines.Location = new System.Drawing.Point(116, 68);
            this.hogPassLines.Name = "hogPassLines";
            this.hogPassLines.Size = new System.Drawing.Size(140, 16);
            this.hogPassLines.TabIndex = 5;
            this.hogPassLines.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 88);
            this.label12.Name = "label12";
            this.label12.TabIndex = 6;
            this.label12.Text = "Hog Time:";
            // 
            // hogTime
            // 
            this.hogTime.Location = new System.Drawing.Point(116, 88);
            this.hogTime.Name = "hogTime";
            this.hogTime.Size = new System.Drawing.Size(140, 16);
            this.hogTime.TabIndex = 7;
            this.hogTime.Text = "";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 113);
            this.label13.Name = "label13";
            this.label13.TabIndex = 8;
            this.label13.Text = "Time Scale";
            // 
            // timeScale
            // 
            this.timeScale.DecimalPlaces = 2;
            this.timeScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.timeScale.Location = new System.Drawing.Point(146, 110);
            this.timeScale.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.timeScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.timeScale.Name = "timeScale";
            this.timeScale.Size = new System.Drawing.Size(110, 20);
            this.timeScale.TabIndex = 9;
            this.timeScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.timeScale.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            this.timeScale.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // rollupPanel4
            // 
            this.rollupPanel4.Controls.Add(this.selectProfile);
            this.rollupPanel4.Controls.Add(this.label17);
            this.rollupPanel4.Controls.Add(this.label19);
            this.rollupPanel4.Controls.Add(this.profileCutDepth);
            this.rollupPanel4.Controls.Add(this.label18);
            this.rollupPanel4.Controls.Add(this.profileOffset);
            this.rollupPanel4.Controls.Add(this.swapProfileSide);
            this.rollupPanel4.Controls.Add(this.label22);
            this.rollupPanel4.Controls.Add(this.tabDistance);
            this.rollupPanel4.Controls.Add(this.label23);
            this.rollupPanel4.Controls.Add(this.tabSize);
            this.rollupPanel4.Controls.Add(this.button2);
            this.rollupPanel4.Controls.Add(this.button1);
            this.rollupPanel4.HeaderColor = System.Drawing.Color.LightGray;
            this.rollupPanel4.HeaderHeight = 22;
            this.rollupPanel4.HeaderText = "Profile";
            this.rollupPanel4.Location = new System.Drawing.Point(3, 3);
            this.rollupPanel4.Name = "rollupPanel4";
            this.rollupPanel4.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.rollupPanel4.Size = new System.Drawing.Size(266, 240);
            this.rollupPanel4.TabIndex = 3;
            // 
            // selectProfile
            // 
            this.selectProfile.Location = new System.Drawing.Point(8, 28);
            this.selectProfile.Name = "selectProfile";
            this.selectProfile.Size = new System.Drawing.Size(248, 24);
            this.selectProfile.TabIndex = 0;
            this.selectProfile.Text = "Profile Bit";
            this.selectProfile.UseVisualStyleBackColor = true;
            this.selectProfile.Click += new System.EventHandler(this.selectProfile_Click);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 56);
            this.label17.Name = "label17";
            this.label17.TabIndex = 1;
            this.label17.Text = "Cuts around the picture's transparent areas";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(8, 79);
            this.label19.Name = "label19";
            this.label19.TabIndex = 2;
            this.label19.Text = "Cut Depth";
            // 
            // profileCutDepth
            // 
            this.profileCutDepth.DecimalPlaces = 3;
            this.profileCutDepth.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.profileCutDepth.Location = new System.Drawing.Point(146, 76);
            this.profileCutDepth.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.profileCutDepth.Name = "profileCutDepth";
            this.profileCutDepth.Size = new System.Drawing.Size(110, 20);
            this.profileCutDepth.TabIndex = 3;
            this.profileCutDepth.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.profileCutDepth.ValueChanged += new System.EventHandler(this.profileCutDepth_ValueChanged);
            this.profileCutDepth.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(8, 105);
            this.label18.Name = "label18";
            this.label18.TabIndex = 4;
            this.label18.Text = "Offset";
            // 
            // profileOffset
            // 
            this.profileOffset.DecimalPlaces = 3;
            this.profileOffset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.profileOffset.Location = new System.Drawing.Point(146, 102);
            this.profileOffset.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.profileOffset.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.profileOffset.Name = "profileOffset";
            this.profileOffset.Size = new System.Drawing.Size(110, 20);
            this.profileOffset.TabIndex = 5;
            this.profileOffset.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.profileOffset.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged_1);
            this.profileOffset.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // swapProfileSide
            // 
            this.swapProfileSide.AutoSize = true;
            this.swapProfileSide.Location = new System.Drawing.Point(146, 129);
            this.swapProfileSide.Name = "swapProfileSide";
            this.swapProfileSide.TabIndex = 6;
            this.swapProfileSide.Text = "Cut inside";
            this.swapProfileSide.UseVisualStyleBackColor = true;
            this.swapProfileSide.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(8, 157);
            this.label22.Name = "label22";
            this.label22.TabIndex = 7;
            this.label22.Text = "Tab Distance";
            // 
            // tabDistance
            // 
            this.tabDistance.DecimalPlaces = 3;
            this.tabDistance.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.tabDistance.Location = new System.Drawing.Point(146, 154);
            this.tabDistance.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.tabDistance.Name = "tabDistance";
            this.tabDistance.Size = new System.Drawing.Size(110, 20);
            this.tabDistance.TabIndex = 8;
            this.tabDistance.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.tabDistance.ValueChanged += new System.EventHandler(this.tabDistance_ValueChanged);
            this.tabDistance.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(8, 183);
            this.label23.Name = "label23";
            this.label23.TabIndex = 9;
            this.label23.Text = "Tab Height";
            // 
            // tabSize
            // 
            this.tabSize.DecimalPlaces = 3;
            this.tabSize.Increment = new decimal(new int[] {
            25,
            0,
            0,
            196608});
            this.tabSize.Location = new System.Drawing.Point(146, 180);
            this.tabSize.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.tabSize.Name = "tabSize";
            this.tabSize.Size = new System.Drawing.Size(110, 20);
            this.tabSize.TabIndex = 10;
            this.tabSize.Value = new decimal(new int[] {
            125,
            0,
            0,
            196608});
            this.tabSize.ValueChanged += new System.EventHandler(this.tabSize_ValueChanged);
            this.tabSize.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(8, 208);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(122, 26);
            this.button2.TabIndex = 11;
            this.button2.Text = "Generate Profile";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(134, 208);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(122, 26);
            this.button1.TabIndex = 12;
            this.button1.Text = "Save Profile";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // rollupPanel5
            // 
            this.rollupPanel5.Controls.Add(this.selectHalftone);
            this.rollupPanel5.Controls.Add(this.label28);
            this.rollupPanel5.Controls.Add(this.maxDotSize);
            this.rollupPanel5.Controls.Add(this.label24);
            this.rollupPanel5.Controls.Add(this.dotSpacing);
            this.rollupPanel5.Controls.Add(this.button4);
            this.rollupPanel5.Controls.Add(this.button3);
            this.rollupPanel5.HeaderColor = System.Drawing.Color.LightGray;
            this.rollupPanel5.HeaderHeight = 22;
            this.rollupPanel5.HeaderText = "Halftone";
            this.rollupPanel5.Location = new System.Drawing.Point(3, 3);
            this.rollupPanel5.Name = "rollupPanel5";
            this.rollupPanel5.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.rollupPanel5.Size = new System.Drawing.Size(266, 144);
            this.rollupPanel5.TabIndex = 4;
            // 
            // selectHalftone
            // 
            this.selectHalftone.Location = new System.Drawing.Point(8, 28);
            this.selectHalftone.Name = "selectHalftone";
            this.selectHalftone.Size = new System.Drawing.Size(248, 24);
            this.selectHalftone.TabIndex = 0;
            this.selectHalftone.Text = "Halftone Bit";
            this.selectHalftone.UseVisualStyleBackColor = true;
            this.selectHalftone.Click += new System.EventHandler(this.button5_Click_1);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(8, 61);
            this.label28.Name = "label28";
            this.label28.TabIndex = 1;
            this.label28.Text = "Max Dot Size";
            // 
            // maxDotSize
            // 
            this.maxDotSize.DecimalPlaces = 4;
            this.maxDotSize.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.maxDotSize.Location = new System.Drawing.Point(146, 58);
            this.maxDotSize.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.maxDotSize.Name = "maxDotSize";
            this.maxDotSize.Size = new System.Drawing.Size(110, 20);
            this.maxDotSize.TabIndex = 2;
            this.maxDotSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.maxDotSize.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(8, 87);
            this.label24.Name = "label24";
            this.label24.TabIndex = 3;
            this.label24.Text = "Dot Spacing";
            // 
            // dotSpacing
            // 
            this.dotSpacing.DecimalPlaces = 3;
            this.dotSpacing.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.dotSpacing.Location = new System.Drawing.Point(146, 84);
            this.dotSpacing.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.dotSpacing.Name = "dotSpacing";
            this.dotSpacing.Size = new System.Drawing.Size(110, 20);
            this.dotSpacing.TabIndex = 4;
            this.dotSpacing.Value = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.dotSpacing.Enter += new System.EventHandler(this.numericUpDown_Enter);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(8, 112);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(122, 26);
            this.button4.TabIndex = 5;
            this.button4.Text = "Generate Halftone";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click_1);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(134, 112);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(122, 26);
            this.button3.TabIndex = 6;
            this.button3.Text = "Save Halftone";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click_1);
            // 
            // rollupPanel6
            // 
            this.rollupPanel6.Controls.Add(this.label25);
            this.rollupPanel6.Controls.Add(this.originUpperLeft);
            this.rollupPanel6.Controls.Add(this.originUpperRight);
            this.rollupPanel6.Controls.Add(this.originCenter);
            this.rollupPanel6.Controls.Add(this.originLowerLeft);
            this.rollupPanel6.Controls.Add(this.originLowerRight);
            this.rollupPanel6.HeaderColor = System.Drawing.Color.LightGray;
            this.rollupPanel6.HeaderHeight = 22;
            this.rollupPanel6.HeaderText = "Origin";
            this.rollupPanel6.Location = new System.Drawing.Point(3, 3);
            this.rollupPanel6.Name = "rollupPanel6";
            this.rollupPanel6.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.rollupPanel6.Size = new System.Drawing.Size(266, 120);
            this.rollupPanel6.TabIndex = 5;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(8, 28);
            this.label25.Name = "label25";
            this.label25.TabIndex = 0;
            this.label25.Text = "Where X0 Y0 sits on the work:";
            // 
            // originUpperLeft
            // 
            this.originUpperLeft.AutoSize = true;
            this.originUpperLeft.Location = new System.Drawing.Point(8, 48);
            this.originUpperLeft.Name = "originUpperLeft";
            this.originUpperLeft.TabIndex = 1;
            this.originUpperLeft.Text = "Upper Left";
            this.originUpperLeft.UseVisualStyleBackColor = true;
            // 
            // originUpperRight
            // 
            this.originUpperRight.AutoSize = true;
            this.originUpperRight.Location = new System.Drawing.Point(146, 48);
            this.originUpperRight.Name = "originUpperRight";
            this.originUpperRight.TabIndex = 2;
            this.originUpperRight.Text = "Upper Right";
            this.originUpperRight.UseVisualStyleBackColor = true;
            // 
            // originCenter
            // 
            this.originCenter.AutoSize = true;
            this.originCenter.Location = new System.Drawing.Point(72, 70);
            this.originCenter.Name = "originCenter";
            this.originCenter.TabIndex = 3;
            this.originCenter.Text = "Center";
            this.originCenter.UseVisualStyleBackColor = true;
            // 
            // originLowerLeft
            // 
            this.originLowerLeft.AutoSize = true;
            this.originLowerLeft.Checked = true;
            this.originLowerLeft.Location = new System.Drawing.Point(8, 92);
            this.originLowerLeft.Name = "originLowerLeft";
            this.originLowerLeft.TabIndex = 4;
            this.originLowerLeft.TabStop = true;
            this.originLowerLeft.Text = "Lower Left";
            this.originLowerLeft.UseVisualStyleBackColor = true;
            // 
            // originLowerRight
            // 
            this.originLowerRight.AutoSize = true;
            this.originLowerRight.Location = new System.Drawing.Point(146, 92);
            this.originLowerRight.Name = "originLowerRight";
            this.originLowerRight.TabIndex = 5;
            this.originLowerRight.Text = "Lower Right";
            this.originLowerRight.UseVisualStyleBackColor = true;
            // 
            // xnaViewer1
            // 
            this.xnaViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xnaViewer1.Location = new System.Drawing.Point(0, 0);
            this.xnaViewer1.Name = "xnaViewer1";
            this.xnaViewer1.Size = new System.Drawing.Size(804, 670);
            this.xnaViewer1.TabIndex = 0;
            this.xnaViewer1.Text = "xnaViewer1";
            this.xnaViewer1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.xnaViewer1_MouseMove);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.loadImageButton);
            this.panel2.Controls.Add(this.generate);
            this.panel2.Controls.Add(this.saveGCode);
            this.panel2.Controls.Add(this.button8);
            this.panel2.Controls.Add(this.centerView);
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Controls.Add(this.checkBox2);
            this.panel2.Controls.Add(this.checkBox3);
            this.panel2.Controls.Add(this.checkBox4);
            this.panel2.Controls.Add(this.showProfile);
            this.panel2.Controls.Add(this.progressText);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 670);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(804, 66);
            this.panel2.TabIndex = 1;
            // 
            // loadImageButton
            // 
            this.loadImageButton.Location = new System.Drawing.Point(6, 6);
            this.loadImageButton.Name = "loadImageButton";
            this.loadImageButton.Size = new System.Drawing.Size(98, 26);
            this.loadImageButton.TabIndex = 0;
            this.loadImageButton.Text = "Load Image";
            this.loadImageButton.UseVisualStyleBackColor = true;
            this.loadImageButton.Click += new System.EventHandler(this.button3_Click);
            // 
            // generate
            // 
            this.generate.Location = new System.Drawing.Point(108, 6);
            this.generate.Name = "generate";
            this.generate.Size = new System.Drawing.Size(98, 26);
            this.generate.TabIndex = 1;
            this.generate.Text = "Generate";
            this.generate.UseVisualStyleBackColor = true;
            this.generate.Click += new System.EventHandler(this.button1_Click);
            // 
            // saveGCode
            // 
            this.saveGCode.Location = new System.Drawing.Point(210, 6);
            this.saveGCode.Name = "saveGCode";
            this.saveGCode.Size = new System.Drawing.Size(98, 26);
            this.saveGCode.TabIndex = 2;
            this.saveGCode.Text = "Save GCode";
            this.saveGCode.UseVisualStyleBackColor = true;
            this.saveGCode.Click += new System.EventHandler(this.button2_Click);
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(312, 6);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(98, 26);
            this.button8.TabIndex = 3;
            this.button8.Text = "Material";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // centerView
            // 
            this.centerView.Location = new System.Drawing.Point(414, 6);
            this.centerView.Name = "centerView";
            this.centerView.Size = new System.Drawing.Size(98, 26);
            this.centerView.TabIndex = 4;
            this.centerView.Text = "Center View";
            this.centerView.UseVisualStyleBackColor = true;
            this.centerView.Click += new System.EventHandler(this.button4_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(522, 8);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(254, 22);
            this.progressBar1.TabIndex = 5;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox2.Location = new System.Drawing.Point(8, 40);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.TabIndex = 6;
            this.checkBox2.Text = "Show Carve Path";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Checked = true;
            this.checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox3.Location = new System.Drawing.Point(134, 40);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.TabIndex = 7;
            this.checkBox3.Text = "Show Hog Path";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox4.Location = new System.Drawing.Point(260, 40);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.TabIndex = 8;
            this.checkBox4.Text = "Show 3D Carve";
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox4_CheckedChanged);
            // 
            // showProfile
            // 
            this.showProfile.AutoSize = true;
            this.showProfile.Checked = true;
            this.showProfile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showProfile.Location = new System.Drawing.Point(386, 40);
            this.showProfile.Name = "showProfile";
            this.showProfile.TabIndex = 9;
            this.showProfile.Text = "Show Profile";
            this.showProfile.UseVisualStyleBackColor = true;
            this.showProfile.CheckedChanged += new System.EventHandler(this.showProfile_CheckedChanged);
            // 
            // progressText
            // 
            this.progressText.Location = new System.Drawing.Point(522, 40);
            this.progressText.Name = "progressText";
            this.progressText.Size = new System.Drawing.Size(254, 18);
            this.progressText.TabIndex = 10;
            this.progressText.Text = "";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 8000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.SetToolTip(this.pictureBox1, "The loaded picture; dark areas are carved deepest");
            this.toolTip1.SetToolTip(this.workWidth, "Width of the carving");
            this.toolTip1.SetToolTip(this.workHeight, "Height of the carving");
            this.toolTip1.SetToolTip(this.aspectRatioCheck, "Keep the height in the picture's proportions");
            this.toolTip1.SetToolTip(this.carveDepth, "Depth of the darkest part of the picture");
            this.toolTip1.SetToolTip(this.rapidsHeight, "Safe height for rapid moves");
            this.toolTip1.SetToolTip(this.cutDirAxis, "Axis the carve passes run along");
            this.toolTip1.SetToolTip(this.carveDpi, "Carve resolution in dots per inch");
            this.toolTip1.SetToolTip(this.previewDPI, "Resolution of the 3D preview");
            this.toolTip1.SetToolTip(this.rapidAlpha, "Rapid over transparent areas instead of cutting");
            this.toolTip1.SetToolTip(this.rapidWhite, "Rapid over white areas instead of cutting");
            this.toolTip1.SetToolTip(this.selectCarve, "Choose the finishing (carve) bit");
            this.toolTip1.SetToolTip(this.selectHog, "Choose the roughing (hog) bit");
            this.toolTip1.SetToolTip(this.overcutCarve, "Let the carve bit run past the edges");
            this.toolTip1.SetToolTip(this.overcutHog, "Let the hog bit run past the edges");
            this.toolTip1.SetToolTip(this.hogMargin, "Material left by the hog pass, in carve pass depths");
            this.toolTip1.SetToolTip(this.timeScale, "Scales the time estimates to match your machine");
            this.toolTip1.SetToolTip(this.selectProfile, "Choose the profile bit");
            this.toolTip1.SetToolTip(this.profileCutDepth, "Depth of the profile cut");
            this.toolTip1.SetToolTip(this.profileOffset, "Extra distance between the profile and the outline");
            this.toolTip1.SetToolTip(this.swapProfileSide, "Cut on the inside of the outline");
            this.toolTip1.SetToolTip(this.tabDistance, "Distance between holding tabs");
            this.toolTip1.SetToolTip(this.tabSize, "Height of the holding tabs");
            this.toolTip1.SetToolTip(this.selectHalftone, "Choose the halftone bit (ballnose or V-carve)");
            this.toolTip1.SetToolTip(this.maxDotSize, "Largest halftone dot");
            this.toolTip1.SetToolTip(this.dotSpacing, "Gap between dots as a fraction of the dot size");
            this.toolTip1.SetToolTip(this.generate, "Generate the carve and hog toolpaths");
            this.toolTip1.SetToolTip(this.saveGCode, "Save the generated G-code");
            this.toolTip1.SetToolTip(this.button8, "Choose the preview material");
            this.toolTip1.SetToolTip(this.centerView, "Reset the 3D view");
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1100, 760);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 500);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Carve";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.rollupPanel1.ResumeLayout(false);
            this.rollupPanel1.PerformLayout();
            this.rollupPanel2.ResumeLayout(false);
            this.rollupPanel2.PerformLayout();
            this.rollupPanel3.ResumeLayout(false);
            this.rollupPanel3.PerformLayout();
            this.rollupPanel4.ResumeLayout(false);
            this.rollupPanel4.PerformLayout();
            this.rollupPanel5.ResumeLayout(false);
            this.rollupPanel5.PerformLayout();
            this.rollupPanel6.ResumeLayout(false);
            this.rollupPanel6.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.workWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.workHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.carveDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapidsHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.carveDpi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewDPI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hogMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileCutDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabDistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxDotSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dotSpacing)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
