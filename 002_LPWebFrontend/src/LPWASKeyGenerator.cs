/*
 * Serves a page that turns request parameters into a key generation call to a web service and
 * writes a plain result into the response. Page_Load loads the language texts, copies the known
 * parameters into the string fields and calls Send. Send runs CheckRequired, builds an LPRequest
 * from the fields, calls ActivateModule and then Acknowledge. It then writes one of three things:
 * the first validation message, an error built from the return code, or the keys shaped by
 * PrepareKeys. The fields are the only state these steps share, and Clear empties them at the end.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Reflection;
using de.renvonex.common.swbase;
using LPWebFrontend.net.jaldalor;

namespace LPWebFrontend
{
	public class LPWASKeyGenerator : System.Web.UI.Page
	{
		#region "Members"
		private LicenceProtectorASPNetWebService lpwebservice;
		/// <summary>
		/// Request values copied in Page_Load; each stays "" when its parameter is absent, and the
		/// checks treat "" as missing.
		/// </summary>
		private String sCustomername = "";
		private String sEmail = "";
		private String sOEMName = "";
		private String sProjectname = "";
		private String sInstCode = "";
		private String sInstCodeType = "";
		private String sModuleID = "";
		private String sRequesttype = "";
		private String sEntryKey = "";
		private String sAllKeys = "";
		#endregion       

		#region "Methods"
		#region "Business Logic"
		private void Send()
		{
			// An empty string means every check passed; otherwise it holds the first failing
			// check's text, which is written out as is.
			string error = this.CheckRequired();
			if( error == "" ) 
			{
				LPRequest request = new LPRequest();
				request.Customername = LPWebFrontend.ValidateString(this.sCustomername);
				request.EMailAdr		 = LPWebFrontend.ValidateString(this.sEmail);
				request.EntryKey		 = LPWebFrontend.ValidateString(this.sEntryKey);
				request.InstCodes    = LPWebFrontend.ValidateString(LPWebFrontend.InstCodeString(this.sInstCode, this.sInstCodeType));
				request.Ticket			 = SWUtil.getTicket("TICKET_KEY_PLACEHOLDER");
				request.LPVersion		 = "keygen " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
				request.OEMName			 = LPWebFrontend.ValidateString(this.sOEMName);
				request.Projectname  = LPWebFrontend.ValidateString(this.sProjectname);
                
				// A trimmed, case-insensitive "ma" or the value "2" selects module activation. Any
				// other non-empty value falls to manual activation, which sends no module name.
				if((  this.sRequesttype.Trim().ToLower() == "ma")
					||(this.sRequesttype.Trim() == "2"))
				{
					request.Modulename  = LPWebFrontend.ValidateString(this.sModuleID);
					request.Requesttype = LPRequestType.MODULE_ACTIVATION;
				}
				else 
				{
					request.Modulename  = "";
					request.Requesttype = LPRequestType.MANUAL_ACTIVATION;
				}

				lpwebservice = new LicenceProtectorASPNetWebService();
				lpwebservice.Url = ConfigurationSettings.AppSettings["LPWebFrontend.net.jaldalor.LicenceProtector-ASP.Net-WebService"];
				LPResult result = lpwebservice.ActivateModule(request);
				// The Ack from the result is sent back straight after ActivateModule and before
				// the return code is looked at, so it is acknowledged on failure as well as
				// success.
				lpwebservice.Acknowledge("",result.Ack, true);
                
				if(result.Returncode != 0)
				{
					// Response.Clear drops any buffered output, so the body holds only the text
					// written next.
					Response.Clear();
					// English text 262 followed by the text for the non-zero return code and the
					// request type.
					Response.Write(LPWASLanguageCollection.getTextForID("english",262)+" "+LPWebFrontend.GetRequestResultString(result.Returncode.ToString(), request.Requesttype));
				}
				else 
				{
					if(result.Keys == "")
					{
						Response.Clear();
						Response.Write("no keys has been generated");
					}
					else 
					{
						Response.Clear();
						Response.Write(this.PrepareKeys(result.Keys));
					}
				}
			}
			else 
			{
				Response.Clear();
				Response.Write(error);
			}
			// Runs on every path, failed checks included, so all fields end as empty strings.
			this.Clear();
		}
		private void Clear()
		{
			this.sCustomername = "";
			this.sEmail = "";
			this.sOEMName = "";
			this.sProjectname = "";
			this.sInstCode = "";
			this.sInstCodeType = "";
			this.sModuleID = "";
			this.sRequesttype = "";
			this.sEntryKey = "";
			this.sAllKeys = "";
		}

		#region "Utils"
		/// <summary>
		/// Keys arrive separated by ';'. When allkeys holds a yes value, the non-empty entries at
		/// positions 0, 2, 4 and so on are joined with &lt;br/&gt;, so "K1;a;K2;b" gives
		/// "K1&lt;br/&gt;K2". Otherwise only the first entry is returned, or "" if that entry is
		/// empty.
		/// </summary>
		private String PrepareKeys(String keys)
		{
			LPWebFrontend.LogDebug("ManReqs.PrepareKeys called");
			String retvalue	= "";
			String[] usekeys = keys.Split(';');
			if(SWUtil.isStrYes(this.sAllKeys))
			{
				for(int i = 0; i < usekeys.Length; i=i+2)
				{
					if(usekeys.GetValue(i).ToString() != "")
					{
						if(retvalue != "")retvalue+="<br/>";
						retvalue += usekeys.GetValue(i).ToString();
					}
				}
			}
			else
			{
				if(usekeys.Length > 0)
				{
					if(usekeys.GetValue(0).ToString() != "") retvalue += usekeys.GetValue(0).ToString();
				}
			}
			return retvalue;
		}
		#endregion

		#region "Check"
		private string CheckRequired()
		{
			LPWebFrontend.LogDebug("KeyGen.CheckRequired called");
			// Checks run in this order and stop at the first message, so a request missing both
			// project and customer name reports only the project name.
			String message = CheckProjectname();
			if(message == "") message = CheckCustomername();
			if(message == "") message = CheckRequestType();
			if(message == "") message = CheckEntryKey();
			if(message == "") message = CheckModuleID();
			if(message == "") message = CheckInstCodeType();
			if(message == "") message = CheckInstCode();
			return message;
		}
		private string CheckProjectname()
		{
			LPWebFrontend.LogDebug("KeyGen.CheckProjectname called");
			if(this.sProjectname == "") 
				return LPWASLanguageCollection.getErrorText("English", "specify.field", "Projectname");
			return "";
		}
		private string CheckCustomername()
		{
			LPWebFrontend.LogDebug("KeyGen.CheckCustomername called");
			if(this.sCustomername == "") 
				return LPWASLanguageCollection.getErrorText("English", "specify.field", "Customername");
			return "";
		}
		private string CheckRequestType()
		{
			LPWebFrontend.LogDebug("KeyGen.CheckRequestType called");
			if(this.sRequesttype == "") 
				return LPWASLanguageCollection.getErrorText("English", "specify.field", "RequestType");
			return "";
		}
		private string CheckEntryKey()
		{
			LPWebFrontend.LogDebug("KeyGen.CheckEntryKey called");
			if(this.sEntryKey == "") 
				return LPWASLanguageCollection.getErrorText("English", "specify.field", "EntryKey");
			return "";
		}
		private string CheckModuleID()
		{
			LPWebFrontend.LogDebug("KeyGen.CheckModuleID called");
			// The module ID is required only for module activation, matched the same way as in
			// Send.
			if(((sRequesttype.Trim().ToLower() == "ma") || (sRequesttype.Trim() == "2")) && (this.sModuleID == "")) 
				return LPWASLanguageCollection.getErrorText("English", "specify.field", "Module ID");
			return "";
		}
		private string CheckInstCodeType()
		{
			LPWebFrontend.LogDebug("KeyGen.CheckInstCodeType called");
			if(this.sInstCodeType == "") 
				return LPWASLanguageCollection.getErrorText("English", "specify.field", "InstCodeType");
			return "";
		}
		private string CheckInstCode()
		{
			LPWebFrontend.LogDebug("KeyGen.CheckInstCode called");
			try
			{
				// Exactly eight characters are required. The Convert result is discarded and
				// serves only to throw on a non-hex digit: "0A1B2C3D" passes, "0A1B2C3G" is caught
				// below, and "ABC" gets the range message.
				if(this.sInstCode.Length == 8)Convert.ToInt32(this.sInstCode, 16);
				else return LPWASLanguageCollection.getErrorText("English", "invalid.range", "Inst Code", "00000000", "FFFFFFFF");
			}
			catch(Exception e1) 
			{
				LPWebFrontend.LogError("Error converting " + this.sInstCode + " to hex: ", e1);
				return LPWASLanguageCollection.getErrorText("English", "wrong.type", "Inst Code", LPWASLanguageCollection.getTextForID("English",258));
			}
			return "";
		}
		#endregion
		#endregion

		#region "Event Management"
		#region "Constructor, Load"
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Loads texts only when none are loaded yet, and before any check can need an error
			// message.
			LPWASLanguageCollection.ReadLanguageFile(ConfigurationSettings.AppSettings["languagefile"]);
			for(int i = 0; i < Request.Params.Count; i++)
			{
				// Request.Params merges query string, form, cookies and server variables. A null
				// key becomes "", and lower-casing makes names case-insensitive, so ProjectName
				// and projectname both fill sProjectname. Unknown names are ignored.
				string key = (Request.Params.GetKey(i) + "").ToLower();
				switch(key)
				{
					case "projectname":
						this.sProjectname = Request.Params[i];
						break;					
					case "entrykey":		
						this.sEntryKey = Request.Params[i];
						break;						
					case "email":		
						this.sEmail = Request.Params[i];
						break;
					case "oemname":
						this.sOEMName = Request.Params[i];
						break;						
					case "instcode":
						this.sInstCode = Request.Params[i];
						break;
					case "instcodetype":
						this.sInstCodeType = Request.Params[i];
						break;
					case "moduleid":		
						this.sModuleID = Request.Params[i];
						break;
					case "requesttype":
						this.sRequesttype = Request.Params[i];
						break;
					case "customername":
						this.sCustomername = Request.Params[i];
						break;
					case "allkeys":
						this.sAllKeys = Request.Params[i];
						break;
				}
			}
            // Send runs on every load, so a request with no parameters gets the project name
            // message.
            this.Send();
		}

		#region Web Form-Designer generierter Code
		/// <summary>
		/// InitializeComponent hooks Page_Load to the Load event here, so it runs once when the
		/// page loads.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: Dieser Aufruf ist für den ASP.NET-Web Form-Designer erforderlich.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode darf
		/// nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#endregion
		#endregion
		#endregion
	}

}
