// A stand-in for the J# runtime's java.io classes (vjslib), which are not served: only the members
// that 001_jpsysavojava calls. Reading is byte by byte, ISO 8859-1 (the one encoding the code asks for).
namespace java.io
{
	public interface Serializable { }

	/// <summary>Types of the Java serialization hooks; nothing here writes Java's stream format.</summary>
	public abstract class ObjectOutputStream
	{
		public abstract void defaultWriteObject();
		public abstract void writeInt(int v);
		public abstract void writeObject(object o);
	}

	public abstract class ObjectInputStream
	{
		public abstract void defaultReadObject();
		public abstract int readInt();
		public abstract object readObject();
	}

	public abstract class InputStream
	{
		/// <summary>The next byte (0-255), or -1 at the end of the stream.</summary>
		public abstract int read();
	}

	public class ByteArrayInputStream : InputStream
	{
		private readonly sbyte[] buf;
		private int pos;
		public ByteArrayInputStream(sbyte[] buf) { this.buf = buf; }
		public override int read() { return pos < buf.Length ? (byte)buf[pos++] : -1; }
	}

	public abstract class Reader
	{
		public abstract int read();
	}

	public class InputStreamReader : Reader
	{
		private readonly InputStream @in;
		/// <summary>Each byte is one char (ISO 8859-1, "8859_1").</summary>
		public InputStreamReader(InputStream @in, string enc) { this.@in = @in; }
		public override int read() { return @in.read(); }
	}

	public class BufferedReader : Reader
	{
		private readonly Reader @in;
		private int pushedBack = -2;
		public BufferedReader(Reader @in) { this.@in = @in; }
		public override int read()
		{
			int c = pushedBack != -2 ? pushedBack : @in.read();
			pushedBack = -2;
			return c;
		}
		/// <summary>A line ends at "\n", "\r" or "\r\n"; null at the end of the stream.</summary>
		public string readLine()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int c = read();
			if (c == -1)
				return null;
			while (c != -1 && c != '\n' && c != '\r')
			{
				sb.Append((char)c);
				c = read();
			}
			if (c == '\r' && (pushedBack = @in.read()) == '\n')
				pushedBack = -2;
			return sb.ToString();
		}
	}

	public abstract class OutputStream { }
	public class PrintStream : OutputStream { }
	public abstract class Writer { }
	public class PrintWriter : Writer { }
}
