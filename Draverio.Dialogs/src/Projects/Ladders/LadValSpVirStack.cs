/*
 * A virtualizing stack panel that, once loaded, finds its enclosing LadValSpPopup and links the
 * two both ways. Its Popup property points to the popup, and the popup's Panel property points
 * back to the panel. Reassigning Popup first clears Panel on the previous popup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Ladders
{
    public class LadValSpVirStack : VirtualizingStackPanel
    {
        #region Constructor

        public LadValSpVirStack()
        {
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        #endregion

        #region Prop - Popup

        internal LadValSpPopup Popup
        {
            get => (LadValSpPopup)GetValue(PopupProperty);
            set => SetValue(PopupProperty, value);
        }
        private static void OnPropertyChanged_Popup(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValSpVirStack)
                (d as LadValSpVirStack).OnPopupChanged(e);
        }
        /// <summary>
        /// Moves the back-reference: the old popup loses its Panel and the new one gets this panel,
        /// so at most one panel stays linked per change.
        /// </summary>
        protected virtual void OnPopupChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is LadValSpPopup)
                (e.OldValue as LadValSpPopup).Panel = null;
            if (e.NewValue is LadValSpPopup)
                (e.NewValue as LadValSpPopup).Panel = this;
        }
        public static readonly DependencyProperty PopupProperty = DependencyProperty.Register(nameof(Popup), typeof(LadValSpPopup), typeof(LadValSpVirStack)
            , new PropertyMetadata(null, OnPropertyChanged_Popup));

        #endregion

        #region Load & Unload

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load. An ancestor that differs from the current Popup triggers
            // OnPopupChanged. Unloading leaves the link in place.
            Popup = this.FindAncestor<LadValSpPopup>();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
