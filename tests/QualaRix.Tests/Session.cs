/*
 * Base class for the window tests. Before each test it deletes and recreates the settings folder,
 * so no stored login or group carries over. It then resets Settings to the demo account and starts
 * Ui. After each test it restores the culture and disposes every open form. OpenMain and the group
 * helpers give tests a shown main window and saved phone-book files.
 */
namespace QualaRix.Tests
{
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using NUnit.Framework;

    /// <summary>
    /// Each test starts with an empty settings folder and the stand-in gateway's "demo" account
    /// set as the login window sets it.
    /// </summary>
    public abstract class Session
    {
        /// <summary>
        /// Captured when the fixture is built, so a test that changes the culture gets the original
        /// back in teardown.
        /// </summary>
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        [SetUp]
        public void StartSession()
        {
            if (Directory.Exists(Settings.Map))
            {
                Directory.Delete(Settings.Map, true);
            }
            Directory.CreateDirectory(Settings.Map);
            Settings.reset();
            Settings.Login = "demo";
            Settings.Pass = "demo123";
            Ui.Start();
        }

        [TearDown]
        public void CloseWindows()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            // OpenForms is copied first because disposing a form removes it from that collection
            // during the loop.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                form.Dispose();
            }
            // Processes the messages the disposals leave before the next test starts.
            Application.DoEvents();
        }

        protected static QualaRixMain OpenMain()
        {
            var main = new QualaRixMain();
            main.Show();
            // Lets the new window handle its pending messages before a test types into it.
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// Writes a saved phone-book group of name and number pairs.
        /// </summary>
        protected static void WriteGroup(string group, params string[] namesAndNumbers)
        {
            var xml = "<NewDataSet>";
            // Reads names and numbers as pairs; an odd count reads past the end and throws. The
            // values go in as raw text, so they must not hold XML markup characters.
            for (var i = 0; i < namesAndNumbers.Length; i += 2)
            {
                xml += "<Telephone><Name>" + namesAndNumbers[i] + "</Name><Number>" + namesAndNumbers[i + 1] +
                       "</Number></Telephone>";
            }
            File.WriteAllText(GroupFile(group), xml + "</NewDataSet>");
        }

        protected static string GroupFile(string group)
        {
            // A group lives in the settings folder as the phone-book prefix, the group name and
            // ".xml".
            return Settings.Map + Settings.FileNameTelephonebook + group + ".xml";
        }
    }
}
