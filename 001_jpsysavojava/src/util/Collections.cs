/*
 * Provides one shared, static empty set whose queries all behave as if nothing were stored: its
 * size is zero, lookups fail and its iterators yield no elements. Bulk changes (add, addAll,
 * removeAll, retainAll) throw UnsupportedOperationException. A single remove returns false and
 * clear does nothing, so neither of these fails. Both toArray forms fill their result by walking
 * the set's own iterator.
 */
namespace jp.sysavo.java.util
{
	
	using List			= jp.sysavo.java.util.List;
	using NegativeArraySizeException = global::java.lang.NegativeArraySizeException;
	using Array			= global::java.lang.reflect.Array;
	using UnsupportedOperationException = global::java.lang.UnsupportedOperationException;
	
	
	/// <summary> Holds shared collection instances, such as an immutable empty set.
	/// 
	/// </summary>
	public class Collections
	{
		private Collections()
		{
		}
		
	    
	    /// <summary> The empty set (immutable).  This set is serializable.
	    /// 
	    /// </summary>
	    public static Set EMPTY_SET = new EmptySet();
	    
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		

		
//////////////////////////////////////////////////////////////////////////////
	

///////////////////////////// EmptySet /////////////////////////////////
		/// <summary> The empty set (immutable).  This set is serializable.
		/// 
		/// </summary>
		/// <seealso cref="Collections.EMPTY_SET">
		/// </seealso>
		[com.ms.vjsharp.cor.JavaFlags(42)]
		[com.ms.vjsharp.cor.JavaInterfaces("2;jp/sysavo/java/util/Set;java/io/Serializable;")]
		private class EmptySet : jp.sysavo.java.util.Set, global::java.io.Serializable
		{
		    /// <summary>
		    /// Each call returns a new iterator tied to this set; none of them ever has an element.
		    /// </summary>
		    public virtual Iterator iterator()
		    {
				return new EmptyIterator(this);
		    }
			
		    public virtual int size()
		    {
				return 0;
		    }
			
		    public virtual bool contains(System.Object obj)
		    {
				return false;
		    }
			
		    /// <summary>
		    /// Adding is refused outright, not silently ignored, so callers can tell that the set
		    /// cannot change.
		    /// </summary>
		    public virtual bool add(System.Object o)
		    {
				throw new global::java.lang.UnsupportedOperationException();
		    }
			
			public virtual bool addAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			
			/// <summary>
			/// Returns true only when c is empty, because contains rejects every object and the
			/// first element read returns false.
			/// </summary>
			public virtual bool containsAll(Collection c)
			{
				Iterator i = c.iterator();
				while (i.hasNext())
					if (!contains(i.next()))
						return false;
				return true;
			}
			
			public virtual bool isEmpty()
			{
				return (this.size() == 0)?true:false;
			}
			
			public virtual bool removeAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			
			public virtual bool retainAll(Collection c)
			{
				throw new global::java.lang.UnsupportedOperationException();
			}
			
			public virtual System.Object[] toArray()
			{
				int size = this.size();
				if (0<=size) {
				} else {
					throw new NegativeArraySizeException();
				}
				// With size 0 this allocates an empty array and the copy loop never runs.
				System.Object[] result = new System.Object[size];
				Iterator i = iterator();
				for (int j=0; i.hasNext(); j++)
					result[j] = i.next();
				return result;
			}

			/// <summary>
			/// When a already has room, it is reused and returned rather than replaced. With size 0
			/// any a fits: for a of length 3, a[0] is set to null, marking the end of the contents,
			/// and the other slots keep their values.
			/// </summary>
			public virtual System.Object[] toArray(System.Object[] a)
			{
				int size = this.size();
				if (a.Length < size) {
					// Allocates an array with size slots of a's own element type when a is too
					// short, so the caller's array type is kept.
					a = (System.Object[])Array.newInstance(com.ms.vjsharp.lang.ObjectImpl.getClass(a).getComponentType(), size);
				}
				
				Iterator i = iterator();
				for (int j=0; j<size; j++)
					a[j] = i.next();
				
				if (a.Length > size)
					a[size] = null;
				
				return a;
			}
			
			
		    /// <summary>
		    /// Unlike removeAll, a single remove reports no change instead of throwing.
		    /// </summary>
		    public virtual bool remove(System.Object o) {
		        return false;
		    }
		    public virtual void  clear() {
		    }

#region Inner Class
			[com.ms.vjsharp.cor.JavaInterfaces("1;jp/sysavo/java/util/Iterator;")]
			[com.ms.vjsharp.cor.JavaFlags(32)]
			[com.ms.vjsharp.cor.InnerAttribute]
			public class EmptyIterator : Iterator
			{
				public virtual bool hasNext()
				{
					return false;
				}
				
				/// <summary>
				/// hasNext is always false, so any call here is past the end and throws.
				/// </summary>
				public virtual System.Object next()
				{
					throw new NoSuchElementException();
				}
				
				public virtual void  remove()
				{
					throw new UnsupportedOperationException();
				}
				
				public EmptyIterator(EmptySet enclosingInstance)
				{
					this.enclosingInstance = enclosingInstance;
					com.ms.vjsharp.lang.ObjectImpl.getClass(enclosingInstance);
				}
				
				
				
				
				public virtual System.Object MemberwiseClone()
				{
					com.ms.vjsharp.lang.ObjectImpl.clone(this);
					return base.MemberwiseClone();
				}
				
				
				public override System.String ToString()
				{
					return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
				}
				private EmptySet enclosingInstance;
#endregion
			}
			
#region EmptySet Constructor
			[com.ms.vjsharp.cor.JavaFlags(2)]
			public EmptySet()
			{
				//the super is System.Object
			}
#endregion
			public virtual System.Object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			
					
			public override System.String ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
	}
}
