/*
 * Holds one user account of the web front end and writes it back to tblUser. The account is either
 * built empty or copied from a DataTable row. Every tracked property setter raises a shared change
 * flag when the stored value differs, so Save only touches the database after a real change and
 * clears the flag once it succeeds. Save inserts when IDUser is -1 and then reads the new ID back;
 * otherwise it updates the row with that ID. Several getters substitute defaults for empty or
 * non-positive values, and those defaults are what Save writes.
 */
using System;
using System.Configuration;
using de.renvonex.common.swbase;

namespace LPWebFrontend
{
	public class LPWASUser
	{
		private string username;
		private string lastname;
		private string firstname;
		private string alias;
		private string email;
		private string language;
		private string lastlogin;
		private string dateformat;
		private string displayfieldswasrequest;
		private string displayfieldswasactivation;
		private string gridfontsize;
		private int gridrowcount;
		private int reportgentimeout;

		private int iduser;
		private bool loggedin;
		private bool isadmininstrator;
		private bool changepassword;
		private bool tools;
		private bool viewandmodify;
		private bool active;
		/// <summary>
		/// Set by the tracked property setters, never by IDUser or LoggedIn; while it is false,
		/// Save does no database work at all.
		/// </summary>
		private bool changed;

		public LPWASUser()
		{
			username = "";
			lastname = "";
			firstname = "";
			alias = "";
			email ="";
			language = "";
			dateformat ="";
			displayfieldswasrequest ="";
			displayfieldswasactivation = "";
			gridfontsize = "";
			gridrowcount = 0;
			iduser = 0;
			reportgentimeout = 0;
			loggedin = false;
			isadmininstrator = false;
			tools =false;
			viewandmodify = false;
			active =false;
			changepassword = false;
			changed=false;
		}

		/// <summary>
		/// Copies row number row of dt into the properties by matching column captions
		/// case-insensitively. Columns with other captions are ignored. Properties with no matching
		/// column keep their field defaults, which here are null for strings, 0 and false, because
		/// this constructor does not run the parameterless one.
		/// </summary>
		public LPWASUser(System.Data.DataTable dt, int row) 
		{
			LoggedIn=false;

			for (int i = 0; i < dt.Columns.Count; i++)
			{
				switch (dt.Columns[i].Caption.ToLower())
				{
					case "username": Username = dt.Rows[row].ItemArray.GetValue(i).ToString();break;
					case "lastname": Lastname = dt.Rows[row].ItemArray.GetValue(i).ToString();break;
					case "firstname": Firstname = dt.Rows[row].ItemArray.GetValue(i).ToString();break;
					case "alias":Alias = dt.Rows[row].ItemArray.GetValue(i).ToString(); break;
					case "email":Email = dt.Rows[row].ItemArray.GetValue(i).ToString(); break;
					case "language":Language = dt.Rows[row].ItemArray.GetValue(i).ToString(); break;
					case "lastlogin":Lastlogin = dt.Rows[row].ItemArray.GetValue(i).ToString(); break;
					case "dateformat": DateFormat = dt.Rows[row].ItemArray.GetValue(i).ToString(); break;
					case "displayfieldswasrequest": DisplayFieldsWASRequest = dt.Rows[row].ItemArray.GetValue(i).ToString(); break;
					case "displayfieldswasactivation": DisplayFieldsWASActivation = dt.Rows[row].ItemArray.GetValue(i).ToString(); break;
					case "gridfontsize": GridFontSize = dt.Rows[row].ItemArray.GetValue(i).ToString(); break;
					// Text that does not parse as a base-10 integer, such as the empty text of a
					// database null, falls back to 0.
					case "iduser":
						try{
							IDUser = Convert.ToInt32(dt.Rows[row].ItemArray.GetValue(i).ToString(),10);
						}catch(Exception){
							IDUser = 0;
						}
						break;
					case "gridrowcount":
						try{
							GridRowCount = Convert.ToInt32(dt.Rows[row].ItemArray.GetValue(i).ToString(),10);
						}catch(Exception){
							GridRowCount = 0;
						}
						break;
					case "reportgentimeout":
						try{
							ReportGenTimeout = Convert.ToInt32(dt.Rows[row].ItemArray.GetValue(i).ToString(),10);
						}catch(Exception){
							ReportGenTimeout = 0;
						}
						break;
					// Flag columns are converted by passing the column's text to SWUtil.isStrYes.
					case "isadministrator":
						IsAdmininstrator = SWUtil.isStrYes(dt.Rows[row].ItemArray.GetValue(i).ToString());
						break;
					case "tools":
						CanTools = SWUtil.isStrYes(dt.Rows[row].ItemArray.GetValue(i).ToString());
						break;
					case "viewandmodify":
						CanViewAndModify = SWUtil.isStrYes(dt.Rows[row].ItemArray.GetValue(i).ToString());
						break;
					case "isactive":
						IsActive = SWUtil.isStrYes(dt.Rows[row].ItemArray.GetValue(i).ToString());
						break;
					case "changepassword":
						ChangePassword = SWUtil.isStrYes(dt.Rows[row].ItemArray.GetValue(i).ToString());
						break;
				}
			}

			// Assigning through the setters above raised the change flag, so it is cleared to mark
			// the freshly loaded object as matching its row.
			changed = false;
		}

