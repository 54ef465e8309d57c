/*
 * Declares the button's dependency properties and keeps the control in step with the tree node it
 * shows. Assigning Tree links the node back to this button through its View and subscribes to its
 * events. It also copies the node's Name and Command into Header and Command, and copies them
 * again whenever the node reports either property changed. Setting Command hooks
 * CanExecuteChanged, resolves an IMCommand to supply icon and tooltip, and enables the control.
 * Each property callback except IsRemoving goes from a static handler to an instance method; those
 * shown here are protected virtual so a derived class can change the reaction.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common.UI;
using Draverio.Common.UI.Commands;

namespace Draverio.Dialogs.Configs.MenuBars
{
    public partial class DemoMenuBarButton
    {
        #region デモメニューバーツリー

        /// デモメニューバーツリー
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            "Tree", typeof(DemoMenuBarTree), typeof(DemoMenuBarButton),
            new PropertyMetadata(null, OnPropertyChanged_Tree));

        /// デモメニューバーツリー
        public DemoMenuBarTree Tree
        {
            // XAML and bindings call SetValue directly and skip this wrapper, so reactions to a
            // new node belong in OnTreeChanged, not in this setter.
            set { SetValue(TreeProperty, value); }
            get { return (DemoMenuBarTree)GetValue(TreeProperty); }
        }

        /// デモメニューバーツリー更改
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback only receives a plain DependencyObject, so it is checked before the
            // cast and the instance method is called.
            if (d is DemoMenuBarButton)
            {
                ((DemoMenuBarButton)d).OnTreeChanged(e);
            }
        }

        /// デモメニューバーツリー変更時に実行
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The previous node is detached first: it stops pointing at this button, and its
            // events stop reaching this instance. Without this, an old node would keep rewriting
            // the Header and Command of a button that now shows another node.
            if (e.OldValue is DemoMenuBarTree)
            {
                DemoMenuBarTree oldvalue = (DemoMenuBarTree)e.OldValue;

                oldvalue.View = null;
                oldvalue.Changed -= OnTreeNodeChanged;
                oldvalue.PropertyChanged -= OnTreeNodePropertyChanged;
            }
            // A null new value skips this block, so Header and Command keep what the previous node
            // gave them. Update then returns at once because Tree is already null.
            if (e.NewValue is DemoMenuBarTree)
            {
                DemoMenuBarTree newvalue = (DemoMenuBarTree)e.NewValue;

                newvalue.View = this;
                newvalue.Changed += OnTreeNodeChanged;
                newvalue.PropertyChanged += OnTreeNodePropertyChanged;
                this.Header = newvalue.Name;
                // Assigning Command here runs OnCommandChanged, which loads the icon and tooltip
                // from the node's command.
                this.Command = newvalue.Command;
            }
            // Update recomputes the arrow, the row spans and Status from the new node's children.
            Update();
        }

        private void OnTreeNodeChanged(object sender, DemoMenuBarTreeChangedEventArgs e) { }

        private void OnTreeNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reads this.Tree rather than the sender. Only the current Tree is subscribed, because
            // OnTreeChanged unhooks the old one, so both are the same node. Any other property
            // name is ignored.
            switch (e.PropertyName)
            {
                case nameof(DemoMenuBarTree.Name): this.Header = this.Tree.Name; break;
                case nameof(DemoMenuBarTree.Command): this.Command = this.Tree.Command; break;
            }
        }

        #endregion

        #region 命令

        /// 命令
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(DemoMenuBarButton),
            new PropertyMetadata(null, OnPropertyChanged_Command));

        /// 命令
        public ICommand Command
        {
            set { SetValue(CommandProperty, value); }
            get { return (ICommand)GetValue(CommandProperty); }
        }

        /// 命令更改
        private static void OnPropertyChanged_Command(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarButton)
            {
                ((DemoMenuBarButton)d).OnCommandChanged(e);
            }
        }

        /// 命令変更時に実行
        protected virtual void OnCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            IMCommand irc = null;
            if (e.OldValue is ICommand)
            {
                ICommand old = (ICommand)e.OldValue;
                // Unhooking the old command means its CanExecuteChanged no longer re-enables this
                // button.
                old.CanExecuteChanged -= OnCommandCanExecutedChanged;
                if (old is IMCommand)
                {
                    irc = (IMCommand)old;
                }
                else if (old != null)
                {
                    irc = MCommand.Get(old);
                }
                else
                {
                    irc = null;
                }
            }
            // Only the new command decides icon and tooltip. An IMCommand is used directly, and
            // any other ICommand is looked up through MCommand.Get. If neither yields one, Icon
            // and ToolTip stay as they were.
            if (e.NewValue is ICommand)
            {
                ICommand now = (ICommand)e.NewValue;
                now.CanExecuteChanged += OnCommandCanExecutedChanged;
                if (now is IMCommand)
                {
                    irc = (IMCommand)now;
                }
                else if (now != null)
                {
                    irc = MCommand.Get(now);
                }
                else
                {
                    irc = null;
                }
                if (irc != null)
                {
                    // Icon is assigned only when the command has one, so a command without an icon
                    // leaves the previous Icon in place. ReloadIcon instead sets it to null in
                    // that case.
                    if (irc.Icon != null)
                    {
                        this.Icon = irc.GetIcon();
                    }
                    ToolTip = new MUICommandToolTip { DataContext = irc };
                }
            }
            // Runs on every command change, including a change to null, so the control is enabled
            // whatever CanExecute would report. The IsEnabled change also reaches Update through
            // OnPropertyChanged.
            IsEnabled = true;
        }

        #endregion

        #region アイコン

        /// アイコン
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon", typeof(ImageSource), typeof(DemoMenuBarButton),
            new PropertyMetadata(null, OnPropertyChanged_Icon));

        /// アイコン
        public ImageSource Icon
        {
            set { SetValue(IconProperty, value); }
            get { return (ImageSource)GetValue(IconProperty); }
        }

        /// アイコン更改
        private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarButton)
            {
                ((DemoMenuBarButton)d).OnIconChanged(e);
            }
        }

        /// アイコン変更時に実行
        protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        #region ヘッダ

        /// ヘッダ
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(DemoMenuBarButton),
            new PropertyMetadata(null, OnPropertyChanged_Header));

        /// ヘッダ
        public object Header
        {
            set { SetValue(HeaderProperty, value); }
            get { return GetValue(HeaderProperty); }
        }

        /// ヘッダ更改
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarButton)
            {
                ((DemoMenuBarButton)d).OnHeaderChanged(e);
            }
        }

        /// ヘッダ変更時に実行
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        #region 状態

        /// 状態
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(
            "Status", typeof(Enum_DemoMenuBarButtonStatus), typeof(DemoMenuBarButton),
            new PropertyMetadata(Enum_DemoMenuBarButtonStatus.Default, OnPropertyChanged_Status));

        /// 状態
        public Enum_DemoMenuBarButtonStatus Status
        {
            set { SetValue(StatusProperty, value); }
            get { return (Enum_DemoMenuBarButtonStatus)GetValue(StatusProperty); }
        }

        /// 状態更改
        private static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Update is the method that assigns Status, from enabled state, keyboard focus and
            // mouse position. Until it runs, Status keeps the registered default, Default.
            if (d is DemoMenuBarButton)
            {
                ((DemoMenuBarButton)d).OnStatusChanged(e);
            }
        }

        #endregion

        #region 是否被选择

        /// 是否被选择
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool), typeof(DemoMenuBarButton),
            new PropertyMetadata(false, OnPropertyChanged_IsChecked));

        /// 是否被选择
        public bool IsChecked
        {
            set { SetValue(IsCheckedProperty, value); }
            get { return (bool)GetValue(IsCheckedProperty); }
        }

        /// 是否被选择更改
        private static void OnPropertyChanged_IsChecked(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarButton)
            {
                ((DemoMenuBarButton)d).OnIsCheckedChanged(e);
            }
        }

        #endregion

        #region 是否正在删除

        /// 是否正在删除
        public static readonly DependencyProperty IsRemovingProperty = DependencyProperty.Register(
            "IsRemoving", typeof(bool), typeof(DemoMenuBarButton),
            new PropertyMetadata(false));

        /// 是否正在删除
        public bool IsRemoving
        {
            // Registered without a change callback, so setting IsRemoving runs no code in this
            // class.
            set { SetValue(IsRemovingProperty, value); }
            get { return (bool)GetValue(IsRemovingProperty); }
        }

        #endregion
    }
}
