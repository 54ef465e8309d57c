/*
 * Wraps a WPF PasswordBox in a user control that keeps its MD5 dependency property and the visible
 * password text in step in both directions. Typing rebuilds MD5 from the password and sets
 * IsPasswordValid true. Assigning MD5 from outside fills the box with one asterisk per
 * OriginLength and sets it false. Two flags stop each update from bouncing back into the other. An
 * overlay border covers the box while IsProtected is set and the control is enabled, and focus and
 * key events open or close a Caps Lock tooltip.
 */
namespace Draverio.Common.UI
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Draverio.Common.Collection;
    using Properties;

    /// <summary>
    ///    MD5Stringの文字列表記専用PasswordBox
    /// </summary>
    public class MPasswordBox : UserControl
    {
        #region フィールド（不変）

        /// <summary>
        /// Overlay fill while the pointer is off the protection border; pale yellow, built in the
        /// static constructor and shared by every instance.
        /// </summary>
        public static Brush Protect_Background_Default;

        public static Brush Protect_Background_MouseOver;

        #endregion

        #region DLLインポート

        #region user32

        /// <summary>
        /// Win32 call that fills a 256-byte array with one state byte per virtual key;
        /// CapsLockStatus reads from it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetKeyboardState(byte[] pbKeyState);

        #endregion

        #endregion

        #region コンストラクタ（静的）

        static MPasswordBox()
        {
            Protect_Background_Default   = new SolidColorBrush (Color.FromArgb (255, 255, 255, 192));
            Protect_Background_MouseOver = new SolidColorBrush (Color.FromArgb (255, 255, 255, 255));

            // Frozen brushes are read-only, so one instance can be shared by every control.
            Protect_Background_Default.Freeze();
            Protect_Background_MouseOver.Freeze();
        }

        #endregion

        #region コンストラクタ（インスタンス）

        public MPasswordBox()
        {
            common_grid   = new Grid();
            pwbox         = new PasswordBox();
            ttcap         = new CapslockTooltip();
            protect_border = new Border();
            protect_text   = new MTextBlock();
            md5changing   = false;
            passwordchanging   = false;

            // The tooltip is placed relative to the inner box, 22 units below its top-left corner,
            // so it appears just under a single-line field.
            this.ttcap.PlacementTarget = this.pwbox;
            this.ttcap.Placement       = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
            this.ttcap.HorizontalOffset = 0.0;
            this.ttcap.VerticalOffset   = 22.0;

            this.pwbox.PasswordChar   =   '▪';
            this.pwbox.PasswordChanged += this.PasswordBox_PasswordChanged;
            this.pwbox.GotKeyboardFocus  += this.PasswordBox_OnKeyboardFocus;
            this.pwbox.LostKeyboardFocus += this.PasswordBox_OnKeyboardUnfocus;
            this.pwbox.KeyDown           += this.PasswordBox_OnKeyDown;

            protect_border.VerticalAlignment   = VerticalAlignment.Stretch;
            protect_border.HorizontalAlignment = HorizontalAlignment.Stretch;
            protect_border.Background          = Protect_Background_Default;
            protect_border.Margin              = new Thickness (2);
            protect_border.Child               = protect_text;
            // IsProtected still holds its default false here, so the overlay starts collapsed;
            // later changes go through OnIsProtectedChanged and OnPropertyChanged.
            protect_border.Visibility          = this.IsEnabled && this.IsProtected ? Visibility.Visible : Visibility.Collapsed;

            protect_border.MouseEnter          += this.Protect_Border_MouseEnter;
            protect_border.MouseLeave          += this.Protect_Border_MouseLeave;
            protect_border.MouseLeftButtonDown += this.Protect_Border_MouseLeftButtonDown;

            BindingOperations.SetBinding (protect_text, TextBlock.TextProperty,
                new Binding ("Value"){
                    Source = new ResourceExtension ("PasswordBoxProtection"),
                    Mode   = BindingMode.OneWay,
                });

            // The border is added after the password box, so in the shared grid cell it is drawn
            // on top and catches mouse input while visible.
            this.common_grid.Children.Add (this.pwbox);
            this.common_grid.Children.Add (this.protect_border);
            this.Content   = this.common_grid;

            // The user control itself can take focus; OnGotKeyboardFocus then passes it on to the
            // inner box.
            this.Focusable = true;

            // Finds a runtime property named Selection on the inner box by reflection; if none is
            // found or its value is not a TextSelection, OnSelectionChanged is never hooked.
            foreach (var pi in this.pwbox.GetType().GetRuntimeProperties())
            {
                if (pi.Name.Equals ("Selection"))
                {
                    this.selection = pi.GetValue (this.pwbox) as TextSelection;
                    if (this.selection == null)
                    {
                        break;
                    }

                    this.selection.Changed += this.OnSelectionChanged;
                    break;
                }
            }
        }

        #endregion

        #region プロパティアクセサ（インスタンス）

        public string Password {
            get {
                return this.pwbox.Password;
            }
            set {
                this.pwbox.Password = value;
            }
        }

        public int MaxLength {
            get {
                return this.pwbox.MaxLength;
            }
            set {
                this.pwbox.MaxLength = value;
            }
        }

        public bool IsPasswordValid {
            get {
                return (bool)this.GetValue (IsPasswordValidProperty);
            }
            set {
                this.SetValue (IsPasswordValidProperty, value);
            }
        }

        private static void OnPropertyChanged_IsPasswordValid (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MPasswordBox)
            {
                ((MPasswordBox)d).OnIsPasswordValidChanged (e);
            }
        }

        protected void OnIsPasswordValidChanged (DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsProtected {
            get {
                return (bool)this.GetValue (IsProtectedProperty);
            }
            set {
                this.SetValue (IsProtectedProperty, value);
            }
        }

        private static void OnPropertyChanged_IsProtected (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MPasswordBox)
            {
                ((MPasswordBox)d).OnIsProtectedChanged (e);
            }
        }

        protected void OnIsProtectedChanged (DependencyPropertyChangedEventArgs e)
        {
            // Same rule as in the constructor and OnPropertyChanged: the overlay shows only when
            // IsEnabled and IsProtected are both true.
            this.protect_border.Visibility = this.IsEnabled && this.IsProtected ? Visibility.Visible : Visibility.Collapsed;
        }

        public MD5String MD5 {
            get {
                return (MD5String)this.GetValue (MD5Property);
            }
            set {
                this.SetValue (MD5Property, value);
            }
        }

        private static void OnPropertyChanged_MD5 (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MPasswordBox)
            {
                ((MPasswordBox)d).OnMD5Changed (e);
            }
        }

        /// <summary>
        /// Runs when MD5 is set from outside. It is skipped while PasswordBox_PasswordChanged
        /// writes MD5, or the typed text would be replaced by asterisks. md5changing keeps the
        /// resulting PasswordChanged from hashing the asterisks back into MD5.
        /// </summary>
        protected void OnMD5Changed (DependencyPropertyChangedEventArgs e)
        {
            if (this.passwordchanging)
            {
                return;
            }

            this.md5changing = true;
            this.IsPasswordValid = false;
            // Example: an MD5 with OriginLength 8 shows "********"; a null MD5 gives an empty box.
            // IsPasswordValid false marks this text as a placeholder.
            this.Password = new string ('*', this.MD5?.OriginLength ?? 0);
            this.md5changing = false;
        }

        #endregion

        #region 公開メソッド

        public void SelectAll()
        {
            this.pwbox.SelectAll();
        }

        #endregion

        #region 静的プロパティ

        /// <summary>
        /// Reads the byte for virtual key 0x14 (VK_CAPITAL): the low bit is the toggle state and
        /// the high bit means the key is held, so 0x01 and 0x81 both mean Caps Lock is on.
        /// </summary>
        public static bool CapsLockStatus {
            get {
                byte[] pbKeyState = new byte[256];
                GetKeyboardState (pbKeyState);
                return pbKeyState[0x14] == 0x01 || pbKeyState[0x14] == 0x81;
            }
        }

        #endregion

        #region オーバーライドメソッド

        protected override void OnPropertyChanged (DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged (e);

            // IsEnabled has no callback in this class, so its changes are caught here to reapply
            // the overlay visibility rule.
            if (e.Property == IsEnabledProperty)
            {
                this.protect_border.Visibility = this.IsEnabled && this.IsProtected ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion

        #region イベントリスナー

        /// <summary>
        /// User edits land here: IsPasswordValid becomes true and MD5 is rebuilt from the real
        /// text, with passwordchanging stopping OnMD5Changed from overwriting it.
        /// </summary>
        private void PasswordBox_PasswordChanged (object sender, RoutedEventArgs e)
        {
            if (this.md5changing)
            {
                return;
            }

            this.passwordchanging = true;
            this.IsPasswordValid = true;
            this.MD5 = new MD5String (this.Password);
            this.passwordchanging = false;
        }

        /// <summary>
        /// Entering a protected box clears the placeholder and turns IsProtected off, which hides
        /// the overlay; the tooltip then opens if Caps Lock is already on.
        /// </summary>
        private void PasswordBox_OnKeyboardFocus (object sender, KeyboardFocusChangedEventArgs e)
        {
            if (this.IsProtected)
            {
                this.pwbox.Clear();
                this.IsProtected = false;
            }

            this.ttcap.IsOpen = CapsLockStatus;
        }

        private void PasswordBox_OnKeyboardUnfocus (object sender, KeyboardFocusChangedEventArgs e)
        {
            this.ttcap.IsOpen = false;
        }

        private void PasswordBox_OnKeyDown (object sender, KeyEventArgs e)
        {
            // Any key other than Caps Lock closes the tooltip; pressing Caps Lock opens it only if
            // the key state reads as on.
            this.ttcap.IsOpen = e.Key == Key.Capital && CapsLockStatus;
        }

        /// <summary>
        /// While the box holds the asterisk placeholder, each selection change is widened to select
        /// all, so the placeholder is only replaced whole. selectionchanging blocks the re-entry
        /// that SelectAll itself causes.
        /// </summary>
        private void OnSelectionChanged (object sender, EventArgs e)
        {
            if (this.selectionchanging)
            {
                return;
            }

            if (this.IsPasswordValid)
            {
                return;
            }

            this.selectionchanging = true;
            this.pwbox.SelectAll();
            this.selectionchanging = false;
        }

        /// <summary>
        /// Forwards focus reaching this user control to the inner box unless the new focus already
        /// lies within it. An exception from the ancestor check is ignored and focus is still
        /// forwarded.
        /// </summary>
        protected override void OnGotKeyboardFocus (KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus (e);

            try
            {
                if (e.NewFocus is DependencyObject)
                {
                    if (this.pwbox.IsAncestorOf ((DependencyObject)e.NewFocus))
                    {
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }

            Keyboard.Focus (this.pwbox);
        }

        private void Protect_Border_MouseEnter (object sender, MouseEventArgs e)
        {
            this.protect_border.Background = Protect_Background_MouseOver;
        }

        private void Protect_Border_MouseLeave (object sender, MouseEventArgs e)
        {
            this.protect_border.Background = Protect_Background_Default;
        }

        /// <summary>
        /// Focusing the inner box runs PasswordBox_OnKeyboardFocus, which removes the protection.
        /// </summary>
        private void Protect_Border_MouseLeftButtonDown (object sender, MouseButtonEventArgs e)
        {
            Keyboard.Focus (this.pwbox);
        }

        #endregion

        #region プロパティ変換子

        public static readonly DependencyProperty IsPasswordValidProperty = DependencyProperty.Register
        (
            "IsPasswordValid",
            typeof(bool),
            typeof(MPasswordBox),
            new PropertyMetadata
            (
                false,
                OnPropertyChanged_IsPasswordValid
            )
        );

        public static readonly DependencyProperty IsProtectedProperty = DependencyProperty.Register
        (
            "IsProtected",
            typeof(bool),
            typeof(MPasswordBox),
            new PropertyMetadata
            (
                false,
                OnPropertyChanged_IsProtected
            )
        );

        public static readonly DependencyProperty MD5Property = DependencyProperty.Register
        (
            "MD5",
            typeof(MD5String),
            typeof(MPasswordBox),
            new PropertyMetadata
            (
                null,
                OnPropertyChanged_MD5
            )
        );

        #endregion

        #region フィールド（インスタンス）

        private readonly Grid                common_grid;

        private readonly PasswordBox         pwbox;

        private readonly CapslockTooltip     ttcap;

        private          TextSelection       selection;

        private readonly Border              protect_border;

        private readonly MTextBlock          protect_text;

        /// <summary>
        /// Set while OnMD5Changed writes the placeholder so PasswordBox_PasswordChanged ignores
        /// that change.
        /// </summary>
        private          bool                md5changing;

        /// <summary>
        /// Set while PasswordBox_PasswordChanged writes MD5 so OnMD5Changed ignores that change.
        /// </summary>
        private          bool                passwordchanging;

        private          bool                selectionchanging;

        #endregion
    }
}
