/*
 * Provides the grid editor for the argument list of a ladder program (ILad). Setting Core creates
 * a LadArgsList over Core.Args, and that in turn creates the List wrapper the grid binds to. Grid
 * events create LadArgVal rows, add them through EditList or run grid commands directly on
 * Core.Args, and then call IvListChanged. IvListChanged queues a Convert sync task for the program
 * and marks every network that calls it as modified. LadArgsList edits the argument list in place
 * and raises a Reset after each change.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UI.DataGrids;
using Draverio.Core.Programs.Ladders;
using System.Collections.ObjectModel;

namespace Draverio.View.Mains.Ladders.LadArgs
{
    /// <summary>
    /// LadArgsExcel.xaml 的交互逻辑
    /// </summary>
    public partial class LadArgsExcel : UserControl
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ILad), typeof(LadArgsExcel), new PropertyMetadata(null, OnPropertyChanged_Core));
        public static readonly DependencyProperty EditListProperty = DependencyProperty.Register("EditList", typeof(LadArgsList), typeof(LadArgsExcel), new PropertyMetadata(null, OnPropertyChanged_EditList));
        /// <summary>
        /// The default is an empty array until Core is first set.
        /// </summary>
        public static readonly DependencyProperty ListProperty = DependencyProperty.Register("List", typeof(IList<ILadArgVal>), typeof(LadArgsExcel), new PropertyMetadata(new ILadArgVal[] { }, OnPropertyChanged_List));

        public LadArgsExcel()
        {
            InitializeComponent();
        }
        public ILad Core
        {
            get => (ILad)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadArgsExcel un)
                un.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each Core change replaces the wrapper, which cascades into a new List; a null Core
            // gives a list with Count 0.
            EditList = new LadArgsList(Core);
        }
        public LadArgsList EditList
        {
            get => (LadArgsList)GetValue(EditListProperty);
            private set => SetValue(EditListProperty, value);
        }
        private static void OnPropertyChanged_EditList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadArgsExcel un)
                un.OnEditListChanged(e);
        }
        protected virtual void OnEditListChanged(DependencyPropertyChangedEventArgs e)
        {
            // List is the face the grid uses, built over EditList so both show the same argument
            // collection.
            List = new Common.Collection.QListFace<ILadArgVal>(EditList);
        }
        public IList<ILadArgVal> List
        {
            get => (IList<ILadArgVal>)GetValue(ListProperty);
            private set => SetValue(ListProperty, value);
        }
        private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadArgsExcel un)
                un.OnListChanged(e);
        }
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        private void MDataGrid_Creating(object sender, MDataGridCreateEventArgs e)
        {
            ILadArgVal NewArg;
            // A new row is bound to the current program; Core must be a Lad for this cast.
            NewArg = new LadArgVal((Lad)Core);
            e.NewItem = NewArg;
        }
        private void MDataGrid_Created(object sender, MDataGridCreateEventArgs e)
        {
            // Items of any other type are not added to the argument list.
            if (!(e.NewItem is ILadArgVal)) return;
            ILadArgVal NewArg;
            NewArg = (ILadArgVal)e.NewItem;
            EditList.Add(NewArg);
            IvListChanged();
        }
        private void MDataGrid_Executed(object sender, MDataGridCommandEventArgs e)
        {
            if (!(sender is MDataGrid)) return;
            // The runner works on Core.Args directly and builds new arguments with the factory; it
            // is disposed once Execute returns.
            using (MDataGridCommandRunner<ILadArgVal> Run = new MDataGridCommandRunner<ILadArgVal>((MDataGrid)sender, Core.Args,
                () => new LadArgVal((Lad)Core)
                ))
            {
                Run.Execute(e);
            }
            // The runner bypasses EditList, so a Reset is raised afterwards for listeners to
            // re-read the list.
            EditList.IvReset();
            IvListChanged();
        }
        private void MDataGrid_EditEnd(object sender, MDataGridEditEventArgs e)
        {
            IvListChanged();
        }

        internal void IvListChanged()
        {
            // Does nothing without a program. Otherwise it queues a Convert task for the program,
            // flags it as changed, and then marks every network that calls this program.
            ILad CallLad = Core;
            bool IsCallThis = false;
            if (CallLad == null) return;
            // The task is created and given the Lad, the program is flagged and the modification
            // is reported, and only then is the task queued.
            IProgramSyncTask Sync = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Convert);
            Sync.Lad = CallLad;
            ((Lad)CallLad).IvOtherChanged();
            App.MC.Pro.NoticeModifyLad(CallLad);
            App.MC.Pss.Add(Sync);

            // The unit callback sets IsCallThis. The network callback acts on it and clears it, so
            // the flag reflects only units visited since the previous network callback.
            App.MC.Pro.ForEachLadUnit((unit) =>
            {
                // CALL and ATCH units match on the program name and CALLST on the name of St, each
                // by the text of the first operand when one exists.
                if (unit.Type.E == Enum_ILadUnitType.CALL)
                {
                    if (unit.Count > 0 && unit[0].Text.Equals(CallLad.Name)) IsCallThis = true;
                }
                if (unit.Type.E == Enum_ILadUnitType.CALLST)
                {
                    if (unit.Count > 0 && unit[0].Text.Equals(CallLad.St.Name)) IsCallThis = true;
                }
                if (unit.Type.E == Enum_ILadUnitType.ATCH)
                {
                    if (unit.Count > 0 && unit[0].Text.Equals(CallLad.Name)) IsCallThis = true;
                }
            }, (net) =>
            {
                if (IsCallThis)
                {
                    // Marks the network form that matches its language, and that form's parent
                    // program, as modified and not accepted. Ladder also clears structure
                    // acceptance. Every case ends by notifying the parent Lad.
                    switch (net.ProgType)
                    {
                        case Enum_ProgramType.Ladder:
                            net.IsModified = true;
                            net.IsAccepted = false;
                            net.IsStructureAccepted = false;
                            net.Parent.IsModified = true;
                            net.Parent.IsAccepted = false;
                            ((Lad)net.Parent).IvOtherChanged();
                            break;
                        case Enum_ProgramType.Stl:
                            net.StlNet.IsModified = true;
                            net.StlNet.IsAccepted = false;
                            net.Parent.Stl.IsModified = true;
                            net.Parent.Stl.IsAccepted = false;
                            ((Lad)net.Parent).IvOtherChanged();
                            break;
                        case Enum_ProgramType.Fbd:
                            net.FbdNet.IsModified = true;
                            net.FbdNet.IsAccepted = false;
                            net.Parent.Fbd.IsModified = true;
                            net.Parent.Fbd.IsAccepted = false;
                            ((Lad)net.Parent).IvOtherChanged();
                            break;
                    }
                }
                IsCallThis = false;
            });
        }
    }

    /// <summary>
    /// Provides a live view over the program's Args with no copy. Every change notifies listeners
    /// with a Reset instead of item-level events.
    /// </summary>
    public class LadArgsList : Common.Collection.IQObserveList<ILadArgVal>
    {
        private ILad lad;
        public LadArgsList(ILad _lad)
        {
            lad = _lad;
        }
        /// <summary>
        /// After Dispose, Count is 0 and the indexer returns null, because both go through the
        /// cleared reference.
        /// </summary>
        public void Dispose()
        {
            lad = null;
        }
        public ILad Lad => lad;
        public int Count => lad?.Args?.Count ?? 0;
        /// <summary>
        /// Out-of-range ids return null; with Count 3, id 3 gives null.
        /// </summary>
        public ILadArgVal this[int id] => (id < 0 || id >= Count) ? null : lad.Args[id];

        /// <summary>
        /// Creates an argument bound to the program, appends it, notifies listeners, and returns it
        /// for the caller to fill in.
        /// </summary>
        public ILadArgVal Create()
        {
            LadArgVal NewLad = new LadArgVal((Lad)lad);
            lad.Args.Add(NewLad);
            IvReset();
            return NewLad;
        }
        public void Add(ILadArgVal arg)
        {
            lad.Args.Add(arg);
            IvReset();
        }
        public void Insert(int index, ILadArgVal arg)
        {
            lad.Args.Insert(index, arg);
            IvReset();
        }
        public void RemoveRange(IEnumerable<ILadArgVal> args)
        {
            // Each argument is removed by reference, and a single Reset follows after all the
            // removals.
            foreach (var arg in args) lad.Args.Remove(arg);
            IvReset();
        }

        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
        public void IvReset()
        {
            CollectionChanged?.Invoke(this,
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                );
        }
    }
}
