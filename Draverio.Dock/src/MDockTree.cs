//---------
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
//---------
namespace Draverio.Dock
{
    //---------
    /// <summary>
    /// Dockの位置と大きさ情報を格納するツリー
    /// </summary>
    public class MDockTree : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        //---------

        /// <summary>
        /// イベント発行を無効にする。
        /// </summary>
        private static bool iseventdisabled = false;

        //---------

        /// <summary>
        /// イベント発行を無効にしているか。
        /// </summary>
        public static bool IsEventDisabled
        {
            // The flag behind this getter is static, so it is shared by every tree in the process.
            // RemoveOnly and RemoveTab set it to true while they rebuild the tree. While it is
            // true, IvPost returns early, so Post notifications from all trees are suppressed.
            // PropertyChanging and PropertyChanged still fire in that window, because IvProp0 and
            // IvProp1 invoke them before calling IvPost.
            get
            {
                return iseventdisabled;
            }/*get*/
        }/*IsEventDisabled*/

        //---------


        /// <summary>
        /// ドッキング関係を排反なドッキング関係にして返す。
        /// </summary>
        /// <param name="_e">Tabまたはそれ以外</param>
        /// <returns>Tabなら子に対して排反(Contentは除く)、それ以外なら兄弟に対して排反(Contentは除く)</returns>
        public static Enum_MDock GetReverse(Enum_MDock _e)
        {
            //---------
            // 返却用
            Enum_MDock result;

            //---------
            switch (_e)
            {
                // Side directions map to their opposites: Left and Right swap, and Up and Down
                // swap. For example, GetReverse(Up) gives Down. _GetAttachUp uses this to test
                // whether the child it came from lies on the side opposite the requested edge.
                case Enum_MDock.Left: result = Enum_MDock.Right; break;/*l*/
                case Enum_MDock.Right: result = Enum_MDock.Left; break;/*r*/
                case Enum_MDock.Up: result = Enum_MDock.Down; break;/*u*/
                case Enum_MDock.Down: result = Enum_MDock.Up; break;/*d*/
                // Float, Content and Tab have no opposite, so each maps to itself.
                case Enum_MDock.Float: result = Enum_MDock.Float; break;/*f*/
                case Enum_MDock.Content: result = Enum_MDock.Content; break;/*c*/
                case Enum_MDock.Tab: result = Enum_MDock.Tab; break;/*t*/
                // Any value outside the seven named members falls back to Float instead of
                // throwing, so the caller always receives a named member.
                default: result = Enum_MDock.Float; break;/*Error*/
            }/*_e*/

            //---------
            return result;
        }/*GetReverse(Enum_MDock)*/

        //---------

        /// <summary>
        /// 最小のサイズ(幅と高さ)
        /// </summary>
        public static double MininumSize = 16;

        //---------

        #region MDockTree 構築削除

        /// <summary>
        /// 親要素。
        /// </summary>
        /// <param name="_parent">親要素</param>
        public MDockTree(MDockTree _parent)
        {
            //---------
            e = Enum_MDock.Left;
            // New trees start docked Left, with a 100x100 outer rect and a 50x50 inner rect inset
            // by 25 on every side. The parent is only stored. The constructor does not add the new
            // tree to the parent's children, so Insert or Load must do that.
            lastside = Enum_MDock.Left;
            parent = _parent;
            children = new List<MDockTree>();
            rect = new Rect(0, 0, 100, 100);
            rectin = new Rect(25, 25, 50, 50);
            //---------
            ador = null;
            hidebar = null;
            hidebutton = null;
            tabbar = null;
            tabbutton = null;
            //---------
            isvisible = false;
            // A fresh tree reports IsVisibleAll true but IsVisible false and a count of 0. It
            // therefore counts as shown through its ancestors, yet adds nothing to any
            // VisibleCount until IsVisible is set.
            isvisibleall = true;
            visiblecount = 0;
            //---------
        }/*Consrtuctor*/

        //---------

        /// <summary>
        /// 関係などを全てクリア。
        /// </summary>
        public void Dispose()
        {
            //---------
            children?.Clear();
            // The children list is emptied and then dropped, but the children themselves are not
            // disposed and their Parent still points here. Every field is written directly, so no
            // change events fire. Use DisposeFamily to tear down a whole subtree.
            parent = null;
            children = null;
            ador = null;
            hidebar = null;
            hidebutton = null;
            tabbar = null;
            tabbutton = null;

            //---------
        }/*Dispose()*/

        //---------

        /// <summary>
        /// 子以下をすべてクリア。
        /// </summary>
        public void DisposeFamily()
        {
            //---------
            foreach (var _child in children)
            {
                // Descendants are disposed before this tree. Afterwards children is null, so
                // DisposeFamily must be called at most once per tree: a second call would reach
                // the foreach on a null list.
                _child.DisposeFamily();
            }/*child*/
            Dispose();

            //---------
        }/*DisposeFamily()*/

        //---------

        #endregion MDockTree 構築削除

        //---------
        #region MDockTree <MDock各種プロパティ>

        //---------

        /// <summary>
        /// ドッキングの方向
        /// </summary>
        public Enum_MDock E
        {
            internal set
            {
                // Only code in this assembly can change the docking direction. _SetE has no
                // equality check, so assigning the same value still raises PropertyChanging,
                // PropertyChanged and both Post notifications.
                _SetE(value);
            }/*set*/
            get
            {
                return e;
            }/*get*/
        }/*E*/
        private Enum_MDock e;
        /// <summary>
        /// Subclasses can call this directly, which bypasses the internal restriction on the E
        /// setter.
        /// </summary>
        protected void _SetE(Enum_MDock value)
        {
            //---------
            IvProp0(nameof(E));

            // Every setter in this class follows the same order: IvProp0 before the assignment and
            // IvProp1 after it. PropertyChanging handlers therefore still read the old value, and
            // PropertyChanged handlers read the new one.
            e = value;

            IvProp1(nameof(E));

            //---------
        }/*_SetE(Enum_MDock)*/

        //---------

        /// <summary>
        /// 親の方向
        /// </summary>
        public Enum_MDock LastSide
        {
            // LastSide is the side of the root that this tree's branch hangs from. UpdateLastSide
            // recomputes it whenever the tree is inserted, and AutoHide reads it to choose where
            // the tree collapses to.
            internal set
            {
                _SetLastSide(value);
            }/*set*/
            get
            {
                return lastside;
            }/*get*/
        }/*LastSide*/
        private Enum_MDock lastside;
        protected void _SetLastSide(Enum_MDock value)
        {
            //---------
            IvProp0(nameof(LastSide));

            lastside = value;

            IvProp1(nameof(LastSide));

            //---------
        }/*_SetLastSide(Enum_MDock)*/


        //---------

        /// <summary>
        /// 親ツリー
        /// </summary>
        public MDockTree Parent
        {
            internal set
            {
                _SetParent(value);
            }/*set*/
            get
            {
                return parent;
            }/*get*/
        }/*Parent*/
        private MDockTree parent;
        protected void _SetParent(MDockTree value)
        {
            //---------
            IvProp0(nameof(Parent));

            // Assigning Parent does not touch either parent's children list. Insert, Remove,
            // RemoveOnly and RemoveTab keep the list and this link consistent, so prefer them over
            // setting Parent alone.
            parent = value;

            IvProp1(nameof(Parent));

            //---------
        }/*_SetParent(MDockTree)*/


        //---------

        /// <summary>
        /// ドッキングに用いる「場所」を意味する実質必須の文字列。
        /// </summary>
        public ushort DockId
        {
            // DockId has a public setter with no equality check, so every assignment raises the
            // full set of change notifications.
            set
            {
                _SetDockId(value);
            }/*set*/
            get
            {
                return dockid;
            }/*get*/
        }/*DockId*/
        private ushort dockid;
        protected void _SetDockId(ushort value)
        {
            //---------
            IvProp0(nameof(DockId));

            dockid = value;

            IvProp1(nameof(DockId));

            //---------
        }/*_SetDockId(ushort)*/

        //---------

        /// <summary>
        /// ドッキングに用いる中身。
        /// </summary>
        public object Content
        {
            set
            {
                _SetContent(value);
            }/*set*/
            get
            {
                return content;
            }/*get*/
        }/*Content*/
        private object content;
        protected void _SetContent(object value)
        {
            //---------
            IvProp0(nameof(Content));

            // Content is stored as a plain object reference, with no type check and no null check.
            content = value;

            IvProp1(nameof(Content));

            //---------
        }/*_SetContent(object)*/

        //---------

        /// <summary>
        /// 自身の表示状態
        /// </summary>
        public bool IsVisible
        {
            set
            {
                // Visibility changes go through _SetIsVisible, which also keeps VisibleCount up to
                // date on this tree and its shown ancestors.
                _SetIsVisible(value);
            }/*set*/
            get
            {
                return isvisible;
            }/*get*/
        }/*IsVisible*/
        private bool isvisible;
        protected void _SetIsVisible(bool value)
        {
            //---------
            try
            {
                // 真理値と再代入を精査
                if (IsVisible == value)
                {
                    // Returning from inside the try still runs the finally block. So setting
                    // IsVisible to true on a tree that is already visible raises no property
                    // events and changes no counts, but it still calls _RaiseIsVisibleAll, which
                    // sets IsVisibleAll true on this tree and on every ancestor.
                    return;
                }/*if*/

                // 変更前の状態を記憶
                bool old = isvisible;

                // 変更前通知
                IvProp0(nameof(IsVisible));

                // 変更
                isvisible = value;
                // Because of the early return above, the value here has really changed. The count
                // moves by +1 when the tree becomes visible and by -1 when it becomes hidden.
                // Example: a tree with a count of 3 becomes visible, so it goes to 4, and each
                // ancestor reached through a shown chain also gains 1.
                if (IsVisibleAll)
                {
                    if (old && !isvisible)
                    {
                        _RaiseVisibleCountDelta(-1);
                    }/*if*/
                    if (!old && isvisible)
                    {
                        _RaiseVisibleCountDelta(1);
                    }/*if*/
                }/*if*/
                else
                {
                    // When IsVisibleAll is false, the same ±1 is applied to the stored count.
                    // _RaiseVisibleCountDelta stops climbing at this tree, because its own
                    // IsVisibleAll is false.
                    _RaiseVisibleCountDelta(isvisible ? 1 : -1);
                }/*if*/

                // 変更後通知
                IvProp1(nameof(IsVisible));

            }/*try*/
            catch (Exception ex)
            {
                throw ex;
            }/*try*/
            finally
            {
                // 表示状態があったら
                if (IsVisible)
                {
                    // 間接的な表示状態に影響
                    _RaiseIsVisibleAll();
                }/*if*/
            }/*try*/
            //---------
        }/*_SetIsVisible(bool)*/

        //---------

