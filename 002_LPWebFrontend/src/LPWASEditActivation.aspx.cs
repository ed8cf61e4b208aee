/*
 * Shows and edits one activation record, whose id is held in the session's LPWebFrontend object,
 * along with two grids of the requests linked to it through tblHistory. On a first load Page_Load
 * builds the SQL texts, then fills labels, grids and text boxes in that order. On a postback it
 * rebuilds the grids from clDataGrid helpers kept in session state, because the page's own fields
 * start empty on each request. Save checks the two editable numbers in CheckEntries, then writes
 * the lock flag, MaxTries and CheckLicenceDays back. Selecting a row in the check-deactivate grid
 * calls Deaktivate, which in one transaction lowers the activation's Tries by one and sets the
 * chosen history row inactive.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using de.renvonex.common.swbase;

using WelnoRio;

namespace LPWebFrontend
{
	/// <summary>
	/// Order per request: OnInit wires the handlers, Page_Load checks login and rights and fills or
	/// rebinds controls, then the click or selection handler of a postback runs.
	/// </summary>
	public class LPWASEditActivation : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
		protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
		protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
		protected System.Web.UI.WebControls.Label LabelError;
        protected System.Web.UI.WebControls.Label LabelVersion;
        protected System.Web.UI.WebControls.Label LabelProjectname;
		protected System.Web.UI.WebControls.TextBox TextBoxProjectname;
		protected System.Web.UI.WebControls.Label LabelModuleID;
		protected System.Web.UI.WebControls.TextBox TextBoxModuleID;
		protected System.Web.UI.WebControls.Label LabelKeytype;
		protected System.Web.UI.WebControls.TextBox TextBoxKeytype;
		protected System.Web.UI.WebControls.Label LabelTheKey;
		protected System.Web.UI.WebControls.TextBox TextBoxTheKey;
		protected System.Web.UI.WebControls.Label LabelTries;
		protected System.Web.UI.WebControls.TextBox TextBoxTries;
		protected System.Web.UI.WebControls.Label LabelMaxTries;
		protected System.Web.UI.WebControls.TextBox TextBoxMaxTries;
		protected System.Web.UI.WebControls.Label LabelIsLocked;
		protected System.Web.UI.WebControls.CheckBox CheckBoxIsLocked;
		protected System.Web.UI.WebControls.Label LabelCheckLicenceDays;
		protected System.Web.UI.WebControls.TextBox TextBoxCheckLicenceDays;
		protected System.Web.UI.WebControls.Label LabelCancelCheck;
		protected System.Web.UI.WebControls.CheckBox CheckBoxCancelCheckLic;
		protected System.Web.UI.WebControls.Label LabelModified;
		protected System.Web.UI.WebControls.TextBox TextBoxModified;
		protected System.Web.UI.WebControls.Button ButtonSave;
		protected System.Web.UI.WebControls.Button ButtonCancel;
		protected System.Web.UI.WebControls.DataGrid DataGridRequests;
		protected System.Web.UI.WebControls.DataGrid DataGridCheckDeactivate;
		protected System.Web.UI.WebControls.Image ImageView;
		protected System.Web.UI.WebControls.Label LabelViewHeader;
		protected System.Web.UI.WebControls.Label LabelStatusRequests;
		protected System.Web.UI.WebControls.Label LabelStatusCD;
		protected System.Web.UI.WebControls.Label LabelViews;
		protected System.Web.UI.WebControls.HyperLink HyperLinkActivations;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRequests;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRRequestLabel;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRRequestLine;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRRequestGrid;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRCheckDeactLabel;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRCheckDeactLine;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRCheckDeactGrid;

		/// <summary>
		/// Both SQL texts are set only by InitAttributes on a first load. On a postback they stay
		/// null, and the grids are served by the helpers stored in session instead.
		/// </summary>
		private string							sRequestSQL;
		private string							sCheckDeactSQL;

		/// <summary>
		/// Per-session object taken from Session in Page_Load. It supplies the selected activation
		/// id, the UI language, the logged-in user's rights, the grid row count and the date
		/// format.
		/// </summary>
		private LPWebFrontend					lpwebfrontend;
		
		/// <summary>
		/// Helper for DataGridRequests. It is created in FillGrids, saved in session under
		/// "DataGridRequests" and taken back from there on postback, where the selection handler
		/// reads its GridData.
		/// </summary>
		private clDataGrid						dgEditActsRequests;
        protected System.Web.UI.WebControls.Label LabelUsername;
        protected System.Web.UI.WebControls.Label LabelCreated;
        protected System.Web.UI.WebControls.TextBox TextBoxCreated;
        protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		/// <summary>
		/// Counterpart for DataGridCheckDeactivate, stored in session under
		/// "DataGridCheckDeactivate".
		/// </summary>
		private clDataGrid						dgEditActsCheckDeact;
    
		private void Page_Load(object sender, System.EventArgs e)
		{		
			// If the session holds no such object, the dereference in the try below throws, and
			// the catch sends the user to the login page.
			lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
			LabelError.Visible = false;
			LabelError.Text = "";
			bool bOK = true;
			
			try
			{
				// A missing Username entry makes ToString throw, and the catch sends the user to
				// login with the timeout flag, as an empty name does here. A logged-in user
				// without the view-and-modify right only clears bOK, which later sends them to the
				// tools page with access denied.
				if (Session["Username"].ToString() == "")
					Server.Transfer("Login.aspx?timeout=true");
				else if (!(lpwebfrontend.userloggedin.CanViewAndModify))
					bOK = false;
				else
					LabelUsername.Text = Session["Username"].ToString();
			}
			catch(Exception excSession)
			{
				Server.Transfer("Login.aspx?timeout=true");
			}

            // Logs the page visit on every request, first load and postback alike.
            LPWebFrontend.LogPaging("LPWASEditActivation.aspx");

			if (bOK)
			{
				if(!IsPostBack)
				{
					// Page size is set before FillGrids binds, so both grids page by the user's
					// own row count. The selection handlers use this size to turn a row on a page
					// into a row of the full result.
					DataGridRequests.PageSize		= lpwebfrontend.userloggedin.GridRowCount;
					DataGridCheckDeactivate.PageSize= lpwebfrontend.userloggedin.GridRowCount;
					
					// Order matters: InitAttributes builds the SQL texts that FillGrids runs, and
					// FillLabels sets pager texts on the same grids.
					InitAttributes();
					FillLabels();
					FillGrids();
					FillTextBoxes();
				}
				else
				{
					// On postback the helpers stored by FillGrids are taken back from session and
					// bound again to the grid controls with the posted request. If the session no
					// longer holds them, the as-cast yields null and Fill throws.
					dgEditActsRequests = Session["DataGridRequests"] as clDataGrid;
					dgEditActsRequests.Fill(DataGridRequests, Request);

					dgEditActsCheckDeact = Session["DataGridCheckDeactivate"] as clDataGrid;
					dgEditActsCheckDeact.Fill(DataGridCheckDeactivate, Request);
				}
			}
			else
				Server.Transfer("LPWASTools.aspx?access=denied");
		}
		#region Deaktivate
		/// <summary>
		/// Index is the position of the chosen row in the whole check-deactivate result, not on the
		/// current page. The query repeats the filters and the ascending RequestTime order of
		/// sCheckDeactSQL, so the same index points to the same row here as in the grid.
		/// </summary>
		private void Deaktivate(int Index)
		{
			try
			{
				string				sConnstring = ConfigurationSettings.AppSettings["db"];		
				SqlConnection		Conn		= new SqlConnection(sConnstring);
				string				sSQL		= "SELECT H.idHistory, A.idWASActivation, A.Tries, R.Projectname, R.Customername, R.Hostname, R.LicenceID, R.TheKey, R.Requesttype, R.RequestTime, H.Active " +
					"FROM tblWASRequest R " +
					"INNER JOIN tblHistory H ON R.idWASRequest=H.idxWASRequest " + 
					"INNER JOIN tblWASActivation A ON H.idxWASActivation=A.idWASActivation AND A.Keytype=3 AND H.Active=1 AND (R.Requesttype=4 OR R.Requesttype=5) " +
					"AND A.idWASActivation=@idWASActivation " + 
					"ORDER BY R.RequestTime ASC";
				SqlDataAdapter		DataAdapter	= new SqlDataAdapter(sSQL, Conn);
				// The selected id goes in as a parameter, not as part of the SQL text.
				DataAdapter.SelectCommand.Parameters.AddWithValue("@idWASActivation", lpwebfrontend.sSelectedIDActivation);
				DataSet				ds			= new DataSet();
				
				DataAdapter.Fill(ds);

				int	iActivationId=0;
				int	iHistoryId=0;
				int	iTries=0;
				int	iIndex;

				// Walks the columns of the chosen row and picks out the three values it needs by
				// caption. The loop stops early once all three are positive. If Index is past the
				// last row, or a value is not numeric, the outer catch logs the error and nothing
				// is updated.
				for (iIndex=0; iIndex<ds.Tables[0].Columns.Count; iIndex++)
				{
					switch (ds.Tables[0].Columns[iIndex].Caption.ToLower())
					{
#region Select
						case "idwasactivation":
							iActivationId = Convert.ToInt32(ds.Tables[0].Rows[Index].ItemArray.GetValue(iIndex).ToString(), 10);
							break;
						case "idhistory":
							iHistoryId = Convert.ToInt32(ds.Tables[0].Rows[Index].ItemArray.GetValue(iIndex).ToString(), 10);
							break;
						case "tries":
							iTries = Convert.ToInt32(ds.Tables[0].Rows[Index].ItemArray.GetValue(iIndex).ToString(), 10);
							break;
#endregion
					}
					if (iActivationId > 0	&&
						iHistoryId > 0		&&
						iTries > 0)
						break;
				}
				
				// Tries is lowered by one from the value just read: a row with Tries 3 gives
				// "Tries=2". Both numbers were parsed as ints above, so only digits and a sign
				// enter these texts.
				string				sSQL1		= "UPDATE tblWASActivation set Tries=" + (iTries-1) + " WHERE idWASActivation=" + iActivationId;
				string				sSQL2		= "UPDATE tblHistory set Active=0 WHERE idHistory=" + iHistoryId;
				
				Conn.Open();
				// Both updates share one transaction, so the tries count and the history flag
				// change together or not at all. If the second update fails, the rollback also
				// undoes the first.
				SqlTransaction		transaction = Conn.BeginTransaction();
				SqlCommand			cmd			= Conn.CreateCommand();
				cmd.Transaction = transaction;
				
				try
				{
					cmd.CommandText = sSQL1;
					cmd.ExecuteNonQuery();

					cmd.CommandText = sSQL2;
					cmd.ExecuteNonQuery();

					// On success it commits then closes. The catch rolls back and closes instead,
					// so once opened the connection is closed on both paths.
					transaction.Commit();
					Conn.Close();
				}
				catch(Exception e)
				{
					LPWebFrontend.LogError("Error while deactivating: ", e);

					transaction.Rollback();
					Conn.Close();
				}
			}
			catch(Exception e)
			{
				// Reached when the select, the parsing or opening the connection fails. The error
				// is only logged; the page shows no message.
				LPWebFrontend.LogError("Error in Deactivate: ", e);
			}
		}
		#endregion
		#region Save
		/// <summary>
		/// Writes the edited lock flag, MaxTries and CheckLicenceDays to the selected activation,
		/// then returns to the view page. The project, module, key, tries and cancel-check controls
		/// are shown but not written here.
		/// </summary>
		private void Save()
		{
			SqlConnection	objConnection		= null;
			try
			{
				// CheckEntries also turns empty boxes into "0", so the conversions below see a
				// number. When it returns false nothing is written, and its error label stays
				// visible.
				if (CheckEntries())
				{
					string			sConnstring = ConfigurationSettings.AppSettings["db"];		
                    // IsLocked enters the text through BoolToSQL; the other values are parameters.
                    // Modified comes from the database server's getdate(), and ModifiedBy from the
                    // session's Alias.
                    string sCmd = "UPDATE tblWASActivation set IsLocked="		+ LPWebFrontend.BoolToSQL(CheckBoxIsLocked.Checked) +
                                                     ", MaxTries=@MaxTries" +
						                             ", CheckLicenceDays=@CheckLicenceDays" +
						                             ", Modified=getdate(), ModifiedBy=@ModifiedBy" +
						                             " WHERE idWASActivation=@idWASActivation";
					
					objConnection						= new SqlConnection(sConnstring);
					objConnection.Open();
					
					SqlCommand		objCommand			= new SqlCommand(sCmd, objConnection);
					// Parses again the text that CheckEntries already accepted, which may now be
					// the defaulted "0".
					objCommand.Parameters.AddWithValue("@MaxTries", Convert.ToInt32(TextBoxMaxTries.Text, 10));
					objCommand.Parameters.AddWithValue("@CheckLicenceDays", Convert.ToInt32(TextBoxCheckLicenceDays.Text, 10));
					objCommand.Parameters.AddWithValue("@ModifiedBy", Session["Alias"].ToString());
					objCommand.Parameters.AddWithValue("@idWASActivation", lpwebfrontend.sSelectedIDActivation);
					objCommand.ExecuteNonQuery();

					objConnection.Close();
                    LPWebFrontend.LogDebug("EditActs.Save successful!");
					// back to Viewpage
					Server.Transfer("LPWASViewAndModify.aspx");
				}
			}
			catch(Exception e)
			{
				// a failed update still gives its connection back
				if (objConnection != null)
					objConnection.Close();
				LPWebFrontend.LogError("Error while saving changes: ", e);
				// The save-failed text replaces any earlier message on the error label.
				LabelError.Text		= LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "save.failed");
				LabelError.Visible	= true;
			}
		}
		#endregion
		#region CheckEntries
		/// <summary>
		/// Returns true only if each box is empty or holds an integer in its range. Each failing
		/// check clears bSave and writes LabelError, so when both fail the CheckLicenceDays message
		/// is the one shown.
		/// </summary>
		private bool CheckEntries()
		{
			LPWebFrontend.LogDebug("EditActs.CheckEntries called");
			bool			bSave				= true;
			
			try
			{
				// Empty input is written back as "0" rather than rejected, and that value is what
				// Save stores.
				if (TextBoxMaxTries.Text == "")
					TextBoxMaxTries.Text = "0";
				else
				{
					// Base-10 parse. "abc" throws FormatException and "9999999999" throws
					// OverflowException; both are caught below as a wrong-type error. The accepted
					// range is 0 to 999999999, so "-1" fails here.
					int					i					= Convert.ToInt32(TextBoxMaxTries.Text, 10);
					if (i > 999999999 || i < 0)
					{
						LabelError.Text		= LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "invalid.range", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "-1", "999999999");
						LabelError.Visible	= true;
						bSave				= false;
					}
					LPWebFrontend.LogDebug("EditActs.CheckEntries: correct MaxTries");
				}
			}
			catch(Exception e)
			{
				LPWebFrontend.LogError("Error converting " + TextBoxMaxTries.Text + " to int32: ", e);
				LabelError.Text		= LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 61));
				LabelError.Visible	= true;
				bSave				= false;
			}

			try
			{
				// Same scheme for CheckLicenceDays, except that -1 is allowed: the range is -1 to
				// 999999999. -1 is the value FillTextBoxes links to the cancel-check box.
				if (TextBoxCheckLicenceDays.Text == "")
					TextBoxCheckLicenceDays.Text = "0";
				else
				{
					int					i					= Convert.ToInt32(TextBoxCheckLicenceDays.Text, 10);
					if (i > 999999999 || i < -1)
					{
						LabelError.Text		= LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "invalid.range", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 71), "-1", "999999999");
						LabelError.Visible	= true;
						bSave				= false;
					}
					LPWebFrontend.LogDebug("EditActs.CheckEntries: correct CheckLicenceDays");
				}
			}
			catch(Exception e)
			{
				LPWebFrontend.LogError("Error converting " + TextBoxCheckLicenceDays.Text + " to int32: ", e);
				LabelError.Text		= LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 71), LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 61));
				LabelError.Visible	= true;
				bSave				= false;
			}

			return (bSave);
		}
		#endregion

		#region Init- and Fillfunctions
		#region InitAttributes
		/// <summary>
		/// Builds the two grid queries from the selected activation id. It must run before
		/// FillGrids, which executes them.
		/// </summary>
		private void InitAttributes()
		{
			LPWebFrontend.LogDebug("EditActs.InitAttributes called");
			// Converting to int first means only digits and a sign reach the concatenated SQL. A
			// non-numeric id throws here, and this method does not catch it.
			int					iSelectedIDActivation	= Convert.ToInt32(lpwebfrontend.sSelectedIDActivation, 10);
			// Rows for the check-deactivate grid: requests of this activation with Keytype 3, an
			// active history row and Requesttype 4 or 5, oldest first. Deaktivate repeats these
			// filters and this order, so a change here has to be made there as well.
			sCheckDeactSQL		= "SELECT R.idWASRequest, R.Projectname, R.Customername, R.Hostname, R.LicenceID, R.TheKey, R.Requesttype, R.RequestTime, H.idHistory, H.Active, A.idWASActivation, A.Tries " + 
				" FROM tblWASRequest R " +
				" INNER JOIN tblHistory H ON R.idWASRequest=H.idxWASRequest " +
				" INNER JOIN tblWASActivation A ON H.idxWASActivation=A.idWASActivation " +
				" AND A.Keytype=3 AND H.Active=1 AND (R.Requesttype=4 OR R.Requesttype=5) " +
				" AND A.idWASActivation=" + iSelectedIDActivation + 
				" ORDER BY R.RequestTime ASC";

			// All requests linked to this activation through tblHistory, newest first. The field
			// lists come from LPWebFrontend helpers with table prefixes. FillGrids binds columns
			// by names such as tblWASRequest_Projectname and tblHistory_Result, so these lists
			// must yield those names.
			sRequestSQL		= 
				"SELECT " +
				lpwebfrontend.GetTblWASRequestFields("R", true) +
				" , A.idWASActivation, " + 
				lpwebfrontend.GetTblHistoryFields("H", true) +
				" FROM tblWASRequest R " + 
				" INNER JOIN tblHistory H ON R.idWASRequest=H.idxWASRequest " + 
				" INNER JOIN tblWASActivation A ON H.idxWASActivation=A.idWASActivation " +
				" AND A.idWASActivation=" + iSelectedIDActivation +
				" ORDER BY R.RequestTime DESC";
		}
		#endregion
		#region FillGrids
		/// <summary>
		/// Builds both grids the same way: a clDataGrid helper on a new connection, a column set,
		/// primary keys, then Fill with the query and the user's date format. Each helper is then
		/// put in session so later postbacks can rebind without the SQL text.
		/// </summary>
		private void FillGrids()
		{
			LPWebFrontend.LogDebug("EditActs.FillGrids called");
			clDataGridColumns		dgNewColumns;

			dgEditActsCheckDeact				= new clDataGrid(DataGridCheckDeactivate, new SqlConnection(ConfigurationSettings.AppSettings["db"]));
			// Path of the XML file handed to the helper; FillTextBoxes passes the same file to
			// GetUpdatedDataSet.
			dgEditActsCheckDeact.ModifyData_SourceXML = Server.MapPath("pagecontent/WelnoRioModifyData.xml");

			dgNewColumns						= new clDataGridColumns();
			// The first column is a select link. Clicking it raises SelectedIndexChanged, which
			// here leads to Deaktivate.
			dgNewColumns.AddButtonColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 275), ButtonColumnType.LinkButton, clConstants.BUTTONCOLUMN_TYPE_SELECT);
			// Column of width 0 with both flags false, carrying idWASRequest alongside the visible
			// fields.
			dgNewColumns.AddBoundColumn("idWASRequest",	"idWASRequest", 0, false, false);
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85),	"Projectname");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38),	"Customername");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 65),	"Hostname");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44),	"LicenceID");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39),	"TheKey");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68),	"Requesttype");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100),	"RequestTime");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 105),	"Active");

			//-------------------
			// start the new dataGridHelper
			dgEditActsCheckDeact.PrimaryKeys.Add ("idWASRequest", false);
			// Keys are given by their names in the query result; all three columns appear in the
			// select list of sCheckDeactSQL.
			dgEditActsCheckDeact.PrimaryKeys.Add ("idWASActivation", false);
			dgEditActsCheckDeact.PrimaryKeys.Add ("idHistory", false);

			dgEditActsCheckDeact.DataGridColumns	= dgNewColumns;

			// Fill returns the bound grid control, which is assigned back to the page field.
			DataGridCheckDeactivate = dgEditActsCheckDeact.Fill(this.sCheckDeactSQL, lpwebfrontend.userloggedin.DateFormat);

			// The three table rows of this section are shown only with at least one result row,
			// and with none the section is hidden. The helper is then stored with Session.Add,
			// which replaces an entry of the same name left by an earlier visit.
			if (dgEditActsCheckDeact.RowCount > 0)
			{
				LabelStatusCD.Text			= dgEditActsCheckDeact.RowCount + " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 73);
				TRCheckDeactLabel.Visible	= true;
				TRCheckDeactLine.Visible	= true;
				TRCheckDeactGrid.Visible	= true;
			}
			else
			{
				TRCheckDeactLabel.Visible	= false;
				TRCheckDeactLine.Visible	= false;
				TRCheckDeactGrid.Visible	= false;
			}

			// start the new dataGridHelper
			Session.Add ("DataGridCheckDeactivate", dgEditActsCheckDeact);
			//-------------------


			//-------------------
			// start the new dataGridHelper
			dgEditActsRequests = new clDataGrid(DataGridRequests, new SqlConnection(ConfigurationSettings.AppSettings["db"]));
			dgEditActsRequests.ModifyData_SourceXML = Server.MapPath("pagecontent/WelnoRioModifyData.xml");

			dgNewColumns						= new clDataGridColumns();
			// Select link of the requests grid; clicking it opens LPWASEditRequest through
			// DataGridRequests_SelectedIndexChanged.
			dgNewColumns.AddButtonColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 274), ButtonColumnType.LinkButton, clConstants.BUTTONCOLUMN_TYPE_SELECT);
			// Same zero-width column carrying idWASRequest as in the first grid.
			dgNewColumns.AddBoundColumn("idWASRequest",	"idWASRequest", 0, false, false);
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85),	"tblWASRequest_Projectname");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44),	"LicenceID");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45),	"tblWASRequest_eMail");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39),	"TheKey");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 95),	"FileVersion");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 96),	"FileDate");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 97),	"LPVersion");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38),	"Customername");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 98),	"OEMname");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 99),	"RunNo");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46),	"tblWASRequest_ModuleID");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 47),	"IPAddress");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype");
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblWASRequest_Result");
			// The history result is bound as a label column with both flags false; it shares its
			// caption with the request result above it.
			dgNewColumns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblHistory_Result", BoundColumnType.Label, false, false);

			//-------------------
			// start the new dataGridHelper
			dgEditActsRequests.PrimaryKeys.Add ("idWASRequest", false);
			// idWASActivation is selected by name in sRequestSQL; the other two keys have to be
			// among the names the field lists yield.
			dgEditActsRequests.PrimaryKeys.Add ("idWASActivation", false);
			dgEditActsRequests.PrimaryKeys.Add ("idHistory", false);

			dgEditActsRequests.DataGridColumns	= dgNewColumns;

			DataGridRequests = dgEditActsRequests.Fill(this.sRequestSQL, lpwebfrontend.userloggedin.DateFormat);

			// Same show-or-hide rule as the first grid, and the helper is then stored in session
			// under DataGridRequests, replacing any earlier one.
			if (dgEditActsRequests.RowCount > 0)
			{
				LabelStatusRequests.Text	= dgEditActsRequests.RowCount + " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 73);
				TRRequestLabel.Visible		= true;
				TRRequestLine.Visible		= true;
				TRRequestGrid.Visible		= true;
			}
			else
			{
				TRRequestLabel.Visible	= false;
				TRRequestLine.Visible	= false;
				TRRequestGrid.Visible	= false;
			}

			// start the new dataGridHelper
			Session.Add ("DataGridRequests", dgEditActsRequests);
			//-------------------


			DataGridRequests.EditItemStyle.CssClass=		"View_EditItem";
			DataGridRequests.ItemStyle.CssClass=			"View_Item";
			DataGridRequests.AlternatingItemStyle.CssClass=	"View_AlternateItem";
			DataGridRequests.HeaderStyle.CssClass=			"View_Header";
			DataGridRequests.FooterStyle.CssClass=			"View_Footer";
			DataGridRequests.PagerStyle.CssClass=			"View_Pager";

			DataGridCheckDeactivate.EditItemStyle.CssClass=		"View_EditItem";
			DataGridCheckDeactivate.ItemStyle.CssClass=			"View_Item";
			DataGridCheckDeactivate.AlternatingItemStyle.CssClass="View_AlternateItem";
			DataGridCheckDeactivate.HeaderStyle.CssClass=		"View_Header";
			DataGridCheckDeactivate.FooterStyle.CssClass=		"View_Footer";
			DataGridCheckDeactivate.PagerStyle.CssClass=		"View_Pager";
		}
		#endregion
		#region FillLabels
		/// <summary>
		/// Sets every caption from LPWASLanguageCollection in the session's language; each numeric
		/// argument is a text id.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("EditActs.FillLabels called");
			LabelViews.Text						= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			LabelViewHeader.Text				= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 123);
			LabelVersion.Text					= lpwebfrontend.Version;

            LinkButtonLogout.Text				= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 152);
            HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);
            // The help link gets a fixed address; the tools link caption is set on the same line.
            HyperLinkHelp.NavigateUrl = "http://www.help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html"; HyperLinkTools.Text				= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			HyperLinkViewAndModify.Text			= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			HyperLinkReports.Text				= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
			HyperLinkActivations.Text			= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 76);
			HyperLinkRequests.Text				= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 116);
			LabelProjectname.Text				= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 40);
			LabelModuleID.Text					= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46);
			LabelKeytype.Text					= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37);
			LabelTheKey.Text					= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39);
			LabelTries.Text						= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70);
			LabelMaxTries.Text					= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36);
			LabelCheckLicenceDays.Text			= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 71);
			LabelIsLocked.Text					= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 35);
			// Spaces pad both button captions.
			ButtonSave.Text						= " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 72) + " ";
			ButtonCancel.Text					= " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 34) + " ";
			LabelCancelCheck.Text				= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 216);
			LabelModified.Text					= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 91);
			LabelCreated.Text					= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 89);

			// Pager captions join a localized word with an arrow: "<next text> >" and "< <previous
			// text>".
			DataGridCheckDeactivate.PagerStyle.NextPageText=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 187) + " " + ">";
			DataGridCheckDeactivate.PagerStyle.PrevPageText="< " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 188);

			DataGridRequests.PagerStyle.NextPageText=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 187) + " " + ">";
			DataGridRequests.PagerStyle.PrevPageText="< " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 188);
		}
		#endregion
		#region FillTextBoxes
		/// <summary>
		/// Loads the selected activation's columns into the text boxes and checkboxes. Only the
		/// first row is read. With no row, or on any error, the controls keep their previous
		/// contents and the error is only logged.
		/// </summary>
		private void FillTextBoxes()
		{
			LPWebFrontend.LogDebug("EditActs.FillTextBoxes called");

			try
			{
				string			sConnstring = ConfigurationSettings.AppSettings["db"];		
                string sSQL = "SELECT " + lpwebfrontend.GetTblWASActivationFields("A", false) + " FROM tblWASActivation A WHERE A.idWASActivation=@idWASActivation";
			
				SqlConnection	Conn				= new SqlConnection(sConnstring);
				SqlDataAdapter	DataAdapter			= new SqlDataAdapter(sSQL, Conn);
				DataAdapter.SelectCommand.Parameters.AddWithValue("@idWASActivation", lpwebfrontend.sSelectedIDActivation);
				DataSet			ds					= new DataSet();

				DataAdapter.Fill(ds);
				// The data set is passed through GetUpdatedDataSet with the grids' XML file before
				// any value is read.
				ds	= lpwebfrontend.GetUpdatedDataSet(ds, Server.MapPath("pagecontent/WelnoRioModifyData.xml"));

				if (ds.Tables[0].Rows.Count > 0)
				{
					for (int i=0; i<ds.Tables[0].Columns.Count; i++)
					{
						// Matches columns by lower-cased caption, so their order in the field list
						// does not matter; columns with other names are ignored.
						switch (ds.Tables[0].Columns[i].Caption.ToLower())
						{
							case "projectname":
							{
								TextBoxProjectname.Text		= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								break;
							}
							case "moduleid":
							{
								TextBoxModuleID.Text		= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								break;
							}
							case "keytype":
							{
								TextBoxKeytype.Text			= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								break;
							}
							// The entrykey column fills the key box.
							case "entrykey":
							{
								TextBoxTheKey.Text			= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								break;
							}
							case "islocked":
							{
								// SWUtil.isStrYes turns the column's text into the checkbox state.
								CheckBoxIsLocked.Checked	= SWUtil.isStrYes(ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString());
								break;
							}
							case "tries":
							{
								TextBoxTries.Text			= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								break;
							}
							case "maxtries":
							{
								TextBoxMaxTries.Text		= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								break;
							}
							case "modified":
							{
								TextBoxModified.Text		= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								break;
							}
							case "created":
							{
								TextBoxCreated.Text			= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								break;
							}
							case "checklicencedays":
							{
								TextBoxCheckLicenceDays.Text= ds.Tables[0].Rows[0].ItemArray.GetValue(i).ToString();
								// A value of -1 ticks the cancel-check box; any other value leaves
								// it as it was.
								if (TextBoxCheckLicenceDays.Text == "-1")
									CheckBoxCancelCheckLic.Checked = true;
								break;
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				LPWebFrontend.LogError("Error while filling TextBoxes: ", e);
			}
		}
		#endregion
		#endregion
		#region Events
		#region DataGridRequests_SelectedIndexChanged
		/// <summary>
		/// Opens the clicked request on LPWASEditRequest.
		/// </summary>
		private void DataGridRequests_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("EditActs.Req.SelectedIndexChanged called");
			// SelectedIndex counts within the page, so the page offset is added. With page size
			// 10, CurrentPageIndex 2 and SelectedIndex 3, the row is 3 + 10 × 2 = 23 of the
			// helper's data.
			int					i					= (((DataGrid)sender).SelectedIndex + DataGridRequests.PageSize * DataGridRequests.CurrentPageIndex);
			
			// The first value of that row is stored as the selected request id for the next page.
			lpwebfrontend.sSelectedIDRequest		= dgEditActsRequests.GridData.Tables[0].Rows[i].ItemArray.GetValue(0).ToString();
			Server.Transfer("LPWASEditRequest.aspx");
		}
		#endregion
		#region DataGridCheckDeactivate_SelectedIndexChanged
		/// <summary>
		/// Deactivates the chosen entry. No transfer follows, so this same page renders again.
		/// </summary>
		private void DataGridCheckDeactivate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("EditActs.ChkDeact.SelectedIndexChanged called");
			// Same page-offset arithmetic as the requests grid, but the resulting index is used on
			// Deaktivate's own query, not on the helper's data.
			Deaktivate(((DataGrid)sender).SelectedIndex + DataGridCheckDeactivate.PageSize * DataGridCheckDeactivate.CurrentPageIndex);
		}
		#endregion
		#region ButtonSave_Click
		private void ButtonSave_Click(object sender, System.EventArgs e)
		{

			LPWebFrontend.LogAction("EditActs.Save called");
			Save();
		}
		#endregion
		#region ButtonCancel_Click
		/// <summary>
		/// Leaves without saving, back to the view page with the activations grid shown.
		/// </summary>
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("EditActs.Cancel called");
			Server.Transfer("LPWASViewAndModify.aspx?showgrid=activations");
		}
		#endregion
		#region LinkButtonLogout_Click
		/// <summary>
		/// Abandons the session before going to login, so the stored helpers and the LPWebFrontend
		/// object are released with it.
		/// </summary>
		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("EditActs.Logout called");
			Session.Abandon();
			Server.Transfer("Login.aspx");
		}
		#endregion
		#endregion
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load, click and selection handlers
		/// are attached before the page raises those events.
		/// </summary>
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
			this.LinkButtonLogout.Click		+= new System.EventHandler(this.LinkButtonLogout_Click);
			this.ButtonSave.Click			+= new System.EventHandler(this.ButtonSave_Click);
			this.ButtonCancel.Click			+= new System.EventHandler(this.ButtonCancel_Click);
			this.DataGridRequests.SelectedIndexChanged	+= new System.EventHandler(this.DataGridRequests_SelectedIndexChanged);
			this.DataGridCheckDeactivate.SelectedIndexChanged	+= new System.EventHandler(this.DataGridCheckDeactivate_SelectedIndexChanged);
			this.Load						+= new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
