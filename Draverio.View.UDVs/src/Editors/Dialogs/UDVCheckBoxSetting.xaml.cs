/*
 * Edits the true/false Value of a checkbox or radio box object through the UI_Bool control. The
 * edited value is written back only when Core is replaced. At that point the outgoing object gets
 * UI_Bool's current value and the control collapses. Then the incoming object, if it is a checkbox
 * or radio box, is loaded into UI_Bool and the control is shown.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Drawing.Imaging;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs;
using Draverio.UDVs.Objects;
using Draverio.Common;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVCheckBoxSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVCheckBoxSetting : UserControl
    {
        public UDVCheckBoxSetting()
        {
            InitializeComponent();
        }

        #region Core

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
        (
            name: "Core",
            propertyType: typeof(IUDVObject),
            ownerType: typeof(UDVCheckBoxSetting),
            typeMetadata: new PropertyMetadata(null, OnPropertyChanged_Core)
        );
        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVCheckBoxSetting)
                (d as UDVCheckBoxSetting).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The save must come before LoadCore. LoadCore overwrites UI_Bool with the new
            // object's value, so reversing the order would copy the new object's value into the
            // old one. If the old and new values are both of other types or null, Visibility is
            // left as it was.
            if(e.OldValue is IUDVCheckBox || e.OldValue is IUDVRadioBox)
            {
                SaveCore(e.OldValue as IUDVObject);
                Visibility = Visibility.Collapsed;
            }
            if (e.NewValue is IUDVCheckBox || e.NewValue is IUDVRadioBox)
            {
                LoadCore();
                Visibility = Visibility.Visible;
            }
        }
        public void LoadCore()
        {
            // Reads from the Core property. Any other type leaves UI_Bool showing whatever it held
            // before.
            if (Core is IUDVCheckBox)
            {
                var source = Core as IUDVCheckBox;
                UI_Bool.SetUDVValue(source.Value);
            }
            else if (Core is IUDVRadioBox)
            {
                var source = Core as IUDVRadioBox;
                UI_Bool.SetUDVValue(source.Value);
            }
        }
        /// <summary>
        /// Takes the object as a parameter because at save time the outgoing object is no longer in
        /// Core. Objects of other types are ignored.
        /// </summary>
        public void SaveCore(IUDVObject core)
        {
            if (core is IUDVCheckBox)
            {
                (core as IUDVCheckBox).Value = UI_Bool.GetUDVValue();
            }
            else if (core is IUDVRadioBox)
            {
                (core as IUDVRadioBox).Value = UI_Bool.GetUDVValue();
            }
        }

        #endregion
    }
}
