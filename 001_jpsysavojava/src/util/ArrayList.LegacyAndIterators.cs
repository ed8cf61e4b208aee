/*
 * Supplies the list's ICloneable copy, stubs of the legacy Vector and Stack methods, and the
 * moving and changing steps of its two iterators. The iterators track cursor, the index of the
 * next element, and lastRet, the index last returned or -1 when remove and set are barred. They
 * call checkForComodification before each step. Their own changes copy modCount into
 * expectedModCount, so those changes do not fail that check.
 */
using java.lang;

namespace jp.sysavo.java.util
{
	public partial class ArrayList
	{
		/// <summary>
		/// MemberwiseClone copies the fields only, so the clone shares the objects they refer to.
		/// </summary>
		object System.ICloneable.Clone()
		{
			return MemberwiseClone();
		}

		// Vector's and Stack's legacy methods; Vector and Stack override them, a plain list has none.
		public virtual void copyInto(object[] anArray) { throw new UnsupportedOperationException(); }
		public virtual void insertElementAt(object obj, int index) { throw new UnsupportedOperationException(); }
		public virtual void removeElementAt(int index) { throw new UnsupportedOperationException(); }
		public virtual void setElementAt(object obj, int index) { throw new UnsupportedOperationException(); }
		public virtual void setSize(int newSize) { throw new UnsupportedOperationException(); }
		public virtual Enumeration elements() { throw new UnsupportedOperationException(); }
		public virtual int indexOf(object elem, int index) { throw new UnsupportedOperationException(); }
		public virtual int lastIndexOf(object elem, int index) { throw new UnsupportedOperationException(); }
		public virtual object elementAt(int index) { throw new UnsupportedOperationException(); }
		public virtual object firstElement() { throw new UnsupportedOperationException(); }
		public virtual object lastElement() { throw new UnsupportedOperationException(); }
		public virtual void addElement(object obj) { throw new UnsupportedOperationException(); }
		public virtual bool removeElement(object obj) { throw new UnsupportedOperationException(); }
		public virtual void removeAllElements() { throw new UnsupportedOperationException(); }
		public virtual object push(object item) { throw new UnsupportedOperationException(); }
		public virtual object pop() { throw new UnsupportedOperationException(); }
		public virtual object peek() { throw new UnsupportedOperationException(); }
		public virtual bool empty() { throw new UnsupportedOperationException(); }
		public virtual int search(object o) { throw new UnsupportedOperationException(); }

		private partial class Itr
		{
			public virtual object next()
			{
				checkForComodification();
				if (cursor >= theArrayList.size())
					throw new NoSuchElementException();
				object next = theArrayList.@get(cursor);
				lastRet = cursor++;
				return next;
			}

			/// <summary>
			/// Removes the element last returned; the iterator's own change does not make it fail.
			/// </summary>
			public virtual void remove()
			{
				if (lastRet == -1)
					throw new IllegalStateException("remove");
				checkForComodification();
				theArrayList.@remove(lastRet);
				// After next, lastRet is cursor - 1 and the cursor steps back. For [a,b,c], two
				// next calls leave cursor at 2; removing b makes it 1, so next returns c. After
				// previous, lastRet equals cursor and the cursor stays.
				if (lastRet < cursor)
					cursor--;
				// Reset so that a second remove needs a new next or previous first.
				lastRet = -1;
				expectedModCount = theArrayList.modCount;
			}
		}

		private partial class ListItr
		{
			public virtual object previous()
			{
				checkForComodification();
				if (cursor == 0)
					throw new NoSuchElementException();
				// Returns the element before the cursor and leaves the cursor on it, so a
				// following next returns the same element again.
				object previous = theArrayList.@get(--cursor);
				lastRet = cursor;
				return previous;
			}

			public virtual void @set(object o)
			{
				if (lastRet == -1)
					throw new IllegalStateException("set");
				checkForComodification();
				theArrayList.@set(lastRet, o);
			}

			public virtual void @add(object o)
			{
				checkForComodification();
				// The new element goes before the cursor: next then returns the element that
				// followed it, and previous returns the new one.
				theArrayList.@add(cursor++, o);
				lastRet = -1;
				expectedModCount = theArrayList.modCount;
			}
		}
	}
}
