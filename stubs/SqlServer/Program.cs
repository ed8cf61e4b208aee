// Stand-in for SQL Server for this project: a small TDS 7.4 server on 127.0.0.1 that answers
// System.Data.SqlClient (login, SQL batches, sp_executesql calls with typed parameters,
// transactions) and runs the statements on SQLite, translating the few T-SQL forms the project
// sends. A new database file is made from the schema file.
// Start: dotnet SqlServer.dll <port> <database-file> <schema.sql>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

static class Program
{
	public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };	// Latin1_General_CI_AS
	public static readonly DateTime Epoch = new DateTime(1900, 1, 1);
	public const string DateForm = "yyyy-MM-dd HH:mm:ss";		// how dates are stored: SQL Server's style 120
	static SqliteConnection db;
	public static readonly object DbLock = new object();		// one request at a time; a transaction holds it to its end

	static int Main(string[] args)
	{
		bool create = !File.Exists(args[1]);
		db = new SqliteConnection("Data Source=" + args[1] + ";Pooling=False");
		db.Open();
		if (create)
			try
			{
				string ddl = Regex.Replace(Translate(File.ReadAllText(args[2])), @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER", RegexOptions.IgnoreCase);
				// An int column takes integers only, as SQL Server refuses to convert other text; a bit column also takes
				// the strings TRUE and FALSE (any case), which the triggers below turn into 1 and 0, as SQL Server does.
				ddl = Regex.Replace(ddl, @"^(\s*)(\w+)(\s+int\b[^,\r\n]*)", "$1$2$3 CHECK (typeof($2) IN ('integer', 'null'))", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				ddl = Regex.Replace(ddl, @"^(\s*)(\w+)(\s+bit\b[^,\r\n]*)", "$1$2$3 CHECK (typeof($2) IN ('integer', 'null') OR lower($2) IN ('true', 'false'))", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				// Text compares without regard to case, as with SQL Server's default collation.
				Exec(Regex.Replace(ddl, @"\b(n?varchar\s*\(\s*\d+\s*\)|ntext)", "$1 COLLATE NOCASE", RegexOptions.IgnoreCase));
				List<string> bits = new List<string>();
				using (SqliteCommand cmd = new SqliteCommand("SELECT t.name, c.name FROM sqlite_master t, pragma_table_info(t.name) c WHERE t.type = 'table' AND lower(c.type) = 'bit'", db))
				using (SqliteDataReader r = cmd.ExecuteReader())
					while (r.Read())
						foreach (string e in new[] { "INSERT", "UPDATE" })
							bits.Add(string.Format("CREATE TRIGGER {0}_{1}_{2} AFTER {2} ON {0} WHEN typeof(NEW.{1}) = 'text' BEGIN UPDATE {0} SET {1} = lower({1}) = 'true' WHERE rowid = NEW.rowid; END", r.GetString(0), r.GetString(1), e));
				bits.ForEach(Exec);
			}
			catch (Exception e)
			{
				db.Close();
				File.Delete(args[1]);
				Console.Error.WriteLine(args[2] + ": " + e.Message);
				return 1;
			}
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + args[0] + " with " + args[1]);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => new Connection().Serve(client)) { IsBackground = true }.Start();
		}
	}

	public static void Exec(string sql)
	{
		using (SqliteCommand cmd = new SqliteCommand(sql, db))
			cmd.ExecuteNonQuery();
	}

	// T-SQL forms the project sends, outside string literals: N'…', getdate(), CONVERT(varchar, x, 120).
	public static string Translate(string sql)
	{
		StringBuilder sb = new StringBuilder();
		foreach (Match m in Regex.Matches(sql, @"'(?:[^']|'')*'?|[^']+"))
		{
			string t = m.Value;
			if (t[0] != '\'')
			{
				if (m.Index + m.Length < sql.Length)
					t = Regex.Replace(t, @"(?<![\w@#$])[Nn]$", "");
				t = Regex.Replace(t, @"\bgetdate\s*\(\s*\)", "strftime('%Y-%m-%d %H:%M:%S','now','localtime')", RegexOptions.IgnoreCase);
				t = Regex.Replace(t, @"\bCONVERT\s*\(\s*n?varchar\s*(?:\(\s*\d+\s*\))?\s*,\s*([^,()]+?)\s*,\s*120\s*\)", "substr($1,1,19)", RegexOptions.IgnoreCase);
			}
			sb.Append(t);
		}
		return sb.ToString();
	}

	// Runs a batch; every statement with columns gives a result set, typed by the declared column
	// type, or for an expression by its values.
	public static void Run(Tds o, string sql, Dictionary<string, object> ps)
	{
		using (SqliteCommand cmd = new SqliteCommand(Translate(sql), db))
		{
			foreach (KeyValuePair<string, object> p in ps)
				cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				do
				{
					if (r.FieldCount == 0)
						continue;
					string[] names = new string[r.FieldCount];
					string[] types = new string[r.FieldCount];
					for (int i = 0; i < names.Length; i++)
					{
						// SQL Server gives an expression without AS no name.
						names[i] = Regex.IsMatch(r.GetName(i), @"^[A-Za-z_][A-Za-z0-9_]*$") ? r.GetName(i) : "";
						types[i] = r.GetDataTypeName(i).ToLowerInvariant();
					}
					List<object[]> rows = new List<object[]>();
					while (r.Read())
					{
						object[] row = new object[names.Length];
						r.GetValues(row);
						rows.Add(row);
					}
					char[] kinds = new char[names.Length];
					for (int i = 0; i < kinds.Length; i++)
					{
						string t = types[i];
						// No declared type and a NULL first value: the first value that is not NULL decides.
						if (t == "blob")
							foreach (object[] row in rows)
								if (!(row[i] is DBNull))
								{
									t = row[i] is long ? "int" : row[i] is double ? "float" : "text";
									break;
								}
						kinds[i] = t.Contains("int") ? 'i' : t == "bit" ? 'b' : t.Contains("date") ? 'd'
							: Regex.IsMatch(t, "real|floa|doub|dec|num|money") ? 'f' : 's';
					}
					o.Result(names, kinds, rows);
					o.Done(0x11, 0xC1, rows.Count);
				} while (r.NextResult());
				o.Done(r.RecordsAffected >= 0 ? 0x10 : 0, 0xC5, Math.Max(0, r.RecordsAffected));
			}
		}
	}
}

