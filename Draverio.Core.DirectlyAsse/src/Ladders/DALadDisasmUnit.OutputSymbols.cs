/*
 * Converts emulated disassembly actions into ladder operand symbol strings, with an empty string
 * meaning no symbol could be formed. GetValueOutputSymbol handles only call actions: it turns the
 * first item into a call name through GetAddressSymbol and passes the remaining items to
 * GetCallOutputSymbol. GetCallOutputSymbol dispatches on that name to the word-bit, bit-word or
 * indexed-value formatters. Those formatters rely on TryGetImme, which recursively folds integers,
 * in-range memory loads and ADD, SUB, LSR and LSL trees into one constant.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// 反汇编并行器, 此处提供的是从反汇编开始之后的部分
    /// </summary>
    public partial class DALadDisasmUnit
    {
        //主要用于 AMUS 过程中获取元件的名字映射

        public static readonly Dictionary<String, ILadUnitType> UnitTypeOfCallnames = new Dictionary<String, ILadUnitType>();

        //获取相对于 net 施加的地址引索表达式
        public static String GetValueOutputSymbol(Int32 vi, DADAmulateAction action, DADEntry entry, LadNet net, ILadUnitCPara cpara)
        {
            var sysctx = (DASystem)App.DAS;

            var type = cpara?.DataType;

            //获取 value[0] , value[1] .. 的值
            if (action.E == Enum_DADAmulateAction.Call)
            {
                // Only Call actions with at least one item can produce a symbol; every other
                // action kind falls through to the empty string.
                if (action.Items.Count() > 0)
                {
                    var adsymbol = GetAddressSymbol(
                        -1, action.Items[0], entry, net);

                    var values = new List<DADAmulateValue>();
                    // Items from index 1 onward are the call's arguments, so an action with items
                    // [target, a, b] passes [a, b] here.
                    for (Int32 vj = 1; vj < action.Items.Count(); vj++)
                        values.Add(action.Items[vj]);

                    return GetCallOutputSymbol(
                        vi, adsymbol, values, entry, net);
                }
            }

            return String.Empty;
        }

        //根据反汇编调用 CallName 和 arguments 以及附加参数获得符号
        public static String GetCallOutputSymbol(Int32 vi, String callname, IList<DADAmulateValue> arguments, DADEntry entry, LadNet net)
        {
            // Unrecognised call names, and the counter writes given no argument, end in the empty
            // string below.
            switch (callname)
            {
                case "_set_wbit":
                    return GetWordBitSymbol(vi, arguments, entry, net);

                case "_set_bword":
                case "_set_bdword":
                    return GetBitWordSymbol(vi, arguments, entry, net);

                // The immediate is scaled by 2 and offset by 8140, so an argument folding to 3 is
                // formatted as 3 * 2 + 8140 = 8146 in the DEC base.
                case "WritePulseCount":
                    if (arguments.Count() >= 1)
                        return GetValueIndexSymbol(
                            vi, arguments[0], entry, net,
                            ValBaseType.Get(Enum_IValBaseType.DEC), 8140, 2);
                    break;

                // The immediate is offset by 235 with a multiplier of 1, so an argument folding to
                // 5 becomes 240 in the CYC base.
                case "WriteHcntCount":
                    if (arguments.Count() >= 1)
                        return GetValueIndexSymbol(
                            vi, arguments[0], entry, net,
                            ValBaseType.Get(Enum_IValBaseType.CYC), 235, 1);
                    break;
            }

            return String.Empty;
        }

        public static String GetWordBitSymbol(Int32 vi, IList<DADAmulateValue> arguments, DADEntry entry, LadNet net)
        {
            // Needs an address argument and a bit argument that folds to a constant; the result is
            // the label, a dot, then the bit in upper-case hex, so label L with bit 10 gives "L.A"
            // and bit 16 gives "L.10".
            if (arguments.Count() < 2)
                return String.Empty;

            var label1 = GetAddressSymbol(vi, arguments[0], entry, net);
            var value2 = UInt32.MinValue;

            if (!String.IsNullOrEmpty(label1) &&
                TryGetImme(-1, arguments[1], entry, out value2))
            {
                return String.Format("{0}.{1:X1}",
                    label1, value2);
            }
            else
                return String.Empty;
        }

        public static String GetBitWordSymbol(Int32 vi, IList<DADAmulateValue> arguments, DADEntry entry, LadNet net)
        {
            // Same inputs as the word-bit case, but the constant is printed in decimal before the
            // label, so label L with 4 gives "K4L".
            if (arguments.Count() < 2)
                return String.Empty;

            var label1 = GetAddressSymbol(vi, arguments[0], entry, net);
            var value2 = UInt32.MinValue;

            if (!String.IsNullOrEmpty(label1) &&
                TryGetImme(-1, arguments[1], entry, out value2))
            {
                return String.Format("K{1}{0}",
                    label1, value2);
            }
            else
                return String.Empty;
        }

        //传进来的 value 可能包含了 基地表达式
        public static String GetValueIndexSymbol(Int32 vi, DADAmulateValue value, DADEntry entry, LadNet net, IValBaseType bas, Int32 delta, Int32 multiply)
        {
            var vimme = uint.MinValue;

            // A fully constant value is scaled and offset here, then printed with the base prefix
            // through I2S.
            if (TryGetImme(vi, value, entry, out vimme))  //直接提取
            {
                return String.Format("{0}{1}", bas, bas.I2S((Int32)(vimme * multiply + delta)));
            }
            else if (value.E == Enum_DADAmulateValue.MemoryLoad &&
                     value.Items.Count() >= 1)
            {
                // A memory load that does not fold to a constant is turned into its symbol, and
                // that symbol decides the shape of the result; no symbol yields the base followed
                // by "0".
                var vvtimme = GetValueSymbol(vi, value, entry, net, null, false);
                var vvtdigt = -1;

                if (String.IsNullOrEmpty(vvtimme))
                    return bas + "0";

                // A V or Z register symbol, matched case-insensitively and followed by digits, is
                // appended after the base and "0", so "V3" becomes the base, "0" and "V3".
                if (vvtimme.StartsWith("V", StringComparison.CurrentCultureIgnoreCase) &&
                    vvtimme.Length > 1 && int.TryParse(vvtimme.Substring(1), out vvtdigt))
                {
                    return bas + "0" + vvtimme;
                }
                else if (vvtimme.StartsWith("Z", StringComparison.CurrentCultureIgnoreCase) &&
                         vvtimme.Length > 1 && int.TryParse(vvtimme.Substring(1), out vvtdigt))
                {
                    return bas + "0" + vvtimme;
                }
                else if (vvtimme.StartsWith("K", StringComparison.CurrentCultureIgnoreCase) &&
                         vvtimme.Length > 1 && int.TryParse(vvtimme.Substring(1), out vvtdigt))
                {
                    // A constant load is printed after the base with multiply and delta
                    // applied.
                    return bas + "" + bas.I2S(vvtdigt * multiply + delta);
                }

                // Any other symbol shape is returned as is, without the base prefix.
                return vvtimme;
            }
            else if (value.E == Enum_DADAmulateValue.Operation
                && value.EnumOper == Enum_DAThumb.ADD
                && value.Items.Count >= 2)
            {
                // An ADD of two operands is read as a constant plus an index register and is
                // printed as the scaled constant followed by the register.
                var v0 = GetValueSymbol(vi, value.Items[0], entry, net, null, false);
                var v1 = GetValueSymbol(vi, value.Items[1], entry, net, null, false);
                var d0 = 0;

                if (!String.IsNullOrEmpty(v0))
                {
                    // Moves a V or Z register into v1 so that v0 holds the constant part; unlike
                    // the memory-load branch, this prefix check is case-sensitive.
                    if (v0.StartsWith("V") || v0.StartsWith("Z"))
                    {
                        var swap = v0;
                        v0 = v1;
                        v1 = swap;
                    }
                }

                // The constant is parsed from v0.SafeSub(1); with d0 = 5, multiply 2, delta 8140
                // and v1 "Z2", the result is the base, I2S(8150) and "Z2".
                if (!String.IsNullOrEmpty(v0) && !String.IsNullOrEmpty(v1) &&
                    int.TryParse(v0.SafeSub(1), out d0))
                {
                    if (v1.StartsWith("V") || v1.StartsWith("Z"))
                    {
                        return bas + "" + bas.I2S(d0 * multiply + delta) + v1;
                    }
                }
            }

            // Values of any other shape, or an ADD whose operands do not match the
            // constant-plus-register pattern, yield no symbol.
            return String.Empty;
        }

        //提取一个立即数, 支持从 .Memory 单元
        //传出参数 注意 立即数可能是地址
        public static Boolean TryGetImme(Int32 vi, DADAmulateValue value, DADEntry entry, out uint imme)
        {
            // An Integer value is its own constant.
            if (value.E == Enum_DADAmulateValue.Integer)
            {
                imme = value.Binary;
                return true;
            }
            // A single-operand load folds only when its address is a constant and all four bytes
            // lie inside the entry; for an entry at 0x1000 with size 0x20, addresses 0x1000 to
            // 0x101C qualify.
            if (value.E == Enum_DADAmulateValue.MemoryLoad && value.Items.Count() == 1)
            {
                var imme2 = 0U;
                if (TryGetImme(vi, value.Items[0], entry, out imme2) &&
                    imme2 >= entry.Address && imme2 + 4 <= entry.Address + entry.Size)
                {
                    unsafe
                    {
                        // Reads the 32-bit word directly from RawData at the address's offset into
                        // the entry, in the machine's byte order.
                        fixed (byte* ptr = &entry.RawData[imme2 - entry.Address])
                        {
                            imme = *(uint*)ptr;
                            return true;
                        }
                    }
                }
            }
            // For calls with this prefix, the text between the prefix and the next underscore must
            // be "r" followed by a number n.
            if (value.E == Enum_DADAmulateValue.Call && value.CallName.StartsWith("_canmod_check_notassert_Y_"))
            {
                var mark1 = "_canmod_check_notassert_Y_".Length;
                var mark2 = value.CallName.IndexOf('_', mark1);
                // Requiring mark2 > mark1 rejects an empty name segment.
                if (mark2 > mark1)
                {
                    var callname = value.CallName.SafeSub(mark1, mark2 - mark1);
                    var callinfo = value.CallName.SafeSub(mark2 + 1); //可能有有用的签名信息
                    var command = -1;
                    if (!String.IsNullOrEmpty(callname) &&
                        callname.StartsWith("r") && int.TryParse(callname.SafeSub(1), out command))
                    {
                        // Name "r0" selects item 1, so the register number is offset by one into
                        // Items before that item is folded.
                        command++;
                        if (command >= 0 && command < value.Items.Count())
                        {
                            return TryGetImme(vi, value.Items[command], entry, out imme);
                        }
                    }
                }
            }

            // Any other value is folded by its operator; if any operand fails to fold, the whole
            // value fails.
            switch (value.EnumOper)
            {
                case Enum_DAThumb.ADD:
                    // ADD sums every item, so an ADD with no items folds to 0 and succeeds.
                    imme = 0;
                    foreach (var item in value.Items)
                    {
                        var item_imme = (uint)0;
                        if (TryGetImme(vi, item, entry, out item_imme) == false)
                            return false;
                        imme = imme + item_imme;
                    }
                    return true;

                case Enum_DAThumb.SUB:
                    // SUB takes the first item minus each later one, so items 10, 3 and 2 give 5.
                    imme = 0;
                    for (Int32 vj = 0; vj < value.Items.Count(); vj++)
                    {
                        var item = value.Items[vj];
                        var item_imme = (uint)0;
                        if (TryGetImme(vi, item, entry, out item_imme) == false)
                            return false;
                        if (vj == 0)
                            imme = item_imme;
                        else
                            imme = imme - item_imme;
                    }
                    return true;

                case Enum_DAThumb.LSR:
                    {
                        imme = 0;
                        // LSR uses only the first two items; as the count is an int shifting a
                        // uint, C# keeps only its low five bits, so a count of 33 shifts by 1.
                        if (value.Items.Count() < 2)
                            return false;
                        var value0 = 0U;
                        var value1 = 0U;
                        if (TryGetImme(vi, value.Items[0], entry, out value0) == false)
                            return false;
                        if (TryGetImme(vi, value.Items[1], entry, out value1) == false)
                            return false;
                        imme = value0 >> (int)value1;
                        return true;
                    }

                case Enum_DAThumb.LSL:
                    {
                        // LSL mirrors LSR, so 0x1 with a count of 4 gives 0x10.
                        imme = 0;
                        if (value.Items.Count() < 2)
                            return false;
                        var value0 = 0U;
                        var value1 = 0U;
                        if (TryGetImme(vi, value.Items[0], entry, out value0) == false)
                            return false;
                        if (TryGetImme(vi, value.Items[1], entry, out value1) == false)
                            return false;
                        imme = value0 << (int)value1;
                        return true;
                    }
            }

            // Values that match none of the cases above fail with imme set to 0.
            imme = 0;
            return false;
        }
    }
}
