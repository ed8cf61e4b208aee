namespace LPWebFrontend
{
	using System;
	using System.IO;
	using System.Text;

	#region CSVReader
	/// <summary>
	/// Reads an import file line by line. Each line comes back whole in the first cell; the caller splits it
	/// on its own separator. The encoding is taken from the byte order mark, UTF-8 without one.
	/// </summary>
	public class CSVReader : IDisposable
	{
		private StreamReader reader;

		public CSVReader(string path)
		{
			try
			{
				reader = new StreamReader(path, Encoding.UTF8, true);
			}
			catch (IOException e)
			{
				throw new CSVReaderException("The file " + path + " can't be read: " + e.Message);
			}
		}

		/// <summary>
		/// The next line as a one-cell array, or null at the end of the file.
		/// </summary>
		public string[] GetCSVLine()
		{
			string line = reader.ReadLine();
			return line == null ? null : new string[] { line };
		}

		public void Dispose()
		{
			reader.Close();
		}
	}
	#endregion
}
