/*
 * Drives the View and Modify grids and the activation and request editors through a session of the
 * shared user from ReportTests. That user's two rows a page and display fields set the paging and
 * the columns checked here. View seeds the two activations once per process, with an answer and an
 * installation code for VM-A's request, then opens a grid and posts the given search. Editors are
 * opened by posting a row's select link, addressed by its control index. Database effects are
 * checked with Is and with direct updates.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace LPWebFrontend.Tests
{
	/// <summary>
	/// View and Modify with the activation and request editors, on two activations of their own: VM-A (a
	/// licence key, one request with an answer and an installation code) and VM-L (a licence with two checks and a move).
	/// </summary>
	[Collection("site")]
	public class ViewAndModifyTests
	{
		/// <summary>
		/// Set after the first seeding, so the rows serve every test of the class.
		/// </summary>
		static bool seeded;

		static Browser View(string grid, Dictionary<string, string> search)
		{
			if (!seeded)
			{
				ReportTests.Activation("VM-A", "DemoProject", 1, 1, 1, "VM Alpha", "4D", 1, "2024-05-01 10:00:00", 0);
				ReportTests.Activation("VM-L", "OtherProject", 3, 0, 3, "VM Lic", "5E", 4, "2024-05-02 10:00:00", 0, 4, "2024-05-03 10:00:00", 0, 5, "2024-05-04 10:00:00", 0);
				// Both rows hang on VM-A's single request, found by its key.
				Site.Execute("INSERT INTO tblAnswer (idxWASRequest, SentKey) SELECT idWASRequest, 'SENT-1' FROM tblWASRequest WHERE TheKey = 'VM-A'");
				Site.Execute("INSERT INTO tblInstCode (idxWASRequest, Code, InstCode) SELECT idWASRequest, '1A2B', 'IC-9' FROM tblWASRequest WHERE TheKey = 'VM-A'");
				seeded = true;
			}
			Browser b = ReportTests.Login("vera");
			b.Get("LPWASViewAndModify.aspx?showgrid=" + grid);
			// Adds the search button to the caller's dictionary, which is then posted with the
			// search fields.
			search["ButtonSearch"] = "Search";
			b.Post(search);
			return b;
		}

		static string Value(Browser b, string id)
		{
			return WebUtility.HtmlDecode(Regex.Match(Regex.Match(b.Html, "<input[^>]*id=\"" + id + "\"[^>]*>").Value, "value=\"([^\"]*)\"").Groups[1].Value);
		}

		static bool Checked(Browser b, string id)
		{
			return Regex.IsMatch(b.Html, "<input[^>]*id=\"" + id + "\"[^>]*checked");
		}

		/// <summary>True when the activation with the key meets the condition.</summary>
		static bool Is(string key, string condition)
		{
			// Setting Tries to itself changes nothing but counts the matching rows, so the
			// condition holds only when exactly one activation with the key meets it.
			return Site.Execute("UPDATE tblWASActivation SET Tries = Tries WHERE Entrykey = '" + key + "' AND " + condition) == 1;
		}

		static string Text(int id) => LoginTests.Text(id);

		[Fact]
		public void ViewShowsTheUsersColumnsSearchesAndOpensTheEditors()
		{
			Browser b = View("activations", new Dictionary<string, string> { ["TextBoxEntryKey"] = "VM-" });
			Assert.Equal(Text(76) + " (2)", b.Text("LabelGridHeader"));
			string header = Regex.Match(b.Html, "class=\"View_Header\">.*?</tr>", RegexOptions.Singleline).Value;
			// Columns follow the user's display field list: the first set must appear in the
			// header, the second must not.
			foreach (int shown in new[] { 37, 39, 35, 70 })
				Assert.Contains(">" + Text(shown) + "<", header);
			foreach (int hidden in new[] { 85, 46, 36, 71 })
				Assert.DoesNotContain(">" + Text(hidden) + "<", header);
			// VM-L comes first. The empty cell after each key is the Is Locked check box with its
			// tags stripped, followed by tries, the latest request time and the creation time in
			// D.M.YYYY form.
			Assert.Equal(new[] { "Edit|Licence|VM-L||3|4.5.2024 10:00:00|1.2.2024 08:00:00", "Edit|Licence key|VM-A||1|1.5.2024 10:00:00|1.2.2024 08:00:00" }, ReportTests.Rows(b, "DataGridViewAndModifyActivations"));
			Assert.Matches("VM-A</td><td[^>]*><span[^>]*><input[^>]*checked", b.Html);	// Is Locked as a check box

			// ctl02 is the first data row and ctl03 the second, here VM-A.
			b.Post(new Dictionary<string, string>(), "DataGridViewAndModifyActivations$ctl03$ctl00");
			Assert.Equal(Text(123), b.Text("LabelViewHeader"));
			Assert.Equal("VM-A", Value(b, "TextBoxTheKey"));

			// The display value licence check is searched as its request type and matches VM-L's
			// two type-4 requests.
			b = View("requests", new Dictionary<string, string> { ["DropDownListSearchField"] = "Request_Requesttype", ["DropDownListSearchCondition"] = "=", ["TextBoxSearchValue"] = "licence check" });
			Assert.Equal(Text(116) + " (2)", b.Text("LabelGridHeader"));
			Assert.Equal(new[] { "Show|VM-L|VM Lic|Licence check|OK", "Show|VM-L|VM Lic|Licence check|OK" }, ReportTests.Rows(b, "DataGridViewAndModifyRequests"));
			b.Post(new Dictionary<string, string>(), "DataGridViewAndModifyRequests$ctl02$ctl00");
			Assert.Equal(Text(122), b.Text("LabelViewHeader"));
			Assert.Equal("3.5.2024 10:00:00", Value(b, "TextBoxRequestTime"));
		}

		[Fact]
		public void DateSearchForAnotherDayLeavesOutThatDay()
		{
			// <> on a date leaves out the whole day: VM-L, whose latest request is on 4 May at
			// 10:00, drops out.
			Browser b = View("activations", new Dictionary<string, string> { ["TextBoxEntryKey"] = "VM-", ["DropDownListSearchField"] = "RequestTime", ["DropDownListSearchCondition"] = "<>", ["TextBoxSearchValue"] = "04.05.2024" });
			Assert.Equal(new[] { "Edit|Licence key|VM-A||1|1.5.2024 10:00:00|1.2.2024 08:00:00" }, ReportTests.Rows(b, "DataGridViewAndModifyActivations"));
		}

		[Fact]
		public void ActivationEditorSavesChecksItsEntriesAndGivesBackATry()
		{
			Browser b = View("activations", new Dictionary<string, string> { ["TextBoxEntryKey"] = "VM-L" });
			b.Post(new Dictionary<string, string>(), "DataGridViewAndModifyActivations$ctl02$ctl00");
			// VM-L shows three checks and moves, from its two type-4 requests and one type-5
			// request.
			Assert.Equal("3 " + Text(73), b.Text("LabelStatusCD"));
			// the move on the second page of the checks and moves: its history entry goes, and one try comes back
			b.Post(new Dictionary<string, string>(), "DataGridCheckDeactivate$ctl00$ctl01");
			// Licence ID 5E shows as 94.
			Assert.Equal(new[] { "Deactivate|OtherProject|VM Lic||94|VM-L|Deactivation|4.5.2024 10:00:00|yes" }, ReportTests.Rows(b, "DataGridCheckDeactivate"));
			// Deactivating the row gives back one try, 3 down to 2. Exactly one inactive history
			// row then remains for VM-L's type-5 request, as the update's count of 1 shows.
			b.Post(new Dictionary<string, string>(), "DataGridCheckDeactivate$ctl02$ctl00");
			Assert.True(Is("VM-L", "Tries = 2"));
			Assert.Equal(1, Site.Execute("UPDATE tblHistory SET Try = 0 WHERE Active = 0 AND idxWASRequest IN (SELECT idWASRequest FROM tblWASRequest WHERE TheKey = 'VM-L' AND Requesttype = 5)"));

			// Refused saves: -1 is outside the range for MaxTries, CheckLicenceDays accepts -1 but
			// not -2, and x is not a number.
			Save(b, "-1", "30");
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", "invalid.range", Text(36), "-1", "999999999"), b.Text("LabelError"));
			Save(b, "5", "-2");
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", "invalid.range", Text(71), "-1", "999999999"), b.Text("LabelError"));
			Save(b, "5", "x");
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", "wrong.type", Text(71), Text(61)), b.Text("LabelError"));
			// None of the refused saves reached the table.
			Assert.True(Is("VM-L", "MaxTries = 3 AND CheckLicenceDays = 0 AND IsLocked = 0"));
			// A valid save returns to the header text 26 and records who changed the activation
			// and when.
			Save(b, "7", "-1");
			Assert.Equal(Text(26), b.Text("LabelViewHeader"));
			Assert.True(Is("VM-L", "MaxTries = 7 AND CheckLicenceDays = -1 AND IsLocked = 1 AND ModifiedBy = 'vera' AND Modified IS NOT NULL"));

			b = View("activations", new Dictionary<string, string> { ["TextBoxEntryKey"] = "VM-L" });
			b.Post(new Dictionary<string, string>(), "DataGridViewAndModifyActivations$ctl02$ctl00");
			// CheckLicenceDays -1 shows as the ticked cancel-check box.
			Assert.True(Checked(b, "CheckBoxIsLocked") && Checked(b, "CheckBoxCancelCheckLic"));
			b.Post(new Dictionary<string, string> { ["ButtonCancel"] = "Cancel" });
			Assert.Equal(Text(76) + " (1)", b.Text("LabelGridHeader"));		// back to the activations, with the last search
		}

		static void Save(Browser b, string maxTries, string checkDays)
		{
			// Always ticks Is Locked, so every save made here locks the activation.
			b.Post(new Dictionary<string, string> { ["TextBoxMaxTries"] = maxTries, ["TextBoxCheckLicenceDays"] = checkDays, ["CheckBoxIsLocked"] = "on", ["ButtonSave"] = "Save" });
		}

		[Fact]
		public void RequestEditorShowsAnswersCodesAndItsActivation()
		{
			Browser b = View("requests", new Dictionary<string, string> { ["TextBoxCustomername"] = "VM Alpha" });
			b.Post(new Dictionary<string, string>(), "DataGridViewAndModifyRequests$ctl02$ctl00");
			// Licence ID 4D shows as 77, and key type 1 reads Licence key.
			Assert.Equal(new[] { "VM Alpha", "Manual activation", "1.5.2024 10:00:00", "OK", "77", "VM-A", "Licence key" },
				Array.ConvertAll(new[] { "TextBoxCustomername", "TextBoxRequesttype", "TextBoxRequestTime", "TextBoxResult", "TextBoxLicenceID", "TextBoxEntrykey", "TextBoxKeytype" }, id => Value(b, id)));
			Assert.Equal("1 " + Text(75), b.Text("LabelStatusAnswers"));
			Assert.Equal(new[] { "SENT-1" }, ReportTests.Rows(b, "DataGridAnswers"));
			Assert.Equal(new[] { "1A2B|IC-9" }, ReportTests.Rows(b, "DataGridInstCodes"));
			Assert.True(Checked(b, "CheckBoxIsLocked"));

			// The post leaves out CheckBoxIsLocked, as a browser does for an unticked box, so
			// saving unlocks VM-A.
			b.Post(new Dictionary<string, string> { ["TextBoxMaxTries"] = "9", ["TextBoxCheckLicenceDays"] = "14", ["ButtonSave"] = "Save" });
			Assert.Equal(Text(26), b.Text("LabelViewHeader"));
			Assert.True(Is("VM-A", "MaxTries = 9 AND CheckLicenceDays = 14 AND IsLocked = 0 AND ModifiedBy = 'vera'"));

			b = View("requests", new Dictionary<string, string> { ["TextBoxCustomername"] = "VM Alpha" });
			b.Post(new Dictionary<string, string>(), "DataGridViewAndModifyRequests$ctl02$ctl00");
			// An image button posts its click coordinates. This one opens the request's
			// activation, which shows the MaxTries just saved.
			b.Post(new Dictionary<string, string> { ["ImageButtonActivation.x"] = "1", ["ImageButtonActivation.y"] = "1" });
			Assert.Equal(Text(123), b.Text("LabelViewHeader"));
			Assert.Equal("9", Value(b, "TextBoxMaxTries"));
			// Cancel in an editor goes back to the activations grid.
			b.Post(new Dictionary<string, string> { ["ButtonCancel"] = "Cancel" });
			Assert.StartsWith(Text(76) + " (", b.Text("LabelGridHeader"));
		}
	}
}
