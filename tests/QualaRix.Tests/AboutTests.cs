/*
 * Tests the About window and the update check it triggers. The first test opens About from the
 * main menu, reads the version label and presses the update button. The second test points the
 * check at a local HttpListener that serves one XML reply naming a chosen latest version. It does
 * this by swapping the private static Settings.serverUrlSecure field through reflection and
 * restoring it afterwards.
 */
namespace QualaRix.Tests
{
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using NUnit.Framework;

    [TestFixture]
    public class AboutTests : Session
    {
        [Test]
        public void AboutShowsTheVersionAndFindsItIsTheLatest()
        {
            var main = OpenMain();
            Ui.Menu(main, "aboutToolStripMenuItem1");
            var about = Application.OpenForms["About"];
            Assert.AreEqual("Version 1.0.0", Ui.Get<Label>(about, "lblVersion").Text);
            // The answer is set up before the click that raises the message box, and Ui.Said then
            // holds its text.
            Ui.Press("OK");
            Ui.Click(about, "btnUpdate");
            Ui.Done();
            CollectionAssert.AreEqual(new[] {"You have the latest version."}, Ui.Said);
        }

        /// <summary>
        /// Runs the update check, at the start as at About, against a gateway that serves this
        /// latest version.
        /// </summary>
        private static void CheckWhenTheLatestIs(string version)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:8091/scripts/");
            listener.Start();
            // BeginGetContext serves exactly one request, on a thread-pool thread, so each call of
            // this helper supports one update check.
            listener.BeginGetContext(request =>
            {
                var context = listener.EndGetContext(request);
                var data = Encoding.UTF8.GetBytes("<response><dtc><latestversion>" + version +
                                                  "</latestversion><releasenotes>Fixes.</releasenotes>" +
                                                  "<downloadurl>http://127.0.0.1/setup.exe</downloadurl></dtc></response>");
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }, null);
            // Reflection depends on this exact private field name; if it is renamed, GetField
            // returns null and the test throws here.
            var server = typeof(Settings).GetField("serverUrlSecure", BindingFlags.NonPublic | BindingFlags.Static);
            var gateway = server.GetValue(null);
            server.SetValue(null, "http://127.0.0.1:8091/scripts/");
            try
            {
                new Update().Latest();
                Ui.Done();
            }
            finally
            {
                // Restored in finally so that later tests reach the usual gateway even when the
                // check throws.
                server.SetValue(null, gateway);
                listener.Close();
            }
        }

        [Test]
        public void UpdateIsOfferedOnlyForANewerVersionComparedPartByPart()
        {
            Ui.Press("No");
            // Compared part by part, the third part 10 is above 0, so 1.0.10 is newer than 1.0.0
            // and the update is offered.
            CheckWhenTheLatestIs("1.0.10");
            StringAssert.StartsWith("There is an update available (version 1.0.10).", Ui.Said[0]);
            // Closed whatever it says, so that an offer of this older version fails below.
            Ui.Then<Form>(box => box.Close());
            // The first part 0 is below 1, so 0.10.10 is older despite its larger later parts, and
            // no update is offered.
            CheckWhenTheLatestIs("0.10.10");
            Assert.AreEqual("You have the latest version.", Ui.Said[1]);
        }
    }
}
