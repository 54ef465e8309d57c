/*
 * Handles project-wide program bookkeeping: it flags edits and invalidates compilation, visits
 * every ladder value or unit through callbacks, merges units updated from SR3 back into ladder,
 * STL and FBD networks, and rewrites call targets after a rename. ForEachLadVal and ForEachLadUnit
 * are the shared walkers. CheckIST, ReplaceLabel, DetermineLabel, UpdateCalling and
 * NoticeModifyFbk each pass them a per-item lambda and an empty per-network callback. Function
 * blocks and ST programs get a unique name and a dotted path when created, and adding or removing
 * either invalidates the compile. NoticeModifyFbk marks the networks that call changed functions
 * and queues a Convert task for each affected ladder.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Compile;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.FuncBlocks.Trees;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.HSCSs;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Flys;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Follows;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Syncs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Draverio.Core
{
    public partial class Project : IProject, ISerializable, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The stored program hash is cleared, the compile face is invalidated, and only then is
        /// the hash recomputed, so the new hash reflects the edited state.
        /// </summary>
        public void NoticeModifySfc(ISfc sfc)
        {
            this.IsModified = true;
            this.ProgramHashCode = null;
            this.InvalidateCompileFace();
            this.UpdateProgramHashCode();
            App.MW.UnderlineMessage = Draverio.Common.Properties.Resources.Message_ModifiedSfc;
        }
        /// <summary>
        /// Sets only the modified flag; unlike the other overload it leaves compile state and the
        /// status message untouched.
        /// </summary>
        public void NoticeModify()
        {
            this.IsModified = true;
        }
        /// <summary>
        /// Shows the given message in the main window's status line; compilation is invalidated
        /// only when invalidatecompile is true.
        /// </summary>
        public void NoticeModify(string message, bool invalidatecompile)
        {
            this.IsModified = true;
            if (invalidatecompile) InvalidateCompile();
            App.MW.UnderlineMessage = message;
        }
        /// <summary>
        /// Each ladder in lads is flagged, and the ladder itself flags all of its networks.
        /// </summary>
        public void SetAllLaddersModifyTrue()
        {
            foreach (var lad in this.lads) { ((ILad)lad).IsModified = true; ((ILad)lad).SetAllNetworksModifyTrue(); }
        }
        /// <summary>
        /// Counterpart of SetAllLaddersModifyTrue that clears the same ladder and network flags.
        /// </summary>
        public void SetAllLaddersModifyFalse()
        {
            foreach (var lad in this.lads) { ((ILad)lad).IsModified = false; ((ILad)lad).SetAllNetworksModifyFalse(); }
        }
        /// <summary>
        /// Returns false whenever main is null, without looking at the other ladders; otherwise
        /// main's SFC is checked first, then each ladder's.
        /// </summary>
        public bool IsExistSfc()
        { if (this.main == null) return false; if (this.main.Sfc != null) return true; foreach (var lad in this.lads) { if (lad.Sfc != null) return true; } return false; }
        /// <summary>
        /// hasist is reset first, so the result reflects only the current units: it ends true if
        /// any unit has the IST type. Null units and units without a Type are skipped.
        /// </summary>
        public void CheckIST()
        {
            this.hasist = false;
            this.ForEachLadUnit(_unit => { if (_unit != null && _unit.Type?.E == Enum_ILadUnitType.IST) this.hasist = true; }, _net => { });
        }

        /// <summary>
        /// Rewrites the text of every value bound to a store of vi, or whose text exactly equals
        /// oldlabel or newlabel. Annotation values and values with empty text are ignored. Returns
        /// at once when vi is null.
        /// </summary>
        public void ReplaceLabel(IValInfo vi, string oldlabel, string newlabel)
        {
            if (vi == null) return;
            this.ForEachLadVal
                (v =>
                {
                    if (v == null) return;
                    if (v.Type.Dat.E == Enum_IValDataType.Annotation) return;
                    if (string.IsNullOrEmpty(v.Text)) return;
                    if (v.Store?.Parent == vi || v.Text.Equals(oldlabel) || v.Text.Equals(newlabel))
                    {
                        // The value leaves its store's parent before its text changes and is added
                        // back afterwards, so the parent receives it with the updated text.
                        v.Store?.Parent?.Remove(v);
                        // The text becomes the store's ShowName only for a Normal-access store
                        // whose address differs from the text under current-culture
                        // case-insensitive comparison. A value written as its raw address keeps
                        // that address.
                        if (!string.IsNullOrEmpty(v.Text))
                            if (v.Store?.Acc?.E == Enum_IValAccessType.Normal)
                                if (v.Store != null)
                                    if (!v.Text.Equals(v.Store.Address, StringComparison.CurrentCultureIgnoreCase))
                                    { v.Text = v.Store.ShowName; }
                        v.Store?.Parent?.Add(v);
                    }
                }
                , net =>
                { });
        }
        /// <summary>
        /// Matching is exact and case-sensitive. Each matching value keeps its text but is removed
        /// from and re-added to its store's parent.
        /// </summary>
        public void DetermineLabel(string label)
        {
            this.ForEachLadVal
                (v =>
                {
                    if (v == null) return;
                    if (v.Type.Dat.E == Enum_IValDataType.Annotation) return;
                    if (string.IsNullOrEmpty(v.Text)) return;
                    if (v.Text.Equals(label))
                    {
                        v.Store?.Parent?.Remove(v);
                        v.Text = label;
                        v.Store?.Parent?.Add(v);
                    }
                }
                , net =>
                { });
        }
        /// <summary>
        /// Visit order: each plane's Hmi, then its six X-axis values (Pls, Dir, Wei, Lim, Clm,
        /// Itv), then the same six on Y. Then every ladder's values, then the Virtual values of
        /// each modbus item, then of each sdomodbus item. netfinish is handed only to the ladders.
        /// A null action is skipped for planes and modbus items but still passed to ladders.
        /// </summary>
        public void ForEachLadVal(Action<ILadVal> action, Action<ILadNet> netfinish)
        {
            foreach (var p in this.planes) { if (action != null) action(p.Hmi); if (action != null) action(p.X.Pls); if (action != null) action(p.X.Dir); if (action != null) action(p.X.Wei); if (action != null) action(p.X.Lim); if (action != null) action(p.X.Clm); if (action != null) action(p.X.Itv); if (action != null) action(p.Y.Pls); if (action != null) action(p.Y.Dir); if (action != null) action(p.Y.Wei); if (action != null) action(p.Y.Lim); if (action != null) action(p.Y.Clm); if (action != null) action(p.Y.Itv); }
            foreach (var lad in this.lads) lad?.ForEachLadVal(action, netfinish);
            foreach (var mb in this.modbus.Children)
            {
                foreach (var mbi in mb.Children)
                {
                    if (mbi.Virtual != null)
                        for (int i = 0; i < mbi.Virtual.Count; i++)
                        { if (action != null) action(mbi.Virtual[i]); }
                }
            }
            foreach (var mb in this.sdomodbus.Children)
            {
                foreach (var mbi in mb.Children)
                {
                    if (mbi.Virtual != null)
                        for (int i = 0; i < mbi.Virtual.Count; i++)
                        { if (action != null) action(mbi.Virtual[i]); }
                }
            }
        }
        /// <summary>
        /// Covers only the units inside ladders; null ladders are skipped.
        /// </summary>
        public void ForEachLadUnit(Action<ILadUnit> action, Action<ILadNet> netfinish)
        {
            foreach (var lad in this.lads) lad?.ForEachLadUnit(action, netfinish);
        }
        /// <summary>
        /// Builds a new list on each call, cast from every entry of LadUnitType.List.
        /// </summary>
        public IList<ILadUnitType> GetFullUnitTypes()
        {
            return LadUnitType.List.Cast<ILadUnitType>().ToList();
        }
        /// <summary>
        /// For every network of every ladder, merges its SR3-updated units according to the
        /// network's program type. A NOP unit is placed into the network. Any other unit only
        /// copies its extension parameters onto the unit already at the same place, and nothing
        /// happens if no such unit exists.
        /// </summary>
        public void UpdateUnitsFromSR3()
        {
            foreach (var lad in this.Lads) { foreach (LadNet net in lad.Nets) {
                switch (net.ProgType)
                {
                    case Enum_ProgramType.Lad:
                        foreach (LadUnit unit in net.SR3UpdatedUnits)
                        {
                            var oldunit = net.GetU(unit.X, unit.Y) as LadUnit;
                            if (unit.Type.E == Enum_ILadUnitType.NOP)
                            {
                                net.Set(unit);
                                // Scans left from the cell before the unit until an occupied cell
                                // or the left edge. Example: NOP at X=5, cells 4 and 3 empty, cell
                                // 2 occupied gives xend=2, so SetH draws from 3 to 4. With X=0, or
                                // cell 4 occupied, start exceeds end and no line is drawn.
                                int xend = unit.X - 1, xend2 = unit.X;
                                while (xend >= 0)
                                {
                                    if (net.GetU(xend, unit.Y) == null) { xend--; }
                                    else break;
                                }
                                if (xend + 1 <= xend2 - 1) net.SetH(unit.Y, xend + 1, xend2 - 1);
                            }
                            else
                                if (oldunit != null) { UpdateFromSR3(unit, oldunit); }
                        }
                        break;
                    // STL networks address units by ID rather than grid position: a NOP is
                    // inserted at its ID, and other units update the unit found at that ID.
                    case Enum_ProgramType.Stl:
                        foreach(StlUnit unit in net.StlNet.SR3UpdatedUnits)
                        {
                            if (unit.LadUnit != null)
                            {
                                var oldstlunit = net.StlNet[unit.ID] as StlUnit;
                                if(unit.LadUnit.Type.E==Enum_ILadUnitType.NOP)
                                {
                                    net.StlNet.Insert(unit, unit.ID);
                                }
                                else if(oldstlunit!=null && oldstlunit.LadUnit != null)
                                {
                                    UpdateFromSR3(unit.LadUnit, oldstlunit.LadUnit);
                                }
                            }
                        }
                        break;
                    // FBD networks use the same left-scan as ladders, but on row unit.Y plus the Y
                    // of the unit's first In pin. The line is drawn only when that pin has no
                    // value; a unit without an In pin gets no line.
                    case Enum_ProgramType.Fbd:
                        foreach (FbdUnit unit in net.FbdNet.SR3UpdatedUnits)
                        {
                            if(unit.LadUnit!=null)
                            {
                                var oldfbdunit = net.FbdNet.GetU(unit.X, unit.Y) as FbdUnit;
                            
                            if (unit.LadUnit.Type.E == Enum_ILadUnitType.NOP)
                            {
                                net.FbdNet.Set(unit);
                                    IFbdVal val = null;
                                    for (int i = 0; i < unit.Count; i++)
                                    {
                                        IFbdVal ii = unit[i];
                                        if (ii.Type.E == Enum_IFbdValType.In) { val = ii; break; }
                                    }
                                    if (val != null)
                                    {
                                        if (!val.HasValue)
                                        {
                                            int xend = unit.X - 1, xend2 = unit.X, y = unit.Y + val.Y;
                                            while (xend >= 0)
                                            {
                                                if (net.FbdNet.GetU(xend, y) == null) { xend--; }
                                                else break;
                                            }
                                            if (xend + 1 <= xend2 - 1) net.FbdNet.SetH(y, xend + 1, xend2 - 1);
                                        }
                                    }
                            }
                            else
                                if (oldfbdunit != null && oldfbdunit.LadUnit!=null) { UpdateFromSR3(unit.LadUnit, oldfbdunit.LadUnit); }
                            }
                        }
                        break;
                }
            } }
        }
        /// <summary>
        /// Copies extension parameters from src into dst, and nothing happens when dst has no Ex.
        /// For Fly units, dst first gets a new, parented Ex of whichever parameter type src
        /// carries, then loads and saves. FOLLOW units only load, without saving into dst. All
        /// other types load and then save.
        /// </summary>
        protected void UpdateFromSR3(LadUnit src, LadUnit dst)
        {
            switch (dst.Type.E)
            {
                case Enum_ILadUnitType.Fly:
                    if (src.Ex is FlyParams) { dst.Ex = new FlyParams(); dst.Ex.Parent = dst; }
                    if (src.Ex is FollowParams) { dst.Ex = new FollowParams(); dst.Ex.Parent = dst; }
                    if (src.Ex is FreeParams) { dst.Ex = new FreeParams(); dst.Ex.Parent = dst; }
                    if (src.Ex is MidParams) { dst.Ex = new MidParams(); dst.Ex.Parent = dst; }
                    dst.Ex?.Load(src.Ex);
                    dst.Ex?.Save(dst);
                    break;
                case Enum_ILadUnitType.FOLLOW:
                    dst.Ex?.Load(src.Ex);
                    break;
                default:
                    dst.Ex?.Load(src.Ex);
                    dst.Ex?.Save(dst);
                    break;
            }
        }
        /// <summary>
        /// Renames call targets after ladder lad was renamed from oldname. It covers the first
        /// operand of CALL and Callsp units, plus every Call-operation item of an HSCS unit.
        /// Afterwards every LV is asked to refresh asynchronously.
        /// </summary>
        public void UpdateCalling(ILad lad, string oldname)
        {
            this.ForEachLadUnit(_unit =>
            {
                switch (_unit.Type.E)
                {
                    case Enum_ILadUnitType.CALL:
                        // return leaves only this unit's callback, so the walk continues with the
                        // next unit; any exception while reading or writing the operand is
                        // swallowed.
                        try { if (_unit[0].Text != oldname) return; _unit[0].Text = lad.Name; }
                        catch (Exception) { }
                        break;
                    case Enum_ILadUnitType.Callsp:
                        try { if (_unit[0].Text != oldname) return; _unit[0].Text = lad.Name; }
                        catch (Exception) { }
                        break;
                    case Enum_ILadUnitType.HSCS:
                        var hscs = _unit.Ex as HSCS;
                        if (hscs == null) break;
                        foreach (var item in hscs.Items)
                        {
                            if (item.Operation.E != Enum_HSCSOperation.Call) continue;
                            if (item.Value.Text != oldname) continue;
                            item.Value.Text = lad.Name;
                        }
                        break;
                }
            }, _net => { });
            App.LV.ForEach(_lv => { _lv.UpdateAsync(); });
        }
        /// <summary>
        /// Same rename pass as the ladder overload, restricted to the first operand of CALLST
        /// units.
        /// </summary>
        public void UpdateCalling(ISt st, string oldname)
        {
            this.ForEachLadUnit(_unit =>
            {
                if (_unit.Type.E == Enum_ILadUnitType.CALLST)
                {
                    try { if (_unit[0].Text != oldname) return; _unit[0].Text = st.Name; }
                    catch (Exception) { }
                }
            }, _net => { });
            App.LV.ForEach(_lv => { _lv.UpdateAsync(); });
        }
        public int FbkCount { get { return this.fbks.Count(); } }
        /// <summary>
        /// Returns null for an out-of-range id instead of throwing.
        /// </summary>
        public IFuncBlock GetFbk(int id) { if (id < 0 || id >= this.fbks.Count()) return null; return this.fbks[id]; }
        /// <summary>
        /// Sorts the whole list by CLineStart on every call. The bounds check uses the unsorted
        /// count, which equals the sorted length.
        /// </summary>
        public IFuncBlock GetFbkOrderByCLineStart(int i) { if (i < 0 || i >= this.fbks.Count()) return null; return this.fbks.OrderBy(_fbk => _fbk.CLineStart).ToList()[i]; }
        IEnumerable<IFuncBlock> IProject.Fbks { get { return this.fbks; } }
        public IFuncBlock AddFbk()
        {
            return AddFbk(string.Empty);
        }
        /// <summary>
        /// The name is made unique among existing blocks. The path is just the name when path is
        /// empty. Example: path "A" with name "F" gives "A.F", and "A." also gives "A.F" because no
        /// second dot is added.
        /// </summary>
        public IFuncBlock AddFbk(string path)
        {
            var fb = new FuncBlock(this);
            fb.Name = this.fbks.GetUniqueName(fb.Name, _fbk => _fbk.Name, fb);
            if (string.IsNullOrEmpty(path)) fb.Path = fb.Name;
            else if (path.EndsWith(".")) fb.Path = string.Format("{0}{1}", path, fb.Name);
            else fb.Path = string.Format("{0}.{1}", path, fb.Name);
            AddFbk(fb);
            return fb;
        }
        /// <summary>
        /// The argument is cast to FuncBlock, so other IFuncBlock implementations cannot be added.
        /// </summary>
        public void AddFbk(IFuncBlock _fbk)
        {
            this.fbks.Add((FuncBlock)_fbk);
            InvalidateCompile();
        }
        public void RemoveFbk(IFuncBlock _fbk)
        {
            this.fbks.Remove((FuncBlock)_fbk);
            InvalidateCompile();
        }
        /// <summary>
        /// The library block is created and added to fbks only once. Each call reloads its code
        /// from the simug folder under App.Path, choosing the _en file when the resource culture
        /// name is "en", and replaces libmems with the presaved library ranges.
        /// </summary>
        public void InitializeLibrary()
        {
            if (this.lib == null)
            {
                this.lib = new FuncBlock(this);
                this.lib.IsLib = true;
                this.fbks.Add(this.lib);
            }
            var filepath = string.Format(@"{0}\simug\simuflib.c", App.Path);
            if (Draverio.Common.Properties.Resources.Culture.Name.Equals("en")) filepath = string.Format(@"{0}\simug\simuflib_en.c", App.Path);
            var reader = new StreamReader(filepath);
            this.lib.Name = Draverio.Common.Properties.Resources.FunctionLibrary;
            this.lib.Path = this.lib.Name;
            this.lib.Code = reader.ReadToEnd();
            reader.Close();
            this.libmems.Clear();
            this.libmems.AddRange(this.presavedlibrary.Ranges);
        }
        /// <summary>
        /// Overwrites cfile with the simulation variant of the function-block C code.
        /// </summary>
        public void ToFbkCSimu(string cfile)
        {
            var writer = new StreamWriter(cfile, false);
            var build = new FbkCCodeBuilder(this, writer);
            build.WriteSimu();
            build.Close();
        }
        /// <summary>
        /// Same as ToFbkCSimu but writes the final variant through WriteFinal.
        /// </summary>
        public void ToFbkCFinal(string cfile)
        {
            var writer = new StreamWriter(cfile, false);
            var build = new FbkCCodeBuilder(this, writer);
            build.WriteFinal();
            build.Close();
        }
        public void NoticeModifyFbk(IFuncBlock fbk)
        {
            NoticeModifyFbk(new List<IFuncBlock> { fbk });
        }
        /// <summary>
        /// Collects the names of every function in the given blocks. It clears the generated
        /// function-block files, sets IsFbkModified to false, and marks the project modified. Every
        /// network holding a CALLM unit whose first operand names one of those functions has its
        /// ladder, STL and FBD views marked modified and not accepted. Their ladders then lose
        /// their generated C, object and simulation files.
        /// </summary>
        public void NoticeModifyFbk(IEnumerable<IFuncBlock> fbks)
        {
            var funcnames = new HashSet<string>();
            var lads = new HashSet<ILad>();
            var hitnets = new HashSet<ILadNet>();
            foreach (var fbk in fbks) foreach (var func in fbk)
                {
                    if (!funcnames.Contains(func.Name)) funcnames.Add(func.Name);
                }

            this.InvalidateCompileFace();
            IsModified = true;
            IsFbkModified = false;
            this.FbkCFile = null;
            this.FbkOFile = null;
            this.FbkCSimu = null;
            App.MW.UnderlineMessage = Draverio.Common.Properties.Resources.Message_ModifiedFuncBlock;
            this.ForEachLadUnit(unit =>
            {
                if (unit?.Parent == null) return;
                if (unit.Type.E != Enum_ILadUnitType.CALLM) return;
                if (string.IsNullOrEmpty(unit[0]?.Text)) return;
                if (!funcnames.Contains(unit[0].Text)) return;
                // Each network is collected once, even when it holds several matching CALLM units.
                if (hitnets.Contains(unit.Parent)) return;
                hitnets.Add(unit.Parent);
            }, net => { });
            foreach (LadNet net in hitnets)
            {
                net.IsModified = true;
                net.IsAccepted = false;
                net.StlNet.IsModified = true;
                net.StlNet.IsAccepted = false;
                net.FbdNet.IsModified = true;
                net.FbdNet.IsAccepted = false;
                // The lads set keeps each parent ladder once, so a ladder with several hit
                // networks is cleared and converted only once.
                if (net.Parent != null) if (!lads.Contains(net.Parent)) lads.Add(net.Parent);
            }
            foreach (Lad lad in lads)
            {
                lad.CFile = null;
                lad.OFile = null;
                lad.CSimuFile = null;
                lad.IsModified = true;
                lad.IsAccepted = false;
            }
            // The recompile is queued after every affected net and ladder is marked: each marked
            // ladder is converted again.
            foreach (Lad lad in lads)
                App.MC.Pss.Add(new ProgramSyncTask(Enum_IProgramSyncTask.Convert) { Lad = lad });
        }
        /// <summary>
        /// Lighter than NoticeModifyFbk: it sets IsFbkModified to true and clears the
        /// compile-success and HMI flags. It does not touch networks, generated files or the
        /// conversion queue.
        /// </summary>
        public void NoticeModifyFbkTiny(IFuncBlock fbk)
        {
            IsFbkModified = true;
            IsModified = true;
            IsCompileSuccessed = false;
            IsCompiledFile2Hmi = false;
        }
        /// <summary>
        /// Builds a parentless tree for the given culture and text, then calls IvReset with the
        /// same text before returning it.
        /// </summary>
        public ICodeTree CreateCodeTree(Enum_CodeTreeCultureInfo eculture,string text)
        {
            var cclture = new CodeTreeCultureInfo(eculture);
            var tree = new CodeTree(null, cclture, text, 0);
            tree.IvReset(text);
            return tree;
        }
        public int StCount { get { return this.sts.Count(); } }
        /// <summary>
        /// Returns null for an out-of-range id instead of throwing.
        /// </summary>
        public ISt GetSt(int id) { if (id < 0 || id >= this.sts.Count()) return null; return this.sts[id]; }
        public ISt AddSt()
        {
            return AddSt(string.Empty);
        }
        /// <summary>
        /// Each new ST wraps a fresh Lad created for this project. Naming and path rules match
        /// AddFbk(string), for example path "P" gives "P.&lt;name&gt;".
        /// </summary>
        public ISt AddSt(string path)
        {
            var st = new St(new Lad(this,false));
            st.Name = this.sts.GetUniqueName(st.Name, _st => _st.Name, st);
            if (string.IsNullOrEmpty(path)) st.Path = st.Name;
            else if (path.EndsWith(".")) st.Path = string.Format("{0}{1}", path, st.Name);
            else st.Path = string.Format("{0}.{1}", path, st.Name);
            AddSt(st);
            return st;
        }
        /// <summary>
        /// Adding an ST invalidates the compile, as removal does.
        /// </summary>
        public void AddSt(ISt st)
        {
            this.sts.Add(st as St);
            InvalidateCompile();
        }
        public void RemoveSt(ISt st)
        {
            this.sts.Remove(st as St);
            InvalidateCompile();
        }
        /// <summary>
        /// Exposes the ST list through IProject as an IEnumerable.
        /// </summary>
        IEnumerable<ISt> IProject.Sts { get { return this.sts; } }
    }
}
