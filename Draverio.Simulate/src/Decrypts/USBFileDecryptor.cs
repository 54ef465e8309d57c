/*
 * Loads a project file exported for USB into memory and then serves as an ICommCore link that
 * answers protocol frames from those bytes. Open detects one of two file layouts and fills the
 * package list, device, identity code and version. Afterwards each Write inspects an incoming
 * frame and prepares a response, and the next Read hands it out. That response is a 1024-byte
 * chunk of an upload package, the next slice of a streamed package, or a short reply frame built
 * in buf. A reply frame or chunk is handed out once and then cleared, so Write must come before
 * Read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using static Draverio.Common.App;
using Draverio.Comm;
using Draverio.Common.Comm;
using Draverio.Common.Programs.Devices;
using Version = Draverio.Common.Version;

namespace Draverio.Simulate.Decrypts
{
    /// <summary>
    /// USB文件解析器
    /// </summary>
    public class USBFileDecryptor : IDisposable, ICommCore
    {
        /// <summary>
        /// Old_ kinds come from the leading code byte of each package in the older layout. New_
        /// kinds are the four fixed sections of the newer layout, and Unknowned covers codes with
        /// no match.
        /// </summary>
        private enum DataPackageEnum
        {
            Unknowned,
            Old_Binary,
            Old_Xml,
            Old_HashCode,
            Old_Modbus,
            Old_PlsTable,
            Old_PlsBlock,
            Old_Config,
            New_Program,
            New_Xml,
            New_Config,
            New_Binary
        }

        /// <summary>
        /// For older-layout packages, Data keeps the leading code byte and Crc is computed over the
        /// bytes after it. For newer-layout packages, Crc is the two bytes stored in the file.
        /// </summary>
        private class DataPackage
        {
            public DataPackageEnum E { get; set; }
            public byte[] Data { get; set; }
            public byte[] Crc { get; set; }
        }

        public void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// 0 for the older layout; for the newer layout it is the file's first UInt16.
        /// </summary>
        ushort usbfileversion;
        /// <summary>
        /// USB文件格式版本
        /// </summary>
        public ushort UsbFileVersion { get { return usbfileversion; } }

        /// <summary>
        /// 标识码
        /// </summary>
        ushort plcidentifycode;
        /// <summary>
        /// 标识码
        /// </summary>
        public ushort PlcIdentifyCode { get { return plcidentifycode; } }

        /// <summary>
        /// Null when the identity code maps to no device; IsConnected2MC then reports false.
        /// </summary>
        IDevice plcdevice;
        public IDevice PlcDevice { get { return plcdevice; } }

        Version plcversion;
        public Version PlcVersion { get { return plcversion; } }

        /// <summary>
        /// Filled by Open, cleared by Close and searched by kind in Write and the comm-test reply.
        /// Because of FirstOrDefault, only the first package of a kind is ever used.
        /// </summary>
        List<DataPackage> packages = new List<DataPackage>();

        /// <summary>
        /// buf holds the pending reply frame and bi its length. Callbacks set bi; Read copies bi
        /// bytes out and resets it to 0, so with nothing pending Read returns nread 0.
        /// </summary>
        byte[] buf;
        int bi;

        public USBFileDecryptor()
        {
            // The buffer is reused for every reply; the largest frame written into it is 47 bytes.
            buf = new byte[4096];
            bi = 0;
        }

        /// <summary>
        /// Shared by Open, for package kinds, and by the 0x40 upload request, for the requested
        /// code; any other code gives Unknowned.
        /// </summary>
        DataPackageEnum GetDataPackageEnumFromCode(byte code)
        {
            switch (code)
            {
                case 0x12: return DataPackageEnum.Old_Binary;
                case 0x23: return DataPackageEnum.Old_Xml;
                case 0x2A: return DataPackageEnum.Old_HashCode;
                case 0x27: return DataPackageEnum.Old_Modbus;
                case 0x28: return DataPackageEnum.Old_PlsTable;
                case 0x29: return DataPackageEnum.Old_PlsBlock;
                case 0x26: return DataPackageEnum.Old_Config;
            }
            return DataPackageEnum.Unknowned;
        }

        /// <summary>
        /// Any exception while reading, such as a truncated file or a zero-length package with no
        /// code byte, is logged and swallowed. Fields and packages can then be left partly filled;
        /// the reader and stream are closed in finally either way.
        /// </summary>
        public void Open(string filename)
        {
            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                fs = File.OpenRead(filename);
                br = new BinaryReader(fs);

                // Probes the older layout first. A newer-layout file whose first two UInt16 fields
                // are 1 and 2 reads here as the Int32 131073, which is outside 1–8, so it takes
                // the else branch.
                int unparsed_packages_count = br.ReadInt32();
                plcidentifycode = br.ReadUInt16();
                plcdevice = MC.GetDeviceFromCode(plcidentifycode);
                // The older layout is accepted only when the count is 1–8 and the code maps to a
                // known device; otherwise the stream is rewound and parsed again.
                if (unparsed_packages_count >= 1 && unparsed_packages_count <= 8 && plcdevice != null)
                {
                    usbfileversion = 0;
                    packages.Clear();

                    // Each package is an Int32 length followed by that many bytes. Byte 0 is the
                    // code that sets the kind, and the CRC covers bytes 1 onward.
                    while (unparsed_packages_count-- > 0)
                    {
                        int package_len = br.ReadInt32();
                        byte[] package_buf = br.ReadBytes(package_len);
                        DataPackageEnum package_enum = this.GetDataPackageEnumFromCode(package_buf[0]);

                        DataPackage package = new DataPackage();
                        package.E = package_enum;
                        package.Data = package_buf;
                        package.Crc = CRC16.GetCRC(package_buf.Skip(1).ToArray());
                        packages.Add(package);
                    }

                    // Four UInt16 version parts follow the packages; only this layout carries
                    // Ver_Temporary.
                    ushort ver_main = br.ReadUInt16();
                    ushort ver_sub = br.ReadUInt16();
                    ushort ver_modify = br.ReadUInt16();
                    ushort ver_temporary = br.ReadUInt16();
                    this.plcversion = new Version(ver_main, ver_sub, ver_modify);
                    this.plcversion.Ver_Temporary = ver_temporary;
                }
                else
                {
                    // Newer layout: UInt16 file version, identity code and three version parts,
                    // then four headers of Int32 length plus 2-byte CRC, then the four bodies in
                    // the same order: program, xml, config, binary.
                    fs.Position = 0;
                    usbfileversion = br.ReadUInt16();
                    plcidentifycode = br.ReadUInt16();
                    plcdevice = MC.GetDeviceFromCode(plcidentifycode);
                    ushort ver_main = br.ReadUInt16();
                    ushort ver_sub = br.ReadUInt16();
                    ushort ver_modify = br.ReadUInt16();
                    this.plcversion = new Version(ver_main, ver_sub, ver_modify);

                    int ld_byts = br.ReadInt32();
                    byte[] _ld_crc = br.ReadBytes(2);
                    int xd_byts = br.ReadInt32();
                    byte[] _xd_crc = br.ReadBytes(2);
                    int cf_byts = br.ReadInt32();
                    byte[] _cf_crc = br.ReadBytes(2);
                    int bi_byts = br.ReadInt32();
                    byte[] _bi_crc = br.ReadBytes(2);
                    byte[] _ld_byts = br.ReadBytes(ld_byts);
                    byte[] _xd_byts = br.ReadBytes(xd_byts);
                    byte[] _cf_byts = br.ReadBytes(cf_byts);
                    byte[] _bi_byts = br.ReadBytes(bi_byts);

                    var dp_ld = new DataPackage() { E = DataPackageEnum.New_Program, Data = _ld_byts, Crc = _ld_crc };
                    var dp_xd = new DataPackage() { E = DataPackageEnum.New_Xml, Data = _xd_byts, Crc = _xd_crc };
                    var dp_cf = new DataPackage() { E = DataPackageEnum.New_Config, Data = _cf_byts, Crc = _cf_crc };
                    var dp_bi = new DataPackage() { E = DataPackageEnum.New_Binary, Data = _bi_byts, Crc = _bi_crc };
                    // Here the list is replaced only after every body was read, so a short file
                    // leaves the previous packages in place.
                    packages.Clear();
                    packages.Add(dp_ld);
                    packages.Add(dp_xd);
                    packages.Add(dp_cf);
                    packages.Add(dp_bi);
                }
            }
            catch (Exception ex)
            {
                Log.WriteDate("建立USB文件解析通道时错误：");
                Log.WriteDate(ex.Message);
                Log.WriteDate(ex.StackTrace);
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        public void Close()
        {
            // Drops the packages only; version, device, reply buffer and transfer state are kept.
            packages.Clear();
        }

        /// <summary>
        /// Always reports connected and never connected to an HMI; the MC flag follows the loaded
        /// device.
        /// </summary>
        bool ICommCore.IsConnected { get { return true; } }
        bool ICommCore.IsConnected2MC { get { return this.plcdevice?.IsMC ?? false; } }
        bool ICommCore.IsConnected2HMI { get { return false; } }

        /// <summary>
        /// These do nothing and return null, as Read and Write do on every path.
        /// </summary>
        ICommError ICommCore.Open() { return null; }
        ICommError ICommCore.Close() { return null; }
        ICommError ICommCore.Flush() { return null; }

        /// <summary>
        /// Streaming state for commands 0x4d–0x4f. returnpack is the package being sent, and
        /// returnstat is the index of the next slice; 0 is the first slice, which carries the
        /// header.
        /// </summary>
        DataPackage returnpack;
        int returnstat;

        /// <summary>
        /// Chunked upload state for command 0x40. oldpack and oldcode are the package and code
        /// being uploaded; oldstat is the chunk the next Read sends, or -1 when none is pending.
        /// </summary>
        DataPackage oldpack;
        byte oldcode;
        int oldstat;

        /// <summary>
        /// Serves one response per call, in priority order: a pending upload chunk, then an active
        /// stream, then the reply frame in buf.
        /// </summary>
        ICommError ICommCore.Read(byte[] data, int start, int count, out int nread)
        {
            if (this.oldpack != null && this.oldstat >= 0)
            {
                int total = this.oldpack.Data.Length;
                int divi = 1024;
                int cnt = total / divi;
                if ((total % divi) > 0)
                {
                    cnt++;
                }

                // For a 2500-byte package and oldstat 2: off is 2048, cmd_length is min(1024, 452)
                // = 452, and nread is 462.
                int off = this.oldstat * divi;
                int cmd_length = divi;
                cmd_length = Math.Min(cmd_length, total - off);

                // Frame layout: bytes 0–2 header, 3–4 frame length, 5 package code, 6–7 chunk
                // index, then the data, then a 2-byte CRC over everything before it.
                nread = 10 + cmd_length;
                data[0] = 0xF0;
                data[1] = 0xF1;
                data[2] = 0xF2;
                CommByteWriter.WriteShort(data, 3, (short)nread);        
                data[5] = this.oldcode;
                CommByteWriter.WriteShort(data, 6, (short)this.oldstat);
                Array.Copy(this.oldpack.Data, off, data, 8, cmd_length);
                MC.Com.WriteCRC(data, 0, nread - 2, data, nread - 2);

                // The chunk is sent once; later Reads fall through to the other sources until
                // another chunk request arrives.
                this.oldstat = -1;
                return null;
            }

            if (returnpack != null)
            {
                // Slices are at most 60000 bytes or the caller's count, whichever is smaller.
                // Later offsets assume this cap is the same on every call.
                int max = 60000;
                max = Math.Min(max, count);
                // The first slice carries the 4-byte data length, CRC bytes from offset 4 and data
                // from offset 8. With 100000 data bytes and max 60000, it sends 60000 bytes (59992
                // of data) and sets returnstat to 1.
                if (this.returnstat == 0)
                {
                    byte[] _len = BitConverter.GetBytes(this.returnpack.Data.Length);
                    nread = this.returnpack.Data.Length + 8;
                    nread = Math.Min(nread, max);
                    Array.Copy(_len, data, 4);
                    Array.Copy(this.returnpack.Crc, 0, data, 4, Math.Min(4, this.returnpack.Crc.Length));
                    Array.Copy(this.returnpack.Data, 0, data, 8, Math.Min(max - 8, this.returnpack.Data.Length));
                    if ((this.returnpack.Data.Length + 8) <= max)
                    {
                        this.returnpack = null;
                    }
                    else
                    {
                        this.returnstat = 1;
                    }
                }
                else
                {
                    // Later slices start at max*returnstat-8, because the first slice gave 8 bytes
                    // to the header. In the example, skip 59992 and nread 40008 reach the end, so
                    // the stream resets.
                    int skip = max * this.returnstat - 8;
                    if (skip >= this.returnpack.Data.Length)
                    {
                        nread = 0;
                        this.returnpack = null;
                        this.returnstat = 0;
                    }
                    else
                    {
                        nread = this.returnpack.Data.Length - skip;
                        nread = Math.Min(nread, max);
                        Array.Copy(this.returnpack.Data, skip, data, 0, nread);
                        if ((skip + nread) >= this.returnpack.Data.Length)
                        {
                            this.returnpack = null;
                            this.returnstat = 0;
                        }
                        else
                        {
                            this.returnstat++;
                        }
                    }
                }
            }
            else
            {
                // No transfer is pending, so the reply frame in buf is handed out and marked
                // consumed.
                nread = this.bi;
                this.bi = 0;
                for (int i = 0; i < nread; i++)
                {
                    data[start + i] = this.buf[i];
                }
            }


            return null;
        }

        ICommError ICommCore.Write(byte[] data, int start, int count, out int nwrite)
        {
            // Every write reports full success. Only frames longer than 5 bytes that start with F0
            // F1 F2 are acted on, with byte 5 as the command, and any response waits for the next
            // Read.
            nwrite = count;

            if (count > 5 && data[start] == 0xf0 && data[start + 1] == 0xf1 && data[start + 2] == 0xf2)
            {
                byte cmd = data[start + 5];
                switch (cmd)
                {
                    case 0x01: // 通讯检测帧
                        this.F0F1F2_Callback_CommTest();
                        break;
                    case 0x4d:
                    case 0x4e:
                    case 0x4f:
                        {
                            // An older-layout file has no New_ packages, so on such a file these
                            // three commands always get an error reply.
                            DataPackageEnum packenum = DataPackageEnum.Unknowned;
                            switch (data[start + 5])
                            {
                                case 0x4d: packenum = DataPackageEnum.New_Program; break;
                                case 0x4e: packenum = DataPackageEnum.New_Xml; break;
                                case 0x4f: packenum = DataPackageEnum.New_Config; break;
                            }
                            if (packenum == DataPackageEnum.Unknowned)
                            {
                                this.F0F1F2_Callback_Error(FGs_ERR_CODE.ERR_CODE_CMD);
                                break;
                            }

                            var pack = packages.FirstOrDefault(_pack => _pack.E == packenum);
                            if (pack == null)
                            {
                                this.F0F1F2_Callback_Error(FGs_ERR_CODE.ERR_CODE_CMD);
                                break;
                            }

                            // Starting a stream queues no reply frame; the next Read sends the
                            // first slice.
                            this.returnstat = 0;
                            this.returnpack = pack;
                        }
                        break;
                    case 0x40:
                        {
                            DataPackageEnum packenum;
                            // Byte 6 carries the requested package code.
                            byte cod = data[start + 6];
                            packenum = this.GetDataPackageEnumFromCode(cod);
                            var pack = packages.FirstOrDefault(_pack => _pack.E == packenum);
                            // When no package matches, a one-byte package holding 0x00 is used, so
                            // the begin reply reports length 0 instead of failing. A newer-layout
                            // file always takes this path, since its kinds never match these
                            // codes.
                            if (pack == null)
                            {
                                pack = new DataPackage();
                                pack.E = packenum;
                                pack.Data = new byte[1] { 0x00 };
                                pack.Crc = CRC16.GetCRC(pack.Data.Skip(1).ToArray());
                            }
                            this.oldpack = pack;
                            this.oldcode = cod;
                            // Stays -1 until a chunk request names a chunk.
                            this.oldstat = -1;
                            F0F1F2_Callback_UploadPackageBegin();
                        }
                        break;
                    case 0x12:
                    case 0x23:
                    case 0x26:
                    case 0x27:
                    case 0x28:
                    case 0x29:
                    case 0x2A:
                        {
                            // Byte 6 is the chunk index. It is accepted only while an upload is
                            // open and index*1024 lies inside Data: for 2500 bytes, 0–2 pass and 3
                            // is rejected. An accepted request queues no reply frame.
                            byte stat = data[start + 6];
                            if (this.oldpack == null || stat * 1024 >= this.oldpack.Data.Length)
                            {
                                this.F0F1F2_Callback_Error(FGs_ERR_CODE.ERR_CODE_CMD);
                                break;
                            }
                            this.oldstat = stat;
                        }
                        break;
                    case 0x41:
                        {
                            // Ends the upload and acknowledges it with the command byte.
                            this.oldpack = null;
                            this.oldcode = 0x00;
                            this.oldstat = -1;
                            F0F1F2_Callback_Ok(data[start + 5]);
                        }
                        break;
                    default:
                        // Any other command is just acknowledged.
                        F0F1F2_Callback_Ok(data[start + 5]);
                        break;
                }
                return null;
            }

            // Frames without the header leave any earlier reply in buf untouched.
            return null;
        }

        #region Callbacks

        /// <summary>
        /// 9-byte acknowledgement: header, length 9 in bytes 3–4, 0x60 at byte 5, the handled
        /// command at byte 6, and a CRC over bytes 0–6 at bytes 7–8.
        /// </summary>
        protected void F0F1F2_Callback_Ok(byte handle_code)
        {
            this.bi = 9;
            this.buf[0] = 0xf0;
            this.buf[1] = 0xf1;
            this.buf[2] = 0xf2;
            this.buf[3] = (byte)9;
            this.buf[4] = 0;
            this.buf[5] = 0x60;
            this.buf[6] = handle_code;

            MC.Com.WriteCRC(this.buf, 0, 7, this.buf, 7);
        }

        /// <summary>
        /// 8-byte error frame: the error code sits at byte 5 in place of 0x60, and the CRC is at
        /// bytes 6–7.
        /// </summary>
        protected void F0F1F2_Callback_Error(FGs_ERR_CODE err_code)
        {
            this.bi = 8;
            this.buf[0] = 0xf0;
            this.buf[1] = 0xf1;
            this.buf[2] = 0xf2;
            this.buf[3] = (byte)8;
            this.buf[4] = 0;
            this.buf[5] = (byte)err_code;

            MC.Com.WriteCRC(this.buf, 0, 6, this.buf, 6);
        }

        /// <summary>
        /// 47-byte reply: PLC version at 8, 10 and 12; identity code at 15; a 16-byte hash field at
        /// 21–36; the device's minor IAP version at 39, 41 and 43, or 3.0.0 with no device; CRC at
        /// 45–46.
        /// </summary>
        protected void F0F1F2_Callback_CommTest()
        {
            this.bi = 47;
            this.buf[0] = 0xf0;
            this.buf[1] = 0xf1;
            this.buf[2] = 0xf2;
            this.buf[3] = (byte)47;
            this.buf[4] = 0;
            this.buf[5] = 0x60; // cmd 0x01
            this.buf[6] = 0x01;

            // cmd 0x01 params
            this.buf[7] = 0x01;
            CommByteWriter.WriteShort(this.buf, 8, (short)plcversion.Ver_Main);
            CommByteWriter.WriteShort(this.buf, 10, (short)plcversion.Ver_Sub);
            CommByteWriter.WriteShort(this.buf, 12, (short)plcversion.Ver_Modify);
            this.buf[14] = 0x01;
            CommByteWriter.WriteShort(this.buf, 15, (short)plcidentifycode);
            this.buf[17] = 0x00;
            this.buf[18] = 0x00;
            this.buf[19] = 0x00;
            this.buf[20] = 0x03;

            // The first hash source is the Old_HashCode package. Open keeps its code byte at
            // Data[0], so that byte is the first one copied.
            var pack = this.packages.FirstOrDefault(_pack => _pack.E == DataPackageEnum.Old_HashCode);
            byte[] origin_hashcode = pack?.Data;
            try
            {
                if (origin_hashcode == null)
                {
                    // Otherwise the hash is read from the program section. A start address and a
                    // size, both UInt32, sit at offset 32, or at offset 8 when OptimizeFlashFixed
                    // is off or the PLC version is at least 3.0.37.
                    var pack2 = this.packages.FirstOrDefault(_pack => _pack.E == DataPackageEnum.New_Program);
                    if (pack2 != null)
                    {
                        uint startaddress = 0x8060000;
                        // TryGet can overwrite startaddress through out even when it fails, and
                        // the null-conditional chain yields null with no device, CPU or
                        // properties. So any result other than true restores the default.
                        if (this.plcdevice?.Cpu?.Properties?.TryGet<uint>("StartAddress", out startaddress) != true)
                        {
                            startaddress = 0x8060000;
                        }
                        var tmp = new MemoryStream(pack2.Data);
                        var tmpbr = new BinaryReader(tmp);
                        tmp.Position = 32;
                        if (!MC.Cpl.OptimizeFlashFixed)
                        {
                            tmp.Position = 8;
                        }
                        if (this.plcversion >= new Version(3, 0, 37))
                        {
                            tmp.Position = 8;
                        }
                        uint origin_start = tmpbr.ReadUInt32();
                        uint origin_size = tmpbr.ReadUInt32();

                        // The start address becomes a file offset by subtracting startaddress:
                        // with 0x8060000 and origin_start 0x8060100, the hash is read from offset
                        // 256. Any read error leaves the hash field cleared.
                        tmp.Position = (long)(origin_start - startaddress);
                        origin_hashcode = tmpbr.ReadBytes((int)origin_size);
                    }
                }
            }
            catch (Exception)
            {
                origin_hashcode = null;
            }

            if (origin_hashcode != null)
            {
                // The field is always 16 bytes: shorter hashes are zero-padded and longer ones
                // truncated.
                Array.Clear(this.buf, 21, 16);
                Array.Copy(origin_hashcode, 0, this.buf, 21, Math.Min(origin_hashcode.Length, 16));
            }
            else
            {
                Array.Clear(this.buf, 21, 16);
            }

            this.buf[37] = 0x00;
            this.buf[38] = 0x00;

            var bar = this.plcdevice?.MinorIapVersion ?? new Version(3, 0, 0);
            CommByteWriter.WriteShort(this.buf, 39, (short)bar.Ver_Main);
            CommByteWriter.WriteShort(this.buf, 41, (short)bar.Ver_Sub);
            CommByteWriter.WriteShort(this.buf, 43, (short)bar.Ver_Modify);

            MC.Com.WriteCRC(this.buf, 0, 45, this.buf, 45);
        }

        /// <summary>
        /// 14-byte reply to 0x40. Byte 7 echoes the package code, and bytes 8–11 hold Data.Length −
        /// 1, the size without the leading code byte; the one-byte 0x00 package reports 0.
        /// </summary>
        protected void F0F1F2_Callback_UploadPackageBegin()
        {
            this.bi = 14;
            this.buf[0] = 0xf0;
            this.buf[1] = 0xf1;
            this.buf[2] = 0xf2;
            this.buf[3] = (byte)14;
            this.buf[4] = 0x00;
            this.buf[5] = 0x60;
            this.buf[6] = 0x40;
            this.buf[7] = this.oldcode;
            CommByteWriter.WriteInt(this.buf, 8, this.oldpack.Data.Length - 1);
            MC.Com.WriteCRC(this.buf, 0, 12, this.buf, 12);
        }

        #endregion
    }
}
