using System;
using System.Runtime.InteropServices;
using System.Text;
using jp.sysavo.java.util;
using jp.sysavo.java.util.zip;
using jp.sysavo.java.awt.font;

namespace JavaUtil
{
	/// <summary>Uses each part of the jp.sysavo.java.util port once and prints what it gives.</summary>
	class Program
	{
		/// <summary>
		/// Orders strings by length only, so two strings of the same length compare as equal.
		/// </summary>
		class ByLength : Comparator
		{
			/// <summary>
			/// Lengths are never negative, so the subtraction cannot overflow.
			/// </summary>
			public int compare(object a, object b) { return ((string)a).Length - ((string)b).Length; }
		}

		static string Join(Iterator it)
		{
			StringBuilder sb = new StringBuilder("[");
			while (it.hasNext())
				sb.Append(sb.Length > 1 ? ", " : "").Append(it.next());
			return sb.Append("]").ToString();
		}

		static void Main()
		{
			// ArrayList, its sub-list and list iterator
			ArrayList list = new ArrayList();
			for (int i = 0; i < 5; i++)
				list.add("item" + i);
			// The end index is exclusive, so the sub-list holds items 1 to 3.
			List middle = list.subList(1, 4);
			// Index 0 of the sub-list is "item1", which is index 1 of the list.
			middle.remove(0);
			middle.add("added");
			ListIterator li = list.listIterator();
			while (li.hasNext())
				if ("item3".Equals(li.next()))
					li.set("ITEM3");
			Console.WriteLine("ArrayList:  " + Join(list.iterator()) + ", sub-list " + Join(middle.iterator()));

			// Vector and Stack
			Vector v = new Vector();
			v.addElement("a");
			// Inserting at 0 puts "b" before "a", so copy holds "b","a"; copy must be at least as
			// long as the vector.
			v.insertElementAt("b", 0);
			object[] copy = new object[2];
			v.copyInto(copy);
			Stack stack = new Stack();
			stack.push("bottom");
			stack.push("top");
			// Concatenation evaluates left to right, so pop takes "top" before peek sees "bottom";
			// Java's search counts from 1 at the top.
			Console.WriteLine("Vector:     " + copy[0] + "," + copy[1] + "; Stack pop " + stack.pop() + ", peek " + stack.peek() + ", search(bottom) " + stack.search("bottom"));

			// Hashtable and HashMap
			Hashtable table = new HashMap();
			table.put("one", 1);
			table.put("two", 2);
			// Removes the mapping whose value is 2, which leaves only "one".
			table.values().remove(2);
			// Object.MemberwiseClone is protected, so this call compiles only against a public
			// member of the port.
			Console.WriteLine("Hashtable:  " + table + ", get(one) " + table.get("one") + ", clone is " + table.MemberwiseClone().GetType().Name);

			// Properties.load
			Properties props = new Properties();
			byte[] text = Encoding.GetEncoding("ISO-8859-1").GetBytes("# settings\nname = caf\u00e9\npath=C:\\\\temp\\\\new\nsign=\\u00a7 1\ngreeting=Hello\\\nworld\n");
			// The CLR lets byte[] pass as sbyte[] through object, with the same elements read as
			// signed.
			props.load(new global::java.io.ByteArrayInputStream((sbyte[])(object)text));
			// "port" is not in the text, so the default "8080" comes back.
			Console.WriteLine("Properties: name=" + props.getProperty("name") + " path=" + props.getProperty("path") + " sign=" + props.getProperty("sign") + " greeting=" + props.getProperty("greeting") + " port=" + props.getProperty("port", "8080"));

			// TreeMap, natural order and a comparator
			TreeMap tree = new TreeMap();
			tree.put(30, "thirty");
			tree.put(10, "ten");
			tree.put(20, "twenty");
			TreeMap byLength = new TreeMap(new ByLength());
			byLength.put("ccc", 3);
			byLength.put("a", 1);
			byLength.put("bb", 2);
			// Keys come out as 10, 20, 30 and values follow key order; byLength gives a, bb, ccc.
			Console.WriteLine("TreeMap:    " + Join(tree.keySet().iterator()) + " " + Join(tree.values().iterator()) + ", by length " + Join(byLength.keySet().iterator()));

			// HashSet, TreeSet and Collections.EMPTY_SET (list-backed sets)
			HashSet set = new HashSet();
			set.add("x");
			TreeSet treeSet = new TreeSet();
			treeSet.add("y");
			Console.WriteLine("Sets:       HashSet " + Join(set.iterator()) + ", TreeSet " + Join(treeSet.iterator()) + ", EMPTY_SET size " + Collections.EMPTY_SET.size());

			// Arrays
			int[] numbers = { 5, 3, 9, 1 };
			// binarySearch needs the sorted array; 9 then sits at index 3 of 1,3,5,9.
			Arrays.sort(numbers);
			object[] words = { "pear", "fig", "banana" };
			// By length: fig, pear, banana.
			Arrays.sort(words, new ByLength());
			double[] nan = { double.NaN };
			// Java's Arrays.equals compares bit patterns, so NaN matches NaN here, unlike ==.
			Console.WriteLine("Arrays:     " + string.Join(",", numbers) + " binarySearch(9) " + Arrays.binarySearch(numbers, 9) + ", " + string.Join(",", words) + ", NaN arrays equal " + Arrays.equals(nan, new double[] { 0.0 / 0.0 }) + ", asList " + Join(Arrays.asList(words).iterator()));

			// Date
			Date date = new Date(124, 0, 15, 9, 5, 0);
			// getDay gives the day of the week, not of the month.
			Console.WriteLine("Date:       " + date + " (year " + date.getYear() + ", month " + date.getMonth() + ", day " + date.getDay() + ")");

			// Zlib through the system's libz
			byte[] input = Encoding.ASCII.GetBytes("zlib zlib zlib zlib zlib zlib zlib zlib zlib zlib");
			// Deflate with Z_FINISH returns Z_STREAM_END in one call only if all output fits; 200
			// bytes is ample for 50.
			byte[] packed = new byte[200];
			byte[] unpacked = new byte[200];
			// Pinned so the addresses given to native zlib stay fixed until Free.
			GCHandle hIn = GCHandle.Alloc(input, GCHandleType.Pinned), hPacked = GCHandle.Alloc(packed, GCHandleType.Pinned), hOut = GCHandle.Alloc(unpacked, GCHandleType.Pinned);
			Zlib.ZStream d = new Zlib.ZStream();
			Zlib.deflateInit2(d, Zlib.Z_BEST_COMPRESSION, Zlib.Z_DEFLATED, Zlib.MAX_WBITS, 8, Zlib.Z_DEFAULT_STRATEGY);
			d.next_in = hIn.AddrOfPinnedObject();
			d.avail_in = input.Length;
			d.next_out = hPacked.AddrOfPinnedObject();
			d.avail_out = packed.Length;
			int rc = Zlib.deflate(d, Zlib.Z_FINISH);
			Zlib.deflateEnd(d);
			Zlib.ZStream inf = new Zlib.ZStream();
			Zlib.inflateInit(inf);
			inf.next_in = hPacked.AddrOfPinnedObject();
			// Only the bytes deflate actually wrote are fed to inflate.
			inf.avail_in = d.total_out;
			inf.next_out = hOut.AddrOfPinnedObject();
			inf.avail_out = unpacked.Length;
			int rc2 = Zlib.inflate(inf, Zlib.Z_FINISH);
			Zlib.inflateEnd(inf);
			// Freed only after both streams have ended, when zlib no longer holds the pointers.
			hIn.Free(); hPacked.Free(); hOut.Free();
			Console.WriteLine("Zlib " + Zlib.zlibVersion() + ": " + input.Length + " bytes -> " + d.total_out + " (deflate " + (rc == Zlib.Z_STREAM_END ? "Z_STREAM_END" : rc.ToString()) + ") -> " + inf.total_out + " (inflate " + (rc2 == Zlib.Z_STREAM_END ? "Z_STREAM_END" : rc2.ToString()) + "): \"" + Encoding.ASCII.GetString(unpacked, 0, inf.total_out) + "\"");

			// TextAttribute
			Console.WriteLine("TextAttribute: RUN_DIRECTION_RTL " + TextAttribute.RUN_DIRECTION_RTL + ", LTR " + TextAttribute.RUN_DIRECTION_LTR);

			// Exceptions
			try { new Stack().pop(); }
			catch (EmptyStackException e) { Console.WriteLine("Exceptions: empty Stack.pop throws " + e.GetType().Name); }
		}
	}
}
