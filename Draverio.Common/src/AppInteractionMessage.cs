/*
 * Turns an AppInteractionMessage into a flat byte stream and back, so messages between programs
 * can travel as raw bytes. Each value is written as a one-byte type tag followed by its payload.
 * Integers are little-endian, and strings are UTF-8 behind a tagged length. Composite objects such
 * as AppInteractionInfo, COMInfo and the Modbus tables nest further tagged values in a fixed field
 * order. WriteData lays out the program ID, the message type, each argument and a closing
 * TYPE_NULL tag. ReadData walks the same layout through _ReadDataArg, which must take fields in
 * exactly the writer's order, since only position tells them apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Common
{
    /// <summary>
    /// 与程序接口相关的消息类型。
    /// </summary>
    public class AppInteractionMessage
    {
        /// <summary>
        /// These one-byte tags come before each value in the stream. TYPE_NULL also marks the end
        /// of the argument list. Both WriteData and _ReadDataArg use these constants, so changing
        /// one changes the format on both the writing and the reading side.
        /// </summary>
        private const Byte TYPE_NULL = 00;
        private const Byte TYPE_BYTE = 01;
        private const Byte TYPE_WORD = 02;
        private const Byte TYPE_DWORD = 03;
        private const Byte TYPE_STRING = 04;
        private const Byte TYPE_BYTES = 05;
        private const Byte TYPE_DWORDS = 06;
        /// <summary>
        /// For composite tags, the object's fields follow as their own tagged values. The
        /// exceptions are the raw Byte fields of the Modbus items and tables, which are written
        /// without tags.
        /// </summary>
        private const Byte TYPE_APPINFO = 16;
        private const Byte TYPE_COMINFO = 17;
        private const Byte TYPE_M1TABLE = 18;
        private const Byte TYPE_M1ITEM = 19;
        private const Byte TYPE_M2TABLE = 20;
        private const Byte TYPE_M2ITEM = 21;
        /// <summary>
        /// This tag is followed by three tagged numbers in main, sub, modify order.
        /// </summary>
        private const Byte TYPE_VERSION = 32;
        /// <summary>
        /// 与程序接口相关的消息类型。
        /// </summary>
        public enum Types
        {
            /// <summary>
            /// 该值无效。
            /// </summary>
            Null = 0,

            /// <summary>
            /// 发送给注册管理器此软件已开启的消息。
            /// </summary>
            PostAppIDSummaries = 1,

            /// <summary>
            /// 发送给指定编号软件此软件已经无效化的消息。
            /// </summary>
            CloseApp = 2,

            /// <summary>
            /// 发送给注册管理器此软件的信息的消息。
            /// </summary>
            PostAppInfos = 3,

            /// <summary>
            /// 发送给注册管理器让其寻找此软件的信息的消息。
            /// </summary>
            RequireAppInfos = 4,

            /// <summary>
            /// 发送给注册管理器此软件的信息的消息。
            /// </summary>
            SendAppInfo = 5,

            /// <summary>
            /// 请求OA关闭此已经打开的进程。
            /// </summary>
            CommandCloseApp = 6,

            /// <summary>
            /// 指示OA，OA应该打开指定的文件。
            /// </summary>
            RequireOpeningFiles = 7,

            /// <summary>
            /// 指示OA，OA应该打开指定的文件。
            /// </summary>
            SendOpeningFile = 8,

            /// <summary>
            /// 指示OA，OA应该打开指定的文件。
            /// </summary>
            SendOpeningFilesDone = 9,

            /// <summary>
            /// 指示OA，OA应该打开指定的文件。
            /// </summary>
            PostOpeningFiles = 10,

            /// <summary>
            /// 发送给OA让OA改变已经打开的指定工程的ID的消息。
            /// </summary>
            ChangeAppID = 11,

            /// <summary>
            /// 请求COM口的操作权限。
            /// </summary>
            Simu_RequireCOM = 256 + 1,

            /// <summary>
            /// 关闭已打开的COM口。
            /// </summary>
            Simu_CloseCOM = 256 + 2,

            /// <summary>
            /// 写入COM口。
            /// </summary>
            Simu_WriteCOM = 256 + 3,

            /// <summary>
            /// 读取COM口。
            /// </summary>
            Simu_ReadCOM = 256 + 4,
            
            /// <summary>
            /// 请求模拟器按照Modbus写入从站地址。
            /// </summary>
            Simu_WriteModbus = 256 + 5,

            /// <summary>
            /// 请求模拟从站返回Modbus的请求。
            /// </summary>
            Simu_ReturnModbus = 256 + 6,

            /// <summary>
            /// 请求Simu模拟X寄存器。
            /// </summary>
            Simu_RequireX = 256 + 7,

            /// <summary>
            /// 请求Simu模拟Y寄存器。
            /// </summary>
            Simu_RequireY = 256 + 8,

            /// <summary>
            /// 读取X寄存器。
            /// </summary>
            Simu_ReadX = 256 + 9,

            /// <summary>
            /// 写入Y寄存器。
            /// </summary>
            Simu_WriteY = 256 + 10,

            /// <summary>
            /// 写入Pulse寄存器。
            /// </summary>
            Simu_WritePulse = 256 + 11,
        }

        #region 字段
        /// <summary>
        /// This is the program ID written first in the stream. ReadData recovers it from a DWORD
        /// tag.
        /// </summary>
        private UInt32 appid;
        private Types type;
        private Object[] args;

        #endregion

        #region 属性

        /// <summary>
        /// 获取消息相关的对象。
        /// </summary>
        public UInt32 AppID
        {
            get { return appid; }
        }

        /// <summary>
        /// 获取消息的类型。
        /// </summary>
        public Types Type
        {
            get { return type; }
        }

        /// <summary>
        /// 获取消息的附属参数。
        /// </summary>
        public Object[] Args
        {
            // Args returns the internal array itself, so changes made through it alter what
            // WriteData sends.
            get { return args; }
        }


        #endregion

        /// <summary>
        /// 新建一个实例，该实例含有指定的消息类型、消息相关的对象ID和附属参数。
        /// </summary>
        /// <param name="_appid">消息相关的对象ID。</param>
        /// <param name="_type">消息类型。</param>
        /// <param name="_args">附属参数。</param>
        public AppInteractionMessage(UInt32 _appid, Types _type, params Object[] _args)
        {
            // ToArray copies the params array, so later changes to the caller's array do not reach
            // Args.
            appid = _appid; type = _type; args = _args.ToArray();
        }

        /// <summary>
        /// 新建一个实例，该实例含有指定的消息类型、消息相关的对象ID和附属参数。
        /// </summary>
        /// <param name="_appid">消息相关的对象ID。</param>
        /// <param name="_type">消息类型。</param>
        /// <param name="_args">附属参数。</param>
        public AppInteractionMessage(UInt32 _appid, Types _type, IEnumerable _args)
        {
            // A String is itself IEnumerable of Char, so it is wrapped as one argument. Otherwise
            // each character would become its own argument, and Char has no writer, so it would
            // vanish from the stream. ReadData passes its List<Object> to this overload, and each
            // list element becomes one argument.
            appid = _appid; type = _type; args = _args is String ? new Object[] { _args } : _args.Cast<Object>().ToArray();
        }

        /// <summary>
        /// 写入数据。
        /// </summary>
        /// <param name="data">数据体。</param>
        /// <param name="wlen">数据体写入长度。</param>
        public void WriteData(Byte[] data, ref Int32 wlen)
        {
            // wlen is output only. Writing always starts at index 0 of data, and on return wlen
            // holds the number of bytes written. data must be large enough: an index past its end
            // throws IndexOutOfRangeException, and the bytes already written stay in place.
            wlen = 0;
            // appid is UInt32, which has no overload of its own. It therefore goes through the
            // Object dispatcher and is written as a DWORD with its bits unchanged.
            WriteData(data, ref wlen, appid);
            WriteData(data, ref wlen, (Int32)type);
            // A null argument writes TYPE_NULL, which ReadData takes as the end of the list. That
            // argument and any after it are then not read back.
            foreach (Object obj in args) { WriteData(data, ref wlen, obj); }
            // The closing tag lets ReadData stop without knowing the argument count. Example:
            // appid 1, type CloseApp and no arguments give 11 bytes: 03 01 00 00 00, 03 02 00 00
            // 00, 00.
            WriteData(data, ref wlen, (Object)null);
        }
        /// <summary>
        /// Chooses the writer from the runtime type of obj. Order matters: String, Byte[] and
        /// UInt32[] are IEnumerable too, so they must be caught before the last branch. That branch
        /// flattens any other collection into separate arguments with no count in front. A value of
        /// a type not listed here, such as Int64 or Char, writes nothing at all.
        /// </summary>
        private void WriteData(Byte[] data, ref Int32 wlen, Object obj)
        {
            if (obj == null) { data[wlen++] = TYPE_NULL; return; }
            if (obj is Byte) { WriteData(data, ref wlen, (Byte)obj); return; }
            if (obj is Int16) { WriteData(data, ref wlen, (Int16)obj); return; }
            // Unsigned 16- and 32-bit values are reinterpreted as the signed type of the same
            // width. The bits are kept, but the reader returns them as Int16 or Int32, so 65535
            // comes back as -1.
            if (obj is UInt16) { WriteData(data, ref wlen, (Int16)(UInt16)obj); return; }
            if (obj is Int32) { WriteData(data, ref wlen, (Int32)obj); return; }
            if (obj is UInt32) { WriteData(data, ref wlen, (Int32)(UInt32)obj); return; }
            if (obj is String) { WriteData(data, ref wlen, (String)obj); return; }
            if (obj is Byte[]) { WriteData(data, ref wlen, (Byte[])obj); return; }
            if (obj is UInt32[]) { WriteData(data, ref wlen, (UInt32[])obj); return; }
            if (obj is AppInteractionInfo) { WriteData(data, ref wlen, (AppInteractionInfo)obj); return; }
            if (obj is AppInteractionInfo.COMInfo) { WriteData(data, ref wlen, (AppInteractionInfo.COMInfo)obj); return; }
            if (obj is ModbusInteractionTable) { WriteData(data, ref wlen, (ModbusInteractionTable)obj); return; }
            if (obj is ModbusReturnTable) { WriteData(data, ref wlen, (ModbusReturnTable)obj); return; }
            if (obj is IEnumerable) { foreach (Object cobj in (IEnumerable)obj) { WriteData(data, ref wlen, cobj); } return; }
        }
        private void WriteData(Byte[] data, ref Int32 wlen, Byte b)
        {
            data[wlen++] = AppInteractionMessage.TYPE_BYTE;
            data[wlen++] = b;
        }
        private void WriteData(Byte[] data, ref Int32 wlen, Int16 num)
        {
            data[wlen++] = AppInteractionMessage.TYPE_WORD;
            // Writes the low byte first. Only two bytes are taken, so the sign-extending shift of
            // a negative value has no effect. Example: 0x1234 is written as 02 34 12.
            for (Int32 i = 0; i < 2; ++i) { data[wlen++] = (Byte)(num & 0xFF); num >>= 8; }
        }
        private void WriteData(Byte[] data, ref Int32 wlen, Int32 num)
        {
            data[wlen++] = AppInteractionMessage.TYPE_DWORD;
            // Uses the same little-endian layout with four bytes. Example: 0x12345678 is written
            // as 03 78 56 34 12, five bytes in all.
            for (Int32 i = 0; i < 4; ++i) { data[wlen++] = (Byte)(num & 0xFF); num >>= 8; }
        }
        private void WriteData(Byte[] data, ref Int32 wlen, String s)
        {
            // The length prefix is the UTF-8 byte count, not the character count, so a non-ASCII
            // character adds more than one byte. A two-byte string takes 1 tag byte, 5 length
            // bytes and 2 data bytes, 8 bytes in all.
            Byte[] binsa = Encoding.UTF8.GetBytes(s);
            data[wlen++] = AppInteractionMessage.TYPE_STRING; WriteData(data, ref wlen, binsa.Length);
            for (Int32 i = 0; i < binsa.Length; ++i) { data[wlen++] = binsa[i]; }
        }
        private void WriteData(Byte[] data, ref Int32 wlen, Byte[] bytes)
        {
            // Uses the same layout as a string: tag, tagged DWORD length, then the raw bytes
            // unchanged.
            data[wlen++] = AppInteractionMessage.TYPE_BYTES; WriteData(data, ref wlen, bytes.Length);
            for (Int32 i = 0; i < bytes.Length; ++i) { data[wlen++] = bytes[i]; }
        }
        private void WriteData(Byte[] data, ref Int32 wlen, UInt32[] uints)
        {
            data[wlen++] = AppInteractionMessage.TYPE_DWORDS; WriteData(data, ref wlen, uints.Length);
            // Each element is four raw little-endian bytes with no tag of its own, so n elements
            // take 1 + 5 + 4n bytes.
            for (Int32 i = 0; i < uints.Length; ++i) { UInt32 u = uints[i]; for (Byte j = 0; j < 4; j++) { data[wlen++] = (Byte)(u & 0xFF); u >>= 8; } }
        }
        private void WriteData(Byte[] data, ref Int32 wlen, Version version)
        {
            data[wlen++] = AppInteractionMessage.TYPE_VERSION;
            // _ReadDataArg unboxes each of these three parts as Int32, so it expects a DWORD tag
            // in front of each.
            WriteData(data, ref wlen, version.Ver_Main); WriteData(data, ref wlen, version.Ver_Sub); WriteData(data, ref wlen, version.Ver_Modify);
        }
        private void WriteData(Byte[] data, ref Int32 wlen, AppInteractionInfo ainfo)
        {
            // The field order here must match the TYPE_APPINFO case in _ReadDataArg: ID, version,
            // scan mode, project name, COM232, COM485, reserved bytes.
            data[wlen++] = AppInteractionMessage.TYPE_APPINFO;
            WriteData(data, ref wlen, ainfo.AppID);
            WriteData(data, ref wlen, ainfo.Version);
            WriteData(data, ref wlen, (Int32)ainfo.LadderMode);
            WriteData(data, ref wlen, ainfo.ProjName);
            // The COMInfo overload is chosen at compile time, so a null port still reaches it. It
            // is then written as a port whose fields are all zero.
            WriteData(data, ref wlen, ainfo.COM232);
            WriteData(data, ref wlen, ainfo.COM485);
            WriteData(data, ref wlen, ainfo.Reserved);
        }
        private void WriteData(Byte[] data, ref Int32 wlen, AppInteractionInfo.COMInfo cinfo)
        {
            data[wlen++] = AppInteractionMessage.TYPE_COMINFO;
            // Each null-conditional falls back to 0, or to an empty name for the port name. A null
            // COMInfo is therefore written field by field with those defaults and reads back as a
            // non-null COMInfo. Type and Usage are sent as Int32.
            WriteData(data, ref wlen, cinfo?.COMID ?? 0);
            WriteData(data, ref wlen, (Int32?)cinfo?.Type ?? 0);
            WriteData(data, ref wlen, (Int32?)cinfo?.Usage ?? 0);
            WriteData(data, ref wlen, cinfo?.SerialPortName ?? String.Empty);
            WriteData(data, ref wlen, cinfo?.BaudIndex ?? 0);
            WriteData(data, ref wlen, cinfo?.DataBitIndex ?? 0);
            WriteData(data, ref wlen, cinfo?.StopBitIndex ?? 0);
            WriteData(data, ref wlen, cinfo?.CheckCodeIndex ?? 0);
            WriteData(data, ref wlen, cinfo?.Timeout ?? 0);
        }
        private void WriteData(Byte[] data, ref Int32 wlen, ModbusInteractionTable mitable)
        {
            data[wlen++] = AppInteractionMessage.TYPE_M1TABLE;
            // The count comes first, then each item with its own TYPE_M1ITEM tag. On the reading
            // side, the length check assumes only one byte per item.
            WriteData(data, ref wlen, mitable.Items.Length);
            for (Int32 i = 0; i < mitable.Items.Length; ++i)
            {
                WriteData(data, ref wlen, mitable.Items[i]);
            }
        }
        private void WriteData(Byte[] data, ref Int32 wlen, ModbusInteractionItem miitem)
        {
            data[wlen++] = AppInteractionMessage.TYPE_M1ITEM;
            // SlaveID and HandleCode go out as raw bytes without type tags, so the reader takes
            // them by position. The remaining fields are tagged.
            data[wlen++] = miitem.SlaveID;
            data[wlen++] = miitem.HandleCode;
            WriteData(data, ref wlen, miitem.SlaveAddress);
            WriteData(data, ref wlen, miitem.SlaveLength);
            WriteData(data, ref wlen, miitem.MasterAddress);
            WriteData(data, ref wlen, miitem.Datas);
        }
        private void WriteData(Byte[] data, ref Int32 wlen, ModbusReturnTable mrtable)
        {
            data[wlen++] = AppInteractionMessage.TYPE_M2TABLE;
            // The slave ID is again a raw byte, placed before the tagged item count.
            data[wlen++] = mrtable.SlaveID;
            WriteData(data, ref wlen, mrtable.Items.Length);
            for (Int32 i = 0; i < mrtable.Items.Length; ++i)
            {
                WriteData(data, ref wlen, mrtable.Items[i]);
            }
        }
        private void WriteData(Byte[] data, ref Int32 wlen, ModbusReturnItem mritem)
        {
            data[wlen++] = AppInteractionMessage.TYPE_M2ITEM;
            // The handle code is a raw, untagged byte. MasterAddress, MasterLength and Datas
            // follow as tagged values.
            data[wlen++] = mritem.HandleCode;
            WriteData(data, ref wlen, mritem.MasterAddress);
            WriteData(data, ref wlen, mritem.MasterLength);
            WriteData(data, ref wlen, mritem.Datas);
        }
        /// <summary>
        /// 读取数据。
        /// </summary>
        /// <param name="data">数据回读的来源。</param>
        /// <param name="rlen">数据读取操作的读取量。</param>
        /// <returns>获取的数据对象。</returns>
        public static AppInteractionMessage ReadData(Byte[] data, ref Int32 rlen)
        {
            // On entry, rlen is the number of valid bytes in data. On return, it is the number of
            // bytes consumed, including the closing TYPE_NULL tag.
            Int32 max_rlen = rlen;
            rlen = 0;
            // A leading TYPE_NULL means an empty message. The method returns type Null with ID 0
            // and no arguments, and rlen stays 0.
            if (data[0] == TYPE_NULL)
            {
                return new AppInteractionMessage(0, AppInteractionMessage.Types.Null);
            }
            // For a DWORD tag, _ReadDataArg returns a boxed Int32. It is unboxed as Int32 first
            // and then reinterpreted as UInt32; any other tag here makes the cast throw.
            UInt32 appid = (UInt32)(Int32)_ReadDataArg(data, ref rlen);
            AppInteractionMessage.Types type = (AppInteractionMessage.Types)(Int32)_ReadDataArg(data, ref rlen);
            List<Object> args = new List<Object>();
            // max_rlen is checked only between arguments. A value that runs past it is still read
            // in full, and reading past the end of data throws IndexOutOfRangeException.
            while (rlen < max_rlen)
            {
                Object arg = _ReadDataArg(data, ref rlen);
                // Both the TYPE_NULL terminator and an unknown tag come back as null, so either
                // one ends the argument list. That tag byte has already been counted in rlen.
                if (arg == null) { break; }
                args .Add(arg);
            }
            return new AppInteractionMessage(appid, type, args);
        }
        private static Object _ReadDataArg(Byte[] data, ref Int32 rlen)
        {
            // rlen always points at the next unread byte. The tag is consumed before the switch,
            // and each case advances rlen past exactly the bytes it reads, including those of
            // nested values.
            Byte type = data[rlen++];
            switch (type)
            {
                case TYPE_NULL:
                    return null;
                case TYPE_BYTE:
                    return data[rlen++];
                case TYPE_WORD:
                    // Walks the two bytes from the high one down, shifting left each time, which
                    // rebuilds the little-endian value. Example: bytes 34 12 give 0x1234.
                    UInt16 w = 0; for (Int32 i = rlen + 1; i >= rlen; --i) { w <<= 8; w |= data[i]; } rlen += 2;
                    return (Int16)w;
                case TYPE_DWORD:
                    // Works the same way on four bytes: 78 56 34 12 give 0x12345678. The result is
                    // returned as Int32 whatever the sign of the value the sender had.
                    UInt32 d = 0; for (Int32 i = rlen + 3; i >= rlen; --i) { d <<= 8; d |= data[i]; } rlen += 4;
                    return (Int32)d;
                case TYPE_STRING:
                    // The length is itself a tagged DWORD read first, so rlen has already moved
                    // past it when _CheckLength compares the length with the bytes left.
                    Int32 slen = _CheckLength((Int32)_ReadDataArg(data, ref rlen), data, rlen, 1);
                    Encoding enc = Encoding.UTF8; Byte[] binsa = new Byte[slen]; Array.Copy(data, rlen, binsa, 0, slen); rlen += slen;
                    return enc.GetString(binsa);
                case TYPE_BYTES:
                    Int32 blen = _CheckLength((Int32)_ReadDataArg(data, ref rlen), data, rlen, 1); Byte[] bytes = new Byte[blen];
                    for (Int32 i = 0; i < blen; ++i) { bytes[i] = data[rlen++]; }
                    return bytes;
                case TYPE_DWORDS:
                    // Each element needs four bytes, so the check uses size 4. With 10 bytes left,
                    // a count of 3 is refused.
                    Int32 ulen = _CheckLength((Int32)_ReadDataArg(data, ref rlen), data, rlen, 4); UInt32[] uints = new UInt32[ulen];
                    for (Int32 i = 0; i < ulen; ++i)
                    {
                        uints[i] = 0; for (Int32 j = rlen + 3; j >= rlen; --j) { uints[i] <<= 8; uints[i] |= data[j]; } rlen += 4;
                    }
                    return uints;
                case TYPE_APPINFO:
                    // Reads the fields in the order the AppInteractionInfo writer emits them. Each
                    // cast expects the tag the writer put at that position.
                    Int32 appid = (Int32)_ReadDataArg(data, ref rlen);
                    Version version = (Version)_ReadDataArg(data, ref rlen);
                    Enum_AppInterStatus laddermode = (Enum_AppInterStatus)(Int32)_ReadDataArg(data, ref rlen);
                    String projfilepath = (String)_ReadDataArg(data, ref rlen);
                    // WriteData never emits a null port, so from its output these come back as
                    // COMInfo objects, possibly with all-zero fields.
                    AppInteractionInfo.COMInfo com232 = (AppInteractionInfo.COMInfo)_ReadDataArg(data, ref rlen);
                    AppInteractionInfo.COMInfo com485 = (AppInteractionInfo.COMInfo)_ReadDataArg(data, ref rlen);
                    Byte[] reserved = (Byte[])_ReadDataArg(data, ref rlen);
                    return new AppInteractionInfo((UInt32)appid, version, projfilepath, laddermode, com232, com485, reserved);
                case TYPE_COMINFO:
                    // The nine COMInfo fields are read in the writer's order: ID, type, usage,
                    // port name, then the four indexes and the timeout.
                    Int32 comid = (Int32)_ReadDataArg(data, ref rlen);
                    AppInteractionInfo.COMInfo.Types comtype = (AppInteractionInfo.COMInfo.Types)(Int32)_ReadDataArg(data, ref rlen);
                    AppInteractionInfo.COMInfo.Usages comusage = (AppInteractionInfo.COMInfo.Usages)(Int32)_ReadDataArg(data, ref rlen);
                    String spname = (String)_ReadDataArg(data, ref rlen);
                    Int32 baudid = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 dbitid = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 sbitid = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 ccodid = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 timeout = (Int32)_ReadDataArg(data, ref rlen);
                    return new AppInteractionInfo.COMInfo(comid, comtype, comusage, spname, baudid, dbitid, sbitid, ccodid, timeout);
                case TYPE_M1TABLE:
                    {
                        // Size 1 is used because each item takes at least one byte, so the count
                        // cannot exceed the bytes left. Each element is decoded by a recursive
                        // call whose result is cast to ModbusInteractionItem.
                        Int32 len = _CheckLength((Int32)_ReadDataArg(data, ref rlen), data, rlen, 1);
                        ModbusInteractionItem[] items = new ModbusInteractionItem[len];
                        for (Int32 i = 0; i < len; ++i) { items[i] = (ModbusInteractionItem)_ReadDataArg(data, ref rlen); }
                        return new ModbusInteractionTable(items);
                    }
                case TYPE_M1ITEM:
                    // These two leading bytes are raw, with no tags, matching the writer. The
                    // second one is the item's HandleCode and goes to the constructor's second
                    // parameter.
                    Byte slaveid = data[rlen++];
                    Byte masterid = data[rlen++];
                    Int32 slaveaddress = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 slavelength = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 masteraddress = (Int32)_ReadDataArg(data, ref rlen);
                    Byte[] datas = (Byte[])_ReadDataArg(data, ref rlen);
                    return new ModbusInteractionItem(slaveid, masterid, slaveaddress, slavelength, masteraddress, datas);
                case TYPE_M2TABLE:
                    // The slave ID is a raw byte read before the tagged count, in the writer's
                    // order.
                    Byte slaveid2 = data[rlen++];
                    Int32 len2 = _CheckLength((Int32)_ReadDataArg(data, ref rlen), data, rlen, 1);
                    ModbusReturnItem[] items2 = new ModbusReturnItem[len2];
                    for (Int32 i = 0; i < len2; ++i) { items2[i] = (ModbusReturnItem)_ReadDataArg(data, ref rlen); }
                    return new ModbusReturnTable(slaveid2, items2);
                case TYPE_M2ITEM:
                    // The raw first byte is the handle code, followed by three tagged values.
                    Byte masterid2 = data[rlen++];
                    Int32 masteraddress2 = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 masterlength = (Int32)_ReadDataArg(data, ref rlen);
                    Byte[] datas2 = (Byte[])_ReadDataArg(data, ref rlen);
                    return new ModbusReturnItem(masterid2, masteraddress2, masterlength, datas2);
                case TYPE_VERSION:
                    Int32 ver_main = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 ver_sub = (Int32)_ReadDataArg(data, ref rlen);
                    Int32 ver_modify = (Int32)_ReadDataArg(data, ref rlen);
                    return new Version { Ver_Main = ver_main, Ver_Sub = ver_sub, Ver_Modify = ver_modify };
                default:
                    // An unknown tag yields null. ReadData treats that as the end of the
                    // arguments, while a nested cast of it to Int32 throws NullReferenceException.
                    return null;
            }
        }
        /// <summary>
        /// Throws when the length is negative or larger than the remaining bytes divided by the
        /// element size. Division is used so that len times size cannot overflow. The length comes
        /// first, so at the call sites it is read (advancing rlen) before rlen is taken.
        /// </summary>
        private static Int32 _CheckLength(Int32 len, Byte[] data, Int32 rlen, Int32 size)
        {
            // Example: with data.Length 100 and rlen 90, 10 bytes remain. For size 4 the limit is
            // 10 / 4 = 2, so a length of 3 throws while 2 passes.
            if (len < 0 || rlen > data.Length || len > (data.Length - rlen) / size) { throw new ArgumentOutOfRangeException("data"); }
            return len;
        }
    }

    /// <summary>
    /// 软件间交流的信息容器。
    /// </summary>
    public class AppInteractionEventArgs : EventArgs
    {
        #region 字段
        private UInt32 appid;
        private AppInteractionMessage message;
        #endregion

        #region 属性
        /// <summary>
        /// 获取该容器的配属的应用程序ID。
        /// </summary>
        public UInt32 AppID
        {
            get { return appid; }
        }

        /// <summary>
        /// 获取该容器的携带的消息。
        /// </summary>
        public AppInteractionMessage Message
        {
            get { return message; }
        }
        #endregion

        /// <summary>
        /// 创建一个新的实例，该实例含有指定的数据。
        /// </summary>
        /// <param name="_message">程序接口的消息对象。</param>
        /// <param name="_appid">与消息相关的程序ID。</param>
        public AppInteractionEventArgs(AppInteractionMessage _message, UInt32 _appid = 0)
        {
            // _appid defaults to 0 and is stored separately from the message's own AppID; nothing
            // here compares the two.
            appid = _appid; message = _message;
        }
    }
}
