/*
 * Hosts a dock tree inside a WPF panel by turning its nodes into child controls: four edge hide
 * bars, one ador per docked node, a tab bar per tab group, a resizer, an auto-hide popup, and
 * floating windows for Float nodes. Setting Tree runs Reset, which rebuilds every child, and
 * afterwards the tree's Post events reach OnTreeReceived, which adds or removes controls one node
 * at a time. Mouse input goes through IvMouse, IvResizeEnter/Leave and IvDragEnter/Leave, while
 * hit-testing of which side of which tree is under the cursor is done by the static root panel. A
 * static 10 ms timer processes the pointer position stored during a drag. Layout first cuts
 * hide-bar strips off the edges, lets the tree compute its node rectangles, then places each child
 * at its node's inner rectangle.
 */
namespace Draverio.Dock
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Resources;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    using Draverio.Common;
    using Draverio.Common.Collection;
    using Draverio.Common.UI;

    /// <summary>
    /// ドッキングパネル
    /// </summary>
    /// <remarks>
    /// ドッキングパネルは矩形空間のドッキングツリーを扱う。
    /// 同一の空間に存在するドッキングツリーを構成する
    /// </remarks>
    public class MDockPanel: Panel
    {
        /// <summary>
        /// ホバー有効幅
        /// </summary>
        public static double AutoHideWidth = 20;

        /// <summary>
        /// タブバー高さ
        /// </summary>
        /// <remarks>タブバーが非表示の場合は無効</remarks>
        public static double TabbarHeight = 20;

        /// <summary>
        /// 境界ドラッグリサイズ有効幅
        /// </summary>
        public static double ResizeThickness = 8;

        /// <summary>
        /// タイトルがドラッグ有効となる高さ
        /// </summary>
        public static double DragThickness = 20;

        /// <summary>
        /// ドラッグ準備から開始直前の限界距離
        /// </summary>
        /// <remarks>
        /// ドラッグ準備が整えられてから指定の距離移動すると
        /// ドラッグが開始する。
        /// </remarks>
        public static double DragPrepareLimit = 8;

        /// <summary>
        /// フローティングウィンドウが持つ登録レベルの指定
        /// </summary>
        public static readonly int MWFloatLevel = 5;

        /// <summary>
        /// フローティングウィンドウのドラッグリサイズ有効幅
        /// </summary>
        public static double FloatResizeThickness = 8;
        #region /******** static ********/

        /// <summary>
        /// 前回フォーカスされたパネル
        /// </summary>
        private static MDockPanel focuspanel;

        /// <summary>
        /// 前回フォーカスされたパネル ゲッター
        /// </summary>
        public static MDockPanel FocusPanel
        {
            get
            {
                return focuspanel;
            }
            // Switching panels clears the previous panel's FocusTree first, so only the newest
            // FocusPanel keeps a focused tree; assigning the same panel again returns early and
            // leaves its focus untouched.
            internal set
            {
                if(focuspanel == value) return;
                if(focuspanel?.FocusTree != null)
                    focuspanel.FocusTree = null;
                focuspanel = value;
            }
        }

        /// <summary>
        /// ルートパネル
        /// </summary>
        public static MDockPanel RootPanel
        {
            // Assigned only in OnTreeChanged when a parentless tree is set on a panel, and cleared
            // when such a tree leaves, so the last panel given a parentless tree becomes the root.
            get { return rootpanel; }
        }

        /// <summary>
        /// ルートパネル
        /// </summary>
        private static MDockPanel rootpanel = null;

        /// <summary>
        /// 共用のビジュアルスタイルをグローバルで定義する
        /// </summary>
        /// <remarks>CloseButton,PinButton 等</remarks>
        public static readonly MDockVisualStyle GlobalVisualStyle = new MDockVisualStyle();

        /// <summary>
        /// IvMouseSide から IvMouseDropUpdate の両者を排他動作するためのスケジューラ
        /// </summary>
        private static DispatcherTimer _ivmouseside_timer;

        /// <summary>
        /// スケジューラが同時起動した場合にキャンセルする
        /// </summary>
        private static Point? _ivmouseside_point = null;

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static MDockPanel()
        {
            // The timer is created through App.MW, so a background task polls every 500 ms until
            // App.MW is set and then builds and starts the timer on the application dispatcher;
            // until then, points stored by IvMouseSideUpdateAsync wait unprocessed.
            Task.Factory.StartNew(()=>
            {
                while(App.MW == null)
                    Thread.Sleep(500);

                Application.Current.Dispatcher.Invoke(()=>
                {
                    _ivmouseside_timer = App.MW.CreateDispatcherTimer();
                    // At 10 ms, several pointer moves between ticks collapse into one hit-test
                    // that uses only the latest stored point.
                    _ivmouseside_timer.Interval = TimeSpan.FromMilliseconds(10);
                    _ivmouseside_timer.Tick += IvMouseSide_Timer_Tick;
                    _ivmouseside_timer.Start();
                });
            });
        }

        /// <summary>
        /// IvMouseSide時の 排他イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void IvMouseSide_Timer_Tick(object sender, EventArgs e)
        {
            // Runs only when a point was stored since the last tick, and clears it afterwards, so
            // idle ticks do nothing. The drop-target update runs after the side update so that it
            // reads the MouseSide just computed, and only while a drag is active.
            if(rootpanel == null) return;
            if(!_ivmouseside_point.HasValue) return;
            rootpanel.IvMouseSideUpdate(_ivmouseside_point.Value);
            if(rootpanel.MouseDrag != null)
                rootpanel.IvMouseDropUpdate(_ivmouseside_point.Value);
            _ivmouseside_point = null;
        }
        #endregion

        /// <summary>
        /// オートハイドバー
        /// </summary>
        private List<MDockHidebar> hidebars;

        /// <summary>
        /// タブバー
        /// </summary>
        private List<MDockTabbar> tabbars;

        /// <summary>
        /// フローティングウィンドウ
        /// </summary>
        private List<MDockFloatWindow> windows;

        /// <summary>
        /// リサイザー
        /// </summary>
        private MDockResizer resizer;

        /// <summary>
        /// ドロップビュー
        /// </summary>
        private MDockDropView dropview;

        /// <summary>
        /// オートハイドポップアップ
        /// </summary>
        private MDockHidePopup hidepopup;

        /// <summary>
        /// 境界ドラッグ開始位置
        /// </summary>
        private Point resizestart;

        /// <summary>
        /// ドラッグ準備中のツリー
        /// </summary>
        private MDockTree dragprepare;

        /// <summary>
        /// ドラッグ開始時のマウス位置
        /// </summary>
        private Point dragstart;

        /// <summary>
        /// ドラッグ開始時のツリー位置
        /// </summary>
        private Point dragstartpos;

        /// <summary>
        /// ツリーイベントを無視する
        /// </summary>
        private bool isignoreevent;

        /// <summary>
        /// 計測を無視する
        /// </summary>
        private bool isignoremeasure;

        /// <summary>
        /// 配置を無視する
        /// </summary>
        private bool isignorearrange;

        /// <summary>
        /// ツリー差し替えのみ
        /// </summary>
        private bool istreeremoveonly;

        /// <summary>
        /// フロート後にドラッグされる
        /// </summary>
        private bool isfloatwillbedragged;

        /// <summary>
        /// フロート開始位置
        /// </summary>
        private Point? floatstartpos;

        /// <summary>
        /// The heaps recycle child controls. Their BeforeFree handlers detach each object from its
        /// visual parent and from its tree before release, so a freed control no longer shows a
        /// node.
        /// </summary>
        private ObjectHeap<MDockAdor> heap_adors = new ObjectHeap<MDockAdor>();
        private ObjectHeap<MDockPanel> heap_panels = new ObjectHeap<MDockPanel>();
        private ObjectHeap<MDockHidebar> heap_hidebars = new ObjectHeap<MDockHidebar>();
        private ObjectHeap<MDockTabbar> heap_tabbars = new ObjectHeap<MDockTabbar>();
        private ObjectHeap<MDockAdorFloatWindow> heap_afws = new ObjectHeap<MDockAdorFloatWindow>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MDockPanel()
        {
            heap_adors.BeforeFree += (sender, e)=>
            {
                if(e.Object == null)           return;
                e.Object.ClearParent();
                e.Object.Tree       = null;
            };
            heap_panels.BeforeFree += (sender, e)=>
            {
                if(e.Object == null)           return;
                e.Object.ClearParent();
                e.Object.Tree       = null;
            };
            heap_hidebars.BeforeFree += (sender, e)=>
            {
                if(e.Object == null)           return;
                e.Object.ClearParent();
                e.Object.Tree       = null;
            };
            heap_tabbars.BeforeFree += (sender, e)=>
            {
                if(e.Object == null)           return;
                e.Object.ClearParent();
                e.Object.Tree       = null;
            };
            // Floating windows raise FloatCreated just after allocation and FloatDisposed before
            // teardown, with the window itself as sender.
            heap_afws.AfterAlloc += (sender, e) =>
            {
                if(e.Object == null)           return;
                FloatCreated?.Invoke(e.Object, new EventArgs());
            };
            heap_afws.BeforeFree += (sender, e)=>
            {
                if(e.Object == null)           return;
                // before disposing, deconstruct
                FloatDisposed?.Invoke(e.Object, new EventArgs());
                // Any exception from Close is swallowed so that the content and tree are still
                // detached and the window is still disposed.
                try{
                    e.Object.Close();
                }catch(Exception){}
                e.Object.Content   = null;
                e.Object.Tree      = null;
                e.Object.Dispose();
            };
            // Default background is an opaque gray with red, green and blue all at 83.
            Background = new SolidColorBrush(Color.FromArgb(255, 83, 83, 83));
        }


        /// <summary>
        /// ツリー 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty TreeProperty
           = DependencyProperty.Register("Tree", typeof(MDockTree), typeof(MDockPanel),
                new PropertyMetadata(null, OnPropertyChanged_Tree));

        /// <summary>
        /// ツリー ゲッタ ー/  セッター
        /// </summary>
        /// <remarks>null を指定するとクリアされる</remarks>
        public MDockTree Tree
        {
            get { return (MDockTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }

        /// <summary>
        /// ツリー 依存プロパティ変更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockPanel) ((MDockPanel)d).OnTreeChanged(e);
        }

        /// <summary>
        /// ツリー変更
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old tree is unbound from this panel and stops posting events here; the new tree
            // is bound and starts posting to OnTreeReceived. When istreeremoveonly is set,
            // OnTreeReceived is swapping this panel's tree for one of its children, so rootpanel
            // is left alone and Reset is skipped to keep the existing controls.
            if(e.OldValue is MDockTree)
            {
                MDockTree tmp = (MDockTree)e.OldValue;
                tmp.Panel = null;
                tmp.Post -= OnTreeReceived;
                
                // Only a tree without a parent changes the root; panels built for docked Float
                // nodes get trees that have a parent and leave rootpanel untouched.
                if(!istreeremoveonly && tmp.Parent == null)
                    rootpanel = null;
            }
            if(e.NewValue is MDockTree)
            {
                MDockTree tmp = (MDockTree)e.NewValue;
                tmp.Panel = this;
                tmp.Post += OnTreeReceived;

                if(!istreeremoveonly && tmp.Parent == null) // only root
                    rootpanel = this;
            }
            // A normal tree change rebuilds all child controls from the new tree, or empties the
            // panel when the new value is null.
            if(!istreeremoveonly)
                Reset();
        }

        /// <summary>
        /// マウスサイド 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty MouseSideProperty
            = DependencyProperty.Register("MouseSide", typeof(MDockSide), typeof(MDockPanel),
                new PropertyMetadata(new MDockSide(null, Enum_MDock.Content), OnPropertyChanged_MouseSide));

        /// <summary>
        /// カーソルがサイドにある場合に選択 内部ゲッタ ー/  セッター
        /// </summary>
        /// <remarks>子要素からマウスが動いた場合はnullになる</remarks>
        public MDockSide MouseSide
        {
            get { return (MDockSide)GetValue(MouseSideProperty); }
            internal set { SetValue(MouseSideProperty, value); }
        }

        /// <summary>
        /// マウスサイド 依存プロパティ変更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_MouseSide(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockPanel) ((MDockPanel)d).OnMouseSideChanged(e);
        }

        /// <summary>
        /// マウスサイド変更
        /// </summary>
        protected virtual void OnMouseSideChanged(DependencyPropertyChangedEventArgs e)
        {
            // The cursor becomes a resize arrow only when the hovered side has an attached
            // neighbour (GetAttach returns a tree): Left or Right gives SizeWE, Up or Down gives
            // SizeNS, and Title, Content or no neighbour clears it. For example, hovering the Left
            // band of a tree with a neighbour on that side shows SizeWE.
            MDockTree tree = MouseSide.Tree?.GetAttach(MouseSide.Side);

            this.Cursor = tree == null             ? null
                        : (MouseSide.Side & (Enum_MDock.Left | Enum_MDock.Right)) != 0 ? Cursors.SizeWE
                        : (MouseSide.Side & (Enum_MDock.Up   | Enum_MDock.Down))  != 0 ? Cursors.SizeNS
                        : null;
            // The same cursor is pushed to the panel inside each floating window so the arrow also
            // shows while the pointer is over floating content.
            foreach(MDockFloatWindow fwnd in windows)
            {
                if(fwnd is MDockAdorFloatWindow)
                {
                    MDockAdorFloatWindow awnd = (MDockAdorFloatWindow)fwnd;
                    if(awnd.Content is MDockPanel)
                        ((MDockPanel)awnd.Content).Cursor = this.Cursor;
                }
            }
        }

        /// <summary>
        /// ドラッグされるツリー 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty MouseDragProperty
           = DependencyProperty.Register("MouseDrag", typeof(MDockTree), typeof(MDockPanel),
                new PropertyMetadata(null, OnPropertyChanged_MouseDrag));

        /// <summary>
        /// ドラッグされるツリー 内部ゲッター / セッター
        /// </summary>
        /// <remarks>ドラッグ操作で参照するツリーを保持する</remarks>
        public MDockTree MouseDrag
        {
            get { return (MDockTree)GetValue(MouseDragProperty); }
            internal set { SetValue(MouseDragProperty, value); }
        }

        /// <summary>
        /// ドラッグ先ツリー 依存プロパティ変更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_MouseDrag(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockPanel) ((MDockPanel)d).OnMouseDragChanged(e);
        }

        /// <summary>
        /// ドラッグされるツリー変更
        /// </summary>
        protected virtual void OnMouseDragChanged(DependencyPropertyChangedEventArgs e)
        {
            // Ending a drag by clearing MouseDrag also clears the drop target, which in turn
            // clears the drop view's tree.
            if(MouseDrag == null) 
                MouseDrop = null;
        }

        /// <summary>
        /// ドラッグ先ツリー 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty MouseDropProperty
           = DependencyProperty.Register("MouseDrop", typeof(MDockTree), typeof(MDockPanel),
                new PropertyMetadata(null, OnPropertyChanged_MouseDrop));

        /// <summary>
        /// ドラッグ先ツリー 内部ゲッター / セッター
        /// </summary>
        /// <remarks>ドラッグ先のツリーを保持する</remarks>
        public MDockTree MouseDrop
        {
            get { return (MDockTree)GetValue(MouseDropProperty); }
            internal set { SetValue(MouseDropProperty, value); }
        }

        /// <summary>
        /// ドラッグ先ツリー 依存プロパティ変更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_MouseDrop(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockPanel) ((MDockPanel)d).OnMouseDropChanged(e);
        }

        /// <summary>
        /// ドラッグ先ツリー変更
        /// </summary>
        protected virtual void OnMouseDropChanged(DependencyPropertyChangedEventArgs e)
        {
            // dropview exists only after a Reset that had a tree, so the check covers changes made
            // before that.
            if(dropview != null)
                dropview.Tree = MouseDrop;
        }


        /// <summary>
        /// フォーカスツリー 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty FocusTreeProperty
           = DependencyProperty.Register("FocusTree", typeof(MDockTree), typeof(MDockPanel),
                new PropertyMetadata(null, OnPropertyChanged_FocusTree));

        /// <summary>
        /// 最後にフォーカスを受け取ったツリー 内部ゲッター / セッター
        /// </summary>
        /// <remarks>null はフォーカスが存在しないのと同じ意味</remarks>
        public MDockTree FocusTree
        {
            get { return (MDockTree)GetValue(FocusTreeProperty); }
            internal set { SetValue(FocusTreeProperty, value); }
        }

        /// <summary>
        /// フォーカスツリー 依存プロパティ変更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_FocusTree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockPanel) ((MDockPanel)d).OnFocusTreeChanged(e);
        }

        /// <summary>
        /// フォーカスツリー変更
        /// </summary>
        protected virtual void OnFocusTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // IsFocused is moved from the old tree to the new one. A non-null focus also makes
            // this panel FocusPanel, which clears the previous panel's FocusTree. LastFocusTree is
            // updated only from non-null values, so losing focus keeps the last focused tree until
            // FocusDefault clears it.
            if(e.OldValue is MDockTree)
                ((MDockTree)e.OldValue).IsFocused = false;
            if(e.NewValue is MDockTree)
            {
                ((MDockTree)e.NewValue).IsFocused = true;
                FocusPanel = this;
            }
            if(FocusTree != null)
                LastFocusTree = FocusTree;
        }

        /// <summary>
        /// 最後にフォーカスを受け取ったツリー 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty LastFocusTreeProperty
           = DependencyProperty.Register("LastFocusTree", typeof(MDockTree), typeof(MDockPanel),
                new PropertyMetadata(null, OnPropertyChanged_LastFocusTree));

        /// <summary>
        /// 最後にフォーカスを受け取ったツリー 内部ゲッター / セッター
        /// </summary>
        public MDockTree LastFocusTree
        {
            get { return (MDockTree)GetValue(LastFocusTreeProperty); }
            internal set { SetValue(LastFocusTreeProperty, value); }
        }

        /// <summary>
        /// 最後にフォーカスを受け取ったツリー 依存プロパティ 変更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_LastFocusTree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockPanel) ((MDockPanel)d).OnLastFocusTreeChanged(e);
        }

        /// <summary>
        /// 最後にフォーカスを受け取ったツリー 変更
        /// </summary>
        protected virtual void OnLastFocusTreeChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// 自動表示 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty AutoShowTreeProperty
           = DependencyProperty.Register("AutoShowTree", typeof(MDockTree), typeof(MDockPanel),
                new PropertyMetadata(null, OnPropertyChanged_AutoShowTree));

        /// <summary>
        /// 自動表示 内部ゲッター / セッター
        /// </summary>
        public MDockTree AutoShowTree
        {
            get { return (MDockTree)GetValue(AutoShowTreeProperty); }
            internal set { SetValue(AutoShowTreeProperty, value); }
        }

        /// <summary>
        /// 自動表示 依存プロパティ変更
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_AutoShowTree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockPanel) ((MDockPanel)d).OnAutoShowTreeChanged(e);
        }

        /// <summary>
        /// 自動表示 変更
        /// </summary>
        protected virtual void OnAutoShowTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The popup's Core follows AutoShowTree; ArrangeAutoHide later positions the popup
            // from Core's side. hidepopup is created in Reset, so this runs after a Reset that had
            // a tree.
            hidepopup.Core = AutoShowTree;
        }


        /// <summary>
        /// E-Index 変換
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected int E2I(Enum_MDock e) // For ContainerPanel
        {
            // Maps the four edges to 0..3; any other value, including combined flags, gives -1.
            switch(e)
            {
            case Enum_MDock.Up:     return 0;
            case Enum_MDock.Down:   return 1;
            case Enum_MDock.Left:   return 2;
            case Enum_MDock.Right:  return 3;
            default:                return -1;
            }
        }

        /// <summary>
        /// Index-E 変換
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        protected Enum_MDock I2E(int i) // For ContainerPanel
        {
            // Inverse of E2I for 0..3, with Content for anything else; Reset uses it so the hide
            // bars are created in the order Up, Down, Left, Right.
            switch(i)
            {
            case 0:                 return Enum_MDock.Up;
            case 1:                 return Enum_MDock.Down;
            case 2:                 return Enum_MDock.Left;
            case 3:                 return Enum_MDock.Right;
            default:                return Enum_MDock.Content;
            }
        }

        /// <summary>
        /// リセット
        /// </summary>
        protected void Reset()
        {
            // Measure and arrange are suppressed while children are torn down and rebuilt so
            // layout never sees a half-built child list; the finally block turns them back on and
            // requests fresh layout even if rebuilding throws.
            isignoremeasure  = true;
            isignorearrange  = true;
            try
            {
                // Adors are disposed and bars unbound from the tree before the child list is
                // cleared, so they stop referring to the old nodes.
                foreach(UIElement ctrl in Children) // 切り離してメモリ開放
                {
                    if(ctrl is MDockAdor)       ((MDockAdor      )ctrl).Dispose();
                    if(ctrl is MDockHidebar)    ((MDockHidebar   )ctrl).Tree = null;
                    if(ctrl is MDockTabbar)     ((MDockTabbar    )ctrl).Tree = null;
                }
                // Floating windows are released to the heap only by the root panel; a nested panel
                // just clears its list.
                if(this == MDockPanel.RootPanel && windows != null)
                {
                    foreach(MDockFloatWindow fwnd in windows)
                    {
                        if(fwnd is MDockAdorFloatWindow)
                        {
                            MDockAdorFloatWindow awnd = (MDockAdorFloatWindow)fwnd;
                            heap_afws.Free(awnd);
                        }
                    }
                }
                hidebars?.Clear();
                tabbars?.Clear();
                windows?.Clear();
                Children.Clear();
                heap_adors.Clear();
                heap_panels.Clear();
                heap_hidebars.Clear();
                heap_tabbars.Clear();
                // With no tree the panel stays empty after clearing, and the helper lists stay as
                // cleared.
                if(Tree == null) return;

                // Tree -- add -> ドッキングツリーをコントロール配置
                hidebars         = new List<MDockHidebar>();
                tabbars          = new List<MDockTabbar>();
                windows          = new List<MDockFloatWindow>();
                resizer          = new MDockResizer();
                dropview         = new MDockDropView();
                // The popup is created once and kept across resets, while the lists, resizer and
                // drop view are recreated on each rebuild.
                if(hidepopup == null)
                {
                    hidepopup            = new MDockHidePopup();
                }

                // One hide bar per edge, in I2E order, each bound to the whole tree;
                // MeasureOverride and ArrangeOverride walk them in this same order.
                for(int i = 0; i < 4; i++)
                {
                    MDockHidebar hidebar = heap_hidebars.Alloc();
                    hidebar.E            = I2E(i);
                    hidebar.Tree         = Tree;
                    Children.Add(hidebar);
                    hidebars.Add(hidebar);
                }
                // A Float node that has a parent is the tree of a panel hosted in a floating
                // window, so the node itself is laid out as content through AddIn. Any other tree
                // is a container, so only its children are added.
                if(Tree.E == Enum_MDock.Float && Tree.Parent != null)
                {
                    AddIn(Tree);
                }
                else foreach(MDockTree tree in Tree.Children)
                    Add(tree);

                // The resizer and popup are added last; the popup's ZIndex of 10000 keeps it above
                // tab bars (1) and adors (0).
                Children.Add(resizer);
                Panel.SetZIndex(hidepopup, 10000);
                Children.Add(hidepopup);
                // Hover state and focus start empty, and MinWidth/MinHeight are taken from the new
                // tree.
                MouseSide    = default(MDockSide);
                FocusDefault();
                UpdateMininumSize();
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                isignoremeasure  = false;
                isignorearrange  = false;
                InvalidateMeasure();
                InvalidateArrange();
            }
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="tree"></param>
        protected void Add(MDockTree tree)
        {
            // Dispatches on the kind of node. A Float with no children is a lone item shown by an
            // ador in its own floating window; a Float with children gets a nested MDockPanel in a
            // floating window; an auto-hidden node gets an ador that is bound but not added to
            // Children; anything else is laid out in this panel by AddIn. An ador already attached
            // to the tree is reused instead of allocating one.
            if(tree.E == Enum_MDock.Float && tree.Count == 0) // Root Node
            {
                MDockAdor ador = tree.Ador as MDockAdor ?? heap_adors.Alloc();
                ador.Tree              = tree;
                tree.IsVisibleAll      = true;
                MDockAdorFloatWindow w = heap_afws.Alloc();
                windows.Add(w);
                // During a drag, floatstartpos holds the screen position for the new window; the
                // window takes it and the tree's current size, with its location frozen while Root
                // and Content are assigned and released afterwards.
                if(floatstartpos.HasValue)
                {
                    w.Left              = floatstartpos.Value.X;
                    w.Top               = floatstartpos.Value.Y;
                    w.Width             = tree.Rect.Width;
                    w.Height            = tree.Rect.Height;
                    w.IsFreezeLocation  = true;
                }
                // Tells the window whether the drag continues into it right after it is created.
                w.IsToDragging      = isfloatwillbedragged;
                w.Root              = this;
                w.Content           = ador;
                w.IsFreezeLocation  = false;
            }
            else if(tree.E == Enum_MDock.Float) // Docked
            {
                // Setting Tree on the nested panel runs that panel's own Reset, which builds the
                // controls for the whole subtree.
                MDockPanel panel       = heap_panels.Alloc();
                panel.Tree             = tree;
                tree.IsVisibleAll      = true;
                MDockAdorFloatWindow w = heap_afws.Alloc();
                windows.Add(w);
                if(floatstartpos.HasValue)
                {
                    w.Left              = floatstartpos.Value.X;
                    w.Top               = floatstartpos.Value.Y;
                    w.Width             = tree.Rect.Width;
                    w.Height            = tree.Rect.Height;
                    w.IsFreezeLocation  = true;
                }
                w.IsToDragging      = isfloatwillbedragged;
                w.Root              = this;
                w.Content           = panel;
                w.IsFreezeLocation  = false;
            }
            else if(tree.IsAutoHide) // AutoHided
            {
                // The ador is bound but kept out of Children; the auto-hide popup shows the node
                // when it is auto-shown.
                MDockAdor ador         = tree.Ador as MDockAdor ?? heap_adors.Alloc();
                ador.Tree              = tree;
            }
            else AddIn(tree);
        }

        /// <summary>
        /// 除去
        /// </summary>
        /// <remarks>onlynode == true の場合、子要素は除去しない</remarks>
        /// <param name="tree"></param>
        /// <param name="onlynode"></param>
        protected void Remove(MDockTree tree, bool onlynode = false)
        {
            // Mirrors Add. A Float node without a Panel is a lone floating item: its floating
            // window goes back to the heap, and its ador is either disposed and freed or, if it is
            // some other element, detached and unbound.
            if(tree.E == Enum_MDock.Float && tree.Panel == null) // Root Node
            {
                if(tree.FloatWindow != null)
                {
                    MDockAdorFloatWindow w = tree.FloatWindow;
                    windows.Remove(w);
                    heap_afws.Free(w);
                }
                if(tree.Ador is MDockAdor)
                {
                    MDockAdor ador     = (MDockAdor)tree.Ador;
                    ador.Dispose();
                    heap_adors.Free(ador);
                }
                else if(tree.Ador is FrameworkElement)
                {
                    ((FrameworkElement)tree.Ador).ClearParent();
                    tree.Ador.Tree     = null;
                }
            }
            else if(tree.E == Enum_MDock.Float) // Docked
            {
                // With onlynode, a docked Float that still has children loses only its own ador,
                // and only when this panel owns the node; the children remain because they stay in
                // the tree.
                if(onlynode && tree.Count > 0)
                {
                    if(tree.Panel != this) return;
                    if(tree.Ador is MDockAdor) // only exist if root.
                    {
                        MDockAdor ador          = (MDockAdor)tree.Ador;
                        ador.Dispose();
                        heap_adors.Free(ador);
                        return;
                    }
                    else if(tree.Ador is UIElement)
                    {
                        Children.Remove((UIElement)tree.Ador);
                    }
                    tree.Ador.Tree              = null;
                    return;
                }
                // Otherwise the whole nested panel goes: an MWindow host is removed from App.MW at
                // MWFloatLevel and emptied, a floating window host is released, and the panel
                // returns to its heap, whose BeforeFree clears its parent and tree.
                MDockAdorFloatWindow awnd       = tree.Panel.Parent as MDockAdorFloatWindow;
                if(tree.Panel.Parent is MWindow)
                {
                    MWindow mw = (MWindow)tree.Panel.Parent;
                    App.MW.Remove(MWFloatLevel, mw);
                    mw.Content                  = null;
                }
                if(awnd != null)
                {
                    windows.Remove(awnd);
                    heap_afws.Free(awnd);
                }
                heap_panels.Free(tree.Panel);
            }
            else if(tree.IsAutoHide) // AutoHided
            {
                // Auto-hidden nodes have an ador but no entry in Children, so only disposing or
                // unbinding the ador is needed.
                if(tree.Ador == null) return;
                if(tree.Ador is MDockAdor)
                {
                    MDockAdor ador          = (MDockAdor)tree.Ador;
                    ador.Dispose();
                    heap_adors.Free(ador);
                }
                else
                {
                    tree.Ador.Tree          = null;
                }
            }
            else
            {
                // Children are removed depth first unless onlynode is set, then the node's own
                // ador. A plain element ador is removed only when this panel is its parent, so an
                // element hosted elsewhere stays where it is.
                if(!onlynode) // children all
                {
                    foreach(MDockTree child in tree.Children)
                        Remove(child, false);
                }
                if(tree.Ador == null) return;
                if(tree.Ador is MDockAdor)
                {
                    MDockAdor ador          = (MDockAdor)tree.Ador;
                    ador.Dispose();
                    heap_adors.Free(ador);
                }
                else if(tree.Ador is FrameworkElement)
                {
                    FrameworkElement ctrl   = (FrameworkElement)tree.Ador;
                    if(ctrl.Parent != this) return;
                    Children.Remove(ctrl);
                    tree.Ador.Tree          = null;
                }
            }
        }

        /// <summary>
        /// Add 下
        /// </summary>
        /// <param name="tree"></param>
        protected void AddIn(MDockTree tree)
        {
            // The tab group (the Tab node's parent) gets a single tab bar, created only while the
            // parent has no TabBar yet; the bar sits at ZIndex 1, above the adors at 0.
            if(tree.E == Enum_MDock.Tab && tree.Parent.TabBar == null)
            {
                MDockTabbar tabbar  = heap_tabbars.Alloc();
                tabbar.Tree         = tree.Parent;
                Panel.SetZIndex(tabbar, 1);
                Children.Add(tabbar);
            }
            // The node's ador is added, then each child goes through Add so nested floats and
            // auto-hidden children get their own handling.
            MDockAdor ador          = tree.Ador as MDockAdor ?? heap_adors.Alloc();
            ador.Tree               = tree;
            Panel.SetZIndex(ador, 0);
            Children.Add(ador);

            // Child call
            foreach(MDockTree child in tree.Children)
                Add(child);
        }


        /// <summary>
        /// コマンドを実行出来るかどうか
        /// </summary>
        /// <remarks>
        /// IMUIController なので EditableMode の影響を受けず、
        /// MDockPanel の FocusTree の影響に限る。
        /// </remarks>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public bool CanExecute(IMCommand cmd)
        {
            // Commands act on the globally focused tree (FocusPanel.FocusTree), not on this
            // panel's, so every panel answers alike. Hide is always allowed; Float only when the
            // tree is not already a lone float; AutoHide only when docked and not auto-hidden;
            // Pinned only when floating or auto-hidden. A null command or no focused tree gives
            // false.
            MDockTree focus = FocusPanel?.FocusTree;
            if(focus == null) return false;
            switch(cmd?.E)
            {
            case Enum_MUICommand.Dock_Hide:
                return true;
            case Enum_MUICommand.Dock_Float:
                return !focus.IsSingleFloat();
            case Enum_MUICommand.Dock_AutoHide:
                return !focus.IsFloat() && !focus.IsAutoHide;
            case Enum_MUICommand.Dock_Pinned:
                return focus.IsFloat() || focus.IsAutoHide;
            }
            return false;
        }

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <remarks>
        /// IMUIController なので EditableMode の影響を受けず、
        /// MDockPanel の FocusTree の影響に限る。
        /// </remarks>
        /// <param name="cmd"></param>
        public void Execute(IMCommand cmd)
        {
            // Float and Pinned move the focused tree to the end of this panel's tree, Float as a
            // Float node and Pinned back to the side recorded in LastSide.
            MDockTree focus = FocusPanel?.FocusTree;
            if(focus == null) return;
            switch(cmd?.E)
            {
            case Enum_MUICommand.Dock_Hide:
                Type tp;
                tp = focus.Content?.GetType();
                // When the focused content's type equals the type named in the string and
                // App.MC.Pro.CDBG.IsEnabled is set, hiding waits for App.MC.QuestDockClose. The
                // callback closes the control through App.MW only if confirmed, but hides the tree
                // either way.
                if( tp == Type.GetType("Draverio.View.Mains.ValLists.CommDebuggerWindow,Draverio.View") &&
                    App.MC.Pro.CDBG.IsEnabled)
                {
                    string msg = string.Format(Draverio.Common.Properties.Resources.CommDebugger_CloseMSG);
                    App.MC.QuestDockClose((isclose)=>
                    {
                        if(isclose) App.MW.DockClose_UserControl(tp);
                        focus.IsAutoShow = false;
                        focus.IsVisible  = false;
                    }, tp, msg);
                    return;
                }
                focus.IsAutoShow = false;
                focus.IsVisible  = false;
                break;
            case Enum_MUICommand.Dock_Float:
                focus.MoveTab(this.Tree, this.Tree.Count, Enum_MDock.Float);
                break;
            case Enum_MUICommand.Dock_AutoHide:
                focus.AutoHide();
                break;
            case Enum_MUICommand.Dock_Pinned:
                focus.MoveTab(this.Tree, this.Tree.Count, focus.LastSide);
                break;
            }
        }

        /// <summary>
        /// ツリー変更に際して、フォーカスを規定値に戻す
        /// </summary>
        internal void FocusDefault()
        {
            // Clearing FocusTree also resets the old tree's IsFocused flag; LastFocusTree is
            // cleared as well, so no tree is remembered after a structural change.
            FocusTree       = null;
            LastFocusTree   = null;
        }

        /// <summary>
        /// オートヒドウツリーからフローティングへ移行
        /// </summary>
        internal void AutoHideToFloat(MDockTree tree)
        {
            // isignoreevent makes OnTreeReceived ignore the events MoveOnly posts to this panel,
            // so this panel does not react to them during the move.
            isignoreevent = true;
            tree.MoveOnly(Tree, Tree.Count, Enum_MDock.Float);
            isignoreevent = false;
        }

        /// <summary>
        /// 最小幅更新
        /// </summary>
        protected void UpdateMininumSize()
        {
            // GetMinSize of the whole tree becomes MinWidth/MinHeight, so the layout around the
            // panel cannot squeeze it below what the docked nodes need.
            if(Tree == null) return;
            Size sz = Tree.GetMinSize(null, false);
            this.MinWidth  = sz.Width;
            this.MinHeight = sz.Height;
        }

        /// <summary>
        /// スタック計測
        /// </summary>
        protected override Size MeasureOverride(Size _sz)
        {
            // Each hide bar with visible items reserves an AutoHideWidth strip, in the order Up,
            // Down, Left, Right. For 800×600 with Down and Left bars visible: Down is measured at
            // 800×20, height becomes 580; Left is measured at 20×580, width becomes 780; the tree
            // is measured at 780×580. Tree.Measure still runs while measuring is suppressed.
            Size sz = _sz;
            if(sz.Width <= 0 || sz.Height <= 0) return base.MeasureOverride(sz);

            if(Tree == null) return base.MeasureOverride(sz);
            foreach(MDockHidebar hide in hidebars)
            {
                if(hide.VisibleCount > 0)
                {
                    if(hide.E == Enum_MDock.Left || hide.E == Enum_MDock.Right)
                    {
                        hide.Measure(new Size(AutoHideWidth, sz.Height));
                        sz.Width  = Math.Max(0, sz.Width  - AutoHideWidth);
                    }
                    else
                    {
                        hide.Measure(new Size(sz.Width, AutoHideWidth));
                        sz.Height = Math.Max(0, sz.Height - AutoHideWidth);
                    }
                }
            }
            Tree.Measure(sz); // Tree Actual
            if(isignoremeasure) return base.MeasureOverride(sz);
            foreach(UIElement ctrl in InternalChildren)
            {
                if(ctrl is MDockAdor)
                {
                    MDockAdor ador = (MDockAdor)ctrl;
                    MDockTree tree = ador.Tree;
                    MDockTabbar bar= tree.TabBar;
                    // Each visible ador is measured at its node's inner rect; when its tab bar
                    // shows more than one tab, a strip of min(height − 16, TabbarHeight) comes off
                    // the bottom. Height 100 gives 100 − min(84, 20) = 80; height 30 gives 30 −
                    // min(14, 20) = 16.
                    Rect prop      = tree.RectIn;
                    if(bar != null && bar.VisibleCount > 1)
                        prop.Height -= Math.Min(prop.Height - 16, TabbarHeight);
                    if(tree.IsVisible)
                        ador.Measure(prop.Size);
                }
                else if(ctrl is MDockTabbar)
                {
                    MDockTabbar bar = (MDockTabbar)ctrl;
                    MDockTree tree  = bar.Tree;
                    // The tab bar is measured for the bottom strip of its group's inner rect and
                    // only when more than one tab is visible.
                    if(tree != null && bar.VisibleCount > 1)
                    {
                        Rect prop      = tree.RectIn;
                        double th      = Math.Min(prop.Height - 16, TabbarHeight);
                        prop           = new Rect(prop.X, prop.Bottom - th, prop.Width, th);
                        bar.Measure(prop.Size);
                    }
                }
                else if(ctrl is MDockHidePopup)
                {
                    ((MDockHidePopup)ctrl).Measure(sz);
                }
            }
            return base.MeasureOverride(_sz);
        }

        /// <summary>
        /// スタック配置
        /// </summary>
        protected override Size ArrangeOverride(Size _sz)
        {
            // Unlike measure, a hide bar is skipped when the remaining area is thinner than
            // AutoHideWidth. Strips are cut in the order Up, Down, Left, Right, so top and bottom
            // bars span the full width and side bars the remaining height. For 800×600 with Up and
            // Left: Up at (0,0,800,20) leaves (0,20,800,580); Left at (0,20,20,580) leaves
            // (20,20,780,580).
            Size sz = _sz;
            if(sz.Width <= 0 || sz.Height <= 0) return base.ArrangeOverride(sz);
            if(Tree == null) return base.ArrangeOverride(sz);
            Rect area = new Rect(sz);
            if(isignorearrange) return base.ArrangeOverride(sz);
            foreach(MDockHidebar hide in hidebars)
            {
                if(hide.VisibleCount > 0)
                {
                    switch(hide.E)
                    {
                    case Enum_MDock.Left: 
                        if(area.Width < AutoHideWidth)
                            continue;
                        hide.Arrange(new Rect(area.X, area.Y, AutoHideWidth, area.Height));

                        area.X         += AutoHideWidth;
                        area.Width     -= AutoHideWidth;
                        break;
                    case Enum_MDock.Right:
                        if(area.Width < AutoHideWidth)
                            continue;
                        hide.Arrange(new Rect(area.Right - AutoHideWidth, area.Y, AutoHideWidth, area.Height));

                        area.Width     -= AutoHideWidth;
                        break;
                    case Enum_MDock.Up:
                        if(area.Height < AutoHideWidth)
                            continue;
                        hide.Arrange(new Rect(area.X, area.Y, area.Width, AutoHideWidth));

                        area.Y         += AutoHideWidth;
                        area.Height    -= AutoHideWidth;
                        break;
                    case Enum_MDock.Down:
                        if(area.Height < AutoHideWidth)
                            continue;
                        hide.Arrange(new Rect(area.X, area.Bottom - AutoHideWidth, area.Width, AutoHideWidth));

                        area.Height    -= AutoHideWidth;
                        break;
                    }
                }
            }
            Rect proc = area;
            // The tree lays out its nodes inside the area left after the hide bars, setting the
            // Rect and RectIn values the loop below reads.
            Tree.Arrange(proc);
            foreach(UIElement ctrl in InternalChildren)
            {
                if(ctrl is MDockAdor)
                {
                    MDockAdor ador = (MDockAdor)ctrl;
                    MDockTree tree = ador.Tree;
                    MDockTabbar bar= tree.TabBar;
                    area           = tree.RectIn;
                    // Here the tab strip is min(height, TabbarHeight) with no 16 floor, so a
                    // 30-high node gives a 10-high ador in arrange while measure used 16.
                    if(bar != null && bar.VisibleCount > 1)
                        area.Height -= Math.Min(area.Height, TabbarHeight);
                    if(tree.IsVisible)
                        ador.Arrange(area);
                }
                else if(ctrl is MDockTabbar)
                {
                    MDockTabbar bar = (MDockTabbar)ctrl;
                    MDockTree tree  = bar.Tree;
                    if(tree != null && bar.VisibleCount > 1)
                    {
                        area           = tree.RectIn;
                        // The tab bar takes the bottom strip of the same thickness that was cut
                        // from the adors above.
                        double th      = Math.Min(area.Height, TabbarHeight);
                        area           = new Rect(area.X, area.Bottom - th, area.Width, th);
                        bar.Arrange(area);
                    }
                }
            }
            // The resizer and drop view are placed against the full size, the popup against the
            // area inside the hide bars.
            ArrangeResizer(sz);
            ArrangeDropView(sz);
            ArrangeAutoHide(proc);
            return base.ArrangeOverride(_sz);
        }

        /// <summary>
        /// リサイザー配置
        /// </summary>
        protected virtual Size ArrangeResizer(Size sz)
        {
            // The resizer is a ResizeThickness bar centred on the edge of the tree being resized
            // that faces its neighbour, shifted by Delta; a positive Delta always moves it away
            // from the tree. For an Up tree whose Rect bottom is 200 with Delta 15: top = 200 − 4
            // + 15 = 211, height 8. Down and Right trees use their top/left edge and subtract
            // Delta.
            if(resizer.Tree != null)
            {
                switch(resizer.Tree.E)
                {
                case Enum_MDock.Up:
                    resizer.Arrange(new Rect(resizer.Tree.Rect.X, resizer.Tree.Rect.Bottom - ResizeThickness / 2 + resizer.Delta, resizer.Tree.Rect.Width, ResizeThickness));
                    break;
                case Enum_MDock.Down:
                    resizer.Arrange(new Rect(resizer.Tree.Rect.X, resizer.Tree.Rect.Top - ResizeThickness / 2 - resizer.Delta, resizer.Tree.Rect.Width, ResizeThickness));
                    break;
                case Enum_MDock.Left:
                    resizer.Arrange(new Rect(resizer.Tree.Rect.Right - ResizeThickness / 2 + resizer.Delta, resizer.Tree.Rect.Y, ResizeThickness, resizer.Tree.Rect.Height));
                    break;
                case Enum_MDock.Right:
                    resizer.Arrange(new Rect(resizer.Tree.Rect.Left - ResizeThickness / 2 - resizer.Delta, resizer.Tree.Rect.Y, ResizeThickness, resizer.Tree.Rect.Height));
                    break;
                }
            }
            return sz;
        }

        /// <summary>
        /// ドロップビュー配置
        /// </summary>
        protected virtual Size ArrangeDropView(Size sz)
        {
            // Left as a virtual hook; the drop view is not added to Children by this panel.
            return sz;
        }

        /// <summary>
        /// オートドック配置
        /// </summary>
        protected virtual void ArrangeAutoHide(Rect r)
        {
            // The popup comes from the edge matching its Core's side, using its desired width for
            // Left/Right or desired height for Up/Down and the full extent the other way; any
            // other side or a null Core leaves it unarranged.
            switch(hidepopup.Core?.E)
            {
            case Enum_MDock.Left:
                hidepopup.Arrange(new Rect(r.X, r.Y, hidepopup.DesiredSize.Width, r.Height));
                break;
            case Enum_MDock.Right:
                hidepopup.Arrange(new Rect(r.Right - hidepopup.DesiredSize.Width, r.Y, hidepopup.DesiredSize.Width, r.Height));
                break;
            case Enum_MDock.Up:
                hidepopup.Arrange(new Rect(r.X, r.Y, r.Width, hidepopup.DesiredSize.Height));
                break;
            case Enum_MDock.Down:
                hidepopup.Arrange(new Rect(r.X, r.Bottom - hidepopup.DesiredSize.Height, r.Width, hidepopup.DesiredSize.Height));
                break;
            }
        }

        /// <summary>
        /// スクリーン領域を取得(Rect領域を表す)
        /// </summary>
        protected Rect GetRectToScreen(MDockTree tree)
        {
            // Rect is relative to the panel that hosts the node's ador, so its top-left is
            // converted through that ancestor panel to screen pixels and then to
            // device-independent units with this panel's DPI. Without an ancestor panel the
            // content rect is used instead. Any exception gives Rect.Empty, which contains no
            // point, so hit tests miss it.
            try
            {
                if(!(tree?.Ador is FrameworkElement)) return Rect.Empty;
                MDockPanel panel = ((FrameworkElement)tree.Ador).FindAncestor<MDockPanel>();
                if(panel != null)
                {
                    Point pp = panel.PointToScreen(tree.Rect.TopLeft);
                    pp       = this.TransformFromDeviceDPI(pp);
                    return new Rect(pp.X, pp.Y, tree.Rect.Width, tree.Rect.Height);
                }
                else return GetRectInToScreen(tree);
            }
            catch(Exception){ return Rect.Empty; }
        }

        /// <summary>
        /// スクリーン領域を取得(Content領域を表す)
        /// </summary>
        protected Rect GetRectInToScreen(MDockTree tree)
        {
            // Uses the ador's own top-left on screen with the RectIn size; an invisible ador or
            // any exception gives Rect.Empty so the node is skipped by hit tests.
            try{
                if(!(tree?.Ador is FrameworkElement)) return Rect.Empty;
                FrameworkElement ador = (FrameworkElement)tree.Ador;
                if(!ador.IsVisible) return Rect.Empty;
                Point pp = ador.PointToScreen(new Point(0, 0));
                pp       = this.TransformFromDeviceDPI(pp);
                return new Rect(pp.X, pp.Y, tree.RectIn.Width, tree.RectIn.Height);
            }
            catch(Exception){ return Rect.Empty; }
        }

        /// <summary>
        /// ドラッグツリーをフローティングへ移動して、ドラッグ開始する
        /// </summary>
        public void FloatAndDrag(MDockTree drag)
        {
            // Drag state lives on the root panel. MouseDrag is set before the checks below, so
            // even a tree that does not move still counts as dragged.
            if(rootpanel == null) return;
            if(rootpanel.Tree == null) return;
            rootpanel.MouseDrag          = drag;
            rootpanel.MouseSide          = new MDockSide();
            // A Float whose children all have E equal to zero or Tab is already a floating group
            // and is dragged where it is, without being moved.
            if(drag.E == Enum_MDock.Float &&
                drag.Children.FirstOrDefault((_child)=>_child.E != 0 && _child.E != Enum_MDock.Tab) == null)
            {
                // フローティング（ドキュメント群）以下に、ドロップを受けることは無い
                return;                     
            }
            Point p                      = this.GetMouseWorldPointFromApi();// PointToScreen()
            dragprepare                  = null;
            isfloatwillbedragged         = true;
            // The new window starts at the ador's screen origin at press time plus the pointer's
            // travel since then. Pressed at (300,200) with the ador at (250,180), pointer now at
            // (320,210): start (270,190).
            floatstartpos                = dragstartpos + (p - dragstart);
            // MoveTab posts the Insert event, and the root panel's Add reads floatstartpos and
            // isfloatwillbedragged during this call, so both are set only around it and reset
            // afterwards.
            drag.MoveTab(rootpanel.Tree, rootpanel.Tree.Count, Enum_MDock.Float);
            isfloatwillbedragged         = false;
            floatstartpos                = null;
        }

        /// <summary>
        /// ドラッグツリーをフローティングへ移動して、ドラッグ開始する
        /// </summary>
        internal void FloatAndDragFromTabBar(MDockTree drag, Point startpos)
        {
            if(rootpanel == null) return;
            if(rootpanel.Tree == null) return;
            rootpanel.MouseDrag          = drag;
            rootpanel.MouseSide          = new MDockSide();
            // Same as FloatAndDrag, but a childless Float is dragged where it is, the start
            // position comes from the caller, and the node is moved with MoveOnly.
            if(drag.E == Enum_MDock.Float && drag.Children.Count() == 0)
            {
                // フローティング（ドキュメント群）以下に、ドロップを受けることは無い
                return;                     
            }
            dragprepare                  = null;
            isfloatwillbedragged         = true;
            floatstartpos                = startpos;
            drag.MoveOnly(RootPanel.Tree, RootPanel.Tree.Count, Enum_MDock.Float);
            isfloatwillbedragged         = false;
            floatstartpos                = null;
        }

        /// <summary>
        /// フローティングウィンドウを全て閉じる
        /// </summary>
        public void CloseAllWndHost()
        {
            // The popup is removed and disposed, then each floating window is closed on its own
            // with exceptions swallowed so one failure does not stop the rest; the lists and heaps
            // are not touched.
            Children.Remove(hidepopup);
            hidepopup.Dispose();
            foreach(MDockFloatWindow wnd in windows)
            {
                try
                {
                    wnd.Close();
                }
                catch(Exception){}
            }
        }

        /// <summary>
        /// フロートウィンドウ作成
        /// </summary>
        public event EventHandler FloatCreated;


        /// <summary>
        /// フロートウィンドウ解体
        /// </summary>
        public event EventHandler FloatDisposed;
        #region /******** Mouse project ********/
        /// <summary>
        /// 指定ポイントがどのドックサイドを差しているかを取得する
        /// </summary>
        /// <param name="_tree">参照階層</param>
        /// <param name="_p">参照ポイント</param>
        /// <returns>参照サイド</returns>
        protected Enum_MDock? IvMouseSide(MDockTree _tree, Point _p)
        {
            // 規制
            if(_tree == null)               return null;
            // Returns null for a hidden node or a point outside its content rect on screen.
            if(!_tree.IsVisible)            return null;
            if(_tree.Ador == null)          return null;
            if(!_tree.Ador.IsVisible)       return null;

            Rect prop                       = GetRectInToScreen(_tree);
            if(!prop.Contains(_p))          return null;

            // Edge bands are half of ResizeThickness (4) wide; lone floats and auto-hidden nodes
            // get no bands, so they never offer resize sides. Checks run Left, Right, Up, Down,
            // then a Title band DragThickness tall below the top when the adornator is not
            // collapsed. For prop (100,100,200,150): (102,180) gives Left, (150,110) gives Title
            // since 110 ≤ 124, (150,130) gives Content.
            double th                       = ResizeThickness / 2;
            if(_tree.IsSingleFloat())       th = 0;
            if(_tree.IsAutoHide)            th = 0;
            if(_p.X <= prop.Left + th)      return Enum_MDock.Left;
            if(_p.X >= prop.Right - th)     return Enum_MDock.Right;
            if(_p.Y <= prop.Top + th)       return Enum_MDock.Up;
            if(_p.Y >= prop.Bottom - th)    return Enum_MDock.Down;
            if(!_tree.IsAdornatorCollapsed && 
                _p.Y <= prop.Top + th + DragThickness) return Enum_MDock.Title;
            return Enum_MDock.Content;
        }

        /// <summary>
        /// マウス位置が、ドックツリーのどのサイドをあてているかを取得する
        /// </summary>
        /// <param name="_tree">参照ドックツリー</param>
        /// <param name="_p">参照スクリーン上のマウス位置</param>
        /// <returns></returns>
        protected Enum_MDock? IvMouseTree(MDockTree _tree, Point _p)
        {
            // 計算
            Enum_MDock? side           = IvMouseSide(_tree, _p);
            // The node itself is tested first. On a hit, MouseSide is set on the panel making the
            // call. On a miss, children whose rect holds the point are searched depth first,
            // skipping Float children, the dragged tree and its tabs, and the first child that
            // reports a side wins.
            if(side != null)
            {
                MouseSide              = new MDockSide(_tree, side.Value);
            }
            else foreach(MDockTree child in _tree.Children)
            {
                if(child.E != Enum_MDock.Float && child != MouseDrag && !child.IsTabOf(MouseDrag))
                {
                    Rect prop           = GetRectToScreen(child);
                    if(prop.Contains(_p))
                    {
                        if(IvMouseTree(child, _p) is Enum_MDock side2) return side = side2;
                    }
                }
            }
            return side;
        }

        /// <summary>
        /// Mouse event [ ドックコンテナ ]
        /// </summary>
        protected void IvMouse(MouseEventArgs e)
        {
            // A failed pointer query ends handling for this event.
            if(Tree == null) return;
            Point p      = new Point(0, 0);
            try{
                p        = this.GetMouseWorldPointFromApi();
            }catch(Exception){ return; }
            if(dragprepare != null)
            {
                // Moving more than DragPrepareLimit from the press point turns a prepared drag
                // into a real float-and-drag. Pressed at (100,100), now at (105,107): distance ≈
                // 8.6 > 8, so the drag starts. A nested panel passes its press state to the root,
                // because FloatAndDrag reads the root's fields.
                if((p - dragstart).Length > DragPrepareLimit)
                {
                    MDockTree tmp      = dragprepare;
                    if(this == rootpanel)
                    {
                        dragprepare    = null;
                        this.ReleaseMouseCapture();
                        FloatAndDrag(tmp);
                    }
                    else if(rootpanel != null)
                    {
                        dragprepare    = null;
                        this.ReleaseMouseCapture();
                        rootpanel.dragprepare       = tmp;
                        rootpanel.dragstart         = dragstart;
                        rootpanel.dragstartpos      = dragstartpos;
                        rootpanel.FloatAndDrag(tmp);
                        rootpanel.dragprepare       = null;
                    }
                }
            }
            // While resizing, Delta is clamped so the tree can shrink to zero (−size) but grow
            // only up to the size its parent offers (pp). A Left tree 200 wide with pp.Width 500
            // and the pointer moved +400: Delta = min(max(400, −200), 300) = 300. Only the resizer
            // moves now; the size is applied on release, and hover tracking is skipped.
            if(resizer.Tree != null)
            {
                Size pp        = resizer.Tree.Parent.GetSize(resizer.Tree, true);
                Size sz;
                switch(resizer.Tree.E)
                {
                case Enum_MDock.Up:
                    sz         = resizer.Tree.Rect.Size;
                    resizer.Delta  = Math.Min(
                        Math.Max(p.Y - resizestart.Y, -sz.Height),
                        pp.Height - sz.Height);
                    ArrangeResizer(new Size(ActualWidth, ActualHeight));
                    break;
                case Enum_MDock.Down:
                    sz         = resizer.Tree.Rect.Size;
                    resizer.Delta  = Math.Min(
                        Math.Max(resizestart.Y - p.Y, -sz.Height),
                        pp.Height - sz.Height);
                    ArrangeResizer(new Size(ActualWidth, ActualHeight));
                    break;
                case Enum_MDock.Left:
                    sz         = resizer.Tree.Rect.Size;
                    resizer.Delta  = Math.Min(
                        Math.Max(p.X - resizestart.X, -sz.Width),
                        pp.Width - sz.Width);
                    ArrangeResizer(new Size(ActualWidth, ActualHeight));
                    break;
                case Enum_MDock.Right:
                    sz         = resizer.Tree.Rect.Size;
                    resizer.Delta  = Math.Min(
                        Math.Max(resizestart.X - p.X, -sz.Width),
                        pp.Width - sz.Width);
                    ArrangeResizer(new Size(ActualWidth, ActualHeight));
                    break;
                }
                return;
            }
            // Hover hit-testing spans every panel and floating window from the root, so other
            // panels forward to it; outside a drag the root updates at once instead of through the
            // timer.
            if(this != rootpanel)
            {
                rootpanel?.IvMouse(e);
                return;
            }
            else IvMouseSideUpdate(p); // 非排他
        }

        /// <summary>
        /// ドロップサイド更新
        /// </summary>
        protected void IvMouseSideUpdate(MouseEventArgs e)
        {
            IvMouseSideUpdate(this.GetMouseWorldPointFromApi());
        }

        /// <summary>
        /// ドロップサイド更新
        /// </summary>
        protected void IvMouseSideUpdate(Point p/*screen-position*/)
        {
            // Only the root searches. The order is: auto-shown auto-hide trees; floating windows
            // above the one holding the previously hovered tree, last in the list first; the
            // previously hovered tree itself; that window and those below it; the main tree; the
            // hide bars; otherwise nothing. IvWindowActivited moves activated windows to the end,
            // so later entries count as on top.
            if(Tree == null) return;
            if(this != MDockPanel.RootPanel) return;
            MDockFloatWindow ifloat = null;
            int i    = -1;
            // i is the list index of the window that holds the last hovered tree, or −1 when that
            // tree is not in a floating window, so the next search covers every window.
            if(MouseSide.Tree?.Ador != null && MouseSide.Tree.Ador.IsVisible &&
                MouseSide.Tree.Ador is UIElement)
                ifloat = ((UIElement)MouseSide.Tree.Ador).FindAncestor<MDockFloatWindow>();
            if(ifloat != null)
                i        = windows.IndexOf(ifloat);
            bool issided = false;
            
            // [Nest]
            if(!issided)
            {
                foreach(MDockTree autohide in Tree.Children)
                {
                    if(autohide.IsAutoHide && autohide.IsAutoShow)
                    {
                        if(IvMouseTree(autohide, p) != null)
                            issided    = true;
                        if(issided) break;
                    }
                }
            }
            if(!issided)
            {
                for(int i2 = windows.Count() - 1; i2 >= 0; i2--)
                {
                    if(i2 <= i) break;
                    MDockTree tree   = windows[i2].GetContentDockTree();
                    // Windows showing the dragged tree, anything inside it or its tabs are
                    // skipped. During a drag, tab relations are also skipped: the group that owns
                    // the dragged tab, a tab of the dragged tree, and a tab sharing the dragged
                    // tab's group. && binds tighter than ||, so with no drag every window passes.
                    if(tree != null && tree != MouseDrag && !tree.IsChildOf(MouseDrag) && !tree.IsTabOf(MouseDrag))
                    {
                        if( MouseDrag == null
                        ||  !(MouseDrag.Parent == tree && MouseDrag.E == Enum_MDock.Tab) 
                        &&  !(tree.Parent      == MouseDrag && tree.E      == Enum_MDock.Tab) 
                        &&  !(MouseDrag.Parent == tree.Parent && MouseDrag.E  == Enum_MDock.Tab && tree.E == Enum_MDock.Tab))
                        {
                            if(IvMouseTree(tree, p) != null)
                                issided = true;
                            if(issided) break;
                        }
                    }
                }
            }
            // [Nest] もし、前回の結果が決まっているなら、そのTreeで決め打ちする
            if(!issided && MouseSide.Tree != null && 
                MouseSide.Tree != MouseDrag &&
                !MouseSide.Tree.IsChildOf(MouseDrag) &&
                !MouseSide.Tree.IsTabOf(MouseDrag) &&
                MouseSide.Tree?.Ador?.IsVisible == true)
            {
                Enum_MDock? side = IvMouseSide(MouseSide.Tree, p);
                if(side != null)
                {
                    if(MouseSide.Side != side)
                        MouseSide = new MDockSide(MouseSide.Tree, side.Value);
                    issided = true;
                }
            }
            if(!issided)
            {
                // Continues from the window that holds the previously hovered tree, down to the
                // bottom of the list.
                for(int i2 = i; i2 >= 0; i2--)
                {                   
                    MDockTree tree   = windows[i2].GetContentDockTree();
                    if(tree != null && tree != MouseDrag && !tree.IsChildOf(MouseDrag) && !tree.IsTabOf(MouseDrag))
                    {
                        if( MouseDrag == null
                        ||  !(MouseDrag.Parent == tree && MouseDrag.E == Enum_MDock.Tab) 
                        &&  !(tree.Parent      == MouseDrag && tree.E      == Enum_MDock.Tab) 
                        &&  !(MouseDrag.Parent == tree.Parent && MouseDrag.E  == Enum_MDock.Tab && tree.E == Enum_MDock.Tab))
                        {
                            if(IvMouseTree(tree, p) != null)
                                issided = true;
                            if(issided) break;
                        }
                    }
                }
            }
            if(!issided)
            {
                if(IvMouseTree(Tree, p) != null)   // 規定値
                    issided  = true;
            }
            if(!issided)
            {
                // A pointer over a visible hide bar targets the first child of the main tree whose
                // E is zero, as Content. Errors from converting the bar's position are ignored and
                // the next bar is tried.
                foreach(MDockHidebar hide in hidebars)
                {
                    if(hide.VisibleCount > 0)
                    {
                        try{
                            Point pp = hide.PointToScreen(new Point(0, 0));
                            Rect pr  = new Rect(pp, hide.RenderSize);
                            if(!pr.Contains(p)) continue;
                            MDockTree tree = null;
                            foreach(MDockTree child in Tree.Children)
                            {
                                if(child.E == 0)
                                    tree = child;
                                if(tree != null) break;
                            }
                            if(tree == null) continue;
                            MouseSide      = new MDockSide(tree, Enum_MDock.Content);
                            issided        = true;
                        }catch(Exception){}
                    }
                }
            }
            // Nothing hit: the side is cleared, which also clears the resize cursor.
            if(!issided)
                MouseSide    = new MDockSide(null, Enum_MDock.Content);
        }

        /// <summary>
        /// イベントを前に進めて最終的に実行させることで正しい結果を得る(excluded)
        /// </summary>
        protected void IvMouseSideUpdateAsync(Point p)
        {
            // Only stores the point; the static timer hit-tests the latest stored point on its
            // next tick, so calls between ticks overwrite each other.
            _ivmouseside_point = p;
        }

        /// <summary>
        /// ドラッグ掴み中のMouseEvent
        /// </summary>
        internal void IvMouseDragging(MouseEventArgs e)
        {
            Point pp     = this.GetMouseWorldPointFromApi();
            IvMouseDragging(pp);
        }

        /// <summary>
        /// ドラッグ掴み中のMouseEvent
        /// </summary>
        internal void IvMouseDragging(Point p)
        {
            // During a drag, hover updates go through the timer instead of running at once.
            if(Tree == null) return;
            IvMouseSideUpdateAsync(p);
        }

        /// <summary>
        /// ドロップ領域更新
        /// </summary>
        protected void IvMouseDropUpdate(Point p)
        {
            // Hovering a Tab targets its group (the parent), hovering the dragged tree gives no
            // target, and anything else is the target itself; the drop view then picks the zone
            // that holds p.
            MouseDrop              = MouseSide.Tree?.E == Enum_MDock.Tab
                ? MouseSide.Tree?.Parent : MouseSide.Tree == MouseDrag
                ? null : MouseSide.Tree;
            dropview.SelectedDrop  = dropview.GetDrop(p);
        }


        /// <summary>
        /// ドロップのイベント
        /// </summary>
        internal void IvMouseDrop()
        {
            // Without a drag the target is just cleared. A move happens only with a target and a
            // non-zero zone, and the drag always ends afterwards, which also clears the drop
            // target.
            if(Tree == null) return;
            if(MouseDrag == null)
            {
                MouseDrop = null;
                return;
            }
            if(MouseDrop != null && dropview.SelectedDrop != 0)
            {
                MDockTree drag = MouseDrag;
                MDockTree drop = MouseDrop;
                MDockTree fdrop= null;
                Enum_MDockDrop e= dropview.SelectedDrop;
                bool isremove  = false; // 一段上のフロートを除去する件
                switch(e)
                {
                // Outer zones climb to the nearest Float ancestor or the top of the tree, so the
                // dragged tree docks against the edge of the whole window rather than the hovered
                // node; inner zones and Content use the hovered node.
                case Enum_MDockDrop.Leftside:
                case Enum_MDockDrop.Rightside:
                case Enum_MDockDrop.Upside:
                case Enum_MDockDrop.Downside:
                    while(drop.Parent != null && drop.E != Enum_MDock.Float)
                        drop    = drop.Parent;
                    break;
                }
                // A childless Float directly under the root tree (a lone floating item) is
                // detached from the root before the move and appended back at the end of the
                // root's children afterwards.
                if(drop.Parent != null &&
                   drop.Parent.Parent == null && drop.E == Enum_MDock.Float && drop.Count == 0)
                {
                    isremove = true;
                    fdrop    = drop.Parent;
                }
                if(isremove)
                    fdrop.Remove(fdrop.Children.IndexOf(drop));
                switch(e)
                {
                case Enum_MDockDrop.Leftside:
                    // Outer zones insert the dragged tree after the target's existing children
                    // (index drop.Count), inner zones at index 0, and Content makes it a tab of
                    // the target.
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, drop.Count, Enum_MDock.Left);
                    break; 
                case Enum_MDockDrop.Rightside:
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, drop.Count, Enum_MDock.Right);
                    break;
                case Enum_MDockDrop.Upside:
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, drop.Count, Enum_MDock.Up);
                    break;
                case Enum_MDockDrop.Downside:
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, drop.Count, Enum_MDock.Down);
                    break;
                case Enum_MDockDrop.Left:
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, 0, Enum_MDock.Left);
                    break;
                case Enum_MDockDrop.Right:
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, 0, Enum_MDock.Right);
                    break;
                case Enum_MDockDrop.Up:
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, 0, Enum_MDock.Up);
                    break;
                case Enum_MDockDrop.Down:
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, 0, Enum_MDock.Down);
                    break;
                case Enum_MDockDrop.Content:
                    drag.Parent.Move(drag.Parent.Children.IndexOf(drag), drop, 0, Enum_MDock.Tab);
                    break;
                }
                if(isremove)
                    fdrop.AddLast(drop);
            }
            MouseDrag = null;
        }
        #endregion

        /// <summary>
        /// 境界ドラッグ準備
        /// </summary>
        protected void IvResizeEnter(MouseEventArgs e)
        {
            // The side comes from the root panel, where hit-testing is done. Only edge sides with
            // an attached neighbour start a resize: the resizer is bound to that neighbour with
            // Delta 0, the press point is stored, and the mouse is captured so moves keep arriving
            // outside the panel.
            MDockSide side = RootPanel?.MouseSide ?? MouseSide;
            if(Tree == null) return;
            if(resizer.Tree != null) return;
            if(side.Tree == null) return;
            if((side.Side & (       Enum_MDock.Left | Enum_MDock.Right |
                                    Enum_MDock.Up    | Enum_MDock.Down)) == 0) return;
            MDockTree attach   = side.Tree.GetAttach(side.Side);
            if(attach == null) return;
            resizestart        = this.GetMouseWorldPointFromApi();
            resizer.Delta      = 0;
            resizer.Tree       = attach;
            this.CaptureMouse();
        }

        /// <summary>
        /// 境界ドラッグ終了
        /// </summary>
        protected void IvResizeLeave(MouseEventArgs e)
        {
            // Applies the dragged Delta on release, then resets the resizer; a press that started
            // no resize only releases capture.
            if(Tree == null) return;
            if(resizer.Tree != null)
            {
                resizer.Tree.Resize(resizer.Delta);
            }
            if(this.IsMouseCaptured)
                this.ReleaseMouseCapture();
            resizer.Delta      = 0;
            resizer.Tree       = null;
            InvalidateMeasure();
            InvalidateArrange();
        }

        /// <summary>
        /// ドラッグ掴み準備
        /// </summary>
        protected void IvDragEnter(MouseEventArgs e)
        {
            // Only a Title press with no drag in progress prepares a drag. The press point and the
            // ador's screen origin are stored for FloatAndDrag's offset, the content or ador
            // receives keyboard focus, and the mouse is captured until release.
            MDockTree drag     = RootPanel?.MouseDrag ?? MouseDrag;
            MDockSide side     = RootPanel?.MouseSide ?? MouseSide;
            if(Tree == null) return;
            if(dragprepare != null) return;
            if(drag != null) return;
            if(side.Tree == null) return;
            if((side.Side & Enum_MDock.Title) == 0) return;
            dragprepare        = side.Tree;
            dragstart          = this.GetMouseWorldPointFromApi();
            dragstartpos       = (dragprepare.Ador as FrameworkElement).PointToScreen(new Point(0, 0));
            if(side.Tree.Content is UIElement)
            {
                UIElement ctrl = (UIElement)side.Tree.Content;
                ctrl.Focus();
                Keyboard.Focus(ctrl);
            } 
            else if(side.Tree.Ador != null)
            {
                side.Tree.Ador.Focus();
                Keyboard.Focus(side.Tree.Ador);
            }
            this.CaptureMouse();
        }

        /// <summary>
        /// ドラッグ掴み終了
        /// </summary>
        protected void IvDragLeave(MouseEventArgs e)
        {
            // Ends any prepared drag; clearing MouseDrag also clears MouseDrop through
            // OnMouseDragChanged.
            if(Tree == null) return;
            if(this.IsMouseCaptured)
                this.ReleaseMouseCapture();
            dragprepare        = null;
            dragstart          = new Point();
            dragstartpos       = new Point();
            MouseDrag          = null;
        }

        /// <summary>
        /// 指定FWNDを見えるように持ってくる
        /// </summary>
        internal void IvWindowActivited(MDockFloatWindow window)
        {
            // Moves the window to the end of the list, which IvMouseSideUpdate treats as the
            // topmost window.
            if(windows == null) return;
            int i   = windows.IndexOf(window);
            if(i >= 0)
                windows.RemoveAt(i);
            windows.Add(window);
        }

        /// <summary>
        /// サイズ変更イベント
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateMeasure();
            InvalidateArrange();
        }

        /// <summary>
        /// イベント
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Enter, leave and move all go to IvMouse, which handles drag start, live resizing and
            // hover tracking.
            base.OnMouseEnter(e);
            IvMouse(e);
        }

        /// <summary>
        /// イベント
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            IvMouse(e);
        }

        /// <summary>
        /// イベント
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            IvMouse(e);
        }

        /// <summary>
        /// イベント
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // MouseSide holds a single side, so a press on an edge starts a resize and a press on
            // a title prepares a drag, never both.
            base.OnMouseLeftButtonDown(e);
            IvResizeEnter(e);
            IvDragEnter(e);
        }

        /// <summary>
        /// イベント
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Release applies any resize first, then drops the drag and capture state.
            base.OnMouseLeftButtonUp(e);
            IvResizeLeave(e);
            IvDragLeave(e);
        }
        #region /******** Main logic ********/

        /// <summary>
        /// Postto 受信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTreeReceived(object sender, MDockEventArgs e)
        {
            if(this.Tree == null) return;
            if(isignoreevent) return;
            // 親のフロートパネルを取得
            MDockTree root     = e.Tree;
            bool isinner       = false;
            bool isdirectfloat = false;
            // Walks up from the event's tree to decide whether it belongs to this panel. A Float
            // node whose parent is not this panel's tree belongs to another panel, so the walk
            // stops with root null and the event is ignored. isinner records that a Float node was
            // passed on the way up. isdirectfloat means the event's own tree is a Float node directly under
            // this tree.
            while(root != null && root != this.Tree)
            {
                if(root.E == Enum_MDock.Float)
                {
                    isinner    = true;
                    if(root == e.Tree && root.Parent == this.Tree) 
                        isdirectfloat = true;
                }
                if(root.E == Enum_MDock.Float && root.Parent != this.Tree)
                        root   = null;
                else
                        root   = root.Parent;
            }
            // Events from nodes that belong to another panel leave root unequal to this tree and
            // are ignored.
            if(root != this.Tree) return;

            // After any handled event, a parent MWindow is shown only while the tree has visible
            // items.
            switch(e.E)
            {
            case Enum_MDockEvent.Insert:
                // Structural events are handled here only for nodes outside nested floats, or for
                // a Float directly under this tree; after each change the hover side is reset and
                // the minimum size recomputed.
                if(isdirectfloat || !isinner)
                {
                    Add(e.Tree);
                    MouseSide = new MDockSide(null, Enum_MDock.Content);
                    UpdateMininumSize();
                }
                break;

            case Enum_MDockEvent.Remove:
                if(isdirectfloat || !isinner)
                {
                    // Focus is reset because the focused tree may have been among the removed
                    // nodes.
                    Remove(e.Tree);
                    // フォーカスを外す
                    FocusDefault();
                    MouseSide       = new MDockSide(null, Enum_MDock.Content);
                    UpdateMininumSize();
                }
                break;
            case Enum_MDockEvent.RemoveOnly:
                MDockTree dockroot = e.Tree.GetLogicalRoot();
                // Removes a node but keeps its children. If the node is this panel's own tree, the
                // panel switches to its first Tab child, else its first child; istreeremoveonly
                // keeps OnTreeChanged from resetting or changing rootpanel, and the floating
                // window's location is frozen during the swap so it does not move.
                if((isdirectfloat && e.Tree.Count == 0) || !isinner)
                {
                    if(e.Tree == this.Tree)
                    {
                        istreeremoveonly        = true;
                        MDockTree newtree       = e.Tree.Children.FirstOrDefault((_child)=>_child.E == Enum_MDock.Tab) ?? 
                                                  e.Tree.Children.FirstOrDefault();
                        MDockAdorFloatWindow awnd   = this.FindAncestor<MDockAdorFloatWindow>();
                        if(awnd != null)             awnd.IsFreezeLocation = true;
                        this.Tree               = newtree;
                        if(awnd != null)             awnd.IsFreezeLocation = false;
                        istreeremoveonly        = false;
                    }
                    // Only the node's own ador is removed; its children stay laid out.
                    Remove(e.Tree, true);
                    FocusDefault();
                    MouseSide       = new MDockSide(null, Enum_MDock.Content);
                    UpdateMininumSize();
                }
                break;
                // ドラッグ中
            case Enum_MDockEvent.RemoveTab:
                // Like RemoveOnly, but the replacement tree is the first non-Tab child, and the
                // adors of the node and of each Tab child are removed while other children stay.
                if(!isinner)
                {
                    if(e.Tree == this.Tree)
                    {
                        istreeremoveonly        = true;
                        MDockTree newtree       = e.Tree.Children.FirstOrDefault((_child)=>_child.E != Enum_MDock.Tab);
                        MDockAdorFloatWindow awnd   = this.FindAncestor<MDockAdorFloatWindow>();
                        if(awnd != null)             awnd.IsFreezeLocation = true;
                        this.Tree               = newtree;
                        if(awnd != null)             awnd.IsFreezeLocation = false;
                        istreeremoveonly        = false;
                    }
                    Remove(e.Tree, true);
                    foreach(MDockTree tree in e.Tree.Children)
                    {
                        if(tree.E == Enum_MDock.Tab)
                        {
                            Remove(tree, true);
                        }
                    }
                    FocusDefault();
                    MouseSide       = new MDockSide(null, Enum_MDock.Content);
                    UpdateMininumSize();
                }
                else if(isdirectfloat)
                {
                    // ドラッグ中にツリーをフロートさせたことでルートをスキップした機会は除く
                    if(e.Tree.Children.FirstOrDefault((child)=>child.E != Enum_MDock.Tab) == null)
                    {
                        // A direct Float whose children are all Tabs is removed with its whole
                        // floating window.
                        Remove(e.Tree);
                        FocusDefault();
                        MouseSide  = new MDockSide(null, Enum_MDock.Content);
                    }
                }
                break;
            case Enum_MDockEvent.PropChanged:
                // A tree that gains IsFocused becomes this panel's FocusTree when it lies outside
                // nested floats or is a lone float directly under this tree. The panel's own tree
                // is skipped when it is a Float with at most one visible item.
                if(e.PropName.Equals("IsFocused") && e.Tree.IsFocused)
                {
                    if(
                        !isinner || // Common
                        isdirectfloat && e.Tree.IsSingleFloat()) // One focused FWnd
                    {
                        // フォーカス可能性
                        if(this.Tree != e.Tree || e.Tree.E != Enum_MDock.Float || e.Tree.VisibleCount > 1)
                            FocusTree = e.Tree;
                    }
                }
                // Only the root tracks auto-show, which drives the popup; a tree turning auto-show
                // off clears AutoShowTree only if it was the one shown.
                if(e.PropName.Equals("IsAutoShow") && this == rootpanel)
                {
                    if(e.Tree.IsAutoShow)   AutoShowTree  = e.Tree;
                    else if(AutoShowTree == e.Tree)     AutoShowTree  = null;
                }
                break;
            }

            // このドッキングツリーが有効かどうかで 親ウィンドウの有効性が変わるのであれば、親のVisibilityを更新
            if(this.Parent is MWindow)
                ((MWindow)this.Parent).Visibility    = Tree.VisibleCount > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
    }
}
