using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace QualaRix
{
	/// <summary>
	/// Summary description for TelephoneBook.
	/// </summary>
	public partial class TelephoneBook : Form
	{
		bool cellChanged;
		string groupName = Settings.StandardGroupName;
		bool validated = true;
		DataSet ds = new DataSet();
		bool closeMainProgram = true;
		private Button btnSave;
		private DataGridView dataGridViewQualarix;
		private Label lblText;
		private Label lblCountryCode;
		private Button btnDelete;
		private Button btnCancel;
		private Button btnImport;
		private ComboBox cmbGroup;
		private Label lblGroup;
		private Button btnNew;
		private Panel panel1;

		public TelephoneBook(Point location)
		{
			try
			{
				InitializeComponent();
				lblCountryCode.Text = "Countrycode is: " + Settings.CountryCode;
				fillCombobox();
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook", ex);
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			saveChanges();
			closeMainProgram = false;
			this.Close();
		}

		private void saveChanges()
		{
			try
			{
				if (validated)
				{
					// Nothing is written while no group is loaded into the grid.
					if (dataGridViewQualarix.DataSource != null)
					{
						var t = (DataTable)dataGridViewQualarix.DataSource;
                        // The grid table is written to the saved group file, and then the temp
                        // file is removed, because its edits are now saved.
                        t.WriteXml(Settings.Map + Settings.FileNameTelephonebook + groupName + ".xml", XmlWriteMode.IgnoreSchema);
                        XmlTelephonebook.RemoveNodes(Settings.FileNameTelephonebook + groupName + ".xml");
						File.Delete(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");
					}
				}
			}
			catch (Exception ex)
			{
				Logging.Log("telephonebook savechanged", ex);
			}
		}

		private void dataGridViewQualarix_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			//
			// When changing a value, we check if there is a value entered for name. If not > name = no name
			//
			try
			{
				// The row is taken from the current cell, not from e.RowIndex.
				int rij = dataGridViewQualarix.CurrentCell.RowIndex;

				// A number without a name gets the name "No name".
				if (dataGridViewQualarix.Rows[rij].Cells[1].Value.ToString() != "" &&
				    dataGridViewQualarix.Rows[rij].Cells[0].Value.ToString() == "")
				{
					dataGridViewQualarix.Rows[rij].Cells[0].Value = "No name";
				}

				//Save xml temp file
				SaveXmlTemp();

				// Check for dubbels and convert 00-notation to country code notation
				// When cell in phone column has value.
				if (dataGridViewQualarix.Rows[rij].Cells[1].Value.ToString() != "")
				{
					// Add value to readXML document
					XmlTelephonebook.appendXml(dataGridViewQualarix.Rows[rij].Cells[0].Value.ToString(),
					                           dataGridViewQualarix.Rows[rij].Cells[1].Value.ToString(), groupName);

					// When a duplicate was found the grid is rebuilt from the temp file. Otherwise
					// only this cell is normalised, which fires this handler again for the same
					// row.
					if (CheckDubbelsImport())
					{
						// The typed value is already committed: the edit is only ended, as a second
						// commit would fire this handler again.
						dataGridViewQualarix.CancelEdit();
						saveDubbelImport();
					}
					else
					{
						dataGridViewQualarix.Rows[rij].Cells[1].Value = ParseInteger(dataGridViewQualarix.Rows[rij].Cells[1].Value.ToString());
					}
					cellChanged = true;
				}
				else
				{
					// An empty number is kept as "" rather than null.
					dataGridViewQualarix.Rows[rij].Cells[1].Value = "";
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook datagrid cellvaluechanged", ex);
			}
		}

		private void dataGridViewQualarix_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			//Save xml temp file
			SaveXmlTemp();
		}

		private string ParseInteger(string value)
		{
			/// <summary>
			/// Permit inserting numbers only in textbox
			/// </summary>
			try
			{
				if (string.IsNullOrEmpty(value))
				{
					return value;
				}
				// Keeps only ASCII digits, so "+32 (496) 12-34" reduces to "3249612 34" without
				// spaces. A value with no digits at all returns "".
				var sb = new StringBuilder();
				foreach (char t in value)
				{
					if ('0' <= t && t <= '9')
					{
						sb.Append(t);
					}
				}
				if (sb.ToString().Length == 0)
				{
					return "";
				}
				value = sb.ToString();
				// Digits only from here. A single leading 0 is national notation and is replaced by
				// the country code; with country code 32, "0496 12 34 56" becomes "32496123456". Any
				// other number whose first two digits differ from the code gets the code
				// prepended. A single-digit value makes Substring(0, 2) throw; the catch logs it
				// and the digits-only string is returned without a prefix.
				if (value.StartsWith("00"))
				{
					// International 00-notation: the country code follows the 00, which is dropped
					value = value.Substring(2);
				}
				else if (value.Substring(0, 1) == "0")
				{
					// Replace national notation to international notation
					value = Settings.CountryCode + value.Substring(1, value.Length - 1);
				}
				// Check for an international number starting with about ...
				else if (value.Substring(0, 2) != Settings.CountryCode)
				{
					value = Settings.CountryCode + value;
				}
				// Numbers longer than 16 digits are cut to their first 16.
				if (value.Length > 16)
				{
					value = value.Substring(0, 16);
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook parseinteger", ex);
			}
			return value;
		}

		private void TelephoneBook_Load(object sender, EventArgs e)
		{
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				if (cmbGroup.Text != "")
				{
					if (MessageBox.Show("Are you sure?", "Confirm", MessageBoxButtons.OKCancel) == DialogResult.OK)
					{
						// Clear out the grid
						dataGridViewQualarix.DataSource = null;
						// Delete the file
						File.Delete(Settings.Map + Settings.FileNameTelephonebook + groupName + ".xml");
						//fill combobox with groupnames, if some left
						cmbGroup.Items.Clear();
						// groupName still holds the deleted group, so its temp file can be removed
						// after the list is refilled.
						fillCombobox();
						if (File.Exists(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml"))
						{
							File.Delete(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");
						}
					}
				}
				else
				{
					MessageBox.Show("(!) Select group first.");
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook btndelete", ex);
			}
		}

		private void ReadCSV(DataSet ds)
		{
			/// <summary>
			/// Read external CSV file with numbers
			/// NUMBER;NAME
			/// </summary>
			try
			{
				int i = 0;
				//Save xml temp file
				SaveXmlTemp();
				//Ask File
				string pathCSV = promptFile(true);
				//Set start
				string[] items;
				List<string> temp = new List<string>();
				string[] lines = temp.ToArray();
				int startrecords = 0;
				if (pathCSV != "")
				{
					using (
						FileStream tFileStream = new FileStream(pathCSV, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					using (TextReader tStream = new StreamReader((Stream)tFileStream))
					{
						string tRow;
						//Read lines in csv and put then in an array
						while ((tRow = tStream.ReadLine()) != null)
						{
							temp.Add(tRow);
						}
						lines = temp.ToArray();
					}
					//Get the number of datarows in the grid BEFORE import
					if (dataGridViewQualarix.Rows[dataGridViewQualarix.CurrentCell.RowIndex].Cells[0].Value.ToString() == "")
					{
						startrecords = dataGridViewQualarix.Rows.Count - 2;
					}
					else
					{
						startrecords = dataGridViewQualarix.Rows.Count - 1;
					}
					if (lines != null && lines.Length > 0)
					{
						//Choices: ask for more then 1 group OR limit number of imports OR give warning
						if (lines.Length > (100 - startrecords))
						{
							if (
								MessageBox.Show(
									"(!) More then 100 items detected. Max 100 numbers per group allowed ! You can add " +
									(100 - startrecords) + " numbers. Proceed ?", "Warning", MessageBoxButtons.YesNo) ==
								DialogResult.No)
							{
								return;
							}
						}
						// The cap counts CSV lines, not accepted numbers, so skipped lines still
						// use up room.
						while ((i < lines.Length) && (i < (100 - startrecords)))
						{
							// A line without ';' or ',' is used as both name and number. Otherwise
							// the first field is the number and the second the name.
							if ((lines[i].IndexOf(';') == -1) && (lines[i].IndexOf(',') == -1))
							{
								if (ParseInteger(lines[i]) != "")
								{
									//if there is no name for a number
									XmlTelephonebook.appendXml(lines[i], lines[i], groupName);
									i++;
								}
								else
								{
									i++;
								}
							}
							else
							{
								// NAME - NUMBER order switched
								items = lines[i].Split(new[] {',', ';'});
								// A separated line needs a second field; with only "number;" the
								// split still yields an empty name.
								if (ParseInteger(items[0]) != "")
								{
									XmlTelephonebook.appendXml(items[1], items[0], groupName);
									i++;
								}
								else
								{
									i++;
								}
							}
						}
						//checkdubbels
						CheckDubbelsImport();
						saveDubbelImport();
					}
					else
					{
						MessageBox.Show("(!) No values are found in your CSV file.");
					}
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook readcsv", ex);
			}
		}

		private bool CheckDubbels(string value, int position)
		{
			/// <summary>
			/// Check if number is already in database or coming from an import
			/// </summary>
			try
			{
				// The grid's last row is the new-row placeholder and is skipped.
				int rowscount = dataGridViewQualarix.Rows.Count - 1;
                int i = 0;
				if (value != "")
				{
                    while(i < rowscount) 
					{
						// The row at position is the entry being checked and is not compared with
						// itself. The first other row with the same number is blanked and marked
						// "exists".
						if ((dataGridViewQualarix.Rows[i].Cells[1].Value.ToString() == value) && (i != position))
						{
							dataGridViewQualarix.Rows[i].Cells[1].Value = "";
							dataGridViewQualarix.Rows[i].Cells[0].Value = "exists";
							return true;
						}
                        i ++;
					}
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook checkdubbels", ex);
			}
			return false;
		}

		// Remove dubbels by XML search
		private bool CheckDubbelsImport()
		{
			bool found = false;
			try
			{
				//Declare vars for loop
				int i = 0;
				int x = 0;
				XmlDocument myXmlDocument = new XmlDocument();
				// Works on the temp file rather than the grid, so SaveXmlTemp must have written it
				// first.
				myXmlDocument.Load(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");
				//Select all numbers to check for duplicate
				XmlNodeList nl1 = myXmlDocument.GetElementsByTagName("Number");
				//Loop over the numbers
				for (; i < nl1.Count; i++)
				{
					// Convert to international notation
					nl1[i].InnerText = ParseInteger(nl1[i].InnerText);
					//compare with all other items
					x = 0;
					while ( x < nl1.Count)
					{
						if ((nl1[i].InnerText == ParseInteger(nl1[x].InnerText)) && (i != x))
						{
							nl1[i].InnerText = "";
							found = true;
							x ++;
						}
						else
						{
							x ++;
						}
					}
				}
				//save
				myXmlDocument.Save(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook checkdubbelsimport", ex);
			}
			return found;
		}

		private void saveDubbelImport()
		{
			/// <summary>
			/// Save and show things when a number is detected as duplicate
			/// </summary>
			try
			{
				XmlTelephonebook.RemoveNodes(Settings.FileNameTelephonebook + groupName + "_temp.xml");
				// The grid is detached before ds.Reset so it does not stay bound to tables that
				// are being cleared.
				dataGridViewQualarix.DataSource = null;
				ds.Reset();
				ds.ReadXml(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml", XmlReadMode.InferSchema);
				dataGridViewQualarix.DataSource = ds.Tables["Telephone"];
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook savedubbelsimport", ex);
			}
		}

		private void CheckNumbers()
		{
			/// <summary>
			/// Check numbers (change to cc-notation or not)
			/// </summary>
			try
			{
				//Check numbers on CC/'00', even if there are no dubbels
				//Get the number of datarows in the grid
				int aantalrijen = dataGridViewQualarix.Rows.Count - 1;
				//Declare vars for loop
				int i = 0;
				for (; i < aantalrijen; i++)
				{
					dataGridViewQualarix.Rows[i].Cells[1].Value =
						ParseInteger(dataGridViewQualarix.Rows[i].Cells[1].Value.ToString());
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook checknumbers", ex);
			}
		}

		private void SaveXmlTemp()
		{
			/// <summary>
			/// Save the xml temp file in case of reboot etc ...
			/// </summary>
			try
			{
                // The DataSet is written, trimmed through RemoveNodes and written again, so the
                // file ends up holding the full DataSet.
                ds.WriteXml(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml", XmlWriteMode.IgnoreSchema);
                XmlTelephonebook.RemoveNodes(Settings.FileNameTelephonebook + groupName + "_temp.xml");
                ds.WriteXml(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml", XmlWriteMode.IgnoreSchema);
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook xmlsavetemp", ex);
			}
		}

		private string promptFile(bool ja)
		{
			/// <summary>
			/// Ask file to import
			/// </summary>
			var diagFile = new OpenFileDialog();
			if (ja)
			{
				diagFile.InitialDirectory = ".\\";
				diagFile.Filter = "CSV files (*.csv)|*.csv|Text files (*.txt)|*.txt|All files (*.*)|*.*";
				diagFile.FilterIndex = 0;
				diagFile.RestoreDirectory = false;
				if (diagFile.ShowDialog() != DialogResult.OK)
				{
					return "";
				}
			}
			return diagFile.FileName;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			cancelChanges();
		}

		private void cancelChanges()
		{
			try
			{
				// With no group selected there is nothing to discard, so the window just closes.
				if (cmbGroup.SelectedIndex == (-1))
				{
					this.Close();
				}
				else
				{
					//throw away temp xml
					XmlTelephonebook.RemoveNodes(Settings.FileNameTelephonebook + groupName + ".xml");
					File.Delete(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");
					closeMainProgram = false;
					this.Close();
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook cancelchanges", ex);
			}
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			Import();
		}

        public void Import()
        {
            try
            {
                MessageBox.Show("(!) Format for CSV-file must be: NUMBER;NAME");
                /// Combo-met-items
                var groupCombo = new ComboBox();
                object[] groupItems = new object[cmbGroup.Items.Count];
                cmbGroup.Items.CopyTo(groupItems, 0);
                groupCombo.Items.AddRange(groupItems);
                var inputbox = new Inputbox();
                // The name is typed into a copy: groupName stays the shown group's until the
                // new one is selected, so its unsaved edits are saved or discarded there.
                var newGroupName = groupName;
                if (inputbox.InputBox("Import CSV...", @"Enter a new or existing group name:", ref newGroupName, groupCombo) ==
                    DialogResult.OK)
                {
                    //Sanitize groupName
                    newGroupName = parseGroupName(newGroupName);
                    CheckIfGroupExist();
                    // A name that becomes empty after sanitising is rejected before any file is
                    // created.
                    if (newGroupName == "" || newGroupName == " ")
                    {
                        MessageBox.Show("(!) Group name is not valid !");
                        return;
                    }
                    else
                    {
                        //File does not exist > make file
                        if (!File.Exists(Settings.Map + Settings.FileNameTelephonebook + newGroupName + ".xml"))
                        {
                            XmlTelephonebook.makeNewXmlFile(newGroupName);
                        }
                        //Read groups from disk files
                        fillCombobox();
                        cmbGroup.SelectedItem = newGroupName;
                        // A grid that already holds 100 rows gets no CSV import.
                        if (dataGridViewQualarix.Rows.Count >= 100)
                        {
                            MessageBox.Show("(!) Max of 100 numbers/group permitted.");
                        }
                        else
                        {
                            ReadCSV(ds);
                        }
                    }
                }
                //save it for sure, without checking
                saveChanges();
            }
            catch (Exception ex)
            {
                Logging.Log("telephonebook import", ex);
            }
        }

		private void cmbGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				//need to save all changes before switching groups
				if (cellChanged)
				{
					//ask
					DialogResult dg = MessageBox.Show("Save changes to group " + groupName.ToUpper() + " ?", "Save?",
					                                  MessageBoxButtons.YesNo);
					if (dg == DialogResult.Yes)
					{
						//Save the current 'temp'xml into the real one
						File.Replace((Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml"),
						             (Settings.Map + Settings.FileNameTelephonebook + groupName + ".xml"), null);
						File.Delete(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");
						cellChanged = false;
					}
					else if (dg == DialogResult.No)
					{
						//Remove all unsaved info & go on
						File.Delete(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");
						cellChanged = false;
					}
				}
				saveCellChanged();
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook cmbgroup selection changed", ex);
			}
		}

		private void saveCellChanged()
		{
			try
			{
				//Set current group name equal to the one that is chosen
				groupName = cmbGroup.SelectedItem.ToString();
				dataGridViewQualarix.DataSource = null;
				// A fresh DataSet replaces the field, so tables from the previous group are not
				// reused.
				ds = new DataSet();
				//file does not exist > make file
				if (!File.Exists(Settings.Map + Settings.FileNameTelephonebook + groupName + ".xml"))
				{
					XmlTelephonebook.makeNewXmlFile(groupName);
				}
				//Check if the temp file exists because some of its values can be unsaved.
				string temp = "";
				// An existing temp file holds unsaved edits and is read instead of the saved file.
				if (File.Exists(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml"))
				{
					temp = "_temp";
				}
				var myXmlDocument = new XmlDocument();
				myXmlDocument.Load(Settings.Map + Settings.FileNameTelephonebook + groupName + temp + ".xml");
				//make saure the xml doc is valid
				if (myXmlDocument.GetElementsByTagName("Telephone").Count == 0)
				{
					temp = "";
					XmlTelephonebook.makeNewXmlFile(groupName);
				}
				ds.ReadXml(Settings.Map + Settings.FileNameTelephonebook + groupName + temp + ".xml",
				           XmlReadMode.InferSchema);
				dataGridViewQualarix.DataSource = ds.Tables["Telephone"];
				// Adding a datahandler
				dataGridViewQualarix.CellValueChanged -=
					new DataGridViewCellEventHandler(dataGridViewQualarix_CellValueChanged);
				dataGridViewQualarix.CellValueChanged +=
					new DataGridViewCellEventHandler(dataGridViewQualarix_CellValueChanged);
				dataGridViewQualarix.UserDeletingRow -=
					new DataGridViewRowCancelEventHandler(dataGridViewQualarix_UserDeletingRow);
				dataGridViewQualarix.UserDeletingRow +=
					new DataGridViewRowCancelEventHandler(dataGridViewQualarix_UserDeletingRow);
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook saveselectionchanged", ex);
			}
		}

		private void fillCombobox()
		{
			/// <summary>
			/// Fill combobox with existing groups
			/// </summary>
			try
			{
				cmbGroup.Items.Clear();
				string[] myFiles = Directory.GetFiles(Settings.Map);
				// The combobox stays disabled unless at least one group file yields a name.
				cmbGroup.Enabled = false;
				foreach (string file in myFiles)
				{
					//if file is a telephonebook file & not a temp file
					if (file.Contains("telephonebook_") && !file.Contains("_temp") && !file.Contains("_debug") &&
					    file.Contains(".xml"))
					{
						string part;
						//get group name from file: what follows the prefix in the file's name, up to the extension
						int posUnderscore = file.Length - Path.GetFileName(file).Length + Settings.FileNameTelephonebook.Length - 1;
						int posPoint = file.LastIndexOf(".");
						if ((posPoint - posUnderscore) > 1)
						{
							part = file.Substring(posUnderscore + 1, (posPoint - posUnderscore - 1)).Trim();
							if (part != "")
							{
								cmbGroup.Items.Add(part);
								cmbGroup.Enabled = true;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook fillcombo", ex);
			}
		}

		private void btnNew_Click(object sender, EventArgs e)
		{
			try
			{
				var inputbox = new Inputbox();
				// Typed into a copy, as in Import.
				var newGroupName = groupName;
				if (inputbox.InputBox("New group...", @"Enter a new group name:", ref newGroupName, null) == DialogResult.OK)
				{
					//Sanitize groupName
					newGroupName = parseGroupName(newGroupName);
					CheckIfGroupExist();
					if (newGroupName == "")
					{
						MessageBox.Show("(!) Group name is not valid !");
						return;
					}
					else
					{
						// Selecting the new item fires SelectedIndexChanged, which creates and
						// loads the group file. The list is then rebuilt from disk and the group
						// selected again.
						cmbGroup.Items.Add(newGroupName);
						cmbGroup.SelectedItem = newGroupName;
						SaveXmlTemp();
						cmbGroup.Items.Clear();
						fillCombobox();
						cmbGroup.SelectedItem = newGroupName;
					}
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook btnnew", ex);
			}
		}

		// Sanitizes the name it is given, which hides the groupName field.
		private string parseGroupName(string groupName)
		{
			try
			{
				if (groupName == "" || groupName == " ")
				{
					return "";
				}
				// First letter upper case, the rest lower case, spaces to '_': "my GROUP" becomes
				// "My_group". A null result comes only from an exception here.
				string toUp = groupName.Substring(0, 1).ToUpper();
				string temp = groupName.Substring(1, (groupName.Length) - 1).ToLower();
				groupName = toUp + temp;
				groupName = groupName.Replace(" ", "_");
				//remove special chars
				return RemoveSpecialCharacters(groupName);
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook parsegroupname", ex);
			}
			return null;
		}

		private string RemoveSpecialCharacters(string str)
		{
			var sb = new StringBuilder();
			foreach (char c in str)
			{
				// Only ASCII letters, digits, '.' and '_' survive, because the name becomes part
				// of a file path.
				if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_')
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		private void CheckIfGroupExist()
		{
			/// <summary>
			/// Check if a given group name exist
			/// </summary>
			try
			{
				for (int i = 0; i < cmbGroup.Items.Count; i++)
				{
					if (cmbGroup.Items[i].ToString() == groupName)
					{
						break;
					}
				}
			}
			catch(Exception ex)
			{
				Logging.Log("telephonebook checkifgroupexist", ex);
			}
		}

		private void TelephoneBook_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// closeMainProgram is cleared before every deliberate Close, so this prompt
				// appears only on an unplanned close with edits in a selected group.
				if (cmbGroup.SelectedIndex != (-1) && closeMainProgram && cellChanged)
				{
					if (MessageBox.Show("Do you want to save changes?", "Save", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						saveChanges();
						closeMainProgram = false;
						// Close is called again from within FormClosing; closeMainProgram is
						// already false, so the prompt is not repeated.
						this.Close();
					}
					else
					{
						cancelChanges();
					}
				}
			}
			catch (Exception ex)
			{
				Logging.Log("telephonebook formclosing", ex);
			}
		}
	}
}
