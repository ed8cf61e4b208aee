using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace LPWebFrontend.Tests
{
	/// <summary>
	/// The web front end started as the README starts it (scripts/start.sh), once for all tests of the collection.
	/// </summary>
	public sealed class Site : IDisposable
	{
		public const int Port = 8091;
		public static readonly string Root = FindRoot();
		readonly Process process;

		static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Enterprise.slnx")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}

		public Site()
		{
			ProcessStartInfo start = new ProcessStartInfo("bash", "scripts/start.sh");
			start.WorkingDirectory = Root;
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["SKIP_BUILD"] = "1";
			start.EnvironmentVariables["WEB_PORT"] = Port.ToString();
			start.EnvironmentVariables["FCGI_PORT"] = (Port + 1).ToString();
			process = Process.Start(start);
			string line;
			while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Open "))
				;
			Assert.NotNull(line);
		}

		/// <summary>Runs a statement on the site's database (through the SQL Server stand-in); the rows it changed.</summary>
		public static int Execute(string sql)
		{
			return Convert.ToInt32(Run(sql, false));
		}

		/// <summary>The first value of a query on the site's database.</summary>
		public static object Scalar(string sql)
		{
			return Run(sql, true);
		}

		static object Run(string sql, bool scalar)
		{
			using (var con = new System.Data.SqlClient.SqlConnection("Server=127.0.0.1,14330;Database=LPWebFrontend;User Id=sa;Password=lpweb"))
			{
				con.Open();
				var cmd = new System.Data.SqlClient.SqlCommand(sql, con);
				return scalar ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
			}
		}

		public void Dispose()
		{
			// the start script stops what it started when it ends
			Process.Start("kill", "-TERM " + process.Id).WaitForExit();
			process.WaitForExit(20000);
		}
	}

	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<Site> { }

	/// <summary>
	/// A browser's session: cookies, and the form fields of the last page for its postbacks.
	/// </summary>
	public class Browser
	{
		public readonly HttpClient Client;
		public string Html = "";
		public string Url = "";

		public Browser()
		{
			HttpClientHandler handler = new HttpClientHandler();
			handler.CookieContainer = new CookieContainer();
			Client = new HttpClient(handler);
			Client.BaseAddress = new Uri("http://127.0.0.1:" + Site.Port + "/");
		}

		public string Get(string url)
		{
			return Read(Client.GetAsync(url).Result);
		}

		/// <summary>Posts the last page's (first) form back with its hidden fields, the given fields and the control that posts.</summary>
		public string Post(Dictionary<string, string> fields, string eventTarget = null)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			string html = Html.Substring(0, Html.IndexOf("</form>") + 1);
			foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>"))
			{
				string name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
				form[name] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
			}
			if (eventTarget != null)
				form["__EVENTTARGET"] = eventTarget;
			foreach (KeyValuePair<string, string> f in fields)
				form[f.Key] = f.Value;
			string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
			return Read(Client.PostAsync(new Uri(new Uri(Client.BaseAddress, Url), action), new FormUrlEncodedContent(form)).Result);
		}

		string Read(HttpResponseMessage response)
		{
			Url = response.RequestMessage.RequestUri.PathAndQuery.TrimStart('/');
			Html = response.Content.ReadAsStringAsync().Result;
			return Html;
		}

		/// <summary>Calls an Ajax method of a page class in this session, as the page's script does; its value.</summary>
		public string Ajax(string type, string method, params string[] args)
		{
			Dictionary<string, string> form = new Dictionary<string, string> { ["_method"] = method };
			for (int i = 0; i < args.Length; i++)
				form["a" + i] = args[i];
			string json = Client.PostAsync("ajax/LPWebFrontend." + type + ",LPWebFrontend.ashx", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
			Assert.EndsWith("\"error\":null}", json);
			return Regex.Unescape(Regex.Match(json, "\"value\":\"((?:[^\"\\\\]|\\\\.)*)\"").Groups[1].Value);
		}

		/// <summary>The text of the element with the given id.</summary>
		public string Text(string id)
		{
			return WebUtility.HtmlDecode(Regex.Match(Html, "id=\"" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);
		}
	}
}
