/*
 * Shows each module of a hardware configuration in its own left-side tab, hosting one MCBaseIOView
 * per module. When Core changes, the tab list is grown to the module count, and each tab is then
 * either given its module or hidden. Tabs are reused across changes and never removed, so the tab
 * count only grows, and surplus tabs are kept collapsed with their views cleared. If Core becomes
 * null, the tabs are left exactly as they were.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Draverio.View.MotionControls.Configs;
using Draverio.Common.UI;
using Draverio.Common.MotionControls.Hardwares;

namespace Draverio.View.MotionControls.Configs
{
    /// <summary>
    /// MCHardwareConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class MCHardwareConfigView : UserControl
    {
        public MCHardwareConfigView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Defaults to null; OnCoreChanged treats null as "leave the tabs alone" rather than
        /// clearing them.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core",
                typeof(Common.MotionControls.Hardwares.IHardwareConfig),
                typeof(MCHardwareConfigView),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        public Common.MotionControls.Hardwares.IHardwareConfig Core
        {
            get
            {
                return (Common.MotionControls.Hardwares.IHardwareConfig)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }

        private static void OnPropertyChanged_Core(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as MCHardwareConfigView)?.OnCoreChanged(e);
        }

        /// <summary>
        /// Example: with 5 existing tabs and 3 modules, no tabs are created, tabs 0 to 2 get the
        /// modules' names and views, and tabs 3 and 4 are collapsed with a null view Core.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.Core == null)
                return;
            // Snapshots the modules into a list so that the count and the indexing below see the
            // same sequence.
            var modules = this.Core.Modules.ToList();
            // Only adds tabs and never removes them, so tabs left over from a larger configuration
            // are handled by the collapse branch in the next loop.
            while (this.UI_Tabs.Items.Count < modules.Count())
            {
                var item = new MTabLeftListItem();
                var view = new MCBaseIOView();
                item.Content = view;
                this.UI_Tabs.Items.Add(item);
            }
            // Every tab is assumed to hold an MCBaseIOView, which is true for the tabs created
            // above; any other item put into UI_Tabs would make item or view null here.
            for (var index = 0; index < this.UI_Tabs.Items.Count; index++)
            {
                var item = this.UI_Tabs.Items[index] as MTabLeftListItem;
                var view = item.Content as MCBaseIOView;
                // Surplus tabs are hidden rather than deleted, and their view loses its module so
                // that it no longer shows stale data.
                if (index >= modules.Count())
                {
                    view.Core = null;
                    item.Visibility = Visibility.Collapsed;
                    continue;
                }
                var module = modules[index];
                item.Header = module.Name;
                view.Core = module;
                // Set to visible again because a tab hidden by an earlier, smaller configuration
                // may now have a module.
                item.Visibility = Visibility.Visible;
            }
        }
    }
}
