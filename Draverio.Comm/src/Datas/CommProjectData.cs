/*
 * Builds and parses the byte blocks exchanged with a controller. Each block lives in its own slot
 * of byteslist, the current DataType picks the slot, and one cursor (index) moves through that
 * slot. The project constructor fills the slots from a project: configuration, basic and user
 * binaries, the encrypted project file, hash code, pulse tables and blocks, and two Modbus tables.
 * CombineAll then packs several slots into one image with an address table, and SplitCombined
 * takes such an image apart again. Project parts get this instance passed to their Save methods
 * between BlockWriteEnter and BlockWriteLeave, and the Read/BlockRead methods walk the same
 * layout.
 */
using System.Linq;
using Draverio.Common.Comm.Datas;

namespace Draverio.Comm.Datas {
    /// <summary>
    /// 通訊數據資訊
    /// </summary>
    public class CommProjectData:Draverio.Common.Comm.Datas.ICommProjectData
    {
        /// <summary>
        /// 數據類型
        /// </summary>
        private Draverio.Common.Comm.Datas.ICommProjectDataType              datatype;

        /// <summary>
        /// 指針
        /// </summary>
        private int                                     index;

        /// <summary>
        /// 設備
        /// </summary>
        private Draverio.Common.Programs.Devices.IDevice                             device;


        /// <summary>
        /// 字節集合
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.List<byte>> byteslist;

        /// <summary>
        /// 區塊堆疊
        /// </summary>
        private System.Collections.Generic.List<int>                blockstack;

        /// <summary>
        /// 標頭長度
        /// </summary>
        private System.Collections.Generic.List<int>                szheaders;

        /// <summary>
        /// 緩衝區
        /// </summary>
        private byte[]                                  buffer;


        /// <summary>
        /// 日誌指針
        /// </summary>
        private System.Collections.Generic.List<int>                logindex;

        /// <summary>
        /// 日誌文字
        /// </summary>
        private System.Collections.Generic.List<string>             logtext;

        /// <summary>
        /// 初始化實例
        /// </summary>
        public CommProjectData()
        {
            // Slots are created lazily. Any method that touches slot E first appends empty lists
            // until index E exists, so the list's length only ever grows.
            this.byteslist      = new System.Collections.Generic.List<System.Collections.Generic.List<byte>>();
            this.blockstack     = new System.Collections.Generic.List<int>();
            this.szheaders      = new System.Collections.Generic.List<int>();

            // logindex and logtext are parallel lists. Entry k pairs a cursor position with a
            // label, and PrintLog walks them in order.
            this.logindex       = new System.Collections.Generic.List<int>();
            this.logtext        = new System.Collections.Generic.List<string>();

            // Shared scratch space for every fixed-width read and write (at most 8 bytes are
            // used). Its contents are valid only until the next such call.
            this.buffer         = new byte[16];

            // A fresh instance selects the first registered data type with the cursor at 0. It has
            // no device, so SplitCombined and GetProjectFile's CPU check depend on Device being
            // set first.
            this.datatype       = CommProjectDataType.List[0];
            this.index          = 0;
            this.device         = null;
        }



        /// <summary>
        /// 初始化實例
        /// </summary>
        /// <param name="pro">工程</param>
        public CommProjectData(Draverio.Common.IProject pro,bool noprogram)
            :this()
        {
            // Kept so that GetProjectFile and SplitCombined can later check the CPU and address
            // properties of the same device.
            this.device = pro.Device;

            // 組態
            this.LoadConfig(pro);


            // With noprogram only the configuration block is built. Otherwise each loader fills
            // its own slot, and CombineAll must come last because it reads the Binary, UserBinary,
            // Modbus, PlsTable, PlsBlock, SDOModbus and HashCode slots that the earlier calls
            // filled. Loaders that set DataType also reset the cursor. After a full load the
            // selected type is HashCode, the last one CombineAll picks.
            if(!noprogram)
            {
                // 基礎資料
                this.LoadBinary(pro);

                // 自訂數據
                this.LoadUserBinary(pro);

                // 工程資料
                this.LoadProject(pro);

                // 工程雜湊碼
                this.LoadHashCode(pro);


                // PlsBlock
                this.LoadPlsBlock(pro);

                // PlsTable
                this.LoadPlsTable (pro);


                // Modbus
                this.LoadModbus(pro);

                // SD0 Modbus
                this.LoadSDOModbus(pro);


                // 合併
                this.CombineAll(pro);
            }
        }
        /// <summary>
        /// Shorthand for a full load, with the program blocks and the combined image included.
        /// </summary>
        public CommProjectData(Draverio.Common.IProject pro)
            :this(pro,false)
        {
        }


        #region 通訊數據資訊

        /// <summary>
        /// 數據類型
        /// </summary>
        public Draverio.Common.Comm.Datas.ICommProjectDataType DataType
        {
            get { return this.datatype; }
            set
            {
                // Switching slots always rewinds the cursor to 0, so every block is written or
                // read from the start of its slot. The block stack is not cleared here, so open
                // blocks from another slot are still pending.
                this.datatype = value;
                this.index    = 0;
            }
        }

        /// <summary>
        /// 指針
        /// </summary>
        public int Index
        {
            // No range check here. Reads past the end of the slot return zero values instead of
            // failing, and writes past the end grow the slot with zero bytes.
            get { return this.index; }
            set { this.index = value; }
        }

        /// <summary>
        /// 設備
        /// </summary>
        public Draverio.Common.Programs.Devices.IDevice Device
        {
            get { return this.device; }
            set { this.device = value; }
        }


        /// <summary>
        /// 取得數據類型
        /// </summary>
        /// <param name="e">數據類型</param>
        /// <returns>數據類型</returns>
        public Draverio.Common.Comm.Datas.ICommProjectDataType GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType e)
        {
            // Looks the type up in CommProjectDataType's registry. The current selection does not
            // change until the result is assigned to DataType.
            return CommProjectDataType.Get(e);
        }

        /// <summary>
        /// 取得字節集合
        /// </summary>
        /// <returns>字節集合</returns>
        public System.Collections.Generic.IList<byte> GetBytes()
        {
            // With no type selected, the result is a new, unattached empty array, so nothing
            // written through it reaches any slot.
            if(this.datatype == null)
            {
                return new byte[]{};
            }

            // Makes sure slot E exists. For example, with E = 3 and two slots present, slots 2 and
            // 3 are added as empty lists.
            while((int)this.datatype.E >= this.byteslist.Count())
            {
                this.byteslist.Add(new System.Collections.Generic.List<byte>());
            }

            // Returns the live list, not a copy. Callers that Add or assign through the result
            // (LoadConfig's padding, Write, WriteByte) change the stored slot directly.
            System.Collections.Generic.IList<byte> bytes = this.byteslist[(int)this.datatype.E];

            return bytes == null ? new byte[] { } : bytes;
        }

