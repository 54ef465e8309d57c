/*
 * Hosts the ST monitor for a POU and tells the monitoring side which monitored values are on
 * screen. Update creates a StMonitorCore from Pou only while Core is null, then calls the core's
 * IvChange. The Visibles getter copies Core and the stack's Y and VH values on the UI thread
 * through Dispatcher.Invoke. Back on the calling thread, it collects viewport elements from the
 * value windows of each single-line row in that range.
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CodeSys.STs.Monitors
{
    /// <summary>
    /// STのコード表示を提供します。
    /// </summary>
    public partial class StMonitorView : UserControl, IStMonitorView, IMonitorViewport
    {
        // ----------------
        // 依存関係

        #region DependencyProperties

        /// <summary>
        /// Pouプロパティ
        /// </summary>
        public static readonly DependencyProperty PouProperty =
            DependencyProperty.Register(
                "Pou",
                typeof(IPou),
                typeof(StMonitorView),
                new PropertyMetadata(null, OnPropertyChanged_Pou));

        /// <summary>
        /// Coreプロパティ
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                "Core",
                typeof(StMonitorCore),
                typeof(StMonitorView),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        #endregion

        // ----------------
        // プロパティ

        #region Properties

        /// <summary>
        /// POUを取得または設定します。
        /// </summary>
        public IPou Pou
        {
            get { return (IPou)GetValue(PouProperty); }
            set { SetValue(PouProperty, value); }
        }
        #region OnPou

        private static void OnPropertyChanged_Pou(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StMonitorView)
            {
                ((StMonitorView)d).OnPouChanged(e);
            }
        }

        /// <summary>
        /// Called after every Pou change; it does nothing here.
        /// </summary>
        protected virtual void OnPouChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Coreを取得または設定します。
        /// </summary>
        public StMonitorCore Core
        {
            get { return (StMonitorCore)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        #region OnCore

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StMonitorView)
            {
                ((StMonitorView)d).OnCoreChanged(e);
            }
        }

        /// <summary>
        /// Called after every Core change; it does nothing here.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #endregion

        // ----------------
        // コンストラクタによる初期化

        #region Constructors

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public StMonitorView()
        {
            InitializeComponent();
        }

        #endregion

        // ----------------
        // メソッド

        #region Methods

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            // Nothing is built without a Pou, and an existing Core is kept even if Pou has since
            // changed; only a null Core leads to creation.
            if (this.Pou == null) { return; }
            if (this.Core == null)
            {
                // Assigned through the dependency property, so OnCoreChanged runs.
                this.Core = new StMonitorCore(this.Pou);
            }
            if (this.Core != null)
            {
                // Raises the core's Changed event for its listeners.
                this.Core.IvChange();
            }
        }

        #endregion

        // ----------------
        // インターフェイス IMonitorViewport の実装

        #region IMonitorViewport

        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles
        {
            get
            {
                List<IMonitorViewportElement> visibles = new List<IMonitorViewportElement>();
                StMonitorCore core = null;
                int y0 = 0;
                int y1 = -1;
                // Core and the stack position are read inside a blocking Invoke on the UI thread;
                // the loop below then works on the copied values on the caller's thread.
                this.Dispatcher.Invoke(() =>
                {
                    core = this.Core;
                    y0 = this.UI_VirStack.Y;
                    // y1 is inclusive, so with Y = 5 and VH = 10, rows 5 through 14 are scanned.
                    y1 = y0 + this.UI_VirStack.VH - 1;
                });
                // Without a core there are no rows, so the empty list is returned.
                if (core == null) { return visibles; }

                for (int y = y0; y <= y1; y++)
                {
                    // Rows outside the core's range, multi-line rows and rows whose Start is not a
                    // valid line index are skipped rather than failing.
                    if (y < 0) { continue; }
                    if (y >= core.ShowLines.Count()) { continue; }
                    StMonitorShowLine showline = core.ShowLines[y];

                    if (showline.Count > 1) { continue; }
                    if (showline.Start < 0) { continue; }
                    if (showline.Start >= core.Lines.Count()) { continue; }

                    // 可視な要素をビューポートに登録する。
                    foreach(StMonitorValueWindow vw in core.Lines[showline.Start].VwList)
                    {
                        // Each window adds all of its monitor's viewport elements, so a monitor
                        // shown by several names contributes once per window.
                        visibles.AddRange(vw.Monitor.GetViewportElements());
                    }
                }
                return visibles;
            }
        }

        /// <summary>
        /// Changes are not handled here; values reach the screen through each monitor's
        /// ValueInvalidated event, which StMonitorLineView handles.
        /// </summary>
        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs)
        {
            // do nothing.
        }

        #endregion
    }
}
