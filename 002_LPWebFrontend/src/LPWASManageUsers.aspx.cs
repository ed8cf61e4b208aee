/*
 * An ASP.NET page for administrators that lists the users of tblUser in a paged DataGrid and opens
 * the edit page for a chosen user. Each load reads the per-session LPWebFrontend object, checks
 * login and administrator rights, and hides menu links the user may not use. On the first load
 * FillGrid builds a WelnoRio.clDataGrid, fills the grid by SQL and keeps that object in session.
 * On postbacks the object is taken back from session, and row selection reads the chosen row's
 * idUser from its stored data and transfers to LPWASManageUser.aspx.
 */
namespace LPWebFrontend
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	/// Summary description for LPWASManageUsers.
	/// </summary>
	public class LPWASManageUsers : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
		protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
		protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
		protected System.Web.UI.WebControls.Label LabelError;
		protected System.Web.UI.WebControls.Label LabelTools;
		protected System.Web.UI.WebControls.HyperLink HyperLinkImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManageUsers;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyRequest;
		protected System.Web.UI.WebControls.Image ImageTool;
		protected System.Web.UI.WebControls.Label LabelToolHeader;
		protected System.Web.UI.WebControls.DataGrid DataGridUsers;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.Label LabelInformation;
		protected System.Web.UI.WebControls.Label LabelHeader;
		protected System.Web.UI.WebControls.HyperLink HyperLinkNewUser;
		protected System.Web.UI.WebControls.HyperLink HyperLinkNewUser2;
		protected System.Web.UI.WebControls.HyperLink HyperLinkBack;
		protected System.Web.UI.WebControls.HyperLink HyperLinkBack2;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDGImport;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManReq;
		protected System.Web.UI.WebControls.Label LabelUsernameMenu;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManAct;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		
		/// <summary>
		/// Per-session frontend object holding the logged-in user's rights, language and selected
		/// user id; it is read from session at the start of each load.
		/// </summary>
		private LPWebFrontend lpwebfrontend;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRestartService;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManUsrs;

		/// <summary>
		/// Set by FillGrid on the first load and from session on postbacks, so the selection
		/// handler, which runs after Page_Load on a postback, finds it set.
		/// </summary>
		private WelnoRio.clDataGrid dgManageUsers;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// After a session timeout this can be null; the null dereference inside the try below
			// then lands in the general catch and sends the user to the login page.
			lpwebfrontend = (LPWebFrontend) Session["LPWebFrontend"];
			LabelError.Visible = false;
			LabelError.Text = "";
			// may the user open this page?
			bool bAccess = true;
			// Server.Transfer ends the request by raising ThreadAbortException, so that exception
			// is rethrown rather than caught by the general catch; a missing Username entry makes
			// ToString throw and is treated as a timeout.
			try
			{
				// not logged in, go to login page
				if(Session["Username"].ToString() == "")
					Server.Transfer("Login.aspx?timeout=true");
					// Userlevel has no rights to this tool
				else if(!lpwebfrontend.userloggedin.IsAdmininstrator)
					bAccess = false;
				else// yes. user is logged in.
					LabelUsernameMenu.Text = Session["Username"].ToString();
			}
			catch (System.Threading.ThreadAbortException) { throw; }
			catch (Exception)
			{
				// error: session timeout
				Server.Transfer("Login.aspx?timeout=true");
			}
			// Log Page
			LPWebFrontend.LogPaging("LPWASManageUsers.aspx");
			
			// security settings
			if(!lpwebfrontend.userloggedin.CanTools)
			{
				// These menu blocks run even when bAccess is false, before the transfer to the
				// tools page.
				HyperLinkManuallyActivation.Visible = false;
				HyperLinkManuallyRequest.Visible = false;
				TDManReq.Attributes["class"] = "";
				TDManAct.Attributes["class"] = "";
			}
			if(!lpwebfrontend.userloggedin.IsAdmininstrator)
			{
				HyperLinkManageUsers.Visible = false;
				HyperLinkImport.Visible = false;
				HyperLinkRestartService.Visible = false;
				// Clearing the cell's class removes its menu styling along with the hidden link.
				TDImport.Attributes["class"] = "";
				TDManUsrs.Attributes["class"] = "";
			}

			if(bAccess)
			{
				// The grid is built and queried only on the first request; later requests reuse
				// the session copy, so data changed elsewhere shows only after a fresh load.
				if(!IsPostBack)
				{
					// The page size is also used by the selection handler to turn a row on the
					// current page into a row of the full result.
					DataGridUsers.PageSize = lpwebfrontend.userloggedin.GridRowCount;
					FillGrid();
					FillLabels();
				}
				else
				{
					dgManageUsers = Session["DataGridManageUsers"] as WelnoRio.clDataGrid;
					// On postback the grid object is taken back from session and refilled from the
					// request (its columns are not kept in the view state).
					dgManageUsers.Fill(DataGridUsers,Request);
				}
			}
			else
				Server.Transfer("LPWASTools.aspx?access=denied");
		}

		#region "Fill databind grid"
		private void FillGrid()
		{
			LPWebFrontend.LogDebug("MngUsrs.FillGrid called");
			// The connection string comes from the "db" app setting and the connection is handed
			// to clDataGrid, which runs the query.
			string DBConnectionString = System.Configuration.ConfigurationSettings.AppSettings["db"];
			SqlConnection dbcon = new SqlConnection(DBConnectionString);

			// The clDataGrid wraps the page's DataGrid control; its columns, keys and data are set
			// on it below before Fill.
			dgManageUsers = new WelnoRio.clDataGrid(DataGridUsers, dbcon);
			dgManageUsers.ModifyData_SourceXML = Server.MapPath("pagecontent/WelnoRioModifyData.xml");
			
			WelnoRio.clDataGridColumns columns = new WelnoRio.clDataGridColumns();
			string sSQLStatement = "";

			//create columns collection (and edit button)
			columns.AddButtonColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 271), ButtonColumnType.LinkButton, WelnoRio.clConstants.BUTTONCOLUMN_TYPE_SELECT);
			// The idUser column is bound and keyed but hidden; row selection looks it up by its
			// data column's caption, the column name idUser.
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 222), "idUser", 0, false, false);
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 1), "Username");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 193), "FirstName");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 194), "LastName");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 224), "Alias");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "eMail");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 225), "IsAdministrator");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26), "ViewAndModify");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28), "Tools");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 105), "IsActive");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 206), "Language");
			columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 226), "LastLogin");

			// primary key
			dgManageUsers.PrimaryKeys.Add("idUser", false);
			
			dgManageUsers.DataGridColumns = columns;
			
			// the SQL-statement
			sSQLStatement = @"SELECT idUser, Username, FirstName, LastName, Alias, eMail, IsAdministrator, ViewAndModify, Tools, IsActive, Language, CONVERT(varchar, LastLogin, 120) as LastLogin 
											FROM tblUser 
											WHERE Username!='supervisor' 
											ORDER BY Username";
			// The grid returned by Fill replaces the page's DataGrid field, and the styles below
			// are set on it. The query leaves out the row whose Username is 'supervisor', sorts by
			// Username, and turns LastLogin into text with SQL Server style 120 (yyyy-mm-dd
			// hh:mi:ss).
			DataGridUsers = dgManageUsers.Fill(sSQLStatement, true, lpwebfrontend.userloggedin.DateFormat);

			// Postbacks and row selection depend on this session entry, so it must be stored after
			// Fill has loaded the data.
			Session.Add("DataGridManageUsers", dgManageUsers);

			// sets the correct style
			DataGridUsers.EditItemStyle.CssClass = "Tool_EditItem";
			DataGridUsers.ItemStyle.CssClass = "Tool_Item";
			DataGridUsers.AlternatingItemStyle.CssClass = "Tool_AlternateItem";
			DataGridUsers.HeaderStyle.CssClass = "Tool_Header";
			DataGridUsers.FooterStyle.CssClass = "Tool_Footer";
			DataGridUsers.PagerStyle.CssClass = "Tool_Pager";
		}
		#endregion

		#region "Fill labels with language"
		/// <summary>
		/// Sets every caption and link text from the language collection for the user's language;
		/// it runs only on the first load, and on later loads the texts come back from view state.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("MngUsrs.FillLabels called");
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
			HyperLinkHelp.NavigateUrl = @"http://docs.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			LabelHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
			LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 270);
			HyperLinkNewUser.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 223);
			HyperLinkNewUser2.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 223);
			HyperLinkBack.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 118);
			HyperLinkBack2.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 118);
		}
		#endregion

		#region "Logout button"
		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("MngUsrs.Logout called");
			// Session.Abandon drops the session when the request ends, so the next page load finds
			// no Username and goes to the login page.
			Session.Abandon();
			Server.Transfer("Login.aspx");
		}
		#endregion

		#region "Datagrid event"
		private void DataGridUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("MngUsrs.SelectedIndexChanged called");
			// SelectedIndex counts only rows on the shown page, so the page offset is added; for
			// example, with PageSize 10, CurrentPageIndex 2 and SelectedIndex 3, the row index is
			// 3 + 10 * 2 = 23.
			int iSelectedRow = ((System.Web.UI.WebControls.DataGrid) sender).SelectedIndex + DataGridUsers.PageSize * DataGridUsers.CurrentPageIndex;

			// The id column is found by its caption, which the grid data keeps as the column name
			// (not the header text given in FillGrid), not by position.
			for (int i = 0; i < dgManageUsers.GridData.Tables[0].Columns.Count; i++)
				if (dgManageUsers.GridData.Tables[0].Columns[i].Caption == "idUser")
				{
					// The id is read from the session copy of the grid data, which holds the rows of
					// all pages in the order on screen.
					lpwebfrontend.sSelectedIDUser = dgManageUsers.GridData.Tables[0].Rows[iSelectedRow].ItemArray.GetValue(i).ToString();
					// The transfer ends the request, so the loop stops at the first match; if no
					// column has the caption idUser, nothing happens and the page renders again.
					Server.Transfer("LPWASManageUser.aspx?option=edit");
				}
		}
		#endregion

		#region "Web Form Designer generated code"
		/// <summary>
		/// InitializeComponent attaches the Load, logout and selection handlers before base.OnInit,
		/// so they are in place when the page raises those events.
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
			this.LinkButtonLogout.Click += new System.EventHandler(this.LinkButtonLogout_Click);
			this.DataGridUsers.SelectedIndexChanged += new System.EventHandler(this.DataGridUsers_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