        /// <summary>
        /// 取得字節集合
        /// </summary>
        /// <param name="start">開始</param>
        /// <returns>字節集合</returns>
        public byte[] GetBytes(int start)
        {
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            // Copies from start to the end of the slot. A start at or past the end gives an empty
            // array; for example, start 4 on a 10-byte slot gives bytes 4 to 9.
            if(start >= bytes.Count)
            {
                return new byte[]{};
            }

            byte[] result = new byte[bytes.Count - start];

            // 轉移
            for(int i=start;i<bytes.Count;i++)
            {
                result[i - start] = bytes[i];
            }

            return result;
        }

        /// <summary>
        /// 取得字節集合
        /// </summary>
        /// <param name="start">開始</param>
        /// <param name="count">長度</param>
        /// <returns>字節集合</returns>
        public byte[] GetBytes(int start,int count)
        {
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            // All-or-nothing: if the range runs past the end, the result is empty rather than
            // partial. For example, start 8 with count 4 on a 10-byte slot returns an empty array.
            if(start + count > bytes.Count)
            {
                return new byte[]{};
            }

            byte[] result = new byte[count];

            // 轉移
            for(int i=start;i<start + count;i++)
            {
                result[i - start] = bytes[i];
            }

            return result;
        }

        /// <summary>
        /// 設定字節集合
        /// </summary>
        /// <param name="data">集合</param>
        protected void SetBytes(byte[] data)
        {
            // Replaces the whole content of the selected slot with data, creating the slot if
            // needed. The cursor is left unchanged.
            if(this.datatype == null)
            {
                return;
            }

            while((int)this.datatype.E >= this.byteslist.Count())
            {
                this.byteslist.Add(new System.Collections.Generic.List<byte>());
            }

            System.Collections.Generic.List<byte> bytes = this.byteslist[(int)this.datatype.E];

            bytes.Clear();
            bytes.AddRange(data);
        }

        /// <summary>
        /// 取得字節集合長度
        /// </summary>
        /// <returns>長度</returns>
        public int SizeOf()
        {
            // The length of the selected slot. Read and _ReadBuffer use it as their bound.
            return this.GetBytes().Count();
        }

