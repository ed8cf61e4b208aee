/*
 * Defines a text attribute key for run direction, with left-to-right given as Boolean false and
 * right-to-left as true; cloning and string conversion go through the vjsharp ObjectImpl helpers.
 */
using System;
namespace jp.sysavo.java.awt.font
{
	public class TextAttribute
	{
		[com.ms.vjsharp.cor.JavaFlags(25)]
		public static TextAttribute RUN_DIRECTION = new TextAttribute("run_direction");
		[com.ms.vjsharp.cor.JavaFlags(25)]
		public static global::java.lang.Boolean RUN_DIRECTION_LTR = global::java.lang.Boolean.FALSE;
		[com.ms.vjsharp.cor.JavaFlags(25)]
		public static global::java.lang.Boolean RUN_DIRECTION_RTL = global::java.lang.Boolean.TRUE;
		public TextAttribute()
		{
		}
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public TextAttribute(string name)
		{
		}
		[com.ms.vjsharp.cor.JavaFlags(32772)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual System.Object MemberwiseClone()
		{
			// ObjectImpl.clone is called before the shallow copy is made, and its return value is
			// not used.
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		[com.ms.vjsharp.cor.JavaFlags(32769)]
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
