/*
 * Edits the replace entries of a dock panel and supplies converters for dock directions. Setting
 * Core to an IUDVDockPanel shows the control, fills Docks with the IUDVDockPanelReplace items of
 * its ReplaceCollection and empties DiscardDocks. Moving Core away from a dock panel hides the
 * control and writes a result into each item's NewId: its index in Docks, or -1 for items in
 * DiscardDocks. Edits therefore reach the entries only when Core changes again. Dock2String maps
 * nullable Dock values to display labels and back, and Dock2StringList supplies the same labels as
 * a fixed list.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Collections.ObjectModel;
namespace Draverio.View.UDVs.Editors.Dialogs
{
    using Dock = System.Windows.Controls.Dock;
    /// <summary>
    /// UDVDockSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVDockSetting : UserControl
    {
        /// <summary>
        /// Any IUDVObject is accepted, but OnCoreChanged acts only on values that are
        /// IUDVDockPanel.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVDockSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        public UDVDockSetting()
        {
            this.InitializeComponent();
            // Each instance gets its own collections because the List given as the metadata
            // default is a single object shared by every control. Without these assignments, all
            // instances would edit the same list.
            Docks = new ObservableCollection<IUDVDockPanelReplace>();
            DiscardDocks = new ObservableCollection<IUDVDockPanelReplace>();
        }
        public IUDVObject Core
        {
            get
            {
                return (IUDVObject)GetValue(CoreProperty);
            }
            set
            {
                SetValue(CoreProperty, value);
            }
        }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDockSetting)
                ((UDVDockSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// The old panel is handled before the new one is loaded because loading clears Docks and
        /// DiscardDocks. In the other order, NewId would be taken from the new panel's items
        /// instead of the edited ones.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVDockPanel)
            {
                IUDVDockPanel core = (IUDVDockPanel)e.OldValue;
                // The control collapses whenever Core leaves a dock panel. If the new value is not
                // a dock panel it stays collapsed; a dock panel makes it visible again below.
                this.Visibility = System.Windows.Visibility.Collapsed;
                // Each entry's position in Docks becomes its NewId, so three entries get 0, 1 and
                // 2 in their current list order.
                for (int i = 0; i < Docks.Count(); i++)
                {
                    Docks[i].NewId = i;
                }
                // Entries in DiscardDocks get -1, which keeps them apart from the 0-based
                // positions that kept entries receive.
                foreach(IUDVDockPanelReplace one in this.DiscardDocks)
                    one.NewId = -1;
            }
            if (e.NewValue is IUDVDockPanel)
            {
                IUDVPanelReplaceCollection docks = ((IUDVDockPanel)e.NewValue).ReplaceCollection;
                this.Visibility = System.Windows.Visibility.Visible;
                // Both lists are emptied even when the panel's ReplaceCollection is null, so
                // nothing from the previous panel remains.
                Docks.Clear();
                DiscardDocks.Clear();
                if (docks != null)
                    for (int i = 0; i < docks.Count; i++)
                    {
                        // Items that are not IUDVDockPanelReplace are skipped, so Docks can hold
                        // fewer items than docks.Count.
                        IUDVDockPanelReplace row = docks[i] as IUDVDockPanelReplace;
                        if (row != null)
                            Docks.Add(row);
                    }
            }
        }
        public static readonly DependencyProperty FullCoreProperty = DependencyProperty.Register("FullCore", typeof(IUDVObject), typeof(UDVDockSetting), new PropertyMetadata(null, OnPropertyChanged_FullCore));
        public IUDVObject FullCore
        {
            get
            {
                return (IUDVObject)GetValue(FullCoreProperty);
            }
            set
            {
                SetValue(FullCoreProperty, value);
            }
        }
        static private void OnPropertyChanged_FullCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDockSetting)
                ((UDVDockSetting)d).OnFullCoreChanged(e);
        }
        protected virtual void OnFullCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty DocksProperty = DependencyProperty.Register("Docks", typeof(IList<IUDVDockPanelReplace>), typeof(UDVDockSetting), new PropertyMetadata(new List<IUDVDockPanelReplace>(), OnPropertyChanged_Docks));
        public IList<IUDVDockPanelReplace> Docks
        {
            get
            {
                return (IList<IUDVDockPanelReplace>)GetValue(DocksProperty);
            }
            set
            {
                SetValue(DocksProperty, value);
            }
        }
        static private void OnPropertyChanged_Docks(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDockSetting)
                ((UDVDockSetting)d).OnDocksChanged(e);
        }
        protected virtual void OnDocksChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty DiscardDocksProperty = DependencyProperty.Register("DiscardDocks", typeof(IList<IUDVDockPanelReplace>), typeof(UDVDockSetting), new PropertyMetadata(new List<IUDVDockPanelReplace>(), OnPropertyChanged_DiscardDocks));
        public IList<IUDVDockPanelReplace> DiscardDocks
        {
            get
            {
                return (IList<IUDVDockPanelReplace>)GetValue(DiscardDocksProperty);
            }
            set
            {
                SetValue(DiscardDocksProperty, value);
            }
        }
        static private void OnPropertyChanged_DiscardDocks(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDockSetting)
                ((UDVDockSetting)d).OnDiscardDocksChanged(e);
        }
        protected virtual void OnDiscardDocksChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        private void BN_Up_Click(object sender, RoutedEventArgs e)
        {

        }
        private void BN_Down_Click(object sender, RoutedEventArgs e)
        {

        }
    }
    [ValueConversion(typeof(Dock?), typeof(String))]
    public class Dock2String : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// A null or non-Dock value gets the fallback label, which is also the first entry
        /// Dock2StringList returns.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Dock? d = value as Dock?;
            if (d != null)
            {
                switch (d)
                {
                    case Dock.Left: return "向左";
                    case Dock.Right: return "向右";
                    case Dock.Top: return "向上";
                    case Dock.Bottom: return "向下";
                }
            }
            return "默认";
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is the inverse of Convert for the four direction labels. The fallback label,
            // any other text, or null all give null, meaning no Dock.
            switch (value?.ToString())
            {
                case "向左": return Dock.Left;
                case "向右": return Dock.Right;
                case "向上": return Dock.Top;
                case "向下": return Dock.Bottom;
                default: return null;
            }
        }
    }
    [ValueConversion(typeof(Dock?), typeof(String))]
    public class Dock2StringList : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The input is ignored; the same five labels come back in order: fallback, Left, Right,
        /// Top, Bottom. Each label matches a string Dock2String produces.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new string[] { "默认", "向左", "向右", "向上", "向下" };
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