        /// <summary>
        /// 建立
        /// </summary>
        /// <param name="sz">長度</param>
        public void Create(int sz)
        {
            if(this.datatype == null)
            {
                return;
            }

            // Grows the selected slot with zero bytes to at least sz. It never shrinks the slot,
            // so a 20-byte slot stays at 20 after Create(8).
            int e = (int)this.datatype.E;

            while(e >= this.byteslist.Count())
            {
                this.byteslist.Add(new System.Collections.Generic.List<byte>());
            }

            if(this.byteslist[e] == null)
            {
                this.byteslist[e] = new System.Collections.Generic.List<byte>();
            }

            // Pads with zeros from the current length up to sz, and also recreates a slot that had
            // been set to null.
            while(this.byteslist[e].Count() < sz)
            {
                this.byteslist[e].Add(0x00);
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Moves only the cursor back to 0. Slot contents, the block stack and the log are
            // kept.
            this.index = 0;
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadBinary(Draverio.Common.IProject pro)
        {
            // Reads the whole basic binary file into memory. If the file is missing, the slot is
            // left as it was.
            if(System.IO.File.Exists(pro.BinFile))
            {
                // 讀取
                System.IO.FileStream file = null;
                byte[] bytes = new byte[]{};

                try
                {
                    file        = System.IO.File.OpenRead(pro.BinFile);
                    bytes       = new byte[file.Length];

                    file.Read(bytes,0,bytes.Length);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if(file != null)
                    {
                        file.Close();
                    }
                }

                // 建立
                int d = 0;
                // The slot index is fixed at 0 here rather than taken from DataType, and the
                // slot's previous content is replaced entirely.
                while(d >= this.byteslist.Count())
                {
                    this.byteslist.Add(new System.Collections.Generic.List<byte>());
                }

                this.byteslist[d] = bytes.ToList();
            }
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadUserBinary(Draverio.Common.IProject pro)
        {
            if(System.IO.File.Exists(pro.UserBinFile))
            {
                // 讀取
                System.IO.FileStream file = null;
                byte[] bytes = new byte[]{};

                try
                {
                    file        = System.IO.File.OpenRead(pro.UserBinFile);
                    bytes       = new byte[file.Length];

                    file.Read(bytes,0,bytes.Length);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if(file != null)
                    {
                        file.Close();
                    }
                }

                // 建立
                int d = 1;
                // Same as LoadBinary, but the user binary file goes to the fixed slot 1.
                while(d >= this.byteslist.Count())
                {
                    this.byteslist.Add(new System.Collections.Generic.List<byte>());
                }

                this.byteslist[d] = bytes.ToList();
            }
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadProject(Draverio.Common.IProject pro)
        {
            string path = null;

            // If the project may not be uploaded, a zero-filled placeholder stands in for the
            // project file. IsProjectCannotUpload recognises exactly these 4-byte and 64-byte
            // placeholders.
            if(pro.Para.Password.CannotUpload)
            {
                // 無內容檔
                byte[] bytes = new byte[4];

                // XHSC models use a 64-byte placeholder instead of the 4-byte default.
                if(pro.Device.IsXHSC)
                {
                    System.Collections.Generic.List<byte> xbytes = new System.Collections.Generic.List<byte>();

                    // 64零
                    for(int i=0;i<64;i++)
                    {
                        xbytes.Add(0x00);
                    }

                    bytes = xbytes.ToArray();
                }

                // 加密
                Encryptor.Encrypt(  bytes.Length,  bytes  );

                // 建立
                int d = 2;
                while(d >= this.byteslist.Count())
                {
                    this.byteslist.Add(new System.Collections.Generic.List<byte>());
                }

                // 加入
                byte[] header = new byte[4];
                // The CRC is taken over the encrypted bytes, which is the form the block stores.
                byte[] crc    = CRC16.GetCRC(bytes);

                if(pro.Device.IsXHSC)
                {
                    // The pad makes header, data and the 2-byte CRC together a multiple of 4. For
                    // 64 bytes, (64+6)&3 is 2, so the pad is 2 and the block totals 4+64+2+2 = 72.
                    // A computed pad of 4 means the size is already aligned, so it becomes empty.
                    byte [] pad = new byte[(4 - ((bytes.Length + 6) & 0x00000003))];
                    if (pad.Length == 4)
                    {
                        pad = new byte[0];
                    }

                    // 數位板子載大小含自己
                    if (pro.Device.Cpu.Tranditional && !pro.Device.Cpu.OnlineDownloadInTranditional)
                    {
                        // 10EU
                        pad = new byte[0];
                        // On a traditional CPU without online download in traditional mode, the
                        // pad is dropped and the length field counts the 4-byte header and 2-byte
                        // CRC as well. GetProjectFile undoes this by subtracting 6.
                        CommByteWriter.WriteInt(header, 0, bytes.Length + 6);
                    }
                    else
                    {
                        // Otherwise the length field holds only the placeholder size. The pad and
                        // CRC are not counted.
                        CommByteWriter.WriteInt(header, 0, bytes.Length + 0);
                    }

                    // XHSC 需要對齊
                    this.byteslist[d] = header.Concat(bytes).Concat(pad).Concat(crc).ToList();
                }
                else
                {
                    // For non-XHSC placeholders the length counts the data plus the 2-byte CRC,
                    // and no alignment pad is added.
                    CommByteWriter.WriteInt(header,0,bytes.Length + 2);

                    this.byteslist[d] = header.Concat(bytes).Concat(crc).ToList();
                }
            }
            else if (pro.SR3Saver != null)
            {
                // The SR3 project is saved into a temp folder under the application path, together
                // with two auxiliary files from the build directory.
                string RootPath     = string.Format("{0}\\rar\\temp", Draverio.Common.App.Path);
                string AuxPath1     = string.Format("{0}\\disasm_aux.bin", Draverio.Common.App.MC.Cpl.GetBuildingDirectory());
                string AuxPath2     = string.Format("{0}\\map_aux.bin", Draverio.Common.App.MC.Cpl.GetBuildingDirectory());

                // 專案 in 暫存
                path    = System.IO.Path.Combine(RootPath, "project.sr3");

                // 暫存路徑不存在則建立
                if ( !System.IO.Directory.Exists( RootPath ))
                {
                    System.IO.Directory.CreateDirectory(RootPath);
                }
                // The preview is saved before the project file, and the file at path is then read
                // back below.
                pro.SR3Saver.SavePreview();
                pro.SR3Saver.Save(path, new string[] { AuxPath1, AuxPath2 });
            }
            else
            {
                // The project is serialized through the shared FileFormat state. It is reset with
                // the Variables flag, a project header is allocated and linked into the file
                // header, and SaveFile then produces the file whose path is returned.
                Draverio.Common.Files.FileFormat.SaveReset(Draverio.Common.Files.FileFormat.Flags.Variables);

                Draverio.Common.Files.FileHeader     fhc = Draverio.Common.Files.FileFormat.FileHeader;
                Draverio.Common.Files.LocatedFileHeader lfh = Draverio.Common.Files.FileFormat.AllocHeader(Draverio.Common.Files.FileHeaderTypes.Project,-1);
                Draverio.Common.Files.ProjectHeader    proh = (Draverio.Common.Files.ProjectHeader)lfh.Header;

                // Links the allocated project header into the file header before pro.Save fills
                // it.
                fhc.lpProject = lfh.LPHeader;
                pro.Save(proh);

                // 產生
                path = Draverio.Common.Files.FileFormat.SaveFile(null);
            }

            // 存在
            if(System.IO.File.Exists(path))
            {
                // 讀取
                System.IO.FileStream file = null;
                // In the CannotUpload branch path is still null, File.Exists returns false for
                // null, and so the placeholder stays in slot 2. The same happens whenever the
                // saved file does not exist.
                byte[] bytes = new byte[]{};

                try
                {
                    file        = System.IO.File.OpenRead(path);
                    bytes       = new byte[file.Length];


                    file.Position = 0;
                    file.Read(bytes,0,bytes.Length);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if(file != null)
                    {
                        file.Close();
                    }
                }

                // 加密
                Encryptor.Encrypt(bytes.Length, bytes);

                // 建立
                int d = 2;
                while(d >= this.byteslist.Count())
                {
                    this.byteslist.Add(new System.Collections.Generic.List<byte>());
                }


                // 加入
                byte[] header = new byte[4];
                // The file is encrypted in place first, so both the CRC and the stored bytes are
                // the encrypted form.
                byte[] crc    = CRC16.GetCRC(bytes);
                // Same alignment rule as the XHSC placeholder. For example, a 1000-byte file gives
                // (1006&3) = 2, so the pad is 2 and the block totals 1008 bytes.
                byte [] pad = new byte[(4 - ((bytes.Length + 6) & 0x00000003))];

                if (pad.Length == 4)
                {
                    pad = new byte[0];
                }

                // 數位板子載大小含自己
                if (pro.Device.Cpu.Tranditional && !pro.Device.Cpu.OnlineDownloadInTranditional)
                {
                    // 10EU
                    pad = new byte[0];
                    // On a traditional offline CPU the alignment pad is dropped and the length is
                    // file + 6, so it counts the header and CRC.
                    CommByteWriter.WriteInt(header, 0, bytes.Length + 6);
                }
                else
                {
                    CommByteWriter.WriteInt(header, 0, bytes.Length);
                }

                // 對齊
                this.byteslist[d] = header.Concat(bytes).Concat(pad).Concat(crc).ToList();

            }
        }

        /// <summary>
        /// True when the project block is the placeholder LoadProject writes for a project whose
        /// settings forbid the upload (Para.Password.CannotUpload): 4 zero bytes, 64 on an XHSC
        /// model, encrypted, and no file.
        /// </summary>
        public bool IsProjectCannotUpload()
        {
            // Side effect: this selects the ProjectFile slot and moves the cursor to 0. Callers
            // that had another slot selected must select it again.
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.ProjectFile);
            byte[] block = this.GetBytes(0);
            foreach (int n in new int[] { 4, 64 })
            {
                byte[] empty = new byte[n];
                Encryptor.Encrypt(n, empty);
                // Each placeholder size is tested against the same encryption of n zero bytes. The
                // length check accepts n, n+2 and n+6, which covers all three ways LoadProject
                // writes the header. A 64-byte placeholder fails the n = 4 test because its header
                // is at least 64.
                if (block.Length >= 4 + n && CommByteReader.ReadInt(block, 0) <= n + 6 && block.Skip(4).Take(n).SequenceEqual(empty))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 取得工程檔: the project file back from the block LoadProject writes (a 4-byte length,
        /// which counts the 4-byte header and 2-byte CRC too on a traditional offline CPU, the
        /// encrypted file, a pad and a CRC), decrypted; null when the block holds none.
        /// </summary>
        /// <returns>工程檔</returns>
        public byte[] GetProjectFile()
        {
            // Side effect: this selects the ProjectFile slot and moves the cursor to 0.
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.ProjectFile);
            byte[] block = this.GetBytes(0);
            // A slot shorter than the 4-byte header gives -1, which the check below turns into
            // null.
            int length = block.Length < 4 ? -1 : CommByteReader.ReadInt(block, 0);

            // This mirrors LoadProject. On a traditional offline CPU the header counted itself and
            // the CRC, so 6 is removed to get the file length. For example, a header of 1006 gives
            // 1000.
            if (this.device?.Cpu != null && this.device.Cpu.Tranditional && !this.device.Cpu.OnlineDownloadInTranditional)
            {
                length -= 6;
            }
            // Returns null if the length is not positive or the slot is too short to hold the
            // length it declares.
            if (length <= 0 || 4 + length > block.Length)
            {
                return null;
            }

            byte[] file = new byte[length];
            // Copies only the file bytes after the 4-byte header. Any pad and the trailing CRC are
            // not read, and the CRC is not checked.
            System.Array.Copy(block, 4, file, 0, length);

            // 解密
            Encryptor.Decrypt(length, file);
            return file;
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadHashCode(Draverio.Common.IProject pro)
        {
            // 建立
            int d = 7;
            while(d >= this.byteslist.Count())
            {
                this.byteslist.Add(new System.Collections.Generic.List<byte>());
            }

            // The hash code block has the same shape as LoadConfig's output: the length counts the
            // 4-byte header and 2-byte CRC, and there is no pad. For a 16-byte hash the header
            // holds 22 and the block is 22 bytes. It goes to the fixed slot 7.
            byte[] bytes  = pro.ProgramHashCode;
            byte[] header = new byte[4];
            byte[] crc    = CRC16.GetCRC(bytes);

            CommByteWriter.WriteInt(header,0,bytes.Length + 6);

            this.byteslist[d] = header.Concat(bytes).Concat(crc).ToList();
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadPlsTable(Draverio.Common.IProject pro)
        {
            // tab
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.PlsTable);

            // Opens the outer block at offset 0 with a 4-byte size header. The CRC and
            // BlockWriteLeave(4) below depend on the block starting at 0.
            this.BlockWriteEnter(4);

            // count
            System.Collections.Generic.List<Draverio.Common.Programs.Ladders.ILadUnit> list = new System.Collections.Generic.List<Draverio.Common.Programs.Ladders.ILadUnit>();
            // Collects every non-null ladder unit whose Ex reports IsPlsTable, in ladder order.
            // Entries are written in this same order after the planes.
            foreach(Draverio.Common.Programs.Ladders.ILad lad in pro.Lads)
            {
                for(int i=0;i<lad.Count;i++)
                {
                    foreach(Draverio.Common.Programs.Ladders.ILadUnit need in lad[i].GetAll())
                    {
                        if(need != null)
                        if(need.Ex?.IsPlsTable == true)
                        {
                            list.Add(need);
                        }
                    }
                }
            }
            // The entry count is PlaneCount plus the collected units. The loop below enumerates
            // pro.Planes, so PlaneCount has to match what that enumeration yields.
            this.WriteInt(pro.PlaneCount + list.Count());

            // plane
            foreach(Draverio.Common.Programs.Planes.IPlaneSystem need in pro.Planes)
            {
                // Records the cursor at the start of each entry, so that PrintLog can put a label
                // line before that entry's bytes.
                this.WriteLog(need.ToString());

                // entry
                this.BlockWriteEnter(4);
                // Each entry sits in its own size-prefixed block. Leaving with delta 4 makes the
                // size count its own 4-byte header, so a 10-byte entry gets size 14.
                need.Save(this);
                this.BlockWriteLeave(4);
            }

            // ladunit
            foreach(Draverio.Common.Programs.Ladders.ILadUnit need in list)
            {
                this.WriteLog(need.Type.Name);

                // entry
                this.BlockWriteEnter(4);
                need.Ex.Save(this);
                this.BlockWriteLeave(4);
            }

            // crc
            byte[] crc = CRC16.GetCRC(this.GetBytes(4));
            // The CRC covers everything from offset 4 to the end of the slot. That equals the
            // block payload only while the slot held nothing past the cursor, as on a fresh
            // instance. It is appended at the cursor.
            this.Write(this.index,crc,0,crc.Length);
            this.index += crc.Length;


            // Closes the outer block with a size that counts the header and CRC. With P payload
            // bytes the cursor is at 4+P+2, so the size is 4+P+2 - 0 - 4 + 4 = P+6.
            this.BlockWriteLeave(4);

            // Dumps the table as hex with the entry labels to a text file under the application
            // path. The log lists are not cleared afterwards, so they keep growing if this runs
            // again.
            this.PrintLog(string.Format("{0}\\plstable_download.txt",Draverio.Common.App.Path));
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadPlsBlock(Draverio.Common.IProject pro)
        {
            // 數據類型
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.PlsBlock);

            // Same layout as the other Load* blocks: a 4-byte size, a count, one saved entry per
            // pulse block, a CRC, and a size that counts the header and CRC.
            this.BlockWriteEnter();

            // 數量
            this.WriteInt(pro.PbkCount);

            // 枚舉
            for(int i=0;i<pro.PbkCount;i++)
            {
                // Entries are written in index order. The count written above tells a reader how
                // many to expect.
                pro.GetPbk(i).Save(this);
            }

            // 檢查碼
            byte[] crc = CRC16.GetCRC(this.GetBytes(4));
            this.Write(this.index,crc,0,crc.Length);
            this.index += crc.Length;

            this.BlockWriteLeave(4);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadConfig(Draverio.Common.IProject pro)
        {
            // 數據類型
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.Config);

            // Opens the configuration block at offset 0 of the Config slot. This runs even with
            // noprogram, so it always exists.
            this.BlockWriteEnter();

            // 數據
            pro.Para.Save(this);

            // 檢查碼
            byte[] crc = CRC16.GetCRC(this.GetBytes(4));
            // The CRC covers the configuration bytes from offset 4 up to the cursor and is
            // appended right after them.
            this.Write(this.index,crc,0,crc.Length);
            this.index += crc.Length;


            // For example, 20 configuration bytes put the cursor at 26, and the stored size
            // becomes 26 - 0 - 4 + 4 = 26, the whole block.
            this.BlockWriteLeave(4);

            // 補足
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();
            // Pads the live slot with zeros to a multiple of 4. A 26-byte block gains 2 bytes,
            // which the size header does not count.
            while((bytes.Count() & 0x00000003) != 0)
            {
                bytes.Add(0x00);
            }
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadModbus(Draverio.Common.IProject pro)
        {
            // 數據類型
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.Modbus);

            // Modbus block: size header, the Modbus settings, and a CRC over them. The size counts
            // the header and CRC.
            this.BlockWriteEnter();

            // 數據
            pro.Modbus.Save(this);

            // 檢查碼
            byte[] crc = CRC16.GetCRC(this.GetBytes(4));
            this.Write(this.index,crc,0,crc.Length);
            this.index += crc.Length;


            this.BlockWriteLeave(4);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="pro">工程</param>
        public void LoadSDOModbus(Draverio.Common.IProject pro)
        {
            // 數據類型
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.SDOModbus);

            // SDO Modbus block, built exactly like LoadModbus but in its own slot.
            this.BlockWriteEnter();

            // 數據
            pro.SDOModbus.Save(this);

            // 檢查碼
            byte[] crc = CRC16.GetCRC(this.GetBytes(4));
            this.Write(this.index,crc,0,crc.Length);
            this.index += crc.Length;


            this.BlockWriteLeave(4);
        }

        /// <summary>
        /// 合併
        /// </summary>
        /// <param name="pro">工程</param>
        public void CombineAll(Draverio.Common.IProject pro)
        {
            // The image's base address. 0x08060000 is kept only if the null-conditional chain
            // stops early, because an out argument is always assigned once TryGet actually runs.
            // This reads the application's current project device, not the pro argument.
            uint dwordbase = 0x08060000;
            Draverio.Common.App.MC?.Pro?.Device?.Cpu?.Properties?.TryGet("StartAddress", out dwordbase);
            // For HPM devices a second property, when reached, replaces the start address.
            if (Draverio.Common.App.MC.Pro.Device.IsHPM)
            {
                // application
                Draverio.Common.App.MC?.Pro?.Device?.Cpu?.Properties?.TryGet("FLASH_StartAddress", out dwordbase);
            }

            // Sections are appended one after another. Their offsets from the start become
            // addresses by adding dwordbase.
            System.IO.MemoryStream bytes  = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(bytes);

            // basic, addr = 0
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.Binary);
            // The basic binary goes first, at offset 0. Its bytes 8 onward are later overwritten
            // by the address table.
            writer.Write(this.GetBytes().ToArray());
            int off1laddr  = (int)writer.BaseStream.Position;

            // user binary
            if (!Draverio.Common.App.MC.Cpl.OptimizeFlashFixed)
            {
                // The user binary is included only when the compiler's OptimizeFlashFixed flag is
                // off. SplitCombined must check the same flag to read the same table layout.
                this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.UserBinary);
                writer.Write(this.GetBytes().ToArray());
            }
            // Comes out as 0 when the user binary was skipped.
            int off1lsize = (int)writer.BaseStream.Position - off1laddr;

            // modbus
            int off2addr   = (int)writer.BaseStream.Position;
            // For example, with a 0x200-byte basic binary and no user binary, the Modbus section
            // starts at offset 0x200, so its table address is 0x08060200 with the default base.
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.Modbus);
            writer.Write(this.GetBytes().ToArray());
            int off2size  = (int)(writer.BaseStream.Position - off2addr);

            int off3addr   = (int)writer.BaseStream.Position;
            // Pulse table section. Its recorded size is the whole slot, including the size header
            // and CRC.
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.PlsTable);
            writer.Write(this.GetBytes().ToArray());
            int off3size  = (int)(writer.BaseStream.Position - off3addr);

            int off4addr   = (int)writer.BaseStream.Position;
            // Pulse block section, recorded in the same way.
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.PlsBlock);
            writer.Write(this.GetBytes().ToArray());
            int off4size  = (int)(writer.BaseStream.Position - off4addr);

            // sdo modbus
            int off5addr   = (int)writer.BaseStream.Position;
            // SDO Modbus section. An empty slot records size 0, which SplitCombined treats as
            // absent.
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.SDOModbus);
            writer.Write(this.GetBytes().ToArray());
            int off5size  = (int)(writer.BaseStream.Position - off5addr);

            // hash code
            int off6addr   = (int)writer.BaseStream.Position;
            // The hash code slot is LoadHashCode's 4-byte length followed by data and CRC. Only
            // the data and CRC are copied here, so a 22-byte slot adds 18 bytes.
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.HashCode);
            byte [] tbytes = this.GetBytes().ToArray();
            // GetBytes().ToArray() = 含 size_into(4) + data + crc(2)
            //   size_info = data+crc
            //   for combine.bin, need not storage 4 size so output data + crc(2) only
            byte [] off6bytes = new byte[tbytes.Length - 4];
            // The 4-byte size field is skipped because the combined image locates sections through
            // its own address table. The copy length is the slot length minus 4.
            System.Array.Copy( tbytes, /*size_info = 4 at first*/ 4, off6bytes, 0, off6bytes.Length);

