/*
 * Code-behind for a structured-text monitor view that builds its StMonitorCore from the bound Pou
 * on demand and reports which monitor elements lie in the visible rows. Update creates the core
 * the first time it runs with a Pou set, then calls IvChange on it. The Visibles getter reads the
 * core and the scroll window on the UI thread. It then maps each visible display row back to a
 * source line and collects the monitor elements of that line's views.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.CodeSys.STs.Monitors
{
    /// <summary>
    /// StMonitorView.xaml の相互作用ロジック
    /// </summary>
    public partial class StMonitorView : UserControl, IStMonitorView, IMonitorViewport
    {
        public StMonitorView()
        {
            this.InitializeComponent();
        }

        #region Pou

        /// <summary> <see cref="Pou"/>のプロパティ情報</summary>
        public static readonly DependencyProperty PouProperty = DependencyProperty.Register(
            "Pou",
            typeof(IPou),
            typeof(StMonitorView),
            new PropertyMetadata(
                null, new PropertyChangedCallback(OnPropertyChanged_Pou)));
        /// <summary>
        /// 実行体
        /// </summary>
        public IPou Pou
        {
            get { return (IPou)this.GetValue(PouProperty); }
            set { this.SetValue(PouProperty, value); }
        }
        static private void OnPropertyChanged_Pou(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StMonitorView) ((StMonitorView)d).OnPouChanged(e);
        }
        protected virtual void OnPouChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Core

        /// <summary> <see cref="Core"/>のプロパティ情報</summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(StMonitorCore),
            typeof(StMonitorView),
            new PropertyMetadata(
                null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        /// <summary>
        /// ぐるぐると管理ツール
        /// </summary>
        public StMonitorCore Core
        {
            get { return (StMonitorCore)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StMonitorView) ((StMonitorView)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        public void Update()
        {
            if (this.Pou == null) return;
            // A core set from outside is kept; one is built only when none exists, and nothing
            // happens without a Pou.
            if (this.Core == null) this.Core = new StMonitorCore(this.Pou);
            this.Core?.IvChange();
        }

        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles
        {
            get
            {
                var list = new List<IMonitorViewportElement>();
                StMonitorCore core = null;
                var y0 = 0;
                var y1 = -1;
                // Dispatcher.Invoke runs the block synchronously on the control's UI thread, so
                // the getter can be called from another thread. The dependency property and scroll
                // values are read on that thread, and the loop below works on the copied values.
                this.Dispatcher.Invoke(() =>
                {
                    core = this.Core;
                    y0 = this.UI_VirStack.Y;
                    // y1 is inclusive: Y 10 and VH 5 cover rows 10 through 14.
                    y1 = y0 + this.UI_VirStack.VH - 1;
                });
                if (core == null) return list;
                for (var y = y0; y <= y1; y++)
                {
                    // Skips rows outside ShowLines, display rows covering more than one source
                    // line, and rows whose Start is not a valid index into Lines.
                    if (y < 0 || y >= core.ShowLines.Count()) continue;
                    var show = core.ShowLines[y];
                    if (show.Count > 1) continue;
                    if (show.Start < 0 || show.Start >= core.Lines.Count()) continue;
                    var line = core.Lines[show.Start];
                    foreach (var vw in line.VwList)
                    {
                        list.AddRange(vw.Monitor.GetViewportElements());
                    }
                }
                return list;
            }
        }

        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs)
        {
        }
    }
}