        /// <summary>
        /// 自身と親の表示状態
        /// </summary>
        public bool IsVisibleAll
        {
            // IsVisibleAll controls whether this subtree's count is passed on to the parent.
            // Hiding it removes the whole subtree from the ancestors' totals, and showing it adds
            // them back.
            set
            {
                _SetIsVisibleAll(value);
            }/*set*/
            get
            {
                return isvisibleall;
            }/*get*/
        }/*IsVisibleAll*/
        private bool isvisibleall;
        protected void _SetIsVisibleAll(bool value)
        {
            //---------
            // 真理値と再代入を精査
            if (IsVisibleAll == value)
            {
                // Setting the current value returns at once, so the parent's count is never
                // adjusted twice for the same state.
                return;
            }/*if*/

            // 変更前の状態を記憶
            bool old = isvisibleall;

            // 変更前通知
            IvProp0(nameof(IsVisibleAll));
            // VisibleCount is announced as well, because its getter returns 0 whenever
            // isvisibleall is false. The reported value therefore changes with this flag even
            // though the stored count does not.
            IvProp0(nameof(VisibleCount));

            // 変更
            isvisibleall = value;
            // Example: the stored count is 5 and the subtree gets hidden. The parent, and each of
            // its ancestors whose IsVisibleAll is true, loses 5. This tree keeps its stored 5, so
            // showing it again restores exactly that amount.
            if (old && !isvisibleall)
            {
                // The root has no parent, so only its own flag changes.
                parent?._RaiseVisibleCountDelta(-visiblecount);
            }/*if*/
            if (!old && isvisibleall)
            {
                parent?._RaiseVisibleCountDelta(visiblecount);
            }/*if*/

            // 変更後通知
            IvProp1(nameof(IsVisibleAll));
            IvProp1(nameof(VisibleCount));

            //---------
        }/*_SetIsVisibleAll()*/

        //---------

        /// <summary>
        /// 自分より深い子に表示状態が true な子ツリーが存在する数
        /// </summary>
        public int VisibleCount
        {
            // The setter writes the stored count and raises events, but does not pass anything to
            // ancestors. Only _RaiseVisibleCountDelta, or the setters that call it, keep the
            // parents' totals in step.
            set
            {
                _SetVisibleCount(value);
            }/*set*/
            get
            {
                // The getter reports 0 when IsVisibleAll is false. Callers such as GetMinSize,
                // Arrange and Insert therefore treat a hidden subtree as empty even though its
                // stored count is kept.
                return _GetVisibleCount();
            }/*get*/
        }/*VisibleCount*/
        private int visiblecount;
        protected int _GetVisibleCount()
        {
            // 間接的な表示状態があったら真に、偽ならば0それ以外なら数を返す
            return isvisibleall ? visiblecount : 0;
        }/*_GetVisibleCount()*/
        /// <summary>
        /// There is no equality check, so _RaiseVisibleCountDelta with a delta of 0 still raises
        /// VisibleCount events on every tree it reaches.
        /// </summary>
        protected void _SetVisibleCount(int value)
        {
            //---------
            // 変更前通知
            IvProp0(nameof(VisibleCount));

            // 変更
            visiblecount = value;

            // 変更後通知
            IvProp1(nameof(VisibleCount));

            //---------
        }/*_SetVisibleCount(int)*/

        //---------

        /// <summary>
        /// 自分より深い子に存在する表示状態が true なツリー数。自分自身を含める。
        /// </summary>
        public int VisInCount
        {
            get
            {
                return _GetVisInCount();
            }/*get*/
        }/*VisInCount*/
        /// <summary>
        /// The count covers this tree when its own IsVisible is true, plus each direct child that
        /// is visible and docked as Content or Tab. Visible Left, Right, Up, Down and Float
        /// children are not counted, and neither is any deeper level. Example: a visible tree with
        /// one visible Tab child and one visible Left child gives 2.
        /// </summary>
        protected int _GetVisInCount()
        {
            //---------
            // 返却用
            int result = 0;

            //---------
            if (isvisible)
            {
                result++;
            }/*if*/
            foreach (var _child in children)
            {
                // 表示状態があったら
                if (_child.isvisible)
                {
                    // ドッキングの方向を参照
                    switch (_child.E)
                    {
                        // Content and Tab children share this tree's inner area, so they decide
                        // whether that area needs space at all. GetMinSize, GetSize, Measure and
                        // Arrange all test this count for that reason.
                        case Enum_MDock.Content:
                            result++;
                            break;
                        case Enum_MDock.Tab:
                            result++;
                            break;
                    }/*_child.E*/
                }/*if*/
            }/*_child*/

            //---------
            return result;
        }/*_GetVisInCount()*/

        //---------

        /// <summary>
        /// 自分より深い表示状態を自身起点に階層上向に通知に通知する。
        /// int.MaxValue を入れた場合例外発生。
        /// int.MinValue を入れた場合例外発生。
        /// </summary>
        /// <param name="delta">通知する増減数の値</param>
        protected void _RaiseVisibleCountDelta(int delta)
        {
            // カウントを減算または増加
            VisibleCount = visiblecount + delta;
            // The delta goes up one level at a time towards the top tree, stopping at a tree whose
            // IsVisibleAll is false, so every shown ancestor's count changes by the same amount.
            if (isvisibleall)
            {
                // Example: removing a child whose VisibleCount is 2 calls this on the parent with
                // -2. A parent holding 5 drops to 3, and the grandparent also drops by 2 if the
                // parent's IsVisibleAll is true.
                parent?._RaiseVisibleCountDelta(delta);
            }/*if*/

        }/*_RaiseVisibleCountDelta(int)*/

        //---------

        /// <summary>
        /// 表示状態に影響を受ける状態に通知をする。
        /// </summary>
        protected void _RaiseIsVisibleAll()
        {
            // 表示状態
            IsVisibleAll = true;

            // 親を参照
            parent?._RaiseIsVisibleAll();

        }/*_RaiseIsVisibleAll()*/

        //---------

        /// <summary>
        /// 自分の現在フォーカスされているかの状態。
        /// </summary>
        public bool IsFocused
        {
            // IsFocused can only be set from inside the assembly. Setting the value it already has
            // raises nothing.
            internal set
            {
                _SetIsFocused(value);
            }/*set*/
            get
            {
                return isfocused;
            }/*get*/
        }/*IsFocused*/
        private bool isfocused;
        protected void _SetIsFocused(bool value)
        {
            //---------
            // 真理値と再代入を精査
            if (isfocused == value)
            {
                return;
            }/*if*/

            // 変更前通知
            IvProp0(nameof(IsFocused));

            // 変更
            isfocused = value;

            // 変更後通知
            IvProp1(nameof(IsFocused));

            //---------
        }/*_SetIsFocused(bool)*/

        //---------

        /// <summary>
        /// 収納状態
        /// </summary>
        public bool IsAdornatorCollapsed
        {
            // Like IsFocused, this setter raises events only when the value actually changes.
            set
            {
                _SetIsAdornatorCollapsed(value);
            }/*set*/
            get
            {
                return isadornatorcollapsed;
            }/*get*/
        }/*IsAdornatorCollapsed*/
        private bool isadornatorcollapsed;
        protected void _SetIsAdornatorCollapsed(bool value)
        {
            //---------
            if (isadornatorcollapsed == value)
            {
                return;
            }/*if*/

            // 変更前通知
            IvProp0(nameof(IsAdornatorCollapsed));

            // 変更
            isadornatorcollapsed = value;

            // 変更後通知
            IvProp1(nameof(IsAdornatorCollapsed));

            //---------
        }/*_SetIsAdornatorCollapsed(bool)*/

        //---------

        /// <summary>
        /// 自動隠し
        /// </summary>
        public bool IsAutoHide
        {
            // Auto-hidden children are skipped by GetAttach, GetMinSize, GetSize, Scale, Measure
            // and Arrange. They keep their place in Children but take no layout space.
            set
            {
                _SetIsAutoHide(value);
            }/*set*/
            get
            {
                return isautohide;
            }/*get*/
        }/*IsAutoHide*/
        private bool isautohide;
        protected void _SetIsAutoHide(bool value)
        {
            //---------
            // 真理値と再代入を精査
            if (isautohide == value)
            {
                return;
            }/*if*/

            // 変更前通知
            IvProp0(nameof(IsAutoHide));

            // 変更
            isautohide = value;

            // 変更後通知
            IvProp1(nameof(IsAutoHide));

            //---------
        }/*_SetIsAutoHide(bool)*/

        //---------

        /// <summary>
        /// 自動表示
        /// </summary>
        public bool IsAutoShow
        {
            // MoveOnly and MoveTab clear this flag before moving a tree, and AutoHide clears it on
            // every tree it collapses.
            set
            {
                _SetIsAutoShow(value);
            }/*set*/
            get
            {
                return isautoshow;
            }/*get*/
        }/*IsAutoShow*/
        private bool isautoshow;
        protected void _SetIsAutoShow(bool value)
        {
            //---------
            // 真理値と再代入を精査
            if (isautoshow == value)
            {
                return;
            }/*if*/

            // 変更前通知
            IvProp0(nameof(IsAutoShow));

            // 変更
            isautoshow = value;

            // 変更後通知
            IvProp1(nameof(IsAutoShow));

            //---------
        }/*_SetIsAutoShow(bool)*/

        //---------

        /// <summary>
        /// 自分に選択されているかの状態。
        /// </summary>
        public bool IsSelected
        {
            // Unlike most setters here, this one has no equality check, so reassigning the same
            // value raises the change events again.
            set
            {
                _SetIsSelected(value);
            }/*set*/
            get
            {
                return isselected;
            }/*get*/
        }/*IsSelected*/
        private bool isselected;
        protected void _SetIsSelected(bool value)
        {
            //---------
            // 変更前通知
            IvProp0(nameof(IsSelected));

            // 変更
            isselected = value;

            // 変更後通知
            IvProp1(nameof(IsSelected));

            //---------
        }/*_SetIsSelected(bool)*/

        //---------

        /// <summary>
        /// 位置と大きさを画面に対する割合で持っているかどうか
        /// </summary>
        public bool IsRateOfScreen
        {
            // The value determines the unit of Rect, RectIn and FloatPos: pixels when false,
            // fractions of the screen size when true. Save turns it on temporarily and Load turns
            // it off.
            set
            {
                _SetIsRateOfScreen(value);
            }/*set*/
            get
            {
                return israteofscreen;
            }/*get*/
        }/*IsRateOfScreen*/
        private bool israteofscreen;
        protected void _SetIsRateOfScreen(bool value)
        {
            //---------
            // 真理値と再代入を精査
            if (israteofscreen == value)
            {
                // Conversion happens only on a real change. Setting true twice therefore never
                // divides the geometry twice.
                return;
            }/*if*/

            // イベント発行
            IvProp0(nameof(IsRateOfScreen));

            // 受け入れ
            israteofscreen = value;
            //
            Size sz = App.MW?.MaximizeSize ?? new Size(1320, 768);
            // The screen size comes from App.MW's MaximizeSize, or 1320x768 when none is
            // available. Rect, RectIn and FloatPos are rewritten in place. Example with a width of
            // 1320: a rect at X 660 with Width 330 becomes X 0.5, Width 0.25. The fields are
            // written directly, so no Rect, RectIn or FloatPos events fire.
            if (israteofscreen)
            {
                // 得たものから割合に変更する
                rect.X /= sz.Width;
                rect.Width /= sz.Width;
                rect.Y /= sz.Height;
                rect.Height /= sz.Height;
                rectin.X /= sz.Width;
                rectin.Width /= sz.Width;
                rectin.Y /= sz.Height;
                rectin.Height /= sz.Height;

                // The float position is divided directly in the field, so _GetFloatPosFixed's
                // clamp is not applied here.
                floatpos.X /= sz.Width;
                floatpos.Y /= sz.Height;
            }/*if*/
            else
            {
                // 割合から得たものに変更する
                rect.X *= sz.Width;
                rect.Width *= sz.Width;
                rect.Y *= sz.Height;
                rect.Height *= sz.Height;
                rectin.X *= sz.Width;
                rectin.Width *= sz.Width;
                rectin.Y *= sz.Height;
                rectin.Height *= sz.Height;

                floatpos.X *= sz.Width;
                floatpos.Y *= sz.Height;
            }/*if*/

            // イベント発行
            IvProp1(nameof(IsRateOfScreen));

            //---------
        }/*_SetIsRateOfScreen(bool)*/