// One client connection: reads the client's messages and answers each one.
class Connection
{
	bool inTran;
	long tran;
	static long lastTran;

	public void Serve(TcpClient client)
	{
		using (client)
			try
			{
				NetworkStream s = client.GetStream();
				byte[] msg;
				int type, status;
				while ((msg = Read(s, out type, out status)) != null)
				{
					Tds o = new Tds();
					if (type == 0x12)
						o.PreLogin();
					else if (type == 0x10)
						o.LoginAck();
					else if (type == 0x06)
						o.Done(0x20, 0, 0);	// attention: the request is over
					else
						lock (Program.DbLock)
						{
							// A pooled connection comes back with the reset bit: drop what it left open.
							if ((status & 0x08) != 0 && inTran)
								EndTran("ROLLBACK");
							Request(o, type, msg);
						}
					o.Send(s);
				}
			}
			catch (IOException) { }
			finally
			{
				if (inTran)
					lock (Program.DbLock)
						EndTran("ROLLBACK");
			}
	}

	static byte[] Read(Stream s, out int type, out int status)
	{
		MemoryStream m = new MemoryStream();
		byte[] h = new byte[8];
		type = status = -1;
		do
		{
			if (!ReadFull(s, h))
				return null;
			if (type == -1)
			{
				type = h[0];
				status = h[1];
			}
			byte[] body = new byte[(h[2] << 8 | h[3]) - 8];
			if (!ReadFull(s, body))
				return null;
			m.Write(body, 0, body.Length);
		} while ((h[1] & 0x01) == 0);
		return m.ToArray();
	}

	static bool ReadFull(Stream s, byte[] b)
	{
		for (int n = 0, r; n < b.Length; n += r)
			if ((r = s.Read(b, n, b.Length - n)) == 0)
				return false;
		return true;
	}

