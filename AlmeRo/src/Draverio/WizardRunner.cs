/*
 * Runs one configured wizard against the open project, filling element, initial-value, monitor or
 * path lists. Run fetches the wizard data and, by its runtime type, hands it to one of four
 * routines. Each routine takes the project from MC, returns early when a system it needs is
 * missing, then branches on the mode. NewItem modes turn one start address into a run of stores
 * for the open tab. TECAM and EPID modes feed matching ladder units through the shared _LadUnit
 * helpers. The monitor Quick mode builds lists from device use in ladders and SFC steps.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Mains.ValLists.ValPaths;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Wizard;
using Draverio.Common.Properties;
using Draverio.Core.Programs.Values;
using Draverio.Wizard;
using Draverio.Wizard.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio
{
    /// <summary>
    /// ウィザードの実行クラス
    /// </summary>
    public class WizardRunner : IWizardRunner, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and read by Run for its Data. The per-kind routines take all
        /// their settings from that data object, not from this field.
        /// </summary>
        private WizardCore core;
        /// <summary>
        /// ウィザードのコア
        /// </summary>
        public WizardCore Core => core;
        #region インターフェイス用プロパティ
        /// <summary>
        /// Explicit interface member, so a caller holding an IWizardRunner reaches the same object
        /// as Core, typed as IWizardCore.
        /// </summary>
        IWizardCore IWizardRunner.Core => core;
        #endregion
        /// <summary>
        /// Only the monitor Quick mode writes Length and Done on this object. The NewItem modes
        /// update the WizardProgress that the project exposes instead.
        /// </summary>
        private Core.Progresses.WizardProgress progress;
        /// <summary>
        /// ウィザードのプログレス
        /// </summary>
        public Core.Progresses.WizardProgress Progress => progress;
        #region インターフェイス用プロパティ
        /// <summary>
        /// Same object as the Progress property, exposed through the interface type.
        /// </summary>
        IWizardProgress IWizardRunner.Progress => progress;
        #endregion

        /// <summary>
        /// ウィザードの実行に利用する情報を新規作成
        /// </summary>
        /// <param name="_core">ウィザードのコア</param>
        public WizardRunner(Wizard.WizardCore _core)
        {
            // The core passed in is stored as given and is also handed to the progress created on
            // the next line.
            core = _core;
            // The progress keeps a reference to both the core and this runner.
            progress = new Core.Progresses.WizardProgress(core, this);
        }

        /// <summary>
        /// ウィザードの実行に利用する情報を破棄
        /// </summary>
        public void Dispose()
        {
            // Clearing the references leaves Core and Progress null, so Run must not be called
            // after disposal.
            core = null;
            // Neither object has any method called on it here. Only this runner's own references
            // to them are dropped.
            progress = null;
        }
        /// <summary>
        /// ウィザードの実行
        /// </summary>
        public void Run()
        {
            // The wizard data is read on the UI thread. Each type check that follows runs
            // independently, so data matching more than one core type runs more than one wizard.
            IWizardData data = MW.Dispatcher.Invoke(() => core.Data);
            // Each branch casts only after its own type test. A data object that is none of the
            // four core types makes Run return without doing anything.
            if (data is ValElemCore) _Run_ValElem((ValElemCore)data);
            if (data is ValInitCore) _Run_ValInit((ValInitCore)data);
            if (data is ValMoniCore) _Run_ValMoni((ValMoniCore)data);
            if (data is ValPathCore) _Run_ValPath((ValPathCore)data);
        }
        #region 各要素の実行
        /// <summary>
        /// 要素ウィザードの実行
        /// </summary>
        /// <param name="_core">要素ウィザードのコア</param>
        protected void _Run_ValElem(ValElemCore _core)
        {
            // The project is read from MC each time the routine runs. A missing project, VES or VS
            // ends the routine before any list, tab or progress is touched.
            IProject pro = MC.Pro;
            if (pro == null) return;
            IValElemSystem ves = pro.VES;
            if (ves == null) return;
            IValSystem vs = pro.VS;
            if (vs == null) return;
            // Cast only when the project's progress is this wizard's progress type; otherwise
            // prog1 stays null.
            Core.Progresses.WizardProgress prog1 = pro.Progress is Core.Progresses.WizardProgress ? (Core.Progresses.WizardProgress)pro.Progress : null;
            // The null-conditional chain yields null when the core or its mode is missing. Null
            // matches no case, so nothing runs. The other three routines switch the same way.
            switch (_core?.Mode?.E)
            {
                case Enum_ValElemMode.NewTable:
                    // A NewTable run only creates an empty list named by TableName. The list
                    // returned by Create is not kept or filled.
                    MW.DispatcherInvoke((() => { ves.Create(_core.TableName); }));
                    break;
                case Enum_ValElemMode.NewItem:
                    // prog1 is null when the project's progress is not a WizardProgress, and in
                    // that case this line throws. The same holds for every other multi-entry
                    // branch.
                    prog1.Length = _core.MultiCount;
                    IValElemTabItem tab = null;
                    MW.DispatcherInvoke((() => { tab = MW.GetValElemTabItem(); }));
                    // The tab is fetched on the UI thread. If there is none, nothing is gathered
                    // and the progress length stays as set above.
                    if (tab != null) using (ves.Frozener())
                        {
                            // The index-register base is passed on only when IsVz is set.
                            // Otherwise ValBaseType.NULL is used, so every GetStore call below
                            // asks for the plain address.
                            IValBaseType vzb = _core.Vzb;
                            if (!_core.IsVz) vzb = ValBaseType.NULL;
                            List<IValStore> stores = new List<IValStore>();
                            // The first store uses Idx and Arg exactly as given. Every GetStore
                            // call in these NewItem branches passes false as its last argument.
                            IValStore store = vs.GetStore(_core.Bas, _core.Idx, vzb, _core.Vzi, _core.Dat, _core.Acc, _core.Arg, false);
                            // A null first store leaves the using block through this break, so no
                            // list is created and the progress stays at zero.
                            if (store == null) break;
                            stores.Add(store);
                            // Done counts only stores that resolved, so when a later address
                            // fails, Done ends below the MultiCount set as Length. With IsMulti
                            // off, Done ends at 1 whatever MultiCount is.
                            prog1.Done++;
                            if (_core.IsMulti)
                            {
                                // Item 0 is the store above, so the loop starts at 1 and adds at
                                // most MultiCount - 1 more. A MultiCount of 0 or 1 adds none.
                                for (int i = 1; i < _core.MultiCount; i++)
                                {
                                    if (_core.IsWb)
                                    {
                                        // Bit-addressed stepping counts in whole bits across word
                                        // boundaries, 16 bits per word. Example: Idx 2, Arg 14, i
                                        // = 3 gives arg = 2*16+14+3 = 49, so idx = 3 and asg = 1.
                                        int arg = _core.Idx * 16 + _core.Arg + i;
                                        // Integer division gives the word that holds the bit, and
                                        // the mask below gives the bit within that word (0 to 15).
                                        int idx = arg / 16;
                                        int asg = arg & 15;
                                        store = vs.GetStore(_core.Bas, idx, vzb, _core.Vzi, _core.Dat, _core.Acc, asg, false);
                                    }
                                    else
                                    {
                                        // Word stepping moves by MultiSpan per item. Example: Idx
                                        // 100, span 2, i = 3 gives index 106.
                                        int idx = _core.Idx + _core.MultiSpan * i;
                                        store = vs.GetStore(_core.Bas, idx, vzb, _core.Vzi, _core.Dat, _core.Acc, _core.Arg, false);
                                    }
                                    // The first index that cannot be resolved ends the run. Stores
                                    // gathered so far are still handed to the tab.
                                    if (store == null) break;
                                    stores.Add(store);
                                    prog1.Done++;
                                }
                            }
                            MW.DispatcherInvoke((() =>
                            {
                                // Rows are added only when neither the old nor the current list of
                                // the tab is a ValElemList_Base or ValElemList_All. Otherwise the
                                // stores gathered above are dropped.
                                if (!(tab.OldList is ValElemList_Base) && !(tab.OldList is ValElemList_All) &&
                                    !(tab.RealList is ValElemList_Base) && !(tab.RealList is ValElemList_All))
                                {
                                    tab.Create(stores);
                                }
                            }));
                        }
                    break;
                // TECAM and EPID share one branch. They differ only in which unit types the walk
                // keeps and in the fixed list name used for AllOneTable.
                case Enum_ValElemMode.TECAM:
                case Enum_ValElemMode.EPID:
                    List<ILadUnit> ex_units = new List<ILadUnit>();
                    // Units are gathered in the order ForEachLadUnit visits them. The network
                    // callback does nothing.
                    pro.ForEachLadUnit(
                        _unit =>
                        {
                            // Mode is read again inside the callback, so the filter follows
                            // whatever mode is set while the walk runs.
                            switch (_core?.Mode?.E)
                            {
                                case Enum_ValElemMode.TECAM:
                                    // TECAM mode keeps both TECAM and TECAMP units, and EPID mode
                                    // keeps MOV units. Units of every other type are ignored.
                                    if (_unit.Type.E == Enum_ILadUnitType.TECAM || _unit.Type.E == Enum_ILadUnitType.TECAMP)
                                        ex_units.Add(_unit);
                                    break;
                                case Enum_ValElemMode.EPID:
                                    if (_unit.Type.E == Enum_ILadUnitType.MOV)
                                        ex_units.Add(_unit);
                                    break;
                            }
                        },
                        _net => { }
                        );
                    // Shows a message and stops the run when no unit matches, before any labels,
                    // comments or lists are touched.
                    if (ex_units.Count() == 0)
                    {
                        MW.DispatcherInvoke((() => { MW.ShowUnder(Resources.Message_NoRelatedUnit); }));
                        break;
                    }
                    // Labels and comments are written onto the device infos before the lists are
                    // built.
                    if (_core.AutoGenLabel) _LadUnit_AutoGenLabels(ex_units);
                    if (_core.AutoGenComment) _LadUnit_AutoGenComments(ex_units);
                    // The element wizard compares its UnitsProcessMode with the monitor enum
                    // member AllOneTable. A null UnitsProcessMode compares as not equal, so it
                    // falls to the one-list-per-unit else branch.
                    if (_core.UnitsProcessMode?.E == Enum_ValMoniUnitsProcessMode.AllOneTable)
                    {
                        IValElemList list = null;
                        // The fixed list for this mode is named after the enum member, so running
                        // the wizard again reuses the same list.
                        string listname = _core.Mode.E.ToString();
                        // Looks for an existing list by exact name. The first list whose Name
                        // matches is reused, and any later list with the same name is left alone.
                        for (int i = 0; i < ves.Count; i++)
                        {
                            IValElemList l = ves[i];
                            if (l.Name != listname) continue;
                            list = l;
                            break;
                        }
                        if (list == null)
                        {
                            // A list is created only when no name matched, so repeated runs keep
                            // writing into the one list named TECAM or EPID.
                            MW.DispatcherInvoke((() => { list = ves.Create(listname); }));
                        }
                        // Only user lists are cleared and filled. _LadUnit_AddToValElem ignores
                        // any other kind of list, so such a list is left as it is.
                        if (list is ValElemList_User) ((ValElemList_User)list).Items.Clear();
                        // Units go in the order the walk found them. Each unit's devices come out
                        // of _LadUnit_AddToValElem sorted by base and index, so the list is
                        // grouped per unit rather than sorted as a whole.
                        foreach (ILadUnit unit in ex_units)
                        {
                            _LadUnit_AddToValElem(unit, list);
                        }
                    }
                    else
                    {
                        // Otherwise each unit gets a list of its own, named after its unit type
                        // with a running suffix. _LadUnit_CreateValElem does the numbering.
                        _LadUnit_CreateValElem(ex_units);
                    }
                    break;
            }
        }
        /// <summary>
        /// 初期化ウィザードの実行
        /// </summary>
        /// <param name="_core">初期化ウィザードのコア</param>
        protected void _Run_ValInit(ValInitCore _core)
        {
            // Same guards as the element wizard, with VIS also required. VES is still fetched
            // because the NewItem branch freezes it.
            IProject pro = MC.Pro;
            if (pro == null) return;
            IValElemSystem ves = pro.VES;
            if (ves == null) return;
            IValInitSystem vis = pro.VIS;
            if (vis == null) return;
            IValSystem vs = pro.VS;
            if (vs == null) return;
            Core.Progresses.WizardProgress prog1 = pro.Progress is Core.Progresses.WizardProgress ? (Core.Progresses.WizardProgress)pro.Progress : null;
            switch (_core?.Mode?.E)
            {
                case Enum_ValInitMode.NewTable:
                    MW.DispatcherInvoke((() => { vis.Create(_core.TableName); }));
                    break;
                case Enum_ValInitMode.NewItem:
                    // The freeze is taken on VES here too, although the rows go to the
                    // initial-value tab. The using block wraps the whole branch, so a break out of
                    // it still disposes the object Frozener returned.
                    using (ves.Frozener())
                    {
                        // Length is set before the tab is fetched and before any store is
                        // resolved. It therefore shows the requested count even when no store
                        // resolves at all.
                        prog1.Length = _core.MultiCount;
                        IValInitTabItem tab = null;
                        MW.DispatcherInvoke((() => { tab = MW.GetValInitTabItem(); }));
                        IValBaseType vzb = _core.Vzb;
                        if (!_core.IsVz) vzb = ValBaseType.NULL;
                        List<IValStore> stores = new List<IValStore>();
                        IValStore store = vs.GetStore(_core.Bas, _core.Idx, vzb, _core.Vzi, _core.Dat, _core.Acc, _core.Arg, false);
                        if (store == null) break;
                        stores.Add(store);
                        prog1.Done++;
                        if (_core.IsMulti)
                        {
                            for (int i = 1; i < _core.MultiCount; i++)
                            {
                                if (_core.IsWb)
                                {
                                    int arg = _core.Idx * 16 + _core.Arg + i;
                                    int idx = arg / 16;
                                    int asg = arg & 15;
                                    store = vs.GetStore(_core.Bas, idx, vzb, _core.Vzi, _core.Dat, _core.Acc, asg, false);
                                }
                                else
                                {
                                    int idx = _core.Idx + _core.MultiSpan * i;
                                    store = vs.GetStore(_core.Bas, idx, vzb, _core.Vzi, _core.Dat, _core.Acc, _core.Arg, false);
                                }
                                if (store == null) break;
                                stores.Add(store);
                                prog1.Done++;
                            }
                        }
                        // All gathered stores go to the tab in one Create call, in the order they
                        // were resolved.
                        MW.DispatcherInvoke((() => { tab.Create(stores); }));
                    }
                    break;
                // Same unit filter as the element wizard. The lists here differ only in what each
                // row holds.
                case Enum_ValInitMode.TECAM:
                case Enum_ValInitMode.EPID:
                    List<ILadUnit> ex_units = new List<ILadUnit>();
                    pro.ForEachLadUnit(
                        _unit =>
                        {
                            switch (_core?.Mode?.E)
                            {
                                case Enum_ValInitMode.TECAM:
                                    if (_unit.Type.E == Enum_ILadUnitType.TECAM || _unit.Type.E == Enum_ILadUnitType.TECAMP)
                                        ex_units.Add(_unit);
                                    break;
                                case Enum_ValInitMode.EPID:
                                    if (_unit.Type.E == Enum_ILadUnitType.MOV)
                                        ex_units.Add(_unit);
                                    break;
                            }
                        },
                        _net => { }
                        );
                    if (ex_units.Count() == 0)
                    {
                        MW.DispatcherInvoke((() => { MW.ShowUnder(Resources.Message_NoRelatedUnit); }));
                        break;
                    }
                    if (_core.AutoGenLabel) _LadUnit_AutoGenLabels(ex_units);
                    if (_core.AutoGenComment) _LadUnit_AutoGenComments(ex_units);
                    // Compared with the monitor enum again. A null UnitsProcessMode leads to one
                    // list per unit.
                    if (_core.UnitsProcessMode?.E == Enum_ValMoniUnitsProcessMode.AllOneTable)
                    {
                        IValInitList list = null;
                        // Named after the mode, so TECAM and EPID each keep one fixed
                        // initial-value list across runs.
                        string listname = _core.Mode.E.ToString();
                        for (int i = 0; i < vis.Count; i++)
                        {
                            IValInitList l = vis[i];
                            if (l.Name != listname) continue;
                            list = l;
                            break;
                        }
                        if (list == null)
                        {
                            MW.DispatcherInvoke((() => { list = vis.Create(listname); }));
                        }
                        // Reusing the list clears all of its earlier entries before the units are
                        // added again.
                        list.Clear();
                        foreach (ILadUnit unit in ex_units)
                        {
                            // Each unit adds one row per initial value, with that value as the
                            // row's set value. Read-only values are not included here.
                            _LadUnit_AddToValInit(unit, list);
                        }
                    }
                    else
                    {
                        // Per-unit lists are named and reused as in the element wizard, but filled
                        // with initial values.
                        _LadUnit_CreateValInit(ex_units);
                    }
                    break;
            }
        }
        /// <summary>
        /// モニタウィザードの実行
        /// </summary>
        /// <param name="_core">モニタウィザードのコア</param>
        protected void _Run_ValMoni(ValMoniCore _core)
        {
            // These sets are filled only in the ForLadSfc mode. sfc_devs holds each step number
            // once.
            List<ISfc> lad_sfcs = new List<ISfc>();
            HashSet<int> sfc_devs = new HashSet<int>();
            IProject pro = MC.Pro;
            if (pro == null) return;
            IValElemSystem ves = pro.VES;
            if (ves == null) return;
            IValMoniSystem vms = pro.VMS;
            if (vms == null) return;
            IValSystem vs = pro.VS;
            if (vs == null) return;
            // Looked up as in the other routines, but in this routine only the NewItem branch uses
            // prog1. Quick mode reports through the runner's own progress field.
            Core.Progresses.WizardProgress prog1 = pro.Progress is Core.Progresses.WizardProgress ? (Core.Progresses.WizardProgress)pro.Progress : null;
            switch (_core?.Mode?.E)
            {
                case Enum_ValMoniMode.NewTable:
                    // Same as the other NewTable branches, but the empty list is created in VMS.
                    MW.DispatcherInvoke((() => { vms.Create(_core.TableName); }));
                    break;
                case Enum_ValMoniMode.NewItem:
                    using (ves.Frozener())
                    {
                        // Length is set to MultiCount up front. Done then counts only the stores
                        // that resolve.
                        prog1.Length = _core.MultiCount;
                        IValMoniTabItem tab = null;
                        MW.DispatcherInvoke((() => { tab = MW.GetValMoniTabItem(); }));
                        IValBaseType vzb = _core.Vzb;
                        if (!_core.IsVz) vzb = ValBaseType.NULL;
                        List<IValStore> stores = new List<IValStore>();
                        IValStore store = vs.GetStore(_core.Bas, _core.Idx, vzb, _core.Vzi, _core.Dat, _core.Acc, _core.Arg, false);
                        if (store == null) break;
                        stores.Add(store);
                        prog1.Done++;
                        if (_core.IsMulti)
                        {
                            for (int i = 1; i < _core.MultiCount; i++)
                            {
                                if (_core.IsWb)
                                {
                                    int arg = _core.Idx * 16 + _core.Arg + i;
                                    int idx = arg / 16;
                                    int asg = arg & 15;
                                    store = vs.GetStore(_core.Bas, idx, vzb, _core.Vzi, _core.Dat, _core.Acc, asg, false);
                                }
                                else
                                {
                                    int idx = _core.Idx + _core.MultiSpan * i;
                                    store = vs.GetStore(_core.Bas, idx, vzb, _core.Vzi, _core.Dat, _core.Acc, _core.Arg, false);
                                }
                                if (store == null) break;
                                stores.Add(store);
                                prog1.Done++;
                            }
                        }
                        // Monitor rows are inserted at the tab's selection. The element,
                        // initial-value and path tabs receive them through Create instead.
                        MW.DispatcherInvoke((() => { tab.InsertAtSelection(stores); }));
                    }
                    break;
                // Quick mode runs in stages. It gathers SFCs, collects their step numbers,
                // optionally removes lists, maps clock and transfer register blocks to their
                // owners, builds device lists, and finally lists the claimed registers.
                case Enum_ValMoniMode.Quick:
                    {
                        // tablelist is set only by the Current and single-table branches. The last
                        // section uses it only when IsOneTable is also set; in every other case
                        // the claimed registers go into per-owner lists.
                        IValMoniList tablelist = null;
                        #region 対象シーケンスの取得
                        // OnlyCurrent takes the SFC of the current ladder only. Every other
                        // setting takes the SFC of every ladder in the project.
                        if (_core.Lad?.E == Enum_ValMoniLad.Current)
                        {
                            // A null CurrentLad, or a ladder without an SFC, leaves lad_sfcs
                            // empty. No step bits are added later in that case.
                            ILad lad = _core.CurrentLad;
                            if (lad?.Sfc != null) lad_sfcs.Add(lad.Sfc);
                        }
                        else
                        {
                            // Ladders without an SFC are skipped, and the SFCs found are kept in
                            // project ladder order.
                            foreach (ILad lad in pro.Lads)
                            {
                                if (lad.Sfc != null) lad_sfcs.Add(lad.Sfc);
                            }
                        }
                        #endregion
                        #region シーケンスで使用している機器番号を列挙
                        foreach (ISfc sfc in lad_sfcs)
                        {
                            foreach (ISfcUnit unit in sfc.Steps)
                            {
                                // Arg0 of each step is taken as the step number. Later it is
                                // turned into an "S" followed by that number as a bit device.
                                if (!sfc_devs.Contains(unit.Arg0)) sfc_devs.Add(unit.Arg0);
                            }
                        }
                        #endregion
                        #region 全て削除の動作
                        // Removes every monitor list except the first. The first list is kept so
                        // the system always holds at least one list.
                        if (_core.RemoveAll)
                        {
                            MW.DispatcherInvoke((() =>
                            {
                                // The lists are copied to an array first, so the collection is not
                                // changed while it is being looped over.
                                IValMoniList[] lists = new QListFace<IValMoniList>(vms).ToArray();
                                foreach (var l in lists)
                                {
                                    // Comparing against lists[0] skips the first entry. An empty
                                    // system gives an empty array, so the loop body never runs and
                                    // lists[0] is never read.
                                    if (l == lists[0]) continue;
                                    vms.Remove(l);
                                }
                            }));
                        }
                        #endregion
                        #region 辞書を作成・ペリフェラル使用機器のリストを作成
                        // prf maps a plain device to the unit that owns the block starting at that
                        // device. vzb and vzw do the same for VZ and VW indexed devices, keyed by
                        // device and index register number. The *_devs sets hold the expanded
                        // blocks that are then kept out of the general lists.
                        Dictionary<IValInfo, ILadUnit> prf = new Dictionary<IValInfo, ILadUnit>();
                        Dictionary<KeyValuePair<IValInfo, int>, ILadUnit> vzb = new Dictionary<KeyValuePair<IValInfo, int>, ILadUnit>();
                        Dictionary<KeyValuePair<IValInfo, int>, ILadUnit> vzw = new Dictionary<KeyValuePair<IValInfo, int>, ILadUnit>();
                        HashSet<IValInfo> prf_devs = new HashSet<IValInfo>();
                        HashSet<KeyValuePair<IValInfo, int>> vzb_devs = new HashSet<KeyValuePair<IValInfo, int>>();
                        HashSet<KeyValuePair<IValInfo, int>> vzw_devs = new HashSet<KeyValuePair<IValInfo, int>>();
                        // Read once before the scan. It decides whether every claimed register is
                        // monitored as BCD or as Word in the last section.
                        bool isRtcbcd = pro.Para.Other.IsRTCBCD;
                        // Every device info in VS is visited. For each use of the device as an
                        // operand, the unit owning that operand decides whether the device starts
                        // a register block.
                        foreach (IValInfo info in vs.GetInfos())
                        {
                            // Receives the current owner from TryGetValue below. It is read only
                            // when a key already has an owner.
                            ILadUnit unit = null;
                            foreach (ILadVal val in info.LadVals)
                            {
                                // Only operands of block-transfer and clock units are gathered
                                // here. Operands of any other unit type are skipped.
                                switch (val?.Parent?.Type?.E)
                                {
                                    // Transfer-type units have the highest priority of the three
                                    // groups. They replace an owner from either other group, but
                                    // never another transfer-type unit, so the first of these
                                    // found keeps the key.
                                    case Enum_ILadUnitType.XCH:
                                    case Enum_ILadUnitType.PLSR_:
                                    case Enum_ILadUnitType.MOVD:
                                    case Enum_ILadUnitType.BMOV:
                                    case Enum_ILadUnitType.CML:
                                    case Enum_ILadUnitType.FMOV:
                                        {
                                            // Skips the operands that do not name the clock block:
                                            // every DMOV operand except the first, every BMOV
                                            // operand except the second, the second CML operand,
                                            // and the third FMOV operand.
                                            if ((val.Parent.Type.E == Enum_ILadUnitType.MOVD && val != val.Parent[0]) ||
                                                (val.Parent.Type.E == Enum_ILadUnitType.BMOV && val != val.Parent[1]) ||
                                                (val.Parent.Type.E == Enum_ILadUnitType.CML && val == val.Parent[1]) ||
                                                (val.Parent.Type.E == Enum_ILadUnitType.FMOV && val == val.Parent[2]))
                                            { continue; }
                                            // A null store or a null Vzb gives null and matches no
                                            // case, and so does a Vzb of NULL. Those operands fall
                                            // through to the plain-device map prf below.
                                            switch (val.Store?.Vzb?.E)
                                            {
                                                case Enum_IValBaseType.Z:
                                                    // Indexed operands are keyed by device info plus
                                                    // index register number. D100 under register 1 and
                                                    // D100 under register 2 therefore get separate
                                                    // owners.
                                                    KeyValuePair<IValInfo, int> key1 = new KeyValuePair<IValInfo, int>(info, val.Store.Vzi);
                                                    if (!vzb.TryGetValue(key1, out unit))
                                                    {
                                                        // The first operand found for a key names its owner.
                                                        // A later operand can only take over by the priority
                                                        // rules in the else branch.
                                                        vzb.Add(key1, val.Parent);
                                                    }
                                                    else
                                                    {
                                                        // Once a key has an owner, an SFR, DSFR, RTC or RTCW
                                                        // owner is replaced by the later transfer unit. The
                                                        // owner's type decides how many registers are
                                                        // claimed further down.
                                                        switch (unit.Type.E)
                                                        {
                                                            case Enum_ILadUnitType.BSFR:
                                                            case Enum_ILadUnitType.DSFR:
                                                            case Enum_ILadUnitType.TRD:
                                                            case Enum_ILadUnitType.TWR:
                                                                vzb[key1] = val.Parent;
                                                                break;
                                                        }
                                                    }
                                                    // continue moves on to the next operand, so an
                                                    // indexed use never reaches the plain-device map
                                                    // prf.
                                                    continue;
                                                case Enum_IValBaseType.V:
                                                    KeyValuePair<IValInfo, int> key2 = new KeyValuePair<IValInfo, int>(info, val.Store.Vzi);
                                                    if (!vzw.TryGetValue(key2, out unit))
                                                    {
                                                        vzw.Add(key2, val.Parent);
                                                    }
                                                    else
                                                    {
                                                        switch (unit.Type.E)
                                                        {
                                                            case Enum_ILadUnitType.BSFR:
                                                            case Enum_ILadUnitType.DSFR:
                                                            case Enum_ILadUnitType.TRD:
                                                            case Enum_ILadUnitType.TWR:
                                                                vzw[key2] = val.Parent;
                                                                break;
                                                        }
                                                    }
                                                    continue;
                                            }
                                            // Plain operands are keyed by the device info alone,
                                            // whatever index register number the store carries.
                                            if (!prf.TryGetValue(info, out unit))
                                            {
                                                prf.Add(info, val.Parent);
                                            }
                                            else
                                            {
                                                // Example of the priority: D100 is first taken by a
                                                // TRD operand and later used as the second operand
                                                // of a BMOV. The owner becomes BMOV, and the claim
                                                // grows from D103–D105 to D100–D107.
                                                switch (unit.Type.E)
                                                {
                                                    case Enum_ILadUnitType.BSFR:
                                                    case Enum_ILadUnitType.DSFR:
                                                    case Enum_ILadUnitType.TRD:
                                                    case Enum_ILadUnitType.TWR:
                                                        prf[info] = val.Parent;
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    // Middle priority. Whichever of BSFR or DSFR is found first
                                    // keeps a key against the other, and neither displaces a
                                    // transfer-type owner.
                                    case Enum_ILadUnitType.BSFR:
                                    case Enum_ILadUnitType.DSFR:
                                        {
                                            // SFR skips its second operand and DSFR its third. An
                                            // SFR unit replaces an earlier owner only when that
                                            // owner is RTC or RTCW.
                                            if ((val.Parent.Type.E == Enum_ILadUnitType.BSFR && val == val.Parent[1]) ||
                                                (val.Parent.Type.E == Enum_ILadUnitType.DSFR && val == val.Parent[2]))
                                            { continue; }
                                            switch (val.Store?.Vzb?.E)
                                            {
                                                case Enum_IValBaseType.Z:
                                                    KeyValuePair<IValInfo, int> key1 = new KeyValuePair<IValInfo, int>(info, val.Store.Vzi);
                                                    if (!vzb.TryGetValue(key1, out unit))
                                                    {
                                                        vzb.Add(key1, val.Parent);
                                                    }
                                                    else
                                                    {
                                                        switch (unit.Type.E)
                                                        {
                                                            case Enum_ILadUnitType.TRD:
                                                            case Enum_ILadUnitType.TWR:
                                                                vzb[key1] = val.Parent;
                                                                break;
                                                        }
                                                    }
                                                    continue;
                                                case Enum_IValBaseType.V:
                                                    KeyValuePair<IValInfo, int> key2 = new KeyValuePair<IValInfo, int>(info, val.Store.Vzi);
                                                    if (!vzw.TryGetValue(key2, out unit))
                                                    {
                                                        vzw.Add(key2, val.Parent);
                                                    }
                                                    else
                                                    {
                                                        switch (unit.Type.E)
                                                        {
                                                            case Enum_ILadUnitType.TRD:
                                                            case Enum_ILadUnitType.TWR:
                                                                vzw[key2] = val.Parent;
                                                                break;
                                                        }
                                                    }
                                                    continue;
                                            }
                                            if (!prf.TryGetValue(info, out unit))
                                            {
                                                prf.Add(info, val.Parent);
                                            }
                                            else
                                            {
                                                switch (unit.Type.E)
                                                {
                                                    case Enum_ILadUnitType.TRD:
                                                    case Enum_ILadUnitType.TWR:
                                                        prf[info] = val.Parent;
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case Enum_ILadUnitType.TRD:
                                    case Enum_ILadUnitType.TWR:
                                        {
                                            // RTC skips its second operand and RTCW its third. RTC
                                            // and RTCW never replace an owner that is already
                                            // there; the first unit found keeps the key.
                                            if (val.Parent.Type.E != Enum_ILadUnitType.TRD || val != val.Parent[1])
                                            {
                                                if (val.Parent.Type.E != Enum_ILadUnitType.TWR || val != val.Parent[2])
                                                {
                                                    switch (val.Store?.Vzb?.E)
                                                    {
                                                        case Enum_IValBaseType.Z:
                                                            KeyValuePair<IValInfo, int> key1 = new KeyValuePair<IValInfo, int>(info, val.Store.Vzi);
                                                            if (!vzb.TryGetValue(key1, out unit))
                                                            {
                                                                vzb.Add(key1, val.Parent);
                                                            }
                                                            continue;
                                                        case Enum_IValBaseType.V:
                                                            KeyValuePair<IValInfo, int> key2 = new KeyValuePair<IValInfo, int>(info, val.Store.Vzi);
                                                            if (!vzw.TryGetValue(key2, out unit))
                                                            {
                                                                vzw.Add(key2, val.Parent);
                                                            }
                                                            continue;
                                                    }
                                                    if (!prf.TryGetValue(info, out unit))
                                                    {
                                                        prf.Add(info, val.Parent);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        // Second pass. Each owner entry is widened into the registers its block
                        // covers. The key device is the block start, and the offsets depend only
                        // on the owner's type.
                        foreach (var add in prf)
                        {
                            switch (add.Value.Type.E)
                            {
                                case Enum_ILadUnitType.XCH:
                                case Enum_ILadUnitType.PLSR_:
                                case Enum_ILadUnitType.MOVD:
                                case Enum_ILadUnitType.BMOV:
                                case Enum_ILadUnitType.CML:
                                case Enum_ILadUnitType.FMOV:
                                    // Transfer units claim eight registers from the key device,
                                    // offsets 0 to 7. SFR and DSFR claim offsets 3 to 7, and RTC
                                    // and RTCW claim offsets 3 to 5. Example: key D100 owned by
                                    // SFR claims D103 to D107.
                                    for (int i = 0; i < 8; i++)
                                    {
                                        // Transfer-type owners claim the key device itself as
                                        // well. D100 owned by FMOV puts D100 to D107 into
                                        // prf_devs.
                                        IValInfo info = vs.GetInfo(add.Key.Bas, add.Key.Idx + i);
                                        if (!prf_devs.Contains(info)) prf_devs.Add(info);
                                    }
                                    break;
                                case Enum_ILadUnitType.BSFR:
                                case Enum_ILadUnitType.DSFR:
                                    for (int i = 3; i < 8; i++)
                                    {
                                        IValInfo info = vs.GetInfo(add.Key.Bas, add.Key.Idx + i);
                                        if (!prf_devs.Contains(info)) prf_devs.Add(info);
                                    }
                                    break;
                                case Enum_ILadUnitType.TRD:
                                case Enum_ILadUnitType.TWR:
                                    for (int i = 3; i < 6; i++)
                                    {
                                        // Example: key D100 owned by TRD adds D103, D104 and D105.
                                        // D100 to D102 stay out of prf_devs, so they can still be
                                        // listed as plain devices.
                                        IValInfo info = vs.GetInfo(add.Key.Bas, add.Key.Idx + i);
                                        if (!prf_devs.Contains(info)) prf_devs.Add(info);
                                    }
                                    break;
                            }
                        }
                        // Same offsets as for plain owners, but the result goes into vzb_devs.
                        // Only the Z-indexed checks below consult that set.
                        foreach (var add in vzb)
                        {
                            switch (add.Value.Type.E)
                            {
                                case Enum_ILadUnitType.XCH:
                                case Enum_ILadUnitType.PLSR_:
                                case Enum_ILadUnitType.MOVD:
                                case Enum_ILadUnitType.BMOV:
                                case Enum_ILadUnitType.CML:
                                case Enum_ILadUnitType.FMOV:
                                    for (int i = 0; i < 8; i++)
                                    {
                                        // The index register number from the original key is kept,
                                        // so each expanded register is excluded only under that
                                        // same index register.
                                        KeyValuePair<IValInfo, int> key = new KeyValuePair<IValInfo, int>(vs.GetInfo(add.Key.Key.Bas, add.Key.Key.Idx + i), add.Key.Value);
                                        if (!vzb_devs.Contains(key)) vzb_devs.Add(key);
                                    }
                                    break;
                                case Enum_ILadUnitType.BSFR:
                                case Enum_ILadUnitType.DSFR:
                                    for (int i = 3; i < 8; i++)
                                    {
                                        KeyValuePair<IValInfo, int> key = new KeyValuePair<IValInfo, int>(vs.GetInfo(add.Key.Key.Bas, add.Key.Key.Idx + i), add.Key.Value);
                                        if (!vzb_devs.Contains(key)) vzb_devs.Add(key);
                                    }
                                    break;
                                case Enum_ILadUnitType.TRD:
                                case Enum_ILadUnitType.TWR:
                                    for (int i = 3; i < 6; i++)
                                    {
                                        KeyValuePair<IValInfo, int> key = new KeyValuePair<IValInfo, int>(vs.GetInfo(add.Key.Key.Bas, add.Key.Key.Idx + i), add.Key.Value);
                                        if (!vzb_devs.Contains(key)) vzb_devs.Add(key);
                                    }
                                    break;
                            }
                        }
                        // Same again for V-indexed owners, filling vzw_devs for the V-indexed
                        // checks.
                        foreach (var add in vzw)
                        {
                            switch (add.Value.Type.E)
                            {
                                case Enum_ILadUnitType.XCH:
                                case Enum_ILadUnitType.PLSR_:
                                case Enum_ILadUnitType.MOVD:
                                case Enum_ILadUnitType.BMOV:
                                case Enum_ILadUnitType.CML:
                                case Enum_ILadUnitType.FMOV:
                                    for (int i = 0; i < 8; i++)
                                    {
                                        KeyValuePair<IValInfo, int> key = new KeyValuePair<IValInfo, int>(vs.GetInfo(add.Key.Key.Bas, add.Key.Key.Idx + i), add.Key.Value);
                                        if (!vzw_devs.Contains(key)) vzw_devs.Add(key);
                                    }
                                    break;
                                case Enum_ILadUnitType.BSFR:
                                case Enum_ILadUnitType.DSFR:
                                    for (int i = 3; i < 8; i++)
                                    {
                                        KeyValuePair<IValInfo, int> key = new KeyValuePair<IValInfo, int>(vs.GetInfo(add.Key.Key.Bas, add.Key.Key.Idx + i), add.Key.Value);
                                        if (!vzw_devs.Contains(key)) vzw_devs.Add(key);
                                    }
                                    break;
                                case Enum_ILadUnitType.TRD:
                                case Enum_ILadUnitType.TWR:
                                    for (int i = 3; i < 6; i++)
                                    {
                                        KeyValuePair<IValInfo, int> key = new KeyValuePair<IValInfo, int>(vs.GetInfo(add.Key.Key.Bas, add.Key.Key.Idx + i), add.Key.Value);
                                        if (!vzw_devs.Contains(key)) vzw_devs.Add(key);
                                    }
                                    break;
                            }
                        }
                        #endregion
                        #region ラダーとシーケンスを個別に実行
                        // Current mode makes one list for the current ladder. Otherwise IsOneTable
                        // chooses between a single table for all ladders and one list per ladder.
                        if (_core.Lad?.E == Enum_ValMoniLad.Current)
                        {
                            ILad curlad = _core.CurrentLad;
                            // Without a current ladder no list is made and tablelist stays null,
                            // so the last section falls back to per-owner lists.
                            if (curlad != null)
                            {
                            #region 一つ目のリストを取得
                            int n0 = 0;
                            // By default every network of the current ladder is covered. The
                            // appointed range replaces this only in OnlyAppointment mode.
                            int n1 = curlad.Count - 1;
                            // These sets are local to this one list, so the duplicate checks apply
                            // only within it.
                            HashSet<IValInfo> base_added = new HashSet<IValInfo>();
                            HashSet<KeyValuePair<IValInfo, int>> vzb_added = new HashSet<KeyValuePair<IValInfo, int>>();
                            HashSet<KeyValuePair<IValInfo, int>> vzw_added = new HashSet<KeyValuePair<IValInfo, int>>();
                            IValMoniList list = null;
                            // N0 and N1 are taken as given. Example: N0 5 and N1 2 give a Length
                            // of -2, and the loop below runs no networks.
                            if (_core.Net?.E == Enum_ValMoniNet.Range)
                            {
                                n0 = _core.N0;
                                n1 = _core.N1;
                            }
                            // The network range covers both ends, so N0 = 2 and N1 = 5 gives a
                            // progress length of 4.
                            progress.Length = (n1 - n0) + 1;
                            // The list is named after the ladder and is created before any rows
                            // are added to it.
                            MW.DispatcherInvoke((() => { list = vms.Create(curlad.Name); }));
                            // Notifications are turned off while rows are added in bulk and turned
                            // back on at the end.
                            list.IsListObserved = false;
                            tablelist = list;
                            for (int i = n0; i <= n1; i++)
                            {
                                ILadNet ln = curlad[i];
                                if (ln == null) continue;
                                // Every unit from the network's GetAll is scanned operand by
                                // operand in index order, so rows follow ladder order.
                                foreach (ILadUnit unit in ln.GetAll())
                                {
                                    for (int j = 0; j < unit.Count; j++)
                                    {
                                        ILadVal val = unit[j];
                                        // Operands with no device info, and constants, are never
                                        // listed.
                                        if (val?.Store?.Parent == null ||
                                            val.Store.IsConst)
                                        { continue; }
                                        switch (val.Store?.Vzb?.E)
                                        {
                                            case Enum_IValBaseType.Z:
                                                KeyValuePair<IValInfo, int> key1 = new KeyValuePair<IValInfo, int>(val.Store.Parent, val.Store.Vzi);
                                                // Each device is listed once per index register
                                                // number. Registers claimed by clock or transfer
                                                // blocks are left out here and added in their own
                                                // section below.
                                                if (vzb_added.Contains(key1) || vzb_devs.Contains(key1)) continue;
                                                list.Create(val.Store);
                                                vzb_added.Add(key1);
                                                continue;
                                            case Enum_IValBaseType.V:
                                                KeyValuePair<IValInfo, int> key2 = new KeyValuePair<IValInfo, int>(val.Store.Parent, val.Store.Vzi);
                                                if (vzw_added.Contains(key2) || vzw_devs.Contains(key2)) continue;
                                                list.Create(val.Store);
                                                vzw_added.Add(key2);
                                                continue;
                                        }
                                        // A plain device is listed once no matter how many
                                        // operands use it.
                                        if (!base_added.Contains(val.Store.Parent) && !prf_devs.Contains(val.Store.Parent))
                                        {
                                            list.Create(val.Store);
                                            base_added.Add(val.Store.Parent);
                                        }
                                    }
                                }
                                // A null network is skipped before this line, so Done can end
                                // below Length.
                                progress.Done++;
                            }
                            // SFC step bits are appended after the ladder devices. The steps found
                            // are not checked against this list, so a step already there from the
                            // ladder can appear twice.
                            foreach (int d in sfc_devs.ToArray())
                            {
                                IValStore store2 = vs.GetStore($"S{d}", ValDataType.Bool);
                                if (store2 != null) list.Create(store2);
                            }
                            list.IsListObserved = true;
                            #endregion
                            }
                        }
                        else if (_core.IsOneTable)
                        {
                            #region 一つ目のリストを取得
                            // The single table walks the device infos instead of the networks. Its
                            // rows follow the order of GetInfos, not ladder order.
                            HashSet<IValInfo> base_added = new HashSet<IValInfo>();
                            HashSet<KeyValuePair<IValInfo, int>> vzb_added = new HashSet<KeyValuePair<IValInfo, int>>();
                            HashSet<KeyValuePair<IValInfo, int>> vzw_added = new HashSet<KeyValuePair<IValInfo, int>>();
                            IValMoniList list = null;
                            MW.DispatcherInvoke((() => { list = vms.Create(_core.TableName); }));
                            list.IsListObserved = false;
                            // Length is the number of infos. Done is increased before the X/Y
                            // skip, so skipped devices still count toward it.
                            progress.Length = vs.GetInfos().Count();
                            tablelist = list;
                            foreach (IValInfo info in vs.GetInfos())
                            {
                                progress.Done++;
                                // Input and output devices are never put into the monitor list.
                                if (info.Bas.E == Enum_IValBaseType.X || info.Bas.E == Enum_IValBaseType.Y) continue;
                                foreach (ILadVal val1 in info.LadVals)
                                {
                                    if (val1.Store == null) continue;
                                    // Operands whose unit, network or ladder cannot be reached are
                                    // skipped. In the per-ladder branch, the third parent is used
                                    // as the ladder.
                                    if (val1?.Parent?.Parent?.Parent == null) continue;
                                    switch (val1.Store.Vzb?.E)
                                    {
                                        case Enum_IValBaseType.Z:
                                            KeyValuePair<IValInfo, int> key1 = new KeyValuePair<IValInfo, int>(info, val1.Store.Vzi);
                                            if (vzb_added.Contains(key1) || vzb_devs.Contains(key1)) continue;
                                            list.Create(val1.Store);
                                            vzb_added.Add(key1);
                                            continue;
                                        case Enum_IValBaseType.V:
                                            KeyValuePair<IValInfo, int> key2 = new KeyValuePair<IValInfo, int>(info, val1.Store.Vzi);
                                            if (vzw_added.Contains(key2) || vzw_devs.Contains(key2)) continue;
                                            list.Create(val1.Store);
                                            vzw_added.Add(key2);
                                            continue;
                                    }
                                    if (!base_added.Contains(info) && !prf_devs.Contains(info))
                                    {
                                        list.Create(val1.Store);
                                        base_added.Add(info);
                                    }
                                }
                            }
                            foreach (int d in sfc_devs.ToArray())
                            {
                                IValStore store = vs.GetStore($"S{d}", ValDataType.Bool);
                                if (store != null) list.Create(store);
                            }
                            list.IsListObserved = true;
                            #endregion
                        }
                        else
                        {
                            #region リストを取得
                            // One list per ladder. base_lads and the Z and V ladder sets record
                            // which ladders already show the device being scanned.
                            HashSet<ILad> base_lads = new HashSet<ILad>();
                            HashSet<KeyValuePair<ILad, int>> vzb_lads = new HashSet<KeyValuePair<ILad, int>>();
                            HashSet<KeyValuePair<ILad, int>> vzw_lads = new HashSet<KeyValuePair<ILad, int>>();
                            Dictionary<ILad, IValMoniList> lad_list = new Dictionary<ILad, IValMoniList>();
                            progress.Length = vs.GetInfos().Count();
                            foreach (IValInfo info in vs.GetInfos())
                            {
                                progress.Done++;
                                // The ladder sets are cleared for each device, so one device can
                                // appear in many ladder lists but only once in each, per index
                                // register.
                                base_lads.Clear();
                                vzb_lads.Clear();
                                vzw_lads.Clear();
                                if (info.Bas.E == Enum_IValBaseType.X || info.Bas.E == Enum_IValBaseType.Y) continue;
                                foreach (ILadVal val1 in info.LadVals)
                                {
                                    if (val1.Store == null) continue;
                                    if (val1?.Parent?.Parent?.Parent == null) continue;
                                    IValMoniList list = null;
                                    // The operand's third parent is taken as its ladder. Lists in
                                    // lad_list are keyed by that object, and named by its Name.
                                    ILad lad = val1.Parent.Parent.Parent;
                                    switch (val1.Store.Vzb?.E)
                                    {
                                        case Enum_IValBaseType.Z:
                                            KeyValuePair<ILad, int> key1 = new KeyValuePair<ILad, int>(lad, val1.Store.Vzi);
                                            KeyValuePair<IValInfo, int> key2 = new KeyValuePair<IValInfo, int>(info, val1.Store.Vzi);
                                            // key1 checks whether this ladder already shows the
                                            // device under the same index register. key2 checks
                                            // whether the register belongs to a claimed block.
                                            if (vzb_lads.Contains(key1) || vzb_devs.Contains(key2)) continue;
                                            // A list for a ladder is created the first time that
                                            // ladder has a device to show, so ladders with none
                                            // get no list.
                                            if (!lad_list.TryGetValue(lad, out list))
                                            {
                                                MW.DispatcherInvoke((() => { list = vms.Create(lad.Name); }));
                                                list.IsListObserved = false;
                                                lad_list.Add(lad, list);
                                            }
                                            list.Create(val1.Store);
                                            vzb_lads.Add(key1);
                                            continue;
                                        case Enum_IValBaseType.V:
                                            KeyValuePair<ILad, int> key3 = new KeyValuePair<ILad, int>(lad, val1.Store.Vzi);
                                            KeyValuePair<IValInfo, int> key4 = new KeyValuePair<IValInfo, int>(info, val1.Store.Vzi);
                                            if (vzw_lads.Contains(key3) || vzw_devs.Contains(key4)) continue;
                                            if (!lad_list.TryGetValue(lad, out list))
                                            {
                                                MW.DispatcherInvoke((() => { list = vms.Create(lad.Name); }));
                                                list.IsListObserved = false;
                                                lad_list.Add(lad, list);
                                            }
                                            list.Create(val1.Store);
                                            vzw_lads.Add(key3);
                                            continue;
                                    }
                                    // Plain uses are listed once per ladder for each device.
                                    // Registers in a claimed block are left out.
                                    if (!base_lads.Contains(lad) && !prf_devs.Contains(info))
                                    {
                                        if (!lad_list.TryGetValue(lad, out list))
                                        {
                                            MW.DispatcherInvoke((() => { list = vms.Create(lad.Name); }));
                                            list.IsListObserved = false;
                                            lad_list.Add(lad, list);
                                        }
                                        list.Create(val1.Store);
                                        base_lads.Add(lad);
                                    }
                                }
                            }
                            // Notifications are turned back on only after every ladder list is
                            // complete.
                            foreach (IValMoniList l in lad_list.Values.ToArray())
                                l.IsListObserved = true;
                            // SFC step bits go into their own list named "SFC", and only when some
                            // step exists.
                            if (sfc_devs.Count() > 0)
                            {
                                IValMoniList list = null;
                                // The Current and single-table branches append step bits to their
                                // one list. This branch keeps them in a separate list instead.
                                MW.DispatcherInvoke((() => { list = vms.Create("SFC"); }));
                                list.IsListObserved = false;
                                foreach (int d in sfc_devs.ToArray())
                                {
                                    IValStore store = vs.GetStore($"S{d}", ValDataType.Bool);
                                    if (store != null) list.Create(store);
                                }
                                list.IsListObserved = true;
                            }
                        #endregion
                    }
                        #endregion
                        #region ペリフェラル使用機器
                        // In the single-table mode the claimed registers are appended to the
                        // combined table. In all other modes each owner gets its own list.
                        if (_core.IsOneTable && tablelist != null)
                        {
                            // Each claimed register is added once, since the set holds no
                            // duplicates. The row order follows HashSet enumeration, not address
                            // order.
                            foreach (IValInfo info in prf_devs)
                            {
                                // If any use of the device has a VZ or VW index, its display name
                                // is used as the address, so the indexed form is what gets
                                // monitored.
                                ILadVal val = info.LadVals.FirstOrDefault(_val =>
                                    _val.Store != null &&
                                    _val.Store.Vzb != null &&
                                    _val.Store.Vzb.E != Enum_IValBaseType.NULL
                                );
                                // Each row is looked up by its address text. The data type comes
                                // from isRtcbcd, which was read from the project parameters before
                                // the scan.
                                IValStore store = vs.GetStore(val?.Store?.ShowName
                                    ?? info.Address,
                                    isRtcbcd ? ValDataType.BCD : ValDataType.Word);
                                // Rows go into the table chosen earlier. Its notifications were
                                // already turned back on when its own rows were finished.
                                tablelist.Create(store);
                            }
                        }
                        else
                        {
                            IValMoniList list = null;
                            // One list per owner key in prf. The block is read from the key device
                            // upward, so each list holds 8, 5 or 3 registers depending on the
                            // owner type.
                            foreach (KeyValuePair<IValInfo, ILadUnit> kvp in prf)
                            {
                                // Finds the first use of the owner device that has an index
                                // register. When one exists, its base and number are appended to
                                // every address in the block.
                                ILadVal val = kvp.Key.LadVals.FirstOrDefault(_val =>
                                    _val.Store != null &&
                                    _val.Store.Vzb != null &&
                                    _val.Store.Vzb.E != Enum_IValBaseType.NULL
                                );
                                MW.DispatcherInvoke((() =>
                                {
                                    // One list per owner device, named "RTC_" followed by its
                                    // display name. The claimed range matches the offsets used in
                                    // the exclusion sets above.
                                    list = vms.Create($"RTC_{kvp.Key.ShowName}");
                                }));
                                list.IsListObserved = false;
                                switch (kvp.Value.Type.E)
                                {
                                    case Enum_ILadUnitType.XCH:
                                    case Enum_ILadUnitType.PLSR_:
                                    case Enum_ILadUnitType.MOVD:
                                    case Enum_ILadUnitType.BMOV:
                                    case Enum_ILadUnitType.CML:
                                    case Enum_ILadUnitType.FMOV:
                                        for (int i = 0; i < 8; i++)
                                        {
                                            // The address text comes from the info at key index
                                            // plus offset. Example: key D100 owned by XCH gives
                                            // rows D100 to D107.
                                            string address = vs.GetInfo(kvp.Key.Bas, kvp.Key.Idx + i).Address;
                                            if (val != null)
                                            {
                                                // Adds the index register suffix of the first
                                                // indexed use, e.g. D103 with VZ 2 becomes
                                                // "D103VZ2".
                                                address = $"{address}{val.Store.Vzb.E}{val.Store.Vzi}";
                                            }
                                            IValStore store = vs.GetStore(
                                                address,
                                                isRtcbcd ? ValDataType.BCD : ValDataType.Word
                                            );
                                            list.Create(store);
                                        }
                                        break;
                                    case Enum_ILadUnitType.BSFR:
                                    case Enum_ILadUnitType.DSFR:
                                        for (int i = 3; i < 8; i++)
                                        {
                                            string address = vs.GetInfo(kvp.Key.Bas, kvp.Key.Idx + i).Address;
                                            if (val != null)
                                            {
                                                address = $"{address}{val.Store.Vzb.E}{val.Store.Vzi}";
                                            }
                                            IValStore store = vs.GetStore(
                                                address,
                                                isRtcbcd ? ValDataType.BCD : ValDataType.Word
                                            );
                                            list.Create(store);
                                        }
                                        break;
                                    case Enum_ILadUnitType.TRD:
                                    case Enum_ILadUnitType.TWR:
                                        for (int i = 3; i < 6; i++)
                                        {
                                            string address = vs.GetInfo(kvp.Key.Bas, kvp.Key.Idx + i).Address;
                                            if (val != null)
                                            {
                                                address = $"{address}{val.Store.Vzb.E}{val.Store.Vzi}";
                                            }
                                            IValStore store = vs.GetStore(
                                                address,
                                                isRtcbcd ? ValDataType.BCD : ValDataType.Word
                                            );
                                            list.Create(store);
                                        }
                                        break;
                                }
                                // Notifications for each owner list resume as soon as that list is
                                // filled.
                                list.IsListObserved = true;
                            }
                        }
                        #endregion
                        break;
                    }
                // Same unit filter and AllOneTable handling as the element and initial-value
                // wizards, writing monitor rows instead.
                case Enum_ValMoniMode.TECAM:
                case Enum_ValMoniMode.EPID:
                    List<ILadUnit> ex_units = new List<ILadUnit>();
                    pro.ForEachLadUnit(
                        _unit =>
                        {
                            switch (_core?.Mode?.E)
                            {
                                case Enum_ValMoniMode.TECAM:
                                    if (_unit.Type.E == Enum_ILadUnitType.TECAM || _unit.Type.E == Enum_ILadUnitType.TECAMP)
                                        ex_units.Add(_unit);
                                    break;
                                case Enum_ValMoniMode.EPID:
                                    if (_unit.Type.E == Enum_ILadUnitType.MOV)
                                        ex_units.Add(_unit);
                                    break;
                            }
                        },
                        _net => { }
                        );
                    if (ex_units.Count() == 0)
                    {
                        MW.DispatcherInvoke((() => { MW.ShowUnder(Resources.Message_NoRelatedUnit); }));
                        break;
                    }
                    if (_core.AutoGenLabel) _LadUnit_AutoGenLabels(ex_units);
                    if (_core.AutoGenComment) _LadUnit_AutoGenComments(ex_units);
                    // As in the other wizards, a null UnitsProcessMode is not equal to AllOneTable
                    // and leads to per-unit lists.
                    if (_core.UnitsProcessMode?.E == Enum_ValMoniUnitsProcessMode.AllOneTable)
                    {
                        IValMoniList list = null;
                        string listname = _core.Mode.E.ToString();
                        for (int i = 0; i < vms.Count; i++)
                        {
                            IValMoniList l = vms[i];
                            if (l.Name != listname) continue;
                            list = l;
                            break;
                        }
                        if (list == null)
                        {
                            MW.DispatcherInvoke((() => { list = vms.Create(listname); }));
                        }
                        // Clearing comes before the refill, so rows from an earlier run of this
                        // mode are replaced instead of accumulating.
                        list.Clear();
                        foreach (ILadUnit unit in ex_units)
                        {
                            // Each unit adds its devices through _LadUnit_AddToValMoni, which puts
                            // the list's observation flag back afterwards.
                            _LadUnit_AddToValMoni(unit, list);
                        }
                    }
                    else
                    {
                        _LadUnit_CreateValMoni(ex_units);
                    }
                    break;
            }
        }
        /// <summary>
        /// パスウィザードの実行
        /// </summary>
        /// <param name="_core">パスウィザードのコア</param>
        protected void _Run_ValPath(ValPathCore _core)
        {
            // Same guards as the other routines, with VPS also required.
            IProject pro = MC.Pro;
            if (pro == null) return;
            // The path system must exist, though the path code below does not use it.
            if (pro.VPS == null) return;
            IValElemSystem ves = pro.VES;
            if (ves == null) return;
            IValSystem vs = pro.VS;
            if (vs == null) return;
            Core.Progresses.WizardProgress prog1 = pro.Progress is Core.Progresses.WizardProgress ? (Core.Progresses.WizardProgress)pro.Progress : null;
            // Only NewItem is handled for paths. Every other mode, including a null one, does
            // nothing.
            switch (_core?.Mode?.E)
                {
                case Enum_ValPathMode.NewItem:
                    using (ves.Frozener())
                    {
                        prog1.Length = _core.MultiCount;
                        IValPathTabItem tab = null;
                        MW.DispatcherInvoke((() => { tab = MW.GetValPathTabItem(); }));
                        IValBaseType vzb = _core.Vzb;
                        if (!_core.IsVz) vzb = ValBaseType.NULL;
                        List<IValStore> stores = new List<IValStore>();
                        IValStore store = vs.GetStore(_core.Bas, _core.Idx, vzb, _core.Vzi, _core.Dat, _core.Acc, _core.Arg, false);
                        if (store == null) break;
                        stores.Add(store);
                        prog1.Done++;
                        if (_core.IsMulti)
                        {
                            for (int i = 1; i < _core.MultiCount; i++)
                            {
                                if (_core.IsWb)
                                {
                                    int arg = _core.Idx * 16 + _core.Arg + i;
                                    int idx = arg / 16;
                                    int asg = arg & 15;
                                    store = vs.GetStore(_core.Bas, idx, vzb, _core.Vzi, _core.Dat, _core.Acc, asg, false);
                                }
                                else
                                {
                                    int idx = _core.Idx + _core.MultiSpan * i;
                                    store = vs.GetStore(_core.Bas, idx, vzb, _core.Vzi, _core.Dat, _core.Acc, _core.Arg, false);
                                }
                                if (store == null) break;
                                stores.Add(store);
                                prog1.Done++;
                            }
                        }
                        // All gathered stores go to the path tab in one Create call, in resolve
                        // order.
                        MW.DispatcherInvoke((() => { tab.Create(stores); }));
                    }
                    break;
            }
        }
        #endregion
        #region LadUnit変形時の動作
        /// <summary>
        /// LadUnitの値から自動でラベルを付ける動作
        /// </summary>
        /// <param name="_units">対象ラダーユニット</param>
        protected void _LadUnit_AutoGenLabels(IEnumerable<ILadUnit> _units)
        {
            // Labels are written straight onto the device infos in VS, so a new label shows
            // wherever that device is used.
            IProject pro = MC.Pro;
            if (pro == null) return;
            IValSystem vs = pro.VS;
            if (vs == null) return;
            foreach (ILadUnit unit in _units)
            {
                // Null units, and units whose Ex is not an ILadExSubCreator, are passed over.
                if (unit?.Ex is ILadExSubCreator)
                {
                    IEnumerable<ILadExSubCreate> creates = ((ILadExSubCreator)unit.Ex).GetCreates();
                    foreach (ILadExSubCreate create in creates)
                    {
                        // Each group's key is looked up through the VS indexer. Keys that give no
                        // info are skipped.
                        foreach (var valsymbols in create.ValueSymbols)
                        {
                            // Groups with no entries are skipped. Only the first symbol of each
                            // group becomes the label, and any label already there is overwritten.
                            if (valsymbols.Count() == 0) continue;
                            IValInfo info = vs[valsymbols.Key];
                            if (info == null) continue;
                            string sym = valsymbols.FirstOrDefault();
                            info.Label = sym;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// LadUnitの値から自動でコメントを付ける動作
        /// </summary>
        /// <param name="_units">対象ラダーユニット</param>
        protected void _LadUnit_AutoGenComments(IEnumerable<ILadUnit> _units)
        {
            // Works like the label pass, but reads ValueComments and writes the Comment of each
            // info.
            IProject pro = MC.Pro;
            if (pro == null) return;
            IValSystem vs = pro.VS;
            if (vs == null) return;
            foreach (ILadUnit unit in _units)
            {
                if (unit?.Ex is ILadExSubCreator)
                {
                    IEnumerable<ILadExSubCreate> creates = ((ILadExSubCreator)unit.Ex).GetCreates();
                    foreach (ILadExSubCreate create in creates)
                    {
                        foreach (var valcomments in create.ValueComments)
                        {
                            // Only the first comment of each group is used, and it overwrites any
                            // existing comment.
                            if (valcomments.Count() == 0) continue;
                            IValInfo info = vs[valcomments.Key];
                            if (info == null) continue;
                            string sym = valcomments.FirstOrDefault();
                            info.Comment = sym;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 基本的なラダーユニットの処理
        /// </summary>
        /// <param name="_unit">ラダーユニット</param>
        /// <param name="_todo">処理</param>
        protected void _LadUnit_ArgsTodo(ILadUnit _unit, Action<IValStore> _todo)
        {
            // Collects one store per device from all the values the unit creates, then runs the
            // action on each store in sort-key order. Nothing runs when the project, VS, or the
            // unit's ILadExSubCreator is missing.
            IProject pro = MC.Pro;
            if (pro == null) return;
            IValSystem vs = pro.VS;
            if (vs == null) return;
            if (_unit?.Ex is ILadExSubCreator)
            {
                IEnumerable<ILadExSubCreate> creates = ((ILadExSubCreator)_unit.Ex).GetCreates();
                // Keyed by a packed base-and-index value, so the action sees devices in address
                // order and each device only once.
                SortedDictionary<uint, IValStore> apps = new SortedDictionary<uint, IValStore>();
                foreach (ILadExSubCreate create in creates)
                {
                    // Initialised and read-only values are both collected, so every operand the
                    // unit creates is handled.
                    foreach (var valinits in
                        create.ValueInitializes.Concat(
                        
                        create.ValueReadonlys)
                        )
                    {
                        if (valinits.Count() == 0) continue;
                        IValDataType dat = null;
                        // Only the first value of each group decides the data type. The rest of
                        // the group is not read.
                        object init = valinits.FirstOrDefault();
                        // The data type follows the CLR type of the first value. Values of any
                        // other type are skipped.
                        if (init is bool) dat = ValDataType.Get(Enum_IValDataType.BOOL);
                        if (init is Int16) dat = ValDataType.Get(Enum_IValDataType.WORD);
                        if (init is UInt16) dat = ValDataType.Get(Enum_IValDataType.UWORD);
                        if (init is Int32) dat = ValDataType.Get(Enum_IValDataType.DWORD);
                        if (init is UInt32) dat = ValDataType.Get(Enum_IValDataType.UDWORD);
                        if (init is Single) dat = ValDataType.Get(Enum_IValDataType.FLOAT);
                        if (dat == null) continue;
                        bool isHex;
                        // Values flagged as hex are shown as WORD or DWORD instead of signed or
                        // unsigned integers. Bits and floats keep their type.
                        if (create.ValueHexs.TryGetValue(valinits.Key, out isHex) && isHex)
                        {
                            switch (dat.E)
                            {
                                case Enum_IValDataType.WORD:
                                case Enum_IValDataType.UWORD:
                                    dat = ValDataType.Get(Enum_IValDataType.WORD);
                                    break;
                                case Enum_IValDataType.DWORD:
                                case Enum_IValDataType.UDWORD:
                                    dat = ValDataType.Get(Enum_IValDataType.DWORD);
                                    break;
                            }
                        }
                        // The store is built from the group key and the chosen type. A key that VS
                        // cannot resolve is skipped.
                        IValStore store = vs.GetStore(valinits.Key, dat);
                        if (store == null) continue;
                        // Sort key packs the base type into the upper 16 bits and the index into
                        // the lower 16, so stores come out grouped by base and then by index.
                        // Example: base enum value 3 with index 10 gives (3 << 16) | 10 = 196618.
                        // If two entries resolve to the same base and index, the later one
                        // replaces the earlier, so each device is handed to the action only once.
                        // Indexes of 65536 or more would spill into the base bits.
                        apps[(uint)store.Bas.E << 16 | (uint)store.Idx] = store;
                    }
                }
                // The action runs only after every create has been read, so no device reaches it
                // twice.
                foreach (IValStore store in apps.Values) _todo(store);
            }
        }
        /// <summary>
        /// 要素ウィザードで登録
        /// </summary>
        /// <param name="_unit">ラダーユニット</param>
        /// <param name="_list">リスト</param>
        protected void _LadUnit_AddToValElem(ILadUnit _unit, IValElemList _list)
        {
            // Only user lists can take items. For any other list type the unit is ignored without
            // a message.
            if (!(_list is ValElemList_User)) return;
            ValElemList_User userlist = (ValElemList_User)_list;
            // Freezing while items are added holds back updates. The earlier state is put back
            // afterwards, but not if an exception is thrown.
            bool oldFrozen = userlist.IsFrozen;
            userlist.IsFrozen = true;
            // One item is added per store, so items follow the packed base-and-index order that
            // _LadUnit_ArgsTodo produces.
            _LadUnit_ArgsTodo(_unit, _store =>
            {
                // The item is built from the store's device info rather than from the store
                // itself. Only the store's data type is carried over below.
                ValElemItem item = new ValElemItem(userlist, _store.Parent);
                // The stored type is used only when the item offers it among its choices.
                // Otherwise the item keeps its default type.
                IValDataType dat = item.DataTypeListFromUser.FirstOrDefault(_dt => _dt.E == _store.Dat.E);
                if (dat != null) item.DataTypeFromUser = dat;
                userlist.Items.Add(item);
            });
            userlist.IsFrozen = oldFrozen;
        }
        /// <summary>
        /// 初期化ウィザードで登録
        /// </summary>
        /// <param name="_unit">ラダーユニット</param>
        /// <param name="_list">リスト</param>
        protected void _LadUnit_AddToValInit(ILadUnit _unit, IValInitList _list)
        {
            // Unlike _LadUnit_ArgsTodo, nothing is sorted or de-duplicated here. Rows follow the
            // order of the creates and groups, and a device named in two groups gets two rows.
            IProject pro = MC.Pro;
            if (pro == null) return;
            IValSystem vs = pro.VS;
            if (vs == null) return;
            if (_unit?.Ex is ILadExSubCreator)
            {
                IEnumerable<ILadExSubCreate> creates = ((ILadExSubCreator)_unit.Ex).GetCreates();
                foreach (ILadExSubCreate create in creates)
                {
                    foreach (var valinits in create.ValueInitializes)
                    {
                        if (valinits.Count() == 0) continue;
                        IValDataType dat = null;
                        object init = valinits.FirstOrDefault();
                        // Same type mapping as _LadUnit_ArgsTodo, but ValueHexs is not consulted.
                        // Hex-flagged values therefore keep their signed or unsigned type here.
                        if (init is bool) dat = ValDataType.Get(Enum_IValDataType.BOOL);
                        if (init is Int16) dat = ValDataType.Get(Enum_IValDataType.WORD);
                        if (init is UInt16) dat = ValDataType.Get(Enum_IValDataType.UWORD);
                        if (init is Int32) dat = ValDataType.Get(Enum_IValDataType.DWORD);
                        if (init is UInt32) dat = ValDataType.Get(Enum_IValDataType.UDWORD);
                        if (init is Single) dat = ValDataType.Get(Enum_IValDataType.FLOAT);
                        if (dat == null) continue;
                        IValStore store = vs.GetStore(valinits.Key, dat);
                        if (store == null) continue;
                        // The first initial value, as text, becomes the value set for the new row.
                        // Read-only values are not added.
                        _list.Create(store).SetValue = init.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// モニタウィザードで登録
        /// </summary>
        /// <param name="_unit">ラダーユニット</param>
        /// <param name="_list">リスト</param>
        protected void _LadUnit_AddToValMoni(ILadUnit _unit, IValMoniList _list)
        {
            // Notifications are held back while rows are added, then the caller's setting is
            // restored.
            bool oldListObserved = _list.IsListObserved;
            _list.IsListObserved = false;
            // Rows come in the order and with the types set by _LadUnit_ArgsTodo, hex adjustment
            // included.
            _LadUnit_ArgsTodo(_unit, _store =>
            {
                _list.Create(_store);
            });
            _list.IsListObserved = oldListObserved;
        }
        /// <summary>
        /// 要素ウィザードで新規リストを作成して登録
        /// </summary>
        /// <param name="_units">ラダーユニット</param>
        /// <returns>新規リスト</returns>
        protected List<IValElemList> _LadUnit_CreateValElem(IEnumerable<ILadUnit> _units)
        {
            // Returns the lists in unit order. An empty result means the project or VES was
            // missing or no units were given.
            List<IValElemList> ret = new List<IValElemList>();
            Dictionary<Enum_ILadUnitType, int> listnums = new Dictionary<Enum_ILadUnitType, int>();
            IProject pro = MC.Pro;
            if (pro == null) return ret;
            IValElemSystem ves = pro.VES;
            if (ves == null) return ret;
            foreach (ILadUnit unit in _units)
            {
                int namenum = 0;
                // The first list for a unit type uses the type name on its own, and later ones add
                // "_1", "_2" and so on. Example: three MOV units give MOV, MOV_1 and MOV_2.
                listnums.TryGetValue(unit.Type.E, out namenum);
                // The list name comes from Type.Name, while the counter is keyed by Type.E.
                string listname = unit.Type.Name;
                if (namenum > 0) listname = $"{listname}_{namenum}";
                // The pre-increment stores the next suffix. After the first MOV the counter is 1,
                // so the second MOV gets MOV_1.
                listnums[unit.Type.E] = ++namenum;
                IValElemList elist = null;
                for (int i = 0; i < ves.Count; i++)
                {
                    IValElemList l = ves[i];
                    if (l.Name != listname) continue;
                    elist = l;
                    break;
                }
                if (elist == null)
                {
                    MW.DispatcherInvoke((() => { elist = ves.Create(listname); }));
                }
                // A list that already exists with the same name is emptied and filled again, so
                // running the wizard again replaces its contents instead of adding to them.
                if (elist is ValElemList_User) ((ValElemList_User)elist).Items.Clear();
                _LadUnit_AddToValElem(unit, elist);
                // A reused list that is not a user list is still returned, even though
                // _LadUnit_AddToValElem left it unchanged.
                ret.Add(elist);
            }
            return ret;
        }
        /// <summary>
        /// 初期化ウィザードで新規リストを作成して登録
        /// </summary>
        /// <param name="_units">ラダーユニット</param>
        /// <returns>新規リスト</returns>
        protected List<IValInitList> _LadUnit_CreateValInit(IEnumerable<ILadUnit> _units)
        {
            // Same naming, lookup and reuse scheme as the element version, applied to
            // initial-value lists in VIS.
            List<IValInitList> ret = new List<IValInitList>();
            Dictionary<Enum_ILadUnitType, int> listnums = new Dictionary<Enum_ILadUnitType, int>();
            IProject pro = MC.Pro;
            if (pro == null) return ret;
            IValInitSystem vis = pro.VIS;
            if (vis == null) return ret;
            foreach (ILadUnit unit in _units)
            {
                int namenum = 0;
                listnums.TryGetValue(unit.Type.E, out namenum);
                string listname = unit.Type.Name;
                if (namenum > 0) listname = $"{listname}_{namenum}";
                listnums[unit.Type.E] = ++namenum;
                IValInitList ilist = null;
                for (int i = 0; i < vis.Count; i++)
                {
                    IValInitList l = vis[i];
                    if (l.Name != listname) continue;
                    ilist = l;
                    break;
                }
                if (ilist == null)
                {
                    MW.DispatcherInvoke((() => { ilist = vis.Create(listname); }));
                }
                // Same rule for initial-value lists: the earlier contents are dropped before the
                // unit is added.
                ilist.Clear();
                // Rows get the unit's initial values only. Read-only values are not added to
                // initial-value lists.
                _LadUnit_AddToValInit(unit, ilist);
                ret.Add(ilist);
            }
            return ret;
        }
        /// <summary>
        /// モニタウィザードで新規リストを作成して登録
        /// </summary>
        /// <param name="_units">ラダーユニット</param>
        /// <returns>新規リスト</returns>
        protected List<IValMoniList> _LadUnit_CreateValMoni(IEnumerable<ILadUnit> _units)
        {
            // Same naming, lookup and reuse scheme again, applied to monitor lists in VMS.
            List<IValMoniList> ret = new List<IValMoniList>();
            Dictionary<Enum_ILadUnitType, int> listnums = new Dictionary<Enum_ILadUnitType, int>();
            IProject pro = MC.Pro;
            if (pro == null) return ret;
            IValMoniSystem vms = pro.VMS;
            if (vms == null) return ret;
            foreach (ILadUnit unit in _units)
            {
                int namenum = 0;
                listnums.TryGetValue(unit.Type.E, out namenum);
                string listname = unit.Type.Name;
                if (namenum > 0) listname = $"{listname}_{namenum}";
                listnums[unit.Type.E] = ++namenum;
                IValMoniList mlist = null;
                for (int i = 0; i < vms.Count; i++)
                {
                    IValMoniList l = vms[i];
                    if (l.Name != listname) continue;
                    mlist = l;
                    break;
                }
                if (mlist == null)
                {
                    MW.DispatcherInvoke((() => { mlist = vms.Create(listname); }));
                }
                // Same rule for monitor lists: the earlier contents are dropped before the unit's
                // devices are added.
                mlist.Clear();
                // The rows follow the sorted, de-duplicated order of _LadUnit_ArgsTodo, so each
                // monitor list holds each device of its unit once.
                _LadUnit_AddToValMoni(unit, mlist);
                ret.Add(mlist);
            }
            return ret;
        }
        #endregion
    }
}
