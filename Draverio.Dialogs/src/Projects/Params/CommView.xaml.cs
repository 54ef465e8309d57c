/*
 * Shows the communication settings of an IProjectParams as tabs: three serial-port tabs, a network
 * tab and a CAN tab. When Core changes, the control moves its CommInfosChanged subscription from
 * the old object to the new one and rebuilds tab headers and visibility, and the same rebuild runs
 * whenever that event fires. After each rebuild, and on every selection change, a hidden selected
 * tab is replaced by the first visible one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// CommView.xaml 的交互逻辑
    /// </summary>
    public partial class CommView : UserControl {

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IProjectParams), typeof(CommView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IProjectParams Core {
            get { return (IProjectParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is CommView) {
                ((CommView)d).OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            // Unsubscribing the old object stops it from refreshing this view after it has been
            // replaced; without this, events from the old object would still rebuild the tabs.
            if(e.OldValue is IProjectParams) {
                ((IProjectParams)e.OldValue).CommInfosChanged -= OnCommInfosChanged;
            }
            if(e.NewValue is IProjectParams) {
                ((IProjectParams)e.NewValue).CommInfosChanged += OnCommInfosChanged;
            }
            // With a null Core this returns at once, so headers and visibility keep their last
            // state.
            ShowAndRenameSupports();
        }

        #region COM Header Name

        /// <summary>
        /// Builds a tab header from ComIndex and the RS type; for example, ComIndex 2 with RS_485
        /// gives "COM 2(485)". Any other RS value adds no suffix, and a missing Info gives plain
        /// "COM".
        /// </summary>
        protected string GetHeaderName(IPLCCommParams com) {
            if(com.Info == null) {
                return "COM";
            }
            string rs = string.Empty;
            switch (com.Info.RS) {
                case Enum_RS.RS_232:
                    rs = "(232)";
                    break;
                case Enum_RS.RS_485:
                    rs = "(485)";
                    break;
                case Enum_RS.RS_422:
                    rs = "(422)";
                    break;
            }
            return string.Format("COM {0}{1}", com.Info.ComIndex, rs);
        }
        #endregion
        #region Tab show

        protected void ShowAndRenameSupports() {
            if(Core == null) { return; }
            // The three serial tabs map in order to Com232, Com485 and Com2.
            TI_Com0.Header = GetHeaderName(Core.Com232);
            TI_Com1.Header = GetHeaderName(Core.Com485);
            TI_Com2.Header = GetHeaderName(Core.Com2);

            // A port or network tab is shown only when its Info exists.
            TI_Com0.Visibility = Core.Com232.Info == null?
                Visibility.Collapsed:
                Visibility.Visible;
            TI_Com1.Visibility = Core.Com485.Info == null ?
                Visibility.Collapsed :
                Visibility.Visible;
            TI_Com2.Visibility = Core.Com2.Info == null ?
                Visibility.Collapsed :
                Visibility.Visible;
            TI_Net.Visibility = Core.Net.Info == null ?
                Visibility.Collapsed :
                Visibility.Visible;
            // A null NewDevice makes both comparisons false, which hides the CAN tab.
            TI_CAN.Visibility =
                (Core.NewDevice?.CANModule == true) ||
                (Core.NewDevice?.AttachCANModule == true) ?
                Visibility.Visible :
                Visibility.Collapsed;
            // Must follow the visibility updates so that a tab hidden above is not left selected.
            ReopenVisibledContent();
        }

        /// <summary>
        /// when some infos hide selected selection, it will reset the selection.
        /// </summary>
        protected void ReopenVisibledContent() {
            // Keeps the current selection when it is a visible FrameworkElement.
            if(UI_Tabs.SelectedItem is FrameworkElement) {
                if(((FrameworkElement)UI_Tabs.SelectedItem).Visibility == Visibility.Visible) {

                    return;
                }
            }
            // Otherwise selects the first visible tab in item order; if none is visible, the
            // selection is left as it was.
            foreach(object item in UI_Tabs.Items) {
                if(item is FrameworkElement) {
                    if(((FrameworkElement)item).Visibility == Visibility.Visible) {
                        // Setting SelectedItem raises SelectionChanged again, which re-enters this
                        // method, but that call returns at the first check because the new item is
                        // visible.
                        UI_Tabs.SelectedItem = item;
                        return;
                    }
                }
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Subscribed in OnCoreChanged, so it runs only for the currently bound object.
        /// </summary>
        private void OnCommInfosChanged(object sender, EventArgs e) {
            ShowAndRenameSupports();
        }
        #endregion

        #region Functions

        public CommView() {
            InitializeComponent();
        }

        #endregion
        #region Event
        /// <summary>
        /// Stops a selection change from leaving a hidden tab selected.
        /// </summary>
        private void UI_Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            ReopenVisibledContent();
        }

        #endregion
    }
}