        //---------

        /// <summary>
        /// スクリーンでの矩形
        /// </summary>
        public Rect Rect
        {
            // Assigning Rect also re-clamps FloatPos, because the clamp depends on Rect's width
            // and height.
            set
            {
                _SetRect(value);
            }/*set*/
            get
            {
                return rect;
            }/*get*/
        }/*Rect*/
        private Rect rect;
        protected void _SetRect(Rect value)
        {
            //---------
            IvProp0(nameof(Rect));

            rect = value;

            // FloatPos is reassigned only after PropertyChanged for Rect, so FloatPos listeners
            // see the new Rect when its events arrive.
            IvProp1(nameof(Rect));

            // 整形
            FloatPos = _GetFloatPosFixed(FloatPos);
            //---------
        }/*_SetRect(Rect)*/

        //---------

        /// <summary>
        /// スクリーンでの中身の矩形
        /// </summary>
        public Rect RectIn
        {
            // RectIn is the inner content area left over after the side children have taken their
            // slices. Arrange and Scale write the field directly, without going through this
            // setter.
            set
            {
                _SetRectIn(value);
            }/*set*/
            get
            {
                return rectin;
            }/*get*/
        }/*RectIn*/
        private Rect rectin;
        protected void _SetRectIn(Rect value)
        {
            //---------
            IvProp0(nameof(RectIn));

            rectin = value;

            IvProp1(nameof(RectIn));

            //---------
        }/*_SetRectIn(Rect)*/

        //---------

        /// <summary>
        /// この変数の位置にフロート指定をされたMDockPanelが置かれる
        /// </summary>
        public Point FloatPos
        {
            set
            {
                _SetFloatPos(value);
            }/*set*/
            get
            {
                return floatpos;
            }/*get*/
        }/*FloatPos*/
        private Point floatpos;
        protected void _SetFloatPos(Point value)
        {
            //---------
            IvProp0(nameof(FloatPos));

            // Every assignment through the property is clamped first. Example: with a Rect width
            // of 200, a requested X of -500 is stored as -168.
            floatpos = _GetFloatPosFixed(value);

            IvProp1(nameof(FloatPos));

            //---------
        }/*_SetFloatPos(Point)*/

        //---------

        /// <summary>
        /// ビジュアルを置く。このメンバは直接操作してはならない。Root以外がnullに設定される。
        /// </summary>
        public MDockPanel Panel
        {
            // The Panel reference is compared by identity, so assigning the same panel again
            // raises nothing.
            internal set
            {
                _SetPanel(value);
            }/*set*/
            get
            {
                return panel;
            }/*get*/
        }/*Panel*/
        private MDockPanel panel;
        protected void _SetPanel(MDockPanel value)
        {
            // 再代入を精査
            if (panel == value)
            {
                return;
            }/*if*/
            
            // 変更通知
            IvProp0(nameof(Panel));

            // リファレンスを代入
            panel = value;

            // 変更後通知
            IvProp1(nameof(Panel));

        }/*_SetPanel(MDockPanel)*/

        //---------

        /// <summary>
        /// アドーナーとして振る舞うインターフェイス。このメンバは直接操作してはならない。
        /// </summary>
        internal IMDockAdor Ador
        {
            // Ador is visible only inside the assembly. Unlike the other setters, its helper
            // _SetAdor is internal, so assembly code can also call it directly.
            set
            {
                _SetAdor(value);
            }/*set*/
            get
            {
                return ador;
            }/*get*/
        }/*Ador*/
        private IMDockAdor ador;
        internal void _SetAdor(IMDockAdor value)
        {
            // 再代入を精査
            if (ador == value)
            {
                return;
            }/*if*/

            // 変更通知
            IvProp0(nameof(Ador));

            // リファレンスを代入
            ador = value;

            // 変更後通知
            IvProp1(nameof(Ador));

        }/*_SetAdor(MDockPanel)*/

        //---------

        /// <summary>
        /// 閉じられた時に残されるおおざっぱな場所を教えるビジュアル。このメンバは直接操作してはならない。Root以外がnullに設定される。
        /// </summary>
        public MDockHidebar HideBar
        {
            internal set
            {
                // Change notifications for this property carry the name "Hidebar", not the
                // property's own spelling, so any listener filtering by name must compare against
                // that string.
                _SetHidebar(value);
            }/*set*/
            get
            {
                return hidebar;
            }/*get*/
        }/*HideBar*/
        private MDockHidebar hidebar;
        protected void _SetHidebar(MDockHidebar value)
        {
            // 真理値と再代入を精査
            if (hidebar == value)
            {
                return;
            }/*if*/

            // 変更通知
            IvProp0("Hidebar");

            // リファレンスを代入
            hidebar = value;

            // 変更後通知
            IvProp1("Hidebar");

        }/*_SetHidebar(MDockPanel)*/

        //---------

        /// <summary>
        /// 閉じられた時に残されるおおざっぱな場所を教えるビジュアル。このメンバは直接操作してはならない。Root以外がnullに設定される。
        /// </summary>
        public MDockHideButton HideButton
        {
            internal set
            {
                _SetHideButton(value);
            }/*set*/
            // Like the other visual references, HideButton raises events only when a different
            // instance is assigned.
            get
            {
                return hidebutton;
            }/*get*/
        }/*HideButton*/
        private MDockHideButton hidebutton;
        protected void _SetHideButton(MDockHideButton value)
        {
            // 真理値と再代入を精査
            if (hidebutton == value)
            {
                return;
            }/*if*/

            // 変更通知
            IvProp0(nameof(HideButton));

            // リファレンスを代入
            hidebutton = value;

            // 変更後通知
            IvProp1(nameof(HideButton));

        }/*_SetHideButton(MDockPanel)*/

        //---------

        /// <summary>
        /// タブの群となるバー
        /// </summary>
        public MDockTabbar TabBar
        {
            internal set
            {
                // Notifications for this property are raised under the name "Tabbar", so listeners
                // must match that exact spelling.
                _SetTabbar(value);
            }/*set*/
            get
            {
                return tabbar;
            }/*get*/
        }/*TabBar*/
        private MDockTabbar tabbar;
        protected void _SetTabbar(MDockTabbar value)
        {
            // 真理値と再代入を精査
            if (tabbar == value)
            {
                return;
            }/*if*/

            // 変更通知
            IvProp0("Tabbar");

            // リファレンスを代入
            tabbar = value;

            // 変更後通知
            IvProp1("Tabbar");

        }/*_SetTabbar(MDockPanel)*/

        //---------

        /// <summary>
        /// タブとして機能する抜けっぽいボタン
        /// </summary>
        public MDockTabButton TabButton
        {
            internal set
            {
                _SetTabButton(value);
            }/*set*/
            // Like the other visual references, TabButton raises events only when a different
            // instance is assigned.
            get
            {
                return tabbutton;
            }/*get*/
        }/*TabButton*/
        private MDockTabButton tabbutton;
        protected void _SetTabButton(MDockTabButton value)
        {
            // 真理値と再代入を精査
            if (tabbutton == value)
            {
                return;
            }/*if*/

            // 変更通知
            IvProp0(nameof(TabButton));

            // リファレンスを代入
            tabbutton = value;

            // 変更後通知
            IvProp1(nameof(TabButton));

        }/*_SetTabButton(MDockPanel)*/

        //---------

        /// <summary>
        /// フロートウィンドウ
        /// </summary>
        public MDockAdorFloatWindow FloatWindow
        {
            internal set
            {
                _SetFloatWindow(value);
            }/*set*/
            get
            {
                // Like the other visual references, FloatWindow raises events only when a
                // different instance is assigned.
                return floatwindow;
            }/*get*/
        }/*FloatWindow*/
        private MDockAdorFloatWindow floatwindow;
        protected void _SetFloatWindow(MDockAdorFloatWindow value)
        {
            // 真理値と再代入を精査
            if (floatwindow == value)
            {
                return;
            }/*if*/

            // 変更通知
            IvProp0(nameof(FloatWindow));

            // リファレンスを代入
            floatwindow = value;

            // 変更後通知
            IvProp1(nameof(FloatWindow));

        }/*_SetFloatWindow(MDockAdorFloatWindow)*/

        //---------

        /// <summary>
        /// フロート位置を画面内に収まるように補正する。
        /// </summary>
        protected Point _GetFloatPosFixed(Point p)
        {
            // パネルの半分の幅はスクリーン外に出てはならない
            p.X = Math.Max(p.X, Math.Min(0, -Rect.Width + 32));
            // The lower bound is 32 minus the panel size, capped at 0, so at least 32 units of the
            // panel stay on screen. Example: a width of 200 gives -168. A width of 20 gives 0, so
            // narrow panels can never start left of or above the origin.
            p.Y = Math.Max(p.Y, Math.Min(0, -Rect.Height + 32));
            //
            if (App.MW.MaximizeSize == null)
            {
                // Without a maximize size, only the lower bounds are applied.
                return p;
            }/*if*/
            Size sz = App.MW.MaximizeSize.Value;
            // The upper bound keeps the top-left corner 32 units inside the right and bottom
            // edges. Example: on a screen 1920 wide, X is capped at 1888.
            p.X = Math.Min(p.X, sz.Width - 32);
            p.Y = Math.Min(p.Y, sz.Height - 32);
            //
            return p;
        }/*_GetFloatPosFixed(Point)*/

        //---------

        #endregion MDockTree <MDock各種プロパティ>

        //---------
        #region MDockTree <各種計算>

        //---------

