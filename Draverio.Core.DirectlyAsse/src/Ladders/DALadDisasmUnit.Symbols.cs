/*
 * Turns a disassembled ladder program back into ladder units and operand text. The Build methods
 * create EPID and STB units on a net. The Get…Symbol methods walk a DADAmulateValue tree
 * recursively and turn each node into operand text. A node can be an immediate, a memory load, a
 * stack slot, an indexed or offset address, a bit test or a helper call. Immediates become K
 * (decimal) or H (hex) constants, and stack slots become local or argument names. Any shape that
 * is not recognised gives an empty string, which callers treat as "no symbol".
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.EPIDs;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public partial class DALadDisasmUnit
    {
        /// <summary>
        /// Builds one EPID unit from its argument groups and makes it this instance's current unit.
        /// Each group needs at least five strings: loop index, argument start, target, measure and
        /// output. Any group with fewer throws IndexOutOfRangeException.
        /// </summary>
        public void BuildEPID(LadNet net, string[][] argument_groups)
        {
            var type = LadUnitType.Get(Enum_ILadUnitType.EPID);
            var one = LadUnit.Create(net, type);
            var exunit = (EPID)one.Ex;

            // Each group adds one EPIDItem, so the order of the items follows the order of the
            // groups.
            foreach (var args in (IList<string[]>)argument_groups)
            {
                var exitem = new EPIDItem(exunit);

                var x = args[0];
                // An index starting with K (any case) goes through SafeSub(1) before parsing.
                // int.Parse throws on text it rejects, and the exception leaves BuildEPID.
                if (x.StartsWith("K", StringComparison.CurrentCultureIgnoreCase))
                {
                    x = x.SafeSub(1);
                }
                exitem.LoopIndex = int.Parse(x);
                exitem.VM_ArgStart.Text = args[1];
                exitem.VM_Target.Text = args[2];
                exitem.VM_Measure.Text = args[3];
                exitem.VM_Output.Text = args[4];

                // If the output text gives an error under its default type, the type is changed to
                // EPID.ValType_Output_D. The same text is then assigned again so it is read under
                // that type.
                if (exitem.VM_Output.Error is not null)
                {
                    exitem.VM_Output.Type = EPID.ValType_Output_D;
                    exitem.VM_Output.Text = args[4];
                }

                // Maps the resolved base type to an output type: Int and Real select D, and Bool
                // selects Y. Any other base type, or an unresolved store, leaves OutputType as it
                // was. FirstOrDefault gives null when the list has no matching entry.
                var dat = (exitem.VM_Output).Store?.Bas?.E;
                if (dat is not null)
                {
                    switch (dat.Value)
                    {
                        case Enum_IValBaseType.Int:
                            exitem.OutputType = exitem.OutputTypeList.FirstOrDefault(_outtype => _outtype.E == Enum_EPIDOutputType.D);
                            break;
                        case Enum_IValBaseType.Bool:
                            exitem.OutputType = exitem.OutputTypeList.FirstOrDefault(_outtype => _outtype.E == Enum_EPIDOutputType.Y);
                            break;
                        case Enum_IValBaseType.Real:
                            exitem.OutputType = exitem.OutputTypeList.FirstOrDefault(_outtype => _outtype.E == Enum_EPIDOutputType.D);
                            break;
                    }
                }

                // An operand whose store did not resolve is recorded as address 0.
                exitem.ArgStart = (exitem.VM_ArgStart).Store?.Idx ?? 0;
                exitem.Target = (exitem.VM_Target).Store?.Idx ?? 0;
                exitem.Measure = (exitem.VM_Measure).Store?.Idx ?? 0;
                exitem.OutputAddr = (exitem.VM_Output).Store?.Idx ?? 0;
                exunit.Items.Add(exitem);
            }

            // Items are written into the unit before it becomes this.one. PlsId is copied only
            // when IsPlsId() holds, and AnothorRepair runs last, on the finished unit.
            exunit.Save(one);
            this.one = one;

            if (IsPlsId())
            {
                this.one.PlsId = plsid;
            }

            this.one.AnothorRepair();
        }

        /// <summary>
        /// Creates an STB unit on the net. The code text is assigned only when the unit's Ex
        /// implements ISTB; otherwise the unit is created with no code.
        /// </summary>
        public void BuildSTB(LadNet net, string code)
        {
            var type = LadUnitType.Get(Enum_ILadUnitType.STB);
            var one = LadUnit.Create(net, type);
            var stb = one.Ex as ISTB;
            if (stb is not null)
            {
                stb.Code = code;
            }
        }

        /// <summary>
        /// Tells whether operand text v can be used as data type dat. The shared VS.Lad is pointed
        /// at the net's parent ladder so GetAna resolves names in that ladder. The finally block
        /// puts the old value back, even after an exception. Any exception gives false.
        /// </summary>
        public bool CanAsDataType(LadNet net, string v, Enum_IValDataType dat)
        {
            var VS = App.VS;
            var oldlad = VS.Lad;
            VS.Lad = net?.Parent;

            try
            {
                var ana = VS.GetAna(v);
                if (ana is null)
                {
                    return false;
                }
                else
                {
                    // Float and Double base types are checked first. A FLOAT operand accepts only
                    // FLOAT. Any other data type accepts everything except BOOL.
                    switch (ana.Bas?.E)
                    {
                        case Enum_IValBaseType.Float:
                        case Enum_IValBaseType.Double:
                            if (ana.Dat?.E == Enum_IValDataType.FLOAT)
                            {
                                return dat == Enum_IValDataType.FLOAT;
                            }
                            else
                            {
                                return dat != Enum_IValDataType.BOOL;
                            }
                    }

                    // Otherwise a BOOL operand accepts only BOOL, and a WORD operand accepts any
                    // non-BOOL type. Every other type must match exactly. Example: a WORD operand
                    // asked as DWORD gives true, but a DWORD operand asked as WORD reaches the
                    // final comparison and gives false.
                    switch (ana.Dat?.E)
                    {
                        case Enum_IValDataType.BOOL:
                            return dat == Enum_IValDataType.BOOL;
                        case Enum_IValDataType.WORD:
                            return dat != Enum_IValDataType.BOOL;
                    }

                    return dat == ana.Dat?.E;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                VS.Lad = oldlad;
            }
        }

        /// <summary>
        /// Infers the data type of an operand value. A call to one of the three known getters
        /// decides by the getter's name. Any other call, and every other value, falls back to the
        /// value's byte size.
        /// </summary>
        public Enum_IValDataType GetDataType(int vi, DADAmulateValue value, DADEntry entry, LadNet net)
        {
            if (value.E == Enum_DADAmulateValue.Call)
            {
                switch (GetAddressSymbol(vi, value.Items[0], entry, net))
                {
                    case "_get_wbit":
                        return Enum_IValDataType.BOOL;

                    case "_get_bword":
                        return Enum_IValDataType.WORD;

                    case "_get_bdword":
                        return Enum_IValDataType.DWORD;
                }
            }

            // Sizes 1, 2 and 4 map to BOOL, WORD and DWORD. Any other size, such as 8, is treated
            // as WORD.
            if (value.Size == 1)
            {
                return Enum_IValDataType.BOOL;
            }
            else if (value.Size == 2)
            {
                return Enum_IValDataType.WORD;
            }
            else if (value.Size == 4)
            {
                return Enum_IValDataType.DWORD;
            }
            else
            {
                return Enum_IValDataType.WORD;
            }
        }

        /// <summary>
        /// Resolves a stack address inside a called routine to the name of the caller's argument.
        /// Only a StackAddress whose offset is negative as an int is handled; every other value
        /// gives an empty string. Adding spi turns the offset into an argument offset. Example:
        /// offset -8 with spi 16 looks up key 8 in OffsetBacks.
        /// </summary>
        public static string GetCalledAddressSymbol(DADAmulateValue value, DALadArgContext argctx, int spi)
        {
            if (value is null)
            {
                return string.Empty;
            }

            if (value.E != Enum_DADAmulateValue.StackAddress)
            {
                return string.Empty;
            }

            var addr = (int)value.Binary;
            if (addr >= 0)
            {
                return string.Empty;
            }

            addr += spi;
            ILadArgVal v = null;
            if (argctx.OffsetBacks.TryGetValue(addr, out v))
            {
                return v.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Turns a value that denotes an address into text. The result can be a constant, a symbol,
        /// a local or argument name, or an indexed or offset form. The method recurses into
        /// sub-items, and an unrecognised shape gives an empty string.
        /// </summary>
        public static unsafe string GetAddressSymbol(int vi, DADAmulateValue value, DADEntry entry, LadNet net)
        {
            var das = (DASystem)App.DAS;

            uint value2 = 0;

            // A literal integer 0 is shown as the text NULL before any other lookup.
            if (value.E == Enum_DADAmulateValue.Integer)
            {
                if (value.Binary == 0)
                {
                    return "NULL";
                }
            }

            // For a resolvable immediate, the method first tries to read 4 bytes at that address
            // as another immediate. If that works, the word is shown as a float constant by
            // reinterpreting its bits. Otherwise the address is looked up in the system's symbol
            // table.
            if (TryGetImme(vi, value, entry, out value2))
            {
                var value_carry = new DADAmulateValue()
                {
                    E = Enum_DADAmulateValue.MemoryLoad,
                };
                var value2_carry = 0U;
                value_carry.Size = 4;
                value_carry.Items.Add(value);

                if (TryGetImme(vi, value_carry, entry, out value2_carry))
                {
                    return $"K{*(float*)&value2_carry}";
                }

                return das.GetAddressSymbol(value2);
            }
            else if (value.E == Enum_DADAmulateValue.Call)
            {
                if (value.Items.Count() is 0)
                {
                    return string.Empty;
                }

                // The callee is resolved with vi -1. Only helpers whose names start with _assert_
                // pass through, and they give the symbol of their second item. All other calls
                // give an empty string.
                if (GetAddressSymbol(-1, value.Items[0], entry, net).StartsWith("_assert_"))
                {
                    if (value.Items.Count() < 2)
                    {
                        return string.Empty;
                    }

                    return GetAddressSymbol(vi, value.Items[1], entry, net);
                }
                else
                {
                    return string.Empty;
                }
            }
            else if (value.E == Enum_DADAmulateValue.StackAddress)
            {
                // The stack frame is read in three parts. Offsets below LocalSize are local
                // variables. The next (UsedRegisters.Count()+1)*4 bytes give an empty string.
                // Everything beyond that is an argument offset.
                var lad = net.Parent;
                var dalad = das.GetOrCreate(lad);
                var offset = (int)value.Binary;
                if (offset < dalad.ExeCtx.LocalSize)
                {
                    ILadLocalVal v = null;
                    if (dalad.ExeCtx.LocalOffsetBacks.TryGetValue(offset, out v))
                    {
                        return v.Name;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                // Example: LocalSize 16 with 3 used registers. Offset 8 is a local. Offset 20
                // becomes 4, which is inside the 16 saved bytes, so the result is empty. Offset 36
                // becomes 20 and then argument offset 4.
                offset = offset - dalad.ExeCtx.LocalSize;

                if (offset < (dalad.ExeCtx.UsedRegisters.Count() + 1) * 4)
                {
                    return string.Empty;
                }

                ILadArgVal v2 = null;

                offset = offset - (dalad.ExeCtx.UsedRegisters.Count() + 1) * 4;
                if (dalad.ArgCtx.OffsetBacks.TryGetValue(offset, out v2))
                {
                    return v2.Name;
                }

                return string.Empty;
            }
            else if (value.E == Enum_DADAmulateValue.Operation &&
                     value.EnumOper == Enum_DAThumb.ADD &&
                     value.Items.Count() is 2)
            {
                //(stack_address + (_u32__(&local_var7+4) + 80))  => stack_address[_u32__(&local_var7+4)+80]

                if (value.Items[1].EnumOper == Enum_DAThumb.LSL &&
                    value.Items[1].Items.Count() is 2)
                {
                    // The shifted operand is used as an element index. Before use, it is unwrapped
                    // from an ADD or SUB against one of two specific constants, and the shift
                    // amount itself is not read. spanned=true makes a K index print directly as
                    // bas[n].
                    var vali = value.Items[1].Items[0];
                    if (vali.EnumOper == Enum_DAThumb.ADD &&
                        vali.Items.Count() is 2 &&
                        vali.Items[1].E == Enum_DADAmulateValue.Integer &&
                        vali.Items[1].Binary == 4294967096U)
                    {
                        vali = vali.Items[0];
                    }
                    else if (vali.EnumOper == Enum_DAThumb.SUB &&
                             vali.Items.Count() is 2 &&
                             vali.Items[1].E == Enum_DADAmulateValue.Integer &&
                             vali.Items[1].Binary == 200U)
                    {
                        vali = vali.Items[0];
                    }

                    var bas = GetAddressSymbol(vi, value.Items[0], entry, net);
                    var vz = GetValueSymbol(vi, vali, entry, net, null, false);
                    return GetBaseVzSymbol(bas, vz, true, net);
                }
                else
                {
                    // Without a shift, the second operand is a byte offset. spanned=false makes a
                    // K offset go through GetBasePlusAdrSymbol, which divides it by the element
                    // size.
                    var bas = GetAddressSymbol(vi, value.Items[0], entry, net);
                    var vz = GetValueSymbol(vi, value.Items[1], entry, net, null, false);
                    return GetBaseVzSymbol(bas, vz, false, net);
                }
            }
            else if (value.E == Enum_DADAmulateValue.MemoryLoad &&
                     value.Items.Count() is 1 &&
                     value.Items[0].E == Enum_DADAmulateValue.StackAddress)
            {
                // A load from a stack slot has the same text as the slot itself.
                return GetAddressSymbol(vi, value.Items[0], entry, net);
            }

            return string.Empty;
        }

        /// <summary>
        /// Joins a base symbol with an index or offset text vz. An empty vz gives bas unchanged. V
        /// and Z register texts are appended directly, so bas D10 with vz Z2 gives D10Z2. D
        /// registers are bracketed, giving D10[D5].
        /// </summary>
        public static string GetBaseVzSymbol(string bas, string vz, bool spanned, LadNet net)
        {
            if (string.IsNullOrEmpty(vz))
            {
                return bas;
            }

            var index = -1;

            if (vz.Length > 1 &&
                vz.StartsWith("V", StringComparison.CurrentCultureIgnoreCase) &&
                int.TryParse(vz.Substring(1), out index))
            {
                return $"{bas}{vz}";
            }
            else if (vz.Length > 1 &&
                vz.StartsWith("Z", StringComparison.CurrentCultureIgnoreCase) &&
                int.TryParse(vz.Substring(1), out index))
            {
                return $"{bas}{vz}";
            }
            else if (vz.Length > 1 &&
                vz.StartsWith("D", StringComparison.CurrentCultureIgnoreCase) &&
                int.TryParse(vz.Substring(1), out index))
            {
                return $"{bas}[{vz}]";
            }
            else if (vz.Length > 1 &&
                vz.StartsWith("K", StringComparison.CurrentCultureIgnoreCase) &&
                int.TryParse(vz.Substring(1), out index))
            {
                // A K constant is an element index when spanned, so K3 gives bas[3]. Otherwise it
                // is a byte offset to be scaled. A non-integer K text such as K1.5 fails TryParse.
                if (spanned)
                {
                    return $"{bas}[{index}]";
                }
                else
                {
                    return GetBasePlusAdrSymbol(bas, index, net);
                }
            }

            // When vz matches none of the prefixes, vz is returned alone and bas is dropped.
            return vz;
        }

        /// <summary>
        /// Turns byte offset adr from base bas into an element index. The element size starts at 1
        /// and is taken first from a realised ladder argument with a data type, then from the value
        /// system's analysis of bas.
        /// </summary>
        public static string GetBasePlusAdrSymbol(string bas, int adr, LadNet net)
        {
            var bspan = 1;
            var lad = net?.Parent;
            var ilararg = lad?.GetArg(bas);

            if (ilararg is LadArgVal larg)
            {
                if (larg.IsRealize)
                {
                    if (larg.ArgDat?.Dat is not null)
                    {
                        var device = App.MC.Pro.Device;
                        // BOOL arguments count as 4 bytes each, except when the device is
                        // IsRT1061. There, and for any other data type, the size is the type's
                        // SizeOf.
                        if (larg.ArgDat.Dat.E == Enum_IValDataType.BOOL && !device.IsRT1061)
                        {
                            bspan = 4;
                        }
                        else
                        {
                            bspan = larg.ArgDat.Dat.SizeOf;
                        }
                    }
                }
            }
            else if ((lad?.Parent?.VS as IValSystem)?.GetAna(bas) is IValAna anavz)
            {
                if (anavz.Error is null && anavz.Bas is not null)
                {
                    bspan = anavz.Bas.DefaultDataType.SizeOf;
                }
            }

            // Integer division rounds down. Example: an element size of 4 turns offsets 12 and 13
            // both into bas[3].
            var index = adr / bspan;

            return $"{bas}[{index}]";
        }

        /// <summary>
        /// Takes the hex choice from IsHex(vi), then uses the static overload.
        /// </summary>
        public string GetValueSymbol(int vi, DADAmulateValue value, DADEntry entry, LadNet net, ILadUnitCPara cpara)
        {
            return GetValueSymbol(vi, value, entry, net, cpara, IsHex(vi));
        }

        /// <summary>
        /// The cpara flags are checked in order: Constant, then Index, then Minus. With more than
        /// one flag set, Constant wins. Index and Minus format through GetValueIndexSymbol, and
        /// Index uses 0 where Minus uses MinusValue. With no cpara, or none of these flags,
        /// formatting follows the cpara's data type, which is NULL when it has none.
        /// </summary>
        public static string GetValueSymbol(int vi, DADAmulateValue value, DADEntry entry, LadNet net, ILadUnitCPara cpara, bool hex)
        {
            var dat = cpara?.DataType?.E ?? Enum_IValDataType.NULL;

            if (cpara is not null)
            {
                if ((cpara.E & Enum_ILadUnitCPara.Constant) is not 0)
                {
                    return GetAddressSymbol(vi, value, entry, net);
                }

                if ((cpara.E & Enum_ILadUnitCPara.Index) is not 0)
                {
                    return GetValueIndexSymbol(vi, value, entry, net, cpara.IndexBase, 0, 1);
                }

                if ((cpara.E & Enum_ILadUnitCPara.Minus) is not 0)
                {
                    return GetValueIndexSymbol(vi, value, entry, net, cpara.IndexBase, cpara.MinusValue, 1);
                }
            }

            return GetValueSymbol(vi, value, entry, net, dat, hex);
        }

        /// <summary>
        /// Takes the hex choice from IsHex(vi), then uses the static overload.
        /// </summary>
        public string GetValueSymbol(int vi, DADAmulateValue value, DADEntry entry, LadNet net, Enum_IValDataType dat)
        {
            return GetValueSymbol(vi, value, entry, net, dat, IsHex(vi));
        }

        /// <summary>
        /// Formats a value as text of data type dat. Immediates become constants. A memory load
        /// gives the symbol of its address. A masked bit test becomes word.bit, and a helper call
        /// is resolved by its name. Anything else gives an empty string.
        /// </summary>
        public static unsafe string GetValueSymbol(int vi, DADAmulateValue value, DADEntry entry, LadNet net, Enum_IValDataType dat, bool hex)
        {
            var das = (DASystem)App.DAS;

            uint value2 = 0;

            if (TryGetImme(vi, value, entry, out value2))
            {
                switch (dat)
                {
                    // WORD keeps only the low 16 bits. Example: 0xFFFF prints as HFFFF in hex, or
                    // as K-1 when signed.
                    case Enum_IValDataType.WORD:
                        {
                            if (hex)
                            {
                                return $"H{((ushort)value2):X}";
                            }
                            else
                            {
                                return $"K{((short)value2)}";
                            }
                        }

                    // DWORD prints in decimal as a signed int, so 0xFFFFFFFF gives K-1.
                    case Enum_IValDataType.DWORD:
                        {
                            if (hex)
                            {
                                return $"H{value2:X}";
                            }
                            else
                            {
                                return $"K{((int)value2)}";
                            }
                        }

                    // FLOAT reinterprets the 32 raw bits as a float and does not convert the
                    // integer value.
                    case Enum_IValDataType.FLOAT:
                        {
                            return $"K{*(float*)&value2}";
                        }

                    // Every other type, NULL included, prints the unsigned value, such as
                    // K4294967295 or HFFFFFFFF.
                    default:
                        {
                            if (hex)
                            {
                                return $"H{value2:X}";
                            }
                            else
                            {
                                return $"K{value2}";
                            }
                        }
                }
            }
            else if (value.E == Enum_DADAmulateValue.MemoryLoad &&
                     value.Items.Count() > 0)
            {
                return GetAddressSymbol(vi, value.Items[0], entry, net);
            }
            else if (dat == Enum_IValDataType.BOOL &&
                     value.E == Enum_DADAmulateValue.Operation &&
                     value.EnumOper == Enum_DAThumb.AND &&
                     value.Items.Count == 2 &&
                     value.Items[1].E == Enum_DADAmulateValue.Integer &&
                     value.Items[1].Binary == 1)
            {
                var vali = value.Items[0];

                DADAmulateValue vals = null;
                var bit = 0u;
                if (vali.E == Enum_DADAmulateValue.Operation &&
                    vali.EnumOper == Enum_DAThumb.LSR &&
                    vali.Items.Count == 2 &&
                    TryGetImme(vi, vali.Items[1], entry, out bit) &&
                    bit < 16)
                {
                    vals = vali;
                    vali = vals.Items[0];
                }

                var bas = GetValueSymbol(vi, vali, entry, net, Enum_IValDataType.WORD, false);
                if (!string.IsNullOrEmpty(bas))
                {
                    if (vals is not null)
                    {
                        return $"{bas}.{bit}";
                    }
                    else
                    {
                        return $"{bas}.0";
                    }
                }
            }
            else if (value.E == Enum_DADAmulateValue.Call &&
                     value.Items.Count > 0)
            {
                // The callee is resolved with vi -1, and the items after the callee become the
                // call's arguments.
                var callname = GetAddressSymbol(-1, value.Items[0], entry, net);
                var args = new List<DADAmulateValue>();

                for (var i = 1; i < value.Items.Count(); i++)
                {
                    args.Add(value.Items[i]);
                }

                return GetCallSymbol(vi, callname, args, entry, net);
            }

            return string.Empty;
        }

        /// <summary>
        /// Handles only call actions, with the same callee and argument split as a call value. Any
        /// other action gives an empty string.
        /// </summary>
        public string GetValueSymbol(int vi, DADAmulateAction action, DADEntry entry, LadNet net, ILadUnitCPara cpara)
        {
            var das = (DASystem)App.DAS;
            var dat = cpara?.DataType?.E ?? Enum_IValDataType.NULL;

            if (action.E == Enum_DADAmulateAction.Call &&
                action.Items.Count() > 0)
            {
                var callname = GetAddressSymbol(-1, action.Items[0], entry, net);
                var args = new List<DADAmulateValue>();

                for (var i = 1; i < action.Items.Count(); i++)
                {
                    args.Add(action.Items[i]);
                }

                return GetCallSymbol(vi, callname, args, entry, net);
            }

            return string.Empty;
        }

        /// <summary>
        /// The input reading of a call is tried first and the output reading second. The first
        /// non-empty result wins.
        /// </summary>
        public static string GetCallSymbol(int vi, string callname, IList<DADAmulateValue> arguments, DADEntry entry, LadNet net)
        {
            var istrr = GetCallInputSymbol(vi, callname, arguments, entry, net);
            if (!string.IsNullOrEmpty(istrr))
            {
                return istrr;
            }

            var istro = GetCallOutputSymbol(vi, callname, arguments, entry, net);
            if (!string.IsNullOrEmpty(istro))
            {
                return istro;
            }

            return string.Empty;
        }

        /// <summary>
        /// Like the action overload of GetValueSymbol, but tries only the input reading, so
        /// output-side calls give an empty string.
        /// </summary>
        public static string GetValueInputSymbol(int vi, DADAmulateAction action, DADEntry entry, LadNet net, ILadUnitCPara cpara)
        {
            var das = (DASystem)App.DAS;
            var dat = cpara?.DataType?.E ?? Enum_IValDataType.NULL;

            if (action.E == Enum_DADAmulateAction.Call &&
                action.Items.Count() > 0)
            {
                var callname = GetAddressSymbol(-1, action.Items[0], entry, net);
                var args = new List<DADAmulateValue>();

                for (var i = 1; i < action.Items.Count(); i++)
                {
                    args.Add(action.Items[i]);
                }

                return GetCallInputSymbol(vi, callname, args, entry, net);
            }

            return string.Empty;
        }

        /// <summary>
        /// Maps a known helper name to its formatter. UpdateUartIsRevingFlag with at least one
        /// argument formats that argument through GetValueIndexSymbol, using the Int base type and
        /// 8178. Other names, or that helper with no arguments, give an empty string.
        /// </summary>
        public static string GetCallInputSymbol(int vi, string callname, IList<DADAmulateValue> arguments, DADEntry entry, LadNet net)
        {
            switch (callname)
            {
                case "_get_wbit":
                    return GetWordBitSymbol(vi, arguments, entry, net);

                case "_get_bword":
                case "_get_bdword":
                    return GetBitWordSymbol(vi, arguments, entry, net);

                case "UpdateUartIsRevingFlag":
                    if (arguments.Count() >= 1)
                    {
                        return GetValueIndexSymbol(vi, arguments[0], entry, net, ValBaseType.Get(Enum_IValBaseType.Int), 8178, 1);
                    }
                    break;
            }
            return string.Empty;
        }
    }
}
