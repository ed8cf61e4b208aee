/*
 * Keeps a key-to-value map sorted by key, built on a System.Collections.SortedList and exposing
 * the Java-style Map operations. Ordering goes through the nested Comp, which the SortedList holds
 * as its IComparer. Comp reads the owning map's comparator on every comparison and falls back to
 * the keys' own Comparable or IComparable when there is none. The key set and value collection are
 * live views that forward each call to the owning map, and both walk the entries in key order
 * through Iter, which wraps the SortedList enumerator. Adding through the views, removing through
 * an iterator, and entrySet all throw UnsupportedOperationException.
 */
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using java.io;
using java.lang;
using java.lang.reflect;

namespace jp.sysavo.java.util {
    /// <summary>
    /// containsKey, get, put and remove all refuse a null key with NullPointerException before the
    /// SortedList is touched, since put and remove start by calling get.
    /// </summary>
    [JavaInterfaces("3;jp/sysavo/java/util/Map;java/lang/Cloneable;java/io/Serializable;")]
    public class TreeMap : Map, System.ICloneable, Serializable {
        /// <summary>
        /// This is the IComparer handed to the SortedList. It reads owner.m_comparator on each call
        /// instead of keeping a copy, so it must exist before the SortedList is built, and the
        /// field must be set before keys are compared.
        /// </summary>
        [JavaInterfaces("1;System/Collections/IComparer;")]
        [JavaFlags(32)]
        [InnerAttribute]
        public class Comp : IComparer {
            public TreeMap owner;

            public virtual int Compare(object x, object y) {
                // With no comparator, x's own ordering decides, and a Java Comparable is tried
                // before System.IComparable. A key with neither throws ClassCastException whenever
                // it is compared.
                if (owner.m_comparator == null) {
                    if (x is Comparable) {
                        return ((Comparable)x).compareTo(y);
                    }
                    if (x is System.IComparable) {
                        return ((System.IComparable)x).CompareTo(y);
                    }
                    throw new ClassCastException();
                }
                return owner.m_comparator.compare(x, y);
            }

            [JavaFlags(0)]
            public Comp(TreeMap owner) {
                this.owner = owner;
                ObjectImpl.getClass(owner);
            }

            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [JavaFlags(32772)]
            public virtual object MemberwiseClone() {
                ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            [JavaFlags(32769)]
            public override string ToString() {
                return ObjectImpl.jloToString(this);
            }
        }

        /// <summary>
        /// This is a live set of the owner's keys: size, membership, removal and clear all go to
        /// the owner, so a change on either side shows in the other. add, addAll, removeAll and
        /// retainAll throw UnsupportedOperationException.
        /// </summary>
        [InnerAttribute]
        [JavaInterfaces("1;jp/sysavo/java/util/Set;")]
        [JavaFlags(34)]
        private class KeySetClass : Set {
            public TreeMap owner;

            public virtual Iterator iterator() {
                // Type 0 makes Iter yield keys, in the SortedList's ascending key order.
                return new TreeMap.Iter(owner, 0);
            }

            public virtual int size() {
                return owner.size();
            }

            public virtual bool contains(object o) {
                return owner.containsKey(o);
            }

            public virtual bool remove(object o) {
                // Asked first, since remove returns null for a key mapped to null too.
                if (!owner.containsKey(o)) {
                    return false;
                } else {
                    owner.remove(o);
                    return true;
                }
            }

            public virtual void clear() {
                owner.clear();
            }

            public virtual bool add(object o) {
                throw new UnsupportedOperationException();
            }

            public virtual bool addAll(Collection c) {
                throw new UnsupportedOperationException();
            }

            /// <summary>
            /// Stops at the first element of c that is not present, and an empty c gives true.
            /// </summary>
            public virtual bool containsAll(Collection c) {
                Iterator iterator = c.iterator();
                while (iterator.hasNext()) {
                    if (!contains(iterator.next())) {
                        return false;
                    }
                }
                return true;
            }

            public virtual bool isEmpty() {
                return size() == 0;
            }

            public virtual bool removeAll(Collection c) {
                throw new UnsupportedOperationException();
            }

            public virtual bool retainAll(Collection c) {
                throw new UnsupportedOperationException();
            }

            /// <summary>
            /// The array is filled from the iterator, so the keys come out in ascending order.
            /// </summary>
            public virtual object[] toArray() {
                int num = size();
                if (num < 0) {
                    throw new NegativeArraySizeException();
                }
                object[] array = new object[num];
                Iterator it = iterator();
                int num2 = 0;
                while (it.hasNext()) {
                    array[num2] = it.next();
                    num2++;
                }
                return array;
            }

