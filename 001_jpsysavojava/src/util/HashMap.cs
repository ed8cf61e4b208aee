/*
 * Map storage and behavior come entirely from Hashtable; each constructor here only hands its
 * arguments to the matching base constructor.
 */
using System;

namespace jp.sysavo.java.util
{
	[com.ms.vjsharp.cor.JavaInterfaces("3;jp/sysavo/java/util/Map;java/lang/Cloneable;java/io/Serializable;")]
	public class HashMap : Hashtable, Map, System.ICloneable, global::java.io.Serializable
	{
		public HashMap(int initialCapacity, float loadFactor) : base(initialCapacity, loadFactor) {}
		public HashMap(int initialCapacity) : base(initialCapacity) {}

		public HashMap() {}
        /// <summary>
        /// Builds the map from an existing Map by passing it to the Hashtable constructor.
        /// </summary>
        public HashMap(Map m) : base(m) { }
	}
}
