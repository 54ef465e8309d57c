/*
 * Shows the expansion-slot modules of a bound IExModParams as a grid of ExModUnitView tiles on a
 * canvas, and lets the user edit one module at a time. Setting Core moves the PropertyChanged
 * subscriptions from the old parameters, their Parent and each slot item over to the new ones,
 * then calls Update to lay out the tiles and choose which buttons show. Clicking a tile opens
 * ExModUnitDialog on a clone of that slot. UnitDialog_Yes checks the clone's CAN node ID and, only
 * if it passes, copies the clone back into the slot with Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Params;

using Draverio.Dialogs.Projects.Params.ExMods;
using Draverio.Dialogs.Projects.Params.CAN;

namespace Draverio.Dialogs.Projects.Params
{
    /// <summary> 拡張スロット模組確認ウィンドウ用 </summary>
    public partial class ExModView : UserControl
    {
        /// <summary>
        /// Backing store for Core; its change callback sends both bindings and direct sets through
        /// OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IExModParams), typeof(ExModView),
                new PropertyMetadata(null, OnPropertyChanged_Core));
        
        /// <summary>
        /// One view per slot, reused across Core changes; the list only grows, so views past
        /// Core.Count are collapsed on the canvas.
        /// </summary>
        private List<ExModUnitView> unitviews;
        /// <summary>
        /// One dialog instance is reused for every tile click; its Core is replaced before each
        /// opening.
        /// </summary>
        private ExModUnitDialog unitdialog;
        /// <summary>
        /// Reused for every CAN button click, with Core.CAN assigned just before it opens.
        /// </summary>
        private CANDialog candialog;

        /// <summary> 構自器の初期化 </summary>
        public ExModView()
        {
            // Creates the named XAML elements (CV_Units, SV_Units and the buttons) that Update and
            // the handlers write to.
            InitializeComponent();

            this.unitviews = new List<ExModUnitView>();
            this.unitdialog = new ExModUnitDialog();
            this.candialog = new CANDialog();
        }

        /// <summary> 制御機器 </summary>
        public IExModParams Core
        {
            get { return (IExModParams)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExModView) ((ExModView)d).OnCoreChanged(e);
            return;
        }

        /// <summary>
        /// Detaches from the old parameters before attaching to the new ones, so a replaced Core
        /// stops driving this view. Item handlers are wired for the Count slots present at this
        /// moment.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IExModParams)
            {
                IExModParams old = (IExModParams)e.OldValue;
                old.PropertyChanged -= this.OnCorePropertyChanged;
                (old.Parent).PropertyChanged -= this.OnCoreParentPropertyChanged;
                for (int i = 0; i < old.Count; i++)
                    (old[i]).PropertyChanged -= this.OnCoreItemPropertyChanged;
            }

            if (e.NewValue is IExModParams)
            {
                IExModParams core = (IExModParams)e.NewValue;
                core.PropertyChanged += this.OnCorePropertyChanged;
                (core.Parent).PropertyChanged += this.OnCoreParentPropertyChanged;
                for (int i = 0; i < core.Count; i++)
                    (core[i]).PropertyChanged += this.OnCoreItemPropertyChanged;
            }

            // Update dereferences Core, so it is skipped when Core is cleared; the existing tiles
            // stay as they were.
            if (this.Core != null) this.Update();
            return;
        }

        internal void Update()
        {
            double left = 0.0;
            double top = 0.0;
            double ur = ExModUnitView.Width_FGs; // 模組画像 の 横幅
            double th = ExModUnitView.Height_FGs;
            // Mini and CAN controllers use the FGr tile size instead of the default FGs size, for
            // both the tile step and the row height.
            if (this.Core.IsMini || this.Core.IsCAN)
            {
                ur = ExModUnitView.Width_FGr;
                th = ExModUnitView.Height_FGr;
            }

            // Grows the tile pool to Core.Count. Each new tile gets its click handlers once and
            // joins the canvas, so later updates reuse it instead of creating it again.
            while (unitviews.Count < this.Core.Count)
            {
                ExModUnitView vw = new ExModUnitView();
                vw.MouseLeftButtonDown += this.OnUnitViewMouseLeftButtonDown;
                vw.MouseLeftButtonUp += this.OnUnitViewMouseLeftButtonUp;
                unitviews.Add(vw);
                CV_Units.Children.Add(vw);
            }
            for (int id = 0; id < this.Core.Count; id++)
            {
                ExModUnitView view = unitviews[id];
                IExModUnit dev = this.Core[id];
                view.Core = dev;
                view.Visibility = Visibility.Visible;
                view.Update();
                Canvas.SetLeft(view, left);
                Canvas.SetTop(view, top);
                left += ur;
                // A slot whose ID has its low three bits set (7, 15, 23…) ends a row. For example,
                // IDs 0 to 9 put 0 to 7 on row 0 at x = 0 to 7·ur, then 8 and 9 on a second row at
                // top = th + 4.
                if ((dev.ID & 7) == 7) { left = 0.0; top += th + 4; }
            }
            for (int id = this.Core.Count; id < unitviews.Count; id++)
                unitviews[id].Visibility = Visibility.Collapsed;
            // The width is always eight tiles. The height is top, which grows only when a row is
            // closed by an ID ending in 7.
            CV_Units.Width = ur * 8;
            CV_Units.Height = top;

            // The check button is offered only when the controller is not CAN; for CAN, the notice
            // text takes its place.
            this.BN_ExModCheck.IsEnabled = this.Core?.IsCAN != true;
            this.BN_ExModCheck.Visibility = this.BN_ExModCheck.IsEnabled ? Visibility.Visible : Visibility.Collapsed;
            
            this.MTB_ExModNotice.Visibility = this.BN_ExModCheck.IsEnabled ? Visibility.Collapsed : Visibility.Visible;

            // The automatic CAN distribution checkbox shows only for CAN controllers.
            this.CK_AutoDistriCAN.Visibility = this.Core?.IsCAN == true ? Visibility.Visible : Visibility.Collapsed;

            // The CAN button shows only while Core.CAN exists; OnCorePropertyChanged repeats this
            // when CAN changes.
            this.BN_CAN.IsEnabled = this.Core?.CAN != null;
            this.BN_CAN.Visibility = this.BN_CAN.IsEnabled ? Visibility.Visible : Visibility.Collapsed;
            this.UpdateEnableds();

            return;
        }

        /// <summary>
        /// Scans back from the highest slot to find the last used one, then enables each tile that
        /// has a slot. The unitviews.Count bound keeps the index inside the pool when Core holds
        /// more slots.
        /// </summary>
        internal void UpdateEnableds()
        {
            int last = this.Core.Count - 1;
            while (last >= 0)
            {
                if (this.Core[last].IsUsed) break;
                last--;
            }

            for (int i = 0; i < this.Core.Count; i++)
            {
                if (i >= unitviews.Count) break;
                ExModUnitView view = unitviews[i];
                IExModUnit unit = this.Core[i];
                view.IsEnabled = true;
            }
        }

        /// <summary>
        /// Raised by the check button, with that button's routed arguments passed through.
        /// </summary>
        public event RoutedEventHandler Checked;

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Gives the scroll area the control's width and its height less 28 units, both floored
            // at 4 so a tiny or zero size never yields a negative length.
            this.SV_Units.Height = Math.Max(4, sizeInfo.NewSize.Height - 28); // 項目 の表示領域 の高さ
            this.SV_Units.Width = Math.Max(4, sizeInfo.NewSize.Width);
            return;
        }

        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the CAN property is handled. The button update is marshalled with
            // Dispatcher.Invoke because PropertyChanged may arrive off the UI thread.
            if (e.PropertyName.Equals("CAN")) this.Dispatcher.Invoke(() =>
            {
                this.BN_CAN.IsEnabled = this.Core?.CAN != null;
                this.BN_CAN.Visibility = this.BN_CAN.IsEnabled ? Visibility.Visible : Visibility.Collapsed;

                return;
            });
        }

        private void OnCoreParentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A NewDevice change on the parent rebuilds the whole layout.
            if (e.PropertyName.Equals("NewDevice")) this.Update();
            return;
        }
        
        private void OnCoreItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.Core == null) return;
            // Only IsUsed changes rerun UpdateEnableds, and only while a Core is bound.
            if (e.PropertyName.Equals("IsUsed")) this.UpdateEnableds();
            return;
        }

        private void OnUnitViewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnUnitViewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is ExModUnitView == false) return;

            ExModUnitView view = (ExModUnitView)sender;
            // The dialog edits a clone, so closing without Yes leaves the slot untouched; the
            // clone is pre-marked as used.
            this.unitdialog.Core = view.Core.Clone();
            this.unitdialog.Core.IsUsed = true;
            // Yes is attached only around DialogEnter and detached right after, so the shared
            // dialog carries no leftover handler between clicks.
            this.unitdialog.Yes += this.UnitDialog_Yes;
            App.MW.DialogEnter(this.unitdialog);
            this.unitdialog.Yes -= this.UnitDialog_Yes;
            return;
        }

        private void UnitDialog_Yes(object sender, RoutedEventArgs e)
        {
            IExModUnit unit = this.unitdialog.Core;
            // The live slot is found through the clone's ID.
            IExModUnit core = this.Core[unit.ID];

            // For CAN modules, node IDs 0 and 127 are refused with their own messages. The event
            // is marked handled and the method returns before Load, so the slot keeps its old
            // values.
            if (unit.Parent?.IsCAN == true)
            {
                if (unit.NodeId == 0)
                {
                    App.MW.ShowError(
                        Draverio.Common.Properties.Resources.Message_CANModuleNodeIdCannotBe0);
                    e.Handled = true;
                    return;
                }
                if (unit.NodeId == 127)
                {
                    App.MW.ShowError(
                        Draverio.Common.Properties.Resources.Message_CANModuleNodeIdCannotBe127);
                    e.Handled = true;
                    return;
                }

                // A used module's node ID must differ from every other used module under the same
                // parent. The slot being edited is skipped by reference, so keeping its own ID
                // passes. For example, setting slot 2 to NodeId 5 fails if slot 4 is used with
                // NodeId 5, but passes if slot 4 is unused.
                if (unit.IsUsed)
                    for (int i = 0; i < unit.Parent.Count; i++)
                    {
                        IExModUnit u = unit.Parent[i];
                        if (u == core) continue;
                        if (u.IsUsed == false) continue;
                        if (u.NodeId != unit.NodeId) continue;

                        App.MW.ShowError(
                            Draverio.Common.Properties.Resources.Message_CANModuleNodeIdAlreadyUsed);
                        e.Handled = true;
                        return;
                    }
            }

            // Copies the validated clone into the live slot.
            core.Load(unit);
            return;
        }

        private void BN_ExModCheck_Click(object sender, RoutedEventArgs e) => this.Checked?.Invoke(this, e);
        private void BN_CAN_Click(object sender, RoutedEventArgs e)
        {
            // Core.CAN can be null here only if the button was clicked while hidden; Update shows
            // it only when CAN exists.
            this.candialog.Core = this.Core?.CAN;

            App.MW.DialogEnter(this.candialog);
        }

        private void CK_AutoDistriCAN_Click(object sender, RoutedEventArgs e)
        {
            if (this.Core == null) return;
            // Asks the bound parameters to redo their module assignment; this does nothing when no
            // Core is bound.
            this.Core.UpdateExModUnit();
        }
    }
}
