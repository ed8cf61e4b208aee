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
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeDeflate(helper2, flushOpt);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="deflate", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflate([In, Out] ZStream.ZStreamHelper strm, int flushOpt);

        [PInvokeHelperName("deflateEnd<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int deflateEnd(ZStream strm)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeDeflateEnd(helper2);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="deflateEnd", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateEnd([In, Out] ZStream.ZStreamHelper strm);

        public static int deflateInit2(ZStream strm, int level, int method, int bits, int memlevel, int strategy)
        {
            return deflateInit2_(strm, level, method, bits, memlevel, strategy, "1.1.4", DllLib.sizeOf(strm));
        }

        [JavaFlags(0x108), PInvokeHelperName("deflateInit2_<PInvokeHelper>zlib")]
        public static int deflateInit2_(ZStream strm, int level, int method, int bits, int memlevel, int strategy, string version, int sizeofZStream)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeDeflateInit2(helper2, level, method, bits, memlevel, strategy, JavaStructMarshalHelper.marshalToSystemString(version), sizeofZStream);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="deflateInit2_", CharSet=CharSet.Ansi), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateInit2([In, Out] ZStream.ZStreamHelper strm, int level, int method, int bits, int memlevel, int strategy, string version, int sizeofZStream);

        [JavaFlags(0x108), PInvokeHelperName("deflateInit_<PInvokeHelper>zlib")]
        public static int deflateInit_(ZStream strm, int level, string version, int sizeofZStream)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeDeflateInit(helper2, level, JavaStructMarshalHelper.marshalToSystemString(version), sizeofZStream);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="deflateInit_", CharSet=CharSet.Ansi), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateInit([In, Out] ZStream.ZStreamHelper strm, int level, string version, int sizeofZStream);

        [JavaFlags(0x109), PInvokeHelperName("deflateParams<PInvokeHelper>zlib")]
        public static int deflateParams(ZStream strm, int level, int strategy)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeDeflateParams(helper2, level, strategy);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="deflateParams", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateParams([In, Out] ZStream.ZStreamHelper strm, int level, int strategy);

        [JavaFlags(0x109), PInvokeHelperName("deflateReset<PInvokeHelper>zlib")]
        public static int deflateReset(ZStream strm)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeDeflateReset(helper2);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="deflateReset", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateReset([In, Out] ZStream.ZStreamHelper strm);

        [JavaFlags(0x109), PInvokeHelperName("deflateSetDictionary<PInvokeHelper>zlib")]
        public static int deflateSetDictionary(ZStream strm, [In, Out] sbyte[] dict, int len)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeDeflateSetDictionary(helper2, dict, len);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="deflateSetDictionary", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeDeflateSetDictionary([In, Out] ZStream.ZStreamHelper strm, [In, Out] sbyte[] dict, int len);

        [PInvokeHelperName("inflate<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int inflate(ZStream strm, int flushOpt)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeInflate(helper2, flushOpt);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="inflate", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflate([In, Out] ZStream.ZStreamHelper strm, int flushOpt);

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
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeInflateInit2(helper2, bits, JavaStructMarshalHelper.marshalToSystemString(version), stream_size);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="inflateInit2_", CharSet=CharSet.Ansi), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateInit2([In, Out] ZStream.ZStreamHelper strm, int bits, string version, int stream_size);

        [PInvokeHelperName("inflateInit_<PInvokeHelper>zlib"), JavaFlags(0x109)]
        public static int inflateInit_(ZStream strm, string version, int stream_size)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeInflateInit(helper2, JavaStructMarshalHelper.marshalToSystemString(version), stream_size);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="inflateInit_", CharSet=CharSet.Ansi), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateInit([In, Out] ZStream.ZStreamHelper strm, string version, int stream_size);

        [JavaFlags(0x109), PInvokeHelperName("inflateReset<PInvokeHelper>zlib")]
        public static int inflateReset(ZStream strm)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeInflateReset(helper2);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="inflateReset", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateReset([In, Out] ZStream.ZStreamHelper strm);

        [JavaFlags(0x109), PInvokeHelperName("inflateSetDictionary<PInvokeHelper>zlib")]
        public static int inflateSetDictionary(ZStream strm, [In, Out] sbyte[] dictionary, int dictLength)
        {
            ZStream.ZStreamHelper helper;
            Zlib.ZStream stream = strm;
            if (strm == null)
            {
                helper = null;
            }
            else
            {
                helper = (ZStream.ZStreamHelper)stream.getUrtStruct();
            }
            ZStream.ZStreamHelper helper2 = helper;
            int num = nativeInflateSetDictionary(helper2, dictionary, dictLength);
            if (strm != null)
            {
                strm.copyToJavaStruct(helper2);
            }
            return num;
        }

        [DllImport("zlib", EntryPoint="inflateSetDictionary", CharSet=CharSet.Auto), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x810a)]
        private static extern int nativeInflateSetDictionary([In, Out] ZStream.ZStreamHelper strm, [In, Out] sbyte[] dictionary, int dictLength);

        [DllImport("zlib", EntryPoint="zlibVersion", CharSet=CharSet.Auto, PreserveSig=true), JavaFlags(0x109)]
        public static extern int zlibVersion();
    }
}
