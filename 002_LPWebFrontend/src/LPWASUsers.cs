/*
 * Keeps a list of LPWASUser objects built from the first table of a DataSet and finds them by
 * position, ID, username or login state. New users get fixed defaults and an ID of -1 so that
 * their Save inserts them. They join the list only if that insert succeeds. The two update methods
 * change the list's own instance of a user and write only their own columns to tblUser.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace LPWebFrontend
{
	public class LPWASUsers: System.Collections.CollectionBase
	{
		/// <summary>
		/// ds must contain at least one table; each of its rows becomes one user, in row order.
		/// </summary>
		public LPWASUsers(DataSet ds)
		{
			if(ds.Tables[0].Rows.Count>0){
				for(int i =0; i<ds.Tables[0].Rows.Count;i++){
					LPWASUser user= new LPWASUser(ds.Tables[0], i);
					Add(user);
				}
			}
		}


		public void Add(LPWASUser obj) 
		{ 
			List.Add(obj); 
		}

		public int AddNew(LPWASUser obj, string loggedinuser){
			return New(obj, loggedinuser);
		}

		public LPWASUser Get(int index) {return List[index] as LPWASUser;}

		public LPWASUser GetLoggedInUser(){

			for(int i=0; i< this.Count; i++)
				if(Get(i).LoggedIn)
					return Get(i);
			return null;

		}

		public LPWASUser GetByID(int id){
			for(int i=0; i< this.Count; i++)
				if(Get(i).IDUser == id)
					return Get(i);
			return null;
		}

		/// <summary>
		/// Both sides are lowercased, so the match ignores case and name must not be null;
		/// RemoveByUsername below compares exactly.
		/// </summary>
		public LPWASUser GetByUsername(string name){
			for(int i=0; i< this.Count; i++)
				if(Get(i).Username.ToLower() == name.ToLower())
					return Get(i);
			return null;
		}

		public void RemoveByID(int id){
			for(int i=0; i< this.Count; i++)
				if(Get(i).IDUser == id)
					RemoveAt(i);
		}

		public void RemoveByUsername(string name){
			for(int i=0; i< this.Count; i++)
				if(Get(i).Username == name)
					RemoveAt(i);
		}

		/// <summary>
		/// The user's IDUser must be in this list, because the values are copied onto the list's
		/// instance found by GetByID. They pass through the defaulting getters, so a GridRowCount
		/// of 0 is written as 20. That instance's change flag is not cleared here.
		/// </summary>
		public bool UpdateUserSettings(LPWASUser user){
			LPWASUser tUser = GetByID(user.IDUser);
			tUser.GridFontSize = user.GridFontSize;
			tUser.GridRowCount = user.GridRowCount;
			tUser.DateFormat = user.DateFormat;
			tUser.ReportGenTimeout = user.ReportGenTimeout;

			string sSQL = "UPDATE tblUser set GridRowCount="+tUser.GridRowCount+
				", ReportGenTimeOut="+tUser.ReportGenTimeout+", GridFontSize=@GridFontSize"+
				", DateFormat=@DateFormat" +
				" where iduser="+tUser.IDUser;
			string sConnection = ConfigurationSettings.AppSettings["db"];

			SqlConnection dbConnection = new SqlConnection(sConnection);
			try{
				SqlCommand dbCommand = new SqlCommand(sSQL,dbConnection);
				dbCommand.Parameters.AddWithValue("@GridFontSize", tUser.GridFontSize ?? "");
				dbCommand.Parameters.AddWithValue("@DateFormat", tUser.DateFormat ?? "");
				dbConnection.Open();
				
				dbCommand.ExecuteNonQuery();
			}catch(Exception){
				// Errors are reported as false without logging, and the in-memory copy keeps the
				// new values either way.
				return false;
			}finally{
				dbConnection.Close();
			}

			return true;

		}

		public bool UpdateUserDisplayFields(string acts, string reqs, LPWASUser user){
			LPWASUser tUser = GetByID(user.IDUser);
			tUser.DisplayFieldsWASActivation = acts;
			tUser.DisplayFieldsWASRequest = reqs;
			

			string sSQL = "UPDATE tblUser set DisplayFieldsWASActivation=@DisplayFieldsWASActivation"+
				", DisplayFieldsWASRequest=@DisplayFieldsWASRequest"+
				" where idUser="+tUser.IDUser;
			string sConnection = ConfigurationSettings.AppSettings["db"];

			SqlConnection dbConnection = new SqlConnection(sConnection);
			try{
				SqlCommand dbCommand = new SqlCommand(sSQL,dbConnection);
				dbCommand.Parameters.AddWithValue("@DisplayFieldsWASActivation", tUser.DisplayFieldsWASActivation ?? "");
				dbCommand.Parameters.AddWithValue("@DisplayFieldsWASRequest", tUser.DisplayFieldsWASRequest ?? "");
				dbConnection.Open();
				
				dbCommand.ExecuteNonQuery();
			}catch(Exception){
				return false;
			}finally{
				dbConnection.Close();
			}

			return true;

		}

		/// <summary>
		/// Forcing IDUser to -1 makes Save insert. These defaults replace whatever the caller set
		/// for these settings, and ChangePassword is switched on. Returns the ID read back after
		/// the insert, or -1 if saving failed.
		/// </summary>
		private int New(LPWASUser user, string loggedinuser){
			user.IDUser = -1;
			user.ChangePassword=true;
			user.GridFontSize = "10pt";
			user.GridRowCount = 50;
			user.DateFormat = "DD/MM/YYYY";
			user.ReportGenTimeout = 15;
			user.DisplayFieldsWASActivation = "Check Licence Days;Entry Key;Is Locked;Key Type;Maximum Tries;Module ID;Project name;Tries";
			user.DisplayFieldsWASRequest = "Request Time;Customer Name;eMail;Module ID;OEM Name;Project name;Request Type;Result;Entry Key";
				
			if(user.Save(loggedinuser)){
				Add(user);
				return user.IDUser;
			}
			else
				return -1;

		}
	}



}
