using System;
using java.io;
using com.ms.vjsharp.lang;

namespace jp.sysavo.java.util
{
	//
	// Summary:
	//     This class implements a hash table, which maps keys to values. Any non-null
	//     object may be used as a key.
	[com.ms.vjsharp.cor.JavaInterfacesAttribute("3;jp/sysavo/java/util/Map;java/lang/Cloneable;java/io/Serializable;")]
	public partial class Hashtable : Dictionary, Map, System.ICloneable, global::java.io.Serializable
	{
		[com.ms.vjsharp.cor.JavaInterfaces("1;System/Collections/IHashCodeProvider;")]
		[com.ms.vjsharp.cor.JavaFlags(32)]
		[com.ms.vjsharp.cor.InnerAttribute()]
		public partial class HashProv : System.Collections.IHashCodeProvider
		{

			public virtual int GetHashCode(Object obj)
			{
				// String keys are hashed with StringImpl.hashCode instead of
				// System.String.GetHashCode. Every other object uses its own GetHashCode. obj must
				// not be null, which the null-key checks in containsKey, get and put enforce.
				return (obj is System.String) ? StringImpl.hashCode((System.String)obj) :
					obj.GetHashCode();
			}
			[com.ms.vjsharp.cor.JavaFlags(0)]
			public HashProv(Hashtable owner)
			{
				this.owner = owner;
				ObjectImpl.getClass(owner);
			}
			[com.ms.vjsharp.cor.JavaFlags(32772)]
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			[com.ms.vjsharp.cor.JavaFlags(32769)]
			public override String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		} //HashProv


		[com.ms.vjsharp.cor.JavaFlags(32)]
		[com.ms.vjsharp.cor.JavaInterfacesAttribute("1;System/Collections/IComparer;")]
		[com.ms.vjsharp.cor.InnerAttribute()]
		public partial class Comp : System.Collections.IComparer
		{

			public virtual int Compare(Object x, Object y)
			{
				// System.Collections.Hashtable only tests whether the comparer returns zero, so
				// this comparer only has to say whether two keys are equal, not how they order.
				return (x.Equals(y)) ? 0 : -1;
			}
			[com.ms.vjsharp.cor.JavaFlags(0)]
			public Comp(Hashtable owner)
			{
				this.owner = owner;
				ObjectImpl.getClass(owner);
			}
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(32772)]
			public virtual Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			[com.ms.vjsharp.cor.JavaFlags(32769)]
			public override String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		} // Comp


		[com.ms.vjsharp.cor.JavaInterfacesAttribute("1;jp/sysavo/java/util/Set;")]
		[com.ms.vjsharp.cor.JavaFlags(34)]
		[com.ms.vjsharp.cor.InnerAttribute()]
		private partial class KeySet : Set
		{

