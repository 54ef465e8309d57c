/*
 * A WPF user control that shows one value-path list two ways: every item in a grid (UI_Excel) and
 * only the active items in a diagram (UI_Diagram). Setting Core selects its first list as List.
 * Setting List moves the event subscriptions from the old list to the new one, rebuilds the
 * diagram and refreshes the buttons. SelectedTimeline closes the previous timeline, opens the new
 * one and passes it to the diagram. Whenever Core, List, the timeline or the active items change,
 * Core[0].RebrushActiveItems runs, but only if Core is non-empty and a timeline is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Mains.ValLists.ValPaths;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.Wizard;
using Draverio.View.Mains.ValLists.ValPaths;

namespace Draverio.View.Mains.ValLists
{
    /// <summary>
    /// ValPathWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ValPathWindow : UserControl
    {

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IValPathSystem), typeof(ValPathWindow), new PropertyMetadata(null, OnPropertyChanged_Core));

        public IValPathSystem Core
        {
            get => (IValPathSystem)GetValue(CoreProperty); set => SetValue(CoreProperty, value);
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValPathWindow win)
            {
                win.OnCoreChanged(e);
            }
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only the first entry of Core is displayed. A null or empty Core sets List to null,
            // which clears the diagram and disables the buttons through OnListChanged. For
            // example, a Core holding three lists gives List = Core[0].
            List = Core != null && Core.Count > 0 ? Core[0] : null;
            // WPF does not raise the List callback when the new value equals the old one. So if
            // Core[0] is the same list as before, this is the only rebrush that runs.
            if (Core != null && Core.Count > 0 && SelectedTimeline != null)
            {
                Core[0].RebrushActiveItems(SelectedTimeline);
            }
        }

        public static readonly DependencyProperty ListProperty = DependencyProperty.Register(nameof(List), typeof(IValPathList), typeof(ValPathWindow), new PropertyMetadata(null, OnPropertyChanged_List));

        public IValPathList List
        {
            get => (IValPathList)GetValue(ListProperty); set => SetValue(ListProperty, value);
        }

        private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValPathWindow win)
            {
                win.OnListChanged(e);
            }
        }

        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e)
        {
            // The diagram is cleared first so it is rebuilt only from the new list's active items.
            UI_Diagram.Items.Clear();

            if (e.OldValue is IValPathList src0)
            {
                // Unhooking the old list keeps its later events from altering this control's
                // diagram or buttons.
                src0.CollectionChanged -= OnCollectionChanged;
                src0.ActivesChanged -= OnActivesChanged;
                UI_Excel.DataContext = null;
            }
            if (e.NewValue is IValPathList src1)
            {
                src1.CollectionChanged += OnCollectionChanged;
                src1.ActivesChanged += OnActivesChanged;
                // The grid is bound to a new tab item wrapping the list. RemoveItems and
                // BN_RemoveAll_Click later remove items through this wrapper.
                UI_Excel.DataContext = new ValPathTabItem(src1);

                for (int i = 0; i < src1.Count; i++)
                {
                    // Null entries are skipped. Only active items enter the diagram, the same set
                    // that OnActivesChanged later keeps in step.
                    if (src1[i]?.IsActive ?? false)
                    {
                        UI_Diagram.Items.Add(src1[i]);
                    }
                }


            }

            if (Core != null && Core.Count > 0 && SelectedTimeline != null)
            {
                Core[0].RebrushActiveItems(SelectedTimeline);
            }

            // This runs last, after the grid's DataContext is set, because UpdateEnable reads the
            // grid's selection.
            UpdateEnable();

        }

        public static readonly DependencyProperty SelectedTimelineProperty = DependencyProperty.Register(nameof(SelectedTimeline), typeof(IValPathTimeline), typeof(ValPathWindow), new PropertyMetadata(null, OnPropertyChanged_SelectedTimeline));

        public IValPathTimeline SelectedTimeline
        {
            get => (IValPathTimeline)GetValue(SelectedTimelineProperty); set => SetValue(SelectedTimelineProperty, value);
        }

        private static void OnPropertyChanged_SelectedTimeline(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValPathWindow win)
            {
                win.OnSelectedTimelineChanged(e);
            }
        }

        protected virtual void OnSelectedTimelineChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old timeline is closed before the new one is opened, so at most one timeline
            // managed here is open at a time.
            if (e.OldValue is IValPathTimeline old)
            {
                old.Close();
            }
            if (e.NewValue is IValPathTimeline next)
            {
                next.Open();
            }
            if (Core != null && Core.Count > 0 && SelectedTimeline != null)
            {
                Core[0].RebrushActiveItems(SelectedTimeline);
            }

            // Clicking this button sets SelectedTimeline to null, which re-enters this method and
            // disables the button again.
            BN_CloseTimeline.IsEnabled = SelectedTimeline != null;
            UI_Diagram.Timeline = SelectedTimeline;
        }


        public ValPathWindow()
        {
            InitializeComponent();
        }


        protected void UpdateEnable()
        {
            // With no Core or no List, all five buttons are disabled. Otherwise Create, Export and
            // Import are enabled, Remove needs a selected grid item, and RemoveAll needs a
            // non-empty list.
            if (Core == null || List == null)
            {
                BN_Create.IsEnabled = false;
                BN_Remove.IsEnabled = false;
                BN_RemoveAll.IsEnabled = false;
                BN_Export.IsEnabled = false;
                BN_Import.IsEnabled = false;
                return;
            }
            IValPathItem now = UI_Excel.GetSelectedItem();

            BN_Create.IsEnabled = true;
            BN_Remove.IsEnabled = now != null;
            BN_RemoveAll.IsEnabled = List.Count > 0;
            BN_Export.IsEnabled = true;
            BN_Import.IsEnabled = true;
        }

        public IValPathTabItem GetTabItem() => UI_Excel.TabItem;
        public IEnumerable<IValPathItem> GetSelectedItems() => UI_Excel.GetSelectedItems();
        public void RemoveItems(IEnumerable<IValPathItem> items)
        {
            // Null or empty input returns without showing any prompt.
            if (items == null || items.Count() == 0)
            {
                return;
            }
            // One item gets a prompt naming it through the format resource. Several items get a
            // generic prompt. Either way removal happens only on Yes.
            if (items.Count() == 1)
            {
                IValPathItem one = items.FirstOrDefault();
                if (App.MW.ShowYesNo(string.Format(Draverio.Common.Properties.Resources.Format_QuestDeleteValPath_0Address, one.Name)) == Enum_MessageBoxResult.Yes)
                {
                    UI_Excel.TabItem.Remove(one);
                }
            }
            else
            {
                if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Message_QuestDeleteSelectedValPath) == Enum_MessageBoxResult.Yes)
                {
                    UI_Excel.TabItem.Remove(items);
                }
            }
        }

        /// <summary>
        /// Both methods go straight to the diagram: one returns its current core, the other asks it
        /// for a new core.
        /// </summary>
        public MQuickTendencyBoxCore GetVPSBoxCore() => UI_Diagram.Core;
        public MQuickTendencyBoxCore NewVPSBoxCore() => UI_Diagram.NewCore();


        #region //EvenetHandling

        /// <summary>
        /// Any change in the list's size can change whether RemoveAll is enabled.
        /// </summary>
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateEnable();
        }
        private void OnActivesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Reset empties the diagram and returns without a rebrush.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                UI_Diagram.Items.Clear();
                return;
            }
            else
            {
                // Removals are applied before additions, so a replace event carrying both old and
                // new items leaves the diagram with only the new ones.
                if (e.OldItems != null)
                {
                    foreach (IValPathItem item in e.OldItems)
                    {
                        UI_Diagram.Items.Remove(item);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (IValPathItem item in e.NewItems)
                    {
                        UI_Diagram.Items.Add(item);
                    }
                }
            }
            if (Core != null && Core.Count > 0 && SelectedTimeline != null)
            {
                Core[0].RebrushActiveItems(SelectedTimeline);
            }
        }

        private void BN_Create_Click(object sender, RoutedEventArgs e)
        {
            // Item creation is handed to the wizard system with the value-path wizard kind.
            App.MC.WS.Start(Enum_IWizardSystem.ValPath);
        }
        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            // An empty selection returns here before RemoveItems, which checks for empty input
            // again.
            IEnumerable<IValPathItem> items = UI_Excel.GetSelectedItems();
            if (items == null || items.Count() == 0)
            {
                return;
            }

            RemoveItems(items);
        }
        private void BN_RemoveAll_Click(object sender, RoutedEventArgs e)
        {
            if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Message_QuestDeleteAllValPaths) == Enum_MessageBoxResult.Yes)
            {
                // ToList copies the items first, so Remove works on a fixed snapshot rather than
                // the live collection it is changing.
                UI_Excel.TabItem.Remove(UI_Excel.TabItem.List.ToList());
            }
        }

        private void BN_Export_Click(object sender, RoutedEventArgs e)
        {
            // Export and import are dispatched as application commands rather than handled here.
            App.MC.Execute(Enum_MUICommand.ExportChart);
        }

        private void BN_Import_Click(object sender, RoutedEventArgs e)
        {
            App.MC.Execute(Enum_MUICommand.ImportChart);
        }

        /// <summary>
        /// A change in grid selection can change whether Remove is enabled.
        /// </summary>
        private void UI_Excel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateEnable();
        }

        private void BN_CloseTimeline_Click(object sender, RoutedEventArgs e)
        {
            // Setting this to null closes the current timeline, disables this button and clears
            // the diagram's timeline through OnSelectedTimelineChanged.
            SelectedTimeline = null;
        }

        #endregion //EvenetHandling

    }
}
