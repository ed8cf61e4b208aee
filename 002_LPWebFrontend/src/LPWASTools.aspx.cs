/*
 * Renders the tools menu page, showing each tool link only when the session user has the rights
 * for it, and serves two extra actions. Page_Load reads the LPWebFrontend object from session and
 * sends users with no session username to the login page. It then applies the rights and, on the
 * first request, fills the localized texts and runs the log-file download for an administrator who
 * passes action=logfile. The download copies the server log to a fixed file and redirects to it; a
 * later postback carrying "cleanup" deletes that copy. XML4Link is callable from client script and
 * writes a per-user info-box XML file for a tool link, returning its relative path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using teldarex.Core.Classes.LpWizards.Eventlog;
using HTTPCommunikation;
using WelnoRio;
using LpWeb;
using log4net;

namespace LPWebFrontend
{
	/// <summary>
	/// Summary description for LPWASTools.
	/// </summary>
	public class LPWASTools : System.Web.UI.Page
	{
		/// <summary>
		/// Controls declared in the page markup; ASP.NET assigns each field to the control with the
		/// same ID, so renaming one means changing the markup too.
		/// </summary>
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
		protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
		protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
		protected System.Web.UI.WebControls.Label LabelError;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.Label LabelTools;
		protected System.Web.UI.WebControls.Label LabelToolHeader;
		protected System.Web.UI.WebControls.Image ImageTool;
		protected System.Web.UI.WebControls.HyperLink HyperLinkImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyRequest;
		protected System.Web.UI.WebControls.HyperLink HyperLinkChangePasswordDetail;
		protected System.Web.UI.WebControls.HyperLink HyperLinkCustomizeViewAndModifyScreenDetail;
		protected System.Web.UI.WebControls.HyperLink HyperLinkImportDetail;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManageUsersDetail;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyRequestDetail;
		protected System.Web.UI.WebControls.Label LabelChangePasswordDetail;
		protected System.Web.UI.WebControls.Label LabelCustomizeViewAndModifyScreenDetail;
		protected System.Web.UI.WebControls.Label LabelImportDetail;
		protected System.Web.UI.WebControls.Label LabelManageUsersDetail;
		protected System.Web.UI.WebControls.Label LabelManuallyRequestDetail;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivationDetail;
		protected System.Web.UI.WebControls.Label LabelManuallyActivationDetail;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettingsDetail;
		protected System.Web.UI.WebControls.Label LabelUserSettingsDetail;
		/// <summary>
		/// Table cells around tool links; Page_Load clears their class attribute when the links
		/// inside are hidden.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManReq;
		protected System.Web.UI.WebControls.Label LabelUsernameMenu;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManAct;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRestartService;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRestartServiceDetail;
		protected System.Web.UI.WebControls.Label LabelRestartService;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManageUsers;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDImport;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManUsrs;
		/// <summary>
		/// Read on postback; the value "cleanup" triggers deletion of the copied log file.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBoxAction;
		protected System.Web.UI.WebControls.HyperLink HyperLinkLogfileDetail;
		/// <summary>
		/// Session-held application object, null until Page_Load or XML4Link reads it from
		/// Session["LPWebFrontend"]; every helper here dereferences it, so it must be set first.
		/// </summary>
		private LPWebFrontend lpwebfrontend = null;

		/// <summary>
		/// Maps a tool key to a header text ID and a body text ID, looks both up in the session
		/// language and writes them as an HTML table inside an InfoBoxes XML document. The file
		/// lives under pagecontent/InfoBox in the application folder and is named after the user
		/// and the key: user "user1" and key "Import" give "pagecontent/InfoBox/user1_Import.xml".
		/// A write error propagates to the caller.
		/// </summary>
		private string CreateXML(string link)
		{
			LPWebFrontend.LogDebug("Tools.CreateXML called");
			string sXMLFile = "";
			string sXMLPath = "";
			int iHeader;
			int iText;
			
			switch (link)
			{
				case "UserSettings": // usersettings
					iHeader = 82;
					iText = 151;
					break;
				case "ManuallyRequests": // manually requests
					iHeader = 257;
					iText = 259;
					break;
				case "ManuallyActivation": // manually activation
					iHeader = 276;
					iText = 278;
					break;
				case "Import": // import
					iHeader = 9;
					iText = 263;
					break;
				case "ManageUsers": // manage users 
					iHeader = 221;
					iText = 270;
					break;
				// Keys other than these five write no file, and the caller gets an empty path.
				default:
					return("");
						
			}
			
			// Two forms of one location: sXMLFile becomes the physical disk path used for writing,
			// while sXMLPath stays relative so the browser can request it.
			sXMLFile = lpwebfrontend.ApplicationPath + "/pagecontent/InfoBox/";
			sXMLPath = "pagecontent/InfoBox/";

			sXMLFile = Server.MapPath(sXMLFile) + lpwebfrontend.userloggedin.Username + "_" + link + ".xml";
			sXMLPath = sXMLPath + lpwebfrontend.userloggedin.Username + "_" + link + ".xml";

			// Append is false, so an existing file is truncated and each call replaces the
			// previous info box for this user and key.
			StreamWriter s = new StreamWriter(sXMLFile, false);
			// The declaration is written without a line break, so it shares the first line with
			// the InfoBoxes root element.
			s.Write("<?xml version='1.0' encoding='utf-8' ?>");
			s.WriteLine("<InfoBoxes>");
			s.WriteLine("<InfoBox>");
			s.WriteLine("<table id='InfoBoxTable'>");
			s.WriteLine("<tbody>");
			s.WriteLine("<tr><td id='InfoBoxHeader'>" + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, iHeader) + "</td><td><img id='closex' src=''></td></tr>"); // header
			s.WriteLine("<tr><td colspan='2' id='InfoBoxDetail'>" + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, iText) + "</td></tr>"); // text
			s.WriteLine("<tr><td> </td></tr>");
			s.WriteLine("</tbody>");
			s.WriteLine("</table>");
			s.WriteLine("</InfoBox>");			
			s.WriteLine("</InfoBoxes>");
			s.Close();

			return(sXMLPath);
		}

		/// <summary>
		/// Copies logs\lpws.log to lpwslfdwn.txt in the application root, overwriting any earlier
		/// copy, then redirects the browser to that copy. When the log does not exist, nothing
		/// happens and the page renders normally. A failed copy is only logged and the redirect
		/// still runs. Response.Redirect ends the current response, so the code after the LogFile
		/// call in Page_Load does not run when a redirect happens.
		/// </summary>
		private void LogFile()
		{
			string logfile = Server.MapPath("logs") + @"\lpws.log";
			string downloadFile = Server.MapPath("") + @"\lpwslfdwn.txt";

			if (File.Exists(logfile))
			{
				try 
				{
					File.Copy(logfile, downloadFile, true);
				}
				catch (Exception ex)
				{
					LPWebFrontend.LogError("Tools: ", ex);
				}
				Response.ContentType = "download";
				Response.Redirect("lpwslfdwn.txt");
			}
		}

		/// <summary>
		/// Exposed to client script through the Ajax library, with read-write session access
		/// because the method reads Session. The call does not go through Page_Load, so the method
		/// sets lpwebfrontend itself before CreateXML uses it. Any exception, including a missing
		/// session object or a failed write, is logged and returned as an empty string, the same
		/// result as an unknown key.
		/// </summary>
		[Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
		public string XML4Link(string link)
		{
			try
			{
				lpwebfrontend =  ((LPWebFrontend)Session["LPWebFrontend"]);

				return CreateXML(link);
			}
			catch (Exception ex)
			{
				LPWebFrontend.LogError("Error while creating the xml file: ", ex);
				return("");
			}
		}

		/// <summary>
		/// Sets every menu, header and detail text from the language table for the session
		/// language. The detail links reuse the text IDs of their menu links, so both always read
		/// the same. It runs only on the first request, because label and link texts then persist
		/// in view state across postbacks.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("Tools.FillLabels called");
			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 8);
			LabelToolHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			LabelVersion.Text = lpwebfrontend.Version;
			LabelUserSettingsDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 265);
			LabelImportDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 266);
			LabelManageUsersDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 267);
			LabelManuallyRequestDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 269);
			LabelManuallyActivationDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 277);
			LabelRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 299);
			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 152);
			HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);
			HyperLinkHelp.NavigateUrl = "http://help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
			HyperLinkUserSettings.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkImport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 9);
			HyperLinkManageUsers.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
			HyperLinkManuallyRequest.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 257);
			HyperLinkManuallyActivation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 276);
			HyperLinkRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 298);
			HyperLinkUserSettingsDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkImportDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 9);
			HyperLinkManageUsersDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
			HyperLinkManuallyRequestDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 257);
			HyperLinkManuallyActivationDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 276);
			HyperLinkRestartServiceDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 298);
			HyperLinkLogfileDetail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 302);
		}
		/// <summary>
		/// The steps run in order: session object and login check, then visibility by rights, then
		/// texts or the log action. Visibility is recomputed on every request, postbacks included.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			lpwebfrontend =  ((LPWebFrontend)Session["LPWebFrontend"]);
			LabelError.Visible = false; LabelError.Text = "";

			try
			{
				// A missing Username entry makes ToString throw, and the general catch sends that
				// case to the same timeout transfer as an empty name.
				if (Session["Username"].ToString() == "")
					Server.Transfer("Login.aspx?timeout=true");
				else
					LabelUsernameMenu.Text = Session["Username"].ToString();
			}
			catch (System.Threading.ThreadAbortException) { throw; }
			catch (Exception)
			{
				// Server.Transfer ends the request by throwing ThreadAbortException; the catch
				// above rethrows it, so a transfer from the try block is neither swallowed nor
				// repeated here.
				Server.Transfer("Login.aspx?timeout=true");
			}

			LPWebFrontend.LogPaging("LPWASTools.aspx");

			// Shows the access error when another page sent the user here with access=denied, or
			// when a non-administrator asked for the log file; the download itself is gated again
			// before LogFile is called.
			if (Request.Params["access"] == "denied" || (Request.Params["action"] == "logfile" && !lpwebfrontend.userloggedin.IsAdmininstrator))
			{
				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 228);
				LabelError.Visible = true;
			}

			// Users without tool rights lose the manual activation and manual request links, and
			// clearing the cell class also drops the cell styling.
			if (!lpwebfrontend.userloggedin.CanTools)
			{
				HyperLinkManuallyActivation.Visible = false;
				HyperLinkManuallyActivationDetail.Visible = false;
				LabelManuallyActivationDetail.Visible = false;
				HyperLinkManuallyRequest.Visible = false;
				HyperLinkManuallyRequestDetail.Visible = false;
				LabelManuallyRequestDetail.Visible = false;

				TDManReq.Attributes["class"] = "";
				TDManAct.Attributes["class"] = "";
			}


			// Non-administrators lose the user management, import, service restart and log-file
			// links.
			if (!lpwebfrontend.userloggedin.IsAdmininstrator)
			{
				HyperLinkManageUsers.Visible = false;
				HyperLinkManageUsersDetail.Visible = false;
				LabelManageUsersDetail.Visible = false;
				HyperLinkImport.Visible = false;
				HyperLinkImportDetail.Visible = false;
				LabelImportDetail.Visible = false;
				HyperLinkRestartService.Visible = false;
				HyperLinkRestartServiceDetail.Visible = false;
				LabelRestartService.Visible = false;

				TDImport.Attributes["class"] = "";
				TDManUsrs.Attributes["class"] = "";

				HyperLinkLogfileDetail.Visible = false;
			}
					
			if (!IsPostBack)
			{
				// Only administrators get the download. Because LogFile redirects whenever the log
				// exists, FillLabels below runs only when it does not.
				if ((Request.Params["action"] != null) && (Request.Params["action"] == "logfile") && lpwebfrontend.userloggedin.IsAdmininstrator)
					LogFile();

				FillLabels();
			}
			else
			{
				// On postback the value "cleanup" deletes the log copy made by LogFile. The box is
				// cleared first so a later postback does not repeat the delete, and a failed
				// delete is only logged.
				if (TextBoxAction.Text == "cleanup")
				{
					TextBoxAction.Text = "";
					try
					{
						if (File.Exists(Server.MapPath("") + @"\lpwslfdwn.txt"))
							File.Delete(Server.MapPath("") + @"\lpwslfdwn.txt");
					}
					catch (Exception ex)
					{
						LPWebFrontend.LogError("Tools: ", ex);
					}
				}
			}
			// Registers the class with the Ajax library on every request, so the page's client
			// script can call XML4Link.
			Ajax.Utility.RegisterTypeForAjax(typeof(LPWASTools));
		}

		/// <summary>
		/// Abandon takes effect once the request ends, and the transfer ends it here while showing
		/// the login page.
		/// </summary>
		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("Tools.Logout called");
			Session.Abandon();
			Server.Transfer("Login.aspx");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	}
}