        /// <summary>
        /// あるツリーの先祖かどうか
        /// </summary>
        /// <param name="that">あるツリー</param>
        /// <returns>あるツリーの先祖かどうか</returns>
        public bool IsChildOf(MDockTree that)
        {
            // A null argument returns false.
            if (that == null)
            {
                return false;
            }/*if*/
            // The walk starts at this tree, so x.IsChildOf(x) is true. Otherwise the result is
            // true only when that is one of this tree's ancestors. Move, MoveOnly and MoveTab use
            // this to refuse placing a tree inside its own subtree.
            for (var _now = this; _now != null; _now = _now.Parent)
            {
                if (_now == that)
                {
                    return true;
                }/*if*/
            }/*_now*/
            return false;
        }/*IsChildOf(MDockTree)*/

        //---------

        /// <summary>
        /// あるツリーと自分がなんらかのタブ関係かどうか
        /// </summary>
        /// <param name="that">あるツリー</param>
        /// <returns>あるツリーと自分がなんらかのタブ関係かどうか</returns>
        public bool IsTabOf(MDockTree that)
        {
            if (that == null)
            {
                return false;
            }/*if*/
            // Three cases count as a tab relation: this tree is a Tab child of that; that is a Tab
            // child of this tree; or both are Tab children of the same parent.
            if (E == Enum_MDock.Tab)
            {
                if (Parent == that)
                {
                    return true;
                }/*if*/
            }/*if*/
            if (that.E == Enum_MDock.Tab)
            {
                if (that.Parent == this)
                {
                    return true;
                }/*if*/
            }/*if*/
            if (E == Enum_MDock.Tab)
            {
                if (that.E == Enum_MDock.Tab)
                {
                    // The comparison also holds when both parents are null. So two detached trees
                    // that are both docked as Tab report true, and so does a Tab tree compared
                    // with itself.
                    if (Parent == that.Parent)
                    {
                        return true;
                    }/*if*/
                }/*if*/
            }/*if*/
            return false;
        }/*IsTabOf(MDockTree)*/

        //---------

        #endregion MDockTree <各種計算>

        //---------
        #region MDockTree <子群>

        //---------

        /// <summary>
        /// 子群。
        /// </summary>
        public IList<MDockTree> Children
        {
            // This returns the live list. Adding or removing through it bypasses the Insert and
            // Remove events and the VisibleCount bookkeeping, so use Add, Insert and Remove
            // instead. After Dispose it returns null.
            get
            {
                return children;
            }/*get*/
        }/*Children*/
        private List<MDockTree> children;

        //---------

        /// <summary>
        /// 子の数
        /// </summary>
        public int Count
        {
            get
            {
                // Count reads the same list, so it cannot be used after Dispose has set children
                // to null.
                return children.Count();
            }/*get*/
        }/*Count*/

        //---------

        /// <summary>
        /// 索引でアクセス
        /// </summary>
        /// <param name="id">索引</param>
        /// <returns>存在=ツリー、else=null</returns>
        public MDockTree this[int id]
        {
            get
            {
                // 範囲外
                if (id < 0 || id >= Count)
                {
                    // An index out of range returns null instead of throwing. GetMinSize, GetSize,
                    // Scale, Measure and Arrange rely on this indexer while looping up to Count.
                    return null;
                }/*if*/
                // 返却
                return children[id];

            }/*get*/
        }/*this[int]*/

        //---------

        /// <summary>
        /// 末端にひとつ子を加える
        /// </summary>
        /// <param name="_e">ドッキングの方向</param>
        /// <returns>自身</returns>
        public MDockTree Add(Enum_MDock _e)
        {
            // Add returns the newly created child, not this tree. It returns null only when Insert
            // rejects the position, which cannot happen for Count.
            return Insert(Count, _e);

        }/*Add(Enum_MDock)*/

        //---------

        /// <summary>
        /// 先頭にひとつ子を加える
        /// </summary>
        /// <param name="tree">追加する要素</param>
        /// <returns>追加する要素</returns>
        public MDockTree AddFirst(MDockTree tree)
        {
            // Like AddLast, AddFirst requires the tree to be detached from any previous parent,
            // because Insert does not remove it from an old list.
            return Insert(0, tree);

        }/*AddFirst(MDockTree)*/

        //---------

        /// <summary>
        /// 末端にひとつ子を加える
        /// </summary>
        /// <param name="tree">追加する要素</param>
        /// <returns>追加する要素</returns>
        public MDockTree AddLast(MDockTree tree)
        {
            // RemoveOnly, RemoveTab and AutoHide all reattach trees through this method, so each
            // reattached tree gets the Insert event, a recomputed LastSide and a count update.
            return Insert(Count, tree);

        }/*AddLast(MDockTree)*/

        //---------

        /// <summary>
        /// 挿入
        /// </summary>
        /// <param name="id">id位置に挿入</param>
        /// <param name="_e">ドッキングの方向</param>
        /// <returns>挿入要素。例外時null</returns>
        public MDockTree Insert(int id, Enum_MDock _e)
        {
            // 配列の要素数を超えていたら
            if (id < 0 || id > Count)
            {
                // Unlike Remove, Insert accepts id equal to Count, which appends. Anything outside
                // 0..Count returns null, and no tree is created.
                return null;
            }/*if*/

            // 新規生成
            MDockTree newtree = new MDockTree(this) { E = _e };

            // 追加
            children.Insert(id, newtree);
            // The object initializer sets E while the new tree already points to this tree as its
            // parent, so that E notification bubbles here before the child is in the list. The
            // Insert event fires after the list change but before LastSide and the counts are
            // updated. A new tree adds 0 to the counts, but VisibleCount events still fire up the
            // chain.
            newtree.IvInsert();

            // 最終位置を更新
            newtree.UpdateLastSide();

            // 表示状態を更新
            _RaiseVisibleCountDelta(newtree.VisibleCount);

            // 返却
            return newtree;

        }/*Insert(int, Enum_MDock)*/

        //---------

        /// <summary>
        /// 挿入
        /// </summary>
        /// <param name="id">id位置に挿入</param>
        /// <param name="tree">追加する要素</param>
        /// <returns>追加する要素</returns>
        public MDockTree Insert(int id, MDockTree tree)
        {
            // 配列の要素数を超えていたら
            if (id < 0 || id > Count)
            {
                return null;
            }/*if*/

            // 追加
            children.Insert(id, tree);
            // The tree is not taken out of any previous parent's list. Callers must detach it
            // first, as Move, MoveOnly, RemoveOnly and RemoveTab do.
            tree.Parent = this;
            // After the event, UpdateLastSide runs on the inserted tree only, not on its
            // descendants. Then the tree's reported VisibleCount, which is 0 if its IsVisibleAll
            // is false, is added to this tree and its shown ancestors.
            tree.IvInsert();

            // 最終位置を更新
            tree.UpdateLastSide();

            // 表示状態を更新
            _RaiseVisibleCountDelta(tree.VisibleCount);

            // 返却
            return tree;

        }/*Insert(int, MDockTree)*/

        //---------

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="id">id位置</param>
        /// <returns>削除した要素。例外時null</returns>
        public MDockTree Remove(int id)
        {
            // 配列の要素数を超えていたら
            if (id < 0 || id >= Count)
            {
                // Valid indexes run from 0 to Count-1. Otherwise null is returned and nothing
                // changes.
                return null;
            }/*if*/

            // 子ツリー
            var _child = children[id];

            // 表示状態の数を減らす
            _RaiseVisibleCountDelta(-_child.VisibleCount);

            // 削除
            _child.IvRemove();
            // The count is subtracted and the Remove event is posted while the child is still
            // linked, so the event bubbles through this tree and its ancestors. When Parent is
            // then cleared, the PropertyChanging for Parent still reaches this tree, but the
            // PropertyChanged no longer does.
            children.RemoveAt(id);
            _child.Parent = null;

            // 返却
            return _child;

        }/*Remove(int)*/

        //---------

        /// <summary>
        /// 自身が抜けて子が他の要素のスペースを乗っ取る
        /// </summary>
        /// <returns>抜けたツリー</returns>
        public MDockTree RemoveOnly()
        {
            //---------
            // 親がいなかったら
            if (parent == null)
            {
                // A tree without a parent, such as the root, cannot be pulled out this way.
                return null;
            }/*if*/
            
            // 単独削除を通知
            IvRemoveOnly();

            // 表示状態の数を減らす
            parent?.IvProp0(nameof(VisibleCount));

            // イベント発行を無効にしつつプロパティを変更
            iseventdisabled = true;

            // 親（退避対象）
            var _parent = parent;

            // 退避先の番号を参照
            var id = _parent.Children.IndexOf(this);

            // その番号から削除
            if (id < 0)
            {
                return null;
            }/*if*/
            // Removing this tree from its parent subtracts the whole subtree's count from the
            // parent and the parent's shown ancestors. Post events are suppressed during this
            // step, but plain property events still fire.
            _parent.Remove(id);

            // 引き継がれる要素
            MDockTree replacement =
                // 最初のタブを参照
                children.FirstOrDefault(_child => _child.E == Enum_MDock.Tab)
                ??
                // 無ければ最初の要素
                children.FirstOrDefault();

            // 一連を配列化
            var temp = children.ToArray();

            // 引き継げる要素があったら
            if (replacement != null)
            {
                // 引き継がれる要素のドッキング情報を変更
                replacement.E = E;
                // The first Tab child takes over, or else the first child of any kind. It receives
                // this tree's direction and float position and goes into the same slot. Example: a
                // Left tree with children [Up A, Tab B, Content C] is replaced by B, which becomes
                // Left, and A and C are then appended under B in their original order.
                replacement.FloatPos = FloatPos;

                // 位置の項まで戻し
                _parent.Insert(id, replacement);
                // 代入
                foreach (var _t in temp)
                    if (_t != replacement)
                        replacement.AddLast(_t);
            }/*if*/
            // This tree ends as a detached leaf. Its links are cleared directly, so no Parent
            // event fires, and its count is reset to 1 if it is visible or 0 otherwise. The
            // children still sat in this list until now; each had already been re-parented by
            // AddLast.
            parent = null;
            children.Clear();
            VisibleCount = isvisible ? 1 : 0;

            // イベント発行を有効に戻す
            iseventdisabled = false;

            // 表示状態の再計算　
            _parent?.IvProp1(nameof(VisibleCount));

            // 引き継がれる要素に通知
            replacement?.IvAsReplacementAfterRemoveOnly();

            // 返却
            return this;

            //---------
        }/*RemoveOnly()*/

        //---------
        
