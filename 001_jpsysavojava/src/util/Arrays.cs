namespace jp.sysavo.java.util
{
	using System;
	using Iterator = jp.sysavo.java.util.Iterator;
	using System.Collections;
	
	/// <summary>
	/// Static-only port of the Java array utilities; each overload forwards to System.Array or
	/// loops directly, and every ranged overload validates through rangeCheck before touching the
	/// array.
	/// </summary>
	public class Arrays
	{
		/// <summary>
		/// Private so the class is only used through its static members.
		/// </summary>
		private Arrays()
		{
		}
	
    ///////////////////////////////////////////////////
    // long
    ///////////////////////////////////////////////////
	/// <summary> Sorts the specified array into ascending numerical order.
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted
	/// </param>
	        public static void sort(long[] a) {
		// A null array throws from Array.Sort itself, since no check runs first.
		Array.Sort(a);
	}
	
	/// <summary> Sorts the specified range of the array into ascending order. The range to
	/// be sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive. (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void  sort(long[] a, int fromIndex, int toIndex)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// Array.Sort takes a start and a count, not an end index; for fromIndex 2 and toIndex 5
		// the count is 3 and elements 2, 3 and 4 are sorted.
		Array.Sort(a, fromIndex, toIndex - fromIndex);
	}
	
    ///////////////////////////////////////////////////
    // int
    ///////////////////////////////////////////////////
	/// <summary> Sorts the specified array into ascending numerical order.
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted
	/// </param>
	        public static void sort(int[] a) {
		Array.Sort(a);
	}
	
	/// <summary> Sorts the specified range of the array into ascending order. The range to
	/// be sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive. (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void  sort(int[] a, int fromIndex, int toIndex)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// The count is toIndex - fromIndex; equal indexes give a count of 0 and leave the array
		// unchanged.
		Array.Sort(a, fromIndex, toIndex - fromIndex);
	}

    ///////////////////////////////////////////////////
    // short
    ///////////////////////////////////////////////////
	/// <summary> Sorts the specified array into ascending numerical order.
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted
	/// </param>
	        public static void sort(short[] a) {
		Array.Sort(a);
	}
	
	/// <summary> Sorts the specified range of the array into ascending order. The range to
	/// be sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive. (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void  sort(short[] a, int fromIndex, int toIndex)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// The count is toIndex - fromIndex, so toIndex is exclusive.
		Array.Sort(a, fromIndex, toIndex - fromIndex);
	}

    ///////////////////////////////////////////////////
    // char
    ///////////////////////////////////////////////////
	/// <summary> Sorts the specified array into ascending numerical order.
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted
	/// </param>
	        public static void sort(char[] a) {
		Array.Sort(a);
	}
	
	/// <summary> Sorts the specified range of the array into ascending order. The range to
	/// be sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive. (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void  sort(char[] a, int fromIndex, int toIndex)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// The count is toIndex - fromIndex, so toIndex is exclusive.
		Array.Sort(a, fromIndex, toIndex - fromIndex);
	}
	
    ///////////////////////////////////////////////////
    // byte
    ///////////////////////////////////////////////////
	/// <summary> Sorts the specified array into ascending numerical order.
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted
	/// </param>
	        public static void sort(sbyte[] a) {
		Array.Sort(a);
	}
	
	/// <summary> Sorts the specified range of the array into ascending order. The range to
	/// be sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive. (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void  sort(sbyte[] a, int fromIndex, int toIndex)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// The count is toIndex - fromIndex, so toIndex is exclusive.
		Array.Sort(a, fromIndex, toIndex - fromIndex);
	}

    ///////////////////////////////////////////////////
    // double
    ///////////////////////////////////////////////////
	/// <summary> Sorts the specified array into ascending numerical order.
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted
	/// </param>
	        public static void sort(double[] a) {
		// The order comes from Double.CompareTo, which places NaN before every other value.
		Array.Sort(a);
	}
	
	/// <summary> Sorts the specified range of the array into ascending order. The range to
	/// be sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive. (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void  sort(double[] a, int fromIndex, int toIndex)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// The count is toIndex - fromIndex, so toIndex is exclusive.
		Array.Sort(a, fromIndex, toIndex - fromIndex);
	}
	
    ///////////////////////////////////////////////////
    // float
    ///////////////////////////////////////////////////
	/// <summary> Sorts the specified array into ascending numerical order.
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted
	/// </param>
	        public static void sort(float[] a) {
		// The order comes from Single.CompareTo, which places NaN before every other value.
		Array.Sort(a);
	}
	
	/// <summary> Sorts the specified range of the array into ascending order. The range to
	/// be sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive. (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void  sort(float[] a, int fromIndex, int toIndex)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// The count is toIndex - fromIndex, so toIndex is exclusive.
		Array.Sort(a, fromIndex, toIndex - fromIndex);
	}
	
    ///////////////////////////////////////////////////
    // Object
    ///////////////////////////////////////////////////

	/// <summary> Sorts the specified array of objects into ascending order, according
	/// to the natural ordering of its elements.
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
        public static void sort(Object[] a)
        {
        	// The comparator with no Comparator tries java.lang.Comparable first and then
        	// System.IComparable, so elements of either kind sort by their own ordering; an
        	// element of neither kind makes the comparator throw ClassCastException.
        	Array.Sort(a, new J2NComparator());
        }
	
	/// <summary> Sorts the specified range of the specified array of objects into ascending
	/// order, according to the <i>natural ordering</i> of its elements.  The range to
	/// be sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive. (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <throws>  ClassCastException if the array contains elements that are not
	/// <i>mutually comparable</i> (for example, strings and
	/// integers).
	/// </throws>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void sort(Object[] a, int fromIndex, int toIndex)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// The same natural-ordering comparator as the whole-array overload, applied to toIndex -
		// fromIndex elements starting at fromIndex.
		Array.Sort(a, fromIndex, toIndex - fromIndex, new J2NComparator());
	}

    ///////////////////////////////////////////////////
    // Object
    ///////////////////////////////////////////////////
	/// <summary> Sorts the specified array of objects according to the order induced by
	/// the specified comparator. All elements in the array must be
	/// <i>mutually comparable</i> by the specified comparator (that is,
	/// <tt>c.compare(e1, e2)</tt> must not throw a ClassCastException
	/// for any elements <tt>e1</tt> and <tt>e2</tt> in the array).
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="c">the comparator to determine the order of the array.  A <tt>null</tt>
	/// value indicates that the elements' <i>natural ordering</i> should be used.
	/// </param>
	/// <throws>  ClassCastException if the array contains elements that are not
	/// <i>mutually comparable</i> using the specified comparator.
	/// </throws>
        public static void sort(Object[] a, Comparator c)
        {
        	// A null c leaves the wrapper on natural ordering, which matches the documented
        	// meaning of a null comparator.
        	Array.Sort(a, new J2NComparator(c));
        }
	
	/// <summary> Sorts the specified range of the specified array of objects according
	/// to the order induced by the specified comparator.  The range to be
	/// sorted extends from index <tt>fromIndex</tt>, inclusive, to index
	/// <tt>toIndex</tt>, exclusive.  (If <tt>fromIndex==toIndex</tt>, the
	/// range to be sorted is empty.)  All elements in the range must be
	/// <i>mutually comparable</i> by the specified comparator (that is,
	/// <tt>c.compare(e1, e2)</tt> must not throw a ClassCastException
	/// for any elements <tt>e1</tt> and <tt>e2</tt> in the range).
	/// 
	/// </summary>
	/// <param name="a">the array to be sorted.
	/// </param>
	/// <param name="fromIndex">the index of the first element (inclusive) to be sorted.
	/// </param>
	/// <param name="toIndex">the index of the last element (exclusive) to be sorted.
	/// </param>
	/// <param name="c">the comparator to determine the order of the array.  A <tt>null</tt>
	/// value indicates that the elements' <i>natural ordering</i> should be used.
	/// </param>
	/// <throws>  ClassCastException if the array contains elements that are not
	/// <i>mutually comparable</i> using the specified comparator.
	/// </throws>
	/// <throws>  IllegalArgumentException if fromIndex &gt; toIndex </throws>
	/// <throws>  ArrayIndexOutOfBoundsException if fromIndex &lt; 0 or toIndex &gt; a.length </throws>
	        public static void  sort(Object[] a, int fromIndex, int toIndex, Comparator c)
	{
		// Validate first, so that a bad range raises the Java exception types rather than the
		// ArgumentException Array.Sort would raise.
		rangeCheck(a.Length, fromIndex, toIndex);
		// Wrapping c lets a Java-style Comparator act as a .NET IComparer; a null c falls back to
		// natural ordering.
		Array.Sort(a, fromIndex, toIndex - fromIndex, new J2NComparator(c));
	}
	
    //////////////////////////////////////////////////
    // long
    //////////////////////////////////////////////////
		  public static int binarySearch(long[] a, long key) {
			  // The array must already be sorted ascending. A missing key returns the bitwise
			  // complement of the insertion point, so that ~result gives the place where key would
			  // go.
			  return Array.BinarySearch(a, key);
		  }

