/*
 * Shows a function block's attributes for editing and raises Yes or No for the host to decide.
 * Setting Core recomputes IsToUnvisible, which starts hidden variables expanded for blocks that
 * are not visible; it stays an ordinary settable property, so the UI can toggle it afterwards.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Values;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.FuncBlocks
{
    /// <summary>
    /// FuncBlockAttribute:
    /// 函数块属性窗口。
    /// </summary>
    public partial class FuncBlockAttributeDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core),
            typeof(IFuncBlock), typeof(FuncBlockAttributeDialog),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        public static readonly DependencyProperty IsToUnvisibleProperty = DependencyProperty.Register(nameof(IsToUnvisible),
            typeof(bool), typeof(FuncBlockAttributeDialog),
            new PropertyMetadata(false));

        public FuncBlockAttributeDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The title is looked up in the localized string table by this key each time it is read.
        /// </summary>
        public object Title => App.LS["Dialog.FuncBlocks.Attributes"];

        /// <summary>
        /// 当前绑定的函数块。
        /// </summary>
        public IFuncBlock Core
        {
            get { return (IFuncBlock)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FuncBlockAttributeDialog s)
                s.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // IsVisibled false gives true; IsVisibled true gives false; a null Core also gives
            // false, since comparing the resulting null with false is false.
            IsToUnvisible = Core?.IsVisibled == false;
        }

        /// <summary>
        /// 展开以显示隐藏变量。
        /// </summary>
        public bool IsToUnvisible
        {
            get { return (bool)GetValue(IsToUnvisibleProperty); }
            set { SetValue(IsToUnvisibleProperty, value); }
        }

        /// <summary>
        /// 当按下确定按钮时触发。
        /// </summary>
        public event RoutedEventHandler? Yes;
        /// <summary>
        /// 当按下否定按钮时触发。
        /// </summary>
        public event RoutedEventHandler? No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}
