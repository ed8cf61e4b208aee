/*
 * Shows the localized login form and checks the entered credentials against the user table in the
 * database named by the db setting. Page_Load builds a fresh LPWebFrontend on every request and,
 * on first display, sets the log level, loads the language file and fills the label texts.
 * Login_Click then stores that object in session under "LPWebFrontend" and queries for a matching
 * user. On success it loads the user's data, records the login time and moves on to the password
 * change page or the reports page. Errors are shown in LabelError rather than thrown to the
 * caller.
 */
namespace LPWebFrontend {
		using System;
		using System.Data;
		using System.Data.SqlClient;
		using System.Web;
		using System.Web.UI.WebControls;
		using System.Configuration;
		using System.Web.Security;
		using System.Xml.Xsl;
		using System.Security.Principal;
		using de.renvonex.common.swbase;


		using System.Web.UI.HtmlControls;

			/// <summary>
			///	WebForm1 class.
			///	</summary>
		public class WebFormLogin : System.Web.UI.Page {
			protected System.Web.UI.WebControls.TextBox TextBoxUsername;
			protected System.Web.UI.WebControls.TextBox TextBoxPassword;
			protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorUsername;
			protected System.Web.UI.WebControls.Label LabelError;
			protected System.Web.UI.WebControls.TextBox TextBoxErrors;
			protected System.Web.UI.WebControls.Button Login;
			protected System.Web.UI.WebControls.Label LabelUsername;
			protected System.Web.UI.WebControls.Label LabelPassword;
			protected System.Web.UI.HtmlControls.HtmlForm Form1;
			protected System.Web.UI.HtmlControls.HtmlInputHidden TextBoxScreenWidth;
			protected System.Web.UI.WebControls.Label LabelVersion;
			/// <summary>
			/// Created anew in every Page_Load, postbacks included, so Login_Click always works on
			/// a cleared instance and never on one left from an earlier request.
			/// </summary>
			private LPWebFrontend lpwebfrontend;
	
			private void Page_Load(object sender, System.EventArgs e) {
				LabelError.Text = "";
				LabelError.Visible = false;
				lpwebfrontend = new LPWebFrontend();
				lpwebfrontend.Clear();
				// Checked on every request, postbacks included, so the message stays visible as
				// long as the request parameters still carry timeout=true.
				if(Request.Params["timeout"] == "true")
				{
					LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 255);
					LabelError.Visible = true;
				}
				
