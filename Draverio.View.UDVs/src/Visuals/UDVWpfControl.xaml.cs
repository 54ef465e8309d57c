/*
 * Hosts one UDV object and displays it by choosing a matching child visual, such as a panel, a
 * text, an image, a graph, a simulator or a shape, built with the shared root. When DataContext
 * changes, OnPropertyChanged unhooks every listener from the old object and hooks the new one, its
 * triggers and its styles. ReselectUDVContent then sets UDVContent, either to the object itself or
 * to the Value of the first trigger whose condition is true. Each UDVContent change runs Update:
 * UpdateStructure swaps the hosted child, then UpdateOthers applies position, size, brushes,
 * minimum size and editability. Styles are chosen the same way into UDVStyle, which re-runs
 * UpdateOthers. In editing mode, mouse moves compute a prepared drag action that sets the cursor
 * and track the editor's hit object, and the Shape* methods reshape drawn geometry directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.UDVs.Objects;
using Draverio.View.UDVs;
using Draverio.View.UDVs.Editors;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVWpfContorl.xaml の相互作用ロジック
    /// </summary>
    public partial class UDVWpfControl : UserControl, Common.UDVs.Visuals.IUDVWpfControl, IDisposable
    {

        // メンバ変数
        #region fields

        /// <summary>
        /// UDVオブジェクトとコントロールの対応表
        /// </summary>
        private static readonly Dictionary<Common.UDVs.Objects.IUDVObject, UDVWpfControl> Object2Controls = new Dictionary<Common.UDVs.Objects.IUDVObject, UDVWpfControl>();

        /// <summary>
        /// 以下のコンテンツを生成するオブジェクト。
        /// </summary>
        UDVWpfRoot root;

        /// <summary>
        /// エディタ
        /// </summary>
        private UDVEditor editor;

        /// <summary>
        /// スクロールビューア
        /// </summary>
        private ScrollViewer scrollviewer;

        /// <summary>
        /// 表示用の子要素
        /// </summary>
        private UDVWpfTabControl tabcontrol;
        /// <summary>
        /// Each child visual in this group is created the first time UpdateStructure meets a
        /// matching UDV type. It is then kept and reused if the content later switches back to that
        /// type, and it stays alive while another child is shown.
        /// </summary>
        private UDVWpfGrid grid;
        private UDVWpfDockPanel dockpanel;
        private UDVWpfStackPanel stackpanel;
        private UDVWpfCanvas canvas;
        private UDVWpfHistogram histogram;
        private UDVWpfPie pie;
        private UDVWpfOscilloscope oscilloscope;
        private UDVWpfText text;
        private UDVWpfTextBox textbox;
        private UDVWpfComboBox combobox;
        private UDVWpfImage image;
        private UDVWpfGifImage gifimage;
        private UDVWpfMedia media;
        private UDVWpfTable table;
        private UDVWpfButton button;
        private UDVWpfCheckBox checkbox;
        private UDVWpfRadioBox radiobox;
        private UDVWpfRadioBoxGroup radioboxgroup;
        private UDVWpfLine wpfline;
        private UDVWpfPolyline wpfpolyline;
        private UDVWpfArc wpfarc;
        private UDVWpfFan wpffan;
        private UDVWpfRect wpfrect;
        private UDVWpfCurve wpfcurve;
        private UDVWpfCircle wpfcircle;
        private UDVWpfPolygon wpfpolygon;
        private UDVWpfFreePolygon wpffreepolygon;
        /// <summary>
        /// The simulators and the alert scroll follow the same create-once pattern. Dispose
        /// releases them in a separate step after the other children.
        /// </summary>
        private UDVWpfRouteSimulator routesimulator;
        private UDVWpfRobotSimulator robotsimulator;
        private UDVWpfAlertScroll alertscroll;

        #endregion fields

        // メンバメソッド
        #region methods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UDVWpfControl(UDVWpfRoot _root)
        {
            // root must be set before anything else. OnPropertyChanged ignores every change while
            // root is null, and every child visual is constructed with it.
            root = _root;
            InitializeComponent();
            // These handlers refresh the editor reference on each load and release the hit object
            // on unload. Every editor-dependent method returns early while editor is null.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        public void Dispose()
        {

            // 割り当てられたコンテンツを削除する
            UDVContent = null;

            // 割り当てられたコンテンツを削除する
            this.DataContext = null;
            // UDVContent was cleared just above, which runs Update with no content when the value
            // actually changes. Clearing Content here also detaches whichever child was shown
            // before the children are disposed.
            this.Content = null;
            // The viewer may hold an element returned by root.GetOrCreate, so its content is
            // cleared as well, leaving that element without this parent.
            if (scrollviewer != null) scrollviewer.Content = null;
            scrollviewer = null;

            // 子要素を削除する
            tabcontrol?.Dispose();
            // Each child is disposed with ?. because only the types that UpdateStructure actually
            // met have been created.
            grid?.Dispose();
            dockpanel?.Dispose();
            stackpanel?.Dispose();
            canvas?.Dispose();
            histogram?.Dispose();
            pie?.Dispose();
            oscilloscope?.Dispose();
            text?.Dispose();
            textbox?.Dispose();
            combobox?.Dispose();
            image?.Dispose();
            gifimage?.Dispose();
            media?.Dispose();
            table?.Dispose();
            button?.Dispose();
            checkbox?.Dispose();
            radiobox?.Dispose();
            radioboxgroup?.Dispose();
            wpfline?.Dispose();
            wpfpolyline?.Dispose();
            wpfarc?.Dispose();
            wpffan?.Dispose();
            wpfrect?.Dispose();
            wpfcurve?.Dispose();
            wpfcircle?.Dispose();
            wpfpolygon?.Dispose();
            wpffreepolygon?.Dispose();
            // References are dropped after disposal, so the disposed children are no longer
            // reachable from this control.
            tabcontrol = null;
            grid = null;
            dockpanel = null;
            stackpanel = null;
            canvas = null;
            histogram = null;
            pie = null;
            oscilloscope = null;
            text = null;
            textbox = null;
            combobox = null;
            image = null;
            gifimage = null;
            media = null;
            table = null;
            button = null;
            checkbox = null;
            radiobox = null;
            radioboxgroup = null;
            wpfline = null;
            wpfpolyline = null;
            wpfarc = null;
            wpffan = null;
            wpfrect = null;
            wpfcurve = null;
            wpfcircle = null;
            wpfpolygon = null;
            wpffreepolygon = null;
            // The simulators and the alert scroll are released in the same two steps: dispose,
            // then drop the reference.
            routesimulator?.Dispose();
            robotsimulator?.Dispose();
            alertscroll?.Dispose();
            routesimulator = null;
            robotsimulator = null;
            alertscroll = null;

            // 登録情報削除
            root = null;


        }

        /// <summary>
        /// 割り当てたE01ありまんをメンバに記録
        /// </summary>
        public Common.UDVs.Objects.IUDVObject UDVContent
        {
            // The setter is protected, so outside code can only read this value. It is normally
            // chosen by ReselectUDVContent from DataContext, and every change runs the full
            // Update.
            get { return (Common.UDVs.Objects.IUDVObject)GetValue(UDVContentProperty); }
            protected set { SetValue(UDVContentProperty, value); }
        }

        /// <summary>
        /// 依存プロパティUDVContentを検索したときに発生する
        /// </summary>
        public static readonly DependencyProperty UDVContentProperty = DependencyProperty.Register(
            "UDVContent", typeof(Common.UDVs.Objects.IUDVObject),
            typeof(UDVWpfControl), new PropertyMetadata(null, OnPropertyChanged_UDVContent)
        );

        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        private static void OnPropertyChanged_UDVContent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback required by PropertyMetadata forwards to the instance, so
            // subclasses can override OnUDVContentChanged.
            if (d is UDVWpfControl) ((UDVWpfControl)d).OnUDVContentChanged(e);
        }
        
        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        protected virtual void OnUDVContentChanged(DependencyPropertyChangedEventArgs e)
        {
            // A new content object can be of a different type. The hosted child is therefore
            // rebuilt first, and only then are layout and brushes reapplied.
            Update();
        }



        /// <summary>
        /// 割り当てたE01スタイルをメンバに記録
        /// </summary>
        public Common.UDVs.Objects.IUDVStyle UDVStyle
        {
            // Holds the style picked by ReselectUDVStyle. It is null when there is no selector,
            // the selector is disabled, no condition is true, or evaluation threw.
            get { return (Common.UDVs.Objects.IUDVStyle)GetValue(UDVStyleProperty); }
            protected set { SetValue(UDVStyleProperty, value); }
        }

        /// <summary>
        /// 依存プロパティUDVStyleを検索したときに発生する
        /// </summary>
        public static readonly DependencyProperty UDVStyleProperty = DependencyProperty.Register(
            "UDVStyle", typeof(Common.UDVs.Objects.IUDVStyle),
            typeof(UDVWpfControl), new PropertyMetadata(null, OnPropertyChanged_UDVStyle)
        );

        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        private static void OnPropertyChanged_UDVStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to the virtual instance handler, as the other static callbacks in this
            // class do.
            if (d is UDVWpfControl) ((UDVWpfControl)d).OnUDVStyleChanged(e);
        }

        /// <summary>
        /// UDVStyleが変更された時
        /// </summary>
        protected virtual void OnUDVStyleChanged(DependencyPropertyChangedEventArgs e)
        {
            // A style only affects brushes and the button child's style, so the hosted child is
            // kept and only UpdateOthers runs.
            UpdateOthers();
        }



        /// <summary>
        /// UDV角丸
        /// </summary>
        public System.Windows.CornerRadius CornerRadius
        {
            // UpdateOthers sets this from the content or panel corner radius, and to zero for
            // other objects. This class reacts to it only through the virtual
            // OnCornerRadiusChanged, which is empty here.
            get { return (System.Windows.CornerRadius)GetValue(CornerRadiusProperty); }
            protected set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// 依存プロパティCornerRadiusを検索したときに発生する
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius", typeof(System.Windows.CornerRadius),
            typeof(UDVWpfControl), new PropertyMetadata(new System.Windows.CornerRadius(), OnPropertyChanged_CornerRadius)
        );

        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        private static void OnPropertyChanged_CornerRadius(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControl) ((UDVWpfControl)d).OnCornerRadiusChanged(e);
        }

        /// <summary>
        /// 依存プロパティの値が変更された時
        /// </summary>
        protected virtual void OnCornerRadiusChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// 編集用コンテナかどうか
        /// </summary>
        public bool IsEditableContainer
        {
            // Computed at the end of UpdateOthers. It is true only for a panel or content control
            // that has a parent and no flags, and only while root reports editing mode.
            get { return (bool)GetValue(IsEditableContainerProperty); }
            protected set { SetValue(IsEditableContainerProperty, value); }
        }

        /// <summary>
        /// 依存プロパティIsEditableContainerを検索したときに発生する
        /// </summary>
        public static readonly DependencyProperty IsEditableContainerProperty = DependencyProperty.Register(
            "IsEditableContainer", typeof(bool),
            typeof(UDVWpfControl), new PropertyMetadata(false, OnPropertyChanged_IsEditableContainer)
        );

        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        private static void OnPropertyChanged_IsEditableContainer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControl) ((UDVWpfControl)d).OnIsEditableContainerChanged(e);
        }

        /// <summary>
        /// 依存プロパティの値が変更された時
        /// </summary>
        protected virtual void OnIsEditableContainerChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        /// <summary>
        /// 編集モードかどうか
        /// </summary>
        public bool IsEditing
        {
            // Set from outside. IvMouse reads it: while root is editing but this flag is false,
            // dragging the control can only move it.
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        /// <summary>
        /// 依存プロパティIsEditingを検索したときに発生する
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(
            "IsEditing", typeof(bool),
            typeof(UDVWpfControl), new PropertyMetadata(false, OnPropertyChanged_IsEditing)
        );

        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        private static void OnPropertyChanged_IsEditing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControl) ((UDVWpfControl)d).OnIsEditingChanged(e);
        }

        /// <summary>
        /// 依存プロパティの値が変更された時
        /// </summary>
        protected virtual void OnIsEditingChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        /// <summary>
        /// 編集モードかどうか
        /// </summary>
        public bool IsEditingFocused
        {
            // Settable from outside. This class only forwards its changes to the empty virtual
            // OnIsEditingFocusedChanged.
            get { return (bool)GetValue(IsEditingFocusedProperty); }
            set { SetValue(IsEditingFocusedProperty, value); }
        }

        /// <summary>
        /// 依存プロパティIsEditingFocusedを検索したときに発生する
        /// </summary>
        public static readonly DependencyProperty IsEditingFocusedProperty = DependencyProperty.Register(
            "IsEditingFocused", typeof(bool),
            typeof(UDVWpfControl), new PropertyMetadata(false, OnPropertyChanged_IsEditingFocused)
        );

        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        private static void OnPropertyChanged_IsEditingFocused(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControl) ((UDVWpfControl)d).OnIsEditingFocusedChanged(e);
        }

        /// <summary>
        /// 依存プロパティの値が変更された時
        /// </summary>
        protected virtual void OnIsEditingFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        /// <summary>
        /// 移動ツールでHitしている部品
        /// </summary>
        public Common.UDVs.Objects.IUDVShapeControlPoint ControlPointPrepare
        {
            // IvMouse sets this to a shape control point lying within the pointer's hit box, and
            // clears it when no point is close enough.
            get { return (Common.UDVs.Objects.IUDVShapeControlPoint)GetValue(ControlPointPrepareProperty); }
            set { SetValue(ControlPointPrepareProperty, value); }
        }

        /// <summary>
        /// 依存プロパティControlPointPrepareを検索したときに発生する
        /// </summary>
        public static readonly DependencyProperty ControlPointPrepareProperty = DependencyProperty.Register(
            "ControlPointPrepare", typeof(Common.UDVs.Objects.IUDVShapeControlPoint),
            typeof(UDVWpfControl), new PropertyMetadata(null, OnPropertyChanged_ControlPointPrepare)
        );

        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        private static void OnPropertyChanged_ControlPointPrepare(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControl) ((UDVWpfControl)d).OnControlPointPrepareChanged(e);
        }

        /// <summary>
        /// 依存プロパティの値が変更された時
        /// </summary>
        protected virtual void OnControlPointPrepareChanged(DependencyPropertyChangedEventArgs e)
        {
        }



        /// <summary>
        /// 編集マウス動作
        /// </summary>
        public Enum_UDVWpfControlMouseAction MouseActionPrepare
        {
            // Describes what a drag starting at the current pointer position would do. IvMouse
            // sets it on enter and move, OnMouseLeave resets it to None, and its change handler
            // picks the cursor.
            get { return (Enum_UDVWpfControlMouseAction)GetValue(MouseActionPrepareProperty); }
            set { SetValue(MouseActionPrepareProperty, value); }
        }

        /// <summary>
        /// 依存プロパティMouseActionPrepareを検索したときに発生する
        /// </summary>
        public static readonly DependencyProperty MouseActionPrepareProperty = DependencyProperty.Register(
            "MouseActionPrepare", typeof(Enum_UDVWpfControlMouseAction),
            typeof(UDVWpfControl), new PropertyMetadata(Enum_UDVWpfControlMouseAction.None, OnPropertyChanged_MouseActionPrepare)
        );

        /// <summary>
        /// 依存プロパティの値が変更された
        /// </summary>
        private static void OnPropertyChanged_MouseActionPrepare(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControl) ((UDVWpfControl)d).OnMouseActionPrepareChanged(e);
        }

        /// <summary>
        /// 依存プロパティの値が変更された時
        /// </summary>
        protected virtual void OnMouseActionPrepareChanged(DependencyPropertyChangedEventArgs e)
        {
            // The cursor mirrors the prepared action: edges give one-axis arrows and corners give
            // diagonal arrows. A control point uses the NW-SE arrow, and None or any other value
            // clears Cursor so the inherited cursor applies.
            switch (MouseActionPrepare)
            {
                case Enum_UDVWpfControlMouseAction.Move: this.Cursor = Cursors.SizeAll; break;
                case Enum_UDVWpfControlMouseAction.SizeLeft:
                case Enum_UDVWpfControlMouseAction.SizeRight:
                    this.Cursor = Cursors.SizeWE; break;
                case Enum_UDVWpfControlMouseAction.SizeTop:
                case Enum_UDVWpfControlMouseAction.SizeBottom:
                    this.Cursor = Cursors.SizeNS; break;
                case Enum_UDVWpfControlMouseAction.SizeTopLeft:
                case Enum_UDVWpfControlMouseAction.SizeBottomRight:
                    this.Cursor = Cursors.SizeNWSE; break;
                case Enum_UDVWpfControlMouseAction.SizeTopRight:
                case Enum_UDVWpfControlMouseAction.SizeBottomLeft:
                    this.Cursor = Cursors.SizeNESW; break;
                case Enum_UDVWpfControlMouseAction.ControlPoint:
                    this.Cursor = Cursors.SizeNWSE; break;
                default: this.Cursor = null; break;
            }
        }



        /// <summary>
        /// 再びDataContextから選んでUDVContentに入れる。
        /// </summary>
        protected void ReselectUDVContent()
        {
            // A trigger group acts as a switch, and precedence follows list order. The Value of
            // the first trigger whose Condition evaluates true through root becomes the content.
            // For example, if only the second and third of three triggers are true, the second
            // one's Value is shown.
            if (DataContext is IUDVTriggersGroup)
            {
                IUDVTriggersGroup trgs = (IUDVTriggersGroup)DataContext;
                for (int i = 0; i < trgs.Count; i++)
                {
                    IUDVTrigger tr = trgs[i];
                    // Conditions are read through root.GetValue<bool>. OnCoreEvent therefore
                    // re-runs this method whenever root raises an Update event.
                    if (root.GetValue<bool>(tr.Condition))
                    {
                        UDVContent = tr.Value;
                        return;
                    }
                }
                // No trigger matched, which includes an empty group, so nothing is shown.
                UDVContent = null;
            }
            else if (DataContext is Common.UDVs.Objects.IUDVObject)
            {
                Common.UDVs.Objects.IUDVObject data = (Common.UDVs.Objects.IUDVObject)DataContext;
                // A plain UDV object is shown as itself.
                UDVContent = data;
            }
            else
            {
                // A null DataContext, or any other type, leaves the control with no UDV content.
                UDVContent = null;
            }
        }

        /// <summary>
        /// UDVオブジェクトのスタイルを再選択する。
        /// </summary>
        protected void ReselectUDVStyle()
        {
            // isStyle stays false on every early return and on an exception, so the finally block
            // clears UDVStyle in all of those cases. Only a matching style survives.
            bool isStyle = false;
            // オブジェクトの取得を試みる
            IUDVObject obj = DataContext as IUDVObject;
            try
            {
                // No object, no selector, or a disabled selector all end with UDVStyle cleared by
                // the finally block.
                if (obj == null) return;
                if (obj.Styles == null) return;
                IUDVStyleSelector sel = obj.Styles;
                if (!sel.IsEnabled) return;
                // The first style whose condition evaluates true wins, the same rule the triggers
                // follow in ReselectUDVContent.
                for (int i = 0; i < sel.Count; i++)
                {
                    IUDVStyle styl = sel[i];
                    if (root.GetValue<bool>(styl.Condition))
                    {
                        UDVStyle = styl;
                        isStyle = true; // スタイルはあった
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception while evaluating a condition is logged, and the outcome is then
                // treated as no match.
                Log.WriteLine(ex.Message);
                Log.WriteLine(ex.StackTrace);
            }
            finally
            {
                // The finally block also runs after the return inside the loop. isStyle is true on
                // that path, so the chosen style is kept.
                if (!isStyle) UDVStyle = null; // スタイルがない
            }
        }

        /// <summary>
        /// 更新する
        /// </summary>
        public void Update()
        {
            // Order matters. UpdateOthers hands the style to the button field, which
            // UpdateStructure creates, and it reads the content type that the new child was built
            // for.
            UpdateStructure();
            UpdateOthers();
        }

        /// <summary>
        /// 構造を更新する
        /// </summary>
        public void UpdateStructure()
        {
            // The type checks form a single else-if chain, so the first matching interface wins.
            // An object implementing several interfaces is shown by the earliest branch. Each
            // branch reuses its child if one exists, points it at the object, and makes the child
            // the Content.
            IUDVObject udv = UDVContent;

            // ページパネル
            if (udv is IUDVPagesPanel)
            {
                IUDVPagesPanel udvobj = (IUDVPagesPanel)udv;
                // Panels, graphs and simulators receive the object as DataContext. The text,
                // input, media, table and shape children receive it through their Core property
                // instead.
                if (tabcontrol == null) tabcontrol = new UDVWpfTabControl(root);
                tabcontrol.DataContext = udv;
                this.Content = tabcontrol;
            }

            // グリッド
            else if (udv is IUDVGrid)
            {
                IUDVGrid udvobj = (IUDVGrid)udv;
                if (grid == null) grid = new UDVWpfGrid(root);
                grid.DataContext = udv;
                this.Content = grid;
            }

            // ドックパネル
            else if (udv is IUDVDockPanel)
            {
                IUDVDockPanel udvobj = (IUDVDockPanel)udv;
                if (dockpanel == null) dockpanel = new UDVWpfDockPanel(root);
                dockpanel.DataContext = udv;
                this.Content = dockpanel;
            }

            // Stackパネル
            else if (udv is IUDVStackPanel)
            {
                IUDVStackPanel udvobj = (IUDVStackPanel)udv;
                if (stackpanel == null) stackpanel = new UDVWpfStackPanel(root);
                stackpanel.DataContext = udv;
                this.Content = stackpanel;
            }

            // canvas
            else if (udv is IUDVPanel)
            {
                // IUDVPanel is tested after the specific panel kinds. It catches any panel that
                // none of the branches above matched and shows it on a canvas.
                IUDVPanel udvobj = (IUDVPanel)udv;
                if (canvas == null) canvas = new UDVWpfCanvas(root);
                canvas.DataContext = udv;
                this.Content = canvas;
            }

            // textbox
            else if (udv is IUDVTextBox)
            {
                // The text box is tested before the text branch, so an object that is both is
                // shown as a text box.
                IUDVTextBox udvobj = (IUDVTextBox)udv;
                if (textbox == null) textbox = new UDVWpfTextBox(root);
                textbox.Core = udvobj;
                this.Content = textbox;
            }

            // text
            else if (udv is IUDVText)
            {
                IUDVText udvobj = (IUDVText)udv;
                if (text == null) text = new UDVWpfText(root);
                text.Core = udvobj;
                this.Content = text;
            }

            // image
            else if (udv is IUDVImage)
            {
                IUDVImage udvobj = (IUDVImage)udv;
                if (image == null) image = new UDVWpfImage(root);
                image.Core = udvobj;
                this.Content = image;
            }

            // gif image
            else if (udv is IUDVGifImage)
            {
                IUDVGifImage udvobj = (IUDVGifImage)udv;
                if (gifimage == null) gifimage = new UDVWpfGifImage(root);
                gifimage.Core = udvobj;
                this.Content = gifimage;
            }

            // media
            else if (udv is IUDVMedia)
            {
                IUDVMedia udvobj = (IUDVMedia)udv;
                if (media == null) media = new UDVWpfMedia(root);
                media.Core = udvobj;
                this.Content = media;
            }

            // table
            else if (udv is IUDVTable)
            {
                IUDVTable udvobj = (IUDVTable)udv;
                if (table == null) table = new UDVWpfTable(root);
                table.Core = udvobj;
                this.Content = table;
            }

            // button
            else if (udv is IUDVButton)
            {
                IUDVButton udvobj = (IUDVButton)udv;
                if (button == null) button = new UDVWpfButton(root);
                button.Core = udvobj;
                this.Content = button;
            }

            // checkbox
            else if (udv is IUDVCheckBox)
            {
                IUDVCheckBox udvobj = (IUDVCheckBox)udv;
                if (checkbox == null) checkbox = new UDVWpfCheckBox(root);
                checkbox.Core = udvobj;
                this.Content = checkbox;
            }

            // radiobox
            else if (udv is IUDVRadioBox)
            {
                IUDVRadioBox udvobj = (IUDVRadioBox)udv;
                if (radiobox == null) radiobox = new UDVWpfRadioBox(root);
                radiobox.Core = udvobj;
                this.Content = radiobox;
            }

            // radioboxgroup
            else if (udv is IUDVRadioBoxGroup)
            {
                IUDVRadioBoxGroup udvobj = (IUDVRadioBoxGroup)udv;
                if (radioboxgroup == null) radioboxgroup = new UDVWpfRadioBoxGroup(root);
                radioboxgroup.Core = udvobj;
                this.Content = radioboxgroup;
            }

            // combobox
            else if (udv is IUDVComboBox)
            {
                IUDVComboBox udvobj = (IUDVComboBox)udv;
                if (combobox == null) combobox = new UDVWpfComboBox(root);
                combobox.Core = udvobj;
                this.Content = combobox;
            }

            // Contolコンテンツ
            else if (udv is IUDVContentControl)
            {
                // Unlike the other branches, the shown element comes from root.GetOrCreate for the
                // inner content. Whether it is wrapped in a ScrollViewer depends on CanScroll.
                IUDVContentControl udvobj = (IUDVContentControl)udv;

                // スクロールビューア
                if (udvobj.CanScroll)
                {
                    // The viewer is created once, with both scroll bars appearing only when
                    // needed, and then reused on later passes.
                    if (scrollviewer == null)
                    {
                        scrollviewer = new ScrollViewer();
                        scrollviewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                        scrollviewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    }
                    // Content is switched to the viewer before the inner element is placed into
                    // it.
                    this.Content = scrollviewer;
                    scrollviewer.Content = root.GetOrCreate(udvobj.Content);
                }

                // ソレ以外
                else
                {
                    // WPF rejects an element that already has another logical parent. The inner
                    // element is therefore detached from a previously used viewer before it goes
                    // directly into Content.
                    if (scrollviewer != null) scrollviewer.Content = null;
                    this.Content = root.GetOrCreate(udvobj.Content);
                }
            }

            // histogram
            else if (udv is IUDVHistogram)
            {
                IUDVHistogram udvobj = (IUDVHistogram)udv;
                if (histogram == null) histogram = new UDVWpfHistogram(root);
                histogram.DataContext = udvobj;
                this.Content = histogram;
            }

            // pie
            else if (udv is IUDVPie)
            {
                IUDVPie udvobj = (IUDVPie)udv;
                if (pie == null) pie = new UDVWpfPie(root);
                pie.DataContext = udvobj;
                this.Content = pie;
            }

            // oscilloscope
            else if (udv is IUDVOscillioscope)
            {
                IUDVOscillioscope udvobj = (IUDVOscillioscope)udv;
                if (oscilloscope == null) oscilloscope = new UDVWpfOscilloscope(root);
                oscilloscope.DataContext = udvobj;
                this.Content = oscilloscope;
            }

            // RouteSimulator
            else if (udv is IUDVRouteSimulator)
            {
                IUDVRouteSimulator udvobj = (IUDVRouteSimulator)udv;
                if (routesimulator == null) routesimulator = new UDVWpfRouteSimulator(root);
                routesimulator.DataContext = udvobj;
                this.Content = routesimulator;
            }

            // RobotSimulator
            else if (udv is IUDVRobotSimulator)
            {
                IUDVRobotSimulator udvobj = (IUDVRobotSimulator)udv;
                if (robotsimulator == null) robotsimulator = new UDVWpfRobotSimulator(root);
                robotsimulator.DataContext = udvobj;
                this.Content = robotsimulator;
            }

            // line
            else if (udv is IUDVLine)
            {
                IUDVLine udvobj = (IUDVLine)udv;
                if (wpfline == null) wpfline = new UDVWpfLine(root);
                wpfline.Core = udvobj;
                this.Content = wpfline;
            }

            // polyline
            else if (udv is IUDVPolyline)
            {
                IUDVPolyline udvobj = (IUDVPolyline)udv;
                if (wpfpolyline == null) wpfpolyline = new UDVWpfPolyline(root);
                wpfpolyline.Core = udvobj;
                this.Content = wpfpolyline;
            }

            // fan
            else if (udv is IUDVFan)
            {
                // IUDVFan is tested before IUDVArc, so an object implementing both is drawn as a
                // fan.
                IUDVFan udvobj = (IUDVFan)udv;
                if (wpffan == null) wpffan = new UDVWpfFan(root);
                wpffan.Core = udvobj;
                this.Content = wpffan;
            }

            // arc
            else if (udv is IUDVArc)
            {
                IUDVArc udvobj = (IUDVArc)udv;
                if (wpfarc == null) wpfarc = new UDVWpfArc(root);
                wpfarc.Core = udvobj;
                this.Content = wpfarc;
            }

            // curve
            else if (udv is IUDVCurve)
            {
                IUDVCurve udvobj = (IUDVCurve)udv;
                if (wpfcurve == null) wpfcurve = new UDVWpfCurve(root);
                wpfcurve.Core = udvobj;
                this.Content = wpfcurve;
            }

            // circle
            else if (udv is IUDVCircle)
            {
                IUDVCircle udvobj = (IUDVCircle)udv;
                if (wpfcircle == null) wpfcircle = new UDVWpfCircle(root);
                wpfcircle.Core = udvobj;
                // The circle, polygon, free polygon and rect children are wrappers. Their inner
                // shape element, not the wrapper itself, becomes the Content.
                this.Content = wpfcircle.Ellipse;
            }

            // polygon
            else if (udv is IUDVPolygon)
            {
                IUDVPolygon udvobj = (IUDVPolygon)udv;
                if (wpfpolygon == null) wpfpolygon = new UDVWpfPolygon(root);
                wpfpolygon.Core = udvobj;
                this.Content = wpfpolygon.Polygon;
            }

            // free polygon
            else if (udv is IUDVFreePolygon)
            {
                IUDVFreePolygon udvobj = (IUDVFreePolygon)udv;
                if (wpffreepolygon == null) wpffreepolygon = new UDVWpfFreePolygon(root);
                wpffreepolygon.Core = udvobj;
                this.Content = wpffreepolygon.Polygon;
            }

            // rect
            else if (udv is IUDVRect)
            {
                IUDVRect udvobj = (IUDVRect)udv;
                if (wpfrect == null) wpfrect = new UDVWpfRect(root);
                wpfrect.Core = udvobj;
                this.Content = wpfrect.Rect;
            }

            // alert scroll
            else if(udv is IUDVAlertScroll)
            {
                IUDVAlertScroll udvobj = (IUDVAlertScroll)udv;
                if (alertscroll == null) alertscroll = new UDVWpfAlertScroll(root);
                alertscroll.Core = udvobj;
                this.Content = alertscroll;
            }

            // それ以外
            else Content = null;
        }

        /// <summary>
        /// そのほかを更新する
        /// </summary>
        public void UpdateOthers()
        {

            // ありまんを取得する
            IUDVObject udv = UDVContent;
            // The control is placed on a parent Canvas at the object's top-left, shifted by
            // root.MovingTransform while root reports a move. For example, a rect at (40, 20) with
            // a transform of (5, -3) gives Left 45 and Top 17.
            if (udv != null)
            {
                this.VerticalAlignment = udv.VerticalAlignment;
                this.HorizontalAlignment = udv.HorizontalAlignment;
                System.Windows.Point offset = udv.Rect.TopLeft;
                if (root?.IsMoving ?? false) offset += root.MovingTransform;
                Canvas.SetLeft(this, offset.X);
                Canvas.SetTop(this, offset.Y);
                // With SizeToContent the size is left to WPF via NaN. Otherwise the margin is
                // added around the rect, so a 100 x 50 rect with a margin of 4 on each side gives
                // 108 x 58. That margin is reapplied as Padding.
                this.Width = udv.SizeToContent ? double.NaN : (
                    udv.Rect.Width + udv.Margin.Left + udv.Margin.Right
                );
                this.Height = udv.SizeToContent ? double.NaN : (
                    udv.Rect.Height + udv.Margin.Top + udv.Margin.Bottom
                );
                this.Padding = udv.Margin;
            }

            // ビジュアルも更新
            // ボタン、グラフの場合はスタイルで常時上書きする
            if (udv is IUDVButton ||
                udv is IUDVHistogram ||
                udv is IUDVOscillioscope)
            {
                // Buttons, histograms and oscilloscopes draw their own look, so this control stays
                // transparent, borderless and square. The current style is handed on only to the
                // button child, and only if it exists.
                if (button != null) button.UDVStyle = UDVStyle;
                this.Background = System.Windows.Media.Brushes.Transparent;
                this.BorderBrush = System.Windows.Media.Brushes.Transparent;
                this.BorderThickness = new System.Windows.Thickness(0);
                this.CornerRadius = new System.Windows.CornerRadius(0);
            }

            // それ以外の場合はスタイルがセットされた時だけ上書きする
            else if (udv != null)
            {

                #region 背景

                // 一部のオブジェクトは透明背景ブラシを渡す
                if (udv is IUDVShape)
                {
                    // Shapes get null brushes rather than Transparent. In WPF a null Background is
                    // not hit-testable, so pointer hits over a shape come from the shape element
                    // itself.
                    this.Background = null;
                    this.BorderBrush = null;
                }

                // UDVスタイルがあれば再現、なければ既定の色で再現する
                else
                {
                    // The style's brush wins over the object's own brush, which wins over
                    // Transparent. The Foreground of each is used as the border colour.
                    this.Background = UDVStyle?.Background ?? udv.Background ?? System.Windows.Media.Brushes.Transparent;
                    this.BorderBrush = UDVStyle?.Foreground ?? udv.Foreground ?? System.Windows.Media.Brushes.Transparent;
                }

                #endregion

                #region レイアウト

                // コンテンツ
                if (udv is IUDVContentControl)
                {
                    IUDVContentControl udvobj = (IUDVContentControl)udv;
                    // Only content controls and panels carry their own border thickness and corner
                    // radius. Every other type is reset to zero below.
                    this.BorderThickness = new Thickness(udvobj.BorderThickness);
                    this.CornerRadius = new System.Windows.CornerRadius(udvobj.CornerRadius);
                }

                // パネル
                else if (udv is IUDVPanel)
                {
                    IUDVPanel udvobj = (IUDVPanel)udv;
                    this.BorderThickness = new Thickness(udvobj.BorderThickness);
                    this.CornerRadius = new System.Windows.CornerRadius(udvobj.CornerRadius);
                }

                // それ以外
                else
                {
                    this.BorderThickness = new Thickness(0);
                    this.CornerRadius = new System.Windows.CornerRadius(0);
                }

                #endregion
            }

            #region 最小サイズ

            // パネル系
            if (udv is IUDVPanel)
            {
                // Panels and content controls keep at least 16 units. Buttons and everything else,
                // including the case with no content, keep 12.
                this.MinWidth = this.MinHeight = 16f;
            }

            // ボタン
            else if (udv is IUDVButton)
            {
                this.MinWidth = this.MinHeight = 12f;
            }

            // コンテンツ系
            else if (udv is IUDVContentControl)
            {
                this.MinWidth = this.MinHeight = 16f;
            }

            // それ以外
            else
            {
                this.MinWidth = this.MinHeight = 12f;
            }
            #endregion

            #region 編集可能かどうか

            // UDVがないので編集非対象
            if (udv == null)
            {
                // The checks below run in order, and the first one that applies decides. No
                // content, a top-level object, a flagged object, or a control that reacts to
                // clicks is never an editable container.
                IsEditableContainer = false;
                return;
            }

            // 親を持たない
            if (udv.Parent == null)
            {
                IsEditableContainer = false;
                return;
            }

            // フラグを持つ
            if (udv.Flags != Enum_UDVFlag.None)
            {
                IsEditableContainer = false;
                return;
            }

            // ボタンなど反応したら働きを無視したい物
            if (udv is IUDVButton ||
                udv is IUDVCheckBox ||
                udv is IUDVRadioBox)
            {
                IsEditableContainer = false;
                return;
            }

            // パネル系
            if (udv is IUDVPanel ||
                udv is IUDVContentControl)
            {
                // Panels and content controls follow root's editing mode. Any other remaining type
                // stays false.
                IsEditableContainer = root.IsEditing;
                return;
            }

            // それ以外
            IsEditableContainer = false;

            #endregion
        }

        /// <summary>
        /// UDVのレンダリングサイズを更新する
        /// </summary>
        protected void UpdateScreenSize()
        {
            // Only a top-level object that has a Screen, while this control is visible, pushes
            // RenderSize to that screen. This runs on visibility, render-size and DataContext
            // changes.
            Common.UDVs.Objects.IUDVObject data = DataContext as Common.UDVs.Objects.IUDVObject;
            if (data == null) return; // データがない
            if (data.Parent != null) return; // 親がある。ルートではない。
            if (data.Screen == null) return; // モニターがない。
            if (!IsVisible) return; // 可視ではない。
            data.Screen.RenderSize = RenderSize; // 最後に入ったサイズを使う
        }

        /// <summary>
        /// マウスにヒットした事を記録する
        /// </summary>
        protected void MouseHitEnter()
        {

            // マウスがオーバーしてない時、リーブの命令に等しい
            if (!IsMouseOver)
            {
                // OnPropertyChanged calls this method for every IsMouseOver change, both true and
                // false. A false value is therefore handled as a leave.
                MouseHitLeave();
                return;
            }

            Draverio.Common.UDVs.Objects.IUDVObject data = DataContext as Common.UDVs.Objects.IUDVObject;
            if (data == null) return; // データがない
            if (editor == null) return; // エディタがない
            if (root == null) return; // ルートがない
            // While root reports a move, the hit object is left unchanged.
            if (root.IsMoving) return; // 移動中

            // The hit object only moves inward here. It is set when empty, or replaced when
            // IsChildOf places this object under the current hit. In both cases it becomes the
            // result of FindMovableAncestor for this object.
            if (editor.MouseHitObject == null)
            {
                editor.MouseHitObject = data.FindMovableAncestor();
            }
            else
            {
                if (data.IsChildOf(editor.MouseHitObject))
                {
                    editor.MouseHitObject = data.FindMovableAncestor();
                }
            }
        }

        /// <summary>
        /// マウスに対象から外れた場合
        /// </summary>
        protected void MouseHitLeave()
        {
            // オブジェクトがない
            Common.UDVs.Objects.IUDVObject data = DataContext as Common.UDVs.Objects.IUDVObject;
            if (data == null) return;

            // エディタがない
            if (editor == null) return;

            // ルートがない
            if (root == null) return;

            // 自分が移動中
            if (root.IsMoving) return;

            if (editor.MouseHitObject == null) return; // マウスにヒットしてない
            // If this object, or anything IsChildOf places under it, holds the hit, the hit passes
            // up to the parent's FindMovableAncestor result. For a top-level object it becomes
            // null.
            if (editor.MouseHitObject == data)
            {
                editor.MouseHitObject = data.Parent?.FindMovableAncestor();
            }
            else
            {
                if (editor.MouseHitObject.IsChildOf(data))
                {
                    editor.MouseHitObject = data.Parent?.FindMovableAncestor();
                }
            }
        }

        /// <summary>
        /// UDVトリガーにイベントを足す
        /// </summary>
        protected void AddEvent(IUDVTrigger tr)
        {
            // Changing and Changed are both needed. Changing unhooks the old Condition before it
            // is replaced, and Changed hooks the new one. The Condition itself is watched so that
            // a change to its Value re-evaluates the triggers.
            tr.PropertyChanging += OnTriggerPropetyChanging;
            tr.PropertyChanged += OnTriggerPropertyChanged;
            if (tr.Condition != null) tr.Condition.PropertyChanged += OnTriggerConditionPropertyChanged;
        }

        /// <summary>
        /// UDVトリガーのイベントを削除する
        /// </summary>
        protected void RemoveEvent(IUDVTrigger tr)
        {
            // This must mirror AddEvent exactly. Otherwise the trigger keeps a reference to this
            // control through its handlers and keeps calling it after the DataContext has moved
            // on.
            tr.PropertyChanging -= OnTriggerPropetyChanging;
            tr.PropertyChanged -= OnTriggerPropertyChanged;
            if (tr.Condition != null) tr.Condition.PropertyChanged -= OnTriggerConditionPropertyChanged;

        }

        /// <summary>
        /// UDVスタイルにイベントを足す
        /// </summary>
        protected void AddEvent(IUDVStyle style)
        {
            // Same three-handler pattern as for triggers, ending in ReselectUDVStyle instead of
            // ReselectUDVContent.
            style.PropertyChanging += OnStylePropertyChanging;
            style.PropertyChanged += OnStylePropertyChanged;
            if (style.Condition != null) style.Condition.PropertyChanged += OnStyleConditionPropertyChanged;
        }

        /// <summary>
        /// UDVスタイルのイベントを削除する
        /// </summary>
        protected void RemoveEvent(IUDVStyle style)
        {
            // Mirrors the style AddEvent handler by handler.
            style.PropertyChanging -= OnStylePropertyChanging;
            style.PropertyChanged -= OnStylePropertyChanged;
            if (style.Condition != null) style.Condition.PropertyChanged -= OnStyleConditionPropertyChanged;

        }



        #region グリッドの行列数の実寸の取得

        /// <summary>
        /// グリッドの列の実サイズ
        /// </summary>
        public double GetGridRowActualHeight(int row)
        {
            // Returns 0 when no grid child has been created or the row is outside the row
            // definitions. Otherwise it returns the laid-out height, which is 0 until WPF has
            // measured the grid. The grid child can still exist after the content has switched to
            // another type.
            if (grid == null) return 0f;
            if (row < 0) return 0f;
            if (row >= grid.RowDefinitions.Count) return 0f;
            return grid.RowDefinitions[row].ActualHeight;
        }

        /// <summary>
        /// グリッドの行の実サイズを取得
        /// </summary>
        public double GetGridColumnActualWidth(int column)
        {
            // Same range rules as the row lookup, applied to the column definitions.
            if (grid == null) return 0f;
            if (column < 0) return 0f;
            if (column >= grid.ColumnDefinitions.Count) return 0f;
            return grid.ColumnDefinitions[column].ActualWidth;
        }

        #endregion


        #region タブページ操作

        /// <summary>
        /// 開いているページを取得する
        /// </summary>
        public Common.UDVs.Objects.IUDVObject GetOpeningPage()
        {
            // Resolves the page through the tab control's SelectedIndex. It returns null when
            // DataContext is not a pages panel or no tab control has been built yet.
            if (!(DataContext is IUDVPagesPanel)) return null; // DataContextにページがない
            IUDVPagesPanel udvobj = (IUDVPagesPanel)DataContext;
            if (tabcontrol == null) return null; // タブコントロールがない
            return udvobj[tabcontrol.SelectedIndex];
        }
        
        #endregion


        #region ShapeLine

        /// <summary>
        /// Moves the control to the top-left of the two points' bounding box and redraws the line
        /// in local coordinates. For example, p0 (50, 80) and p1 (20, 100) give Left 20, Top 80 and
        /// a line from (30, 0) to (0, 20).
        /// </summary>
        public void ShapeLine(System.Windows.Point p0, System.Windows.Point p1)
        {
            // 図形ではない
            if (wpfline == null) return;

            // メンバ変数の更新
            double x = Math.Min(p0.X, p1.X), y = Math.Min(p0.Y, p1.Y);
            // Subtracting the minimum on each axis puts both points at or after the control's own
            // origin.
            p0.X -= x; p1.X -= x; p0.Y -= y; p1.Y -= y;
            Canvas.SetLeft(this, x);
            Canvas.SetTop(this, y);

            // 線を逆算して表示して終わり。
            wpfline.MouseHitLine.X1 = wpfline.Line.X1 = p0.X;
            // The hit line receives exactly the same coordinates as the drawn line, so hit testing
            // follows the visible line.
            wpfline.MouseHitLine.Y1 = wpfline.Line.Y1 = p0.Y;
            wpfline.MouseHitLine.X2 = wpfline.Line.X2 = p1.X;
            wpfline.MouseHitLine.Y2 = wpfline.Line.Y2 = p1.Y;

        }

        #endregion

        #region ShapeArc

        /// <summary>
        /// Draws a counter-clockwise arc around c with radii r from angle a0 to a1 in degrees. a1
        /// is raised by 360 until it is not below a0, so a0 = 300 and a1 = 30 becomes 390, a 90
        /// degree sweep. Sweeps over 180 set the large-arc flag. Equal angles give a zero sweep
        /// with coinciding ends.
        /// </summary>
        public void ShapeArc(System.Windows.Point c, System.Windows.Size r, double a0, double a1)
        {

            // 図形ではない
            if (wpfarc == null) return;

            // ０度以上
            while (a1 < a0) a1 += 360;

            // 角度の差
            double da = a1 - a0;

            // パスで描く
            PathGeometry path = new PathGeometry(new PathFigure[]
            {
                new PathFigure(ShapeArcPoint(c, r, (float)a0), new PathSegment[]
                {
                    new ArcSegment(
                        ShapeArcPoint(c, r, (float)a1),
                        r, 0, da > 180, SweepDirection.Counterclockwise, true
                    ),
                }, false),
            });
            // Bounds are read before the transform is set, so they are in the caller's coordinates
            // and become the control's Canvas position. The TranslateTransform then shifts the
            // drawing back by the same amount, to the control's origin.
            Canvas.SetLeft(this, path.Bounds.X);
            Canvas.SetTop(this, path.Bounds.Y);
            path.Transform = new TranslateTransform(-path.Bounds.X, -path.Bounds.Y);

            // The hit path and the drawn path share one geometry object.
            wpfarc.MouseHitPath.Data = wpfarc.Path.Data = path;
        }

        #endregion

        #region ShapeFan

        /// <summary>
        /// Uses the same angle handling as ShapeArc, but the figure starts at the centre, draws a
        /// straight edge to the start angle, sweeps the arc and closes. Only wpffan.Path receives
        /// the geometry.
        /// </summary>
        public void ShapeFan(System.Windows.Point c, System.Windows.Size r, double a0, double a1)
        {

            // 図形ではない
            if (wpffan == null) return;

            // ０度以上
            while (a1 < a0) a1 += 360;

            // 角度の差
            double da = a1 - a0;

            // パスで描く
            PathGeometry path = new PathGeometry(new PathFigure[]
            {
                new PathFigure(c, new PathSegment[]
                {
                    new LineSegment(ShapeArcPoint(c, r, (float)a0), true),
                    new ArcSegment(ShapeArcPoint(c, r, (float)a1), r, 0, da > 180, SweepDirection.Counterclockwise, true),
                }, true),
            });
            // Positioned the same way as the arc: the Canvas position comes from the bounds and
            // the drawing is shifted back by the same offset.
            Canvas.SetLeft(this, path.Bounds.X);
            Canvas.SetTop(this, path.Bounds.Y);
            path.Transform = new TranslateTransform(-path.Bounds.X, -path.Bounds.Y);

            wpffan.Path.Data = path;

        }

        #endregion

        #region ShapeArcPoint

        /// <summary>
        /// 角度を取得する
        /// </summary>
        protected System.Windows.Point ShapeArcPoint(
            System.Windows.Point c,
            System.Windows.Size r,
            double a)
        {
            // ラジアン変換
            double rad = a * Math.PI / 180f;

            // サインとコサインを求める
            double s = Math.Sin(rad), co = Math.Cos(rad);

            // Ellipse parametrisation with y flipped for screen coordinates, so angles grow
            // counter-clockwise on screen, matching SweepDirection.Counterclockwise in the arc
            // segments. Angle 0 gives (c.X + r.Width, c.Y) and 90 gives (c.X, c.Y - r.Height).
            double atx = c.X + co * r.Width;
            double aty = c.Y - s * r.Height;

            return new System.Windows.Point(atx, aty);
        }

        #endregion

        #region ShapeFreePolygonPoint

        /// <summary>
        /// Replaces vertex i of the drawn polygon in place, without repositioning the control. Any
        /// index outside 0 to Count - 1 is ignored.
        /// </summary>
        public void ShapeFreePolygonPoint(int i, System.Windows.Point p)
        {

            // フリーポリゴンではない
            if (wpffreepolygon == null) return;

            // エラー回避
            if (i < 0) return;
            if (i >= wpffreepolygon.Polygon.Points.Count()) return;
            wpffreepolygon.Polygon.Points[i] = p;
        }

        #endregion

        #region ShapePolylinePoint

        /// <summary>
        /// Same in-place vertex replacement and index rule as the free polygon, applied to the
        /// polyline's points.
        /// </summary>
        public void ShapePolylinePoint(int i, System.Windows.Point p)
        {

            // ポリラインではない
            if (wpfpolyline == null) return;

            // エラー回避
            if (i < 0) return;
            if (i >= wpfpolyline.Polyline.Points.Count()) return;
            wpfpolyline.Polyline.Points[i] = p;
        }

        #endregion

        #region ShapeCurvePoint

        /// <summary>
        /// Edits one point of a cubic Bezier path. Index 0 is the start point; index i &gt;= 1
        /// selects segment (i - 1) / 3 and, by (i - 1) % 3, its Point1, Point2 or Point3, so i = 5
        /// is segment 1, Point2. Returns the two handle ends around the edited point, or null when
        /// nothing applies.
        /// </summary>
        public System.Windows.Point[] ShapeCurvePoint(int i, System.Windows.Point p)
        {

            // 図形ではない
            if (wpfcurve == null) return null;

            // エラー回避
            if (i < 0) return null;
            PathGeometry path = wpfcurve.Path.Data as PathGeometry;
            if (path == null) return null;

            // フィギュアを取得
            if (path.Figures.Count == 0) return null;
            // Only the first figure is used.
            PathFigure fig = path.Figures[0]; // 0以上はない

            // スタート位置が指定された場合
            if (i == 0)
            {
                // Moving the start point returns it together with the first segment's Point1, the
                // handle of the start point.
                fig.StartPoint = p;
                if (fig.Segments.Count() > 0)
                {
                    BezierSegment seg = fig.Segments[0] as BezierSegment;
                    if (seg != null) return new System.Windows.Point[] { fig.StartPoint, seg.Point1 };
                }
                return null;
            }

            // セグメントを取得
            int si = (i - 1) / 3;
            // A segment index past the end, or a segment that is not a BezierSegment, returns null
            // before anything is changed.
            if (si >= fig.Segments.Count()) return null;
            BezierSegment seg_tgt = fig.Segments[si] as BezierSegment; // ターゲットのセグメント
            if (seg_tgt == null) return null;

            // 座標による場合分け
            switch ((i - 1) % 3)
            {
                case 0:
                    {
                        // Moving Point1 mirrors the previous segment's Point2 through their shared
                        // end point, keeping the join smooth. For example, with the shared point
                        // at (10, 10) and p at (14, 12), the previous Point2 becomes (6, 8).
                        seg_tgt.Point1 = p;
                        // In the first segment the handle's partner is the start point, and
                        // nothing else is moved.
                        if (si - 1 < 0) return new System.Windows.Point[] { fig.StartPoint, p };
                        BezierSegment seg_bef = fig.Segments[si - 1] as BezierSegment; // 前のセグメント
                        if (seg_bef == null) return new System.Windows.Point[] { fig.StartPoint, p };
                        seg_bef.Point2 = seg_bef.Point3 + (seg_bef.Point3 - p);
                        return new System.Windows.Point[] { seg_bef.Point2, p };
                    }
                case 1:
                    {
                        // Moving Point2 mirrors the next segment's Point1 through this segment's
                        // end point. For example, an end at (10, 10) and p at (8, 13) put the next
                        // Point1 at (12, 7). In the last segment nothing else moves.
                        seg_tgt.Point2 = p;
                        if (si + 1 >= fig.Segments.Count()) return new System.Windows.Point[] { p, seg_tgt.Point3 };
                        BezierSegment seg_aft = fig.Segments[si + 1] as BezierSegment; // 後ろのセグメント
                        if (seg_aft == null) return new System.Windows.Point[] { p, seg_tgt.Point3 };
                        seg_aft.Point1 = seg_tgt.Point3 + (seg_tgt.Point3 - p);
                        return new System.Windows.Point[] { p, seg_aft.Point1 };
                    }
                case 2:
                    {
                        // Moving the end point leaves Point2 where it is and mirrors it through
                        // the new end into the next segment's Point1. For example, Point2 (6, 8)
                        // and a new end (10, 10) give a next Point1 of (14, 12).
                        seg_tgt.Point3 = p;
                        if (si + 1 >= fig.Segments.Count()) return new System.Windows.Point[] { seg_tgt.Point2, p };
                        BezierSegment seg_aft = fig.Segments[si + 1] as BezierSegment; // 後ろのセグメント
                        if (seg_aft == null) return new System.Windows.Point[] { seg_tgt.Point2, p };
                        seg_aft.Point1 = seg_tgt.Point3 + (p - seg_tgt.Point2);
                        return new System.Windows.Point[] { seg_tgt.Point2, seg_aft.Point1 };
                    }
                default: return null;
            }
        }

        #endregion



        #endregion methods

        /// <summary>
        /// ここからイベント
        /// </summary>
        #region events

        /// <summary>
        /// ロードされた。
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The editor reference is refreshed on every load. The hit state is then re-evaluated
            // in case the pointer is already over the control.
            editor = this.FindAncestor<UDVEditor>();
            MouseHitEnter();
        }

        /// <summary>
        /// アンロードされた。
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The hit is released before editor is cleared, because MouseHitLeave returns early
            // without an editor.
            MouseHitLeave();
            editor = null;
        }

        /// <summary>
        /// プロパティが変更された
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base handler is called first. Nothing else runs while root is null, which is the
            // state after Dispose.
            base.OnPropertyChanged(e);
            if (root == null) return;
            if (e.Property == UIElement.IsMouseOverProperty)
            {
                // This runs on both entering and leaving, since MouseHitEnter turns a false
                // IsMouseOver into a leave.
                MouseHitEnter();
            }
            if (e.Property == UIElement.IsVisibleProperty)
            {
                // Becoming visible is one of the conditions UpdateScreenSize checks, so the screen
                // size is pushed again.
                UpdateScreenSize();
            }
            if (e.Property == DataContextProperty)
            {
                // 古いコンテンツをデータから消す
                if (e.OldValue is IUDVObject)
                {
                    IUDVObject oldobj = (IUDVObject)e.OldValue;
                    // Each handler attached to a new object in the block below is detached here
                    // from the old one, so the old object no longer drives this control.
                    oldobj.PropertyChanged -= OnCorePropertyChanged;
                    root.RemoveEventListener(oldobj, OnCoreEvent);

                    // トリガリストだった場合はリスナーを外す
                    if (oldobj is IUDVTriggersGroup)
                    {
                        IUDVTriggersGroup trgs = (IUDVTriggersGroup)oldobj;
                        trgs.CollectionChanged -= OnTriggersGroupCollectionChanged;
                        for (int i = 0; i < trgs.Count; i++)
                        {
                            IUDVTrigger tr = trgs[i];
                            RemoveEvent(tr);
                        }
                    }

                    // スタイルがある
                    if (oldobj.Styles != null)
                    {
                        IUDVStyleSelector sel = oldobj.Styles;
                        sel.PropertyChanged -= OnStylesPropertyChanged;
                        sel.CollectionChanged -= OnStylesCollectionChanged;
                        for (int i = 0; i < sel.Count; i++)
                        {
                            IUDVStyle styl = sel[i];
                            RemoveEvent(styl);
                        }
                    }

                    // エディタで編集中なら接触出来る様にする。
                    if (editor != null && !root.IsMoving && editor.MouseHitObject != null)
                    {
                        // If the editor's hit object is the old object or lies under it, the hit
                        // passes up to the old object's parent, as in MouseHitLeave.
                        if (editor.MouseHitObject == oldobj) editor.MouseHitObject = oldobj.Parent?.FindMovableAncestor();
                        else if (editor.MouseHitObject.IsChildOf(oldobj))
                            editor.MouseHitObject = oldobj.Parent?.FindMovableAncestor();
                    }
                }

                // 新しいコンテンツをデータから入れる
                if (e.NewValue is IUDVObject)
                {
                    IUDVObject newobj = (IUDVObject)e.NewValue;
                    // Core property and root event listeners are attached first. Triggers and
                    // styles are then hooked one by one, and their collections are watched so that
                    // later additions get hooked too.
                    newobj.PropertyChanged += OnCorePropertyChanged;
                    root.AddEventListener(newobj, OnCoreEvent);

                    // トリガリストだった場合はリスナーを付ける
                    if (newobj is IUDVTriggersGroup)
                    {
                        IUDVTriggersGroup trgs = (IUDVTriggersGroup)newobj;
                        trgs.CollectionChanged += OnTriggersGroupCollectionChanged;
                        for (int i = 0; i < trgs.Count; i++)
                        {
                            IUDVTrigger tr = trgs[i];
                            AddEvent(tr);
                        }
                    }

                    // スタイルがある
                    if (newobj.Styles != null)
                    {
                        IUDVStyleSelector sel = newobj.Styles;
                        sel.PropertyChanged += OnStylesPropertyChanged;
                        sel.CollectionChanged += OnStylesCollectionChanged;
                        for (int i = 0; i < sel.Count; i++)
                        {
                            IUDVStyle styl = sel[i];
                            AddEvent(styl);
                        }
                    }
                }

                // 再び選ぶ
                ReselectUDVContent();
                // ReselectUDVContent has just run, which may rebuild the child through the
                // UDVContent change handler. UDVStyle is not reselected on this path; that happens
                // on root's Update event and on style notifications.
                MouseHitEnter();
                UpdateScreenSize();
            }
        }

        /// <summary>
        /// RnderSizeが変わった時
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Keeps a top-level object's screen RenderSize following every layout size change.
            base.OnRenderSizeChanged(sizeInfo);
            UpdateScreenSize();
        }

        /// <summary>
        /// UDVのプロパティが変更された時
        /// </summary>
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // コンテンツが変更された場合は構造を再び組む
            if (e.PropertyName == "Content")
            {
                // A changed Content property can change which object is shown, so the content is
                // reselected and the structure rebuilt explicitly. UpdateOthers runs only if
                // reselection actually changed UDVContent, through that property's handler.
                ReselectUDVContent();
                UpdateStructure();
                return;
            }

            // それ以外の場合は情報だけ更新する
            UpdateOthers();
        }

        /// <summary>
        /// UDVのアクションイベントが送信された時
        /// </summary>
        private void OnCoreEvent(object sender, UDVWpfEventArgs e)
        {
            // An Update event from root re-evaluates both triggers and styles, because their
            // conditions are read through root.
            switch (e.Event)
            {
                // 更新通知
                case UDVWpfEvent.Update:
                    ReselectUDVContent();
                    ReselectUDVStyle();
                    break;
                default: break;
            }
        }

        #region トリガーリストの変更が通知された

        private void OnTriggersGroupCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            // 古い値
            if (e.OldItems != null)
            {
                // Triggers leaving the group are unhooked and new ones hooked before the content
                // is reselected.
                foreach (Common.UDVs.Objects.IUDVTrigger tr in e.OldItems)
                {
                    RemoveEvent(tr);
                }
            }

            // 新しい値
            if (e.NewItems != null)
            {
                foreach (Common.UDVs.Objects.IUDVTrigger tr in e.NewItems)
                {
                    AddEvent(tr);
                }
            }

            // 再び選ぶ
            ReselectUDVContent();
        }

        #endregion

        #region トリガーの条件が変更された

        /// <summary>
        /// プロパティ値が変更された直前に通知される。
        /// </summary>
        private void OnTriggerPropetyChanging(object sender, PropertyChangingEventArgs e)
        {
            // This runs before the Condition is replaced, while tr.Condition is still the old
            // object, so its Value listener can be removed.
            if (!(sender is IUDVTrigger)) return;
            IUDVTrigger tr = (IUDVTrigger)sender;
            if (e.PropertyName.Equals("Condition"))
            {
                if (tr.Condition != null) tr.Condition.PropertyChanged -= OnTriggerConditionPropertyChanged;
            }
        }

        /// <summary>
        /// プロパティ値が変更された。
        /// </summary>
        private void OnTriggerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVTrigger)) return;
            IUDVTrigger tr = (IUDVTrigger)sender;
            // After the swap the new Condition is hooked and the triggers are re-evaluated. A
            // Condition set to null only drops the old listener.
            if (e.PropertyName.Equals("Condition") && tr.Condition != null)
            {
                tr.Condition.PropertyChanged += OnTriggerConditionPropertyChanged;
                ReselectUDVContent();
            }
        }

        /// <summary>
        /// トリガーの条件プロパティ値が変更された。
        /// </summary>
        private void OnTriggerConditionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                // Dispatcher.Invoke runs the reselection on this control's dispatcher thread and
                // blocks the caller until it has finished, so a Value change raised off that
                // thread is handled there.
                Dispatcher.Invoke(new Action(() => { ReselectUDVContent(); }));
            }
        }

        #endregion

        #region スタイルが変更された

        /// <summary>
        /// スタイルのコレクションのプロパティ値が変更された
        /// </summary>
        private void OnStylesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Enabling or disabling the selector re-runs style selection. A disabled selector ends
            // with UDVStyle cleared.
            if (e.PropertyName.Equals("IsEnabled"))
            {
                ReselectUDVStyle();
            }
        }

        /// <summary>
        /// スタイルのコレクションの内容が変更された
        /// </summary>
        private void OnStylesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // 古い値
            if (e.OldItems != null)
            {
                // Styles leaving the selector are unhooked and new ones hooked before the style is
                // reselected.
                foreach (Common.UDVs.Objects.IUDVStyle style in e.OldItems)
                {
                    RemoveEvent(style);
                }
            }

            // 新しい値
            if (e.NewItems != null)
            {
                foreach (Common.UDVs.Objects.IUDVStyle style in e.NewItems)
                {
                    AddEvent(style);
                }
            }

            // 再び選ぶ
            ReselectUDVStyle();
        }

        /// <summary>
        /// プロパティ値が変更された直前に通知される。
        /// </summary>
        private void OnStylePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Same before-replace unhooking as for triggers, applied to a style's Condition.
            if (!(sender is IUDVStyle)) return;
            IUDVStyle styl = (IUDVStyle)sender;
            if (e.PropertyName.Equals("Condition"))
            {
                if (styl.Condition != null) styl.Condition.PropertyChanged -= OnStyleConditionPropertyChanged;
            }
        }

        /// <summary>
        /// プロパティ値が変更された。
        /// </summary>
        private void OnStylePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVStyle)) return;
            IUDVStyle styl = (IUDVStyle)sender;
            // Hooks the new Condition and reselects the style. A null Condition only drops the old
            // listener.
            if (e.PropertyName.Equals("Condition") && styl.Condition != null)
            {
                styl.Condition.PropertyChanged += OnStyleConditionPropertyChanged;
                ReselectUDVStyle();
            }
        }

        /// <summary>
        /// スタイルの条件プロパティ値が変更された。
        /// </summary>
        private void OnStyleConditionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                // Marshalled to the dispatcher the same way as the trigger condition handler.
                Dispatcher.Invoke(new Action(() => { ReselectUDVStyle(); }));
            }
        }

        #endregion

        #region マウス操作

        /// <summary>
        /// マウスメーターが範囲内に入った時
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Entering and moving both recompute the prepared action from the current pointer
            // position.
            IvMouse(e);
        }

        /// <summary>
        /// マウスメーターが範囲外に行った時
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving resets the prepared action, which also restores the inherited cursor through
            // the change handler.
            MouseActionPrepare = Enum_UDVWpfControlMouseAction.None;
        }

        /// <summary>
        /// マウスメーターが移動した時
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            IvMouse(e);
        }

        /// <summary>
        /// マウス情報
        /// </summary>
        protected void IvMouse(MouseEventArgs e)
        {

            // Decides the prepared action in order. No object, a top-level object, root not
            // editing, or another object being moved gives None. An object outside its own editing
            // mode can only be moved. In editing mode a shape is tested against its control
            // points, and anything else against its edge and centre bands.
            IUDVObject udv = this.DataContext as IUDVObject;
            System.Windows.Point p0 = new System.Windows.Point();
            IList<IUDVShapeControlPoint> ctrlpoints = null;
            // For shapes, p0 is the rect's top-left. Adding it turns the pointer position into the
            // coordinates the control points use.
            if (this.DataContext is IUDVShape)
            {
                IUDVShape ivgobj = (IUDVShape)this.DataContext;
                p0 = ivgobj.Rect.TopLeft;
                ctrlpoints = ivgobj.GetControlPoints().ToList();
            }

            // オブジェクトが取得出来ない
            if (udv == null)
            {
                MouseActionPrepare = Enum_UDVWpfControlMouseAction.None;
                return;
            }

            // 親を持たないので編集すると面倒になる
            if (udv.Parent == null)
            {
                MouseActionPrepare = Enum_UDVWpfControlMouseAction.None;
                return;
            }

            // 編集モードではない。ヒットテストを表示する理由が無い。
            if (!root.IsEditing)
            {
                MouseActionPrepare = Enum_UDVWpfControlMouseAction.None;
                return;
            }

            // 他のオブジェクトを移動中である。マウスのアクションを上書きしたくない。
            if (editor?.MovingObject != null)
            {
                // While the editor has a moving object, the prepared action is cleared.
                MouseActionPrepare = Enum_UDVWpfControlMouseAction.None;
                return;
            }

            // 編集モードではないので移動させる事しか出来ない
            if (!IsEditing)
            {
                // Outside the control's own editing mode only Move is offered, even over the
                // edges.
                MouseActionPrepare = Enum_UDVWpfControlMouseAction.Move;
                return;
            }

            // シェイプの場合はコントロールポイントを調べる
            if (ctrlpoints != null && ctrlpoints.Count() > 0)
            {
                System.Windows.Point p = e.GetPosition(this);
                double distpoint = 6f;
                bool isCntrol = false;
                foreach (IUDVShapeControlPoint point in ctrlpoints)
                {
                    double x = point.X?.Value ?? 0f, y = point.Y?.Value ?? 0f;
                    // A point matches when the shifted pointer is within 3 units, half of
                    // distpoint, on both axes. With p0 (100, 50), pointer (10, 5) and a point at
                    // (112, 56) the gaps are 2 and 1, a match. The loop does not stop, so with
                    // several matches the last one wins.
                    if (Math.Abs(p0.X + p.X - x) > distpoint / 2 || Math.Abs(p0.Y + p.Y - y) > distpoint / 2) continue;
                    ControlPointPrepare = point;
                    MouseActionPrepare = Enum_UDVWpfControlMouseAction.ControlPoint;
                    isCntrol = true;
                }
                // With no point close enough, the control point is cleared and dragging moves the
                // whole shape.
                if (!isCntrol)
                {
                    ControlPointPrepare = null;
                    MouseActionPrepare = Enum_UDVWpfControlMouseAction.Move;
                }
                return;
            }

            // それ以外のケース
            else
            {
                // マウス位置から特定のマウス座標を求める
                System.Windows.Point p = e.GetPosition(this);
                // Each axis falls into one band, checked in order: within 3 units of the near
                // edge, the centre, the far edge, or elsewhere. Corners resize diagonally, an edge
                // plus the other axis's centre resizes along one axis, and anything else moves. In
                // a 100 x 60 control, (99, 31) is SizeRight. Below 12 units the bands overlap and
                // the earlier wins.
                double w = this.ActualWidth, h = this.ActualHeight;
                double distsize = 6f;
                Enum_UDVWpfControlMouseHitTest hit = Enum_UDVWpfControlMouseHitTest.None;
                if (p.X >= -distsize / 2 && p.X <= distsize / 2) hit |= Enum_UDVWpfControlMouseHitTest.Left;
                else if (p.X >= w / 2 - distsize / 2 && p.X <= w / 2 + distsize / 2) hit |= Enum_UDVWpfControlMouseHitTest.CenterH;
                else if (p.X >= w - distsize / 2 && p.X <= w + distsize / 2) hit |= Enum_UDVWpfControlMouseHitTest.Right;
                else hit |= Enum_UDVWpfControlMouseHitTest.ElseH;
                if (p.Y >= -distsize / 2 && p.Y <= distsize / 2) hit |= Enum_UDVWpfControlMouseHitTest.Top;
                else if (p.Y >= h / 2 - distsize / 2 && p.Y <= h / 2 + distsize / 2) hit |= Enum_UDVWpfControlMouseHitTest.CenterV;
                else if (p.Y >= h - distsize / 2 && p.Y <= h + distsize / 2) hit |= Enum_UDVWpfControlMouseHitTest.Bottom;
                else hit |= Enum_UDVWpfControlMouseHitTest.ElseV;

                // 座標位置によって表示を変える
                switch (hit)
                {
                    case Enum_UDVWpfControlMouseHitTest.Left | Enum_UDVWpfControlMouseHitTest.Top: MouseActionPrepare = Enum_UDVWpfControlMouseAction.SizeTopLeft; break;
                    case Enum_UDVWpfControlMouseHitTest.Top | Enum_UDVWpfControlMouseHitTest.Right: MouseActionPrepare = Enum_UDVWpfControlMouseAction.SizeTopRight; break;
                    case Enum_UDVWpfControlMouseHitTest.Left | Enum_UDVWpfControlMouseHitTest.Bottom: MouseActionPrepare = Enum_UDVWpfControlMouseAction.SizeBottomLeft; break;
                    case Enum_UDVWpfControlMouseHitTest.Right | Enum_UDVWpfControlMouseHitTest.Bottom: MouseActionPrepare = Enum_UDVWpfControlMouseAction.SizeBottomRight; break;
                    case Enum_UDVWpfControlMouseHitTest.Left | Enum_UDVWpfControlMouseHitTest.CenterV: MouseActionPrepare = Enum_UDVWpfControlMouseAction.SizeLeft; break;
                    case Enum_UDVWpfControlMouseHitTest.Right | Enum_UDVWpfControlMouseHitTest.CenterV: MouseActionPrepare = Enum_UDVWpfControlMouseAction.SizeRight; break;
                    case Enum_UDVWpfControlMouseHitTest.Top | Enum_UDVWpfControlMouseHitTest.CenterH: MouseActionPrepare = Enum_UDVWpfControlMouseAction.SizeTop; break;
                    case Enum_UDVWpfControlMouseHitTest.Bottom | Enum_UDVWpfControlMouseHitTest.CenterH: MouseActionPrepare = Enum_UDVWpfControlMouseAction.SizeBottom; break;
                    // Every other combination, including an edge band paired with an elsewhere
                    // band or the exact centre, means Move.
                    default: MouseActionPrepare = Enum_UDVWpfControlMouseAction.Move; break;
                }
                return;
            }
        }

        #endregion

        #endregion events
    }
}