            // Appends the hash code as the last section. Its recorded size is the trimmed length.
            writer.Write(off6bytes);
            int off6size  = (int)(writer.BaseStream.Position - off6addr);

            // fill
            while ((writer.BaseStream.Length & 0x03) != 0)
            {
                // Zero-fills the image to a multiple of 4 before the table is written back.
                writer.BaseStream.WriteByte(0x00);
            }

            // write header
            writer.BaseStream.Position = 8;
            // The table starts at offset 8, right after the first two 32-bit words. Each section
            // gets an unsigned address (base + offset) and a signed size, in the order
            // SplitCombined reads them: user (if present), Modbus, pulse table, pulse block, SDO
            // Modbus, hash code.
            if (!Draverio.Common.App.MC.Cpl.OptimizeFlashFixed)
            {
                writer.Write((uint)(dwordbase + off1laddr));
                writer.Write(off1lsize);
            }
            // These five pairs are always written. With the user pair included, the table spans
            // offsets 8 to 56.
            writer.Write((uint)(dwordbase + off2addr));
            writer.Write(off2size);
            writer.Write((uint)(dwordbase + off3addr));
            writer.Write(off3size);
            writer.Write((uint)(dwordbase + off4addr));
            writer.Write(off4size);
            writer.Write((uint)(dwordbase + off5addr));
            writer.Write(off5size);
            writer.Write((uint)(dwordbase + off6addr));
            writer.Write(off6size);

