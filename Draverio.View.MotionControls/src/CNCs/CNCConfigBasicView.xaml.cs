/*
 * Shows the basic settings of an ICNCConfig and opens two editing dialogs from grid buttons. Both
 * dialogs are created once in the constructor and reused on every click, so their Yes and No
 * handlers clear the dialog properties to let go of the edited objects. The return-to-zero dialog
 * edits the live configuration directly. The pitch dialog edits a clone, which is copied back only
 * on Yes.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.UI.DataGrids;

namespace Draverio.View.MotionControls.CNCs
{
    using BitSet = UInt64;
    using BitLen = Int32;
    using BitDat = UInt64;

    /// <summary> CNCConfig を表示/入力するためのユーザー コントロールです。
    /// 基本設定画面です。
    /// </summary>
    public partial class CNCConfigBasicView : UserControl
    {
        CNCJointsSettingDialog jointssettingdialog;
        CNCPitchsDialog pitchsdialog;

        public CNCConfigBasicView()
        {
            this.InitializeComponent();

            this.jointssettingdialog = new CNCJointsSettingDialog();
            this.pitchsdialog = new CNCPitchsDialog();

            // The joint dialog is given this.Core itself, so any change is already applied and
            // either answer only drops the reference.
            this.jointssettingdialog.Yes += (sender, e) =>
            {
                this.jointssettingdialog.Core = null;
            };
            this.jointssettingdialog.No += (sender, e) =>
            {
                this.jointssettingdialog.Core = null;
            };
            this.pitchsdialog.Yes += (sender, e) =>
            {
                // Load must run before OldCore is cleared, because OldCore is the only link back
                // to the original joint; the original is updated from the edited clone.
                this.pitchsdialog.OldCore.Load(this.pitchsdialog.Core);
                this.pitchsdialog.OldCore = null;
                this.pitchsdialog.Core = null;
            };
            this.pitchsdialog.No += (sender, e) =>
            {
                // On No the clone is discarded and the original joint keeps its earlier values.
                this.pitchsdialog.OldCore = null;
                this.pitchsdialog.Core = null;
            };
        }

        #region Core プロパティ
        public ICNCConfig Core
        {
            get { return (ICNCConfig)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
        DependencyProperty.Register("Core", typeof(ICNCConfig), typeof(CNCConfigBasicView),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CNCConfigBasicView)
                ((CNCConfigBasicView)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        private void OnReturnZeroSettingButtonClick(object sender, MDataGridControlGroupEventArgs<RoutedEventArgs> e)
        {
            this.jointssettingdialog.Core = this.Core;
            App.MW.DialogEnter(this.jointssettingdialog);
        }

        private void OnPitchSettingButtonClick(object sender, MDataGridControlGroupEventArgs<RoutedEventArgs> e)
        {
            // The clicked row's data must be a joint configuration; any other row data, including
            // null, is ignored.
            if (!(e.Data is IJointConfig))
                return;
            var oc = (IJointConfig)e.Data;
            var c = oc.Clone();
            this.pitchsdialog.OldCore = oc;
            this.pitchsdialog.Core = c;
            App.MW.DialogEnter(this.pitchsdialog);
        }
    }
}
