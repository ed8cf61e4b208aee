/*
 * Serves a page that shows one of twelve licence reports, or an overview without a grid, in a data
 * grid that the user can narrow with search filters. Page_Load takes the per-session LPWebFrontend
 * object and rebuilds the SQL templates. On a first request it picks the report from the
 * openreport parameter and runs FillGrid; on a postback it restores the clDataGrid saved in
 * session. ButtonSearch_Click runs Search, which collects WHERE/AND fragments in sSearchCondition
 * through prepareSearchCondition, then merges them into the report's template with
 * IntegrateSearchInSQL and refills the grid. The report id, name, filters and shown data are
 * written back to the session object.
 */
namespace LPWebFrontend
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;
	using de.renvonex.common.swbase;
	using LpWeb;
	using WelnoRio;
	using Ajax;

	/// <summary>
	/// Summary description for LPWASReport.
	/// </summary>
	public class LPWASReport : System.Web.UI.Page
	{
		/// <summary>
		/// Controls declared in the page markup. ASP.NET assigns each field to the markup control
		/// with the same ID when the page is built, so renaming a field here needs the same change
		/// in the markup.
		/// </summary>
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		protected System.Web.UI.WebControls.HyperLink HyperLinkActivations;
		protected System.Web.UI.WebControls.HyperLink HyperLinkAddressList;
		protected System.Web.UI.WebControls.HyperLink HyperLinkErroneousActivations;
		protected System.Web.UI.WebControls.HyperLink HyperLinkLockedLicences;
		protected System.Web.UI.WebControls.HyperLink HyperLinkLicenceVerificationChecks;
		protected System.Web.UI.WebControls.HyperLink HyperLinkMovedLicences;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
		protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
		protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
		protected System.Web.UI.WebControls.HyperLink HyperLinkGenExport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkGenPrint;
		protected System.Web.UI.WebControls.HyperLink HyperLinkSuccessfulActivations;
		protected System.Web.UI.WebControls.Image ImageReport;
		protected System.Web.UI.WebControls.Label LabelReports;
		protected System.Web.UI.WebControls.Label LabelReportHeader;
		protected System.Web.UI.WebControls.Label LabelProjectname;
		protected System.Web.UI.WebControls.Label LabelCustomername;
		protected System.Web.UI.WebControls.Label LabelEntrykey;
		protected System.Web.UI.WebControls.Label LabelStartDate;
		protected System.Web.UI.WebControls.Label LabelEndDate;
		protected System.Web.UI.WebControls.Label LabelSearchCreteriaHead;
		protected System.Web.UI.WebControls.Label LabelSearchField;
		protected System.Web.UI.WebControls.Label LabelSearchCreteria;
		protected System.Web.UI.WebControls.Label LabelSearchValue;
		protected System.Web.UI.WebControls.Label LabelError;
		protected System.Web.UI.WebControls.TextBox TextBoxProjectname;
		protected System.Web.UI.WebControls.TextBox TextBoxCustomername;
		protected System.Web.UI.WebControls.TextBox TextBoxEntryKey;
		protected System.Web.UI.WebControls.TextBox TextBoxStartDate;
		protected System.Web.UI.WebControls.TextBox TextBoxEndDate;
		protected System.Web.UI.WebControls.TextBox TextBoxSearchValue;
		/// <summary>
		/// Its first item has the value "%" for all projects. FillGrid and Search compare
		/// SelectedValue with "%" to decide whether the project column is shown and whether a
		/// project filter is added.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList DropDownListProjects;
		/// <summary>
		/// Holds the six operators added in FillCombos. For number and flag fields, Search maps
		/// "like" and "=" to equality and maps "not like" and "&lt;&gt;" to "!=". "&lt;" and "&gt;"
		/// pass through unchanged.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList DropDownListSearchCondition;
		/// <summary>
		/// Item values are grid DataField names, and some of them carry a table prefix such as
		/// tblWASRequest_. Search maps the value back to an aliased database column. The empty
		/// first item means no field filter.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList DropDownListSearchField;
		protected System.Web.UI.WebControls.Button ButtonSearch;
		/// <summary>
		/// FillGrid replaces this field with the grid returned by dgReport.Fill. Search refills and
		/// postbacks pass the field to dgReport instead.
		/// </summary>
		protected System.Web.UI.WebControls.DataGrid DataGridReport;
		protected System.Web.UI.WebControls.ImageButton ImageButtonStartDate;
		protected System.Web.UI.WebControls.ImageButton ImageButtonEndDate;
		protected System.Web.UI.WebControls.Label LabelGridHeader;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.HtmlControls.HtmlImage IMGStart;
		protected System.Web.UI.HtmlControls.HtmlImage IMGEnde;
		protected System.Web.UI.WebControls.Label LabelUsername;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		protected System.Web.UI.WebControls.HyperLink HyperLinkErroneousRequests;
		protected System.Web.UI.WebControls.HyperLink HyperLinkSuccessfulRequests;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRequests;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReactivations;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReusedActivations;
		/// <summary>
		/// Condition text gathered by FillGrid and Search and handed to IntegrateSearchInSQL.
		/// prepareSearchCondition makes it start with " WHERE " or " AND " and puts " AND " between
		/// parts. Both callers empty it first, so nothing is carried over from an earlier build.
		/// </summary>
		private string sSearchCondition;
		/// <summary>
		/// sOrgStatus takes the current report name in Search. sStatus becomes that name followed
		/// by the localized start and end captions and the dates the user entered.
		/// </summary>
		private string sStatus;
		private string sOrgStatus;
		/// <summary>
		/// SQL templates for the reports, one field per report. InitAttributes rebuilds them on
		/// every request, because a page instance lives for one request only. FillGrid and
		/// ButtonSearch_Click merge sSearchCondition into them.
		/// </summary>
		private string sActivationsSQL;
		private string sRequestsSQL;
		private string sErroneousActivationsSQL;
		private string sErroneousRequestsSQL;
		private string sSuccessfulActivationsSQL;
		private string sSuccessfulRequestsSQL;
		private string sMovedLicencesSQL;
		private string sLicenceVerificationChecksSQL;
		private string sAddressListSQL;
		private string sLockedLicencesSQL;
		private string sReusedKeysSQL;
		private string sReactivationsSQL;
		/// <summary>
		/// Per-session object taken from Session["LPWebFrontend"]. It holds the language, the
		/// logged-in user's settings, the project list, the current report id and name, and the
		/// values this page writes back (sSQLReport, sShowReports, dsReport, sSearchCondition and
		/// the sRepFilter fields).
		/// </summary>
		private LPWebFrontend lpwebfrontend;
		/// <summary>
		/// Wraps the DataGrid and its connection. FillGrid creates it and stores it in
		/// Session["DataGridReport"], and Page_Load restores it from there on postback. It stays
		/// null on the overview page, where no report is opened.
		/// </summary>
		private clDataGrid dgReport;

		// Standard Reports
		private const int REPORT_NO = 0;
		/// <summary>
		/// Report ids stored in lpwebfrontend.iReport, and Page_Load maps the openreport parameter
		/// onto them. REPORT_NO (0) is the overview, which opens no grid. FillGrid,
		/// prepareSearchCondition, Search and ButtonSearch_Click all switch on these values, so a
		/// new report needs a case in each.
		/// </summary>
		private const int REPORT_ACTIVATIONS = 1;
		private const int REPORT_ADRESS_LIST = 2;
		private const int REPORT_ERRONEOUS_ACTIVATIONS = 3;
		private const int REPORT_LOCKED_LICENCES = 4;
		private const int REPORT_LICENCE_VERIFICATION_CHECKS = 5;
		private const int REPORT_MOVED_LICENCES = 6;
		private const int REPORT_SUCCESSFUL_ACTIVATIONS = 7;
		private const int REPORT_REQUESTS = 8;
		private const int REPORT_ERRONEOUS_REQUESTS = 9;
		private const int REPORT_SUCCESSFUL_REQUESTS = 10;
		private const int REPORT_REACTIVATIONS = 11;
		private const int REPORT_REUSED_ACTIVATIONS = 12;

		/// <summary>
		/// Integrates the search string into the given SQL command just after the "WHERE"
		/// </summary>
		/// <param name="sql">The SQL command</param>
		/// <param name="search">The search string</param>
		/// <returns>The modified SQL command</returns>
		private string IntegrateSearchInSQL(string sql, string search)
		{
			// Logs, then delegates the merge to the session object. The condition passed in
			// already starts with " WHERE " or " AND ", whichever prepareSearchCondition chose for
			// this report's template.
			LPWebFrontend.LogDebug("Report.IntegrateSearchInSQL called");
			return lpwebfrontend.IntegrateSearchInSQL(sql, search);
		}

		/// <summary>
		/// Builds the SQL text of every report, taking column lists from the session object's field
		/// helpers with the aliases A, R, H and C. The activations, erroneous-activations and
		/// successful-activations queries group by the activation columns and add the maximum
		/// history id, request id and RequestTime (aliased MaxRequestTime), which gives one row per
		/// activation, newest first. The other queries return one row per request and history pair,
		/// ordered by RequestTime descending. Only the activations, requests and address list
		/// templates lack a WHERE clause, and prepareSearchCondition relies on that split. The
		/// locked licences query lists its columns explicitly, aliasing ModuleID and Projectname as
		/// tblWASRequest_ names.
		/// </summary>
		private void InitAttributes()
		{
			// activations report
			sActivationsSQL = "SELECT distinct "+lpwebfrontend.GetTblWASActivationFields("A",false)+", max(H.idHistory), max(R.idWASRequest), max(R.RequestTime) As MaxRequestTime FROM tblWASActivation A LEFT JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation LEFT JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest GROUP BY "+lpwebfrontend.GetTblWASActivationFields("A",false,true)+" ORDER BY MaxRequestTime DESC";

			// requests report
			sRequestsSQL = "SELECT "+lpwebfrontend.GetTblWASActivationFields("A",true)+", "+lpwebfrontend.GetTblWASRequestFields("R",true)+", "+lpwebfrontend.GetTblHistoryFields("H",true)+" FROM tblWASRequest R INNER JOIN tblHistory H ON R.idWASRequest=H.idxWASRequest LEFT JOIN tblWASActivation A ON H.idxWASActivation=A.idWASActivation ORDER BY R.RequestTime DESC";

			// erroneous activations report
			sErroneousActivationsSQL = "SELECT distinct "+lpwebfrontend.GetTblWASActivationFields("A",false)+", max(H.idHistory), max(R.idWASRequest), max(R.RequestTime) As MaxRequestTime FROM tblWASActivation A INNER JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation INNER JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE ((R.Result<>0 AND R.Result is not null) OR (H.Result>100 AND H.Result is not null)) GROUP BY "+lpwebfrontend.GetTblWASActivationFields("A",false,true)+" ORDER BY MaxRequestTime DESC";

			// erroneous requests report
			sErroneousRequestsSQL = "SELECT "+lpwebfrontend.GetTblWASActivationFields("A",true)+", "+lpwebfrontend.GetTblWASRequestFields("R",true)+", "+lpwebfrontend.GetTblHistoryFields("H",true)+" FROM tblWASRequest R INNER JOIN tblHistory H ON R.idWASRequest=H.idxWASRequest INNER JOIN tblWASActivation A ON H.idxWASActivation=A.idWASActivation WHERE ((R.Result<>0 AND R.Result is not null) OR (H.Result>100 AND H.Result is not null)) ORDER BY R.RequestTime DESC";

			// successful activations report
			sSuccessfulActivationsSQL = "SELECT distinct "+lpwebfrontend.GetTblWASActivationFields("A",false)+", max(H.idHistory), max(R.idWASRequest), max(R.RequestTime) As MaxRequestTime FROM tblWASActivation A INNER JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation INNER JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE (A.Keytype<>3 AND (R.Result=0 AND R.Result is not null) AND (H.Result<100 AND H.Result is not null)) GROUP BY "+lpwebfrontend.GetTblWASActivationFields("A",false,true)+" ORDER BY MaxRequestTime DESC";

			// successful requests report
			sSuccessfulRequestsSQL = "SELECT "+lpwebfrontend.GetTblWASActivationFields("A",true)+", "+lpwebfrontend.GetTblWASRequestFields("R",true)+", "+lpwebfrontend.GetTblHistoryFields("H",true)+" FROM tblWASRequest R INNER JOIN tblHistory H ON R.idWASRequest=H.idxWASRequest INNER JOIN tblWASActivation A ON H.idxWASActivation=A.idWASActivation WHERE (A.Keytype<>3 AND (R.Result=0 OR R.Result is null) AND (H.Result<100 OR H.Result is null)) ORDER BY R.RequestTime DESC";

			// Moved Licences Report
			sMovedLicencesSQL = "SELECT "+lpwebfrontend.GetTblWASActivationFields("A",true)+", "+lpwebfrontend.GetTblWASRequestFields("R",true)+", "+lpwebfrontend.GetTblHistoryFields("H",true)+" FROM tblWASActivation A INNER JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation INNER JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE (A.Keytype=3 AND (R.Requesttype=4 OR R.Requesttype=5)) ORDER BY R.RequestTime DESC";

			// Licence Verification Checks
			sLicenceVerificationChecksSQL = "SELECT "+lpwebfrontend.GetTblWASActivationFields("A",true)+", "+lpwebfrontend.GetTblWASRequestFields("R",true)+", "+lpwebfrontend.GetTblHistoryFields("H",true)+" FROM tblWASActivation A INNER JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation INNER JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE (A.Keytype=3 AND Requesttype=4) ORDER BY R.RequestTime DESC";

			// Adress List
			sAddressListSQL = "SELECT "+lpwebfrontend.GetTblCustomerInfoFields("C", false)+" FROM tblCustomerInfo C ORDER BY C.CompanyName, C.LastName, C.FirstName";
			
			// Locked licences Report
			sLockedLicencesSQL = "SELECT DISTINCT R.idWASRequest, R.Customername, R.TheKey, R.ModuleID as tblWASRequest_ModuleID, R.Projectname as tblWASRequest_Projectname, A.idWASActivation, A.Keytype, A.Tries, A.MaxTries, R.LicenceID, R.RequestTime, R.Requesttype, R.eMail, H.idHistory FROM tblWASActivation A INNER JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation INNER JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE A.IsLocked=1 and A.Keytype<>3 ORDER BY R.RequestTime DESC";

			// Reactivations
			sReactivationsSQL = "SELECT distinct "+lpwebfrontend.GetTblWASActivationFields("A",true)+", "+lpwebfrontend.GetTblWASRequestFields("R",true)+", "+lpwebfrontend.GetTblHistoryFields("H",true)+" FROM tblWASActivation A INNER JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation INNER JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE (A.Keytype=2 AND (R.Result=0 OR R.Result is null) AND (H.Result<100 OR H.Result is null) AND A.Tries > 1 AND A.idWASActivation IN (SELECT max(A2.idWASActivation) FROM tblInstCode I2 INNER JOIN tblWASRequest R2 ON R2.idWASRequest=I2.idxWASRequest INNER JOIN tblHistory H2 ON R2.idWASRequest=H2.idxWASRequest INNER JOIN tblWASActivation A2 ON H2.idxWASActivation=A2.idWASActivation WHERE (A2.Keytype=2 AND (R2.Result=0 OR R2.Result is null) AND (H2.Result<100 OR H2.Result is null)) GROUP BY instcode, code HAVING count(*)>1)) ORDER BY RequestTime DESC";

			// Reused Keys
			sReusedKeysSQL = "SELECT distinct "+lpwebfrontend.GetTblWASActivationFields("A",true)+", "+lpwebfrontend.GetTblWASRequestFields("R",true)+", "+lpwebfrontend.GetTblHistoryFields("H",true)+" FROM tblWASActivation A INNER JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation INNER JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE (A.Keytype=1 AND (R.Result=0 OR R.Result is null) AND (H.Result<100 OR H.Result is null) AND A.Tries > 1 AND A.idWASActivation IN (SELECT max(A2.idWASActivation) FROM tblInstCode I2 INNER JOIN tblWASRequest R2 ON R2.idWASRequest=I2.idxWASRequest INNER JOIN tblHistory H2 ON R2.idWASRequest=H2.idxWASRequest INNER JOIN tblWASActivation A2 ON H2.idxWASActivation=A2.idWASActivation WHERE (A2.Keytype=2 AND (R2.Result=0 OR R2.Result is null) AND (H2.Result<100 OR H2.Result is null)) GROUP BY instcode, code HAVING count(*)>1)) ORDER BY RequestTime DESC";
		}

		/// <summary>
		/// Title-cases the current report name: each space-separated word gets its first letter
		/// upper-cased and keeps the rest as it is. For example, "moved licences" becomes "Moved
		/// Licences". A name without spaces is handled in one step, and an empty name gives an
		/// empty string.
		/// </summary>
		private string ReportName
		{
			get
			{
				string sTempFront="";
				if (lpwebfrontend.sCurrentReportName.Length > 0)
					if (lpwebfrontend.sCurrentReportName.IndexOf(" ")==-1)
						sTempFront=lpwebfrontend.sCurrentReportName.Substring(0,1).ToUpper()+lpwebfrontend.sCurrentReportName.Substring(1);
					else
					{
						// Splits on single spaces. Each piece is upper-cased at its first
						// character, and the pieces are rejoined with one space between words.
						ArrayList temp=lpwebfrontend.String2ArrayList(lpwebfrontend.sCurrentReportName," ");
						for (int i=0;i<temp.Count;i++)
						{
							if (sTempFront!="") sTempFront+=" ";
							sTempFront+=temp[i].ToString().Substring(0,1).ToUpper()+temp[i].ToString().Substring(1);
						}
					}
				return sTempFront;
			}
		}

		#region Ajax
		/// <summary>
		/// Callable from client script once Page_Load has registered this type for Ajax. ReadWrite
		/// session access is requested because the method clears sAjaxDate on the session object.
		/// </summary>
		[Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
		public string GetCalendarDate()
		{
			try
			{
				lpwebfrontend=(LPWebFrontend)Session["LPWebFrontend"];
				// The last nine characters are cut. For a value ending in a space and an hh:mm:ss
				// time, that removes exactly the time part. A value shorter than nine characters,
				// such as an empty one, makes Substring throw, and the catch below then returns an
				// empty string.
				string returndate=lpwebfrontend.sAjaxDate.Substring(0,lpwebfrontend.sAjaxDate.Length-9); //Delete the time, because not every user will have it activated in the configuration
				// Cleared after a successful read, so each stored date is handed out once. If the
				// read throws, the value is left in place.
				lpwebfrontend.sAjaxDate="";
				return returndate;
			}
			catch (Exception ex) 
			{
				// Any failure, including a missing session object, is logged, and the client
				// receives an empty string instead of an error.
				LPWebFrontend.LogError("Error in GetCalendarDate (Ajax): ", ex);
				return "";
			}
		}
		#endregion

		/// <summary>
		/// Sets up the grid for lpwebfrontend.iReport on the first request. It defines the columns
		/// and primary keys, runs the report's SQL with the project filter from the dropdown, and
		/// saves the clDataGrid in session so postbacks can restore it. Page_Load never calls this
		/// for REPORT_NO, and no case below handles that id.
		/// </summary>
		private void FillGrid()
		{
			// The connection string comes from the "db" app setting. The connection is handed to
			// clDataGrid, which uses it for every Fill.
			SqlConnection sqlconReport = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["db"]);
			dgReport = new clDataGrid(DataGridReport, sqlconReport);
			dgReport.ModifyData_SourceXML = Server.MapPath("pagecontent/WelnoRioModifyData.xml");
			// First call, made so that the project dropdown is filled and its selection is set
			// from sProject before the cases below read DropDownListProjects.SelectedValue. A
			// second call after the switch fills the search field list from the columns defined
			// here.
			FillCombos();
			sSearchCondition="";
			// Starts the condition with " WHERE " or " AND " to suit this report's template. Each
			// case then appends its project LIKE directly after it.
			prepareSearchCondition();
			clDataGridColumns columns = new clDataGridColumns();
			string sSQL="";
			
			switch (lpwebfrontend.iReport)
			{
				case REPORT_ACTIVATIONS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_ACTIVATIONS");

					// The two calls differ only in the fifth argument, which is true when all
					// projects ("%") are selected. Search later inserts or removes this same
					// column on the same "%" test.
					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "Projectname", 4, false, false, 160);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 71), "CheckLicenceDays", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "Entrykey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 35), "IsLocked", 4, false, true, 40);
					// MaxRequestTime is the alias that the grouped activation queries give to the
					// latest request time.
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "MaxRequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 89), "Created", 4, false, true, 140);
					// The activations query yields one row per activation, so idWASActivation
					// alone is registered as the key.
					dgReport.PrimaryKeys.Add("idWASActivation", false);

					dgReport.DataGridColumns = columns;
					// Always added on first load. With "%" selected, the LIKE matches every row
					// whose project name is not null; otherwise it matches only the chosen
					// project. Activation reports filter on A.Projectname and request-based ones
					// on R.Projectname.
					sSearchCondition += " A.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sActivationsSQL, sSearchCondition);
					// sSQLReport keeps the template without the search condition, while the grid
					// is filled from sSQL with the condition.
					lpwebfrontend.sSQLReport = sActivationsSQL;
					// Fill returns the bound DataGrid, which replaces the page field. The last
					// argument passes the logged-in user's date format.
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					// Stored so that Page_Load can restore this wrapper, with its columns and
					// keys, on postback and in ButtonSearch_Click.
					Session.Add("DataGridReport", dgReport);
					break;
				case REPORT_REQUESTS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_REQUESTS");

					// Request-based reports label the project column with text 140 placed before
					// the project caption, and they bind the aliased field
					// tblWASRequest_Projectname. Search uses the same field name when it adds or
					// removes the column.
					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, false, 160);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38), "Customername", 4, false, true, 170);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 35), "IsLocked", 4, false, true, 40);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "TheKey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "tblWASRequest_eMail", 4, false, true, 220);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 108)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblHistory_Result", 4, false, true, 140);
					columns.AddBoundColumn("tblWASRequest_Result","tblWASRequest_Result", 4, false, false);
					// A request row joins request, history and activation, so all three ids are
					// kept as keys.
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " R.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sRequestsSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sRequestsSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// The address list reads only tblCustomerInfo. Most of its columns use the
				// two-argument overload, and only EntryKey gets explicit layout values. It has no
				// project column, and Search's column handling skips this report.
				case REPORT_ADRESS_LIST:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_ADRESS_LIST");
					
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,192), "CompanyName");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,193), "FirstName");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,194), "LastName");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,195), "Salutation");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,196), "AcademicTitle");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,197), "JobTitle");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,198), "StreetAddress1");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,199), "StreetAddress2");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,200), "ZIP");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,201), "City");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,202), "State");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,203), "Country");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,204), "Phone1");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,205), "Phone2");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,206), "Language");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,207), "WebAddress");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,208), "Newsletter1");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,209), "Newsletter2");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,210), "Newsletter3");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,211), "Newsletter4");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,212), "Customer1");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,213), "Customer2");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,39), "EntryKey", 4, false, true, 250);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,85), "Projectname");
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,45), "eMail");
					dgReport.PrimaryKeys.Add("idCustomerInfo", false);

					dgReport.DataGridColumns = columns;
					// Customer rows are filtered on C.Projectname, right after the " WHERE " that
					// prepareSearchCondition opened.
					sSearchCondition += " C.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sAddressListSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sAddressListSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Rows of activations whose request result is non-zero or whose history result is
				// above 100, grouped per activation.
				case REPORT_ERRONEOUS_ACTIVATIONS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_ERRONEOUS_ACTIVATIONS");

					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "Projectname", 4, false, false, 160);

					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 71), "CheckLicenceDays", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "Entrykey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 35), "IsLocked", 4, false, true, 40);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "MaxRequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 89), "Created", 4, false, true, 140);
					// Unlike the plain activations report, three keys are registered here,
					// although the rows are grouped per activation.
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " A.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sErroneousActivationsSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sErroneousActivationsSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Requests whose request result is non-zero or whose history result is above 100.
				// The inner join to tblWASActivation leaves out requests without an activation,
				// which the plain requests report keeps.
				case REPORT_ERRONEOUS_REQUESTS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_ERRONEOUS_REQUESTS");
					
					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, false, 160);
					
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38), "Customername", 4, false, true, 170);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "TheKey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "tblWASRequest_eMail", 4, false, true, 220);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblWASRequest_Result", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 108)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblHistory_Result", 4, false, true, 140);
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " R.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sErroneousRequestsSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sErroneousRequestsSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Locked activations (A.IsLocked=1) that are not of Keytype 3, one row per request
				// and history pair.
				case REPORT_LOCKED_LICENCES:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_LOCKED_LICENCES");
					
					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, false, 160);
					
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38), "Customername", 4, false, true, 170);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "TheKey", 4, false, true, 270);
					// Binds eMail and not tblWASRequest_eMail, because the locked licences query
					// selects R.eMail without an alias.
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "eMail", 4, false, true, 220);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, true, 120);
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " R.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sLockedLicencesSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sLockedLicencesSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Keytype 3 activations joined to requests of Requesttype 4. The columns are the
				// same as in the locked licences report.
				case REPORT_LICENCE_VERIFICATION_CHECKS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_LICENCE_VERIFICATION_CHECKS");
					
					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, false, 160);
					
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38), "Customername", 4, false, true, 170);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "TheKey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "tblWASRequest_eMail", 4, false, true, 220);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, true, 120);
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " R.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sLicenceVerificationChecksSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sLicenceVerificationChecksSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Keytype 3 activations with requests of Requesttype 4 or 5, so this report
				// contains every row of the verification checks report. It also shows both result
				// columns.
				case REPORT_MOVED_LICENCES:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_MOVED_LICENCES");
					
					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, false, 160);
					
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38), "Customername", 4, false, true, 170);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "TheKey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "tblWASRequest_eMail", 4, false, true, 220);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblWASRequest_Result", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 108)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblHistory_Result", 4, false, true, 140);
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " R.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sMovedLicencesSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sMovedLicencesSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Leaves out Keytype 3 activations, and rows whose request or history result is
				// null. Only a request result of 0 together with a history result below 100
				// counts.
				case REPORT_SUCCESSFUL_ACTIVATIONS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_SUCCESSFUL_ACTIVATIONS");

					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "Projectname", 4, false, false, 160);

					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 71), "CheckLicenceDays", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "Entrykey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 35), "IsLocked", 4, false, true, 40);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "MaxRequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 89), "Created", 4, false, true, 140);
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " A.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sSuccessfulActivationsSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sSuccessfulActivationsSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Unlike successful activations, a null request or history result counts as
				// success here.
				case REPORT_SUCCESSFUL_REQUESTS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_SUCCESSFUL_REQUESTS");
					
					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, false, 160);

					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38), "Customername", 4, false, true, 170);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "TheKey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "tblWASRequest_eMail", 4, false, true, 220);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblWASRequest_Result", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 108)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblHistory_Result", 4, false, true, 140);
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " R.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sSuccessfulRequestsSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sSuccessfulRequestsSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Successful Keytype 2 activations with more than one try whose id is the highest
				// among successful Keytype 2 rows of an instcode and code pair that occurs more
				// than once.
				case REPORT_REACTIVATIONS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_REACTIVATIONS");
					
					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, false, 160);
					
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38), "Customername", 4, false, true, 170);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "TheKey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "tblWASRequest_eMail", 4, false, true, 220);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblWASRequest_Result", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 108)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblHistory_Result", 4, false, true, 140);
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " R.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sReactivationsSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sReactivationsSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
				// Built on sReusedKeysSQL, whose outer query selects successful Keytype 1
				// activations with more than one try. Its columns and keys match the reactivations
				// report.
				case REPORT_REUSED_ACTIVATIONS:
					LPWebFrontend.LogDebug("Report.FillGrid REPORT_REUSED_ACTIVATIONS");

					if (DropDownListProjects.SelectedValue=="%")
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, true, 160);
					else
						columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, false, 160);
					
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38), "Customername", 4, false, true, 170);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37), "Keytype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, true, 60);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70), "Tries", 4, false, true, 35);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36), "MaxTries", 4, false, true, 30);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, true, 50);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39), "TheKey", 4, false, true, 270);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45), "tblWASRequest_eMail", 4, false, true, 220);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100), "RequestTime", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, true, 120);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblWASRequest_Result", 4, false, true, 140);
					columns.AddBoundColumn(LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 108)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69), "tblHistory_Result", 4, false, true, 140);
					dgReport.PrimaryKeys.Add("idWASRequest", false);
					dgReport.PrimaryKeys.Add("idWASActivation", false);
					dgReport.PrimaryKeys.Add("idHistory", false);

					dgReport.DataGridColumns = columns;
					sSearchCondition += " R.Projectname like '" + DropDownListProjects.SelectedValue + "' ";

					sSQL = IntegrateSearchInSQL(sReusedKeysSQL, sSearchCondition);
					lpwebfrontend.sSQLReport = sReusedKeysSQL;
					DataGridReport=dgReport.Fill(sSQL, true, lpwebfrontend.userloggedin.DateFormat);
					Session.Add("DataGridReport", dgReport);
					break;
			}
			
			// Lists the DataField of every visible column, each followed by ", ". For example,
			// "Projectname, ModuleID, " when those are the first two. It is rebuilt only here, so
			// the project column that Search adds or removes does not change it.
			lpwebfrontend.sShowReports="";
			for (int i=0; i < columns.Count; i++)
				if (columns.GetBoundColumn(i)!=null)
					if (columns.GetBoundColumn(i).Visible)
						lpwebfrontend.sShowReports += columns.GetBoundColumn(i).DataField + ", ";

			// Second call. The columns now exist, so the search field list gets one entry per
			// visible column. The project dropdown is rebuilt as well and again selects sProject.
			FillCombos();
			// Style classes are set on the grid that Fill returned, which the field now refers to.
			DataGridReport.EditItemStyle.CssClass="Report_EditItem";
			DataGridReport.ItemStyle.CssClass="Report_Item";
			DataGridReport.AlternatingItemStyle.CssClass="Report_AlternateItem";
			DataGridReport.HeaderStyle.CssClass="Report_Header";
			DataGridReport.FooterStyle.CssClass="Report_Footer";
			DataGridReport.PagerStyle.CssClass="Report_Pager";
		}

		/// <summary>
		/// Sets the captions from the language table for the session language. Page_Load calls this
		/// only on a first request; later requests keep the texts through the controls' view state,
		/// except the grid header, which ButtonSearch_Click rewrites.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("Report.FillLabels called");
			LabelStartDate.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 51)+":";
			LabelEndDate.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 52)+":";
			LabelSearchField.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 113)+":";
			LabelSearchCreteria.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 48)+":";
			LabelSearchValue.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 115)+":";

			LabelProjectname.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 40) + ":";
			LabelCustomername.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38) + ":";
			LabelEntrykey.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39) + ":";
			
			LabelVersion.Text=lpwebfrontend.Version;
			LabelReports.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 4);
			// ReportName is the title-cased sCurrentReportName, so the header follows the report
			// chosen in Page_Load.
			LabelReportHeader.Text = ReportName;
			LabelSearchCreteriaHead.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 114);

			LinkButtonLogout.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 152);
			HyperLinkHelp.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);
			HyperLinkHelp.NavigateUrl="http://docs.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			ButtonSearch.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 50);
			HyperLinkViewAndModify.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			HyperLinkTools.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			HyperLinkReports.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
			// The &nbsp; padding on both sides widens the print and export link texts.
			HyperLinkGenPrint.Text="&nbsp;&nbsp;"+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 132)+"&nbsp;&nbsp;";
			HyperLinkGenExport.Text="&nbsp;&nbsp;"+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 56)+"&nbsp;&nbsp;";
			HyperLinkActivations.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 76);
			HyperLinkRequests.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 116);
			HyperLinkAddressList.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 214);
			HyperLinkErroneousActivations.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 180);
			HyperLinkErroneousRequests.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 292);
			HyperLinkLockedLicences.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 128);
			HyperLinkLicenceVerificationChecks.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 217);
			HyperLinkMovedLicences.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 86);
			HyperLinkSuccessfulActivations.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 179);
			HyperLinkSuccessfulRequests.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 137);
			HyperLinkReactivations.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 286);
			HyperLinkReusedActivations.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 288);

			// dgReport stays null on the overview, so the row count is read only when a report was
			// opened. The header then reads, for example, "Moved Licences (42)".
			if (lpwebfrontend.iReport != REPORT_NO)
				LabelGridHeader.Text=ReportName + " (" + dgReport.RowCount + ")";
		}

		/**
		 * fills the comboboxes for search fields, operators, static values, and the projects.
		 */
		private void FillCombos()
		{
			// Rebuilds all three dropdowns from scratch on each call, so any selection made before
			// the call is lost. It is called only from FillGrid, which runs on a first request.
			LPWebFrontend.LogDebug("Report.FillCombos called");
			DropDownListSearchField.Items.Clear();
			// An empty first entry lets the user search without a field filter, because Search
			// skips that filter when the selected value is empty.
			ListItem i = new ListItem();
			i.Value="";
			i.Text="";
			DropDownListSearchField.Items.Add(i);
			// Only columns that exist and are visible become searchable. The item value is the
			// column's DataField, which Search maps back to a database column, and the item text
			// is its header.
			for (int col=0; col < dgReport.DataGridColumns.Count; col++)
				if (dgReport.DataGridColumns.GetBoundColumn(col)!=null)
					if (dgReport.DataGridColumns.GetBoundColumn(col).Visible)
					{
						i = new ListItem();
						i.Value=dgReport.DataGridColumns.GetBoundColumn(col).DataField;
						i.Text=dgReport.DataGridColumns.GetBoundColumn(col).HeaderText;
						DropDownListSearchField.Items.Add(i);
					}

			// Search gives these operators meaning per field type: for text fields "like" and "not
			// like" build wildcard patterns, while for numbers, flags and dates they act as "="
			// and "<>".
			DropDownListSearchCondition.Items.Clear();
			DropDownListSearchCondition.Items.Add("like");
			DropDownListSearchCondition.Items.Add("not like");
			DropDownListSearchCondition.Items.Add("=");
			DropDownListSearchCondition.Items.Add("<>");
			DropDownListSearchCondition.Items.Add("<");
			DropDownListSearchCondition.Items.Add(">");

			DropDownListProjects.Items.Clear();
			// Projects are loaded from the configuration XML named by an app setting only while
			// the session's list is empty. A positive return code is shown in LabelError together
			// with its result text.
			if (lpwebfrontend.projects.Count==0)
			{
				int nCode =lpwebfrontend.projects.readFromXML(System.Configuration.ConfigurationSettings.AppSettings["licprotectorwsconfig"]);
				if (nCode > 0)
				{
					LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 303) + " " + LPWebFrontend.GetRequestResultString(nCode.ToString(),0);
					LabelError.Visible = true;
				}
			}

			DropDownListProjects.Items.Clear();
			i = new ListItem();
			// "%" is the SQL LIKE wildcard, so this localized entry stands for all projects in
			// FillGrid and Search.
			i.Value="%";
			i.Text=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 131);
			DropDownListProjects.Items.Add(i);
			
			foreach (WebProject pro in lpwebfrontend.projects)
			{
				// Each project ID is used as both text and value. The item equal to the session's
				// sProject is selected; if none matches, the first item, "%", stays selected.
				DropDownListProjects.Items.Add(pro.ProjectID);
				if (pro.ProjectID == lpwebfrontend.sProject)
					DropDownListProjects.Items[DropDownListProjects.Items.Count - 1].Selected = true;
			}
		}

		/// <summary>
		/// Searches for the given report criterias (Start Date, End Date, Entrykey, Customername) and refills the Grid with the results.
		/// </summary>
		private void Search()
		{
			// dgReport.Tables is read as text. The project, customer and entry key filters below
			// pick their alias by which table name it contains, compared in lower case.
			string sDatabase = dgReport.Tables;
			// The condition is rebuilt from nothing, so the project LIKE that FillGrid added is
			// not carried over. With "%" selected, Search adds no project condition at all, and
			// rows with a null project name are shown too.
			sSearchCondition="";
			sOrgStatus=lpwebfrontend.sCurrentReportName;
			sStatus=sOrgStatus;
			// Both dates start as DateTime.MinValue. When only an end date is given, the
			// start-after-end test below therefore cannot fire.
			DateTime startdate = new DateTime();
			DateTime enddate = new DateTime();
			string sStartDate=TextBoxStartDate.Text.Trim();
			string sEndDate=TextBoxEndDate.Text.Trim();

			//check date strings
			if (sStartDate!="")
			{
				try
				{
					// GetDateFromFormated parses the entered text. A failure is logged and shown
					// as a wrong-type error for the start date caption.
					startdate=lpwebfrontend.GetDateFromFormated(sStartDate);
				}
				catch (Exception ex) 
				{
					LPWebFrontend.LogError("Error converting " + sStartDate + " to date: ", ex);
					LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 59) + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 51),LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 59));
					LabelError.Visible=true;
				}
			}
			if (sEndDate!="")
			{
				try
				{
					enddate=lpwebfrontend.GetDateFromFormated(sEndDate);
					// Compared only when the end date parses. An invalid start date leaves
					// startdate at MinValue and has already set the error.
					if (startdate>enddate)
					{
						LabelError.Text = "'" + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 51) + "' " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 53) + " '" + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 52) + "'";
						LabelError.Visible=true;
					}
				}
				catch (Exception ex) 
				{
					LPWebFrontend.LogError("Error converting " + sEndDate + " to date: ", ex);
					LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 59) + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 52),LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 59));
					LabelError.Visible=true;
				}
			}
			
			// Filters are built only when no date error was raised. Page_Load empties LabelError
			// on each request, so after a date error sSearchCondition stays empty and the refill
			// shows the template without any filter.
			if (LabelError.Text=="")
			{
				// For example, with both dates set, the status becomes the report name, the start
				// caption, the start date, the end caption and the end date, separated by spaces.
				if (sStartDate != "")
					sStatus = sOrgStatus + " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 51) + " " + sStartDate;
				if (sEndDate != "")
				{
					if (sStartDate != "")
						sStatus = sStatus + " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 52) + " " + sEndDate;
					else
						sStatus = sOrgStatus + " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 52) + " " + sEndDate;
				}

				if (sStartDate!="")
				{
					prepareSearchCondition();
					// Date limits always apply to R.RequestTime. GetSQLDate renders the DateTime
					// as SQL text.
					sSearchCondition += "R.RequestTime >= " + lpwebfrontend.GetSQLDate(startdate);
				}
				if (sEndDate!="")
				{
					prepareSearchCondition();
					// One day is added so that rows from the whole end day pass the <= test. An
					// end date D gives R.RequestTime <= D plus one day.
					sSearchCondition += "R.RequestTime <= " + lpwebfrontend.GetSQLDate(enddate.AddDays(1));
				}
				// The selected value is a grid DataField. It is turned below into an aliased
				// column sDBField, and sField keeps the bare name for the type checks.
				string sField = DropDownListSearchField.SelectedValue.Trim();
				LPWebFrontend.LogDebug("Report.Search for Field " + sField);
				if (sField != "")
				{
					string sVal = TextBoxSearchValue.Text;
					string sCondition = DropDownListSearchCondition.SelectedValue;
					string sDBField;
					
					if(sField.StartsWith("tblWASActivation_"))
					{
						// 17 is the length of "tblWASActivation_". The lengths 14, 11 and 16 below
						// do the same for the request, history and customer info prefixes. For
						// example, "tblWASRequest_Projectname" becomes sField "Projectname" and
						// column "R.Projectname".
						sField=sField.Substring(17);
						// If the rest still holds an underscore, only the second
						// underscore-separated part is kept, so "X_Y" maps to "A.Y".
						if (sField.IndexOf('_')!=-1)
							sDBField="A."+sField.Split('_')[1];
						else
							sDBField="A."+sField;
					}
					else
						if (sField.StartsWith("tblWASRequest_"))
					{
						sField=sField.Substring(14);
						if (sField.IndexOf('_')!=-1)
							sDBField="R."+sField.Split('_')[1];
						else
							sDBField="R."+sField;
					}
					else
						if(sField.StartsWith("tblHistory_"))
					{
						sField=sField.Substring(11);
						if (sField.IndexOf('_')!=-1)
							sDBField="H."+sField.Split('_')[1];
						else
							sDBField="H."+sField;
					}
					else
						if (sField.StartsWith("tblCustomerInfo_"))
					{
						sField=sField.Substring(16);
						if (sField.IndexOf('_')!=-1)
							sDBField="C."+sField.Split('_')[1];
						else
							sDBField="C."+sField;
					}
					else
						if (lpwebfrontend.iReport==REPORT_ADRESS_LIST)
					{
						// In the address list, an unprefixed field is always a customer column.
						sDBField="C."+sField;
					} 
					else
						if (sField.ToLower()=="keytype" || sField.ToLower()=="islocked" || sField.ToLower()=="tries" || sField.ToLower()=="maxtries" || sField.ToLower()=="checklicencedays" || sField.ToLower()=="externalgroup" || sField.ToLower()=="externalid" || sField.ToLower()=="entrykey")
					{
						// These activation columns are matched without regard to case. Any other
						// unprefixed name is taken as a request column, so "MaxRequestTime" maps
						// to "R.MaxRequestTime".
						sDBField="A."+sField;
					}
					else
					{
						sDBField="R."+sField;
					}
					// The type branches compare the bare sField case-sensitively. A field that
					// appears in none of their lists, such as MaxRequestTime or Created, adds no
					// condition.
					if (sField=="IsLocked" || sField=="Newsletter1" || sField=="Newsletter2" || sField=="Newsletter3" || sField=="Newsletter4")
					{
						// An empty value tests for empty or null. "<>" and "not like" give "(F!=''
						// OR F is not null)", and any other operator gives "(F op '' OR F is
						// null)".
						if (sVal=="")
						{
							if (sCondition=="<>" || sCondition=="not like")
							{
								prepareSearchCondition();
								sSearchCondition += "("+sDBField+"!='' OR "+sDBField+" is not null)";
							}
							else
							{
								prepareSearchCondition();
								sSearchCondition += "("+sDBField+" "+sCondition+" '' OR "+sDBField+" is null)";
							}
						}
						else
						{
							// SWUtil decides whether the text means yes or no, and the answer is
							// stored as 1 or 0.
							if (SWUtil.isStrYes(sVal))
								sVal="1";
							else if (SWUtil.isStrNo(sVal))
								sVal="0";
							else
							{
								// The error is shown, but the value is still quoted with doubled
								// single quotes and the condition below is still appended.
								LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 35),LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 60));
								LabelError.Visible=true;
								sVal="'" + sVal.Replace("'", "''") + "'";
							}
					
							// "=" and "like" both become "=", and "<>" and "not like" both become
							// "!=". For example, IsLocked with "like" and a yes value gives
							// "A.IsLocked=1".
							if (sCondition=="=" || sCondition=="like")
							{
								prepareSearchCondition();
								sSearchCondition += sDBField + "=" + sVal;
							}
							else
								if (sCondition=="<>" || sCondition=="not like")
							{
								prepareSearchCondition();
								sSearchCondition += sDBField + "!=" + sVal;
							}
							else
							{
								prepareSearchCondition();
								// "<" and ">" are joined without spaces, for example
								// "A.IsLocked>0".
								sSearchCondition += sDBField + sCondition + sVal;
							}
						}
					}
					else
						if (sField=="Keytype" || sField=="Requesttype" || sField=="Result")
					{
						// Keytype, Requesttype and Result are searched by number. Any parse
						// failure inside this try is logged and shown as an extended wrong-type
						// error.
						try
						{
							
							if (sVal=="")
							{
								if (sCondition=="<>" || sCondition=="not like")
								{
									prepareSearchCondition();
									sSearchCondition += "("+sDBField+"!='' OR "+sDBField+" is not null)";
								}
								else
								{
									prepareSearchCondition();
									sSearchCondition += "("+sDBField+" "+sCondition+" '' OR "+sDBField+" is null)";
								}
							}
							else
							{
								// GetSearchValueForUpdatedField turns the entered text into the
								// stored value. The result may hold several values separated by
								// commas, which are handled below.
								sVal=lpwebfrontend.GetSearchValueForUpdatedField(sField, sVal);
								string sWhere="";

								// Several values are combined inside one pair of parentheses. "="
								// or "like" joins them with OR and "<>" or "not like" joins them
								// with AND, so "1,2" with "=" gives "(A.Keytype=1 OR
								// A.Keytype=2)".
								if (sVal.IndexOf(',') != -1)
								{
									for (int x=0;x<sVal.Split(',').Length;x++)
									{
										// Each part must parse as an integer. The first part that
										// does not parse jumps to the catch below.
										int val=Convert.ToInt32(sVal.Split(',')[x]);
										if (sWhere != "")
											if (sCondition=="<>" || sCondition=="not like")
												sWhere+=" AND ";
											else
												sWhere+=" OR ";
										if (sCondition=="=" || sCondition=="like")
										{
											// prepareSearchCondition adds a connector only when
											// sSearchCondition does not already end with one. The
											// calls inside this loop therefore add at most one "
											// AND " in all, and sWhere itself gets none.
											prepareSearchCondition();
											sWhere+=sDBField + "=" + val.ToString();
										}
										else
											if (sCondition=="<>" || sCondition=="not like")
										{
											prepareSearchCondition();
											sWhere+=sDBField + "!=" + val.ToString();
										}
										else
											sWhere+=sDBField + sCondition + val.ToString();
									}
									prepareSearchCondition();
									sSearchCondition+="(" + sWhere + ")";
								}
								else
								{
									// A single value follows the same operator mapping as the flag
									// fields, after parsing as an integer.
									int val = Convert.ToInt32(sVal);
									if (sCondition=="=" || sCondition=="like")
									{
										prepareSearchCondition();
										sSearchCondition += sDBField + "=" + val.ToString();
									}
									else
										if (sCondition=="<>" || sCondition=="not like")
									{
										prepareSearchCondition();
										sSearchCondition += sDBField + "!=" + val.ToString();
									}
									else
									{
										prepareSearchCondition();
										sSearchCondition += sDBField + sCondition + val.ToString();
									}
								}
							}
						}
						catch (Exception ex)
						{
							LPWebFrontend.LogError("Error while searching for field " + sField + ": ", ex);
							LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type.extended", sField, LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 61));
							LabelError.Visible=true;
						}
						
					}
					else
						if (sField=="Tries" || sField=="MaxTries" || sField=="Try" || sField=="RunNo" || sField=="FileVersion"  || sField=="CheckLicenceDays" || sField=="Active")
					{
						// Counter and version fields are compared as integers. An empty value
						// tests for empty or null, as for the flag fields.
						try
						{
							if (sVal=="")
							{
								if (sCondition=="<>" || sCondition=="not like") 
								{
									prepareSearchCondition();
									sSearchCondition += "("+sDBField+"!='' OR "+sDBField+" is not null)";
								}
								else
								{
									prepareSearchCondition();
									sSearchCondition += "("+sDBField+" "+sCondition+" '' OR "+sDBField+" is null)";
								}
							}
							else
							{
								// A value that is not an integer throws and is reported by the
								// catch below as a wrong-type error.
								int val = Convert.ToInt32(sVal);
								if (sCondition=="=" || sCondition=="like")
								{
									prepareSearchCondition();
									sSearchCondition += sDBField + "=" + val.ToString();
								}
								else
									if (sCondition=="<>" || sCondition=="not like")
								{
									prepareSearchCondition();
									sSearchCondition += sDBField + "!=" + val.ToString();
								}
								else
								{
									prepareSearchCondition();
									sSearchCondition += sDBField + sCondition + val.ToString();
								}
							}
						}
						catch (Exception ex)
						{
							LPWebFrontend.LogError("Error while searching for field " + sField + ": ", ex);
							if (sField=="Requesttype" || sField=="Result")
							{
								LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type.extended", sField, LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 61));
								LabelError.Visible=true;
							}
							else
							{
								LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", sField, LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 61));
								LabelError.Visible=true;
							}
						}
					} 
					else
						if (sField=="Projectname" || sField=="ModuleID" || sField=="eMail" || 
							sField=="Entrykey" || sField=="LicenceID" || sField=="TheKey" || 
							sField=="Customername" || sField=="ExternalGroup" || sField=="ExternalID" || 
							sField=="LPVersion" || sField=="OEMname" || sField=="Ticket" || 
							sField=="Hostname" || sField=="IPAddress" || 
							sField=="CompanyName" || sField=="FirstName" || sField=="LastName" || sField=="Salutation" ||
							sField=="AcademicTitle" || sField=="JobTitle" || sField=="StreetAddress1" || sField=="StreetAddress2" || sField=="ZIP" || 
							sField=="City" || sField=="State" || sField=="Country" || sField=="Phone1" || sField=="Phone2" || sField=="Language" ||
							sField=="WebAddress" || sField=="Customer1" || sField=="Customer2" || sField=="EntryKey") 
					{
						// Licence IDs are parsed as hexadecimal and rewritten in upper case
						// without leading zeros, so "00ff" becomes "FF". If parsing fails, the
						// value stays as typed.
						if (sField=="LicenceID")
						{
							try
							{
								int val = Convert.ToInt32(sVal, 16); //Um sicher zu sein, dass der sVal korrekt ist
								sVal = Convert.ToString(val,16).ToUpper();
							}
							catch (Exception ex) 
							{
								LPWebFrontend.LogError("Error converting " + sVal + " to int32: ", ex);
							};
						}
						// Single quotes are doubled before the value is placed inside a quoted SQL
						// literal.
						sVal = sVal.Replace("'", "''");
						// An empty value tests for empty or null. Unlike the number branches, "not
						// like" and "<>" here join the two tests with AND.
						if (sVal=="")
						{
							
							if (sCondition=="not like" || sCondition=="<>")
							{
								prepareSearchCondition();
								sSearchCondition += "("+sDBField+"!='' AND "+sDBField+" is not null)";
							}
							else
							{
								prepareSearchCondition();
								sSearchCondition += "("+sDBField+" "+sCondition+" '' OR "+sDBField+" is null)";
							}				
						}
						else if (sCondition=="=" || sCondition=="<>")
							if (sCondition=="<>")
						{
							// Exact comparisons against the quoted value: "<>" gives " != " and
							// "=" gives " = ".
							prepareSearchCondition();
							sSearchCondition += sDBField + " != '" + sVal + "'";
						}
						else
						{
							prepareSearchCondition();
							sSearchCondition += sDBField + " = '" + sVal + "'";
						}
						else
							if (sCondition=="like" || sCondition=="not like")
						{
							// "*" works as a wildcard, and the pattern always gets "%" at both
							// ends. For example, "ab*cd" becomes "%ab%cd%", so like and not like
							// always match on substrings.
							sVal=sVal.Replace("*","%");
							if (!sVal.EndsWith("%")) sVal+="%";
							if (!sVal.StartsWith("%")) sVal="%"+sVal;
							prepareSearchCondition();
							// The pattern is wrapped in parentheses, for example "R.Customername
							// like('%ab%')".
							sSearchCondition += sDBField + " " + sCondition + "('" + sVal + "')";
						}
						else
						{
							prepareSearchCondition();
							// "<" and ">" compare the quoted text directly, for example
							// "R.TheKey<'K'".
							sSearchCondition += sDBField + sCondition + "'" + sVal + "'";
						}
					}
					else
						if (sField=="FileDate" || sField=="RequestTime" || sField=="NextCheckLicence") 
					{
						try
						{
							// An empty date value tests for empty or null. The positive case
							// always uses "=", whichever operator was chosen.
							if (sVal=="")
							{
								if (sCondition=="<>" || sCondition=="not like") 
								{
									prepareSearchCondition();
									sSearchCondition += "("+sDBField+"!='' OR "+sDBField+" is not null)";
								}
								else
								{
									prepareSearchCondition();
									sSearchCondition += "("+sDBField+"='' OR "+sDBField+" is null)";
								}
							}
							else
							{
								// d1 is the entered day and d2 the following day, and together
								// they bound that day.
								DateTime d1 = lpwebfrontend.GetDateFromFormated(sVal);
								DateTime d2 = d1;
								d2 = d2.AddDays(1);
								
								if (sCondition=="=" || sCondition=="like")
								{
									prepareSearchCondition();
									// Equality means strictly after d1 and strictly before d2. A
									// value exactly at the start of d1 therefore does not match.
									sSearchCondition += sDBField + ">" + lpwebfrontend.GetSQLDate(d1) + " AND " + sDBField + "<" + lpwebfrontend.GetSQLDate(d2);
								}
								else
									if (sCondition=="<>" || sCondition=="not like")
								{
									prepareSearchCondition();
									// "<>" and "not like" mean before d1 or after d2. A value
									// exactly equal to d1 or d2 matches neither.
									sSearchCondition += "(" + sDBField + "<" + lpwebfrontend.GetSQLDate(d1) + " OR " + sDBField + ">" + lpwebfrontend.GetSQLDate(d2) + ")";
								}
								else
								{
									prepareSearchCondition();
									// "<" and ">" compare with the start of the entered day only.
									sSearchCondition += sDBField  + sCondition + lpwebfrontend.GetSQLDate(d1);
								}
							}
						}
						catch 
						{
							// Any exception in this branch, whether from parsing or elsewhere, is
							// shown as a wrong-type error for the field.
							LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type",sField,LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 59));
							LabelError.Visible=true;
						}
					}

				}
				// Single quotes are doubled because the value goes into a quoted LIKE literal.
				string sProject = DropDownListProjects.SelectedValue.Trim().Replace("'", "''");
				string sDBName;
				// Chooses the header text and data field of the project column for this report.
				// Activation reports bind Projectname, the address list has none, and every other
				// report binds tblWASRequest_Projectname. sField is reused for this.
				switch (lpwebfrontend.iReport)
				{
					case REPORT_ACTIVATIONS:
					case REPORT_ERRONEOUS_ACTIVATIONS:
					case REPORT_SUCCESSFUL_ACTIVATIONS:
						sDBName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85);
						sField="Projectname";
						break;
					case REPORT_ADRESS_LIST:
						sDBName="";
						sField="";
						break;
					default:
						sDBName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 140)+" "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85);
						sField="tblWASRequest_Projectname";
						break;
				}
				// The else below pairs with the inner "%" test. For the address list, where sField
				// is empty, neither branch runs.
				if( sField != "" )
					if( sProject == "%" )
				{    
					// make Projects visible
					bool bFound = false;
					// With all projects selected, the project column is inserted at position 0 if
					// no column with that field exists yet.
					for (int i=0; i < dgReport.DataGridColumns.Count; i++)
						if (dgReport.DataGridColumns.GetBoundColumn(i).DataField==sField)
						{
							bFound=true;
							break;
						}
					if (!bFound)
						dgReport.DataGridColumns.InsertBoundColumn(0,sDBName, sField);
				}

				else // make Projects  invisible
				{                    
					// With one project selected, the column is removed, because every row in the
					// grid then shows the same project.
					for (int i=0; i < dgReport.DataGridColumns.Count; i++)
						if (dgReport.DataGridColumns.GetBoundColumn(i).DataField==sField)
					{
				
						dgReport.DataGridColumns.RemoveAt(i);
						break;
					}
				}
				
				// A specific project adds a LIKE on the matching alias. "%" adds nothing, unlike
				// the first load.
				if( sProject != "" && sProject != "%" )
				{
					LPWebFrontend.LogDebug("Report.Search for Project");
					// The alias follows which table name appears in dgReport.Tables, checked in
					// this order: activation, customer info, then request.
					if (sDatabase.ToLower().IndexOf("tblwasactivation") != -1 )
					{
						prepareSearchCondition();
						sSearchCondition += "A.Projectname like '" + sProject + "'";
					}
					else
						if (sDatabase.ToLower().IndexOf("tblcustomerinfo") != -1 )
					{
						prepareSearchCondition();
						sSearchCondition += "C.Projectname like '" + sProject + "'";
					}
					else
					{
						prepareSearchCondition();
						sSearchCondition += "R.Projectname like '" + sProject + "'";
					}
				}

				string sCustomername =TextBoxCustomername.Text.Trim().Replace("'", "''");    
				// The customer name is searched only when the tables include tblWASRequest. It is
				// a substring match, so "ab" finds any name containing "ab".
				if( sCustomername != "" )
				{
					LPWebFrontend.LogDebug("Report.Search for Customername");
					if (sDatabase.ToLower().IndexOf("tblwasrequest") != -1 )
					{
						prepareSearchCondition();
						sSearchCondition += "R.Customername like '%" + sCustomername + "%'";
					}
				}

				string sEntryKey = TextBoxEntryKey.Text.Trim().Replace("'", "''");
				// The entry key is a substring match on A.Entrykey, C.EntryKey or R.TheKey, using
				// the same table order as the project filter.
				if( sEntryKey != "" )
				{
					LPWebFrontend.LogDebug("Report.Search for Entrykey");
					if (sDatabase.ToLower().IndexOf("tblwasactivation") != -1 )
					{
						prepareSearchCondition();
						sSearchCondition += "A.Entrykey like '%" + sEntryKey + "%'";
					}
					else
						if (sDatabase.ToLower().IndexOf("tblcustomerinfo") != -1 )
					{
						prepareSearchCondition();
						sSearchCondition += "C.EntryKey like '%" + sEntryKey + "%'";
					}
					else
					{
						prepareSearchCondition();
						sSearchCondition += "R.TheKey like '%" + sEntryKey + "%'";
					}
				}
			}		
		}
		/// <summary>
		/// Appends the connector needed before the next condition. An empty condition gets " AND "
		/// for templates that already contain a WHERE and " WHERE " for the others. A non-empty
		/// condition gets " AND " unless it already ends with "AND " or "WHERE ". Calling it twice
		/// without adding text adds nothing the second time: "" becomes " WHERE ", which stays "
		/// WHERE ".
		/// </summary>
		private void prepareSearchCondition()
		{
			LPWebFrontend.LogDebug("Report.prepareSearchCondition called");
			switch(sSearchCondition)
			{
				case "":
					switch (lpwebfrontend.iReport)
					{
						// These templates already have a WHERE clause, so the first filter is
						// joined with AND. The locked licences template, for example, filters on
						// A.IsLocked=1, and the others filter on results, Keytype or Requesttype.
						case REPORT_ERRONEOUS_ACTIVATIONS:
						case REPORT_LOCKED_LICENCES:
						case REPORT_LICENCE_VERIFICATION_CHECKS:
						case REPORT_MOVED_LICENCES:
						case REPORT_SUCCESSFUL_ACTIVATIONS:
						case REPORT_ERRONEOUS_REQUESTS:
						case REPORT_SUCCESSFUL_REQUESTS:
						case REPORT_REACTIVATIONS:
						case REPORT_REUSED_ACTIVATIONS:
							sSearchCondition+=" AND ";
							break;
						// These three templates have no WHERE of their own, so the first filter
						// opens one.
						case REPORT_ACTIVATIONS:
						case REPORT_ADRESS_LIST:
						case REPORT_REQUESTS:
							sSearchCondition+=" WHERE ";
							break;
						default:
							// Reached for REPORT_NO or any unknown id, and treated like a template
							// without a WHERE.
							sSearchCondition+=" WHERE ";
							break;
					}
					break;
				default:
					// The six-character test is evaluated only when the last four characters are
					// not "AND ". A short value such as " AND " therefore stops at the first test.
					if (sSearchCondition.Substring(sSearchCondition.Length-4,4)!="AND " && sSearchCondition.Substring(sSearchCondition.Length-6,6)!="WHERE ")
						sSearchCondition+=" AND ";
					break;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The session object must exist, because every later step reads or writes it.
			lpwebfrontend=(LPWebFrontend)Session["LPWebFrontend"];
			try 
			{
				// A missing Username throws on ToString, and an empty one is tested directly. Both
				// send the user to the login page with the timeout flag.
				if (Session["Username"].ToString()=="")
					Server.Transfer("Login.aspx?timeout=true");
				else
					LabelUsername.Text=Session["Username"].ToString();
			}
			catch (Exception)
			{
				Server.Transfer("Login.aspx?timeout=true");
			}

			// Logs the page visit before any report work starts.
			LPWebFrontend.LogPaging("LPWASReport.aspx");

			// Rebuilt on every request, because the template fields do not survive between
			// requests and both FillGrid and ButtonSearch_Click read them.
			InitAttributes();

			// Cleared on each request. Search builds its filters only while LabelError.Text is
			// empty.
			LabelError.Visible=false;
			LabelError.Text="";
			if (!IsPostBack)
			{
				LabelGridHeader.Text="";
				// Rows per grid page come from the logged-in user's settings.
				DataGridReport.PageSize=lpwebfrontend.userloggedin.GridRowCount;
				lpwebfrontend.sSearchCondition="";
				// Maps the openreport parameter to a report id and localized name. A missing or
				// unknown value opens the overview without a grid.
				switch(Request.Params["openreport"])
				{
					case "activation":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 76);
						lpwebfrontend.iReport=REPORT_ACTIVATIONS;
						FillGrid();
						break;
					case "requests":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 116);
						lpwebfrontend.iReport=REPORT_REQUESTS;
						FillGrid();
						break;
					case "addresslist":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 214);
						lpwebfrontend.iReport=REPORT_ADRESS_LIST;
						// The address list query has no R.RequestTime for the date filters, and
						// the customer name filter applies only to request tables, so those inputs
						// are hidden.
						TextBoxStartDate.Visible=false;
						TextBoxEndDate.Visible=false;
						IMGEnde.Visible=false;
						IMGStart.Visible=false;
						LabelStartDate.Visible=false;
						LabelEndDate.Visible=false;
						LabelCustomername.Visible=false;
						TextBoxCustomername.Visible=false;
						FillGrid();
						break;
					case "erractivations":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 180);
						lpwebfrontend.iReport=REPORT_ERRONEOUS_ACTIVATIONS;
						FillGrid();
						break;
					case "errrequests":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 292);
						lpwebfrontend.iReport=REPORT_ERRONEOUS_REQUESTS;
						FillGrid();
						break;
					case "lockedlicences":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 128);
						lpwebfrontend.iReport=REPORT_LOCKED_LICENCES;
						FillGrid();
						break;
					case "licverchecks":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 217);
						lpwebfrontend.iReport=REPORT_LICENCE_VERIFICATION_CHECKS;
						FillGrid();
						break;
					case "movedlics":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 86);
						lpwebfrontend.iReport=REPORT_MOVED_LICENCES;
						FillGrid();
						break;
					case "succactivations":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 179);
						lpwebfrontend.iReport=REPORT_SUCCESSFUL_ACTIVATIONS;
						FillGrid();
						break;
					case "succrequests":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 137);
						lpwebfrontend.iReport=REPORT_SUCCESSFUL_REQUESTS;
						FillGrid();
						break;
					case "reactivations":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 286);
						lpwebfrontend.iReport=REPORT_REACTIVATIONS;
						FillGrid();
						break;
					case "reusedactivations":
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 288);
						lpwebfrontend.iReport=REPORT_REUSED_ACTIVATIONS;
						FillGrid();
						break;
					default:
						lpwebfrontend.sCurrentReportName=LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
						// No FillGrid call here, so dgReport stays null and FillLabels skips the
						// row count.
						lpwebfrontend.iReport=REPORT_NO;
						break;
				}
				FillLabels();
				// The session keeps the grid data, or null on the overview.
				lpwebfrontend.dsReport=dgReport != null ? dgReport.GridData : null;
				lpwebfrontend.sReportName=lpwebfrontend.sCurrentReportName;
			} //!IsPostBack
			else
			{
				// The wrapper saved by FillGrid is restored. The "as" cast yields null when the
				// session holds nothing under that key.
				dgReport = Session["DataGridReport"] as clDataGrid;
				// The overview is recognised by comparing the current report name, ignoring case,
				// with the localized overview title. Only a real report is refilled.
				if (lpwebfrontend.sCurrentReportName.ToLower() != LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33).ToLower())
				{
					dgReport.Fill(DataGridReport, Request);
					// paging and sorting come after this and fill the grid anew: export and PDF take the rows then shown
					this.PreRender += delegate { lpwebfrontend.dsReport=dgReport.GridData; };
				}
			}  //IsPostBack
			// Registers this page type so that client script can call GetCalendarDate.
			Utility.RegisterTypeForAjax(typeof(LPWASReport));
		}   //of Page_Load

		#region Web Form Designer generated code

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: Required by ASP.NET Web Form Designer
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load and the click handlers are
			// attached before their events fire.
			base.OnInit(e);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.LinkButtonLogout.Click += new System.EventHandler(this.LinkButtonLogout_Click);
			this.ButtonSearch.Click += new System.EventHandler(this.ButtonSearch_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region Event Handler 

		private void ButtonSearch_Click(object sender, System.EventArgs e)
		{
			// Runs on a postback after Page_Load has restored dgReport from session.
			LPWebFrontend.LogAction("Report.Search called");
			// the reports overview (no openreport) has no report to search in
			if (lpwebfrontend.iReport == REPORT_NO)
				return;
			// ValidateString's result is written back to the text boxes. Search and
			// SetReportFilter then both read the processed text, and the user sees it in the form.
			TextBoxCustomername.Text = LPWebFrontend.ValidateString(TextBoxCustomername.Text);
			TextBoxEntryKey.Text = LPWebFrontend.ValidateString(TextBoxEntryKey.Text);
			TextBoxSearchValue.Text = LPWebFrontend.ValidateString(TextBoxSearchValue.Text);
			Search();
			// Returns to the first page, because the new result may have fewer pages than the page
			// currently shown.
			DataGridReport.CurrentPageIndex=0;
			string sSQL;

			// Stores the filter inputs on the session object before the grid is refilled.
			SetReportFilter();
			// Uses the same template per report as FillGrid, now merged with the condition from
			// Search. REPORT_NO has no case, because the method returned above.
			switch (lpwebfrontend.iReport)
			{
				case REPORT_ACTIVATIONS:
					sSQL = IntegrateSearchInSQL(sActivationsSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_REQUESTS:
					sSQL = IntegrateSearchInSQL(sRequestsSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_ADRESS_LIST:
					sSQL = IntegrateSearchInSQL(sAddressListSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_ERRONEOUS_ACTIVATIONS:
					sSQL = IntegrateSearchInSQL(sErroneousActivationsSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_ERRONEOUS_REQUESTS:
					sSQL = IntegrateSearchInSQL(sErroneousRequestsSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_LICENCE_VERIFICATION_CHECKS:
					sSQL = IntegrateSearchInSQL(sLicenceVerificationChecksSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_LOCKED_LICENCES:
					sSQL = IntegrateSearchInSQL(sLockedLicencesSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_MOVED_LICENCES:
					sSQL = IntegrateSearchInSQL(sMovedLicencesSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_SUCCESSFUL_ACTIVATIONS:
					sSQL = IntegrateSearchInSQL(sSuccessfulActivationsSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_SUCCESSFUL_REQUESTS:
					sSQL = IntegrateSearchInSQL(sSuccessfulRequestsSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_REACTIVATIONS:
					sSQL = IntegrateSearchInSQL(sReactivationsSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;
				case REPORT_REUSED_ACTIVATIONS:
					sSQL = IntegrateSearchInSQL(sReusedKeysSQL, sSearchCondition);
					dgReport.Fill(DataGridReport, sSQL, false, lpwebfrontend.userloggedin.DateFormat);
					break;

			}
			
			// The session keeps the condition last used, in the form that IntegrateSearchInSQL
			// received.
			lpwebfrontend.sSearchCondition=sSearchCondition;
			dgReport.BindGrid();
			// dsReport is updated to the newly filtered data.
			lpwebfrontend.dsReport=dgReport != null ? dgReport.GridData : null;
			
			// The count is taken from the first table of the new grid data, rather than from
			// RowCount as in FillLabels.
			if (lpwebfrontend.iReport != REPORT_NO)
				LabelGridHeader.Text=ReportName + " (" + dgReport.GridData.Tables[0].Rows.Count + ")";
		}

		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("Report.Logout called");
			// Abandoning the session drops the session object and the saved grid, so the next page
			// starts without them.
			Session.Abandon();
			Server.Transfer("Login.aspx");

		}
		#endregion
		private void SetReportFilter()
		{
			// Copies the current filter inputs onto the session object, after Search has run and
			// with the text boxes already processed by ValidateString.
			LPWebFrontend.LogDebug("Report.SetReportFilter called");
			// The project is stored by item text, so the all-projects entry stores its localized
			// caption and not "%".
			lpwebfrontend.sRepFilterProject = DropDownListProjects.SelectedItem.Text;
			lpwebfrontend.sRepFilterEntryKey = TextBoxEntryKey.Text;
			lpwebfrontend.sRepFilterFrom = TextBoxStartDate.Text;
			lpwebfrontend.sRepFilterTo = TextBoxEndDate.Text;
			lpwebfrontend.sRepFilterField = DropDownListSearchField.SelectedValue;
			lpwebfrontend.sRepFilterCondition = DropDownListSearchCondition.SelectedValue;
			lpwebfrontend.sRepFilterValue = TextBoxSearchValue.Text;
			lpwebfrontend.sRepFilterCustomername = TextBoxCustomername.Text;
		}
	}
}
