/*
 * Builds a fixed catalogue of STL instruction types, one StlUnitType per Enum_IStlUnitType value,
 * and links each entry to a ladder element type, a logic category and a display name. The static
 * List is built first, and its constructors also fill the static LogicGroups, which collects the
 * Load, AND and OR variants that share one ladder type. The static constructor then indexes List
 * by ladder value into ListLad. Dict maps each Name to its entry, and Parse, the two Get overloads
 * and the pinned fields such as MPS or ANDB all read from these tables. Field initializers run in
 * declaration order, so LogicGroups must stay declared before List, and Dict after it.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.STLs {
    /// <summary>STL指令类型</summary>
    public class StlUnitType : IStlUnitType {
        /// <summary>梯形逻辑指令分组</summary>
        public static readonly List<StlUnitTypeLogicGroup> LogicGroups = new List<StlUnitTypeLogicGroup>();

        /// <summary>查询表. 要注意顺序, 这是换算为梯形等各种操作的基础</summary>
        public static readonly List<StlUnitType> List = ((Enum_IStlUnitType[])Enum.GetValues(typeof(Enum_IStlUnitType))).Select(e => new StlUnitType(e)).ToList();
        /// <summary>按梯形序号排序的查询表. 但是注意, 梯形序号存在不随便删减的机制和出现开空的可能, 所以总数比梯形元件少</summary>
        public static readonly List<StlUnitType> ListLad = new List<StlUnitType>();
        /// <summary>根据名称匹配的字典</summary>
        public static readonly Dictionary<string, StlUnitType> Dict = List.ToDictionary(t => t.Name);

        /// <summary>未知元件</summary>
        public static readonly StlUnitType NULL = List[0];
        /// <summary>
        /// POP and the pinned entries below are taken by fixed position in List. List follows the
        /// enum's value order, so these fields stay correct only while those positions in
        /// Enum_IStlUnitType do not move.
        /// </summary>
        public static readonly StlUnitType POP = List[557];
        /// <summary>将运算结果推入堆栈</summary>
        public static readonly StlUnitType MPS = List[554];
        public static readonly StlUnitType MPP = List[556];
        public static readonly StlUnitType MRD = List[555];

        /// <summary>
        /// ANDB and ORB also come from fixed positions. In the constructor, Enum_IStlUnitType.ANDB
        /// is additionally used as the exclusive upper bound of the MOV offset range.
        /// </summary>
        public static readonly StlUnitType ANDB = List[552];
        public static readonly StlUnitType ORB = List[553];

        /// <summary>尝试寻找指定名字对应的指令类型</summary>
        public static StlUnitType Parse( String name ) {
            // Dict's keys are each entry's Name after the renaming in the constructor, e.g. "LDW="
            // rather than "LDWEQ". OName is not a key, so the enum spelling of a renamed
            // comparison is not found here.
            StlUnitType ret = null;
            // The input is uppercased with the current culture and then compared exactly against
            // the keys. A miss leaves ret null, and a null name throws NullReferenceException.
            Dict.TryGetValue( name.ToUpper(), out ret );
            return ret;
        }

        /// <summary>按枚举取得对应的元件</summary>
        public static StlUnitType Get( Enum_IStlUnitType _e ) {
            // This indexes List directly, which presumes enum values run 0, 1, 2 … with no gaps,
            // so that value and position agree. A value past the end throws
            // ArgumentOutOfRangeException.
            return List[( int ) _e];
        }

        /// <summary>按照梯形逻辑对应元件取得对应的指令</summary>
        public static StlUnitType Get( Draverio.Common.Programs.Ladders.Enum_ILadUnitType _e ) {
            // Out-of-range ladder values return null instead of throwing. A slot inside the range
            // can still hold null when no STL type mapped to that ladder value.
            if ( (int) _e < 0 || (int) _e >= ListLad.Count() )
                return null;
            return ListLad[(int) _e];
        }

        /// <summary>
        /// This runs after all static field initializers, so List is complete here. It inverts the
        /// ladder mapping made in the instance constructor into ListLad.
        /// </summary>
        static StlUnitType() {
            foreach ( StlUnitType u in List ) {
                LadUnitType t = u.LadType;
                // Entries without a ladder type are skipped and claim no slot.
                if ( t == null ) continue;
                // Pads ListLad with nulls so the ladder value can serve as an index. For example,
                // with 3 entries and ladder value 5, three nulls are added, bringing Count to 6.
                while ( ListLad.Count() <= (int) t.E )
                    ListLad.Add( null );
                // Several STL types share one ladder type (LD, AND and OR all map to ladder LD).
                // Later entries in List therefore overwrite earlier ones, and the one last in enum
                // order wins.
                ListLad[( int ) t.E] = u;
            }
        }

        /// <summary>枚举型编号</summary>
        private Enum_IStlUnitType e;

        /// <summary>类型</summary>
        private Enum_StlLogicType logic = Enum_StlLogicType.Null;

        /// <summary>该类型对应的梯形指令类型</summary>
        private LadUnitType ladtype;

        /// <summary>该类型对应的模拟C码指令类型</summary>
        private StlUnitCType ctypesimu;
        /// <summary>该类型对应的最终C码指令类型</summary>
        private StlUnitCType ctypefinal;

        /// <summary>名字</summary>
        private String name;
        /// <summary>备用名字</summary>
        private String oname;

        /// <summary>
        /// Sets up the entry in four steps: logic category, ladder type, registration in
        /// LogicGroups, then display name. Each step reads what the earlier ones set, so their
        /// order matters.
        /// </summary>
        public StlUnitType( Enum_IStlUnitType _e ) {
            e = _e;
            // name and oname both start as the enum spelling. name may be replaced below, while
            // oname keeps this spelling so AcceptName still recognises it.
            name = e.ToString();
            oname = e.ToString();
            // Values not listed keep logic at Null, which also keeps them out of LogicGroups
            // below.
            switch ( e ) {
                case Enum_IStlUnitType.NULL: logic = Enum_StlLogicType.Null; break;

                // The AND and OR blocks below mirror this Load list one-for-one, 29 values each,
                // so every Load instruction has a matching AND and OR partner.
                case Enum_IStlUnitType.LD:
                case Enum_IStlUnitType.LDI:
                case Enum_IStlUnitType.LDP:
                case Enum_IStlUnitType.LDF:
                case Enum_IStlUnitType.LDD:
                case Enum_IStlUnitType.LDDI:
                case Enum_IStlUnitType.LDE:
                case Enum_IStlUnitType.LDSA:
                case Enum_IStlUnitType.LDSAD:
                case Enum_IStlUnitType.LDWEQ:
                case Enum_IStlUnitType.LDDEQ:
                case Enum_IStlUnitType.LDFEQ:
                case Enum_IStlUnitType.LDWNE:
                case Enum_IStlUnitType.LDDNE:
                case Enum_IStlUnitType.LDFNE:
                case Enum_IStlUnitType.LDWLE:
                case Enum_IStlUnitType.LDDLE:
                case Enum_IStlUnitType.LDFLE:
                case Enum_IStlUnitType.LDWGE:
                case Enum_IStlUnitType.LDDGE:
                case Enum_IStlUnitType.LDFGE:
                case Enum_IStlUnitType.LDWL:
                case Enum_IStlUnitType.LDDL:
                case Enum_IStlUnitType.LDFL:
                case Enum_IStlUnitType.LDWG:
                case Enum_IStlUnitType.LDDG:
                case Enum_IStlUnitType.LDFG:
                case Enum_IStlUnitType.LDBT:
                case Enum_IStlUnitType.LDBTI:
                    logic = Enum_StlLogicType.Load; break;

                case Enum_IStlUnitType.AND:
                case Enum_IStlUnitType.ANI:
                case Enum_IStlUnitType.ANDP:
                case Enum_IStlUnitType.ANDF:
                case Enum_IStlUnitType.AND_:
                case Enum_IStlUnitType.ANDI:
                case Enum_IStlUnitType.ANE:
                case Enum_IStlUnitType.ANSA:
                case Enum_IStlUnitType.ANSAD:
                case Enum_IStlUnitType.AWEQ:
                case Enum_IStlUnitType.ADEQ:
                case Enum_IStlUnitType.AFEQ:
                case Enum_IStlUnitType.AWNE:
                case Enum_IStlUnitType.ADNE:
                case Enum_IStlUnitType.AFNE:
                case Enum_IStlUnitType.AWLE:
                case Enum_IStlUnitType.ADLE:
                case Enum_IStlUnitType.AFLE:
                case Enum_IStlUnitType.AWGE:
                case Enum_IStlUnitType.ADGE:
                case Enum_IStlUnitType.AFGE:
                case Enum_IStlUnitType.AWL:
                case Enum_IStlUnitType.ADL:
                case Enum_IStlUnitType.AFL:
                case Enum_IStlUnitType.AWG:
                case Enum_IStlUnitType.ADG:
                case Enum_IStlUnitType.AFG:
                case Enum_IStlUnitType.ANDBT:
                case Enum_IStlUnitType.ANDBTI:
                    logic = Enum_StlLogicType.AND; break;

                case Enum_IStlUnitType.OR:
                case Enum_IStlUnitType.ORI:
                case Enum_IStlUnitType.ORP:
                case Enum_IStlUnitType.ORF:
                case Enum_IStlUnitType.ORD:
                case Enum_IStlUnitType.ORDI:
                case Enum_IStlUnitType.ORE:
                case Enum_IStlUnitType.ORSA:
                case Enum_IStlUnitType.ORSAD:
                case Enum_IStlUnitType.ORWEQ:
                case Enum_IStlUnitType.ORDEQ:
                case Enum_IStlUnitType.ORFEQ:
                case Enum_IStlUnitType.ORWNE:
                case Enum_IStlUnitType.ORDNE:
                case Enum_IStlUnitType.ORFNE:
                case Enum_IStlUnitType.ORWLE:
                case Enum_IStlUnitType.ORDLE:
                case Enum_IStlUnitType.ORFLE:
                case Enum_IStlUnitType.ORWGE:
                case Enum_IStlUnitType.ORDGE:
                case Enum_IStlUnitType.ORFGE:
                case Enum_IStlUnitType.ORWL:
                case Enum_IStlUnitType.ORDL:
                case Enum_IStlUnitType.ORFL:
                case Enum_IStlUnitType.ORWG:
                case Enum_IStlUnitType.ORDG:
                case Enum_IStlUnitType.ORFG:
                case Enum_IStlUnitType.ORBT:
                case Enum_IStlUnitType.ORBTI:
                    logic = Enum_StlLogicType.OR; break;

                // These six block and stack instructions each get a category of their own rather
                // than sharing one.
                case Enum_IStlUnitType.ANDB: logic = Enum_StlLogicType.AndBack; break;
                case Enum_IStlUnitType.ORB: logic = Enum_StlLogicType.OrBack; break;
                case Enum_IStlUnitType.MPS: logic = Enum_StlLogicType.MPush; break;
                case Enum_IStlUnitType.MRD: logic = Enum_StlLogicType.MLoad; break;
                case Enum_IStlUnitType.MPP: logic = Enum_StlLogicType.MPop; break;
                case Enum_IStlUnitType.POP: logic = Enum_StlLogicType.Back; break;
            }
            // Maps each Load/AND/OR triple to the single ladder type it shares, so the three
            // members differ only in logic. For example, LDP, ANDP and ORP all get ladder LDP.
            switch ( e ) {
                case Enum_IStlUnitType.LD:
                case Enum_IStlUnitType.AND:
                case Enum_IStlUnitType.OR:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LD );
                    break;
                case Enum_IStlUnitType.LDI:
                case Enum_IStlUnitType.ANI:
                case Enum_IStlUnitType.ORI:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDI );
                    break;
                case Enum_IStlUnitType.LDP:
                case Enum_IStlUnitType.ANDP:
                case Enum_IStlUnitType.ORP:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDP );
                    break;
                case Enum_IStlUnitType.LDF:
                case Enum_IStlUnitType.ANDF:
                case Enum_IStlUnitType.ORF:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDF );
                    break;
                case Enum_IStlUnitType.LDD:
                case Enum_IStlUnitType.AND_:
                case Enum_IStlUnitType.ORD:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LData );
                    break;
                case Enum_IStlUnitType.LDDI:
                case Enum_IStlUnitType.ANDI:
                case Enum_IStlUnitType.ORDI:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDataInv );
                    break;
                case Enum_IStlUnitType.LDBT:
                case Enum_IStlUnitType.ANDBT:
                case Enum_IStlUnitType.ORBT:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LBT );
                    break;
                case Enum_IStlUnitType.LDBTI:
                case Enum_IStlUnitType.ANDBTI:
                case Enum_IStlUnitType.ORBTI:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LBTI );
                    break;
                case Enum_IStlUnitType.LDWEQ:
                case Enum_IStlUnitType.AWEQ:
                case Enum_IStlUnitType.ORWEQ:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDWEQ );
                    break;
                case Enum_IStlUnitType.LDWNE:
                case Enum_IStlUnitType.AWNE:
                case Enum_IStlUnitType.ORWNE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDWNE );
                    break;
                case Enum_IStlUnitType.LDWGE:
                case Enum_IStlUnitType.AWGE:
                case Enum_IStlUnitType.ORWGE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDWGE );
                    break;
                case Enum_IStlUnitType.LDWLE:
                case Enum_IStlUnitType.AWLE:
                case Enum_IStlUnitType.ORWLE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDWLE );
                    break;
                case Enum_IStlUnitType.LDWG:
                case Enum_IStlUnitType.AWG:
                case Enum_IStlUnitType.ORWG:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDWG );
                    break;
                case Enum_IStlUnitType.LDWL:
                case Enum_IStlUnitType.AWL:
                case Enum_IStlUnitType.ORWL:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDWL );
                    break;
                case Enum_IStlUnitType.LDDEQ:
                case Enum_IStlUnitType.ADEQ:
                case Enum_IStlUnitType.ORDEQ:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDDEQ );
                    break;
                case Enum_IStlUnitType.LDDNE:
                case Enum_IStlUnitType.ADNE:
                case Enum_IStlUnitType.ORDNE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDDNE );
                    break;
                case Enum_IStlUnitType.LDDGE:
                case Enum_IStlUnitType.ADGE:
                case Enum_IStlUnitType.ORDGE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDDGE );
                    break;
                case Enum_IStlUnitType.LDDLE:
                case Enum_IStlUnitType.ADLE:
                case Enum_IStlUnitType.ORDLE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDDLE );
                    break;
                case Enum_IStlUnitType.LDDG:
                case Enum_IStlUnitType.ADG:
                case Enum_IStlUnitType.ORDG:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDDG );
                    break;
                case Enum_IStlUnitType.LDDL:
                case Enum_IStlUnitType.ADL:
                case Enum_IStlUnitType.ORDL:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDDL );
                    break;
                case Enum_IStlUnitType.LDFEQ:
                case Enum_IStlUnitType.AFEQ:
                case Enum_IStlUnitType.ORFEQ:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDFEQ );
                    break;
                case Enum_IStlUnitType.LDFNE:
                case Enum_IStlUnitType.AFNE:
                case Enum_IStlUnitType.ORFNE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDFNE );
                    break;
                case Enum_IStlUnitType.LDFGE:
                case Enum_IStlUnitType.AFGE:
                case Enum_IStlUnitType.ORFGE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDFGE );
                    break;
                case Enum_IStlUnitType.LDFLE:
                case Enum_IStlUnitType.AFLE:
                case Enum_IStlUnitType.ORFLE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDFLE );
                    break;
                case Enum_IStlUnitType.LDFG:
                case Enum_IStlUnitType.AFG:
                case Enum_IStlUnitType.ORFG:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDFG );
                    break;
                case Enum_IStlUnitType.LDFL:
                case Enum_IStlUnitType.AFL:
                case Enum_IStlUnitType.ORFL:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LDFL );
                    break;
                case Enum_IStlUnitType.LDSAD:
                case Enum_IStlUnitType.ANSAD:
                case Enum_IStlUnitType.ORSAD:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LRangeInv );
                    break;
                case Enum_IStlUnitType.LDE:
                case Enum_IStlUnitType.ANE:
                case Enum_IStlUnitType.ORE:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LEq );
                    break;
                case Enum_IStlUnitType.LDSA:
                case Enum_IStlUnitType.ANSA:
                case Enum_IStlUnitType.ORSA:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LRange );
                    break;
                // RER and RERD map one-to-one. They have no logic category from the first switch,
                // so they are not registered in LogicGroups.
                case Enum_IStlUnitType.RER:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LRER );
                    break;
                case Enum_IStlUnitType.RERD:
                    LadType = LadUnitType.Get( Enum_ILadUnitType.LRERD );
                    break;
                default:
                    // Other values map by offset within two aligned ranges. An STL value k steps
                    // after OUT (and before LDWEQ) gets the ladder value k steps after ladder OUT;
                    // the same holds from MOV up to, but excluding, ANDB. This works only while
                    // both enums keep those runs in matching order.
                    if ( e >= Enum_IStlUnitType.OUT && e < Enum_IStlUnitType.LDWEQ )
                        LadType = LadUnitType.Get( Enum_ILadUnitType.OUT + ( e - Enum_IStlUnitType.OUT ) );
                    if ( e >= Enum_IStlUnitType.MOV && e < Enum_IStlUnitType.ANDB )
                        LadType = LadUnitType.Get( Enum_ILadUnitType.MOV + ( e - Enum_IStlUnitType.MOV ) );
                    // Only in this default branch is Name copied from the ladder type; the
                    // explicit cases above keep the enum spelling. If neither range applies, or
                    // LadUnitType.Get gives null, name stays the enum spelling.
                    if ( LadType != null )
                        Name = LadType.Name;
                    break;
            }
            // Groups the Load, AND and OR variants under their shared ladder type. For example,
            // the group for ladder LD holds LD, AND and OR in its Load, AND and OR slots.
            if ( logic != Enum_StlLogicType.Null && LadType != null ) {
                // LogicGroups is indexed by ladder value and padded with nulls, like ListLad. This
                // code runs inside List's initializer, which is why LogicGroups must already be
                // initialized above List.
                while ( LogicGroups.Count() <= (int) LadType.E )
                    LogicGroups.Add( null );
                StlUnitTypeLogicGroup g = LogicGroups[(int) LadType.E];
                if ( g == null ) LogicGroups[(int) LadType.E] = g = new StlUnitTypeLogicGroup( LadType );
                // Any later construction with the same ladder type and logic, including one
                // through the second constructor, replaces this slot.
                g[logic] = this;
            }

            // Runs last, so it overrides any name copied from LadType in the default branch above.
            switch ( e ) {
                case Enum_IStlUnitType.CJ: name = "CJ"; break;
                case Enum_IStlUnitType.PLSF: name = "PLSF"; break;
                case Enum_IStlUnitType.PLSR: name = "PLSR"; break;
                case Enum_IStlUnitType.PLSA: name = "PLSA"; break;
                case Enum_IStlUnitType.PLSY: name = "PLSY"; break;
                case Enum_IStlUnitType.PWM: name = "PWM"; break;
                case Enum_IStlUnitType.DRVI: name = "DRVI"; break;
                case Enum_IStlUnitType.DRVA: name = "DRVA"; break;
                case Enum_IStlUnitType.ZRN: name = "ZRN"; break;
                case Enum_IStlUnitType.LDWEQ:
                case Enum_IStlUnitType.AWEQ:
                case Enum_IStlUnitType.ORWEQ:
                case Enum_IStlUnitType.LDDEQ:
                case Enum_IStlUnitType.ADEQ:
                case Enum_IStlUnitType.ORDEQ:
                case Enum_IStlUnitType.LDFEQ:
                case Enum_IStlUnitType.AFEQ:
                case Enum_IStlUnitType.ORFEQ:
                    // Replaces the two-letter EQ suffix with a symbol, e.g. LDWEQ → "LDW=" and
                    // ADEQ → "AD=". name still holds the enum spelling here because these values
                    // took explicit branches above.
                    name = name.SafeSub( 0, name.Length - 2 ) + "="; break;
                case Enum_IStlUnitType.LDWNE:
                case Enum_IStlUnitType.AWNE:
                case Enum_IStlUnitType.ORWNE:
                case Enum_IStlUnitType.LDDNE:
                case Enum_IStlUnitType.ADNE:
                case Enum_IStlUnitType.ORDNE:
                case Enum_IStlUnitType.LDFNE:
                case Enum_IStlUnitType.AFNE:
                case Enum_IStlUnitType.ORFNE:
                    // NE becomes <>, e.g. ORDNE → "ORD<>".
                    name = name.SafeSub( 0, name.Length - 2 ) + "<>"; break;
                case Enum_IStlUnitType.LDWGE:
                case Enum_IStlUnitType.AWGE:
                case Enum_IStlUnitType.ORWGE:
                case Enum_IStlUnitType.LDDGE:
                case Enum_IStlUnitType.ADGE:
                case Enum_IStlUnitType.ORDGE:
                case Enum_IStlUnitType.LDFGE:
                case Enum_IStlUnitType.AFGE:
                case Enum_IStlUnitType.ORFGE:
                    // GE becomes >=, e.g. LDFGE → "LDF>=".
                    name = name.SafeSub( 0, name.Length - 2 ) + ">="; break;
                case Enum_IStlUnitType.LDWLE:
                case Enum_IStlUnitType.AWLE:
                case Enum_IStlUnitType.ORWLE:
                case Enum_IStlUnitType.LDDLE:
                case Enum_IStlUnitType.ADLE:
                case Enum_IStlUnitType.ORDLE:
                case Enum_IStlUnitType.LDFLE:
                case Enum_IStlUnitType.AFLE:
                case Enum_IStlUnitType.ORFLE:
                    // LE becomes <=, e.g. AWLE → "AW<=".
                    name = name.SafeSub( 0, name.Length - 2 ) + "<="; break;

                case Enum_IStlUnitType.LDWG:
                case Enum_IStlUnitType.AWG:
                case Enum_IStlUnitType.ORWG:
                case Enum_IStlUnitType.LDDG:
                case Enum_IStlUnitType.ADG:
                case Enum_IStlUnitType.ORDG:
                case Enum_IStlUnitType.LDFG:
                case Enum_IStlUnitType.AFG:
                case Enum_IStlUnitType.ORFG:
                    // Only one letter is cut for G, e.g. ADG → "AD>".
                    name = name.SafeSub( 0, name.Length - 1 ) + ">"; break;

                case Enum_IStlUnitType.LDWL:
                case Enum_IStlUnitType.AWL:
                case Enum_IStlUnitType.ORWL:
                case Enum_IStlUnitType.LDDL:
                case Enum_IStlUnitType.ADL:
                case Enum_IStlUnitType.ORDL:
                case Enum_IStlUnitType.LDFL:
                case Enum_IStlUnitType.AFL:
                case Enum_IStlUnitType.ORFL:
                    // L is handled the same way, e.g. ORFL → "ORF<".
                    name = name.SafeSub( 0, name.Length - 1 ) + "<";
                    break;
            }
        }

        /// <summary>
        /// Resolves the STL type through ListLad, reruns the main constructor with that type's enum
        /// value, then swaps in the given ladder object. If no STL type maps to that ladder value,
        /// Get returns null and reading .E throws NullReferenceException.
        /// </summary>
        public StlUnitType( LadUnitType _ladtype ) : this( Get( _ladtype.E ).E ) {
            // Only ladtype is replaced here. logic, name and the LogicGroups entry were already
            // set from the ladder type the main constructor looked up.
            ladtype = _ladtype;
        }

        public Enum_IStlUnitType E { get { return e; } }
        /// <summary>
        /// Logic and LadType are writable after construction, but changing them does not update
        /// ListLad or LogicGroups.
        /// </summary>
        public Enum_StlLogicType Logic { get { return logic; } set { logic = value; } }
        public LadUnitType LadType { get { return ladtype; } set { ladtype = value; } }
        /// <summary>
        /// The interface setter casts, so assigning an ILadUnitType that is not a LadUnitType
        /// throws InvalidCastException.
        /// </summary>
        ILadUnitType IStlUnitType.LadType { get { return LadType; } set { LadType = (LadUnitType) value; } }
        /// <summary>
        /// CTypeSimu and CTypeFinal are not assigned anywhere in this class and stay null until a
        /// caller sets them.
        /// </summary>
        public StlUnitCType CTypeSimu { get { return ctypesimu; } set { ctypesimu = value; } }
        /// <summary>
        /// As with LadType, the interface setter casts and throws InvalidCastException for any
        /// other IStlUnitCType implementation.
        /// </summary>
        IStlUnitCType IStlUnitType.CTypeSimu { get { return CTypeSimu; } set { CTypeSimu = (StlUnitCType) value; } }
        public StlUnitCType CTypeFinal { get { return ctypefinal; } set { ctypefinal = value; } }
        IStlUnitCType IStlUnitType.CTypeFinal { get { return CTypeFinal; } set { CTypeFinal = (StlUnitCType) value; } }
        /// <summary>
        /// Changing Name after startup does not rekey Dict, so Parse keeps finding the entry under
        /// its old name.
        /// </summary>
        public String Name { get { return name; } set { name = value; } }
        public String OName { get { return oname; } set { oname = value; } }

        /// <summary>
        /// Depends only on e, so two instances built for the same enum value hash alike.
        /// </summary>
        public override int GetHashCode() {
            // int.GetHashCode returns the value itself, so h is e*6323+911. For example, e = 1
            // gives 7234, which is 0x1C42.
            int h = ( ( (int) e ) * 6323 + 911 ).GetHashCode();
            // Shifts bind tighter than ^, so this XORs h with copies of itself moved up 8, 16 and
            // 24 bits, with bits past 32 dropped. For 0x1C42 the result is 0x5E5E5E42, spreading
            // the low bytes across the whole word.
            return h ^ h << 8 ^ h << 16 ^ h << 24;
        }

        /// <summary>
        /// Matches either the current display name or the enum spelling, ignoring case under the
        /// current culture. For LDWEQ, both "ldw=" and "LDWEQ" pass. A null text throws
        /// NullReferenceException.
        /// </summary>
        public bool AcceptName( String text ) { return text.Equals( name, StringComparison.CurrentCultureIgnoreCase ) || text.Equals( oname, StringComparison.CurrentCultureIgnoreCase ); }
    }
}
