/*
 * Serves a form that creates one manual activation row in tblWASActivation. The user picks a
 * project and an activation type, plus a module when the type is MA, then enters an entry key and
 * optional limits; the page validates the input and inserts the row. Shared state lives in a
 * per-session LPWebFrontend object. It caches the project list, the field definitions and a module
 * DropDownList that page requests and the two Ajax methods all work on. On first load Page_Load
 * runs FillLabels, FillCombos and DesignForm in that order; on postback it first restores the
 * module list from the session copy. ButtonSend runs Send, which calls CheckFields and then builds
 * the INSERT from Fields, Values and AddValueParameters.
 */
namespace LPWebFrontend
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using de.renvonex.common.swbase;
    using Ajax;

    /// <summary>
    /// Code-behind page class; the designer-declared controls below are bound by ID to the markup,
    /// and only the members with logic further down carry behaviour.
    /// </summary>
    public class LPWASManuallyActivation : System.Web.UI.Page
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
        protected System.Web.UI.WebControls.Label LabelProjectname;
        protected System.Web.UI.WebControls.DropDownList DropDownListProjects;
        protected System.Web.UI.WebControls.Label LabelEntrykey;
        protected System.Web.UI.WebControls.TextBox TextBoxEntrykey;
        protected System.Web.UI.WebControls.Label LabelModuleID;
        protected System.Web.UI.WebControls.Button ButtonSend;
        protected System.Web.UI.WebControls.Button ButtonCancel;
        protected System.Web.UI.HtmlControls.HtmlTableCell TRProjectname;
        protected System.Web.UI.HtmlControls.HtmlTableCell TREntryKey;
        protected System.Web.UI.HtmlControls.HtmlTableCell TRModuleID;
        protected System.Web.UI.WebControls.Label LabelVersion;
        /// <summary>
        /// Within the Ajax methods this field is swapped for the session's stored list, so their
        /// item changes land on that shared instance rather than a page control.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList DropDownListModules;
        protected System.Web.UI.WebControls.Label LabelActivation;
        protected System.Web.UI.WebControls.DropDownList DropDownListActivation;
        protected System.Web.UI.HtmlControls.HtmlTableCell TRActivation;
        /// <summary>
        /// Row holding the module dropdown; FillCombos hides it and it is shown only when the
        /// activation type is MA.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlTableRow TRMod;
        protected System.Web.UI.WebControls.HyperLink HyperLinkManuallyActivation;
        protected System.Web.UI.WebControls.Label LabelIsLocked;
        protected System.Web.UI.WebControls.Label LabelMaxTries;
        protected System.Web.UI.WebControls.TextBox TextBoxMaxTries;
        protected System.Web.UI.WebControls.Label LabelCheckLicenceDays;
        protected System.Web.UI.WebControls.TextBox TextBoxCheckLicenceDays;
        protected System.Web.UI.WebControls.Label LabelExternalID;
        protected System.Web.UI.WebControls.TextBox TextBoxExternalID;
        protected System.Web.UI.HtmlControls.HtmlTableCell TRIsLocked;
        protected System.Web.UI.HtmlControls.HtmlTableCell TRMaxTries;
        protected System.Web.UI.HtmlControls.HtmlTableCell TRExternalID;
        protected System.Web.UI.HtmlControls.HtmlTableCell TRCheckLicenceDays;
        protected System.Web.UI.HtmlControls.HtmlTableCell TRExternalGroup;
        protected System.Web.UI.WebControls.Label LabelExternalGroup;
        protected System.Web.UI.WebControls.TextBox TextBoxExternalGroup;
        protected System.Web.UI.WebControls.CheckBox CheckBoxIsLocked;
        protected System.Web.UI.WebControls.HyperLink HyperLinkUserSettings;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDGImport;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDManReq;
        protected System.Web.UI.WebControls.Label LabelUsernameMenu;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDManAct;
        protected System.Web.UI.WebControls.HyperLink HyperLinkHelp;
        protected System.Web.UI.WebControls.HyperLink HyperLinkRestartService;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDImport;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDManUsrs;

        /// <summary>
        /// Fetched from Session on every entry point (Page_Load, DetermineModules, ModuleChange),
        /// because Ajax calls create a fresh page instance that has no other link to the request's
        /// state.
        /// </summary>
        private LPWebFrontend lpwebfrontend;

        /// <summary>
        /// acquires the module id of the given combo string
        /// </summary>
        private string AcquireModuleID(string modid_name)
        {
            // Cuts at the first " (" only, so "12 (Main)" gives "12", "A (B) (C)" gives "A", and a
            // bare "12" is returned unchanged. This lets dropdown entries with or without a name
            // map to the same module id.
            if (modid_name.IndexOf(" (") != -1)
                return modid_name.Substring(0, modid_name.IndexOf(" ("));
            return modid_name;
        }

        /// <summary>
        /// Called from browser script for a chosen project. It refills the session's module list
        /// and returns the same entries as text: modules "1" named "Base" and "2" with no name give
        /// "1 (Base);2#". Any exception is logged and yields an empty string.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string DetermineModules(string project)
        {
            try
            {
                this.lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
                DropDownListModules = lpwebfrontend.ddlManualyActivation;
                DropDownListModules.Items.Clear();
                // The project is looked up by ID in the session's cached project collection, the
                // one FillCombos loads.
                LpWeb.WebProject wProject = lpwebfrontend.projects.getProject(project);
                string newCombos = "";
                string combos = "";
                string comb = "";
                for (int j = 0; j < wProject.Modules.Count; j++)
                {
                    // Separators go only between entries, so the list never starts with ";".
                    if (combos != "")
                        combos = combos + ";";
                    combos = combos + ((LpWeb.clModule)wProject.Modules[j]).ModuleNumber;
                    comb = ((LpWeb.clModule)wProject.Modules[j]).ModuleNumber;
                    // An empty ModuleName leaves the bare number, which AcquireModuleID still maps
                    // back to the same id.
                    if (((LpWeb.clModule)wProject.Modules[j]).ModuleName != "")
                    {
                        combos = combos + " (" + ((LpWeb.clModule)wProject.Modules[j]).ModuleName + ")";
                        comb = comb + " (" + ((LpWeb.clModule)wProject.Modules[j]).ModuleName + ")";
                    }
                    DropDownListModules.Items.Add(comb);
                }
                // The result always ends with "#", even when the project has no modules, which
                // gives just "#".
                newCombos = newCombos + combos + "#";
                return newCombos;
            }
            catch (Exception ex)
            {
                LPWebFrontend.LogError("Error in DetermineModules: ", ex);
                return "";
            }
        }

        /// <summary>
        /// Called from browser script when the module choice changes. It records the selection on
        /// the session list, so the next postback's Page_Load picks it up through SelectedIndex.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public void ModuleChange(string module)
        {
            this.lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
            DropDownListModules = lpwebfrontend.ddlManualyActivation;
            DropDownListModules.SelectedValue = module;
        }

        /// <summary>
        /// Sets every caption from the language collection, using numeric text IDs in the session
        /// language; only the version label comes straight from the session object.
        /// </summary>
        private void FillLabels()
        {
            LPWebFrontend.LogDebug("ManActs.FillLabels called");
            LabelTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 8);
            LabelToolHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
            LabelVersion.Text = lpwebfrontend.Version;
            HyperLinkUserSettings.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 82);
            HyperLinkImport.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 9);
            HyperLinkManageUsers.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 221);
            HyperLinkManuallyRequest.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 257);
            HyperLinkManuallyActivation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 276);
            HyperLinkRestartService.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 298);
            LinkButtonLogout.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 152);
            //Form Menu
            HyperLinkHelp.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 285);
            HyperLinkHelp.NavigateUrl = "http://help.example/onlinehelp/lp/was/admin/2.5/help2000/index.html";
            HyperLinkViewAndModify.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 26);
            HyperLinkTools.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 28);
            HyperLinkReports.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 33);

            LabelProjectname.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 85);
            LabelEntrykey.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 173);

            // Header, info line and the two button captions below also come from text IDs in the
            // current language.
            LabelHeader.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 277);
            LabelReqInfo.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 11);
            // Caption is padded with one space on each side of the looked-up text.
            ButtonSend.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 72) + " ";
            ButtonCancel.Text = " " + LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 34) + " ";
            LabelInformation.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 278);
        }

        /// <summary>
        /// Applies the per-field definitions to the form: caption, default value and a CSS class
        /// marking required fields. It must run after FillCombos, because its defaults are selected
        /// from dropdown items that FillCombos has already added.
        /// </summary>
        private void DesignForm()
        {
            LPWebFrontend.LogDebug("ManActs.DesignForm called");
            // load field definitions from XML
            if (lpwebfrontend.maFields == null)
                lpwebfrontend.maFields = new ManuallyActivationFields(Server.MapPath("pagecontent/ManuallyActivations.xml"), lpwebfrontend.sLanguage);

            // The definitions are cached on the session object, so the XML is read once per
            // session and reused by CheckFields on later postbacks.
            for (int i = 0; i < lpwebfrontend.maFields.Count; i++)
            {
                // Names are matched lower-cased; a definition with any other name is skipped
                // without effect.
                switch (lpwebfrontend.maFields.Get(i).Name.ToLower())
                {
                    case "entrykey":
                        LabelEntrykey.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        TextBoxEntrykey.Text = lpwebfrontend.maFields.Get(i).DefaultValue;
                        // RequiredLabelBack versus LabelBack is the only visual sign of a required
                        // field; CheckFields enforces the same IsRequired flags.
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TREntryKey.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TREntryKey.Attributes.Add("class", "LabelBack");
                        break;
                    // The default module is matched by id through AcquireModuleID. The list
                    // searched is the one FillCombos built from the first project.
                    case "moduleid":
                        LabelModuleID.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        // set module id dropdown to default module id
                        for (int ii = 0; ii < DropDownListModules.Items.Count; ii++)
                            if (AcquireModuleID(DropDownListModules.Items[ii].Text) == lpwebfrontend.maFields.Get(i).DefaultValue)
                                DropDownListModules.Items[ii].Selected = true;
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TRModuleID.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TRModuleID.Attributes.Add("class", "LabelBack");
                        break;
                    // A default project that is not in the list makes SelectedValue throw; the
                    // empty catch keeps the first project selected.
                    case "projectname":
                        LabelProjectname.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        // set project name dropdown to default project name
                        try { DropDownListProjects.SelectedValue = lpwebfrontend.maFields.Get(i).DefaultValue; }
                        catch (Exception) { }
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TRProjectname.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TRProjectname.Attributes.Add("class", "LabelBack");
                        break;
                    // An unknown default is ignored the same way, leaving AK selected and the
                    // module row hidden.
                    case "activation":
                        LabelActivation.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        // set activation dropdown to default activation
                        try
                        {
                            DropDownListActivation.SelectedValue = lpwebfrontend.maFields.Get(i).DefaultValue;
                            // The module row is shown here because FillCombos hid it and no
                            // SelectedIndexChanged event fires for a default set in code.
                            if (DropDownListActivation.SelectedValue == "MA") TRMod.Visible = true;
                        }
                        catch (Exception) { }
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TRActivation.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TRActivation.Attributes.Add("class", "LabelBack");
                        break;
                    // The checkbox state follows whatever SWUtil.isStrYes makes of the default
                    // text.
                    case "islocked":
                        LabelIsLocked.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        // set checkbox if default = Y
                        try
                        {
                            if (SWUtil.isStrYes(lpwebfrontend.maFields.Get(i).DefaultValue))
                                this.CheckBoxIsLocked.Checked = true;
                            else
                                this.CheckBoxIsLocked.Checked = false;
                        }
                        catch (Exception) { }
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TRIsLocked.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TRIsLocked.Attributes.Add("class", "LabelBack");
                        break;
                    // The numeric text fields take the default as plain text; CheckMaxTries and
                    // CheckCheckLicenceDays check that it parses only when the form is sent.
                    case "maxtries":
                        LabelMaxTries.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        // set maxtries if default <> ""
                        try
                        {
                            TextBoxMaxTries.Text = lpwebfrontend.maFields.Get(i).DefaultValue;
                        }
                        catch (Exception) { }
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TRMaxTries.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TRMaxTries.Attributes.Add("class", "LabelBack");
                        break;
                    case "checklicencedays":
                        LabelCheckLicenceDays.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        // set checklicencedays if default <> ""
                        try
                        {
                            TextBoxCheckLicenceDays.Text = lpwebfrontend.maFields.Get(i).DefaultValue;
                        }
                        catch (Exception) { }
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TRCheckLicenceDays.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TRCheckLicenceDays.Attributes.Add("class", "LabelBack");
                        break;
                    case "externalgroup":
                        LabelExternalGroup.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        // set externalgroup if default <> ""
                        try
                        {
                            TextBoxExternalGroup.Text = lpwebfrontend.maFields.Get(i).DefaultValue;
                        }
                        catch (Exception) { }
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TRExternalGroup.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TRExternalGroup.Attributes.Add("class", "LabelBack");
                        break;
                    case "externalid":
                        LabelExternalID.Text = lpwebfrontend.maFields.Get(i).DisplayValue;
                        // set externalid if default <> ""
                        try
                        {
                            TextBoxExternalID.Text = lpwebfrontend.maFields.Get(i).DefaultValue;
                        }
                        catch (Exception){}
                        if (lpwebfrontend.maFields.Get(i).IsRequired)
                            TRExternalID.Attributes.Add("class", "RequiredLabelBack");
                        else
                            TRExternalID.Attributes.Add("class", "LabelBack");
                        break;
                }

            }
        }

        /// <summary>
        /// Builds the project, module and activation-type lists for a first load and hands the
        /// module list to the session. Any exception is logged and leaves the lists as far as they
        /// got.
        /// </summary>
        private void FillCombos()
        {
            LPWebFrontend.LogDebug("ManActs.FillCombos called");
            //fill project list
            try
            {
                // The project collection is read from the XML file named by the
                // licprotectorwsconfig app setting only while it is empty, so later loads reuse
                // the session's cached projects.
                if (lpwebfrontend.projects.Count == 0)
                {
                    int iRet = lpwebfrontend.projects.readFromXML(System.Configuration.ConfigurationSettings.AppSettings["licprotectorwsconfig"]);
                    // A positive return code is shown as an error, yet the lists are still filled
                    // from whatever the collection then holds.
                    if (iRet > 0)
                    {
                        LabelError.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 303) + " " + LPWebFrontend.GetRequestResultString(iRet.ToString(), 0);
                        LabelError.Visible = true;
                    }
                }
                DropDownListProjects.Items.Clear();
                foreach (LpWeb.WebProject p in lpwebfrontend.projects)
                    DropDownListProjects.Items.Add(p.ProjectID);
                // With no projects this line throws; the catch logs it and the module and
                // activation lists stay unfilled.
                DropDownListProjects.SelectedIndex = 0;

                //fill module combo
                if (lpwebfrontend.projects.Count > 0)
                {
                    // The module list starts out with the first project's modules, matching the
                    // project selected above.
                    LpWeb.WebProject project = (LpWeb.WebProject)lpwebfrontend.projects[0];
                    DropDownListModules.Items.Clear();
                    for (int i = 0; i < project.Modules.Count; i++)
                        DropDownListModules.Items.Add(((LpWeb.clModule)project.Modules[i]).ModuleNumber + " (" + ((LpWeb.clModule)project.Modules[i]).ModuleName + ")");
                }
                // The session now refers to this page's module control; DetermineModules,
                // ModuleChange and postbacks all work on that reference.
                lpwebfrontend.ddlManualyActivation = DropDownListModules;
                // Add Activation Options
                System.Web.UI.WebControls.ListItem newItem = new System.Web.UI.WebControls.ListItem();
                // Only AK and MA are offered here; their values drive CheckUnique, Values and
                // AddValueParameters.
                newItem.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 173);
                newItem.Value = "AK";
                DropDownListActivation.Items.Add(newItem);
                newItem = new System.Web.UI.WebControls.ListItem();
                newItem.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 174);
                newItem.Value = "MA";
                DropDownListActivation.Items.Add(newItem);
                // AK is the initial choice, which is why the module row is hidden right after.
                DropDownListActivation.SelectedIndex = 0;
                TRMod.Visible = false;
            }
            catch (Exception e)
            {
                LPWebFrontend.LogError("Error while filling DropDownLists: ", e);
            }
        }

        /// <summary>
        /// Check if all required fields are filled out
        /// </summary>
        private bool CheckFields()
        {
            // Runs the checks in a fixed order and stops at the first failure, so only one message
            // is shown at a time. It needs maFields loaded by DesignForm in this session.
            LPWebFrontend.LogDebug("ManActs.CheckFields called");
            bool check = true;
            string lbErrorText = "";

            // Each check runs only while no earlier one has failed. The chain goes project, entry
            // key, module, activation, the two numeric fields, external group, external id and
            // uniqueness.
            if (lbErrorText == "" && lpwebfrontend.maFields.Get("projectname").IsRequired)
                lbErrorText = CheckProjectname();

            if (lbErrorText == "" && lpwebfrontend.maFields.Get("entrykey").IsRequired)
                lbErrorText = CheckEntryKey();

            if (lbErrorText == "" && lpwebfrontend.maFields.Get("moduleid").IsRequired)
                lbErrorText = CheckModuleID();

            if (lbErrorText == "" && lpwebfrontend.maFields.Get("activation").IsRequired)
                lbErrorText = CheckActivation();

            // The numeric checks always run and receive the required flag, because a filled-in
            // value must also parse as an integer even when the field is optional.
            if (lbErrorText == "")
                lbErrorText = CheckMaxTries(lpwebfrontend.maFields.Get("maxtries").IsRequired);

            if (lbErrorText == "")
                lbErrorText = CheckCheckLicenceDays(lpwebfrontend.maFields.Get("checklicencedays").IsRequired);

            if (lbErrorText == "" && lpwebfrontend.maFields.Get("externalgroup").IsRequired)
                lbErrorText = CheckExternalGroup();

            if (lbErrorText == "" && lpwebfrontend.maFields.Get("externalid").IsRequired)
                lbErrorText = CheckExternalID();

            // The database lookup comes last, so it runs only for input that has passed every
            // local check.
            if (lbErrorText == "")
                lbErrorText = CheckUnique();

            // On failure the message goes to the error label and Send skips the insert.
            if (lbErrorText != "")
            {
                check = false;
                LabelError.Text = lbErrorText;
                LabelError.Visible = true;
            }

            return check;
        }

        /// <summary>
        /// Looks for an existing row with the same project, key type, module id and entry key, and
        /// returns the unique.activation error text if one exists. A failed query is logged and
        /// treated as unique.
        /// </summary>
        private string CheckUnique()
        {
            LPWebFrontend.LogDebug("ManActs.CheckUnique called");
            string KeyType = "";
            string Modid = "";
            // This mapping must match the Values property: AK gives KeyType 1 with an empty module
            // id, MA gives 2 with the chosen module id, LI gives 3 with "Licence". Otherwise the
            // check would look for a different row than the insert writes.
            switch (DropDownListActivation.SelectedValue)
            {
                case "AK":
                    KeyType = "1";
                    Modid = "";
                    break;
                case "MA":
                    KeyType = "2";
                    Modid = AcquireModuleID(DropDownListModules.SelectedValue);
                    break;
                case "LI":
                    KeyType = "3";
                    Modid = "Licence";
                    break;
            }
            // All user input goes in as parameters, never spliced into the SQL text.
            string cmd = "SELECT * FROM tblWASActivation WHERE " +
                "Projectname=@Projectname " +
                "AND KeyType=@KeyType " +
                "AND ModuleID=@ModuleID " +
                "AND Entrykey=@Entrykey";
            SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["db"]);
            try
            {
                conn.Open();
                DataSet dsResult = new DataSet();
                SqlDataAdapter dbAdapterResult = new SqlDataAdapter(cmd, conn);
                dbAdapterResult.SelectCommand.Parameters.Add(new SqlParameter("@Projectname", this.DropDownListProjects.SelectedValue));
                dbAdapterResult.SelectCommand.Parameters.Add(new SqlParameter("@KeyType", KeyType));
                dbAdapterResult.SelectCommand.Parameters.Add(new SqlParameter("@ModuleID", Modid));
                dbAdapterResult.SelectCommand.Parameters.Add(new SqlParameter("@Entrykey", this.TextBoxEntrykey.Text));
                dbAdapterResult.Fill(dsResult);

                // Any matching row means the activation exists; the rows themselves are not read.
                if (dsResult.Tables[0].Rows.Count > 0)
                    return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "unique.activation");
            }
            catch (Exception e)
            {
                LPWebFrontend.LogError("Error while checking if the activation is unique: ", e);
            }
            finally
            {
                // The connection is closed on every path, including the early return above.
                conn.Close();
            }
            return "";
        }

        /// <summary>
        /// Returns the specify.field text when a required field is empty, and the wrong.type text
        /// when a non-empty value fails to parse. For example, "abc" fails Convert.ToInt32(text,
        /// 10) and yields wrong.type, while "5" passes.
        /// </summary>
        private string CheckMaxTries(bool required)
        {
            LPWebFrontend.LogDebug("ManActs.CheckMaxTries called");
            if (required && TextBoxMaxTries.Text == "")
            {
                return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LabelMaxTries.Text);
            }
            else
            {
                try
                {
                    if (TextBoxMaxTries.Text != "")
                    {
                        // The parsed value is discarded; this call only proves that
                        // AddValueParameters can later convert the same text without throwing.
                        Convert.ToInt32(TextBoxMaxTries.Text, 10);
                        LPWebFrontend.LogDebug("ManActs: MaxTries is correct");
                    }
                }
                catch (Exception e)
                {
                    LPWebFrontend.LogError("Error converting " + TextBoxMaxTries.Text + " to int32: ", e);
                    return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", LabelMaxTries.Text, LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 61));
                }
            }
            return "";
        }

        /// <summary>
        /// Same rule as CheckMaxTries, applied to the licence-days text box: empty passes unless
        /// required, and a non-empty value must parse as a base-10 Int32.
        /// </summary>
        private string CheckCheckLicenceDays(bool required)
        {
            LPWebFrontend.LogDebug("ManActs.CheckMaxTries called");
            if (required && TextBoxCheckLicenceDays.Text == "")
            {
                return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LabelCheckLicenceDays.Text);
            }
            else
            {
                try
                {
                    if (TextBoxCheckLicenceDays.Text != "")
                    {
                        Convert.ToInt32(TextBoxCheckLicenceDays.Text, 10);
                        LPWebFrontend.LogDebug("ManActs: CheckLicenceDays is correct");
                    }
                }
                catch (Exception e)
                {
                    LPWebFrontend.LogError("Error converting " + TextBoxCheckLicenceDays.Text + " to int32: ", e);
                    return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "wrong.type", LabelCheckLicenceDays.Text, LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 61));
                }
            }
            return "";
        }

        /// <summary>
        /// Empty text fails; CheckFields calls this only when the field is marked required.
        /// </summary>
        private string CheckExternalGroup()
        {
            LPWebFrontend.LogDebug("ManActs.CheckExternalGroup called");
            if (TextBoxExternalGroup.Text == "")
                return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LabelExternalGroup.Text);
            return "";
        }

        private string CheckExternalID()
        {
            LPWebFrontend.LogDebug("ManActs.CheckExternalID called");
            if (TextBoxExternalID.Text == "")
                return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LabelExternalID.Text);
            return "";
        }

        /// <summary>
        /// Empty text fails; CheckFields calls this only when the field is marked required.
        /// </summary>
        private string CheckEntryKey()
        {
            LPWebFrontend.LogDebug("ManActs.CheckEntryKey called");
            if (TextBoxEntrykey.Text == "")
                return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LabelEntrykey.Text);
            return "";
        }

        /// <summary>
        /// Fails only when the selected value is empty; any non-empty entry passes, whatever its
        /// format.
        /// </summary>
        private string CheckModuleID()
        {
            LPWebFrontend.LogDebug("ManActs.CheckModuleID called");
            if (DropDownListModules.SelectedValue == "")
                return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LabelModuleID.Text);
            return "";
        }

        private string CheckProjectname()
        {
            LPWebFrontend.LogDebug("ManActs.CheckProjectname called");
            if (DropDownListProjects.SelectedValue == "")
                return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LabelProjectname.Text);
            return "";
        }

        private string CheckActivation()
        {
            LPWebFrontend.LogDebug("ManActs.CheckActivation called");
            if (DropDownListActivation.SelectedValue == "")
                return LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "specify.field", LabelActivation.Text);
            return "";
        }

        /// <summary>
        /// Inserts the activation only after CheckFields passes; on a failed check the form stays
        /// with its message and nothing is written.
        /// </summary>
        private void Send()
        {
            if (CheckFields())
            {
                // Fields and Values test the same text boxes in the same order, so column and
                // value lists always have equal length for any mix of filled and empty optional
                // fields.
                string cmd = "INSERT INTO tblWASActivation (" + Fields + ") VALUES (" + Values + ")";
                SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["db"]);
                try
                {
                    conn.Open();
                    SqlCommand cmdInsert = new SqlCommand(cmd, conn);
                    // The parameter names added here must match the placeholders that Values put
                    // into the SQL text.
                    AddValueParameters(cmdInsert);
                    cmdInsert.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    LPWebFrontend.LogError("Error while saving the new activation: ", e);
                    LabelError.Text = LPWASLanguageCollection.getErrorText(lpwebfrontend.sLanguage, "save.failed");
                    LabelError.Visible = true;
                    // The finally block still closes the connection before this return leaves the
                    // method.
                    return;
                }
                finally
                {
                    conn.Close();
                }
                // Only a saved activation goes on to the tools page. An insert error keeps the
                // form and its entries, with the save-failed text.
                Server.Transfer("LPWASTools.aspx");
            }
        }

        private string Values //for the new activation
        {
            get
            {
                string values = "@Projectname";
                switch (DropDownListActivation.SelectedValue)
                {
                    // Module id and key type are written inline here, with the same mapping
                    // CheckUnique queries.
                    case "AK":
                        values += ", '', 1";
                        break;
                    case "MA":
                        values += ", @ModuleID, 2";
                        break;
                    case "LI":
                        values += ", 'Licence', 3";
                        break;
                }
                values = values + ", @EntryKey"; // entrykey
                // The lock flag goes in as SQL text from LPWebFrontend.BoolToSQL rather than as a
                // parameter.
                values += ", " + LPWebFrontend.BoolToSQL(CheckBoxIsLocked.Checked) + "";
                // The creation time is taken from the database server's clock, not from the web
                // server.
                values += ", getdate()";
                values = values + ", @CreatedBy";
                // Optional values appear only for non-empty boxes, so empty fields are left out of
                // the insert entirely.
                if (TextBoxMaxTries.Text != "")
                    values = values + ", @MaxTries";
                if (TextBoxCheckLicenceDays.Text != "")
                    values = values + ", @CheckLicenceDays";
                if (TextBoxExternalGroup.Text != "")
                    values = values + ", @ExternalGroup";
                if (TextBoxExternalID.Text != "")
                    values = values + ", @ExternalID";
                return values;
            }
        }

        /// <summary>
        /// Adds exactly the parameters whose placeholders Values emitted; the conditions on the
        /// activation type and on empty boxes mirror Values line for line.
        /// </summary>
        private void AddValueParameters(SqlCommand command)
        {
            command.Parameters.Add(new SqlParameter("@Projectname", DropDownListProjects.SelectedValue));
            // @ModuleID exists only for MA, since AK and LI use inline literals in Values.
            if (DropDownListActivation.SelectedValue == "MA")
                command.Parameters.Add(new SqlParameter("@ModuleID", AcquireModuleID(DropDownListModules.SelectedValue)));
            command.Parameters.Add(new SqlParameter("@EntryKey", TextBoxEntrykey.Text));
            // The creator is the session's user name, which Page_Load has already checked for this
            // request.
            command.Parameters.Add(new SqlParameter("@CreatedBy", Session["Username"].ToString()));
            // Conversion relies on CheckMaxTries having already accepted this text; both numeric
            // values are sent as SQL int.
            if (TextBoxMaxTries.Text != "")
                command.Parameters.Add("@MaxTries", SqlDbType.Int).Value = Convert.ToInt32(TextBoxMaxTries.Text, 10);
            if (TextBoxCheckLicenceDays.Text != "")
                command.Parameters.Add("@CheckLicenceDays", SqlDbType.Int).Value = Convert.ToInt32(TextBoxCheckLicenceDays.Text, 10);
            if (TextBoxExternalGroup.Text != "")
                command.Parameters.Add(new SqlParameter("@ExternalGroup", TextBoxExternalGroup.Text));
            if (TextBoxExternalID.Text != "")
                command.Parameters.Add(new SqlParameter("@ExternalID", TextBoxExternalID.Text));
        }

        /// <summary>
        /// Column list for the insert; the seven fixed columns come first and the optional ones
        /// follow in the order Values and AddValueParameters use.
        /// </summary>
        private string Fields //for the new activation
        {
            get
            {
                string fields = "Projectname, ModuleID, KeyType, EntryKey, IsLocked, Created, CreatedBy";
                if (TextBoxMaxTries.Text != "")
                    fields += ", MaxTries";
                if (TextBoxCheckLicenceDays.Text != "")
                    fields += ", CheckLicenceDays";
                if (TextBoxExternalGroup.Text != "")
                    fields += ", ExternalGroup";
                if (TextBoxExternalID.Text != "")
                    fields += ", ExternalID";
                return fields;
            }
        }

        /// <summary>
        /// Runs on every request, before the button and dropdown handlers. It checks the login and
        /// the tools permission, trims the menu by role, and either builds the form or restores the
        /// module list.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            lpwebfrontend = (LPWebFrontend)Session["LPWebFrontend"];
            LabelError.Visible = false;
            LabelError.Text = "";
            bool isValid = true;

            // Check if User is logged in
            try
            {
                // An empty user name, or a missing session entry that makes ToString throw, sends
                // the user to the login page with the timeout flag.
                if (Session["Username"].ToString() == "")
                    Server.Transfer("Login.aspx?timeout=true");
                else if (!lpwebfrontend.userloggedin.CanTools)
                    isValid = false;
                else LabelUsernameMenu.Text = Session["Username"].ToString();
            }
            catch (Exception) { Server.Transfer("Login.aspx?timeout=true"); }
            LPWebFrontend.LogPaging("LPWASManuallyActivation.aspx");

            // Menu entries for the tools and admin pages are hidden, and their cells' classes
            // cleared, when the user lacks the matching right.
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
            // A logged-in user without the tools right reaches the else branch and goes to the
            // tools page with access=denied.
            if (isValid)
            {
                // The full build runs only on first load; on postback the controls keep their
                // state and only the module list is rebuilt.
                if (!IsPostBack)
                {
                    FillLabels();
                    FillCombos();
                    DesignForm();
                }
                else if (lpwebfrontend.ddlManualyActivation != null)
                {//prefill module entrys
                    // Module entries set by the Ajax methods exist only on the session list, so
                    // they are added back here before any handler reads the selection.
                    DropDownListModules.Items.Clear();
                    for (int i = 0; i < lpwebfrontend.ddlManualyActivation.Items.Count; i++)
                        DropDownListModules.Items.Add(lpwebfrontend.ddlManualyActivation.Items[i]);
                    // Index-based selection carries over the choice that ModuleChange made on the
                    // session list.
                    DropDownListModules.SelectedIndex = lpwebfrontend.ddlManualyActivation.SelectedIndex;
                }
                // Registers this type with the Ajax library so browser script can call
                // DetermineModules and ModuleChange.
                Utility.RegisterTypeForAjax(typeof(LPWASManuallyActivation));

            }
            else
                Server.Transfer("LPWASTools.aspx?access=denied");
        }

        private void ButtonSend_Click(object sender, System.EventArgs e)
        {
            LPWebFrontend.LogAction("ManActs.Send called");
            Send();
        }

        /// <summary>
        /// Shows the module row and switches the entry key and module captions for MA, and restores
        /// the AK captions otherwise. For MA it also rebuilds the module list from the project
        /// selected at that moment.
        /// </summary>
        private void DropDownListActivation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            LPWebFrontend.LogAction("ManActs.SelectedIndexChanged called");
            if (DropDownListActivation.SelectedValue == "MA")
            {
                TRMod.Visible = true;
                LabelEntrykey.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 39);
                LabelModuleID.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 46);
                // fill module id combo with the currently selected project
                if (lpwebfrontend.projects.Count > 0)
                {
                    // Uses the currently selected project, not the first one that FillCombos used.
                    LpWeb.WebProject currentProject = lpwebfrontend.projects.getProject(DropDownListProjects.SelectedValue);
                    DropDownListModules.Items.Clear();
                    for (int i = 0; i < currentProject.Modules.Count; i++)
                    {
                        // Each module yields two entries, the bare number and the number with its
                        // name; AcquireModuleID maps both to the same id.
                        DropDownListModules.Items.Add(((LpWeb.clModule)currentProject.Modules[i]).ModuleNumber);
                        DropDownListModules.Items.Add(((LpWeb.clModule)currentProject.Modules[i]).ModuleNumber + " (" + ((LpWeb.clModule)currentProject.Modules[i]).ModuleName + ")");
                    }
                    // The session copy takes the new list, so ModuleChange and the next postback
                    // select from the entries shown.
                    lpwebfrontend.ddlManualyActivation = DropDownListModules;
                }
            }
            else
            {
                TRMod.Visible = false;
                // Only the entry key caption is reset; the module caption keeps its MA text while
                // the row is hidden.
                LabelEntrykey.Text = LPWASLanguageCollection.getTextForID(lpwebfrontend.sLanguage, 173);
            }
        }

        /// <summary>
        /// Leaves without saving; nothing entered on the form is kept.
        /// </summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            LPWebFrontend.LogAction("ManActs.Cancel called");
            Server.Transfer("LPWASTools.aspx");
        }

        private void LinkButtonLogout_Click(object sender, System.EventArgs e)
        {
            LPWebFrontend.LogAction("ManActs.Logout called");
            // The session is abandoned before the transfer, which discards the cached projects,
            // field definitions and module list.
            Session.Abandon();
            Server.Transfer("Login.aspx");
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load and control event handlers are
        /// attached before the page raises those events.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
