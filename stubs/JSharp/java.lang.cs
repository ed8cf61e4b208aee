// A stand-in for the J# runtime's java.lang and java.lang.reflect classes (vjslib), which are not
// served: only the members that 001_jpsysavojava calls, with Java's semantics where it relies on them.
namespace java.lang
{
	public class Throwable : System.Exception
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
	}
	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}
	public class RuntimeException : Exception
	{
		public RuntimeException() { }
		public RuntimeException(string message) : base(message) { }
	}
	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException(string message) : base(message) { }
	}
	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException(string message) : base(message) { }
	}
	public class UnsupportedOperationException : RuntimeException
	{
		public UnsupportedOperationException() { }
		public UnsupportedOperationException(string message) : base(message) { }
	}
	public class NullPointerException : RuntimeException { }
	public class ClassCastException : RuntimeException { }
	public class NegativeArraySizeException : RuntimeException { }
	public class IndexOutOfBoundsException : RuntimeException
	{
		public IndexOutOfBoundsException() { }
		public IndexOutOfBoundsException(string message) : base(message) { }
	}
	public class ArrayIndexOutOfBoundsException : IndexOutOfBoundsException
	{
		public ArrayIndexOutOfBoundsException(int index) : base("Array index out of range: " + index) { }
	}

	public interface Comparable
	{
		int compareTo(object o);
	}

	public sealed class Math
	{
		public static long min(long a, long b) { return a <= b ? a : b; }
		public static int max(int a, int b) { return a >= b ? a : b; }
	}

	public sealed class Double
	{
		/// <summary>Every NaN gives the one canonical pattern, as in Java.</summary>
		public static long doubleToLongBits(double value)
		{
			return double.IsNaN(value) ? 0x7ff8000000000000L : System.BitConverter.DoubleToInt64Bits(value);
		}
	}

	public sealed class Float
	{
		public static int floatToIntBits(float value)
		{
			return float.IsNaN(value) ? 0x7fc00000 : System.BitConverter.ToInt32(System.BitConverter.GetBytes(value), 0);
		}
	}

	public sealed class Boolean
	{
		public static readonly Boolean TRUE = new Boolean(true);
		public static readonly Boolean FALSE = new Boolean(false);
		private readonly bool value;
		public Boolean(bool value) { this.value = value; }
		public bool booleanValue() { return value; }
		public override string ToString() { return value ? "true" : "false"; }
	}

	public sealed class StringBuffer
	{
		/// <summary>
		/// Appended values take .NET's ToString text, so a boxed bool appends "True" or "False" and
		/// a double 1.0 appends "1", unlike Java's "true", "false" and "1.0".
		/// </summary>
		private readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();
		/// <summary>Java's String.valueOf: null gives "null".</summary>
		public StringBuffer append(object o) { sb.Append(o == null ? "null" : o.ToString()); return this; }
		public StringBuffer insert(int offset, string s) { sb.Insert(offset, s); return this; }
		public int length() { return sb.Length; }
		/// <summary>Truncates, or pads with '\0'.</summary>
		public void setLength(int newLength) { sb.Length = newLength; }
		public override string ToString() { return sb.ToString(); }
	}

	public sealed class Class
	{
		internal readonly System.Type type;
		private Class(System.Type type) { this.type = type; }
		public static Class FromType(System.Type type) { return new Class(type); }
		public Class getComponentType() { return type.IsArray ? new Class(type.GetElementType()) : null; }
	}
}

namespace java.lang.reflect
{
	public sealed class Array
	{
		public static object newInstance(global::java.lang.Class componentType, int length)
		{
			// A negative length throws .NET's ArgumentOutOfRangeException here, not Java's
			// NegativeArraySizeException.
			return System.Array.CreateInstance(componentType.type, length);
		}
	}
}