		public string Username{
			get{return username;}
			set{
				// The value passes through LPWebFrontend.ValidateString before both the comparison
				// and the store, so the flag rises only when the validated text differs; the other
				// name and text setters down to Lastlogin follow the same pattern.
				if(username !=LPWebFrontend.ValidateString(value))
					changed = true;
				username = LPWebFrontend.ValidateString(value);
			}
		}

		public string Lastname{
			get{return lastname;}
			set	{
					if(lastname != 	LPWebFrontend.ValidateString(value))
						changed = true;
					lastname =LPWebFrontend.ValidateString(value);
				}
		}

		public string Firstname{
			get{return firstname;}
			set	{
					if(firstname !=LPWebFrontend.ValidateString(value))
						changed = true;
					firstname =LPWebFrontend.ValidateString(value);
				}
		}

		public string Alias{
			get{return alias;}
			set{
				if(alias != LPWebFrontend.ValidateString(value))
					changed = true;
				alias =LPWebFrontend.ValidateString(value);
			}
		}

		public string Email{
			get{return email;}
			set{
				if(email != LPWebFrontend.ValidateString(value))
					changed = true;
				email = LPWebFrontend.ValidateString(value);
			}
		}

		public string Language{
			get{return language;}
			set{
				if(language != LPWebFrontend.ValidateString(value))
					changed = true;
				language =LPWebFrontend.ValidateString(value);
			}
		}
		public string Lastlogin{
			get{return lastlogin;}
			set	{
					if(lastlogin !=LPWebFrontend.ValidateString(value))
						changed = true;
					lastlogin = LPWebFrontend.ValidateString(value);
				}
		}

		public string DateFormat{
			get
			{
				// A null or empty format reads as "DD/MM/YYYY" and is stored back without raising
				// the change flag, so a later Save writes this default.
				if(dateformat == null || dateformat == "")
					dateformat = "DD/MM/YYYY";
				return dateformat;
			}
			set	{
					// Unlike the name setters, this setter and the following string setters store
					// the value without ValidateString.
					if(dateformat != value)
						changed = true;
					dateformat = value;}
		}

		public string DisplayFieldsWASRequest{
			get{return displayfieldswasrequest;}
			set{
				if(displayfieldswasrequest != value)
					changed = true;
				displayfieldswasrequest = value;
			}
		}

		public string DisplayFieldsWASActivation{
			get{return displayfieldswasactivation;}
			set{
				if(displayfieldswasactivation != value)
					changed = true;
				displayfieldswasactivation = value;
			}
		}

