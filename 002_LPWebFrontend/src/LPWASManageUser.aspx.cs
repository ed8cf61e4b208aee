/*
 * Admin page for creating, editing and deleting one user record and resetting its password, with
 * its state kept in the session's LPWebFrontend object. That object's sSelectedIDUser picks the
 * user: "-1" means a new user, and any other value is an id that Page_Load resolves through
 * users.GetByID into user4settings on the first request. FillLabels puts localized captions on the
 * controls, and FillTextBoxes copies user4settings, or blank defaults, into the form. Save runs
 * CheckRequired and CheckUsername before SaveUser writes through users.AddNew or
 * user4settings.Save. Delete and password reset have no server click handlers: Page_Load runs them
 * when the DoDelete or DoReset text box posts back "true".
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
	///		Summary description for LPWASManageUser.
	/// </summary>
	public class LPWASManageUser : System.Web.UI.Page
	{
		/// <summary>
		/// Protected control fields are bound by ID to the controls declared in the page markup, so
		/// renaming one here or in the markup breaks that link.
		/// </summary>
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
		protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
		protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
		protected System.Web.UI.WebControls.Label LabelTools;
		protected System.Web.UI.WebControls.HyperLink HyperLinkChangePassword;
		protected System.Web.UI.WebControls.HyperLink HyperLinkCustomizeViewAndModifyScreen;
		protected System.Web.UI.WebControls.HyperLink HyperLinkImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManageUsers;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyRequest;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.Image ImageTool;
		protected System.Web.UI.WebControls.Label LabelToolHeader;
		protected System.Web.UI.WebControls.Label LabelInformation;
		protected System.Web.UI.WebControls.Label LabelHeader;
		protected System.Web.UI.WebControls.Label LabelReqInfo;
		protected System.Web.UI.WebControls.Label LabelLastName;
		protected System.Web.UI.WebControls.TextBox TextBoxLastName;
		protected System.Web.UI.WebControls.Label LabelAdminUser;
		protected System.Web.UI.WebControls.CheckBox CheckBoxAdminUser;
		protected System.Web.UI.WebControls.Label LabelFirstName;
		protected System.Web.UI.WebControls.TextBox TextBoxFirstName;
		protected System.Web.UI.WebControls.Label LabelViewAndModify;
		protected System.Web.UI.WebControls.CheckBox CheckBoxViewAndModify;
		protected System.Web.UI.WebControls.Label LabelAlias;
		protected System.Web.UI.WebControls.TextBox TextBoxAlias;
		protected System.Web.UI.WebControls.Label LabelCanTools;
		protected System.Web.UI.WebControls.CheckBox CheckBoxCanTools;
		protected System.Web.UI.WebControls.Label LabelUsername;
		protected System.Web.UI.WebControls.TextBox TextBoxUsername;
		protected System.Web.UI.WebControls.Label LabelActive;
		protected System.Web.UI.WebControls.CheckBox CheckBoxActive;
		protected System.Web.UI.WebControls.Label LabelEmail;
		protected System.Web.UI.WebControls.TextBox TextBoxEmail;
		protected System.Web.UI.WebControls.Label LabelLanguage;
		protected System.Web.UI.WebControls.DropDownList DropDownListLanguages;
		protected System.Web.UI.WebControls.Label LabelLastLogin;
		protected System.Web.UI.WebControls.TextBox TextBoxLastLogin;
		protected System.Web.UI.WebControls.Button ButtonSave;
		protected System.Web.UI.WebControls.Button ButtonCancel;
		protected System.Web.UI.HtmlControls.HtmlInputButton ButtonDelete;
		protected System.Web.UI.HtmlControls.HtmlInputButton ButtonResetPassword;
		protected System.Web.UI.WebControls.Label LabelError;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings2;
		protected System.Web.UI.HtmlControls.HtmlTable TableLinks;
		protected System.Web.UI.WebControls.Label LabelInfo;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDGImport;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManReq;
		protected System.Web.UI.WebControls.Label LabelUsernameMenu;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManAct;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDImport;
		protected HyperLink HyperLinkRestartService;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManUsrs;
		/// <summary>
		/// FillTextBoxes builds the confirmation texts in DeleteQuestion and ResetQuestion.
		/// Page_Load reads DoDelete and DoReset on every allowed request and runs the matching
		/// action when one holds "true".
		/// </summary>
		protected System.Web.UI.WebControls.TextBox DeleteQuestion;
		protected System.Web.UI.WebControls.TextBox DoDelete;
		protected System.Web.UI.WebControls.TextBox ResetQuestion;
		protected System.Web.UI.WebControls.TextBox DoReset;

		/// <summary>
		/// Taken from Session["LPWebFrontend"] at the start of every Page_Load. Its
		/// sSelectedIDUser, user4settings, users cache and sLanguage stay in the session between
		/// requests, so they outlive this page instance.
		/// </summary>
		private LPWebFrontend lpwebfrontend;


		/// <summary>
		/// Deletes the tblUser row for sSelectedIDUser and then drops the same id from the users
		/// cache. It is called from Page_Load, after LabelError was hidden, so a visible LabelError
		/// afterwards can only come from this call's catch block.
		/// </summary>
		private void DeleteUser() 
		{
			string connStr = System.Configuration.ConfigurationSettings.AppSettings["db"];
			SqlConnection conn = new SqlConnection(connStr);
			try {
				string strSQL = "DELETE FROM tblUser WHERE idUser=@idUser";
				SqlCommand cmd = new SqlCommand(strSQL);
				// The id is stored as a string. A value that is not numeric makes Convert.ToInt32
				// throw here, which the catch below reports as a failed delete.
				cmd.Parameters.AddWithValue("@idUser", Convert.ToInt32(this.lpwebfrontend.sSelectedIDUser));
				cmd.Connection = conn;
				conn.Open();
				cmd.ExecuteNonQuery();
				// The cache entry is removed only after the database delete has run, so a failed
				// delete leaves the user in the cache as in the table.
				lpwebfrontend.users.RemoveByID(Convert.ToInt32(lpwebfrontend.sSelectedIDUser)); // remove from cache
			}
			catch (System.Exception e) {
				LPWebFrontend.LogError("Error while deleting user: ", e);
				// The error text is given the names still shown in the form, so the message names
				// the user that could not be deleted.
				LabelError.Text = LPWASLanguageCollection.getErrorText(this.lpwebfrontend.sLanguage, "delete.failed", this.TextBoxFirstName.Text, this.TextBoxLastName.Text, this.TextBoxUsername.Text);
				LabelError.Visible = true;
			}
			finally {
				conn.Close();
			}
			// The transfer stays outside the try because Server.Transfer ends the request with a
			// ThreadAbortException, which the general catch above would log and report as a delete
			// failure. The user stays on this page when the delete failed.
			if(LabelError.Visible==false) Server.Transfer("LPWASManageUsers.aspx");
		}


		/// <summary>
		/// The &amp;&amp; short-circuits, so the database lookup in CheckUsername runs only when
		/// all required fields are filled. A "-1" id takes the create branch, and any other id
		/// edits the cached user4settings object in place.
		/// </summary>
		private void SaveUser()
		{
			if (CheckRequired() && CheckUsername())
			{
				if (lpwebfrontend.sSelectedIDUser=="-1") {
					LPWebFrontend.LogDebug("MngUsr.Save new LPWASUser");
					LPWASUser newLpws = new LPWASUser();
					newLpws.Alias = TextBoxAlias.Text;
					newLpws.Email = TextBoxEmail.Text;
					newLpws.Firstname = TextBoxFirstName.Text;
					newLpws.Lastname = TextBoxLastName.Text;
					newLpws.Username = TextBoxUsername.Text;
					newLpws.Language = DropDownListLanguages.SelectedValue;
					newLpws.IsActive = CheckBoxActive.Checked;
					newLpws.IsAdmininstrator = CheckBoxAdminUser.Checked;
					newLpws.CanViewAndModify = CheckBoxViewAndModify.Checked;
					newLpws.CanTools = CheckBoxCanTools.Checked;
					// AddNew gets the logged-in username as the acting user and returns the new
					// id, which is stored as a string. A returned -1 is read as failure, and
					// sSelectedIDUser then stays "-1".
					lpwebfrontend.sSelectedIDUser = lpwebfrontend.users.AddNew(newLpws, Session["Username"].ToString()).ToString();
					if (lpwebfrontend.sSelectedIDUser!="-1") {
						LabelInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 241); 
						LabelInfo.Visible = true;
					}
					else {
						LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "save.failed");
						LabelError.Visible = true;
					}
					// After this line, user4settings holds the object just created. Once the id is
					// no longer "-1", later saves in the session take the edit branch against that
					// object instead of creating a second user. If AddNew returned -1,
					// FillTextBoxes takes its new-user branch and resets the fields to defaults.
					lpwebfrontend.user4settings = newLpws;
					FillTextBoxes();
					TableLinks.Visible = true;
				}
				else {
					LPWebFrontend.LogDebug("MngUsr.Save existing LPWASUser");
					// The cached object is changed before Save is called, so it keeps the edited
					// values whether or not Save returns true.
					lpwebfrontend.user4settings.Alias = TextBoxAlias.Text;
					lpwebfrontend.user4settings.Email = TextBoxEmail.Text;
					lpwebfrontend.user4settings.Firstname = TextBoxFirstName.Text;
					lpwebfrontend.user4settings.Lastname = TextBoxLastName.Text;
					lpwebfrontend.user4settings.Username = TextBoxUsername.Text;
					lpwebfrontend.user4settings.Language = DropDownListLanguages.SelectedValue;
					lpwebfrontend.user4settings.IsActive = CheckBoxActive.Checked;
					lpwebfrontend.user4settings.IsAdmininstrator = CheckBoxAdminUser.Checked;
					lpwebfrontend.user4settings.CanViewAndModify = CheckBoxViewAndModify.Checked;
					lpwebfrontend.user4settings.CanTools = CheckBoxCanTools.Checked;
					if (lpwebfrontend.user4settings.Save(Session["Username"].ToString()))
					{
						LabelInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 241); 
						LabelInfo.Visible = true;
					}
					else
					{
						LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "save.failed");
						LabelError.Visible = true;
					}
				}
			}
		}


		/// <summary>
		/// All three checks always run. Each failure overwrites LabelError.Text, so only the last
		/// missing field is named: with both alias and username empty, the username message is
		/// shown. The username is checked after ValidateString, so input that ValidateString
		/// reduces to "" counts as missing. First name and email are optional.
		/// </summary>
		private bool CheckRequired()
		{
			LPWebFrontend.LogDebug("MngUsr.CheckRequired called");
			bool result=true;
			if (TextBoxAlias.Text=="")
			{
				LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,224));
				LabelError.Visible = true;
				result = false;
			}
			if (TextBoxLastName.Text=="")
			{
				LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,194));
				LabelError.Visible = true;
				result = false;
			}
			if (LPWebFrontend.ValidateString(TextBoxUsername.Text)=="")
			{
				LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,1));
				LabelError.Visible = true;
				result = false;
			}

			return result;
		}


		/// <summary>
		/// Returns false when another row already uses the same validated username. The idUser
		/// filter keeps the row being edited from matching itself. For a new user the id is "-1",
		/// so every existing row with that name counts.
		/// </summary>
		private bool CheckUsername()
		{

			LPWebFrontend.LogDebug("MngUsr.CheckUsername called");
			bool result=true;
			string connStr = System.Configuration.ConfigurationSettings.AppSettings["db"];
			SqlConnection conn = new SqlConnection(connStr);
			SqlDataAdapter cmd = new SqlDataAdapter("SELECT * FROM tblUser WHERE Username=@Username AND idUser!=@idUser", conn);
			cmd.SelectCommand.Parameters.AddWithValue("@Username", LPWebFrontend.ValidateString(TextBoxUsername.Text));
			cmd.SelectCommand.Parameters.AddWithValue("@idUser", lpwebfrontend.sSelectedIDUser);
			DataSet ds = new DataSet();
			// SqlDataAdapter.Fill opens the closed connection itself and closes it again, which is
			// why no Open or Close call appears here.
			cmd.Fill(ds);  
			if (ds.Tables[0].Rows.Count>0)
			{
				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 237);
				LabelError.Visible = true;
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Sets ChangePassword = 1 and clears the Password column for the selected id, then shows
		/// the outcome in LabelInfo or LabelError. It changes only the database row and leaves the
		/// users cache as it is.
		/// </summary>
		private void ResetPassword() 
		{
			LPWebFrontend.LogDebug("MngUsr.ResetPassword called");
			string connStr = System.Configuration.ConfigurationSettings.AppSettings["db"];
			SqlConnection conn = new SqlConnection(connStr);
			try {
				string strSQL = "UPDATE tblUser set ChangePassword = 1, Password='' WHERE idUser=@idUser";
				SqlCommand cmd = new SqlCommand(strSQL, conn);
				cmd.Parameters.AddWithValue("@idUser", lpwebfrontend.sSelectedIDUser);
				conn.Open();
				cmd.ExecuteNonQuery();
				LabelInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 67); 
				LabelInfo.Visible = true;
			}
			catch (System.Exception e) {
				LPWebFrontend.LogError("Error while reseting password: ", e);
				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 229); 
				LabelError.Visible = true;
			}
			finally {
				conn.Close();
			}
		}

		/// <summary>
		/// Sets every caption from LPWASLanguageCollection using the session language and a numeric
		/// text id. Page_Load calls it only on the first request, and the controls keep their texts
		/// across postbacks through view state.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("MngUsr.FillLabels called");
			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 8);

			LabelToolHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			LabelVersion.Text = lpwebfrontend.Version;
			HyperLinkChangePassword.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 10);
			HyperLinkCustomizeViewAndModifyScreen.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 84);
			HyperLinkUserSettings.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkUserSettings2.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkImport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 9);
			HyperLinkManageUsers.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
			HyperLinkManuallyRequest.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 257);  //manually request
			HyperLinkManuallyActivation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 276);  //manually activation
			HyperLinkRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 298);  //restart service
			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 152);
			HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);  // online help

			HyperLinkHelp.NavigateUrl=@"http://help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";

			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);


			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
			LabelActive.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 105);
			LabelAdminUser.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 225);
			LabelAlias.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 224);
			LabelCanTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			LabelEmail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 45);
			LabelFirstName.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 193);
			LabelLanguage.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 206);
			LabelLastLogin.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 226);
			LabelLastName.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 194);
			LabelUsername.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 1);
			LabelViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
			LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 227);
			LabelHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 272);
			ButtonSave.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 72);
			ButtonDelete.Value = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 236);
			ButtonCancel.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 34);
			ButtonResetPassword.Value = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 230);


			//fill the languages list:
			this.DropDownListLanguages.Items.Clear();
			// The list is rebuilt with a single "english" item. FillTextBoxes relies on it:
			// SelectedIndex 0 chooses that item, and setting SelectedValue to any other stored
			// language throws.
			System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
			li.Value="english";
			li.Text= LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 184);
			this.DropDownListLanguages.Items.Add(li);
		}


		/// <summary>
		/// An empty sSelectedIDUser leaves the form untouched. "-1" resets the form to new-user
		/// defaults, and any other id copies user4settings into the controls and builds the delete
		/// and reset confirmation texts.
		/// </summary>
		private void FillTextBoxes()
		{
			LPWebFrontend.LogDebug("MngUsr.FillTextBoxes called");
			if (lpwebfrontend.sSelectedIDUser!="")
			{
				if (lpwebfrontend.sSelectedIDUser=="-1")
				{
					TextBoxAlias.Text = "";
					TextBoxEmail.Text = "";
					TextBoxFirstName.Text = "";
					TextBoxLastLogin.Text = "";
					TextBoxLastName.Text = "";
					TextBoxUsername.Text = "";
					DropDownListLanguages.SelectedIndex = 0;
					CheckBoxActive.Checked = true;
					CheckBoxAdminUser.Checked = false;
					CheckBoxViewAndModify.Checked = false;
					CheckBoxCanTools.Checked = false;

					string question = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 234); 
					// For a new user, (1) becomes a space plus text 223 and the other placeholders
					// are removed, so the delete confirmation names no particular user.
					question = question.Replace("(1)", " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 223));
					question = question.Replace("(2)", "");
					question = question.Replace("((3))", "");
					DeleteQuestion.Text = question; 
				}
				else
				{
					TextBoxAlias.Text = lpwebfrontend.user4settings.Alias;
					TextBoxEmail.Text = lpwebfrontend.user4settings.Email;
					TextBoxFirstName.Text = lpwebfrontend.user4settings.Firstname;
					TextBoxLastLogin.Text = lpwebfrontend.user4settings.Lastlogin;
					TextBoxLastName.Text = lpwebfrontend.user4settings.Lastname;
					TextBoxUsername.Text = lpwebfrontend.user4settings.Username;
					
					// DropDownList throws ArgumentOutOfRangeException when the value is not in its
					// items. The exception is ignored, so a language missing from the list leaves
					// the current selection in place.
					try 
					{
						DropDownListLanguages.SelectedValue = lpwebfrontend.user4settings.Language;
					}
					catch (System.Exception)
					{
					}
					CheckBoxActive.Checked = lpwebfrontend.user4settings.IsActive;
					CheckBoxAdminUser.Checked = lpwebfrontend.user4settings.IsAdmininstrator;
					CheckBoxViewAndModify.Checked = lpwebfrontend.user4settings.CanViewAndModify;
					CheckBoxCanTools.Checked = lpwebfrontend.user4settings.CanTools;

					string question = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 234); 
					// Placeholders are filled by plain text replacement. For first name "Ann",
					// last name "Lee" and username "alee", (1) becomes " Ann", (2) becomes "Lee"
					// and (3) becomes "alee". With an empty first name, (1) is dropped so no stray
					// space is left.
					if (TextBoxFirstName.Text!="") question = question.Replace("(1)", " " + TextBoxFirstName.Text);
					else question = question.Replace("(1)", "");
					question = question.Replace("(2)", TextBoxLastName.Text);
					question = question.Replace("(3)", TextBoxUsername.Text);
					DeleteQuestion.Text = question;  

					question = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 233);    
					if (TextBoxFirstName.Text!="") question = question.Replace("(1)", " " + TextBoxFirstName.Text);
					else question = question.Replace("(1)", "");
					question = question.Replace("(2)", TextBoxLastName.Text);
					question = question.Replace("(3)", TextBoxUsername.Text);
					ResetQuestion.Text = question;  
				}
			}
		}

		/// <summary>
		/// The order of steps matters: load the session object, reset the messages, check the
		/// login, set up the menu, resolve the selected user on the first request, then run a
		/// pending delete or reset. Button click handlers run after this method, so they see its
		/// state.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//get reference to the LPWebFrontend instance which is set in the login screen:
			this.lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];

			// Hiding the messages on every request means anything shown later comes from this
			// request only. DeleteUser's final check depends on this.
			LabelError.Visible = false;
			LabelInfo.Visible = false;
			LabelError.Text = "";

			// check if user has logged in, only admin users can enter this screen
			bool isUserOk = true;
			// A missing Session["Username"] throws on ToString and a missing session object throws
			// on userloggedin; both reach the general catch and go to the login page. The
			// ThreadAbortException that Server.Transfer raises is rethrown first, so the general
			// catch does not start a second transfer.
			try 
			{
				if (Session["Username"].ToString()=="")
				{
					Server.Transfer("Login.aspx?timeout=true");
				}
				else if (!lpwebfrontend.userloggedin.IsAdmininstrator)	
				{
					isUserOk = false;
				}
				else
				{
					LabelUsernameMenu.Text = Session["Username"].ToString();
				}

			}
			catch (System.Threading.ThreadAbortException) { throw; }
			catch (System.Exception)
			{
				Server.Transfer("Login.aspx?timeout=true");
			}


			LPWebFrontend.LogPaging("LPWASManageUser.aspx");

			// Menu links are hidden based on the rights of the logged-in user, not the user being
			// edited. Clearing the cell class removes the styling of the hidden link's cell.
			if (!lpwebfrontend.userloggedin.CanTools)
			{
				this.HyperLinkManuallyActivation.Visible = false;
				this.HyperLinkManuallyRequest.Visible = false;
				this.TDManReq.Attributes[ "class" ] = "";
				this.TDManAct.Attributes[ "class" ] = "";
			}
			if (!lpwebfrontend.userloggedin.IsAdmininstrator)
			{
				this.HyperLinkManageUsers.Visible = false;
				this.HyperLinkImport.Visible = false;
				this.HyperLinkRestartService.Visible = false;
				this.TDImport.Attributes[ "class" ] = "";
				this.TDManUsrs.Attributes[ "class" ] = "";
			}


			if (isUserOk)
			{

				// Only the first request sets which user is edited. "option=new" in the request
				// marks a new user, and otherwise the id that the list page left in
				// sSelectedIDUser is loaded into user4settings. Postbacks reuse the object kept in
				// the session.
				if (!Page.IsPostBack)
				{
					if (Request.Params["option"] == "new")
					{
						this.lpwebfrontend.sSelectedIDUser="-1";
					}
					else
					{
						this.lpwebfrontend.user4settings = this.lpwebfrontend.users.GetByID(Convert.ToInt32(lpwebfrontend.sSelectedIDUser));
					}
					FillLabels();
					FillTextBoxes();
				}
				// This runs on postbacks too, so once SaveUser has stored a real id, the reset
				// button stays visible and the links table appears for the rest of the editing.
				if (lpwebfrontend.sSelectedIDUser=="-1")
				{
					
					CheckBoxActive.Checked = true;
					ButtonResetPassword.Visible = false;
					TableLinks.Visible = false;
				}
				else
					TableLinks.Visible = true;

				if (DoDelete.Text=="true")
				{
					// The flag is cleared before the action runs, because the text box posts its
					// value back on every request and the delete would otherwise repeat on the
					// next postback.
					DoDelete.Text="";
					DeleteUser();
				}

				if (DoReset.Text=="true")
				{
					// The reset flag is cleared for the same reason, so the next postback does not
					// clear the password again.
					DoReset.Text="";
					ResetPassword();
				}
			}
			else
			{
				// Logged-in users who are not administrators reach this branch and are sent to the
				// tools page with an access-denied marker.
				Server.Transfer("LPWASTools.aspx?access=denied");
			}
		}

		/// <summary>
		/// Runs after Page_Load, so the messages are already reset and the selected id is already
		/// settled when SaveUser runs.
		/// </summary>
		private void ButtonSave_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("MngUsr.Save called");
			SaveUser();
		}



		/// <summary>
		/// Returns to the user list without saving; any changes made in place on user4settings by
		/// an earlier save remain in the session object.
		/// </summary>
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("MngUsr.Cancel called");
			Server.Transfer("LPWASManageUsers.aspx");
		}



		/// <summary>
		/// Session.Abandon discards the LPWebFrontend object and the login name, so the next
		/// request to this page fails the login check.
		/// </summary>
		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("MngUsr.Logout called");
			Session.Abandon();
			Server.Transfer("Login.aspx");
		}



		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent wires the Load and click handlers before base.OnInit runs. Without
		/// it, Page_Load and the button handlers would never be called.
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
			this.ButtonSave.Click += new System.EventHandler(this.ButtonSave_Click);
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
