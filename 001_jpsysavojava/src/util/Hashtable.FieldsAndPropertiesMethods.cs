/*
 * Declares the state of the Java-style Hashtable, which holds a .NET System.Collections.Hashtable
 * field, and the back-references of its helper classes to it. It also declares stubs of the
 * Properties methods and Properties' decoding of escaped keys and values.
 */
using System;
using System.Text;
using java.io;

namespace jp.sysavo.java.util
{
	public partial class Hashtable
	{
		private System.Collections.Hashtable map;
		private HashProv hash;
		private Comp comp;
		private Set keySetView;
		private Collection valuesView;
		private int modCount;

		/// <summary>
		/// A shallow copy: the clone shares the same map and view objects with the original.
		/// </summary>
		object ICloneable.Clone()
		{
			return MemberwiseClone();
		}

		// Properties' methods; Properties overrides them, a plain table has none.
		public virtual Object setProperty(String key, String value) { throw new global::java.lang.UnsupportedOperationException(); }
		public virtual void load(InputStream inStream) { throw new global::java.lang.UnsupportedOperationException(); }
		public virtual void save(OutputStream @out, String header) { throw new global::java.lang.UnsupportedOperationException(); }
		public virtual void store(OutputStream @out, String header) { throw new global::java.lang.UnsupportedOperationException(); }
		public virtual String getProperty(String key) { throw new global::java.lang.UnsupportedOperationException(); }
		public virtual String getProperty(String key, String defaultValue) { throw new global::java.lang.UnsupportedOperationException(); }
		public virtual Enumeration propertyNames() { throw new global::java.lang.UnsupportedOperationException(); }
		public virtual void list(PrintStream @out) { throw new global::java.lang.UnsupportedOperationException(); }
		public virtual void list(PrintWriter @out) { throw new global::java.lang.UnsupportedOperationException(); }

		partial class HashProv { private Hashtable owner; }
		partial class Comp { private Hashtable owner; }
		partial class KeySet { private Hashtable owner; }
		partial class ValueCollection { private Hashtable owner; }
		partial class Enum
		{
			private Hashtable owner;
			private Iter iter;
		}
		partial class Iter
		{
			private Hashtable owner;
			/// <summary>0 keys, 1 values, 2 entries.</summary>
			private int type;
			private System.Collections.IDictionaryEnumerator enumerator;
			private bool hasNextItem;
			private Object lastRetKey;
			private int expectedModCount;
		}
		partial class Entry
		{
			private Hashtable owner;
			private Object key;
		}
	}

	public partial class Properties
	{
		/// <summary>
		/// Decodes the escapes of a key or value: \uXXXX, \t, \n, \r, \f, and \x for any other x.
		/// </summary>
		private String loadConvert(String s)
		{
			// Capacity s.Length is enough, since each escape only shortens the text.
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// A backslash as the last character has nothing to escape and is kept as it is.
				if (c != '\\' || i + 1 == s.Length)
				{
					sb.Append(c);
					continue;
				}
				// Pre-increment steps past the backslash onto the escaped character.
				c = s[++i];
				if (c == 'u')
				{
					sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16));
					// Together with the loop's i++, this moves past the four digits.
					i += 4;
				}
				else
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'f' ? '\f' : c);
			}
			return sb.ToString();
		}
	}
}
