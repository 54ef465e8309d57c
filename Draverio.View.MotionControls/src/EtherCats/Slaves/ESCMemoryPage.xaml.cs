/*
 * Lets the user switch ESC register rows on or off in bulk from the DG_ESCMemory grid. The enable
 * and disable handlers walk the grid's current selection and set IsEnable on each row, casting it
 * to IESCRegisterWrapper. A change of Core does no work of its own on this page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;

namespace Draverio.View.MotionControls.EtherCats.Slaves
{
    /// <summary>
    /// ESCMemoryPage.xaml の相互作用ロジック
    /// </summary>
    public partial class ESCMemoryPage : UserControl
    {
        public ESCMemoryPage()
        {
            InitializeComponent();
        }

        //========================================================================================================================
        // 依存関係

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                "Core", typeof(IEtherCatSlave), typeof(ESCMemoryPage),
                new PropertyMetadata(null, OnPropertyChanged_Core)
            );

        /// <summary>マシンを設定・取得します。</summary>
        public IEtherCatSlave Core {
            get { return (IEtherCatSlave)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ESCMemoryPage) ((ESCMemoryPage)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        //================================================================================

        private void OnEnableItems(object sender, RoutedEventArgs e)
        {
            // A missing or empty selection leaves every row as it is.
            if (DG_ESCMemory.SelectedItems == null
            || DG_ESCMemory.SelectedItems.Cast<object>().Count() == 0) return;
            foreach (var item in DG_ESCMemory.SelectedItems) {
                ((IESCRegisterWrapper)item).IsEnable = true;
            }
        }

        /// <summary>
        /// Mirror of OnEnableItems: every selected row gets IsEnable set to false, with the same
        /// early return on an empty selection.
        /// </summary>
        private void OnDisableItems(object sender, RoutedEventArgs e)
        {
            if (DG_ESCMemory.SelectedItems == null
            || DG_ESCMemory.SelectedItems.Cast<object>().Count() == 0) return;
            foreach (var item in DG_ESCMemory.SelectedItems) {
                ((IESCRegisterWrapper)item).IsEnable = false;
            }
        }
    }
}
