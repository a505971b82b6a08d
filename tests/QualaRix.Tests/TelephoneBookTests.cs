/*
 * Drives the phone book window and the main window through Ui as a user would: typing into grid
 * cells, clicking buttons and picking groups. It then checks the grid, the combo boxes and the
 * group files, read back as XML by Saved. Ui.Press, Ui.Input and Ui.OpenFile only queue answers,
 * so each test queues them before the click that opens the modal windows, in the order those
 * windows appear. Ui.Done then fails the test if an answer went unused or a window had no answer.
 */
namespace QualaRix.Tests
{
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using NUnit.Framework;

    [TestFixture]
    public class TelephoneBookTests : Session
    {
        /// <summary>
        /// Set by OpenBook, or directly by tests that only need the main window; book and grid stay
        /// unset in those tests.
        /// </summary>
        private QualaRixMain main;
        private TelephoneBook book;
        private DataGridView grid;

        /// <summary>
        /// The phone book is looked up by form name in Application.OpenForms after the click, so it
        /// must already be open when btnNumbers returns.
        /// </summary>
        private void OpenBook()
        {
            main = OpenMain();
            Ui.Click(main, "btnNumbers");
            book = (TelephoneBook)Application.OpenForms["TelephoneBook"];
            grid = Ui.Get<DataGridView>(book, "dataGridViewQualarix");
        }

        /// <summary>
        /// The group name is queued before btnNew so the input box it opens is answered. The tests
        /// then expect the first letter capitalised, as "friends" becomes "Friends".
        /// </summary>
        private void OpenBookWithNewGroup(string group)
        {
            OpenBook();
            Ui.Input(group);
            Ui.Click(book, "btnNew");
            Ui.Done();
        }

        private void PickGroup(string group)
        {
            Ui.Get<ComboBox>(book, "cmbGroup").SelectedItem = group;
            // Lets pending window messages run before the test reads the grid.
            Application.DoEvents();
        }

        /// <summary>
        /// Collects the text of every element of that name under any Telephone element, in file
        /// order. It returns an empty array when there are none, but Load throws if the group file
        /// does not exist.
        /// </summary>
        private static string[] Saved(string group, string field)
        {
            var doc = new XmlDocument();
            doc.Load(GroupFile(group));
            var nodes = doc.SelectNodes("//Telephone/" + field);
            var list = new string[nodes.Count];
            for (var i = 0; i < list.Length; i++)
            {
                list[i] = nodes[i].InnerText;
            }
            return list;
        }

        [Test]
        public void TypedNationalNumberBecomesInternationalWithNoName()
        {
            OpenBookWithNewGroup("friends");
            // The leading 0 becomes 32 ("0470123456" gives "32470123456"), and the empty name cell
            // is filled with "No name".
            Ui.TypeCell(grid, 0, 1, "0470123456");
            Assert.AreEqual("No name", grid.Rows[0].Cells[0].Value);
            Assert.AreEqual("32470123456", grid.Rows[0].Cells[1].Value);
            // Spaces are dropped and 0032 becomes 32, giving "32470999999".
            Ui.TypeCell(grid, 0, 1, "0032 470 99 99 99");
            Assert.AreEqual("32470999999", grid.Rows[0].Cells[1].Value);
        }

        [Test]
        public void NumberTypedTwiceStaysOnce()
        {
            WriteGroup("Friends", "Ann", "32470123456", "Bob", "32470999999");
            OpenBook();
            PickGroup("Friends");
            // Typing Ann's number into Bob's row leaves one entry; the count subtracts one for the
            // grid's empty new-row line.
            Ui.TypeCell(grid, 1, 1, "0470 12 34 56");
            Assert.AreEqual(1, grid.Rows.Count - 1);
            Assert.AreEqual("32470123456", grid.Rows[0].Cells[1].Value);
        }

        [Test]
        public void SaveWritesTheGroupAndTheMainWindowListsIt()
        {
            OpenBookWithNewGroup("friends");
            Ui.TypeCell(grid, 0, 1, "0470123456");
            Ui.Click(book, "btnSave");
            CollectionAssert.AreEqual(new[] {"32470123456"}, Saved("Friends", "Number"));
            // The group's temporary file, named telephonebook_<Group>_temp.xml under Settings.Map,
            // must be gone after saving.
            Assert.IsFalse(File.Exists(Settings.Map + "telephonebook_Friends_temp.xml"));
            Assert.IsTrue(Ui.Get<Panel>(main, "panel1").Visible);
            CollectionAssert.AreEqual(new[] {"Friends"}, Ui.Get<ComboBox>(main, "cmbGroup").Items);
        }

        [Test]
        public void CancelDiscardsTheEdits()
        {
            OpenBookWithNewGroup("friends");
            Ui.TypeCell(grid, 0, 1, "0470123456");
            Ui.Click(book, "btnCancel");
            // The group file still exists after cancelling, or Saved would throw, but it holds no
            // numbers.
            Assert.IsEmpty(Saved("Friends", "Number"));
            Assert.IsFalse(File.Exists(Settings.Map + "telephonebook_Friends_temp.xml"));
            Assert.IsNull(Application.OpenForms["TelephoneBook"]);
        }

        [Test]
        public void DeleteAllRemovesTheGroupAfterConfirming()
        {
            WriteGroup("Friends", "Ann", "32470123456");
            OpenBook();
            PickGroup("Friends");
            // Queued before the click so the confirmation box it raises gets OK.
            Ui.Press("OK");
            Ui.Click(book, "btnDelete");
            Ui.Done();
            Assert.AreEqual("Are you sure?", Ui.Said[0]);
            Assert.IsFalse(File.Exists(GroupFile("Friends")));
            Assert.IsEmpty(Ui.Get<ComboBox>(book, "cmbGroup").Items);
        }

