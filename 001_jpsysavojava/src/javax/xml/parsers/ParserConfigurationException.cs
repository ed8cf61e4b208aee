using System;
namespace javax.xml.parsers
{
	
	/// <summary>
	/// A checked exception carrying an optional message, with no extra state.
	/// </summary>
	public class ParserConfigurationException : java.lang.Exception
	{
		/// <summary> Create a new <code>ParserConfigurationException</code> with no
		/// detail message.
		/// 
		/// </summary>
		public ParserConfigurationException()
		{
		}
		

		/// <summary> Create a new <code>ParserConfigurationException</code> with the
		/// String specified as an error message.
		/// 
		/// </summary>
		/// <param name="msg">The error message for the exception.
		/// </param>
        public ParserConfigurationException(System.String msg) : base(msg)
		{
		}
	}
}
