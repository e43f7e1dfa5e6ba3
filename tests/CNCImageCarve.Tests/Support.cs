/*
 * Shared test support: R reaches private fields, properties and methods by reflection, Ui pumps
 * the message loop and answers modal dialogs from a timer, and FormTest gives each test its own
 * temporary working and config folder with invariant culture. FormTest also opens Form1 windows,
 * builds pictures, drives controls and waits for background work. Dispose closes every open form
 * and deletes the folder. Parallel test runs are turned off because the current directory,
 * culture, environment variable and open forms are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CNCHelper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CNCImageCarve.Tests
{
    /// <summary>Reaches private members by name.</summary>
    static class R
    {
        /// <summary>
        /// Instance and static, public and non-public, so a private member of any kind is found.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Walks up the base types because a private member declared in a base class is not
        /// returned for a derived type; a field wins over a property of the same name at each
        /// level.
        /// </summary>
        static MemberInfo Member(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, All) ?? t.GetProperty(name, All);
                if (m != null) return m;
            }
            throw new MissingMemberException(name);
        }

        public static T Get<T>(object o, string name)
        {
            MemberInfo m = Member(o.GetType(), name);
            return (T)(m is FieldInfo ? ((FieldInfo)m).GetValue(o) : ((PropertyInfo)m).GetValue(o));
        }

        public static void Set(object o, string name, object v)
        {
            MemberInfo m = Member(o.GetType(), name);
            if (m is FieldInfo) ((FieldInfo)m).SetValue(o, v); else ((PropertyInfo)m).SetValue(o, v);
        }

        /// <summary>Calls a method; values of ref parameters come back in args.</summary>
        public static object Call(object o, string name, params object[] args)
        {
            // DeclaredOnly with a walk from the most derived type means an override is found
            // before the base method it replaces.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != name || ps.Length != args.Length) continue;
                    // A method is skipped when a non-null argument does not fit its parameter
                    // type; null arguments and ref parameters match anything, so the first method
                    // with the right name and count that passes this check is called.
                    if (ps.Where((p, i) => args[i] != null && !p.ParameterType.IsByRef && !p.ParameterType.IsInstanceOfType(args[i])).Any()) continue;
                    // The target's own exception is rethrown so a test sees it rather than the
                    // reflection wrapper.
                    try { return m.Invoke(o, args); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                }
            throw new MissingMethodException(name);
        }
    }

    /// <summary>Message loop helpers and a watcher that answers modal dialogs.</summary>
    static class Ui
    {
        /// <summary>
        /// The default of 60000 ms means one minute; past it the test fails with "timed out".
        /// </summary>
        public static void Pump(Func<bool> until, int ms = 60000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!until())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(2);
            }
            // A few more rounds let work posted by what just finished run before the caller checks
            // results.
            for (int i = 0; i < 5; i++) { Application.DoEvents(); Thread.Sleep(2); }
        }

        /// <summary>
        /// Yields every descendant depth first, parent before children, but not c itself.
        /// </summary>
        static IEnumerable<Control> Tree(Control c)
        {
            foreach (Control k in c.Controls)
            {
                yield return k;
                foreach (Control x in Tree(k)) yield return x;
            }
        }

        /// <summary>
        /// Runs act, answering its modal dialogs in order: a message box by the button with that
        /// text, a file dialog with that path, another form "item|button" by choosing item in its
        /// list and clicking button; more dialogs are cancelled. Returns their texts.
        /// </summary>
        public static List<string> Answer(Action act, params string[] answers)
        {
            List<string> seen = new List<string>();
            Queue<string> queue = new Queue<string>(answers);
            // A dialog stays open over several ticks until its posted click runs, so done makes
            // each one handled only once.
            HashSet<Form> done = new HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside a modal
            // dialog's own message loop while act is blocked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || done.Contains(f)) continue;
                    done.Add(f);
                    // Message box forms keep their text in this private field; any other form is
                    // recorded as its type name and title joined by a colon.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    seen.Add(text != null ? (string)text.GetValue(f) : f.GetType().Name + ":" + f.Text);
                    // Once the answers run out a is null and the dialog keeps the default of
                    // Cancel and Close.
                    string a = queue.Count > 0 ? queue.Dequeue() : null;
                    FieldInfo owner = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                    Action click = () => { f.DialogResult = DialogResult.Cancel; f.Close(); };
                    // A form whose private owner field holds a FileDialog gets the answer typed as
                    // its file name, then its open or save button clicked.
                    if (a != null && owner != null && owner.GetValue(f) is FileDialog)
                    {
                        object fd = owner.GetValue(f);
                        R.Get<ComboBox>(fd, "fileNameComboBox").Text = a;
                        click = () => R.Get<Button>(fd, "openSaveButton").PerformClick();
                    }
                    else if (a != null)
                    {
                        // "b|OK" selects item "b" in the first list box and clicks OK; "OK" alone
                        // only clicks OK. An item not in the list gives index -1.
                        string[] parts = a.Split('|');
                        ListBox list = Tree(f).OfType<ListBox>().FirstOrDefault();
                        if (parts.Length > 1 && parts[0].Length > 0 && list != null)
                            list.SelectedIndex = list.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(parts[0]);
                        // The button is matched by exact text; with no match the dialog is
                        // cancelled and the unused answer noted.
                        Button b = Tree(f).OfType<Button>().FirstOrDefault(x => x.Text == parts[parts.Length - 1]);
                        if (b != null) click = () => b.PerformClick();
                        else seen[seen.Count - 1] += " (not answered: " + a + ")";
                    }
                    // Posted, so this tick returns first and dialogs opened by the click are answered too.
                    f.BeginInvoke(click);
                }
            };
            timer.Start();
            // The timer stops even when act throws, so it cannot answer dialogs from later tests.
            try { act(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }
    }

    /// <summary>Form1 windows in a fresh temporary current and config folder.</summary>
    public abstract class FormTest : IDisposable
    {
        protected readonly string Dir;
        /// <summary>
        /// Captured at field initialisation, before the constructor changes the current directory,
        /// and put back in Dispose.
        /// </summary>
        readonly string oldDir = Environment.CurrentDirectory;

        protected FormTest()
        {
            Dir = Path.Combine(Path.GetTempPath(), "cnct-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
            // Both the default and the current thread culture are set, so numbers print and parse
            // with a '.' decimal point.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Dir, "cfg"));
            // Mono's file dialogs open in the last folder used, a deleted test folder by now.
            Type mwf = typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig");
            // MWFConfig exists only in Mono's Windows Forms; elsewhere it is null and this step is
            // skipped.
            if (mwf != null) mwf.GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", Dir });
        }

        protected Form1 Open(params string[] args)
        {
            Form1 f = null;
            // Reading Handle creates the window before Show; any dialog raised during startup is
            // cancelled and fails the test.
            Assert.Empty(Ui.Answer(() => { f = new Form1(args); IntPtr h = f.Handle; f.Show(); Application.DoEvents(); }));
            return f;
        }

        protected static T C<T>(Form1 f, string name) { return R.Get<T>(f, name); }

        /// <summary>Sets the bit radius in pixels, as calculateBitParameters would.</summary>
        protected static void Radius(Form1 f, int r)
        {
            // Both axes get r and the squared fields r * r, for example 3 and 9.
            foreach (string n in new[] { "bitRadiusX", "bitRadiusY" }) R.Set(f, n, r);
            foreach (string n in new[] { "bitRadXSq", "bitRadYSq" }) R.Set(f, n, r * r);
        }

        protected static Image Pic(Form1 f) { return R.Get<PictureBox>(f, "pictureBox1").Image; }
        protected static NumericUpDown Num(Form1 f, string name) { return R.Get<NumericUpDown>(f, name); }

        /// <summary>Clicks a button or menu item of the form.</summary>
        protected static void Click(Form1 f, string name)
        {
            object c = R.Get<object>(f, name);
            // Anything that is not a Button is treated as a ToolStripItem.
            if (c is Button) ((Button)c).PerformClick(); else ((ToolStripItem)c).PerformClick();
        }

        /// <summary>A PNG of w x h pixels in Dir, coloured by px(x, y).</summary>
        protected string Png(string name, int w, int h, Func<int, int, Color> px)
        {
            string path = Path.Combine(Dir, name);
            using (Bitmap b = new Bitmap(w, h))
            {
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                        b.SetPixel(x, y, px(x, y));
                b.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        protected string Gradient()
        {
            // Red rises by 6 per column and green by 6 per row, from 0 to 234 over 40 pixels, so
            // every pixel differs.
            return Png("gradient.png", 40, 40, (x, y) => Color.FromArgb(255, x * 6, y * 6, 128));
        }

        protected void Drop(Form1 f, string path)
        {
            // Calls the protected OnDragDrop directly with one dropped file path; key state and
            // coordinates are zero.
            R.Call(f, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        /// <summary>A form holding a picture, set for a small fast job: 2 x 2 in, depth 0.25, 50 dpi.</summary>
        protected Form1 Small(string picture = null)
        {
            // The picture is dropped first, then the job size, depth, heights and resolutions are
            // set.
            Form1 f = Open();
            Drop(f, picture ?? Gradient());
            Num(f, "workWidth").Value = 2;
            Num(f, "workHeight").Value = 2;
            Num(f, "carveDepth").Value = 0.25m;
            Num(f, "rapidsHeight").Value = 0.2m;
            Num(f, "carveDpi").Value = 50;
            Num(f, "previewDPI").Value = 32;
            return f;
        }

        /// <summary>Clicks a button and waits for the background thread it starts.</summary>
        protected void ClickAndWait(Form1 f, string button)
        {
            Click(f, button);
            // The thread is read after the click, so it is the one the click started.
            Thread t = C<Thread>(f, "bgThread");
            Ui.Pump(() => !t.IsAlive);
        }

        protected static BitData Bit(Units u, BitType type, float diameter)
        {
            // Fields not given here keep their default values.
            return new BitData { units = u, bitType = type, diameter = diameter };
        }

        public void Dispose()
        {
            // The list is copied first because disposing a form removes it from OpenForms; each
            // Form1 is marked saved and has stopProcessing set before disposal.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f is Form1) { ((Form1)f).IsSaved = true; ((Form1)f).stopProcessing = true; }
                f.Dispose();
            }
            Application.DoEvents();
            Environment.CurrentDirectory = oldDir;
            // A failed delete is ignored so cleanup never fails the test.
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }
    }
}
