using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WelnoRio
{
	/// <summary>
	/// Holds the fields of one database table and builds a single UPDATE or DELETE from the clauses
	/// added. Clauses are never reset, so one instance serves one statement.
	/// </summary>
	internal class clDBTable : System.Collections.CollectionBase
	{
		private string sName;
		private string sAlias;
		private string sUpdate;
		private string sWhere;
		private bool bDeletable;
		private Dictionary<string, object> dParams;

		// global variables
		public static string sConnectionString;

		public string Name{get{return this.sName;}}
		public string Alias{get{return this.sAlias;}}

		// name may be 'tablename' or 'tablename alias'
		public clDBTable(string name)
		{
			// Example: "Orders o" gives name Orders and alias o. Two spaces in a row give an empty
			// alias.
			name = name.Trim();
			sUpdate = "";
			sWhere = "";
			bDeletable = false;
			dParams = new Dictionary<string, object>();
			if(name.IndexOf(" ") != -1)
			{
				sName = name.Split(' ')[0];
				sAlias = name.Split(' ')[1];
			}
			else
			{
				sAlias = "";
				sName = name;
			}
		}

		// as expected, Add Gets
		public void Add(clDBField field){this.List.Add(field);}
		public clDBField Get(int index){return this.List[index] as clDBField;}

		// inspects clPrimaryKeys pks to verify if the primary key and the deletable flag are correct
		public bool CheckPrimaryKeys(clPrimaryKeys pks)
		{
			// this.Get(0) is the first primary key in the DB table
			bool bPKExists = false;
			// Stops at the first table field found among the keys and takes that key's deletable
			// flag. When nothing matches it returns false and leaves bDeletable as it was.
			for(int i=0;i<this.Count;i++)
			{
				for(int j=0;j<pks.Count;j++)
				{
					if((pks.Get(j).ToLower() == this.Get(i).Name.ToLower()))
					{
						bDeletable = pks.GetDeletable(j);
						bPKExists = true;
						break;
					}
				}
				if(bPKExists)
					break;
			}
			return bPKExists;
		}

		// precedes field with table alias
		public string GetFieldWithAlias(string field)
		{
			for(int i=0;i<this.Count;i++)
				if(this.Get(i).Name == field)
					return (this.sAlias == "" ? "" : this.sAlias + ".") + field;
			// A name that is not a field of this table comes back without a prefix.
			return field;		// nothing found
		}

		// gets remainder of the fields from the DB Table

		public void FillFields(string fields)
		{
			// if fields are prefixed by table alias
			bool bPrefix = !(fields.IndexOf(".") == -1);

			// remove whitespace
			fields = fields.Replace(" ", "");
            
			// add fields that haven't been set
			if(fields.IndexOf(",") != -1)	// more than 1 field
			{
				// Spaces were already removed, so "o.Id, o.Name" splits into "o.Id" and "o.Name".
				string[] split = fields.Split(',');
				// field[i] may be - table.* (all fields from alias table) or table.field or field
				if(bPrefix)
				{
					for(int i=0;i<split.Length;i++)
					{
						// Only entries whose prefix equals this alias, ignoring case, are taken.
						// "o.*" loads every column, while "o.Name" is added with its prefix.
						if(split[i].Split('.')[0].ToLower() == this.sAlias.ToLower())
							if(split[i].IndexOf("*") != -1)
							{
								// select from the database... if it doesn't exist, nothing is done here, but
								// it is deemed too time consuming to check for table existence
								if(clDBTable.sConnectionString != "")
								{
									SqlConnection con = new SqlConnection(clDBTable.sConnectionString);					
									// WHERE 0=1 returns no rows, only the column schema.
									SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM " + this.sName + " WHERE 0=1", con);
									con.Open();
									
									DataSet ds = new DataSet( );
									adapter.Fill(ds);

									// loop through fields and append all of them to the table class
									for(int j=0;j<ds.Tables[0].Columns.Count;j++)
									{
										// Caption falls back to ColumnName when no caption is set.
										this.Add(new clDBField(ds.Tables[0].Columns[j].Caption));
									}
									con.Close();
								}
							}
							else
								this.Add(new clDBField(split[i]));
					}
				}
				else
				{
					// if no index found simple table.*
					for(int i=0;i<split.Length;i++)
						this.Add(new clDBField(split[i]));
				}
			}
			else	// only 1 field
				// may be * or table.* or field; table.* is taken when its prefix is this alias, as above
				if((fields == "*") || (fields.ToLower() == this.sAlias.ToLower() + ".*"))
				{
					// select from the database... if it doesn't exist, nothing is done here, but
					// it is deemed too time consuming to check for table existence
					if(clDBTable.sConnectionString != "")
					{
						SqlConnection con = new SqlConnection(clDBTable.sConnectionString);					
						SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM " + this.sName + " WHERE 0=1", con);
						con.Open();

						DataSet ds = new DataSet( );
						adapter.Fill(ds);
						
						for(int i=0;i<ds.Tables[0].Columns.Count;i++)
						{
							this.Add(new clDBField(ds.Tables[0].Columns[i].Caption));
						}
						con.Close();
					}
				}
				else		// could be table.* or field
					this.Add(new clDBField(fields));
		}

		// adds the UPDATE clause
		public void UpdateClause(string field, string newvalue)
		{
			for(int i=0;i<this.Count;i++)
				if(this.Get(i).Name == field)
				{
					if(this.sUpdate != "")
						this.sUpdate += ", ";
					// Names come from the shared dictionary count, so SET and WHERE parameters
					// never clash: first @p0, then @p1.
					string sParam = "@p" + this.dParams.Count;
					this.sUpdate += field + "=" + sParam;
					// A null value is sent as an empty string.
					this.dParams[sParam] = newvalue ?? "";
				}
					
		}
		
		// adds the UPDATE clause using int value
		public void UpdateClause(string field, int newvalue)
		{
			for(int i=0;i<this.Count;i++)
				if(this.Get(i).Name == field)
				{
					if(this.sUpdate != "")
						this.sUpdate += ", ";
					this.sUpdate += field + "=" + newvalue + "";
				}
					
		}

		// adds WHERE clause using pk as predicate
		public void WhereClause(string pkfield, string newvalue)
		{
			for(int i=0;i<this.Count;i++)
				if(this.Get(i).Name == pkfield)
				{
					if(this.sWhere != "")
						this.sWhere += " AND ";
					string sParam = "@p" + this.dParams.Count;
					this.sWhere += pkfield + "=" + sParam;
					this.dParams[sParam] = newvalue ?? "";
				}
		}
		
		// using int value
		public void WhereClause(string pkfield, int newvalue)
		{
			for(int i=0;i<this.Count;i++)
				if(this.Get(i).Name == pkfield)
				{
					if(this.sWhere != "")
						this.sWhere += " AND ";
					this.sWhere += pkfield + "=" + newvalue + "";
				}
		}

		// performs the update statement
		public void Update()
		{
			// Runs only when both SET and WHERE text exist and the connection string is not empty;
			// otherwise nothing happens.
			if((sUpdate != "") && (sWhere != "") && (clDBTable.sConnectionString != ""))
			{	
				string sql =	"Update " + this.sName + " set " + this.sUpdate +
					" where " + this.sWhere;
				SqlCommand cmd = new SqlCommand(sql, 
					new SqlConnection(clDBTable.sConnectionString));
				// Parameters from both the SET and the WHERE clauses are added.
				foreach(KeyValuePair<string, object> param in this.dParams)
					cmd.Parameters.AddWithValue(param.Key, param.Value);
				cmd.Connection.Open();
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Connection.Close();
				}
			}
		}

		// performs delete statement
		public void Delete()
		{
			// Also requires bDeletable, which only CheckPrimaryKeys sets, so that call must come
			// first.
			if((sWhere != "") && (clDBTable.sConnectionString != "") && (bDeletable))
			{
				string sql = "Delete from " + this.sName + " where " + this.sWhere;
				SqlCommand cmd = new SqlCommand(sql, 
					new SqlConnection(clDBTable.sConnectionString));
				foreach(KeyValuePair<string, object> param in this.dParams)
					cmd.Parameters.AddWithValue(param.Key, param.Value);
				cmd.Connection.Open();
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Connection.Close();
				}
			}
		}
	}
}
