/*
 * Shows one progress view for each runner in the assigned download system and closes itself
 * through Yes or No once that system reports a detection result. Assigning Core moves the Detected
 * subscription from the old system to the new one, then resizes the view list to match. While the
 * control is visible, a 0.1-second timer polls each view's runner and updates its status. The
 * timer is disposed when the control hides. On a result, the successful runner is stored before
 * Yes fires, so Yes handlers can read SuccessRunner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;

using Draverio.Dialogs.Projects.Comm;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// CommDetectDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CommDetectDialog : UserControl, IDialog
    {
        public CommDetectDialog()
        {
            // Created before InitializeComponent so the list already exists if Core gets a value
            // while the XAML loads, because UpdateDetectViews indexes it.
            views = new List<CommDetectView>();
            this.InitializeComponent();
        }

        /// <summary>
        /// 核心。
        /// </summary>
        public IDownloadSuperiorSystem Core
        {
            get => (IDownloadSuperiorSystem)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        /// <summary>
        /// 核心。
        /// </summary>
        public static readonly DependencyProperty
            CoreProperty = DependencyProperty.Register
            (
                "Core", typeof(IDownloadSuperiorSystem), typeof(CommDetectDialog),
                new PropertyMetadata(null, OnPropertyChanged_Core)
            );
        /// <summary>
        /// The static metadata callback only forwards to the virtual instance handler, so derived
        /// dialogs can override the reaction.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CommDetectDialog v)
            {
                v.OnCoreChanged(e);
            }
        }

        /// <summary>
        /// 核心变更处理。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old system is unhooked before the new one is hooked; otherwise a replaced system
            // could still raise Yes or No on this dialog.
            if (e.OldValue is IDownloadSuperiorSystem)
            {
                ((IDownloadSuperiorSystem)e.OldValue).Detected -= OnCoreDetected;
            }
            if (e.NewValue is IDownloadSuperiorSystem)
            {
                ((IDownloadSuperiorSystem)e.NewValue).Detected += OnCoreDetected;
            }
            // When the new value is null, UpdateDetectViews returns at once, so the views keep the
            // runners they last showed.
            UpdateDetectViews();
        }

        /// <summary>
        /// 标题。
        /// </summary>
        public object Title => App.LS["Dialog.CommDetect"];

        /// <summary>
        /// 获取成功的执行器。
        /// </summary>
        public IDownloadRunner SuccessRunner => successrunner;

        /// <summary>
        /// 更新探测视图。
        /// </summary>
        private void UpdateDetectViews()
        {
            var core = Core;
            if (core == null)
            {
                return;
            }
            // Views are only added here, never removed. For example, with 3 runners and 1 view,
            // two views are appended to both the list and SP_Views, keeping views[i] paired with
            // core[i].
            while (views.Count() < core.Count)
            {
                var v = new CommDetectView();
                views.Add(v);
                SP_Views.Children.Add(v);
            }
            for (int i = 0; i < core.Count; i++)
            {
                var t = core[i];
                views[i].Core = t;
            }
            // Surplus views stay in the panel with a null Core. For example, 2 runners after 4
            // views leaves views 2 and 3 detached, and OnTimer skips them.
            for (int i = core.Count; i < views.Count(); i++)
            {
                views[i].Core = null;
            }
        }

        /// <summary>
        /// 是按钮被点击事件。
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 否按钮被点击事件。
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 属性变化事件。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                // Only the false-to-true transition starts a timer, so each showing gets a fresh
                // one.
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    timer.Interval = TimeSpan.FromSeconds(0.1);
                    timer.Tick += OnTimer;
                    timer.Start();

                }
                if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    // Hiding disposes and clears the timer, so polling stops while hidden and the
                    // next showing builds a new timer.
                    App.MW.DisposeDispatcherTimer(timer);
                    timer = null;
                }
            }
        }

        /// <summary>
        /// 计时器事件。
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (Core == null)
            {
                return;
            }
            for (int i = 0; i < views.Count(); i++)
            {
                var view = views[i];
                // A view whose Core is null keeps its last status, because the branch below is
                // skipped.
                var runner = view?.Core;
                if (runner != null)
                {
                    // The check order matters: a busy runner counts as Executing whatever its
                    // success flag says, and only a free runner is judged Ok or Failed.
                    if (!runner.IsFree)
                    {
                        view.Status = Enum_CommDetectStatus.Executing;
                    }
                    else if (runner.IsDetectSuccess)
                    {
                        view.Status = Enum_CommDetectStatus.Ok;
                    }
                    else
                    {
                        view.Status = Enum_CommDetectStatus.Failed;
                    }
                    if (view.Status == Enum_CommDetectStatus.Executing)
                    {
                        // At 0.1 s per tick, an executing view's bar is advanced about ten times a
                        // second.
                        view.UI_PercentageBar.IsScrolling = true;
                        view.UI_PercentageBar.Update();
                    }
                }
            }
        }

        /// <summary>
        /// 是按钮被点击事件。
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// 否按钮被点击事件。
        /// </summary>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// 核心探测完成。
        /// </summary>
        private void OnCoreDetected(object sender, CommDetectEventArgs e)
        {
            if (e.IsSuccess)
            {
                App.MW.ShowUnder(string.Format(Common.Properties.Resources.Format_Detected_0Comm, e.SuccessRunner.Com.Way));
                // Stored before Yes is raised, so handlers that read SuccessRunner get this
                // runner.
                successrunner = e.SuccessRunner;
                // A new RoutedEventArgs is passed because no button was clicked, yet the same Yes
                // and No events as the buttons are used.
                Yes?.Invoke(this, new RoutedEventArgs());
            }
            else
            {
                App.MW.ShowUnder(Common.Properties.Resources.Message_CannotDetectUsefulComm, Enum_MessageBoxIcon.Error);
                // Reset on failure so SuccessRunner does not keep reporting an earlier success.
                successrunner = null;
                No?.Invoke(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// 计时器。
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// 探测视图集合。
        /// </summary>
        private List<CommDetectView> views;
        /// <summary>
        /// 成功的执行器。
        /// </summary>
        private IDownloadRunner successrunner;
    }
}
