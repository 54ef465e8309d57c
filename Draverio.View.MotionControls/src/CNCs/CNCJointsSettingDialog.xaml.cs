/*
 * Acts as the joint return-to-zero dialog: it implements IDialog, takes its Title by key from
 * App.LS, and exposes Core as the ICNCConfig being edited. The basic view sets Core to its live
 * configuration before entering the dialog and clears it when Yes or No is raised, so whatever is
 * changed through Core changes that configuration itself.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;

namespace Draverio.View.MotionControls.CNCs
{
    using BitSet = UInt64;
    using BitLen = Int32;
    using BitDat = UInt64;

    /// <summary> ジョイント原点設定ダイアログです。
    /// </summary>
    public partial class CNCJointsSettingDialog : UserControl, IDialog
    {
        public CNCJointsSettingDialog()
        {
            this.InitializeComponent();
        }

        #region Core プロパティ
        public ICNCConfig Core
        {
            get { return (ICNCConfig)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
        DependencyProperty.Register("Core", typeof(ICNCConfig), typeof(CNCJointsSettingDialog),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CNCJointsSettingDialog)
                ((CNCJointsSettingDialog)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// The title is looked up on every access rather than cached, so it is read from App.LS
        /// each time it is requested.
        /// </summary>
        public object Title { get { return App.LS["MC.CNCs.ReturnZeroSetting"]; } }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// The joints are edited in place, so closing only raises Yes.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }
    }
}
