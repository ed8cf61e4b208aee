using System;
using System.Collections;
using java.io;
using java.lang;

namespace jp.sysavo.java.util
{
	public partial class ArrayList : List,RandomAccess,System.ICloneable , global::java.io.Serializable
	{
		/// <summary>
		/// ArrayList Constructor
		/// </summary>
		/// <param name="initialCapacity">
		///   initial Capacity
		/// </param>
		/// <exception>
		/// If the specified initial capacity is negative
		/// </exception>
		public ArrayList(int initialCapacity)
		{
			// The count is set before the capacity check. A negative capacity throws Java's
			// IllegalArgumentException before System.Collections.ArrayList could throw its own
			// ArgumentOutOfRangeException.
			modCount = 0;
			if (initialCapacity < 0)
			{
            	throw new IllegalArgumentException
            	("Illegal Capacity: "+ initialCapacity);
			}
			// Create our array.
			this.col = new System.Collections.ArrayList(initialCapacity);
		}
		
		/// <summary>
		/// ArrayList Constructor
		/// </summary>
		public ArrayList() : this(10) { }
		
		/// <summary>
		/// ArrayList Constructor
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
		public ArrayList(Collection c)
			: this((int)global::java.lang.Math.min(c.size() * 110L / 100L, int.MaxValue))
		{
			// Capacity is 110% of c's size, capped at int.MaxValue; 20 elements give 22. A null c
			// fails in the initializer before this body runs. Elements go straight into col, so
			// modCount stays 0.
			Iterator it = c.iterator();
			while(it.hasNext())
			col.Add(it.next());
		}
		
		/// <summary>
		/// The given list is wrapped, not copied, so changes made through either reference show in
		/// both.
		/// </summary>
		public ArrayList(System.Collections.ArrayList arrayList){
			modCount = 0;
			this.col = arrayList;
		}
		
		/// <summary>
		/// Trims the capacity of this instance to be the list current size.
		/// </summary>
		public virtual void trimToSize()
		{
			// Counted as a structural change, so sub-lists made earlier fail their modCount check.
			modCount++;
			col.TrimToSize();
		}
		
		/// <summary>
		/// Ensures that the instance can hold the number of elements specified
		/// by capacity argument without further growth.
		/// </summary>
		/// <param name="minCapacity">|
		///  the minimum desired capacity.
		/// </param>
		public virtual void  ensureCapacity(int minCapacity)
		{
			// modCount rises even when the capacity is already large enough.
			modCount++;
			if (minCapacity > col.Capacity)
				col.Capacity = minCapacity;
		}
		
		/// <summary>
		/// Returns the count of stored elements in this instance
		/// </summary>
		public virtual int  size()
		{
			return col.Count;
		}
		
		/// <summary>
		/// Retruns true if this instance has no elements.
		/// </summary>
		public virtual bool  isEmpty()
		{
			return (size() == 0);
		}
		
		/// <summary>
		/// Returns true if this instance contains a elemement specified
		/// by the argument elem.
		/// </summary>
		public virtual bool contains(object elem)
		{
			return (indexOf(elem) >= 0);
		}
		
		/// <summary>
		/// Returns the index of a element specified by the argument elem
		/// </summary>
		/// <param name="elem">
		/// the object to be searched.
		/// </param>
		public virtual int  indexOf(object elem)
		{
			int max = size();
			int x;
			for (x = 0; x < max; x++)
			{
				// A null is matched by reference; otherwise the argument's Equals decides, not the
				// stored element's.
				if (elem == null ? col[x] == null : elem.Equals(col[x]))
				{
					return x;
				}
			}
			return - 1;
		}
		
		/// <summary>
		/// Returns the last index of a element specified by the argument elem.
		/// </summary>
		/// <param name="elem">
		///  the object to be searched.
		/// </param>
		public virtual int  lastIndexOf(object elem)
		{
			int x;
			// On an empty list the loop starts at -1 and the method returns -1.
			for (x = size() - 1; x >= 0; x--)
			{
				if (elem == null ? col[x] == null : elem.Equals(col[x]))
				{
					return x;
				}
			}
			return - 1;
		}
		
