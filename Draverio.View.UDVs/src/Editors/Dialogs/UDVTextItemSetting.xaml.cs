/*
 * Edits one text item of a parent text object by moving its source value between the item's Getter
 * and the UI_TextSource editor. When Core is assigned, the new item's Getter is loaded into the
 * editor; when Core is replaced, or the control becomes hidden, the editor's value is written back
 * into the item's Getter. CoreParent's flags decide whether the editor is shown and whether values
 * move at all. So CoreParent has to be set before Core for the load to happen. A non-null Core
 * makes the control visible, and clearing Core collapses it.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVTextItemSetting.xaml 的互動邏輯
    /// </summary>
    public partial class UDVTextItemSetting : UserControl
    {
        public UDVTextItemSetting()
        {
            InitializeComponent();
        }

        #region Dependency Properties

        public IUDVObject CoreParent
        {
            get { return (IUDVObject)GetValue(CoreParentProperty); }
            set { SetValue(CoreParentProperty, value); }
        }
        /// <summary>
        /// Defaults to null; each change goes through OnPropertyChanged_CoreParent and updates the
        /// visibility of the source editor.
        /// </summary>
        public static readonly DependencyProperty CoreParentProperty = DependencyProperty.Register("CoreParent", typeof(IUDVObject),
            typeof(UDVTextItemSetting), new PropertyMetadata(null, OnPropertyChanged_CoreParent));
        private static void OnPropertyChanged_CoreParent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback only forwards to the virtual instance handler, so subclasses can
            // change the behaviour by overriding OnCoreParentChanged.
            if (d as UDVTextItemSetting == null) return; ((UDVTextItemSetting)d).OnCoreParentChanged(e);
        }
        protected virtual void OnCoreParentChanged(DependencyPropertyChangedEventArgs e)
        {
            // Date-time and ASCII texts hide the source editor (their own panels edit the source); a
            // null parent hides it too.
            if (CoreParent == null || (CoreParent.Flags & Enum_UDVFlag.DateTime) != 0 || (CoreParent.Flags & Enum_UDVFlag.Ascii) != 0)
                this.UI_TextSource.Visibility = Visibility.Collapsed;
            else this.UI_TextSource.Visibility = Visibility.Visible;
        }

        public IUDVTextItem Core
        {
            get { return (IUDVTextItem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVTextItem),
            typeof(UDVTextItemSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d as UDVTextItemSetting == null) return; ((UDVTextItemSetting)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The outgoing item is handled before the incoming one because both share
            // UI_TextSource. Loading the new value first would write the new item's text into the
            // old item.
            if(e.OldValue is IUDVTextItem)
            {
                IUDVTextItem oldItem = (IUDVTextItem)e.OldValue;
                // Only when the parent is neither a date-time nor an ASCII text is the source panel
                // shown, so only then is its value written back to the outgoing item before the
                // switch.
                if(CoreParent != null && (CoreParent.Flags & Enum_UDVFlag.DateTime) == 0 && (CoreParent.Flags & Enum_UDVFlag.Ascii) == 0 && (CoreParent.Flags & Enum_UDVFlag.DateTime) == 0)
                    oldItem.Getter = UI_TextSource.GetUDVValue<string>();
                // Clearing Core, as the container's Reset does, leaves this branch as the last
                // step, so the control ends up collapsed.
                this.Visibility = Visibility.Collapsed;
            }
            if(e.NewValue is IUDVTextItem)
            {
                IUDVTextItem newItem = (IUDVTextItem)e.NewValue;
                // When the condition fails, the editor is not reloaded and keeps whatever it held
                // before.
                if (CoreParent != null && (CoreParent.Flags & Enum_UDVFlag.DateTime) == 0 && (CoreParent.Flags & Enum_UDVFlag.Ascii) == 0 && (CoreParent.Flags & Enum_UDVFlag.DateTime) == 0)
                    UI_TextSource.SetUDVValue(newItem.Getter);
                this.Visibility = Visibility.Visible;
            }
        }

        public bool IsSourceReadOnly
        {
            get { return (bool)GetValue(IsSourceReadOnlyProperty); }
            set { SetValue(IsSourceReadOnlyProperty, value); }
        }
        public static readonly DependencyProperty IsSourceReadOnlyProperty = DependencyProperty.Register("IsSourceReadOnly", typeof(bool),
            typeof(UDVTextItemSetting), new PropertyMetadata(false, OnPropertyChanged_IsSourceReadOnly));
        private static void OnPropertyChanged_IsSourceReadOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d as UDVTextItemSetting == null) return; ((UDVTextItemSetting)d).OnIsSourceReadOnlyChanged(e);
        }
        protected virtual void OnIsSourceReadOnlyChanged(DependencyPropertyChangedEventArgs e)
        {
            return;
        }

        #endregion

        #region Inheritances

        /// <summary>
        /// Saves the editor's value into the current item when the control is hidden without Core
        /// being replaced. Nothing is written unless both Core and CoreParent are set and the
        /// parent has neither flag, which is the same test that decides whether the editor is
        /// shown.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UserControl.IsVisibleProperty && !this.IsVisible && Core != null && CoreParent != null)
                if ((CoreParent.Flags & Enum_UDVFlag.DateTime) == 0 && (CoreParent.Flags & Enum_UDVFlag.Ascii) == 0)
                    Core.Getter = UI_TextSource.GetUDVValue<string>();
        }

        #endregion

    }
}
