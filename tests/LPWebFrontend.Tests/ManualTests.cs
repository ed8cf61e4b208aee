/*
 * Checks the manual request, key generator and manual activation pages by driving them with a
 * Browser and reading back labels, Ajax replies and tblWASActivation rows. Every request that
 * reaches the licence service is refused, so the tests expect the text that Refusal builds for the
 * request type. ToolsUser inserts a non-administrator with a password hash made here and logs in
 * as that user; each test uses its own user name. The static constructor loads the same language
 * file as LoginTests.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.Security;
using Xunit;

namespace LPWebFrontend.Tests
{
	/// <summary>
	/// Manual request, key generator and manual activation, against the licence service stand-in (which refuses every
	/// activation) and the SQL Server stand-in.
	/// </summary>
	[Collection("site")]
	public class ManualTests
	{
		static ManualTests()
		{
			LPWASLanguageCollection.ReadLanguageFile(Path.Combine(Site.Root, "002_LPWebFrontend/web/language.xml"));
		}

		static Browser ToolsUser(string user)
		{
			// The stored value is the SHA1 hash that FormsAuthentication makes of "pw-" plus the
			// user name, while the login posts the plain password.
			LoginTests.AddUser(user, FormsAuthentication.HashPasswordForStoringInConfigFile("pw-" + user, "sha1"), 1, 0);
			return LoginTests.Login(user, "pw-" + user);
		}

		static string Refusal(int requestType)
		{
			// Text 262 is followed by the text GetRequestResultString gives for result "1" and the
			// request type; module requests expect type 2, and the request posted without an
			// activation choice expects type 1.
			return LoginTests.Text(262) + " " + LPWebFrontend.GetRequestResultString("1", requestType);
		}

		static string Required(string field)
		{
			return LPWASLanguageCollection.getErrorText("english", "specify.field", field);
		}

		[Fact]
		public void ManualRequestOfAModuleIsSentAndRefused()
		{
			Browser b = ToolsUser("mreq");
			b.Get("LPWASManuallyRequests.aspx");
			Assert.Equal(LoginTests.Text(136), b.Text("LabelActivation"));
			Assert.Contains("<option value=\"OtherProject\">", b.Html);
			// The reply lists the project's modules before the '#' and the installation code types
			// after it, each separated by ';'.
			Assert.Equal("1 (Viewer)#0;1", b.Ajax("LPWASManuallyRequests", "DetermineModules", "OtherProject"));
			// The installation code type is chosen through Ajax before the form is posted.
			b.Ajax("LPWASManuallyRequests", "InstCodeChange", "1");
			b.Post(new Dictionary<string, string> { ["DropDownListProjects"] = "OtherProject", ["DropDownListActivation"] = "MA", ["TextBoxEntrykey"] = "EK-100",
				["TextBoxInstCode"] = "0A1B2C3D", ["TextBoxCustomername"] = "Acme", ["ButtonSend"] = "Send" });
			Assert.Equal(Refusal(2), b.Text("LabelError"));
			Assert.DoesNotContain("TextBoxKeys", b.Html);
		}

		[Fact]
		public void ManualRequestAfterAProjectChangeSendsTheChosenInstallationCodeType()
		{
			Browser b = ToolsUser("mreq3");
			b.Get("LPWASManuallyRequests.aspx");
			Assert.Equal("1 (Base);2 (Reports)#0;1;2", b.Ajax("LPWASManuallyRequests", "DetermineModules", "DemoProject"));
			b.Ajax("LPWASManuallyRequests", "InstCodeChange", "2");
			// The second choice replaces the first, so type 0 is the one in force when the form is
			// sent.
			b.Ajax("LPWASManuallyRequests", "InstCodeChange", "0");
			// type 0 sends no installation code, so none is asked for
			b.Post(new Dictionary<string, string> { ["DropDownListProjects"] = "DemoProject", ["DropDownListActivation"] = "MA", ["TextBoxEntrykey"] = "EK-102",
				["TextBoxInstCode"] = "", ["TextBoxCustomername"] = "Acme", ["ButtonSend"] = "Send" });
			Assert.Equal(Refusal(2), b.Text("LabelError"));
		}

		[Fact]
		public void RequestFieldsAreLabelledInTheirSessionsLanguage()
		{
			string file = Path.Combine(Site.Root, "002_LPWebFrontend/web/pagecontent/ManuallyRequests.xml");
			// The same field file is read for two languages, and each object labels its fields in
			// its own language.
			ManuallyRequestFields other = new ManuallyRequestFields(file, "german");
			ManuallyRequestFields english = new ManuallyRequestFields(file, "english");
			Assert.Equal(LoginTests.Text(38), english.GetByName("customername").DisplayValue);
			Assert.Equal(LPWASLanguageCollection.getTextForID("german", 38), other.GetByName("customername").DisplayValue);
		}

		[Fact]
		public void ManualRequestChecksCustomerAndMail()
		{
			Browser b = ToolsUser("mreq2");
			b.Get("LPWASManuallyRequests.aspx");
			Dictionary<string, string> fields = new Dictionary<string, string> { ["TextBoxEntrykey"] = "EK-101", ["TextBoxCustomername"] = "", ["ButtonSend"] = "Send" };
			// Errors come in order: the missing customer first, then a mail address without the
			// form of one, and with both valid the request is sent and refused.
			b.Post(fields);
			Assert.Equal(Required(LoginTests.Text(38)), b.Text("LabelError"));
			fields["TextBoxCustomername"] = "Acme";
			fields["TextBoxeMail"] = "nomail";
			b.Post(fields);
			Assert.Equal(LoginTests.Text(261), b.Text("LabelError"));
			fields["TextBoxeMail"] = "a@b.example";
			b.Post(fields);
			Assert.Equal(Refusal(1), b.Text("LabelError"));
		}

		[Fact]
		public void KeyGeneratorAnswersTheRefusalAsText()
		{
			Browser b = new Browser();
			// The key generator needs no login and answers with plain text, hence the Trim.
			b.Get("LPWASKeyGenerator.aspx?projectname=DemoProject&customername=Acme&requesttype=ma&entrykey=EK-200&moduleid=2&instcodetype=1&instcode=0a1b2c3d");
			Assert.Equal(Refusal(2), b.Html.Trim());
		}

		[Fact]
		public void KeyGeneratorChecksItsParametersInOrder()
		{
			string[] steps = { "projectname=DemoProject", "customername=Acme", "requesttype=ma", "entrykey=EK-201", "moduleid=1", "instcodetype=1" };
			string[] missing = { "Projectname", "Customername", "RequestType", "EntryKey", "Module ID", "InstCodeType" };
			Browser b = new Browser();
			string query = "x=";
			// Each pass checks that the first parameter still missing is the one named, then adds
			// that parameter, so the checks must run in the order of the steps array.
			for (int i = 0; i < steps.Length; i++)
			{
				Assert.Equal(Required(missing[i]), b.Get("LPWASKeyGenerator.aspx?" + query).Trim());
				query += "&" + steps[i];
			}
			string range = LPWASLanguageCollection.getErrorText("english", "invalid.range", "Inst Code", "00000000", "FFFFFFFF");
			// With all six parameters present, a missing installation code and a code of only
			// seven hex digits both fail the range check from 00000000 to FFFFFFFF.
			Assert.Equal(range, b.Get("LPWASKeyGenerator.aspx?" + query).Trim());
			Assert.Equal(range, b.Get("LPWASKeyGenerator.aspx?" + query + "&instcode=0A1B2C3").Trim());
			// Eight characters with a non-hex 'G' pass the length check and fail the type check.
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", "wrong.type", "Inst Code", LoginTests.Text(258)),
				b.Get("LPWASKeyGenerator.aspx?" + query + "&instcode=0A1B2C3G").Trim());
			// a licence key request needs no module
			Assert.Equal(Required("InstCodeType"), b.Get("LPWASKeyGenerator.aspx?projectname=P&customername=C&requesttype=1&entrykey=E").Trim());
		}

		[Fact]
		public void ManualActivationIsInserted()
		{
			Browser b = ToolsUser("mact");
			b.Get("LPWASManuallyActivation.aspx");
			// The form starts with 3 as the maximum number of tries.
			Assert.Contains("value=\"3\" name=\"TextBoxMaxTries\"", b.Html);
			b.Post(new Dictionary<string, string> { ["DropDownListProjects"] = "OtherProject", ["TextBoxEntrykey"] = "MAN-300", ["TextBoxMaxTries"] = "5",
				["TextBoxExternalGroup"] = "G1", ["CheckBoxIsLocked"] = "on", ["ButtonSend"] = "Save" });
			// With no activation type chosen, the row is stored with KeyType 1 and an empty
			// ModuleID; CheckLicenceDays, never posted, stays NULL, and CreatedBy is the logged-in
			// user.
			Assert.Equal(1L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Projectname='OtherProject' AND Entrykey='MAN-300' "
				+ "AND KeyType=1 AND ModuleID='' AND MaxTries=5 AND ExternalGroup='G1' AND IsLocked=1 AND CreatedBy='mact' AND CheckLicenceDays IS NULL")));
		}

		[Fact]
		public void ManualModuleActivationStoresTheChosenModule()
		{
			Browser b = ToolsUser("mact3");
			b.Get("LPWASManuallyActivation.aspx");
			Dictionary<string, string> fields = new Dictionary<string, string> { ["DropDownListProjects"] = "DemoProject", ["DropDownListActivation"] = "MA", ["TextBoxEntrykey"] = "MAN-302", ["TextBoxMaxTries"] = "3" };
			// Posting the activation drop-down as the event source reloads the page with the
			// module list for the chosen project.
			b.Post(fields, "DropDownListActivation");
			Assert.Contains("<option value=\"2\">2</option>", b.Html);
			b.Ajax("LPWASManuallyActivation", "ModuleChange", "2");
			fields["DropDownListModules"] = "2";
			fields["ButtonSend"] = "Save";
			b.Post(fields);
			Assert.Equal(1L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Entrykey='MAN-302' AND KeyType=2 AND ModuleID='2'")));
		}

		[Fact]
		public void ManualActivationThatTheDatabaseRefusesIsNotShownAsSaved()
		{
			// the database refuses this one key, as a constraint would
			Site.Execute("CREATE TRIGGER IF NOT EXISTS RefuseMan303 BEFORE INSERT ON tblWASActivation WHEN NEW.Entrykey = 'MAN-303' BEGIN SELECT RAISE(ABORT, 'refused'); END");
			Browser b = ToolsUser("mact4");
			b.Get("LPWASManuallyActivation.aspx");
			b.Post(new Dictionary<string, string> { ["DropDownListProjects"] = "DemoProject", ["TextBoxEntrykey"] = "MAN-303", ["TextBoxMaxTries"] = "3", ["ButtonSend"] = "Save" });
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", "save.failed"), b.Text("LabelError"));
			// The refused entry key stays in the form, so the page does not act as if it had
			// saved.
			Assert.Contains("value=\"MAN-303\"", b.Html);
		}

		[Fact]
		public void ManualActivationChecksRequiredFieldsNumbersAndUniqueness()
		{
			// MAN-301 is stored beforehand so that the last post below hits the uniqueness check.
			Site.Execute("INSERT INTO tblWASActivation (Projectname, ModuleID, KeyType, EntryKey, IsLocked, Created, CreatedBy) VALUES ('DemoProject', '', 1, 'MAN-301', 0, getdate(), 'x')");
			Browser b = ToolsUser("mact2");
			b.Get("LPWASManuallyActivation.aspx");
			Dictionary<string, string> fields = new Dictionary<string, string> { ["DropDownListProjects"] = "DemoProject", ["TextBoxEntrykey"] = "", ["TextBoxMaxTries"] = "3", ["ButtonSend"] = "Save" };
			b.Post(fields);
			Assert.Equal(Required(LoginTests.Text(39)), b.Text("LabelError"));
			fields["TextBoxEntrykey"] = "MAN-301";
			fields["TextBoxMaxTries"] = "";
			b.Post(fields);
			Assert.Equal(Required(LoginTests.Text(36)), b.Text("LabelError"));
			fields["TextBoxMaxTries"] = "three";
			b.Post(fields);
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", "wrong.type", LoginTests.Text(36), LoginTests.Text(61)), b.Text("LabelError"));
			fields["TextBoxMaxTries"] = "3";
			// 3000000000 is above the largest 32-bit int, 2147483647, so it fails the same type
			// check as the word "three".
			fields["TextBoxCheckLicenceDays"] = "3000000000";
			b.Post(fields);
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", "wrong.type", LoginTests.Text(71), LoginTests.Text(61)), b.Text("LabelError"));
			fields["TextBoxCheckLicenceDays"] = "30";
			b.Post(fields);
			// With every field valid only the existing key is left, so the post is refused with
			// text 20 and the count below stays 1.
			Assert.Equal(LoginTests.Text(20), b.Text("LabelError"));
			Assert.Equal(1L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Entrykey='MAN-301'")));
		}
	}
}
