/*
 * Lets the user keep a shared list of router bit settings and choose one of them. The constructor
 * copies the static list into workingBits and puts those same objects in the list box.
 * showSelectedBit loads a bit's values into the edit controls, and field_Changed writes them back
 * whenever any control changes. A loading flag silences those handlers while the code itself is
 * changing controls. OK replaces the shared list with the working copies and passes the selected
 * copy to a Form1 owner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CNCHelper;

namespace CNCImageCarve
{
    /// <summary>
    /// Keeps the list of known router bits and lets the user pick one for the carve, hog, profile
    /// or halftone pass. Edits are made on copies; only OK puts them into the list and hands the
    /// chosen bit to the owner, so Cancel leaves the list as it was. When the caller has no bit
    /// yet, the bit the dialog starts with selected is handed back through its ref parameter.
    /// </summary>
    public class BitManager : Form
    {
        /// <summary>
        /// The bits offered in the dialog. Filled with a few defaults the first time a BitManager
        /// is created.
        /// </summary>
        public static List<BitData> bits = new List<BitData>();

        /// <summary>
        /// Holds the same objects as bitList.Items, in the same order, so a list index picks out a
        /// working bit; add and remove change both together to keep them in step.
        /// </summary>
        private List<BitData> workingBits = new List<BitData>();
        /// <summary>
        /// True while code is setting controls, so the change events this fires do not copy
        /// half-loaded control values into a bit or reload the form.
        /// </summary>
        private bool loading;

        public BitManager()
        {
            InitializeComponent();
            // Defaults are added only when the shared list is empty, so bits saved with OK are
            // still there for later dialogs.
            if (bits.Count == 0)
            {
                addDefaultBits();
            }
            // The combo items are enum values, so showSelectedBit can select them by value and
            // field_Changed can cast SelectedItem straight back.
            bitType.Items.AddRange(new object[] { BitType.EndMill, BitType.BallNose, BitType.VCarve90, BitType.VCarve60, BitType.FlatEmbeddingBit });
            units.Items.AddRange(new object[] { Units.Inch, Units.Millimeter });
        }

        public BitManager(ref BitData bit)
            : this()
        {
            // The dialog works on copies of the listed bits. The passed bit is selected; when it
            // isn't in the list, a copy of it is added to the working list; when it is null, the
            // first listed bit is selected and handed back.
            int selected = -1;
            for (int i = 0; i < bits.Count; i++)
            {
                workingBits.Add(copyBit(bits[i]));
                // The check on selected keeps the first match, by reference or by IsSame, when
                // several listed bits qualify.
                if (bit != null && selected < 0 && (bits[i] == bit || bits[i].IsSame(bit)))
                {
                    selected = i;
                }
            }
            if (bit != null && selected < 0)
            {
                workingBits.Add(copyBit(bit));
                selected = workingBits.Count - 1;
            }
            if (selected < 0 && workingBits.Count > 0)
            {
                selected = 0;
                // The caller gets back the listed object itself, not the copy shown in the dialog.
                bit = bits[selected];
            }

            foreach (BitData b in workingBits)
            {
                bitList.Items.Add(b);
            }
            // With an empty working list, selected stays -1 and showSelectedBit disables the
            // editing controls and OK.
            bitList.SelectedIndex = selected;
            showSelectedBit();
        }

        private static void addDefaultBits()
        {
            bits.Add(makeBit(Units.Inch, BitType.BallNose, 0.125f, 0.125f, 0.02f, 40f));
            bits.Add(makeBit(Units.Inch, BitType.EndMill, 0.25f, 0.25f, 0.1f, 60f));
            bits.Add(makeBit(Units.Inch, BitType.VCarve90, 0.25f, 0.1f, 0.02f, 40f));
            bits.Add(makeBit(Units.Millimeter, BitType.BallNose, 3.175f, 3f, 0.5f, 1000f));
            bits.Add(makeBit(Units.Millimeter, BitType.EndMill, 6.35f, 6f, 2.5f, 1500f));
            bits.Add(makeBit(Units.Millimeter, BitType.VCarve90, 6.35f, 2.5f, 0.5f, 1000f));
        }

        /// <summary>
        /// Every default bit gets 18000 spindle speed and clockwise rotation. The stepover argument
        /// is stored in passOverlap.
        /// </summary>
        private static BitData makeBit(Units u, BitType type, float diameter, float passDepth, float stepover, float feed)
        {
            BitData b = new BitData();
            b.units = u;
            b.bitType = type;
            b.diameter = diameter;
            b.passDepth = passDepth;
            b.passOverlap = stepover;
            b.feedSpeed = feed;
            b.spindleSpeed = 18000;
            b.spindleCW = true;
            return b;
        }

        /// <summary>
        /// Copies field by field, so edits to the copy leave the bit in the shared list unchanged
        /// until OK.
        /// </summary>
        private static BitData copyBit(BitData source)
        {
            BitData b = new BitData();
            b.diameter = source.diameter;
            b.passDepth = source.passDepth;
            b.passOverlap = source.passOverlap;
            b.feedSpeed = source.feedSpeed;
            b.spindleSpeed = source.spindleSpeed;
            b.spindleCW = source.spindleCW;
            b.units = source.units;
            b.bitType = source.bitType;
            return b;
        }

        /// <summary>
        /// Returns null when nothing is selected or the index is past the working list, and callers
        /// take null as "nothing to edit".
        /// </summary>
        private BitData selectedBit
        {
            get
            {
                int i = bitList.SelectedIndex;
                if (i < 0 || i >= workingBits.Count)
                {
                    return null;
                }
                return workingBits[i];
            }
        }

        /// <summary>
        /// Clamps the value to the box's range, because setting NumericUpDown.Value out of range
        /// throws. For example, a spindle speed of 150000 is shown as 100000. The bit itself keeps
        /// its value until a field is edited.
        /// </summary>
        private static void setValue(NumericUpDown box, decimal value)
        {
            if (value < box.Minimum)
            {
                value = box.Minimum;
            }
            if (value > box.Maximum)
            {
                value = box.Maximum;
            }
            box.Value = value;
        }

        private void showSelectedBit()
        {
            BitData b = selectedBit;
            // Without this flag, setting bitType first would fire field_Changed, which would copy
            // the previous bit's diameter and other boxes into this bit.
            loading = true;
            bool enable = b != null;
            bitType.Enabled = enable;
            units.Enabled = enable;
            diameter.Enabled = enable;
            passDepth.Enabled = enable;
            stepover.Enabled = enable;
            feedSpeed.Enabled = enable;
            spindleSpeed.Enabled = enable;
            spindleCW.Enabled = enable;
            removeButton.Enabled = enable;
            okButton.Enabled = enable;
            if (b != null)
            {
                bitType.SelectedItem = b.bitType;
                units.SelectedItem = b.units;
                setValue(diameter, (decimal)b.diameter);
                setValue(passDepth, (decimal)b.passDepth);
                setValue(stepover, (decimal)b.passOverlap);
                setValue(feedSpeed, (decimal)b.feedSpeed);
                setValue(spindleSpeed, b.spindleSpeed);
                spindleCW.Checked = b.spindleCW;
            }
            loading = false;
        }

        /// <summary>
        /// Every control's change event is wired here. Each call copies all the boxes into the
        /// selected bit, not only the one that changed.
        /// </summary>
        private void field_Changed(object sender, EventArgs e)
        {
            BitData b = selectedBit;
            if (loading || b == null)
            {
                return;
            }
            if (bitType.SelectedItem != null)
            {
                b.bitType = (BitType)bitType.SelectedItem;
            }
            if (units.SelectedItem != null)
            {
                b.units = (Units)units.SelectedItem;
            }
            b.diameter = (float)diameter.Value;
            b.passDepth = (float)passDepth.Value;
            b.passOverlap = (float)stepover.Value;
            b.feedSpeed = (float)feedSpeed.Value;
            b.spindleSpeed = (int)spindleSpeed.Value;
            b.spindleCW = spindleCW.Checked;

            // Re-setting the item makes the list show the new ToString text.
            loading = true;
            int i = bitList.SelectedIndex;
            bitList.Items[i] = b;
            bitList.SelectedIndex = i;
            loading = false;
        }

        private void bitList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the reload caused by field_Changed re-setting the item and by
            // removeButton_Click.
            if (loading)
            {
                return;
            }
            showSelectedBit();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            // The new bit starts with BitData's own field values. They are shown, clamped to each
            // box's range, and are written back only when a field changes.
            BitData b = new BitData();
            workingBits.Add(b);
            bitList.Items.Add(b);
            bitList.SelectedIndex = workingBits.Count - 1;
            showSelectedBit();
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            int i = bitList.SelectedIndex;
            if (i < 0)
            {
                return;
            }
            // The item is removed from both lists at the same index, so they stay aligned.
            workingBits.RemoveAt(i);
            loading = true;
            bitList.Items.RemoveAt(i);
            // Selects the item that moved into the removed slot, or the new last one. For example,
            // removing index 2 of 3 selects index 1. An empty list gives -1, which clears the
            // selection.
            bitList.SelectedIndex = Math.Min(i, workingBits.Count - 1);
            loading = false;
            showSelectedBit();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            BitData b = selectedBit;
            // If nothing is selected the dialog stays open. showSelectedBit has also disabled OK
            // in that case.
            if (b == null)
            {
                return;
            }
            // The shared list becomes exactly the working copies in dialog order, so added bits
            // join it and removed ones leave it.
            bits.Clear();
            bits.AddRange(workingBits);
            // The chosen bit goes to the owner only when the owner is a Form1. DialogResult is OK
            // in either case.
            Form1 form = Owner as Form1;
            if (form != null)
            {
                form.setBit(b);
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
            // Releases the designer container. The bits are plain data and are not disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.bitList = new System.Windows.Forms.ListBox();
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.bitType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.units = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.diameter = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.passDepth = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.stepover = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.feedSpeed = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.spindleSpeed = new System.Windows.Forms.NumericUpDown();
            this.spindleCW = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.diameter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.passDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stepover)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.feedSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spindleSpeed)).BeginInit();
            this.SuspendLayout();
            // 
            // bitList
            // 
            this.bitList.FormattingEnabled = true;
            this.bitList.IntegralHeight = false;
            this.bitList.Location = new System.Drawing.Point(12, 12);
            this.bitList.Name = "bitList";
            this.bitList.Size = new System.Drawing.Size(200, 222);
            this.bitList.TabIndex = 0;
            this.bitList.SelectedIndexChanged += new System.EventHandler(this.bitList_SelectedIndexChanged);
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(12, 240);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(97, 23);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(115, 240);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(97, 23);
            this.removeButton.TabIndex = 2;
            this.removeButton.Text = "Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(226, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Bit type:";
            // 
            // bitType
            // 
            this.bitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bitType.FormattingEnabled = true;
            this.bitType.Location = new System.Drawing.Point(330, 12);
            this.bitType.Name = "bitType";
            this.bitType.Size = new System.Drawing.Size(130, 21);
            this.bitType.TabIndex = 4;
            this.bitType.SelectedIndexChanged += new System.EventHandler(this.field_Changed);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(226, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Units:";
            // 
            // units
            // 
            this.units.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.units.FormattingEnabled = true;
            this.units.Location = new System.Drawing.Point(330, 39);
            this.units.Name = "units";
            this.units.Size = new System.Drawing.Size(130, 21);
            this.units.TabIndex = 6;
            this.units.SelectedIndexChanged += new System.EventHandler(this.field_Changed);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(226, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Diameter:";
            // 
            // diameter
            // 
            this.diameter.DecimalPlaces = 4;
            this.diameter.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.diameter.Location = new System.Drawing.Point(330, 66);
            this.diameter.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.diameter.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.diameter.Name = "diameter";
            this.diameter.Size = new System.Drawing.Size(130, 20);
            this.diameter.TabIndex = 8;
            this.diameter.Value = new decimal(new int[] { 125, 0, 0, 196608 });
            this.diameter.ValueChanged += new System.EventHandler(this.field_Changed);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(226, 95);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(62, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Pass depth:";
            // 
            // passDepth
            // 
            this.passDepth.DecimalPlaces = 4;
            this.passDepth.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.passDepth.Location = new System.Drawing.Point(330, 92);
            this.passDepth.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.passDepth.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.passDepth.Name = "passDepth";
            this.passDepth.Size = new System.Drawing.Size(130, 20);
            this.passDepth.TabIndex = 10;
            this.passDepth.Value = new decimal(new int[] { 125, 0, 0, 196608 });
            this.passDepth.ValueChanged += new System.EventHandler(this.field_Changed);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(226, 121);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Stepover:";
            // 
            // stepover
            // 
            this.stepover.DecimalPlaces = 4;
            this.stepover.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.stepover.Location = new System.Drawing.Point(330, 118);
            this.stepover.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.stepover.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.stepover.Name = "stepover";
            this.stepover.Size = new System.Drawing.Size(130, 20);
            this.stepover.TabIndex = 12;
            this.stepover.Value = new decimal(new int[] { 2, 0, 0, 131072 });
            this.stepover.ValueChanged += new System.EventHandler(this.field_Changed);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(226, 147);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Feed speed:";
            // 
            // feedSpeed
            // 
            this.feedSpeed.DecimalPlaces = 1;
            this.feedSpeed.Location = new System.Drawing.Point(330, 144);
            this.feedSpeed.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.feedSpeed.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.feedSpeed.Name = "feedSpeed";
            this.feedSpeed.Size = new System.Drawing.Size(130, 20);
            this.feedSpeed.TabIndex = 14;
            this.feedSpeed.Value = new decimal(new int[] { 40, 0, 0, 0 });
            this.feedSpeed.ValueChanged += new System.EventHandler(this.field_Changed);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(226, 173);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(78, 13);
            this.label7.TabIndex = 15;
            this.label7.Text = "Spindle speed:";
            // 
            // spindleSpeed
            // 
            this.spindleSpeed.Increment = new decimal(new int[] { 1000, 0, 0, 0 });
            this.spindleSpeed.Location = new System.Drawing.Point(330, 170);
            this.spindleSpeed.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.spindleSpeed.Name = "spindleSpeed";
            this.spindleSpeed.Size = new System.Drawing.Size(130, 20);
            this.spindleSpeed.TabIndex = 16;
            this.spindleSpeed.Value = new decimal(new int[] { 18000, 0, 0, 0 });
            this.spindleSpeed.ValueChanged += new System.EventHandler(this.field_Changed);
            // 
            // spindleCW
            // 
            this.spindleCW.AutoSize = true;
            this.spindleCW.Checked = true;
            this.spindleCW.CheckState = System.Windows.Forms.CheckState.Checked;
            this.spindleCW.Location = new System.Drawing.Point(330, 198);
            this.spindleCW.Name = "spindleCW";
            this.spindleCW.Size = new System.Drawing.Size(120, 17);
            this.spindleCW.TabIndex = 17;
            this.spindleCW.Text = "Spindle clockwise";
            this.spindleCW.UseVisualStyleBackColor = true;
            this.spindleCW.CheckedChanged += new System.EventHandler(this.field_Changed);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(304, 240);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 18;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(385, 240);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 19;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // BitManager
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(474, 275);
            this.Controls.Add(this.bitList);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bitType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.units);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.diameter);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.passDepth);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.stepover);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.feedSpeed);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.spindleSpeed);
            this.Controls.Add(this.spindleCW);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BitManager";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bit Manager";
            ((System.ComponentModel.ISupportInitialize)(this.diameter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.passDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stepover)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.feedSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spindleSpeed)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// These controls are created in InitializeComponent. All the edit controls feed
        /// field_Changed, and their ranges bound what setValue can show.
        /// </summary>
        private System.Windows.Forms.ListBox bitList;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox bitType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox units;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown diameter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown passDepth;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown stepover;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown feedSpeed;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown spindleSpeed;
        private System.Windows.Forms.CheckBox spindleCW;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
