namespace LPWebFrontend
{
	using System;

	#region CSVReaderException
	/// <summary>
	/// customer Exception class for errors during import
	/// </summary>
	public class CSVReaderException : ApplicationException
	{
		/// <summary>
		/// Carries only a message text; no inner exception is kept.
		/// </summary>
		public CSVReaderException(String message) : base (message)
		{
		}
	}
	#endregion
}
