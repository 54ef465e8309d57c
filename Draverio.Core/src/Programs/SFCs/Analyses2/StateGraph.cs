/*
 * Builds, at construction, a map from each S-register step index to the S indices that step can
 * transfer to, by scanning every program of a project. For a program with an SFC, each unit's
 * condition states are paired with its transfer states. Otherwise each net is read in LD, STL or
 * FBD form. The scan remembers the latest STL and STLE units and gathers S targets from OUT and
 * SET units, then files them under the STL's index through two lambdas that share per-net state.
 * Errors are logged and leave whatever entries were already made. Dispose clears the map and drops
 * both references, after which Project and Transforms return null.
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs.Analyses2;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.SFCs.Analyses2
{
    using _IValStore = Common.Programs.Values.IValStore;
    using _Enum_IValBaseType = Common.Programs.Values.Enum_IValBaseType;
    using _Enum_ProgramType = Common.Programs.Ladders.Enum_ProgramType;
    using _Enum_ILadUnitType = Common.Programs.Ladders.Enum_ILadUnitType;


    /// <summary>
    /// 梯形图程序进行步进状态相关性分析。
    /// </summary>
    public class StateGraph : IStateGraph, IDisposable
    {
        private Project project;
        /// <summary>
        /// Key is a source S index; value is its distinct target indices. Repeat entries are merged
        /// with Union, so duplicates never accumulate.
        /// </summary>
        private Dictionary<int, List<int>> transforms = new Dictionary<int, List<int>>();

        /// <summary>
        /// 初始化状态图分析器。
        /// </summary>
        /// <param name="_project">要分析的工程</param>
        public StateGraph(Project _project)
        {
            this.project = _project;
            // Analysis errors are caught here so construction never throws. Entries added before
            // the failure stay in the map.
            try
            {
                this.Analyze();
            }
            catch(Exception ex)
            {
                App.Log.WriteDate("在生成步进状态转移关系图时发生错误：" + ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Safe to call twice: the second call finds transforms already null.
        /// </summary>
        public void Dispose()
        {
            this.transforms?.Clear();
            this.project = null;
            this.transforms = null;
        }

        /// <summary>
        /// 获取分析过的工程
        /// </summary>
        public IProject Project {  get { return this.project; } }

        /// <summary>
        /// 获取状态转移集合
        /// </summary>
        public IDictionary<int, List<int>> Transforms { get { return this.transforms; } }

        /// <summary>
        /// 开始遍历分析
        /// </summary>
        protected void Analyze()
        {
            // A fresh tick is stamped into each visited unit's Tick1. A unit reached again in the
            // same analysis is then skipped in the LD and FBD scans; the STL scan does not check
            // it.
            int tick = App.MC.CreateTick();
            foreach (Lad lad in this.project.Lads)
            {
                if (lad.Sfc != null)
                {
                    foreach(var exe in lad.Sfc.GetUnitExes())
                    {
                        // Units lacking either condition or transfer states add nothing. For
                        // example, cond {3} with tran {4,5}, followed by cond {3} with tran {5,6},
                        // leaves 3 mapped to {4,5,6}.
                        if(exe.CondStatus.Count > 0 && exe.TranStatus.Count > 0)
                        {
                            foreach(int status in exe.CondStatus)
                            {
                                List<int> target = null;
                                if(this.transforms.TryGetValue(status, out target))
                                {
                                    this.transforms[status] = target.Union(exe.TranStatus).ToList();
                                }
                                else
                                {
                                    this.transforms[status] = exe.TranStatus.ToList();
                                }
                            }
                        }
                    }
                    // A program with an SFC is taken entirely from its SFC; its nets are not
                    // scanned.
                    continue;
                }
                for (int i = 0; i < lad.Nets.Count; i++)
                {
                    LadNet net = lad.Nets[i];
                    // These locals are shared by both lambdas. They start fresh for each net and
                    // are reset by _f2 after each commit, so targets collected while no STL/STLE
                    // pair is complete carry forward to the next row or line.
                    LadUnit stl = null;
                    LadUnit stle = null;
                    List<int> trans = new List<int>();
                    // Collects S targets, but only once an STL has been seen. OUT adds a range
                    // starting at its S operand, sized by its constant second operand; for
                    // example, OUT S20 with constant 3 adds 20, 21 and 22. Counts above 1024 are
                    // skipped, and a count of zero or less adds nothing. SET adds its single S
                    // index.
                    Action<LadUnit> _f1 = (_unit) =>
                    {
                        if (stl == null) return;
                        switch (_unit.Type.E)
                        {
                            case _Enum_ILadUnitType.OUT:
                                {
                                    ILadVal v = _unit[0], d = _unit[1];
                                    if (v == null) return;
                                    if (d == null) return;
                                    _IValStore vv = v.Store;
                                    if (vv == null) return;
                                    if (vv.Bas.E != _Enum_IValBaseType.S) return;
                                    _IValStore dv = d.Store;
                                    if (dv == null) return;
                                    if (!dv.IsConst) return;
                                    int count = dv.GetInt();
                                    if (count > 1024) return;
                                    for (int cnt = vv.Idx; cnt < vv.Idx + count; cnt++)
                                    {
                                        if (!trans.Contains(cnt))
                                        {
                                            trans.Add(cnt);
                                        }
                                    }
                                    return;
                                }
                            case _Enum_ILadUnitType.SET:
                                {
                                    ILadVal v = _unit[0];
                                    if (v == null) return;
                                    _IValStore vv = v.Store;
                                    if (vv == null) return;
                                    if (vv.Bas.E != _Enum_IValBaseType.S) return;
                                    if (!trans.Contains(vv.Idx))
                                    {
                                        trans.Add(vv.Idx);
                                    }
                                    return;
                                }
                        }
                    };
                    // Commits only when both STL and STLE have been seen. Those early returns sit
                    // outside the try, so nothing is reset until the pair is complete. Once it is,
                    // the finally block always clears the state, even when the STL operand is not
                    // an S register and the targets are discarded.
                    Action _f2 = () =>
                    {
                        if (stl == null) return;
                        if (stle == null) return;
                        try
                        {
                            ILadVal v = stl[0];
                            if (v == null) return;
                            _IValStore store = v.Store;
                            if (store == null) return;
                            if (store.Bas.E != _Enum_IValBaseType.S) return;
                            List<int> target = null;
                            if (this.transforms.TryGetValue(store.Idx, out target))
                            {
                                this.transforms[store.Idx] = target.Union(trans).ToList();
                            }
                            else
                            {
                                // The list is stored as is. This works because the finally block
                                // below replaces trans with a new list rather than clearing the
                                // stored one.
                                this.transforms.Add(store.Idx, trans);
                            }
                        }
                        catch(Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            stl = null;
                            stle = null;
                            trans = new List<int>();
                        }
                    };
                    switch(net.ProgType)
                    {
                        case _Enum_ProgramType.Lad:
                            for (int j = 0; j < net.Height; j++)
                            {
                                LadRow row = net[j] as LadRow;
                                if (row != null)
                                {
                                    for(int k = 0; k < row.Count; k ++)
                                    {
                                        LadUnit unit = row[k] as LadUnit;
                                        if (unit != null && unit.Tick1 != tick)
                                        {
                                            unit.Tick1 = tick;
                                            switch (unit.Type.E)
                                            {
                                                case _Enum_ILadUnitType.STL:
                                                    stl = unit;
                                                    break;
                                                case _Enum_ILadUnitType.STLE:
                                                    stle = unit;
                                                    break;
                                                case _Enum_ILadUnitType.OUT:
                                                case _Enum_ILadUnitType.SET:
                                                    _f1(unit);
                                                    break;
                                            }
                                        }
                                    }
                                    // In LD the step is committed at the end of each row, and only
                                    // once both STL and STLE have appeared. Rows are read from
                                    // left to right.
                                    _f2();
                                }
                            }
                            break;
                        // STL text is read instruction by instruction. _f2 runs after every
                        // instruction that has a ladder unit, so a step is committed as soon as
                        // its STLE appears.
                        case _Enum_ProgramType.Stl:
                            StlNet stln = net.StlNet;
                            for(int j = 0; j < stln.Count; j ++)
                            {
                                StlUnit unit = stln[j] as StlUnit;
                                if(unit != null)
                                {
                                    LadUnit lu = unit.LadUnit;
                                    if(lu != null)
                                    {
                                        switch (lu.Type.E)
                                        {
                                            case _Enum_ILadUnitType.STL:
                                                stl = lu;
                                                break;
                                            case _Enum_ILadUnitType.STLE:
                                                stle = lu;
                                                break;
                                            case _Enum_ILadUnitType.OUT:
                                            case _Enum_ILadUnitType.SET:
                                                _f1(lu);
                                                break;
                                        }
                                        _f2();
                                    }
                                }
                            }
                            break;
                        case _Enum_ProgramType.FBD:
                            FbdNet fbd = net.FbdNet;
                            // FBD cells are read row by row, left to right. A commit is attempted
                            // at the end of each row, as for LD.
                            for (int j = 0; j < fbd.Height; j ++)
                            {
                                for(int k = 0; k < fbd.Width; k ++)
                                {
                                    FbdUnit unit = fbd.GetU(k, j) as FbdUnit;
                                    if(unit != null && unit.Tick1 != tick)
                                    {
                                        unit.Tick1 = tick;
                                        LadUnit ladu = unit.LadUnit;
                                        if(ladu != null)
                                        {
                                            switch (ladu.Type.E)
                                            {
                                                case _Enum_ILadUnitType.STL:
                                                    stl = ladu;
                                                    break;
                                                case _Enum_ILadUnitType.STLE:
                                                    stle = ladu;
                                                    break;
                                                case _Enum_ILadUnitType.OUT:
                                                case _Enum_ILadUnitType.SET:
                                                    _f1(ladu);
                                                    break;
                                            }
                                        }
                                    }
                                }
                                _f2();
                            }
                            break;
                    }
                }
            }
        }
    }
}
