/*
 * Serializes one ladder unit to a compact byte form and rebuilds it from that form. Write chooses
 * an encoding from the unit's type, its thumb position and span, its spi value and three flag
 * fields it computes (label, unitlabel, valuelabel). Read receives the leading code byte as code
 * and mirrors each encoding, restoring those fields before handing the stream to a Build method.
 * Thumb positions are stored as deltas from the shared DALadExeContext.ThumbIndex, which both
 * methods advance past the unit, so units must be read back in the order they were written, from
 * the same starting context. LoadCallnames fills a static call-name lookup from the unit types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STs;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public partial class DALadDisasmUnit
    {
        /// <summary>
        /// Unit that Write encodes; its type, operands, Ex and PlsId decide which encoding is used.
        /// </summary>
        private ILadUnit one = null;
        /// <summary>
        /// Absolute thumb position of the unit; it is written as a delta from the context's running
        /// position and rebuilt as an absolute value by Read.
        /// </summary>
        private int thumbindex = 0;
        /// <summary>
        /// Number of thumb positions the unit spans; the short one-byte forms can hold only 1 to 8.
        /// </summary>
        private int thumbcount = 0;
        /// <summary>
        /// Written in the 0x00 form, for CALLM and for the labelled generic form; any non-zero
        /// value rules out the short forms.
        /// </summary>
        private int spi = 0;
        /// <summary>
        /// Bit 7 : have Value Label
        /// Bit 6 : have Unit Label
        /// </summary>
        private byte label = 0;
        /// <summary>
        /// 00 : Type 0
        /// 01 : Type 1
        /// 10 : Type 2
        /// 11 : Type 3
        /// Bit 2 : have PlsId
        /// </summary>
        private byte unitlabel = 0;
        /// <summary>
        /// Bit 4*Index seg : Hex
        /// </summary>
        private uint valuelabel = 0;
        /// <summary>
        /// Pulse id restored by Read for the four pulse types and for labelled units with the PlsId
        /// flag; Write takes the value from one.PlsId instead.
        /// </summary>
        private int plsid = 0;

        /// <summary>
        /// Rebuilds UnitTypeOfCallnames from LadUnitType.List, mapping each call name to a unit
        /// type.
        /// </summary>
        public static void LoadCallnames()
        {
            UnitTypeOfCallnames.Clear();
            foreach (LadUnitType tp in LadUnitType.List)
            {
                // Skips a type when masking its final C type with Call and CallExtern leaves a
                // value equal to Unsupported.
                if ((tp.CTypeFinal.E & (Enum_ILadUnitCType.Call | Enum_ILadUnitCType.CallExtern)) == Enum_ILadUnitCType.Unsupported) continue;
                // When two types share a call name, the first one in LadUnitType.List is kept.
                if (UnitTypeOfCallnames.ContainsKey(tp.CTypeFinal.CallName)) continue;
                UnitTypeOfCallnames.Add(tp.CTypeFinal.CallName, tp);
            }
        }

        public DALadDisasmUnit(ILadUnit _one)
        {
            one = _one;
        }

        public ILadUnit One { get { return one; } }

        public int ThumbIndex { get { return thumbindex; } set { thumbindex = value; } }
        public int ThumbCount { get { return thumbcount; } set { thumbcount = value; } }
        public int Spi { get { return spi; } set { spi = value; } }

        #region read/write

        /// <summary>
        /// The low two bits of unitlabel must equal the width for the data type: BOOL 0, BYTE and
        /// WCHAR 1, WORD and FLOAT 2, DWORD 3. Without label bit 6 no width was stored, so the
        /// result is false, as it is for any other data type.
        /// </summary>
        public bool IsUnitOf(Enum_IValDataType dat)
        {
            if ((label & 0b_0100_0000) == 0) return false;
            switch (dat)
            {
                case Enum_IValDataType.BOOL: return (unitlabel & 0b_0000_0011) == 0;
                case Enum_IValDataType.BYTE:
                case Enum_IValDataType.WCHAR: return (unitlabel & 0b_0000_0011) == 1;
                case Enum_IValDataType.WORD:
                case Enum_IValDataType.FLOAT: return (unitlabel & 0b_0000_0011) == 2;
                case Enum_IValDataType.DWORD: return (unitlabel & 0b_0000_0011) == 3;
                default: return false;
            }
        }

        /// <summary>
        /// Bit 2 : have PlsId
        /// </summary>
        public bool IsPlsId()
        {
            return (unitlabel & 0b_0000_0100) != 0;
        }

        /// <summary>
        /// Bit 4*Index seg : Hex
        /// </summary>
        public bool IsHex(int vi)
        {
            return ((valuelabel >> (vi * 4)) & 0b_0000_0000_0000_0000_0000_0000_0000_1111) == 0b_0000_0000_0000_0000_0000_0000_0000_0001;
        }

        /// <summary>
        /// Emits the flag data announced by label, in the order ReadLabel expects: the unitlabel
        /// byte when bit 6 is set, then, when bit 7 is set, the operand count and one byte per two
        /// operands. With 3 operands bt takes the values 0 and 2, so two bytes are written.
        /// </summary>
        protected void WriteLabel(DADMemoryStream ms)
        {
            if ((label & 0b_0100_0000) != 0)
            {
                ms.WriteByte(unitlabel);
            }
            if ((label & 0b_1000_0000) != 0)
            {
                // The count lets the reader know how many nibble bytes follow.
                ms.WriteNumber(one.Count);
                for (int bt = 0; bt < one.Count; bt += 2)
                {
                    // The cast keeps the low eight bits after the shift, which are the nibbles for
                    // operands bt and bt+1.
                    ms.WriteByte((byte)(valuelabel >> (bt * 4)));
                }
            }
        }

        /// <summary>
        /// Encodes one into the stream and advances exectx past it. Every form starts with a code
        /// byte that Read switches on.
        /// </summary>
        public void Write(DADMemoryStream ms, DALadExeContext exectx)
        {
            var mc = MC.Pro.Device.Cpu;
            // Delta from the end of the previous unit; e.g. a context at 10 and thumbindex 12 give
            // tind 2.
            int tind = thumbindex - exectx.ThumbIndex;
            int tc = thumbcount;
            // Moves the shared position to the end of this unit so the next unit's delta is
            // measured from here; Read advances it the same way.
            exectx.ThumbIndex = thumbindex + thumbcount;

            // The flags are rebuilt from scratch on every call, so values left by an earlier Write
            // or Read do not carry over.
            label = 0;
            unitlabel = 0;
            valuelabel = 0;
            // The low two bits of unitlabel hold the operand width used by IsUnitOf (2 for 16-bit,
            // 3 for DINT and the REG/DMOV class). Setting any width also sets label bit 6, so
            // the width byte gets written.
            switch (one.Type.E)
            {
                case Enum_ILadUnitType.AND:
                case Enum_ILadUnitType.OR:
                case Enum_ILadUnitType.XORW:
                case Enum_ILadUnitType.ADD:
                case Enum_ILadUnitType.SUB:
                case Enum_ILadUnitType.MUL:
                case Enum_ILadUnitType.DIV:
                case Enum_ILadUnitType.SWAP:
                case Enum_ILadUnitType.XSET:
                case Enum_ILadUnitType.SR:
                    // For these types a width is recorded only when both operands are constants.
                    if (one[0].IsConst && one[1].IsConst)
                    {
                        label |= 0b_0100_0000; unitlabel |= 0b_0000_0010;
                    }
                    break;
                case Enum_ILadUnitType.ANDD:
                case Enum_ILadUnitType.ORD:
                case Enum_ILadUnitType.XORD:
                case Enum_ILadUnitType.ADDD:
                case Enum_ILadUnitType.SUBD:
                case Enum_ILadUnitType.MULD:
                case Enum_ILadUnitType.DIVD:
                case Enum_ILadUnitType.DXCPY:
                case Enum_ILadUnitType.DXRST:
                    if (one[0].IsConst && one[1].IsConst)
                    {
                        label |= 0b_0100_0000; unitlabel |= 0b_0000_0011;
                    }
                    break;
                // REG, MOV, XCPY and MOVD record a width whatever their operands are.
                case Enum_ILadUnitType.REG:
                    label |= 0b_0100_0000; unitlabel |= 0b_0000_0011;
                    break;
                case Enum_ILadUnitType.MOV:
                case Enum_ILadUnitType.XCPY:
                    label |= 0b_0100_0000; unitlabel |= 0b_0000_0010;
                    break;
                case Enum_ILadUnitType.MOVD:
                    label |= 0b_0100_0000; unitlabel |= 0b_0000_0011;
                    break;
            }
            // The PlsId flag is set only when the unit has a pulse id and its Ex is a pulse table.
            // It shares label bit 6 with the width, so the unitlabel byte is written even when no
            // width was set.
            if (one.IsPlsId && one.Ex != null && one.Ex.IsPlsTable)
            {
                label |= 0b_0100_0000; unitlabel |= 0b_0000_0100;
            }
            // Each constant whose text starts with H, in either case, gets nibble value 1 at bit
            // 4*i, which IsHex tests; for example operand 1 sets bit 4.
            for (int i = 0; i < one.Count; i++)
            {
                ILadVal lv = one[i];
                if (lv.IsConst && lv.Text.StartsWith("H", StringComparison.CurrentCultureIgnoreCase))
                {
                    label |= 0b_1000_0000; valuelabel |= (uint)1 << (4 * i);
                }
            }

            // Types with a fixed subcode use the 0x05 prefix, then the subcode byte, the thumb
            // delta and the count, then any type-specific data. Each subcode here must match the
            // table in Read.
            switch (one.Type.E)
            {
                case Enum_ILadUnitType.RETC:
                    ms.WriteByte(0x05); ms.WriteByte(0); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    ms.WriteString(one[0].Text);
                    break;
                case Enum_ILadUnitType.RETCN:
                    ms.WriteByte(0x05); ms.WriteByte(1); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    break;
                case Enum_ILadUnitType.TEACH:
                    ms.WriteByte(0x05); ms.WriteByte(2); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    ms.WriteString(one[0].Text);
                    break;
                case Enum_ILadUnitType.I_TEACH:
                    ms.WriteByte(0x05); ms.WriteByte(3); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    break;
                case Enum_ILadUnitType.CALL:
                    ms.WriteByte(0x05); ms.WriteByte(4); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    ms.WriteString(one[0].Text);
                    break;
                case Enum_ILadUnitType.CALLCK:
                    ms.WriteByte(0x05); ms.WriteByte(5); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    break;
                case Enum_ILadUnitType.ZRST:
                    ms.WriteByte(0x05); ms.WriteByte(6); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    ms.WriteString(one[0].Text);
                    break;
                case Enum_ILadUnitType.SET:
                    ms.WriteByte(0x05); ms.WriteByte(7); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    ms.WriteString(one[0].Text);
                    break;
                case Enum_ILadUnitType.RST:
                    ms.WriteByte(0x05); ms.WriteByte(8); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    ms.WriteString(one[0].Text);
                    break;
                case Enum_ILadUnitType.NOP:
                    ms.WriteByte(0x05); ms.WriteByte(9); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    break;
                case Enum_ILadUnitType.I_NOP:
                    ms.WriteByte(0x05); ms.WriteByte(10); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    break;
                case Enum_ILadUnitType.CALLM:
                    // CALLM ORs the label flags into its subcode byte, so 11 becomes 0x4B when bit
                    // 6 is set. It then writes spi, the call text and the label data, which Read
                    // reads in that order.
                    ms.WriteByte(0x05); ms.WriteByte((byte)(11 | label)); ms.WriteNumber(tind); ms.WriteNumber(tc); ms.WriteNumber(spi); ms.WriteString(one[0].Text);
                    WriteLabel(ms);
                    break;
                case Enum_ILadUnitType.TIMR:
                    ms.WriteByte(0x05); ms.WriteByte(12); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    break;
                case Enum_ILadUnitType.STB:
                    ms.WriteByte(0x05); ms.WriteByte(13); ms.WriteNumber(tind); ms.WriteNumber(tc);
                    // STB writes its code when Ex is an ISTB and an empty string otherwise, so
                    // Read can always read exactly one string.
                    if (one.Ex is ISTB)
                    {
                        ISTB stb = (ISTB)one.Ex;
                        ms.WriteString(stb.Code);
                    }
                    else
                    {
                        ms.WriteString(string.Empty);
                    }
                    break;
                case Enum_ILadUnitType.PLSR_:
                    // The pulse types add one.PlsId after the count, which Read restores into
                    // plsid.
                    ms.WriteByte(0x05); ms.WriteByte(14); ms.WriteNumber(tind); ms.WriteNumber(tc); ms.WriteNumber(one.PlsId);
                    break;
                case Enum_ILadUnitType.PLSF_:
                    ms.WriteByte(0x05); ms.WriteByte(15); ms.WriteNumber(tind); ms.WriteNumber(tc); ms.WriteNumber(one.PlsId);
                    break;
                case Enum_ILadUnitType.DPLSR:
                    ms.WriteByte(0x05); ms.WriteByte(16); ms.WriteNumber(tind); ms.WriteNumber(tc); ms.WriteNumber(one.PlsId);
                    break;
                case Enum_ILadUnitType.DPLSF:
                    ms.WriteByte(0x05); ms.WriteByte(17); ms.WriteNumber(tind); ms.WriteNumber(tc); ms.WriteNumber(one.PlsId);
                    break;
                default:
                    // Any other unit with flags uses subcode 63 with the flags ORed in, e.g.
                    // 63|0x40 = 0x7F. Read finds no subcode for 63 and treats the unit as generic,
                    // reading spi, the labels and, when the PlsId flag is set, the pulse id.
                    if (label != 0)
                    {
                        ms.WriteByte(0x05); ms.WriteByte((byte)(63 | label)); ms.WriteNumber(tind); ms.WriteNumber(tc); ms.WriteNumber(spi);
                        WriteLabel(ms);
                        if (IsPlsId())
                        {
                            ms.WriteNumber(one.PlsId);
                        }
                    }
                    else if (spi > 0)
                    {
                        // A non-zero spi forces the full 0x00 form, since the short forms have no
                        // room for spi.
                        ms.WriteByte(0x00); ms.WriteNumber(tind); ms.WriteNumber(tc); ms.WriteNumber(spi);
                    }
                    else if (tc >= 1 && tc <= 8)
                    {
                        // The one-byte form is 0x50 + tind*8 + (tc-1). E.g. tind 2 and tc 3 give
                        // 80+16+2 = 98 (0x62). The largest case, tind 21 and tc 8, gives 255, so
                        // the byte cannot overflow.
                        if (tind >= 0 && tind <= 21)
                        {
                            byte bt =  5 * 16 + 0;
                            bt += (byte)(tind * 8);
                            bt += (byte)(tc - 1);
                            ms.WriteByte(bt);
                        }
                        else
                        {
                            // Codes 0x08 to 0x0F carry tc-1 in their low three bits, and the delta
                            // is written after them; this covers deltas outside 0 to 21.
                            byte bt =  0x08;
                            bt += (byte)(tc - 1);
                            ms.WriteByte(bt);
                            ms.WriteNumber(tind);
                        }
                    }
                    else
                    {
                        // A count of zero or one above 8 falls back to the full form.
                        ms.WriteByte(0x00); ms.WriteNumber(tind); ms.WriteNumber(tc); ms.WriteNumber(spi);
                    }
                    break;
            }
        }

        #endregion

        #region amulate

        /// <summary>
        /// Mirrors WriteLabel and needs label already set from the code byte. Each byte read is
        /// ORed in at bt*4, so byte 0 fills nibbles 0-1 and byte 1 fills nibbles 2-3.
        /// </summary>
        protected void ReadLabel(DADMemoryStream ms)
        {
            unitlabel = 0;
            valuelabel = 0;
            if ((label & 0b_0100_0000) != 0)
            {
                unitlabel = ms.ReadByte();
            }
            if ((label & 0b_1000_0000) != 0)
            {
                int c = ms.ReadNumber();
                for (int bt = 0; bt < c; bt += 2)
                {
                    valuelabel |= (uint)ms.ReadByte() << (bt * 4);
                }
            }
        }

        /// <summary>
        /// Decodes one unit whose leading code byte is passed as code. Each handled branch restores
        /// thumbindex and thumbcount by adding the stored deltas to exectx.ThumbIndex, which leaves
        /// the context at the unit's end as Write did. It then resets or reads the flag fields
        /// before calling a Build method.
        /// </summary>
        public void Read(DADMemoryStream ms, DALadExeContext exectx,
            DADEntry entry, DADAmulate amulate, LadNet net,
            byte code)
        {
            switch (code)
            {
                case 0x0:
                    // The first number is the delta to the unit's start and the second is its
                    // count. E.g. a context at 10 with numbers 2 and 3 gives thumbindex 12,
                    // thumbcount 3 and a context of 15.
                    exectx.ThumbIndex += ms.ReadNumber();
                    thumbindex = exectx.ThumbIndex;
                    exectx.ThumbIndex += ms.ReadNumber();
                    thumbcount = exectx.ThumbIndex - thumbindex;
                    spi = ms.ReadNumber();
                    label = 0;
                    unitlabel = 0;
                    valuelabel = 0;
                    BuildOne(ms, entry, amulate, net);
                    break;
                case 0x5:
                    Enum_ILadUnitType ut = Enum_ILadUnitType.NULL;

                    // Bits 6 and 7 carry the label flags and the low six bits carry the subcode.
                    label = ms.ReadByte();
                    unitlabel = 0;
                    valuelabel = 0;
                    // Any subcode without a case, including the 63 used for labelled generic
                    // units, leaves ut as NULL.
                    switch (label & 0b_0011_1111)
                    {
                        case 0x0: ut = Enum_ILadUnitType.RETC; break;
                        case 0x1: ut = Enum_ILadUnitType.RETCN; break;
                        case 0x2: ut = Enum_ILadUnitType.TEACH; break;
                        case 0x3: ut = Enum_ILadUnitType.I_TEACH; break;
                        case 0x4: ut = Enum_ILadUnitType.CALL; break;
                        case 0x5: ut = Enum_ILadUnitType.CALLCK; break;
                        case 0x6: ut = Enum_ILadUnitType.ZRST; break;
                        case 0x7: ut = Enum_ILadUnitType.SET; break;
                        case 0x8: ut = Enum_ILadUnitType.RST; break;
                        case 0x9: ut = Enum_ILadUnitType.NOP; break;
                        case 0xa: ut = Enum_ILadUnitType.I_NOP; break;
                        case 0xb: ut = Enum_ILadUnitType.CALLM; break;
                        case 0xc: ut = Enum_ILadUnitType.TIMR; break;
                        case 0xd: ut = Enum_ILadUnitType.STB; break;
                        case 0xe: ut = Enum_ILadUnitType.PLSR_; break;
                        case 0xf: ut = Enum_ILadUnitType.PLSF_; break;
                        case 0x10: ut = Enum_ILadUnitType.DPLSR; break;
                        case 0x11: ut = Enum_ILadUnitType.DPLSF; break;
                    }

                    exectx.ThumbIndex += ms.ReadNumber();
                    thumbindex = exectx.ThumbIndex;
                    exectx.ThumbIndex += ms.ReadNumber();
                    thumbcount = exectx.ThumbIndex - thumbindex;
                    // Only CALLM and the generic form have spi right after the count, matching the
                    // order in Write.
                    if (ut == Enum_ILadUnitType.CALLM || ut == Enum_ILadUnitType.NULL)
                    {
                        spi = ms.ReadNumber();
                    }
                    if (ut == Enum_ILadUnitType.PLSR_ || ut == Enum_ILadUnitType.PLSF_
                        || ut == Enum_ILadUnitType.DPLSR || ut == Enum_ILadUnitType.DPLSF)
                    {
                        plsid = ms.ReadNumber();
                    }

                    switch (ut)
                    {
                        case Enum_ILadUnitType.RETC:
                        case Enum_ILadUnitType.TEACH:
                        case Enum_ILadUnitType.CALL:
                        case Enum_ILadUnitType.ZRST:
                        case Enum_ILadUnitType.SET:
                        case Enum_ILadUnitType.RST:
                            {
                                string conf = ms.ReadString();
                                BuildOne(net, ut, conf);
                            }
                            break;
                        case Enum_ILadUnitType.CALLM:
                            {
                                string conf = ms.ReadString();
                                ReadLabel(ms);
                                BuildCallm(entry, amulate, net, conf);
                            }
                            break;
                        case Enum_ILadUnitType.NULL:
                            // For a labelled generic unit the flags come first, then the pulse id
                            // if the PlsId flag is set, then the unit body.
                            ReadLabel(ms);
                            if (IsPlsId())
                            {
                                plsid = ms.ReadNumber();
                            }
                            BuildOne(ms, entry, amulate, net);
                            break;
                        case Enum_ILadUnitType.STB:
                            {
                                string conf = ms.ReadString();
                                BuildSTB(net, conf);
                            }
                            break;
                        case Enum_ILadUnitType.PLSR_:
                        case Enum_ILadUnitType.PLSF_:
                        case Enum_ILadUnitType.DPLSR:
                        case Enum_ILadUnitType.DPLSF:
                            BuildPolar(entry, amulate, net, ut);
                            break;
                        default:
                            // RETCN, I_TEACH, CALLCK, NOP, I_NOP and TIMR carry no data beyond the
                            // header.
                            BuildOne(net, ut);
                            break;
                    }
                    break;
                // For codes 0x08 to 0x0F the count is the low three bits plus one, and the delta
                // follows as a number.
                case 0x08:
                case 0x09:
                case 0x0a:
                case 0x0b:
                case 0x0c:
                case 0x0d:
                case 0x0e:
                case 0x0f:
                    exectx.ThumbIndex += ms.ReadNumber();
                    thumbindex = exectx.ThumbIndex;
                    exectx.ThumbIndex += (code & 0b_0000_0111) + 1;
                    thumbcount = exectx.ThumbIndex - thumbindex;
                    // The short forms store no spi or flags, so these fields are cleared.
                    spi = 0;
                    label = 0;
                    unitlabel = 0;
                    valuelabel = 0;
                    BuildOne(ms, entry, amulate, net);
                    break;
                default:
                    // Any other code below 0x50 leaves the unit and the context unchanged.
                    if (code < 0x50) break;
                    // For the one-byte form, 0x62 gives delta (98-80)/8 = 2 and count (0x62 & 7)+1
                    // = 3. Since 0x50 is a multiple of 8, the low three bits equal (code-0x50) mod
                    // 8.
                    exectx.ThumbIndex += (code - 0x50) / 8;
                    thumbindex = exectx.ThumbIndex;
                    exectx.ThumbIndex += ((code & 0b_0000_0111) + 1);
                    thumbcount = exectx.ThumbIndex - thumbindex;
                    spi = 0;
                    label = 0;
                    unitlabel = 0;
                    valuelabel = 0;
                    BuildOne(ms, entry, amulate, net);
                    break;
            }
        }

        #endregion
    }
}