            // 復位
            bytes.Position = bytes.Length;

            // 補足，最後一個檢查碼本來就有兩位
            while ((bytes.Length & 0x03) != 0)
            {
                // Returns to the end and pads with 0xFF if the length is still not a multiple of
                // 4.
                writer.Write((byte)0xff);
            }
            // Closing the writer also closes the MemoryStream, but ToArray still works on a closed
            // MemoryStream, so the copy below is valid.
            writer.Close();

            // 複寫
            int d = 13;
            while(d >= this.byteslist.Count())
            {
                this.byteslist.Add(new System.Collections.Generic.List<byte>());
            }

            // The combined image goes to the fixed slot 13 and replaces its previous content.
            this.byteslist[d] = bytes.ToArray().ToList();
        }

        /// <summary>
        /// 拆解合併
        /// </summary>
        /// <param name="app_version">版本</param>
        public void SplitCombined(Draverio.Common.Version app_version)
        {
            // The base is found the same way CombineAll finds it, but from this instance's Device.
            // The same address must be used here so that subtracting it gives the offsets
            // CombineAll wrote.
            uint dwordbase = 0x08060000;
            this.Device?.Cpu?.Properties?.TryGet("StartAddress", out dwordbase);
            // Device is dereferenced directly here, so it must already be set.
            if (this.Device.IsHPM)
            {
                // application
                this.Device?.Cpu?.Properties?.TryGet("FLASH_StartAddress", out dwordbase);
            }

            // The combined image is read from the BinaryReadFromFlash slot. A copy goes into the
            // stream, so writing other slots below does not change it.
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.BinaryReadFromFlash);

            System.IO.MemoryStream bytes  = new System.IO.MemoryStream(this.GetBytes().ToArray());
            System.IO.BinaryReader reader = new System.IO.BinaryReader(bytes);

            // basic
            byte[] buffer = null;
            // The first two 32-bit words come before the table and are skipped.
            reader.ReadUInt32();
            reader.ReadUInt32();

            // user
            uint user_address = 0;
            uint user_size    = 0;
            if (!Draverio.Common.App.MC.Cpl.OptimizeFlashFixed)
            {
                // The user pair is present only if OptimizeFlashFixed is off, matching
                // CombineAll's layout.
                user_address = reader.ReadUInt32();
                user_size = reader.ReadUInt32();
            }

            // modbus
            uint project_address = reader.ReadUInt32();
            // By position, this is the pair CombineAll writes for the Modbus section. The pairs
            // after it are the pulse table and the pulse block.
            uint project_size    = reader.ReadUInt32();

            // plstable
            uint plstable_address = reader.ReadUInt32();
            uint plstable_size    = reader.ReadUInt32();

            // plsblock
            uint plsblock_address = reader.ReadUInt32();
            uint plsblock_size    = reader.ReadUInt32();

            // Stays 0 when the image predates the version check below. The SDO Modbus section is
            // then skipped, and the next pair read is the hash code pair.
            uint modbus_address = 0;
            uint modbus_size    = 0;

            // 當時轉出 MC.BLD 文件時，SDO MODBUS 是空的，所以會終止，
            // 在此特定判斷版本可將非常久以前的 MC.BIN 轉出來.
            if (app_version >= new Draverio.Common.Version(3,0,37))
            {
                // sdo modbus
                modbus_address = reader.ReadUInt32();
                modbus_size    = reader.ReadUInt32();
            }

            // hash code
            uint config_address  = reader.ReadUInt32();
            // The last pair, which CombineAll writes for the hash code section.
            uint config_size     = reader.ReadUInt32();

            // basic
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.Binary);
            // The Binary slot receives the whole combined image from offset 0, not just the basic
            // part, because the read length is the full stream length.
            bytes.Position = 0;
            buffer  = reader.ReadBytes((int)bytes.Length);
            // Write overwrites from offset 0 and grows the slot if needed, but never shrinks it.
            // Older, longer content stays past the new end.
            this.Write(0,buffer,0,buffer.Length);

            // user
            if (!Draverio.Common.App.MC.Cpl.OptimizeFlashFixed)
            {
                this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.UserBinary);
                // Addresses become stream offsets by subtracting the base. For example, 0x08060400
                // - 0x08060000 = 0x400.
                bytes.Position = user_address - dwordbase;
                buffer  = reader.ReadBytes((int)user_size);
                this.Write(0,buffer,0,buffer.Length);
            }

            // modbus
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.Modbus);
            bytes.Position = project_address - dwordbase;
            buffer  = reader.ReadBytes((int)project_size);
            this.Write(0,buffer,0,buffer.Length);

            // plstable
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.PlsTable);
            bytes.Position = plstable_address - dwordbase;
            buffer  = reader.ReadBytes((int)plstable_size);
            this.Write(0,buffer,0,buffer.Length);

            // plsblock
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.PlsBlock);
            bytes.Position = plsblock_address - dwordbase;
            buffer  = reader.ReadBytes((int)plsblock_size);
            this.Write(0,buffer,0,buffer.Length);

            // sdo modbus
            if (modbus_size > 0)
            {
                // Only copied when the table gives a non-zero SDO Modbus size, so older images
                // leave that slot untouched.
                this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.SDOModbus);
                bytes.Position = modbus_address - dwordbase;
                buffer  = reader.ReadBytes((int)modbus_size);
                this.Write(0,buffer,0,buffer.Length);
            }

            // hash code
            this.DataType = this.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.HashCode);
            // The hash code slot receives data and CRC without LoadHashCode's 4-byte length,
            // because CombineAll stored it trimmed.
            bytes.Position = config_address - dwordbase;
            buffer  = reader.ReadBytes((int)config_size);
            this.Write(0,buffer,0,buffer.Length);


            // 關閉
            reader.Close();
        }



        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="i">位置</param>
        /// <returns>數不含檢查碼</returns>
        public int Read(int i)
        {
            // Reads a 4-byte integer at an absolute position without moving the cursor. An
            // out-of-range position returns 0, which cannot be told apart from a stored 0.
            if(!this._ReadBuffer(i,4))
            {
                return 0;
            }

            return CommByteReader.ReadInt(this.buffer,0);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="i">位置</param>
        /// <param name="data">數據集合</param>
        /// <param name="start">開始</param>
        /// <param name="count">長度</param>
        public void Read(int i,byte[] data,int start,int count)
        {
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            // An out-of-range request does nothing and leaves data unchanged. For example, i = 8
            // with count 4 on a 10-byte slot copies nothing.
            if(i < 0  || i + count > this.SizeOf())
            {
                return;
            }

            for(int x=0;x<count;x++)
            {
                data[start + x] = bytes[i + x];
            }
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="i">位置</param>
        /// <param name="sz">字節數</param>
        /// <returns>是否成功</returns>
        protected bool _ReadBuffer(int i,int sz)
        {
            // Fails when the sz bytes at i do not all fit inside the slot. Otherwise they are
            // copied into the front of the shared buffer for CommByteReader to decode.
            if(i < 0 || i + sz > this.SizeOf())
            {
                return false;
            }

            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            while(bytes.Count() <= i + sz)
            {
                bytes.Add(0x00);
            }

            for(int x=i;x<i+sz;x++)
            {
                // Fills buffer[0..sz-1]. The bytes after sz still hold leftovers from earlier
                // calls.
                this.buffer[x - i] = bytes[x];
            }

            return true;
        }

        /// <summary>
        /// 讀取呼叫字節
        /// </summary>
        /// <returns>字節</returns>
        public byte ReadByte()
        {
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            // Past the end it returns 0 and leaves the cursor where it is.
            if( this.index + 1 > bytes.Count() )
            {
                return 0x00;
            }

            return bytes[ this.index++ ];
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <returns>短整數</returns>
        public short ReadShort()
        {
            // The cursor moves only when the read succeeds. A failed read returns 0 and the cursor
            // stays put. ReadInt and ReadLong follow the same rule.
            if(!this._ReadBuffer(this.index,2))
            {
                return 0x00;
            }

            this.index += 2;

            return CommByteReader.ReadShort(this.buffer,0);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <returns>整數</returns>
        public int ReadInt()
        {
            if(!this._ReadBuffer(this.index,4))
            {
                return 0x00;
            }

            this.index += 4;

            return CommByteReader.ReadInt(this.buffer,0);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <returns>長整數</returns>
        public long ReadLong()
        {
            if(!this._ReadBuffer(this.index,8))
            {
                return 0x00;
            }

            this.index += 8;

            return CommByteReader.ReadLong(this.buffer,0);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <returns>布林值</returns>
        public bool ReadBool()
        {
            return this.ReadByte() > 0;
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <returns>字串</returns>
        public string ReadString8()
        {
            // The format is a one-byte length followed by that many ASCII bytes. If the bytes run
            // past the end, Read copies nothing, the buffer stays zeroed, and the cursor still
            // moves by the length.
            byte[] buffer = new byte[this.ReadByte()];

            this.Read(this.index,buffer,0,buffer.Length);
            this.index += buffer.Length;

            return System.Text.Encoding.ASCII.GetString(buffer);
        }

        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="v">變數</param>
        public void ReadValue(Draverio.Common.Programs.Ladders.ILadVal v)
        {
            // The value starts with a 16-bit base code that CommDefines maps to a base type. K and
            // H constants are followed by a 4-byte value, and both are shown with a K prefix.
            Draverio.Common.Programs.Values.Enum_IValBaseType e = Draverio.Common.Comm.CommDefines.GetPlsTableBaseType((ushort)this.ReadShort());
            if(e == Draverio.Common.Programs.Values.Enum_IValBaseType.K
            || e == Draverio.Common.Programs.Values.Enum_IValBaseType.H)
            {
                if(v.Type.Dat.E == Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT)
                {
                    // A FLOAT variable's 4-byte value is turned back into a number through
                    // IFP.ToTarget, the inverse of the ToSource used by WriteStore.
                    v.Text = "K" + Draverio.Common.Converters.Objects.QConverters.IFP.ToTarget(this.ReadInt()).ToString();
                }
                else
                {
                    v.Text = "K" + this.ReadInt().ToString();
                }

                return;
            }

            // For device bases, the 4-byte index is resolved into a store with normal access and
            // the variable's own data type, and the store's address becomes the text.
            Draverio.Common.Programs.Values.IValBaseType       ebase = Draverio.Common.App.VS.GetBase(e.ToString());
            Draverio.Common.Programs.Values.IValAccessType    eaccs = Draverio.Common.App.VS.GetAccessType(Draverio.Common.Programs.Values.Enum_IValAccessType.Normal);
            int index  = this.ReadInt();
            Draverio.Common.Programs.Values.IValStore store = Draverio.Common.App.VS.GetStore(ebase,index,null,0,v.Type.Dat,eaccs,0,false);
            // If no store is found, the text is left unchanged, but the 6 bytes have still been
            // consumed.
            if(store != null)
            {
                v.Text = store.Address;
            }
        }

        /// <summary>
        /// 開始區塊讀取
        /// </summary>
        public void BlockReadEnter()
        {
            this.BlockReadEnter(4);
        }

        /// <summary>
        /// 開始區塊讀取
        /// </summary>
        /// <param name="szheader">標頭大小</param>
        public void BlockReadEnter(int szheader)
        {
            int sizeofbytes = 0;

            switch(szheader)
            {
            case 4:
                // The header width selects how the size is read. 4, 2 and 1 are read directly, and
                // any other width is read as 8 bytes.
                sizeofbytes = this.ReadInt();
                break;
            case 2:
                sizeofbytes = this.ReadShort();
                break;
            case 1:
                sizeofbytes = this.ReadByte();
                break;
            default:
                // Note that 3 also falls here. It reads 8 bytes, unlike BlockWriteLeave, which
                // handles 3 separately.
                sizeofbytes = (int)this.ReadLong();
                break;
            }

            int i = sizeofbytes;

            // The stored position is the cursor after the header has been read, plus the stored
            // size. BlockReadLeave jumps there, so it relies on the same
            // size convention the writer used.
            this.blockstack.Add(this.index + i);
        }

        /// <summary>
        /// 離開區塊讀取
        /// </summary>
        public void BlockReadLeave()
        {
            // Jumps to the block end that BlockReadEnter recorded. For example, a 4-byte header
            // holding 10, read at 0, gives an end of 4 + 10 = 14.
            this.BlockReadLeave(0);
        }

        /// <summary>
        /// 離開區塊讀取
        /// </summary>
        /// <param name="delta">偏位</param>
        public void BlockReadLeave(int delta)
        {
            // An empty stack does nothing, so the cursor stays put. Reading and writing share
            // blockstack, so blocks must be closed in the same mode and order they were opened.
            if(this.blockstack.Count() <= 0)
            {
                return;
            }

            this.index = this.blockstack[this.blockstack.Count() - 1] + delta;
            this.blockstack.RemoveAt(this.blockstack.Count() - 1);
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="i">位置</param>
        /// <param name="v">整數</param>
        public void Write(int i,int v)
        {
            // Writes a 4-byte integer at an absolute position without moving the cursor, growing
            // the slot with zeros if needed.
            CommByteWriter.WriteInt(this.buffer,0,v);

            this._WriteBuffer(i,4);
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="i">位置</param>
        /// <param name="data">數據集合</param>
        /// <param name="start">開始</param>
        /// <param name="count">長度</param>
        public void Write(int i,byte[] data,int start,int count)
        {
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            // Grows the live slot with zeros so that positions up to i+count-1 exist. For example,
            // writing 4 bytes at 12 into a 10-byte slot first adds 6 zeros.
            while(bytes.Count() < i + count)
            {
                bytes.Add(0x00);
            }

            for(int x=0;x<count;x++)
            {
                bytes[i + x] = data[start + x];
            }
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="i">位置</param>
        /// <param name="sz">字節數</param>
        protected void _WriteBuffer(int i,int sz)
        {
            // Copies the first sz bytes of the shared buffer into the slot at i, growing the slot
            // with zeros first. The caller must fill the buffer just before this call.
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            while(bytes.Count() < i + sz)
            {
                bytes.Add(0x00);
            }

            for(int x=i;x<i+sz;x++)
            {
                bytes[x] = this.buffer[x - i];
            }
        }

        /// <summary>
        /// 設定紀錄
        /// </summary>
        /// <param name="text">文字</param>
        public void WriteLog(string text)
        {
            // Records the current cursor with a label. PrintLog prints the label just before the
            // bytes that start at that position.
            this.logindex.Add(this.index);
            this.logtext.Add(text);
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void ClearLog()
        {
            this.logindex.Clear();
            this.logtext.Clear();
        }

        /// <summary>
        /// 紀錄
        /// </summary>
        /// <param name="filename">檔名</param>
        public void PrintLog(string filename)
        {
            // Overwrites the file in UTF-16 with the selected slot printed as space-separated hex.
            // The log positions must rise in order and stay inside the slot.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(filename,false,System.Text.Encoding.Unicode);
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            int o = 0;
            // Prints the bytes between the previous position and this one, then a new line and the
            // label. Any bytes before the first label come first.
            for(int i=0;i<this.logindex.Count();i++)
            {
                // 紀錄
                string name = this.logtext [ i ];
                int   index = this.logindex[ i ];

                // 寫入
                for(int d = o;d < index;d++ )
                {
                    writer.Write(string.Format("{0:X2} ",bytes[d]));
                }

                writer.WriteLine();
                writer.WriteLine(name);

                // 換下
                o = index;
            }

            // 結尾
            for(int d = o;d<bytes.Count();d++)
            {
                // Bytes after the last logged position are printed without a label.
                writer.Write(string.Format("{0:X2} ",bytes[d]));
            }

            writer.Close();
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="b">字節</param>
        public void WriteByte(byte b)
        {
            System.Collections.Generic.IList<byte> bytes = this.GetBytes();

            // Grows the slot so the cursor position exists, then stores the byte and moves the
            // cursor forward by one.
            while(bytes.Count() < this.index + 1)
            {
                bytes.Add(0x00);
            }

            bytes[this.index++] = b;
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="s">短整數</param>
        public void WriteShort(short s)
        {
            // The byte layout comes from CommByteWriter. It is copied through the shared buffer
            // and the cursor moves forward by 2.
            CommByteWriter.WriteShort(this.buffer,0,s);

            this._WriteBuffer(this.index,2);
            this.index += 2;
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="s">無符號短整數</param>
        public void WriteUShort(ushort s)
        {
            // Stores the same 16 bits as a signed short, so 65535 is written as -1.
            this.WriteShort((short)s);
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="i">整數</param>
        public void WriteInt(int i)
        {
            CommByteWriter.WriteInt(this.buffer,0,i);

            this._WriteBuffer(this.index,4);
            this.index += 4;
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="l">長整數</param>
        public void WriteLong(long l)
        {
            CommByteWriter.WriteLong(this.buffer,0,l);

            this._WriteBuffer(this.index,8);
            this.index += 8;
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="b">布林值</param>
        public void WriteBool(bool b)
        {
            this.WriteByte(b ? (byte) 0x01 : (byte) 0x00);
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="s">字串</param>
        public void WriteString8(string s)
        {
            // A null string is written as length 0. ASCII encoding turns non-ASCII characters into
            // '?', and the length prefix is a single byte.
            byte[] szbyte = System.Text.Encoding.ASCII.GetBytes(s == null ? string.Empty : s);

            // 寫入
            this.WriteByte(  (byte) szbyte.Length   );
            // The text bytes go right after the length byte. Write does not move the cursor, so
            // the next line moves it forward.
            this.Write( this.index, szbyte, 0, szbyte.Length  );

            // 位移
            this.index += szbyte.Length;
        }

        /// <summary>
        /// 開始區塊寫入
        /// </summary>
        public void BlockWriteEnter()
        {
            this.BlockWriteEnter(4);
        }

        /// <summary>
        /// 開始區塊寫入
        /// </summary>
        /// <param name="szheader">標頭長度</param>
        public void BlockWriteEnter(int szheader)
        {
            // Pushes the block start and its header width, which BlockWriteLeave pops as a pair.
            this.blockstack.Add(this.index);
            this.szheaders .Add(szheader);

            // Only moves the cursor past the header. The slot grows when later writes reach it,
            // and BlockWriteLeave fills the header in.
            this.index += szheader;
        }

        /// <summary>
        /// 離開區塊約入
        /// </summary>
        public void BlockWriteLeave()
        {
            this.BlockWriteLeave(0);
        }

        /// <summary>
        /// 離開區塊寫入
        /// </summary>
        /// <param name="delta">偏移</param>
        public void BlockWriteLeave(int delta)
        {
            // The cursor at the block end is saved so it can be restored after the header is
            // written back. An empty stack leaves everything unchanged.
            int lastindex = this.index;

            if(this.blockstack.Count() <= 0)
            {
                return;
            }

            // Pops the innermost block, so nested blocks must be closed in reverse order.
            this.index       = this.blockstack[this.blockstack.Count() - 1];
            int szheader = this.szheaders [this.szheaders.Count()  - 1];

            this.blockstack.RemoveAt(this.blockstack.Count() - 1);
            this.szheaders .RemoveAt(this.szheaders .Count() - 1);

            switch(szheader)
            {
            case 1:
                this.buffer[0] = (byte)(lastindex - this.index - 1 + delta);
                break;
            case 2:
                CommByteWriter.WriteShort(this.buffer,0,(short)(lastindex - this.index - 2 + delta));
                break;
            case 4:
                // The size is the bytes after the header plus delta. For example, with the start
                // at 0 and the end at 14: delta 0 stores 10, and delta 4 stores 14, which counts
                // the header too.
                CommByteWriter.WriteInt(this.buffer,0,lastindex - this.index - 4 + delta);
                break;
            case 8:
                CommByteWriter.WriteLong(this.buffer,0,lastindex - this.index - 8 + delta);
                break;
            case 3:
                break;
            }

            // Writes the size into the header slot at the block start, then puts the cursor back
            // at the block end so writing can continue.
            this._WriteBuffer(this.index,szheader);
            this.index = lastindex;
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="lv">變數</param>
        public void WriteValue(Draverio.Common.Programs.Ladders.ILadVal lv)
        {
            // A missing variable or store is still written as 6 bytes: the fixed base code 16 and
            // a zero index. The entry layout keeps its size either way.
            if(lv?.Store == null)
            {
                this.WriteShort(16);
                this.WriteInt(0);

                return;
            }

            this.WriteStore(lv.Store);
        }

        /// <summary>
        /// 寫入
        /// </summary>
        /// <param name="vs">存取裝置</param>
        public void WriteStore(Draverio.Common.Programs.Values.IValStore vs)
        {
            // Unlike WriteValue, a null store writes nothing, so the entry is 6 bytes shorter.
            if(vs == null)
            {
                return;
            }

            // base
            this.WriteUShort(Draverio.Common.Comm.CommDefines.GetPlsTableValue(vs.Bas));

            // idx
            if(vs.IsConst)
            {
                // Constants store their value where devices store an index. FLOAT constants are
                // converted with IFP.ToSource, which ReadValue reverses.
                if(vs.Dat.E == Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT)
                {
                    this.WriteInt(Draverio.Common.Converters.Objects.QConverters.IFP.ToSource(vs.GetFloat()));
                }
                else
                {
                    this.WriteInt(vs.GetInt());
                }
            }
            else
            {
                // Device operands store their index. ReadValue resolves it back into an address
                // through the value system.
                this.WriteInt(vs.Idx);
            }
        }
        #endregion
    }
}
