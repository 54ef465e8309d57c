/*
 * Serializes a route's objects into a binary Ssd file. Save creates the file and nests
 * length-prefixed blocks: an outer unencrypted length, then, with each byte bit-reversed and XORed
 * with a key, a total length, a version, and a header chosen by the route's argument type,
 * followed by one record per drawable item. Nested lengths are back-patched through a stack of
 * placeholder positions. Every multi-byte value goes out little-endian through the single-byte
 * Write, the only place encryption is applied. The stream exists only while Save runs.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Comm;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.CAD.Arguments;
using Draverio.Core.CAD.Routes;
using Draverio.Core.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Draverio.Core.CAD.IO.Ssds
{
    /// <summary>
    /// Ssd格式的编写器。
    /// </summary>
    public class SsdWriter : IDisposable
    {
        /// <summary>
        /// 指定一路径，创建SsdWriter。
        /// </summary>
        public SsdWriter(CADRoute _route)
        {
            // Only stores the route; no file is opened until Save.
            this.route = _route;
        }

        #region Fields

        private CADRoute route;
        private Stream stream;
        /// <summary>
        /// Stack of stream positions where PushL left a 4-byte length placeholder; PopL pops the
        /// latest one, so pushes and pops must pair up in nested order.
        /// </summary>
        private List<long> stream_locs = new List<long>();
        /// <summary>
        /// While set, every byte written through Write(byte) is bit-reversed and XORed with deskey.
        /// </summary>
        private bool isencrypt;
        private byte deskey;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Drops only the route reference; the file stream is already closed by Save's finally
        /// block.
        /// </summary>
        public void Dispose()
        {
            this.route = null;
        }

        #endregion

        #region Methods

        public void Save(string filename)
        {
            // The argument decides the header layout, so a route without one is rejected before
            // the file is created.
            var arg = this.route.Argument;
            if (arg == null) throw new Exception("找不到设定参数。");
            try
            {
                this.stream = File.Create(filename);
                // The outer length placeholder is written before encryption begins, so its patched
                // value is also stored unencrypted.
                this.PushL();
                this.EncryptBegin(0x7);

                this.PushL();//总长度，包括头文件和长度区
                this.Write(1);//版本号为1

                // The two type checks are independent; an argument of neither type leaves the
                // block with only the length and the version.
                if (arg is HMIPLINEHandle)//给BusBar
                {
                    var hmi = (HMIPLINEHandle)arg;
                    this.PushL();//头长度，包括头文件和长度区
                    this.Write((ushort)0xF8);//骂人用数
                    // Route name as a ushort byte count followed by the name's bytes in the
                    // platform default encoding.
                    this.Write16(this.route.Name);
                    this.Write((ushort)hmi.PlaneID);
                    this.Write((byte)hmi.StartupMode.E);
                    this.Skip(10);//保留，目前按缓冲10字节。
                    // The count uses the same filtering and sequence expansion as WriteItems, so
                    // it matches the number of records that follow.
                    this.Write(this.GetItemsCount());//图形总数
                    this.WriteItems();
                    this.PopL();
                }
                if (arg is HMIBLOCKHandle)//切割
                {
                    var hmi = (HMIBLOCKHandle)arg;
                    this.PushL();//头长度，包括头文件和长度区
                    this.Write((ushort)0xE9);//骂人用数
                    this.Write16(this.route.Name);
                    this.Skip(20);//保留，目前按缓冲20字节。
                    this.Write(this.GetItemsCount());//图形总数
                    this.WriteItems();
                    this.PopL();
                }

                // The inner length is patched while encryption is still on, and EncryptEnd runs
                // before the outer length is patched. Each length field is therefore written in
                // the same mode as its placeholder; moving EncryptEnd would leave one field
                // encoded differently from the rest.
                this.PopL();
                this.EncryptEnd();
                this.PopL();
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                // Runs on success or failure, so the file handle is released even if a write
                // throws; a partly written file stays on disk.
                this.stream?.Close();
                this.stream = null;
            }
        }

        /// <summary>
        /// Counts one per routed object, or the sequence's own item count when the object is a
        /// CADSequence; entries that are not CADRoutedObject are skipped. Example: a line followed
        /// by a 3-item sequence gives 4.
        /// </summary>
        protected int GetItemsCount()
        {
            int rt = 0;
            for (int i = 0; i < this.route.Count; i++)
            {
                var r = this.route[i] as CADRoutedObject;
                if (r == null) continue;
                var obj = r.Object;
                if (obj is CADSequence s)
                {
                    rt += s.GetItemsCount();
                }
                else rt++;
            }
            return rt;
        }
        /// <summary>
        /// Writes records in route order and expands sequences item by item; each item of a
        /// sequence takes the Invert flag of the routed object that holds it, while the order of
        /// the items is kept.
        /// </summary>
        protected void WriteItems()
        {
            for (int i = 0; i < this.route.Count; i++)
            {
                var r = this.route[i] as CADRoutedObject;
                if (r == null) continue;
                var obj = r.Object;
                if (obj is CADSequence s)
                {
                    for (int j = 0; j < s.GetItemsCount(); j++) this.Write(s.GetItem(j), r.Invert);
                }
                else this.Write(obj, r.Invert);
            }
        }

        /// <summary>
        /// Arc record: a type byte (2 if closed, else 1), a byte 1, end X and Y as floats, a
        /// direction byte (0 when inverted) and centre X and Y, 19 bytes in all. Any other shape: a
        /// type byte 0, a flag byte and end X and Y, 10 bytes. When inverted, the object's
        /// StartPoint is stored as the end.
        /// </summary>
        protected void Write(ICADObject obj, bool inv)
        {
            if (obj is ICADArc arc)
            {
                var end = obj.EndPoint;
                if (inv) end = obj.StartPoint;
                this.Write((byte)(arc.Closed ? 0x02 : 0x01));
                this.Write((byte)0x01);
                this.Write((float)end.X);
                this.Write((float)end.Y);
                this.Write((byte)(inv ? 0x00 : 0x01));
                this.Write((float)arc.Center.X);
                this.Write((float)arc.Center.Y);
            }
            else
            {
                bool virl = false;
                // The flag is 1 only for a line that is not virtual; a non-arc shape that is not
                // an ICADLine gets 0.
                if (obj is ICADLine line) virl = !line.IsVirtual;
                var end = obj.EndPoint;
                if (inv) end = obj.StartPoint;
                this.Write((byte)0x00);
                this.Write((byte)(virl ? 0x01 : 0x00));
                this.Write((float)end.X);
                this.Write((float)end.Y);
            }

            // The argument block is appended only for HMIPLINEArgument; other records end after
            // the geometry.
            if (obj.Argument is HMIPLINEArgument arg)
            {
                this.Write((byte)arg.Condition.E);
                if (arg.Condition.E == Enum_StartupCondition.Pulse)
                {
                    // Six zero bytes stand in for the value, the same count Write(IValStore) emits
                    // for a null store (a short and an int).
                    this.Skip(6);
                }
                else
                {
                    this.Write(arg.Value);
                }
                this.Write(arg.Running);
                this.Write(arg.FinallySignal);
                this.Write(arg.EndSource);
                this.Write(arg.EndDestination);
                this.Write(arg.XOffset);
                this.Write(arg.YOffset);
                this.Write(arg.Velocity);
                this.Write(arg.Accel);
                this.Write(arg.Decel);
                // Thirty reserved zero bytes close the record.
                this.Skip(30);
            }
        }



        #region 流读写API

        /// <summary>
        /// Every other Write overload reduces to this one, so encryption applies uniformly to
        /// everything written while it is on.
        /// </summary>
        protected void Write(byte b)
        {
            if (this.isencrypt)
            {
                /*
                 * 执行bit位交换。
                 */
                byte bi = 0;
                byte bs = 0x01;
                int ms = 7;
                // Moves bit j to bit 7 - j: the shift starts at 7, drops by 2 each step and goes
                // right once it turns negative. Example: 0x06 (bits 1 and 2) becomes 0x60 (bits 6
                // and 5), and the XOR with deskey follows.
                for (int j = 0; j < 8; j++)
                {
                    if (ms > 0)
                    {
                        bi |= (byte)((b & bs) << ms);
                    }
                    else bi |= (byte)((b & bs) >> (-ms));
                    bs <<= 1;
                    ms -= 2;
                }
                b = bi;
                b ^= this.deskey;
            }
            this.stream.WriteByte(b);
        }
        /// <summary>
        /// Low byte first, so multi-byte values are little-endian; Write(int) and Write(long) split
        /// their halves the same way. Example: the int 0x12345678 is written as 78 56 34 12.
        /// </summary>
        protected void Write(short si)
        {
            this.Write((byte)((si >> 0) & 0xFF));
            this.Write((byte)((si >> 8) & 0xFF));
        }
        protected void Write(ushort usi) => this.Write((short)usi);
        protected void Write(int i)
        {
            this.Write((short)((i >> 0) & 0xFFFF));
            this.Write((short)((i >> 16) & 0xFFFF));
        }
        protected void Write(uint ui) => this.Write((int)ui);
        protected void Write(long l)
        {
            this.Write((int)((l >> 00) & 0xFFFFFFFF));
            this.Write((int)((l >> 32) & 0xFFFFFFFF));
        }
        protected void Write(ulong ul) => this.Write((long)ul);
        /// <summary>
        /// Writes the float's raw IEEE 754 bits as an int, so the four bytes are the float's
        /// little-endian form; the method needs unsafe code enabled.
        /// </summary>
        protected unsafe void Write(float f) => this.Write(*(int*)&f);
        protected void Write(ILadVal val) => this.Write(val.Store);
        protected void Write(IValStore store)
        {
            if (store == null)
            {
                this.Write((short)0x0010);
                this.Write(0);
                return;
            }
            this.Write(Draverio.Common.Comm.CommDefines.GetPlsTableValue(store.Bas));
            if (store.IsConst)
            {
                if (store.Dat.E == Enum_IValDataType.FLOAT) this.Write(store.GetFloat());
                else this.Write(store.GetInt());
            }
            else
            {
                this.Write(store.Idx);
            }
        }

        protected void Write(byte[] data)
        {
            foreach (byte b in data)
                this.Write(b);
        }

        /// <summary>
        /// The length prefix is the byte count in the platform default encoding, not the character
        /// count; Write16 and Write32 differ only in the prefix width of 2 or 4 bytes.
        /// </summary>
        protected void Write8(string text)
        {
            var bts = Encoding.Default.GetBytes(text);
            this.Write((byte)bts.Length);
            this.Write(bts);
        }
        protected void Write16(string text)
        {
            var bts = Encoding.Default.GetBytes(text);
            this.Write((ushort)bts.Length);
            this.Write(bts);
        }
        protected void Write32(string text)
        {
            var bts = Encoding.Default.GetBytes(text);
            this.Write((uint)bts.Length);
            this.Write(bts);
        }
        /// <summary>
        /// The zeros pass through Write(byte), so while encrypting each one is stored as the key
        /// value, not as zero.
        /// </summary>
        protected void Skip(int count)
        {
            for (int i = 0; i < count; i++)
                this.Write((byte)0);
        }
        /// <summary>
        /// Records the current position and writes an int 0 as a four-byte placeholder for PopL to
        /// patch.
        /// </summary>
        protected void PushL()
        {
            this.stream_locs.Add(this.stream.Position);
            this.Write(0);
        }
        /// <summary>
        /// Patches the latest placeholder with the number of bytes written after it, excluding its
        /// own four bytes, then returns to the end. Example: a placeholder at 100 with the position
        /// now at 130 gives 26. With no pending placeholder it does nothing.
        /// </summary>
        protected void PopL()
        {
            if (this.stream_locs.Count() == 0) return;
            long loc = this.stream_locs.Last();
            long now = this.stream.Position;
            this.stream_locs.RemoveAt(this.stream_locs.Count() - 1);
            this.stream.Position = loc;
            this.Write((int)(now - loc - 4));
            this.stream.Position = now;
        }
        /// <summary>
        /// Affects only bytes written after this call; bytes already in the stream are not
        /// rewritten.
        /// </summary>
        protected void EncryptBegin(byte _deskey)
        {
            this.isencrypt = true;
            this.deskey = _deskey;
        }
        protected void EncryptEnd()
        {
            this.isencrypt = false;
        }

        #endregion

        #endregion
    }
}