        [Test]
        public void SwitchingGroupsWithUnsavedEditsAsksToSaveThem()
        {
            WriteGroup("Family", "Ann", "32470123456");
            WriteGroup("Work", "Bob", "32470999999");
            OpenBook();
            PickGroup("Family");
            Ui.TypeCell(grid, 0, 0, "Anna");
            // Answers the save prompt raised by the switch, which names the old group in capitals.
            Ui.Press("Yes");
            PickGroup("Work");
            Ui.Done();
            Assert.AreEqual("Save changes to group FAMILY ?", Ui.Said[0]);
            CollectionAssert.AreEqual(new[] {"Anna"}, Saved("Family", "Name"));
            Assert.AreEqual("Bob", grid.Rows[0].Cells[0].Value);
            // A new group asks for the edits of the group shown until then.
            Ui.TypeCell(grid, 0, 0, "Bobby");
            // Two answers in opening order: the new group's name box comes first, then the save
            // prompt for WORK, which lands in Said[1].
            Ui.Input("home");
            Ui.Press("Yes");
            Ui.Click(book, "btnNew");
            Ui.Done();
            Assert.AreEqual("Save changes to group WORK ?", Ui.Said[1]);
            CollectionAssert.AreEqual(new[] {"Bobby"}, Saved("Work", "Name"));
        }

        [Test]
        public void ANewGroupCancelledLeavesTheShownGroupToSave()
        {
            WriteGroup("Family", "Ann", "32470123456");
            OpenBook();
            PickGroup("Family");
            // Cancelling the name box keeps Family shown, so the later save still writes Family.
            Ui.Input("home", "Cancel");
            Ui.Click(book, "btnNew");
            Ui.Done();
            Ui.TypeCell(grid, 0, 0, "Anna");
            Ui.Click(book, "btnSave");
            CollectionAssert.AreEqual(new[] {"Anna"}, Saved("Family", "Name"));
        }

        private static string WriteCsv()
        {
            var path = Path.Combine(Path.GetTempPath(), "qualarix-import.csv");
            // A header, a semicolon row, a comma row and a row with no name. The expected result
            // normalises all three numbers to 32…, and the nameless row takes its raw number as
            // its name.
            File.WriteAllLines(path, new[] {"NUMBER;NAME", "0470111111;Ann", "32470222222,Bob", "0470333333"});
            return path;
        }

        private static void AnswerImport(string group)
        {
            // Answers in the order the windows open: OK to the format notice, the group name, then
            // the file picked in the open dialog.
            Ui.Press("OK");
            Ui.Input(group);
            Ui.OpenFile(WriteCsv());
        }

        private static void AssertImported(string group)
        {
            Ui.Done();
            Assert.AreEqual("(!) Format for CSV-file must be: NUMBER;NAME", Ui.Said[0]);
            // Order-free comparison, since import order is not asserted.
            CollectionAssert.AreEquivalent(new[] {"32470111111", "32470222222", "32470333333"}, Saved(group, "Number"));
            CollectionAssert.AreEquivalent(new[] {"Ann", "Bob", "0470333333"}, Saved(group, "Name"));
        }

        [Test]
        public void ImportCsvFromThePhoneBook()
        {
            OpenBook();
            AnswerImport("clients");
            Ui.Click(book, "btnImport");
            AssertImported("Clients");
        }

        [Test]
        public void ImportCsvFromTheMainMenu()
        {
            main = OpenMain();
            AnswerImport("clients");
            Ui.Menu(main, "importCSVToolStripMenuItem");
            AssertImported("Clients");
        }

        [Test]
        public void PickingAGroupAndANumberFillsTheNumberField()
        {
            WriteGroup("Friends", "Ann", "32470123456", "Bob", "32470999999");
            main = OpenMain();
            var numbers = Ui.Get<ComboBox>(main, "cmbNumbers");
            Ui.Get<ComboBox>(main, "cmbGroup").SelectedItem = "Friends";
            // Each item reads as name, three spaces, then the number prefixed with + inside angle
            // brackets.
            CollectionAssert.AreEqual(new[] {"Ann   <+32470123456>", "Bob   <+32470999999>"}, numbers.Items);
            numbers.SelectedIndex = 1;
            // Selecting the second item puts Bob's bare number, without + or brackets, in
            // txtNumber.
            Assert.AreEqual("32470999999", Ui.Get<TextBox>(main, "txtNumber").Text);
        }

        [Test]
        public void GroupNameWithAnUnderscoreIsListedWhole()
        {
            // "my friends" is stored as "My_friends". The underscore must not split the name,
            // although temporary file names use underscores as separators.
            OpenBookWithNewGroup("my friends");
            Ui.TypeCell(grid, 0, 1, "0470123456");
            Ui.Click(book, "btnSave");
            OpenBook();
            CollectionAssert.AreEqual(new[] {"My_friends"}, Ui.Get<ComboBox>(book, "cmbGroup").Items);
            // Cancelling returns to the main window, whose group list must include the saved group
            // too.
            Ui.Click(book, "btnCancel");
            var group = Ui.Get<ComboBox>(main, "cmbGroup");
            CollectionAssert.AreEqual(new[] {"My_friends"}, group.Items);
            group.SelectedItem = "My_friends";
            CollectionAssert.AreEqual(new[] {"No name   <+32470123456>"}, Ui.Get<ComboBox>(main, "cmbNumbers").Items);
        }
    }
}
