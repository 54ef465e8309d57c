/*
 * Hosts a CsMonitorTable and passes calls on to it: Update rebuilds that table, and the viewport
 * query returns the table's visible monitor elements.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.View.CodeSys.Monitors
{
    /// <summary>
    /// PouMonitorView.xaml の相互作用ロジック
    /// </summary>
    public partial class PouMonitorView : UserControl, IMonitorViewport
    {
        public PouMonitorView()
        {
            InitializeComponent();
        }

        #region properties

        /// <summary>
        /// Changes here only reach the empty virtual OnCoreChanged; the table rebuilds itself from
        /// its own DataContext.
        /// </summary>
        public IPou Core
        {
            get => (IPou)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPou), typeof(PouMonitorView),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouMonitorView)
            {
                ((PouMonitorView)d).OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region function

        public void Update()
        {
            UI_Table.Update();
        }

        #endregion

        #region Interface::IMonitorViewport

        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles
        {
            get
            {
                // UI_Table is fetched on its dispatcher, and its Visibles then switches to the
                // grid's dispatcher itself, so this can be read from any thread.
                return ((IMonitorViewport)UI_Table.Dispatcher.Invoke(() => UI_Table)).Visibles;
            }
        }

        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs)
        {

        }
        #endregion

    }
}
