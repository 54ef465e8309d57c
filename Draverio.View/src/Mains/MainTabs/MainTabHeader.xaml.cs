/*
 * A WPF tab header for MainTab. It shows its DataContext as content and draws a slanted outline
 * through the template's Path. It turns white, bold and topmost when its item is the tab's
 * SelectedItem, and otherwise takes a color and stacking order from ID. UpdatePath and
 * UpdateSelect read ActualWidth/ActualHeight and do nothing before layout, so they rerun on
 * template application, size change, ID or DataContext change, and tab selection change. The tab
 * reference exists only between Loaded and Unloaded. Dragging a selected header out of itself
 * hands the item to the tab and runs the TabDropHandler command.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.ComponentModel;
using System.IO;

using Draverio.Common.UI;
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.UDVs;
using Draverio.Common.CAD;
using Draverio.Extensions.Interfaces;

namespace Draverio.View.Mains.MainTabs
{
    /// <summary>
    /// MainTabボタンクラス
    /// </summary>
    public partial class MainTabHeader : UserControl
    {
        #region 色リスト

        /// <summary>
        /// 色リスト
        /// 
        /// - 条件
        ///   - 配列の要素数は5以上
        /// </summary>
        public static Brush[] BrushList = new Brush[]
        {
            new SolidColorBrush(Color.FromArgb(255, 197, 212, 242)),
            new SolidColorBrush(Color.FromArgb(255, 255, 220, 120)),
            new SolidColorBrush(Color.FromArgb(255, 190, 206, 161)),
            new SolidColorBrush(Color.FromArgb(255, 240, 160, 161)),
            new SolidColorBrush(Color.FromArgb(255, 188, 168, 225)),
        };

        /// <summary>
        /// ドラッグしたと見なす移動量
        /// </summary>
        static double DragLimit = 6.0;

        /// <summary>
        /// 枠の色
        /// </summary>
        public static Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 109, 109, 109));

        #endregion

        #region Constructor & Method

        /// <summary>
        /// Ancestor MainTab found in OnLoaded and cleared in OnUnloaded; while it is null the
        /// header is drawn as unselected and mouse down does nothing.
        /// </summary>
        private MainTab tab;
        private Grid grid;
        /// <summary>
        /// Template parts stay null when the template lacks them, and each use checks for null.
        /// </summary>
        private System.Windows.Shapes.Path path;
        private Button close;
        private ContextMenu ctxmenu;
        /// <summary>
        /// Position recorded by IvMouse while no drag can start; (0,0) means nothing is recorded,
        /// so a real start exactly at (0,0) is treated as none.
        /// </summary>
        private Point StartPoint;

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static MainTabHeader()
        {
            // ブラシをフリーズ
            BorderBrush_Default.Freeze();

            // Frozen brushes are immutable, so one static instance can be shared by every header,
            // including across threads.
            foreach (var tmp in BrushList)
            {
                tmp.Freeze();
            }
        }

        /// <summary>
        /// 既定のコンストラクタ
        /// 
        /// - 初期化
        ///   - 基底クラスインスタンス
        ///   - ビジュアルツリー要素検知
        /// </summary>
        public MainTabHeader()
        {
            // 枠線の太さ
            var tmp_BorderThickness = 1.0;

            // コントロールの初期化
            {
                InitializeComponent();

                // With thickness 1 this gives padding 12 left and right, 1 top and 2 bottom.
                Padding                     = new(tmp_BorderThickness * 12.0, tmp_BorderThickness, tmp_BorderThickness * 12.0, tmp_BorderThickness * 2.0);
                // Provisional color only; UpdateSelect replaces it from ID and selection once the
                // control has a size.
                Background                  = BrushList[0];
                BorderBrush                 = BorderBrush_Default;
                BorderThickness             = new(tmp_BorderThickness);
                VerticalContentAlignment    = VerticalAlignment.Center;
                HorizontalContentAlignment  = HorizontalAlignment.Center;
            } ;

            // ビジュアルツリー要素が読み込まれたら通知するイベントハンドラを登録
            Loaded      += OnLoaded;
            // Unloaded detaches the selection handler so the tab's event no longer references a
            // removed header.
            Unloaded    += OnUnloaded;
        }

        /// <summary>
        /// IDプロパティ
        /// </summary>
        public int ID
        {
            get
            {
                // The cast holds because the property is registered as int with default 0.
                return (int)GetValue(IDProperty);
            }
            set
            {
                SetValue(IDProperty, value);
            }
        }

        /// <summary>
        /// IDプロパティ
        /// </summary>
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register
        (
            "ID",
            typeof(int),
            typeof(MainTabHeader),
            new PropertyMetadata(
                0,
                new PropertyChangedCallback(OnPropertyChanged_ID)
            )
        );

        /// <summary>
        /// プロパティ変更確認
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ID(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // 型を絞り込む
            if (d is not MainTabHeader me)
            {
                return;
            }

            // Routed to a virtual method so derived headers can react to ID changes; the base
            // recolors and restacks.
            me.OnIDChanged(e);
        }

        /// <summary>
        /// IDが変更されたとき呼び出される仮想メソッド
        /// </summary>
        /// <param name="e">追跡イベント情報</param>
        protected virtual void OnIDChanged(DependencyPropertyChangedEventArgs e)
        {
            // 選択情報を更新する
            UpdateSelect();
        }

        #endregion

        #region Logic

        /// <summary>
        /// オブジェクトがテンプレートからテンプレート化された完了した時に呼び出されます。
        /// </summary>
        public override void OnApplyTemplate()
        {
            // テンプレート適用（親のみ）
            base.OnApplyTemplate();

            // テンプレート要素を取得処理
            {
                FrameworkElement temp;

                // Each field is set only when the named child exists with the expected type,
                // otherwise it keeps its previous value.
                if ((temp = GetTemplateChild("PART_Grid")  as Grid)  != null) grid   = (Grid)temp;
                if ((temp = GetTemplateChild("PART_Path")  as System.Windows.Shapes.Path)  != null) path   = (System.Windows.Shapes.Path)temp;
                if ((temp = GetTemplateChild("PART_Close") as Button)   != null) close  = (Button)temp;
            }

            // 閉じる欄の挙動
            if (close != null)
            {
                // The close button gets a freshly created cross icon, and clicking it raises
                // Closing.
                close.Content = new MainTabHeaderCloseIcon();
                close.Click += OnCloseClick;
            }

            // パス更新
            UpdatePath();

            // 選択情報更新
            UpdateSelect();
        }

        /// <summary>
        /// パス更新
        /// </summary>
        protected void UpdatePath()
        {
            // ガード句
            if (path == null)
            {
                return;
            }

            // ジオメトリを作る
            var geo = new StreamGeometry();
            // h and v are the rendered size and d the inset of the top edge; before layout both
            // sizes are 0 and the guard below exits.
            var h   = ActualWidth;
            var v   = ActualHeight;
            var d   = 4.0;

            if (h < d || v < d)
            {
                return;
            }

            using (var ctx = geo.Open())
            {
                // Closed trapezoid: top edge inset by d at y=2, sides flaring outward to twice the
                // height. For h=100, v=24: (4,2), (96,2), (116,48), (-16,48); the part below the
                // control is cut off by the clip set in UpdateSelect.
                ctx.BeginFigure    (new Point(d,                    2   ), true, true);
                ctx.LineTo         (new Point(h - d,                2   ), true, true);
                ctx.LineTo         (new Point(h + d * 4,        v * 2   ), true, true);
                ctx.LineTo         (new Point(    - d * 4,      v * 2   ), true, true);
            }

            path.Data = geo;
            // Stroke uses the thickest border side, so a 1,1,1,2 border draws a 2-pixel outline.
            path.StrokeThickness = Math.Max( Math.Max(BorderThickness.Left, BorderThickness.Right), Math.Max(BorderThickness.Top, BorderThickness.Bottom) );
        }

        /// <summary>
        /// 選択情報更新
        /// </summary>
        protected void UpdateSelect()
        {
            // Same minimum-size guard as UpdatePath; an early call before layout is repeated from
            // OnRenderSizeChanged.
            var h   = ActualWidth;
            var v   = ActualHeight;
            var d   = 4.0;

            if (h < d || v < d)
            {
                return;
            }

            // Selection is a reference comparison between DataContext and the tab's SelectedItem;
            // no tab or no data means unselected.
            if (DataContext != null && tab?.SelectedItem == DataContext)
            {
                FontWeight = FontWeights.Bold;
                Background = Brushes.White;
                // Z-index 1 lifts the selected header above all others, which sit at 0 or below.
                Panel.SetZIndex(this, 1);

                if (path != null)
                {
                    // Clip spans x from -6 to h+6 and the full height, so the flared sides show
                    // slightly beyond the control; e.g. h=100 gives -6 to 106.
                    path.Clip = new RectangleGeometry(new Rect(- d * 1.5, 0, h + d * 3, v));
                }

                // The close button is shown only when the item allows closing; if it does not, the
                // visibility set earlier is left unchanged.
                if (close != null && CanClose() == true)
                {
                    close.Visibility = Visibility.Visible;
                }
            }
            else
            {
                FontWeight = FontWeights.Normal;
                // IDs 0–4 pick their own color, higher IDs cycle through entries 2, 3, 4: ID 5→2,
                // 6→3, 7→4, 8→2. This needs at least five entries, as the list's comment requires.
                Background = BrushList[ID < 5 ? ID : 2 + (ID - 5) % 3];
                // Unselected headers stack by ID: ID 0 at 0, ID 3 at -3, so lower IDs overlap
                // higher ones.
                Panel.SetZIndex(this, -ID);

                if (path != null)
                {
                    // Unselected headers are clipped one pixel shorter than the selected one.
                    path.Clip = new RectangleGeometry(new Rect(- d * 1.5, 0, h + d * 3, v - 1));
                }

                if (close != null)
                {
                    // Hidden rather than Collapsed keeps the button's space, so header width does
                    // not change when selection moves.
                    close.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        protected bool CanClose()
        {
            // The main ladder is never closable.
            if (DataContext is ILad lad && lad.IsMain)
            {
                return false;
            }

            // A UDV screen is closable unless it is a start point whose parent exists and is
            // independent.
            if (DataContext is IUDVScreen screen)
            {
                if (screen.IsStartPoint == false)
                {
                    return true;
                }
                else if (screen.Parent == null)
                {
                    return true;
                }
                else if (screen.Parent.Independent == false)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Extension objects, directly or through a handle, are closable unless flagged as main
            // in the tab.
            if (DataContext is IExtensionObject obj)
            {
                return !obj.IsMainInTab;
            }

            if (DataContext is IExtensionObjectHandle handle)
            {
                return !handle.Object.IsMainInTab;
            }

            // CAD items are closable unless independent; a non-independent CAD falls through to
            // the final true.
            if (DataContext is ICAD cad)
            {
                if (cad.Independent)
                {
                    return false;
                }
            }

            // Any other content, including null, is closable.
            return true;
        }

        /// <summary>
        /// Raised with the close button's click arguments; the header itself removes nothing.
        /// </summary>
        public event RoutedEventHandler Closing;

        /// <summary>
        /// Both the outline and the clip depend on the rendered size, so each resize rebuilds them.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // 親を呼び出す
            base.OnRenderSizeChanged(sizeInfo);

            // パス更新
            UpdatePath();

            // 選択情報更新
            UpdateSelect();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // プロパティ変化を親に通知
            base.OnPropertyChanged(e);

            // DataContext が変更されたら
            if (e.Property == FrameworkElement.DataContextProperty)
            {
                // 古いデータからイベント ハンドラを解除する
                if (e.OldValue is ILad old_lad)
                {
                    // Handlers are moved from old to new data so a reused header only reacts to
                    // renames of its current item.
                    old_lad.PropertyChanged -= OnLadPropertyChanged;
                }

                // 新しいデータにイベント ハンドラを登録する
                if (e.NewValue is ILad new_lad)
                {
                    new_lad.PropertyChanged += OnLadPropertyChanged;
                }

                // 古いデータからイベント ハンドラを解除する
                if (e.OldValue is IFuncBlock old_fbk)
                {
                    old_fbk.PropertyChanged -= OnFbkPropertyChanged;
                }

                // 新しいデータにイベント ハンドラを登録する
                if (e.NewValue is IFuncBlock new_fbk)
                {
                    new_fbk.PropertyChanged += OnFbkPropertyChanged;
                }

                // Content mirrors DataContext so the item is rendered as the header's content.
                Content = DataContext;

                // 選択情報更新
                UpdateSelect();
            }

            // 枠線の太さに変化があった場合
            if (e.Property == Control.BorderThicknessProperty)
            {
                // パス更新
                UpdatePath();
            }
        }

        /// <summary>
        /// Any mouse button selects this item through the tab, which also records history, and
        /// moves keyboard focus to the tab.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // 親を呼び出し
            base.OnMouseDown(e);

            if (tab != null)
            {
                tab.Item_SelectedAndRecordHistory(DataContext);
                tab.Focus();
                Keyboard.Focus(tab);
            }
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // 親を呼び出し
            base.OnContextMenuOpening(e);

            if (tab != null)
            {
                // The right-clicked item is stored as the tab's executed item, which need not be
                // the selected one.
                tab.ExecutedItem = DataContext;
            }
        }
        #endregion

        #region イベント ハンドラ

        /// <summary>
        /// テンプレート化コントロールのビジュアルツリー要素が読み込まれると、通知します
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // MainTabを探す
            tab = this.FindAncestor<MainTab>();

            // Outside a MainTab no selection handler is attached, so the header stays unselected.
            if (tab != null)
            {
                // タブ内で選択中アイテムが変更されたときのイベントを登録
                tab.SelectionChanged += OnTabSelectionChanged;
            }

            // 選択情報更新
            UpdateSelect();
        }

        /// <summary>
        /// コントロールのビジュアルツリーからコントロールが削除されると、通知します
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (tab != null)
            {
                // タブ内で選択中アイテムが変更されたときのイベントを削除
                tab.SelectionChanged -= OnTabSelectionChanged;
            }

            // Cleared so later selection checks and mouse down treat the header as detached.
            tab = null;
        }

        /// <summary>
        /// タブ内で選択中アイテムが変更されたときのイベントハンドラ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnTabSelectionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // 選択情報更新
            UpdateSelect();
        }

        /// <summary>
        /// 閉じるボタンが押されたとき
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // もし　イベント ハンドラが登録されている場合、通知する
            Closing?.Invoke(this, e);
        }

        /// <summary>
        /// ラダー変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLadPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // 名前が変更されたなら
            if (e.PropertyName.Equals(nameof(ILad.Name)))
            {
                // 更新させたいなら Content を null にして強制的にデータを再度読み込ませれば良い
                Dispatcher.Invoke(new Action(() =>
                {
                    // Reassigning the same object does not change Content, so it is set to null
                    // first to force the content to regenerate with the new name.
                    // Dispatcher.Invoke runs this on the UI thread and blocks the raising thread
                    // until it finishes.
                    Content = null;
                    Content = DataContext;
                }));
            }
        }

        /// <summary>
        /// 機能ブロック変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFbkPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // 名前が変更されたなら
            if (e.PropertyName.Equals(nameof(IFuncBlock.Name)))
            {
                // 更新させたいなら Content を null にして強制的にデータを再度読み込ませれば良い
                Dispatcher.Invoke(new Action(() =>
                {
                    // Same forced refresh as for ladder renames.
                    Content = null;
                    Content = DataContext;
                }));
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // 親呼び出し
            base.OnMouseEnter(e);

            // Enter, move and leave all pass through IvMouse, which only starts a drag on the
            // leave event.
            IvMouse(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // 親呼び出し
            base.OnMouseMove(e);

            IvMouse(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // 親呼び出し
            base.OnMouseLeave(e);

            IvMouse(e);
            // Reset after IvMouse so the leave check still sees the stored start.
            StartPoint = new Point(0, 0);
        }

        protected void IvMouse(MouseEventArgs e)
        {
            // Without data there is nothing to drag or track.
            if (DataContext == null)
            {
                return;
            }

            Point temp;

            try
            {
                // Any failure reading the pointer position abandons this event without changing
                // state.
                temp = this.GetMouseWorldPointFromApi();
            }
            catch (Exception)
            {
                return;
            }

            // A drag needs the left button held on the selected header; otherwise the current
            // position becomes the new start.
            if (e.LeftButton == MouseButtonState.Pressed && tab.SelectedItem == DataContext)
            {
                if (StartPoint != new Point(0, 0))
                {
                    // Drag starts only when leaving the header farther than DragLimit from the
                    // start. E.g. start (10,5), leave at (10,14): length 9 > 6, so it proceeds.
                    if ((temp - StartPoint).Length > DragLimit && e.RoutedEvent == Mouse.MouseLeaveEvent)
                    {
                        // ラダー、STB、関数ブロック、ヘルプページでない場合
                        if (DataContext is not ILad && DataContext is not ISTB && DataContext is not IFuncBlock && DataContext is not Mains.HelpTrees.HelpPage)
                        {
                            return;
                        }

                        // ラダー or STB or 関数ブロック or ヘルプページ
                        object temp_obj;

                        temp_obj = DataContext;

                        // メインのラダーはドラッグしない
                        if (temp_obj is ILad dcl && dcl.IsMain)
                        {
                            return;
                        }

                        // The dragged item is stored on the tab before the TabDropHandler command
                        // is run through MC.
                        tab.ExecutedItem = temp_obj;
                        MC.Execute(Enum_MUICommand.TabDropHandler);
                    }
                }
            }
            else
            {
                // Tracking continues while the button is up, so the start becomes the last point
                // before pressing.
                StartPoint = temp;
            }
        }

        #endregion
    }

    /// <summary>
    /// 閉じる欄のアイコンクラス
    /// </summary>
    public class MainTabHeaderCloseIcon : UserControl
    {
        #region コンストラクタ & メソッド

        /// <summary>
        /// Shared, frozen cross brush and 2-pixel pen used by every close icon.
        /// </summary>
        public static Brush Brush_Cross;
        public static Pen   Pen_Cross;

        static MainTabHeaderCloseIcon()
        {
            Brush_Cross = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Pen_Cross   = new Pen(Brush_Cross, 2.0);

            Brush_Cross.Freeze();
            Pen_Cross.Freeze();
        }

        public MainTabHeaderCloseIcon()
        {
            {
                VerticalAlignment   = VerticalAlignment.Center;
                HorizontalAlignment = HorizontalAlignment.Center;
                // Fixed 12×12 box; the cross below is drawn 2 pixels in from each edge.
                Width = Height      = 12.0;
            } ;

            // Requests an OnRender pass so the cross is drawn.
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx)
        {
            // 親呼び出し
            base.OnRender(ctx);

            // バツ描画
            ctx.DrawLine(Pen_Cross, new Point(2, 2), new Point(10, 10));
            // Second diagonal of the X, from bottom-left to top-right.
            ctx.DrawLine(Pen_Cross, new Point(2, 10), new Point(10, 2));
        }

        #endregion
    }
}
