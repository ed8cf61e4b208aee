/*
 * Declares the Java-style collection contracts, with Java's lower-case member names: iteration,
 * enumeration, collections, lists, maps with their entries and comparison. It also declares the
 * abstract Dictionary base.
 */
namespace jp.sysavo.java.util
{
	/// <summary>The collection interfaces that the classes of this namespace implement and take.</summary>
	public interface Iterator
	{
		bool hasNext();
		object next();
		void remove();
	}

	public interface ListIterator : Iterator
	{
		bool hasPrevious();
		object previous();
		int nextIndex();
		int previousIndex();
		void @set(object o);
		void @add(object o);
	}

	public interface Enumeration
	{
		bool hasMoreElements();
		object nextElement();
	}

	public interface Collection
	{
		int size();
		bool isEmpty();
		bool contains(object o);
		Iterator iterator();
		object[] toArray();
		object[] toArray(object[] a);
		bool @add(object o);
		bool remove(object o);
		bool containsAll(Collection c);
		bool addAll(Collection c);
		bool removeAll(Collection c);
		bool retainAll(Collection c);
		void clear();
	}

	/// <summary>
	/// Adds no members; a Set differs from a Collection only by its type.
	/// </summary>
	public interface Set : Collection
	{
	}

	public interface List : Collection
	{
		object @get(int index);
		object @set(int index, object element);
		void @add(int index, object element);
		/// <summary>
		/// On a List reference, an int argument binds to remove(int index). Cast it to object to
		/// remove an element equal to it.
		/// </summary>
		object remove(int index);
		int indexOf(object o);
		int lastIndexOf(object o);
		ListIterator listIterator();
		ListIterator listIterator(int index);
		List subList(int fromIndex, int toIndex);
		bool addAll(int index, Collection c);
	}

	/// <summary>Marks a list whose get(i) is fast.</summary>
	public interface RandomAccess
	{
	}

	public interface Map
	{
		int size();
		bool isEmpty();
		bool containsKey(object key);
		bool containsValue(object value);
		object @get(object key);
		object put(object key, object value);
		object remove(object key);
		void putAll(Map t);
		void clear();
		Set keySet();
		Collection values();
		Set entrySet();

		/// <summary>
		/// Nested in Map, so callers name it Map.Entry.
		/// </summary>
		public interface Entry
		{
			object getKey();
			object getValue();
			object setValue(object value);
		}
	}

	public interface Comparator
	{
		int compare(object o1, object o2);
	}

	/// <summary>The abstract key-to-value table that Hashtable extends.</summary>
	public abstract class Dictionary
	{
		public abstract int size();
		public abstract bool isEmpty();
		public abstract Enumeration keys();
		public abstract Enumeration elements();
		public abstract object @get(object key);
		public abstract object put(object key, object value);
		public abstract object remove(object key);
		/// <summary>
		/// Public and virtual, it hides object's protected MemberwiseClone, so a Dictionary's copy
		/// can be made outside the class. base.MemberwiseClone copies the fields only.
		/// </summary>
		public virtual object MemberwiseClone()
		{
			return base.MemberwiseClone();
		}
	}
}
