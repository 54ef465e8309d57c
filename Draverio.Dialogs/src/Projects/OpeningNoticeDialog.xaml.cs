/*
 * Shows notices before a project is opened and decides whether OK may proceed, based on flags and
 * state held by an OpeningNoticeCore that the host assigns. Each time the control becomes visible,
 * both password entries and their messages are cleared, and OK is disabled when a main-program
 * ladder password is flagged. The main-program password button checks its entry against the
 * project and, on success, reruns the OK rule of OnCoreChanged. OK checks the project password
 * before marking it asserted and raising Yes, while the version-info buttons only forward their
 * clicks.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Media;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// OpeningNoticeDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class OpeningNoticeDialog : System.Windows.Controls.UserControl, IDialog
    {
        public OpeningNoticeDialog()
        {
            InitializeComponent();
        }

        #region DependencyProperty

        #region Core

        /// <summary>
        /// Core must already be set when the control becomes visible, because the visibility
        /// handler reads Core.E.
        /// </summary>
        public OpeningNoticeCore Core { get { return (OpeningNoticeCore)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(OpeningNoticeCore), typeof(OpeningNoticeDialog), new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OpeningNoticeDialog) ((OpeningNoticeDialog)d).OnCoreChanged(e);
        }

        /// <summary>
        /// OK is enabled only when Core is set, no later-version barrier applies, and neither
        /// LicenseInvalid nor PCKeyCodeNotMatch is set in E. Each flag is tested by masking, so
        /// other flags in E do not affect this. The check runs when Core is replaced and when the
        /// main-program password is accepted. Changing fields of the same Core does not re-evaluate it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            this.BN_Yes.IsEnabled = this.Core != null
                                    && !this.Core.IsLaterVersionBarrier
                                    && (this.Core.E & Enum_OpeningNoticeDialog.LicenseInvalid) == Enum_OpeningNoticeDialog.None
                                    && (this.Core.E & Enum_OpeningNoticeDialog.PCKeyCodeNotMatch) == Enum_OpeningNoticeDialog.None;
        }
        
        #endregion Core

        #region Password

        public MD5String Password { get { return (MD5String)GetValue(PasswordProperty); } set { SetValue(PasswordProperty, value); } }

        /// <summary>
        /// Defaults to null but is reset to an MD5String of an empty string on every show, so
        /// BN_Yes_Click can call Equals on it once the dialog has been shown.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(MD5String), typeof(OpeningNoticeDialog), new PropertyMetadata(null, OnPropertyChanged_Password));

        private static void OnPropertyChanged_Password(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OpeningNoticeDialog) ((OpeningNoticeDialog)d).OnPasswordChanged(e);
        }

        protected virtual void OnPasswordChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion Password

        #region PasswordDismatchMessage

        /// <summary>
        /// Empty means no error. BN_Yes_Click fills it on a mismatch, and only the next show clears
        /// it again.
        /// </summary>
        public string PasswordDismatchMessage { get { return (string)GetValue(PasswordDismatchMessageProperty); } set { SetValue(PasswordDismatchMessageProperty, value); } }

        public static readonly DependencyProperty PasswordDismatchMessageProperty = DependencyProperty.Register("PasswordDismatchMessage", typeof(string), typeof(OpeningNoticeDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_PasswordDismatchMessage));

        private static void OnPropertyChanged_PasswordDismatchMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OpeningNoticeDialog) ((OpeningNoticeDialog)d).OnPasswordDismatchMessageChanged(e);
        }

        protected virtual void OnPasswordDismatchMessageChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion PasswordDismatchMessage

        #region MainProgramPassword

        public MD5String MainProgramPassword { get { return (MD5String)GetValue(MainProgramPasswordProperty); } set { SetValue(MainProgramPasswordProperty, value); } }

        public static readonly DependencyProperty MainProgramPasswordProperty = DependencyProperty.Register("MainProgramPassword", typeof(MD5String), typeof(OpeningNoticeDialog), new PropertyMetadata(null, OnPropertyChanged_MainProgramPassword));

        private static void OnPropertyChanged_MainProgramPassword(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OpeningNoticeDialog) ((OpeningNoticeDialog)d).OnMainProgramPasswordChanged(e);
        }

        protected virtual void OnMainProgramPasswordChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion MainProgramPassword

        #region MainProgramPasswordDismatchMessage

        /// <summary>
        /// Holds either the mismatch text or the accept text; the colour of TL_MainPw_Message, red
        /// or dark green, tells them apart.
        /// </summary>
        public string MainProgramPasswordDismatchMessage { get { return (string)GetValue(MainProgramPasswordDismatchMessageProperty); } set { SetValue(MainProgramPasswordDismatchMessageProperty, value); } }

        public static readonly DependencyProperty MainProgramPasswordDismatchMessageProperty = DependencyProperty.Register("MainProgramPasswordDismatchMessage", typeof(string), typeof(OpeningNoticeDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_MainProgramPasswordDismatchMessage));

        private static void OnPropertyChanged_MainProgramPasswordDismatchMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OpeningNoticeDialog) ((OpeningNoticeDialog)d).OnMainProgramPasswordDismatchMessageChanged(e);
        }

        protected virtual void OnMainProgramPasswordDismatchMessageChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        
        #endregion MainProgramPasswordDismatchMessage

        #endregion DependencyProperty

        #region IDialog メンバー

        public object Title { get { return App.LS["Dialog.OpeningNotice"]; } }

        #endregion

        public event RoutedEventHandler Yes;

        public event RoutedEventHandler No;

        /// <summary>
        /// LowerMore and LaterMore only forward the more-info button clicks; this class does
        /// nothing else for them.
        /// </summary>
        public event RoutedEventHandler LowerMore;

        public event RoutedEventHandler LaterMore;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Runs on every show. Since Core is assigned beforehand, OnCoreChanged has already set
            // OK, and this block can then turn it off.
            if (e.Property == UIElement.IsVisibleProperty && IsVisible)
            {
                this.Password = new MD5String(string.Empty);
                this.PasswordDismatchMessage = string.Empty;

                this.MainProgramPassword = new MD5String(string.Empty);
                this.MainProgramPasswordDismatchMessage = string.Empty;
                this.BN_MainPw_Assert.IsEnabled = true;
                // The masked value is compared with the whole flag, so all of its bits must be
                // set. When they are, OK stays off until BN_MainPw_Assert_Click accepts the
                // password and reruns OnCoreChanged.
                if ((this.Core.E & Enum_OpeningNoticeDialog.MainProgramLadderPassword)
                    == Enum_OpeningNoticeDialog.MainProgramLadderPassword)
                {
                    this.BN_Yes.IsEnabled = false;
                }
            }
        }

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Without a project password the entry is not compared at all; on a mismatch only the
            // message is set and Yes is not raised.
            if (this.Core.IsHavePassword && !this.Password.Equals(this.Core.Project.MD5Password))
            { this.PasswordDismatchMessage = Draverio.Common.Properties.Resources.FolderDialog_PasswordDismatchMessage; return; }
            // Set true also when the project has no password, so it records that this check was
            // passed rather than that a password was typed.
            this.Core.IsAssertPassword = true;
            this.Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // When the core reports a missing license, App.Shutdown is called before No is raised.
            if (this.Core.MissLicense) App.Shutdown();
            this.No?.Invoke(this, e);
        }

        private void BN_LowerVersion_MoreInfo_Click(object sender, RoutedEventArgs e)
        {
            this.LowerMore?.Invoke(this, e);
        }

        private void BN_LaterVersion_MoreInfo_Click(object sender, RoutedEventArgs e)
        {
            this.LaterMore?.Invoke(this, e);
        }

        private void BN_MainPw_Assert_Click(object sender, RoutedEventArgs e)
        {
            // Without a main-program password any entry is accepted; on a mismatch the message
            // turns red and the button stays enabled for another try.
            if (this.Core.IsHaveMainProgramPassword
                && !this.MainProgramPassword.Equals(this.Core.Project.MainProgramFolderPassword))
            { this.MainProgramPasswordDismatchMessage = Draverio.Common.Properties.Resources.FolderDialog_PasswordDismatchMessage; this.TL_MainPw_Message.Foreground = System.Windows.Media.Brushes.Red; return; }
            this.MainProgramPasswordDismatchMessage = Draverio.Common.Properties.Resources.Message_PasswordAccept;
            this.TL_MainPw_Message.Foreground = Brushes.DarkGreen;
            // Once the password is accepted, the check button stays disabled until the dialog is
            // shown again, and OK follows the rule of OnCoreChanged.
            this.BN_MainPw_Assert.IsEnabled = false;
            this.Core.IsAssertMainProgramPassword = true;
            // Default args suffice because OnCoreChanged reads only the current Core; this can
            // re-enable an OK that the show-time flag check turned off.
            this.OnCoreChanged(default);
        }
    }
}
