/*
 * Lets an administrator upload a semicolon-separated file and insert its rows into
 * tblWASActivation. Each row is tagged with the project and import type chosen in two drop-downs.
 * Page_Load reads the session's LPWebFrontend object, sends visitors who are not logged in or not
 * administrators elsewhere, and fills labels and drop-downs on the first request.
 * ButtonStartImport_Click runs Import, which saves the upload under the configured export path and
 * reads it line by line. For each data row it queues a duplicate-check SELECT and an INSERT or
 * empty placeholder, then runs them in file order. Rejected or failed rows go to errors.csv behind
 * a link, and a summary shows how many rows were added and how many had errors.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Win32;
using de.renvonex.common.swbase;

namespace LPWebFrontend
{
	/// <summary>
	/// Code-behind for the import page; its controls are bound by field name from the markup, and
	/// all work happens in the event handlers wired in InitializeComponent.
	/// </summary>
	public class LPWASImport : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
		protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
		protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
		protected System.Web.UI.WebControls.Label LabelError;
		protected System.Web.UI.WebControls.Label LabelTools;
		protected System.Web.UI.WebControls.HyperLink HyperLinkChangePassword;
		protected System.Web.UI.WebControls.HyperLink HyperLinkCustomizeViewAndModifyScreen;
		protected System.Web.UI.WebControls.HyperLink HyperLinkImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManageUsers;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyRequest;
		protected System.Web.UI.WebControls.Image ImageTool;
		protected System.Web.UI.WebControls.Label LabelToolHeader;
		protected System.Web.UI.WebControls.Label LabelInformation;
		protected System.Web.UI.WebControls.Label LabelProject;
		protected System.Web.UI.WebControls.DropDownList DropDownListProjects;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorProject;
		protected System.Web.UI.WebControls.Label LabelImporttype;
		protected System.Web.UI.WebControls.DropDownList DropDownListImporttype;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorImportType;
		protected System.Web.UI.WebControls.Label LabelSelect;
		protected System.Web.UI.WebControls.Button ButtonStartImport;
		protected System.Web.UI.WebControls.Button ButtonCancel;
		protected System.Web.UI.WebControls.Label LabelSummaryHead;
		protected System.Web.UI.WebControls.Label LabelSummary;
		protected System.Web.UI.WebControls.HyperLink HyperLinkErrors;
		protected HtmlInputFile uploadCSV;
		protected System.Web.UI.WebControls.Label LabelHeader;
		protected System.Web.UI.WebControls.Label LabelReqInfo;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDGImport;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManReq;
		protected System.Web.UI.WebControls.Label LabelUsernameMenu;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManAct;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRestartService;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDImport;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManUsrs;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRSumHead;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRSumLine;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRSumDetail;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRSumErrors;

		/// <summary>
		/// Taken from the session in Page_Load on every request; Import, FillLabels and FillCombos
		/// read the language, projects and user rights from it, so they must run after Page_Load.
		/// </summary>
		private LPWebFrontend lpwebfrontend;

		/// <summary>
		/// Shows or hides the four summary rows together; the getter reports only the header row.
		/// Page_Load hides them on each request and Import shows them once an import has run.
		/// </summary>
		private bool SumVisibility 
		{
			set 
			{
				TRSumHead.Visible = value;
				TRSumLine.Visible = value;
				TRSumDetail.Visible = value;
				TRSumErrors.Visible = value;
			}
			get 
			{
				return TRSumHead.Visible;
			}
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a T-SQL string literal, e.g. O'Neil
		/// becomes O''Neil; the caller adds the surrounding quotes.
		/// </summary>
		private static string SqlQuote(string value)
		{
			return value.Replace("'", "''");
		}

		/// <summary>
		/// A value that parses as a long with the invariant culture is written as a bare number,
		/// e.g. "0042" becomes 42; anything else becomes a quoted literal, e.g. "ab" becomes 'ab'
		/// and an empty cell becomes ''.
		/// </summary>
		private static string SqlNumber(string value)
		{
			long number;
			if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				return number.ToString(CultureInfo.InvariantCulture);
			return "'" + SqlQuote(value) + "'";
		}

		/// <summary>
		/// The header columns the import writes, in lower case, as the data rows' switch names them.
		/// </summary>
		private static readonly string[] ImportColumns = { "entrykey", "moduleid", "externalgroup", "externalid", "islocked", "maxtries", "checklicencedays" };

		/// <summary>
		/// Trims the header name and wraps it in square brackets, doubling any closing bracket, so
		/// " MaxTries " becomes [MaxTries].
		/// </summary>
		private static string SqlName(string name)
		{
			return "[" + name.Trim().Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Reports its outcome only through LabelError, LabelSummary and HyperLinkErrors;
		/// exceptions inside the try are logged and shown rather than rethrown.
		/// </summary>
		private void Import() 
		{
			int added = 0;
			int errorcount = 0;
			// The exportpath setting must be a non-empty local directory path, since its last
			// character is read here before the try block begins.
			string ExportFilePath = ConfigurationSettings.AppSettings["exportpath"];
			string pExportFilePath = "";
			string letzt = "" + ExportFilePath[ExportFilePath.Length-1];
			string errorcsv = "";
			string[] extPathFragment = ExportFilePath.Split('\\');
			// Builds the link folder from the path's second-to-last segment: "C:\web\export\"
			// splits into C:, web, export and an empty string, giving "export"; a doubled trailing
			// backslash leaves that slot empty, so the segment before is used.
			string extPathFinal = extPathFragment.GetValue(extPathFragment.Length-2).ToString();
			if (extPathFinal == "") 
				extPathFinal = extPathFragment.GetValue(extPathFragment.Length-3).ToString();
			//Change Attribute NavigateUrl (Link to Export/CSV-Files dictionary)

			if (letzt != @"\") ExportFilePath += @"\";
			// for use in aspx it must be an url
			extPathFinal += "/errors.csv";
			// Directory, now ending in a backslash, used for both import.csv and errors.csv.
			pExportFilePath = ExportFilePath;

			try 
			{
				// Lines for errors.csv, each being the original file line plus ";" and the error
				// text.
				ArrayList fileentry = new ArrayList();
				ArrayList summarentry = new ArrayList();

				//Alle Felder ausgefüllt ?
				if ((DropDownListProjects.SelectedValue != "") && (DropDownListImporttype.SelectedValue != ""))
					if (uploadCSV.Value != "") 
					{
						// These two flags are set by any data row and never reset, so they
						// describe the whole file rather than one row.
						bool keyexist = false;
						bool moduleexist = false;
						string values = "";
						string columns = "";
						string joinQuery = "";
						string projectname = DropDownListProjects.SelectedValue;
						// Becomes 1 for the "key" import type and 2 otherwise; appended to every
						// INSERT.
						long keytype = 0;
						// A missing session value throws here and lands in the outer catch.
						string sAktUser = Session["Username"].ToString();
						ArrayList Sql = new ArrayList();
						// One SELECT per data row, kept index-aligned with Sql.
						ArrayList DuplicateChecks = new ArrayList();
						// Header names in their kept order, followed by Projectname and KeyType;
						// data cells are matched to them by position.
						ArrayList Fields = new ArrayList();
						// Header positions of removed ProjectName and KeyType columns, in
						// ascending order.
						ArrayList Dropped = new ArrayList();
						bool headerRead = false;
						LabelError.Visible = false;

						//Lizenzen anlegen ? !! (Lizenzverwaltung) --> dann wird keytype auf 2 gesetzt

						if (DropDownListImporttype.SelectedValue == "key") 
						{
							keytype = 1;
						} 
						else 
						{
							keytype = 2;
						}

						HttpPostedFile file=uploadCSV.PostedFile;

						// The previous import.csv is removed before the new upload is saved under
						// the same name.
						File.Delete(pExportFilePath  + "import.csv");
						if (file.InputStream.CanRead)
						{
							file.SaveAs(pExportFilePath + "import.csv"); 
						}
						else 
						{
							// Processing still continues to the reader below after this message.
							LabelError.Text += LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 17); // Die Datei ist schreibgeschützt!
							LabelError.Visible = true;
						}

						//--- read and insert inti Database 
						CSVReader reader = new CSVReader(pExportFilePath + "import.csv");
						String [] words;
						// Only the first element of each returned array is used, as the whole
						// line, and split on semicolons here; the loop ends when the reader
						// returns null.
						while ((words = reader.GetCSVLine()) != null) 
						{
							// Each line is kept in summarentry. Index 0 is the header, so data row
							// n sits at index n+1 there but at index n in Sql and DuplicateChecks.
							summarentry.Add(words.GetValue(0).ToString());
							String [] cells = words.GetValue(0).ToString().Split(';');
							if (headerRead == true) 
							{   //safe a sql request in array sql and summary informationen 
								ArrayList row = new ArrayList(cells);
								// Removing from the highest index down keeps earlier positions
								// valid: header EntryKey;ProjectName;ModuleID;KeyType gives
								// Dropped [1,3], so row K1;P;M1;1 loses index 3, then 1, leaving
								// K1;M1.
								for (int i = Dropped.Count - 1; i >= 0; i--)
									if ((int)Dropped[i] < row.Count) row.RemoveAt((int)Dropped[i]);
								cells = (String[])row.ToArray(typeof(String));
								string errString = "";
								// Cell i is named by Fields[i]; a separator is added before each
								// cell and taken back in the default branch.
								for (int i = 0; i < cells.GetLength(0); i++) 
								{
									if (values != "") values = values + ", ";
									string aktField = Fields[i].ToString();	
									switch(aktField.ToLower()) 
									{
										// An empty key rejects the row, as does a key over 255
										// characters; the key also forms the duplicate check's
										// WHERE clause.
										case "entrykey":
											if (cells.GetValue(i).ToString() != "") keyexist = true;
											else errString = errString + LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", aktField) + " ";
											if (joinQuery != "") joinQuery = joinQuery + " and ";
											joinQuery = joinQuery + "EntryKey = '" + SqlQuote(cells.GetValue(i).ToString()) + "'";
											values = values + "'" + SqlQuote(cells.GetValue(i).ToString()) + "'";
											if (cells.GetValue(i).ToString().Length > 255) errString = errString + LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "too.long", aktField, "255") + " ";
											break;
										case "moduleid":
										case "externalgroup":
										case "externalid":
											// These three are quoted strings of at most 50
											// characters; only a non-empty ModuleID sets
											// moduleexist.
											if ((aktField.ToLower() == "moduleid") && (cells.GetValue(i).ToString() != "")) moduleexist = true;
											if (cells.GetValue(i).ToString().Length > 50) errString = errString + LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "too.long", aktField, "50") + " ";
											values = values + "'" + SqlQuote(cells.GetValue(i).ToString()) + "'";
											break;
										case "islocked":
											// Yes maps to 1 and no to 0; any other text records an
											// error and still writes 0, though the row is then
											// rejected.
											int locked = 0; // setting bool vlaue
											if (SWUtil.isStrYes(cells.GetValue(i).ToString())) locked = 1;
											else if (SWUtil.isStrNo(cells.GetValue(i).ToString())) locked = 0;
											else errString = errString + LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", aktField, LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 60 )) + " ";
											values += locked;
											break;
										case "maxtries":
										case "checklicencedays":
											// More than four characters rejects the row, e.g.
											// "12345"; "9999" is written as 9999 through
											// SqlNumber.
											if (cells.GetValue(i).ToString().Length > 4) errString = errString + LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "too.long", aktField, "4") + " ";

											values += SqlNumber(cells.GetValue(i).ToString());
											break;
										default:
											// The column is not in the INSERT list, so the separator just added is taken off again.
											if (values != "") values = values.Substring(0, values.Length - 2);
											// A value in a column outside ImportColumns rejects
											// the row and shows the message; empty values there
											// are ignored.
											if (cells.GetValue(i).ToString() != "") 
											{
												errString = errString + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 153) + " ";
												LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 153);
												LabelError.Visible = true;
											}
											break;
									}
								}
								// Matches the ", Projectname, KeyType" that the header step
								// appended to the end of the column list.
								values = values + ", '" + SqlQuote(projectname) + "', " + keytype;
								// Added for every data row, rejected or not, so index i always
								// refers to the same row in Sql and DuplicateChecks.
								DuplicateChecks.Add("SELECT * FROM tblWASActivation WHERE " + joinQuery);
								joinQuery = "";
								if (errString == "") 
								{ 
									// Tries starts at 0, Created is the server time, and CreatedBy
									// is the logged-in user.
									Sql.Add("INSERT INTO tblWASActivation (" + columns + ", Tries, Created, CreatedBy) VALUES (" + values + ", 0, getdate(), '" + SqlQuote(sAktUser) + "')");
								}
								else //--- error occured to add error messages to file  
								{
									// An empty placeholder keeps Sql aligned with DuplicateChecks
									// and summarentry for rejected rows.
									Sql.Add("");
									fileentry.Add(words.GetValue(0).ToString() + ";" + errString);
								}

								// Reset per row; columns, in contrast, is built once from the
								// header and reused.
								values = "";
							} 
							else 
							{ //first import csv line
								// ProjectName and KeyType columns in the file are dropped, here and
								// from every data row. They always come from the page selection instead.
								for (int i = 0; i < cells.GetLength(0); i++) 
									if ((cells.GetValue(i).ToString().ToLower() != "projectname") && (cells.GetValue(i).ToString().ToLower() != "keytype"))
								{
									// Unknown columns stay out of the column list; their values are only checked.
									if (Array.IndexOf(ImportColumns, cells.GetValue(i).ToString().ToLower()) != -1)
									{
										if (columns != "") columns = columns + ", ";
										columns += SqlName(cells.GetValue(i).ToString());
									}
									Fields.Add(cells.GetValue(i).ToString());
								}
									else Dropped.Add(i);
								// Appended once, after all header columns, so it always closes the
								// column list.
								columns += ", Projectname, KeyType";
								Fields.Add("Projectname");
								Fields.Add("KeyType");
							}
							// Every line after the first is treated as data.
							headerRead = true;
						}
						reader.Dispose();
						//---
						if (DropDownListImporttype.SelectedValue == "key") moduleexist = true;
						// Without a non-empty EntryKey, or a ModuleID for module imports, nothing
						// is inserted, but rows already rejected still go to errors.csv.
						if (keyexist && moduleexist != false) 
						{  // insert data in database
							if (Sql.Count > 0) 
							{
								string conn = ConfigurationSettings.AppSettings["db"];
								SqlConnection connection = new SqlConnection(conn);
								SqlCommand command = new SqlCommand();
								command.Connection = connection;
								// Rows run in file order, so if two rows share a key, the first is
								// inserted and the second's check finds it and reports it as a
								// duplicate.
								for (int i = 0; i < Sql.Count; i++) 
								{				
									string select = DuplicateChecks[i].ToString();
									SqlDataAdapter adapter = new SqlDataAdapter(select, connection);
									DataSet ds = new DataSet();
									// The duplicate check also runs for rejected rows, so a
									// rejected row whose key already exists is listed twice in
									// errors.csv.
									adapter.Fill(ds);
									if (ds.Tables[0].Rows.Count == 0) 
									{
										if (Sql[i].ToString() != "") 
										{
											command.CommandText = Sql[i].ToString();
											try 
											{
												// The connection is opened and closed around each
												// insert; a failing insert is logged, listed in
												// errors.csv, and the loop carries on with the next
												// row.
												connection.Open();
												command.ExecuteNonQuery();
												added++;
											}
											catch (System.Exception ex) 
											{
												LPWebFrontend.LogError("Error while executing '" + Sql[i].ToString() + "': ", ex);
												// summarentry holds the header at index 0, hence i +
												// 1.
												fileentry.Add(summarentry[i + 1].ToString() + ";" + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 156));
												LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 156);
												LabelError.Visible = true;
											}
											finally 
											{
												connection.Close();
											}
										}
									} 
									else 
									{
										fileentry.Add(summarentry[i + 1].ToString() + ";" + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 20)); 
										// already insertet
									}
								}
							}
						} 
						else 
						{
							LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 19);
							LabelError.Visible = true;
						}
						///error.csv create
						if (fileentry.Count > 0) 
						{
							// errorcount counts errors.csv lines, so a row listed twice counts
							// twice; the header line, with an Errors column added, is written only
							// before the first entry.
							for (int i = 0; i < fileentry.Count; i++) 
							{
								errorcount++;
								if (i == 0) errorcsv += summarentry[0].ToString() + ";Errors" + "\n"; 
								errorcsv += fileentry[i].ToString() + "\n";
							}
							// File.Create replaces any errors.csv left by an earlier import.
							using (FileStream w = File.Create(pExportFilePath+"errors.csv"))
							{
								byte[] buffer = new UTF8Encoding(true).GetBytes(errorcsv);
								w.Write(buffer, 0, buffer.Length);
								w.Close();
								HyperLinkErrors.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 159);
								// Points at the relative URL built from the export folder name at
								// the start of Import.
								HyperLinkErrors.NavigateUrl = extPathFinal;
								HyperLinkErrors.Visible = true;
							}
						}
						//---

						//Zusammenfassung des Imports anzeigen
						LabelSummary.Text = added + " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 157) + "<br><br>";
						LabelSummary.Text = LabelSummary.Text + errorcount + " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 158);
						// Shown whenever a file was selected, even if no row was added.
						SumVisibility = true;

					}
					else
						LabelSelect.Visible = true;
			}
			catch (Exception exc) 
			{
				// Any exception in the import, including an unreadable file or a failing duplicate
				// check, ends the whole import here.
				LPWebFrontend.LogError("Error during import: ",exc);
				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 21) + " " + exc.Message;
				LabelError.Visible = true;
			}
		}

		/// <summary>
		/// Sets every caption for the session's language; Page_Load calls it only on the first
		/// request of the page.
		/// </summary>
		private void FillLabels() 
		{
			LPWebFrontend.LogDebug("Import.FillLabels called");  

			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 8);
			LabelToolHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			LabelVersion.Text = lpwebfrontend.Version;

			HyperLinkUserSettings.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkImport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 9);

			HyperLinkManageUsers.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
			HyperLinkManuallyRequest.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 257);
			HyperLinkManuallyActivation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 276);
			
			HyperLinkRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 298);
			
			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 152);
			HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);
			HyperLinkHelp.NavigateUrl = "http://www.help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);

			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
			LabelHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 161);
			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			ButtonStartImport.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 13) + " ";
			ButtonCancel.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 34) + " ";
			LabelSelect.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 14);
			LabelSummaryHead.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 162);
			LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 163);
			LabelProject.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85);
			LabelImporttype.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 243);
			RequiredFieldValidatorProject.ErrorMessage = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85) );
			RequiredFieldValidatorImportType.ErrorMessage = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 243));
		}

		/// <summary>
		/// Loads projects from the configured XML file if the session has none yet; a positive
		/// result code is shown as an error, and the list is then filled with whatever projects are
		/// loaded.
		/// </summary>
		private void FillCombos() 
		{
			LPWebFrontend.LogDebug("Import.FillCombos called");  

			if (lpwebfrontend.projects.Count == 0)
			{     //we have to get the projects from the service if not in the project-array
				int ret = lpwebfrontend.projects.readFromXML(ConfigurationSettings.AppSettings["licprotectorwsconfig"]);
				if (ret > 0)
				{
					LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 303) + " " + LPWebFrontend.GetRequestResultString(ret.ToString(), 0);
					LabelError.Visible = true;
				}
			}

			DropDownListProjects.Items.Clear();
			// The empty first entry makes RequiredFieldValidatorProject demand a real choice, and
			// Import checks for it too.
			DropDownListProjects.Items.Add("");
			foreach (LpWeb.WebProject p in lpwebfrontend.projects) 
			{
				DropDownListProjects.Items.Add(p.ProjectID);
			}
			DropDownListProjects.SelectedIndex = 0;
			
			DropDownListImporttype.Items.Clear();
			ListItem i = new ListItem();
			i.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 173);
			// The values "key" and "module" are what Import and
			// DropDownListImporttype_SelectedIndexChanged test; there is no empty entry, so "key"
			// is preselected.
			i.Value = "key";
			DropDownListImporttype.Items.Add(i);
			i = new ListItem();
			i.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 174);
			i.Value = "module";
			DropDownListImporttype.Items.Add(i);
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.LinkButtonLogout.Click += new System.EventHandler(this.LinkButtonLogout_Click);
			this.DropDownListImporttype.SelectedIndexChanged += new System.EventHandler(this.DropDownListImporttype_SelectedIndexChanged);
			this.ButtonStartImport.Click += new System.EventHandler(this.ButtonStartImport_Click);
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Runs on every request, postbacks included, so errors and the summary are hidden again
		/// before any handler runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
			LabelError.Visible = false;
			LabelError.Text = "";
			bool checkaccess = true;
			LabelSelect.Visible = false;
			SumVisibility = false;
			try 
			{
				// An empty username, or a missing session value caught below, sends the user to
				// the login page with the timeout flag.
				if (Session["Username"].ToString() == "") Server.Transfer("Login.aspx?timeout=true");
				else if (!lpwebfrontend.userloggedin.IsAdmininstrator )
					checkaccess = false;
				else
					LabelUsernameMenu.Text = Session["Username"].ToString();
			} 
			catch(Exception)
			{
				Server.Transfer("Login.aspx?timeout=true");
			}
			LPWebFrontend.LogPaging("LPWASImport.aspx");  
			// Menu links the user has no right to are hidden and their cell's class is cleared.
			if (!lpwebfrontend.userloggedin.CanTools ) 
			{
				HyperLinkManuallyActivation.Visible = false;
				HyperLinkManuallyRequest.Visible = false;
				TDManReq.Attributes["class"] = "";
				TDManAct.Attributes["class"] = "";
			}
			if (!lpwebfrontend.userloggedin.IsAdmininstrator ) 
			{
				HyperLinkManageUsers.Visible = false;
				HyperLinkImport.Visible = false;
				HyperLinkRestartService.Visible = false;
				TDImport.Attributes["class"] = "";
				TDManUsrs.Attributes["class"] = "";
			}

			// Non-administrators are transferred to the tools page with access denied; others get
			// labels and lists filled only on the first request.
			if (checkaccess) 
			{
				if (!IsPostBack) 
				{
					FillLabels();
					FillCombos();
				}
			}
			else
				Server.Transfer("LPWASTools.aspx?access=denied");
		}

		/// <summary>
		/// For module imports the information text marks ModuleID with an asterisk, matching the
		/// ModuleID rule enforced in Import.
		/// </summary>
		private void DropDownListImporttype_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("Import.SelectedIndexChanged called");
			if (DropDownListImporttype.SelectedValue == "module")
				LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 163).Replace("ModuleID","ModuleID*");
			else
				LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 163);
		}

		private void ButtonStartImport_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("Import.Import called");
			Import();
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("Import.Cancel called");
			Server.Transfer("LPWASTools.aspx");
		}

		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("Import.Logout called");
			// The session is abandoned before the transfer, so the LPWebFrontend object and
			// username are gone on the next request.
			Session.Abandon();
			Server.Transfer("Login.aspx");
		}
	}
}
