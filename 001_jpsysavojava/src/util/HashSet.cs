using System;
using java.lang;
using java.io;


namespace jp.sysavo.java.util
{
	/// <summary>
	/// Storage, order and lookups come from the inherited list; contains scans elements one by one
	/// with Equals, and add (which addAll and the copying constructor use) skips an element already
	/// held.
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
			: base()
		{ addAll(c); }
		public HashSet(int initialCapacity,float loadFactor)
			: base(initialCapacity)
		{ }
		public HashSet(int initialCapacity)
			: base(initialCapacity)
		{ }
		public HashSet():
		base() {}
		public override bool @add(object o)
		{
			return !contains(o) && base.@add(o);
		}
		public override bool addAll(Collection c)
		{
			bool modified = false;
			foreach (object o in c.toArray())
				modified |= @add(o);
			return modified;
		}
	}
}
