/*
 * Holds a bound IFilterParams as the Core dependency property of this control. Setting Core runs
 * the static change callback, which forwards to the virtual OnCoreChanged; here that method
 * returns without acting and no events are subscribed on the parameters.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.Collection;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params
{
    /// <summary> フィルタ値計量機 UI 用 </summary>
    public partial class FilterView : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IFilterParams), typeof(FilterView),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary> 構自器の初期化 </summary>
        public FilterView()
        {
            InitializeComponent();
        }

        /// <summary> 制御機器 </summary>
        public IFilterParams Core
        {
            get { return (IFilterParams)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type check keeps the callback from forwarding to anything other than a
            // FilterView.
            if (d is FilterView) ((FilterView)d).OnCoreChanged(e);
            return;
        }

        /// <summary>
        /// Overridable so a derived view can react to a new Core.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            return;
        }
    }
}
