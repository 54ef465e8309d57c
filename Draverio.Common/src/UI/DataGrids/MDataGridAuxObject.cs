/*
 * Exposes an enumerable data source as a dependency property on a framework element, so that
 * assigning a new source from code or a binding raises a change callback. The static callback
 * forwards the change to the instance's virtual OnItemsSourceChanged, which does nothing here and
 * is the point where a subclass can react.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 数据网格辅助对象（CLR），为了保证数据源发生更改时通知 MDataGrid 数据已更改，
    /// 而非只通知 MDataGridAuxObject，
    /// 必须由此类的实例转而作为 MDataGrid 的数据源，
    /// 而此类的实例本身则作为设计模式下的数据源。
    /// </summary>
    public class MDataGridAuxObject : FrameworkElement
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(MDataGridAuxObject),
            new PropertyMetadata(null, OnPropertyChanged_ItemsSource));
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        private static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the changed instance is recovered from d before the
            // change is passed on.
            if (d is MDataGridAuxObject)
                (d as MDataGridAuxObject).OnItemsSourceChanged(e);
        }
        protected virtual void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
