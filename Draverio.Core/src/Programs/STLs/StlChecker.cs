/*
 * Validates a statement-list program before it is used: it clears old errors on every unit, checks
 * each used network's instructions one by one, then checks stack, loop, block, call and label
 * structure. Check does this in three passes: a forward pass that runs CheckSingle and the pairing
 * counters, then a backward pass that re-pairs FOR, BLOCK and CAL from the other end and checks
 * SKIP targets and what follows each LBL. CheckSingle refreshes values, runs the extension and
 * range checks, then dispatches to the Check_* method for special instruction types. Two static id
 * sets link TCP_CONNECT and DESTIP checks across instances, and Reset clears them. Check_STB_AllIn
 * reuses CheckSingle on units nested inside STB extension objects.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.STLs
{
    /// <summary>
    /// 异常检查器.
    /// </summary>
    public class StlChecker : IStlChecker, IDisposable
    {
        /// <summary>
        /// 复位.
        /// </summary>
        public static void Reset()
        {
            // Empties both static id sets shared by every checker instance. Without this, ids
            // registered by earlier checks stay in the sets, so a later TCP_CONNECT or DESTIP can
            // be flagged as conflicting with an instruction that no longer exists.
            TCP_CONNECT_Used_Sockets.Clear();
            DESTIP_Used_ClientIds.Clear();
        }

        //构造方法.
        /// <summary>
        /// 构造方法.
        /// </summary>
        /// <param name="_stl">语句集.</param>
        public StlChecker(IStl _stl)
        {
            // Only the reference is stored, without a null test; Check, Stl and the whole-program
            // pass all read it later.
            stl = _stl;
        }

        //析构方法.
        /// <summary>
        /// 销毁数据.
        /// </summary>
        public void Dispose()
        {
            // Dropping the reference makes any later Check call fail on a null stl, so Dispose
            // must be the last call on an instance.
            stl = null;
        }

        //属性..
        /// <summary>
        /// 语句集.
        /// </summary>
        public IStl Stl
        {
            get
            {
                return stl;
            }
        }

        //成员方法.
        /// <summary>
        /// 执行检查.
        /// </summary>
        /// <returns>成功信息.</returns>
        public bool Check()
        {
            // These three counters and the two label flags below are declared once per Check call
            // and are not reset per network. FOR, BLOCK and CAL pairing and label visibility
            // therefore span every accepted network in order.
            int istb_for = 0;//STB FOR的深度.
            int istb_block = 0;//STB BLOCK的深度.
            int istb_call = 0;//STB CALL的深度.
            // Set true once an instruction is seen that can follow a label; the backward pass
            // reads it when it meets an LBL.
            bool istb_skip_into_label_ok = false;//标签之后是否有有效指令.
            // Starts true, so an LBL reached in the backward pass before anything else has been
            // seen is flagged. It turns false once any pairing instruction, label or ordinary
            // instruction is met.
            bool istb_skip_err = true;//标签之后是否还没有任何有效指令.
            // Filled with label texts during the forward pass. The backward pass uses it to decide
            // whether a SKIP target exists anywhere in the accepted networks.
            HashSet<string> istb_prev_labels = new HashSet<string>();//标签集合.
            // Combined with &= throughout, so a single failing unit makes the whole result false
            // while every other unit is still checked.
            bool ok = true;//检查结果集--为真时,检查ok.

            //暂存旧的Lad对象.
            Draverio.Common.Programs.Ladders.ILad old = App.VS.Lad;
            // The checked program's ladder replaces the global current ladder for the whole check,
            // so code run from here that reads App.VS.Lad sees this program. The old object is put
            // back just before returning.
            App.VS.Lad = stl.Lad;//设定当前Lad对象临时于PLC工作中对象.

            //复位先前错误.
            for (int i = 0; i < stl.Count; i++)//每个语句单元.
            {
                IStlNet iNet = stl[i];//获取当前程序块.
                // Only used networks are cleared. Errors on units in unused networks are left as
                // they were, and the passes below also skip those networks.
                if (iNet.LadNet.IsUsed)//程序块使用中.
                {
                    for (int j = 0; j < iNet.Count; j++)//每个指令行.
                    {
                        // Null statement slots and statements without a ladder unit are allowed
                        // here, so both are skipped rather than dereferenced.
                        ILadUnit iUnit = iNet[j]?.LadUnit;//获取指令行.
                        if (iUnit != null)
                        {
                            iUnit.Error = null;//复位错误.
                        }
                    }
                }
            }

            //进行检查.
            for (int i = 0; i < stl.Count; i++)//每个语句单元.
            {
                IStlNet iNet = stl[i];//获取当前程序块.
                Draverio.Common.Programs.Ladders.ILadNet iLad = iNet.LadNet;//梯形图程序设计器.
                Draverio.Common.Programs.FBDs.IFbdNet iFbd = iNet.FbdNet;//功能块图程序设计器.
                // An unused network is skipped by both passes, so it adds nothing to the result.
                if (iLad.IsUsed)//程序块被使用.
                {
                    // Statement-list networks always qualify for the structural checks; ladder and
                    // function-block networks qualify only when their own IsAccepted flag is set.
                    bool accepted = false;//是否可以检查.
                    accepted |= iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Stl;//语句表 - 总是可以检查.
                    accepted |= iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Lad && iLad.IsAccepted;//梯形图 - 第一块或允许执行程序的第一块 - 可以检查.
                    accepted |= iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Fbd && iFbd.IsAccepted;//功能块图 - 第一块或允许执行程序的第一块 - 可以检查.

                    // Per-instruction checks run for every used network whether or not it
                    // qualifies for the structural checks. Each program type supplies its units
                    // from its own editor object.
                    if (iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Lad)//梯形图.
                    {
                        //本网络的梯形图.
                        foreach (ILadUnit iUnit in iLad.GetAll())//每个指令.
                        {
                            // The non-short-circuit &= keeps checking later units after a failure,
                            // so every unit ends up with its own error set or cleared.
                            ok &= CheckSingle(iUnit);//检查.
                        }
                    }
                    else if (iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Fbd)//功能块图.
                    {
                        //本网络的功能块图.
                        foreach (Draverio.Common.Programs.FBDs.IFbdUnit iUnit in iFbd.GetAll())//每个指令.
                        {
                            ok &= CheckSingle(iUnit);//检查.
                        }
                    }
                    else if (iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Stl)//语句表.
                    {
                        //检查所有的语句.
                        for (int j = 0; j < iNet.Count; j++)//每个语句.
                        {
                            ok &= CheckSingle(iNet[j]);//检查.
                        }
                    }

                    //合法性检查.--为了能够"发现错误并保持程序设计正确性",该检查必须当前程序块检查合法.
                    if (accepted)//可以检查.
                    {
                        //检查所有的语句.
                        int depth_StackFlag = 0;//堆栈标志深度--STD/STD/AN/OR.
                        // Both depth counters start at zero for each network, unlike the pairing
                        // counters above.
                        int depth_Mccrrd = 0;//Mccrrd深度--MCCR/MRD.
                        for (int j = 0; j < iNet.Count; j++)//每个语句.
                        {
                            IStlUnit iUnit = iNet[j];//当前设计语句.
                            if (iUnit != null)//语句可用.
                            {
                                Draverio.Common.Programs.STLs.Enum_StlLogicType? t_logic = iUnit.Type?.Logic;//语句逻辑类型.
                                if (t_logic != null)
                                {
                                    // Statements whose type has no logic kind skip this switch and
                                    // go straight to the pairing checks below.
                                    switch (t_logic.GetValueOrDefault())
                                    {
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.Load://LD.
                                            {
                                                // Each load pushes one flag; for example, LD, LD,
                                                // OUT reaches depth 2 before the OUT.
                                                ++depth_StackFlag;//有标志,标志加深.
                                                break;
                                            }
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.Output://ALT/OUT.
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.AlterFlag:
                                            {
                                                // An output or toggle needs depth above 1. In LD,
                                                // LD, OUT the OUT sees depth 2, passes and leaves
                                                // depth 1. In a bare LD, OUT it sees depth 1 and is
                                                // marked StackEmpty. The depth is decremented even
                                                // when the error is set.
                                                if (depth_StackFlag <= 1)//没有标志/标志过浅.
                                                    iUnit.Error = new StlError(Enum_IStlError.StackEmpty);//语法异常.
                                                --depth_StackFlag;//标志变浅.
                                                break;
                                            }
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.AutionFlag://STD.
                                            {
                                                // Unlike an output, this kind needs only one flag on
                                                // the stack (depth above 0) before it pops one.
                                                if (depth_StackFlag <= 0)//标志过浅.
                                                    iUnit.Error = new StlError(Enum_IStlError.StackEmpty);//语法异常.
                                                --depth_StackFlag;//标志变浅.
                                                break;
                                            }
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.And://AND/ANB/OR.
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.ExOrFlag:
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.Or:
                                            {
                                                // These kinds need at least one load flag. They do
                                                // not change the load depth; instead they raise the
                                                // second counter that MLoad and MPop consume.
                                                if (depth_StackFlag <= 0)//没有标志.
                                                    iUnit.Error = new StlError(Enum_IStlError.StackEmpty);//语法异常.
                                                ++depth_Mccrrd;//标志加深.
                                                break;
                                            }
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.MLoad://MRD.
                                            {
                                                // MLoad only reads the second counter and never
                                                // changes it, so any number of MLoads may follow one
                                                // raise.
                                                if (depth_Mccrrd <= 0)//没有标志.
                                                    iUnit.Error = new StlError(Enum_IStlError.MStackEmpty);//语法异常.
                                                break;
                                            }
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.MPop://MCCR.
                                            {
                                                // MPop is marked when the counter is not positive,
                                                // but it decrements anyway, so the counter can go
                                                // negative and later MLoads keep failing.
                                                if (depth_Mccrrd <= 0)//没有标志.
                                                    iUnit.Error = new StlError(Enum_IStlError.MStackEmpty);//语法异常.
                                                --depth_Mccrrd;//标志变浅.
                                                break;
                                            }
                                        case Draverio.Common.Programs.STLs.Enum_StlLogicType.JumpFlag://跳步.
                                            {
                                                // A jump statement whose ladder type is a label must
                                                // not be reached with a flag still on the stack. A
                                                // non-label jump needs at least one flag. The error
                                                // goes on the ladder unit, not on the statement.
                                                if (iUnit.LadUnit?.Type?.IsLabel == true &&
                                                    depth_StackFlag > 0)//跳步条件错误.
                                                {
                                                    iUnit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//标志为活动状态,语句错误.
                                                }
                                                else if (iUnit.LadUnit?.Type?.IsLabel == false &&
                                                    depth_StackFlag <= 0)//NJMP跳步条件错误.
                                                {
                                                    iUnit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//标志睡眠状态,语法错误.
                                                }
                                                break;
                                            }
                                    }
                                }

                                //后续检查.
                                switch (iUnit.LadUnit?.Type?.E)
                                {
                                    // These types need no pairing here; SKIP targets are checked
                                    // in the backward pass once every label is known.
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.SKIP://SKIP.
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CALL://CALL.
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.ESC://ESC.
                                        break;

                                    // Counts open FOR statements; the matching NEXT lowers the
                                    // count.
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.FOR://FOR.
                                        istb_for++;
                                        break;

                                    // A NEXT with no open FOR is marked and the counter stays at
                                    // zero, so one stray NEXT does not hide a later unmatched FOR.
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.NEXT://NEXT.
                                        if (istb_for == 0)//NEXT并没有与FOR对应.
                                            iUnit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//FOR-NEXT语法错误.
                                        else istb_for--;
                                        break;

                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.BLOCK://BLOCK.
                                        // The post-increment compares the old value. The first
                                        // BLOCK sees 0 and passes. A second BLOCK before any
                                        // BLOCK_END sees 1 and is marked, so blocks cannot nest.
                                        if (istb_block++ > 0)//BLOCK只出现过一次
                                            iUnit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//BLOCK语法错误.
                                        break;

                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.BLOCK_END://ENDBLOCK.
                                        // A BLOCK_END with no open BLOCK is marked. Otherwise the
                                        // counter drops, and if it is still above zero the end
                                        // closes a nested block and is marked too.
                                        if (istb_block == 0)//BLOCK并没有与之对应.
                                            iUnit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//FOR-NEXT语法错误.
                                        else if (--istb_block > 0)//衔接了多余的BLOCK.
                                            iUnit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//BLOCK语法错误.
                                        break;

                                    // Counts open CAL statements; each RET closes one.
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CAL://CAL.
                                        istb_call++;
                                        break;

                                    // A RET with no open CAL is marked and leaves the counter at
                                    // zero.
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.RET://SRET.
                                        if (istb_call == 0)//CAL并没有与之对应.
                                            iUnit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//FOR-NEXT语法错误.
                                        else istb_call--;
                                        break;

                                    // A label already marked is skipped with continue, which moves
                                    // on to the next statement. Its text is then never added to
                                    // the label set, so SKIPs to it fail in the backward pass.
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LBL://LBL.
                                        //合法性检查.
                                        if (iUnit.LadUnit.Error != null)//有错误.
                                            continue;//什么都不做.
                                        // The label text is taken from the unit's first value. The
                                        // set compares by exact string, so labels that differ only
                                        // in case count as different labels.
                                        string _prev_label_text = iUnit.LadUnit[0].Store.GetText();
                                        if (istb_prev_labels.Contains(_prev_label_text))//标签已经存在.
                                        {
                                            iUnit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//标签错误.
                                        }
                                        else
                                        {
                                            // The first occurrence of a text is registered; a
                                            // later duplicate anywhere in the accepted networks
                                            // gets the error instead.
                                            istb_prev_labels.Add(_prev_label_text);//加入标签集合.
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // 合法性 - STB - for.
            istb_for = 0;
            // The counters restart for the backward pass, but the label set and the two label
            // flags keep their values.
            istb_block = 0;
            istb_call = 0;
            // Networks and statements are walked from last to first. An opening instruction then
            // counts as unmatched when no closing one follows it, which the forward pass cannot
            // see.
            for (int i = stl.Count - 1; i >= 0; i--)//遍历所有行.
            {
                IStlNet iNet = stl[i];//获取当前程序块.
                Draverio.Common.Programs.Ladders.ILadNet iLad = iNet.LadNet;//梯形图程序设计器.
                Draverio.Common.Programs.FBDs.IFbdNet iFbd = iNet.FbdNet;//功能块图程序设计器.
                if (iLad.IsUsed)//程序块被使用.
                {
                    bool accepted = false;//是否可以检查.
                    accepted |= iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Stl;//语句表 - 总是可以检查.
                    accepted |= iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Lad && iLad.IsAccepted;//梯形图 - 第一块或允许执行程序的第一块 - 可以检查.
                    accepted |= iLad.ProgType == Draverio.Common.Programs.Ladders.Enum_ProgramType.Fbd && iFbd.IsAccepted;//功能块图 - 第一块或允许执行程序的第一块 - 可以检查.
                    // Only qualifying networks are walked, and only their units contribute to the
                    // final result in this pass.
                    if (accepted)//--总是被检查的语言.
                    {
                        // Going from the end, the two label flags describe what comes after the
                        // current statement in program order.
                        for (int j = iNet.Count - 1; j >= 0; j--)
                        {
                            IStlUnit stl_unit = iNet[j];//获取当前程序单元.
                            switch (stl_unit.LadUnit?.Type?.E)
                            {
                                // Going backwards a NEXT opens a pair. Clearing the flag means a
                                // label found next (earlier in the program) has no valid
                                // instruction between it and this NEXT yet.
                                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.NEXT://NEXT.
                                    istb_for++;
                                    istb_skip_into_label_ok = false;//指令设置为无效.
                                    break;

                                // A FOR with no later NEXT is marked. Like the other openers, it
                                // counts as a valid instruction that may follow a label, whether
                                // or not it was just marked.
                                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.FOR://FOR.
                                    if (istb_for == 0)//FOR并没有与NEXT对应.
                                        stl_unit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//FOR-NEXT语法错误.
                                    else istb_for--;
                                    istb_skip_into_label_ok = true;//指令设置为有效.
                                    istb_skip_err = false;
                                    break;

                                // Going backwards a BLOCK_END opens the pair. The post-increment
                                // marks a second BLOCK_END before any BLOCK, mirroring the forward
                                // BLOCK rule.
                                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.BLOCK_END://ENDBLOCK.
                                    if (istb_block++ > 0)//BLOCK只出现过一次
                                        stl_unit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//BLOCK语法错误.
                                    istb_skip_into_label_ok = false;//指令设置为无效.
                                    break;

                                // A BLOCK with no later BLOCK_END is marked. One that leaves the
                                // counter above zero sits inside another pair and is marked as
                                // well.
                                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.BLOCK://BLOCK.
                                    if (istb_block == 0)//BLOCK并没有与之对应.
                                        stl_unit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//FOR-NEXT语法错误.
                                    else if (--istb_block > 0)//衔接了多余的BLOCK.
                                        stl_unit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//BLOCK语法错误.
                                    istb_skip_into_label_ok = true;//指令设置为有效.
                                    istb_skip_err = false;
                                    break;

                                // A RET opens a pair going backwards and resets the label flag,
                                // like NEXT and BLOCK_END.
                                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.RET://SRET.
                                    istb_call++;
                                    istb_skip_into_label_ok = false;//指令设置为无效.
                                    break;

                                // A CAL with no later RET is marked; otherwise it closes one RET
                                // and counts as a valid follower for a label.
                                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CAL://CAL.
                                    if (istb_call == 0)//CAL并没有与之对应.
                                        stl_unit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//FOR-NEXT语法错误.
                                    else istb_call--;
                                    istb_skip_into_label_ok = true;//指令设置为有效.
                                    istb_skip_err = false;
                                    break;

                                // A SKIP that already has an error is left alone. Otherwise it is
                                // marked when its first value's text was not registered as a label
                                // in the forward pass. SKIP does not change the label flags.
                                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.SKIP://SKIP.
                                    //合法性检查.
                                    if (stl_unit.LadUnit?.Error != null)//有错误.
                                        break;//什么都不做.
                                    string _prev_label_text = stl_unit.LadUnit[0].Store.GetText();
                                    if (istb_prev_labels.Contains(_prev_label_text))//标签存在.
                                        break;//什么都不做.
                                    stl_unit.LadUnit.Error = new LadError(Enum_ILadError.StbError);//标签跳过指令错误.
                                    break;

                                // A label gets the error when no valid instruction lies between it
                                // and the next pairing instruction after it, or the program end.
                                // Both inner branches set the same error kind.
                                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LBL://LBL.
                                    if (!istb_skip_into_label_ok)//标签之后没有有效指令.
                                    {
                                        if (istb_skip_err)//标签之后没有任何指令.
                                            stl_unit.LadUnit.Error = new LadError(Enum_ILadError.StbError);
                                        else
                                            stl_unit.LadUnit.Error = new LadError(Enum_ILadError.StbError);
                                        istb_skip_into_label_ok = false;
                                    }
                                    istb_skip_err = false;
                                    break;

                                // Any other statement that has a ladder unit counts as a valid
                                // instruction after a label. Statements without a ladder unit
                                // leave the flags unchanged.
                                default:
                                    {
                                        //合法性检查.
                                        if (stl_unit.LadUnit != null && !istb_skip_into_label_ok)//指令有效.
                                        {
                                            istb_skip_into_label_ok = true;//标签之后有有效指令.
                                            istb_skip_err = false;//标签之后已有指令.
                                        }
                                        break;
                                    }
                            }
                            // This pass reads errors on both the statement and its ladder unit, so
                            // failures set by either earlier pass make the result false here.
                            ok &= stl_unit.Error == null;//基本检查.
                            ok &= stl_unit.LadUnit == null || stl_unit.LadUnit.Error == null;//扩展检查.
                        }
                    }
                }
            }
            //返回上级数据.
            App.VS.Lad = old;

            return ok;//检查结果.
        }

        /// <summary>
        /// 检查单个指令行.
        /// </summary>
        /// <param name="unit">指令行.</param>
        protected bool CheckSingle(ILadUnit unit)
        {
            //检查值.
            for (int i = 0; i < unit.Count; i++)//遍历值.
            {
                // The error test comes at the top of each iteration. Once a value has failed, the
                // next iteration returns false without running the extension, range or type
                // checks. A failure on the last value still lets those checks run.
                if (unit.Error != null)//指令错误.
                    return false;//检查不通过.
                ILadVal val = unit[i];//本值.
                {
                    // The text is written back onto the same value, which the existing comment
                    // calls refreshing. val.Error is read right after this round trip.
                    string text = val.Text;//获取文本.
                    val.Text = text;//刷新文本.
                }
                // A value error becomes a unit error carrying the value's message. Later values
                // are then not checked because of the test at the top of the loop.
                if (val.Error != null)//值错误.
                    unit.Error = new LadError(Enum_ILadError.ValueError, val.Error.Message);
                // This test sits inside the value loop, so a system instruction with no values at
                // all is not flagged here.
                if (unit.Type.E == Draverio.Common.Programs.Ladders.Enum_ILadUnitType.Sys)//系统指令.
                    unit.Error = new LadError(Enum_ILadError.Unsupported_Order);
            }

            //检查扩展.
            LadUnit.UpdateEx(unit);//指令单元更新扩展操作.
            // UpdateEx runs first so that CheckEx reads errors from an extension that reflects the
            // refreshed values.
            CheckEx(unit);//扩展检查.

            //检查范围.
            CheckRange(unit);//范围检查.

            //特殊指令检查.
            switch (unit.Type.E)//指令类型.
            {
                // Each type-specific check returns early, mostly when an error is already set. The
                // CTD, TCP_CONNECT and DESTIP checks need the values already refreshed above.
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CTD://CTD.
                    Check_CTD(unit);//检查CTD指令.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.TCP_CONNECT://TCP_CONNECT.
                    Check_TCP_CONNECT(unit);//检查TCP_CONNECT指令.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DESTIP://DESTIP.
                    Check_DESTIP(unit);//检查DESTIP指令.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.ATCH://ATCH.
                    Check_ATCH(unit);//检查ATCH指令.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.FOR://FOR.
                    Check_FOR(unit);//检查FOR指令.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.EHCNT://EHCNT.
                    Check_EHCNT(unit);//检查EHCNT指令.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DTCH://DTCH.
                    Check_DTCH(unit);//检查DTCH指令.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.BLOCK://BLOCK.
                    Check_BLOCK(unit);//检查BLOCK指令.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS0:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS1:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS2:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS4:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS5:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS6:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS7:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS8:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS9:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS10:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS11:
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.HAS12:
                    Check_OnlyHAs(unit);//检查FB类指令 - HAs.
                    break;

                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CALL://CALL.
                    Check_CALL(unit);//检查CALL指令.
                    break;
            }
            // The result reflects every check above; for units in STB objects, Check_STB_Object
            // also reads the error objects directly.
            return unit.Error == null;//检查结果.
        }

        /// <summary>
        /// 检查单个指令行.
        /// </summary>
        /// <param name="unit">语句行.</param>
        protected bool CheckSingle(IStlUnit unit)
        {
            //LAD限制.
            if (unit.LadUnit == null)//没有梯形图指令.
                return true;//直接继续检查.

            //继续进行正常的程序检查.
            return CheckSingle(unit.LadUnit);
        }

        /// <summary>
        /// 检查单个指令行.
        /// </summary>
        /// <param name="unit">功能块图指令.</param>
        protected bool CheckSingle(IFbdUnit unit)
        {
            //LAD限制.
            if (unit.LadUnit == null)//没有梯形图指令.
                return true;//直接继续检查.

            //继续进行正常的程序检查.
            return CheckSingle(unit.LadUnit);
        }

        /// <summary>
        /// 扩展检查.
        /// </summary>
        /// <param name="unit">检查指令.</param>
        protected void CheckEx(ILadUnit unit)
        {
            // ExError is always overwritten, including with null when the unit has no extension,
            // so a stale extension error does not survive a re-check.
            unit.ExError = unit.Ex?.GetError();//错误信息.
            // An extension error is copied into Error only when nothing failed earlier, so value
            // errors keep priority while ExError still records the extension's own error.
            if (unit.ExError != null && unit.Error == null)//报错了.
                unit.Error = new LadError(Enum_ILadError.ExError, unit.ExError.ToString());
        }

        /// <summary>
        /// 范围检查.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void CheckRange(ILadUnit _unit)
        {
            // The direct cast requires the concrete LadUnit class; any other ILadUnit
            // implementation throws here.
            LadUnit unit = (LadUnit)_unit;//指令单元.
            // Each range entry in the instruction type names one value by index and can report how
            // many units that value occupies.
            foreach (LadValRangeInfo iRange in unit.Type.Ranges)//遍历每个范围.
            {
                // The occupied count may depend on other operands of the unit, so it is asked from
                // the range entry with the whole unit.
                ILadVal iDi = unit[iRange.DI];//单元格.
                int iOccupied = iRange.GetOccupiedCount(unit);//本值占用.
                // Values that already failed or have no storage cannot be range-checked and are
                // skipped.
                if (iDi.Error != null || iDi.Store == null)//设置的有误...则不必再进行错误协查了.
                    continue;
                // A positional argument value (base FD with a parent argument) is checked against
                // the size of its argument data instead of the base's address range.
                if (iDi.Store.Bas.E == Enum_IValBaseType.FD && iDi.Store.Parent is ILadArgVal)//位置参数--独特的判断.
                {
                    ILadArgVal i_pos_val = (ILadArgVal)iDi.Store.Parent;
                    if (unit.Error != null)
                        continue;//指令参数都有错误,不检查其他任何错误...
                    // The footprint is twice the occupied count unless the stored data type is
                    // FLOAT. For example, 4 occupied units give 8, but 4 for FLOAT stays 4.
                    int size = iOccupied * 2;//闪存1位置-总占用空间.
                    if (iDi.Store.Dat.E == Enum_IValDataType.FLOAT)//数据float类型.
                    {
                        size = iOccupied;//数据float类型.
                    }
                    // When the argument is not realized or has no data, the count falls back to 1.
                    // A missing data object then skips the value entirely on the next test.
                    int realize = i_pos_val.RealizeCount;//实现数量.
                    if (!i_pos_val.IsRealize || i_pos_val.ArgDat == null || i_pos_val.ArgDat.Dat == null)//没有实现.
                        realize = 1;//至少实现了一个.
                    if (i_pos_val.ArgDat == null || i_pos_val.ArgDat.Dat == null)//没有参数数据,无法计算字节.
                        continue;
                    // Example: 2 realized entries of a type with SizeOf 4 allow 8. An occupied
                    // count of 4 (size 8) fits, while 5 (size 10) is out of range.
                    int byte_max = realize * i_pos_val.ArgDat.Dat.SizeOf;//最大字节.

                    // Here an existing unit error is not kept: the positional error overwrites it,
                    // and the return skips every remaining range entry.
                    if (size <= byte_max)//位置格式越界判断.
                        continue;//不会越界.

                    unit.Error = new LadError(Enum_ILadError.OutOfRange,
                    string.Format(Resources.Format_OutOfRange_0Start_1Count_2Base, iDi.Store.Address, iOccupied, iDi.Store.Bas));
                    return;//更新错误.
                }
                // Ordinary values ask the base whether the whole span from the index for the
                // occupied count fits. Only the first range error is kept, and the loop goes on to
                // the next entries.
                if (!iDi.Store.Bas.Contain(iDi.Store.Idx, iOccupied))//越界
                {
                    if (unit.Error == null)//更新错误.
                        unit.Error = new LadError(Enum_ILadError.OutOfRange,
                        string.Format(Resources.Format_OutOfRange_0Start_1Count_2Base, iDi.Store.Address, iOccupied, iDi.Store.Bas));
                }
            }
        }

        /// <summary>
        /// 检查CTD指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_CTD(ILadUnit _unit)
        {
            // Each Check_* method re-tests the type, so it can be called with any unit and does
            // nothing for other types.
            if (_unit?.Type?.E != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.CTD)//无效指令.
                return;
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // The first operand must name a fixed counter: an indexed (Vz) or array-index store is
            // rejected.
            if (_unit[0].Store?.IsVz == true || _unit[0].Store?.IsArrayIndex == true)//VZ.
                _unit.Error = new LadError(Enum_ILadError.VariableCounterInCTD);
        }

        /// <summary>
        /// 检查TCP_CONNECT指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_TCP_CONNECT(ILadUnit _unit)
        {
            // The socket id from the first value is registered before the error test. A
            // TCP_CONNECT that fails other checks still takes part in later DESTIP conflict
            // checks.
            if (_unit?.Type?.E != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.TCP_CONNECT)//无效指令.
                return;
            if (!TCP_CONNECT_Used_Sockets.Contains(_unit[0].GetInt()))
                TCP_CONNECT_Used_Sockets.Add(_unit[0].GetInt());//加入.
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // An empty address in the second value is only allowed when the fourth value equals 1.
            // Later tests can overwrite this error, so the last failing test decides the message.
            if (_unit[3].GetInt() != 1 && _unit[1].IsNull)//被动模式IP=Null.
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.TCP_CONNECT_IPCannotNULLWithoutPasstiveMode);
            // Both port tests need the project from App.MC; with no project loaded they are
            // skipped.
            Project project = (Project)App.MC?.Pro;//工程.
            if (project != null &&
                _unit[2].GetInt() == 2022)//端口=2022.
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.TCP_CONNECT_PortCannotSameAsDownloadPort);
            // A port equal to the configured server port fails only while the Com2 TCP/IP slave
            // option is on.
            if (project != null &&
                        project.Para.Com2.IsTCPIPSlave && _unit[2].GetInt() == project.Para.Com2.ServerPort)//端口是启用功能开启的.
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.TCP_CONNECT_PortCannotSameAsServerPort);
            // Only DESTIP ids registered before this unit count. If the DESTIP is checked after
            // this TCP_CONNECT, the conflict is reported on the DESTIP instead.
            if (DESTIP_Used_ClientIds.Contains(_unit[0].GetInt()))
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.TCP_CONNECT_Conflict_DESTIP);
        }

        /// <summary>
        /// 检查DESTIP指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_DESTIP(ILadUnit _unit)
        {
            // DESTIP registers its client id from the second value, not the first, before testing
            // for errors.
            if (_unit?.Type?.E != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DESTIP)//无效指令.
                return;
            // The HashSet would ignore a duplicate Add anyway; the Contains test only avoids the
            // call.
            if (!DESTIP_Used_ClientIds.Contains(_unit[1].GetInt()))
                DESTIP_Used_ClientIds.Add(_unit[1].GetInt());//加入.
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // This mirrors the TCP_CONNECT conflict test from the other side and uses the same
            // message, so a conflict is reported on whichever of the two instructions is checked
            // second.
            if (TCP_CONNECT_Used_Sockets.Contains(_unit[1].GetInt()))
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.TCP_CONNECT_Conflict_DESTIP);
        }

        /// <summary>
        /// 检查ATCH指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_ATCH(ILadUnit _unit)
        {
            // ATCH reads App.MC.Pro without a null test, so it needs a project with a device
            // loaded.
            if (_unit?.Type?.E != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.ATCH)//无效指令.
                return;
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // The interrupt id in the second value must match the ID of one of the device's
            // interrupts; the list is rebuilt on each call.
            if (!(App.MC.Pro.Device.Interruptions.ToList()).Any((_itpr => { return _itpr.ID == _unit[1].GetInt(); })))
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.Unsupported_Interrupt);
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // Operands stored with Local access are rejected; the first one found sets the error
            // and ends the check.
            for (int i = 0; i < _unit.Count; i++)
            {
                if (_unit[i].Store?.Acc?.E == Enum_IValAccessType.Local)
                {
                    _unit.Error = new LadError(Enum_ILadError.ExError, Resources.UnsupportLocalVarToATCH);
                    return;
                }
            }
        }

        /// <summary>
        /// 检查FOR指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_FOR(ILadUnit _unit)
        {
            // Only constant loop counts are limited here; a FOR whose first operand is a variable
            // passes this method.
            if (_unit?.Type?.E != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.FOR)//无效指令.
                return;
            if (_unit.Error != null)//错误的指令不检查.
                return;
            if (!_unit[0].Store.IsConst)//不是常量.
                return;
            // The constant is read unsigned, so values above 32767 get the illegal-value error.
            if (_unit[0].GetUInt() < 0 | _unit[0].GetUInt() > 32767)//检查常量有效范围.
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.MC_Input_Value_illegal);
        }

        /// <summary>
        /// 检查EHCNT指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_EHCNT(ILadUnit _unit)
        {
            if (_unit?.Type?.E != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.EHCNT)//无效指令.
                return;
            // Every EHCNT gets this error, even one with earlier errors, replacing whatever error
            // it had.
            _unit.Error = new LadError(Enum_ILadError.Unsupported_Order, Resources.UNSUPPORTED_ORDER);
        }

        /// <summary>
        /// 检查DTCH指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_DTCH(ILadUnit _unit)
        {
            // DTCH takes its interrupt id from the first value, while ATCH uses the second.
            if (_unit?.Type?.E != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DTCH)//无效指令.
                return;
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // Like ATCH, this needs a loaded project and device and rebuilds the interrupt list on
            // every call.
            if (!(App.MC.Pro.Device.Interruptions.ToList()).Any((_itpr => { return _itpr.ID == _unit[0].GetInt(); })))
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.Unsupported_Interrupt);
        }

        /// <summary>
        /// 检查BLOCK指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_BLOCK(ILadUnit _unit)
        {
            // BLOCK refers by name to an image in the project's image list, so this check depends
            // on App.MC.Pro.
            if (_unit?.Type?.E != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.BLOCK)//无效指令.
                return;
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // An empty name is reported and the lookup below is skipped.
            if (string.IsNullOrEmpty(_unit[0]?.Text))
            {
                _unit.Error = new LadError(Enum_ILadError.ExError, Resources.Message_DxfImage_Empty);
                return;
            }
            // The first image whose Name matches the text exactly is used; a later image with the
            // same name is never checked.
            IPlsBlockImage i_pbk = App.MC.Pro.Pbks.FirstOrDefault((_pbk) => { return _pbk.Name == _unit[0].Text; });//查找对应的图像.
            if (i_pbk == null)
            {
                _unit.Error = new LadError(Enum_ILadError.ExError, string.Format(Resources.Format_Not_Found_DxfImage_0Name, _unit[0].Text));
                return;
            }
            // The three parameter tests run in turn and each overwrites the last, so with several
            // failing the deceleration message wins.
            if (i_pbk.V.Error != null)
                _unit.Error = new LadError(Enum_ILadError.ExError, string.Format(Resources.Message_DxfImage_Velocity_Error));
            if (i_pbk.Ac.Error != null)
                _unit.Error = new LadError(Enum_ILadError.ExError, string.Format(Resources.Message_DxfImage_Accelerate_Time_Error));
            if (i_pbk.Dc.Error != null)
                _unit.Error = new LadError(Enum_ILadError.ExError, string.Format(Resources.Message_DxfImage_Decelerate_Time_Error));
        }

        /// <summary>
        /// 文件所有内容检查.
        /// </summary>
        /// <param name="_lad">前置梯形图.</param>
        public void Check_STB_AllIn(Draverio.Common.Programs.Ladders.ILad _lad)
        {
            //梯形图.
            for (int i_net = 0; i_net < _lad.Count; i_net++)
            {
                // Every network of the given ladder is walked, with no IsUsed or IsAccepted test,
                // and null networks are skipped.
                Draverio.Common.Programs.Ladders.ILadNet iLad = _lad[i_net];//获取梯形图程序块.
                if (iLad == null)
                    continue;
                // Each program type yields its units from its own structure; statement and
                // function-block units without a ladder unit pass null, which Check_STB ignores.
                switch (iLad.ProgType)
                {
                    case Draverio.Common.Programs.Ladders.Enum_ProgramType.Lad:
                        {
                            foreach (ILadUnit i_unit in iLad.GetAll())
                            {
                                Check_STB(i_unit);
                            }
                            break;
                        }
                    case Draverio.Common.Programs.Ladders.Enum_ProgramType.Stl:
                        {
                            for (int i_stl = 0; i_stl < iLad.StlNet.Count; i_stl++)
                            {
                                Check_STB(iLad.StlNet[i_stl]?.LadUnit);
                            }
                            break;
                        }

                    case Draverio.Common.Programs.Ladders.Enum_ProgramType.Fbd:
                        {
                            foreach (Draverio.Common.Programs.FBDs.IFbdUnit i_unit in iLad.FbdNet.GetAll())
                            {
                                Check_STB(i_unit?.LadUnit);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 检查Unit.
        /// </summary>
        /// <param name="unit">指令.</param>
        protected void Check_STB(ILadUnit unit)
        {
            // Only units whose extension is an ISTB are processed; any other unit, or null, is
            // left alone.
            if (unit?.Ex is ISTB)//STB特殊处理.
            {
                Check_STB((Draverio.Common.Programs.Ladders.ISTB)unit.Ex);//检查STB语句.
            }
        }

        /// <summary>
        /// 检查STB对象.
        /// </summary>
        /// <param name="_stb">STB指令.</param>
        protected void Check_STB(ISTB _stb)
        {
            // The checker's earlier errors on the STB are cleared before its objects are walked,
            // so re-running replaces rather than piles up messages.
            if (_stb == null)
                return;

            // Only the list filled from this checker is cleared; any other error lists on the STB
            // are left as they are.
            _stb.StErrors_FromStlChecker.Clear();//错误.
            foreach (IStObject iObj in _stb.Objects)//遍历每个对象.
            {
                Check_STB_Object(_stb, iObj);//检查对象.
            }
        }

        /// <summary>
        /// 检查STB对象.
        /// </summary>
        /// <param name="_stb">STB指令.</param>
        /// <param name="_obj">STB对象.</param>
        protected void Check_STB_Object(ISTB _stb, IStObject _obj)
        {
            // Null objects end that branch of the walk without error.
            if (_obj == null)
                return;

            //检查语句.
            if (_obj.DataContext is ILadUnit)
            {
                // Nested units go through the same CheckSingle as top-level ones, so they also
                // register TCP_CONNECT and DESTIP ids in the static sets.
                ILadUnit iLadUnit = (ILadUnit)_obj.DataContext;//获取梯形图指令.
                CheckSingle(iLadUnit);//梯形图检查.
                if (iLadUnit.Error != null)//存在检查错误.
                {
                    // The unit error and the extension error are converted separately, so one
                    // object can add two entries.
                    _stb.ConvertError_FromStlChecker(_obj, iLadUnit.Error);
                }
                if (iLadUnit.ExError != null)//存在扩展检查错误.
                {
                    _stb.ConvertError_FromStlChecker(_obj, iLadUnit.ExError);
                }
            }

            //遍历子对象.
            _obj.Core?.GetSt()?.HandleObject(_obj, (_sub) =>
            {
                // Children are handed back by the object's own St core, and each child is walked
                // recursively in the same way; objects without a core or St have no children
                // visited.
                Check_STB_Object(_stb, _sub);
            });
        }

        /// <summary>
        /// 检查HAs指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_OnlyHAs(ILadUnit _unit)
        {
            // The HAS types share one rule: allowed only when the project device reports IsHPM.
            if (_unit?.Type == null)//无效指令.
                return;
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // The device is read without a null test, so this needs App.MC.Pro with a device
            // loaded.
            if (App.MC.Pro.Device.IsHPM)//HPM PLC不检查.
                return;
            //仅支持HAs PLC.
            _unit.Error = new LadError(Enum_ILadError.Inst_HAs, string.Format(Resources.Inst_HAs, _unit.Type.E));
        }

        /// <summary>
        /// 检查CALL指令.
        /// </summary>
        /// <param name="_unit">检查指令.</param>
        protected void Check_CALL(ILadUnit _unit)
        {
            // This test depends on a global setting, so CALL units pass unchanged when it is off,
            // even when they call their own block.
            if (!App.MC.GS.IsCheckNestedCall)//不检查.
                return;
            if (_unit?.Type == null)//无效指令.
                return;
            if (_unit.Error != null)//错误的指令不检查.
                return;
            // The unit's grandparent name is compared with the first value's text; if reaching
            // either throws, the exception is swallowed and the unit keeps no error.
            try
            {
                //获取当前块的名称和调用的对象.
                if (_unit.Parent.Parent.Name == _unit[0].ToString())//嵌套调用.
                    _unit.Error = new LadError(Enum_ILadError.NestedCall, Resources.NestedCall);
            }
            catch { }
        }

        //字段.
        private IStl stl;//语句集.
        /// <summary>
        /// Static, so socket ids persist across every StlChecker instance and every Check until
        /// Reset runs, which links TCP_CONNECT units in different programs.
        /// </summary>
        private static HashSet<int> TCP_CONNECT_Used_Sockets = new HashSet<int>();//TCP指令使用过的Sockets通道.
        /// <summary>
        /// Filled by DESTIP and read by TCP_CONNECT; cleared only by Reset, like the set above.
        /// </summary>
        private static HashSet<int> DESTIP_Used_ClientIds = new HashSet<int>();//DESTIP指令使用过的ClientID通道.
    }
}
