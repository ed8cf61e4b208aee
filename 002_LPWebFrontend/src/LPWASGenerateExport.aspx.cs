/*
 * Serves a page from which the signed-in user builds a CSV export and then downloads it. On first
 * load, Page_Load saves the "type" query value on the session-held LPWebFrontend object. It then
 * shows either the view menu row or the report menu row and fills the page text in the user's
 * language. Client script then calls DoExport through Ajax. DoExport runs ExportReport, which
 * writes one CSV per user under the configured export path and returns the relative link. Report
 * exports reuse the cached dsReport, while other exports run the stored SQL for the current grid
 * and keep only the listed columns.
 */
namespace LPWebFrontend
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;	
	using System.Web.UI.HtmlControls;	
	using System.Data;
	using System.Data.SqlClient;
	using Ajax;
	using LpWeb;

	public class LPWASGenerateExport : System.Web.UI.Page
	{	
		/// references to html elements in this form
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		protected System.Web.UI.WebControls.Label LabelError;		
		protected System.Web.UI.WebControls.TextBox TextBoxPath;
		protected System.Web.UI.WebControls.TextBox TextBoxTmp;
		protected System.Web.UI.WebControls.TextBox TextBoxStyle;		
		protected System.Web.UI.WebControls.Label HyperLinkReportsView;
		protected System.Web.UI.WebControls.Label HyperLinkViewAndModifyView;
		protected System.Web.UI.WebControls.Label HyperLinkToolsView;
		protected System.Web.UI.WebControls.Label HyperLinkReportsReport;
		protected System.Web.UI.WebControls.Label HyperLinkViewAndModifyReport;
		protected System.Web.UI.WebControls.Label HyperLinkToolsReport;	
		protected System.Web.UI.HtmlControls.HtmlTableRow TRView;
		protected System.Web.UI.HtmlControls.HtmlTableRow TRReport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;	
		protected System.Web.UI.WebControls.Image ImageProgressbar;
		protected System.Web.UI.HtmlControls.HtmlInputButton BtnDownload;

		/// <summary>
		/// Shared session object holding language, export type, SQL and error text; DoExport loads
		/// it again itself instead of relying on Page_Load.
		/// </summary>
		private LPWebFrontend lpwebfrontend;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Register this type for automatic javascript callback handling
			Utility.RegisterTypeForAjax(typeof(LPWASGenerateExport));

			lpwebfrontend = (LPWebFrontend) Session["LPWebFrontend"];
				
			//check if Session exists
			try
			{
				if (Session["Username"].ToString() == "")
				{
					// Server.Transfer ends the request by throwing ThreadAbortException, so that
					// exception is rethrown; otherwise catch (Exception) would take it and
					// transfer a second time. A missing Username makes ToString throw, which also
					// leads to the login page.
					Server.Transfer("Login.aspx?timeout=true");
				}
				
			}
			catch (System.Threading.ThreadAbortException) { throw; }
			catch (Exception)
			{
				Server.Transfer("Login.aspx?timeout=true");
			}
			LPWebFrontend.LogPaging("LPWASGenerateExport.aspx");
			if (!IsPostBack)
			{
				// Any value other than "view", including a missing parameter, shows the report
				// row, but ExportReport takes its report branch only for exactly "report".
				lpwebfrontend.sExportType = Request.Params["type"];


				//check Url type
				if (lpwebfrontend.sExportType == "view")
				{
					TRView.Visible = true;
					TRReport.Visible = false;
				}
				else
				{
					TRView.Visible = false;
					TRReport.Visible = true;
				}
			// Runs only on the first request; on postbacks the label texts come back from view
			// state.
			FillLabels();
		}
	}
		
		/**
		 *  Export Report to csv-file
		 */
		private string ExportReport()
		{
			// Stays empty on any failure, so DoExport then returns "#" followed by the error text.
			string tLink = "";
			LPWebFrontend.LogDebug("GenExport.ExportReport called");
			try
			{				
				string sConStr = System.Configuration.ConfigurationSettings.AppSettings["db"];				
				string sSQL = "";

				string exportpathLinkpart = "", exportpath = "", exportpathAbosolutep = "";
				exportpathLinkpart = "export/";
				
				exportpath = System.Configuration.ConfigurationSettings.AppSettings["exportpath"];
				// Makes sure the folder ends in a backslash, e.g. "C:\exp" becomes "C:\exp\",
				// before file names are appended.
				string exportpathLastChar = exportpath[exportpath.Length-1] + "" ;
				if (exportpathLastChar != "\\")
					exportpath =  exportpath + "\\";

				// The report branch exports the already loaded dsReport without querying the
				// database and without formatDataSet.
				if (lpwebfrontend.sExportType == "report")
				{
					// The file is named per user, e.g. user "u1" gives link
					// "export/Reportexport_u1.csv"; each new export of the same kind replaces that
					// user's earlier file.
					exportpathLinkpart =  exportpathLinkpart + "Reportexport_" + Session["Username"].ToString() + ".csv";
					exportpathAbosolutep = exportpath + "Reportexport_" + Session["Username"].ToString() + ".csv";

					// ### Modify Dataset for Export ### 
					lpwebfrontend.Export(lpwebfrontend.GetUpdatedDataSet(lpwebfrontend.dsReport, Server.MapPath("../pagecontent/WelnoRioModifyData.xml")), exportpathAbosolutep);
					tLink = exportpathLinkpart;					
				}
				else
				{
					// If sShowGrid is neither "activation" nor "request", sSQL stays empty, the
					// fill below fails and the catch reports it.
					if (lpwebfrontend.sShowGrid == "activation")
					{
						sSQL = lpwebfrontend.IntegrateSearchInSQL(lpwebfrontend.sSQLActivation, lpwebfrontend.sSearchCondition);
						exportpathLinkpart =  exportpathLinkpart + "Activationexport_" + Session["Username"].ToString() + ".csv";
						exportpathAbosolutep = exportpath + "Activationexport_" + Session["Username"].ToString() + ".csv";
					}
					else if (lpwebfrontend.sShowGrid == "request")
					{
						sSQL = lpwebfrontend.IntegrateSearchInSQL(lpwebfrontend.sSQLRequest, lpwebfrontend.sSearchCondition);
						exportpathLinkpart =  exportpathLinkpart + "Requestexport_" + Session["Username"].ToString() + ".csv";
						exportpathAbosolutep = exportpath + "Requestexport_" + Session["Username"].ToString() + ".csv";
					}
					
					SqlConnection myConnection = new SqlConnection(sConStr);
					SqlDataAdapter myDataAdapter = new SqlDataAdapter(sSQL, myConnection);
					DataSet ds = new DataSet();
					// Fill opens and closes the connection itself when it is not already open.
					myDataAdapter.Fill(ds);
		
					// ### Rearange sequence of Columns shown to user and Columns to export ### 
					ds = formatDataSet(ds, lpwebfrontend.sShowGrid);

					// ### Modify Dataset for Export ### 
					lpwebfrontend.Export(lpwebfrontend.GetUpdatedDataSet(ds, Server.MapPath("../pagecontent/WelnoRioModifyData.xml")), exportpathAbosolutep);
			
					tLink = exportpathLinkpart;					
				}
							
			}
			catch (Exception ex)
			{
				LPWebFrontend.LogError("Error in ExportReport: ", ex);
				// Text 66 from the language file, then the exception message; DoExport appends
				// this after the "#".
				lpwebfrontend.ErrorString = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,66) + "\r\n" + ex.Message;
			}
			return tLink;
		}
		
		/**
		 *  Rearange sequence of Columns shown to user and Columns to export
		 */
		private DataSet formatDataSet(DataSet ds, string sType)
		{
			LPWebFrontend.LogDebug("GenExport.formatDataSet called");
			DataSet tempDs = new DataSet();
			bool bUse = false;

			// Only the first table is copied, so all column removal works on the copy and the
			// caller's DataSet keeps its columns.
			tempDs.Tables.Add(ds.Tables[0].Copy());

			// Walks from the last column down so RemoveAt never shifts a column that is still to
			// be checked, keeping index i valid in both the source table and the copy.
			for(int i=ds.Tables[0].Columns.Count-1;i>=0;i--)
			{
				// IndexOf is a substring test on the show-list string, so a caption such as "Date"
				// is kept when the list contains only "StartDate". A type matching none of the
				// branches leaves bUse false, and then every column is removed.
				if (sType == "report")
					bUse = (lpwebfrontend.sShowReports.IndexOf(ds.Tables[0].Columns[i].Caption) == -1)?false:true;
				else if (sType == "activation")
					bUse = (lpwebfrontend.sShowActivations.IndexOf(ds.Tables[0].Columns[i].Caption) == -1)?false:true;
				else if (sType == "request")
					bUse = (lpwebfrontend.sShowRequests.IndexOf(ds.Tables[0].Columns[i].Caption) == -1)?false:true;
				
				if (!(bUse))
					tempDs.Tables[0].Columns.RemoveAt(i);			
			}
			return tempDs;
		}
		
		/**
		 *  Prepare SearchCondition for starting SQL-Statement
		 */
		private void prepareSearchCondition()
		{

			LPWebFrontend.LogDebug("GenExport.prepareSearchCondition called");
			switch(lpwebfrontend.sSearchCondition)
			{
				case "":
					lpwebfrontend.sSearchCondition = lpwebfrontend.sSearchCondition + " WHERE ";
					break;
				default:
					if ((lpwebfrontend.sSearchCondition.Substring(lpwebfrontend.sSearchCondition.Length-4,4) != "AND ") && (lpwebfrontend.sSearchCondition.Substring(lpwebfrontend.sSearchCondition.Length-6,6) != "WHERE "))
						lpwebfrontend.sSearchCondition = lpwebfrontend.sSearchCondition + " AND ";
					break;
							
			}	
		}
		
		/// <summary>
		/// The ajax callback method to generate the CSV file
		/// </summary>																
		[AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
		public string DoExport()
		{

			// Returns "link#error"; a successful request export for "u1" gives
			// "export/Requestexport_u1.csv#" followed by whatever ErrorString the session object
			// currently holds.
			lpwebfrontend = (LPWebFrontend) Session["LPWebFrontend"];


			//export to csv
			return ExportReport() + "#" + lpwebfrontend.ErrorString;			
		}
		
		/**
		 * Fill the labels on the HTML-Page with content of Language-Textfile
		 */
		private void FillLabels()
		{			
			// Every text is looked up by numeric ID in lpwebfrontend.sLanguage, so Page_Load must
			// have loaded lpwebfrontend first.
			LPWebFrontend.LogDebug("GenExport.FillLabels called");
			// top
			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,152);
			HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,285);
			HyperLinkHelp.NavigateUrl = "http://docs.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			
			// menu
			HyperLinkViewAndModifyReport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,26);
			HyperLinkToolsReport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,28);
			HyperLinkReportsReport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,33);

			HyperLinkViewAndModifyView.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,26);
			HyperLinkToolsView.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,28);
			HyperLinkReportsView.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,33);

			// main
			BtnDownload.Value = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,57);
			
			// Both values are written into text boxes that are rendered with the page, including
			// the export type saved in Page_Load.
			TextBoxTmp.Text = "first";
			TextBoxStyle.Text = lpwebfrontend.sExportType;
		}		

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			
			InitializeComponent();
			// Attaching Load before base.OnInit makes sure Page_Load runs for this page.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