        /// <summary>
        /// 自身がタブから抜ける。自身がタブ数合計1以上の集合に属さなければ true 的な状態であるのは未保障。
        /// </summary>
        /// <returns></returns>
        public MDockTree RemoveTab()
        {
            //---------
            // 親がいなかったら
            if (parent == null)
            {
                // Like RemoveOnly, RemoveTab does nothing for a tree without a parent. Here the
                // Tab children stay with this tree and only the others are handed on.
                return null;
            }/*if*/

            // タブ抜けを通知
            IvRemoveTab();

            // 表示状態を減らす
            parent?.IvProp0(nameof(VisibleCount));

            // イベント発行を無効にしつつプロパティを変更
            iseventdisabled = true;

            // 親（退避対象）
            var _parent = parent;

            // 退避先の番号を参照
            var id = _parent.Children.IndexOf(this);

            // その番号から削除
            if (id < 0)
            {
                return null;
            }/*if*/
            // The parent loses the whole subtree count here, including the Tabs. Those tabs are
            // counted again under this tree further down.
            _parent.Remove(id);

            // 引き継がれる要素
            MDockTree replacement =
                // タブでない要素
                children.FirstOrDefault(_child => _child.E != Enum_MDock.Tab);

            // 一連を配列化
            var temp = children.ToArray();

            // 引き継げる要素があったら
            if (replacement != null)
            {
                // 引き継がれる要素のドッキング情報を変更
                replacement.E = E;

                // 位置の項まで戻し
                _parent.Insert(id, replacement);

                // 代入
                foreach (var _t in temp)
                    if (_t != replacement && _t.E != Enum_MDock.Tab)
                        replacement.AddLast(_t);
            }/*if*/
            // The first non-Tab child takes over the slot and receives only the non-Tab siblings.
            // If every child is a Tab, nothing replaces this tree in its parent. Example: [Tab T1,
            // Up A, Content C, Tab T2] under a Left tree: A becomes Left in that slot, and C is
            // appended under A.
            parent = null;
            children.Clear();
            VisibleCount = isvisible ? 1 : 0;
            // Tab children are put back under this tree, and the count is rebuilt from its own
            // visibility plus each tab's count. In the example, this tree keeps T1 and T2, with a
            // count of its own 0 or 1 plus both tabs' counts.
            foreach (var _t in temp)
            {
                if (_t.E == Enum_MDock.Tab)
                {
                    children.Add(_t);
                    VisibleCount += _t.VisibleCount;
                }
            }

            // イベント発行を有効に戻す
            iseventdisabled = false;

            // 表示状態の再計算　
            _parent?.IvProp1(nameof(VisibleCount));

            // 引き継がれる要素に通知
            replacement?.IvAsReplacementAfterRemoveTab();

            // 返却
            return this;

            //---------
        }/*RemoveTab()*/

        //---------
        
        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="id">移動要素の位置</param>
        /// <param name="to">移動先の要素</param>
        /// <param name="toid">移動先の子要素の番号</param>
        /// <param name="_e">要素の方向確定</param>
        /// <returns>移動に失敗した場合 null</returns>
        public MDockTree Move(int id, MDockTree to, int toid, Enum_MDock _e)
        {
            // そのまま移動の前だったら
            if (to == this && id < toid)
            {
                // 移動とみなされなくなる
                toid--;
            }/*if*/

            // 配列の要素数を超えていたら
            if (id < 0 || id >= Count)
            {
                // The same-parent correction to toid is applied before this range check, because
                // removing index id shifts later indexes down by one. Example: children [A, B, C];
                // moving A with toid 2 removes A and inserts it at 1, giving [B, A, C].
                return null;
            }/*if*/

            // 子
            var _child = children[id];

            // 子から分離できない
            if (to.IsChildOf(_child))
            {
                // A child cannot be moved into itself or into any of its descendants. In that case
                // nothing is removed.
                return null;
            }/*if*/

            // 子の切り離し
            _child = Remove(id);

            // 他の要素群の有無で切替
            if (_e == Enum_MDock.Tab)
            {
                // 切り離すツリー
                List<MDockTree> treeslist = new List<MDockTree>();

                // 根元
                treeslist.Add(_child);

                // 末端から先祖にかけてのMDockTreeを古い方から順繰りに保存していく
                for (int i = 0; i < treeslist.Count(); i++)
                    foreach (var _cchild in treeslist[i].Children)
                        treeslist.Add(_cchild);

                // 切替先に挿入していく
                for (int i = treeslist.Count() - 1; i >= 0; i--)
                    treeslist[i].MoveOnly(to, toid++, Enum_MDock.Tab);
            }/*if*/
            else
            {
                // 切り離していた子を移動させる
                _child.E = _e;
                // For a Tab move, the branch above collects the detached subtree breadth-first,
                // growing the list while iterating it. It then calls MoveOnly on the members from
                // the last collected to the first, at increasing positions. Each member has
                // already lost its collected descendants when it moves, and every member ends up
                // as a separate Tab child of the target. Any other direction reinserts the subtree
                // whole, with the new direction.
                to.Insert(toid, _child);
            }/*if*/

            // 切替先
            return _child;
        }/*Move(int, MDockTree, int, Enum_MDock)*/

        //---------

        /// <summary>
        /// 自分の要素の移動
        /// </summary>
        /// <param name="to">移動先</param>
        /// <param name="toid">移動先の要素番号</param>
        /// <param name="_e">移動後の要素の方向</param>
        /// <returns>移動元のツリー。失敗時 null</returns>
        public MDockTree MoveOnly(MDockTree to, int toid, Enum_MDock _e)
        {
            //---------
            // 切替先に自身が
            if (to == null || to.IsChildOf(this))
            {
                // A null target, or a target inside this tree (including this tree itself), leaves
                // everything unchanged and returns null.
                return null;
            }/*if*/

            // 同じ階層での切替は切替後の意図に合わせ切替前に先素元を移動しているので位置補正する
            if (to == parent && parent.Children.IndexOf(this) < toid)
            {
                // When the target is the current parent, the position is reduced by one if it lies
                // after this tree, because this tree leaves that list before being reinserted.
                toid--;
            }/*if*/

            // 自動隠しの状態に戻っても元のドッキングで出る状態にはしない
            IsAutoShow = false;

            // 切替元を自身に絞ったツリーにして
            RemoveOnly();

            // 解除
            IsAutoHide = false;

            // ドッキング位置決定、自身のツリーの大きさを確定
            E = _e;
            // After RemoveOnly has handed the children to a replacement, this tree is a bare leaf.
            // Its outer size is therefore reset to its inner content area.
            Rect = RectIn;

            // 切替先に、拡張したツリーを移動させる
            to.Insert(toid, this);

            // 返却
            return this;
            //---------
        }/*MoveOnly(MDockTree, int, Enum_MDock)*/

        //---------

        /// <summary>
        /// 自分の要素の移動でタブは同じく移動
        /// </summary>
        /// <param name="to">移動先</param>
        /// <param name="toid">移動先の要素番号</param>
        /// <param name="_e">移動後の要素の方向</param>
        /// <returns>移動元のツリー。失敗時 null</returns>
        public MDockTree MoveTab(MDockTree to, int toid, Enum_MDock _e)
        {
            //
            if (to == null || to.IsChildOf(this))
            {
                // Same guard as MoveOnly: a null target, or a target inside this subtree, returns
                // null with nothing changed.
                return null;
            }/*if*/

            // 自身がタブだった場合
            if (e == Enum_MDock.Tab)
            {
                // 切替を親に任せる
                return parent.MoveTab(to, toid, _e);
            }/*if*/

            // 同じ階層での切替は切替後の意図に合わせ切替前に先素元を移動しているので位置補正する
            if (to == parent && parent.Children.IndexOf(this) < toid)
            {
                // A Tab delegates to its parent, repeatedly if the parent is a Tab too. The whole
                // tab group therefore moves with the tree that holds the tabs.
                toid--;
            }/*if*/

            // 自動隠しの状態に戻っても元のドッキングで出る状態にはしない
            IsAutoShow = false;

            // 切替元を自身に絞ったツリーにして
            RemoveTab();

            // 解除
            IsAutoHide = false;

            // ドッキング位置決定、自身のツリーの大きさを確定
            E = _e;
            // RemoveTab keeps the Tab children, so this tree arrives at the target together with
            // its tabs, sized to its own inner area.
            Rect = RectIn;

            // 切替先に、拡張したツリーを移動させる
            to.Insert(toid, this);

            // 返却
            return this;
        }/*MoveTab(MDockTree, int, Enum_MDock)*/

        //---------

        /// <summary>
        /// 自動隠し
        /// </summary>
        /// <returns>隠し先の親ツリー</returns>
        public MDockTree AutoHide()
        {
            //---------
            if (e == Enum_MDock.Tab)
            {
                // Hiding a Tab hides the tree that holds it, together with that tree's tabs.
                return parent.AutoHide();
            }/*if*/

            // 収納先の親ツリー
            var _relation = GetLogicalRoot();
            // When the walk reaches a Float or parentless tree and that tree is this one, there is
            // nowhere to collapse into, so null is returned and nothing changes.
            if (_relation == this)
            {
                return null;
            }/*if*/

            // 消す要素たち。保存のために保持
            List<MDockTree> treeslist = new List<MDockTree>();

            // 収納先
            Enum_MDock old = LastSide;
            // The side is taken from LastSide. Content and Float have no edge, so they fall back
            // to Left. Example: a tree whose branch hangs from the root's Right side is collapsed
            // onto Right.
            if (old == Enum_MDock.Content)
            {
                old = Enum_MDock.Left;
            }/*if*/
            if (old == Enum_MDock.Float)
            {
                old = Enum_MDock.Left;
            }/*if*/

            // 消す要素
            RemoveTab();
            // After RemoveTab the tabs are still children of this tree. They are gathered with it,
            // detached from it, and its count is reset to cover only itself.
            treeslist.Add(this);
            treeslist.AddRange(children);
            children.Clear();
            VisibleCount = IsVisible ? 1 : 0;

            // 格納
            foreach (var _tree in treeslist)
            {
                // Each gathered tree is appended separately to the logical root, on the chosen
                // side, as auto-hidden and not auto-shown. Example: a holder P with tabs T1 and T2
                // on Right becomes three auto-hidden Right children P, T1 and T2.
                _tree.E = old;
                //
                _tree.IsAutoHide = true;
                _tree.IsAutoShow = false;

                // AddLast sets the parent, posts Insert, recomputes LastSide from the new position
                // and adds each tree's count to the logical root.
                _relation.AddLast(_tree);
            }/*_tree*/
            //---------
            // 返却
            return this;
            //---------
        }/*AutoHide()*/

        //---------

