/*
 * Builds a fixed-size modal dialog whose three buttons carry DialogResult values. Pressing any one
 * closes the form, so the caller reads the choice from ShowDialog with no click handlers.
 */
using System.Windows.Forms;

namespace CNCImageCarve
{
    /// <summary>
    /// Asked by Save GCode when the hog, carve and profile bits match. The dialog result says how
    /// to save: Yes = hog, carve and profile in one file; No = hog and carve in one file;
    /// Cancel = separate files.
    /// </summary>
    public class SaveAllForm : Form
    {
        public SaveAllForm()
        {
            InitializeComponent();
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
            // InitializeComponent never sets components, so it stays null and only base.Dispose
            // frees the controls.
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
            this.messageLabel = new System.Windows.Forms.Label();
            this.allButton = new System.Windows.Forms.Button();
            this.hogCarveButton = new System.Windows.Forms.Button();
            this.separateButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(296, 45);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "The hog, carve and profile bits are the same. How do you want to save the G-code?";
            // 
            // allButton
            // 
            this.allButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.allButton.Location = new System.Drawing.Point(12, 62);
            this.allButton.Name = "allButton";
            this.allButton.Size = new System.Drawing.Size(296, 26);
            this.allButton.TabIndex = 1;
            this.allButton.Text = "Hog, carve and profile in one file";
            this.allButton.UseVisualStyleBackColor = true;
            // 
            // hogCarveButton
            // 
            this.hogCarveButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.hogCarveButton.Location = new System.Drawing.Point(12, 94);
            this.hogCarveButton.Name = "hogCarveButton";
            this.hogCarveButton.Size = new System.Drawing.Size(296, 26);
            this.hogCarveButton.TabIndex = 2;
            this.hogCarveButton.Text = "Hog and carve in one file";
            this.hogCarveButton.UseVisualStyleBackColor = true;
            // 
            // separateButton
            // 
            this.separateButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.separateButton.Location = new System.Drawing.Point(12, 126);
            this.separateButton.Name = "separateButton";
            this.separateButton.Size = new System.Drawing.Size(296, 26);
            this.separateButton.TabIndex = 3;
            this.separateButton.Text = "Separate files";
            this.separateButton.UseVisualStyleBackColor = true;
            // 
            // SaveAllForm
            // 
            this.AcceptButton = this.allButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.separateButton;
            this.ClientSize = new System.Drawing.Size(320, 164);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.allButton);
            this.Controls.Add(this.hogCarveButton);
            this.Controls.Add(this.separateButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveAllForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save to one file?";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label messageLabel;
        /// <summary>
        /// allButton is also the AcceptButton, so Enter chooses one file for everything.
        /// </summary>
        private System.Windows.Forms.Button allButton;
        private System.Windows.Forms.Button hogCarveButton;
        /// <summary>
        /// separateButton is the CancelButton, and closing from the title bar also returns Cancel,
        /// so Escape and the close box both mean separate files.
        /// </summary>
        private System.Windows.Forms.Button separateButton;
    }
}
