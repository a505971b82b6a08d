/*
 * Logging.Log passes an exception, with its location, the version, the login and the proxy flag,
 * to a Report from the BugReport library. Update checks the server for a newer client when it is
 * constructed. It fetches the update document and compares the latest version there with
 * Settings.Version. If the server version is newer, it offers to open the download address and
 * then exit. The outcome is kept in status, which CheckUpdate returns and Latest uses to confirm
 * an up-to-date install.
 */
namespace QualaRix
{
    using BugReport;
    using System;

    public static class Logging
    {
        public static void Log(string location, Exception ex)
        {
            // The Report instance is not stored; only its construction is used.
            new Report("dtc", Settings.Version, Settings.Login, location, ex, Settings.Proxy);
        }
    }
}

namespace QualaRix
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    public class Update
    {
        private bool status;

        public Update()
        {
            // This call sits outside the try, so anything it throws reaches the code that creates
            // Update.
            MyWebRequest.makeWebRequest(true, false, Settings.Update, null);
            try
            {
                var latestVersionNode = MyWebRequest.doc.SelectSingleNode("response/dtc/latestversion");
                var releaseNotesNode = MyWebRequest.doc.SelectSingleNode("response/dtc/releasenotes");
                var downloadUrlNode = MyWebRequest.doc.SelectSingleNode("response/dtc/downloadurl");
                // Versions compare part by part, so 1.10 is newer than 1.9.
                var latestVersion = new Version(latestVersionNode.InnerText);
                var currentVersion = new Version(Settings.Version);
                string text;
                // Example: server version 1.5 against current 1.4.2 compares as newer (minor 5 >
                // 4), so this text is shown.
                text = "There is an update available (version " + latestVersionNode.InnerText + ")." + Environment.NewLine + "Info:" +
                       Environment.NewLine + Environment.NewLine + releaseNotesNode.InnerText + Environment.NewLine +
                       Environment.NewLine + "Do you want to download and install it now?";
                if (latestVersion > currentVersion)
                {
                    status = false;
                    if (MessageBox.Show(text, "Update...", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) ==
                        DialogResult.Yes)
                    {
                        Uri downloadUri;
                        // Only an absolute http or https address is opened; otherwise the app
                        // keeps running with status false.
                        if (Uri.TryCreate(downloadUrlNode.InnerText, UriKind.Absolute, out downloadUri) &&
                            (downloadUri.Scheme == Uri.UriSchemeHttps || downloadUri.Scheme == Uri.UriSchemeHttp))
                        {
                            Process.Start(downloadUri.AbsoluteUri);
                            // The process ends with code 0 as soon as the download address has
                            // been opened.
                            Environment.Exit(0);
                        }
                    }
                }
                else
                {
                    // status becomes true only here, when the server version is not newer.
                    status = true;
                }
            }
            catch (Exception ex)
            {
                // A failed check leaves status false, so Latest() is silent; only a problem other
                // than the connection is logged.
                if (!Settings.ConnectionProblem)
                {
                    Logging.Log("Update.cs update", ex);
                }
            }
        }

        public void Latest()
        {
            if (status)
            {
                MessageBox.Show("You have the latest version.", "No updates found...");
            }
        }

        public bool CheckUpdate()
        {
            return status;
        }
    }
}
