namespace jp.sysavo.java.util
{
	using RuntimeException = global::java.lang.RuntimeException;
	
	/// <summary> Thrown by methods in the <code>Stack</code> class to
	/// indicate that the stack is empty.
	/// 
	/// </summary>
	/// <seealso cref="Stack">
	/// </seealso>
    public class EmptyStackException : RuntimeException
	{
		/// <summary>
		/// Constructs a new <tt>EmptyStackException</tt> with <tt>null</tt>
		/// as its detail message.
		/// </summary>

        public EmptyStackException() : base()
		{
		}
	}
}
