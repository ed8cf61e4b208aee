using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using Xunit;

// WelnoRio keeps the connection string in statics, so grids on two stand-ins must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelnoRio.Tests
{
	/// <summary>
	/// The examples site's grid (examples/WebSite/Grid.aspx.cs): customers with an edit column and a delete column, driven
	/// as its postbacks drive it.
	/// </summary>
	public class EditTests : IClassFixture<DatabaseFixture>
	{
		class PostbackGrid : DataGrid
		{
			// as DataGrid's bubbling does: the item command first, then the command itself
			public void Click(string command, int item)
			{
				DataGridCommandEventArgs e = new DataGridCommandEventArgs(Items[item], this, new CommandEventArgs(command, null));
				OnItemCommand(e);
				if (command == "Edit") OnEditCommand(e);
				else if (command == "Update") OnUpdateCommand(e);
				else OnDeleteCommand(e);
			}
		}

		readonly DatabaseFixture db;

		public EditTests(DatabaseFixture db)
		{
			this.db = db;
		}

		object Scalar(string sql)
		{
			using (SqlConnection con = new SqlConnection(db.ConnectionString))
			{
				con.Open();
				return new SqlCommand(sql, con).ExecuteScalar();
			}
		}

		[Fact]
		public void RowsAreEditedUpdatedAndDeleted()
		{
			Scalar("INSERT INTO tblCustomerInfo (CompanyName, FirstName, LastName, City) VALUES ('Acme', 'Ann', 'Lee', 'Bonn'), ('Bolt', 'Bob', 'Ray', 'Kiel'), ('Cork', 'Cy', 'Orr', 'Ulm')");
			PostbackGrid grid = new PostbackGrid();
			clDataGrid dg = WebSite.Grid.CreateGrid(grid, db.ConnectionString);
			dg.Fill(WebSite.Grid.Sql, true, "DD.MM.YYYY");

			grid.Click("Edit", 1);
			Assert.Equal(1, grid.EditItemIndex);
			Assert.Equal("Kiel", ((TextBox)grid.Items[1].Cells[6].FindControl("WelnoRioTextBox6")).Text);

			// each postback has a new grid, with the edit row's index from the view state; the edit row's text boxes come
			// back with the postback of its update button
			grid = new PostbackGrid { EditItemIndex = 1 };
			dg.Fill(grid, new HttpRequest("", "http://localhost/Grid.aspx", "g%24ctl03%24WelnoRioTextBox3=Bolt+GmbH&g%24ctl03%24WelnoRioTextBox4=Bob"
				+ "&g%24ctl03%24WelnoRioTextBox5=Ray&g%24ctl03%24WelnoRioTextBox6=Hamburg"));
			grid.Click("Update", 1);
			Assert.Equal(-1, grid.EditItemIndex);
			Assert.Equal("Bolt GmbH|Hamburg", Scalar("SELECT CompanyName || '|' || City FROM tblCustomerInfo WHERE FirstName = 'Bob'"));
			Assert.Equal("Bolt GmbH", grid.Items[1].Cells[3].Text);

			grid = new PostbackGrid();
			dg.Fill(grid, new HttpRequest("", "http://localhost/Grid.aspx", ""));
			grid.Click("Delete", 0);
			Assert.Equal(2L, System.Convert.ToInt64(Scalar("SELECT count(*) FROM tblCustomerInfo")));
			Assert.Equal(0L, System.Convert.ToInt64(Scalar("SELECT count(*) FROM tblCustomerInfo WHERE CompanyName = 'Acme'")));
			Assert.Equal(2, grid.Items.Count);
		}

		[Fact]
		public void ACheckBoxColumnSavesATick()
		{
			PostbackGrid grid = new PostbackGrid();
			clDataGrid dg = new clDataGrid(grid, new SqlConnection(db.ConnectionString));
			clDataGridColumns columns = new clDataGridColumns();
			columns.AddBoundColumn("Entry key", "Entrykey", clConstants.DATATYPE_STRING, false, true);
			columns.AddBoundColumn("Locked", "IsLocked", (int)DataType.Bool, true, true);
			dg.DataGridColumns = columns;
			dg.AddEditButton("Edit", "Cancel", "Update", ButtonColumnType.LinkButton);
			dg.PrimaryKeys.Add("idWASActivation", false);
			dg.Fill("SELECT A.idWASActivation, A.Entrykey, A.IsLocked FROM tblWASActivation A ORDER BY A.Entrykey", true, "DD.MM.YYYY");
			grid.Click("Edit", 1);
			Assert.IsType<CheckBox>(grid.Items[1].Cells[2].FindControl("WelnoRioCheckBox2"));

			// the ticked box comes back as "on", and the grid writes it as the string True
			grid = new PostbackGrid { EditItemIndex = 1 };
			dg.Fill(grid, new HttpRequest("", "http://localhost/Grid.aspx", "g%24ctl03%24WelnoRioCheckBox2=on"));
			grid.Click("Update", 1);
			Assert.Equal(1L, System.Convert.ToInt64(Scalar("SELECT IsLocked FROM tblWASActivation WHERE Entrykey = 'KEY-2'")));
		}

		[Fact]
		public void AFractionIsSavedInAFloatColumn()
		{
			Scalar("CREATE TABLE tblPrice (idPrice INTEGER PRIMARY KEY, Article nvarchar(50), Price float); INSERT INTO tblPrice (Article, Price) VALUES ('Nut', 1.5)");
			PostbackGrid grid = new PostbackGrid();
			clDataGrid dg = new clDataGrid(grid, new SqlConnection(db.ConnectionString));
			clDataGridColumns columns = new clDataGridColumns();
			columns.AddBoundColumn("Article", "Article", clConstants.DATATYPE_STRING, false, true);
			columns.AddBoundColumn("Price", "Price", 0, true, true);
			dg.DataGridColumns = columns;
			dg.AddEditButton("Edit", "Cancel", "Update", ButtonColumnType.LinkButton);
			dg.PrimaryKeys.Add("idPrice", false);
			dg.Fill("SELECT P.idPrice, P.Article, P.Price FROM tblPrice P", true, "DD.MM.YYYY");
			grid.Click("Edit", 0);

			// the price typed as the grid shows numbers
			grid = new PostbackGrid { EditItemIndex = 0 };
			dg.Fill(grid, new HttpRequest("", "http://localhost/Grid.aspx", "g%24ctl02%24WelnoRioTextBox2=" + HttpUtility.UrlEncode(2.75.ToString())));
			grid.Click("Update", 0);
			Assert.Equal(2.75, System.Convert.ToDouble(Scalar("SELECT Price FROM tblPrice")));
		}
	}
}
