using System;
using System.Runtime.InteropServices;

namespace Draverio.Common.Files
{
    /// <summary>
    /// Base of the section headers. A header is stored as its fields one after another, in the
    /// order its Exchange method names them, the fields of a base class first. HeaderSize is the
    /// size of its section in the file: fields that do not fit in it are left at their defaults,
    /// and an array without a fixed length takes the rest of it. The layout is sequential so that a
    /// header class that is measured with Marshal.SizeOf can be.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public abstract class FileHeaderBase : IFileHeader
    {
        int headersize = -1;

        public int HeaderSize
        {
            get { return headersize < 0 ? MaxHeaderSize : headersize; }
            set
            {
                headersize = value;
                Exchange(new FileHeaderFields(IntPtr.Zero, HeaderSize, FileHeaderFields.Mode.Resize));
            }
        }

        /// <summary>
        /// The size of the fields with every open-ended array empty.
        /// </summary>
        public int MaxHeaderSize
        {
            get
            {
                var fields = new FileHeaderFields(IntPtr.Zero, int.MaxValue, FileHeaderFields.Mode.Count);
                Exchange(fields);
                return fields.Offset;
            }
        }

        public abstract FileHeaderTypes HeaderType { get; }

        public virtual void SetStrPtr(int id, int sp)
        {
        }

        public virtual void SetFreePtr(int id, int lp)
        {
        }

        public void Save(IntPtr intptr)
        {
            Exchange(new FileHeaderFields(intptr, HeaderSize, FileHeaderFields.Mode.Save));
        }

        public void Load(IntPtr intptr)
        {
            Exchange(new FileHeaderFields(intptr, HeaderSize, FileHeaderFields.Mode.Load));
        }

        public abstract IFileHeader Create();

        /// <summary>
        /// Stores the text for the string slot id of this header.
        /// </summary>
        public void AllocHeaderString(int id, string text)
        {
            FileFormat.AllocHeaderString(this, id, text);
        }

        public abstract FileVersion MinorSupportedVersion();

        /// <summary>
        /// Names the stored fields in their order.
        /// </summary>
        protected virtual void Exchange(FileHeaderFields fields)
        {
        }
    }

    /// <summary>
    /// Walks the fields of a header at a pointer: saves them, loads them, counts their size, or
    /// sizes the open-ended arrays for a HeaderSize.
    /// </summary>
    public class FileHeaderFields
    {
        public enum Mode { Save, Load, Count, Resize }

        readonly IntPtr ptr;
        readonly int size;
        readonly Mode mode;

        public FileHeaderFields(IntPtr ptr, int size, Mode mode)
        {
            this.ptr = ptr;
            this.size = size;
            this.mode = mode;
        }

        public int Offset { get; private set; }

        bool Fits(int bytes)
        {
            return Offset + bytes <= size;
        }

        public void Int(ref int value)
        {
            if (Fits(4))
            {
                if (mode == Mode.Save) Marshal.WriteInt32(ptr, Offset, value);
                if (mode == Mode.Load) value = Marshal.ReadInt32(ptr, Offset);
            }
            Offset += 4;
        }

        public void UInt(ref uint value)
        {
            int v = unchecked((int)value);
            Int(ref v);
            value = unchecked((uint)v);
        }

        public void Float(ref float value)
        {
            int v = BitConverter.SingleToInt32Bits(value);
            Int(ref v);
            value = BitConverter.Int32BitsToSingle(v);
        }

        public void Short(ref short value)
        {
            if (Fits(2))
            {
                if (mode == Mode.Save) Marshal.WriteInt16(ptr, Offset, value);
                if (mode == Mode.Load) value = Marshal.ReadInt16(ptr, Offset);
            }
            Offset += 2;
        }

        public void UShort(ref ushort value)
        {
            short v = unchecked((short)value);
            Short(ref v);
            value = unchecked((ushort)v);
        }

        public void Byte(ref byte value)
        {
            if (Fits(1))
            {
                if (mode == Mode.Save) Marshal.WriteByte(ptr, Offset, value);
                if (mode == Mode.Load) value = Marshal.ReadByte(ptr, Offset);
            }
            Offset += 1;
        }

        public void Version(ref FileVersion value)
        {
            if (value == null) value = new FileVersion();
            Int(ref value.dwVersionMain);
            Int(ref value.dwVersionSub);
            Int(ref value.dwVersionModify);
        }

        /// <summary>
        /// An array of a fixed length.
        /// </summary>
        public void Ints(ref int[] values, int length)
        {
            if (values == null || values.Length != length) values = Resized(values, length);
            for (int i = 0; i < length; i++) Int(ref values[i]);
        }

        /// <summary>
        /// An array that takes the rest of the header.
        /// </summary>
        public void Ints(ref int[] values)
        {
            if (mode == Mode.Count) { values = values ?? new int[0]; return; }
            if (mode == Mode.Resize || values == null) values = Resized(values, Math.Max(0, (size - Offset) / 4));
            for (int i = 0; i < values.Length; i++) Int(ref values[i]);
        }

        /// <summary>
        /// Bytes that take the rest of the header.
        /// </summary>
        public void Bytes(ref byte[] values)
        {
            if (mode == Mode.Count) { values = values ?? new byte[0]; return; }
            if (mode == Mode.Resize || values == null) values = Resized(values, Math.Max(0, size - Offset));
            for (int i = 0; i < values.Length; i++) Byte(ref values[i]);
        }

        public void UShorts(ref ushort[] values, int length)
        {
            if (values == null || values.Length != length) values = Resized(values, length);
            for (int i = 0; i < length; i++) UShort(ref values[i]);
        }

        static T[] Resized<T>(T[] values, int length)
        {
            var result = new T[length];
            if (values != null) Array.Copy(values, result, Math.Min(values.Length, length));
            return result;
        }
    }
}
