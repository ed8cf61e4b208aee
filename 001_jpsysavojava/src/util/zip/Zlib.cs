namespace jp.sysavo.java.util.zip
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using com.ms.dll;
    using com.ms.vjsharp.cor;
    using com.ms.vjsharp.@struct;

    [JavaFlags(0x20)]
    public partial class Zlib
    {
        // The native calls go to the system's zlib by its file name (Debian's zlib1g), which Mono
        // loads as it is, with no mapping.
        public const int MAX_WBITS = 15;
        public const int Z_ASCII = 1;
        public const int Z_BEST_COMPRESSION = 9;
        public const int Z_BEST_SPEED = 1;
        public const int Z_BINARY = 0;
        public const int Z_BUF_ERROR = -5;
        public const int Z_DATA_ERROR = -3;
        public const int Z_DEFAULT_COMPRESSION = -1;
        public const int Z_DEFAULT_STRATEGY = 0;
        public const int Z_DEFLATED = 8;
        public const int Z_ERRNO = -1;
        public const int Z_FILTERED = 1;
        public const int Z_FINISH = 4;
        public const int Z_FULL_FLUSH = 3;
        public const int Z_HUFFMAN_ONLY = 2;
        public const int Z_MEM_ERROR = -4;
        public const int Z_NEED_DICT = 2;
        public const int Z_NO_COMPRESSION = 0;
        public const int Z_NO_FLUSH = 0;
        public const int Z_NULL = 0;
        public const int Z_OK = 0;
        public const int Z_PARTIAL_FLUSH = 1;
        public const int Z_STREAM_END = 1;
        public const int Z_STREAM_ERROR = -2;
        public const int Z_SYNC_FLUSH = 2;
        public const int Z_UNKNOWN = 2;
        public const int Z_VERSION_ERROR = -6;

        [PInvokeHelperName("deflate<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int deflate(ZStream strm, int flushOpt)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeDeflate(addr(strm), flushOpt);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="deflate", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflate(System.IntPtr strm, int flushOpt);

        [PInvokeHelperName("deflateEnd<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int deflateEnd(ZStream strm)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeDeflateEnd(addr(strm));
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="deflateEnd", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateEnd(System.IntPtr strm);

        public static int deflateInit2(ZStream strm, int level, int method, int bits, int memlevel, int strategy)
        {
            return deflateInit2_(strm, level, method, bits, memlevel, strategy, "1.1.4", DllLib.sizeOf(strm));
        }

        [JavaFlags(0x108), PInvokeHelperName("deflateInit2_<PInvokeHelper>zlib")]
        public static int deflateInit2_(ZStream strm, int level, int method, int bits, int memlevel, int strategy, string version, int sizeofZStream)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeDeflateInit2(addr(strm), level, method, bits, memlevel, strategy, JavaStructMarshalHelper.marshalToSystemString(version), sizeofZStream);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="deflateInit2_", CharSet=CharSet.Ansi), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateInit2(System.IntPtr strm, int level, int method, int bits, int memlevel, int strategy, string version, int sizeofZStream);

        [JavaFlags(0x108), PInvokeHelperName("deflateInit_<PInvokeHelper>zlib")]
        public static int deflateInit_(ZStream strm, int level, string version, int sizeofZStream)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeDeflateInit(addr(strm), level, JavaStructMarshalHelper.marshalToSystemString(version), sizeofZStream);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="deflateInit_", CharSet=CharSet.Ansi), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateInit(System.IntPtr strm, int level, string version, int sizeofZStream);

        [JavaFlags(0x109), PInvokeHelperName("deflateParams<PInvokeHelper>zlib")]
        public static int deflateParams(ZStream strm, int level, int strategy)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeDeflateParams(addr(strm), level, strategy);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="deflateParams", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateParams(System.IntPtr strm, int level, int strategy);

        [JavaFlags(0x109), PInvokeHelperName("deflateReset<PInvokeHelper>zlib")]
        public static int deflateReset(ZStream strm)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeDeflateReset(addr(strm));
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="deflateReset", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateReset(System.IntPtr strm);

        [JavaFlags(0x109), PInvokeHelperName("deflateSetDictionary<PInvokeHelper>zlib")]
        public static int deflateSetDictionary(ZStream strm, [In, Out] sbyte[] dict, int len)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeDeflateSetDictionary(addr(strm), dict, len);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="deflateSetDictionary", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateSetDictionary(System.IntPtr strm, [In, Out] sbyte[] dict, int len);

        [PInvokeHelperName("inflate<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int inflate(ZStream strm, int flushOpt)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeInflate(addr(strm), flushOpt);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="inflate", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflate(System.IntPtr strm, int flushOpt);

        public static int inflateInit(ZStream strm)
        {
            return inflateInit_(strm, "1.1.4", DllLib.sizeOf(strm));
        }

        public static int inflateInit2(ZStream strm, int bits)
        {
            return inflateInit2_(strm, bits, "1.1.4", DllLib.sizeOf(strm));
        }

        [PInvokeHelperName("inflateInit2_<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int inflateInit2_(ZStream strm, int bits, string version, int stream_size)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeInflateInit2(addr(strm), bits, JavaStructMarshalHelper.marshalToSystemString(version), stream_size);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="inflateInit2_", CharSet=CharSet.Ansi), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateInit2(System.IntPtr strm, int bits, string version, int stream_size);

        [PInvokeHelperName("inflateInit_<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int inflateInit_(ZStream strm, string version, int stream_size)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeInflateInit(addr(strm), JavaStructMarshalHelper.marshalToSystemString(version), stream_size);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="inflateInit_", CharSet=CharSet.Ansi), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateInit(System.IntPtr strm, string version, int stream_size);

        [JavaFlags(0x109), PInvokeHelperName("inflateReset<PInvokeHelper>zlib")]
        public static int inflateReset(ZStream strm)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeInflateReset(addr(strm));
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="inflateReset", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateReset(System.IntPtr strm);

        [JavaFlags(0x109), PInvokeHelperName("inflateSetDictionary<PInvokeHelper>zlib")]
        public static int inflateSetDictionary(ZStream strm, [In, Out] sbyte[] dictionary, int dictLength)
        {
            ZStream.ZStreamHelper helper;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)strm.getUrtStruct();
            }
            int num = nativeInflateSetDictionary(addr(strm), dictionary, dictLength);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="inflateSetDictionary", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateSetDictionary(System.IntPtr strm, [In, Out] sbyte[] dictionary, int dictLength);

        public static string zlibVersion()
        {
            return Marshal.PtrToStringAnsi(nativeZlibVersion());
        }

        // zlib returns a pointer to its own static string, which must not be freed.
        [DllImport("libz.so.1", EntryPoint="zlibVersion", CharSet=CharSet.Auto, PreserveSig=true), JavaFlags(0x109)]
        private static extern System.IntPtr nativeZlibVersion();

        [PInvokeHelperName("inflateEnd<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int inflateEnd(ZStream strm)
        {
            ZStream.ZStreamHelper helper = (strm == null) ? null : (ZStream.ZStreamHelper)strm.getUrtStruct();
            int num = nativeInflateEnd(addr(strm));
            if (strm != null)
            {
                strm.copyToJavaStruct(helper);
            }
            return num;
        }

        [DllImport("libz.so.1", EntryPoint="inflateEnd", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateEnd(System.IntPtr strm);

        /// <summary>
        /// The stream's native copy, filled from its fields; zlib needs the same address on every call.
        /// </summary>
        private static System.IntPtr addr(ZStream strm)
        {
            return (strm == null) ? System.IntPtr.Zero : strm.getAddr();
        }
    }
}
