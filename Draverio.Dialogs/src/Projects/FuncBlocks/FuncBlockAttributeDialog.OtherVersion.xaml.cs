/*
 * A dialog body for editing a function block's attributes. Setting the Core dependency property
 * recomputes IsToUnvisible, which is true only when a block is present and its IsVisibled flag is
 * false. The Yes and No buttons do not act themselves. They raise the Yes and No events with the
 * dialog as sender, leaving applying and closing to whoever hosts it. Title comes from the App.LS
 * lookup by key.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.FuncBlocks;
using UI = System.Windows.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.FuncBlocks
{
    /// <summary>
    /// FuncBlockAttributeDialog.xaml 的互動邏輯
    /// </summary>
    public partial class FuncBlockAttributeDialog : UI.UserControl, IDialog
    {
        #region DependencyProperties

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IFuncBlock), typeof(FuncBlockAttributeDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IFuncBlock Core { get { return (IFuncBlock)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FuncBlockAttributeDialog)
            {
                FuncBlockAttributeDialog v = (FuncBlockAttributeDialog)d;
                v.OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // With no block, the result is null, which is not equal to false, so IsToUnvisible is
            // false. A block with IsVisibled true also gives false.
            IsToUnvisible = Core?.IsVisibled == false;
        }

        public static readonly DependencyProperty IsToUnvisibleProperty = DependencyProperty.Register("IsToUnvisible", typeof(bool), typeof(FuncBlockAttributeDialog), new PropertyMetadata(false));
        public bool IsToUnvisible { get { return (bool)GetValue(IsToUnvisibleProperty); } set { SetValue(IsToUnvisibleProperty, value); } }

        #endregion

        public FuncBlockAttributeDialog()
        {
            this.InitializeComponent();
        }

        public object Title
        {
            get { return App.LS["Dialog.FuncBlocks.Attributes"]; }
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        #region UIs

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing. The button's routed arguments are passed
            // on unchanged.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        #endregion
    }
}
