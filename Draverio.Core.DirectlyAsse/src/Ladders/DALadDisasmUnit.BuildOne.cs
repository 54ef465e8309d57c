/*
 * Turns one slice of emulated Thumb code back into a single ladder unit. The slice is run on a
 * cloned emulator, and the resulting actions are sorted into stores, loads, calls and jumps. A
 * long, ordered chain of pattern checks then runs. Each check looks for a known call name,
 * register shape or compare flag, converts the matching action items into argument texts and hands
 * them to the BuildOne(net, type, ...), BuildSave or BuildEPID helpers, and returns. Earlier
 * checks take precedence over later ones. The shared tempitems list and the one field carry state
 * between steps, and one is cleared when no check returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Assemblies;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public partial class DALadDisasmUnit
    {
        #region 功能代码
        #region 解析单个单元回梯形图

        /// <summary>
        /// Decodes the instructions from thumbindex + 1 for thumbcount instructions of entry into
        /// one ladder unit added to net. ms is only passed on to BuildSave and to the other-ASM
        /// hook. The method returns as soon as a pattern produces a unit. If nothing matches, it
        /// ends by setting one to null.
        /// </summary>
        public void BuildOne(DADMemoryStream ms, DADEntry entry, DADAmulate amulate, LadNet net)
        {
            // The emulator passed in is positioned at the first instruction of the slice before
            // Clone is called. The Spi assignment and the emulation below therefore work on the
            // object Clone returns, which starts from that position.
            amulate.MoveTo(entry, this.thumbindex + 1);
            amulate = amulate.Clone();
            // Spi is set from this unit's spi before emulating, so stack-relative addresses in the
            // actions are computed against this unit's stack pointer value.
            amulate.Spi = this.spi;
            // The device CPU is read once here. Its "UseVFPRegister" property later decides
            // whether float arguments are read from VFP registers or from the ordinary item list.
            IDeviceCpu cpu = App.MC.Pro.Device.Cpu;

            // 执行模拟       
            List<DADAmulateAction> actions = amulate.Amulate(entry, this.thumbindex + 1, this.thumbcount);

            // An emulator of the other-ASM kind gets the first chance to build the unit. The &&
            // short-circuit means the cast only runs when the is-test passed. Only a true result
            // from its BuildOne ends the method; on false, the generic decoding below continues
            // with the same actions.
            if (amulate is DADAmulate_FromOtherASM && ((DADAmulate_FromOtherASM)amulate).BuildOne(this, ms, entry, net, actions))
            {
                return;
            }

            // 往寄存器存值
            List<DADAmulateAction> storeactions = actions.Where(_action => _action.E == Enum_DADAmulateAction.Save).ToList();

            // 从寄存器取值
            List<DADAmulateAction> loadactions = actions.Where(_action => _action.E == Enum_DADAmulateAction.Load).ToList();

            // 调用函数
            List<DADAmulateAction> callactions = actions.Where(_action => _action.E == Enum_DADAmulateAction.Call).ToList();

            // 跳转
            List<DADAmulateAction> jumpactions = actions.Where(_action => _action.E == Enum_DADAmulateAction.Jump).ToList();

            // 调用函数列表
            List<string> callnames = callactions.Select(_action => _action.CallName).ToList();

            // 寄存器检查            
            List<DADAmulateValue> tempitems = new List<DADAmulateValue>();
            {
                // index is shared by every scan loop below and is reset by each for header, and by
                // the IndexOf calls further down. Its value after one loop is never relied on by
                // the next.
                int index = -1;
                // CPSR is read from the clone after emulation, so it holds the last flag-setting
                // operation of the slice. Further down, a CMP value here selects integer compare
                // units and a VCMP_F32 value selects float compare units.
                DADAmulateRegister cpsr_register = amulate.Registers["CPSR"];

                // 查找标准调用
                for (index = 0; index < callnames.Count(); index++)
                {
                    // callnames and callactions are built from the same filtered list in the same
                    // order, so callnames[i] always names callactions[i]. Every scan loop below
                    // relies on that pairing.
                    string callname = callnames[index];
                    DADAmulateAction callaction = callactions[index];

                    // 先处理单元
                    ILadUnitType unittype = null;
                    // Calls registered in UnitTypeOfCallnames are checked first, in call order.
                    // The first registered name wins, and this branch always returns after
                    // building its unit, so none of the named-call patterns below are reached for
                    // it.
                    if (UnitTypeOfCallnames.TryGetValue(callname, out unittype))
                    {
                        // CTypeFinal describes the call layout: CallInputs lists the unit
                        // parameter positions fed by call arguments, CallOutput is the position of
                        // the result, and Count is the number of parameters. unitcpara is the
                        // layout entry at the output position; when it is null, the output search
                        // below is skipped.
                        ILadUnitCType ctype = unittype.CTypeFinal;
                        ILadUnitCPara unitcpara = ctype[ctype.CallOutput];
                        ILadValType outputvaltype = unittype[ctype.CallOutput];

                        // 是否宏定义了VFP
                        bool hasvfpregister = false;
                        // The flag keeps its false initialiser when the property is not found, in
                        // which case every input is taken from the ordinary item list.
                        cpu.Properties.TryGet<bool>("UseVFPRegister", out hasvfpregister);

                        List<string> argtexts = new List<string>(); // 函数参数的文本
                        string outputtext = null;

                        // Two separate cursors are kept because VFP arguments and ordinary
                        // arguments are numbered independently. A float passed in a VFP register
                        // does not use up an ordinary item slot, and an ordinary argument does not
                        // use up a VFP slot.
                        int meminput = 0;
                        int vfpinput = 0;

                        // 外循环为函数的输入
                        for(int i = 0; i < ctype.CallInputs.Count(); i++)
                        {
                            // argindex is the ladder parameter position this input fills. It need
                            // not equal the loop counter i, so texts are stored by argindex rather
                            // than appended.
                            int argindex = ctype.CallInputs[i];
                            ILadValType valtype = unittype[argindex];
                            ILadUnitCPara paraty = ctype[argindex];
                            // An input is read from the VFP list only when the CPU uses VFP
                            // registers, the parameter type is FLOAT, and the parameter flags
                            // contain neither IN nor OUT. For example, a FLOAT parameter marked IN
                            // still goes through the ordinary item list, because it is passed by
                            // address rather than by value.
                            bool isvfpinput = (hasvfpregister && valtype != null && valtype.Dat.E == Enum_IValDataType.FLOAT && ((paraty.E & (Enum_ILadUnitCPara.IN | Enum_ILadUnitCPara.OUT)) == 0));

                            string argtext = string.Empty; // 函数参数文本

                            if (isvfpinput)
                            {
                                // When the action recorded fewer VFP values than expected, the
                                // text stays empty but the cursor still advances, so later float
                                // inputs keep their own positions.
                                if (vfpinput < callaction.VFPs.Count())
                                {
                                    argtext = this.GetValueSymbol(argindex, callaction.VFPs[vfpinput], entry, net, paraty);
                                }
                                vfpinput++;
                            }
                            else
                            {
                                // Ordinary inputs start at Items[1]; position 0 is never used as
                                // an argument here. With meminput at 0 the first ordinary input
                                // reads Items[1], the second reads Items[2], and so on. A short
                                // item list leaves the text empty without shifting later inputs.
                                if (meminput + 1 < callaction.Items.Count())
                                {
                                    argtext = this.GetValueSymbol(argindex, callaction.Items[meminput + 1], entry, net, paraty);
                                }

                                meminput++;
                            }

                            // Inputs with a negative position are converted but not stored.
                            if (argindex >= 0)
                            {
                                // The list is padded with nulls up to the target slot, so inputs
                                // can arrive in any order. For example, storing argindex 3 into an
                                // empty list first produces four nulls and then sets slot 3.
                                while (argtexts.Count() <= argindex)
                                {
                                    argtexts.Add(null);
                                }

                                argtexts[argindex] = argtext;
                            }
                        }

                        // 处理输出
                        if (unitcpara != null)  // 有结果才搜寄存器
                        {
                            // 遍历所有函数
                            for (int j = 0; j < callnames.Count(); j++)
                            {
                                // The output is searched across every call of the slice, not only
                                // the matched one. Each call's arguments from Items[1] onward are
                                // offered to GetCallOutputSymbol, and the first non-empty answer
                                // is taken.
                                string calltext = callnames[j];
                                DADAmulateAction actinin = callactions[j];

                                // tempitems is shared by many steps of this method, so it is
                                // cleared before each refill to keep items from an earlier call
                                // out of this lookup.
                                tempitems.Clear();

                                for (int k = 1; k < actinin.Items.Count(); k++)
                                {
                                    tempitems.Add(actinin.Items[k]);
                                }

                                outputtext = GetCallOutputSymbol(ctype.CallOutput, calltext, tempitems, entry, net);

                                if (!string.IsNullOrEmpty(outputtext))
                                {
                                    break;
                                }
                            }

                            // 从存值中查找输出
                            if (string.IsNullOrEmpty(outputtext) && storeactions.Count() > 0)
                            {
                                // When no call yields the output, the store actions are tried in
                                // order, using the destination address in Items[1]. A symbol
                                // starting with "_global" is discarded and the search goes on. If
                                // every store gives such a symbol, or none gives one, outputtext
                                // ends empty.
                                foreach (DADAmulateAction action in storeactions)
                                {
                                    outputtext = GetAddressSymbol(ctype.CallOutput, action.Items[1], entry, net);
                                    if (!string.IsNullOrEmpty(outputtext))
                                    {
                                        if (!outputtext.StartsWith("_global"))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            outputtext = string.Empty;
                                        }
                                    }
                                }
                            }

                            // 写入输出参数
                            if (ctype.CallOutput >= 0)
                            {
                                // The list is padded the same way as for inputs, because the
                                // output slot may lie past every input slot.
                                while (ctype.CallOutput >= argtexts.Count())
                                {
                                    argtexts.Add(null);
                                }
                                argtexts[ctype.CallOutput] = outputtext;
                            }
                        }

                        // Trailing slots beyond the unit's parameter count are dropped. For
                        // example, if Count is 3 but an input was placed at position 4, the list
                        // of five texts is cut back to three.
                        while (argtexts.Count() > ctype.Count)
                        {
                            argtexts.RemoveAt(argtexts.Count() - 1);
                        }

                        // This hands the unit type and the ordered texts to the BuildOne overload,
                        // and returns even when some texts are null or empty.
                        this.BuildOne(net, unittype.E, argtexts.ToArray());
                        return;
                    }
                }

                // The second pattern covers calls to user subroutines. Their call names start with
                // "Call_" or "CallST_" and are matched exactly against each project ladder's
                // CName.
                for (index = 0; index < callnames.Count(); index++)
                {
                    string callname = callnames[index];

                    if (callname.StartsWith("Call_") || callname.StartsWith("CallST_"))
                    {
                        foreach (ILad lad in App.MC.Pro.Lads)
                        {
                            if (lad.CName.Equals(callname))
                            {
                                // The DALad wrapper of the called ladder is fetched or created
                                // here. Its ArgCtx is used below to turn store addresses into the
                                // called routine's argument names.
                                DALad dalad = ((DASystem)App.DAS).GetOrCreate((Lad)lad);
                                // A "CallST_" call becomes a CALLST unit named after the ladder's
                                // St, and any other match becomes a CALL unit named after the
                                // ladder itself.
                                if (callname.StartsWith("CallST_"))
                                {
                                    BuildOne(net, Enum_ILadUnitType.CALLST, new string[] { lad.St.Name });
                                }
                                else
                                {
                                    BuildOne(net, Enum_ILadUnitType.CALL, new string[] { lad.Name });
                                }

                                // Each store in the slice can supply one argument of the call.
                                // Items[0] is the value written and Items[1] is the address
                                // written to. That address is named through the callee's ArgCtx
                                // and this unit's spi.
                                foreach (DADAmulateAction action in storeactions)
                                {
                                    DADAmulateValue vValue = action.Items[0];
                                    string leftaddrsymbol = GetCalledAddressSymbol(action.Items[1], dalad.ArgCtx, this.spi);

                                    bool reverse = false;
                                    // When the destination does not resolve to an argument but the
                                    // written value is itself a memory load, the roles are
                                    // swapped. The loaded address names the argument and the store
                                    // destination becomes the text. reverse records the swap so
                                    // that the default case below emits an address symbol rather
                                    // than a value.
                                    if (string.IsNullOrEmpty(leftaddrsymbol) &&
                                        vValue.E == Enum_DADAmulateValue.MemoryLoad)
                                    {
                                        vValue = action.Items[1];
                                        leftaddrsymbol = GetCalledAddressSymbol(action.Items[0].Items[0], dalad.ArgCtx, this.spi);
                                        reverse = true;
                                    }

                                    // This walks the values of the unit just built through one,
                                    // starting at 1 so the first value is not matched. The first
                                    // value whose argument Name equals the resolved symbol gets
                                    // the text, and the inner loop stops there.
                                    for (int i = 1; i < one.Count; i++)
                                    {
                                        ILadVal ladval = one[i];
                                        ILadValTypeToLadArg type = ladval.Type as ILadValTypeToLadArg;
                                        if (type != null && type.Arg != null)
                                        {
                                            if ((type.Arg).Name.Equals(leftaddrsymbol))
                                            {
                                                string text = null;
                                                // Timer and counter arguments are rewritten as
                                                // device names. A leading K (either case) is removed
                                                // and TV or CV is put in front. For example, a value
                                                // text of "K12" for a 100 ms timer argument becomes
                                                // "TV12".
                                                switch (type.Arg?.ArgDat?.SpUse)
                                                {
                                                    case Enum_LadArgSpecialUse.Timer100ms:
                                                    case Enum_LadArgSpecialUse.Timer10ms:
                                                    case Enum_LadArgSpecialUse.Timer1ms:
                                                        text = this.GetValueSymbol(0, vValue, entry, net, type.Dat.E);

                                                        if (text.StartsWith("K", StringComparison.CurrentCultureIgnoreCase))
                                                        {
                                                            text = text.Remove(0, 1);
                                                        }
                                                        text = "TV" + text;
                                                        break;

                                                    case Enum_LadArgSpecialUse.CounterWord:
                                                    case Enum_LadArgSpecialUse.CounterDword:
                                                        text = this.GetValueSymbol(0, vValue, entry, net, type.Dat.E);

                                                        if (text.StartsWith("K", StringComparison.CurrentCultureIgnoreCase))
                                                        {
                                                            text = text.Remove(0, 1);
                                                        }
                                                        text = "CV" + text;
                                                        break;

                                                    default:
                                                        // Arguments marked IsRealize are always shown as
                                                        // addresses. Other arguments are shown as typed
                                                        // values, unless the store was swapped above, in
                                                        // which case the text is also an address.
                                                        if (type.Arg.IsRealize)
                                                        {
                                                            text = GetAddressSymbol(0, vValue, entry, net);
                                                        }
                                                        else
                                                        {
                                                            text = reverse ? GetAddressSymbol(0, vValue, entry, net) : this.GetValueSymbol(0, vValue, entry, net, type.Dat.E);
                                                        }
                                                        break;
                                                }

                                                ladval.Text = text;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // The method returns after the first ladder whose CName matches,
                                // whether or not any store assigned an argument text.
                                return;
                            }
                        }
                    }
                }

                #region 主站模块专用MANG和流量单元
                // A call named "_outy" becomes an OUTP unit with a single operand. That operand is
                // an index into the Y base type taken from Items[1], built with the same trailing
                // 0, 1 arguments the other X, Y and C index lookups here pass.
                for (index = 0; index < callnames.Count(); index++)
                {
                    string callname = callnames[index];
                    DADAmulateAction callaction = callactions[index];

                    // 输出专用
                    if (callname.Equals("_outy"))
                    {
                        List<string> argtexts = new List<string>();
                        argtexts.Add(GetValueIndexSymbol(1, callaction.Items[1], entry, net, ValBaseType.Get(Enum_IValBaseType.Y), 0, 1));

                        this.BuildOne(net, Enum_ILadUnitType.OUTP, argtexts.ToArray());
                        return;
                    }
                }

                // Both communication calls use the same layout: two WORD values from Items[2] and
                // Items[3], followed by two addresses from Items[4] and Items[5]. Items[0] and
                // Items[1] are not read. The unit type is then chosen by the call name.
                for (index = 0; index < callnames.Count(); index++)
                {
                    string callname = callnames[index];
                    DADAmulateAction callaction = callactions[index];

                    if (callname.Equals("_CI_MODBUS_MASTER") || callname.Equals("_CI_MBUSTCP"))
                    {
                        List<string> argtexts = new List<string>();
                        argtexts.Add(this.GetValueSymbol(0, callaction.Items[2], entry, net, Enum_IValDataType.WORD));
                        argtexts.Add(this.GetValueSymbol(1, callaction.Items[3], entry, net, Enum_IValDataType.WORD));
                        argtexts.Add(GetAddressSymbol(2, callaction.Items[4], entry, net));
                        argtexts.Add(GetAddressSymbol(3, callaction.Items[5], entry, net));

                        if (callname.Equals("_CI_MODBUS_MASTER"))
                        {
                            this.BuildOne(net, Enum_ILadUnitType.MODBUSMASTER, argtexts.ToArray());
                        }

                        if (callname.Equals("_CI_MBUSTCP"))
                        {
                            this.BuildOne(net, Enum_ILadUnitType.MBUSTCP, argtexts.ToArray());
                        }
                        return;
                    }
                }
                #endregion

                #region MODBUS SDO读写
                // The SDO call gives one WORD value from Items[2] and three addresses from
                // Items[3] to Items[5]. These become the four operands of an SDO_MODBUS unit.
                for (index = 0; index < callnames.Count(); index++)
                {
                    string callname = callnames[index];
                    DADAmulateAction callaction = callactions[index];

                    // 通信
                    if (callname.Equals("_CI_SDO_MODBUS"))
                    {
                        List<string> argtexts = new List<string>();
                        argtexts.Add(this.GetValueSymbol(0, callaction.Items[2], entry, net, Enum_IValDataType.WORD));
                        argtexts.Add(GetAddressSymbol(1, callaction.Items[3], entry, net));
                        argtexts.Add(GetAddressSymbol(2, callaction.Items[4], entry, net));
                        argtexts.Add(GetAddressSymbol(3, callaction.Items[5], entry, net));

                        if (callname == "_CI_SDO_MODBUS")
                        {
                            this.BuildOne(net, Enum_ILadUnitType.SDO_MODBUS, argtexts.ToArray());
                        }
                        return;
                    }
                }
                #endregion


                #region EPID光电编码器
                {
                    // Unlike the single-call patterns, every "_CI_EPID" call in the slice is
                    // collected first. Each one adds its own argument array, and all of them go to
                    // one BuildEPID call, so several encoder calls in one slice end up in one
                    // unit.
                    List<string[]> tpss = new List<string[]>();
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        if (callname.Equals("_CI_EPID"))
                        {
                            List<string> argtexts = new List<string>();
                            argtexts.Add(this.GetValueSymbol(0, callaction.Items[2], entry, net, Enum_IValDataType.WORD));  // 波特率 
                            argtexts.Add(GetAddressSymbol(1, callaction.Items[3], entry, net));                        // 设备号

                            argtexts.Add(this.GetValueSymbol(2, callaction.Items[4], entry, net, Enum_IValDataType.DWORD));   // 编码器状态元件
                            argtexts.Add(this.GetValueSymbol(3, callaction.Items[5], entry, net, Enum_IValDataType.DWORD));   // 编码器的位数

                            argtexts.Add(GetAddressSymbol(5, callaction.Items[7], entry, net));                        // 编码器数据存储
                            tpss.Add(argtexts.ToArray());
                        }
                    }

                    // The EPID unit is built only when at least one such call was found; otherwise
                    // the following patterns are tried.
                    if (tpss.Count() > 0)
                    {
                        this.BuildEPID(net, tpss.ToArray());
                        return;
                    }
                }
                #endregion


                #region 曲线显示
                // Curve display calls take at most one operand. The integer and float variants
                // read the curve number from Items[2] as a WORD, and "_CI_HMIPLINE" takes no
                // operand at all.
                for (index = 0; index < callnames.Count(); index++)
                {
                    string callname = callnames[index];
                    DADAmulateAction callaction = callactions[index];

                    switch(callname)
                    {
                        case "_CI_POLYLINEI":
                            {
                                string curvenum = this.GetValueSymbol(0, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.POLYLINEI, curvenum);
                                return;
                            }

                        case "_CI_POLYLINEF":
                            {
                                string curvenum = this.GetValueSymbol(0, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.POLYLINEF, curvenum);
                                return;
                            }

                        case "_CI_HMIPLINE":
                            {
                                this.BuildOne(net, Enum_ILadUnitType.HMIPLINE);
                                return;
                            }
                    }
                }
                #endregion

                #region  这种方法是一种一条汇编指令生成一个梯形图指令的方法        
                {
                    #region 操作单个位
                    // This pass only collects data and never returns. It holds the address symbol
                    // taken from a "_canmod_check_notassert_Y_" call, which the bit set and reset
                    // patterns below use in place of their own first argument. When several such
                    // calls are present, the last one found wins.
                    string canmod_check_notassert_Y = null;
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        if(!string.IsNullOrEmpty(callname) && callname.StartsWith("_canmod_check_notassert_Y_"))
                        {
                            // The register token lies between the fixed prefix and the next
                            // underscore. For "_canmod_check_notassert_Y_r2_x", nstart is 26, the
                            // next underscore is at 28, and the token is "r2". A name with no
                            // further underscore gives -1 and is skipped.
                            int nstart = ("_canmod_check_notassert_Y_".Length);
                            int nindex = callname.IndexOf('_', nstart);
                            if (nindex > nstart)
                            {
                                string rname = callname.SafeSub(nstart, nindex - nstart);

                                int rindex = -1;
                                // The token must be "r" followed by an integer. Adding 1 skips
                                // Items[0], so "r2" selects Items[3]. An index that falls outside
                                // the item list leaves the symbol unset.
                                if(!string.IsNullOrEmpty(rname) && rname.StartsWith("r") && int.TryParse(rname.SafeSub(1), out rindex))
                                {
                                    rindex++;
                                    if(rindex >= 0 && rindex < callaction.Items.Count())
                                    {
                                        canmod_check_notassert_Y = GetAddressSymbol(0, callaction.Items[rindex], entry, net);
                                    }
                                }
                            }
                        }
                    }

                    // Bit set and bit reset calls become BITATOB and BITATNB units. A call with
                    // two or fewer items falls through the break, and the scan goes on to later
                    // calls.
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string bitsymbol = null;
                        string valsymbol = null;

                        switch (callname)
                        {
                            case "_bitset":
                                if (callaction.Items.Count() > 2)
                                {
                                    // When the notassert call above supplied a symbol, it replaces
                                    // the address in Items[1] as the bit operand. The value
                                    // operand still comes from Items[2].
                                    if (!string.IsNullOrEmpty(canmod_check_notassert_Y))
                                    {
                                        bitsymbol = canmod_check_notassert_Y;
                                    }
                                    else
                                    {
                                        bitsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                    }
                                    valsymbol = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                    this.BuildOne(net, Enum_ILadUnitType.BITATOB, bitsymbol, valsymbol);
                                    return;
                                }
                                break;

                            case "_bitrst":
                                if (callaction.Items.Count() > 2)
                                {
                                    if (!string.IsNullOrEmpty(canmod_check_notassert_Y))
                                    {
                                        bitsymbol = canmod_check_notassert_Y;
                                    }
                                    else
                                    {
                                        bitsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                    }
                                    valsymbol = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                    this.BuildOne(net, Enum_ILadUnitType.BITATNB, bitsymbol, valsymbol);
                                    return;
                                }
                                break;
                        }
                    }
                    #endregion

                    #region 输出输入
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        // The Y base type is looked up on every iteration. If the device defines
                        // no Y entry, FirstOrDefault gives null and that null is passed on to
                        // GetValueIndexSymbol.
                        IValBaseType baseofy = App.MC.Pro.Device.Vals.FirstOrDefault(_val => _val.E == Enum_IValBaseType.Y);

                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string filesymbol = null;
                        string valsymbol = null;
                        switch (callname)
                        {
                            // Immediate output calls all index Y through Items[1]. Set and reset
                            // also take a WORD value from Items[2], which becomes the second
                            // operand.
                            case "OutputIm_Y":
                                filesymbol = GetValueIndexSymbol(0, callaction.Items[1], entry, net, baseofy, 0, 1);
                                this.BuildOne(net, Enum_ILadUnitType.OUTIM, filesymbol);
                                return;

                            case "_imyset":
                                filesymbol = GetValueIndexSymbol(0, callaction.Items[1], entry, net, baseofy, 0, 1);
                                valsymbol = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.SETIM, filesymbol, valsymbol);
                                return;

                            case "_imyrst":
                                filesymbol = GetValueIndexSymbol(0, callaction.Items[1], entry, net, baseofy, 0, 1);
                                valsymbol = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.RSTIM, filesymbol, valsymbol);
                                return;
                        }
                    }

                    #endregion

                    #region 批量读写
                    // Block calls: the word and dword block moves take source and destination
                    // addresses from Items[1] and Items[2]. The fill calls read their source as a
                    // typed WORD or DWORD value. All four take a WORD count from Items[3].
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string srcsymbol = null;
                        string dessymbol = null;
                        string numsymbol = null;

                        switch (callname)
                        {
                            case "_mvwblk":
                                srcsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                dessymbol = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                numsymbol = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.MVBLK, srcsymbol, dessymbol, numsymbol);
                                return;

                            case "_mvdblk":
                                srcsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                dessymbol = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                numsymbol = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.MVDBLK, srcsymbol, dessymbol, numsymbol);
                                return;
                            case "_fmovw":
                                srcsymbol = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.WORD);
                                dessymbol = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                numsymbol = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.FMOV, srcsymbol, dessymbol, numsymbol);
                                return;

                            case "_fmovd":
                                srcsymbol = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.DWORD);
                                dessymbol = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                numsymbol = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.FMOVD, srcsymbol, dessymbol, numsymbol);
                                return;
                        }
                    }
                    #endregion

                    #region 写一个数
                    // Exchange calls map to XCH, XCHD or XCHF units. The bit-word variants
                    // describe each side with two consecutive items, which are converted together
                    // through tempitems.
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string ar = null;
                        string br = null;

                        switch (callname)
                        {
                            case "_xchw":
                                ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                br = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.XCH, ar, br);
                                return;

                            case "_xchd":
                                ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                br = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.XCHD, ar, br);
                                return;

                            case "_xchf":
                                ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                br = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.XCHF, ar, br);
                                return;

                            case "_xch_bword_to_bword":
                                // The two item pairs are converted one after the other through the
                                // same list. The clear between them keeps the second symbol from
                                // seeing the first pair.
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[1]);
                                tempitems.Add(callaction.Items[2]);
                                ar = GetBitWordSymbol(0, tempitems, entry, net);
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[3]);
                                tempitems.Add(callaction.Items[4]);
                                br = GetBitWordSymbol(1, tempitems, entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.XCH, ar, br);
                                return;

                            case "_xchd_bdword_to_bdword":
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[1]);
                                tempitems.Add(callaction.Items[2]);
                                ar = GetBitWordSymbol(0, tempitems, entry, net);
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[3]);
                                tempitems.Add(callaction.Items[4]);
                                br = GetBitWordSymbol(1, tempitems, entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.XCHD, ar, br);
                                return;

                            // Mixed exchanges have a bit-word left side built from Items[1] and
                            // Items[2], and a plain address right side taken from Items[3].
                            case "_xch_bword_to_word":
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[1]);
                                tempitems.Add(callaction.Items[2]);
                                ar = GetBitWordSymbol(0, tempitems, entry, net);
                                br = GetAddressSymbol(1, callaction.Items[3], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.XCH, ar, br);
                                return;

                            case "_xchd_bdword_to_dword":
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[1]);
                                tempitems.Add(callaction.Items[2]);
                                ar = GetBitWordSymbol(0, tempitems, entry, net);
                                br = GetAddressSymbol(1, callaction.Items[3], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.XCHD, ar, br);
                                return;
                        }
                    }
                    #endregion

                    #region 量测函数
                    // Encode calls become a WSUM unit. The byte form takes its source address from
                    // Items[1] and its count from Items[2]. The word-bit form takes its source
                    // from Items[1] and Items[2], and its count from Items[3].
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string valsymbol = null;
                        string numsymbol = null;
                        string sumsymbol = null;

                        switch (callname)
                        {
                            case "_enco_b":
                                valsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                numsymbol = this.GetValueSymbol(2, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                break;
                            case "_enco_w":
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[1]);
                                tempitems.Add(callaction.Items[2]);
                                valsymbol = GetWordBitSymbol(0, tempitems, entry, net);
                                numsymbol = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                break;
                        }

                        switch(callname)
                        {
                            case "_enco_b":
                            case "_enco_w":
                                {
                                    // A sum destination is looked for only when a "_set_bword"
                                    // call is also present. It is resolved from Items[1] and
                                    // Items[2] of the encoder action itself, provided that action
                                    // has more than three items. The loop does not stop, so a
                                    // later match replaces an earlier one.
                                    for (int i = 0; i < callnames.Count(); i++)
                                    {
                                        string name = callnames[i];

                                        if (name == "_set_bword" && callaction.Items.Count() > 3)
                                        {
                                            tempitems.Clear();
                                            tempitems.Add(callaction.Items[1]);
                                            tempitems.Add(callaction.Items[2]);
                                            sumsymbol = GetCallOutputSymbol(-1, name, tempitems, entry, net);
                                        }
                                    }

                                    // When no destination came from a call, the first store whose
                                    // address symbol does not start with "_global" is used. If
                                    // none qualifies, WSUM is built with an empty sum operand.
                                    if (string.IsNullOrEmpty(sumsymbol))
                                    {
                                        foreach (DADAmulateAction action in storeactions)
                                        {
                                            string output = GetAddressSymbol(-1, action.Items[1], entry, net);

                                            if (!string.IsNullOrEmpty(output) && !output.StartsWith("_global"))
                                            {
                                                sumsymbol = output;
                                                break;
                                            }
                                        }
                                    }

                                    this.BuildOne(net, Enum_ILadUnitType.WSUM, valsymbol, sumsymbol, numsymbol);
                                    return;
                                }
                        }
                    }

                    // Decode calls become DECO units with a WORD value first and a WORD count
                    // last. The word-bit form builds its middle operand from Items[2] and
                    // Items[3], which moves the count to Items[4].
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string ar = null;
                        string br = null;
                        string cr = null;

                        switch(callname)
                        {
                            case "_deco_b":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.WORD);
                                br = GetAddressSymbol(0, callaction.Items[2], entry, net);
                                cr = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.DECO, ar, br, cr);
                                return;

                            case "_deco_w":
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[2]);
                                tempitems.Add(callaction.Items[3]);

                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.WORD);
                                br = GetWordBitSymbol(1, tempitems, entry, net);
                                cr = this.GetValueSymbol(2, callaction.Items[4], entry, net, Enum_IValDataType.WORD);
                                this.BuildOne(net, Enum_ILadUnitType.DECO, ar, br, cr);
                                return;
                        }
                    }
                    #endregion

                    #region 复杂运算
                    // Bit shift calls come in left and right pairs that map to SHLB or SHRB. Each
                    // word-bit side takes two items, so later operands move up by one. The
                    // word-bit to word-bit form reads Items[1] through Items[6].
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string ar = null;
                        string br = null;
                        string cr = null;
                        string dr = null;

                        switch(callname)
                        {
                            case "_bitshl":
                            case "_bitshr":
                                ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                br = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                cr = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                dr = this.GetValueSymbol(3, callaction.Items[4], entry, net, Enum_IValDataType.WORD);
                                if (callname.Equals("_bitshl"))
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.SHLB, ar, br, cr, dr);
                                }
                                if (callname.Equals("_bitshr"))
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.SHRB, ar, br, cr, dr);
                                }
                                return;

                            case "_shl_wbit_to_bit":
                            case "_shr_wbit_to_bit":
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[1]);
                                tempitems.Add(callaction.Items[2]);
                                ar = GetWordBitSymbol(0, tempitems, entry, net);
                                br = GetAddressSymbol(1, callaction.Items[3], entry, net);
                                cr = this.GetValueSymbol(2, callaction.Items[4], entry, net, Enum_IValDataType.WORD);
                                dr = this.GetValueSymbol(3, callaction.Items[5], entry, net, Enum_IValDataType.WORD);
                                if (callname.Equals("_shl_wbit_to_bit"))
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.SHLB, ar, br, cr, dr);
                                }
                                if (callname.Equals("_shr_wbit_to_bit"))
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.SHRB, ar, br, cr, dr);
                                }
                                return;

                            case "_shl_bit_to_wbit":
                            case "_shr_bit_to_wbit":
                                ar = GetAddressSymbol(1, callaction.Items[1], entry, net);
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[2]);
                                tempitems.Add(callaction.Items[3]);
                                br = GetWordBitSymbol(1, tempitems, entry, net);
                                cr = this.GetValueSymbol(2, callaction.Items[4], entry, net, Enum_IValDataType.WORD);
                                dr = this.GetValueSymbol(3, callaction.Items[5], entry, net, Enum_IValDataType.WORD);
                                if (callname.Equals("_shl_bit_to_wbit"))
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.SHLB, ar, br, cr, dr);
                                }
                                if (callname.Equals("_shr_bit_to_wbit"))
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.SHRB, ar, br, cr, dr);
                                }
                                return;

                            case "_shl_wbit_to_wbit":
                            case "_shr_wbit_to_wbit":
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[1]);
                                tempitems.Add(callaction.Items[2]);
                                ar = GetWordBitSymbol(0, tempitems, entry, net);
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[3]);
                                tempitems.Add(callaction.Items[4]);
                                br = GetWordBitSymbol(1, tempitems, entry, net);
                                cr = this.GetValueSymbol(2, callaction.Items[5], entry, net, Enum_IValDataType.WORD);
                                dr = this.GetValueSymbol(3, callaction.Items[6], entry, net, Enum_IValDataType.WORD);
                                if (callname.Equals("_shl_wbit_to_wbit"))
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.SHLB, ar, br, cr, dr);
                                }
                                if (callname.Equals("_shr_wbit_to_wbit"))
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.SHRB, ar, br, cr, dr);
                                }
                                return;
                        }
                    }
                    #endregion

                    #region 计数器专用
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        // The C base type is looked up on every iteration for the counter index.
                        // NULL marks call names that are not counters, and those fall through to
                        // the next call.
                        IValBaseType baseofc = App.MC.Pro.Device.Vals.FirstOrDefault(_val => _val.E == Enum_IValBaseType.C);

                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string gateway = null;
                        string grval = null;

                        Enum_ILadUnitType ctutype = Enum_ILadUnitType.NULL;
                        switch (callname)
                        {
                            case "_ctu":
                                ctutype = Enum_ILadUnitType.CTU;
                                break;
                            case "_ctd":
                                ctutype = Enum_ILadUnitType.CTD;
                                break;
                            case "_ctud":
                                ctutype = Enum_ILadUnitType.CTUD;
                                break;
                        }

                        if (ctutype != Enum_ILadUnitType.NULL)
                        {
                            // The counter is indexed from Items[2] and its preset is read from
                            // Items[3] as a DWORD. Items[1] is not read.
                            gateway = GetValueIndexSymbol(0, callaction.Items[2], entry, net, baseofc, 0, 1);
                            grval = this.GetValueSymbol(1, callaction.Items[3], entry, net, Enum_IValDataType.DWORD);

                            this.BuildOne(net, ctutype, gateway, grval);
                            return;
                        }
                    }
                    #endregion

                    #region 比较函数
                    // Compare and zone-compare calls become CMP, CMPD, CMPF, ZCP, ZCPD or ZCPF
                    // units. The "_wbit" variants build their result operand from two items
                    // through tempitems.
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string ar = null;
                        string br = null;
                        string cr = null;
                        string dr = null;

                        bool hasvfpregister = false;
                        // The VFP flag is read again for each call here. With VFP registers, float
                        // operands are shown as addresses; without them, they are shown as FLOAT
                        // values.
                        cpu.Properties.TryGet<bool>("UseVFPRegister", out hasvfpregister);

                        switch (callname)
                        {
                            case "_cmpw":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.WORD);
                                br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                cr = GetAddressSymbol(2, callaction.Items[3], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.CMP, ar, br, cr);
                                return;

                            case "_cmpd":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.DWORD);
                                br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.DWORD);
                                cr = GetAddressSymbol(2, callaction.Items[3], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.CMPD, ar, br, cr);
                                return;

                            case "_cmpf":
                                if (hasvfpregister)
                                {
                                    ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                    br = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                    cr = GetAddressSymbol(2, callaction.Items[3], entry, net);
                                }
                                else
                                {
                                    ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.FLOAT);
                                    br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.FLOAT);
                                    cr = GetAddressSymbol(2, callaction.Items[3], entry, net);
                                }
                                this.BuildOne(net, Enum_ILadUnitType.CMPF, ar, br, cr);
                                return;

                            case "_zcpw":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.WORD);
                                br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                cr = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                dr = GetAddressSymbol(3, callaction.Items[4], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.ZCP, ar, br, cr, dr);
                                return;

                            case "_zcpd":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.DWORD);
                                br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.DWORD);
                                cr = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.DWORD);
                                dr = GetAddressSymbol(3, callaction.Items[4], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.ZCPD, ar, br, cr, dr);
                                return;

                            case "_zcpf":
                                if (hasvfpregister)
                                {
                                    ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                    br = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                    cr = GetAddressSymbol(2, callaction.Items[3], entry, net);
                                    dr = GetAddressSymbol(3, callaction.Items[4], entry, net);
                                }
                                else
                                {
                                    ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.FLOAT);
                                    br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.FLOAT);
                                    cr = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.FLOAT);
                                    dr = GetAddressSymbol(3, callaction.Items[4], entry, net);
                                }
                                this.BuildOne(net, Enum_ILadUnitType.ZCPF, ar, br, cr, dr);
                                return;

                            case "_cmpw_wbit":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.WORD);
                                br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[3]);
                                tempitems.Add(callaction.Items[4]);
                                cr = GetWordBitSymbol(2, tempitems, entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.CMP, ar, br, cr);
                                return;

                            case "_cmpd_wbit":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.DWORD);
                                br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.DWORD);
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[3]);
                                tempitems.Add(callaction.Items[4]);
                                cr = GetWordBitSymbol(2, tempitems, entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.CMPD, ar, br, cr);
                                return;

                            case "_cmpf_wbit":
                                if (hasvfpregister)
                                {
                                    ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                    br = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                    tempitems.Clear();
                                    tempitems.Add(callaction.Items[3]);
                                    tempitems.Add(callaction.Items[4]);
                                    cr = GetWordBitSymbol(2, tempitems, entry, net);
                                }
                                else
                                {
                                    ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.FLOAT);
                                    br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.FLOAT);
                                    tempitems.Clear();
                                    tempitems.Add(callaction.Items[3]);
                                    tempitems.Add(callaction.Items[4]);
                                    cr = GetWordBitSymbol(2, tempitems, entry, net);
                                }
                                this.BuildOne(net, Enum_ILadUnitType.CMPF, ar, br, cr);
                                return;

                            case "_zcpw_wbit":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.WORD);
                                br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.WORD);
                                cr = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[4]);
                                tempitems.Add(callaction.Items[5]);
                                dr = GetWordBitSymbol(3, tempitems, entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.ZCP, ar, br, cr, dr);
                                return;

                            case "_zcpd_wbit":
                                ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.DWORD);
                                br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.DWORD);
                                cr = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.DWORD);
                                tempitems.Clear();
                                tempitems.Add(callaction.Items[4]);
                                tempitems.Add(callaction.Items[5]);
                                dr = GetWordBitSymbol(3, tempitems, entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.ZCPD, ar, br, cr, dr);
                                return;

                            case "_zcpf_wbit":
                                if (hasvfpregister)
                                {
                                    ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                    br = GetAddressSymbol(1, callaction.Items[2], entry, net);
                                    cr = GetAddressSymbol(2, callaction.Items[3], entry, net);
                                    tempitems.Clear();
                                    tempitems.Add(callaction.Items[4]);
                                    tempitems.Add(callaction.Items[5]);
                                    dr = GetWordBitSymbol(3, tempitems, entry, net);
                                }
                                else
                                {
                                    ar = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.FLOAT);
                                    br = this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.FLOAT);
                                    cr = this.GetValueSymbol(2, callaction.Items[3], entry, net, Enum_IValDataType.FLOAT);
                                    tempitems.Clear();
                                    tempitems.Add(callaction.Items[4]);
                                    tempitems.Add(callaction.Items[5]);
                                    dr = GetWordBitSymbol(3, tempitems, entry, net);
                                }
                                this.BuildOne(net, Enum_ILadUnitType.ZCPF, ar, br, cr, dr);
                                return;
                        }
                    }
                    #endregion

                    #region 浮点比较
                    // These float load-compare names map one to one onto LDF unit types. Both
                    // operands are resolved as address symbols from Items[1] and Items[2].
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        Enum_ILadUnitType type = Enum_ILadUnitType.NULL;
                        switch (callname)
                        {
                            case "_ldfeq":
                                type = Enum_ILadUnitType.LDFEQ;
                                break;
                            case "_ldfne":
                                type = Enum_ILadUnitType.LDFNE;
                                break;
                            case "_ldfge":
                                type = Enum_ILadUnitType.LDFGE;
                                break;
                            case "_ldfle":
                                type = Enum_ILadUnitType.LDFLE;
                                break;
                            case "_ldfg":
                                type = Enum_ILadUnitType.LDFG;
                                break;
                            case "_ldfl":
                                type = Enum_ILadUnitType.LDFL;
                                break;
                        }

                        if (type != Enum_ILadUnitType.NULL)
                        {
                            string ar = GetAddressSymbol(0, callaction.Items[1], entry, net);
                            string br = GetAddressSymbol(0, callaction.Items[2], entry, net);

                            this.BuildOne(net, type, ar, br);
                        }
                    }
                    #endregion

                    #region 传统ST
                    // An interrupt attach call becomes an ATCH unit with two operands: the name of
                    // the ladder whose entry matches the handler address, and a WORD priority from
                    // Items[3].
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        DADAmulateAction callaction = callactions[index];
                        string callname = callnames[index];

                        if (callname.Equals("_CI_INTR_ATCH"))
                        {
                            DASystem das = (DASystem)App.DAS;
                            uint itpraddr = 0;
                            TryGetImme(0, callaction.Items[2], entry, out itpraddr);

                            // Addresses are compared with bit 0 cleared, because a Thumb branch
                            // target has its low bit set. For example, 0x08001235 and 0x08001234
                            // count as the same entry.
                            DALad call = das.LadMap.Values.FirstOrDefault(_dalad => (_dalad.CallEntry.Address & ~1u) == (itpraddr & ~1u));
                            // When no ladder matches, the unit gets an empty name.
                            string ccname = call?.Lad?.Name ?? string.Empty;

                            string priosymbol = this.GetValueSymbol(1, callaction.Items[3], entry, net, Enum_IValDataType.WORD);
                            this.BuildOne(net, Enum_ILadUnitType.ATCH, ccname, priosymbol);

                            // An unmatched handler address is still passed on, aligned, to
                            // AttachDisasmShell together with the unit just built.
                            if (call == null)
                            {
                                App.DAS.AttachDisasmShell(this.one, itpraddr & ~1u);
                            }
                            return;
                        }
                    }
                    #endregion

                    #region 跳沙和计算逻辑运算
                    // 操作堆栈类型
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        // Stack and master-control calls take their operands from Items[1], and
                        // from Items[2] as well for the two-operand forms. The two stack calls
                        // both become StackIn units. The set and reset calls become MC and MCR
                        // units.
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        string firstsymbol = null;
                        string secondsymbol = null;

                        switch (callname)
                        {
                            case "_trds":
                                firstsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.StackIn, firstsymbol);
                                return;
                            case "_twrs":
                                firstsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.StackIn, firstsymbol);
                                return;
                            case "_tsec":
                                firstsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                secondsymbol = GetAddressSymbol(0, callaction.Items[2], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.MC, firstsymbol, secondsymbol);
                                return;
                            case "_rsec":
                                firstsymbol = GetAddressSymbol(0, callaction.Items[1], entry, net);
                                secondsymbol = GetAddressSymbol(0, callaction.Items[2], entry, net);
                                this.BuildOne(net, Enum_ILadUnitType.MCR, firstsymbol, secondsymbol);
                                return;
                        }
                    }

                    // 整数比较跳转
                    if (cpsr_register.Value.EnumOper == Enum_DAThumb.CMP)
                    {
                        // After an integer CMP, the condition code comes from the first item of
                        // whichever register holds a Cases value. Without such a register, no
                        // compare unit is built and the later patterns are tried.
                        DADAmulateValue cpsr_value = cpsr_register.Value;
                        DADAmulateRegister dest_register = amulate.Registers.Values.FirstOrDefault(_register => _register.Value.E == Enum_DADAmulateValue.Cases);
                        if (dest_register != null)
                        {
                            Enum_DAThumb_Condition condition = (Enum_DAThumb_Condition)(int)dest_register.Value.Items[0].Binary;
                            Enum_IValDataType la = this.GetDataType(0, cpsr_value.Items[0], entry, net);
                            Enum_IValDataType lb = this.GetDataType(1, cpsr_value.Items[1], entry, net);

                            Enum_ILadUnitType ladtype = Enum_ILadUnitType.LDWEQ;
                            uint lbn = 0, lbv = 0;

                            // These report whether each CMP operand is an immediate. An immediate
                            // operand never forces the dword form. Only a unit of DWORD kind, or a
                            // non-immediate operand whose resolved type is DWORD, does that.
                            bool lbni = TryGetImme(0, cpsr_value.Items[0], entry, out lbn);
                            bool lbvi = TryGetImme(1, cpsr_value.Items[1], entry, out lbv);

                            string
                                firstaddr = null,
                                secondaddr = null;

                            // Both operands are rendered at the chosen width. For example,
                            // comparing a word register with 5 in a word unit gives word operands
                            // and an LDW family type. Conditions other than these six leave
                            // ladtype at its initial value.
                            if (this.IsUnitOf(Enum_IValDataType.DWORD) || (!lbni && la == Enum_IValDataType.DWORD) || (!lbvi && lb == Enum_IValDataType.DWORD))
                            {
                                firstaddr = this.GetValueSymbol(0, cpsr_value.Items[0], entry, net, Enum_IValDataType.DWORD);
                                secondaddr = this.GetValueSymbol(1, cpsr_value.Items[1], entry, net, Enum_IValDataType.DWORD);

                                switch (condition)
                                {
                                    case Enum_DAThumb_Condition.EQ:
                                        ladtype = Enum_ILadUnitType.LDDEQ;
                                        break;
                                    case Enum_DAThumb_Condition.NE:
                                        ladtype = Enum_ILadUnitType.LDDNE;
                                        break;
                                    case Enum_DAThumb_Condition.GE:
                                        ladtype = Enum_ILadUnitType.LDDGE;
                                        break;
                                    case Enum_DAThumb_Condition.LE:
                                        ladtype = Enum_ILadUnitType.LDDLE;
                                        break;
                                    case Enum_DAThumb_Condition.GT:
                                        ladtype = Enum_ILadUnitType.LDDG;
                                        break;
                                    case Enum_DAThumb_Condition.LT:
                                        ladtype = Enum_ILadUnitType.LDDL;
                                        break;
                                }
                            }
                            else
                            {
                                firstaddr = this.GetValueSymbol(0, cpsr_value.Items[0], entry, net, Enum_IValDataType.WORD);
                                secondaddr = this.GetValueSymbol(1, cpsr_value.Items[1], entry, net, Enum_IValDataType.WORD);

                                switch (condition)
                                {
                                    case Enum_DAThumb_Condition.EQ:
                                        ladtype = Enum_ILadUnitType.LDWEQ;
                                        break;
                                    case Enum_DAThumb_Condition.NE:
                                        ladtype = Enum_ILadUnitType.LDWNE;
                                        break;
                                    case Enum_DAThumb_Condition.GE:
                                        ladtype = Enum_ILadUnitType.LDWGE;
                                        break;
                                    case Enum_DAThumb_Condition.LE:
                                        ladtype = Enum_ILadUnitType.LDWLE;
                                        break;
                                    case Enum_DAThumb_Condition.GT:
                                        ladtype = Enum_ILadUnitType.LDWG;
                                        break;
                                    case Enum_DAThumb_Condition.LT:
                                        ladtype = Enum_ILadUnitType.LDWL;
                                        break;
                                }
                            }
                            this.BuildOne(net, ladtype, firstaddr, secondaddr);
                            return;
                        }
                    }

                    // The ARM EABI single-precision compare helpers are recognised by name prefix,
                    // and the suffix picks the condition. A name ending in none of the listed
                    // suffixes keeps EQ.
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        DADAmulateAction action = callactions[index];
                        string name = callnames[index];

                        if (name.StartsWith("__aeabi_fcmp"))
                        {
                            Enum_DAThumb_Condition treat = Enum_DAThumb_Condition.EQ;
                            Enum_ILadUnitType type = Enum_ILadUnitType.LDFEQ;
                            string
                                ar = this.GetValueSymbol(0, action.Items[1], entry, net, Enum_IValDataType.FLOAT),
                                br = this.GetValueSymbol(1, action.Items[2], entry, net, Enum_IValDataType.FLOAT);

                            if (name.EndsWith("eq"))
                            {
                                treat = Enum_DAThumb_Condition.EQ;
                            }

                            if (name.EndsWith("ge"))
                            {
                                treat = Enum_DAThumb_Condition.GE;
                            }

                            if (name.EndsWith("le"))
                            {
                                treat = Enum_DAThumb_Condition.LE;
                            }

                            if (name.EndsWith("gt"))
                            {
                                treat = Enum_DAThumb_Condition.GT;
                            }

                            if (name.EndsWith("lt"))
                            {
                                treat = Enum_DAThumb_Condition.LT;
                            }

                            // Any register holding an LSR result means the helper's result is used
                            // inverted, so the condition is swapped to its opposite. For example,
                            // "__aeabi_fcmpge" becomes LT and is built as LDFL.
                            if (amulate.Registers.Values.FirstOrDefault(_register => _register.Value.EnumOper == Enum_DAThumb.LSR) != null)
                            {
                                switch (treat)
                                {
                                    case Enum_DAThumb_Condition.EQ:
                                        treat = Enum_DAThumb_Condition.NE;
                                        break;
                                    case Enum_DAThumb_Condition.NE:
                                        treat = Enum_DAThumb_Condition.EQ;
                                        break;
                                    case Enum_DAThumb_Condition.GE:
                                        treat = Enum_DAThumb_Condition.LT;
                                        break;
                                    case Enum_DAThumb_Condition.LE:
                                        treat = Enum_DAThumb_Condition.GT;
                                        break;
                                    case Enum_DAThumb_Condition.GT:
                                        treat = Enum_DAThumb_Condition.LE;
                                        break;
                                    case Enum_DAThumb_Condition.LT:
                                        treat = Enum_DAThumb_Condition.GE;
                                        break;
                                }
                            }

                            switch (treat)
                            {
                                case Enum_DAThumb_Condition.EQ:
                                    type = Enum_ILadUnitType.LDFEQ;
                                    break;
                                case Enum_DAThumb_Condition.NE:
                                    type = Enum_ILadUnitType.LDFNE;
                                    break;
                                case Enum_DAThumb_Condition.GE:
                                    type = Enum_ILadUnitType.LDFGE;
                                    break;
                                case Enum_DAThumb_Condition.LE:
                                    type = Enum_ILadUnitType.LDFLE;
                                    break;
                                case Enum_DAThumb_Condition.GT:
                                    type = Enum_ILadUnitType.LDFG;
                                    break;
                                case Enum_DAThumb_Condition.LT:
                                    type = Enum_ILadUnitType.LDFL;
                                    break;
                            }

                            this.BuildOne(net, type, ar, br);
                            return;
                        }
                    }

                    // This repeats the float load-compare mapping seen earlier, reading the
                    // operands from Items[1] and Items[2], and returns after the first match.
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        DADAmulateAction action = callactions[index];
                        string name = callnames[index];

                        Enum_ILadUnitType type = Enum_ILadUnitType.NULL;
                        switch (name)
                        {
                            case "_ldfeq":
                                type = Enum_ILadUnitType.LDFEQ;
                                break;
                            case "_ldfne":
                                type = Enum_ILadUnitType.LDFNE;
                                break;
                            case "_ldfge":
                                type = Enum_ILadUnitType.LDFGE;
                                break;
                            case "_ldfle":
                                type = Enum_ILadUnitType.LDFLE;
                                break;
                            case "_ldfg":
                                type = Enum_ILadUnitType.LDFG;
                                break;
                            case "_ldfl":
                                type = Enum_ILadUnitType.LDFL;
                                break;
                        }
                        if (type != Enum_ILadUnitType.NULL)
                        {
                            string ar = GetAddressSymbol(0, action.Items[1], entry, net);
                            string br = GetAddressSymbol(1, action.Items[2], entry, net);

                            this.BuildOne(net, type, ar, br);
                            return;
                        }
                    }

                    // A VCMP_F32 in CPSR is treated like the integer case, but both operands are
                    // always FLOAT values and the LDF family is used. The condition again comes
                    // from the register holding a Cases value.
                    if (cpsr_register.Value.EnumOper == Enum_DAThumb.VCMP_F32)
                    {
                        DADAmulateValue cpsr_value = cpsr_register.Value;
                        DADAmulateRegister dest_register = amulate.Registers.Values.FirstOrDefault(_register => _register.Value.E == Enum_DADAmulateValue.Cases);
                        if (dest_register != null)
                        {
                            Enum_DAThumb_Condition condition = (Enum_DAThumb_Condition)(int)dest_register.Value.Items[0].Binary;
                            Enum_IValDataType la = this.GetDataType(0, cpsr_value.Items[0], entry, net);
                            Enum_IValDataType lb = this.GetDataType(1, cpsr_value.Items[1], entry, net);

                            Enum_ILadUnitType ladtype = Enum_ILadUnitType.LDFEQ;
                            uint lbn = 0, lbv = 0;

                            bool lbni = TryGetImme(0, cpsr_value.Items[0], entry, out lbn);
                            bool lbvi = TryGetImme(1, cpsr_value.Items[1], entry, out lbv);

                            string firstaddr = this.GetValueSymbol(0, cpsr_value.Items[0], entry, net, Enum_IValDataType.FLOAT);
                            string secondaddr = this.GetValueSymbol(1, cpsr_value.Items[1], entry, net, Enum_IValDataType.FLOAT);

                            switch (condition)
                            {
                                case Enum_DAThumb_Condition.EQ:
                                    ladtype = Enum_ILadUnitType.LDFEQ;
                                    break;
                                case Enum_DAThumb_Condition.NE:
                                    ladtype = Enum_ILadUnitType.LDFNE;
                                    break;
                                case Enum_DAThumb_Condition.GE:
                                    ladtype = Enum_ILadUnitType.LDFGE;
                                    break;
                                case Enum_DAThumb_Condition.LE:
                                    ladtype = Enum_ILadUnitType.LDFLE;
                                    break;
                                case Enum_DAThumb_Condition.GT:
                                    ladtype = Enum_ILadUnitType.LDFG;
                                    break;
                                case Enum_DAThumb_Condition.LT:
                                    ladtype = Enum_ILadUnitType.LDFL;
                                    break;
                            }

                            this.BuildOne(net, ladtype, firstaddr, secondaddr);
                            return;
                        }
                    }

                    {
                        // The contact patterns below start from the registers whose current value
                        // is a BIC or an LSR operation. Null-conditional access keeps registers
                        // with no value from matching.
                        DADAmulateRegister bic_register = amulate.Registers.Values.FirstOrDefault((DADAmulateRegister _register) => { return _register?.Value?.EnumOper == Enum_DAThumb.BIC; });
                        DADAmulateRegister lsr_register = amulate.Registers.Values.FirstOrDefault(_register => _register?.Value?.EnumOper == Enum_DAThumb.LSR);
                        DADAmulateValue bic_value = bic_register?.Value, lsr_value = lsr_register?.Value;

                        #region 用于兼容
                        // When no register holds a BIC, the first jump action whose first item is
                        // a BIC and that has a RelativeRegister supplies it instead. Any exception
                        // here leaves both values as they were.
                        if (bic_register == null || bic_value == null)
                        {
                            try
                            {
                                foreach (DADAmulateAction action in jumpactions)
                                {
                                    if (action.RelativeRegister != null && action.Items.Count() > 0 && action.Items[0].EnumOper == Enum_DAThumb.BIC)
                                    {
                                        bic_value = action.Items[0];
                                        bic_register = action.RelativeRegister;
                                        break;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        
                        // 特殊处理以下
                        try
                        {
                            // An LSR whose value is a "_canmod_check" call is replaced by one
                            // argument of that call. The register name without its first character
                            // is parsed as an index, so "r1" selects Items[2]. A name that does
                            // not parse throws, and the catch leaves lsr_value unchanged.
                            if (lsr_value != null
                                && lsr_value.E == Enum_DADAmulateValue.Call
                                && lsr_value.CallName.StartsWith("_canmod_check"))
                            {
                                int index2 = int.Parse(lsr_register.Name.Substring(1));
                                if (index2 >= 0 && index2 + 1 < lsr_value.Items.Count)
                                {
                                    lsr_value = lsr_value.Items[index2 + 1];
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        #endregion

                        // 有左侧指令
                        bool
                            hasldcall = false,         // 有左侧call
                            hasldcall_linked = false,   // 有链接
                            hasldsrc = false,            // 查找线圈输入
                            hasrivet = true;             // 有铆钉

                        string target = null;

                        // An AND of an integer with a BIC or an LSR value overrides the picks
                        // above, whichever operand order it uses. When several registers match,
                        // the last one visited wins.
                        foreach (DADAmulateRegister register in amulate.Registers.Values)
                        {
                            DADAmulateValue value = register.Value;
                            if (value != null)
                            {
                                if (value.EnumOper == Enum_DAThumb.AND && value.Items.Count() == 2)
                                {
                                    if (value.Items[0].E == Enum_DADAmulateValue.Integer)
                                    {
                                        if (value.Items[1].EnumOper == Enum_DAThumb.BIC)
                                        {
                                            bic_value = value.Items[1];
                                        }

                                        if (value.Items[1].EnumOper == Enum_DAThumb.LSR)
                                        {
                                            lsr_value = value.Items[1];
                                        }
                                    }

                                    if (value.Items[1].E == Enum_DADAmulateValue.Integer)
                                    {
                                        if (value.Items[0].EnumOper == Enum_DAThumb.BIC)
                                        {
                                            bic_value = value.Items[0];
                                        }

                                        if (value.Items[0].EnumOper == Enum_DAThumb.LSR)
                                        {
                                            lsr_value = value.Items[0];
                                        }
                                    }
                                }
                            }
                        }


                        // An LSR applied to a CLZ marks a left-side call. When that CLZ has a
                        // single BIC operand, the contact is treated as linked, and that BIC
                        // becomes the operand source.
                        if (lsr_value != null && lsr_value.Items.Count() > 1 && lsr_value.Items[0].EnumOper == Enum_DAThumb.CLZ)
                        {
                            hasldcall = true;
                            if (lsr_value.Items[0].Items.Count() == 1 && lsr_value.Items[0].Items[0].EnumOper == Enum_DAThumb.BIC)
                            {
                                hasldcall_linked = true;
                                bic_value = lsr_value.Items[0].Items[0];
                            }
                        }

                        if (bic_value != null)
                        {
                            #region 搜索左侧指令
                            // Which of the two BIC operands renders as a "_global" symbol decides
                            // the contact form. A global first operand means no rivet and the
                            // second operand is the target. A global second operand means a rivet
                            // and the first operand is the target. When neither is global, nothing
                            // is built here.
                            string
                                firstvalue = this.GetValueSymbol(0, bic_value.Items[0], entry, net, null),
                                secondvalue = this.GetValueSymbol(0, bic_value.Items[1], entry, net, null);

                            if(firstvalue.StartsWith("_global"))
                            {
                                hasldsrc = true;
                                hasrivet = false;
                                target = secondvalue;
                            }
                            else if(secondvalue.StartsWith("_global"))
                            {
                                hasldsrc = true;
                                hasrivet = true;
                                target = firstvalue;
                            }

                            if (hasldsrc)
                            {
                                if (!string.IsNullOrEmpty(target))
                                {
                                    // With a target, the rivet flag and the linked flag select
                                    // among four plain contact types: LD, LDI, LDP and LDF.
                                    if (hasldcall_linked)
                                    {
                                        if (hasrivet)
                                        {
                                            this.BuildOne(net, Enum_ILadUnitType.LDP, target);
                                        }
                                        else
                                        {
                                            this.BuildOne(net, Enum_ILadUnitType.LDF, target);
                                        }
                                    }
                                    else
                                    {
                                        if (hasrivet)
                                        {
                                            this.BuildOne(net, Enum_ILadUnitType.LD, target);
                                        }
                                        else
                                        {
                                            this.BuildOne(net, Enum_ILadUnitType.LDI, target);
                                        }
                                    }
                                    return;
                                }

                                // 从函数输出中查找
                                for (index = 0; index < callnames.Count(); index++)
                                {
                                    // Without a target, the first call whose output symbol
                                    // resolves gives a word contact, LDW or LDWI, depending on the
                                    // rivet flag.
                                    string callname = callnames[index];
                                    DADAmulateAction callaction = callactions[index];

                                    tempitems.Clear();
                                    for (int i = 1; i < callaction.Items.Count(); i++)
                                    {
                                        tempitems.Add(callaction.Items[i]);
                                    }

                                    string outsymbol = GetCallOutputSymbol(0, callname, tempitems, entry, net);
                                    if (!string.IsNullOrEmpty(outsymbol))
                                    {
                                        if (hasrivet)
                                        {
                                            this.BuildOne(net, Enum_ILadUnitType.LDW, outsymbol);
                                        }
                                        else
                                        {
                                            this.BuildOne(net, Enum_ILadUnitType.LDWI, outsymbol);
                                        }
                                        return;
                                    }
                                }

                                // Next, the first store whose address symbol is not "_global" is
                                // used. LDWP is chosen only when a rivet and a CLZ call were both
                                // found.
                                foreach (DADAmulateAction action in storeactions)
                                {
                                    string output = GetAddressSymbol(0, action.Items[1], entry, net);
                                    if (!string.IsNullOrEmpty(output) && !output.StartsWith("_global"))
                                    {
                                        if (hasrivet)
                                        {
                                            if (hasldcall)
                                            {
                                                this.BuildOne(net, Enum_ILadUnitType.LDWP, output);
                                            }
                                            else
                                            {
                                                this.BuildOne(net, Enum_ILadUnitType.LDW, output);
                                            }
                                        }
                                        else
                                        {
                                            this.BuildOne(net, Enum_ILadUnitType.LDWI, output);
                                        }
                                        return;
                                    }
                                }

                                // This branch always returns. When no target, call output or store
                                // was found, the bare LDLP or LDLF contact is built without
                                // operands.
                                if (hasrivet)
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.LDLP);
                                }
                                else
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.LDLF);
                                }
                                return;
                            }
                            #endregion
                        }

                        #region 过时接口
                        // This older shape has loads but no stores, and either no calls or a
                        // single "_assert_" call. The last load's address gives the output. When
                        // that load's register holds an LSR value, the unit is FOTP; otherwise it
                        // is OTP.
                        if (storeactions.Count() == 0 && loadactions.Count() > 0)
                        {
                            if (callactions.Count() == 0 || (callactions.Count() == 1 && callnames[0].StartsWith("_assert_"))) // 只有一个控制函数的情况
                            {
                                DADAmulateAction lastact = loadactions.LastOrDefault();
                                DADAmulateValue bic_lastvalue = lastact.RelativeRegister.Value;
                                string afterssymbol = GetAddressSymbol(0, lastact.Items[1], entry, net);

                                if (bic_lastvalue.EnumOper == Enum_DAThumb.LSR)
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.FOTP, afterssymbol);
                                }
                                else
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.OTP, afterssymbol);
                                }
                                return;
                            }
                        }

                        if (storeactions.Count() == 0)
                        {
                            for (index = 0; index < callnames.Count(); index++)
                            {
                                string name = callnames[index];
                                DADAmulateAction action = callactions[index];

                                string outsymbol = null;

                                // When there are no stores, the whole action of a bit-read or UART
                                // flag call is rendered as the output. Any LSR register turns the
                                // OTP into FOTP.
                                if (name == "_get_wbit" || name == "UpdateUartIsRevingFlag")
                                {
                                    outsymbol = this.GetValueSymbol(0, action, entry, net, null);
                                }

                                if (!string.IsNullOrEmpty(outsymbol))
                                {
                                    if (amulate.Registers.Values.FirstOrDefault(_register => _register.Value.EnumOper == Enum_DAThumb.LSR) != null)
                                    {
                                        this.BuildOne(net, Enum_ILadUnitType.FOTP, outsymbol);
                                        return;
                                    }
                                    this.BuildOne(net, Enum_ILadUnitType.OTP, outsymbol);
                                    return;
                                }
                            }
                        }

                        if (storeactions.Count() == 0)
                        {
                            // This is reached only if the loop above got an empty symbol for
                            // "_get_wbit". It still builds OTP or FOTP from the first such call.
                            if ((index = callnames.IndexOf("_get_wbit")) >= 0) // 无参数
                            {
                                DADAmulateAction action = callactions[index];
                                string outsymbol = this.GetValueSymbol(0, action, entry, net, null);
                                if (amulate.Registers.Values.FirstOrDefault(_register => _register.Value.EnumOper == Enum_DAThumb.LSR) != null)
                                {
                                    this.BuildOne(net, Enum_ILadUnitType.FOTP, outsymbol);
                                    return;
                                }
                                this.BuildOne(net, Enum_ILadUnitType.OTP, outsymbol);
                                return;
                            }
                        }

                        // 这里ScanIm_X
                        if ((index = callnames.IndexOf("ScanIm_X")) >= 0)
                        {
                            // 一个参数
                            IValBaseType baseofx = App.MC.Pro.Device.Vals.FirstOrDefault(_val => _val.E == Enum_IValBaseType.X);
                            // An immediate input scan gives an X index from Items[1]. It becomes
                            // LDS, or FLDS when any register holds an LSR value.
                            DADAmulateAction action = callactions[index];
                            string valsymbol = GetValueIndexSymbol(0, action.Items[1], entry, net, baseofx, 0, 1);

                            if (amulate.Registers.Values.FirstOrDefault(_register => _register.Value.EnumOper == Enum_DAThumb.LSR) != null)
                            {
                                this.BuildOne(net, Enum_ILadUnitType.FLDS, valsymbol);
                                return;
                            }
                            this.BuildOne(net, Enum_ILadUnitType.LDS, valsymbol);
                            return;
                        }


                        // 只有一条LSR
                        if (loadactions.Count() == 0 && storeactions.Count() == 0 && callactions.Count() == 0)
                        {
                            // When the slice has no loads, stores or calls and only an LSR
                            // register is left, a BP unit with no operands is built.
                            if (amulate.Registers.Values.FirstOrDefault(_register => _register?.Value?.EnumOper == Enum_DAThumb.LSR) != null)
                            {
                                this.BuildOne(net, Enum_ILadUnitType.BP);
                                return;
                            }
                        }
                        #endregion

                        // 无参数，但要输出
                        for (index = 0; index < callnames.Count(); index++)
                        {
                            // Output-writing calls are matched by name. A call with too few items,
                            // or with an unknown name, is skipped by continue. The set_bword,
                            // set_bdword and count-write cases always return through BuildSave
                            // with WORD, WORD-pair or DWORD typing.
                            string name = callnames[index];
                            DADAmulateAction action = callactions[index];

                            string
                                outsymbol = null,
                                valsymbol = null,
                                regsymbol = null;

                            switch (name)
                            {
                                // 拷贝到文件
                                case "_set_wbit":
                                    {
                                        if (action.Items.Count() <= 4)
                                        {
                                            continue;
                                        }

                                        outsymbol = this.GetValueSymbol(-1, action, entry, net, null);
                                        valsymbol = this.GetValueSymbol(-1, action.Items[3], entry, net, Enum_IValDataType.WORD);

                                        // For "_set_wbit", a value text of "K1" sends Items[4] to
                                        // BuildSave as BOOL. Any other value text falls through
                                        // the break to the bit handling after the switch.
                                        if (valsymbol.Equals("K1"))
                                        {
                                            this.BuildSave(ms, action.Items[4], entry, net, outsymbol, Enum_IValDataType.BOOL);
                                            return;
                                        }
                                    }
                                    break;

                                case "_set_bword":
                                    {
                                        if (action.Items.Count() <= 3)
                                        {
                                            continue;
                                        }

                                        tempitems.Clear();
                                        tempitems.Add(action.Items[1]);
                                        tempitems.Add(action.Items[2]);
                                        outsymbol = GetCallOutputSymbol(-1, name, tempitems, entry, net);
                                        this.BuildSave(ms, action.Items[3], entry, net, outsymbol, Enum_IValDataType.WORD);
                                    }
                                    return;

                                case "_set_bdword":
                                    {
                                        if (action.Items.Count() <= 3)
                                        {
                                            continue;
                                        }

                                        tempitems.Clear();
                                        tempitems.Add(action.Items[1]);
                                        tempitems.Add(action.Items[2]);
                                        outsymbol = GetCallOutputSymbol(-1, name, tempitems, entry, net);
                                        this.BuildSave(ms, action.Items[3], entry, net, outsymbol, Enum_IValDataType.DWORD);
                                    }
                                    return;

                                case "WritePulseCount":
                                case "WriteHcntCount":
                                    {
                                        if (action.Items.Count() <= 2)
                                        {
                                            continue;
                                        }

                                        tempitems.Clear();
                                        tempitems.Add(action.Items[1]);
                                        outsymbol = GetCallOutputSymbol(-1, name, tempitems, entry, net);
                                        this.BuildSave(ms, action.Items[2], entry, net, outsymbol, Enum_IValDataType.DWORD);
                                    }
                                    return;

                                default:
                                    continue;
                            }
                            // Only "_set_wbit" reaches this point. When Items[4] renders as the
                            // constant "K1", a BITATOB unit is built; "K0" gives BITATNB; any
                            // other text saves it as BOOL.
                            regsymbol = this.GetValueSymbol(-1, action.Items[4], entry, net, Enum_IValDataType.BOOL);

                            if (regsymbol.Equals("K1"))
                            {
                                this.BuildOne(net, Enum_ILadUnitType.BITATOB, outsymbol, valsymbol);
                                return;
                            }
                            else if (regsymbol.Equals("K0"))
                            {
                                this.BuildOne(net, Enum_ILadUnitType.BITATNB, outsymbol, valsymbol);
                                return;
                            }

                            this.BuildSave(ms, action.Items[4], entry, net, outsymbol, Enum_IValDataType.BOOL);
                            return;
                        }

                        // General stores: the first store whose address symbol is not "_global"
                        // becomes a save. The data type comes from the stored value and is then
                        // overridden by the unit's kind. DWORD is checked last, so it wins when
                        // both kinds hold.
                        foreach (DADAmulateAction action in storeactions)
                        {
                            string output = GetAddressSymbol(-1, action.Items[1], entry, net);
                            if (!string.IsNullOrEmpty(output) && !output.StartsWith("_global"))
                            {
                                Enum_IValDataType ipt = this.GetDataType(-1, action.Items[0], entry, net);
                                if (this.IsUnitOf(Enum_IValDataType.WORD))
                                {
                                    ipt = Enum_IValDataType.WORD;
                                }
                                if (this.IsUnitOf(Enum_IValDataType.DWORD))
                                {
                                    ipt = Enum_IValDataType.DWORD;
                                }

                                DALad dal = ((DASystem)App.DAS).GetOrCreate(net.Parent);
                                // A local argument of the enclosing ladder whose address text
                                // equals output is looked up here. When it is BOOL, the save is
                                // forced to bit width.
                                LadArgVal argval = (LadArgVal)dal.ArgCtx.OffsetBacks.FirstOrDefault((val) => { return val.Value.Address == output; }).Value;
                                if (argval != null)
                                {
                                    // 局部变量为位类型时按位保存
                                    if (argval.Dat.E == Enum_IValDataType.BOOL)
                                    {
                                        ipt = Enum_IValDataType.BOOL;
                                    }
                                }

                                try
                                {
                                    // When the stored value is a "_canmod_check" call, the
                                    // register name without its first character selects the call
                                    // argument that is actually saved. For example, a register
                                    // named "r0" picks Items[1]. A parse failure is caught, and
                                    // the plain stored value is saved instead.
                                    if(action.Items[0].E == Enum_DADAmulateValue.Call &&
                                        action.Items[0].CallName.StartsWith("_canmod_check") &&
                                        action.RelativeRegister != null)
                                    {
                                        int index2 = int.Parse(action.RelativeRegister.Name.Substring(1));
                                        if (index2 >= 0 && index2 + 1 < action.Items[0].Items.Count)
                                        {
                                            this.BuildSave(ms, action.Items[0].Items[index2 + 1], entry, net, output, ipt);
                                            return;
                                        }
                                    }
                                }
                                catch(Exception)
                                {
                                }

                                this.BuildSave(ms, action.Items[0], entry, net, output, ipt);
                                return;
                            }
                        }
                    }
                    #endregion

                    #region 通信
                    // A "_CI_DVIT" call becomes a DVIT unit. Its first two operands are read from
                    // Items[3] then Items[2], followed by a UWORD value from Items[4] and two Y
                    // indexes from Items[5] and Items[6].
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        if (callname == "_CI_DVIT")
                        {
                            IValBaseType baseofy = App.MC.Pro.Device.Vals.FirstOrDefault(_val => _val.E == Enum_IValBaseType.Y);

                            List<string> argtexts = new List<string>();
                            argtexts.Add(this.GetValueSymbol(0, callaction.Items[3], entry, net, Enum_IValDataType.DWORD));
                            argtexts.Add(this.GetValueSymbol(1, callaction.Items[2], entry, net, Enum_IValDataType.DWORD));
                            argtexts.Add(this.GetValueSymbol(2, callaction.Items[4], entry, net, Enum_IValDataType.UWORD));
                            argtexts.Add(GetValueIndexSymbol(3, callaction.Items[5], entry, net, baseofy, 0, 1));
                            argtexts.Add(GetValueIndexSymbol(4, callaction.Items[6], entry, net, baseofy, 0, 1));

                            this.BuildOne(net, Enum_ILadUnitType.DVIT, argtexts.ToArray());

                            // When the built unit's Ex is an IDVIT, four more WORD texts from
                            // Items[7] to Items[10] become its numeric parameters. The first of
                            // them is also written into the sixth value of the unit when there is
                            // one.
                            if (one?.Ex is IDVIT)
                            {
                                IDVIT dvit = (IDVIT)one.Ex;
                                List<string> pars = new List<string>();
                                pars.Add(this.GetValueSymbol(5, callaction.Items[7], entry, net, Enum_IValDataType.WORD));
                                pars.Add(this.GetValueSymbol(6, callaction.Items[8], entry, net, Enum_IValDataType.WORD));
                                pars.Add(this.GetValueSymbol(7, callaction.Items[9], entry, net, Enum_IValDataType.WORD));
                                pars.Add(this.GetValueSymbol(8, callaction.Items[10], entry, net, Enum_IValDataType.WORD));

                                for (int i = 0; i < pars.Count(); i++)
                                {
                                    string par = pars[i];
                                    if (i == 0 && one.Count >= 6)
                                    {
                                        one[5].Text = par;
                                    }

                                    // A numeric text loses its K prefix and is parsed. For
                                    // example, "K20" sets parameter i to 20. A text that does not
                                    // parse as an integer leaves that parameter unchanged.
                                    if (!string.IsNullOrEmpty(par))
                                    {
                                        if (par.StartsWith("K", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            par = par.SafeSub(1);
                                        }

                                        int val = 0;
                                        if (int.TryParse(par, out val))
                                        {
                                            dvit.SetCPara(i, val);
                                        }
                                    }
                                }
                            }
                            return;
                        }
                    }

                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        if (callname == "_ist")
                        {
                            // The operand is a WORD value from Items[1]. When it starts with K,
                            // the digits after the K are skipped and the rest is kept. "K0S5"
                            // becomes "S5", while "K12" has no rest and stays "K12".
                            string gateway = this.GetValueSymbol(0, callaction.Items[1], entry, net, Enum_IValDataType.WORD);

                            if (gateway != null && gateway.StartsWith("K"))
                            {
                                int i = 1;
                                for (; i < gateway.Length && Char.IsDigit(gateway[i]); i++) ;
                                if (i < gateway.Length)
                                {
                                    gateway = gateway.SafeSub(i);
                                }
                            }
                            this.BuildOne(net, Enum_ILadUnitType.STLK, gateway);
                            return;
                        }
                    }

                    // 块传送
                    for (index = 0; index < callnames.Count(); index++)
                    {
                        string callname = callnames[index];
                        DADAmulateAction callaction = callactions[index];

                        if (callname == "_CI_BLOCK")
                        {
                            List<string> argtexts = new List<string>();
                            // The block operand is the raw binary of Items[2], written as a
                            // decimal number rather than being resolved to a symbol.
                            uint addr = callaction.Items[2].Binary;

                            argtexts.Add("" + addr);
                            argtexts.Add(GetAddressSymbol(1, callaction.Items[3], entry, net));

                            this.BuildOne(net, Enum_ILadUnitType.BLOCK, argtexts.ToArray());
                            // Each BLOCK unit is also added to the project's pending list. The
                            // list is created the first time it is needed.
                            if (App.MC.Pro.PendingBLOCKCalls == null)
                            {
                                App.MC.Pro.PendingBLOCKCalls = new List<ILadUnit>();
                            }
                            App.MC.Pro.PendingBLOCKCalls.Add(this.one);
                            return;
                        }
                    }
                    #endregion

                    // No pattern returned, so one is cleared and holds no unit after this slice.
                    this.one = null;
                }
                #endregion
            }

        }
        #endregion
        #endregion
    }
}
