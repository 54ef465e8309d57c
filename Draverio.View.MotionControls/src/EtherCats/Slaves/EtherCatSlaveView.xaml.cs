/*
 * Exposes the slave shown by this view as the Core dependency property. Every change of Core,
 * including a change to null, goes through the static callback to the virtual OnCoreChanged. That
 * method does nothing here; it is the place where a subclass can react to a new slave.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.MotionControls.Bus;

namespace Draverio.View.MotionControls.EtherCats.Slaves
{
    /// <summary>
    /// EtherCatSlaveView.xaml の相互作用ロジック
    /// </summary>
    public partial class EtherCatSlaveView : UserControl
    {
        public EtherCatSlaveView()
        {
            InitializeComponent();
        }

        //========================================================================================================================
        // 依存関係

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                "Core", typeof(IEtherCatSlave), typeof(EtherCatSlaveView),
                new PropertyMetadata(null, OnPropertyChanged_Core)
            );

        /// <summary>マシンを設定・取得します。</summary>
        public IEtherCatSlave Core {
            get { return (IEtherCatSlave)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EtherCatSlaveView) ((EtherCatSlaveView)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
