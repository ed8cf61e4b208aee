/*
 * Builds a PDF report for the logged-in user and hands its browser path back to client script
 * through an Ajax call. The session holds an LPWebFrontend object, which supplies the report name,
 * the language, the result DataSet and the error text. DoReport reloads that object and calls
 * Generate. Generate picks a .rep template by comparing the report name with localized captions,
 * fills the common header, and hands off to one of five per-report methods that write the column
 * captions and one detail band per data row. Generate then exports the PDF into the configured
 * report folder and returns "link#error" to the caller.
 */
namespace LPWebFrontend
{
    using Ajax;
    using SELTANIA.RReport;
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.IO;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// ASP.NET page behind the report-generation screen. The protected controls are bound by field
    /// name to the page markup. The only server-side action is the Ajax entry point DoReport;
    /// Page_Load handles the login check and the labels.
    /// </summary>
    public class LPWASGenerateReport : System.Web.UI.Page
    {
        protected LinkButton LinkButtonLogout;
        protected Label LabelError;
        protected TextBox TextBoxPath;
        protected TextBox TextBoxTmp;
        protected TextBox TextBoxError;
        protected Label HyperLinkReports;
        protected Label HyperLinkViewAndModify;
        protected Label HyperLinkTools;
        protected HyperLink HyperLinkHelp;
        protected System.Web.UI.WebControls.Image ImageProgressbar;
        protected HtmlInputButton BtnDownload;

        /// <summary>
        /// The per-session LPWebFrontend object from Session["LPWebFrontend"]. Page_Load and
        /// DoReport each assign it again on every request, so it is never carried over from an
        /// earlier page instance. Generate and the report methods read sReportName, sLanguage,
        /// dsReport and the search settings from it, and Generate writes ErrorString on it, which
        /// is how error text reaches DoReport's return value.
        /// </summary>
        LPWebFrontend lpwebfrontend;

        /// <summary>
        /// Runs on every request, postbacks included. It registers the Ajax proxy, loads the
        /// session object, sends users without a login back to the login page, logs the page hit,
        /// and fills the labels only on the first request.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Registering this type lets the Ajax library emit the client-side proxy for the
            // [AjaxMethod] DoReport, so script on the page can call it without a full postback.
            Ajax.Utility.RegisterTypeForAjax(typeof (LPWASGenerateReport));
            
            this.lpwebfrontend = (LPWebFrontend) this.Session["LPWebFrontend"];
            try
            {
                // Two cases lead to the login page with timeout=true. An empty Username sends the
                // user there directly. A missing Username makes ToString() throw, and the catch
                // block sends the user there instead.
                if (this.Session["Username"].ToString() == "")
                {
                    Server.Transfer("Login.aspx?timeout=true");
                }
            }
            catch(Exception)
            {
                Server.Transfer("Login.aspx?timeout=true");
            }
            LPWebFrontend.LogPaging("LPWASGenerateReport.aspx");
            // Labels and the hidden marker are set only on the first GET. On postbacks, view state
            // keeps their values.
            if (!Page.IsPostBack)
            {
                FillLabels();
                // TextBoxTmp gets the literal "generate" on first load only. The page sets no
                // other value for it.
                TextBoxTmp.Text = "generate";
            }
        }

