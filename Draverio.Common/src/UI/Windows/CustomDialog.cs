/*
 * Implements a Window with its own chrome. The style comes from the "Style_CustomDialog" resource,
 * and dependency properties choose which header, resize grip and close button parts to show. The
 * standard system commands (menu, close, maximize, minimize, restore) are bound in OnInitialized,
 * and their availability follows the window state. A window that sizes to its content remeasures
 * after every layout pass until the content is first rendered. Double-clicking the template's icon
 * button closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Draverio.Common.UI.Windows
{
    public class CustomDialog : Window
    {
        /// <summary>
        /// These boolean options default to true and have no change callback. The code here never
        /// reads them.
        /// </summary>
        public static readonly DependencyProperty
            ShowDefaultHeaderProperty
            = DependencyProperty.Register(nameof(ShowDefaultHeader), typeof(bool), typeof(CustomDialog), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty
            ShowResizeGripProperty
            = DependencyProperty.Register(nameof(ShowResizeGrip), typeof(bool), typeof(CustomDialog), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty
            CanResizeProperty
            = DependencyProperty.Register(nameof(CanResize), typeof(bool), typeof(CustomDialog), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// The change callback moves the header object in and out of this window's logical tree, so
        /// inherited properties and resource lookups reach it.
        /// </summary>
        public static readonly DependencyProperty
            HeaderProperty
            = DependencyProperty.Register(nameof(Header), typeof(object), typeof(CustomDialog), new FrameworkPropertyMetadata(null, OnheaderChanged));

        public static readonly DependencyProperty
            HeaderTemplateProperty
            = DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(CustomDialog), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty
            HeaderTemplateSelectorProperty
            = DependencyProperty.Register(nameof(HeaderTemplateSelector), typeof(DataTemplateSelector), typeof(CustomDialog), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty
            ShowCloseButtonProperty
            = DependencyProperty.Register(nameof(ShowCloseButton), typeof(bool), typeof(CustomDialog), new FrameworkPropertyMetadata(true));

        static CustomDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomDialog), new FrameworkPropertyMetadata(typeof(CustomDialog)));
        }

        public CustomDialog()
        {
            Style = (Style)FindResource("Style_CustomDialog");
            // The main window's icon is copied only when the dialog is created on the
            // application's own dispatcher thread. When Application.Current is null, the
            // comparison is against null and fails, so the icon is left alone.
            if (Dispatcher == Application.Current?.Dispatcher)
            {
                this.Icon = Application.Current.MainWindow.Icon;
            }
        }

        private static void OnheaderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as CustomDialog).RemoveLogicalChild(e.OldValue);
            (sender as CustomDialog).AddLogicalChild(e.NewValue);
        }

        public bool ShowDefaultHeader
        {
            get { return (bool)GetValue(ShowDefaultHeaderProperty); }
            set { SetValue(ShowDefaultHeaderProperty, value); }
        }

        public bool CanResize
        {
            get { return (bool)GetValue(CanResizeProperty); }
            set { SetValue(CanResizeProperty, value); }
        }

        public bool ShowResizeGrip
        {
            get { return (bool)GetValue(ShowResizeGripProperty); }
            set { SetValue(ShowResizeGripProperty, value); }
        }

        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public DataTemplateSelector HeaderTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty); }
            set { SetValue(HeaderTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Forces a new measure after every layout pass, so a window sized to its content keeps
        /// recomputing its size while the content settles.
        /// </summary>
        private void _OnLayoutUpdated(object sender, EventArgs e)
        {
            InvalidateMeasure();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Ends the remeasure loop once the content has been rendered. Removing a handler that
            // was never added has no effect.
            if (SizeToContent == SizeToContent.WidthAndHeight)
            {
                LayoutUpdated -= _OnLayoutUpdated;
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            // SizeToContent is read here, so the remeasure loop is attached only if WidthAndHeight
            // is already set when initialization completes.
            if (SizeToContent == SizeToContent.WidthAndHeight)
            {
                LayoutUpdated += _OnLayoutUpdated;
            }

            // The bindings are added before base.OnInitialized raises the Initialized event, so
            // handlers of that event already see them. ShowSystemMenu has no CanExecute handler of
            // its own.
            CommandBindings.Add(new CommandBinding(SystemCommands.ShowSystemMenuCommand, CommandBinding_Executed));
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, CommandBinding_Executed, CommandBinding_CanExecute));

            base.OnInitialized(e);
        }

        /// <summary>
        /// Close requires a loaded, visible window. Maximize, minimize and restore are disabled
        /// when the window is already in the state they would produce.
        /// </summary>
        protected virtual void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Command == SystemCommands.CloseWindowCommand)
            {
                e.CanExecute = IsLoaded && IsVisible;
            }
            else if (e.Command == SystemCommands.MaximizeWindowCommand)
            {
                e.CanExecute = WindowState != WindowState.Maximized;
            }
            else if (e.Command == SystemCommands.MinimizeWindowCommand)
            {
                e.CanExecute = WindowState != WindowState.Minimized;
            }
            else if (e.Command == SystemCommands.RestoreWindowCommand)
            {
                e.CanExecute = WindowState != WindowState.Normal;
            }
        }

        protected virtual void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == SystemCommands.ShowSystemMenuCommand)
            {
                // Opens the menu just below the caption. When maximized, it opens at (0,
                // CaptionHeight); otherwise at (Left, Top + CaptionHeight). For example, with Left
                // 200, Top 100 and a caption height of 23, the menu opens at (200,123).
                SystemCommands.ShowSystemMenu(this, new Point(WindowState == WindowState.Maximized ? 0 : Left, WindowState == WindowState.Maximized ? SystemParameters.CaptionHeight : Top + SystemParameters.CaptionHeight));
            }
            else if (e.Command == SystemCommands.CloseWindowCommand)
            {
                SystemCommands.CloseWindow(this);
            }
            else if (e.Command == SystemCommands.MaximizeWindowCommand)
            {
                SystemCommands.MaximizeWindow(this);
            }
            else if (e.Command == SystemCommands.MinimizeWindowCommand)
            {
                SystemCommands.MinimizeWindow(this);
            }
            else if (e.Command == SystemCommands.RestoreWindowCommand)
            {
                SystemCommands.RestoreWindow(this);
            }
        }

        Button btn_icon;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must supply a Button named PART_BT_Icon. A part of another type makes
            // the cast throw, and a missing part leaves null, which fails when the handler is
            // attached.
            btn_icon = (Button)GetTemplateChild("PART_BT_Icon");
            btn_icon.MouseDoubleClick += OnMouseDoubleClick;
        }

        /// <summary>
        /// Closes the window directly, so it does not go through the CanExecute check of
        /// CloseWindowCommand.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }
    }
}
