/*
 * Checks that the Java-style collections, the Properties loader and the zlib binding keep Java's
 * and zlib's rules: fail-fast iterators and sublists, Java string and list hashing, decoding of
 * properties escapes, and zlib's return codes for bad input. Each test builds its own objects, so
 * the tests share no state.
 */
using System;
using System.Runtime.InteropServices;
using jp.sysavo.java.util;
using jp.sysavo.java.util.zip;
using Xunit;

namespace JavaUtil.Tests
{
	public class RuleTests
	{
		[Fact]
		public void ListIteratorsAndSubListsFailFast()
		{
			ArrayList l = Util.List(1, 2, 3);
			Iterator it = l.iterator();
			it.next();
			l.add(4);
			// Adding to the list is a structural change, so an iterator made before the add throws
			// on its next step.
			Assert.Throws<ConcurrentModificationException>(() => it.next());

			// the iterator's own removal keeps it valid; a second remove without next is refused
			it = l.iterator();
			it.next();
			it.remove();
			// The list is now [2, 3, 4], so after the refused second remove the iterator still
			// yields 2.
			Assert.Throws<global::java.lang.IllegalStateException>(() => it.remove());
			Assert.Equal(2, it.next());

			List sub = l.subList(0, 2);
			// Removing from the backing list invalidates the sublist, and even size() checks for
			// this.
			l.remove(0);
			Assert.Throws<ConcurrentModificationException>(() => sub.size());

			it = l.iterator();
			while (it.hasNext()) it.next();
			Assert.Throws<NoSuchElementException>(() => it.next());
		}

		[Fact]
		public void HashtableIteratorFailsOnNewKeyButNotOnReplacedValue()
		{
			Hashtable h = new Hashtable();
			h.put("a", 1);
			h.put("b", 2);
			Iterator keys = h.keySet().iterator();
			while (keys.hasNext())
			{
				object k = keys.next();
				// Replacing the value of a key that is already present is not a structural change,
				// so the loop over the keys runs to its end.
				h.put(k, (int)h.get(k) * 10);
			}
			Assert.Equal(10, h.get("a"));
			Assert.Equal(20, h.get("b"));

			keys = h.keySet().iterator();
			keys.next();
			h.put("c", 3);
			// A new key is a structural change, and both hasNext and next check for it.
			Assert.Throws<ConcurrentModificationException>(() => keys.hasNext());
			Assert.Throws<ConcurrentModificationException>(() => keys.next());
		}

		[Fact]
		public void StringsHashAsInJava()
		{
			// "Aa" and "BB" share Java's hash 2112; both stay apart as keys
			Hashtable h = new Hashtable();
			h.put("Aa", 1);
			h.put("BB", 2);
			Assert.Equal(1, h.get("Aa"));
			Assert.Equal(2, h.get("BB"));

			// a list hashes as Java's List.hashCode, so equal lists hash alike
			Assert.Equal(4066, Util.List("a", "b").GetHashCode());
			Assert.Equal(Util.List("a", null).GetHashCode(), Util.List("a", null).GetHashCode());
			Assert.Equal(Util.List("a", "b"), Util.List("a", "b"));
		}

		[Fact]
		public void PropertiesDecodeEscapes()
		{
			// In this source, odd=end is followed by two backslashes and a newline, and key\ one
			// and v\=w hold escaped separators.
			Properties p = Util.Load("tab=a\\tb\nnl=1\\n2\\r\\f\nuni=\\u00e9\\u20AC\npath=C:\\\\dir\\\\x\nkey\\ one=v\\=w\nodd=end\\\\\nnext=1");
			Assert.Equal("a\tb", p.getProperty("tab"));
			Assert.Equal("1\n2\r\f", p.getProperty("nl"));
			Assert.Equal("\u00e9\u20ac", p.getProperty("uni"));
			Assert.Equal("C:\\dir\\x", p.getProperty("path"));
			Assert.Equal("v=w", p.getProperty("key one"));
			// an even number of backslashes does not continue the line
			Assert.Equal("end\\", p.getProperty("odd"));
			Assert.Equal("1", p.getProperty("next"));
		}

		[Fact]
		public void ZlibReportsBadDataAndBadStreams()
		{
			byte[] junk = { 1, 2, 3, 4, 5, 6, 7, 8 };
			byte[] output = new byte[64];
			// Both arrays are pinned so that the native inflate can read and write them through
			// the raw addresses in next_in and next_out; the finally block frees the handles even
			// when an assertion fails.
			GCHandle hj = GCHandle.Alloc(junk, GCHandleType.Pinned), ho = GCHandle.Alloc(output, GCHandleType.Pinned);
			try
			{
				Zlib.ZStream inf = new Zlib.ZStream();
				Assert.Equal(Zlib.Z_OK, Zlib.inflateInit2(inf, Zlib.MAX_WBITS));
				inf.next_in = hj.AddrOfPinnedObject();
				inf.avail_in = junk.Length;
				inf.next_out = ho.AddrOfPinnedObject();
				inf.avail_out = output.Length;
				Assert.Equal(Zlib.Z_DATA_ERROR, Zlib.inflate(inf, Zlib.Z_NO_FLUSH));
				Assert.Equal("incorrect header check", Marshal.PtrToStringAnsi(inf.msg));
				// inflateEnd still succeeds on a stream that has stopped with a data error.
				Assert.Equal(Zlib.Z_OK, Zlib.inflateEnd(inf));

				// A stream that was never initialised, and a null stream, give Z_STREAM_ERROR
				// rather than an exception.
				Assert.Equal(Zlib.Z_STREAM_ERROR, Zlib.deflate(new Zlib.ZStream(), Zlib.Z_FINISH));
				Assert.Equal(Zlib.Z_STREAM_ERROR, Zlib.inflate(null, Zlib.Z_FINISH));
				Assert.StartsWith("1.", Zlib.zlibVersion());
			}
			finally
			{
				hj.Free(); ho.Free();
			}
		}
	}
}
