/*
 * A dialog that lists virtual axes and keeps one of them as Core. Assigning Items makes its first
 * element Core. Creating a routine first checks Core with Assert. A failed check is shown as an
 * error message; a passing check opens the routine-creation dialog with the same Core object.
 * PlsVirtualAxisItemDataSelector picks an editor template for each axis item based on its edit
 * style.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Core.Programs.PlsBlocks;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Projects.PlsBlocks
{
    /// <summary>
    /// PlsVirtualAxisDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PlsVirtualAxisDialog : UserControl, Common.Dialogs.IDialog
    {
        public PlsVirtualAxisDialog()
        {
            InitializeComponent();
        }
        #region 依赖属性
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(IList<IPlsVirtualAxis>), typeof(PlsVirtualAxisDialog),
                                                                                              new PropertyMetadata(new List<IPlsVirtualAxis>(), new PropertyChangedCallback(OnPropertyChanged_Items)));
        /// <summary>
        /// Unlike Items, Core has no change callback, so replacing it triggers nothing in this
        /// dialog.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IPlsVirtualAxis), typeof(PlsVirtualAxisDialog),
                                                                                             new PropertyMetadata(null));
        #endregion
        #region 依赖属性的包装器
        public IList<IPlsVirtualAxis> Items
        {
            get { return (IList<IPlsVirtualAxis>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
        static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PlsVirtualAxisDialog plsvirtualaxisdialog)
                plsvirtualaxisdialog.OnItemsChanged(e);
        }
        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null or empty list leaves Core null. Otherwise the first axis becomes Core.
            Core = Items?.FirstOrDefault();
        }
        public IPlsVirtualAxis Core
        {
            get { return (IPlsVirtualAxis)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        #endregion
        public event RoutedEventHandler Yes, No;
        public object Title => App.LS["Dialog.PlsVirtualAxis"];
        private void BN_Yes_Click(object _sender, RoutedEventArgs _e)
        {
            Yes?.Invoke(this, _e);
        }
        private void BN_No_Click(object _sender, RoutedEventArgs _e)
        {
            No?.Invoke(this, _e);
        }
        private void BN_CreateSub_Click(object _sender, RoutedEventArgs _e)
        {
            string er = null;
            // Assert returns false and puts its message in er, which is then shown and stops the
            // creation.
            if(!Core.Assert(out er))
            {
                App.MW.ShowError(er);
                return;
            }
            // The same Core object is handed over. Setting Core on the new dialog runs its
            // name-generation code.
            App.MW.DialogEnter(new PlsVirtualAxisSubCreateDialog { Core = Core });
        }
    }
    /// <summary>
    /// The Int and Selection templates are set by whoever declares the selector. Either one can be
    /// null.
    /// </summary>
    public class PlsVirtualAxisItemDataSelector : DataTemplateSelector
    {
        public DataTemplate Int { get; set; }
        public DataTemplate Selection { get; set; }
        public override DataTemplate SelectTemplate(object _item, DependencyObject container)
        {
            // Items that are not PlsVirtualAxisItem fall back to the base selection.
            if (!(_item is PlsVirtualAxisItem virtualitem))
                return base.SelectTemplate(_item, container);
            switch (virtualitem.EditStyle)
            {
                // Bool items use the Selection template.
                case Enum_PlsVirtualAxisItemEditStyle.Bool:
                    return Selection;
                case Enum_PlsVirtualAxisItemEditStyle.Int:
                    return Int;
                // ReadOnly, Float and any unlisted style return null, so this selector supplies no
                // template for them.
                case Enum_PlsVirtualAxisItemEditStyle.ReadOnly:
                case Enum_PlsVirtualAxisItemEditStyle.Float:
                default:
                    return null;
            }
        }
    }
}
