using System;
using java.lang;
using java.io;


namespace jp.sysavo.java.util
{
	/// <summary>
	/// Storage, order and lookups come from the inherited list; contains scans elements one by one
	/// with Equals.
	/// </summary>
	public class HashSet : ArrayList,Set,System.ICloneable, global::java.io.Serializable
	{
		/// <summary>
		/// HashSet Constructor
		/// gcj's implementation defines initialCapacity as follow.
		/// <code>
		/// initialCapacity = Math.min(c.size()*110L/100L, Integer.MAX_VALUE);
		/// </code>
		/// </summary>
		/// <param name="c">
		///   all elements of this collection copied into this instance.
		/// </param>
		/// <exception>
		///   NullPointerException: collection c is null.
		/// </exception>
		public HashSet(Collection c)
			: base(c)
		{ }
		public HashSet(int initialCapacity,float loadFactor)
			: base(initialCapacity)
		{ }
		public HashSet(int initialCapacity)
			: base(initialCapacity)
		{ }
		public HashSet():
		base() {}
	}
}
