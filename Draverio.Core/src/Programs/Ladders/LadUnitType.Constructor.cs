/*
 * Builds the fixed description of one ladder instruction kind from an Enum_ILadUnitType value. The
 * constructor first gives every field a default and creates a display view. It then runs a chain
 * of switch statements on the same value, each filling one aspect: drawing shape and default
 * width, category outline, display name, the ctypesimu and ctypefinal code kinds, value range
 * entries, rising-edge support, default arguments, extended argument slots, help path and, last,
 * the isused flag. Later blocks read fields written by earlier ones: rising-edge support tests the
 * shape, and the help path is built from the outline and the renamed name, so the blocks must keep
 * this order.
 */
using System;
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.CodeSys;
using Draverio.Core.Programs.Ladders.LadUnits;
using E = Draverio.Common.Programs.Ladders.Enum_ILadUnitType;

namespace Draverio.Core.Programs.Ladders
{
    public partial class LadUnitType : ILadUnitType, IQList<ILadValType>
    {
        #region コンストラクタ

        /// <summary>
        /// <see cref="LadUnitType"/>の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="_e">ユニット種類</param>
        public LadUnitType(Enum_ILadUnitType _e)
        {
            // Every kind starts out usable. Only the last switch of the constructor sets this flag
            // to false, so a kind is usable exactly when it is missing from that list, whatever
            // the earlier switches gave it.
            this.isused = true;
            // Stored before any switch runs because the rising-edge block reads the field e rather
            // than the parameter _e. If this assignment moved below that block, the MC and MCR
            // test would see whatever e held before.
            this.e = _e;
            // Starts empty, and no branch of this constructor adds entries to it.
            this.vals = new List<LadValType>();
            // Extended argument slots. Only the 拡張 switch adds to this list, and only for SR, RS,
            // UDC, DDC and UDDC; every other kind keeps an empty list.
            this.eas = new List<LadEAType>();
            // Filled by the ValRange switch for the OUTT, MVBLK, SFTL, FMOV, TRD/TWR, CMP and ZCP
            // groups; every other kind keeps an empty list.
            this.ranges = new List<LadValRangeInfo>();
            // Filled by the デフォルト引数 switch, where each matched kind gets exactly one entry and the
            // others get none.
            this.defargs = new List<ILadUnitDefaultArgument>();
            // Placeholder only. The outline switch below has a default branch, so outline is
            // always replaced before the constructor returns. The exview statement further down is
            // the one step that runs while this first entry of LadUnitOutline.List is still in
            // place.
            this.outline = LadUnitOutline.List[0];
            // OutputRect is the shape for every kind the shape switch does not match, for example
            // MOV or CMP. The rising-edge block tests for exactly this value, so adding a kind to
            // the shape switch also removes its rising-edge support.
            this.shape = LadUnitShape.Get(Enum_ILadUnitShape.OutputRect);
            // oname keeps the enum identifier as written. name may be replaced by the renaming
            // switch below, for example "CJ_" shown as "CJ" or "LDWEQ" as "LDW=". The default help
            // path is built from name after that renaming.
            this.name = this.oname = _e.ToString();
            // Width 2 stays for OutputRect kinds, and each branch of the shape switch lowers it to
            // 1. For example, MOV matches no shape case and keeps 2, while LD takes the Input
            // branch and ends with 1.
            this.defaultwidth = 2;
            // No later step changes the height, so every kind built here gets a default height of
            // 1.
            this.defaultheight = 1;
            // 標準表示用のインスタンスを作成
            if (App.MC == null || !App.MC.Backwork) this.exview = App.MW?.Dispatcher?.Invoke(() => this.GetEx(null)?.CreateView()) ?? this.GetEx(null)?.CreateView();
            // The exview statement just above runs before any switch, so it sees shape OutputRect,
            // the first outline in the list and the unrenamed identifier as name. It is skipped
            // when App.MC exists and reports Backwork. If App.MW or its Dispatcher is null, or the
            // dispatched call yields null, the ?? operand calls GetEx(null) again on the current
            // thread. canrisingedge stays false unless the rising-edge block raises it.
            this.canrisingedge = false;
            // Empty placeholder. The help switch below has a default branch, so helpurl is always
            // reassigned; HLINE and VLINE are the only kinds set back to empty there.
            this.helpurl = string.Empty;

            // Sets the drawing shape and, with it, a width of 1. There is no default branch, so
            // kinds not listed keep OutputRect and width 2 from above.
            switch (_e)
            {
                // Contacts: the bit loads with their AND and OR forms, the word comparison
                // contacts, LDB and LDBI, and LDSEQ and LDSNE all draw as Input. The comparison
                // instructions CMP and ZCP are not in this group and keep the OutputRect box.
                case Enum_ILadUnitType.LD:
                case Enum_ILadUnitType.LDI:
                case Enum_ILadUnitType.AND:
                case Enum_ILadUnitType.ANI:
                case Enum_ILadUnitType.OR:
                case Enum_ILadUnitType.ORI:
                case Enum_ILadUnitType.LDWEQ:
                case Enum_ILadUnitType.LDWNE:
                case Enum_ILadUnitType.LDWGE:
                case Enum_ILadUnitType.LDWLE:
                case Enum_ILadUnitType.LDWG:
                case Enum_ILadUnitType.LDWL:
                case Enum_ILadUnitType.ANDEQ:
                case Enum_ILadUnitType.ANDNE:
                case Enum_ILadUnitType.ANDGT:
                case Enum_ILadUnitType.ANDLT:
                case Enum_ILadUnitType.ANDG:
                case Enum_ILadUnitType.ANDL:
                case Enum_ILadUnitType.OREQ:
                case Enum_ILadUnitType.ORNE:
                case Enum_ILadUnitType.ORGT:
                case Enum_ILadUnitType.ORLT:
                case Enum_ILadUnitType.ORG:
                case Enum_ILadUnitType.ORL:
                case Enum_ILadUnitType.LDB:
                case Enum_ILadUnitType.LDBI:
                case Enum_ILadUnitType.LDSEQ:
                case Enum_ILadUnitType.LDSNE:
                    this.shape = LadUnitShape.Get(Enum_ILadUnitShape.Input);
                    this.defaultwidth = 1;
                    break;
                // INV, MEP and MEF get the Special shape, which is not OutputRect, so they never
                // gain rising-edge support.
                case Enum_ILadUnitType.INV:
                case Enum_ILadUnitType.MEP:
                case Enum_ILadUnitType.MEF:
                    this.shape = LadUnitShape.Get(Enum_ILadUnitShape.Special);
                    this.defaultwidth = 1;
                    break;
                // Coil outputs. MC, MCR, RST and PLS are not in this group. They keep OutputRect
                // even though the outline switch puts them under BitOperation with these coils.
                case Enum_ILadUnitType.OUT:
                case Enum_ILadUnitType.SET:
                case Enum_ILadUnitType.OUTT:
                case Enum_ILadUnitType.OUTTH:
                case Enum_ILadUnitType.OUTC:
                case Enum_ILadUnitType.OUTCH:
                    this.shape = LadUnitShape.Get(Enum_ILadUnitShape.Output);
                    this.defaultwidth = 1;
                    break;
                // Wire segments get shapes of their own. They are also absent from the ctype
                // switch, so they end with Unsupported code kinds, and the help switch leaves
                // their path empty.
                case Enum_ILadUnitType.HLINE:
                    this.shape = LadUnitShape.Get(Enum_ILadUnitShape.HLine);
                    this.defaultwidth = 1;
                    break;
                case Enum_ILadUnitType.VLINE:
                    this.shape = LadUnitShape.Get(Enum_ILadUnitShape.VLine);
                    this.defaultwidth = 1;
                    break;
            }

            // Chooses the category outline. The default branch means every kind gets one, and one
            // outline can be reached from several case groups: Communication is assigned by three
            // separate groups below. The chosen outline's HelpUrl is the folder used later for the
            // help path.
            switch (_e)
            {
                // BitOperation covers several shapes. LD to ORI and LDB/LDBI are Input,
                // INV/MEP/MEF are Special, OUT to OUTCH are Output, and MC, MCR, RST and PLS stay
                // OutputRect.
                case Enum_ILadUnitType.LD:
                case Enum_ILadUnitType.LDI:
                case Enum_ILadUnitType.AND:
                case Enum_ILadUnitType.ANI:
                case Enum_ILadUnitType.OR:
                case Enum_ILadUnitType.ORI:
                case Enum_ILadUnitType.INV:
                case Enum_ILadUnitType.MEP:
                case Enum_ILadUnitType.MEF:
                case Enum_ILadUnitType.OUT:
                case Enum_ILadUnitType.SET:
                case Enum_ILadUnitType.OUTT:
                case Enum_ILadUnitType.OUTTH:
                case Enum_ILadUnitType.OUTC:
                case Enum_ILadUnitType.OUTCH:
                case Enum_ILadUnitType.MC:
                case Enum_ILadUnitType.MCR:
                case Enum_ILadUnitType.RST:
                case Enum_ILadUnitType.PLS:
                case Enum_ILadUnitType.LDB:
                case Enum_ILadUnitType.LDBI:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.BitOperation);
                    break;
                // The comparison contacts share the Compare outline with CMP and ZCP, and so share
                // its help folder. The help switch then picks E, NE, GE, LE, G, L, CMP or ZCP
                // pages inside that folder.
                case Enum_ILadUnitType.LDWEQ:
                case Enum_ILadUnitType.LDWNE:
                case Enum_ILadUnitType.LDWGE:
                case Enum_ILadUnitType.LDWLE:
                case Enum_ILadUnitType.LDWG:
                case Enum_ILadUnitType.LDWL:
                case Enum_ILadUnitType.ANDEQ:
                case Enum_ILadUnitType.ANDNE:
                case Enum_ILadUnitType.ANDGT:
                case Enum_ILadUnitType.ANDLT:
                case Enum_ILadUnitType.ANDG:
                case Enum_ILadUnitType.ANDL:
                case Enum_ILadUnitType.OREQ:
                case Enum_ILadUnitType.ORNE:
                case Enum_ILadUnitType.ORGT:
                case Enum_ILadUnitType.ORLT:
                case Enum_ILadUnitType.ORG:
                case Enum_ILadUnitType.ORL:
                case Enum_ILadUnitType.CMP:
                case Enum_ILadUnitType.CMPD:
                case Enum_ILadUnitType.CMPF:
                case Enum_ILadUnitType.ZCP:
                case Enum_ILadUnitType.ZCPD:
                case Enum_ILadUnitType.ZCPF:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Compare);
                    break;
                // Conversion kinds. In the help switch BCDP and BINP share BCD.md and BIN.md with
                // their plain forms, and in the ctype switch DECO and ENCO get the named routines
                // _deco_b and _enco_b.
                case Enum_ILadUnitType.FLT:
                case Enum_ILadUnitType.FLTD:
                case Enum_ILadUnitType.INT:
                case Enum_ILadUnitType.BIN:
                case Enum_ILadUnitType.BCD:
                case Enum_ILadUnitType.DINT:
                case Enum_ILadUnitType.SWAP:
                case Enum_ILadUnitType.SEGD:
                case Enum_ILadUnitType.SEGL:
                case Enum_ILadUnitType.DECO:
                case Enum_ILadUnitType.ENCO:
                case Enum_ILadUnitType.GRY:
                case Enum_ILadUnitType.GRYP:
                case Enum_ILadUnitType.GRYD:
                case Enum_ILadUnitType.GRYDP:
                case Enum_ILadUnitType.BCDP:
                case Enum_ILadUnitType.BINP:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Convert);
                    break;
                // Word logic kinds. INVW to XORWP are coded as Call in both builds, while NEG/NEGP
                // and XNRW/XNRWP fall in the large Inline group of the ctype switch.
                case Enum_ILadUnitType.INVW:
                case Enum_ILadUnitType.INVWP:
                case Enum_ILadUnitType.ANDW:
                case Enum_ILadUnitType.ANDWP:
                case Enum_ILadUnitType.ORW:
                case Enum_ILadUnitType.ORWP:
                case Enum_ILadUnitType.XORW:
                case Enum_ILadUnitType.XORWP:
                case Enum_ILadUnitType.NEG:
                case Enum_ILadUnitType.NEGP:
                case Enum_ILadUnitType.XNRW:
                case Enum_ILadUnitType.XNRWP:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.LogicOperation);
                    break;
                // Move kinds. TMOV and STRMOV get this outline but are also listed in the final
                // switch, so they end with isused false.
                case Enum_ILadUnitType.MOV:
                case Enum_ILadUnitType.MOVP:
                case Enum_ILadUnitType.MOVD:
                case Enum_ILadUnitType.MVBLK:
                case Enum_ILadUnitType.MVBLKP:
                case Enum_ILadUnitType.XCH:
                case Enum_ILadUnitType.XCHD:
                case Enum_ILadUnitType.XCHF:
                case Enum_ILadUnitType.MOVF:
                case Enum_ILadUnitType.FMOV:
                case Enum_ILadUnitType.FMOVP:
                case Enum_ILadUnitType.TMOV:
                case Enum_ILadUnitType.STRMOV:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Move);
                    break;
                // Float math. TAN is not listed here and takes the default NULL outline, even
                // though the ctype switch gives it the same Inline and CallExtern setting as SIN
                // and COS. MOD and MODP are placed here, not with the integer kinds.
                case Enum_ILadUnitType.SQRT:
                case Enum_ILadUnitType.SQRTP:
                case Enum_ILadUnitType.SIN:
                case Enum_ILadUnitType.COS:
                case Enum_ILadUnitType.EXP:
                case Enum_ILadUnitType.LOG:
                case Enum_ILadUnitType.LN:
                case Enum_ILadUnitType.POW:
                case Enum_ILadUnitType.ATAN:
                case Enum_ILadUnitType.MOD:
                case Enum_ILadUnitType.MODP:
                case Enum_ILadUnitType.HYPOT:
                case Enum_ILadUnitType.ASIN:
                case Enum_ILadUnitType.ASINP:
                case Enum_ILadUnitType.ASIND:
                case Enum_ILadUnitType.RAD:
                case Enum_ILadUnitType.RADP:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.FloatCalculation);
                    break;
                // Integer math. RANDGET and RANDGETP are the only kinds that later receive the
                // combined Call | Inline code kind.
                case Enum_ILadUnitType.ADD:
                case Enum_ILadUnitType.ADDP:
                case Enum_ILadUnitType.SUB:
                case Enum_ILadUnitType.SUBP:
                case Enum_ILadUnitType.MUL:
                case Enum_ILadUnitType.MULP:
                case Enum_ILadUnitType.MULD:
                case Enum_ILadUnitType.DIV:
                case Enum_ILadUnitType.DIVP:
                case Enum_ILadUnitType.DIVD:
                case Enum_ILadUnitType.INC:
                case Enum_ILadUnitType.INCP:
                case Enum_ILadUnitType.DEC:
                case Enum_ILadUnitType.DECP:
                case Enum_ILadUnitType.MULDIV:
                case Enum_ILadUnitType.ABS:
                case Enum_ILadUnitType.ABSP:
                case Enum_ILadUnitType.RANDGET:
                case Enum_ILadUnitType.RANDGETP:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.IntegerCalculation);
                    break;
                // Timers and counters each get their own outline. In the ctype switch TON, TOF and
                // TP differ between builds, while CTU, CTD and CTUD use the same named routine in
                // both.
                case Enum_ILadUnitType.TON:
                case Enum_ILadUnitType.TOF:
                case Enum_ILadUnitType.TP:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Timer);
                    break;
                case Enum_ILadUnitType.CTU:
                case Enum_ILadUnitType.CTD:
                case Enum_ILadUnitType.CTUD:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Counter);
                    break;
                // Program control. JUMP and LOOP get this outline but are later marked unusable by
                // the final switch.
                case Enum_ILadUnitType.FOR:
                case Enum_ILadUnitType.NEXT:
                case Enum_ILadUnitType.BREAK:
                case Enum_ILadUnitType.CJ_:
                case Enum_ILadUnitType.CJP:
                case Enum_ILadUnitType.CALL:
                case Enum_ILadUnitType.CALLP:
                case Enum_ILadUnitType.RET:
                case Enum_ILadUnitType.IRET:
                case Enum_ILadUnitType.WDT:
                case Enum_ILadUnitType.EI:
                case Enum_ILadUnitType.DI:
                case Enum_ILadUnitType.IST:
                case Enum_ILadUnitType.JUMP:
                case Enum_ILadUnitType.CALLS:
                case Enum_ILadUnitType.LOOP:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.ProgramControl);
                    break;
                // Shifts and rotations. WSFT is coded as Call with no condition, SFTL and SFTR
                // call _bitshl and _bitshr, and the rest are in the Inline group.
                case Enum_ILadUnitType.SHL:
                case Enum_ILadUnitType.SHLP:
                case Enum_ILadUnitType.SHR:
                case Enum_ILadUnitType.SHRP:
                case Enum_ILadUnitType.ROL:
                case Enum_ILadUnitType.ROLP:
                case Enum_ILadUnitType.ROR:
                case Enum_ILadUnitType.RORP:
                case Enum_ILadUnitType.SFTL:
                case Enum_ILadUnitType.SFTR:
                case Enum_ILadUnitType.RCL:
                case Enum_ILadUnitType.RCLP:
                case Enum_ILadUnitType.RCR:
                case Enum_ILadUnitType.RCRP:
                case Enum_ILadUnitType.WSFT:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Shift);
                    break;
                // Interrupt kinds. ATCH uses different routine names for ctypesimu and ctypefinal,
                // while INTI, INTD and INTR join the math group coded Inline and CallExtern.
                case Enum_ILadUnitType.ATCH:
                case Enum_ILadUnitType.INTI:
                case Enum_ILadUnitType.INTD:
                case Enum_ILadUnitType.INTR:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Interrupt);
                    break;
                // Clock kinds. TRD, TWR and TADD through TZCP share one Inline setting, whereas
                // TRDS, TWRS, TSEC and RSEC each call a named routine of their own.
                case Enum_ILadUnitType.TRD:
                case Enum_ILadUnitType.TWR:
                case Enum_ILadUnitType.TRDS:
                case Enum_ILadUnitType.TWRS:
                case Enum_ILadUnitType.TSEC:
                case Enum_ILadUnitType.RSEC:
                case Enum_ILadUnitType.TADD:
                case Enum_ILadUnitType.TSUB:
                case Enum_ILadUnitType.HTOS:
                case Enum_ILadUnitType.STOH:
                case Enum_ILadUnitType.TCMP:
                case Enum_ILadUnitType.TZCP:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.RealTime);
                    break;
                // First of three case groups that yield Communication. The P1/P2 serial kinds and
                // the network kinds further down reach the same outline through their own groups.
                case Enum_ILadUnitType.MODBUSMASTER:
                case Enum_ILadUnitType.MODBUSSLAVE:
                case Enum_ILadUnitType.SERIAL:
                case Enum_ILadUnitType.ETHERNET:
                case Enum_ILadUnitType.MBUSTCP:
                case Enum_ILadUnitType.CANOPEN:
                case Enum_ILadUnitType.SDO_READ:
                case Enum_ILadUnitType.SDO_WRITE:
                case Enum_ILadUnitType.PDOMAP:
                case Enum_ILadUnitType.SDO_MODBUS:
                case Enum_ILadUnitType.ECATREAD:
                case Enum_ILadUnitType.ECATWRITE:
                case Enum_ILadUnitType.ECATSTATE:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Communication);
                    break;
                // Pulse and motion output. Several identifiers here end in an underscore and are
                // renamed by the name switch, so the default help path is built from the trimmed
                // name. For example, PLSY_ becomes "PLSY" and its page is PLSY.md under this
                // outline's folder.
                case Enum_ILadUnitType.PLSF_:
                case Enum_ILadUnitType.PWM_:
                case Enum_ILadUnitType.PLSY_:
                case Enum_ILadUnitType.PLSR_:
                case Enum_ILadUnitType.PLSRD:
                case Enum_ILadUnitType.PLSA_:
                case Enum_ILadUnitType.PLSAP:
                case Enum_ILadUnitType.PLSV:
                case Enum_ILadUnitType.ZRN_:
                case Enum_ILadUnitType.DSZR:
                case Enum_ILadUnitType.DRVI_:
                case Enum_ILadUnitType.DRVA_:
                case Enum_ILadUnitType.DRVC:
                case Enum_ILadUnitType.POLYLINEF:
                case Enum_ILadUnitType.POLYLINEI:
                case Enum_ILadUnitType.LINEF:
                case Enum_ILadUnitType.LINEI:
                case Enum_ILadUnitType.ARCF:
                case Enum_ILadUnitType.ARCI:
                case Enum_ILadUnitType.ARCZ:
                case Enum_ILadUnitType.HMILINEI:
                case Enum_ILadUnitType.HMILINEF:
                case Enum_ILadUnitType.PLSSTOP:
                case Enum_ILadUnitType.ABSRD:
                case Enum_ILadUnitType.PLSNEXT:
                case Enum_ILadUnitType.HMIPLINE:
                case Enum_ILadUnitType.HMIARC:
                case Enum_ILadUnitType.AXISSTAT:
                case Enum_ILadUnitType.CAMSET:
                case Enum_ILadUnitType.CAMSTART:
                case Enum_ILadUnitType.TECAM:
                case Enum_ILadUnitType.TECAMP:
                case Enum_ILadUnitType.DVIT:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Pulse);
                    break;
                // High-speed counter kinds. All six use Inline for ctypesimu and CallExtern for
                // ctypefinal.
                case Enum_ILadUnitType.HCNT:
                case Enum_ILadUnitType.HCNTRST:
                case Enum_ILadUnitType.HCMP:
                case Enum_ILadUnitType.HSCS:
                case Enum_ILadUnitType.HSCR:
                case Enum_ILadUnitType.HSZ:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.HighCount);
                    break;
                // PID and EPID share an outline but are coded differently. PID's ctypefinal is
                // CallExtern with no name, while EPID uses named Call routines that differ between
                // the two builds.
                case Enum_ILadUnitType.PID:
                case Enum_ILadUnitType.EPID:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.PID);
                    break;
                // String and character conversion kinds. Every one of them is in the Inline group
                // of the ctype switch with HasCondition true for both builds.
                case Enum_ILadUnitType.N2SC:
                case Enum_ILadUnitType.N2SCP:
                case Enum_ILadUnitType.S2NC:
                case Enum_ILadUnitType.S2NCP:
                case Enum_ILadUnitType.N2SCF:
                case Enum_ILadUnitType.S2NCF:
                case Enum_ILadUnitType.N2SCD:
                case Enum_ILadUnitType.S2NCD:
                case Enum_ILadUnitType.CSV2NUM:
                case Enum_ILadUnitType.NUM2CSV:
                case Enum_ILadUnitType.NUM2C:
                case Enum_ILadUnitType.C2NUM:
                case Enum_ILadUnitType.L2LWH:
                case Enum_ILadUnitType.PKLWH:
                case Enum_ILadUnitType.TRST1:
                case Enum_ILadUnitType.TRST2:
                case Enum_ILadUnitType.ATRST:
                case Enum_ILadUnitType.ATRST2:
                case Enum_ILadUnitType.ATRSTSTR:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.String);
                    break;
                // List kinds. All of them are coded Inline with a condition. In the help switch
                // SFFD shares SFRD.md and SFFW shares SFWR.md.
                case Enum_ILadUnitType.SFRD:
                case Enum_ILadUnitType.SFWR:
                case Enum_ILadUnitType.SFRDP:
                case Enum_ILadUnitType.SFWRP:
                case Enum_ILadUnitType.SFFD:
                case Enum_ILadUnitType.SFFW:
                case Enum_ILadUnitType.SER:
                case Enum_ILadUnitType.SERP:
                case Enum_ILadUnitType.SERD:
                case Enum_ILadUnitType.SUM:
                case Enum_ILadUnitType.SUMP:
                case Enum_ILadUnitType.SUMD:
                case Enum_ILadUnitType.MIN:
                case Enum_ILadUnitType.MINP:
                case Enum_ILadUnitType.MIND:
                case Enum_ILadUnitType.MAX:
                case Enum_ILadUnitType.MAXP:
                case Enum_ILadUnitType.MAXD:
                case Enum_ILadUnitType.AVE:
                case Enum_ILadUnitType.AVEP:
                case Enum_ILadUnitType.AVED:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.List);
                    break;
                // Data control kinds. LIMIT through SCL2D are coded Inline, while SORT and
                // SORTTYPE use Call and CallExtern and are later marked unusable.
                case Enum_ILadUnitType.LIMIT:
                case Enum_ILadUnitType.LIMITP:
                case Enum_ILadUnitType.LIMITD:
                case Enum_ILadUnitType.BAND:
                case Enum_ILadUnitType.BANDP:
                case Enum_ILadUnitType.BANDD:
                case Enum_ILadUnitType.ZONE:
                case Enum_ILadUnitType.ZONEP:
                case Enum_ILadUnitType.ZONED:
                case Enum_ILadUnitType.SCL:
                case Enum_ILadUnitType.SCLP:
                case Enum_ILadUnitType.SCLD:
                case Enum_ILadUnitType.SCL2:
                case Enum_ILadUnitType.SCL2P:
                case Enum_ILadUnitType.SCL2D:
                case Enum_ILadUnitType.SORT:
                case Enum_ILadUnitType.SORTTYPE:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.DataControl);
                    break;
                // Second Communication group. These kinds use Inline for ctypesimu and CallExtern
                // for ctypefinal, with the condition flag only on ctypesimu.
                case Enum_ILadUnitType.P1SRD:
                case Enum_ILadUnitType.P1SRDP:
                case Enum_ILadUnitType.P1SFR:
                case Enum_ILadUnitType.P1SFRP:
                case Enum_ILadUnitType.P2SRD:
                case Enum_ILadUnitType.P2SRDP:
                case Enum_ILadUnitType.P2SFR:
                case Enum_ILadUnitType.P2SFRP:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Communication);
                    break;
                // Third Communication group. None of these kinds appears in the ctype switch, so
                // both code kinds end Unsupported, and every one of them is also in the final
                // switch with isused false.
                case Enum_ILadUnitType.NETSTAT:
                case Enum_ILadUnitType.SOCKOPEN:
                case Enum_ILadUnitType.SOCKCLOSE:
                case Enum_ILadUnitType.SOCKSEND:
                case Enum_ILadUnitType.SOCKRECV:
                case Enum_ILadUnitType.SOCKSTAT:
                case Enum_ILadUnitType.HTTPGET:
                case Enum_ILadUnitType.HTTPPOST:
                case Enum_ILadUnitType.MQTTPUB:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.Communication);
                    break;
                // External I/O kinds. Every kind in this group falls in the ctype branch that
                // gives Inline for ctypesimu and CallExtern without condition for ctypefinal.
                case Enum_ILadUnitType.FILEWRITE:
                case Enum_ILadUnitType.FILEREAD:
                case Enum_ILadUnitType.FILETABLEWRITE:
                case Enum_ILadUnitType.FILETABLEREAD:
                case Enum_ILadUnitType.FILECOPY:
                case Enum_ILadUnitType.FILEDELETE:
                case Enum_ILadUnitType.FILEVALIDATION:
                case Enum_ILadUnitType.FILEEXIST:
                case Enum_ILadUnitType.FILESIZE:
                case Enum_ILadUnitType.FILERENAME:
                case Enum_ILadUnitType.DIRCREATE:
                case Enum_ILadUnitType.DIRDELETE:
                case Enum_ILadUnitType.FORMATSD:
                case Enum_ILadUnitType.GETCPUTIME:
                case Enum_ILadUnitType.SETCPUTIME:
                case Enum_ILadUnitType.REBOOTCPU:
                case Enum_ILadUnitType.NETWORKSETM:
                case Enum_ILadUnitType.NETWORKSETS:
                case Enum_ILadUnitType.NETWORKSTART:
                case Enum_ILadUnitType.LOGSTART:
                case Enum_ILadUnitType.LOGSTOP:
                case Enum_ILadUnitType.LOGWRITE:
                case Enum_ILadUnitType.RECIPEREAD:
                case Enum_ILadUnitType.RECIPEWRITE:
                case Enum_ILadUnitType.ALARMSET:
                case Enum_ILadUnitType.ALARMRST:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.ExternalIO);
                    break;
                // Every kind not matched above lands here, for example SR, UDC, TAN, ZRST,
                // TECALET, SMOV and the LDF comparisons. These kinds still get a help path, built
                // under this outline's folder.
                default:
                    outline = LadUnitOutline.Get(Enum_ILadUnitOutline.NULL);
                    break;
            }

            // Renames only the kinds listed; there is no default branch, so all others keep the
            // identifier. This runs after the outline switch and before the help switch, which
            // reads the result.
            switch (_e)
            {
                // Identifiers ending in an underscore get their mnemonic written out in full
                // instead of trimmed. HEX_ and ASC_ are renamed here even though the final switch
                // marks them unusable.
                case E.CJ_:
                    this.name = "CJ";
                    break;
                case E.PLSF_:
                    this.name = "PLSF";
                    break;
                case E.PLSR_:
                    this.name = "PLSR";
                    break;
                case E.PLSA_:
                    this.name = "PLSA";
                    break;
                case E.PLSY_:
                    this.name = "PLSY";
                    break;
                case E.PWM_:
                    this.name = "PWM";
                    break;
                case E.DRVI_:
                    this.name = "DRVI";
                    break;
                case E.DRVA_:
                    this.name = "DRVA";
                    break;
                case E.ZRN_:
                    this.name = "ZRN";
                    break;
                case E.HEX_:
                    this.name = "HEX";
                    break;
                case E.ASC_:
                    this.name = "ASC";
                    break;
                case E.LDWEQ:
                case E.LDFEQ:
                case E.ANDEQ:
                case E.OREQ:
                    // Cuts the last two characters of the enum identifier and appends the symbol.
                    // "LDWEQ" becomes "LDW=", "LDFEQ" becomes "LDF=", "ANDEQ" becomes "AND=". SafeSub
                    // is given a length two less than the name, so the prefix is always the part
                    // before the suffix.
                    this.name = this.name.SafeSub(0, this.name.Length - 2) + "=";
                    break;
                case E.ANDFE:
                    // ANDFE ends in a single "E", so only one character is cut: "ANDFE" becomes
                    // "ANDF=".
                    this.name = this.name.SafeSub(0, this.name.Length - 1) + "=";
                    break;
                case E.LDWNE:
                case E.ANDNE:
                case E.ORNE:
                case E.LDFNE:
                case E.ANDFNE:
                    // Two-letter suffix: "LDWNE" becomes "LDW<>", "ORNE" becomes "OR<>", "LDFNE"
                    // becomes "LDF<>".
                    this.name = this.name.SafeSub(0, this.name.Length - 2) + "<>";
                    break;
                case E.LDWGE:
                case E.ANDGT:
                case E.ORGT:
                case E.LDFGE:
                case E.ANDFGT:
                    // GE and GT are shown as ">=", not ">". "LDWGE" becomes "LDW>=", "ORGT" becomes
                    // "OR>=", "ANDFGT" becomes "ANDF>=".
                    this.name = this.name.SafeSub(0, this.name.Length - 2) + ">=";
                    break;
                case E.LDWLE:
                case E.ANDLT:
                case E.ORLT:
                case E.LDFLE:
                case E.ANDFLT:
                    // LE and LT are shown as "<=": "ANDLT" becomes "AND<=", "LDFLE" becomes "LDF<=".
                    this.name = this.name.SafeSub(0, this.name.Length - 2) + "<=";
                    break;
                case E.LDWG:
                case E.ANDG:
                case E.ORG:
                case E.LDFG:
                case E.ANDFG:
                    // The one-letter suffix G is the strict comparison. Only one character is cut:
                    // "LDWG" becomes "LDW>", "ANDFG" becomes "ANDF>".
                    this.name = this.name.SafeSub(0, this.name.Length - 1) + ">";
                    break;
                case E.LDWL:
                case E.ANDL:
                case E.ORL:
                case E.LDFL:
                case E.ANDFL:
                    // One-letter suffix L: "ORL" becomes "OR<", "LDWL" becomes "LDW<".
                    this.name = this.name.SafeSub(0, this.name.Length - 1) + "<";
                    break;
                // LDSEQ and LDSNE are replaced outright instead of trimmed. Both fall to the NULL
                // outline and the default help branch, so their pages come out as S=.md and S<>.md
                // in that outline's folder.
                case E.LDSEQ:
                    this.name = "S=";
                    break;
                case E.LDSNE:
                    this.name = "S<>";
                    break;
            }

            // Sets how each kind is turned into code, once for ctypesimu and once for ctypefinal.
            // The kind can be Inline, Call, CallExtern, a combination, or Unsupported from the
            // default branch. HasCondition is set per build and can differ between the two.
            // CallName is assigned only in some branches.
            switch (_e)
            {
                // Largest Inline group, with HasCondition true in both builds. CALL is coded
                // Inline here, while CALLP and CALLS use Call. FILLD2 and LOOP are set up here but
                // later marked unusable.
                case E.FLT:
                case E.FLTD:
                case E.INT:
                case E.BIN:
                case E.BCD:
                case E.DINT:
                case E.SWAP:
                case E.ADD:
                case E.ADDP:
                case E.SUB:
                case E.SUBP:
                case E.MUL:
                case E.MULP:
                case E.MULD:
                case E.DIV:
                case E.DIVP:
                case E.DIVD:
                case E.INC:
                case E.INCP:
                case E.DEC:
                case E.DECP:
                case E.CALL:
                case E.SHL:
                case E.SHLP:
                case E.SHR:
                case E.SHRP:
                case E.ROL:
                case E.ROLP:
                case E.ROR:
                case E.RORP:
                case E.MULDIV:
                case E.NEG:
                case E.NEGP:
                case E.MOVF:
                case E.ABS:
                case E.ABSP:
                case E.SEGD:
                case E.SEGL:
                case E.GRY:
                case E.GRYP:
                case E.GRYD:
                case E.GRYDP:
                case E.SFRD:
                case E.SFWR:
                case E.SFRDP:
                case E.SFWRP:
                case E.SFFD:
                case E.SFFW:
                case E.SER:
                case E.SERP:
                case E.SERD:
                case E.SUM:
                case E.SUMP:
                case E.SUMD:
                case E.MIN:
                case E.MINP:
                case E.MIND:
                case E.MAX:
                case E.MAXP:
                case E.MAXD:
                case E.AVE:
                case E.AVEP:
                case E.AVED:
                case E.RCL:
                case E.RCLP:
                case E.RCR:
                case E.RCRP:
                case E.BSET:
                case E.BRST:
                case E.FILLD2:
                case E.BCDP:
                case E.BINP:
                case E.LIMIT:
                case E.LIMITP:
                case E.LIMITD:
                case E.BAND:
                case E.BANDP:
                case E.BANDD:
                case E.ZONE:
                case E.ZONEP:
                case E.ZONED:
                case E.SCL:
                case E.SCLP:
                case E.SCLD:
                case E.SCL2:
                case E.SCL2P:
                case E.SCL2D:
                case E.ASIN:
                case E.ASINP:
                case E.ASIND:
                case E.RAD:
                case E.RADP:
                case E.N2SC:
                case E.N2SCP:
                case E.S2NC:
                case E.S2NCP:
                case E.N2SCF:
                case E.S2NCF:
                case E.XNRW:
                case E.XNRWP:
                case E.N2SCD:
                case E.S2NCD:
                case E.CSV2NUM:
                case E.NUM2CSV:
                case E.NUM2C:
                case E.C2NUM:
                case E.L2LWH:
                case E.PKLWH:
                case E.TRST1:
                case E.TRST2:
                case E.ATRST:
                case E.ATRST2:
                case E.ATRSTSTR:
                case E.LOOP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // Clock kinds get the same Inline setting as the group above through a separate
                // case group.
                case E.TRD:
                case E.TWR:
                case E.TADD:
                case E.TSUB:
                case E.HTOS:
                case E.STOH:
                case E.TCMP:
                case E.TZCP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // Inline for ctypesimu but CallExtern for ctypefinal, and the condition flag is
                // split too: true for ctypesimu, false for ctypefinal. FOR is in this group, while
                // NEXT and BREAK are plain Call.
                case E.FOR:
                case E.MODBUSSLAVE:
                case E.SERIAL:
                case E.PLSF_:
                case E.PWM_:
                case E.PLSY_:
                case E.PLSR_:
                case E.PLSRD:
                case E.PLSA_:
                case E.PLSAP:
                case E.PLSV:
                case E.ZRN_:
                case E.DSZR:
                case E.DRVI_:
                case E.DRVA_:
                case E.DRVC:
                case E.HMILINEI:
                case E.HMILINEF:
                case E.PLSSTOP:
                case E.ABSRD:
                case E.PLSNEXT:
                case E.HCNT:
                case E.HCNTRST:
                case E.HCMP:
                case E.HSCS:
                case E.HMIARC:
                case E.AXISSTAT:
                case E.CAMSET:
                case E.CAMSTART:
                case E.ETHERNET:
                case E.TECAM:
                case E.TECAMP:
                case E.HSCR:
                case E.HSZ:
                case E.P1SRD:
                case E.P1SRDP:
                case E.P1SFR:
                case E.P1SFRP:
                case E.P2SRD:
                case E.P2SRDP:
                case E.P2SFR:
                case E.P2SFRP:
                case E.FILEWRITE:
                case E.FILEREAD:
                case E.FILETABLEWRITE:
                case E.FILETABLEREAD:
                case E.FILECOPY:
                case E.FILEDELETE:
                case E.FILEVALIDATION:
                case E.FILEEXIST:
                case E.FILESIZE:
                case E.FILERENAME:
                case E.DIRCREATE:
                case E.DIRDELETE:
                case E.FORMATSD:
                case E.GETCPUTIME:
                case E.SETCPUTIME:
                case E.REBOOTCPU:
                case E.NETWORKSETM:
                case E.NETWORKSETS:
                case E.NETWORKSTART:
                case E.LOGSTART:
                case E.LOGSTOP:
                case E.LOGWRITE:
                case E.RECIPEREAD:
                case E.RECIPEWRITE:
                case E.ALARMSET:
                case E.ALARMRST:
                case E.CANOPEN:
                case E.SDO_READ:
                case E.SDO_WRITE:
                case E.PDOMAP:
                case E.ECATREAD:
                case E.ECATWRITE:
                case E.ECATSTATE:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.CallExtern);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = false;
                    break;
                // ARCZ is Inline for ctypesimu but Call for ctypefinal, with no CallName assigned,
                // unlike ARCI and ARCF, which share _CI_POLYLINEI or _CI_POLYLINEF below.
                case E.ARCZ:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = false;
                    break;
                // Same Inline and CallExtern split as the group above, but HasCondition stays true
                // for ctypefinal as well. TAN appears only here; the outline and help switches
                // handle it through their defaults.
                case E.SQRT:
                case E.SQRTP:
                case E.SIN:
                case E.COS:
                case E.TAN:
                case E.EXP:
                case E.LOG:
                case E.LN:
                case E.POW:
                case E.ATAN:
                case E.INTI:
                case E.INTD:
                case E.INTR:
                case E.MOD:
                case E.MODP:
                case E.HYPOT:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.CallExtern);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // Bit contacts, coils and WSFT are Call in both builds with no condition flag and
                // no CallName assigned.
                case E.LD:
                case E.LDI:
                case E.AND:
                case E.ANI:
                case E.OR:
                case E.ORI:
                case E.OUT:
                case E.SET:
                case E.OUTT:
                case E.OUTTH:
                case E.OUTC:
                case E.OUTCH:
                case E.MC:
                case E.MCR:
                case E.RST:
                case E.PLS:
                case E.LDB:
                case E.LDBI:
                case E.WSFT:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                // The comparison contacts get the same Call setting without condition as the bit
                // contacts, through a separate case group.
                case E.LDWEQ:
                case E.LDWNE:
                case E.LDWGE:
                case E.LDWLE:
                case E.LDWG:
                case E.LDWL:
                case E.ANDEQ:
                case E.ANDNE:
                case E.ANDGT:
                case E.ANDLT:
                case E.ANDG:
                case E.ANDL:
                case E.OREQ:
                case E.ORNE:
                case E.ORGT:
                case E.ORLT:
                case E.ORG:
                case E.ORL:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                // These string kinds get a Call setting here but are listed in the final switch,
                // so they end with isused false.
                case E.SMOV:
                case E.SMOVP:
                case E.SCOPY:
                case E.SCMP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                // CALLP is Call with a condition in both builds, unlike CALL, which is in the
                // Inline group.
                case E.CALLP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // ATCH is the only interrupt kind with different routine names per build: _atch
                // for ctypesimu and _CI_INTR_ATCH for ctypefinal.
                case E.ATCH:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_atch";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_CI_INTR_ATCH";
                    ctypefinal.HasCondition = true;
                    break;
                case E.RET:
                case E.IRET:
                case E.WDT:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                // MOV, MOVP and MOVD are Call with a condition; MOVF is in the Inline group
                // instead.
                case E.MOV:
                case E.MOVP:
                case E.MOVD:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // ENCO and DECO use the same named routine for both builds, so simulation and
                // final code call the same symbol.
                case E.ENCO:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_enco_b";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_enco_b";
                    ctypefinal.HasCondition = true;
                    break;
                case E.DECO:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_deco_b";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_deco_b";
                    ctypefinal.HasCondition = true;
                    break;
                // Each exchange variant has its own routine name, shared by both builds: _xchd,
                // _xchf and, for plain XCH, _xchw.
                case E.XCHD:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_xchd";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_xchd";
                    ctypefinal.HasCondition = true;
                    break;
                case E.XCHF:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_xchf";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_xchf";
                    ctypefinal.HasCondition = true;
                    break;
                case E.XCH:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_xchw";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_xchw";
                    ctypefinal.HasCondition = true;
                    break;
                // Timers use Call for ctypesimu and CallExtern for ctypefinal, neither with a
                // condition flag.
                case E.TON:
                case E.TOF:
                case E.TP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.CallExtern);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                // Each counter variant calls its own routine, the same name in both builds, with
                // no condition flag.
                case E.CTU:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_ctu";
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_ctu";
                    ctypefinal.HasCondition = false;
                    break;
                case E.CTD:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_ctd";
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_ctd";
                    ctypefinal.HasCondition = false;
                    break;
                case E.CTUD:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_ctud";
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_ctud";
                    ctypefinal.HasCondition = false;
                    break;
                // NEXT and BREAK are plain Call without condition, while FOR is in the Inline and
                // CallExtern group.
                case E.NEXT:
                case E.BREAK:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                // ZRST and ZRSTP are only set up here. The outline switch leaves them under NULL,
                // and the help switch gives them ZRST.md and ZRSTP.md in that folder.
                case E.ZRST:
                case E.ZRSTP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                // CJP has no condition flag, while CJ_ below is grouped with EI and DI and has
                // one; both share CJ.md in the help switch.
                case E.CJP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                case E.CJ_:
                case E.EI:
                case E.DI:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // IST calls _ist in both builds with a condition flag.
                case E.IST:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_ist";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_ist";
                    ctypefinal.HasCondition = true;
                    break;
                // JUMP gets a Call setting here, but the final switch marks it unusable.
                case E.JUMP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // TECALET appears only in this switch. It keeps its identifier as name, falls to
                // the NULL outline, and gets TECALET.md as its help path in that folder.
                case E.TECALET:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // Bit shifts call _bitshl or _bitshr with a condition flag; the word shifts SHL
                // and SHR are in the Inline group.
                case E.SFTL:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_bitshl";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_bitshl";
                    ctypefinal.HasCondition = true;
                    break;
                case E.SFTR:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_bitshr";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_bitshr";
                    ctypefinal.HasCondition = true;
                    break;
                // Each comparison instruction variant calls a routine of its own, with the same
                // name in both builds. The CMP and ZCP names differ only in their last letter.
                case E.CMP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_cmpw";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_cmpw";
                    ctypefinal.HasCondition = true;
                    break;
                case E.CMPD:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_cmpd";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_cmpd";
                    ctypefinal.HasCondition = true;
                    break;
                case E.CMPF:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_cmpf";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_cmpf";
                    ctypefinal.HasCondition = true;
                    break;
                case E.ZCP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_zcpw";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_zcpw";
                    ctypefinal.HasCondition = true;
                    break;
                case E.ZCPD:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_zcpd";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_zcpd";
                    ctypefinal.HasCondition = true;
                    break;
                case E.ZCPF:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_zcpf";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_zcpf";
                    ctypefinal.HasCondition = true;
                    break;
                // Word logic is Call with a condition in both builds, with no CallName assigned.
                case E.INVW:
                case E.INVWP:
                case E.ANDW:
                case E.ANDWP:
                case E.ORW:
                case E.ORWP:
                case E.XORW:
                case E.XORWP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // These fieldbus kinds call named routines, the same for both builds, with no
                // condition flag, unlike MODBUSSLAVE, which is in the Inline and CallExtern group.
                case E.MODBUSMASTER:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_CI_MODBUS_MASTER";
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_CI_MODBUS_MASTER";
                    ctypefinal.HasCondition = false;
                    break;
                case E.MBUSTCP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_CI_MBUSTCP";
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_CI_MBUSTCP";
                    ctypefinal.HasCondition = false;
                    break;
                case E.SDO_MODBUS:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_CI_SDO_MODBUS";
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_CI_SDO_MODBUS";
                    ctypefinal.HasCondition = false;
                    break;
                // PID keeps no CallName and moves to CallExtern for ctypefinal, while EPID stays
                // Call with _epid for ctypesimu and _CI_EPID for ctypefinal.
                case E.PID:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.CallExtern);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                case E.EPID:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_epid";
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_CI_EPID";
                    ctypefinal.HasCondition = false;
                    break;
                // Integer line, polyline and arc are Inline for ctypesimu, but their ctypefinal
                // calls one shared routine, _CI_POLYLINEI. Only ctypefinal gets a CallName.
                case E.POLYLINEI:
                case E.LINEI:
                case E.ARCI:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_CI_POLYLINEI";
                    ctypefinal.HasCondition = false;
                    break;
                // The float counterparts follow the same pattern with the shared routine
                // _CI_POLYLINEF.
                case E.POLYLINEF:
                case E.LINEF:
                case E.ARCF:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_CI_POLYLINEF";
                    ctypefinal.HasCondition = false;
                    break;
                // HMIPLINE follows the same pattern with _CI_HMIPLINE, while HMILINEI and HMILINEF
                // are in the Inline and CallExtern group.
                case E.HMIPLINE:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_CI_HMIPLINE";
                    ctypefinal.HasCondition = false;
                    break;
                // TRDS, TWRS, TSEC and RSEC each call a routine of the same name in lower case
                // with an underscore prefix, in both builds.
                case E.TRDS:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_trds";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_trds";
                    ctypefinal.HasCondition = true;
                    break;
                case E.TWRS:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_twrs";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_twrs";
                    ctypefinal.HasCondition = true;
                    break;
                case E.TSEC:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_tsec";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_tsec";
                    ctypefinal.HasCondition = true;
                    break;
                case E.RSEC:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_rsec";
                    ctypesimu.HasCondition = true;
                    ctypefinal.CallName = "_rsec";
                    ctypefinal.HasCondition = true;
                    break;
                // Block move and fill move are Call with a condition, with no CallName.
                case E.MVBLK:
                case E.MVBLKP:
                case E.FMOV:
                case E.FMOVP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // SORT and SORTTYPE use Call for ctypesimu and CallExtern for ctypefinal, but the
                // final switch marks both unusable.
                case E.SORT:
                case E.SORTTYPE:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.CallExtern);
                    ctypesimu.HasCondition = false;
                    ctypefinal.HasCondition = false;
                    break;
                // DVIT calls _CI_DVIT in both builds without condition, although its outline is
                // Pulse like the Inline and CallExtern motion kinds.
                case E.DVIT:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.CallName = "_CI_DVIT";
                    ctypesimu.HasCondition = false;
                    ctypefinal.CallName = "_CI_DVIT";
                    ctypefinal.HasCondition = false;
                    break;
                // CALLS is Call with a condition in both builds.
                case E.CALLS:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // RANDGET and RANDGETP are the only kinds whose code kind combines two enum values
                // with a bitwise OR, for both builds.
                case E.RANDGET:
                case E.RANDGETP:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Call | Enum_ILadUnitCType.Inline);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Call | Enum_ILadUnitCType.Inline);
                    ctypesimu.HasCondition = true;
                    ctypefinal.HasCondition = true;
                    break;
                // Every kind not listed gets Unsupported for both builds, for example HLINE,
                // VLINE, SR, the LDF comparisons and the network kinds.
                default:
                    ctypesimu = new LadUnitCType(Enum_ILadUnitCType.Unsupported);
                    ctypefinal = new LadUnitCType(Enum_ILadUnitCType.Unsupported);
                    break;
            }

            //=================================================================================================
            // ValRange
            //=================================================================================================
            switch (_e)
            {
                // Each range entry receives this instance and two numbers. The OUTT group adds one
                // entry with 0 and 1; kinds not listed in this switch get no entries.
                case E.OUTT:
                case E.OUTTH:
                case E.OUTC:
                case E.OUTCH:
                    this.ranges.Add(new LadValRangeInfo(this, 0, 1));
                    break;
                // Block moves add two entries, with 0 and 2 and with 1 and 2.
                case E.MVBLK:
                case E.MVBLKP:
                    this.ranges.Add(new LadValRangeInfo(this, 0, 2));
                    this.ranges.Add(new LadValRangeInfo(this, 1, 2));
                    break;
                // Bit shifts add two entries, with 0 and 3 and with 1 and 2.
                case E.SFTL:
                case E.SFTR:
                    this.ranges.Add(new LadValRangeInfo(this, 0, 3));
                    this.ranges.Add(new LadValRangeInfo(this, 1, 2));
                    break;
                // Fill moves add a single entry with 1 and 2.
                case E.FMOV:
                case E.FMOVP:
                    this.ranges.Add(new LadValRangeInfo(this, 1, 2));
                    break;
                case E.TRD:
                case E.TWR:
                    // TRD and TWR pass -1 as the last constructor argument and set NC = 8 instead.
                    // TRDS and TWRS, which call routines of their own, get no range entry.
                    this.ranges.Add(new LadValRangeInfo(this, 0, -1) { NC = 8 });
                    break;
                // CMP variants add one entry with 2 and -1, then set NC to 3 through the
                // initializer after the constructor runs.
                case E.CMP:
                case E.CMPD:
                case E.CMPF:
                    this.ranges.Add(new LadValRangeInfo(this, 2, -1) { NC = 3 });
                    break;
                // ZCP variants do the same as CMP but start from 3 instead of 2; NC is again 3.
                case E.ZCP:
                case E.ZCPD:
                case E.ZCPF:
                    this.ranges.Add(new LadValRangeInfo(this, 3, -1) { NC = 3 });
                    break;
            }

            //=================================================================================================
            // 立ち上がりエッジ
            //=================================================================================================
            {
                // Only kinds still drawn as OutputRect qualify, which means exactly the kinds the
                // shape switch did not match. Input, Output, Special and line shapes never reach
                // the inner test.
                if (this.shape.E == Enum_ILadUnitShape.OutputRect)
                {
                    var ty = e;
                    // MC and MCR keep OutputRect but are excluded by name, and IsLabel can exclude
                    // more. For example, MOV sets canrisingedge to true, LD never reaches this
                    // test, and MC fails the second check and stays false.
                    if (ty != E.MC && ty != E.MCR && !this.IsLabel) this.canrisingedge = true;
                }
            }

            //=================================================================================================
            // デフォルト引数
            //=================================================================================================
            switch (_e)
            {
                // Coil timers and counters get one LadUnitDefaultArgument built from 1 and the
                // text "K1".
                case E.OUTT:
                case E.OUTTH:
                case E.OUTC:
                case E.OUTCH:
                    // 正数1
                    this.defargs.Add(new LadUnitDefaultArgument(1, "K1"));
                    break;
                // Increment and decrement kinds get one LadUnitCopyArgument built from 0 and 1.
                case E.INC:
                case E.INCP:
                case E.DEC:
                case E.DECP:
                    // 入力値1を代入
                    this.defargs.Add(new LadUnitCopyArgument(0, 1));
                    break;
                // These kinds get one LadUnitCopyArgument built from 0 and 2. MUL and DIV without
                // suffix are not listed, so they get no default argument.
                case E.SQRT:
                case E.SQRTP:
                case E.ADD:
                case E.ADDP:
                case E.SUB:
                case E.SUBP:
                case E.MULP:
                case E.MULD:
                case E.DIVP:
                case E.DIVD:
                case E.SHL:
                case E.SHLP:
                case E.SHR:
                case E.SHRP:
                case E.ROL:
                case E.ROLP:
                case E.ROR:
                case E.RORP:
                case E.RANDGET:
                case E.RANDGETP:
                    // 入力値2を代入
                    this.defargs.Add(new LadUnitCopyArgument(0, 2));
                    break;
            }

            //=================================================================================================
            // 拡張
            //=================================================================================================
            {
                switch (_e)
                {
                    // Each slot has a label, a number and a side. Numbering restarts at 0 for each
                    // side, so SR's left slots are S1 at 0 and R at 1, and OUT is 0 on the right.
                    // All five kinds handled here are also in the final switch and end with isused
                    // false.
                    case E.SR:
                        this.eas.Add(new LadEAType("S1", 0, Enum_LadEADirection.Left));
                        this.eas.Add(new LadEAType("R", 1, Enum_LadEADirection.Left));
                        this.eas.Add(new LadEAType("OUT", 0, Enum_LadEADirection.Right));
                        break;
                    // RS mirrors SR with the 1 moved to the reset label: S and R1 on the left, OUT
                    // on the right.
                    case E.RS:
                        this.eas.Add(new LadEAType("S", 0, Enum_LadEADirection.Left));
                        this.eas.Add(new LadEAType("R1", 1, Enum_LadEADirection.Left));
                        this.eas.Add(new LadEAType("OUT", 0, Enum_LadEADirection.Right));
                        break;
                    // Up and down counters get only left slots: the count input at 0 and R at 1.
                    case E.UDC:
                        this.eas.Add(new LadEAType("CU", 0, Enum_LadEADirection.Left));
                        this.eas.Add(new LadEAType("R", 1, Enum_LadEADirection.Left));
                        break;
                    case E.DDC:
                        this.eas.Add(new LadEAType("CD", 0, Enum_LadEADirection.Left));
                        this.eas.Add(new LadEAType("R", 1, Enum_LadEADirection.Left));
                        break;
                    // UDDC has both count inputs before the reset, so R moves to number 2.
                    case E.UDDC:
                        this.eas.Add(new LadEAType("CU", 0, Enum_LadEADirection.Left));
                        this.eas.Add(new LadEAType("CD", 1, Enum_LadEADirection.Left));
                        this.eas.Add(new LadEAType("R", 2, Enum_LadEADirection.Left));
                        break;
                }
            }

            //=================================================================================================
            // ヘルプのアドレス名 カスタマイズ
            //=================================================================================================

            // 比較
            switch (_e)
            {
                // Every path is built from the outline's HelpUrl, so the outline switch must run
                // before this one. Variants of one instruction share a page: LDWEQ, ANDEQ and OREQ
                // all resolve to "<outline folder>\E.md". GE/GT, LE/LT, G and L map to GE, LE, G and L
                // pages, matching the ">=", "<=", ">" and "<" names given above. A type that fell
                // to the UnDefined outline still gets a path, under that outline's folder.
                case E.LDWEQ:
                case E.ANDEQ:
                case E.OREQ:
                    this.helpurl = $"{this.outline.HelpUrl}\\E.md";
                    break;
                case E.LDWNE:
                case E.ANDNE:
                case E.ORNE:
                    this.helpurl = $"{this.outline.HelpUrl}\\NE.md";
                    break;
                case E.LDWGE:
                case E.ANDGT:
                case E.ORGT:
                    this.helpurl = $"{this.outline.HelpUrl}\\GE.md";
                    break;
                case E.LDWLE:
                case E.ANDLT:
                case E.ORLT:
                    this.helpurl = $"{this.outline.HelpUrl}\\LE.md";
                    break;
                case E.LDWG:
                case E.ANDG:
                case E.ORG:
                    this.helpurl = $"{this.outline.HelpUrl}\\G.md";
                    break;
                case E.LDWL:
                case E.ANDL:
                case E.ORL:
                    this.helpurl = $"{this.outline.HelpUrl}\\L.md";
                    break;
                // All three CMP variants share CMP.md, and the ZCP variants below share ZCP.md,
                // both under the Compare folder.
                case E.CMP:
                case E.CMPD:
                case E.CMPF:
                    this.helpurl = $"{this.outline.HelpUrl}\\CMP.md";
                    break;
                case E.ZCP:
                case E.ZCPD:
                case E.ZCPF:
                    this.helpurl = $"{this.outline.HelpUrl}\\ZCP.md";
                    break;
                // Only MOV, MOVP and MOVD share MOV.md; MOVF falls to the default and gets
                // MOVF.md.
                case E.MOV:
                case E.MOVP:
                case E.MOVD:
                    this.helpurl = $"{this.outline.HelpUrl}\\MOV.md";
                    break;
                case E.MVBLK:
                case E.MVBLKP:
                    this.helpurl = $"{this.outline.HelpUrl}\\MVBLK.md";
                    break;
                case E.FMOV:
                case E.FMOVP:
                    this.helpurl = $"{this.outline.HelpUrl}\\FMOV.md";
                    break;
                case E.SORT:
                case E.SORTTYPE:
                    this.helpurl = $"{this.outline.HelpUrl}\\SORT.md";
                    break;
                case E.XCH:
                case E.XCHD:
                case E.XCHF:
                    this.helpurl = $"{this.outline.HelpUrl}\\XCH.md";
                    break;
                case E.BCD:
                case E.BCDP:
                    this.helpurl = $"{this.outline.HelpUrl}\\BCD.md";
                    break;
                case E.BIN:
                case E.BINP:
                    this.helpurl = $"{this.outline.HelpUrl}\\BIN.md";
                    break;
                case E.GRY:
                case E.GRYP:
                case E.GRYD:
                case E.GRYDP:
                    this.helpurl = $"{this.outline.HelpUrl}\\GRY.md";
                    break;
                // The word read variants and SFFD share SFRD.md, and SFFW shares SFWR.md in the
                // next case.
                case E.SFRD:
                case E.SFRDP:
                case E.SFFD:
                    this.helpurl = $"{this.outline.HelpUrl}\\SFRD.md";
                    break;
                case E.SFWR:
                case E.SFWRP:
                case E.SFFW:
                    this.helpurl = $"{this.outline.HelpUrl}\\SFWR.md";
                    break;
                case E.SER:
                case E.SERP:
                case E.SERD:
                    this.helpurl = $"{this.outline.HelpUrl}\\SER.md";
                    break;
                case E.SUM:
                case E.SUMP:
                case E.SUMD:
                    this.helpurl = $"{this.outline.HelpUrl}\\SUM.md";
                    break;
                case E.AVE:
                case E.AVEP:
                case E.AVED:
                    this.helpurl = $"{this.outline.HelpUrl}\\AVE.md";
                    break;
                case E.MIN:
                case E.MINP:
                case E.MIND:
                    this.helpurl = $"{this.outline.HelpUrl}\\MIN.md";
                    break;
                case E.MAX:
                case E.MAXP:
                case E.MAXD:
                    this.helpurl = $"{this.outline.HelpUrl}\\MAX.md";
                    break;
                // HLINE and VLINE are the only kinds given an empty help path, so the default
                // branch never builds a page name for them.
                case E.HLINE:
                case E.VLINE:
                    this.helpurl = string.Empty;
                    break;
                case E.BAND:
                case E.BANDP:
                case E.BANDD:
                    this.helpurl = $"{this.outline.HelpUrl}\\BAND.md";
                    break;
                case E.LIMIT:
                case E.LIMITP:
                case E.LIMITD:
                    this.helpurl = $"{this.outline.HelpUrl}\\LIMIT.md";
                    break;
                // All six scaling variants, including SCL2, SCL2P and SCL2D, share SCL.md.
                case E.SCL:
                case E.SCLP:
                case E.SCLD:
                case E.SCL2:
                case E.SCL2P:
                case E.SCL2D:
                    this.helpurl = $"{this.outline.HelpUrl}\\SCL.md";
                    break;
                case E.ZONE:
                case E.ZONEP:
                case E.ZONED:
                    this.helpurl = $"{this.outline.HelpUrl}\\ZONE.md";
                    break;
                case E.ABS:
                case E.ABSP:
                    this.helpurl = $"{this.outline.HelpUrl}\\ABS.md";
                    break;
                case E.ADD:
                case E.ADDP:
                    this.helpurl = $"{this.outline.HelpUrl}\\ADD.md";
                    break;
                case E.DEC:
                case E.DECP:
                    this.helpurl = $"{this.outline.HelpUrl}\\DEC.md";
                    break;
                case E.DIV:
                case E.DIVP:
                case E.DIVD:
                    this.helpurl = $"{this.outline.HelpUrl}\\DIV.md";
                    break;
                case E.INC:
                case E.INCP:
                    this.helpurl = $"{this.outline.HelpUrl}\\INC.md";
                    break;
                case E.MUL:
                case E.MULP:
                case E.MULD:
                    this.helpurl = $"{this.outline.HelpUrl}\\MUL.md";
                    break;
                case E.SUB:
                case E.SUBP:
                    this.helpurl = $"{this.outline.HelpUrl}\\SUB.md";
                    break;
                case E.ANDW:
                case E.ANDWP:
                    this.helpurl = $"{this.outline.HelpUrl}\\ANDW.md";
                    break;
                case E.INVW:
                case E.INVWP:
                    this.helpurl = $"{this.outline.HelpUrl}\\INVW.md";
                    break;
                case E.NEG:
                case E.NEGP:
                    this.helpurl = $"{this.outline.HelpUrl}\\NEG.md";
                    break;
                case E.XORW:
                case E.XORWP:
                    this.helpurl = $"{this.outline.HelpUrl}\\XORW.md";
                    break;
                case E.XNRW:
                case E.XNRWP:
                    this.helpurl = $"{this.outline.HelpUrl}\\XNRW.md";
                    break;
                // CJP is listed so that it shares CJ.md. Without this case the default would give
                // CJP.md, and CJ_ would give CJ.md anyway from its renamed name.
                case E.CJ_:
                case E.CJP:
                    this.helpurl = $"{this.outline.HelpUrl}\\CJ.md";
                    break;
                // The float arc shares the integer arc's page, ARCI.md. ARCZ is not listed and
                // gets ARCZ.md from the default.
                case E.ARCF:
                case E.ARCI:
                    this.helpurl = $"{this.outline.HelpUrl}\\ARCI.md";
                    break;
                // PLSRD and PLSA_ share PLSR.md, while PLSAP is not listed and gets PLSAP.md from
                // the default.
                case E.PLSR_:
                case E.PLSRD:
                case E.PLSA_:
                    this.helpurl = $"{this.outline.HelpUrl}\\PLSR.md";
                    break;
                // LINEF shares LINEI.md, and POLYLINEF shares POLYLINEI.md in the next case.
                case E.LINEF:
                case E.LINEI:
                    this.helpurl = $"{this.outline.HelpUrl}\\LINEI.md";
                    break;
                case E.POLYLINEF:
                case E.POLYLINEI:
                    this.helpurl = $"{this.outline.HelpUrl}\\POLYLINEI.md";
                    break;
                case E.TECAM:
                case E.TECAMP:
                    this.helpurl = $"{this.outline.HelpUrl}\\TECAM.md";
                    break;
                case E.RCL:
                case E.RCLP:
                    this.helpurl = $"{this.outline.HelpUrl}\\RCL.md";
                    break;
                case E.RCR:
                case E.RCRP:
                    this.helpurl = $"{this.outline.HelpUrl}\\RCR.md";
                    break;
                case E.ROL:
                case E.ROLP:
                    this.helpurl = $"{this.outline.HelpUrl}\\ROL.md";
                    break;
                case E.ROR:
                case E.RORP:
                    this.helpurl = $"{this.outline.HelpUrl}\\ROR.md";
                    break;
                case E.SHL:
                case E.SHLP:
                    this.helpurl = $"{this.outline.HelpUrl}\\SHL.md";
                    break;
                case E.SHR:
                case E.SHRP:
                    this.helpurl = $"{this.outline.HelpUrl}\\SHR.md";
                    break;
                case E.ASIN:
                case E.ASINP:
                case E.ASIND:
                    this.helpurl = $"{this.outline.HelpUrl}\\ASIN.md";
                    break;
                case E.RAD:
                case E.RADP:
                    this.helpurl = $"{this.outline.HelpUrl}\\RAD.md";
                    break;
                // Uses the name after renaming. For example, PLSF_ becomes "PLSF" and gets
                // "<HelpUrl>\PLSF.md" under Pulse, and TAN gets TAN.md under the NULL outline's
                // folder.
                default:
                    this.helpurl = $"{this.outline.HelpUrl}\\{name}.md";
                    break;
            }

            //=================================================================================================
            // 以下使用不可
            //=================================================================================================
            switch (_e)
            {
                // Marks kinds unusable by setting isused to false. Nothing else is undone, so
                // these kinds keep the shape, outline, name, code kinds, ranges, slots and help
                // path set above.
                case E.FILL:
                case E.INC2:
                case E.DEC2:
                case E.INCP2:
                case E.DECP2:
                case E.FILL2:
                case E.FILLD2:
                case E.JUMP:
                case E.LDEQP:
                case E.LDDEQ:
                case E.LDNEP:
                case E.LDDNE:
                case E.LDGTP:
                case E.LDDGE:
                case E.LDLTP:
                case E.LDDLE:
                case E.ANDEQP:
                case E.ANDEQD:
                case E.ANDNEP:
                case E.LDFEQ:
                case E.LDFNE:
                case E.LDFGE:
                case E.LDFLE:
                case E.LDFG:
                case E.LDFL:
                case E.ANDFE:
                case E.ANDFNE:
                case E.ANDFGT:
                case E.ANDFLT:
                case E.ANDFG:
                case E.ANDFL:
                case E.ANDNED:
                case E.ANDGTP:
                case E.ANDGTD:
                case E.ANDLTP:
                case E.ANDLTD:
                case E.OREQP:
                case E.OREQD:
                case E.ORNEP:
                case E.TMOV:
                case E.ORNED:
                case E.ORGTP:
                case E.ORGTD:
                case E.ORLTP:
                case E.ORLTD:
                case E.ANDEQF:
                case E.ANDNEF:
                case E.ANDGTF:
                case E.ANDLTF:
                case E.OREQF:
                case E.ORNEF:
                case E.ORGTF:
                case E.ORLTF:
                case E.BLKEQ:
                case E.BLKEQP:
                case E.STR:
                case E.VAL:
                case E.CHR:
                case E.ASC_:
                case E.LEN:
                case E.HEX_:
                case E.LEFT:
                case E.RIGHT:
                case E.MIDR:
                case E.MIDW:
                case E.INSTR:
                case E.STRADD:
                case E.DELS:
                case E.DELSP:
                case E.SRCH:
                case E.SREP:
                case E.SMOV:
                case E.SMOVP:
                case E.SCOPY:
                case E.SCMP:
                case E.SSUB:
                case E.SLEN:
                case E.NEW:
                case E.APPLY:
                case E.MDEND:
                case E.VEXIT:
                case E.MATPLANE1:
                case E.MATPLANE2:
                case E.MATVERTICAL:
                case E.PITCHING:
                case E.STATCONS:
                case E.STRMOV:
                case E.SFCERR:
                case E.SFCSYS:
                case E.SFCPROG:
                case E.SFCRPE:
                case E.SHIFT:
                case E.SFLR:
                case E.SFREN:
                case E.INIT:
                case E.FSET:
                case E.GSET:
                case E.FRST:
                case E.SR:
                case E.RS:
                case E.GRTT:
                case E.FSWCH:
                case E.GSWCH:
                case E.CLRFLSH:
                case E.OPCHG:
                case E.STCHG:
                case E.JUMPF:
                case E.JUMPG:
                case E.GIN:
                case E.GOT:
                case E.PPOSJ:
                case E.PPOST:
                case E.PPOSC:
                case E.PPOSCM:
                case E.PPPOS:
                case E.SPMOD:
                case E.SLDO:
                case E.UDC:
                case E.DDC:
                case E.UDDC:
                case E.SPUTMC:
                case E.SPDELC:
                case E.SPWRMC:
                case E.SPCHG:
                case E.MDPLACEMENT:
                case E.VPLACE:
                case E.NESTINGRECT:
                case E.NESTINGRECTS:
                case E.NESTINGOUTLINE:
                case E.NESTINGOUTLINES:
                case E.NESTINGQ:
                case E.NESTINGQS:
                case E.NESTINGQK:
                case E.NESTINGQHD:
                case E.NESTING:
                case E.NESTINGS:
                case E.NESTINGA:
                case E.NESTINGP:
                case E.NESTINGL:
                case E.NESTINGR:
                case E.NESTINGAC:
                case E.NESTINGPC:
                case E.NESTINGLC:
                case E.NESTINGRC:
                case E.NESTING1:
                case E.NESTING1S:
                case E.NESTING1A:
                case E.NESTING1P:
                case E.NESTING1L:
                case E.NESTING1R:
                case E.NESTING1AC:
                case E.NESTING1PC:
                case E.NESTING1LC:
                case E.NESTING1RC:
                case E.NESTINGOUTLINEJP:
                case E.NESTINGOUTLINEKJP:
                // LDSEQ and LDSNE, set up above as Input contacts named "S=" and "S<>", are among
                // the kinds marked unusable here, as are SORT, SORTTYPE, LOOP and the whole
                // network group.
                case E.LDSEQ:
                case E.LDSNE:
                case E.NETSTAT:
                case E.SORT:
                case E.SORTTYPE:
                case E.LOOP:
                case E.ATRST2STR1:
                case E.ATRST2STR2:
                case E.SCJ:
                case E.SCJP:
                case E.SOCKOPEN:
                case E.SOCKCLOSE:
                case E.SOCKSEND:
                case E.SOCKRECV:
                case E.SOCKSTAT:
                case E.HTTPGET:
                case E.HTTPPOST:
                case E.MQTTPUB:
                case E.PLOW:
                case E.PHIGH:
                case E.ZZAF:
                case E.NOP:
                case E.YUSAN:
                case E.LDSFCINT:
                case E.LDSFCW:
                    // This is the only assignment that sets isused to false, and no later step
                    // sets it back to true.
                    isused = false;
                    break;
            }
        }

        #endregion
    }
}
