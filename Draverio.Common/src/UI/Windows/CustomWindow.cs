/*
 * Window with its own chrome. The constructor applies the "Style_CustomWindow" resource, and
 * dependency properties supply the header content, header template and chrome flags. OnInitialized
 * binds the system window commands and a Shift+Alt+Enter full-screen toggle to one Executed
 * handler. Changing IsFullScreenMaximize runs OnFullStateChanged, which either saves the window
 * state and bounds and switches to a borderless maximized window, or puts the saved values back.
 * It then raises IsFullScreenMaximizeChanged. The header value is also kept as a logical child of
 * the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Draverio.Common.UI.Windows
{
    public class CustomWindow : Window, IDisposable
    {
        /// <summary>
        /// The three chrome flags default to true and have no callbacks. Only something that reads
        /// them, such as the style, reacts to a change.
        /// </summary>
        public static readonly DependencyProperty ShowDefaultHeaderProperty =
            DependencyProperty.Register("ShowDefaultHeader", typeof(bool), typeof(CustomWindow), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty ShowResizeGripProperty =
            DependencyProperty.Register("ShowResizeGrip", typeof(bool), typeof(CustomWindow), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty CanResizeProperty =
            DependencyProperty.Register("CanResize", typeof(bool), typeof(CustomWindow), new FrameworkPropertyMetadata(true));
        /// <summary>
        /// The callback moves the header object in the window's logical tree whenever Header
        /// changes.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(CustomWindow), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnheaderChanged)));
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(CustomWindow), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty HeaderTemplateSelectorProperty =
            DependencyProperty.Register("HeaderTemplateSelector", typeof(DataTemplateSelector), typeof(CustomWindow), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Default false. The property system runs the callback only when the value actually
        /// changes. So leaving full screen always follows an entry that saved state.
        /// </summary>
        public static readonly DependencyProperty IsFullScreenMaximizeProperty =
            DependencyProperty.Register("IsFullScreenMaximize", typeof(bool), typeof(CustomWindow), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnFullStateChanged)));
        /// <summary>
        /// Static, so one command instance is shared by every CustomWindow. The static constructor
        /// creates it.
        /// </summary>
        public static RoutedUICommand SwitchFullSrceenStateCommand { get; set; }

        private static void OnFullStateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as CustomWindow).OnFullStateChanged();
        }

        /// <summary>
        /// Removes the old value before adding the new one, so the window does not keep a replaced
        /// header as a logical child.
        /// </summary>
        private static void OnheaderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as CustomWindow).RemoveLogicalChild(e.OldValue);
            (sender as CustomWindow).AddLogicalChild(e.NewValue);
        }

        static CustomWindow()
        {
            // Tells WPF to look for the default style keyed by CustomWindow rather than Window.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomWindow), new FrameworkPropertyMetadata(typeof(CustomWindow)));

            SwitchFullSrceenStateCommand = new RoutedUICommand();
            // The third argument is only the display text for the gesture. The key and modifiers
            // define what triggers the command.
            SwitchFullSrceenStateCommand.InputGestures.Add(new KeyGesture(Key.Enter,ModifierKeys.Shift|ModifierKeys.Alt, "Shift+Alt+Enter"));
        }

        public CustomWindow()
        {
            // FindResource throws if no resource with this key is reachable. The resource must
            // therefore be available when any CustomWindow is constructed.
            Style = FindResource("Style_CustomWindow") as Style;
        }

        public Boolean ShowDefaultHeader
        {
            get { return (Boolean)GetValue(CustomWindow.ShowDefaultHeaderProperty); }
            set { SetValue(CustomWindow.ShowDefaultHeaderProperty, value); }
        }

        public Boolean CanResize
        {
            get { return (Boolean)GetValue(CustomWindow.CanResizeProperty); }
            set { SetValue(CustomWindow.CanResizeProperty, value); }
        }

        public Boolean ShowResizeGrip
        {
            get { return (Boolean)GetValue(CustomWindow.ShowResizeGripProperty); }
            set { SetValue(CustomWindow.ShowResizeGripProperty, value); }
        }

        public Object Header
        {
            get { return this.GetValue(CustomWindow.HeaderProperty); }
            set { this.SetValue(CustomWindow.HeaderProperty, value); }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(CustomWindow.HeaderTemplateProperty); }
            set { SetValue(CustomWindow.HeaderTemplateProperty, value); }
        }

        public DataTemplateSelector HeaderTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(CustomWindow.HeaderTemplateSelectorProperty); }
            set { SetValue(CustomWindow.HeaderTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Starts with an empty handler, so the Invoke in OnFullStateChanged never runs on a null
        /// delegate.
        /// </summary>
        public event EventHandler IsFullScreenMaximizeChanged = (a, b) => { };

        public virtual Boolean IsFullScreenMaximize
        {
            get { return (Boolean)GetValue(CustomWindow.IsFullScreenMaximizeProperty); }
            set { SetValue(CustomWindow.IsFullScreenMaximizeProperty, value); }
        }

        /// <summary>
        /// Window state and bounds saved on entering full screen and applied again on leaving it.
        /// They are overwritten on every entry.
        /// </summary>
        private WindowState _oldState;
        private Rect _localtion;

        protected virtual void OnFullStateChanged()
        {
            if (this.IsFullScreenMaximize)
            {
                _oldState = this.WindowState;
                // RestoreBounds is empty before the window has been shown, so the live
                // Left/Top/Width/Height are saved instead.
                if (this.RestoreBounds.IsEmpty)
                {
                    _localtion.Location = new Point(this.Left, this.Top);
                    _localtion.Size = new Size(this.Width, this.Height);
                }
                else
                {
                    _localtion = this.RestoreBounds;
                }
                // Going to Normal first makes the final Maximized assignment a real state change,
                // even if the window was already maximized. The maximize is then applied again
                // under the borderless, non-resizable style.
                this.WindowState = WindowState.Normal;
                this.ResizeMode = ResizeMode.NoResize;
                this.WindowStyle = WindowStyle.None;
                // Caps the size to the primary screen, in device-independent units, regardless of
                // which screen the window is on.
                this.MaxHeight = SystemParameters.PrimaryScreenHeight;
                this.MaxWidth = SystemParameters.PrimaryScreenWidth;
                this.WindowState = WindowState.Maximized;
            }
            else
            {
                // Only state and bounds were saved. Style and resize mode are always set to
                // SingleBorderWindow and CanResize, even if the window used other values before
                // entering full screen.
                this.WindowStyle = WindowStyle.SingleBorderWindow;
                this.ResizeMode = ResizeMode.CanResize;
                this.MaxHeight = double.PositiveInfinity;
                this.MaxWidth = double.PositiveInfinity;
                this.Left = this._localtion.Left;
                this.Top = this._localtion.Top;
                this.Width = this._localtion.Width;
                this.Height = this._localtion.Height;
                // Bounds are applied while Normal, then the saved state is set. If that state was
                // Maximized, the window maximizes again with the saved bounds as its normal size.
                this.WindowState = WindowState.Normal;
                this.WindowState = this._oldState;
            }
            // Raised after both branches, so listeners see the finished switch.
            this.IsFullScreenMaximizeChanged.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Single handler for every command bound in OnInitialized. The checks are independent and
        /// compare command instances. For the system menu position: at Left 100, Top 50 with a
        /// caption height of 23, the menu opens at (100, 73). When maximized it opens at (0, 23).
        /// </summary>
        protected virtual void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == SystemCommands.ShowSystemMenuCommand)
            {
                SystemCommands.ShowSystemMenu(this, new Point(
                    this.WindowState == WindowState.Maximized ? 0 : this.Left,
                    this.WindowState == WindowState.Maximized ? SystemParameters.CaptionHeight : this.Top + SystemParameters.CaptionHeight));
            }
            if (e.Command == SystemCommands.CloseWindowCommand)
            {
                this.Close();
            }
            if (e.Command == SystemCommands.MaximizeWindowCommand)
            {
                SystemCommands.MaximizeWindow(this);
            }
            if (e.Command == SystemCommands.MinimizeWindowCommand)
            {
                SystemCommands.MinimizeWindow(this);
            }
            if (e.Command == SystemCommands.RestoreWindowCommand)
            {
                SystemCommands.RestoreWindow(this);
            }
            if (e.Command == SwitchFullSrceenStateCommand)
            {
                // Flipping the property goes through its change callback, so the full-screen
                // switch happens there and not here.
                this.IsFullScreenMaximize = !this.IsFullScreenMaximize;
            }
        }

        /// <summary>
        /// Close, maximize, minimize and restore are always executable. This handler adds no
        /// condition of its own.
        /// </summary>
        protected virtual void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Bindings are added before base.OnInitialized, which raises Initialized, so they are
        /// already in place for anything handling that event.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            this.CommandBindings.Add(new CommandBinding(SystemCommands.ShowSystemMenuCommand, new ExecutedRoutedEventHandler(this.CommandBinding_Executed)));
            this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, new ExecutedRoutedEventHandler(this.CommandBinding_Executed), new CanExecuteRoutedEventHandler(this.CommandBinding_CanExecute)));
            this.CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, new ExecutedRoutedEventHandler(this.CommandBinding_Executed), new CanExecuteRoutedEventHandler(this.CommandBinding_CanExecute)));
            this.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, new ExecutedRoutedEventHandler(this.CommandBinding_Executed), new CanExecuteRoutedEventHandler(this.CommandBinding_CanExecute)));
            this.CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, new ExecutedRoutedEventHandler(this.CommandBinding_Executed), new CanExecuteRoutedEventHandler(this.CommandBinding_CanExecute)));
            this.CommandBindings.Add(new CommandBinding(SwitchFullSrceenStateCommand, new ExecutedRoutedEventHandler(this.CommandBinding_Executed)));
            base.OnInitialized(e);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        public virtual void Dispose()
        {
        }

    }
}
