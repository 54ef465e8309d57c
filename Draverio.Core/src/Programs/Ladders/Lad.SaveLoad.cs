/*
 * Saves and restores a ladder program in three forms: XML elements, a tagged binary stream and the
 * file-header format. It also keeps the program's argument and local-variable lists and the
 * resource ids of its units. Name lookups check arguments and locals first, then ask the variable
 * system to analyse the name and create a local on demand. The Alloc*UsedId methods number units
 * of the used networks in sequence from a start value, and header Save writes those ids into a
 * dispersed-index table that header Load hands back in the same group order. Header Load has to
 * run before LoadAfterAllLad, which applies the call, HSCS and DVIT tables through the header kept
 * in lastfileheader.
 */
namespace Draverio.Core.Programs.Ladders
{
    #region using

using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Linq;

using Draverio.Common;
using Draverio.Core.Programs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.Common.UI.Fonts;
using Draverio.Common.Programs.Values;
using Draverio.Common.Files;
using Draverio.Core.Programs.Ladders.LadExs.HSCSs;
using Draverio.Core.Programs.Ladders.LadExs.DVITs;
using Draverio.Core.Programs.SFCs;

    #endregion
    public partial class Lad : ILad
    {
        #region Local Variable
        /// <summary>
        /// Hands out the locals field itself, so the caller sees the same entries that GetLocal
        /// appends and RemoveLocal removes.
        /// </summary>
        public IEnumerable<ILadLocalVal> GetLocals()
        {
            return locals;
        }
        /// <summary>
        /// Returns an existing argument or local of that name. Otherwise it analyses the name and
        /// creates a local at index 0 only for the LB, LW, LD and LF base types. An analysis error
        /// or any other base type returns null.
        /// </summary>
        public ILadLocalVal GetLocal(string name)
        {
            ILadLocalVal lzv = TryLocal(name);
            if (lzv != null) return lzv;

            // Assumes parent and its VS are set and that GetAna returns an analysis object, since
            // neither is checked for null here.
            IValAna ana = parent.VS.GetAna(name);
            if (ana.Error != null) return null;
            switch(ana.Bas.E)
            {
                    #region Single
                case Enum_IValBaseType.LB:
                case Enum_IValBaseType.LW:
                case Enum_IValBaseType.LD:
                case Enum_IValBaseType.LF:
                    {
                        LadLocalVal lv = new LadLocalVal(this);
                        lv.Bas = (ValBaseType)ana.Bas;
                        lv.Idx = 0;
                        lv.Name = name;
                        lv.Dat = ana.Dat;
                        // Appending the new local means a later GetLocal for the same name finds
                        // it through TryLocal instead of creating a second one.
                        locals.Add(lv);
                        return lv;
                    }
                    #endregion
            }
            return null;
        }
        /// <summary>
        /// Checks arguments before locals using string.Equals, which is ordinal and case-sensitive,
        /// so an argument hides a local of the same name. Returns null when nothing matches.
        /// </summary>
        public ILadLocalVal TryLocal(string name)
        {
            foreach (LadArgVal lav in args)
            {
                if (lav.Name.Equals(name)) return lav;
            }
            foreach (LadLocalVal llv in locals)
            {
                if (llv.Name.Equals(name)) return llv;
            }
            return null;
        }
        /// <summary>
        /// Only LadLocalVal instances are removed; an argument or any other ILadLocalVal passed in
        /// is ignored.
        /// </summary>
        public void RemoveLocal(ILadLocalVal _local)
        {
            if (_local is LadLocalVal)
            {
                LadLocalVal local = _local as LadLocalVal;
                locals.Remove(local);
            }
        }
        public void IvLocal0(ILadLocalVal local) { }
        public void IvLocal1(ILadLocalVal local) { }
        /// <summary>
        /// Builds completion keys for locals whose names start with the prefix, ignoring case under
        /// the current culture. An empty prefix matches every local.
        /// </summary>
        public IQList<IValInputKey> GetLocalInputKeys(string prefix)
        {
            List<IValInputKey> ret = new List<IValInputKey>();
            foreach (LadLocalVal local in locals)
            {
                if (local.Name.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
                {
                    ValInputKey ik = new ValInputKey(Enum_IValInputKey.Label, local);
                    ret.Add(ik);
                }
            }
            // Sorts by shown name with string.CompareTo, which compares by the current culture.
            ret.Sort((IValInputKey ik0, IValInputKey ik1) => { return ik0.Info.ShowName.CompareTo(ik1.Info.ShowName); });
            return new QListBecome<IValInputKey>(ret);
        }
        #endregion
        #region Headers
        /// <summary>
        /// Null or empty names return null before the dictionary is consulted. TryGetValue leaves
        /// lav null when no argument has that name.
        /// </summary>
        public ILadArgVal GetArg(string name)
        {
            ILadArgVal lav = null;
            if (string.IsNullOrEmpty(name)) return null;
            argsdict.TryGetValue(name, out lav);
            return lav;
        }
        /// <summary>
        /// Splits a name at the first '[' and the last ']' into an argument name and an index
        /// expression, then analyses the index. It accepts only a normal-access D base, which
        /// returns the analysed base and its index, or a constant K base, which returns the
        /// constant parsed as an int. For "A[D10]", '[' is at 1 and ']' at 5, so the argument is
        /// "A" and the index expression is the three characters "D10".
        /// </summary>
        public ILadArgVal GetArgWithArrayIndex(string name, out IValBaseType vzb, out int vzi)
        {
            vzb = null;
            vzi = 0;
            if (string.IsNullOrEmpty(name)) return null;
            int idx = name.IndexOf('[');
            int dx = name.LastIndexOf(']');
            // If either bracket is missing, or ']' comes before '[', the whole text is treated as
            // a plain argument name.
            if (idx < 0 || dx < 0 || idx > dx) return GetArg(name);
            IValSystem vs = parent?.VS;
            // Without a variable system the index expression cannot be analysed, so the name is
            // rejected.
            if (vs == null) return null;
            string name0 = name.SafeSub(0, idx);
            string name1 = name.SafeSub(idx + 1, dx - idx - 1);
            IValAna ana = vs.GetAna(name1);
            if (ana == null) return null;
            if (ana.Error != null) return null;
            if (ana.Acc?.E == Enum_IValAccessType.Normal)
            {
                if (ana.Bas?.E == Enum_IValBaseType.D)
                {
                    vzb = ana.Bas;
                    vzi = ana.Idx;
                    return GetArg(name0);
                }
            }
            if (ana.Acc?.E == Enum_IValAccessType.Const)
            {
                if (ana.Bas?.E == Enum_IValBaseType.K)
                {
                    vzb = ana.Bas;
                    // A constant whose value text does not parse as an int rejects the whole name.
                    if (!int.TryParse(ana.Val.ToString(), out vzi)) return null;
                    return GetArg(name0);
                }
            }
            // Any other access type or base type gives null.
            return null;
        }
        /// <summary>
        /// Reads a leading K (any case) followed by a run of digits into k, then resolves the rest
        /// of the name through GetArgWithArrayIndex. For example "K4A[D0]" gives k = 4 and resolves
        /// "A[D0]".
        /// </summary>
        public ILadArgVal GetArgWithBitWord(string name, out IValBaseType vzb, out int vzi, out int k)
        {
            vzb = null;
            vzi = 0;
            k = 0;
            if (string.IsNullOrEmpty(name)) return null;
            if(!name.StartsWith("K", StringComparison.CurrentCultureIgnoreCase)) return null;
            int i;
            for(i = 1; i < name.Length && char.IsDigit(name[i]); i++) { }
            // A name that is only K and digits has nothing left to resolve and is rejected.
            if (i >= name.Length) return null;
            // "K" with no digits, as in "KA", leaves an empty digit run that fails to parse.
            if (!int.TryParse(name.SafeSub(1, i - 1), out k)) return null;
            // Only values up to 32 pass; K0 is not rejected here.
            if (k > 32) return null;
            string name1 = name.SafeSub(i);
            return GetArgWithArrayIndex(name1, out vzb, out vzi);
        }
        /// <summary>
        /// Returns a new LadUnitTypeCallOrAtch around the given type, bound to this program, on
        /// every call.
        /// </summary>
        public ILadUnitType GetLadType(ILadUnitType origintype)
        {
            return new LadUnitTypeCallOrAtch(origintype, this);
        }
        #endregion
        #region Customers
        /// <summary>
        /// Filters arguments for completion. A filter of two or more characters must appear
        /// anywhere in the name, case-sensitively. A single character, or an empty string, must be
        /// a case-insensitive prefix. So "n" matches "Num", while "um" matches "Num" and "Sum" but
        /// not "SUM". Null entries and unnamed arguments are skipped.
        /// </summary>
        public IQList<IValInputKey> GetArgInputKeys(string substr)
        {
            List<IValInputKey> ret = new List<IValInputKey>();
            foreach (LadArgVal arg in args)
            {
                if (arg == null || arg.Name == null) continue;
                if (substr.Length > 1)
                {
                    if (!arg.Name.Contains(substr)) continue;
                }
                else
                {
                    if (!arg.Name.StartsWith(substr, StringComparison.CurrentCultureIgnoreCase)) continue;
                }
                ValInputKey ik = new ValInputKey(Enum_IValInputKey.Label, arg);
                ret.Add(ik);
            }
            ret.Sort((IValInputKey ik0, IValInputKey ik1) => { return ik0.Info.ShowName.CompareTo(ik1.Info.ShowName); });
            return new QListBecome<IValInputKey>(ret);
        }
        /// <summary>
        /// Rebuilds the argument list from the ST block variables. Each new LadArgVal is linked
        /// back to its variable through LadderArg. Nothing happens when there is no ST part.
        /// </summary>
        public void UpdateArgsFromST()
        {
            if (st == null) return;
            // Clearing first drops arguments no longer declared in ST and replaces every earlier
            // LadArgVal object.
            args.Clear();
            foreach (IStBlockVariable blockvar in st.BlockVariables)
            {
                try
                {
                    LadArgVal arg = new LadArgVal(this);
                    arg.ConvertFromST(blockvar);
                    // Reached only after ConvertFromST succeeds. A variable whose conversion
                    // throws is left out, and its LadderArg is not updated.
                    blockvar.LadderArg = arg;
                    args.Add(arg);
                }
                catch (Exception) { }
            }
        }
        #endregion
        #region UI
        /// <summary>
        /// Lays out the comment in the title font within the width minus a margin on each side,
        /// then sets ActualHeight to the text height plus both margins. An empty comment is
        /// measured with a short placeholder text. For width 200, margin 4 and text height 16, the
        /// text wraps at 192 and the height becomes 24.
        /// </summary>
        public void InvalidateMeasure()
        {
            var ftxt = Common.App.FS[Enum_FontUsage.LadTitle, Enum_FontStatus.Normal]?.CreateFormattedText(string.IsNullOrEmpty(Comment) ? "ABC" : Comment
                            , Math.Max(0.0, actualwidth - TitleMargin * 2)
                            , 0x100);
            // With no title font available, the previous height is kept.
            if (ftxt == null) return;
            ActualHeight = ftxt.Height + TitleMargin * 2;
        }
        #endregion
        /// <summary>
        /// Numbers each pulse unit of the used networks in a row from start, stores start in PlsId
        /// and returns how many ids were used. Units with an ST extension pass the same counter to
        /// St.AllocPulseUsedId, so ids inside ST carry on the sequence. Start 10 with three pulse
        /// units gives 10, 11 and 12 and returns 3.
        /// </summary>
        public int AllocPulseUsedId(int start)
        {
            int idx = 0;
            PlsId = start;
            foreach (ILadNet navigator in nets)
            {
                // Units of unused networks get no ids. The header Save and Load skip the same
                // networks, so the id order stays consistent.
                if (!navigator.IsUsed) continue;
                foreach (ILadUnit lu in navigator.GetAll())
                {
                    if (lu.IsPlsId)
                    {
                        lu.PlsId = start + idx++;
                    }
                    if (lu.Ex is IStCore) St.AllocPulseUsedId(lu.Ex as IStCore, start, ref idx);
                }
            }
            return idx;
        }
        /// <summary>
        /// Same scheme as AllocPulseUsedId for Modbus units, storing start in ModbusId.
        /// </summary>
        public int AllocModbusUsedId(int start)
        {
            int idx = 0;
            ModbusId = start;
            foreach (ILadNet navigator in nets)
            {
                if (!navigator.IsUsed) continue;
                foreach (ILadUnit lu in navigator.GetAll())
                {
                    if (lu.IsModbusId)
                    {
                        lu.ModbusId = start + idx++;
                    }
                    if (lu.Ex is IStCore) St.AllocModbusUsedId(lu.Ex as IStCore, start, ref idx);
                }
            }
            return idx;
        }
        /// <summary>
        /// Numbers attached-call units like the pulse allocator. When a unit's call type has Count
        /// above 2 and its called program exists, the entry name becomes the called program's CName
        /// plus _ATCH_ and the id; a called program named Sub with AtchId 3 gives Sub_ATCH_3.
        /// </summary>
        public int AllocAtchUsedId(int start)
        {
            int idx = 0;
            AtchId = start;
            foreach (ILadNet n in nets)
            {
                if (!n.IsUsed) continue;
                foreach (ILadUnit lu in n.GetAll())
                {
                    if (lu.IsAtch)
                    {
                        lu.AtchId = start + idx++;
                        if (lu.Type is ILadUnitTypeCallOrAtch)
                        {
                            var lutct = (ILadUnitTypeCallOrAtch)lu.Type;
                            ILad subl = lutct.Called;
                            if (subl != null)
                            {
                                if (lutct.Count > 2)
                                {
                                    lutct.AtchEntry = $"{subl.CName}_ATCH_{lu.AtchId}";
                                    // Both C types get the same name as AtchEntry.
                                    if (lutct.CTypeSimu != null) ((LadUnitCType)lutct.CTypeSimu).CallName = $"{subl.CName}_ATCH_{lu.AtchId}";
                                    if (lutct.CTypeFinal != null) ((LadUnitCType)lutct.CTypeFinal).CallName = $"{subl.CName}_ATCH_{lu.AtchId}";
                                }
                            }
                        }
                    }
                    if (lu.Ex is IStCore) St.AllocAtchUsedId(lu.Ex as IStCore, start, ref idx);
                }
            }
            return idx;
        }
        /// <summary>
        /// Same scheme for MC ids, storing start in MCId. MC ids are not part of the
        /// dispersed-index table that header Save writes.
        /// </summary>
        public int AllocMCUsedId(int start)
        {
            int idx = 0;
            MCId = start;
            foreach (ILadNet n in nets)
            {
                if (!n.IsUsed) continue;
                foreach (ILadUnit lu in n.GetAll())
                {
                    if (lu.IsMCId)
                    {
                        lu.MCId = start + idx++;
                    }
                    if (lu.Ex is IStCore) St.AllocMCUsedId(lu.Ex as IStCore, start, ref idx);
                }
            }
            return idx;
        }
        #region serialization
        /// <summary>
        /// Drops everything up to the third dot, which is the prefix _SavePath adds, and returns
        /// the rest. For example "a.b.c.Motors.Start" gives "Motors.Start". A path with fewer than
        /// three dots gives an empty string, which header Load replaces with the program name.
        /// </summary>
        public string _LoadPath(string path)
        {
            int d = path.IndexOf('.');
            if (d < 0) return string.Empty;
            d = path.IndexOf('.', d + 1);
            if (d < 0) return string.Empty;
            d = path.IndexOf('.', d + 1);
            if (d < 0) return string.Empty;
            return path.SafeSub(d + 1);
        }
        /// <summary>
        /// Adds a fixed three-segment prefix, which _LoadPath strips again so the path survives a
        /// round trip.
        /// </summary>
        public string _SavePath(string path)
        {
            return $"工程.程序.子程序.{path}";
        }
        #endregion
        #region XmlObject
        /// <summary>
        /// Writes name, path, comment, main flag and key id as values, and one Network child per
        /// network in list order. IsExpand is always written as true.
        /// </summary>
        public void Save(XElement xe)
        {
            xe.SetV("Name", Name);
            xe.SetV("Path", Path);
            xe.SetV("Brief", Comment);
            xe.SetB("IsExpand", true);
            xe.SetB("IsMain", IsMain);
            xe.SetI("KeyID", KeyID);
            for (int i = 0; i < Count; i++)
            {
                this[i].Save(xe.AddC("Network"));
            }
        }
        /// <summary>
        /// Replaces the network list with new networks built from the Network children in document
        /// order.
        /// </summary>
        public void Load(XElement xe)
        {
            this.Name = xe.GetV("Name");
            this.Path = xe.GetV("Path");
            this.Comment = xe.GetV("Brief");
            this.IsMain = xe.GetB("IsMain");
            this.keyid = xe.GetI("KeyID");
            nets = new List<LadNet>();
            foreach (XElement x in xe.Elements("Network"))
            {
                ILadNet n = new LadNet(this);
                n.Load(x);
                nets.Add((LadNet)n);
            }
        }
        #endregion
        #region BinObject
        /// <summary>
        /// Writes a Diagram area tag, then between Enter and Leave: name, path, main flag, comment,
        /// fixed booleans and an empty string, a Network area tag, each network, and finally each
        /// argument, each list preceded by its count. Binary Load reads these fields in the same
        /// order, so a change must be made on both sides.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            bw.Write((UInt16)Area.Diagram);
            bw.Enter();

            bw.WriteSizedString(Name);
            bw.WriteSizedString(Path);
            bw.Write(true);
            bw.Write(IsMain);
            bw.WriteSizedString(Comment);
            bw.Write(false);
            bw.Write(false);
            bw.Write(true);
            bw.WriteSizedString("");
            bw.Write((UInt16)Area.Network);
            bw.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                this[i].Save(bw);
            }
            bw.Write(Args.Count);
            for (int i = 0; i < Args.Count; i++)
            {
                Args[i].Save(bw);
            }
            bw.Leave();
        }
        /// <summary>
        /// Throws, with the tag shown in hex, when the Diagram or Network area tag does not match.
        /// The fixed booleans and string that Save writes are read and thrown away.
        /// </summary>
        public void Load(BinaryReader br)
        {
            int areapos = 0;
            if ((areapos = br.ReadUInt16()) != (UInt16)Area.Diagram) throw new Exception($"非法的Diagram头标识：0x{areapos:x4}");
            br.Enter();

            Name = br.ReadSizedString();
            Path = br.ReadSizedString();
            br.ReadBoolean();
            IsMain = br.ReadBoolean();
            IsMain = false;
            Comment = br.ReadSizedString();
            br.ReadBoolean();
            br.ReadBoolean();
            br.ReadBoolean();
            br.ReadSizedString();
            if ((areapos = br.ReadUInt16()) != (UInt16)Area.Network) throw new Exception($"非法的Network头标识：0x{areapos:x4}");
            int c = br.ReadInt32();
            // Networks are rebuilt from scratch, as many as the count that precedes them.
            nets = new List<LadNet>();
            while (c-- > 0)
            {
                ILadNet n = new LadNet(this);
                n.Load(br);
                nets.Add((LadNet)n);
            }
            c = br.ReadInt32();
            // Existing arguments are replaced by the ones read from the stream.
            args.Clear();
            while (c-- > 0)
            {
                LadArgVal arg = new LadArgVal(this);
                arg.Load(br);
                args.Add(arg);
            }
            br.Leave();
        }
        #endregion
        #region FileObject
        /// <summary>
        /// Writes the program into its header the way Load(LadderDiagramHeader) reads it back.
        /// Argument and network headers are allocated back to back before any is filled, since Load
        /// steps from the first of each by HeaderSize and filling one may allocate others.
        /// </summary>
        public void Save(LadderDiagramHeader hd)
        {
            // Value 1 marks the main program and value 4 marks UsedDBCD; a main program using DBCD
            // stores 5. Load tests the same masks.
            hd.dwKeyID = keyid;
            hd.dwDiagramFlag = (IsMain ? 1 : 0) | (UsedDBCD ? 4 : 0);
            // String slots 0, 1 and 2 hold the name, the comment and the prefixed path. Load reads
            // them back through spName, spBrief and spPath.
            FileFormat.AllocHeaderString(hd, 0, Name);
            FileFormat.AllocHeaderString(hd, 1, Comment);
            FileFormat.AllocHeaderString(hd, 2, _SavePath(Path));
            if (hd is LadderDiagramHeader_Version_2_3_9 headerexp)
            {
                var argheaders = args.Select(_arg => FileFormat.AllocHeader(FileHeaderTypes.Argument)).ToArray();
                headerexp.dwArgsCount = argheaders.Length;
                // With no arguments the pointer is -1 and the count 0, so Load's argument loop
                // does not run.
                headerexp.lpArgs = argheaders.FirstOrDefault()?.LPHeader ?? -1;
                for (int i = 0; i < argheaders.Length; i++)
                    ((LadArgVal)args[i]).Save((LadderDiagramArgumentHeader)argheaders[i].Header);
            }
            var netheaders = nets.Select(_net => FileFormat.AllocHeader(FileHeaderTypes.Network)).ToArray();
            hd.dwNetworkCount = netheaders.Length;
            // With no networks the pointer is -1 and the count 0.
            hd.lpNetwork = netheaders.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < netheaders.Length; i++)
                nets[i].Save((LadderNetworkHeader)netheaders[i].Header);
            if (hd is LadderDiagramHeader_Version_2_3_9 tables)
            {
                // The call tables of all networks come first, then the counter tables; the header
                // keeps the first table of each kind and their total count.
                tables.lpCALLTables = -1;
                tables.dwCALLTableCount = 0;
                foreach (var n in nets) n.SaveCallAndAtch(tables);
                int lphscs = -1, hscscount = 0;
                foreach (var n in nets)
                {
                    // After each SaveHscs the loop reads the HSCS fields as that network's tables.
                    // It keeps the first non-empty pointer and adds up the counts; networks with
                    // 0, 2 and 1 tables give the second network's pointer and a total of 3.
                    n.SaveHscs(tables);
                    if (tables.dwHSCSTableCount == 0) continue;
                    if (lphscs < 0) lphscs = tables.lpHSCSTables;
                    hscscount += tables.dwHSCSTableCount;
                }
                tables.lpHSCSTables = lphscs;
                tables.dwHSCSTableCount = hscscount;
            }
            if (hd is LadderDiagramHeader_Version_2_3_23 dvits)
            {
                // Each DVIT table is written by its unit, which keeps the pointer in its own slot.
                dvits.lpDVITTables = -1;
                dvits.dwDVITTableCount = 0;
            }
            if (hd is LadderDiagramHeader_V3 hdv3)
            {
                // A V3 header always gets STL and FBD headers. The SFC pointer stays -1 when there
                // is no SFC part.
                hdv3.dwProgType = (int)progtype;
                var stlh = FileFormat.AllocHeader(FileHeaderTypes.Version_3_STL);
                hdv3.lpStlV3 = stlh.LPHeader;
                this.stl.Save((StlHeader_V3)stlh.Header);
                var fbdh = FileFormat.AllocHeader(FileHeaderTypes.Version_3_FBD);
                hdv3.lpFbdV3 = fbdh.LPHeader;
                this.fbd.Save((FbdHeader_V3)fbdh.Header);
                hdv3.lpSfcV3 = -1;
                if (this.sfc != null)
                {
                    var sfch = FileFormat.AllocHeader(FileHeaderTypes.Version_3_SFC);
                    hdv3.lpSfcV3 = sfch.LPHeader;
                    this.sfc.Save((SfcHeader_V3)sfch.Header);
                }
            }
            if (hd is LadderDiagramHeader_V3_0_11 h0311)
            {
                // The ids go in the order Load hands them out: resource ids of the used networks,
                // then pulse, Modbus and attached-call ids of their units.
                List<ILadUnit> lus = new List<ILadUnit>();
                // GM units come from GetGMs, while the pulse, Modbus and attached-call units are
                // filtered from GetAll of the same used networks.
                List<ILadUnit> gms = new List<ILadUnit>();
                foreach (ILadNet n in nets)
                {
                    if (!n.IsUsed) continue;
                    lus.AddRange(n.GetAll());
                    gms.AddRange(n.GetGMs());
                }
                var gmids = gms.Select(_lu => _lu.GMId).ToList();
                var plsids = lus.Where(_lu => _lu.IsPlsId).Select(_lu => _lu.PlsId).ToList();
                var modbusids = lus.Where(_lu => _lu.IsModbusId).Select(_lu => _lu.ModbusId).ToList();
                var atchids = lus.Where(_lu => _lu.IsAtch).Select(_lu => _lu.AtchId).ToList();
                var data = gmids.Concat(plsids).Concat(modbusids).Concat(atchids).ToArray();
                // The size is 16 bytes for the four counts plus 4 bytes per id. Two GM, three
                // pulse, no Modbus and one attached id give 16 + 24 = 40 bytes.
                var dih = FileFormat.AllocHeader(FileHeaderTypes.Version_3_0_11_DispersedIndics, 16 + 4 * data.Length);
                var di = (DispersedIndicesHeader_V3_0_11)dih.Header;
                di.dwGmIds = gmids.Count;
                di.dwPulseIds = plsids.Count;
                di.dwModbusIds = modbusids.Count;
                di.dwAtchIds = atchids.Count;
                // Copies no more ids than dwData can hold.
                Array.Copy(data, di.dwData, Math.Min(data.Length, di.dwData.Length));
                h0311.lpDispersedIndics = dih.LPHeader;
            }
        }
        public void Load(LadderDiagramHeader hd)
        {
            // Kept for LoadAfterAllLad, which reads it and then sets it back to null.
            lastfileheader = hd;
            Lad l = parent.VS.Lad;
            parent.VS.Lad = this;
            keyid = hd.dwKeyID;
            ismain = (hd.dwDiagramFlag & 1) != 0;
            UsedDBCD = (hd.dwDiagramFlag & 4) != 0;
            Name = FileFormat.GetString(hd.spName);
            // An empty stored name falls back to a fixed text, and an empty path falls back to the
            // name.
            if (string.IsNullOrEmpty(Name)) Name = "Empty Name!";
            Comment = FileFormat.GetString(hd.spBrief);
            Path = _LoadPath(FileFormat.GetString(hd.spPath));
            if (string.IsNullOrEmpty(Path)) Path = Name;
            // Non-main programs take their call and init entry names from the key id; the main
            // program uses fixed names. These are set again below, after the key id has been made
            // unique.
            if (!IsMain)
            {
                cname = $"Call_{keyid}";
                cinit = $"Init_{keyid}";
            }
            else
            {
                cname = "RunLadder";
                cinit = "ClearEdge";
            }
            if (hd is LadderDiagramHeader_Version_2_3_9)
            {
                LadderDiagramHeader_Version_2_3_9 headerexp = (LadderDiagramHeader_Version_2_3_9)hd;
                int pos = headerexp.lpArgs;
                for (int i = 0; i < headerexp.dwArgsCount; i++)
                {
                    LadArgVal lav = new LadArgVal(this);
                    LadderDiagramArgumentHeader lavh = (LadderDiagramArgumentHeader)(FileFormat.GetHeader(pos, FileHeaderTypes.Argument));
                    // Argument ids are their positions in the header run.
                    lav.ID = i;
                    lav.Load(lavh);
                    args.Add(lav);
                    pos += lavh.HeaderSize;
                }
            }
            int net = hd.lpNetwork;
            // Old networks are disposed before the list is refilled. Each network's ID is its
            // position.
            nets.ForEach((n) => { n.Dispose(); });
            nets.Clear();
            for (int i = 0; i < hd.dwNetworkCount; i++)
            {
                var nh = (LadderNetworkHeader)FileFormat.GetHeader(net, FileHeaderTypes.Network);
                LadNet n = new LadNet(this) { ID = i };
                n.Load(nh);
                nets.Add(n);
                net += nh.HeaderSize;
            }
            if (hd is LadderDiagramHeader_V3)
            {
                LadderDiagramHeader_V3 hdv3 = (LadderDiagramHeader_V3)hd;
                var stl = (StlHeader_V3)FileFormat.GetHeader(hdv3.lpStlV3, FileHeaderTypes.Version_3_STL);
                var fbd = (FbdHeader_V3)FileFormat.GetHeader(hdv3.lpFbdV3, FileHeaderTypes.Version_3_FBD);
                var sfc = (SfcHeader_V3)FileFormat.GetHeader(hdv3.lpSfcV3, FileHeaderTypes.Version_3_SFC);
                // The program type comes from the V3 header. An SFC object is created only when
                // the header yields an SFC part.
                progtype = (Enum_ProgramType)hdv3.dwProgType;
                if (sfc != null)
                {
                    Sfc = new Sfc(this, 0, 0);
                    this.sfc.Load(sfc);
                }
                if (stl != null)
                {
                    this.stl.Load(stl);
                }
                if (fbd != null)
                {
                    this.fbd.Load(fbd);
                }
            }
            if (hd is LadderDiagramHeader_V3_0_11)
            {
                var h0311 = FileFormat.GetHeader(((LadderDiagramHeader_V3_0_11)hd).lpDispersedIndics, FileHeaderTypes.Version_3_0_11_DispersedIndics) as DispersedIndicesHeader_V3_0_11;
                if (h0311 != null)
                {
                    List<ILadUnit> lus = new List<ILadUnit>();
                    List<ILadUnit> gms = new List<ILadUnit>();
                    for (int it = 0; it < Count; it++)
                    {
                        ILadNet n = this[it];
                        if (n.IsUsed)
                        {
                            lus.AddRange(n.GetAll());
                            gms.AddRange(n.GetGMs());
                        }
                    }
                    // The ids are used group by group: GM ids start at 0, pulse ids at dwGmIds,
                    // Modbus ids after those, and attached-call ids last. Each group stops at its
                    // stored count, and units beyond it keep their current ids. Counts 2, 3, 0 and
                    // 1 put the single attached id at offset 5.
                    int startoffset = 0, dwit = 0;
                    startoffset = 0;
                    dwit = 0;
                    foreach (ILadUnit lu in gms)
                    {
                        if (dwit >= h0311.dwGmIds) break;
                        lu.GMId = h0311.dwData[startoffset++];
                        dwit++;
                    }
                    startoffset = h0311.dwGmIds;
                    dwit = 0;
                    foreach (ILadUnit lu in lus)
                    {
                        if (lu.IsPlsId)
                        {
                            if (dwit >= h0311.dwPulseIds) break;
                            lu.PlsId = h0311.dwData[startoffset++];
                            dwit++;
                        }
                    }
                    startoffset = h0311.dwGmIds + h0311.dwPulseIds;
                    dwit = 0;
                    foreach (ILadUnit lu in lus)
                    {
                        if (lu.IsModbusId)
                        {
                            if (dwit >= h0311.dwModbusIds) break;
                            lu.ModbusId = h0311.dwData[startoffset++];
                            dwit++;
                        }
                    }
                    startoffset = h0311.dwGmIds + h0311.dwPulseIds + h0311.dwModbusIds;
                    dwit = 0;
                    foreach (ILadUnit lu in lus)
                    {
                        if (lu.IsAtch)
                        {
                            if (dwit >= h0311.dwAtchIds) break;
                            lu.AtchId = h0311.dwData[startoffset++];
                            dwit++;
                        }
                    }
                }
            }
            // While another program already has this key id, a new random one is drawn. The
            // generator is seeded from the current millisecond.
            Random r = new Random(DateTime.Now.Millisecond);
            while (this.parent.Lads.FirstOrDefault((d) => { return d != this && d.KeyID == keyid; }) != null)
            {
                keyid = r.Next();
            }
            // Rebuilds the entry names so they follow a key id that may have changed.
            if (!IsMain)
            {
                cname = $"Call_{keyid}";
                cinit = $"Init_{keyid}";
            }
            parent.VS.Lad = l;
        }
        /// <summary>
        /// Runs after header Load. For 2.3.9 headers it walks the call tables and HSCS tables, and
        /// for 2.3.23 headers the DVIT tables, from the pointers in lastfileheader. Each table's
        /// unit is found by network id and position, and the table is handed to that unit.
        /// </summary>
        public void LoadAfterAllLad()
        {
            if (lastfileheader is LadderDiagramHeader_Version_2_3_9)
            {
                LadderDiagramHeader_Version_2_3_9 header = (LadderDiagramHeader_Version_2_3_9)lastfileheader;
                int pos = header.lpCALLTables;
                for (int i = 0; i < header.dwCALLTableCount; i++)
                {
                    CALLTableHeader h = (CALLTableHeader)FileFormat.GetHeader(pos, FileHeaderTypes.CALLTable);
                    ILadNet net = this[h.wNetworkID];
                    ILadUnit lu = null;
                    // Ladder networks locate a unit by grid X and Y, STL networks by row wY, and
                    // FBD networks by their own X and Y grid. A missing network or any other type
                    // leaves lu null, and the table is skipped.
                    switch (net?.ProgType)
                    {
                        case Enum_ProgramType.Ladder:
                            lu = net.GetU(h.wX, h.wY);
                            break;
                        case Enum_ProgramType.STL:
                            lu = net.StlNet[h.wY]?.LadUnit;
                            break;
                        case Enum_ProgramType.FBD:
                            lu = net.FbdNet.GetU(h.wX, h.wY)?.LadUnit;
                            break;
                    }
                    if (lu != null)
                    {
                        LoadCall(lu, h);
                    }
                    // pos advances even when no unit was found, so the tables that follow are
                    // still read at the right place.
                    pos += h.HeaderSize;
                }
                pos = header.lpHSCSTables;
                for (int i = 0; i < header.dwHSCSTableCount; i++)
                {
                    HSCSTableHeader h = (HSCSTableHeader)FileFormat.GetHeader(pos, FileHeaderTypes.HSCSTable);
                    ILadNet net = this[h.dwNetworkID];
                    ILadUnit lu = null;
                    switch (net?.ProgType)
                    {
                        case Enum_ProgramType.Ladder:
                            lu = net.GetU(h.wX, h.wY);
                            break;
                        case Enum_ProgramType.STL:
                            lu = net.StlNet[h.wY]?.LadUnit;
                            break;
                        case Enum_ProgramType.FBD:
                            lu = net.FbdNet.GetU(h.wX, h.wY)?.LadUnit;
                            break;
                    }
                    // Only units whose extension is HSCS take an HSCS table.
                    if (lu?.Ex is HSCS)
                    {
                        ((HSCS)lu.Ex).Load(h);
                    }
                    pos += h.HeaderSize;
                }
            }
            if (lastfileheader is LadderDiagramHeader_Version_2_3_23)
            {
                LadderDiagramHeader_Version_2_3_23 header = (LadderDiagramHeader_Version_2_3_23)lastfileheader;
                int pos = header.lpDVITTables;
                for (int i = 0; i < header.dwDVITTableCount; i++)
                {
                    DVITTableHeader h = (DVITTableHeader)FileFormat.GetHeader(pos, FileHeaderTypes.DVITTable);
                    ILadNet net = this[h.wNetworkID];
                    ILadUnit lu = null;
                    switch (net?.ProgType)
                    {
                        // DVIT units are looked up only in ladder networks.
                        case Enum_ProgramType.Ladder:
                            lu = net.GetU(h.wX, h.wY);
                            break;
                    }
                    // The DVIT reads its table itself from the table's position.
                    if (lu?.Ex is DVIT)
                    {
                        ((DVIT)lu.Ex).LoadFile(pos);
                    }
                    pos += h.HeaderSize;
                }
            }
            // Clearing the header makes a second call do nothing until the next header Load.
            lastfileheader = null;
        }
        #endregion
    }
}
