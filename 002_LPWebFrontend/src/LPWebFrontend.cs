using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Reflection;
using System.Text;
using System.Web;
using WelnoRio;

namespace LPWebFrontend
{
	/// <summary>
	/// The state of one logged-in session (kept in Session["LPWebFrontend"]) and the helpers that the pages share.
	/// </summary>
	public class LPWebFrontend
	{
		#region "Members"
		public string sLanguage;
		public string ApplicationPath;
		public LPWASUser userloggedin;
		public LPWASUser user4settings;
		public LPWASUsers users;
		public bool IsPasswordRequired;
		public bool ManageUser;
		public string sSelectedIDUser;
		public LpWeb.WebProjects projects;
		public string sProject;
		public string sAjaxDate;

		// reports
		public int iReport;
		public string sCurrentReportName;
		public string sReportName;
		public string sSQLReport;
		public string sShowReports;
		public string sSearchCondition;
		public DataSet dsReport;
		public string sRepFilterProject;
		public string sRepFilterEntryKey;
		public string sRepFilterFrom;
		public string sRepFilterTo;
		public string sRepFilterField;
		public string sRepFilterCondition;
		public string sRepFilterValue;
		public string sRepFilterCustomername;

		// manual request and manual activation: the form fields and the drop-down lists that the Ajax calls change
		public ManuallyRequestFields mrFields;
		public ManuallyActivationFields maFields;
		public System.Web.UI.WebControls.DropDownList ddlManualyRequest;
		public System.Web.UI.WebControls.DropDownList ddlInstCodeTypes;
		public System.Web.UI.WebControls.DropDownList ddlManualyActivation;

		// view and modify, and the activation and request editors
		public int iViewAndModify;
		public string sCurrentViewAndModifyName = "";
		public string sShowGrid = "";
		public string sSelectedIDActivation = "";
		public string sSelectedIDRequest = "";
		public string sSQLActivation = "";
		public string sSQLRequest = "";
		public string sShowActivations = "";
		public string sShowRequests = "";
		public string sShowCustomername = "", sShowEntrkey = "", sShowSearchvalue = "";
		public int iShowCondition, iShowProject, iShowSearchfield, iShowDirection, iShowOrder;
		public string sStatus = "", sOrgStatus = "";
		public DataSet dsVnM;

		// CSV export and PDF of a report: the export type (report or view) and the error text of the last Ajax call
		public string sExportType = "";
		public string ErrorString = "";
		#endregion

		#region "Properties"
		public string Version
		{
			get{return Assembly.GetExecutingAssembly().GetName().Version.ToString();}
		}
		#endregion

		#region "Methods"
		/// <summary>
		/// Resets the session to its defaults: no user, the language english, no report.
		/// </summary>
		public void Clear()
		{
			sLanguage = "english";
			ApplicationPath = "";
			userloggedin = null;
			user4settings = null;
			users = null;
			IsPasswordRequired = false;
			ManageUser = false;
			sSelectedIDUser = "-1";
			projects = new LpWeb.WebProjects();
			sProject = "";
			sAjaxDate = "";
			iReport = 0;
			sCurrentReportName = "";
			sReportName = "";
			sSQLReport = "";
			sShowReports = "";
			sSearchCondition = "";
			dsReport = null;
			sRepFilterProject = sRepFilterEntryKey = sRepFilterFrom = sRepFilterTo = "";
			sRepFilterField = sRepFilterCondition = sRepFilterValue = sRepFilterCustomername = "";
		}

		/// <summary>
		/// Reads every user of tblUser and marks the given one as logged in.
		/// </summary>
		public void InitUsers(string username)
		{
			SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM tblUser", new SqlConnection(ConfigurationSettings.AppSettings["db"]));
			DataSet ds = new DataSet();
			adapter.Fill(ds);
			users = new LPWASUsers(ds);
			LPWASUser user = users.GetByUsername(username);
			if (user != null)
				user.LoggedIn = true;
		}

		public ArrayList String2ArrayList(string sString, string sSeperator)
		{
			return clDataGrid.String2ArrayList(sString, sSeperator);
		}

		/// <summary>
		/// Reads a date typed in the user's date format (DD/MM/YYYY, MM/DD/YYYY or DD.MM.YYYY); throws when it is none.
		/// </summary>
		public DateTime GetDateFromFormated(string date)
		{
			string format = userloggedin.DateFormat;
			char seperator = format.IndexOf(".") != -1 ? '.' : '/';
			string[] parts = date.Trim().Split(' ')[0].Split(seperator);
			string[] names = format.Split(seperator);
			if (parts.Length != 3 || names.Length != 3)
				throw new FormatException("The date " + date + " doesn't match the format " + format);
			int day = 0, month = 0, year = 0;
			for (int i = 0; i < 3; i++)
			{
				int value = Convert.ToInt32(parts[i], 10);
				if (names[i] == "DD" || names[i] == "TT") day = value;
				else if (names[i] == "MM") month = value;
				else year = value;
			}
			return new DateTime(year, month, day);
		}

