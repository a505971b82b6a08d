/*
 * Lets the user log in to the gateway. The static Settings object carries the account between the
 * steps. The constructor either clears Settings or loads the stored XML file into it, then copies
 * Settings into the boxes. A click copies the boxes back into Settings and has CheckLogin ask the
 * gateway. Only an accepted answer writes the settings file and opens the main window. Because
 * Program runs this form with Application.Run, closing it after the main window returns ends the
 * application.
 */
namespace QualaRix
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Asks for the gateway account and the sender details, checks them with the gateway and opens
    /// the main window; a good login is kept in the settings file, the password encrypted.
    /// </summary>
    public class Login : Form
    {
        private Button btnLogin;
        private CheckBox chkProxy;
        private IContainer components;
        private Label lblCountryCode;
        private Label lblLogin;
        private Label lblOrigin;
        private Label lblPass;
        private TextBox txtCountryCode;
        private TextBox txtLogin;
        private TextBox txtOrigin;
        private TextBox txtPass;

        public Login(bool changeLogin)
        {
            InitializeComponent();
            // Change login starts from the defaults; the start reads the stored login first.
            if (changeLogin)
            {
                Settings.reset();
            }
            else
            {
                readSettings();
            }
            txtLogin.Text = Settings.Login;
            txtPass.Text = Settings.Pass;
            txtOrigin.Text = Settings.Origin;
            txtCountryCode.Text = Settings.CountryCode;
            chkProxy.Checked = Settings.Proxy;
        }

        /// <summary>
        /// Returns quietly when there is no file. A missing node makes SelectSingleNode return null
        /// and InnerText throw, and a bad Proxy value or a failed decryption also throws. Each of
        /// these is caught and logged. Fields assigned before the failure keep their new values:
        /// for example, a file without Origin still sets Login and Pass.
        /// </summary>
        private void readSettings()
        {
            try
            {
                if (!File.Exists(Settings.Map + Settings.FileNameLogin))
                {
                    return;
                }
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(Settings.Map + Settings.FileNameLogin);
                Settings.Login = xmlDoc.SelectSingleNode("Settings/Login").InnerText;
                // The password must be decrypted with the same Settings.EncryptionKey that
                // saveSettings encrypts it with, or the read throws and is only logged.
                Settings.Pass = Crypto.Decrypt(xmlDoc.SelectSingleNode("Settings/Pass").InnerText, Settings.EncryptionKey);
                Settings.Origin = xmlDoc.SelectSingleNode("Settings/Origin").InnerText;
                Settings.CountryCode = xmlDoc.SelectSingleNode("Settings/CountryCode").InnerText;
                // bool.Parse reads the "True" or "False" that Settings.Proxy.ToString() writes in
                // saveSettings.
                Settings.Proxy = bool.Parse(xmlDoc.SelectSingleNode("Settings/Proxy").InnerText);
            }
            catch (Exception ex)
            {
                Logging.Log("login readsettings", ex);
            }
        }

        /// <summary>
        /// Creates the folder if needed, then writes one Settings element with the five values
        /// readSettings looks up by path. A failure is logged and not thrown, so the login still
        /// goes on to the main window.
        /// </summary>
        private void saveSettings()
        {
            XmlTextWriter xmlTextWriter = null;
            try
            {
                if (!Directory.Exists(Settings.Map))
                {
                    Directory.CreateDirectory(Settings.Map);
                }
                xmlTextWriter = new XmlTextWriter(Settings.Map + Settings.FileNameLogin, Encoding.UTF8);
                // The true argument marks the XML declaration as standalone.
                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.Indentation = 2;
                xmlTextWriter.WriteStartElement("Settings");
                xmlTextWriter.WriteElementString("Login", Settings.Login);
                xmlTextWriter.WriteElementString("Pass", Crypto.Encrypt(Settings.Pass, Settings.EncryptionKey));
                xmlTextWriter.WriteElementString("Origin", Settings.Origin);
                xmlTextWriter.WriteElementString("CountryCode", Settings.CountryCode);
                xmlTextWriter.WriteElementString("Proxy", Settings.Proxy.ToString());
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
            }
            catch (Exception ex)
            {
                Logging.Log("login savesettings", ex);
            }
            // Closing flushes and releases the file; it runs after the catch so it also happens
            // when writing fails part way, and is skipped only if the writer was never created.
            if (xmlTextWriter != null)
            {
                xmlTextWriter.Close();
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Settings.Login = txtLogin.Text.Trim();
            // The password is taken untrimmed, so leading or trailing spaces are part of it, while
            // the other three fields are trimmed.
            Settings.Pass = txtPass.Text;
            Settings.Origin = txtOrigin.Text.Trim();
            Settings.CountryCode = txtCountryCode.Text.Trim();
            Settings.Proxy = chkProxy.Checked;
            // An empty answer means the check could not be made, and that has been said already.
            var answer = new CheckLogin().Read();
            if (answer[1] == null)
            {
                return;
            }
            // A rejected login returns before saveSettings, so no file is written for it and the
            // window stays open for another try.
            if (answer[1] == Settings.FailedLogin)
            {
                MessageBox.Show("(!) Login failed.");
                return;
            }
            saveSettings();
            Hide();
            // Hiding first keeps the login window out of sight; ShowDialog blocks until the main
            // window closes, and only then is the login form closed.
            new QualaRixMain().ShowDialog();
            Close();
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
            lblLogin = new Label();
            txtLogin = new TextBox();
            lblPass = new Label();
            txtPass = new TextBox();
            lblOrigin = new Label();
            txtOrigin = new TextBox();
            lblCountryCode = new Label();
            txtCountryCode = new TextBox();
            chkProxy = new CheckBox();
            btnLogin = new Button();
            SuspendLayout();

            lblLogin.AutoSize = true;
            lblLogin.Location = new Point(12, 15);
            lblLogin.Name = "lblLogin";
            lblLogin.TabIndex = 0;
            lblLogin.Text = "User name:";
            txtLogin.Location = new Point(110, 12);
            txtLogin.Name = "txtLogin";
            txtLogin.Size = new Size(160, 20);
            txtLogin.TabIndex = 1;

            lblPass.AutoSize = true;
            lblPass.Location = new Point(12, 41);
            lblPass.Name = "lblPass";
            lblPass.TabIndex = 2;
            lblPass.Text = "Password:";
            txtPass.Location = new Point(110, 38);
            txtPass.Name = "txtPass";
            txtPass.Size = new Size(160, 20);
            txtPass.TabIndex = 3;
            txtPass.UseSystemPasswordChar = true;

            lblOrigin.AutoSize = true;
            lblOrigin.Location = new Point(12, 67);
            lblOrigin.Name = "lblOrigin";
            lblOrigin.TabIndex = 4;
            lblOrigin.Text = "Sender name:";
            txtOrigin.Location = new Point(110, 64);
            txtOrigin.Name = "txtOrigin";
            txtOrigin.Size = new Size(160, 20);
            txtOrigin.TabIndex = 5;

            lblCountryCode.AutoSize = true;
            lblCountryCode.Location = new Point(12, 93);
            lblCountryCode.Name = "lblCountryCode";
            lblCountryCode.TabIndex = 6;
            lblCountryCode.Text = "Country code:";
            txtCountryCode.Location = new Point(110, 90);
            txtCountryCode.Name = "txtCountryCode";
            txtCountryCode.Size = new Size(50, 20);
            txtCountryCode.TabIndex = 7;

            chkProxy.AutoSize = true;
            chkProxy.Location = new Point(110, 116);
            chkProxy.Name = "chkProxy";
            chkProxy.TabIndex = 8;
            chkProxy.Text = "Use proxy";
            chkProxy.UseVisualStyleBackColor = true;

            btnLogin.Location = new Point(192, 144);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new Size(78, 22);
            btnLogin.TabIndex = 9;
            btnLogin.Text = "Login";
            btnLogin.UseVisualStyleBackColor = true;
            btnLogin.Click += new EventHandler(btnLogin_Click);

            AcceptButton = btnLogin;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(284, 178);
            Controls.Add(lblLogin);
            Controls.Add(txtLogin);
            Controls.Add(lblPass);
            Controls.Add(txtPass);
            Controls.Add(lblOrigin);
            Controls.Add(txtOrigin);
            Controls.Add(lblCountryCode);
            Controls.Add(txtCountryCode);
            Controls.Add(chkProxy);
            Controls.Add(btnLogin);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Login";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Qualarix - Login";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