	void Request(Tds o, int type, byte[] msg)
	{
		Reader r = new Reader(msg, BitConverter.ToInt32(msg, 0));	// after ALL_HEADERS
		try
		{
			if (type == 0x01)
				Program.Run(o, r.Chars((msg.Length - r.P) / 2), new Dictionary<string, object>());
			else if (type == 0x03)
				Rpc(o, r);
			else if (type == 0x0E)
			{
				int req = r.U16();
				if (req == 5)
				{
					Program.Exec("BEGIN");
					Monitor.Enter(Program.DbLock);
					inTran = true;
					tran = Interlocked.Increment(ref lastTran);
					o.EnvTran(8, tran);
				}
				else if (req == 7 || req == 8)
				{
					EndTran(req == 7 ? "COMMIT" : "ROLLBACK");
					o.EnvTran(req == 7 ? 9 : 10, tran);
				}
				else
					throw new NotSupportedException("transaction request " + req);
				o.Done(0, 0, 0);
			}
			else
				throw new NotSupportedException("TDS message type " + type);
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e.Message);
			o.Reset();
			o.Error(e.Message);
		}
	}

	void EndTran(string sql)
	{
		Program.Exec(sql);
		if (inTran)
			Monitor.Exit(Program.DbLock);
		inTran = false;
	}

	// sp_executesql: the statement, the parameter declarations, then the typed parameters.
	static void Rpc(Tds o, Reader r)
	{
		int n = r.U16();
		if (n == 0xFFFF ? r.U16() != 10 : r.Chars(n).ToLowerInvariant() != "sp_executesql")
			throw new NotSupportedException("only sp_executesql calls are served");
		r.U16();	// option flags
		string sql = null;
		Dictionary<string, object> ps = new Dictionary<string, object>();
		for (int i = 0; r.P < r.M.Length; i++)
		{
			string name = r.Chars(r.U8());
			r.U8();	// status flags
			object v = r.Value();
			if (i == 0)
				sql = (string)v;
			else if (i > 1)
				ps[name] = v;
		}
		Program.Run(o, sql, ps);
	}
}

// Reads the parts of a client message.
class Reader
{
	public readonly byte[] M;
	public int P;

	public Reader(byte[] m, int p)
	{
		M = m;
		P = p;
	}

	public int U8() { return M[P++]; }
	public int U16() { P += 2; return BitConverter.ToUInt16(M, P - 2); }

	public string Chars(int n)
	{
		P += 2 * n;
		return Encoding.Unicode.GetString(M, P - 2 * n, 2 * n);
	}

	// A parameter's TYPE_INFO and value, as the value SQLite stores.
	public object Value()
	{
		int t = U8();
		if (t == 0xE7 || t == 0xEF)		// NVARCHAR, NCHAR
		{
			int max = U16();
			P += 5;		// collation
			if (max != 0xFFFF)
			{
				int len = U16();
				return len == 0xFFFF ? null : Chars(len / 2);
			}
			if (BitConverter.ToUInt64(M, P) == ulong.MaxValue)		// nvarchar(max): chunks
			{
				P += 8;
				return null;
			}
			MemoryStream b = new MemoryStream();
			for (P += 8; BitConverter.ToInt32(M, P) != 0; P += BitConverter.ToInt32(M, P - 4))
			{
				P += 4;
				b.Write(M, P, BitConverter.ToInt32(M, P - 4));
			}
			P += 4;
			return Encoding.Unicode.GetString(b.ToArray());
		}
		if (t != 0x26 && t != 0x68 && t != 0x6D && t != 0x6F)	// INTN, BITN, FLTN, DATETIMN
			throw new NotSupportedException("parameter type 0x" + t.ToString("X2"));
		U8();		// maximal length
		int n = U8();
		P += n;
		int at = P - n;
		if (n == 0)
			return null;
		if (t == 0x6D)
			return n == 4 ? BitConverter.ToSingle(M, at) : BitConverter.ToDouble(M, at);
		if (t == 0x6F)
			return Program.Epoch.AddDays(BitConverter.ToInt32(M, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(M, at + 4) / 0.3))
				.ToString(Program.DateForm, CultureInfo.InvariantCulture);
		return n == 1 ? M[at] : n == 2 ? BitConverter.ToInt16(M, at) : n == 4 ? BitConverter.ToInt32(M, at) : BitConverter.ToInt64(M, at);
	}
}

// Writes the server's tokens, then sends them in packets.
class Tds
{
	readonly MemoryStream m = new MemoryStream();
	readonly BinaryWriter w;

	public Tds() { w = new BinaryWriter(m); }

	public void Reset() { m.SetLength(0); }

	void B(params int[] bytes)
	{
		foreach (int b in bytes)
			w.Write((byte)b);
	}

	void BVarChar(string s)
	{
		B(s.Length);
		w.Write(Encoding.Unicode.GetBytes(s));
	}

	// VERSION, ENCRYPTION = not supported (so no TLS at all), INSTOPT, THREADID, MARS off.
	public void PreLogin() { B(0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0); }

