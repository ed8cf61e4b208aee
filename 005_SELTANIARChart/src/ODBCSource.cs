using System;
using System.Data.Odbc;

namespace SELTANIA.RChart
{
  /// <summary>
  /// This object connects to a database using ODBC and runs the specified query
  /// 
  /// </summary>
	public class ODBCSource
	{
		/// <summary>
		/// Null until open() succeeds; close() and executeQuery() rely on open() having been called
		/// first.
		/// </summary>
		OdbcConnection conn=null;

		/// <summary>
		/// Values bound in order to the ? markers of the next queries; null binds none.
		/// </summary>
		public object[] parameters=null;
		
		public ODBCSource()
		{	}
		
		/// <summary>
		/// Opens the ODBC connection
		/// </summary>
		public bool open(string odbcString){ 
			try{
				conn=new OdbcConnection(odbcString);
				conn.Open();
				return true;
			}catch(Exception e){
				Console.WriteLine(e.Message);
				return false;
			}
		}
		
		/// <summary>
		/// closes the ODBC connection
		/// </summary>
		public bool close(){ 
			try{
				conn.Close();
				return true;
			}catch(Exception e){
				Console.WriteLine(e.Message);
				return false;
			}
		}
		/// <summary>
		/// executes the query
		/// Returns the values separated by "|"
		/// only one column query is suported
		/// </summary>
		public string executeQuery(string query){
			string results="";
			try{
				OdbcCommand cmd = new OdbcCommand(query,conn);
				if (parameters!=null)
					foreach (object v in parameters) cmd.Parameters.Add(new OdbcParameter("",v));
				
				// CloseConnection closes conn when the reader is closed, so a second query needs
				// open() again.
				OdbcDataReader dr=cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
				
				string s="";
				int cols=0;
				while(dr.Read()){
					// The separator goes before every row except the first, so one row gives no
					// "|" and no rows give "".
					if (cols>0) results+="|";
					if (dr.IsDBNull(0))
						s="";
					else{
						Object o=dr.GetValue(0);
						s=o.ToString();
					}
					results+=s;
					cols++;
				}
				
				dr.Close();
			}catch(Exception e){
				Console.WriteLine(e.Message);
				// Any failure returns "", the same as an empty result set.
				return "";
			}
			return results;
		}
	}
}
