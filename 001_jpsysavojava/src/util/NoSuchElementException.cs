namespace jp.sysavo.java.util
{
	using RuntimeException = global::java.lang.RuntimeException;
	
	/// <summary> Thrown by the nextElement method of an Enumeration to indicate that
	/// there are no more elements in the enumeration.
	/// 
	/// </summary>
	/// <seealso cref="Enumeration#nextElement()">
	/// </seealso>
    public class NoSuchElementException : RuntimeException
	{
		/// <summary>
		/// Constructs a <code>NoSuchElementException</code> with <tt>null</tt>
		/// as its error message string.
		/// </summary>
        public NoSuchElementException() : base()
		{
		}
		
        /// <summary>
        /// Constructs a <code>NoSuchElementException</code>, saving a reference
		/// to the error message string <code>s</code> for later retrieval by the
		/// <code>getMessage</code> method.
        /// </summary>
		/// <param name="s">the detail message</param>
        public NoSuchElementException(System.String s) : base(s)
		{
		}
	}
}