		/// <summary>
		/// Clones this instance.
		/// </summary>
		public virtual System.Object MemberwiseClone()
		{
			// The copy keeps this list's class and shares the element objects, since Clone is
			// shallow, and its modCount starts at 0.
			ArrayList newList = (ArrayList)base.MemberwiseClone();
			newList.modCount = 0;
            newList.col = (System.Collections.ArrayList)this.col.Clone();
			return newList;
		}
		
		/// <summary>
		/// Returns the element array current specified by this instance.
		/// </summary>
		public virtual object[] toArray()
		{
			return col.ToArray();
		}
		
		/// <summary>
		/// Returns an array containing the elements of the specified 
		///  array passed to the method.
		/// gcj's implemenation difines Allocating new array as follow.
		/// <code>
		///   array = new object[size()];
		/// </code>
		/// </summary>
		/// <param name="array">
		///  this argument specifies the array type to be stored.
		/// </param>
		public virtual object[] toArray(object[] array)
		{
			int x;
			int max = size();
			// Too small an array is replaced by a new one of the same element type; a string[2]
			// for 5 elements gives a new string[5].
			if (array.Length < max)
			{
				array=(object[])col.ToArray(array.GetType().GetElementType());
			}
			else
			{
				for (x = 0; x < max; x++)
				{
					array[x] = col[x];
				}
			}
			
			// Only the slot just past the last element is nulled; with length 8 and 5 elements,
			// array[5] becomes null and slots 6 and 7 keep their contents.
			if (array.Length > max)
			{
				array[max] = null;
			}
			return array;
		}
		
		/// <summary>
		/// Returns the element that exist at the index.
		/// </summary>
		/// <param name="index">
		/// the index of the element to be reterived.
		/// </param>
		public virtual object @get(int index)
		{
			RangeCheck(index);
			return col[index];
		}
		
		/// <summary>
		/// Sets a element at a specified index.
		/// </summary>
		/// <param name="index">
		///  Index of the element which is to be replaced.
		/// </param>
		/// <param name="element">
		///  Element to be set at the index.
		/// </param>
		public virtual object @set(int index, object element)
		{
			RangeCheck(index);
			// Replacing an element is not structural, so modCount is left alone and open iterators
			// stay valid.
			object oldValue = col[index];
			col[index] = element;
			return oldValue;
		}
		
		/// <summary>
		/// Appends the specified element to the end of this list.
		/// </summary>
		/// <param name="o">
		///  Element to be appended to this list.
		/// </param>
		public virtual bool @add(object o)
		{
			modCount++;
			col.Add(o);
			return true;
		}
		
		/// <summary>
		/// Inserts the element at a specified index.
		/// </summary>
		/// <param name="index">
		///   Index at which the specified element is to be inserted
		/// </param>
		/// <param name="element">
		///   Element to be inserted.
		/// </param>
		public virtual void @add(int index, object element)
		{
			// index == size() means append; RangeCheck alone would reject it, because it excludes
			// size().
			if (index == size())
				@add(element);
			else {
				RangeCheck(index);
				modCount++;
				col.Insert(index, element);
			}
		}
		
		/// <summary>
		/// Removes the element at a specified index.
		/// </summary>
		/// <param name="index">
		///   Index of the element to be removed.
		/// </param>
		public virtual object @remove(int index)
		{
			// Range is checked before modCount rises, so a failing call leaves the count
			// unchanged.
			RangeCheck(index);
			modCount++;
			object oldValue = @get(index);
			col.RemoveAt(index);
			return oldValue;
		}
		
		/// <summary>
		/// Removes all elements from this instance.
		/// </summary>
		public virtual void clear()
		{
			modCount++;
			col.Clear();
		}
		
