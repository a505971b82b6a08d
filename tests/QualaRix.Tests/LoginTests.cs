/*
 * Tests the login window. A good login shows the main window with the account name and writes a
 * settings file. That file keeps the user name but not the plain password, and the next start
 * reads it back. A failed login leaves the window open and writes nothing. Change login from the
 * main menu shows an empty login window and opens the other account.
 */
namespace QualaRix.Tests
{
    using System.IO;
    using System.Windows.Forms;
    using NUnit.Framework;

    [TestFixture]
    public class LoginTests : Session
    {
        private static void Fill(Login login, string user, string password)
        {
            Ui.Type(login, "txtLogin", user);
            Ui.Type(login, "txtPass", password);
        }

        /// <summary>
        /// Closes the main window that a good login opens, after noting the account it shows.
        /// </summary>
        private static string[] MainWindowShowsName()
        {
            var shown = new string[1];
            // Registered before the click, because btnLogin_Click shows the main window with
            // ShowDialog and does not return until it closes.
            Ui.Then<QualaRixMain>(main =>
            {
                shown[0] = Ui.Get<Label>(main, "lblName").Text;
                main.Close();
            });
            return shown;
        }

        [Test]
        public void LoginStoresTheSettingsWithTheSecretPasswordForTheNextStart()
        {
            var login = new Login(false);
            login.Show();
            Fill(login, "demo", "demo123");
            Ui.Type(login, "txtOrigin", "Shop");
            Ui.Type(login, "txtCountryCode", "31");
            var shown = MainWindowShowsName();
            Ui.Click(login, "btnLogin");
            Ui.Done();
            Assert.AreEqual("demo", shown[0]);
            // Once the main window closes, btnLogin_Click closes the login form, so it is either
            // disposed or at least hidden.
            Assert.IsTrue(login.IsDisposed || !login.Visible);
            var stored = File.ReadAllText(Settings.Map + Settings.FileNameLogin);
            StringAssert.Contains("<Login>demo</Login>", stored);
            // The password is stored only in encrypted form.
            StringAssert.DoesNotContain("demo123", stored);

            // Clearing the in-memory Settings means the next window's values can only come from
            // the file.
            Settings.reset();
            var next = new Login(false);
            Assert.AreEqual("demo", Ui.Get<TextBox>(next, "txtLogin").Text);
            Assert.AreEqual("demo123", Ui.Get<TextBox>(next, "txtPass").Text);
            Assert.AreEqual("Shop", Ui.Get<TextBox>(next, "txtOrigin").Text);
            Assert.AreEqual("31", Ui.Get<TextBox>(next, "txtCountryCode").Text);
        }

        [Test]
        public void FailedLoginKeepsTheWindowOpen()
        {
            var login = new Login(false);
            login.Show();
            Fill(login, "demo", "wrong");
            Ui.Press("OK");
            Ui.Click(login, "btnLogin");
            // An empty user name with the right password also fails.
            Fill(login, "", "demo123");
            Ui.Press("OK");
            Ui.Click(login, "btnLogin");
            Ui.Done();
            CollectionAssert.AreEqual(new[] {"(!) Login failed.", "(!) Login failed."}, Ui.Said);
            Assert.IsTrue(login.Visible);
            // A failed login never reaches saveSettings, so the emptied settings folder stays
            // without a file.
            Assert.IsFalse(File.Exists(Settings.Map + Settings.FileNameLogin));
        }

        [Test]
        public void ChangeLoginStartsEmptyAndOpensTheOtherAccount()
        {
            var main = OpenMain();
            var fields = new string[2];
            Ui.Then<Login>(login =>
            {
                fields[0] = Ui.Get<TextBox>(login, "txtLogin").Text;
                fields[1] = Ui.Get<TextBox>(login, "txtPass").Text;
                Fill(login, "other", "other123");
                Ui.Click(login, "btnLogin");
            });
            var shown = MainWindowShowsName();
            Ui.Menu(main, "changeLoginToolStripMenuItem");
            Ui.Done();
            // The new login window starts from reset settings, so both fields are empty.
            CollectionAssert.AreEqual(new[] {"", ""}, fields);
            Assert.AreEqual("other", shown[0]);
            // The main window that offered change login is gone after the other account's window
            // closes.
            Assert.IsTrue(main.IsDisposed);
        }
    }
}
