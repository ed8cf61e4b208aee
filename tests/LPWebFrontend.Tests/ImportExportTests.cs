/*
 * Drives the site through a Browser session to check the CSV import page, CSV export from the
 * report and view-and-modify pages, and PDF report generation; two further tests call session
 * methods directly. Most tests insert a fresh administrator with ImportPage, act through form
 * posts and Ajax calls, then check the page's labels and the rows in tblWASActivation through Site
 * queries. Expected texts come from the language file through LoginTests.Text and
 * LPWASLanguageCollection. xUnit runs the tests of the "site" collection one after another, shared
 * with LoginTests and ManualTests, since they all use one site and database.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using SELTANIA.RReport;
using Xunit;

namespace LPWebFrontend.Tests
{
	[Collection("site")]
	public class ImportExportTests
	{
		/// <summary>Posts the last page's form as multipart form data, with its hidden fields, the given fields and a file.</summary>
		static string Upload(Browser b, Dictionary<string, string> fields, string fileField, string csv)
		{
			MultipartFormDataContent form = new MultipartFormDataContent();
			// Only the markup before the first closing form tag is searched, so hidden inputs of
			// any later form are not posted.
			string html = b.Html.Substring(0, b.Html.IndexOf("</form>"));
			foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>"))
				form.Add(new StringContent(WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value)), Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value);
			foreach (KeyValuePair<string, string> f in fields)
				form.Add(new StringContent(f.Value), f.Key);
			// The CSV is sent as UTF-8 bytes under the page's file field, with a fixed file name.
			form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(csv)), fileField, "activations.csv");
			HttpResponseMessage response = b.Client.PostAsync(b.Url, form).Result;
			// The final request URI, reached after any redirects, becomes the current page with
			// its leading slash removed, so later posts go to the page actually shown, in the same
			// relative form as URLs such as "LPWASReports.aspx".
			b.Url = response.RequestMessage.RequestUri.PathAndQuery.TrimStart('/');
			// The reply is kept as the Browser's current HTML, so b.Text reads labels from it
			// afterwards.
			return b.Html = response.Content.ReadAsStringAsync().Result;
		}

		static byte[] Download(Browser b, string url)
		{
			return b.Client.GetByteArrayAsync(url).Result;
		}

		/// <summary>An administrator with the password "pw", logged in on the import page.</summary>
		static Browser ImportPage(string user)
		{
			// The user is an active administrator with view-and-modify and tools rights and no
			// forced password change; DisplayFieldsWASActivation sets the grid columns this user
			// sees.
			Site.Execute("INSERT INTO tblUser (Username, Password, FirstName, LastName, Alias, eMail, IsAdministrator, ViewAndModify, Tools, IsActive, ChangePassword, Language, DateFormat, GridFontSize, GridRowCount, DisplayFieldsWASActivation) VALUES ('"
				+ user + "', '1A91D62F7CA67399625A4368A6AB5D4A3BAA6073', 'Ina', 'Port', '" + user + "', '', 1, 1, 1, 1, 0, 'english', 'DD.MM.YYYY', '10pt', 20, 'Entry Key;Key Type;Module ID;Project name')");
			Browser b = LoginTests.Login(user, "pw");
			b.Get("LPWASImport.aspx");
			return b;
		}

		static string Import(Browser b, string type, string csv)
		{
			// Posting ButtonStartImport with a value makes the server treat the post as a press of
			// the start button; the project is always DemoProject.
			return Upload(b, new Dictionary<string, string> { ["DropDownListProjects"] = "DemoProject", ["DropDownListImporttype"] = type, ["ButtonStartImport"] = "Start" }, "uploadCSV", csv);
		}

		[Fact]
		public void ImportInsertsTheRowsOfACsvFile()
		{
			Browser b = ImportPage("imp1");
			// Two rows with an empty ModuleID; the queries below show yes and no stored as
			// IsLocked 1 and 0, and Tries and CreatedBy filled in by the import itself.
			Import(b, "key", "EntryKey;ModuleID;IsLocked;MaxTries;CheckLicenceDays;ExternalID\nIMP-1;;yes;3;30;x1\nIMP-2;;no;5;0;x2\n");
			Assert.Equal("2 " + LoginTests.Text(157), b.Text("LabelSummary"));
			Assert.Equal(1L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Entrykey='IMP-1' AND Projectname='DemoProject' AND Keytype=1 AND IsLocked=1 AND MaxTries=3 AND CheckLicenceDays=30 AND ExternalID='x1' AND Tries=0 AND CreatedBy='imp1'")));
			Assert.Equal(1L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Entrykey='IMP-2' AND IsLocked=0")));
			Assert.DoesNotContain("HyperLinkErrors", b.Html);

			// a file with Projectname and Keytype columns: the page's project and key type stand instead
			Import(b, "module", "Projectname;ModuleID;Keytype;Entrykey\nOtherProject;M3;" + LoginTests.Text(173) + ";IMP-3\n");
			Assert.Equal("1 " + LoginTests.Text(157), b.Text("LabelSummary"));
			Assert.Equal(1L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Entrykey='IMP-3' AND ModuleID='M3' AND Projectname='DemoProject' AND Keytype=2")));

			// columns the import does not know, left empty, are ignored
			Import(b, "key", "Colour;EntryKey;Note;MaxTries;Remark\n;IMP-4;;4;\n");
			Assert.Equal("1 " + LoginTests.Text(157), b.Text("LabelSummary"));
			Assert.Equal(1L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Entrykey='IMP-4' AND MaxTries=4 AND Keytype=1")));
		}

		[Fact]
		public void ImportRejectsRowsAndListsThemInTheErrorFile()
		{
			Browser b = ImportPage("imp2");
			string longKey = new string('k', 256), longModule = new string('m', 51);
			// Of eight rows only the first is valid: an empty key, a key of 256 characters (limit
			// 255), a module of 51 (limit 50), "maybe" for a yes/no field, five digits for
			// MaxTries (limit 4), "abc" for a number, and ROW-OK again with another module.
			Import(b, "module", "EntryKey;ModuleID;IsLocked;MaxTries\nROW-OK;M1;no;2\n;M1;no;2\n" + longKey + ";M1;no;2\nROW-3;" + longModule + ";no;2\nROW-4;M1;maybe;2\nROW-5;M1;no;12345\nROW-6;M1;no;abc\nROW-OK;M2;yes;1\n");
			// StartsWith is used because the summary label holds more text after the count of
			// inserted rows.
			Assert.StartsWith("1 " + LoginTests.Text(157), Regex.Match(b.Html, "id=\"LabelSummary\"[^>]*>(.*?)</span>").Groups[1].Value);
			Assert.Contains("7 " + LoginTests.Text(158), b.Html);
			Assert.Equal(1L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Entrykey='ROW-OK' AND ModuleID='M1' AND Keytype=2")));
			string link = Regex.Match(b.Html, "id=\"HyperLinkErrors\"[^>]*href=\"([^\"]*)\"").Groups[1].Value;
			Assert.Equal("export/errors.csv", link);
			// The byte order mark is stripped and the file is split on bare newlines, with the
			// last newline trimmed so that no empty line is left at the end.
			string[] lines = Encoding.UTF8.GetString(Download(b, link)).TrimStart('\uFEFF').TrimEnd('\n').Split('\n');
			// A header line plus the seven refused rows, each echoed with an added Errors column;
			// the language error texts are followed by a trailing space.
			Assert.Equal(8, lines.Length);
			Assert.Equal("EntryKey;ModuleID;IsLocked;MaxTries;Errors", lines[0]);
			Assert.Equal(";M1;no;2;" + LPWASLanguageCollection.getErrorText("english", "specify.field", "EntryKey") + " ", lines[1]);
			Assert.EndsWith(LPWASLanguageCollection.getErrorText("english", "too.long", "EntryKey", "255") + " ", lines[2]);
			Assert.EndsWith(LPWASLanguageCollection.getErrorText("english", "too.long", "ModuleID", "50") + " ", lines[3]);
			Assert.EndsWith(LPWASLanguageCollection.getErrorText("english", "wrong.type", "IsLocked", LoginTests.Text(60)) + " ", lines[4]);
			Assert.EndsWith(LPWASLanguageCollection.getErrorText("english", "too.long", "MaxTries", "4") + " ", lines[5]);
			// A value that is no number gets Text(156) with no trailing space, unlike the errors
			// above.
			Assert.Equal("ROW-6;M1;no;abc;" + LoginTests.Text(156), lines[6]);
			// The repeated key is refused with Text(20), the text ManualTests expects for an entry
			// key that is already stored, even though its module differs.
			Assert.Equal("ROW-OK;M2;yes;1;" + LoginTests.Text(20), lines[7]);
		}

		[Fact]
		public void ImportRefusesUnknownColumnsModuleImportsWithoutModulesAndNonAdministrators()
		{
			Browser b = ImportPage("imp3");
			Import(b, "key", "EntryKey;Colour\nUNK-1;red\n");
			// A non-empty unknown column refuses the file with an error and counts its one row as
			// refused.
			Assert.Equal(LoginTests.Text(153), b.Text("LabelError"));
			Assert.Contains("1 " + LoginTests.Text(158), b.Html);
			Import(b, "module", "EntryKey;ModuleID\nNOMOD-1;\n");
			// A module import whose row has no module is refused as well; the query below shows
			// that neither file stored a row.
			Assert.Equal(LoginTests.Text(19), b.Text("LabelError"));
			Assert.Equal(0L, System.Convert.ToInt64(Site.Scalar("SELECT count(*) FROM tblWASActivation WHERE Entrykey IN ('UNK-1', 'NOMOD-1')")));

			// AddUser gives no administrator right, so the import page shows an error and no
			// upload field.
			LoginTests.AddUser("imp4", "1A91D62F7CA67399625A4368A6AB5D4A3BAA6073", 1, 0);
			b = LoginTests.Login("imp4", "pw");
			b.Get("LPWASImport.aspx");
			Assert.Equal(LoginTests.Text(228), b.Text("LabelError"));
			Assert.DoesNotContain("uploadCSV", b.Html);
		}

		[Fact]
		public void ExportWritesTheReportGridAsCsv()
		{
			Site.Execute("INSERT INTO tblWASActivation (Projectname, ModuleID, Keytype, Entrykey, IsLocked, Tries, MaxTries, CheckLicenceDays) VALUES ('DemoProject', 'M7', 1, 'EXP-REPORT', 0, 1, 4, 9)");
			Browser b = ImportPage("exp1");
			b.Get("LPWASReports.aspx?openreport=activation");
			// sorted: the postback fills the grid anew, and the export takes the new rows
			b.Post(new Dictionary<string, string>(), Regex.Match(b.Html, "DataGridReport\\$ctl01\\$ctl01").Value);
			b.Get("LPWASGenerateExport.aspx?type=report");
			Assert.Equal(LoginTests.Text(57), Regex.Match(b.Html, "id=\"BtnDownload\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
			string reply = b.Ajax("LPWASGenerateExport", "DoExport");
			// DoExport answers with the path of the written file followed by '#'.
			Assert.Equal("export/Reportexport_exp1.csv#", reply);
			// This export ends its lines with CRLF; RemoveEmptyEntries drops the empty piece after
			// the last line.
			string[] lines = Encoding.UTF8.GetString(Download(b, "export/Reportexport_exp1.csv")).TrimStart('\uFEFF').Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			Assert.StartsWith("Projectname;ModuleID;Keytype;Entrykey;", lines[0]);
			// Keytype 1 is written as the language text 173, the same text the import accepts as a
			// key type.
			Assert.Contains(lines, l => l.StartsWith("DemoProject;M7;" + LoginTests.Text(173) + ";EXP-REPORT;"));
		}

		[Fact]
		public void ExportWritesTheViewAndModifySearchAsCsv()
		{
			Site.Execute("INSERT INTO tblWASActivation (Projectname, ModuleID, Keytype, Entrykey, IsLocked, Tries, MaxTries, CheckLicenceDays) VALUES ('OtherProject', 'M8', 2, 'EXP-VIEW', 0, 0, 2, 3)");
			Browser b = ImportPage("exp2");
			b.Get("LPWASViewAndModify.aspx?showgrid=activations");
			b.Get("LPWASGenerateExport.aspx?type=view");
			string reply = b.Ajax("LPWASGenerateExport", "DoExport");
			Assert.Equal("export/Activationexport_exp2.csv#", reply);
			string csv = Encoding.UTF8.GetString(Download(b, "export/Activationexport_exp2.csv"));
			// This export starts with a byte order mark; Created and RequestTime stay empty for a
			// row inserted without them, which gives the ";;" at the end of the row below.
			Assert.StartsWith("\uFEFFProjectname;ModuleID;Keytype;Entrykey;Created;RequestTime\r\n", csv);
			Assert.Contains("\r\nOtherProject;M8;" + LoginTests.Text(174) + ";EXP-VIEW;;\r\n", csv);
		}

		[Fact]
		public void ReportPageMakesAPdfOfTheReport()
		{
			Site.Execute("INSERT INTO tblWASActivation (Projectname, ModuleID, Keytype, Entrykey, IsLocked, Tries, MaxTries, CheckLicenceDays) VALUES ('DemoProject', 'M9', 1, 'PDF-1', 1, 2, 3, 4)");
			Browser b = ImportPage("pdf1");
			b.Get("LPWASReports.aspx?openreport=activation");
			b.Get("LPWASGenerateReport.aspx");
			Assert.Equal(LoginTests.Text(133), Regex.Match(b.Html, "id=\"BtnDownload\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
			string reply = b.Ajax("LPWASGenerateReport", "DoReport");
			// The PDF is named from language text 76 and the user name.
			string path = "reports/" + LoginTests.Text(76) + "_pdf1.pdf";
			Assert.StartsWith(path + "#", reply);
			byte[] pdf = Download(b, path);
			// A PDF file starts with the ASCII bytes %PDF.
			Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
		}

		[Fact]
		public void ExportQuotesValuesHoldingTheSeparatorOrQuotes()
		{
			DataSet ds = new DataSet();
			DataTable table = ds.Tables.Add();
			table.Columns.Add("Customername");
			table.Columns.Add("OEMname");
			table.Rows.Add("Smith; Jones", "say \"hi\"");
			table.Rows.Add("Plain", "");
			string path = Path.GetTempFileName();
			new global::LPWebFrontend.LPWebFrontend().Export(ds, path);
			// Values holding the separator or a quote are wrapped in quotes with inner quotes
			// doubled, an empty value is written as nothing, and every line, the last included,
			// ends with CRLF.
			Assert.Equal("Customername;OEMname\r\n\"Smith; Jones\";\"say \"\"hi\"\"\"\r\nPlain;\r\n", File.ReadAllText(path));
			File.Delete(path);
		}

		[Fact]
		public void ReportFilterGoesIntoTheReportHeader()
		{
			global::LPWebFrontend.LPWebFrontend session = new global::LPWebFrontend.LPWebFrontend();
			// Clear empties the session's filter fields, so the first call finds no filter and
			// leaves the field's value null.
			session.Clear();
			RArea header = new RArea();
			RField filter = new RField();
			filter.name = "Filter";
			header.items.Add(filter);
			session.SetReportFilter(header);
			Assert.Null(filter.getValue());
			session.sRepFilterProject = "DemoProject";
			session.sRepFilterTo = "31.12.2005";
			session.sRepFilterField = "Keytype";
			session.sRepFilterCondition = "=";
			session.sRepFilterValue = "1";
			session.SetReportFilter(header);
			// The header begins with text 114, then the project under label 40 and the end date
			// under label 52, separated by ", ", then field, condition and value joined by spaces.
			Assert.Equal(LoginTests.Text(114) + ": " + LoginTests.Text(40) + ": DemoProject, " + LoginTests.Text(52) + ": 31.12.2005, Keytype = 1", filter.getValue());
		}
	}
}
