namespace jp.sysavo.java.util
{
	/// <summary> This exception may be thrown by methods that have detected concurrent
	/// modification of an object when such modification is not permissible.
	/// <p>
	/// For example, it is not permissible for one thread to modify a Collection
	/// while another thread is iterating over it.  In general, the results of the
	/// iteration are undefined under these circumstances.  Some Iterator
	/// implementations may choose to throw this exception if this behavior is
	/// detected.  Iterators that do this are known as <i>fail-fast</i> iterators,
	/// as they fail quickly and cleanly, rather that risking arbitrary,
	/// non-deterministic behavior at an undetermined time in the future.
	/// 
	/// Note that this exception does not always indicate that an object has
	/// been concurrently modified by a <i>different</i> thread.  If a single
	/// thread issues a sequence of method invocations that violates the
	/// contract of an object, the object may throw this exception.  For
	/// example, if a thread modifies a collection directly while it is
	/// iterating over the collection with a fail-fast iterator, the iterator
	/// will throw this exception.
	/// 
	/// </summary>
    public class ConcurrentModificationException : global::java.lang.RuntimeException
    {
        /// <summary>
        /// Constructs a new exception with <tt>null</tt> as its detail message.
        /// </summary>
        public ConcurrentModificationException() : base()
		{
		}
        /// <summary>
        /// Constructs a new exception with the specified detail message.
        /// </summary>
		/// <param name="message">the detail message</param>
        public ConcurrentModificationException(System.String message) : base(message)
		{
		}
    }
}
