// Stand-in for AutoUpdater.NET (no registry serves it): a small working update check. Start
// reads the feed in the background and asks the user only when it names a newer version; a feed
// that can't be fetched or read is passed over in silence.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static bool LetUserSelectRemindLater;

        public static void Start(string appCast)
        {
            SynchronizationContext ui = SynchronizationContext.Current;
            Version current = (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName().Version;
            Thread thread = new Thread(() => Check(appCast, current, ui));
            thread.IsBackground = true;
            thread.Start();
        }

        private static void Check(string appCast, Version current, SynchronizationContext ui)
        {
            Version version;
            string download;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(appCast);
                request.Timeout = 15000;
                XmlDocument feed = new XmlDocument();
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    feed.Load(stream);
                }
                version = new Version(feed.SelectSingleNode("//item/version").InnerText.Trim());
                download = feed.SelectSingleNode("//item/url").InnerText.Trim();
            }
            catch (Exception)
            {
                return;
            }
            if (version <= current)
                return;
            SendOrPostCallback ask = state => Ask(version, current, download);
            if (ui != null)
                ui.Post(ask, null);
            else
                ask(null);
        }

        private static void Ask(Version version, Version current, string download)
        {
            string text = "Version " + version + " is available; you have version " + current + ".\n\nOpen the download now?";
            // In this stub the flag only adds a line of text; in AutoUpdater.NET it lets the user
            // choose when to be reminded.
            if (LetUserSelectRemindLater)
                text += "\n(No reminds you at the next start.)";
            if (MessageBox.Show(text, "Update Available", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    // The link is only handed to the shell, whereas AutoUpdater.NET downloads the
                    // update itself and runs it.
                    Process.Start(download);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("The download could not be opened:\n" + ex.Message);
                }
            }
        }
    }
}
