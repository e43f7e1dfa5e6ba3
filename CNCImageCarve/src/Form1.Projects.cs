/*
 * Handles project files and the image, bit and size controls of the main carving window. Bit
 * choices arrive through setBit, which also detects a switch between inch and millimeter bits and
 * can rescale the dimension fields. The save button joins the generated hog, carve and profile
 * G-code into one file or writes several files. Projects and defaults pass through
 * gatherProjectData and loadProjectData, which copy settings between the controls and a
 * ProjectData that BinaryFormatter writes to or reads from disk. The blockValueChanged flag is
 * shared by unit conversion, the aspect lock and the size handlers, so setting one size field does
 * not trigger a second resize.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.Text;
using CNCHelper;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CNCImageCarve
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Stores the chosen bit in the slot selected by pickingBit: 0 is carve, 1 hog, 2 profile,
        /// 3 halftone, and any other value stores nothing. It then refreshes the bit names and
        /// checks whether the unit system changed.
        /// </summary>
        public void setBit(CNCHelper.BitData bd)
        {
            if (pickingBit == 0)
            {
                carveBit = bd;
            }
            else if (pickingBit == 1)
            {
                hogBit = bd;
            }
            else if (pickingBit == 2)
            {
                profileBit = bd;
            }
            else if (pickingBit == 3)
            {
                halftoneBit = bd;
            }
            updateBitNames();

            // isMM follows the carve and hog bits only when both use the same units. With one
            // metric bit and one inch bit it keeps its previous value, so no prompt appears.
            bool prevMM = isMM;
            if (carveBit.units == CNCHelper.Units.Millimeter && hogBit.units == CNCHelper.Units.Millimeter)
            {
                isMM = true;
            }
            else if (carveBit.units == CNCHelper.Units.Inch && hogBit.units == CNCHelper.Units.Inch)
            {
                isMM = false;
            }
            // The changedToMM/changedToInches pair remembers the last direction prompted. A repeat
            // of the same switch is not asked again until a switch the other way has been
            // prompted.
            if (isMM && !prevMM && !changedToMM)
            {
                changedToMM = true;
                changedToInches = false;
                DialogResult res = MessageBox.Show("Looks like you've switched to millimeters from inches.  Do you want to convert the project dimensions to millimeters?", "Change Units?", MessageBoxButtons.YesNo);
                if (res == DialogResult.Yes)
                {
                    // Width and height are set with their change handlers muted, so the aspect
                    // lock does not recompute one from the other halfway through the conversion.
                    // The preview limit is then refreshed by hand. Example: 12 in becomes 304.8
                    // mm.
                    blockValueChanged = true;
                    workWidth.Value *= 25.4m;
                    workHeight.Value *= 25.4m;
                    blockValueChanged = false;
                    updatePreviewRes();
                    IsSaved = false;
                    // The remaining lengths are scaled by the same factor of 25.4.
                    carveDepth.Value *= 25.4m;
                    rapidsHeight.Value *= 25.4m;
                    profileOffset.Value *= 25.4m;
                    tabDistance.Value *= 25.4m;
                    tabSize.Value *= 25.4m;
                }
            }
            else if (!isMM)
            {
                // This mirrors the metric branch and divides by 25.4, so 304.8 mm goes back to 12
                // in.
                if (prevMM && !changedToInches)
                {
                    changedToMM = false;
                    changedToInches = true;
                    DialogResult res = MessageBox.Show("Looks like you've switched to inches from millimeters.  Do you want to convert the project dimensions to inches?", "Change Units?", MessageBoxButtons.YesNo);
                    if (res == DialogResult.Yes)
                    {
                        blockValueChanged = true;
                        workWidth.Value /= 25.4m;
                        workHeight.Value /= 25.4m;
                        blockValueChanged = false;
                        updatePreviewRes();
                        IsSaved = false;
                        carveDepth.Value /= 25.4m;
                        rapidsHeight.Value /= 25.4m;
                        profileOffset.Value /= 25.4m;
                        tabDistance.Value /= 25.4m;
                        tabSize.Value /= 25.4m;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the bit manager for the hog bit. Setting pickingBit to 1 is the value setBit
        /// treats as the hog slot. The project is marked unsaved whether or not a bit was picked.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            if (isProcessing)
                return;
            pickingBit = 1;
            Form diagForm = new BitManager(ref hogBit);
            diagForm.ShowDialog(this);
            diagForm.Dispose();

            IsSaved = false;
        }

        /// <summary>
        /// Mirrors the loaded image left to right. It does nothing while processing or when no
        /// image is loaded.
        /// </summary>
        private void button10_Click(object sender, EventArgs e)
        {
            if (isProcessing)
                return;

            if (pictureBox1.Image == null)
            {
                return;
            }

            // The flip is made on a clone: libgdiplus leaves a copied bitmap unflipped in place.
            Image flipped = (Image)pictureBox1.Image.Clone();
            flipped.RotateFlip(RotateFlipType.RotateNoneFlipX);
            pictureBox1.Image = flipped;
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Rotates the image 90° clockwise in place, unlike the flips, which work on a clone.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            if (isProcessing)
                return;

            if (pictureBox1.Image == null)
            {
                return;
            }

            pictureBox1.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            pictureBox1.Invalidate();
            if (aspectRatioCheck.Checked)
            {
                workWidth.Value = workHeight.Value;
            }
        }

        /// <summary>
        /// Rotating 180° and then flipping on X gives a top-to-bottom mirror of the image.
        /// </summary>
        private void button11_Click(object sender, EventArgs e)
        {
            if (isProcessing)
                return;

            if (pictureBox1.Image == null)
            {
                return;
            }

            // The flip is made on a clone: libgdiplus leaves a copied bitmap unflipped in place.
            Image flipped = (Image)pictureBox1.Image.Clone();
            flipped.RotateFlip(RotateFlipType.Rotate180FlipX);
            pictureBox1.Image = flipped;
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Rotates the image 270° clockwise, which is 90° counter-clockwise.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)
        {
            if (isProcessing)
                return;
            if (pictureBox1.Image == null)
            {
                return;
            }

            pictureBox1.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
            pictureBox1.Invalidate();
            if (aspectRatioCheck.Checked)
            {
                workWidth.Value = workHeight.Value;
            }
        }

        /// <summary>
        /// Opens the material manager, passing this form to it.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            if (isProcessing)
                return;
            Form diagForm = new MaterialManager(this);
            diagForm.ShowDialog();
        }

        /// <summary>
        /// Writes the generated G-code. A Generate pass must have produced carve lines first. The
        /// trial notice and the "settings changed" note are only messages, and the save goes on
        /// after them.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (carveLineCount <= 0)
            {
                MessageBox.Show("No GCode generated yet to be saved.  Please load an image and click Generate first");
                return;
            }

            if (license == null || license.LicenseType == Rhino.Licensing.LicenseType.None || license.LicenseType == Rhino.Licensing.LicenseType.Trial)
            {
                MessageBox.Show("Trial can only save a max of 1000 lines of GCode. Go to www.woodshop-tools.example and buy now to save it all!");
            }

            if (changed)
            {
                MessageBox.Show("Note: Settings have been changed since you last clicked Generate");
            }

            // When both flags stay false, hog, carve and profile each go to their own file.
            bool isAllInOne = false;
            bool isAllInOneProfile = false;
            // The three-way merge is offered only when a profile exists and the hog, carve and
            // profile bits match in both diameter and type. In SaveAllForm, Yes merges the profile
            // too, No joins only hog and carve, and any other result keeps the files separate.
            if (hogBit.diameter == carveBit.diameter && hogBit.bitType == carveBit.bitType && profileString != null && profileString.Length > 0 && hogBit.diameter == profileBit.diameter && hogBit.bitType == profileBit.bitType)
            {
                SaveAllForm saveAllForm = new SaveAllForm();
                DialogResult res = saveAllForm.ShowDialog(this);
                if (res == DialogResult.Yes) {
                    isAllInOneProfile = true;
                }
                else if (res == DialogResult.No)
                {
                    isAllInOne = true;
                }
            }
            else if (hogBit.diameter == carveBit.diameter && hogBit.bitType == carveBit.bitType)
            {
                DialogResult res = MessageBox.Show("Looks like you're using the same type of bit for both hog and carve.  Would you like to save the gcode in one file?", "Save to one file?", MessageBoxButtons.YesNo);
                if (res == DialogResult.Yes)
                {
                    isAllInOne = true;
                }
            }
            // The output is built on a copy of the carve text. The inserts at position 0 run in
            // reverse: the carve label goes in first, then the hog text before it, then the hog
            // label. The result reads "(Hog Pass)", hog, "(Carve Pass)", carve.
            StringBuilder tmpStr = new StringBuilder(carveString.ToString());
            if (isAllInOne || isAllInOneProfile)
            {
                // For PCNC_Auto, the carve text loses everything up to and including its first
                // newline, and no pass labels are added.
                if (currentSettings.postProcessor == PostProcessor.PCNC_Auto)
                {
                    tmpStr = tmpStr.Remove(0, tmpStr.ToString().IndexOf(System.Environment.NewLine) + System.Environment.NewLine.Length);
                }
                if (currentSettings.postProcessor != PostProcessor.PCNC_Auto)
                {
                    tmpStr.Insert(0, "(Carve Pass)\n");
                }
                tmpStr.Insert(0, hogString.ToString());
                if (currentSettings.postProcessor != PostProcessor.PCNC_Auto)
                {
                    tmpStr.Insert(0, "(Hog Pass)\n");
                }
            }
            if (isAllInOneProfile)
            {
                if (currentSettings.postProcessor != PostProcessor.PCNC_Auto)
                {
                    tmpStr.Append("(Profile Pass)\n");
                }
                // The first line is dropped from a copy, so profileString stays whole for the next save.
                StringBuilder profileCopy = new StringBuilder(profileString.ToString());
                // The profile copy loses its first line under PCNC_Auto, just as the carve text
                // does.
                if (currentSettings.postProcessor == PostProcessor.PCNC_Auto)
                {
                    profileCopy = profileCopy.Remove(0, profileCopy.ToString().IndexOf(System.Environment.NewLine) + System.Environment.NewLine.Length);
                }
                tmpStr.Append(profileCopy.ToString());
            }

            // The post-processor combo box decides how the file ends. Other posts get a spindle
            // stop and program end appended. PCNC_Auto text is passed through ppICarver instead.
            if (postProcessor.SelectedIndex != PostProcessor.PCNC_Auto)
            {
                tmpStr.AppendLine("M5 (turn off spindle)");
                tmpStr.AppendLine("M30 (end of program)");
            }
            else
            {
                ppICarver processor = new ppICarver();
                string output = processor.Process(currentSettings, tmpStr.ToString());
                tmpStr = new StringBuilder(output);
            }

            // saveText returns an empty string when the dialog is cancelled or the write fails,
            // and that skips the companion files.
            string fn = saveText(tmpStr);
            if (fn != null && fn.Length > 0)
            {
                // Writes the hog companion file next to the main one, for example "part.txt"
                // becomes "part_hog.txt". This happens only when hog lines exist and the hog was
                // not merged. Companion files get their own M5/M30 ending, whatever post-processor
                // is selected.
                if (hogLineCount > 0 && !isAllInOne && !isAllInOneProfile)
                {
                    string fnhog = fn.Insert(fn.LastIndexOf('.'), "_hog");
                    try
                    {
                        StringBuilder tmpStr2 = new StringBuilder(hogString.ToString());

                        tmpStr2.AppendLine("M5 (turn off spindle)");
                        tmpStr2.AppendLine("M30 (end of program)");
                        using (System.IO.StreamWriter file = new System.IO.StreamWriter(fnhog))
                        {
                            file.Write(tmpStr2);

                            file.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Uh oh, looks like something went wrong when saving the hog:\n"+ex.Message);
                    }
                }
                // Writes the profile file whenever a profile exists and was not merged. That
                // includes the hog-plus-carve merge, which leaves the profile out.
                if (profileString != null && profileString.Length > 0 && !isAllInOneProfile)
                {
                    string fn2 = fn.Insert(fn.LastIndexOf('.'), "_profile");
                    try
                    {
                        StringBuilder tmpStr3 = new StringBuilder(profileString.ToString());

                        tmpStr3.AppendLine("M5 (turn off spindle)");
                        tmpStr3.AppendLine("M30 (end of program)");
                        using (System.IO.StreamWriter file = new System.IO.StreamWriter(fn2))
                        {
                            file.Write(tmpStr3);

                            file.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Uh oh, looks like something went wrong when saving the profile:\n" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a path and writes the text there. It returns the chosen path, or an empty
        /// string after a cancel or an error (the error also shows a message). With AddExtension
        /// and DefaultExt set, a name typed without an extension gets ".txt".
        /// </summary>
        private string saveText(StringBuilder text)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = ".txt";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (System.IO.StreamWriter file = new System.IO.StreamWriter(saveFileDialog.FileName))
                    {
                        file.Write(text);
                        // Close the file
                        file.Close();
                    }
                    return saveFileDialog.FileName;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Uh oh, looks like something went wrong:\n" + ex.Message);
                }
            }

            return "";
        }

        private void xnaViewer1_MouseMove(object sender, MouseEventArgs e)
        {
            xnaViewer1.Update();
        }

        /// <summary>
        /// Saves the whole project, image included. A path is asked for when there is no filename
        /// yet or when showSaveDialog is set. A cancel returns false before anything is written.
        /// True is returned only after the bytes reach disk, and OnClosing uses that result to
        /// decide whether closing may go ahead.
        /// </summary>
        private bool saveProject(bool showSaveDialog)
        {
            UIUpdate(progressText, "Saving");
            if (filename == "" || showSaveDialog)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                // The dialog opens in the per-user folder where defaults are kept, when that
                // folder exists.
                string dir = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve";
                if (System.IO.Directory.Exists(dir)) {
                    sfd.InitialDirectory = dir;
                }

                sfd.AddExtension = true;
                sfd.DefaultExt = ".cnc";
                sfd.Filter = "CNC Project Data | *.cnc";
                if (sfd.ShowDialog() != DialogResult.OK) {
                    return false;
                }
                filename = sfd.FileName;
            }
            ProjectData pd = gatherProjectData(true);

            // The project is serialized in memory first, so a failure leaves the file as it was.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // The Simple assembly style records assembly names without their full version details.
            formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            bool saved = false;

            try
            {
                formatter.Serialize(ms, pd);
                System.IO.File.WriteAllBytes(filename, ms.ToArray());
                IsSaved = true;
                saved = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save. Reason:\n "+ex.Message);
            }
            finally
            {
                ms.Close();
            }
            UIUpdate(progressText, "");
            return saved;
        }

        /// <summary>
        /// Lets the user pick a .cnc file and hands its path to the loading overload; a cancel does
        /// nothing.
        /// </summary>
        private void loadProject()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.AddExtension = true;
            ofd.DefaultExt = ".cnc";
            ofd.Filter = "CNC Project Data | *.cnc";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                loadProject(ofd.FileName);
            }
        }

        /// <summary>
        /// Deserializes a ProjectData with ProjectDataBinder as the type binder, then applies it to
        /// the controls. filename and IsSaved change only after loadProjectData returns. Any
        /// exception shows a message and leaves the current filename. The stream is closed in every
        /// case.
        /// </summary>
        private void loadProject(string fn) {
            System.IO.FileStream fs = null;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            formatter.Binder = new ProjectDataBinder();

            try
            {
                fs = new System.IO.FileStream(fn, System.IO.FileMode.Open);
                ProjectData pd = (ProjectData)formatter.Deserialize(fs);
                loadProjectData(pd);
                IntPtr h = this.Handle;
                xnaViewer1.ClearRenderData();
                filename = fn;
                IsSaved = true;
                if (pd.image != null)
                {
                    // Writes the loaded image to image.png in the current working directory.
                    pd.image.Save("image.png");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load. Reason:\n " + ex.Message);
            }
            finally
            {
                if (fs != null) { fs.Close(); }
            }
        }

        /// <summary>
        /// Saves the current settings, without the image, as the template used by New. An existing
        /// default is copied to .bak first, replacing any older backup, and a failed backup is
        /// ignored. defaultProject is updated in memory before the file write, so New uses these
        /// settings even if the write fails.
        /// </summary>
        private void saveDefaults()
        {
            ProjectData pd = gatherProjectData(false);
            System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve");
            if (System.IO.File.Exists(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve/defaultProject.cnc"))
            {
                try
                {
                    if (System.IO.File.Exists(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve/defaultProject.bak"))
                    {
                        System.IO.File.Delete(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve/defaultProject.bak"); 
                    }
                    System.IO.File.Copy(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve/defaultProject.cnc", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve/defaultProject.bak");
                }
                catch (Exception ex)
                {
                    //it proly won't hurt anything but might be worth checking
                }
            }
            defaultProject = pd;

            // FileMode.Create truncates any existing default file before serializing.
            System.IO.FileStream fs = new System.IO.FileStream(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve/defaultProject.cnc", System.IO.FileMode.Create);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

            try
            {
                formatter.Serialize(fs, pd);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save defaults. Reason:\n "+ex.Message);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Reads the default template only when the file exists. If deserializing fails,
        /// defaultProject keeps whatever value it had.
        /// </summary>
        private void loadDefaults()
        {
            if (System.IO.File.Exists(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve/defaultProject.cnc"))
            {
                System.IO.FileStream fs = new System.IO.FileStream(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/alleTia/Carve/defaultProject.cnc", System.IO.FileMode.Open);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

                try
                {
                    defaultProject = (ProjectData)formatter.Deserialize(fs);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to load. Reason:\n " + ex.Message);
                }
                finally
                {
                    fs.Close();
                }
                isMM = carveBit.units == CNCHelper.Units.Millimeter && hogBit.units == CNCHelper.Units.Millimeter;
            }
        }

        /// <summary>
        /// Takes a snapshot of the control state, with decimal fields converted to float. When
        /// imageToo is false the image is null. The G-code builders are always empty, so a saved
        /// project carries no generated G-code, and loading one clears the previous output.
        /// </summary>
        private ProjectData gatherProjectData(bool imageToo) {
            ProjectData pd = new ProjectData();
            pd.workWidth = (float)workWidth.Value;
            pd.workHeight = (float)workHeight.Value;
            pd.carveDepth = (float)carveDepth.Value;
            pd.rapidsHeight = (float)rapidsHeight.Value;
            pd.image = imageToo && pictureBox1.Image != null ? new Bitmap(pictureBox1.Image) : null;
            pd.carveBit = carveBit;
            pd.hogBit = hogBit;
            pd.profileBit = profileBit;
            pd.halftoneBit = halftoneBit;
            pd.carveGCode = new StringBuilder();
            pd.hogGCode = new StringBuilder();
            pd.shoveCarve = checkBox2.Checked;
            pd.showHog = checkBox3.Checked;
            pd.show3D = checkBox4.Checked;
            pd.hogMargin = (float)hogMargin.Value;
            pd.overcutHog = overcutHog.Checked;
            pd.lockAspect = aspectRatioCheck.Checked;
            pd.overcutCarve = overcutCarve.Checked;
            pd.carveDpi = (int)carveDpi.Value;
            pd.previewDPI = (int)previewDPI.Value;
            pd.timeScale = (float)timeScale.Value;
            pd.cutAxis = cutDirAxis.SelectedIndex;
            pd.profileCutDepth = (float)profileCutDepth.Value;
            pd.profileOffset = (float)profileOffset.Value;
            pd.profileInside = swapProfileSide.Checked;
            pd.showProfile = showProfile.Checked;
            pd.rapidAlpha = rapidAlpha.Checked;
            pd.rapidWhite = rapidWhite.Checked;
            pd.tabDistance = (float)tabDistance.Value;
            pd.tabSize = (float)tabSize.Value;
            pd.postProcessor = postProcessor.SelectedIndex;
            pd.maxDotSize = (float)maxDotSize.Value;
            pd.dotSpacing = (float)dotSpacing.Value;
            // The first checked origin radio button wins. LowerLeft is used when none of the other
            // four is checked.
            if (originCenter.Checked)
            {
                pd.origin = Origin.Center;
            }
            else if (originLowerRight.Checked)
            {
                pd.origin = Origin.LowerRight;
            }
            else if (originUpperLeft.Checked)
            {
                pd.origin = Origin.UpperLeft;
            }
            else if (originUpperRight.Checked)
            {
                pd.origin = Origin.UpperRight;
            }
            else
            {
                pd.origin = Origin.LowerLeft;
            }
            return pd;
        }

        /// <summary>
        /// Copies a ProjectData into the controls. Nothing changes when pd is null or processing is
        /// running. loadBits is true for project files and false when starting New from the
        /// defaults.
        /// </summary>
        private void loadProjectData(ProjectData pd, bool loadBits = true) {
            if (pd == null || isProcessing) return;

            pictureBox1.Image = pd.image;
            aspectRatioCheck.Checked = pd.lockAspect;
            // A stored size outside the control's range falls back to the control's Minimum rather
            // than being clamped. For example, a width of 500 with Maximum 100 becomes Minimum.
            workWidth.Value = pd.workWidth < (float)workWidth.Minimum || pd.workWidth > (float)workWidth.Maximum ? workWidth.Minimum : (decimal)pd.workWidth;
            workHeight.Value = pd.workHeight < (float)workHeight.Minimum || pd.workHeight > (float)workHeight.Maximum ? workHeight.Minimum : (decimal)pd.workHeight;
            carveDepth.Value = pd.carveDepth < (float)carveDepth.Minimum || pd.carveDepth > (float)carveDepth.Maximum ? carveDepth.Minimum : (decimal)pd.carveDepth;
            rapidsHeight.Value = pd.rapidsHeight < (float)rapidsHeight.Minimum || pd.rapidsHeight > (float)rapidsHeight.Maximum ? rapidsHeight.Minimum : (decimal)pd.rapidsHeight;
            // A null bit in the data keeps the bit that is currently selected.
            if (pd.carveBit != null)
            {
                carveBit = pd.carveBit;
            }
            if (pd.hogBit != null)
            {
                hogBit = pd.hogBit;
            }
            if (pd.profileBit != null)
            {
                profileBit = pd.profileBit;
            }
            if (pd.halftoneBit != null)
            {
                halftoneBit = pd.halftoneBit;
            }
            // The generated G-code is replaced with the project's builders, which are empty for
            // files written by gatherProjectData.
            carveString = pd.carveGCode;
            hogString = pd.hogGCode;
            checkBox2.Checked = pd.shoveCarve;
            checkBox3.Checked = pd.showHog;
            checkBox4.Checked = pd.show3D;
            hogMargin.Value = (decimal)pd.hogMargin < hogMargin.Minimum || (decimal)pd.hogMargin > hogMargin.Maximum ? hogMargin.Minimum : (decimal)pd.hogMargin;
            carveDpi.Value = (decimal)pd.carveDpi < carveDpi.Minimum || (decimal)pd.carveDpi > carveDpi.Maximum ? carveDpi.Minimum : (decimal)pd.carveDpi;
            previewDPI.Value = (decimal)pd.previewDPI < previewDPI.Minimum || (decimal)pd.previewDPI > previewDPI.Maximum ? previewDPI.Minimum : (decimal)pd.previewDPI;
            overcutHog.Checked = pd.overcutHog;
            overcutCarve.Checked = pd.overcutCarve;
            cutDirAxis.SelectedIndex = pd.cutAxis;
            showProfile.Checked = pd.showProfile;
            // These values are assigned without a range check. NumericUpDown throws
            // ArgumentOutOfRangeException for an out-of-range Value, and loadProject then reports
            // the load as failed.
            profileCutDepth.Value = (decimal)pd.profileCutDepth;
            profileOffset.Value = (decimal)pd.profileOffset;
            swapProfileSide.Checked = pd.profileInside;
            rapidWhite.Checked = pd.rapidWhite;
            rapidAlpha.Checked = pd.rapidAlpha;
            tabDistance.Value = (decimal)pd.tabDistance;
            tabSize.Value = (decimal)pd.tabSize;
            postProcessor.SelectedIndex = pd.postProcessor;
            maxDotSize.Value = (decimal)pd.maxDotSize;
            dotSpacing.Value = (decimal)pd.dotSpacing;
            if (pd.origin == Origin.Center)
            {
                originCenter.Checked = true;
            }
            else if (pd.origin == Origin.LowerRight)
            {
                originLowerRight.Checked = true;
            }
            else if (pd.origin == Origin.UpperLeft)
            {
                originUpperLeft.Checked = true;
            }
            else if (pd.origin == Origin.UpperRight)
            {
                originUpperRight.Checked = true;
            }
            else
            {
                originLowerLeft.Checked = true;
            }

            // Loaded bits join the shared BitManager.bits list unless an identical bit is already
            // listed.
            if (loadBits) {
                addBitIfDifferent(carveBit);
                addBitIfDifferent(hogBit);
                addBitIfDifferent(profileBit);
            }
            else {
                // grab the time scale if it's legit, reset it to 1 if not.
                timeScale.Value = pd.timeScale < (float)timeScale.Minimum || pd.timeScale > (float)timeScale.Maximum ? 1 : (decimal)pd.timeScale;
            }

            // Units count as millimeters only when both the carve and hog bits are metric; mixed
            // units count as inches.
            isMM = carveBit.units == Units.Millimeter && hogBit.units == Units.Millimeter;
            updateBitNames();
            try
            {
                // Any exception from cleanup is swallowed, so the load still counts as done.
                cleanup();
            }
            catch (Exception ex)
            {
                //if the user has more than one project open and then opens a new one this will flag it as bad.
                //proly ok to just let this through
            }
        }

        /// <summary>
        /// Scans the shared list with IsSame and adds the bit only when nothing matches. Loading
        /// the same project twice therefore adds no duplicates.
        /// </summary>
        private void addBitIfDifferent(CNCHelper.BitData bit) {
            bool canAdd = true;
            for (int j = 0; j < BitManager.bits.Count; j++) {
                if (bit.IsSame(BitManager.bits[j])) {
                    canAdd = false;
                    break;
                }
            }
            if (canAdd) {
                BitManager.bits.Add(bit);
            }
        }

        /// <summary>
        /// Saves to the current file; the dialog appears only when there is no filename yet.
        /// </summary>
        private void saveToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            saveProject(false);
            updateTitlebar();
        }

        /// <summary>
        /// Runs the open-project flow, then refreshes the title bar.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            loadProject();
            updateTitlebar();
        }

        private void saveDefaultProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveDefaults();
        }

        /// <summary>
        /// Starts New from the in-memory defaults without adding bits. A template saved by
        /// saveDefaults has no image, so the picture box is cleared. IsSaved is set so closing does
        /// not prompt.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you want to start a new project? Any unsaved changes will be lost.", "Start new?", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                filename = "";
                IsSaved = true;
                loadProjectData(defaultProject, false);
                xnaViewer1.ClearRenderData();
                updateTitlebar();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The about text carries "- Trial" unless a Standard license is loaded.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String extraText = "- Trial\n";
            if (license != null && license.LicenseType == Rhino.Licensing.LicenseType.Standard) {
                extraText = "\n";
            }
            MessageBox.Show("alleTia: Carve v" + Application.ProductVersion + extraText + "by Jordan Avery, (c) 2013\nwww.woodshop-tools.example\n\nFound a bug or other issue? Send me the details at\nsupport@woodshop-tools.example");
        }

        /// <summary>
        /// The help file is looked up relative to the current working directory.
        /// </summary>
        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (!System.IO.File.Exists("./quateRiaHelp.chm"))
            {
                MessageBox.Show("Seems the help file has gone missing.");
                return;
            }
            Help.ShowHelp(this, "./quateRiaHelp.chm");
        }

        private void button4_Click(object sender, EventArgs e)
        {
            xnaViewer1.recenterView();
        }

        /// <summary>
        /// Gives the viewer the current material before its first draw.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            xnaViewer1.material = MaterialManager.CurrentMaterial;
            xnaViewer1.updateDraw();
        }

        /// <summary>
        /// Redraws the 3D view each time the window is activated.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            xnaViewer1.updateDraw();
            base.OnActivated(e);
        }

        /// <summary>
        /// Handles the shortcuts before any control sees them, and returning true stops the key
        /// there. Ctrl+S asks for a path only when there is no filename. Ctrl+Shift+S always asks.
        /// Ctrl+N refreshes the title even when cancelled and leaves IsSaved unchanged.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.O | Keys.Control))
            {
                loadProject();
                updateTitlebar();
                return true;
            }
            else if (keyData == (Keys.N | Keys.Control))
            {
                if (MessageBox.Show("Do you want to start a new project? Any unsaved changes will be lost.", "Start new?", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    loadProjectData(defaultProject, false);
                    xnaViewer1.ClearRenderData();
                    filename = "";
                }
                updateTitlebar();
                return true;
            }
            else if (keyData == (Keys.S | Keys.Control))
            {
                saveProject(false);
                updateTitlebar();
                return true;
            }
            else if (keyData == (Keys.S | Keys.Shift | Keys.Control))
            {
                saveProject(true);
                updateTitlebar();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Inverts the image colors into a new bitmap of the same size. The matrix negates R, G and
        /// B and adds 1 through its last row, while alpha is kept. A channel at 0.2 becomes 0.8.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (isProcessing)
                return;

            if (pictureBox1.Image == null)
            {
                return;
            }

            Bitmap newImg = new Bitmap(pictureBox1.Image.Width, pictureBox1.Image.Height);

            // create a color matrix object  
            System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix(
               new float[][] 
      {
         new float[] {-1, 0, 0, 0, 0}, 
         new float[] {0, -1, 0, 0, 0}, 
         new float[] {0, 0, -1, 0, 0}, 
         new float[] {0, 0, 0, 1, 0}, 
         new float[] {1, 1, 1, 0, 1}                                                                    
      });

            // create image attributes  
            using (System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes())
            {
                // set the color matrix attribute  
                attributes.SetColorMatrix(matrix);

                // draw the original image on the new image  
                // using the image attributes  
                using (Graphics g = Graphics.FromImage(newImg))
                {
                    g.DrawImage(pictureBox1.Image, new Rectangle(0, 0,
                      pictureBox1.Image.Width, pictureBox1.Image.Height),
                      0, 0, pictureBox1.Image.Width, pictureBox1.Image.Height,
                      GraphicsUnit.Pixel, attributes);
                }
            }
            pictureBox1.Image = newImg;
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Sets the preview DPI ceiling to the smallest of carveDpi, 100, and the size that keeps
        /// the cut area within a fixed pixel budget, with a floor of 32. Example: a 40×40 in area
        /// is 1600, sqrt(2359296 / 1600) = 38.4, which gives 38, so the maximum is 38 even with
        /// carveDpi at 200. A metric area is converted to square inches first.
        /// </summary>
        private void updatePreviewRes() {
            int max = (int)carveDpi.Value < 100 ? (int)carveDpi.Value : 100;

            float inputCutSizeInches = (float)(workWidth.Value * workHeight.Value);
            if (isMM) {
                //convert cut area to inches
                inputCutSizeInches /= (25.4f * 25.4f);
            }

            //now find max image size to hit the data density
            int largest_size = (int)Math.Sqrt(2359296f / inputCutSizeInches);

            //now find the min of these two densities
            max = max < largest_size ? max : largest_size;
            // The floor of 32 holds even when the pixel budget would allow less, as on very large
            // work areas.
            if (max < 32) {
                max = 32;
            }
            previewDPI.Maximum = max;
        }

        /// <summary>
        /// A carve DPI change can move the preview ceiling, so it is recomputed before the project
        /// is marked unsaved.
        /// </summary>
        private void dpi_ValueChanged(object sender, EventArgs e)
        {
            updatePreviewRes(); 
            IsSaved = false;
        }

        /// <summary>
        /// This is ignored while blockValueChanged is set. Otherwise it refreshes the preview
        /// limit, marks the project unsaved, and, with the aspect lock on, makes the height follow
        /// the width.
        /// </summary>
        private void workWidth_ValueChanged(object sender, EventArgs e)
        {
            if (blockValueChanged)
                return;
            updatePreviewRes();
            IsSaved = false;
            if (aspectRatioCheck.Checked)
            {
                updateAspectRatio(true);
            }
        }

        /// <summary>
        /// This mirrors the width handler, except that with the aspect lock on the width follows
        /// the height.
        /// </summary>
        private void workHeight_ValueChanged(object sender, EventArgs e)
        {
            if (blockValueChanged)
                return;
            updatePreviewRes();
            IsSaved = false;
            if (aspectRatioCheck.Checked)
            {
                updateAspectRatio(false);
            }
        }

        /// <summary>
        /// Prompts only when there are unsaved changes and an image is loaded. A Cancel, or a Yes
        /// whose save fails or is cancelled, keeps the window open. Otherwise the form and the
        /// viewer are flagged to stop their processing before closing goes ahead.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            if (!IsSaved && pictureBox1.Image != null)
            {
                DialogResult res = MessageBox.Show("This project has not been saved since your last change. Would you like to save before closing?", "Save before closing?", MessageBoxButtons.YesNoCancel);
                if (res == DialogResult.Cancel) {
                    e.Cancel = true;
                    base.OnClosing(e);
                    return;
                }
                else if (res == DialogResult.Yes)
                {
                    bool saved = saveProject(false);
                    if (!saved)
                    {
                        e.Cancel = true;
                        base.OnClosing(e);
                        return;
                    }
                }
            }
            stopProcessing = true;
            xnaViewer1.stopProcessing = true;
            base.OnClosing(e);
        }

        /// <summary>
        /// Changing any of these fields only marks the project unsaved.
        /// </summary>
        private void carveDepth_ValueChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void rapidsHeight_ValueChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void previewDPI_ValueChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void hogMargin_ValueChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        /// <summary>
        /// Selects the text when the field gains focus, so typing replaces the current value.
        /// </summary>
        private void numericUpDown_Enter(object sender, EventArgs e)
        {
            var control = (NumericUpDown)sender;
            control.Select(0, control.ToString().Length);
        }

        /// <summary>
        /// Refreshes the displayed G-code text when this field changes.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            updateGCodeText();
        }

        /// <summary>
        /// Checking or unchecking the box recomputes the height from the current width.
        /// </summary>
        private void aspectRatioCheck_CheckedChanged(object sender, EventArgs e)
        {
            updateAspectRatio(true);
        }

        /// <summary>
        /// With lockX true the width is kept and height = width / (image width / image height).
        /// With lockX false, width = height × ratio. Example: a 400×200 image has ratio 2, so a
        /// width of 10 gives a height of 5. The result is clamped to the field's range, and the
        /// handlers are muted so the derived field does not trigger the reverse calculation or its
        /// own preview refresh.
        /// </summary>
        private void updateAspectRatio(bool lockX) {
            if (pictureBox1.Image == null) {
                return;
            }
            float ratio = 1.0f * pictureBox1.Image.Width / pictureBox1.Image.Height;
            blockValueChanged = true;
            if (lockX)
            {
                decimal newVal = workWidth.Value / (decimal)ratio;
                if (newVal < workHeight.Minimum)
                {
                    newVal = workHeight.Minimum;
                }
                else if (newVal > workHeight.Maximum)
                {
                    newVal = workHeight.Maximum;
                }
                workHeight.Value = newVal;
            }
            else
            {
                decimal newVal = workHeight.Value * (decimal)ratio;
                if (newVal < workWidth.Minimum)
                {
                    newVal = workWidth.Minimum;
                }
                else if (newVal > workWidth.Maximum)
                {
                    newVal = workWidth.Maximum;
                }
                workWidth.Value = newVal;
            }
            blockValueChanged = false;
        }
    }
}
