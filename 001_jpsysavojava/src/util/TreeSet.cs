using j = jp.sysavo.java.util;
namespace jp.sysavo.java.util
{
	using System;
	using System.Runtime.CompilerServices;

	using com.ms.vjsharp.cor;
	using com.ms.vjsharp.lang;

	/// <summary>
	/// Set behaviour comes entirely from the inherited ArrayList, and this class adds only a
	/// constructor.
	/// </summary>
	[JavaInterfaces("3;jp/sysavo/java/util/Set;java/lang/Cloneable;java/io/Serializable;")]
	public class TreeSet: jp.sysavo.java.util.ArrayList,j.Set,ICloneable,global::java.io.Serializable {
public TreeSet() {
}
}
}