////////////////////////////////////////////////////
////// int
////////////////////////////////////////////////////
		  public static int binarySearch(int[] a, int key) {
			  // The array must already be sorted ascending; a missing key returns a negative value
			  // whose complement is the insertion point.
			  return Array.BinarySearch(a, key);
		  }
	
////////////////////////////////////////////////////
////// short
////////////////////////////////////////////////////
		  public static int binarySearch(short[] a, short key) {
			  // The array must already be sorted ascending; a missing key returns a negative value
			  // whose complement is the insertion point.
			  return Array.BinarySearch(a, key);
		  }
	
////////////////////////////////////////////////////
////// char
////////////////////////////////////////////////////
		  public static int binarySearch(char[] a, char key) {
			  // The array must already be sorted ascending; a missing key returns a negative value
			  // whose complement is the insertion point.
			  return Array.BinarySearch(a, key);
		  }
	
////////////////////////////////////////////////////
////// sbyte
////////////////////////////////////////////////////
	public static int binarySearch(sbyte[] a, sbyte key) {
		  // The array must already be sorted ascending; a missing key returns a negative value
		  // whose complement is the insertion point.
		  return Array.BinarySearch(a, key);
	}
	
////////////////////////////////////////////////////
////// double
////////////////////////////////////////////////////
		  public static int binarySearch(double[] a, double key) {
			  // The array must already be sorted by the same ordering that sort(double[]) uses.
			  return Array.BinarySearch(a, key);
		  }
	