		/// <summary>
		/// The date as a quoted SQL literal, e.g. '2005-12-31 00:00:00'.
		/// </summary>
		public string GetSQLDate(DateTime date)
		{
			return "'" + date.ToString("yyyy-MM-dd HH:mm:ss") + "'";
		}

		/// <summary>
		/// Puts the search condition (which begins with WHERE or AND) before the statement's own GROUP BY or ORDER BY,
		/// found outside parentheses so that those of sub-selects are passed over; at the end when there is none.
		/// </summary>
		public string IntegrateSearchInSQL(string sql, string search)
		{
			int depth = 0;
			string lower = sql.ToLower();
			for (int i = 0; i < sql.Length; i++)
			{
				if (sql[i] == '(') depth++;
				else if (sql[i] == ')') depth--;
				else if (depth == 0 && (String.CompareOrdinal(lower, i, " group by", 0, 9) == 0 || String.CompareOrdinal(lower, i, " order by", 0, 9) == 0))
					return sql.Substring(0, i) + " " + search + sql.Substring(i);
			}
			return sql + " " + search;
		}

		/// <summary>
		/// The database value(s) that the value rules of WelnoRio show as the typed text, joined with ","; the typed
		/// text itself when no rule shows it.
		/// </summary>
		public string GetSearchValueForUpdatedField(string field, string value)
		{
			clMDTableField tableField = new clModifyData(HttpContext.Current.Server.MapPath("pagecontent/WelnoRioModifyData.xml")).GetFieldByName(field);
			string result = "";
			if (tableField != null && tableField.Values != null)
				for (int i = 0; i < tableField.Values.Count; i++)
					if (tableField.Values.Get(i).ModifiedValue != null && tableField.Values.Get(i).ModifiedValue.ToLower() == value.Trim().ToLower())
						result += (result == "" ? "" : ",") + tableField.Values.Get(i).DatabaseValue;
			return result == "" ? value : result;
		}

