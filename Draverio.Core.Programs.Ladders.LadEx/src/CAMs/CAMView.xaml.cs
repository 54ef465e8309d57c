/*
 * Code-behind for a user control that edits a CAM's item table through an MDataGrid. The grid's
 * Creating event supplies a new CAMItem parented to Core, Created appends it to Core.Items, and
 * Executed passes grid commands to a command runner bound to the same list and factory. Core is a
 * dependency property, so it can be bound from XAML.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.CAMs
{
    /// <summary>
    /// CAMView.xaml の相互作用ロジック
    /// </summary>
    public partial class CAMView : UserControl, ILadExView
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(CAM), typeof(CAMView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public CAM Core { get { return (CAM)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CAMView) ((CAMView)(object)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        // ILadExView 実装
        ILadEx ILadExView.Core { get { return Core; } set { Core = (CAM)(object)value; } }

        public CAMView()
        {
            InitializeComponent();
        }

        // MDataGrid の "Creating" イベント
        private void MDataGrid_Creating(object sender, MDataGridCreateEventArgs e)
        {
            // Core should already be set when rows are created, because the item reaches the root
            // value factories through it.
            CAMItem item = new CAMItem(Core);
            e.NewItem = item;
        }

        // MDataGrid の "Created" イベント
        private void MDataGrid_Created(object sender, MDataGridCreateEventArgs e)
        {
            /* CAMItem 以外なら無視する */
            if ((e.NewItem is CAMItem) == false) return;

            /* 新しく作ったものを登録する */
            CAMItem item = (CAMItem)e.NewItem;
            Core.Items.Add(item);
        }

        // MDataGrid の "Executed" イベント
        private void MDataGrid_Executed(object sender, MDataGridCommandEventArgs e)
        {
            // The runner is disposed right after it runs one command. Its factory builds new items
            // under whatever Core is current.
            using (MDataGridCommandRunner<CAMItem> runner = new MDataGridCommandRunner<CAMItem>((MDataGrid)sender,
                Core.Items, () => new CAMItem(Core)))
            {
                runner.Execute(e);
            }
        }
    }
}