            public virtual object[] toArray(object[] a) {
                int num = size();
                // An array that is too short is replaced by a new one of the same element type,
                // sized exactly. For example, with 3 keys and a of length 1, a new length-3 array
                // is filled and returned.
                if (a.Length < num) {
                    a = (object[])Array.newInstance(ObjectImpl.getClass(a).getComponentType(), num);
                }
                Iterator it = iterator();
                int num2 = 0;
                while (num2 < num) {
                    a[num2] = it.next();
                    num2++;
                }
                // A longer array gets null just past the last key. With 3 keys and a length of 5,
                // a[3] becomes null and a[4] keeps whatever it held.
                if (a.Length > num) {
                    a[num] = null;
                }
                return a;
            }

            [JavaFlags(2)]
            public KeySetClass(TreeMap owner) {
                this.owner = owner;
                ObjectImpl.getClass(owner);
            }

            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [JavaFlags(32772)]
            public virtual object MemberwiseClone() {
                ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            [JavaFlags(32769)]
            public override string ToString() {
                return ObjectImpl.jloToString(this);
            }
        }

        /// <summary>
        /// This is a live view of the owner's values, ordered by their keys. As with the key set,
        /// only reading, removal and clear are supported.
        /// </summary>
        [JavaInterfaces("1;jp/sysavo/java/util/Collection;")]
        [InnerAttribute]
        [JavaFlags(34)]
        private class ValueCollection : Collection {
            public TreeMap owner;

            public virtual Iterator iterator() {
                // Any type other than 0 makes Iter return values instead of keys.
                return new TreeMap.Iter(owner, 1);
            }

            public virtual int size() {
                return owner.size();
            }

            public virtual bool contains(object o) {
                return owner.containsValue(o);
            }

            public virtual bool remove(object o) {
                // The first entry whose value equals o goes.
                int i = owner.map.IndexOfValue(o);
                // IndexOfValue matches by Equals in key order, so a null o finds the first null
                // value.
                if (i < 0) {
                    return false;
                } else {
                    // Removal goes through the owner's remove by key, so it follows the same path
                    // and modCount update as any other removal.
                    owner.remove(owner.map.GetKey(i));
                    return true;
                }
            }

            public virtual void clear() {
                owner.clear();
            }

            public virtual bool add(object o) {
                throw new UnsupportedOperationException();
            }

            public virtual bool addAll(Collection c) {
                throw new UnsupportedOperationException();
            }

            public virtual bool containsAll(Collection c) {
                Iterator iterator = c.iterator();
                while (iterator.hasNext()) {
                    if (!contains(iterator.next())) {
                        return false;
                    }
                }
                return true;
            }

            public virtual bool isEmpty() {
                return size() == 0;
            }

            public virtual bool removeAll(Collection c) {
                throw new UnsupportedOperationException();
            }

            public virtual bool retainAll(Collection c) {
                throw new UnsupportedOperationException();
            }

