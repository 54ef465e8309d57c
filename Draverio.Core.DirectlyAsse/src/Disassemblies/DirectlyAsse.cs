/*
 * Builds and holds a disassembled view of a firmware binary. DADSystem first gets a list of named
 * address ranges, either from a text map (LoadMap, in the format SaveMap writes) or from the
 * compiler mapper (LoadGccMapper). LoadBin then decodes each range from the binary, at stream
 * offset entry address minus StartAddress, into DADThumb records on each DADEntry. When the CPU's
 * AssemblySource property ends with RISCV32, the entries are moved to Entries_OtherASM, which
 * disassemble themselves, and ladder call and init entries are swapped for them. DADAmulateValue
 * is a symbolic value tree with folding addition, and DADMemoryStream reads and writes 7-bit
 * variable-length numbers and length-prefixed UTF-8 strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Draverio.Common;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Programs.Devices;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies;

namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    /// <summary>
    /// Symbolic value whose kind E decides which fields matter: Binary for Integer and
    /// StackAddress, EnumOper and Items for Operation, and nothing for Zero. Size defaults to 4 in
    /// every constructor.
    /// </summary>
    public class DADAmulateValue
    {
        private Enum_DADAmulateValue e;
        private Enum_DAThumb enumoper;
        private uint binary;
        private int size;
        private string callname;
        private List<DADAmulateValue> items;
        private List<DADAmulateValue> vfps;
        private object datacontext;

        public DADAmulateValue()
        {
            this.e = Enum_DADAmulateValue.Zero;
            this.enumoper = Enum_DAThumb.UNDEFINED;
            this.binary = 0;
            this.size = 4;
            this.callname = string.Empty;
            this.items = new List<DADAmulateValue>();
            this.vfps = new List<DADAmulateValue>();
        }

        public DADAmulateValue(uint _binary)
        {
            this.e = Enum_DADAmulateValue.Integer;
            this.enumoper = Enum_DAThumb.UNDEFINED;
            this.binary = _binary;
            this.size = 4;
            this.callname = string.Empty;
            this.items = new List<DADAmulateValue>();
            this.vfps = new List<DADAmulateValue>();
        }

        /// <summary>
        /// The params array is copied into a new list, so later changes to the caller's array do
        /// not reach Items.
        /// </summary>
        public DADAmulateValue(Enum_DAThumb _enumoper, params DADAmulateValue[] _items)
        {
            this.e = Enum_DADAmulateValue.Operation;
            this.enumoper = _enumoper;
            this.binary = 0;
            this.size = 4;
            this.callname = string.Empty;
            this.items = _items.ToList();
            this.vfps = new List<DADAmulateValue>();
        }

        /// <summary>
        /// A negative offset is stored as its two's complement, so -8 becomes 0xFFFFFFF8, and
        /// adding Integer 8 through Plus wraps back to 0.
        /// </summary>
        public static DADAmulateValue StackAddress(int _offset)
        {
            return new DADAmulateValue() { e = Enum_DADAmulateValue.StackAddress, binary = (uint)_offset };
        }

        public Enum_DADAmulateValue E { get { return this.e; } set { this.e = value; } }

        public Enum_DAThumb EnumOper { get { return this.enumoper; } set { this.enumoper = value; } }

        public uint Binary { get { return this.binary; } set { this.binary = value; } }

        public int Size { get { return this.size; } set { this.size = value; } }

        public string CallName { get { return this.callname; } set { this.callname = value; } }

        public List<DADAmulateValue> Items { get { return this.items; } }

        public List<DADAmulateValue> VFPs { get { return this.vfps; } }

        public object DataContext { get { return this.datacontext; } set { this.datacontext = value; } }

        /// <summary>
        /// Copies kind, operation, binary, size and call name, and clones Items recursively. The
        /// copy starts with an empty VFPs list and no DataContext.
        /// </summary>
        public DADAmulateValue Clone()
        {
            var dam = new DADAmulateValue();
            dam.e = this.e;
            dam.enumoper = this.enumoper;
            dam.binary = this.binary;
            dam.size = this.size;
            dam.callname = this.callname;
            foreach (var item in this.items)
                dam.items.Add(item.Clone());
            return dam;
        }

        /// <summary>
        /// Adding 0 returns a plain clone instead of wrapping a zero Integer.
        /// </summary>
        public DADAmulateValue Plus(uint binary)
        {
            if (binary == 0)
                return this.Clone();
            return this.Plus(new DADAmulateValue(binary));
        }

        /// <summary>
        /// Zero on either side and a zero Integer on the right act as identity, and each result is
        /// a clone, never this or that. Integer plus Integer and StackAddress plus Integer are
        /// folded into one value, so StackAddress 8 plus Integer 4 gives StackAddress 12. Any other
        /// pair, including Integer 4 plus StackAddress 8 in that order, becomes an ADD operation
        /// node.
        /// </summary>
        public DADAmulateValue Plus(DADAmulateValue that)
        {
            if (this.E == Enum_DADAmulateValue.Zero)
                return that.Clone();
            if (that.E == Enum_DADAmulateValue.Zero)
                return this.Clone();
            if (that.E == Enum_DADAmulateValue.Integer && that.Binary == 0)
                return this.Clone();
            if (this.E == Enum_DADAmulateValue.Integer && that.E == Enum_DADAmulateValue.Integer)
            {
                var memval = this.Clone();
                memval.Binary += that.Binary;
                return memval;
            }
            if (this.E == Enum_DADAmulateValue.StackAddress && that.E == Enum_DADAmulateValue.Integer)
            {
                var stkval = this.Clone();
                stkval.Binary += that.Binary;
                return stkval;
            }
            // The collection initializer adds both clones to the Items list the default
            // constructor created. The node takes the larger operand size.
            return new DADAmulateValue()
            {
                E = Enum_DADAmulateValue.Operation,
                EnumOper = Enum_DAThumb.ADD,
                Size = Math.Max(this.Size, that.Size),
                Items = { this.Clone(), that.Clone() },
            };
        }
    }

    /// <summary>
    /// A named function range in the binary, with its decoded instructions and raw bytes.
    /// </summary>
    public class DADEntry : IDADEntry
    {
        private string name;
        private uint address;
        private uint size;
        /// <summary>
        /// Indices into Thumbs, consumed in order by DADSystem.LoadBin, after which a branch is
        /// followed instead of being recorded.
        /// </summary>
        private List<int> wordzoneindics;
        private List<DADThumb> thumbs;
        /// <summary>
        /// Stays null until LoadBin reads the bytes of this range.
        /// </summary>
        private byte[] rawdata;
        private object datacontext;

        public DADEntry(string _name, uint _address, uint _size)
        {
            this.name = _name;
            this.address = _address;
            this.size = _size;
            this.wordzoneindics = new List<int>();
            this.thumbs = new List<DADThumb>();
        }

        public string Name { get { return this.name; } }

        public uint Address { get { return this.address; } }

        public uint Size { get { return this.size; } }

        public IList<int> WordZoneIndics { get { return this.wordzoneindics; } }

        public IList<DADThumb> Thumbs { get { return this.thumbs; } }

        public byte[] RawData { get { return this.rawdata; } set { this.rawdata = value; } }

        public object DataContext { get { return this.datacontext; } set { this.datacontext = value; } }

        public IList<IDADThumb> GetThumbList() => this.thumbs.Cast<IDADThumb>().ToList();
    }

    /// <summary>
    /// Wraps a MemoryStream for compact serialization. Any member other than Dispose throws after
    /// Dispose, because the stream is set to null.
    /// </summary>
    public class DADMemoryStream : IDisposable
    {
        private Stream s;

        public DADMemoryStream()
        {
            this.s = new MemoryStream();
        }

        public DADMemoryStream(byte[] data)
        {
            this.s = new MemoryStream(data);
        }

        /// <summary>
        /// Safe to call more than once, because the null check skips closing an already released
        /// stream.
        /// </summary>
        public void Dispose()
        {
            if (this.s != null)
                this.s.Close();
            this.s = null;
        }

        public long Position { get { return this.s.Position; } set { this.s.Position = value; } }

        public bool EndOfStream { get { return this.Position >= this.s.Length; } }

        public void Reset()
        {
            this.s.Position = 0;
        }

        public void WriteByte(byte b)
        {
            this.s.WriteByte(b);
        }

        /// <summary>
        /// Writes 7 bits per byte, low bits first, and sets the high bit on every byte except the
        /// last. For example, 300 is written as 0xAC then 0x02. Negative numbers are written as 0.
        /// </summary>
        public void WriteNumber(int num)
        {
            if (num < 0)
                num = 0;
            while (num >> 7 != 0)
            {
                this.WriteByte((byte)(0x80 | (num & 0x7f)));
                num >>= 7;
            }
            this.WriteByte((byte)num);
        }

        /// <summary>
        /// The prefix counts UTF-8 bytes, not characters, so ReadString can size its buffer
        /// exactly.
        /// </summary>
        public void WriteString(string text)
        {
            var b = Encoding.UTF8.GetBytes(text);
            this.WriteNumber(b.Length);
            this.s.Write(b, 0, b.Length);
        }

        /// <summary>
        /// Returns the whole buffer whatever the current position, and leaves the position at the
        /// end.
        /// </summary>
        public byte[] ReadToEnd()
        {
            this.s.Position = 0;
            var b = new byte[this.s.Length];
            this.s.Read(b, 0, b.Length);
            return b;
        }

        public byte ReadByte() => (byte)this.s.ReadByte();

        /// <summary>
        /// Inverse of WriteNumber: 0xAC 0x02 gives 44 from the first byte, then 2 shifted left by 7
        /// for 256, so 300 in total. At most four continuation bytes are unpacked, and the fifth
        /// byte is added whole.
        /// </summary>
        public int ReadNumber()
        {
            var b = (int)this.ReadByte();
            int n = 0;
            int m = 0;
            while (m < 28 && (b & 0x80) != 0)
            {
                b &= 0x7f;
                n += b << m;
                m += 7;
                b = this.ReadByte();
            }
            n += b << m;
            return n;
        }

        public string ReadString()
        {
            var b = new byte[this.ReadNumber()];
            this.s.Read(b, 0, b.Length);
            return Encoding.UTF8.GetString(b);
        }
    }

    /// <summary>
    /// Owns the entry lists and the base address that maps entry addresses to offsets in the
    /// binary.
    /// </summary>
    public class DADSystem : IDADSystem
    {
        private List<DADEntry> entries;
        private List<IDADEntry_OtherASM> entries_otherasm;
        private UInt32 startaddress;
        private UInt32 startaddress_foritrprog;
        private Stream binarystream;

        public DADSystem()
        {
            this.entries = new List<DADEntry>();
            this.entries_otherasm = new List<IDADEntry_OtherASM>();
            // Default base address, used until LoadBin replaces it for RISCV32 images.
            this.startaddress = 134610944;
        }

        public IList<DADEntry> Entries { get { return this.entries; } }

        public List<IDADEntry_OtherASM> Entries_OtherASM { get { return this.entries_otherasm; } }

        public UInt32 StartAddress { get { return this.startaddress; } set { this.startaddress = value; } }

        public UInt32 StartAddress_ForItrProg { get { return this.startaddress_foritrprog; } set { this.startaddress_foritrprog = value; } }

        public Stream BinaryStream { get { return this.binarystream; } }

        public void Clear()
        {
            this.entries.Clear();
            this.entries_otherasm.Clear();
        }

        /// <summary>
        /// Reads lines of the form "0x&lt;address&gt; &lt;token&gt;" and keeps only addresses from
        /// 0x08060000 up to but not including 0x08080000. A line whose second token is also hex
        /// stores a size in u32 and adds nothing. The next name line becomes an entry with that
        /// size, which matches the size-then-name pairs written by SaveMap. A name line with no
        /// size line before it reuses the last size read, or 0.
        /// </summary>
        public void LoadMap(string filename)
        {
            StreamReader sr = null;
            UInt32 u32 = 0;
            try
            {
                sr = new StreamReader(filename);
                while (!sr.EndOfStream)
                {
                    var texts = sr.ReadLine().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (texts.Length < 2 || !texts[0].StartsWith("0x"))
                        continue;
                    if (!UInt32.TryParse(texts[0].SafeSub(2), NumberStyles.HexNumber, null, out var address))
                        continue;
                    if (address < 0x08060000 || address >= 0x08080000)
                        continue;
                    if (texts[1].StartsWith("0x") && UInt32.TryParse(texts[1].SafeSub(2), NumberStyles.HexNumber, null, out u32))
                        continue;
                    var entry = new DADEntry(texts[1], address, u32);
                    this.entries.Add(entry);
                    // Only ladder entries get word-zone indices. They are copied from the ladder
                    // whose CName matches the entry name, and replace any indices already present.
                    if (entry.Name.Equals("RunLadder") || entry.Name.StartsWith("Call_"))
                    {
                        var dalad = ((DASystem)App.DAS).LadMap.FirstOrDefault(kvp => kvp.Key.CName.Equals(entry.Name)).Value;
                        if (dalad != null)
                        {
                            entry.WordZoneIndics.Clear();
                            foreach (var indic in dalad.WordZoneIndics)
                                entry.WordZoneIndics.Add(indic);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Read and parse failures are shown to the user instead of thrown. Entries added
                // before the failure are kept.
                App.MW.ShowUnder(e.Message);
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }

        /// <summary>
        /// Writes two lines per entry, the size line first, so that LoadMap can pair them again.
        /// </summary>
        public void SaveMap(string filename)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                foreach (var entry in this.entries.ToArray())
                {
                    sw.WriteLine("0x{0:X8} 0x{1:X}", entry.Address, entry.Size);
                    sw.WriteLine("0x{0:X8} {1}", entry.Address, entry.Name);
                }
            }
            catch (Exception e)
            {
                App.MW.ShowUnder(e.Message);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// Decodes from the file stream first, then reads the whole file again into a MemoryStream
        /// exposed as BinaryStream until CloseBin. The error is shown through the dispatcher
        /// because this may run off the UI thread.
        /// </summary>
        public void LoadBin(string filename)
        {
            FileStream fs = null;
            try
            {
                fs = File.OpenRead(filename);
                this.LoadBin(fs);
                var data = new byte[fs.Length];
                fs.Position = 0;
                fs.Read(data, 0, data.Length);
                this.binarystream = new MemoryStream(data);
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() => App.MW.ShowUnder(exce.Message));
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Ranges are decoded only when they lie inside the binary. An entry must start at or after
        /// StartAddress and before StartAddress plus the stream length, but its end is not checked.
        /// </summary>
        public void LoadBin(Stream stream)
        {
            var br = new BinaryReader(stream);
            string asmsource = null;
            // On a RISCV32 CPU each entry is moved to Entries_OtherASM as a DADRV32Entry. The one
            // in DataContext is reused when present. Entries is cleared, so the thumb decoding
            // loop below does nothing for this CPU.
            if (App.MC?.Pro?.Device?.Cpu?.Properties?.TryGet("AssemblySource", out asmsource) == true &&
                asmsource.EndsWith("RISCV32", StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (var entry in this.entries.ToArray())
                {
                    var entryex = entry.DataContext as DADRV32Entry;
                    if (entryex == null)
                    {
                        entryex = new DADRV32Entry(entry.Name, entry.Address, entry.Size);
                        entryex.RawData = entry.RawData;
                    }
                    this.entries_otherasm.Add(entryex);
                }
                this.entries.Clear();
            }
            foreach (var entry in this.entries.ToArray())
            {
                if (entry.Address < this.startaddress || entry.Address >= this.startaddress + stream.Length)
                    continue;
                // For example, an entry 0x100 bytes above StartAddress is decoded from stream
                // offset 0x100.
                stream.Position = entry.Address - this.startaddress;
                entry.Thumbs.Clear();
                var address = entry.Address;
                var wordzoneindex = 0;
                while (address < entry.Address + entry.Size)
                {
                    DADThumb thumb = null;
                    try
                    {
                        thumb = DADThumb.Load(br);
                        thumb.Address = address;
                        thumb.NormalizeJump();
                        // When the count of kept thumbs is one more than the next pending
                        // word-zone index and the new thumb is a B, the branch is not recorded.
                        // Decoding continues at its last operand as the target address, which
                        // skips the bytes in between.
                        if (wordzoneindex < entry.WordZoneIndics.Count() && entry.WordZoneIndics[wordzoneindex] + 1 == entry.Thumbs.Count() &&
                            thumb.E == Enum_DAThumb.B)
                        {
                            wordzoneindex++;
                            thumb.TryGetImme(thumb.Operands.Count() - 1, out address);
                            stream.Position = address - this.startaddress;
                            continue;
                        }
                        // NOPs advance the address but are left out of Thumbs, so Thumbs indices
                        // do not match byte offsets.
                        address += thumb.OccupiedSize;
                        if (thumb.E != Enum_DAThumb.NOP)
                            entry.Thumbs.Add(thumb);
                    }
                    catch (EndOfStreamException)
                    {
                        // A range that runs past the end of the stream keeps the thumbs decoded so
                        // far.
                        break;
                    }
                }
                // Raw bytes are read again from the start of the range, because decoding may have
                // jumped elsewhere in the stream.
                stream.Position = entry.Address - this.startaddress;
                entry.RawData = new byte[entry.Size];
                stream.Read(entry.RawData, 0, entry.RawData.Length);
            }
            // When the RunLadder entry falls outside the current window, the base is first taken
            // from the CPU's FLASH_StartAddress property. If it is still outside, the base is set
            // 0x7f8 below RunLadder, so that entry is always inside the window.
            var runladentry = this.entries_otherasm.FirstOrDefault(_entry => _entry.Name == "RunLadder");
            if (runladentry != null)
            {
                if (runladentry.Address < this.startaddress || runladentry.Address >= this.startaddress + stream.Length)
                    App.MC.Pro.Device.Cpu.Properties.TryGet("FLASH_StartAddress", out this.startaddress);
                if (runladentry.Address < this.startaddress || runladentry.Address >= this.startaddress + stream.Length)
                    this.startaddress = runladentry.Address - 0x7f8;
            }
            // StartAddress_ForItrProg records the base after this adjustment.
            this.startaddress_foritrprog = this.startaddress;
            foreach (var entry in this.entries_otherasm.ToArray())
            {
                if (entry.Address < this.startaddress || entry.Address >= this.startaddress + stream.Length)
                    continue;
                stream.Position = entry.Address - this.startaddress;
                entry.DisasmFromBinary(br);
                stream.Position = entry.Address - this.startaddress;
                entry.RawData = new byte[entry.Size];
                stream.Read(entry.RawData, 0, entry.RawData.Length);
            }
            // Replaces each ladder's CallEntry and InitEntry with a DADEntry converted from the
            // RISCV32 entry of the same name. If two entries share a name, the later one wins in
            // the dictionary.
            if (!string.IsNullOrEmpty(asmsource) && asmsource.EndsWith("RISCV32", StringComparison.CurrentCultureIgnoreCase))
            {
                var daentries_rv = new Dictionary<string, DADRV32Entry>();
                foreach (var entry in this.entries_otherasm.Where(_entry => _entry is DADRV32Entry).Cast<DADRV32Entry>())
                    daentries_rv[entry.Name] = entry;
                foreach (var dalad in ((DASystem)App.DAS).LadMap.Values.ToArray())
                {
                    DADRV32Entry daentry_rv = null;
                    if (!string.IsNullOrEmpty(dalad.CallEntry?.Name) && daentries_rv.TryGetValue(dalad.CallEntry.Name,
                        out daentry_rv))
                        dalad.CallEntry = daentry_rv.ToDADEntry();
                    if (!string.IsNullOrEmpty(dalad.InitEntry?.Name) && daentries_rv.TryGetValue(dalad.InitEntry.Name,
                        out daentry_rv))
                        dalad.InitEntry = daentry_rv.ToDADEntry();
                }
            }
        }

        /// <summary>
        /// Rebuilds Entries from the compiler mapper's name-to-address table, and does nothing when
        /// there is no device or mapper. Each symbol's size runs up to the next higher address, so
        /// A at 0x100 and B at 0x180 with binsize 0x200 both get size 0x80.
        /// </summary>
        public void LoadGccMapper(int binsize)
        {
            var dev = App.MC.Pro?.Device;
            var mapper = App.MC.Cpl.Mapper;
            if (dev == null)
                return;
            if (mapper == null)
                return;
            this.Entries.Clear();
            var sdic = new SortedDictionary<uint, string>();
            foreach (var kvp in mapper.Addrs)
            {
                // When several names share an address, only the first one enumerated is kept.
                if (!sdic.ContainsKey(kvp.Value))
                    sdic.Add(kvp.Value, kvp.Key);
            }
            var kvpPre = new KeyValuePair<uint, string>();
            foreach (var kvp in sdic)
            {
                // A symbol with an empty name creates no entry, but its address still ends the
                // previous symbol's range. The default pair before the first address has a null
                // name and is skipped.
                if (!string.IsNullOrEmpty(kvpPre.Value))
                {
                    var entry = new DADEntry(kvpPre.Value, kvpPre.Key, kvp.Key - kvpPre.Key);
                    this.Entries.Add(entry);
                }
                kvpPre = kvp;
            }
            // The highest symbol is sized up to binsize, and is left out when it starts at or
            // beyond binsize.
            if (!string.IsNullOrEmpty(kvpPre.Value) && kvpPre.Key < binsize)
            {
                var entry = new DADEntry(kvpPre.Value, kvpPre.Key, (uint)(binsize - kvpPre.Key));
                this.Entries.Add(entry);
            }
        }

        public void AddEntry(string entryname, uint address, uint size)
        {
            var entry = new DADEntry(entryname, address, size);
            this.entries.Add(entry);
        }

        /// <summary>
        /// Returns null for a null or empty name. Otherwise it returns the first entry whose name
        /// matches exactly, or null when none does.
        /// </summary>
        public IDADEntry GetEntry(string entryname)
        {
            if (string.IsNullOrEmpty(entryname))
                return null;
            return this.entries.FirstOrDefault(_entry => !string.IsNullOrEmpty(_entry.Name) && _entry.Name.Equals(entryname));
        }

        /// <summary>
        /// Only RISCV32 programs produce an entry. Any other data returns null.
        /// </summary>
        public IDADEntry_OtherASM BuildEntry(IDAOtherASMData prog)
        {
            if (prog is Draverio.Core.DirectlyAsse.RISCV32.Assemblies.DARV32Program)
            {
                var rv32prog = (Draverio.Core.DirectlyAsse.RISCV32.Assemblies.DARV32Program)prog;
                return new DADRV32Entry(rv32prog.EntryName, rv32prog.Address, (uint)rv32prog.Size);
            }
            return null;
        }

        /// <summary>
        /// Writes each entry as a heading followed by its thumbs, numbered by their index in
        /// Thumbs.
        /// </summary>
        public void Print(string filename)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                foreach (var entry in this.entries.ToArray())
                {
                    sw.WriteLine("=== {0} ===", entry.Name);
                    for (var i = 0; i < entry.Thumbs.Count(); i++)
                        sw.WriteLine("[{0}] {1}", i, entry.Thumbs[i]);
                    sw.WriteLine();
                }
            }
            catch (Exception e)
            {
                App.MW.ShowUnder(e.Message);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// Releases the copy of the binary that LoadBin(string) kept. Calling it when nothing is
        /// loaded does nothing.
        /// </summary>
        public void CloseBin()
        {
            if (this.binarystream != null)
                this.binarystream.Close();
            this.binarystream = null;
        }
    }
}
