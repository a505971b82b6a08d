using System.ComponentModel;
using System.Windows.Forms;

namespace QualaRix
{
    partial class TelephoneBook
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSave = new System.Windows.Forms.Button();
            this.dataGridViewQualarix = new System.Windows.Forms.DataGridView();
            this.lblText = new System.Windows.Forms.Label();
            this.lblCountryCode = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.cmbGroup = new System.Windows.Forms.ComboBox();
            this.lblGroup = new System.Windows.Forms.Label();
            this.btnNew = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewQualarix)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // btnSave
            //
            this.btnSave.Location = new System.Drawing.Point(162, 282);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(76, 24);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);

            //
            // dataGridViewQualarix
            //
            this.dataGridViewQualarix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewQualarix.Location = new System.Drawing.Point(4, 65);
			this.dataGridViewQualarix.Name = "dataGridViewQualarix";
			this.dataGridViewQualarix.Size = new System.Drawing.Size(305, 183);
			this.dataGridViewQualarix.TabIndex = 4;
			//
			// lblText
			//
			this.lblText.AutoSize = true;
			this.lblText.Location = new System.Drawing.Point(1, 251);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(312, 13);
			this.lblText.TabIndex = 5;
			this.lblText.Text = "Number needs to have an international format: eg. 32496123456";
			//
			// lblCountryCode
			//
			this.lblCountryCode.AutoSize = true;
			this.lblCountryCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblCountryCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCountryCode.ForeColor = System.Drawing.Color.Red;
			this.lblCountryCode.Location = new System.Drawing.Point(4, 8);
			this.lblCountryCode.Name = "lblCountryCode";
			this.lblCountryCode.Size = new System.Drawing.Size(88, 18);
			this.lblCountryCode.TabIndex = 6;
			this.lblCountryCode.Text = "CountryCode";
			//
			// btnDelete
			//
			this.btnDelete.Location = new System.Drawing.Point(249,6);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(60, 21);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.Text = "Delete all";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			//
			// btnCancel
			//
			this.btnCancel.Location = new System.Drawing.Point(86, 282);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 24);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// btnImport
			//
			this.btnImport.Location = new System.Drawing.Point(181,6);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(69, 21);
			this.btnImport.TabIndex = 12;
			this.btnImport.Text = "Import CSV";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			//
			// cmbGroup
			//
			this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGroup.DropDownWidth = 160;
			this.cmbGroup.Enabled = false;
			this.cmbGroup.FormattingEnabled = true;
			this.cmbGroup.Location = new System.Drawing.Point(43, 38);
			this.cmbGroup.Name = "cmbGroup";
			this.cmbGroup.Size = new System.Drawing.Size(127, 21);
			this.cmbGroup.Sorted = true;
			this.cmbGroup.TabIndex = 13;
			this.cmbGroup.SelectedIndexChanged += new System.EventHandler(this.cmbGroup_SelectedIndexChanged);
			//
			// lblGroup
			//
			this.lblGroup.AutoSize = true;
			this.lblGroup.Location = new System.Drawing.Point(4, 41);
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Size = new System.Drawing.Size(42, 13);
			this.lblGroup.TabIndex = 14;
			this.lblGroup.Text = "Group: ";
			//
			// btnNew
			//
			this.btnNew.Location = new System.Drawing.Point(246,38);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(64, 21);
			this.btnNew.TabIndex = 15;
			this.btnNew.Text = "New";
			this.btnNew.UseVisualStyleBackColor = true;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);

            //
            // panel1
            //
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.cmbGroup);
            this.panel1.Controls.Add(this.dataGridViewQualarix);
            this.panel1.Controls.Add(this.btnNew);
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.lblGroup);
            this.panel1.Controls.Add(this.lblText);
            this.panel1.Controls.Add(this.lblCountryCode);
            this.panel1.Controls.Add(this.btnImport);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Location = new System.Drawing.Point(1, 67);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(314, 309);
            this.panel1.TabIndex = 16;
            //
            // TelephoneBook
            //
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(318, 394);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TelephoneBook";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TelephoneBook";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TelephoneBook_FormClosing);
            this.Load += new System.EventHandler(this.TelephoneBook_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewQualarix)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