		#region "Field lists"
		private static string Fields(string alias, string table, string[] fields, string[] shared, bool prefix)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string field in fields)
			{
				if (sb.Length > 0) sb.Append(", ");
				sb.Append(alias + "." + field);
				if (prefix && Array.IndexOf(shared, field) != -1)
					sb.Append(" as " + table + "_" + field);
			}
			return sb.ToString();
		}

		private static readonly string[] ActivationFields = { "idWASActivation", "Projectname", "ModuleID", "Keytype", "Entrykey", "IsLocked", "Tries", "MaxTries", "CheckLicenceDays", "ExternalGroup", "ExternalID", "Created", "Modified" };
		private static readonly string[] RequestFields = { "idWASRequest", "Projectname", "LicenceID", "eMail", "TheKey", "FileVersion", "FileDate", "LPVersion", "Customername", "OEMname", "RunNo", "ModuleID", "IPAddress", "RequestTime", "Requesttype", "Result", "Hostname", "Ticket" };
		private static readonly string[] HistoryFields = { "idHistory", "Result", "Active" };
		private static readonly string[] CustomerInfoFields = { "idCustomerInfo", "CompanyName", "FirstName", "LastName", "Salutation", "AcademicTitle", "JobTitle", "StreetAddress1", "StreetAddress2", "ZIP", "City", "State", "Country", "Phone1", "Phone2", "Language", "WebAddress", "Newsletter1", "Newsletter2", "Newsletter3", "Newsletter4", "Customer1", "Customer2", "EntryKey", "Projectname", "eMail" };

		/// <summary>
		/// The columns of tblWASActivation; they keep their names beside the other tables, so the prefix and the
		/// GROUP BY form give the same list.
		/// </summary>
		public string GetTblWASActivationFields(string alias, bool prefix)
		{
			return Fields(alias, "tblWASActivation", ActivationFields, new string[0], prefix);
		}

		public string GetTblWASActivationFields(string alias, bool prefix, bool forGroupBy)
		{
			return GetTblWASActivationFields(alias, prefix && !forGroupBy);
		}

		/// <summary>
		/// The columns of tblWASRequest, idWASRequest first; with the prefix, those that other tables share are
		/// named tblWASRequest_&lt;column&gt;.
		/// </summary>
		public string GetTblWASRequestFields(string alias, bool prefix)
		{
			return Fields(alias, "tblWASRequest", RequestFields, new string[] { "Projectname", "ModuleID", "eMail", "Result" }, prefix);
		}

		public string GetTblHistoryFields(string alias, bool prefix)
		{
			return Fields(alias, "tblHistory", HistoryFields, new string[] { "Result" }, prefix);
		}

		public string GetTblCustomerInfoFields(string alias, bool prefix)
		{
			return Fields(alias, "tblCustomerInfo", CustomerInfoFields, new string[] { "Projectname", "eMail", "Language" }, prefix);
		}
		#endregion

		/// <summary>
		/// The installation codes of a request to the licence web service: "&lt;type&gt;:&lt;code&gt;", or "" for the type "0" (none).
		/// </summary>
		public static string InstCodeString(string instCode, string instCodeType)
		{
			if (instCodeType == null || instCodeType == "" || instCodeType == "0")
				return "";
			return instCodeType + ":" + instCode;
		}

		/// <summary>
		/// The date in the user's date format, followed by " hh:mm:ss" (callers take the time off).
		/// </summary>
		public string GetFormatedDateString(DateTime date)
		{
			return clDataGrid.getFormatedDate(date, userloggedin.DateFormat);
		}

		/// <summary>
		/// The data set with the display values of WelnoRio's value rules, dates in the user's format.
		/// </summary>
		public DataSet GetUpdatedDataSet(DataSet ds, string xmlpath)
		{
			return clDataGrid.ModifyDataSet(ds, xmlpath, userloggedin.DateFormat);
		}

		// the display texts (language ids) of the View and Modify columns and their columns in tblWASActivation and tblWASRequest
		private static readonly int[] ActivationTextIDs = { 85, 46, 37, 39, 35, 70, 36, 71, 87, 88 };
		private static readonly string[] ActivationTextFields = { "Projectname", "ModuleID", "Keytype", "Entrykey", "IsLocked", "Tries", "MaxTries", "CheckLicenceDays", "ExternalGroup", "ExternalID" };
		private static readonly int[] RequestTextIDs = { 85, 44, 45, 39, 95, 96, 97, 38, 98, 99, 46, 47, 100, 68, 69 };
		private static readonly string[] RequestTextFields = { "Projectname", "LicenceID", "eMail", "TheKey", "FileVersion", "FileDate", "LPVersion", "Customername", "OEMname", "RunNo", "ModuleID", "IPAddress", "RequestTime", "Requesttype", "Result" };

		/// <summary>
		/// True when the user's display fields of the table (tblWASActivation or tblWASRequest) hold the display text.
		/// </summary>
		public bool IsFieldVisible(string text, string table)
		{
			string fields = table == "tblWASActivation" ? userloggedin.DisplayFieldsWASActivation : userloggedin.DisplayFieldsWASRequest;
			return String2ArrayList(fields ?? "", ";").Contains(text);
		}

		/// <summary>
		/// The column of the table that View and Modify shows under the display text; the text itself when there is none.
		/// </summary>
		public string GetDBFieldName(string text, string table)
		{
			bool activation = table == "tblWASActivation";
			int[] ids = activation ? ActivationTextIDs : RequestTextIDs;
			for (int i = 0; i < ids.Length; i++)
				if (LPWASLanguageCollection.getTextForID(sLanguage, ids[i]) == text)
					return (activation ? ActivationTextFields : RequestTextFields)[i];
			return text;
		}

		public string GetTblAnswerFields(string alias)
		{
			return Fields(alias, "tblAnswer", new string[] { "idAnswer", "SentKey" }, new string[0], false);
		}

		public string GetTblInstCodeFields(string alias, bool prefix)
		{
			return Fields(alias, "tblInstCode", new string[] { "idInstCode", "Code", "InstCode" }, new string[0], prefix);
		}

		public string ArrayList2String(ArrayList list, string sSeperator)
		{
			return String.Join(sSeperator, (string[])list.ToArray(typeof(string)));
		}

		/// <summary>
		/// Writes the first table as a CSV file (UTF-8 with byte order mark): a line of the column captions, then one
		/// line per row, separated by ";" as the import reads them; a value holding ; " or a line break is quoted.
		/// </summary>
		public void Export(DataSet ds, string path)
		{
			DataTable table = ds.Tables[0];
			StringBuilder csv = new StringBuilder();
			for (int i = 0; i < table.Columns.Count; i++)
				csv.Append(i == 0 ? "" : ";").Append(CSVValue(table.Columns[i].Caption));
			csv.Append("\r\n");
			foreach (DataRow row in table.Rows)
			{
				for (int i = 0; i < table.Columns.Count; i++)
					csv.Append(i == 0 ? "" : ";").Append(CSVValue(row[i].ToString()));
				csv.Append("\r\n");
			}
			System.IO.File.WriteAllText(path, csv.ToString(), new UTF8Encoding(true));
		}

		private static string CSVValue(string value)
		{
			return value.IndexOfAny(new char[] { ';', '"', '\r', '\n' }) == -1 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Writes the search of the report page into the item Filter of the report header, e.g.
		/// "Search criteria: Project: DemoProject, From: 1.1.2005, Keytype = 1"; nothing when there is no search.
		/// </summary>
		public void SetReportFilter(SELTANIA.RReport.RArea reportHeader)
		{
			int[] ids = { 40, 51, 52, 38, 39 };
			string[] values = { sRepFilterProject, sRepFilterFrom, sRepFilterTo, sRepFilterCustomername, sRepFilterEntryKey };
			string filter = "";
			for (int i = 0; i < ids.Length; i++)
				if (!String.IsNullOrEmpty(values[i]))
					filter += (filter == "" ? "" : ", ") + LPWASLanguageCollection.getTextForID(sLanguage, ids[i]) + ": " + values[i];
			if (!String.IsNullOrEmpty(sRepFilterField))
				filter += (filter == "" ? "" : ", ") + sRepFilterField + " " + sRepFilterCondition + " " + sRepFilterValue;
			if (filter != "")
				reportHeader.getItemByName("Filter").setruntimeValue(LPWASLanguageCollection.getTextForID(sLanguage, 114) + ": " + filter);
		}

		#region "Static helpers"
		private static readonly char[] ForbiddenChars = { '\'', '"', '<', '>', ';', '\\', '`' };

		/// <summary>
		/// The text without the characters that are not allowed in entries (quotes, angle brackets, ; \ `).
		/// </summary>
		public static string ValidateString(string text)
		{
			if (text == null) return "";
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
				if (Array.IndexOf(ForbiddenChars, c) == -1 && !Char.IsControl(c))
					sb.Append(c);
			return sb.ToString();
		}

		/// <summary>
		/// True when the text holds no character that ValidateString takes away (so also for "").
		/// </summary>
		public static bool IsValidString(string text)
		{
			return text == ValidateString(text);
		}

		public static string BoolToSQL(bool value)
		{
			return value ? "1" : "0";
		}

		/// <summary>
		/// The text for a return code of the licence web service, or with request type 0 for a code of reading its
		/// configuration file.
		/// </summary>
		public static string GetRequestResultString(string returnCode, int requestType)
		{
			if (requestType == 0)
			{
				if (returnCode == LpWeb.WebProjects.FILE_NOT_FOUND.ToString()) return "The configuration file was not found.";
				if (returnCode == LpWeb.WebProjects.FILE_NOT_VALID.ToString()) return "The configuration file is not valid.";
			}
			else if (returnCode == "0")
				return "OK";
			return "Error code " + returnCode + ".";
		}
		#endregion

		#region "Log"
		private static log4net.ILog log;
		public static int LogLevel;

		private static log4net.ILog Log
		{
			get
			{
				if (log == null)
				{
					log4net.Appender.FileAppender appender = new log4net.Appender.FileAppender();
					appender.File = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath ?? "", "logs/lpws.log");
					appender.Layout = new log4net.Layout.PatternLayout("%date %-5level %message%newline");
					appender.LockingModel = new log4net.Appender.FileAppender.MinimalLock();
					appender.ActivateOptions();
					log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(Assembly.GetExecutingAssembly()), appender);
					log = log4net.LogManager.GetLogger(typeof(LPWebFrontend));
				}
				return log;
			}
		}

		/// <summary>
		/// Errors are logged at every level, actions from level 1, page hits from level 2, debug text from level 3.
		/// </summary>
		public static void LogError(string text, Exception e)
		{
			Log.Error(text, e);
		}

		public static void LogError(string text)
		{
			Log.Error(text);
		}

		public static void LogAction(string text)
		{
			if (LogLevel >= 1) Log.Info(text);
		}

		public static void LogPaging(string page)
		{
			if (LogLevel >= 2) Log.Info("Page " + page);
		}

		public static void LogDebug(string text)
		{
			if (LogLevel >= 3) Log.Debug(text);
		}
		#endregion
		#endregion
	}
}
