/*
 * Edits an HSCS core's items in a data grid and overlays clickable hint controls on rows whose
 * operation is a call with arguments. When the control becomes visible it waits 200 ms, then on
 * the UI thread reads the grid's non-public scrolling stack by reflection and subscribes to its
 * vertical change, which keeps the hints lined up with the visible rows; becoming hidden
 * unsubscribes. Grid events create rows bound to Core, append them to Core.Items, run grid
 * commands against that list, and preview or apply drag-expands that continue address and constant
 * sequences. Ending an edit on a call row, or clicking its hint, opens a shared argument editor on
 * a clone of the item and loads the clone back only on confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;
using Draverio.Common.MessageBoxs;
using System.Reflection;
using Draverio.Common.Dialogs;
using Draverio.Common;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    /// <summary>
    /// HSCSView.xaml 的交互逻辑
    /// </summary>
    public partial class HSCSView : UserControl, ILadExView
    {
        /// <summary>
        /// Core is the HSCS whose Items list backs the grid; the create, command and expand
        /// handlers below all read Core.Items, so Core has to be set before the grid is edited.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            name: nameof(Core),
            propertyType: typeof(HSCS),
            ownerType: typeof(HSCSView),
            typeMetadata: new PropertyMetadata(defaultValue: null, propertyChangedCallback: OnPropertyChanged_Core));
        public HSCS Core
        {
            get => (HSCS)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        /// <summary>
        /// Forwards the change to the instance hook; the as-cast makes the callback ignore any
        /// other owner type.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var that = d as HSCSView;
            if (that != null)
            {
                that.OnCoreChanged(e);
            }
            return;
        }
        /// <summary>
        /// Hook for derived views; it does nothing here.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            return;
        }
        /// <summary>
        /// Explicit interface access; the setter casts, so assigning a non-null ILadEx that is not
        /// an HSCS throws InvalidCastException, while null passes through.
        /// </summary>
        ILadEx ILadExView.Core { get => Core; set => Core = (HSCS)value; }
        public HSCSView()
        {
            InitializeComponent();
            return;
        }
        /// <summary>
        /// The grid's inner virtual stack, found by reflection. While it is non-null this view is
        /// subscribed to its VYChanged, and its Y and H give the first visible row and the number
        /// of rows the hint methods walk.
        /// </summary>
        private MVirStack gridxy = null;
        /// <summary>
        /// Does nothing if the stack is already held. If the grid has no non-public instance field
        /// named gridxy holding an MVirStack, gridxy stays null and no hints are shown. On success
        /// it subscribes to scrolling and builds hints for the rows in view.
        /// </summary>
        private void FindDataGridInternal()
        {
            if (gridxy != null) return;
            gridxy = UI_DataGrid.GetType().GetField("gridxy", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(UI_DataGrid) as MVirStack;
            if (gridxy == null) return;
            gridxy.VYChanged += GridXY_VYChanged;
            ResetHints();
        }
        /// <summary>
        /// Drops the subscription and the reference, so the next visible change looks the field up
        /// again.
        /// </summary>
        private void ForgetDataGridInternal()
        {
            if (gridxy == null) return;
            gridxy.VYChanged -= GridXY_VYChanged;
            gridxy = null;
            return;
        }
        /// <summary>
        /// Maps each displayed call row to its hint on CV_Hints; keys are items, so an item that
        /// appears twice in the window gets one hint.
        /// </summary>
        private Dictionary<HSCSItem, HSCSHint> hints = new Dictionary<HSCSItem, HSCSHint>();
        /// <summary>
        /// Full rebuild: detaches and clears every existing hint, then creates one per visible call
        /// row that has at least one argument. It runs after the grid is found and after the
        /// argument dialog, whereas scrolling goes through MoveHints, which reuses hints.
        /// </summary>
        private void ResetHints()
        {
            if (gridxy == null) return;
            foreach (var hint in hints.Values)
            {
                hint.MouseLeftButtonDown -= Hint_MouseLeftButtonDown;
                hint.Core = null;
            }
            CV_Hints.Children.Clear();
            hints.Clear();
            // Walks the visible window Y to Y+H-1; for example Y=10 and H=5 visit rows 10 to 14,
            // skipping negative indexes and stopping at the end of the item list.
            for (int index = gridxy.Y; index < gridxy.Y + gridxy.H; index++)
            {
                if (index < 0) continue;
                if (index >= UI_DataGrid.Items.Count) break;
                HSCSItem item = UI_DataGrid.Items[index] as HSCSItem;
                if (item == null) continue;
                if (item.Operation?.E != Enum_HSCSOperation.Call) continue;
                if (item.Call == null) continue;
                if (item.Call.Args.Count == 0) continue;
                if (hints.ContainsKey(item)) continue;
                HSCSHint hint = new HSCSHint();
                hint.Core = item;
                hint.MouseLeftButtonDown += Hint_MouseLeftButtonDown;
                hints.Add(item, hint);
                CV_Hints.Children.Add(hint);
                // Places the hint at the vertical offset of the row's column 1 cell, translated
                // into canvas coordinates; if that cell has no UI element the hint stays in the
                // canvas without a position set here.
                MVirStackHitTestReport report = gridxy.HitLogic(1, index);
                if (report?.HitUI == null) continue;
                Point point = report.HitUI.TranslatePoint(new Point(), CV_Hints);
                Canvas.SetLeft(hint, 0);
                Canvas.SetTop(hint, point.Y);
            }
            return;
        }
        /// <summary>
        /// Incremental update on scroll: keeps hints for call rows still in view, adds hints for
        /// rows that came into view, repositions all of them, then removes hints whose rows left
        /// the window.
        /// </summary>
        private void MoveHints()
        {
            if (gridxy == null) return;
            // Records every item seen in the window, including non-call rows and null, so the
            // removal pass below can tell which hints are still on screen.
            HashSet<HSCSItem> items = new HashSet<HSCSItem>();
            for (int index = gridxy.Y; index < gridxy.Y + gridxy.H; index++)
            {
                if (index < 0) continue;
                if (index >= UI_DataGrid.Items.Count) break;
                HSCSItem item = UI_DataGrid.Items[index] as HSCSItem;
                if (items.Contains(item)) continue;
                items.Add(item);
                if (item == null) continue;
                if (item.Operation?.E != Enum_HSCSOperation.Call) continue;
                if (item.Call == null) continue;
                if (item.Call.Args.Count == 0) continue;
                HSCSHint hint = null;
                if (!hints.TryGetValue(item, out hint))
                {
                    hint = new HSCSHint();
                    hint.Core = item;
                    hint.MouseLeftButtonDown += Hint_MouseLeftButtonDown;
                    hints.Add(item, hint);
                    CV_Hints.Children.Add(hint);
                }
                MVirStackHitTestReport report = gridxy.HitLogic(1, index);
                if (report?.HitUI == null) continue;
                Point point = report.HitUI.TranslatePoint(new Point(), CV_Hints);
                Canvas.SetLeft(hint, 0);
                Canvas.SetTop(hint, point.Y);
            }
            // Iterates a snapshot because entries are removed from the dictionary inside the loop.
            foreach (var kv in hints.ToArray())
            {
                if (items.Contains(kv.Key)) continue;
                kv.Value.Core = null;
                hints.Remove(kv.Key);
                CV_Hints.Children.Remove(kv.Value);
            }
            return;
        }
        /// <summary>
        /// Tracks visibility: becoming visible schedules the grid lookup, becoming hidden releases
        /// it.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible == true)
                {
                    // Waits 200 ms on a worker thread, then runs the lookup through
                    // Dispatcher.Invoke, because the grid and its stack belong to the UI thread.
                    Task.Factory.StartNew(() =>
                    {
                        Thread.Sleep(200);
                        Dispatcher.Invoke(new Action(FindDataGridInternal));
                        return;
                    });
                }
                else
                {
                    ForgetDataGridInternal();
                }
            }
            return;
        }
        /// <summary>
        /// Supplies the grid with a new row already tied to Core; MDataGrid_Created then appends it
        /// to Core.Items.
        /// </summary>
        private void MDataGrid_Creating(object sender, MDataGridCreateEventArgs e)
        {
            HSCSItem newItem = new HSCSItem(Core);
            e.NewItem = newItem;
            return;
        }
        private void MDataGrid_Created(object sender, MDataGridCreateEventArgs e)
        {
            // Ignores rows of other types, so only HSCSItem instances enter Core.Items.
            if (!(e.NewItem is HSCSItem)) return;
            HSCSItem newItem = (HSCSItem)e.NewItem;
            Core.Items.Add(newItem);
            return;
        }
        private void MDataGrid_Executed(object sender, MDataGridCommandEventArgs e)
        {
            // Hands the grid command to a runner over Core.Items, with a factory for new rows
            // bound to Core; the using block disposes the runner once the command has run.
            using (MDataGridCommandRunner<HSCSItem> runner = new MDataGridCommandRunner<HSCSItem>((MDataGrid)sender, Core.Items, () => new HSCSItem(Core)))
            {
                runner.Execute(e);
            }
            return;
        }
        /// <summary>
        /// One argument editor shared by the edit-end and hint-click paths; each use replaces its
        /// Core with a fresh clone of the row.
        /// </summary>
        HSCSCallArgsView args_editor = new HSCSCallArgsView();
        /// <summary>
        /// After an edit on a call row with at least one argument, opens the argument dialog. The
        /// dialog edits a clone, so cancelling leaves the item unchanged, and confirming copies the
        /// clone back with Load. Hints are rebuilt afterwards in either case.
        /// </summary>
        private void MDataGrid_EditEnd(object sender, MDataGridEditEventArgs e)
        {
            if (!(e.Item is HSCSItem)) return;
            HSCSItem item = (HSCSItem)e.Item;
            if (item.Operation?.E != Enum_HSCSOperation.Call) return;
            if (item.Call == null) return;
            if (item.Call.Args.Count == 0) return;
            // The dialog is opened from a worker after 200 ms and marshalled to the UI thread, so
            // it appears only after this handler has returned.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(200);
                Dispatcher.Invoke(new Action(() =>
                {
                    args_editor.Core = item.Clone(Core);
                    if (App.MW.DialogEnter(args_editor)?.MessageBoxResult == Enum_MessageBoxResult.Confirmed)
                    {
                        item.Load(args_editor.Core);
                    }
                    ResetHints();
                    return;
                }));
                return;
            });
            return;
        }
        /// <summary>
        /// Computes the preview text for a drag-expand; column 0 is Target, 1 Operation, 2 Value.
        /// The step comes from the last two selected rows: indexes 10 then 12 in the same base give
        /// delta 2, so Expand 3 previews index 18; constants K5 then K8 give delta 3, so Expand 2
        /// previews K14. With one selected row, or differing bases, the delta stays 2.
        /// </summary>
        private void MDataGrid_ExpandDragging(object sender, MDataGridExpandDraggingEventArgs e)
        {
            // Leaves Text unset when the last selected row lies outside Core.Items.
            if (e.Start + e.Count - 1 < 0) return;
            if (e.Start + e.Count - 1 >= Core.Items.Count) return;
            HSCSItem item_last = Core.Items[e.Start + e.Count - 1];
            HSCSItem item_prev = null;
            int delta_target = 2;
            if (e.Start + e.Count - 2 >= 0)
            {
                item_prev = Core.Items[e.Start + e.Count - 2];
                ILadVal val_prev_target = null;
                ILadVal val_last_target = null;
                if (e.Column == 0)
                {
                    val_prev_target = item_prev.Target;
                    val_last_target = item_last.Target;
                }
                else if (e.Column == 2)
                {
                    val_prev_target = item_prev.Value;
                    val_last_target = item_last.Value;
                }
                if (val_prev_target?.Store != null)
                {
                    if (val_last_target?.Store != null)
                    {
                        // A delta is taken only between values with the same base; when the
                        // previous value is constant, the difference of their integer values is
                        // used instead of the index difference.
                        if (val_prev_target.Store.Bas.E == val_last_target.Store.Bas.E)
                        {
                            if (val_prev_target.IsConst)
                            {
                                delta_target = val_last_target.GetInt() - val_prev_target.GetInt();
                            }
                            else
                            {
                                delta_target = val_last_target.Store.Idx - val_prev_target.Store.Idx;
                            }
                        }
                    }
                }
            }
            ILadVal val_last = null;
            if (e.Column == 0)
            {
                val_last = item_last.Target;
            }
            else if (e.Column == 2)
            {
                val_last = item_last.Value;
            }
            // The operation column repeats the last row's operation; a constant is written with a
            // K prefix, an address as base plus shifted index, and anything else as its raw text.
            if (e.Column == 1)
            {
                e.Text = item_last.Operation.ToString();
            }
            else if (val_last != null && val_last.IsConst)
            {
                e.Text = $"K{val_last.GetInt() + delta_target * (e.Expand)}";
            }
            else if (val_last?.Store != null)
            {
                e.Text = $"{val_last.Store.Bas}{val_last.Store.Idx + delta_target * (e.Expand)}";
            }
            else
            {
                e.Text = val_last.Text;
            }
            return;
        }
        /// <summary>
        /// Applies a drag-expand: the Expand rows after the selection continue the Target and Value
        /// sequences of the last selected row, each with its own delta derived as in
        /// MDataGrid_ExpandDragging and defaulting to 2.
        /// </summary>
        private void MDataGrid_ExpandDrop(object sender, MDataGridExpandDropEventArgs e)
        {
            if (e.Start + e.Count - 1 < 0) return;
            if (e.Start + e.Count - 1 >= Core.Items.Count) return;
            HSCSItem item_last = Core.Items[e.Start + e.Count - 1];
            int delta_target = 2;
            int delta_value = 2;
            if (e.Start + e.Count - 2 >= 0)
            {
                HSCSItem item_prev = Core.Items[e.Start + e.Count - 2];
                ILadVal val_prev_target = item_prev.Target;
                ILadVal val_last_target = item_last.Target;
                if (val_prev_target?.Store != null)
                {
                    if (val_last_target?.Store != null)
                    {
                        if (val_prev_target.Store.Bas.E == val_last_target.Store.Bas.E)
                        {
                            if (val_prev_target.IsConst)
                            {
                                delta_target = val_last_target.GetInt() - val_prev_target.GetInt();
                            }
                            else
                            {
                                delta_target = val_last_target.Store.Idx - val_prev_target.Store.Idx;
                            }
                        }
                    }
                }
                ILadVal val_prev_value = item_prev.Value;
                ILadVal val_last_value = item_last.Value;
                if (val_prev_value?.Store != null)
                {
                    if (val_last_value?.Store != null)
                    {
                        if (val_prev_value.Store.Bas.E == val_last_value.Store.Bas.E)
                        {
                            if (val_prev_value.IsConst)
                            {
                                delta_value = val_last_value.GetInt() - val_prev_value.GetInt();
                            }
                            else
                            {
                                delta_value = val_last_value.Store.Idx - val_prev_value.Store.Idx;
                            }
                        }
                    }
                }
            }
            // The grid is set to IsFreeze while rows are added or rewritten and released after the
            // loop.
            if (sender is MDataGrid) ((MDataGrid)sender).IsFreeze = true;
            if (e.Expand > 0)
            {
                // The multiplier index - Start - Count + 1 is 1 for the first row after the
                // selection; with Start 4, Count 2, Expand 3, a last Target index of 12 and delta
                // 2, rows 6, 7 and 8 get 14, 16 and 18.
                for (int index = e.Start + e.Count; index < e.Start + e.Count + e.Expand; index++)
                {
                    // Rows past the end are created; they copy the operation and continue Target
                    // and Value. A Target without a store keeps the new item's default text, while
                    // a Value without a store copies the last row's text.
                    if (index >= Core.Items.Count)
                    {
                        HSCSItem item_new = new HSCSItem(Core);
                        item_new.Operation = item_last.Operation;
                        if (item_last.Target.Store != null && item_last.Target.IsConst)
                        {
                            item_new.Target.Text = $"K{item_last.Target.Store.GetInt() + delta_target * (index - e.Start - e.Count + 1)}";
                        }
                        else if (item_last.Target.Store != null)
                        {
                            item_new.Target.Text = $"{item_last.Target.Store.Bas}{item_last.Target.Store.Idx + delta_target * (index - e.Start - e.Count + 1)}";
                        }
                        if (item_last.Value.Store != null && item_last.Value.IsConst)
                        {
                            item_new.Value.Text = $"K{item_last.Value.Store.GetInt() + delta_value * (index - e.Start - e.Count + 1)}";
                        }
                        else if (item_last.Value.Store != null)
                        {
                            item_new.Value.Text = $"{item_last.Value.Store.Bas}{item_last.Value.Store.Idx + delta_value * (index - e.Start - e.Count + 1)}";
                        }
                        else
                        {
                            item_new.Value.Text = item_last.Value.Text;
                        }
                        Core.Items.Add(item_new);
                    }
                    else
                    {
                        // Existing rows are overwritten only in the columns the drag covered, so
                        // their other columns keep their contents.
                        HSCSItem item_com = Core.Items[index];
                        for (int column = e.ColumnStart; column < e.ColumnStart + e.ColumnCount; column++)
                        {
                            if (column == 0)
                            {
                                if (item_last.Target.Store != null && item_last.Target.IsConst)
                                {
                                    item_com.Target.Text = $"K{item_last.Target.Store.GetInt() + delta_target * (index - e.Start - e.Count + 1)}";
                                }
                                else if (item_last.Target.Store != null)
                                {
                                    item_com.Target.Text = $"{item_last.Target.Store.Bas}{item_last.Target.Store.Idx + delta_target * (index - e.Start - e.Count + 1)}";
                                }
                            }
                            else if (column == 1)
                            {
                                item_com.Operation = item_last.Operation;
                            }
                            else if (column == 2)
                            {
                                if (item_last.Value.Store != null && item_last.Value.IsConst)
                                {
                                    item_com.Value.Text = $"K{item_last.Value.Store.GetInt() + delta_value * (index - e.Start - e.Count + 1)}";
                                }
                                else if (item_last.Value.Store != null)
                                {
                                    item_com.Value.Text = $"{item_last.Value.Store.Bas}{item_last.Value.Store.Idx + delta_value * (index - e.Start - e.Count + 1)}";
                                }
                                else
                                {
                                    item_com.Value.Text = item_last.Value.Text;
                                }
                            }
                        }
                    }
                }
            }
            if (sender is MDataGrid) ((MDataGrid)sender).IsFreeze = false;
            return;
        }
        /// <summary>
        /// Clips the hint canvas to its own bounds, so hints placed at offsets beyond the canvas
        /// are not drawn outside it.
        /// </summary>
        private void CV_Hints_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CV_Hints.Clip = new RectangleGeometry(new Rect(0, 0, CV_Hints.ActualWidth, CV_Hints.ActualHeight));
            return;
        }
        /// <summary>
        /// Raised when the stack's vertical position changes; hints are moved and reused rather
        /// than rebuilt.
        /// </summary>
        private void GridXY_VYChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MoveHints();
            return;
        }
        /// <summary>
        /// Clicking a hint edits that row's call arguments on a clone; on confirmation it loads the
        /// result and refreshes only this hint instead of rebuilding all of them.
        /// </summary>
        private void Hint_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is HSCSHint)) return;
            HSCSHint hint = (HSCSHint)sender;
            HSCSItem item = hint.Core;
            if (item == null) return;
            args_editor.Core = item.Clone(Core);
            if (App.MW.DialogEnter(args_editor)?.MessageBoxResult == Enum_MessageBoxResult.Confirmed)
            {
                item.Load(args_editor.Core);
                hint.Update();
            }
            return;
        }
    }
}