			public virtual Iterator iterator()
			{
				return new Hashtable.Iter(this.owner, 0);
			}
			public virtual int size()
			{
				return this.owner.size();
			}
			public virtual Boolean contains(Object o)
			{
				return this.owner.containsKey(o);
			}
			public virtual Boolean remove(Object o)
			{
				return this.owner.remove(o) != null;
			}
			public virtual void clear()
			{
				this.owner.clear();
			}
			public virtual Boolean add(Object o)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			public virtual Boolean addAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			public virtual Boolean containsAll(Collection c)
			{
				Iterator localIterator = c.iterator();
				while (localIterator.hasNext())
				{
					if (!contains(localIterator.next()))
						return false;
				}
				return true;
			}
			public virtual Boolean isEmpty()
			{
				return size() == 0;
			}
			public virtual Boolean removeAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			public virtual Boolean retainAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			public virtual Object[] toArray()
			{
				int i = size();
				if (i < 0)
					throw new global::java.lang.NegativeArraySizeException();
				Object[] arrayOfObject = new Object[i];
				int j = 0;
				Iterator localIterator = iterator();
				while (localIterator.hasNext())
					arrayOfObject[j++] = localIterator.next();
				return arrayOfObject;
			}
			public virtual Object[] toArray(Object[] a)
			{
				int i = size();
				if (a.Length < i)
					a = (Object[])global::java.lang.reflect.Array.newInstance(ObjectImpl.getClass(a).getComponentType(), i);
				Iterator localIterator = iterator();
				for (int j = 0; j < i; j++)
					a[j] = localIterator.next();
				if (a.Length > i)
					a[i] = null;
				return a;
			}
			[com.ms.vjsharp.cor.JavaFlags(2)]
			public KeySet(Hashtable owner)
			{
				this.owner = owner;
				ObjectImpl.getClass(owner);
			}
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(32772)]
			public virtual Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			[com.ms.vjsharp.cor.JavaFlags(32769)]
			public override String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		} // KeySet

		[com.ms.vjsharp.cor.JavaInterfacesAttribute("1;jp/sysavo/java/util/Collection;")]
		[com.ms.vjsharp.cor.InnerAttribute()]
		[com.ms.vjsharp.cor.JavaFlags(34)]
		private partial class ValueCollection : Collection
		{

			public virtual Iterator iterator()
			{
				return new Hashtable.Iter(this.owner, 1);
			}
			public virtual int size()
			{
				return this.owner.size();
			}
			public virtual Boolean contains(Object o)
			{
				return this.owner.containsValue(o);
			}
			public virtual Boolean remove(Object o)
			{
				// The first entry whose value equals o goes.
				foreach (System.Collections.DictionaryEntry e in this.owner.map)
					if (Object.Equals(o, e.Value))
						return this.owner.remove(e.Key) != null;
				return false;
			}
			public virtual void clear()
			{
				this.owner.clear();
			}
			public virtual Boolean add(Object o)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			public virtual Boolean addAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			public virtual Boolean containsAll(Collection c)
			{
				Iterator localIterator = c.iterator();
				while (localIterator.hasNext())
				{
					if (!contains(localIterator.next()))
						return false;
				}
				return true;
			}
			public virtual Boolean isEmpty()
			{
				return size() == 0;
			}
			public virtual Boolean removeAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			public virtual Boolean retainAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			public virtual Object[] toArray()
			{
				int i = size();
				if (i < 0)
					throw new global::java.lang.NegativeArraySizeException();
				Object[] arrayOfObject = new Object[i];
				int j = 0;
				Iterator localIterator = iterator();
				while (localIterator.hasNext())
					arrayOfObject[j++] = localIterator.next();
				return arrayOfObject;
			}

			[System.Runtime.CompilerServices.MethodImpl(
				System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			public virtual Object[] toArray(Object[] a)
			{
				int i = size();
				if (a.Length < i)
					a = (Object[])global::java.lang.reflect.Array.newInstance(ObjectImpl.getClass(a).getComponentType(), i);
				Iterator localIterator = iterator();
				for (int j = 0; j < i; j++)
					a[j] = localIterator.next();
				if (a.Length > i)
					a[i] = null;
				return a;
			}
			[com.ms.vjsharp.cor.JavaFlags(2)]
			public ValueCollection(Hashtable owner)
			{
				this.owner = owner;
				ObjectImpl.getClass(owner);
			}
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(32772)]
			public virtual Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			[com.ms.vjsharp.cor.JavaFlags(32769)]
			public override String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		} // ValueCollection


		[com.ms.vjsharp.cor.JavaFlags(32)]
		[com.ms.vjsharp.cor.JavaInterfacesAttribute("1;jp/sysavo/java/util/Enumeration;")]
		[com.ms.vjsharp.cor.InnerAttribute()]
		public partial class Enum : Enumeration
		{

			[com.ms.vjsharp.cor.JavaFlags(0)]
			public Enum(Hashtable owner, Int32 type)
			{
				this.owner = owner;
				ObjectImpl.getClass(owner);
				this.iter = new Hashtable.Iter(owner, type);
			}
			public virtual Boolean hasMoreElements()
			{
				return iter.hasNext();
			}
			public virtual Object nextElement()
			{
				return iter.next();
			}
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(32772)]
			public virtual Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			[com.ms.vjsharp.cor.JavaFlags(32769)]
			public override String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		} // Enum


		[com.ms.vjsharp.cor.JavaFlags(34)]
		[com.ms.vjsharp.cor.InnerAttribute()]
		[com.ms.vjsharp.cor.JavaInterfacesAttribute("1;jp/sysavo/java/util/Iterator;")]
		private partial class Iter : Iterator
		{

			[com.ms.vjsharp.cor.JavaFlags(0)]
			public Iter(Hashtable owner, Int32 type)
			{
				this.owner = owner;
				ObjectImpl.getClass(owner);
				initFields();
				this.type = type;
				// The iterator walks a copy of the backing .NET table, so replacing a value leaves it
				// valid; a new or removed key shows through modCount (checkForComodification).
				this.enumerator = ((System.Collections.Hashtable)owner.map.Clone()).GetEnumerator();
				// The enumerator is advanced once up front, so hasNextItem always says whether
				// enumerator.Entry holds an element that next has not yet returned.
				this.hasNextItem = enumerator.MoveNext();
			}
			public virtual Boolean hasNext()
			{
				checkForComodification();
				return this.hasNextItem;
			}
			public virtual Object next()
			{
				checkForComodification();
				if (!this.hasNextItem)
					throw new NoSuchElementException();
				try
				{
					// The current entry must be read before MoveNext, because after advancing,
					// Entry refers to the following element, or is invalid once the end is
					// reached.
					System.Collections.DictionaryEntry entry = enumerator.Entry;
					lastRetKey = entry.Key;
					this.hasNextItem = enumerator.MoveNext();

					// Type codes are 0 for keys, 1 for values and 2 for entries. keys(),
					// elements(), KeySet, ValueCollection and propertyNames pass these same
					// numbers.
					switch (this.type)
					{
						case 0: return this.lastRetKey;
						case 1: return entry.Value;
						case 2: return new Hashtable.Entry(this.owner, this.lastRetKey);
					}
					System.Diagnostics.Debug.Assert(false);
					return null;
				} 
				catch (System.InvalidOperationException)
				{
					// Rethrown as the Java-style exception callers expect.
					throw new ConcurrentModificationException();
				}
			}
			[System.Runtime.CompilerServices.MethodImpl(
				System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			public virtual void remove()
			{
				// Only an entry iterator (type 2) supports removal. Key and value iterators reject
				// it.
				if (this.type != 2)
					throw new global::java.lang.UnsupportedOperationException();
				if (lastRetKey == null)
					throw new global::java.lang.IllegalStateException("Hashtable Enumerator");
				checkForComodification();
				try
				{
					Object o = lastRetKey;
					// The key is cleared before removing, so a second remove without an
					// intervening next throws IllegalStateException.
					lastRetKey = null;
					// This removes through the backing table rather than Hashtable.remove, so
					// modCount is not incremented. As a result, this iterator's own removal does
					// not trip checkForComodification.
					this.owner.map.Remove(o);
				}
				catch (System.InvalidOperationException)
				{
					throw new ConcurrentModificationException();
				}
			}
			[com.ms.vjsharp.cor.JavaFlags(16)]
			public void checkForComodification()
			{
				// expectedModCount is captured once, at construction. Any counted change made
				// through the Hashtable afterwards makes hasNext and remove throw.
				if (this.owner.modCount != expectedModCount)
					throw new ConcurrentModificationException();
			}

			[com.ms.vjsharp.cor.JavaFlags(32770)]
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private void initFields()
			{
				lastRetKey = null;
				expectedModCount = this.owner.modCount;
			}
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(32772)]
			public virtual Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			[com.ms.vjsharp.cor.JavaFlags(32769)]
			public override String ToString()
			{
				return ObjectImpl.jloToString(this);
			}

		} // Iter

		/// <summary>
		/// A hash table entry
		/// </summary>
		[com.ms.vjsharp.cor.JavaInterfacesAttribute("1;jp/sysavo/java/util/Map+Entry;")]
		[com.ms.vjsharp.cor.JavaFlags(34)]
		[com.ms.vjsharp.cor.InnerAttribute()]
		private partial class Entry : Map.Entry
		{
			[com.ms.vjsharp.cor.JavaFlags(4)]
			public Entry(Hashtable owner, Object key)
			{
				this.owner = owner;
				ObjectImpl.getClass(owner);
				this.key = key;
			}
			[com.ms.vjsharp.cor.JavaFlags(4)]
			public virtual Object MemberwiseClone()
			{
				return new Hashtable.Entry(this.owner, key);
			}
			public virtual Object getKey()
			{
				return key;
			}
			public virtual Object getValue()
			{
				// The value is looked up in the table on every call, so an Entry always reflects
				// the current mapping for its key, not a snapshot.
				return this.owner.get(this.key);
			}
			[System.Runtime.CompilerServices.MethodImpl(
				System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			public virtual Object setValue(Object value)
			{
				Object oldValue = getValue();
				this.owner.put(key, value);
				return oldValue;
			}
			[System.Runtime.CompilerServices.MethodImpl(
				System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			public override Boolean Equals(Object o)
			{
				if (!(o is Map.Entry))
					return false;
				Map.Entry entry = (Map.Entry)o;
				if (this.key == null)
				{
					return entry.getKey() == null;
				}
				else
				{
					if (!key.Equals(entry.getKey()))
						return false;
					Object value = getValue();
					if (value == null)
						return entry.getValue() == null;
					return value.Equals(entry.getValue());
				}
			}
			public override int GetHashCode()
			{
				Object value = getValue();
				// The key is never null here, because entries are only created from keys already
				// in the table. String keys and values hash the same way as HashProv.
				int keyHash = key is string ? StringImpl.hashCode((string)key) : key.GetHashCode();
				int valueHash = value == null ? 0 : (value is string ? StringImpl.hashCode((string)value) : value.GetHashCode());
				return keyHash ^ valueHash;
			}
			public override String ToString()
			{
				Object value = getValue();			
				return new global::java.lang.StringBuffer().append(new global::java.lang.StringBuffer().append(ObjectImpl.toString(this.key)).
					append("=").ToString()).append(ObjectImpl.toString(value)).ToString();
			}
		} // Entry

		public Hashtable(int initialCapacity, float loadFactor)
		{
			// hash and comp must be created before the backing table, because the table takes them
			// as its hash provider and comparer.
			initFields();
			this.map = new System.Collections.Hashtable(initialCapacity, loadFactor,
				hash, comp);
		}
		public Hashtable(int initialCapacity) : this(initialCapacity, 0.75f)
		{
		}
		public Hashtable() : this(11, 0.75f)
		{
		}
		/// <summary>
		/// The capacity is twice the source size, but never below 11. For example, a source with 20
		/// entries gives 40, and one with 3 entries gives 11.
		/// </summary>
		public Hashtable(Map t) : this(global::java.lang.Math.max(2 * t.size(), 11), 0.75f)
		{
			putAll(t);
		}
		public override int size()
		{
			return this.map.Count;
		}
		public override Boolean isEmpty()
		{
			return size() == 0;
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override Enumeration keys()
		{
			return new Hashtable.Enum(this, 0);
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override Enumeration elements()
		{
			return new Hashtable.Enum(this, 1);
		}
		public virtual Boolean contains(Object value)
		{
			return containsValue(value);
		}
		public virtual Boolean containsValue(Object value)
		{
			return this.map.ContainsValue(value);
		}
		public virtual Boolean containsKey(Object key)
		{
			// Null keys are rejected up front, so a null never reaches HashProv.
			if (key == null)
				throw new global::java.lang.NullPointerException();
			return this.map.ContainsKey(key);
		}
		public override Object get(Object key)
		{
			if (key == null)
				throw new global::java.lang.NullPointerException();
			return this.map[key];
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override Object put(Object key, Object value)
		{
			// modCount only moves when the key had no value, meaning a new key is added. Replacing
			// an existing value leaves open iterators valid.
			Object oldValue = get(key);
			if (oldValue == null)
				this.modCount++;
			this.map[key] = value;
			return oldValue;
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override Object remove(Object key)
		{
			// If the key is absent, the table and modCount stay unchanged and the call returns
			// null.
			Object value = get(key);
			if (value != null)
			{
				this.modCount++;
				this.map.Remove(key);
			}
			return value;
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void putAll(Map t)
		{
			Iterator localIterator = t.keySet().iterator();
			while (localIterator.hasNext())
			{
				Object key = localIterator.next();
				Object value = t.get(key);
				put(key, value);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void clear()
		{
			this.modCount++;
			this.map.Clear();
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override Object MemberwiseClone()
		{
			Hashtable localHashtable = (Hashtable)base.MemberwiseClone();
			localHashtable.keySetView = null;
			localHashtable.valuesView = null;
			localHashtable.map = (System.Collections.Hashtable)this.map.Clone();
			return localHashtable;
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override String ToString()
		{
			global::java.lang.StringBuffer localStringBuffer = new global::java.lang.StringBuffer();
			localStringBuffer.append("{");
			Iterator localIterator = keySet().iterator();
			while (localIterator.hasNext())
			{
				Object key = localIterator.next();
				Object value = get(key);
				// A map that contains itself is printed as "(this Map)" rather than recursing into
				// its own ToString.
				localStringBuffer.append((key != this) ? key : "(this Map)");
				localStringBuffer.append("=");
				localStringBuffer.append((value != this) ? value : "(this Map)");
				if (localIterator.hasNext())
					localStringBuffer.append(", ");
			}
			localStringBuffer.append("}");
			return localStringBuffer.ToString();
		}
		public virtual Set keySet()
		{
		    // The view is created on first use and then reused. It reads the live table, so it
		    // always reflects later changes.
		    if (this.keySetView == null)
		    {
		        this.keySetView = new KeySet(this);
		    }
			return this.keySetView;
		}
		public virtual Collection values()
		{
		    if (this.valuesView == null)
		    {
		        this.valuesView = new ValueCollection(this);
		    }
			return this.valuesView;
		}
		public override int GetHashCode()
		{
			Object obj = this.map;
			return (obj is System.String) ? StringImpl.hashCode((System.String)obj) : obj.GetHashCode();
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		private void writeObject(ObjectOutputStream s)
		{
			s.defaultWriteObject();
			// The count is written twice. readObject discards the first value and uses the second
			// as the number of key/value pairs, so both methods must keep this layout in step.
			s.writeInt(this.map.Count);
			s.writeInt(this.map.Count);
			Enumeration localEnumeration = keys();
			while (localEnumeration.hasMoreElements())
			{
				Object key = localEnumeration.nextElement();
				// Each key is written and then immediately followed by its value. readObject reads
				// them back in the same alternating order.
				s.writeObject(key);
				s.writeObject(get(key));
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("2;java/io/IOException;java/lang/ClassNotFoundException;")]
		private void readObject(ObjectInputStream s)
		{
			s.defaultReadObject();
			s.readInt();
			int i = s.readInt();
			// The table is rebuilt with default capacity and load factor, using this instance's
			// hash and comp.
			this.map = new System.Collections.Hashtable(hash, comp);
			while (i > 0)
			{
				Object key = s.readObject();
				Object value = s.readObject();
				put(key, value);
				i--;
			}
		}
		public virtual Set entrySet()
		{
			throw new global::java.lang.UnsupportedOperationException();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[com.ms.vjsharp.cor.JavaFlags(32770)]
		private void initFields()
		{
			this.hash = new Hashtable.HashProv(this);
			this.comp = new Hashtable.Comp(this);
			this.keySetView = null;
			this.valuesView = null;
			this.modCount = 0;
		}
	} // Hashtable

	/// <summary>
	/// A hash table of string keys and string values.
	/// </summary>
	public partial class Properties : Hashtable
	{

		/// <summary>
		/// Constructor
		/// </summary>
		public Properties()
		{
		}
		/// <summary>
		/// Constructor; not supported.
		/// </summary>
		public Properties(Properties defaults)
		{
			throw new global::java.lang.UnsupportedOperationException();
		}

		/// <summary>
		/// Calls the <tt>Hashtable</tt> method <code>put</code>. Provided for
		/// parallelism with the <tt>getProperty</tt> method. Enforces use of
		/// strings for property keys and values. The value returned is the
		/// result of the <tt>Hashtable</tt> call to <code>put</code>.
		/// </summary>
		/// <param name="key">the key to be placed into this property list.</param>
		/// <param name="value">the value corresponding to <tt>key</tt>.</param>
		/// <returns>the previous value of the specified key in this property
		/// list, or <code>null</code> if it did not have one.</returns>
		/// <seealso cref="getProperty(java.lang.String)"></seealso>
		/// <since version="1.2"></since>
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override Object setProperty(String key, String value)
		{
			return put(key, value);
		}
		/// <summary>
		/// Read in one line. Line can be ended with LF or CR.
		/// </summary>
		/// <param name="in">Input stream</param>
		/// <returns>line, null if EOF. "" if line length is 0 or the line is a comment</returns>
		/// <exception cref="java.io.IOException"></exception>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		private String readLine(BufferedReader @in)
		{
			String result = "";
			String line = @in.readLine();
			if (line == null)
				return null;
			if (StringImpl.length(line) == 0)
				return "";
			// A comment is only recognised when '#' or '!' is the very first character.
			// Continuation lines are never checked for comments.
			char ch = StringImpl.charAt(line, 0);
			if (ch == '#' || ch == '!')
			{
				// Comment Line
				return result;
			}
			// A line ending in an odd number of backslashes continues onto the next line. For
			// example, "a=1\" continues, but "a=1\\" does not.
			while (isContinueLine(line))
			{
				line = StringImpl.trim(line);
				// The line is trimmed first so that trailing blanks cannot hide the backslash.
				// Then the single final backslash is replaced by a space. For example, "key = a \"
				// followed by "b" becomes "key = a b".
				line = StringImpl.substring(line, 0, StringImpl.length(line) - 1) + " ";
				result += line;
				line = @in.readLine();
				// If the stream ends during a continuation, the text gathered so far is kept and
				// the loop stops, because "" does not end in a backslash.
				if (line == null)
					line = "";
			}
			result += line;
			result = StringImpl.trim(result);
			return result;
		}
		/// <summary>
		/// Check if this line is continued
		/// </summary>
		private bool isContinueLine(String line)
		{
			int backslashes = 0;
			// The loop counts consecutive backslashes from the end of the line. idx is decremented
			// inside the condition, and the count stops at the first other character.
			for (int idx = StringImpl.length(line) - 1; idx >= 0 && StringImpl.charAt(line, idx--) == '\\'; )
				backslashes++;
			return (backslashes % 2 == 1);
		}
		/// <summary>
		/// Reads a property list (key and element pairs) from the input
		/// stream. Every property occupies one line of the input stream.
		/// 
		/// Lines from the input stream are processed until end of stream
		/// (merging lines if needed). Lines starting with '#' or '!' are
		/// skipped.
		/// 
		/// Extra spaces around keys and values are stripped. A line without
		/// an equal sign is a key with an empty value.
		/// </summary>
		/// <param name="inStream"></param>
		/// <exception cref="java.io.IOException"></exception>
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void load(InputStream inStream)
		{
			// ISO 8859-1 maps each input byte to exactly one char, so the bytes can be read as
			// text without decoding errors.
			BufferedReader inBuf = new BufferedReader(new InputStreamReader(inStream, "8859_1"));
			for (; ; )
			{
				// Get next line
				String line = readLine(inBuf);
				if (line == null)
					return;
				line = StringImpl.trim(line);

				// Empty lines and comment lines both arrive as "" and produce no property.
				if (line == "")
					continue;

				String key, value;
				// Only the first '=' separates key from value. For example, "a = b=c" gives key
				// "a" and value "b=c". A line with no '=' becomes a key with the value "".
				int idx = StringImpl.indexOf(line, '=');
				if (idx == -1)
				{
					key = StringImpl.trim(line);
					value = "";
				}
				else
				{
					key = StringImpl.trim(StringImpl.substring(line, 0, idx));
					value = StringImpl.trim(StringImpl.substring(line, idx + 1));
				}

				key = loadConvert(key);
				value = loadConvert(value);
				// A duplicate key in the stream overwrites the earlier value, so the last
				// occurrence wins.
				base.put(key, value);
			}
		}
		/// <summary>
		/// *Obsolete* version of store; not supported.
		/// </summary>
		/// <param name="out"></param>
		/// <param name="header"></param>
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override void save(OutputStream @out, String header)
		{
			throw new global::java.lang.UnsupportedOperationException("save");
		}
		/// <summary>
		/// Writing a property list is not supported.
		/// </summary>
		/// <param name="out"></param>
		/// <param name="header"></param>
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void store(OutputStream @out, String header)
		{
			throw new global::java.lang.UnsupportedOperationException("save");
		}
		/// <summary>
		/// Searches for the property with the specified key in this
		/// property list. The method returns <code>null</code> if the
		/// property is not found.
		/// </summary>
		/// <param name="key">the property key</param>
		/// <returns>the value in this property list with the specified key
		/// value</returns>
		/// <seealso cref="setProperty"></seealso>
		public override String getProperty(String key)
		{
			return base.get(key) as String;
		}
		/// <summary>
		/// Uses the specified default value if the value cannot be found
		/// in the property list.
		/// </summary>
		/// <param name="key">the property key</param>
		/// <param name="defaultValue"></param>
		/// <seealso cref="getProperty(java.lang.String)"></seealso>
		public override String getProperty(String key, String defaultValue)
		{
			String @val = getProperty(key);
			return (@val == null) ? defaultValue : @val;
		}
		/// <summary>
		/// Returns an enumeration of all the keys in this property list.
		/// </summary>
		/// <returns>an enumeration of all the keys in this property list.</returns>
		public override Enumeration propertyNames()
		{
			// This is the same key enumeration as keys(), so it lists only this table's keys.
			return new Hashtable.Enum(this, 0);
		}
		/// <summary>
		/// Printing the property list is not supported.
		/// </summary>
		/// <param name="out">an output stream</param>
		/// <since version="1.1"></since>
		public override void list(PrintStream @out)
		{
			throw new global::java.lang.UnsupportedOperationException("list");
		}
		/// <summary>
		/// Printing the property list is not supported.
		/// </summary>
		/// <param name="out">an output stream</param>
		/// <since version="1.1"></since>
		public override void list(PrintWriter @out)
		{
			throw new global::java.lang.UnsupportedOperationException("list");
		}
	
	} // Properties


	/// <summary>
	/// The <code>Stack</code> class extends <code>Vector</code>. When a
	/// stack is first created, it contains no items.
	/// </summary>
	public class Stack : Vector
	{
		/// <summary>
		/// Creates an empty stack.
		/// </summary>
		public Stack()
		{
		}
		/// <summary>
		/// Pushes an item onto the top of this stack.
		/// </summary>
		/// <param name="item">the item to be pushed onto this stack.</param>
		/// <returns>the <code>item</code> argument.</returns>
		public override Object push(Object item)
		{
			base.add(item);
			return item;
		}
		/// <summary>
		/// Removes and returns the top item
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override Object pop()
		{
			// peek runs first, so an empty stack throws EmptyStackException before anything is
			// removed.
			Object ret = peek();
			base.remove(size() - 1);
			return ret;
		}
		/// <summary>
		/// Looks at the object at the top of this stack without removing it from its stack.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override Object peek()
		{
			int len = size();
			if (len == 0)
				throw new EmptyStackException();
			// The top of the stack is the last element of the underlying Vector, so push and pop
			// work at the end.
			return base.elementAt(len - 1);
		}
		/// <summary>
		/// Tests if this stack is empty.
		/// </summary>
		/// <returns><code>true</code> if and only if this stack contains
		/// no items; <code>false</code> otherwise.</returns>
		public override bool empty()
		{
			return (size() == 0);
		}
		/// <summary>
		/// Returns the 1-based position where an object is on this stack.
		/// If the object <code>o</code> occurs as an item in this stack, this
		/// method returns the distance from the top of the stack of the
		/// occurrence nearest the top of the stack; the topmost item on the
		/// stack is considered to be at distance <code>1</code>. The
		/// <tt>equals</tt> method is used to compare <code>o</code>
		/// to the
		/// items in this stack.
		/// 
		/// </summary>
		/// <param name="o">the desired object.</param>
		/// <returns>the 1-based position from the top of the stack where
		///          the object is located; the return value <code>-1</code>
		///          indicates that the object is not on the stack.</returns>
		/// <since>   JDK1.0</since>
		[System.Runtime.CompilerServices.MethodImpl(
			System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override int search(Object o)
		{
			int i = lastIndexOf(o);
			// The top element, at index size-1, is position 1. For example, with 5 items, a match
			// at index 3 returns 2.
			return (i < 0) ? -1 : (size() - i);
		}

	} // Stack
}
