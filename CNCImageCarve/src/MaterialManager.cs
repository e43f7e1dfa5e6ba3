/*
 * Offers a fixed set of preview materials in a modal dialog and keeps the chosen one in a static
 * field shared by every instance. The list is built once when the class is first used. The
 * constructor fills the list box from it and preselects CurrentMaterial. Each selection change
 * refreshes a colour swatch and a text summary. OK, Enter or a double-click stores the selection,
 * hands it to the main window's 3D viewer and has the viewer redraw before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CNCHelper;
using Color = Microsoft.Xna.Framework.Color;

namespace CNCImageCarve
{
    /// <summary>
    /// Lets the user choose the material the 3D preview is shaded with.
    /// </summary>
    public class MaterialManager : Form
    {
        /// <summary>
        /// Declared before CurrentMaterial because static field initializers run in textual order;
        /// placed after it, materials[0] would be read from a null list and the type would fail to
        /// initialize.
        /// </summary>
        private static readonly List<CNCMaterial> materials = createMaterials();

        /// <summary>
        /// The material in use; starts as the first in the list, so it is never null.
        /// </summary>
        public static CNCMaterial CurrentMaterial = materials[0];

        private Form1 mainForm;

        public MaterialManager(Form1 owner)
        {
            mainForm = owner;
            InitializeComponent();
            foreach (CNCMaterial m in materials)
            {
                materialList.Items.Add(m);
            }
            // Selects the entry matching the shared choice; if CurrentMaterial holds an object not
            // in the list, nothing is selected and the fallback below picks the first entry.
            materialList.SelectedItem = CurrentMaterial;
            if (materialList.SelectedIndex < 0)
            {
                materialList.SelectedIndex = 0;
            }
            // Called directly so the swatch, text and OK state are filled in whether or not the
            // selection above raised SelectedIndexChanged.
            showSelectedMaterial();
        }

        /// <summary>
        /// Order matters: the first entry becomes the default CurrentMaterial and the one the
        /// dialog falls back to.
        /// </summary>
        private static List<CNCMaterial> createMaterials()
        {
            List<CNCMaterial> list = new List<CNCMaterial>();
            list.Add(makeMaterial("Pine", Color.BurlyWood, 0.2f, 32f));
            list.Add(makeMaterial("Maple", new Color(235, 212, 170), 0.25f, 32f));
            list.Add(makeMaterial("Oak", new Color(190, 150, 100), 0.2f, 24f));
            list.Add(makeMaterial("Cherry", new Color(160, 82, 45), 0.3f, 32f));
            list.Add(makeMaterial("Walnut", new Color(95, 65, 45), 0.3f, 32f));
            list.Add(makeMaterial("MDF", new Color(180, 145, 105), 0.05f, 8f));
            list.Add(makeMaterial("White Plastic", new Color(240, 240, 240), 0.8f, 64f));
            list.Add(makeMaterial("Aluminium", new Color(200, 200, 205), 1f, 16f));
            return list;
        }

        private static CNCMaterial makeMaterial(string name, Color color, float specStrength, float specPow)
        {
            CNCMaterial m = new CNCMaterial();
            m.name = name;
            m.color = color;
            m.specStrength = specStrength;
            m.specPow = specPow;
            return m;
        }

        private void showSelectedMaterial()
        {
            CNCMaterial m = materialList.SelectedItem as CNCMaterial;
            // OK is enabled only while an entry is selected.
            okButton.Enabled = m != null;
            if (m == null)
            {
                swatch.BackColor = System.Drawing.SystemColors.Control;
                detailsLabel.Text = "";
                return;
            }
            // Alpha is dropped, so only the red, green and blue bytes reach the swatch; Maple, for
            // example, shows as Colour: 235, 212, 170.
            swatch.BackColor = System.Drawing.Color.FromArgb(m.color.R, m.color.G, m.color.B);
            detailsLabel.Text = "Colour: " + m.color.R + ", " + m.color.G + ", " + m.color.B
                + "\r\nSpecular strength: " + m.specStrength
                + "\r\nSpecular power: " + m.specPow;
        }

        /// <summary>
        /// Shared by OK, Enter and double-click. With nothing selected it returns without closing.
        /// Otherwise the choice is stored first, then passed to the viewer when there is a main
        /// form, and the viewer is told to redraw with it.
        /// </summary>
        private void chooseSelected()
        {
            CNCMaterial m = materialList.SelectedItem as CNCMaterial;
            if (m == null)
            {
                return;
            }
            CurrentMaterial = m;
            if (mainForm != null)
            {
                mainForm.xnaViewer1.material = m;
                mainForm.xnaViewer1.updateDraw();
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void materialList_SelectedIndexChanged(object sender, EventArgs e)
        {
            showSelectedMaterial();
        }

        private void materialList_DoubleClick(object sender, EventArgs e)
        {
            chooseSelected();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            chooseSelected();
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
            this.materialList = new System.Windows.Forms.ListBox();
            this.swatch = new System.Windows.Forms.Panel();
            this.detailsLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // materialList
            // 
            this.materialList.FormattingEnabled = true;
            this.materialList.IntegralHeight = false;
            this.materialList.Location = new System.Drawing.Point(12, 12);
            this.materialList.Name = "materialList";
            this.materialList.Size = new System.Drawing.Size(160, 160);
            this.materialList.TabIndex = 0;
            this.materialList.SelectedIndexChanged += new System.EventHandler(this.materialList_SelectedIndexChanged);
            this.materialList.DoubleClick += new System.EventHandler(this.materialList_DoubleClick);
            // 
            // swatch
            // 
            this.swatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.swatch.Location = new System.Drawing.Point(184, 12);
            this.swatch.Name = "swatch";
            this.swatch.Size = new System.Drawing.Size(160, 60);
            this.swatch.TabIndex = 1;
            // 
            // detailsLabel
            // 
            this.detailsLabel.Location = new System.Drawing.Point(184, 80);
            this.detailsLabel.Name = "detailsLabel";
            this.detailsLabel.Size = new System.Drawing.Size(160, 60);
            this.detailsLabel.TabIndex = 2;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(188, 180);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(269, 180);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // MaterialManager
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(356, 215);
            this.Controls.Add(this.materialList);
            this.Controls.Add(this.swatch);
            this.Controls.Add(this.detailsLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaterialManager";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Material";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox materialList;
        private System.Windows.Forms.Panel swatch;
        private System.Windows.Forms.Label detailsLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
