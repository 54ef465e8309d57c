/*
 * Emits instruction objects (DAThumb) through DALadExeContext.Add for two jobs: storing a register
 * value into a ladder value store, and computing a store's index into a register. Save requests
 * are routed by kind. Argument and local stores become a single DASaveArgument or DASaveLocal.
 * Constants emit nothing. Pulse-count and double-float stores place their value and index in fixed
 * registers and call a library routine. Every other store is handed to the DAValueAddress that
 * App.DAS.ValueMap returns for its base type. The save paths call BuildThumbIndex to place
 * indexes. Each UsingRegisterBegin is paired with a UsingRegisterEnd under the same condition, and
 * the pairs close in reverse order. When CreatingLibrary is set, calls, addresses and index
 * constants also get relink records.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Protects;
using Draverio.Core.DirectlyAsse.STs;
using Draverio.Core.DirectlyAsse.Values;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public partial class DALadBlock
    {
        #region ////// BuildThumbSave ////// Store 存入

        #region ////// 值 //////

        /// <summary>
        /// 存储
        /// </summary>
        /// <param name="list">代码块</param>
        /// <param name="exectx">执行上下文</param>
        /// <param name="store">对象存储值接口</param>
        /// <param name="rid">值寄存器ID</param>
        /// <param name="ridv">值存储寄存器ID</param>
        public static void BuildThumbSave(IList<DAThumb> list, DALadExeContext exectx, IValStore store, int rid, int ridv, bool ridv_protect = true)
        {
            // A non-null lb makes the BL targets below register a call relink through AddTiRelink
            // before the BL is added.
            ILibrary lb = App.MC.Pro.CreatingLibrary;
            // Register names are built as "r" plus the number, e.g. rid 3 gives "r3"; ridv names
            // the register holding the value being stored.
            string r_rid = string.Format("r{0}", rid);
            string r_ridv = string.Format("r{0}", ridv);

            // 保存参数变量
            // (存储值), r=value
            if (store?.Parent is ILadArgVal)
            {
                ILadArgVal arg = store.Parent as ILadArgVal;
                DASaveArgument ta = new DASaveArgument(r_ridv, arg, exectx.Spi);
                ta.Store = store;

                // AuxRegister is set to rid only for realized or special-use arguments; otherwise
                // DASaveArgument gets no aux register.
                if (arg.IsRealize || arg.SpUse != Enum_LadArgSpecialUse.None)
                {
                    ta.AuxRegister = r_rid;
                }

                if (arg.SpUse != Enum_LadArgSpecialUse.None || ta.Store.IsArrayIndex)
                {
                    // A scratch register is reserved only for special-use arguments or array-index
                    // stores, and is released right after the instruction is added, so it is held
                    // just across that one instruction.
                    ta.AuxRegister2 = exectx.UsingRegisterBegin_FreeFirst(list);
                }

                // sizeok
                exectx.Add(list, ta);

                // Also covers the case where no scratch register was requested and AuxRegister2
                // stays unset.
                if (!string.IsNullOrEmpty(ta.AuxRegister2))
                {
                    exectx.UsingRegisterEnd(list, ta.AuxRegister2);
                }

                return;
            }

            if (store?.Parent is ILadLocalVal)
            {
                ILadLocalVal arg = store.Parent as ILadLocalVal;
                // Local stores need only the value register name; no extra registers are reserved.
                DASaveLocal ta = new DASaveLocal(r_ridv, arg, exectx.Spi);

                // sizeok
                exectx.Add(list, ta);

                return;
            }

            // A null store falls back to the vAddress type here, but the block below also requires
            // store to be non-null, so a null store emits no instructions.
            DAValueAddress val_vad = App.DAS.ValueMap.GetAddress(store?.Bas?.E ?? Enum_IValBaseType.vAddress) as DAValueAddress;

            // 对象地址
            // (存储值), (v值)=value
            if (store != null && val_vad != null)
            {
                // Constant stores on this path produce no instructions.
                if (store.IsConst)
                {
                    return;
                }

                if (store.IsPulseCount)
                {
                    // WritePulseCount receives the index in the first input-argument register and
                    // the value in the second.
                    int _ri = exectx.InputArgs.RI(0);
                    int _ri2 = exectx.InputArgs.RI(1);
                    string _ri1s = "r" + _ri;
                    string _ri2s = "r" + _ri2;

                    // The value is copied into the second argument register before the first one
                    // is overwritten with the index, so a value sitting in the first argument
                    // register is not lost; reservation is skipped when rid already is that
                    // register.
                    if (ridv != _ri2)
                    {
                        if (rid != _ri2)
                        {
                            exectx.UsingRegisterBegin(list, _ri2s);
                        }

                        // 脉冲数标志
                        DAThumb ta1 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        ta1.Operands.Add(_ri2s);
                        ta1.Operands.Add(r_ridv);
                        exectx.Add(list, ta1);
                    }

                    // Not reserved when rid already is the first argument register.
                    if (rid != _ri)
                    {
                        exectx.UsingRegisterBegin(list, _ri1s);
                    }

                    // sizeok
                    // 存储索引
                    if (store.Vzb == null || store.Vzb.E == Enum_IValBaseType.v0)
                    {
                        // Compile-time index, e.g. Idx 8150 gives (8150 - 8140) / 2 = 5, emitted
                        // as MOV to the first argument register with #5; integer division drops an
                        // odd remainder.
                        int tl2 = (store.Idx - 8140) / 2;
                        DAThumb ta2 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        ta2.Operands.Add(_ri1s);
                        ta2.Operands.Add("#" + tl2);
                        exectx.Add(list, ta2);
                    }
                    else
                    {
                        // Runtime form of the same formula: BuildThumbIndex applies delta -8140 to
                        // the computed index, then LSR #1 halves it.
                        BuildThumbIndex(list, exectx, store, _ri, -8140);
                        DAThumb lsr_ta3 = new DAThumb(Enum_DAThumb.LSR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        lsr_ta3.Operands.Add(_ri1s);
                        lsr_ta3.Operands.Add(_ri1s);
                        lsr_ta3.Operands.Add("#1");
                        exectx.Add(list, lsr_ta3);
                    }

                    // The call relink is registered before the BL is added, as with the other
                    // library calls here.
                    DAThumb ta = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    ta.Operands.Add("WritePulseCount");
                    if (lb != null)
                    {
                        exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall("WritePulseCount"));
                    }
                    exectx.Add(list, ta);

                    // Releases mirror the reservations in reverse order, each under the same
                    // condition that reserved it.
                    if (rid != _ri)
                    {
                        exectx.UsingRegisterEnd(list, _ri1s);
                    }

                    // sizeok
                    if (ridv != _ri2 && rid != _ri2)
                    {
                        exectx.UsingRegisterEnd(list, _ri2s);
                    }

                    return;
                }

                // Double-float stores put the value in the first argument register and the index
                // in the second, then call a library routine.
                if (store.Bas?.E == Enum_IValBaseType.vFloatDouble)
                {
                    int _ri = exectx.InputArgs.RI(0);
                    int _ri2 = exectx.InputArgs.RI(1);
                    string _ri1s = "r" + _ri;
                    string _ri2s = "r" + _ri2;

                    // Copying the value first keeps it intact when ridv is the second argument
                    // register, which the index load then overwrites.
                    if (ridv != _ri)
                    {
                        if (rid != _ri)
                        {
                            exectx.UsingRegisterBegin(list, _ri1s);
                        }

                        // 保存参数
                        DAThumb ta1 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        ta1.Operands.Add(_ri1s);
                        ta1.Operands.Add("r" + ridv);
                        exectx.Add(list, ta1);
                    }

                    if (rid != _ri2)
                    {
                        exectx.UsingRegisterBegin(list, _ri2s);
                    }

                    // 存储索引
                    BuildThumbIndex(list, exectx, store, _ri2, 0);

                    DAThumb ta = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    string com = "Movfd";
                    // The routine is picked by data size, e.g. SizeOf 4 selects Movdfd and SizeOf
                    // 2 keeps Movfd.
                    if (store.Dat.SizeOf > 2)
                    {
                        com = "Movdfd";
                    }
                    ta.Operands.Add(com);
                    if (lb != null)
                    {
                        exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall(com));
                    }
                    exectx.Add(list, ta);

                    if (rid != _ri2)
                    {
                        exectx.UsingRegisterEnd(list, _ri2s);
                    }

                    // sizeok
                    if (ridv != _ri && rid != _ri)
                    {
                        exectx.UsingRegisterEnd(list, _ri1s);
                    }

                    return;
                }

                // All remaining stores go to the base-type-specific DAValueAddress with register
                // names rather than numbers, and ridv_protect is passed through unchanged.
                val_vad.BuildThumbSave(list, exectx, store, r_rid, r_ridv, ridv_protect);
            }
        }

        /// <summary>
        /// 存储Si
        /// </summary>
        /// <param name="list">代码块</param>
        /// <param name="exectx">执行上下文</param>
        /// <param name="val">对象存储值接口</param>
        /// <param name="rid">值寄存器ID</param>
        /// <param name="sidv">值存储寄存器ID</param>
        public static void BuildThumbSaveSi(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, int rid, int sidv)
        {
            string r_rid = string.Format("r{0}", rid);
            string s_sidv = string.Format("s{0}", sidv);

            // 虚拟指针
            // (虚拟地址), s=r
            if (val is DAStVirtualLadVal)
            {
                // For a virtual pointer, the s register is moved into the virtual's own register
                // vv.RID, and rid is not used. An expression value then has its ST block perform
                // RegisterSave with "REAL".
                DAStVirtualLadVal vv = (DAStVirtualLadVal)val;
                DAThumb ta = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                ta.Operands.Add("r" + vv.RID);
                ta.Operands.Add(s_sidv);

                // sizeok
                exectx.Add(list, ta);

                if (vv is DAStExprVal)
                {
                    DAStExprVal ev = (DAStExprVal)vv;

                    // sizeok
                    ev.StBlock.RegisterSave(list, exectx, ev.ExeTask, "REAL");
                }

                return;
            }

            // Non-virtual values continue in the IValStore overload through val.Store.
            BuildThumbSaveSi(list, exectx, val.Store, rid, sidv);
        }

        /// <summary>
        /// 存储Si
        /// </summary>
        /// <param name="list">代码块</param>
        /// <param name="exectx">执行上下文</param>
        /// <param name="store">对象存储值接口</param>
        /// <param name="rid">值寄存器ID</param>
        /// <param name="sidv">值存储寄存器ID</param>
        public static void BuildThumbSaveSi(IList<DAThumb> list, DALadExeContext exectx, IValStore store, int rid, int sidv)
        {
            ILibrary lb = App.MC.Pro.CreatingLibrary;
            string r_rid = string.Format("r{0}", rid);
            string s_sidv = string.Format("s{0}", sidv);

            if (store != null)
            {
                // Unlike the r-register overload, the constant check runs before the argument and
                // local dispatch, so constant argument and local stores emit nothing here.
                if (store.IsConst)
                {
                    return;
                }
            }

            // 保存参数变量
            // (存储值), r=value
            if (store?.Parent is ILadArgVal)
            {
                ILadArgVal arg = store.Parent as ILadArgVal;
                // Same scheme as the r-register version, except the value operand is the s
                // register name, e.g. sidv 2 gives "s2".
                DASaveArgument ta = new DASaveArgument(s_sidv, arg, exectx.Spi);
                ta.Store = store;

                if (arg.IsRealize || arg.SpUse != Enum_LadArgSpecialUse.None)
                {
                    ta.AuxRegister = r_rid;
                }

                if (arg.SpUse != Enum_LadArgSpecialUse.None || ta.Store.IsArrayIndex)
                {
                    ta.AuxRegister2 = exectx.UsingRegisterBegin_FreeFirst(list);
                }

                // sizeok
                exectx.Add(list, ta);

                if (!string.IsNullOrEmpty(ta.AuxRegister2))
                {
                    exectx.UsingRegisterEnd(list, ta.AuxRegister2);
                }

                return;
            }

            if (store?.Parent is ILadLocalVal)
            {
                ILadLocalVal arg = store.Parent as ILadLocalVal;
                DASaveLocal ta = new DASaveLocal(s_sidv, arg, exectx.Spi);

                // sizeok
                exectx.Add(list, ta);
                return;
            }

            // 浮点数
            if (store.Bas?.E == Enum_IValBaseType.vFloatDouble)
            {
                // Fixed registers r0 and r1 are used here instead of the input-argument registers;
                // each is reserved only when rid is not already it.
                if (rid != 0)
                {
                    exectx.UsingRegisterBegin(list, "r" + 0);
                }

                {
                    // 保存参数
                    DAThumb ta1 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    // The value is moved from the s register into r0 before r1 receives the index.
                    ta1.Operands.Add("r" + 0);
                    ta1.Operands.Add("s" + sidv);
                    exectx.Add(list, ta1);

                    if (rid != 1)
                    {
                        exectx.UsingRegisterBegin(list, "r" + 1);
                    }

                    // 存储索引
                    BuildThumbIndex(list, exectx, store, 1, 0);

                    // Movdfd is called here regardless of data size.
                    DAThumb ta = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    ta.Operands.Add("Movdfd");
                    if (lb != null)
                    {
                        exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall("Movdfd"));
                    }
                    exectx.Add(list, ta);

                    // sizeok
                    if (rid != 1)
                    {
                        exectx.UsingRegisterEnd(list, "r" + 1);
                    }
                }
                // r0 is released last, mirroring the reservation order.
                if (rid != 0)
                {
                    exectx.UsingRegisterEnd(list, "r" + 0);
                }

                return;
            }

            // 对象
            // (存储值), *r=s
            DAValueAddress val_vad = App.DAS.ValueMap.GetAddress(store?.Bas?.E ?? Enum_IValBaseType.vAddress) as DAValueAddress;
            if (store != null && val_vad != null)
            {
                val_vad.BuildThumbSave(list, exectx, store, r_rid, s_sidv, true);
            }
        }

        #endregion

        #region ////// r //////

        /// <summary>
        /// 存储S
        /// </summary>
        /// <param name="list">代码块</param>
        /// <param name="exectx">执行上下文</param>
        /// <param name="rid">值寄存器ID</param>
        /// <param name="ridv">值存储寄存器ID</param>
        public static void BuildThumbSaveS(IList<DAThumb> list, DALadExeContext exectx, int sid, int rid, int ridv)
        {
            ILibrary lb = App.MC.Pro.CreatingLibrary;
            string r_rid = string.Format("r{0}", rid);
            string r_ridv = string.Format("r{0}", ridv);
            // Gets the address of S element sid from the vS address map. The save is byte-sized,
            // with rid as the instruction's first register and ridv as its ValueRegistor.
            DAValueAddress val_add = App.DAS.ValueMap.GetAddress(Enum_IValBaseType.vS) as DAValueAddress;
            DASaveMemory ta = new DASaveMemory(r_rid, val_add.GetAddress(sid), Enum_DAThumb_Size.B, Enum_DAThumb_Condition.None);
            ta.ValueRegistor = r_ridv;
            ta.Comment = string.Format("Load S{0}", sid);

            if (lb != null)
            {
                // The relink is keyed by the vS base type and sid, so the S address can be fixed
                // up when a library is built.
                DALibThumbInfoRelink relink = DALibThumbInfoRelink.CreateAddress(lb, ValBaseType.Get(Enum_IValBaseType.vS), sid);
                exectx.AddTiRelink(relink);
            }

            // sizeok
            exectx.Add(list, ta);
        }

        #endregion

        #endregion

        #region ////// BuildThumbIndex ////// Store 值加载

        #region ////// 值 //////

        /// <summary>
        /// 编译绑定索引
        /// </summary>
        /// <param name="list">代码块</param>
        /// <param name="exectx">执行上下文</param>
        /// <param name="val">值接口</param>
        /// <param name="rid">寄存器ID</param>
        /// <param name="delta">索引偏移值</param>
        /// <param name="violentlabel">非安全字节码类名</param>
        public static void BuildThumbIndex(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, 
            int rid, int delta, string violentlabel = null)
        {
            // 虚拟指针 ?
            if (val is DAStVirtualLadVal)
            {
                // For a virtual pointer, the index already lives in register lv.RID.
                DAStVirtualLadVal lv = (DAStVirtualLadVal)val;
                if (lv is DAStExprVal)
                {
                    DAStExprVal ev = (DAStExprVal)lv;

                    // sizeok
                    ev.StBlock.RegisterLoadIndex(list, exectx, ev.ExeTask, delta);

                    if (ev.StBlock.RegisterRedirectRi(list, exectx, ev.ExeTask, rid))
                    {
                        return;
                    }
                }

                // A MOV is emitted only when the target register differs from the one holding the
                // index.
                if (rid != lv.RID)
                {
                    DAThumb ta = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    ta.Operands.Add("r" + rid);
                    ta.Operands.Add("r" + lv.RID);

                    // sizeok
                    exectx.Add(list, ta);
                }
                return;
            }

            // A null val arrives in the other overload as a null store, which builds the immediate
            // from Idx 0 plus delta.
            BuildThumbIndex(list, exectx, val?.Store, rid, delta, violentlabel);
        }

        /// <summary>
        /// 编译绑定索引
        /// </summary>
        /// <param name="list">代码块</param>
        /// <param name="exectx">执行上下文</param>
        /// <param name="store">值储存器</param>
        /// <param name="rid">寄存器ID</param>
        /// <param name="delta">索引偏移值</param>
        /// <param name="violentlabel">非安全字节码类名</param>
        public static void BuildThumbIndex(IList<DAThumb> list, DALadExeContext exectx, IValStore store, 
            int rid, int delta, string violentlabel = null)
        {
            // The binding-table address is chosen by the store's Vzb base type, defaulting to vVz.
            DAValueAddress val_vozitem_add = 
                App.DAS.ValueMap.GetAddress(store?.Vzb?.E ?? Enum_IValBaseType.vVz) 
                as DAValueAddress;
            DALibThumbInfoRelink relink = null;

            {
                ILibrary lb = App.MC.Pro.CreatingLibrary;
                if (lb != null)
                {
                    // One relink is created per call and is attached to whichever instruction
                    // carries store.Idx.
                    relink = DALibThumbInfoRelink.CreateIndex(lb, store);
                }
            }

            // 保存参数变量
            // (存储值), r=value
            if (store?.Parent is ILadArgVal)
            {
                ILadArgVal arg = store.Parent as ILadArgVal;
                // Argument stores load their index through DALoadArgumentIndex with delta; the
                // early return means the violentlabel check is not emitted for them.
                DALoadArgumentIndex ta = new DALoadArgumentIndex("r" + rid, arg, exectx.Spi);
                ta.Store = store;
                ta.Delta = delta;

                // sizeok
                exectx.Add(list, ta);
                return;
            }

            // 对象地址
            // (存储值), *(r + v值)
            if (store == null || (!store.IsVz && !store.IsArrayIndex || val_vozitem_add == null))
            {
                // Direct path, taken when the store is null, neither Vz nor an array index, or has
                // no table address. a = Idx + delta, plus Vzi for multidimensional stores, e.g.
                // Idx 10, delta -2, Vzi 4 gives MOV rid, #12.
                int a = (store?.Idx ?? 0) + delta;
                if (store?.Vzb?.E == Enum_IValBaseType.vVoMultidimensional)
                {
                    a += store.Vzi;
                }

                // sizeok
                // idx
                DAThumb ta = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                ta.Operands.Add(string.Format("r{0}", rid));
                ta.Operands.Add(string.Format("#{0}", a));
                // The relink is registered immediately before the MOV carrying Idx is added.
                if (relink != null) exectx.AddTiRelink(relink);

                exectx.Add(list, ta);
            }
            else
            {
                // 地址
                // sizeok
                DAThumb ta = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                ta.Operands.Add(string.Format("r{0}", rid));
                // Bound path: the entry address is the table Address plus 2 * Vzi, so each entry
                // spans two bytes, e.g. Address 200 and Vzi 3 give 206.
                ta.Operands.Add(string.Format("#{0}", val_vozitem_add.Address + 2 * store.Vzi));
                exectx.Add(list, ta);

                // 绑定
                // sizeok
                ta = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.H, Enum_DAThumb_Condition.None);
                ta.Operands.Add(string.Format("r{0}", rid));
                // A halfword load replaces the entry address in rid with the bound base stored
                // there.
                ta.Operands.Add(string.Format("[r{0}]", rid));
                exectx.Add(list, ta);

                // idx
                int ti = store.Idx;
                // Idx is added to the loaded base, and this ADD gets the relink. For example, a
                // base of 40 with Idx 5 and delta -1 leaves 44 in rid.
                ta = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                ta.Operands.Add(string.Format("r{0}", rid));
                ta.Operands.Add(string.Format("r{0}", rid));
                ta.Operands.Add(string.Format("#{0}", ti));
                if (relink != null) exectx.AddTiRelink(relink);

                // sizeok
                exectx.Add(list, ta);

                // A delta of 0 emits nothing, and a negative delta becomes SUB of its magnitude,
                // so the immediate stays positive.
                if (delta > 0)
                {
                    ta = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    ta.Operands.Add(string.Format("r{0}", rid));
                    ta.Operands.Add(string.Format("r{0}", rid));
                    ta.Operands.Add(string.Format("#{0}", delta));

                    // sizeok
                    exectx.Add(list, ta);
                }
                else if (delta < 0)
                {
                    ta = new DAThumb(Enum_DAThumb.SUB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    ta.Operands.Add(string.Format("r{0}", rid));
                    ta.Operands.Add(string.Format("r{0}", rid));
                    ta.Operands.Add(string.Format("#{0}", -delta));

                    // sizeok
                    exectx.Add(list, ta);
                }
            }

            // The memory-protection check is emitted only when a label is supplied.
            if (!string.IsNullOrEmpty(violentlabel))
            {
                // 起点检查
                MemoryProtectTask pt = new MemoryProtectTask();
                // The scratch register is optional; RiTempory is -1 when none was obtained,
                // otherwise the number parsed from that register's name.
                string reg = exectx.UsingRegisterBegin_FreeOnly(list);

                pt.Range = store.Bas.E;
                pt.RiAddress = rid;
                pt.RiTempory = string.IsNullOrEmpty(reg) 
                    ? -1 
                    : int.Parse(reg.SafeSub(1));
                pt.IsCANModuleOutput = true;
                pt.IsNotAssertAddress = true;

                // Contains prevents an equal task from being registered twice in this context; the
                // BL below targets pt.ToString(), so the call name follows the task's settings.
                if (!exectx.MpTasks.Contains(pt)) 
                    exectx.MpTasks.Add(pt);

                // 假如(rid)==0，必须设置一个内容
                DAThumb ptsa = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                // Adding 1 before the call makes an index of 0 reach the check as 1, so the later
                // CBZ branches only on a zero in rid after the call.
                ptsa.Operands.Add("r" + rid);
                ptsa.Operands.Add("#1");

                // sizeok
                exectx.Add(list, ptsa);

                // 检查
                ptsa = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                ptsa.Operands.Add(pt.ToString());

                // sizeok
                exectx.Add(list, ptsa);

                // The scratch register is released after the BL and before the CBZ.
                if (!string.IsNullOrEmpty(reg))
                {
                    exectx.UsingRegisterEnd(list, reg);
                }

                // 然后再判断-1
                ptsa = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                // CBZ jumps to violentlabel when rid is zero after the check call.
                ptsa.Operands.Add("r" + rid);
                ptsa.Operands.Add(violentlabel);

                // sizeok
                exectx.Add(list, ptsa);

                // 移动回原位置
                ptsa = new DAThumb(Enum_DAThumb.SUB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                // On fall-through, subtracting 1 undoes the earlier offset, so rid again holds the
                // computed index.
                ptsa.Operands.Add("r" + rid);
                ptsa.Operands.Add("#1");

                // sizeok
                exectx.Add(list, ptsa);
            }
        }

        #endregion

        #region ////// r + s //////

        /// <summary>
        /// 绑定索引Si
        /// </summary>
        /// <param name="list">代码块</param>
        /// <param name="exectx">执行上下文</param>
        /// <param name="val">存储空间</param>
        /// <param name="rid">转换后的值</param>
        /// <param name="delta">索引偏移值</param>
        /// <param name="sid">值存储寄存器ID</param>
        public static void BuildThumbIndexSi(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, 
            int rid, int delta, int sid)
        {
            // The index is fully computed into rid, without a violentlabel check, before
            // BuildThumbR2S is given rid and sid.
            BuildThumbIndex(list, exectx, val, rid, delta);
            BuildThumbR2S(list, exectx, rid, sid);
        }

        #endregion

        #endregion
    }
}
