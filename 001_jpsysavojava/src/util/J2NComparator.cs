/*
 * Adapts Java-style ordering to IComparer so that Array.Sort and Array.BinarySearch can use it.
 * When a Comparator is set, every comparison is delegated to it; otherwise x's own natural order
 * is used.
 */
namespace jp.sysavo.java.util
{
	using JavaInterfaces = com.ms.vjsharp.cor.JavaInterfacesAttribute;
	using ClassCastException = global::java.lang.ClassCastException;
	
	[JavaInterfaces("1;System/Collections/IComparer;")]
	public class J2NComparator : System.Collections.IComparer
	{
		virtual public int Compare(System.Object x, System.Object y)
		{
			// With no comparator, java.lang.Comparable wins over System.IComparable. If x
			// implements neither, including when x is null, ClassCastException is thrown.
			if(null == c) {
				if(x is global::java.lang.Comparable) {
					return ((global::java.lang.Comparable)x).compareTo(y);
				}
				if(x is System.IComparable) {
			        return((System.IComparable)x).CompareTo(y);
				}
				throw new ClassCastException();
			}
	        return c.compare(x, y);
		}
		
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void  InitBlock()
        {
        	this.c = null;
        }
        
		public Comparator c = null;

        public J2NComparator()
        {
        	InitBlock();
        }
        
		/// <summary>
		/// Passing null gives the same natural-order behavior as the no-argument constructor.
		/// </summary>
		public J2NComparator(Comparator c)
        {
			InitBlock();
        	this.c = c;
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
