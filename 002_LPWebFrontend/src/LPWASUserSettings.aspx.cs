/*
 * Edits one user's grid row count, grid font size and date format; the user being edited is kept
 * in the session object as user4settings. On the first request Page_Load picks that user. Normally
 * it is the logged-in user; for an administrator opening the page with action=manage it is the
 * user whose ID is in sSelectedIDUser, and a dropdown lets the administrator switch users.
 * FillControls loads the chosen user's values into the form, and Save parses them and writes them
 * back through users.UpdateUserSettings. Postbacks rely on user4settings staying in session,
 * because Page_Load sets it only on the first request.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using HTTPCommunikation;
using WelnoRio;
using LpWeb;
using log4net;

namespace LPWebFrontend
{
	/// <summary>
	/// Summary description for UserSettings.
	/// </summary>
	public class LPWASUserSettings : System.Web.UI.Page
	{
		/// <summary>
		/// Controls bound by ID to the page markup; their field names must match the markup IDs.
		/// </summary>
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
		protected System.Web.UI.WebControls.Label LabelReqInfo;
		protected System.Web.UI.WebControls.Label LabelGridFontSize;
		protected System.Web.UI.WebControls.DropDownList DropDownListGridFontSize;
		protected System.Web.UI.WebControls.Label LabelDateFormat;
		protected System.Web.UI.WebControls.DropDownList DropDownListDateFormat;
		protected System.Web.UI.WebControls.Label LabelGridItemsCount;
		protected System.Web.UI.WebControls.TextBox TextBoxGridItemsCount;
		protected System.Web.UI.WebControls.Button ButtonSave;
		protected System.Web.UI.WebControls.Button ButtonCancel;
		protected System.Web.UI.WebControls.Label LabelHelpFontSize;
		protected System.Web.UI.WebControls.Label LabelHelpDateFormat;
		protected System.Web.UI.WebControls.Label LabelHelpGridItemsCount;
		protected System.Web.UI.WebControls.Label LabelHelpDataAmount;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.Label LabelInformation;
		protected System.Web.UI.WebControls.Label LabelHeader;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
		protected System.Web.UI.WebControls.Label LabelInfo;
		protected System.Web.UI.WebControls.DropDownList DropDownListUsers;
		protected System.Web.UI.WebControls.Label LabelUser;
		protected System.Web.UI.WebControls.Label LabelUsername;
		protected System.Web.UI.WebControls.Label LabelUsernameMenu;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDGImport;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManReq;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManAct;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRestartService;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManUsrs;

		/// <summary>
		/// Session-held application object, reassigned at the start of every request by Page_Load,
		/// which runs before the postback event handlers that use it.
		/// </summary>
		private LPWebFrontend lpwebfrontend = null;

		/// <summary>
		/// Both message labels are reset first, because Save treats a visible LabelError as its
		/// signal that parsing failed in this request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			lpwebfrontend =  ((LPWebFrontend)Session["LPWebFrontend"]);

			LabelError.Visible = false; LabelError.Text = "";
			LabelInfo.Visible = false; LabelInfo.Text = "";

			try
			{
				if (Session["Username"].ToString() == "")
					Server.Transfer("Login.aspx?timeout=true");
				else
					LabelUsernameMenu.Text = Session["Username"].ToString();
			}
			catch (System.Threading.ThreadAbortException) { throw; }
			catch (Exception)
			{
				// Server.Transfer throws ThreadAbortException to end the request; the catch above
				// rethrows it, so a transfer from the try block is neither caught nor repeated.
				Server.Transfer("Login.aspx?timeout=true");
			}
			LPWebFrontend.LogPaging("LPWASUserSettings.aspx");

			// Menu links are hidden by rights on every request, postbacks included.
			if (!lpwebfrontend.userloggedin.CanTools)
			{
				HyperLinkManuallyActivation.Visible = false;
				HyperLinkManuallyRequest.Visible = false;

				TDManReq.Attributes["class"] = "";
				TDManAct.Attributes["class"] = "";
			}


			if (!lpwebfrontend.userloggedin.IsAdmininstrator)
			{
				HyperLinkManageUsers.Visible = false;
				HyperLinkImport.Visible = false;
				HyperLinkRestartService.Visible = false;

				TDImport.Attributes["class"] = "";
				TDManUsrs.Attributes["class"] = "";
			}

			if (!IsPostBack)
			{
				FillLabels();

				// Manage mode needs both the query flag and administrator rights. A
				// non-administrator who passes action=manage falls into the normal branch and
				// edits their own settings.
				if (Request.Params["action"] == "manage" && lpwebfrontend.userloggedin.IsAdmininstrator)
				{
					// The target is looked up by the ID string kept in session, parsed as a
					// base-10 integer.
					lpwebfrontend.user4settings = lpwebfrontend.users.GetByID(Convert.ToInt32(lpwebfrontend.sSelectedIDUser, 10));
					lpwebfrontend.ManageUser = true;

					// Carries manage mode onto the password and screen-customizing links. This
					// runs only on the first request, so postbacks do not append the query a
					// second time.
					HyperLinkChangePassword.NavigateUrl += "?action=manage";
					HyperLinkCustomizeViewAndModifyScreen.NavigateUrl += "?action=manage";
					DropDownListUsers.Visible = true;
				}
				else	// Normal
				{
					lpwebfrontend.user4settings = lpwebfrontend.userloggedin;
					lpwebfrontend.ManageUser = false;
					DropDownListUsers.Visible = false;
				}

				// Must run after user4settings is chosen, since it reads that user's values.
				FillControls();
			}
		}

		/// <summary>
		/// Parses the row count as a base-10 integer: "25" gives 25, while "abc" or a number
		/// outside the Int32 range throws and shows the wrong-type error instead. The update runs
		/// only while LabelError is still hidden, which holds because Page_Load hid it at the start
		/// of this request. The three values are then copied onto user4settings, and the result of
		/// UpdateUserSettings decides between the success and the failure message.
		/// </summary>
		private void Save()
		{
			int iRowCount = 0;

			try
			{
				iRowCount = Convert.ToInt32(TextBoxGridItemsCount.Text, 10);
			}
			catch (Exception ex)
			{
				LPWebFrontend.LogError("Error converting " + TextBoxGridItemsCount.Text + " to int32: ", ex);
				// The message is built from the wrong.type template with text 79, the same text
				// shown by LabelGridItemsCount, and text 61.
				LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 79), LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 61));
				LabelError.Visible = true;
			}

			if (!LabelError.Visible)
			{
				lpwebfrontend.user4settings.GridRowCount = iRowCount;
				lpwebfrontend.user4settings.GridFontSize = DropDownListGridFontSize.SelectedValue;
				lpwebfrontend.user4settings.DateFormat = DropDownListDateFormat.SelectedValue;
				if (lpwebfrontend.users.UpdateUserSettings(lpwebfrontend.user4settings))
				{
					LabelInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 281);
					LabelInfo.Visible = true;
				}
				else
				{
					LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 282);
					LabelError.Visible = true;
				}
			}
		}
		
		/// <summary>
		/// Fills all static texts in the session language on the first request only; the Save and
		/// Cancel captions get a space added on each side.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("UsrSets.FillLabels called");
			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 8);
			LabelToolHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			LabelVersion.Text = lpwebfrontend.Version;
			HyperLinkChangePassword.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 10);
			HyperLinkCustomizeViewAndModifyScreen.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 84);
			HyperLinkUserSettings.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkImport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 9);
			HyperLinkManageUsers.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
			HyperLinkManuallyRequest.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 257);
			HyperLinkManuallyActivation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 276);
			HyperLinkRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 298);

			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 152);
			HyperLinkHelp.Text =  LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);
			HyperLinkHelp.NavigateUrl = "http://help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);

			LabelHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 151);
			ButtonSave.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 72) + " ";
			ButtonCancel.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 34) + " ";
			LabelGridItemsCount.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 79);
			LabelGridFontSize.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 80);
			LabelDateFormat.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 81);
			LabelReqInfo.Text = " = " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 11);
		}

		/// <summary>
		/// Clears and rebuilds both dropdowns, so calling it again after a user switch adds no
		/// duplicates. Each date-format item shows today's date in its own pattern, without zero
		/// padding: on day 7 of month 4, the first item reads 4/7/ followed by the year. The stored
		/// value is the fixed pattern string, such as MM/DD/YYYY.
		/// </summary>
		private void FillControls()
		{
			LPWebFrontend.LogDebug("UsrSets.FillControls called");
			string sDay = System.DateTime.Now.Day.ToString();
			string sMonth = System.DateTime.Now.Month.ToString();
			string sYear = System.DateTime.Now.Year.ToString();

			ListItem listItem = new ListItem();

			DropDownListDateFormat.Items.Clear();
			listItem.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 183) + ": " + sMonth + "/" + sDay + "/" + sYear;
			listItem.Value = "MM/DD/YYYY";
			DropDownListDateFormat.Items.Add(listItem);

			// A new ListItem is created for each entry, so the entries already added keep their
			// own text and value.
			listItem = new ListItem();
			listItem.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 184) + ": " + sDay + "/" + sMonth + "/" + sYear;
			listItem.Value = "DD/MM/YYYY";
			DropDownListDateFormat.Items.Add(listItem);

			listItem = new ListItem();
			listItem.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 185) + ": " + sDay + "." + sMonth + "." + sYear;
			listItem.Value = "DD.MM.YYYY";
			DropDownListDateFormat.Items.Add(listItem);

			DropDownListGridFontSize.Items.Clear();
			// Font-size items use the same string as text and value, so the saved GridFontSize is
			// a string such as 10pt.
			DropDownListGridFontSize.Items.Add("8pt");
			DropDownListGridFontSize.Items.Add("10pt");
			DropDownListGridFontSize.Items.Add("12pt");
			DropDownListGridFontSize.Items.Add("14pt");
			DropDownListGridFontSize.Items.Add("16pt");

			// Setting SelectedValue to a value that is not in the list throws. The empty catches
			// then keep the default selection, so an unrecognized stored value shows the first
			// item.
			try { DropDownListDateFormat.SelectedValue = lpwebfrontend.user4settings.DateFormat; } catch (Exception) { }
			try { DropDownListGridFontSize.SelectedValue = lpwebfrontend.user4settings.GridFontSize; } catch (Exception) { }
			TextBoxGridItemsCount.Text = lpwebfrontend.user4settings.GridRowCount.ToString();

			// The user dropdown lists every username in collection order and selects the current
			// target, so it stays in step with user4settings after a switch.
			LabelUser.Text = ": " + lpwebfrontend.user4settings.Username;
			DropDownListUsers.Items.Clear();
			for (int i=0; i<lpwebfrontend.users.Count; i++)
				DropDownListUsers.Items.Add(lpwebfrontend.users.Get(i).Username);
			DropDownListUsers.SelectedValue = lpwebfrontend.user4settings.Username;
		}

		/// <summary>
		/// Save sets LabelInfo or LabelError itself and does not reload the form.
		/// </summary>
		private void ButtonSave_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("UsrSets.Save called");
			Save();
		}

		/// <summary>
		/// Leaves without saving by transferring to the tools page, which discards any edited form
		/// values.
		/// </summary>
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("UsrSets.Cancel called");
			Server.Transfer("LPWASTools.aspx");
		}

		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("UsrSets.Logout called");
			Session.Abandon();
			Server.Transfer("Login.aspx");
		}

		/// <summary>
		/// Switches the edited user, and does nothing for non-administrators. The new user's ID is
		/// stored in sSelectedIDUser, so a later first load with action=manage opens the same user.
		/// The form is then reloaded with that user's values.
		/// </summary>
		private void DropDownListUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("UsrSets.SelectedIndexChanged called");
			if (!lpwebfrontend.userloggedin.IsAdmininstrator)
				return;
			lpwebfrontend.user4settings = lpwebfrontend.users.GetByUsername(DropDownListUsers.SelectedValue);
			lpwebfrontend.sSelectedIDUser = lpwebfrontend.user4settings.IDUser.ToString();
			FillControls();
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
			this.DropDownListUsers.SelectedIndexChanged += new System.EventHandler(this.DropDownListUsers_SelectedIndexChanged);
			this.ButtonSave.Click += new System.EventHandler(this.ButtonSave_Click);
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
