/*
 * Runs clDataGrid against a real SQL Server protocol endpoint. DatabaseFixture starts a server
 * process on a free loopback port and builds a new database from the front end's schema script. It
 * also writes a rule file that rewrites tblWASActivation.Created and seeds four activations. xUnit
 * builds the fixture once and hands it to every GridTests instance, but each test gets a new grid
 * and clDataGrid, so sort and page state never crosses tests. PostbackGrid raises sort and page
 * events from code, and Column reads the values back from GridData after the rules have run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Web.UI.WebControls;
using WelnoRio;
using Xunit;

namespace WelnoRio.Tests
{
	/// <summary>
	/// The SQL Server stand-in on a free port with a new database from the front end's schema, and four activations
	/// with one request each; three of them failed.
	/// </summary>
	public sealed class DatabaseFixture : IDisposable
	{
		/// <summary>
		/// The server process is killed in Dispose, so the database lives only as long as the
		/// fixture.
		/// </summary>
		readonly Process server;
		/// <summary>
		/// The GUID in the name keeps each fixture's database file apart from any other run's.
		/// </summary>
		readonly string dbFile = Path.Combine(Path.GetTempPath(), "welnorio-" + Guid.NewGuid().ToString("N") + ".db");
		/// <summary>
		/// Path that clDataGrid.ModifyData_SourceXML is pointed at; the constructor fills it and
		/// Dispose deletes it.
		/// </summary>
		public readonly string Rules = Path.GetTempFileName();
		public readonly string ConnectionString;

		public DatabaseFixture()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test binary's folder until one holds "stubs"; both the server DLL
			// and the schema script are found under that folder.
			while (!Directory.Exists(Path.Combine(root, "stubs")))
				root = Path.GetDirectoryName(root.TrimEnd('/'));
			// Port 0 lets the OS pick a free port; the listener is stopped at once so the server
			// process can bind that port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			// The arguments are port, database file and schema script, in that order, each path
			// quoted so spaces survive; output is redirected so the next line can wait on it.
			server = Process.Start(new ProcessStartInfo("dotnet", string.Format("\"{0}/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll\" {1} \"{2}\" \"{0}/002_LPWebFrontend/db/LPWebFrontend.sql\"", root, port, dbFile))
				{ UseShellExecute = false, RedirectStandardOutput = true });
			// Blocks until the server prints its first line, taken as the ready signal; null means
			// the output closed before any line, so the process ended.
			if (server.StandardOutput.ReadLine() == null)
				throw new Exception("the SQL Server stand-in did not start");
			// Connect Timeout=5 keeps a dead server from stalling each test for the default 15
			// seconds.
			ConnectionString = "Server=127.0.0.1," + port + ";Database=LPWebFrontend;User Id=sa;Password=x;Connect Timeout=5";
			// Only Created has a rule, so the grid tests see Created as formatted text while
			// MaxRequestTime is left alone.
			File.WriteAllText(Rules, "<ModifyData><Table><Name>tblWASActivation</Name><Fields><Field><Name>Created</Name><Values><Value>" +
				"<DatabaseValue>{Value}</DatabaseValue><ModifiedValue>{FormatedDate}</ModifiedValue></Value></Values></Field></Fields></Table></ModifyData>");

			// Not in key order, so sorting by Tries gives a different row order than sorting by
			// request time.
			int[] tries = { 3, 1, 2, 5 };
			using (SqlConnection con = new SqlConnection(ConnectionString))
			{
				con.Open();
				for (int i = 1; i <= 4; i++)
				{
					// Each batch writes one activation, one request and one history row linking
					// them; passing @id = i as both foreign keys relies on identity values
					// starting at 1 in the new database and rising by one per insert.
					SqlCommand cmd = new SqlCommand("INSERT INTO tblWASActivation (Projectname, ModuleID, Keytype, Entrykey, IsLocked, Tries, Created) VALUES (@p, '', 1, @key, @locked, @tries, @created);" +
						" INSERT INTO tblWASRequest (Projectname, RequestTime, Requesttype, Result) VALUES (@p, @time, 1, @result);" +
						" INSERT INTO tblHistory (idxWASRequest, idxWASActivation, Result, Active) VALUES (@id, @id, @result, 1)", con);
					cmd.Parameters.AddWithValue("@p", "Demo");
					cmd.Parameters.AddWithValue("@key", "KEY-" + i);
					cmd.Parameters.AddWithValue("@locked", false);
					cmd.Parameters.AddWithValue("@tries", tries[i - 1]);
					cmd.Parameters.AddWithValue("@created", new DateTime(2024, i, 5, 7, 8, 9));
					// Request day 10 + i gives activation 3 the latest request (day 13), so it
					// heads the report's DESC order.
					cmd.Parameters.AddWithValue("@time", new DateTime(2024, 6, 10 + i, 12, 0, 0));
					// 101 meets both failure tests in the report's WHERE; activation 4 gets 0 in
					// request and history, so it drops out and the report has three rows.
					cmd.Parameters.AddWithValue("@result", i == 4 ? 0 : 101);
					cmd.Parameters.AddWithValue("@id", i);
					// One row per INSERT, three in all; any other count fails the fixture's
					// construction.
					Assert.Equal(3, cmd.ExecuteNonQuery());
				}
			}
		}

		public void Dispose()
		{
			// Killed and awaited before the delete so the server no longer holds the database
			// file.
			server.Kill();
			server.WaitForExit();
			File.Delete(dbFile);
			File.Delete(Rules);
		}
	}

	public class GridTests : IClassFixture<DatabaseFixture>
	{
		/// <summary>
		/// A grid whose header and pager clicks come from code, as a postback raises them.
		/// </summary>
		class PostbackGrid : DataGrid
		{
			/// <summary>
			/// Wraps the field name in a "Sort" CommandEventArgs and calls the protected
			/// OnSortCommand, so SortCommand handlers run as after a header click; the item is null
			/// as no row is involved.
			/// </summary>
			public void ClickHeader(string field)
			{
				OnSortCommand(new DataGridSortCommandEventArgs(this, new DataGridCommandEventArgs(null, this, new CommandEventArgs("Sort", field))));
			}

			/// <summary>
			/// Calls the protected OnPageIndexChanged with the new index, the route a pager click
			/// takes; moving CurrentPageIndex is left to the handlers, which the pager test checks.
			/// </summary>
			public void ClickPage(int index)
			{
				OnPageIndexChanged(new DataGridPageChangedEventArgs(this, index));
			}
		}

		// The front end's erroneous-activations report: a join of three tables whose keys are not all in the
		// select list, so the key check needs each table's columns, which WelnoRio reads with SELECT * … WHERE 0=1.
		const string Sql = "SELECT distinct A.idWASActivation, A.Projectname, A.ModuleID, A.Keytype, A.Entrykey, A.IsLocked, A.Tries, A.MaxTries, A.CheckLicenceDays, A.ExternalGroup, A.ExternalID, A.Created, A.Modified, max(H.idHistory), max(R.idWASRequest), max(R.RequestTime) As MaxRequestTime FROM tblWASActivation A INNER JOIN tblHistory H ON A.idWASActivation=H.idxWASActivation INNER JOIN tblWASRequest R ON H.idxWASRequest=R.idWASRequest WHERE ((R.Result<>0 AND R.Result is not null) OR (H.Result>100 AND H.Result is not null)) GROUP BY A.idWASActivation, A.Projectname, A.ModuleID, A.Keytype, A.Entrykey, A.IsLocked, A.Tries, A.MaxTries, A.CheckLicenceDays, A.ExternalGroup, A.ExternalID, A.Created, A.Modified ORDER BY MaxRequestTime DESC";

		readonly DatabaseFixture db;
		readonly PostbackGrid grid = new PostbackGrid();
		readonly clDataGrid dg;

		public GridTests(DatabaseFixture db)
		{
			this.db = db;
			dg = new clDataGrid(grid, new SqlConnection(db.ConnectionString));
			dg.ModifyData_SourceXML = db.Rules;
			clDataGridColumns columns = new clDataGridColumns();
			columns.AddBoundColumn("Entry key", "Entrykey", clConstants.DATATYPE_STRING, false, true, 270);
			columns.AddBoundColumn("Tries", "Tries", clConstants.DATATYPE_STRING, false, true, 35);
			columns.AddBoundColumn("Last request", "MaxRequestTime", clConstants.DATATYPE_STRING, false, true, 140);
			columns.AddBoundColumn("Created", "Created", clConstants.DATATYPE_STRING, false, true, 140);
			dg.PrimaryKeys.Add("idWASRequest", false);
			dg.PrimaryKeys.Add("idWASActivation", false);
			dg.PrimaryKeys.Add("idHistory", false);
			dg.DataGridColumns = columns;
		}

		/// <summary>
		/// Returns the named column of every row in GridData's first table, not only the rows on
		/// the current page, as text after the rewrite rules.
		/// </summary>
		string[] Column(string name)
		{
			DataTable t = dg.GridData.Tables[0];
			string[] values = new string[t.Rows.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = t.Rows[i][name].ToString();
			return values;
		}

		[Fact]
		public void FillShowsTheFailedActivationsLatestFirst()
		{
			Assert.Same(grid, dg.Fill(Sql, true, "DD.MM.YYYY"));
			// Tables lists the FROM clause's tables in order, lowercased.
			Assert.Equal("tblwasactivation, tblhistory, tblwasrequest", dg.Tables);
			// Latest request first: activations 3, 2 and 1 have request days 13, 12 and 11.
			Assert.Equal(new[] { "KEY-3", "KEY-2", "KEY-1" }, Column("Entrykey"));
			// Created passed through the {FormatedDate} rule with DD.MM.YYYY: day and month lose
			// their leading zero, the time keeps it.
			Assert.Equal(new[] { "5.3.2024 07:08:09", "5.2.2024 07:08:09", "5.1.2024 07:08:09" }, Column("Created"));
			// MaxRequestTime has no rule, yet the data set holds it as yyyy-MM-dd HH:mm:ss text.
			Assert.Equal("2024-06-13 12:00:00", Column("MaxRequestTime")[0]);
			Assert.Equal(3, grid.Items.Count);
		}

		[Fact]
		public void HeaderClicksSortAndThenTurnTheOrder()
		{
			dg.Fill(Sql, true, "DD.MM.YYYY");
			grid.ClickHeader("Tries");
			// KEY-1 to KEY-3 have tries 3, 1 and 2, so the first click sorts ascending and a
			// second click on the same column reverses the order.
			Assert.Equal(new[] { "1", "2", "3" }, Column("Tries"));
			grid.ClickHeader("Tries");
			Assert.Equal(new[] { "3", "2", "1" }, Column("Tries"));
			grid.ClickHeader("MaxRequestTime");
			// A different column starts ascending again: request days 11, 12 and 13 put KEY-1
			// first.
			Assert.Equal(new[] { "KEY-1", "KEY-2", "KEY-3" }, Column("Entrykey"));
		}

		[Fact]
		public void AnAliasWithAStarGivesTheTablesColumns()
		{
			// clDBTable reads its connection from a static field, so this value stays for every
			// later clDBTable in the process.
			clDBTable.sConnectionString = db.ConnectionString;
			clDBTable all = new clDBTable("tblUser U"), aliased = new clDBTable("tblUser U");
			all.FillFields("*");
			// Both tables are "tblUser U"; a bare star and the alias-qualified star must give the
			// same field count and the same second field name.
			aliased.FillFields("U.*");
			Assert.True(all.Count > 1);
			Assert.Equal(all.Count, aliased.Count);
			Assert.Equal(all.Get(1).Name, aliased.Get(1).Name);
		}

		[Fact]
		public void PagerShowsTheNextPageWithItsValuesRewritten()
		{
			// Set before Fill so the first bind already pages: three rows become pages of 2 and 1.
			grid.PageSize = 2;
			dg.Fill(Sql, true, "DD.MM.YYYY");
			Assert.Equal(2, grid.Items.Count);
			// Index 1 is the second page, which holds only the third row.
			grid.ClickPage(1);
			Assert.Equal(1, grid.CurrentPageIndex);
			Assert.Single(grid.Items);
			// Index 2 is that row in the whole data set; paging left its rewritten Created text in
			// place.
			Assert.Equal("5.1.2024 07:08:09", Column("Created")[2]);
		}
	}
}
