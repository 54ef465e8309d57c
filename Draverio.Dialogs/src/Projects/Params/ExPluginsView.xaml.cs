/*
 * Shows the plugin modules of a bound IExModParams as ExModUnitView tiles, limited to the first
 * ExistPluginsCount entries of Core.Plugins. Setting Core moves the PropertyChanged subscriptions
 * from the old parameters, their Parent and each plugin to the new ones, then calls Update. Update
 * keeps the canvas children matched to the count and lays the tiles out in rows of eight. A tile
 * click edits a clone in ExModUnitDialog. UnitDialog_Yes checks the clone's ID range and CAN node
 * ID, and clears analog channels that are invalid or belong to an unused module, before copying
 * the clone back with Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Draverio.Common;
using Draverio.Common.Params;
using Draverio.Common.UI;

using Draverio.Dialogs.Projects.Params.ExMods;

namespace Draverio.Dialogs.Projects.Params
{
    /// <summary> 拡張プラグイン 確認ウィンドウ用 </summary>
    public partial class ExPluginsView : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IExModParams), typeof(ExPluginsView),
                new PropertyMetadata(null, OnPropertyChanged_Core));
        
        /// <summary>
        /// Pool of tiles that only grows; the canvas may hold fewer of them than the pool does.
        /// </summary>
        private List<ExModUnitView> unitviews;
        private ExModUnitDialog unitdialog;

        /// <summary> 構自器の初期化 </summary>
        public ExPluginsView()
        {
            InitializeComponent();

            this.unitviews = new List<ExModUnitView>();
            this.unitdialog = new ExModUnitDialog();
        }

        /// <summary> 制御機器 </summary>
        public IExModParams Core
        {
            get { return (IExModParams)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExPluginsView) ((ExPluginsView)d).OnCoreChanged(e);
            return;
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IExModParams)
            {
                IExModParams old = (IExModParams)e.OldValue;
                old.PropertyChanged -= this.OnCorePropertyChanged;
                (old.Parent).PropertyChanged -= this.OnCoreParentPropertyChanged;
                // Plugins is walked by position with ElementAtOrDefault, enumerating the sequence
                // again for each index.
                for (int i = 0; i < old.Plugins.Count(); i++)
                    (old.Plugins.ElementAtOrDefault(i)).PropertyChanged -= this.OnCoreItemPropertyChanged;
            }

            if (e.NewValue is IExModParams)
            {
                IExModParams core = (IExModParams)e.NewValue;
                core.PropertyChanged += this.OnCorePropertyChanged;
                (core.Parent).PropertyChanged += this.OnCoreParentPropertyChanged;
                for (int i = 0; i < core.Plugins.Count(); i++)
                    (core.Plugins.ElementAtOrDefault(i)).PropertyChanged += this.OnCoreItemPropertyChanged;
            }

            this.Update();
            return;
        }

        internal void Update()
        {
            double left = 0;
            double top = 0;
            double ur = ExModUnitView.Width_Plugin; // 模組画像 の 横幅
            double th = ExModUnitView.Height_Plugin;

            // Syncs the canvas to ExistPluginsCount. Extra children are removed from the end; with
            // too few, the canvas is cleared and refilled from the pool in order, stopping at the
            // count.
            if (this.CV_Units.Children.Count > this.Core.ExistPluginsCount)
            {
                while (this.CV_Units.Children.Count > this.Core.ExistPluginsCount)
                    this.CV_Units.Children.RemoveAt(this.CV_Units.Children.Count - 1);
            }
            else if (this.CV_Units.Children.Count < this.Core.ExistPluginsCount)
            {
                this.CV_Units.Children.Clear();
                for (int i = 0; i < this.unitviews.Count; i++)
                {
                    this.CV_Units.Children.Add(this.unitviews[i]);
                    if (i + 1 >= this.Core.ExistPluginsCount) break;
                }
            }

            // Creates any tiles still missing. For example, a pool of 5, 3 children and a count of
            // 7 first refill the canvas with pool tiles 0 to 4, then add 2 new tiles, giving 7.
            while (this.unitviews.Count < this.Core.ExistPluginsCount)
            {
                ExModUnitView vw = new ExModUnitView();
                vw.MouseLeftButtonDown += this.OnUnitViewMouseLeftButtonDown;
                vw.MouseLeftButtonUp += this.OnUnitViewMouseLeftButtonUp;
                this.unitviews.Add(vw);
                this.CV_Units.Children.Add(vw);
            }
            // A list snapshot of Plugins lets tiles and plugins share positional indexes.
            List<IExModUnit> units = this.Core.Plugins.ToList();
            for (int id = 0; id < this.Core.ExistPluginsCount; id++)
            {
                ExModUnitView view = this.unitviews[id];
                IExModUnit dev = units[id];
                view.Core = dev;
                view.Update();
                Canvas.SetLeft(view, left);
                Canvas.SetTop(view, top);
                left += ur;
                // Ends a row after any ID whose low three bits are set, moving down one tile
                // height plus 4.
                if ((dev.ID & 7) == 7) { left = 0; top += th + 4; }
            }
            // The canvas is at least 600 by 440. A partly filled last row (left > 0) adds one tile
            // height. For example, IDs 0 to 9 give top = th + 4 and left = 2·ur, so the height is
            // max(2·th + 4, 440).
            this.CV_Units.Width = Math.Max(ur * 8, 600);
            this.CV_Units.Height = Math.Max(left > 0 ? top + th : top, 440);
            this.UpdateEnableds();
        }

        internal void UpdateEnableds()
        {
            // Same backward scan for the last used plugin, over the snapshot list.
            List<IExModUnit> units = this.Core.Plugins.ToList();
            int last = this.Core.ExistPluginsCount - 1;
            while (last >= 0)
            {
                if (units[last].IsUsed) break;
                last--;
            }

            for (int i = 0; i < this.Core.ExistPluginsCount; i++)
            {
                if (i >= unitviews.Count) break;
                ExModUnitView view = this.unitviews[i];
                IExModUnit unit = units[i];

                // Every plugin tile within the pool ends up enabled.
                view.IsEnabled = true;
            }
            return;
        }

        /// <summary>
        /// Raised by the check button, with its routed arguments passed through.
        /// </summary>
        public event RoutedEventHandler Checked;

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Reserves 28 units of the control's height and floors both scroll-area sizes at 4.
            this.SV_Units.Height = Math.Max(4, sizeInfo.NewSize.Height - 28); // 項目 の表示領域 の高さ
            this.SV_Units.Width = Math.Max(4, sizeInfo.NewSize.Width);
            return;
        }

        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        private void OnCoreParentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A NewDevice change on the parent relayouts all plugin tiles.
            if (e.PropertyName.Equals("NewDevice")) this.Update();
            return;
        }
        
        private void OnCoreItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.Core == null) return;
            // IsUsed changes on a plugin rerun UpdateEnableds while a Core is bound.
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
            // Edits happen on a clone pre-marked as used, so the live plugin changes only through
            // Load.
            this.unitdialog.Core = view.Core.Clone();
            this.unitdialog.Core.IsUsed = true;
            // Yes is attached only for the span of DialogEnter.
            this.unitdialog.Yes += this.UnitDialog_Yes;
            App.MW.DialogEnter(this.unitdialog);
            this.unitdialog.Yes -= this.UnitDialog_Yes;
            return;
        }

        private void UnitDialog_Yes(object sender, RoutedEventArgs e)
        {
            IExModUnit unit = this.unitdialog.Core;
            List<IExModUnit> units = this.Core.Plugins.ToList();
            // A clone ID outside the current plugin list makes Yes return without an error, and
            // the edits are not applied.
            if (unit.ID < 0) return;
            if (unit.ID >= units.Count) return;

            IExModUnit core = units[unit.ID];

            // For CAN parents, node IDs 0 and 127 are refused, the event is marked handled, and
            // Load is skipped.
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
            }

            // Each analog input not listed in ValidAIs is turned off, and an unused module forces
            // all of its inputs off. For example, with IsUsed false, every AI ends up with IsUsed
            // false.
            for (int i = 0; i < unit.AIs.Count(); i++)
            {
                if (unit.ValidAIs.Contains(unit.AIs[i]) == false) unit.AIs[i].IsUsed = false;
                unit.AIs[i].IsUsed &= unit.IsUsed;
            }
            // Outputs follow the same rule against ValidAOs and the module's IsUsed.
            for (int i = 0; i < unit.AOs.Count(); i++)
            {
                if (unit.ValidAOs.Contains(unit.AOs[i]) == false) unit.AOs[i].IsUsed = false;
                unit.AOs[i].IsUsed &= unit.IsUsed;
            }

            // Copies the cleaned clone into the live plugin.
            core.Load(unit);
            return;
        }

        private void BN_ExPluginsCheck_Click(object sender, RoutedEventArgs e) => this.Checked?.Invoke(this, e);
    }
}
