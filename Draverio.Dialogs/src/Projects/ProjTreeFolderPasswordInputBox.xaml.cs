/*
 * Checks a typed password against the stored MD5 password of a project tree folder. Folder and
 * Password are dependency properties, and binding a new Folder resets Password to a fresh
 * MD5String so an entry made for one folder never carries over to the next. Clicking the assert
 * button compares the two and reports the outcome through the AssertOk or AssertFailed delegates,
 * which the hosting code assigns.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Collection;
using Draverio.Common.Mains.ProjTrees;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// ProjTreeFolderPasswordInputBox.xaml 的交互逻辑
    /// </summary>
    public partial class ProjTreeFolderPasswordInputBox : UserControl
    {
        #region DP

        public static readonly DependencyProperty
            FolderProperty = DependencyProperty.Register(
                nameof(Folder), typeof(IProjTreeFolder), typeof(ProjTreeFolderPasswordInputBox),
                new PropertyMetadata(default(IProjTreeFolder),OnPropertyChanged_Folder));

        #endregion

        #region P

        public IProjTreeFolder Folder
        {
            get { return (IProjTreeFolder)GetValue(FolderProperty); }
            set { SetValue(FolderProperty, value); }
        }

        private static void OnPropertyChanged_Folder(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProjTreeFolderPasswordInputBox mtfpib)
            {
                mtfpib.OnFolderChanged(e);
            }
        }

        protected virtual void OnFolderChanged(DependencyPropertyChangedEventArgs e)
        {
            // Replacing the folder always clears the entered password, even when the same folder
            // instance is reassigned through a different binding path.
            Password = new MD5String();
        }

        #endregion

        #region DP
        public static readonly DependencyProperty
        PasswordProperty = DependencyProperty.Register(
            nameof(Password), typeof(MD5String), typeof(ProjTreeFolderPasswordInputBox),
            new PropertyMetadata(default(MD5String), OnPropertyChanged_Password));
        #endregion
         
        #region P

        public MD5String Password
        {
            get { return (MD5String)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        private static void OnPropertyChanged_Password(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProjTreeFolderPasswordInputBox mtfpib)
            {
                mtfpib.OnPasswordChanged(e);
            }
        }

        /// <summary>
        /// Empty hook; subclasses can override it to react to each password edit.
        /// </summary>
        protected virtual void OnPasswordChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion



        /// <summary>
        /// These are public delegate fields, not events, so outside code can assign, combine or
        /// invoke them directly; a null field simply means that outcome has no listener.
        /// </summary>
        public RoutedEventHandler AssertOk;
        public RoutedEventHandler AssertFailed;

        public ProjTreeFolderPasswordInputBox()
        {
            InitializeComponent();
        }
        
        private void BN_Assert_Click(object sender, RoutedEventArgs e)
        {
            // With no folder bound, clicking does nothing: neither AssertOk nor AssertFailed is
            // raised.
            if (Folder == null) return;
            // Equality is decided by MD5String.Equals on the folder's stored value, so the result
            // depends on how that type compares its digests.
            if(Folder.MD5Password.Equals(Password))
            {
                AssertOk?.Invoke(this, e);
            }
            else
            {
                AssertFailed?.Invoke(this, e);
            }
        }
    }
}
