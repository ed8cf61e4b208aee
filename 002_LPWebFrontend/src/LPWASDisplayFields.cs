using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace LPWebFrontend
{
	///<summary>
	/// WebForm for configuring the displayed fields of the asp pages.
	/// Two groups of fields can be selected: Order fields of Activation and Request page.
	/// These selections are saved, when the user clicks on the Save button.
	///</summary>
	public class LPWASDisplayFields : System.Web.UI.Page
	{
		// supporting controls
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
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyBookOut;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyRequest;
		protected System.Web.UI.WebControls.Image ImageTool;
		protected System.Web.UI.WebControls.Label LabelToolHeader;

		// controls
		protected System.Web.UI.WebControls.Label LabelInformation;
		protected System.Web.UI.WebControls.Label LabelCheckLicenceDays;
		protected System.Web.UI.WebControls.CheckBox CheckBoxCheckLicenceDays;
		protected System.Web.UI.WebControls.Label LabelExternalGroup;
		protected System.Web.UI.WebControls.CheckBox CheckBoxExternalGroup;
		protected System.Web.UI.WebControls.Label LabelIsLocked;
		protected System.Web.UI.WebControls.CheckBox CheckBoxIsLocked;
		protected System.Web.UI.WebControls.Label LabelMaxTries;
		protected System.Web.UI.WebControls.CheckBox CheckBoxMaxTries;
		protected System.Web.UI.WebControls.Label LabelEntrykey;
		protected System.Web.UI.WebControls.CheckBox CheckBoxEntrykey;
		protected System.Web.UI.WebControls.Label LabelExternalID;
		protected System.Web.UI.WebControls.CheckBox CheckBoxExternalID;
		protected System.Web.UI.WebControls.Label LabelKeytype;
		protected System.Web.UI.WebControls.CheckBox CheckBoxKeytype;
		protected System.Web.UI.WebControls.Label LabelTries;
		protected System.Web.UI.WebControls.CheckBox CheckBoxTries;
		protected System.Web.UI.WebControls.Button ButtonSave;
		protected System.Web.UI.WebControls.Button ButtonCancel;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.HyperLink HyperLinkCustomizeActivations;
		protected System.Web.UI.WebControls.HyperLink HyperLinkCustomizeRequests;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
		protected System.Web.UI.WebControls.Label LabelCustomername;
		protected System.Web.UI.WebControls.CheckBox CheckBoxCustomername;
		protected System.Web.UI.WebControls.Label LabelFileDate;
		protected System.Web.UI.WebControls.CheckBox CheckBoxFileDate;
		protected System.Web.UI.WebControls.Label LabelLicenceID;
		protected System.Web.UI.WebControls.CheckBox CheckBoxLicenceID;
		protected System.Web.UI.WebControls.Label LabelOEMname;
		protected System.Web.UI.WebControls.CheckBox CheckBoxOEMname;
		protected System.Web.UI.WebControls.Label LabelRequesttype;
		protected System.Web.UI.WebControls.CheckBox CheckBoxRequesttype;
		protected System.Web.UI.WebControls.Label LabeleMail;
		protected System.Web.UI.WebControls.CheckBox CheckBoxeMail;
		protected System.Web.UI.WebControls.Label LabelFileVersion;
		protected System.Web.UI.WebControls.CheckBox CheckBoxFileVersion;
		protected System.Web.UI.WebControls.Label LabelLPVersion;
		protected System.Web.UI.WebControls.CheckBox CheckBoxLPVersion;
		protected System.Web.UI.WebControls.Label LabelResult;
		protected System.Web.UI.WebControls.CheckBox CheckBoxrResult;
		protected System.Web.UI.WebControls.Label LabelTheKey;
		protected System.Web.UI.WebControls.CheckBox CheckBoxTheKey;
		protected System.Web.UI.WebControls.Label LabelIPAddress;
		protected System.Web.UI.WebControls.CheckBox CheckBoxIPAddress;
		protected System.Web.UI.WebControls.Label LabelRequestTime;
		protected System.Web.UI.WebControls.CheckBox CheckBoxRequestTime;
		protected System.Web.UI.WebControls.Label LabelRunNo;
		protected System.Web.UI.WebControls.CheckBox CheckBoxRunNo;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings2;
		protected System.Web.UI.WebControls.Label LabelProjectnameAct;
		protected System.Web.UI.WebControls.CheckBox CheckBoxProjectnameAct;
		protected System.Web.UI.WebControls.Label LabelModuleIDAct;
		protected System.Web.UI.WebControls.CheckBox CheckBoxModuleIDAct;
		protected System.Web.UI.WebControls.Label LabelProjectname;
		protected System.Web.UI.WebControls.CheckBox CheckBoxProjectname;
		protected System.Web.UI.WebControls.Label LabelModuleID;
		protected System.Web.UI.WebControls.CheckBox CheckBoxModuleID;
		protected System.Web.UI.WebControls.Label LabelHeaderAct;
		protected System.Web.UI.WebControls.Label LabelHeader;
		protected System.Web.UI.WebControls.Label LabelInfo;
		protected System.Web.UI.WebControls.DropDownList DropDownListUsers;
		protected System.Web.UI.WebControls.Label LabelUser;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDGImport;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManReq;
		protected System.Web.UI.WebControls.Label LabelUsernameMenu;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManAct;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRestartService;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManUsrs;
		
		private LPWebFrontend lpwebfrontend;

		///<summary>
		/// Loads the page and fills the formular control, when it is not a postback.
		///</summary>
		///<param name="sender">
		/// The object which called this event: in this case it is the page.
		///</param>
		///<param name="e">
		/// The event arguments, which are not used.
		///</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			lpwebfrontend = (LPWebFrontend) Session["LPWebFrontend"];

			// Messages are reset on every request, because label state would otherwise carry an
			// earlier save result into later postbacks.
			LabelError.Visible = false;
			LabelError.Text = "";
			LabelInfo.Visible = false;
			LabelInfo.Text = "";

			// check for valid session state
			try
			{
				// A missing Session["Username"] throws a NullReferenceException here, which the
				// catch turns into the same timeout redirect as an empty name.
				if(Session["Username"].ToString() == "")
					Server.Transfer("Login.aspx?timeout=true");
				else
					LabelUsernameMenu.Text = Session["Username"].ToString();
			}
			catch(System.Threading.ThreadAbortException) { throw; }
			catch(Exception)
			{
				Server.Transfer("Login.aspx?timeout=true");
			}
				LPWebFrontend.LogPaging("LPWASDisplayFields.aspx");

			// lpwebfrontend is only dereferenced after the session check, because an expired
			// session has already been transferred away.
			if(!lpwebfrontend.userloggedin.CanTools)
			{
				HyperLinkManuallyActivation.Visible = false;
				HyperLinkManuallyRequest.Visible = false;
				// The cell's class is cleared together with hiding the link, so the empty menu
				// cell is not styled as an entry.
				TDManReq.Attributes["class"]="";
				TDManAct.Attributes["class"]="";
			}

			if(!lpwebfrontend.userloggedin.IsAdmininstrator)
			{
				HyperLinkManageUsers.Visible = false;
				HyperLinkImport.Visible = false;
				HyperLinkRestartService.Visible = false;
				TDImport.Attributes["class"]="";
				TDManUsrs.Attributes["class"]="";
			}

			// Labels, combo and checkboxes are filled only on the first load. On postbacks they
			// come back from view state, so the user's unsaved checkbox changes are not
			// overwritten before Save reads them.
			if(!IsPostBack)						//First PageLoad, no Postback
			{
				FillLabels();					// fills the standard labels
				FillLabelsActivation();			// fills labels of the activation page
				FillLabelsRequest();			// fills labels of request page

				// The manage action is only honored for administrators. Everyone else always edits
				// their own settings, whatever the query string says.
				if(Request.Params["action"] == "manage" && lpwebfrontend.userloggedin.IsAdmininstrator)
				{
					// user administration flag
					lpwebfrontend.user4settings = lpwebfrontend.users.GetByID(Convert.ToInt32(lpwebfrontend.sSelectedIDUser, 10));
					lpwebfrontend.ManageUser = true;
						
					// give param to called WebForm
					HyperLinkChangePassword.NavigateUrl += "?action=manage";
					HyperLinkUserSettings2.NavigateUrl += "?action=manage";
					DropDownListUsers.Visible = true;
				}
				else
				{
					// Without manage mode the edited user is always the logged-in one, and the
					// user list stays hidden.
					lpwebfrontend.user4settings = lpwebfrontend.userloggedin;
					lpwebfrontend.ManageUser = false;
					DropDownListUsers.Visible = false;
				}

				FillCombos();					// fills comboboxes
				// This must run after the FillLabels* calls, because matching compares against
				// label texts. It must also run after user4settings and DropDownListUsers.Visible
				// are set, because both choose whose settings are read.
				CheckTheBoxes();			// this method checks several check boxes
			}
		}

		///<summary>
		/// Save the choosen checkboxes to the current users settings.
		/// Called when the user clicks on the save button.
		///</summary>
		private void Save()
		{
			// Each entry saved is the localized text of the checkbox's label, not a fixed key. The
			// stored lists therefore depend on the language active when saving, and
			// CheckTheBoxesActivation/CheckTheBoxesRequest only recognize them again while the
			// same label texts are shown.
			ArrayList list_act = new ArrayList(); 
			ArrayList list_req = new ArrayList(); 

			//check, which boxes are checked fill array
			if(CheckBoxCheckLicenceDays.Checked == true)
				list_act.Add(LabelCheckLicenceDays.Text);
			if(CheckBoxEntrykey.Checked == true)
				list_act.Add(LabelEntrykey.Text);
			if(CheckBoxExternalGroup.Checked == true)
				list_act.Add(LabelExternalGroup.Text);
			if(CheckBoxExternalID.Checked == true)
				list_act.Add(LabelExternalID.Text);
			if(CheckBoxIsLocked.Checked == true)
				list_act.Add(LabelIsLocked.Text);
			if(CheckBoxKeytype.Checked == true)
				list_act.Add(LabelKeytype.Text);
			if(CheckBoxMaxTries.Checked == true)
				list_act.Add(LabelMaxTries.Text);
			if(CheckBoxModuleIDAct.Checked == true)
				list_act.Add(LabelModuleIDAct.Text);
			if(CheckBoxProjectnameAct.Checked == true)
				list_act.Add(LabelProjectnameAct.Text);
			if(CheckBoxTries.Checked == true)
				list_act.Add(LabelTries.Text);

			LPWebFrontend.LogDebug("DispFlds.Save: Activations wrote to List");

			// -------------------------------REQUEST---------------------------------

			//check, which boxes are checked fill array
			if(CheckBoxRequestTime.Checked == true)
				list_req.Add(LabelRequestTime.Text);
			if(CheckBoxCustomername.Checked == true)
				list_req.Add(LabelCustomername.Text);
			if(CheckBoxeMail.Checked == true)
				list_req.Add(LabeleMail.Text);
			if(CheckBoxFileDate.Checked == true)
				list_req.Add(LabelFileDate.Text);
			if(CheckBoxFileVersion.Checked == true)
				list_req.Add(LabelFileVersion.Text);
			if(CheckBoxIPAddress.Checked == true)
				list_req.Add(LabelIPAddress.Text);
			if(CheckBoxLicenceID.Checked == true)
				list_req.Add(LabelLicenceID.Text);
			if(CheckBoxLPVersion.Checked == true)
				list_req.Add(LabelLPVersion.Text);
			if(CheckBoxModuleID.Checked == true)
				list_req.Add(LabelModuleID.Text);
			if(CheckBoxOEMname.Checked == true)
				list_req.Add(LabelOEMname.Text);
			if(CheckBoxProjectname.Checked == true)
				list_req.Add(LabelProjectname.Text);
			if(CheckBoxRequesttype.Checked == true)
				list_req.Add(LabelRequesttype.Text);
			if(CheckBoxrResult.Checked == true)
				list_req.Add(LabelResult.Text);
			if(CheckBoxRunNo.Checked == true)
				list_req.Add(LabelRunNo.Text);
			if(CheckBoxTheKey.Checked == true)
				list_req.Add(LabelTheKey.Text);

			LPWebFrontend.LogDebug("DispFlds.Save: Requests wrote to List");

			bool success;
			// DropDownListUsers.Visible is the flag for manage mode. It is set only on the first
			// load and carried through postbacks by view state; when visible, the settings go to
			// the selected user instead of the logged-in one.
			if(DropDownListUsers.Visible)
				success = lpwebfrontend.users.UpdateUserDisplayFields(lpwebfrontend.ArrayList2String(list_act,";"),lpwebfrontend.ArrayList2String(list_req,";"), lpwebfrontend.user4settings);
			else
				success = lpwebfrontend.users.UpdateUserDisplayFields(lpwebfrontend.ArrayList2String(list_act,";"),lpwebfrontend.ArrayList2String(list_req,";"), lpwebfrontend.userloggedin);

			if (success == true)
			{
				LPWebFrontend.LogDebug("DispFlds.Save successful!");
				LabelInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 281);
				// Only one of LabelInfo and LabelError is shown after a save, since both were
				// hidden at the start of the request.
				LabelInfo.Visible = true;
			}
			else
			{
				LPWebFrontend.LogDebug("DispFlds.Save failed!");
				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 282);
				LabelError.Visible = true;
			}
		}

		///<summary>
		/// Fills the comboboxes with the userlist.
		/// The current users settings are shown.
		///</summary>
		private void FillCombos()
		{
			LPWebFrontend.LogDebug("DispFlds.FillCombos");

			// The prefix goes in front of the username shown after the static user caption.
			LabelUser.Text = ": " + lpwebfrontend.user4settings.Username;

			// Items are rebuilt from scratch so repeated calls do not duplicate usernames.
			DropDownListUsers.Items.Clear();
			for(int i=0;i<lpwebfrontend.users.Count;i++)
				DropDownListUsers.Items.Add(lpwebfrontend.users.Get(i).Username);
			// Setting SelectedValue to a name not in the list throws ArgumentOutOfRangeException.
			// user4settings must therefore be one of the listed users.
			DropDownListUsers.SelectedValue = lpwebfrontend.user4settings.Username;			// selects the username of the current user
		}

		///<summary>
		/// Fills the webforms members.
		/// The language of the labels depends on the current language chosen at the login page.
		///</summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("DispFlds.FillLabels");

			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 8);
			LabelToolHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			// The version string is shown as is and is not localized.
			LabelVersion.Text = lpwebfrontend.Version;
			HyperLinkChangePassword.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 10);
			HyperLinkUserSettings2.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkUserSettings.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkImport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 9);		
			HyperLinkManageUsers.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
			HyperLinkManuallyRequest.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 257);
			HyperLinkManuallyActivation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 276);
			HyperLinkRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 298);
			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 152);
			HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);
			HyperLinkHelp.NavigateUrl= "http://help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
			ButtonSave.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 72) + " "; // blank for margin
			ButtonCancel.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 34) + " "; // blank for margin
		}

		///<summary>
		/// Fills the labels of the activation page.
		/// The language of the labels depends on the current language chosen at the login page.
		///</summary>
		private void FillLabelsActivation()
		{
			LPWebFrontend.LogDebug("DispFlds.FillLabelsActivation");
			LabelHeaderAct.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 149);						
			LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 148);
			LabelCheckLicenceDays.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 71);
			LabelProjectnameAct.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85);
			LabelExternalGroup.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 87);
			LabelModuleIDAct.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46);
			LabelExternalID.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 88);
			LabelKeytype.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 37);
			LabelEntrykey.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39);
			LabelIsLocked.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 35);
			LabelTries.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 70);
			LabelMaxTries.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 36);
		}

		///<summary>
		/// Fills the labels of the request page.
		/// The language of the labels depends on the current language chosen at the login page.
		///</summary>
		private void FillLabelsRequest()
		{
			LPWebFrontend.LogDebug("DispFlds.FillLabelsRequest");
			LabelHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 147);			
			LabelModuleID.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46);		
			LabelProjectname.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85);
			LabelIPAddress.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 47);
			LabelLicenceID.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 44);
			LabelRequestTime.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 100);
			LabeleMail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45);
			LabelTheKey.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39);
			LabelRequesttype.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 68);
			LabelFileVersion.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 95);
			LabelResult.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 69);
			LabelFileDate.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 96);
			LabelLPVersion.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 97);
			LabelCustomername.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 38);
			LabelOEMname.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 98);
			LabelRunNo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 99);
		}

		///<summary>
		/// Calls CheckTheBoxesActivation() and CheckTheBoxesRequest().
		///</summary>
		private void CheckTheBoxes()
		{
			LPWebFrontend.LogDebug("DispFlds.CheckTheBoxes");

			// unchecks all boxes
			UncheckTheBoxes();

			CheckTheBoxesActivation();		// activation page
			CheckTheBoxesRequest();			// request page
		}

		///<summary>
		/// Uncheck all checkboxes on both pages.
		///</summary>
		private void UncheckTheBoxes()
		{
			LPWebFrontend.LogDebug("DispFlds.UncheckTheBoxes");

			// activation
			CheckBoxCheckLicenceDays.Checked = false;
			CheckBoxEntrykey.Checked = false;
			CheckBoxExternalGroup.Checked = false;
			CheckBoxExternalID.Checked = false;
			CheckBoxIsLocked.Checked = false;
			CheckBoxKeytype.Checked = false;
			CheckBoxMaxTries.Checked = false;
			CheckBoxModuleIDAct.Checked = false;
			CheckBoxProjectnameAct.Checked = false;
			CheckBoxTries.Checked = false;
			
			// Request
			CheckBoxRequestTime.Checked = false;
			CheckBoxCustomername.Checked = false;
			CheckBoxeMail.Checked = false;
			CheckBoxFileDate.Checked = false;
			CheckBoxFileVersion.Checked = false;
			CheckBoxIPAddress.Checked = false;
			CheckBoxLicenceID.Checked = false;
			CheckBoxLPVersion.Checked = false;
			CheckBoxModuleID.Checked = false;
			CheckBoxOEMname.Checked = false;
			CheckBoxProjectname.Checked = false;
			CheckBoxRequesttype.Checked = false;
			CheckBoxrResult.Checked = false;
			CheckBoxRunNo.Checked = false;
			CheckBoxTheKey.Checked = false;
		}

		///<summary>
		/// Check the boxes the user has chosen before.
		///</summary>
		private void CheckTheBoxesActivation()
		{
			LPWebFrontend.LogDebug("DispFlds.CheckTheBoxesActivation");
			string displayField = "";

			// Both branches read from the same place whenever manage mode is off, since
			// user4settings is then the logged-in user.
			ArrayList boxesArray;
			if(DropDownListUsers.Visible)
				boxesArray = lpwebfrontend.String2ArrayList(lpwebfrontend.user4settings.DisplayFieldsWASActivation, ";");
			else
				boxesArray = lpwebfrontend.String2ArrayList(lpwebfrontend.userloggedin.DisplayFieldsWASActivation,";");

			// check which boxes are checked
			for(int e=0; e<boxesArray.Count;e++)
			{
				// Entries that match no current label text are skipped silently, for example ones
				// saved under another language. They drop out of the list on the next save.
				displayField = boxesArray[e].ToString();

				// The else-if chain stops at the first label with the same text. Two labels on one
				// page must therefore never share a text, or the later checkbox can never be
				// restored.
				if(displayField == LabelCheckLicenceDays.Text)
					CheckBoxCheckLicenceDays.Checked = true;
				else if(displayField == LabelEntrykey.Text)
					CheckBoxEntrykey.Checked = true;
				else if(displayField == LabelExternalGroup.Text)
					CheckBoxExternalGroup.Checked = true;
				else if(displayField == LabelExternalID.Text)
					CheckBoxExternalID.Checked = true;
				else if(displayField == LabelIsLocked.Text)
					CheckBoxIsLocked.Checked = true;
				else if(displayField == LabelKeytype.Text)
					CheckBoxKeytype.Checked = true;
				else if(displayField == LabelMaxTries.Text)
					CheckBoxMaxTries.Checked = true;
				else if(displayField == LabelModuleIDAct.Text)
					CheckBoxModuleIDAct.Checked = true;
				else if(displayField == LabelProjectnameAct.Text)
					CheckBoxProjectnameAct.Checked = true;
				else if(displayField == LabelTries.Text)
					CheckBoxTries.Checked = true;
			}
		}

		///<summary>
		/// Check the boxes the user has chosen before.
		///</summary>
		private void CheckTheBoxesRequest()
		{
			LPWebFrontend.LogDebug("DispFlds.CheckTheBoxesRequest");
			string displayField = "";

			// Both branches read from the same place whenever manage mode is off, since
			// user4settings is then the logged-in user.
			ArrayList boxesArray;
			if(DropDownListUsers.Visible)
				boxesArray = lpwebfrontend.String2ArrayList(lpwebfrontend.user4settings.DisplayFieldsWASRequest, ";");
			else
				boxesArray = lpwebfrontend.String2ArrayList(lpwebfrontend.userloggedin.DisplayFieldsWASRequest,";");

			// check which boxes are checked
			for(int e=0; e<boxesArray.Count;e++)
			{
				displayField = boxesArray[e].ToString();

				// Module ID, project name and key labels share text IDs with the activation
				// labels. That is only harmless because each page's entries are matched in a
				// separate list.
				if(displayField == LabelRequestTime.Text)
					CheckBoxRequestTime.Checked = true;
				else if(displayField == LabelCustomername.Text)
					CheckBoxCustomername.Checked = true;
				else if(displayField == LabeleMail.Text)
					CheckBoxeMail.Checked = true;
				else if(displayField == LabelFileDate.Text)
					CheckBoxFileDate.Checked = true;
				else if(displayField == LabelFileVersion.Text)
					CheckBoxFileVersion.Checked = true;
				else if(displayField == LabelIPAddress.Text)
					CheckBoxIPAddress.Checked = true;
				else if(displayField == LabelLicenceID.Text)
					CheckBoxLicenceID.Checked = true;
				else if(displayField == LabelLPVersion.Text)
					CheckBoxLPVersion.Checked = true;
				else if(displayField == LabelModuleID.Text)
					CheckBoxModuleID.Checked = true;
				else if(displayField == LabelOEMname.Text)
					CheckBoxOEMname.Checked = true;
				else if(displayField == LabelProjectname.Text)
					CheckBoxProjectname.Checked = true;
				else if(displayField == LabelRequesttype.Text)
					CheckBoxRequesttype.Checked = true;
				else if(displayField == LabelResult.Text)
					CheckBoxrResult.Checked = true;
				else if(displayField == LabelRunNo.Text)
					CheckBoxRunNo.Checked = true;
				else if(displayField == LabelTheKey.Text)
					CheckBoxTheKey.Checked = true;
			}
		}

		///<summary>
		/// Event-Handler to save the selected display fields on the pages as choosen by the user.
		/// Called when the user clicks on the "Save"-Button.
		///</summary>
		///<param name="sender">
		/// The object which called this event: in this case it is the "Save"-Button.
		///</param>
		///<param name="e">
		/// The arguments for this event: in this case they are not used.
		///</param>
		private void ButtonSave_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("DispFlds.Save called");
			Save();
		}

		///<summary>
		/// Event-Handler to transfer to the LPWASTools page.
		/// Called when the user clicks on the "Cancel"-Button.
		///</summary>
		///<param name="sender">
		/// The object which called this event: in this case it is the "Cancel"-Button.
		///</param>
		///<param name="e">
		/// The arguments for this event: in this case they are not used.
		///</param>
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("DispFlds.Cancel called");
			// Leaves without saving; checkbox changes made since the last save are lost.
			Server.Transfer("LPWASTools.aspx");
		}

		///<summary>
		/// Event-Handler to end the session and transfer back to the login page.
		/// Called when the user clicks on the "Logout"-Button.
		///</summary>
		///<param name="sender">
		/// The object which called this event: in this case it is the "Logout"-Button.
		///</param>
		///<param name="e">
		/// The arguments for this event: in this case they are not used.
		///</param>
		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("DispFlds.Logout called");
			// The session is abandoned before the transfer, so the login page starts from a
			// session without Username and without the LPWebFrontend object.
			Session.Abandon();
			Server.Transfer("Login.aspx");
		}

		///<summary>
		/// Event handler which selects the user whose display fields are shown and updates
		/// the checkboxes dependent on the username selected in "DropDownListUsers".
		/// "DropDownListUsers_SelectedIndexChanged" is raised when the user changes the selection of "DropDownListUsers".
		///</summary>
		///<param name="sender">The object which raised this event (= DropDownListUsers).</param>
		///<param name="e">The arguments for this event. (Not used here.)</param>
		private void DropDownListUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("DispFlds.Userlist changed");
			// Non-administrators are ignored even if the event fires, for example from a posted
			// form. The edited user stays unchanged.
			if(!lpwebfrontend.userloggedin.IsAdmininstrator)
				return;
			lpwebfrontend.user4settings = lpwebfrontend.users.GetByUsername(DropDownListUsers.SelectedValue);
			// Kept in sync so that a later load with action=manage, which reads sSelectedIDUser,
			// reopens the user chosen here.
			lpwebfrontend.sSelectedIDUser = lpwebfrontend.user4settings.IDUser.ToString();
			LabelUser.Text = ": " + lpwebfrontend.user4settings.Username;

			//change the checkboxes depnding on the user selected
			CheckTheBoxes();
		}

		///<summary>
		/// Initializes the page and registers the event handlers.
		///</summary>
		///<param name="e">
		/// An event argument of type "EventArgs".
		/// It contains event data.
		///</param>
		protected override void OnInit(EventArgs e)
		{
			// Handlers, including Page_Load, are wired before base.OnInit raises Init, so they are
			// in place for the rest of the page life cycle.
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
		/// This initializes the component and adds the eventhandling methods.
		///</summary>
		private void InitializeComponent()
		{    
			this.LinkButtonLogout.Click += new System.EventHandler(this.LinkButtonLogout_Click);
			this.DropDownListUsers.SelectedIndexChanged += new System.EventHandler(this.DropDownListUsers_SelectedIndexChanged);
			this.ButtonSave.Click += new System.EventHandler(this.ButtonSave_Click);
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