		/// <summary>
		/// Appends all elements from the specified collection to the end 
		/// of this list.
		/// </summary>
		/// <param name="c">
		///   Collection of elements to be appended.
		/// </param>
		public virtual bool addAll(Collection c)
		{
			// modCount rises once for the whole batch, even when c is empty. The result is true
			// only when c had elements.
			modCount++;
			// c's elements are taken first, so adding a list to itself ends.
			col.AddRange(c.toArray());
			return (c.size() != 0);
		}
		
		/// <summary>
		/// Inserts all elements from the specified collection at to a 
		/// specified index.
		/// </summary>
		/// <param name="index">
		/// the index at which the first element will be inserted.
		/// </param>
		/// <param name="c">
		/// the collection of elements to be inserted
		/// </param>
		public virtual bool addAll(int index, Collection c)
		{
			if (index == size())
				return addAll(c);
			RangeCheck(index);
			// Each @add below raises modCount again, so it grows by 1 plus c's size. Inserting at
			// rising indices keeps c's order: [a,b] inserted at 1 into [x,y] gives [x,a,b,y].
			modCount++;
			int next_index = index;
			// A copy of c is walked, so c may be this list.
			Iterator it = new ArrayList(c).iterator();
			while(it.hasNext()){
				@add(next_index, it.next());
				next_index++;
			}
			return (c.size() != 0);
		}
		
		/// <summary>
		/// Returns true if the specified object is equals to this instance.
		/// </summary>
		public override bool Equals(System.Object o)
		{
			// Any List compares equal when it holds equal elements in the same order; null matches
			// only null.
			if (o == this)
				return true;
			if (!(o is List))
				return false;
			ListIterator me = listIterator();
			ListIterator him = ((List) o).listIterator();
			while (me.hasNext() && him.hasNext())
			{
				System.Object m = me.next(), h = him.next();
				if (m == null)
				{
					if (h != null)
						return false;
				}
				else if (!m.Equals(h))
					return false;
			}
			// Both lists must run out together, so a longer list is never equal to its prefix.
			return !me.hasNext() && !him.hasNext();
		}

		public override int GetHashCode() {
			int h = 1;
			Iterator it = iterator();
			while (it.hasNext()) {
				object e = it.next();
				h = unchecked(31 * h + (e == null ? 0 : e is string ? com.ms.vjsharp.lang.StringImpl.hashCode((string)e) : e.GetHashCode()));
			}
			return h;
		}

		/// <summary>
		/// Returns all elements in this list that are greater than or equal to
		/// fromIndex and less than toIndex.
		/// </summary>
		/// <param name="fromIndex">The start position.</param>
		/// <param name="toIndex">The end position.</param>
		public virtual List subList(int fromIndex, int toIndex) {
			// fromIndex == toIndex gives an empty view; subList(1,4) covers indices 1, 2 and 3,
			// size 3.
			if (fromIndex > toIndex)
				throw new IllegalArgumentException(fromIndex + " > " + toIndex);
			if (fromIndex < 0 || toIndex > size())
				throw new IndexOutOfBoundsException();
			return new SubList(this, this, fromIndex, toIndex);
		}
		
		/// <seealso cref="jp.sysavo.java.util.Iterator"/>
		/// <see cref="jp.sysavo.java.util.Iterator"/>
		public virtual Iterator iterator()
		{
			return new Itr(this);
		}
		
		/// <seealso cref="jp.sysavo.java.util.ListIterator"/>
		/// <see cref="jp.sysavo.java.util.ListIterator"/>
		public virtual ListIterator listIterator()
		{
			return listIterator(0);
		}
		
		public virtual ListIterator listIterator(int index)
		{
			// index may equal size(), placing the iterator after the last element.
			if (index < 0 || index > size())
				throw new IndexOutOfBoundsException
				("Index: "+index);
			return new ListItr(this, index);
		}
		
