/*
 * An ASP.NET page that lists license activations or license requests in one of two data grids,
 * lets the user filter them, and opens the edit page for a selected row. Page_Load checks the
 * session user and builds the two base SQL queries. On first load it fills the grid chosen by the
 * showgrid query parameter and re-applies the last saved search when the same grid is shown again;
 * on postback it restores the grid wrapper stored in session. A search runs SaveSearchEntries,
 * then Search, which appends SQL fragments to the shared session object's sSearchCondition through
 * prepareSearchCondition, and then refills the grid with that condition merged into the base
 * query. Selecting a row stores its ID in the session object and transfers to the matching edit
 * page.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Ajax;
using log4net;
using log4net.Config;
using de.renvonex.common.swbase;

namespace LPWebFrontend
{
	/// <summary>
	/// Summary description for LPWASViewAndModify.
	/// </summary>
	public class LPWASViewAndModify : System.Web.UI.Page
	{
        /// <summary>
        /// Compared with iViewAndModify only in FillCombos and Search; every other method here
        /// compares with the VnMTABLE constants instead.
        /// </summary>
        const int VIEW_REQUESTS = 0;
        const int VIEW_ACTIVATIONS = 1;
        /// <summary>
        /// Controls declared by the page markup; their event handlers are attached in
        /// InitializeComponent.
        /// </summary>
        protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
        protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
        protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
        protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
        protected System.Web.UI.WebControls.Label LabelError;
        protected System.Web.UI.WebControls.Label LabelViews;
        protected System.Web.UI.WebControls.HyperLink HyperLinkActivations;
        protected System.Web.UI.WebControls.HyperLink HyperLinkRequests;
        protected System.Web.UI.WebControls.Label LabelVersion;
        protected System.Web.UI.WebControls.Label LabelSearchCreteriaHead;
        protected System.Web.UI.WebControls.Label LabelProjectname;
        protected System.Web.UI.WebControls.Label LabelCustomername;
        protected System.Web.UI.WebControls.Label LabelEntrykey;
        protected System.Web.UI.WebControls.Label LabelStartDate;
        protected System.Web.UI.WebControls.Label LabelEndDate;
        protected System.Web.UI.WebControls.DropDownList DropDownListProjects;
        protected System.Web.UI.WebControls.TextBox TextBoxCustomername;
        protected System.Web.UI.WebControls.TextBox TextBoxEntryKey;
        protected System.Web.UI.WebControls.TextBox TextBoxStartDate;
        protected System.Web.UI.WebControls.TextBox TextBoxEndDate;
        protected System.Web.UI.WebControls.Label LabelSearchField;
        protected System.Web.UI.WebControls.Label LabelSearchCreteria;
        protected System.Web.UI.WebControls.Label LabelSearchValue;
        protected System.Web.UI.WebControls.DropDownList DropDownListSearchField;
        protected System.Web.UI.WebControls.DropDownList DropDownListSearchCondition;
        protected System.Web.UI.WebControls.TextBox TextBoxSearchValue;
        protected System.Web.UI.WebControls.Button ButtonSearch;
        protected System.Web.UI.WebControls.Label LabelGridHeader;
        protected System.Web.UI.WebControls.HyperLink HyperLinkGenExport;
        protected System.Web.UI.WebControls.Image ImageView;
        protected System.Web.UI.WebControls.Label LabelViewHeader;
        /// <summary>
        /// Both grids exist on the page at once. FillGrid fills only the one for the current view,
        /// and Page_Load shows only that grid's table row.
        /// </summary>
        protected System.Web.UI.WebControls.DataGrid DataGridViewAndModifyActivations;
        protected System.Web.UI.WebControls.DataGrid DataGridViewAndModifyRequests;
        /// <summary>
        /// Table rows wrapping the two grids; on first load Page_Load makes one visible and hides
        /// the other.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlTableRow TRActivations;
        protected System.Web.UI.HtmlControls.HtmlTableRow TRRequests;
        /// <summary>
        /// Images beside the start and end date boxes; Page_Load shows and hides them together with
        /// those boxes.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlImage IMGStart;
        protected System.Web.UI.HtmlControls.HtmlImage IMGEnde;
        protected System.Web.UI.WebControls.Label LabelUsername;
        protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;

        /// <summary>
        /// Title for the grid header, built from sCurrentViewAndModifyName by upper-casing the
        /// first letter of each space-separated word and keeping the rest of the word as is. For
        /// example, "view requests" becomes "View Requests". Page_Load sets the name from the text
        /// of the Activations or Requests link. An empty name gives an empty string.
        /// </summary>
        private string ViewAndModifyName
        {
            get
            {
                string cReturn = "";
                // Guard so Substring(0,1) is never called on an empty name.
                if (this.lpwebfrontend.sCurrentViewAndModifyName.Length > 0)
                {
                // Single word: only the first character is upper-cased, so "requests" gives
                // "Requests".
                if (this.lpwebfrontend.sCurrentViewAndModifyName.IndexOf(" ") == -1)
                {
                    cReturn = this.lpwebfrontend.sCurrentViewAndModifyName.Substring(0,1).ToUpper() + this.lpwebfrontend.sCurrentViewAndModifyName.Substring(1, this.lpwebfrontend.sCurrentViewAndModifyName.Length-1);
                }
                else
                {
                    // Several words: the name is split on spaces and the words are rejoined with
                    // one space between them, each with its first letter upper-cased.
                    ArrayList aWords = this.lpwebfrontend.String2ArrayList(this.lpwebfrontend.sCurrentViewAndModifyName, " ");
                    for (int i=0; i<aWords.Count; i++)
                    {
                        // Adds the separator before every word except the first, so the result has
                        // no leading or trailing space.
                        if (cReturn != "") cReturn += " ";
                        cReturn += aWords[i].ToString().Substring(0,1).ToUpper() + aWords[i].ToString().Substring(1, aWords[i].ToString().Length - 1);
                    }
                }
                }
                return cReturn;
            }
        }

        /// <summary>
        /// Reads the ViewAndModify column of the tblUser row for the session's user name and
        /// returns true only when SWUtil.isStrYes accepts its value. Any other value, or a result
        /// without that column, returns false. Page_Load checks access through
        /// userloggedin.CanViewAndModify rather than through this query.
        /// </summary>
        private bool CanViewAndModify()
        {
            bool bReturn = false;
            SqlConnection myConnection= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["db"]);
            SqlDataAdapter myCommand = new SqlDataAdapter("SELECT ViewAndModify FROM tblUser WHERE Username=@Username", myConnection);
            // The user name goes in as a query parameter, not as part of the SQL text.
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", Session["Username"].ToString()));
            DataSet tblResult = new DataSet();
            myConnection.Open();
            myCommand.Fill(tblResult);
            // Finds the column by its caption rather than by position, and reads it from the first
            // returned row only.
            for (int i = 0; i < tblResult.Tables[0].Columns.Count; i++)
            {
                if (tblResult.Tables[0].Columns[i].Caption == "ViewAndModify")
                {
                    // The loop stops at the matching column whether or not the value counts as
                    // yes.
                    if (SWUtil.isStrYes(tblResult.Tables[0].Rows[0].ItemArray.GetValue(i).ToString())) bReturn = true;
                    break;
                }
            }
            myConnection.Close();
            return bReturn;
        }

        /// <summary>
        /// Logs the call and hands the base query and the accumulated condition text to the session
        /// object, which builds the final SQL. DoSearch passes sActivationsSQL or sRequestsSQL
        /// here.
        /// </summary>
        private string IntegrateSearchInSQL(string sql, string search)
        {
            LPWebFrontend.LogDebug("VnM.IntegrateSearchInSQL called");
            return this.lpwebfrontend.IntegrateSearchInSQL(sql, search);
        }

        /// <summary>
        /// Converts a row index on the current grid page into a row of the full result set and
        /// stores that row's ID in the session object, for the edit page the caller transfers to
        /// next. The grid index is page-relative, so the absolute row is iIndex + PageSize *
        /// CurrentPageIndex. With 20 rows per page, a click on row 3 of the third page (index 2)
        /// reads row 43 of GridData.
        /// </summary>
        private void SetSelectedItemID(int iIndex)
        {
            int iRow = 0;
            // Picks the grid and ID column by the current view stored in the session object.
            if (this.lpwebfrontend.iViewAndModify == VnMTABLE.VIEW_ACTIVATIONS) 
            {
                iRow = iIndex + this.DataGridViewAndModifyActivations.PageSize * this.DataGridViewAndModifyActivations.CurrentPageIndex;
                // GridData is the data set held by the grid wrapper. Page_Load restores the
                // wrapper from session on postback, before this selection handler runs.
                DataSet dsData = this.dgViewAndModifyActivations.GridData;
                if (dsData.Tables[0].Rows.Count > 0)
                {
                    // Locates the ID column by caption; idWASActivation is one of the columns
                    // returned by sActivationsSQL.
                    for (int i=0; i<dsData.Tables[0].Columns.Count; i++)
                    {
                        if (dsData.Tables[0].Columns[i].Caption == "idWASActivation") 
                        {
                            this.lpwebfrontend.sSelectedIDActivation = dsData.Tables[0].Rows[iRow].ItemArray.GetValue(i).ToString();
                            break;
                        }
                    }
                }
                else
                {
                    // With no rows there is nothing to select, so both selected IDs are cleared.
                    this.lpwebfrontend.sSelectedIDActivation = "";
                    this.lpwebfrontend.sSelectedIDRequest = "";
                }
            }
            else
            {
                // Same page-to-row arithmetic for the requests grid.
                iRow = iIndex + this.DataGridViewAndModifyRequests.PageSize * this.DataGridViewAndModifyRequests.CurrentPageIndex;
                DataSet dsData = this.dgViewAndModifyRequests.GridData;
                if (dsData.Tables[0].Rows.Count > 0)
                {
                    for (int i=0; i<dsData.Tables[0].Columns.Count; i++)
                    {
                        // Reads idWASRequest, the same column FillGrid binds as the hidden first
                        // bound column of the requests grid.
                        if (dsData.Tables[0].Columns[i].Caption == "idWASRequest") 
                        {
                            this.lpwebfrontend.sSelectedIDRequest = dsData.Tables[0].Rows[iRow].ItemArray.GetValue(i).ToString();
                            break;
                        }
                    }
                }
                else
                {
                    this.lpwebfrontend.sSelectedIDActivation = "";
                    this.lpwebfrontend.sSelectedIDRequest = "";
                }
            }
        }

        /// <summary>
        /// Base queries for the two views. InitAttributes rebuilds them on every request that
        /// passes the access check, and IntegrateSearchInSQL merges the search condition into them.
        /// </summary>
        private string sActivationsSQL;
        private string sRequestsSQL;

        /// <summary>
        /// Must run after lpwebfrontend is loaded, because the requests query is assembled from
        /// field-list helpers on that object.
        /// </summary>
        private void InitAttributes()
        {
            // Joins each activation to its history entries and their requests. It keeps only rows
            // whose request time is null, as for an activation with no request, or equals the
            // latest request time found for that activation, so an activation appears with its
            // most recent request. RequestTime is converted with SQL Server style 120, the
            // yyyy-mm-dd hh:mi:ss text form. The query already has a WHERE clause, which is why
            // prepareSearchCondition starts activation filters with " AND ". Rows are ordered
            // newest request first.
            this.sActivationsSQL = "SELECT A.*, R.idWASRequest, CONVERT(varchar, R.RequestTime, 120) as RequestTime, H.idHistory FROM tblWASActivation A LEFT JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation LEFT JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE (R.RequestTime is null OR R.RequestTime=(SELECT max(R2.RequestTime) FROM tblWASRequest R2 INNER JOIN tblHistory H2 ON R2.idWASRequest=H2.idxWASRequest INNER JOIN tblWASActivation A2 ON H2.idxWASActivation=A2.idWASActivation WHERE A2.idWASActivation=A.idWASActivation)) ORDER BY R.RequestTime DESC";
            // Lists request, history and activation columns through the session object's
            // field-list helpers, each under its table alias. Every request is joined to its
            // history row and, where one exists, its activation. The query has no WHERE clause, so
            // the first filter from prepareSearchCondition begins with " WHERE ". The bound
            // columns in FillGrid, such as tblWASRequest_Projectname, must match the column names
            // these helpers produce.
            this.sRequestsSQL = "SELECT "+this.lpwebfrontend.GetTblWASRequestFields("R", true) +" , "+this.lpwebfrontend.GetTblHistoryFields("H", true)+" , "+this.lpwebfrontend.GetTblWASActivationFields("A", true)+" FROM tblWASRequest R INNER JOIN tblHistory H ON R.idWASRequest=H.idxWASRequest LEFT JOIN tblWASActivation A ON H.idxWASActivation=A.idWASActivation ORDER BY R.RequestTime DESC";
        }

        /// <summary>
        /// Per-session state object taken from Session["LPWebFrontend"]. It carries the current
        /// view, the saved search inputs, the condition text, the selected IDs and the logged-in
        /// user's settings between requests and across Server.Transfer calls.
        /// </summary>
        private LPWebFrontend lpwebfrontend = null;

        /// <summary>
        /// Restores the search inputs saved by SaveSearchEntries. The drop-down lists are restored
        /// by index, so this must run after FillCombos has rebuilt them in the same order as when
        /// they were saved. Page_Load calls it after FillGrid, which calls FillCombos.
        /// </summary>
        private void FillSearchFields()
        {
            this.TextBoxCustomername.Text = this.lpwebfrontend.sShowCustomername;
            this.TextBoxEntryKey.Text = this.lpwebfrontend.sShowEntrkey;
            // Selecting by index throws if the saved index is beyond the rebuilt list, for example
            // if the project list has become shorter.
            this.DropDownListProjects.SelectedIndex = this.lpwebfrontend.iShowProject;
            this.DropDownListSearchField.SelectedIndex = this.lpwebfrontend.iShowSearchfield;
            this.DropDownListSearchCondition.SelectedIndex = this.lpwebfrontend.iShowCondition;
            this.TextBoxSearchValue.Text = this.lpwebfrontend.sShowSearchvalue;
        }

        /// <summary>
        /// Copies the current search inputs into the session object, so FillSearchFields can put
        /// them back when the same grid is opened again.
        /// </summary>
        private void SaveSearchEntries()
        {
            // The condition is saved as an index, so it depends on the fixed operator order set in
            // FillCombos.
            this.lpwebfrontend.iShowCondition = this.DropDownListSearchCondition.SelectedIndex;
            this.lpwebfrontend.sShowCustomername = this.TextBoxCustomername.Text;
            this.lpwebfrontend.sShowEntrkey = this.TextBoxEntryKey.Text;
            this.lpwebfrontend.iShowProject = this.DropDownListProjects.SelectedIndex;
            this.lpwebfrontend.iShowSearchfield = this.DropDownListSearchField.SelectedIndex;
            this.lpwebfrontend.sShowSearchvalue = this.TextBoxSearchValue.Text;
        }

        /// <summary>
        /// Empties the search inputs on the page and resets every saved search value in the session
        /// object, including iShowOrder and iShowDirection.
        /// </summary>
        private void ClearSearchFields()
        {
            this.TextBoxCustomername.Text = "";
            this.TextBoxEntryKey.Text = "";
            this.DropDownListProjects.SelectedIndex = 0;
            this.DropDownListSearchField.SelectedIndex = 0;
            this.TextBoxSearchValue.Text = "";

            this.lpwebfrontend.iShowCondition = 0;
            this.lpwebfrontend.sShowCustomername = "";
            this.lpwebfrontend.iShowDirection = 0;
            this.lpwebfrontend.sShowEntrkey = "";
            this.lpwebfrontend.iShowOrder = 0;
            this.lpwebfrontend.iShowProject = 0;
            this.lpwebfrontend.iShowSearchfield = 0;
            this.lpwebfrontend.sShowSearchvalue = "";
        }
        
        /// <summary>
        /// Ajax entry point, made callable in Page_Load through RegisterTypeForAjax; the attribute
        /// asks for read-write session access, which the session lookup below needs. The method
        /// loads the session object itself rather than using the field that Page_Load sets. It
        /// returns the date left in sAjaxDate without its last nine characters and then clears it,
        /// so each stored date is handed out once; a 19-character value yields its first 10.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string GetCalendarDate()
        {
            string sReturn = "";
            try {
                this.lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
                // A stored value shorter than nine characters makes Substring throw. The catch
                // below logs the exception, and the method returns an empty string.
                sReturn = this.lpwebfrontend.sAjaxDate.Substring(0, this.lpwebfrontend.sAjaxDate.Length-9);
                this.lpwebfrontend.sAjaxDate = "";
            }
            catch (Exception e)
            {
                LPWebFrontend.LogError("Error in GetCalendarDate (Ajax): ", e);
            }
            return sReturn;
        }

        /// <summary>
        /// Wrappers around the two DataGrid controls that run the query and hold the result set as
        /// GridData. The wrapper FillGrid fills is stored in session and restored in Page_Load on
        /// postback.
        /// </summary>
        private WelnoRio.clDataGrid dgViewAndModifyActivations = null;
        private WelnoRio.clDataGrid dgViewAndModifyRequests = null;
        /// <summary>
        /// Builds the wrapper and column layout for the current view only, runs the base query and
        /// stores the wrapper in session. Column headers come from the language collection by text
        /// ID, and most data columns are shown or hidden per user through IsFieldVisible. The grid
        /// header shows the view name with the row count, such as "Requests (42)". The method also
        /// records the SQL and the visible data fields in the session object, rebuilds the search
        /// drop-downs and sets CSS classes on both grids.
        /// </summary>
        private void FillGrid()
        {
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["db"]);
            WelnoRio.clDataGridColumns myCols;
            // Holds the base query; the session object keeps a copy in sSQLActivation or
            // sSQLRequest.
            string sql = "";
            switch (this.lpwebfrontend.iViewAndModify)
            {
                case VnMTABLE.VIEW_ACTIVATIONS:
                {
                    LPWebFrontend.LogDebug("VnM.FillGrid VIEW_ACTIVATIONS");
                    // The wrapper gets the connection created above, which has not been opened
                    // here.
                    this.dgViewAndModifyActivations = new WelnoRio.clDataGrid(this.DataGridViewAndModifyActivations, myConnection);
                    // The XML file path given to the wrapper for data modification, mapped to a
                    // physical path on the server.
                    this.dgViewAndModifyActivations.ModifyData_SourceXML = Server.MapPath("pagecontent/WelnoRioModifyData.xml");

                    myCols = new WelnoRio.clDataGridColumns();
                    // First column is a link-button column of the wrapper's select type; the page
                    // handles row selection through SelectedIndexChanged.
                    myCols.AddButtonColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 271), ButtonColumnType.LinkButton, WelnoRio.clConstants.BUTTONCOLUMN_TYPE_SELECT, 30);
                    // Bound with visibility false. SetSelectedItemID reads the ID from GridData,
                    // not from the displayed cells.
                    myCols.AddBoundColumn("idWASActivation", "idWASActivation", 0, false, false);
                    // Visibility depends on the user's field settings, looked up by the localized
                    // header text and the table name, so the header text serves both as the label
                    // and as the lookup key.
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 85), "Projectname", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 85), "tblWASActivation"), 160);					
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 46), "ModuleID", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 46), "tblWASActivation"), 60);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 37), "Keytype", 0, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 37), "tblWASActivation"), 120);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 39), "Entrykey", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 39), "tblWASActivation"), 270);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 35), "IsLocked", 6, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 35), "tblWASActivation"), 40);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 70), "Tries", 0, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 70), "tblWASActivation"), 35);					
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 36), "MaxTries", 0, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 36), "tblWASActivation"), 30);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 71), "CheckLicenceDays", 0, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 71), "tblWASActivation"), 50);					
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 87), "ExternalGroup", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 87), "tblWASActivation"), 50);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 88), "ExternalID", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 88), "tblWASActivation"), 50);
                    // RequestTime and Created are always visible, unlike the other data columns of
                    // this grid.
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 100), "RequestTime", 5, false, true, 140);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 89), "Created", 5, false, true, 140);				
                
                    // Three key columns spanning the joined tables, because each row combines
                    // activation, history and request data. idWASRequest and idHistory are null
                    // for an activation that has no request.
                    this.dgViewAndModifyActivations.PrimaryKeys.Add("idWASRequest", false);
                    this.dgViewAndModifyActivations.PrimaryKeys.Add("idWASActivation", false);
                    this.dgViewAndModifyActivations.PrimaryKeys.Add("idHistory", false);
                    this.dgViewAndModifyActivations.DataGridColumns = myCols;
                
                    sql = this.sActivationsSQL;
                    this.lpwebfrontend.sSQLActivation = sql;
                    // Fill runs the query with the user's date format and returns the DataGrid
                    // control, which is assigned back to the page field.
                    this.DataGridViewAndModifyActivations = this.dgViewAndModifyActivations.Fill(sql, this.lpwebfrontend.userloggedin.DateFormat);
                    // The count comes from the wrapper after Fill, so it reflects the rows just
                    // loaded.
                    this.LabelGridHeader.Text = ViewAndModifyName+" ("+this.dgViewAndModifyActivations.RowCount +")";            
                    // Stored so Page_Load can restore this wrapper and its data on postback;
                    // Page_Load reads the same key.
                    Session.Add("DataGridViewAndModifyActivations", this.dgViewAndModifyActivations);

                    // Builds a list of the visible bound columns' data fields, each followed by ",
                    // ". With only Projectname and Entrykey visible, the list becomes
                    // "Projectname, Entrykey, ". Entries for which GetBoundColumn returns null are
                    // skipped.
                    this.lpwebfrontend.sShowActivations = "";
                    for (int i=0; i<myCols.Count; i++)
                    {
                        if (myCols.GetBoundColumn(i) != null)
                        {
                            if (myCols.GetBoundColumn(i).Visible == true) 
                            {
                                this.lpwebfrontend.sShowActivations += myCols.GetBoundColumn(i).DataField+", ";
                            }
                        }
                    }
                    break;
                }
                case VnMTABLE.VIEW_REQUESTS:
                {
                    LPWebFrontend.LogDebug("VnM.FillGrid VIEW_REQUESTS");
                    // Same steps as the activations case, for the requests grid.
                    this.dgViewAndModifyRequests = new WelnoRio.clDataGrid(this.DataGridViewAndModifyRequests, myConnection);
                    this.dgViewAndModifyRequests.ModifyData_SourceXML = Server.MapPath("pagecontent/WelnoRioModifyData.xml");

                    myCols = new WelnoRio.clDataGridColumns();
                    // Same select column as the activations grid, with its own header text.
                    myCols.AddButtonColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 274), ButtonColumnType.LinkButton, WelnoRio.clConstants.BUTTONCOLUMN_TYPE_SELECT, 30);
                    myCols.AddBoundColumn("idWASRequest", "idWASRequest", 0, false, false);
                    // The data field names here must match the column names produced by the
                    // field-list helpers in sRequestsSQL.
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 85), "tblWASRequest_Projectname", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 85), "tblWASRequest"), 160);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 44), "LicenceID", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 44), "tblWASRequest"), 50);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 45), "tblWASRequest_eMail", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 45), "tblWASRequest"), 220);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 39), "TheKey", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 39), "tblWASRequest"), 270);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 95), "FileVersion", 0, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 95), "tblWASRequest"), 50);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 96), "FileDate", 5, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 96), "tblWASRequest"), 140);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 97), "LPVersion", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 97), "tblWASRequest"), 150);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 38), "Customername", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 38), "tblWASRequest"), 170);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 98), "OEMname", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 98), "tblWASRequest"), 110);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 99), "RunNo", 0, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 99), "tblWASRequest"), 100);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 46), "tblWASRequest_ModuleID", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 46), "tblWASRequest"), 60);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 47), "IPAddress", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 47), "tblWASRequest"), 100);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 100), "RequestTime", 5, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 100), "tblWASRequest"), 140);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 68), "Requesttype", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 68), "tblWASRequest"), 120);
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 69), "tblWASRequest_Result", 4, false, this.lpwebfrontend.IsFieldVisible(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 69), "tblWASRequest"), 140);
                    // The history result column is bound but always hidden, and it reuses the
                    // header text of the request result column.
                    myCols.AddBoundColumn(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 69), "tblHistory_Result", 4, false, false);

                    // Same three key columns as in the activations grid.
                    this.dgViewAndModifyRequests.PrimaryKeys.Add("idWASRequest", false);
                    this.dgViewAndModifyRequests.PrimaryKeys.Add("idWASActivation", false);
                    this.dgViewAndModifyRequests.PrimaryKeys.Add("idHistory", false);
                    this.dgViewAndModifyRequests.DataGridColumns = myCols;
                
                    sql = this.sRequestsSQL;
                    // The session object keeps this query separately from the activations query.
                    this.lpwebfrontend.sSQLRequest = sql;
                    this.DataGridViewAndModifyRequests = this.dgViewAndModifyRequests.Fill(sql, this.lpwebfrontend.userloggedin.DateFormat);
                    this.LabelGridHeader.Text = ViewAndModifyName+" ("+this.dgViewAndModifyRequests.RowCount+")";            
                    Session.Add("DataGridViewAndModifyRequests", this.dgViewAndModifyRequests);

                    // Same visible-field list as for activations, kept in sShowRequests.
                    this.lpwebfrontend.sShowRequests = "";
                    for (int i=0; i<myCols.Count; i++)
                    {
                        if (myCols.GetBoundColumn(i) != null)
                        {
                            if (myCols.GetBoundColumn(i).Visible == true) 
                            {
                                this.lpwebfrontend.sShowRequests += myCols.GetBoundColumn(i).DataField+", ";
                            }
                        }
                    }
                    break;
                }
            }
            
            // Called after the grid is built, so the search-field list matches the current view.
            // It also resets the project selection to the first entry.
            FillCombos();
            
            // Styles both grids on every call, whichever one was filled.
            this.DataGridViewAndModifyActivations.EditItemStyle.CssClass = "View_EditItem";
            this.DataGridViewAndModifyActivations.ItemStyle.CssClass = "View_Item";
            this.DataGridViewAndModifyActivations.AlternatingItemStyle.CssClass = "View_AlternateItem";
            this.DataGridViewAndModifyActivations.HeaderStyle.CssClass = "View_Header";
            this.DataGridViewAndModifyActivations.FooterStyle.CssClass = "View_Footer";
            this.DataGridViewAndModifyActivations.PagerStyle.CssClass = "View_Pager";

            this.DataGridViewAndModifyRequests.EditItemStyle.CssClass = "View_EditItem";
            this.DataGridViewAndModifyRequests.ItemStyle.CssClass = "View_Item";
            this.DataGridViewAndModifyRequests.AlternatingItemStyle.CssClass = "View_AlternateItem";
            this.DataGridViewAndModifyRequests.HeaderStyle.CssClass = "View_Header";
            this.DataGridViewAndModifyRequests.FooterStyle.CssClass = "View_Footer";
            this.DataGridViewAndModifyRequests.PagerStyle.CssClass = "View_Pager";
        }

        /// <summary>
        /// Sets every label, button and link text for the user's language from the language
        /// collection by numeric text ID, adding a colon to the search-form labels. The views
        /// label, the view header and the view-and-modify link share one text.
        /// </summary>
        private void FillLabels()
        {
            LPWebFrontend.LogDebug("VnM.FillLabels called");

            this.LabelStartDate.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 51)+":";
            this.LabelEndDate.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 52)+":";
            this.LabelSearchField.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 113)+":";
            this.LabelSearchCreteria.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 48)+":";
            this.LabelSearchValue.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 115)+":";
            this.LabelProjectname.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 40)+":";
            this.LabelCustomername.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 38)+":";
            this.LabelEntrykey.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 39)+":";
            // Shows the session object's Version string rather than a localized text.
            this.LabelVersion.Text = this.lpwebfrontend.Version;
            this.LabelViews.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 26);
            this.LabelViewHeader.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 26);
            this.LabelSearchCreteriaHead.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 114);

            this.LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 152);
            this.HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 285);
            this.HyperLinkHelp.NavigateUrl = "http://docs.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";

            this.ButtonSearch.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 50);

            this.HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 26);
            this.HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 28);
            this.HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 33);
            // Two non-breaking spaces on each side pad the export link text.
            this.HyperLinkGenExport.Text = "&nbsp;&nbsp;"+LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 56)+"&nbsp;&nbsp;";

            // These two texts also serve as view names: Page_Load copies one of them into
            // sCurrentViewAndModifyName, from which ViewAndModifyName builds the grid header.
            this.HyperLinkActivations.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 76);
            this.HyperLinkRequests.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 116);
        }

        /// <summary>
        /// Rebuilds the three search drop-downs. The field list holds a blank entry, an activation
        /// separator, the user's activation display fields and RequestTime. In the requests view it
        /// also holds a request separator, the request display fields and tblHistory_Result.
        /// Entries carry prefixed values that Search strips to pick the table alias. Projects come
        /// from the session object and are loaded from the file named in the licprotectorwsconfig
        /// app setting while the collection is empty. Any exception is logged and can leave the
        /// lists partly filled.
        /// </summary>
        private void FillCombos()
        {
            LPWebFrontend.LogDebug("VnM.FillCombos called");
            try 
            {
                // The user's display-field settings are semicolon-separated lists of field names,
                // split into one entry per name.
                ArrayList aActivationFields = this.lpwebfrontend.String2ArrayList(this.lpwebfrontend.userloggedin.DisplayFieldsWASActivation, ";");
                ArrayList aRequestFields = this.lpwebfrontend.String2ArrayList(this.lpwebfrontend.userloggedin.DisplayFieldsWASRequest, ";");

                this.DropDownListSearchField.Items.Clear();
                ListItem itm = new ListItem();
                // Blank first entry; its empty value makes Search skip the field filter.
                itm.Value = "";
                itm.Text = "";
                this.DropDownListSearchField.Items.Add(itm);
                itm = new ListItem();
                // Separator rows also have an empty value, so choosing one acts like choosing no
                // field.
                itm.Value = "";
                itm.Text = "----Activation----";
                this.DropDownListSearchField.Items.Add(itm);
                for (int i=0; i<aActivationFields.Count; i++)
                {
                    itm = new ListItem();
                    // The value is "Activation_" plus the database name from GetDBFieldName, while
                    // the text keeps the display name. Search strips the 11-character prefix and
                    // puts "A." in front instead, so "Activation_Entrykey" searches A.Entrykey.
                    itm.Value = "Activation_"+this.lpwebfrontend.GetDBFieldName(aActivationFields[i].ToString(), "tblWASActivation");
                    itm.Text = aActivationFields[i].ToString();
                    this.DropDownListSearchField.Items.Add(itm);
                }
                itm = new ListItem();
                // RequestTime gets no prefix and reaches the SQL unqualified.
                itm.Value = "RequestTime";
                itm.Text = "RequestTime";
                this.DropDownListSearchField.Items.Add(itm);
                // Request fields and the history result are offered only in the requests view.
                if (lpwebfrontend.iViewAndModify == VIEW_REQUESTS) 
                {
                    itm = new ListItem();
                    itm.Value = "";
                    itm.Text = "------Request-----";
                    this.DropDownListSearchField.Items.Add(itm);
                    for (int i=0; i<aRequestFields.Count; i++)
                    {
                        itm = new ListItem();
                        // The "Request_" prefix is 8 characters; Search strips it and puts "R." in
                        // front instead.
                        itm.Value = "Request_"+this.lpwebfrontend.GetDBFieldName(aRequestFields[i].ToString(), "tblWASRequest");
                        itm.Text = aRequestFields[i].ToString();
                        this.DropDownListSearchField.Items.Add(itm);
                    }
                    itm = new ListItem();
                    // Search turns this value into the column H.Result.
                    itm.Value = "tblHistory_Result";
                    itm.Text = "tblHistory_Result";
                    this.DropDownListSearchField.Items.Add(itm);
                }

                // Item order matters, because the selection is saved and restored by index in
                // iShowCondition; inserting an operator would shift every saved choice. Search
                // itself reads the operator text from SelectedValue.
                this.DropDownListSearchCondition.Items.Clear();
                this.DropDownListSearchCondition.Items.Add("like");
                this.DropDownListSearchCondition.Items.Add("not like");
                this.DropDownListSearchCondition.Items.Add("=");
                this.DropDownListSearchCondition.Items.Add("<>");
                this.DropDownListSearchCondition.Items.Add("<");
                this.DropDownListSearchCondition.Items.Add(">");

                // Projects are read only while the collection is empty, so normally once per
                // session object.
                if (this.lpwebfrontend.projects.Count == 0)
                {
                    int Result = this.lpwebfrontend.projects.readFromXML(System.Configuration.ConfigurationSettings.AppSettings["licprotectorwsconfig"]);
                    // A positive result is treated as a load error and shown with the message text
                    // for that result code.
                    if (Result > 0)
                    {
                        this.LabelError.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 303)+" "+LPWebFrontend.GetRequestResultString(Result.ToString(), 0);
                        this.LabelError.Visible = true;
                    }

                }
                this.DropDownListProjects.Items.Clear();
                itm = new ListItem();
                // "%" stands for all projects; Search adds no project filter for it.
                itm.Value = "%";
                itm.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 131);
                this.DropDownListProjects.Items.Add(itm); 
                foreach (LpWeb.WebProject web in this.lpwebfrontend.projects)
                {
                    // Each project's ProjectID becomes both the text and the value of its entry.
                    this.DropDownListProjects.Items.Add(web.ProjectID);
                }
                // Always selects the all-projects entry; where Page_Load calls FillSearchFields
                // afterwards, a saved choice replaces it.
                this.DropDownListProjects.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                LPWebFrontend.LogError("Error while filling DropDownLists: ", e);
            }
        }

        /// <summary>
        /// Turns the search form into SQL condition text in the session object's sSearchCondition,
        /// which DoSearch then merges into the base query. Date boxes are validated first, and no
        /// condition is added while LabelError holds text. After that it adds the date range, one
        /// filter for the chosen field in a form that depends on the field's type, and the project,
        /// customer name and entry-key filters. Each fragment follows a call to
        /// prepareSearchCondition, which supplies the leading " WHERE " or " AND " and the joins
        /// between fragments. It also builds sStatus from sReportName and the date range.
        /// </summary>
        private void Search()
        {
            // Starts from an empty condition, so prepareSearchCondition treats the next fragment
            // as the first.
            this.lpwebfrontend.sSearchCondition = "";
            this.lpwebfrontend.sOrgStatus = this.lpwebfrontend.sReportName;
            this.lpwebfrontend.sStatus = this.lpwebfrontend.sOrgStatus;

            // Left at the default DateTime when a box is empty or its text cannot be parsed.
            DateTime dtStart = new DateTime();
            DateTime dtEnd = new DateTime();
            // Datumsfelder Requests
            string sStartDate = this.TextBoxStartDate.Text.Trim();
            string sEndDate = this.TextBoxEndDate.Text.Trim();
            // A start date that fails to parse is logged and reported in LabelError, which blocks
            // the condition building below.
            if (sStartDate != "")
            {
                try
                {
                    dtStart = this.lpwebfrontend.GetDateFromFormated(sStartDate); 
                }
                catch (Exception e)
                {
                    LPWebFrontend.LogError("Error converting "+sStartDate+" to date: ", e);
                    this.LabelError.Text = LPWASLanguageCollection.getErrorText(this.lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 51), LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 59));
                    this.LabelError.Visible = true;
                }		
            }
            if (sEndDate != "")
            {
                try
                {
                    dtEnd = this.lpwebfrontend.GetDateFromFormated(sEndDate); 
                    // Checked only once the end date parses. An empty start leaves dtStart at the
                    // default DateTime, so a lone end date never triggers this error.
                    if (dtStart > dtEnd) 
                    {
                        this.LabelError.Text = "'"+LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 51)+"' "+LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 53)+" '"+LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 52)+"'";
                        this.LabelError.Visible = true;
                    }
                }
                catch (Exception e)
                {
                    LPWebFrontend.LogError("Error converting "+sEndDate+" to date: ", e);
                    this.LabelError.Text = LPWASLanguageCollection.getErrorText(this.lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 52), LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 59));
                    this.LabelError.Visible = true;		
                }		
            }        
            // Page_Load clears LabelError.Text at the start of each request, so any error text set
            // earlier in this request, such as from the date checks or the project load in
            // FillCombos, blocks every filter below.
            if (LabelError.Text=="")
            {

                // The status text gets the start date and then the end date, each after its
                // localized label, appended to the original status.
                if (sStartDate != "")
                {
                    this.lpwebfrontend.sStatus = this.lpwebfrontend.sOrgStatus+" "+LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 51)+" "+sStartDate;
                }
                if (sEndDate != "")
                {
                    if (sStartDate != "")
                        this.lpwebfrontend.sStatus = this.lpwebfrontend.sStatus+" "+LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 52)+" "+sEndDate;
                    else
                        this.lpwebfrontend.sStatus = this.lpwebfrontend.sOrgStatus+" "+LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 52)+" "+sEndDate;
                }
                // The date range always filters on R.RequestTime.
                if (sStartDate != "")
                {
                    prepareSearchCondition();
                    this.lpwebfrontend.sSearchCondition += "R.RequestTime >= "+this.lpwebfrontend.GetSQLDate(dtStart);
                }
                // The upper bound is the day after the end date, so requests from the end date
                // itself are kept. An end date of D gives R.RequestTime <= D plus one day.
                if (sEndDate != "")
                {
                    prepareSearchCondition();
                    this.lpwebfrontend.sSearchCondition += "R.RequestTime <= "+this.lpwebfrontend.GetSQLDate((dtEnd.AddDays(1)));
                }

                // The selected value carries the prefix set in FillCombos; an empty value, from
                // the blank or a separator entry, skips the field filter.
                string field = this.DropDownListSearchField.SelectedValue.Trim();
                LPWebFrontend.LogDebug("VnM.Search for Field "+field);
                if (field != "")
                {
                    string search = this.TextBoxSearchValue.Text.Trim();
                    string condition = this.DropDownListSearchCondition.SelectedValue;
                    string dbfield;
                    // Strips the prefix to get the bare field name that the type checks below
                    // test, and builds the qualified column. "Activation_" (11 characters) gives
                    // A., and "Request_" (8) gives R. "tblHistory_" (11) gives H. while the field
                    // keeps its full name. Anything else, such as RequestTime, is used
                    // unqualified.
                    if (field.StartsWith("Activation_")) 
                    {
                        dbfield = "A."+field.Substring(11);
                        field = field.Substring(11);
                    }
                    else if (field.StartsWith("Request_"))
                    {
                        dbfield = "R."+field.Substring(8);
                        field = field.Substring(8);
                    }
                    else if (field.StartsWith("tblHistory_"))
                        dbfield = "H."+field.Substring(11);
                    else
                        dbfield = field;

                    // IsLocked accepts only yes or no words, which SWUtil maps to 1 or 0. Any
                    // other text shows an error and adds no filter.
                    if (field=="IsLocked")
                    {
                        // An empty value matches empty or null for the positive conditions, and
                        // the opposite for "<>" and "not like"; the later branches repeat this
                        // pattern.
                        if (search == "")
                        {
                            if (condition == "<>" || condition == "not like")
                            {
                                prepareSearchCondition();
                                this.lpwebfrontend.sSearchCondition += "("+dbfield+"!='' OR "+dbfield+" is not null)";
                            }
                            else 
                            {
                                prepareSearchCondition();
                                this.lpwebfrontend.sSearchCondition += "("+dbfield+" "+condition+" '' OR "+dbfield+" is null)";
                            }	
                        } 
                        else 
                        {
                            // The mapped 1 or 0 replaces the typed text before it goes into the
                            // SQL.
                            if (SWUtil.isStrYes(search))
                                search = "1";
                            else if (SWUtil.isStrNo(search))
                                search = "0";
                            else
                            {	
                                this.LabelError.Text = LPWASLanguageCollection.getErrorText(this.lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 35), LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 60));
                                this.LabelError.Visible = true;
                            }
                            if (!this.LabelError.Visible)
                            {
                                // For this flag, "like" acts as "=" and "not like" as "!=", while
                                // "<" and ">" are used directly.
                                if (condition == "=" || condition == "like")
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+"="+search;
                                }
                                else if (condition == "<>" || condition == "not like")
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+"!="+search;
                                }
                                else
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+condition+search;
                                }	
                            }
                        }
                    }
                    else if (field=="Keytype" || field=="Requesttype" || field=="Result" || field == "tblHistory_Result")
                    {
                        // Coded fields: GetSearchValueForUpdatedField translates the search text
                        // into a number or a comma-separated list of numbers. Text that does not
                        // convert to integers ends in the catch block with an error message and no
                        // filter.
                        try 
                        {
                            // A request Result field is renamed before the lookup; dbfield was
                            // already fixed as R.Result above.
                            if (field == "Result") field = "tblWASRequest_"+field;
                            if (search == "")
                            {
                                if (condition == "<>" || condition == "not like")
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += "("+dbfield+"!='' OR "+dbfield+" is not null)";
                                }
                                else 
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += "("+dbfield+" "+condition+" '' OR "+dbfield+" is null)";
                                }	
                            } 
                            else 
                            {
                                search = this.lpwebfrontend.GetSearchValueForUpdatedField(field, search);
                                string value = "";
                                // A list gets one comparison per number. "=" and "like" are joined
                                // with OR, "<>" and "not like" with AND, and "<" or ">" with OR.
                                // So "3,5" with "=" on A.Keytype gives (A.Keytype=3 OR
                                // A.Keytype=5), and with "<>" it gives (A.Keytype!=3 AND
                                // A.Keytype!=5).
                                if (search.IndexOf(',') != -1)
                                {
                                    for (int i=0; i<search.Split(',').Length; i++)
                                    {
                                        // Each part of the list must convert to Int32, or the
                                        // whole filter fails into the catch block.
                                        int id = System.Convert.ToInt32(search.Split(',')[i]);
                                        if (value != "")
                                        {
                                            if (condition == "<>" || condition == "not like") 
                                                value += " AND ";
                                            else 
                                                value += " OR ";
                                        }
                                        if (condition == "=" || condition == "like")
                                        {
                                            // Only the first call adds a leading joiner. After it
                                            // the condition ends in "WHERE " or "AND ", so later
                                            // calls, including the one before the grouped value,
                                            // add nothing.
                                            prepareSearchCondition();
                                            value += dbfield+"="+id.ToString();
                                        }
                                        else if (condition == "<>" || condition == "not like")
                                        {
                                            prepareSearchCondition();
                                            value += dbfield+"!="+id.ToString();
                                        }
                                        else
                                            value += dbfield+condition+id.ToString();
                                    }
                                    // The grouped comparisons are wrapped in parentheses, so the
                                    // OR list does not mix with the AND joiners around it.
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += "("+value+")";        
                                }
                                else
                                {
                                    // A single code is compared directly, with the same operator
                                    // mapping as for IsLocked.
                                    int id = System.Convert.ToInt32(search);
                                    if (condition == "=" || condition == "like")
                                    {
                                        prepareSearchCondition();
                                        this.lpwebfrontend.sSearchCondition += dbfield+"="+id.ToString();
                                    }
                                    else if (condition == "<>" || condition == "not like")
                                    {
                                        prepareSearchCondition();
                                        this.lpwebfrontend.sSearchCondition += dbfield+"!="+id.ToString();
                                    }
                                    else {
                                        prepareSearchCondition();
                                        this.lpwebfrontend.sSearchCondition += dbfield+condition+id.ToString();
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LPWebFrontend.LogError("Error while searching for field "+field+": ", e);
                            this.LabelError.Text = LPWASLanguageCollection.getErrorText(this.lpwebfrontend.sLanguage, "wrong.type.extended", field, LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 61));
                            this.LabelError.Visible = true;
                        }
                    }
                    else if (field=="Tries" || field=="MaxTries" || field=="Try" || field=="RunNo" || field=="FileVersion" || field=="CheckLicenceDays" || field=="Active")
                    {
                        // Counter and number fields must parse as Int32; the parsed value, not the
                        // raw text, goes into the SQL.
                        try 
                        {
                            if (search == "")
                            {
                                if (condition == "<>" || condition == "not like")
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += "("+dbfield+"!='' OR "+dbfield+" is not null)";
                                }
                                else 
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += "("+dbfield+" "+condition+" '' OR "+dbfield+" is null)";
                                }	
                            } 
                            else 
                            {
                                // Convert.ToInt32 throws for text that is not a whole number, and
                                // the catch below turns that into a type error message.
                                int value = System.Convert.ToInt32(search);
                                if (condition == "=" || condition == "like")
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+"="+value.ToString();
                                }
                                else if (condition == "<>" || condition == "not like")
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+"!="+value.ToString();
                                }
                                else {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+condition+value.ToString();
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LPWebFrontend.LogError("Error while searching for field "+field+": ", e);
                            if (field=="Keytype" || field=="Requesttype" || field=="Result")
                            {
                                this.LabelError.Text = LPWASLanguageCollection.getErrorText(this.lpwebfrontend.sLanguage, "wrong.type.extended", field, LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 61));
                                this.LabelError.Visible = true;
                            }
                            else
                            {
                                this.LabelError.Text = LPWASLanguageCollection.getErrorText(this.lpwebfrontend.sLanguage, "wrong.type", field, LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 61));
                                this.LabelError.Visible = true;
                            }
                        };
                    }
                    else if (field=="Projectname" || field=="ModuleID" || field=="Entrykey" || field=="LicenceID" || field=="eMail" || field=="TheKey" || field=="Customername" || field=="ExternalGroup" || field=="ExternalID" || field=="LPVersion" || field=="OEMname"  || field=="Ticket" || field=="Hostname" || field=="IPAddress")
                    {
                        // Plain text fields are compared as quoted SQL strings.
                        if (field=="LicenceID")
                        {
                            try
                            {
                                int iVal = Convert.ToInt32(search, 10);
                                // A decimal licence ID is turned into upper-case hexadecimal
                                // before comparing, so 255 becomes "FF". Text that is not decimal
                                // is logged and searched as typed.
                                search = Convert.ToString(iVal, 16).ToUpper();
                            }
                            catch (Exception e)
                            {
                                LPWebFrontend.LogError("Error while searching for field "+field+": ", e);
                            }
                        }
                        // Doubling single quotes keeps the value inside its SQL string literal.
                        search = search.Replace("'", "''");
                        if (search == "")
                        {
                            // Unlike the other branches, the negated empty test here requires both
                            // not empty and not null.
                            if (condition == "not like" || condition == "<>")
                            {
                                prepareSearchCondition();
                                this.lpwebfrontend.sSearchCondition += "("+dbfield+"!='' AND "+dbfield+" is not null)";
                            }
                            else 
                            {
                                prepareSearchCondition();
                                this.lpwebfrontend.sSearchCondition += "("+dbfield+" "+condition+" '' OR "+dbfield+" is null)";
                            }		
                        }
                        else
                        {
                            // "=" and "<>" compare the whole quoted value, with "<>" written as
                            // "!=".
                            if (condition == "=" || condition == "<>") 
                                if (condition == "<>") 
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+" != '"+search+"'";
                                }
                                else
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+" = '"+search+"'";
                                }
                            else {
                                if (condition == "like" || condition == "not like") 
                                {
                                    // For like searches "*" becomes "%" and the pattern is wrapped
                                    // in "%" on both sides. So "ab*cd" becomes "%ab%cd%", and "ab"
                                    // finds any value containing ab.
                                    search = search.Replace("*", "%");
                                    if (!search.EndsWith("%")) search += "%";
                                    if (!search.StartsWith("%")) search = "%"+search;

                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+" "+condition+"('"+search+"')";
                                } 
                                else 
                                {
                                    // "<" and ">" compare as strings.
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+condition+"'"+search+"'";
                                }	
                            }
                        }
                    }
                    else if (field=="FileDate" || field=="RequestTime" || field=="NextCheckLicence")
                    {
                        // Date fields are parsed through GetDateFromFormated; a failed parse shows
                        // a type error and adds no filter.
                        try
                        {
                            if (search == "")
                            {
                                if (condition == "<>" || condition == "not like")
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += "("+dbfield+"!='' OR "+dbfield+" is not null)";
                                }
                                else 
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += "("+dbfield+"='' OR "+dbfield+" is null)";
                                }	
                            } 
                            else 
                            {
                                DateTime dt = this.lpwebfrontend.GetDateFromFormated(search);
                                DateTime dt1 = dt;
                                dt1 = dt1.AddDays(1);
                                // "=" and "like" become a range strictly after dt and before the
                                // same time on the next day. "<>" and "not like" select values
                                // before dt or after that next day, and the other operators
                                // compare with dt directly.
                                if (condition == "=" || condition == "like")
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+">"+this.lpwebfrontend.GetSQLDate(dt)+" AND "+dbfield+"<"+this.lpwebfrontend.GetSQLDate(dt1);
                                }
                                else if (condition == "<>" || condition == "not like") 
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += "("+dbfield+"<"+this.lpwebfrontend.GetSQLDate(dt)+" OR "+dbfield+">"+this.lpwebfrontend.GetSQLDate(dt1)+")";
                                }
                                else
                                {
                                    prepareSearchCondition();
                                    this.lpwebfrontend.sSearchCondition += dbfield+condition+this.lpwebfrontend.GetSQLDate(dt);
                                }
                            }
                        }
                        catch
                        {
                            this.LabelError.Text = LPWASLanguageCollection.getErrorText(this.lpwebfrontend.sLanguage, "wrong.type", field, LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 59));
                            this.LabelError.Visible = true;
                        }
                
                    }

                }
                // Project filter: the "%" entry and an empty value add nothing. The project is
                // matched against A.Projectname in the activations view and against R.Projectname
                // otherwise.
                string projectname = this.DropDownListProjects.SelectedValue.Trim();
                if ((projectname != "") && (projectname != "%"))
                {
                    LPWebFrontend.LogDebug("VnM.Search for Project");
                    if (this.lpwebfrontend.iViewAndModify == VIEW_ACTIVATIONS)
                    {
                        prepareSearchCondition();
                        this.lpwebfrontend.sSearchCondition += "A.Projectname = '"+projectname.Replace("'", "''")+"'";
                    }
                    else
                    {
                        prepareSearchCondition();
                        this.lpwebfrontend.sSearchCondition += "R.Projectname = '"+projectname.Replace("'", "''")+"'";
                    }
                }
                // The customer name is always matched as a substring of R.Customername, with
                // quotes doubled.
                string customername = this.TextBoxCustomername.Text.Trim();
                if (customername != "")
                {
                    LPWebFrontend.LogDebug("VnM.Search for Customername");
                    prepareSearchCondition();
                    this.lpwebfrontend.sSearchCondition += "R.Customername like '%"+customername.Replace("'", "''")+"%'";
                }
                // The entry key is matched as a substring of A.Entrykey in the activations view
                // and of R.TheKey otherwise.
                string entrykey = this.TextBoxEntryKey.Text.Trim();
                if (entrykey != "")
                {
                    LPWebFrontend.LogDebug("VnM.Search for Entrykey");
                    if (this.lpwebfrontend.iViewAndModify == VIEW_ACTIVATIONS)
                    {
                        prepareSearchCondition();
                        this.lpwebfrontend.sSearchCondition += "A.Entrykey like '%"+entrykey.Replace("'", "''")+"%'";
                    }
                    else
                    {
                        prepareSearchCondition();
                        this.lpwebfrontend.sSearchCondition += "R.TheKey like '%"+entrykey.Replace("'", "''")+"%'";
                    }
                }        
            }
        }

        /// <summary>
        /// Supplies the text that must come before the next condition fragment. For the first
        /// fragment it appends " AND " in the activations view, because sActivationsSQL already has
        /// a WHERE clause, and " WHERE " in any other view. After that it appends " AND " unless
        /// the text already ends in "AND " or "WHERE ", so repeated calls before one fragment add
        /// only one joiner. Trace for requests: "" becomes " WHERE ", the date fragment follows,
        /// then " AND ", then the project fragment.
        /// </summary>
        private void prepareSearchCondition()
        {
            LPWebFrontend.LogDebug("VnM.Search for prepareSearchCondition");
            if (this.lpwebfrontend.sSearchCondition == "")
                switch (this.lpwebfrontend.iViewAndModify)
                {
                    case VnMTABLE.VIEW_ACTIVATIONS:
                    {
                        this.lpwebfrontend.sSearchCondition += " AND ";
                        break;
                    }
                    case VnMTABLE.VIEW_REQUESTS:
                    {
                        this.lpwebfrontend.sSearchCondition += " WHERE ";
                        break;
                    }
                    default:
                    {
                        this.lpwebfrontend.sSearchCondition += " WHERE ";
                        break;
                    }
                }
            else if ((this.lpwebfrontend.sSearchCondition.Substring(this.lpwebfrontend.sSearchCondition.Length-4, 4) != "AND ") && (this.lpwebfrontend.sSearchCondition.Substring(this.lpwebfrontend.sSearchCondition.Length-6, 6) != "WHERE "))
                this.lpwebfrontend.sSearchCondition += " AND ";
        }

        /// <summary>
        /// Runs on every request. It loads the session object and sends users without a session
        /// user name to the login page and users without the view right to the reports page;
        /// otherwise it builds the base queries. First load sets page sizes from the user's
        /// settings, fills the labels, picks the grid from the showgrid parameter and re-applies
        /// the saved search when that grid was shown last. A postback restores the grid wrapper
        /// from session. Finally the customer and date inputs are shown only in the requests view,
        /// and the Ajax method is registered.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
			this.lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
            // Stays true unless the user lacks the view-and-modify right; false leads to the
            // transfer to LPWASReports.aspx with access=denied at the end.
            bool bRight = true;
            try
            {
                if (Session["Username"].ToString() == "") 
                    Server.Transfer("Login.aspx?timeout=true");
                else if (!this.lpwebfrontend.userloggedin.CanViewAndModify)
                    bRight = false;
                else
                    this.LabelUsername.Text = Session["Username"].ToString();
            }
            catch (Exception)
            {
                // Any failure above, such as a missing session entry, is handled as a timed-out
                // session.
                Server.Transfer("Login.aspx?timeout=true");
            }
            LPWebFrontend.LogPaging("LPWASViewAndModify.aspx");
				
            if (bRight)
            {
                // Needs lpwebfrontend, which is loaded above.
                InitAttributes();

                // LabelError is cleared on every request, so any error shown comes from this
                // request; Search checks for this empty text.
                this.LabelError.Visible = false;
                this.LabelError.Text = "";
                if (!IsPostBack) 
                {
                    // Page sizes are set only on first load; SetSelectedItemID uses them to turn
                    // page rows into result rows.
                    this.DataGridViewAndModifyActivations.PageSize = this.lpwebfrontend.userloggedin.GridRowCount;
                    this.DataGridViewAndModifyRequests.PageSize = this.lpwebfrontend.userloggedin.GridRowCount;
                    bool bSearchFields = false;
                    // Starts with no filter, so FillGrid shows unfiltered data before any saved
                    // search is applied.
                    this.lpwebfrontend.sSearchCondition = "";
                    FillLabels();

                    // Any value other than "activations", including none, opens the requests grid.
                    if (Request.Params["showgrid"] == "activations") 
                    {
                        // bSearchFields is true only when the previous visit showed the same grid,
                        // so saved inputs for one view are not applied to the other view's field
                        // list.
                        if (this.lpwebfrontend.sShowGrid == "activation") bSearchFields = true;
                        this.lpwebfrontend.sShowGrid = "activation";
                        // The link text becomes the view name that ViewAndModifyName capitalizes
                        // for the grid header.
                        this.lpwebfrontend.sCurrentViewAndModifyName = this.HyperLinkActivations.Text;
                        this.lpwebfrontend.iViewAndModify = VnMTABLE.VIEW_ACTIVATIONS;
                        this.TRActivations.Visible = true;
                        this.TRRequests.Visible = false;
                        // FillGrid must come first. FillCombos, called from FillGrid, rebuilds the
                        // drop-downs that FillSearchFields selects by index, and DoSearch uses the
                        // wrapper that FillGrid creates.
                        FillGrid();
                        if (bSearchFields)
                        {
                            FillSearchFields();
                            DoSearch();
                        }
                        // The session object's dsVnM holds the data set currently shown, filtered
                        // or not.
                        this.lpwebfrontend.dsVnM = this.dgViewAndModifyActivations.GridData;
                    }
                    else
                    {
                        if (this.lpwebfrontend.sShowGrid == "request") bSearchFields = true;
                        this.lpwebfrontend.sShowGrid = "request";
                        this.lpwebfrontend.sCurrentViewAndModifyName = this.HyperLinkRequests.Text;
                        this.lpwebfrontend.iViewAndModify = VnMTABLE.VIEW_REQUESTS;
                        this.TRActivations.Visible = false;
                        this.TRRequests.Visible = true;
                        FillGrid();
                        if (bSearchFields)
                        {
                            FillSearchFields();
                            DoSearch();
                        }
                        this.lpwebfrontend.dsVnM = this.dgViewAndModifyRequests.GridData;

                    }
                }
                else
                {
                    // On postback the current view's wrapper, stored by FillGrid, is taken from
                    // session and filled for the grid control with the request, so
                    // SetSelectedItemID and DoSearch find the wrapper and its data.
                    if (this.lpwebfrontend.iViewAndModify == VnMTABLE.VIEW_ACTIVATIONS)
                    { 
                        this.dgViewAndModifyActivations = Session["DataGridViewAndModifyActivations"] as WelnoRio.clDataGrid;
                        this.dgViewAndModifyActivations.Fill(this.DataGridViewAndModifyActivations, Request);
                    }
                    else
                    {
                        this.dgViewAndModifyRequests = Session["DataGridViewAndModifyRequests"] as WelnoRio.clDataGrid;
                        this.dgViewAndModifyRequests.Fill(this.DataGridViewAndModifyRequests, Request);
                    }
                }

                // The activations view hides and empties the customer name and date inputs.
                if (this.lpwebfrontend.iViewAndModify == VnMTABLE.VIEW_ACTIVATIONS)
                {
                    this.LabelCustomername.Visible = false;
                    this.TextBoxCustomername.Visible = false;
                    TextBoxCustomername.Text = "";
                    this.LabelStartDate.Visible = false;
                    this.TextBoxStartDate.Visible = false;
                    TextBoxStartDate.Text = "";
                    this.IMGStart.Visible = false;
                    this.LabelEndDate.Visible = false;
                    this.TextBoxEndDate.Visible = false;
                    TextBoxEndDate.Text = "";
                    this.IMGEnde.Visible = false;
                }
                else
                {
                    this.LabelCustomername.Visible = true;
                    this.TextBoxCustomername.Visible = true;
                    this.LabelStartDate.Visible = true;
                    this.TextBoxStartDate.Visible = true;
                    this.IMGStart.Visible = true;
                    this.LabelEndDate.Visible = true;
                    this.TextBoxEndDate.Visible = true;
                    this.IMGEnde.Visible = true;
                }
                // Makes GetCalendarDate callable from client script through the Ajax library.
                Ajax.Utility.RegisterTypeForAjax(typeof(LPWASViewAndModify));
            }
            else
                Server.Transfer("LPWASReports.aspx?access=denied");
        }

		/// <summary>
		/// Saves the search inputs first so FillSearchFields can restore them, stores the selected
		/// activation ID and transfers to the activation edit page.
		/// </summary>
		private void DataGridViewAndModifyActivations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("VnM.Acts.SelectedIndexChanged called");
			SaveSearchEntries();
			// SelectedIndex is relative to the current grid page; SetSelectedItemID converts it to
			// a result row.
			SetSelectedItemID(((DataGrid)sender).SelectedIndex);			
			Server.Transfer("LPWASEditActivation.aspx");
		}

		/// <summary>
		/// Same sequence for the requests grid, ending on the request edit page.
		/// </summary>
		private void DataGridViewAndModifyRequests_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("VnM.Reqs.SelectedIndexChanged called");
			SaveSearchEntries();
			SetSelectedItemID(((DataGrid)sender).SelectedIndex);			
			Server.Transfer("LPWASEditRequest.aspx");
		}
	
		/// <summary>
		/// Passes the three free-text inputs through LPWebFrontend.ValidateString and writes the
		/// results back into the boxes before searching, so the saved and searched values are the
		/// validated ones.
		/// </summary>
		private void ButtonSearch_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("VnM.Search called");
			this.TextBoxCustomername.Text = LPWebFrontend.ValidateString(this.TextBoxCustomername.Text);
            this.TextBoxEntryKey.Text = LPWebFrontend.ValidateString(this.TextBoxEntryKey.Text);
            this.TextBoxSearchValue.Text = LPWebFrontend.ValidateString(this.TextBoxSearchValue.Text);
			DoSearch();
		}

        /// <summary>
        /// Saves the inputs, rebuilds the condition with Search and refills the current view's grid
        /// with the condition merged into its base query. The grid header then gets the new row
        /// count, and dsVnM gets the new data set. Called from the search button and from Page_Load
        /// when a saved search is re-applied.
        /// </summary>
        private void DoSearch()
        {
			SaveSearchEntries();
			Search();

			switch (this.lpwebfrontend.iViewAndModify)
			{
				case VnMTABLE.VIEW_ACTIVATIONS:
				{
					DataGridViewAndModifyActivations.CurrentPageIndex = 0;
					// The page index goes back to 0 before filling, because the filtered result
					// can have fewer pages than the one shown before.
					this.dgViewAndModifyActivations.Fill(DataGridViewAndModifyActivations, IntegrateSearchInSQL(this.sActivationsSQL, this.lpwebfrontend.sSearchCondition), true, this.lpwebfrontend.userloggedin.DateFormat);
					this.LabelGridHeader.Text =ViewAndModifyName+" ("+this.dgViewAndModifyActivations.RowCount+")";            
					this.lpwebfrontend.dsVnM = this.dgViewAndModifyActivations.GridData;
					break;
				}
				case VnMTABLE.VIEW_REQUESTS:
				{
					DataGridViewAndModifyRequests.CurrentPageIndex = 0;
					this.dgViewAndModifyRequests.Fill(DataGridViewAndModifyRequests, IntegrateSearchInSQL(this.sRequestsSQL, this.lpwebfrontend.sSearchCondition), true, this.lpwebfrontend.userloggedin.DateFormat);
					this.LabelGridHeader.Text =ViewAndModifyName+" ("+this.dgViewAndModifyRequests.RowCount+")";            
					this.lpwebfrontend.dsVnM = this.dgViewAndModifyRequests.GridData;
					break;
				}
			}
        }

        /// <summary>
        /// Ends the whole session, which drops the session object and the stored grid wrappers,
        /// before going to the login page.
        /// </summary>
        private void LinkButtonLogout_Click(object sender, System.EventArgs e)
        {
            LPWebFrontend.LogAction("VnM.Logout called");
            Session.Abandon();
            Server.Transfer ("Login.aspx");
        }

		#region Web Form Designer generated code
		/// <summary>
		/// Wires the control events through InitializeComponent before the base class raises Init.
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.LinkButtonLogout.Click += new System.EventHandler(this.LinkButtonLogout_Click);
            this.ButtonSearch.Click += new System.EventHandler(this.ButtonSearch_Click);
            this.DataGridViewAndModifyActivations.SelectedIndexChanged += new System.EventHandler(this.DataGridViewAndModifyActivations_SelectedIndexChanged);
            this.DataGridViewAndModifyRequests.SelectedIndexChanged += new System.EventHandler(this.DataGridViewAndModifyRequests_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion
	}
}