	// LOGINACK for TDS 7.4, the default collation (the client needs it), DONE.
	public void LoginAck()
	{
		string name = "SQL Server stand-in";
		B(0xAD);
		w.Write((ushort)(10 + 2 * name.Length));
		B(1, 0x74, 0, 0, 4);
		BVarChar(name);
		B(15, 0, 0x07, 0xD0);
		B(0xE3);
		w.Write((ushort)8);
		B(7, 5);
		w.Write(Program.Collation);
		B(0);
		Done(0, 0, 0);
	}

	public void Done(int status, int cmd, long count)
	{
		B(0xFD);
		w.Write((ushort)status);
		w.Write((ushort)cmd);
		w.Write(count);
	}

	// ENVCHANGE 8 (begin: the new descriptor), 9 (commit) or 10 (rollback: the old one).
	public void EnvTran(int type, long id)
	{
		B(0xE3);
		w.Write((ushort)11);
		B(type, type == 8 ? 8 : 0);
		if (type == 8)
			w.Write(id);
		B(type == 8 ? 0 : 8);
		if (type != 8)
			w.Write(id);
	}

	public void Error(string msg)
	{
		if (msg.Length > 4000)
			msg = msg.Substring(0, 4000);
		B(0xAA);
		w.Write((ushort)(14 + 2 * msg.Length));
		w.Write(50000);
		B(1, 16);
		w.Write((ushort)msg.Length);
		w.Write(Encoding.Unicode.GetBytes(msg));
		B(0, 0);	// server and procedure name
		w.Write(1);	// line
		Done(0x02, 0, 0);
	}

	// COLMETADATA and ROWs: int (INTN 4), bit (BITN), datetime (DATETIMN 8), float (FLTN 8) and
	// nvarchar(max); every column nullable.
	public void Result(string[] names, char[] kinds, List<object[]> rows)
	{
		B(0x81);
		w.Write((ushort)names.Length);
		for (int i = 0; i < names.Length; i++)
		{
			w.Write(0);
			w.Write((ushort)0x0009);
			if (kinds[i] == 's')
			{
				B(0xE7, 0xFF, 0xFF);
				w.Write(Program.Collation);
			}
			else
				B(kinds[i] == 'i' ? 0x26 : kinds[i] == 'b' ? 0x68 : kinds[i] == 'd' ? 0x6F : 0x6D, kinds[i] == 'i' ? 4 : kinds[i] == 'b' ? 1 : 8);
			BVarChar(names[i]);
		}
		CultureInfo inv = CultureInfo.InvariantCulture;
		foreach (object[] row in rows)
		{
			B(0xD1);
			for (int i = 0; i < row.Length; i++)
			{
				object v = row[i];
				if (v is DBNull)
				{
					if (kinds[i] == 's')
						w.Write(ulong.MaxValue);
					else
						B(0);
				}
				else if (kinds[i] == 'i')
				{
					B(4);
					w.Write(Convert.ToInt32(v, inv));
				}
				else if (kinds[i] == 'b')
					B(1, (v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToDouble(v, inv) != 0) ? 1 : 0);
				else if (kinds[i] == 'd')
				{
					DateTime d = DateTime.Parse(Convert.ToString(v, inv), inv);
					B(8);
					w.Write((d.Date - Program.Epoch).Days);
					w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
				}
				else if (kinds[i] == 'f')
				{
					B(8);
					w.Write(Convert.ToDouble(v, inv));
				}
				else
				{
					byte[] b = Encoding.Unicode.GetBytes(Convert.ToString(v, inv));
					w.Write((ulong)b.Length);
					if (b.Length > 0)
					{
						w.Write(b.Length);
						w.Write(b);
					}
					w.Write(0);
				}
			}
		}
	}

	// Packets of 4096 bytes at most, the client's size before any packet-size change.
	public void Send(Stream s)
	{
		byte[] data = m.ToArray();
		int off = 0, id = 1;
		do
		{
			int n = Math.Min(4088, data.Length - off);
			byte[] p = new byte[8 + n];
			p[0] = 0x04;
			p[1] = (byte)(off + n == data.Length ? 1 : 0);
			p[2] = (byte)((8 + n) >> 8);
			p[3] = (byte)(8 + n);
			p[6] = (byte)id++;
			Array.Copy(data, off, p, 8, n);
			s.Write(p, 0, p.Length);
			off += n;
		} while (off < data.Length);
	}
}