		public string GridFontSize{
			get{
				// A null or empty size reads as "8pt" and is stored back the same way as the date
				// format default.
				if(gridfontsize == null || gridfontsize == "")
					gridfontsize = "8pt";
				return gridfontsize;
			}
			set{
				if(gridfontsize != value)
					changed = true;
				gridfontsize = value;
			}
		}

		/// <summary>
		/// Not change-tracked; Save treats -1 as "insert" and any other value as the idUser of the
		/// row to update.
		/// </summary>
		public int IDUser{
			get{return iduser;}

			set{iduser = value;}
		}

		public int GridRowCount{
			get
			{
				// Zero or negative reads as 20; for example, a row with GridRowCount 0 shows 20
				// rows, and Save writes 20.
				if(gridrowcount <= 0)
					gridrowcount = 20;
				return gridrowcount;
			}
			set{
				if(gridrowcount != value)
					changed = true;
				gridrowcount = value;
			}
		}

		public int ReportGenTimeout{
			get{
				// Zero or negative reads as 2; for example, a timeout left at 0 by a failed parse
				// is saved as 2.
				if(reportgentimeout <= 0)
					reportgentimeout = 2;
				return reportgentimeout;
			}
			set{
				if(reportgentimeout != value)
					changed = true;
				reportgentimeout = value;
			}
		}

		/// <summary>
		/// Session state only: it does not raise the change flag, and Save never writes it.
		/// </summary>
		public bool LoggedIn{
			get{return loggedin;}
			set{
				loggedin = value;
			}
		}

		public bool IsAdmininstrator{
			get{return isadmininstrator;}
			set{	
				if(isadmininstrator != value)
					changed = true;
				isadmininstrator = value;}
		}

		public bool CanTools{
			get{return tools;}
			set{
				if(tools != value)
					changed = true;
				tools = value;}
		}

		public bool CanViewAndModify{
			get{return viewandmodify;}
			set{
				if(viewandmodify != value)
					changed = true;
				viewandmodify = value;
			}
		}

		public bool IsActive{
			get{return active;}
			set{
				if(active !=value)
					changed= true;
				active = value;
			}
		}

		public bool ChangePassword{
			get{return changepassword;}
			set{
				if(changepassword != value)
				changed= true;
				changepassword = value;}
		}

