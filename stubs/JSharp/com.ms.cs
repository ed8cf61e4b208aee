// A stand-in for the J# runtime's com.ms.vjsharp.* and com.ms.dll classes (vjslib), which are not
// served: the compiler's attributes (metadata only), the helpers that compiled Java code calls, and
// the struct marshalling that Zlib uses; only the members that 001_jpsysavojava calls.
using System;
using System.Runtime.InteropServices;

namespace com.ms.vjsharp.cor
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class JavaFlagsAttribute : Attribute { public JavaFlagsAttribute(int flags) { } }
	[AttributeUsage(AttributeTargets.All)]
	public sealed class JavaInterfacesAttribute : Attribute { public JavaInterfacesAttribute(string interfaces) { } }
	[AttributeUsage(AttributeTargets.All)]
	public sealed class JavaThrownExceptionsAttribute : Attribute { public JavaThrownExceptionsAttribute(string exceptions) { } }
	[AttributeUsage(AttributeTargets.All)]
	public sealed class InnerAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.All)]
	public sealed class PInvokeHelperNameAttribute : Attribute { public PInvokeHelperNameAttribute(string name) { } }
	/// <summary>Names the marshalled helper type of a Java struct class.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JavaStructAttribute : Attribute
	{
		public readonly string helper;
		public JavaStructAttribute(string helper) { this.helper = helper; }
	}
}

namespace com.ms.vjsharp.lang
{
	public sealed class ObjectImpl
	{
		/// <summary>A shallow copy (Object.clone).</summary>
		public static object clone(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(o, null);
		}
		/// <summary>Compiled Java calls it on an outer instance as its null check.</summary>
		public static global::java.lang.Class getClass(object o)
		{
			if (o == null)
				throw new global::java.lang.NullPointerException();
			return global::java.lang.Class.FromType(o.GetType());
		}
		/// <summary>Object.toString: class name, '@', hash code in hex.</summary>
		public static string jloToString(object o) { return o.GetType().FullName + "@" + o.GetHashCode().ToString("x"); }
		public static string toString(object o) { return o == null ? "null" : o.ToString(); }
	}

	/// <summary>java.lang.String's methods on System.String, with Java's semantics.</summary>
	public sealed class StringImpl
	{
		public static int hashCode(string s)
		{
			int h = 0;
			foreach (char c in s)
				h = unchecked(31 * h + c);
			return h;
		}
		public static int length(string s) { return s.Length; }
		public static char charAt(string s, int index) { return s[index]; }
		/// <summary>Strips every char up to ' ' from both ends.</summary>
		public static string trim(string s)
		{
			int b = 0, e = s.Length;
			while (b < e && s[b] <= ' ') b++;
			while (e > b && s[e - 1] <= ' ') e--;
			return s.Substring(b, e - b);
		}
		public static string substring(string s, int beginIndex, int endIndex) { return s.Substring(beginIndex, endIndex - beginIndex); }
		public static string substring(string s, int beginIndex) { return s.Substring(beginIndex); }
		public static int indexOf(string s, int ch) { return s.IndexOf((char)ch); }
	}
}

namespace com.ms.vjsharp.@struct
{
	public interface IJavaStruct
	{
		void copyToJavaStruct(object data);
		IntPtr getAddr();
		object getUrtStruct();
		void initStructHelper(object helper);
	}

	public sealed class JavaStructMarshalHelper
	{
		public static string marshalToSystemString(string s) { return s; }
		/// <summary>Reads native memory into the helper type named by the class's JavaStruct attribute.</summary>
		public static object ptrToStruct(global::java.lang.Class cls, IntPtr ptr)
		{
			com.ms.vjsharp.cor.JavaStructAttribute a = (com.ms.vjsharp.cor.JavaStructAttribute)Attribute.GetCustomAttribute(cls.type, typeof(com.ms.vjsharp.cor.JavaStructAttribute));
			return Marshal.PtrToStructure(ptr, cls.type.Assembly.GetType(a.helper, true));
		}
	}
}

namespace com.ms.dll
{
	public sealed class DllLib
	{
		/// <summary>The native size of a struct (of its marshalled helper for a Java struct class).</summary>
		public static int sizeOf(object o)
		{
			return Marshal.SizeOf(o is com.ms.vjsharp.@struct.IJavaStruct ? ((com.ms.vjsharp.@struct.IJavaStruct)o).getUrtStruct() : o);
		}
	}
}