        /// <summary>
        /// 自分の配下を地図的に見て自分の左上でただ一つ隣合わせ合計が自分の配下の数になる新しいツリーを返す
        /// </summary>
        /// <param name="_e">取得したい外縁の方向</param>
        /// <returns>自分の配下を地図的に見て自分の左上でただ一つ隣合わせ合計が自分の配下の数になる新しいツリー</returns>
        public MDockTree GetAttach(Enum_MDock _e)
        {
            // 中に何も無かったらこれ以上返せない
            if (VisibleCount == 0)
            {
                // A tree with nothing shown under it reports no neighbour.
                return null;
            }/*if*/

            // 自分のドッキング範囲内に要素があったら
            MDockTree _down = _GetAttachDown(_e);
            if (_down != null)
            {
                // First choice is a direct child that shows something, is docked on the requested
                // side and is not auto-hidden.
                return _down;
            }/*if*/

            // 上が存在するか、上が存在しないならフロート
            MDockTree _up = parent?._GetAttachUp(this, _e);
            // Otherwise the search climbs through the parent, starting from this tree as the child
            // the search came from.
            if (_up != null)
            {
                return _up;
            }/*if*/

            // 返却
            return null;
        }/*GetAttach(Enum_MDock)*/
        /// <summary>
        /// Only direct children are examined, in list order, and the first match wins.
        /// </summary>
        protected MDockTree _GetAttachDown(Enum_MDock _e)
        {
            // 自分の直接の子で、ドッキングが一致し、隠されていない
            var _tree = children.FirstOrDefault(_c => _c.VisibleCount > 0 && _c.E == _e && !_c.IsAutoHide);
            if (_tree != null)
            {
                return _tree;
            }/*if*/

            // 返却
            return null;
        }/*_GetAttachDown(Enum_MDock)*/
        protected MDockTree _GetAttachUp(MDockTree _tree, Enum_MDock _e)
        {
            // 与える位置とは排反なドッキングなら
            if (_tree.E == GetReverse(_e))
            {
                // If the child the search came from lies on the opposite side, that child is the
                // neighbour. Example: a Left edge is requested and the search came up from a Right
                // child, so that child is returned.
                return _tree;
            }/*if*/

            // 変更後位置がタブだったら
            if (_tree.E == Enum_MDock.Tab)
            {
                // Coming up from a Tab restarts the full search at this tree: its own children
                // first, then further up.
                return _GetAttachTab(_e);
            }/*if*/

            // 変更後位置がフロートなら
            if (_tree.E == Enum_MDock.Float)
            {
                // Floating trees are not attached to anything, so the search stops.
                return null;
            }/*if*/

            // 変更後位置がこれ以上
            if (_tree.E == Enum_MDock.Content)
            {
                // Coming up from a Content child, the search restarts on this tree.
                return GetAttach(_e);
            }/*if*/

            // 返却
            // 後から祖先を辿るので
            if (_tree.IsAutoHide)
            {
                // An auto-hidden child ends the search without a result.
                return null;
            }/*if*/

            // 過去探索済みの要素を無視するための準備
            bool istime = false;

            // 自分の直接の子で、ドッキングが一致し、隠されていない
            foreach (var _child in children)
            {
                // 探索済みまたはContent状態だったら
                if (_child == _tree || _tree.E == Enum_MDock.Content)
                {
                    istime = true;
                }/*if*/

                // さもなくば、探索済みでもContentでもないなら
                if (istime && _child != _tree && _child.IsVisible && !_child.IsAutoHide && _child.E == _e)
                {
                    // Only siblings after the child the search came from are candidates, in list
                    // order. A candidate must be visible, not auto-hidden and docked on the
                    // requested side.
                    return _child;
                }/*if*/
            }/*_child*/

            // さもなくば親参照
            var _parent = parent;
            if (_parent == null)
            {
                return null;
            }/*if*/
            // If no later sibling matches, the search climbs one more level, with this tree as the
            // child it came from, until a tree without a parent ends it with null.
            return _parent._GetAttachUp(this, _e);
        }/*_GetAttachUp(MDockTree, Enum_MDock)*/
        protected MDockTree _GetAttachTab(Enum_MDock _e)
        {
            // This delegates to GetAttach on this tree.
            return GetAttach(_e);
        }/*_GetAttachTab(Enum_MDock)*/

        //---------

        /// <summary>
        /// フロート要素。
        /// </summary>
        /// <returns>自身をルートとして参照可能な最上位のフロート要素</returns>
        public MDockTree GetLogicalRoot()
        {
            // 返却用
            MDockTree result = this;

            //---------
            for (; result.Parent != null && result.E != Enum_MDock.Float; result = result.Parent);

            // 返却
            return result;
            //---------
        }/*GetLogicalRoot()*/

        //---------

        /// <summary>
        /// 自身がフロートに属するかどうか
        /// </summary>
        /// <returns>自身がフロートに属するかどうか</returns>
        public bool IsFloat()
        {
            // 論理的に親に属していたら属している
            return GetLogicalRoot().E == Enum_MDock.Float;

        }/*IsFloat()*/

        //---------

        /// <summary>
        /// このツリーが一つのフロートだけかどうか。。
        /// </summary>
        /// <returns>このツリーが一つのフロートだけかどうか</returns>
        public bool IsSingleFloat()
        {
            // 自身がフロートかでフロート数を数えて応答
            return E == Enum_MDock.Float && VisibleCount == 1;

        }/*IsSingleFloat()*/

        //---------

        /// <summary>
        /// 自身から最下へ遷移したときにいたEndの時、(true ならば)Endを含んだ最小のサイズを探す、(false ならば)Endを含まない最小のサイズを探す
        /// </summary>
        /// <param name="end">範囲として機能するツリー、非終了ならば null を</param>
        /// <param name="overend">endを含むかを表す</param>
        /// <returns>Endの時、(true ならば)Endを含んだ最小のサイズ、(false ならば)Endを含まない最小のサイズ</returns>
        public virtual Size GetMinSize(MDockTree end, bool overend = false)
        {
            //---------
            // 返却用
            Size result = new Size(MininumSize, MininumSize);

            //---------
            // 自身の表示状態が一個もなければ
            if (VisInCount == 0)
            {
                // The minimum starts as one MininumSize square, or 0x0 when nothing shows in the
                // inner area. Example: a visible tree with a Left child and an Up child, each with
                // a 16x16 minimum, gives width 16+16, height max(16,16), then height 16+16 and
                // width max(32,16), so 32x32.
                result = new Size(0, 0);
            }/*if*/

            // 子を順に参照
            for (int i = 0; i < Count; i++)
            {
                // 参照
                var _child = this[i];

                // 末端に達したなら
                if (_child == end && !overend)
                {
                    // With overend false, end and the children after it are excluded. Resize uses
                    // this to measure only the siblings listed before a tree.
                    break;
                }/*if*/

                // 隠していなくて、子の表示状態に一つでも当たったら
                if (!_child.IsAutoHide && _child.VisibleCount != 0)
                {
                    // 再帰呼び出し
                    Size thissize = _child.GetMinSize(null);

                    // ドッキングの方向を参照
                    switch (_child.E)
                    {
                        case Enum_MDock.Left:
                        case Enum_MDock.Right:
                            // Left and Right children stack along the width and set the height by
                            // their largest minimum. Content, Tab and Float children add nothing
                            // to the minimum.
                            result.Width += thissize.Width;
                            result.Height = Math.Max(result.Height, thissize.Height);
                            break;
                        case Enum_MDock.Up:
                        case Enum_MDock.Down:
                            result.Height += thissize.Height;
                            result.Width = Math.Max(result.Width, thissize.Width);
                            break;
                    }/*switch*/

                    // 探索上限
                    if (_child == end)
                    {
                        // With overend true, the loop stops only after end has been included.
                        break;
                    }/*if*/
                }/*if*/
            }/*for*/

            // 返却
            return result;
            //---------
        }/*GetMinSize(MDockTree)*/

        //---------

        /// <summary>
        /// 自身から最下へ遷移したときにいたEndの時、(true ならば)Endを含んだサイズを探す、(false ならば)Endを含まないサイズを探す
        /// </summary>
        /// <param name="end">範囲として機能するツリー、非終了ならば null を</param>
        /// <param name="overend">endを含むかを表す</param>
        /// <returns>Endの時、(true ならば)Endを含んだサイズ、(false ならば)Endを含まないサイズ</returns>
        public virtual Size GetSize(MDockTree end, bool overend = false)
        {
            //---------
            // 返却用
            Size result = rectin.Size;

            //---------
            // 自身の表示状態が一個もなければ
            if (VisInCount == 0)
            {
                // The size starts from the current inner area instead of a minimum. Children add
                // only along their own axis, with no maximum taken across it. Example: an inner
                // area of 200x100 with a Left child 50 wide and an Up child 30 high gives 250x130.
                result = new Size(0, 0);
            }/*if*/

            // 子を順に参照
            for (int i = 0; i < Count; i++)
            {
                // 参照
                var _child = this[i];

                // 末端に達したなら
                if (_child == end && !overend)
                {
                    break;
                }/*if*/

                // 隠していなくて、子の表示状態に一つでも当たったら
                if (!_child.IsAutoHide && _child.VisibleCount != 0)
                {
                    // ドッキングの方向を参照
                    switch (_child.E)
                    {
                        case Enum_MDock.Left:
                        case Enum_MDock.Right:
                            result.Width += _child.Rect.Width;
                            break;
                        case Enum_MDock.Up:
                        case Enum_MDock.Down:
                            result.Height += _child.Rect.Height;
                            break;
                    }/*switch*/

                    // 探索上限
                    if (_child == end)
                    {
                        break;
                    }/*if*/
                }/*if*/
            }/*for*/

            // 返却
            return result;
            //---------
        }/*GetSize(MDockTree)*/

        //---------

        /// <summary>
        /// 自身から最下へ伸ばされるツリー群の幅と高さを、与えられた倍率で伸縮する。
        /// </summary>
        /// <param name="end">自身から最下へ遷移したときにいたEndの時、Endを含む伸縮をする。伸縮させる要素も終了地点にあるツリーのRectInも更新されないので通知する問題は含まない。</param>
        /// <param name="rx">幅の倍率</param>
        /// <param name="ry">高さの倍率</param>
        /// <param name="overend">endを含むかを表す</param>
        public virtual void Scale(MDockTree end, double rx, double ry, bool overend = false)
        {
            //---------
            double xpay = 0.0, ypay = 0.0;// ツリーの役割が連続しているときの余剰

            //---------
            // トップ要素の大きさ
            ScaleRect(Enum_MDock.Content, ref rectin, rx, ry, ref xpay, ref ypay);

            // 
            for (int i = 0; i < Count; i++)
            {
                //---------
                // 参照
                var _child = this[i];

                // 末端に達したなら
                if (_child == end && !overend)
                {
                    // Scaling covers the inner area first, then each child in list order up to
                    // end. The shortfall totals xpay and ypay are shared, so width forced up to
                    // the minimum on one rectangle is taken back from later ones.
                    break;
                }/*if*/

                // 隠していなくて、フロートでもないなら
                if (!_child.IsAutoHide && _child.E != Enum_MDock.Float)
                {
                    // 大きさ
                    Rect _rect = _child.Rect;
                    // Visible children go through the minimum-and-payback rule of ScaleRect.
                    if (_child.IsVisible)
                    {
                        ScaleRect(_child.E, ref _rect, rx, ry, ref xpay, ref ypay);
                    }/*if*/
                    // 非表示なら倍率だけ計算
                    else
                    {
                        // Invisible children are multiplied plainly, with no minimum and no share
                        // of the shortfall.
                        _rect = new Rect(_rect.X, _rect.Y, _rect.Width * rx, _rect.Height * ry);
                    }/*if*/
                    // Writing Rect through the property raises events and re-clamps the child's
                    // FloatPos. Float and auto-hidden children are left untouched.
                    _child.Rect = _rect;

                    // 探索上限
                    if (_child == end)
                    {
                        break;
                    }/*if*/
                }/*if*/
            }/*for*/

            //---------
        }/*Scale(MDockTree, double, double)*/

        //---------

