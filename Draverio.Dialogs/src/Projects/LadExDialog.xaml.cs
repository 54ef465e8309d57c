/*
 * Shows an editor view for the extension of an ILadUnit and relays its actions to the dialog's
 * owner as the dialog's own routed events. Setting Core drives the whole flow: it unhooks the old
 * view, hooks the new one if it raises its own events, places the view in UI_Content, and clones
 * the unit's extension into NewEx for editing. It also decides which buttons are visible. Changing
 * NewEx pushes the new value into the hosted view. IsReading and IsWriting share one busy overlay
 * and one set of locked buttons, which unlock only when both flags are false.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Ladders;
using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.MessageBoxs;
using Draverio.Common.UI;
using System.ComponentModel;
using System.Windows.Interop;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    ///     梯图扩展项内容对话框。 </summary>
    public partial class LadExDialog
        : UserControl, IDialog
    {
        #region 构造

        /// <summary>
        ///     构造梯图相关窗口。 </summary>
        public LadExDialog()
        {
            // This must run before any property below is set, because the property callbacks touch
            // UI_Content, SP_Buttons, BD_Doing, TL_Doing and the BN_ buttons, which exist only
            // after the markup is loaded.
            this.InitializeComponent();
        }

        #endregion

        #region 属性

        /// <summary>
        ///     获取或设置内核。 </summary>
        public ILadUnit Core
        {
            get { return (ILadUnit)base.GetValue(CoreProperty); }
            set { base.SetValue(CoreProperty, value); }
        }
        /// <summary>
        ///     获取或设置内核属性。 </summary>
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register("Core", typeof(ILadUnit), typeof(LadExDialog),
                new PropertyMetadata(
                    default(ILadUnit),
                    new PropertyChangedCallback((DependencyObject d, DependencyPropertyChangedEventArgs e) =>
                    {
                        // A property-changed callback is static, so it casts the sender back to
                        // the dialog and forwards to a virtual instance handler that subclasses
                        // can override.
                        if (d is LadExDialog) ((LadExDialog)d).OnCoreChanged(e);
                    })));
        /// <summary>
        ///     获取或设置内核属性更改时发生的事件。 </summary>
        /// <param name="e"> 相关参数。 </param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // 如果旧值存在，就取消事件挂接。
            if (e.OldValue is ILadUnit)
            {
                // The view is reached through the old unit's Type, not stored on the dialog, so it
                // has to be looked up again here to be detached.
                var _core = e.OldValue as ILadUnit;
                // Clearing the old view's Core stops it from showing the previous unit's cloned
                // extension.
                var _view = _core?.Type?.ExView;
                if (_view != null)
                    _view.Core = null;
                if (_view is ILadExViewEx)
                {
                    // This reads _core.Type.ExView again instead of reusing _view; both give the
                    // same object unless Type changed in between.
                    var _view1 = (ILadExViewEx)_core.Type.ExView;
                    _view1.CreateSub -= this.OnViewExCreateSub;
                    _view1.Write -= this.OnViewExWrite;
                    _view1.Read -= this.OnViewExRead;
                    // Unhooking is required for correctness: if the next Core's type returns the
                    // same view object, the view is hooked again below. Skipping this step would
                    // make every Yes, Write and similar event reach this dialog twice.
                    _view1.Yes -= OnViewExYes;
                    _view1.No -= this.OnViewExNo;
                    _view1.Help -= this.OnViewExHelp;
                }
            }

            // 如果新值存在，就进行事件挂接。
            if (e.NewValue is ILadUnit)
            {
                var _core = e.NewValue as ILadUnit;
                // Only views that implement ILadExViewEx raise their own action events. A plain
                // view relies on the dialog's own buttons instead.
                if (_core?.Type?.ExView is ILadExViewEx)
                {
                    var _view2 = (ILadExViewEx)_core.Type.ExView;
                    _view2.CreateSub += this.OnViewExCreateSub;
                    _view2.Write += this.OnViewExWrite;
                    _view2.Read += this.OnViewExRead;
                    _view2.Yes += this.OnViewExYes;
                    _view2.No += this.OnViewExNo;
                    _view2.Help += this.OnViewExHelp;
                }
            }

            // 如果扩展项显示器不是受支持的用户界面元素，就返回。
            var _newView = this.Core?.Type?.ExView;
            if (!(_newView is UIElement)) return;

            // 如果扩展项显示器是可视类对象，就进行显示。
            this.UI_Content.Child = (UIElement)_newView;
            // The view edits a clone built from Core, not Core.Ex itself. When Ex is null, NewEx
            // becomes null.
            this.NewEx = this.Core.Ex?.Clone(this.Core);
            // Setting Core directly also covers the case where NewEx keeps the same value, for
            // example null to null, because then no change callback fires.
            _newView.Core = this.NewEx;
            // The dialog's own button panel is hidden when the view supplies its own actions
            // through ILadExViewEx events.
            this.SP_Buttons.Visibility = _newView is ILadExViewEx ? Visibility.Collapsed : Visibility.Visible;
            // Each button's visibility is decided from the clone's capability interface. A null
            // NewEx therefore hides CreateSub, Write and Read.
            this.BN_CreateSub.Visibility = this.NewEx is ILadExSubCreator ? Visibility.Visible : Visibility.Collapsed;
            this.BN_Write.Visibility = this.NewEx is ILadExWritable ? Visibility.Visible : Visibility.Collapsed;
            this.BN_Read.Visibility = this.NewEx is ILadExReadable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        ///     获取或设置新扩展项。 </summary>
        public ILadEx NewEx
        {
            // Whenever this value changes, OnNewExChanged hands it to the hosted view. That
            // happens only if UI_Content already holds an ILadExView.
            get { return (ILadEx)base.GetValue(NewExProperty); }
            set { base.SetValue(NewExProperty, value); }
        }
        /// <summary>
        ///     获取或设置新扩展项属性。 </summary>
        public static readonly DependencyProperty NewExProperty
            = DependencyProperty.Register("NewEx", typeof(ILadEx), typeof(LadExDialog),
                new PropertyMetadata(
                    default(ILadEx),
                    new PropertyChangedCallback((DependencyObject d, DependencyPropertyChangedEventArgs e) =>
                    {
                        // The cast-and-forward pattern here is the same as for Core.
                        if (d is LadExDialog) ((LadExDialog)d).OnNewExChanged(e);
                    })));
        /// <summary>
        ///     获取或设置新扩展项属性更改时发生的事件。 </summary>
        /// <param name="e"> 相关参数。 </param>
        protected virtual void OnNewExChanged(DependencyPropertyChangedEventArgs e)
        {
            // 如果扩展项显示器不存在，就返回。
            if (!(this.UI_Content.Child is ILadExView)) return;

            // 将扩展项设置为新值。
            ((ILadExView)this.UI_Content.Child).Core = this.NewEx;
        }

        /// <summary>
        ///     获取或设置一个值，指示是否正在读取。 </summary>
        public bool IsReading
        {
            get { return (bool)base.GetValue(IsReadingProperty); }
            set { base.SetValue(IsReadingProperty, value); }
        }
        /// <summary>
        ///     获取或设置一个值，指示是否正在读取属性。 </summary>
        public static readonly DependencyProperty IsReadingProperty
            = DependencyProperty.Register("IsReading", typeof(bool), typeof(LadExDialog),
                new PropertyMetadata(
                    default(bool),
                    new PropertyChangedCallback((DependencyObject d, DependencyPropertyChangedEventArgs e) =>
                    {
                        if (d is LadExDialog) ((LadExDialog)d).OnIsReadingChanged(e);
                    })));
        /// <summary>
        ///     获取或设置一个值，指示是否正在读取属性更改时发生的事件。 </summary>
        /// <param name="e"> 相关参数。 </param>
        protected virtual void OnIsReadingChanged(DependencyPropertyChangedEventArgs e)
        {
            // 如果正在读取，就显示相关信息。
            if (this.IsReading)
            {
                // The overlay and its message appear, and all three action buttons lock until
                // reading ends.
                this.BD_Doing.Visibility = Visibility.Visible;
                this.TL_Doing.Text = Common.Properties.Resources.Message_LadExReading;
                this.BN_CreateSub.IsEnabled = false;
                this.BN_Read.IsEnabled = false;
                this.BN_Write.IsEnabled = false;
            }

            // 否则，如果不是在写入，取消相关显示。
            else if (!this.IsWriting)
            {
                // Ending a read unlocks the buttons only if no write is running. For example, with
                // both flags true, clearing IsReading keeps the overlay and the locks, and the
                // message stays at the one set last.
                this.BD_Doing.Visibility = Visibility.Collapsed;
                this.BN_CreateSub.IsEnabled = true;
                this.BN_Read.IsEnabled = true;
                this.BN_Write.IsEnabled = true;
            }
        }

        /// <summary>
        ///     获取或设置一个值，指示是否正在写入。 </summary>
        public bool IsWriting
        {
            get { return (bool)base.GetValue(IsWritingProperty); }
            set { base.SetValue(IsWritingProperty, value); }
        }
        /// <summary>
        ///     获取或设置一个值，指示是否正在写入属性。 </summary>
        public static readonly DependencyProperty IsWritingProperty
            = DependencyProperty.Register("IsWriting", typeof(bool), typeof(LadExDialog),
                new PropertyMetadata(
                    default(bool),
                    new PropertyChangedCallback((DependencyObject d, DependencyPropertyChangedEventArgs e) =>
                    {
                        // The cast-and-forward pattern here is the same as for Core.
                        if (d is LadExDialog) ((LadExDialog)d).OnIsWritingChanged(e);
                    })));
        /// <summary>
        ///     获取或设置一个值，指示是否正在写入属性更改时发生的事件。 </summary>
        /// <param name="e"> 相关参数。 </param>
        protected virtual void OnIsWritingChanged(DependencyPropertyChangedEventArgs e)
        {
            // 如果正在写入，就显示相关信息。
            if (this.IsWriting)
            {
                // Writing uses the same overlay and locks as reading; only the message text
                // differs.
                this.BD_Doing.Visibility = Visibility.Visible;
                this.TL_Doing.Text = Common.Properties.Resources.Message_LadExWriting;
                this.BN_CreateSub.IsEnabled = false;
                this.BN_Read.IsEnabled = false;
                this.BN_Write.IsEnabled = false;
            }

            // 否则，如果不是在读取，取消相关显示。
            else if (!this.IsReading)
            {
                // Ending a write mirrors the reading case: the buttons unlock only when IsReading
                // is also false.
                this.BD_Doing.Visibility = Visibility.Collapsed;
                this.BN_CreateSub.IsEnabled = true;
                this.BN_Read.IsEnabled = true;
                this.BN_Write.IsEnabled = true;
            }
        }

        /// <summary>
        ///     获取标题。 </summary>
        public object Title => $"{this.Core?.Type?.Name} {this.Core?.Type?.Description}";

        #endregion

        #region 事件

        /// <summary>
        ///     生成子项事件。 </summary>
        public event RoutedEventHandler CreateSub;
        /// <summary>
        ///     写入扩展项事件。 </summary>
        public event RoutedEventHandler Write;
        /// <summary>
        ///     读取扩展项事件。 </summary>
        public event RoutedEventHandler Read;
        /// <summary>
        ///     扩展项完成时触发的事件。 </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        ///     扩展项取消时触发的事件。 </summary>
        public event RoutedEventHandler No;
        /// <summary>
        ///     帮助事件。 </summary>
        public event RoutedEventHandler Help;

        #region 控件事件

        /// <summary>
        ///     生成子项时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void BN_CreateSub_Click(object sender, RoutedEventArgs e)
        {
            // The dialog, not the button, is passed as sender, so owners always see the dialog as
            // the source.
            this.CreateSub?.Invoke(this, e);
        }
        /// <summary>
        ///     写入扩展项时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void BN_Write_Click(object sender, RoutedEventArgs e)
        {
            this.Write?.Invoke(this, e);
        }
        /// <summary>
        ///     读取扩展项时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void BN_Read_Click(object sender, RoutedEventArgs e)
        {
            this.Read?.Invoke(this, e);
        }
        /// <summary>
        ///     扩展项完成时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }
        /// <summary>
        ///     扩展项取消时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
        /// <summary>
        ///     帮助时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void BN_Help_Click(object sender, RoutedEventArgs e)
        {
            // The user is asked first. OK raises Yes and No raises No, and both then go on to
            // raise Help. Cancel returns without raising Help. Any other result skips Yes and No
            // but still raises Help.
            switch (MW.ShowYesNoCancel(Common.Properties.Resources.Message_CloseDialogToShowHelp))
            {
                case Enum_MessageBoxResult.OK:
                    this.Yes?.Invoke(this, e);
                    break;
                case Enum_MessageBoxResult.No:
                    this.No?.Invoke(this, e);
                    break;
                case Enum_MessageBoxResult.Cancel:
                    return;
            }
            // Help is raised after Yes or No, so handlers of those events run before the Help
            // handlers.
            this.Help?.Invoke(this, e);
        }

        #endregion

        #region 扩展项显示器事件

        /// <summary>
        ///     当扩展项完成时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void OnViewExYes(object sender, RoutedEventArgs e)
        {
            // Events from the view are re-raised with the dialog as sender, the same way button
            // clicks are.
            this.Yes?.Invoke(this, e);
        }

        /// <summary>
        ///     当扩展项取消时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void OnViewExNo(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }

        /// <summary>
        ///     当帮助时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void OnViewExHelp(object sender, RoutedEventArgs e)
        {
            // The view's help request goes through the same prompt and ordering as the Help
            // button: OK raises Yes, No raises No, Cancel stops, and then Help follows.
            switch (MW.ShowYesNoCancel(Common.Properties.Resources.Message_CloseDialogToShowHelp))
            {
                case Enum_MessageBoxResult.OK:
                    this.Yes?.Invoke(this, e);
                    break;
                case Enum_MessageBoxResult.No:
                    this.No?.Invoke(this, e);
                    break;
                case Enum_MessageBoxResult.Cancel:
                    return;
            }
            this.Help?.Invoke(this, e);
        }

        /// <summary>
        ///     写入扩展项时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void OnViewExWrite(object sender, RoutedEventArgs e)
        {
            // A write request from the view reaches owners the same way as a click on BN_Write.
            this.Write?.Invoke(this, e);
        }

        /// <summary>
        ///     读取扩展项时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void OnViewExRead(object sender, RoutedEventArgs e)
        {
            // A read request from the view reaches owners the same way as a click on BN_Read.
            this.Read?.Invoke(this, e);
        }

        /// <summary>
        ///     生成子项时发生的事件。 </summary>
        /// <param name="sender"> 引发对象。 </param>
        /// <param name="e"> 相关参数。 </param>
        private void OnViewExCreateSub(object sender, RoutedEventArgs e)
        {
            // A create-sub request from the view reaches owners the same way as a click on
            // BN_CreateSub.
            this.CreateSub?.Invoke(this, e);
        }

        #endregion

        #endregion
    }
}
