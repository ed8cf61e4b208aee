/*
 * Checks a library of Java-style utility classes against the behaviour of their Java counterparts:
 * lists with sub-list views and iterators, Vector and Stack, Hashtable and HashMap, Properties
 * parsing, sorted maps and sets, Arrays, Date and a native zlib binding. Util joins iterators into
 * comma-separated strings so a whole order is checked in one assertion, and it builds lists and
 * Properties from plain values. Reverse gives ordering through Comparator, and Version through
 * Comparable only. QueueOut and QueueIn stand in for Java's object streams, so ArrayList's private
 * serialization hooks can be called through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using jp.sysavo.java.util;
using jp.sysavo.java.util.zip;
using Xunit;

// Mono 6.8 can fail when two threads bind their first native calls at the same moment (the Zlib
// tests), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JavaUtil.Tests
{
	static class Util
	{
		public static string Join(Iterator it)
		{
			StringBuilder sb = new StringBuilder();
			while (it.hasNext())
				sb.Append(sb.Length > 0 ? "," : "").Append(it.next());
			return sb.ToString();
		}

		public static ArrayList List(params object[] items)
		{
			return (ArrayList)Arrays.asList(items);
		}

		public static Properties Load(string text)
		{
			Properties p = new Properties();
			// ISO-8859-1 gives one byte per character, so é arrives as a single byte. The cast
			// through object lets the runtime reuse the byte[] as an sbyte[] of the same size.
			p.load(new global::java.io.ByteArrayInputStream((sbyte[])(object)Encoding.GetEncoding("ISO-8859-1").GetBytes(text)));
			return p;
		}
	}

	class Reverse : Comparator
	{
		/// <summary>
		/// Comparing b to a reverses natural order. The elements must be IComparable.
		/// </summary>
		public int compare(object a, object b) { return ((IComparable)b).CompareTo(a); }
	}

	// ordered through Java's Comparable only
	class Version : global::java.lang.Comparable
	{
		public int N;
		public int compareTo(object o) { return N - ((Version)o).N; }
	}

	// the serialization hooks' streams, as a queue of the values written
	class QueueOut : global::java.io.ObjectOutputStream
	{
		public readonly Queue<object> Items = new Queue<object>();
		/// <summary>
		/// defaultWriteObject does nothing, so only explicit writeInt/writeObject values reach the
		/// queue, in order. QueueIn hands them back in that order, and reading past the end throws
		/// from Dequeue.
		/// </summary>
		public override void defaultWriteObject() { }
		public override void writeInt(int v) { Items.Enqueue(v); }
		public override void writeObject(object o) { Items.Enqueue(o); }
	}

	class QueueIn : global::java.io.ObjectInputStream
	{
		readonly Queue<object> items;
		public QueueIn(Queue<object> items) { this.items = items; }
		public override void defaultReadObject() { }
		public override int readInt() { return (int)items.Dequeue(); }
		public override object readObject() { return items.Dequeue(); }
	}

	public class FeatureTests
	{
		[Fact]
		public void ListOperationsSubListAndIterators()
		{
			// add at 1 gives a,x,b,c,d,e. set returns the old "a", remove(1) works by index and
			// returns "x", and remove("e") works by value and returns true.
			ArrayList l = Util.List("a", "b", "c", "d", "e");
			l.add(1, "x");
			Assert.Equal("a", l.set(0, "A"));
			Assert.Equal("x", l.remove(1));
			Assert.True(l.remove("e"));
			Assert.Equal("A,b,c,d", Util.Join(l.iterator()));

			// the sub-list is a view: what it changes shows in the list
			List sub = l.subList(1, 3);
			Assert.True(sub.contains("c"));
			Assert.Equal(1, sub.indexOf("c"));
			sub.add("y");
			Assert.Equal(new object[] { "b", "c", "y" }, sub.toArray());
			Assert.Equal("A,b,c,y,d", Util.Join(l.iterator()));
			sub.clear();
			Assert.Equal("A,d", Util.Join(l.iterator()));

			// serialized and read back through its hooks, a list holds what it held
			ArrayList small = new ArrayList();
			small.add("p");
			small.add(null);
			QueueOut w = new QueueOut();
			// The hooks are private, so reflection calls them. The null must survive, and an empty
			// queue at the end shows that every value written was read.
			typeof(ArrayList).GetMethod("writeObject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(small, new object[] { w });
			ArrayList back = new ArrayList();
			typeof(ArrayList).GetMethod("readObject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(back, new object[] { new QueueIn(w.Items) });
			Assert.Equal("p,", Util.Join(back.iterator()));
			Assert.Empty(w.Items);

			// Starting at 2 on A,d, previous gives d, set replaces it with D, and add puts z
			// before the cursor: A,z,D with nextIndex 2. The iterator then removes A.
			ListIterator li = l.listIterator(2);
			Assert.Equal("d", li.previous());
			li.set("D");
			li.add("z");
			Assert.Equal(2, li.nextIndex());
			Iterator it = l.iterator();
			it.next();
			it.remove();
			Assert.Equal("z,D", Util.Join(l.iterator()));

			// adding a list to itself ends
			Assert.True(l.addAll(l));
			// With l = z,D the first addAll gives z,D,z,D. The second inserts a copy of those four
			// at index 1, so eight items.
			Assert.True(l.addAll(1, l));
			Assert.Equal("z,z,D,z,D,D,z,D", Util.Join(l.iterator()));
		}

		[Fact]
		public void VectorAndStack()
		{
			Vector v = new Vector();
			v.addElement("a");
			// b goes in before a, then c replaces a. copyInto leaves the third slot null.
			v.insertElementAt("b", 0);
			v.setElementAt("c", 1);
			object[] copy = new object[3];
			v.copyInto(copy);
			Assert.Equal(new object[] { "b", "c", null }, copy);
			Assert.Equal(2, v.size());
			Enumeration e = v.elements();
			Assert.Equal("b", e.nextElement());
			Assert.Equal("c", v.lastElement());
			Assert.IsType<Vector>(v.MemberwiseClone());

			Stack s = new Stack();
			s.push(1);
			s.push(2);
			s.push(3);
			// search counts from the top, starting at 1, so with 1,2,3 pushed the 1 is third. pop
			// on an empty stack throws and does not return null.
			Assert.Equal(3, s.search(1));
			Assert.Equal(3, s.pop());
			Assert.Equal(2, s.peek());
			s.pop();
			s.pop();
			Assert.True(s.empty());
			Assert.Throws<EmptyStackException>(() => s.pop());
		}

		[Fact]
		public void HashtableMapsKeysToValues()
		{
			// put returns the value it replaces, null the first time. contains checks values and
			// containsKey checks keys, and "v1" is both.
			Hashtable h = new HashMap();
			Assert.Null(h.put("k1", "v1"));
			h.put("v1", "other");
			Assert.Equal("v1", h.put("k1", "v1"));
			Assert.True(h.containsKey("v1"));
			Assert.True(h.contains("other"));

			// values().remove takes out the entry holding that value, not the key of that name
			Assert.True(h.values().remove("v1"));
			Assert.Equal("{v1=other}", h.ToString());

			// The clone keeps the HashMap type and is independent: adding to it leaves h at one
			// entry. remove of a missing key gives null, and get(null) throws
			// NullPointerException.
			Hashtable c = (Hashtable)((ICloneable)h).Clone();
			Assert.IsType<HashMap>(c);
			c.put("new", "x");
			Assert.Equal(1, h.size());
			Assert.Equal(2, c.size());
			Assert.Null(h.remove("missing"));
			Assert.Throws<global::java.lang.NullPointerException>(() => h.get(null));
		}

		[Fact]
		public void PropertiesLoad()
		{
			// Lines starting with # or ! and blank lines are skipped. Key and value are trimmed, a
			// '=' after the first stays in the value, a key alone gets "", a trailing backslash
			// joins the next line, and for a repeated key the last value wins, leaving five keys.
			Properties p = Util.Load("# comment\r\n! also a comment\r\n\r\n  name = caf\u00e9  \r\nurl=http://host/?a=b\nflag\nlong = one \\\ntwo\nname2=last\nname2=wins");
			Assert.Equal("caf\u00e9", p.getProperty("name"));
			Assert.Equal("http://host/?a=b", p.getProperty("url"));
			Assert.Equal("", p.getProperty("flag"));
			Assert.Equal("one  two", p.getProperty("long"));
			Assert.Equal("wins", p.getProperty("name2"));
			Assert.Equal("dflt", p.getProperty("none", "dflt"));
			Assert.Equal(5, p.size());
			// A value that is not a string is stored, but getProperty returns null for it.
			p.put("num", 5);
			Assert.Null(p.getProperty("num"));
		}

		[Fact]
		public void TreeMapKeepsKeysInOrder()
		{
			TreeMap t = new TreeMap();
			// Keys put in any order come back sorted, and values follow key order.
			// values().remove("v3") takes out key 3.
			foreach (int k in new[] { 5, 1, 4, 2, 3 })
				t.put(k, "v" + k);
			Assert.Equal("1,2,3,4,5", Util.Join(t.keySet().iterator()));
			Assert.Equal("v1,v2,v3,v4,v5", Util.Join(t.values().iterator()));
			Assert.True(t.values().remove("v3"));
			Assert.False(t.containsKey(3));

			TreeMap copy = (TreeMap)((ICloneable)t).Clone();
			copy.put(0, "v0");
			Assert.Equal(4, t.size());

			// putAll into a map with the Reverse comparator reorders the four remaining keys
			// downwards.
			TreeMap r = new TreeMap(new Reverse());
			r.putAll(t);
			Assert.Equal("5,4,2,1", Util.Join(r.keySet().iterator()));
		}

		[Fact]
		public void SetsKeepOneOfEachElement()
		{
			TreeSet t = new TreeSet();
			Assert.True(t.add(3));
			Assert.True(t.add(1));
			// add gives false for a duplicate. addAll gives true because 2 and 4 are new, and
			// false when every element is already there.
			Assert.False(t.add(3));
			Assert.True(t.addAll(Util.List(2, 1, 4)));
			Assert.Equal("1,2,3,4", Util.Join(t.iterator()));

			HashSet h = new HashSet(Util.List("a", "b", "a"));
			Assert.False(h.add("b"));
			Assert.False(h.addAll(Util.List("a")));
			Assert.True(h.add("c"));
			Assert.Equal("a,b,c", Util.Join(h.iterator()));
		}

		[Fact]
		public void ArraysSortSearchCompareFill()
		{
			int[] a = { 9, 4, 7, 1, 8 };
			// Only indices 1 to 3 are sorted, the end being exclusive, so 4,7,1 becomes 1,4,7.
			// After the full sort, 1,4,7,8,9 puts 8 at index 3, and the missing 5 gives a negative
			// result.
			Arrays.sort(a, 1, 4);
			Assert.Equal(new[] { 9, 1, 4, 7, 8 }, a);
			Arrays.sort(a);
			Assert.Equal(3, Arrays.binarySearch(a, 8));
			Assert.True(Arrays.binarySearch(a, 5) < 0);

			object[] o = { 2, 3, 1 };
			Arrays.sort(o, new Reverse());
			Assert.Equal(new object[] { 3, 2, 1 }, o);
			// The search must use the comparator the array was sorted with.
			Assert.Equal(1, Arrays.binarySearch(o, 2, new Reverse()));

			// Doubles compare by bits: NaN equals NaN, 0.0 and -0.0 differ, and null elements are
			// equal to each other.
			Assert.True(Arrays.equals(new[] { double.NaN }, new[] { 0.0 / 0.0 }));
			Assert.False(Arrays.equals(new[] { 0.0 }, new[] { -0.0 }));
			Assert.True(Arrays.equals(new object[] { "a", null }, new object[] { "a", null }));

			long[] f = new long[4];
			// fill covers 1 to 2, the end being exclusive. from > to throws
			// IllegalArgumentException, and an end past the length throws
			// ArrayIndexOutOfBoundsException.
			Arrays.fill(f, 1, 3, 7L);
			Assert.Equal(new long[] { 0, 7, 7, 0 }, f);
			Assert.Throws<global::java.lang.IllegalArgumentException>(() => Arrays.fill(f, 3, 1, 0L));
			Assert.Throws<global::java.lang.ArrayIndexOutOfBoundsException>(() => Arrays.sort(a, 0, 9));

			object[] v = { new Version { N = 5 }, new Version { N = 1 }, new Version { N = 3 } };
			Arrays.sort(v);
			Assert.Equal(2, Arrays.binarySearch(v, new Version { N = 5 }));
			// After the sort, N runs 1,3,5. The missing 2 belongs at index 1, so the result is
			// -(1) - 1 = -2.
			Assert.Equal(-2, Arrays.binarySearch(v, new Version { N = 2 }));

			object[] src = { "x" };
			// The list from asList is checked to leave src unchanged when it is set.
			List l = Arrays.asList(src);
			l.set(0, "y");
			Assert.Equal("x", src[0]);
		}

		[Fact]
		public void DateFieldsAndToString()
		{
			// Month 11 is zero-based, the twelfth month. getDay 0 is Sunday, matching "Sun" in the
			// string, and the zone prints as UTC or as a signed four-digit offset.
			Date d = new Date(100, 11, 3, 7, 8, 9);
			Assert.Equal(2000, d.getYear());
			Assert.Equal(11, d.getMonth());
			Assert.Equal(0, d.getDay());
			Assert.Matches(new Regex(@"^Sun Dec 03 07:08:09 (UTC|[+-]\d{4}) 2000$"), d.ToString());
		}

		[Fact]
		public void ZlibRoundTripInManyCalls()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 3000; i++)
				sb.Append("line ").Append(i * 7919 % 1000).Append('\n');
			byte[] input = Encoding.ASCII.GetBytes(sb.ToString());
			byte[] packed = new byte[input.Length];
			byte[] output = new byte[input.Length];
			// Pinned so the addresses handed to native zlib stay valid across the GC.Collect
			// calls. The finally block frees them.
			GCHandle hi = GCHandle.Alloc(input, GCHandleType.Pinned), hp = GCHandle.Alloc(packed, GCHandleType.Pinned), ho = GCHandle.Alloc(output, GCHandleType.Pinned);
			try
			{
				Zlib.ZStream d = new Zlib.ZStream();
				// next_out is set once. zlib advances it itself, so each call's 256 bytes follow
				// the previous ones, and the loop ends on Z_STREAM_END, on any other code, or
				// after 1000 calls.
				Assert.Equal(Zlib.Z_OK, Zlib.deflateInit2(d, Zlib.Z_DEFAULT_COMPRESSION, Zlib.Z_DEFLATED, Zlib.MAX_WBITS, 8, Zlib.Z_DEFAULT_STRATEGY));
				d.next_in = hi.AddrOfPinnedObject();
				d.avail_in = input.Length;
				d.next_out = hp.AddrOfPinnedObject();
				int rc, calls = 0;
				do
				{
					// small output windows: many calls, with collections in between
					d.avail_out = 256;
					rc = Zlib.deflate(d, Zlib.Z_FINISH);
					calls++;
					GC.Collect();
				} while (rc == Zlib.Z_OK && calls < 1000);
				Assert.Equal(Zlib.Z_STREAM_END, rc);
				// More than two calls show that the output really came in pieces.
				Assert.True(calls > 2);
				Assert.Equal(input.Length, d.total_in);
				Assert.Equal(Zlib.Z_OK, Zlib.deflateEnd(d));

				Zlib.ZStream inf = new Zlib.ZStream();
				Assert.Equal(Zlib.Z_OK, Zlib.inflateInit(inf));
				inf.next_in = hp.AddrOfPinnedObject();
				// Inflate reads exactly the bytes deflate wrote, its total_out.
				inf.avail_in = d.total_out;
				inf.next_out = ho.AddrOfPinnedObject();
				inf.avail_out = output.Length;
				Assert.Equal(Zlib.Z_STREAM_END, Zlib.inflate(inf, Zlib.Z_FINISH));
				Assert.Equal(input.Length, inf.total_out);
				Assert.Equal(input, output);
				Assert.Equal(Zlib.Z_OK, Zlib.inflateEnd(inf));
			}
			finally
			{
				hi.Free(); hp.Free(); ho.Free();
			}
		}
	}
}