        /// <summary>
        /// Returns the browser-relative link to the exported PDF, for example
        /// "reports/Name_user.pdf", or "" on any failure. Along the way it sets
        /// lpwebfrontend.ErrorString. The method relies on sReportName, sLanguage and dsReport
        /// already being set on the session object, and it reads only the first table of dsReport.
        /// </summary>
        private string Generate()
        {
            string sPath;
            sPath = "";

            LPWebFrontend.LogDebug("GenReport.Generate called for " + this.lpwebfrontend.sReportName);
            try
            {
                // "reportpath" holds both the .rep templates and the generated PDFs. If the
                // setting is empty, path[path.Length-1] throws and the catch block below reports it.
                string path = ConfigurationSettings.AppSettings["reportpath"];
                // Ensures the folder path ends with a backslash, so that path+template and
                // path+filename form valid file paths.
                string lastLetter = "" + path[path.Length-1];
                if(lastLetter != "\\")
                    path = path + "\\";

                // The link prefix is the last folder name in the path. For "C:\web\reports\" the
                // split gives ["C:","web","reports",""]. Because of the trailing backslash,
                // Length-2 selects "reports".
                string[] strarray = path.Split('\\');
                string link = strarray.GetValue(strarray.Length -2).ToString();
                // If the configured value already ended in two backslashes, for example
                // "C:\web\reports\\", the element at Length-2 is empty. The folder name then sits
                // one position earlier, at Length-3.
                if(link == "")
                    link = strarray.GetValue(strarray.Length -3).ToString();

                // The file name depends only on the report name and the user name. Generating the
                // same report again for the same user replaces the previous PDF in the same
                // folder.
                string filename = this.lpwebfrontend.sReportName+"_"+Session["Username"].ToString()+".pdf";
                // link uses a forward slash because it is returned to the browser as a URL-style
                // path. The file on disk uses path+filename instead.
                link = link+"/"+filename;

                string sSQL = "";

                Report report = new Report();
                string sReportPath = "";

                RReportWindow win = new RReportWindow(report);

                // The report name is matched case-insensitively against localized captions in the
                // session language. Each group of text IDs maps to one template, so several names
                // share a layout. If no caption matches, sReportPath stays "", and File.Exists
                // below returns false, which leads to the text-240 error branch.
                if(this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 137).ToLower()
                    || this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 292).ToLower()
                    || this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 86).ToLower()
                    || this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 286).ToLower()
                    || this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 288).ToLower())
                    sReportPath = path + "ReportSuccErrMoved.rep";
                else if(this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 128).ToLower()
                     || this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 217).ToLower())
                    sReportPath = path + "ReportLoLicsLicVerChk.rep";
                else if(this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 76).ToLower()
                     || this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 179).ToLower()
                     || this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 180).ToLower())
                    sReportPath = path + "ReportActivations.rep";
                else if(this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 116).ToLower())
                    sReportPath = path + "ReportRequests.rep";
                else if(this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 214).ToLower())
                    sReportPath = path + "ReportAddressList.rep";

                // This check covers two cases: a template file missing on disk, and no template
                // having been chosen at all.
                if(File.Exists(sReportPath))
                {
                    // If importReport returns false, the template could not be loaded. No PDF is
                    // written, sPath stays "", and ErrorString is set to text 301 and logged.
                    if (report.importReport(sReportPath))
                    {
                        string sConn = ConfigurationSettings.AppSettings["db"];
                        sSQL = this.lpwebfrontend.IntegrateSearchInSQL(this.lpwebfrontend.sSQLReport, this.lpwebfrontend.sSearchCondition);

                        // The connection is not opened here. SqlDataAdapter.Fill opens a closed
                        // connection itself and closes it again afterwards.
                        SqlConnection conn = new SqlConnection(sConn);
                        // datasource...
                        DataSet dsReport = this.lpwebfrontend.dsReport;
                        report.setDHTMLActive(false);
                        report.setHTMLPages(false);
                        report.setPreview(false);
                        report.CausesValidation = false;
                        report.disablePrinting(true);

                        // Every template is expected to have a "ReportHeader" area with items
                        // named ReportName, Username and Date. If one is missing, the call chain
                        // fails and execution lands in the catch block below.
                        report.getAreaByName("ReportHeader").getItemByName("ReportName").setruntimeValue(this.lpwebfrontend.sReportName);

                        SqlDataAdapter myCommand = new SqlDataAdapter("SELECT FirstName, LastName FROM tblUser" +
                            " WHERE Username=@Username", conn);
                        // The user name goes in as a SQL parameter instead of being concatenated
                        // into the query text.
                        myCommand.SelectCommand.Parameters.AddWithValue("@Username", Session["Username"].ToString());
                        DataSet ds = new DataSet();
                        myCommand.Fill(ds);
                        // Only the first matching row is used: FirstName and LastName joined by a
                        // space, for example "Anna Berg". If no tblUser row matches, Rows[0]
                        // throws, and the catch block reports text 164 plus the exception message.
                        string Username = ds.Tables[0].Rows[0].ItemArray.GetValue(0).ToString();
                        Username = Username + " " + ds.Tables[0].Rows[0].ItemArray.GetValue(1).ToString();
                        report.getAreaByName("ReportHeader").getItemByName("Username").setruntimeValue(Username);
                        // The date string comes from the session object's own formatting, taken at
                        // the moment of generation.
                        report.getAreaByName("ReportHeader").getItemByName("Date").setruntimeValue(this.lpwebfrontend.GetFormatedDateString(System.DateTime.Now));

                        // Dispatch repeats the template decision by comparing the full template
                        // path, so each template always goes with the method that knows its area
                        // and item names.
                        if(sReportPath == path + "ReportSuccErrMoved.rep")
                        {
                            report = this.ReportSuccErrMoved(report, dsReport);
                        }
                        else if(sReportPath == path + "ReportLoLicsLicVerChk.rep")
                        {
                            // Both names that map to this template use the same method. The flag
                            // is true only when the name matched text 128, and false when it
                            // matched text 217.
                            if(this.lpwebfrontend.sReportName.ToLower() == LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 128).ToLower())
                                report = this.ReportLoLicsLicVerChk(report, dsReport, true);
                            else
                                report = this.ReportLoLicsLicVerChk(report, dsReport, false);
                        }
                        else if(sReportPath == path + "ReportRequests.rep")
                        {
                            report = this.ReportRequests(report, dsReport);
                        }
                        else if(sReportPath == path + "ReportActivations.rep")
                        {
                            report = this.ReportActivations(report, dsReport);
                        }
                        else if(sReportPath == path + "ReportAddressList.rep")
                        {
                            report = this.ReportAddressList(report, dsReport);
                        }

                        // endReport comes after all detail bands have been printed by the
                        // per-report method, and before the export.
                        report.endReport();
                        System.DateTime dtStart = System.DateTime.Now;
                        report.exportPDF(path+filename);
                        System.DateTime dtEnd = System.DateTime.Now;
                        // TotalSeconds is truncated to a whole number and raised to at least 1, so
                        // the division in the log line never divides by zero. Example: 500 rows
                        // exported in 0.4 s gives iTimeSpan 0, which becomes 1, so the log shows
                        // 500 rows per second.
                        int iTimeSpan = (int)(dtEnd - dtStart).TotalSeconds;
                        if(iTimeSpan <= 0) iTimeSpan = 1;
                        LPWebFrontend.LogDebug("REPORT: generated " + dsReport.Tables[0].Rows.Count + " rows in " + 
                            iTimeSpan + " seconds, rows per second " + dsReport.Tables[0].Rows.Count/iTimeSpan);
                        // The link is returned only after exportPDF has finished without throwing.
                        // All earlier exits leave sPath as "".
                        sPath = link;
                    }
                    else
                    {
                        this.lpwebfrontend.ErrorString = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 301);
                        LPWebFrontend.LogError("Error while generating report "+ this.lpwebfrontend.sReportName + 
                            ": " + this.lpwebfrontend.ErrorString);
                    }
                }
                else
                {
                    this.lpwebfrontend.ErrorString = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 240);
                    LPWebFrontend.LogError("Error while generating report "+ this.lpwebfrontend.sReportName + 
                        ": " + this.lpwebfrontend.ErrorString);
                }
            }
            catch(System.Exception ex)
            {
                // Any exception inside the try block ends up here, including a missing reportpath
                // setting, a missing user row and a missing template item. The full exception goes
                // to the log, and ErrorString gets text 164 followed by a newline and the
                // exception message.
                LPWebFrontend.LogError("Error while generating report "+ this.lpwebfrontend.sReportName + ": ", ex);
                this.lpwebfrontend.ErrorString= LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 164) + 
				"\n" + ex.Message;
            }
            // Every failure path leaves sPath empty, so this line replaces whatever message was
            // set above (301, 240 or 164 plus exception text) with text 164 alone. The detailed
            // reasons remain only in the log. On success, Generate does not touch ErrorString.
            if(sPath == "") 
                this.lpwebfrontend.ErrorString= LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 164);
            return sPath;
        }
        /// <summary>
        /// The client-callable entry point. ReadWrite session access is needed because Generate
        /// reads the session object and writes ErrorString on it. The reply has the form
        /// "link#error", for example "reports/Name_user.pdf#" on success when ErrorString is empty.
        /// The caller must split the reply at the first '#'.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string DoReport()
        {
            // The session object is loaded here again so that this call does not depend on
            // Page_Load having set the field on this page instance.
            this.lpwebfrontend = (LPWebFrontend) this.Session["LPWebFrontend"];
            // C# evaluates operands left to right, so Generate() runs before ErrorString is read.
            // The text after '#' therefore reflects this run, or an earlier value if Generate
            // succeeded without changing it.
            return Generate() + "#" + this.lpwebfrontend.ErrorString; 
        }
        /// <summary>
        /// Fills the address-list template. Each data row becomes two detail bands, Detail_1 and
        /// Detail_2, printed one after the other with the same background.
        /// </summary>
        private Report ReportAddressList(Report report, DataSet ds)
        {
            LPWebFrontend.LogDebug("GenReport.ReportAddressList called");
            RArea header = report.getAreaByName("Header");
            RArea d1 = report.getAreaByName("Detail_1");
            RArea d2 = report.getAreaByName("Detail_2");
            RArea reportheader = report.getAreaByName("ReportHeader");
            // Every report method passes the ReportHeader area to the session object's
            // SetReportFilter before prepare() is called.
            this.lpwebfrontend.SetReportFilter(reportheader);

            // Header captions are localized text IDs in the session language. They are assigned
            // before prepare(), and rows are printed only after it. All five report methods keep
            // this order.
            header.getItemByName("FCompanyName").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,192));
            header.getItemByName("FLastName").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,194));
            header.getItemByName("FFirstName").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,193));
            header.getItemByName("FSalutation").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,195));
            header.getItemByName("FAcademicTitle").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,196));
            header.getItemByName("FJobTitle").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,197));
            header.getItemByName("FStreetAddress1").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,198));
            header.getItemByName("FStreetAddress2").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,199));
            header.getItemByName("FZIP").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,200));
            header.getItemByName("FCity").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,201));
            header.getItemByName("FState").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,202));
            header.getItemByName("FCountry").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,203));
            header.getItemByName("FPhone1").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,204));
            header.getItemByName("FPhone2").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,205));
            header.getItemByName("FLanguage").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,206));
            header.getItemByName("FWebAddress").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,207));
            header.getItemByName("FNewsletter1").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,208));
            header.getItemByName("FNewsletter2").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,209));
            header.getItemByName("FNewsletter3").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,210));
            header.getItemByName("FNewsletter4").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,211));
            header.getItemByName("FCustomername1").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,212));
            header.getItemByName("FCustomername2").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,213));
            header.getItemByName("FEntryKey").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,39));
            header.getItemByName("FProjectname").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,85));
            header.getItemByName("FEmail").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,45));
            report.prepare();

            ///////////////////////////////////////////////////////////////////////////////
            // find columns
            int icompanyname = 0; int ilastname = 0; int ifirstname = 0; int isalutation = 0; 
            int iacademictitle = 0; int ijobtitle = 0; int istreetaddress1 = 0; int istreetaddress2 = 0; int izip = 0; 
            int icity = 0; int istate = 0; int icountry = 0; int iphone1 = 0; int iphone2 = 0;
            int ilanguage = 0; int iwebaddress = 0; int inews_1 = 0; int inews_2 = 0; int inews_3 = 0;
            int inews_4 = 0; int icustomer_1 = 0; int icustomer_2 = 0; int ientrykey = 0; int iprojectname = 0;
            int iemail = 0;

            // Maps each needed field to its column index by caption. Index variables start at 0. A
            // caption that is absent leaves its field reading column 0, so that column's value
            // appears in its place. If a caption appears twice, the later column wins.
            for(int icol=0; icol<ds.Tables[0].Columns.Count; icol++)
            {
                // Captions are lowercased before the switch, so "CompanyName", "companyname" and
                // "COMPANYNAME" all match.
                switch(ds.Tables[0].Columns[icol].Caption.ToLower())
                {
                    case "companyname":
                        icompanyname = icol; break;
                                case "lastname":
                                        ilastname = icol; break;
                                case "firstname":
                                        ifirstname = icol; break;
                                // The "salutation" column is stored in isalutation, which feeds
                                // TSalutation.
                                case "salutation":
                                        isalutation = icol; break;
                                case "academictitle":
                                        iacademictitle = icol; break;
                                case "jobtitle":
                                        ijobtitle = icol; break;
                                case "streetaddress1":
                                        istreetaddress1 = icol; break;
                                case "streetaddress2":
                                        istreetaddress2 = icol; break;
                                case "zip":
                                        izip = icol; break;
                                case "city":
                                        icity = icol; break;
                                case "state":
                                        istate = icol; break;
                                case "country":
                                        icountry = icol; break;
                                case "phone1":
                                        iphone1 = icol; break;
                                case "phone2":
                                        iphone2 = icol; break;
                                case "language":
                                        ilanguage = icol; break;
                                case "webaddress":
                                        iwebaddress = icol; break;
                                case "newsletter1":
                                        inews_1 = icol; break;
                                case "newsletter2":
                                        inews_2 = icol; break;
                                case "newsletter3":
                                        inews_3 = icol; break;
                                case "newsletter4":
                                        inews_4 = icol; break;
                                case "customer1":
                                        icustomer_1 = icol; break;
                                case "customer2":
                                        icustomer_2 = icol; break;
                                case "entrykey":
                                        ientrykey = icol; break;
                    case "projectname":
                        iprojectname = icol; break;
                    case "email":
                        iemail = icol; break;
                }
            }
            ///////////////////////////////////////////

            bool sw = false;
            // The background alternates per data row: the first row gets 238,238,238, the second
            // 221,221,221, and so on. In this report, both bands of one record share that record's
            // shade.
            for(int irow=0; irow<ds.Tables[0].Rows.Count; irow++)
            {
                if(sw)
                {
                    d1.setBackground(Color.FromArgb(221,221,221));
                    d2.setBackground(Color.FromArgb(221,221,221));
                }
                else
                {
                    d1.setBackground(Color.FromArgb(238,238,238));
                    d2.setBackground(Color.FromArgb(238,238,238));
                }
                sw = !sw;
                 
                // The same two area objects are reused for every row. Each field is overwritten,
                // then printed. Fields are split between d1 and d2 according to which band holds
                // the matching item in the template.
                d1.getItemByName("TCompanyName").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icompanyname).ToString());
                d2.getItemByName("TLastName").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ilastname).ToString());
                d1.getItemByName("TFirstName").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ifirstname).ToString());
                d1.getItemByName("TSalutation").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(isalutation).ToString());
                d1.getItemByName("TAcademicTitle").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iacademictitle).ToString());
                d2.getItemByName("TJobTitle").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ijobtitle).ToString());
                d1.getItemByName("TStreetAddress1").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(istreetaddress1).ToString());
                d2.getItemByName("TStreetAddress2").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(istreetaddress2).ToString());
                d1.getItemByName("TZIP").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(izip).ToString());
                d2.getItemByName("TCity").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icity).ToString());
                d1.getItemByName("TState").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(istate).ToString());
                d2.getItemByName("TCountry").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icountry).ToString());
                d1.getItemByName("TPhone1").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iphone1).ToString());
                d2.getItemByName("TPhone2").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iphone2).ToString());
                d2.getItemByName("TLanguage").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ilanguage).ToString());
                d2.getItemByName("TWebAddress").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iwebaddress).ToString());
                d1.getItemByName("TNewsletter1").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(inews_1).ToString());
                d2.getItemByName("TNewsletter2").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(inews_2).ToString());
                d1.getItemByName("TNewsletter3").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(inews_3).ToString());
                d2.getItemByName("TNewsletter4").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(inews_4).ToString());
                d1.getItemByName("TCustomername1").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icustomer_1).ToString());
                d2.getItemByName("TCustomername2").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icustomer_2).ToString());
                d2.getItemByName("TProjectname").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iprojectname).ToString());
                d1.getItemByName("TEmail").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iemail).ToString());
                d1.getItemByName("TEntryKey").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ientrykey).ToString());
                // d1 is printed before d2, so on the page each record shows its Detail_1 band
                // followed by its Detail_2 band.
                report.printArea(d1);
                report.printArea(d2);
                

            }
            return report;	
        }
        /// <summary>
        /// Fills the template shared by the two report names that map to ReportLoLicsLicVerChk.rep.
        /// It prints one Detail band per row, with the same caption, column-lookup and
        /// alternating-shade steps as the other report methods.
        /// </summary>
        private Report ReportLoLicsLicVerChk(Report report, DataSet ds, bool bLockedLicences)
        {
            LPWebFrontend.LogDebug("GenReport.ReportLoLicsLicVerChk called");
            RArea header = report.getAreaByName("Header");
            RArea detail = report.getAreaByName("Detail");
            RArea reportheader = report.getAreaByName("ReportHeader");
            this.lpwebfrontend.SetReportFilter(reportheader);

            header.getItemByName("FCustomername").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,38));
            header.getItemByName("FKeytype").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,37));
            header.getItemByName("FModuleID").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,46));
            header.getItemByName("FTries").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,70));
            header.getItemByName("FMaxTries").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,36));
            header.getItemByName("FLicenceID").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,44));
            header.getItemByName("FTheKey").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,39));
            header.getItemByName("FEmail").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,45));
            header.getItemByName("FProjectname").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,85));
            header.getItemByName("FRequestTime").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,100));
            header.getItemByName("FVar").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,68));
            report.prepare();

            ///////////////////////////////////////////////////////////////////////////////
            // find columns
            int icustomername = 0; int ikeytype = 0; int imoduleid = 0; int itries = 0; 
            int imaxtries = 0; int ilicenceid = 0; int ithekey = 0; int iemail = 0; int iprojectname = 0; 
            int irequesttime = 0; int irequesttype = 0; int iresult = 0;

            for(int icol=0;icol<ds.Tables[0].Columns.Count;icol++)
            {
                // Unlike in the address-list and activation reports, captions here are matched
                // exactly, case included. Prefixed names such as "tblWASRequest_ModuleID" only
                // match when the DataSet carries those exact captions.
                switch(ds.Tables[0].Columns[icol].Caption)
                {
                case "Customername":
                    icustomername = icol; break;
                case "Keytype":
                    ikeytype = icol; break;
                case "tblWASRequest_ModuleID":
                    imoduleid = icol; break;
                case "Tries":
                    itries = icol; break;
                case "MaxTries":
                    imaxtries = icol; break;
                case "LicenceID":
                    ilicenceid = icol; break;
                case "TheKey":
                    ithekey = icol; break;
                case "tblWASRequest_eMail":
                    iemail = icol; break;
                case "tblWASRequest_Projectname":
                    iprojectname = icol; break;
                case "RequestTime":
                    irequesttime = icol; break;
                case "Requesttype":
                    irequesttype = icol; break;
                case "tblHistory_Result":
                    iresult = icol; break;
                }
            }
            ///////////////////////////////////////////

            // print lines...
            bool sw = false;
            for(int irow=0;irow<ds.Tables[0].Rows.Count;irow++)
            {
                if(sw)
                    detail.setBackground(Color.FromArgb(221,221,221));
                else
                    detail.setBackground(Color.FromArgb(238,238,238));
                sw = !sw;
                detail.getItemByName("TCustomername").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icustomername).ToString());
                detail.getItemByName("TKeytype").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ikeytype).ToString());
                detail.getItemByName("TModuleID").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(imoduleid).ToString());
                detail.getItemByName("TTries").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(itries).ToString());
                detail.getItemByName("TMaxTries").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(imaxtries).ToString());
                detail.getItemByName("TLicenceID").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ilicenceid).ToString());
                detail.getItemByName("TTheKey").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ithekey).ToString());
                detail.getItemByName("TEmail").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iemail).ToString());
                detail.getItemByName("TProjectname").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iprojectname).ToString());
                detail.getItemByName("TRequestTime").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(irequesttime).ToString());
                // The column captioned "Requesttype" fills the item named TVar. Its header
                // caption, FVar, uses text 68.
                detail.getItemByName("TVar").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(irequesttype).ToString());
                report.printArea(detail);
                

            }
            return report;	
        }
        /// <summary>
        /// Fills the activations template used by three report names. It prints one Detail band per
        /// row.
        /// </summary>
        private Report ReportActivations(Report report, DataSet ds)
        {
            LPWebFrontend.LogDebug("GenReport.ReportActivations called");
            RArea header = report.getAreaByName("Header");
            RArea detail = report.getAreaByName("Detail");
            RArea reportheader = report.getAreaByName("ReportHeader");
            this.lpwebfrontend.SetReportFilter(reportheader);

            header.getItemByName("FProjectname").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 85));
            header.getItemByName("FModuleID").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 46));
            header.getItemByName("FKeytype").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 37));
            header.getItemByName("FTries").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 70));
            header.getItemByName("FMaxTries").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 36));
            header.getItemByName("FCheckLicenceDays").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 71));
            header.getItemByName("FEntrykey").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 39));
            header.getItemByName("FIsLocked").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 35));
            header.getItemByName("FRequestTime").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,100));
            header.getItemByName("FCreated").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,89));
            report.prepare();

            ///////////////////////////////////////////////////////////////////////////////
            // find columns
            int iprojectname = 0; int imoduleid = 0; int ikeytype = 0; int itries = 0; 
            int imaxtries = 0; int iislocked = 0; int ientrykey = 0; int ichecklicdays = 0; int ireqtime = 0; 
            int icreated = 0;

            for(int icol=0;icol<ds.Tables[0].Columns.Count;icol++)
            {
                // Captions here are lowercased before matching, as in the address list, so
                // matching does not depend on case.
                switch(ds.Tables[0].Columns[icol].Caption.ToLower())
                {
                    case "projectname":
                        iprojectname = icol; break;
                    case "moduleid":
                        imoduleid = icol; break;
                    case "keytype":
                        ikeytype = icol; break;
                    case "tries":
                        itries = icol; break;
                    case "maxtries":
                        imaxtries = icol; break;
                    case "islocked":
                        iislocked = icol; break;
                    case "entrykey":
                        ientrykey = icol; break;
                    case "checklicencedays":
                        ichecklicdays = icol; break;
                    // The column captioned "MaxRequestTime" is the value that fills TRequestTime.
                    case "maxrequesttime":
                        ireqtime = icol; break;
                    case "created":
                        icreated = icol; break;
                }
            }
            ///////////////////////////////////////////

            // print lines...
            bool sw = false;
            for(int irow=0;irow<ds.Tables[0].Rows.Count;irow++)
            {
                if(sw)
                    detail.setBackground(Color.FromArgb(221,221,221));
                else
                    detail.setBackground(Color.FromArgb(238,238,238));
                sw = !sw;
                detail.getItemByName("TProjectname").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iprojectname).ToString());
                detail.getItemByName("TKeytype").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ikeytype).ToString());
                detail.getItemByName("TModuleID").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(imoduleid).ToString());
                detail.getItemByName("TTries").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(itries).ToString());
                detail.getItemByName("TMaxTries").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(imaxtries).ToString());
                detail.getItemByName("TIsLocked").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iislocked).ToString());
                detail.getItemByName("TEntrykey").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ientrykey).ToString());
                detail.getItemByName("TCheckLicenceDays").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ichecklicdays).ToString());
                detail.getItemByName("TRequestTime").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ireqtime).ToString());
                detail.getItemByName("TCreated").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icreated).ToString());
                report.printArea(detail);


            }
            return report;	
        }
        /// <summary>
        /// Fills the requests template, one Detail band per row. The result column comes from the
        /// "tblHistory_Result" caption.
        /// </summary>
        private Report ReportRequests(Report report, DataSet ds)
        {
            LPWebFrontend.LogDebug("GenReport.ReportRequests called");
            RArea header = report.getAreaByName("Header");
            RArea detail = report.getAreaByName("Detail");
            RArea reportheader = report.getAreaByName("ReportHeader");
            this.lpwebfrontend.SetReportFilter(reportheader);
            header.getItemByName("FCustomername").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,38));
            header.getItemByName("FKeytype").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,37));
            header.getItemByName("FModuleID").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,46));
            header.getItemByName("FIsLocked").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,35));
            header.getItemByName("FTries").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,70));
            header.getItemByName("FMaxTries").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,36));
            header.getItemByName("FLicenceID").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,44));
            header.getItemByName("FTheKey").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,39));
            header.getItemByName("FEmail").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,45));
            header.getItemByName("FProjectname").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,85));
            header.getItemByName("FRequestTime").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,100));
            header.getItemByName("FRequesttype").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,68));
            // The result caption is built from two text IDs, 108 and 69, joined by a space.
            header.getItemByName("FHResult").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,108) + " " + LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,69));
            report.prepare();

            ///////////////////////////////////////////////////////////////////////////////
            // find columns
            int icustomername = 0; int ikeytype = 0; int imoduleid = 0; int iislocked = 0; int itries = 0; 
            int imaxtries = 0; int ilicenceid = 0; int ithekey = 0; int iemail = 0; int iprojectname = 0; 
            int irequesttime = 0; int irequesttype = 0; int irresult = 0; int iresult = 0;

            for(int icol=0;icol<ds.Tables[0].Columns.Count;icol++)
            {
                // Captions are matched exactly, case included, as in ReportLoLicsLicVerChk and
                // ReportSuccErrMoved.
                switch(ds.Tables[0].Columns[icol].Caption)
                {
                case "Customername":
                    icustomername = icol; break;
                case "Keytype":
                    ikeytype = icol; break;
                case "tblWASRequest_ModuleID":
                    imoduleid = icol; break;
                case "IsLocked":
                    iislocked = icol; break;
                case "Tries":
                    itries = icol; break;
                case "MaxTries":
                    imaxtries = icol; break;
                case "LicenceID":
                    ilicenceid = icol; break;
                case "TheKey":
                    ithekey = icol; break;
                case "tblWASRequest_eMail":
                    iemail = icol; break;
                case "tblWASRequest_Projectname":
                    iprojectname = icol; break;
                case "RequestTime":
                    irequesttime = icol; break;
                case "Requesttype":
                    irequesttype = icol; break;
                case "tblWASRequest_Result":
                    irresult = icol; break;
                case "tblHistory_Result":
                    iresult = icol; break;
                }
            }
            ///////////////////////////////////////////

            // print lines...
            bool sw = false;
            for(int irow=0;irow<ds.Tables[0].Rows.Count;irow++)
            {
                if(sw)
                    detail.setBackground(Color.FromArgb(221,221,221));
                else
                    detail.setBackground(Color.FromArgb(238,238,238));
                sw = !sw;
                detail.getItemByName("TCustomername").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icustomername).ToString());
                detail.getItemByName("TKeytype").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ikeytype).ToString());
                detail.getItemByName("TModuleID").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(imoduleid).ToString());
                detail.getItemByName("TIsLocked").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iislocked).ToString());
                detail.getItemByName("TTries").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(itries).ToString());
                detail.getItemByName("TMaxTries").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(imaxtries).ToString());
                detail.getItemByName("TLicenceID").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ilicenceid).ToString());
                detail.getItemByName("TTheKey").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ithekey).ToString());
                detail.getItemByName("TEmail").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iemail).ToString());
                detail.getItemByName("TProjectname").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iprojectname).ToString());
                detail.getItemByName("TRequestTime").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(irequesttime).ToString());
                detail.getItemByName("TRequesttype").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(irequesttype).ToString());
                // THResult is filled from the column captioned "tblHistory_Result".
                detail.getItemByName("THResult").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iresult).ToString());
                report.printArea(detail);


            }
            return report;	
        }
        /// <summary>
        /// Fills the template shared by the five report names that map to ReportSuccErrMoved.rep,
        /// one Detail band per row. This is the one report method that prints both result columns:
        /// TRResult from "tblWASRequest_Result" and THResult from "tblHistory_Result".
        /// </summary>
        private Report ReportSuccErrMoved(Report report, DataSet ds)
        {
            LPWebFrontend.LogDebug("GenReport.ReportSuccErrMoved called");
            RArea header = report.getAreaByName("Header");
            RArea detail = report.getAreaByName("Detail");
            RArea reportheader = report.getAreaByName("ReportHeader");
            this.lpwebfrontend.SetReportFilter(reportheader);
            header.getItemByName("FCustomername").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,38));
            header.getItemByName("FKeytype").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,37));
            header.getItemByName("FModuleID").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,46));
            header.getItemByName("FTries").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,70));
            header.getItemByName("FMaxTries").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,36));
            header.getItemByName("FLicenceID").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,44));
            header.getItemByName("FTheKey").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,39));
            header.getItemByName("FEmail").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,45));
            header.getItemByName("FProjectname").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,85));
            header.getItemByName("FRequestTime").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,100));
            header.getItemByName("FRequesttype").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,68));
            // The two result captions share the second text ID, 69, and differ only in their first
            // part: 238 for the request result and 108 for the history result.
            header.getItemByName("FRResult").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,238) + " " + LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,69));
            header.getItemByName("FHResult").setruntimeValue(LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,108) + " " + LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,69));
            report.prepare();

            ///////////////////////////////////////////////////////////////////////////////
            // find columns
            int icustomername = 0; int ikeytype = 0; int imoduleid = 0; int itries = 0; 
            int imaxtries = 0; int ilicenceid = 0; int ithekey = 0; int iemail = 0; int iprojectname = 0; 
            int irequesttime = 0; int irequesttype = 0; int iresult = 0; int ihresult = 0;

            // Captions are matched exactly, case included. Any of the thirteen captions not found
            // leaves its field reading column 0.
            for(int icol=0;icol<ds.Tables[0].Columns.Count;icol++)
            {
                switch(ds.Tables[0].Columns[icol].Caption)
                {
                case "Customername":
                    icustomername = icol; break;
                case "Keytype":
                    ikeytype = icol; break;
                case "tblWASRequest_ModuleID":
                    imoduleid = icol; break;
                case "Tries":
                    itries = icol; break;
                case "MaxTries":
                    imaxtries = icol; break;
                case "LicenceID":
                    ilicenceid = icol; break;
                case "TheKey":
                    ithekey = icol; break;
                case "tblWASRequest_eMail":
                    iemail = icol; break;
                case "tblWASRequest_Projectname":
                    iprojectname = icol; break;
                case "RequestTime":
                    irequesttime = icol; break;
                case "Requesttype":
                    irequesttype = icol; break;
                case "tblWASRequest_Result":
                    iresult = icol; break;
                case "tblHistory_Result":
                    ihresult = icol; break;
                }
            }
            ///////////////////////////////////////////

            // print lines...
            bool sw = false;
            for(int irow=0;irow<ds.Tables[0].Rows.Count;irow++)
            {
                if(sw)
                    detail.setBackground(Color.FromArgb(221,221,221));
                else
                    detail.setBackground(Color.FromArgb(238,238,238));
                sw = !sw;
                detail.getItemByName("TCustomername").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(icustomername).ToString());
                detail.getItemByName("TKeytype").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ikeytype).ToString());
                detail.getItemByName("TModuleID").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(imoduleid).ToString());
                detail.getItemByName("TTries").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(itries).ToString());
                detail.getItemByName("TMaxTries").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(imaxtries).ToString());
                detail.getItemByName("TLicenceID").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ilicenceid).ToString());
                detail.getItemByName("TTheKey").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ithekey).ToString());
                detail.getItemByName("TEmail").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iemail).ToString());
                detail.getItemByName("TProjectname").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iprojectname).ToString());
                detail.getItemByName("TRequestTime").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(irequesttime).ToString());
                detail.getItemByName("TRequesttype").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(irequesttype).ToString());
                // iresult and ihresult are filled from different source columns, so TRResult and
                // THResult can show different values for the same row.
                detail.getItemByName("TRResult").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(iresult).ToString());
                detail.getItemByName("THResult").setruntimeValue(ds.Tables[0].Rows[irow].ItemArray.GetValue(ihresult).ToString());
                report.printArea(detail);


            }
            return report;	
        }
        /// <summary>
        /// Sets the localized texts of the download button, the logout link and the navigation
        /// labels in the session language. It is called only on the first request, because the
        /// texts survive postbacks in view state.
        /// </summary>
        private void FillLabels()
        {			
            LPWebFrontend.LogDebug("GenReport.FillLabels called");
            this.BtnDownload.Value = 
                LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,133);
            this.LinkButtonLogout.Text = 
                LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage,152);

            this.HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 285);
            // The help link target is a constant and does not depend on the session language,
            // while the link text is localized.
            this.HyperLinkHelp.NavigateUrl = "http://help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";

            this.HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 26);
            this.HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 28);
            this.HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(this.lpwebfrontend.sLanguage, 33);
        }
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so Page_Load is already attached to Load
        /// before the page lifecycle continues.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
