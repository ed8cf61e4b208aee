/*
 * Splits text at every occurrence of a delimiter, ignoring case, and uses that to read the table
 * names from the FROM clause of a SELECT statement. SplitSQL returns those tables as a clDBTables,
 * passing the static sConnectionString on before any table is added. SelectedCellStyle styles a
 * grid cell when the page is drawn.
 */
using System;
using System.Collections;

namespace WelnoRio
{
	/// <summary>
	/// Summary description for clGlobalFunctions.
	/// </summary>
	internal class clGlobalFunctions
	{
		public static ArrayList Split(string basestring, string delimeter)
		{
			ArrayList arr = new ArrayList();

			string curstring = basestring;
			bool partFound;
			do
			{
				partFound = false;
				string before = "";
				if (curstring.ToLower().IndexOf(delimeter.ToLower()) != -1)
				{
					before    = curstring.Substring(0, curstring.ToLower().IndexOf(delimeter.ToLower()));
					curstring = curstring.Substring(curstring.ToLower().IndexOf(delimeter.ToLower()) + delimeter.Length);
				}
				else if (curstring != "")
					arr.Add(curstring.Trim());
				// Tracing "a JOIN b join c" with " join " gives a, b, c; the last piece is added
				// in the branch above, once no delimiter is left.
				if (before != "")
				{
					arr.Add(before.Trim());
					partFound = true;
				}

			} while (partFound);

			return arr;
		}

		/// <summary>
		/// Gives a column's cell the column's selected style when the page is drawn, if its record is
		/// then the selected one; the cells of the other records keep the column's item style.
		/// </summary>
		public static void SelectedCellStyle(System.Web.UI.WebControls.TableCell cell, System.Web.UI.WebControls.Style style)
		{
			// The check waits until PreRender, because a row's item type may become SelectedItem
			// after its cells are created.
			cell.PreRender += delegate(object sender, EventArgs e)
			{
				if ((cell.Parent as System.Web.UI.WebControls.DataGridItem).ItemType == System.Web.UI.WebControls.ListItemType.SelectedItem)
					cell.ApplyStyle(style);
			};
		}

		public static string sConnectionString;
		public static clDBTables SplitSQL(string sqlstatement)
		{
			clDBTables arr = new clDBTables();
			// line breaks and tabs in the statement count as blanks
			sqlstatement = System.Text.RegularExpressions.Regex.Replace(sqlstatement, @"\s+", " ");
			
			// Adding 5 skips past "from ". Cutting ORDER BY and GROUP BY below only removes text
			// after the FROM clause, so this position stays valid.
			int i = sqlstatement.ToLower().IndexOf("from ")+5;
			string fromclause = "";

			if (sConnectionString != "")
				arr.ConnectionString = sConnectionString;
			
			// laatste stuk van SQL string verwijderen
			if (sqlstatement.ToLower().IndexOf(" order") != -1)
				sqlstatement = sqlstatement.Substring(0, sqlstatement.ToLower().IndexOf(" order"));
			if (sqlstatement.ToLower().IndexOf(" group") != -1)
				sqlstatement = sqlstatement.Substring(0, sqlstatement.ToLower().IndexOf(" group"));
			
			if (sqlstatement.Substring(0,6).ToLower() == "select")
			{
				// The FROM clause runs up to " where", or else to the end: "select * from a, b
				// where x=1" gives "a, b".
				if (sqlstatement.ToLower().IndexOf(" where") != -1)
					fromclause = sqlstatement.Substring(i, sqlstatement.ToLower().IndexOf(" where")-i);
				else
					fromclause = sqlstatement.Substring(i, sqlstatement.Length-i);

				if (fromclause.ToLower().IndexOf("join") != -1)
				{
					ArrayList arrTables = clGlobalFunctions.Split(fromclause, " join ");
					
					for (int j = 0;j < arrTables.Count;j++)
					{
						string curstr = arrTables[j].ToString().Trim();
						
						// replace left, right, left outer, right outer, inner
						curstr = curstr.ToLower().Replace(" left outer", "");
						curstr = curstr.ToLower().Replace(" right outer", "");
						curstr = curstr.ToLower().Replace(" left", "");
						curstr = curstr.ToLower().Replace(" right", "");
						curstr = curstr.ToLower().Replace(" inner", "");
						curstr = curstr.Trim();

						if (curstr.ToLower().IndexOf(" on ") != -1)
						{
							// Only the part before " on " names the table; the join condition is
							// discarded.
							ArrayList tableAndCondition = clGlobalFunctions.Split(curstr, " on ");
							arr.Add(new clDBTable(tableAndCondition[0].ToString()));
						}
						else
							arr.Add(new clDBTable(curstr));
					}
				}
				else if (fromclause.IndexOf(",") != -1)
				{
					// Each comma-separated part is passed to clDBTable as it is, spaces included.
					for (int j = 0;j < fromclause.Split(',').Length;j++)
						arr.Add(new clDBTable(fromclause.Split(',')[j]));
				}
				else
					arr.Add(new clDBTable(fromclause));
				
			}
			return arr;
		}
		
	}
}