        /// <summary>
        /// Rectを計算する
        /// </summary>
        /// <param name="relation">最下部ならContent、そうでないならその部分のドッキング</param>
        /// <param name="rect">４局を含み、左上を原点とした矩形</param>
        /// <param name="rx">xを乗算してえる倍率</param>
        /// <param name="ry">yを乗算してえる倍率</param>
        /// <param name="xpay">xを割り勘する変数＝余剰xの保存</param>
        /// <param name="ypay">yを割り勘する変数＝余剰yの保存</param>
        protected void ScaleRect(Enum_MDock relation, ref Rect rect, double rx, double ry, ref double xpay, ref double ypay)
        {
            //---------
            // scaling
            double width = rect.Width * rx;
            // Example with rx 0.5 and a minimum of 16: a width of 20 becomes 10, is raised to 16,
            // and adds 6 to xpay. A later width of 100 becomes 50, pays back min(50-16, 6) = 6 and
            // ends at 44. The total stays 60, half of the original 120.
            double height = rect.Height * ry;

            // 幅の割り勘
            switch (relation)
            {
                case Enum_MDock.Content:
                case Enum_MDock.Left:
                case Enum_MDock.Right:
                    if (width < MininumSize)
                    {
                        xpay += MininumSize - width;
                        width = MininumSize;
                    }/*if*/
                    else if (xpay > 0)
                    {
                        // Payback never pushes a rectangle below MininumSize, so part of the
                        // shortfall can remain for later rectangles.
                        double _pay = Math.Min(width - MininumSize, xpay);
                        width -= _pay;
                        xpay -= _pay;
                    }/*if*/
                    break;
                default:
                    // Up and Down children are scaled across their width with only a minimum
                    // clamp. They neither add to nor pay off the horizontal shortfall.
                    width = Math.Max(width, MininumSize);
                    break;
            }/*switch*/

            // 高さの割り勘
            switch (relation)
            {
                case Enum_MDock.Content:
                case Enum_MDock.Up:
                case Enum_MDock.Down:
                    if (height < MininumSize)
                    {
                        ypay += MininumSize - height;
                        height = MininumSize;
                    }/*if*/
                    else if (ypay > 0)
                    {
                        double _pay = Math.Min(height - MininumSize, ypay);
                        height -= _pay;
                        ypay -= _pay;
                    }/*if*/
                    break;
                default:
                    // Left and Right children get the same treatment on the height axis, so only
                    // Content, Up and Down share the vertical shortfall.
                    height = Math.Max(height, MininumSize);
                    break;
            }/*switch*/

            // 代入
            rect = new Rect(rect.X, rect.Y, width, height);

            //---------
        }/*ScaleRect(Enum_MDock, ref Rect, double, double, ref double, out double)*/

        //---------

        /// <summary>
        /// 自身の形状サイズが指定された形状サイズに適合する形になるように、自身のサイズを変更する
        /// </summary>
        /// <param name="sz">指定された形状サイズ</param>
        public virtual void Measure(Size sz)
        {
            //---------
            // 最低限確保すべきサイズ
            Size size_a = GetMinSize(null);

            // 受け入れ
            rect.Width = sz.Width = Math.Max(sz.Width, size_a.Width);
            // The requested size is raised to at least the minimum, then written straight into the
            // rect fields without events.
            rect.Height = sz.Height = Math.Max(sz.Height, size_a.Height);

            // 与えられた矩形
            var size_b = GetSize(null);

            // 排反倍率
            double size_c = sz.Width > 0 && size_b.Width > 0 ? sz.Width / size_b.Width : 1;
            // The scale factor is target divided by current size, or 1 when either is zero.
            // Example: a target width of 400 over a current width of 200 gives 2.
            double size_d = sz.Height > 0 && size_b.Height > 0 ? sz.Height / size_b.Height : 1;

            // 倍率を利用
            Scale(null, size_c, size_d);

            // 再度大きさ
            size_b = RectIn.Size;
            // After scaling, the accumulated size is rebuilt from the inner area outwards in list
            // order. Each later side child therefore spans the area of the earlier ones.
            if (VisInCount == 0)
            {
                size_b = new Size(0, 0);
            }/*if*/

            //
            for (int i = 0; i < Count; i++)
            {
                // 参照
                var _child = this[i];

                // ドッキングの方向を参照
                if (_child.E != Enum_MDock.Float && !_child.IsAutoHide && _child.VisibleCount != 0)
                {
                    switch (_child.E)
                    {
                        case Enum_MDock.Left:
                            size_b.Width += _child.Rect.Width;
                            // A Left or Right child gets the height accumulated so far. Example:
                            // an inner area of 100x80 with children [Left 30, Up 20]: the Left
                            // child becomes 30x80, then the Up child becomes 130x20.
                            _child.Rect = new Rect(0, 0, _child.Rect.Width, size_b.Height);
                            break;
                        case Enum_MDock.Right:
                            size_b.Width += _child.Rect.Width;
                            _child.Rect = new Rect(0, 0, _child.Rect.Width, size_b.Height);
                            break;
                        case Enum_MDock.Up:
                            size_b.Height += _child.Rect.Height;
                            _child.Rect = new Rect(0, 0, size_b.Width, _child.Rect.Height);
                            break;
                        case Enum_MDock.Down:
                            size_b.Height += _child.Rect.Height;
                            _child.Rect = new Rect(0, 0, size_b.Width, _child.Rect.Height);
                            break;
                        case Enum_MDock.Content:
                            // Content and Tab children are sized to the inner area and all share
                            // it.
                            _child.Rect = RectIn;
                            break;
                        case Enum_MDock.Tab:
                            _child.Rect = RectIn;
                            break;
                        case Enum_MDock.Float:
                            break;
                    }/*switch*/

                    // アーキテクチャの整合性をルートからやや上である末端の低水準で直し、高水準の構築をしなおす必要があるから整えてから再帰適用
                    _child.Measure(_child.Rect.Size);
                }/*if*/
            }/*for*/
            //---------
        }/*Measure(Size)*/

        //---------

        /// <summary>
        /// rに矩形を設定して、渡された矩形の大きさでドッキング状態を整形して見せる。
        /// </summary>
        /// <param name="r">整形する矩形</param>
        public virtual void Arrange(Rect r)
        {
            //---------
            // rの要素が異常なら
            if (r.Width <= 0 || r.Height <= 0)
            {
                // A rectangle without a positive width and height leaves the whole subtree
                // unchanged.
                return;
            }/*if*/

            // 代入
            rect = r;

            // 要素で
            for (int i = Count - 1; i >= 0; i--)
            {
                //---------
                // 
                var _child = this[i];

                // 要素が自動隠しで非表示だったらスルー
                if (_child.IsAutoHide || _child.VisibleCount == 0)
                {
                    continue;
                }/*if*/

                //
                double _width = Math.Min(_child.Rect.Width, r.Width);
                // Children are placed from last to first, so the last child takes the outermost
                // slice. Each slice is capped at the space still left.
                double _height = Math.Min(_child.Rect.Height, r.Height);

                // ドッキングの方向を参照
                switch (_child.E)
                {
                    case Enum_MDock.Left:
                        // Example: r is 300x200 at the origin, and the children are [Left 50, Up
                        // 40]. The Up child is placed first at (0,0,300,40), leaving
                        // (0,40,300,160). The Left child then takes (0,40,50,160), leaving
                        // (50,40,250,160).
                        _child.Rect = new Rect(r.X, r.Y, _width, r.Height);
                        r = new Rect(r.X + _width, r.Y, r.Width - _width, r.Height);
                        _child.Arrange(_child.Rect);
                        break;
                    case Enum_MDock.Right:
                        // Right and Down slices are cut from the far edge of what is left, so the
                        // origin of r stays put.
                        _child.Rect = new Rect(r.Right - _width, r.Y, _width, r.Height);
                        r = new Rect(r.X, r.Y, r.Width - _width, r.Height);
                        _child.Arrange(_child.Rect);
                        break;
                    case Enum_MDock.Up:
                        _child.Rect = new Rect(r.X, r.Y, r.Width, _height);
                        r = new Rect(r.X, r.Y + _height, r.Width, r.Height - _height);
                        _child.Arrange(_child.Rect);
                        break;
                    case Enum_MDock.Down:
                        _child.Rect = new Rect(r.X, r.Bottom - _height, r.Width, _height);
                        r = new Rect(r.X, r.Y, r.Width, r.Height - _height);
                        _child.Arrange(_child.Rect);
                        break;
                    case Enum_MDock.Content:
                        break;
                    case Enum_MDock.Tab:
                        break;
                    case Enum_MDock.Float:
                        break;
                }/*switch*/
            }/*for i*/

            // 逆向きに要素数が足りている最後ならその後のスペースを割り当て
            if (VisInCount > 0)
            {
                // The inner area is updated only when something is shown in it. Otherwise it keeps
                // its previous value.
                rectin = r;
            }/*if*/

            //
            foreach (var _child in children)
            {
                // Content and Tab children all receive the same remaining rectangle and are
                // arranged inside it on top of each other.
                if (_child.IsAutoHide || _child.VisibleCount == 0)
                {
                    continue;
                }/*if*/

                // ドッキングの方向を参照
                switch (_child.E)
                {
                    case Enum_MDock.Content:
                    case Enum_MDock.Tab:
                        _child.Rect = r;
                        _child.Arrange(_child.Rect);
                        break;
                    default:
                        break;
                }/*switch*/
            }/*foreach i*/
            //---------
        }/*Arrange(Rect)*/

        //---------
        
        /// <summary>
        /// 自身の隣合った複数MDockTreeに対して、自身の割合に応じたデルタを配分しリサイズする
        /// </summary>
        /// <param name="delta">自身の一（リサイズに使用している要素）から見たデルタ</param>
        public virtual void Resize(double delta)
        {
            //---------
            // 親の大きさ
            Size parentrect = parent?.GetSize(this) ?? default(Size);
            // マウス追従静に最低限必要な大きさ（親から隣を取り上げその差分）
            Size parentmin = parent?.GetMinSize(this) ?? default(Size);
            // 自身のサイズ
            Size rectsize;
            {
                // 自身のサイズ
                var _recttemp = Rect;
                // The parent figures cover the parent's inner area plus the siblings listed before
                // this tree, as computed by GetSize and GetMinSize with this tree as end.
                rectsize = _recttemp.Size;
                // 最低限必要なサイズ
                Size rectmin = GetMinSize(null);

                // 方向から縮めるならここまで、広げるならここまで、が如何ほどか
                switch (e)
                {
                    case Enum_MDock.Left:
                    case Enum_MDock.Right:

                        // Growth is capped by the room the parent can give up. Example: a parent
                        // size of 400 with a minimum of 100 limits delta to 300.
                        delta = Math.Min(delta, parentrect.Width - parentmin.Width);
                        // Shrinking is capped by this tree's own minimum. Example: a width of 100
                        // with a minimum of 40 limits delta to -60.
                        delta = Math.Max(delta, rectmin.Width - rectsize.Width);

                        // 親の倍率
                        double _xx = parentrect.Width > 0 ? (parentrect.Width - delta) / parentrect.Width : 1;
                        // 自身の倍率
                        double _x = rectsize.Width > 0 ? (rectsize.Width + delta) / rectsize.Width : 1;

                        // 大きさ
                        Scale(null, _x, 1);

                        // Scale adjusts the inner area and the children but not this tree's own
                        // rect, so the rect is widened here, writing the field without events.
                        // Example: delta 50 on a width of 100 gives a factor of 1.5 and a width of
                        // 150.
                        rect = new Rect(rect.X, rect.Y, rect.Width * _x, rect.Height);

                        // The parent shrinks everything before this tree by the opposite ratio.
                        // Example: (400-50)/400 = 0.875.
                        parent?.Scale(this, _xx, 1);
                        break;

                    case Enum_MDock.Up:
                    case Enum_MDock.Down:

                        delta = Math.Min(delta, parentrect.Height - parentmin.Height);
                        delta = Math.Max(delta, rectmin.Height - rectsize.Height);

                        // 親の倍率
                        double _yy = parentrect.Height > 0 ? (parentrect.Height - delta) / parentrect.Height : 1;
                        // 自身の倍率
                        double _y = rectsize.Height > 0 ? (rectsize.Height + delta) / rectsize.Height : 1;

                        // 大きさ
                        Scale(null, 1, _y);

                        // Same as the horizontal case, applied to the height.
                        rect = new Rect(rect.X, rect.Y, rect.Width, rect.Height * _y);

                        parent?.Scale(this, 1, _yy);
                        break;
                }/*switch e*/
            }
            //---------
        }/*Resize(double)*/

