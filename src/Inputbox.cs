/*
 * Shows a modal prompt with a text box, OK and Cancel, and optionally a caller-supplied combo box
 * whose selection copies its text into the text box. The text box is a field kept across calls.
 * Both it and the combo are taken out of the form before disposal, so they remain usable
 * afterwards. The edited text comes back through the ref argument, and the button pressed comes
 * back as the result.
 */
namespace QualaRix
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class Inputbox
    {
        /// <summary>
        /// Holds the combo of the current call so the selection handler can read it.
        /// </summary>
        private ComboBox cmbGroupInput;

        public DialogResult InputBox(string title, string promptText, ref string value, ComboBox cmbGroupInput)
        {
            var form = new Form();
            var label = new Label();
            var btnOk = new Button();
            var btnCancel = new Button();
            this.cmbGroupInput = cmbGroupInput;
            if (cmbGroupInput != null)
            {
                cmbGroupInput.Visible = true;
                cmbGroupInput.SetBounds(12, 60, 275, 20);
                cmbGroupInput.DropDownStyle = ComboBoxStyle.DropDownList;
                // The handler is added for this call only and taken off when the dialog closes.
                cmbGroupInput.SelectedIndexChanged += cmbGroupInput_SelectedIndexChanged;
            }

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;
            textBox.MaxLength = 30;
            btnOk.Text = "OK";
            btnCancel.Text = "Cancel";
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            btnOk.SetBounds(228, 82, 75, 23);
            btnCancel.SetBounds(309, 82, 75, 23);
            label.AutoSize = true;
            textBox.Anchor |= AnchorStyles.Right;
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] {label, textBox, btnOk, btnCancel, cmbGroupInput});
            // The width grows to fit the prompt but never goes below 300; e.g. a label ending at x
            // 250 gives 300, and one ending at 350 gives 360.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            // Enter presses OK and Escape presses Cancel.
            form.AcceptButton = btnOk;
            form.CancelButton = btnCancel;
            var result = form.ShowDialog();
            // The text is copied back whatever the result, so the caller gets the edited text even
            // after Cancel.
            value = textBox.Text;
            if (cmbGroupInput != null)
            {
                cmbGroupInput.SelectedIndexChanged -= cmbGroupInput_SelectedIndexChanged;
            }
            // The caller's combo and the reused text box are taken out before the form is disposed.
            form.Controls.Remove(cmbGroupInput);
            form.Controls.Remove(textBox);
            form.Dispose();
            return result;
        }

        private void cmbGroupInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The 30-character MaxLength limits only typing, so a longer item text still lands in
            // the box.
            textBox.Text = cmbGroupInput.SelectedItem.ToString();
        }

        private readonly TextBox textBox = new TextBox();
    }
}
