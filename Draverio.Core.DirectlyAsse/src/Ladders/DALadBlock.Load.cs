/*
 * Emits Thumb instruction objects into a list, through exectx.Add, that load a ladder value into a
 * core register r{n} or a single-precision register s{n}, and that save a register back to a
 * value. Each base loader tries its cases in a fixed order: constant string, numeric constant,
 * argument, local and special counters. It then falls back to the address object that
 * App.DAS.ValueMap returns for the value's base type, and that object emits the final access. The
 * typed overloads add float/int conversion through an EABI call in r0, and the cpara overloads
 * choose between address, index and value loads. Scratch registers are claimed with
 * UsingRegisterBegin or UsingRegisterBegin_FreeFirst and released with UsingRegisterEnd in reverse
 * order. When a library is being created, relink records are added to the context next to the
 * emitted calls and addresses.
 */
using Draverio.Common;
using Draverio.Common.Compile.DirectlyAsse.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Compile;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Funcs;
using Draverio.Core.DirectlyAsse.STs;
using Draverio.Core.DirectlyAsse.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public partial class DALadBlock
    {
        #region Gets Load

        // 加载一般内容给寄存器 尽量少用多个寄存器
        public static void BuildThumbLoad(IList<DAThumb> list, DALadExeContext exectx, IValStore store, int rid)
        {
            // When CreatingLibrary is non-null, each BL emitted below also registers a
            // DALibThumbInfoRelink call record with the context; when it is null, only the
            // instruction is added.
            ILibrary lib = App.MC.Pro.CreatingLibrary;
            
            // 先获取寄存器
            string r = $"r{rid}";
            // The string case is tested before IsConst, so a constant string always becomes a
            // string-address load rather than a numeric move.
            if (store != null && store.IsConstString)
            {
                string s = store.GetText();
                // MOV_STRING_ADDRESS				Rn, <Lable>							// 将给定值作为表达式参数
                DAThumb thumb = new DAThumb(Enum_DAThumb.MOV_STRING_ADDRESS);
                thumb.Operands.Add(r);
                // The text is wrapped in double quotes and passed unchanged as the label operand,
                // with no escaping of its contents.
                thumb.Operands.Add($"\"{s}\"");               
                exectx.Add(list, thumb);

                return;
            }

            if (store != null && store.IsConst)
            {
                // GetBinary yields the raw bits as a uint, and they are written as the immediate;
                // for example, a constant 100 into rid 3 emits "MOV r3, #100".
                uint ui = store.GetBinary();

                // MOV				Rn, #imm8(0~255)								// 将给定值作为表达式参数
                DAThumb thumb;
                thumb = new DAThumb(Enum_DAThumb.MOV);
                thumb.Operands.Add(r);
                thumb.Operands.Add($"#{ui}");
                exectx.Add(list, thumb);

                return;
            }

            // Arguments are loaded by a DALoadArgument bound to the target register and
            // exectx.Spi, and it carries the store so that it can see array-index information.
            if (store?.Parent is ILadArgVal)
            {
                ILadArgVal arg = store.Parent as ILadArgVal;
                DALoadArgument load = new DALoadArgument(r, arg, exectx.Spi);
                load.Store = store;

                if (arg.SpUse != Enum_LadArgSpecialUse.None ||
                    load.Store.IsArrayIndex
                    )
                {
                    // A scratch register is claimed only for special-use arguments or array-index
                    // stores; any setup this needs goes into list before the load itself.
                    load.AuxRegister = exectx.UsingRegisterBegin_FreeFirst(list);
                }
                exectx.Add(list, load);
                if (!string.IsNullOrEmpty(load.AuxRegister))
                {
                    // The scratch register is released right after the load is added, so it is
                    // held only across this one load object.
                    exectx.UsingRegisterEnd(list, load.AuxRegister);
                }

                return;
            }

            if (store?.Parent is ILadLocalVal)
            {
                // Locals need no scratch register; DALoadLocal gets only the target register and
                // exectx.Spi.
                ILadLocalVal loc = store.Parent as ILadLocalVal;
                DALoadLocal load = new DALoadLocal(r, loc, exectx.Spi);
                exectx.Add(list, load);
                return;
            }

            // 特殊变量
            if (store != null && store.IsPulseCount)
            {
                // The register that carries the call's input comes from InputArgs.RI(0). It is
                // reserved around the sequence only when it differs from rid, because rid is the
                // load target and gets overwritten anyway.
                int vaid = exectx.InputArgs.RI(0);
                string va = "r" + vaid.ToString();

                if (rid != vaid)
                {
                    exectx.UsingRegisterBegin(list, va);
                }

                if (store.Vzb == null || store.Vzb.E == Enum_IValBaseType.NULL)
                {
                    // With no Vzb, the counter number is computed at compile time; for example,
                    // Idx 8150 gives (8150 - 8140) / 2 = 5, emitted as "MOV va, #5" (integer
                    // division).
                    int addr = (store.Idx - 8140) / 2; // 0~21
                    DAThumb thumb_mov = new DAThumb(Enum_DAThumb.MOV);
                    thumb_mov.Operands.Add(va);
                    thumb_mov.Operands.Add($"#{addr}");
                    exectx.Add(list, thumb_mov);
                }
                else
                {
                    // With a Vzb, the offset is computed at run time: BuildThumbIndex produces it
                    // in va with a bias of -8140, and LSR #1 then halves it to match the /2 of the
                    // constant path.
                    BuildThumbIndex(list, exectx, store, vaid, -8140);
                    DAThumb thumb_lsr = new DAThumb(Enum_DAThumb.LSR);
                    thumb_lsr.Operands.Add(va);
                    thumb_lsr.Operands.Add(va);
                    thumb_lsr.Operands.Add($"#1");
                    exectx.Add(list, thumb_lsr);   // addr /= 2;
                }

                // UpdatePulseCount is called with va already set up. This branch does not return,
                // so control goes on to the address-based load at the end of the method.
                DAThumb thumb_bl = new DAThumb(Enum_DAThumb.BL);
                thumb_bl.Operands.Add($"UpdatePulseCount");
                if (lib != null)
                    exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall("UpdatePulseCount"));
                exectx.Add(list, thumb_bl);

                if (rid != vaid)
                {
                    exectx.UsingRegisterEnd(list, va);
                }
            }

            // 特殊变量
            if (store != null && store.IsHighCount)
            {
                // Two input registers come from InputArgs.RI(0) and RI(1). Each is reserved only
                // if it is not rid, and they are released in reverse order (index first) so that
                // the begin/end pairs nest.
                int rid_hcid = exectx.InputArgs.RI(0);
                int rid_idx = exectx.InputArgs.RI(1);
                string va_hcid = "r" + rid_hcid.ToString();
                string va_idx = "r" + rid_idx.ToString();
                if (rid != rid_hcid)
                {
                    exectx.UsingRegisterBegin(list, va_hcid);
                }
                if (rid != rid_idx)
                {
                    exectx.UsingRegisterBegin(list, va_idx);
                }

                // The first input register is set to the constant 1, and the second gets the index
                // from BuildThumbIndex with no offset bias.
                DAThumb thumb_mov = new DAThumb(Enum_DAThumb.MOV);
                thumb_mov.Operands.Add(va_hcid);
                thumb_mov.Operands.Add($"#1");
                exectx.Add(list, thumb_mov);

                BuildThumbIndex(list, exectx, store, rid_idx, 0);

                DAThumb thumb_bl = new DAThumb(Enum_DAThumb.BL);
                thumb_bl.Operands.Add($"_CI_HcntValueRefresh");
                if (lib != null)
                    exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall("_CI_HcntValueRefresh"));
                // As with the pulse counter, this branch falls through to the address-based load
                // below after the call is emitted.
                exectx.Add(list, thumb_bl);

                if (rid != rid_idx)
                {
                    exectx.UsingRegisterEnd(list, va_idx);
                }
                if (rid != rid_hcid)
                {
                    exectx.UsingRegisterEnd(list, va_hcid);
                }
            }

            // 先获取地址
            DAValueAddress address = App.DAS.ValueMap.GetAddress(store?.Bas?.E ?? Enum_IValBaseType.NULL) as DAValueAddress; // 调用基本的变量地址
            // 再调用地址加载 分支
            if (store == null || address == null)
            {
                // With no store, or with no DAValueAddress registered for the base type (a null
                // store maps to NULL), the target is loaded with 0 instead.
                DAThumb thumblod = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S);
                thumblod.Operands.Add(r);
                thumblod.Operands.Add($"#{0}");
                exectx.Add(list, thumblod);
                return;
            }
            // In every other case the address object emits the load into r itself.
            address.BuildThumbLoad(list, exectx, store, r);
        }

        // 加载一般内容给寄存器(Si 地址)
        public static void BuildThumbLoadSi(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, int rid, int sid)
        {
            // 目标值地址获取寄存器
            string r = $"r{rid}";
            // R加载到Si寄存器 只能使用两个寄存器
            string s = $"s{sid}";

            // 虚拟的 无法反射基础值
            if (val is DAStVirtualLadVal)
            {
                // Virtual values have no base value to resolve. For a DAStExprVal, the ST block
                // first loads its result register and then tries to redirect it straight into
                // s{sid}; if that succeeds, nothing more is emitted.
                DAStVirtualLadVal va = (DAStVirtualLadVal)val;
                if (va is DAStExprVal)
                {
                    // 对分支的Result寄存器更换寄存器rid
                    DAStExprVal exprval = (DAStExprVal)va;
                    exprval.StBlock.RegisterLoad(list, exectx, exprval.ExeTask);
                    if (exprval.StBlock.RegisterRedirectSi(list, exectx, exprval.ExeTask, sid))
                        // 反射面值直接记录SI
                        return;
                }
                // Otherwise the virtual value's register r{RID} is copied into s{sid}.
                DAThumb thumblod = new DAThumb(Enum_DAThumb.MOV);
                thumblod.Operands.Add(s);
                thumblod.Operands.Add($"r{va.RID}");
                exectx.Add(list, thumblod);
                return;
            }


            // The case order follows the core-register loader, but the destination is s{sid}. This
            // method has no pulse-count or high-count branches; the typed Si overload routes those
            // through a core register.
            if (val != null && val.IsConstString)
            {
                string text = val.GetText();
                // MOV_STRING_ADDRESS				Rn, <Lable>							// 将给定值作为表达式参数
                DAThumb thumb = new DAThumb(Enum_DAThumb.MOV_STRING_ADDRESS);
                thumb.Operands.Add(s);
                thumb.Operands.Add($"\"{text}\"");
                exectx.Add(list, thumb);

                return;
            }

            if (val != null && val.IsConst)
            {
                // Here the constant bits come from val.Store rather than from val, so a constant
                // val must have a non-null Store.
                uint ui = val.Store.GetBinary();

                // MOV				Rn, #imm8(0~255)								// 将给定值作为表达式参数
                DAThumb thumb;
                thumb = new DAThumb(Enum_DAThumb.MOV);
                thumb.Operands.Add(s);
                thumb.Operands.Add($"#{ui}");
                exectx.Add(list, thumb);

                return;
            }

            if (val?.Store?.Parent is ILadArgVal)
            {
                ILadArgVal arg = val.Store.Parent as ILadArgVal;
                DALoadArgument load = new DALoadArgument(s, arg, exectx.Spi);

                load.Store = val.Store;

                if (arg.SpUse != Enum_LadArgSpecialUse.None ||
                    load.Store.IsArrayIndex
                    )
                {
                    load.AuxRegister = exectx.UsingRegisterBegin_FreeFirst(list);
                }

                // Realized arguments with an array index get a second scratch register as well; it
                // is released before the first, which is the reverse of the order in which they
                // were claimed.
                if (arg.IsRealize &&
                  load.Store.IsArrayIndex
                  )
                {
                    load.AuxRegister2 = exectx.UsingRegisterBegin_FreeFirst(list);
                }

                exectx.Add(list, load);

                if (!string.IsNullOrEmpty(load.AuxRegister2))
                {

                    exectx.UsingRegisterEnd(list, load.AuxRegister2);
                }
                if (!string.IsNullOrEmpty(load.AuxRegister))
                {
                    exectx.UsingRegisterEnd(list, load.AuxRegister);
                }

                return;
            }

            if (val?.Store?.Parent is ILadLocalVal)
            {
                ILadLocalVal loc = val.Store.Parent as ILadLocalVal;
                DALoadLocal load = new DALoadLocal(s, loc, exectx.Spi);
                exectx.Add(list, load);
                return;
            }

            // 先获取地址
            DAValueAddress address = App.DAS.ValueMap.GetAddress(val?.Store?.Bas?.E ?? Enum_IValBaseType.NULL) as DAValueAddress; // 调用基本的变量地址
            // 再调用地址加载 分支
            if (val?.Store == null || address == null)
            {
                // This is the same zero fallback as in the core-register loader, but it targets
                // s{sid}.
                DAThumb thumblod = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S);
                thumblod.Operands.Add(s);
                thumblod.Operands.Add($"#{0}");
                exectx.Add(list, thumblod);
                return;
            }
            // Both r{rid} and s{sid} are handed to the address object, so it can use rid as an
            // intermediate when it fills the single-precision register.
            address.BuildThumbLoadSi(list, exectx, val, r, s);
        }


        // 加载一般数据类型的值给寄存器 skip 逻辑判断不同类型的数据需要进行数据类型转换
        public static void BuildThumbLoad(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, IValDataType dat, int rid)
        {
            ILibrary lib = App.MC.Pro.CreatingLibrary;

            // 对目标类型这进行目标优先
            string l = $"r{rid}";
            // val and val.Store are dereferenced directly here, so both must be non-null. Float to
            // non-float: the value is loaded into r0, __aeabi_f2iz converts it to a signed integer
            // rounding toward zero, and the result is moved to rid. r0 is reserved first unless it
            // is the target.
            if (val.Store.Dat.E == Enum_IValDataType.FLOAT &&
                dat.E != Enum_IValDataType.FLOAT)
            {
                if (rid != 0)
                {
                    exectx.UsingRegisterBegin(list, $"r{0}");
                }

                // 使用类型
                BuildThumbLoad(list, exectx, val, 0);

                // 调用函数

                // 获取eabi函数 __aeabi_f2iz
                DASystem d = (DASystem)App.DAS;
                DAFuncAddress faeabi = null;

                // 获取调用指令
                DAThumb thumblod = new DAThumb(Enum_DAThumb.BL);
                // 判断当前库是否有函数缓存指示

                if (CompileSystem.IsRelinkEabiStrategy && !DASystem.DirectlyCreateMachineBinary) // 是否需要尝试重新链接EABI
                    d.TryRelinkEabi("__aeabi_f2iz", out faeabi);

                // Without a fixed address, the symbolic name is recorded once in UsedEabis (the
                // Contains check prevents duplicates) and used as the BL target; otherwise the
                // target is "#address".
                if (faeabi == null && !exectx.UsedEabis.Contains("__aeabi_f2iz")) exectx.UsedEabis.Add("__aeabi_f2iz");

                if (faeabi == null) thumblod.Operands.Add($"__aeabi_f2iz");
                else thumblod.Operands.Add($"#{faeabi.Address}");// 尝试使用重定位 默认使用导出函数接口

                // The library relink record is added whenever lib is non-null, whichever form the
                // BL target took.
                if (lib != null)
                    exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall("__aeabi_f2iz"));

                exectx.Add(list, thumblod);

                // The result is moved out of r0 and r0 is released. For example, with rid 2 the
                // sequence is: reserve r0, load into r0, BL, MOV r2, r0, release r0.
                if (rid != 0)
                {
                    thumblod = new DAThumb(Enum_DAThumb.MOV);
                    thumblod.Operands.Add($"r{rid}");
                    thumblod.Operands.Add($"r0");
                    exectx.Add(list, thumblod);

                    exectx.UsingRegisterEnd(list, $"r{0}");
                }
            }
            else if (val.Store.Dat.E != Enum_IValDataType.FLOAT &&
                    dat.E == Enum_IValDataType.FLOAT)
            {
                // Non-float to float follows the same r0 sequence but calls __aeabi_i2f, which
                // converts a signed int to float.
                if (rid != 0)
                {
                    exectx.UsingRegisterBegin(list, $"r{0}");
                }

                // 使用类型
                BuildThumbLoad(list, exectx, val, 0);

                // 调用函数

                // 获取eabi函数 __aeabi_i2f
                DASystem d = (DASystem)App.DAS;
                DAFuncAddress faeabi = null;

                // 获取调用指令
                DAThumb thumblod = new DAThumb(Enum_DAThumb.BL);
                // 判断当前库是否有函数缓存指示
                if (CompileSystem.IsRelinkEabiStrategy && !DASystem.DirectlyCreateMachineBinary) // 是否需要尝试重新链接EABI
                    d.TryRelinkEabi("__aeabi_i2f", out faeabi);
                if (faeabi == null && !exectx.UsedEabis.Contains("__aeabi_i2f")) exectx.UsedEabis.Add("__aeabi_i2f");
                if (faeabi == null) thumblod.Operands.Add($"__aeabi_i2f");
                else thumblod.Operands.Add($"#{faeabi.Address}");// 尝试使用重定位 默认使用导出函数接口

                if (lib != null)
                    exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall("__aeabi_i2f"));

                exectx.Add(list, thumblod);

                if (rid != 0)
                {
                    thumblod = new DAThumb(Enum_DAThumb.MOV);
                    thumblod.Operands.Add($"r{rid}");
                    thumblod.Operands.Add($"r0");
                    exectx.Add(list, thumblod);

                    exectx.UsingRegisterEnd(list, $"r{0}");
                }
            }
            else
                BuildThumbLoad(list, exectx, val, rid);
        }

        // 加载一般数据类型的值给寄存器(Si 地址) skip 逻辑判断不同类型的数据需要进行数据类型转换
        public static void BuildThumbLoadSi(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, IValDataType dat, int rid, int sid)
        {
            // 目标值地址获取寄存器
            string r = $"r{rid}";
            // R加载到Si寄存器 只能使用两个寄存器
            string s = $"s{sid}";

            //*** 加载一般内容给寄存器
            if (val.Store.Dat.E == Enum_IValDataType.FLOAT &&
                dat.E != Enum_IValDataType.FLOAT)
            {
                // Every special case here goes through the typed core-register loader into rid and
                // then copies to s{sid} with BuildThumbR2S, so conversion calls and counter
                // refresh calls happen in core registers.
                BuildThumbLoad(list, exectx, val, dat, rid);
                BuildThumbR2S(list, exectx, rid, sid);
            }
            else if (val.Store.Dat.E != Enum_IValDataType.FLOAT &&
                    dat.E == Enum_IValDataType.FLOAT)
            {
                BuildThumbLoad(list, exectx, val, dat, rid);
                BuildThumbR2S(list, exectx, rid, sid);
            }
            else if (val.Store.IsUartIsRevingFlag) // UINT
            {
                BuildThumbLoad(list, exectx, val, dat, rid);
                BuildThumbR2S(list, exectx, rid, sid);
            }
            else if (val.Store.IsPulseCount)
            {
                BuildThumbLoad(list, exectx, val, dat, rid);
                BuildThumbR2S(list, exectx, rid, sid);
            }
            else if (val.Store.IsHighCount)
            {
                BuildThumbLoad(list, exectx, val, dat, rid);
                BuildThumbR2S(list, exectx, rid, sid);
            }
            else
                BuildThumbLoadSi(list, exectx, val, rid, sid);
        }

        // 以地址的方式选择加载方式
        public static void BuildThumbLoad(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, IValDataType dat, ILadUnitCPara cpara, int rid)
        {
            // The Pointer flag is tested first, so even a constant with Pointer set gets its
            // address loaded; the Si version below tests IsConst first instead.
            if ((cpara.E & Enum_ILadUnitCPara.Pointer) != 0)
            {
                BuildThumbAddress(list, exectx, val, rid);
                return;
            }

            if ((val != null && val.IsConst))
            {
                BuildThumbLoad(list, exectx, val, dat, rid);
                return;
            }

            // The Index flag loads an index value with no offset bias; it is reached only for
            // non-constant values without Pointer set.
            if ((cpara.E & Enum_ILadUnitCPara.Index) != 0)
            {
                BuildThumbIndex(list, exectx, val, rid, 0);
                return;
            }

            BuildThumbLoad(list, exectx, val, dat, rid);
        }

        // 以地址的方式选择加载方式(Si 地址)
        public static void BuildThumbLoadSi(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, IValDataType dat, ILadUnitCPara cpara, int rid, int sid)
        {
            // Constants go to the typed Si loader before the Pointer and Index flags are looked
            // at.
            if ((val != null && val.IsConst))
            {
                BuildThumbLoadSi(list, exectx, val, dat, rid, sid);
                return;
            }

            if ((cpara.E & Enum_ILadUnitCPara.Pointer) != 0)
            {
                BuildThumbAddressSi(list, exectx, val, rid, sid);
                return;
            }

            if ((cpara.E & Enum_ILadUnitCPara.Index) != 0)
            {
                BuildThumbIndexSi(list, exectx, val, rid, 0, sid);
                return;
            }

            BuildThumbLoadSi(list, exectx, val, dat, rid, sid);
        }

        // 依据地址的方式选择加载方式 软元件专用指令 
        public static void BuildThumbLoadS(IList<DAThumb> list, DALadExeContext exectx, int sid, int rid)
        {
            ILibrary lib = App.MC.Pro.CreatingLibrary;
            DALibThumbInfoRelink ri = null;

            // 先获取寄存器
            string r = $"r{rid}";

            // 先获取地址
            DAValueAddress address = App.DAS.ValueMap.GetAddress(Enum_IValBaseType.DeviceVal) as DAValueAddress; // 调用基本的变量地址
            // address is used without a null check, so a DeviceVal address must be registered. The
            // load is byte-sized and unconditional from address.GetAddress(sid), and sid 12 gives
            // the comment "Load S12".
            DALoadMemory load = new DALoadMemory(r, address.GetAddress(sid), Enum_DAThumb_Size.B, Enum_DAThumb_Condition.None);
            load.Comment = $"Load S{sid}";

            // 这里存储映射之前的索引值 而不是映射后的地址 因为这里只指示软元件
            if (lib != null)
            {
                ri = DALibThumbInfoRelink.CreateAddress(lib, Core.Programs.Values.ValBaseType.Get(Enum_IValBaseType.DeviceVal), sid);
                exectx.AddTiRelink(ri);
            }
            exectx.Add(list, load);
        }


        /// <summary>
        /// The save goes the other way, moving register ridv into val, and ridv_protect is passed
        /// through to the store-based overload.
        /// </summary>
        public static void BuildThumbSave(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, int rid, int ridv, bool ridv_protect = true)
        {
            ILibrary lib = App.MC.Pro.CreatingLibrary;

            // 目标值地址获取寄存器
            string r = $"r{rid}";
            string s = $"r{ridv}";

            // 虚拟的 无法反射基础值
            if (val is DAStVirtualLadVal)
            {
                DAStVirtualLadVal va = (DAStVirtualLadVal)val;
                // When ridv is not the virtual value's own register, it is copied into r{RID}
                // first, so that the ST block finds the value where it expects it.
                if (ridv != va.RID)
                {
                    DAThumb thumblod;
                    thumblod = new DAThumb(Enum_DAThumb.MOV);
                    thumblod.Operands.Add($"r{va.RID}");
                    thumblod.Operands.Add(s);
                    exectx.Add(list, thumblod);
                }

                if (va is DAStExprVal)
                {
                    // 对分支的Result寄存器更换寄存器rid
                    DAStExprVal exprval = (DAStExprVal)va;
                    // An expression value then has its ST block save it, with the ladder data type
                    // mapped by DataTypeLad2St; a null Type passes null.
                    exprval.StBlock.RegisterSave(list, exectx, exprval.ExeTask, DAStBlock.DataTypeLad2St(val.Type?.Dat));
                }
                return;
            }

            // Non-virtual values are saved through their Store, which may be null when val or its
            // Store is null.
            BuildThumbSave(list, exectx, val?.Store, rid, ridv, ridv_protect);
        }

        #endregion
    }
}
