namespace QualaRix.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;
    using NUnit.Framework;

    /// <summary>
    /// Drives the program's windows the way a user does. Each modal window that opens (message box,
    /// input box, file dialog, Box, ...) is handed to the next queued answer, in the order they
    /// open; one that nothing waits for is closed and fails the test at Done.
    /// </summary>
    public static class Ui
    {
        private static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        private static readonly List<Form> seen = new List<Form>();
        private static int unexpected;
        private static Timer timer;

        /// <summary>
        /// The texts of the message boxes shown, in order.
        /// </summary>
        public static readonly List<string> Said = new List<string>();

        public static void Start()
        {
            answers.Clear();
            seen.Clear();
            Said.Clear();
            unexpected = 0;
            if (timer == null)
            {
                timer = new Timer {Interval = 50};
                timer.Tick += Tick;
                timer.Start();
            }
        }

        private static void Tick(object sender, EventArgs e)
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (!form.Modal || !form.Visible || seen.Contains(form))
                {
                    continue;
                }
                seen.Add(form);
                var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Said.Add((string)text.GetValue(form));
                }
                Action<Form> answer;
                if (answers.Count > 0)
                {
                    answer = answers.Dequeue();
                }
                else
                {
                    unexpected++;
                    answer = f => f.Close();
                }
                // Run from the window's own message loop, so that a window the answer opens is
                // answered in its turn.
                form.BeginInvoke(answer, form);
            }
        }

        public static void Then<T>(Action<T> act) where T : Form
        {
            answers.Enqueue(f => act((T)f));
        }

        /// <summary>
        /// Presses a message box's button.
        /// </summary>
        public static void Press(string button)
        {
            answers.Enqueue(f => ((Button)Find(f, c => c is Button && c.Text.Replace("&", "") == button)).PerformClick());
        }

        /// <summary>
        /// Types into an input box and presses OK, or the button named.
        /// </summary>
        public static void Input(string text, string button = "OK")
        {
            answers.Enqueue(f =>
            {
                Find(f, c => c is TextBox).Text = text;
                ((Button)Find(f, c => c is Button && c.Text == button)).PerformClick();
            });
        }

        /// <summary>
        /// Picks a file in an open-file dialog.
        /// </summary>
        public static void OpenFile(string path)
        {
            answers.Enqueue(f =>
            {
                Find(f, c => c is ComboBox && ((ComboBox)c).DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                ((Button)Find(f, c => c is Button && c.Text == "Open")).PerformClick();
            });
        }

        /// <summary>
        /// Lets the windows work until every queued answer is used, and fails on a window that
        /// nothing waited for.
        /// </summary>
        public static void Done()
        {
            var until = DateTime.Now.AddSeconds(10);
            while (answers.Count > 0 && DateTime.Now < until)
            {
                Application.DoEvents();
            }
            Application.DoEvents();
            Assert.AreEqual(0, answers.Count, "windows that did not open");
            Assert.AreEqual(0, unexpected, "windows that nothing waited for: " + string.Join(" | ", Said));
        }

        private static Control Find(Control parent, Predicate<Control> match)
        {
            foreach (Control c in parent.Controls)
            {
                if (match(c))
                {
                    return c;
                }
                var found = Find(c, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static T Get<T>(Control form, string name) where T : Control
        {
            var found = form.Controls.Find(name, true);
            Assert.AreEqual(1, found.Length, name);
            return (T)found[0];
        }

        public static void Click(Control form, string button)
        {
            Get<Button>(form, button).PerformClick();
            Application.DoEvents();
        }

        public static void Type(Control form, string box, string text)
        {
            Get<Control>(form, box).Text = text;
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks a check box, which toggles it and raises its Click.
        /// </summary>
        public static void Check(Control form, string box)
        {
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Get<CheckBox>(form, box), new object[] {EventArgs.Empty});
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks a menu item of the form's main menu, found by name.
        /// </summary>
        public static void Menu(Form form, string name)
        {
            MenuItem(form, name).PerformClick();
            Application.DoEvents();
        }

        public static ToolStripItem MenuItem(Form form, string name)
        {
            var item = Find(form.MainMenuStrip.Items, name);
            Assert.IsNotNull(item, name);
            return item;
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                var found = item.Name == name ? item : item is ToolStripMenuItem ? Find(((ToolStripMenuItem)item).DropDownItems, name) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Types a value into a grid cell and moves on, as a user does.
        /// </summary>
        public static void TypeCell(DataGridView grid, int row, int column, string value)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = value;
            grid.EndEdit();
            Application.DoEvents();
        }
    }
}
