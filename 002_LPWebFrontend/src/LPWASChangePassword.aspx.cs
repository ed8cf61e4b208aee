/*
 * Lets a signed-in user, or an administrator acting on another user, replace a stored password.
 * Page_Load takes the per-session LPWebFrontend object from Session and sends timed-out sessions
 * to the login page. It then disables or hides menu links by the password-change flag and the
 * user's rights, and on first load picks the target user (user4settings) before filling labels and
 * controls. ButtonSave_Click runs Save, which validates the inputs, checks the SHA1 hash of the
 * old password against tblUser and, on a match, writes the new hash and clears the ChangePassword
 * flag. LabelError is reset on every load and carries the first error message found.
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
using System.Web.Security; //for FormsAuthentication class
using System.Data.SqlClient;

namespace LPWebFrontend
{
	/// <summary>
	/// Summary description for LPWASChangePassword.
	/// </summary>
	public class LPWASChangePassword : System.Web.UI.Page
	{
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
		protected System.Web.UI.WebControls.Label LabelInformation;
		protected System.Web.UI.WebControls.Label LabelHeader;
		protected System.Web.UI.WebControls.Label LabelReqInfo;
		protected System.Web.UI.WebControls.Label LabelUsername;
		protected System.Web.UI.WebControls.TextBox TextBoxUsername;
		protected System.Web.UI.WebControls.Label LabelOldPwd;
		protected System.Web.UI.WebControls.TextBox TextBoxOldPassword;
		protected System.Web.UI.WebControls.Label LabelNewPwd;
		protected System.Web.UI.WebControls.TextBox TextBoxNewPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNewPassword;
		protected System.Web.UI.WebControls.Label LabelRep;
		protected System.Web.UI.WebControls.TextBox TextBoxRepetition;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorRepetition;
		protected System.Web.UI.WebControls.Button ButtonSave;
		protected System.Web.UI.WebControls.Button ButtonCancel;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings2;
	
	

		/// <summary>
		/// Reloaded from Session at the start of every Page_Load. The click and selection handlers
		/// run after Load, so they all see the same session object.
		/// </summary>
		private LPWebFrontend lpwebfrontend;
	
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
		#region " Private Methods "

		/// <summary>
		/// Validates the text boxes, confirms the old password by counting matching rows in
		/// tblUser, compares new password and repetition, then updates the row. Each failure path
		/// writes a message to LabelError instead of throwing.
		/// </summary>
		private void Save()
		{
			// The && chain short-circuits, so ValidatePassword runs only after all three
			// IsValidString checks pass. Because it can set its own LabelError text, the else-if
			// at the end checks whether a message already exists.
			if ((LPWebFrontend.IsValidString(TextBoxOldPassword.Text)) && (LPWebFrontend.IsValidString(TextBoxNewPassword.Text)) && (LPWebFrontend.IsValidString(TextBoxRepetition.Text)) && (ValidatePassword(TextBoxNewPassword.Text)) )
			{
				string sOldPassword = "";
				string sNewPassword;
			
				string sConn = System.Configuration.ConfigurationSettings.AppSettings["db"];

				if ( TextBoxOldPassword.Text != "") 
				{
					// The stored password is compared as a hash, so the entered old password is
					// hashed the same way before the lookup.
					sOldPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(TextBoxOldPassword.Text,"sha1");
				}
				
				//Check if the old Password is right
				string sSql = "SELECT count(*) FROM tblUser WHERE Username=@Username AND Password=@Password";
				// One connection serves both the SELECT and the later UPDATE. It is closed after
				// Fill so the update block can open it again.
				SqlConnection con = new SqlConnection(sConn);
				SqlDataAdapter daUser = new SqlDataAdapter(sSql,con);
				// A null username is replaced by an empty string, so the parameter always gets a
				// value.
				daUser.SelectCommand.Parameters.Add("@Username", lpwebfrontend.user4settings.Username == null ? "" : lpwebfrontend.user4settings.Username);
				daUser.SelectCommand.Parameters.Add("@Password", sOldPassword);
				DataSet dsUser = new DataSet();
				
				try
				{
					//Fill the dataset
					con.Open();
					daUser.Fill(dsUser);
					con.Close();

					// count(*) yields one row with one number. For example, one matching user and
					// hash gives 1, so the update path runs; a wrong old password gives 0 and
					// falls to the else branch.
					if (dsUser.Tables[0].Rows.Count > 0 && Convert.ToInt32(dsUser.Tables[0].Rows[0][0]) > 0)
					{
						//check if user repeated correctly
						if (TextBoxNewPassword.Text == TextBoxRepetition.Text)
						{
							//Set the new password
							SqlCommand cmdUpdate = new SqlCommand();
							cmdUpdate.Connection = con;
							sNewPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(TextBoxNewPassword.Text,"sha1");
							lpwebfrontend.user4settings.ChangePassword = false;
							// Sets the new hash and clears the ChangePassword column in one
							// statement, keyed by the same username as the check above.
							cmdUpdate.CommandText = "UPDATE tblUser set ChangePassword = 0, Password = @Password WHERE Username = @Username";
							cmdUpdate.Parameters.Add("@Password", sNewPassword);
							cmdUpdate.Parameters.Add("@Username", lpwebfrontend.user4settings.Username == null ? "" : lpwebfrontend.user4settings.Username);
								
							// Records whether the update succeeded. The inner catch handles update
							// errors itself, so they never reach the outer catch.
							bool bOK = true;

							try
							{
								con.Open();
								cmdUpdate.ExecuteNonQuery();
								// Cleared only once ExecuteNonQuery returns without an exception.
								// This flag decides below whether the menu links are re-enabled,
								// and whether Cancel may leave the page.
								lpwebfrontend.IsPasswordRequired = false;
							}
							catch (Exception ex)
							{
								LPWebFrontend.LogError("Error while changing password: ", ex);
								// Appends the exception message to any text already in LabelError
								// rather than replacing it.
								LabelError.Text = LabelError.Text + "\r\n\r\n" + ex.Message;
								LabelError.Visible = true;
								bOK = false;
							}
							finally
							{
								// SqlConnection.Close may be called on a closed connection, so the
								// outer finally closing it again does no harm.
								con.Close();
							}

							if (bOK)
							{
								LabelInfo.Text  = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 280);
								LabelInfo.Visible = true;

								// Undoes the Enabled=false that Page_Load applies while a change
								// is required. Only Enabled is touched, so links hidden for lack
								// of rights stay hidden.
								if (lpwebfrontend.IsPasswordRequired == false)
								{
									HyperLinkManuallyActivation.Enabled = true;
									HyperLinkManuallyRequest.Enabled = true;
									HyperLinkManageUsers.Enabled = true;
									HyperLinkImport.Enabled = true;
									HyperLinkUserSettings.Enabled = true;
									HyperLinkUserSettings2.Enabled = true;
									HyperLinkCustomizeViewAndModifyScreen.Enabled = true;
									HyperLinkReports.Enabled = true;
									HyperLinkViewAndModify.Enabled = true;
									HyperLinkTools.Enabled = true;
									HyperLinkRestartService.Enabled = true;
								}
							}
						
							LPWebFrontend.LogDebug("ChngPwd: Password Changed");

						}
						else
						{
							//if New password is not correctly repeated
							LPWebFrontend.LogDebug("ChngPwd: new password != repetition");

							LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 29);
							LabelError.Visible = true;
						}

					}
					else //password not correct
					{
						LPWebFrontend.LogDebug("ChngPwd: old password not correct");
					
						// Reached when no row matched the username together with the hash of the
						// entered old password.
						LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 30);
						LabelError.Visible = true;
					}
				}
				catch (Exception ex)
				{
					// Covers failures in opening the connection, in Fill, or in reading the count,
					// and shows the raw exception message.
					LPWebFrontend.LogError("Error in Save: ", ex);
				
					LabelError.Text = ex.Message;
					LabelError.Visible = true;
				}
				finally
				{
					con.Close();
				}
			}
			else if (LabelError.Text== "")
			{
				// Page_Load reset LabelError to an empty string, so it is non-empty here only if
				// ValidatePassword already set a more specific message. In that case this generic
				// message is skipped.
				LPWebFrontend.LogDebug("ChngPwd: entries not valid");

				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage , 31);
				LabelError.Visible = true;
			}
		}
	
		/// <summary>
		/// Shows the target user's name and lists every known user in the drop-down with the target
		/// preselected. Setting SelectedValue to a name missing from the list throws
		/// ArgumentOutOfRangeException. Call this only after user4settings is set.
		/// </summary>
		private void FillControls()
		{
			LPWebFrontend.LogDebug("ChngPwd: FillControls");

			TextBoxUsername.Text = lpwebfrontend.user4settings.Username;
			LabelUser.Text = ": " + lpwebfrontend.user4settings.Username;

			// Cleared first so that repeated calls, such as from the selection handler, do not
			// duplicate entries.
			DropDownListUsers.Items.Clear();
			for (int i = 0; i < lpwebfrontend.users.Count ;i++)
			{
				DropDownListUsers.Items.Add(lpwebfrontend.users.Get(i).Username);
			}
			DropDownListUsers.SelectedValue = lpwebfrontend.user4settings.Username;
		}
		
		/// <summary>
		/// Looks up every caption by numeric text ID in the session language. It runs only on the
		/// first load, because view state keeps the texts on postbacks.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("ChngPwd: FillLabels");

			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,8);
			LabelToolHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,28);
			LabelVersion.Text = lpwebfrontend.Version;
			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,152);
			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,26);
			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);
			HyperLinkUserSettings2.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkCustomizeViewAndModifyScreen.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 84);
			HyperLinkUserSettings.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
			HyperLinkImport.Text	 = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 9);
			HyperLinkManageUsers.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
			HyperLinkManuallyRequest.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 257);
			HyperLinkManuallyActivation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 276);
			HyperLinkRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 298);
			LabelOldPwd.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 23);
			LabelNewPwd.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 24);
			LabelRep.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 25);
			LabelUsername.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 1);
			LabelHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 22);
			LabelReqInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 11);
			HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);
			HyperLinkHelp.NavigateUrl = "http://www.help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			
			// The captions are padded with a space on each side to widen the buttons.
			ButtonSave.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 72) +" ";
			ButtonCancel.Text =  " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 34)+" ";
			RequiredFieldValidatorNewPassword.ErrorMessage = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 27);
			RequiredFieldValidatorRepetition.ErrorMessage = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 27);

			LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 144);
		}
	
		#endregion 

		#region Event Handlers

		/// <summary>
		/// Sets up the page for each request: session check, link states by flag and rights, and,
		/// on first load only, the choice of target user.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//use one lpwebfrontend instance for all pages of one session
			lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];

			// Error and info labels start empty on every request. Save relies on this to tell
			// whether a message was already written during this postback.
			LabelError.Visible = false;
			LabelError.Text = "";
			LabelInfo.Visible = false;
			LabelInfo.Text = "";

			try
			{
				// A missing Session["Username"] makes ToString throw. The general catch below
				// turns that into the same timeout redirect as an empty name.
				if (Session["Username"].ToString() == "")
					Server.Transfer("Login.aspx?timeout=true");
				else
					LabelUsernameMenu.Text = Session["Username"].ToString();
			}
			catch (System.Threading.ThreadAbortException) { throw; }
			catch (Exception)
			{
				// Server.Transfer ends the request by throwing ThreadAbortException. That
				// exception is rethrown above so this catch does not swallow it and transfer a
				// second time.
				Server.Transfer("Login.aspx?timeout=true");
			}

			LPWebFrontend.LogPaging("LPWASChangePassword.aspx");

			//set visibilities
			if (lpwebfrontend.IsPasswordRequired)
			{
				// While a password change is required, every navigation link is disabled, leaving
				// Save, Cancel and Logout as the only actions.
				HyperLinkManuallyActivation.Enabled = false;
				HyperLinkManuallyRequest.Enabled = false;
				HyperLinkManageUsers.Enabled = false;
				HyperLinkImport.Enabled = false;
				HyperLinkUserSettings.Enabled = false;
				HyperLinkUserSettings2.Enabled = false;
				HyperLinkCustomizeViewAndModifyScreen.Enabled = false;
				HyperLinkReports.Enabled = false;
				HyperLinkViewAndModify.Enabled = false;
				HyperLinkTools.Enabled = false;
				HyperLinkRestartService.Enabled = false;
			}

			if (!lpwebfrontend.userloggedin.CanTools)
			{
				HyperLinkManuallyActivation.Visible = false;
				HyperLinkManuallyRequest.Visible = false;
				// Clearing the class attribute removes the cell styling that would otherwise
				// remain around the hidden links.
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

			if (base.IsPostBack==false)
			{
				// Manage mode is honoured only for administrators; anyone else editing through the
				// query string falls to the else branch and edits their own account.
				if (Request.Params["action"] == "manage" && lpwebfrontend.userloggedin.IsAdmininstrator)
				{
					lpwebfrontend.user4settings = lpwebfrontend.users.GetByID( Convert.ToInt32(lpwebfrontend.sSelectedIDUser,10) );
					lpwebfrontend.ManageUser = true;

					// The manage query is appended to the sibling links, so the settings pages
					// open in manage mode as well.
					HyperLinkUserSettings2.NavigateUrl = HyperLinkUserSettings2.NavigateUrl + "?action=manage";
					HyperLinkCustomizeViewAndModifyScreen.NavigateUrl = HyperLinkCustomizeViewAndModifyScreen.NavigateUrl + "?action=manage";
					DropDownListUsers.Visible = true;
				}
				else
				{
					lpwebfrontend.user4settings = lpwebfrontend.userloggedin;
					lpwebfrontend.ManageUser = false;
					DropDownListUsers.Visible = false;
				}

				// Both calls need user4settings, which is chosen just above. FillControls also
				// sets TextBoxUsername, which ValidatePassword compares against.
				FillLabels();
				FillControls();
			}
		}

		private void ButtonSave_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("ChngPwd.Save called");

			Save();
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("ChngPwd.Cancel called");

			// Cancel may leave only once no change is required. Otherwise it stays on the page and
			// shows a "specify field" error built from text ID 2.
			if (lpwebfrontend.IsPasswordRequired == false)
				Server.Transfer("LPWASTools.aspx");
			else
			{
				LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 2)) ;
				LabelError.Visible = true;
			}
		}

		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("Logout");

			// Abandoning the session drops the shared LPWebFrontend object, so the login page
			// starts fresh.
			Session.Abandon();
			Server.Transfer("Login.aspx");
		}
		#endregion

		private void DropDownListUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("ChngPwd.Userlist changed");
			// Non-administrators are ignored here, even though the list is shown only in manage
			// mode.
			if (!lpwebfrontend.userloggedin.IsAdmininstrator)
				return;

			// Switches the target user and stores its ID, so later loads with action=manage
			// resolve the same user. FillControls then refreshes the username box used by
			// ValidatePassword.
			lpwebfrontend.user4settings = lpwebfrontend.users.GetByUsername(DropDownListUsers.SelectedValue);
			lpwebfrontend.sSelectedIDUser = lpwebfrontend.user4settings.IDUser.ToString();
			FillControls();
		}

		/// <summary>
		/// Rejects passwords shorter than 5 characters and any password that contains the target
		/// username, ignoring case. For example, "abcd" fails on length. With username "anna",
		/// "Banana1" lowercases to "banana1", which contains "anna" and is rejected. LastIndexOf is
		/// used only as a containment test.
		/// </summary>
		private bool ValidatePassword(string Value)
		{
			LPWebFrontend.LogDebug("ChngPwd: ValidatePassword");
			bool bResult = true;
			if (Value.Length< 5)
			{
				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 145);
				LabelError.Visible = true;
				bResult = false;
			}
			else if (Value.ToLower().LastIndexOf(TextBoxUsername.Text.ToLower()) != -1)
			{
				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 146);
				LabelError.Visible = true;
				bResult = false;
			}
			return bResult;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load and click handlers are
			// attached before the page raises those events.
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
