/*
 * Builds a fixed-size About window with the logo, a name label and "Version " followed by
 * Settings.Version. Its single button runs a fresh update check, and Dispose releases the designer
 * container before the base form.
 */
namespace QualaRix
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the program's name, its version and the logo, and checks for a newer version on
    /// request.
    /// </summary>
    public class About : Form
    {
        private Button btnUpdate;
        private IContainer components;
        private Label lblName;
        private Label lblVersion;
        private PictureBox pctLogo;

        public About()
        {
            InitializeComponent();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // A new Update is made on each click, so every press repeats the whole check against
            // the server.
            new Update().Latest();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pctLogo = new PictureBox();
            lblName = new Label();
            lblVersion = new Label();
            btnUpdate = new Button();
            ((ISupportInitialize)(pctLogo)).BeginInit();
            SuspendLayout();

            pctLogo.Image = Properties.Resources.logo;
            pctLogo.Location = new Point(12, 12);
            pctLogo.Name = "pctLogo";
            pctLogo.Size = new Size(260, 50);
            pctLogo.SizeMode = PictureBoxSizeMode.Zoom;
            pctLogo.TabStop = false;

            lblName.AutoSize = true;
            lblName.Location = new Point(12, 72);
            lblName.Name = "lblName";
            lblName.TabIndex = 0;
            lblName.Text = "QualaRix";

            lblVersion.AutoSize = true;
            lblVersion.Location = new Point(12, 92);
            lblVersion.Name = "lblVersion";
            lblVersion.TabIndex = 1;
            lblVersion.Text = "Version " + Settings.Version;

            btnUpdate.Location = new Point(152, 118);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new Size(120, 22);
            btnUpdate.TabIndex = 2;
            btnUpdate.Text = "Check for updates";
            btnUpdate.UseVisualStyleBackColor = true;
            btnUpdate.Click += new EventHandler(btnUpdate_Click);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(284, 152);
            Controls.Add(pctLogo);
            Controls.Add(lblName);
            Controls.Add(lblVersion);
            Controls.Add(btnUpdate);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "About";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Qualarix - About";
            ((ISupportInitialize)(pctLogo)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