////////////////////////////////////////////////////
////// float
////////////////////////////////////////////////////
		  public static int binarySearch(float[] a, float key) {
			  // The array must already be sorted by the same ordering that sort(float[]) uses.
			  return Array.BinarySearch(a, key);
		  }

////////////////////////////////////////////////////
////// Object
////////////////////////////////////////////////////
		  public static int binarySearch(Object[] a, Object key) {
			  // The same natural-ordering comparator as sort(Object[]), so elements that implement
			  // only java.lang.Comparable are ordered by compareTo here too.
			  return Array.BinarySearch(a, key, new J2NComparator());
		  }

		  /// <summary>
		  /// The array must already be sorted by this same comparator; a null c falls back to
		  /// natural ordering through the wrapper.
		  /// </summary>
		  public static int binarySearch(Object[] a, Object key, Comparator c) {
			  // The wrapper lets the Java-style Comparator act as the IComparer that
			  // Array.BinarySearch expects.
			  return System.Array.BinarySearch(a, key, new J2NComparator(c));
		  }
		  
	//==================================================
		  public static bool equals(long[] a, long[] a2) {
			// The same reference, including two nulls, counts as equal.
			if (a==a2)
				return true;
			// Only one side is null at this point, so the arrays differ.
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i=0; i<length; i++)
				if (a[i]!=a2[i])
					return false;
			
			return true;
		  }

	//==================================================
		  public static bool equals(int[] a, int[] a2) {
			if (a==a2)
				return true;
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i=0; i<length; i++)
				if (a[i]!=a2[i])
					return false;
			
			return true;
		  }

	//==================================================
		  public static bool equals(short[] a, short[] a2) {
			if (a==a2)
				return true;
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i=0; i<length; i++)
				if (a[i]!=a2[i])
					return false;
			
			return true;
		  }

	//==================================================
		  public static bool equals(char[] a, char[] a2) {
			if (a==a2)
				return true;
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i=0; i<length; i++)
				if (a[i]!=a2[i])
					return false;
			
			return true;
		  }

	//==================================================
		  public static bool equals(sbyte[] a, sbyte[] a2) {
			if (a==a2)
				return true;
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i=0; i<length; i++)
				if (a[i]!=a2[i])
					return false;
			
			return true;
		  }
	//==================================================
		  public static bool equals(bool[] a, bool[] a2) {
			if (a==a2)
				return true;
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i=0; i<length; i++)
				if (a[i]!=a2[i])
					return false;
			
			return true;
		  }

	//==================================================
		  public static bool equals(double[] a, double[] a2) {
			if (a==a2)
				return true;
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			// The arrays are compared by bit pattern rather than with ==, so two NaNs count as
			// equal while 0.0 and -0.0 do not.
			for (int i=0; i<length; i++)
				if (global::java.lang.Double.doubleToLongBits(a[i])!=global::java.lang.Double.doubleToLongBits(a2[i]))
					return false;
			
			return true;
		  }

	//==================================================
		  public static bool equals(float[] a, float[] a2) {
			if (a==a2)
				return true;
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			// The arrays are compared by bit pattern rather than with ==, so two NaNs count as
			// equal while 0.0f and -0.0f do not.
			for (int i=0; i<length; i++)
				if (global::java.lang.Float.floatToIntBits(a[i])!=global::java.lang.Float.floatToIntBits(a2[i]))
					return false;
			
			return true;
		  }

	//==================================================
		  public static bool equals(Object[] a, Object[] a2) {
			if (a==a2)
				return true;
			if (a==null || a2==null)
				return false;
			
			int length = a.Length;
			if (a2.Length != length)
				return false;
			
			for (int i=0; i<length; i++) {
				Object o1 = a[i];
				Object o2 = a2[i];
				// Null elements match only null; otherwise the first element's Equals decides, so
				// an asymmetric Equals can make the result depend on argument order.
				bool eq = (o1==null ? o2==null : o1.Equals(o2));
				if (!eq)
					return false;
			}
			return true;
		  }
	//
    ///////////////////////////////////////////////////
    // long
	///////////////////////////////////////////////////
		  public static void fill(long[] a, long val) {
			  // The whole-array form is the ranged form over 0 to Length; a null array throws when
			  // Length is read.
			  fill(a, 0, a.Length, val);
		  }
	
		  /// <summary>
		  /// The range is validated before any write, so a bad range leaves the array untouched.
		  /// </summary>
		  public static void fill(long[] a, int fromIndex, int toIndex, long val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }

		  ///////////////////////////////////////////////////
		  // int
		  ///////////////////////////////////////////////////
		  public static void fill(int[] a, int val) {
			  fill(a, 0, a.Length, val);
		  }
	
		  public static void fill(int[] a, int fromIndex, int toIndex, int val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }

		  ///////////////////////////////////////////////////
		  // short
		  ///////////////////////////////////////////////////
		  public static void fill(short[] a, short val) {
			  fill(a, 0, a.Length, val);
		  }
	
		  public static void fill(short[] a, int fromIndex, int toIndex, short val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }

		  ///////////////////////////////////////////////////
		  // char
		  ///////////////////////////////////////////////////
		  public static void fill(char[] a, char val) {
			  fill(a, 0, a.Length, val);
		  }
	
		  public static void fill(char[] a, int fromIndex, int toIndex, char val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }

		  ///////////////////////////////////////////////////
		  // sbyte
		  ///////////////////////////////////////////////////
	   public static void fill(sbyte[] a, sbyte val) {
		  fill(a, 0, a.Length, val);
	   }

		  public static void fill(sbyte[] a, int fromIndex, int toIndex, sbyte val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }

        ///////////////////////////////////////////////////
        // bool
        ///////////////////////////////////////////////////
		  public static void fill(bool[] a, bool val) {
			  fill(a, 0, a.Length, val);
		  }
	
		  public static void fill(bool[] a, int fromIndex, int toIndex, bool val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }

        ///////////////////////////////////////////////////
        // double
        ///////////////////////////////////////////////////
		  public static void fill(double[] a, double val) {
			  fill(a, 0, a.Length, val);
		  }
	
		  public static void fill(double[] a, int fromIndex, int toIndex, double val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }

        ///////////////////////////////////////////////////
        // float
        ///////////////////////////////////////////////////
		  public static void fill(float[] a, float val) {
			  fill(a, 0, a.Length, val);
		  }
	
		  public static void fill(float[] a, int fromIndex, int toIndex, float val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }

        ///////////////////////////////////////////////////
        // Object
        ///////////////////////////////////////////////////
		  public static void fill(Object[] a, Object val) {
			  // Every slot receives the same reference; no copies are made.
			  fill(a, 0, a.Length, val);
		  }
	
		  public static void fill(Object[] a, int fromIndex, int toIndex, Object val) {
			  rangeCheck(a.Length, fromIndex, toIndex);
			  for (int i=fromIndex; i<toIndex; i++)
				  a[i] = val;
		  }
        
