/*
 * Wraps an ILad ladder program in a grid of displayed rows and columns, and turns selection and
 * editing requests into commands sent to the lad. The static constructor builds, once, a catalogue
 * of unit formats: a sorted list, lookups by name and by old unit type, and a category tree.
 * Update rebuilds the per-instance state from the lad. It wraps each net in a GXW3LadNet, records
 * which displayed net each lad net maps to, appends an end row, and puts the selection back after
 * the unit that the given command placed. Selection is a point, a rectangle and an accumulated
 * range in grid coordinates, and the setters mark items through GetItem, which walks a cached net
 * position. Normalize and NormalizeBeforeConversion restructure the lad's nets and relink SFC unit
 * and book-at ranges to the new net indices.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Maths;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.View.GXWorks3.Cmds;
using Draverio.View.GXWorks3.Units;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Draverio.View.GXWorks3
{
    // ===============================================================
    // -------------- GXW3 梯形图控制器
    // ===============================================================


    public class GXW3LadCore : IGXW3LadCore, INotifyPropertyChanged
    {
        // 类型列表

        public static readonly List<GXW3UnitFormat> UnitList = new List<GXW3UnitFormat>();
        /// <summary>
        /// Name lookup for the formats built below. It holds each primary format under its Name,
        /// plus the math aliases and the AND/OR contact variants under their own names. Every Add
        /// is guarded by ContainsKey, so the first format registered under a name keeps it and
        /// later ones with the same name are only in UnitList.
        /// </summary>
        public static readonly Dictionary<string, GXW3UnitFormat> UnitOfNames = new Dictionary<string, GXW3UnitFormat>();
        /// <summary>
        /// Maps each unit type enum to its primary format, the one built first for that type. The
        /// math, AND and OR variants are never added here, so looking up LD always returns the
        /// plain LD format, not AND or OR.
        /// </summary>
        public static readonly Dictionary<Enum_ILadUnitType, GXW3UnitFormat> UnitOfOlds = new Dictionary<Enum_ILadUnitType, GXW3UnitFormat>();

        /// <summary>
        /// Category tree shown to the user. It gets one node per Enum_GXW3UnitCategory value, in
        /// enum order, and nodes left without items are removed at the end of the static
        /// constructor.
        /// </summary>
        public static readonly GXW3UnitTreeList UnitTreeList = new GXW3UnitTreeList();

        // 插入模式
        private static bool _g_isinsertmode;
        /// <summary>
        /// Static, so one flag is shared by every GXW3LadCore instance. SetUnit reads it to choose
        /// between an insert command and a cover command.
        /// </summary>
        public static bool IsInsertMode { get { return _g_isinsertmode; } set { _g_isinsertmode = value; } }


        /// <summary>
        /// Runs once before the first use of the class. The categories must exist before the type
        /// loop, because each format is attached by looking up its category with FirstOrDefault on
        /// UnitTreeList.Items.
        /// </summary>
        static GXW3LadCore()
        {
            // Every enum value gets a node, including categories no type maps to. Those are pruned
            // after the loop.
            foreach (Enum_GXW3UnitCategory enumcategory in Enum.GetValues(typeof(Enum_GXW3UnitCategory)))
            {
                GXW3UnitCategory cate = new GXW3UnitCategory(enumcategory);
                UnitTreeList.Items.Add(cate);
            }

            // Builds one to three formats per ladder unit type: the primary one, an optional math
            // alias, and optional AND and OR variants for contacts.
            foreach (LadUnitType type in LadUnitType.List)
            {
                // Unused types and the two 程序结束 types get no format at all. They are absent from
                // UnitList, from both lookups and from the tree.
                if (type.IsUsed == false || type.E == Enum_ILadUnitType.程序结束_不可读取 || type.E == Enum_ILadUnitType.程序结束_可读取)
                    continue;

                // Any type not named in the switch below falls into Convinence. This includes
                // ADDF, SUBF, MULF and DIVF, which get math aliases further down but are not
                // listed in this category switch.
                Enum_GXW3UnitCategory cateenum = Enum_GXW3UnitCategory.Convinence;
                List<GXW3UnitFormat> units = new List<GXW3UnitFormat>();

                // These hold the extra names for this type only. They are declared inside the
                // loop, so they start as null for each type and the variant blocks below run only
                // when a switch assigns them.
                string mathline = null;
                string andline = null;
                string orline = null;
                switch (type.E)
                {
                    default: break;

                    case Enum_ILadUnitType.LD: cateenum = Enum_GXW3UnitCategory.Contact; break;
                    case Enum_ILadUnitType.LDI: cateenum = Enum_GXW3UnitCategory.Contact; break;
                    case Enum_ILadUnitType.LDIM: cateenum = Enum_GXW3UnitCategory.Contact; break;
                    case Enum_ILadUnitType.LDIIM: cateenum = Enum_GXW3UnitCategory.Contact; break;
                    case Enum_ILadUnitType.LDP: cateenum = Enum_GXW3UnitCategory.Contact; break;
                    case Enum_ILadUnitType.LDF: cateenum = Enum_GXW3UnitCategory.Contact; break;
                    case Enum_ILadUnitType.LDPI: cateenum = Enum_GXW3UnitCategory.Contact; break;
                    case Enum_ILadUnitType.LDFI: cateenum = Enum_GXW3UnitCategory.Contact; break;

                    case Enum_ILadUnitType.INV: cateenum = Enum_GXW3UnitCategory.Merge; break;
                    case Enum_ILadUnitType.MEP: cateenum = Enum_GXW3UnitCategory.Merge; break;
                    case Enum_ILadUnitType.MEF: cateenum = Enum_GXW3UnitCategory.Merge; break;

                    case Enum_ILadUnitType.OUT: cateenum = Enum_GXW3UnitCategory.Output; break;
                    case Enum_ILadUnitType.SET: cateenum = Enum_GXW3UnitCategory.Output; break;
                    case Enum_ILadUnitType.RST: cateenum = Enum_GXW3UnitCategory.Output; break;
                    case Enum_ILadUnitType.线圈_复位_通过编机: cateenum = Enum_GXW3UnitCategory.Output; break;
                    case Enum_ILadUnitType.SETRESET: cateenum = Enum_GXW3UnitCategory.Output; break;
                    case Enum_ILadUnitType.SFT: cateenum = Enum_GXW3UnitCategory.Output; break;
                    case Enum_ILadUnitType.线圈_输出点不可使用: cateenum = Enum_GXW3UnitCategory.Output; break;
                    case Enum_ILadUnitType.线圈_加密线圈: cateenum = Enum_GXW3UnitCategory.Output; break;
                    case Enum_ILadUnitType.线圈_直接输出: cateenum = Enum_GXW3UnitCategory.Output; break;

                    case Enum_ILadUnitType.反向DP_不支持_不显示状态转移符号: cateenum = Enum_GXW3UnitCategory.Shift; break;

                    case Enum_ILadUnitType.SF: cateenum = Enum_GXW3UnitCategory.Step; break;
                    case Enum_ILadUnitType.RSTSF: cateenum = Enum_GXW3UnitCategory.Step; break;
                    case Enum_ILadUnitType.PAUSESF: cateenum = Enum_GXW3UnitCategory.Step; break;

                    case Enum_ILadUnitType.LDWEQ: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDWNE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDWGE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDWLE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDWG: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDWL: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDDEQ: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDDNE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDDGE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDDLE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDDG: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDDL: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDFEQ: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDFNE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDFGE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDFLE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDFG: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDFL: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.位比较_等于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.位比较_不等: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.位比较_大于等于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.位比较_小于等于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.位比较_大于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.位比较_小于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDSEQ: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.LDSNE: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.字符串比较_大于等于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.字符串比较_小于等于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.字符串比较_大于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.字符串比较_小于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.长浮点比较_等于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.长浮点比较_不等: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.长浮点比较_大于等于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.长浮点比较_小于等于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.长浮点比较_大于: cateenum = Enum_GXW3UnitCategory.Compare; break;
                    case Enum_ILadUnitType.长浮点比较_小于: cateenum = Enum_GXW3UnitCategory.Compare; break;

                    case Enum_ILadUnitType.ADD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.ADDD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.SUB: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.SUBD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.MULW: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.MULD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.DIVW: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.DIVD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.INC: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.INCD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.DEC: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.DECD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.MAX: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.MIN: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.带进位加法: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.带借位减法: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.BADD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.BSUB: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.BMUL: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.BDIV: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.DBADD: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.DBSUB: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.DBMUL: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;
                    case Enum_ILadUnitType.DBDIV: cateenum = Enum_GXW3UnitCategory.Mathimatical; break;

                    case Enum_ILadUnitType.CML: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.DCML: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.MOVD: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.EDMOV: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.MOVF: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.MVBLK: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.FMOV: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.XCH: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.XCHD: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.XCHF: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.SWAP: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.FMOVD: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.BXCH: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.PRUN: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.PRUND: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.SMOV: cateenum = Enum_GXW3UnitCategory.DataTransform; break;
                    case Enum_ILadUnitType.SWAPD: cateenum = Enum_GXW3UnitCategory.DataTransform; break;

                    case Enum_ILadUnitType.ANDW: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.ANDD: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.ORW: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.ORD: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.XORW: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.XORD: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.XNRW: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.XNRD: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.BKAND: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.BKOR: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.BKXOR: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;
                    case Enum_ILadUnitType.BKXNR: cateenum = Enum_GXW3UnitCategory.Logicalculation; break;

                    case Enum_ILadUnitType.ROR: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.RCR: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.ROL: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.RCL: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.SHRW: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.SHLW: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.DSFR: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.DSFL: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.RORD: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.RCRD: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.ROLD: cateenum = Enum_GXW3UnitCategory.DataShift; break;
                    case Enum_ILadUnitType.RCLD: cateenum = Enum_GXW3UnitCategory.DataShift; break;

                    case Enum_ILadUnitType.BSET: cateenum = Enum_GXW3UnitCategory.BitProcess; break;
                    case Enum_ILadUnitType.BRST: cateenum = Enum_GXW3UnitCategory.BitProcess; break;
                    case Enum_ILadUnitType.TEST: cateenum = Enum_GXW3UnitCategory.BitProcess; break;
                    case Enum_ILadUnitType.DTEST: cateenum = Enum_GXW3UnitCategory.BitProcess; break;

                    case Enum_ILadUnitType.WTOD: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.DTOW: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.DTOF: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.INT2WORD: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.WORD2INT: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.FLT2DINT: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.DINT2DWORD: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.WTOF: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.FTOW: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.INT2DWORD: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.DWORD2INT: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.DINT2WORD: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.WORD2DINT: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.NEG: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.NEGD: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.BCDD: cateenum = Enum_GXW3UnitCategory.DataConversion; break;
                    case Enum_ILadUnitType.BIND: cateenum = Enum_GXW3UnitCategory.DataConversion; break;

                    case Enum_ILadUnitType.CJ_: cateenum = Enum_GXW3UnitCategory.ProgramBranch; break;
                    case Enum_ILadUnitType.CALL: cateenum = Enum_GXW3UnitCategory.ProgramBranch; break;

                    case Enum_ILadUnitType.RET: cateenum = Enum_GXW3UnitCategory.ProgramExecuteControl; break;
                    case Enum_ILadUnitType.JMP: cateenum = Enum_GXW3UnitCategory.ProgramExecuteControl; break;
                    case Enum_ILadUnitType.程序读取_运行选择迁移间隔_43: cateenum = Enum_GXW3UnitCategory.ProgramExecuteControl; break;
                    case Enum_ILadUnitType.LBL: cateenum = Enum_GXW3UnitCategory.ProgramExecuteControl; break;
                    case Enum_ILadUnitType.程序读取_停止条件: cateenum = Enum_GXW3UnitCategory.ProgramExecuteControl; break;

                    case Enum_ILadUnitType.定时器_接点: cateenum = Enum_GXW3UnitCategory.Cycle; break;
                    case Enum_ILadUnitType.STARTI: cateenum = Enum_GXW3UnitCategory.Cycle; break;
                    case Enum_ILadUnitType.OUTT: cateenum = Enum_GXW3UnitCategory.Cycle; break;
                    case Enum_ILadUnitType.OUTTH: cateenum = Enum_GXW3UnitCategory.Cycle; break;
                    case Enum_ILadUnitType.定时器_计时器线圈_一毫秒: cateenum = Enum_GXW3UnitCategory.Cycle; break;
                    case Enum_ILadUnitType.TONR: cateenum = Enum_GXW3UnitCategory.Cycle; break;
                    case Enum_ILadUnitType.定时器_高速累计计时器: cateenum = Enum_GXW3UnitCategory.Cycle; break;
                    case Enum_ILadUnitType.OUTC: cateenum = Enum_GXW3UnitCategory.Cycle; break;

                    case Enum_ILadUnitType.SER: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.SERD: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.SUM: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.SUMD: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.DECO: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.ENCO: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.SEG: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.DIS: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.UNI: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.NDIS: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.NUNI: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.WTOB: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.BTOW: cateenum = Enum_GXW3UnitCategory.DataProcess; break;
                    case Enum_ILadUnitType.MAXD: cateenum = Enum_GXW3UnitCategory.DataProcess; break;

                    case Enum_ILadUnitType.MC: cateenum = Enum_GXW3UnitCategory.Structure; break;
                    case Enum_ILadUnitType.MCR: cateenum = Enum_GXW3UnitCategory.Structure; break;
                    case Enum_ILadUnitType.FOR: cateenum = Enum_GXW3UnitCategory.Structure; break;
                    case Enum_ILadUnitType.NEXT: cateenum = Enum_GXW3UnitCategory.Structure; break;
                    case Enum_ILadUnitType.BREAK: cateenum = Enum_GXW3UnitCategory.Structure; break;
                    case Enum_ILadUnitType.FEND: cateenum = Enum_GXW3UnitCategory.Structure; break;
                    case Enum_ILadUnitType.结构体传送: cateenum = Enum_GXW3UnitCategory.Structure; break;

                    case Enum_ILadUnitType.SORT: cateenum = Enum_GXW3UnitCategory.DataListOperation; break;
                    case Enum_ILadUnitType.SORT2: cateenum = Enum_GXW3UnitCategory.DataListOperation; break;
                    case Enum_ILadUnitType.SRCH: cateenum = Enum_GXW3UnitCategory.DataListOperation; break;
                    case Enum_ILadUnitType.SFWR: cateenum = Enum_GXW3UnitCategory.DataListOperation; break;
                    case Enum_ILadUnitType.SFRD: cateenum = Enum_GXW3UnitCategory.DataListOperation; break;
                    case Enum_ILadUnitType.数据列操作_先进先出写入: cateenum = Enum_GXW3UnitCategory.DataListOperation; break;

                    case Enum_ILadUnitType.字符串操作_读入行_273: cateenum = Enum_GXW3UnitCategory.StringOperation; break;
                    case Enum_ILadUnitType.字符串操作_读入行: cateenum = Enum_GXW3UnitCategory.StringOperation; break;
                    case Enum_ILadUnitType.字符串操作_写出行: cateenum = Enum_GXW3UnitCategory.StringOperation; break;
                    case Enum_ILadUnitType.STR: cateenum = Enum_GXW3UnitCategory.StringOperation; break;
                    case Enum_ILadUnitType.VAL: cateenum = Enum_GXW3UnitCategory.StringOperation; break;
                    case Enum_ILadUnitType.FLTtoSTR: cateenum = Enum_GXW3UnitCategory.StringOperation; break;
                    case Enum_ILadUnitType.STRtoFLT: cateenum = Enum_GXW3UnitCategory.StringOperation; break;
                    case Enum_ILadUnitType.STRADD: cateenum = Enum_GXW3UnitCategory.StringOperation; break;
                    case Enum_ILadUnitType.STRLEN: cateenum = Enum_GXW3UnitCategory.StringOperation; break;

                    case Enum_ILadUnitType.LIMIT: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.LIMITD: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.BAND: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.BANDD: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.ZONE: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.ZONED: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.SCL: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.SCLD: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.SCL2: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.SCL2D: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.LIMITF: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.BANDF: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.ZONEF: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.RSET: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.QDRSET: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.EDLIMIT: cateenum = Enum_GXW3UnitCategory.DataControl; break;
                    case Enum_ILadUnitType.EDZONE: cateenum = Enum_GXW3UnitCategory.DataControl; break;

                    case Enum_ILadUnitType.TCMP: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.日期和时间_运行时间比较: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.HOUR: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.日期和时间_天数计算: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.日期和时间_写入时间差数据: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.日期和时间_日历数据变换: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.日期和时间_日历数据比较_265: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.日期和时间_日历数据比较: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.日期和时间_日历数据计算: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;
                    case Enum_ILadUnitType.日期和时间_日历数据减算: cateenum = Enum_GXW3UnitCategory.DateAndTime; break;

                    case Enum_ILadUnitType.PID: cateenum = Enum_GXW3UnitCategory.PID; break;
                    case Enum_ILadUnitType.EPID: cateenum = Enum_GXW3UnitCategory.PID; break;

                    case Enum_ILadUnitType.PLS: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.PLF: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.ALT: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.DELTA: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.DDELTA: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.PLSY_: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.DPLSY: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.PWM_: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.DPWM: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.SPD: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.DSPD: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                    case Enum_ILadUnitType.PLSR_: cateenum = Enum_GXW3UnitCategory.Pulses; break;
                }

                // The primary format is initialised before its display name is changed. For the
                // variant formats below, Logic and NewName are set first and InitializeInputors is
                // called afterwards.
                GXW3UnitFormat form = new GXW3UnitFormat(type);
                form.InitializeInputors();
                units.Add(form);

                // Renames primary formats. Comparison contacts become operator symbols, for
                // example LDDGE becomes "D>=". Conversion, logic, move and arithmetic types get
                // the names listed, for example MVBLK becomes "BMOV" and DBDIV becomes "DB/".
                switch (type.E)
                {
                    default: break;

                    case Enum_ILadUnitType.LDWEQ: form.NewName = "="; break;
                    case Enum_ILadUnitType.LDWNE: form.NewName = "<>"; break;
                    case Enum_ILadUnitType.LDWGE: form.NewName = ">="; break;
                    case Enum_ILadUnitType.LDWLE: form.NewName = "<="; break;
                    case Enum_ILadUnitType.LDWG: form.NewName = ">"; break;
                    case Enum_ILadUnitType.LDWL: form.NewName = "<"; break;
                    case Enum_ILadUnitType.LDDEQ: form.NewName = "D="; break;
                    case Enum_ILadUnitType.LDDNE: form.NewName = "D<>"; break;
                    case Enum_ILadUnitType.LDDGE: form.NewName = "D>="; break;
                    case Enum_ILadUnitType.LDDLE: form.NewName = "D<="; break;
                    case Enum_ILadUnitType.LDDG: form.NewName = "D>"; break;
                    case Enum_ILadUnitType.LDDL: form.NewName = "D<"; break;
                    case Enum_ILadUnitType.LDFEQ: form.NewName = "E="; break;
                    case Enum_ILadUnitType.LDFNE: form.NewName = "E<>"; break;
                    case Enum_ILadUnitType.LDFGE: form.NewName = "E>="; break;
                    case Enum_ILadUnitType.LDFLE: form.NewName = "E<="; break;
                    case Enum_ILadUnitType.LDFG: form.NewName = "E>"; break;
                    case Enum_ILadUnitType.LDFL: form.NewName = "E<"; break;

                    case Enum_ILadUnitType.WTOD: form.NewName = "INT2DINT"; break;
                    case Enum_ILadUnitType.DTOW: form.NewName = "DINT2INT"; break;
                    case Enum_ILadUnitType.DTOF: form.NewName = "DINT2FLT"; break;
                    case Enum_ILadUnitType.WTOF: form.NewName = "INT2FLT"; break;
                    case Enum_ILadUnitType.FTOW: form.NewName = "FLT2INT"; break;
                    case Enum_ILadUnitType.FLT2DINT: form.NewName = "FLT2DINT"; break;
                    case Enum_ILadUnitType.BIND: form.NewName = "DBIN"; break;
                    case Enum_ILadUnitType.BCDD: form.NewName = "DBCD"; break;
                    case Enum_ILadUnitType.CML: form.NewName = "CML"; break;
                    case Enum_ILadUnitType.DCML: form.NewName = "DCML"; break;
                    case Enum_ILadUnitType.ANDW: form.NewName = "WAND"; break;
                    case Enum_ILadUnitType.ANDD: form.NewName = "DAND"; break;
                    case Enum_ILadUnitType.ORW: form.NewName = "WOR"; break;
                    case Enum_ILadUnitType.ORD: form.NewName = "DOR"; break;
                    case Enum_ILadUnitType.XORW: form.NewName = "WXOR"; break;
                    case Enum_ILadUnitType.XORD: form.NewName = "DXOR"; break;
                    case Enum_ILadUnitType.XNRW: form.NewName = "WXNR"; break;
                    case Enum_ILadUnitType.XNRD: form.NewName = "DXNR"; break;
                    case Enum_ILadUnitType.MOVD: form.NewName = "DMOV"; break;
                    case Enum_ILadUnitType.MOVF: form.NewName = "EMOV"; break;
                    case Enum_ILadUnitType.FMOVD: form.NewName = "DFMOV"; break;
                    case Enum_ILadUnitType.SWAPD: form.NewName = "DSWAP"; break;
                    case Enum_ILadUnitType.PRUND: form.NewName = "DPRUN"; break;
                    case Enum_ILadUnitType.XCHD: form.NewName = "DXCH"; break;
                    case Enum_ILadUnitType.XCHF: form.NewName = "EXCH"; break;
                    case Enum_ILadUnitType.MVBLK: form.NewName = "BMOV"; break;

                    case Enum_ILadUnitType.ADDD: form.NewName = "D+"; break;
                    case Enum_ILadUnitType.SUBD: form.NewName = "D-"; break;
                    case Enum_ILadUnitType.MULD: form.NewName = "D*"; break;
                    case Enum_ILadUnitType.DIVD: form.NewName = "D/"; break;
                    case Enum_ILadUnitType.INCD: form.NewName = "DINC"; break;
                    case Enum_ILadUnitType.DECD: form.NewName = "DDEC"; break;
                    case Enum_ILadUnitType.ADDF: form.NewName = "E+"; break;
                    case Enum_ILadUnitType.SUBF: form.NewName = "E-"; break;
                    case Enum_ILadUnitType.MULF: form.NewName = "E*"; break;
                    case Enum_ILadUnitType.DIVF: form.NewName = "E/"; break;
                    case Enum_ILadUnitType.BADD: form.NewName = "B+"; break;
                    case Enum_ILadUnitType.BSUB: form.NewName = "B-"; break;
                    case Enum_ILadUnitType.BMUL: form.NewName = "B*"; break;
                    case Enum_ILadUnitType.BDIV: form.NewName = "B/"; break;
                    case Enum_ILadUnitType.DBADD: form.NewName = "DB+"; break;
                    case Enum_ILadUnitType.DBSUB: form.NewName = "DB-"; break;
                    case Enum_ILadUnitType.DBMUL: form.NewName = "DB*"; break;
                    case Enum_ILadUnitType.DBDIV: form.NewName = "DB/"; break;
                }

                // Registers the primary format only after the rename switch has run. A name
                // already present from an earlier type is not overwritten.
                if (UnitOfNames.ContainsKey(form.Name) == false) UnitOfNames.Add(form.Name, form);
                if (UnitOfOlds.ContainsKey(type.E) == false) UnitOfOlds.Add(type.E, form);


                // Arithmetic types get a second format whose name is the operator text, for
                // example ADD also gets a format named "+". For ADDD the alias "D+" is the same
                // text the primary format was renamed to, so the ContainsKey check decides which
                // format that name resolves to.
                switch (type.E)
                {
                    case Enum_ILadUnitType.ADD: mathline = "+"; break;
                    case Enum_ILadUnitType.SUB: mathline = "-"; break;
                    case Enum_ILadUnitType.MULW: mathline = "*"; break;
                    case Enum_ILadUnitType.DIVW: mathline = "/"; break;
                    case Enum_ILadUnitType.ADDD: mathline = "D+"; break;
                    case Enum_ILadUnitType.SUBD: mathline = "D-"; break;
                    case Enum_ILadUnitType.MULD: mathline = "D*"; break;
                    case Enum_ILadUnitType.DIVD: mathline = "D/"; break;
                    case Enum_ILadUnitType.ADDF: mathline = "E+"; break;
                    case Enum_ILadUnitType.SUBF: mathline = "E-"; break;
                    case Enum_ILadUnitType.MULF: mathline = "E*"; break;
                    case Enum_ILadUnitType.DIVF: mathline = "E/"; break;
                }
                // Only types matched by the switch above get an alias. The alias is still added to
                // units, so it appears in UnitList and in the tree even when its name was already
                // taken in UnitOfNames.
                if (string.IsNullOrEmpty(mathline) == false)
                {
                    GXW3UnitFormat mathform = new GXW3UnitFormat(type);
                    mathform.NewName = mathline;
                    mathform.InitializeInputors();
                    units.Add(mathform);
                    if (UnitOfNames.ContainsKey(mathline) == false) UnitOfNames.Add(mathline, mathform);
                }


                // Each contact type gets AND and OR companions that share its origin type. For
                // example LDPI produces "ANDPI" and "ORPI". Only the Logic value and the name
                // differ from the primary format.
                switch (type.E)
                {
                    case Enum_ILadUnitType.LD:
                        andline = "AND";
                        orline = "OR";
                        break;

                    case Enum_ILadUnitType.LDI:
                        andline = "ANDI";
                        orline = "ORI";
                        break;

                    case Enum_ILadUnitType.LDIM:
                        andline = "ANDIM";
                        orline = "ORIM";
                        break;

                    case Enum_ILadUnitType.LDIIM:
                        andline = "ANDIIM";
                        orline = "ORIIM";
                        break;

                    case Enum_ILadUnitType.LDP:
                        andline = "ANDP";
                        orline = "ORP";
                        break;

                    case Enum_ILadUnitType.LDF:
                        andline = "ANDF";
                        orline = "ORF";
                        break;

                    case Enum_ILadUnitType.LDPI:
                        andline = "ANDPI";
                        orline = "ORPI";
                        break;

                    case Enum_ILadUnitType.LDFI:
                        andline = "ANDFI";
                        orline = "ORFI";
                        break;
                }
                // The AND variant is a separate format object with Logic set to And, so parsing
                // "ANDP" gives back the LDP type with And logic.
                if (string.IsNullOrEmpty(andline) == false)
                {
                    GXW3UnitFormat andform = new GXW3UnitFormat(type);
                    andform.Logic = Enum_GXW3UnitLogic.And;
                    andform.NewName = andline;
                    andform.InitializeInputors();
                    units.Add(andform);
                    if (UnitOfNames.ContainsKey(andline) == false) UnitOfNames.Add(andline, andform);
                }
                // Same as the AND branch, with Logic set to Or.
                if (string.IsNullOrEmpty(orline) == false)
                {
                    GXW3UnitFormat orform = new GXW3UnitFormat(type);
                    orform.Logic = Enum_GXW3UnitLogic.Or;
                    orform.NewName = orline;
                    orform.InitializeInputors();
                    units.Add(orform);
                    if (UnitOfNames.ContainsKey(orline) == false) UnitOfNames.Add(orline, orform);
                }




                // If no category node matches, the null-conditional calls skip the tree, but the
                // formats are still added to UnitList.
                GXW3UnitCategory unitcategory = UnitTreeList.Items.FirstOrDefault((_cate) => _cate.E == cateenum);
                // Every format goes into the flat list. Only formats whose origin type is in use
                // are also put under the category node.
                foreach (GXW3UnitFormat unit in units)
                {
                    UnitList.Add(unit);
                    if (unit.OriginType.IsUsed == false)
                        continue;
                    unitcategory?.Items?.Add(unit);
                }
            }


            // Sorts the flat list by name using string.Compare. The tree keeps insertion order, so
            // the list and the tree list formats in different orders.
            UnitList.Sort((item0, item1) => string.Compare(item0.Name, item1.Name));


            // Iterates over a ToArray copy, because removing from UnitTreeList.Items while
            // enumerating it directly would throw.
            foreach (GXW3UnitCategory cate in UnitTreeList.Items.ToArray())
                if (cate.Items.Count() == 0)
                    UnitTreeList.Items.Remove(cate);
        }



        // 构造函数
        public GXW3LadCore(ILad _lad)
        {
            // The lad is fixed for the life of this object. There is no setter, and every command
            // is sent to it.
            lad = _lad;
            // Width is CapacityWidth plus 2, so this gives 14 grid columns. Column 0 is the
            // pointer column, column 1 is the step column, and columns from 2 on are unit columns,
            // matching GetActualLeft and GetActualWidth.
            capacitywidth = 12;
            // Before the first Update, Height is 1, but endline is still null, so GetItem on that
            // only row returns null.
            height = 1;
            nets = new List<GXW3LadNet>();
            oldnetindics = new List<int>();
            endline = null;
            cachenetindex = 0;
            cacherowcount = 0;
            cacheheight = 0;
            selectedrange = new IntRect(0, 0, 0, 0);
            selectedrect = new IntRect(0, 0, 0, 0);
            // (-1, -1) means nothing is selected. GetItem returns null for negative coordinates,
            // so no item is marked.
            selectedpoint = new IntPoint(-1, -1);
            selectedunitrange = new IntRect(0, 0, 0, 0);
        }


        // 梯形图
        private ILad lad = null;
        public ILad Lad { get { return lad; } }

        // 界面
        private GXW3LadView view = null;
        /// <summary>
        /// Setting the view only raises PropertyChanged. Execute uses view through null-conditional
        /// calls, so commands that open boxes do nothing while it is null.
        /// </summary>
        public GXW3LadView View { get { return view; } set { _SetView(value); } }

        // 访问模式
        private GXW3LadAccessMode accessmode;
        /// <summary>
        /// Read by CanSyncExecute. Only the Write and MonitorWrite modes allow editing commands.
        /// </summary>
        public GXW3LadAccessMode AccessMode { get { return accessmode; } set { _SetAccessMode(value); } }

        // 上次视口
        private IntRect lastviewport;
        public IntRect LastViewport { get { return lastviewport; } set { _SetLastViewport(value); } }

        // 容量宽度
        private int capacitywidth;
        /// <summary>
        /// Changing this does not rebuild anything. Width follows it at once, and Normalize uses
        /// the backing field to choose the columns that outputs are aligned to.
        /// </summary>
        public int CapacityWidth { get { return capacitywidth; } set { _SetCapacityWidth(value); } }

        // 宽度
        public int Width { get { return CapacityWidth + 2; } }

        // 高度
        private int height;
        /// <summary>
        /// The number of displayed rows across all shown nets, plus one for the end row. Only
        /// Update changes it.
        /// </summary>
        public int Height { get { return height; } }

        // 网络列表
        private List<GXW3LadNet> nets;
        /// <summary>
        /// Holds only the nets that Update displays. A net whose GetPointer returns text is
        /// skipped, and its pointer is passed on to the following net.
        /// </summary>
        public IList<GXW3LadNet> Nets { get { return nets; } }

        // 旧网络索引
        private List<int> oldnetindics;
        /// <summary>
        /// One entry per lad net, in lad order. Each entry is nets.Count at the moment that net was
        /// reached. For a pointer net, which is not shown, this is the index the next displayed net
        /// will get.
        /// </summary>
        public IList<int> OldNetIndics { get { return oldnetindics; } }

        // 终结行
        private GXW3LadRow endline;
        /// <summary>
        /// Created at the end of Update from the last displayed net and the last lad net. GetItem
        /// returns it for the bottom grid row.
        /// </summary>
        public GXW3LadRow Endline { get { return endline; } }

        // 选择点
        private IntPoint selectedpoint;
        /// <summary>
        /// Grid coordinates: X is the position in the row's item list and Y is the displayed row
        /// across all nets. This is not the net-local X and Y stored on items.
        /// </summary>
        public IntPoint SelectedPoint { get { return selectedpoint; } set { _SetSelectedPoint(value); } }

        // 选择矩形
        private IntRect selectedrect;
        /// <summary>
        /// An inclusive rectangle. The setter clears the marks on the old rectangle before marking
        /// the new one.
        /// </summary>
        public IntRect SelectedRect { get { return selectedrect; } set { _SetSelectedRect(value); } }

        // 选择范围
        private IntRect selectedrange;
        /// <summary>
        /// The union grown by SelectRangeAppend. SelectRelease clears the marks on every cell
        /// inside it, so the range has to cover everything that was marked.
        /// </summary>
        public IntRect SelectedRange { get { return selectedrange; } set { _SetSelectedRange(value); } }

        // Sfc 单位
        private ISfcUnit sfcunit;
        /// <summary>
        /// Passed on to append, append-pointer and line commands, so new content can be tied to
        /// this SFC unit.
        /// </summary>
        public ISfcUnit SfcUnit { get { return sfcunit; } set { _SetSfcUnit(value); } }


        // 选择单位
        private ILadUnit selectedunit;
        /// <summary>
        /// Has no setter. _SetSelectedPoint fills it through the out parameter of GetUnitRange.
        /// </summary>
        public ILadUnit SelectedUnit { get { return selectedunit; } }

        // 最后指针
        private string lastpointer;
        /// <summary>
        /// The pointer text picked up from a skipped pointer net during Update. It is reset after
        /// each displayed net, so it reaches only the next one.
        /// </summary>
        public string LastPointer { get { return lastpointer; } }


        // AI 生成中
        private bool isaigen = false;
        /// <summary>
        /// While this is true, NormalizeBeforeConversion returns at once and Normalize skips
        /// dropping empty nets and reordering nets by SFC unit.
        /// </summary>
        public bool IsAIGenerating { get { return isaigen; } set { _SetIsAIGenerating(value); } }

        // 选择的网络、单元与单位范围
        private GXW3LadNet selectednet;
        /// <summary>
        /// The grid item at SelectedPoint, or null. Most commands return early when it is null.
        /// </summary>
        private GXW3LadItem selecteditem;
        /// <summary>
        /// The horizontal span, on the selected row, of the unit under the point. All of its cells
        /// are marked as selected.
        /// </summary>
        private IntRect selectedunitrange;

        // 定位缓存
        private int cachenetindex;
        private int cacherowcount;
        private double cacheheight;





        // 私有：插入配置属性值

        private void _SetView(GXW3LadView value) { view = value; IvProp(nameof(View)); }
        private void _SetAccessMode(GXW3LadAccessMode value) { accessmode = value; IvProp(nameof(AccessMode)); }
        private void _SetLastViewport(IntRect value) { lastviewport = value; IvProp(nameof(LastViewport)); }
        private void _SetCapacityWidth(int value) { capacitywidth = value; IvProp(nameof(CapacityWidth)); }

        /// <summary>
        /// The old marks are cleared first, while selectednet and selecteditem still refer to the
        /// old selection. Column 1 of every row in the old net is unmarked, and the old item's row
        /// has SelectedPlot set back to -3.
        /// </summary>
        private void _SetSelectedPoint(IntPoint value)
        {
            if (selectednet != null)
                foreach (GXW3LadRow row in selectednet.Rows)
                    if (row.Count >= 2)
                        row[1].IsSelected = false;
            if (selecteditem != null && selecteditem.Row != null)
                selecteditem.Row.SelectedPlot = -3;

            selectedpoint = value;
            // GetItem moves the net cursor to the row of the point. selectednet is read from
            // cachenetindex right after, so it is the net holding the point. When the point is out
            // of range, GetItem returns before moving the cursor, and selectednet is whichever net
            // the cursor already pointed to.
            selecteditem = GetItem(selectedpoint.X, selectedpoint.Y);
            selectednet = cachenetindex >= 0 && cachenetindex < nets.Count() ? nets[cachenetindex] : null;
            // Finds every cell on the row that belongs to the same unit. For example, a box unit
            // spanning columns 2 to 5 gives X0 = 2 and X1 = 5 wherever inside it the point is.
            selectedunitrange = GetUnitRange(selectedpoint.X, selectedpoint.Y, out selectedunit);

            // The change event fires before the new marks are set below, so listeners see the new
            // point while the items are still being updated.
            IvProp(nameof(SelectedPoint));

            // Marks column 1 of every row of the selected net, so the whole net is highlighted in
            // its step column.
            if (selectednet != null)
                foreach (GXW3LadRow row in selectednet.Rows)
                    if (row.Count >= 2)
                        row[1].IsSelected = true;
            if (selecteditem != null)
            {
                selecteditem.IsSelected = true;

                // The row records which column in it is selected through the item's net-local X.
                if (selecteditem.Row != null)
                    selecteditem.Row.SelectedPlot = selecteditem.X;
            }
            for (int y = selectedunitrange.Y0; y <= selectedunitrange.Y1; y++)
                for (int x = selectedunitrange.X0; x <= selectedunitrange.X1; x++)
                {
                    GXW3LadItem item = GetItem(x, y);
                    if (item != null)
                        item.IsSelected = true;
                }
        }

        /// <summary>
        /// Unmarks the previous rectangle cell by cell. The bounds are inclusive of X1 and Y1,
        /// matching how callers build rectangles with width = x1 - x0 + 1.
        /// </summary>
        private void _SetSelectedRect(IntRect value)
        {
            for (int y = selectedrect.Y0; y <= selectedrect.Y1; y++)
                for (int x = selectedrect.X0; x <= selectedrect.X1; x++)
                {
                    GXW3LadItem item = GetItem(x, y);
                    if (item != null)
                        item.IsSelected = false;
                }

            selectedrect = value;

            IvProp(nameof(SelectedRect));

            for (int y = selectedrect.Y0; y <= selectedrect.Y1; y++)
                for (int x = selectedrect.X0; x <= selectedrect.X1; x++)
                {
                    GXW3LadItem item = GetItem(x, y);
                    if (item != null)
                        item.IsSelected = true;
                }
        }

        private void _SetSelectedRange(IntRect value) { selectedrange = value; IvProp(nameof(SelectedRange)); }
        private void _SetSfcUnit(ISfcUnit value) { sfcunit = value; IvProp(nameof(SfcUnit)); }
        private void _SetIsAIGenerating(bool value) { isaigen = value; IvProp(nameof(IsAIGenerating)); }


        // 方法：尝试获取定位

        public bool TryGetLocation(ILadNet net, int x, int y, out int nx, out int ny)
        {
            // Maps a lad net and a net-local cell (x, y) to grid coordinates. It finds the
            // displayed net through oldnetindics, adds the row counts of the displayed nets above
            // it, and searches that net's rows for the item whose X and Y match.
            int realnx = 0;
            int realny = 0;
            nx = ny = -1;

            if (net == null)
                return false;
            if (oldnetindics.Count() == 0)
                return false;

            // The first entry is recorded while nets is still empty, so after Update it is always
            // 0 and relateid equals net.ID.
            int firstnetid = oldnetindics.FirstOrDefault();
            int relateid = net.ID - firstnetid;

            if (relateid < 0)
                return false;
            if (relateid >= oldnetindics.Count())
                return false;
            // Covers lad nets that map past the last displayed net, such as a trailing pointer
            // net, so nets is never indexed out of range.
            if (oldnetindics[relateid] >= nets.Count())
                return false;

            // The row offset of the target net. For example, with displayed nets of 3 and 2 rows
            // and a target index of 2, realny is 5.
            for (int i = 0; i < oldnetindics[relateid]; i++)
            {
                if (i >= nets.Count())
                    break;
                realny += nets[i].Rows.Count();
            }

            GXW3LadNet logicnet = nets[oldnetindics[relateid]];
            for (int rowindex = 0; rowindex < logicnet.Rows.Count(); rowindex++)
            {
                GXW3LadRow row = logicnet.Rows[rowindex];
                // The line-comment row above the net repeats line 0's positions; it holds no unit.
                if (row is GXW3LadLineCommentRow)
                    continue;
                // The grid column is the item's position in its row list, not its X. realnx stays
                // 0, so nx is just rowselect.
                for (int rowselect = 0; rowselect < row.Count; rowselect++)
                {
                    GXW3LadItem unit = row[rowselect];
                    if (unit.X == x && unit.Y == y)
                    {
                        nx = realnx + rowselect;
                        ny = realny + rowindex;
                        return true;
                    }
                }
            }
            return false;
        }

        // 方法：选择解除
        public void SelectRelease()
        {
            // Unmarks every cell in the accumulated range first. The setters below only clear
            // their own old rectangle, point and net, which can be smaller than the range.
            for (int y = selectedrange.Y0; y <= selectedrange.Y1; y++)
                for (int x = selectedrange.X0; x <= selectedrange.X1; x++)
                {
                    GXW3LadItem item = GetItem(x, y);
                    if (item != null)
                        item.IsSelected = false;
                }

            SelectedRange = new IntRect(0, 0, 0, 0);
            SelectedRect = new IntRect(0, 0, 0, 0);
            // The point is set last, so the unit range is recomputed for (-1, -1). GetUnitRange
            // then returns the single cell (-1, -1, 1, 1).
            SelectedPoint = new IntPoint(-1, -1);
        }

        // 方法：选择移动
        public void SelectMove(int x, int y)
        {
            // Clears everything, then starts a one-cell selection. The point must be set before
            // SelectRangeAppend, because setting it computes selectedunitrange, which lets the
            // range grow to cover the whole unit under the point.
            SelectRelease();
            SelectedPoint = new IntPoint(x, y);
            SelectedRect = new IntRect(x, y, 1, 1);
            SelectedRange = new IntRect(x, y, 1, 1);
            SelectRangeAppend();
        }

        // 方法：选择移位
        public void SelectShift(int x, int y)
        {
            // Extends the selection from an anchor to (x, y). Repeating the same point does
            // nothing.
            if (SelectedPoint.X == x && SelectedPoint.Y == y)
                return;

            // Unmarks the unit span around the current point before the point moves. The rectangle
            // setter below handles the rectangle's own cells.
            for (int cy = selectedunitrange.Y0; cy <= selectedunitrange.Y1; cy++)
                for (int cx = selectedunitrange.X0; cx <= selectedunitrange.X1; cx++)
                {
                    GXW3LadItem item = GetItem(cx, cy);
                    if (item != null)
                        item.IsSelected = false;
                }

            // When the current point is a corner of the rectangle, the anchor is the opposite
            // corner. For example, rect (2,3)-(5,6) with the point at (5,6) gives anchor (2,3),
            // and shifting to (7,4) gives rect (2,3)-(7,4). Otherwise the current point is the
            // anchor.
            if ((SelectedPoint.X == SelectedRect.X0 || SelectedPoint.X == SelectedRect.X1) && (SelectedPoint.Y == SelectedRect.Y0 || SelectedPoint.Y == SelectedRect.Y1))
            {
                int ox = SelectedPoint.X == SelectedRect.X0 ? SelectedRect.X1 : SelectedRect.X0;
                int oy = SelectedPoint.Y == SelectedRect.Y0 ? SelectedRect.Y1 : SelectedRect.Y0;

                int cx0 = Math.Min(ox, x);
                int cy0 = Math.Min(oy, y);
                int cx1 = Math.Max(ox, x);
                int cy1 = Math.Max(oy, y);
                SelectedPoint = new IntPoint(x, y);
                SelectedRect = new IntRect(cx0, cy0, cx1 - cx0 + 1, cy1 - cy0 + 1);
            }
            else
            {
                int ox = SelectedPoint.X;
                int oy = SelectedPoint.Y;

                int cx0 = Math.Min(ox, x);
                int cy0 = Math.Min(oy, y);
                int cx1 = Math.Max(ox, x);
                int cy1 = Math.Max(oy, y);
                SelectedPoint = new IntPoint(x, y);
                SelectedRect = new IntRect(cx0, cy0, cx1 - cx0 + 1, cy1 - cy0 + 1);
            }

            // The range only grows here. Cells that leave the rectangle stay inside the range
            // until SelectRelease.
            SelectRangeAppend();
        }


        // 方法：选择控制
        public void SelectCtrl(int x, int y)
        {
            // Writes the rectangle field directly instead of using SelectedRect. Cells marked by
            // the previous rectangle keep their marks and no rectangle change is raised, so the
            // new cell adds to what is already selected.
            SelectedPoint = new IntPoint(x, y);
            selectedrect = new IntRect(x, y, 1, 1);
            SelectRangeAppend();
        }


        // 方法：选择原点
        public void SelectOrigin(ILadNet net, int x, int y)
        {
            int nx = 0;
            int ny = 0;
            // Does nothing when the net or cell cannot be mapped to the grid, for example a lad
            // net that is not displayed or a cell with no item.
            if (TryGetLocation(net, x, y, out nx, out ny) == false)
                return;

            SelectMove(nx, ny);
        }


        // 方法：选择移动
        public void SelectMove(Enum_GXW3LadDirection dir)
        {
            int x = 0;
            int y = 0;
            // All three direction overloads share SelectCanMove, so moving past an edge leaves the
            // selection untouched instead of clamping it.
            if (SelectCanMove(dir, out x, out y) == false)
                return;

            SelectMove(x, y);
        }

        // 方法：选择控制
        public void SelectCtrl(Enum_GXW3LadDirection dir)
        {
            int x = 0;
            int y = 0;
            if (SelectCanMove(dir, out x, out y) == false)
                return;

            SelectCtrl(x, y);
        }

        // 方法：选择移位
        public void SelectShift(Enum_GXW3LadDirection dir)
        {
            int x = 0;
            int y = 0;
            if (SelectCanMove(dir, out x, out y) == false)
                return;

            SelectShift(x, y);
        }

        // 方法：选择可以移动
        public bool SelectCanMove(Enum_GXW3LadDirection dir, out int x, out int y)
        {
            // Starts from the current point, so with no selection at (-1, -1), Up and Left fail
            // and Right moves to column 0.
            x = SelectedPoint.X;
            y = SelectedPoint.Y;

            switch (dir)
            {
                case Enum_GXW3LadDirection.Left: if (x <= 0) return false; x--; return true;
                // The bound is the grid width. With the default width of 14, a point at x = 13
                // cannot move right.
                case Enum_GXW3LadDirection.Right: if (x + 1 >= Width) return false; x++; return true;
                case Enum_GXW3LadDirection.Up: if (y <= 0) return false; y--; return true;
                // Height includes the end row, so the selection can move down onto it.
                case Enum_GXW3LadDirection.Down: if (y + 1 >= Height) return false; y++; return true;
            }
            return false;
        }

        // 方法：选择范围添加
        protected void SelectRangeAppend()
        {
            // The new range is the bounding box of the point, the rectangle, the unit span and the
            // old range. It never shrinks here.
            int x0 = Math.Min(Math.Min(Math.Min(SelectedPoint.X, SelectedRect.X0), selectedunitrange.X0), SelectedRange.X0);
            int y0 = Math.Min(Math.Min(Math.Min(SelectedPoint.Y, SelectedRect.Y0), selectedunitrange.Y0), SelectedRange.Y0);
            int x1 = Math.Max(Math.Max(Math.Max(SelectedPoint.X, SelectedRect.X1), selectedunitrange.X1), SelectedRange.X1);
            int y1 = Math.Max(Math.Max(Math.Max(SelectedPoint.Y, SelectedRect.Y1), selectedunitrange.Y1), SelectedRange.Y1);

            SelectedRange = new IntRect(x0, y0, x1 - x0 + 1, y1 - y0 + 1);
        }


        // 方法：选择段移动
        public void SelectMoveParagraph(Enum_GXW3LadDirection dir)
        {
            // Jumps to the first row of the displayed net before or after the selected item's net,
            // at column 1 (the step column).
            if (selecteditem == null)
                return;

            // Uses the item's own lad net rather than selectednet. The lookup goes through
            // oldnetindics, like TryGetLocation.
            ILadNet net = selecteditem.Net;
            int logicnetindex = -1;

            if (net == null)
                return;
            if (oldnetindics.Count() == 0)
                return;

            // oldnetindics maps the lad net to its displayed net; the target is the displayed
            // net before or after it.
            int firstnetid = oldnetindics.FirstOrDefault();
            if (net.ID - firstnetid < 0 || net.ID - firstnetid >= oldnetindics.Count())
                return;
            // A direction other than Up or Down leaves the index at -1, so the method returns
            // below.
            if (dir == Enum_GXW3LadDirection.Up)
                logicnetindex = oldnetindics[net.ID - firstnetid] - 1;
            else if (dir == Enum_GXW3LadDirection.Down)
                logicnetindex = oldnetindics[net.ID - firstnetid] + 1;

            if (logicnetindex < 0)
                return;
            if (logicnetindex >= nets.Count())
                return;
            if (nets[logicnetindex] == null)
                return;

            int x = 1;
            int y = 0;
            // The target row is the sum of row counts of the displayed nets before the target.
            // Moving to the first net gives y = 0.
            for (int i = 0; i < logicnetindex; i++)
                y += nets[i].Rows.Count();

            SelectMove(x, y);
        }

        // 方法：获取选择的文本
        public string GetSelectedText()
        {
            if (selecteditem == null)
                return string.Empty;
            return selecteditem.Text;
        }


        // 方法：能够执行
        public bool CanExecute(IMCommand cmd)
        {
            // Without a lad, every command is refused, including the ones later in the method that
            // always return true.
            if (lad == null)
                return false;

            switch (cmd?.E)
            {
                default: break;

                case Enum_MUICommand.Cut:
                case Enum_MUICommand.Copy:
                case Enum_MUICommand.Paste:
                case Enum_MUICommand.InsertNetwork:
                case Enum_MUICommand.InsertNetworkBefore:
                case Enum_MUICommand.InsertNetworkAfter:
                case Enum_MUICommand.InsertNetworkEnd:
                case Enum_MUICommand.InsertRow:
                case Enum_MUICommand.InsertRowBefore:
                case Enum_MUICommand.InsertRowAfter:
                case Enum_MUICommand.InsertRowEnd:
                case Enum_MUICommand.InsertColumn:
                case Enum_MUICommand.InsertColumnBefore:
                case Enum_MUICommand.InsertColumnAfter:
                case Enum_MUICommand.InsertHLine:
                case Enum_MUICommand.InsertVLine:
                case Enum_MUICommand.InsertLD:
                case Enum_MUICommand.InsertLDI:
                case Enum_MUICommand.InsertLDIM:
                case Enum_MUICommand.InsertLDIIM:
                case Enum_MUICommand.InsertLDP:
                case Enum_MUICommand.InsertLDF:
                case Enum_MUICommand.InsertMEP:
                case Enum_MUICommand.InsertMEF:
                case Enum_MUICommand.InsertINV:
                case Enum_MUICommand.InsertOUT:
                case Enum_MUICommand.InsertOUTIM:
                case Enum_MUICommand.Remove:
                case Enum_MUICommand.VehicleLadOper_MarkRemove:
                case Enum_MUICommand.RowDelete:
                case Enum_MUICommand.ColDelete:
                case Enum_MUICommand.UnitDelete:
                case Enum_MUICommand.VehicleLadOper_MarkRemoveLine:
                case Enum_MUICommand.UnitCut:
                case Enum_MUICommand.UnitCopy:
                case Enum_MUICommand.VehicleLadOper_BoxCover:
                case Enum_MUICommand.VehicleLadOper_CopyCover:
                case Enum_MUICommand.LineLeft:
                case Enum_MUICommand.LineRight:
                case Enum_MUICommand.RowInsertBefore5:
                case Enum_MUICommand.RowInsertAfter5:
                case Enum_MUICommand.RowInsertEnd5:
                case Enum_MUICommand.RemoveRow:
                case Enum_MUICommand.RemoveColumn:
                case Enum_MUICommand.VehicleLadOper_IntoBoxString:
                case Enum_MUICommand.VehicleLadOper_IntoBoxData:
                case Enum_MUICommand.VehicleLadOper_GXW3RenewPointer:
                case Enum_MUICommand.GXW3_PasteMore:
                case Enum_MUICommand.GXW3_PasteInsert:
                case Enum_MUICommand.GXW3_Inverse:
                case Enum_MUICommand.GXW3_PulseSetReset:
                case Enum_MUICommand.GXW3_LineComment:
                case Enum_MUICommand.GXW3_AI_Generation:
                    // Editing commands need this object in a write mode, the lad's own sync check,
                    // and a selected item.
                    if (CanSyncExecute() == false)
                        return false;
                    if (lad.CanSyncExecute() == false)
                        return false;
                    if (selecteditem == null)
                        return false;
                    return true;

                case Enum_MUICommand.LineUp:
                case Enum_MUICommand.LineDown:
                    if (CanSyncExecute() == false)
                        return false;
                    if (lad.CanSyncExecute() == false)
                        return false;
                    if (selecteditem == null)
                        return false;
                    // Line up and down are refused when the selection is a cell of a box unit
                    // other than its first cell (IndexOfUnit > 0).
                    if (selecteditem.Status == Enum_GXW3LadItemStatus.BoxItem && selecteditem.IndexOfUnit > 0) return false;
                    return true;

                case Enum_MUICommand.GXW3_GotoPreviousParagraph:
                case Enum_MUICommand.GXW3_GotoNextParagraph:
                case Enum_MUICommand.VehicleLadOper_CategoryRenewPointer:
                    // Navigation needs only a selection. It is allowed in read-only modes.
                    if (selecteditem == null)
                        return false;
                    return true;

                case Enum_MUICommand.VehicleLayOper_InsNextMemberAdd:
                case Enum_MUICommand.VehicleLayOper_NetInsNextAdd:
                case Enum_MUICommand.VehicleLayOper_ColInsInsAdd:
                case Enum_MUICommand.VehicleLayOper_ColInsNextAdd:
                case Enum_MUICommand.VehicleLayOper_NetInsNextAddLine:
                    return true;


                case Enum_MUICommand.UICtrl_ProcessSelectOpenLadURL:
                case Enum_MUICommand.UICtrl_ProcessSelectOpenPouURL:
                case Enum_MUICommand.UICtrl_ProcessSelectCloseProgram:
                case Enum_MUICommand.VehicleLadOper_Reserved0:
                case Enum_MUICommand.VehicleLadOper_Reserved1:
                case Enum_MUICommand.VehicleLadOper_Reserved2:
                case Enum_MUICommand.UICtrl_上下文绑定打开:
                case Enum_MUICommand.UICtrl_上下文绑定关闭:
                case Enum_MUICommand.UICtrl_上下文绑定刷新: return false;
                case Enum_MUICommand.UICtrl_上下文绑定复制查找离开的查找: return true;
            }


            // Commands not listed, including a null command through cmd?.E, are passed to the lad,
            // but only while this object is in a write mode.
            return CanSyncExecute() && lad.CanExecute(cmd);
        }


        // 方法：执行
        public void Execute(IMCommand cmd)
        {
            // Commands handled here return at once. Anything else, including a null command, falls
            // through to lad.Execute. CanExecute is not rechecked here.
            if (lad == null)
                return;

            switch (cmd?.E)
            {
                default: break;

                // Handled as a no-op. It returns before reaching the lad, so the lad never
                // receives it from this path.
                case Enum_MUICommand.VehicleLadOper_MarkRemove: return;

                case Enum_MUICommand.Copy: CopySelection(); return;
                case Enum_MUICommand.UnitCopy: CopySelection(); return;
                case Enum_MUICommand.Cut: CutSelection(); return;
                case Enum_MUICommand.UnitCut: CutSelection(); return;
                case Enum_MUICommand.Paste: Paste(); return;
                case Enum_MUICommand.Remove: RemoveSelection(); return;
                case Enum_MUICommand.UnitDelete: RemoveSelection(); return;

                case Enum_MUICommand.LineLeft: Line(Enum_ILadDirect.Left); return;
                // Inserting a horizontal line is the same as drawing a line to the right, and
                // inserting a vertical line the same as drawing down.
                case Enum_MUICommand.InsertHLine: Line(Enum_ILadDirect.Right); return;
                case Enum_MUICommand.LineRight: Line(Enum_ILadDirect.Right); return;
                case Enum_MUICommand.LineUp: Line(Enum_ILadDirect.Up); return;
                case Enum_MUICommand.InsertVLine: Line(Enum_ILadDirect.Down); return;
                case Enum_MUICommand.LineDown: Line(Enum_ILadDirect.Down); return;

                case Enum_MUICommand.RowDelete: RemoveRow(); return;
                case Enum_MUICommand.RemoveRow: RemoveRow(); return;

                case Enum_MUICommand.InsertRow:
                // On the end row there is no net-local Y, so rows go at the end of the last lad
                // net (at its Height). Otherwise they go before the selected item's net-local row.
                case Enum_MUICommand.InsertRowBefore: if (selecteditem == null) return; if (selecteditem.Row is GXW3LadEndRow) InsertRow(lad[lad.Count - 1] as LadNet, lad[lad.Count - 1].Height, 1); else InsertRow(selecteditem.Y, 1); return;
                case Enum_MUICommand.InsertRowAfter: if (selecteditem == null) return; if (selecteditem.Row is GXW3LadEndRow) InsertRow(lad[lad.Count - 1] as LadNet, lad[lad.Count - 1].Height, 1); else InsertRow(selecteditem.Y + 1, 1); return;
                case Enum_MUICommand.InsertRowEnd: InsertRow(lad[lad.Count - 1] as LadNet, lad[lad.Count - 1].Height, 1); return;

                case Enum_MUICommand.RowInsertBefore5: if (selecteditem == null) return; if (selecteditem.Row is GXW3LadEndRow) InsertRow(lad[lad.Count - 1] as LadNet, lad[lad.Count - 1].Height, 5); else InsertRow(selecteditem.Y, 5); return;
                case Enum_MUICommand.RowInsertAfter5: if (selecteditem == null) return; if (selecteditem.Row is GXW3LadEndRow) InsertRow(lad[lad.Count - 1] as LadNet, lad[lad.Count - 1].Height, 5); else InsertRow(selecteditem.Y + 1, 5); return;
                case Enum_MUICommand.RowInsertEnd5: InsertRow(lad[lad.Count - 1] as LadNet, lad[lad.Count - 1].Height, 5); return;

                case Enum_MUICommand.InsertNetwork: InsertNetwork(1); return;
                // "Before" and plain insert both insert at the selected net. "After" passes the
                // lad net at the next ID, and "End" passes null.
                case Enum_MUICommand.InsertNetworkBefore: InsertNetwork(1); return;
                case Enum_MUICommand.InsertNetworkAfter: if (selectednet == null) return; InsertNetwork(lad[selectednet.Net.ID + 1] as LadNet, 1); return;
                case Enum_MUICommand.InsertNetworkEnd: InsertNetwork(null, 1); return;

                case Enum_MUICommand.ColDelete: RemoveColumn(); return;
                case Enum_MUICommand.RemoveColumn: RemoveColumn(); return;

                case Enum_MUICommand.InsertColumn: if (selecteditem == null) return; InsertColumn(selecteditem.X); return;
                case Enum_MUICommand.InsertColumnBefore: if (selecteditem == null) return; InsertColumn(selecteditem.X); return;
                case Enum_MUICommand.InsertColumnAfter: if (selecteditem == null) return; InsertColumn(selecteditem.X + 1); return;

                case Enum_MUICommand.GXW3_PasteInsert: PasteInsert(); return;

                case Enum_MUICommand.GXW3_PasteMore: PasteMore(); return;
                case Enum_MUICommand.GXW3_Inverse: Inverse(); return;
                case Enum_MUICommand.GXW3_PulseSetReset: PulseSetReset(); return;

                case Enum_MUICommand.GXW3_LineComment: InsertOrEditLineComment(false); return;
                case Enum_MUICommand.GXW3_AI_Generation: InsertOrEditLineComment(true); return;

                // After jumping to the next net, the view scrolls the new selection into sight, if
                // a view is attached.
                case Enum_MUICommand.GXW3_GotoPreviousParagraph: SelectMoveParagraph(Enum_GXW3LadDirection.Up); view?.SelectIntoView(); return;
                case Enum_MUICommand.GXW3_GotoNextParagraph: SelectMoveParagraph(Enum_GXW3LadDirection.Down); view?.SelectIntoView(); return;

                // Contact and coil inserts only open the view's line box, preset to the type.
                // Nothing changes until that box sends its input.
                case Enum_MUICommand.InsertLD: view?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LD)); return;
                case Enum_MUICommand.InsertLDI: view?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDI)); return;
                case Enum_MUICommand.InsertLDIM: view?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDIM)); return;
                case Enum_MUICommand.InsertLDIIM: view?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDIIM)); return;
                case Enum_MUICommand.InsertLDP: view?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDP)); return;
                case Enum_MUICommand.InsertLDF: view?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDF)); return;
                case Enum_MUICommand.InsertOUT: view?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.OUT)); return;
                case Enum_MUICommand.InsertOUTIM: view?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.OUTIM)); return;

                // These single-token units need no operand, so they go straight to SetUnit.
                case Enum_MUICommand.InsertINV: SetUnit(new string[] { "INV" }); return;
                case Enum_MUICommand.InsertMEP: SetUnit(new string[] { "MEP" }); return;
                case Enum_MUICommand.InsertMEF: SetUnit(new string[] { "MEF" }); return;
            }


            lad.Execute(cmd);
        }

        // 方法：能够同步执行
        public bool CanSyncExecute()
        {
            // A null AccessMode matches no case and is read-only.
            switch (AccessMode?.E)
            {
                case Enum_GXW3LadAccessMode.Write: return true;
                case Enum_GXW3LadAccessMode.MonitorWrite: return true;
            }
            return false;
        }




        // 设置单位
        public void SetUnit(string[] texts)
        {
            // Routes input by the kind of cell selected. Cells with the BorderBottom flag use the
            // append commands, which are not tied to selectednet. Otherwise X >= 0 is a unit cell
            // and X == -2 is the pointer cell. Other negative X values do nothing.
            if (selecteditem == null)
                return;

            if ((selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                if (selecteditem.X >= 0)
                    AppendUnit(selecteditem.X, texts);
                else if (selecteditem.X == -2)
                    AppendPointer(texts);
            }
            else
            {
                if (selectednet == null)
                    return;

                if (selecteditem.X >= 0)
                    SetUnit(selectednet.Net as LadNet, selecteditem.X, selecteditem.Y, texts, selecteditem.Unit as LadUnit);
                else if (selecteditem.X == -2)
                    SetPointer(selectednet.Net as LadNet, selecteditem.Y, texts);
            }
        }

        // 方法：或单位
        public void OrUnit(string[] texts)
        {
            // For BorderBottom cells, OR input becomes a plain append at the item's X. No pointer
            // check is made here.
            if (selecteditem == null)
                return;

            if ((selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                AppendUnit(selecteditem.X, texts);
            }
            else
            {
                if (selectednet == null)
                    return;

                OrUnit(selectednet.Net as LadNet, selecteditem.X, selecteditem.Y, texts);
            }
        }

        // 方法：设置指针
        public void SetPointer(LadNet net, int y, string[] texts)
        {
            // Accepts exactly one token, starting with 'p' or 'P' and followed by an integer, such
            // as "P12". "P" alone or "PX" is rejected. The parsed number is used only to validate;
            // the original text goes into the command.
            if (texts == null)
                return;
            if (texts.Length != 1)
                return;

            string text = texts[0];
            if (string.IsNullOrEmpty(text))
                return;
            if (text[0] != 'p' && text[0] != 'P')
                return;

            int index = 0;
            if (!int.TryParse(text.SafeSub(1), out index))
                return;


            GXW3LadCmdPointer cmdpointer = new GXW3LadCmdPointer(this, net, text);
            lad.CmdSync(cmdpointer);
        }

        // 方法：设置单位
        public void SetUnit(LadNet net, int x, int y, string[] texts, LadUnit oldunit)
        {
            if (texts == null)
                return;

            if (texts.Length == 0)
                return;

            // A single token that does not parse as a format is treated as an operand of LD. For
            // example, ["X0"] becomes ["LD", "X0"]. Several tokens that do not parse are ignored.
            GXW3UnitFormat unitformat = GXW3UnitFormat.Parse(texts);
            LadUnitType unittype = unitformat?.OriginType as LadUnitType;
            if (unittype == null)
            {
                if (texts.Length > 1)
                    return;

                unitformat = GXW3UnitFormat.Parse("LD");
                unittype = unitformat?.OriginType as LadUnitType;

                texts = new string[] { "LD" }.Concat(texts).ToArray();
            }
            // An Announce type is resolved to a concrete type by the number of operands given,
            // which is the token count minus the mnemonic.
            if (unittype.E == Enum_ILadUnitType.Announce)
                unittype = unittype.GetAnnounce(texts.Length - 1) as LadUnitType;


            LadUnit unit = LadUnit.Create(net, unittype);
            // Output units slide left as long as the cell to the left is empty, a horizontal line,
            // or the unit being replaced, and no vertical line touches column x - 1 at row y - 1
            // or y. For example, typing a coil at x = 8 with lines at 5 to 7 and a contact at 4
            // places it at x = 5.
            if (unit.IsOutput)
            {
                while (x > 0)
                {
                    ILadUnit uinputor0 = net.GetU(x - 1, y);
                    ILadUnit vinputor00 = net.GetV(x - 1, y - 1);
                    ILadUnit vinputor01 = net.GetV(x - 1, y);

                    if (uinputor0 != null && uinputor0.IsHLine == false && uinputor0 != oldunit || vinputor00 != null || vinputor01 != null)
                        break;

                    x--;
                }
            }


            unit.X = x;
            unit.Y = y;
            unit.IsRisingEdge = unitformat.IsRisingEdge;

            // The format can rewrite the tokens before they are assigned. texts[0] stays the
            // mnemonic, and operand i takes texts[i + 1].
            texts = unitformat.InputorProcess(texts);

            for (int index = 0; index < unit.Count; index++)
            {
                // Missing operands get "?" as a placeholder, so a unit is always created with all
                // its operand slots filled.
                if (index + 1 >= texts.Length)
                    unit[index].Text = "?";
                else
                    unit[index].Text = texts[index + 1];

                // The operand at KeyId can refine the type. GetReal picks the actual type from
                // that operand's text, after the text is set.
                if (index == unittype.KeyId)
                    if (index + 1 < texts.Length)
                        unit.Type = unittype.GetReal(texts[index + 1]) as LadUnitType;
            }


            // The shared insert-mode flag decides whether the new unit pushes existing content
            // aside or replaces oldunit. Both commands go to the net's parent lad.
            if (IsInsertMode)
            {
                GXW3LadCmdInsert cmdvar = new GXW3LadCmdInsert(this, net, oldunit, unit);
                net.Parent.CmdSync(cmdvar);
            }
            else
            {
                GXW3LadCmdCover cmdvar = new GXW3LadCmdCover(this, net, oldunit, unit);
                net.Parent.CmdSync(cmdvar);
            }
        }

        // 方法：或单位
        public void OrUnit(LadNet net, int x, int y, string[] texts)
        {
            // Builds a branch unit one row below (y + 1) at the same column. Unlike SetUnit, there
            // is no output slide, no Announce resolution and no InputorProcess step.
            if (texts == null)
                return;

            if (texts.Length == 0)
                return;

            GXW3UnitFormat unitformat = GXW3UnitFormat.Parse(texts);
            LadUnitType unittype = unitformat?.OriginType as LadUnitType;
            if (unittype == null)
            {
                if (texts.Length > 1)
                    return;

                unitformat = GXW3UnitFormat.Parse("LD");
                unittype = unitformat?.OriginType as LadUnitType;

                texts = new string[] { "LD" }.Concat(texts).ToArray();
            }

            LadUnit unit = LadUnit.Create(net, unittype);
            unit.X = x;
            unit.Y = y + 1;
            unit.IsRisingEdge = unitformat.IsRisingEdge;

            for (int index = 0; index < unit.Count; index++)
            {
                if (index + 1 >= texts.Length)
                    unit[index].Text = "?";
                else
                    unit[index].Text = texts[index + 1];
            }

            GXW3LadCmdOr cmdvar = new GXW3LadCmdOr(this, net, unit);
            net.Parent.CmdSync(cmdvar);
        }


        // 方法：依附指针
        public void AppendPointer(string[] texts)
        {
            // Uses the same pointer token rules as SetPointer. The command receives no net; it
            // carries the current SfcUnit.
            if (texts == null)
                return;
            if (texts.Length != 1)
                return;

            string text = texts[0];
            if (string.IsNullOrEmpty(text))
                return;
            if (text[0] != 'p' && text[0] != 'P')
                return;

            int index = 0;
            if (!int.TryParse(text.SafeSub(1), out index))
                return;


            GXW3LadCmdAppendPointer cmdappend = new GXW3LadCmdAppendPointer(this, text);
            cmdappend.SfcUnit = SfcUnit;
            lad.CmdSync(cmdappend);
        }

        // 方法：依附单位
        public void AppendUnit(int x, string[] texts)
        {
            // The unit is created without a parent net at row 0. GXW3LadCmdAppend decides where it
            // lands. Operands are filled as in SetUnit, with "?" for missing ones.
            if (texts == null)
                return;

            if (texts.Length == 0)
                return;

            GXW3UnitFormat unitformat = GXW3UnitFormat.Parse(texts);
            LadUnitType unittype = unitformat?.OriginType as LadUnitType;
            if (unittype == null)
            {
                if (texts.Length > 1)
                    return;

                unitformat = GXW3UnitFormat.Parse("LD");
                unittype = unitformat?.OriginType as LadUnitType;

                texts = new string[] { "LD" }.Concat(texts).ToArray();
            }

            LadUnit unit = LadUnit.Create(null, unittype);
            unit.X = x;
            unit.Y = 0;
            unit.IsRisingEdge = unitformat.IsRisingEdge;

            for (int index = 0; index < unit.Count; index++)
            {
                if (index + 1 >= texts.Length)
                    unit[index].Text = "?";
                else
                    unit[index].Text = texts[index + 1];
            }

            GXW3LadCmdAppend cmdappend = new GXW3LadCmdAppend(this, unit);
            cmdappend.SfcUnit = SfcUnit;
            lad.CmdSync(cmdappend);
        }



        // 方法：选择复制
        public void CopySelection()
        {
            GXW3LadCmdCopySelection cmdcopysel = new GXW3LadCmdCopySelection(this);
            lad.CmdSync(cmdcopysel);
        }
        // 方法：选择剪切
        public void CutSelection()
        {
            // Copy is added before remove in one group, so the clipboard is filled from the
            // selection before it is deleted, and both run as a single command.
            LadCmdGroup cmdgroup = new LadCmdGroup(lad as Lad);
            cmdgroup.Cmds.Add(new GXW3LadCmdCopySelection(this));
            cmdgroup.Cmds.Add(new GXW3LadCmdRemoveSelection(this));
            lad.CmdSync(cmdgroup);
        }
        // 方法：选择移除
        public void RemoveSelection()
        {
            GXW3LadCmdRemoveSelection cmdrem = new GXW3LadCmdRemoveSelection(this);
            lad.CmdSync(cmdrem);
        }


        // 方法：获取剪贴板单位素，如果返回 null 则不允许执行
        protected List<LadUnit> GetClipboardUnitList()
        {
            // Returns null when the clipboard has no GXW3 program data, and callers then stop.
            // Otherwise it reads an Int32 count and that many units, each created under the
            // selected item's net. A count of zero or less gives an empty list.
            LadNet net = selecteditem?.Net as LadNet;
            List<LadUnit> units = new List<LadUnit>();
            LocalizedDataObject data = ClipboardHelper.GetData();
            if (data == null || data.E != Enum_ClipboardDataType.GXW3_ProgramData)
                return null;
            else
            {
                using (BinaryReader reader = data.ToReader())
                {
                    int count = reader.ReadInt32();
                    while (count-- > 0)
                    {
                        LadUnit u = LadUnit.Create(net, reader);
                        units.Add(u);
                    }
                }
            }
            return units;
        }


        // 方法：粘贴
        public void Paste()
        {
            if (selecteditem == null)
                return;

            LadNet net = selecteditem.Net as LadNet;
            List<LadUnit> units = GetClipboardUnitList();

            if (units == null)
                return;

            // X is clamped to 0, so pasting while the pointer cell is selected starts at the first
            // unit column. PasteInsert does not clamp.
            int x = Math.Max(0, selecteditem.X);
            int y = selecteditem.Y;

            // On a BorderBottom cell, the units are appended at column x instead of being placed
            // into the selected net.
            if ((selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                GXW3LadCmdAppendPaste cmdpaste = new GXW3LadCmdAppendPaste(this, x);
                foreach (LadUnit item in units) cmdpaste.Units.Add(item);
                lad.CmdSync(cmdpaste);
            }
            else
            {
                GXW3LadCmdPaste cmdpaste = new GXW3LadCmdPaste(this, net, x, y);
                foreach (LadUnit item in units) cmdpaste.Units.Add(item);
                lad.CmdSync(cmdpaste);
            }
        }

        // 方法：粘贴插入
        public void PasteInsert()
        {
            if (selecteditem == null)
                return;

            LadNet net = selecteditem.Net as LadNet;
            List<LadUnit> units = GetClipboardUnitList();

            if (units == null)
                return;

            int x = selecteditem.X;
            int y = selecteditem.Y;

            if ((selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                GXW3LadCmdAppendPaste cmdpaste = new GXW3LadCmdAppendPaste(this, x);
                foreach (LadUnit item in units) cmdpaste.Units.Add(item);
                lad.CmdSync(cmdpaste);
            }
            else
            {
                GXW3LadCmdInsertPaste cmdpaste = new GXW3LadCmdInsertPaste(this, net, x, y);
                foreach (LadUnit item in units) cmdpaste.Units.Add(item);
                lad.CmdSync(cmdpaste);
            }
        }

        // 方法：粘贴更多
        public void PasteMore()
        {
            if (selecteditem == null)
                return;

            List<LadUnit> units = GetClipboardUnitList();

            if (units == null)
                return;

            // Passes the clipboard units to MC.GXW3PasteMore. This method sends no command itself.
            MC.GXW3PasteMore(units.Cast<ILadUnit>());
        }
        // 方法：粘贴
        public void PasteMore(IList<ILadUnit> units, IList<GXW3PasteMoreItem> items, int number, GXW3PasteMoreDirection direction, bool overrides)
        {
            // Makes `number` copies of the units side by side, or stacked when the direction is Y,
            // and rewrites chosen operands per copy. It then pastes them, first opening space in
            // the net when overrides is false.
            if (selecteditem == null)
                return;

            LadNet net = selecteditem.Net as LadNet;

            int x = selecteditem.X;
            int y = selecteditem.Y;
            List<LadUnit> insertunits = new List<LadUnit>();
            Dictionary<LadUnit, LadUnit> decomap = new Dictionary<LadUnit, LadUnit>();
            int unitmaxwidth = 0;
            int unitmaxheight = 0;
            // The extents are measured from coordinate 0, not from the leftmost or topmost unit.
            // Units covering columns 0 to 2 give unitmaxwidth = 2, so copies are offset by 3
            // columns each. Each unit must appear only once in units, because Dictionary.Add
            // throws on a duplicate key.
            foreach (LadUnit unit in units)
            {
                unitmaxwidth = Math.Max(unitmaxwidth, unit.X + unit.Width - 1);
                unitmaxheight = Math.Max(unitmaxheight, unit.Y + unit.Height - 1);
                decomap.Add(unit, null);
            }
            for (int i = 0; i < number; i++)
            {
                foreach (LadUnit unit in units)
                {
                    LadUnit cloneunit = unit.Clone(net) as LadUnit;
                    // A null direction is treated as the X direction. For example, three copies of
                    // a 3-column block go at X offsets 0, 3 and 6.
                    if (direction != null && direction.E == GXW3PasteMoreDirection.Enum_Type.Y)
                    {
                        cloneunit.X = unit.X;
                        cloneunit.Y = unit.Y + (unitmaxheight + 1) * i;
                    }
                    else
                    {
                        cloneunit.X = unit.X + (unitmaxwidth + 1) * i;
                        cloneunit.Y = unit.Y;
                    }
                    insertunits.Add(cloneunit);
                    // decomap always maps a source unit to its clone in the current copy. The
                    // items loop below therefore edits only this copy's units.
                    decomap[unit] = cloneunit;
                }
                foreach (GXW3PasteMoreItem item in items)
                {
                    LadUnit loopunit = item.Val?.Parent as LadUnit;
                    if (loopunit == null)
                        continue;
                    LadUnit forsetunit = null;
                    if (decomap.TryGetValue(loopunit, out forsetunit) == false)
                        continue;
                    if (forsetunit == null)
                        continue;
                    // Operand text for copy i comes from item.GetAfter(i + 1), so the first copy
                    // already gets the first stepped value.
                    forsetunit[item.Val.ID].Text = item.GetAfter(i + 1);
                }
            }

            if ((selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                // 插入栏文本
                GXW3LadCmdAppendPaste cmdpaste = new GXW3LadCmdAppendPaste(this, x);
                foreach (LadUnit item in insertunits) cmdpaste.Units.Add(item);
                lad.CmdSync(cmdpaste);
            }
            else
            {
                LadCmd cmdautoverticalsplit = null;
                {
                    GXW3LadCmdPaste cmdpaste = new GXW3LadCmdPaste(this, net, x, y);
                    foreach (LadUnit item in insertunits) cmdpaste.Units.Add(item);
                    // Without override, the code scans the net under each pasted unit's own X and
                    // Y, including vertical lines on the row above it. It finds the first row (for
                    // Y) or column (for X) already in use, and opens rows or columns from there to
                    // the pasted extent. For example, if the paste spans rows 0 to 5 and row 2 is
                    // used, 4 rows are inserted at row 2.
                    if (overrides == false)
                    {
                        if (direction != null && direction.E == GXW3PasteMoreDirection.Enum_Type.Y)
                        {
                            int max = -1;
                            int min = int.MaxValue;

                            foreach (LadUnit u in insertunits)
                            {
                                max = Math.Max(max, u.Y + u.Height - 1);
                                for (int ux = u.X; ux < u.X + u.Width; ux++)
                                    for (int uy = u.Y - 1; uy < u.Y + u.Height; uy++)
                                    {
                                        if (net.GetV(ux, uy) != null) min = Math.Min(min, uy);
                                        if (uy >= u.Y)
                                            if (net.GetU(ux, uy) != null) min = Math.Min(min, uy);
                                    }
                            }

                            if (min <= max)
                                cmdautoverticalsplit = new LadCmdRow(net, min, max - min + 1);
                        }
                        else
                        {
                            int max = -1;
                            int min = int.MaxValue;

                            foreach (LadUnit u in insertunits)
                            {
                                max = Math.Max(max, u.X + u.Width - 1);
                                for (int ux = u.X; ux < u.X + u.Width; ux++)
                                    for (int uy = u.Y - 1; uy < u.Y + u.Height; uy++)
                                    {
                                        if (net.GetV(ux, uy) != null) min = Math.Min(min, ux);
                                        if (uy >= u.Y)
                                            if (net.GetU(ux, uy) != null) min = Math.Min(min, ux);
                                    }
                            }

                            if (min <= max)
                                cmdautoverticalsplit = new LadCmdColumn(net, min, max - min + 1);
                        }
                    }

                    // The row or column insert and the paste go into one group, with the insert
                    // first, so the space exists before the units are placed.
                    if (cmdautoverticalsplit != null)
                    {
                        LadCmdGroup cmdgroup = new LadCmdGroup(lad as Lad);
                        cmdgroup.Cmds.Add(cmdautoverticalsplit);
                        cmdgroup.Cmds.Add(cmdpaste);
                        lad.CmdSync(cmdgroup);
                    }
                    else
                    {
                        lad.CmdSync(cmdpaste);
                    }
                }
            }
        }





        // 方法：取反
        public void Inverse()
        {
            // Toggles a contact between its plain and inverted forms, for example LDP becomes LDPI
            // and LDIIM becomes LDIM. Only operand 0 is copied. Any other unit type leaves
            // placenew null and nothing is sent.
            if (selecteditem == null)
                return;

            LadUnit unit = selecteditem?.Unit as LadUnit;
            LadUnit newunit = null;
            LadNet net = unit?.Parent;
            LadUnitType placenew = null;

            switch (unit?.Type?.E)
            {
                case Enum_ILadUnitType.LD: placenew = LadUnitType.Get(Enum_ILadUnitType.LDI); break;
                case Enum_ILadUnitType.LDI: placenew = LadUnitType.Get(Enum_ILadUnitType.LD); break;
                case Enum_ILadUnitType.LDIM: placenew = LadUnitType.Get(Enum_ILadUnitType.LDIIM); break;
                case Enum_ILadUnitType.LDIIM: placenew = LadUnitType.Get(Enum_ILadUnitType.LDIM); break;
                case Enum_ILadUnitType.LDP: placenew = LadUnitType.Get(Enum_ILadUnitType.LDPI); break;
                case Enum_ILadUnitType.LDF: placenew = LadUnitType.Get(Enum_ILadUnitType.LDFI); break;
                case Enum_ILadUnitType.LDPI: placenew = LadUnitType.Get(Enum_ILadUnitType.LDP); break;
                case Enum_ILadUnitType.LDFI: placenew = LadUnitType.Get(Enum_ILadUnitType.LDF); break;
            }
            if (placenew != null)
            {
                newunit = LadUnit.Create(net, placenew);
                newunit[0].Text = unit[0].Text;

                GXW3LadCmdCover cmdvar = new GXW3LadCmdCover(this, net, unit, newunit);
                lad.CmdSync(cmdvar);
            }
        }

        // 方法：脉冲设置重置
        public void PulseSetReset()
        {
            if (selecteditem == null)
                return;

            // Units that can be made pulse-triggered just have their rising-edge flag toggled. The
            // type cycling below is skipped for them.
            if (selecteditem.CanPulselize())
            {
                LadCmdRisingEdgeChange cmdrising = new LadCmdRisingEdgeChange(selecteditem.Unit as LadUnit);
                lad.CmdSync(cmdrising);
                return;
            }

            LadUnit unit = selecteditem?.Unit as LadUnit;
            LadUnit newunit = null;
            LadNet net = unit?.Parent;
            LadUnitType placenew = null;

            // Cycles coil types: OUT becomes SET, with "K1" as the second operand; SET becomes
            // RST, keeping both operands; RST becomes OUT, keeping operand 0. The IM variants
            // follow the same cycle.
            switch (unit?.Type?.E)
            {
                case Enum_ILadUnitType.OUT:
                    placenew = LadUnitType.Get(Enum_ILadUnitType.SET);
                    newunit = LadUnit.Create(net, placenew);
                    newunit[0].Text = unit[0].Text;
                    newunit[1].Text = "K1";
                    break;

                case Enum_ILadUnitType.OUTIM:
                    placenew = LadUnitType.Get(Enum_ILadUnitType.SETIM);
                    newunit = LadUnit.Create(net, placenew);
                    newunit[0].Text = unit[0].Text;
                    newunit[1].Text = "K1";
                    break;

                case Enum_ILadUnitType.SET:
                    placenew = LadUnitType.Get(Enum_ILadUnitType.RST);
                    newunit = LadUnit.Create(net, placenew);
                    newunit[0].Text = unit[0].Text;
                    newunit[1].Text = unit[1].Text;
                    break;

                case Enum_ILadUnitType.SETIM:
                    placenew = LadUnitType.Get(Enum_ILadUnitType.RSTIM);
                    newunit = LadUnit.Create(net, placenew);
                    newunit[0].Text = unit[0].Text;
                    newunit[1].Text = unit[1].Text;
                    break;

                case Enum_ILadUnitType.RST:
                    placenew = LadUnitType.Get(Enum_ILadUnitType.OUT);
                    newunit = LadUnit.Create(net, placenew);
                    newunit[0].Text = unit[0].Text;
                    break;

                case Enum_ILadUnitType.RSTIM:
                    placenew = LadUnitType.Get(Enum_ILadUnitType.OUTIM);
                    newunit = LadUnit.Create(net, placenew);
                    newunit[0].Text = unit[0].Text;
                    break;
            }
            if (placenew != null)
            {
                GXW3LadCmdCover cmdvar = new GXW3LadCmdCover(this, net, unit, newunit);
                lad.CmdSync(cmdvar);
            }
        }


        // 方法：插入活编辑线路注解
        public void InsertOrEditLineComment(bool aigen)
        {
            // Has three paths. On the end row, a new net is appended and prepared for a comment.
            // On a row below the first, the net is split at that row so the comment sits above it.
            // On the first row, the net's own comment is edited.
            if (selectednet == null)
                return;
            if (selecteditem == null)
                return;

            LadNet net = selectednet.Net as LadNet;
            if (net == null)
                return;

            int y = selecteditem.Y;
            if (y < 0)
                return;


            // The end row has no net-local row to split at, so a new net is appended instead.
            if (selecteditem.Row is GXW3LadEndRow)
            {
                // 添加一行
                try
                {
                    GXW3LadCmdAppendNet_PrepareForLineComment cmd = new GXW3LadCmdAppendNet_PrepareForLineComment(this.lad as Lad);
                    cmd.AI_Generating = aigen;
                    lad.CmdSync(cmd);
                }
                catch (Exception ex)
                {
                    MW.ShowError(ex.Message);
                }
            }
            else
            {
                try
                {
                    // Splitting at row y would cut a vertical line that starts on row y - 1. Any
                    // vertical line on that row blocks the split and shows an error.
                    if (y > 0)
                    {
                        LadRow upRow = net[y - 1] as LadRow;
                        if (upRow != null)
                        {
                            bool haveVLine = false;
                            for (int i = 0; i < upRow.VLines.Count; i++)
                            {
                                if (upRow.VLines[i] != null)
                                {
                                    haveVLine = true;
                                    break;
                                }
                            }

                            if (haveVLine)
                            {
                                MW.ShowError(Draverio.Common.Properties.Resources.CannotInsertLineCommentWithinVerticalLine);
                                return;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MW.ShowError(ex.Message);
                    return;
                }

                try
                {
                    // y is the item's net-local row. The split makes row y the start of a new net,
                    // and the method returns without the edit step below.
                    if (y > 0)
                    {
                        /*
                         * 常规情况下的行分开实现线注释行，为此单独封装
                         */
                        GXW3LadCmdNetSplit_PrepareForLineComment cmd = new GXW3LadCmdNetSplit_PrepareForLineComment(net, y);
                        cmd.AI_Generating = aigen;
                        lad.CmdSync(cmd);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MW.ShowError(ex.Message);
                    return;
                }

                try
                {
                    // Editing on the first row changes only net.Comment. A rebuild is needed only
                    // when the comment changes between empty and non-empty, because that changes
                    // whether the comment row is displayed.
                    bool emptycommentnow = string.IsNullOrEmpty(net.Comment);
                    MC.GXW3LineComment(net, aigen);
                    bool emptycommentafter = string.IsNullOrEmpty(net.Comment);
                    if (emptycommentnow != emptycommentafter)
                        Update();
                }
                catch (Exception ex)
                {
                    MW.ShowError(ex.Message);
                    return;
                }
            }
        }





        // 方法：单位直线导线
        public void Line(Enum_ILadDirect dir)
        {
            if (selectednet == null)
                return;
            if (selecteditem == null)
                return;

            // The line is drawn from the item's net-local position. Update later reads the
            // command's TX, TY and Dir to place the selection one step along.
            GXW3LadCmdLine cmdline = new GXW3LadCmdLine(this, selectednet.Net as LadNet, selecteditem.X, selecteditem.Y, dir);
            cmdline.SfcUnit = SfcUnit;
            lad.CmdSync(cmdline);
        }


        // 方法，重新选择
        public void Reselect(ILadUnitType unittype)
        {
            // Changes the type of the selected unit while keeping its operands. A null type
            // deletes the selection, and a BorderBottom cell appends the new type with "?" as the
            // operand.
            if (selecteditem == null)
                return;

            if (selecteditem.CanReselectUnitType() == false)
                return;

            if (unittype == null)
            {
                RemoveSelection();
                return;
            }

            if ((selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                AppendUnit(selecteditem.X, new string[] { unittype.Name, "?" });
                return;
            }


            // Rebuilds the token list as the new type name followed by the current operand texts,
            // so SetUnit re-creates the unit with the same operands.
            List<string> texts = new List<string>();
            texts.Add(unittype.Name);
            if (selecteditem.Unit != null)
            {
                for (int i = 0; i < selecteditem.Unit.Count; i++)
                {
                    ILadVal item = selecteditem.Unit[i];
                    texts.Add(item.Text);
                }
            }
            SetUnit(texts.ToArray());
        }


        // 方法：移除行
        public void RemoveRow()
        {
            GXW3LadCmdRemoveSelectionRow cmdrowrem = new GXW3LadCmdRemoveSelectionRow(this);
            lad.CmdSync(cmdrowrem);
        }

        // 方法：插入行
        public void InsertRow(int y, int count)
        {
            // The Y given here is net-local, so the insert targets the selected net. Execute uses
            // the other overload for the end row.
            if (selectednet == null)
                return;

            InsertRow(selectednet.Net as LadNet, y, count);
        }

        // 方法：插入行
        public void InsertRow(LadNet net, int y, int count)
        {
            GXW3LadCmdInsertRow cmdrowins = new GXW3LadCmdInsertRow(this, net, y, count);
            lad.CmdSync(cmdrowins);
        }


        // 方法：插入段落
        public void InsertNetwork(int count)
        {
            if (selectednet == null)
                return;

            InsertNetwork(selectednet.Net as LadNet, count);
        }

        // 方法：插入段落
        public void InsertNetwork(LadNet net, int count)
        {
            GXW3LadCmdInsertNetwork cmdnet = new GXW3LadCmdInsertNetwork(this, net, count);
            lad.CmdSync(cmdnet);
        }


        // 方法：移除栏
        public void RemoveColumn()
        {
            if (selectednet == null)
                return;
            if (selecteditem == null)
                return;

            GXW3LadCmdRemoveColumn cmdcolrem = new GXW3LadCmdRemoveColumn(this, selectednet.Net as LadNet, selecteditem.X);
            lad.CmdSync(cmdcolrem);
        }


        // 方法：插入栏
        public void InsertColumn(int x)
        {
            if (selectednet == null)
                return;

            GXW3LadCmdInsertColumn cmdcolins = new GXW3LadCmdInsertColumn(this, selectednet.Net as LadNet, x);
            lad.CmdSync(cmdcolins);
        }




        public void Update()
        {
            // Rebuilds with an empty command, so the selection is restored where it was instead of
            // being moved after a new unit.
            Update(new GXW3LadCmdEmpty(this));
        }
        // 方法：更新
        public void Update(ILadCmd cmd)
        {
            // Rebuilds the displayed grid from the lad and puts the selection back. Selection
            // changes run through MW.DispatcherInvoke, while the rebuild in between runs on the
            // calling thread.
            int step = 0;
            IntRect lastselectedrange = SelectedRange;
            IntRect lastselectedrect = SelectedRect;
            IntPoint lastselectedpoint = SelectedPoint;


            // The old marks must be cleared while nets still hold the old items. Otherwise the new
            // items would never see the old flags removed and the old items would keep them.
            MW.DispatcherInvoke(() => SelectRelease());


            // Resets the GetItem cursor, because the net list it indexes is about to be replaced.
            cachenetindex = 0;
            cacherowcount = 0;
            cacheheight = 0;

            height = 0;
            lastpointer = string.Empty;
            nets.Clear();
            oldnetindics.Clear();
            for (int netindex = 0; netindex < lad.Count; netindex++)
            {
                ILadNet cnet = lad[netindex];

                GXW3LadNet gxwnet = new GXW3LadNet(this, cnet);

                int selectedindex = -1;
                int selectedrow = -1;

                gxwnet.StartRow = height;
                oldnetindics.Add(nets.Count());

                cnet.IsUsed = true;
                if (cnet.IsAccepted)
                {
                    IStlNet stlnet = cnet.StlNet;
                    // Step counts the statements of every accepted net, including pointer nets
                    // that are skipped below. Each displayed net starts at the running total. For
                    // example, nets with 4 and 7 statements start at steps 0 and 4.
                    gxwnet.Step = step;
                    step += stlnet.Count;
                }

                string networkpointer = gxwnet.GetPointer();
                // A net with pointer text is not displayed. The continue also skips the reset at
                // the bottom of the loop, so the pointer reaches the next displayed net, and no
                // rows are added to height.
                if (string.IsNullOrEmpty(networkpointer) == false)
                {
                    lastpointer = networkpointer;
                    continue;
                }
                gxwnet.Pointer = lastpointer;
                gxwnet.Update();
                nets.Add(gxwnet);


                {
                    // Cover and Append move the selection to the cell right after the new unit.
                    // For example, a 1-wide LD at X = 2 selects X = 3 on the same row. After an
                    // output, the selection moves to column 0 of the next row instead.
                    if (cmd is GXW3LadCmdCover)
                    {
                        GXW3LadCmdCover cover = (GXW3LadCmdCover)cmd;
                        if (cover.NewUnit.Parent == cnet)
                        {
                            selectedindex = cover.NewUnit.X + cover.NewUnit.Width;
                            selectedrow = cover.NewUnit.Y;
                            if (cover.NewUnit.IsOutput)
                            {
                                selectedrow++;
                                selectedindex = 0;
                            }
                        }
                    }

                    if (cmd is GXW3LadCmdAppend)
                    {
                        GXW3LadCmdAppend cover = (GXW3LadCmdAppend)cmd;
                        if (cover.Unit.Parent == cnet)
                        {
                            selectedindex = cover.Unit.X + cover.Unit.Width;
                            selectedrow = cover.Unit.Y;

                            if (cover.Unit.IsOutput)
                            {
                                selectedrow++;
                                selectedindex = 0;
                            }
                        }
                    }
                    if (cmd is GXW3LadCmdInsert)
                    {
                        GXW3LadCmdInsert cover = (GXW3LadCmdInsert)cmd;
                        if (cover.NewUnit.Parent == cnet)
                        {
                            selectedindex = cover.NewUnit.X + cover.NewUnit.Width;
                            selectedrow = cover.NewUnit.Y;

                            // After inserting an output, the selection walks left from just past
                            // the unit until a vertical line in the column to the left, on this
                            // row or the row above, stops it.
                            if (cover.NewUnit.IsOutput)
                                while (selectedindex > 0 && cnet.GetV(selectedindex - 1, selectedrow - 1) == null && cnet.GetV(selectedindex - 1, selectedrow) == null)
                                    selectedindex--;
                        }
                    }
                    if (cmd is GXW3LadCmdLine)
                    {
                        GXW3LadCmdLine cover = (GXW3LadCmdLine)cmd;
                        if (cover.TNet == cnet)
                        {
                            selectedindex = cover.TX;
                            selectedrow = cover.TY;

                            // After a line, the selection moves one cell past the line's start in
                            // its direction, clamped to the net's width and height.
                            switch (cover.Dir)
                            {
                                case Enum_ILadDirect.Right: selectedindex = Math.Min(selectedindex + 1, cnet.Width - 1); break;
                                case Enum_ILadDirect.Left: selectedindex = Math.Max(selectedindex - 1, 0); break;
                                case Enum_ILadDirect.Up: selectedrow = Math.Max(selectedrow - 1, 0); break;
                                case Enum_ILadDirect.Down: selectedrow = Math.Min(selectedrow + 1, cnet.Height - 1); break;
                            }
                        }
                    }
                    // Converts the chosen net-local cell to grid coordinates by finding the item
                    // with that X and Y. Comment rows are skipped. The break leaves only the inner
                    // loop.
                    if (selectedindex >= 0 && selectedrow >= 0)
                    {
                        for (int gxwrowindex = 0; gxwrowindex < gxwnet.Rows.Count(); gxwrowindex++)
                        {
                            GXW3LadRow rowitem = gxwnet.Rows[gxwrowindex];
                            if (rowitem is GXW3LadLineCommentRow)
                                continue;
                            for (int rowitemindex = 0; rowitemindex < rowitem.Count; rowitemindex++)
                            {
                                GXW3LadItem item = rowitem[rowitemindex];
                                if (item.X == selectedindex && item.Y == selectedrow)
                                {
                                    lastselectedrange = new IntRect(rowitemindex, height + gxwrowindex, 1, 1);
                                    lastselectedrect = lastselectedrange;
                                    lastselectedpoint = new IntPoint(rowitemindex, height + gxwrowindex);
                                    break;
                                }
                            }
                        }
                    }
                }


                lastpointer = string.Empty;
                height += gxwnet.Rows.Count();
            }

            // The end row is built after all nets, from the last displayed net and the last lad
            // net. It adds the final grid row.
            endline = new GXW3LadEndRow(nets.LastOrDefault(), lad[lad.Count - 1]);
            height++;


            // Range and rectangle are set before the point, so setting the point computes the unit
            // span without SelectRangeAppend, and the range stays as saved.
            MW.DispatcherInvoke(() =>
            {
                SelectedRange = lastselectedrange;
                SelectedRect = lastselectedrect;
                SelectedPoint = lastselectedpoint;
            });
        }



        // 方法
        public void NormalizeBeforeConversion()
        {
            // Splits each ladder net into separate nets at every row where nothing connects it to
            // the row below. It then renumbers the nets and moves SFC unit ranges and book-at
            // positions to the new net indices and row offsets.
            if (IsAIGenerating)
                return;

            Lad lad = (Lad)this.lad;

            List<LadNet> newnets = new List<LadNet>();

            IList<ISfcUnit> sfcunits = lad.Sfc?.GetSortedUnitList();
            List<IDAMachinePageBookAt2Lad> dabookats = lad.DABookAts.ToList();
            List<IDAMachinePageBookAt2Lad> dabookats_for_end = lad.DABookAts.ToList();
            int sui = 0;    // 索引，sfc
            int ns = 0;    // 索引，new sfc

            int di = 0;    // 索引
            int dn = 0;    // 索引，new

            // The start list is sorted by (N0, Y0) and the end list by (N1, Y1). The cursors di
            // and dn can then advance only forward, while nets and their row pieces are visited in
            // ascending order. Both lists hold the same book-at objects.
            dabookats.Sort((ba0, ba1) =>
            {
                int result = ba0.N0.CompareTo(ba1.N0);
                if (result != 0)
                    return result;
                result = ba0.Y0.CompareTo(ba1.Y0);
                if (result != 0)
                    return result;
                return 0;
            });
            dabookats_for_end.Sort((ba0, ba1) =>
            {
                int result = ba0.N1.CompareTo(ba1.N1);
                if (result != 0)
                    return result;
                result = ba0.Y1.CompareTo(ba1.Y1);
                if (result != 0)
                    return result;
                return 0;
            });


            for (int i = 0; i < lad.Count; i++)
            {
                LadNet oldnet = lad.Nets[i];
                int sy = 0;
                // Called at the start of each old net with its old index and the current new
                // count. A final call after the loop closes the units that end at the last net.
                RelinkSfcToNetwork(sfcunits, ref sui, ref ns, i, newnets.Count());
                // Value info is unregistered before the units move between nets. It is registered
                // again for every net once the IDs are final.
                LadUnit.ValInfoUnregist(oldnet.GetAll());

                if (oldnet.ProgType == Enum_ProgramType.Lad)
                {
                    // Row y is a split point when no unit on it is a vertical line and none
                    // extends below it. For example, a 5-row net free at rows 1 and 3 gives pieces
                    // for rows 0-1, 2-3 and 4. The last row is never tested, because the remaining
                    // rows always form the last piece.
                    for (int y = 0; y < oldnet.Height - 1; y++)
                    {
                        if (oldnet.GetR(0, oldnet.Width - 1, y, y).FirstOrDefault((_unit) =>
                        {
                            if (_unit.IsVLine)
                                return true;
                            if (_unit.Y + _unit.Height > y + 1)
                                return true;
                            return false;
                        }) != null)
                        {
                            continue;
                        }

                        LadNet newnet;
                        newnet = new LadNet(lad);
                        newnet.Load(oldnet, 0, oldnet.Width - 1, sy, y);
                        // Only the first piece keeps the old net's comment.
                        newnet.Comment = sy == 0 ? oldnet.Comment : string.Empty;
                        newnets.Add(newnet);
                        RelinkBookAtStart(dabookats, ref di, i, newnets.Count() - 1, sy, y);
                        RelinkBookAtEnd(dabookats_for_end, ref dn, i, newnets.Count() - 1, sy, y);
                        sy = y + 1;
                    }
                }


                // 无论是是否找到节点都应该对上下文进行处理
                if (sy > 0)
                {
                    LadNet newnet = new LadNet(lad);
                    newnet.Load(oldnet, 0, oldnet.Width - 1, sy, oldnet.Height - 1);
                    newnets.Add(newnet);
                    RelinkBookAtStart(dabookats, ref di, i, newnets.Count() - 1, sy, oldnet.Height - 1);
                    RelinkBookAtEnd(dabookats_for_end, ref dn, i, newnets.Count() - 1, sy, oldnet.Height - 1);
                }
                else
                {
                    // A net that was not split, or is not a ladder net, is kept as the same object
                    // with all its rows.
                    newnets.Add(oldnet);
                    RelinkBookAtStart(dabookats, ref di, i, newnets.Count() - 1, 0, oldnet.Height - 1);
                    RelinkBookAtEnd(dabookats_for_end, ref dn, i, newnets.Count() - 1, 0, oldnet.Height - 1);
                }
            }
            RelinkSfcToNetwork(sfcunits, ref sui, ref ns, lad.Count, newnets.Count());


            lad.Nets.Clear();
            foreach (LadNet net in newnets)
            {
                // IDs are renumbered to match list positions. Normalize relies on this when it
                // relinks SFC units using net.ID.
                net.ID = lad.Nets.Count();
                lad.Nets.Add(net);
                LadUnit.ValInfoRegist(net.GetAll());
            }
        }


        // 方法
        public void Normalize()
        {
            // Moves output units onto fixed column positions, then, unless AI generation is
            // running, drops empty nets and reorders nets by SFC unit.
            lad.ProgType = Enum_ProgramType.Lad;

            // The IsAccepted flags are saved here and restored after the unit moves below, so each
            // net ends with the flag it had before.
            List<bool> acceptedstates = new List<bool>();
            for (int i = 0; i < lad.Count; i++)
            {
                ILadNet net = lad[i];
                acceptedstates.Add(net.IsAccepted);
            }


            for (int netindex = 0; netindex < lad.Count; netindex++)
            {
                ILadNet net = lad[netindex];

                foreach (ILadUnit unit in net.GetAll().ToList())
                {
                    if (unit.Type.Shape.E == Enum_ILadUnitShape.Output || unit.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                    {
                        int x = unit.X;
                        int y = unit.Y;
                        // The span to keep clear on the left of an output is its operand count
                        // plus one. Plain OUT and OUTIM need only one cell.
                        int wid = unit.Count + 1;

                        switch (unit.Type.E)
                        {
                            case Enum_ILadUnitType.OUT:
                            case Enum_ILadUnitType.OUTIM:
                                wid = 1;
                                break;
                        }

                        // Slides left past empty cells, 程序结束_不可读取 units and the unit itself,
                        // stopping at any other unit or at a vertical line in the column to the
                        // left.
                        while (x > 0)
                        {
                            ILadUnit uinputor0 = net.GetU(x - 1, y);
                            ILadUnit vinputor00 = net.GetV(x - 1, y - 1);
                            ILadUnit vinputor01 = net.GetV(x - 1, y);

                            if (uinputor0 != null && uinputor0 != unit && uinputor0.Type.E != Enum_ILadUnitType.程序结束_不可读取 || vinputor00 != null || vinputor01 != null)
                                break;

                            x--;
                        }

                        // Searches for a column x such that x >= capacitywidth - 1 and (x - 1) is
                        // a multiple of capacitywidth - 2, with the cells to its left clear. If
                        // that span is blocked on this row, or the row above has a 程序结束_可读取 unit,
                        // it jumps one period further. With capacitywidth 12, a start at 4 becomes
                        // 11, and a blocked 11 becomes 21.
                        while (true)
                        {
                            if (x < capacitywidth - 1)
                            {
                                x = capacitywidth - 1;
                                continue;
                            }
                            if ((x - 1) % (capacitywidth - 2) != 0)
                            {
                                while ((x - 1) % (capacitywidth - 2) != 0)
                                    x++;
                                continue;
                            }

                            if (net.GetR(x - wid + 1, x - 1, y, y).FirstOrDefault((hit) => hit != unit && (hit.Type.E != Enum_ILadUnitType.程序结束_不可读取)) != null)
                            {
                                x += capacitywidth - 2;
                                continue;
                            }

                            if (net.GetR(x - wid + 1, x - 1, y - 1, y - 1).FirstOrDefault((hit) => hit.Type.E == Enum_ILadUnitType.程序结束_可读取) != null)
                            {
                                x += capacitywidth - 2;
                                continue;
                            }

                            break;
                        }


                        // The found column is the unit's right edge, so its left edge is moved
                        // back by its width minus one.
                        x -= unit.Width - 1;

                        // The unit is taken out, along with any units in the cells between the new
                        // left edge and its old X, and then placed again. When it moves right,
                        // SetH fills the vacated cells with a horizontal line.
                        net.Remove(unit);
                        for (int cx = x; cx < unit.X; cx++)
                        {
                            ILadUnit u = net.GetU(cx, y);
                            if (u != null)
                                net.Remove(u);
                        }
                        if (unit.X < x)
                            net.SetH(y, unit.X, x - 1);
                        unit.X = x;
                        net.Set(unit);
                    }
                }
            }


            for (int i = 0; i < lad.Count; i++)
                lad[i].IsAccepted = acceptedstates[i];






            // Nets with no units and no comment are dropped, with their parent cleared, and the
            // rest are renumbered. SFC ranges are relinked using the old IDs, so this step needs
            // those IDs to run in list order.
            if (IsAIGenerating == false)
            {
                Lad lad = this.lad as Lad;

                List<LadNet> oldnets = lad.Nets.ToList();
                IList<ISfcUnit> sfcunits = lad.Sfc?.GetSortedUnitList();
                int sui = 0;    // 索引，sfc
                int ns = 0;    // 索引，new sfc
                lad.Nets.Clear();

                foreach (LadNet net in oldnets)
                {
                    RelinkSfcToNetwork(sfcunits, ref sui, ref ns, net.ID, lad.Count);
                    if (net.GetAll().Count() == 0 && string.IsNullOrEmpty(net.Comment))
                    {
                        net.Parent = null;
                        continue;
                    }



                    net.ID = lad.Count;
                    lad.Nets.Add(net);
                }
                RelinkSfcToNetwork(sfcunits, ref sui, ref ns, oldnets.Count(), lad.Count);



                // Rebuilds the net order from the SFC units' ranges, in unit order. Each unit with
                // no nets gets one new empty net. Nets outside every unit's range are not added
                // back.
                if (sfcunits != null && sfcunits.Count() > 0)
                {
                    oldnets = lad.Nets.ToList();
                    lad.Nets.Clear();
                    foreach (ISfcUnit sfcunit in sfcunits)
                    {
                        int oldnetstart = sfcunit.NetStart;
                        sfcunit.NetStart = lad.Count;
                        if (sfcunit.NetCount == 0)
                        {
                            // 则添加一份空的
                            LadNet net = new LadNet(lad);
                            net.ID = lad.Count;
                            lad.Nets.Add(net);
                            sfcunit.NetCount = 1;
                            continue;
                        }

                        for (int i = oldnetstart; i < oldnetstart + sfcunit.NetCount; i++)
                        {
                            LadNet net = oldnets[i];
                            net.ID = lad.Count;
                            lad.Nets.Add(net);
                        }
                    }
                }
                else if (lad.Count == 0)
                    lad.NormalizeFromOtherCorpoStyle();
            }
        }

        // 方法：重新选择到段落
        protected void RelinkSfcToNetwork(IList<ISfcUnit> sfcunits, ref int sui, ref int ns, int n0, int n1)
        {
            // Moves SFC unit ranges from old net indices to new ones. Callers walk old index n0
            // upward with the new count n1. When n0 reaches a unit's old start, ns records n1.
            // When n0 reaches its old end, the unit gets start ns and count n1 - ns. For example,
            // old start 2 and count 3, with one earlier net split in two, becomes start 3 and
            // count 3.
            if (sfcunits == null)
                return;

            while (sui < sfcunits.Count())
            {
                ISfcUnit u = sfcunits[sui];
                if (n0 == u.NetStart) ns = n1;
                // The loop keeps going while units end at this old index, so a unit ending here
                // and the next one starting here are both handled in the same call.
                if (n0 != u.NetStart + u.NetCount) break;
                u.NetStart = ns;
                u.NetCount = n1 - ns;
                sui++;
            }
        }

        // 方法：重新开始
        protected void RelinkBookAtStart(IList<IDAMachinePageBookAt2Lad> bookats, ref int i, int n0, int n1, int y0, int y1)
        {
            // Moves each book-at start that falls in old net n0, within rows up to y1, to new net
            // n1 with its row made relative to the piece's first row y0. For example, old row 4 in
            // a piece covering rows 3-5 becomes row 1. A start in an earlier old net goes to row
            // 0.
            while (i < bookats.Count())
            {
                IDAMachinePageBookAt2Lad bookat = bookats[i];
                if (n0 < bookat.N0) break;
                if (n0 == bookat.N0 && y1 < bookat.Y0) break;
                bookat.Y0 = n0 > bookat.N0 ? 0 : bookat.Y0 - y0;
                bookat.N0 = n1;
                i++;
            }
        }
        // 方法：重新结束
        protected void RelinkBookAtEnd(IList<IDAMachinePageBookAt2Lad> bookats, ref int i, int n0, int n1, int y0, int y1)
        {
            // Same as RelinkBookAtStart, for the end position (N1, Y1), using the list sorted by
            // end.
            while (i < bookats.Count())
            {
                IDAMachinePageBookAt2Lad bookat = bookats[i];
                if (n0 < bookat.N1) break;
                if (n0 == bookat.N1 && y1 < bookat.Y1) break;
                bookat.Y1 = n0 > bookat.N1 ? 0 : bookat.Y1 - y0;
                bookat.N1 = n1;
                i++;
            }
        }


        // 方法：获取单元
        public GXW3LadItem GetItem(int x, int y)
        {
            // Returns the item at grid (x, y), or null when out of range or on any exception. The
            // bottom row is the end row. Other rows are found by moving the net cursor from its
            // last position, so lookups near the previous one take few steps.
            try
            {
                if (x < 0)
                    return null;
                if (y < 0)
                    return null;
                if (x >= Width)
                    return null;
                if (y >= Height)
                    return null;

                if (y == Height - 1)
                    return endline?[x];

                if (cachenetindex < 0)
                    return null;
                if (cachenetindex >= nets.Count())
                    return null;

                GXW3LadNet net = nets[cachenetindex];

                // Walks back while the cursor's net starts below y. For example, with nets of 3, 2
                // and 4 rows and the cursor on net 2 (start 5), y = 1 steps back twice to net 0.
                while (cachenetindex > 0 && cacherowcount > y)
                {
                    net = nets[--cachenetindex];
                    cacherowcount -= net.Rows.Count();
                    cacheheight -= net.GetActualHeight();
                    continue;
                }
                // Walks forward while y is past the current net. For example, with nets of 3, 2
                // and 4 rows and y = 6, the cursor stops on net 2 at start 5, and the item comes
                // from row 1 of that net.
                while (cachenetindex + 1 < nets.Count() && cacherowcount + net.Rows.Count() <= y)
                {
                    cacherowcount += net.Rows.Count();
                    cacheheight += net.GetActualHeight();
                    net = nets[++cachenetindex];
                    continue;
                }


                if (y < cacherowcount)
                    return null;
                if (y >= cacherowcount + net.Rows.Count())
                    return null;

                GXW3LadRow row = net.Rows[y - cacherowcount];

                // Rows can have fewer items than Width, so columns past the row's end return null.
                if (x >= row.Count)
                    return null;


                return row[x];
            }
            catch (Exception)
            {
                return null;
            }
        }

        // 方法：获取单位范围
        public IntRect GetUnitRange(int x, int y, out ILadUnit unit)
        {
            // Finds only the horizontal span on row y. It extends left and right while
            // neighbouring items refer to the same unit object. A cell with no unit is a 1x1
            // range.
            GXW3LadItem item = GetItem(x, y);
            unit = item?.Unit;
            if (unit == null)
                return new IntRect(x, y, 1, 1);


            int x0 = x;
            int x1 = x;
            for (; x0 > 0; x0--)
                if (GetItem(x0 - 1, y)?.Unit != unit)
                    break;
            for (; x1 + 1 < Width; x1++)
                if (GetItem(x1 + 1, y)?.Unit != unit)
                    break;

            return new IntRect(x0, y, x1 - x0 + 1, 1);
        }

        // 方法：获取实际左边
        public double GetActualLeft(int x)
        {
            // Column 0 starts at 0, column 1 after the pointer column, and column x >= 2 after the
            // step column plus (x - 2) unit widths. For example, x = 4 gives PointerWidth +
            // StepWidth + 2 * UnitWidth.
            switch (x)
            {
                case 0:
                    return 0;
                case 1:
                    return GXW3LadItemView.PointerWidth;
                default:
                    if (x < 0)
                        return 0;
                    return GXW3LadItemView.PointerWidth + GXW3LadItemView.StepWidth + GXW3LadItemView.UnitWidth * (x - 2);
            }
        }
        // 方法：获取实际顶部
        public double GetActualTop(int y)
        {
            // GetItem(0, y) moves the net cursor to row y's net, so cacheheight is then the height
            // of all nets above it. The net's relative top of the item is added to that. The end
            // row sits below the sum of every net's height.
            GXW3LadItem item = GetItem(0, y);
            if (item == null)
                return 0;
            if (item.Row == null)
                return 0;
            if (item.Row is GXW3LadEndRow)
            {
                if (nets.Count == 0)
                    return 0;
                return nets.Sum((_net) => _net.GetActualHeight());
            }

            if (cachenetindex < 0)
                return 0;
            if (cachenetindex >= nets.Count())
                return 0;

            GXW3LadNet net = nets[cachenetindex];
            if (net == null)
                return 0;

            return cacheheight + net.GetRelateTop(item);
        }




        // 方法：获取实际宽度
        public double GetActualWidth(int x)
        {
            // Column widths match GetActualLeft: pointer, step, then one unit width per unit
            // column. Negative columns have no width.
            switch (x)
            {
                case 0:
                    return GXW3LadItemView.PointerWidth;
                case 1:
                    return GXW3LadItemView.StepWidth;
                default:
                    if (x < 0)
                        return 0;
                    return GXW3LadItemView.UnitWidth;
            }
        }

        // 方法：获取实际高度
        public double GetActualHeight(int y)
        {
            // The end row has one unit height and a comment row has the comment default height.
            // Other rows add their comment height only when the lad's ShowMode includes Comment.
            GXW3LadItem item = GetItem(0, y);
            if (item == null)
                return 0;
            if (item.Row == null)
                return 0;

            if (item.Row is GXW3LadEndRow)
                return GXW3LadItemView.UnitHeight;
            if (item.Row is GXW3LadLineCommentRow)
                return GXW3LadLineComment.DefaultHeight;


            double originheight = GXW3LadItemView.UnitHeight;

            double commentheight = 0;
            if (Lad != null && (Lad.ShowMode & Enum_ShowMode.Comment) != 0)
                commentheight = item.Row.CommentHeight;

            return originheight + commentheight;
        }





        // 定义：内容改变事件
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by every property setter in this class and by _SetSelectedPoint and
        /// _SetSelectedRect, even when the value is unchanged.
        /// </summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
