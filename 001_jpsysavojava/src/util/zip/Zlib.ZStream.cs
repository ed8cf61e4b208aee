namespace jp.sysavo.java.util.zip
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using com.ms.vjsharp.cor;
    using com.ms.vjsharp.@struct;

    public partial class Zlib
    {
        /// <summary>
        /// Holds two copies of zlib's stream state. The public int fields are the Java view, and
        /// _helper_struct has the native layout. getUrtStruct pushes the fields into the helper,
        /// and copyToJavaStruct pulls them back.
        /// </summary>
        [JavaFlags(0x29), JavaInterfaces("1;com/ms/vjsharp/struct/IJavaStruct;"), JavaStruct("jp.sysavo.java.util.zip.Zlib+ZStream+ZStreamHelper")]
        public class ZStream : IJavaStruct
        {
            [JavaFlags(0)]
            public int adler;
            [JavaFlags(0)]
            public int avail_in;
            [JavaFlags(0)]
            public int avail_out;
            [JavaFlags(0)]
            public int data_type;
            [NonSerialized, JavaFlags(0x8082), EditorBrowsable(EditorBrowsableState.Never)]
            private ZStreamHelper _helper_struct;
            [NonSerialized, EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8082)]
            private IntPtr _addr_of_struct_fld;
            [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8082), NonSerialized]
            private GCHandle _gc_handle_fld;
            /// <summary>
            /// This is 1 while a copy between the two views runs. Both copy methods skip their work
            /// when it is not 0.
            /// </summary>
            [NonSerialized, JavaFlags(0x8082), EditorBrowsable(EditorBrowsableState.Never)]
            private int _status_field;
            [JavaFlags(0)]
            public IntPtr msg;
            [JavaFlags(0)]
            public IntPtr next_in;
            [JavaFlags(0)]
            public IntPtr next_out;
            [JavaFlags(0)]
            public IntPtr opaque;
            [JavaFlags(0)]
            public int reserved;
            [JavaFlags(0)]
            public IntPtr state;
            [JavaFlags(0)]
            public int total_in;
            [JavaFlags(0)]
            public int total_out;
            [JavaFlags(0)]
            public IntPtr zalloc;
            [JavaFlags(0)]
            public IntPtr zfree;

            public ZStream()
            {
                this.createHelperStruct();
            }

            [JavaFlags(0x8004), EditorBrowsable(EditorBrowsableState.Never)]
            public ZStream(ZStreamHelper _obj)
            {
                this._helper_struct = _obj;
            }

            [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8002)]
            private void createHelperStruct()
            {
                this._helper_struct = new ZStreamHelper();
                this._status_field = 0;
                this.initStructHelper(this._helper_struct);
            }

            [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8001)]
            public virtual void copyToJavaStruct(object _new_data)
            {
                // Anything but a ZStreamHelper is refused with IllegalArgumentException.
                if (!(_new_data is ZStreamHelper))
                {
                    throw new global::java.lang.IllegalArgumentException("_new_data doesn't match with jp.sysavo.java.util.zip.Zlib+ZStream+ZStreamHelper");
                }
                if (this._status_field != 0)
                {
                    return;
                }
                this._status_field = 1;
                ZStreamHelper helper = (ZStreamHelper)_new_data;
                // After a call, zlib's own copy of the stream is read back first.
                if (!this._addr_of_struct_fld.Equals(IntPtr.Zero))
                    Marshal.PtrToStructure(this._addr_of_struct_fld, helper);
                // toJavaStruct passes _helper_struct itself, and then each of these lines copies a
                // field onto itself.
                this._helper_struct.adler = helper.adler;
                this._helper_struct.avail_in = helper.avail_in;
                this._helper_struct.avail_out = helper.avail_out;
                this._helper_struct.data_type = helper.data_type;
                this._helper_struct.msg = helper.msg;
                this._helper_struct.next_in = helper.next_in;
                this._helper_struct.next_out = helper.next_out;
                this._helper_struct.opaque = helper.opaque;
                this._helper_struct.reserved = helper.reserved;
                this._helper_struct.state = helper.state;
                this._helper_struct.total_in = helper.total_in;
                this._helper_struct.total_out = helper.total_out;
                this._helper_struct.zalloc = helper.zalloc;
                this._helper_struct.zfree = helper.zfree;
                // Unchecked narrowing keeps the low 32 bits. On a 64-bit process a total_in of
                // 4,294,967,301 (2^32 + 5) reads back as 5.
                this.adler = (int)(long)this._helper_struct.adler;
                this.avail_in = this._helper_struct.avail_in;
                this.avail_out = this._helper_struct.avail_out;
                this.data_type = this._helper_struct.data_type;
                this.msg = this._helper_struct.msg;
                this.next_in = this._helper_struct.next_in;
                this.next_out = this._helper_struct.next_out;
                this.opaque = this._helper_struct.opaque;
                this.reserved = (int)(long)this._helper_struct.reserved;
                this.state = this._helper_struct.state;
                this.total_in = (int)(long)this._helper_struct.total_in;
                this.total_out = (int)(long)this._helper_struct.total_out;
                this.zalloc = this._helper_struct.zalloc;
                this.zfree = this._helper_struct.zfree;
                // Cleared last, so a copy that throws midway leaves the flag at 1 and later copies
                // are skipped.
                this._status_field = 0;
            }

            ~ZStream()
            {
                if (!this._addr_of_struct_fld.Equals(IntPtr.Zero))
                    Marshal.FreeHGlobal(this._addr_of_struct_fld);
            }

            [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8001)]
            public virtual IntPtr getAddr()
            {
                // zlib keeps the stream's address in its state and checks it on every call, so the
                // native copy lives at one address for the stream's life.
                if (this._addr_of_struct_fld.Equals(IntPtr.Zero))
                {
                    // The size follows ZStreamHelper's layout: 14 fields of 8 bytes (with padding
                    // after the ints) is 112 on 64-bit, and 14 × 4 is 56 on 32-bit.
                    this._addr_of_struct_fld = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ZStreamHelper)));
                }
                // Copies _helper_struct as it stands, and the public fields reach it only through
                // getUrtStruct. Every field is an int or IntPtr, so false here frees nothing old.
                Marshal.StructureToPtr(this._helper_struct, this._addr_of_struct_fld, false);
                return this._addr_of_struct_fld;
            }

            [JavaFlags(0x8001), EditorBrowsable(EditorBrowsableState.Never)]
            public virtual object getUrtStruct()
            {
                if (this._status_field == 0)
                {
                    this._status_field = 1;
                    // Widening sign-extends, so an adler of -1 becomes all bits set on 64-bit.
                    this._helper_struct.adler = (IntPtr)this.adler;
                    this._helper_struct.avail_in = this.avail_in;
                    this._helper_struct.avail_out = this.avail_out;
                    this._helper_struct.data_type = this.data_type;
                    this._helper_struct.msg = this.msg;
                    this._helper_struct.next_in = this.next_in;
                    this._helper_struct.next_out = this.next_out;
                    this._helper_struct.opaque = this.opaque;
                    this._helper_struct.reserved = (IntPtr)this.reserved;
                    this._helper_struct.state = this.state;
                    this._helper_struct.total_in = (IntPtr)this.total_in;
                    this._helper_struct.total_out = (IntPtr)this.total_out;
                    this._helper_struct.zalloc = this.zalloc;
                    this._helper_struct.zfree = this.zfree;
                    this._status_field = 0;
                }
                // The same helper object is returned every time, so callers see later changes to
                // it.
                return this._helper_struct;
            }

            [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8004)]
            public virtual void initStructHelper(object _struct_helper)
            {
                // A value of any other type throws InvalidCastException.
                this._helper_struct = (ZStreamHelper)_struct_helper;
            }

            [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8009)]
            public static object toJavaStruct(object _obj)
            {
                // An IntPtr is read from native memory into a new helper, and any other value must
                // already be a ZStreamHelper.
                Zlib.ZStream stream = new Zlib.ZStream((_obj is IntPtr) ? ((ZStreamHelper)JavaStructMarshalHelper.ptrToStruct(global::java.lang.Class.FromType(typeof(Zlib.ZStream)), (IntPtr)_obj)) : ((ZStreamHelper)_obj));
                stream.copyToJavaStruct(stream._helper_struct);
                return stream;
            }

            /// <summary>
            /// Field order and Pack 8 fix the offsets zlib reads, so reordering or resizing a field
            /// breaks every call.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack=8), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8029)]
            public class ZStreamHelper
            {
                // zlib's z_stream, in its order and sizes: pointers and uLong (a C long) are native-sized.
                [MarshalAs(UnmanagedType.SysInt), JavaFlags(0x8001), EditorBrowsable(EditorBrowsableState.Never)]
                public IntPtr next_in;
                [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8001), MarshalAs(UnmanagedType.I4)]
                public int avail_in;
                [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8001), MarshalAs(UnmanagedType.SysInt)]
                public IntPtr total_in;
                [MarshalAs(UnmanagedType.SysInt), JavaFlags(0x8001), EditorBrowsable(EditorBrowsableState.Never)]
                public IntPtr next_out;
                [EditorBrowsable(EditorBrowsableState.Never), MarshalAs(UnmanagedType.I4), JavaFlags(0x8001)]
                public int avail_out;
                [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8001), MarshalAs(UnmanagedType.SysInt)]
                public IntPtr total_out;
                [MarshalAs(UnmanagedType.SysInt), EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8001)]
                public IntPtr msg;
                [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8001), MarshalAs(UnmanagedType.SysInt)]
                public IntPtr state;
                [JavaFlags(0x8001), EditorBrowsable(EditorBrowsableState.Never), MarshalAs(UnmanagedType.SysInt)]
                public IntPtr zalloc;
                [JavaFlags(0x8001), MarshalAs(UnmanagedType.SysInt), EditorBrowsable(EditorBrowsableState.Never)]
                public IntPtr zfree;
                [JavaFlags(0x8001), EditorBrowsable(EditorBrowsableState.Never), MarshalAs(UnmanagedType.SysInt)]
                public IntPtr opaque;
                [MarshalAs(UnmanagedType.I4), JavaFlags(0x8001), EditorBrowsable(EditorBrowsableState.Never)]
                public int data_type;
                [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x8001), MarshalAs(UnmanagedType.SysInt)]
                public IntPtr adler;
                [JavaFlags(0x8001), EditorBrowsable(EditorBrowsableState.Never), MarshalAs(UnmanagedType.SysInt)]
                public IntPtr reserved;
            }
        }
    }
}