///////////////////////////////////////////////////
// Helper
///////////////////////////////////////////////////
		  private static void rangeCheck(int arrayLen, int fromIndex, int toIndex) {
			  // This check comes first, so a reversed range reports IllegalArgumentException even
			  // when the indexes are also out of bounds.
			  if (fromIndex > toIndex) {
				  throw new global::java.lang.IllegalArgumentException(
						  "fromIndex(" + fromIndex + ") > toIndex(" +
						  toIndex+")");
			  }
			  // fromIndex equal to arrayLen is accepted when toIndex is also arrayLen, which gives
			  // an empty range.
			  if (fromIndex < 0 )
				  throw new global::java.lang.ArrayIndexOutOfBoundsException(fromIndex);
			  // toIndex is exclusive, so it may equal arrayLen.
			  if (toIndex > arrayLen)
				  throw new global::java.lang.ArrayIndexOutOfBoundsException(toIndex);
		  }
        
		/// <summary>
		/// The elements are copied into a new ArrayList, so changes to the list do not write
		/// through to the array.
		/// </summary>
		public static List asList(Object[] a) {
			// The list is created with a capacity equal to the array length, and each element is
			// then added in order.
			List l = new ArrayList(a.Length);
			for (int i=0; i<a.Length; i++)
				l.add(a[i]);
			return l;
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
	}
}
