/*
 * Items panel that links itself to the MComboBoxPopup it sits inside when loaded and unlinks when
 * unloaded, so the popup can scroll it and hit-test its children.
 */
using System.Windows;

namespace Draverio.Common.UI.ComboBoxs
{
    public class MComboBoxVirStack : System.Windows.Controls.VirtualizingStackPanel
    {
        #region Popup屬性

        public static readonly DependencyProperty PopupProperty = DependencyProperty.Register("Popup", typeof(MComboBoxPopup), typeof(MComboBoxVirStack), new PropertyMetadata(null, OnPropertyChanged_Popup));
        internal MComboBoxPopup Popup
        {
            get { return (MComboBoxPopup)GetValue(PopupProperty); }
            set { SetValue(PopupProperty, value); }
        }
        private static void OnPropertyChanged_Popup(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxVirStack)
            {
                ((MComboBoxVirStack)d).OnPopupChanged(e);
            }
        }
        /// <summary>
        /// Mirrors MComboBoxPopup.OnPanelChanged: each side sets the other's property, so Popup and
        /// Panel point at each other.
        /// </summary>
        protected virtual void OnPopupChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MComboBoxPopup)
            {
                ((MComboBoxPopup)e.OldValue).Panel = null;
            }
            if (e.NewValue is MComboBoxPopup)
            {
                ((MComboBoxPopup)e.NewValue).Panel = this;
            }
        }
        #endregion              

        public MComboBoxVirStack()
        {
            // Linking happens on load rather than in the constructor, since the panel has visual
            // ancestors only once it is in the tree.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Popup = this.FindAncestor<MComboBoxPopup>();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Clearing Popup runs OnPopupChanged, which also clears the old popup's Panel.
            Popup = null;
        }
    }
}
