/*
 * Holds the shared registry and bit helpers used to choose and build an encoding for each parsed
 * instruction. The static constructor uses reflection to fill Encodings with one instance of every
 * encoder class in this namespace per instruction kind, keeping only those whose Valid returns
 * true. CheckValid walks zones, groups and labels. For a single instruction, _CheckValid tries the
 * registered 2-byte encoders before the 4-byte ones and takes the first whose Support accepts. It
 * then calls Write with a null stream just to store the word in Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    public abstract class RV32EncodeBase
    {
        /// <summary>指令编码</summary>
        public static Dictionary<Enum_DARV32Inst, List<RV32EncodeBase>> Encodings = new Dictionary<Enum_DARV32Inst, List<RV32EncodeBase>>();
        /// <summary>禁用RV32C编码</summary>
        public static bool RV32_C_NotUsed = false;

        static RV32EncodeBase ()
        {
            // A class is registered only if it sits in this exact namespace, derives from this
            // type and has a public constructor taking one Enum_DARV32Inst. The order of encoders
            // within one instruction's list follows the order GetTypes returns, and that order
            // settles which of two matching encoders wins.
            foreach (var _t in System.Reflection.Assembly.GetAssembly(typeof(RV32EncodeBase)).GetTypes()) {
                if (_t.Namespace != "Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes") {
                    continue;
                }
                if (_t == typeof(RV32EncodeBase)) {
                    continue;
                }
                if (!typeof(RV32EncodeBase).IsAssignableFrom(_t)) {
                    continue;
                }
                var ci = _t.GetConstructors().FirstOrDefault(_ci => {
                    var ps = _ci.GetParameters();
                    if (ps.Length != 1) {
                        return false;
                    }
                    if (ps[0].ParameterType != typeof(Enum_DARV32Inst)) {
                        return false;
                    }
                    return true;
                });
                if (ci == null) {
                    continue;
                }
                // Every enum value is tried on every class, so one instruction kind such as FCVT
                // can collect several encoders, and their Support tests then decide between them.
                foreach (Enum_DARV32Inst einst in Enum.GetValues(typeof(Enum_DARV32Inst))) {
                    var inst = ci.Invoke(new object[] { einst }) as RV32EncodeBase;
                    if (inst == null) {
                        continue;
                    }
                    if (!inst.Valid()) {
                        continue;
                    }
                    List<RV32EncodeBase> objs = null;
                    if (!Encodings.TryGetValue(einst, out objs)) {
                        Encodings.Add(einst, objs = new List<RV32EncodeBase>());
                    }
                    objs.Add(inst);
                }
            }
        }

        public static uint Fill (uint bin, int value, int b0, int b1)
        {
            // Clears bits b0..b1, then ORs in the value cut to that width. Fill(0, 35, 10, 15)
            // keeps 35 & 0x3F = 35 and returns 35 << 10 = 0x8C00. Every caller in these files uses
            // a width of at most 12 bits.
            bin &= ~((((uint)1 << (b1 - b0 + 1)) - 1) << b0);
            bin |= (((uint)value & (uint)((1 << (b1 - b0 + 1)) - 1))) << b0;
            return bin;
        }
        public static uint FillImme (uint bin, uint imme, int i0, int i1, int b0, int b1)
        {
            // Copies bits i0..i1 of imme into bits b0..b1. FillImme(bin, 20, 2, 5, 9, 12) takes
            // (20 >> 2) & 0xF = 5 and places it at 12:9.
            return Fill(bin, (int)((imme >> i0) & (uint)((1 << (i1 - i0 + 1)) - 1)), b0, b1);
        }
        public static bool CheckImme (int imme, int i0, int i1)
        {
            var cimme = (uint)imme;
            // Bit i1 acts as the sign of the field. When it is set, the bits below i0 must be
            // clear and every bit above i1 must be set. For CheckImme(v, 0, 11), -4 (0xFFFFFFFC)
            // passes, while 2048 fails because its upper bits are clear. The accepted range is
            // -2048..2047.
            if (((cimme >> i1) & 1) != 0) {
                if (i0 > 0) {
                    var mask = ((uint)1 << i0) - 1;
                    if ((cimme & mask) != 0) {
                        return false;
                    }
                }
                if (i1 < 31) {
                    var mask = (((uint)1 << (31 - i1)) - 1) << (i1 + 1);
                    if ((cimme & mask) != mask) {
                        return false;
                    }
                }
                return true;
            } else {
                return CheckUImme(cimme, i0, i1);
            }
        }
        public static bool CheckUImme (uint imme, int i0, int i1)
        {
            // Returns true when imme has no bits set outside i0..i1. CheckUImme(20, 2, 7) masks
            // with 0xFC and passes, while 22 leaves bit 1 set and fails.
            return (imme & ~(((1 << (i1 - i0 + 1)) - 1) << i0)) == 0;
        }
        /// <param name="inst">单条汇编指令或一组完整单元</param>
        /// <param name="writedata">写数据，为False时不修改inst的值，毕竟不止函数内使用</param>
        /// <returns>单条指令是否支持编码，或一组完整单元是否支持编码</returns>
        public static bool CheckValid(DARV32Inst inst, bool writedata = true)
        {
            if (inst is DARV32ConstZone) {
                var czone = (DARV32ConstZone)inst;
                czone.Valid = true;
                // The alignment NOP may take a compressed form. The jump past the zone is checked
                // with compressed encodings turned off, so only 4-byte encoders are tried for it.
                // Afterwards the switch is set to false, not back to its earlier value.
                RV32_C_NotUsed = false;
                czone.Valid &= CheckValid(czone.AlignedNOP, writedata); //对齐指令
                RV32_C_NotUsed = true;
                czone.Valid &= CheckValid(czone.JumpToEnd, writedata); //跳转指令
                RV32_C_NotUsed = false;
                czone.Size = czone.Items_TotalSize + czone.JumpToEnd.Size;

                return czone.Valid;
            } else if (inst is IDARV32InstList) { //是单元
                var lst = (IDARV32InstList)inst;
                var size = 0;
                inst.Valid = true;
                // Valid is combined with &=, so every sub-item is still checked and sized even
                // after one fails.
                foreach (var _inst in lst.Subs()) {
                    inst.Valid &= CheckValid(_inst, writedata);
                    size += _inst.Size;
                }
                inst.Size = size;
                return inst.Valid;
            } else if (inst.E == Enum_DARV32Inst.LABEL) { //是标签
                inst.Valid = true;
                inst.Data = 0;
                inst.Size = 0;
                return true;
            } else {
                if (_CheckValid(inst, writedata)) {
                    return true;
                } else {
                    // A SUB whose last operand is an immediate and that no encoder took is retried
                    // as an ADD with the negated immediate, so 10 becomes -10. The operand texts
                    // are copied with the last one replaced, and MakeDetails is re-run so the ADD
                    // encoders see parsed details. Only Size, and Data when writedata is set, are
                    // copied back.
                    if (inst.E == Enum_DARV32Inst.SUB) {
                        if (inst.Details.LastOrDefault() is DARV32Imm) { //指令结尾使用立即数尝试
                            var td = new DARV32Inst(Enum_DARV32Inst.ADD);
                            var novle = new DARV32Imm(-((DARV32Imm)inst.Details.LastOrDefault()).Value);
                            td.Operands.AddRange(inst.Operands);
                            td.Operands.RemoveAt(td.Operands.Count - 1);
                            td.Operands.Add(novle.ToString());
                            td.MakeDetails();
                            if (_CheckValid(td, writedata)) {
                                inst.Valid = true;
                                inst.Size = td.Size;
                                if (writedata) {
                                    inst.Data = td.Data;
                                }
                                return true;
                            }
                        }
                    }
                    inst.Valid = false;
                    inst.Size = 4;
                    inst.Data = 0;
                    return false;
                }
            }
        }
        /// <summary>
        /// 检验指令是否支持编码，从Encodings库中找到所有
        /// </summary>
        private static bool _CheckValid (DARV32Inst inst, bool writedata = true)
        {
            List<RV32EncodeBase> objs = null;

            inst.Valid = false;
            inst.Size = 4;
            inst.Data = 0;
            if (Encodings.TryGetValue(inst.E, out objs)) {
                // Compressed encoders are skipped when the global switch or the instruction's own
                // Not_RV32C flag is set. Otherwise a 2-byte match is always taken before any
                // 4-byte one.
                if (!(RV32_C_NotUsed || inst.Not_RV32C)) {
                    foreach (var obj in objs) {
                        if (obj.BytesCount != 2) {
                            continue;
                        }
                        if (!obj.Support(inst)) {
                            continue;
                        }
                        inst.Valid = true;
                        inst.Size = obj.BytesCount;
                        if (writedata) {
                            obj.Write(inst, null);
                        }
                        return true;
                    }
                }
                foreach (var obj in objs) {
                    if (obj.BytesCount != 4) {
                        continue;
                    }
                    if (!obj.Support(inst)) {
                        continue;
                    }
                    inst.Valid = true;
                    inst.Size = obj.BytesCount;
                    if (writedata) {
                        obj.Write(inst, null);
                    }
                    return true;
                }
            }
            return false;
        }


        protected Enum_DARV32Inst einst;

        public RV32EncodeBase (
            Enum_DARV32Inst _einst
        ) {
            this.einst = _einst;
        }

        public Enum_DARV32Inst EInst {
            get {
                return this.einst;
            }
        }
        public virtual bool Support (DARV32Inst inst)
        {
            return false;
        }
        public abstract int BytesCount { get; }
        public abstract bool Valid ();
        public abstract bool Write (DARV32Inst inst, Stream s);
    }
}