        //---------

        #endregion MDockTree <各種計算>
        //---------
        #region MDockTree <保存読込>

        //---------

        /// <summary>
        /// XMLに保存する
        /// </summary>
        /// <param name="xe">保存先の要素</param>
        public void Save(XElement xe)
        {
            //---------
            // 割合で保存する
            IsRateOfScreen = true;

            // Geometry is written in screen fractions because IsRateOfScreen was just turned on,
            // so the saved IsRateOfScreen value is always true.
            xe.SetV("E", E.ToString());
            xe.SetI("DockId", DockId);
            xe.SetV("Rect", Rect.ToString());
            xe.SetV("RectIn", RectIn.ToString());
            xe.SetB("IsVisible", IsVisible);
            xe.SetB("IsVisibleAll", IsVisibleAll);
            xe.SetB("IsAutoHide", IsAutoHide);
            xe.SetB("IsAdornatorCollapsed", IsAdornatorCollapsed);
            xe.SetB("IsSelected", IsSelected);
            xe.SetB("IsRateOfScreen", IsRateOfScreen);
            xe.SetV("LastSide", LastSide.ToString());
            xe.SetV("FloatPos", FloatPos.ToString());

            // 子を保存
            foreach (var _child in children)
            {
                // Each child gets its own Item element, in list order. Each child's Save switches
                // that child to fractions and back again.
                XElement _xe = xe.AddC("Item");
                _child.Save(_xe);
            }/*_child*/

            // 元に戻す
            IsRateOfScreen = false;
            //---------
        }/*Save(XElement)*/

        //---------

        /// <summary>
        /// XMLから読み込む
        /// </summary>
        /// <param name="xe">読込元の要素</param>
        public void Load(XElement xe)
        {
            //---------
            Enum.TryParse(xe.GetV("E"), out e);
            // E and LastSide are parsed straight into their fields, so no events fire for them. If
            // parsing fails, TryParse leaves the enum's zero value.
            DockId = (ushort)xe.GetI("DockId");
            Rect = Rect.Parse(xe.GetV("Rect"));
            RectIn = Rect.Parse(xe.GetV("RectIn"));
            // Going through the IsVisible setter updates counts as loading proceeds. By this point
            // the parent's loop has already added this tree to its list, so the count reaches the
            // parent.
            IsVisible = xe.GetB("IsVisible");
            IsVisibleAll = xe.GetB("IsVisibleAll", true);
            IsAutoHide = xe.GetB("IsAutoHide");
            IsAdornatorCollapsed = xe.GetB("IsAdornatorCollapsed");
            IsSelected = xe.GetB("IsSelected");
            // The flag is assigned directly, so the loaded geometry is not converted here. The
            // IsRateOfScreen = false at the end converts it to pixels only when the file stored
            // true.
            israteofscreen = xe.GetB("IsRateOfScreen");
            Enum.TryParse(xe.GetV("LastSide"), out lastside);
            try
            {
                FloatPos = Point.Parse(xe.GetV("FloatPos"));
            }/*try*/
            catch (Exception)
            {
                // A float position that cannot be parsed becomes the origin.
                FloatPos = new Point(0, 0);
            }/*try*/

            // 子を読込
            foreach (var _xe in xe.Elements("Item"))
            {
                // Children are added to the list directly rather than through Insert. No Insert
                // events are posted, and LastSide comes from the file instead of UpdateLastSide.
                MDockTree _child = new MDockTree(this);
                children.Add(_child);
                _child.Load(_xe);
            }/*_xe*/

            // フロート位置を割合の範囲に収める
            double x = FloatPos.X;
            double y = FloatPos.Y;
            x = Math.Max(x, 0);
            y = Math.Max(y, 0);
            x = Math.Min(x, 0.8);
            y = Math.Min(y, 0.8);
            // The loaded float position is clamped to 0..0.8 on each axis before the conversion
            // back to pixels. Example: 0.95 becomes 0.8, which is 1056 on a screen 1320 wide.
            FloatPos = new Point(x, y);

            // 割合から戻す
            IsRateOfScreen = false;
            //---------
        }/*Load(XElement)*/

        //---------

        /// <summary>
        /// 親の方向を更新する
        /// </summary>
        internal void UpdateLastSide()
        {
            //---------
            switch (e)
            {
                case Enum_MDock.Left:
                case Enum_MDock.Right:
                case Enum_MDock.Up:
                case Enum_MDock.Down:
                    // ルート直下ならその方向
                    if (parent == MDockPanel.RootPanel?.Tree)
                    {
                        // Example: a Left child of the root gets LastSide Left.
                        LastSide = e;
                    }/*if*/
                    else if (parent != null)
                    {
                        // Deeper side children inherit the parent's side. Example: an Up child
                        // under that Left child also gets Left.
                        LastSide = parent.LastSide;
                    }/*if*/
                    break;
                case Enum_MDock.Content:
                // Content and Float trees keep whatever LastSide they already have.
                case Enum_MDock.Float:
                    break;
                default:
                    // Tab and any other value inherit the parent's side, when there is a parent.
                    if (parent != null)
                    {
                        LastSide = parent.LastSide;
                    }/*if*/
                    break;
            }/*switch*/
            //---------
        }/*UpdateLastSide()*/

        //---------

        #endregion MDockTree <保存読込>
        //---------
        #region MDockTree <イベント>

        //---------

        /// <summary>
        /// プロパティの変更が終わる前に発生する。
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// プロパティの変更が終わったら発生する。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 受け身
        /// </summary>
        public event MDockEventHandler Post;

        //---------

        /// <summary>
        /// 受け身送信
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected void IvPost(MDockEventArgs e)
        {
            //---------
            // 解除されていたら
            if (iseventdisabled)
            {
                // While the shared flag is set, no Post notification is raised on any tree.
                return;
            }/*if*/

            // 自身の受け入れに通知
            Post?.Invoke(this, e);
            // 一つ上の上流に通知
            parent?.IvPost(e);

            //---------
        }/*IvPost(MDockPostEventArgs)*/

        //---------

        /// <summary>
        /// 挿入をして整形してから
        /// </summary>
        protected void IvInsert()
        {
            // Each event object is created once and passed up unchanged. Handlers at every level
            // therefore receive the tree at their own level as sender and the originating tree
            // inside the event data.
            IvPost(new MDockEventArgs(Enum_MDockEvent.Insert, this));
        }/*IvInsert()*/

        //---------

        /// <summary>
        /// 削除をして整形してから
        /// </summary>
        protected void IvRemove()
        {
            // Remove posts this while the child is still linked to its parent, so listeners all
            // the way up see it.
            IvPost(new MDockEventArgs(Enum_MDockEvent.Remove, this));
        }/*IvRemove()*/

        //---------

        /// <summary>
        /// 抜けをして整形してから
        /// </summary>
        protected void IvRemoveOnly()
        {
            // RemoveOnly posts this before it sets the shared flag, so this event is not
            // suppressed.
            IvPost(new MDockEventArgs(Enum_MDockEvent.RemoveOnly, this));
        }/*IvRemoveOnly()*/

        //---------

        /// <summary>
        /// タブ抜けをして整形してから
        /// </summary>
        protected void IvRemoveTab()
        {
            // RemoveTab likewise posts this before its Post notifications are suppressed.
            IvPost(new MDockEventArgs(Enum_MDockEvent.RemoveTab, this));
        }/*IvRemoveTab()*/

        //---------

        /// <summary>
        /// フォーカスした。
        /// </summary>
        protected void IvRaise()
        {
            // IvRaise posts a Raise event for this tree, bubbling up like the others.
            IvPost(new MDockEventArgs(Enum_MDockEvent.Raise, this));
        }/*IvRaise()*/

        //---------

        /// <summary>
        /// 単独削除の入替えた要素
        /// </summary>
        protected void IvAsReplacementAfterRemoveOnly()
        {
            // RemoveOnly raises this on the tree that took over, after events are enabled again,
            // so listeners see the finished structure.
            IvPost(new MDockEventArgs(Enum_MDockEvent.AsReplacementAfterRemoveOnly, this));
        }/*IvAsReplacementAfterRemoveOnly()*/

        //---------

        /// <summary>
        /// タブ抜けの入替えた要素
        /// </summary>
        protected void IvAsReplacementAfterRemoveTab()
        {
            // RemoveTab raises this on the tree that took over, after events are enabled again.
            IvPost(new MDockEventArgs(Enum_MDockEvent.AsReplacementAfterRemoveTab, this));
        }/*IvAsReplacementAfterRemoveTab()*/

        //---------

        /// <summary>
        /// プロパティの変更が終わる前の事報。
        /// </summary>
        protected void IvProp0(string name)
        {
            // イベント発行
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));

            // PropertyChanging is raised even while Post is suppressed. Only the bubbling copy of
            // the notification depends on the shared flag.
            IvPost(new MDockEventArgs(Enum_MDockEvent.PropChanging, this, name));
        }/*IvProp0(string)*/

        //---------

        /// <summary>
        /// プロパティの変更が終わった後の事報。
        /// </summary>
        protected void IvProp1(string name)
        {
            // イベント発行
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

            // PropertyChanged behaves the same way: it fires on this tree whenever the shared flag
            // is set, and only the copy that bubbles up to parents is suppressed.
            IvPost(new MDockEventArgs(Enum_MDockEvent.PropChanged, this, name));
        }/*IvProp1(string)*/

        //---------

        #endregion MDockTree <イベント>

        //---------
    }/*MDockTree*/
}/*namespace*/
