using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using WelnoRio;

namespace WebSite
{
	/// <summary>
	/// A WelnoRio grid over tblCustomerInfo with an edit column (edit, update, cancel) and a delete column; the rows come
	/// from the database, the grid object is kept in the session between the postbacks.
	/// </summary>
	public class Grid : System.Web.UI.Page
	{
		public const string Sql = "SELECT C.idCustomerInfo, C.CompanyName, C.FirstName, C.LastName, C.City FROM tblCustomerInfo C ORDER BY C.CompanyName";
		protected DataGrid DataGridCustomers;
		private clDataGrid dgCustomers;

		/// <summary>
		/// The grid's columns: edit, delete, the hidden key (deletable) and the editable names.
		/// </summary>
		public static clDataGrid CreateGrid(DataGrid grid, string connectionString)
		{
			clDataGrid dg = new clDataGrid(grid, new SqlConnection(connectionString));
			clDataGridColumns columns = new clDataGridColumns();
			columns.AddBoundColumn("Id", "idCustomerInfo", clConstants.DATATYPE_INT, false, false);
			columns.AddBoundColumn("Company", "CompanyName", clConstants.DATATYPE_STRING, true, true, 200);
			columns.AddBoundColumn("First name", "FirstName", clConstants.DATATYPE_STRING, true, true, 120);
			columns.AddBoundColumn("Last name", "LastName", clConstants.DATATYPE_STRING, true, true, 120);
			columns.AddBoundColumn("City", "City", clConstants.DATATYPE_STRING, true, true, 120);
			dg.DataGridColumns = columns;
			dg.AddEditButton("Edit", "Cancel", "Update", ButtonColumnType.LinkButton);
			dg.AddDeleteButton("Delete", ButtonColumnType.LinkButton);
			dg.PrimaryKeys.Add("idCustomerInfo", true);
			return dg;
		}

		/// <summary>
		/// A new database has no customers: three to edit and delete.
		/// </summary>
		private static void AddSampleCustomers(string connectionString)
		{
			using (SqlConnection con = new SqlConnection(connectionString))
			{
				con.Open();
				if (Convert.ToInt32(new SqlCommand("SELECT count(*) FROM tblCustomerInfo", con).ExecuteScalar()) == 0)
					new SqlCommand("INSERT INTO tblCustomerInfo (CompanyName, FirstName, LastName, City) VALUES ('Acme', 'Ann', 'Lee', 'Bonn'), ('Bolt', 'Bob', 'Ray', 'Kiel'), ('Cork', 'Cy', 'Orr', 'Ulm')", con).ExecuteNonQuery();
			}
		}

		private void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				AddSampleCustomers(ConfigurationManager.AppSettings["db"]);
				dgCustomers = CreateGrid(DataGridCustomers, ConfigurationManager.AppSettings["db"]);
				DataGridCustomers = dgCustomers.Fill(Sql, true, "DD.MM.YYYY");
				Session["DataGridCustomers"] = dgCustomers;
			}
			else
			{
				dgCustomers = Session["DataGridCustomers"] as clDataGrid;
				dgCustomers.Fill(DataGridCustomers, Request);
			}
		}

		override protected void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
