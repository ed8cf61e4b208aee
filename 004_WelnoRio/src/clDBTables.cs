/*
 * Collects clDBTable objects in the order they are added and keeps a comma-separated list of their
 * names. Clause, update and delete calls are passed on to each table in that order. Setting
 * ConnectionString also sets the static clDBTable.sConnectionString, so the value is shared by
 * every table.
 */
using System.Collections;

namespace WelnoRio
{
	/// <summary>
	/// Summary description for clDBTables.
	/// </summary>
	internal class clDBTables : CollectionBase
	{
		private string sConnectionString;
		private string sTables;

		public string Tables
		{
			get
			{
				return sTables;
			}
		}

		public bool CheckPrimaryKeys(clPrimaryKeys pks)
		{
			bool retvalue = true;
			// Checking stops at the first table that fails; an empty collection gives true.
			for (int i = 0; i < Count;i++ )
			{
				// checken of de resterende tabellen correct zijn. Bij false moet er m.a.w. niet verder gevalideerd worden
				if (!retvalue)
					break;
				retvalue = Get(i).CheckPrimaryKeys(pks);
			}
			return retvalue;
		}

		public string ConnectionString
		{
			set
			{
				sConnectionString = value;
				clDBTable.sConnectionString = value;
			}
			get
			{
				return sConnectionString;
			}
		}

		/// <summary>
		/// Adding "a" and then "b" gives "a, b"; the first name is appended to a null string, which
		/// concatenation treats as empty.
		/// </summary>
		private void AddTablename(string name)
		{
			if (!string.IsNullOrEmpty(sTables))
				sTables += ", ";
			sTables += name;
		}

		/// <summary>
		/// The table's name is listed before FillFields runs; this overload passes "*" as the field
		/// list.
		/// </summary>
		public void Add(clDBTable table)
		{
			AddTablename(table.Name);
			List.Add(table);
			table.FillFields("*");
		}

		public void Add(clDBTable table, string fields)
		{
			AddTablename(table.Name);
			List.Add(table);
			table.FillFields(fields);
		}

		public clDBTable Get(int index)
		{
			return (List[index] as clDBTable);
		}

		public string GetFieldWithAlias(string field)
		{
			for (int i = 0; i < Count; i++)
			{
				// An empty string means that table has no match; if no table matches, the field
				// comes back unchanged.
				string curalias = Get(i).GetFieldWithAlias(field);
				if (curalias != "")
					return curalias;
			}
			return field;
		}


		#region functions to update the SQL statement
		public void UpdateClause(string field, string newvalue)
		{
			for (int i = 0; i < Count; i++)
				Get(i).UpdateClause(field, newvalue);
		}

		public void UpdateClause(string field, int newvalue)
		{
			for (int i = 0; i < Count; i++)
				Get(i).UpdateClause(field, newvalue);
		}

		public void WhereClause(string pkfield, string newvalue)
		{
			for (int i = 0; i < Count; i++)
				Get(i).WhereClause(pkfield, newvalue);
		}

		public void WhereClause(string pkfield, int newvalue)
		{
			for (int i = 0; i < Count; i++)
				Get(i).WhereClause(pkfield, newvalue);
		}

		public void Update()
		{
			for (int i = 0; i < Count; i++)
				Get(i).Update();
		}

		public void Delete()
		{
			for (int i = 0; i < Count; i++)
				Get(i).Delete();
		}
		#endregion
	}
}
