/*
 * Lets a user with tools rights send a manual or module activation request to a licensing web
 * service and shows the returned keys or an error. On the first load, Page_Load runs FillLabels,
 * FillCombos and DesignForm in that order. FillCombos stores the module and install-code-type
 * lists on the per-session LPWebFrontend object. The AJAX methods DetermineModules, ModuleChange
 * and InstCodeChange update those session lists, and each postback copies them back into the page.
 * Send runs CheckRequired and its Check* helpers, builds the request, calls ActivateModule and
 * then always calls Acknowledge.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Reflection;

using de.renvonex.common.swbase;

namespace LPWebFrontend
{
	/// <summary>
	/// Summary description for LPWASManuallyRequests.
	/// </summary>
	public class LPWASManuallyRequests : System.Web.UI.Page
	{
		// pagecontent
		protected System.Web.UI.WebControls.LinkButton LinkButtonLogout;
		
		protected System.Web.UI.WebControls.HyperLink HyperLinkReports;
		protected System.Web.UI.WebControls.HyperLink HyperLinkViewAndModify;
		protected System.Web.UI.WebControls.HyperLink HyperLinkTools;
		protected System.Web.UI.WebControls.Label LabelError;
		protected System.Web.UI.WebControls.Label LabelTools;
		protected System.Web.UI.WebControls.HyperLink HyperLinkImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManageUsers;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyRequest;
		protected System.Web.UI.WebControls.Image ImageTool;
		protected System.Web.UI.WebControls.Label LabelToolHeader;
		protected System.Web.UI.WebControls.Label LabelInformation;
		protected System.Web.UI.WebControls.Label LabelHeader;
		protected System.Web.UI.WebControls.Label LabelReqInfo;
		protected System.Web.UI.WebControls.Label LabelCustomername;
		protected System.Web.UI.WebControls.TextBox TextBoxCustomername;
		protected System.Web.UI.WebControls.Label LabelProjectname;
		protected System.Web.UI.WebControls.DropDownList DropDownListProjects;
		protected System.Web.UI.WebControls.Label LabelEntrykey;
		protected System.Web.UI.WebControls.TextBox TextBoxEntrykey;
		protected System.Web.UI.WebControls.Label LabelModuleID;
		protected System.Web.UI.WebControls.Label LabelInstCode;
		protected System.Web.UI.WebControls.DropDownList DropDownListInstCodeType;
		protected System.Web.UI.WebControls.TextBox TextBoxInstCode;
		protected System.Web.UI.WebControls.Label LabelOEMname;
		protected System.Web.UI.WebControls.TextBox TextBoxOEMname;
		protected System.Web.UI.WebControls.Label LabeleMail;
		protected System.Web.UI.WebControls.TextBox TextBoxeMail;
		protected System.Web.UI.WebControls.Button ButtonSend;
		protected System.Web.UI.WebControls.Button ButtonCancel;
		protected System.Web.UI.WebControls.TextBox TextBoxKeys;
		protected System.Web.UI.HtmlControls.HtmlTableCell TRActivation;
		protected System.Web.UI.HtmlControls.HtmlTableCell TRCustomername;
		protected System.Web.UI.HtmlControls.HtmlTableCell TRProjectname;
		protected System.Web.UI.HtmlControls.HtmlTableCell TREntryKey;
		/// <summary>
		/// Table row for the module selection. DesignForm and
		/// DropDownListActivation_SelectedIndexChanged hide it unless the activation choice is
		/// "MA".
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow TRModuleID;
		protected System.Web.UI.HtmlControls.HtmlTableCell TRInstCode;
		protected System.Web.UI.HtmlControls.HtmlTableCell TROEMName;
		protected System.Web.UI.HtmlControls.HtmlTableCell TREmail;
		protected System.Web.UI.WebControls.Label LabelVersion;
		protected System.Web.UI.WebControls.DropDownList DropDownListModules;
		protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
		protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
		protected System.Web.UI.WebControls.Label LabelActivation;
		protected System.Web.UI.WebControls.DropDownList DropDownListActivation;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDModuleID;
		protected System.Web.UI.WebControls.Label LabelInfo;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDGImport;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManReq;
		protected System.Web.UI.WebControls.Label LabelUsernameMenu;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManAct;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDImport;
		protected System.Web.UI.WebControls.HyperLink HyperLinkRestartService;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDManUsrs;
		
		// objects
		private LPWebFrontend lpwebfrontend;
		/// <summary>
		/// Service proxy. Send creates a new one on every call and points it at the URL from the
		/// application settings.
		/// </summary>
		private net.jaldalor.LicenceProtectorASPNetWebService lpwebservice;
		/// <summary>
		/// Joined with sKey3 and other fixed parts to form the input for SWUtil.getTicket in Send.
		/// </summary>
		public const string sKey1 = "KEY1_PLACEHOLDER";
		public const string sKey3 = "KEY3_PLACEHOLDER";


		//************** Methods ***************//

		/// <summary>
		/// Send data to web service
		/// </summary>
		private void Send()
		{
			// CheckRequired writes its own message to LabelError, so a false result simply sends
			// nothing.
			if (CheckRequired())
			{
				// Clears keys from an earlier send, so a failed or keyless answer never shows
				// stale keys.
				TextBoxKeys.Text = "";
				TextBoxKeys.Visible = false;
				
				net.jaldalor.LPRequest request = new net.jaldalor.LPRequest();
				request.Customername = LPWebFrontend.ValidateString(TextBoxCustomername.Text);
				request.EMailAdr = LPWebFrontend.ValidateString(TextBoxeMail.Text);
				request.EntryKey = LPWebFrontend.ValidateString(TextBoxEntrykey.Text);
                // InstCodeString merges the typed code with the selected type, and only the merged
                // string is validated.
                request.InstCodes = LPWebFrontend.ValidateString(LPWebFrontend.InstCodeString(TextBoxInstCode.Text, DropDownListInstCodeType.SelectedValue));
				// The ticket comes from SWUtil.getTicket over a fixed concatenation of constants
				// and does not depend on the form input.
				request.Ticket = SWUtil.getTicket(sKey1 + "XX" + "KEY2_PLACEHOLDER" + sKey3);
                // Identifies the sender as "adm <user> <assembly version>". This assumes
                // Session["Username"] is set, which Page_Load checks.
                request.LPVersion = "adm " + Session["Username"].ToString()
                    + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
				request.OEMName = LPWebFrontend.ValidateString(TextBoxOEMname.Text);
				request.Projectname = DropDownListProjects.SelectedValue;
				// "MA" is the second activation item added in FillCombos. Any other value,
				// including "AK", is sent as a manual activation.
				if (DropDownListActivation.SelectedValue == "MA") 	// request license keys required
				{
					// Only the number before " (" is sent, so "100 (Base)" becomes "100".
					request.Modulename = AcquireModuleID(DropDownListModules.SelectedValue);
					request.Requesttype = net.jaldalor.LPRequestType.MODULE_ACTIVATION;
				}
				else	// no keys required at the moment
				{
					request.Modulename = "";
					request.Requesttype = net.jaldalor.LPRequestType.MANUAL_ACTIVATION;
				}
				
				lpwebservice = new net.jaldalor.LicenceProtectorASPNetWebService();
                // The service URL comes from configuration, so the endpoint can change without
                // rebuilding.
                lpwebservice.Url = System.Configuration.ConfigurationSettings.AppSettings["LPWebFrontend.net.jaldalor.LicenceProtector-ASP.Net-WebService"];
				net.jaldalor.LPResult result = lpwebservice.ActivateModule(request);
				// Zero means success. Any other code is turned into text by
				// GetRequestResultString, which also receives the request type.
				int returnCode = result.Returncode;
				if (returnCode != 0)
				{
					// Message text 262 in the session language, followed by the decoded result
					// code.
					LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,262) + " "
						+ LPWebFrontend.GetRequestResultString(returnCode.ToString(), request.Requesttype);
					LabelError.Visible = true;
                    LPWebFrontend.LogDebug("ManReqs: Send failed with: '"+LabelError.Text+"'");
				}
                // Keys are shown whenever the service returned any, even when returnCode is
                // non-zero.
                if (result.Keys != "")
                {
                    TextBoxKeys.Text = PrepareKeys(result.Keys);
                    TextBoxKeys.Visible = true;
                }
                else if (returnCode == 0)
                {
                    // Success without keys shows info text 242 instead of the keys box.
                    LabelInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,242);
                    LabelInfo.Visible=true;
                }

                // Called after every answer that reached this point, success or failure, passing
                // back the Ack value from the result.
                lpwebservice.Acknowledge("", result.Ack, true); 
			}
		}

        // add linebreaks to definite positions in keystring
        private string PrepareKeys(string keys)
        {
            LPWebFrontend.LogDebug("ManReqs.PrepareKeys called");
            string sResult = "";
            // Splits on ';' and keeps only even-indexed entries, skipping empty ones, each on its
            // own line. For example, "K1;a;K2;b" yields index 0 "K1" and index 2 "K2", so the
            // result is "K1\r\nK2".
            string[] sValues = keys.Split(';');
            for (int i=0; i<sValues.Length; i+=2)
                if (sValues.GetValue(i).ToString() != "")
                {
                    if (sResult != "") sResult += "\r\n";
                    sResult += sValues.GetValue(i).ToString();
                }
            return sResult;
        }

		/// <summary>
		/// returns parameter modid_name separated by space and the text between
		/// '(' and ')'. e.g.  999999 (MyApp 3.0). Additionally the string gets trimmed.
		/// </summary>
		/// <param name="modid_name">A modid_name like "999999 (MyApp 3.0)" or "999999"</param>
		private string AcquireModuleID(string modid_name)
		{
			// Cuts at the first " (" only, so "7 (A (x))" yields "7". A value with no " (" is
			// returned unchanged.
			if (modid_name.IndexOf(" (") != -1)
				return modid_name.Substring(0,modid_name.IndexOf(" ("));
			else
				return modid_name;
		}

        // AJAX support
        [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
        public string DetermineModules(string project)
        {
            // Any exception is logged and the client receives an empty string instead of module
            // data.
            try
            {
                // An AJAX call has no page lifecycle, so the page fields are pointed at the
                // session-held lists. Edits here change the copies that the next postback
                // restores.
                lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
                DropDownListModules = lpwebfrontend.ddlManualyRequest;

                DropDownListModules.Items.Clear();
                // The project is looked up by the id the client sends. A failed lookup ends in the
                // catch block below.
                LpWeb.WebProject wp = lpwebfrontend.projects.getProject(project);
                string modulenumbers = "";
                string modulenames = "";
                string instcodetypes = "";
                string sModname;
                string sNewResponse = "";
                // Builds a ';'-separated list of "number (name)" entries, or just the number when
                // the name is empty. For example, modules 100 "Base" and 200 with no name give
                // "100 (Base);200".
                for (int i=0; i < wp.Modules.Count; i++)
                {
                    if (modulenames != "") modulenames += ";";	// separator! do not change!
                    modulenames += (wp.Modules[i] as LpWeb.clModule).ModuleNumber;
                    sModname = (wp.Modules[i] as LpWeb.clModule).ModuleNumber;
                    if ((wp.Modules[i] as LpWeb.clModule).ModuleName != "")
                    {
                        modulenames = modulenames+" ("+(wp.Modules[i] as LpWeb.clModule).ModuleName+")";
                        sModname = sModname+" ("+(wp.Modules[i] as LpWeb.clModule).ModuleName+")";
                    }
                    DropDownListModules.Items.Add(sModname);
                }
                // add project answer only
                sNewResponse = sNewResponse+modulenames;

                // "prepare" DataGrid InstCodesType for next request
                DropDownListInstCodeType = lpwebfrontend.ddlInstCodeTypes;
                DropDownListInstCodeType.Items.Clear();
                // A leading "0" entry is always present. CheckRequired skips the install code
                // check while "0" is selected.
                instcodetypes = "0";
                DropDownListInstCodeType.Items.Add("0");
                for (int i=0; i < wp.InstCodes.Count; i++)
                {
                    // The final answer is "modules#types". For example, types 3 and 5 give "100
                    // (Base);200#0;3;5".
                    instcodetypes = instcodetypes+";"+wp.InstCodes[i].ToString();
                    // The session list holds the same items as the client, the leading "0" too.
                    DropDownListInstCodeType.Items.Add(wp.InstCodes[i].ToString());
                }

                // add InstCode types
                sNewResponse = sNewResponse+"#"+instcodetypes;

                return sNewResponse;
            } 
            catch (Exception e)
            {
                LPWebFrontend.LogError("Error in DetermineModules (Ajax): ", e);
                return "";
            }
        }
        [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
        public void ModuleChange(string module)
        {
            // Stores the client's module choice in the session list, so Page_Load restores the
            // same SelectedIndex on the next postback. The value must match an item already in
            // that list.
            lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
            DropDownListModules = lpwebfrontend.ddlManualyRequest;
            DropDownListModules.SelectedValue = module;
        }

        [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
        public void InstCodeChange(string instcode)
        {
            // Same as ModuleChange, but for the install code type list that CheckRequired and Send
            // read.
            lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
            DropDownListInstCodeType = lpwebfrontend.ddlInstCodeTypes;
            DropDownListInstCodeType.SelectedValue = instcode;
        }


		/// <summary>
		/// Fills all labels with the correct values.
		/// </summary>
		private void FillLabels()
		{
			LPWebFrontend.LogDebug("ManReqs.FillLabels called");
			// Every text is looked up by numeric ID in the session language. Text 28 is also
			// reused for HyperLinkTools further down.
			LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,8);
			LabelToolHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,28);
			LabelVersion.Text = lpwebfrontend.Version;
			
			HyperLinkUserSettings.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,82);
			HyperLinkImport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,9);
			HyperLinkManageUsers.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,221);
			HyperLinkManuallyRequest.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,257);
			HyperLinkManuallyActivation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,276);
			HyperLinkRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,298);
			LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,152);
			HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,285);
			HyperLinkHelp.NavigateUrl = "http://www.help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
			
			HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,26);
			HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,28);
			HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,33);
			LabelCustomername.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,38);
			LabelProjectname.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,85);
			LabelOEMname.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,98);
			LabeleMail.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,45);
			LabelEntrykey.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,173);
			LabelHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,260);
			LabelReqInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,11);
			// The spaces around the text widen the buttons. Text 256 is the send caption and 34
			// the cancel caption.
			ButtonSend.Text = " "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,256)+" ";
			ButtonCancel.Text = " "+LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,34)+" ";
			LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,259);
		}
		/// <summary>
		/// Configures the form controls.
		/// </summary>
		private void DesignForm()
		{
			// Labels, defaults and required flags come from the XML field list. It is loaded once
			// and cached on the session object.
			LPWebFrontend.LogDebug("ManReqs.DesignForm called");
			// configure form
			if (lpwebfrontend.mrFields == null)
				lpwebfrontend.mrFields = new ManuallyRequestFields(Server.MapPath("pagecontent/ManuallyRequests.xml"),lpwebfrontend.sLanguage);
			
			// Each configured field is matched by its lower-cased name. Names not listed in the
			// switch are ignored.
			for (int i=0; i<lpwebfrontend.mrFields.Count; i++)
			{
				switch (lpwebfrontend.mrFields.Get(i).Name.ToLower())
				{
					case "activation":
						LabelActivation.Text = lpwebfrontend.mrFields.Get(i).DisplayValue;
						// The default is compared with the item's display Text, not its Value, so
						// it must match the localized caption.
						string sActivation = lpwebfrontend.mrFields.Get(i).DefaultValue;
						for (int j=0; j<DropDownListActivation.Items.Count; j++)
							if (DropDownListActivation.Items[j].Text == sActivation)
							{
								DropDownListActivation.SelectedIndex = j;
								break;
							}
						// Index 0 is the "AK" item from FillCombos, so the module row stays hidden
						// unless the default selected "MA".
						if (DropDownListActivation.SelectedIndex == 0)
						{
							TRModuleID.Visible = false;
						}
						// Required fields get the "RequiredLabelBack" style and others get
						// "LabelBack". The same rule repeats in each case below.
						if (lpwebfrontend.mrFields.Get(i).IsRequired)
							TRActivation.Attributes.Add("class","RequiredLabelBack");
						else
							TRActivation.Attributes.Add("class","LabelBack");
						break;

					case "customername":
						LabelCustomername.Text = lpwebfrontend.mrFields.Get(i).DisplayValue;
						TextBoxCustomername.Text = lpwebfrontend.mrFields.Get(i).DefaultValue;
						if (lpwebfrontend.mrFields.Get(i).IsRequired)
							TRCustomername.Attributes.Add("class","RequiredLabelBack");
						else
							TRCustomername.Attributes.Add("class","LabelBack");
						break;

					case "email":
						LabeleMail.Text = lpwebfrontend.mrFields.Get(i).DisplayValue;
						TextBoxeMail.Text = lpwebfrontend.mrFields.Get(i).DefaultValue;
						if (lpwebfrontend.mrFields.Get(i).IsRequired)
							TREmail.Attributes.Add("class","RequiredLabelBack");
						else
							TREmail.Attributes.Add("class","LabelBack");
						break;

					case "entrykey":
						LabelEntrykey.Text = lpwebfrontend.mrFields.Get(i).DisplayValue;
						TextBoxEntrykey.Text = lpwebfrontend.mrFields.Get(i).DefaultValue;
						if (lpwebfrontend.mrFields.Get(i).IsRequired)
							TREntryKey.Attributes.Add("class","RequiredLabelBack");
						else
							TREntryKey.Attributes.Add("class","LabelBack");
						break;
				
					case "instcode":
						LabelInstCode.Text = lpwebfrontend.mrFields.Get(i).DisplayValue;
						TextBoxInstCode.Text = lpwebfrontend.mrFields.Get(i).DefaultValue;
						if (lpwebfrontend.mrFields.Get(i).IsRequired)
							TRInstCode.Attributes.Add("class","RequiredLabelBack");
						else
							TRInstCode.Attributes.Add("class","LabelBack");
						break;

	
					case "moduleid":
						LabelModuleID.Text = lpwebfrontend.mrFields.Get(i).DisplayValue;
						for (int j=0; j<DropDownListModules.Items.Count; j++)
						{
							// Compares only the number part of each item with the default. Any
							// item that matches is marked selected.
							if (AcquireModuleID(DropDownListModules.Items[j].Text) == lpwebfrontend.mrFields.Get(i).DefaultValue)
								DropDownListModules.Items[j].Selected = true;
						}

						
						if (lpwebfrontend.mrFields.Get(i).IsRequired)
							TDModuleID.Attributes.Add("class","RequiredLabelBack");
						else
							TDModuleID.Attributes.Add("class","LabelBack");
						break;

					case "oemname":
						LabelOEMname.Text = lpwebfrontend.mrFields.Get(i).DisplayValue;
						TextBoxOEMname.Text = lpwebfrontend.mrFields.Get(i).DefaultValue;
						if (lpwebfrontend.mrFields.Get(i).IsRequired)
							TROEMName.Attributes.Add("class","RequiredLabelBack");
						else
							TROEMName.Attributes.Add("class","LabelBack");
						break;
					
					case "projectname":
						LabelProjectname.Text = lpwebfrontend.mrFields.Get(i).DisplayValue;;
						try
						{
							// Assigning a value that is not in the list throws. The exception is
							// swallowed, so the first project stays selected.
							DropDownListProjects.SelectedValue = lpwebfrontend.mrFields.Get(i).DefaultValue;
						}
						catch (Exception){}
						if (lpwebfrontend.mrFields.Get(i).IsRequired)
							TRProjectname.Attributes.Add("class","RequiredLabelBack");
						else
							TRProjectname.Attributes.Add("class","LabelBack");
						break;
				}
				// Runs on every pass of the loop, so the last pass decides the install code style.
				// It is required-styled only when the field is required and "MA" is selected.
				if ((lpwebfrontend.mrFields.GetByName("instcode") != null) && 
					(lpwebfrontend.mrFields.GetByName("instcode").IsRequired))
					if (DropDownListActivation.SelectedValue == "MA")
						TRInstCode.Attributes.Add("class","RequiredLabelBack");
					else 
						TRInstCode.Attributes.Add("class","LabelBack");
				else
					TRInstCode.Attributes.Add("class","LabelBack");
			}	// for

		}	// DesignForm()

		/// <summary>
		/// Fills both Dropdownlists
		/// </summary>
		private void FillCombos()
		{
			LPWebFrontend.LogDebug("ManReqs.FillCombos called");
			// Any exception is logged and swallowed, which can leave later lists unfilled.
			try
			{
				// fill activation
				ListItem li = new ListItem();
				li.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,173);
				// "AK" sits at index 0 and "MA" at index 1. DesignForm, CheckRequired, Send and
				// the activation handler depend on these values and this order.
				li.Value = "AK";
				DropDownListActivation.Items.Add(li);
				li = new ListItem();
				li.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,174);
				li.Value = "MA";
				DropDownListActivation.Items.Add(li);
					
				// fill projects, or in case it's not done yet, read project data here
				if (lpwebfrontend.projects.Count == 0)
				{
					// Projects are read from the configured file only if none are loaded yet. A
					// positive return code is shown with text 303.
					int iRet = lpwebfrontend.projects.readFromXML(System.Configuration.ConfigurationSettings.AppSettings["licprotectorwsconfig"]);
					if (iRet > 0)
					{
						LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,303)+" "+LPWebFrontend.GetRequestResultString(iRet.ToString(), 0);
						LabelError.Visible = true;
					}
				}
				DropDownListProjects.Items.Clear();
				foreach (LpWeb.WebProject lw in lpwebfrontend.projects)
					DropDownListProjects.Items.Add(lw.ProjectID);
				DropDownListProjects.SelectedIndex = 0;

				// fill modules Dropdownlist first. Variable is within lpwebfrontend for nextime.
				if (lpwebfrontend.projects.Count > 0)
				{
					// Modules of the first project fill the list. Unlike DetermineModules, the
					// parentheses are added even when the name is empty, and AcquireModuleID
					// strips them either way.
					LpWeb.WebProject wp = (LpWeb.WebProject)(lpwebfrontend.projects[0]);
					DropDownListModules.Items.Clear();
					for (int i=0; i < wp.Modules.Count; i++)
						DropDownListModules.Items.Add((wp.Modules[i] as LpWeb.clModule).ModuleNumber+" ("+(wp.Modules[i] as LpWeb.clModule).ModuleName+")");
				}
				// Keeps this control on the session object, so AJAX calls and later postbacks can
				// read and update it.
				lpwebfrontend.ddlManualyRequest = DropDownListModules;

				// fill combobox InstCodeTypes. Variable is within lpwebfrontend for nextime.
				if (lpwebfrontend.projects.Count > 0)
				{
					LpWeb.WebProject wp = (LpWeb.WebProject)(lpwebfrontend.projects[0]);
					DropDownListInstCodeType.Items.Clear();
					// Same leading "0" entry as in DetermineModules, so the client list and the
					// session list line up by index.
					DropDownListInstCodeType.Items.Add("0");
					for (int i=0; i < wp.InstCodes.Count; i++)
						DropDownListInstCodeType.Items.Add(wp.InstCodes[i].ToString());
				}
				lpwebfrontend.ddlInstCodeTypes = DropDownListInstCodeType;
			} 
			catch (Exception e)
			{
				LPWebFrontend.LogError("Error while filling DropDownLists: ",e);
			}
		}

		/// <summary>
		/// Checks if required fields are filled.
		/// </summary>
		/// <returns>Returns true if all required fields are filled, otherwise false.</returns>
		private bool CheckRequired()
		{
			LPWebFrontend.LogDebug("ManReqs.CheckRequired called");
			// Each check runs only while sErr is still empty, so checks stop at the first failure
			// and only one message is shown.
			bool bGood = true;
			string sErr = "";

			// customername?
			if (sErr == "") 
				if ((lpwebfrontend.mrFields.GetByName("customername") != null) && (lpwebfrontend.mrFields.GetByName("customername").IsRequired))
					sErr = CheckCustomerName();

			// projectname?
			if (sErr == "") 
				if ((lpwebfrontend.mrFields.GetByName("projectname") != null) && (lpwebfrontend.mrFields.GetByName("projectname").IsRequired))
					sErr = CheckProjectname();
				
			// entrykey?
			if (sErr == "") 
				if ((lpwebfrontend.mrFields.GetByName("entrykey") != null) && (lpwebfrontend.mrFields.GetByName("entrykey").IsRequired))
					sErr = CheckEntryKey();
				
			// moduleid?
			if (sErr == "") 
				if ((lpwebfrontend.mrFields.GetByName("moduleid") != null) && (lpwebfrontend.mrFields.GetByName("moduleid").IsRequired))
					sErr = CheckModuleID();

			// instcode?
			if (sErr == "")
				if ((lpwebfrontend.mrFields.GetByName("instcode") != null)
					&& (lpwebfrontend.mrFields.GetByName("instcode").IsRequired)
					&& (DropDownListActivation.SelectedValue == "MA")
					&& (DropDownListInstCodeType.SelectedValue != "0"))
					sErr = CheckInstCode();
			
			// OEM name?
			if (sErr == "")
				if ((lpwebfrontend.mrFields.GetByName("oemname") != null) && (lpwebfrontend.mrFields.GetByName("oemname").IsRequired))
					sErr = CheckOEMName();
			
			// email - even if not required, wrong format triggers error!
			if (sErr == "")
				sErr = CheckEmail();

			// The first error found is shown in LabelError and the method returns false.
			if (sErr != "")
			{
				bGood = false;
				LabelError.Text = sErr;
				LabelError.Visible = true;
			}
			return bGood;
		}

		/// <summary>
		/// Checks if customername is correct formatted. 
		/// </summary>
		/// <returns>Returns a message if errors occurred.</returns>
		private string CheckCustomerName()
		{
			// The only rule is that the field must not be empty. Whitespace counts as filled.
			LPWebFrontend.LogDebug("ManReqs.CheckCustomerName called");
			if (TextBoxCustomername.Text == "")
				return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"specify.field",LabelCustomername.Text);
			else 
				return "";
		}

		/// <summary>
		/// Checks if email is correct formatted. 
		/// </summary>
		/// <returns>Returns a message if errors occurred.</returns>
		private string CheckEmail()
		{
			LPWebFrontend.LogDebug("ManReqs.CheckEmail called");
			// An empty address fails only when the field is configured as required.
			if ((TextBoxeMail.Text == "") && (lpwebfrontend.mrFields.GetByName("email") != null) && (lpwebfrontend.mrFields.GetByName("email").IsRequired))
				return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"specify.field",LabeleMail.Text);
			else
			{
				if (TextBoxeMail.Text != "")
					if (( TextBoxeMail.Text.IndexOf("@") == -1) || ( TextBoxeMail.Text.IndexOf(".") == -1))
						return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"no.valid.email.address");
				return "";
			}
		}

		/// <summary>
		/// Checks if entrykey is correct formatted. 
		/// </summary>
		/// <returns>Returns a message if errors occurred.</returns>
		private string CheckEntryKey()
		{
			// Empty means missing, and any other text passes.
			LPWebFrontend.LogDebug("ManReqs.CheckEntryKey called");
			if (TextBoxEntrykey.Text == "")
				return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"specify.field",LabelEntrykey.Text);
			else
				return "";
		}
		
		/// <summary>
		/// Checks if the installation code is an 8 digit hex value. 
		/// </summary>
		/// <returns>Returns a message if errors occurred.</returns>
		private string CheckInstCode()
		{
			LPWebFrontend.LogDebug("ManReqs.CheckInstCode called");
			try
			{
				// The code must be exactly 8 characters and parse as base-16 Int32. "FFFFFFFF"
				// parses as -1 without error, while "1234567G" throws and triggers the wrong.type
				// message.
				if (TextBoxInstCode.Text.Length == 8)
					Convert.ToInt32(TextBoxInstCode.Text,16);
				else
					return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"invalid.range",LabelInstCode.Text,"00000000","FFFFFFFF");
			}
			catch (Exception e)
			{
				// The offending text is written to the error log before the localized message is
				// returned.
				LPWebFrontend.LogError("Error converting "+TextBoxInstCode.Text+" to hex: ",e);
				return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"wrong.type",LabelInstCode.Text,LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,258));
			}
			// Reaching here means the length was 8 and the parse succeeded.
			return "";
		}
		
		/// <summary>
		/// Checks if moduleID is correct formatted. 
		/// </summary>
		/// <returns>Returns a message if errors occurred.</returns>
		private string CheckModuleID()
		{
			LPWebFrontend.LogDebug("ManReqs.CheckModuleID called");
			// An empty list or a selected entry with an empty value counts as missing.
			if (DropDownListModules.SelectedValue == "")
				return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"specify.field",LabelModuleID.Text);
			else
				return "";
		}

		/// <summary>
		/// Checks if OEM name is correct formatted. 
		/// </summary>
		/// <returns>Returns a message if errors occurred.</returns>
		private string CheckOEMName()
		{
			// Empty means missing, and any other text passes.
			LPWebFrontend.LogDebug("ManReqs.CheckOEMName called");
			if (TextBoxOEMname.Text == "")
				return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"specify.field",LabelOEMname.Text);
			else 
				return "";
		}

		/// <summary>
		/// Checks if a project is selected
		/// </summary>
		/// <returns>Returns a message if errors occurred.</returns>
		private string CheckProjectname()
		{
			// The project list is filled from the loaded projects in FillCombos and can be empty
			// when none loaded.
			LPWebFrontend.LogDebug("ManReqs.CheckProjectname called");
			if (DropDownListProjects.SelectedValue == "")
				return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage,"specify.field",LabelProjectname.Text);
			else 
				return "";
		}
		
		
		//***************Events and Eventhandlers *************//
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Every handler below reads the session's LPWebFrontend object, so the page expects
			// one to exist.
			lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
			
			LabelError.Visible = false;
			LabelInfo.Visible = false;
			LabelError.Text = "";
			// Becomes false only for a logged-in user without tools rights. Such users are sent to
			// the tools page at the end.
			bool bAccess = true;

			//check logged in
			try
			{
				// An empty user name, or any exception such as a missing session value, sends the
				// user to the login page with a timeout flag.
				if (Session["Username"].ToString() == "")
					Server.Transfer("Login.aspx?timeout=true");
				else if (!lpwebfrontend.userloggedin.CanTools)
					bAccess = false;
				else
					LabelUsernameMenu.Text = Session["Username"].ToString();
			}
			catch (Exception)
			{
				Server.Transfer("Login.aspx?timeout=true");
			}

			// Records the page visit in the paging log.
			LPWebFrontend.LogPaging("LPWASManuallyRequests.aspx");

			// Hides the manual request and activation menu entries and removes their cell style.
			if (!lpwebfrontend.userloggedin.CanTools)
			{
				HyperLinkManuallyActivation.Visible = false;
				HyperLinkManuallyRequest.Visible = false;
				TDManReq.Attributes["class"]="";
				TDManAct.Attributes["class"]="";
			}
			// Entries for user management, import and service restart are shown only to
			// administrators.
			if (!lpwebfrontend.userloggedin.IsAdmininstrator)
			{
                HyperLinkManageUsers.Visible = false;
				HyperLinkImport.Visible = false;
				HyperLinkRestartService.Visible = false;
				TDImport.Attributes["class"]="";
				TDManUsrs.Attributes["class"]="";
			}


			
			// Only users with tools rights build the form. All others are transferred away.
			if (bAccess)
			{
				// FillCombos must run before DesignForm, because DesignForm selects defaults among
				// the list items.
				if (!IsPostBack)
				{
					FillLabels();
					FillCombos();
					DesignForm();
				}
				else
				{
					// On postback the lists are rebuilt from the session copies changed by AJAX,
					// so the posted selection matches what the user saw.
					if (lpwebfrontend.ddlManualyRequest != null)
					{
						DropDownListModules.Items.Clear();
						for (int i=0; i<lpwebfrontend.ddlManualyRequest.Items.Count; i++)
							DropDownListModules.Items.Add(lpwebfrontend.ddlManualyRequest.Items[i]);
						DropDownListModules.SelectedIndex = lpwebfrontend.ddlManualyRequest.SelectedIndex;
					}
					if (lpwebfrontend.ddlInstCodeTypes != null)
					{
						DropDownListInstCodeType.Items.Clear();
						for (int i=0; i < lpwebfrontend.ddlInstCodeTypes.Items.Count; i++)
							DropDownListInstCodeType.Items.Add(lpwebfrontend.ddlInstCodeTypes.Items[i]);
						DropDownListInstCodeType.SelectedIndex = lpwebfrontend.ddlInstCodeTypes.SelectedIndex;
					}
				}
				// AJAX support
				Ajax.Utility.RegisterTypeForAjax(typeof(LPWASManuallyRequests));
			} 
			else
				Server.Transfer("LPWASTools.aspx?access=denied");
		}

		/// <summary>
		/// Logs the click, then runs the full validate-send-acknowledge path.
		/// </summary>
		private void ButtonSend_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("ManReqs.Send called");
			Send();
		}

		/// <summary>
		/// Leaves without sending anything. Form contents are not kept.
		/// </summary>
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("ManReqs.Cancel called");
			Server.Transfer("LPWASTools.aspx");
		}

		private void LinkButtonLogout_Click(object sender, System.EventArgs e)
		{
			LPWebFrontend.LogAction("ManReqs.Logou called");
			// The session is abandoned before the transfer, so the login page starts a fresh
			// session.
			Session.Abandon();
			Server.Transfer("Login.aspx");
		}

		// here we process javascript enabled calls. javascript replaces couple of values to be in sync with
		// ajax calls.
		private void DropDownListActivation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Runs when the activation dropdown posts back a change.
			LPWebFrontend.LogAction("ManReqs.SelectedIndexChanged called");
			// "MA" shows the module row and switches the entry key label to text 39 and the module
			// label to text 46.
			if (DropDownListActivation.SelectedValue == "MA")
			{
				TRModuleID.Visible = true;
				LabelEntrykey.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,39);
				LabelModuleID.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,46);
				// When the entry key field is required, the install code cell is given the
				// required style.
				if ((lpwebfrontend.mrFields.GetByName("entrykey") != null) && (lpwebfrontend.mrFields.GetByName("entrykey").IsRequired))
					TRInstCode.Attributes["class"]="RequiredLabelBack";
				if (lpwebfrontend.projects.Count > 0)
				{
					// Rebuilds the module list for the selected project with numbers only.
					// AcquireModuleID returns them unchanged.
					LpWeb.WebProject wp = lpwebfrontend.projects.getProject(DropDownListProjects.SelectedValue);
					DropDownListModules.Items.Clear();
					for (int i=0; i < wp.Modules.Count; i++)
						DropDownListModules.Items.Add((wp.Modules[i] as LpWeb.clModule).ModuleNumber);
					// The session copy takes the new list, so ModuleChange and the next postback
					// select from the entries shown.
					lpwebfrontend.ddlManualyRequest = DropDownListModules;
				}
			}
			else
			{
				// Any other choice hides the module row, drops the install code required style and
				// restores the entry key caption.
				TRModuleID.Visible = false;
				TRInstCode.Attributes["class"]="LabelBack";
				LabelEntrykey.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage,173);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			// Handlers are wired before base.OnInit, so the Load handler is attached before the
			// Load event fires.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Connects the logout, activation change, send, cancel and load events to their handlers.
		/// </summary>
		private void InitializeComponent()
		{    
			this.LinkButtonLogout.Click += new System.EventHandler(this.LinkButtonLogout_Click);
			this.DropDownListActivation.SelectedIndexChanged += new System.EventHandler(this.DropDownListActivation_SelectedIndexChanged);
			this.ButtonSend.Click += new System.EventHandler(this.ButtonSend_Click);
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
