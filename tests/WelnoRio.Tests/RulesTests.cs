/*
 * Tests WelnoRio's helpers without a database. SplitSQL is checked for reading tables and aliases
 * out of a query, and clDataGrid for date formatting and string splitting. ModifyDataSet is
 * checked for XML-driven value rewrites, and clDataGridColumns for column order and styling.
 * ModifyDataSetTests writes its rule XML to a temp file because ModifyDataSet and clModifyData
 * take a file path, and it removes the file afterwards. ColumnTests binds a plain DataGrid and
 * drives its pre-render step so each column's style can be checked cell by cell.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Web.UI.WebControls;
using WelnoRio;
using Xunit;

namespace WelnoRio.Tests
{
	public class SplitSQLTests
	{
		static clDBTables Split(string sql)
		{
			// Both statics are process-wide, and GridTests sets clDBTable's to a live server, so
			// they are cleared before each split.
			clGlobalFunctions.sConnectionString = "";
			clDBTable.sConnectionString = "";
			return clGlobalFunctions.SplitSQL(sql);
		}

		[Fact]
		public void JoinsGiveEachTableWithItsAlias()
		{
			// One query covers LEFT OUTER JOIN and a lowercase inner join; WHERE and ORDER BY must
			// end the FROM part.
			clDBTables t = Split("SELECT A.*, R.Entrykey FROM tblWASActivation A LEFT OUTER JOIN tblWASRequest R ON A.idWASActivation = R.idWASRequest inner join tblHistory H on H.idxWASRequest = R.idWASRequest WHERE A.IsLocked = 1 ORDER BY A.Created");
			Assert.Equal(3, t.Count);
			// In this join query, names and aliases come back lowercased, unlike the comma list
			// below.
			Assert.Equal("tblwasactivation", t.Get(0).Name);
			Assert.Equal("a", t.Get(0).Alias);
			Assert.Equal("tblwasrequest", t.Get(1).Name);
			Assert.Equal("r", t.Get(1).Alias);
			Assert.Equal("h", t.Get(2).Alias);
			// Tables joins the names with ", " in FROM order.
			Assert.Equal("tblwasactivation, tblwasrequest, tblhistory", t.Tables);
		}

		[Fact]
		public void CommaListAndGroupByAreSplit()
		{
			clDBTables t = Split("SELECT U.Username, count(*) FROM tblUser U, tblHistory H GROUP BY U.Username ORDER BY U.Username");
			Assert.Equal(2, t.Count);
			// Here names and aliases keep the case they have in the query.
			Assert.Equal("tblUser", t.Get(0).Name);
			Assert.Equal("U", t.Get(0).Alias);
			Assert.Equal("tblHistory", t.Get(1).Name);
			Assert.Equal("H", t.Get(1).Alias);
		}

		[Fact]
		public void SingleTableWithoutAliasAndNonSelect()
		{
			clDBTables t = Split("select Username from tblUser where IsActive = 1");
			Assert.Equal("tblUser", t.Get(0).Name);
			// A table with no alias gives an empty string, not null.
			Assert.Equal("", t.Get(0).Alias);
			// A statement that is not a SELECT yields an empty collection.
			Assert.Empty(Split("UPDATE tblUser SET IsActive = 0"));
		}
	}

	public class FormatTests
	{
		[Theory]
		[InlineData("DD.MM.YYYY", "5.3.2024 07:08:09")]
		[InlineData("MM/DD/YYYY", "3/5/2024 07:08:09")]
		[InlineData("DD/MM/YYYY", "5/3/2024 07:08:09")]
		public void DateFormats(string format, string expected)
		{
			// In each case shown, the format only sets day, month and year order and separator;
			// day and month drop leading zeros, and the time stays HH:mm:ss.
			Assert.Equal(expected, clDataGrid.getFormatedDate(new DateTime(2024, 3, 5, 7, 8, 9), format));
		}

		[Fact]
		public void EmptyFormatGivesEmptyText()
		{
			// An empty format gives empty text rather than a default date.
			Assert.Equal("", clDataGrid.getFormatedDate(DateTime.Now, ""));
		}

		[Fact]
		public void String2ArrayListSplitsOnWholeSeparator()
		{
			// Splits on the separator given; the second case shows that a space works the same
			// way.
			Assert.Equal(new ArrayList { "Entrykey", "ModuleID", "Tries" }, clDataGrid.String2ArrayList("Entrykey;ModuleID;Tries", ";"));
			Assert.Equal(new ArrayList { "Report", "of", "moved", "licences" }, clDataGrid.String2ArrayList("Report of moved licences", " "));
			// Empty input gives an empty list, not one empty item.
			Assert.Empty(clDataGrid.String2ArrayList("", ";"));
		}
	}

	public class ModifyDataSetTests
	{
		/// <summary>
		/// Four rules: Created is formatted as a date and Keytype is looked up by database value.
		/// Code is read as hexadecimal, and MaxTries is replaced only when Keytype matches its
		/// depending rule. Entrykey has no rule and passes through.
		/// </summary>
		const string Rules = @"<ModifyData><Table><Name>tblWASActivation</Name><Fields>
<Field><Name>Created</Name><Values><Value><DatabaseValue>{Value}</DatabaseValue><ModifiedValue>{FormatedDate}</ModifiedValue></Value></Values></Field>
<Field><Name>Keytype</Name><Values>
  <Value><DatabaseValue>1</DatabaseValue><ModifiedValue>Full licence</ModifiedValue></Value>
  <Value><DatabaseValue>2</DatabaseValue><ModifiedValue>Demo</ModifiedValue></Value></Values></Field>
<Field><Name>Code</Name><Values><Value><DatabaseValue>{Value}</DatabaseValue><ModifiedValue>{HexadecimalValue}</ModifiedValue></Value></Values></Field>
<Field><Name>MaxTries</Name><Values><Value><DatabaseValue>{Value}</DatabaseValue><ModifiedValue>{Depending}</ModifiedValue>
  <DependingField><Name>Keytype</Name><Values><Value><DatabaseValue>2</DatabaseValue><ModifiedValue>no tries for a demo</ModifiedValue></Value></Values></DependingField></Value></Values></Field>
</Fields></Table></ModifyData>";

		/// <summary>
		/// The columns are typed DateTime and int, so the asserts below show the rewritten values
		/// coming back as strings.
		/// </summary>
		static DataSet Modify(params object[][] rows)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, Rules);
			DataSet ds = new DataSet();
			DataTable t = ds.Tables.Add();
			t.Columns.Add("Created", typeof(DateTime));
			t.Columns.Add("Keytype", typeof(int));
			t.Columns.Add("Code", typeof(string));
			t.Columns.Add("MaxTries", typeof(int));
			t.Columns.Add("Entrykey", typeof(string));
			foreach (object[] row in rows)
				t.Rows.Add(row);
			// finally removes the rule file even when ModifyDataSet throws.
			try { return clDataGrid.ModifyDataSet(ds, file, "DD.MM.YYYY"); }
			finally { File.Delete(file); }
		}

		[Fact]
		public void RulesRewriteValues()
		{
			DataRow r = Modify(new object[] { new DateTime(2024, 3, 5, 7, 8, 9), 1, "1F", 5, "KEY-1" }).Tables[0].Rows[0];
			Assert.Equal("5.3.2024 07:08:09", r["Created"]);
			Assert.Equal("Full licence", r["Keytype"]);
			// "1F" read as hexadecimal is 16 + 15 = 31.
			Assert.Equal("31", r["Code"]);
			// Keytype 1 has no depending match, so MaxTries keeps its value, now as the text "5".
			Assert.Equal("5", r["MaxTries"]);
			Assert.Equal("KEY-1", r["Entrykey"]);
		}

		[Fact]
		public void DependingRuleFollowsTheOtherColumn()
		{
			// A DBNull date, a non-hex Code and Keytype 2 test the fallbacks and the depending
			// rule in one row.
			DataRow r = Modify(new object[] { DBNull.Value, 2, "zz", 5, "KEY-2" }).Tables[0].Rows[0];
			Assert.Equal("Demo", r["Keytype"]);
			// The depending rule matches Keytype's database value 2 even though the same row's
			// Keytype is rewritten to "Demo".
			Assert.Equal("no tries for a demo", r["MaxTries"]);
			// A DBNull date becomes empty text.
			Assert.Equal("", r["Created"]);
			// "zz" is not hexadecimal, so Code is left as it was.
			Assert.Equal("zz", r["Code"]);
		}

		[Fact]
		public void AnExactFieldNameWinsOverAContainedOne()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<ModifyData><Table><Name>Orders</Name><Fields><Field><Name>Id</Name></Field>" +
				"<Field><Name>OrdersId</Name></Field></Fields></Table></ModifyData>");
			try
			{
				// "OrdersId" also contains "Id", yet the exact match is returned.
				Assert.Equal("OrdersId", new clModifyData(file).GetFieldByName("OrdersId").Name);
				// No field is named "Orders.Id", so the field whose name it contains is returned.
				Assert.Equal("Id", new clModifyData(file).GetFieldByName("Orders.Id").Name);
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void MissingRuleFileThrows()
		{
			// Throws checks the exact type, so a missing file must raise Exception itself, not a
			// subclass.
			Assert.Throws<Exception>(() => clDataGrid.ModifyDataSet(new DataSet(), "/nonexistent/rules.xml", "DD.MM.YYYY"));
		}
	}

	public class ColumnTests
	{
		[Fact]
		public void ButtonColumnsComeBackAfterClear()
		{
			clDataGridColumns columns = new clDataGridColumns();
			columns.AddButtonColumn("Select", ButtonColumnType.LinkButton, clConstants.BUTTONCOLUMN_TYPE_SELECT);
			columns.AddEditColumn("Edit", "Cancel", "Update", ButtonColumnType.LinkButton);
			columns.AddButtonColumn("Delete", ButtonColumnType.LinkButton, clConstants.BUTTONCOLUMN_TYPE_DELETE);
			// Clear drops the three columns added above, so only the three added below count.
			columns.Clear();
			columns.AddBoundColumn("Company", "CompanyName");
			columns.AddButtonColumn("Delete", ButtonColumnType.LinkButton, clConstants.BUTTONCOLUMN_TYPE_DELETE);
			columns.AddEditColumn("Edit", "Cancel", "Update", ButtonColumnType.LinkButton);
			// The expected order of edit, delete and bound is the reverse of the order they were
			// added, as if each button or edit column goes in front of the ones already there.
			Assert.Equal(3, columns.Count);
			Assert.IsType<clEditColumn>(columns.Get(0));
			Assert.Equal("Delete", ((ButtonColumn)columns.Get(1)).CommandName);
			Assert.Equal("CompanyName", columns.GetBoundColumn(2).DataField);
		}

		[Fact]
		public void TheSelectedStyleShowsOnTheSelectedRecordOnly()
		{
			clDataGridColumns columns = new clDataGridColumns();
			columns.AddBoundColumn("Company", "CompanyName");
			columns.AddEditColumn("Edit", "Cancel", "Update", ButtonColumnType.LinkButton);
			columns.AddButtonColumn("Select", ButtonColumnType.LinkButton, clConstants.BUTTONCOLUMN_TYPE_SELECT);
			// Given the reversed order, index 0 is the Select button, 1 the edit column and 2 the
			// bound column.
			Style blue = new Style { ForeColor = Color.Blue }, red = new Style { ForeColor = Color.Red };
			((clButtonColumn)columns.Get(0)).NormalStyle = blue;
			((clButtonColumn)columns.Get(0)).SelectedStyle = red;
			((clEditColumn)columns.Get(1)).NormalStyle = blue;
			((clEditColumn)columns.Get(1)).SelectedStyle = red;
			((clBoundColumn)columns.Get(2)).NormalStyle = blue;
			((clBoundColumn)columns.Get(2)).SelectedStyle = red;

			// Row 1 ("Bolt") is the selected record.
			DataGrid grid = new DataGrid { AutoGenerateColumns = false, SelectedIndex = 1 };
			for (int j = 0; j < columns.Count; j++)
				grid.Columns.Add(columns.Get(j));
			DataTable t = new DataTable();
			t.Columns.Add("CompanyName");
			t.Rows.Add("Acme");
			t.Rows.Add("Bolt");
			grid.DataSource = new DataView(t);
			grid.DataBind();
			// as the page does before the grid is drawn
			typeof(System.Web.UI.Control).GetMethod("PreRenderRecursiveInternal", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, null);
			// The normal style lands on each column's ItemStyle, so the unselected row's cells
			// carry no colour of their own, while the selected style is set directly on each cell
			// of the selected row.
			for (int j = 0; j < columns.Count; j++)
			{
				Assert.Equal(Color.Blue, grid.Columns[j].ItemStyle.ForeColor);
				Assert.Equal(Color.Empty, grid.Items[0].Cells[j].ForeColor);
				Assert.Equal(Color.Red, grid.Items[1].Cells[j].ForeColor);
			}
		}
	}
}
