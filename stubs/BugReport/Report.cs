// Stand-in for the maker's error-report library, which is not to be had: a report is written to
// standard error instead of being sent to the maker's reporting server.
namespace BugReport
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class Report
    {
        /// <summary>
        /// Writes one error report.
        /// </summary>
        public Report(string app, string version, string user, string location, Exception ex, bool proxy)
        {
            Console.Error.WriteLine("Error report: {0} {1}, user {2}, at {3}: {4}: {5}", app, version, user, location,
                                    ex == null ? "" : ex.GetType().FullName, ex == null ? "" : ex.Message);
        }

        /// <summary>
        /// Asks for a feedback message and writes it when Send is pressed.
        /// </summary>
        public Report(string app, string version, string user, bool proxy)
        {
            var form = new Form();
            var txtFeedback = new TextBox();
            var btnSend = new Button();
            txtFeedback.Multiline = true;
            txtFeedback.Name = "txtFeedback";
            txtFeedback.SetBounds(12, 12, 360, 150);
            btnSend.Name = "btnSend";
            btnSend.Text = "Send";
            btnSend.SetBounds(297, 170, 75, 23);
            btnSend.Click += delegate
            {
                Console.Error.WriteLine("Feedback: {0} {1}, user {2}: {3}", app, version, user, txtFeedback.Text);
                form.Close();
            };
            form.Text = "Feedback";
            form.ClientSize = new Size(384, 205);
            form.Controls.AddRange(new Control[] {txtFeedback, btnSend});
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.ShowDialog();
        }
    }
}