		// Saves a new or an existing user to the database
		public bool Save(string loggedinuser)
		{
			// ID has to be set for updating a user
			if(changed){
				string sSQL = "";
				// Any ID other than -1 counts as an existing row. The flags are embedded through
				// LPWebFrontend.BoolToSQL and the two integers are concatenated via their
				// defaulting getters, while all text goes in as parameters.
				if(IDUser != -1)
				{
					sSQL = "Update tblUser set Username=@Username, Firstname=@Firstname, Lastname=@Lastname, Alias=@Alias, email=@Email" +
						", IsAdministrator=" + LPWebFrontend.BoolToSQL(IsAdmininstrator) +
						", ViewAndModify=" + LPWebFrontend.BoolToSQL(CanViewAndModify) +
						", Tools=" + LPWebFrontend.BoolToSQL(CanTools) + 
						", IsActive=" + LPWebFrontend.BoolToSQL(IsActive) +
						", ChangePassword=" + LPWebFrontend.BoolToSQL(ChangePassword) +
						", Language=@Language, DateFormat=@DateFormat" +
						", GridFontSize=@GridFontSize"+
						", GridRowCount="+GridRowCount+
						", DisplayFieldsWASActivation=@DisplayFieldsWASActivation"+
						", DisplayFieldsWASRequest=@DisplayFieldsWASRequest"+
						", ReportGenTimeout="+ReportGenTimeout+
						", Modified=getdate(), ModifiedBy=@LoggedInUser"+					
						" Where idUser="+IDUser;
				}
				else
				{
					sSQL = "Insert into tblUser (Username, Password, Firstname, Lastname, Alias, email, IsAdministrator, ViewAndModify, Tools, IsActive, ChangePassword, Language, DateFormat, GridFontSize, GridRowCount, DisplayFieldsWASActivation, DisplayFieldsWASRequest, ReportGenTimeout, Created, CreatedBy) Values(" +
						"@Username, '', @Firstname, @Lastname, @Alias, @Email, " +
						LPWebFrontend.BoolToSQL(IsAdmininstrator) + ", " + LPWebFrontend.BoolToSQL( CanViewAndModify) + ", " +
						LPWebFrontend.BoolToSQL(CanTools) + ", " + LPWebFrontend.BoolToSQL (IsActive) + ", " + 
						LPWebFrontend.BoolToSQL(ChangePassword) + ", @Language" +
						", @DateFormat, @GridFontSize, "+GridRowCount+", @DisplayFieldsWASActivation, @DisplayFieldsWASRequest, "+ReportGenTimeout+
						", getdate(), @LoggedInUser)";
				}
				// The connection string is read from the "db" application setting.
				string sConnection = ConfigurationSettings.AppSettings["db"];


				System.Data.SqlClient.SqlConnection dbConnection = new System.Data.SqlClient.SqlConnection(sConnection);
				try{
					dbConnection.Open();

					System.Data.SqlClient.SqlCommand dbCommand = new System.Data.SqlClient.SqlCommand(sSQL,dbConnection);
					// Null strings are sent as empty strings; DateFormat and GridFontSize already
					// arrive with their defaults from the getters.
					dbCommand.Parameters.AddWithValue("@Username", Username ?? "");
					dbCommand.Parameters.AddWithValue("@Firstname", Firstname ?? "");
					dbCommand.Parameters.AddWithValue("@Lastname", Lastname ?? "");
					dbCommand.Parameters.AddWithValue("@Alias", Alias ?? "");
					dbCommand.Parameters.AddWithValue("@Email", Email ?? "");
					dbCommand.Parameters.AddWithValue("@Language", Language ?? "");
					dbCommand.Parameters.AddWithValue("@DateFormat", DateFormat ?? "");
					dbCommand.Parameters.AddWithValue("@GridFontSize", GridFontSize ?? "");
					dbCommand.Parameters.AddWithValue("@DisplayFieldsWASActivation", DisplayFieldsWASActivation ?? "");
					dbCommand.Parameters.AddWithValue("@DisplayFieldsWASRequest", DisplayFieldsWASRequest ?? "");
					dbCommand.Parameters.AddWithValue("@LoggedInUser", loggedinuser ?? "");
					dbCommand.ExecuteNonQuery();

					if(IDUser == -1)	
					{
						// The new ID is looked up by username; with duplicate usernames the newest
						// row (the one just inserted) is used, and no row makes this throw into the catch.
						sSQL = "Select max(idUser) from tblUser where Username=@Username";
						System.Data.SqlClient.SqlDataAdapter oDataAdapter = new System.Data.SqlClient.SqlDataAdapter(sSQL, dbConnection);
						oDataAdapter.SelectCommand.Parameters.AddWithValue("@Username", Username ?? "");
						// Create a dataset
						System.Data.DataSet myDataSet = new System.Data.DataSet() ;

						// Fill the dataset using the data adapter
						oDataAdapter.Fill(myDataSet);

						
						// The aggregate value is parsed as base 10 into IDUser, which makes later
						// saves of this object update that row.
						IDUser = Convert.ToInt32(myDataSet.Tables[0].Rows[0].ItemArray.GetValue(0).ToString(),10);
					
					}
				
				}catch(Exception e){
					// Any failure, including the ID lookup after an insert, is logged and reported
					// as false, and the change flag stays set.
					LPWebFrontend.LogError("failed to save user: ", e);
					return false;
				}finally{
					// Runs both on success and on the early return false, so the connection is
					// closed either way.
					dbConnection.Close();
				}
				changed = false;

			}
			// Also reached when nothing was pending, in which case no database work took place.
			return true;
		}
	}
}