            public virtual object[] toArray() {
                int num = size();
                if (num < 0) {
                    throw new NegativeArraySizeException();
                }
                object[] array = new object[num];
                Iterator it = iterator();
                int num2 = 0;
                while (it.hasNext()) {
                    array[num2] = it.next();
                    num2++;
                }
                return array;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            public virtual object[] toArray(object[] a) {
                int num = size();
                if (a.Length < num) {
                    a = (object[])Array.newInstance(ObjectImpl.getClass(a).getComponentType(), num);
                }
                Iterator it = iterator();
                int num2 = 0;
                while (num2 < num) {
                    a[num2] = it.next();
                    num2++;
                }
                if (a.Length > num) {
                    a[num] = null;
                }
                return a;
            }

            [JavaFlags(2)]
            public ValueCollection(TreeMap owner) {
                this.owner = owner;
                ObjectImpl.getClass(owner);
            }

            [JavaFlags(32772)]
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public virtual object MemberwiseClone() {
                ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            [JavaFlags(32769)]
            public override string ToString() {
                return ObjectImpl.jloToString(this);
            }
        }

        /// <summary>
        /// This is a Java-style iterator that reads one entry ahead. hasNextItem records whether
        /// the enumerator currently sits on an entry not yet returned.
        /// </summary>
        [JavaInterfaces("1;jp/sysavo/java/util/Iterator;")]
        [JavaFlags(34)]
        [InnerAttribute]
        private class Iter : Iterator {
            public TreeMap owner;
            private int type;
            private IDictionaryEnumerator enumerator;
            private bool hasNextItem;

            [JavaFlags(0)]
            public Iter(TreeMap owner, int type) {
                this.owner = owner;
                ObjectImpl.getClass(owner);
                this.type = type;
                // The enumerator is taken once here. Changing the map afterwards makes its next
                // MoveNext throw InvalidOperationException, as SortedList enumerators do.
                enumerator = owner.map.GetEnumerator();
                hasNextItem = enumerator.MoveNext();
            }

            public virtual bool hasNext() {
                return hasNextItem;
            }

            public virtual object next() {
                DictionaryEntry currentEntry;
                if (hasNextItem) {
                    currentEntry = enumerator.Entry;
                } else {
                    throw new NoSuchElementException();
                }
                // Advancing before returning keeps hasNext accurate for the next call. Once the
                // entries run out, next throws NoSuchElementException.
                hasNextItem = enumerator.MoveNext();
                return type != 0 ? currentEntry.Value : currentEntry.Key;
            }

            public virtual void remove() {
                throw new UnsupportedOperationException();
            }

            [JavaFlags(32772)]
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public virtual object MemberwiseClone() {
                ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            [JavaFlags(32769)]
            public override string ToString() {
                return ObjectImpl.jloToString(this);
            }
        }

        /// <summary>
        /// This is the single comparer shared by map; it is created in initFields.
        /// </summary>
        private Comp comp;
        private Comparator m_comparator;
        private Set m_keySet;
        private Collection m_values;
        /// <summary>
        /// put raises this when the previous value was null, and remove raises it when the key was
        /// present.
        /// </summary>
        private int modCount;
        /// <summary>
        /// This holds the entries sorted by comp; every operation and view reads or writes through
        /// it.
        /// </summary>
        private SortedList map;

        public TreeMap()
            : this((Comparator)null) {
        }

        /// <summary>
        /// initFields must run first because it creates comp and resets m_comparator to null. The
        /// comparator is assigned after that, and only then is the SortedList built around comp.
        /// </summary>
        public TreeMap(Comparator c) {
            initFields();
            m_comparator = c;
            map = new SortedList(comp);
        }

        /// <summary>
        /// Uses natural ordering, then copies each of m's keys in through put.
        /// </summary>
        public TreeMap(Map m)
            : this((Comparator)null) {
            putAll(m);
        }

        public virtual Comparator comparator() {
            return m_comparator;
        }

        public virtual int size() {
            return map.Count;
        }

        public virtual void clear() {
            map.Clear();
        }

        public virtual bool containsValue(object value) {
            return map.ContainsValue(value);
        }

        public virtual bool containsKey(object key) {
            if (key == null) {
                throw new NullPointerException();
            }
            return map.ContainsKey(key);
        }

        public virtual object get(object key) {
            if (key == null) {
                throw new NullPointerException();
            }
            // SortedList's indexer gives null for an absent key, so a null result means either
            // that the key is absent or that it is mapped to null.
            return map[key];
        }

        public virtual bool isEmpty() {
            return size() == 0;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual object put(object key, object value) {
            // get enforces the non-null key here. A null old value, whether the key was absent or
            // held null, raises modCount. For example, put(k, 1) on an empty map returns null and
            // raises modCount, and a later put(k, 2) returns 1 and leaves modCount alone.
            object oldValue = get(key);
            if (oldValue == null) {
                modCount++;
            }
            // The indexer either inserts a new key at its sorted position or replaces the value of
            // an existing one.
            map[key] = value;
            return oldValue;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual object remove(object key) {
            // A key mapped to null is removed too, and null is returned for it.
            object oldValue = get(key);
            if (map.ContainsKey(key)) {
                modCount++;
                map.Remove(key);
            }
            return oldValue;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void putAll(Map t) {
            // Reads through t's key set and t.get, so any Map can be the source. Each entry passes
            // through put and its null-key check.
            Iterator iterator = t.keySet().iterator();
            while (iterator.hasNext()) {
                object key = iterator.next();
                object value = t.get(key);
                put(key, value);
            }
        }

        public virtual Set keySet() {
            // The view is created on first use and cached, so later calls return the same live
            // view.
            if (m_keySet == null) {
                m_keySet = new TreeMap.KeySetClass(this);
            }

            return m_keySet;
        }

        public virtual Collection values() {
            if (m_values == null) {
                m_values = new TreeMap.ValueCollection(this);
            }
            return m_values;
        }

        public virtual Set entrySet() {
            throw new UnsupportedOperationException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [JavaFlags(32770)]
        private void initFields() {
            comp = new TreeMap.Comp(this);
            m_comparator = null;
            m_keySet = null;
            m_values = null;
            modCount = 0;
        }

        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [JavaFlags(32772)]
        public virtual object MemberwiseClone() {
            ObjectImpl.clone(this);
            // The copy gets its own table and views, so changing it leaves this map alone.
            TreeMap t = (TreeMap)base.MemberwiseClone();
            // The copy keeps the same comp, whose owner is still this map, so the copy's keys are
            // ordered by this map's comparator.
            t.map = new SortedList(map, comp);
            t.m_keySet = null;
            t.m_values = null;
            return t;
        }

        /// <summary>
        /// ICloneable.Clone returns the same copy that MemberwiseClone makes.
        /// </summary>
        object System.ICloneable.Clone() {
            return MemberwiseClone();
        }

        [JavaFlags(32769)]
        public override string ToString() {
            return ObjectImpl.jloToString(this);
        }
    }
}
