/*
 * A Windows Forms window composes a text message, picks recipients from per-group XML phone book
 * files in the Settings.Map folder, and posts the message to Settings.Url through MyWebRequest.
 * The group list is built from file names. Choosing a group loads its entries into cmbNumbers and
 * keeps its Number nodes in NumberList, which the send handler reads when sending to all. Every
 * message edit goes through SmsLengthCalculator, which caps the length, updates the counters and
 * enables the send button. GetDate must run before each send, because it sets the shared date
 * field used in the request. Opening the phone book hosts it as an MDI child in place of the
 * hidden main panel; closing it restores the panel and rebuilds the group list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Text;
using QualaRix.Classes;
using System.Net;




namespace QualaRix
{
	public class QualaRixMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnGo;
		private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.Label lblLogin;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.PictureBox pctLogo;
		private System.Windows.Forms.ComboBox cmbNumbers;
		private System.Windows.Forms.Button btnNumbers;
		private System.Windows.Forms.Label lblResponse;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblOr;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem changeLoginToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem telephonebookToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem websiteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.Label lblCost;
		private System.Windows.Forms.Label lblCountCost;
		private System.Windows.Forms.Label lblCounter;
		private System.Windows.Forms.ToolStripMenuItem importCSVToolStripMenuItem;
		private System.Windows.Forms.ComboBox cmbGroup;
		/// <summary>
		/// Number nodes from the most recently loaded group file, in document order. btnGo_Click
		/// reads them by position, so they must come from the same load as cmbNumbers' items.
		/// </summary>
		private XmlNodeList NumberList;
		private System.Windows.Forms.CheckBox chkSentAll;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStripMenuItem boxToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem balanceToolStripMenuItem;
		private System.Windows.Forms.ToolStripTextBox toolStripTxtBalance;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.ToolStripMenuItem feedbackToolStripMenuItem;
		private System.Windows.Forms.CheckBox chkTts;
		private System.Windows.Forms.ComboBox cmbTtsLng;
		private System.Windows.Forms.CheckBox chkSendLater;
		internal System.Windows.Forms.DateTimePicker dtpTime;
		internal System.Windows.Forms.DateTimePicker dtpDate;
		/// <summary>
		/// Schedule value sent as tobesend. GetDate sets it to a seconds string, or to null when
		/// sending now; a null value concatenates as an empty string.
		/// </summary>
		String date = "";
		string lastMessageText = "";        

		/// <summary>
		/// InitializeComponent must run first, because every later line touches controls it
		/// creates. Any failure is logged and the form still opens.
		/// </summary>
		public QualaRixMain()
		{
            try
            {
                InitializeComponent();
                cmbTtsLng.SelectedIndex = 0;
                lblResponse.Text = "...";
                lblName.Text = Settings.Login;
                txtMessage.Focus();
                fillComboboxGroup();
            }catch(Exception ex){
            	Logging.Log("smsboxmain",ex); 
            }
		}

		//Fill combobox with groups
		private void fillComboboxGroup()
		{ try{	cmbGroup.Items.Clear();
				string[] groupFiles = Directory.GetFiles(Settings.Map);
				// The combobox stays disabled until at least one non-empty group name has been
				// added.
				cmbGroup.Enabled = false;
				//loops through the files
				foreach(string file in groupFiles)
				{
					// Only telephonebook_<group>.xml files count; temp and debug copies are
					// skipped. The group name is what follows the prefix in the file's name, up to
					// the last '.'.
					if(file.Contains("telephonebook_")&& !(file.Contains("_temp"))&& !(file.Contains("_debug"))&&file.Contains(".xml"))
					{
					string gName;
					// Index of the prefix's last character: the start of the file name plus the
					// prefix length, minus one. For "C:\data\telephonebook_work.xml" with a
					// 14-character prefix, the name starts at 8, so posUnderscore is 21 and
					// posPoint is 26, and Substring(22, 4) gives "work".
					int posUnderscore = file.Length-Path.GetFileName(file).Length+Settings.FileNameTelephonebook.Length-1;
					int posPoint = file.LastIndexOf(".");
					// A file named exactly prefix plus ".xml" gives a difference of 1 and is
					// skipped.
					if((posPoint-posUnderscore)>1)
					{
						gName = file.Substring(posUnderscore+1,posPoint - posUnderscore-1).Trim();
						if(gName !="")
						{
						cmbGroup.Items.Add(gName);
						cmbGroup.Enabled = true;
						}
					}
					}
				}
			}catch(Exception ex){
	            Logging.Log("smsboxmain fillcombogroup",ex); 
	        }
		}

		//Fill combobox items with numbers
		private void fillComboboxNumbers(string groupName)
		{ try{ cmbNumbers.Items.Clear();       
				// The path is joined by plain concatenation, so it matches a scanned file only if
				// Settings.Map ends with a directory separator.
				string doc=Settings.Map+Settings.FileNameTelephonebook+groupName+".xml";
				if (File.Exists(doc))
				{
					cmbNumbers.Enabled=true;
					XmlDocument xDoc=new XmlDocument();
					xDoc.Load(doc);
					// Each entry is shown as "Name   <+Number>", and
					// cmbNumbers_SelectedIndexChanged parses that exact shape back. An entry
					// without a Name or Number child throws, and the exception is logged.
					XmlNodeList xNodeList=xDoc.GetElementsByTagName("Telephone");
					NumberList = xDoc.GetElementsByTagName("Number");
					if(NumberList.Count==0)
						cmbNumbers.Enabled=false;
					else
					{
						foreach(XmlNode xNode in xNodeList)
						{	cmbNumbers.Items.Add(xNode["Name"].InnerText+"   <+"+xNode["Number"].InnerText+">");       
						}
					}
				}
				else
					cmbNumbers.Enabled=false;
			}catch(Exception ex){
	            Logging.Log("smsboxmain fillcombonumber",ex); 
	        }
		}


		//btnGo click event
		private void btnGo_Click(object sender, System.EventArgs e)
		{ try{
			string strNumbers = txtNumber.Text.Trim();
			    if(string.IsNullOrWhiteSpace(strNumbers)){
			    	lblResponse.Text = "Number is required.";
			    	return;
			    }
			    string strMessage ;
			    // Only the message is URL-encoded; the numbers go into the query as typed.
			    strMessage=HttpUtility.UrlEncode(txtMessage.Text);
			    // "ALL" matches in any letter case. A ticked chkSentAll also applies when the box
			    // shows its "Sent To All" placeholder.
			    if(txtNumber.Text.ToUpper().Equals("ALL") || chkSentAll.Checked)
			    {
			    	int i=0;
			    	strNumbers="";
			    	// Joins every number with a trailing comma, then cuts the last one off, so
			    	// "3161" and "3162" become "3161,3162". chkSentAll_Click refuses to tick with
			    	// an empty list; with zero items Substring throws and the outer catch logs it.
			    	for(;i<cmbNumbers.Items.Count;i++)
			    	{
			    		strNumbers += NumberList[i].InnerText+",";
			    	}
			    	strNumbers=strNumbers.Substring(0,strNumbers.Length-1);
			    }
			    
			    // Only WebException is handled here with a user message; any other exception
			    // reaches the outer catch and is logged.
			    try
			    {
			    	// A false result means the schedule was rejected, and nothing is sent.
			    	if(GetDate())
			    	{
			    		string tts = "";
			    		string ttslng = "";
						if (chkTts.Checked) {
							tts = "1";
							// Each known index maps to the same digit. Any other index, including
							// -1 for no selection, sends "0".
							switch (cmbTtsLng.SelectedIndex) {
								case 0:
									ttslng = "0";
									break;
								case 1:
									ttslng = "1";
									break;
								case 2:
									ttslng = "2";
									break;
								default:
									ttslng = "0";
									break;
							}
							
						}
						// When TTS is unticked, tts and ttslng stay empty. When sending now,
						// tobesend is empty.
						string strData = "&numbers="+strNumbers+"&message="+strMessage+"&from="+Settings.Origin+"&mode=DTCS&tts="+tts+"&ttslng="+ttslng+"&tobesend="+date;
					    MyWebRequest.makeWebRequest(false,true,Settings.Url,strData);
				
	                    lblResponse.Text=MyWebRequest.GetResponse; 
	                    // Any response containing "OK" resets the options and clears the message,
	                    // leaving the numbers and group as they are. Clearing txtMessage raises
	                    // txtMessage_TextChanged, which recounts.
	                    if(lblResponse.Text.Contains("OK")){
	                    	chkTts.Checked = false;
	                    	chkSentAll.Checked = false;
	                    	txtMessage.Text = "";
	                    	chkSendLater.Checked = false;
	                    	dtpDate.Enabled = false;
	                    	dtpTime.Enabled = false;
	                    }
			    	}
			    	}catch(System.Net.WebException webEx){ MessageBox.Show("Connection fail "+webEx);lblResponse.Text="Connection failed, please try again later";}
			    }catch(Exception ex){
		            Logging.Log("smsboxmain btngo",ex); 
		        }
		}
		
		//Get date and time of the user and check if this is validated
		private bool GetDate(){
			try
	        {
			// Not scheduling always returns true. An exception outside the inner try is logged and
			// also ends with true.
			if(chkSendLater.Checked)
			{
				try
				{
					DateTime selectedDate = dtpDate.Value.Date;
					// The time picker is reduced to hours and minutes, so seconds are dropped. A past
					// time is rejected only when the date is today; later dates accept any time.
					if(new TimeSpan(dtpTime.Value.Hour, dtpTime.Value.Minute, 0) < DateTime.Now.TimeOfDay)
					{
						if (dtpDate.Value.Date == DateTime.Today)
						{
							MessageBox.Show("(!)Time must be in the future.");
							return false;
						} 
					}
					// Date part plus hours and minutes form the local send time.
					selectedDate += new TimeSpan(dtpTime.Value.Hour, dtpTime.Value.Minute, 0);
					// ToUniversalTime treats the picker value as local time, so 14:30 in a UTC+1
					// zone becomes 13:30 before conversion.
					date = TimeStamp(selectedDate.ToUniversalTime());
				}catch{
					MessageBox.Show("(!)No valid date or time.");
					return false;
				}
			}
			else
				date = null;
			}catch(Exception ex){
	            Logging.Log("smsboxmain getdate",ex); 
	        }
			return true;
		}
		
		//Convert the date to be processed
		private string TimeStamp(DateTime dt)
        {
            // Whole seconds since the Unix epoch, with the fraction dropped by the cast; a moment
            // one day after the epoch gives "86400".
            return ((long)((dt) - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds).ToString();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QualaRixMain));
			this.btnGo = new System.Windows.Forms.Button();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.lblLogin = new System.Windows.Forms.Label();
			this.lblNumber = new System.Windows.Forms.Label();
			this.pctLogo = new System.Windows.Forms.PictureBox();
			this.cmbNumbers = new System.Windows.Forms.ComboBox();
			this.btnNumbers = new System.Windows.Forms.Button();
			this.lblResponse = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblOr = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.telephonebookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.changeLoginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.websiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.feedbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.boxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.balanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripTxtBalance = new System.Windows.Forms.ToolStripTextBox();
			this.lblCost = new System.Windows.Forms.Label();
			this.lblCountCost = new System.Windows.Forms.Label();
			this.lblCounter = new System.Windows.Forms.Label();
			this.cmbGroup = new System.Windows.Forms.ComboBox();
			this.chkSentAll = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkSendLater = new System.Windows.Forms.CheckBox();
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.cmbTtsLng = new System.Windows.Forms.ComboBox();
			this.chkTts = new System.Windows.Forms.CheckBox();
			this.lblMessage = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pctLogo)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnGo
			// 
			resources.ApplyResources(this.btnGo, "btnGo");
			this.btnGo.Name = "btnGo";
			this.btnGo.UseVisualStyleBackColor = true;
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			// 
			// txtMessage
			// 
			resources.ApplyResources(this.txtMessage, "txtMessage");
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.TextChanged += new System.EventHandler(this.txtMessage_TextChanged);
			// 
			// lblLogin
			// 
			resources.ApplyResources(this.lblLogin, "lblLogin");
			this.lblLogin.Name = "lblLogin";
			// 
			// lblNumber
			// 
			resources.ApplyResources(this.lblNumber, "lblNumber");
			this.lblNumber.Name = "lblNumber";
			// 
			// pctLogo
			// 
			resources.ApplyResources(this.pctLogo, "pctLogo");
			this.pctLogo.Image = global::QualaRix.Properties.Resources.logo;
			this.pctLogo.Name = "pctLogo";
			this.pctLogo.TabStop = false;
			// 
			// cmbNumbers
			// 
			this.cmbNumbers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbNumbers, "cmbNumbers");
			this.cmbNumbers.FormattingEnabled = true;
			this.cmbNumbers.Name = "cmbNumbers";
			this.cmbNumbers.Sorted = true;
			this.cmbNumbers.SelectedIndexChanged += new System.EventHandler(this.cmbNumbers_SelectedIndexChanged);
			// 
			// btnNumbers
			// 
			this.btnNumbers.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.btnNumbers, "btnNumbers");
			this.btnNumbers.Name = "btnNumbers";
			this.btnNumbers.UseVisualStyleBackColor = false;
			this.btnNumbers.Click += new System.EventHandler(this.btnNumbers_Click);
			// 
			// lblResponse
			// 
			resources.ApplyResources(this.lblResponse, "lblResponse");
			this.lblResponse.Name = "lblResponse";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lblResponse);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// txtNumber
			// 
			resources.ApplyResources(this.txtNumber, "txtNumber");
			this.txtNumber.Name = "txtNumber";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblOr
			// 
			resources.ApplyResources(this.lblOr, "lblOr");
			this.lblOr.Name = "lblOr";
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// menuToolStripMenuItem
			// 
			this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.telephonebookToolStripMenuItem,
									this.importCSVToolStripMenuItem,
									this.changeLoginToolStripMenuItem,
									this.toolStripSeparator1,
									this.exitToolStripMenuItem});
			this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
			resources.ApplyResources(this.menuToolStripMenuItem, "menuToolStripMenuItem");
			// 
			// telephonebookToolStripMenuItem
			// 
			this.telephonebookToolStripMenuItem.Name = "telephonebookToolStripMenuItem";
			resources.ApplyResources(this.telephonebookToolStripMenuItem, "telephonebookToolStripMenuItem");
			this.telephonebookToolStripMenuItem.Click += new System.EventHandler(this.telephonebookToolStripMenuItem_Click);
			// 
			// importCSVToolStripMenuItem
			// 
			this.importCSVToolStripMenuItem.Name = "importCSVToolStripMenuItem";
			resources.ApplyResources(this.importCSVToolStripMenuItem, "importCSVToolStripMenuItem");
			this.importCSVToolStripMenuItem.Click += new System.EventHandler(this.importCSVToolStripMenuItem_Click_1);
			// 
			// changeLoginToolStripMenuItem
			// 
			this.changeLoginToolStripMenuItem.Name = "changeLoginToolStripMenuItem";
			resources.ApplyResources(this.changeLoginToolStripMenuItem, "changeLoginToolStripMenuItem");
			this.changeLoginToolStripMenuItem.Click += new System.EventHandler(this.changeLoginToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.websiteToolStripMenuItem,
									this.feedbackToolStripMenuItem,
									this.helpToolStripMenuItem1,
									this.aboutToolStripMenuItem1});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
			// 
			// websiteToolStripMenuItem
			// 
			this.websiteToolStripMenuItem.Name = "websiteToolStripMenuItem";
			resources.ApplyResources(this.websiteToolStripMenuItem, "websiteToolStripMenuItem");
			this.websiteToolStripMenuItem.Click += new System.EventHandler(this.websiteToolStripMenuItem_Click);
			// 
			// feedbackToolStripMenuItem
			// 
			this.feedbackToolStripMenuItem.Name = "feedbackToolStripMenuItem";
			resources.ApplyResources(this.feedbackToolStripMenuItem, "feedbackToolStripMenuItem");
			this.feedbackToolStripMenuItem.Click += new System.EventHandler(this.feedbackToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem1
			// 
			this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
			resources.ApplyResources(this.helpToolStripMenuItem1, "helpToolStripMenuItem1");
			this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
			// 
			// aboutToolStripMenuItem1
			// 
			this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
			resources.ApplyResources(this.aboutToolStripMenuItem1, "aboutToolStripMenuItem1");
			this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.BackColor = System.Drawing.Color.White;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.menuToolStripMenuItem,
									this.boxToolStripMenuItem,
									this.balanceToolStripMenuItem,
									this.helpToolStripMenuItem});
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Name = "menuStrip1";
			// 
			// boxToolStripMenuItem
			// 
			this.boxToolStripMenuItem.Name = "boxToolStripMenuItem";
			resources.ApplyResources(this.boxToolStripMenuItem, "boxToolStripMenuItem");
			this.boxToolStripMenuItem.Click += new System.EventHandler(this.boxToolStripMenuItem_Click);
			// 
			// balanceToolStripMenuItem
			// 
			this.balanceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripTxtBalance});
			this.balanceToolStripMenuItem.Name = "balanceToolStripMenuItem";
			resources.ApplyResources(this.balanceToolStripMenuItem, "balanceToolStripMenuItem");
			this.balanceToolStripMenuItem.Click += new System.EventHandler(this.balanceToolStripMenuItem_Click);
			// 
			// toolStripTxtBalance
			// 
			this.toolStripTxtBalance.BackColor = System.Drawing.Color.LightGray;
			this.toolStripTxtBalance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.toolStripTxtBalance, "toolStripTxtBalance");
			this.toolStripTxtBalance.Name = "toolStripTxtBalance";
			// 
			// lblCost
			// 
			resources.ApplyResources(this.lblCost, "lblCost");
			this.lblCost.Name = "lblCost";
			// 
			// lblCountCost
			// 
			resources.ApplyResources(this.lblCountCost, "lblCountCost");
			this.lblCountCost.Name = "lblCountCost";
			// 
			// lblCounter
			// 
			resources.ApplyResources(this.lblCounter, "lblCounter");
			this.lblCounter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblCounter.Name = "lblCounter";
			// 
			// cmbGroup
			// 
			this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbGroup, "cmbGroup");
			this.cmbGroup.FormattingEnabled = true;
			this.cmbGroup.Name = "cmbGroup";
			this.cmbGroup.SelectedIndexChanged += new System.EventHandler(this.cmbGroup_SelectedIndexChanged);
			// 
			// chkSentAll
			// 
			resources.ApplyResources(this.chkSentAll, "chkSentAll");
			this.chkSentAll.Name = "chkSentAll";
			this.chkSentAll.UseVisualStyleBackColor = true;
			this.chkSentAll.CheckedChanged += new System.EventHandler(this.chkSentAll_CheckedChanged);
			this.chkSentAll.CheckStateChanged += new System.EventHandler(this.chkSentAll_CheckStateChanged);
			this.chkSentAll.Click += new System.EventHandler(this.chkSentAll_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.chkSendLater);
			this.panel1.Controls.Add(this.dtpTime);
			this.panel1.Controls.Add(this.dtpDate);
			this.panel1.Controls.Add(this.cmbTtsLng);
			this.panel1.Controls.Add(this.chkTts);
			this.panel1.Controls.Add(this.txtNumber);
			this.panel1.Controls.Add(this.lblName);
			this.panel1.Controls.Add(this.lblLogin);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.btnGo);
			this.panel1.Controls.Add(this.txtMessage);
			this.panel1.Controls.Add(this.chkSentAll);
			this.panel1.Controls.Add(this.cmbGroup);
			this.panel1.Controls.Add(this.lblMessage);
			this.panel1.Controls.Add(this.lblCounter);
			this.panel1.Controls.Add(this.lblNumber);
			this.panel1.Controls.Add(this.lblCountCost);
			this.panel1.Controls.Add(this.cmbNumbers);
			this.panel1.Controls.Add(this.lblCost);
			this.panel1.Controls.Add(this.btnNumbers);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.lblOr);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// chkSendLater
			// 
			resources.ApplyResources(this.chkSendLater, "chkSendLater");
			this.chkSendLater.Name = "chkSendLater";
			this.chkSendLater.UseVisualStyleBackColor = true;
			this.chkSendLater.CheckedChanged += new System.EventHandler(this.chkSendLater_CheckedChanged_1);
			// 
			// dtpTime
			// 
			resources.ApplyResources(this.dtpTime, "dtpTime");
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.ShowUpDown = true;
			this.dtpTime.Value = new System.DateTime(2013, 3, 7, 0, 0, 0, 0);
			// 
			// dtpDate
			// 
			resources.ApplyResources(this.dtpDate, "dtpDate");
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDate.Name = "dtpDate";
			// 
			// cmbTtsLng
			// 
			this.cmbTtsLng.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbTtsLng, "cmbTtsLng");
			this.cmbTtsLng.FormattingEnabled = true;
			this.cmbTtsLng.Items.AddRange(new object[] {
									resources.GetString("cmbTtsLng.Items"),
									resources.GetString("cmbTtsLng.Items1"),
									resources.GetString("cmbTtsLng.Items2")});
			this.cmbTtsLng.Name = "cmbTtsLng";
			this.cmbTtsLng.DropDownClosed += new System.EventHandler(this.cmbTtsLng_DropDownClosed);
			// 
			// chkTts
			// 
			resources.ApplyResources(this.chkTts, "chkTts");
			this.chkTts.Name = "chkTts";
			this.chkTts.UseVisualStyleBackColor = true;
			this.chkTts.CheckedChanged += new System.EventHandler(this.chkTts_CheckedChanged);
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			this.lblMessage.Name = "lblMessage";
			// 
			// QualaRixMain
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.pctLogo);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.Name = "QualaRixMain";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QualaRixMain_FormClosing);
			this.Load += new System.EventHandler(this.QualaRix_Load);
			((System.ComponentModel.ISupportInitialize)(this.pctLogo)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
			
		}
		
		#endregion

		private void QualaRix_Load(object sender, System.EventArgs e)
		{
			
		}

		//Sms message counter
		private void Counter(SmsLengthCalculator slc)
		{
			try
			{
				// Worked trace: if getLength is 170 and getParts is 2, lblCounter reads "2/170". A
				// length of 0 leaves the count at "0" and disables btnGo, so an empty message
				// cannot be sent.
				string chrsLeft = slc.getLength.ToString();
				string smsCount = "0";
				if (slc.getLength > 0){
					smsCount = slc.getParts.ToString();
					btnGo.Enabled = true;
				}else{
					btnGo.Enabled = false;
				}
				lblCountCost.Text=smsCount;
				lblCounter.Text=smsCount+"/"+chrsLeft;
			}catch(Exception ex){Console.WriteLine(ex.ToString());}
		}

		private void cmbNumbers_SelectedIndexChanged(object sender, System.EventArgs e)
		{ try{
				// Takes the text after the first '+' and drops the final '>'. For "Ann   <+3161>",
				// '+' is at 7 and the length is 13, so Substring(8, 4) gives "3161". A '+' inside
				// the name would shift the start.
				int intStart = cmbNumbers.SelectedItem.ToString().IndexOf("+");
				int intLength = cmbNumbers.SelectedItem.ToString().Length;
				string strNum = cmbNumbers.SelectedItem.ToString().Substring(intStart+1,intLength-intStart-2);
				txtNumber.Text=strNum;
				// Picking one contact cancels send-to-all.
				chkSentAll.Checked=false;
			}catch(Exception ex){
	            Logging.Log("smsboxmain cmbnumber selectionchanged",ex); 
	        }
		}

		private void cmbGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try{ 
				// NumberList is replaced here, so any earlier send-to-all choice is cleared with
				// it.
				fillComboboxNumbers(cmbGroup.SelectedItem.ToString());
				chkSentAll.Checked=false;
			}catch(Exception ex){
	            Logging.Log("smsboxmain cmbgroup selectionchanged",ex); 
	        }
		}

		private void chkSentAll_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unticked by any means, the box takes its placeholder out of the number field too.
			if(!chkSentAll.Checked && txtNumber.Text=="Sent To All")
				txtNumber.Text="";
		}

		private void chkSentAll_CheckStateChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// For a CheckBox, Checked has already toggled when Click fires, so chk.Checked is the new
		/// state.
		/// </summary>
		private void chkSentAll_Click(object sender, System.EventArgs e)
		{
			CheckBox chk=(CheckBox)sender;
			if(cmbNumbers.Items.Count!=0)
			{
				if(chk.Checked)
					txtNumber.Text="Sent To All";
				if(!chk.Checked)
					txtNumber.Text="";
			}
			else
			{
				MessageBox.Show("Select a group first.");
				// Setting Checked raises CheckedChanged, which clears the placeholder only if it
				// is present.
				chk.Checked=false;
			}
		}

		private void btnNumbers_Click(object sender, System.EventArgs e)
		{
			try{openTelephoneBook(false);}catch(Exception ex){
	            Logging.Log("smsboxmain btnnumbers",ex); 
	        }
		}
		//opens the telephonebook window
		private void openTelephoneBook(bool isCSVImport){
			
			try 
			{
			// The phone book receives this form's location.
			TelephoneBook phoneBook=new TelephoneBook(Location);
			// This form becomes an MDI container so the phone book opens inside it. The main panel
			// is hidden to make room; child_FormClosed reverses both.
			IsMdiContainer = true;
    		phoneBook.MdiParent = this;
    		panel1.Visible=false;
    		phoneBook.Show();
    		phoneBook.Location=new Point(0, 0);
    		if(isCSVImport){phoneBook.Import();}
    		// A handler is attached on each opening, so every phone book window restores the panel
    		// when it closes.
    		phoneBook.FormClosed += new System.Windows.Forms.FormClosedEventHandler(child_FormClosed);
			}catch(Exception ex){
	            Logging.Log("smsboxmain opentelephonebook",ex); 
	        }
		}
		private void child_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) 
		{
			try{
	            // The phone book may have changed group files, so the groups are rebuilt and the
	            // numbers stay empty until a group is chosen again.
	            panel1.Visible=true;
	            IsMdiContainer = false;
	            cmbNumbers.Items.Clear();
		        cmbNumbers.Enabled=false;
		        fillComboboxGroup();
	        }catch(Exception ex){
	            Logging.Log("smsboxmain child_formclosed",ex); 
	        }
		}

		private void importCSVToolStripMenuItem_Click_1(object sender, EventArgs e)
		{
			//import file
			openTelephoneBook(true);
		}
		
		void changeLoginToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The login dialog is modal. This form is hidden while it runs and closed once it
			// returns.
			Login login=new Login(true);
            Visible=false;
            login.ShowDialog();
            this.Close();
		}
		
		void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		void telephonebookToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			openTelephoneBook(false);
		}
		
		void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			About about=new About();
			about.Show();
		}
		
		void websiteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start("http://www.textservice.example");
		}
		
		void helpToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			Process.Start("http://www.textservice.example/nl/dtc.htm");
		}
		
		//Opens QualaRix
		void boxToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Modal, so the main window waits until the box is closed.
			Box box = new Box();
			box.ShowDialog();
		}
		
		//Check credit balance
		void balanceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			credits();
		}
		
		private void credits()
		{
			try{
				CheckLogin checkLogin=new CheckLogin();
		        // Shows the third element of Read()'s result. Only WebException is caught here;
		        // any other exception propagates to the menu click.
		        toolStripTxtBalance.Text =checkLogin.Read()[2]+" credits."; 
			}catch(WebException){toolStripTxtBalance.Text="Connection problem.";}
		}
		
		private void child_FormClosed2(object sender, System.Windows.Forms.FormClosedEventArgs e) 
		{
			panel1.Visible=true;
			IsMdiContainer = false;
		}
		
		void QualaRixMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}
		
		//Send a message to developer
		void feedbackToolStripMenuItem_Click(object sender, EventArgs e)
		{   
			new BugReport.Report("dtc",Settings.Version,Settings.Login,Settings.Proxy);
		}
		
		void cmbTtsLng_DropDownClosed(object sender, EventArgs e)
		{
			// Choosing a voice language ticks TTS, which enables cmbTtsLng through
			// chkTts_CheckedChanged.
			chkTts.Checked = true;
		}
		
		void chkSendLater_CheckedChanged_1(object sender, EventArgs e)
		{
			if(chkSendLater.Checked){
				// Both pickers reset to now. MinDate blocks earlier days, while GetDate rejects a
				// past time on today's date.
				dtpTime.Value = DateTime.Now;
				dtpDate.Value = DateTime.Now;
				dtpDate.MinDate = DateTime.Now;
				dtpDate.Enabled = true;
				dtpTime.Enabled = true;
			}else{
				dtpTime.Enabled = false;
				dtpDate.Enabled = false;
			}
		}
		
		//Limit the message length and update the counter
		void txtMessage_TextChanged(object sender, EventArgs e) {
        	try
            {
                // lastMessageText holds the last accepted text. It starts as "" and must be updated
                // only when text is accepted.
                string oldValue = lastMessageText;
                string newValue = ((TextBox)sender).Text;
                if (!oldValue.Equals(newValue))
                {
                    SmsLengthCalculator slc = new SmsLengthCalculator(newValue);
                    // Text over 459 is reverted to the last accepted value. That assignment raises
                    // this handler again with equal old and new values, and the Equals guard stops
                    // the repeat.
                    if (slc.getLength > 459)
                    {
                        txtMessage.Text = oldValue;
                    }
                    else
                    {
                    	lastMessageText = newValue;
                        this.Counter(slc);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
		
       private void chkTts_CheckedChanged(object sender, EventArgs e)
        {
			// The language choice is usable only while TTS is ticked.
			if (chkTts.Checked == true) {
				cmbTtsLng.Enabled = true;
			} else {
				cmbTtsLng.Enabled = false;
			}
        }    
	}
}
