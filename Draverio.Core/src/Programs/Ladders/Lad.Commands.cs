/*
 * Editing commands for a program that can be shown as ladder, STL or FBD. Each public Cmd method
 * first checks CanSyncExecute, then fills a command object with the nets or units to add or remove
 * and their target IDs or cells, and passes it to CmdSync. Ladder and STL unit creation from a
 * type goes through _CmdActionLad or _CmdActionStl: these build the unit at the current selection
 * and hand it to the add or insert overload that takes a unit and a net. The shared `select` state
 * supplies the net, cell and range for most commands, and many commands move it after they commit.
 * After some adds, a scroll-into-view request is sent to the UI thread, in some cases after a 100
 * ms delay on a background task.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.UI;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Syncs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders
{
    /** 用于表示一个梯形图程序类，实现IBinaryAndXml接口。 */
    public partial class Lad : ILad, INotifyPropertyChanging, INotifyPropertyChanged,
        IDisposable, IQList<ILadNet>, IBinaryAndXml, IBinaryObject, IXmlObject,
        IMCommander, ISerializable
    {
        /**
         * 通知程序类型改变，提交同步任务。
         * <param name="e">新的程序类型。</param>
         */
        public void CmdSyncConvertProgType(Enum_ProgramType e)
        {
            // The type change is not applied here. A ProgramSyncTask carrying this Lad and the new
            // type is queued on App.MC.Pss.
            ProgramSyncTask ss = new ProgramSyncTask(Enum_IProgramSyncTask.Change_ProgramType);
            ss.Lad = this;
            ss.NewProgType = e;
            App.MC.Pss.Add(ss);

            // Both compile flags on the parent are cleared as soon as the task is queued, so
            // earlier compiled output counts as out of date.
            this.Parent.IsCompileSuccessed = false;
            this.Parent.IsCompiledFile2Hmi = false;
        }
        

        /** 向当前序列增加一个网络，默认将被添加到尾部。 */
        public void CmdAddN(int id)
        {
            this.CmdAddN(id, 1);
        }

        /** 向当前序列增加如干个网络，默认将被添加到尾部。 */
        public void CmdAddN(int id, int count)
        {
            if (!CanSyncExecute()) return;
            LadCmdN cmd = new LadCmdN(this);
            // New nets get consecutive target IDs starting at id, so id=3 and count=2 queue nets
            // for IDs 3 and 4. A count of zero or less still passes an empty command to CmdSync.
            for (int i = 0; i < count; i++)
            { 
                LadNet n = new LadNet(this);
                cmd.Adds.Add(n);
                cmd.AddIDs.Add(id + i);
            }
            // Only this overload sets SelectAllAdded to false. The IEnumerable overload leaves it
            // at its default.
            cmd.SelectAllAdded = false;
            this.CmdSync(cmd);
        }

        /** 向当前序列增加连续网络 */
        public void CmdAddN(IEnumerable<ILadNet> nets)
        {
            if (!CanSyncExecute()) return;
            LadCmdN cmd = new LadCmdN(this);
            // The caller's collection is copied and the copy is sorted, so Adds and AddIDs are
            // paired in ascending ID order and the caller's order is not touched.
            List<ILadNet> nns = nets.ToList();
            nns.Sort((n0, n1) =>
            {
                return n0.ID.CompareTo(n1.ID);
            });
            // Each element is cast to LadNet, so any other ILadNet implementation throws
            // InvalidCastException. Each net keeps its own ID as its target.
            foreach (LadNet n in nns)
            {
                cmd.Adds.Add(n);
                cmd.AddIDs.Add(n.ID);
            }
            this.CmdSync(cmd);
        }


        /** 从当前序列删除一个网络，默认将从当前序列的头部开始被删除。 */
        public void CmdRemoveN(int id)
        {
            this.CmdRemoveN(id, 1);
        }


        /** 从当前序列删除如干个网络，默认将从当前序列的头部开始被删除。 */
        public void CmdRemoveN(int id, int count)
        {
            if (!CanSyncExecute()) return;
            LadCmdN cmd = new LadCmdN(this);
            // Covers IDs id through id+count-1, so id=2 and count=3 tries 2, 3 and 4. Entries
            // where the indexer gives null are skipped, which keeps Removes and RemoveIDs the same
            // length.
            for (int i = id; i < id + count; i++)
            {
                LadNet n = (LadNet)this[i];
                if (n != null)
                {
                    cmd.Removes.Add(n);
                    cmd.RemoveIDs.Add(i);
                }
            }
            this.CmdSync(cmd);
        }


        /** 删除特定连续网络 */
        public void CmdRemoveN(IEnumerable<ILadNet> nets)
        {
            if (!CanSyncExecute()) return;
            LadCmdN cmd = new LadCmdN(this);
            List<ILadNet> nns = nets.ToList();
            // Sorting by ID pairs Removes with RemoveIDs in ascending order, as in the matching
            // add overload.
            nns.Sort((n0, n1) =>
            {
                return n0.ID.CompareTo(n1.ID);
            });
            foreach (LadNet n in nns)
            {
                cmd.Removes.Add(n);
                cmd.RemoveIDs.Add(n.ID);
            }
            this.CmdSync(cmd);
        }


        /** 将序列之内的网络移位。例如从2移到4，中间的元素将自动-1。 */
        public void CmdMoveN(int id, int to)
        {
            if (!CanSyncExecute()) return;
            LadNet n = (LadNet)this[id];
            // With no net at id, nothing is queued.
            if (n == null) return;

            // A move is one LadCmdN in which the same net object is removed at id and added at
            // `to`.
            LadCmdN cmd = new LadCmdN(this);
            cmd.Removes.Add(n);
            cmd.RemoveIDs.Add(id);
            cmd.Adds.Add(n);
            cmd.AddIDs.Add(to);
            this.CmdSync(cmd);
        }


        /** 向当前梯形图新增加单元。 */
        public void CmdAddU(ILadUnitType type)
        {
            this.CmdAddU(type, null);
        }
        
        /** 向当前梯形图新增加单元。 */
        public void CmdAddU(ILadUnitType type, IList<string> args)
        {
            // Default arguments are filled in only on this add path and in CmdAddUP. The ladder
            // insert overloads pass args on unchanged.
            args = _FillDefaultArguments(type, args);
            // The callback is the CmdAddU(ILadUnit, ILadNet) overload, with no rising edge, and
            // only a Single selection is accepted.
            _CmdActionLad(type, args, this.CmdAddU, false, false);
        }


        /** 填充默认参数。 */
        protected IList<string> _FillDefaultArguments(ILadUnitType type, IList<string> _args)
        {
            // Works on a copy, so the caller's list is never modified. A null list becomes empty.
            List<string> args = _args != null ? _args.ToList() : null;
            if (args == null)
                args = new List<string>();

            // 填入默认的参数
            foreach (ILadUnitDefaultArgument arg in type.DefArgs)
            {
                // A default is applied only when its slot lies beyond the list. The list is padded
                // with "???" up to that slot, and GetText then computes the text from the list so
                // far. Example: with args [a] and a default at ID 2, the list becomes [a, ???,
                // ???], then args[2] = GetText(args). Later defaults see earlier ones already
                // filled.
                if (args.Count <= arg.ID)
                {
                    while (args.Count <= arg.ID)
                        args.Add("???");
                    args[arg.ID] = arg.GetText(args);
                }
            }

            // 填写空变量，如果允许为空
            for (int i = 0; i < type.Count; i++)
            {
                var x = type[i];
                // For each slot whose parameter allows null, the list is padded up to that index
                // and a "???" placeholder becomes "NULL". Placeholders in slots that do not allow
                // null stay "???".
                if (x != null && x.AllowNull)
                {
                    while (args.Count <= i)
                    {
                        args.Add("???");
                    }
                    if (args[i] == "???")
                        args[i] = "NULL";
                }
            }

            // The result is never null and may be longer than the list passed in.
            return args;
        }

        /** 新增加梯形图上升沿单元。 */
        public void CmdAddUP(ILadUnitType type, IList<string> args)
        {
            // Same as CmdAddU but with the rising-edge flag set.
            args = _FillDefaultArguments(type, args);
            _CmdActionLad(type, args, this.CmdAddU, true, false);
        }

        /// <summary>
        /// Returns false and does nothing when the type is null, sync execution is refused, or the
        /// selection kind is not allowed. Otherwise it builds the unit at the selected cell and
        /// invokes the action with the unit and the selected net.
        /// </summary>
        private bool _CmdActionLad(ILadUnitType type, IList<string> args, 
            Action_LadUnitAdd action, bool isrisingedge = false, bool canselectmulti = false)
        {
            if (type == null) return false;
            if (!CanSyncExecute()) return false;
            // A Single selection always passes. A Multi selection passes only when canselectmulti
            // is true. Any other kind returns false.
            if (select.E != Enum_ILadSelect.Single)
                if(!canselectmulti || select.E != Enum_ILadSelect.Multi)
                    return false;

            // An Announce type is swapped for the variant that GetAnnounce picks from the argument
            // count, so args must not be null for such types.
            if (type.E == Enum_ILadUnitType.Announce)
            {
                type = type.GetAnnounce(args.Count);
            }

            LadNet n = select.Net;
            ILadUnit u = LadUnit.Create(n, (LadUnitType)type);
            u.X = select.X;
            u.Y = select.Y;
            u.IsRisingEdge = isrisingedge;
            // Texts are copied up to the shorter of the unit's slot count and args.Count, and
            // extra arguments are ignored. Each copied text is also passed to App.VS.AddRecent.
            if (args != null)
            {
                for (int i = 0; i < u.Count; i++)
                {
                    if (i >= args.Count) break;
                    u[i].Text = args[i];
                    App.VS.AddRecent(args[i]);
                }
            }
            // AnothorRepair runs after the texts are set and before the action, so the action
            // receives the repaired unit.
            u.AnothorRepair();
            if (action != null)
                action?.Invoke(u, n);
            return true;
        }

        /** 向当前梯形图新增加单元。 */
        public void CmdAddU(IStlUnitType type)
        {
            this.CmdAddU(type, null);
        }

        /** 向当前梯形图新增加单元。 */
        public void CmdAddU(IStlUnitType type, IList<string> args)
        {
            // The STL path applies no default arguments.
            _CmdActionStl(type, args, this.CmdAddU, false);
        }

        /** 新增加梯形图上升沿单元。 */
        public void CmdAddUP(IStlUnitType type, IList<string> args)
        {
            _CmdActionStl(type, args, this.CmdAddU, true);
        }

        private bool _CmdActionStl(IStlUnitType type, IList<string> args, 
            Action_StlUnitAdd action, bool isrisingedge = false)
        {
            if (type == null) return false;
            if (!CanSyncExecute()) return false;

            // The unit is created for the selected net's StlNet. With no selected net, that value
            // is null.
            StlNet n = select.Net?.StlNet;
            IStlUnit u = StlUnit.Create(n, (StlUnitType)type);
            // The rising-edge flag is set only when the STL unit has a ladder counterpart.
            if (u?.LadUnit != null && isrisingedge)
            {
                u.LadUnit.IsRisingEdge = isrisingedge;
            }
            if (args != null)
            {
                for (int i = 0; i < u.Count; i++)
                {
                    if (i >= args.Count) break;
                    u[i].Text = args[i];

                    // 标识参数决定实际的单元类型
                    if (i == type.LadType?.KeyId)
                    {
                        // The text in the slot at the ladder type's KeyId decides the real ladder
                        // type through GetReal, and that type replaces the LadUnit's type. When
                        // LadType is null, no slot index matches.
                        LadUnitType real = type.LadType.GetReal(args[i]) as LadUnitType;
                        if (u.LadUnit != null)
                            u.LadUnit.Type = real;
                    }
                    App.VS.AddRecent(args[i]);
                }
            }
            // With a Single selection, the unit takes the selected row Y as its ID and goes to the
            // action. With a Multi selection, the action is not called. Instead a single StlCmdU
            // adds the unit at Y0 and removes the existing units in rows Y0 through Y1, so the new
            // unit replaces the selected rows. Any other selection kind returns false and the unit
            // is discarded.
            if (select.E == Enum_ILadSelect.Single)
            {
                u.ID = select.Y;
                action?.Invoke(u, n);
            }
            else if (select.E == Enum_ILadSelect.Multi)
            {
                StlCmdU stlCmdu = new StlCmdU(n);

                // 增加一个单元
                u.ID = select.Y0;
                stlCmdu.StlAdds.Add((StlUnit)u);

                // 删除选择范围内的若干单元
                for (int i = select.Y0; i <= select.Y1; i++)
                {
                    // Rows where the net's indexer gives null are skipped.
                    IStlUnit su = stlCmdu.StlNet[i];
                    if (su != null)
                        stlCmdu.StlRemoves.Add((StlUnit)su);
                }

                this.CmdSync(stlCmdu);
            }
            else return false;
            return true;
        }

        /** 向当前梯形图新增加单元。 */
        public void CmdAddU(IFbdUnitType type)
        {
            this.CmdAddU(type, null);
        }


        /** 向当前梯形图新增加单元。 */
        public void CmdAddU(IFbdUnitType type, IList<string> args)
        {
            if (type == null) return;
            if (!CanSyncExecute()) return;
            if (select.E != Enum_ILadSelect.Single) return;
            LadNet n = select.Net;
            if (n == null) return;
            // The FBD command targets the FbdNet of the selected ladder net at the selected cell,
            // with args as given and no defaults filled.
            FbdCmdAddU cmd = new FbdCmdAddU(n.FbdNet, (FbdUnitType)type, select.X, select.Y, args);
            this.CmdSync(cmd);
        }

        /** 新增加梯形图上升沿单元。 */
        public void CmdAddUP(IFbdUnitType type, IList<string> args)
        {
            if (type == null) return;
            if (!CanSyncExecute()) return;
            if (select.E != Enum_ILadSelect.Single) return;
            LadNet n = select.Net;
            if (n == null) return;
            FbdCmdAddU cmd = new FbdCmdAddU(n.FbdNet, (FbdUnitType)type, select.X, select.Y, args);
            this.CmdSync(cmd);
        }

        /** 向当前梯形图插入单元。 */
        public void CmdInsertU(ILadUnitType type)
        {
            this.CmdInsertU(type, null);
        }

        /** 向当前梯形图插入单元。 */
        public void CmdInsertU(ILadUnitType type, IList<string> args)
        {
            // The callback is the CmdInsertU(ILadUnit, ILadNet) overload.
            _CmdActionLad(type, args, this.CmdInsertU, false, false);
        }

        /** 新增加梯形图上升沿单元。 */
        public void CmdInsertUP(ILadUnitType type, IList<string> args)
        {
            _CmdActionLad(type, args, this.CmdInsertU, true, false);
        }

        /** 向当前梯形图插入单元。 */
        public void CmdInsertU(IStlUnitType type)
        {
            this.CmdInsertU(type, null);
        }

        /** 向当前梯形图插入单元。 */
        public void CmdInsertU(IStlUnitType type, IList<string> args)
        {
            _CmdActionStl(type, args, this.CmdInsertU, false);
        }

        /** 新增加梯形图上升沿单元。 */
        public void CmdInsertUP(IStlUnitType type, IList<string> args)
        {
            _CmdActionStl(type, args, this.CmdInsertU, true);
        }

        /** 向当前梯形图插入单元。 */
        public void CmdInsertU(IFbdUnitType type)
        {
            this.CmdInsertU(type, null);
        }

        /** 向当前梯形图插入单元。 */
        public void CmdInsertU(IFbdUnitType type, IList<string> args)
        {
            if (type == null) return;
            if (!CanSyncExecute()) return;
            if (select.E != Enum_ILadSelect.Single) return;
            LadNet n = select.Net;
            if (n == null) return;
            // Uses the same guards as the FBD add, but builds an FbdCmdInsertU.
            FbdCmdInsertU cmd = new FbdCmdInsertU(n.FbdNet, (FbdUnitType)type, select.X, select.Y, args);
            this.CmdSync(cmd);
        }

        /** 新增加梯形图上升沿单元。 */
        public void CmdInsertUP(IFbdUnitType type, IList<string> args)
        {
            if (type == null) return;
            if (!CanSyncExecute()) return;
            if (select.E != Enum_ILadSelect.Single) return;
            LadNet n = select.Net;
            if (n == null) return;
            FbdCmdInsertU cmd = new FbdCmdInsertU(n.FbdNet, (FbdUnitType)type, select.X, select.Y, args);
            this.CmdSync(cmd);
        }


        /** 向指定网络添加指定单元 */
        public void CmdAddU(ILadUnit unit, ILadNet net)
        {
            if (unit == null || net == null) return;
            if (!CanSyncExecute()) return;
            LadCmdUnit cmd = new LadCmdUnit((LadNet)net);
            cmd.LadAdds.Add((LadUnit)unit);

            // 如果是输出类元件，自动补全往前面的H
            if (unit.IsOutput)
            {
                unit.X = ((LadNet)net).GetOutputX(unit.Y);
                
                // 段落标志的列不超过4
                if (unit.Type.E == Enum_ILadUnitType.RET)
                {
                    unit.X = Math.Min(unit.X, 4);
                }

                // Walking left from the unit, a LadH unit is added in each column while x is above
                // 0 and GetV at (x-1, y-1), GetV at (x-1, y) and GetU at (x-1, y) all return null.
                // Example: an output at X=5 with a unit at (2, y) gets LadH units at 4 and 3, then
                // stops because GetU(2, y) is not null.
                int x = unit.X, y = unit.Y;
                ILadUnit u_xu = net.GetV(x - 1, y - 1);
                ILadUnit u_x0 = net.GetV(x - 1, y);
                ILadUnit u_xd = net.GetU(x - 1, y);
                while (x > 0 && u_xu == null && u_x0 == null && u_xd == null)
                {
                    // The pre-decrement places each LadH one column to the left of the last one,
                    // and x then serves as the next check position.
                    cmd.LadAdds.Add(new LadH(this.select.Net)
                        { X = --x, Y = unit.Y });
                    u_xu = net.GetV(x - 1, y - 1);
                    u_x0 = net.GetV(x - 1, y);
                    u_xd = net.GetU(x - 1, y);
                }
            }

            // 提交列表
            this.CmdSync(cmd);

            // 尝试设定选择
            if (unit.IsOutput)
            {
                // After an output, the selection stays on the unit, or moves to column 0 of the
                // next row when IsAutoNewLineAfterInst is set. After any other unit, it moves to
                // the cell on the unit's right.
                if (!App.MC.GS.IsAutoNewLineAfterInst)
                    select.Enter(net, unit.X, unit.Y);
                else
                    select.Enter(net, 0, unit.Y + 1);
            }
            else
            {
                select.Enter(net, unit.X + 1, unit.Y);
            }

            // 延后调用view中的滚动指令，确保能够添加进去
            Task.Factory.StartNew(() => {
                Thread.Sleep(100);  // 给予更新缓冲时间，UI部分是另一个线程
                App.MW.DispatcherInvoke(() => {
                    App.LV.ActivedItem?.SelectIntoView();
                });
            });
        }


        /** 向指定网络添加指定单元 */
        public void CmdAddU(IStlUnit unit, IStlNet net)
        {
            if (unit == null || net == null) return;
            if (!CanSyncExecute()) return;
            // The STL unit is added by one StlCmdUnit. The selection then moves to column 0 of the
            // row after the unit's ID.
            StlCmdUnit cmd = new StlCmdUnit((StlNet)net, (StlUnit)unit);
            CmdSync(cmd);

            // 尝试设定选择
            select.Enter(net.LadNet, 0, unit.ID + 1);

            // 延后调用view中的滚动指令，确保能够添加进去
            Task.Factory.StartNew(() => {
                Thread.Sleep(100);  // 给予更新缓冲时间，UI部分是另一个线程
                App.MW.DispatcherInvoke(() => {
                    App.LV.ActivedItem?.SelectIntoView();
                });
            });
        }


        /** 向指定网络添加指定单元 */
        public void CmdAddU(IFbdUnit unit, IFbdNet net)
        {
            if (unit == null || net == null) return;
            if (!CanSyncExecute()) return;
            // The FBD row is the unit's Y plus the Y of its first slot, so the unit must have at
            // least one slot.
            FbdCmdAddU cmd = new FbdCmdAddU((FbdNet)net, (FbdUnit)unit,
                unit.X, unit.Y + unit[0].Y);
            CmdSync(cmd);
        }

        /** 向指定网络插入指定单元 */
        public void CmdInsertU(ILadUnit unit, ILadNet net)
        {
            if (unit == null || net == null) return;
            if (!CanSyncExecute()) return;
            // Output units are never inserted. They go through CmdAddU(unit, net), which places
            // them at the output column and adds LadH units before them.
            if (unit.IsOutput)
            {
                this.CmdAddU(unit, net);
                return;
            }
            LadCmdInsert cmd = new LadCmdInsert((LadNet)net, (LadUnit)unit);
            CmdSync(cmd);
        }


        /** 向指定网络插入指定单元 */
        public void CmdInsertU(IStlUnit unit, IStlNet net)
        {
            if (unit == null || net == null) return;
            if (!CanSyncExecute()) return;
            StlCmdInsert cmd = new StlCmdInsert((StlNet)net, (StlUnit)unit);
            CmdSync(cmd);
        }


        /** 向指定网络插入指定单元 */
        public void CmdInsertU(IFbdUnit unit, IFbdNet net)
        {
            if (unit == null || net == null) return;
            if (!CanSyncExecute()) return;
            FbdCmdInsertU cmd = new FbdCmdInsertU((FbdNet)net, (FbdUnit)unit, 
                unit.X, unit.Y + unit[0].Y);
            CmdSync(cmd);
        }

        /** 插入指定单元，并增加横线 */
        public void CmdInsertU(ILadUnitType type, IList<string> args, Enum_LogicalRelation logic)
        {
            // Passing true for canselectmulti accepts a Multi selection. The callback ignores the
            // net and calls CmdInsertU(unit, logic), which uses the selection rectangle.
            _CmdActionLad(type, args, (unit, net)=>
            {
                this.CmdInsertU(unit, logic);
            }, false, true);
        }

        /** 插入指定单元，并增加横线 */
        public void CmdInsertU(ILadUnit unit, Enum_LogicalRelation logic)
        {
            if (unit == null) return;
            if (!CanSyncExecute()) return;
            if (select.Net == null) return;
            // A reversed rectangle, in either direction, is rejected without queuing anything.
            if (select.X0 > select.X1) return;
            if (select.Y0 > select.Y1) return;
            LadNet net = select.Net;
            int x0 = select.X0, x1 = select.X1, y0 = select.Y0, y1 = select.Y1;
            LadCmdUnitLogic cmd = new LadCmdUnitLogic(
                (LadUnit)unit, net, logic, x0, x1, y0, y1);
            CmdSync(cmd);
            // For And, the selection moves to the column after the rectangle on its top row. For
            // Or, it moves to the row below the rectangle at its left column. Any other relation
            // leaves the selection where it was.
            switch (logic)
            {
                case Enum_LogicalRelation.And:
                {
                    select.Enter(net, x1 + 1, y0);
                    break;
                }
                case Enum_LogicalRelation.Or:
                {
                    select.Enter(net, x0, y1 + 1);
                    break;
                }
            }

            // 延后调用view中的滚动指令，确保能够添加进去
            App.MW.DispatcherInvoke(() => {
                App.LV.ActivedItem?.SelectIntoView();
            });
        }

        /** 向指定网络添加指定单元 */
        public void CmdAddU(IEnumerable<ILadUnit> units, ILadNet net)
        {
            if (units == null || net == null) return;
            if (!CanSyncExecute()) return;
            LadCmdUnit cmd = new LadCmdUnit((LadNet)net);
            // Each unit is cast to LadUnit and all of them go into one LadCmdUnit unchanged: no
            // output column, no LadH units and no change to the selection.
            cmd.LadAdds.AddRange(units.Cast<LadUnit>());
            CmdSync(cmd);
        }


        /** 向指定网络添加指定单元 */
        public void CmdAddU(IEnumerable<IStlUnit> units, IStlNet net)
        {
            // 不支持
        }


        /** 向指定网络添加指定单元 */
        public void CmdAddU(IEnumerable<IFbdUnit> units, IFbdUnit net)
        {
            // 不支持
        }


        /** 删除第X行第Y列的单元。 */
        public void CmdRemoveU(ILadUnit unit)
        {
            if (!CanSyncExecute()) return;
            if (unit == null) return;
            // A unit with no Parent is ignored, because the command is built for the unit's parent
            // net.
            if (unit.Parent == null) return;
            LadCmdUnit cmd = new LadCmdUnit((LadNet)unit.Parent);
            cmd.LadRemoves.Add((LadUnit)unit);
            CmdSync(cmd);
        }


        /** 删除第X行第Y列的单元。 */
        public void CmdRemoveU(IStlUnit unit)
        {
            if (!CanSyncExecute()) return;
            if (unit == null) return;
            if (unit.Parent == null) return;
            StlCmdU cmd = new StlCmdU((StlNet)unit.Parent);
            cmd.StlRemoves.Add((StlUnit)unit);
            CmdSync(cmd);
        }


        /** 删除第X行第Y列的单元。 */
        public void CmdRemoveU(IFbdUnit unit)
        {
            if (!CanSyncExecute()) return;
            if (unit == null) return;
            if (unit.Parent == null) return;
            FbdCmdUnit cmd = new FbdCmdUnit((FbdNet)unit.Parent);
            cmd.FbdRemoves.Add((FbdUnit)unit);
            CmdSync(cmd);
        }


        /** 删除一个区域内的元素，如果为2即为区域内的坐标，如果为3则为网络的范围。 */
        public void CmdRemove(ILadNet net, int x0, int x1, int y0, int y1)
        {
            if (!CanSyncExecute()) return;
            if (net == null) return;
            // Ladder and FBD remove the whole rectangle. STL uses only rows y0 through y1. Any
            // other program type queues nothing.
            switch (this.ProgType)
            {
                case Enum_ProgramType.LADDER:
                    {
                        this.CmdSync(new LadCmdRemoveRange(
                            (LadNet)net, x0, x1, y0, y1
                            ));
                        break;
                    }
                case Enum_ProgramType.STL:
                    {
                        this.CmdSync(new StlCmdRemoveRange(
                            (StlNet)net.StlNet, y0, y1
                            ));
                        break;
                    }
                case Enum_ProgramType.FBD:
                    {
                        this.CmdSync(new FbdCmdRemoveRange(
                            (FbdNet)net.FbdNet, x0, x1, y0, y1
                            ));
                        break;
                    }
            }
        }


        /** 删除选择范围内的梯形图元，常用于删除选择。
         * <br/>如果ILadSelect.E为UNIT，则删除一个元素；
         * <br/>如果ILadSelect.E为AREA，则删除所属区域；
         * <br/>如果ILadSelect.E为NETS，则删除所属网；
         * </summary> */
        public void CmdRemove()
        {
            if (!CanSyncExecute()) return;
            var n = select.Net;
            switch (select.E)
            {
                // Removes the selected nets N0 through N1, so N0=2 and N1=4 removes 3 nets.
                case Enum_ILadSelect.MuitiCross:
                    {
                        CmdRemoveN(select.N0, select.N1 - select.N0 + 1);
                        break;
                    }
                case Enum_ILadSelect.Multi:
                    {
                        if (n != null)
                            CmdRemove(n, select.X0, select.X1, select.Y0, select.Y1);
                        break;
                    }
                case Enum_ILadSelect.Single:
                    {
                        if (n != null)
                        {
                            // With a Single selection, the unit at the selected cell is looked up
                            // according to the program type. A null result is ignored by
                            // CmdRemoveU. Selection kinds other than these three do nothing.
                            switch (this.ProgType)
                            {
                                case Enum_ProgramType.LADDER:
                                    {
                                        CmdRemoveU(n.GetU(select.X, select.Y));
                                        break;
                                    }
                                case Enum_ProgramType.STL:
                                    {
                                        CmdRemoveU(n.StlNet[select.Y]);
                                        break;
                                    }
                                case Enum_ProgramType.FBD:
                                    {
                                        CmdRemoveU(n.FbdNet.GetU(select.X, select.Y));
                                        break;
                                    }
                            }
                        }
                        break;
                    }
            }
        }
        

        /** 删除被当前选中的网络，常用于删除选择。 */
        public void CmdNetRemove()
        {
            if (!CanSyncExecute()) return;
            // Removes nets N0 through N1 whatever the selection kind is.
            CmdRemoveN(select.N0, select.N1 - select.N0 + 1);
        }

        /** 
         * 将指定网络引用(COPY 选择多个，使用)。
         * </summary>
         */
        public void CmdNetUse()
        {
            if (!CanSyncExecute()) return;
            LadCmdUse cmd = new LadCmdUse(this);
            // Indexes below 0 are skipped and the loop stops at the end of the net list, so the
            // selection range is clamped to existing nets.
            for(int i = select.N0; i <= select.N1; i++)
            {
                if (i < 0) continue;
                if (i >= this.nets.Count()) break;
                cmd.Nets.Add(this.nets[i]);
            }
            CmdSync(cmd);
        }
    }
}
