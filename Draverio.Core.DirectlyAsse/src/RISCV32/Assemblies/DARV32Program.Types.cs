/*
 * Defines the helper types used while assembling a RISC-V 32-bit program, and the final passes
 * over its instructions. Register reports for a region are sorted into lists by how the register
 * is used, and the constant list can be binary-searched for the loaded value nearest a constant
 * within a span. Pin records tie a block to the thumbs and instructions where its code starts and
 * ends. The reverse maps blks_thumbbacks and blks_rv32backs let a replacement re-point every pin,
 * and pins for ST blocks can be handed between this program and another DARV32Program.
 * ManageAddress lays out instruction addresses, Relink resolves symbol names through the DASystem
 * maps, Check logs invalid encodings and Write emits the bytes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

using Draverio.Core;
using Draverio.Common;

using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.Vars;
using Draverio.Core.DirectlyAsse.Funcs;
using Draverio.Core.DirectlyAsse.STs;
using Draverio.Core.DirectlyAsse.STLs;
using Draverio.Core.DirectlyAsse.FBDs;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.Programs;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
    {
    public partial class DARV32Program :
        IDAOtherASMData,
        IDisposable
        {
        //==================================================================

        public static readonly DARV32_JAL_RegisterOccs JAL_RegisterOccs = new DARV32_JAL_RegisterOccs();

        /// <summary>
        /// Static, so this one switch is shared by every DARV32Program in the process; it starts
        /// true and nothing here changes it.
        /// </summary>
        public static bool ConstFolding = true;

        /// <summary>
        /// Points at a thumb, or at one member of it when the thumb is a collection; SubIndex -1
        /// means the thumb itself. A default(...) value has SubIndex 0, so only the one-argument
        /// constructor gives -1.
        /// </summary>
        public struct DAThumbAndSubIndex
            {
            DAThumb thumb;
            int subindex;

            public DAThumbAndSubIndex( DAThumb _thumb )
                {
                thumb = _thumb;
                subindex = -1;
                }

            public DAThumbAndSubIndex( DAThumb _thumb, int _subindex )
                {
                thumb = _thumb;
                subindex = _subindex;
                }

            public DAThumb Thumb
                {
                get { return thumb; }
                set { thumb = value; }
                }

            public int SubIndex
                {
                get { return subindex; }
                set { subindex = value; }
                }

            /// <summary>
            /// Returns the thumb itself when SubIndex is negative or the thumb is not an
            /// IDAThumbCollection, so a sub-index on a plain thumb is ignored. For a collection it
            /// indexes GetThumbs(): SubIndex 2 on three members returns the third, and SubIndex 3
            /// returns null.
            /// </summary>
            public DAThumb GetThumb()
                {
                if ( SubIndex < 0 )
                    {
                    return Thumb;
                    }
                else if ( Thumb is IDAThumbCollection )
                    {
                    var subthumbs = ( (IDAThumbCollection) Thumb ).GetThumbs();
                    // Reuses the sequence when it already is an IList; otherwise it copies it once
                    // so that Count and indexing don't enumerate it again.
                    var _subthubmls = subthumbs as IList<DAThumb> ?? subthumbs.ToList();
                    if ( SubIndex >= _subthubmls.Count )
                        {
                        return null;
                        }
                    else
                        {
                        return _subthubmls[SubIndex];
                        }
                    }
                else
                    {
                    return Thumb;
                    }
                }
            }

        /// <summary>
        /// What a register holds inside an alive region; RegisterUsedAdd uses it to choose which
        /// list, if any, a report goes into.
        /// </summary>
        public enum HowToUseRegister
            {
            NoUsed,
            ConstBinary,
            ConstBinary_Folding,
            LoadGlobalVar,
            CenterAddressOfConstZone,
            Xor_1,
            }

        /// <summary>
        /// Bookkeeping for one region: a bitmask of used registers, reports of what those registers
        /// hold (grouped as constants, global-variable loads and const-zone centers), and keyed
        /// collections of thumb references.
        /// </summary>
        public class AliveRegionContext
            {
            readonly Dictionary<uint, List<DAThumbAndSubIndex>> addrfetchs
                = new Dictionary<uint, List<DAThumbAndSubIndex>>();

            readonly List<DAThumbAndSubIndex> constfetchs
                = new List<DAThumbAndSubIndex>();

            readonly Dictionary<uint, List<DAThumbAndSubIndex>> immeusings
                = new Dictionary<uint, List<DAThumbAndSubIndex>>();

            readonly Dictionary<uint, List<DAThumbAndSubIndex>> calls
                = new Dictionary<uint, List<DAThumbAndSubIndex>>();

            readonly List<DAThumbAndSubIndex> sltus
                = new List<DAThumbAndSubIndex>();

            /// <summary>
            /// Filled by RegisterUsedAdd in arrival order. The constant list is only searchable
            /// after BS_Init has sorted it.
            /// </summary>
            readonly List<AliveRegionForRegisterUsed> regused_cons
                = new List<AliveRegionForRegisterUsed>();

            readonly List<AliveRegionForRegisterUsed> regused_vars
                = new List<AliveRegionForRegisterUsed>();

            readonly List<AliveRegionForRegisterUsed> regused_czcs
                = new List<AliveRegionForRegisterUsed>();
            //===========================================================

            int id;

            /// <summary>
            /// Bit n set means register xn is used in this region; read with RegisterUsed and set
            /// with RegisterUsedAdd.
            /// </summary>
            ulong registerusedmask;

            DAThumb startthumb;

            DAThumb endthumb;

            DARV32Inst startinst;

            DARV32Inst endinst;

            AliveRegionContext mergestart;
            AliveRegionContext mergeend;

            //===========================================================

            public int Id
                {
                get { return id; }
                set { id = value; }
                }

            public ulong RegisterUsedMask
                {
                get { return registerusedmask; }
                set { registerusedmask = value; }
                }

            public DAThumb StartThumb
                {
                get { return startthumb; }
                set { startthumb = value; }
                }

            public DAThumb EndThumb
                {
                get { return endthumb; }
                set { endthumb = value; }
                }

            public DARV32Inst StartInst
                {
                get { return startinst; }
                set { startinst = value; }
                }

            public DARV32Inst EndInst
                {
                get { return endinst; }
                set { endinst = value; }
                }

            public AliveRegionContext MergeStart
                {
                get { return mergestart; }
                set { mergestart = value; }
                }

            public AliveRegionContext MergeEnd
                {
                get { return mergeend; }
                set { mergeend = value; }
                }

            //===========================================================

            public Dictionary<uint, List<DAThumbAndSubIndex>> AddressFetchs
                {
                get { return addrfetchs; }
                }

            public List<DAThumbAndSubIndex> ConstFetchs
                {
                get { return constfetchs; }
                }

            public Dictionary<uint, List<DAThumbAndSubIndex>> ImmeUsings
                {
                get { return immeusings; }
                }

            public Dictionary<uint, List<DAThumbAndSubIndex>> Calls
                {
                get { return calls; }
                }

            public List<DAThumbAndSubIndex> SLTUs
                {
                get { return sltus; }
                }

            public List<AliveRegionForRegisterUsed> RegUsed_Cons
                {
                get { return regused_cons; }
                }

            public List<AliveRegionForRegisterUsed> RegUsed_Vars
                {
                get { return regused_vars; }
                }

            public List<AliveRegionForRegisterUsed> RegUsed_CZCs
                {
                get { return regused_czcs; }
                }

            /// <summary>
            /// Tests bit xi of the mask. C# uses only the low six bits of a ulong shift count, so
            /// xi is meaningful in 0..63.
            /// </summary>
            public bool RegisterUsed( int xi )
                {
                return ( RegisterUsedMask >> xi & 0x01UL ) != 0;
                }
            /// <summary>
            /// Every report sets its register bit, but only some are stored. ConstBinary and Xor_1
            /// go to the constant list, LoadGlobalVar to the variable list and
            /// CenterAddressOfConstZone to the center list. ConstBinary_Folding and NoUsed only
            /// mark the bit. Lists are appended unsorted, so BS_Init must run after the last add
            /// and before any BS_Find call.
            /// </summary>
            public void RegisterUsedAdd( AliveRegionForRegisterUsed report )
                {
                RegisterUsedMask |= 0x01UL << report.Xi;
                switch ( report.HowToUse )
                    {
                    case HowToUseRegister.ConstBinary:
                    case HowToUseRegister.Xor_1:
                        RegUsed_Cons.Add( report );
                        break;

                    case HowToUseRegister.LoadGlobalVar:
                        RegUsed_Vars.Add( report );
                        break;

                    case HowToUseRegister.CenterAddressOfConstZone:
                        RegUsed_CZCs.Add( report );
                        break;

                    case HowToUseRegister.ConstBinary_Folding:
                    default:
                        break;
                    }
                }

            /// <summary>
            /// Sorts the constant and variable lists by Value through
            /// AliveRegionForRegisterUsed.CompareTo; the binary search in BS_FindConstSpan depends
            /// on this. The center list stays in insertion order.
            /// </summary>
            public void BS_Init()
                {
                RegUsed_Cons.Sort();
                RegUsed_Vars.Sort();
                }
            /// <summary>
            /// Exact lookup: with span 0, only a report whose Value equals con is accepted.
            /// </summary>
            public AliveRegionForRegisterUsed BS_FindConst( uint con )
                {
                return BS_FindConstSpan( con, 0 );
                }
            /// <summary>
            /// Picks the nearer of the two neighbours the search returns. On a tie the right one,
            /// with the larger Value, wins because the test is strict: values 20 and 30 with con 25
            /// and span 10 give distances 5 and 5, so the 30 report is returned. Each difference is
            /// taken in uint and cast to int, which yields the signed distance while it stays under
            /// 2^31.
            /// </summary>
            public AliveRegionForRegisterUsed BS_FindConstSpan( uint con, uint span )
                {
                if ( !BS_FindConstSpan( con, span,
                    out var l_reg, out var l_reg_idx,
                    out var r_reg, out var r_reg_idx ) )
                    {
                    return null;
                    }

                if ( l_reg != null && r_reg != null )
                    {
                    var sp1 = Math.Abs( (int) ( l_reg.Value - con ) );
                    var sp2 = Math.Abs( (int) ( r_reg.Value - con ) );
                    return sp1 < sp2 ? l_reg : r_reg;
                    }
                else if ( l_reg != null )
                    {
                    return l_reg;
                    }
                else if ( r_reg != null )
                    {
                    return r_reg;
                    }
                else
                    {
                    return null;
                    }
                }
            /// <summary>
            /// Finds, in the sorted constant list, the report with the largest Value at or below
            /// con (l_reg) and the one with the smallest Value above it (r_reg). Each is kept only
            /// if it lies within span of con, and a side that isn't found gets index -1. Returns
            /// false when the list is empty or neither side is close enough.
            /// </summary>
            public bool BS_FindConstSpan( uint con, uint span,
                out AliveRegionForRegisterUsed l_reg, out int l_reg_idx,
                out AliveRegionForRegisterUsed r_reg, out int r_reg_idx )
                {
                l_reg = null;
                r_reg = null;

                l_reg_idx = -1;
                r_reg_idx = -1;

                if ( RegUsed_Cons.Count == 0 )
                    {
                    return false;
                    }

                // With a single entry, that value is the left neighbour when con is at or above it
                // and the right neighbour otherwise; an equal value counts as left.
                if ( RegUsed_Cons.Count == 1 )
                    {
                    var tmpreg = RegUsed_Cons[0];
                    if ( con < tmpreg.Value )
                        {
                        // For a single value 100, con 96 and span 3: 100 - 96 = 4 exceeds the
                        // span, so the search fails.
                        if ( ( tmpreg.Value - con ) > span ) return false;
                        r_reg = tmpreg;
                        r_reg_idx = 0;
                        }
                    else
                        {
                        if ( ( con - tmpreg.Value ) > span ) return false;
                        l_reg = tmpreg;
                        l_reg_idx = 0;
                        }
                    return true;
                    }

                // BS
                l_reg_idx = 0;
                // The bracket [l, r] shrinks until r == l + 1. Each step moves r to mid when con
                // is below mid's Value, otherwise it moves l. For values 10, 20, 30 and con 24,
                // mid 1 (20) moves l to 1, leaving l=1 and r=2.
                r_reg_idx = RegUsed_Cons.Count - 1;
                while ( l_reg_idx < r_reg_idx - 1 )
                    {
                    int m_reg_idx = ( l_reg_idx + r_reg_idx ) / 2;
                    var m_tmpreg = RegUsed_Cons[m_reg_idx];

                    if ( con < m_tmpreg.Value )
                        {
                        r_reg_idx = m_reg_idx;
                        }
                    else
                        {
                        l_reg_idx = m_reg_idx;
                        }
                    }

                l_reg = RegUsed_Cons[l_reg_idx];
                r_reg = RegUsed_Cons[r_reg_idx];

                // con can only be below l's Value when l never moved from index 0, so the lowest
                // entry is the only candidate, on the right.
                if ( con < l_reg.Value )
                    {
                    r_reg_idx = l_reg_idx;
                    r_reg = l_reg;
                    l_reg_idx = -1;
                    l_reg = null;
                    if ( ( r_reg.Value - con ) > span )
                        {
                        r_reg_idx = -1;
                        r_reg = null;
                        return false;
                        }
                    return true;
                    }
                // In the same way, con can only be above r's Value when r stayed at the last
                // index, which leaves that entry as the only left candidate.
                if ( con > r_reg.Value )
                    {
                    l_reg_idx = r_reg_idx;
                    l_reg = r_reg;
                    r_reg_idx = -1;
                    r_reg = null;
                    if ( ( con - l_reg.Value ) > span )
                        {
                        l_reg_idx = -1;
                        l_reg = null;
                        return false;
                        }
                    return true;
                    }

                // 此时存在 l_reg.Value <= con <= r_reg.Value
                if ( ( r_reg.Value - con ) > span )
                    {
                    // Drops the right neighbour when it is more than span above con; continuing
                    // the example with span 5, 30 - 24 = 6 drops it.
                    r_reg_idx = -1;
                    r_reg = null;
                    }

                // Drops the left neighbour when it is more than span below con; 24 - 20 = 4 keeps
                // it, so the example returns true with only l_reg set.
                if ( ( con - l_reg.Value ) > span )
                    {
                    l_reg_idx = -1;
                    l_reg = null;
                    }

                return l_reg != null || r_reg != null;
                }

            /// <summary>
            /// Returns the first center report added, or null when none was recorded.
            /// </summary>
            public AliveRegionForRegisterUsed FindCenterOfConstZone()
                {
                return RegUsed_CZCs.FirstOrDefault();
                }
            }

        /// <summary>
        /// Report that register xi holds Value from StartRegion to EndRegion, used as HowToUse
        /// says. Ordering uses Value alone, which is the key BS_Init sorts on.
        /// </summary>
        public class AliveRegionForRegisterUsed : IComparable<AliveRegionForRegisterUsed>
            {
            AliveRegionContext startregion;
            AliveRegionContext endregion;
            int xi;
            HowToUseRegister howtouse;

            uint value;

            public AliveRegionContext StartRegion
                {
                get { return startregion; }
                set { startregion = value; }
                }

            public AliveRegionContext EndRegion
                {
                get { return endregion; }
                set { endregion = value; }
                }

            public int Xi
                {
                get { return xi; }
                set { xi = value; }
                }

            public HowToUseRegister HowToUse
                {
                get { return howtouse; }
                set { howtouse = value; }
                }

            public uint Value
                {
                get { return value; }
                set { this.value = value; }
                }

            public int CompareTo( AliveRegionForRegisterUsed other )
                {
                // Any instance sorts after null. Equal Values compare as 0 whatever the register
                // or kind.
                if ( other == null ) return 1;
                return value.CompareTo( other.value );
                }
            }
        /// <summary>
        /// Bit flags, so Translating_PUSH and Translating_POP can be combined; None is 0.
        /// </summary>
        public enum TranOperandRV32_Flag : uint
            {
            None = 0x00,
            Translating_PUSH = 1 << 0,
            Translating_POP = 1 << 1,
            }

        public enum HowToRefImme
            {
            AddressFetch,
            ConstFetch,
            ImmeUsing,
            Call,
            }
        /// <summary>
        /// Pairs a thumb reference with the way it refers to an immediate.
        /// </summary>
        public struct DATASI_HowToRefImme
            {
            DAThumbAndSubIndex tasi;
            HowToRefImme refimme;
            public DATASI_HowToRefImme( DAThumbAndSubIndex _tasi, HowToRefImme _refimme )
                {
                tasi = _tasi;
                refimme = _refimme;
                }
            public DAThumbAndSubIndex TASI
                {
                get { return tasi; }
                set { tasi = value; }
                }
            public HowToRefImme RefImme
                {
                get { return refimme; }
                set { refimme = value; }
                }
            }

        //==================================================================

        public class DALadBlock_PinRV32
            {
            /// <summary>
            /// Anchors one block (ladder, STL, FBD or ST, through whichever field is set) to the
            /// thumbs and instructions where its code starts and ends. The indexes stay -1 until
            /// set, and Blk_PinRV32_ConnectRV32s turns in-range ones into InstStart and InstEnd.
            /// </summary>
            int inststartidx = -1;
            int instendidx = -1;

            DALadBlock block;
            DAStlBlock stlblock;
            DAFbdBlock fbdblock;
            DAStBlock stblock;

            DAThumb thumbstart;
            DAThumb thumbend;
            DARV32Inst inststart;
            DARV32Inst instend;

            public DALadBlock Block
                {
                get { return block; }
                set { block = value; }
                }

            public DAStlBlock StlBlock
                {
                get { return stlblock; }
                set { stlblock = value; }
                }

            public DAFbdBlock FbdBlock
                {
                get { return fbdblock; }
                set { fbdblock = value; }
                }

            public DAStBlock STBlock
                {
                get { return stblock; }
                set { stblock = value; }
                }

            public DAThumb ThumbStart
                {
                get { return thumbstart; }
                set { thumbstart = value; }
                }
            public DAThumb ThumbEnd
                {
                get { return thumbend; }
                set { thumbend = value; }
                }
            public int InstStartIdx
                {
                get { return inststartidx; }
                set { inststartidx = value; }
                }
            public int InstEndIdx
                {
                get { return instendidx; }
                set { instendidx = value; }
                }
            public DARV32Inst InstStart
                {
                get { return inststart; }
                set { inststart = value; }
                }
            public DARV32Inst InstEnd
                {
                get { return instend; }
                set { instend = value; }
                }
            }

        //==================================================================

        void Blk_PinRV32_ConnectRV32s()
            {
            // Only the Exec work mode resolves pins; in other modes the pins keep their
            // instruction references untouched.
            if ( progwork != OtherASM_ProgramWork.Exec )
                {
                return;
                }

            // The four pin tables (ladder, STL, FBD, ST) are handled alike.
            foreach ( var pinrv32 in blks_pinrv32s.Values
                .Concat( stl_blks_pinrv32s.Values )
                .Concat( fbd_blks_pinrv32s.Values )
                .Concat( st_blks_pinrv32s.Values ) )
                {
                var instidxstart = pinrv32.InstStartIdx;
                var instidxend = pinrv32.InstEndIdx;

                // An index of -1 or one out of range leaves InstStart as it was, and an
                // instruction set earlier is still registered in the reverse map below.
                if ( instidxstart >= 0 && instidxstart < insts.Count )
                    {
                    pinrv32.InstStart = insts[instidxstart];
                    }
                if ( instidxend >= 0 && instidxend < insts.Count )
                    {
                    pinrv32.InstEnd = insts[instidxend];
                    }

                // Each resolved end is recorded in blks_rv32backs so that Blk_PinRV32_Replace can
                // later find this pin from the instruction.
                if ( pinrv32.InstStart != null )
                    {
                    Blk_PinRV32_RV32Back_Add( pinrv32, pinrv32.InstStart );
                    }
                if ( pinrv32.InstEnd != null )
                    {
                    Blk_PinRV32_RV32Back_Add( pinrv32, pinrv32.InstEnd );
                    }
                }
            }

        /// <summary>
        /// Reverse map from a thumb to the pins that start or end at it. Its list is created on
        /// first use and entries aren't de-duplicated, which is why callers skip the end thumb when
        /// it equals the start.
        /// </summary>
        void Blk_PinRV32_ThumbBack_Add( DALadBlock_PinRV32 pin, DAThumb thumb )
            {
            if ( !blks_thumbbacks.TryGetValue( thumb, out var pins ) )
                {
                blks_thumbbacks[thumb] = pins = new List<DALadBlock_PinRV32>();
                }
            pins.Add( pin );
            }
        /// <summary>
        /// Does nothing when the thumb has no entry; a list that becomes empty stays in the map.
        /// </summary>
        void Blk_PinRV32_ThumbBack_Remove( DALadBlock_PinRV32 pin, DAThumb thumb )
            {
            if ( !blks_thumbbacks.TryGetValue( thumb, out var pins ) )
                {
                return;
                }

            pins?.Remove( pin );
            }
        /// <summary>
        /// Same lazy-list pattern as the thumb map, keyed by instruction.
        /// </summary>
        void Blk_PinRV32_RV32Back_Add( DALadBlock_PinRV32 pin, DARV32Inst inst )
            {
            if ( !blks_rv32backs.TryGetValue( inst, out var pins ) )
                {
                blks_rv32backs[inst] = pins = new List<DALadBlock_PinRV32>();
                }
            pins.Add( pin );
            }

        /// <summary>
        /// Moves every pin that starts at oldthumb to newthumb_start and every pin that ends at it
        /// to newthumb_end, updating both the pins and the reverse map, then deletes the oldthumb
        /// entry. Target lists are created even when no pin matches, and pins in the old list that
        /// match neither end aren't carried over. Does nothing when oldthumb has no entry.
        /// </summary>
        void Blk_PinRV32_Replace( DAThumb oldthumb,
            DAThumb newthumb_start, DAThumb newthumb_end )
            {
            if ( blks_thumbbacks.TryGetValue( oldthumb, out var pins ) )
                {
                if ( !blks_thumbbacks.TryGetValue( newthumb_start, out var newthumbbacks_start ) )
                    {
                    blks_thumbbacks[newthumb_start] = newthumbbacks_start = new List<DALadBlock_PinRV32>();
                    }
                if ( !blks_thumbbacks.TryGetValue( newthumb_end, out var newthumbbacks_end ) )
                    {
                    blks_thumbbacks[newthumb_end] = newthumbbacks_end = new List<DALadBlock_PinRV32>();
                    }


                foreach ( var pin in pins )
                    {
                    // Both flags are computed before either field changes, so a pin whose start
                    // and end are both oldthumb moves to both new thumbs.
                    var start = pin.ThumbStart == oldthumb;
                    var end = pin.ThumbEnd == oldthumb;

                    if ( start )
                        {
                        pin.ThumbStart = newthumb_start;
                        newthumbbacks_start.Add( pin );
                        }
                    if ( end )
                        {
                        pin.ThumbEnd = newthumb_end;
                        newthumbbacks_end.Add( pin );
                        }
                    }

                // Removing the old key means later lookups for oldthumb find nothing.
                blks_thumbbacks.Remove( oldthumb );
                }
            }
        /// <summary>
        /// Instruction counterpart of the thumb overload, working on blks_rv32backs and each pin's
        /// InstStart and InstEnd.
        /// </summary>
        void Blk_PinRV32_Replace( DARV32Inst oldinst, DARV32Inst newinst_start, DARV32Inst newinst_end )
            {
            if ( blks_rv32backs.TryGetValue( oldinst, out var pins ) )
                {
                if ( !blks_rv32backs.TryGetValue( newinst_start, out var newrv32backs_start ) )
                    {
                    blks_rv32backs[newinst_start] = newrv32backs_start = new List<DALadBlock_PinRV32>();
                    }
                if ( !blks_rv32backs.TryGetValue( newinst_end, out var newrv32backs_end ) )
                    {
                    blks_rv32backs[newinst_end] = newrv32backs_end = new List<DALadBlock_PinRV32>();
                    }

                foreach ( var pin in pins )
                    {
                    var start = pin.InstStart == oldinst;
                    var end = pin.InstEnd == oldinst;

                    if ( start )
                        {
                        pin.InstStart = newinst_start;
                        newrv32backs_start.Add( pin );
                        }
                    if ( end )
                        {
                        pin.InstEnd = newinst_end;
                        newrv32backs_end.Add( pin );
                        }
                    }

                blks_rv32backs.Remove( oldinst );
                }
            }

        //==================================================================

        /// <summary>
        /// 把添加到 STB 的内容放进来
        /// </summary>
        internal void Blk_PinRV32_LoadSTB( DARV32Program fat_prog )
            {
            // Runs only when this program's data context is a DAFromSTB; otherwise nothing is
            // loaded.
            var data = ProgWork_DataContext as DAFromSTB;
            if ( data == null ) return;

            foreach ( var thumb in data.ArmThumbs )
                {
                // Pins are looked up in the other program's reverse map but recorded in this
                // program's tables. The same pin objects are shared between both programs.
                if ( fat_prog.blks_thumbbacks.TryGetValue( thumb, out var pins ) && pins != null )
                    {
                    foreach ( var pin in pins )
                        {
                        if ( pin.STBlock != null )
                            {
                            // The first pin seen for an ST block wins; later pins for the same
                            // block are ignored.
                            if ( !st_blks_pinrv32s.ContainsKey( pin.STBlock ) )
                                {
                                st_blks_pinrv32s[pin.STBlock] = pin;

                                if ( pin.ThumbStart != null )
                                    {
                                    Blk_PinRV32_ThumbBack_Add( pin, pin.ThumbStart );
                                    }

                                // Skipping the end when it equals the start keeps the thumb's list
                                // from holding the pin twice.
                                if ( pin.ThumbEnd != null && pin.ThumbEnd != pin.ThumbStart )
                                    {
                                    Blk_PinRV32_ThumbBack_Add( pin, pin.ThumbEnd );
                                    }
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// 将 STB 的内容撤销，并且把扩展程序的内容覆盖进来
        /// </summary>
        /// <param name="stb_prog"></param>
        internal void Blk_PinRV32_LoadSTBBack( DARV32Program stb_prog )
            {
            // For every ST pin of the other program, replaces this program's pin for the same
            // block. The old pin leaves both st_blks_pinrv32s and the thumb reverse map before the
            // new one is added under its own thumbs.
            foreach ( var pin in stb_prog.st_blks_pinrv32s.Values )
                {
                if ( pin.STBlock != null )
                    {
                    // 先删掉旧有的在ThumbBack的内容，因为 ThumbBack 内部名字不会变化
                    // 和 Block_Program.CaculateInserPoint() 中是同一个道理
                    if ( st_blks_pinrv32s.TryGetValue( pin.STBlock, out var oldpin ) && oldpin != null )
                        {
                        if ( oldpin.ThumbStart != null )
                            {
                            Blk_PinRV32_ThumbBack_Remove( oldpin, oldpin.ThumbStart );
                            }

                        if ( oldpin.ThumbEnd != null && oldpin.ThumbEnd != oldpin.ThumbStart )
                            {
                            Blk_PinRV32_ThumbBack_Remove( oldpin, oldpin.ThumbEnd );
                            }

                        st_blks_pinrv32s.Remove( pin.STBlock );
                        }

                    // Runs whether or not an old pin existed, so blocks new to this program are
                    // added as well.
                    st_blks_pinrv32s[pin.STBlock] = pin;

                    if ( pin.ThumbStart != null )
                        {
                        Blk_PinRV32_ThumbBack_Add( pin, pin.ThumbStart );
                        }

                    if ( pin.ThumbEnd != null && pin.ThumbEnd != pin.ThumbStart )
                        {
                        Blk_PinRV32_ThumbBack_Add( pin, pin.ThumbEnd );
                        }
                    }
                }
            }

        //==================================================================

        public struct OperandLabel
            {
            /// <summary>
            /// A label plus a signed offset, for operand position Index; ToString renders it as
            /// assembler text.
            /// </summary>
            int index;
            string label;
            int offset;

            public OperandLabel( int _index, string _label, int _offset = 0 )
                {
                index = _index;
                label = _label;
                offset = _offset;
                }

            /// <summary>
            /// Formats offset 4 as "L+4", offset -4 as "L-4" (the minus sign comes from the number
            /// itself) and offset 0 as plain "L". Index isn't part of the text.
            /// </summary>
            public override string ToString()
                {
                if ( Offset > 0 )
                    {
                    return string.Format( "{0}+{1}", Label, Offset );
                    }
                else if ( Offset < 0 )
                    {
                    return string.Format( "{0}{1}", Label, Offset );
                    }
                else
                    {
                    return Label;
                    }
                }

            public int Index
                {
                get { return index; }
                set { index = value; }
                }
            public string Label
                {
                get { return label; }
                set { label = value; }
                }
            public int Offset
                {
                get { return offset; }
                set { offset = value; }
                }
            }
        //==================================================================

        /// <summary>
        /// 任然保持连接
        /// 并为这些命令分配地址，计算长度
        /// </summary>
        public void ManageAddress()
            {
            // Lays instructions out back to back from the program's Address: Address 0x100 with
            // sizes 4, 2, 4 gives addresses 0x100, 0x104 and 0x106, and Size 10. Only top-level
            // entries of insts get addresses here.
            uint addr = Address;
            for ( int i = 0; i < insts.Count; ++i )
                {
                var inst = insts[i];
                inst.Address = addr;
                addr += (uint) inst.Size;
                }

            // Size is the distance from Address to one past the last instruction, cast back to
            // int.
            Size = (int) ( addr - Address );
            }

        /// <summary>
        /// Resolves symbol references in every instruction against the system's function and
        /// variable maps; references that aren't found are left as they were.
        /// </summary>
        public void Relink( DASystem sys )
            {
            foreach ( var inst in insts )
                {
                Relink( sys, inst );
                }
            }

        void Relink( DASystem sys, DARV32Inst inst )
            {
            // Const zones carry no symbol to resolve. Each branch that resolves a name stores the
            // address before calling Invalidate, MakeDetails and CheckValid, so the rebuild and
            // the validity check see the new address. A failed lookup leaves the instruction
            // untouched.
            if ( inst is DARV32ConstZone ) return;

            else if ( inst is DARV32_JAL_Extends )
                {
                var jal = (DARV32_JAL_Extends) inst;
                if ( Relink( sys, jal.TargetName, out var tgaddr ) )
                    {
                    jal.TargetAddress = tgaddr;
                    jal.Invalidate();
                    jal.MakeDetails();
                    Encodes.RV32EncodeBase.CheckValid( jal, true );
                    }
                }
            else if ( inst is DARV32_MOV_EXTERNAL_SYMBOL )
                {
                var mov_extsym = (DARV32_MOV_EXTERNAL_SYMBOL) inst;
                if ( Relink( sys, mov_extsym.SymbolName, out var symboladdr ) )
                    {
                    mov_extsym.SymbolAddress = symboladdr;
                    mov_extsym.Invalidate();
                    mov_extsym.MakeDetails();
                    Encodes.RV32EncodeBase.CheckValid( mov_extsym, true );
                    }
                }

            else if ( inst is IDARV32InstList )
                {
                // Instruction lists are walked recursively, so nested jumps and symbol moves are
                // resolved too.
                var instlist = (IDARV32InstList) inst;
                var subs = instlist.Subs();
                foreach ( var sub in subs )
                    {
                    Relink( sys, sub );
                    }
                }
            }

        /// <summary>
        /// Splits off an optional "+offset" suffix at the first '+'. It then looks the name up in
        /// the function map, then through TryRelinkEabi, then in the variable map, and adds the
        /// offset to the first hit: "buf+8" with buf at 0x2000 yields 0x2008. Only '+' is
        /// recognized as a separator.
        /// </summary>
        bool Relink( DASystem sys, string operand, out uint address )
            {
            string opder = operand;
            var referoff = 0;
            var offidx = -1;

            // Null or empty names never resolve: address is 0 and false is returned.
            if ( string.IsNullOrEmpty( opder ) )
                {
                address = 0;
                return false;
                }
            if ( ( offidx = opder.IndexOf( '+' ) ) >= 0 )
                {
                // A suffix that doesn't parse counts as 0, because int.TryParse sets its out value
                // to 0 on failure; "f+x" therefore looks up f with offset 0.
                int.TryParse( opder.SafeSub( offidx + 1 ), out referoff );
                opder = opder.SafeSub( 0, offidx );
                }

            // Functions are tried first, so a name present in both maps resolves to the function.
            if ( sys.FuncMap.Addresses.TryGetValue( opder, out var funcaddr ) ||
                sys.TryRelinkEabi( opder, out funcaddr ) )
                {
                address = funcaddr.Address + (uint) referoff;
                return true;
                }
            else if ( sys.VarsMap.Addresses.TryGetValue( opder, out var varaddr ) )
                {
                address = varaddr.Address + (uint) referoff;
                return true;
                }
            else
                {
                address = 0;
                return false;
                }
            }
        //==================================================================

        public void Check()
            {
            // Logs nothing when every top-level instruction is valid. Otherwise it writes a header
            // naming EntryName, followed by the RISC-V text of each invalid instruction.
            if ( insts.Any( _inst => !_inst.Valid ) )
            {
            App.Log.WriteLine( "============ 未通过机器码在程序段 {0}：", EntryName );
            foreach ( var inst in insts )
                {
                    if ( !inst.Valid )
                    {
                        App.Log.WriteLine( inst.ToRISCV32String() );
                    }
                }
            }
            }

        //==================================================================

        public void Write( BinaryWriter bw )
            {
            // Emits the instructions in list order, the same order ManageAddress used to assign
            // addresses.
            foreach ( var inst in insts )
                {
                Write( bw, inst );
                }
            }
        void Write( BinaryWriter bw, DARV32Inst inst )
            {
            // Const zones write themselves and instruction lists recurse into their subs;
            // everything else is written from Data according to Size.
            if ( inst is DARV32ConstZone )
                {
                ( (DARV32ConstZone) inst ).Write( bw );
                }
            else if ( inst is IDARV32InstList )
                {
                var instlist = (IDARV32InstList) inst;
                var subs = instlist.Subs();
                foreach ( var sub in subs )
                    {
                    Write( bw, sub );
                    }
                }
            else
                {
                if ( inst.Size == 4 )
                    {
                    bw.Write( inst.Data );
                    }
                else if ( inst.Size == 2 )
                    {
                    // A two-byte instruction keeps only the low 16 bits of Data, which
                    // BinaryWriter writes in little-endian order.
                    bw.Write( (ushort) inst.Data );
                    }
                else if ( inst.Size > 0 )
                    {
                    // Any other positive size is filled with that many zero bytes, so later bytes
                    // stay at their laid-out offsets; a size of 0 or less writes nothing.
                    bw.Write( new byte[inst.Size] );
                    }
                }
            }
        }
    }