				if(!(IsPostBack)) 
				{	
					try
					{
						try
						{
							// A missing key makes Convert.ToInt32 return 0, and non-numeric text
							// throws and is caught below, so both cases end at log level 0; for
							// example "3" gives 3.
							LPWebFrontend.LogLevel = Convert.ToInt32(ConfigurationSettings.AppSettings["loglevel"], 10);
						}catch(Exception )
						{
							LPWebFrontend.LogLevel = 0;
						}
						LPWebFrontend.LogPaging("Login.aspx");
						// The language file must be read before the getTextForID calls that
						// follow; if reading fails, the remaining label texts are skipped and the
						// exception message is shown instead.
						LPWASLanguageCollection.ReadLanguageFile(ConfigurationSettings.AppSettings["languagefile"]);
						LabelUsername.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 1);
						LabelPassword.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 2);
						Login.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 3);
						this.RequiredFieldValidatorUsername.ErrorMessage = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 1));
						LabelVersion.Text = "Version " + lpwebfrontend.Version;
					}catch(Exception e1)
					{
						LPWebFrontend.LogError("Error while reading language file: ", e1);
						LabelError.Text = e1.Message;
						LabelError.Visible=true;
					}

				}
			}
	
		#region Web Form Designer generated code
			override protected void OnInit(EventArgs e) {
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
			private void InitializeComponent() {    
				this.Login.Click += new System.EventHandler(this.Login_Click);
				this.Load += new System.EventHandler(this.Page_Load);
			}
		#endregion
			
		private void Login_Click(object sender, System.EventArgs e) {
			LPWebFrontend.LogAction("Login called for User: " + TextBoxUsername.Text);

			string userTable = "tblUser";
			bool notRedirected = true;
			// Stored before the credentials are checked, so the session holds this object even
			// when the login fails; other pages read it back under this key.
			Session.Add("LPWebFrontend", lpwebfrontend);
			// Both fields must pass IsValidString before any database work; otherwise only the
			// invalid-entries text is shown.
			if(LPWebFrontend.IsValidString(TextBoxUsername.Text) && LPWebFrontend.IsValidString(TextBoxPassword.Text))
			{
				String password = "";

				String sConnectionString = ConfigurationSettings.AppSettings["db"];
				// An empty password box leaves password as "", which the query below matches only
				// against a null stored password; any other input is compared as the SHA-1 hex
				// hash that FormsAuthentication produces.
				if(TextBoxPassword.Text != "")
					password = FormsAuthentication.HashPasswordForStoringInConfigFile(TextBoxPassword.Text, "sha1");
				// Column order matters: CanLogin reads IsActive as column 0, and the session alias
				// is taken from column 1.
				String SQLString = "SELECT IsActive, Alias FROM " + userTable + " WHERE Username=@Username AND (Password=@Password OR (Password is null AND @Password=''))";
				SqlConnection spConnection = new SqlConnection(sConnectionString);
				SqlDataAdapter myCommand = new SqlDataAdapter(SQLString, spConnection);
				myCommand.SelectCommand.Parameters.AddWithValue("@Username", TextBoxUsername.Text);
				myCommand.SelectCommand.Parameters.AddWithValue("@Password", password);
				DataSet ds = new DataSet();
				try{
					spConnection.Open();
					myCommand.Fill(ds);
					// No rows means the username and password pair did not match; if several rows
					// match, only the first is used.
					if(ds.Tables[0].Rows.Count > 0)
					{
						if(CanLogin(ds))
						{
							// BEI ERFOLGREICHEM LOGIN:
							lpwebfrontend.ApplicationPath = Request.ApplicationPath;
							lpwebfrontend.InitUsers(TextBoxUsername.Text);
							lpwebfrontend.userloggedin = lpwebfrontend.users.GetByUsername(TextBoxUsername.Text);
							lpwebfrontend.sLanguage = lpwebfrontend.userloggedin.Language;
							SqlCommand cmd = new SqlCommand();
							cmd.Connection = spConnection;
							try{
								// Matches on the same hashed password as the select; a failure
								// here is only logged and does not stop the login.
								cmd.CommandText = "UPDATE tblUser set LastLogin=getdate() WHERE Username=@Username AND Password=@Password";
								cmd.Parameters.AddWithValue("@Username", TextBoxUsername.Text);
								cmd.Parameters.AddWithValue("@Password", password);
								cmd.ExecuteNonQuery();
							}catch(SqlException se)
							{
								LPWebFrontend.LogError("Error while updating tblUser: ", se);
							}
							Session.Add("Username", TextBoxUsername.Text);
							Session.Add("Alias", ds.Tables[0].Rows[0].ItemArray.GetValue(1).ToString());
							LPWebFrontend.LogDebug("Login successful");
							// An empty password, or a user flagged to change it, is sent to the
							// change page with IsPasswordRequired set on the shared session
							// object, so that page can read the flag.
							if(TextBoxPassword.Text == "" || lpwebfrontend.userloggedin.ChangePassword)
							// Passwort wechseln erforderlich!
							{
								lpwebfrontend.IsPasswordRequired = true;
								Server.Transfer("LPWASChangePassword.aspx");	
							}else{
								lpwebfrontend.IsPasswordRequired = false;
								// Cleared before Response.Redirect, which ends the request by
								// throwing; the catch below then stays silent instead of showing
								// that exception as a login error.
								notRedirected = false;
								Response.Redirect("LPWASReports.aspx");
							}
						}else{
							LPWebFrontend.LogDebug("User not active!");
							LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 228);
							// Kann nicht einloggen -> nicht aktiviert!
							LabelError.Visible = true;
						}
						
					}else{
						// BEI FEHLGESCHLAGENEM LOGIN:		---Fehlschlag
						LPWebFrontend.LogDebug("Login failed!");
						LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 15);
						LabelError.Visible = true;
					}
				}catch(Exception ex)
				{
					if(notRedirected) {	// Do not show exception when redirected!!!! 
						LPWebFrontend.LogError("Error during Login: ", ex);
						LabelError.Text = ex.Message;
						LabelError.Visible=true;
					}
				}finally{
					// Runs after a redirect as well, closing the connection that both the adapter
					// and the update command used.
					spConnection.Close();
				}
			}else{
				LPWebFrontend.LogDebug("Entries not valid!");
				LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 16);
				LabelError.Visible = true;
			}
		}
		/// <summary>
		/// Decides activation from the IsActive column of the first matched row only; the text test
		/// itself is left to SWUtil.isStrYes.
		/// </summary>
		private bool CanLogin(DataSet ds)
		{
			if(SWUtil.isStrYes(ds.Tables[0].Rows[0].ItemArray.GetValue(0).ToString()))
				return true;
			else
				return false;
		}
	}
}
