/*
 * Hosts the DC page of an EtherCAT slave, together with a converter that enables controls only
 * when the operation mode is valid. The Config button hands a clone of the slave's selected mode
 * to a reused DCConfigDialog, so edits stay off the live mode until the user confirms. On Yes the
 * clone is loaded back into the selected mode. If the dialog also calculated a sync unit cycle and
 * the slave's parent is an IEtherCatConfig, that cycle is copied to the parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using Draverio.View.MotionControls.Dialogs;

namespace Draverio.View.MotionControls.EtherCats.Slaves
{
    /// <summary>
    /// DCPage.xaml の相互作用ロジック
    /// </summary>
    public partial class DCPage : UserControl
    {
        private DCConfigDialog dccfgdialog;

        public DCPage()
        {
            InitializeComponent();
        }

        //========================================================================================================================
        // 依存関係

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                "Core", typeof(IEtherCatSlave), typeof(DCPage),
                new PropertyMetadata(null, OnPropertyChanged_Core)
            );

        /// <summary>マシンを設定・取得します。</summary>
        public IEtherCatSlave Core {
            get { return (IEtherCatSlave)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DCPage) ((DCPage)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        //================================================================================

        private void BN_Config_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing opens without a slave and a selected mode, or while MonitorEnable is set.
            if (Core == null) return;
            if (Core.SelectedMode == null) return;
            if (Core.MonitorEnable) return;
            if (dccfgdialog == null) {
                dccfgdialog = new DCConfigDialog();
                dccfgdialog.Yes += DCConfigDialog_Yes;
            }
            dccfgdialog.EtherCatSlave = Core;
            // The dialog edits a clone, so cancelling leaves the selected mode untouched.
            dccfgdialog.Core = Core.SelectedMode.Clone();
            App.MW.DialogEnter(dccfgdialog);            
        }
        private void DCConfigDialog_Yes(object sender, RoutedEventArgs e)
        {
            try {
                // The same guards are repeated because the slave, its mode or the monitor flag may
                // have changed while the dialog was open.
                if (Core == null) return;
                if (Core.SelectedMode == null) return;
                if (Core.MonitorEnable) return;
                if (dccfgdialog.Core == null) return;
                Core.SelectedMode.Load(dccfgdialog.Core);

                // By this point the mode has already been loaded, so a missing Calculator or a
                // parent that is not an IEtherCatConfig only skips the cycle update.
                if (dccfgdialog.Calculator == null) return;
                if (!(Core.Parent is IEtherCatConfig)) return;
                ((IEtherCatConfig)Core.Parent).SyncUnitCycle = dccfgdialog.Calculator.SyncUnitCycle;
            }
            catch (Exception ex) {
                // Any failure is shown to the user as an error message instead of escaping the
                // event handler.
                App.MW.ShowUnder(ex.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
            }
            finally {
                // Runs on every path, including the early returns inside try, and clears the
                // dialog's references to the slave and to the clone.
                if (dccfgdialog != null) {
                    dccfgdialog.Core = null;
                    dccfgdialog.EtherCatSlave = null;
                }
            }
        }
    }

    [ValueConversion(typeof(IOpModeWrapper), typeof(bool))]
    public class ModeNotNullAndValid : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not an IOpModeWrapper, null included, gives false; ConvertBack is
            // not supported, so bindings using this converter must be one-way.
            if (!(value is IOpModeWrapper)) return false;
            var _data = (IOpModeWrapper)value;
            return _data.IsValid;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture){
            throw new NotSupportedException();
        }
    }
}
