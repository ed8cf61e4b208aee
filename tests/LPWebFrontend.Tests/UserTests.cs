/*
 * Drives the Tools, user settings, display fields, change password and user management pages
 * through Browser sessions against the running site. User inserts a fresh user with the password
 * pw under a name each test keeps to itself, logs in and checks the landing page; the
 * administrator flag and the grid row count are its only options. Value, Checked and Rows read
 * inputs and the users grid out of the last page, and UserForm builds the editor's save post.
 * Assertions compare page labels with language texts by id and check stored rows with Scalar
 * queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Security;
using Xunit;

namespace LPWebFrontend.Tests
{
	/// <summary>The Tools page, user settings, display fields and the user management, as an administrator unless said.</summary>
	[Collection("site")]
	public class UserTests
	{
		static string Text(int id) { return LoginTests.Text(id); }

		/// <summary>Adds a user of the test's own (password "pw") and logs in as that user.</summary>
		static Browser User(string name, int admin = 1, int rows = 20)
		{
			// A plain insert, unlike ReportTests.Login, which first checks for an existing row.
			// The display field columns are left unset, which the display fields test relies on.
			Site.Execute("INSERT INTO tblUser (Username, Password, FirstName, LastName, Alias, IsAdministrator, ViewAndModify, Tools, IsActive, ChangePassword, Language, DateFormat, GridFontSize, GridRowCount, ReportGenTimeout) VALUES ('"
				+ name + "', '" + FormsAuthentication.HashPasswordForStoringInConfigFile("pw", "sha1") + "', 'F', 'L', '" + name + "', " + admin + ", 1, 1, 1, 0, 'english', 'DD/MM/YYYY', '10pt', " + rows + ", 15)");
			Browser b = LoginTests.Login(name, "pw");
			Assert.Equal("LPWASReports.aspx", b.Url);
			return b;
		}

		static string Value(Browser b, string id)
		{
			// Finds the whole input tag by id first, then its value attribute, so the order of
			// attributes within the tag does not matter.
			string input = Regex.Match(b.Html, "<input[^>]*id=\"" + id + "\"[^>]*>").Value;
			return WebUtility.HtmlDecode(Regex.Match(input, "value=\"([^\"]*)\"").Groups[1].Value);
		}

		/// <summary>
		/// True when the checked attribute follows the id inside the same tag.
		/// </summary>
		static bool Checked(Browser b, string id) { return Regex.IsMatch(b.Html, "<input[^>]*id=\"" + id + "\"[^>]*checked"); }

		/// <summary>The rows of the users grid: the postback target of the row's select link and the user name.</summary>
		static List<KeyValuePair<string, string>> Rows(Browser b)
		{
			// Each row's select link, with text 271, is followed by the user name cell. The
			// postback target is captured from the HTML-encoded script call and later posted to
			// open that user.
			return Regex.Matches(b.Html, @"__doPostBack\(&#39;(DataGridUsers[^&]*)&#39;,&#39;&#39;\)"">" + Text(271) + "</a></td><td>([^<]*)</td>").Cast<Match>()
				.Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value)).ToList();
		}

		static Dictionary<string, string> UserForm(string username, string alias, string lastname)
		{
			// Fills the required first name, the language and the active flag; alias and last name
			// are the fields left empty elsewhere to provoke errors.
			return new Dictionary<string, string> { ["TextBoxUsername"] = username, ["TextBoxAlias"] = alias, ["TextBoxLastName"] = lastname,
				["TextBoxFirstName"] = "Eve", ["DropDownListLanguages"] = "english", ["CheckBoxActive"] = "on", ["ButtonSave"] = "Save" };
		}

		[Fact]
		public void ToolsPageShowsInfoBoxesAndHandsOverTheLog()
		{
			Browser b = User("u6tools");
			b.Get("LPWASTools.aspx");
			Assert.Equal(Text(267), b.Text("LabelManageUsersDetail"));
			Assert.Contains("src=\"ajax/LPWebFrontend.LPWASTools,LPWebFrontend.ashx\"", b.Html);

			// the info box, asked for as the page's script does
			b.Html = "<form action=\"ajax/LPWebFrontend.LPWASTools,LPWebFrontend.ashx\"></form>";
			// XML4Link with a0 set to the info box key returns the path of an XML file named after
			// the user and the key.
			b.Post(new Dictionary<string, string> { ["_method"] = "XML4Link", ["a0"] = "ManageUsers" });
			Assert.Equal("{\"value\":\"pagecontent/InfoBox/u6tools_ManageUsers.xml\",\"error\":null}", b.Html);
			b.Get("/pagecontent/InfoBox/u6tools_ManageUsers.xml");
			Assert.Contains("<td id='InfoBoxHeader'>" + Text(221) + "</td>", b.Html);
			Assert.Contains("<td colspan='2' id='InfoBoxDetail'>" + Text(270) + "</td>", b.Html);

			// the log file is handed over as a copy in the web root, which the cleanup postback removes
			string copy = Path.Combine(Site.Root, "002_LPWebFrontend/web/lpwslfdwn.txt");
			// The logfile action ends on the copy's URL, which Read stores in Url, and the body is
			// the log itself.
			b.Get("/LPWASTools.aspx?action=logfile");
			Assert.Equal("lpwslfdwn.txt", b.Url);
			Assert.Contains("Login called for User: u6tools", b.Html);
			Assert.True(File.Exists(copy));
			b.Get("LPWASTools.aspx");
			// The copy stays until the Tools page is posted with the cleanup action.
			b.Post(new Dictionary<string, string> { ["TextBoxAction"] = "cleanup" });
			Assert.False(File.Exists(copy));
		}

		[Fact]
		public void UsersWithoutTheRightAreSentAway()
		{
			Browser b = User("u6guest", admin: 0);
			// A user without the administrator flag gets the error text and neither management
			// link. The editor with option=new shows the same error and no form.
			b.Get("LPWASManageUsers.aspx");
			Assert.Equal(Text(228), b.Text("LabelError"));
			Assert.DoesNotContain("HyperLinkManageUsersDetail", b.Html);
			Assert.DoesNotContain("HyperLinkLogfileDetail", b.Html);
			b.Get("LPWASManageUser.aspx?option=new");
			Assert.Equal(Text(228), b.Text("LabelError"));
			Assert.DoesNotContain("TextBoxAlias", b.Html);
		}

		[Fact]
		public void OtherUsersSettingsAndTheLogNeedTheAdministratorRight()
		{
			Browser b = User("u6nosy", admin: 0);
			foreach (string page in new[] { "LPWASUserSettings.aspx", "LPWASDisplayFields.aspx", "LPWASChangePassword.aspx" })
			{
				// For such a user action=manage has no effect: the pages show the user's own name
				// and no list to pick another.
				b.Get(page + "?action=manage");
				Assert.Equal(": u6nosy", b.Text("LabelUser"));
				Assert.DoesNotContain("DropDownListUsers", b.Html);
			}
			b.Get("LPWASTools.aspx?action=logfile");
			// The log file is not handed over: the request stays on the Tools URL and shows the
			// error text.
			Assert.Equal("LPWASTools.aspx?action=logfile", b.Url);
			Assert.Equal(Text(228), b.Text("LabelError"));
		}

		[Fact]
		public void UserSettingsOfOneselfAndOfAnotherUser()
		{
			Browser b = User("u6set");
			b.Get("LPWASUserSettings.aspx");
			// 20 is the row count User stored.
			Assert.Equal("20", Value(b, "TextBoxGridItemsCount"));
			b.Post(new Dictionary<string, string> { ["TextBoxGridItemsCount"] = "2", ["DropDownListGridFontSize"] = "14pt", ["DropDownListDateFormat"] = "DD.MM.YYYY", ["ButtonSave"] = "Save" });
			Assert.Equal(Text(281), b.Text("LabelInfo"));
			// The saved values are read back from the table as one concatenated string.
			Assert.Equal("2 14pt DD.MM.YYYY", Site.Scalar("SELECT CAST(GridRowCount AS varchar) || ' ' || GridFontSize || ' ' || DateFormat FROM tblUser WHERE Username='u6set'"));
			b.Post(new Dictionary<string, string> { ["TextBoxGridItemsCount"] = "many", ["ButtonSave"] = "Save" });
			// A row count that is not a number fills the two placeholders of text 58 with texts 79
			// and 61.
			Assert.Equal(Text(58).Replace("(1)", Text(79)).Replace("(2)", Text(61)), b.Text("LabelError"));

			// the users grid: two rows a page, the last login (latest first) in the new date format
			b.Get("LPWASManageUsers.aspx");
			Assert.Equal(2, Rows(b).Count);
			// Two postbacks on the last login column's header link give the latest first. With two
			// rows a page, the user's own login of today is among the rows shown, written in the
			// new D.M.YYYY form without leading zeros.
			b.Post(new Dictionary<string, string>(), "DataGridUsers$ctl01$ctl11");
			b.Post(new Dictionary<string, string>(), "DataGridUsers$ctl01$ctl11");
			Assert.Matches("<td>" + DateTime.Now.Day + "\\." + DateTime.Now.Month + "\\." + DateTime.Now.Year + " ", b.Html);

			// another user's, chosen in the user editor
			b.Get("LPWASManageUser.aspx?option=new");
			// Saving a new user leaves that user selected, so settings with action=manage then
			// open it. 50 is the row count a user created in the editor gets.
			b.Post(UserForm("u6other", "O", "Other"));
			b.Get("LPWASUserSettings.aspx?action=manage");
			Assert.Equal(": u6other", b.Text("LabelUser"));
			Assert.Equal("50", Value(b, "TextBoxGridItemsCount"));
			b.Post(new Dictionary<string, string> { ["TextBoxGridItemsCount"] = "7", ["DropDownListGridFontSize"] = "8pt", ["DropDownListDateFormat"] = "MM/DD/YYYY", ["ButtonSave"] = "Save" });
			Assert.Equal(Text(281), b.Text("LabelInfo"));
			Assert.Equal("7 8pt MM/DD/YYYY", Site.Scalar("SELECT CAST(GridRowCount AS varchar) || ' ' || GridFontSize || ' ' || DateFormat FROM tblUser WHERE Username='u6other'"));
			// Changing the user list posts back with the list as event target and loads the chosen
			// user's settings.
			b.Post(new Dictionary<string, string> { ["DropDownListUsers"] = "u6set" }, "DropDownListUsers");
			Assert.Equal("2", Value(b, "TextBoxGridItemsCount"));
		}

		[Fact]
		public void DisplayFieldsAreSavedForTheUser()
		{
			Browser b = User("u6fields");
			b.Get("LPWASDisplayFields.aspx");
			Assert.Equal(": u6fields", b.Text("LabelUser"));
			// Tries starts unchecked because User leaves the display field columns empty.
			Assert.False(Checked(b, "CheckBoxTries"));
			// Only posted boxes count as checked. The stored value is the chosen fields' texts
			// joined by ; for each grid, here two in the activation list and one in the request
			// list.
			b.Post(new Dictionary<string, string> { ["CheckBoxEntrykey"] = "on", ["CheckBoxTries"] = "on", ["CheckBoxeMail"] = "on", ["ButtonSave"] = "Save" });
			Assert.Equal(Text(281), b.Text("LabelInfo"));
			Assert.Equal(Text(39) + ";" + Text(70) + "|" + Text(45), Site.Scalar("SELECT DisplayFieldsWASActivation || '|' || DisplayFieldsWASRequest FROM tblUser WHERE Username='u6fields'"));
			b.Get("LPWASDisplayFields.aspx");
			Assert.True(Checked(b, "CheckBoxTries") && Checked(b, "CheckBoxeMail"));
			Assert.False(Checked(b, "CheckBoxKeytype"));
		}

		[Fact]
		public void UsersAreListedSortedAndSelected()
		{
			// Three more users, among them supervisor, which the list leaves out.
			Site.Execute("INSERT INTO tblUser (Username, IsActive) VALUES ('supervisor', 1), ('u6list1', 1), ('u6list2', 1)");
			Browser b = User("u6list", rows: 2);
			b.Get("LPWASManageUsers.aspx");
			Assert.DoesNotContain("supervisor", b.Html);
			// The user name header is clicked twice; the second click reverses the first order, so
			// names run descending.
			b.Post(new Dictionary<string, string>(), "DataGridUsers$ctl01$ctl01");
			b.Post(new Dictionary<string, string>(), "DataGridUsers$ctl01$ctl01");
			List<string> names = Rows(b).Select(r => r.Value).ToList();
			Assert.True(String.CompareOrdinal(names[0], names[1]) > 0, "sorted by user name, descending");

			// a row of the second page opens the user editor with that user
			b.Post(new Dictionary<string, string>(), Regex.Match(b.Html, @"__doPostBack\(&#39;(DataGridUsers[^&]*)&#39;,&#39;&#39;\)"">2</a>").Groups[1].Value);
			KeyValuePair<string, string> row = Rows(b)[0];
			Assert.True(String.CompareOrdinal(names[1], row.Value) > 0);
			// Posting the row's select target opens the editor filled with that user.
			b.Post(new Dictionary<string, string>(), row.Key);
			Assert.Equal(Text(272), b.Text("LabelHeader"));
			Assert.Equal(row.Value, Value(b, "TextBoxUsername"));
		}

		[Fact]
		public void UsersAreCreatedEditedResetAndDeleted()
		{
			Browser b = User("u6admin");
			b.Get("LPWASManageUser.aspx?option=new");
			b.Post(UserForm("u6new", "Evi", "Lane"));
			Assert.Equal(Text(241), b.Text("LabelInfo"));
			// A new user must change the password, gets 50 rows a page and records the
			// administrator who created it.
			Assert.Equal("Evi 1 50 u6admin", Site.Scalar("SELECT Alias || ' ' || ChangePassword || ' ' || GridRowCount || ' ' || CreatedBy FROM tblUser WHERE Username='u6new'"));

			// Saving again with the same user name updates that user instead of refusing it as a
			// duplicate.
			b.Post(UserForm("u6new", "Evita", "Lane"));
			Assert.Equal(Text(241), b.Text("LabelInfo"));
			Assert.Equal("Evita", Site.Scalar("SELECT Alias FROM tblUser WHERE Username='u6new'"));

			// the reset and delete buttons ask the page's own question and post their flag when it is answered with OK
			Assert.Equal("Do you really want to reset the password of Eve Lane (u6new)?", Value(b, "ResetQuestion"));
			Assert.Equal("Do you really want to delete Eve Lane (u6new)?", Value(b, "DeleteQuestion"));
			Assert.Contains("onclick=\"Confirmed(&#39;DeleteQuestion&#39;, &#39;DoDelete&#39;)\"", b.Html);
			// Sets a password and clears the flag first, so the reset is seen to write both: an
			// empty password and ChangePassword 1.
			Site.Execute("UPDATE tblUser SET Password='X', ChangePassword=0 WHERE Username='u6new'");
			b.Post(new Dictionary<string, string> { ["DoReset"] = "true" });
			Assert.Equal(Text(67), b.Text("LabelInfo"));
			Assert.Equal(" 1", Site.Scalar("SELECT Password || ' ' || ChangePassword FROM tblUser WHERE Username='u6new'"));
			// Posts the hidden flag as the confirmation script would. The page returns to the
			// users list without the deleted user.
			b.Post(new Dictionary<string, string> { ["DoDelete"] = "true" });
			Assert.Equal(Text(221), b.Text("LabelHeader"));
			Assert.DoesNotContain(Rows(b), r => r.Value == "u6new");
			Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT count(*) FROM tblUser WHERE Username='u6new'")));
		}

		[Fact]
		public void RequiredFieldsAndDuplicateUsernamesAreRefused()
		{
			Browser b = User("u6dup");
			b.Get("LPWASManageUser.aspx?option=new");
			// An empty alias and last name are refused with text 43 naming text 194.
			b.Post(UserForm("u6x", "", ""));
			Assert.Equal(Text(43).Replace("(1)", Text(194)), b.Text("LabelError"));
			// A user name of only an apostrophe is refused with the same message, naming text 1.
			b.Post(UserForm("'", "A", "L"));
			Assert.Equal(Text(43).Replace("(1)", Text(1)), b.Text("LabelError"));
			// The logged-in user's own name counts as taken, and no second row appears.
			b.Post(UserForm("u6dup", "A", "L"));
			Assert.Equal(Text(237), b.Text("LabelError"));
			Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT count(*) FROM tblUser WHERE Username='u6dup'")));

			// the user's own name is no duplicate of itself
			b.Post(UserForm("u6dup2", "A", "L"));
			Assert.Equal(Text(241), b.Text("LabelInfo"));
			b.Post(UserForm("u6dup2", "B", "L"));
			Assert.Equal(Text(241), b.Text("LabelInfo"));
			// Renaming the saved user to a taken name is refused.
			b.Post(UserForm("u6dup", "B", "L"));
			Assert.Equal(Text(237), b.Text("LabelError"));
		}
	}
}
