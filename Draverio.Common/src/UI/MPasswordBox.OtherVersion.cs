/*
 * Wraps a WPF PasswordBox with a clickable cover and a Caps Lock tooltip, and keeps the typed text
 * and an MD5String property in step. Typing builds a new MD5String from the password and marks it
 * valid. Assigning MD5 from outside fills the box with as many '*' as the hash's origin length and
 * marks it invalid. The md5changing and passwordchanging flags stop each direction from triggering
 * the other. While IsProtected is true on an enabled control, a border covers the box; giving the
 * box focus clears it and turns protection off.
 */
using Draverio.Common.Collection;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace Draverio.Common.UI
{
    public class MPasswordBox : UserControl
    {
        #region 成员

        // 公共
        Grid common_grid;

        // 原生部分
        PasswordBox pwbox;
        /// <summary>
        /// Caps Lock warning, opened and closed from the focus and key handlers below.
        /// </summary>
        CapslockTooltip ttcap;
        /// <summary>
        /// Found by reflection in the constructor; stays null if no usable Selection property
        /// exists, and then OnSelectionChanged is never hooked.
        /// </summary>
        TextSelection selection;

        // 滞空
        Border protect_border;
        MTextBlock protect_text;
        /// <summary>
        /// Static, so shared by every instance; the default brush is applied at construction and on
        /// every mouse leave.
        /// </summary>
        public static Brush Protect_Background_Default = new SolidColorBrush(Color.FromArgb(255, 255, 255, 192));
        public static Brush Protect_Background_MouseOver = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

        #endregion

        #region 构造及成员

        // 通过转换默认散列机构，可直接处理MD5字符串
        public MPasswordBox()
            : base()
        {
            common_grid = new Grid();

            pwbox = new PasswordBox();
            ttcap = new CapslockTooltip();

            // Positions the tooltip relative to the password box, directly under its top-left
            // corner.
            ttcap.PlacementTarget = pwbox;
            ttcap.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
            ttcap.HorizontalOffset = 0;
            ttcap.VerticalOffset = 22;  //22是PasswordBox的默认高度

            pwbox.PasswordChar = '\u25AA';
            pwbox.PasswordChanged += new System.Windows.RoutedEventHandler(this.PasswordBox_PasswordChanged);
            pwbox.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(this.PasswordBox_OnKeyboardFocus);
            pwbox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(this.PasswordBox_OnKeyboardUnfocus);
            pwbox.KeyDown += new System.Windows.Input.KeyEventHandler(this.PasswordBox_OnKeyDown);

            // 滞空特性
            protect_border = new Border();
            protect_text = new MTextBlock();
            protect_border.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            protect_border.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            protect_border.Background = Protect_Background_Default;
            protect_border.Margin = new Thickness(2);
            protect_border.Child = protect_text;
            // IsProtected still holds its default false here, so the cover starts collapsed; the
            // same rule is reapplied whenever IsProtected or IsEnabled changes.
            protect_border.Visibility = IsEnabled && IsProtected ? Visibility.Visible : Visibility.Collapsed;
            protect_border.MouseEnter += new MouseEventHandler(this.Protect_Border_MouseEnter);
            protect_border.MouseLeave += new MouseEventHandler(this.Protect_Border_MouseLeave);
            protect_border.MouseLeftButtonDown += new MouseButtonEventHandler(this.Protect_Border_MouseLeftButtonDown);
            // One-way binding to the resource extension's Value, so the label follows that
            // resource rather than being copied once.
            BindingOperations.SetBinding(
                protect_text, TextBlock.TextProperty,
                new Binding(nameof(ResourceExtension.Value)) { Source = new ResourceExtension(nameof(Properties.Resources.PasswordBoxProtection)), Mode = BindingMode.OneWay });

            // Order matters: the border is added second, so it draws above the password box in the
            // same grid cell.
            common_grid.Children.Add(pwbox);
            common_grid.Children.Add(protect_border);
            Content = common_grid;
            Focusable = true;

            // 通过反射获取文本框的选择量，如果在.Net 4.0 和之后无效
            var properties = pwbox.GetType().GetRuntimeProperties();
            // Scans the box's runtime properties for one named "Selection"; if the value is not a
            // TextSelection, the loop stops with nothing hooked.
            foreach (var property in properties)
            {
                if (property.Name.Equals("Selection"))
                {
                    selection = property.GetValue(pwbox) as TextSelection;
                    if (selection == null)
                        break;
                    selection.Changed += OnSelectionChanged;
                    break;
                }
            }
        }

        /// <summary>
        /// Setting this raises PasswordChanged, which recomputes MD5 unless md5changing is set.
        /// </summary>
        public string Password
        {
            get { return pwbox.Password; }
            set { pwbox.Password = value; }
        }

        public int MaxLength
        {
            get { return pwbox.MaxLength; }
            set { pwbox.MaxLength = value; }
        }

        #endregion

        // 密码框状态属性
        public static readonly DependencyProperty IsPasswordValidProperty = DependencyProperty.Register(
            nameof(IsPasswordValid), typeof(bool), typeof(MPasswordBox), new PropertyMetadata(false, OnPropertyChanged_IsPasswordValid));
        static void OnPropertyChanged_IsPasswordValid(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MPasswordBox passwordbox)
                passwordbox.OnIsPasswordValidChanged(e);
        }
        /// <summary>
        /// Empty hook; derived classes cannot override it because it is not virtual.
        /// </summary>
        protected void OnIsPasswordValidChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        public bool IsPasswordValid
        {
            get { return (bool)GetValue(IsPasswordValidProperty); }
            set { SetValue(IsPasswordValidProperty, value); }
        }

        // 文本框滞留属性
        public static readonly DependencyProperty IsProtectedProperty = DependencyProperty.Register(
            nameof(IsProtected), typeof(bool), typeof(MPasswordBox), new PropertyMetadata(false, OnPropertyChanged_IsProtected));
        static void OnPropertyChanged_IsProtected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MPasswordBox passwordbox)
                passwordbox.OnIsProtectedChanged(e);
        }
        protected void OnIsProtectedChanged(DependencyPropertyChangedEventArgs e)
        {
            protect_border.Visibility = IsEnabled && IsProtected ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool IsProtected
        {
            get { return (bool)GetValue(IsProtectedProperty); }
            set { SetValue(IsProtectedProperty, value); }
        }

        // MD5
        public static readonly DependencyProperty MD5Property = DependencyProperty.Register(
           nameof(MD5), typeof(MD5String), typeof(MPasswordBox), new PropertyMetadata(null, OnPropertyChanged_MD5));
        static void OnPropertyChanged_MD5(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MPasswordBox passwordbox)
                passwordbox.OnMD5Changed(e);
        }
        bool md5changing = false;
        bool passwordchanging = false;
        protected void OnMD5Changed(DependencyPropertyChangedEventArgs e)
        {
            // MD5 was just set by PasswordBox_PasswordChanged, so the box already holds the real
            // text and must not be overwritten.
            if (passwordchanging)
                return;

            md5changing = true;
            IsPasswordValid = false;
            // An MD5 with origin length 8 gives "********"; a null MD5 empties the box.
            // md5changing keeps this placeholder from being hashed back into MD5.
            Password = new string('*', MD5?.OriginLength ?? 0);
            md5changing = false;
        }
        public MD5String MD5
        {
            get { return (MD5String)GetValue(MD5Property); }
            set { SetValue(MD5Property, value); }
        }

        public void SelectAll()
        {
            pwbox.SelectAll();
        }

        // 利用碎片未查明的函数，找出CapsLock当前状态，返回真时CapsLock为开启
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int GetKeyboardState(byte[] pbKeyState);
        public static bool CapsLockStatus
        {
            get
            {
                var kbstate = new byte[256];
                GetKeyboardState(kbstate);
                // Reads one entry of the 256-byte key table and counts either 1 or 129 as on; the
                // GetKeyboardState return value is not checked.
                return ((kbstate[0x14] == 1) || (kbstate[0x14] == 129));
            }
        }

        #region 重载

        // 不涉及密码框状态重置
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Disabling the control hides the cover even while IsProtected is true; re-enabling
            // brings it back.
            if (e.Property == IsEnabledProperty)
                protect_border.Visibility = IsEnabled && IsProtected ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region 响应操作

        // 修改MD5值，并设置为“暴露密码”
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Ignores the '*' placeholder written by OnMD5Changed.
            if (md5changing)
                return;

            passwordchanging = true;
            IsPasswordValid = true;
            // Each keystroke replaces MD5 with a new hash of the full current text.
            // passwordchanging makes OnMD5Changed skip its rewrite.
            MD5 = new MD5String(Password);
            passwordchanging = false;
        }
        // 滞空文本框获取键盘焦点时自动被去掉，相应设置得以保持
        private void PasswordBox_OnKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (IsProtected)
            {
                // Removes the placeholder so the user starts typing from an empty box.
                pwbox.Clear();
                IsProtected = false;
            }

            // Opens the tooltip straight away if Caps Lock was already on before focus arrived.
            ttcap.IsOpen = CapsLockStatus;
        }
        // 如果能够获取键状态，当元素失去焦点时可立刻取消关闭Tooltip，否则应该在Key Event里判断
        private void PasswordBox_OnKeyboardUnfocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ttcap.IsOpen = false;
        }
        private void PasswordBox_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only a Caps Lock press reevaluates the state; any other key closes the tooltip.
            ttcap.IsOpen = e.Key == Key.Capital && CapsLockStatus;
        }

        // 如果选择操作已被用户撤销，重新选择所有文本
        bool selectionchanging = false;
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (selectionchanging)
                return;

            // Forces a full selection only while the box shows a placeholder, so the first
            // keystroke replaces all of it.
            if (IsPasswordValid)
                return;

            // SelectAll raises Changed again; this flag stops that nested call from recursing.
            selectionchanging = true;

            pwbox.SelectAll();

            selectionchanging = false;
        }

        // 保证焦点由整个密码框获得
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            try
            {
                // Focus already inside the password box is left alone. Anything else, including an
                // exception from the check, moves focus into the box.
                if (e.NewFocus is DependencyObject && pwbox.IsAncestorOf(e.NewFocus as DependencyObject))
                    return;
            }
            catch (Exception)
            {
            }

            Keyboard.Focus(pwbox);
        }

        // 滞空界面变化
        private void Protect_Border_MouseEnter(object sender, MouseEventArgs e)
        {
            protect_border.Background = Protect_Background_MouseOver;
        }
        private void Protect_Border_MouseLeave(object sender, MouseEventArgs e)
        {
            protect_border.Background = Protect_Background_Default;
        }
        // 鼠标按下时将焦点置于密码框上
        private void Protect_Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Focusing the box runs PasswordBox_OnKeyboardFocus, which clears the placeholder and
            // hides the cover.
            Keyboard.Focus(pwbox);
        }

        #endregion
    }

    // 大写锁定提示框
    public class CapslockTooltip : ToolTip
    {
        public CapslockTooltip() : base()
        {
            // The text is read from resources once at construction, unlike the cover's label,
            // which is bound.
            Content = new TextBlock() { Text = Properties.Resources.Tooltip_CapslockIsOpened };
        }
    }
}