		/// <summary>
		/// Retains only the elements in this list contained in c.
		/// </summary>
		/// <param name="c">
		/// the collection of elements to be retained.
		/// </param>
		public virtual bool retainAll(Collection c)
		{
			bool modified = false;
			// Removal goes through the iterator rather than the list while walking.
			Iterator it = iterator();
			while (it.hasNext())
			{
				if (!c.contains(it.next()))
				{
					it.@remove();
					modified = true;
				}
			}
			return modified;
		}
		
		/// <summary>
		/// Removes all elements in this list contained by in c.
		/// </summary>
		/// <param name="c">
		/// the collection of elements to be removed.
		/// </param>
		public virtual bool removeAll(Collection c)
		{
			bool modified = false;
			Iterator it = iterator();
			while (it.hasNext())
			{
				if (c.contains(it.next()))
				{
					it.@remove();
					modified = true;
				}
			}
			return modified;
		}
		
		/// <summary>
		/// Determines whether or not all the elements in c are contained
		/// in this list.
		/// </summary>
		/// <param name="c">
		///  the collection of elements to be tested.
		/// </param>
		public virtual bool containsAll(Collection c)
		{
			Iterator it = c.iterator();
			while (it.hasNext())
			{
				if (!contains(it.next()))
				{
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Removes the first occurrence of the specified element.
		/// </summary>
		/// <param name="o">
		/// the element to be removed.  If o is null, the first null element
		/// is removed.
		/// </param>
		public virtual bool remove(object o)
		{
			Iterator e = this.iterator();
			// The null case is split out so Equals is never called on null; only the first match
			// is removed.
			if (o == null) {
				while (e.hasNext()) {
					if (e.next() == null) {
						e.@remove();
						return true;
					}
				}
			} else {
				while (e.hasNext()) {
					if (o.Equals(e.next())) {
						e.@remove();
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// fromIndex is inclusive and toIndex exclusive; (2,5) removes 3 elements. Bounds are left
		/// to RemoveRange, after modCount has already risen.
		/// </summary>
		public virtual void removeRange(int fromIndex, int toIndex) {
			modCount++;
			col.RemoveRange(fromIndex, toIndex - fromIndex);
		}
		
		/// <summary>
		/// Check the given index is in range.
		/// </summary>
		/// <param name="index">The index to be checked</param>
		/// <exception cref="IndexOutOfBoundsException">If the given index isn't in range</exception>
		private void RangeCheck(int index) {
			// Valid indices run from 0 to size()-1.
			if (index < 0 || index >= size())
				throw new IndexOutOfBoundsException("Index: "+index+", Size: "+size());
		}
		
		/// <summary>
		/// Serialize a ArrayList instance.
		/// This method synchronize the instance during write.
		/// </summary>
		/// <param name="s">instance of java.io.ObjectOutputStream</param>
		/// <exception cref="java.io.IOException">If couldn't write to stream.</exception>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private void  writeObject(ObjectOutputStream s)
		{
			// Layout is the default fields, an int holding the size, then each element in index
			// order; readObject reads that many back.
			s.defaultWriteObject();
			s.writeInt(size());
			int max = size();
			int i;
			for (i = 0; i < max; i++)
				s.writeObject(col[i]);
		}
		
		/// <summary>
		/// Restore a ArrayList instance.
		/// This method synchronize the instance during read.
		/// </summary>
		/// <param name="s">instance of java.io.ObjectInputStream</param>
		/// <exception cref="java.io.IOException">If couldn't read from stream.</exception>
		/// <exception cref="java.lang.ClassNotFoundException">If couldn't find the class.</exception>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private void readObject(ObjectInputStream s)
		{
			s.defaultReadObject();
			// Prior contents are dropped before reading; each add below raises modCount.
			clear();
			int arraySize = s.readInt();
			ensureCapacity(arraySize);
			int i;
			for (i = 0; i < arraySize; i++)
			{
				add(s.readObject());
			}
		}
		
		/// <summary>
		/// Private member which store the elements.
		/// </summary>
		private System.Collections.ArrayList col;
		/// <summary>
		/// Count of structural modifications of this list.
		/// </summary>
		protected int modCount;

		/// <summary>
		/// A view over [fromIndex, toIndex) of the backing list. Every access is shifted by offset
		/// and goes to backingList. Any change to the backing list not made through this view makes
		/// later calls throw ConcurrentModificationException.
		/// </summary>
		public class SubList : ArrayList
		{
			public SubList(ArrayList outer, ArrayList backing, int fromIndex, int toIndex)
			{
				this.backingList = backing;
				// Snapshot compared by checkMod on each call.
				this.modCount = backing.modCount;
				this.offset = fromIndex;
				this.subSize = toIndex - fromIndex;
			}
			private void checkMod() {
				if (modCount != backingList.modCount)
					throw new ConcurrentModificationException();
			}
			/// <summary>
			/// Allows subSize itself, for inserts and iterator start positions.
			/// </summary>
			private void checkBoundsInclusive(int index) {
				if (index < 0 || index > subSize)
					throw new IndexOutOfBoundsException("Index: "+index+", Size:"+this.subSize);
			}
			/// <summary>
			/// Element access stops at subSize-1.
			/// </summary>
			private void checkBoundsExclusive(int index) {
				if (index < 0 || index >= subSize)
					throw new IndexOutOfBoundsException("Index: "+index+", Size:"+this.subSize);
			}
			public override object @set(int index, object o) {
				checkMod();
				checkBoundsExclusive(index);
				// With offset 2, index 1 maps to backing index 3.
				return backingList.@set(index + offset, o);
			}
			public override System.Object @get(int index)
			{
				checkMod();
				checkBoundsExclusive(index);
				return backingList.@get(index + offset);
			}
			public override void  @add(int index, System.Object o)
			{
				checkMod();
				checkBoundsInclusive(index);
				backingList.@add(index + offset, o);
				subSize++;
				// Resynced after a write through this view so it stays usable; other views over
				// the same backing list see the change and fail.
				modCount = backingList.modCount;
			}
			public override System.Object remove(int index)
			{
				checkMod();
				checkBoundsExclusive(index);
				object o = backingList.@remove(index + offset);
				subSize--;
				modCount = backingList.modCount;
				return o;
			}
			public override void removeRange(int fromIndex, int toIndex) {
				checkMod();
				backingList.removeRange(offset + fromIndex, offset + toIndex);
				// No bounds check against subSize is made here.
				subSize -= toIndex - fromIndex;
				modCount = backingList.modCount;
			}
			public override bool addAll(int index, Collection c) {
				checkMod();
				checkBoundsInclusive(index);
				// Size is read before the insert, and subSize grows by that amount.
				int csize = c.size();
				bool result = backingList.addAll(offset + index, c);
				subSize += csize;
				modCount = backingList.modCount;
				return result;
			}
			public override bool addAll(Collection c) {
				return addAll(subSize, c);
			}
			/// <summary>
			/// The plain iterator is the list iterator, so it keeps the view's bounds.
			/// </summary>
			public override Iterator iterator() {
				return listIterator();
			}
			public override ListIterator listIterator(int index) {
				checkMod();
				checkBoundsInclusive(index);
				return new SubListIterator(this, index);
			}
			public override int size() {
				// Even size() fails once the backing list has been changed elsewhere.
				checkMod();
				return subSize;
			}
			// The members that read or write the list's own storage go through the view.
			public override bool @add(object o) { @add(size(), o); return true; }
			public override void clear() { removeRange(0, size()); }
			public override int indexOf(object elem) { return new ArrayList(this).indexOf(elem); }
			public override int lastIndexOf(object elem) { return new ArrayList(this).lastIndexOf(elem); }
			public override object[] toArray() { return new ArrayList(this).toArray(); }
			public override object[] toArray(object[] array) { return new ArrayList(this).toArray(array); }

			private ArrayList backingList;
			private int offset;
			private int subSize;

			/// <summary>
			/// Wraps a backing-list iterator started at offset + index. position tracks the index
			/// inside the view, so next and previous stop at the view's edges even though the
			/// backing iterator could go further.
			/// </summary>
			public class SubListIterator : ListIterator
			{
				public virtual bool hasNext()
				{
					thisList.checkMod();
					return position < thisList.subSize;
				}
				public virtual bool hasPrevious()
				{
					thisList.checkMod();
					return position > 0;
				}
				public virtual object next()
				{
					// Checked against position, not the backing iterator, to stop at the view's
					// end.
					if (position == thisList.subSize)
						throw new NoSuchElementException();
					position++;
					return backingIterator.next();
				}
				public virtual object previous()
				{
					if (position == 0)
						throw new NoSuchElementException();
					position--;
					return backingIterator.previous();
				}
				public virtual int nextIndex()
				{
					// Backing index minus offset; offset 3 and backing index 5 give 2.
					return backingIterator.nextIndex() - thisList.offset;
				}
				public virtual int previousIndex()
				{
					return backingIterator.previousIndex() - thisList.offset;
				}
				public virtual void remove()
				{
					backingIterator.@remove();
					thisList.subSize--;
					// position is recomputed from the backing iterator after removal.
					position = nextIndex();
					thisList.modCount = thisList.backingList.modCount;
				}
				public virtual void @set(object o)
				{
					backingIterator.@set(o);
				}
				public virtual void @add(object o)
				{
					backingIterator.@add(o);
					thisList.subSize++;
					position++;
					thisList.modCount = thisList.backingList.modCount;
				}
				public SubListIterator(SubList list, int index) {
					this.thisList = list;
					this.pos = index;
					reset_internal_variables();
				}
				
				[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
				private void  reset_internal_variables() {
					this.backingIterator = thisList.backingList.listIterator(pos + thisList.offset);
					this.position = pos;
				}
				
				public virtual object MemberwiseClone(){
					return base.MemberwiseClone ();
				}
				
				public override string ToString(){
					// Java-style text: full type name, '@', then the hash code in lowercase hex.
					return this.GetType().FullName + '@' + GetHashCode().ToString("x");
				}

				private SubList thisList;
				private int pos;
				private int position;
				private ListIterator backingIterator;
			}
		}
		
		private partial class Itr : Iterator
		{
			public virtual bool hasNext()
			{
				// Size is read on every call, so it follows the current list length.
				return cursor < theArrayList.size();
			}
			/// <summary>
			/// reset instance variables.
			/// </summary>
			private void  reset_internal_variables()
			{
				// Initial values of variables.
				cursor = 0;
				lastRet = - 1;
				// Snapshot used by checkForComodification.
				expectedModCount = theArrayList.modCount;
			}
			
			/// <summary>
			/// init method for nested class.
			/// </summary>
			internal Itr(ArrayList list)
			{
				theArrayList = list;
				reset_internal_variables();
			}
			public void checkForComodification() {
				if (theArrayList.modCount != expectedModCount)
					throw new ConcurrentModificationException(); 
			}
			public virtual object MemberwiseClone(){
				return base.MemberwiseClone ();
			}
			
			
			public override string ToString(){
				return this.GetType().FullName + '@' + GetHashCode().ToString("x");
			}

			internal ArrayList theArrayList;
			internal int cursor;
			internal int lastRet;
			internal int expectedModCount;
		}
		
		private partial class ListItr : Itr,ListIterator
		{
			public virtual bool hasPrevious()
			{
				// True for any cursor other than 0.
				return (cursor != 0);
			}
			public virtual int nextIndex()
			{
				return cursor;
			}
			public virtual int previousIndex()
			{
				return cursor - 1;
			}
			/// <summary>
			/// init method for nested class.
			/// </summary>
			public ListItr(ArrayList list, int index) : base(list) {
				// Runs after the base constructor resets cursor to 0. The index was already
				// checked by listIterator.
				theArrayList = list;
				cursor = index;
			}
		}
	}
}
