using j = jp.sysavo.java.util;
namespace jp.sysavo.java.util
{
	using System;
	using System.Runtime.CompilerServices;

	using com.ms.vjsharp.cor;
	using com.ms.vjsharp.lang;

	/// <summary>
	/// Storage comes from the inherited ArrayList; add and addAll keep one of each element, in
	/// natural order.
	/// </summary>
	[JavaInterfaces("3;jp/sysavo/java/util/Set;java/lang/Cloneable;java/io/Serializable;")]
	public class TreeSet: jp.sysavo.java.util.ArrayList,j.Set,ICloneable,global::java.io.Serializable {
public TreeSet() {
}
public override bool @add(object o) {
	if (contains(o))
		return false;
	// Inserted before the first element greater than o.
	J2NComparator c = new J2NComparator();
	int i = 0;
	while (i < size() && c.Compare(@get(i), o) < 0)
		i++;
	if (i == size())
		return base.@add(o);
	base.@add(i, o);
	return true;
}
public override bool addAll(Collection c) {
	bool modified = false;
	foreach (object o in c.toArray())
		modified |= @add(o);
	return modified;
}
}
}
