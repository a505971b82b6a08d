/*
 * Shows SMS lists fetched from the server in one read-only grid, with the tabs acting as a
 * selector between inbox, outbox and scheduled messages. Each loader makes a request through
 * MyWebRequest, reads the shared MyWebRequest.doc that the request fills, lets a DataSet infer
 * tables from that XML and binds the table named "sms" to the grid. The constructor loads the
 * inbox first. A tab change and the Reload button both call the loader that matches the selected
 * tab. Loader failures go to Logging.Log and are not shown to the user.
 */
namespace QualaRix
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    public class Box : Form
    {
        private Button btnReload;
        private IContainer components;
        private DataGridView dataGridViewBox;
        /// <summary>
        /// Holds a reader over the last fetched document; each load replaces it.
        /// </summary>
        private XmlNodeReader xmlReader;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;

        public Box()
        {
            // The controls must exist before inbox() binds the grid, so this call order matters.
            InitializeComponent();
            inbox();
        }

        private void Box_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The tab pages have zero height and the grid sits outside them, so one grid is shared by
        /// all three tabs and refilled on each switch.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPage1)
            {
                inbox();
            }

            if (tabControl1.SelectedTab == tabPage2)
            {
                outbox();
            }

            if (tabControl1.SelectedTab == tabPage3)
            {
                scheduled();
            }
        }

        private void inbox()
        {
            try
            {
                // A new DataSet for each load means no columns carry over from another list; if
                // the reply has no "sms" element, Tables["sms"] is null and the grid is left
                // empty.
                var dataSet = new DataSet();
                MyWebRequest.makeWebRequest(true, true, Settings.Inbox, null);
                // MyWebRequest.doc is read only after the request call, which is what fills it.
                xmlReader = new XmlNodeReader(MyWebRequest.doc);
                dataSet.ReadXml(xmlReader, XmlReadMode.InferSchema);
                dataGridViewBox.DataSource = dataSet.Tables["sms"];
            }
            catch (Exception ex)
            {
                Logging.Log("box inbox", ex);
            }
        }

        private void outbox()
        {
            try
            {
                var dataSet = new DataSet();
                MyWebRequest.makeWebRequest(true, true, Settings.Outbox, null);
                xmlReader = new XmlNodeReader(MyWebRequest.doc);
                dataSet.ReadXml(xmlReader, XmlReadMode.InferSchema);
                dataGridViewBox.DataSource = dataSet.Tables["sms"];
            }
            catch (Exception ex)
            {
                Logging.Log("box outbox", ex);
            }
        }

        private void scheduled()
        {
            try
            {
                var dataSet = new DataSet();
                // Scheduled messages use the outbox endpoint with an extra action argument rather
                // than a separate address.
                MyWebRequest.makeWebRequest(true, true, Settings.Outbox, "&action=scheduled");
                xmlReader = new XmlNodeReader(MyWebRequest.doc);
                dataSet.ReadXml(xmlReader, XmlReadMode.InferSchema);
                dataGridViewBox.DataSource = dataSet.Tables["sms"];
            }
            catch (Exception ex)
            {
                Logging.Log("box scheduled", ex);
            }
        }

        /// <summary>
        /// Reload runs the same dispatch as a tab change, so it fetches the visible list again.
        /// </summary>
        private void btnReload_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPage1)
            {
                inbox();
            }

            if (tabControl1.SelectedTab == tabPage2)
            {
                outbox();
            }

            if (tabControl1.SelectedTab == tabPage3)
            {
                scheduled();
            }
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Box));
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            tabPage2 = new TabPage();
            tabPage3 = new TabPage();
            dataGridViewBox = new DataGridView();
            btnReload = new Button();
            tabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dataGridViewBox)).BeginInit();
            SuspendLayout();
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Location = new Point(12, 25);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(156, 20);
            tabControl1.TabIndex = 1;
            tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);

            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(148, 0);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Inbox";
            tabPage1.UseVisualStyleBackColor = true;

            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(148, 0);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Outbox";
            tabPage2.UseVisualStyleBackColor = true;

            tabPage3.Location = new Point(4, 22);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new Padding(3);
            tabPage3.Size = new Size(148, 0);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Scheduled";
            tabPage3.UseVisualStyleBackColor = true;
            dataGridViewBox.AllowUserToAddRows = false;
            dataGridViewBox.AllowUserToDeleteRows = false;
            dataGridViewBox.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader;
            dataGridViewBox.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewBox.Location = new Point(12, 45);
            dataGridViewBox.Name = "dataGridViewBox";
            dataGridViewBox.ReadOnly = true;
            dataGridViewBox.Size = new Size(560, 280);
            dataGridViewBox.TabIndex = 4;

            btnReload.Location = new Point(494, 340);
            btnReload.Name = "btnReload";
            btnReload.Size = new Size(78, 22);
            btnReload.TabIndex = 5;
            btnReload.Text = "Reload";
            btnReload.UseVisualStyleBackColor = true;
            btnReload.Click += new EventHandler(btnReload_Click);
            
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(580, 374);
            Controls.Add(btnReload);
            Controls.Add(dataGridViewBox);
            Controls.Add(tabControl1);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Box";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Qualarix - Logs";
            Load += Box_Load;
            tabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dataGridViewBox)).EndInit();
            ResumeLayout(false);
        }
    }
}
