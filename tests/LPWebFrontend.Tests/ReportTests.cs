/*
 * Drives the reports page and the calendar pop-up through a Browser session against the running
 * site, on data it seeds itself. Report seeds three activations and their five requests once per
 * process, logs in the shared user and opens a report by name. Search then posts the report's
 * search form and returns the grid header, whose count in parentheses most assertions check, while
 * Rows flattens the grid's item rows into strings. Login and Activation are public so
 * ViewAndModifyTests can reuse the same user and seeding scheme. Because of the static seeded
 * flag, later tests of the class rely on rows written by the first call.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.Security;
using Xunit;

namespace LPWebFrontend.Tests
{
	/// <summary>
	/// The reports and the date picker on rows of their own: three activations (key types 1, 2 and 3) with five
	/// requests, read by a user who sees two rows a page.
	/// </summary>
	[Collection("site")]
	public class ReportTests
	{
		/// <summary>
		/// Set after the first seeding, so the rows go in once per test process and every test of
		/// the class shares them.
		/// </summary>
		static bool seeded;

		/// <summary>A user with the password "pw", two grid rows a page and the date format DD.MM.YYYY.</summary>
		public static Browser Login(string user)
		{
			// Inserts the user only when no row with that name exists, so repeated logins across
			// tests and classes reuse one row. The user's two rows a page drive the paging
			// asserted in the reports and the view grids, and the display field lists choose the
			// view grids' columns.
			Site.Execute("INSERT INTO tblUser (Username, Password, FirstName, LastName, Alias, eMail, IsAdministrator, ViewAndModify, Tools, IsActive, ChangePassword, Language, DateFormat, GridFontSize, GridRowCount, DisplayFieldsWASActivation, DisplayFieldsWASRequest) "
				+ "SELECT '" + user + "', '" + FormsAuthentication.HashPasswordForStoringInConfigFile("pw", "sha1") + "', 'F', 'L', '" + user + "', '', 0, 1, 1, 1, 0, 'english', 'DD.MM.YYYY', '10pt', 2, "
				+ "'Entry Key;Is Locked;Key Type;Tries', 'Customer Name;Request Type;Result;Entry Key' WHERE NOT EXISTS (SELECT * FROM tblUser WHERE Username = '" + user + "')");
			return LoginTests.Login(user, "pw");
		}

		/// <summary>An activation with its requests (type, time, result; the history result is 150 where the request failed).</summary>
		public static void Activation(string key, string project, int keytype, int locked, int tries, string customer, string licenceId, params object[] requests)
		{
			// Every activation gets MaxTries 3, CheckLicenceDays 0 and the same creation time,
			// which the view grids show as 1.2.2024 08:00:00 in the user's format.
			Site.Execute("INSERT INTO tblWASActivation (Projectname, ModuleID, Keytype, Entrykey, IsLocked, Tries, MaxTries, CheckLicenceDays, Created) VALUES ('"
				+ project + "', '', " + keytype + ", '" + key + "', " + locked + ", " + tries + ", 3, 0, '2024-02-01 08:00:00')");
			// requests is read in triples of request type, request time and result; a length that
			// is not a multiple of three indexes past the end.
			for (int i = 0; i < requests.Length; i += 3)
			{
				Site.Execute("INSERT INTO tblWASRequest (Projectname, ModuleID, Customername, LicenceID, TheKey, Requesttype, RequestTime, Result) VALUES ('"
					+ project + "', '', '" + customer + "', '" + licenceId + "', '" + key + "', " + requests[i] + ", '" + requests[i + 1] + "', " + requests[i + 2] + ")");
				// Links the request just inserted to the activation by taking the highest ids for
				// the key, so each history row points at the newest request. The cast needs the
				// result passed as a boxed int. A result of 0 stays 0 and any other becomes 150,
				// as with REP-B's 7.
				Site.Execute("INSERT INTO tblHistory (idxWASRequest, idxWASActivation, Result, Active) SELECT max(R.idWASRequest), max(A.idWASActivation), "
					+ ((int)requests[i + 2] == 0 ? 0 : 150) + ", 1 FROM tblWASRequest R, tblWASActivation A WHERE R.TheKey = '" + key + "' AND A.Entrykey = '" + key + "'");
			}
		}

		static Browser Report(string report)
		{
			if (!seeded)
			{
				// REP-A: key type 1, locked, two type-1 requests on 5 and 6 March. REP-B: key type
				// 2, one type-2 request with result 7. REP-C: another project, two tries, a type-4
				// and a type-5 request in April. That makes five requests, the unfiltered count
				// the tests expect.
				Activation("REP-A", "DemoProject", 1, 1, 1, "Rep Alpha", "1F", 1, "2024-03-05 10:00:00", 0, 1, "2024-03-06 10:00:00", 0);
				Activation("REP-B", "DemoProject", 2, 0, 1, "Rep Beta", "2A", 2, "2024-03-10 10:00:00", 7);
				Activation("REP-C", "OtherProject", 3, 0, 2, "Rep Gamma", "3B", 4, "2024-04-01 10:00:00", 0, 5, "2024-04-02 10:00:00", 0);
				seeded = true;
			}
			// Logs in anew on every call, so each report starts from a fresh session.
			Browser b = Login("rita");
			b.Get("LPWASReports.aspx?openreport=" + report);
			return b;
		}

		/// <summary>
		/// Posts the report's search form and returns the grid header text. The entry key defaults
		/// to REP- so that counts cover only this class's activations. The caller's fields override
		/// any default, so an empty dictionary searches all five seeded requests.
		/// </summary>
		static string Search(Browser b, Dictionary<string, string> fields)
		{
			// as a browser posts the form: every text box, here empty unless given
			Dictionary<string, string> form = new Dictionary<string, string> { ["TextBoxStartDate"] = "", ["TextBoxEndDate"] = "", ["TextBoxCustomername"] = "", ["TextBoxEntryKey"] = "REP-", ["TextBoxSearchValue"] = "", ["ButtonSearch"] = "Search" };
			foreach (KeyValuePair<string, string> f in fields)
				form[f.Key] = f.Value;
			b.Post(form);
			return b.Text("LabelGridHeader");
		}

		/// <summary>The texts of the grid's rows, cells joined with "|".</summary>
		public static List<string> Rows(Browser b, string grid)
		{
			List<string> rows = new List<string>();
			// Takes the markup from the grid's id up to the first closing table tag, then keeps
			// only rows styled as items or alternating items, which leaves out the header and
			// pager rows.
			string table = Regex.Match(b.Html, "id=\"" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
			foreach (Match m in Regex.Matches(table, "<tr class=\"\\w+_(?:Item|AlternateItem)\">(.*?)</tr>", RegexOptions.Singleline))
				rows.Add(System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(m.Groups[1].Value, "</td>\\s*<td[^>]*>", "|"), "<[^>]+>|\\s+$|^\\s+", "")).Replace("\u00a0", ""));
			return rows;
		}

		static string Text(int id) => LoginTests.Text(id);

		[Fact]
		public void EveryReportShowsItsGridWithDisplayValuesPagesAndSorting()
		{
			// Each report name is paired by index with the text id of its header. The header must
			// start with that text followed by a count in parentheses, compared without regard to
			// case.
			string[] reports = { "activation", "requests", "addresslist", "erractivations", "errrequests", "lockedlicences", "licverchecks", "movedlics", "succactivations", "succrequests", "reactivations", "reusedactivations" };
			int[] names = { 76, 116, 214, 180, 292, 128, 217, 86, 179, 137, 286, 288 };
			for (int i = 0; i < reports.Length; i++)
			{
				Browser r = Report(reports[i]);
				Assert.StartsWith(Text(names[i]) + " (", r.Text("LabelGridHeader"), System.StringComparison.OrdinalIgnoreCase);
				Assert.Equal("", r.Text("LabelError"));
			}

			Browser b = Report("requests");
			Assert.Equal(Text(116) + " (5)", Search(b, new Dictionary<string, string>()));
			Assert.Matches("DataGridReport\\$ctl00\\$ctl02&#39;,&#39;&#39;\\)\">3</a>", b.Html);		// three pages of two rows
			// Five rows at two a page make three pages, and page 3 holds only the fifth row. Its
			// licence ID 1F shows as the decimal 31, and the request time is written day first
			// without leading zeros.
			b.Post(new Dictionary<string, string>(), "DataGridReport$ctl00$ctl02");
			Assert.Equal(new[] { "DemoProject|Rep Alpha|Licence key||True|1|3|31|REP-A||5.3.2024 10:00:00|Manual activation|OK" }, Rows(b, "DataGridReport"));

			// the customer column: ascending, then descending
			string sort = Regex.Match(b.Html, "(DataGridReport\\$ctl01\\$ctl01)").Value;
			// The same header link toggles the order: the first postback sorts the customer column
			// ascending, the second descending, and the first row of each order is checked.
			b.Post(new Dictionary<string, string>(), sort);
			Assert.StartsWith("DemoProject|Rep Alpha|", Rows(b, "DataGridReport")[0]);
			b.Post(new Dictionary<string, string>(), sort);
			// REP-C's licence ID 3B reads 59, and its tries read 2.
			Assert.StartsWith("OtherProject|Rep Gamma|Licence||False|2|3|59|REP-C|", Rows(b, "DataGridReport")[0]);

			// one project: its rows, without the project column
			Assert.Equal(Text(116) + " (2)", Search(b, new Dictionary<string, string> { ["DropDownListProjects"] = "OtherProject" }));
			Assert.DoesNotContain(">" + Text(140) + " " + Text(85) + "<", Regex.Match(b.Html, "id=\"DataGridReport\".*?</table>", RegexOptions.Singleline).Value);
			// Expects one row; REP-B's is the only seeded request with a non-zero result.
			Assert.Equal(Text(180) + " (1)", Search(Report("erractivations"), new Dictionary<string, string>()), ignoreCase: true);
			Assert.Equal(Text(86) + " (2)", Search(Report("movedlics"), new Dictionary<string, string>()), ignoreCase: true);
		}

		[Fact]
		public void CalendarHandsTheChosenDateToTheReportPage()
		{
			Browser b = Report("requests");
			// The path of the Ajax handler is read from the report page's script tag before the
			// calendar is opened in the same session.
			string ajax = Regex.Match(b.Html, "src=\"(ajax/LPWebFrontend.LPWASReport,LPWebFrontend.ashx)\"").Groups[1].Value;
			b.Get("Calendar.aspx?startdate=05.03.2024");
			Assert.Contains("value=\"open\"", b.Html);
			// Finds the postback argument of the link whose text is 12 in the month shown for the
			// start date.
			string day = Regex.Match(b.Html, "__doPostBack\\('CalendarFrom','(\\d+)'\\)\"[^>]*>12<").Groups[1].Value;
			b.Post(new Dictionary<string, string> { ["__EVENTARGUMENT"] = day }, "CalendarFrom");
			Assert.Contains("value=\"close\"", b.Html);
			// Replaces the page with a bare form so that Post sends to the Ajax handler with the
			// session's cookies and no hidden fields.
			b.Html = "<form action=\"" + ajax + "\"></form>";
			// The chosen day comes back in the user's format without leading zeros. The second
			// call returns an empty value, so the date is handed over once.
			Assert.Equal("{\"value\":\"12.3.2024\",\"error\":null}", b.Post(new Dictionary<string, string> { ["_method"] = "GetCalendarDate" }));
			Assert.Equal("{\"value\":\"\",\"error\":null}", b.Post(new Dictionary<string, string> { ["_method"] = "GetCalendarDate" }));
		}

		[Fact]
		public void CalendarOpensWithoutAStartDateAndClosesWithoutASession()
		{
			Browser b = Report("requests");
			// Without a start date the calendar still opens in a logged-in session.
			b.Get("Calendar.aspx");
			Assert.Contains("value=\"open\"", b.Html);
			// a session that has ended: the calendar closes, also when a day is chosen
			b = new Browser();
			b.Get("Calendar.aspx?startdate=05.03.2024");
			Assert.Contains("value=\"close\"", b.Html);
			string day = Regex.Match(b.Html, "__doPostBack\\('CalendarFrom','(\\d+)'\\)\"[^>]*>12<").Groups[1].Value;
			b.Post(new Dictionary<string, string> { ["__EVENTARGUMENT"] = day }, "CalendarFrom");
			Assert.Contains("value=\"close\"", b.Html);
		}

		[Fact]
		public void OverviewSearchStaysOnTheOverview()
		{
			Browser b = Login("rita");
			// Without openreport the page shows the overview, and a search posted there keeps it
			// and reports no error.
			b.Get("LPWASReports.aspx");
			Assert.Equal(Text(33), b.Text("LabelReportHeader"));
			b.Post(new Dictionary<string, string> { ["TextBoxSearchValue"] = "", ["ButtonSearch"] = "Search" });
			Assert.Equal(Text(33), b.Text("LabelReportHeader"));
			Assert.Equal("", b.Text("LabelError"));
		}

		[Fact]
		public void DatesNarrowTheSearchAndWrongOnesAreNamed()
		{
			Browser b = Report("requests");
			// 01.03 to 31.03 keeps the three March requests: REP-A's two and REP-B's one.
			Assert.Equal(Text(116) + " (3)", Search(b, new Dictionary<string, string> { ["TextBoxStartDate"] = "01.03.2024", ["TextBoxEndDate"] = "31.03.2024" }));
			// 31 February is not a date; the error is the wrong.type message built from the texts
			// passed to getErrorText.
			Search(b, new Dictionary<string, string> { ["TextBoxStartDate"] = "31.02.2024" });
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", "wrong.type", Text(59) + Text(51), Text(59)), b.Text("LabelError"));
			// A start after the end is refused with a message quoting two field texts joined by a
			// third.
			Search(b, new Dictionary<string, string> { ["TextBoxStartDate"] = "02.04.2024", ["TextBoxEndDate"] = "01.04.2024" });
			Assert.Equal("'" + Text(51) + "' " + Text(53) + " '" + Text(52) + "'", b.Text("LabelError"));
			// Equality on a date matches the whole day, so REP-B's request at 10:00 on 10 March is
			// found by the bare date. Cell 1 of each row is the customer.
			Search(b, new Dictionary<string, string> { ["DropDownListSearchField"] = "RequestTime", ["DropDownListSearchCondition"] = "=", ["TextBoxSearchValue"] = "10.03.2024" });
			Assert.Equal(new[] { "Rep Beta" }, Rows(b, "DataGridReport").ConvertAll(r => r.Split('|')[1]));
		}

		[Theory]
		[InlineData("Requesttype", "=", "Module activation", 1)]		// a display value is searched as its database value
		[InlineData("Keytype", "<>", "licence KEY", 3)]
		[InlineData("tblHistory_Result", "=", "OK", 4)]
		[InlineData("IsLocked", "like", "yes", 2)]
		[InlineData("Customername", "like", "rep*ha", 2)]				// * is a wildcard, the text is found anywhere
		[InlineData("Customername", "=", "Rep Beta", 1)]
		[InlineData("LicenceID", "=", "2a", 1)]						// hexadecimal, in any case
		[InlineData("Tries", ">", "1", 2)]
		public void FieldConditionsNarrowTheSearch(string field, string condition, string value, int rows)
		{
			Browser b = Report("requests");
			// Counts against the five seeded requests. A key type other than REP-A's Licence key,
			// matched regardless of case, leaves 5-2=3. The history result OK leaves out REP-B's
			// request, giving 4. Locked and rep*ha each match REP-A's two requests. 2a matches
			// REP-B's licence 2A. Tries above 1 matches REP-C's two.
			Assert.Equal(Text(116) + " (" + rows + ")", Search(b, new Dictionary<string, string> { ["DropDownListSearchField"] = field, ["DropDownListSearchCondition"] = condition, ["TextBoxSearchValue"] = value }));
			Assert.Equal("", b.Text("LabelError"));
		}

		[Theory]
		[InlineData("IsLocked", "maybe", "wrong.type", 35, 60)]
		[InlineData("Tries", "many", "wrong.type", -1, 61)]
		[InlineData("Requesttype", "Refund", "wrong.type.extended", -1, 61)]
		public void ValuesOfTheWrongTypeAreNamed(string field, string value, string error, int name, int type)
		{
			Browser b = Report("requests");
			// Every search here uses =, with a value that cannot be read as the field's type.
			Search(b, new Dictionary<string, string> { ["DropDownListSearchField"] = field, ["DropDownListSearchCondition"] = "=", ["TextBoxSearchValue"] = value });
			// A negative name id puts the field's own name into the message instead of a text. For
			// example, Tries with many gives the wrong.type message with Tries and text id 61.
			Assert.Equal(LPWASLanguageCollection.getErrorText("english", error, name < 0 ? field : Text(name), Text(type)), b.Text("LabelError"));
		}
	}
}
