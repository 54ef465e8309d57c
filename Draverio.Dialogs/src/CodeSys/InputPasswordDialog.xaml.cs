/*
 * Shows a password prompt as a dialog control. Password and IsCanceled are bindable dependency
 * properties whose change callbacks lead to empty virtual hooks. GetOriginPassword returns the raw
 * text of UI_PasswordBox. The Yes and No buttons do nothing but raise matching events, leaving the
 * response to whoever subscribes.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Libraries;
using Draverio.Common.Commands;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.CodeSys
{
    /// <summary>
    /// InputPasswordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class InputPasswordDialog : UserControl, IDialog
    {
        /// <summary>
        /// Each property passes its changes through a static callback to a protected virtual hook,
        /// so a subclass can react by overriding OnPasswordChanged or OnIsCanceledChanged;
        /// IsCanceled starts as false.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(
            nameof(Password), typeof(MD5String), typeof(InputPasswordDialog), new PropertyMetadata(default(MD5String), OnPropertyChanged_Password)  );
        public static readonly DependencyProperty IsCanceledProperty = DependencyProperty.Register(
            nameof(IsCanceled), typeof(bool), typeof(InputPasswordDialog), new PropertyMetadata(false, OnPropertyChanged_IsCanceled)  );



        public InputPasswordDialog()
        {
            InitializeComponent();
        }



        /// <summary>
        /// 这里填写的密码。
        /// </summary>
        public MD5String Password
        {
            get => (MD5String)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }
        private static void OnPropertyChanged_Password(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InputPasswordDialog t)
            {
                t.OnPasswordChanged(e);
            }
        }
        protected virtual void OnPasswordChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public bool IsCanceled
        {
            get => (bool)GetValue(IsCanceledProperty);
            set => SetValue(IsCanceledProperty, value);
        }
        private static void OnPropertyChanged_IsCanceled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InputPasswordDialog t)
            {
                t.OnIsCanceledChanged(e);
            }
        }
        protected virtual void OnIsCanceledChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Title is looked up in App.LS under a fixed key each time it is read, with no caching.
        /// </summary>
        public object Title => App.LS["Dialog.CodeSys.InputPassword"];





        /// <summary>
        /// 获得当前输入的密码的原始值。
        /// </summary>
        public string GetOriginPassword() => UI_PasswordBox.Password;





        /// <summary>
        /// Each event is raised with the dialog as sender and the button's own RoutedEventArgs, and
        /// the null-conditional call means a click with no subscriber does nothing.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
