/*
 * Provides the legacy Vector API on top of the inherited ArrayList, with each element-style method
 * forwarding to a List operation such as get, add, set, remove or clear. Construction passes only
 * the initial capacity to the base, defaulting to 10, and the capacity increment is accepted but
 * not kept. setSize and the index-bounded indexOf and lastIndexOf overloads throw
 * UnsupportedOperationException. elements() hands out an Enumeration backed by a fresh iterator.
 */
using java.lang;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using java.io;
namespace jp.sysavo.java.util {
    [JavaInterfaces("4;jp/sysavo/java/util/List;jp/sysavo/java/util/RandomAccess;java/lang/Cloneable;java/io/Serializable;")]
    public class Vector : ArrayList, List, RandomAccess, System.ICloneable, Serializable {
        /// <summary>
        /// Defaults to an initial capacity of 10 with an increment of 0.
        /// </summary>
        public Vector() : this(10) {
        }
        public Vector(Collection c) : base(c) {
        }
        public Vector(int initialCapacity) : this(initialCapacity, 0) {
        }
        /// <summary>
        /// capacityIncrement is not passed on or stored; only initialCapacity reaches the base.
        /// </summary>
        public Vector(int initialCapacity, int capacityIncrement) : base(initialCapacity) {
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override void copyInto(object[] anArray) {
            for (int i = 0; i < this.size(); i++) {
                anArray[i] = this.get(i);
            }
        }
        public override void insertElementAt(object obj, int index) {
            this.add(index, obj);
        }
        public override void removeElementAt(int index) {
            // The int argument binds to the remove(int) index overload, whereas removeElement's
            // object argument binds to remove(object).
            this.remove(index);
        }
        public override void setElementAt(object obj, int index) {
            set(index, obj);
        }
        public override void setSize(int newSize) {
            throw new UnsupportedOperationException();
        }
        [JavaInterfaces("1;jp/sysavo/java/util/Enumeration;")]
        [JavaFlags(32)]
        [InnerAttribute]
        public class ElementEnumerator : Enumeration {
            public Vector vector;
            private Iterator iterator;
            [EditorBrowsable(EditorBrowsableState.Never)]
            [JavaFlags(32770)]
            private void init() {
                this.iterator = vector.iterator();
            }
            public ElementEnumerator(Vector vector) {
                this.vector = vector;
                ObjectImpl.getClass(vector);
                init();
            }
            public virtual bool hasMoreElements() {
                return iterator.hasNext();
            }
            public virtual object nextElement() {
                return iterator.next();
            }
            [JavaFlags(32772)]
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public virtual object MemberwiseClone() {
                ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }
            [JavaFlags(32769)]
            public override System.String ToString() {
                return ObjectImpl.jloToString(this);
            }
        }
        public override Enumeration elements() {
            return new ElementEnumerator(this);
        }
        public override int indexOf(object elem, int index) {
            throw new UnsupportedOperationException();
        }
        public override int lastIndexOf(object elem, int index) {
            throw new UnsupportedOperationException();
        }
        public override object elementAt(int index) {
            return this.get(index);
        }
        public override object firstElement() {
            return this.get(0);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override object lastElement() {
            // The last element is read at index size() - 1; with 4 elements that is get(3).
            return this.get(this.size() - 1);
        }
        public override void addElement(object obj) {
            this.add(obj);
        }
        public override bool removeElement(object obj) {
            // Returns whether remove(object) found and removed a matching element.
            return this.remove(obj);
        }
        public override void removeAllElements() {
            this.clear();
        }
    }
}
