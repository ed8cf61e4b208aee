// A small stand-in for the maker's common library (de.renvonex.common.swbase), which can't be had:
// only the members that the web front end calls.
using System;
using System.Security.Cryptography;
using System.Text;

namespace de.renvonex.common.swbase
{
	public class SWUtil
	{
		/// <summary>
		/// True for a yes: "1", "true" (a bit column read as text), "yes", "y", "ja", "j".
		/// </summary>
		public static bool isStrYes(string s)
		{
			return Array.IndexOf(new string[] { "1", "true", "yes", "y", "ja", "j" }, (s ?? "").Trim().ToLower()) != -1;
		}

		/// <summary>
		/// True for a no: "0", "false", "no", "n", "nein".
		/// </summary>
		public static bool isStrNo(string s)
		{
			return Array.IndexOf(new string[] { "0", "false", "no", "n", "nein" }, (s ?? "").Trim().ToLower()) != -1;
		}

		/// <summary>
		/// A ticket for a request to the licence web service: the SHA-1 (hex) of the key and today's UTC date.
		/// </summary>
		public static string getTicket(string key)
		{
			using (SHA1 sha = SHA1.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key + DateTime.UtcNow.ToString("yyyyMMdd")));
				return BitConverter.ToString(hash).Replace("-", "");
			}
		}
	}
}
