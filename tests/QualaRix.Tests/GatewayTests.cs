/*
 * Tests the main window against the gateway. Each test opens a fresh main window and builds a text
 * made unique by a Guid, so rows from earlier runs never match. Send types a number and a message,
 * clicks Go and returns the response label. Listed opens the Box window from the menu and copies
 * one tab's rows. Credits reads the balance shown in the menu.
 */
namespace QualaRix.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using NUnit.Framework;

    /// <summary>
    /// Sends, lists and balances against the gateway stand-in, whose messages live on between
    /// tests: each test sends texts of its own.
    /// </summary>
    [TestFixture]
    public class GatewayTests : Session
    {
        private QualaRixMain main;
        private string text;

        [SetUp]
        public void Open()
        {
            main = OpenMain();
            // The "N" format gives 32 hex digits without dashes.
            text = "Hello " + Guid.NewGuid().ToString("N");
        }

        private string Send(string number, string message)
        {
            Ui.Type(main, "txtNumber", number);
            Ui.Type(main, "txtMessage", message);
            Ui.Click(main, "btnGo");
            // The label is read straight after the click, so the tests rely on sending being
            // finished when the click returns.
            return Ui.Get<Label>(main, "lblResponse").Text;
        }

        /// <summary>
        /// The rows of a Box tab (0 inbox, 1 outbox, 2 scheduled) as "number message ttsttslng".
        /// </summary>
        private string[] Listed(int tab)
        {
            var rows = new List<string>();
            // The action is registered before the menu opens the Box window. It picks the tab,
            // copies the bound DataTable's rows and closes the window so Done can return.
            Ui.Then<Box>(box =>
            {
                Ui.Get<TabControl>(box, "tabControl1").SelectedIndex = tab;
                var table = Ui.Get<DataGridView>(box, "dataGridViewBox").DataSource as DataTable;
                if (table != null)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // tts and ttslng are joined without a space, so a plain text row ends in
                        // "message " and a voice row with code 11 ends in "message 11".
                        rows.Add(row["number"] + " " + row["message"] + " " + row["tts"] + row["ttslng"]);
                    }
                }
                box.Close();
            });
            Ui.Menu(main, "boxToolStripMenuItem");
            Ui.Done();
            return rows.ToArray();
        }

        private int Credits()
        {
            Ui.Menu(main, "balanceToolStripMenuItem");
            // The menu text reads like "95 credits."; stripping the suffix leaves the number for
            // int.Parse.
            return int.Parse(Ui.MenuItem(main, "toolStripTxtBalance").Text.Replace(" credits.", ""));
        }

        [Test]
        public void SendToATypedNumberIsListedInTheOutbox()
        {
            // The ampersand checks that the text reaches the outbox unchanged.
            Assert.AreEqual("OK: 1 message(s) sent", Send("32470000009", text + " & more"));
            Assert.AreEqual("", Ui.Get<TextBox>(main, "txtMessage").Text);
            CollectionAssert.Contains(Listed(1), "32470000009 " + text + " & more ");
        }

        [Test]
        public void SendToAWholeGroupWithAllOrTheSendToAllBox()
        {
            WriteGroup("Friends", "Ann", "32470000011", "Bob", "32470000012");
            WriteGroup("Family", "Cas", "32470000013");
            // The groups are written after the window was opened, so it is reopened to load them.
            main.Dispose();
            main = OpenMain();
            Ui.Get<ComboBox>(main, "cmbGroup").SelectedItem = "Friends";
            // "all" sends to every member of the selected group: Ann and Bob make 2 messages.
            Assert.AreEqual("OK: 2 message(s) sent", Send("all", text));
            Ui.Check(main, "chkSentAll");
            Assert.AreEqual("Sent To All", Ui.Get<TextBox>(main, "txtNumber").Text);
            Ui.Type(main, "txtMessage", text + " again");
            Ui.Click(main, "btnGo");
            Assert.AreEqual("OK: 2 message(s) sent", Ui.Get<Label>(main, "lblResponse").Text);
            // After sending to all, the box is unticked and the number field emptied.
            Assert.IsFalse(Ui.Get<CheckBox>(main, "chkSentAll").Checked);
            Assert.AreEqual("", Ui.Get<TextBox>(main, "txtNumber").Text);
            // Another group unticks the box, and its text is not sent as a number.
            Ui.Check(main, "chkSentAll");
            Ui.Get<ComboBox>(main, "cmbGroup").SelectedItem = "Family";
            Ui.Type(main, "txtMessage", text + " family");
            Ui.Click(main, "btnGo");
            Assert.AreEqual("Number is required.", Ui.Get<Label>(main, "lblResponse").Text);
            var listed = Listed(1);
            foreach (var number in new[] {"32470000011 ", "32470000012 "})
            {
                CollectionAssert.Contains(listed, number + text + " ");
                CollectionAssert.Contains(listed, number + text + " again ");
            }
        }

        [Test]
        public void SendLaterIsScheduledButNotForAnEarlierTimeToday()
        {
            // Times read the same where the clock shows AM and PM.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Ui.Check(main, "chkSendLater");
            // Midnight today is already past for any run during the day, so the time is refused.
            Ui.Get<DateTimePicker>(main, "dtpTime").Value = DateTime.Today;
            Ui.Press("OK");
            // The label still shows "..." because the send stopped at the message box.
            Assert.AreEqual("...", Send("32470000009", text));
            Ui.Done();
            CollectionAssert.AreEqual(new[] {"(!)Time must be in the future."}, Ui.Said);

            // Moving the date to tomorrow makes midnight lie in the future, with the time left
            // unchanged.
            Ui.Get<DateTimePicker>(main, "dtpDate").Value = DateTime.Today.AddDays(1);
            Ui.Click(main, "btnGo");
            Assert.AreEqual("OK: 1 message(s) scheduled", Ui.Get<Label>(main, "lblResponse").Text);
            CollectionAssert.Contains(Listed(2), "32470000009 " + text + " ");
            // A scheduled message is listed only under tab 2 and not in the outbox.
            CollectionAssert.DoesNotContain(Listed(1), "32470000009 " + text + " ");
        }

        [Test]
        public void NumberIsRequired()
        {
            // A number of only spaces counts as missing.
            Assert.AreEqual("Number is required.", Send(" ", text));
        }

        [Test]
        public void VoiceMessageIsListedWithItsLanguageCode()
        {
            Ui.Check(main, "chkTts");
            var language = Ui.Get<ComboBox>(main, "cmbTtsLng");
            Assert.IsTrue(language.Enabled);
            language.SelectedItem = "French";
            Assert.AreEqual("OK: 1 message(s) sent", Send("32470000009", text));
            // The voice box is unticked after each send.
            Assert.IsFalse(Ui.Get<CheckBox>(main, "chkTts").Checked);
            CollectionAssert.Contains(Listed(1), "32470000009 " + text + " 11");
        }

        [Test]
        public void BalanceShowsTheCreditsLessThoseSpent()
        {
            var before = Credits();
            Assert.AreEqual("OK: 2 message(s) sent", Send("32470000021,32470000022", text));
            // Two numbers with a one-part text cost two credits.
            Assert.AreEqual(before - 2, Credits());
        }

        [Test]
        public void MessageToAnotherAccountsNumberIsInItsInbox()
        {
            Assert.AreEqual("OK: 1 message(s) sent", Send("32470000002", text));
            CollectionAssert.DoesNotContain(Listed(0), "32470000002 " + text + " ");
            // Changing only the static Settings switches the account that Listed reads, and the
            // test takes 32470000002 as the other account's number.
            Settings.Login = "other";
            Settings.Pass = "other123";
            CollectionAssert.Contains(Listed(0), "32470000002 " + text + " ");
        }
    }
}
